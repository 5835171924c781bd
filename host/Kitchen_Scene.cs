// The kitchen level: the wave manager, the desk's fly spawner and power-ups, the rooster spawner with their curves,
// the drawer that lets out roosters or a zombie, the pig boss with its drones, and the volcano. The camera
// looks down +z from (0, 1, -10); the counter top is y = 0 between z = 0 and z = 10.
using UnityEngine;

namespace MAG_Host
{
	public static class Kitchen_Scene
	{
		/// <summary>Spawners and the volcano stop for the system, the wave title and the pig fight.</summary>
		static readonly int Level_Freeze = GM.System_Freeze_Flag | MAG_GM.Wave_Freeze_Flag | MAG_GM.Pig_Freeze_Flag;
		/// <summary>Enemies stop for the system and the freeze buff.</summary>
		static readonly int Enemy_Freeze = GM.System_Freeze_Flag | MAG_GM.Buff_Freeze_Flag;

		public static void Build()
		{
			Level level = Level_Kit.Build("kitchen_bgm");
			// The pig's landing shakes the camera with its default clip.
			Kit.Anim(level.Main_Camera.gameObject, Kit.Clip("camera_shake", 0.5f));
			GameObject counter = Kit.Obj("Counter", null, new Vector3(0, -0.5f, 5));
			counter.layer = Level_Kit.Layer("Static_Obj");
			counter.AddComponent<BoxCollider>().size = new Vector3(20, 1, 10);

			GameObject exp = Kit.Prefab(Kit.Obj("Explosion"));
			exp.AddComponent<cBasic>();
			// The desk's power-ups; a hit on the pig ends the freeze buff through their BuffManager. The
			// spawner here also stops for the pig fight.
			Desk_Pests.Buffs(level).Freeze_Flag |= MAG_GM.Pig_Freeze_Flag;

			// The desk's flies and their spawner, which here also stops for the pig fight.
			Desk_Scene.Fly_Spawner();
			GameObject.Find("FlySpawner").GetComponent<FlySpawner>().Freeze_Flag |= MAG_GM.Pig_Freeze_Flag;
			GameObject cock = Cock();
			Cock_Spawner(cock);
			Drawer(cock, Zhou(exp));
			Pig_Spawner(exp);
			Volcano();
			Manager(level.UI_Camera.transform);
		}

		static void Manager(Transform ui)
		{
			GameObject go = Kit.Obj("Kitchen_manager", ui, new Vector3(0, 100, 500));
			go.layer = Kit.UI_Layer;
			Kit.Text("Wave_Text", go.transform, Vector3.zero, null);
			// The wave title freezes the level while it shows and hands the wave on at its end.
			Kit.Anim(go, Kit.Clip("wave_title", 3, 0, "Wave_Text_In", 3, "Wave_Text_Out"));
			go.AddComponent<Kitchen_manager>().Desk_Doc = Kit.Asset("Kitchen.xml");
		}

		// ---- curves ------------------------------------------------------------------------------

		/// <summary>A curve of straight spans through the points; each point may carry a comment.</summary>
		public static cBezier_Curve_Maker Curve(string name, Transform parent, Vector3[] points, string[][] comments)
		{
			GameObject go = Kit.Obj(name, parent, Vector3.zero);
			GameObject[] list = new GameObject[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				list[i] = Kit.Obj("P" + i, go.transform, points[i]);
				list[i].transform.position = points[i];
				Kit.Obj("C1", list[i].transform, Vector3.zero);
				Kit.Obj("C2", list[i].transform, Vector3.zero);
				list[i].AddComponent<cBezier_Point>().Comment = comments[i];
			}
			cBezier_Curve_Maker curve = go.AddComponent<cBezier_Curve_Maker>();
			curve.Point = list;
			return curve;
		}

		internal static string[] C(params string[] words) { return words; }

		// ---- roosters ----------------------------------------------------------------------------

		internal static GameObject Cock()
		{
			GameObject go = Kit.Prefab(Kit.Obj("Cock"));
			go.layer = Level_Kit.Layer("Hitable");
			go.AddComponent<Rigidbody>().useGravity = false;
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(1, 0.4f, 2.5f);
			box.center = new Vector3(0, 0.5f, 0);
			Kit.Audio(go);
			GameObject b = Kit.Obj("base", go.transform, Vector3.zero);
			Kit.Audio(b);
			GameObject mesh = Kit.Obj("mesh", b.transform, Vector3.zero);
			Animation anim = Kit.Anim(mesh, Kit.Clip("walk", 1), Kit.Clip("wait", 1), Kit.Clip("fly", 0.5f));
			anim.wrapMode = WrapMode.Loop;
			mesh.AddComponent<cBasic>().Freeze_Flag = Enemy_Freeze;
			go.AddComponent<cRawFood>();
			cCock c = go.AddComponent<cCock>();
			c.Freeze_Flag = Enemy_Freeze;
			c.MaxHP = 1;
			c.DeathScore = 100;
			c.Damage = 50;
			c.Min_Wait_Time = 0.5f;
			c.Max_Wait_Time = 1;
			c.Move_Speed = 1.5f;
			c.Min_Move_Time = 3;
			c.Max_Move_Time = 5;
			c.Run_Speed = 4;
			c.Min_Run_Time = 0.5f;
			c.Max_Run_Time = 1;
			c.Air_Wait_Time = 0.5f;
			c.Normal_Fly_Speed = 4;
			c.Attack_Fly_Speed = 8;
			c.Failed_Words_Tag = new string[] { "cock_failed_0" };
			c.Crawling_Words_Tag = new string[] { "cock_crawl_0" };
			c.Rridicule_Words_tag = new string[] { "cock_ridicule_0" };
			c.Attack_Words_tag = new string[] { "cock_attack_0" };
			c.Fly_Sound = Kit.Sound("cock_fly", 1);
			c.Die_Sound_Array = new AudioClip[] { Kit.Sound("cock_die", 1) };
			c.Attack_Sound_Array = new AudioClip[] { Kit.Sound("cock_attack", 1) };
			c.Landing_Sound_Array = new AudioClip[] { Kit.Sound("cock_land", 0.5f) };
			return go;
		}

		/// <summary>One walk on the counter: walk, wait, walk, fly up, hover, then dive at the camera.</summary>
		static void Cock_Spawner(GameObject cock)
		{
			GameObject go = Kit.Obj("cock_spawner");
			Curve("cock_curve", go.transform,
				new Vector3[] { new Vector3(-5, 0, 6), new Vector3(-3, 0, 6), new Vector3(-1, 0, 6), new Vector3(1, 0, 6), new Vector3(1, 2, 5) },
				new string[][] { null, C("wait"), null, C("fly"), C("attack") });
			cCock_Spawner s = go.AddComponent<cCock_Spawner>();
			s.Freeze_Flag = Level_Freeze;
			s.Cock = cock;
		}

		// ---- the drawer and the zombie -----------------------------------------------------------

		internal static GameObject Zhou(GameObject exp)
		{
			GameObject go = Kit.Prefab(Kit.Obj("Zhou"));
			go.layer = Level_Kit.Layer("Hitable");
			go.AddComponent<Rigidbody>().useGravity = false;
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(1, 2, 1);
			box.center = new Vector3(0, 1, 0);
			Kit.Audio(go);
			GameObject mesh = Kit.Obj("mesh", go.transform, Vector3.zero);
			// The landing attack strikes half a second in.
			Kit.Anim(mesh, Kit.Clip("a1Lift", 1), Kit.Clip("Landing_Attack_C", 1.5f, 0.5f, "Hit"), Kit.Clip("a3Walkforward", 1));
			mesh.AddComponent<cZhou_Mesh>();
			Kit.Obj("Bip001 Spine", mesh.transform, new Vector3(0, 1, 0));
			GameObject weapon = Kit.Obj("Weapon", mesh.transform, new Vector3(0.5f, 1, 0));
			weapon.AddComponent<BoxCollider>().isTrigger = true;
			weapon.AddComponent<Rigidbody>().isKinematic = true;
			weapon.AddComponent<cBasic>().enabled = false;
			cZhou z = go.AddComponent<cZhou>();
			z.Freeze_Flag = Enemy_Freeze;
			z.MaxHP = 1;
			z.DeathScore = 200;
			z.Angle = 45;
			z.Die_Exp = exp;
			z.Jump_Voice = Kit.Sound("zhou_jump", 1);
			z.Attack_Sound = Kit.Sound("zhou_attack", 1);
			return go;
		}

		/// <summary>"drawer" times the opening; its "drawer_base" holds the clip, the zombie's start and the roosters' curves.</summary>
		static void Drawer(GameObject cock, GameObject zhou)
		{
			GameObject drawer = Kit.Obj("drawer", null, new Vector3(4, 0, 4));
			GameObject b = Kit.Obj("drawer_base", drawer.transform, Vector3.zero);
			Kit.Obj("Z_Spawn", b.transform, new Vector3(0, 0.5f, 0));
			// Roosters fly out of the drawer, land on the counter and walk off its end.
			Curve("drawer_curve_0", b.transform,
				new Vector3[] { new Vector3(4, 0.5f, 4), new Vector3(3, 2, 5), new Vector3(2, 0, 6), new Vector3(0, 0, 7), new Vector3(-8, 0, 7) },
				new string[][] { null, null, C("land"), null, C("end") });
			Curve("drawer_curve_1", b.transform,
				new Vector3[] { new Vector3(4, 0.5f, 4), new Vector3(5, 2, 5), new Vector3(6, 0, 6), new Vector3(8, 0, 8), new Vector3(10, 0, 8) },
				new string[][] { null, null, C("land"), null, C("end") });
			// Open, let something out, close.
			Kit.Anim(b, Kit.Clip("drawer", 2, 0, "Drawer_Open", 1, "Spwan", 2, "Drawer_Close"));
			cDrawer_Base db = b.AddComponent<cDrawer_Base>();
			db.Freeze_Flag = Level_Freeze;
			db.Cock = cock;
			db.Zhou = zhou;
			db.Landing_Trans = Kit.Obj("Zhou_Landing", null, new Vector3(0, -0.5f, -6)).transform;
			db.Landing_Trans.rotation = Quaternion.LookRotation(Vector3.back);
			drawer.AddComponent<cDrawer>().Freeze_Flag = Level_Freeze;
		}

		// ---- the pig -----------------------------------------------------------------------------

		static Transform Point(string name, Transform parent, Vector3 pos) { return Kit.Obj(name, parent, pos).transform; }

		static void Pig_Spawner(GameObject exp)
		{
			GameObject go = Kit.Obj("Pig_Spawner");
			cPig_Spwaner s = go.AddComponent<cPig_Spwaner>();
			s.Pig_Head = Pig_Head(exp);
			s.Spawn_Trans = Point("Pig_Spawn", go.transform, new Vector3(0, 12, 8));
			s.Sleep_Trans = Point("Pig_Sleep", go.transform, new Vector3(0, 1, 8));
			s.Blood_Trans = Point("Pig_Blood", go.transform, new Vector3(0, 0, 8));
			s.Awake_Trans = Point("Pig_Awake", go.transform, new Vector3(0, 2, 6));
			s.Return_Trans = Point("Pig_Return", go.transform, new Vector3(0, 6, 14));
			s.Die_Trans = Point("Pig_Die", go.transform, new Vector3(0, 4, 10));
			s.WP = new Transform[] { Point("Pig_WP0", go.transform, new Vector3(-3, 2, 6)), Point("Pig_WP1", go.transform, new Vector3(3, 2, 6)), Point("Pig_WP2", go.transform, new Vector3(0, 3, 7)) };
			s.Faneru_Nav = new Transform[] { Point("Faneru_Nav0", go.transform, new Vector3(-5, 4, 3)), Point("Faneru_Nav1", go.transform, new Vector3(5, 4, 3)), Point("Faneru_Nav2", go.transform, new Vector3(0, 5, 2)) };
		}

		static GameObject Pig_Head(GameObject exp)
		{
			GameObject go = Kit.Prefab(Kit.Obj("Pig_Head"));
			Kit.Audio(go);
			Kit.Obj("mesh", go.transform, Vector3.zero).AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
			cPig_Head h = go.AddComponent<cPig_Head>();
			AnimationClip[] hurt = { Kit.Clip("hurt_s_r", 0.5f), Kit.Clip("hurt_b_r", 1), Kit.Clip("hurt_s_l", 0.5f), Kit.Clip("hurt_b_l", 1) };
			h.Right_Hurt_S_Clip = new AnimationClip[] { hurt[0] };
			h.Right_Hurt_B_Clip = new AnimationClip[] { hurt[1] };
			h.Left_Hurt_S_Clip = new AnimationClip[] { hurt[2] };
			h.Left_Hurt_B_Clip = new AnimationClip[] { hurt[3] };

			// The body, on top of the head: the drones leave from it, clear of the eyes.
			GameObject root = Kit.Obj("root", go.transform, new Vector3(0, 2, 0));
			Kit.Anim(root, Kit.Clip("idle", 1), Kit.Clip("awake", 1), Kit.Clip("charge", 3), Kit.Clip("hurt_charge", 1), Kit.Clip("die", 2),
				Kit.Clip("launch_missile", 1, 0.5f, "Launch_Missile"), Kit.Clip("lose_right_eye", 2, 2, "Lose_Right_Eye_End"));
			Kit.Anim(root, hurt);
			cPig_Root r = root.AddComponent<cPig_Root>();
			r.Faneru = Faneru(exp);

			string[] eyes = { "eye_r", "eye_l" };
			for (int i = 0; i < 2; i++)
			{
				GameObject eye = Kit.Obj(eyes[i], go.transform, new Vector3(i == 0 ? 0.6f : -0.6f, 0.5f, 1));
				eye.layer = Level_Kit.Layer("Hitable");
				eye.AddComponent<SphereCollider>().radius = 0.4f;
				Kit.Anim(eye, Kit.Clip("open", 0.3f), Kit.Clip("close", 0.3f));
				if (i == 0) eye.AddComponent<cEye_Right>();
				else eye.AddComponent<cEye_Left>();
			}
			GameObject nose = Kit.Obj("nose", go.transform, new Vector3(0, 0, 1.2f));
			Kit.Audio(nose).clip = Kit.Sound("nose_shot", 0.3f);
			nose.AddComponent<cPig_Nose>();
			Kit.Anim(Kit.Obj("jaw", go.transform, new Vector3(0, -0.5f, 1)), Kit.Clip("mouth_open", 0.3f), Kit.Clip("mouth_close", 0.3f));

			h.DeathScore = 1000;
			h.Fall_Time = 1;
			h.Sleep_Time = 3;
			h.Awake_Time = 1;
			h.MoveSpeed = 1;
			h.Charge_Speed = 12;
			h.Return_Speed = 8;
			h.Min_Right_Attack_Time = h.Min_Left_Attack_Time = 1;
			h.Max_Right_Attack_Time = h.Max_Left_Attack_Time = 2;
			h.Right_HP = h.Left_HP = 200;
			h.Right_Hurt_Num = h.Left_Hurt_Num = 100;
			h.Faneru_Chance = 50;
			h.Die_Exp = exp;
			h.Lose_Eye_Cry = Kit.Sound("pig_lose_eye", 1);
			h.AwakeShout = Kit.Sound("pig_shout", 1);
			h.ChargeScream = Kit.Sound("pig_charge", 1);
			h.Hurt_Cry = new AudioClip[] { Kit.Sound("pig_cry", 0.5f) };
			h.Hurt_Sound = new AudioClip[] { Kit.Sound("pig_hurt", 0.3f) };
			h.Falling_Sound = Kit.Sound("pig_fall", 1);
			h.Landing_Sound = Kit.Sound("pig_land", 0.5f);
			h.Die_Cry = Kit.Sound("pig_die", 1);
			return go;
		}

		/// <summary>The drone the pig launches: flies between its nav points and fires beams at the camera.</summary>
		static GameObject Faneru(GameObject exp)
		{
			GameObject beam = Kit.Prefab(Kit.Obj("Faneru_Beam"));
			beam.AddComponent<Rigidbody>().useGravity = false;
			beam.AddComponent<SphereCollider>().radius = 0.1f;
			cFaneru_Beam b = beam.AddComponent<cFaneru_Beam>();
			b.Speed = 15;
			b.Damage = 30;

			GameObject go = Kit.Prefab(Kit.Obj("Faneru"));
			go.layer = Level_Kit.Layer("Hitable");
			go.AddComponent<Rigidbody>().useGravity = false;
			go.AddComponent<SphereCollider>().radius = 0.5f;
			Kit.Audio(go);
			Kit.Audio(Kit.Obj("beam_pos", go.transform, new Vector3(0, 0, 1))).clip = Kit.Sound("beam", 0.3f);
			Kit.Obj("mesh", go.transform, Vector3.zero);
			for (int i = 1; i <= 2; i++)
			{
				string n = "flame_" + i;
				AnimationClip normal = Kit.Clip(n + "_normal", 0.5f);
				normal.wrapMode = WrapMode.Loop;
				Kit.Anim(Kit.Obj(n, go.transform, new Vector3(i == 1 ? -0.3f : 0.3f, 0, -0.5f)), Kit.Clip(n + "_out", 0.5f), normal, Kit.Clip(n + "_off", 0.5f));
			}
			cFaneru f = go.AddComponent<cFaneru>();
			f.Freeze_Flag = Enemy_Freeze;
			f.MaxHP = 1;
			f.DeathScore = 50;
			f.Wait_Time = 0.5f;
			f.Speed = 6;
			f.R_Lerp_Speed = 0.2f;
			f.Min_Attack_Time = 0.3f;
			f.Max_Attack_Time = 0.8f;
			f.Life_Time = 20;
			f.Beam = beam;
			f.Exp = exp;
			f.Out_Sound = Kit.Sound("faneru_out", 0.5f);
			f.Normal_Sound = Kit.Sound("faneru_normal", 1);
			f.Off_Sound = Kit.Sound("faneru_off", 0.5f);
			return go;
		}

		// ---- the volcano -------------------------------------------------------------------------

		static void Volcano()
		{
			GameObject go = Kit.Obj("volcano", null, new Vector3(-4, 0, 8));
			Kit.Anim(go, Kit.Clip("erupt", 1));
			Kit.Audio(go).clip = Kit.Sound("volcano_erupt", 1);
			go.AddComponent<cVolcano>().Freeze_Flag = Level_Freeze;
		}
	}
}
