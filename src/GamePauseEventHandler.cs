/*
 * Button handlers for the pause menu: resume closes the top view, and home returns to the main
 * menu.
 */
using UnityEngine;

public class GamePauseEventHandler : MonoBehaviour 
{
	public void ResumeGame()
	{
		EventManager.DoFireCloseViewEvent();
	}

	public void BackToHome()
	{
		GameController.Instance.ShowMainMenu();
	}
}
