/*
 * Counts box events. Each CheckBoxCount event adds one to the task's progress, whatever amount the
 * event carries.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    //Box count
    public class TaskHandler_CheckBoxCount : TaskHandler
    {

        protected override void RegisterEvent()
        {
            m_EventId = EventID.CheckBoxCount;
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
