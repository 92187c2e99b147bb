/*
 * Drives startup: the constructor shows the loading view, starts a coroutine on the GameController
 * singleton that animates the bar, and runs game setup, meta data loading and onboarding. The
 * coroutine fills the bar in three timed phases, sets IsGameLoaded, waits briefly and calls Close,
 * which reports loading complete to GameController before hiding the view.
 */
using System.Collections;
using UnityEngine;

public class LoadingController  {

    #region Fields

    private LoadingViewController loadingViewController;
    private float fillAmount;

    private WaitForSeconds firstIncreaseFillAmountWait;
    private WaitForSeconds secondIncreaseFillAmountWait;
    private WaitForSeconds thirdIncreaseFillAmountWait;

    private float firstIncreaseFactor = 0.75f;
    private float secondIncreaseFactor = 0.35f;
    private float thirdIncreaseFactor = 0.75f;

    private float firstincreaseFillAmountCrDelay = 0.0001f;
    private float secondincreaseFillAmountCrDelay = 0.001f;
    private float thirdincreaseFillAmountCrDelay = 0.001f;
    #endregion

    #region APIs
    public LoadingController()
    {
        // Built once and reused by every loop step; their delays are shorter than a frame, so each
        // step in practice waits about one frame.
        firstIncreaseFillAmountWait = new WaitForSeconds(firstincreaseFillAmountCrDelay);
        secondIncreaseFillAmountWait = new WaitForSeconds(secondincreaseFillAmountCrDelay);
        thirdIncreaseFillAmountWait = new WaitForSeconds(thirdincreaseFillAmountCrDelay);
        loadingViewController = new LoadingViewController();
        // StartCoroutine runs LoadGameCR up to its first yield at once, so the bar shows its first
        // step before the setup calls below run, and the rest of the animation plays on later
        // frames.
        Singleton<GameController>.Instance.StartCoroutine(LoadGameCR());
        Singleton<GameController>.Instance.Initialize();
        MetaLoader.LoadData(false);
        EventManager.DoFireCacheGemViewEvent();
        Singleton<GameController>.Instance.InitiateOnBoarding();
        Singleton<SoundController>.Instance.PlayMusic(Music.Up);
    }

    public void Close()
    {
        LoadingComplete();
        loadingViewController.Close();
    }
    #endregion

    #region Loading_Logic

    private IEnumerator LoadGameCR()
    {
        var secondIncreaseStartWait = new WaitForSeconds(0.3f);
        var thirdIncreaseStartWait = new WaitForSeconds(0.2f);

        fillAmount = 0;
        loadingViewController.UpdateLoadingFillBar(fillAmount);
        // Rates are per second: about 0.67 s to reach 0.5 at 0.75, about 0.86 s more to reach 0.8
        // at 0.35, and about 0.27 s to reach 1 at 0.75, plus pauses of 0.3, 0.2 and 0.1 s. Each
        // loop ends on the step that crosses its threshold, so the value can land slightly past
        // it.
        while (fillAmount < 0.5f)
        {
            fillAmount += firstIncreaseFactor * Time.deltaTime;
            loadingViewController.UpdateLoadingFillBar(fillAmount);
            yield return firstIncreaseFillAmountWait;
        }

        yield return secondIncreaseStartWait;
        while (fillAmount < 0.8f)
        {
            fillAmount += secondIncreaseFactor * Time.deltaTime;
            loadingViewController.UpdateLoadingFillBar(fillAmount);
            yield return secondIncreaseFillAmountWait;
        }

        yield return thirdIncreaseStartWait;
        while (fillAmount <1f)
        {
            fillAmount += thirdIncreaseFactor * Time.deltaTime;
            loadingViewController.UpdateLoadingFillBar(fillAmount);
            yield return thirdIncreaseFillAmountWait;
        }
        Singleton<ApplicationController>.Instance.IsGameLoaded = true;

        yield return  new WaitForSeconds(0.1f);
        Close();
    }

    private void LoadingComplete()
    {
        Singleton<GameController>.Instance.GameLoadingComplete();
    }

    #endregion
}
