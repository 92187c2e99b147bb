/*
 * Holds scene objects assigned in the Unity inspector for gameplay UI. GamePlayController reads
 * its speed curves from here through GameRefs.gamePlayRefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayRefs : MonoBehaviour
{
    public Text currentGemValueText;
    public GameObject gemCountObj;
    public Image gemCountFiller;
    public Text gemCollectedText;
    public GameObject uiContainer;
    public Text gemValue;
    public Text totalEarnings;

    /// <summary>
    /// speedUpCurve drives the descent and the climb after the goal. speedSlowCurve drives
    /// gameSpeed once the bottom depth is reached. Both are read once in Initialize.
    /// </summary>
    public AnimationCurve speedUpCurve;
    public AnimationCurve speedSlowCurve;

    public GameObject playerIdleObject;
    public GameObject playerPullingObject;
    public GameObject playerExcitementObject;

    public RewardGemModel rewardGemPrefab;
    public Transform rewardGemContainer;
    public Transform bucketFull;

    public GameObject tutorial;

    public Text bucketFullText;

    [Header("OnBoarding")]
    public Image[] onBoardingImagesToFade;
    public GameObject onBoardingButtonObj;
    public GameObject onBoardingGemObj;
    public GameObject onBoardingContainer;
    public Text tapToContinueText;
    public Text depthMeters;
    public Image meterLeftLine;
    public Image meterRightLine;
    public GameObject startParentObject;

    public Transform[] starTransforms;
    public Image[] starImages;
}
