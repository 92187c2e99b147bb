/*
 * Holds inspector-assigned references to the dialog's header, description and two button labels,
 * plus the container that is animated.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmationDialogRefs : MonoBehaviour
{
    public Text headerText;

    public Text descText;

    public Text button1Text;

    public Text button2Text;

    public Transform dialogContainer;
}
