/*
 * Counts CheckSpeedUp events, adding one per event. Progress is not seeded from game state when
 * the handler registers.
 */
using Qarth;
using UnityEngine;
namespace SydaTia.Game
{
    /// <summary>
    /// Check SPeed Up
    /// </summary>
    public class TaskHandler_CheckSpeedUp : TaskHandler
    {
        /// <summary>
        /// Regist Event
        /// </summary>
        protected override void RegisterEvent()
        {
            m_EventId = EventID.CheckSpeedUp;
            base.RegisterEvent();
        }

        protected override void LoadCurrentNum()
        {
        }

        protected override void UpdateData(BigInteger count)
        {
            m_Data.AddCurrent(1);
        }
    }
}
