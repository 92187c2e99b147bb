using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Typed get and set over PlayerPrefs. A missing or unparsable value returns the given default.
/// </summary>
public static class DatabaseManager
{
	/// <summary>
	/// Times are kept readable and editable: local time, "yyyy-MM-dd HH:mm:ss".
	/// </summary>
	private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

	#region Int

	public static int GetInt(string key, int defaultValue = 0)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	#endregion

	#region Bool

	/// <summary>
	/// Stored as an int: 1 for true, 0 for false.
	/// </summary>
	public static bool GetBool(string key, bool defaultValue = false)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public static void SetBool(string key, bool value)
	{
		SetInt(key, value ? 1 : 0);
	}

	#endregion

	#region Double

	/// <summary>
	/// Stored as an invariant-culture string in round-trip form.
	/// </summary>
	public static double GetDouble(string key, double defaultValue = 0)
	{
		double value;
		if (double.TryParse(PlayerPrefs.GetString(key, string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
		{
			return value;
		}
		return defaultValue;
	}

	public static void SetDouble(string key, double value)
	{
		SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
	}

	#endregion

	#region String

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	#endregion

	#region Time

	public static DateTime GetTime(string key, DateTime defaultValue)
	{
		DateTime value;
		if (DateTime.TryParseExact(PlayerPrefs.GetString(key, string.Empty), TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
		{
			return value;
		}
		return defaultValue;
	}

	public static void SetTime(string key, DateTime value)
	{
		SetString(key, value.ToString(TimeFormat, CultureInfo.InvariantCulture));
	}

	#endregion
}
