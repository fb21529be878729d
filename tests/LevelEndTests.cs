/*
 * Drives a level from play to its end and checks what follows: victory with medals, saved scores
 * and unlocks, the end-game window past the last level, failure with its crash or time-out text,
 * pause and resume, and leaving for the menus. Win is the shared step. It fakes the time used, the
 * checkpoints passed and the goal trigger, and the tests then read the resulting state, time
 * scale, windows and PlayerInfo. Host gives every test a fresh engine and PlayerPrefs file, so
 * stored progress is seeded through PlayerPrefs followed by Restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelEndTests : Host
{
	/// <summary>Reaches the goal having used the given seconds and passed the given checkpoints.</summary>
	private static void Win(float used, int checkpoints)
	{
		GameManager game = Singleton<GameManager>.Instance;
		// Level indices are 1-based, hence the minus one. For example, Win(50, 3) on level 1
		// leaves LEVEL_TIMES[0] − 50 seconds on the clock.
		game.SetCurrentTime(Constants.LEVEL_TIMES[game.currentLevelIndex - 1] - used);
		Vehicle vehicle = Find<Vehicle>();
		for(int i = 0; i < checkpoints; i++)
		{
			vehicle.PassCheckPoint();
		}
		// The goal's trigger message is sent by hand with the vehicle's box collider as its
		// argument. The frame after it lets the state change and the window opening take effect.
		Find<GoalArea>().gameObject.SendMessage("OnTriggerEnter", vehicle.GetComponent<BoxCollider>());
		Engine.Frame(0.02f);
	}

	[Fact]
	public void VictoryAwardsGoldUnlocksAndNextLevelLoadsIt()
	{
		GameManager game = Play(1);
		Win(50, 3);
		Assert.Same(game.gameStates.victory, State());
		Assert.Equal(0, Time.timeScale);
		// Ending the level stops time and locks both the rotation and the position of the
		// vehicle's body.
		Assert.Equal(RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePosition, Find<Vehicle>().rigidbody.constraints);
		WindowVictory window = Find<WindowVictory>();
		Assert.Equal("UIROOT", window.transform.parent.name);
		Assert.True(window.medal03.activeSelf);
		Assert.Equal(3, PlayerInfo.levelScore[0]);
		Assert.Equal(2, PlayerInfo.currentUnlockedLevel);

		// The Next button is made under the victory window, where such a button would sit.
		Click(Add<ButtonNextLevel>("Next", window.gameObject));
		Engine.Run(3.1f);
		Assert.Equal(2, game.currentLevelIndex);
		Assert.Same(game.gameStates.actionPhase, State());
		Assert.Null(Find<WindowVictory>());
	}

	/// <summary>
	/// The cases pin the boundaries: 59 s with three checkpoints earns 3 but 60 s earns only 2, and
	/// fewer checkpoints cap the medal at 2 or 1 whatever the time.
	/// </summary>
	[Theory]
	[InlineData(59, 3, 3)]
	[InlineData(60, 3, 2)]
	[InlineData(10, 2, 2)]
	[InlineData(90, 3, 1)]
	[InlineData(10, 1, 1)]
	public void MedalFollowsTimeUsedAndCheckpoints(float used, int checkpoints, int medal)
	{
		Play(1);
		Win(used, checkpoints);
		Assert.Equal(medal, PlayerInfo.levelScore[0]);
		WindowVictory window = Find<WindowVictory>();
		// Medal sprites stack: the first always shows, the second from two medals and the third
		// from three. For example, medal 2 expects {true, true, false}.
		Assert.Equal(new[] { true, medal > 1, medal > 2 }, new[] { window.medal01, window.medal02, window.medal03 }.Select(m => m.activeSelf));
	}

	[Fact]
	public void AScoreIsNeverLoweredAndTheRateMePopUpOpensOnceAtLevelThree()
	{
		// Key levelScore2 holds the score of level 3, read back as PlayerInfo.levelScore[2].
		// Restart makes the game pick up the seeded values.
		PlayerPrefs.SetInt("levelScore2", 3);
		PlayerPrefs.SetInt("currentUnlockedLevel", 5);
		PlayerPrefs.Save();
		Restart();
		GameManager game = Play(3);
		Win(100, 0);
		// The poor result, 100 s used with no checkpoints, must not overwrite the stored 3 or
		// lower the unlocked level from 5.
		Assert.Equal(3, PlayerInfo.levelScore[2]);
		Assert.Equal(5, PlayerInfo.currentUnlockedLevel);
		Assert.NotNull(Find<PopUpRateMe>());

		// The second run shares the prefs file, so whatever recorded the first pop-up keeps it
		// from opening again.
		Restart();
		Play(3);
		Win(100, 0);
		Assert.Null(Find<PopUpRateMe>());
	}

	[Fact]
	public void PastLevelTwentyTheEndGameWindowOpensAndNextLevelGoesToTheMenu()
	{
		GameManager game = Play(20);
		Win(10, 3);
		// Winning the last level advances the index to 21, one past the level scenes Host
		// registers.
		Assert.Equal(21, game.currentLevelIndex);
		Click(Add<ButtonNextLevel>("Next"));
		Engine.Run(3.2f);
		Assert.Equal("LevelSelection", Application.loadedLevelName);
		Assert.Same(game.gameStates.initial, State());

		// Re-entering the victory state with index 21 must open WindowEndGame in place of the
		// victory window.
		game.currentLevelIndex = 21;
		game.stateManager.PushState(game.gameStates.victory);
		Assert.Null(Find<WindowVictory>());
		Assert.Equal("WindowEndGame(Clone)", Find<Window>().name);
	}

	[Fact]
	public void FailureShowsCrashOrTimeOutAndRetryReloadsTheLevel()
	{
		GameManager game = Play(1);
		// With 30 seconds left the defeat reads as a crash; with zero time left it reads as a
		// time-out.
		game.SetCurrentTime(30);
		game.stateManager.PushState(game.gameStates.defeat);
		Engine.Frame(0.02f);
		WindowFailure window = Find<WindowFailure>();
		Assert.True(window.textCrash.activeSelf);
		Assert.False(window.textTimeOut.activeSelf);
		Assert.Equal(0, Time.timeScale);

		Click(Add<ButtonRetry>("Retry", window.gameObject));
		// Retry restores the time scale at once, before any further frame runs.
		Assert.Equal(1, Time.timeScale);
		Engine.Run(3.1f);
		Assert.Same(game.gameStates.actionPhase, State());
		Assert.Null(Find<WindowFailure>());

		game.SetCurrentTime(0);
		game.stateManager.PushState(game.gameStates.defeat);
		Engine.Frame(0.02f);
		Assert.True(Find<WindowFailure>().textTimeOut.activeSelf);
		Assert.False(Find<WindowFailure>().textCrash.activeSelf);
	}

	[Fact]
	public void PauseFreezesAndResumePopsBack()
	{
		GameManager game = Play(1);
		SoundManager.Instance.PlayLoopedSound("sfx_takeOffLoop");
		ButtonPause pause = Add<ButtonPause>("Pause");
		pause.pauseWindow = Prefab<WindowPause>("WindowPause").gameObject;
		Add<ButtonResume>("Resume", pause.pauseWindow).parentWindow = pause.pauseWindow;
		Click(pause);
		Assert.Equal(0, Time.timeScale);
		Assert.Same(game.gameStates.pause, State());
		Assert.Equal("UIROOT", Find<WindowPause>().transform.parent.name);
		// The looped sound started above sits on the camera, and pausing leaves the camera with no
		// AudioSource.
		Assert.Null(Camera.main.GetComponent<AudioSource>());

		Click(Find<ButtonResume>());
		Assert.Equal(1, Time.timeScale);
		Assert.Same(game.gameStates.actionPhase, State());
		Assert.Null(Find<WindowPause>());
	}

	[Fact]
	public void BackToMenuSkipsTheAdAndBackToMainMenuOpensIt()
	{
		GameManager game = Play(1);
		int adsShown = AdMobAndroid.interstitialsShown;
		game.stateManager.PushState(game.gameStates.pause);
		Click(Add<ButtonBackToMenu>("Back"));
		// Leaving from pause restores normal time and passes through the loading state before the
		// scene changes.
		Assert.Equal(1, Time.timeScale);
		Assert.Same(game.gameStates.loading, State());
		Engine.Run(3.2f);
		Assert.Equal("LevelSelection", Application.loadedLevelName);
		Assert.Same(game.gameStates.initial, State());
		// The ad count is unchanged and the skip flag ends cleared, so this return to the menu
		// showed no interstitial.
		Assert.Equal(adsShown, AdMobAndroid.interstitialsShown);
		Assert.False(game.skipNextAd);

		Click(Add<ButtonBackToMainMenu>("Main"));
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal("UIROOT", Find<WindowMainMenu>().transform.parent.name);
		Assert.Equal("bgm_main", Music().clip.name);
	}
}
