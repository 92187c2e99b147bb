/*
 * Holds the pause panel's heading and button labels for GamePauseViewController to fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePauseRefs : MonoBehaviour 
{
	public Text header;
	public Text resumeText;
	public Text homeText;
}
