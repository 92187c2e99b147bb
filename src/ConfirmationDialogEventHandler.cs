using UnityEngine;
using System;
using UnityEngine.UI;
using Object = UnityEngine.Object;


/// <summary>
/// Hook these to the dialog buttons. They only raise EventManager events and never invoke the model
/// callbacks.
/// </summary>
public class ConfirmationDialogEventHandler : MonoBehaviour
{
    #region PublicMethods

    /// <summary>
    /// If no button clicked
    /// </summary>
    public void NoPressed()
    {
        EventManager.DoFireNoPressedEvent();
    }

    /// <summary>
    /// Is yes button clicked
    /// </summary>
    public void YesPressed()
    {
        // Only Yes plays the click sound. No fires silently.
        Singleton<SoundController>.Instance.PlaySfx(Sfx.ButtonClick, 1f);
        EventManager.DoFireYesPressedEvent();
    }

    #endregion
}
