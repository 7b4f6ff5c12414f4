/*
 * Shows an ad offer that pays diamonds, limited by a daily count stored in GameData. The ad button
 * passes a callback to GameExtensions.PlayAd that spawns the reward, lowers dailyDiamond, saves
 * and refreshes the label. The close button starts the hide animation, and OnPanelHideComplete
 * then closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
	public class GetDiamondPanel : AbstractAnimPanel
	{
        [SerializeField]
        private Button m_BtnClose;
        [SerializeField]
        private Button m_BtnAd;
        [SerializeField]
        private Text m_TxtReward;
        [SerializeField]
        private Text m_BtnDes;
        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
            m_BtnAd.onClick.AddListener(ClickAd);
        }

        private void ClickAd()
        {
            GameExtensions.PlayAd("GetDiamondPanel", () =>
            {
                TMonoSingleton<SpawnMgr>.S.CreateDiamond(Vector3.zero, Define.REWARD_DIAMOND, Define.REWARD_DIAMOND);
                // The count is lowered and saved before the refresh, so the label and button
                // reflect the new value.
                DataClassHandler<GameData>.data.dailyDiamond--;
                DataClassHandler<GameData>.Save();
                UpdateBtnDes();
            });
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            m_TxtReward.text = string.Format("+{0}", Define.REWARD_DIAMOND);
            UpdateBtnDes();
        }

        private void UpdateBtnDes()
        {
            m_BtnDes.text = string.Format("{0}/{1}", DataClassHandler<GameData>.data.dailyDiamond, Define.DAILY_DIAMOND_COUNT);
            // The ad button turns off once the count reaches zero. For example, with one use left,
            // the callback brings it to 0 and disables the button.
            m_BtnAd.interactable = DataClassHandler<GameData>.data.dailyDiamond > 0;
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseSelfPanel();
        }
    }
}
