/*
 * Forwards two UI callbacks, tutorial completion and onboarding end, to the GamePlayController
 * singleton.
 */
using UnityEngine;

public class GamePlayEventHandler : MonoBehaviour 
{
	
	public void TutorialComplete()
	{
        Singleton<GamePlayController>.Instance.TutorialCompleted();
	}

    public void CompleteOnBoarding()
    {
        Singleton<GamePlayController>.Instance.EndOnBoarding();
    }
}
