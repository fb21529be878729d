/*
 * Checks PlaneMovement and its controls on a level scene started through Proxy, with a ground box
 * and the vehicle placed at a chosen height. Keys, collisions and drag gestures are fed in by
 * hand. The tests read the plane's private float fields through Get to see its throttle, torque
 * and distance values. Plane builds the scene each test needs, and Restart before it gives each
 * level in a loop a fresh world.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlaneTests : Host
{
	private static float Get(object o, string field)
	{
		// Reads a private instance field and unboxes it as a float. A missing name or a field of
		// another type makes the call throw.
		return (float)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	private PlaneMovement Plane(int level, bool flying, float height)
	{
		Proxy(level);
		Transform ground = Add<BoxCollider>("Ground").transform;
		// The box is 1000 by 1000 and centred at y −0.5, so its top face is at y 0.
		ground.localScale = new Vector3(1000, 1, 1000);
		ground.position = new Vector3(0, -0.5f, 0);
		GameObject vehicle = Find<Vehicle>().gameObject;
		vehicle.transform.position = new Vector3(0, height, 0);
		PlaneMovement plane = vehicle.AddComponent<PlaneMovement>();
		plane.startFlying = flying;
		// −1 sets every bit, so the plane's collision checks take every layer.
		plane.colisionLayerMask = -1;
		// The animation is added bare so the test can read the wheel clip's speed and play count.
		plane.raisedWheelsAnim = vehicle.AddComponent<Animation>();
		Camera.main.GetComponent<SmoothFollow>().target = vehicle.transform;
		return plane;
	}

	private static void Touch(PlaneMovement plane, string message)
	{
		plane.gameObject.SendMessage(message, new Collision { gameObject = new GameObject("Rock") { tag = "OBSTACLE" } });
	}

	[Fact]
	public void ThePlaneTakesOffOnTheKeysAndRaisesAndLowersItsWheels()
	{
		PlaneMovement plane = Plane(1, false, 1);
		UILabel altitude = Add<UILabel>("Altitude");
		altitude.gameObject.AddComponent<Altitude>();
		Rotor rotor = Add<Rotor>("Rotor");
		// Up or W throttles and Right turns, and the keys stay held for the rest of the test.
		Input.keys.UnionWith(new[] { KeyCode.UpArrow, KeyCode.W, KeyCode.RightArrow });
		Engine.Run(0.5f);
		Assert.True(plane.GetComponent<AudioSource>().isPlaying);
		Engine.Run(1.5f);
		Rigidbody body = plane.rigidbody;
		Assert.True(body.velocity.z > 0.1f);
		// Drag rises linearly with speed, from 0 at rest to 5 at 200. For example, at speed 20 it
		// should be 0.5.
		Assert.Equal(Mathf.Lerp(0, 5, body.velocity.magnitude / 200), body.drag, 1);
		Assert.True(plane.transform.eulerAngles.x > 0);
		Assert.True(plane.transform.eulerAngles.y > 0);
		Assert.NotEqual(0, rotor.transform.eulerAngles.z);
		Assert.Equal(plane.transform.position.y.ToString("F0") + "m", altitude.text);

		plane.transform.position = new Vector3(0, 20, 0);
		Engine.Run(0.2f);
		// Climbing to 20 plays the wheel clip forward at speed 1, and dropping to 1 plays it
		// backward at −1, two plays in all.
		Assert.Equal(1, plane.raisedWheelsAnim["subidaDeRuedas"].speed);
		plane.transform.position = new Vector3(0, 1, 0);
		Engine.Run(0.2f);
		Assert.Equal(-1, plane.raisedWheelsAnim["subidaDeRuedas"].speed);
		Assert.Equal(2, plane.raisedWheelsAnim.timesPlayed);
		Engine.Run(5);
		// After enough time the take-off loop moves to the camera's audio source.
		Assert.Equal("sfx_takeOffLoop", Camera.main.GetComponent<AudioSource>().clip.name);
	}

	[Fact]
	public void AFlyingPlaneKeepsThrustLoopsItsSoundAndShakesWhenItStillTouchesAnObstacle()
	{
		PlaneMovement plane = Plane(1, true, 50);
		Engine.Frame(0.02f);
		// Once flying, a negative throttle request still leaves the damped throttle at 5000 and
		// the plane without its own audio source.
		plane.SetThrottleSpeed(-1);
		Engine.Run(2.1f);
		Assert.Equal(5000, Get(plane, "dampedthrottleSpeed"));
		Assert.Null(plane.GetComponent<AudioSource>());
		Assert.Equal("sfx_takeOffLoop", Camera.main.GetComponent<AudioSource>().clip.name);

		SmoothFollow follow = Camera.main.GetComponent<SmoothFollow>();
		// An obstacle contact makes the plane earthbound. After the contact ends the camera does
		// not shake, but with a contact held it shakes within 0.12 s, and 2 s later the thrust is
		// gone.
		Touch(plane, "OnCollisionEnter");
		Assert.True(plane.earthbound);
		Touch(plane, "OnCollisionExit");
		Engine.Run(0.2f);
		Assert.Equal(0, Get(follow, "shakeInt"));
		Touch(plane, "OnCollisionEnter");
		Engine.Run(0.12f);
		Assert.True(Get(follow, "shakeInt") > 0);
		Engine.Run(2);
		Assert.Equal(0, Get(plane, "dampedthrottleSpeed"));
	}

	[Fact]
	public void PitchIsCutNearTheGroundByLevelAndYawHasADeadZone()
	{
		foreach(int level in new[] { 9, 10 })
		{
			Restart();
			PlaneMovement plane = Plane(level, false, 5);
			Engine.Run(0.12f);
			plane.rigidbody.velocity = new Vector3(0, 0, 10);
			Engine.Frame(0.02f);
			float distance = Get(plane, "distanceFromGround");
			// From y 5 over the ground's top face, the measured distance is 5.1.
			Assert.Equal(5.1f, distance, 3);
			plane.SetPitchTorque(1);
			// Pitch torque for input 1 is 4 × (1 + d / k), with k 7.5 below level 10 and 15.5 from
			// level 10 on. So level 9 gives 4 × 1.68 = 6.72, and level 10 gives about 5.32.
			Assert.Equal(4 * (1 + distance / (level < 10 ? 7.5f : 15.5f)), Get(plane, "pitchTorque"), 3);
			plane.SetYawTorque(0.015f);
			// A yaw input of 0.015 falls in the dead zone and gives 0, while −0.02 gives −5, that
			// is, 250 per unit.
			Assert.Equal(0, Get(plane, "yawTorque"));
			plane.SetYawTorque(-0.02f);
			Assert.Equal(-5, Get(plane, "yawTorque"), 3);
		}
	}

	[Fact]
	public void TheDragControlsStopAtTheirTravelAndHandOnNormalisedValues()
	{
		PlaneMovement plane = Plane(1, false, 40);
		Camera camera = Add<Camera>("UICamera");
		camera.transform.position = new Vector3(0, 0, -10);
		UICamera.currentCamera = camera;
		UICamera.lastHit = new RaycastHit();
		CustomUIDragSteeringWheel stick = Add<CustomUIDragSteeringWheel>("Stick");
		CustomUIDragThrottle throttle = Add<CustomUIDragThrottle>("Throttle");
		stick.target = stick.transform;
		throttle.target = throttle.transform;
		Engine.Run(0.12f);
		// Each control is pressed at (400, 240) and dragged six times, moving x by 8 and y by 8
		// for the stick or by 48 for the throttle.
		foreach(UIDragObject control in new UIDragObject[] { stick, throttle })
		{
			UICamera.currentTouch = new UICamera.MouseOrTouch { pos = new Vector2(400, 240) };
			control.gameObject.SendMessage("OnPress", true);
			for(int i = 0; i < 6; i++)
			{
				control.gameObject.SendMessage("OnDrag", new Vector2());
				UICamera.currentTouch.pos = new Vector2(UICamera.currentTouch.pos.x + 8, UICamera.currentTouch.pos.y + (control == stick ? 8 : 48));
			}
		}
		// The stick stops at 0.1 on both axes, and the throttle stays at x 0 and stops at y 0.4.
		Assert.Equal(0.1f, stick.transform.position.x, 3);
		Assert.Equal(0.1f, stick.transform.position.y, 3);
		Assert.Equal(0, throttle.transform.position.x, 3);
		Assert.Equal(0.4f, throttle.transform.position.y, 3);
		Engine.Frame(0.02f);
		// Those positions reach the plane as pitch 16 and banking −32, with throttle 75000 × 0.4 /
		// 0.575 ≈ 52174.
		Assert.Equal(16, Get(plane, "pitchTorque"), 3);
		Assert.Equal(-32, Get(plane, "bankingRotation"), 3);
		Assert.Equal(75000 * 0.4f / 0.575f, Get(plane, "throttleSpeed"), 0);

		stick.gameObject.SendMessage("OnPress", false);
		throttle.gameObject.SendMessage("OnPress", false);
		Engine.Run(3);
		// On release the stick returns, bringing pitch back between 0 and 1, while the throttle
		// keeps its value.
		Assert.InRange(Get(plane, "pitchTorque"), 0, 1);
		Assert.Equal(75000 * 0.4f / 0.575f, Get(plane, "throttleSpeed"), 0);
	}
}
