// Stand-in for Unity's player loop: the host's entry. The host registers what each scene holds,
// builds prefabs, presses keys, sends messages and runs frames; this sends Unity's messages by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>What each scene holds, built by the host when the scene loads.</summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		/// <summary>Every line Debug.Log wrote.</summary>
		public static readonly List<string> log = new List<string>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		internal static long frame;
		internal static double time;
		internal static float frameTime;
		internal static bool inFixedStep;
		private static float fixedTimeLeft;
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>A prefab: an object outside the scene, never woken or found, only copied.</summary>
		public static GameObject Prefab(string name)
		{
			return new GameObject(name) { asset = true };
		}

		/// <summary>Runs one frame of the given length (unscaled seconds).</summary>
		public static void Frame(float seconds)
		{
			frame++;
			frameTime = seconds;
			time += seconds * Time.timeScale;
			WakeAll();
			// Every owed fixed step runs within the frame, with no cap like Unity's
			// Time.maximumDeltaTime, so a 1-second frame at the 0.02 step runs about 50
			// FixedUpdate calls.
			for(fixedTimeLeft += seconds * Time.timeScale; fixedTimeLeft > Time.fixedDeltaTime - 0.0001f; fixedTimeLeft -= Time.fixedDeltaTime)
			{
				inFixedStep = true;
				Broadcast("FixedUpdate");
				Broadcast("PhysicsStep");
				inFixedStep = false;
			}
			// No LateUpdate is sent here, though Unity calls it each frame after Update and the
			// coroutines.
			Broadcast("Update");
			foreach(Coroutine c in coroutines.ToArray())
			{
				if(!c.owner || !c.owner.gameObject.activeInHierarchy)
				{
					c.done = true;
				}
				else if(c.wait is WaitForSeconds ? time >= c.due - 0.0001 : c.wait is AsyncOperation op ? op.isDone : c.wait is WWW www ? www.isDone : frame > c.frame)
				{
					Step(c);
				}
			}
			coroutines.RemoveAll(c => c.done);
			foreach(KeyValuePair<Object, double> entry in destroyQueue.ToArray())
			{
				if(entry.Value <= time + 0.0001)
				{
					destroyQueue.Remove(entry);
					DestroyNow(entry.Key);
				}
			}
		}

		/// <summary>Runs frames until the given time has passed.</summary>
		public static void Run(float seconds, float step = 0.02f)
		{
			for(float t = 0; t < seconds - 0.0001f; t += step)
			{
				Frame(step);
			}
		}

		/// <summary>A new start: every object, coroutine, scene and setting of the last run is gone.</summary>
		public static void Reset()
		{
			foreach(GameObject go in objects.ToArray())
			{
				DestroyNow(go);
			}
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			log.Clear();
			Input.keys.Clear();
			Resources.cache.Clear();
			PlayerPrefs.values = null;
			Time.timeScale = 1.0f;
			Application.loadedLevelName = string.Empty;
			Application.openedURLs.Clear();
			frame = 0;
			time = 0;
			fixedTimeLeft = 0;
		}

		internal static IEnumerable<GameObject> Live()
		{
			return objects.Where(go => !go.destroyed && !go.transform.root.gameObject.asset).ToArray();
		}

		/// <summary>The components of the live, active objects, taken before any of them runs.</summary>
		private static Component[] ActiveComponents()
		{
			return Live().Where(go => go.activeInHierarchy).SelectMany(go => go.components).ToArray();
		}

		internal static void Wake(Component c)
		{
			if(!c.awoken && !c.owner.transform.root.gameObject.asset && c.owner.activeInHierarchy)
			{
				c.awoken = true;
				// Unity sends OnEnable right after Awake to an enabled script; no OnEnable follows
				// Awake here.
				Send(c, "Awake", new object[0]);
			}
		}

		private static void WakeAll()
		{
			Component[] waiting;
			while((waiting = ActiveComponents().Where(c => !c.started).ToArray()).Length > 0)
			{
				foreach(Component c in waiting)
				{
					Wake(c);
					if(!(c is Behaviour b) || b.enabled)
					{
						c.started = true;
						Send(c, "Start", new object[0]);
					}
				}
				if(waiting.All(c => !c.started))
				{
					break;
				}
			}
		}

		private static void Broadcast(string message)
		{
			foreach(Component c in ActiveComponents())
			{
				if(c.started && !c.destroyed && c.owner.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
				{
					Send(c, message, new object[0]);
				}
			}
		}

		/// <summary>Calls the named method, private or inherited, as Unity does; an exception is logged and stops only that call.</summary>
		internal static void Send(Component c, string message, object[] args)
		{
			MethodInfo method = Find(c.GetType(), message, args.Length);
			if(method == null && args.Length == 1)
			{
				method = Find(c.GetType(), message, 0);
				args = new object[0];
			}
			if(method == null)
			{
				return;
			}
			try
			{
				method.Invoke(c, args);
			}
			catch(TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		private static MethodInfo Find(Type type, string message, int parameters)
		{
			string key = type.FullName + "." + message + "/" + parameters;
			if(!methods.TryGetValue(key, out MethodInfo method))
			{
				for(Type t = type; t != null && method == null; t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == parameters);
				}
				methods[key] = method;
			}
			return method;
		}

		internal static void Step(Coroutine c)
		{
			try
			{
				if(!c.routine.MoveNext())
				{
					c.done = true;
					return;
				}
				c.wait = c.routine.Current;
				c.frame = frame;
				if(c.wait is WaitForSeconds wait)
				{
					c.due = time + wait.seconds;
				}
			}
			catch(Exception e)
			{
				c.done = true;
				Debug.LogException(e);
			}
		}

		/// <summary>Copies a hierarchy with its components; references into the copied hierarchy point into the copy.</summary>
		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(original, map);
			copy.name = original.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			foreach(KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
			{
				for(Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
				{
					// Only public fields are carried over, unlike Unity's Instantiate, which also
					// copies private fields marked SerializeField; those keep the values their
					// constructor gives them here. A List or a plain class held in a field ends up
					// shared with the original, not copied as Unity would copy it.
					foreach(FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					{
						field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
					}
				}
			}
			foreach(Component c in map.Values.OfType<Component>().ToArray())
			{
				Wake(c);
			}
			return copy;
		}

		private static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach(Component c in original.components.Skip(1))
			{
				map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			}
			foreach(Transform child in original.transform)
			{
				Transform childCopy = CloneTree(child.gameObject, map).transform;
				childCopy.SetParent(copy.transform);
			}
			return copy;
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			if(value is Object o && map.TryGetValue(o, out Object mapped))
			{
				return mapped;
			}
			if(value is Object[] array)
			{
				Object[] copy = (Object[])Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for(int i = 0; i < array.Length; i++)
				{
					copy[i] = (Object)Remap(array[i], map);
				}
				return copy;
			}
			return value;
		}

		internal static void DestroyNow(Object obj)
		{
			if(!obj)
			{
				return;
			}
			if(obj is GameObject go)
			{
				foreach(Transform child in go.transform)
				{
					DestroyNow(child.gameObject);
				}
				foreach(Component c in go.components.ToArray())
				{
					DestroyNow(c);
				}
				go.transform.SetParent(null);
				objects.Remove(go);
			}
			else if(obj is Component c)
			{
				if(c.awoken)
				{
					// Unity sends OnDisable to an enabled script before its OnDestroy; only
					// OnDestroy is sent here.
					Send(c, "OnDestroy", new object[0]);
				}
				if(!(c is Transform))
				{
					c.owner.components.Remove(c);
				}
			}
			obj.destroyed = true;
		}

		internal static void LoadScene(string name, bool additive)
		{
			Debug.Log("Scene " + name + (additive ? " loaded beside the current one" : " loaded"));
			if(!additive)
			{
				foreach(GameObject go in Live().Where(go => go.transform.parent == null && !go.keep))
				{
					DestroyNow(go);
				}
				Application.loadedLevelName = name;
			}
			if(scenes.TryGetValue(name, out Action build))
			{
				build();
			}
			else
			{
				Debug.Log("Scene '" + name + "' couldn't be loaded: the host registered nothing under that name");
			}
		}
	}
}
