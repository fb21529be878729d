/// <summary>
/// A state of the game that StateManager enters, updates and leaves.
/// </summary>
public interface IGameState
{
	void Initialize(int index);
	void OnEnter();
	void OnExit();
	void Update();
}

/// <summary>
/// The game's states, made by GameManager.Start. A struct, so it is never null.
/// </summary>
public struct GameStates
{
	public IGameState initial;
	public IGameState actionPhase;
	public IGameState pause;
	public IGameState victory;
	public IGameState defeat;
	public IGameState loading;
}
