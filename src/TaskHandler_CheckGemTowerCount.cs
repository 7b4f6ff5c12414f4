/*
 * Counts CheckGemTowerCount events. Each one adds one to progress, and no starting value is loaded
 * from game state.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    //Gem tower count
    public class TaskHandler_CheckGemTowerCount : TaskHandler
    {

        /// <summary>
        /// Adds one per event.
        /// </summary>
        protected override void RegisterEvent()
        {
            m_EventId = EventID.CheckGemTowerCount;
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
