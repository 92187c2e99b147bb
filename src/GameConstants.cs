using UnityEngine;

/// <summary>
/// Tuning constants. isPathInverse is switched at run time: true while diving, false while climbing.
/// </summary>
public class GameConstants
{
    public static bool isPathInverse = true;

    public static float interstitialTimer = GamePlayController.interstitialTimer;

    public static float bottomStayCRTime = 1f;

    public static float goalReachedCRTime = 1f;

    public static int RewardPoolSize = 30;

    public static int SpecialGemValueMultiplier = 5;

    public static float SpecialGemSizeMultiplier = 1.3f;

    public static float SpecialGemRewardSizeMultiplier = 1.3f;

    public static float gemDropPercentage = 0.3f;

    public static float starsCalculationLowerOffset = 0.8f;

    public static float threeStarsCap = 0.8f;

    public static Color yellowColor = new Color(0.99f, 1f, 0.35f, 1f);
}
