// Stand-in for the Unity engine: UnityEngine.Object, with Unity-style null, Instantiate, Destroy and the object finders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_Next_Id;
		int m_Id = ++s_Next_Id;
		internal bool m_bDestroyed;
		string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public int GetInstanceID() { return m_Id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool Is_Null(Object o) { return ReferenceEquals(o, null) || o.m_bDestroyed; }
		public static implicit operator bool(Object o) { return !Is_Null(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = Is_Null(a), bn = Is_Null(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return m_Id; }

		// ---- Instantiate -------------------------------------------------------------------------

		public static Object Instantiate(Object original) { return Copy(original, false, Vector3.zero, Quaternion.identity); }

		/// <summary>The copy is placed before its Awake runs, as in Unity.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Copy(original, true, position, rotation); }

		static Object Copy(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original is GameObject || original is Component)
			{
				Dictionary<Object, Object> map = new Dictionary<Object, Object>();
				GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
				GameObject root = Clone_Hierarchy(source, map, placed, position, rotation);
				return original is GameObject ? root : map[original];
			}
			// A null original reaches MemberwiseClone here and throws NullReferenceException,
			// while Unity throws ArgumentException for a null original.
			Object copy = (Object)original.MemberwiseClone();
			copy.m_Id = ++s_Next_Id;
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		static GameObject Clone_Hierarchy(GameObject source, Dictionary<Object, Object> map, bool placed, Vector3 position, Quaternion rotation)
		{
			PlayerLoop.Begin_Build();
			GameObject root = Clone_Objects(source.transform, map);
			root.name = source.name + "(Clone)";
			root.m_bActive = source.m_bActive || source.m_bIs_Prefab;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component) ((Component)pair.Key).Copy_Into((Component)pair.Value, map);
			}
			if (placed)
			{
				root.transform.position = position;
				root.transform.rotation = rotation;
			}
			PlayerLoop.Wake_Hierarchy(root);
			PlayerLoop.End_Build();
			return root;
		}

		static GameObject Clone_Objects(Transform source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.gameObject.name);
			GameObject src = source.gameObject;
			go.layer = src.layer;
			go.tag = src.tag;
			go.m_bActive = src.m_bActive;
			map[src] = go;
			map[source] = go.transform;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				map[c] = go.Add_Component(c.GetType(), false);
			}
			foreach (Transform child in source.m_Children)
			{
				GameObject child_copy = Clone_Objects(child, map);
				child_copy.transform.Set_Parent(go.transform, false);
			}
			return go;
		}

		/// <summary>
		/// Copies one serialized value: references into the copied hierarchy point at their copies,
		/// arrays and lists are copied, [Serializable] plain classes are copied field by field.
		/// </summary>
		internal static object Copy_Value(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			if (value is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)value, out mapped) ? mapped : value;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string) return value;
			if (t.IsArray)
			{
				Array a = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Copy_Value(a.GetValue(i), map), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)value) list.Add(Copy_Value(o, map));
				return list;
			}
			if (t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = t.IsValueType ? value : Activator.CreateInstance(t, true);
				foreach (FieldInfo f in Serialized_Fields(t)) f.SetValue(copy, Copy_Value(f.GetValue(value), map));
				return copy;
			}
			// Any other object, such as a Dictionary or a class without [Serializable], is shared
			// between the original and the copy. Unity does not serialize such fields, so in Unity
			// the clone keeps the value the field starts with.
			return value;
		}

		static readonly Dictionary<Type, List<FieldInfo>> s_Field_Cache = new Dictionary<Type, List<FieldInfo>>();

		/// <summary>The fields Unity serializes: public or [SerializeField], not static, not [NonSerialized].</summary>
		internal static List<FieldInfo> Serialized_Fields(Type type)
		{
			List<FieldInfo> list;
			if (s_Field_Cache.TryGetValue(type, out list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
					if (engine ? (t == typeof(Object) || t == typeof(Component)) : !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					list.Add(f);
				}
			}
			s_Field_Cache[type] = list;
			return list;
		}

		// ---- Destroy -----------------------------------------------------------------------------

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t)
		{
			if (Is_Null(obj)) return;
			PlayerLoop.Queue_Destroy(obj, t);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null) go.transform.root.gameObject.m_bKeep_On_Load = true;
		}

		// ---- Finders -----------------------------------------------------------------------------

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in PlayerLoop.All_Objects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_Components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}
}
