/*
 * Shop upgrade handler whose value and price come from the TDVipTable row for the item's level. It
 * picks the money or attack column by the enum parsed from the item key. CalculateValue reads the
 * current level's row and CalculatePrice reads the next level's row. The base UpgradeHandler calls
 * both from SetInfo, its Price and Value getters and ClickButton. The button stays available while
 * the item level is below the table's row count.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class BigIntShopUpgradeHandler : UpgradeHandler
    {
        protected float m_EffectValue;
        protected BigInteger m_UpdatePrice;
        public float effectValue
        {
            get {return m_EffectValue;}
        }

        public BigInteger updatePrice
        { get { return m_UpdatePrice; } }

        protected override void CalculateValue()
        {
            // A missing row, or a key that matches neither money nor strengh, leaves m_Value
            // unchanged.
            TDVip data = TDVipTable.GetData(this.Info.GetItemLevel());
            if (data != null)
            {
                if (GameExtensions.GetStringEnum<ShopSpecialType>(this.data.key) == ShopSpecialType.money)
                {
                    m_Value = data.money_Percent;
                }
                else if (GameExtensions.GetStringEnum<ShopSpecialType>(this.data.key) == ShopSpecialType.strengh)
                {
                    m_Value = data.aTK_Percent;
                }
            }
        }

        protected override void CalculatePrice()
        {
            // Reads level + 1 because the price is for the next upgrade, so at level 3 it reads
            // row 4.
            TDVip data = TDVipTable.GetData(this.Info.GetItemLevel() + 1);
            if (data != null)
            {
                if (GameExtensions.GetStringEnum<ShopSpecialType>(this.data.key) == ShopSpecialType.money)
                {
                    m_Price = data.money_Cost;
                }
                else if (GameExtensions.GetStringEnum<ShopSpecialType>(this.data.key) == ShopSpecialType.strengh)
                {
                    m_Price = data.aTK_Cost;
                }
            }
            else
            {
                // With no next row the price is set to the string "-1", which the base Price
                // getter parses into a BigInteger.
                m_Price = "-1";
            }
        }

        public override bool CheckBtnAvailable()
        {
            // With a count of 10, level 9 is still available and level 10 is not.
            return m_Info.GetItemLevel() < TDVipTable.count;
        }
    }
}
