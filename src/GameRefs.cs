/*
 * Scene-wide singleton exposing references to paths, views, gameplay, sound, movement, loading and
 * the fade image.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameRefs : Singleton<GameRefs>
{
	public PathRefs pathRefs;
	public ViewRefs viewRefs;
	public GamePlayRefs gamePlayRefs;
	public SoundRefs soundRefs;
	public PlayerMovementRefs playerMovementRefs;
	public LoadingRefs loadingRefs;
	public Image fadeImage;
}
