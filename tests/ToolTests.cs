/*
 * Drives the Test3D and Empty scenes through the Play base class's Start and Run and checks scene
 * tools by what they leave behind: spawned objects, printed lines, player state, mesh data and a
 * written XML record. The SELTEZA tests build small XML motion files in memory from three string
 * helpers. File and Track nest Motion's output, so one file can hold good and malformed motions
 * side by side. Old_Player and Player then load that file into the two player kinds, so both are
 * checked against the same input.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Facebook;
using MAG_Host;
using UnityEngine;
using Xunit;

public class ToolTests : Play
{
	static GameObject[] Named(string name) { return UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == name).ToArray(); }

	/// <summary>A SELTEZA file of the given motions over Test_PI.xml's pieces.</summary>
	static TextAsset SELTEZA_File(params string[] motions)
	{
		return new TextAsset("T_SELTEZA.xml", "<SELTEZA Name=\"T\" Count=\"" + motions.Length + "\" PICount=\"1\" ImageName=\"Test_PI.png\">" + string.Concat(motions) + "</SELTEZA>");
	}

	/// <summary>A motion of half a second (no Name attribute when name is null) with paths tracks announced.</summary>
	static string Motion(string name, int paths, params string[] tracks)
	{
		return "<CUTSCENE" + (name == null ? "" : " Name=\"" + name + "\"") + " PathCount=\"" + paths + "\" TotalPlayTime=\"0.5\">" + string.Concat(tracks) + "</CUTSCENE>";
	}

	/// <summary>A track of the body piece standing still at each of the times.</summary>
	static string Track(int loop, params string[] times)
	{
		// Every point sits at the origin with a size of 64, so the body piece never moves, and
		// only the timing and looping differ between tracks.
		string s = "<CueToStartCurvesWithTime Name=\"body\" BehaviorUpdate=\"1\" StartTime=\"0\" Count=\"" + times.Length + "\" Loop=\"" + loop + "\">";
		foreach (string t in times) s += "<PointData Position=\"0,0,0\" Time=\"" + t + "\" Size=\"64,64\" Color=\"1,1,1,1\" PIName=\"Test_PI\" ImageName=\"body\" />";
		return s + "</CueToStartCurvesWithTime>";
	}

	/// <summary>A copy of Test3D's jumper (the old player, playing in a loop) playing the motion of the file.</summary>
	static cSELTEZA_Player Old_Player(TextAsset file, string motion, bool clone)
	{
		// The copy is instantiated from the Adder's CloneSELTEZA prefab, so it carries that
		// prefab's components and settings before the file and motion are swapped in.
		cSELTEZA_Player p = UnityEngine.Object.Instantiate(One<Adder>().CloneSELTEZA).GetComponent<cSELTEZA_Player>();
		p.SELTEZA_File = file;
		p.SELTEZA_Name = motion;
		p.Clone = clone;
		return p;
	}

	/// <summary>
	/// Builds an advanced player on a new object named after the motion, with the "Pump" setup and
	/// Test_PI.xml as the piece file.
	/// </summary>
	static cADV_SELTEZA_Player Player(TextAsset file, string motion, bool clone)
	{
		cADV_SELTEZA_Player p = Kit.SELTEZA(new GameObject(motion), "Pump");
		p.SELTEZA_File = file;
		p.PI_File = Kit.Asset("Test_PI.xml");
		p.SELTEZA_Name = motion;
		p.Clone = clone;
		return p;
	}

	[Fact]
	public void Test_Scene_Lays_Out_Its_Grids_Spawns_On_The_Ground_And_Restarts()
	{
		Start("Test3D");
		Run("step");
		GameObject[] samples = Named("Sample(Clone)");
		Assert.Equal(8, samples.Length);
		// These are two opposite corners of eight samples; x from -4.5 to 4.5 and z from -1.5 to
		// 1.5 fit a 4 by 2 grid with spacing 3.
		Assert.Contains(samples, s => s.transform.position == new Vector3(-4.5f, 0, -1.5f));
		Assert.Contains(samples, s => s.transform.position == new Vector3(4.5f, 0, 1.5f));
		Assert.All(samples, s => Assert.True(s.animation.IsPlaying("idle")));
		Assert.Equal(8, Named("Clone_B(Clone)").Length);
		Assert.Contains(Named("Clone_B(Clone)"), c => c.transform.position == new Vector3(-540, -260, 0) && c.transform.localScale == new Vector3(50, 50, 50));
		Assert.Contains(Named("Jumper(Clone)"), c => c.transform.position == new Vector3(-490, -210, -500));
		Assert.Equal(2, Named("Sparks(Clone)").Length);

		Run("touch Ground");
		Assert.Equal(5, Named("Cube(Clone)").Single().transform.position.y, 3);
		// Each GUI button advances the spawn choice, Cube to Ball to Walker; after Walker it
		// wraps, so the next touch spawns a second Cube.
		Run("gui Cube (Click For Next)", "gui Ball (Click For Next)", "touch Ground");
		Assert.Single(Named("Walker(Clone)"));
		Run("gui Walker (Click For Next)", "touch Ground");
		Assert.Equal(2, Named("Cube(Clone)").Length);

		Run("gui Restart");
		Assert.Empty(Named("Cube(Clone)"));
		Run("touch Ground", "touch Reset");
		Assert.Empty(Named("Cube(Clone)"));
		// Three loads are counted: the initial Start, the Restart button and touching Reset.
		Assert.Equal(3, Game.Output.Count(l => l == "Loaded scene Test3D"));
	}

	[Fact]
	public void Old_SELTEZA_Player_Plays_Its_Motion_Loops_Counts_Its_Times_And_Stops()
	{
		Start("Test3D");
		Run("gui Cube (Click For Next)", "gui Ball (Click For Next)", "touch Ground", "step 45");
		cSELTEZA_Player walker = Named("Walker(Clone)")[0].GetComponent<cSELTEZA_Player>();
		Assert.True(walker.IsPlaying);
		Assert.InRange(walker.CurrentTime, 0.4f, 0.6f); // "walk" lasts 1 s and loops

		cSELTEZA_Player jumper = Named("Jumper(Clone)")[0].GetComponent<cSELTEZA_Player>();
		// Two passes of the 2 s "jump" at speed 2 take 2 s of play in all. It is still playing
		// after 58 steps and has ended 3 steps later, stopping exactly at 2.
		jumper.SetPlay(0, float.NegativeInfinity, 2, false, 2); // "jump" lasts 2 s: two passes at speed 2
		Run("step 58");
		Assert.True(jumper.IsPlaying);
		Assert.False(jumper.IsEnd);
		Run("step 3");
		Assert.True(jumper.IsEnd);
		Assert.False(jumper.IsPlaying);
		Assert.Equal(2, jumper.CurrentTime);
		jumper.SetPlay(0, 1, 1, false, 0);
		Run("step");
		Assert.True(jumper.IsEnd);
		// Setting the time on an ended player does not restart it.
		jumper.SetCurrentTime(1.5f);
		Run("step 3");
		Assert.False(jumper.IsPlaying);
		Assert.Equal(1.5f, jumper.CurrentTime); // held there, not played on

		cSELTEZA_Player unknown = null, no_image = null;
		Built(() =>
		{
			unknown = new GameObject("Unknown").AddComponent<cSELTEZA_Player>();
			unknown.SELTEZA_File = walker.SELTEZA_File;
			unknown.SELTEZA_Name = "fly";
			unknown.Auto_Play = true;
			no_image = Old_Player(new TextAsset("No_Image_SELTEZA.xml", walker.SELTEZA_File.text), "walk", false);
			// With no image the file cannot load, so the player must stay stopped without
			// throwing.
			no_image.Image = null; // the file does not load
		});
		Run("step 5");
		Assert.False(unknown.IsPlaying);
		Assert.Equal(0, unknown.CurrentTime);
		Assert.False(no_image.IsPlaying);
		Assert.Empty(PlayerLoop.Exceptions);
	}

	[Fact]
	public void SELTEZA_Players_Skip_Bad_Motions_Leave_Missing_Paths_Empty_And_Hold_Still_Loops()
	{
		Start("Test3D");
		TextAsset file = SELTEZA_File(
			Motion("Still", 1, Track(1, "0")),     // one looped point: nothing to loop over
			Motion(null, 1, Track(0, "0", "1")),   // no name: skipped
			Motion("Still", 1, Track(0, "0", "1")), // a repeated name: skipped
			Motion("Short", 2, Track(0, "0", "1"))); // two paths announced, one given
		cSELTEZA_Player[] old = new cSELTEZA_Player[3];
		cADV_SELTEZA_Player[] adv = new cADV_SELTEZA_Player[3];
		Built(() =>
		{
			old[0] = Old_Player(file, "Still", false);
			old[1] = Old_Player(file, "Short", false);
			old[2] = Old_Player(file, "Short", true);
			adv[0] = Player(file, "Still", false);
			adv[1] = Player(file, "Short", false);
			adv[2] = Player(file, "Short", true);
		});
		// The step runs on a worker task with a 30 s limit, so a player stuck looping over a
		// one-point looped track fails the test instead of freezing it.
		Assert.True(Task.Run(() => Run("step 10")).Wait(30000), "a frame hangs");
		Assert.Empty(PlayerLoop.Exceptions);
		Assert.All(old, p => Assert.True(p.IsPlaying));
		// Four vertices is a single quad. Each player shows only the body piece, because only one
		// of the announced paths exists.
		Assert.All(adv, p => Assert.Equal(4, p.GetComponent<MeshFilter>().mesh.vertices.Length)); // one piece shown each
	}

	[Fact]
	public void SELTEZA_Files_Read_Their_Dotted_Decimals_Under_A_Comma_Culture()
	{
		Start("Test3D");
		// Under a culture whose decimal separator is a comma, dotted values like "0.5" must still
		// be read as halves, or times and UVs would come out wrong.
		In_Comma_Culture(() =>
		{
			cADV_SELTEZA_Player pump = null;
			cSELTEZA_Player half = null;
			Built(() =>
			{
				pump = Kit.SELTEZA(new GameObject("Pump"), "Pump");
				half = Old_Player(SELTEZA_File(Motion("Half", 1, Track(0, "0", "0.5"))), "Half", false);
				half.Loop = false;
			});
			pump.OuterSetCurrentTime(0.5f);
			Mesh mesh = pump.GetComponent<MeshFilter>().mesh;
			// The v coordinate is flipped: 1 - 0.5625 = 0.4375.
			Assert.Equal(new Vector2(0.9375f, 0.4375f), mesh.uv[2]); // the body's UV="0,0,0.9375,0.5625"
			Assert.Equal(36, mesh.vertices[4].y, 3); // the handle at its point of Time="0.5": y 12, 48 high
			Run("step 20");
			Assert.True(half.IsEnd); // TotalPlayTime="0.5"
		});
	}

	[Fact]
	public void G_Sensor_Tester_Counts_Pushes_Past_The_Limits_Its_Sliders_Set()
	{
		Start("Test3D");
		Run("tilt 0 0 -0.4");
		Assert.True(Printed("xxx: 1"));
		Run("tilt 0 0 -0.8");
		// Going from -0.4 to -0.8 is not counted as a new push. Only the next pass, back to -0.4
		// and then to -0.8, raises the count to 2.
		Assert.False(Printed("xxx: 2"));
		Run("tilt 0 0 -0.4", "tilt 0 0 -0.8");
		Assert.True(Printed("xxx: 2"));

		Run("slider 0 1", "slider 1 -1", "step");
		Assert.True(Printed("UP: Up : 1.00"));
		Assert.True(Printed("low: Low : -1.00"));
		// With the sliders at 1 and -1, these swings no longer count. Only the wider swing from
		// 0.8 to -0.4 below raises the count to 3.
		Run("tilt 0 0 -0.4", "tilt 0 0 0.2", "tilt 0 0 -0.6");
		Assert.False(Printed("xxx: 3"));
		Run("tilt 0 0 0.8", "tilt 0 0 -0.4");
		Assert.True(Printed("xxx: 3"));
	}

	[Fact]
	public void Stopwatch_Times_Sections_With_Warm_Up_Warnings_Reset_And_Record()
	{
		Start("Empty");
		StopwatchManager sw = StopwatchManager.Instance();
		// The warning limit of 0.02 s is crossed by the 30 ms stop, giving one warning.
		sw.SetStopWatch("Draw", 0, 0.02);
		sw.StartAStopwatch("Draw");
		Thread.Sleep(30);
		double slow = sw.StopTheFuckingWatch("Draw");
		sw.StartAStopwatch("Draw");
		double fast = sw.StopTheFuckingWatch("Draw");
		Assert.InRange(slow, 0.029, 1);
		Assert.InRange(fast, 0, 0.01);
		Assert.Equal(slow, sw.GetMaxTime("Draw"));
		Assert.Equal(fast, sw.GetMinTime("Draw"));
		Assert.Equal(fast, sw.GetLastStopTime("Draw"));
		// The average is the mean of both stops. For example, 0.030 and 0.0001 give 0.01505.
		Assert.Equal((slow + fast) / 2, sw.GetAvgTime("Draw"), 12);

		// Warm-up of 0.05 s: a stop counts once a skipped stop has noted 0.05 s since the watch was made.
		sw.SetStopWatch("Load", 0.05, 0);
		sw.StartAStopwatch("Load");
		// This first stop comes before 0.05 s have passed and is skipped. The stop after the 60 ms
		// sleep is also skipped but notes the warm-up as over, so only the third stop is counted.
		sw.StopTheFuckingWatch("Load");
		Thread.Sleep(60);
		sw.StartAStopwatch("Load");
		sw.StopTheFuckingWatch("Load");
		Assert.Equal(0, sw.GetMaxTime("Load"));
		sw.StartAStopwatch("Load");
		double counted = sw.StopTheFuckingWatch("Load");
		Assert.Equal(counted, sw.GetMaxTime("Load"));

		string file = Path.Combine(Data_Path, "record.xml");
		sw.WriteRecord(file);
		XmlDocument doc = new XmlDocument();
		doc.Load(file);
		Assert.Equal("2", doc.DocumentElement["Draw"].GetAttribute("StopTimes"));
		Assert.Equal("1", doc.DocumentElement["Draw"].GetAttribute("WarringTimes"));
		Assert.Equal("1", doc.DocumentElement["Load"].GetAttribute("StopTimes"));
		// Load's warning limit is 0, and it gets no WarringTimes attribute.
		Assert.False(doc.DocumentElement["Load"].HasAttribute("WarringTimes"));

		sw.ResetRecord("Draw");
		// The minimum is reset to double.MaxValue so that the next stop always becomes the new
		// minimum. The last stop time is kept.
		Assert.Equal(0, sw.GetMaxTime("Draw"));
		Assert.Equal(double.MaxValue, sw.GetMinTime("Draw"));
		Assert.Equal(fast, sw.GetLastStopTime("Draw"));
		Assert.True(double.IsNaN(sw.GetAvgTime("Nothing")));
		Assert.True(double.IsNaN(sw.StopTheFuckingWatch("Never_Started")));
		Assert.Equal(0, sw.StopTheFuckingWatch("Never_Started"));
	}

	[Fact]
	public void Smooth_Random_Changes_Smoothly_As_Time_Passes()
	{
		Start("Empty");
		Vector3 first = SmoothRandom.GetVector3(30), last = first;
		float first_f = SmoothRandom.Get(3000);
		for (int i = 0; i < 60; i++)
		{
			Run("step");
			Vector3 v = SmoothRandom.GetVector3(30);
			// Two reads in the same frame agree, so the value depends on time and not on the
			// number of calls.
			Assert.Equal(v, SmoothRandom.GetVector3(30));
			// Each frame moves the value by a small nonzero step, yet over 60 frames it drifts
			// more than one step's bound.
			Assert.InRange((v - last).magnitude, 1e-6f, 0.05f);
			last = v;
		}
		Assert.True((last - first).magnitude > 0.05f);
		Assert.NotEqual(last.x, last.y);
		Assert.NotEqual(first_f, SmoothRandom.Get(3000));
	}

	[Fact]
	public void Facebook_Loader_Hands_Its_IOS_Facebook_To_The_SDK_When_It_Starts()
	{
		Start("Empty");
		// Clearing the static first ensures a value left by an earlier test cannot satisfy the
		// asserts.
		FB.FacebookImpl = null;
		new GameObject("Facebook").AddComponent<IOSFacebookLoader>();
		// Adding the loader does not yet set the implementation; it appears only after a frame has
		// run.
		Assert.Null(FB.FacebookImpl);
		Run("step");
		IOSFacebook fb = Assert.IsType<IOSFacebook>(FB.FacebookImpl);
		Assert.Equal("UnityFacebookSDKPlugin", fb.name);
	}
}
