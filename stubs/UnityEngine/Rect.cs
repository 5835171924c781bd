// Stand-in for the Unity engine: Rect, a 2D rectangle from its x/y corner and size, only the members the game's scripts call.

namespace UnityEngine
{
	/// <summary>Where an OnGUI control would be drawn: nothing is drawn, so nothing reads it.</summary>
	public struct Rect
	{
		public Rect(float x, float y, float width, float height) { }
	}
}
