/*
 * Counts CheckGetPiggyCount events, adding one per event and ignoring the amount the event
 * carries.
 */
using UnityEngine;
using Qarth;
using SydaTia.Game;

namespace SydaTia.Game
{
    //Piggy count
    public class TaskHandler_CheckGetPiggyCount : TaskHandler
    {

        protected override void RegisterEvent() {
            m_EventId = EventID.CheckGetPiggyCount;
            base.RegisterEvent();
        }

        protected override void LoadCurrentNum() {
        }

        protected override void UpdateData(BigInteger count) {
            m_Data.AddCurrent(1);
        }
    }
}
