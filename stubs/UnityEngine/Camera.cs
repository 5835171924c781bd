// Stand-in for the Unity engine: Camera projection (orthographic and perspective) and LayerMask.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public float depth;
		public int cullingMask = -1;

		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>(); } }

		/// <summary>
		/// aspect always follows the screen size here and cannot be set, while in Unity a script
		/// can assign it.
		/// </summary>
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>Half the view's height at distance z in front of the camera.</summary>
		float Half_Height(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1, 1, -1)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = Half_Height(local.z);
			if (h == 0) h = 1e-6f;
			float x = (local.x / (h * aspect) + 1) * 0.5f * Screen.width;
			float y = (local.y / h + 1) * 0.5f * Screen.height;
			return new Vector3(x, y, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = Half_Height(position.z);
			Vector3 local = new Vector3((position.x / Screen.width * 2 - 1) * h * aspect, (position.y / Screen.height * 2 - 1) * h, position.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : origin - transform.position;
			return new Ray(origin, dir);
		}
	}

	public struct LayerMask
	{
		/// <summary>The project's layer names (Unity's built-in ones; the host names the user layers 8..31).</summary>
		public static readonly string[] Layer_Names = new string[32];
		static LayerMask()
		{
			Layer_Names[0] = "Default";
			Layer_Names[1] = "TransparentFX";
			Layer_Names[2] = "Ignore Raycast";
			Layer_Names[4] = "Water";
			Layer_Names[5] = "UI";
		}

		int m_iMask;
		public static implicit operator int(LayerMask mask) { return mask.m_iMask; }
		public static implicit operator LayerMask(int mask) { LayerMask m = new LayerMask(); m.m_iMask = mask; return m; }

		public static int NameToLayer(string layerName) { return System.Array.IndexOf(Layer_Names, layerName); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 && Layer_Names[layer] != null ? Layer_Names[layer] : ""; }
	}
}
