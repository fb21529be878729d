/*
 * Checks in-level behaviour on a level scene started through Proxy: saved settings, the countdown
 * timer, checkpoints, collisions and crashes, the radar and goal label, the chase and cockpit
 * cameras, effects, and scenery scripts. Hit and the direct SendMessage calls stand in for physics
 * callbacks by delivering hand-built Collision objects to the scripts. Playing looks for effect
 * instances among the engine's live objects by name. Time moves only through Engine.Frame and
 * Engine.Run, so each assertion follows a stated amount of simulated time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Host
{
	private static void Hit(string tag, Collider contact)
	{
		// The collision carries a new object with the given tag and one contact whose own collider
		// is the one passed in, which lets a test tell body hits from wheel hits. The contact
		// collider may be null, as it is for water.
		Find<Vehicle>().gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = new GameObject(tag) { tag = tag }, contacts = new[] { new ContactPoint { thisCollider = contact } } });
	}

	private static bool Playing(string effect)
	{
		// An effect counts as playing while any live object carries exactly its name.
		return Engine.Live().Any(go => go.name == effect);
	}

	[Fact]
	public void ALevelStartedOnItsOwnIsInTheActionPhaseWithTheSavedSettings()
	{
		// soundOn 0 is saved before Restart so the proxied game starts muted, while music is
		// unaffected and stays at 1.
		PlayerPrefs.SetInt("soundOn", 0);
		PlayerPrefs.Save();
		Restart();
		GameManager game = Proxy();
		Assert.Same(game, Singleton<GameManager>.Instance);
		// Starting a level through Proxy counts as one play.
		Assert.Equal(1, PlayerInfo.currentPlay);
		Assert.Same(game.gameStates.actionPhase, State());
		Assert.Equal(0, game.soundVolume);
		Assert.Equal(0, NGUITools.soundVolume);
		Assert.Equal(1, game.musicVolume);
	}

	[Fact]
	public void TheTimerCountsDownOnlyInTheActionPhaseAndEndsInDefeat()
	{
		GameManager game = Proxy();
		UILabel label = Add<UILabel>("Timer");
		label.gameObject.AddComponent<Timer>();
		Engine.Run(1.1f);
		// The label shows the remaining minutes and seconds, and 1.1 s of play takes it down to
		// 01:58.
		Assert.Equal("TIME 01:58", label.text);
		// Pushing victory halts the countdown. The time scale is set back to 1, so the state
		// alone, not a frozen clock, keeps the label at 01:58.
		game.stateManager.PushState(game.gameStates.victory);
		Time.timeScale = 1;
		Engine.Run(1);
		Assert.Equal("TIME 01:58", label.text);
		game.stateManager.PopState();
		// With 0.01 s left, 0.04 s of frames runs the clock out. That pushes defeat and opens the
		// failure window with its time-out text.
		game.SetCurrentTime(0.01f);
		Engine.Run(0.04f);
		Assert.Equal("TIME 00:00", label.text);
		Assert.Same(game.gameStates.defeat, State());
		Assert.True(Find<WindowFailure>().textTimeOut.activeSelf);
	}

	[Fact]
	public void ACheckpointCountsOnceAndOnlyForTheVehicle()
	{
		Proxy();
		Vehicle car = Find<Vehicle>();
		CheckPoint checkpoint = Add<CheckPoint>("CheckPoint");
		// A rock collider entering is ignored. Assert.True(checkpoint) uses Unity's object truth
		// test, which is true while the component is not destroyed.
		checkpoint.gameObject.SendMessage("OnTriggerEnter", Add<BoxCollider>("Rock"));
		Engine.Frame(0.02f);
		Assert.True(checkpoint);
		checkpoint.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<BoxCollider>());
		Engine.Frame(0.02f);
		// The vehicle entering destroys the checkpoint, so it can count only once.
		Assert.False(checkpoint);
		Assert.Equal(1, car.GetCheckPointCount());
	}

	[Fact]
	public void SlowHitsCostHealthUntilTheFourthCrashesAndDefeatFollowsHalfASecondLater()
	{
		GameManager game = Proxy();
		Vehicle car = Find<Vehicle>();
		Collider wheel = Add<WheelCollider>("Wheel", car.gameObject);
		// The two hits on the body's box collider and the first three on the wheel leave the level
		// in play with no crash effect.
		Hit("OBSTACLE", car.GetComponent<BoxCollider>());
		Hit("OBSTACLE", car.GetComponent<BoxCollider>());
		for(int i = 0; i < 3; i++)
		{
			Hit("OBSTACLE", wheel);
		}
		Engine.Run(1);
		Assert.Same(game.gameStates.actionPhase, State());
		Assert.False(Playing("fxCrash"));
		// The fourth wheel hit crashes: the effect starts and an audio source is added to the car.
		Hit("OBSTACLE", wheel);
		Assert.True(Playing("fxCrash"));
		Assert.NotNull(car.GetComponent<AudioSource>());
		// Defeat follows the crash after between 0.48 and 0.52 s of frames, that is, about half a
		// second.
		Engine.Run(0.48f);
		Assert.Same(game.gameStates.actionPhase, State());
		Engine.Run(0.04f);
		Assert.Same(game.gameStates.defeat, State());
	}

	[Fact]
	public void FastHitsAndWaterCrashAtOnce()
	{
		Proxy();
		// With forward speed, here 1 along z, a single wheel hit crashes at once.
		Find<Vehicle>().rigidbody.velocity = new Vector3(0, 0, 1);
		Hit("OBSTACLE", Add<WheelCollider>("Wheel"));
		Assert.True(Playing("fxCrash"));
		// Water needs no contact collider, and touching it starts the splash effect.
		Hit("WATER", null);
		Assert.True(Playing("fxSplash"));
	}

	[Fact]
	public void TheRadarPointsAtTheGoalPinnedToItsRimAndTheGoalLabelShowsItsKind()
	{
		Proxy();
		Radar radar = Add<Radar>("Blip", Add<Transform>("Radar").gameObject);
		// The radar's parent is expected to turn about z with the vehicle's yaw, 90° here.
		Find<Vehicle>().transform.eulerAngles = new Vector3(0, 90, 0);
		Engine.Frame(0.02f);
		// The goal at z 100 puts the blip at y 2.4, which is 0.024 per metre. At (−3000, 0, 4000)
		// the scaled distance would be 120, so the blip is held on a rim of 60 along (−0.6, 0.8),
		// giving (−36, 48).
		Assert.Equal(2.4f, radar.transform.localPosition.y, 3);
		Assert.Equal(90, radar.transform.parent.eulerAngles.z, 3);
		Find<GoalArea>().transform.position = new Vector3(-3000, 0, 4000);
		Engine.Frame(0.02f);
		Assert.Equal(-36, radar.transform.localPosition.x, 3);
		Assert.Equal(48, radar.transform.localPosition.y, 3);

		GoalLabel label = Add<GoalLabel>("Goal");
		label.goalLand = Add<Transform>("Land").gameObject;
		label.goalRing = Add<Transform>("Ring").gameObject;
		// Setting GoalLanding shows the landing marker and hides the ring.
		label.GoalLanding = true;
		Engine.Frame(0.02f);
		Assert.True(label.goalLand.activeSelf);
		Assert.False(label.goalRing.activeSelf);
	}

	[Fact]
	public void TheChaseCameraFollowsBehindAndAboveAndShakes()
	{
		Proxy();
		SmoothFollow follow = Camera.main.GetComponent<SmoothFollow>();
		follow.target = Find<Vehicle>().transform;
		Engine.Run(3);
		// After 3 s the camera settles about 10 behind and 5 above the vehicle, within ±1.
		Assert.InRange(follow.transform.position.z, -11, -9);
		Assert.InRange(follow.transform.position.y, 4, 6);
		Quaternion steady = follow.transform.rotation;
		// A shake must change the rotation within a single frame.
		follow.CameraShake();
		Engine.Frame(0.02f);
		Assert.NotEqual(steady, follow.transform.rotation);
	}

	[Fact]
	public void SwitchCameraTogglesChaseAndCockpitWithTheLevelsDistanceAndHeight()
	{
		// Level 16's chase settings are a distance of 12 and a height of 6.
		Proxy(16);
		Vehicle car = Find<Vehicle>();
		// The cockpit position gets a height of 1 so the test can see the switch place the camera
		// there.
		car.cameraTransform2.localPosition = new Vector3(0, 1, 0);
		ButtonSwitchCamera button = Add<ButtonSwitchCamera>("Switch");
		button.cockpitTop = Add<Transform>("Top").gameObject;
		button.cockpitBottom = Add<Transform>("Bottom").gameObject;
		SmoothFollow follow = Camera.main.GetComponent<SmoothFollow>();
		Engine.Frame(0.02f);
		Assert.Same(car.cameraTarget.transform, follow.target);
		Assert.Equal(new[] { 12f, 6f }, new[] { follow.distance, follow.height });
		Assert.False(button.cockpitTop.activeSelf);

		Click(button);
		// In cockpit mode the camera drops its follow target and becomes a child of the car at
		// cameraTransform2's height. Switching again restores the target and unparents the camera.
		Assert.Null(follow.target);
		Assert.Same(car.transform, follow.transform.parent);
		Assert.Equal(1, follow.transform.localPosition.y, 3);
		Assert.True(button.cockpitBottom.activeSelf);
		Click(button);
		Assert.Same(car.cameraTarget.transform, follow.target);
		Assert.Null(follow.transform.parent);
	}

	[Fact]
	public void EffectsPlayAtAPointOrUnderAParentAndGoAfterTheirDuration()
	{
		Proxy();
		GameObject car = Find<Vehicle>().gameObject;
		// The prefab gets a half-second duration and a y offset of 1. The unparented effect lands
		// at the point plus that offset, (5, 1, 0), and the call returns the duration.
		prefabs.fxCrash.GetComponent<ParticleSystem>().duration = 0.5f;
		prefabs.fxCrash.transform.position = new Vector3(0, 1, 0);
		Assert.Equal(0.5f, EffectManager.PlayUnparentedEffect(prefabs.fxCrash, new Vector3(5, 0, 0)));
		Assert.Equal(new Vector3(5, 1, 0), Engine.Live().First(go => go.name == "fxCrash").transform.position);
		EffectManager.PlayEffect(prefabs.fxSplash, car);
		// This instance is parented under the car with the last argument true. After 0.6 s it is
		// the only fxCrash left, and it still plays at 1.1 s, when the splash has ended.
		EffectManager.PlayEffect(prefabs.fxCrash, car, 0, true);
		Assert.True(EffectManager.IsEffectPlaying(prefabs.fxSplash, car));
		Engine.Run(0.6f);
		Assert.True(EffectManager.IsEffectPlaying(prefabs.fxSplash, car));
		Assert.Equal(1, Engine.Live().Count(go => go.name == "fxCrash"));
		Engine.Run(0.5f);
		Assert.False(EffectManager.IsEffectPlaying(prefabs.fxSplash, car));
		Assert.True(EffectManager.IsEffectPlaying(prefabs.fxCrash, car));
	}

	[Fact]
	public void ARockDetachesOnTerrainTheTractorTurnsAndARoadGetsItsOwnMaterial()
	{
		Proxy();
		Rock rock = Add<Rock>("Rock", Add<Transform>("Cliff").gameObject);
		// A collision with an object on the default layer leaves the rock attached, and one on
		// layer 8 detaches it.
		rock.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = new GameObject("Road") });
		Assert.NotNull(rock.transform.parent);
		rock.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = new GameObject("Terrain") { layer = 8 } });
		Assert.Null(rock.transform.parent);

		RotatingTractor tractor = Add<RotatingTractor>("Tractor");
		MarkerScript marker = Add<MarkerScript>("Marker");
		// Material type 1 with opacity 0.4 gives this road the alpha material at alpha 0.4, while
		// a default marker gets the plain material.
		marker.objectScript.materialType = 1;
		marker.objectScript.surfaceOpacity = 0.4f;
		Renderer road = Add<Renderer>("Road", marker.gameObject);
		road.gameObject.AddComponent<SurfaceScript>();
		Renderer plain = Add<Renderer>("Road", Add<MarkerScript>("Marker").gameObject);
		plain.gameObject.AddComponent<SurfaceScript>();
		Engine.Run(1);
		// The tractor turns by −1 radian per second, so after 1 s its yaw reads 360 − 57.3 ≈
		// 302.7°.
		Assert.Equal(360 - Mathf.Rad2Deg, tractor.transform.eulerAngles.y, 2);
		Assert.Equal(new[] { "surfaceAlphaMaterial", "surfaceMaterial" }, new[] { road.sharedMaterial.name, plain.sharedMaterial.name });
		Assert.Equal(0.4f, road.sharedMaterial.color.a);
		// The loaded alpha material resource keeps alpha 1, so the road's 0.4 sits on a separate
		// material instance.
		Assert.Equal(1, ((Material)Resources.Load("surfaceAlphaMaterial", typeof(Material))).color.a);
	}
}
