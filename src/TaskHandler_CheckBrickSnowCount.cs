using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    //Brick snow count
    public class TaskHandler_CheckBrickSnowCount : TaskHandler
    {

        /// <summary>
        /// No event id is set here, so this listens to the id the base field already holds.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UpdateData(BigInteger count)
        {
            m_Data.AddCurrent(1);
        }
    }
}
