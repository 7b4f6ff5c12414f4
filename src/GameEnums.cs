namespace SydaTia.Game
{
    public enum GridType
    {
        Spwan,
        Shoot,
    }

    public enum CoinType
    {
        Coin,
        Gem,
        Piggy,
    }

    public enum TaskType
    {
        Daily,
    }

    public enum TaskStateEnum
    {
        InActive,
        Active,
        Completed,
    }

    public enum BuildType
    {
        Plane,
    }

    /// <summary>
    /// The names are the keys of the shop items, in the order of the special shop's rows.
    /// </summary>
    public enum ShopSpecialType
    {
        discount,
        strengh,
        money,
    }

    /// <summary>
    /// The names are the ids of the const table's rows.
    /// </summary>
    public enum ConstType
    {
        SOUND_DEFAULT_BUTTON,
    }
}
