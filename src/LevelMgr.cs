/*
 * Holds the current level state: LevelDie sets Die, and ReStartLevel broadcasts DestoryAllEnermy
 * before setting Start, while LevelStart and LevelComplete have empty bodies.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class LevelMgr : TSingleton<LevelMgr>
    {

        #region Field

        /// <summary>
        /// Starts as None, the enum's default, until a method or the setter changes it.
        /// </summary>
        private LevelState m_LevelState;

        private GameData m_GameData;
        #endregion

        #region Property

        public LevelState LevelState
        {
            get { return m_LevelState; }
            set { m_LevelState = value; }
        }

        #endregion

        #region System

        public override void OnSingletonInit()
        {
            base.OnSingletonInit();
        }

        #endregion

        #region Basic Method
        public void LevelStart()
        {

        }

        public void LevelComplete()
        {

        }

        public void LevelDie()
        {
            m_LevelState = LevelState.Die;
        }

        #endregion

        public void ReStartLevel()
        {
            
            TSingleton<EventSystem>.S.Send(EventID.DestoryAllEnermy);
            m_LevelState = LevelState.Start;
        }

        #region Event Handler

        /// <summary>
        /// Forwards to LevelStart, whose body is empty.
        /// </summary>
        void OnReLife(int key, params object[] para)
        {
            LevelStart();
        }
        #endregion
    }

    public enum LevelState
    {
        None,
        Start,
        Die,
        Complete,
    }
}
