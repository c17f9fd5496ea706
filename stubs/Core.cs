/*
 * Stand-in for the PSM runtime (Sce.PlayStation.Core): the vector, matrix and math types that the
 * game calls, computed for real. Matrix4 keeps its sixteen values column by column, as the
 * sixteen-value constructor takes them, so the last four are the translation.
 */
using System;

namespace Sce.PlayStation.Core
{
	public static class FMath
	{
		public const float PI = (float)Math.PI;

		public static float Cos(float x) { return (float)Math.Cos(x); }
		public static float Sin(float x) { return (float)Math.Sin(x); }
	}

	public struct Vector2
	{
		public float X, Y;

		public static readonly Vector2 One = new Vector2(1.0f, 1.0f);

		public Vector2(float x, float y) { X = x; Y = y; }
	}

	public struct Vector3
	{
		public float X, Y, Z;

		public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

		public Vector3 RotateZ(float angle)
		{
			float c = FMath.Cos(angle), s = FMath.Sin(angle);
			return new Vector3(X * c - Y * s, X * s + Y * c, Z);
		}

		internal float Dot(Vector3 v) { return X * v.X + Y * v.Y + Z * v.Z; }

		internal Vector3 Cross(Vector3 v) { return new Vector3(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X); }

		internal Vector3 Normalize()
		{
			float l = (float)Math.Sqrt(Dot(this));
			return new Vector3(X / l, Y / l, Z / l);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
	}

	public struct Vector4
	{
		public float X, Y, Z, W;

		public static readonly Vector4 One = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);

		public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }

		public float R { get { return X; } set { X = value; } }
		public float G { get { return Y; } set { Y = value; } }
		public float B { get { return Z; } set { Z = value; } }
		public float A { get { return W; } set { W = value; } }
	}

	public struct Matrix4
	{
		private readonly float[] m;

		public Matrix4(float m00, float m01, float m02, float m03,
		               float m10, float m11, float m12, float m13,
		               float m20, float m21, float m22, float m23,
		               float m30, float m31, float m32, float m33)
		{
			m = new float[] { m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33 };
		}

		/// <summary>
		/// The value in row r of column c.
		/// </summary>
		private float this[int c, int r] { get { return m[c * 4 + r]; } }

		public static Matrix4 operator *(Matrix4 a, Matrix4 b)
		{
			float[] p = new float[16];
			for (int c = 0; c < 4; c++)
				for (int r = 0; r < 4; r++)
					for (int k = 0; k < 4; k++)
						p[c * 4 + r] += a[k, r] * b[c, k];
			return new Matrix4(p[0], p[1], p[2], p[3], p[4], p[5], p[6], p[7],
			                   p[8], p[9], p[10], p[11], p[12], p[13], p[14], p[15]);
		}

		public static Matrix4 Translation(Vector3 t)
		{
			return new Matrix4(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, t.X, t.Y, t.Z, 1);
		}

		public static Matrix4 Scale(Vector3 s)
		{
			return new Matrix4(s.X, 0, 0, 0, 0, s.Y, 0, 0, 0, 0, s.Z, 0, 0, 0, 0, 1);
		}

		public static Matrix4 Ortho(float left, float right, float bottom, float top, float near, float far)
		{
			return new Matrix4(2 / (right - left), 0, 0, 0,
			                   0, 2 / (top - bottom), 0, 0,
			                   0, 0, -2 / (far - near), 0,
			                   -(right + left) / (right - left), -(top + bottom) / (top - bottom), -(far + near) / (far - near), 1);
		}

		/// <summary>
		/// The view matrix of a camera at eye looking at target: x along forward × up, y along
		/// the true up, looking down -z.
		/// </summary>
		public static Matrix4 LookAt(Vector3 eye, Vector3 target, Vector3 up)
		{
			Vector3 f = (target - eye).Normalize();
			Vector3 s = f.Cross(up).Normalize();
			Vector3 u = s.Cross(f);
			return new Matrix4(s.X, u.X, -f.X, 0,
			                   s.Y, u.Y, -f.Y, 0,
			                   s.Z, u.Z, -f.Z, 0,
			                   -s.Dot(eye), -u.Dot(eye), f.Dot(eye), 1);
		}
	}
}
