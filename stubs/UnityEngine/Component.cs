// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject m_GameObject;

		internal void Attach(GameObject go) { m_GameObject = go; }

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		/// <summary>
		/// tag can only be read here; in Unity a component can also set its GameObject's tag.
		/// </summary>
		public string tag { get { return m_GameObject.tag; } }

		public Rigidbody rigidbody { get { return m_GameObject.rigidbody; } }
		public Collider collider { get { return m_GameObject.collider; } }
		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Animation animation { get { return m_GameObject.animation; } }
		public AudioSource audio { get { return m_GameObject.audio; } }
		public Camera camera { get { return m_GameObject.camera; } }
		public ParticleSystem particleSystem { get { return m_GameObject.particleSystem; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }

		/// <summary>Called once a frame by the player loop for the engine parts that run by themselves.</summary>
		internal virtual void Tick(float dt) { }

		/// <summary>Instantiate: copies the serialized fields into the copy of this component.</summary>
		internal virtual void Copy_Into(Component copy, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Serialized_Fields(GetType())) f.SetValue(copy, Copy_Value(f.GetValue(this), map));
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour { }
}
