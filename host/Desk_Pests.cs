// The Desk level's other pests and its power-ups: the ants with their sugar cubes and curves on the
// desk top, the ninja cats with their darts, the Earth with its satellite and six missile bases,
// and the pick-up targets with BuffManager and its icon slots. The camera looks down +z from
// (0, 1, -10); the desk top is y = 0, the Earth turns far behind it.
using UnityEngine;

namespace MAG_Host
{
	public static class Desk_Pests
	{
		/// <summary>Spawners, the Earth and the missile bases stop for the system and the wave freeze.</summary>
		static readonly int Level_Freeze = GM.System_Freeze_Flag | MAG_GM.Wave_Freeze_Flag;
		/// <summary>Enemies stop for the system and the freeze buff.</summary>
		static readonly int Enemy_Freeze = GM.System_Freeze_Flag | MAG_GM.Buff_Freeze_Flag;

		/// <summary>A placeholder body: a rigidbody without gravity (kinematic if asked) on the Hitable layer.</summary>
		static GameObject Body(string name, Transform parent, Vector3 local_pos, bool kinematic)
		{
			GameObject go = Kit.Obj(name, parent, local_pos);
			go.layer = Level_Kit.Layer("Hitable");
			Rigidbody r = go.AddComponent<Rigidbody>();
			r.useGravity = false;
			r.isKinematic = kinematic;
			return go;
		}

		static GameObject Explosion()
		{
			GameObject go = Kit.Prefab(Kit.Obj("Explosion"));
			go.AddComponent<cExplosion>().Self_Destroy_Time = 2;
			return go;
		}

		// ---- ants --------------------------------------------------------------------------------

		/// <summary>"/Ant_Spawner": the desk top, two curves across it (each ends with "end") and the ant group prefab.</summary>
		public static void Ants()
		{
			GameObject desk = Kit.Obj("Desk_Top", null, new Vector3(0, -0.5f, 8));
			desk.layer = Level_Kit.Layer("Static_Obj");
			desk.AddComponent<BoxCollider>().size = new Vector3(30, 1, 16);

			GameObject go = Kit.Obj("Ant_Spawner");
			Kitchen_Scene.Curve("Ant_Curve_Left", go.transform,
				new Vector3[] { new Vector3(-9, 0, 9), new Vector3(-3, 0, 7), new Vector3(3, 0, 7), new Vector3(9, 0, 9) },
				new string[][] { null, null, null, Kitchen_Scene.C("end") });
			Kitchen_Scene.Curve("Ant_Curve_Right", go.transform,
				new Vector3[] { new Vector3(9, 0, 5), new Vector3(3, 0, 4), new Vector3(-3, 0, 4), new Vector3(-9, 0, 5) },
				new string[][] { null, null, null, Kitchen_Scene.C("end") });
			Ant_Spawner s = go.AddComponent<Ant_Spawner>();
			s.Freeze_Flag = Level_Freeze;
			s.Ant = Ant_Group();
		}

		/// <summary>The leader (cCS_Ant) with "Root" (its "Move" clip) holding the "Ant" and its "Cube_Sugar".</summary>
		static GameObject Ant_Group()
		{
			GameObject go = Kit.Prefab(Kit.Obj("Ant_Group"));
			GameObject root = Kit.Obj("Root", go.transform, Vector3.zero);
			Kit.Anim(root, Kit.Clip("Move", 1)).wrapMode = WrapMode.Loop;

			// The SELTEZA art is in pixels: 48 × 24 at 0.08 a pixel, the scale it keeps when it dies.
			GameObject ant = Body("Ant", root.transform, new Vector3(-2.2f, 1, 0), true);
			ant.transform.localScale = Vector3.one * 0.08f;
			ant.AddComponent<BoxCollider>().size = new Vector3(48, 24, 10);
			Kit.Audio(ant);
			Kit.Anim(ant, Kit.Clip("Shrink", 0.3f));
			Kit.SELTEZA(ant, "Ant").Auto_Play = cADV_SELTEZA_Player.Auto_Type.Stay_In_Current;
			cAnt a = ant.AddComponent<cAnt>();
			a.Freeze_Flag = Enemy_Freeze;
			a.MaxHP = 1;
			a.DeathScore = 120;
			a.Failed_Words_Tag = Kitchen_Scene.C("ant_failed_0", "ant_failed_1");
			a.Last_Words_Tag = Kitchen_Scene.C("ant_last_0", "ant_last_1");
			a.DyingSound_Array = new AudioClip[] { Kit.Sound("ant_die", 0.5f) };

			GameObject sugar = Body("Cube_Sugar", root.transform, new Vector3(1.2f, 0.8f, 0), true);
			sugar.AddComponent<BoxCollider>().size = Vector3.one * 1.5f;
			Kit.Anim(sugar, Kit.Clip("Down", 0.3f));
			cCube_Sugar c = sugar.AddComponent<cCube_Sugar>();
			c.Freeze_Flag = Enemy_Freeze;
			c.MaxHP = 1;

			cCS_Ant leader = go.AddComponent<cCS_Ant>();
			leader.Freeze_Flag = Enemy_Freeze;
			leader.Move_Speed = 1;
			leader.MinDownTime = 1;
			leader.MaxDownTime = 2;
			leader.MinMoveTime = 2;
			leader.MaxMoveTime = 3;
			leader.Hit_Words_Tag = Kitchen_Scene.C("ant_hit_0", "ant_hit_1");
			leader.Rridicule_Words_tag = Kitchen_Scene.C("ant_ridicule_0", "ant_ridicule_1");
			return go;
		}

		// ---- ninja cats --------------------------------------------------------------------------

		/// <summary>"/Cat_Spawner" with three spots on the desk facing the camera, and the cat prefab.</summary>
		public static void Cats()
		{
			GameObject go = Kit.Obj("Cat_Spawner");
			Cat_Spawner s = go.AddComponent<Cat_Spawner>();
			s.Freeze_Flag = Level_Freeze;
			s.m_Cat_Pos_Array = new Transform[3];
			for (int i = 0; i < 3; i++)
			{
				Transform spot = Kit.Obj("Cat_Spot_" + i, go.transform, new Vector3(-5 + i * 5, 0, 6 + (i % 2) * 2)).transform;
				spot.rotation = Quaternion.LookRotation(Vector3.back);
				s.m_Cat_Pos_Array[i] = spot;
			}
			s.Cat = Cat();
		}

		/// <summary>A holder with the cat (cNinja_Cat dies with its holder): its "Up" and "Fail" clips and the "Pipe" it throws from.</summary>
		static GameObject Cat()
		{
			GameObject go = Kit.Prefab(Kit.Obj("Ninja_Cat"));
			GameObject cat = Body("Cat", go.transform, Vector3.zero, true);
			BoxCollider box = cat.AddComponent<BoxCollider>();
			box.size = new Vector3(1.2f, 1.6f, 0.6f);
			box.center = new Vector3(0, 0.8f, 0);
			Kit.Audio(cat);
			Kit.Anim(cat, Kit.Clip("Up", 0.5f), Kit.Clip("Fail", 1));
			// In front of the cat, towards the camera, so the dart leaves clear of its body.
			Kit.Obj("Pipe", cat.transform, new Vector3(0, 1.2f, 0.6f));
			cNinja_Cat c = cat.AddComponent<cNinja_Cat>();
			c.Freeze_Flag = Enemy_Freeze;
			c.MaxHP = 1;
			c.DeathScore = 150;
			c.MinDownTime = 2;
			c.MaxDownTime = 4;
			c.MinUpTime = 2.5f;
			c.MaxUpTime = 3.5f;
			c.DyingSound_Array = new AudioClip[] { Kit.Sound("cat_die", 0.6f) };
			c.Dart = Dart();
			return go;
		}

		static GameObject Dart()
		{
			GameObject go = Kit.Prefab(Body("Dart", null, Vector3.zero, false));
			go.AddComponent<SphereCollider>().radius = 0.1f;
			cDart d = go.AddComponent<cDart>();
			d.Freeze_Flag = Enemy_Freeze;
			d.MaxHP = 1;
			d.Damage = 40;
			return go;
		}

		// ---- the Earth, its satellite and the missile bases -----------------------------------------

		/// <summary>"Earth" (turning, radius 4) with its child "Satellite_Spawner" and the satellite prefab; returns the Earth.</summary>
		public static Transform Satellites()
		{
			GameObject earth = Kit.Obj("Earth", null, new Vector3(0, 6, 30));
			earth.AddComponent<MeshRenderer>();
			Earth e = earth.AddComponent<Earth>();
			e.Freeze_Flag = Level_Freeze;
			e.Rotate_Speed = 6;

			GameObject sat = Kit.Prefab(Body("Satellite", null, Vector3.zero, true));
			sat.AddComponent<SphereCollider>().radius = 1;
			cSatellite c = sat.AddComponent<cSatellite>();
			c.Freeze_Flag = Enemy_Freeze;
			c.MaxHP = 1;
			c.DeathScore = 300;
			c.Explosion = Explosion();

			Satellite_Spawner s = Kit.Obj("Satellite_Spawner", earth.transform, Vector3.zero).AddComponent<Satellite_Spawner>();
			s.Freeze_Flag = Level_Freeze;
			s.Min_Spawn_Time = 1;
			s.Max_Spawn_Time = 3;
			s.Satellite = sat;
			return earth.transform;
		}

		/// <summary>The six "*_Missile_Base" on the Earth's equator, each facing out; a base launches as it turns to face the camera.</summary>
		public static void Missile_Bases(Transform earth)
		{
			GameObject icbm = ICBM();
			string[] countries = { "USA", "China", "India", "NK", "USSR", "SA" };
			for (int i = 0; i < countries.Length; i++)
			{
				// At longitude a the base faces the camera (-z) when the Earth has turned by -a.
				float a = 10 + i * 60;
				GameObject go = Kit.Obj(countries[i] + "_Missile_Base", earth, Quaternion.AngleAxis(a, Vector3.up) * (Vector3.back * 4));
				Kit.Audio(go).clip = Kit.Sound("missile_launch", 1);
				cMissile_Base b = go.AddComponent<cMissile_Base>();
				b.Freeze_Flag = Level_Freeze;
				b.ICBM = icbm;
				b.Launch_Angle = -a;
				b.Ready_Angle = -a + 30;
			}
		}

		static GameObject ICBM()
		{
			GameObject go = Kit.Prefab(Body("ICBM", null, Vector3.zero, false));
			go.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 1.2f);
			Kit.Audio(go).clip = Kit.Sound("icbm_hit", 0.5f);
			GameObject smoke = Kit.Obj("Smoke", go.transform, new Vector3(0, 0, -0.6f));
			smoke.AddComponent<ParticleSystem>().playOnAwake = false;
			smoke.AddComponent<cBasic>();
			cICBM m = go.AddComponent<cICBM>();
			m.Freeze_Flag = Enemy_Freeze;
			m.MaxHP = 1;
			m.Damage = 100;
			m.DeathScore = 200;
			m.MaxSpeed = 8;
			m.Accelerate = 4;
			m.TurnSpeed = 3;
			m.Exp = Explosion();
			m.Failed_Words_Tag = Kitchen_Scene.C("missile_failed_0");
			return go;
		}

		// ---- power-ups ---------------------------------------------------------------------------

		/// <summary>BuffManager with its icon slots on the UI camera, and "/BuffSpawner" with its pick-ups (BFD, CO2, Clock, Heart) and their spots
		/// (the desk's three above the desk top unless a level gives its own); returns the spawner.</summary>
		public static Buff_Spawner Buffs(Level level, Vector3[] spots = null)
		{
			GameObject manager_go = Kit.Obj("BuffManager", level.UI_Camera.transform, Vector3.zero);
			manager_go.layer = Kit.UI_Layer;
			BuffManager manager = manager_go.AddComponent<BuffManager>();
			manager.ShowPos = new Transform[4];
			for (int i = 0; i < manager.ShowPos.Length; i++)
			{
				GameObject slot = Kit.Obj("Buff_Slot_" + i, manager_go.transform, new Vector3(-560 + i * 100, 220, 1500));
				slot.AddComponent<MeshRenderer>();
				manager.ShowPos[i] = slot.transform;
			}
			manager.CO2_Buff_Prefab = Icon<CO2_Buff>("CO2_Buff").gameObject;
			manager.Bullet_Buff_Prefab = Icon<Bullet_Buff>("Bullet_Buff").gameObject;
			manager.Slow_Buff_Prefab = Icon<Freeze_Buff>("Freeze_Buff").gameObject;

			GameObject go = Kit.Obj("BuffSpawner");
			Buff_Spawner s = go.AddComponent<Buff_Spawner>();
			s.Freeze_Flag = Level_Freeze;
			if (spots == null)
			{
				spots = new Vector3[3];
				for (int i = 0; i < 3; i++) spots[i] = new Vector3(-5 + i * 5, 3 + (i % 2), 6 + (i % 2) * 2);
			}
			s.Buff_Pos_Array = new Transform[spots.Length];
			for (int i = 0; i < spots.Length; i++) s.Buff_Pos_Array[i] = Kit.Obj("Buff_Spot_" + i, go.transform, spots[i]).transform;

			cBFD_Target bfd = Target<cBFD_Target>("BFD", true);
			Kit.Obj("Model", bfd.transform, Vector3.zero).AddComponent<Animation>();
			bfd.Bullet = BFD_Bullet();
			bfd.ICON_Mat = new Material((Shader)null);

			cCO2_Target co2 = Target<cCO2_Target>("CO2", true);
			GameObject leak = Kit.Obj("GasLeak", co2.transform, Vector3.zero);
			leak.AddComponent<ParticleSystem>().playOnAwake = false;
			Kit.Audio(leak).clip = Kit.Sound("gas_leak", 1);
			co2.Hit_Sound = new AudioClip[] { Kit.Sound("co2_hit", 0.5f) };

			// The clock adds its own box collider.
			cClock_Target clock = Target<cClock_Target>("Clock", false);
			Kit.Anim(clock.gameObject, Kit.Clip("swing", 1)).wrapMode = WrapMode.Loop;
			clock.Tick_Sound = Kit.Sound("tick", 1);
			clock.Hit_Sound = Kit.Sound("clock_hit", 0.5f);

			// BBs pass through the heart: it takes them as a trigger.
			cHeart_Target heart = Target<cHeart_Target>("Heart", true);
			((SphereCollider)heart.collider).isTrigger = true;
			GameObject sprite = Kit.Obj("Sprite", heart.transform, Vector3.zero);
			Kit.Anim(sprite, Kit.Clip("beat", 0.5f)).wrapMode = WrapMode.Loop;
			sprite.AddComponent<cBillBoard>();
			Kit.Obj("Heart_particle", heart.transform, Vector3.zero).AddComponent<ParticleSystem>().playOnAwake = false;
			heart.Total_Heal = 100;
			GameObject num = Kit.Prefab(Kit.Text("Heal_Num", null, Vector3.zero, null).gameObject);
			num.AddComponent<Rigidbody>().useGravity = false;
			num.AddComponent<cBasic>();
			heart.FloatNum = num;

			s.Buff_0 = bfd.transform.parent.gameObject;
			s.Buff_1 = co2.transform.parent.gameObject;
			s.Buff_2 = clock.transform.parent.gameObject;
			s.Buff_3 = heart.transform.parent.gameObject;
			return s;
		}

		/// <summary>A buff icon on the UI layer with its "Timer" text.</summary>
		internal static T Icon<T>(string name) where T : cBuff
		{
			GameObject go = Kit.Prefab(Kit.Obj(name));
			go.layer = Kit.UI_Layer;
			go.AddComponent<MeshRenderer>();
			Kit.Text("Timer", go.transform, new Vector3(0, -40, 0), null);
			return go.AddComponent<T>();
		}

		/// <summary>A pick-up: a holder (removed with its target) and the target that floats in it until shot or timed out.</summary>
		static T Target<T>(string name, bool collider) where T : cTarget_Timer
		{
			GameObject holder = Kit.Prefab(Kit.Obj(name + "_Buff"));
			GameObject go = Body(name + "_Target", holder.transform, Vector3.zero, false);
			if (collider) go.AddComponent<SphereCollider>().radius = 1;
			go.AddComponent<MeshRenderer>();
			Kit.Audio(go).clip = Kit.Sound(name.ToLower() + "_hit", 0.5f);
			T t = go.AddComponent<T>();
			t.LifeTime = 12;
			return t;
		}

		/// <summary>The BFD bullet: heavier than a BB, shouting on its first hit.</summary>
		static GameObject BFD_Bullet()
		{
			GameObject go = Level_Kit.Bullet("BFD_Bullet", 3, 0.3f);
			Kit.Audio(go);
			go.AddComponent<cBFD>().HitSound_Array = new AudioClip[] { Kit.Sound("bfd_shout", 1) };
			return go;
		}
	}
}
