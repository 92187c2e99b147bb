using System;
using UnityEngine.Purchasing;

/// <summary>
/// Static events the service wrappers fire: cloud load, sign-in, purchases, rewarded video.
/// </summary>
public static class ThirdPartyEventManager
{
	#region Events

	public static event Action<string> OnLoadCloudData;
	public static event Action OnSignInComplete;
	public static event Action<string> OnPurchaseSuccessfull;
	public static event Action<string, PurchaseFailureReason> OnPurchaseFail;
	public static event Action<bool> OnRewardBaseVideoClosed;

	#endregion

	#region Firers

	public static void DoFireLoadCloudDataEvent(string data)
	{
		OnLoadCloudData?.Invoke(data);
	}

	public static void DoFireSignInCompleteEvent()
	{
		OnSignInComplete?.Invoke();
	}

	public static void DoFirePurchaseSuccessfullEvent(string id)
	{
		OnPurchaseSuccessfull?.Invoke(id);
	}

	public static void DoFirePurchaseFailEvent(string id, PurchaseFailureReason failureReason)
	{
		OnPurchaseFail?.Invoke(id, failureReason);
	}

	public static void DoFireRewardBaseVideoClosedEvent(bool giveReward)
	{
		OnRewardBaseVideoClosed?.Invoke(giveReward);
	}

	#endregion

	/// <summary>
	/// Drops every subscriber, so a reloaded scene starts with no handlers.
	/// </summary>
	public static void UnAssignAllEvents()
	{
		OnLoadCloudData = null;
		OnSignInComplete = null;
		OnPurchaseSuccessfull = null;
		OnPurchaseFail = null;
		OnRewardBaseVideoClosed = null;
	}
}
