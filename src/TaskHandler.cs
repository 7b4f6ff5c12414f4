/*
 * Base class for task progress trackers. RegisterHandler binds a TaskRecorder, looks up its TDTask
 * row, and can seed progress from current game state before subscribing to m_EventId. Each event
 * updates the recorder through the subclass's UpdateData, re-checks completion, and broadcasts
 * OnTaskEventTrigger with the recorder. Subclasses must set m_EventId in their RegisterEvent
 * override before calling base.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class TaskHandler : BasicHandler
    {
        protected TaskRecorder m_Data;
        protected EventID m_EventId;

        protected TDTask m_TdQuest;

        public EventID EventId
        {
            get
            {
                return m_EventId;
            }
        }
        protected virtual void RegisterEvent()
        {
            // Registers with whatever m_EventId holds at that moment, so overrides have to assign
            // the ID before calling this.
            TSingleton<EventSystem>.S.Register(m_EventId, this.OnEventTrigger);
        }

        protected virtual void UnRegisterEvent()
        {
            TSingleton<EventSystem>.S.UnRegister(m_EventId, this.OnEventTrigger);
        }

        protected virtual void LoadCurrentNum()
        {
            
        }

        protected virtual void OnEventTrigger(int key, params object[] param)
        {
            // The first event parameter is turned into a BigInteger through its string form. With
            // no parameters, the amount is 0.
            BigInteger num = new BigInteger(0);
            if (param != null && param.Length > 0)
            {
                num = new BigInteger(param[0].ToString());
            }
            this.UpdateData(num);
            m_Data.CheckComplete();
            TSingleton<EventSystem>.S.Send(EventID.OnTaskEventTrigger, m_Data);
        }

        protected virtual void UpdateData(BigInteger count)
        {

        }

        public void RegisterHandler(TaskRecorder data)
        {
            m_Data = data;
            m_TdQuest = TDTaskTable.GetData(m_Data.id);
            // Only tasks with needNew equal to 0 take their starting progress from existing game
            // state. Other tasks keep whatever the recorder already holds.
            if (m_TdQuest != null && m_TdQuest.needNew == 0)
            {
                LoadCurrentNum();
                m_Data.CheckComplete();
            }
            RegisterEvent();
        }

        public void UnRegisterHandler()
        {
            UnRegisterEvent();
        }

        public virtual string GetGoal()
        {
            // Returns the raw goal string from the table. Subclasses may scale it.
            return m_TdQuest.questGoal;
        }
    }
}
