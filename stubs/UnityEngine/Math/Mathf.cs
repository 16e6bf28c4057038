// Stand-in for UnityEngine.Mathf and UnityEngine.Random: float maths as Unity documents it.
using System;

namespace UnityEngine
{
    public static partial class Mathf
    {
        public const float PI = (float)Math.PI;
        /// <summary>
        /// Fixed at the smallest denormal float here. Unity's Epsilon is a static readonly field,
        /// and on platforms that flush denormals to zero it is the smallest normal float instead.
        /// </summary>
        public const float Epsilon = float.Epsilon;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Tan(float f) => (float)Math.Tan(f);
        public static float Acos(float f) => (float)Math.Acos(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int v) => Math.Abs(v);
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        // Unity's Sign gives 1 for 0.
        public static float Sign(float f) => f >= 0f ? 1f : -1f;

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);

        public static bool Approximately(float a, float b) =>
            Abs(b - a) < Max(1e-6f * Max(Abs(a), Abs(b)), Epsilon * 8f);
    }

    public static partial class Random
    {
        /// <summary>
        /// An unseeded System.Random, so the values do not follow the sequence of Unity's own
        /// random generator.
        /// </summary>
        static System.Random s_random = new System.Random();

        /// <summary>Between 0 and 1, both included.</summary>
        public static float value => (float)(s_random.Next(0, 16777217) / 16777216.0);

        /// <summary>Float range: max included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>Int range: max excluded (min when max &lt;= min).</summary>
        public static int Range(int min, int max) => max <= min ? min : s_random.Next(min, max);
    }
}
