// Stand-in for the ads SDK wrapper: a rewarded video is always loaded and reports watched on a later frame; interstitials only log.
using System.Collections;
using UnityEngine;

public class AdmobController
{
	/// <summary>
	/// Tests only: when true a shown rewarded video reports skipped.
	/// </summary>
	public static bool SkipVideo = false;

	/// <summary>
	/// Tests only: how many interstitials were shown.
	/// </summary>
	public static int InterstitialsShown = 0;

	public void Initialize()
	{
		Debug.Log("Ads: initialized");
	}

	public bool IsRewardedVideoLoaded()
	{
		return true;
	}

	/// <summary>
	/// Reports the video closed on the next frame, watched unless SkipVideo is set.
	/// </summary>
	public void ShowRewardBasedVideo()
	{
		Debug.Log("Ads: rewarded video shown");
		Singleton<ThirdPartyController>.Instance.StartCoroutine(RewardBasedVideoClosedCR());
	}

	private IEnumerator RewardBasedVideoClosedCR()
	{
		yield return null;
		bool giveReward = !SkipVideo;
		Debug.Log("Ads: rewarded video closed, reward " + giveReward);
		ThirdPartyEventManager.DoFireRewardBaseVideoClosedEvent(giveReward);
	}

	public void ShowInterstitial()
	{
		InterstitialsShown++;
		Debug.Log("Ads: interstitial shown");
	}
}
