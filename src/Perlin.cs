using UnityEngine;
using System;

/// <summary>
/// Gradient noise in three dimensions: smooth, about -1 to 1, and 0 on whole-number points. Each
/// Perlin shuffles its own table once, so one Perlin always gives the same noise for a point.
/// </summary>
[Serializable]
public class Perlin
{
	private int[] table = new int[512];
	
	public Perlin()
	{
		for (var i = 0; i < 256; i++)
		{
			table[i] = i;
		}
		for (var i = 255; i > 0; i--)
		{
			var k = UnityEngine.Random.Range(0, i + 1);
			var swap = table[i];
			table[i] = table[k];
			table[k] = swap;
		}
		for (var i = 0; i < 256; i++)
		{
			table[256 + i] = table[i];
		}
	}
	
	public virtual float Noise(float x, float y, float z)
	{
		var X = (int)Math.Floor(x) & 255;
		var Y = (int)Math.Floor(y) & 255;
		var Z = (int)Math.Floor(z) & 255;
		x -= (float)Math.Floor(x);
		y -= (float)Math.Floor(y);
		z -= (float)Math.Floor(z);
		var u = Fade(x);
		var v = Fade(y);
		var w = Fade(z);
		var a = table[X] + Y;
		var b = table[X + 1] + Y;
		var aa = table[a] + Z;
		var ab = table[a + 1] + Z;
		var ba = table[b] + Z;
		var bb = table[b + 1] + Z;
		return Mathf.Lerp(
			Mathf.Lerp(Mathf.Lerp(Gradient(table[aa], x, y, z), Gradient(table[ba], x - 1, y, z), u),
				Mathf.Lerp(Gradient(table[ab], x, y - 1, z), Gradient(table[bb], x - 1, y - 1, z), u), v),
			Mathf.Lerp(Mathf.Lerp(Gradient(table[aa + 1], x, y, z - 1), Gradient(table[ba + 1], x - 1, y, z - 1), u),
				Mathf.Lerp(Gradient(table[ab + 1], x, y - 1, z - 1), Gradient(table[bb + 1], x - 1, y - 1, z - 1), u), v), w);
	}
	
	private static float Fade(float t)
	{
		return t * t * t * (t * (t * 6 - 15) + 10);
	}
	
	// The low four bits of the hash pick one of twelve edge directions of a cube.
	private static float Gradient(int hash, float x, float y, float z)
	{
		var h = hash & 15;
		var u = h < 8 ? x : y;
		var v = h < 4 ? y : (h == 12 || h == 14 ? x : z);
		return ((h & 1) == 0 ? u : - u) + ((h & 2) == 0 ? v : - v);
	}
}
