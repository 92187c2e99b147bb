/*
 * Shows and hides the settings dialog the same way as the other dialogs. The first Open caches
 * SettingsRefs and writes the fixed labels, every Open refreshes the toggles from SoundController
 * and GameData before popping in, and Close pops out and deactivates on completion.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsViewController : BaseController
{
    private SettingsRefs refs;

    public void Open(GameObject obj, object viewModel = null)
    {
        // Refs and texts are cached on the first open.
        if (refs == null)
        {
            refs = obj.GetComponent<SettingsRefs>();
            SetTexts();
        }

        // This runs on every open, so the labels show the values as they are now, not as they were
        // at the first open.
        UpdateToggles();
        Singleton<SoundController>.Instance.PlaySfx(Sfx.MenuOpen, 1f);
        AnimationHandler.PopIn(refs.dialogContainer, 0.5f);
        SetState(true);
    }

    public void Close()
    {
        Singleton<SoundController>.Instance.PlaySfx(Sfx.MenuClose, 1f);
        // Reopening before this tween ends kills it without completing, so the dialog stays
        // active.
        AnimationHandler.PopOut(refs.dialogContainer, TweenComplete, 0.15f);
    }

    /// <summary>
    /// Each toggle shows its On or its Off label.
    /// </summary>
    public void UpdateToggles()
    {
        SetToggle(refs.soundOnText, refs.soundOffText, Singleton<SoundController>.Instance.IsSoundOn);
        SetToggle(refs.musicOnText, refs.musicOffText, Singleton<SoundController>.Instance.IsMusicOn);
        SetToggle(refs.notificationsOnText, refs.notificationsOffText, GameData.IsNotificationsOn);
        SetToggle(refs.vibrationOnText, refs.vibrationOffText, GameData.IsVibrationOn);
    }

    private void SetToggle(Text onText, Text offText, bool state)
    {
        // Exactly one label of the pair is active: the On label when state is true.
        onText.gameObject.SetActive(state);
        offText.gameObject.SetActive(!state);
    }

    private void SetTexts()
    {
        refs.headerText.text = TextConstants.SettingsHeader.ToUpper();
        refs.restoreText.text = TextConstants.Restore.ToUpper();
        refs.rateUsText.text = TextConstants.RateUs.ToUpper();
        refs.soundText.text = TextConstants.Sound.ToUpper();
        refs.musicText.text = TextConstants.Music.ToUpper();
        refs.notificationsText.text = TextConstants.Notifications.ToUpper();
        refs.vibrationText.text = TextConstants.Vibration.ToUpper();
        refs.supportText.text = TextConstants.Support.ToUpper();

        // The two arrays pair up by index (sound, music, notifications, vibration), so their
        // orders must match.
        Text[] onTexts = { refs.soundOnText, refs.musicOnText, refs.notificationsOnText, refs.vibrationOnText };
        Text[] offTexts = { refs.soundOffText, refs.musicOffText, refs.notificationsOffText, refs.vibrationOffText };
        for (int i = 0; i < onTexts.Length; i++)
        {
            onTexts[i].text = TextConstants.On.ToUpper();
            offTexts[i].text = TextConstants.Off.ToUpper();
        }
    }

    private void SetState(bool state)
    {
        refs.gameObject.SetActive(state);
    }

    private void TweenComplete()
    {
        SetState(false);
    }
}
