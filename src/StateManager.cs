/*
 * Defines the game's states and the stack that runs them. StateManager keeps a stack whose top is
 * the current state. PushState exits the current state and enters the new one, and PopState exits
 * the top and re-enters the one beneath. SetState exits the current state and replaces the whole
 * stack with one state. The states mostly set Time.timeScale and trigger windows, sounds and ads
 * on entry and exit; GameManager calls the current state's Update each frame.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionPhase : IGameState
{
	public void Initialize(int index)
	{
		
	}
	public void OnEnter()
	{
		Time.timeScale = 1.0f;
	}
	public void OnExit()
	{
		
	}
	public void Update()
	{
		
	}
}
public class Defeat : IGameState
{
	public void Initialize(int index)
	{
		
	}
	public void OnEnter()
	{
		// Freezes game time and shows the failure window, stops the engine loop and plays the
		// defeat track as a one-shot at music volume.
		Time.timeScale = 0.0f;
		GameObject.Instantiate(Singleton<GameManager>.Instance.prefabs.windowFailure);
		
		SoundManager.Instance.StopLoopedSound("sfx_takeOffLoop");
		
		SoundManager.Instance.PlaySound("bgm_levelLost", null, Singleton<GameManager>.Instance.musicVolume);
	
	}
	public void OnExit()
	{
		Time.timeScale = 1.0f;
	}
	public void Update()
	{
		
	}
}
public class Initial : IGameState
{
	public void Initialize(int index)
	{
		
	}
	public void OnEnter()
	{
		
	}
	public void OnExit()
	{
		
	}
	public void Update()
	{
		
	}
}
public class Loading : IGameState
{
	/// <summary>
	/// Whether an interstitial was shown during this loading pass; Update keeps checking until one
	/// is ready.
	/// </summary>
	private bool interstitialDisplayed;
	public void Initialize(int index)
	{
		
	}
	public void OnEnter()
	{
		SoundManager.Instance.StopMusic();
		// skipNextAd suppresses the ad for one load only, because OnExit clears it.
		if(!Singleton<GameManager>.Instance.skipNextAd)
		{	
			interstitialDisplayed =false;
			AdMobAndroid.requestInterstital("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
			
			if(AdMobAndroid.isInterstitalReady())
			{
				AdMobAndroid.displayInterstital ();
				interstitialDisplayed =true;
			}
		}
	}
	public void OnExit()
	{
		Singleton<GameManager>.Instance.skipNextAd = false;
	}
	public void Update()
	{
		if(!Singleton<GameManager>.Instance.skipNextAd 
			&& !interstitialDisplayed 
			&& AdMobAndroid.isInterstitalReady())
		{
			AdMobAndroid.displayInterstital ();
			interstitialDisplayed =true;
		}
	}
}
public class Pause : IGameState
{
	public void Initialize(int index)
	{
		
	}
	public void OnEnter()
	{
		
		SoundManager.Instance.StopLoopedSound("sfx_takeOffLoop");
		
		// Pause stops the engine loop, and OnExit starts that loop again.
		Time.timeScale = 0.0f;
	}
	public void OnExit()
	{
		SoundManager.Instance.PlayLoopedSound("sfx_takeOffLoop");
		Time.timeScale = 1.0f;
	}
	public void Update()
	{
		
	}
}
public class Victory : IGameState
{
	public void Initialize(int index)
	{
		
	}
	public void OnEnter()
	{
		Time.timeScale = 0.0f;
		
		GameObject windowVictory;
		// Levels past 20 show the end-game window instead of the normal victory window.
		if(Singleton<GameManager>.Instance.currentLevelIndex <= 20)
		{
			windowVictory = GameObject.Instantiate(Singleton<GameManager>.Instance.prefabs.windowVictory) as GameObject;
		}
		else
		{
			windowVictory = GameObject.Instantiate(Singleton<GameManager>.Instance.prefabs.windowEndGame) as GameObject;
		}
		
		SoundManager.Instance.StopLoopedSound("sfx_takeOffLoop");
		
		
		
		// The cheering source is added to the victory window, so it goes when that window is
		// destroyed.
		SoundManager.Instance.PlaySound("sfx_cheering", windowVictory);
		
	}
	public void OnExit()
	{
		Time.timeScale = 1.0f;
	}
	public void Update()
	{
		
	}
}
#region STATE_MANAGER

public class StateManager
{
	private IGameState currentState;
	private Stack<IGameState> stateStack = new Stack<IGameState>();
	
	public StateManager()
	{
		
	}
	
	public void PushState(IGameState newState)
	{
		if(this.currentState != null) { this.currentState.OnExit(); }
		
		this.stateStack.Push(newState);
		this.currentState = newState;
		
		this.currentState.OnEnter();
	}
	
	/// <summary>
	/// Needs a non-empty stack, because it calls OnExit on currentState. Returns the new current
	/// state, or null when the stack becomes empty.
	/// </summary>
	public IGameState PopState()
	{
		this.currentState.OnExit();
		this.stateStack.Pop();

        if(stateStack.Count <= 0)
        {
            Debug.Log("popping state:  " + this.currentState.ToString());
        }
        
		this.currentState = this.stateStack.Count > 0 ? this.stateStack.Peek() : null;
		if(this.currentState != null) { this.currentState.OnEnter(); }
		
		return this.currentState;
	}
	
	/// <summary>
	/// Example: with Initial, Loading and ActionPhase stacked, SetState(Initial) exits only
	/// ActionPhase, empties the stack and enters Initial.
	/// </summary>
	public void SetState(IGameState newState)
	{
		if(this.currentState != null) { this.currentState.OnExit(); }
		
		while(this.stateStack.Count > 0)
		{
			this.stateStack.Pop();
		}
		
		this.currentState = newState;
		this.stateStack.Push(this.currentState);
		
		this.currentState.OnEnter();
	}
	
	public IGameState GetCurrentState()
	{
		return this.currentState;
	}
	
	public Stack<IGameState> GetStateStack()
	{
		return this.stateStack;
	}
}
#endregion
