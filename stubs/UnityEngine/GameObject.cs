// Stand-in for the Unity engine: GameObject, its components, active flags, messages and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_bActive = true;
		internal bool m_bIs_Prefab;
		internal bool m_bKeep_On_Load;
		Transform m_Transform;

		public int layer;
		/// <summary>
		/// Any string is taken as a tag here, while Unity throws when a tag that is not defined is
		/// assigned.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.Attach(this);
			m_Components.Add(m_Transform);
			PlayerLoop.Register(this);
		}

		public Transform transform { get { return m_Transform; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!m_bActive || m_bDestroyed) return false;
				Transform p = m_Transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}
		public void SetActive(bool value)
		{
			// Deactivating only clears the flag and calls nothing, where Unity sends OnDisable to
			// the object's enabled scripts.
			m_bActive = value;
			if (value) PlayerLoop.Wake_Hierarchy(this);
		}

		// ---- components --------------------------------------------------------------------------

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return Add_Component(type, true); }
		public Component AddComponent(string className) { return AddComponent(PlayerLoop.Find_Type(className)); }

		internal Component Add_Component(Type type, bool wake)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			m_Components.Add(c);
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(r.m_Type0) == null) Add_Component(r.m_Type0, wake);
			}
			if (wake) PlayerLoop.Component_Added(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (!c.m_bDestroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components) if (!c.m_bDestroyed && c is T) list.Add((T)(object)c);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components) if (!c.m_bDestroyed && c is T) list.Add((T)(object)c);
			foreach (Transform child in go.transform.m_Children) Collect(child.gameObject, list, includeInactive);
		}

		// ---- Unity 4 shortcuts -------------------------------------------------------------------

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		// ---- messages ----------------------------------------------------------------------------

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		/// <summary>Told of every message a script sends, for the host to print.</summary>
		public static Action<GameObject, string> Message_Sent;

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (Message_Sent != null) Message_Sent(this, methodName);
			Send_Event(methodName, value, options);
		}

		/// <summary>A message from the engine itself (an animation event).</summary>
		internal void Send_Event(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_bDestroyed) received |= PlayerLoop.Call(c, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
		}

		// ---- Find --------------------------------------------------------------------------------

		/// <summary>By name, or by path ("a/b", "/root/child"); only active objects are found.</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				bool from_root = name.StartsWith("/");
				string[] parts = name.TrimStart('/').Split('/');
				foreach (GameObject go in PlayerLoop.All_Objects())
				{
					if (go.name != parts[0] || !go.activeInHierarchy) continue;
					if (from_root && go.transform.parent != null) continue;
					Transform t = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in PlayerLoop.All_Objects())
			{
				if (go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}
	}
}
