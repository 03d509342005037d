// Stand-in for the Unity 4 engine's math types (Unity is the host and is not rebuilt):
// Vector3, Quaternion, Mathf, Color, Rect, Bounds and Random, with the members that the scripts call.
// y is up and z forward; angles are in degrees; Quaternion.Euler turns about z, then x, then y.
using System;

namespace UnityEngine {

/// <summary>
/// Math values built from plain floats: rotations are unit quaternions applied to a vector as
/// q·v·q⁻¹, and the Lerp and Slerp blends clamp t to the range 0 to 1.
/// </summary>
public struct Vector3 {
	public float x, y, z;

	public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

	public static Vector3 zero => new Vector3(0, 0, 0);
	public static Vector3 one => new Vector3(1, 1, 1);
	public static Vector3 up => new Vector3(0, 1, 0);
	public static Vector3 right => new Vector3(1, 0, 0);
	public static Vector3 forward => new Vector3(0, 0, 1);

	public float this[int i] => i == 0 ? x : i == 1 ? y : z;
	public float sqrMagnitude => x * x + y * y + z * z;
	public float magnitude => (float)Math.Sqrt(sqrMagnitude);
	public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

	public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator - (Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
	public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator * (float d, Vector3 a) => a * d;
	public static Vector3 operator / (Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

	public static Vector3 Scale (Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	public static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	public static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
	public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
	public static float Angle (Vector3 from, Vector3 to) => (float)(Math.Acos(Mathf.Clamp(Dot(from.normalized, to.normalized), -1, 1)) * 180 / Math.PI);

	public override string ToString () => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
}

public struct Quaternion {
	public float x, y, z, w;

	public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

	public static Quaternion identity => new Quaternion(0, 0, 0, 1);

	public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion(
		a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
		a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
		a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
		a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

	public static Vector3 operator * (Quaternion q, Vector3 v) {
		Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
		return new Vector3(r.x, r.y, r.z);
	}

	public static Quaternion Inverse (Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

	public static Quaternion AngleAxis (float angle, Vector3 axis) {
		double h = angle * Math.PI / 360;
		Vector3 a = axis.normalized * (float)Math.Sin(h);
		return new Quaternion(a.x, a.y, a.z, (float)Math.Cos(h));
	}

	public static Quaternion Euler (float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
	public static Quaternion Euler (Vector3 e) => Euler(e.x, e.y, e.z);

	public Vector3 eulerAngles {
		get {
			float m12 = 2 * (y * z - w * x);
			if (Math.Abs(m12) > 0.9999f)
				return Degrees(-Math.Sign(m12) * Math.PI / 2, Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z)), 0);
			return Degrees(Math.Asin(-m12), Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)), Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z)));
		}
		set { this = Euler(value); }
	}

	static Vector3 Degrees (double ax, double ay, double az) => new Vector3(Wrap(ax), Wrap(ay), Wrap(az));
	static float Wrap (double radians) => (float)((radians * 180 / Math.PI % 360 + 360) % 360);

	public static Quaternion LookRotation (Vector3 forward) {
		Vector3 f = forward.normalized;
		if (f.sqrMagnitude == 0) return identity;
		Vector3 r = Vector3.Cross(Vector3.up, f).normalized;
		if (r.sqrMagnitude == 0) r = Vector3.right;
		Vector3 u = Vector3.Cross(f, r);
		float trace = r.x + u.y + f.z;
		if (trace > 0) {
			float s = (float)Math.Sqrt(trace + 1) * 2;
			return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
		}
		if (r.x > u.y && r.x > f.z) {
			float s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
			return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
		}
		if (u.y > f.z) {
			float s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
			return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
		}
		float t = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
		return new Quaternion((f.x + r.z) / t, (f.y + u.z) / t, t / 4, (r.y - u.x) / t);
	}

	public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
		System.Numerics.Quaternion q = System.Numerics.Quaternion.Slerp(new System.Numerics.Quaternion(a.x, a.y, a.z, a.w), new System.Numerics.Quaternion(b.x, b.y, b.z, b.w), Mathf.Clamp01(t));
		return new Quaternion(q.X, q.Y, q.Z, q.W);
	}

	public static Quaternion Lerp (Quaternion a, Quaternion b, float t) {
		System.Numerics.Quaternion q = System.Numerics.Quaternion.Lerp(new System.Numerics.Quaternion(a.x, a.y, a.z, a.w), new System.Numerics.Quaternion(b.x, b.y, b.z, b.w), Mathf.Clamp01(t));
		return new Quaternion(q.X, q.Y, q.Z, q.W);
	}
}

public static class Mathf {
	public const float PI = (float)Math.PI;
	public const float Deg2Rad = PI * 2 / 360;

	public static float Sin (float f) => (float)Math.Sin(f);
	public static float Cos (float f) => (float)Math.Cos(f);
	public static float Abs (float f) => Math.Abs(f);
	public static float Max (float a, float b) => Math.Max(a, b);
	public static float Min (float a, float b) => Math.Min(a, b);
	public static int Min (int a, int b) => Math.Min(a, b);
	public static float Floor (float f) => (float)Math.Floor(f);
	public static float Round (float f) => (float)Math.Round(f);
	public static float Clamp (float value, float min, float max) => Math.Max(min, Math.Min(max, value));
	public static float Clamp01 (float value) => Clamp(value, 0, 1);
	public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp01(t);
}

public struct Color {
	public float r, g, b, a;

	public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public struct Rect {
	public float x, y, width, height;

	public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

public struct Bounds {
	public Vector3 center, size;

	public Bounds (Vector3 center, Vector3 size) { this.center = center; this.size = size; }

	public Vector3 min => center - size * 0.5f;
	public Vector3 max => center + size * 0.5f;
}

public static class Random {
	static readonly System.Random random = new System.Random();

	/// <summary>
	/// Returns a value from min up to, but never equal to, max, because NextDouble stays below 1.
	/// Unity's float Range can also return max itself.
	/// </summary>
	public static float Range (float min, float max) => min + (float)random.NextDouble() * (max - min);

	public static Vector3 insideUnitSphere {
		get {
			Vector3 v;
			do v = new Vector3(Range(-1, 1), Range(-1, 1), Range(-1, 1)); while (v.sqrMagnitude > 1);
			return v;
		}
	}
}
}
