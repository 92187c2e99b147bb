/*
 * Holds public references to the main menu's UI: title, cost and value texts for the gem bucket,
 * depth and offline earnings upgrades; the cash, warning and play texts; each upgrade button with
 * its disabled-state object; the reward animation pieces; both tutorial prompts; the gem progress
 * slider with current and next gem images; the gem market button and position; and the parts of
 * the gem-discovered animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuRefs : MonoBehaviour
{
    public GameObject noAdsObj;
    public Text gemBucketUpgradeTitle;
    public Text gemBucketUpgradeCost;
    public Text gemBucketValue;

    public Text depthUpgradeTitle;
    public Text depthUpgradeCost;
    public Text depthValue;

    public Text offlineEarningsUpgradeTitle;
    public Text offlineEarningsUpgradeCost;
    public Text offlineEarningsValue;

    public Text cash;
    public Text warningText;
    public Text playText;

    public Transform gemUpgradeButton;
    public Transform depthUpgradeButton;
    public Transform offlineUpgradeButton;

    public GameObject gemUpgradeDisabledObj;
    public GameObject depthUpgradeDisabledObj;
    public GameObject offlineUpgradeDisabledObj;

    public GameObject rewardAnimationContainer;
    public Image rewardAnimationItem;

    public Transform cashTransform;

    public GameObject depthTutorialObject;
    public GameObject gemBucketTutorialObject;

    public Slider gemProgressBar;
    public Image currentGem;
    public Image NextGem;

    public Transform gemMarketButton;
    public Transform gemMarketPosition;

    public Image discoveredGemImage;
    public GameObject gemAnimationObject;
    public Transform discoveredGemTransform;
    public Transform gemGlow;

    public Image darkBg;

    public GameObject undiscoveredObject;
    public Text discoveredGemName;
    public Text discoveredGemDesc;
    public Button animationCollider;
}
