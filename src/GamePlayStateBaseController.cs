/// <summary>
/// Base of the game-play state controllers.
/// </summary>
public class GamePlayStateBaseController
{
}
