// Stand-in for FractalNoise of Unity's procedural samples: two-dimensional gradient (Perlin-like)
// noise, summed over octaves as a hybrid multifractal.
using System;

public class FractalNoise
{
	readonly float m_fLacunarity;
	readonly float m_fOctaves;
	readonly float[] m_Exponents;
	readonly int[] m_Perm = new int[512];
	readonly float[] m_GradX = new float[256];
	readonly float[] m_GradY = new float[256];

	/// <summary>h: how fast the octaves fade; lacunarity: frequency step per octave; octaves may be fractional.</summary>
	public FractalNoise(float h, float lacunarity, float octaves)
	{
		m_fLacunarity = lacunarity;
		m_fOctaves = octaves;
		m_Exponents = new float[(int)octaves + 1];
		for (int i = 0; i < m_Exponents.Length; i++) m_Exponents[i] = (float)Math.Pow(lacunarity, -i * h);

		// A fixed lattice: unit gradients around the circle, shuffled by a seeded permutation.
		System.Random r = new System.Random(1);
		for (int i = 0; i < 256; i++)
		{
			m_Perm[i] = i;
			double a = 2 * Math.PI * i / 256;
			m_GradX[i] = (float)Math.Cos(a);
			m_GradY[i] = (float)Math.Sin(a);
		}
		for (int i = 255; i > 0; i--)
		{
			int j = r.Next(i + 1);
			int t = m_Perm[i]; m_Perm[i] = m_Perm[j]; m_Perm[j] = t;
		}
		for (int i = 0; i < 256; i++) m_Perm[256 + i] = m_Perm[i];
	}

	float Corner(int ix, int iy, float dx, float dy)
	{
		int g = m_Perm[m_Perm[ix & 255] + (iy & 255)];
		return m_GradX[g] * dx + m_GradY[g] * dy;
	}

	static float Fade(float t) { return t * t * t * (t * (t * 6 - 15) + 10); }
	static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

	/// <summary>Gradient noise: 0 on the lattice points, smooth between them, within about ±0.71.</summary>
	float Noise(float x, float y)
	{
		int ix = (int)Math.Floor(x), iy = (int)Math.Floor(y);
		float fx = x - ix, fy = y - iy;
		float u = Fade(fx), v = Fade(fy);
		float bottom = Lerp(Corner(ix, iy, fx, fy), Corner(ix + 1, iy, fx - 1, fy), u);
		float top = Lerp(Corner(ix, iy + 1, fx, fy - 1), Corner(ix + 1, iy + 1, fx - 1, fy - 1), u);
		return Lerp(bottom, top, v);
	}

	/// <summary>
	/// Each octave's noise, raised by offset and faded by its exponent, is added in proportion to
	/// the product of the octaves before it (capped at 1), so rough parts get rougher while smooth
	/// parts stay smooth; a fractional octave count adds that share of one more octave.
	/// </summary>
	public float HybridMultifractal(float x, float y, float offset)
	{
		float result = (Noise(x, y) + offset) * m_Exponents[0];
		float weight = result;
		x *= m_fLacunarity;
		y *= m_fLacunarity;
		int i = 1;
		for (; i < (int)m_fOctaves; i++)
		{
			if (weight > 1) weight = 1;
			float signal = (Noise(x, y) + offset) * m_Exponents[i];
			result += weight * signal;
			weight *= signal;
			x *= m_fLacunarity;
			y *= m_fLacunarity;
		}
		float rest = m_fOctaves - (int)m_fOctaves;
		if (rest > 0) result += rest * Noise(x, y) * m_Exponents[i];
		return result;
	}
}
