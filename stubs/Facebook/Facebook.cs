// Stand-in for the Facebook SDK for Unity: a sign-in service, not rebuilt. Only what the game's
// loader calls: the compiled loader hands its platform object to FB when it starts, and the
// component factory keeps the SDK's components on one object.
using UnityEngine;
using Facebook;

public sealed class FB
{
	/// <summary>The platform implementation the loader handed over; null until then.</summary>
	public static IFacebook FacebookImpl;

	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }

		void Start()
		{
			FB.FacebookImpl = fb;
		}
	}
}

namespace Facebook
{
	public interface IFacebook { }

	/// <summary>The iOS implementation: a component; nothing signs in.</summary>
	public class IOSFacebook : MonoBehaviour, IFacebook { }

	public static class FBComponentFactory
	{
		static GameObject s_Object;

		/// <summary>The component of type T on the SDK's object (kept across scenes), added on first use.</summary>
		public static T GetComponent<T>() where T : MonoBehaviour
		{
			if (s_Object == null)
			{
				s_Object = new GameObject("UnityFacebookSDKPlugin");
				Object.DontDestroyOnLoad(s_Object);
			}
			T c = s_Object.GetComponent<T>();
			return c != null ? c : s_Object.AddComponent<T>();
		}
	}
}
