/*
 * Task popup with daily and archive lists in two grid views, only one of which is visible at a
 * time, and the daily toggle drives both. On opening it subscribes to task-added and task-state
 * events, refreshes once directly and forces the daily tab on. Daily cells bind TaskPrefab to the
 * matching entry of the daily task list by index.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static Qarth.DataClassHandler<SydaTia.Game.GameData>;
namespace SydaTia.Game
{
    public class TaskPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private UGridListView m_DailyItemListView;
        [SerializeField] private UGridListView m_ArchiveItemListView;
        [SerializeField] private Toggle m_ToggleDaily;
        [SerializeField] private Toggle m_ToggleArchive;
        [SerializeField] private Image m_ImgWarning;
        
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
            m_DailyItemListView.SetCellRenderer(OnCellRendererDaily);
            m_ArchiveItemListView.SetCellRenderer(OnCellRendererArchive);
            m_ToggleDaily.onValueChanged.AddListener(TaskToggle);
        }
        
        private void TaskToggle(bool isOn)
        {
            m_DailyItemListView.gameObject.SetActive(isOn);
            // Driven only by the daily toggle: on shows the daily list and hides the archive list,
            // and off does the reverse.
            m_ArchiveItemListView.gameObject.SetActive(!isOn);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            this.RegisterEvent(EventID.OnTaskAdd, UpdateListViewCount);
            this.RegisterEvent(EventID.TaskStateChanged, TaskStateChanged);

            UpdateListViewCount(0);
            // Selecting daily on each opening makes the daily list the visible one, through
            // TaskToggle whenever the value actually changes.
            m_ToggleDaily.isOn = true;
            TaskStateChanged(0);
        }
        
        private void TaskStateChanged(int key, params object[] args)
        {

        }

        private void UpdateListViewCount(int key, params object[] args)
        {
          
        }
        

        private void OnCellRendererDaily(Transform root, int index)
        {
            // The index must fall within lstDailyTasks, so the list view's data count has to match
            // that list's length.
            root.GetComponent<TaskPrefab>().SetData(this, data.taskData.lstDailyTasks[index], index);
        }
        private void OnCellRendererArchive(Transform root, int index)
        {
            
        }
        
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
    

}
