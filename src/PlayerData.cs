/*
 * Keeps the player's cash, distance, gem count, offline earning and gem id in static fields that
 * start at the Start constants. Every change goes through a method or setter that calls SaveState,
 * which writes all five values, not only the one that changed. LoadState reads them back with the
 * same constants as defaults, so a missing key yields the starting value. GetCloudState exports
 * cash and gem count as whole-number strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The player's cash and upgraded values. Starting values are tier 0 of the bundled tables. Each
/// change is saved at once, like the upgrade indexes the controllers save beside it.
/// </summary>
public static class PlayerData
{
	#region Fields

	private const double StartCash = 0;
	private const int StartDistance = 100;
	private const int StartGemCount = 10;
	private const int StartOfflineEarning = 1;
	private const int StartGemId = 1;

	private static double cash = StartCash;
	private static int currentDistance = StartDistance;
	private static int gemCount = StartGemCount;
	private static int offlineEarning = StartOfflineEarning;
	private static int currentGemId = StartGemId;

	#endregion

	#region Properties

	public static double Cash { get { return cash; } }

	public static int CurrentDistance { get { return currentDistance; } }

	public static int GemCount { get { return gemCount; } }

	public static int OfflineEarning { get { return offlineEarning; } }

	public static int CurrentGemId
	{
		get { return currentGemId; }
		set
		{
			currentGemId = value;
			SaveState();
		}
	}

	#endregion

	#region APIs

	public static void AddCash(double amount)
	{
		cash += amount;
		SaveState();
	}

	public static void DeductCash(double amount)
	{
		cash -= amount;
		SaveState();
	}

	/// <summary>
	/// The new value replaces the old one; nothing is added to it.
	/// </summary>
	public static void UpdateDistance(int distance)
	{
		currentDistance = distance;
		SaveState();
	}

	public static void UpdateGemCount(int count)
	{
		gemCount = count;
		SaveState();
	}

	public static void UpdateOfflineEarning(int earning)
	{
		offlineEarning = earning;
		SaveState();
	}

	public static void LoadState()
	{
		cash = DatabaseManager.GetDouble("playerCash", StartCash);
		currentDistance = DatabaseManager.GetInt("playerDistance", StartDistance);
		gemCount = DatabaseManager.GetInt("playerGemCount", StartGemCount);
		offlineEarning = DatabaseManager.GetInt("playerOfflineEarning", StartOfflineEarning);
		currentGemId = DatabaseManager.GetInt("playerCurrentGemId", StartGemId);
	}

	public static void SaveState()
	{
		DatabaseManager.SetDouble("playerCash", cash);
		DatabaseManager.SetInt("playerDistance", currentDistance);
		DatabaseManager.SetInt("playerGemCount", gemCount);
		DatabaseManager.SetInt("playerOfflineEarning", offlineEarning);
		DatabaseManager.SetInt("playerCurrentGemId", currentGemId);
	}

	/// <summary>
	/// Whole numbers, as GameController.OnLoadCloudData reads them with int.Parse.
	/// </summary>
	public static Dictionary<string, string> GetCloudState()
	{
		Dictionary<string, string> state = new Dictionary<string, string>();
		// Floor drops the fraction and Min caps the value before the cast, e.g. 1234.9 becomes
		// 1234 and 3e9 becomes 2147483647.
		int wholeCash = (int)Math.Min(Math.Floor(cash), int.MaxValue);
		// InvariantCulture keeps the text the same whatever the device's locale.
		state.Add("playerCash", wholeCash.ToString(CultureInfo.InvariantCulture));
		// Distance, offline earning and gem id are left out of the cloud state.
		state.Add("playerGemCount", gemCount.ToString(CultureInfo.InvariantCulture));
		return state;
	}

	#endregion
}
