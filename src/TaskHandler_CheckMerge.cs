/*
 * Counts CheckMerge events. Each merge event adds one to the task's progress, and no starting
 * value is loaded.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    //Merge count
    public class TaskHandler_CheckMerge : TaskHandler
    {

        protected override void RegisterEvent()
        {
            m_EventId = EventID.CheckMerge;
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
