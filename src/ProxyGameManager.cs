/*
 * A GameManager variant that loads player settings in Awake and starts the state stack straight in
 * gameplay, with ActionPhase pushed over Initial. It skips the base class's scene loading, ad
 * setup and banner fetch. Its Start override repeats the volume setup and does not call the base
 * Start.
 */
using UnityEngine;

public class ProxyGameManager : GameManager
{
	#region UNITY_METHODS
	void Awake()
	{
		PlayerInfo.Init();
		PlayerInfo.currentPlay++;
		if(PlayerInfo.currentPlay > 4)
		{
			PlayerInfo.currentPlay = 1;
		}
		PlayerInfo.SaveValues();
		
		
		if(PlayerInfo.soundOn)
		{
			NGUITools.soundVolume = 1.0f;
			soundVolume = 1.0f;
		}
		else
		{
			NGUITools.soundVolume = 0.0f;
			soundVolume = 0.0f;
		}
		this.stateManager = new StateManager();

        gameStates.initial = new Initial();
        gameStates.actionPhase = new ActionPhase();
        gameStates.pause = new Pause();
        gameStates.victory = new Victory();
        gameStates.defeat = new Defeat();
        gameStates.loading = new Loading();
		
        this.stateManager.SetState(this.gameStates.initial);
		this.stateManager.PushState(this.gameStates.actionPhase);
	}
	
	public override void Start()
	{
		PlayerInfo.Init();
		
		if(PlayerInfo.soundOn)
		{
			NGUITools.soundVolume = 1.0f;
			soundVolume = 1.0f;
		}
		else
		{
			NGUITools.soundVolume = 0.0f;
			soundVolume = 0.0f;
		}
		
		if(PlayerInfo.musicOn)
		{
			musicVolume = 1.0f;
		}
		else
		{
			musicVolume = 0.0f;
		}
		
	}
	
	#endregion
}
