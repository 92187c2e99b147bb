using UnityEngine;

/// <summary>
/// Opens the confirmation dialog with its model and runs the model's callbacks when the Yes and No
/// events fire. The events are listened to only while the dialog is open.
/// </summary>
public class ConfirmationDialogController : BaseController
{
    private ConfirmationDialogViewController confirmationDialogViewController;
    private ConfirmationDialogModel confirmationDialogModel;

    public ConfirmationDialogController()
    {
        confirmationDialogViewController = new ConfirmationDialogViewController();
    }

    public void Open(GameObject obj, object viewModel = null)
    {
        confirmationDialogModel = (ConfirmationDialogModel)viewModel;
        EventManager.OnYesPressed += YesPressed;
        EventManager.OnNoPressed += NoPressed;
        confirmationDialogViewController.Open(obj, viewModel);
    }

    public void Close()
    {
        EventManager.OnYesPressed -= YesPressed;
        EventManager.OnNoPressed -= NoPressed;
        confirmationDialogViewController.Close();
    }

    private void YesPressed()
    {
        if (confirmationDialogModel.yesCallback != null)
        {
            confirmationDialogModel.yesCallback();
        }
    }

    private void NoPressed()
    {
        if (confirmationDialogModel.noCallback != null)
        {
            confirmationDialogModel.noCallback();
        }
    }
}
