/*
 * Drives a confirmation dialog. Open fetches the reference component on its first call only,
 * copies the model's four texts into the labels, plays a sound, pops the container in and
 * activates the object. Close plays a sound and pops the container out, and hides the object only
 * once that tween finishes.
 */
using UnityEngine;


public class ConfirmationDialogViewController
{
    #region PrivateFields
    private ConfirmationDialogRefs refs;
    private ConfirmationDialogModel confirmationDialogModel;
    #endregion

    #region PublicMethods

    public void Open(GameObject obj, object viewModel = null)
    {
        if (refs == null)
        {
            refs = obj.GetComponent<ConfirmationDialogRefs>();
        }

        // A null model passes this cast but then fails in SetTexts, and a model of another type
        // makes the cast throw.
        confirmationDialogModel = (ConfirmationDialogModel)viewModel;
        SetTexts();
        Singleton<SoundController>.Instance.PlaySfx(Sfx.MenuOpen, 1f);
        AnimationHandler.PopIn(refs.dialogContainer, 0.5f);
        SetState(true);
    }


    /// <summary>
    /// Close needs an earlier Open, because refs is only assigned there.
    /// </summary>
    public void Close()
    {
        Singleton<SoundController>.Instance.PlaySfx(Sfx.MenuClose, 1f);
        AnimationHandler.PopOut(refs.dialogContainer, TweenComplete, 0.15f);
    }

    #endregion

    #region PrivateMethods

    private void SetTexts()
    {
        refs.headerText.text = confirmationDialogModel.headerText;
        refs.descText.text = confirmationDialogModel.descriptionText;
        refs.button1Text.text = confirmationDialogModel.noText;
        refs.button2Text.text = confirmationDialogModel.yesText;
    }


    private void SetState(bool state)
    {
        refs.gameObject.SetActive(state);
    }


    private void TweenComplete()
    {
        SetState(false);
    }

    #endregion
}
