/*
 * Plays the Desk level's later waves through scripted input and checks how each pest behaves: ants
 * and their sugar, ninja cats, the satellite and missiles, and power-ups. Each test seeds the
 * random generator and calls Start_Desk, which jumps to a wave and, once its title has passed,
 * switches every spawner and missile base off, recording which were on in On. A test can then
 * assert the wave's spawner list and switch back on only the one it studies. Shoot_At always
 * pumps, aims and fires in that order, and then steps the game before the test asserts layers,
 * score, HP or shown texts.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using MAG_Host;
using UnityEngine;
using Xunit;

public class DeskPestTests : Play
{
	/// <summary>Pumps to full AP, then puts the sight over the point where the target will be and fires one BB.</summary>
	void Shoot_At(Func<Vector3> world)
	{
		Run("touch Pump_Button", "touch Pump_Button", "touch Pump_Button");
		// world is called only here, after the three pumps, so a lambda target is read where it is
		// at aim time and not where it was when Shoot_At was entered.
		Aim(world());
		// The eight steps after the shot let the BB arrive, so callers can assert hits as soon as
		// Shoot_At returns.
		Run("touch Shoot_Button", "step 8");
	}
	/// <summary>
	/// Wraps a fixed point in a constant lambda so both overloads share one path.
	/// </summary>
	void Shoot_At(Vector3 world) { Shoot_At(() => world); }

	/// <summary>The spawners and missile bases that the wave had switched on; Start_Desk switches them all off.</summary>
	readonly List<string> On = new List<string>();

	/// <summary>Desk from the given wave (0 = the first), after its title, with every spawner off.</summary>
	void Start_Desk(int seed, int wave)
	{
		// Seeding before the scene starts makes spawn choices repeat for the same seed.
		UnityEngine.Random.seed = seed;
		Start("Desk");
		// Set right after the scene starts and before any step, so the title and spawners that
		// follow belong to the chosen wave.
		Get<Desk_manager>("Desk_manager").Wave_Index = wave;
		// Waits past the title until the wave has switched its spawners on; only then can they be
		// found on and switched off.
		Run("step 70");
		foreach (cBasic b in UnityEngine.Object.FindObjectsOfType<cBasic>())
		{
			// Read by reflection on the runtime type, so any cBasic with a public bool OnOff field
			// is covered and the rest are skipped by the null check.
			FieldInfo f = b.GetType().GetField("OnOff");
			if (f == null || !(bool)f.GetValue(b)) continue;
			On.Add(b.name);
			f.SetValue(b, false);
		}
	}

	/// <summary>
	/// Layer index looked up by name on each read; dead pests are moved to this layer, and the
	/// tests compare against it.
	/// </summary>
	static int Dead { get { return LayerMask.NameToLayer("DeadOne"); } }

	// ---- jobs ----------------------------------------------------------------------------------

	[Fact]
	public void Ants_Rise_Walk_And_Hide_On_Timers_Hide_From_A_Near_Shot_And_Die_With_Their_Sugar()
	{
		// Seed 4, wave index 3, which is the fourth wave.
		Start_Desk(4, 3);
		Assert.Contains("Ant_Spawner", On);
		Ant_Spawner spawner = Get<Ant_Spawner>("/Ant_Spawner");
		// The move-time range comes from the wave data, so this checks that the wave reached the
		// spawner.
		Assert.Equal(new[] { 2f, 4f }, new[] { spawner.Min_Move_Time, spawner.Max_Move_Time });
		spawner.OnOff = true;
		// With at most one ant, One<cCS_Ant>() finds the single group.
		spawner.Max_Ant = 1;
		Assert.True(Step_Until(() => One<cCS_Ant>() != null));
		cCS_Ant group = One<cCS_Ant>();
		cAnt ant = group.GetComponentInChildren<cAnt>();
		cCube_Sugar sugar = group.GetComponentInChildren<cCube_Sugar>();
		// One more step after the spawn, so ant and sugar are checked in their starting hidden
		// state.
		Run("step");
		Assert.True(ant.Safe && sugar.Safe);

		// Once up, the group walks: ten steps move it between 0.2 and 0.5 units, and once hidden
		// again it stays exactly still.
		Assert.True(Step_Until(() => !ant.Safe, 100));
		Assert.False(sugar.Safe);
		Vector3 p = group.transform.position;
		Run("step 10");
		Assert.InRange(Vector3.Distance(p, group.transform.position), 0.2f, 0.5f);
		Assert.True(Step_Until(() => ant.Safe, 100));
		p = group.transform.position;
		Run("step 10");
		Assert.Equal(p, group.transform.position);

		Assert.True(Step_Until(() => !ant.Safe, 100));
		// Aimed 3 units off in z, so the BB passes near and both ant and sugar hide at once.
		Shoot_At(group.transform.position + new Vector3(0, 0, -3));
		Assert.True(ant.Safe && sugar.Safe);

		// A taunt shows only when no other words of the ant are up.
		Assert.True(Step_Until(() => !ant.Safe && One<cTrashWord>() == null, 300));
		// Score is taken before the kill so the test can tell the kill added to it.
		int score = cScore.Score;
		Shoot_At(() => ant.transform.position);
		// Unity's destroyed-object equality: the group is gone, while ant and sugar remain as
		// objects moved onto the dead layer.
		Assert.True(group == null);
		Assert.Equal(Dead, ant.gameObject.layer);
		Assert.Equal(Dead, sugar.gameObject.layer);
		Assert.True(cScore.Score > score);
		// One of the two taunts must have shown during the shots.
		Assert.Contains(Game.Texts(), t => t == "Trash_Word(Clone): Nope!" || t == "Trash_Word(Clone): Ha, missed!");
		Run("step 30");
		// After 30 more steps the dead ant has fallen below y 1.
		Assert.True(ant.transform.position.y < 1);
	}

	[Fact]
	public void Ninja_Cat_Rises_Throws_A_Dart_That_Costs_HP_And_Dies_To_A_Shot()
	{
		Start_Desk(5, 4);
		Assert.Contains("Cat_Spawner", On);
		Cat_Spawner spawner = Get<Cat_Spawner>("/Cat_Spawner");
		spawner.OnOff = true;
		spawner.Max_Cat = 1;
		Assert.True(Step_Until(() => One<cNinja_Cat>() != null, 150));
		cNinja_Cat cat = One<cNinja_Cat>();
		Assert.True(Step_Until(() => One<cDart>() != null, 150));
		// HP starts at 1000, so a dart hit within 30 steps shows as any drop.
		Assert.True(Step_Until(() => Player.HP < 1000, 30));

		int score = cScore.Score;
		// Aimed 0.8 above the cat's pivot.
		Shoot_At(cat.transform.position + new Vector3(0, 0.8f, 0));
		Assert.Equal(Dead, cat.gameObject.layer);
		Assert.True(cScore.Score > score);
		Run("step 70");
		// After 70 steps the dead cat is destroyed and its static count is back to zero.
		Assert.True(cat == null);
		Assert.Equal(0, cNinja_Cat.Cat_Num);
	}

	[Fact]
	public void Satellite_Orbits_And_Is_Shot_Missiles_Home_On_The_Camera_Or_Are_Shot_Down_And_The_Wave_End_Destroys_A_Waiting_One()
	{
		Start_Desk(6, 5);
		Assert.Contains("Satellite_Spawner", On);
		Assert.Contains("USA_Missile_Base", On);
		Transform earth = Game.Object_Named("Earth").transform;
		Get<Satellite_Spawner>("Satellite_Spawner").OnOff = true;
		Assert.True(Step_Until(() => One<cSatellite>() != null, 150));
		cSatellite sat = One<cSatellite>();
		Vector3 p = sat.transform.position;
		Run("step 10");
		Assert.NotEqual(p, sat.transform.position);
		// The satellite orbits at 7 units from Earth, checked to two decimals.
		Assert.Equal(7, Vector3.Distance(earth.position, sat.transform.position), 2);
		int score = cScore.Score;
		// Aimed where it will be when the BB arrives: two frames and the flight at about 134 units a second.
		for (int i = 0; i < 3 && sat != null; i++) Shoot_At(() => { Transform t = sat.transform; float time = 2 / 30f + Vector3.Distance(t.position, Camera.main.transform.position) / 134f; return Quaternion.AngleAxis(40 * time, t.up) * (t.position - earth.position) + earth.position; });
		// The loop gives up to three shots and stops once the satellite is destroyed.
		Assert.True(sat == null);
		Assert.True(cScore.Score > score);

		cMissile_Base usa = Get<cMissile_Base>("USA_Missile_Base");
		usa.OnOff = true;
		// Earth's rotation restarts from zero before each wait for a missile, so the base's angles
		// are reached within the step limit.
		Earth.RotateAngle = 0;
		Assert.True(Step_Until(() => One<cICBM>() != null, 60));
		cICBM icbm = One<cICBM>();
		// A missile waits parented to its base; a null parent means it has lifted off.
		Assert.Equal(usa.transform, icbm.transform.parent);
		Assert.True(Step_Until(() => icbm.transform.parent == null, 400));
		// A shot pick-up falling on its way (on DeadOne) is no projectile: the missile passes it.
		GameObject bfd = (GameObject)UnityEngine.Object.Instantiate(Get<Buff_Spawner>("/BuffSpawner").Buff_0, icbm.transform.position, Quaternion.identity);
		// GetHit(null) makes the pick-up shot without any BB, so it drops on the dead layer in the
		// missile's path.
		bfd.GetComponentInChildren<cBFD_Target>().GetHit(null);
		Assert.True(Step_Until(() => icbm == null, 300));
		Assert.True(Player.HP < 1000);
		// The missile passing the pick-up must also throw nothing inside the game loop.
		Assert.Empty(PlayerLoop.Exceptions);

		Earth.RotateAngle = 0;
		Assert.True(Step_Until(() => One<cICBM>() != null && One<cICBM>().transform.parent == null, 600));
		icbm = One<cICBM>();
		// Waits until the missile is within 15 units of the camera.
		Assert.True(Step_Until(() => Vector3.Distance(icbm.transform.position, Camera.main.transform.position) < 15, 300));
		score = cScore.Score;
		int hp = Player.HP;
		// Leads the missile by 0.1 s of its velocity.
		Shoot_At(() => icbm.transform.position + icbm.rigidbody.velocity * 0.1f);
		Assert.True(icbm == null);
		Assert.True(cScore.Score > score);
		Run("step 60");
		// HP unchanged 60 steps later shows the downed missile did no damage.
		Assert.Equal(hp, Player.HP);

		usa.Launch_Angle = -359;
		Earth.RotateAngle = 0;
		Assert.True(Step_Until(() => One<cICBM>() != null, 60));
		// Freezing with the wave flag removes the missile still waiting on its base within one
		// step.
		cBasic.FreezeSomething(MAG_GM.Wave_Freeze_Flag, true);
		Run("step");
		Assert.True(One<cICBM>() == null);
	}

	[Fact]
	public void Power_Ups_Are_Placed_By_Weight_And_Each_Shot_One_Starts_Its_Buff_With_An_Icon_And_A_Seven_Second_Timer()
	{
		Start_Desk(7, 3);
		Assert.Contains("BuffSpawner", On);
		Buff_Spawner spawner = Get<Buff_Spawner>("/BuffSpawner");
		spawner.Max_Buff = 1;
		// A fixed 0.1 s spawn interval makes pick-ups come quickly.
		spawner.Min_Spawn_Time = spawner.Max_Spawn_Time = 0.1f;
		Func<string, GameObject> take = (kind) =>
		{
			// Only the requested kind has a nonzero weight, so only it can be placed; the order is
			// BFD, CO2, Clock, Heart.
			Buff_Spawner.Buff_Weight_Array = new int[] { kind == "BFD" ? 1 : 0, kind == "CO2" ? 1 : 0, kind == "Clock" ? 1 : 0, kind == "Heart" ? 1 : 0 };
			spawner.OnOff = true;
			Assert.True(Step_Until(() => GameObject.Find(kind + "_Target") != null, 500));
			// Switching off once the target is found keeps a second one from being placed before
			// the shot.
			spawner.OnOff = false;
			GameObject target = GameObject.Find(kind + "_Target");
			Shoot_At(target.transform.position);
			// Puts the sight back on a fixed point after each pick-up, so later shots in the test
			// start from the same aim.
			Aim(new Vector3(0, -0.5f, 3));
			return target;
		};
		GameObject bb = Level_Bullet();

		take("BFD");
		// The seven-second timer already reads 6 after the shot's steps.
		Assert.Equal("6", Text("Timer"));
		Assert.NotEqual(bb, cCrosshair.Current_Bullet);
		Run("step 5", "touch Shoot_Button");
		Assert.NotNull(One<cBFD>());
		// After 200 steps the BFD buff has ended and the level's default bullet is back.
		Run("step 200");
		Assert.Null(One<Bullet_Buff>());
		Assert.Equal(bb, cCrosshair.Current_Bullet);

		take("CO2");
		cCrosshair crosshair = Get<cCrosshair>("Crosshair");
		Run("touch Shoot_Button", "step 10", "touch Shoot_Button", "step");
		// Two shots under CO2 leave AP at 9, the full three pumps, so CO2 shots spend none.
		Assert.Equal(9, crosshair.AP);
		Assert.True(Step_Until(() => !cCrosshair.Is_Using_CO2, 300));

		Get<Cat_Spawner>("/Cat_Spawner").OnOff = true;
		Assert.True(Step_Until(() => One<cNinja_Cat>() != null, 150));
		// The cat is spawned first so the clock's freeze has something to act on.
		take("Clock");
		Assert.True(One<cNinja_Cat>().IsFrozen);
		Assert.NotNull(One<Freeze_Buff>());
		// The falling clock can land on its BB and take it again (it re-adds its collider), so the freeze may restart.
		Assert.True(Step_Until(() => !One<cNinja_Cat>().IsFrozen, 450));
		Assert.Null(One<Freeze_Buff>());

		Get<Cat_Spawner>("/Cat_Spawner").OnOff = false;
		UnityEngine.Object.Destroy(One<cNinja_Cat>().gameObject);
		// HP drops to 500 so the heart's heal is not held at 1000; ten heals of 10 then give 500 →
		// 600.
		Player.ChangeHP(-500);
		int hp = Player.HP;
		take("Heart");
		Run("step 5");
		Assert.Contains(Game.Texts(), t => t == "Heal_Num(Clone): +10");
		Run("step 100");
		Assert.Equal(hp + 100, Player.HP);
	}

	// ---- rules ---------------------------------------------------------------------------------

	[Fact]
	public void Ants_Take_One_Curve_Each_Are_Safe_While_Hidden_And_Leave_At_The_Curve_End()
	{
		Start_Desk(8, 3);
		Ant_Spawner spawner = Get<Ant_Spawner>("/Ant_Spawner");
		spawner.OnOff = true;
		spawner.Max_Ant = 3;
		spawner.Min_Spawn_Time = spawner.Max_Spawn_Time = 0.1f;
		Run("step 60");
		cCS_Ant[] groups = UnityEngine.Object.FindObjectsOfType<cCS_Ant>();
		// Three ants are allowed but only two groups appear, each on its own curve.
		Assert.Equal(2, groups.Length);
		Assert.NotEqual(groups[0].Curve, groups[1].Curve);
		Assert.Equal(2, cHitable.Hostile_Num);
		spawner.OnOff = false;

		cAnt ant = groups[0].GetComponentInChildren<cAnt>();
		// A fixed five-second down time makes the hidden spell long enough to shoot into.
		groups[0].MinDownTime = groups[0].MaxDownTime = 5;
		Assert.True(Step_Until(() => !ant.Safe, 150));
		Assert.True(Step_Until(() => ant.Safe, 150));
		// A shot while hidden leaves the group alive and the ant off the dead layer.
		Shoot_At(ant.transform.position);
		Assert.True(groups[0] != null);
		Assert.NotEqual(Dead, ant.gameObject.layer);

		// Fast, long moves bring both groups to the end of their curves within 200 steps, and
		// leaving drops Hostile_Num to zero.
		foreach (cCS_Ant g in groups) { g.Move_Speed = 40; g.MinMoveTime = g.MaxMoveTime = 30; }
		Assert.True(Step_Until(() => One<cCS_Ant>() == null, 200));
		Assert.Equal(0, cHitable.Hostile_Num);
	}

	[Fact]
	public void Missiles_Are_Capped_And_A_Hit_Before_Lift_Off_Destroys_One_With_A_Score()
	{
		Start_Desk(9, 5);
		cMissile_Base.Max_ICBM_Num = 2;
		// Every base is switched on with changed angles, so without the cap more than two missiles
		// would be asked for.
		foreach (cMissile_Base b in UnityEngine.Object.FindObjectsOfType<cMissile_Base>()) { b.OnOff = true; b.Ready_Angle = 0; b.Launch_Angle = -359; }
		Earth.RotateAngle = 0;
		Run("step 10");
		Assert.Equal(2, cICBM.ICBM_Num);
		cICBM waiting = One<cICBM>();
		// Still parented, so the missile is shot before lift-off.
		Assert.NotNull(waiting.transform.parent);
		int score = cScore.Score;
		Shoot_At(() => waiting.transform.position);
		Assert.True(waiting == null);
		Assert.True(cScore.Score > score);
		Assert.Equal(1, cICBM.ICBM_Num);
	}

	[Fact]
	public void A_Buff_Taken_Again_Keeps_One_Icon_And_Restarts_Its_Seven_Seconds_And_Icons_Fill_The_Slots_In_Order()
	{
		Start_Desk(10, 3);
		BuffManager.GetCO2(Vector3.zero);
		Run("step 60");
		BuffManager.GetSlow(Vector3.zero);
		BuffManager.GetCO2(Vector3.zero);
		Run("step 30");
		CO2_Buff[] co2 = UnityEngine.Object.FindObjectsOfType<CO2_Buff>();
		Assert.Single(co2);
		// The CO2 timer reads 6 again 30 steps after the re-take, though it was first taken 90
		// steps earlier.
		Assert.Equal("6", co2[0].Timer_Text.Text);
		// After the re-take, the slow buff's icon holds slot 0 and the one CO2 icon slot 1.
		Assert.Equal(Game.Object_Named("Buff_Slot_0").transform.position, One<Freeze_Buff>().transform.position);
		Assert.Equal(Game.Object_Named("Buff_Slot_1").transform.position, co2[0].transform.position);
	}

	/// <summary>
	/// Compared with cCrosshair.Current_Bullet to tell when a buff has swapped the bullet and when
	/// it has given it back.
	/// </summary>
	GameObject Level_Bullet() { return Get<cCrosshair>("Crosshair").Default_Bullet; }
}
