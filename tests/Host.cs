using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Does the host's part for each test: a new start with its own PlayerPrefs file, the prefabs and
/// the scenes (what Loading, MainMenu, LevelSelection and each level hold).
/// </summary>
public abstract class Host : IDisposable
{
	protected readonly Prefabs prefabs = new Prefabs();
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

	protected Host()
	{
		Restart();
		PlayerPrefs.path = prefsFile;
		AdMobAndroid.interstitialReady = false;
		AdMobAndroid.interstitialsShown = 0;
		AdMobAndroid.banner = null;
		NGUITools.soundVolume = 1.0f;
	}

	public void Dispose()
	{
		Engine.Reset();
		File.Delete(prefsFile);
	}

	/// <summary>As the game would start again: nothing of the last run stays but the PlayerPrefs file.</summary>
	protected void Restart()
	{
		Engine.Reset();
		prefabs.windowMainMenu = Prefab<WindowMainMenu>("WindowMainMenu").gameObject;
		WindowLevelSelection levelSelection = Prefab<WindowLevelSelection>("WindowLevelSelection");
		levelSelection.gameObject.AddComponent<Window>();
		levelSelection.medalCount = Add<UILabel>("medals", levelSelection.gameObject);
		prefabs.windowLevelSelection = levelSelection.gameObject;
		prefabs.windowVehicleSelection = Prefab<WindowVehicleSelection>("WindowVehicleSelection").gameObject;
		WindowVictory victory = Prefab<WindowVictory>("WindowVictory");
		victory.medal01 = Add<Transform>("medal01", victory.gameObject).gameObject;
		victory.medal02 = Add<Transform>("medal02", victory.gameObject).gameObject;
		victory.medal03 = Add<Transform>("medal03", victory.gameObject).gameObject;
		prefabs.windowVictory = victory.gameObject;
		WindowFailure failure = Prefab<WindowFailure>("WindowFailure");
		failure.textCrash = Add<Transform>("textCrash", failure.gameObject).gameObject;
		failure.textTimeOut = Add<Transform>("textTimeOut", failure.gameObject).gameObject;
		prefabs.windowFailure = failure.gameObject;
		prefabs.windowEndGame = Prefab<Window>("WindowEndGame").gameObject;
		prefabs.popUpRateMe = Prefab<PopUpRateMe>("PopUpRateMe").gameObject;
		prefabs.fxCrash = Prefab<ParticleSystem>("fxCrash").gameObject;
		prefabs.fxSplash = Prefab<ParticleSystem>("fxSplash").gameObject;

		Engine.scenes["Loading"] = () => new GameObject("LOADING") { tag = "LOADING" };
		Engine.scenes["MainMenu"] = () => new GameObject("UIROOT") { tag = "UIROOT" };
		Engine.scenes["LevelSelection"] = Engine.scenes["MainMenu"];
		for(int i = 1; i <= 20; i++)
		{
			Engine.scenes["Level" + i.ToString("000")] = Level;
		}
	}

	/// <summary>What a level scene holds: its UI root, a chase camera, the vehicle and the goal.</summary>
	protected virtual void Level()
	{
		Engine.scenes["MainMenu"]();
		Add<Camera>("Main Camera", null, "MainCamera").gameObject.AddComponent<SmoothFollow>();
		Vehicle vehicle = Add<Vehicle>("Vehicle", null, "VEHICLE");
		vehicle.gameObject.AddComponent<Rigidbody>();
		vehicle.gameObject.AddComponent<BoxCollider>();
		vehicle.cameraTarget = Add<Transform>("cameraTarget", vehicle.gameObject).gameObject;
		vehicle.cameraTransform1 = Add<Transform>("cameraTransform1", vehicle.gameObject);
		vehicle.cameraTransform2 = Add<Transform>("cameraTransform2", vehicle.gameObject);
		Add<GoalArea>("Goal", null, "GOAL").transform.position = new Vector3(0, 0, 100);
	}

	/// <summary>Starts the game as the boot scene does, and runs the given seconds of frames.</summary>
	protected GameManager Boot(float seconds = 3.1f)
	{
		GameObject boot = new GameObject("GameManager");
		GameManager game = boot.AddComponent<GameManager>();
		game.prefabs = prefabs;
		boot.AddComponent<SoundManager>();
		Engine.Run(seconds);
		return game;
	}

	/// <summary>Boots, then plays the level as a click on its button would.</summary>
	protected GameManager Play(int level)
	{
		GameManager game = Boot();
		game.LoadLevel(level);
		Engine.Run(3.1f);
		return game;
	}

	/// <summary>A level scene started on its own, as its ProxyGameManager starts it.</summary>
	protected GameManager Proxy(int level = 1)
	{
		GameObject proxy = new GameObject("ProxyGameManager");
		GameManager game = proxy.AddComponent<ProxyGameManager>();
		game.currentLevelIndex = level;
		game.prefabs = prefabs;
		proxy.AddComponent<SoundManager>();
		Level();
		Engine.Frame(0.02f);
		return game;
	}

	protected static T Add<T>(string name, GameObject parent = null, string tag = "Untagged") where T : Component
	{
		GameObject go = new GameObject(name) { tag = tag };
		if(parent != null)
		{
			go.transform.parent = parent.transform;
		}
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	protected static T Prefab<T>(string name) where T : Component
	{
		return Engine.Prefab(name).AddComponent<T>();
	}

	protected static T Find<T>() where T : Component
	{
		return (T)Object.FindObjectOfType(typeof(T));
	}

	protected static AudioSource Music()
	{
		return SoundManager.Instance.gameObject.components.OfType<AudioSource>().ElementAt(1);
	}

	protected static void Click(Component button)
	{
		button.gameObject.SendMessage("OnClick");
		Engine.Frame(0.02f);
	}

	protected static IGameState State()
	{
		return Singleton<GameManager>.Instance.stateManager.GetCurrentState();
	}
}
