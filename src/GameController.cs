/// <summary>
/// Plain singleton, not a MonoBehaviour, so the game state carries across scenes.
/// </summary>
public class GameController
{
	public delegate void GameStateWillChange(GameState current, GameState next, ref bool preventChange);

	public delegate void GameStateChangedEvent(GameState state, params object[] args);

	private static GameController _instance;

	private GameState _currentGameState = GameState.MENU;

	public static GameController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameController();
			}
			return _instance;
		}
	}

	public event GameStateWillChange OnGameStateWillChange;

	public event GameStateChangedEvent OnGameStateChangedEvent;

	public GameState CurrentGameState
	{
		get
		{
			return _currentGameState;
		}
	}

	/// <summary>
	/// Listeners of OnGameStateWillChange may veto the change; otherwise the state is stored and
	/// OnGameStateChangedEvent is raised.
	/// </summary>
	public void SetGameState(GameState state)
	{
		bool preventChange = false;
		if (OnGameStateWillChange != null)
		{
			OnGameStateWillChange(_currentGameState, state, ref preventChange);
		}
		if (preventChange)
		{
			return;
		}
		_currentGameState = state;
		if (OnGameStateChangedEvent != null)
		{
			OnGameStateChangedEvent(state);
		}
	}
}
