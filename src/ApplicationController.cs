using UnityEngine;

/// <summary>
/// The class the engine starts in the main scene. Start creates LoadingController, which loads the
/// game. Once the game is loaded it saves on pause and quit, resumes on return, and handles the
/// back key.
/// </summary>
public class ApplicationController : Singleton<ApplicationController>
{
    private bool isGameLoaded;

    public bool IsGameLoaded
    {
        get { return isGameLoaded; }
        set { isGameLoaded = value; }
    }

    private void Start()
    {
        new LoadingController();
    }

    private void Update()
    {
        if (isGameLoaded && Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackPressed();
        }
    }

    /// <summary>
    /// On the main menu the back key asks to quit; with no view open (a round) it pauses. During the
    /// first-run onboarding it does nothing.
    /// </summary>
    private void OnBackPressed()
    {
        Views topView = Singleton<GameController>.Instance.GetTopViewType();

        if (topView == Views.MainMenu)
        {
            EventManager.DoFireOpenViewEvent(Views.ConfirmationDialog, GetQuitDialogModel());
        }
        else if (topView == Views.None && GameData.IsOnBoardingComplete)
        {
            Singleton<GamePlayController>.Instance.PauseGame();
        }
    }

    private ConfirmationDialogModel GetQuitDialogModel()
    {
        ConfirmationDialogModel model = new ConfirmationDialogModel();
        model.headerText = TextConstants.GameQuitHeading.ToUpper();
        model.descriptionText = TextConstants.GameQuitDesc.ToUpper();
        model.noText = TextConstants.No.ToUpper();
        model.yesText = TextConstants.Yes.ToUpper();
        model.noCallback = EventManager.DoFireCloseViewEvent;
        model.yesCallback = Application.Quit;
        return model;
    }

    private void OnApplicationPause(bool isPaused)
    {
        if (!isGameLoaded)
        {
            return;
        }

        if (isPaused)
        {
            SaveOnExit();
        }
        else
        {
            Singleton<GameController>.Instance.ApplicationResume();
        }
    }

    private void OnApplicationQuit()
    {
        if (isGameLoaded)
        {
            SaveOnExit();
        }
    }

    private void SaveOnExit()
    {
        Singleton<GameController>.Instance.ApplicationPause();
        Singleton<GameController>.Instance.SaveGameState();
    }
}
