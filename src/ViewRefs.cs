using UnityEngine;

/// <summary>
/// The root object of each view that ViewController opens.
/// </summary>
public class ViewRefs : MonoBehaviour
{
    public GameObject mainMenu;
    public GameObject reward;
    public GameObject gemMarket;
    public GameObject pause;
    public GameObject rateUs;
    public GameObject settings;
    public GameObject confirmationDialog;
}
