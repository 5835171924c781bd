// Test helpers: each test starts the game fresh with its own save folder and drives it with the
// host's typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using MAG_Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	protected readonly string Data_Path = Path.Combine(Path.GetTempPath(), "mag_test_" + Guid.NewGuid().ToString("N"));

	protected Play()
	{
		Directory.CreateDirectory(Data_Path);
		Application.systemLanguage = SystemLanguage.English;
	}

	public void Dispose()
	{
		UnityEngine.Random.seed = Environment.TickCount;
		Directory.Delete(Data_Path, true);
	}

	protected void Start(string scene) { Game.Start(scene, Data_Path); }

	protected void Run(params string[] commands) { foreach (string c in commands) Game.Run(c); }

	protected static string Text(string name) { return Game.Text_Of(name); }

	protected string Settings_Path { get { return Path.Combine(Data_Path, "MAG", "GameSetting.xml"); } }

	/// <summary>The value of one element of the saved settings file (the score attribute for levels).</summary>
	protected string Saved(string element)
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(Settings_Path);
		XmlElement e = (XmlElement)doc.DocumentElement.SelectSingleNode(element);
		return e.HasAttribute("score") ? e.GetAttribute("score") : e.InnerText;
	}

	protected void Write_Settings(string elements)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(Settings_Path));
		File.WriteAllText(Settings_Path, "<root>" + elements + "</root>");
	}

	/// <summary>Runs the body as a device whose culture writes decimals with a comma (de-DE) would, then restores the culture.</summary>
	protected static void In_Comma_Culture(Action body)
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { body(); }
		finally { CultureInfo.CurrentCulture = culture; }
	}

	protected static bool Printed(string line) { return Game.Output.Contains(line); }

	protected static T[] All<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>(); }
	protected static T One<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
	protected static T Get<T>(string name) where T : Component { return Game.Object_Named(name).GetComponent<T>(); }

	/// <summary>Builds objects as a scene does: Awake waits until every inspector value is set.</summary>
	protected static void Built(Action build) { PlayerLoop.Begin_Build(); build(); PlayerLoop.End_Build(); }

	/// <summary>Runs frames until the condition holds; false when it never does within max frames.</summary>
	protected static bool Step_Until(Func<bool> done, int max = 3000)
	{
		for (int i = 0; i < max && !Game.Ended; i++)
		{
			if (done()) return true;
			Game.Step(1);
		}
		return done();
	}

	/// <summary>Removes every pest, as shooting them all would (a shot ant takes its group along).</summary>
	protected static void Clear_Hostiles()
	{
		foreach (cHitable h in All<cHitable>()) UnityEngine.Object.Destroy(h.gameObject);
		foreach (cCS_Ant a in All<cCS_Ant>()) UnityEngine.Object.Destroy(a.gameObject);
	}

	/// <summary>Puts the sight over the world point, as a drag would.</summary>
	protected static void Aim(Vector3 world)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(world);
		Transform sight = Game.Object_Named("Crosshair").transform;
		Vector3 p = SELTEZACameraScript.Camera.ScreenToWorldPoint(new Vector3(s.x, s.y, 0));
		sight.position = new Vector3(p.x, p.y, sight.position.z);
	}
}
