using UnityEngine;

/// <summary>
/// Button targets for the settings dialog. Each toggle switches its saved state, takes effect at
/// once and asks the dialog to show it.
/// </summary>
public class SettingsEventHandler : MonoBehaviour
{
    public void ToggleSound()
    {
        Singleton<SoundController>.Instance.SetSoundState(!Singleton<SoundController>.Instance.IsSoundOn);
        EventManager.DoFireUpdateSettingsEvent();
    }

    public void ToggleMusic()
    {
        Singleton<SoundController>.Instance.SetMusicState(!Singleton<SoundController>.Instance.IsMusicOn);
        EventManager.DoFireUpdateSettingsEvent();
    }

    /// <summary>
    /// Off cancels the daily reminder and on schedules it again.
    /// </summary>
    public void ToggleNotifications()
    {
        GameData.IsNotificationsOn = !GameData.IsNotificationsOn;
        Singleton<GameController>.Instance.ScheduleNotifications();
        EventManager.DoFireUpdateSettingsEvent();
    }

    public void ToggleVibration()
    {
        GameData.IsVibrationOn = !GameData.IsVibrationOn;
        EventManager.DoFireUpdateSettingsEvent();
    }

    public void RateUs()
    {
        Singleton<ThirdPartyController>.Instance.supportController.RateApplication();
        GameData.RateUsClicked();
    }

    public void Support()
    {
        Singleton<ThirdPartyController>.Instance.supportController.ContactSupport();
    }

    public void RestorePurchases()
    {
        Singleton<ThirdPartyController>.Instance.iAppController.RestorePurchases();
    }

    public void CloseSettings()
    {
        EventManager.DoFireCloseViewEvent();
    }
}
