// Stand-in for the Unity engine: rendering is not rebuilt. Renderers, materials, meshes, textures,
// lines, particles and cloth keep the values the scripts give them and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Unlike Unity, which returns null for a shader it cannot find, this stub always returns a
		/// new shader carrying the given name.
		/// </summary>
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string name, string text) { this.name = name; this.text = text; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			foreach (KeyValuePair<string, object> p in source.m_Values) m_Values[p.Key] = p.Value;
		}

		/// <summary>Every value set on this material, by property name: what the host shows of it.</summary>
		public IEnumerable<KeyValuePair<string, object>> Values { get { return m_Values; } }

		T Get<T>(string property) { object v; return m_Values.TryGetValue(property, out v) ? (T)v : default(T); }

		public Color color { get { return HasProperty("_Color") ? GetColor("_Color") : Color.white; } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public bool HasProperty(string property) { return m_Values.ContainsKey(property); }
		public void SetColor(string property, Color c) { m_Values[property] = c; }
		public Color GetColor(string property) { return Get<Color>(property); }
		public void SetFloat(string property, float f) { m_Values[property] = f; }
		public float GetFloat(string property) { return Get<float>(property); }
		public void SetVector(string property, Vector4 v) { m_Values[property] = v; }
		public void SetTexture(string property, Texture t) { m_Values[property] = t; }
		public Texture GetTexture(string property) { return Get<Texture>(property); }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; colors = new Color[0]; }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// This stub hands back the shared mesh itself, where Unity's mesh getter first gives the
		/// filter its own copy.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;
		public Material[] sharedMaterials = new Material[0];
		bool m_bInstanced;

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}
		/// <summary>As in Unity, the first use makes this renderer's own copies of its materials.</summary>
		public Material[] materials
		{
			get
			{
				if (!m_bInstanced)
				{
					m_bInstanced = true;
					for (int i = 0; i < sharedMaterials.Length; i++) if (sharedMaterials[i] != null) sharedMaterials[i] = new Material(sharedMaterials[i]);
				}
				return sharedMaterials;
			}
			set { sharedMaterials = value; m_bInstanced = true; }
		}
		public Material material
		{
			get { Material[] m = materials; if (m.Length == 0) { sharedMaterials = new Material[] { new Material((Shader)null) }; m = sharedMaterials; } return m[0]; }
			set { sharedMaterial = value; m_bInstanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		internal Vector3[] m_Positions = new Vector3[2];
		public float Start_Width;
		public void SetVertexCount(int count) { System.Array.Resize(ref m_Positions, count); }
		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
		public Vector3 GetPosition(int index) { return m_Positions[index]; }
		/// <summary>
		/// The end width is dropped here, while Unity keeps the start and end widths apart.
		/// </summary>
		public void SetWidth(float start, float end) { Start_Width = start; }
	}

	public class ParticleSystem : Component
	{
		public float playbackSpeed = 1;
		public float duration = 1;
		public bool loop = true;
		public bool playOnAwake = true;
		public float startSize = 1;
		public float startSpeed = 5;
		public float startLifetime = 5;
		public float time { get { return m_fTime; } }
		bool m_bPlaying, m_bStarted;
		float m_fTime;

		public bool isPlaying { get { return m_bPlaying; } }
		public bool isStopped { get { return !m_bPlaying; } }
		public void Play() { m_bPlaying = true; m_bStarted = true; m_fTime = 0; }
		public void Stop() { m_bPlaying = false; m_bStarted = true; }
		/// <summary>
		/// The empty body emits nothing, unlike Unity, which emits count particles at once.
		/// </summary>
		public void Emit(int count) { }

		internal override void Tick(float dt)
		{
			if (!m_bStarted) { m_bStarted = true; if (playOnAwake) Play(); }
			if (!m_bPlaying) return;
			m_fTime += dt * playbackSpeed;
			if (!loop && m_fTime >= duration) m_bPlaying = false;
		}
	}

	public class Cloth : Component
	{
		public bool enabled = true;
	}

	public class Joint : Component { }
	public class FixedJoint : Joint { }
	public class HingeJoint : Joint { }

	public class MaterialPropertyBlock
	{
		readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
		public void AddColor(string name, Color value) { m_Values[name] = value; }
		public void AddVector(string name, Vector4 value) { m_Values[name] = value; }
		public void Clear() { m_Values.Clear(); }
	}

	public static class Graphics
	{
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera, int submeshIndex, MaterialPropertyBlock properties) { }
	}
}
