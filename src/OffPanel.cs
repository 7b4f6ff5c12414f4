/*
 * Pays coins earned while the player was away. The amount is the damage from MergeMgr times the
 * elapsed seconds since the timestamp in args[0], capped at 18000 seconds. Closing pays the base
 * amount, the ad pays double, and spending diamonds pays triple. Each path hides the panel, and
 * OnClose then spawns coins through SpawnMgr.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;
using SydaTia.Game;

namespace SydaTia.Game
{
    public class OffPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Text m_TxtReward;
        [SerializeField]
        private Button m_BtnClose;
        [SerializeField]
        private Button m_BtnCollect;
        [SerializeField]
        private Button m_BtnAd;
        [SerializeField]
        private Text m_TxtCostDiamond;

        /// <summary>
        /// Computed on open. It is multiplied by the chosen rate when paid out.
        /// </summary>
        private BigInteger m_Reward;

        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_BtnClose.onClick.AddListener(() =>
            {
                // Closing still pays, at the base rate.
                GetReward(1);
            });

            m_BtnCollect.onClick.AddListener(CostDiamond);
            m_BtnAd.onClick.AddListener(ClickAd);
        }

        private void GetReward(int rate)
        {
            PlayerInfoMgr.AddCoins(m_Reward * rate);
            HideSelfWithAnim();
        }

        private void CostDiamond()
        {
            // Triple pay only happens when AddDiamond, given the negative cost, returns true.
            if(PlayerInfoMgr.AddDiamond(-Define.OFF_COST_DIAMOND))
            {
                GetReward(3);
            }
        }

        private void ClickAd()
        {
            GameExtensions.PlayAd("OffPanel", () =>
            {
                GetReward(2);
            });
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            string time = args[0].ToString();
            m_TxtCostDiamond.text = Define.OFF_COST_DIAMOND.ToString();
            // Set once on open and not updated if the balance changes later.
            m_BtnCollect.interactable = PlayerInfoMgr.playerDiamond >= Define.OFF_COST_DIAMOND;

            long sec = GameExtensions.GetSecFromTimestamps(time);

            // Caps the away time at 18000 seconds, which is five hours.
            if(sec >= 18000L)
            {
                sec = 18000L;
            }

            BigInteger power = TSingleton<MergeMgr>.S.GetDmg();

            // For example, damage 20 over 7200 seconds gives 144000, and the diamond option pays
            // 432000.
            m_Reward = power * sec;

            m_TxtReward.text = BigIntToShortHelper.BigToShortString(m_Reward, string.Empty, BigIntToShortHelper.ShortType.ShortLine);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseSelfPanel();
        }

        protected override void OnClose()
        {
            base.OnClose();

            TMonoSingleton<SpawnMgr>.S.CreateCoins(Vector3.zero, 10, 0, CoinType.Coin);
        }
    }
}
