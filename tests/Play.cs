// Test helpers: each test starts the game fresh with its own save folder and drives it with the
// host's typed commands.
using System;
using System.IO;
using System.Xml;
using MAG_Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	protected readonly string Data_Path = Path.Combine(Path.GetTempPath(), "mag_test_" + Guid.NewGuid().ToString("N"));

	protected Play() { Directory.CreateDirectory(Data_Path); }

	public void Dispose()
	{
		Application.systemLanguage = SystemLanguage.English;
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

	protected static bool Printed(string line) { return Game.Output.Contains(line); }
}
