/*
 * Drives the Kitchen level through the Play base class: Start loads the scene, Run feeds host
 * commands, Step_Until steps until a condition holds, and Get, One and All find objects and
 * components. Start_Kitchen seeds the dice, waits out the opening title, then switches off every
 * spawner not named, so each test faces only the pests it checks. The job tests follow waves,
 * roosters, the drawer, the pig and the volcano through their phases by polling
 * AI_MainPhase.Current_Sub_Phase_Key, player HP and score. KitchenRuleTests pins the phase
 * machine's hand-over rules on bare cBasePhase objects, and the pig's drone and eye damage rules
 * in the level.
 */
using System;
using MAG_Host;
using UnityEngine;
using Xunit;

public class KitchenTests : Play
{
	/// <summary>Moves the sight over the point, pumps and fires one BB.</summary>
	void Shoot_At(Vector3 world)
	{
		Aim(world);
		// Three pumps before the shot give the BB its power; the trailing four steps let the hit
		// land before the caller checks.
		Run("touch Pump_Button", "touch Pump_Button", "touch Pump_Button", "touch Shoot_Button", "step 4");
	}

	/// <summary>The level after the first title, with only the named spawners still switched on.</summary>
	void Start_Kitchen(int seed, params string[] keep)
	{
		UnityEngine.Random.seed = seed;
		Start("Kitchen");
		// 95 steps carry the level past the first wave's title, so the spawners are live when they
		// are switched off.
		Run("step 95");
		foreach (string name in new[] { "FlySpawner", "cock_spawner", "drawer", "volcano" })
		{
			// A name given in keep is skipped; with no names, every spawner is switched off.
			if (Array.IndexOf(keep, name) >= 0) continue;
			GameObject go = Game.Object_Named(name);
			// Each object is checked for all four spawner types, so the loop needs no mapping from
			// name to component.
			if (go.GetComponent<FlySpawner>()) go.GetComponent<FlySpawner>().OnOff = false;
			if (go.GetComponent<cCock_Spawner>()) go.GetComponent<cCock_Spawner>().OnOff = false;
			if (go.GetComponent<cDrawer>()) go.GetComponent<cDrawer>().OnOff = false;
			if (go.GetComponent<cVolcano>()) go.GetComponent<cVolcano>().OnOff = false;
		}
	}

	/// <summary>Once the drawer has shut, every pest is gone, as if shot.</summary>
	static void Clear_Pests()
	{
		// Clearing only after the drawer's animation stops keeps a closing drawer from releasing a
		// pest after the clear; the result is not checked.
		Step_Until(() => !Get<Animation>("drawer_base").isPlaying);
		Clear_Hostiles();
	}

	// ---- jobs ----------------------------------------------------------------------------------

	[Fact]
	public void Waves_Run_From_Kitchen_Xml_To_The_End_Dialog_And_A_Pig_Falls_After_Each_Title()
	{
		Start("Kitchen");
		Run("step");
		Assert.Equal("Kitchen - Wave 1", Text("Wave_Text"));
		// The pig count is 0 at the first step and 1 once the title is over, since a pig falls
		// after each title.
		Assert.Equal(0, cPig_Head.Pig_Amt);
		Run("step 95");
		Assert.Equal(1, cPig_Head.Pig_Amt);
		Assert.True(Get<cVolcano>("volcano").OnOff && Get<cCock_Spawner>("cock_spawner").OnOff && Get<cDrawer>("drawer").OnOff && Get<FlySpawner>("FlySpawner").OnOff);
		Assert.True(Step_Until(() => Text("WaveTimer") == "00:00"));
		Clear_Pests();
		Assert.True(Step_Until(() => Text("Wave_Text") == "Kitchen - Wave 2", 200));
		Run("step 95");
		Assert.Equal(1, cPig_Head.Pig_Amt);
		// The second wave keeps the pig count at 1 and leaves the rooster spawner off.
		Assert.False(Get<cCock_Spawner>("cock_spawner").OnOff);

		// The pig wave readies the pig 5 s before its end and waits for it.
		Assert.True(Step_Until(() => Text("WaveTimer") == "00:00"));
		// A key other than 0 means the pig's AI has left its initial state before the timer ran
		// out.
		Assert.NotEqual(0, One<cPig_Head>().AI_MainPhase.Current_Sub_Phase_Key);
		Run("step 100");
		// A hundred steps after time-up the level is still on wave 2, waiting for the pig.
		Assert.Equal("Kitchen - Wave 2", Text("Wave_Text"));
		// Gone as if killed: its death also lets the level go on.
		UnityEngine.Object.Destroy(One<cPig_Head>().gameObject);
		// The test destroys the pig itself, so it clears the pig's freeze flag as the pig's death
		// would.
		cBasic.FreezeSomething(MAG_GM.Pig_Freeze_Flag, false);
		Assert.True(Step_Until(() => Text("Wave_Text") == "Kitchen - Wave 3", 200));
		Run("step 95");
		Assert.Equal(1, cPig_Head.Pig_Amt);
		// The last wave lets the power-ups out.
		Assert.True(Step_Until(() => One<cTarget_Timer>() != null || Text("WaveTimer") == "00:00"));
		Assert.NotNull(One<cTarget_Timer>());
		Assert.True(Step_Until(() => Text("WaveTimer") == "00:00"));
		Clear_Pests();
		Assert.True(Step_Until(() => Text("Dead_Text") == "Level clear!", 200));
		// A cleared last wave shows "Level clear!" and pauses the game.
		Assert.True(GM.GamePaused);
	}

	[Fact]
	public void Roosters_Walk_Wait_Fly_Dive_At_The_Camera_And_Fly_Away_And_Die_To_A_Shot()
	{
		Start_Kitchen(7, "cock_spawner");
		Assert.True(Step_Until(() => One<cCock>() != null));
		cCock cock = One<cCock>();
		// Records each phase key once per run of equal keys, so the list holds the order of phase
		// changes.
		var seen = new System.Collections.Generic.List<int>();
		Assert.True(Step_Until(() =>
		{
			// The comparison goes through Unity's object equality, so a destroyed rooster counts
			// as null and ends the loop.
			if (cock == null) return true;
			int k = cock.AI_MainPhase.Current_Sub_Phase_Key;
			if (seen.Count == 0 || seen[seen.Count - 1] != k) seen.Add(k);
			return false;
		}));
		// The first seven changes must follow this exact order; the rooster's dive costs 20 HP,
		// leaving 980.
		Assert.Equal(new[] { 1, 3, 1, 6, 4, 3, 5 }, seen.GetRange(0, 7).ToArray());
		Assert.Equal(980, Player.HP);

		// A shot beside a walking rooster makes it run; a shot on it kills it with a score.
		Assert.True(Step_Until(() => One<cCock>() != null));
		cock = One<cCock>();
		Run("step 10");
		// A shot 1.5 units in front of the rooster misses it, but must still put it into its run
		// phase.
		Shoot_At(cock.transform.position + new Vector3(0, 0, -1.5f));
		Assert.Equal((int)cCock.cCock_AI.PhaseEnum.Run_Phase, cock.AI_MainPhase.Current_Sub_Phase_Key);
		Run("step 10");
		// The second shot aims half a unit up in the rooster's own space, onto its body; the kill
		// is worth 30 points.
		Shoot_At(cock.transform.TransformPoint(new Vector3(0, 0.5f, 0)));
		Assert.True(cock.HP <= 0);
		Assert.Equal(30, cScore.Score);
		// The body's collider stays gone, so nothing stops its fall.
		Run("step 2");
		Assert.True(cock.collider == null);
	}

	[Fact]
	public void Drawer_Opens_On_Its_Timer_And_Lets_Out_Roosters_Or_A_Zombie_That_Lands_An_Attack()
	{
		Start_Kitchen(3, "drawer");
		cDrawer_Base drawer = Get<cDrawer_Base>("drawer_base");
		// A rooster chance of 0 makes the drawer release a zombie, and an attack time of 1 makes
		// it strike quickly.
		drawer.Cock_Chance = 0;
		Get<cDrawer>("drawer").Max_Attack_Time = 1;
		Assert.True(Step_Until(() => One<cZhou>() != null, 200));
		cZhou zhou = One<cZhou>();
		// An open drawer counts as a hostile.
		Assert.Equal(2, cHitable.Hostile_Num);
		drawer.Cock_Chance = 100;
		Assert.True(Step_Until(() => Player.HP < 1000, 200));
		// The zombie's strike costs 80 HP, after which it leaves within 100 steps.
		Assert.Equal(920, Player.HP);
		Assert.True(Step_Until(() => zhou == null, 100));

		Assert.True(Step_Until(() => One<cCock>() != null, 300));
		cCock cock = One<cCock>();
		// After a rooster has come out, the chance is set back to 0 so the next opening releases a
		// zombie.
		drawer.Cock_Chance = 0;
		// A rooster from the drawer starts in its fly phase and lands into its move phase.
		Assert.Equal((int)cCock.cCock_AI.PhaseEnum.Fly_Phase, cock.AI_MainPhase.Current_Sub_Phase_Key);
		Assert.True(Step_Until(() => cock.AI_MainPhase.Current_Sub_Phase_Key == (int)cCock.cCock_AI.PhaseEnum.Move_Phase, 200));
		// Landed, it falls silent and a shot beside it makes it run.
		Run("step 10");
		Assert.False(cock.audio.isPlaying);
		Shoot_At(cock.transform.position + new Vector3(0, 0, -1.5f));
		Assert.Equal((int)cCock.cCock_AI.PhaseEnum.Run_Phase, cock.AI_MainPhase.Current_Sub_Phase_Key);

		// A zombie shot as it lands drops dead with its score and never strikes.
		Assert.True(Step_Until(() => One<cZhou>() != null && One<cZhou>().AI_MainPhase.Current_Sub_Phase_Key == 3, 400));
		Shoot_At(One<cZhou>().transform.position + new Vector3(0, 1, 0));
		Assert.Null(One<cZhou>());
		Assert.Equal(60, cScore.Score);
		Run("step 30");
		// Thirty more steps without HP loss show that the dead zombie never struck.
		Assert.Equal(920, Player.HP);
	}

	[Fact]
	public void Pig_Falls_Sleeps_Wakes_Fights_With_Each_Eye_Dies_And_Unfreezes_The_Level()
	{
		UnityEngine.Random.seed = 11;
		Start("Kitchen");
		Kitchen_manager manager = One<Kitchen_manager>();
		// Setting the index before the first step starts the level at the pig's wave.
		manager.Wave_Index = 1;
		Run("step 95");
		cPig_Head pig = One<cPig_Head>();
		// The volcano is only frozen once the pig sleeps.
		Assert.True(Get<cVolcano>("volcano").IsFrozen == false);
		Assert.True(Step_Until(() => pig.AI_MainPhase.Current_Sub_Phase_Key == (int)cPig_Head.cPigAI.PhaseEnum.Sleep_Phase));
		Assert.True(Get<cVolcano>("volcano").IsFrozen);
		Assert.True(Step_Until(() => pig.AI_MainPhase.Current_Sub_Phase_Key == (int)cPig_Head.cPigAI.PhaseEnum.Right_Phase));
		Assert.True(Step_Until(() => Player.HP < 1000, 300));

		cEye_Right right = pig.GetComponentInChildren<cEye_Right>();
		for (int i = 0; i < 2; i++)
		{
			Assert.True(Step_Until(() => right.Open, 400));
			Shoot_At(right.transform.position);
		}
		// Two hits of 134 take the right eye from 200 to -68, which ends the right phase.
		Assert.Equal(200 - 2 * 134, pig.Right_HP);
		Assert.True(Step_Until(() => pig.AI_MainPhase.Current_Sub_Phase_Key == (int)cPig_Head.cPigAI.PhaseEnum.Left_Phase, 200));
		int hp = Player.HP;
		// The left phase must cost at least 120 HP within 200 steps.
		Assert.True(Step_Until(() => Player.HP <= hp - 120, 200));

		// Drones come out of "launch_missile" and fire beams.
		Assert.True(Step_Until(() => One<cFaneru_Beam>() != null, 1500));
		cEye_Left left = pig.GetComponentInChildren<cEye_Left>();
		for (int i = 0; i < 2; i++)
		{
			// A shot only counts while the eye is open and the pig's root can move, so each one
			// waits for both.
			Assert.True(Step_Until(() => left.Open && pig.GetComponentInChildren<cPig_Root>().CanMove, 400));
			Shoot_At(left.transform.position);
		}
		Assert.True(pig.Left_HP <= 0);
		Assert.True(Step_Until(() => cScore.Score >= 300, 600));
		// Once the left eye's HP reaches zero and the score reaches 300, no drone is left.
		Assert.Null(One<cFaneru>());
		Assert.Equal("Kitchen - Wave 2", Text("Wave_Text"));
		// The wave text only moves on after the pig dies, and the next title ends the volcano's
		// freeze.
		Assert.True(Step_Until(() => Text("Wave_Text") == "Kitchen - Wave 3", 600));
		Run("step 95");
		Assert.False(Get<cVolcano>("volcano").IsFrozen);
	}

	[Fact]
	public void Volcano_Erupts_A_Random_Number_Of_Times_Every_Random_Cycle_While_Switched_On()
	{
		Start_Kitchen(5, "volcano");
		Animation anim = Get<Animation>("volcano");
		var starts = new System.Collections.Generic.List<float>();
		bool was = false;
		// Records the time of each start of the "erupt" animation (a false-to-true change); the
		// condition never holds, so all 600 steps run.
		Step_Until(() =>
		{
			bool now = anim.IsPlaying("erupt");
			if (now && !was) starts.Add(Time.time);
			was = now;
			return false;
		}, 600);
		// Bursts of 1 to 3 eruptions one after another, 3 to 5 seconds apart.
		int burst = 1, bursts = 0;
		// Starts less than 1.2 s apart join one burst; the loop runs to i == Count so the last
		// burst is checked as well.
		for (int i = 1; i <= starts.Count; i++)
		{
			if (i < starts.Count && starts[i] - starts[i - 1] < 1.2f) { burst++; continue; }
			Assert.InRange(burst, 1, 3);
			// The gap before the next burst must lie between 3 and 6.2 s.
			if (i < starts.Count) Assert.InRange(starts[i] - starts[i - 1], 3, 6.2f);
			bursts++;
			burst = 1;
		}
		Assert.InRange(bursts, 2, 5);
		Assert.True(Get<AudioSource>("volcano").clip.name == "volcano_erupt");

		// Ten steps after switching off let any current eruption end; after that none may start
		// within 300 steps.
		Get<cVolcano>("volcano").OnOff = false;
		Run("step 10");
		Assert.False(Step_Until(() => anim.IsPlaying("erupt"), 300));
	}
}

public class KitchenRuleTests : Play
{
	/// <summary>A phase that counts its ticks and says it is done after a set number.</summary>
	class Step_Phase : cBasePhase
	{
		/// <summary>
		/// Ticks counts Update calls since the last Init, Done_After sets when Update reports done,
		/// and Inits counts Init calls.
		/// </summary>
		public int Ticks, Done_After, Inits;
		public Action On_Tick;
		/// <summary>
		/// Exposes the base class's m_bUpdateHeadDone flag, which shows whether UpdateHead has run
		/// since Init.
		/// </summary>
		public bool Head_Done { get { return m_bUpdateHeadDone; } }
		public override void Init() { Inits++; Ticks = 0; base.Init(); }
		/// <summary>
		/// Calls UpdateHead first, then counts the tick, runs the optional hook and reports done
		/// once Ticks reaches Done_After.
		/// </summary>
		public override bool Update(float dt)
		{
			UpdateHead();
			Ticks++;
			if (On_Tick != null) On_Tick();
			return Ticks >= Done_After;
		}
	}

	/// <summary>
	/// Gives the tests access to the parent's Set_CurrentSubPhase so they can start a child by key.
	/// </summary>
	class Parent : cBasePhase { public void Start_At(int key) { Set_CurrentSubPhase(key); } }

	[Fact]
	public void Base_Phase_Hands_On_By_Next_Key_And_Says_Done_Only_Without_A_Follow_Up()
	{
		Parent p = new Parent();
		Step_Phase a = new Step_Phase { Done_After = 2, Next_Phase_Key = 2 }, b = new Step_Phase { Done_After = 1, Next_Phase_Key = 9 };
		p.AddSubPhase(1, a);
		p.AddSubPhase(2, b);
		// Key 0 stands for no current child; updating without one is not done.
		Assert.Equal(0, p.Current_Sub_Phase_Key);
		Assert.False(p.Update(0.1f));
		p.Start_At(1);
		Assert.Equal(1, a.Inits);
		Assert.False(a.Head_Done);
		// The first update ticks a once, which runs its head; a is not done until its second tick.
		Assert.False(p.Update(0.1f));
		Assert.True(a.Head_Done);
		// a is done: b follows, and the parent does not pass a's true upward.
		Assert.False(p.Update(0.1f));
		Assert.Equal(2, p.Current_Sub_Phase_Key);
		// b is switched in but not ticked in the same update, so its Ticks is still 0.
		Assert.Equal(0, b.Ticks);
		// b's follow-up key 9 is not registered: no phase follows and the parent is done.
		Assert.True(p.Update(0.1f));
		Assert.Equal(0, p.Current_Sub_Phase_Key);
		Assert.False(p.FixUpdate(0.1f));
	}

	[Fact]
	public void Base_Phase_Keeps_A_Switch_Made_From_Inside_The_Running_Child()
	{
		Parent p = new Parent();
		Step_Phase a = new Step_Phase { Done_After = 1, Next_Phase_Key = 2 }, b = new Step_Phase { Done_After = 5 }, c = new Step_Phase { Done_After = 5 };
		p.AddSubPhase(1, a);
		p.AddSubPhase(2, b);
		p.AddSubPhase(3, c);
		// a switches the parent to c during its own tick, in the same update in which it reports
		// done.
		a.On_Tick = () => p.Start_At(3);
		p.Start_At(1);
		Assert.False(p.Update(0.1f));
		// The parent keeps c instead of following a's Next_Phase_Key of 2, so c is initialised
		// once and b never.
		Assert.Equal(3, p.Current_Sub_Phase_Key);
		Assert.Equal(1, c.Inits);
		Assert.Equal(0, b.Inits);
	}

	[Fact]
	public void Drone_Beam_Reaching_The_Camera_Costs_Its_Damage()
	{
		Start("Kitchen");
		// Takes the beam prefab from the pig prefab's "root" child, by way of its drone prefab.
		GameObject root = DalnetraTool.GetChildTransform(GameObject.Find("Pig_Spawner").GetComponent<cPig_Spwaner>().Pig_Head, "root").gameObject;
		GameObject beam = root.GetComponent<cPig_Root>().Faneru.GetComponent<cFaneru>().Beam;
		Vector3 cam = Camera.main.transform.position;
		// The beam is placed five units in front of the camera and turned to face it.
		UnityEngine.Object.Instantiate(beam, cam + new Vector3(0, 0, 5), Quaternion.LookRotation(Vector3.back));
		Run("step 20");
		// The beam costs 1000 - (int)(30 * 0.4f) = 1000 - 12 = 988.
		Assert.Equal(1000 - (int)(30 * 0.4f), Player.HP);
	}

	[Fact]
	public void Drone_With_One_Nav_Point_Flies_Back_To_It_After_Each_Volley()
	{
		Start("Kitchen");
		GameObject root = DalnetraTool.GetChildTransform(GameObject.Find("Pig_Spawner").GetComponent<cPig_Spwaner>().Pig_Head, "root").gameObject;
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(root.GetComponent<cPig_Root>().Faneru, new Vector3(0, 3, 5), Quaternion.identity);
		cFaneru drone = go.GetComponent<cFaneru>();
		drone.Nav_Trans = new Transform[] { GameObject.Find("Faneru_Nav2").transform };
		// Wait, Nav, Attack, Nav, Attack: the second flight must not hang the frame.
		var seen = new System.Collections.Generic.List<int>();
		// Stepping runs on a worker task that is given 60 s, so a step that never returns fails
		// the test instead of hanging the run.
		var run = System.Threading.Tasks.Task.Run(() => Step_Until(() =>
		{
			int k = drone.AI_MainPhase.Current_Sub_Phase_Key;
			if (seen.Count == 0 || seen[seen.Count - 1] != k) seen.Add(k);
			return seen.Count >= 5;
		}, 600));
		Assert.True(run.Wait(60000));
		Assert.True(run.Result);
		// Keys 1, 2 and 3 are wait, nav and attack; with one nav point the drone must fly back and
		// attack a second time.
		Assert.Equal(new[] { 1, 2, 3, 2, 3 }, seen.ToArray());
	}

	[Fact]
	public void Closed_Eye_And_Sleeping_Pig_Take_No_Hurt_And_The_Title_Freezes_The_Level()
	{
		Start("Kitchen");
		Run("step 30");
		// Thirty steps in, the title has frozen the volcano and the drawer.
		Assert.True(GameObject.Find("volcano").GetComponent<cVolcano>().IsFrozen);
		Assert.True(GameObject.Find("drawer").GetComponent<cDrawer>().IsFrozen);
		Run("step 120");
		cPig_Head pig = UnityEngine.Object.FindObjectOfType<cPig_Head>();
		// A sleeping pig ignores even 500 damage.
		pig.Right_Hurt(500);
		Assert.Equal(200, pig.Right_HP);
		// A BB on the closed right eye goes unheard.
		cEye_Right eye = pig.GetComponentInChildren<cEye_Right>();
		pig.Can_Be_Hurt = true;
		Aim(eye.transform.position);
		// With Can_Be_Hurt set, the only thing stopping this shot is the closed eye.
		Run("touch Pump_Button", "touch Shoot_Button", "step 5");
		Assert.Equal(200, pig.Right_HP);
		eye.Open_Eye();
		// The ten steps between pump and shot give the opened eye time; the hit lowers Right_HP
		// and shuts the eye again.
		Run("touch Pump_Button", "step 10", "touch Shoot_Button", "step 5");
		Assert.True(pig.Right_HP < 200);
		Assert.False(eye.Open);
	}
}
