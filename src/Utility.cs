using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Parsing, dictionary to string and back, screen ratio and currency text.
/// </summary>
public static class Utility
{
	#region Parsing

	/// <summary>
	/// Invariant culture; a cell that is not a number throws.
	/// </summary>
	public static int ToInt(string value)
	{
		return int.Parse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
	}

	public static double ToDouble(string value)
	{
		return double.Parse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	#endregion

	#region Dictionary

	/// <summary>
	/// Reads "key=value" pairs joined by ';'. An empty string gives an empty dictionary.
	/// </summary>
	public static Dictionary<string, string> StringToDictionary(string value)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		if (string.IsNullOrEmpty(value))
		{
			return dict;
		}

		string[] pairs = value.Split(';');
		for (int i = 0; i < pairs.Length; i++)
		{
			int separator = pairs[i].IndexOf('=');
			if (separator < 0)
			{
				continue;
			}
			dict[pairs[i].Substring(0, separator)] = pairs[i].Substring(separator + 1);
		}
		return dict;
	}

	/// <summary>
	/// Writes "key=value" pairs joined by ';', the inverse of StringToDictionary.
	/// </summary>
	public static string DictionaryToString(Dictionary<string, string> dict)
	{
		StringBuilder builder = new StringBuilder();
		foreach (KeyValuePair<string, string> pair in dict)
		{
			if (builder.Length > 0)
			{
				builder.Append(';');
			}
			builder.Append(pair.Key).Append('=').Append(pair.Value);
		}
		return builder.ToString();
	}

	/// <summary>
	/// Copies every source entry into target, replacing equal keys.
	/// </summary>
	public static void AddDictionaryElementInDictionary(Dictionary<string, string> target, Dictionary<string, string> source)
	{
		foreach (KeyValuePair<string, string> pair in source)
		{
			target[pair.Key] = pair.Value;
		}
	}

	/// <summary>
	/// The value under key, or the type's default when the key is missing.
	/// </summary>
	public static TValue GetValue<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key)
	{
		TValue value;
		dict.TryGetValue(key, out value);
		return value;
	}

	#endregion

	#region Display

	/// <summary>
	/// Height over width: 1920 / 1080 ≈ 1.78 for a portrait screen.
	/// </summary>
	public static float DeviceAspectRatio()
	{
		return Screen.height / (float)Screen.width;
	}

	/// <summary>
	/// Below one million the whole number as is (12345 → "12345"). From one million up it is divided
	/// by the matching power of 1000, cut to 2 decimals, with the suffix from
	/// TextConstants.CurrencyShortNotations (1500000 → "1.5M", 2000000000 → "2B").
	/// </summary>
	public static string ConvertToCurrencyNotation(double value)
	{
		if (value < 1000000)
		{
			return Math.Floor(value).ToString("0", CultureInfo.InvariantCulture);
		}

		string[] notations = TextConstants.CurrencyShortNotations;
		int notationIndex = 0;
		double divisor = 1000000;
		while (value >= divisor * 1000 && notationIndex < notations.Length - 1)
		{
			divisor *= 1000;
			notationIndex++;
		}

		// The small offset keeps values like 2.3 from being cut to 2.29 by binary rounding.
		double shortValue = Math.Floor(value / divisor * 100 + 1e-6) / 100;
		return shortValue.ToString("0.##", CultureInfo.InvariantCulture) + notations[notationIndex];
	}

	#endregion
}
