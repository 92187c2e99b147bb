using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The high score, read from and written to DatabaseManager directly, so a reloaded or restarted
/// game sees the saved value without a load call.
/// </summary>
public static class Score
{
	public static double HighScore
	{
		get { return DatabaseManager.GetDouble("HighScore", 0); }
		set { DatabaseManager.SetDouble("HighScore", value); }
	}

	public static void SaveState()
	{
		DatabaseManager.SetDouble("HighScore", HighScore);
	}

	/// <summary>
	/// Invariant round-trip form, as GameController.OnLoadCloudData reads it with double.Parse.
	/// </summary>
	public static Dictionary<string, string> GetCloudState()
	{
		Dictionary<string, string> state = new Dictionary<string, string>();
		state.Add("HighScore", HighScore.ToString("R", CultureInfo.InvariantCulture));
		return state;
	}
}
