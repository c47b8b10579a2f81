/*
 * Drives the game end to end: each test builds a level with build, which points PlayerPrefs at a
 * fresh temporary file before calling LevelScene.build. It then advances frames with Engine.frame,
 * feeds mouse and touch input or sends messages by name, and asserts on objects looked up by name.
 * Static state such as GameConstants.bulletShot, TargetManager.isObjectiveCompleted and
 * Time.timeScale outlives a test, so the assembly attribute turns off parallel runs and each test
 * starts its own scene. The helpers are internal static so RuleTests can import them with using
 * static.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of shared/jobs.md, each on the scene that the start builds, driven by frames and input.</summary>
public class JobTests
{
	// The screen points of the HUD's buttons and the joystick knob.
	static readonly Vector2 fireButton = new Vector2(712, 74), pauseButton = new Vector2(753, 427), knob = new Vector2(130, 94);

	internal static void build(int level = 5, int gun = 0, bool tank = false, bool android = false)
	{
		// A new GUID per build gives every scene its own prefs file, so values stored by one test,
		// such as GameOver, can't carry into the next. The path is set before the scene is built.
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "shooter-tests-" + Guid.NewGuid() + ".txt");
		LevelScene.build(level, gun, tank, android);
	}
	/// <summary>
	/// Calls Engine.frame n times. An n of zero or below calls it not at all.
	/// </summary>
	internal static void frames(int n) { while (n-- > 0) Engine.frame(); }
	internal static GameObject find(string name) { return GameObject.Find(name); }
	internal static T get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	/// <summary>
	/// Matches on Transform, so every object with that name counts, including instantiated copies
	/// whose names carry the "(Clone)" suffix.
	/// </summary>
	internal static int count(string name) { return UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Count(t => t.name == name); }
	/// <summary>
	/// Aims the player by setting its local yaw and fires by message. It then runs one frame so the
	/// shot's effects are in place before the caller asserts.
	/// </summary>
	internal static void shootAt(float yaw)
	{
		find("Player").transform.localRotation = Quaternion.Euler(0, yaw, 0);
		find("Player").SendMessage("shoot");
		Engine.frame();
	}

	[Fact]
	public void level_start_counts_down_earns_by_tiers_and_ends_in_time_up()
	{
		build();
		HudCameraScript hud = get<HudCameraScript>("HUD");
		// After 119 frames the clock is expected near 208 of 210 seconds and the time bar scaled
		// to the fraction left. Earning is still in the top tier, 200, and the level strip hasn't
		// moved yet.
		frames(119);
		Assert.Equal(208, hud.mytime, 0);
		Assert.Equal(hud.mytime / 210, find("TimeBar").transform.localScale.x, 2);
		Assert.Equal(200, hud.earning);
		Assert.Equal(0, find("LevelStrip").transform.position.x, 0);
		// 62 more frames are expected to bring the strip to x = -8.
		frames(62);
		Assert.Equal(-8, find("LevelStrip").transform.position.x, 3);
		// With half a second left, 31 frames are expected to end the round by time, storing TimeUp
		// and loading the Game Over scene.
		hud.mytime = 0.5f;
		frames(31);
		Assert.Equal("TimeUp", PlayerPrefs.GetString("GameOver"));
		Assert.Equal("Game Over", Application.loadedLevelName);

		// On level 0 the life-and-time panel is absent and the clock doesn't count down: it still
		// reads 210 after 60 frames.
		build(level: 0);
		frames(60);
		Assert.Null(find("LifeAndTime"));
		Assert.Equal(210, get<HudCameraScript>("HUD").mytime);
	}

	[Fact]
	public void dragging_the_knob_turns_the_player_and_plays_the_movement_sound()
	{
		build();
		SoundManager sound = get<SoundManager>("SoundManager");
		// The three calls press on the knob, drag 60 pixels right and hold there for 30 frames
		// before the turn is checked.
		Engine.mouse(true, false, knob);
		Engine.frame();
		Engine.mouse(false, false, new Vector2(190, 94));
		frames(30);
		// 60 pixels is half the knob's radius: 0.72 of full speed, 20 degrees a second at a field of view of 60.
		Assert.Equal(0.5f * 0.72f * 20, find("Player").transform.localEulerAngles.y, 0);
		Assert.True(sound.movementSource.isPlaying);
		// Releasing must recentre the knob and stop the movement sound. Vector3.zero.x is just 0.
		Engine.mouse(false, true, new Vector2(190, 94));
		frames(2);
		Assert.Equal(Vector3.zero.x, get<JoyStick>("Joystick").GetPosition().magnitude);
		Assert.False(sound.movementSource.isPlaying);
	}

	[Fact]
	public void touches_on_the_knob_turn_the_tank_head_and_nozzle_on_android()
	{
		build(tank: true, android: true);
		Engine.touch(TouchPhase.Began, 3, knob);
		Engine.frame();
		// Finger 3 moves 40 pixels left and 40 up. The tank's head is expected to yaw a little
		// left and its nozzle to pitch up, while the player's own yaw stays 0.
		Engine.touch(TouchPhase.Moved, 3, new Vector2(90, 134));
		frames(30);
		Assert.InRange(find("TankHead").transform.localEulerAngles.y, 350, 359.9f);
		Assert.InRange(find("TankNozel").transform.localEulerAngles.x, 320, 359.9f);
		Assert.Equal(0, find("Player").transform.localEulerAngles.y);
	}

	[Fact]
	public void a_touch_on_the_fire_button_fires_the_gun_along_the_crosshair()
	{
		build();
		// Finger 1 on the fire button swaps in the pressed sprite, plays the rifle animation and
		// shot sound, and spawns one muzzle flash and one cartridge. Troop0 is killed within that
		// same frame.
		Engine.touch(TouchPhase.Began, 1, fireButton);
		Engine.frame();
		Assert.Equal("2D/GamePlay/Race", get<SpriteRenderer>("FireButton").sprite.name);
		Assert.True(find("Rifle").animation.isPlaying);
		Assert.Equal("RifleShot", get<SoundManager>("SoundManager").effectsSource.played.name);
		Assert.Equal(1, count("MuzzleFlash(Clone)"));
		Assert.Equal(1, count("Cartridge(Clone)"));
		Assert.Null(find("Troop0"));
		// The muzzle flash is gone within 4 frames.
		frames(4);
		Assert.Equal(0, count("MuzzleFlash(Clone)"));
		Engine.touch(TouchPhase.Ended, 1, fireButton);
		Engine.frame();
		Assert.Equal("2D/GamePlay/Race2", get<SpriteRenderer>("FireButton").sprite.name);
		Assert.False(find("Rifle").animation.isPlaying);

		// A finger that slides off the button before it is lifted stops firing too.
		Engine.touch(TouchPhase.Began, 2, fireButton);
		Engine.frame();
		Engine.touch(TouchPhase.Ended, 2, new Vector2(400, 300));
		Engine.frame();
		Assert.Equal("2D/GamePlay/Race2", get<SpriteRenderer>("FireButton").sprite.name);
		Assert.False(find("Rifle").animation.isPlaying);
	}

	[Fact]
	public void killing_the_levels_targets_completes_the_level()
	{
		// Level 1's targets are one troop and one car. Yaw 0 hits the troop and yaw 35 supplies
		// the car shot.
		build(level: 1);
		shootAt(0);
		Assert.Null(find("Troop0"));
		Assert.Equal(1, count("Explosion(Clone)"));
		Assert.Equal("Level_1", Application.loadedLevelName);
		// The explosion is gone within 90 frames.
		frames(90);
		Assert.Equal(0, count("Explosion(Clone)"));
		shootAt(35);
		Assert.Equal("LevelComplete", PlayerPrefs.GetString("GameOver"));
		Assert.Equal("Game Over", Application.loadedLevelName);

		// Past the table's last row, a level takes that row's targets: 4 troops and 3 cars.
		build(level: 12);
		EnemyManager manager = get<EnemyManager>("EnemyManager");
		for (int i = 0; i < 4; i++) manager.updateEnemyKillCount();
		for (int i = 0; i < 2; i++) manager.updateCarShotCount();
		Assert.False(manager.checkIfLevelComplete());
		manager.updateCarShotCount();
		Assert.True(manager.checkIfLevelComplete());
	}

	[Fact]
	public void a_car_rides_its_circular_path()
	{
		build();
		// The car's node index is expected to wrap from 3 back to 0 within 600 frames. Unlike the
		// train at its end, the car stays enabled.
		Way_Points car = get<Way_Points>("Car2");
		Vector3 start = car.transform.position;
		bool looped = false;
		for (int i = 0; i < 600; i++)
		{
			int before = car.currentNodeIndex;
			Engine.frame();
			looped |= before == 3 && car.currentNodeIndex == 0;
		}
		Assert.True(looped);
		Assert.True(car.enabled);
		Assert.NotEqual(start.z, car.transform.position.z);
	}

	[Fact]
	public void enemies_in_range_shoot_the_player_down()
	{
		build();
		JoyStickFPSController player = get<JoyStickFPSController>("Player");
		while (player.playerHealth == 125) Engine.frame();
		Assert.Equal(119, player.playerHealth);
		Assert.Equal(119f / 125, find("HealthBar").transform.localScale.x, 4);
		Assert.NotNull(find("Blood"));
		Assert.Equal("EnemyMissile", get<SoundManager>("SoundManager").effectsSource.played.name);
		Assert.Equal(2, count("EnemyBullet(Clone)"));
		// The blood effect is gone 2 frames later.
		frames(2);
		Assert.Null(find("Blood"));
		// With 4 health left, the hits that follow within 200 frames end the round as Crash.
		player.playerHealth = 4;
		frames(200);
		Assert.Equal("Crash", PlayerPrefs.GetString("GameOver"));
		Assert.Equal("Game Over", Application.loadedLevelName);
	}

	[Fact]
	public void the_scope_opens_only_on_a_scoped_gun_and_closes_back_to_sixty()
	{
		// Gun 1 has a scope. The first enableScope shows it and hides the crosshair and gun model.
		// The second closes it and resets the field of view to 60 and the lever's height to 0,
		// from the 20 and 2 set here.
		build(gun: 1);
		find("Player").SendMessage("enableScope");
		Assert.NotNull(find("Scope"));
		Assert.Null(find("Crosshair"));
		Assert.Null(find("Model"));
		get<Camera>("CrosshairCamera").fieldOfView = 20;
		find("ZoomLever").transform.localPosition = new Vector3(0, 2, 0);
		find("Player").SendMessage("enableScope");
		Assert.Equal(60, get<Camera>("CrosshairCamera").fieldOfView);
		Assert.Equal(0, find("ZoomLever").transform.localPosition.y);
		Assert.Null(find("Scope"));
		Assert.NotNull(find("Model"));

		// Gun 0 has no scope, so the same message leaves the crosshair up.
		build(gun: 0);
		find("Player").SendMessage("enableScope");
		Assert.Null(find("Scope"));
		Assert.NotNull(find("Crosshair"));
	}

	[Fact]
	public void each_shot_is_counted_and_the_last_one_ends_the_game_while_enemies_are_left()
	{
		build();
		// The counter reads shots over 50. Setting bulletShot to 49 makes the next shot the 50th,
		// and a miss at yaw -80 with enemies left ends the round as Crash.
		find("Player").SendMessage("shoot");
		Assert.Equal("1/50", get<TextMesh>("BulletShots").text);
		Assert.Equal("RifleShot", get<SoundManager>("SoundManager").effectsSource.played.name);
		Engine.frame();
		Assert.Null(find("Troop0"));
		GameConstants.bulletShot = 49;
		shootAt(-80);
		Assert.Equal("Crash", PlayerPrefs.GetString("GameOver"));
	}

	[Fact]
	public void a_win_on_the_last_bullet_stays_a_win()
	{
		// On level 1 the second hit both completes the level and uses the 50th bullet. The win
		// must stand, and the next build must clear the objective flag.
		build(level: 1);
		shootAt(0);
		GameConstants.bulletShot = 49;
		shootAt(35);
		Assert.Equal("LevelComplete", PlayerPrefs.GetString("GameOver"));
		Assert.True(TargetManager.isObjectiveCompleted);
		build(level: 1);
		Assert.False(TargetManager.isObjectiveCompleted);
	}

	[Fact]
	public void the_pause_button_stops_the_game_and_resume_undoes_it()
	{
		build();
		HudCameraScript hud = get<HudCameraScript>("HUD");
		// One life is lost before pausing. After resuming, a second loss brings lifes to 1, so the
		// paused frames in between don't block it.
		hud.consumeLife();
		// A press and release on the pause button set timeScale to 0, swap the HUD for the pause
		// menu and disable the HUD's listener. mytime then holds still over 60 frames.
		Engine.mouse(true, false, pauseButton);
		Engine.frame();
		Engine.mouse(false, true, pauseButton);
		Engine.frame();
		Assert.Equal(0, Time.timeScale);
		Assert.Null(find("HudObj"));
		Assert.NotNull(find("PauseMenu"));
		Assert.False(get<AudioListener>("HUD").enabled);
		float time = hud.mytime;
		frames(60);
		Assert.Equal(time, hud.mytime);
		find("HUD").SendMessage("resumeFunction");
		Assert.Equal(1, Time.timeScale);
		Assert.NotNull(find("HudObj"));
		Assert.Null(find("PauseMenu"));
		Assert.True(get<AudioListener>("HUD").enabled);
		hud.consumeLife();
		Assert.Equal(1, hud.lifes);
	}

	[Fact]
	public void a_checkpoint_runs_its_progress_bar_one_at_a_time()
	{
		build();
		HudCameraScript hud = get<HudCameraScript>("HUD");
		GameObject gasStation = find("gasStation"), repairShop = find("repairShop");
		// A second showProgressBar while the first still runs is dropped. After 181 frames only
		// the gas station is done, hidden and checked off, and the repair shop is untouched.
		find("HUD").SendMessage("showProgressBar", gasStation);
		find("HUD").SendMessage("showProgressBar", repairShop);
		Assert.NotNull(find("ProgressBar"));
		frames(181);
		Assert.True(hud.gasStation);
		Assert.False(gasStation.activeSelf);
		Assert.NotNull(find("ObjectiveCheck"));
		Assert.Null(find("ProgressBar"));
		Assert.False(hud.repairShop);
		Assert.True(repairShop.activeSelf);

		// Reaching an end position completes the level and hides the HUD. The Game Over scene
		// loads only after 15 * 60 + 2 more frames.
		find("HUD").SendMessage("showProgressBar", find("endPosition1"));
		frames(181);
		Assert.True(hud.endPosition);
		Assert.Equal("LevelComplete", PlayerPrefs.GetString("GameOver"));
		Assert.Null(find("HudObj"));
		frames(15 * 60 + 2);
		Assert.Equal("Game Over", Application.loadedLevelName);
	}

	[Fact]
	public void dialogs_rise_and_fall_sounds_play_and_lives_go_one_at_a_time()
	{
		build();
		HudCameraScript hud = get<HudCameraScript>("HUD");
		AudioSource audio = get<AudioSource>("HUD");
		// The dialog is expected at y = -3 after 61 frames and at -8 after 120 more. The checklist
		// then follows at 5 after 90 frames and at -5 after 120.
		find("HUD").SendMessage("showGasStationDialog");
		frames(61);
		Assert.Equal(-3, find("ObjectiveDialog").transform.position.y, 3);
		frames(120);
		Assert.Equal(-8, find("ObjectiveDialog").transform.position.y, 3);
		frames(90);
		Assert.Equal(5, find("CheckList").transform.position.y, 3);
		frames(120);
		Assert.Equal(-5, find("CheckList").transform.position.y, 3);

		find("HUD").SendMessage("playHorn");
		Assert.Equal("Horn", audio.played.name);
		find("HUD").SendMessage("playBreakSound");
		Assert.Equal("Brake", audio.played.name);
		// Clearing played shows that a repeated brake sound plays nothing.
		audio.played = null;
		find("HUD").SendMessage("playBreakSound");
		Assert.Null(audio.played);

		// Two losses in a row take only one life and play the crash sound. The lives bar reaches
		// 0.2 x scale 19 frames later, and after 60 more frames a loss counts again.
		find("HUD").SendMessage("consumeLife");
		find("HUD").SendMessage("consumeLife");
		Assert.Equal(2, hud.lifes);
		Assert.Equal("Crash", audio.played.name);
		frames(19);
		Assert.Equal(0.2f, find("Lives").transform.localScale.x, 2);
		frames(60);
		find("HUD").SendMessage("consumeLife");
		Assert.Equal(1, hud.lifes);

		// On level 0 both back-to-back losses count, leaving 1 where level 5 left 2.
		build(level: 0);
		find("HUD").SendMessage("consumeLife");
		find("HUD").SendMessage("consumeLife");
		Assert.Equal(1, get<HudCameraScript>("HUD").lifes);
	}

	[Fact]
	public void the_train_starts_and_stops_with_its_sound()
	{
		build();
		AudioSource sound = get<SoundManager>("SoundManager").trainSound;
		// The first toggle starts the train and its sound. The second stops both, so z holds still
		// over the next 30 frames.
		find("Player").SendMessage("toggleTrainStart");
		frames(30);
		Assert.True(sound.isPlaying);
		Assert.True(find("Train").transform.position.z > 10);
		find("Player").SendMessage("toggleTrainStart");
		float z = find("Train").transform.position.z;
		frames(30);
		Assert.False(sound.isPlaying);
		Assert.Equal(z, find("Train").transform.position.z);
	}

	[Fact]
	public void removing_ads_lasts_across_a_restart_and_reset_clears_the_round()
	{
		string file = Path.Combine(Path.GetTempPath(), "shooter-tests-" + Guid.NewGuid() + ".txt");
		// The path is assigned again after DisableAds, and removeads must still read 1 from the
		// same file.
		PlayerPrefs.path = file;
		GameConstants.DisableAds();
		PlayerPrefs.path = file;
		Assert.Equal(1, PlayerPrefs.GetInt("removeads"));
		// The restore button counts as disabled only once unlocked is also set.
		Assert.False(GameConstants.isRestoreButtonDisabled());
		PlayerPrefs.SetInt("unlocked", 1);
		Assert.True(GameConstants.isRestoreButtonDisabled());
		File.Delete(file);

		// Reset must clear all four game-state flags and the coin total.
		GameConstants.isGameOver = GameConstants.isCrashed = GameConstants.isGamePaused = GameConstants.isMissionFailed = true;
		GameConstants.totalCoins = 30;
		GameConstants.Reset();
		Assert.False(GameConstants.isGameOver || GameConstants.isCrashed || GameConstants.isGamePaused || GameConstants.isMissionFailed);
		Assert.Equal(0, GameConstants.totalCoins);
	}

	class FoundSingleton : Analytics.MonoSingleton<FoundSingleton> { }
	class MadeSingleton : Analytics.MonoSingleton<MadeSingleton> { }

	[Fact]
	public void a_singleton_is_found_or_made_kept_across_loads_and_gone_for_good_once_destroyed()
	{
		Engine.reset();
		// Instance returns a component already in the scene or makes one when none exists. After a
		// level load only the made one survives, and once it is destroyed, Instance stays null
		// even for a newly added component.
		FoundSingleton found = new GameObject("Found").AddComponent<FoundSingleton>();
		Assert.Same(found, FoundSingleton.Instance);
		MadeSingleton made = MadeSingleton.Instance;
		Assert.NotNull(made);
		Application.LoadLevel("Next");
		Engine.frame();
		Assert.Same(made, MadeSingleton.Instance);
		Assert.Null(FoundSingleton.Instance);
		UnityEngine.Object.Destroy(made.gameObject);
		Engine.frame();
		Assert.Null(MadeSingleton.Instance);
		new GameObject("Again").AddComponent<MadeSingleton>();
		Assert.Null(MadeSingleton.Instance);
	}
}
