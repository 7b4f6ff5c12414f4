/*
 * A pooled bullet that homes on an enemy and damages it on contact. Shoot sets its sprite from the
 * plane table for the given level, along with its damage and target. Update then moves it each
 * frame unless the level state is Die. It returns to the pool when it hits an enemy, when it
 * leaves the screen, or when DestoryAllEnermy fires while it is enabled.
 */
using UnityEngine;
using UnityEngine.Scripting;
using Qarth;
using QuickEngine.Extensions;

namespace SydaTia.Game
{
    /// <summary>
    /// 子弹基类
    /// </summary>
    public class BullectBase : MonoBehaviour
    {
        public SpriteRenderer sprite;
        public TrailRenderer trail;
        EnermyBase m_EnermyBase;

        /// <summary>
        /// Multiplier on the base speed of 30 units per second.
        /// </summary>
        float m_SpeedScale = 1;


        Vector3 m_Direction;

        Vector3 m_From = Vector3.zero;

        BigInteger m_Damage = 0;
        private void OnEnable()
        {
            // The handler is registered on enable and removed on disable, so only active bullets
            // react to the event.
            TSingleton<EventSystem>.S.Register(EventID.DestoryAllEnermy, DestoryAllEnermy);
        }

        private void OnDisable()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.DestoryAllEnermy, DestoryAllEnermy);
        }

        void DestoryAllEnermy(int key, params object[] para)
        {
            TMonoSingleton<GameObjectPoolMgr>.S.Recycle(gameObject);
        }

        public void SetSpeedScale(float scale)
        {
            m_SpeedScale = scale;
        }

        public void Shoot(BigInteger damage, Vector3 from, EnermyBase target, int level)
        {
            sprite.sprite = TMonoSingleton<GameplayMgr>.S.ResLoader.LoadSync(TDPlaneTable.GetData(level).bullectIcon) as Sprite;
            m_Damage = damage;
            m_From = from;
            m_EnermyBase = target;
            // Clearing the trail keeps a reused bullet from drawing a streak from where it was
            // last used.
            if (trail != null)
            {
                trail.Clear();
            }

        }

        void Update()
        {
            if (TSingleton<LevelMgr>.S.LevelState == LevelState.Die)
            {
                return;
            }
            Vector3 dir = Vector3.up;
            if (m_EnermyBase != null)
            {
                // Direction is from the bullet to the target's current position, so it homes;
                // with no target it flies straight up.
                dir = (m_EnermyBase.transform.position - transform.position).normalized;
            }

            // Distance per frame is 30 × scale × deltaTime; at scale 2 and 0.02 s, that is 1.2
            // units.
            transform.position += dir * 30 * m_SpeedScale * Time.deltaTime;

            // The screen is taken as centred on the origin: the bullet is recycled beyond half the
            // width on either side, or above half the height.
            if (transform.position.x > TMonoSingleton<GameCamMgr>.S.ScreenWidth / 2 || transform.position.x < -TMonoSingleton<GameCamMgr>.S.ScreenWidth / 2
                || transform.position.y > TMonoSingleton<GameCamMgr>.S.ScreenHeight / 2
                )
            {
                TMonoSingleton<GameObjectPoolMgr>.S.Recycle(gameObject);
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            // Only colliders tagged EnemyTag that carry an EnermyBase take damage, and the bullet
            // is recycled after the first such hit.
            if (other.CompareTag("EnemyTag"))
            {
                EnermyBase eb = other.GetComponent<EnermyBase>();
                if (eb)
                {
                    eb.Hit(m_Damage);
                    TMonoSingleton<GameObjectPoolMgr>.S.Recycle(gameObject);
                }
            }
        }
    }
}
