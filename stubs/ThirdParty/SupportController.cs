// Stand-in for the store rating and support wrapper: opens the store page or a support mail address (the engine stand-in logs it).
using UnityEngine;

public class SupportController
{
	public static string StorePageUrl = "https://store.example.com/apps/details?id=com.example.game";

	public static string SupportMailUrl = "mailto:support@example.com";

	public void Initialize()
	{
		Debug.Log("Support: initialized");
	}

	public void RateApplication()
	{
		Debug.Log("Support: rate application " + StorePageUrl);
		Application.OpenURL(StorePageUrl);
	}

	public void ContactSupport()
	{
		Debug.Log("Support: contact support " + SupportMailUrl);
		Application.OpenURL(SupportMailUrl);
	}
}
