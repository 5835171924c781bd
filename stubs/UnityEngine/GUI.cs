// Stand-in for the Unity engine: immediate-mode GUI. Nothing is drawn; a button is clicked and a
// slider set when the host asks for it.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		internal static readonly HashSet<string> s_Clicks = new HashSet<string>();
		internal static readonly Dictionary<int, float> s_Slider_Values = new Dictionary<int, float>();
		static int s_iSlider_Index;

		/// <summary>The host: click the OnGUI button with this label in the next frame.</summary>
		public static void Click(string label) { s_Clicks.Add(label); }
		/// <summary>The host: the n-th slider (from 0, counted in each OnGUI pass) takes this value in the next frame.</summary>
		public static void Set_Slider(int index, float value) { s_Slider_Values[index] = value; }

		internal static void Begin_Frame()
		{
			s_iSlider_Index = 0;
		}
		internal static void End_Frame()
		{
			s_Clicks.Clear();
			s_Slider_Values.Clear();
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			float v;
			int index = s_iSlider_Index++;
			if (s_Slider_Values.TryGetValue(index, out v)) value = Mathf.Clamp(v, Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue));
			return value;
		}
		public static void Label(Rect position, string text) { }
	}

	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return GUI.s_Clicks.Contains(text);
		}
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
	}

	public class GUILayoutOption { }
}
