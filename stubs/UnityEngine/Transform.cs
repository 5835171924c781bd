// Stand-in for the Unity engine: Transform, the object's place in the hierarchy and in the world.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> m_Children = new List<Transform>();
		Transform m_Parent;
		Vector3 m_Local_Position = Vector3.zero;
		Quaternion m_Local_Rotation = Quaternion.identity;
		Vector3 m_Local_Scale = Vector3.one;

		internal override void Copy_Into(Component copy, Dictionary<Object, Object> map)
		{
			Transform t = (Transform)copy;
			t.m_Local_Position = m_Local_Position;
			t.m_Local_Rotation = m_Local_Rotation;
			t.m_Local_Scale = m_Local_Scale;
		}

		// ---- hierarchy ---------------------------------------------------------------------------

		public Transform parent
		{
			get { return m_Parent; }
			set { Set_Parent(value, true); }
		}

		internal void Set_Parent(Transform p, bool keep_world)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if (p != null) p.m_Children.Add(this);
			if (keep_world)
			{
				rotation = rot;
				position = pos;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				m_Local_Scale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (p != null && p.gameObject.activeInHierarchy) PlayerLoop.Wake_Hierarchy(gameObject);
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }

		/// <summary>A child by name or by path "a/b".</summary>
		public Transform Find(string path)
		{
			if (path == "") return this;
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.m_Children) if (c.name == part && !c.m_bDestroyed) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		// ---- local and world values --------------------------------------------------------------

		public Vector3 localPosition { get { return m_Local_Position; } set { m_Local_Position = value; } }
		public Quaternion localRotation { get { return m_Local_Rotation; } set { m_Local_Rotation = Normalized(value); } }
		public Vector3 localScale { get { return m_Local_Scale; } set { m_Local_Scale = value; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(m_Local_Position, m_Local_Rotation, m_Local_Scale);
				return m_Parent == null ? m : m_Parent.localToWorldMatrix * m;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_Local_Position : m_Parent.localToWorldMatrix.MultiplyPoint3x4(m_Local_Position); }
			set { m_Local_Position = m_Parent == null ? value : m_Parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_Local_Rotation : m_Parent.rotation * m_Local_Rotation; }
			set { m_Local_Rotation = Normalized(m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value); }
		}
		/// <summary>As Unity does, a rotation is kept at unit length; a zero one becomes the identity.</summary>
		static Quaternion Normalized(Quaternion q)
		{
			float m = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return m < 1e-6f ? Quaternion.identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = m_Local_Scale;
				// Scales are multiplied axis by axis with rotations ignored, so under a rotated
				// parent with uneven scale this can differ from Unity's lossyScale.
				for (Transform p = m_Parent; p != null; p = p.m_Parent) s = Vector3.Scale(s, p.m_Local_Scale);
				return s;
			}
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		// ---- moving ------------------------------------------------------------------------------

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}

		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self) m_Local_Rotation = m_Local_Rotation * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, worldUp);
		}
	}
}
