// Stand-in for the Unity engine: Time, advanced by the player loop.
namespace UnityEngine
{
	public static class Time
	{
		internal static float m_fDelta, m_fTime, m_fFixed_Time;
		internal static bool m_bIn_Fixed;
		static float s_fTime_Scale = 1;

		public static float deltaTime { get { return m_bIn_Fixed ? fixedDeltaTime : m_fDelta; } }
		public static float fixedDeltaTime = 0.02f;
		public static float time { get { return m_bIn_Fixed ? m_fFixed_Time : m_fTime; } }
		public static float timeScale { get { return s_fTime_Scale; } set { s_fTime_Scale = value < 0 ? 0 : value; } }

		internal static void Reset()
		{
			m_fDelta = m_fTime = m_fFixed_Time = 0;
			m_bIn_Fixed = false;
			s_fTime_Scale = 1;
			fixedDeltaTime = 0.02f;
		}
	}
}
