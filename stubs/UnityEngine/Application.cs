// Stand-in for Unity's Application, AsyncOperation, WWW, PlayerPrefs, Time, Input and Debug.
// Scenes are what the host registered in Engine.scenes; there is no browser, so OpenURL logs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName = string.Empty;
		internal static readonly List<string> openedURLs = new List<string>();

		/// <summary>Destroys all but the DontDestroyOnLoad objects, then builds the scene.</summary>
		public static void LoadLevel(string name)
		{
			Engine.LoadScene(name, false);
		}

		/// <summary>Builds the scene beside the current one; done a frame later.</summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			Engine.LoadScene(name, true);
			return new AsyncOperation { doneFrame = Engine.frame + 1 };
		}

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Debug.Log("OpenURL " + url);
		}
	}

	public class AsyncOperation
	{
		internal long doneFrame;

		public bool isDone
		{
			get { return Engine.frame >= doneFrame; }
		}
	}

	/// <summary>A real HTTP GET through the framework's HttpClient, which honours http_proxy.</summary>
	public class WWW : IDisposable
	{
		private readonly Task<byte[]> download;

		public WWW(string url)
		{
			download = Task.Run(() => new HttpClient().GetByteArrayAsync(url));
		}

		public bool isDone
		{
			get { return download.IsCompleted; }
		}

		public string error
		{
			get { return download.IsFaulted ? download.Exception.InnerException.Message : null; }
		}

		public string text
		{
			get { return download.IsCompletedSuccessfully ? Encoding.UTF8.GetString(download.Result) : string.Empty; }
		}

		/// <summary>Width and height from the PNG header; null for anything else.</summary>
		public Texture texture
		{
			get
			{
				byte[] data = download.IsCompletedSuccessfully ? download.Result : new byte[0];
				if(data.Length < 24 || Encoding.ASCII.GetString(data, 1, 3) != "PNG")
				{
					return null;
				}
				return new Texture { width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19], height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23] };
			}
		}

		public void Dispose()
		{
		}
	}

	/// <summary>Int, float and string keys kept in a plain file; the file's path is a setting.</summary>
	public static class PlayerPrefs
	{
		public static string path = "player.prefs";
		internal static Dictionary<string, string> values;

		private static Dictionary<string, string> Values
		{
			get
			{
				if(values == null)
				{
					values = File.Exists(path) ? File.ReadAllLines(path).Select(line => line.Split('\t')).ToDictionary(pair => pair[0], pair => pair[1]) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString();
		}

		public static void Save()
		{
			File.WriteAllLines(path, Values.Select(pair => pair.Key + "\t" + pair.Value));
		}
	}

	public static class Time
	{
		public static float timeScale = 1.0f;
		public static float fixedDeltaTime = 0.02f;

		/// <summary>The frame's scaled length; inside FixedUpdate, the fixed step.</summary>
		public static float deltaTime
		{
			get { return Engine.inFixedStep ? fixedDeltaTime : Engine.frameTime * timeScale; }
		}
	}

	public enum KeyCode
	{
		None,
		UpArrow,
		DownArrow,
		LeftArrow,
		RightArrow,
		W,
		S
	}

	public static class Input
	{
		/// <summary>The keys the host holds down.</summary>
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key)
		{
			return keys.Contains(key);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.log.Add(message.ToString());
			Console.WriteLine(message);
		}

		public static void LogException(Exception exception)
		{
			Log(exception.GetType().Name + ": " + exception.Message);
		}
	}
}
