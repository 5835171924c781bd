// The factory level: the cash register with its waves, the hook line carrying hooked creatures,
// the grinder and the checkout, the skull that sucks souls, rats, zombies and the dirty water.
// The camera looks down +z from (0, 1, -10): the hook line runs left to right at y = 6, z = 10 and
// stops over the grinder (x = 0); the checkout is right of the grinder; the dirty water is the
// floor (top at y = -2); the skull floats above the line.
using UnityEngine;

namespace MAG_Host
{
	public static class Factory_Scene
	{
		public static void Build()
		{
			// Level_Kit.Build makes the game manager when none exists, plus the cameras, HUD,
			// controls and dialogs that every level shares; its Level supplies the UI camera
			// transform that Checkout and Register hang their objects on, and Other_Spawners
			// places the buffs with it.
			Level level = Level_Kit.Build("factory_bgm");
			Transform ui = level.UI_Camera.transform;

			GameObject splash = Splash();
			// The splash and corrosion templates are built first because the water is handed both
			// of them as soon as it exists.
			GameObject corrosion = Corrosion();
			// The box is centred at y = -3 and is 2 high, so it spans y -4 to -2, which puts the
			// water's top at y = -2. Its 60 by 60 extent covers the whole floor under the line,
			// the grinder and the ledge.
			GameObject water = Kit.Obj("Dirty_Water", null, new Vector3(0, -3, 5));
			water.AddComponent<BoxCollider>().size = new Vector3(60, 2, 60);
			cDirty_Water dirty = water.AddComponent<cDirty_Water>();
			dirty.Splash_Prefab = splash;
			dirty.Corrosion_Prefab = corrosion;
			dirty.Speed_Min = 0.2f;
			dirty.Drag = 5;
			dirty.AngularDrag = 5;

			// Each piece builds its own objects and shares nothing with the others except the UI
			// transform, which Checkout and Register take, and the Level, which the buffs take.
			Processor();
			Checkout(ui);
			Hook_Line();
			Skull();
			Pusher();
			Wire();
			Rats();
			Zombies();
			Other_Spawners(level);
			Register(ui);
		}

		// ---- pieces ------------------------------------------------------------------------------

		static ParticleSystem Particle(string name, Transform parent, Vector3 pos)
		{
			// With playOnAwake off, the effect waits for its owner to play it and does not fire
			// when a copy appears.
			ParticleSystem ps = Kit.Obj(name, parent, pos).AddComponent<ParticleSystem>();
			ps.playOnAwake = false;
			return ps;
		}

		static AudioClip[] Sounds(string name, int count)
		{
			// Clips are named name_0 up to name_(count-1), all made with the same 0.5 argument;
			// for example Sounds("fly_hit", 2) gives fly_hit_0 and fly_hit_1, and a count of 0
			// gives an empty array.
			AudioClip[] a = new AudioClip[count];
			for (int i = 0; i < count; i++) a[i] = Kit.Sound(name + "_" + i, 0.5f);
			return a;
		}

		/// <summary>A body that falls when let go, on the Hitable layer.</summary>
		static Rigidbody Body(GameObject go, Vector3 size)
		{
			// The Rigidbody is returned so a caller can change it; Rats turns its gravity off this
			// way.
			go.layer = Level_Kit.Layer("Hitable");
			go.AddComponent<BoxCollider>().size = size;
			go.AddComponent<MeshRenderer>();
			return go.AddComponent<Rigidbody>();
		}

		static GameObject Product(string name, float price)
		{
			// Each call makes a separate template, even for a repeated name: the fly gets two
			// distinct Fly_Can templates, each priced 5.
			GameObject go = Kit.Prefab(Kit.Obj(name));
			go.AddComponent<SphereCollider>().radius = 0.2f;
			go.AddComponent<MeshRenderer>();
			go.AddComponent<Rigidbody>();
			go.AddComponent<cProduct>().Price = price;
			return go;
		}

		static cRawFood Raw_Food(GameObject go, bool soul, params GameObject[] products)
		{
			// The products are a params array, so the stool, which passes none, gets an empty
			// Product_Prefab. Every raw food shares the same two trash word tags, food_0 and
			// food_1.
			cRawFood food = go.AddComponent<cRawFood>();
			food.Have_Soul = soul;
			food.Product_Prefab = products;
			food.Trash_Word_Tag = new string[] { "food_0", "food_1" };
			return food;
		}

		static GameObject Splash()
		{
			// The splash template has two particle children (splash and drop) and an audio source,
			// and cWater_Splash gets Standar 50 and the clips splash_0 and splash_1.
			GameObject go = Kit.Prefab(Kit.Obj("Water_Splash"));
			Particle("splash", go.transform, Vector3.zero);
			Particle("drop", go.transform, Vector3.zero);
			Kit.Audio(go);
			cWater_Splash s = go.AddComponent<cWater_Splash>();
			s.Standar = 50;
			s.Splash_Clip = Sounds("splash", 2);
			return go;
		}

		static GameObject Corrosion()
		{
			// The corrosion template has only its two particle children (steam and BubblePop) and
			// cCorrosion.
			GameObject go = Kit.Prefab(Kit.Obj("Corrosion"));
			Particle("steam", go.transform, Vector3.zero);
			Particle("BubblePop", go.transform, Vector3.zero);
			go.AddComponent<cCorrosion>();
			return go;
		}

		/// <summary>The grinder: its input catches what falls in, the saws spin while it works, products leave from shoot_pos.</summary>
		static void Processor()
		{
			// The grinder sits at x = 0, z = 10, directly under the hook line's stop point at (0,
			// 6, 10).
			GameObject go = Kit.Obj("Processor", null, new Vector3(0, -0.5f, 10));
			Kit.Audio(go);
			// The two saws sit 0.8 either side of the centre, and their speeds have opposite
			// signs, so they turn in opposite directions.
			Kit.Obj("Saw_L", go.transform, new Vector3(-0.8f, 0, 0)).AddComponent<cRoundSaw>().Speed = 720;
			Kit.Obj("Saw_R", go.transform, new Vector3(0.8f, 0, 0)).AddComponent<cRoundSaw>().Speed = -720;
			// The input sits 0.5 above the grinder, at world y 0. It is a 3 by 1 by 3 trigger, so
			// whatever drops from the stopped hook at x = 0 falls into it.
			GameObject input = Kit.Obj("Food_Input", go.transform, new Vector3(0, 0.5f, 0));
			BoxCollider box = input.AddComponent<BoxCollider>();
			box.size = new Vector3(3, 1, 3);
			box.isTrigger = true;
			input.AddComponent<cFoodInput>();
			// shoot_pos sits 2.5 to the right, at world x 2.5, and is turned to face +x, toward
			// the checkout at x = 7.
			GameObject shoot = Kit.Obj("shoot_pos", go.transform, new Vector3(2.5f, 0, 0));
			shoot.transform.rotation = Quaternion.LookRotation(Vector3.right);
			Kit.Audio(shoot);
			cProcessor p = go.AddComponent<cProcessor>();
			p.Normal_Clip = Kit.Sound("grinder_idle", 1);
			p.Working_Clip = Kit.Sound("grinder_work", 3);
			p.Pop_Clip = Kit.Sound("grinder_pop", 0.2f);
		}

		/// <summary>The checkout right of the grinder: a product passing it becomes cash.</summary>
		static void Checkout(Transform ui)
		{
			// The checkout is a trigger wall only 1 wide in x but 6 high and 6 deep, across the
			// path of products moving right from shoot_pos; with its centre at y = -0.5 it spans y
			// -3.5 to 2.5.
			GameObject go = Kit.Obj("Score_Plane", null, new Vector3(7, -0.5f, 10));
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(1, 6, 6);
			box.isTrigger = true;
			Kit.Audio(go);
			cScore_Plane plane = go.AddComponent<cScore_Plane>();
			plane.Bar_Code_Clip = Kit.Sound("bar_code", 0.3f);
			plane.Trash_Word_Tag = new string[] { "score_0", "score_1", "score_2" };

			// The cash template comes from Level_Kit.Word_Prefab, so it is already on the UI
			// layer; it gets a child Value text and cCash before the plane is given it.
			cBMP_Text value = Level_Kit.Word_Prefab("Cash");
			Kit.Text("Value", value.transform, Vector3.zero, null);
			cCash cash = value.gameObject.AddComponent<cCash>();
			cash.Max_X_Speed = 150;
			cash.Min_Y_Speed = 100;
			cash.Max_Y_Speed = 300;
			cash.Gravity = new Vector3(0, -600, 0);
			cash.Jump_Time = 0.5f;
			cash.Max_Suck_Speed = 3000;
			cash.Suck_Accelerate = 6000;
			cash.Touch_Dis = 40;
			plane.Cash_Prefab = value.gameObject;
		}

		/// <summary>
		/// The line's first point is also where every hook template sits and where the wire's lower
		/// end Wire_A is placed.
		/// </summary>
		static readonly Vector3 Line_Start = new Vector3(-16, 6, 10);

		/// <summary>A hook carrying one creature: the head rides the line, the creature hangs from it on its joint.</summary>
		static GameObject Hook(string name, GameObject creature)
		{
			// The hook template is named Hook_ followed by the creature's name and placed at
			// Line_Start.
			GameObject hook = Kit.Prefab(Kit.Obj("Hook_" + name, null, Line_Start));
			GameObject head = Kit.Obj("head", hook.transform, Vector3.zero);
			head.AddComponent<MeshRenderer>();
			// The creature is reparented under the head, 2 below it; with the head on the line at
			// y = 6 the creature hangs at y = 4, the point (0, 4, 10) that the buff placement
			// keeps clear.
			creature.transform.parent = head.transform;
			creature.transform.localPosition = new Vector3(0, -2, 0);
			hook.AddComponent<cHook>();
			return hook;
		}

		static void Hooked(cHitable h, float hp, int score)
		{
			// Score can be negative: the stool is given -10.
			h.MaxHP = hp;
			h.DeathScore = score;
		}

		static void Hook_Line()
		{
			// The creatures are built as plain objects and become part of a template only when
			// Hook reparents them at the end of this method.
			GameObject fly = Kit.Obj("H_Fly");
			// The fly is scaled to 0.05, so its 32 by 32 by 10 box measures 1.6 by 1.6 by 0.5 in
			// the world.
			fly.transform.localScale = Vector3.one * 0.05f;
			Body(fly, new Vector3(32, 32, 10));
			fly.AddComponent<FixedJoint>();
			Kit.Audio(fly);
			Kit.Audio(Kit.Obj("Mouth", fly.transform, Vector3.zero));
			Kit.SELTEZA(fly, "H_Fly");
			// The fly carries a soul and yields two Fly_Can at 5 each; it has 50 HP and a death
			// score of 10.
			Raw_Food(fly, true, Product("Fly_Can", 5), Product("Fly_Can", 5));
			cH_Fly f = fly.AddComponent<cH_Fly>();
			Hooked(f, 50, 10);
			f.Min_Struggle_Time = 1; f.Max_Struggle_Time = 3; f.Struggle_Power = 5;
			f.HitSound_Array = Sounds("fly_hit", 2);
			f.DyingSound_Array = Sounds("fly_die", 2);

			GameObject cock = Kit.Obj("H_Cock");
			// The cock and the pig hang on a HingeJoint, while the fly, the rat and the stool use
			// a FixedJoint.
			Body(cock, new Vector3(1, 1.5f, 1));
			cock.AddComponent<HingeJoint>();
			Kit.Audio(cock);
			Kit.Audio(Kit.Obj("mouth", cock.transform, new Vector3(0, 0.6f, 0.3f)));
			Kit.Anim(cock, Kit.Clip("walk", 1), Kit.Clip("fly", 0.5f));
			// Cock: two Cock_Nugget at 10 each, 150 HP, death score 30, and its own rotation
			// timings on top of the struggle values.
			Raw_Food(cock, true, Product("Cock_Nugget", 10), Product("Cock_Nugget", 10));
			cH_Cock c = cock.AddComponent<cH_Cock>();
			Hooked(c, 150, 30);
			c.Min_Struggle_Time = 1; c.Max_Struggle_Time = 3; c.Struggle_Power = 5;
			c.Min_Rotate_Time = 1; c.Max_Rotate_Time = 2; c.Max_Rotate_Speed = 60;
			c.HitSound_Array = Sounds("cock_hit", 2);
			c.DyingSound_Array = Sounds("cock_die", 2);

			GameObject pig = Kit.Obj("H_Pig");
			Body(pig, new Vector3(2, 1.5f, 1.5f));
			pig.AddComponent<HingeJoint>();
			// Pig: three Pork at 25 each, 1 HP, death score 50.
			Raw_Food(pig, true, Product("Pork", 25), Product("Pork", 25), Product("Pork", 25));
			Hooked(pig.AddComponent<cH_Pig>(), 1, 50);

			GameObject rat = Kit.Obj("H_Rat");
			Body(rat, new Vector3(0.6f, 1.2f, 0.6f));
			rat.AddComponent<FixedJoint>();
			Kit.Anim(Kit.Obj("mesh", rat.transform, Vector3.zero), Kit.Clip("death", 1));
			// Rat: one Rat_Sausage at 12.5, 1 HP, death score 20. Its death clip plays on the mesh
			// child, not on the body.
			Raw_Food(rat, true, Product("Rat_Sausage", 12.5f));
			Hooked(rat.AddComponent<cH_Rat>(), 1, 20);

			GameObject stool = Kit.Obj("H_Stool");
			Body(stool, new Vector3(0.8f, 0.8f, 0.8f));
			stool.AddComponent<FixedJoint>();
			// The stool is the only creature without a soul and without products.
			Raw_Food(stool, false);
			Hooked(stool.AddComponent<cH_Stool>(), 1, -10);

			GameObject go = Kit.Obj("Hook_Spawner");
			Kit.Audio(go);
			go.AddComponent<LineRenderer>();
			// There is one tag list per point: only the middle point (0, 6, 10), over the grinder,
			// is tagged stop; the ends at x = -16 and x = 16 carry none.
			Kitchen_Scene.Curve("Curve", go.transform, new Vector3[] { Line_Start, new Vector3(0, 6, 10), new Vector3(16, 6, 10) },
				new string[][] { null, new string[] { "stop" }, null });
			cHook_Spawner s = go.AddComponent<cHook_Spawner>();
			s.Speed = 3;
			s.Spawn_Gap = 4;
			s.Stop_Time = 2;
			// Each Hook call takes the creature built above into its hook template, in the order
			// fly, cock, pig, rat, stool.
			s.Hook_Prefab = new GameObject[] { Hook("Fly", fly), Hook("Cock", cock), Hook("Pig", pig), Hook("Rat", rat), Hook("Stool", stool) };
			s.Start_Slip = Kit.Sound("slip_start", 0.5f);
			s.Mid_Slip = Kit.Sound("slip_mid", 1);
			s.End_Slip = Kit.Sound("slip_end", 1);
		}

		/// <summary>The skull floats on its loop above the line, facing away from its centre; souls fly into its mouth.</summary>
		static void Skull()
		{
			// The root sits at (-8, 10, 16), which is also the first and last point of
			// Skull_Curve, so the loop starts where the skull is placed.
			GameObject root = Kit.Obj("Skull_Root", null, new Vector3(-8, 10, 16));
			GameObject go = Kit.Obj("Skull", root.transform, Vector3.zero);
			go.layer = Level_Kit.Layer("Hitable");
			go.AddComponent<SphereCollider>().radius = 1.5f;
			go.AddComponent<MeshRenderer>();
			Kit.Audio(go);
			AnimationClip floating = Kit.Clip("skull_floating", 2);
			floating.wrapMode = WrapMode.Loop;
			// The floating clip is set to loop; the puke clip is 3 long and is given the event
			// names Puke and Stop_Puke, paired with 0.5 and 2.5.
			Kit.Anim(go, floating, Kit.Clip("skull_suck_open", 0.5f), Kit.Clip("skull_suck_close", 0.5f),
				Kit.Clip("skull_puke", 3, 0.5f, "Puke", 2.5f, "Stop_Puke"));
			// The skull faces the camera: its mouth is in front, the puke leaves upward toward the player.
			GameObject mouth = Kit.Obj("mouth", go.transform, new Vector3(0, -0.8f, 1));
			// The mouth has two children, C1 at the mouth and C2 2 further along local z, for its
			// cBezier_Point.
			Kit.Obj("C1", mouth.transform, Vector3.zero);
			Kit.Obj("C2", mouth.transform, new Vector3(0, 0, 2));
			mouth.AddComponent<cBezier_Point>();
			Particle("suck_particle", mouth.transform, Vector3.zero);
			Particle("puke_particle", mouth.transform, Vector3.zero).transform.localRotation = Quaternion.Euler(-30, 0, 0);

			// The soul template is handed to the skull as DrawSoul_Prefab; it gets speed 12 and
			// the clips soul_0 and soul_1.
			GameObject soul = Kit.Prefab(Kit.Obj("Soul"));
			soul.AddComponent<MeshRenderer>();
			Kit.Audio(soul);
			cDrawSoul ds = soul.AddComponent<cDrawSoul>();
			ds.Speed = 12;
			ds.Soul_Clip = Sounds("soul", 2);
			// Each soul point has C1 4 above it and C2 at its centre, and 8 segments per curve.
			GameObject point = Kit.Prefab(Kit.Obj("Soul_Point"));
			Kit.Obj("C1", point.transform, new Vector3(0, 4, 0));
			Kit.Obj("C2", point.transform, Vector3.zero);
			point.AddComponent<cBezier_Point>().SEGMENTS_PER_CURVE = 8;

			// A puke ball has 1 HP and deals 30 damage through its cHitable.
			GameObject puke = Kit.Prefab(Kit.Obj("Puke"));
			puke.AddComponent<SphereCollider>().radius = 0.3f;
			puke.AddComponent<MeshRenderer>();
			puke.AddComponent<Rigidbody>();
			cHitable ph = puke.AddComponent<cHitable>();
			ph.MaxHP = 1;
			ph.Damage = 30;

			cSkull skull = go.AddComponent<cSkull>();
			skull.Max_Soul = 3;
			// The face centre at (0, 10, 40) lies beyond the whole loop, on the far side from the
			// camera, so facing away from it turns the skull toward -z and the camera.
			skull.Face_Centor = Kit.Obj("Skull_Face_Centor", null, new Vector3(0, 10, 40)).transform;
			// The five points run left, back, right, front and back to the start; new string[5][]
			// gives five null tag entries, one per point.
			skull.Curve = Kitchen_Scene.Curve("Skull_Curve", null, new Vector3[] { new Vector3(-8, 10, 16), new Vector3(0, 11, 18), new Vector3(8, 10, 16), new Vector3(0, 9, 14), new Vector3(-8, 10, 16) }, new string[5][]);
			skull.MoveSpeed = 1.5f;
			skull.DrawSoul_Prefab = soul;
			skull.Point_Prefab = point;
			skull.Random_Shift = new Vector3(2, 2, 2);
			skull.Puke_Prefab = new GameObject[] { puke };
			skull.Puke_Speed = 14;
			skull.Idle_Timer = 20;
			// Each word chance pairs with a list of three tags; idle words have tags but no chance
			// set here.
			skull.Suck_Word_Chance = 30; skull.Suck_Tag = new string[] { "skull_suck_0", "skull_suck_1", "skull_suck_2" };
			skull.Puke_Word_Chance = 50; skull.Puke_Tag = new string[] { "skull_puke_0", "skull_puke_1", "skull_puke_2" };
			skull.Asshole_Word_Chance = 50; skull.Asshole_Tag = new string[] { "skull_asshole_0", "skull_asshole_1", "skull_asshole_2" };
			skull.Idle_Tag = new string[] { "skull_idle_0", "skull_idle_1", "skull_idle_2" };
			skull.Processor_Word_Chance = 30;
			skull.Score_Word_Chance = 30;
			skull.Puke_Clip = Kit.Sound("skull_puke", 2);
			skull.Straw_Start_Clip = Kit.Sound("straw_start", 0.3f);
			skull.Straw_Mid_Clip = Kit.Sound("straw_mid", 1);
			skull.Error_Clip = Kit.Sound("error", 0.3f);
		}

		/// <summary>The pusher by the checkout lets off steam on its clip's events.</summary>
		static void Pusher()
		{
			// The pusher stands at x = 9, just past the checkout at x = 7, and a little behind the
			// line at z = 12.
			GameObject go = Kit.Obj("Pusher", null, new Vector3(9, 1, 12));
			go.AddComponent<MeshRenderer>();
			AudioSource a = Kit.Audio(go);
			a.clip = Kit.Sound("steam", 0.5f);
			Particle("steam", go.transform, Vector3.zero);
			// The 3-long clip is given the event names Steam_Start and Steam_Stop, paired with 1
			// and 1.5; it is set to loop and to play automatically, so it repeats from the start.
			AnimationClip push = Kit.Clip("pusher_push", 3, 1f, "Steam_Start", 1.5f, "Steam_Stop");
			push.wrapMode = WrapMode.Loop;
			Kit.Anim(go, push).playAutomatically = true;
			go.AddComponent<cPusher>();
		}

		static void Wire()
		{
			GameObject go = Kit.Obj("Wire");
			// The two line vertices match the two points: the line's start (-16, 6, 10) and the
			// point 6 above it.
			go.AddComponent<LineRenderer>().SetVertexCount(2);
			go.AddComponent<cWire>().Point_Array = new Transform[] { Kit.Obj("Wire_A", null, new Vector3(-16, 6, 10)).transform, Kit.Obj("Wire_B", null, new Vector3(-16, 12, 10)).transform };
		}

		/// <summary>Rats walk and wait along the ledge in front of the grinder; the end of a path takes them away.</summary>
		static void Rats()
		{
			GameObject rat = Kit.Prefab(Kit.Obj("Rat"));
			// Gravity is turned off on the rat's body.
			Body(rat, new Vector3(0.6f, 0.4f, 1)).useGravity = false;
			GameObject mesh = Kit.Obj("mesh", rat.transform, Vector3.zero);
			AnimationClip walk = Kit.Clip("walk", 1), wait = Kit.Clip("rat_wait", 1);
			// Walk and wait loop; the death clip's wrap mode is not set here.
			walk.wrapMode = wait.wrapMode = WrapMode.Loop;
			Kit.Anim(mesh, walk, Kit.Clip("death", 1), wait);
			mesh.AddComponent<cBasic>();
			// A rat on the ledge yields the same Rat_Sausage at 12.5 as the hooked rat.
			Raw_Food(rat, true, Product("Rat_Sausage", 12.5f));
			cRat r = rat.AddComponent<cRat>();
			r.MaxHP = 1;
			r.DeathScore = 20;
			r.Walk_Speed = 2;
			r.Min_Walk_Time = 1; r.Max_Walk_Time = 2;
			r.Min_Wait_Time = 0.5f; r.Max_Wait_Time = 1;
			r.Wait_Clip = new AnimationClip[] { wait };

			GameObject go = Kit.Obj("Rat_Spawner");
			// The two paths cross the ledge at y = -1 in opposite directions, one from x -12 to 12
			// near z 3 to 4 and one back near z 6 to 7; only each path's last point is tagged end.
			Kitchen_Scene.Curve("Rat_Curve_0", go.transform, new Vector3[] { new Vector3(-12, -1, 4), new Vector3(0, -1, 3), new Vector3(12, -1, 4) }, new string[][] { null, null, new string[] { "end" } });
			Kitchen_Scene.Curve("Rat_Curve_1", go.transform, new Vector3[] { new Vector3(12, -1, 6), new Vector3(0, -1, 7), new Vector3(-12, -1, 6) }, new string[][] { null, null, new string[] { "end" } });
			cRat_Spawner s = go.AddComponent<cRat_Spawner>();
			s.Rat_Prefab = rat;
			// At most 2 rats, spawned 1 to 3 apart.
			s.Max_Rat = 2;
			s.Min_Spawn_Time = 1;
			s.Max_Spawn_Time = 3;
		}

		/// <summary>A zombie walks its curve, jumps to the curve's landing point "lp" before the camera and strikes.</summary>
		static void Zombies()
		{
			GameObject exp = Kit.Prefab(Kit.Obj("Zhou_Die_Exp"));
			exp.AddComponent<cBasic>();
			// The death effect template is passed into Kitchen_Scene.Zhou, and the speed is then
			// set on the cZhou of the result.
			GameObject zhou = Kitchen_Scene.Zhou(exp);
			zhou.GetComponent<cZhou>().Speed = 2;

			GameObject go = Kit.Obj("Zhou_Spawner");
			// The curve runs from (-15, -1, 8) toward the camera to (-13, -1, 1); its last point
			// is tagged angle with 50.
			cBezier_Curve_Maker curve = Kitchen_Scene.Curve("Zhou_Curve", go.transform, new Vector3[] { new Vector3(-15, -1, 8), new Vector3(-13, -1, 1) }, new string[][] { null, new string[] { "angle", "50" } });
			// lp is parented to the curve first and then given a world position, so it lands at
			// (0, -0.5, -6) whatever the curve's transform is: 4 in front of the camera root at z
			// = -10, facing -z toward it.
			GameObject lp = Kit.Obj("lp", curve.transform, Vector3.zero);
			lp.transform.position = new Vector3(0, -0.5f, -6);
			lp.transform.rotation = Quaternion.LookRotation(Vector3.back);
			cZhou_Spawner s = go.AddComponent<cZhou_Spawner>();
			s.Zhou_Prefab = zhou;
			s.Min_Spawn_Time = 2;
			s.Max_Spawn_Time = 5;
		}

		/// <summary>The spawners the register switches by wave: flies, roosters, cats and buffs.</summary>
		static void Other_Spawners(Level level)
		{
			GameObject fly = Kit.Obj("Fly_Spawner");
			// The fly path runs through four points from the left at (-8, 3, 6), dips to z 2 in
			// front, and ends right at (8, 4, 6).
			Desk_Scene.Curve("Fly_Curve", fly.transform, new Vector3(-8, 3, 6), new Vector3(-1, 2, 2), new Vector3(1, 2, 2), new Vector3(8, 4, 6));
			fly.AddComponent<FlySpawner>().Fly = Desk_Scene.Fly(Desk_Scene.Gas_Bomb());
			// A rooster runs along the ledge in front of the grinder, flies up and dives at the camera.
			GameObject cock = Kit.Obj("Cock_Spawner");
			// The cock runs along y = -1 at z 5 and rises at the last point to (1, 1, 4); the tags
			// wait, fly and attack sit on the second to fourth points.
			Kitchen_Scene.Curve("Cock_Curve", cock.transform, new Vector3[] { new Vector3(-6, -1, 5), new Vector3(-3, -1, 5), new Vector3(-1, -1, 5), new Vector3(1, 1, 4) },
				new string[][] { null, Kitchen_Scene.C("wait"), Kitchen_Scene.C("fly"), Kitchen_Scene.C("attack") });
			cock.AddComponent<cCock_Spawner>().Cock = Kitchen_Scene.Cock();
			Desk_Pests.Cats();
			// The pick-ups float low in front of the line, clear of the sight lines to a creature
			// stopped over the grinder (0, 4, 10) and to the rats on the ledge.
			Desk_Pests.Buffs(level, new Vector3[] { new Vector3(-6, 1.5f, 5), new Vector3(0, 1.5f, 3), new Vector3(6, 1.5f, 5) });
		}

		/// <summary>The register in the top left corner shows the takings; the wave banner shows each goal.</summary>
		static void Register(Transform ui)
		{
			// The wave banner hangs from the UI camera at (0, 100, 500) on the UI layer.
			GameObject wave = Kit.Text("Factory_Wave", ui, new Vector3(0, 100, 500), null).gameObject;
			wave.layer = Kit.UI_Layer;
			AudioSource a = Kit.Audio(wave);
			a.clip = Kit.Sound("wave", 1);
			// The 3-long banner clip is given the event names Text_In, Play_Sound and Text_Out,
			// paired with 0, 0.1 and 2.9.
			Kit.Anim(wave, Kit.Clip("factory_wave", 3, 0f, "Text_In", 0.1f, "Play_Sound", 2.9f, "Text_Out"));
			wave.AddComponent<cFactory_Wave>();

			// At x -450 and y 250 on the UI camera, the register sits in the top left, like the
			// health bar at (-450, 320).
			GameObject go = Kit.Obj("Cash_Register", ui, new Vector3(-450, 250, 1500));
			go.layer = Kit.UI_Layer;
			Kit.Audio(go);
			Kit.Text("num", go.transform, Vector3.zero, null);
			cCash_Register r = go.AddComponent<cCash_Register>();
			// The register is given the Factory.xml asset as its document.
			r.Factory_Doc = Kit.Asset("Factory.xml");
			r.Coin_Clip = Kit.Sound("coin", 0.3f);
			r.Register_Clip = Kit.Sound("register", 0.5f);
		}
	}
}
