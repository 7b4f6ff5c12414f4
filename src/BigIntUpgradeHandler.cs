/*
 * Upgrade handler for buying planes. The price grows geometrically with the item level and is
 * scaled by the tower price rate. Each purchase spawns a new plane on the merge grid and may offer
 * a free level-up. Rates are turned into fractions so that float factors can be applied to a
 * BigInteger price with integer multiply and divide. The buy button depends only on whether the
 * merge grid has room.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class BigIntUpgradeHandler : UpgradeHandler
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
        }

        protected override void CalculatePrice()
        {
            // priceRate is parsed with the invariant culture so a decimal point reads the same on
            // any device locale. It is raised to the level power, so rate 1.1 at level 2 gives
            // 1.21, and then split into numerator and denominator strings.
            string[] rateArr = GameExtensions.decimalToFraction(Mathf.Pow(float.Parse(m_Info.GetData().priceRate, System.Globalization.CultureInfo.InvariantCulture), m_Info.GetItemLevel()));
            string[] priceRateFraction = GameExtensions.decimalToFraction(TSingleton<TowerMgr>.S.PriceRate);
            // Each multiply comes before its divide to keep the fractional part. For example,
            // initPrice 100 with 121/100 gives 12100 / 100 = 121, which is then scaled by the
            // price-rate fraction.
            m_Price = (new BigInteger(m_Info.GetData().initPrice) * int.Parse(rateArr[0]) / int.Parse(rateArr[1]) * int.Parse(priceRateFraction[0]) / int.Parse(priceRateFraction[1])).ToString();
        }

        public override void FireValueUpdateEvent()
        {
            base.FireValueUpdateEvent();
            TSingleton<EventSystem>.S.Send<EventID>(EventID.CheckTowerCount);
            // The GridInfo returned for the new plane is passed on so the free level-up check can
            // use its level.
            GridInfo info = TSingleton<MergeMgr>.S.AddNewPlane(this.Info.m_ItemID, -1, GridType.Spwan, false, string.Empty, false);
            CalFreeLevelUp(info);
        }

        void CalFreeLevelUp(GridInfo info)
        {
            // The flag is cleared before the roll, so one purchase uses up the chance even when
            // the roll fails.
            if (!TSingleton<TimerControllMgr>.S.FreeLevelUpAvailable) { return; }
            TSingleton<TimerControllMgr>.S.FreeLevelUpAvailable = false;
            // The gap between the highest plane level reached and the new plane's level selects
            // the table row: max 12 and new 9 read row 3.
            int levelGap = DataClassHandler<GameData>.data.maxPlaneLevel - info.level;
            TDFreeLevelUp lvUpData = TDFreeLevelUpTable.GetData(levelGap);
            // A gap with no row falls back to row count - 1.
            if (lvUpData == null) { lvUpData = TDFreeLevelUpTable.GetData(TDFreeLevelUpTable.count - 1); }
            // The roll is compared with rate, so rate works as a chance out of 100.
            int ratePos = RandomHelper.Range(0, 100);
            if (ratePos < lvUpData.rate)
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.FreeLevelUpPanel, info, lvUpData);
            }
        }

        public override bool CheckBtnAvailable()
        {
            return TSingleton<MergeMgr>.S.CheckGridEnough();
        }
    }
}
