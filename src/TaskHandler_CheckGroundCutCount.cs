/*
 * Counts CheckGroundCutCount events, adding one per event whatever the event carries.
 */
using UnityEngine;
using Qarth;
namespace SydaTia.Game
{
    //Ground cut count
    public class TaskHandler_CheckGroundCutCount : TaskHandler
    {

        protected override void RegisterEvent()
        {
            m_EventId = EventID.CheckGroundCutCount;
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
