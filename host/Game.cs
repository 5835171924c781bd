// The host's engine side: starts the game, runs frames and carries out the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using UnityEngine;

namespace MAG_Host
{
	/// <summary>
	/// The static fields keep their values from one command to the next until Start clears them.
	/// </summary>
	public static class Game
	{
		/// <summary>
		/// Each frame advances the loop by 1/30 s, so step 30 is one second of game time.
		/// </summary>
		public const float Frame_Time = 1 / 30f;

		/// <summary>Every line the host printed since the start, for tests to read.</summary>
		public static readonly List<string> Output = new List<string>();
		/// <summary>
		/// Set by the quit command or once a frame sees Application.Quit_Requested; from then on
		/// Step runs no more frames.
		/// </summary>
		public static bool Ended { get; private set; }

		/// <summary>
		/// While a finger is down, each frame of Step adds a Stationary touch at the last position,
		/// so a held finger stays held.
		/// </summary>
		static bool s_bFinger_Down;
		static Vector2 s_Finger_Pos;

		public static void Print(string line)
		{
			Output.Add(line);
			Console.WriteLine(line);
		}

		/// <summary>A fresh engine and fresh game statics, saves under dataPath (null: the default folder), then the scene.</summary>
		public static void Start(string scene, string dataPath)
		{
			// The invariant culture keeps numbers parsed and printed with '.' whatever the
			// machine's settings are; both the thread's culture and the default for new threads
			// are set.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			// The order matters: the loop and the game's statics are reset first, so the scene
			// loaded at the end starts from a fresh state.
			PlayerLoop.Reset();
			Reset_Statics(typeof(GM).Assembly);
			Reset_Statics(typeof(AndroidAdMobController).Assembly);
			// Output is readonly and Reset_Statics leaves readonly fields alone, so it is cleared
			// here.
			Output.Clear();
			Ended = false;
			s_bFinger_Down = false;
			Application.Quit_Requested = false;
			if (dataPath != null) Application.persistentDataPath = dataPath;
			// Debug log lines go through Print, so they land in Output as well.
			Debug.Log_Handler = Print;
			Scenes.Register();
			Load(scene);
		}

		/// <summary>Every static of the game back to its first value, as when the program starts.</summary>
		static void Reset_Statics(Assembly assembly)
		{
			// GetTypes lists only the open definition of Singletone, which is skipped below;
			// statics belong to each closed type, so Singletone<AndroidAdMobController> is added
			// by hand.
			List<Type> types = new List<Type>(assembly.GetTypes());
			types.Add(typeof(Singletone<AndroidAdMobController>));
			foreach (Type t in types)
			{
				if (t.IsGenericTypeDefinition) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Constants and readonly fields are left alone; every other static gets its
					// default value, a zeroed instance for value types and null for references.
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				}
				// Field initializers compile into the static constructor, so running it again
				// after the clearing gives those fields their first values back.
				if (t.TypeInitializer == null) continue;
				// Reflection runs a static constructor only once, so it is called again through IL.
				DynamicMethod rerun = new DynamicMethod("Rerun_Cctor", null, Type.EmptyTypes, t.Module, true);
				ILGenerator il = rerun.GetILGenerator();
				il.Emit(OpCodes.Call, t.TypeInitializer);
				il.Emit(OpCodes.Ret);
				rerun.Invoke(null, null);
			}
		}

		public static void Load(string scene)
		{
			// Load_Pending_Level is called right away, so the scene is built before the next
			// command runs.
			Application.LoadLevel(scene);
			PlayerLoop.Load_Pending_Level();
		}

		public static void Step(int frames)
		{
			// The loop stops early once Ended is set, so "step 100" after a quit request runs no
			// further frames.
			for (int i = 0; i < frames && !Ended; i++)
			{
				if (s_bFinger_Down) Input.Add_Touch(0, s_Finger_Pos, TouchPhase.Stationary);
				Frame();
			}
		}

		static void Frame()
		{
			PlayerLoop.Step(Frame_Time);
			if (Application.Quit_Requested) Ended = true;
		}

		// ---- typed commands ----------------------------------------------------------------------

		/// <summary>Carries out one typed command.</summary>
		public static void Run(string line)
		{
			// Empty entries are dropped, so repeated spaces are ignored. rest is everything after
			// the first word, with inner spaces kept, so "show Main Camera" looks up the name Main
			// Camera.
			string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return;
			string rest = line.Trim().Substring(w[0].Length).Trim();
			try
			{
				switch (w[0])
				{
					case "load": Load(rest); break;
					// With no count, one frame is stepped; a bad number throws and is reported by
					// the catch below.
					case "step": Step(w.Length > 1 ? int.Parse(w[1]) : 1); break;
					case "touch": Touch(Point_Of(w, rest)); break;
					case "down": Finger(Point_Of(w, rest), TouchPhase.Began); break;
					// move needs two numbers, and up lifts the finger at the last position it was
					// given.
					case "move": Finger(new Vector2(F(w[1]), F(w[2])), TouchPhase.Moved); break;
					case "up": Finger(s_Finger_Pos, TouchPhase.Ended); break;
					case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
					// tilt, gui and slider each step one frame afterward, so their effect is seen
					// at once.
					case "tilt": Input.acceleration = new Vector3(F(w[1]), F(w[2]), F(w[3])); Step(1); break;
					case "gui": GUI.Click(rest); Step(1); break;
					case "slider": GUI.Set_Slider(int.Parse(w[1]), F(w[2])); Step(1); break;
					case "send": Send(w[1], w[2]); break;
					case "show": Print(Show(Object_Named(rest))); break;
					case "texts": foreach (string t in Texts()) Print(t); break;
					case "tree": Tree(w.Length > 1 ? Object_Named(rest).transform : null); break;
					case "quit": Ended = true; break;
					default: Print("unknown command: " + w[0]); break;
				}
			}
			catch (Exception e)
			{
				Print("error: " + e.Message);
			}
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		static Vector2 Point_Of(string[] w, string rest)
		{
			float x, y;
			// Coordinates are used only when there are exactly three words and both numbers parse:
			// "touch 640 360" hits (640, 360), while "touch Main Camera" also has three words but
			// falls back to the object named Main Camera.
			if (w.Length == 3 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
				return new Vector2(x, y);
			return Screen_Point(Object_Named(rest));
		}

		public static GameObject Object_Named(string name)
		{
			GameObject go = GameObject.Find(name);
			// An ArgumentException is thrown here, so Run prints it and Shown treats the object as
			// not shown.
			if (go == null) throw new ArgumentException("no object " + name);
			return go;
		}

		/// <summary>Where the object appears on screen, through the camera that sees its layer.</summary>
		public static Vector2 Screen_Point(GameObject go)
		{
			Collider c = go.GetComponent<Collider>();
			// The collider's bounds centre is used when there is one, otherwise the pivot.
			Vector3 p = c != null ? c.bounds.center : go.transform.position;
			Camera best = null;
			foreach (Camera cam in Camera.allCameras)
			{
				// The enabled camera with the highest depth whose culling mask includes the
				// object's layer wins; UI-layer objects resolve through the UI camera, because
				// Level_Kit removes that layer from the main camera.
				if (cam.enabled && (cam.cullingMask & (1 << go.layer)) != 0 && (best == null || cam.depth > best.depth)) best = cam;
			}
			if (best == null) throw new ArgumentException("no camera sees " + go.name);
			Vector3 s = best.WorldToScreenPoint(p);
			return new Vector2(s.x, s.y);
		}

		public static void Touch(Vector2 pos)
		{
			// A tap is two frames: Began in one and Ended in the next.
			Finger(pos, TouchPhase.Began);
			Finger(pos, TouchPhase.Ended);
		}

		static void Finger(Vector2 pos, TouchPhase phase)
		{
			Input.Add_Touch(0, pos, phase);
			s_Finger_Pos = pos;
			// Every phase but Ended leaves the finger down, so Step keeps holding it.
			s_bFinger_Down = phase != TouchPhase.Ended;
			Frame();
		}

		public static void Key(KeyCode key)
		{
			Input.Press_Key(key);
			Frame();
		}

		public static void Send(string name, string method)
		{
			Print("send " + method + " -> " + name);
			// DontRequireReceiver means an object with no such method is not an error; only a
			// missing object is.
			Object_Named(name).SendMessage(method, SendMessageOptions.DontRequireReceiver);
		}

		// ---- showing -----------------------------------------------------------------------------

		/// <summary>Active, drawn, and on the screen of the camera that sees it.</summary>
		static bool Shown(cBMP_Text t)
		{
			Renderer r = t.GetComponent<Renderer>();
			// An object with no renderer counts as drawn; a disabled renderer or an inactive
			// object does not.
			if (!t.gameObject.activeInHierarchy || (r != null && !r.enabled)) return false;
			try
			{
				Vector2 p = Screen_Point(t.gameObject);
				// The edges count as on screen: x from 0 to Screen.width and y from 0 to
				// Screen.height, inclusive.
				return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
			}
			catch (ArgumentException)
			{
				return false;
			}
		}

		/// <summary>Every shown bitmap text with its object name: the screen's words.</summary>
		public static List<string> Texts()
		{
			List<string> list = new List<string>();
			foreach (cBMP_Text t in UnityEngine.Object.FindObjectsOfType<cBMP_Text>())
			{
				// Each entry reads as the object's name, a colon, then its text.
				if (Shown(t)) list.Add(t.name + ": " + t.Text);
			}
			return list;
		}

		/// <summary>The text an object shows, or null.</summary>
		public static string Text_Of(string name)
		{
			cBMP_Text t = Object_Named(name).GetComponent<cBMP_Text>();
			return t != null ? t.Text : null;
		}

		public static string Show(GameObject go)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(go.name).Append(go.activeInHierarchy ? " active" : " inactive");
			sb.Append(" pos ").Append(go.transform.position).Append(" rot ").Append(go.transform.rotation.eulerAngles);
			sb.Append(" layer ").Append(LayerMask.LayerToName(go.layer));
			sb.Append(" [");
			foreach (Component c in go.GetComponents<Component>()) sb.Append(c.GetType().Name).Append(' ');
			sb.Append(']');
			Renderer renderer = go.GetComponent<Renderer>();
			if (renderer != null && renderer.sharedMaterial != null)
			{
				// Material values that are engine objects are printed by their name; all other
				// values are printed as they are.
				foreach (KeyValuePair<string, object> v in renderer.sharedMaterial.Values)
				{
					UnityEngine.Object asset = v.Value as UnityEngine.Object;
					sb.Append(' ').Append(v.Key).Append('=').Append(asset != null ? asset.name : v.Value);
				}
			}
			cBMP_Text text = go.GetComponent<cBMP_Text>();
			if (text != null) sb.Append(" text \"").Append(text.Text).Append('"');
			Animation anim = go.GetComponent<Animation>();
			if (anim != null)
			{
				// Only enabled animation states are listed as playing.
				foreach (AnimationState s in anim) if (s.enabled) sb.Append(" playing ").Append(s.name);
			}
			AudioSource audio = go.GetComponent<AudioSource>();
			if (audio != null && audio.isPlaying && audio.clip != null) sb.Append(" sound ").Append(audio.clip.name);
			return sb.ToString();
		}

		static void Tree(Transform root)
		{
			// Without a root, every object that has no parent is printed as its own tree.
			if (root != null) { Tree(root, 0); return; }
			foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>()) if (go.transform.parent == null) Tree(go.transform, 0);
		}
		static void Tree(Transform t, int depth)
		{
			// Each level of depth adds two spaces of indent.
			Print(new string(' ', depth * 2) + t.name);
			foreach (Transform c in t) Tree(c, depth + 1);
		}
	}
}
