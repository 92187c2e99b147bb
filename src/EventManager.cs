/*
 * A static event hub: a publisher calls a DoFire… method, and each subscriber's handler runs at
 * once, inside that call, in the order it was added. The events are static, so a subscription
 * outlives the object that made it until it is removed or UnAssignAllEvents clears everything. A
 * handler that throws stops the handlers after it and passes the exception back to the publisher.
 */
using System;

/// <summary>
/// The game's static events. Each one has a DoFire…Event method; firing an event with no
/// subscriber does nothing.
/// </summary>
public static class EventManager
{
	#region Events

	/// <summary>
	/// viewModel is untyped and null by default, so each handler must cast it to whatever the
	/// opened view expects.
	/// </summary>
	public static event Action<Views, object> OnOpenView;
	public static event Action OnCloseView;
	public static event Action OnResumeGame;
	public static event Action OnGameOver;
	public static event Action<RegionsModel> OnRegionChanged;
	public static event Action OnInitialPatchAssigned;
	public static event Action OnInitialPatchOnScreen;
	public static event Action OnGoalReached;
	public static event Action OnRopeAreaReached;
	public static event Action OnBottomReached;
	public static event Action OnDoubleReward;
	public static event Action<double, CurrencyType> OnRewardAnimation;
	public static event Action OnUpdateCash;
	public static event Action OnUpgradeDepth;
	public static event Action OnUpgradeGemBucket;
	public static event Action OnUpgradeOfflineEarnings;
	public static event Action OnShowDepthTutorial;
	public static event Action OnShowGemBucketTutorial;
	public static event Action OnStartGame;
	public static event Action onGemProgressAnimationCompleted;
	public static event Action onGemAnimationClicked;
	public static event Action<WarningType> OnShowWarning;
	public static event Action OnNoPressed;
	public static event Action OnYesPressed;
	public static event Action OnCacheGemView;
	public static event Action OnUpdateSettings;

	#endregion

	#region Views

	public static void DoFireOpenViewEvent(Views view, object viewModel = null)
	{
		// The delegate is read once, so a handler that unsubscribes during the call doesn't stop
		// later handlers from getting this firing.
		OnOpenView?.Invoke(view, viewModel);
	}

	public static void DoFireCloseViewEvent()
	{
		OnCloseView?.Invoke();
	}

	public static void DoFireCacheGemViewEvent()
	{
		OnCacheGemView?.Invoke();
	}

	public static void DoFireUpdateSettingsEvent()
	{
		OnUpdateSettings?.Invoke();
	}

	public static void DoFireNoPressedEvent()
	{
		OnNoPressed?.Invoke();
	}

	public static void DoFireYesPressedEvent()
	{
		OnYesPressed?.Invoke();
	}

	#endregion

	#region GamePlay

	public static void DoFireStartGameEvent()
	{
		OnStartGame?.Invoke();
	}

	public static void DoFireResumeGameEvent()
	{
		OnResumeGame?.Invoke();
	}

	/// <summary>
	/// The model is passed on as given, null included.
	/// </summary>
	public static void DoFireRegionChangedEvent(RegionsModel regionsModel)
	{
		OnRegionChanged?.Invoke(regionsModel);
	}

	public static void DoFireInitialPatchAssignedEvent()
	{
		OnInitialPatchAssigned?.Invoke();
	}

	public static void DoFireInitialPatchOnScreenEvent()
	{
		OnInitialPatchOnScreen?.Invoke();
	}

	public static void DoFireGoalReachedEvent()
	{
		OnGoalReached?.Invoke();
	}

	public static void DoFireRopeAreaReachedEvent()
	{
		OnRopeAreaReached?.Invoke();
	}

	public static void DoFireBottomReachedEvent()
	{
		OnBottomReached?.Invoke();
	}

	#endregion

	#region Reward

	public static void DoFireDoubleRewardEvent()
	{
		OnDoubleReward?.Invoke();
	}

	public static void DoFireRewardAnimationEvent(double quantity, CurrencyType currencyType)
	{
		OnRewardAnimation?.Invoke(quantity, currencyType);
	}

	public static void DoFireUpdateCashEvent()
	{
		OnUpdateCash?.Invoke();
	}

	#endregion

	#region MainMenu

	public static void DoFireUpgradeDepthEvent()
	{
		OnUpgradeDepth?.Invoke();
	}

	public static void DoFireUpgradeGemBucketEvent()
	{
		OnUpgradeGemBucket?.Invoke();
	}

	public static void DoFireUpgradeOfflineEarningEvent()
	{
		OnUpgradeOfflineEarnings?.Invoke();
	}

	public static void DoFireShowDepthTutorialEvent()
	{
		OnShowDepthTutorial?.Invoke();
	}

	public static void DoFireShowGemBucketTutorialEvent()
	{
		OnShowGemBucketTutorial?.Invoke();
	}

	public static void DoFireGemProgressAnimationCompletedEvent()
	{
		onGemProgressAnimationCompleted?.Invoke();
	}

	public static void DoFireGemAnimationClickedEvent()
	{
		onGemAnimationClicked?.Invoke();
	}

	public static void DoFireShowWarningEvent(WarningType warningType)
	{
		OnShowWarning?.Invoke(warningType);
	}

	#endregion

	/// <summary>
	/// Drops every subscriber, so a reloaded scene starts with no handlers.
	/// </summary>
	public static void UnAssignAllEvents()
	{
		// Only code inside the declaring class can assign null; outside code can only add or
		// remove handlers. Handlers added after this call work as usual.
		OnOpenView = null;
		OnCloseView = null;
		OnResumeGame = null;
		OnGameOver = null;
		OnRegionChanged = null;
		OnInitialPatchAssigned = null;
		OnInitialPatchOnScreen = null;
		OnGoalReached = null;
		OnRopeAreaReached = null;
		OnBottomReached = null;
		OnDoubleReward = null;
		OnRewardAnimation = null;
		OnUpdateCash = null;
		OnUpgradeDepth = null;
		OnUpgradeGemBucket = null;
		OnUpgradeOfflineEarnings = null;
		OnShowDepthTutorial = null;
		OnShowGemBucketTutorial = null;
		OnStartGame = null;
		onGemProgressAnimationCompleted = null;
		onGemAnimationClicked = null;
		OnShowWarning = null;
		OnNoPressed = null;
		OnYesPressed = null;
		OnCacheGemView = null;
		OnUpdateSettings = null;
	}
}
