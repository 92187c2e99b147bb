using UnityEngine;

/// <summary>
/// Gem market controller 
/// </summary>
public class GemMarketController : BaseController
{
    private GemMarketViewController gemMarketViewController;

    public GemMarketController()
    {
        // Created once, so the view keeps its built rows between opens.
        gemMarketViewController = new GemMarketViewController();
    }

    /// <summary>
    /// 
    /// Opens gemMarket view
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="viewModel"></param>
    public void Open(GameObject obj = null, object viewModel = null)
    {
        gemMarketViewController.Open(obj);
    }

    /// <summary>
    /// 
    /// Closes gemMarket view
    /// </summary>
    public void Close()
    {
        gemMarketViewController.Close();
    }
}
