/*
 * Manages the daily task rotation stored in GameData's task data, including claiming a reward and
 * picking the current task.
 */
using Qarth;
using UnityEngine;
using SydaTia.Game;

namespace SydaTia.Game
{
    public class TaskMgr : TSingleton<TaskMgr>
    {
        private TaskData m_TaskData;

        public void Init() {
            m_TaskData = DataClassHandler<GameData>.data.taskData;
        }

        //Claim task reward
        public void GetReward(TaskType type = TaskType.Daily) {
            // Only Daily resets tasks. Any other type just sends the three refresh events.
            switch (type) {
                case TaskType.Daily:
                    DataClassHandler<GameData>.data.taskData.ResetTask();
                    break;
            }
            TSingleton<EventSystem>.S.Send(EventID.OnTaskAdd);
            TSingleton<EventSystem>.S.Send(EventID.TaskStateChanged);
            TSingleton<EventSystem>.S.Send(EngineEventID.OnPanelUpdate);
        }

        public TaskRecorder GetCurrentTask() {
            // rewardCount wraps around the daily list. For example, with 3 tasks and rewardCount
            // 4, index 1 is used. The list must not be empty.
            return DataClassHandler<GameData>.data.taskData.lstDailyTasks[DataClassHandler<GameData>.data.taskData.rewardCount % DataClassHandler<GameData>.data.taskData.lstDailyTasks.Count];
        }
    }
}
