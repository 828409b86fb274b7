// Stand-in for the engine's Mathf and Random (System.Random underneath).
using System;
namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI, Infinity = float.PositiveInfinity, NegativeInfinity = float.NegativeInfinity;
        public const float Deg2Rad = PI / 180f, Rad2Deg = 180f / PI;
        public static readonly float Epsilon = float.Epsilon;
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int f) => Math.Abs(f);
        public static float Sign(float f) => f >= 0 ? 1 : -1;
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Tan(float f) => (float)Math.Tan(f);
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float InverseLerp(float a, float b, float v) => a != b ? Clamp01((v - a) / (b - a)) : 0;
        public static float MoveTowards(float c, float t, float d) => Math.Abs(t - c) <= d ? t : c + Sign(t - c) * d;
        public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0, length);
        public static float PingPong(float t, float length) { t = Repeat(t, length * 2); return length - Math.Abs(t - length); }
        public static float DeltaAngle(float c, float t) { float d = Repeat(t - c, 360); return d > 180 ? d - 360 : d; }
        public static float MoveTowardsAngle(float c, float t, float d) { float da = DeltaAngle(c, t); return -d < da && da < d ? t : MoveTowards(c, c + da, d); }
        public static bool Approximately(float a, float b) => Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8);
    }

    public static class Random
    {
        static System.Random rnd = new System.Random();
        /// <summary>
        /// Never reaches 1 here because NextDouble stays below 1, whereas Unity documents value as
        /// inclusive of both 0.0 and 1.0.
        /// </summary>
        public static float value => (float)rnd.NextDouble();
        public static int Range(int min, int max) => min < max ? rnd.Next(min, max) : min == max ? min : max + 1 + rnd.Next(min - max);
        public static float Range(float min, float max) => min + (float)(rnd.Next() / (double)(int.MaxValue - 1)) * (max - min);
        public static Vector2 insideUnitCircle { get { double a = rnd.NextDouble() * 2 * Math.PI, r = Math.Sqrt(rnd.NextDouble()); return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a))); } }
        public static Vector3 onUnitSphere { get { double z = rnd.NextDouble() * 2 - 1, a = rnd.NextDouble() * 2 * Math.PI, r = Math.Sqrt(1 - z * z); return new Vector3((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)), (float)z); } }
        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Pow(rnd.NextDouble(), 1 / 3.0);
    }
}
