/*
 * Holds Inspector-assigned scene references that movement code reads: the claw and its image, the
 * rope and hook, the character's transform, collider and 2D rigidbody, and arrays of objects,
 * images and glows for collected and dropped gems.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayerMovementRefs : MonoBehaviour {
    public Image clawImage;
    public Transform clawObj;
    public Transform clawInnerObj;
    public Collider2D characterCollider;
    public Transform character;
    public Rigidbody2D characterRb;
    public Transform ropeTransform;
    public Transform hook;
    public RectTransform ropeRectTransform;
    public Transform dropGemsContainer;
    public GameObject[] collectedGems;
    public Image[] collectedGemsImages;
    public GameObject[] collectedGemsSpecialGlow;
    public Image[] gemGlowImage;
    public Image[] dropGemImage;
    public Image[] dropGemGlowImage;
    public GameObject[] dropGemSpecialGlow;
    public Transform[] dropGemObj;
}
