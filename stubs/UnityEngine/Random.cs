// Stand-in for the Unity engine: Random, the shared random number source, only the members the game's scripts call.
using System;

namespace UnityEngine
{
	public sealed class Random
	{
		static int s_Seed = Environment.TickCount;
		static System.Random s_Rng = new System.Random(s_Seed);

		// Setting the seed restarts the shared sequence, so runs can be repeated.
		public static int seed { get { return s_Seed; } set { s_Seed = value; s_Rng = new System.Random(value); } }

		// 0..1, both ends included.
		public static float value { get { return (float)(s_Rng.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)); } }

		// min included, max included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// min included, max excluded; min when they are equal; like Unity, a value in (max, min] when min > max.
		public static int Range(int min, int max)
		{
			if (min < max) return (int)(min + (long)(s_Rng.NextDouble() * ((long)max - min)));
			if (min > max) return (int)(min - (long)(s_Rng.NextDouble() * ((long)min - max)));
			return min;
		}
	}
}
