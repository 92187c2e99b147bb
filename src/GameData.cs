/// <summary>
/// Game state saved through DatabaseManager. Every setter saves at once; LoadState reads it all
/// back.
/// </summary>
public static class GameData
{
	#region Fields

	/// <summary>
	/// These initial values equal the defaults in LoadState, so the state before loading matches a
	/// fresh install.
	/// </summary>
	private static bool isOnBoardingComplete = false;
	private static int gameSessions = 0;
	/// <summary>
	/// With no setter, the only writers are NoAdsPurchased, which only ever sets true, and
	/// LoadState.
	/// </summary>
	private static bool isNoAdsPurchased = false;
	private static bool isNotificationsOn = true;
	private static bool isVibrationOn = true;
	private static bool isRateUsClicked = false;

	/// <summary>
	/// With count 1 and session 3 the rate dialog opens on the 3rd claimed reward, then the 9th
	/// (GameController.HandleRateUsAppearance triples the session each time).
	/// </summary>
	private static int rateUsCount = 1;
	private static int rateUsSession = 3;

	#endregion

	#region Properties

	public static bool IsOnBoardingComplete
	{
		get { return isOnBoardingComplete; }
		set
		{
			isOnBoardingComplete = value;
			// Each key here must match the one read in LoadState, or the saved value is lost on
			// the next load.
			DatabaseManager.SetBool("IsOnBoardingComplete", value);
		}
	}

	public static int GameSessions
	{
		get { return gameSessions; }
		set
		{
			gameSessions = value;
			// The value is saved on every assignment, so each increment of GameSessions writes to
			// storage once.
			DatabaseManager.SetInt("GameSessions", value);
		}
	}

	public static bool IsNoAdsPurchased
	{
		get { return isNoAdsPurchased; }
	}

	public static bool IsNotificationsOn
	{
		get { return isNotificationsOn; }
		set
		{
			isNotificationsOn = value;
			DatabaseManager.SetBool("IsNotificationsOn", value);
		}
	}

	public static bool IsVibrationOn
	{
		get { return isVibrationOn; }
		set
		{
			isVibrationOn = value;
			DatabaseManager.SetBool("IsVibrationOn", value);
		}
	}

	public static bool IsRateUsClicked
	{
		get { return isRateUsClicked; }
	}

	public static int RateUsCount
	{
		get { return rateUsCount; }
		set
		{
			rateUsCount = value;
			DatabaseManager.SetInt("RateUsCount", value);
		}
	}

	public static int RateUsSession
	{
		get { return rateUsSession; }
		set
		{
			rateUsSession = value;
			DatabaseManager.SetInt("RateUsSession", value);
		}
	}

	#endregion

	#region APIs

	public static void NoAdsPurchased()
	{
		isNoAdsPurchased = true;
		DatabaseManager.SetBool("IsNoAdsPurchased", true);
	}

	public static void RateUsClicked()
	{
		isRateUsClicked = true;
		// Nothing in this class clears the flag, so once it is set it stays true across loads.
		DatabaseManager.SetBool("IsRateUsClicked", true);
	}

	/// <summary>
	/// Until this runs, the getters return the initial values above, not what was saved.
	/// </summary>
	public static void LoadState()
	{
		isOnBoardingComplete = DatabaseManager.GetBool("IsOnBoardingComplete", false);
		gameSessions = DatabaseManager.GetInt("GameSessions", 0);
		isNoAdsPurchased = DatabaseManager.GetBool("IsNoAdsPurchased", false);
		isNotificationsOn = DatabaseManager.GetBool("IsNotificationsOn", true);
		isVibrationOn = DatabaseManager.GetBool("IsVibrationOn", true);
		isRateUsClicked = DatabaseManager.GetBool("IsRateUsClicked", false);
		// A missing key gives 1 and 3, the same as the field initializers.
		rateUsCount = DatabaseManager.GetInt("RateUsCount", 1);
		rateUsSession = DatabaseManager.GetInt("RateUsSession", 3);
	}

	#endregion
}
