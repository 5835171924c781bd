/*
 * Drives the Space level through the Play base class with fixed dice. Start_At starts the level at
 * a chosen wave index, Shoot aims at an object (or keeps the current aim) and fires a pumped
 * laser, and Pickup spawns a chosen pick-up by loading one-hot weights into Buff_Spawner's static
 * array before Free_Spawn. The tests poll formations, fighters, meteors, mines and buffs by their
 * clone names and components between steps, and check HP, score, shield and gatling capacities and
 * the wave text.
 */
using System.Collections.Generic;
using System.Linq;
using MAG_Host;
using UnityEngine;
using Xunit;

public class SpaceTests : Play
{
	static GameObject Find(string name) { return GameObject.Find(name); }

	/// <summary>The level from the given wave on (the manager's inspector index), with a fixed dice.</summary>
	void Start_At(int wave)
	{
		UnityEngine.Random.seed = 7;
		Start("Space");
		// The index is set after Start but before any step, so the manager begins at that wave; 70
		// steps pass its title.
		Find("Space_Manager").GetComponent<cSpace_Manager>().Wave_Index = wave;
		Run("step 70");
	}

	void Shoot(GameObject target)
	{
		// With a null target the aim stays where it is and the shot is still fired.
		if (target != null) Aim(target.transform.position);
		Run("touch Pump_Button", "touch Shoot_Button", "step 8");
	}

	/// <summary>
	/// The end dialog is shown when it sits at local y 0.
	/// </summary>
	static bool End_Shown { get { return Find("End_Dialog").transform.localPosition.y == 0; } }

	static GameObject Pickup(int index, Vector3 pos)
	{
		// Only the weight at the given index is 1, so index 0 gives the gatling, 1 the shield and
		// 2 the freeze.
		Buff_Spawner.Buff_Weight_Array = new int[] { index == 0 ? 1 : 0, index == 1 ? 1 : 0, index == 2 ? 1 : 0 };
		return Buff_Spawner.Free_Spawn(pos).gameObject;
	}

	// ---- jobs ----------------------------------------------------------------------------------

	[Fact]
	public void Waves_Run_One_After_Another_To_The_End_Dialog()
	{
		UnityEngine.Random.seed = 3;
		Start("Space");
		Run("step");
		Assert.Equal("Space - Wave 1", Text("Wave_Text"));
		Assert.Equal("06:00", Text("WaveTimer"));
		List<string> waves = new List<string>(), spawners = new List<string>();
		bool frozen_at_time_up = false, absorbed = false;
		int capacity = 0;
		for (int i = 0; i < 400 && !End_Shown; i++)
		{
			// Targets the first hitable with a collider in front of the camera (z > 0); if none,
			// the shot goes wherever the sight points.
			cHitable target = All<cHitable>().FirstOrDefault(h => h.GetComponent<Collider>() && h.transform.position.z > 0);
			Shoot(target ? target.gameObject : null);
			// A fighter's shield pick-up, once shot, takes the enemies' fire.
			if (cShield_Buff.Shield_Buff) { absorbed |= cShield_Buff.Shield_Buff.Capacity < capacity; capacity = cShield_Buff.Shield_Buff.Capacity; }
			if (!waves.Contains(Text("Wave_Text"))) waves.Add(Text("Wave_Text"));
			foreach (string s in new[] { "Drone_Line(Clone)", "Fighter_Group(Clone)", "Meteorite_Spawner(Clone)", "Cuttle_Line(Clone)" })
				if (Find(s) != null && !spawners.Contains(s)) spawners.Add(s);
			// Time-up counts as frozen only once the meteor spawner has gone and some mine is
			// frozen.
			if (Text("WaveTimer") == "00:00" && Find("Meteorite_Spawner(Clone)") == null && All<cLaser_Mine>().Any(m => m.IsFrozen)) frozen_at_time_up = true;
		}
		Assert.Equal(new[] { "Space - Wave 1", "Space - Wave 2", "Space - Wave 3" }, waves);
		Assert.Equal(new[] { "Drone_Line(Clone)", "Fighter_Group(Clone)", "Meteorite_Spawner(Clone)", "Cuttle_Line(Clone)" }, spawners);
		Assert.True(frozen_at_time_up);
		Assert.True(absorbed);
		Assert.True(End_Shown);
		Assert.Equal("Level clear!", Text("Dead_Text"));
	}

	[Fact]
	public void Lasers_Damage_By_AP_And_A_Whole_Formation_Gives_Its_Bonus_And_Drop()
	{
		Start_At(0);
		Run("touch Pump_Button", "touch Shoot_Button");
		// One pump gives the laser 20 damage.
		Assert.Equal(20, Find("Player_Laser(Clone)").GetComponent<cPlayerLaser>().Damage);
		// The sight's pips show the AP left: eight of nine lit, the last dimmed.
		Run("step");
		Assert.Equal(Color.green, Find("AP0").renderer.material.color);
		Assert.Equal(Color.red, Find("AP7").renderer.material.color);
		// Of the nine pips the first eight are lit and the last is dimmed to half red.
		Assert.Equal(Color.red / 2, Find("AP8").renderer.material.color);
		for (int i = 0; i < 60 && Find("Drone_Line(Clone)") != null; i++)
		{
			cRetroA drone = All<cRetroA>().FirstOrDefault();
			if (drone) Shoot(drone.gameObject); else Run("step");
		}
		// (4 * 50 + 500) * 3 / 10 = 700 * 3 / 10 = 210.
		Assert.Equal((4 * 50 + 500) * 3 / 10, cScore.Score); // four drones and the bonus, at Amoeba's 30 %
		Assert.Contains(Game.Texts(), t => t.EndsWith("Good Job!"));
		Assert.NotNull(Find("Gatling_Pickup(Clone)"));
	}

	[Fact]
	public void Fighters_Go_To_Battle_Fire_And_Patrol_Again_And_The_Cuttlefish_Throws_Balls()
	{
		Start_At(0);
		List<int> phases = new List<int>();
		int hp = Player.HP;
		bool burst = false;
		// First waits for the fighter group to appear, then records the lead fighter F0's phase
		// changes while the group lasts.
		for (int i = 0; i < 900 && Find("Fighter_Group(Clone)") == null; i++) Run("step");
		for (int i = 0; i < 900 && Find("Fighter_Group(Clone)") != null; i++)
		{
			Run("step");
			// cFighterB is a cFighterA, so the type check keeps wingmen out of the lead.
			cFighterA head = All<cFighterA>().FirstOrDefault(f => f.name == "F0" && !(f is cFighterB));
			if (head && (phases.Count == 0 || phases[phases.Count - 1] != head.AI_MainPhase.Current_Sub_Phase_Key)) phases.Add(head.AI_MainPhase.Current_Sub_Phase_Key);
			if (All<cFighterB>().Any(f => f.AI_MainPhase.Current_Sub_Phase_Key == (int)cFighterA.PhaseEnum.Attack_Phase) && Find("Enemy_Laser(Clone)")) burst = true;
		}
		// The lead must go 1, 2, 3, 2, 4, 0, 1: its battle, attack and patrol order.
		Assert.Equal(new[] { 1, 2, 3, 2, 4, 0, 1 }, phases);
		Assert.True(burst);
		Assert.True(Player.HP < hp);

		Start_At(2);
		hp = Player.HP;
		cCuttleFish cuttle = null;
		bool charged = false;
		for (int i = 0; i < 300 && Player.HP == hp; i++)
		{
			Run("step");
			// Keeps the first cuttlefish found; a "Cuttle_Ball(Clone)" child means it is holding a
			// ball.
			cuttle = cuttle ?? All<cCuttleFish>().FirstOrDefault();
			if (cuttle && cuttle.transform.Find("Cuttle_Ball(Clone)")) charged = true;
		}
		Assert.True(charged);
		Assert.True(Player.HP < hp);
	}

	[Fact]
	public void Meteors_Hit_The_Camera_And_Mines_Spin_Up_And_Fire()
	{
		Start_At(1);
		int hp = Player.HP;
		bool meteor = false, fired = false, said = false;
		for (int i = 0; i < 240; i++)
		{
			Run("step");
			// A meteor counts when it is under the meteorite yard and moving toward the camera
			// (negative z velocity).
			meteor |= All<cMeteorite>().Any(m => m.transform.parent == Find("meteorite_yard").transform && m.rigidbody.velocity.z < 0);
			said |= All<cTrashWord>().Length > 0;
			fired |= All<cLaser_Mine>().Length > 0 && Find("Enemy_Laser(Clone)") != null;
		}
		Assert.True(meteor);
		Assert.True(Player.HP < hp);
		Assert.True(fired);
		Assert.True(said);

		// A meteor without an explosion effect still ends on the camera.
		Start_At(1);
		// The first meteor prefab loses its explosion effect; no meteor may then pass z -11, and
		// the player loop must not throw.
		One<cMeteorite_Spawner>().Meteorite_Prefab_Array[0].GetComponent<cMeteorite>().Exp_Effect = null;
		hp = Player.HP;
		for (int i = 0; i < 240; i++)
		{
			Run("step");
			Assert.DoesNotContain(All<cMeteorite>(), m => m.transform.position.z < -11);
		}
		Assert.True(Player.HP < hp);
		Assert.Empty(PlayerLoop.Exceptions);
	}

	[Fact]
	public void Pick_Ups_Give_The_Gatling_The_Shield_And_The_Clock_Freeze()
	{
		Start_At(0);
		Shoot(Pickup(0, new Vector3(0, 1, 20)));
		Run("step 10");
		Assert.True(Find("Gatling").GetComponent<cGatling>().IsWroking);
		Assert.Equal("240", Find("Gatling_Buff(Clone)").GetComponentInChildren<cBMP_Text>().Text);
		// While the gatling works, the pump button's collider is off.
		Assert.False(Find("Pump_Button").GetComponent<Collider>().enabled);
		Run("down Shoot_Button", "step 20", "up");
		int left = cGatling_Buff.Gatling_Buff.Capacity;
		// Twenty steps of holding fire use some of the 240 shots, leaving between 200 and 239.
		Assert.InRange(left, 200, 239);
		Run("step 10");
		// Once the button is up the capacity stays unchanged.
		Assert.Equal(left, cGatling_Buff.Gatling_Buff.Capacity);

		Aim(Pickup(1, new Vector3(0, 1, 20)).transform.position);
		Run("down Shoot_Button", "step 5", "up", "step 10");
		Assert.Equal("333", Find("Shield_Buff(Clone)").GetComponentInChildren<cBMP_Text>().Text);
		int hp = Player.HP;
		Player.PlayerGetHit(100, new Vector3(0, 1, 0));
		Assert.Equal(hp, Player.HP);
		// The shield takes the whole 100, leaving 333 - 100 = 233 and the HP unchanged.
		Assert.Equal(233, cShield_Buff.Shield_Buff.Capacity);
		Material shield = Find("Shield").renderer.material;
		Run("step 90");
		// The shield's radial effect fades to 0 within 90 steps, and touching the shield raises it
		// above 75.
		Assert.Equal(0, shield.GetFloat("_RadialFactor"));
		Run("touch Shield");
		Assert.True(shield.GetFloat("_RadialFactor") > 75);

		Run("step 60");
		Aim(Pickup(2, new Vector3(0, 1, 20)).transform.position);
		Run("down Shoot_Button", "step 5", "up", "step");
		Assert.NotNull(Find("Freeze_Buff(Clone)"));
		Assert.NotEmpty(All<cLine_AI>());
		Assert.All(All<cLine_AI>(), e => Assert.True(e.IsFrozen));

		// Pick-ups taken in one step, as the gatling can: each replaces its kind, and the icons keep to the slots.
		BuffManager.GetGatling(Vector3.zero);
		BuffManager.GetShield(Vector3.zero);
		Run("step");
		BuffManager.GetShield(Vector3.zero);
		BuffManager.GetShield(Vector3.zero);
		Run("step 30");
		Assert.Single(All<cShield_Buff>());
		Assert.Equal(333, cShield_Buff.Shield_Buff.Capacity);
		List<Vector3> slots = Find("BuffManager").GetComponent<BuffManager>().ShowPos.Select(t => t.position).ToList();
		// The three buffs must stand on three different slot positions.
		Assert.Equal(3, All<cBuff>().Select(b => slots.IndexOf(b.transform.position)).Where(i => i >= 0).Distinct().Count());
	}

	// ---- rules the jobs rest on ----------------------------------------------------------------

	[Fact]
	public void A_Projectile_Entering_The_Gatling_Pick_Up_Gives_The_Gatling()
	{
		Start_At(0);
		GameObject pickup = Pickup(0, new Vector3(0, 1, 20));
		GameObject ball = new GameObject("Ball");
		// A trigger on the Projectile layer placed at the pick-up counts as a hit without any
		// shot.
		ball.layer = LayerMask.NameToLayer("Projectile");
		ball.AddComponent<SphereCollider>().isTrigger = true;
		ball.transform.position = pickup.transform.position;
		Run("step 10");
		Assert.True(Find("Gatling").GetComponent<cGatling>().IsWroking);
	}

	[Fact]
	public void Damage_Beyond_The_Shield_Reaches_The_HP_And_An_Emptied_Shield_Ends()
	{
		Start_At(0);
		// A second pick-up replaces the first shield, and the new one still absorbs.
		for (int i = 0; i < 2; i++)
		{
			Shoot(Pickup(1, new Vector3(0, 1, 20)));
			Run("step 10");
		}
		int hp = Player.HP;
		Player.PlayerGetHit(400, new Vector3(0, 1, 0));
		// 400 - 333 = 67 gets through and (int)(67 * 0.4) = 26.
		Assert.Equal(hp - 26, Player.HP); // 400 - 333 = 67 gets through, at Amoeba's 40 %
		Assert.Equal("0", Find("Shield_Buff(Clone)").GetComponentInChildren<cBMP_Text>().Text);
		Run("step");
		// An emptied shield shows "0" and is gone one step later.
		Assert.Null(cShield_Buff.Shield_Buff);
		Assert.Null(Find("Shield_Buff(Clone)"));
		Player.PlayerGetHit(100, new Vector3(0, 1, 0));
		Assert.Equal(hp - 26 - 40, Player.HP); // no shield: all of it

		// A hit of exactly what is left empties the shield without touching the HP.
		Aim(Pickup(1, new Vector3(0, 1, 20)).transform.position);
		Run("down Shoot_Button", "step 5", "up", "step 10");
		Player.PlayerGetHit(333, new Vector3(0, 1, 0));
		Run("step");
		// The exact hit of 333 leaves the HP at hp - 66 and removes the shield.
		Assert.Equal(hp - 66, Player.HP);
		Assert.Null(cShield_Buff.Shield_Buff);
	}

	[Fact]
	public void An_Emptied_Gatling_Goes_Away_And_Gives_The_Pump_And_Laser_Back()
	{
		Start_At(0);
		Shoot(Pickup(0, new Vector3(0, 1, 20)));
		Run("step 10");
		// A second pick-up (its target's own call) replaces the buff, and the new one counts its shots.
		BuffManager.GetGatling(new Vector3(0, 1, 20));
		Run("step");
		cGatling gun = Find("Gatling").GetComponent<cGatling>();
		// Capacity is cut to 3 so the held trigger empties the gatling within the 40 steps.
		cGatling_Buff.Gatling_Buff.Capacity = 3;
		Run("down Shoot_Button", "step 40");
		// The gatling fires exactly three lasers of 25 damage before it stops, hides and gives the
		// pump back.
		Assert.Equal(3, All<cPlayerLaser>().Count(l => l.Damage == 25));
		Assert.False(gun.IsWroking);
		Assert.False(gun.GetComponentInChildren<MeshRenderer>().enabled);
		Assert.Null(Find("Gatling_Buff(Clone)"));
		GameObject pump = Find("Pump_Button");
		Assert.True(pump.GetComponent<Collider>().enabled);
		Assert.True(pump.renderer.enabled);
		Run("up", "step");
		Shoot(null);
		// After the gatling, a normal pumped shot does 20 damage again.
		Assert.Contains(All<cPlayerLaser>(), l => l.Damage == 20);

		// Instinct style has no pump button to hide or give back: taps fire the gatling out.
		Write_Settings("<Style>Instinct</Style>");
		Start_At(0);
		Pickup(0, new Vector3(0, 1, 20));
		// In Instinct style the pick-up is touched after LeftAlt, and taps at 640, 360 fire the
		// gatling until it is empty.
		Run("key LeftAlt", "touch Gatling_Pickup(Clone)", "step 30");
		cGatling_Buff.Gatling_Buff.Capacity = 3;
		for (int i = 0; i < 40; i++) Run("touch 640 360", "step");
		Assert.Null(Find("Gatling_Buff(Clone)"));
		Assert.Empty(PlayerLoop.Exceptions);
	}

	[Fact]
	public void A_Formation_With_An_Escaped_Member_Gives_No_Bonus_And_No_Drop()
	{
		Start_At(0);
		for (int i = 0; i < 300 && Find("Drone_Line(Clone)") != null; i++)
		{
			// The drone named F3 is never shot, so it escapes and the formation stays incomplete.
			cRetroA drone = All<cRetroA>().FirstOrDefault(d => d.name != "F3");
			if (drone) Shoot(drone.gameObject); else Run("step");
		}
		// Three drones without the bonus: 3 * 50 * 3 / 10 = 45.
		Assert.Equal(3 * 50 * 3 / 10, cScore.Score); // three drones, no bonus
		Assert.DoesNotContain(Game.Texts(), t => t.EndsWith("Good Job!"));
		Assert.Null(Find("Gatling_Pickup(Clone)"));
		Assert.Empty(All<cRetroA>());
		Run("step");
		// The escape still ends the drone line, so the next spawner follows.
		Assert.NotNull(Find("Fighter_Group(Clone)")); // the escape still ends the line
	}

	[Fact]
	public void At_Time_Up_The_Hostiles_Left_Freeze_And_Hold_The_Wave_Until_Shot()
	{
		Start_At(1);
		for (int i = 0; i < 900 && Text("WaveTimer") != "00:00"; i++) Run("step");
		// Three hundred steps after time-up, the wave still has not moved on: the remaining
		// hostiles are frozen and hold it.
		Run("step 300");
		Assert.Equal("Space - Wave 2", Text("Wave_Text"));
		Assert.Null(Find("Meteorite_Spawner(Clone)"));
		Assert.True(cHitable.Hostile_Num > 0, "n=" + cHitable.Hostile_Num);
		Assert.All(All<cHitable>().Where(h => h.GetComponent<Collider>()), h => Assert.True(h.IsFrozen));
		// Shoots the first hitable with a collider each round, for up to 200 rounds, until no
		// hostile is left.
		for (int i = 0; i < 200 && cHitable.Hostile_Num > 0; i++)
			Shoot(All<cHitable>().FirstOrDefault(h => h.GetComponent<Collider>()).gameObject);
		Run("step");
		Assert.Equal("Space - Wave 3", Text("Wave_Text"));
	}

	[Fact]
	public void A_Line_Spawner_Outliving_The_Time_Still_Ends_Its_Wave()
	{
		UnityEngine.Random.seed = 7;
		Start("Space");
		cSpace_Manager manager = Find("Space_Manager").GetComponent<cSpace_Manager>();
		manager.Wave_Index = 1;
		// A one-second wave with only the drone line, so the line outlives the timer.
		manager.Wave_Array[1].Time = 1;
		manager.Wave_Array[1].Spawner_Prefab_Array = new[] { manager.Wave_Array[0].Spawner_Prefab_Array[0] }; // the drone line
		Run("step 70");
		Assert.True(Step_Until(() => Text("WaveTimer") == "00:00"));
		Assert.NotNull(Find("Drone_Line(Clone)"));
		Assert.True(Step_Until(() => Find("Drone_Line(Clone)") == null));
		Run("step");
		Assert.Null(Find("Meteorite_Spawner(Clone)"));
		// The line's end alone does not advance the wave; its remaining hostiles must still be
		// shot down.
		for (int i = 0; i < 200 && cHitable.Hostile_Num > 0; i++)
			Shoot(All<cHitable>().FirstOrDefault(h => h.GetComponent<Collider>()).gameObject);
		Run("step");
		Assert.Equal("Space - Wave 3", Text("Wave_Text"));
	}
}
