// Stand-in for the analytics SDK wrapper: logs each event with its data.
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsController
{
	public void Initialize()
	{
		Debug.Log("Analytics: initialized");
	}

	public void SendUnityAnalyticsToServer(string eventName, Dictionary<string, object> data)
	{
		List<string> values = new List<string>();
		foreach (KeyValuePair<string, object> pair in data)
		{
			values.Add(pair.Key + ": " + pair.Value);
		}
		Debug.Log("Analytics: " + eventName + " {" + string.Join(", ", values) + "}");
	}
}
