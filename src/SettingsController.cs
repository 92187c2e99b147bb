using UnityEngine;

public class SettingsController : BaseController
{
    private SettingsViewController settingsViewController;

    /// <summary>
    /// Subscribed once here, so reopening the dialog adds no second handler.
    /// </summary>
    public SettingsController()
    {
        settingsViewController = new SettingsViewController();
        EventManager.OnUpdateSettings += UpdateSettings;
    }

    public void Open(GameObject obj, object viewModel = null)
    {
        settingsViewController.Open(obj);
    }

    public void Close()
    {
        settingsViewController.Close();
    }

    private void UpdateSettings()
    {
        settingsViewController.UpdateToggles();
    }
}
