/*
 * Counts CheckBrickSnowCount events, adding one per event and ignoring the event's amount.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    //Brick snow count
    public class TaskHandler_CheckBrickSnowCount : TaskHandler
    {

        protected override void RegisterEvent()
        {
            m_EventId = EventID.CheckBrickSnowCount;
            base.RegisterEvent();
        }

        protected override void UpdateData(BigInteger count)
        {
            m_Data.AddCurrent(1);
        }
    }
}
