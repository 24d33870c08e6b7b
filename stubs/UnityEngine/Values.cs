// A stand-in for the Unity engine: the value types and maths that the game's scripts call.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, this Vector3 defines no == operator. Comparing two of them therefore goes
	/// through the default field-by-field Equals, which is exact, while Unity's == treats vectors
	/// that are nearly equal as equal.
	/// </summary>
	[Serializable]
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;
		
		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		
		public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;
		
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 way = target - current;
			float length = way.magnitude;
			return length <= maxDistanceDelta ? target : current + way * (maxDistanceDelta / length);
		}
		
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}
	
	[Serializable]
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;
		
		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
		
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		
		/// <summary>
		/// Degrees about z, then x, then y, as the engine turns.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z) => Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
		
		private static Quaternion Axis(float degrees, float ax, float ay, float az)
		{
			float half = degrees * (float)Math.PI / 360;
			float sin = (float)Math.Sin(half);
			return new Quaternion(ax * sin, ay * sin, az * sin, (float)Math.Cos(half));
		}
	}
	
	[Serializable]
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;
		
		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		
		public static Color white => new Color(1, 1, 1, 1);
		
		public static Color Lerp(Color from, Color to, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}
	}
	
	public static class Mathf
	{
		public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
		
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		
		public static float Round(float f) => (float)Math.Round(f);
		
		public static float Sin(float f) => (float)Math.Sin(f);
	}
	
	public static class Random
	{
		private static System.Random source = new System.Random();
		
		/// <summary>
		/// From min up to but not including max.
		/// </summary>
		public static int Range(int min, int max) => source.Next(min, max);
		
		/// <summary>
		/// From min to max, both included; min may be the larger.
		/// </summary>
		public static float Range(float min, float max) => min + (max - min) * (source.Next(16777217) / 16777216f);
	}
}
