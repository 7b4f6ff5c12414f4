/*
 * Two reward popups plus a label helper. PiggyPanel works out the piggy-bank payout from the
 * current piggy balance against the grade's cap. It pays that out for diamonds or after an ad,
 * then empties the balance, and it recalculates whenever the piggy-coin event fires. PriceBoxPanel
 * shows the pending box prices in BoxItem slots and charges one diamond per entry. On collect it
 * raises a piggy-count check and then asks BoxPriceMgr to pay out everything. Both panels close
 * only after their hide animation completes.
 */
using System.Collections.Generic;
using Qarth;
using UnityEngine;
using UnityEngine.UI;
using static Qarth.DataClassHandler<SydaTia.Game.GameData>;
namespace SydaTia.Game
{
    public class PiggyPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Text m_TxtCost;
        [SerializeField] private Text m_TxtReward;
        [SerializeField] private Image m_ImgFill;
        [SerializeField] private Button m_BtnCollect;
        [SerializeField] private Button m_BtnAd;

        /// <summary>
        /// Cached by OnPiggyCoinsAdd so that the button handlers pay out the last computed values
        /// instead of recalculating them.
        /// </summary>
        private float m_FillPercent;
        private BigInteger m_Reward;
        private int m_Cost;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
            m_BtnCollect.onClick.AddListener(CollectReward);
            m_BtnAd.onClick.AddListener(ClickAd);
        }

        private void ClickAd()
        {
            // The ad path pays the same reward as CollectReward but charges no diamonds.
            GameExtensions.PlayAd("PiggyPanel", () =>
            {
                PlayerInfoMgr.AddCoins(m_Reward);
                // Adds the negative of the current piggy balance so that the balance nets to zero.
                PlayerInfoMgr.AddPiggyCoins(-PlayerInfoMgr.playerPiggyCoins);
                HideSelfWithAnim();
            });
        }

        void CollectReward()
        {
            // The result of the spend is not checked here; the collect button is interactable only
            // while diamonds cover m_Cost, as set in OnPiggyCoinsAdd.
            PlayerInfoMgr.AddDiamond(-m_Cost);
            PlayerInfoMgr.AddCoins(m_Reward);
            PlayerInfoMgr.AddPiggyCoins(-PlayerInfoMgr.playerPiggyCoins);
            HideSelfWithAnim();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            this.RegisterEvent(EventID.OnPiggyCoinsAdd, OnPiggyCoinsAdd);
            // Called once directly so the fill, reward and cost appear right away instead of
            // waiting for the first piggy-coin event.
            OnPiggyCoinsAdd(0);
        }

        private void OnPiggyCoinsAdd(int key, params object[] args)
        {
            var maxPiggyCount = new BigInteger(TDGradeTable.GetData(data.grade).piggyMaxCoin);
            // Both big integers reach double through their string form, giving balance over cap;
            // for example, 250 of 1000 gives 0.25.
            float fillPercent = (float)(double.Parse(PlayerInfoMgr.playerPiggyCoins.ToString()) / double.Parse(maxPiggyCount.ToString()));
            m_FillPercent = fillPercent;
            var fractionString = fillPercent.decimalToFraction();
            // The reward is the cap scaled by the fill, using the numerator and denominator
            // strings returned by decimalToFraction. If 0.25 comes back as 1 and 4, a cap of 1000
            // gives 1000 * 1 / 4 = 250. The multiplication happens before the division.
            m_Reward = maxPiggyCount * int.Parse(fractionString[0]) / int.Parse(fractionString[1]);
            m_Cost = TDGradeTable.GetData(data.grade).piggyCost;
            m_ImgFill.fillAmount = m_FillPercent;
            m_TxtReward.text = BigIntToShortHelper.BigToShortString(m_Reward, string.Empty, BigIntToShortHelper.ShortType.ShortLine);
            m_TxtCost.text = m_Cost.ToString();
            // Refreshed only when this handler runs, that is, on opening and on piggy-coin events.
            m_BtnCollect.interactable = PlayerInfoMgr.playerDiamond >= m_Cost;
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // Closing waits for the hide animation, so every hide path (close button, collect or
            // ad callback) ends in CloseSelfPanel here.
            CloseSelfPanel();
        }
    }

    /// <summary>
    /// Label for one box reward slot. m_Txt is assigned in OnEnable, so SetTxt needs the object to
    /// have been enabled at least once.
    /// </summary>
    public class BoxItem : MonoBehaviour
    {
        private Text m_Txt;

        void OnEnable()
        {
            m_Txt = GetComponentInChildren<Text>();
        }

        public void SetTxt(string reward)
        {
            // The reward arrives as a string and is parsed into a big integer before being
            // shortened for display.
            m_Txt.text = BigIntToShortHelper.BigToShortString(new BigInteger(reward), string.Empty,
                BigIntToShortHelper.ShortType.ShortLine);
        }
    }

    public class PriceBoxPanel : AbstractAnimPanel
    {
        [SerializeField] private Transform m_RewardGrid;
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Button m_BtnCollect;
        [SerializeField] private Button m_BtnCollectAd;
        [SerializeField] private Text m_TxtCost;

        private BoxItem[] m_LstImgsReward;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            // Gathered once at init. GetComponentsInChildren skips inactive objects by default, so
            // only slots that are active at this moment become reward slots.
            m_LstImgsReward = m_RewardGrid.GetComponentsInChildren<BoxItem>();
            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
            m_BtnCollect.onClick.AddListener(() =>
            {
                // The price is one diamond per pending box, so three entries cost 3; Collect runs
                // only when AddDiamond reports success.
                if (PlayerInfoMgr.AddDiamond(-data.lstBoxPrice.Count))
                {
                    Collect(1);
                }
            });
            m_BtnCollectAd.onClick.AddListener(() =>
            {
                // The ad path collects at the same rate of 1 without spending diamonds.
                GameExtensions.PlayAd("PriceBox", () => { Collect(1); });
            });
        }

        private void Collect(int rate)
        {
            // The piggy-count check is sent before BoxPriceMgr pays out.
            TSingleton<EventSystem>.S.Send(EventID.CheckGetPiggyCount);
            TSingleton<BoxPriceMgr>.S.GetAllReward(rate);
            HideSelfWithAnim();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            this.RegisterEvent(EventID.UpdateBoxCount, UpdateBoxCount);
            UpdateBoxCount(0);
        }

        private void UpdateBoxCount(int key, params object[] args)
        {
            List<string> lst = data.lstBoxPrice;
            for (int i = 0; i < m_LstImgsReward.Length; i++)
            {
                // Slots beyond the price list are hidden; with 5 slots and 3 prices, slots 3 and 4
                // go inactive.
                if (i > lst.Count - 1)
                {
                    m_LstImgsReward[i].gameObject.SetActive(false);
                }
                else
                {
                    // Activated before SetTxt so that BoxItem.OnEnable has already cached its Text
                    // component.
                    m_LstImgsReward[i].gameObject.SetActive(true);
                    m_LstImgsReward[i].SetTxt(lst[i]);
                }
            }
            // The cost and the button state both follow the list count, matching the amount
            // charged on collect.
            m_BtnCollect.interactable = PlayerInfoMgr.playerDiamond >= data.lstBoxPrice.Count;
            m_TxtCost.text = data.lstBoxPrice.Count.ToString();
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
