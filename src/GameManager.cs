/*
 * Holds the game-wide state and drives scene flow: it loads saved player settings, builds the game
 * states and runs coroutines that switch scenes behind a loading screen. A level or menu load
 * pushes Loading, loads the Loading scene, then adds the target scene. It removes the LOADING
 * object only once that scene is loaded and at least MIN_LOADING_TIME seconds have passed. Every
 * frame the current state's Update runs. It also fetches banner data from a JSON feed and
 * downloads up to four banner images for GetAdURL and GetBannerTexture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SimpleJSON;

/// <summary>
/// Groups the window, effect and pop-up prefabs assigned in the inspector, so other code reaches
/// them through GameManager.prefabs.
/// </summary>
[System.Serializable]
public class Prefabs
{
    public GameObject windowMainMenu;
    public GameObject windowLevelSelection;
    public GameObject windowVehicleSelection;
    public GameObject windowVictory;
    public GameObject windowFailure;
    public GameObject windowEndGame;
	
	public GameObject fxCrash;
	public GameObject fxGoal;
	public GameObject fxPipeSmoke;
	public GameObject fxTrail;
	public GameObject fxSplash;
	
	public GameObject popUpRateMe;

}

public class GameManager : Singleton<GameManager>
{
    /// <summary>
    /// Minimum number of seconds the loading screen stays up, even when the scene finishes loading
    /// sooner.
    /// </summary>
    protected const float MIN_LOADING_TIME = 3.0f;
	
	#region BANNER_VARS
	private const string adCode = "-abcd";
	private const string url = "http://banners.example/ad/16.json";
	
	protected int currentColorIndex = 1;
	
	#endregion
	
	#region PUBLIC_VARS
	public Prefabs prefabs;

    public int currentLevelIndex;
    public int currentVehicleIndex;
	
	public bool skipNextAd = false;
	#endregion
	
	#region PROTECTED_VARS
    protected int currentCameraIndex;
	
    public int currentGear;
    public float acumWheelRotation;
    public bool accelerating;

    protected float currentTime;
	#endregion
	
	#region PUBLIC_VARS
    public float soundVolume = 1.0f;
    public float musicVolume = 1.0f;
    
	public StateManager stateManager;
    public GameStates	gameStates;
	#endregion
	
	#region PROTECTED_VARS
	/// <summary>
	/// Five banner slots, indexed by the digit found in a slot id. Entries stay empty until
	/// FetchBannerData fills them.
	/// </summary>
	protected string[] bannerURL = {string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
	protected string[] bannerImageURL = {string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
	protected Texture[] bannerTextures = new Texture[5];
	#endregion
	
	#region UNITY_METHODS
	
	public virtual void Start()
	{
		PlayerInfo.Init();
		
		// Counts launches in a cycle of 1 to 4, so after 4 comes 1. FetchBannerData uses it to
		// pick which banner slots apply on this run.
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
		
		if(PlayerInfo.musicOn)
		{
			musicVolume = 1.0f;
		}
		else
		{
			musicVolume = 0.0f;
		}
		
		// Starts on the highest level the player has unlocked.
		currentLevelIndex = PlayerInfo.currentUnlockedLevel;
		
		
		this.stateManager = new StateManager();

        gameStates.initial = new Initial();
        gameStates.actionPhase = new ActionPhase();
        gameStates.pause = new Pause();
        gameStates.victory = new Victory();
        gameStates.defeat = new Defeat();
        gameStates.loading = new Loading();
		
        // The state must be set here because Update calls the current state's Update every frame
        // without a null check.
        this.stateManager.SetState(this.gameStates.initial);
		
		AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");
		StartCoroutine(FetchBannerData());
		
		StartCoroutine(this.InitialLoading());
	}
	
	private void Update()
	{
		this.stateManager.GetCurrentState().Update();
	}
	
	private IEnumerator InitialLoading()
	{
		// Pushing Loading stops the music and may show an interstitial ad. The pop at the end
		// re-enters Initial, which was set in Start.
		this.stateManager.PushState(this.gameStates.loading);
		Application.LoadLevel("Loading");
        yield return null;
		
		// The menu scene is added on top of the Loading scene, so the loading screen stays visible
		// until its LOADING object is destroyed below.
		AsyncOperation op = Application.LoadLevelAdditiveAsync("MainMenu");
        float loadingTime = 0.0f;

        // Runs at least one frame and exits only when the scene is loaded and the minimum time has
        // passed. For example, a load finishing at 1.2 s still waits until 3 s.
        do {
            loadingTime += Time.deltaTime;
            yield return null;
        } while(!op.isDone || loadingTime < MIN_LOADING_TIME);
        
        DestroyImmediate(GameObject.FindGameObjectWithTag("LOADING"));
        SoundManager.Instance.PlayMusic("bgm_main");
        
        // Created after the scene is in place, since Window.Awake parents it under the UIROOT
        // object.
        Instantiate(this.prefabs.windowMainMenu);
        this.stateManager.PopState();

	}
	#endregion
	
	#region PUBLIC_METHODS
	public void LoadLevel(int levelIndex)
	{	
		Singleton<GameManager>.Instance.currentLevelIndex = levelIndex;
		
		StartCoroutine(LoadLevelRoutine());
	}
	
	/// <summary>
	/// Resets the vehicle's drive values so nothing carries over from the previous run.
	/// </summary>
	private IEnumerator LoadLevelRoutine()
	{
		currentGear= 0;
		accelerating= false;
		acumWheelRotation= 0.0f;
		
		
		this.stateManager.PushState(this.gameStates.loading);
		Application.LoadLevel("Loading");
        yield return null;

		// Scene names are zero-padded to three digits: level 7 loads Level007.
		AsyncOperation op = Application.LoadLevelAdditiveAsync("Level" + Singleton<GameManager>.Instance.currentLevelIndex.ToString("000"));
        float loadingTime = 0.0f;

        do {
            loadingTime += Time.deltaTime;
            yield return null;
        } while(!op.isDone || loadingTime < MIN_LOADING_TIME);        
        
        DestroyImmediate(GameObject.FindGameObjectWithTag("LOADING"));
        // Pushing ActionPhase exits Loading, which clears skipNextAd, and sets the time scale to
        // 1.
        this.stateManager.PushState(this.gameStates.actionPhase);
		
		// Clears NGUI's current touch before play begins.
		UICamera.currentTouch = null;
	}
	
	public void BackToMenu()
	{
		StartCoroutine(BackToMenuRoutine());
	}
	/// <summary>
	/// Unlike a level load, this waits a fixed MIN_LOADING_TIME and then loads LevelSelection as a
	/// full scene, not additively.
	/// </summary>
	private IEnumerator BackToMenuRoutine()
	{
        this.stateManager.PushState(this.gameStates.loading);
		Application.LoadLevel("Loading");
        yield return null;

        float loadingTime = 0.0f;

        do {
            loadingTime += Time.deltaTime;
            yield return null;
        } while(loadingTime < MIN_LOADING_TIME);    
        
        Application.LoadLevel("LevelSelection");
        yield return null;
        
        DestroyImmediate(GameObject.FindGameObjectWithTag("LOADING"));
        // SetState empties the whole stack, discarding Loading and any gameplay states beneath it.
        this.stateManager.SetState(this.gameStates.initial);
	}
	
	public void BackToMainMenu()
	{
		StartCoroutine(BackToMainMenuRoutine());
	}
	
	/// <summary>
	/// Shows no loading screen and does not push Loading. MainMenu replaces the current scene, the
	/// state stack is reset, and the menu window and music are created again.
	/// </summary>
	private IEnumerator BackToMainMenuRoutine()
	{
		Application.LoadLevel("MainMenu");
		yield return null;
		this.stateManager.SetState(this.gameStates.initial);
		Instantiate(this.prefabs.windowMainMenu);
		SoundManager.Instance.PlayMusic ("bgm_main");	
	}
	
	/// <summary>
	/// Raises the saved unlock mark only when the new index passes it, so replaying an earlier
	/// level never lowers it.
	/// </summary>
	public void IncrementLevel()
	{
		currentLevelIndex++;
		
		if(currentLevelIndex > PlayerInfo.currentUnlockedLevel)
		{
			PlayerInfo.currentUnlockedLevel = currentLevelIndex;
			PlayerInfo.SaveValues();
		}
	}
	
	
	/// <summary>
	/// Keeps the feed slots whose id ends in the adCode character chosen by currentPlay. The
	/// second-to-last character of such an id, a digit, names the banner slot. A network error ends
	/// the routine with no banners set.
	/// </summary>
	private IEnumerator FetchBannerData()
	{
		WWW wwwJSON = new WWW (url);
		yield return wwwJSON;
		if(wwwJSON.error != null)
		{
			wwwJSON.Dispose();
			yield break;
		}
		
		var rootNode = JSON.Parse(wwwJSON.text);
		foreach(JSONNode node in rootNode["slots"].AsArray)
        {
    		string slotid = node["slotid"];
			// Ids shorter than two characters cannot hold both the digit and the final character.
			if(slotid == null || slotid.Length < 2)
			{
				continue;
			}
			if(slotid[slotid.Length-1] == adCode[PlayerInfo.currentPlay])
			{
				char idChar = slotid[slotid.Length-2];
				if(idChar < '0' || idChar > '9')
				{
					continue;
				}
				// A single digit from 0 to 9; digits 5 to 9 fall outside the five slots and are
				// skipped.
				int bannerID = int.Parse(idChar+"");
				if(bannerID >= bannerURL.Length || bannerID >= bannerImageURL.Length)
				{
					continue;
				}

				string adURL = node["adurl"];
				string imageURL = node["imgurl"];
				if(adURL == null || imageURL == null)
				{
					continue;
				}

				bannerURL[bannerID] = adURL;
				// The query string is cut off the image URL before it is stored.
				int queryIndex = imageURL.IndexOf("?");
				bannerImageURL[bannerID] = queryIndex >= 0 ? imageURL.Substring(0,queryIndex) : imageURL;
			}
        }
		wwwJSON.Dispose();
		
		// Fetches images one at a time for slots 1 to 4 that received a URL. A failed download
		// leaves that slot's texture null.
		for(int i = 1; i < 5; i++)
		{
			if(bannerImageURL[i] == string.Empty)
			{
				continue;
			}
			WWW www1 = new WWW (bannerImageURL[i]);
			yield return www1;
			bannerTextures[i] = www1.error == null ? www1.texture : null;
			www1.Dispose();
		}
	}
		
	
	/// <summary>
	/// Valid indexes are 0 to 4. A slot the feed did not fill returns an empty string.
	/// </summary>
	public string GetAdURL(int bannerIndex)
	{
		return bannerURL[bannerIndex];
	}
	
	
	
	public Texture GetBannerTexture(int bannerIndex)
	{
		return bannerTextures[bannerIndex];
	}
	
	
	
	public int GetCurrentCameraIndex()
    {
        return currentCameraIndex;
    }
	
    public void SetCurrentCameraIndex(int index)
    {
        currentCameraIndex = index;
    }
	
	public int GetVehicleCurrentColor()
	{
		return currentColorIndex;
	}	
	
	public void SetVehicleCurrentColor(int colorIndex)
	{
		currentColorIndex = colorIndex;
	}
	
    public float GetCurrentTime()
    {
        return currentTime;
    }
	
    public void SetCurrentTime(float newTime)
    {
        currentTime = newTime;
    }
	
    #endregion
}
