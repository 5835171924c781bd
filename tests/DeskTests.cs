/*
 * Plays the Desk level end to end from scripted input: wave titles and timer, both control styles,
 * HP and death, pausing with its settings, saving the best score, and the banner's lifetime.
 * Start_Desk seeds the random generator with 7 and can write a settings XML first, so difficulty,
 * control style or a saved best score are in place when the scene loads. Hovering_Fly waits for a
 * live fly at its firing point, where it is slow enough to hit. Aim_And_Shoot turns a world point
 * into a drag of the sight, one LeftAlt pump and a shot, so the AP, speed and score asserted after
 * it follow from a single pump.
 */
using System;
using System.Linq;
using MAG_Host;
using UnityEngine;
using Xunit;

public class DeskTests : Play
{
	void Start_Desk(string settings = null)
	{
		UnityEngine.Random.seed = 7;
		// Settings are written before Start so the scene reads them when it loads.
		if (settings != null) Write_Settings(settings);
		Start("Desk");
	}

	static cFly[] Flies() { return UnityEngine.Object.FindObjectsOfType<cFly>(); }

	/// <summary>Waits for a fly hovering at its firing point, where it is slow.</summary>
	static cFly Hovering_Fly()
	{
		// HP above zero keeps out a dying fly that is still at its firing point.
		Assert.True(Step_Until(() => Flies().Any(f => f.InAttackPos && f.HP > 0)));
		// Searches again after the wait rather than reusing the flies seen inside Step_Until.
		return Flies().First(f => f.InAttackPos && f.HP > 0);
	}

	/// <summary>
	/// Drops the depth and keeps only the pixel position.
	/// </summary>
	static Vector2 Screen_Of(Vector3 world) { Vector3 s = Camera.main.WorldToScreenPoint(world); return new Vector2(s.x, s.y); }

	/// <summary>Drags the sight onto a world point (the drag moves it by the sensitivity), pumps and shoots.</summary>
	void Aim_And_Shoot(Vector3 world)
	{
		Vector2 from = Game.Screen_Point(Game.Object_Named("Crosshair")), to = Screen_Of(world);
		// Divided by the sight speed because the drag is multiplied by it: with a speed of 2, a
		// target 100 px to the right needs a 50 px drag.
		Vector2 drag = (to - from) / MAG_GM.Aim_Sight_Speed;
		// The drag always starts from the screen centre, then LeftAlt pumps once and the shot
		// fires.
		Run("down 640 360", "move " + (640 + drag.x) + " " + (360 + drag.y), "up", "key LeftAlt", "touch Shoot_Button");
	}

	/// <summary>
	/// Exact match on the "name: text" lines the game shows.
	/// </summary>
	static bool Shown(string line) { return Game.Texts().Contains(line); }

	// ---- the jobs ------------------------------------------------------------------------------

	[Fact]
	public void Desk_Runs_Its_Waves_With_Titles_Timer_And_Flies_To_The_End_Dialog()
	{
		Start_Desk();
		Run("step");
		Assert.True(Shown("Wave_Text: Desk - Wave 1"));
		Assert.Equal("10:00", Text("WaveTimer"));
		Run("step 90");
		Assert.Equal("08:99", Text("WaveTimer"));
		Assert.True(Step_Until(() => cFly.Fly_Num > 0));
		FlySpawner spawner = Game.Object_Named("FlySpawner").GetComponent<FlySpawner>();
		Assert.True(Step_Until(() => Text("WaveTimer") == "00:00"));
		// At time-up the fly spawner is frozen while pests remain; by the second wave's title none
		// are left and the fly cap is 3.
		Assert.True(spawner.IsFrozen);
		Assert.True(cHitable.Hostile_Num > 0);
		Assert.True(Step_Until(() => Text("Wave_Text") == "Desk - Wave 2"));
		Assert.Equal(0, cHitable.Hostile_Num);
		Assert.Equal(3, spawner.Max_Num);
		// The later waves' ants, cats and missiles stay until shot: they are cleared at each time-up.
		// Gas bombs from either curve burst only on the camera; a missile waiting on its base at
		// wave 6's time-up goes with it.
		bool burst_away = false, waiting = false, destroyed = false;
		Assert.True(Step_Until(() =>
		{
			// A Boom particle with no parent beyond z -8 is a gas bomb that burst away from the
			// camera.
			burst_away |= All<ParticleSystem>().Any(p => p.name == "Boom" && p.transform.parent == null && p.transform.position.z > -8);
			// A missile still parented is waiting on its base.
			bool now = All<cICBM>().Any(m => m.transform.parent);
			// While a wave runs, waiting follows the current state; at time-up, a missile that was
			// waiting and is now gone sets destroyed, and Clear_Hostiles removes the remaining
			// pests so the wave can end.
			if (!spawner.IsFrozen || Text("WaveTimer") != "00:00") waiting = now;
			else { destroyed |= waiting && !now; waiting = false; Clear_Hostiles(); }
			return Shown("Dead_Text: Level clear!");
		}, 20000));
		Assert.False(burst_away);
		Assert.True(destroyed);
		Assert.Equal("Desk - Wave 6", Text("Wave_Text"));
		// The end dialog stops game time.
		Assert.Equal(0f, Time.timeScale);
		Assert.Empty(PlayerLoop.Exceptions);
	}

	[Fact]
	public void FPS_Controls_Aim_Pump_And_Shoot_A_Fly_That_Taunts_Dies_And_Scores()
	{
		Start_Desk();
		Run("down 640 360", "move 650 355", "up");
		// The 10 px right and 5 px down drag moves the sight 3.66 times as far: 36.6 and -18.3.
		Assert.True(Vector3.Distance(new Vector3(36.6f, -18.3f, 1000), Game.Object_Named("Crosshair").transform.localPosition) < 0.01f);
		cFly fly = Hovering_Fly();

		// A BB passing beside the fly makes it taunt.
		Aim_And_Shoot(fly.transform.position + Camera.main.transform.right * 0.7f);
		cCrosshair sight = Game.Object_Named("Crosshair").GetComponent<cCrosshair>();
		// One pump gives 9 AP here and the shot spends one.
		Assert.Equal(8, sight.AP);
		Assert.True(Game.Object_Named("Pump_Button").GetComponent<cADV_SELTEZA_Player>().IsPlaying);
		Assert.Equal(240, Game.Object_Named("Gauge").GetComponent<Renderer>().material.GetFloat("_EndAngle"), 0);
		Rigidbody bb = Game.Object_Named("BB(Clone)").rigidbody;
		// BB speed is the square root of AP × 2000 at firing: √18000 ≈ 134.2.
		Assert.Equal(Mathf.Sqrt(9 * 2000), bb.velocity.magnitude, 1);
		Run("step 10");
		Assert.True(Shown("Trash_Word(Clone): Catch me if you can!") || Shown("Trash_Word(Clone): Nah nah, can't get me!"), string.Join("|", Game.Texts()));
		// The miss leaves the fly's 50 HP untouched.
		Assert.Equal(50, fly.HP);

		Aim_And_Shoot(fly.transform.position);
		Run("step 10");
		Assert.True(fly.HP <= 0);
		Assert.Contains(Game.Texts(), t => t.StartsWith("Damage_Word(Clone): 1"));
		// One kill scores 30 on this difficulty.
		Assert.Equal("30", Text("Text"));
		Assert.True(Shown("Jump_Score(Clone): +30"));
		float y = fly.transform.position.y;
		Run("step 10");
		// A dead fly falls more than 0.1 units in ten steps.
		Assert.True(fly.transform.position.y < y - 0.1f);
		Assert.Equal("DeadOne", LayerMask.LayerToName(fly.gameObject.layer));
	}

	[Fact]
	public void Instinct_Controls_Tap_To_Aim_And_Fire_And_Shake_To_Pump()
	{
		Start_Desk("<Style>Instinct</Style>");
		Run("step");
		// This control style shows none of the on-screen buttons.
		Assert.Null(GameObject.Find("Pump_Button"));
		Assert.Null(GameObject.Find("Shoot_Button"));
		Assert.Null(GameObject.Find("Move_Aim_Sight_Button"));
		cFly fly = Hovering_Fly();
		// A tilt pumps the gun to 9 AP.
		Run("tilt 0 0 -1");
		Assert.Equal(9, Game.Object_Named("Crosshair").GetComponent<cCrosshair>().AP);
		Vector2 p = Screen_Of(fly.transform.position);
		// A tap on the fly's screen point moves the sight there and fires at once.
		Run("touch " + p.x + " " + p.y);
		Assert.True(Vector2.Distance(p, Game.Screen_Point(Game.Object_Named("Crosshair"))) < 0.5f);
		Run("step 10");
		Assert.True(fly.HP <= 0);
		Assert.Equal("30", Text("Text"));
	}

	[Fact]
	public void Gas_Bombs_Cost_HP_By_Difficulty_And_Zero_HP_Ends_Dead_Then_Replay()
	{
		Start_Desk("<Difficulty>Homo_sapiens</Difficulty><desk score=\"50\"/>");
		Assert.True(Step_Until(() => Player.HP < 1000));
		// One gas bomb costs 18 HP on this difficulty.
		Assert.Equal(1000 - 18, Player.HP);
		Material bar = Game.Object_Named("Bar").renderer.sharedMaterial;
		// The bar still shows more than 982 of 1000, then eases to the HP ratio within 60 steps.
		Assert.True(bar.GetFloat("Percent") > 0.982f);
		Assert.True(Step_Until(() => Mathf.Abs(bar.GetFloat("Percent") - Player.HP / 1000f) < 0.001f, 60));
		Assert.EndsWith(" Percent=" + bar.GetFloat("Percent"), Game.Show(Game.Object_Named("Bar")));

		// Raising the damage on the fly prefab's gas bomb makes the next hit take HP to zero.
		Game.Object_Named("FlySpawner").GetComponent<FlySpawner>().Fly.GetComponent<cFly>().GasBomb.GetComponent<cHitable>().Damage = 2000;
		Assert.True(Step_Until(() => Player.HP == 0));
		Run("step");
		Assert.True(Shown("Dead_Text: You died!"));
		// The saved best stays 50 because this run scored less.
		Assert.Equal("50", Saved("desk"));
		Run("key Escape");
		Assert.Equal(0f, Time.timeScale);
		// Escape after death stops time but opens no pause panel.
		Assert.DoesNotContain(Game.Texts(), t => t.StartsWith("pause_Label"));

		Run("touch Replay", "step");
		Assert.Equal("Desk", Application.loadedLevelName);
		Assert.Equal(1000, Player.HP);
		// Replay reloads Desk with full HP and game time running.
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shown("Wave_Text: Desk - Wave 1"));
	}

	[Fact]
	public void Escape_Pauses_With_Working_Settings_And_Main_Menu_Saves_The_Best_Score()
	{
		Start_Desk();
		Aim_And_Shoot(Hovering_Fly().transform.position);
		Run("step 10", "key Escape");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("3.7", Text("TS_Num"));
		string timer = Text("WaveTimer");
		Vector3[] flies = Flies().Select(f => f.transform.position).ToArray();
		// While paused, 30 steps change neither the timer nor any fly's position.
		Run("step 30");
		Assert.Equal(timer, Text("WaveTimer"));
		Assert.Equal(flies, Flies().Select(f => f.transform.position).ToArray());

		Run("touch Sensitivity_Up", "touch Sound_Down", "touch BGM_Down");
		// The sensitivity of about 3.66 rises to 3.99, shown rounded as 4.0 and saved unrounded.
		Assert.Equal("4.0", Text("TS_Num"));
		Assert.Equal("0.9", Text("Sound_Num"));
		Assert.Equal("0.9", Text("BGM_Num"));
		Assert.Equal("0.9", Saved("BGM_Volume"));
		Assert.Equal(3.99f, float.Parse(Saved("Sensitivity")), 3);
		Run("key Escape", "step 30");
		Assert.Equal(1f, Time.timeScale);
		Assert.NotEqual(timer, Text("WaveTimer"));

		Run("key Escape", "touch Go_Main_Menu");
		Assert.Equal("Main", Application.loadedLevelName);
		// Leaving through the main menu saves the run's 30 as the best.
		Assert.Equal("30", Saved("desk"));
	}

	[Fact]
	public void End_Dialog_Shows_And_Saves_A_New_Best_Score_Seen_On_The_Level_Select()
	{
		Start_Desk("<desk score=\"20\"/>");
		cFly fly = Hovering_Fly();
		Get<Desk_manager>("Desk_manager").Wave_Index = 6; // the first wave is the last
		Aim_And_Shoot(fly.transform.position);
		Assert.True(Step_Until(() => Shown("Dead_Text: Level clear!"), 5000));
		// 30 beats the saved 20, so the dialog shows it and saves it.
		Assert.Equal("30", Text("ScoreText"));
		Assert.Equal("30", Saved("desk"));
		Run("touch Go_Main_Menu", "touch Go_Start_Page");
		Assert.Equal("Main", Application.loadedLevelName);
		// The level select reads the new best from the save.
		Assert.Equal("30", Text("Desk_Score"));
	}

	[Fact]
	public void Entering_A_Level_Makes_One_Banner_Refreshed_On_Time_That_Main_Destroys()
	{
		UnityEngine.Random.seed = 7;
		Start("Main");
		AndroidAdMobController ads = Singletone<AndroidAdMobController>.instance;
		// Main starts with no banner.
		Assert.Empty(ads.Banners);
		Run("load Desk");
		GoogleMobileAdBanner banner = Assert.Single(ads.Banners);
		Assert.True(Printed("Ad banner 1 created"));
		Run("step 1340");
		// The first refresh comes between step 1340 and 1360.
		Assert.Equal(0, banner.Refresh_Count);
		Run("step 20");
		Assert.Equal(1, banner.Refresh_Count);
		Assert.True(Printed("Ad banner 1 refreshed (1)"));
		Run("load Desk");
		// Entering Desk again keeps the same banner instead of adding a second.
		Assert.Same(banner, Assert.Single(ads.Banners));
		Run("load Main");
		// Loading Main destroys the banner.
		Assert.Empty(ads.Banners);
		Assert.True(Printed("Ad banner 1 destroyed"));
	}

	// ---- rules the jobs rest on ------------------------------------------------------------------

	[Fact]
	public void Pumps_Follow_Difficulty_Shots_Need_AP_And_Wait_For_The_Cooldown_And_The_Sight_Stays_On_Screen()
	{
		Start_Desk("<Difficulty>Border_Collie</Difficulty>");
		cCrosshair sight = Game.Object_Named("Crosshair").GetComponent<cCrosshair>();
		Run("touch Shoot_Button");
		// Without AP a shot fires nothing and plays the ap_0 clip.
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<cBB_Ball>());
		Assert.Equal("ap_0", sight.audio.clip.name);
		Run("key LeftAlt");
		// On this difficulty one pump gives 3 AP.
		Assert.Equal(3, sight.AP);
		// Four pumps stop at 9 AP; the first shot leaves 8, and the second, fired at once, is held
		// by the cooldown.
		Run("key LeftAlt", "key LeftAlt", "key LeftAlt", "touch Shoot_Button", "touch Shoot_Button");
		cBB_Ball bb = Assert.Single(UnityEngine.Object.FindObjectsOfType<cBB_Ball>());
		Assert.Equal(Vector3.one, bb.transform.localScale);
		Assert.Equal("ap_7_9", sight.audio.clip.name);
		Assert.Equal(8, sight.AP);
		// After 10 steps the next shot fires at AP 8, √16000 ≈ 126.5, leaving 7.
		Run("step 10", "touch Shoot_Button");
		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<cBB_Ball>().Length);
		Assert.Equal(7, sight.AP);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<cBB_Ball>(), b => Mathf.Abs(b.rigidbody.velocity.magnitude - Mathf.Sqrt(8 * 2000)) < 0.1f);

		Run("down 640 360", "move 1280 0", "up");
		// A drag far past the corner leaves the sight at the edge, 640 and -360.
		Assert.Equal(new Vector3(640, -360, 1000), sight.transform.localPosition);
	}

	[Fact]
	public void A_Kill_Scores_The_Whole_DeathScore_On_Border_Collie()
	{
		Start_Desk("<Difficulty>Border_Collie</Difficulty>");
		cFly fly = Hovering_Fly();
		// One pump on Border Collie: AP 3, a BB of speed and damage 77, more than the fly's 50 HP.
		Aim_And_Shoot(fly.transform.position);
		Run("step 10");
		Assert.True(fly.HP <= 0);
		// A dead fly loses its collider.
		Assert.Null(fly.collider);
		// The whole DeathScore of 100 against 30 on the default difficulty.
		Assert.Equal("100", Text("Text"));
		Assert.True(Shown("Jump_Score(Clone): +100"));
	}

	[Fact]
	public void A_Comma_Decimal_Culture_Reads_The_Wave_Sheet_And_The_Curve_Speeds_As_Written()
	{
		Start_Desk();
		In_Comma_Culture(() =>
		{
			// The wave is chosen inside the comma culture, so its sheet is read there.
			Game.Object_Named("Desk_manager").GetComponent<Desk_manager>().Wave_Index = 2;
			cFly fly = Hovering_Fly();
			FlySpawner spawner = Game.Object_Named("FlySpawner").GetComponent<FlySpawner>();
			// The spawn and attack times must come out as the 0.5 and 1.5 written in the sheet.
			Assert.Equal(new[] { 0.5f, 1.5f, 0.5f, 1.5f }, new[] { spawner.Min_Spawn_Time, spawner.Max_Spawn_Time, spawner.Min_Attack_Time, spawner.Max_Attack_Time });
			// At its firing point a fly slows to 0.2 of its speed and stays there for seconds.
			Run("step 45");
			// After 45 steps the fly is still at its firing point.
			Assert.True(fly.InAttackPos);
		});
	}
}
