/*
 * Produces slowly drifting pseudo-random values by sampling one lazily created FractalNoise along
 * Time.time, so results change continuously rather than jumping between frames.
 */
using UnityEngine;

public class SmoothRandom
{
	private static FractalNoise s_Noise;

	public static Vector3 GetVector3( float speed )
	{
		float t = Time.time * 0.01f * speed;
		// Each axis samples the same time with a different second argument, so the three
		// components vary independently.
		return new Vector3( Get().HybridMultifractal( t, 15.73f, .58f ),
			                     Get().HybridMultifractal( t, 63.94f, .58f ),
								 Get().HybridMultifractal( t, 0.2f, .58f ) );
	}
    /// <summary>
    /// 讓高速移動, 且需要平滑處理的東西
    /// </summary>
    /// <param name="speed">速度</param>

	public static float Get( float speed )
	{
		float t = Time.time * 0.01f * speed;
		
		return Get().HybridMultifractal( t * 0.01f, 15.7f, .65f );
	}

	private static FractalNoise Get()
	{
		if( s_Noise == null )
			s_Noise = new FractalNoise( 1.27f, 2.04f, 8.36f );

		return s_Noise;
	}
}
