// Stand-in for the device vibration plugin: logs each request and counts it.
using UnityEngine;

public static class Vibration
{
	/// <summary>
	/// Tests only: how many vibrations were requested.
	/// </summary>
	public static int VibrationCount = 0;

	public static void Vibrate(long milliseconds)
	{
		VibrationCount++;
		Debug.Log("Vibration: " + milliseconds + " ms");
	}
}
