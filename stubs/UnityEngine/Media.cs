// Stand-in for Unity's media: no device and no renderer. Clips and materials are read from the
// project's Resources/ folder; an AudioSource keeps the time it has played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		public int frequency;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1.0f;
		public bool loop;
		public float pitch = 1.0f;
		public float dopplerLevel = 1.0f;
		internal bool playing;
		private bool paused;
		internal float playedTime;
		internal readonly List<float> oneShotsLeft = new List<float>();

		public bool isPlaying
		{
			get { return (playing && clip != null) || oneShotsLeft.Count > 0; }
		}

		public int timeSamples
		{
			get { return clip == null ? 0 : (int)(playedTime * clip.frequency); }
		}

		/// <summary>From the start, or on from where Pause held it.</summary>
		public void Play()
		{
			playedTime = paused ? playedTime : 0;
			playing = true;
			paused = false;
		}

		public void Stop()
		{
			playing = paused = false;
			playedTime = 0;
			oneShotsLeft.Clear();
		}

		public void Pause()
		{
			paused = playing;
			playing = false;
		}

		/// <summary>
		/// volumeScale is ignored here, while in Unity it scales the one-shot's volume.
		/// </summary>
		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1.0f)
		{
			oneShotsLeft.Add(oneShot.length);
		}

		private void Update()
		{
			for(int i = oneShotsLeft.Count - 1; i >= 0; i--)
			{
				if((oneShotsLeft[i] -= Engine.frameTime) <= 0)
				{
					oneShotsLeft.RemoveAt(i);
				}
			}
			if(playing && clip != null && (playedTime += Engine.frameTime * pitch) >= clip.length)
			{
				playing = loop;
				playedTime = loop ? playedTime % clip.length : 0;
			}
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 1.0f;

		/// <summary>The camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public static Camera mainCamera
		{
			get { return main; }
		}

		/// <summary>Orthographic: the screen point's place on the camera's plane, looking forward.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 local = new Vector3((position.x / Screen.width * 2 - 1) * orthographicSize * aspect, (position.y / Screen.height * 2 - 1) * orthographicSize, 0);
			return new Ray(transform.position + transform.rotation * local, transform.forward);
		}
	}

	public static class Screen
	{
		public static int width = 800;
		/// <summary>
		/// Fixed, writable values, unlike Unity, where the screen size comes from the display and
		/// cannot be set.
		/// </summary>
		public static int height = 480;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class ParticleSystem : Component
	{
		public float duration = 1.0f;
	}

	public class AnimationState
	{
		public float speed = 1.0f;
	}

	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		internal int timesPlayed;

		public AnimationState this[string name]
		{
			get
			{
				if(!states.ContainsKey(name))
				{
					states[name] = new AnimationState();
				}
				return states[name];
			}
		}

		/// <summary>
		/// Only counts the call; unlike Unity, no animation plays.
		/// </summary>
		public void Play()
		{
			timesPlayed++;
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		/// <summary>An AudioClip from NAME.wav or a Material from NAME.mat in Resources/; null where there is no file.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + (systemTypeInstance == typeof(AudioClip) ? ".wav" : ".mat"));
			if(!cache.ContainsKey(file) && File.Exists(file))
			{
				byte[] data = File.ReadAllBytes(file);
				if(systemTypeInstance == typeof(AudioClip))
				{
					int frequency = BitConverter.ToInt32(data, 24);
					int bytesPerSecond = BitConverter.ToInt32(data, 28);
					cache[file] = new AudioClip { name = Path.GetFileName(path), frequency = frequency, length = (float)BitConverter.ToInt32(data, 40) / bytesPerSecond };
				}
				else
				{
					float[] rgba = File.ReadAllText(file).Split(' ', '\n').Skip(1).Take(4).Select(value => float.Parse(value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
					cache[file] = new Material { name = Path.GetFileName(path), color = new Color(rgba[0], rgba[1], rgba[2], rgba[3]) };
				}
			}
			return cache.TryGetValue(file, out Object asset) ? asset : null;
		}
	}
}
