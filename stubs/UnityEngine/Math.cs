// Stand-in for Unity's engine math and value types (vectors, quaternions, rects, colours, matrices, rays): not Unity's code.
using System;
using System.Globalization;
using Num = System.Numerics;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public void Set (float x, float y) { this.x = x; this.y = y; }
		public float magnitude => Mathf.Sqrt(x * x + y * y);
		public static Vector2 Lerp (Vector2 a, Vector2 b, float t) => a + (b - a) * Mathf.Clamp01(t);
		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator * (Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator * (float d, Vector2 a) => a * d;
		public static implicit operator Vector2 (Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3 (Vector2 v) => new Vector3(v.x, v.y, 0);
		public override bool Equals (object o) => o is Vector2 v && x == v.x && y == v.y;
		public override int GetHashCode () => (x, y).GetHashCode();
		public override string ToString () => Mathf.FormatInvariant("({0:F1}, {1:F1})", x, y);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3 (float x, float y) : this(x, y, 0) {}
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => Mathf.Sqrt(sqrMagnitude);
		public float sqrMagnitude => x * x + y * y + z * z;
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Scale (Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator / (Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static bool operator == (Vector3 a, Vector3 b) => (a - b).sqrMagnitude < Mathf.SameSqr;
		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);
		internal Num.Vector3 Numerics => new Num.Vector3(x, y, z);
		internal static Vector3 FromNumerics (Num.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
		public override string ToString () => Mathf.FormatInvariant("({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		Num.Quaternion Numerics => new Num.Quaternion(x, y, z, w);
		static Quaternion FromNumerics (Num.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
		public static Quaternion operator * (Quaternion a, Quaternion b) => FromNumerics(a.Numerics * b.Numerics);
		public static Vector3 operator * (Quaternion q, Vector3 v) => Vector3.FromNumerics(Num.Vector3.Transform(v.Numerics, q.Numerics));
		public static Quaternion Inverse (Quaternion q) => FromNumerics(Num.Quaternion.Inverse(q.Numerics));
		public static Quaternion Euler (float x, float y, float z) => FromNumerics(Num.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		public static Quaternion Euler (Vector3 e) => Euler(e.x, e.y, e.z);
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) => FromNumerics(Num.Quaternion.Normalize(Num.Quaternion.Slerp(a.Numerics, b.Numerics, Mathf.Clamp01(t))));
		public static Quaternion LookRotation (Vector3 forward) => LookRotation(forward, Vector3.up);
		public static Quaternion LookRotation (Vector3 forward, Vector3 up) {
			Vector3 f = forward.normalized, r = Vector3.Cross(up, f).normalized;
			if (f == Vector3.zero) return identity;
			if (r == Vector3.zero) r = Vector3.Cross(Mathf.Abs(f.x) < 0.9f ? Vector3.right : Vector3.forward, f).normalized;
			Vector3 u = Vector3.Cross(f, r);
			return FromNumerics(Num.Quaternion.Normalize(Num.Quaternion.CreateFromRotationMatrix(new Num.Matrix4x4(r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1))));
		}
	}

	public static class Mathf {
		public const float PI = MathF.PI, Deg2Rad = PI / 180;
		// Vectors and colours whose squared difference is below this count as equal (== on Vector3 and Color).
		internal const float SameSqr = 1e-10f;
		internal static string FormatInvariant (string format, params object[] args) => string.Format(CultureInfo.InvariantCulture, format, args);
		public static float Abs (float f) => Math.Abs(f);
		public static int Abs (int i) => Math.Abs(i);
		public static float Min (float a, float b) => a < b ? a : b;
		public static int Min (int a, int b) => a < b ? a : b;
		public static float Max (float a, float b) => a > b ? a : b;
		public static float Clamp (float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static float Clamp01 (float v) => Clamp(v, 0, 1);
		public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float Sin (float f) => MathF.Sin(f);
		public static float Cos (float f) => MathF.Cos(f);
		public static float Sqrt (float f) => MathF.Sqrt(f);
		public static float Floor (float f) => MathF.Floor(f);
		public static float Round (float f) => MathF.Round(f);
		public static int RoundToInt (float f) => (int)MathF.Round(f);
		public static float Repeat (float t, float length) => Clamp(t - Floor(t / length) * length, 0, length);
		public static float PingPong (float t, float length) { t = Repeat(t, length * 2); return length - Abs(t - length); }
		public static float SmoothStep (float from, float to, float t) { t = Clamp01(t); t = -2 * t * t * t + 3 * t * t; return to * t + from * (1 - t); }
	}

	public static class Random {
		/// <summary>
		/// Numbers come from System.Random, so a seed gives other sequences here than Unity's own
		/// generator gives for the same seed.
		/// </summary>
		static System.Random generator = new System.Random();
		static int seedValue;
		public static int seed { get => seedValue; set { seedValue = value; generator = new System.Random(value); } }
		public static int Range (int min, int max) => max <= min ? min : generator.Next(min, max);
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public static Rect MinMaxRect (float xmin, float ymin, float xmax, float ymax) => new Rect(xmin, ymin, xmax - xmin, ymax - ymin);
		public void Set (float x, float y, float width, float height) => this = new Rect(x, y, width, height);
		public float xMin { get => x; set { width += x - value; x = value; } }
		public float yMin { get => y; set { height += y - value; y = value; } }
		public float xMax { get => x + width; set => width = value - x; }
		public float yMax { get => y + height; set => height = value - y; }
		public Vector2 center => new Vector2(x + width / 2, y + height / 2);
		public Vector2 position { get => new Vector2(x, y); set { x = value.x; y = value.y; } }
		public Vector2 size { get => new Vector2(width, height); set { width = value.x; height = value.y; } }
		/// <summary>
		/// Points are tested against the smaller and larger of each edge pair, so a rect with
		/// negative width or height still contains points; Unity's Contains(Vector2) compares with
		/// xMin and xMax as they stand and finds none in such a rect unless its allowInverse
		/// overload is used.
		/// </summary>
		public bool Contains (Vector2 p) => p.x >= Mathf.Min(xMin, xMax) && p.x < Mathf.Max(xMin, xMax) && p.y >= Mathf.Min(yMin, yMax) && p.y < Mathf.Max(yMin, yMax);
		public static bool operator == (Rect a, Rect b) => a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
		public static bool operator != (Rect a, Rect b) => !(a == b);
		public override bool Equals (object o) => o is Rect r && this == r;
		public override int GetHashCode () => (x, y, width, height).GetHashCode();
	}

	[Serializable]
	public class RectOffset {
		public int left, right, top, bottom;
		public RectOffset () {}
		public RectOffset (int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color (float r, float g, float b) : this(r, g, b, 1) {}
		public static Color white => new Color(1, 1, 1);
		public static Color red => new Color(1, 0, 0);
		public static Color green => new Color(0, 1, 0);
		public static Color blue => new Color(0, 0, 1);
		public static Color magenta => new Color(1, 0, 1);
		public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
		public static Color Lerp (Color a, Color b, float t) { t = Mathf.Clamp01(t); return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t); }
		public static Color operator - (Color a, Color b) => new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a);
		public static bool operator == (Color a, Color b) { Color d = a - b; return d.r * d.r + d.g * d.g + d.b * d.b + d.a * d.a < Mathf.SameSqr; }
		public static bool operator != (Color a, Color b) => !(a == b);
	}

	public struct Color32 {
		public byte r, g, b, a;
		public Color32 (byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		static byte ToByte (float f) => (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255);
		public static implicit operator Color32 (Color c) => new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
		public static implicit operator Color (Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	}

	public struct Matrix4x4 {
		Num.Matrix4x4 t;
		public static Matrix4x4 identity => new Matrix4x4 { t = Num.Matrix4x4.Identity };
		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4 { t = Num.Matrix4x4.CreateScale(s.Numerics) * Num.Matrix4x4.CreateFromQuaternion(new Num.Quaternion(q.x, q.y, q.z, q.w)) * Num.Matrix4x4.CreateTranslation(pos.Numerics) };
		public Matrix4x4 inverse { get { Num.Matrix4x4.Invert(t, out Num.Matrix4x4 i); return new Matrix4x4 { t = i }; } }
		public Vector3 MultiplyPoint3x4 (Vector3 p) => Vector3.FromNumerics(Num.Vector3.Transform(p.Numerics, t));
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {}
}
