/*
 * Panel that buys double coin time with diamonds or an ad and shows the time left. While open it
 * listens for time and diamond changes and refreshes the toggle, countdown text, fill bar and
 * button states. Once the hide animation completes, the panel closes itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Sells a stretch of double coin income for SPEED_UP_COST diamonds or one ad.
    /// </summary>
    public class DoubleCoinPanel : AbstractAnimPanel
    {
        [SerializeField] private Text m_TxtTime;
        [SerializeField] private Text m_TxtCost;
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Button m_BtnCost;
        [SerializeField] private Button m_BtnAd;
        [SerializeField] private Image m_ImgFill;
        [SerializeField] private Toggle m_Toggle;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
            m_BtnCost.onClick.AddListener(() => { ClickGetSpeed(); });
            m_BtnAd.onClick.AddListener(ClickAd);
        }
        
        /// <summary>
        /// The paid path grants time only when the diamond spend succeeds. The free path, used after
        /// an ad, never charges.
        /// </summary>
        private void ClickGetSpeed(bool isFree = false)
        {
            if (isFree)
            {
                DataClassHandler<GameData>.data.AddDoubleCoinTime();
            }
            else
            {
                if (PlayerInfoMgr.AddDiamond(-Define.SPEED_UP_COST))
                {
                    DataClassHandler<GameData>.data.AddDoubleCoinTime();
                }
            }
        }

        private void ClickAd()
        {
            GameExtensions.PlayAd(nameof(DoubleCoinPanel), () => { ClickGetSpeed(true); });
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            RegisterEvent(EventID.UpdateDoubleCoinTime, UpdateDoubleCoinTime);
            RegisterEvent(EventID.OnDiamondAdd, OnDiamondAdd);
            // Refreshes once at open, since the registered event only fires on later changes; the
            // key argument is unused.
            UpdateDoubleCoinTime(0);
            m_TxtCost.text = Define.SPEED_UP_COST.ToString();
        }

        public void UpdateDoubleCoinTime(int key, params object[] para)
        {
            m_Toggle.isOn = DataClassHandler<GameData>.data.GetDoubleCoinLeftTime() > 0;
            m_TxtTime.text = DateFormatHelper.FormatMaxUnitTimeOutTwo(DataClassHandler<GameData>.data.GetDoubleCoinLeftTime());
            // Fill is the time left over an 1800 scale, so 900 left gives 0.5.
            m_ImgFill.fillAmount = DataClassHandler<GameData>.data.GetDoubleCoinLeftTime() / (float) 1800;
            CheckBtnState();
        }

        private void OnDiamondAdd(int key, params object[] para)
        {
            CheckBtnState();
        }

        private void CheckBtnState()
        {
            // Buying is allowed only with at most 1650 left, which is 150 below the 1800 of a full
            // bar; for example, 1700 left disables both buttons.
            var canInteract = DataClassHandler<GameData>.data.GetDoubleCoinLeftTime() <= 1650;
            m_BtnAd.interactable = canInteract;
            // The diamond button also needs a balance of at least SPEED_UP_COST, and it is
            // rechecked on each diamond event, so it turns on as soon as enough diamonds arrive.
            m_BtnCost.interactable = canInteract && PlayerInfoMgr.playerDiamond >= Define.SPEED_UP_COST;
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
