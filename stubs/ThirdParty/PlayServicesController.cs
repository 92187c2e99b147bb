// Stand-in for the sign-in and cloud save wrapper: sign-in completes on a later frame; cloud data is kept per key in persistentDataPath/cloud/<key>.txt.
using System.Collections;
using System.IO;
using UnityEngine;

public class PlayServicesController
{
	public void Initialize()
	{
		Debug.Log("PlayServices: initialized");
	}

	/// <summary>
	/// Completes on the next frame and fires the sign-in event.
	/// </summary>
	public void SignInUser()
	{
		Debug.Log("PlayServices: signing in");
		Singleton<ThirdPartyController>.Instance.StartCoroutine(SignInCR());
	}

	private IEnumerator SignInCR()
	{
		yield return null;
		Debug.Log("PlayServices: signed in");
		ThirdPartyEventManager.DoFireSignInCompleteEvent();
	}

	public void SaveDataOnCloud(string data, string key)
	{
		Directory.CreateDirectory(GetCloudFolder());
		File.WriteAllText(GetCloudPath(key), data);
		Debug.Log("PlayServices: saved cloud data " + key);
	}

	/// <summary>
	/// Fires the cloud-load event only when there is data under that key.
	/// </summary>
	public void LoadCloudData(string key)
	{
		string path = GetCloudPath(key);
		if (!File.Exists(path))
		{
			Debug.Log("PlayServices: no cloud data " + key);
			return;
		}

		string data = File.ReadAllText(path);
		if (string.IsNullOrEmpty(data))
		{
			Debug.Log("PlayServices: no cloud data " + key);
			return;
		}

		Debug.Log("PlayServices: loaded cloud data " + key);
		ThirdPartyEventManager.DoFireLoadCloudDataEvent(data);
	}

	private static string GetCloudFolder()
	{
		return Path.Combine(Application.persistentDataPath, "cloud");
	}

	private static string GetCloudPath(string key)
	{
		return Path.Combine(GetCloudFolder(), key + ".txt");
	}
}
