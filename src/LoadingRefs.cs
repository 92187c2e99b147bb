/*
 * Holds the loading screen's fill bar image and the text that shows its percentage.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingRefs : MonoBehaviour {

    public Image loadingFillBar;
    public Text progressText;
}
