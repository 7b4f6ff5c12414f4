using UnityEngine;
using UnityEngine.UI;
using Qarth;
namespace SydaTia.Game
{
    /// <summary>
    /// Offers the flying gift for 30 diamonds or one ad. A paid or watched path calls FlyGiftTrigger
    /// and then closes; a short balance changes nothing.
    /// </summary>
    public class FlyGiftPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Button m_BtnAd;
        [SerializeField] private Button m_BtnCost;
        [SerializeField] private Text m_TxtCostDiamond;
        [SerializeField] private Text m_TxtFlyGiftRate;
        
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
            m_BtnCost.onClick.AddListener(() => { ClickCollect(); });
            m_BtnAd.onClick.AddListener(ClickAd);
        }

        /// <summary>
        /// isAd is true only from the ad callback, which skips the diamond charge.
        /// </summary>
        private void ClickCollect(bool isAd = false)
        {
            if (!isAd && !PlayerInfoMgr.AddDiamond(-Define.FLY_GIFT_COST))
            {
                return;
            }
            DataClassHandler<GameData>.data.FlyGiftTrigger();
            HideSelfWithAnim();
        }

        private void ClickAd()
        {
            GameExtensions.PlayAd(nameof(FlyGiftPanel), () => { ClickCollect(true); });
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            m_TxtCostDiamond.text = Define.FLY_GIFT_COST.ToString();
            // The rate shown is the constant FlyGiftTrigger starts. It is not read from the data.
            m_TxtFlyGiftRate.text = string.Format("X{0}", Define.FLY_GIFT_RATE);
        }
        
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
