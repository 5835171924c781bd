/*
 * Drives game components that no scene places: each test builds its objects inside Built, then
 * works them by direct calls, SendMessage and Run steps, and checks colours, texts, renderer
 * states, counters and printed messages. The class derives from Play and starts every test from
 * the "Empty" scene. Several checks come only after a Run("step"), because start-up work such as
 * hiding a board, placing a border or building a text mesh shows only after one. Pauser pauses the
 * game from a fixed step, so a pause can land partway through a step.
 */
using System;
using MAG_Host;
using UnityEngine;
using Xunit;

/// <summary>The components no scene of the game places, driven through their own calls and messages.</summary>
public class ComponentTests : Play
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before every test and each one starts
	/// from the "Empty" scene.
	/// </summary>
	public ComponentTests() { Start("Empty"); }

	[Fact]
	public void Text_Menu_Moves_Its_Selection_Colours_Its_Entries_And_Switches_Pages()
	{
		cMenu menu = null;
		cMenu_Page main = null, sub = null;
		cMenu_Select[] s = new cMenu_Select[3];
		cMenu_Select back = null;
		// These count how often s[2]'s Act, back's Reverse and main's Leave_Act run.
		int acts = 0, reverses = 0, main_leaves = 0;
		Built(() =>
		{
			menu = new GameObject("Menu").AddComponent<cMenu>();
			main = Kit.Obj("Main_Page", menu.transform, Vector3.zero).AddComponent<cMenu_Page>();
			sub = Kit.Obj("Sub_Page", menu.transform, Vector3.zero).AddComponent<cMenu_Page>();
			for (int i = 0; i < 3; i++) s[i] = Kit.Text("Item" + i, main.transform, new Vector3(0, -40 * i, 0), null).gameObject.AddComponent<cMenu_Select>();
			// Only s[0] to s[2] are linked: s[0] has no Up_Select and s[2] has no Down_Select, so
			// moving past either end falls back to the page's First_Select or Tail_Select.
			s[0].Down_Select = s[1]; s[1].Up_Select = s[0]; s[1].Down_Select = s[2]; s[2].Up_Select = s[1];
			main.First_Select = s[0]; main.Tail_Select = s[2];
			menu.Main_Page = main;
			// Choosing s[2] runs its Act and opens sub, and sub's Parent_Page leads back to main.
			s[2].GoPage = sub;
			s[2].Act = () => acts++;
			back = Kit.Text("Back", sub.transform, Vector3.zero, null).gameObject.AddComponent<cMenu_Select>();
			back.Reverse = () => reverses++;
			sub.First_Select = back;
			sub.Parent_Page = main;
		});
		// Red marks the selected entry, and s[0] turns yellow once the selection leaves it.
		Func<cMenu_Select, Color> colour = m => m.GetComponent<cBMP_Text>().TextColor;

		menu.Enter_Menu();
		Assert.Equal(Color.red, colour(s[0]));
		menu.Go_Down();
		Assert.Equal(Color.yellow, colour(s[0]));
		Assert.Equal(Color.red, colour(s[1]));
		// From s[1] one step reaches s[2], and the next wraps round to First_Select, so s[0] is
		// red again.
		menu.Go_Down();
		menu.Go_Down();
		Assert.Equal(Color.red, colour(s[0]));
		// s[0] has no Up_Select, so the selection wraps to Tail_Select, which is s[2].
		menu.Go_Up();
		Assert.Equal(Color.red, colour(s[2]));

		// Going right on s[2] runs its Act once, makes sub the current page, selects sub's
		// First_Select and moves main to x = 10000.
		menu.Go_Right();
		Assert.Same(sub, cMenu.Currnt_Page);
		Assert.Equal(1, acts);
		Assert.Equal(10000, main.transform.localPosition.x);
		Assert.Equal(Color.red, colour(back));
		menu.Go_Up(); // the sub page's one entry has no tail to wrap to, so it stays selected
		Assert.Equal(Color.red, colour(back));
		// Going left from sub runs back's Reverse, returns to main and puts main back at x = 0; on
		// main, which has no Parent_Page, Go_Left returns false.
		Assert.True(menu.Go_Left());
		Assert.Equal(1, reverses);
		Assert.Same(main, cMenu.Currnt_Page);
		Assert.Equal(0, main.transform.localPosition.x);
		Assert.False(menu.Go_Left());

		// Entering the menu again from the sub page leaves the sub page, not the main one.
		main.Leave_Act = () => main_leaves++;
		// Sub is entered again so that Enter_Menu starts from it; afterwards sub sits at x =
		// 10000, main is at x = 0 and current, and main's Leave_Act has run once.
		menu.Go_Right();
		menu.Enter_Menu();
		Assert.Equal(10000, sub.transform.localPosition.x);
		Assert.Equal(0, main.transform.localPosition.x);
		Assert.Equal(1, main_leaves);
		Assert.Same(main, cMenu.Currnt_Page);

		// Once a step has cleared the destroyed middle entry, s[0] links down to s[2] directly.
		UnityEngine.Object.Destroy(s[1].gameObject);
		Run("step");
		Assert.Same(s[2], s[0].Down_Select);
	}

	[Fact]
	public void Message_Board_Appears_Pages_Through_Its_Texts_And_Hides_At_The_End()
	{
		cDialog_Board board = null;
		cBMP_Text message = null;
		Built(() =>
		{
			GameObject go = new GameObject("Board");
			go.AddComponent<MeshRenderer>();
			message = Kit.Text("Message_Text", go.transform, Vector3.zero, "hello");
			// This is the English section: the first Text carries the tag "hello", matching the
			// text's starting value, and the two untagged Texts follow it in order.
			message.ML_Doc = new TextAsset("Dialog", "<root><SystemLanguage L=\"English\"><Text tag=\"hello\">Hello</Text><Text>Aim</Text><Text>Fire</Text></SystemLanguage></root>");
			board = go.AddComponent<cDialog_Board>();
			// Hide_When_Start hides the board on its first step, which the Run below provides.
			board.Hide_When_Start = true;
		});
		Run("step");
		Assert.False(board.renderer.enabled);
		// Appear shows both the board and its text and puts up the tagged "Hello".
		board.Appear();
		Assert.True(board.renderer.enabled && message.renderer.enabled);
		Assert.Equal("Hello", message.Text);
		// Each OK_Pushed moves on to the next Text, first "Aim" and then "Fire".
		board.SendMessage("OK_Pushed", "OK");
		Assert.Equal("Aim", message.Text);
		board.SendMessage("OK_Pushed", "OK");
		Assert.Equal("Fire", message.Text);
		Assert.True(message.renderer.enabled);
		// A push on the last Text keeps "Fire" and hides both the board and the text.
		board.SendMessage("OK_Pushed", "OK");
		Assert.Equal("Fire", message.Text);
		Assert.False(board.renderer.enabled || message.renderer.enabled);
	}

	[Fact]
	public void Input_Timer_Calls_Down_Repeated_Hold_And_Up()
	{
		int down = 0, hold = 0, up = 0;
		cInput_Timer timer = new cInput_Timer(cInput_Timer.Handle_Type.Repeat);
		timer.Delay = 0.5f;
		// RPS is set to 4 and then to 0, yet the hold counts below still come at 4 per second.
		timer.RPS = 4;
		timer.RPS = 0;
		timer.DownFun = p => down++;
		timer.HoldFun = p => hold++;
		// Up adds UpPara[0], which is 1 here, so the total shows how many times Up ran.
		timer.UpFun = p => up += (int)p[0];
		timer.UpPara = new object[] { 1 };

		// Each frame counts as 0.125 s held, and the first frame gives Down at once.
		timer.Input_Update(true, 0.125f);
		Assert.Equal(1, down);
		// Frames two to four bring the held time to 0.5 s and still give no Hold.
		for (int i = 0; i < 3; i++) timer.Input_Update(true, 0.125f);
		Assert.Equal(0, hold);
		// The fifth frame, at 0.625 s held, gives the first Hold.
		timer.Input_Update(true, 0.125f);
		Assert.Equal(1, hold); // after the 0.5 s delay
		// Four more frames add 0.5 s, which at 4 per second gives two more Holds, so 1 + 2 = 3.
		for (int i = 0; i < 4; i++) timer.Input_Update(true, 0.125f);
		Assert.Equal(3, hold); // then 4 a second
		// Two released frames give Up once rather than once per frame, and no new Down.
		timer.Input_Update(false, 0.125f);
		timer.Input_Update(false, 0.125f);
		Assert.Equal(1, up);
		Assert.Equal(1, down);

		cInput_Timer once = new cInput_Timer(cInput_Timer.Handle_Type.Once);
		once.HoldFun = p => hold++;
		// A Once timer gives no Hold over 20 held frames (2.5 s), so the count stays at 3.
		for (int i = 0; i < 20; i++) once.Input_Update(true, 0.125f);
		Assert.Equal(3, hold);
	}

	[Fact]
	public void Game_Event_Hands_On_To_Its_Next_And_Audio_Controller_Plays_Named_Clips()
	{
		cGameEvent first = null, second = null;
		cAudioController audio = null;
		Built(() =>
		{
			first = new GameObject("Event_1").AddComponent<cGameEvent>();
			second = new GameObject("Event_2").AddComponent<cGameEvent>();
			first.NextEvent = second.gameObject;
			audio = new GameObject("Audio").AddComponent<cAudioController>();
			audio.SoundClip = new AudioClip[] { Kit.Sound("shot", 1), Kit.Sound("reload", 2) };
		});
		// StartEvent marks the event as started; EndEvent marks it ended, clears started and
		// starts NextEvent, whose PlayTimes becomes 1.
		first.StartEvent(null);
		Assert.True(first.IsStarted);
		first.EndEvent(null);
		Assert.True(first.IsEnd && !first.IsStarted);
		Assert.True(second.IsStarted);
		Assert.Equal(1, second.PlayTimes);
		// Starting first again clears IsEnd and counts a second play.
		first.StartEvent(null);
		Assert.False(first.IsEnd);
		Assert.Equal(2, first.PlayTimes);

		// The controller holds one AudioSource per clip in SoundClip order, so "reload" plays on
		// sources[1].
		AudioSource[] sources = audio.GetComponents<AudioSource>();
		// Playing by name sets loop and volume on that clip's source only, and an unknown name
		// returns false.
		Assert.True(audio.PlaySound("reload", true, 0.5f));
		Assert.True(sources[1].isPlaying && sources[1].loop);
		Assert.Equal(0.5f, sources[1].volume);
		Assert.False(sources[0].isPlaying);
		Assert.False(audio.PlaySound("boom"));
		audio.Stop_Sound();
		Assert.False(sources[1].isPlaying);
		// Called with no name, PlaySound still returns true.
		Assert.True(audio.PlaySound());
	}

	[Fact]
	public void Health_Bar_Screen_Border_And_Double_Text_Draw_What_Their_Code_Says()
	{
		cFloatHealthBar bar = null;
		Material template = new Material(Shader.Find("Bar"));
		LineRenderer line = null;
		cDouble_Text text = null;
		Built(() =>
		{
			GameObject go = new GameObject("Bar");
			// The template is the shared material, and the bar's settings go on its renderer's own
			// copy, so the template never gains FrontColor.
			go.AddComponent<MeshRenderer>().sharedMaterial = template;
			bar = go.AddComponent<cFloatHealthBar>();
			bar.FrontColor = Color.blue;

			line = new GameObject("Border").AddComponent<LineRenderer>();
			line.SetVertexCount(5);
			string[] corners = { "LT", "RT", "RD", "LD" };
			// The corners LT, RT, RD and LD sit at (-1,1), (1,1), (1,-1) and (-1,-1).
			for (int i = 0; i < 4; i++) Kit.Obj(corners[i], line.transform, new Vector3(i == 0 || i == 3 ? -1 : 1, i < 2 ? 1 : -1, 0));
			line.gameObject.AddComponent<cScreen_Border>();

			text = Kit.Obj("Double").AddComponent<cDouble_Text>();
			text.Font_File = Kit.Asset("Font.xml");
			text.Offset = new Vector3(2, -2, -1);
		});
		Run("step");
		Assert.Equal(Color.blue, bar.renderer.material.GetColor("FrontColor"));
		Assert.False(template.HasProperty("FrontColor"));
		Assert.True(bar.renderer.enabled);
		// A bar filled to 0.4 sets Percent and stays shown.
		bar.AdjustHealthBar(0.4f);
		Run("step");
		Assert.Equal(0.4f, bar.renderer.material.GetFloat("Percent"));
		Assert.True(bar.renderer.enabled);
		// A full (1) or empty (0) bar is hidden after a step, and each case starts from a shown
		// renderer.
		foreach (float full_or_empty in new float[] { 1, 0 })
		{
			bar.renderer.enabled = true;
			bar.AdjustHealthBar(full_or_empty);
			Run("step");
			Assert.False(bar.renderer.enabled);
		}
		// The bar's own material is taken before the object goes; two steps later no exception has
		// been logged and the material compares equal to null.
		Material own = bar.renderer.material;
		UnityEngine.Object.Destroy(bar.gameObject);
		Run("step", "step");
		Assert.Empty(PlayerLoop.Exceptions);
		Assert.True(own == null);

		// Position 2 is the RD corner, position 4 repeats position 0 to close the border, and the
		// width reads 10.
		Assert.Equal(new Vector3(1, -1, 0), line.GetPosition(2));
		Assert.Equal(line.GetPosition(0), line.GetPosition(4));
		Assert.Equal(10, line.Start_Width);

		text.Text = "AB";
		text.TextColor = Color.red;
		text.BackColor = Color.blue;
		Run("step");
		Mesh mesh = text.GetComponent<MeshFilter>().mesh;
		// Two characters in two layers make 2 × 2 × 4 = 16 vertices and 2 × 2 × 6 = 24 triangle
		// indices.
		Assert.Equal(16, mesh.vertices.Length);
		Assert.Equal(24, mesh.triangles.Length);
		// The first eight vertices take BackColor, and the next eight take TextColor and sit at
		// the first ones plus Offset.
		Assert.Equal(Color.blue, mesh.colors[0]);
		Assert.Equal(Color.red, mesh.colors[8]);
		Assert.Equal(mesh.vertices[0] + text.Offset, mesh.vertices[8]);
	}

	[Fact]
	public void Language_Sprite_And_Texture_Follow_The_Game_Language()
	{
		Texture2D en = new Texture2D(1, 1), zh = new Texture2D(1, 1), sign_en = new Texture2D(1, 1), sign_zh = new Texture2D(1, 1);
		// Only the sprite's textures are named; the sign's list gives a Language for each entry
		// instead, and its first entry leaves it unset.
		en.name = "Logo@English";
		zh.name = "Logo@ChineseTraditional";
		Material sign = new Material(Shader.Find("Sign"));
		cSprite sprite = null;
		Built(() =>
		{
			GameObject a = new GameObject("Sprite");
			a.AddComponent<MeshRenderer>();
			sprite = a.AddComponent<cSprite>();
			sprite.Material = new Material(Shader.Find("Sprite"));
			sprite.ML_Texture_Array = new Texture2D[] { en, zh };
			GameObject b = new GameObject("Sign");
			b.AddComponent<MeshRenderer>().sharedMaterial = sign;
			b.AddComponent<cML_Tex>().LT_Array = new cML_Tex.cL_T[] { new cML_Tex.cL_T { Texture = sign_en }, new cML_Tex.cL_T { Texture = sign_zh, Language = SystemLanguage.ChineseTraditional } };
		});
		Run("step");
		// At start the English choices are used: the sprite's material gets "MainTex", and cML_Tex
		// writes onto the shared sign material itself.
		Assert.Same(en, sprite.renderer.material.GetTexture("MainTex"));
		Assert.Same(sign_en, sign.mainTexture);
		// Switching the game language swaps both textures at once, with no step needed.
		GM.GameLanguage = SystemLanguage.ChineseTraditional;
		Assert.Same(zh, sprite.Texture);
		Assert.Same(zh, sprite.renderer.material.GetTexture("MainTex"));
		Assert.Same(sign_zh, sign.mainTexture);
		// French matches neither list, so both keep the Chinese Traditional textures.
		GM.GameLanguage = SystemLanguage.French;
		Assert.Same(zh, sprite.Texture);
		Assert.Same(sign_zh, sign.mainTexture);
	}

	[Fact]
	public void Path_Teapot_Moves_Its_Fly_And_Cloth_Rests_While_Paused()
	{
		// The fly stays inactive, yet the teapot's messages still set its InAttackPos.
		GameObject fly_go = new GameObject("Fly");
		fly_go.SetActive(false);
		cFly fly = fly_go.AddComponent<cFly>();
		cPathTeapot pot = null;
		Cloth cloth = null;
		Pauser pauser = null;
		Built(() =>
		{
			pauser = new GameObject("Pauser").AddComponent<Pauser>();
			pot = new GameObject("Teapot").AddComponent<cPathTeapot>();
			pot.Fly_Script = fly;
			cloth = new GameObject("Flag").AddComponent<Cloth>();
			cloth.gameObject.AddComponent<cCloth_Obj>();
		});
		pot.SendMessage("Fly_In_Attack_Pos");
		Assert.True(fly.InAttackPos);
		pot.SendMessage("Fly_Leave_Attack_Pos");
		Assert.False(fly.InAttackPos);

		Run("step");
		// Pausing turns the cloth off, and unpausing leaves it off until the next step turns it
		// back on.
		GM.PauseGame(true);
		Assert.False(cloth.enabled);
		GM.GameSpeed = 1;
		GM.PauseGame(false);
		Assert.False(cloth.enabled);
		Run("step");
		Assert.True(cloth.enabled);

		// A pause from a fixed step keeps the cloth off past the steps still run in it.
		pauser.Pause_Now = true;
		Run("step");
		Assert.True(GM.GamePaused);
		Assert.False(cloth.enabled);
		GM.PauseGame(false);
		Run("step");
		Assert.True(cloth.enabled);

		// The teapot still exists after these 5390 steps and is gone within 20 more.
		Run("step 5390");
		Assert.True(pot != null);
		Run("step 20");
		Assert.True(pot == null); // gone after its 180 s
	}

	[Fact]
	public void Unfreezing_Restores_Animation_States_Named_Apart_From_Their_Clips()
	{
		cBasic basic = null;
		Animation anim = null;
		Built(() =>
		{
			GameObject go = new GameObject("Walker");
			anim = go.AddComponent<Animation>();
			// The state is named "Walk" while its clip is "walk_clip"; freezing sets the state's
			// speed to 0, and unfreezing brings back 2.
			anim.AddClip(Kit.Clip("walk_clip", 1), "Walk");
			basic = go.AddComponent<cBasic>();
			basic.EffectAnimation = true;
		});
		anim["Walk"].speed = 2;
		cBasic.FreezeSomething(1, true);
		Assert.Equal(0, anim["Walk"].speed);
		cBasic.FreezeSomething(1, false);
		Assert.False(basic.IsFrozen);
		Assert.Equal(2, anim["Walk"].speed);
	}

	[Fact]
	public void Button_Pressed_Through_The_World_Camera_Is_Released_Through_It()
	{
		Built(() =>
		{
			Kit.Button_Manager(Kit.UI_Camera(), Kit.Main_Camera(new Vector3(0, 0, -10)));
			// The button sits in the world on the "Hitable" layer, where the main camera at z =
			// -10 sees it rather than the UI camera.
			Kit.Button("World_Button", null, new Vector3(3, 2, 0), Vector3.one, Kit.Obj("Target"), "Pressed").gameObject.layer = LayerMask.NameToLayer("Hitable");
		});
		Run("step", "touch World_Button");
		// The touch presses and releases through the main camera, sending "Pressed" to Target.
		Assert.True(Printed("message Pressed -> Target"));
	}

	/// <summary>Pauses the game from its fixed step when asked, as a timed event would.</summary>
	class Pauser : MonoBehaviour
	{
		public bool Pause_Now;
		/// <summary>
		/// The flag is cleared first, so only one pause happens, on the first fixed step after the
		/// flag is set.
		/// </summary>
		void FixedUpdate() { if (Pause_Now) { Pause_Now = false; GM.PauseGame(true); } }
	}
}
