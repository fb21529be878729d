// Stand-in for the NGUI plug-in's members that the game calls: widgets that hold their text,
// sprite or texture, the touch state the host sets, a drag object and a spring.
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1.0f;
	private static AudioSource source;

	/// <summary>Plays the clip at soundVolume on one shared source; null when muted or without a clip.</summary>
	public static AudioSource PlaySound(AudioClip clip)
	{
		if(clip == null || soundVolume < 0.01f)
		{
			return null;
		}
		if(!source)
		{
			GameObject go = new GameObject("NGUI Sound");
			Object.DontDestroyOnLoad(go);
			source = go.AddComponent<AudioSource>();
		}
		source.PlayOneShot(clip, soundVolume);
		return source;
	}

	public static bool GetActive(GameObject go)
	{
		return go && go.activeInHierarchy;
	}
}

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = string.Empty;
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;

	/// <summary>Sizes the widget to the texture's pixels.</summary>
	public void MakePixelPerfect()
	{
		transform.localScale = new Vector3(mainTexture.width, mainTexture.height, 1);
	}
}

public class UIButton : MonoBehaviour
{
}

public class UIDragPanel : MonoBehaviour
{
}

public class UICamera : MonoBehaviour
{
	public enum ClickNotification
	{
		None,
		Always,
		BasedOnDelta
	}

	public class MouseOrTouch
	{
		public Vector2 pos;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	public static MouseOrTouch currentTouch;
	public static int currentTouchID;
	public static Camera currentCamera;
	public static RaycastHit lastHit;
}

public class UIDragObject : MonoBehaviour
{
	public Transform target;
	public Vector3 scale = Vector3.one;
	protected Plane mPlane;
	protected Vector3 mLastPos;
	protected bool mPressed;
	protected int mTouchID;
	protected bool mStarted;

	/// <summary>A press records the touch and a plane through the hit point facing the current camera.</summary>
	private void OnPress(bool pressed)
	{
		mPressed = pressed;
		if(pressed)
		{
			mTouchID = UICamera.currentTouchID;
			mLastPos = UICamera.lastHit.point;
			mPlane = new Plane(UICamera.currentCamera.transform.rotation * Vector3.back, mLastPos);
			mStarted = false;
		}
	}

	protected void Move(Vector3 worldDelta)
	{
		target.position += worldDelta;
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10.0f;

	/// <summary>Eases the object's localPosition to the target at the given strength, then stops.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel spring = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		spring.target = pos;
		spring.strength = strength;
		spring.enabled = true;
		return spring;
	}

	private void Update()
	{
		transform.localPosition = Vector3.Lerp(transform.localPosition, target, strength * Time.deltaTime);
		if(Vector3.Distance(transform.localPosition, target) < 0.01f)
		{
			transform.localPosition = target;
			enabled = false;
		}
	}
}
