/*
 * Upgrades the ground level with diamonds. On open it reads the current and next rows of
 * TDGroundUpTable and shows their icons and money rates, plus the next row's unlock cost. It
 * stores that cost and whether a next row exists, and both decide if the up button is usable. It
 * registers for OnDiamondAdd so the button follows the balance while the panel is open.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
    public class GroundUpPanel : AbstractAnimPanel 
	{
        [SerializeField]
        private Image m_ImgNow;
        [SerializeField]
        private Image m_ImgNext;
        [SerializeField]
        private Text m_TxtCurrentRate;
        [SerializeField]
        private Text m_TxtNextRate;
        [SerializeField]
        private Text m_TxtCost;
        [SerializeField]
        private Button m_BtnUp;
        [SerializeField]
        private Button m_BtnClose;

        /// <summary>
        /// The unlock cost of the next level, set on open and used both for the button check and
        /// for the charge.
        /// </summary>
        private int m_CostGem;
        private bool m_IsLastLevel;
        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_BtnUp.onClick.AddListener(GroundUp);
            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
        }

        private void GroundUp()
        {
            // The cost is passed as a negative amount. The level rises and the panel hides only
            // when AddDiamond returns true.
            if (PlayerInfoMgr.AddDiamond(-m_CostGem))
            {
                AudioMgr.S.PlaySound("LevelUpGround");
                DataClassHandler<GameData>.data.AddGroundLevel();
                HideSelfWithAnim();
            }
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            TDGroundUp data = TDGroundUpTable.GetData(DataClassHandler<GameData>.data.groundLevel);

            // At the last ground level there is no next row, so the panel shows the current data
            // and its cost as the next, and its up button stays off.
            TDGroundUp newData = TDGroundUpTable.GetData(DataClassHandler<GameData>.data.groundLevel + 1);
            m_IsLastLevel = newData == null;
            if(newData == null)
            {
                newData = data;
            }

            m_ImgNow.sprite = FindSprite(data.groundIcon, true);
            m_ImgNext.sprite = FindSprite(newData.groundIcon, true);

            m_TxtCurrentRate.text = string.Format("X{0}", data.moneyRate);
            m_TxtNextRate.text = string.Format("X{0}", newData.moneyRate);
            m_TxtCost.text = newData.unlockGem.ToString();
            // The cost belongs to the level being unlocked. For example, at groundLevel 3 it is
            // row 4's unlockGem.
            m_CostGem = newData.unlockGem;


            RegisterEvent(EventID.OnDiamondAdd, OnDiamondAdd);
            // Called once directly so the button state is right before any diamond event arrives.
            // It relies on m_IsLastLevel and m_CostGem being set above.
            OnDiamondAdd();
        }

        private void OnDiamondAdd(int key = 0, params object[] para)
        {
            // Enabled only when there is a next level and the balance covers the cost.
            m_BtnUp.interactable = !m_IsLastLevel && PlayerInfoMgr.playerDiamond >= m_CostGem;
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseSelfPanel();
        }
    }
}
