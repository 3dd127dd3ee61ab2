/*
 * Base flow for a minigame. START hands over to the countdown, and the countdown's callback moves
 * the game to PLAY. Pausing, resuming, retrying and game over move between states, while
 * subclasses supply per-frame play and items. Game over costs a life and saves, then flashes
 * before the menu shows the game-over screen.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public enum GameState
	{
		START,
		COUNT,
		PLAY,
		PAUSED,
		GAMEOVER
	}

	public GameMenu _gameMenu;
	public GameCountdown _gameCountdown;
	public GameFlash _gameFlash;

	protected int _taps;

	protected GameState _gameState;

	protected virtual void Awake()
	{
		_gameState = GameState.START;
	}

	private void OnApplicationPause(bool pauseStatus)
	{
	  // Sending the app to the background opens the pause menu unless the game is already paused
	  // or over.
	  if(pauseStatus && _gameState != GameState.PAUSED && _gameState != GameState.GAMEOVER)
	  {
	  	_gameMenu.OnPauseButtonPressed();
	  }
	}

	private void Update()
	{
		switch(_gameState)
		{
			case GameState.START:
			UpdateStart();
			break;
			case GameState.PLAY:
			UpdatePlay();
			break;
		}
	}

	private void UpdateStart()
	{
		StartCount();
	}

	protected void StartCount()
	{
		_gameState = GameState.COUNT;

		_gameCountdown.StartCountdown();
	}

	protected virtual void UpdateCount()
	{

	}

	public void OnCountdownFinished()
	{
		_gameState = GameState.PLAY;
	}

	protected virtual void UpdatePlay()
	{

	}

	public void Pause()
	{
		_gameCountdown.StopCountdown();

		_gameState = GameState.PAUSED;
	}

	public virtual void Resume()
	{
		StartCount();
	}

	protected virtual void GameOver()
	{
		_gameState = GameState.GAMEOVER;

		// Lives stop at 0, and Save runs after the change so the new count is stored.
		Game._saveManager._livesAmount = Mathf.Max(Game._saveManager._livesAmount - 1, 0);
		_gameMenu.UpdateItem3(Game._saveManager._livesAmount);
		Game._socialManager.UpdateAchievements(_taps);

		Game._saveManager.Save();

		_gameFlash.ShowFlash();
	}

	public void OnFlashFinished()
	{
		_gameMenu.ShowGameOver();
	}

	public virtual void Retry()
	{
		StartCount();
	}

	public virtual void UseItem1()
	{

	}

	public virtual void UseItem2()
	{
		
	}
}
