/*
 * Animates the pause panel. The first Open caches the GamePauseRefs from the given object and
 * fills its texts, so later Opens ignore their object and reuse the cached panel. Open activates
 * the panel while it slides in from the right over 0.15 seconds. Close slides it out and
 * deactivates it only when the slide finishes.
 */
using UnityEngine;
using DG.Tweening;

public class GamePauseViewController : BaseController 
{
    private GamePauseRefs refs;

    public void Open(GameObject obj, object viewModel = null)
    {
        if (refs == null)
        {
            refs = obj.GetComponent<GamePauseRefs>();
            SetTexts();
        }

        AnimationHandler.SlideInFromRight(refs.transform, 0.15f);

        SetState(true);
    }

    public void Close()
    {
        AnimationHandler.SlideOutToRight(refs.transform, SlideComplete, 0.15f);
    }

    private void SetState(bool state)
    {
        refs.gameObject.SetActive(state);
    }

    private void SetTexts()
    {
        refs.header.text = TextConstants.GamePauseHeading;
        refs.resumeText.text = TextConstants.Resume;
        refs.homeText.text = TextConstants.Home;
    }

    private void SlideComplete()
    {
        SetState(false);
    }
}
