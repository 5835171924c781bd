// Stand-in for the Unity engine: the player loop. It keeps every object, calls the life-cycle
// messages, runs fixed steps and frames, destroys at the end of the frame and loads scenes through
// the registry that the host fills.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Component> s_Components = new List<Component>();
		static readonly HashSet<Component> s_Registered = new HashSet<Component>();
		static readonly HashSet<Component> s_Awoken = new HashSet<Component>();
		static readonly HashSet<Component> s_Started = new HashSet<Component>();
		static readonly List<Component> s_Pending_Awake = new List<Component>();
		static readonly List<KeyValuePair<Object, float>> s_Destroy_Queue = new List<KeyValuePair<Object, float>>();
		static int s_Build_Depth;
		static float s_Fixed_Accumulator;
		static string s_Pending_Level;

		/// <summary>Scene builders by scene name, in build order (the index is Application.loadedLevel).</summary>
		public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
		/// <summary>Every exception a script threw; the loop logs it and goes on, as Unity does.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static IEnumerable<GameObject> All_Objects() { return s_Objects.ToArray(); }

		internal static void Register(GameObject go) { s_Objects.Add(go); }

		// ---- Awake -------------------------------------------------------------------------------

		/// <summary>While building (a scene or a copy) Awake waits until every inspector value is set.</summary>
		public static void Begin_Build() { s_Build_Depth++; }
		public static void End_Build()
		{
			if (--s_Build_Depth > 0) return;
			while (s_Pending_Awake.Count > 0)
			{
				Component[] pending = s_Pending_Awake.ToArray();
				s_Pending_Awake.Clear();
				foreach (Component c in pending) Try_Awake(c);
			}
		}

		internal static void Component_Added(Component c)
		{
			if (s_Registered.Add(c)) s_Components.Add(c);
			if (s_Build_Depth > 0) s_Pending_Awake.Add(c);
			else Try_Awake(c);
		}

		internal static void Wake_Hierarchy(GameObject go)
		{
			foreach (Component c in go.GetComponentsInChildren<Component>()) Component_Added(c);
		}

		/// <summary>Makes a template object: inactive, and Instantiate makes active copies of it.</summary>
		public static GameObject Make_Prefab(GameObject go)
		{
			go.m_bActive = false;
			go.m_bIs_Prefab = true;
			return go;
		}

		static void Try_Awake(Component c)
		{
			if (s_Registered.Add(c)) s_Components.Add(c);
			if (c.m_bDestroyed || s_Awoken.Contains(c) || !c.gameObject.activeInHierarchy) return;
			s_Awoken.Add(c);
			// No OnEnable follows Awake here. Unity calls OnEnable right after Awake for an
			// enabled script. This loop sends neither OnEnable nor OnDisable.
			if (c is MonoBehaviour) Call(c, "Awake", null);
		}

		// ---- messages ----------------------------------------------------------------------------

		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

		static MethodInfo Find_Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (s_Methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
				}
			}
			s_Methods[key] = m;
			return m;
		}

		/// <summary>Calls the named method (private or inherited too); false when the component has none.</summary>
		public static bool Call(Component c, string name, object arg)
		{
			MethodInfo m = Find_Method(c.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { arg != null ? arg : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Exceptions.Add(e.InnerException);
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		// ---- destroying --------------------------------------------------------------------------

		internal static void Queue_Destroy(Object obj, float delay) { s_Destroy_Queue.Add(new KeyValuePair<Object, float>(obj, delay)); }

		internal static void Destroy_Now(Object obj)
		{
			if (obj.m_bDestroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_Children.ToArray()) Destroy_Now(child.gameObject);
				// As the engine does: every script's OnDestroy first, while the object still holds all its components.
				foreach (Component c in go.m_Components.ToArray()) Call_OnDestroy(c);
				foreach (Component c in go.m_Components.ToArray()) if (!(c is Transform)) Remove_Component(c);
				if (go.transform.parent != null) go.transform.parent.m_Children.Remove(go.transform);
				go.transform.m_bDestroyed = true;
				go.m_bDestroyed = true;
				s_Objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			// Destroying a Transform destroys its whole object here. Unity refuses to destroy a
			// Transform component and logs an error.
			if (comp is Transform) { Destroy_Now(comp.gameObject); return; }
			if (comp != null) { Destroy_Component(comp); return; }
			obj.m_bDestroyed = true;
		}

		static void Destroy_Component(Component c)
		{
			if (c.m_bDestroyed) return;
			Call_OnDestroy(c);
			Remove_Component(c);
		}

		static void Call_OnDestroy(Component c)
		{
			// OnDestroy is not preceded by OnDisable here, unlike Unity, which disables an enabled
			// script before destroying it.
			if (c is MonoBehaviour && s_Awoken.Contains(c)) Call(c, "OnDestroy", null);
		}

		static void Remove_Component(Component c)
		{
			if (c.m_bDestroyed) return;
			c.m_bDestroyed = true;
			c.gameObject.m_Components.Remove(c);
			if (s_Registered.Remove(c)) s_Components.Remove(c);
			s_Awoken.Remove(c);
			s_Started.Remove(c);
		}

		static void Run_Destroy_Queue(float dt)
		{
			List<KeyValuePair<Object, float>> later = new List<KeyValuePair<Object, float>>();
			List<Object> now = new List<Object>();
			foreach (KeyValuePair<Object, float> pair in s_Destroy_Queue)
			{
				float left = pair.Value - dt;
				if (pair.Value <= 0) now.Add(pair.Key);
				else later.Add(new KeyValuePair<Object, float>(pair.Key, left <= 0 ? 0 : left));
			}
			s_Destroy_Queue.Clear();
			s_Destroy_Queue.AddRange(later);
			foreach (Object o in now) Destroy_Now(o);
		}

		// ---- frames ------------------------------------------------------------------------------

		static bool Runs(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			return m != null && !m.m_bDestroyed && m.enabled && s_Awoken.Contains(m) && m.gameObject.activeInHierarchy;
		}

		static void Run_Starts()
		{
			foreach (Component c in s_Components.ToArray())
			{
				if (!Runs(c) || s_Started.Contains(c)) continue;
				s_Started.Add(c);
				Call(c, "Start", null);
			}
		}

		static void Send_All(string message)
		{
			foreach (Component c in s_Components.ToArray())
			{
				if (Runs(c) && s_Started.Contains(c)) Call(c, message, null);
			}
		}

		/// <summary>Runs one frame of dt seconds (unscaled): fixed steps, Update, animations, OnGUI, destroys, scene load.</summary>
		public static void Step(float dt)
		{
			Time.m_fDelta = dt * Time.timeScale;
			Run_Starts();

			s_Fixed_Accumulator += Time.m_fDelta;
			// This runs as many fixed steps as the accumulated time needs, with no upper limit.
			// Unity limits this catch-up with Time.maximumDeltaTime.
			while (Time.timeScale > 0 && s_Fixed_Accumulator >= Time.fixedDeltaTime - 1e-5f)
			{
				s_Fixed_Accumulator -= Time.fixedDeltaTime;
				Time.m_bIn_Fixed = true;
				Time.m_fFixed_Time += Time.fixedDeltaTime;
				Send_All("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				Time.m_bIn_Fixed = false;
			}

			Time.m_fTime += Time.m_fDelta;
			Run_Starts();
			Send_All("Update");
			foreach (Component c in s_Components.ToArray())
			{
				if (!c.m_bDestroyed && c.gameObject.activeInHierarchy) c.Tick(Time.m_fDelta);
			}
			Send_All("LateUpdate");
			GUI.Begin_Frame();
			// OnGUI is called once per frame here. Unity calls it once per GUI event, such as
			// layout, repaint and input.
			Send_All("OnGUI");
			GUI.End_Frame();
			Input.End_Frame();
			Run_Destroy_Queue(Time.m_fDelta);
			Load_Pending_Level();
		}

		// ---- scenes ------------------------------------------------------------------------------

		internal static void Request_Level(string name) { s_Pending_Level = name; }

		/// <summary>Loads the requested scene now: destroys every root not kept, builds the scene, sends OnLevelWasLoaded.</summary>
		public static void Load_Pending_Level()
		{
			if (s_Pending_Level == null) return;
			string name = s_Pending_Level;
			s_Pending_Level = null;
			int index = Scenes.FindIndex(p => p.Key == name);
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.transform.parent == null && !go.m_bKeep_On_Load) Destroy_Now(go);
			}
			s_Destroy_Queue.RemoveAll(p => p.Key.m_bDestroyed);
			Application.m_Loaded_Level_Name = name;
			Application.m_iLoaded_Level = index;
			// An unknown scene name still destroys every root object and leaves an empty scene
			// with index -1. Unity logs an error for a scene missing from the build and keeps the
			// current one.
			bool built = index >= 0 && Scenes[index].Value != null;
			Debug.Log("Loaded scene " + name + (built ? "" : " (no builder: empty)"));
			Begin_Build();
			try
			{
				if (built) Scenes[index].Value();
			}
			finally
			{
				End_Build();
			}
			foreach (Component c in s_Components.ToArray())
			{
				if (c is MonoBehaviour && s_Awoken.Contains(c) && !c.m_bDestroyed) Call(c, "OnLevelWasLoaded", index);
			}
		}

		/// <summary>Forgets every object and resets time and input: a fresh engine for the next run.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray()) if (go.transform.parent == null) Destroy_Now(go);
			s_Objects.Clear();
			s_Components.Clear();
			s_Registered.Clear();
			s_Awoken.Clear();
			s_Started.Clear();
			s_Pending_Awake.Clear();
			s_Destroy_Queue.Clear();
			s_Build_Depth = 0;
			s_Fixed_Accumulator = 0;
			s_Pending_Level = null;
			Exceptions.Clear();
			Time.Reset();
			Input.Reset();
			Physics.Reset();
		}

		internal static Type Find_Type(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (Type t in a.GetTypes()) if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}
	}
}
