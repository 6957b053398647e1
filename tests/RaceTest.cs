/*
 * Plays races of the demo's first two levels through the host: axes are held for a number of
 * frames, keys are pressed once, and results are read from GameStateScript.main, from objects
 * found by type or name, and from lines left in Debug.messages. Most tests begin with startRace,
 * which leaves the truck just past the countdown, and use driveTo to hold the throttle until a
 * given x, the result screen or a 1000-frame cap. Some tests add sleeping boulders, sphere
 * triggers or crash cars, which meet the truck through the stub physics.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTest : GameTest {
	static GameStateScript scene () {
		return (GameStateScript) find<GameScript>().gameState.GetComponent(typeof(GameStateScript));
	}

	static CarScript2D car () {
		return GameStateScript.main.getCar();
	}

	/// <summary>
	/// The loop ends when the truck reaches x, the result screen shows or 1000 frames pass; the
	/// test does not fail here when x is not reached.
	/// </summary>
	static void driveTo (float x) {
		Host.hold("Vertical", 1);
		for (int i = 0; i < 1000 && car().transform.position.x < x && !GameStateScript.main.isInResultScreen(); i++)
			Host.frames(1);
		Host.hold("Vertical", 0);
	}

	static void finish () {
		driveTo(1000);
		Host.frames(1);
	}

	static Transform named (string name) {
		return ((Transform[]) Object.FindObjectsOfType(typeof(Transform))).First(t => t.name == name);
	}

	// Level bodies and sleepers recorded before the chosen truck is spawned and wired; the countdown.
	[Fact]
	public void raceStarts () {
		load(Host.MENU_SCENE);
		// The car type and the prefab's speed are set after the level loads but before its first
		// frame, so the asserts on the truck below prove it is built from playerTypes[2] and wired
		// during that frame.
		GameStateScript.main.setCarType(2);
		Host.loadLevel(GameData.getLevels()[0].scene);
		scene().playerTypes[2].GetComponent<CarScript2D>().maxSpeed = 29;
		// A body under an object tagged sleeper must be put to sleep by the level's first frame.
		GameObject sleeper = new GameObject("Sleepers");
		sleeper.tag = "sleeper";
		GameObject rock = new GameObject("Rock");
		rock.AddComponent<Rigidbody>();
		rock.transform.parent = sleeper.transform;
		ContinuousNitro nitro = find<GameScript>().gameObject.AddComponent<ContinuousNitro>();
		Host.frames(1);
		Assert.True(rock.rigidbody.IsSleeping());
		CarScript2D truck = car();
		Assert.Same(truck.transform, nitro.worldPlayer);
		Assert.Equal(1, truck.nitroValue);
		Assert.Equal("TheCar", truck.name);
		Assert.Equal(29, truck.maxSpeed);
		Assert.Equal(find<GameScript>().gameState, truck.gameState);
		Assert.Same(find<CheckPoints>(), truck.checkPoints);
		Assert.Equal(0, truck.playerId);
		Assert.Same(truck.rigidbody, find<CameraMain>().body);
		Assert.Contains("3", texts());
		Assert.Contains("Gold: 0:06:00", texts());
		Transform crate = named("Crate");
		// The crate, moved away, goes back to its recorded place at (40, 0.5, 3) on
		// resetObjects(0), and the woken rock sleeps again.
		crate.position = new Vector3(45, 4, 3);
		rock.rigidbody.WakeUp();
		scene().resetObjects(0);
		Assert.Equal(new Vector3(40, 0.5f, 3), crate.position);
		Assert.True(rock.rigidbody.IsSleeping());
		// Counting the first frame, the countdown still runs after 146 frames and is over after
		// 156, the 1 + 155 that startRace uses.
		Host.frames(145);
		Assert.True(GameStateScript.main.isInStartCountdown());
		Host.frames(10);
		Assert.False(GameStateScript.main.isInStartCountdown());
		Assert.Contains("Go!", texts());
	}

	// Throttle, brake, tilt and nitro drive the truck; speed and RPM raise the exhaust; the flame burns with nitro; the camera follows and C cycles views.
	[Fact]
	public void drivingControls () {
		startRace();
		CarScript2D truck = car();
		ParticleEmitter exhaust = named("Exhaust").particleEmitter;
		float idle = exhaust.maxEmission;
		Host.hold("Vertical", 1);
		Host.frames(50);
		Assert.True(truck.rigidbody.velocity.x > 5 && truck.engineRPM > truck.minRPM && exhaust.maxEmission > idle);
		Assert.True(find<CameraMain>().transform.position.x > 5);
		// The camera's ground sample hits the terrain, so its height correction stays small.
		Assert.True(find<CameraMain>().heightDifference > -1);
		Assert.False(truck.flameTrail.emit);
		Host.hold("LeftShift", 1);
		Host.frames(2);
		Assert.True(truck.nitroValue > 0 && truck.flameTrail.emit);
		Host.hold("LeftShift", 0);
		// Reverse input while still moving forward counts as braking: speed drops, and with
		// LeftShift released the flame goes out.
		Host.hold("Vertical", -1);
		float speed = truck.rigidbody.velocity.x;
		Host.frames(20);
		Assert.True(truck.braking && truck.rigidbody.velocity.x < speed && !truck.flameTrail.emit);
		Host.hold("Vertical", 0);
		// rotation.z is the quaternion's z component, not an angle; holding Horizontal at 1 must
		// lower it.
		float tilt = truck.transform.rotation.z;
		Host.hold("Horizontal", 1);
		Host.frames(10);
		Assert.True(truck.transform.rotation.z < tilt);
		Host.key(KeyCode.C);
		Assert.Contains("camera 1", Debug.messages);
	}

	// A slow run fails (no medal, gray, no next level); a fast one wins gold, the record sound and the best time.
	[Fact]
	public void finishGivesPlaceMedalSoundAndRecord () {
		startRace();
		// Medal times of 1, 2 and 3 seconds are shorter than this run takes, so it ends fourth,
		// without a medal or Next Level, and grayed.
		scene().medalTimes = new float[] { 1, 2, 3 };
		finish();
		Assert.Equal(4, GameStateScript.main.playerPlace);
		Assert.Contains("No medal", texts());
		Assert.DoesNotContain("Next Level", texts());
		Assert.True(find<GrayscaleEffect>().enabled);
		load(GameData.getLevels()[0].scene);
		Host.frames(155);
		// The level reloaded above has its own medal times again; clearing the messages means the
		// record sound must come from this gold run.
		Debug.messages.Clear();
		finish();
		Assert.Equal(1, GameStateScript.main.playerPlace);
		Assert.Contains("Gold", texts());
		Assert.Contains("Play announcerRecord", Debug.messages);
		Assert.True(HighScores.getBestTime(0) > 0);
		Assert.False(find<GrayscaleEffect>().enabled);
	}

	[Fact]
	public void resultScreenButtons () {
		startRace();
		finish();
		click("Next Level");
		Assert.Equal(GameData.getLevels()[1].scene, Application.loadedLevelName);
		Assert.Same(GameData.getLevels()[1], GameStateScript.main.selectedLevel);
		Host.frames(155);
		finish();
		click("Retry");
		Assert.Equal(GameData.getLevels()[1].scene, Application.loadedLevelName);
		Assert.True(GameStateScript.main.isInStartCountdown());
		Host.frames(155);
		finish();
		click("Back to level select");
		Assert.Equal(Host.MENU_SCENE, Application.loadedLevelName);
		Assert.Contains("This demo contains 2 levels, the Full game contains all the levels.", texts());
	}

	// Rolling straight leaves no new mark; tilted against its motion, rear wheels down, the truck slides and marks.
	[Fact]
	public void wheelsMarkSkidsRaiseDirtAndSplash () {
		startRace();
		driveTo(50);
		CarScript2D truck = car();
		MeshFilter marks = find<Skidmarks>().GetComponent<MeshFilter>();
		Assert.DoesNotContain(marks.mesh.vertices, v => v.x > 1);
		Assert.True(truck.dustBR.particleCount > 0);
		int dirt = truck.dirtBR.particleCount;
		Assert.True(dirt > 0);
		// With waterLevel set to 5 the rear wheel splashes, and dirt stops: its particle count
		// stays the same over the two frames.
		truck.waterLevel = 5;
		Host.hold("Vertical", 1);
		Host.frames(2);
		Assert.True(truck.waterBR.emit);
		Assert.Equal(dirt, truck.dirtBR.particleCount);
		Host.hold("Horizontal", -1);
		Host.frames(20);
		Assert.Contains(marks.mesh.vertices, v => v.x > 50);
	}

	// R: back to the checkpoint before the active one with the bodies restored; just after the start, a restart.
	[Fact]
	public void resetGoesBackToLastCheckPoint () {
		startRace();
		// At x 63, after R the truck stands near x 60, the crate is back within 0.01 of its
		// recorded place and no countdown runs; at x 25 the same key restarts the race.
		driveTo(63);
		Host.frames(1);
		Transform crate = named("Crate");
		crate.position = new Vector3(44, 3, 3);
		Host.key(KeyCode.R);
		Assert.InRange(car().transform.position.x, 59.5f, 60.5f);
		Assert.InRange(Vector3.Distance(crate.position, new Vector3(40, 0.5f, 3)), 0, 0.01f);
		Assert.False(GameStateScript.main.isInStartCountdown());
		load(GameData.getLevels()[0].scene);
		Host.frames(155);
		driveTo(25);
		Host.frames(1);
		Host.key(KeyCode.R);
		Assert.InRange(car().transform.position.x, -0.5f, 0.5f);
		Assert.True(GameStateScript.main.isInStartCountdown());
	}

	[Fact]
	public void escapePausesAndReloadsMenu () {
		startRace();
		Host.key(KeyCode.Escape);
		Assert.Contains("Paused", texts());
		Assert.Equal(0, Time.timeScale);
		float time = scene().currentTime;
		Host.frames(10);
		Assert.Equal(time, scene().currentTime);
		Host.key(KeyCode.Escape);
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain("Paused", texts());
		Assert.True(scene().currentTime > time);
		load(Host.MENU_SCENE);
		MenuManager menu = find<MenuManager>();
		Host.key(KeyCode.Escape);
		Assert.Equal(Host.MENU_SCENE, Application.loadedLevelName);
		Assert.NotSame(menu, find<MenuManager>());
		Assert.NotNull(find<MenuManager>());
	}

	[Fact]
	public void explosionTriggerFiresOnceAndIsRearmed () {
		startRace();
		// The truck passes x 80, is set back to x 60 and passes again, so a trigger between them
		// is crossed twice yet plays its sound once.
		driveTo(80);
		car().transform.position = new Vector3(60, 0.5f, 0);
		driveTo(80);
		ExplosionTrigger trigger = find<ExplosionTrigger>();
		Assert.Single(Debug.messages, "Play explosion");
		Assert.True(trigger.isTriggered);
		Host.key(KeyCode.R);
		Assert.False(trigger.isTriggered);
	}

	[Fact]
	public void hardCrashExplodesAndCounts () {
		startRace();
		CarExploScript fast = crashCar(), slow = crashCar();
		// Relative speed 12 explodes the fast car, counts one crash and swaps in the exploded
		// material; a second hit on it adds no count, and speed 10 leaves the slow car with no
		// material.
		Collision hit = new Collision { relativeVelocity = new Vector3(12, 0, 0), contacts = new[] { new ContactPoint { point = new Vector3(5, 0, 0) } } };
		fast.SendMessage("OnCollisionEnter", hit);
		Assert.Equal(1, GameStateScript.main.playerCrashedCars);
		Assert.Same(fast.explodedMaterial, fast.renderer.material);
		fast.SendMessage("OnCollisionEnter", hit);
		hit.relativeVelocity = new Vector3(10, 0, 0);
		slow.SendMessage("OnCollisionEnter", hit);
		Assert.Equal(1, GameStateScript.main.playerCrashedCars);
		Assert.Null(slow.renderer.material);
	}

	static CarExploScript crashCar () {
		GameObject obj = Scenes.make("Enemy", typeof(Rigidbody), typeof(MeshRenderer));
		CarExploScript script = obj.AddComponent<CarExploScript>();
		obj.transform.position = new Vector3(5, 1, 0);
		GameObject boom = new GameObject("Boom");
		Object.MakePrefab(boom);
		script.explosion = script.exploSparks = boom.transform;
		script.exploSound = Scenes.clip("crash");
		script.explodedMaterial = new Material();
		script.gameState = find<GameScript>().gameState;
		return script;
	}

	// The crash mission ends at its crash limit; the jump mission ends at its time and saves the jump.
	[Fact]
	public void missionsEndTheRun () {
		load(Host.MENU_SCENE);
		Host.loadLevel(GameData.getLevels()[0].scene);
		// The crash mission is added before the level's first frame so it gets wired to the truck;
		// its one-crash limit ends the run within two frames of the hit.
		MissionCarCrash crash = find<GameScript>().gameObject.AddComponent<MissionCarCrash>();
		crash.GUITime = new GameObject("Text").AddComponent<GUIText>();
		crash.gameState = find<GameScript>().gameState;
		crash.maxCrashAmount = 1;
		crash.startTime = 30;
		Host.frames(155);
		Assert.Same(car().transform, crash.worldPlayer);
		Assert.False(GameStateScript.main.isInResultScreen());
		crashCar().SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(12, 0, 0), contacts = new ContactPoint[1] });
		Host.frames(2);
		Assert.True(GameStateScript.main.isInResultScreen());
		Assert.True(find<GrayscaleEffect>().enabled);
		Host.loadLevel(GameData.getLevels()[0].scene);
		// The jump mission runs 2 seconds: after 41 frames the truck is thrown forward at 20 and
		// lifted 5, and the run must end between frame 96 and 106, saving a jump of 10 to 30 where
		// getBestTime(0) reads it.
		MissionJump jump = find<GameScript>().gameObject.AddComponent<MissionJump>();
		jump.GUITime = new GameObject("Text").AddComponent<GUIText>();
		jump.gameState = find<GameScript>().gameState;
		jump.startTime = 2;
		Host.frames(41);
		car().rigidbody.velocity = new Vector3(20, 0, 0);
		car().transform.position += new Vector3(0, 5, 0);
		Host.frames(55);
		Assert.False(GameStateScript.main.isInResultScreen());
		Host.frames(10);
		Assert.True(GameStateScript.main.isInResultScreen());
		Assert.InRange(car().longJumpDistance, 10, 30);
		Assert.Equal(car().longJumpDistance, HighScores.getBestTime(0));
		Assert.True(find<GrayscaleEffect>().enabled);
	}

	// Bridge tilts; wake-up trigger wakes on entry but not when the truck is reset into it; camera mover fires once.
	[Fact]
	public void levelEvents () {
		startRace();
		FlipBridgeScript bridge = new GameObject("Bridge").AddComponent<FlipBridgeScript>();
		bridge.flipSpeed = 2;
		bridge.flipAmount = 0.1f;
		// Two sleeping boulders, woken by triggers at x 20 and x 60; the camera mover's trigger is
		// at x 10.
		Rigidbody early = sleeping(), late = sleeping();
		wake(20, early);
		wake(60, late);
		CameraZMover mover = trigger(10).AddComponent<CameraZMover>();
		mover.cam = find<CameraMain>();
		mover.zAdd = 4;
		Host.frames(5);
		float tilt = bridge.transform.localRotation.z;
		Assert.NotEqual(0, tilt);
		// Driving to 54 passes the triggers at 10 and 20 but not 60, so early wakes and the camera
		// offset gains 4; a second entry of the chassis must leave it at 0.
		driveTo(54);
		Assert.NotEqual(tilt, bridge.transform.localRotation.z);
		Assert.False(early.IsSleeping());
		Assert.Equal(4, mover.cam.posAdd.z);
		mover.cam.posAdd.z = 0;
		mover.SendMessage("OnTriggerEnter", car().transform.Find("CarChassis").collider);
		Assert.Equal(0, mover.cam.posAdd.z);
		// R puts the truck near x 60, inside the late boulder's trigger, yet that boulder must
		// stay asleep.
		Host.key(KeyCode.R);
		Assert.InRange(car().transform.position.x, 59.5f, 60.5f);
		Assert.True(late.IsSleeping());
	}

	static Rigidbody sleeping () {
		Rigidbody body = new GameObject("Boulder").AddComponent<Rigidbody>();
		// The stub physics moves no sleeping body, so the boulder stays at y 50 until woken.
		body.transform.position = new Vector3(0, 50, 20);
		body.Sleep();
		return body;
	}

	/// <summary>
	/// The stub fires OnTriggerEnter once the centre of a non-trigger collider on a body comes
	/// within 2 of this trigger's centre at (x, 1, 0).
	/// </summary>
	static GameObject trigger (float x) {
		GameObject obj = new GameObject("Trigger");
		SphereCollider area = obj.AddComponent<SphereCollider>();
		area.isTrigger = true;
		area.radius = 2;
		obj.transform.position = new Vector3(x, 1, 0);
		return obj;
	}

	static void wake (float x, Rigidbody body) {
		trigger(x).AddComponent<Awake>().bodies = new[] { body };
	}
}
