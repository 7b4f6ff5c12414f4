/*
 * Tracks gems by adding each CheckGemCount event's amount to the task progress. Nothing is seeded
 * from existing state.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    //Gem count
    public class TaskHandler_CheckGemCount : TaskHandler
    {

        protected override void RegisterEvent()
        {
            m_EventId = EventID.CheckGemCount;
            base.RegisterEvent();
        }

        protected override void LoadCurrentNum()
        {
        }

        protected override void UpdateData(BigInteger count)
        {
            m_Data.AddCurrent(count);
        }
    }
}
