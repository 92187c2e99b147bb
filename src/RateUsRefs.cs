/*
 * Holds Inspector-assigned texts, the no-thanks object and the dialog container of the rate-us
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;
public class RateUsRefs : MonoBehaviour {
    public Text rateUsDesc;
    public Text rateUsText;
    public Text laterText;
    public GameObject noThanksObj;
    public Transform dialogContainer;
}
