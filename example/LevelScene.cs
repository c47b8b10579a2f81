/*
 * Builds one playable level in memory. After clearing the engine, it sets the game's static and
 * saved values, then creates every object of the scene as a plain GameObject, adds the game's
 * scripts and assigns their public fields directly, as a saved scene would. The helpers at the end
 * each create an object at a local position under a parent, or add a collider, sound source,
 * animation, timer or gun to one. Order matters at both ends: Engine.reset must run first so
 * nothing from an earlier build remains, and Engine.frame must run last so scripts wake and start
 * only once every field below is set.
 */
using UnityEngine;

/// <summary>
/// The host's part: builds a level's scene from the game's scripts, wired and set as the scene would set them.
/// The world is around the origin, the player looking along +z; the HUD sits 1000 units ahead, where no shot
/// reaches, and its camera looks away from the world, so the HUD's rays meet only the HUD.
/// </summary>
public static class LevelScene
{
	// EnemyManager's table of troops and cars for each level, which the level's enemies must match; later levels take its last row.
	static readonly int[,] enemies = { { 0, 2 }, { 1, 1 }, { 2, 1 }, { 1, 2 }, { 2, 2 }, { 2, 3 }, { 5, 0 }, { 3, 3 }, { 0, 6 }, { 4, 3 } };
	// Where each enemy stands: its angle to the right of the player's forward and its distance. The third rides a path.
	static readonly float[,] spots = { { 0, 40 }, { 35, 40 }, { -20, 60 }, { -35, 60 }, { 60, 60 }, { -60, 60 }, { 20, 80 } };
	/// <summary>
	/// Each name becomes an object both named and tagged with it, in a row at z 120 with x = 10 * i
	/// - 35, so the first stands at x -35 and the eighth at x 35.
	/// </summary>
	static readonly string[] checkpoints = { "startPosition", "startPosition1", "endPosition", "endPosition1", "endPosition2", "gasStation", "repairShop", "sleepingPosition" };

	/// <summary>
	/// level picks the row of the enemy table, gun is stored for the game to read, tank swaps the
	/// rig for a turning head and nozzle, and android only changes the reported platform.
	/// </summary>
	public static void build(int level, int gun, bool tank, bool android)
	{
		Engine.reset();
		GameConstants.levelNo = level;
		GameConstants.gunIndex = gun;
		// This only sets the in-memory pref; it reaches the prefs file when Program calls
		// PlayerPrefs.Save.
		PlayerPrefs.SetInt("Level", level);
		Application.loadedLevelName = "Level_" + level;
		Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;

		// Prefabs wait under an inactive object; their clones are made at the root, active.
		GameObject prefabs = make("Prefabs", null, 0, 0, 0);
		prefabs.SetActive(false);
		GameObject explosion = make("Explosion", prefabs, 0, 0, 0), enemyBullet = make("EnemyBullet", prefabs, 0, 0, 0);
		GameObject muzzleFlash = make("MuzzleFlash", prefabs, 0, 0, 0), cartridge = make("Cartridge", prefabs, 0, 0, 0);
		GameObject playerBullet = make("PlayerBullet", prefabs, 0, 0, 0);

		GameObject sound = make("SoundManager", null, 0, 0, 0);
		SoundManager soundManager = sound.AddComponent<SoundManager>();
		soundManager.bgSource = source(sound, "Ambience");
		// The effects source gets no clip of its own.
		soundManager.effectsSource = source(sound, null);
		soundManager.movementSource = source(sound, "Movement");
		soundManager.trainSound = source(sound, "Train");

		GameObject objectives = make("Objectives", null, 0, 0, 0);
		objectives.AddComponent<TargetManager>();

		// The player: child 0 holds the guns; the rig above it has the fire animations.
		GameObject rig = make(tank ? "Tank" : "PlayerRig", null, 0, 0, 0), head = null, nozzle = null, player;
		// Recoil is the rig's only clip, so it also becomes the Animation's default clip that
		// Play() with no name starts.
		animation(rig, "Recoil", 0.3f);
		if (tank)
		{
			head = make("TankHead", rig, 0, 0, 0);
			nozzle = make("TankNozel", head, 0, 0, 0);
		}
		// In a tank the player hangs under the nozzle, which hangs under the head, so the player
		// turns with both; otherwise it sits straight under the rig.
		player = make("Player", tank ? nozzle : rig, 0, 0, 0);
		JoyStickFPSController controller = player.AddComponent<JoyStickFPSController>();
		GameObject guns = make("Guns", player, 0, 0, 0);
		// Children keep their order of creation, so Rifle is child 0 of Guns and Sniper child 1.
		addGun(guns, "Rifle", false, cartridge);
		addGun(guns, "Sniper", true, cartridge);
		GameObject crossHair = make("Crosshair", player, 0, 0, 1), scope = make("Scope", player, 0, 0, 1);
		scope.SetActive(false);
		GunsManager gunsManager = guns.AddComponent<GunsManager>();
		gunsManager.gunParticles = muzzleFlash;
		gunsManager.crossHair = crossHair;
		gunsManager.scope = scope;
		gunsManager.crossHairCamera = make("CrosshairCamera", player, 0, 0, 0).AddComponent<Camera>();
		gunsManager.zoomLever = make("ZoomLever", player, 0, 0, 0);
		gunsManager.sManager = soundManager;
		gunsManager.joyStickFpsController = controller;
		gunsManager.playerBullet = playerBullet;

		// The five nodes lie at local z 30 to 150, so in the world they run from (-60, 0, 30) to
		// (-60, 0, 150), beside the player.
		GameObject trainPath = make("TrainPath", null, -60, 0, 0);
		for (int i = 0; i < 5; i++) make("T" + i, trainPath, 0, 0, 30 * i + 30);
		trainPath.AddComponent<PathWay>();
		GameObject train = make("Train", null, -60, 0, 0);
		TrainController trainController = train.AddComponent<TrainController>();
		trainController.soundManager = soundManager;
		Way_Points trainWay = train.AddComponent<Way_Points>();
		trainWay.path = trainPath.GetComponent<PathWay>();
		// The train stays still until TrainController's isStoped is set false, which enables this
		// Way_Points and starts the train sound.
		trainWay.enabled = false;

		// EnemyManager's third child holds the enemies; the path comes first so that it has its nodes when they start.
		GameObject manager = make("EnemyManager", null, 0, 0, 0);
		EnemyManager enemyManager = manager.AddComponent<EnemyManager>();
		// spots[2] is -20 degrees at 60 units, so carAt is about (-20.52, 0, 56.38), the third
		// enemy's spot, and the path loop below is centred there.
		Vector3 carAt = point(spots[2, 0], spots[2, 1]);
		GameObject carPath = make("CarPath", make("Paths", manager, 0, 0, 0), carAt.x, carAt.y, carAt.z);
		// The four nodes are the corners of a 20 by 20 square around carAt, walked as a loop
		// because isCircular is set.
		make("C0", carPath, 10, 0, 10); make("C1", carPath, 10, 0, -10); make("C2", carPath, -10, 0, -10); make("C3", carPath, -10, 0, 10);
		carPath.AddComponent<PathWay>().isCircular = true;
		make("Spawns", manager, 0, 0, 0);
		GameObject group = make("Enemies", manager, 0, 0, 0);
		// Levels past the table reuse its last row: level 12 gives row 9, so 4 troops and 3 cars.
		// No row needs more than the 7 spots. A negative level gives an index outside the table
		// and throws.
		int row = System.Math.Min(level, enemies.GetLength(0) - 1), troops = enemies[row, 0];
		for (int i = 0; i < troops + enemies[row, 1]; i++)
		{
			Vector3 at = point(spots[i, 0], spots[i, 1]);
			// The first troops indices are troops and the rest are cars, so level 5 (row {2, 3})
			// makes Troop0, Troop1, Car2, Car3 and Car4.
			GameObject enemy = make((i < troops ? "Troop" : "Car") + i, group, at.x, at.y, at.z);
			enemy.tag = i < troops ? "EnemyTroop" : "EnemyCar";
			make("Muzzle", enemy, 0, 1, 1);
			box(enemy, 3);
			Enemy e = enemy.AddComponent<Enemy>();
			e.shootingRange = 50;
			e.delayBetweenShoot = 3;
			e.hitPower = 3;
			Way_Points way = enemy.AddComponent<Way_Points>();
			way.path = carPath.GetComponent<PathWay>();
			// Every enemy gets a Way_Points on the car path, but only the one at index 2 rides it.
			// At level 5 that is Car2, at level 6 (row {5, 0}) a troop, and at level 0 (two
			// enemies) none.
			way.enabled = i == 2;
			if (i == 2) e.externalGun = make("Turret", enemy, 0, 1, 0);
		}
		// Normal and sniper shots share the one bullet prefab.
		enemyManager.bullet = enemyManager.sniperBullet = enemyBullet;
		enemyManager.explosionParticles = explosion;
		enemyManager.player = player;
		enemyManager.soundManager = soundManager;
		enemyManager.enemyShootingClip = new AudioClip { name = "EnemyShot" };
		enemyManager.enemyMissileClip = new AudioClip { name = "EnemyMissile" };
		enemyManager.joyStickFpsController = controller;

		GameObject checkpointGroup = make("Checkpoints", null, 0, 0, 0);
		for (int i = 0; i < checkpoints.Length; i++) make(checkpoints[i], checkpointGroup, 10 * i - 35, 0, 120).tag = checkpoints[i];

		// The HUD: its objects stand 10 units in front of its camera.
		GameObject hud = make("HUD", null, 0, 0, 1000);
		HudCameraScript h = hud.AddComponent<HudCameraScript>();
		h.HudCamera = hud.AddComponent<Camera>();
		h.audioListener = hud.AddComponent<AudioListener>();
		// This extra source is not stored in any field.
		hud.AddComponent<AudioSource>();
		// Children of HudObj sit at its local z 0, which keeps them 10 units in front of the HUD
		// camera, the same depth sprite gives objects placed straight under the HUD.
		h.hudObj = make("HudObj", hud, 0, 0, 10);
		// Under HudObj the sprite gets z 0, so the pause button stands at (8.5, 4.5, 1010) in the
		// world.
		h.pauseButton = sprite("PauseButton", h.hudObj, 8.5f, 4.5f, "2D/GamePlay/Pause");
		h.raceButton = sprite("FireButton", h.hudObj, 7.5f, -4, "2D/GamePlay/Race2");
		h.CarRaceButton = sprite("CarRaceButton", h.hudObj, -8.5f, 1, "2D/GamePlay/CarRace");
		h.CarbreakButton = sprite("CarBreakButton", h.hudObj, -8.5f, -1, "2D/GamePlay/CarBreak");
		// The buttons need colliders because Physics.Raycast only meets box colliders; the sizes
		// are edge lengths of cubes.
		box(h.pauseButton, 1.2f); box(h.raceButton, 1.5f); box(h.CarRaceButton, 1); box(h.CarbreakButton, 1);
		gunsManager.bulletShots = make("BulletShots", h.hudObj, 7.5f, -2.5f, 0);
		gunsManager.bulletShots.AddComponent<TextMesh>();
		h.lifeAndTimeBar = make("LifeAndTime", hud, -5, 5, 10);
		h.healthBar = sprite("HealthBar", h.lifeAndTimeBar, 0, 0.4f, "2D/GamePlay/Health");
		h.timeBar = sprite("TimeBar", h.lifeAndTimeBar, 0, -0.4f, "2D/GamePlay/Time");
		h.lifesNumber = make("Lives", h.lifeAndTimeBar, 3, 0, 0);
		h.lifesNumber.transform.localScale = new Vector3(0.1f, 0.1f, 1);
		h.lifes = 3;
		h.objectiveDialog = sprite("ObjectiveDialog", hud, 0, -8, "2D/Dialogs/objective");
		h.objectiveText = make("ObjectiveText", h.objectiveDialog, 0, 0, 0);
		h.objectiveText.AddComponent<TextMesh>();
		h.objectiveCheck = sprite("ObjectiveCheck", hud, 2, -3, "2D/Dialogs/Check");
		h.objectiveCheck.SetActive(false);
		// No art is given, so the strip has a renderer with no sprite, and show prints no sprite
		// name for it.
		h.levelStrip = sprite("LevelStrip", hud, -8, 3, null);
		// make adds no depth of its own, so these objects are given z 10 to stand at the sprites'
		// depth.
		h.insideView = make("InsideView", hud, 0, 0, 10);
		h.outsideView = make("OutsideView", hud, 0, 0, 10);
		h.pauseMenu = make("PauseMenu", hud, 0, 0, 10);
		h.pauseMainMenuButton = make("PauseMainMenuButton", h.pauseMenu, 0, 1, 0);
		h.pauseRestartButton = make("PauseRestartButton", h.pauseMenu, 0, 0, 0);
		h.pauseResumeButton = make("PauseResumeButton", h.pauseMenu, 0, -1, 0);
		h.pauseMenu.SetActive(false);
		h.checkListDialog = sprite("CheckList", hud, 6, -5, "2D/Dialogs/CheckList");
		h.blood = sprite("Blood", hud, 0, 0, "2D/GamePlay/Blood");
		h.blood.SetActive(false);
		// Each timer, once its StartTimer is called, sends its message to the HUD object after
		// that many seconds: 3 to start, 15 before the next level, 1 to end the horn.
		h.startTimer = timer("StartTimer", hud, 3, "startFunction");
		h.endTimer = timer("EndTimer", hud, 15, "loadNextLevel");
		h.hornTimer = timer("HornTimer", hud, 1, "stopHorn");
		h.progressBar = sprite("ProgressBar", hud, 0, 2, "2D/GamePlay/Progress");
		AnimationEvent end = new AnimationEvent { time = 3, functionName = "progressBarCompleteTrigger" };
		// The event is at 3 s, the clip's end: advance sends progressBarCompleteTrigger in the
		// frame that passes 3 s and stops the clip in the same frame.
		animation(h.progressBar, "ShowProgress", 3).AddEvent(end);
		// The event's message goes to the progress bar's own scripts, so AnimationEventsScript
		// must sit on the same object to receive it.
		h.progressBar.AddComponent<AnimationEventsScript>().progressBar = h.progressBar;
		// While inactive, the bar's Animation refuses Play and its scripts do not wake.
		h.progressBar.SetActive(false);
		h.steer = make("JoystickBase", hud, -6.5f, -3.5f, 10);
		GameObject knob = make("Joystick", h.steer, 0, 0, 0);
		box(knob, 2);
		// The knob takes the HUD as its camera object, so touches on it are cast through the HUD
		// camera rather than a world camera.
		knob.AddComponent<JoyStick>().cameraObject = hud;
		h.jSFpsController = controller;
		h.soundManager = soundManager;
		h.tObjectives = objectives.AddComponent<TargetObjectives>();
		h.hornClip = new AudioClip { name = "Horn" };
		h.breakClip = new AudioClip { name = "Brake" };
		h.crashSoundClip = new AudioClip { name = "Crash" };
		h.lightSoundClip = new AudioClip { name = "Light" };
		h.ringCollectionClip = new AudioClip { name = "Ring" };

		controller.joyStickObject = knob;
		controller.crossHair = crossHair;
		controller.enemyManager = enemyManager;
		controller.trainController = trainController;
		controller.hudCameraScript = h;
		controller.isTank = tank;
		// head and nozzle exist only in tank mode; otherwise they are null and the controller's
		// tank fields stay unset.
		if (tank)
		{
			controller.TankHead = head.transform;
			controller.TankNozel = nozzle.transform;
		}
		// The level loads: its scripts wake and start in its first frame.
		Engine.frame();
	}

	/// <summary>
	/// Turns forward by angle degrees about y and scales it: 35 degrees at 40 units gives about
	/// (22.94, 0, 32.77), and negative angles go left.
	/// </summary>
	static Vector3 point(float angle, float distance) { return Quaternion.Euler(0, angle, 0) * Vector3.forward * distance; }

	/// <summary>
	/// The parent is set before the position, so x, y and z are local to the parent and turn with
	/// its rotation. With a null parent the object is a root and the values are world coordinates.
	/// </summary>
	static GameObject make(string name, GameObject parent, float x, float y, float z)
	{
		GameObject o = new GameObject(name);
		if (parent != null) o.transform.parent = parent.transform;
		o.transform.localPosition = new Vector3(x, y, z);
		o.transform.localRotation = Quaternion.identity;
		return o;
	}

	// A HUD object at x and y of the HUD; those straight under the HUD stand 10 units in front of its camera.
	static GameObject sprite(string name, GameObject parent, float x, float y, string art)
	{
		// Only objects placed straight under the object named HUD get z 10; any deeper object
		// takes z 0 and its parent's depth.
		GameObject o = make(name, parent, x, y, parent.name == "HUD" ? 10 : 0);
		// The art path becomes the sprite's name, since Resources.Load returns a blank asset named
		// after the path; null art leaves the renderer empty.
		o.AddComponent<SpriteRenderer>().sprite = art == null ? null : (Sprite)Resources.Load(art, typeof(Sprite));
		return o;
	}

	/// <summary>
	/// A cube of the given edge centred on the object; the object's scale does not resize it.
	/// </summary>
	static void box(GameObject o, float size) { o.AddComponent<BoxCollider>().size = new Vector3(size, size, size); }

	static AudioSource source(GameObject o, string clip)
	{
		AudioSource s = o.AddComponent<AudioSource>();
		if (clip != null) s.clip = new AudioClip { name = clip };
		return s;
	}

	/// <summary>
	/// Adds a new Animation component each time it is called, so each object here gets it once.
	/// </summary>
	static AnimationClip animation(GameObject o, string name, float length)
	{
		AnimationClip clip = new AnimationClip { name = name, length = length };
		o.AddComponent<Animation>().AddClip(clip, name);
		return clip;
	}

	/// <summary>
	/// The timer sits at the HUD's own origin and aims its message at the HUD object, where
	/// HudCameraScript receives it.
	/// </summary>
	static Timer timer(string name, GameObject hud, float time, string message)
	{
		Timer t = make(name, hud, 0, 0, 0).AddComponent<Timer>();
		t.time = time;
		t.target = hud;
		t.message = message;
		return t;
	}

	static void addGun(GameObject guns, string name, bool scoped, GameObject cartridge)
	{
		// Both guns stand at the same spot, right of, below and ahead of the player, with the
		// muzzle a further 0.5 ahead.
		GameObject o = make(name, guns, 0.3f, -0.3f, 0.5f);
		make("Model", o, 0, 0, 0);
		Gun gun = o.AddComponent<Gun>();
		gun.power = 50;
		gun.isScoped = scoped;
		// A scoped gun zooms 4 times and an unscoped one 1, that is, not at all.
		gun.scopePower = scoped ? 4 : 1;
		gun.aClip = new AudioClip { name = name + "Shot" };
		gun.muzzlePosition = make("Muzzle", o, 0, 0, 0.5f).transform;
		gun.catridge = cartridge;
		gun.cartridgePosition = make("CartridgePoint", o, 0.1f, 0, 0.2f);
		animation(o, "GunAnimation", 0.2f);
	}
}
