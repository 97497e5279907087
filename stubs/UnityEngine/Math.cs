// Stand-in for the Unity engine: vectors, colours, bounds and the maths helpers the game scripts call,
// written plainly. It is not the engine's code.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public Vector2 normalized { get { var v = this; v.Normalize(); return v; } }
        public void Normalize()
        {
            float m = magnitude;
            if (m > 1e-5f) { x /= m; y /= m; } else { x = 0; y = 0; }
        }
        public static Vector2 Reflect(Vector2 inDirection, Vector2 inNormal) => inDirection - 2 * (inDirection.x * inNormal.x + inDirection.y * inNormal.y) * inNormal;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public override bool Equals(object o) => o is Vector2 v && this == v;
        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode();
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        /// <summary>Moves current toward target as a critically damped spring that settles in about smoothTime.</summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            float dt = Time.deltaTime, omega = 2f / Math.Max(0.0001f, smoothTime), k = omega * dt;
            float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
            Vector3 change = current - target;
            Vector3 temp = (currentVelocity + change * omega) * dt;
            currentVelocity = (currentVelocity - temp * omega) * decay;
            // Unity's SmoothDamp also stops at target when a step would carry current past it, and
            // then sets the velocity to match. This stub has no such check, so the result can
            // overshoot.
            return target + (change + temp) * decay;
        }
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Bounds
    {
        public Vector3 min, max;
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public static float Abs(float f) => Math.Abs(f);
        /// <summary>1 for zero and above, -1 below zero.</summary>
        public static float Sign(float f) => f >= 0 ? 1 : -1;
        /// <summary>
        /// For values near zero this treats any difference under 1e-6 as equal. Unity's tolerance
        /// there falls to a few multiples of float.Epsilon, so this stub counts more pairs as
        /// approximately equal.
        /// </summary>
        public static bool Approximately(float a, float b) => Math.Abs(a - b) < 1e-6f * Math.Max(1f, Math.Max(Math.Abs(a), Math.Abs(b)));
        public static float SmoothStep(float from, float to, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            t = t * t * (3f - 2f * t);
            return from + (to - from) * t;
        }
    }

    public static class Random
    {
        /// <summary>
        /// The fixed seed of 1 makes every run draw the same numbers, whereas Unity seeds its
        /// generator differently on each start.
        /// </summary>
        internal static System.Random rng = new System.Random(1);
        /// <summary>A whole number from min up to, not including, max.</summary>
        public static int Range(int min, int max) => rng.Next(min, max);
    }
}
