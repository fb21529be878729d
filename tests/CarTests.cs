/*
 * Exercises the car controls: accelerator, auto-accelerate and brake, steering wheel, gear button,
 * and wheels over a box ground. Each test starts from Proxy and adds the controls by hand. It
 * sends OnPress, OnDrag or click messages, then advances time with Engine.Run or Engine.Frame.
 * Finally it checks GameManager fields, transforms and sounds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CarTests : Host
{
	[Fact]
	public void TheCarDrivesWhileTheAcceleratorIsHeldAndHalfASecondAfter()
	{
		GameManager game = Proxy();
		Vehicle car = Find<Vehicle>();
		car.gameObject.AddComponent<PhyshicsMovement>().runningSound = (AudioClip)Resources.Load("Sounds/sfx_crash", typeof(AudioClip));
		UILabel speed = Add<UILabel>("Speedometer");
		speed.gameObject.AddComponent<Speedometer>();
		Accelerator accelerator = Add<Accelerator>("Accelerator");
		accelerator.gameObject.SendMessage("OnPress", true);
		game.acumWheelRotation = 300;
		car.rigidbody.mass = 1000;
		Engine.Run(0.5f, 0.01f);
		Engine.Run(0.5f, 0.04f);
		float velocity = car.rigidbody.velocity.magnitude;
		Assert.InRange(velocity, 0.9f, 1.1f);
		Assert.True(car.transform.eulerAngles.y > 1);
		// The speedometer text is velocity squared divided by 28.5, rounded to a whole number,
		// followed by km/h.
		Assert.Equal((velocity * velocity / 28.5f).ToString("F0") + "km/h", speed.text);
		AudioSource engine = Engine.Live().First(go => go.name == "NGUI Sound").GetComponent<AudioSource>();
		Assert.True(engine.isPlaying);

		accelerator.gameObject.SendMessage("OnPress", false);
		// Accelerating holds for half a second after release: it is still true at 0.48 s and false
		// by 0.52 s.
		Engine.Run(0.48f);
		Assert.True(game.accelerating);
		Engine.Run(0.04f);
		Assert.False(game.accelerating);
		Engine.Run(0.5f);
		Assert.False(engine.isPlaying);
		Assert.Equal(1, engine.volume);
	}

	[Fact]
	public void AutoAccelerateTogglesAndTheBrakeClearsIt()
	{
		GameManager game = Proxy();
		AutoAccelerate auto = Add<AutoAccelerate>("Auto");
		Click(auto);
		Assert.True(game.accelerating);
		Add<Brake>("Brake").gameObject.SendMessage("OnPress", true);
		Assert.False(game.accelerating);
		Engine.Frame(0.02f);
		// With auto-accelerate on, the brake clears accelerating only until the next frame. Once
		// auto is toggled off, it stays cleared.
		Assert.True(game.accelerating);
		Click(auto);
		Add<Brake>("Brake").gameObject.SendMessage("OnPress", true);
		Engine.Frame(0.02f);
		Assert.False(game.accelerating);
	}

	[Fact]
	public void TheSteeringWheelStopsAtTwoTurnsAndEasesBackOnlyInTheActionPhase()
	{
		GameManager game = Proxy();
		SteeringWheel wheel = Add<SteeringWheel>("Wheel");
		UICamera.currentTouch = new UICamera.MouseOrTouch();
		UICamera.lastHit = new RaycastHit { point = new Vector3(1, -1, 0) };
		wheel.gameObject.SendMessage("OnPress", true);
		for(int i = 0; i < 8; i++)
		{
			wheel.gameObject.SendMessage("OnDrag", new Vector2(400, 0));
		}
		// Eight drags of 400 stop the sum at 700, and the wheel's z angle shows 700 − 360 = 340.
		Assert.Equal(700, game.acumWheelRotation);
		Assert.Equal(340, wheel.transform.localRotation.eulerAngles.z, 2);
		Assert.Equal(UICamera.ClickNotification.None, UICamera.currentTouch.clickNotification);
		wheel.gameObject.SendMessage("OnPress", false);

		game.stateManager.PushState(game.gameStates.pause);
		Engine.Run(1);
		// While paused the wheel keeps its turn. After the pop it eases back, to between 300 and
		// 400 at 0.24 s and to 0 by 0.54 s.
		Assert.Equal(700, game.acumWheelRotation);
		game.stateManager.PopState();
		Engine.Run(0.24f);
		Assert.InRange(game.acumWheelRotation, 300, 400);
		Engine.Run(0.3f);
		Assert.Equal(0, game.acumWheelRotation);
		Assert.Equal(0, wheel.transform.localRotation.eulerAngles.z, 2);
	}

	[Fact]
	public void TheGearButtonTogglesForwardAndReverseAndRaisesItsEvent()
	{
		GameManager game = Proxy();
		ButtonShiftBox shift = Add<ButtonShiftBox>("Shift");
		shift.forward = Add<UISprite>("Forward", shift.gameObject);
		shift.reverse = Add<UISprite>("Reverse", shift.gameObject);
		int shifts = 0;
		shift.OnGearShift = () => shifts++;
		Click(shift);
		Assert.Equal(1, game.currentGear);
		Assert.True(shift.reverse.gameObject.activeSelf);
		Assert.False(shift.forward.gameObject.activeSelf);
		Click(shift);
		Assert.Equal(0, game.currentGear);
		Assert.True(shift.forward.gameObject.activeSelf);
		Assert.Equal(2, shifts);
	}

	[Fact]
	public void WheelsSitOnTheGroundSlipLoseItAndTheAntiRollBarRollsTheCar()
	{
		Proxy();
		Transform ground = Add<BoxCollider>("Ground").transform;
		ground.localScale = new Vector3(100, 1, 100);
		// A BoxCollider of size 1 scaled to 100×1×100 and centred at y −0.5 spans y −1 to 0, so
		// the ground's top is y 0.
		ground.position = new Vector3(0, -0.5f, 0);
		Vehicle car = Find<Vehicle>();
		car.rigidbody.mass = 1000;
		WheelCollider left = Add<WheelCollider>("Left", car.gameObject);
		WheelCollider right = Add<WheelCollider>("Right", car.gameObject);
		car.transform.position = new Vector3(0, 0.9f, 0);
		left.suspensionDistance = right.suspensionDistance = 0.5f;
		right.transform.localPosition = new Vector3(1, -0.25f, 0);
		AntiRollBar bar = car.gameObject.AddComponent<AntiRollBar>();
		bar.WheelL = left;
		bar.WheelR = right;
		WheelAlignScript mesh = Add<WheelAlignScript>("Mesh");
		mesh.CorrespondingCollider = left;
		mesh.SlipPrefab = Prefab<Transform>("Slip").gameObject;
		int lost = 0;
		mesh.OnLoseGround = () => lost++;
		car.rigidbody.velocity = new Vector3(2, 0, 0);
		Engine.Frame(0.02f);
		// The left wheel sits at the car's centre, y 0.9. Its 0.5 + 0.5 = 1.0 cast reaches the
		// ground 0.9 below, and the mesh is expected at y 0.5.
		Assert.Equal(0.5f, mesh.transform.position.y, 2);
		// With identity rotation the wheel's right is +x, so GetGroundHit reports a sideways slip
		// of 2, and a slip mark is spawned.
		Assert.NotNull(Engine.Live().FirstOrDefault(go => go.name == "Slip(Clone)"));
		Assert.True(car.rigidbody.angularVelocity.z > 0);
		Assert.Equal(0, lost);

		car.rigidbody.velocity = Vector3.zero;
		car.transform.position = new Vector3(0, 5, 0);
		Engine.Frame(0.02f);
		// From y 5 the 1.0-long cast cannot reach y 0, so the mesh is expected at 5 − 0.5 = 4.5,
		// and OnLoseGround has fired once.
		Assert.Equal(4.5f, mesh.transform.position.y, 2);
		Assert.Equal(1, lost);
	}
}
