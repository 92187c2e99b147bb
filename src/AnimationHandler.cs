/*
 * Static DOTween helpers that pop, slide, punch, shake and rotate transforms and fade a warning
 * text. Most of them first kill the tweens already running on the transform, so an older animation
 * can't fight a new one over the same scale or position. A TweenCallback argument is handed to
 * OnComplete, so callers learn when the animation has ended. The looping shake and the warning are
 * kept in static sequence fields, so a later call can kill them and only one of each runs at a
 * time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tween helpers the views call. Each callback fires when its animation ends.
/// </summary>
public static class AnimationHandler
{
    private static Sequence shakeSeq;
    private static Sequence warningSeq;

    public static void Initialize()
    {
        // Only the shake reference is cleared; warningSeq keeps whatever it held.
        shakeSeq = null;
    }

    #region Dialogs

    public static void PopIn(Transform obj, float duration)
    {
        obj.DOKill();
        // Starting from zero every time means an interrupted PopOut, which leaves the scale
        // partway down, still pops in from nothing.
        obj.localScale = Vector3.zero;
        obj.DOScale(Vector3.one, duration).SetEase(Ease.OutBack);
    }

    public static void PopOut(Transform obj, TweenCallback onComplete, float duration)
    {
        obj.DOKill();
        // DOKill with no argument kills without completing, so if another kill hits this transform
        // first, onComplete never runs.
        obj.DOScale(Vector3.zero, duration).SetEase(Ease.InBack).OnComplete(onComplete);
    }

    public static void SlideInFromRight(Transform obj, float duration)
    {
        obj.DOKill();
        // The slide starts one screen width to the right, e.g. x = 1080 on a 1080-pixel-wide
        // screen, and ends at x = 0.
        obj.localPosition = new Vector3(Screen.width, obj.localPosition.y, obj.localPosition.z);
        obj.DOLocalMoveX(0f, duration).SetEase(Ease.OutBack);
    }

    public static void SlideOutToRight(Transform obj, TweenCallback onComplete, float duration)
    {
        obj.DOKill();
        obj.DOLocalMoveX(Screen.width, duration).SetEase(Ease.InBack).OnComplete(onComplete);
    }

    #endregion

    #region Effects

    public static void PlayPunchAnimation(Transform obj, float duration, float punch, TweenCallback onComplete)
    {
        // Passing true completes the running tweens before killing them, so their callbacks still
        // fire and the punch starts from their end scale, not a mid-punch one.
        obj.DOKill(true);
        obj.DOPunchScale(Vector3.one * punch, duration).OnComplete(onComplete);
    }

    public static void PlayScalePunchAnim(Transform obj, float duration)
    {
        obj.DOKill();
        obj.localScale = Vector3.one;
        // A loop count of -1 repeats forever, swinging between scale 1 and 1.1 until the
        // transform's tweens are killed.
        obj.DOScale(Vector3.one * 1.1f, duration).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    }

    public static void PlaySelectAnimation(Transform obj, float punch, float duration)
    {
        obj.DOKill(true);
        obj.DOPunchScale(Vector3.one * punch, duration);
    }

    public static void PlayShakeAnim(Transform obj, float duration)
    {
        KillShakeSeq();
        shakeSeq = DOTween.Sequence();
        // Each cycle shakes the scale with strength 0.1 for duration seconds, waits 1 second and
        // restarts; it repeats until the sequence is killed.
        shakeSeq.Append(obj.DOShakeScale(duration, 0.1f)).AppendInterval(1f).SetLoops(-1, LoopType.Restart);
    }

    public static void KillShakeSeq()
    {
        if (shakeSeq != null)
        {
            shakeSeq.Kill();
            shakeSeq = null;
        }
    }

    /// <summary>
    /// Shows the text, grows it in, holds it and fades it out; the text is hidden at the end. A new
    /// warning kills the last one's sequence, so its fade and hide don't cut the new one short.
    /// </summary>
    public static void PlayWarningAnimation(Text warningText, float duration, float stayTime)
    {
        warningText.transform.DOKill();
        warningText.DOKill();
        if (warningSeq != null)
        {
            warningSeq.Kill();
        }
        warningText.gameObject.SetActive(true);
        // Alpha goes back to 1 because the last warning's fade may have left it at 0.
        warningText.color = new Color(warningText.color.r, warningText.color.g, warningText.color.b, 1f);
        warningText.transform.localScale = Vector3.zero;

        // Total length is 2 × duration + stayTime, e.g. 0.3 and 1 give 1.6 seconds before the text
        // is hidden.
        warningSeq = DOTween.Sequence()
            .Append(warningText.transform.DOScale(Vector3.one, duration).SetEase(Ease.OutBack))
            .AppendInterval(stayTime)
            .Append(warningText.DOFade(0f, duration))
            .AppendCallback(() => warningText.gameObject.SetActive(false));
    }

    /// <summary>
    /// Puts the text on the target and pops it in.
    /// </summary>
    public static void PlayCollectionPopAnimation(Transform obj, Transform target, float duration)
    {
        obj.DOKill();
        obj.position = target.position;
        obj.localScale = Vector3.zero;
        obj.DOScale(Vector3.one, duration).SetEase(Ease.OutBack);
    }

    #endregion

    #region Movement

    public static void PlayRotationAnim(Transform obj, Vector3 angles, float duration)
    {
        // Fast mode takes the shortest way to the angles; unlike the dialog helpers, this doesn't
        // kill running tweens first.
        obj.DOLocalRotate(angles, duration, RotateMode.Fast).SetEase(Ease.Linear);
    }

    public static void PlayRotationOutBackAnim(Transform obj, Vector3 angles, float duration)
    {
        obj.DOLocalRotate(angles, duration, RotateMode.Fast).SetEase(Ease.OutBack);
    }

    public static void PlayYMovementAnim(Transform obj, float yPosition, float duration)
    {
        obj.DOMove(new Vector3(obj.position.x, yPosition, obj.position.z), duration).SetEase(Ease.Linear);
    }

    #endregion
}
