// Stand-in for UnityEngine.Random (one shared generator).
namespace UnityEngine
{
	public static partial class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static int seed { set { InitState(value); } }
		public static float value { get { return (float)rng.NextDouble(); } }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static Vector2 insideUnitCircle
		{
			get
			{
				float a = value * 2f * Mathf.PI, r = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r);
			}
		}
		public static Vector3 insideUnitSphere
		{
			get { Vector3 v; do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f); return v; }
		}
	}
}
