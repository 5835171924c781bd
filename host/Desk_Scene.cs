// The Desk level: the shared level kit, Desk_manager with its wave title, the fly spawner with its
// curves and the fly and gas-bomb prefabs; the other spawners, the missile bases and the power-ups
// are in Desk_Pests.
using UnityEngine;

namespace MAG_Host
{
	public static class Desk_Scene
	{
		public static void Build()
		{
			Level level = Level_Kit.Build("desk_bgm");
			Fly_Spawner();
			Desk_Pests.Buffs(level);
			Desk_Pests.Ants();
			Desk_Pests.Cats();
			Desk_Pests.Missile_Bases(Desk_Pests.Satellites());
			Manager();
		}

		/// <summary>Desk_manager on the UI layer, with "Wave_Text" and the title clip that freezes the wave while it shows.</summary>
		static void Manager()
		{
			GameObject go = Kit.Obj("Desk_manager", null, new Vector3(0, 150, 500));
			go.layer = Kit.UI_Layer;
			Kit.Text("Wave_Text", go.transform, Vector3.zero, null);
			Kit.Anim(go, Kit.Clip("wave_title", 2, 0.1f, "Wave_Text_In", 1.9f, "Wave_Text_Out"));
			go.AddComponent<Desk_manager>().Desk_Doc = Kit.Asset("Desk.xml");
		}

		// ---- flies -------------------------------------------------------------------------------

		/// <summary>"/FlySpawner": the fly prefab and two curves in front of the camera; it stops on the wave freeze.</summary>
		internal static void Fly_Spawner()
		{
			GameObject go = Kit.Obj("FlySpawner");
			// From the left: cruise in, hover slowly while firing, leave to the right.
			Curve("Curve_Left", go.transform, new Vector3(-8, 3, 8), new Vector3(-1, 1.5f, 3), new Vector3(1, 1, 3), new Vector3(8, 4, 8));
			Curve("Curve_Right", go.transform, new Vector3(8, 0, 8), new Vector3(1, 1.5f, 3), new Vector3(-1, 1, 3), new Vector3(-8, 3, 8));
			FlySpawner spawner = go.AddComponent<FlySpawner>();
			spawner.Freeze_Flag = GM.System_Freeze_Flag | MAG_GM.Wave_Freeze_Flag;
			spawner.Fly = Fly(Gas_Bomb());
		}

		/// <summary>A fly's path through four points: the comments give the speed factor, "fire", "no_fire" and "end".</summary>
		internal static void Curve(string name, Transform parent, Vector3 start, Vector3 fire, Vector3 no_fire, Vector3 end)
		{
			GameObject go = Kit.Obj(name, parent, Vector3.zero);
			Vector3[] pos = { start, fire, no_fire, end };
			string[][] comments = { new[] { "start", "1" }, new[] { "fire", "0.2" }, new[] { "no_fire", "1" }, new[] { "end" } };
			GameObject[] points = new GameObject[pos.Length];
			for (int i = 0; i < pos.Length; i++)
			{
				points[i] = Kit.Obj("Point_" + i, go.transform, pos[i]);
				// The handles lie along the path, so each span bends gently.
				Vector3 along = (pos[Mathf.Min(i + 1, pos.Length - 1)] - pos[Mathf.Max(i - 1, 0)]) * 0.2f;
				Kit.Obj("C1", points[i].transform, along);
				Kit.Obj("C2", points[i].transform, -along);
				cBezier_Point p = points[i].AddComponent<cBezier_Point>();
				p.SEGMENTS_PER_CURVE = 4;
				p.Comment = comments[i];
			}
			go.AddComponent<cBezier_Curve_Maker>().Point = points;
		}

		/// <summary>The fly: a hit box on the Hitable layer, a "Mouth" that coughs gas bombs and a "Detector" trigger for passing BBs.</summary>
		internal static GameObject Fly(GameObject gas_bomb)
		{
			GameObject fly = Kit.Prefab(Kit.Obj("Fly"));
			fly.layer = Level_Kit.Layer("Hitable");
			fly.AddComponent<Rigidbody>().useGravity = false;
			fly.AddComponent<BoxCollider>().size = new Vector3(32, 32, 10);
			AudioSource buzz = Kit.Audio(fly);
			buzz.clip = Kit.Sound("fly_buzz", 1);
			buzz.loop = true;
			Kit.SELTEZA(fly, "Fly");
			fly.AddComponent<cRawFood>();
			Kit.Audio(Kit.Obj("Mouth", fly.transform, new Vector3(0, -24, 0)));
			GameObject detector = Kit.Obj("Detector", fly.transform, Vector3.zero);
			detector.layer = 0;
			SphereCollider zone = detector.AddComponent<SphereCollider>();
			zone.isTrigger = true;
			zone.radius = 50;
			detector.AddComponent<cDetector>();
			fly.transform.localScale = Vector3.one * 0.02f; // after the children, which keep their own scale of 1

			cFly f = fly.AddComponent<cFly>();
			f.Freeze_Flag = GM.System_Freeze_Flag | MAG_GM.Buff_Freeze_Flag;
			f.EffectPhysics = true;
			f.EffectAnimation = true;
			f.MaxHP = 50;
			f.DeathScore = 100;
			f.Speed = 1.5f;
			f.Min_Attack_Time = 1;
			f.Max_Attack_Time = 3;
			f.GasBomb = gas_bomb;
			f.Failed_Words_Tag = new[] { "fly_failed_0", "fly_failed_1" };
			f.Hit_Words_Tag = new[] { "fly_hit_0", "fly_hit_1" };
			f.Rridicule_Words_tag = new[] { "fly_ridicule_0", "fly_ridicule_1" };
			f.HitSound_Array = new[] { Kit.Sound("fly_hit", 0.3f) };
			f.DyingSound_Array = new[] { Kit.Sound("fly_dying", 0.5f) };
			f.Cough_Sound_Array = new[] { Kit.Sound("fly_cough", 0.4f) };
			f.Sneeze_Sound_Array = new[] { Kit.Sound("fly_sneeze", 0.4f) };
			return fly;
		}

		/// <summary>The gas bomb: a ball that bursts on touch, with its "Boom" burst and "Gas" trail.</summary>
		internal static GameObject Gas_Bomb()
		{
			GameObject bomb = Kit.Prefab(Kit.Obj("GasBomb"));
			bomb.layer = Level_Kit.Layer("Hitable");
			bomb.AddComponent<Rigidbody>().useGravity = false;
			bomb.AddComponent<SphereCollider>().radius = 0.1f;
			GameObject boom = Kit.Obj("Boom", bomb.transform, Vector3.zero);
			boom.AddComponent<ParticleSystem>();
			Kit.Audio(boom).clip = Kit.Sound("gas_boom", 0.5f);
			boom.AddComponent<cBasic>();
			Kit.Obj("Gas", bomb.transform, Vector3.zero).AddComponent<ParticleSystem>();
			cGasbomb g = bomb.AddComponent<cGasbomb>();
			g.MaxHP = 1;
			g.Damage = 30;
			return bomb;
		}
	}
}
