// Stands in for UnityEngine's value types and math: Vector2/3/4, Quaternion, Matrix4x4, Color, Color32, Rect, Bounds, Mathf.
using System;

namespace UnityEngine;

[Serializable]
public partial struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero { get { return new Vector2(0, 0); } }
    public static Vector2 one { get { return new Vector2(1, 1); } }
    public static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
    public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
    public static Vector2 Scale(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }
    public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
    public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
    public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
    public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
    public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
    public static bool operator ==(Vector2 a, Vector2 b) { return Dot(a - b, a - b) < 1e-10f; }
    public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    public override bool Equals(object obj) { return obj is Vector2 o && x == o.x && y == o.y; }
    public override int GetHashCode() { return HashCode.Combine(x, y); }
    public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
}

[Serializable]
public partial struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 one { get { return new Vector3(1, 1, 1); } }
    public static Vector3 up { get { return new Vector3(0, 1, 0); } }
    public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
    public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
    public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
    public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
    public static bool operator ==(Vector3 a, Vector3 b) { return Dot(a - b, a - b) < 1e-10f; }
    public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
    public static implicit operator Vector4(Vector3 v) { return new Vector4(v.x, v.y, v.z, 0); }
    public static implicit operator Vector3(Vector4 v) { return new Vector3(v.x, v.y, v.z); }
    public override bool Equals(object obj) { return obj is Vector3 o && x == o.x && y == o.y && z == o.z; }
    public override int GetHashCode() { return HashCode.Combine(x, y, z); }
    public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
}

[Serializable]
public partial struct Vector4
{
    public float x, y, z, w;
    public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    /// <summary>
    /// Any index other than 0, 1 or 2 gives w in this stub, so this[7] reads w, while Unity throws
    /// IndexOutOfRangeException for indices outside 0 to 3.
    /// </summary>
    public float this[int i] { get { return i == 0 ? x : i == 1 ? y : i == 2 ? z : w; } }
    public static implicit operator Vector4(Vector2 v) { return new Vector4(v.x, v.y, 0, 0); }
    public static implicit operator Vector2(Vector4 v) { return new Vector2(v.x, v.y); }
}

[Serializable]
public partial struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

    // Unity's order: z, then x, then y (degrees).
    public static Quaternion Euler(Vector3 e) { return Axis(e.y, 1) * Axis(e.x, 0) * Axis(e.z, 2); }
    static Quaternion Axis(float degrees, int axis)
    {
        double h = degrees * Mathf.Deg2Rad * 0.5;
        float s = (float)Math.Sin(h);
        return new Quaternion(axis == 0 ? s : 0, axis == 1 ? s : 0, axis == 2 ? s : 0, (float)Math.Cos(h));
    }

    public Vector3 eulerAngles
    {
        get
        {
            double sx = 2 * (w * x - y * z);
            double ex = Math.Abs(sx) >= 1 ? Math.CopySign(Math.PI / 2, sx) : Math.Asin(sx);
            double ey = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
            double ez = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
            return new Vector3(Deg(ex), Deg(ey), Deg(ez));
        }
    }
    static float Deg(double r) { float a = (float)(r * Mathf.Rad2Deg % 360.0); return a < 0 ? a + 360f : a; }

    public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

    public static Quaternion operator *(Quaternion a, Quaternion b)
    {
        return new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Vector3 u = new Vector3(q.x, q.y, q.z);
        Vector3 t = 2f * Vector3.Cross(u, v);
        return v + q.w * t + Vector3.Cross(u, t);
    }
}

[Serializable]
public partial struct Matrix4x4
{
    public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33; // row, column
    /// <summary>
    /// A row or column outside 0 to 3 whose flat index row*4+col still lands in 0 to 15 reads
    /// another element in this stub, so this[0,4] is m10, while Unity maps to row+col*4 and throws
    /// IndexOutOfRangeException.
    /// </summary>
    public float this[int row, int col]
    {
        get { return System.Runtime.InteropServices.MemoryMarshal.CreateSpan(ref m00, 16)[row * 4 + col]; }
        set { System.Runtime.InteropServices.MemoryMarshal.CreateSpan(ref m00, 16)[row * 4 + col] = value; }
    }
    public void SetRow(int i, Vector4 v) { for (int c = 0; c < 4; c++) this[i, c] = v[c]; }
    public Vector3 MultiplyVector(Vector3 p)
    {
        return new Vector3(m00 * p.x + m01 * p.y + m02 * p.z, m10 * p.x + m11 * p.y + m12 * p.z, m20 * p.x + m21 * p.y + m22 * p.z);
    }
}

[Serializable]
public partial struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color white { get { return new Color(1, 1, 1, 1); } }
    public static Color red { get { return new Color(1, 0, 0, 1); } }
    public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
    public static Color clear { get { return new Color(0, 0, 0, 0); } }
    /// <summary>
    /// Compares each channel exactly in this stub, while Unity's Color == compares as Vector4, so
    /// colors whose squared channel differences sum to under about 1e-10 count as equal there.
    /// </summary>
    public static bool operator ==(Color a, Color b) { return a.Equals((object)b); }
    public static bool operator !=(Color a, Color b) { return !(a == b); }
    public override bool Equals(object obj) { return obj is Color o && r == o.r && g == o.g && b == o.b && a == o.a; }
    public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
    public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
}

[Serializable]
public partial struct Color32
{
    public byte r, g, b, a;
    public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    static byte B(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }
    public static implicit operator Color32(Color c) { return new Color32(B(c.r), B(c.g), B(c.b), B(c.a)); }
    public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
}

[Serializable]
public partial struct Rect
{
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }
    public Vector2 position { get { return new Vector2(x, y); } }
    public Vector2 size { get { return new Vector2(width, height); } }
    public Vector2 center { get { return new Vector2(x + width / 2f, y + height / 2f); } }
    public Vector2 min { get { return new Vector2(xMin, yMin); } }
    public Vector2 max { get { return new Vector2(xMax, yMax); } }
    public float xMin { get { return Math.Min(x, x + width); } }
    public float yMin { get { return Math.Min(y, y + height); } }
    public float xMax { get { return Math.Max(x, x + width); } }
    public float yMax { get { return Math.Max(y, y + height); } }
    public bool Contains(Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }
    // Without allowInverse a negative width or height never overlaps, as in Unity.
    public bool Overlaps(Rect o) { return o.x + o.width > x && o.x < x + width && o.y + o.height > y && o.y < y + height; }
    public bool Overlaps(Rect o, bool allowInverse) { return allowInverse ? Norm(this).Overlaps(Norm(o)) : Overlaps(o); }
    static Rect Norm(Rect r) { return new Rect(r.xMin, r.yMin, Math.Abs(r.width), Math.Abs(r.height)); }
    public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
}

[Serializable]
public partial struct Bounds
{
    public Vector3 center, extents;
    public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
    public Vector3 size { get { return extents * 2f; } }
    public Vector3 min { get { return center - extents; } }
    public Vector3 max { get { return center + extents; } }
}

public static partial class Mathf
{
    public const float PI = (float)Math.PI;
    public const float Deg2Rad = PI / 180f;
    public const float Rad2Deg = 180f / PI;
    public static float Abs(float f) { return Math.Abs(f); }
    public static int Abs(int i) { return Math.Abs(i); }
    public static float Min(float a, float b) { return a < b ? a : b; }
    public static int Min(int a, int b) { return a < b ? a : b; }
    public static float Max(float a, float b) { return a > b ? a : b; }
    public static int Max(int a, int b) { return a > b ? a : b; }
    public static float Sin(float f) { return (float)Math.Sin(f); }
    public static float Cos(float f) { return (float)Math.Cos(f); }
    public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
    public static int RoundToInt(float f) { return (int)Math.Round(f); }
    public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
    public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
    public static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }
    public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    public static float Repeat(float t, float length) { return Clamp(t - (float)Math.Floor(t / length) * length, 0f, length); }
}
