/*
 * Throttles the grass-cut sound so that calls closer than 0.1 seconds apart are dropped. The sound
 * is swapped for a random coin-drop clip when the ground reward rate is above 1.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class SoundTimeMgr : TMonoSingleton<SoundTimeMgr>
    {
        private float m_TimeSoundGrassD = 0.1f;
        /// <summary>
        /// Starts above the 0.1 threshold so the very first call plays.
        /// </summary>
        private float m_CurrentTime = 1f;

        public override void OnSingletonInit()
        {
            base.OnSingletonInit();
        }

        public void PlayGrassSound()
        {
            // The comparison is strict: the elapsed time must exceed 0.1, not just equal it.
            if (m_CurrentTime > m_TimeSoundGrassD)
            {
                m_CurrentTime = 0f;
                string soundName = GroundMgr.S.RewardRate > 1 ? Define.COIN_DROP[RandomHelper.Range(0, Define.COIN_DROP.Length)] : "Grass02Audio";
                TMonoSingleton<AudioMgr>.S.PlaySound(soundName);
            }
        }

        private void Update()
        {
            m_CurrentTime += Time.deltaTime;
        }
    }
}
