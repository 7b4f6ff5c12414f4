/*
 * Drives one purchase button in an upgrade or shop list. SetHandler binds it to an UpgradeHandler,
 * fetches the ButtonUpdater named in the handler's data, works out the button's state and draws
 * it. SetHandler must run before UpdateUI, because drawing uses the handler and updater it stores.
 * After binding, coin changes, plane unlocks, free-buy switches and price changes recompute the
 * state where needed and redraw. Clicks pass the current state to the handler.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;
using System;

namespace SydaTia.Game
{

    /// <summary>
    /// The costs a button can show; GetButtonState picks one of CostCoin, CostDiamond and Lock, and
    /// the free-buy path sets Ad.
    /// </summary>
    public enum ButtonState
    {
        CostCoin,
        CostDiamond,
        Ad,
        Lock
    }
    public class UpgradeButton : MonoBehaviour
    {
        public Action actionUpdateUI = null;
        public Button btnAction;
        public Toggle togCostCoin;
        public Toggle togAd;
        public Toggle togCostDiamond;
        public Toggle togLock;
        public Text m_TxtPrice;
        public Image m_ImgIcon;
        public Text m_TxtDiamond;

        ButtonState buttonState;
        public ButtonState ButtonState
        {
            get {
                return buttonState;
            }
            set {
                buttonState = value;
            }
        }

        UpgradeHandler m_Handler;
        ButtonUpdater m_BtnUpdater;
        int m_Id;

        #region 外部接口
        public void SetHandler(UpgradeHandler handler, int id)
        {
            // Unregistering and clearing listeners first keeps a reused button from subscribing
            // twice when SetHandler is called again.
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.FreeBuyPlane, FreeBuyPlane);
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnCoinsAdd, OnCoinsAdd);
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.UpdatePlaneBuyLevel, UpdatePlaneBuyLevel);
            btnAction.onClick.RemoveAllListeners();

            TSingleton<EventSystem>.S.Register(EventID.OnCoinsAdd, OnCoinsAdd);
            TSingleton<EventSystem>.S.Register(EventID.UpdatePlaneBuyLevel, UpdatePlaneBuyLevel);
            TSingleton<EventSystem>.S.Register(EventID.FreeBuyPlane, FreeBuyPlane);

            btnAction.onClick.AddListener(ClickBtnUpgrade);

            // Detaches the price callback from the previously bound handler so that handler no
            // longer redraws this button.
            if (m_Handler != null)
            {
                m_Handler.On_ActionUpdatePrice -= OnUpdatePrice;
            }
            m_Id = id;
            m_Handler = handler;
            m_Handler.On_ActionUpdatePrice += OnUpdatePrice;
            m_BtnUpdater = ButtonUpdater.GetUpdater(handler.data.buttonUpdater);
            buttonState = GetButtonState();

            // Runs the free-buy check once so the first draw already shows the ad state when it
            // applies.
            FreeBuyPlane(0);


            UpdateUI();
        }
        /// <summary>A destroyed button (a closed shop's cell) stops hearing the events it registered.</summary>
        void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.FreeBuyPlane, FreeBuyPlane);
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnCoinsAdd, OnCoinsAdd);
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.UpdatePlaneBuyLevel, UpdatePlaneBuyLevel);
            if (m_Handler != null)
            {
                m_Handler.On_ActionUpdatePrice -= OnUpdatePrice;
            }
        }
        #endregion

        #region 点击按钮 消息接收
        void ClickBtnUpgrade()
        {
            m_Handler.ProcessClickAction(buttonState);
        }
        void OnUpdatePrice()
        {
            UpdateUI();
        }

        #endregion


        #region 刷新UI
        public void UpdateUI()
        {
            m_BtnUpdater.UpdateButtonUI(this, m_Handler);
            // Lets the owner react after every redraw.
            if (actionUpdateUI != null)
            {
                actionUpdateUI();
            }
        }
        private void OnCoinsAdd(int key, params object[] para)
        {
            UpdateUI();
        }

        private void UpdatePlaneBuyLevel(int key, params object[] para)
        {
            buttonState = GetButtonState();
            UpdateUI();
        }
        private void FreeBuyPlane(int key, params object[] para)
        {
            if (togAd == null)
                return;

            if (!TSingleton<TimerControllMgr>.S.FreeBuyPlane)
            {
                buttonState = GetButtonState();
                UpdateUI();
            }
            else
            {
                // While free buying is on, only the item whose ID equals level_Buy_Cash - 1 of the
                // next unlock row switches to Ad. That is the highest coin-buyable item; other
                // buttons keep their state.
                if (m_Handler.Info.m_ItemID == TDCannonUnlockTable.GetData(DataClassHandler<GameData>.data.maxPlaneLevel + 1).level_Buy_Cash - 1)
                {
                    buttonState = ButtonState.Ad;
                    UpdateUI();
                }
            }
        }

        #endregion

        #region  工具
        /// <summary>
        /// Compares the item ID with the unlock row for maxPlaneLevel + 1. IDs up to level_Buy_Cash
        /// - 1 cost coins, IDs up to level_Buy_Star - 1 cost diamonds, and the rest are locked.
        /// With level_Buy_Cash 4 and level_Buy_Star 6, item 3 is CostCoin, item 5 is CostDiamond
        /// and item 6 is Lock. A button without a lock toggle always costs coins.
        /// </summary>
        ButtonState GetButtonState()
        {
            if (togLock == null)
            {
                return ButtonState.CostCoin;
            }
            if (m_Handler.Info.m_ItemID <= TDCannonUnlockTable.GetData(DataClassHandler<GameData>.data.maxPlaneLevel + 1).level_Buy_Cash - 1)
            {
                return ButtonState.CostCoin;
            }
            if (m_Handler.Info.m_ItemID <= TDCannonUnlockTable.GetData(DataClassHandler<GameData>.data.maxPlaneLevel + 1).level_Buy_Star - 1)
            {
                return ButtonState.CostDiamond;
            }

            return ButtonState.Lock;
        }


        #endregion
    }
}
