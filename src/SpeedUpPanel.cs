/*
 * Speed-boost popup in which both paths end in data.AddSpeedUpTime. The diamond path does so only
 * when AddDiamond succeeds, and the ad path after playing a start sound. While open, the panel
 * listens for speed-up time updates to refresh the toggle, time text and fill. It also listens for
 * diamond changes, and both refreshes decide button state through CheckBtnState.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Serialization;
using static Qarth.DataClassHandler<SydaTia.Game.GameData>;

namespace SydaTia.Game
{
    /// <summary>
    /// Speed boost popup. Time is bought for SPEED_UP_COST diamonds or earned free by watching an ad.
    /// </summary>
    public class SpeedUpPanel : AbstractAnimPanel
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
            // Wrapped in a lambda so the click calls ClickGetSpeed with the default isFree of
            // false.
            m_BtnCost.onClick.AddListener(()=> {ClickGetSpeed();});
            m_BtnAd.onClick.AddListener(ClickAd);
        }

        private void ClickGetSpeed(bool isFree = false)
        {
            if (!isFree)
            {
                // Time is added only when the diamond spend succeeds.
                if (PlayerInfoMgr.AddDiamond(-Define.SPEED_UP_COST))
                {
                    data.AddSpeedUpTime();
                }
            }
            else
            {
                data.AddSpeedUpTime();
            }
        }

        private void ClickAd()
        {
            GameExtensions.PlayAd("CarPanel", () =>
            {
                TMonoSingleton<AudioMgr>.S.PlaySound("CarStart");
                ClickGetSpeed(true);
            });
        }
        
        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            this.RegisterEvent(EventID.UpdateSpeedUpTime, UpdateSpeedUpTime);
            this.RegisterEvent(EventID.OnDiamondAdd, OnDiamondAdd);
            UpdateSpeedUpTime(0);
            // The cost is a constant, so its text is set once per opening.
            m_TxtCost.text = Define.SPEED_UP_COST.ToString();
        }

        public void UpdateSpeedUpTime(int key, params object[] args)
        {
            // The toggle is on whenever any boost time remains.
            m_Toggle.isOn = data.GetSpeedUpLeftTime() > 0;
            m_TxtTime.text = DateFormatHelper.FormatMaxUnitTimeOutTwo(data.GetSpeedUpLeftTime());
            // The fill is remaining time over 1800, so 900 remaining gives 0.5.
            m_ImgFill.fillAmount = data.GetSpeedUpLeftTime() / 1800f;
            CheckBtnState();
        }

        private void OnDiamondAdd(int key, params object[] args)
        {
            CheckBtnState();
        }

        private void CheckBtnState()
        {
            // Adding time is allowed only while at most 1650 remain. With 1700 left both buttons
            // are disabled. With 1600 left the ad button is enabled, and the diamond button also
            // needs at least SPEED_UP_COST diamonds.
            var state = data.GetSpeedUpLeftTime() <= 1650;
            m_BtnAd.interactable = state;
            m_BtnCost.interactable = state && PlayerInfoMgr.playerDiamond >= Define.SPEED_UP_COST;
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
