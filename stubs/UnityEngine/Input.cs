// Stand-in for the Unity engine: Input. The host feeds touches, keys and the accelerometer.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Pause, Escape, Space, LeftAlt, RightAlt, LeftControl, RightControl, LeftShift, RightShift,
		UpArrow, DownArrow, LeftArrow, RightArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Mouse0, Mouse1
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly List<Touch> s_Touches = new List<Touch>();
		static readonly HashSet<KeyCode> s_Keys_Down = new HashSet<KeyCode>();

		public static Vector3 acceleration;

		public static Touch[] touches { get { return s_Touches.ToArray(); } }
		public static bool GetKeyDown(KeyCode key) { return s_Keys_Down.Contains(key); }

		// ---- fed by the host, for the next frame ------------------------------------------------

		public static void Add_Touch(int finger, Vector2 position, TouchPhase phase)
		{
			Touch t = new Touch();
			t.fingerId = finger;
			t.position = position;
			t.phase = phase;
			s_Touches.Add(t);
		}
		/// <summary>The key is down for the next frame: the frame's end clears it.</summary>
		public static void Press_Key(KeyCode key) { s_Keys_Down.Add(key); }

		internal static void End_Frame()
		{
			s_Touches.Clear();
			s_Keys_Down.Clear();
		}
		internal static void Reset()
		{
			End_Frame();
			acceleration = Vector3.zero;
		}
	}
}
