/*
 * Opens and closes the rate-us dialog by forwarding the given object to one view controller built
 * in the constructor.
 */
using UnityEngine;
public class RateUsController : BaseController {
    private RateUsViewController rateUsViewController;
    public RateUsController() {
        rateUsViewController = new RateUsViewController();
    }
    public void Open(GameObject obj, object viewModel = null) {
        rateUsViewController.Open(obj);
    }
    public void Close() {
        rateUsViewController.Close();
    }
}
