/*
 * Runs one round of a dive. The hook descends, with speed from a curve, to a depth set by the
 * current upgrade, stays at the bottom and climbs back up. Reaching the goal switches the climb to
 * curve-driven speed, and arriving at the top ends in a star rating and a reward screen. Update
 * advances gameDistance according to direction and feeds it to the region and path controllers
 * each frame. EventManager events and coroutines switch the shared fields direction, gamePlayState
 * and gameMilestone between phases. Initialize must run before StartGame or PlayOnBoarding,
 * because it creates the sub-controllers and subscribes the events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SuperMaxim.Messaging;
using System;
using DG.Tweening;

public class GamePlayController : Singleton<GamePlayController>
{
    #region Private_Fields
    private PathController pathController;
    private RegionController regionController;
    private PlayerMovementController playerMovementController;

    private GamePlayViewController gamePlayViewController;

    /// <summary>
    /// Passed to pathController.Move each frame. During the descent it is 1900 times the per-second
    /// distance rate; during the climb before the goal it is moveUpGameSpeed.
    /// </summary>
    private float gameSpeed;
    /// <summary>
    /// Dive progress in internal units, with one unit shown as 14 meters. It grows while going
    /// down, shrinks while going up, and is clamped to 0 at the top.
    /// </summary>
    private float gameDistance;
    /// <summary>
    /// Bottom depth in internal units. StartGame multiplies the upgrade distance by 0.0714, roughly
    /// 1/14. For example, 700 gives 49.98 units, which shows as (int)(49.98*14) = 699 m.
    /// </summary>
    private float maxDistance;

    /// <summary>
    /// Down makes Update call GoDown and Up makes it call GoUp; None stops both.
    /// </summary>
    private Direction direction;
    /// <summary>
    /// Update moves the round only in Movement or RangeCompleted.
    /// </summary>
    private GamePlayState gamePlayState;
    /// <summary>
    /// None allows horizontal steering while climbing. GoalCompleted switches GoUp to curve-driven
    /// speed.
    /// </summary>
    private MileStone gameMilestone;

    private AnimationCurve speedUpCurve;
    private AnimationCurve speedSlowCurve;

    private float curveDeltaTime = 0;
    /// <summary>
    /// Seconds elapsed along each speed curve. ReachedTopLine resets both, and the bottom coroutine
    /// also resets the speed-up time.
    /// </summary>
    private float speedUpCurvetime = 0;
    private float speedSlowCurvetime = 0;

    /// <summary>
    /// Fixed climbing speed, computed once in Initialize.
    /// </summary>
    private float moveUpGameSpeed = 0;

    private RewardModel rewardModel;

    /// <summary>
    /// While false, the first arrival at the bottom shows the swipe tutorial instead of climbing;
    /// TutorialCompleted sets it.
    /// </summary>
    private bool isSwipeTutorialCompleted;

    /// <summary>
    /// Created once in Initialize and reused by every bottom stay.
    /// </summary>
    private WaitForSeconds bottomDelay;

    private WaitForSeconds goalReachedDelay;

    /// <summary>
    /// Set through GiveReward. The next Update clears it and fires the double-reward event once.
    /// </summary>
    private bool giveReward;

    private int gameDistanceInMeters;

    /// <summary>
    /// Accumulates frame time in Update until it reaches GameConstants.interstitialTimer.
    /// </summary>
    private float sessionTime;

    private double totalCollectedEarning;

    private int starsPrecentage;

    #endregion
    #region Public_Properties

    public bool GiveReward
    {
        set
        {
            giveReward = value;
        }
    }

    public float SessionTime
    {
        get
        {
            return sessionTime;
        }
        set
        {
            sessionTime = value;
        }
    }

    public double TotalCollectedEarning
    {
        get
        {
            return totalCollectedEarning;
        }
        set
        {
            totalCollectedEarning = value;
        }
    }

    public int StarsPrecentage
    {
        get
        {
            return starsPrecentage;
        }
        set
        {
            starsPrecentage = value;
        }
    }

    #endregion
    #region Event_Handlers

    /// <summary>
    /// Reads the two speed curves from GameRefs, creates the sub-controllers and then subscribes to
    /// events. Events are added with +=, so each further call adds another subscription and the
    /// handlers would run more than once.
    /// </summary>
    public void Initialize()
    {
        speedUpCurve = Singleton<GameRefs>.Instance.gamePlayRefs.speedUpCurve;
        speedSlowCurve = Singleton<GameRefs>.Instance.gamePlayRefs.speedSlowCurve;

        gamePlayState = GamePlayState.Top;

        bottomDelay = new WaitForSeconds(GameConstants.bottomStayCRTime);
        goalReachedDelay = new WaitForSeconds(GameConstants.goalReachedCRTime);

        gamePlayViewController = new GamePlayViewController();
        pathController = new PathController();
        regionController = new RegionController();
        playerMovementController = new PlayerMovementController();

        CalculateSpeedBasedOnAspectRatio();

        InitializeEvents();

    }

    void InitializeEvents()
    {
        EventManager.OnResumeGame += ResumeGame;
        EventManager.OnGameOver += GameOver;
        EventManager.OnRegionChanged += RegionChanged;
        EventManager.OnInitialPatchAssigned += InitialPatchesAssigned;
        EventManager.OnInitialPatchOnScreen += InitialPatchOnScreen;
        EventManager.OnGoalReached += GoalReached;
        EventManager.OnRopeAreaReached += RopeAreaReached;
        EventManager.OnBottomReached += ReachedBottom;
    }
    #endregion

    #region Public_Methods
    /// <summary>
    /// Sets up a normal round. maxDistance comes from the depth upgrade, and gameDistance is reset
    /// only after the path and region controllers have started.
    /// </summary>
    public void StartGame()
    {
        Singleton<SoundController>.Instance.PlayMusic(Music.Down);

        playerMovementController.StartGame();

        gameMilestone = MileStone.None;

        gamePlayState = GamePlayState.Movement;
        maxDistance = (Singleton<GameController>.Instance.GetCurrentDepthUpgradeModel().distance) * 0.0714f;
        direction = Direction.Down;


        gamePlayViewController.Open();
        pathController.StartGame();
        regionController.StartGame();
        gamePlayViewController.EnablePullingPlayer();
        Singleton<SoundController>.Instance.PlaySfx(Sfx.HookDrop);

        gameDistance = 0;

        gamePlayViewController.ShowDepthMeters();
    }

    /// <summary>
    /// Onboarding round with a fixed depth of 10 units, shown as 140 m. Clearing
    /// IsOnBoardingComplete makes GoDown call ReachedBottom directly, and it makes HandleEndScreen
    /// mark onboarding done instead of showing a reward.
    /// </summary>
    public void PlayOnBoarding()
    {
        gamePlayViewController.SetOnBoardingButtonObj(false);
        gamePlayViewController.SetOnBoardingContainer(true);
        playerMovementController.SetClawActiveState(false);

        GameData.IsOnBoardingComplete = false;

        playerMovementController.StartGame();

        gameMilestone = MileStone.None;
        gamePlayState = GamePlayState.Movement;

        maxDistance = 10f;

        direction = Direction.Down;

        pathController.StartGame();
        regionController.StartGame();
    }

    public void EndOnBoarding()
    {
        gamePlayViewController.SetOnBoardingButtonObj(false);

        gamePlayViewController.FadeOnBoardingImages();
        StartCoroutine(EndOnBoardingCR());
    }

    /// <summary>
    /// After the one-second fade, StartUpMovement is followed at once by GoalReached. GoalReached
    /// sets direction and state to None, so the climb waits for GoalReachedDelay to restart it with
    /// curve speed.
    /// </summary>
    IEnumerator EndOnBoardingCR()
    {
        yield return new WaitForSeconds(1f);

        StartUpMovement();
        GoalReached();
        gamePlayViewController.ChangeOnBoardingGemParent(pathController.GetPatchToAssignOnBoardingGem());

        yield return new WaitForSeconds(1f);
        gamePlayViewController.SetOnBoardingContainer(false);

        gamePlayViewController.SetOnBoardingGemState(false);
    }
    public void PauseGame()
    {
        // Paused before the dialog opens, so the round's tweens stand still and the dialog's own play.
        DOTween.PauseAll();
        EventManager.DoFireOpenViewEvent(Views.Pause);

        pathController.PauseGame();
    }

    void ResumeGame()
    {
        DOTween.PlayAll();
        pathController.ResumeGame();
    }

    /// <summary>
    /// Counts the session and closes the path before the end screen is chosen.
    /// </summary>
    void GameOver()
    {
        GameData.GameSessions++;
        pathController.GameOver();
        HandleEndScreen();

        gamePlayViewController.EnableIdlePlayer();
    }

    void RegionChanged(RegionsModel currentDepthRegionModel)
    {
        pathController.RegionChanged(currentDepthRegionModel);
    }

    public void BackToHome()
    {
        // Ends a round left from the pause dialog; at a round's normal end this repeats what is done.
        StopAllCoroutines();
        ReachedTopLine();
        pathController.GameOver();
        playerMovementController.GameOver();
        Singleton<GameController>.Instance.ClearGemCollectionList();
        gamePlayViewController.Close();
    }

    /// <summary>
    /// Also called by InitialPatchesAssigned during onboarding, where there is no reward animation.
    /// </summary>
    public void RewardAnimationCompleted()
    {
        GameOver();
    }
    #endregion

    #region Private_Methods
    void CalculateSpeedBasedOnAspectRatio()
    {
        // Climb speed scales linearly with the device aspect ratio; a ratio of 0.5 gives about
        // 442.7.
        moveUpGameSpeed = 885.39996f * Utility.DeviceAspectRatio();
    }
    /// <summary>
    /// Movement runs only when the state allows it and the path is not paused. The reward flag, the
    /// session timer and the rope size are handled every frame regardless of state.
    /// </summary>
    void Update()
    {
        if ((gamePlayState == GamePlayState.Movement || gamePlayState == GamePlayState.RangeCompleted) && !pathController.isPaused)
        {
            if (direction == Direction.Down)
            {
                GoDown();
            }
            else if (direction == Direction.Up)
            {
                GoUp();

                // Steering is allowed only before any milestone; the goal, the initial patch and
                // the rope area each stop it.
                if (gameMilestone == MileStone.None)
                {
                    playerMovementController.MovePlayerHorizontly();
                }

            }

            regionController.CheckRegion(gameDistance, direction);

            pathController.Move(gameSpeed, gameDistance);

        }

        if (giveReward)
        {
            giveReward = false;
            Singleton<GameController>.Instance.IsAllowedToShowAd = false;
            EventManager.DoFireDoubleRewardEvent();
        }

        if (sessionTime < GameConstants.interstitialTimer)
        {
            sessionTime += Time.deltaTime;
        }

        playerMovementController.SetRopeSize();
    }



    #endregion

    #region DOWN_MOVEMENT

    /// <summary>
    /// Below maxDistance, the speed-up curve sets a rate of 20*curve units per second. A curve
    /// value of 0.5 gives 10 units/s, which is 140 m/s and a gameSpeed of 19000. Once maxDistance
    /// is reached, only gameSpeed keeps following the slow-down curve and the distance no longer
    /// grows.
    /// </summary>
    private void GoDown()
    {
        if (gameDistance < maxDistance)
        {
            speedUpCurvetime += Time.deltaTime;
            float curveValue = speedUpCurve.Evaluate(speedUpCurvetime);
            gameSpeed = 1900 * (20f * curveValue);

            gameDistance += Time.deltaTime * (20f * curveValue);

           
            //GameDistance show on UI
            gameDistanceInMeters = (int)(gameDistance * 14f);
            gamePlayViewController.SetDepthMetersText(gameDistanceInMeters);

            // In a normal round the bottom is handed to pathController.BottomReached;
            // ReachedBottom is also subscribed to OnBottomReached. Onboarding calls ReachedBottom
            // directly.
            if (gameDistance >= maxDistance)
            {
                if (!pathController.isBottomReached)
                {
                    if (GameData.IsOnBoardingComplete)
                    {
                        pathController.BottomReached();
                    }
                    else
                    {
                        ReachedBottom();
                    }
                }
            }

        }
        else
        {
            speedSlowCurvetime += Time.deltaTime;
            float curveValue = speedSlowCurve.Evaluate(speedSlowCurvetime);
            gameSpeed = 1900 * (20f * curveValue);
        }

    }

    void ReachedBottom()
    {
        StartCoroutine(ReachedBottomLine());
    }



    /// <summary>
    /// Stops the descent: direction None halts GoDown, and state Bottom keeps Update from moving
    /// anything. Resetting the speed-up time makes the post-goal climb start its curve from the
    /// beginning. pathController.isMoving is set after whichever branch runs. In the tutorial
    /// branch that happens at once, and in the other two branches after the delay.
    /// </summary>
    IEnumerator ReachedBottomLine()
    {
        playerMovementController.MoveClawUp();

        Singleton<SoundController>.Instance.StopSfx();

        speedUpCurvetime = 0;

        pathController.PauseGame();

        direction = Direction.None;
        
        // At the bottom the counter is set to the exact dive depth (the upgrade distance, or 140 m
        // when onboarding), because the truncated per-frame value can fall short of it.
        gamePlayViewController.SetDepthMetersText(GameData.IsOnBoardingComplete ? Singleton<GameController>.Instance.GetCurrentDepthUpgradeModel().distance : (int)(maxDistance * 14f));

        gamePlayState = GamePlayState.Bottom;

        // Onboarding ends at the bottom. The tutorial branch waits for TutorialCompleted, which
        // GamePlayEventHandler forwards. A normal round climbs after the delay.
        if (GameData.IsOnBoardingComplete == false)
        {
            yield return bottomDelay;
            pathController.GameOver();
        }
        else if (!isSwipeTutorialCompleted)
        {
            ShowTutorial();
        }
        else
        {
            yield return bottomDelay;
            // A pause dialog opened during the stay holds the climb until it closes.
            while (IsPauseViewOpen())
            {
                yield return null;
            }
            StartUpMovement();
        }

        pathController.isMoving = true;

    }

    /// <summary>
    /// True only while the pause dialog is the top view.
    /// </summary>
    bool IsPauseViewOpen()
    {
        return Singleton<GameController>.Instance.GetTopViewType() == Views.Pause;
    }

    void ShowTutorial()
    {
        gamePlayViewController.SetTutorial(true);
        gamePlayViewController.HideDepthMeters();
    }

    public void TutorialCompleted()
    {
        isSwipeTutorialCompleted = true;

        gamePlayViewController.SetTutorial(false);
        StartUpMovement();
    }

    /// <summary>
    /// Shared entry to the climb, used by the bottom coroutine, tutorial completion and onboarding
    /// end. It re-enables the collider that GoalReached turns off and resets the global
    /// isPathInverse flag before the path returns to normal mode.
    /// </summary>
    public void StartUpMovement()
    {
        playerMovementController.SetPlayerCollider(true);

        gamePlayState = GamePlayState.Movement;
        direction = Direction.Up;

        gameSpeed = moveUpGameSpeed;

        GameConstants.isPathInverse = false;
        pathController.ShiftModeToNormal();

        gamePlayViewController.HideDepthMeters();
    }

    /// <summary>
    /// Before the goal, the distance drops 1 unit per second, which is 14 m/s. After the goal, it
    /// drops 22*curve units per second from the speed-up curve. InitialPatchesAssigned is
    /// subscribed to OnInitialPatchAssigned, which follows AssignInitialPatch.
    /// </summary>
    void GoUp()
    {
        if (gameMilestone == MileStone.GoalCompleted)
        {
            playerMovementController.GoalReached();

            speedUpCurvetime += Time.deltaTime;
            float curveValue = speedUpCurve.Evaluate(speedUpCurvetime);
            gameDistance -= Time.deltaTime * (22f * curveValue);
            gameSpeed = 1900 * (22f * curveValue);

        }
        else
        {
            gameDistance -= Time.deltaTime;
        }

        gameDistanceInMeters = (int)(gameDistance * 14f);

        if (gameDistance <= 0)
        {
            // Update keeps running in RangeCompleted, so this guard makes the top-arrival block
            // run once per round.
            if (gamePlayState != GamePlayState.RangeCompleted)
            {
                gamePlayState = GamePlayState.RangeCompleted;
                gameDistance = 0;

                gameDistanceInMeters = 0;

                if (gameMilestone != MileStone.GoalCompleted)
                {
                    playerMovementController.MoveClawDown(6f);
                }

                pathController.AssignInitialPatch();

            }
        }
    }
    #endregion

    #region REWARD_ANIMATION_METHODS

    /// <summary>
    /// ReachedTopLine sets state Top, which stops Update's movement. In a normal round the stars
    /// are computed first, because the gem animation receives StarsPrecentage and
    /// CalculateStarsValues also sets TotalCollectedEarning, which ShowRewardScreen checks later.
    /// </summary>
    void InitialPatchesAssigned()
    {
        playerMovementController.SetClawActiveState(true);

        Singleton<SoundController>.Instance.StopSfx();
        ReachedTopLine();

        if (GameData.IsOnBoardingComplete)
        {
            gamePlayViewController.EnableExcitedPlayer();

            CalculateStarsValues();
            gamePlayViewController.PlayRewardedGemsAnimation(Singleton<GameController>.Instance.GetGemCollectionList(), StarsPrecentage);
        }
        else
        {
            gamePlayViewController.EnableIdlePlayer();
            RewardAnimationCompleted();
        }

        playerMovementController.GameOver();
    }


    void ReachedTopLine()
    {
        speedSlowCurvetime = 0;
        speedUpCurvetime = 0;
        direction = Direction.None;
        gamePlayState = GamePlayState.Top;
    }




    #endregion

    #region GOAL_REGION_METHODS

    /// <summary>
    /// Halts the climb. Milestone GoalCompleted later makes GoUp use the speed-up curve.
    /// </summary>
    void GoalReached()
    {
        gameSpeed = 0;
        direction = Direction.None;
        gamePlayState = GamePlayState.None;
        gameMilestone = MileStone.GoalCompleted;
        // A gem touched during the delay would reach the goal again and start a second delay,
        // which restarts the climb after the top and pays the round twice.
        playerMovementController.SetPlayerCollider(false);

        StartCoroutine(GoalReachedDelay());
    }


    /// <summary>
    /// The limit animation plays only outside onboarding. After the delay, and after any pause
    /// dialog closes, the climb resumes in Movement.
    /// </summary>
    IEnumerator GoalReachedDelay()
    {
        if (GameData.IsOnBoardingComplete)
        {
            gamePlayViewController.PlayLimitReachAnimation();
        }

        yield return goalReachedDelay;
        // A pause dialog opened during the delay holds the climb until it closes.
        while (IsPauseViewOpen())
        {
            yield return null;
        }

        if (GameData.IsOnBoardingComplete)
        {
            Singleton<SoundController>.Instance.PlaySfx(Sfx.HookDrop);
        }

        direction = Direction.Up;
        gamePlayState = GamePlayState.Movement;
        playerMovementController.MoveClawDown(1f);
    }

    /// <summary>
    /// Milestone DistanceCompleted ends horizontal steering.
    /// </summary>
    void InitialPatchOnScreen()
    {
        playerMovementController.DistanceReached();
        gameMilestone = MileStone.DistanceCompleted;
    }


    void RopeAreaReached()
    {
        gameMilestone = MileStone.RopeAreaReached;
    }

    #endregion

    #region INSIDE_GAME_METHODS

    public double GetGemValue(int gemId)
    {
        return Singleton<GameController>.Instance.GetGemValue(gemId);
    }

    /// <summary>
    /// Sums value times multiplier over the collected gems; an empty list gives 0. For example, 5×1
    /// + 5×1 + 20×3 = 70.
    /// </summary>
    double GetTotalEarnings()
    {
        double totalValue = 0;
        List<CollectedGemModel> gemCollectionList = Singleton<GameController>.Instance.GetGemCollectionList();
        for (int i = 0; i < gemCollectionList.Count; i++)
        {
            totalValue = totalValue + (gemCollectionList[i].gemValue * gemCollectionList[i].gemValueMultiplier);
        }
        return totalValue;
    }

    /// <summary>
    /// The count is capped at PlayerData.GemCount before it becomes the filler fraction. For
    /// example, 12 of 20 fills 0.6 and shows "12".
    /// </summary>
    public void GemCollected(int amount, int collectedGemId, bool isSpecialGem = false)
    {
        if (amount > PlayerData.GemCount)
        {
            amount = PlayerData.GemCount;
        }

        float filler = (float)amount / PlayerData.GemCount;

        gamePlayViewController.UpdateGemsCountFiller(filler, amount.ToString());

        playerMovementController.GemCollected(collectedGemId, isSpecialGem);

    }

    /// <summary>
    /// The gem model is chosen by the current depth in whole meters.
    /// </summary>
    public GemModel GetCurrentGemModel(bool isInverse)
    {
        return Singleton<GameController>.Instance.GetCurrentGemModel(gameDistanceInMeters, isInverse);
    }
    public GemModel GetNextGemModel(bool isInverse)
    {
        return Singleton<GameController>.Instance.GetNextGemModel(gameDistanceInMeters, isInverse);
    }

    /// <summary>
    /// On the first, onboarding run, this marks onboarding complete and runs offline earning
    /// instead of the reward screen.
    /// </summary>
    private void HandleEndScreen()
    {
        Singleton<GameController>.Instance.ShowMainMenu();

        if (GameData.IsOnBoardingComplete)
        {
            ShowRewardScreen();
        }
        else
        {
            GameData.IsOnBoardingComplete = true;
            Singleton<GameController>.Instance.HandleOfflineEarning();
        }
    }

    /// <summary>
    /// Opens nothing when earnings are zero or less. The reward model is reused across rounds, with
    /// only stars and amount refreshed. The gem list is cleared after the amount has been stored,
    /// so the next round starts empty.
    /// </summary>
    private void ShowRewardScreen()
    {
        if (TotalCollectedEarning <= 0)
            return;

        if (rewardModel == null)
        {
            rewardModel = new RewardModel();
            rewardModel.type = RewardType.InGameReward;
            rewardModel.rewardHeading = TextConstants.RewardHeading;
            rewardModel.rewardDesc = TextConstants.RewardDesc;
        }

        rewardModel.starsPercentage = StarsPrecentage;
        rewardModel.rewardAmount = TotalCollectedEarning;

        Singleton<GameController>.Instance.GetGemCollectionList().Clear();

        EventManager.DoFireOpenViewEvent(Views.Reward, rewardModel);
    }

    public RegionsModel GetCurrentRegionModel()
    {
        return regionController.GetCurrentRegionModel();
    }

    public void AddRegionData(RegionsModel regionModel)
    {
        regionController.AddRegionData(regionModel);
    }

    /// <summary>
    /// Ignored only while heading down with a milestone set. The sound plays only when there are
    /// gems to lose.
    /// </summary>
    public void HurdleHit()
    {

        if (gameMilestone != MileStone.None && direction == Direction.Down)
        {
            return;
        }

        List<CollectedGemModel> currentCollectedGems = Singleton<GameController>.Instance.GetGemCollectionList();
        if (currentCollectedGems.Count > 0)
        {
            Singleton<SoundController>.Instance.PlaySfx(Sfx.HurdleHit);
        }

        playerMovementController.HurdleHit(currentCollectedGems);

        // The count is read again after playerMovementController.HurdleHit, which was handed the
        // same list.
        int totalCollectedGems = Singleton<GameController>.Instance.GetGemCollectionList().Count;

        float filler = (float)totalCollectedGems / PlayerData.GemCount;

        gamePlayViewController.UpdateGemsCountFiller(filler, totalCollectedGems.ToString());

        if (GameData.IsVibrationOn)
        {
            Vibration.Vibrate(80);
        }

    }

    /// <summary>
    /// A gem is special when its multiplier equals SpecialGemValueMultiplier. A special gem is
    /// valued at the player's current gem id, not at the touched gem's id. The gem is added to the
    /// collection before the new count is passed to GemCollected.
    /// </summary>
    public void GemHit(GemRefs gemRefs)
    {
        if (GameData.IsVibrationOn)
        {
            Vibration.Vibrate(25);
        }

        int gemId = gemRefs.gemID;
        int multiplier = gemRefs.valueMultiplier;

        //special Gem
        bool isSpecialGem = multiplier == GameConstants.SpecialGemValueMultiplier;

        double value = isSpecialGem ? GetGemValue(PlayerData.CurrentGemId) : GetGemValue(gemId);

        CollectedGemModel collectedGemModel = new CollectedGemModel();
        collectedGemModel.gemId = gemId;
        collectedGemModel.gemValueMultiplier = multiplier;
        collectedGemModel.gemValue = value;

        if (isSpecialGem)
        {
            Singleton<SoundController>.Instance.PlaySfx(Sfx.SpecialGemCollect, 0.5f);
        }
        else
        {
            Singleton<SoundController>.Instance.PlaySfx(Sfx.GemPickup, 0.5f);
        }

        double displayedGemValueAtOnce = value * multiplier;

        Color displayedTextColor = isSpecialGem ? GameConstants.yellowColor : Color.white;

        gamePlayViewController.ShowCurrentGemValueText(displayedGemValueAtOnce.ToString(), gemRefs.gemContainer.transform, displayedTextColor);

        StopCoroutine(playerMovementController.PlayPickUpAnimation(gemRefs.gemContainer));
        StartCoroutine(playerMovementController.PlayPickUpAnimation(gemRefs.gemContainer));


        Singleton<GameController>.Instance.GemCollected(collectedGemModel);
        GemCollected(Singleton<GameController>.Instance.GetGemCollectionList().Count, gemId, isSpecialGem);

    }

    /// <summary>
    /// The ratio of earnings to maximumEarnings is clamped to 0..1, scaled to 100, multiplied by
    /// the fraction of the perfect gem count collected, and truncated. For example, earnings 60
    /// against a maximum of 120 gives 50; with 8 of 10 gems collected, that becomes 40.
    /// </summary>
    void CalculateStarsValues()
    {
        TotalCollectedEarning = GetTotalEarnings();

        int currentGemId = 0;
        double maximumEarnings;

        var gemModelDict = Singleton<GameController>.Instance.GetGemModelDict();

        int perfectGemCollectionCount = Singleton<GameController>.Instance.GetCurrentGemUpgradeCollectionModel().gemCount;
        if (Singleton<GameController>.Instance.GetCurrentDepthUpgradeModel().distance > 200)
        {
            // Below 200 depth the maximum is the perfect count at the current gem's value. Deeper,
            // the maximum mixes the two gem ids below the current one, at 50% and 40% of the
            // perfect count, and adds one special current gem.
            maximumEarnings = ((Utility.GetValue(gemModelDict, (PlayerData.CurrentGemId - 1)).value) * (0.5f * perfectGemCollectionCount))
                                + ((Utility.GetValue(gemModelDict, (PlayerData.CurrentGemId - 2)).value) * (0.4f * perfectGemCollectionCount))
                                + ((Utility.GetValue(gemModelDict, (PlayerData.CurrentGemId)).value) * GameConstants.SpecialGemValueMultiplier);
        }
        else
        {
            currentGemId = PlayerData.CurrentGemId;

            maximumEarnings = perfectGemCollectionCount * Utility.GetValue(gemModelDict, currentGemId).value * GameConstants.starsCalculationLowerOffset;
        }
        // currentGemId is set only in the shallow branch, so the log shows 0 for deep rounds.
        Debug.Log("---currentGemId---+ " + currentGemId + "::: -------- ::: " + maximumEarnings);
        float normalGemMultiplier = (float)Singleton<GameController>.Instance.GetGemCollectionList().Count / Singleton<GameController>.Instance.GetCurrentGemUpgradeCollectionModel().gemCount;

        StarsPrecentage = (int)(Mathf.Clamp((float)(TotalCollectedEarning / maximumEarnings), 0, 1) * 100 * normalGemMultiplier);
    }
    #endregion

    public static float interstitialTimer = 60f;

}
