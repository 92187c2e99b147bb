/*
 * Central facade of the game. Initialize builds the depth, gem and offline-earning controllers and
 * starts the singleton subsystems, and most other methods forward upgrade, gem and table-data
 * calls to those controllers. Startup runs InitiateOnBoarding, which loads saved state, then
 * GameLoadingComplete, which shows the menu, grants offline earnings and signs in. Sign-in
 * triggers a cloud load; when the cloud high score beats the local one, the cloud's cash and gems
 * are applied, everything is saved and the scene reloads. ManageCurrentSession paces the rate-us
 * prompt and interstitial ads, which share the isAllowedToShowAd flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameController : Singleton<GameController> 
{
	private int currentSession = 1;

	private ViewController viewController;
	private GamePlayController gamePlayController;

	private ThirdPartyController thirdPartyController;

	private DepthController depthController;
	private GemController gemController;
	private OfflineEarningController offlineEarningController;

	private RewardModel rewardModel;

	/// <summary>
	/// Cleared when the rate-us view opens, so the interstitial check in the same
	/// ManageCurrentSession call shows no ad; set back to true once the interstitial timer has run
	/// out.
	/// </summary>
	private bool isAllowedToShowAd;

	public bool IsAllowedToShowAd { set { isAllowedToShowAd = value; } }

	public void Initialize()
	{
		isAllowedToShowAd = true;

		// The controllers must exist before MetaLoader forwards table rows to them and before
		// LoadGameData reads their saved state.
		depthController = new DepthController();
		gemController = new GemController();
		offlineEarningController = new OfflineEarningController();

		AnimationHandler.Initialize();

		thirdPartyController = ThirdPartyController.Instance;
		thirdPartyController.Initialize();

		gamePlayController = GamePlayController.Instance;
		gamePlayController.Initialize();

		SoundController.Instance.Initialize();

		viewController = new ViewController();

		InitializeEvents();
	}
	
	private void InitializeEvents()
	{
		// Cloud sync chain: sign-in completion requests the "UserState" blob, and its arrival is
		// handled by OnLoadCloudData.
		ThirdPartyEventManager.OnLoadCloudData += OnLoadCloudData;
		ThirdPartyEventManager.OnSignInComplete += OnSignInComplete;
	}

	public void InitiateOnBoarding()
	{
		// The controllers' LoadData calls index into their tables, so the meta rows must already
		// have been added.
		LoadGameData();		
		if(!GameData.IsOnBoardingComplete)
		{
			PlayOnBoarding();
		}
	}
	
	public void GameLoadingComplete()
	{
		// While onboarding is still unfinished the main menu is not opened here.
		if(GameData.IsOnBoardingComplete)
		{
			ShowMainMenu();
		}

		ApplicationResume();
		SignInUser();
	}

	public void PlayOnBoarding()
	{
		GamePlayController.Instance.PlayOnBoarding();
	}

	public void StartGame()
	{
		gemController.SetGemModelToInitialState();

		viewController.CloseAllViews();
		EventManager.DoFireStartGameEvent();
		gamePlayController.StartGame();
	}

	public void ShowMainMenu()
	{
		gamePlayController.BackToHome();
		viewController.CloseAllViews();
		viewController.OpenView(Views.MainMenu);
	}

	public double GetDepthUpgradeCost()
	{
		return depthController.UpgradeCost;
	}

	public DepthUpgradeModel GetCurrentDepthUpgradeModel()
	{
		return depthController.GetCurrentUpgradeModel();
	}

	public bool UpgradeDepth()
	{
		return depthController.UpgradeDepth();
	}

	public bool IsDepthAtMax()
	{
		return depthController.isDepthMaxUpgraded();
	}

	public void AddDepthUpgradeData(DepthUpgradeModel depthUpgradeModelData)
	{
		depthController.AddDepthUpgradeData(depthUpgradeModelData);
	}

	public double GetOfflineEarningUpgradeCost()
	{
		return offlineEarningController.UpgradeCost;
	}
	
	public bool UpgradeOfflineEarning()
	{
		return offlineEarningController.UpgradeOfflineEarning();
	}

	public bool IsOfflineEarningAtMax()
	{
		return offlineEarningController.isOfflineEarningMaxUpgraded();
	}

	public void AddOfflineEarningData(OfflineEarningUpgradeModel offlineEarningUpgradeModelData)
	{
		offlineEarningController.AddOfflineEarningUpgradeData(offlineEarningUpgradeModelData);
	}

	public OfflineEarningUpgradeModel GetCurrentOfflineEarningModel()
	{
		return offlineEarningController.GetCurrentUpgradeModel();
	}

	public void GiveOfflineReward()
	{
		// Returns early while a reward view is on top, leaving that view as it is.
		if (GetTopViewType() == Views.Reward)
		{
			return;
		}

		double offlineEarning = offlineEarningController.TotalOfflineEarning;

		// A zero or negative total opens nothing.
		if(offlineEarning <= 0)
		{
			return;
		}

		// The model is built once and reused; only the amount changes between calls.
		if (rewardModel == null)
		{
			rewardModel = new RewardModel();
			rewardModel.type = RewardType.OfflineEarnings;
			rewardModel.rewardHeading = TextConstants.OfflineEarningsHeading;
			rewardModel.rewardDesc = TextConstants.OfflineEarningsDesc;
		}

		rewardModel.rewardAmount = offlineEarning;
		EventManager.DoFireOpenViewEvent(Views.Reward, rewardModel);
	}

	public double GetGemBucketUpgradeCost()
	{
		return gemController.UpgradeCost;
	}

	public bool UpgradGemBucket()
	{
		return gemController.UpgradeGemCollection();
	}

	public bool IsGemBucketAtMax()
	{
		return gemController.isGemCollecionMaxUpgraded();
	}

	public void AddGemUpgradeCollectionData(GemCollectionUpgradeModel gemCollectionUpgradeModelData)
	{
		gemController.AddGemCollectionUpgradeData(gemCollectionUpgradeModelData);
	}

	public GemCollectionUpgradeModel GetCurrentGemUpgradeCollectionModel()
	{
		return gemController.GetCurrentUpgradeModel();
	}

	public GemModel GetCurrentGemModel(int gameDistance, bool isInverse)
	{
		return gemController.GetCurrentGemModel(gameDistance, isInverse);
	}

	public GemModel GetNextGemModel(int gameDistance, bool isInverse)
	{
		return gemController.GetNextGemModel(gameDistance, isInverse);
	}

	public void AddGemData(GemModel gemModelData)
	{
		gemController.AddGemModelData(gemModelData);
	}

	public Dictionary<int, GemModel> GetGemModelDict()
	{
		return gemController.GemModelsDict;
	}

	public void GemCollected(CollectedGemModel collectedGemModel)
	{
		gemController.GemCollected(collectedGemModel);
	}

	public List<CollectedGemModel> GetGemCollectionList()
	{
		return gemController.CollectedGemsList;
	}

	public double GetGemValue(int gemId)
	{
		return gemController.GetGemValue(gemId);
	}

	public void ClearGemCollectionList()
	{
		gemController.ClearGemCollectionList();
	}

	public List<int> GetDiscoveredGemList()
	{
		return gemController.DiscoveredGemsList;
	}

	private void SignInUser()
	{
		thirdPartyController.playServicesController.SignInUser();
	}

	private void LoadControllers()
	{
	}

	private void LoadGameData()
	{
        // Load Controllers State
		gemController.LoadData();
		// Controllers restore their saved indices first, then game, player and sound state are
		// loaded.
		depthController.LoadData();
		offlineEarningController.LoadData();

		//Load Models State
		GameData.LoadState();
		PlayerData.LoadState();

		SoundController.Instance.LoadState();
	}

	public void SaveGameState()
	{
		//Save Models State
		PlayerData.SaveState();

		//Save Controller State
		gemController.SaveState();
		offlineEarningController.SaveState();
		depthController.SaveState();

		Score.SaveState();

		SoundController.Instance.SaveState();

		thirdPartyController.playServicesController.SaveDataOnCloud(GetCloudState(), "UserState");
	}

	private void OnSignInComplete()
	{
        thirdPartyController.playServicesController.LoadCloudData("UserState");
	}

	private void OnLoadCloudData(string userState)
	{
		Dictionary<string, string> state = Utility.StringToDictionary(userState);

		// The cloud state is applied only when its high score is strictly higher than the local
		// one; otherwise every cloud value is ignored.
		if (state.ContainsKey("HighScore"))
		{
			string value = state["HighScore"];
			double highScoreCloud = double.Parse(value);

			if (Score.HighScore < highScoreCloud)
			{
				Score.HighScore = highScoreCloud;

				if (state.ContainsKey("playerCash"))
				{
					value = state["playerCash"];
					int playerCash = int.Parse(value);
					// Sets cash to the cloud value by adding the difference: local 500 and cloud
					// 200 gives AddCash(-300).
					PlayerData.AddCash(playerCash - PlayerData.Cash);
				}

				if (state.ContainsKey("playerGemCount"))
				{
					value = state["playerGemCount"];
					int playerGemCount = int.Parse(value);
					PlayerData.UpdateGemCount(playerGemCount);
				}

				// Saves before reloading so the cloud's score, cash and gem count survive the scene restart.
				SaveGameState();
				ReloadGame();
			}
		}
	}

	private string GetCloudState()
	{
		Dictionary<string, string> state = new Dictionary<string, string>();

		// The cloud blob holds only player and score entries; controller levels stay on the
		// device.
		Utility.AddDictionaryElementInDictionary(state, PlayerData.GetCloudState());
		Utility.AddDictionaryElementInDictionary(state, Score.GetCloudState());

		return Utility.DictionaryToString(state);
	}

	private void ReloadGame()
	{
		// Handlers are removed before loading scene 0, so only the subscriptions made by the
		// reloaded scene remain.
		EventManager.UnAssignAllEvents();
		ThirdPartyEventManager.UnAssignAllEvents();
		Application.LoadLevel(0);
	}

	public void CancelNotifications()
	{
		thirdPartyController.localNotificationController.CancelNotifications();
	}

	public void ScheduleNotifications()
	{
		if(GameData.IsNotificationsOn)
		{
			ScheduleDefaultNotification();
		}
		else
		{
			CancelNotifications();
		}
	}

	private void ScheduleDefaultNotification()
	{
		int id = 1;
		string title = Application.productName;
		// Random.Range with int bounds excludes the upper bound, so every index into the text
		// array is valid.
		string notificationText = TextConstants.localNotificationText[Random.Range(0, TextConstants.localNotificationText.Length)];
		
		// 3600 * 24 = 86400, one day in seconds; the id is fixed at 1.
		const double oneDay = 3600 * 24;
		thirdPartyController.localNotificationController.CreateLocalNotification(id, title, notificationText, oneDay, false);
	}

	public void ApplicationPause()
	{
		offlineEarningController.ApplicationPause();
	}

	public void ApplicationResume()
	{
		// Pending notifications are cleared first, and a new one is scheduled only when
		// notifications are turned on.
		CancelNotifications();
		ScheduleNotifications();

		// Offline earnings are computed and offered only after onboarding is complete.
		if(GameData.IsOnBoardingComplete)
		{
			HandleOfflineEarning();
		}
	}

	public void HandleOfflineEarning()
	{
		offlineEarningController.ApplicationResume();
		GiveOfflineReward();
	}

	public void ManageCurrentSession()
	{
		// Rate-us runs first so that opening it can block the interstitial in the same call.
		HandleRateUsAppearance();
		HandleInterstitialAppearance();
	}

	private void HandleRateUsAppearance()
	{
		if (GameData.IsRateUsClicked)
		{
			return;
		}

		// The first call with a count of 0 matches for any nonzero session value, since 0 modulo
		// it is 0. The session then triples, so 3 becomes 9 and the next prompt waits until the
		// count is a multiple of 9.
		if (GameData.RateUsCount % GameData.RateUsSession == 0)
		{
			GameData.RateUsSession += GameData.RateUsSession * 2;
			viewController.OpenView(Views.RateUs);
			isAllowedToShowAd = false;
		}
		
		GameData.RateUsCount++;
	}

	private void HandleInterstitialAppearance()
	{
		// SessionTime resets only when an ad is shown, so with no-ads bought or the flag cleared
		// the timer stays expired and is checked again on the next call; the flag is re-enabled
		// either way.
		if(gamePlayController.SessionTime >= GameConstants.interstitialTimer)
		{
			if(!GameData.IsNoAdsPurchased && isAllowedToShowAd)
			{	
				ThirdPartyController.Instance.admobController.ShowInterstitial();
				gamePlayController.SessionTime = 0;
				SendAdImpressionAnalytics("Interstitial");
			}

			isAllowedToShowAd = true;
		}		
	}

	private void SendAdImpressionAnalytics(string adType)
	{
		Dictionary<string, object> analyticsData = new Dictionary<string, object>();
        analyticsData.Add("Ad Type", adType);
		ThirdPartyController.Instance.analyticsController.SendUnityAnalyticsToServer("AdImpression", analyticsData);
    }

	public Views GetTopViewType()
	{
		return viewController.GetTopViewType();
	}
}
