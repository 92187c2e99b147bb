/*
 * The reward the dialog shows: its type, amount, heading, description and star percentage.
 */
using UnityEngine;
public class RewardModel {
    public RewardType type;
    public double rewardAmount;
    public string rewardHeading;
    public string rewardDesc;
    public int starsPercentage;
}
