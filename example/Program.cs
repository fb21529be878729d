// The start: does the host's part. It builds what the boot scene, the Loading and MainMenu scenes
// and the main-menu prefab hold, runs frames until the main menu is open, and prints what happened.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	public static void Main()
	{
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		GameObject windowMainMenu = Engine.Prefab("WindowMainMenu");
		windowMainMenu.AddComponent<WindowMainMenu>();
		Engine.scenes["Loading"] = () => new GameObject("LOADING") { tag = "LOADING" };
		Engine.scenes["MainMenu"] = () =>
		{
			new GameObject("UIROOT") { tag = "UIROOT" };
			new GameObject("Banner").AddComponent<UITexture>().gameObject.AddComponent<Banner>();
		};

		GameObject boot = new GameObject("GameManager");
		boot.AddComponent<GameManager>().prefabs = new Prefabs { windowMainMenu = windowMainMenu };
		boot.AddComponent<SoundManager>();

		float seconds = 0;
		for(; !Object.FindObjectOfType(typeof(WindowMainMenu)) && seconds < 10; seconds += 0.02f)
		{
			Frame();
		}
		UITexture banner = (UITexture)Object.FindObjectOfType(typeof(UITexture));
		for(float wait = 0; banner.mainTexture == null && Environment.GetEnvironmentVariable("http_proxy") != null && wait < 5; wait += 0.02f)
		{
			Frame();
		}

		GameManager game = Singleton<GameManager>.Instance;
		Console.WriteLine("-- after " + seconds.ToString("F2") + " s");
		Console.WriteLine("play " + PlayerInfo.currentPlay + ", state " + game.stateManager.GetCurrentState().GetType().Name + ", scene " + Application.loadedLevelName);
		Console.WriteLine("main menu under " + ((WindowMainMenu)Object.FindObjectOfType(typeof(WindowMainMenu))).transform.parent.name);
		Console.WriteLine("sound " + game.soundVolume + ", music " + game.musicVolume + ", LOADING " + (GameObject.FindGameObjectWithTag("LOADING") ? "still there" : "gone"));
		Console.WriteLine("banner 1: " + (banner.mainTexture == null ? "no image" : banner.transform.localScale + " opens " + game.GetAdURL(1)));
	}

	/// <summary>One frame in real time, so that downloads can arrive.</summary>
	private static void Frame()
	{
		Engine.Frame(0.02f);
		System.Threading.Thread.Sleep(20);
	}
}
