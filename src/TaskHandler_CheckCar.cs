/*
 * Counts CheckCar events as task progress, one per event.
 */
namespace SydaTia.Game
{
    public class TaskHandler_CheckCar : TaskHandler
    {
        public TaskHandler_CheckCar()
        {

        }

        protected override void RegisterEvent()
        {
            m_EventId = EventID.CheckCar;
            // The event id must be set before the base call, which runs after it.
            base.RegisterEvent();
        }

        protected override void LoadCurrentNum()
        {
        }

        protected override void UpdateData(Qarth.BigInteger count)
        {
            // Each event adds exactly 1, whatever count it carries.
            m_Data.AddCurrent(1);
        }
    }
}
