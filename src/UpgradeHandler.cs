/*
 * Base for upgrade items. It holds the item's table data and saved level, computes value and price
 * through the virtual CalculateValue and CalculatePrice, and notifies listeners through three
 * callbacks. SetInfo must run first, since it stores the data and info that everything else reads.
 * The price is kept as a string and rebuilt on each read of Price, which lets subclasses produce
 * BigInteger prices. ProcessClickAction pays with coins, diamonds or an ad, then ClickButton
 * raises the level and fires the update callbacks.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class UpgradeHandler
    {
        public System.Action On_ActionUpdateValue;
        public System.Action On_ActionUpdatePrice;
        public System.Action<int> On_ActionUpdateLevel;
        protected TDUpgradeItem m_Data;
        protected UpgradeInfo m_Info;
        protected float m_Value;
        protected string m_Price = "0";

        public void SetInfo(TDUpgradeItem data, UpgradeInfo info)
        {
            // The ForceUpdatePrice event lets other code make this handler recompute its price and
            // notify its price listener.
            TSingleton<EventSystem>.S.Register<EventID>(EventID.ForceUpdatePrice, new OnEvent(ForceUpdatePrice));
            m_Data = data;
            m_Info = info;
            CalculatePrice();
            CalculateValue();
        }

        void ForceUpdatePrice(int key, params object[] para)
        {
            this.CalculatePrice();
            if (On_ActionUpdatePrice != null)
            {
                On_ActionUpdatePrice();
            }
        }

        public BigInteger Price
        {
            get {
                // Recomputed on each read so the price follows the current level and rates. The
                // string is then parsed into a BigInteger.
                CalculatePrice();
                return new BigInteger(m_Price);
            }
        }

        public float Value
        {
            get {
                CalculateValue();
                return m_Value;
            }
        }

        public virtual void FireValueUpdateEvent()
        {
            if (On_ActionUpdateValue != null)
            {
                On_ActionUpdateValue();
            }
        }

        public void FirePriceUpdateEvent()
        {
            // The price is recalculated only when a listener exists. Otherwise m_Price keeps its
            // last value until Price is read.
            if (On_ActionUpdatePrice != null)
            {
                CalculatePrice();
                On_ActionUpdatePrice();
            }
        }

        public TDUpgradeItem data
        {
            get { return m_Data;}
        }

        public UpgradeInfo Info
        {
            get { return m_Info; }
        }

        public void ProcessClickAction(ButtonState state)
        {
            switch (state)
            {
                case ButtonState.CostCoin:
                    // AddCoins with a negative amount spends coins, and the upgrade happens only
                    // when it returns true.
                    if (PlayerInfoMgr.AddCoins(-Price))
                    {
                        ClickButton(1);
                        // From grade 2 on, once the ad purchase counter has reached 80, an
                        // interstitial ad is shown after the purchase.
                        if (DataClassHandler<GameData>.data.grade >= 2 && TSingleton<TimerControllMgr>.S.AdBuyInterCount >= 80)
                        {
                            AdDisplayer.Builder().SetPlacementID(Define.AD_PLACEMENT_INTER).Show("BuyInter");
                        }
                    }
                    break;
                case ButtonState.CostDiamond:
                    if (PlayerInfoMgr.AddDiamond(-this.data.starPrice))
                    {
                        ClickButton(1);
                    }
                    break;
                case ButtonState.Ad:
                    // The upgrade and the clearing of the free buy flag both happen in the ad
                    // callback.
                    GameExtensions.PlayAd("BuyPlane",
                        () => 
                        {
                            TSingleton<TimerControllMgr>.S.FreeBuyPlane = false;
                            ClickButton(1);
                        }
                    );
                    break;
                // A locked button does nothing.
                case ButtonState.Lock:
                    break;
            }
        }

        public virtual void ClickButton(int levelCount = 1)
        {
            // The level callback fires before the level is raised and is skipped for items at
            // level 0, so the first purchase does not report a level-up.
            if (On_ActionUpdateLevel != null && m_Info.GetItemLevel() > 0)
            {
                On_ActionUpdateLevel(levelCount);
            }
            // The level is raised before value and price are recalculated, so both read the new
            // level.
            m_Info.AddItemLevel(levelCount);
            CalculateValue();
            FirePriceUpdateEvent();
            FireValueUpdateEvent();
        }

        protected virtual void CalculateValue()
        {

        }

        protected virtual void CalculatePrice()
        {
            m_Price = "0";
        }

        public virtual bool CheckBtnAvailable()
        {
            return true;
        }
    }
}
