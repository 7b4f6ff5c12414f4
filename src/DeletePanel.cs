/*
 * Confirmation panel opened with a GridItem as its first argument. Yes asks the merge manager to
 * delete that cell's plane, and no sets the cell's plane prefab back on it. Either answer hides
 * the panel, which closes once the hide is complete.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Asks before a plane dropped on the bin is deleted; no puts it back into its cell.
    /// </summary>
    public class DeletePanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_BtnYes;
        [SerializeField] private Button m_BtnNo;

        private GridItem m_Grid;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnYes.onClick.AddListener(() =>
            {
                TSingleton<MergeMgr>.S.DeletePlane(m_Grid);
                HideSelfWithAnim();
            });
            m_BtnNo.onClick.AddListener(() =>
            {
                m_Grid.SetPrefab(m_Grid.PlanePrefab);
                HideSelfWithAnim();
            });
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // The listeners read this field when clicked, so they act on the cell given by the
            // latest open.
            m_Grid = (GridItem)args[0];
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
