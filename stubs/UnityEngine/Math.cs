// Stand-in for UnityEngine (the Unity engine, a host program): Mathf, Random, Rect, Bounds
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        internal const float PI = (float)Math.PI;
        internal const float Deg2Rad = PI / 180f;
        internal const float Rad2Deg = 180f / PI;

        public static float Abs(float f) => Math.Abs(f);
        public static float Min(float a, float b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        // Unity rounds halves to even, like Math.Round's default.
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Random
    {
        static System.Random s_Rng = new System.Random();

        /// <summary>
        /// Reseeds .NET's generator, so a seed gives a repeatable sequence here but not the numbers
        /// Unity's own generator yields for that seed.
        /// </summary>
        public static void InitState(int seed) => s_Rng = new System.Random(seed);
        // Max exclusive, as in Unity; a reversed range draws from (max, min].
        public static int Range(int min, int max) => min <= max ? s_Rng.Next(min, max) : s_Rng.Next(max + 1, min + 1);
        // Both ends inclusive, as in Unity.
        public static float Range(float min, float max) => min + (max - min) * value;
        public static float value => (float)(s_Rng.Next(0, (1 << 24) + 1) / (double)(1 << 24));
    }

    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Rect(Rect source) : this(source.x, source.y, source.width, source.height) { }
    }

    [Serializable]
    public struct Bounds
    {
        Vector3 m_Center, m_Extents;
        public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 extents { get => m_Extents; set => m_Extents = value; }
        public Vector3 size { get => m_Extents * 2f; set => m_Extents = value * 0.5f; }
        public Vector3 min => m_Center - m_Extents;
        public Vector3 max => m_Center + m_Extents;

        internal void SetMinMax(Vector3 min, Vector3 max) { m_Extents = (max - min) * 0.5f; m_Center = min + m_Extents; }
        internal void Encapsulate(Vector3 p) => SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p));
        public override string ToString() => $"Center: {m_Center}, Extents: {m_Extents}";
    }
}
