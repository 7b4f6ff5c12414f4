/*
 * Mirrors the player's grade. Progress is set to the current grade rather than being added to.
 */
using UnityEngine;
using Qarth;
using SydaTia.Game;
namespace SydaTia.Game
{
    //Grade count
    public class TaskHandler_CheckGradeCount : TaskHandler
    {

        protected override void RegisterEvent()
        {
            m_EventId = EventID.CheckGradeCount;
            base.RegisterEvent();
        }

        protected override void LoadCurrentNum()
        {
            m_Data.current = DataClassHandler<GameData>.data.grade.ToString();
        }

        protected override void UpdateData(BigInteger count)
        {
            // Ignores the event amount and re-reads the grade, so repeated events never count
            // twice.
            m_Data.current = DataClassHandler<GameData>.data.grade.ToString();
        }
    }
}
