using UnityEngine;

/// <summary>
/// A MonoBehaviour base whose Instance is the live T in the scene (a subclass of T counts). The
/// object that holds it outlives scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;
	
	public static T Instance
	{
		get
		{
			if(!instance)
			{
				instance = FindObjectOfType(typeof(T)) as T;
				if(instance)
				{
					DontDestroyOnLoad(instance.gameObject);
				}
			}
			return instance;
		}
	}
}
