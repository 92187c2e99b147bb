/*
 * Reward dialog buttons: claim closes the view, and double asks AdMob to show a rewarded video.
 */
using UnityEngine;
public class RewardEventHandler : MonoBehaviour
{
    public RewardEventHandler()
    {
    }
    public void Claim()
    {
        EventManager.DoFireCloseViewEvent();
    }
    public void DoubleReward()
    {
        Singleton<ThirdPartyController>.Instance.admobController.ShowRewardBasedVideo();
    }
}
