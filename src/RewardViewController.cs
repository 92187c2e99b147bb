/*
 * Draws the reward dialog from a RewardRefs it takes from the passed object on the first Open.
 * Open sets the button texts, plays a pop-in punch and a shake on the double button, activates the
 * dialog and grows the header. Close disables the close button, stops the shake and plays a
 * pop-out punch that deactivates the dialog when it finishes. RewardController fills in the texts,
 * containers and stars through the setters.
 */
using DG.Tweening;
using UnityEngine;
public class RewardViewController : MonoBehaviour {
    private RewardRefs refs;
    private RewardModel rewardModel;
    public void Open(GameObject obj, RewardModel rewardModl) {
        // Later calls reuse these refs even if a different object is passed.
        if (refs == null) {
            refs = obj.GetComponent<RewardRefs>();
        }
        rewardModel = rewardModl;
        SetTexts();
        refs.closeButton.interactable = true;
        Singleton<SoundController>.Instance.PlaySfx(Sfx.MenuOpen);
        AnimationHandler.PlayPunchAnimation(refs.dialogContainer, 0.15f, 0.075f, PopInComplete);
        AnimationHandler.PlayShakeAnim(refs.doubleRewardObj, 0.7f);
        SetState(true);

        // For in-game rewards the header waits half a second before it grows.
        if (rewardModel.type == RewardType.InGameReward) {
            AnimateHeader(0.5f);
        } else {
            AnimateHeader(0f);
        }
    }
    public void Close() {
        refs.closeButton.interactable = false;
        Singleton<SoundController>.Instance.PlaySfx(Sfx.MenuClose);
        AnimationHandler.PlayPunchAnimation(refs.dialogContainer, 0.15f, 0.075f, PopOutComplete);
        AnimationHandler.KillShakeSeq();
        // Resets the double button's scale, which killing the shake partway could leave off one.
        refs.doubleRewardObj.localScale = Vector3.one;
    }
    private void SetState(bool state) {
        refs.gameObject.SetActive(state);
    }
    private void SetTexts() {
        refs.singleClaimText.text = TextConstants.Claim.ToUpper();
        refs.claimText.text = TextConstants.Claim.ToUpper();
        if (rewardModel.type == RewardType.InGameReward) {
            refs.doubleText.text = TextConstants.XTimesReward;
        } else {
            refs.doubleText.text = TextConstants.DoubleReward;
        }
    }
    public void SetRewardValueText(string reward) {
        // This runs again each time the reward is doubled, so the punch and sound replay then.
        refs.rewardValueText.text = "$" + reward.ToUpper();
        AnimationHandler.PlayPunchAnimation(refs.rewardValueText.transform, 0.15f, 0.2f, PopInComplete);
        Singleton<SoundController>.Instance.PlaySfx(Sfx.Upgrade);
    }
    public void SetRewardDescText(string desc) {
        refs.descText.text = desc.ToUpper();
    }
    public void SetRewardHeaderText(string header) {
        // Scale is set to zero so the header stays hidden until AnimateHeader's tween grows it.
        refs.rewardHeaderText.transform.localScale = Vector3.zero;
        refs.rewardHeaderText.text = header.ToUpper();
    }
    void PopOutComplete() {
        SetState(false);
    }
    void PopInComplete() {

    }
    public void SetDoubleRewardContainer(bool state) {
        refs.doubleRewardContainer.SetActive(state);
    }
    public void SetSingleRewardContainer(bool state) {
        refs.signleClaimContainer.SetActive(state);
    }
    public void SetStarObj(bool state) {
        refs.stars.SetActive(state);
    }
    public void SetStarFillAmount(int index, float value) {
        // index must be below GetTotalStars(); a value of 0 is empty and 1 is full.
        refs.starImages[index].fillAmount = value;
    }
    public int GetTotalStars() {
        return refs.starImages.Length;
    }
    void AnimateHeader(float delay) {
        Sequence seq = DOTween.Sequence();
        // Waits delay seconds, then scales to full size over 0.5 seconds with an overshooting
        // ease.
        seq.AppendInterval(delay).Append(refs.rewardHeaderText.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack));
        seq.Play();
    }
}
