/*
 * Panel that refills shots for FILL_BULLECT_COST diamonds or an ad. Both paths end in GetReward,
 * which passes SHOOT_COUNT to UpdateShootCount and hides the panel, and the panel closes itself
 * once the hide finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;
namespace SydaTia.Game
{
    public class FillBullectPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Button m_BtnCost;
        [SerializeField] private Button m_BtnAd;
        [SerializeField] private Text m_TxtCost;
        
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_TxtCost.text = Define.FILL_BULLECT_COST.ToString();
            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
            m_BtnCost.onClick.AddListener(ClickCost);
            m_BtnAd.onClick.AddListener(ClickAd);
        }

        private void ClickCost()
        {
            // AddDiamond with a negative amount returns whether the spend went through; a short
            // balance gives no reward and leaves the panel open.
            if (PlayerInfoMgr.AddDiamond(-Define.FILL_BULLECT_COST))
            {
                GetReward();
            }
        }

        private void ClickAd()
        {
            GameExtensions.PlayAd(nameof(FillBullectPanel), () => { GetReward(); });
        }

        private void GetReward()
        {
            DataClassHandler<GameData>.data.UpdateShootCount(Define.SHOOT_COUNT);
            HideSelfWithAnim();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // This is set only on open, so the cost button does not follow diamond changes while
            // the panel stays up.
            m_BtnCost.interactable = PlayerInfoMgr.playerDiamond >= Define.FILL_BULLECT_COST;
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
