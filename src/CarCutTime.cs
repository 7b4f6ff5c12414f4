/*
 * A pooled timer that delays the hit on one grass cut by the car. SetGrass arms it and adds it to
 * GroundMgr's list. Each Update adds the given time, and once more than 0.6 s has built up, it
 * hits the grass and returns itself to the pool.
 */
using Qarth;
using UnityEngine;
using UnityEngine.Scripting;
using QuickEngine.Extensions;

namespace SydaTia.Game
{
    public class CarCutTime : ICacheAble
    {
        float m_StartTime;
        /// <summary>
        /// False while pooled, so Update does nothing until SetGrass runs again.
        /// </summary>
        bool m_IsInit;
        GrassBase m_Grass;

        public void SetGrass(GrassBase grass)
        {
            m_IsInit = true;
            m_StartTime = 0;
            m_Grass = grass;
            TMonoSingleton<GroundMgr>.S.AddCarTimer(this);
        }

        public void Update(float deltTime)
        {
            if (!m_IsInit)
            {
                return;
            }
            m_StartTime += deltTime;
            // Hits after 0.6 s unless the grass is gone or dead; the timer is recycled either way.
            if (m_StartTime > 0.6f)
            {
                if (m_Grass != null && !m_Grass.IsDie())
                {
                    m_Grass.Hit(-1);
                }
                Recycle2Cache();
            }

        }

        public void OnCacheReset()
        {
        }

        public bool cacheFlag
        {
            get;
            set;
        }

        public void Recycle2Cache()
        {
            // The timer leaves GroundMgr and drops its grass before pooling, so a reused timer
            // starts with no stale target.
            TMonoSingleton<GroundMgr>.S.RemoveCarTimer(this);
            m_Grass = null;
            m_IsInit = false;
            TSingleton<ObjectPool<CarCutTime>>.S.Recycle(this);
        }
    }
}
