using UnityEngine;
using System;

/// <summary>
/// Smoothly wandering random values drawn from one shared Perlin noise.
/// </summary>
[Serializable]
public class SmoothRandom
{
	private static Perlin noise = new Perlin();
	
	/// <summary>
	/// Each part moves smoothly with Time.time * speed and stays within -1 and 1; the parts read
	/// the noise along three rows apart, off its whole-number points, so they differ.
	/// </summary>
	public static Vector3 GetVector3(float speed)
	{
		var t = Time.time * speed;
		return new Vector3(Part(t, 0.3f), Part(t, 3.6f), Part(t, 7.2f));
	}
	
	private static float Part(float t, float row)
	{
		return Math.Clamp(noise.Noise(t + row, row, row), - 1f, 1f);
	}
}
