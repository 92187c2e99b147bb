/*
 * Plays the coin fly-in when a reward is paid and adds cash as the coins arrive. Open builds a
 * pool of 30 images from the menu refs once. AnimateReward takes images from that pool and
 * scatters them around the container. It then starts one coroutine per image on the game
 * controller, because this class is not a MonoBehaviour. Each coroutine flies its image to the
 * target, adds that image's share, punches the target and returns the image to the pool. Whatever
 * the shares leave over is added straight away.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System;
public class vHUDRewardAnimation {
    private GameObject container;
    private Image rewardItem;
    private ImageObjectsPool imageObjectsPool;
    public void Open(MainMenuRefs refs) {
        // Only the first call sets the item, container and pool; refs passed later are ignored.
        if (imageObjectsPool == null) {
            rewardItem  = refs.rewardAnimationItem;
            container = refs.rewardAnimationContainer;
            imageObjectsPool = new ImageObjectsPool(30, rewardItem,  container.transform);
        }
    }
    public void AnimateReward(double rewardQuantity, CurrencyType rewardType, Transform target, float maxObjects = 24) {
        Singleton<SoundController>.Instance.PlaySfx(Sfx.RewardCollection, 0.8f);
        // One image per currency unit, a part unit taking one too, at least 1 and at most
        // maxObjects. For example, 10 coins give 10 images and 500 give 24.
        float loopCount = Mathf.CeilToInt(Mathf.Clamp((float)rewardQuantity, 1f, maxObjects));
        var rewardObjects = new Dictionary<Vector3, GameObject>();
        // Each image carries an equal rounded share. For 500 coins over 24 images,
        // Math.Round(20.83) gives 21 each and 24 × 21 = 504. The leftover of -4 is passed at once,
        // so all the amounts passed to AddReward still add up to 500.
        double valueCount = Math.Round(rewardQuantity / loopCount);
        float waitTime = DisperseObjects(rewardObjects, loopCount, rewardType);
        foreach (var obj in rewardObjects) {
            Singleton<GameController>.Instance.StartCoroutine(PlayPushRewardEffect(obj, waitTime, valueCount, rewardType, target));
        }
        double totalValueProduced = valueCount * loopCount;
        double leftOvervalue = rewardQuantity - totalValueProduced;
        AddReward(leftOvervalue, rewardType);
    }
    private float DisperseObjects(Dictionary<Vector3, GameObject> rewardObjects, float loopCount,  CurrencyType rewardType) {
        GameObject rewardObject = null;
        float waitTime = 0.3f;
        for (int i = 0; i < loopCount; i++) {
            rewardObject = GetImageObject(GetCurrencySprite(rewardType));
            // A random point within 200 units of the container's centre. It is also the dictionary
            // key that the coroutine uses for the outward drift.
            Vector3 randPos = UnityEngine.Random.insideUnitCircle * 200f;
            rewardObject.transform.DOLocalMove(randPos, waitTime, false);
            rewardObjects.Add(randPos, rewardObject);
        }
        return waitTime;
    }
    /// <summary>
    /// Timeline: wait 0.15 s, then drift toward 1.2 times the scatter point. After another 0.1 to
    /// 1.1 s the drift stops, the image moves to the target in 0.5 s and shrinks in 0.2 s, and then
    /// the share is paid and the image recycled.
    /// </summary>
    IEnumerator PlayPushRewardEffect(KeyValuePair<Vector3, GameObject> rewardObject, float timeWait, double rewardQuantity, CurrencyType rewardType, Transform target) {
        yield return new WaitForSeconds(timeWait * 0.5f);
        Transform rewardObjectTransform = rewardObject.Value.transform;
        rewardObjectTransform.DOLocalMove(rewardObject.Key * 1.2f, 5, false);
        yield return new WaitForSeconds(0.1F + UnityEngine.Random.Range(0f, 1f));
        // Killing without completing stops the 5-second drift where it is, so the move to the
        // target starts from that point.
        rewardObjectTransform.DOKill(false);
        Sequence seq = DOTween.Sequence();
        seq.Append(rewardObjectTransform.DOMove(target.position, 0.5f, false));
        seq.Append(rewardObjectTransform.DOScale(0f, 0.2f)).AppendCallback(() => {
            AddReward(rewardQuantity, rewardType);
            AnimationHandler.PlayPunchAnimation(target, 0.2f, 0.075f, PopOutComplete);
            imageObjectsPool.AddToPool(rewardObjectTransform.GetComponent<Image>());
        });
    }
    private GameObject GetImageObject(Sprite imageSprite) {
        GameObject imageObj = imageObjectsPool.GetCachedObject().gameObject;
        imageObj.GetComponent<Image>().sprite = imageSprite;
        imageObj.transform.SetParent(container.transform, false);
        imageObj.transform.SetAsLastSibling();
        // Completes any tween left on a reused image before the reset, so its final value can't
        // overwrite the position and scale set next.
        imageObj.transform.DOKill(true);
        imageObj.transform.localPosition = Vector3.zero;
        imageObj.transform.localScale = Vector3.one;
        imageObj.SetActive(true);
        return imageObj;
    }
    private Sprite GetCurrencySprite(CurrencyType rewardType) {
        // Every case returns the coin sprite.
        switch (rewardType)
        {
            case CurrencyType.Coin:
                return UIIconsData.Instance.coin;
            case CurrencyType.SilverCoin:
                return UIIconsData.Instance.coin;
        }
        return UIIconsData.Instance.coin;
    }
    private void AddReward(double quantity, CurrencyType rewardType) {
        // SilverCoin adds nothing.
        switch (rewardType) {
            case CurrencyType.Coin:
                PlayerData.AddCash(quantity);
                EventManager.DoFireUpdateCashEvent();
                Singleton<SoundController>.Instance.PlaySfx(Sfx.Coin, 0.25f);
                break;
            case CurrencyType.SilverCoin:
                break;
        }
    }
    void OnAnimationCompletion() {
        DisableContainer();
    }
    void DisableContainer() {
        container.gameObject.SetActive(false);
    }
    private Vector3 ConvertWorldSpaceToUI(Vector3 giftPosition) {
        Vector2 pos = Camera.main.WorldToViewportPoint(giftPosition);
        // Converts viewport coordinates to pixel offsets from the screen centre; for example,
        // (0.75, 0.5) on a 1080×1920 screen gives (270, 0).
        Vector2 newPos = new Vector2(pos.x * Screen.width - Screen.width * 0.5f, pos.y * Screen.height - Screen.height * 0.5f);
        return newPos;
    }
    void PopOutComplete() {
    }
}
