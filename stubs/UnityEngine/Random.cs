// Stand-in for the Unity engine's Random (one shared generator; ranges and random points).
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Rng = new System.Random();

		// Restarts the sequence from seed.
		public static void InitState(int seed)
		{
			s_Rng = new System.Random(seed);
		}

		// A float in [0, 1], both ends included.
		public static float value
		{
			get { return (float)(s_Rng.Next(0, 0x1000001) / (double)0x1000000); }
		}

		// A float in [min, max], both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// An int in [min, max): max is never returned (min when they are equal).
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return s_Rng.Next(min, max);
			return s_Rng.Next(max + 1, min + 1);
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = s_Rng.NextDouble() * Math.PI * 2.0;
				double radius = Math.Sqrt(s_Rng.NextDouble());
				return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				double radius = Math.Pow(s_Rng.NextDouble(), 1.0 / 3.0);
				return onUnitSphere * (float)radius;
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				// Uniform in z and in the angle around z gives a uniform point on the sphere.
				double z = s_Rng.NextDouble() * 2.0 - 1.0;
				double angle = s_Rng.NextDouble() * Math.PI * 2.0;
				double r = Math.Sqrt(Math.Max(0.0, 1.0 - z * z));
				return new Vector3((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)), (float)z);
			}
		}
	}
}
