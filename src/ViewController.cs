using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes one controller per view and opens and closes them on the view events. The open views are
/// kept as a stack, so a close always closes the view on top.
/// </summary>
public class ViewController
{
    #region Fields

    private ViewRefs refs;
    private Dictionary<Views, BaseController> controllers;
    private Dictionary<Views, GameObject> viewObjects;
    private List<Views> openViews;

    #endregion

    #region APIs

    public ViewController()
    {
        refs = Singleton<GameRefs>.Instance.viewRefs;
        openViews = new List<Views>();

        controllers = new Dictionary<Views, BaseController>()
        {
            {Views.MainMenu, new MainMenuController()},
            {Views.Reward, new RewardController()},
            {Views.GemMarket, new GemMarketController()},
            {Views.Pause, new GamePauseController()},
            {Views.RateUs, new RateUsController()},
            {Views.Settings, new SettingsController()},
            {Views.ConfirmationDialog, new ConfirmationDialogController()}
        };

        viewObjects = new Dictionary<Views, GameObject>()
        {
            {Views.MainMenu, refs.mainMenu},
            {Views.Reward, refs.reward},
            {Views.GemMarket, refs.gemMarket},
            {Views.Pause, refs.pause},
            {Views.RateUs, refs.rateUs},
            {Views.Settings, refs.settings},
            {Views.ConfirmationDialog, refs.confirmationDialog}
        };

        EventManager.OnOpenView += OpenView;
        EventManager.OnCloseView += CloseView;
    }

    public void OpenView(Views view, object viewModel = null)
    {
        openViews.Add(view);
        controllers[view].Open(viewObjects[view], viewModel);
    }

    /// <summary>
    /// The view is taken off the stack before its Close runs, so a view opened from a Close (the
    /// rate dialog after a reward) ends up on top.
    /// </summary>
    public void CloseView()
    {
        if (openViews.Count == 0)
        {
            return;
        }

        Views view = openViews[openViews.Count - 1];
        openViews.RemoveAt(openViews.Count - 1);
        controllers[view].Close();
    }

    public void CloseAllViews()
    {
        while (openViews.Count > 0)
        {
            CloseView();
        }
    }

    public Views GetTopViewType()
    {
        return openViews.Count == 0 ? Views.None : openViews[openViews.Count - 1];
    }

    #endregion
}
