// The space level: the wave manager, line spawners with formation curves, fighters, drones, the
// cuttlefish, the meteorite spawner with meteors and laser mines, the laser crosshair with its gun,
// the gatling, the shield and the pick-ups. The camera looks down +z from (0, 1, -10); the line
// spawners sit at z = 50, the meteorite spawner at z = 100.
using UnityEngine;

namespace MAG_Host
{
	/// <summary>
	/// Builds the space level entirely in code; Build must call Buffs before Manager, because
	/// Manager reads s_Gatling_Pickup, which Buffs sets.
	/// </summary>
	public static class Space_Scene
	{
		/// <summary>
		/// A mask with only that layer's bit set, for example layer 8 gives 256.
		/// </summary>
		static int Mask(string name) { return 1 << Level_Kit.Layer(name); }

		/// <summary>Enemies stop for the system, the freeze buff and the wave title.</summary>
		static readonly int Enemy_Freeze = GM.System_Freeze_Flag | MAG_GM.Buff_Freeze_Flag | MAG_GM.Wave_Freeze_Flag;

		public static void Build()
		{
			// The level comes with the space crosshair component, which is configured below.
			Level level = Level_Kit.Build<cCrosshair_Space>("space_bgm");
			Transform ui = level.UI_Camera.transform;
			Kit.Obj("meteorite_yard");

			// The player's gun and the gatling ride on the camera.
			GameObject player = Kit.Obj("Player", level.Main_Camera.transform, Vector3.zero);
			Kit.Obj("Gun_Pos", player.transform, new Vector3(0, -0.5f, 1));
			// One laser template is shared by the crosshair and the gatling.
			GameObject laser = Player_Laser();
			Gatling(player.transform, laser);

			cCrosshair_Space crosshair = level.Crosshair.GetComponent<cCrosshair_Space>();
			crosshair.Default_Bullet = laser;
			crosshair.Bullet_Speed_Factor = 1000;
			crosshair.Color_Array = new Color[] { Color.green, Color.yellow, Color.red };
			// Nine AP markers under the crosshair, 20 apart from x = -80 to 80 at y = -60.
			for (int i = 0; i < 9; i++) Kit.Obj("AP" + i, crosshair.transform, new Vector3(-80 + i * 20, -60, 0)).AddComponent<MeshRenderer>();

			// The shield hangs under the UI camera near the bottom of the view, with a 1280 by 200
			// collider.
			GameObject shield = Kit.Obj("Shield", ui, new Vector3(0, -260, 1200));
			shield.layer = Kit.UI_Layer;
			shield.AddComponent<BoxCollider>().size = new Vector3(1280, 200, 10);
			shield.AddComponent<MeshRenderer>();
			shield.AddComponent<cShield>().Decrease_Factor = 0.9f;

			Buffs(ui);
			GameObject enemy_laser = Enemy_Laser();
			// The enemy laser is built once and handed to the fighters and the laser mines through
			// Manager.
			Manager(enemy_laser);
		}

		// ---- player side -------------------------------------------------------------------------

		static GameObject Player_Laser()
		{
			GameObject go = Kit.Prefab(Kit.Obj("Player_Laser"));
			go.layer = Level_Kit.Layer("Projectile");
			cPlayerLaser l = go.AddComponent<cPlayerLaser>();
			l.Damage = 10;
			// The player's laser hits only the Hitable layer, where the enemies, meteors, mines
			// and pick-ups are placed.
			l.Hit_Layer = Mask("Hitable");
			return go;
		}

		static void Gatling(Transform player, GameObject laser)
		{
			// Sits right of and below the camera, ahead of the gun position.
			GameObject go = Kit.Obj("Gatling", player, new Vector3(0.6f, -0.6f, 1.5f));
			MeshRenderer mesh = Kit.Obj("mesh", go.transform, Vector3.zero).AddComponent<MeshRenderer>();
			mesh.sharedMaterials = new Material[] { new Material((Shader)null), new Material((Shader)null) };
			Kit.Obj("Fire_Pos", go.transform, new Vector3(0, 0, 1));
			cGatling g = go.AddComponent<cGatling>();
			g.Laser_Prefab = laser;
			g.Max_Rotate_Speed = 1800;
			// The barrels spin up at twice the rate they spin down: from rest, 3600 a second
			// reaches the 1800 cap in half a second, and 1800 a second brings it back to rest in
			// one second.
			g.Rotate_Speed_Up = 3600;
			g.Rotate_Speed_Down = 1800;
			g.Spread = 1;
			g.FireColor = Color.red;
		}

		/// <summary>
		/// Set by Buffs and read by Manager for the drone line; it stays null if Manager runs
		/// first.
		/// </summary>
		static GameObject s_Gatling_Pickup;

		/// <summary>The buff icons and their manager, the pick-ups and the spawner that hands them out.</summary>
		static void Buffs(Transform ui)
		{
			BuffManager manager = Kit.Obj("BuffManager", ui, Vector3.zero).AddComponent<BuffManager>();
			manager.gameObject.layer = Kit.UI_Layer;
			// Three icon slots, 100 apart from x = -560 along the top of the view.
			manager.ShowPos = new Transform[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject pos = Kit.Obj("Buff_Pos" + i, manager.transform, new Vector3(-560 + i * 100, 240, 500));
				pos.AddComponent<MeshRenderer>();
				manager.ShowPos[i] = pos.transform;
			}
			// Reuses the desk level's icon builder for the three buff icons.
			manager.Slow_Buff_Prefab = Desk_Pests.Icon<Freeze_Buff>("Freeze_Buff").gameObject;
			cShield_Buff shield = Desk_Pests.Icon<cShield_Buff>("Shield_Buff");
			shield.Max_Capacity = 999;
			manager.Shield_Buff_Prefab = shield.gameObject;
			cGatling_Buff gatling = Desk_Pests.Icon<cGatling_Buff>("Gatling_Buff");
			gatling.Max_Capacity = 480;
			manager.Gatling_Buff_Prefab = gatling.gameObject;

			Buff_Spawner spawner = Kit.Obj("Buff_Spawner").AddComponent<Buff_Spawner>();
			spawner.Buff_Weight = new int[] { 1, 1, 1 };
			// Buff_0 is the gatling pick-up, Buff_1 the shield and Buff_2 the clock; the three
			// weights and each wave's three buff weights follow that order.
			spawner.Buff_0 = Pickup<cGatling_Target>("Gatling_Pickup", "mesh").gameObject;
			spawner.Buff_0.GetComponent<cGatling_Target>().Porjectile_Layer = Mask("Projectile");
			s_Gatling_Pickup = spawner.Buff_0;
			cShield_Target shield_target = Pickup<cShield_Target>("Shield_Pickup", "Cube");
			// The shield pick-up's particle effect does not start on spawn.
			Kit.Obj("Particle", shield_target.transform, Vector3.zero).AddComponent<ParticleSystem>().playOnAwake = false;
			spawner.Buff_1 = shield_target.gameObject;
			cSpace_Clock clock = Pickup<cSpace_Clock>("Space_Clock", "mesh");
			Kit.Audio(clock.gameObject);
			clock.Tick_Sound = Kit.Sound("tick", 1);
			clock.Hit_Sound = Kit.Sound("clock_hit", 1);
			// The clock's number readout floats 1.5 above it.
			Kit.Text("Num", clock.transform, new Vector3(0, 1.5f, 0), null);
			spawner.Buff_2 = clock.gameObject;
		}

		/// <summary>A target the player's laser hits: on the Hitable layer, drifting on its rigidbody.</summary>
		static T Pickup<T>(string name, string mesh) where T : cTarget_Timer
		{
			GameObject go = Kit.Prefab(Kit.Obj(name));
			// On Hitable, so the player's laser hits it; the rigidbody has no gravity, so the
			// pick-up only moves as it is pushed.
			go.layer = Level_Kit.Layer("Hitable");
			go.AddComponent<SphereCollider>().radius = 1.5f;
			go.AddComponent<Rigidbody>().useGravity = false;
			Kit.Obj(mesh, go.transform, Vector3.zero).AddComponent<MeshRenderer>();
			T t = go.AddComponent<T>();
			// A pick-up lasts 10 units of time.
			t.LifeTime = 10;
			return t;
		}

		// ---- the waves ---------------------------------------------------------------------------

		static void Manager(GameObject enemy_laser)
		{
			GameObject go = Kit.Obj("Space_Manager");
			// The wave title clip; its events call Wave_Text_In and Wave_Text_Out on this object.
			Kit.Anim(go, Kit.Clip("wave_title", 2, 0.1f, "Wave_Text_In", 1.9f, "Wave_Text_Out"));
			// The wave text is drawn by the UI camera.
			Kit.Text("Wave_Text", go.transform, new Vector3(0, 150, 500), null).gameObject.layer = Kit.UI_Layer;
			cSpace_Manager manager = go.AddComponent<cSpace_Manager>();

			GameObject drone = Drone();
			GameObject fighter_a = Fighter<cFighterA>("FighterA", enemy_laser);
			// FighterB goes through Fighter<T>, which the constraint allows only because cFighterB
			// derives from cFighterA, so it gets all the shared fighter settings before these two
			// are changed.
			cFighterB fighter_b = Fighter<cFighterB>("FighterB", enemy_laser).GetComponent<cFighterB>();
			fighter_b.Attack_Fly_Speed = 4;
			fighter_b.Burst_Gap = 0.15f;

			// Wave 1: a line of drones, then a formation of A fighters beside a line of B fighters (each
			// fighter drops a shield pick-up at even odds).
			GameObject drones = Line("Drone_Line", null, drone, 4, 0.4f, new object[] {
				new Vector3(-20, 2, 0), null, new Vector3(0, 0.5f, -20), null, new Vector3(20, 2, 0), "end" });
			cLine_Enemy_Spawner drone_line = drones.GetComponent<cLine_Enemy_Spawner>();
			drone_line.All_Des_Score = 500;
			// Depends on Buffs having run; the drone line hands out the gatling pick-up.
			drone_line.Buff_Prefab = s_Gatling_Pickup;
			Kit.Prefab(drones);

			// The group sits at z = 50, so Line puts its child lines at the group's origin.
			GameObject group = Kit.Obj("Fighter_Group", null, new Vector3(0, 0, 50));
			group.AddComponent<cLine_Spawner_Sum>();
			GameObject a_line = Line("FighterA_Line", group.transform, fighter_a, 3, 0.5f, new object[] {
				new Vector3(-20, 5, -5), null, new Vector3(-8, 5, -10), "attack", new Vector3(8, 5, -10), null, new Vector3(20, 5, -5), "end" });
			cLine_Enemy_Spawner a_spawner = a_line.GetComponent<cLine_Enemy_Spawner>();
			a_spawner.AttackTime = 2;
			a_spawner.BattlePos_Trans = new Transform[3];
			// One battle position for each of the three A fighters, 4 apart at x = -4, 0 and 4.
			for (int i = 0; i < 3; i++) a_spawner.BattlePos_Trans[i] = Kit.Obj("BattlePos" + i, a_line.transform, new Vector3(-4 + i * 4, 2, -30)).transform;
			// Mirrors the A line from right to left, with an extra "patrol" point.
			Line("FighterB_Line", group.transform, fighter_b.gameObject, 2, 0.5f, new object[] {
				new Vector3(20, -4, -5), null, new Vector3(8, -2, -15), "attack", new Vector3(-8, -2, -15), "patrol", new Vector3(-20, -4, -5), "end" });
			Kit.Prefab(group);

			// Wave 3: the cuttlefish stops in the middle of the screen to charge its balls.
			GameObject cuttle = Line("Cuttle_Line", null, CuttleFish(), 1, 0, new object[] {
				new Vector3(-15, 0.5f, -30), null, new Vector3(0, 0.5f, -30), "attack", new Vector3(15, 0.5f, -30), "end" });
			Kit.Prefab(cuttle);

			// Wave 2 has no line spawners, only the meteorite spawner; the waves last 6, 8 and 4.
			manager.Wave_Array = new cSpace_Manager.cWave_Data[] {
				Wave(6, null, new int[] { 0, 1, 0 }, drones, group),
				Wave(8, Meteorite_Spawner(enemy_laser), new int[] { 0, 0, 1 }),
				Wave(4, null, new int[] { 1, 1, 0 }, cuttle) };
		}

		/// <summary>
		/// With no spawners given, params passes an empty array, not null.
		/// </summary>
		static cSpace_Manager.cWave_Data Wave(float time, GameObject meteorite_spawner, int[] buff_weights, params GameObject[] spawners)
		{
			cSpace_Manager.cWave_Data w = new cSpace_Manager.cWave_Data();
			w.Time = time;
			w.Meteorite_Spawner_Prefab = meteorite_spawner;
			w.Spawner_Prefab_Array = spawners;
			w.Buff_Weight_Array = buff_weights;
			return w;
		}

		/// <summary>
		/// A line spawner at z = 50 (where the manager puts it) and its curve: (local position,
		/// comment) pairs, straight spans between the points.
		/// </summary>
		static GameObject Line(string name, Transform group, GameObject enemy, int amount, float gap, object[] points)
		{
			// Without a group the line stands at z = 50 itself; inside a group it sits at the
			// group's origin, which is already at z = 50.
			GameObject go = Kit.Obj(name, group, group == null ? new Vector3(0, 0, 50) : Vector3.zero);
			// Integer division: six entries give three points, and an odd last entry is dropped.
			GameObject[] point = new GameObject[points.Length / 2];
			// The points come before the curve maker, so they find their handles before it reads them.
			for (int i = 0; i < point.Length; i++)
			{
				// Every even entry must be a Vector3, or the cast throws.
				point[i] = Kit.Obj("P" + i, go.transform, (Vector3)points[2 * i]);
				// Both handles sit on the point itself, which is why the spans between points are
				// straight.
				Kit.Obj("C1", point[i].transform, Vector3.zero);
				Kit.Obj("C2", point[i].transform, Vector3.zero);
				cBezier_Point p = point[i].AddComponent<cBezier_Point>();
				// A null comment leaves the point's Comment unset.
				if (points[2 * i + 1] != null) p.Comment = new string[] { (string)points[2 * i + 1] };
			}
			Kit.Obj("Curve_Maker", go.transform, Vector3.zero).AddComponent<cBezier_Curve_Maker>().Point = point;
			cLine_Enemy_Spawner s = go.AddComponent<cLine_Enemy_Spawner>();
			s.Enemy_Prefab = enemy;
			s.Enemy_Amt = amount;
			s.Time_Gap = gap;
			s.OnOff = true;
			s.Freeze_Flag = Enemy_Freeze;
			return go;
		}

		/// <summary>An enemy body: Hitable, a collider, a "mesh" and an engine "Flame" with its clip.</summary>
		static GameObject Enemy(string name, float radius)
		{
			GameObject go = Kit.Prefab(Kit.Obj(name));
			go.layer = Level_Kit.Layer("Hitable");
			go.AddComponent<SphereCollider>().radius = radius;
			Kit.Obj("mesh", go.transform, Vector3.zero).AddComponent<MeshRenderer>();
			// The engine flame sits on the back of the body, one radius behind the centre.
			GameObject flame = Kit.Obj("Flame", go.transform, new Vector3(0, 0, -radius));
			flame.AddComponent<ParticleSystem>();
			Kit.Anim(flame, Kit.Clip("Flame_On", 0.3f));
			return go;
		}

		static GameObject Drone()
		{
			// The drone is weaker than a fighter (15 HP against 25) but faster (12 against 8).
			GameObject go = Enemy("RetroA", 1.5f);
			cRetroA d = go.AddComponent<cRetroA>();
			d.MaxHP = 15;
			d.DeathScore = 50;
			d.Damage = 20;
			d.Speed = 12;
			d.Rotate_Factor = 0.2f;
			d.Rotation_Speed = 180;
			d.Freeze_Flag = Enemy_Freeze;
			return go;
		}

		static GameObject Fighter<T>(string name, GameObject laser) where T : cFighterA
		{
			GameObject go = Enemy(name, 1.5f);
			Kit.Obj("Gun_Pos", go.transform, new Vector3(0, 0, 1.6f));
			T f = go.AddComponent<T>();
			f.MaxHP = 25;
			f.DeathScore = 100;
			f.Damage = 30;
			f.Speed = 8;
			f.Rotate_Factor = 0.2f;
			f.Laser_Prefab = laser;
			f.Min_Attack_Time = 0.5f;
			f.Max_Attack_Time = 1;
			f.Buff_Chance = 50;
			f.Freeze_Flag = Enemy_Freeze;
			return go;
		}

		static GameObject CuttleFish()
		{
			GameObject go = Enemy("CuttleFish", 2);
			Kit.Obj("Gun_Pos", go.transform, new Vector3(0, 0, 2.5f));
			// The iron effect sits at the gun position and plays once for 1.5 only when started.
			ParticleSystem iron = Kit.Obj("iron_effect", go.transform, new Vector3(0, 0, 2.5f)).AddComponent<ParticleSystem>();
			iron.playOnAwake = false;
			iron.loop = false;
			iron.duration = 1.5f;

			GameObject ball = Kit.Prefab(Kit.Obj("Cuttle_Ball"));
			Kit.Obj("mesh0", ball.transform, Vector3.zero).AddComponent<MeshRenderer>();
			Kit.Obj("mesh1", ball.transform, Vector3.zero).AddComponent<MeshRenderer>();
			cCuttle_Ball b = ball.AddComponent<cCuttle_Ball>();
			b.Hit_Layer = Mask("Camera");
			b.Damage = 100;
			b.Speed = 30;
			// The ball's two meshes spin in opposite directions, at 90 and -120.
			b.M0_R_Speed = 90;
			b.M1_R_Speed = -120;
			b.Freeze_Flag = Enemy_Freeze;

			cCuttleFish c = go.AddComponent<cCuttleFish>();
			c.MaxHP = 60;
			c.DeathScore = 1000;
			c.Damage = 50;
			c.Speed = 8;
			c.Rotate_Factor = 0.2f;
			c.Min_Attack_Time = 0.3f;
			c.Max_Attack_Time = 0.6f;
			c.Attack_Times = 2;
			c.Cuttle_Ball_Prefab = ball;
			c.Freeze_Flag = Enemy_Freeze;
			return go;
		}

		static GameObject Enemy_Laser()
		{
			GameObject go = Kit.Prefab(Kit.Obj("Enemy_Laser"));
			cLaser_Beam l = go.AddComponent<cLaser_Beam>();
			// Enemy lasers hit only the Camera layer, which means the player.
			l.Hit_Layer = Mask("Camera");
			l.Damage = 40;
			l.Speed = 60;
			l.Freeze_Flag = Enemy_Freeze;
			return go;
		}

		/// <summary>Meteors aimed at the camera, pick-ups and laser mines down the middle of the screen.</summary>
		static GameObject Meteorite_Spawner(GameObject enemy_laser)
		{
			GameObject meteor = Kit.Prefab(Kit.Obj("Meteorite"));
			meteor.layer = Level_Kit.Layer("Hitable");
			meteor.AddComponent<SphereCollider>().radius = 1;
			meteor.AddComponent<Rigidbody>().useGravity = false;
			Kit.Obj("mesh", meteor.transform, Vector3.zero).AddComponent<MeshRenderer>();
			cMeteorite m = meteor.AddComponent<cMeteorite>();
			m.Exp_Effect = Kit.Prefab(Kit.Obj("Meteorite_Explosion")).AddComponent<ParticleSystem>();
			m.EffectPhysics = true;
			// Meteors keep flying through the wave's end freeze: they end on the camera or by the laser.
			m.Freeze_Flag = GM.System_Freeze_Flag | MAG_GM.Buff_Freeze_Flag;

			GameObject mine = Kit.Prefab(Kit.Obj("Laser_Mine"));
			mine.layer = Level_Kit.Layer("Hitable");
			mine.AddComponent<SphereCollider>().radius = 1;
			mine.AddComponent<Rigidbody>().useGravity = false;
			Kit.Obj("mesh", mine.transform, Vector3.zero).AddComponent<MeshRenderer>();
			cLaser_Mine lm = mine.AddComponent<cLaser_Mine>();
			lm.MaxHP = 30;
			lm.DeathScore = 80;
			lm.Damage = 30;
			lm.Laser_Prefab = enemy_laser;
			lm.Attack_Tag = new string[] { "mine_attack_0", "mine_attack_1" };
			// Range_Limit is 110, which reaches past the spawner's z = 100.
			lm.Range_Limit = 110;
			lm.EffectPhysics = true;
			lm.Freeze_Flag = Enemy_Freeze;

			GameObject go = Kit.Prefab(Kit.Obj("Meteorite_Spawner"));
			cMeteorite_Spawner s = go.AddComponent<cMeteorite_Spawner>();
			// Relative weights summing to 9 for the spawner's three kinds.
			s.Spawner_Weight = new int[] { 6, 1, 2 };
			s.Radius = 10;
			s.Min_Spawn_Time = 0.5f;
			s.Max_Spawn_Time = 1;
			s.HP = 20;
			s.Damage = 30;
			s.Score = 20;
			s.ScaleWeigth = new int[] { 1, 1 };
			s.Min_Speed = 20;
			s.Max_Speed = 30;
			s.Max_AngularVelocity = 1;
			s.Max_Shot_Angle = 10;
			s.OnOff = true;
			s.Mean_One_Chance = 100;
			s.Meteorite_Prefab_Array = new GameObject[] { meteor };
			s.Mine_Speed = 4;
			s.Mine_Prefab = mine;
			s.Freeze_Flag = Enemy_Freeze;
			return go;
		}
	}
}
