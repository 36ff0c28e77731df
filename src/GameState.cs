/// <summary>
/// The game's phase; PlayerCtrl drives, drains power and ends runs only in GameRun.
/// </summary>
public enum GameState
{
	GameReady,
	GameRun,
	GameFail
}
