/*
 * Drives the main menu screen through the MainMenuRefs component found on the opened object. It
 * shows and hides the screen, fills in the upgrade titles, values and costs, and shows warnings,
 * tutorials and disabled overlays. It also plays the reward, selection and gem-discovery
 * animations. The first Open caches the refs, hands them to the reward animation and starts the
 * staggered pop-in of the upgrade buttons; every later setter reads those cached refs, so Open
 * must run before any of them. Gem discovery runs as two DOTween sequences: the start sequence
 * reveals the new gem and later calls the end sequence, which a flag lets run once per discovery
 * before it swaps the menu's gem icon and fires the completion event.
 */
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
public class MainMenuViewController : BaseController
{
    /// <summary>
    /// Cached from the first opened object and kept for every later Open, even one given a
    /// different object.
    /// </summary>
    private MainMenuRefs refs;
    private vHUDRewardAnimation rewardAnimation;

    /// <summary>
    /// Set once the exit sequence of a gem discovery has started, so further calls to
    /// GemDiscoveredEndAnimation do nothing; InitializeGemDiscoverAnimation resets it for the next
    /// discovery.
    /// </summary>
    private bool isAnimationClicked;
    public MainMenuViewController()
    {
        rewardAnimation = new vHUDRewardAnimation();
    }

    public void Open(GameObject obj, object viewModel = null)
    {
        // Only the first Open finds and caches the refs and plays the button pop-in; reopening
        // only shows the screen again and refreshes its texts and gem icon.
        if (refs == null)
        {
            refs = obj.GetComponent<MainMenuRefs>();
            rewardAnimation.Open(refs);
            // Started on the GameController singleton, which runs the coroutine and its timed
            // waits.
            Singleton<GameController>.Instance.StartCoroutine(PopUpUpgradeButtons());
        }

        SetState(true);

        AnimationHandler.PlayScalePunchAnim(refs.playText.transform, 0.5f);
        SetInitialTexts();

        SetCurrentGemImage();
    }

    public void Close()
    {
        SetState(false);
    }

    private void SetState(bool state)
    {
        // Both opening and closing hide the warning, the gem-discovery overlay and both tutorials,
        // so none of them carries over to the next showing.
        refs.gameObject.SetActive(state);
        refs.warningText.gameObject.SetActive(false);
        refs.gemAnimationObject.SetActive(false);
        refs.depthTutorialObject.SetActive(false);
        refs.gemBucketTutorialObject.SetActive(false);
    }

    public void SetNoAdsButton(bool state)
    {
        refs.noAdsObj.SetActive(state);
    }

    private void SetInitialTexts()
    {
        refs.playText.text = TextConstants.Play.ToUpper();
        refs.gemBucketUpgradeTitle.text = TextConstants.NetUpgradeTitle.ToUpper();
        refs.depthUpgradeTitle.text = TextConstants.DepthUpgradeTitle.ToUpper();
        refs.offlineEarningsUpgradeTitle.text = TextConstants.OfflineEarningsUpgradeTitle.ToUpper();
    }

    public void SetGemBucketValueText(string value)
    {
        refs.gemBucketValue.text = value + TextConstants.Gems.ToUpper();
    }

    public void SetGemBucketCostText(string cost)
    {
        refs.gemBucketUpgradeCost.text = GetCostText(cost);
    }

    public void SetDepthValueText(string value)
    {
        refs.depthValue.text = value + TextConstants.Meter.ToUpper();
    }

    public void SetDepthCostText(string cost)
    {
        refs.depthUpgradeCost.text = GetCostText(cost);
    }

    public void SetOfflineEarningsValueText(string value)
    {
        // A value of "12" gives "+$12" followed by the upper-cased per-minute text.
        refs.offlineEarningsValue.text = "+$" + value + TextConstants.PerMinute.ToUpper();
    }

    public void SetOfflineEarningsCostText(string cost)
    {
        refs.offlineEarningsUpgradeCost.text = GetCostText(cost);
    }

    /// <summary>
    /// A price shows with "$"; the top tier's "Max Level" shows alone.
    /// </summary>
    private string GetCostText(string cost)
    {
        // The match against MaxLevel is exact and case-sensitive, and it is made before
        // upper-casing, so the caller must pass that constant unchanged.
        return cost == TextConstants.MaxLevel ? cost.ToUpper() : "$" + cost;
    }

    public void SetCashText(string cash)
    {
        refs.cash.text = cash.ToUpper();
    }

    public void ShowWarning(WarningType type)
    {
        refs.warningText.text = GetWarningText(type).ToUpper();
        AnimationHandler.PlayWarningAnimation(refs.warningText, 0.25f, 0.75f);
    }

    /// <summary>
    /// The three upgrade cases format the current PlayerData value into the message when it is
    /// built, so they must be shown after the upgrade has been applied; any unlisted type falls
    /// back to the not-enough-cash text.
    /// </summary>
    private string GetWarningText(WarningType type)
    {
        switch (type)
        {
            case WarningType.NoVideoAvailable:
                return TextConstants.noVideoWarningText;

            case WarningType.InAppPurchaseFailed:
                return TextConstants.iAppFailedWarning;

            case WarningType.NotEnoughCash:
                return TextConstants.NotEnoughCash;

            case WarningType.DepthUpgraded:
                return string.Format(TextConstants.DepthUpgraded, PlayerData.CurrentDistance);

            case WarningType.GemUpgraded:
                return string.Format(TextConstants.GemCapacityUpgraded, PlayerData.GemCount);

            case WarningType.OfflineEarningUpgraded:
                return string.Format(TextConstants.OfflineEarningsUpgraded, PlayerData.OfflineEarning);

            case WarningType.UpgradeDepth:
                return TextConstants.UpgradeDepth;

            case WarningType.MaxUpgraded:
                return TextConstants.MaxLevel;

            default:
                return TextConstants.NotEnoughCash;
        }
    }

    public void PlaySelectionAnim(UpgradeType type)
    {
        Transform obj;
        switch (type)
        {
            case UpgradeType.Depth:
                obj = refs.depthUpgradeButton;
                break;
            case UpgradeType.GemBucket:
                obj = refs.gemUpgradeButton;
                break;
            case UpgradeType.OfflineEarning:
                obj = refs.offlineUpgradeButton;
                break;
            // Any type not listed animates the depth button.
            default:
                obj = refs.depthUpgradeButton;
                break;
        }

        AnimationHandler.PlaySelectAnimation(obj, 0.1f, 0.3f);

    }

    /// <summary>
    /// A true state shows the gem button's disabled overlay, so true means unavailable; the depth
    /// and offline-earnings methods below work the same way.
    /// </summary>
    public void SetGemButtonState(bool state)
    {
        refs.gemUpgradeDisabledObj.SetActive(state);
    }

    public void SetDepthButtonState(bool state)
    {
        refs.depthUpgradeDisabledObj.SetActive(state);
    }

    public void SetOfflineEarningsButtonState(bool state)
    {
        refs.offlineUpgradeDisabledObj.SetActive(state);
    }

    public void PlayRewardAnimation(double rewardQuantity, CurrencyType rewardType)
    {
        // The reward animates toward the cash display.
        rewardAnimation.AnimateReward(rewardQuantity, rewardType, refs.cashTransform, 24);
    }

    public void ShowDepthTutorial()
    {
        refs.depthTutorialObject.SetActive(true);
    }

    public void ShowGemBucketTutorial()
    {
        refs.gemBucketTutorialObject.SetActive(true);
    }

    public void HideDepthTutorial()
    {
        refs.depthTutorialObject.SetActive(false);
    }

    public void HideGemBucketTutorial()
    {
        refs.gemBucketTutorialObject.SetActive(false);
    }

    /// <summary>
    /// Hides the play text and the three upgrade buttons, then shows them one by one 0.2 s apart,
    /// each with a sound and a punch, in the order gem, depth, offline; the play text returns about
    /// 0.8 s after the start.
    /// </summary>
    private IEnumerator PopUpUpgradeButtons()
    {
        refs.playText.gameObject.SetActive(false);
        refs.gemUpgradeButton.gameObject.SetActive(false);
        refs.depthUpgradeButton.gameObject.SetActive(false);
        refs.offlineUpgradeButton.gameObject.SetActive(false);

        // WaitForSeconds uses scaled time, so a time scale of zero holds the pop-in where it is.
        yield return new WaitForSeconds(0.2f);
        refs.gemUpgradeButton.gameObject.SetActive(true);
        Singleton<SoundController>.Instance.PlaySfx(Sfx.Upgrade);
        AnimationHandler.PlayPunchAnimation(refs.gemUpgradeButton, 0.2f, 0.2f, PopInComplete);



        yield return new WaitForSeconds(0.2f);
        refs.depthUpgradeButton.gameObject.SetActive(true);
        Singleton<SoundController>.Instance.PlaySfx(Sfx.Upgrade);
        AnimationHandler.PlayPunchAnimation(refs.depthUpgradeButton, 0.2f, 0.2f, PopInComplete);

        yield return new WaitForSeconds(0.2f);
        refs.offlineUpgradeButton.gameObject.SetActive(true);
        Singleton<SoundController>.Instance.PlaySfx(Sfx.Upgrade);
        AnimationHandler.PlayPunchAnimation(refs.offlineUpgradeButton, 0.2f, 0.2f, PopInComplete);


        yield return new WaitForSeconds(0.2f);
        refs.playText.gameObject.SetActive(true);
    }

    private void PopInComplete()
    {

    }

    /// <summary>
    /// Sets the range the gem progress bar spans; UpdateGemProgressBar then moves the bar within
    /// that range, and the slider clamps values outside it.
    /// </summary>
    public void SetGemProgressBar(int minValue, int maxValue)
    {
        refs.gemProgressBar.minValue = minValue;
        refs.gemProgressBar.maxValue = maxValue;
    }

    public void UpdateGemProgressBar(int depth)
    {
        refs.gemProgressBar.value = depth;
    }

    private void SetCurrentGemImage()
    {
        // Gem ids start at 1 while the icon array starts at 0, so id 1 shows GemsIcons[0].
        refs.currentGem.sprite = UIIconsData.Instance.GemsIcons[PlayerData.CurrentGemId - 1];
    }

    /// <summary>
    /// Puts every piece of the discovery overlay in its starting state. Scales are set to zero so
    /// the start sequence can grow them, and the collider stays off until EnableCollider. The gem's
    /// name and icons are loaded for the current gem id.
    /// </summary>
    private void InitializeGemDiscoverAnimation()
    {
        isAnimationClicked = false;
        refs.discoveredGemTransform.localScale = Vector3.zero;
        refs.gemGlow.localScale = Vector3.zero;
        refs.discoveredGemTransform.localPosition = Vector3.zero;
        refs.gemAnimationObject.SetActive(true);
        refs.undiscoveredObject.SetActive(false);
        refs.NextGem.transform.localScale = Vector3.zero;
        refs.NextGem.gameObject.SetActive(true);
        refs.animationCollider.interactable = false;
        refs.discoveredGemName.transform.localScale = Vector3.zero;
        refs.discoveredGemName.text = Singleton<GameController>.Instance.GetGemModelDict().GetValue(PlayerData.CurrentGemId).title;

        refs.discoveredGemDesc.transform.localScale = Vector3.zero;
        refs.discoveredGemDesc.text = TextConstants.GemDiscoveredDesc;

        refs.NextGem.sprite = UIIconsData.Instance.GemsIcons[PlayerData.CurrentGemId - 1];

        refs.discoveredGemImage.sprite = UIIconsData.Instance.GemsIcons[PlayerData.CurrentGemId - 1];

        // The glow turns 360 degrees every 5 s and loops without end; the last discovery's turn is
        // killed first.
        refs.gemGlow.DOKill();
        refs.gemGlow.DOLocalRotate(new Vector3(0, 0, 360), 5, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
    }

    public void GemDiscoverStartAnimation()
    {
        InitializeGemDiscoverAnimation();

        // Timing: a 0.6 s wait, the sound, the next gem growing in 0.3 s, then the dark background
        // fading to 0.85 in 0.1 s. Gem, glow, name and description then grow together in 0.5 s.
        // The collider turns on, and 2 s later the end sequence is called, 3.5 s after the start.
        DOTween.Sequence()
        .AppendInterval(0.6f)
        .AppendCallback(PlayGemDiscoveredSound)
        .Append(refs.NextGem.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack))
        .Append(refs.darkBg.DOFade(0.85f, 0.1f))
        .Append(refs.discoveredGemTransform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack))
        .Join(refs.gemGlow.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack))
        .Join(refs.discoveredGemName.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack))
        .Join(refs.discoveredGemDesc.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack))
        .AppendCallback(EnableCollider)
        .AppendInterval(2f)
        .AppendCallback(GemDiscoveredEndAnimation)
        .Play();
    }

    private void PlayGemDiscoveredSound()
    {
        Singleton<SoundController>.Instance.PlaySfx(Sfx.GemDiscovered);
    }

    private void PlayGemPopInSound()
    {
        Singleton<SoundController>.Instance.PlaySfx(Sfx.SpecialGemCollect, 0.6f);
    }

    private void EnableCollider()
    {
        refs.animationCollider.interactable = true;
    }

    /// <summary>
    /// Runs the exit sequence only while isAnimationClicked is false and then sets it, so however
    /// many times this is called, from the start sequence or elsewhere, the exit plays once per
    /// discovery.
    /// </summary>
    public void GemDiscoveredEndAnimation()
    {
        if (!isAnimationClicked)
        {
            // The gem jumps 100 units high to the gem market position while it and the glow, name
            // and description shrink away. The market button then pulses to 0.6 scale and back
            // over two 0.15 s yoyo loops. Last, the menu's gem icon shrinks, swaps to the current
            // gem and grows back before completion.
            DOTween.Sequence()
                .Append(refs.darkBg.DOFade(0, 0.1f))
                .Append(refs.discoveredGemTransform.DOLocalJump(refs.gemMarketPosition.localPosition, 100, 1, 0.6f))
                .Join(refs.gemGlow.DOScale(Vector3.zero, 0.2f))
                .Join(refs.discoveredGemName.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack))
                .Join(refs.discoveredGemDesc.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack))
                .Join(refs.discoveredGemTransform.DOScale(Vector3.zero, 0.6f))
                .AppendCallback(PlayGemPopInSound)
                .Append(refs.gemMarketButton.DOScale(Vector3.one * 0.6f, 0.15f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
                .Append(refs.currentGem.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.InBack))
                .AppendCallback(SetCurrentGemImage)
                .Append(refs.currentGem.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack))
                .AppendCallback(GemProgressAnimationCompleted)
                .Play();
        }

        isAnimationClicked = true;
    }

    private void GemProgressAnimationCompleted()
    {
        // The menu is restored to its normal look before the event fires, so listeners find the
        // overlay already hidden.
        refs.undiscoveredObject.SetActive(true);
        refs.NextGem.gameObject.SetActive(false);
        refs.gemAnimationObject.SetActive(false);

        EventManager.DoFireGemProgressAnimationCompletedEvent();
    }
}
