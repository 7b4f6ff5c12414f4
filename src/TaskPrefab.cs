/*
 * Fills one task row from its TaskRecorder, taking text and reward from the task table row with
 * the same id.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// One row of the task list: its text, progress and reward.
    /// </summary>
    public class TaskPrefab : UListItemView
    {
        [SerializeField] private Text m_TxtDes;
        [SerializeField] private Text m_TxtReward;
        [SerializeField] private Image m_ImgFill;

        public void SetData(AbstractPanel panel, TaskRecorder task, int index)
        {
            TDTask data = TDTaskTable.GetData(task.id);
            // The table's des is a format string: {0} receives task.goal and {1} task.current.
            m_TxtDes.text = string.Format(data.des, task.goal, task.current);
            m_TxtReward.text = string.Format("+{0}", data.rewardValue);
            m_ImgFill.fillAmount = task.CheckComplete();
        }
    }
}
