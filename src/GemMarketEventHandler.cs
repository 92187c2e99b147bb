/*
 * Lets a UI element close the market by firing the shared close-view event.
 */
using UnityEngine;

public class GemMarketEventHandler : MonoBehaviour
{

    public void CloseMarket()
    {
        EventManager.DoFireCloseViewEvent();
    }
}
