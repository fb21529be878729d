/*
 * Checks start-up and state switching. Loading shows with its tag until about three seconds, then
 * the main menu appears under UIROOT with bgm_main playing. The play counter and the music switch
 * are read from PlayerPrefs. A hand-made state records the enter and exit calls that StateManager
 * makes on push, pop and set.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BootTests : Host
{
	[Fact]
	public void BootShowsLoadingThenTheMainMenu()
	{
		GameManager game = Boot(2.9f);
		Assert.Equal("YOUR_ADMOB_PUBLISHER_ID", AdMobAndroid.publisherId);
		Assert.Equal(1, PlayerInfo.currentPlay);
		Assert.NotNull(GameObject.FindGameObjectWithTag("LOADING"));
		Assert.Same(game.gameStates.loading, game.stateManager.GetCurrentState());
		Assert.Null(Find<WindowMainMenu>());

		Engine.Run(0.2f);
		Assert.Null(GameObject.FindGameObjectWithTag("LOADING"));
		Assert.Equal("UIROOT", Find<WindowMainMenu>().transform.parent.name);
		Assert.Equal("bgm_main", Music().clip.name);
		Assert.True(Music().isPlaying);
		Assert.Same(game.gameStates.initial, game.stateManager.GetCurrentState());
	}

	[Fact]
	public void EachStartMovesThePlayOnAndFollowsTheSavedSwitches()
	{
		PlayerPrefs.SetInt("currentPlay", 3);
		PlayerPrefs.SetInt("musicOn", 0);
		PlayerPrefs.Save();
		Restart();
		GameManager game = Boot();
		// The saved count of 3 becomes 4 at boot, and musicOn 0 mutes the music while sound stays
		// at 1.
		Assert.Equal(4, PlayerInfo.currentPlay);
		Assert.Equal(0, game.musicVolume);
		Assert.Equal(1, game.soundVolume);
		Assert.Equal(0, Music().volume);

		Restart();
		Boot(0.1f);
		Assert.Equal(1, PlayerInfo.currentPlay);
	}

	/// <summary>
	/// Records OnEnter and OnExit in order so the state test can compare the sequences.
	/// </summary>
	private class Recorder : IGameState
	{
		public readonly List<string> calls = new List<string>();

		public void Initialize(int index)
		{
		}

		public void OnEnter()
		{
			calls.Add("enter");
		}

		public void OnExit()
		{
			calls.Add("exit");
		}

		public void Update()
		{
		}
	}

	[Fact]
	public void StatesAreEnteredAndLeftAsTheyArePushedPoppedAndSet()
	{
		StateManager states = new StateManager();
		Recorder a = new Recorder(), b = new Recorder(), c = new Recorder();
		states.PushState(a);
		states.PushState(b);
		Assert.Equal(new[] { "enter", "exit" }, a.calls);
		// PopState returns the state that becomes current: popping b off a then b gives a, which
		// is entered again.
		Assert.Same(a, states.PopState());
		Assert.Equal(new[] { "enter", "exit" }, b.calls);
		Assert.Equal(new[] { "enter", "exit", "enter" }, a.calls);

		states.PushState(b);
		states.SetState(c);
		Assert.Same(c, states.GetCurrentState());
		Assert.Equal(new[] { c }, states.GetStateStack());
		Assert.Equal("exit", a.calls[a.calls.Count - 1]);
		Assert.Equal("exit", b.calls[b.calls.Count - 1]);
		Assert.Equal(new[] { "enter" }, c.calls);
		// SetState left only c on the stack, so popping it returns null, since no state remains
		// beneath.
		Assert.Null(states.PopState());
	}
}
