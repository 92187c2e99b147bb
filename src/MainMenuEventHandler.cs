/*
 * Methods for the main menu's buttons; most only fire an EventManager event that
 * MainMenuController handles, while Play and BuyNoAds call GameController and the in-app purchase
 * controller directly.
 */
using UnityEngine;

public class MainMenuEventHandler : MonoBehaviour
{

    public void Play()
    {
        // Set before StartGame so the run starts with the inverse path flag already on.
        GameConstants.isPathInverse = true;
        Singleton<GameController>.Instance.StartGame();
    }
    public void UpgradeGemBucket()
    {
        EventManager.DoFireUpgradeGemBucketEvent();
    }
    public void UpgradeDepth()
    {
        EventManager.DoFireUpgradeDepthEvent();
    }
    public void UpgradeOfflineEarnings()
    {
        EventManager.DoFireUpgradeOfflineEarningEvent();
    }
    public void ShowSettings()
    {
        EventManager.DoFireOpenViewEvent(Views.Settings, null);
    }
    public void BuyNoAds()
    {
        Singleton<SoundController>.Instance.PlaySfx(Sfx.ButtonClick, 1.0f);
        // Index 0 is the product that MainMenuController.OnPurchaseSuccessfull treats as the
        // no-ads purchase.
        Singleton<ThirdPartyController>.Instance.iAppController.PurchaseItem(ThirdPartyConstants.NonConsumableIApps[0]);
    }
    public void ShowGemMarket()
    {
        EventManager.DoFireOpenViewEvent(Views.GemMarket, null);
    }
    public void GemAnimationClicked()
    {
        EventManager.DoFireGemAnimationClickedEvent();
    }
    public void ShowDepthUpgradeWarning()
    {
        Singleton<SoundController>.Instance.PlaySfx(Sfx.ButtonClick, 1.0f);
        EventManager.DoFireShowWarningEvent(WarningType.UpgradeDepth);
    }
}
