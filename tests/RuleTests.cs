/*
 * Checks the edge cases the jobs rest on, each on its own scene from JobTests' build, whose
 * helpers come in through using static. The cases are target counts, repeated hits, earning tiers,
 * turn clamps, the knob's radius and axis, and the path riders' speed, end and start node.
 */
using UnityEngine;
using Xunit;
using static JobTests;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests
{
	[Fact]
	public void the_level_is_complete_at_and_above_both_targets_only()
	{
		// Level 1 needs one kill and one car shot, and the level stays complete past both.
		build(level: 1);
		EnemyManager manager = get<EnemyManager>("EnemyManager");
		Assert.False(manager.checkIfLevelComplete());
		manager.updateEnemyKillCount();
		Assert.False(manager.checkIfLevelComplete());
		manager.updateCarShotCount();
		Assert.True(manager.checkIfLevelComplete());
		manager.updateEnemyKillCount();
		manager.updateCarShotCount();
		Assert.True(manager.checkIfLevelComplete());
	}

	[Fact]
	public void an_enemy_hit_again_before_it_goes_is_counted_once()
	{
		build(level: 6);
		// Five shots before any frame runs hit Troop0 only once: there is one explosion, and level
		// 6 isn't completed.
		for (int i = 0; i < 5; i++) find("Player").SendMessage("shoot");
		Engine.frame();
		Assert.Null(find("Troop0"));
		Assert.Equal(1, count("Explosion(Clone)"));
		Assert.Equal("Level_6", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(0.81f, 200)]
	[InlineData(0.8f, 150)]
	[InlineData(0.5f, 120)]
	[InlineData(0.3f, 90)]
	public void earning_follows_the_tiers_and_the_later_tier_wins_on_an_edge(float timeLeft, int earning)
	{
		build();
		HudCameraScript hud = get<HudCameraScript>("HUD");
		hud.isPause = true;
		// At exactly 0.8 the lower tier, 150, applies. Just above it, 0.81 earns 200.
		hud.timeBarValue = timeLeft;
		hud.gameCalculation();
		Assert.Equal(earning, hud.earning);
	}

	[Theory]
	[InlineData(false, 0, 100, 0, 89.9f)]
	[InlineData(false, 0, 250, 0, 270.1f)]
	[InlineData(false, 300, 0, 320, 0)]
	[InlineData(false, 20, 0, 6, 0)]
	[InlineData(true, 20, 100, 6, 89.9f)]
	[InlineData(true, 300, 250, 320, 270.1f)]
	public void turning_is_clamped_to_the_front(bool tank, float pitch, float yaw, float clampedPitch, float clampedYaw)
	{
		// Each row turns past a limit: yaw 100 clamps to 89.9 and 250 to 270.1, while pitch 300
		// clamps to 320 and 20 to 6. The limits are the same for the player and the tank's head
		// and nozzle, and roll returns to 0.
		build(tank: tank);
		Transform pitched = find(tank ? "TankNozel" : "Player").transform, yawed = find(tank ? "TankHead" : "Player").transform;
		// A little roll, as turning on two axes leaves, sets the player's clamp going.
		yawed.localEulerAngles = new Vector3(0, yaw, tank ? 0 : 1);
		pitched.localEulerAngles = new Vector3(pitch, tank ? 0 : yaw, tank ? 0 : 1);
		Engine.frame();
		Assert.Equal(clampedPitch, pitched.localEulerAngles.x, 2);
		Assert.Equal(clampedYaw, yawed.localEulerAngles.y, 2);
		Assert.Equal(0, pitched.localEulerAngles.z, 2);
	}

	[Fact]
	public void the_knob_stays_within_its_radius_and_on_its_free_axis()
	{
		build();
		JoyStick joyStick = get<JoyStick>("Joystick");
		// A 500-pixel drag caps the knob at 1.5. With isVertical set, a diagonal drag of 42 pixels
		// each way keeps only y, about 1.5 / 3.
		Engine.mouse(true, false, new Vector2(130, 94));
		Engine.frame();
		Engine.mouse(false, false, new Vector2(630, 94));
		Engine.frame();
		Assert.Equal(1.5f, joyStick.GetPosition().x, 3);
		Engine.mouse(false, true, new Vector2(630, 94));
		Engine.frame();
		joyStick.isVertical = true;
		Engine.mouse(true, false, new Vector2(130, 94));
		Engine.frame();
		Engine.mouse(false, false, new Vector2(172, 136));
		Engine.frame();
		Assert.Equal(0, joyStick.GetPosition().x);
		Assert.Equal(1.5f / 3, joyStick.GetPosition().y, 1);
	}

	[Fact]
	public void a_path_rider_speeds_up_past_the_third_node_and_stops_at_the_end()
	{
		build();
		Way_Points train = get<Way_Points>("Train");
		find("Player").SendMessage("toggleTrainStart");
		// Frames run, at most 600, until the train reaches node 3. From there its speed is 140,
		// and it disables itself at node 4 with z between 145 and 155.
		for (int i = 0; i < 600 && train.currentNodeIndex < 3; i++) Engine.frame();
		Assert.Equal(140, train.speed);
		frames(600);
		Assert.False(train.enabled);
		Assert.Equal(4, train.currentNodeIndex);
		Assert.InRange(train.transform.position.z, 145, 155);
	}

	[Fact]
	public void a_new_path_waits_for_its_start_node()
	{
		build();
		Way_Points car = get<Way_Points>("Car2");
		// After setNewPath the car holds still until setCustomStartNode puts it at node 3.
		car.setNewPath(get<PathWay>("TrainPath"));
		Vector3 at = car.transform.position;
		frames(10);
		Assert.Equal(at.z, car.transform.position.z);
		car.setCustomStartNode(find("T3"));
		Assert.Equal(3, car.currentNodeIndex);
		frames(10);
		Assert.NotEqual(at.z, car.transform.position.z);
	}
}
