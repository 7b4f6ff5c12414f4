/*
 * Shows a timed coin bonus when the ShowBonus event fires: the reward is fixed at show time from
 * the merge damage, and the item hides itself when the posted timer runs out or when it is
 * clicked. Both ways clear BonusCheck and report to ChangeBonusTime, false on timeout and true on
 * click, and coins are paid only if the ad callback runs.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class BonusItem : MonoBehaviour
    {
        [SerializeField] private Button m_BtnBonus;
        [SerializeField] private Text m_TxtBonus;
        private BigInteger m_Reward;
        private int m_IntTimerShow;

        public void Init()
        {
            gameObject.SetActive(false);
            m_BtnBonus.onClick.AddListener(ClickBonus);
            TSingleton<EventSystem>.S.Register(EventID.ShowBonus, ShowBonus);
        }

        private void ShowBonus(int key, params object[] para)
        {
            // Cancelling first keeps a hide timer left from an earlier showing from hiding this
            // new one early.
            TMonoSingleton<Timer>.S.Cancel(m_IntTimerShow);
            gameObject.SetActive(true);
            m_Reward = TSingleton<MergeMgr>.S.GetDmg() * 600;
            m_TxtBonus.text = BigIntToShortHelper.BigToShortString(m_Reward, string.Empty, BigIntToShortHelper.ShortType.ShortLine);
            m_IntTimerShow = TMonoSingleton<Timer>.S.Post2Scale((int count) =>
            {
                gameObject.SetActive(false);
                TSingleton<TimerControllMgr>.S.BonusCheck = false;
                DataClassHandler<GameData>.data.ChangeBonusTime(false);
            }, 30f);
        }

        private void ClickBonus()
        {
            gameObject.SetActive(false);
            TSingleton<TimerControllMgr>.S.BonusCheck = false;
            DataClassHandler<GameData>.data.ChangeBonusTime(true);
            TMonoSingleton<Timer>.S.Cancel(m_IntTimerShow);
            
            GameExtensions.PlayAd("BonusPanel", () =>
            {
                PlayerInfoMgr.AddCoins(m_Reward);
            });
        }
    }
}
