/*
 * Returns its GameObject to the GameObjectPoolMgr pool a set time after it is enabled. Enabling
 * it, or setting delayTime, starts a scaled timer and replaces any pending one; disabling cancels
 * it, and the tick cancels the timer before recycling.
 */
using UnityEngine;
using UnityEngine.Scripting;
using Qarth;
using QuickEngine.Extensions;

namespace SydaTia.Game
{
    /// <summary>
    /// 自动回收，有GameObject
    /// </summary>
    public class AutoRecycleGameObject : MonoBehaviour
    {
        /// <summary>
        /// Seconds from enabling, or from the last delayTime set, until the object is recycled.
        /// </summary>
        [SerializeField] float m_DelayTime = 1;

        /// <summary>
        /// Handle returned by the Timer; -1 means none is pending, and only positive handles are
        /// treated as live.
        /// </summary>
        int m_Timer = -1;


        public float delayTime
        {
            get { return m_DelayTime; }
            // Setting the delay restarts the countdown from now.
            set
            {
                m_DelayTime = value;
                StartTimer();
            }
        }




        private void OnEnable()
        {
            StartTimer();
        }

        void StartTimer()
        {
            if (m_Timer > 0)
            {
                CancelTimer();
            }

            m_Timer = TMonoSingleton<Timer>.S.Post2Scale(OnTimerTick, m_DelayTime);
        }

        void OnTimerTick(int tick)
        {
            CancelTimer();

            TMonoSingleton<GameObjectPoolMgr>.S.Recycle(gameObject);
        }

        private void OnDisable()
        {
            CancelTimer();
        }

        void CancelTimer()
        {
            // While the application is quitting, the Timer singleton is left untouched and the
            // handle is kept.
            if (MonoSingleton.isApplicationQuit)
            {
                return;
            }

            if (m_Timer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_Timer);
                m_Timer = -1;
            }
        }
    }
}
