/*
 * Pause menu controller: opening delegates to its view controller, and closing fires the
 * resume-game event before the view slides out.
 */
using UnityEngine;

public class GamePauseController : BaseController 
{
	private GamePauseViewController gamePauseViewController;

	private int coins;
	private int candies;

	public GamePauseController()
	{
		gamePauseViewController = new GamePauseViewController();
	}

	public void Open(GameObject obj, object viewModel = null)
	{
		// Any viewModel passed in is dropped; the view always receives null.
		gamePauseViewController.Open(obj, null);
	}

	public void Close()
	{
		EventManager.DoFireResumeGameEvent();
		gamePauseViewController.Close();
	}
}
