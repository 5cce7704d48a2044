// Stand-in for Unity's math types (vectors, quaternion, colors, Mathf, Random), written for this project.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0f, 0f);

        public void Set(float newX, float newY) { x = newX; y = newY; }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public bool Equals(Vector2 o) => x.Equals(o.x) && y.Equals(o.y);
    }

    /// <summary>
    /// Neither Vector2, Vector3 nor Quaternion overrides ToString here, so printing one gives its
    /// type name, such as UnityEngine.Vector3, where Unity prints the components, as in (0.0, 1.0,
    /// 0.0).
    /// </summary>
    public struct Vector3 : IEquatable<Vector3>
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);

        public void Set(float newX, float newY, float newZ) { x = newX; y = newY; z = newZ; }

        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public Vector3 normalized => Normalize(this);

        public static Vector3 Normalize(Vector3 v)
        {
            float m = v.magnitude;
            return m > 1e-5f ? v / m : zero;
        }

        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        // Equality tolerates float noise, as in Unity.
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public bool Equals(Vector3 o) => x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z);
    }

    // Rotations use the usual quaternion product; Euler angles are in degrees and
    // applied Z first, then X, then Y (q = qY * qX * qZ).
    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion Euler(float x, float y, float z)
        {
            return AxisAngle(0, y) * AxisAngle(1, x) * AxisAngle(2, z);

            static Quaternion AxisAngle(int index, float degrees)
            {
                double half = degrees * Math.PI / 360.0;
                float s = (float)Math.Sin(half), c = (float)Math.Cos(half);
                return index == 0 ? new Quaternion(0f, s, 0f, c)
                     : index == 1 ? new Quaternion(s, 0f, 0f, c)
                     : new Quaternion(0f, 0f, s, c);
            }
        }

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        // Angles in [0, 360); inverse of Euler for the rotation matrix R = Ry * Rx * Rz.
        public Vector3 eulerAngles
        {
            get
            {
                Quaternion q = Normalized(this);
                double m12 = 2.0 * (q.y * q.z - q.w * q.x);
                double m02 = 2.0 * (q.x * q.z + q.w * q.y), m22 = 1.0 - 2.0 * (q.x * q.x + q.y * q.y);
                double cosX = Math.Sqrt(m02 * m02 + m22 * m22);
                double ex = Math.Atan2(-m12, cosX);
                double ey = cosX > 1e-6
                    ? Math.Atan2(m02, m22)
                    // Looking straight up or down: only y + z matters, put it all in y.
                    : Math.Atan2(-2.0 * (q.x * q.z - q.w * q.y), 1.0 - 2.0 * (q.y * q.y + q.z * q.z));
                // z is whatever remains after undoing y then x: r = (qY * qX)^-1 * q, which is a pure z turn.
                double sx = Math.Sin(ex / 2), cx = Math.Cos(ex / 2), sy = Math.Sin(ey / 2), cy = Math.Cos(ey / 2);
                double px = cy * sx, py = sy * cx, pz = -sy * sx, pw = cy * cx;
                double rz = pw * q.z - px * q.y + py * q.x - pz * q.w;
                double rw = pw * q.w + px * q.x + py * q.y + pz * q.z;
                double ez = 2.0 * Math.Atan2(rz, rw);
                return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));

                static float Wrap(double radians)
                {
                    float d = (float)(radians * 180.0 / Math.PI) % 360f;
                    if (d < 0f) d += 360f;
                    return d >= 360f || d == 0f ? 0f : d; // also turns -0 into 0
                }
            }
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            if (f.sqrMagnitude == 0f) return identity;
            Vector3 r = Vector3.Cross(Vector3.up, f).normalized;
            Vector3 u = Vector3.Cross(f, r);
            // Matrix with columns r, u, f turned into a quaternion.
            float m00 = r.x, m01 = u.x, m02 = f.x;
            float m10 = r.y, m11 = u.y, m12 = f.y;
            float m20 = r.z, m21 = u.z, m22 = f.z;
            float trace = m00 + m11 + m22;
            Quaternion q;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            }
            else if (m00 > m11 && m00 > m22)
            {
                float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
                q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            else if (m11 > m22)
            {
                float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
                q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            else
            {
                float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
                q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
            }
            return Normalized(q);
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = Dot(q, q);
            return n > 0f ? new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n) : q;
        }

        static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        // Shortest-arc interpolation, t clamped to [0, 1].
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            a = Normalized(a); b = Normalized(b);
            float d = Dot(a, b);
            if (d < 0f) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); d = -d; }
            float wa, wb;
            if (d > 0.9995f) { wa = 1f - t; wb = t; }
            else
            {
                double theta = Math.Acos(d), sin = Math.Sin(theta);
                wa = (float)(Math.Sin((1 - t) * theta) / sin);
                wb = (float)(Math.Sin(t * theta) / sin);
            }
            return Normalized(new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb));
        }

        static Quaternion Normalized(Quaternion q)
        {
            float n = (float)Math.Sqrt(Dot(q, q));
            return n > 1e-9f ? new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n) : identity;
        }

        // a * b rotates by b first, then by a.
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // v' = v + 2w(u x v) + 2u x (u x v), u = vector part of q.
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2f * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color white => new Color(1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f);
        public static Color red => new Color(1f, 0f, 0f);

        public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
        public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
        public static Color operator *(Color x, float d) => new Color(x.r * d, x.g * d, x.b * d, x.a * d);

        /// <summary>
        /// Red prints as (1.0, 0.0, 0.0, 1.0), with one decimal and no prefix, where Unity prints
        /// RGBA(1.000, 0.000, 0.000, 1.000) with three decimals.
        /// </summary>
        public override string ToString() => "(" + F(r) + ", " + F(g) + ", " + F(b) + ", " + F(a) + ")";

        static string F(float f)
        {
            string s = f.ToString("F1", CultureInfo.InvariantCulture);
            return s == "-0.0" ? "0.0" : s;
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        public static implicit operator Color32(Color c) => new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));

        static byte ToByte(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Rad2Deg = 180f / PI;

        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Abs(float f) => Math.Abs(f);
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        // True when a and b differ by no more than float rounding noise.
        public static bool Approximately(float a, float b) =>
            Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);

        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    /// <summary>
    /// Unity's float Range can return max itself; here NextDouble stays below 1, so the float Range
    /// never reaches max.
    /// </summary>
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        // Float range is [min, max), int range excludes max.
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static int Range(int min, int max) => rng.Next(min, max);
    }
}
