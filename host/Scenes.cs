// The scene registry and the menu scenes: Main, First, Loading and credits.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MAG_Host
{
	public static class Scenes
	{
		/// <summary>The build order of the game's scenes; a scene with no builder loads empty.</summary>
		public static void Register()
		{
			// Names the layers from Kit.UI_Layer upward in the order of Kit.User_Layers: entry 0
			// becomes layer Kit.UI_Layer, entry 1 the next layer, and so on.
			for (int i = 0; i < Kit.User_Layers.Length; i++) LayerMask.Layer_Names[Kit.UI_Layer + i] = Kit.User_Layers[i];
			// The project's layer collision matrix: BBs leave the camera and pass the dead (hit and
			// scored once); pests pass through one another and the dead (a missile meets only BBs,
			// the camera and the desk).
			Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Projectile"), LayerMask.NameToLayer("Camera"));
			Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Projectile"), LayerMask.NameToLayer("DeadOne"));
			Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Hitable"), LayerMask.NameToLayer("Hitable"));
			Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Hitable"), LayerMask.NameToLayer("DeadOne"));
			// Every message sent to a GameObject is printed with the message and the receiver's
			// name.
			GameObject.Message_Sent = (go, message) => Game.Print("message " + message + " -> " + go.name);
			// Clearing first keeps a second Register call from adding every scene twice; a scene's
			// place in this list is its build index, so Main is 0, First 1 and Test3D 8.
			PlayerLoop.Scenes.Clear();
			Add("Main", Main_Scene);
			Add("First", First);
			Add("Loading", Loading_Scene);
			Add("credits", Credits);
			Add("Desk", Desk_Scene.Build);
			Add("Kitchen", Kitchen_Scene.Build);
			Add("Factory", Factory_Scene.Build);
			Add("Space", Space_Scene.Build);
			Add("Test3D", Test3D_Scene.Build);
		}

		/// <summary>
		/// Appends only: a repeated name is not checked and gets a second entry.
		/// </summary>
		static void Add(string name, Action builder) { PlayerLoop.Scenes.Add(new KeyValuePair<string, Action>(name, builder)); }

		/// <summary>
		/// Only the root is put on the UI layer here; its children get whatever layer Kit.Obj gives
		/// them.
		/// </summary>
		static GameObject UI_Root(string name, Vector3 position)
		{
			GameObject go = Kit.Obj(name, null, position);
			go.layer = Kit.UI_Layer;
			return go;
		}

		/// <summary>
		/// Shared by every menu button except the two draggable layout buttons, which are 120 by
		/// 120.
		/// </summary>
		static readonly Vector3 Button_Size = new Vector3(110, 50, 10);

		// ---- Main --------------------------------------------------------------------------------

		static void Main_Scene()
		{
			Kit.Game_Manager(true);
			Kit.BGM("main_bgm");
			Camera ui = Kit.UI_Camera();
			Kit.Main_Camera(new Vector3(0, 0, -10));
			Kit.Button_Manager(ui, null);

			GameObject menu_go = UI_Root("MainMenu", new Vector3(-540, 0, 500));
			MainMenu menu = menu_go.AddComponent<MainMenu>();
			// Each row pairs a button name with its label text; the name is also the message the
			// button sends to menu_go, where MainMenu receives it. Rows step down 100 from y =
			// 250: 250, 150, 50, -50.
			string[,] main_buttons = { { "Go_Start_Page", "start" }, { "Go_Option_Page", "option" }, { "Go_Credits", "credits" }, { "Quit_Game", "quit" } };
			for (int i = 0; i < main_buttons.GetLength(0); i++)
			{
				cBaseButton b = Kit.Button(main_buttons[i, 0], menu_go.transform, new Vector3(0, 250 - i * 100, 0), Button_Size, menu_go, main_buttons[i, 0]);
				Kit.Text(main_buttons[i, 1] + "_Label", b.transform, Vector3.zero, main_buttons[i, 1]);
			}

			// The pages must be built before the Find calls below, because Option_Page and
			// Start_Page create the readouts those calls look up by name.
			menu.Option_Page = Option_Page(menu_go);
			menu.Start_Page = Start_Page();
			menu.AB_Page = AB_Page(menu);
			menu.Sensitivity_Num = GameObject.Find("Sensitivity_Num");
			menu.Sound_Num = GameObject.Find("Sound_Num");
			menu.BGM_Num = GameObject.Find("BGM_Num");
			menu.Difficulty_Text = GameObject.Find("Difficulty_Text");
			menu.Style_Text = GameObject.Find("Style_Text");
		}

		static AnimationClip[] Page_Clips()
		{
			// Shared by the pages: a 0.5-long move-in clip and a 0.5-long move-out clip.
			return new AnimationClip[] { Kit.Clip("page_move_in", 0.5f), Kit.Clip("page_move_out", 0.5f) };
		}

		/// <summary>Options: a row a setting with its label, Down and Up buttons and readout.</summary>
		static GameObject Option_Page(GameObject menu)
		{
			GameObject page = UI_Root("Option_Page", new Vector3(150, 0, 500));
			Kit.Anim(page, Page_Clips());
			// Columns: label text, Down button, Up button, readout name (null for no readout) and
			// the readout's starting text (null for none).
			string[,] rows = {
				{ "sensitivity", "Sensitivity_Down", "Sensitivity_Up", "Sensitivity_Num", null },
				{ "sound", "Sound_Down", "Sound_Up", "Sound_Num", null },
				{ "bgm", "BGM_Down", "BGM_Up", "BGM_Num", null },
				{ "difficulty", "Difficulty_Down", "Difficulty_Up", "Difficulty_Text", "Amoeba" },
				{ "style", "Play_Style_Down", "Play_Style_Up", "Style_Text", "FPS" },
				{ "language", "Last_Language", "Next_Language", null, null } };
			for (int i = 0; i < rows.GetLength(0); i++)
			{
				// Rows sit 80 apart from y = 250, so the sixth row is at -150 and the Default and
				// buttons row at -250 stays clear of it.
				float y = 250 - i * 80;
				Kit.Text(rows[i, 0] + "_Label", page.transform, new Vector3(0, y, 0), rows[i, 0]);
				// The row buttons send to the main menu object, not to this page, so MainMenu
				// handles every option change.
				Kit.Button(rows[i, 1], page.transform, new Vector3(150, y, 0), Button_Size, menu, rows[i, 1]);
				Kit.Button(rows[i, 2], page.transform, new Vector3(450, y, 0), Button_Size, menu, rows[i, 2]);
				// Only the language row has no readout.
				if (rows[i, 3] != null) Kit.Text(rows[i, 3], page.transform, new Vector3(300, y, 0), rows[i, 4]);
			}
			// The label is parented to the button it names and sits at the button's centre.
			Kit.Text("default_Label", Kit.Button("Default", page.transform, new Vector3(150, -250, 0), Button_Size, menu, "Default").transform, Vector3.zero, "default");
			Kit.Text("buttons_Label", Kit.Button("Go_AB_Page", page.transform, new Vector3(350, -250, 0), Button_Size, menu, "Go_AB_Page").transform, Vector3.zero, "buttons");
			return page;
		}

		/// <summary>The level select: a scroll frame over the score panel, with Left, Play and Right.</summary>
		static GameObject Start_Page()
		{
			GameObject page = UI_Root("Start_Page", new Vector3(-250, 0, 500));
			// Unlike the other pages, this page has its own move-in clip; it shares the move-out
			// clip.
			Kit.Anim(page, Kit.Clip("start_page_move_in", 0.5f), Kit.Clip("page_move_out", 0.5f));
			StartPage start = page.AddComponent<StartPage>();
			start.MoveTime = 0.3f;

			GameObject frame = Kit.Obj("ScrollFrame", page.transform, new Vector3(0, 50, 0));
			// The 300 by 300 collider matches the box marked by the four limit objects, which sit
			// 150 from the centre of BG.
			frame.AddComponent<BoxCollider>().size = new Vector3(300, 300, 10);
			string[] limits = { "Limit_Left", "Limit_Right", "Limit_Top", "Limit_Down" };
			Vector3[] limit_pos = { new Vector3(-150, 0, 0), new Vector3(150, 0, 0), new Vector3(0, 150, 0), new Vector3(0, -150, 0) };
			GameObject bg = Kit.Obj("BG", page.transform, new Vector3(0, 50, 0));
			for (int i = 0; i < limits.Length; i++) Kit.Obj(limits[i], bg.transform, limit_pos[i]);
			cScrollFrame scroll = frame.AddComponent<cScrollFrame>();
			scroll.Scroll_BG = bg;
			// Both scroll axes are off.
			scroll.Horizontal = false;
			scroll.Vertical = false;
			Kit.Obj("Stander", page.transform, new Vector3(0, 50, 0));

			string[] levels = { "Desk", "Kitchen", "Factory", "Space" };
			start.Level_Trans = new Transform[levels.Length];
			for (int i = 0; i < levels.Length; i++)
			{
				// One level every 300 along x on BG, one frame width apart: Desk 0, Kitchen 300,
				// Factory 600, Space 900.
				GameObject level = Kit.Obj(levels[i], bg.transform, new Vector3(i * 300, 0, 0));
				start.Level_Trans[i] = level.transform;
				Kit.Text(levels[i] + "_Label", level.transform, new Vector3(0, 60, 0), levels[i].ToLower());
				// Space gets no score readout, so only the three score fields below are filled,
				// and each Find must run after these texts exist.
				if (i < 3) Kit.Text(levels[i] + "_Score", level.transform, new Vector3(0, -20, 0), null);
			}
			start.Desk_Score = GameObject.Find("Desk_Score");
			start.Kitchen_Score = GameObject.Find("Kitchen_Score");
			start.Factory_Score = GameObject.Find("Factory_Score");

			// These three buttons send to the Start page itself, so StartPage handles Left, Play
			// and Right.
			Kit.Button("Left_Button", page.transform, new Vector3(-130, -200, 0), Button_Size, page, "Left_Button");
			Kit.Text("play_Label", Kit.Button("Play", page.transform, new Vector3(0, -200, 0), Button_Size, page, "Play").transform, Vector3.zero, "play");
			Kit.Button("Right_Button", page.transform, new Vector3(130, -200, 0), Button_Size, page, "Right_Button");
			return page;
		}

		/// <summary>The button layout page: the pump and shoot buttons to drag, kept off screen until shown.</summary>
		static GameObject AB_Page(MainMenu menu)
		{
			// Placed at y = -2000, far below the view, until the page is brought in.
			GameObject page = UI_Root("AB_Page", new Vector3(0, -2000, 1000));
			string[] names = { "Pump_Button", "Shoot_Button" };
			foreach (string n in names)
			{
				// No target and no message: these buttons are only dragged.
				cBaseButton b = Kit.Button(n, page.transform, Vector3.zero, new Vector3(120, 120, 10), null, null);
				b.Direct_Drag_Speed = 1;
			}
			// Gives the layout page the MainMenu it works with.
			page.AddComponent<cButton_Page>().Main_Menu_Script = menu;
			return page;
		}

		// ---- First, Loading, credits -------------------------------------------------------------

		static void First()
		{
			Kit.BGM("main_bgm");
			// This scene has only the UI camera; no main camera and no game manager are made,
			// unlike Main.
			Camera ui = Kit.UI_Camera();
			Kit.Button_Manager(ui, null);
			GameObject select = UI_Root("Select_Style", new Vector3(0, 0, 500));
			select.AddComponent<Select_Style>();
			Kit.Text("choose_style_Label", select.transform, new Vector3(0, 200, 0), "choose_style");
			// The two buttons send Select_FPS or Select_Instinct to the Select_Style object.
			Kit.Text("FPS_Label", Kit.Button("FPS", select.transform, new Vector3(-200, 0, 0), Button_Size, select, "Select_FPS").transform, Vector3.zero, "FPS");
			Kit.Text("Instinct_Label", Kit.Button("Instinct", select.transform, new Vector3(200, 0, 0), Button_Size, select, "Select_Instinct").transform, Vector3.zero, "Instinct");
		}

		static void Loading_Scene()
		{
			Kit.UI_Camera();
			GameObject go = UI_Root("Loading", new Vector3(0, 0, 500));
			go.AddComponent<Loading>();
			Kit.Text("loading_Label", go.transform, Vector3.zero, "loading");
		}

		static void Credits()
		{
			Kit.UI_Camera();
			GameObject go = UI_Root("Credits", new Vector3(0, 0, 500));
			AudioSource audio = Kit.Audio(go);
			audio.clip = Kit.Sound("credits_song", 20);
			audio.playOnAwake = true;
			// cCredits gets the same clip the audio source plays.
			go.AddComponent<cCredits>().Clip = audio.clip;
			Kit.Text("credits_Label", go.transform, Vector3.zero, "credits");
		}
	}
}
