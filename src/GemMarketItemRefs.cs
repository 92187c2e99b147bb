/*
 * Holds one market row's widgets; the undiscovered layer covers the row until the market view
 * hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GemMarketItemRefs : MonoBehaviour
{
    public Text titleText;
    public Text depthText;
    public Text valueText;
    public Text rewardText;
    public Image icon;

    // Undiscovered layer
    public GameObject unDiscoveredLayer;
    public Image unDiscoveredIcon;
    public Text unDiscoveredTitle;
}
