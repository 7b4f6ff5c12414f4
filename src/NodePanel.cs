/*
 * Lists one grid cell per row of TDLevelSubUpTable. Each cell is rendered by its NodePrefab, which
 * gets this panel for sprite lookup and the row index. The close button hides the panel, which
 * then closes itself.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class NodePanel : AbstractAnimPanel
    {
        [SerializeField]
        private UGridListView m_Scroll;
        [SerializeField]
        private Button m_BtnClose;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
            m_Scroll.SetCellRenderer(OnCellRendererNode);
        }

        private void OnCellRendererNode(Transform root, int index)
        {
            root.GetComponent<NodePrefab>().SetData(this, index);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // The cell count is set on every open, so cells rebuild with the current grade.
            m_Scroll.SetDataCount(TDLevelSubUpTable.count);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
