/*
 * A pickup that pops upward, then flies to the coin or diamond counter and returns to the pool.
 * Init sets the target and event by type, applies an upward impulse and schedules Recycle 1.5 s
 * later. Recycle turns gravity off, shrinks and moves the object over one second, then sends the
 * counter's event.
 */
using UnityEngine;
using UnityEngine.Scripting;
using Qarth;
using DG.Tweening;
using QuickEngine.Extensions;

namespace SydaTia.Game
{
    public class CoinDrop : MonoBehaviour
    {
        [SerializeField] Rigidbody m_Rig;

        CoinType m_Type;
        Vector3 m_TargetPos;
        /// <summary>
        /// Event sent on arrival; for a type with no case, the target and event keep the values
        /// from the object's previous use.
        /// </summary>
        EventID m_TargetEventId;

        public void Init(Vector3 punchPos, CoinType type)
        {
            m_Type = type;


            switch (m_Type)
            {
                case CoinType.Coin:
                    m_TargetPos = TMonoSingleton<SpawnMgr>.S.FlyCoinTarget;
                    m_TargetEventId = EventID.OnCoinsAdd;

                    bool isDoubleCoin = DataClassHandler<GameData>.data.GetDoubleCoinLeftTime() > 0;

                    // While double coins have time left, the coin is full size; otherwise it is
                    // half size: (0.05, 0.03, 0.05) or (0.025, 0.015, 0.025).
                    transform.localScale = isDoubleCoin ? new Vector3(0.05f, 0.03f, 0.05f) : new Vector3(0.05f, 0.03f, 0.05f) * 0.5f;

                    break;
                case CoinType.Gem:
                    m_TargetPos = TMonoSingleton<SpawnMgr>.S.FlyDiamondTarget;
                    m_TargetEventId = EventID.OnDiamondAdd;
                    transform.localScale = Vector3.one * 0.1f;
                    break;
                default:
                    break;
            }

            m_Rig.useGravity = true;
            // The impulse keeps the given x and z but always has a y of 5, so the coin is thrown
            // upward.
            punchPos.y = 5.0f;
            m_Rig.AddForce(punchPos, ForceMode.Impulse);
            TMonoSingleton<Timer>.S.Post2Really((int count) =>
            {
                Recycle();
            }, 1.5f);
        }

        void Recycle()
        {
            m_Rig.useGravity = false;
            // Both tweens last 1 s, so the coin reaches the target at 10% of its scale.
            transform.DOScale(transform.localScale * 0.1f, 1f);

            transform.DOMove(m_TargetPos, 1f).OnComplete(() =>
            {
                TSingleton<EventSystem>.S.Send(m_TargetEventId);
                TMonoSingleton<GameObjectPoolMgr>.S.Recycle(gameObject);
            }
            );
        }
    }
}
