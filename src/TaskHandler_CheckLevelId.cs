/*
 * Counts CheckLevelId events as plain occurrences. Each one adds one to progress, and the event's
 * payload is not used as a level value.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    //Level id
    public class TaskHandler_CheckLevelId : TaskHandler
    {

        /// <summary>
        /// Adds one per trigger.
        /// </summary>
        protected override void RegisterEvent()
        {
            m_EventId = EventID.CheckLevelId;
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
