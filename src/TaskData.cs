/*
 * Holds the daily task list and the count of task rewards claimed. InitAllTasks builds or rebinds
 * one TaskRecorder for each daily entry in the task table, then may start the first task.
 * ResetTask pays out a completed task and activates the next one in order, wrapping back to the
 * start.
 */
using System.Collections.Generic;
using QuickEngine.Extensions;
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class TaskData : DataDirtyHandler
    {
        /// <summary>
        /// False until InitAllTasks first runs; that first run drops any stored list and reward
        /// count.
        /// </summary>
        public bool isNew;

        /// <summary>
        /// 已经完成的开始天数
        /// </summary>
        public int taskPassDay;

        /// <summary>
        /// Total rewards claimed. Taken modulo the list size, it picks the task in play; divided by
        /// the list size, it gives the finished rounds.
        /// </summary>
        public int rewardCount;

        public List<TaskRecorder> lstDailyTasks;

        /// <summary>
        /// Lookup by task id, built lazily from lstDailyTasks.
        /// </summary>
        private Dictionary<int, TaskRecorder> m_DicDailyTasks;

        public TaskData()
        {

        }

        public void InitAllTasks()
        {
            if (!isNew)
            {
                lstDailyTasks = null;
                rewardCount = 0;
                isNew = true;
                SetDataDirty();
            }
            foreach (var quest in TDTaskTable.GetDicDaily.Values)
            {
                if (!GetDailyMap().ContainsKey(quest.id))
                {
                    TaskRecorder task = new TaskRecorder();
                    task.taskType = TaskType.Daily;
                    // New recorders report changes through this object's dirty recorder.
                    task.SetDirtyRecorder(m_Recorder);
                    task.state = TaskStateEnum.InActive;
                    task.BindQuestConf(quest);
                    task.SetActive(false);
                    GetDailyMap().TryAddKey(task.id, task);
                    lstDailyTasks.Add(task);
                    SetDataDirty();
                }
                else
                {
                    // Existing recorders take their goal and handler from the table again, and
                    // rejoin the handler unless inactive.
                    GetDailyMap()[quest.id].BindQuestConf();
                }
            }
            StartTask();
        }

        public void StartTask()
        {
            // Runs only before any reward, while the first task is inactive, and when the
            // SignGuide preference is 1. The list must hold at least one task.
            if (rewardCount == 0 && lstDailyTasks[0].state == TaskStateEnum.InActive)
            {
                if (PlayerPrefs.GetInt("SignGuide", 0) == 1)
                {
                    lstDailyTasks[0].SetActive(true);
                    EventSystem.S.Send(EventID.TaskStateChanged);
                }
            }
        }

        public Dictionary<int, TaskRecorder> GetDailyMap()
        {
            if (m_DicDailyTasks == null)
            {
                m_DicDailyTasks = new Dictionary<int, TaskRecorder>();
                if (lstDailyTasks == null)
                {
                    lstDailyTasks = new List<TaskRecorder>();
                }

                for (int i = 0; i < lstDailyTasks.Count; i++)
                {
                    m_DicDailyTasks.Add(lstDailyTasks[i].id, lstDailyTasks[i]);
                }
            }


            return m_DicDailyTasks;
        }

        public void ResetDailyTask()
        {

        }

        public void ResetTask()
        {
            // Example: with 5 tasks and rewardCount 7, the task in play is index 2, reported as
            // round 7 / 5 + 1 = 2.
            int index = rewardCount % lstDailyTasks.Count;

            if (lstDailyTasks[index].state == TaskStateEnum.Completed)
            {
                DataAnalysisMgr.S.CustomEvent("GetTaskReward", string.Format("{0}_{1}", index, rewardCount / lstDailyTasks.Count + 1));
                // The table's rewardValue is parsed as an int and passed as both diamond
                // arguments.
                SpawnMgr.S.CreateDiamond(Vector3.zero, int.Parse(TDTaskTable.GetData(lstDailyTasks[index].id).rewardValue), int.Parse(TDTaskTable.GetData(lstDailyTasks[index].id).rewardValue));
                lstDailyTasks[index].SetActive(false);
                // The count rises before the next index is taken, so after the last task the first
                // one becomes active again.
                rewardCount++;
                index = rewardCount % lstDailyTasks.Count;
                lstDailyTasks[index].SetActive(true);
            }
        }
    }
}
