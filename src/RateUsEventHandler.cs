/*
 * Rate-us button handlers: later closes the view; now closes it too, asks for an app rating and
 * records the click.
 */
using UnityEngine;
public class RateUsEventHandler : MonoBehaviour {
    public RateUsEventHandler() {
    }
    public void RateUsLater() {
        EventManager.DoFireCloseViewEvent();
    }
    public void RateUsNow() {
        RateUsLater();
        Singleton<ThirdPartyController>.Instance.supportController.RateApplication();
        GameData.RateUsClicked();
    }
}
