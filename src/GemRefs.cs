/*
 * Holds public references for one gem's display (its id, value and multiplier numbers, images,
 * container and simple and special glow objects) and, in RewardGemModel, the icon and glow parts
 * of a reward gem.
 */
using UnityEngine.UI;
using UnityEngine;

public class GemRefs : MonoBehaviour
{
    public int gemID;
    public int value;
    public int valueMultiplier;
    public Image gemImage;
    public Image gemBase;
    public Image gemGlow;
    public Image specialGlow1;
    public Image specialGlow2;

    public GameObject gemContainer;
    public GameObject simpleGemGlow;
    public GameObject specialGemGlow;

}

public class RewardGemModel : MonoBehaviour
{
    public Image gemIcon;
    public Image gemGlow;
    public Image gemSpecialGlow1;
    public Image gemSpecialGlow2;
    public GameObject specialGlowContainer;
}
