// The scenes that Unity's editor would hold, laid out in code: the menu, and one race layout that
// serves every level. Textures and sounds are blank placeholders with names.
using System;
using UnityEngine;

/// <summary>
/// Host.loadLevel calls menu or race after clearing the old scene, so every object built here is
/// new; the host's frame loop sends Awake and Start to the behaviours added here on the frame after
/// the load.
/// </summary>
public class Scenes {
	/// <summary>
	/// Adds the listed components in order, so callers can read them back at once with
	/// GetComponent; with no types the object gets only what new GameObject gives it.
	/// </summary>
	public static GameObject make (string name, params Type[] components) {
		GameObject obj = new GameObject(name);
		foreach (Type type in components)
			obj.AddComponent(type);
		return obj;
	}

	/// <summary>
	/// Every placeholder has the same 256 by 128 size, so only its name tells one texture from
	/// another.
	/// </summary>
	public static Texture texture (string name) {
		Texture tex = new Texture();
		tex.name = name;
		tex.width = 256;
		tex.height = 128;
		return tex;
	}

	/// <summary>
	/// Names run from name0 up to one below count, e.g. textures("medal", 4) gives medal0 to
	/// medal3; a count of 0 gives an empty array.
	/// </summary>
	public static Texture[] textures (string name, int count) {
		Texture[] list = new Texture[count];
		for (int i = 0; i < count; i++)
			list[i] = texture(name + i);
		return list;
	}

	public static AudioClip clip (string name) {
		AudioClip sound = new AudioClip();
		sound.name = name;
		// With a length of 1, OneShotAudio.Play destroys its sound object one second after
		// starting any of these clips.
		sound.length = 1;
		return sound;
	}

	/// <summary>
	/// The game state; in a race it carries the race's screen and the announcer. The first one made
	/// becomes GameStateScript.main.
	/// </summary>
	private static GameObject gameState (LevelData level, bool inRace) {
		GameObject obj = make("GameState", typeof(GameStateScript));
		GameStateScript state = (GameStateScript) obj.GetComponent(typeof(GameStateScript));
		state.selectedLevel = level;
		state.showMedalLimits = inRace;
		// The menu's state stops here, with no race screen and no announcer.
		if (!inRace)
			return obj;
		state.lapAmount = 1;
		// One lap, with medal limits of 6, 8 and 10 seconds, which InGameUIScript lists as Gold,
		// Silver and Bronze during the countdown.
		state.medalTimes = new float[] { 6, 8, 10 };
		// The race screen has to share this object, because InGameUIScript reads the clock and
		// medal times with GetComponent on its own object.
		uiTextures((InGameUIScript) obj.AddComponent(typeof(InGameUIScript)));
		AnnouncerAudioHandler announcer = (AnnouncerAudioHandler) obj.AddComponent(typeof(AnnouncerAudioHandler));
		// AnnouncerAudioHandler.playSound plays through this object's audio source, so the source
		// is needed here.
		obj.AddComponent(typeof(AudioSource));
		announcer.missionRecordSound = clip("announcerRecord");
		announcer.missionSuccessSound = clip("announcerSuccess");
		announcer.missionFailSound = clip("announcerFail");
		state.announcer = announcer;
		return obj;
	}

	private static void uiTextures (InGameUIScript ui) {
		ui.texTop5 = texture("top5");
		ui.texTrucks = textures("truckIcon", 5);
		// There are four medal textures because InGameUIScript draws texMedals[playerPlace - 1],
		// so index 3 goes with its "No medal" entry.
		ui.texMedals = textures("medal", 4);
	}

	private static T menu<T> (string name) where T : AbstractMenuHandler {
		T handler = (T) make(name).AddComponent(typeof(T));
		// A disabled menu still gets Awake, but the host sends it no Start, Update or OnGUI until
		// something enables it.
		handler.enabled = false;
		return handler;
	}

	public static void menu () {
		// The menu uses the first level as its selected level.
		GameObject state = gameState(GameData.getLevels()[0], false);
		UIAudioPlayer audioPlayer = (UIAudioPlayer) make("UIAudio", typeof(AudioSource)).AddComponent(typeof(UIAudioPlayer));
		audioPlayer.pressSound = clip("press");
		audioPlayer.selectSound = clip("select");
		// BGMusicPlayer's Awake sets up and plays the object's AudioSource, so the source must be
		// added by make before this component.
		BGMusicPlayer music = (BGMusicPlayer) make("Music", typeof(AudioSource)).AddComponent(typeof(BGMusicPlayer));
		music.music = clip("menuMusic");
		VersionUpdater updater = (VersionUpdater) make("VersionUpdater").AddComponent(typeof(VersionUpdater));
		// The ui for the campaign Top 5 dialog; its OnGUI draws nothing here, because it returns
		// as soon as the game state is not in a game.
		InGameUIScript ui = (InGameUIScript) make("InGameUI").AddComponent(typeof(InGameUIScript));
		uiTextures(ui);

		MainMenuHandler main = menu<MainMenuHandler>("mainMenu");
		CampaignMenuHandler campaign = menu<CampaignMenuHandler>("campaignMenu");
		CarMenuHandler cars = menu<CarMenuHandler>("carMenu");
		SetupMenuHandler setup = menu<SetupMenuHandler>("setupMenu");
		HelpMenuHandler help = menu<HelpMenuHandler>("helpMenu");
		main.campaignMenu = campaign.gameObject;
		main.setupMenu = setup.gameObject;
		main.helpMenu = help.gameObject;
		main.versionUpdater = updater;
		campaign.nextMenu = cars.gameObject;
		// Each submenu goes back to the main menu; help is the only one given no game state.
		campaign.mainMenu = cars.mainMenu = setup.mainMenu = help.mainMenu = main.gameObject;
		campaign.gameState = cars.gameState = setup.gameState = state;
		campaign.levelIcons = textures("levelIcon", 25);
		campaign.levelIconsDemo = textures("levelIconDemo", 2);
		campaign.medals = textures("medal", 4);
		campaign.top5Dialog.ui = ui;
		help.helpTextures = textures("help", 4);
		// The five menus share one header texture.
		main.headerImage = campaign.headerImage = cars.headerImage = setup.headerImage = help.headerImage = texture("header");

		// MenuManager is built last, so each of its fields points to an object that already
		// exists.
		MenuManager manager = (MenuManager) make("MenuManager").AddComponent(typeof(MenuManager));
		manager.audioPlayer = audioPlayer;
		manager.firstMenu = main.gameObject;
		manager.firstMenuLevelSelect = campaign.gameObject;
		manager.skin = new GUISkin();
	}

	/// <summary>
	/// The race: game state, the race object with checkpoints along +x, the camera, the start, the
	/// skid marks, a crate and an explosion trigger beside the track, and the five truck prefabs.
	/// </summary>
	public static void race (LevelData level) {
		GameObject stateObject = gameState(level, true);
		GameStateScript state = (GameStateScript) stateObject.GetComponent(typeof(GameStateScript));
		// Five trucks, indexed 0 to 4, one for each of the five truck icons.
		state.playerTypes = new Transform[5];
		for (int i = 0; i < 5; i++)
			state.playerTypes[i] = truck("Truck" + i).transform;

		GameObject cam = make("Main Camera", typeof(Camera), typeof(CameraMain), typeof(GrayscaleEffect));
		// The MainCamera tag is what Unity's Camera.main looks for.
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 5, -20);
		((GrayscaleEffect) cam.GetComponent(typeof(GrayscaleEffect))).enabled = false;
		GameObject start = make("StartPosition");
		start.transform.position = new Vector3(0, 2, 0);
		make("Skidmarks", typeof(Skidmarks), typeof(MeshFilter), typeof(MeshRenderer));

		// The crate stands at x 40, between the first checkpoint at 30 and the second at 60, and 3
		// off the track in z.
		GameObject crate = make("Crate", typeof(Rigidbody), typeof(BoxCollider));
		crate.transform.position = new Vector3(40, 0.5f, 3);
		GameObject trigger = make("ExplosionTrigger", typeof(SphereCollider), typeof(AudioSource), typeof(ExplosionTrigger));
		trigger.transform.position = new Vector3(70, 1, 3);
		SphereCollider area = (SphereCollider) trigger.GetComponent(typeof(SphereCollider));
		area.isTrigger = true;
		// A radius of 5 makes the trigger cover x 65 to 75, between the checkpoints at 60 and 90.
		area.radius = 5;
		trigger.audio.clip = clip("explosion");
		GameObject explosion = make("Explosion", typeof(ParticleEmitter));
		UnityEngine.Object.MakePrefab(explosion);
		((ExplosionTrigger) trigger.GetComponent(typeof(ExplosionTrigger))).explosion = explosion.transform;

		GameObject raceObject = make("Race", typeof(GameScript), typeof(CheckPoints));
		CheckPoints checkPoints = (CheckPoints) raceObject.GetComponent(typeof(CheckPoints));
		checkPoints.worldObjects = new GameObject[4];
		// Checkpoint i sits at x 30 * (i + 1), e.g. i = 2 gives 90, so the four sit at 30, 60, 90
		// and 120.
		for (int i = 0; i < 4; i++) {
			checkPoints.worldObjects[i] = make("CheckPoint" + i, typeof(MeshRenderer));
			checkPoints.worldObjects[i].transform.position = new Vector3(30 * (i + 1), 1, 0);
		}
		checkPoints.gameState = stateObject;
		// Kept equal to the game state's lapAmount of 1, which CarScript2D.raceEnd checks.
		checkPoints.lapAmount = 1;
		checkPoints.materialActive = new Material();
		checkPoints.materialActive.name = "active";
		checkPoints.materialInactive = new Material();
		checkPoints.materialInactive.name = "inactive";
		GameScript game = (GameScript) raceObject.GetComponent(typeof(GameScript));
		game.cam = cam.transform;
		game.playerPosition = start.transform;
		game.gameState = stateObject;
	}

	/// <summary>
	/// A truck prefab: the body with the driving script, a chassis collider, four wheels, the
	/// wheel emitters, the exhaust, a flame trail and a headlight.
	/// </summary>
	private static GameObject truck (string name) {
		// CarScript2D drives the truck through this Rigidbody in FixedUpdate.
		GameObject body = make(name, typeof(Rigidbody), typeof(CarScript2D));
		CarScript2D car = (CarScript2D) body.GetComponent(typeof(CarScript2D));
		GameObject chassis = child(body, "CarChassis", new Vector3(0, 1, 0), typeof(SphereCollider));
		((SphereCollider) chassis.GetComponent(typeof(SphereCollider))).radius = 1;
		// For i below 2 a wheel sits at x 1.5, at the front, and even i puts it at z 0.8, e.g. BL
		// (i = 3) sits at (-1.5, 0, -0.8).
		string[] wheels = { "FR", "FL", "BR", "BL" };
		// The wheels' forward axis points the way the truck drives, +x.
		for (int i = 0; i < 4; i++)
			child(body, wheels[i], new Vector3(i < 2 ? 1.5f : -1.5f, 0, i % 2 == 0 ? 0.8f : -0.8f), typeof(Rigidbody), typeof(SphereCollider), typeof(CarScriptTires))
				.transform.localRotation = Quaternion.Euler(0, 90, 0);
		// Water gets no script, while dust, dirt and exhaust each get a script that is handed the
		// truck.
		car.waterBR = emitter(body, "Water", null);
		car.dustBR = emitter(body, "Dust", typeof(DustParticleScript));
		car.dirtBR = emitter(body, "Dirt", typeof(DirtParticleScript));
		emitter(body, "Exhaust", typeof(ExhaustParticleScript));
		car.flameTrail = (FlameTrail) child(body, "Flame", new Vector3(-2, 1, 0), typeof(FlameTrail)).GetComponent(typeof(FlameTrail));
		car.flameTrail.material = new Material();
		// The headlight sits 2 ahead of the body and the flame 2 behind it.
		child(body, "Headlight", new Vector3(2, 1, 0), typeof(Light));
		UnityEngine.Object.MakePrefab(body);
		return body;
	}

	private static GameObject child (GameObject parent, string name, Vector3 localPosition, params Type[] components) {
		GameObject obj = make(name, components);
		// The parent is set first, so localPosition is measured from the truck body.
		obj.transform.parent = parent.transform;
		obj.transform.localPosition = localPosition;
		return obj;
	}

	private static ParticleEmitter emitter (GameObject body, string name, Type script) {
		// Every emitter sits 1.5 behind the body's centre, with emission off and capped at 50.
		GameObject obj = child(body, name, new Vector3(-1.5f, 0, 0), typeof(ParticleEmitter));
		ParticleEmitter particles = obj.particleEmitter;
		particles.maxEmission = 50;
		particles.emit = false;
		if (script != null) {
			MonoBehaviour effect = (MonoBehaviour) obj.AddComponent(script);
			// The car field is set by reflection, so any script passed in needs a public field
			// named car that can hold a CarScript2D.
			effect.GetType().GetField("car").SetValue(effect, body.GetComponent(typeof(CarScript2D)));
		}
		return particles;
	}
}
