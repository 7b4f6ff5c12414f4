/*
 * Tower that regularly looks for the nearest enemy within 8 units and fires when it finds one.
 * SetInfo loads the hit interval and damage for the grid's plane level, and without info the tower
 * stays idle. The timer keeps counting while no enemy is in range, so the tower fires on the first
 * frame one appears.
 */
using UnityEngine;
using Qarth;
using DG.Tweening;

namespace SydaTia.Game
{
    public class TowerBase : MonoBehaviour
    {
        private float m_CurrentHitTime = 0.0f;
        private BigInteger m_CurrentDmg = 0;
        private float m_HitInterval = 1.0f;
        private GridInfo m_Info;
        private Vector3 m_Rotation = Vector3.zero;
        private EnermyBase m_ClosestEnermy;

        public Vector3 Rotation
        {
            get { return m_Rotation; }
        }

        public void SetInfo(GridInfo info)
        {
            m_Info = info;
            // A null info leaves the earlier interval and damage in place and makes Update return
            // early.
            if (m_Info != null)
            {
                TSingleton<EventSystem>.S.Send<EventID>(EventID.LoadShootTowerGuide);
                m_HitInterval = TDPlaneTable.GetData(info.level).hitInterval;
                m_CurrentDmg = new BigInteger(TDPlaneTable.GetData(info.level).dmg);
            }
        }

        void Update()
        {
            if (m_Info == null) { return; }
            m_CurrentHitTime += Time.deltaTime;
            // While speed-up time remains, the interval is halved, so 1.0 s becomes 0.5 s.
            float timeScale = DataClassHandler<GameData>.data.GetSpeedUpLeftTime() > 0 ? 0.5f : 1;
            if (m_CurrentHitTime > m_HitInterval * timeScale)
            {
                if (SearchClosestEnermy())
                {
                    m_CurrentHitTime = 0.0f;
                    Fire();
                }
            }
        }

        bool SearchClosestEnermy()
        {
            // The query can return any collider, and only those with an EnermyBase are ranked.
            Collider2D[] all = Physics2D.OverlapCircleAll(this.transform.position, 8f);
            m_ClosestEnermy = null;
            float currentDist = float.MaxValue;
            for (int i = 0; i < all.Length; i++)
            {
                EnermyBase enermyTemp = all[i].GetComponent<EnermyBase>();
                if (enermyTemp != null)
                {
                    // Squared distance is enough for comparing and avoids a square root.
                    float dist = (enermyTemp.transform.position - this.transform.position).sqrMagnitude;
                    if (dist < currentDist)
                    {
                        currentDist = dist;
                        m_ClosestEnermy = enermyTemp;
                    }
                }
            }

            return m_ClosestEnermy != null;
        }

        void Fire()
        {
        }
    }
}
