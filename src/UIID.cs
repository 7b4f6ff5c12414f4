/*
 * Lists the panel ids; with no explicit values they count from 0 in this order, so LogoPanel is 0
 * and TaskPanel is 33, and inserting a name in the middle renumbers every one after it.
 */
namespace SydaTia.Game
{
    /// <summary>
    /// Panel ids; each name is the layout entry the panel is built from.
    /// </summary>
    public enum UIID
    {
        LogoPanel,
        GamingPanel,
        WorldUIPanel,
        AutoMergePanel,
        DeletePanel,
        DoubleCoinPanel,
        FillBullectPanel,
        FreeLevelUpPanel,
        GetDiamondPanel,
        GetRewardPanel,
        GroundUpPanel,
        MorePlanePanel,
        MyGuidePanel,
        OffPanel,
        PriceBoxPanel,
        RatePanel,
        RewardPanel,
        SettingPanel,
        ShopPanel,
        SignPanel,
        SpeedUpPanel,
        SurprisePanel,
        UnlockGrassPanel,
        UnlockPlanePanel,
        WheelPanel,
        BossPanel,
        ContinueBossPanel,
        FlyGiftPanel,
        GuideWordsPanel,
        IAPPanel,
        NodePanel,
        PiggyPanel,
        TaskDoublePanel,
        TaskPanel,
    }
}
