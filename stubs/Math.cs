// Stand-in for the Unity engine (UnityEngine): Vector3, Quaternion, Mathf and Random.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;

        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta || distance == 0 ? target : current + (target - current) * (maxDistanceDelta / distance);
        }

        /// <summary>
        /// Trailing zeros are dropped, as in (1, 0.5, 0); Unity prints each part with a fixed
        /// number of decimals.
        /// </summary>
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    /// <summary>Kept as the Euler angles it was made from.</summary>
    public struct Quaternion
    {
        Vector3 euler;

        public static Quaternion identity => default;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { euler = new Vector3(x, y, z) };
        public static Quaternion Euler(Vector3 angles) => new Quaternion { euler = angles };

        public Vector3 eulerAngles => euler;

        /// <summary>The z part of the rotation, turned about z, then x, then y.</summary>
        public float z
        {
            get
            {
                double h = Math.PI / 360;
                double cx = Math.Cos(euler.x * h), sx = Math.Sin(euler.x * h), cy = Math.Cos(euler.y * h), sy = Math.Sin(euler.y * h);
                return (float)(cx * cy * Math.Sin(euler.z * h) - sx * sy * Math.Cos(euler.z * h));
            }
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);

        /// <summary>
        /// The table is shuffled here from a fixed seed, so the noise repeats across runs but need
        /// not match Unity's PerlinNoise values.
        /// </summary>
        static readonly int[] perm = MakePermutation();

        static int[] MakePermutation()
        {
            var rng = new System.Random(1);
            int[] p = new int[512];
            for (int i = 0; i < 256; i++) p[i] = i;
            for (int i = 255; i > 0; i--) { int j = rng.Next(i + 1); (p[i], p[j]) = (p[j], p[i]); }
            for (int i = 0; i < 256; i++) p[256 + i] = p[i];
            return p;
        }

        static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);
        static float Grad(int hash, float x, float y) => ((hash & 1) == 0 ? x : -x) + ((hash & 2) == 0 ? y : -y);
        static float Lerp(float a, float b, float t) => a + (b - a) * t;

        /// <summary>Gradient noise on a unit grid, smooth, in 0..1.</summary>
        public static float PerlinNoise(float x, float y)
        {
            int xi = FloorToInt(x) & 255, yi = FloorToInt(y) & 255;
            float xf = x - (float)Math.Floor(x), yf = y - (float)Math.Floor(y);
            float u = Fade(xf), v = Fade(yf);
            float bottom = Lerp(Grad(perm[perm[xi] + yi], xf, yf), Grad(perm[perm[xi + 1] + yi], xf - 1, yf), u);
            float top = Lerp(Grad(perm[perm[xi] + yi + 1], xf, yf - 1), Grad(perm[perm[xi + 1] + yi + 1], xf - 1, yf - 1), u);
            return Clamp01((Lerp(bottom, top, v) + 1) / 2);
        }
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        /// <summary>The maximum is left out.</summary>
        public static int Range(int min, int max) => min >= max ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static float value => (float)rng.NextDouble();
    }
}
