/// <summary>
/// The small enums the scripts share.
/// </summary>
public enum Views
{
    /// <summary>
    /// Members take 0, 1, 2 … in the order written, so inserting one shifts the value of every
    /// member after it.
    /// </summary>
    None,
    MainMenu,
    Reward,
    GemMarket,
    Pause,
    RateUs,
    Settings,
    ConfirmationDialog
}

public enum Sfx
{
    ButtonClick,
    MenuOpen,
    MenuClose,
    Upgrade,
    NegativeClick,
    HookDrop,
    GemPickup,
    SpecialGemCollect,
    HurdleHit,
    GoalComplete,
    RewardCollection,
    Star,
    GemDiscovered,
    Coin
}

public enum Music
{
    Up,
    Down
}

public enum WarningType
{
    NoVideoAvailable,
    InAppPurchaseFailed,
    NotEnoughCash,
    DepthUpgraded,
    GemUpgraded,
    OfflineEarningUpgraded,
    UpgradeDepth,
    MaxUpgraded
}

public enum UpgradeType
{
    Depth,
    GemBucket,
    OfflineEarning
}

public enum CurrencyType
{
    /// <summary>
    /// Coin is 0, so a CurrencyType that is never set reads as Coin.
    /// </summary>
    Coin,
    SilverCoin
}

public enum RewardType
{
    InGameReward,
    OfflineEarnings
}

public enum Direction
{
    /// <summary>
    /// None is 0 here, as in GamePlayState, MileStone and PlayerRotationAnimation, so a field of
    /// one of these types that is never set reads as None.
    /// </summary>
    None,
    Up,
    Down
}

public enum GamePlayState
{
    None,
    Top,
    Movement,
    RangeCompleted,
    Bottom
}

public enum MileStone
{
    None,
    GoalCompleted,
    DistanceCompleted,
    RopeAreaReached
}

public enum PlayerRotationAnimation
{
    None,
    left,
    right,
    center
}

/// <summary>
/// Patch indexes are cast to this, so the values must stay 0, 1, 2.
/// </summary>
public enum PatchID
{
    First = 0,
    Second = 1,
    Third = 2
}
