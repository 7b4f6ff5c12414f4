/*
 * Panel that starts the merge manager's auto merge, paid for either with diamonds or by watching a
 * rewarded ad. Both paths end in StartAutoMerge, which starts the merge and hides the panel with
 * its animation. Once the hide finishes, the panel closes itself. The diamond button is enabled on
 * each open only when the player holds enough diamonds, and it is not updated while the panel
 * stays open.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Starts the auto merge for diamonds or one ad.
    /// </summary>
    public class AutoMergePanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Button m_BtnCost;
        [SerializeField] private Button m_BtnAd;
        [SerializeField] private Text m_TxtCost;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_TxtCost.text = Define.AUTOMERGE_COST.ToString();
            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
            m_BtnCost.onClick.AddListener(ClickCost);
            m_BtnAd.onClick.AddListener(ClickAd);
        }

        private void ClickCost()
        {
            // The merge starts only when AddDiamond reports the cost was taken; otherwise the
            // panel stays as it is.
            if (PlayerInfoMgr.AddDiamond(-Define.AUTOMERGE_COST))
            {
                StartAutoMerge();
            }
        }

        private void ClickAd()
        {
            GameExtensions.PlayAd(nameof(AutoMergePanel), StartAutoMerge);
        }

        private void StartAutoMerge()
        {
            TSingleton<MergeMgr>.S.AutoMerge();
            HideSelfWithAnim();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            m_BtnCost.interactable = PlayerInfoMgr.playerDiamond >= Define.AUTOMERGE_COST;
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
