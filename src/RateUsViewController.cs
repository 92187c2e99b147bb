/*
 * Shows and hides the rate-us dialog. The first Open caches its refs and labels; each Open plays a
 * sound, pops the dialog in and activates it. Close pops it out and deactivates it only when that
 * tween completes.
 */
using UnityEngine;

public class RateUsViewController : BaseController
{
    private RateUsRefs refs;

    public void Open(GameObject obj, object viewModel = null)
    {
        // Refs and texts are cached on the first open.
        if (refs == null)
        {
            refs = obj.GetComponent<RateUsRefs>();
            SetTexts();
        }

        Singleton<SoundController>.Instance.PlaySfx(Sfx.MenuOpen, 1f);
        AnimationHandler.PopIn(refs.dialogContainer, 0.5f);
        SetState(true);
    }

    public void Close()
    {
        Singleton<SoundController>.Instance.PlaySfx(Sfx.MenuClose, 1f);
        // If Open runs before this tween ends, PopIn's kill drops TweenComplete and the dialog
        // stays active.
        AnimationHandler.PopOut(refs.dialogContainer, TweenComplete, 0.15f);
    }

    private void SetTexts()
    {
        refs.rateUsDesc.text = TextConstants.RateUsDesc.ToUpper();
        refs.rateUsText.text = TextConstants.FiveStars.ToUpper();
        refs.laterText.text = TextConstants.NoThanks.ToUpper();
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
