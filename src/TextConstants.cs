/*
 * Gathers the game's on-screen strings as public static fields grouped by screen: notifications,
 * store, modes, settings, pause, revive, offline earnings, rewards, exit, upgrades, rate-us and
 * gem market. Some fields are arrays of variants picked by index. Several carry Unity rich-text
 * tags or {0} placeholders that must be filled with string.Format before display.
 */
using UnityEngine;

public class TextConstants
{
    #region Notifications

    /// <summary>
    /// Only one entry, so index 0 is the sole valid index.
    /// </summary>
    public static string[] localNotificationText = new string[]
        {"Come, let's discover more gems maybe?"};
    #endregion
    #region Store
    
    /// <summary>
    /// Two entries: index 0 is the coin pack name and index 1 the candy pack name.
    /// </summary>
    public static string[] consumableItemName = new string[]
        {"Sack Of Coins", "Sack Of Candies"};

    public static string[] nonConsumableItemName = new string[]
        {"Hey There...."};

    public static string StoreHeading = "Store";

    public static string iAppFailedWarning = "Sorry! Try Again Later";

    /// <summary>
    /// {0} is a composite format placeholder; string.Format(watchVideoText, 50) yields "Watch Video
    /// To Get 50 coins".
    /// </summary>
    public static string watchVideoText = "Watch Video To Get {0} coins";

    public static string noVideoWarningText = "Sorry! No Video Available";

    #endregion

    #region ModeSelection

    public static string InverseMode = "Inverse Mode";

    public static string RegularMode = "Regular Mode";

    public static string TwoPlayerMode = "Two Player Mode";

    public static string StartGame = "Start";

    public static string ModeSelectionHeading = "Mode Selection";

    #endregion

    #region Settings

    public static string SettingsHeader = "Settings";

    public static string Sound = "Sound";

    public static string Music = "Music";

    public static string RateUs = "Rate Us";

    public static string Restore = "Restore";

    public static string Notifications = "Notifications";

    public static string Support = "Support";

    public static string Vibration = "Vibration";

    public static string On = "On";

    public static string Off = "Off";

    #endregion

    #region GamePause

    public static string GamePauseHeading = "Game Paused";

    public static string Resume = "Resume";

    public static string Home = "Home";

    #endregion

    #region GameRevive

    public static string GameReviveHeading = "Game Revive";

    public static string Cancel = "Cancel";

    public static string WatchVideoToRevive = "Watch Video To Revive";
    #endregion

    #region OfflineEarningsStatus

    public static string OfflineEarningsHeading = "Welcome Back";

    public static string OfflineEarningsDesc = "Offline Earnings";

    #endregion

    #region Reward

    public static string RewardHeading = "Well Done";

    /// <summary>
    /// Three variants for the top result, with valid indices 0 to 2, unlike the single strings used
    /// for fewer stars.
    /// </summary>
    public static string[] ThreeStarsHeading = new string[]
        {"Well Done", "Great Run!", "superb mining!"};

    public static string TwoStarsHeading = "Almost There";

    public static string OneStarsHeading = "You Can Do Better";

    public static string ZeroStarsHeading = "Tough Luck";

    public static string RewardDesc = "You Earned";

    public static string Claim = "Claim";

    /// <summary>
    /// Unity rich text: the size tag renders the 4 at size 20, so the label must have rich text
    /// enabled.
    /// </summary>
    public static string XTimesReward = "<size=20>4</size>X REWARD";

    public static string DoubleReward = "Double REWARD";

    #endregion

    #region GameExit

    public static string GameQuitHeading = "Leaving so soon!";

    public static string GameQuitDesc = "Are you sure you want to quit?";

    public static string Yes = "Yes";

    public static string No = "No";

    #endregion

    #region UpgradeStatus

    public static string UpgradeDepth = "Upgrade Depth to Discover";

    public static string MaxLevel = "Max Level";

    public static string NetUpgradeTitle = "Sack Capacity";

    public static string DepthUpgradeTitle = "Depth";

    public static string OfflineEarningsUpgradeTitle = "Away Earnings";

    /// <summary>
    /// The leading space lets it be appended straight after a number, so 25 reads "25 Gems".
    /// </summary>
    public static string Gems = " Gems";

    public static string Meter = "M";

    public static string PerMinute = "/Min";

    public static string Play = "Tap To Mine";

    /// <summary>
    /// A color tag wraps the placeholder; string.Format with 120 gives "Depth 120M" with the number
    /// part colored.
    /// </summary>
    public static string DepthUpgraded = "Depth <color=#FDFF5AFF>{0}M</color>";

    public static string GemCapacityUpgraded = "Sack Capacity <color=#FDFF5AFF>{0} gems</color>";

    /// <summary>
    /// Same pattern as the two strings above: formatting with 3 gives "Away Earnings 3/Min" with
    /// the value colored.
    /// </summary>
    public static string OfflineEarningsUpgraded = "Away Earnings <color=#FDFF5AFF>{0}/Min</color>";

    #endregion

    /// <summary>
    /// Nineteen suffixes from M to NvD; index 0 is M, index 1 is B, and index 18 is the last valid
    /// one.
    /// </summary>
    public static string[] CurrencyShortNotations = new string[] { "M", "B", "T", "Qd", "Qn", "Sx", "Sp", "O", "N", "D", "U", "DU", "R", "QtD", "QnD", "SxD", "SpD", "OtD", "NvD" };

    public static string NotEnoughCash = "Need more cash";

    #region RateUs

    public static string RateUsHeading = "Rate Us";

    public static string RateUsDesc = "Mr.Peach loves stars even more than gems";

    public static string FiveStars = "Give Him Five!";

    public static string NoThanks = "I dont Care";
    #endregion

    #region GemMarket

    public static string UnDiscovered = "UnDiscovered";

    /// <summary>
    /// The trailing colon and space let a value be appended directly, as in "Depth: 40".
    /// </summary>
    public static string Depth = "Depth: ";

    public static string Reward = "Value";

    public static string GemMarketHeader = "Gem Collection";

    public static string GemDiscoveredDesc = "New Gem Discovered";

    /// <summary>
    /// Holds no entries, so any index into it throws IndexOutOfRangeException.
    /// </summary>
    public static string[] GemModelTitle = new string[]{};
    #endregion

    #region Important

    public static string BucketFull = "Sack Full";
    #endregion

}
