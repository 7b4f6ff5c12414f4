/*
 * On init the panel shows the diamond cost and wires both buttons; while open it refreshes the
 * free-spin counter and the spin button on spin-count and diamond events. A spin pays first, then
 * asks WheelMgr for a row id and passes that row's amount to the handler named in the row.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Spins the wheel with a free spin, or for diamonds when none is left, and pays the drawn
    /// row through its handler.
    /// </summary>
    public class WheelPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Button m_BtnSpin;
        [SerializeField] private Text m_TxtFreeCount;
        [SerializeField] private Text m_TxtCost;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_TxtCost.text = Define.WHEEL_COST.ToString();
            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
            m_BtnSpin.onClick.AddListener(ClickSpin);
        }

        private void ClickSpin()
        {
            // A free spin is used first; diamonds are spent only when the count is 0, and if
            // AddDiamond reports false nothing is drawn.
            if (DataClassHandler<GameData>.data.wheelDailyCount > 0)
            {
                DataClassHandler<GameData>.data.AddWheelCount(-1);
            }
            else if (!PlayerInfoMgr.AddDiamond(-Define.WHEEL_COST))
            {
                return;
            }
            TDWheel wheel = TDWheelTable.GetData(TSingleton<WheelMgr>.S.GetRandomRewardId());
            TSingleton<HandlerMgr>.S.GetHandlerByName(wheel.handler).handler(wheel.amount);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            RegisterEvent(EventID.UpdateWheelCount, UpdateWheelCount);
            RegisterEvent(EventID.OnDiamondAdd, UpdateWheelCount);
            UpdateWheelCount(0);
        }

        private void UpdateWheelCount(int key, params object[] para)
        {
            m_TxtFreeCount.text = DataClassHandler<GameData>.data.wheelDailyCount.ToString();
            // Same rule as ClickSpin: enabled when a free spin is left or the diamonds cover
            // WHEEL_COST.
            m_BtnSpin.interactable = DataClassHandler<GameData>.data.wheelDailyCount > 0 || PlayerInfoMgr.playerDiamond >= Define.WHEEL_COST;
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // Closing waits until the hide animation has finished.
            CloseSelfPanel();
        }
    }
}
