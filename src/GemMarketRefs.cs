/*
 * Holds the row template, the container its clones go into, and the header text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GemMarketRefs : MonoBehaviour
{
    public GemMarketItemRefs gemMarketModel;
    public Transform gemModelContainer;
    public Text headerText;
}
