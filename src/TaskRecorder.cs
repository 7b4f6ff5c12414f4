/*
 * Saved state of one task: its id, state, goal, progress and reward, with goal and progress kept
 * as decimal strings parsed as BigInteger. Binding creates a TaskHandler named from the table's
 * handler field, which is registered only while the task is not inactive. SetActive switches
 * between these states and resets progress. AddCurrent and CheckComplete track progress up to the
 * goal.
 */
using System;
using QuickEngine.Extensions;
using UnityEngine.Scripting;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 任务数据
    /// </summary>
    [Serializable]
    public class TaskRecorder : DataDirtyHandler
    {
        public int id;
        public TaskStateEnum state;
        /// <summary>
        /// 目标数值
        /// </summary>
        public string goal;

        public TaskType taskType;
        /// <summary>
        /// 当前数值,BigInteger
        /// </summary>
        public string current = "0";

        public string reward;

        /// <summary>
        /// Created anew by either BindQuestConf overload.
        /// </summary>
        private TaskHandler m_Handler;


        public TaskRecorder()
        {

        }

        public TaskHandler GetHandler()
        {
            return m_Handler;
        }

        public void ResetData()
        {
            state = TaskStateEnum.Active;
            current = "0";
            var quest = TDTaskTable.GetData(id);
            if ("0".Equals(quest.rewardType))
            {
                // Only for rewardType "0" is the reward rewardValue times the current damage, e.g.
                // 3 × 200 = 600; other types keep the previous reward.
                reward = (int.Parse(quest.rewardValue) * MergeMgr.S.GetDmg()).ToString();
            }
            SetDataDirty();
        }

        public float CheckComplete()
        {
            // Inactive and completed tasks both report full progress.
            if (state != TaskStateEnum.Active)
            {
                return 1;
            }
            // On reaching the goal, progress is clamped to it, the state becomes Completed and
            // listeners are notified. This happens once, since later calls return at the state
            // check.
            if (new BigInteger(current) >= new BigInteger(goal))
            {
                current = goal;

                state = TaskStateEnum.Completed;
                EventSystem.S.Send(EventID.TaskStateChanged);
                EventSystem.S.Send(EngineEventID.OnPanelUpdate);
                SetDataDirty();

                return 1f;
            }


            // Otherwise returns the fraction done, parsed as double; e.g. current 30 of goal 120
            // gives 0.25.
            return (float)(double.Parse(current) / double.Parse(goal));
        }


        public void AddCurrent(BigInteger val)
        {
            // Progress is ignored while inactive but still accepted, up to the goal, once
            // completed.
            if (state == TaskStateEnum.InActive)
            {
                return;
            }
            if (val != 0)
            {
                BigInteger cur = new BigInteger(current) + val;
                // Clamped so current never passes the goal: 90 + 25 with goal 100 stores 100.
                if (cur > new BigInteger(goal))
                {
                    cur = new BigInteger(goal);
                }

                current = cur.ToString();
                SetDataDirty();
            }
        }


        public void BindQuestConf()
        {
            var conf = TDTaskTable.GetData(id);
            goal = conf.questGoal;

            m_Handler = GameExtensions.CreateHandler<TaskHandler>("SydaTia.Game.TaskHandler_" + conf.handler);
            // After loading, only tasks that were active or completed rejoin their handler.
            if (state != TaskStateEnum.InActive)
            {
                m_Handler.RegisterHandler(this);
            }

        }

        public void BindQuestConf(TDTask quest)
        {
            id = quest.id;
            goal = quest.questGoal;
            // Binding a new task sets its handler without registering it; SetActive does the
            // registering.
            this.m_Handler = GameExtensions.CreateHandler<TaskHandler>("SydaTia.Game.TaskHandler_" + quest.handler);

            SetDataDirty();
        }

        public void SetActive(bool active)
        {
            if (active)
            {
                state = TaskStateEnum.Active;
                current = "0";
                m_Handler.RegisterHandler(this);
                // When a task becomes active, the handler's goal replaces the table goal.
                goal = m_Handler.GetGoal();
            }
            else
            {
                current = "0";
                state = TaskStateEnum.InActive;
                m_Handler.UnRegisterHandler();
            }
            SetDataDirty();
        }
        public void SetNextProcess()
        {

        }

    }
}
