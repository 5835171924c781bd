// Stand-in for the Unity engine: Application, Screen, Debug, RenderSettings, AudioListener and the
// attributes and enums the scripts name.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class AsyncOperation { }

	public static class Application
	{
		internal static string m_Loaded_Level_Name = "";
		internal static int m_iLoaded_Level = -1;

		/// <summary>Where saves go: the host sets it; by default a folder under the user's home.</summary>
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mag");
		public static SystemLanguage systemLanguage = Language_Of(CultureInfo.CurrentUICulture);
		public static bool isPlaying = true;
		public static int targetFrameRate;
		public static bool Quit_Requested;

		/// <summary>The machine's language: a Chinese culture by its script, any other by its neutral culture's English name.</summary>
		static SystemLanguage Language_Of(CultureInfo culture)
		{
			SystemLanguage language = SystemLanguage.Unknown;
			for (CultureInfo c = culture; c.Name != ""; c = c.Parent)
			{
				if (c.Name == "zh-Hant") return SystemLanguage.ChineseTraditional;
				if (c.Name == "zh-Hans") return SystemLanguage.ChineseSimplified;
				if (!Enum.TryParse(c.EnglishName, out language)) language = SystemLanguage.Unknown;
			}
			return language;
		}

		public static string loadedLevelName { get { return m_Loaded_Level_Name; } }
		public static int loadedLevel { get { return m_iLoaded_Level; } }
		public static void LoadLevel(string name) { PlayerLoop.Request_Level(name); }
		public static void LoadLevel(int index) { PlayerLoop.Request_Level(PlayerLoop.Scenes[index].Key); }
		public static void Quit()
		{
			// Quit only raises Quit_Requested and logs, so the host has to end the run, whereas a
			// Unity player closes itself.
			Quit_Requested = true;
			Debug.Log("Application.Quit");
		}
	}

	public static class Screen
	{
		static int s_iWidth = 1280, s_iHeight = 720;
		public static int width { get { return s_iWidth; } }
		public static int height { get { return s_iHeight; } }
		/// <summary>
		/// The full flag is ignored, and so is the refresh rate in the overload below; Unity
		/// applies fullscreen mode as well.
		/// </summary>
		public static void SetResolution(int w, int h, bool full) { s_iWidth = w; s_iHeight = h; }
		public static void SetResolution(int w, int h, bool full, int refreshRate) { SetResolution(w, h, full); }
	}

	public static class Debug
	{
		/// <summary>Where logs go; the host prints them.</summary>
		public static Action<string> Log_Handler = Console.WriteLine;

		public static void Log(object message) { Log_Handler(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Log("Error: " + message); }
		public static void LogException(Exception e) { Log("Exception: " + e); }
		/// <summary>
		/// Break and DrawLine do nothing here; Unity pauses the editor and draws the line in the
		/// Scene view.
		/// </summary>
		public static void Break() { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
