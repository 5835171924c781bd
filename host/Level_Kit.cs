// The pieces every level scene shares: the game manager, music, the player's camera, the UI
// camera with the HUD and controls of both play styles, the pause and end dialogs, the text
// spawner and the BB.
using UnityEngine;

namespace MAG_Host
{
	/// <summary>
	/// Filled in by Level_Kit.Build; a level scene uses it to reach the cameras, the crosshair and
	/// the BB template.
	/// </summary>
	public class Level
	{
		public Camera UI_Camera, Main_Camera;
		public GameObject Crosshair, BB_Prefab;
	}

	public static class Level_Kit
	{
		/// <summary>
		/// Looks up a layer's index from its name through LayerMask.NameToLayer.
		/// </summary>
		public static int Layer(string name) { return LayerMask.NameToLayer(name); }

		/// <summary>Everything but the level's own manager, spawners and enemies.</summary>
		public static Level Build(string bgm) { return Build<cCrosshair>(bgm); }

		/// <summary>The same, with the level's own kind of crosshair (Space uses cCrosshair_Space).</summary>
		public static Level Build<TCrosshair>(string bgm) where TCrosshair : cCrosshair
		{
			Level level = new Level();
			// The game manager is made only when GM.GM_Of_Main is null.
			if (GM.GM_Of_Main == null) Kit.Game_Manager(true);
			Kit.BGM(bgm);

			// The player is the main camera: hits shake its rigidbody and it eases back to its root.
			GameObject root = Kit.Obj("Camera_Root", null, new Vector3(0, 1, -10));
			GameObject player = Kit.Obj("Main Camera", root.transform, Vector3.zero);
			player.tag = "MainCamera";
			player.layer = Layer("Camera");
			level.Main_Camera = player.AddComponent<Camera>();
			// The main camera sees everything except the UI and Background layers; the UI camera
			// adds Background, so the full-screen aim pads are seen through the UI camera.
			level.Main_Camera.cullingMask = ~((1 << Kit.UI_Layer) | (1 << Layer("Background")));
			// The body has no gravity and a 0.5 sphere collider, so hits can move the camera
			// without it falling.
			Rigidbody body = player.AddComponent<Rigidbody>();
			body.useGravity = false;
			player.AddComponent<SphereCollider>().radius = 0.5f;
			player.AddComponent<Player>();

			level.UI_Camera = Kit.UI_Camera();
			level.UI_Camera.cullingMask |= 1 << Layer("Background");
			Kit.Button_Manager(level.UI_Camera, level.Main_Camera);
			Transform ui = level.UI_Camera.transform;

			// The BB is built before the crosshair because the crosshair takes it as its default
			// bullet.
			level.BB_Prefab = BB();
			level.Crosshair = Crosshair<TCrosshair>(ui, level.BB_Prefab);
			Controls(ui, level.Crosshair);
			HUD(ui);
			Pause_Dialog(ui);
			End_Dialog(ui);
			return level;
		}

		static GameObject UI(string name, Transform ui, Vector3 local_pos)
		{
			GameObject go = Kit.Obj(name, ui, local_pos);
			go.layer = Kit.UI_Layer;
			return go;
		}

		/// <summary>A bullet prefab: a ball on the Projectile layer, without gravity.</summary>
		internal static GameObject Bullet(string name, float mass, float radius)
		{
			GameObject go = Kit.Prefab(Kit.Obj(name));
			go.layer = Layer("Projectile");
			// Mass and radius are the caller's; BB uses mass 1 and radius 0.05.
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.mass = mass;
			go.AddComponent<SphereCollider>().radius = radius;
			return go;
		}

		/// <summary>The BB: a small ball launched from the camera.</summary>
		static GameObject BB()
		{
			GameObject bb = Bullet("BB", 1, 0.05f);
			bb.AddComponent<cBB_Ball>();
			return bb;
		}

		static GameObject Crosshair<TCrosshair>(Transform ui, GameObject bb) where TCrosshair : cCrosshair
		{
			GameObject go = UI("Crosshair", ui, new Vector3(0, 0, 1000));
			Kit.Audio(go);
			// The crosshair component is of the chosen type TCrosshair, but it is set up through
			// the base cCrosshair fields, so every kind gets the same values.
			cCrosshair c = go.AddComponent<TCrosshair>();
			c.Default_Bullet = bb;
			c.Bullet_Speed_Factor = 2000;
			c.Max_Shooting_Rate = 3;
			c.AP_0 = Kit.Sound("ap_0", 0.3f);
			c.AP_1_3 = Kit.Sound("ap_1_3", 0.3f);
			c.AP_4_6 = Kit.Sound("ap_4_6", 0.3f);
			c.AP_7_9 = Kit.Sound("ap_7_9", 0.3f);
			c.Duck = Kit.Sound("duck", 0.3f);
			c.PumpSound = new AudioClip[] { Kit.Sound("pump_0", 0.2f), Kit.Sound("pump_1", 0.2f) };
			c.Normal_Color = Color.white;
			c.CO2_Color = Color.cyan;
			Kit.Obj("Gauge", go.transform, Vector3.zero).AddComponent<MeshRenderer>();
			return go;
		}

		/// <summary>Both play styles' controls; each removes itself when the other style is chosen.</summary>
		static void Controls(Transform ui, GameObject crosshair)
		{
			// The two full-screen pads are 1280 by 720, on the Background layer and at z 2000,
			// deeper than the pump and shoot buttons at 0.
			Vector3 full_screen = new Vector3(1280, 720, 10);
			GameObject aim = UI("Move_Aim_Sight_Button", ui, new Vector3(0, 0, 2000));
			aim.layer = Layer("Background");
			aim.AddComponent<BoxCollider>().size = full_screen;
			aim.AddComponent<Move_Aim_Sight_Button>().Aim_Sight = crosshair;

			GameObject pump = UI("Pump_Button", ui, Vector3.zero);
			pump.AddComponent<BoxCollider>().size = new Vector3(120, 120, 10);
			pump.AddComponent<MeshRenderer>();
			Kit.SELTEZA(pump, "Pump");
			pump.AddComponent<Pump_Button>().Crosshair = crosshair;

			GameObject shoot = UI("Shoot_Button", ui, Vector3.zero);
			shoot.AddComponent<BoxCollider>().size = new Vector3(120, 120, 10);
			shoot.AddComponent<MeshRenderer>();
			shoot.AddComponent<Shoot_Button>().Aim_Sight = crosshair.transform;

			GameObject tap = UI("Instinct_Aim_Sight_Button", ui, new Vector3(0, 0, 2000));
			tap.layer = Layer("Background");
			tap.AddComponent<BoxCollider>().size = full_screen;
			tap.AddComponent<cInstinct_Aim_Sight_Button>();
			UI("Instinct_Pump", ui, Vector3.zero).AddComponent<cInstinct_Pump>();
		}

		static void HUD(Transform ui)
		{
			// The health bar sits top left at (-450, 320), the score top right at (450, 320), and
			// the wave timer top centre at (0, 320).
			GameObject health = UI("HealthBar", ui, new Vector3(-450, 320, 500));
			health.AddComponent<MAGHealthBar>();
			Kit.Obj("Bar", health.transform, Vector3.zero).AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);

			GameObject score = UI("Score", ui, new Vector3(450, 320, 500));
			cBMP_Text score_text = Kit.Text("Text", score.transform, Vector3.zero, null);
			Kit.Anim(score_text.gameObject, Kit.Clip("score_bounce", 0.3f));
			// Jump_Score is a text template put on the UI layer, moving upward at velocity 100;
			// cScore gets it.
			GameObject jump = Kit.Prefab(Kit.Text("Jump_Score", null, Vector3.zero, null).gameObject);
			jump.layer = Kit.UI_Layer;
			jump.AddComponent<cJumpNum>().Velocity = new Vector3(0, 100, 0);
			score.AddComponent<cScore>().Jump_Score = jump;

			Kit.Text("WaveTimer", ui, new Vector3(0, 320, 500), null);

			UI_Text_Spawner spawner = UI("UI_Text_Spawner", ui, Vector3.zero).AddComponent<UI_Text_Spawner>();
			// Each of the three word templates gets its own component: cTrashWord, a cJumpNum with
			// velocity 60 up, or cBasic.
			spawner.Trash_Word_Prefab = Word_Prefab("Trash_Word").gameObject;
			spawner.Trash_Word_Prefab.AddComponent<cTrashWord>();
			spawner.Damage_Word_Prefab = Word_Prefab("Damage_Word").gameObject;
			spawner.Damage_Word_Prefab.AddComponent<cJumpNum>().Velocity = new Vector3(0, 60, 0);
			spawner.Simple_Word_Prefab = Word_Prefab("Simple_Word").gameObject;
			spawner.Simple_Word_Prefab.AddComponent<cBasic>();
		}

		/// <summary>A text template the spawners copy.</summary>
		public static cBMP_Text Word_Prefab(string name)
		{
			// The layer is set before Kit.Prefab is called, and the cBMP_Text is returned so
			// callers can add to it; Checkout adds a Value text and cCash.
			cBMP_Text t = Kit.Text(name, null, Vector3.zero, null);
			t.gameObject.layer = Kit.UI_Layer;
			Kit.Prefab(t.gameObject);
			return t;
		}

		/// <summary>A dialog button: it works while the game is paused.</summary>
		static cBaseButton Dialog_Button(string name, Transform dialog, Vector3 pos, string message)
		{
			// Each button is 110 by 50, and its message goes to the dialog object itself.
			cBaseButton b = Kit.Button(name, dialog, pos, new Vector3(110, 50, 10), dialog.gameObject, message);
			b.Paused_When_Game_Paused = false;
			return b;
		}

		static void Pause_Dialog(Transform ui)
		{
			GameObject dialog = UI("Pause_Dialog", ui, new Vector3(0, 30000, 250));
			Kit.Text("pause_Label", dialog.transform, new Vector3(0, 250, 0), "pause");
			// Each row holds a label word, the down button, the up button and the number text;
			// each button is named after the message it sends.
			string[,] rows = { { "sensitivity", "Sensitivity_Down", "Sensitivity_Up", "TS_Num" }, { "sound", "Sound_Down", "Sound_Up", "Sound_Num" }, { "bgm", "BGM_Down", "BGM_Up", "BGM_Num" } };
			for (int i = 0; i < rows.GetLength(0); i++)
			{
				// The rows fall 80 apart: y = 150 - i * 80 gives 150, 70 and -10. On each row the
				// label sits at x -300, the down button at -100, the number at 50 and the up
				// button at 200.
				float y = 150 - i * 80;
				Kit.Text(rows[i, 0] + "_Label", dialog.transform, new Vector3(-300, y, 0), rows[i, 0]);
				Dialog_Button(rows[i, 1], dialog.transform, new Vector3(-100, y, 0), rows[i, 1]);
				Kit.Text(rows[i, 3], dialog.transform, new Vector3(50, y, 0), null);
				Dialog_Button(rows[i, 2], dialog.transform, new Vector3(200, y, 0), rows[i, 2]);
			}
			// The resume and menu buttons share y -200; each has its label as a child at its
			// centre.
			Kit.Text("resume_Label", Dialog_Button("Pause_Game", dialog.transform, new Vector3(-150, -200, 0), "Pause_Game").transform, Vector3.zero, "resume");
			Kit.Text("menu_Label", Dialog_Button("Go_Main_Menu", dialog.transform, new Vector3(150, -200, 0), "Go_Main_Menu").transform, Vector3.zero, "menu");
			dialog.AddComponent<Pause_Dialog>();
		}

		static void End_Dialog(Transform ui)
		{
			GameObject dialog = UI("End_Dialog", ui, new Vector3(0, 30000, 250));
			Kit.Text("Dead_Text", dialog.transform, new Vector3(0, 200, 0), null);
			Kit.Text("score_Label", dialog.transform, new Vector3(-100, 80, 0), "score");
			Kit.Text("ScoreText", dialog.transform, new Vector3(100, 80, 0), null);
			// The end dialog reuses the same button pattern: Replay and Go_Main_Menu at y -150,
			// both still working while the game is paused.
			Kit.Text("retry_Label", Dialog_Button("Replay", dialog.transform, new Vector3(-150, -150, 0), "Replay").transform, Vector3.zero, "retry");
			Kit.Text("menu_Label", Dialog_Button("Go_Main_Menu", dialog.transform, new Vector3(150, -150, 0), "Go_Main_Menu").transform, Vector3.zero, "menu");
			dialog.AddComponent<End_Dialog>();
		}
	}
}
