/*
 * Exposes four ad unit type strings as read-only static properties, and a small record that pairs
 * a placement name with a reward name and amount. The record's fields are set only by its
 * constructor and read back through getters.
 */
using UnityEngine;


public static class IronSourceAdUnits
{
    public static string REWARDED_VIDEO { get { return "rewardedvideo"; } }
    public static string INTERSTITIAL { get { return "interstitial"; } }
    public static string OFFERWALL { get { return "offerwall"; } }
    public static string BANNER { get { return "banner"; } }
}

public class IronSourcePlacement
{
    private string rewardName;

    private int rewardAmount;

    private string placementName;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName;

        this.rewardName = rewardName;

        this.rewardAmount = rewardAmount;
    }

    public string getRewardName()
    {
        return rewardName;
    }

    public int getRewardAmount()
    {
        return rewardAmount;
    }

    public string getPlacementName()
    {
        return placementName;
    }

    public override string ToString()
    {
        // Joins the three values with " : ", so placement "Home", reward "Coins" and amount 5 give
        // "Home : Coins : 5".
        return placementName+" : "+rewardName+" : "+rewardAmount;
    }
}
