// Stand-in of the Unity engine: the Matrix4x4 type, as much as GUI.matrix needs.
namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = m.m11 = m.m22 = m.m33 = 1f;
				return m;
			}
		}

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 right = q * Vector3.right * s.x, up = q * Vector3.up * s.y, forward = q * Vector3.forward * s.z;
			Matrix4x4 m = new Matrix4x4();
			m.m00 = right.x; m.m01 = up.x; m.m02 = forward.x; m.m03 = pos.x;
			m.m10 = right.y; m.m11 = up.y; m.m12 = forward.y; m.m13 = pos.y;
			m.m20 = right.z; m.m21 = up.z; m.m22 = forward.z; m.m23 = pos.z;
			m.m33 = 1f;
			return m;
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			float[] x = a.ToArray(), y = b.ToArray(), r = new float[16];
			for (int row = 0; row < 4; row++)
				for (int col = 0; col < 4; col++)
					for (int k = 0; k < 4; k++)
						r[row * 4 + col] += x[row * 4 + k] * y[k * 4 + col];
			return FromArray(r);
		}

		public Vector3 MultiplyPoint(Vector3 v)
		{
			float w = 1f / (m30 * v.x + m31 * v.y + m32 * v.z + m33);
			Vector3 p = MultiplyPoint3x4(v);
			return new Vector3(p.x * w, p.y * w, p.z * w);
		}

		public Vector3 MultiplyPoint3x4(Vector3 v)
		{
			return new Vector3(
				m00 * v.x + m01 * v.y + m02 * v.z + m03,
				m10 * v.x + m11 * v.y + m12 * v.z + m13,
				m20 * v.x + m21 * v.y + m22 * v.z + m23);
		}

		// Gauss-Jordan with partial pivoting; a singular matrix gives zero, as Unity's.
		public Matrix4x4 inverse
		{
			get
			{
				float[] src = ToArray();
				double[,] a = new double[4, 8];
				for (int i = 0; i < 4; i++)
				{
					for (int j = 0; j < 4; j++)
						a[i, j] = src[i * 4 + j];
					a[i, 4 + i] = 1.0;
				}
				for (int col = 0; col < 4; col++)
				{
					int pivot = col;
					for (int i = col + 1; i < 4; i++)
						if (System.Math.Abs(a[i, col]) > System.Math.Abs(a[pivot, col]))
							pivot = i;
					if (System.Math.Abs(a[pivot, col]) < 1e-12)
						return new Matrix4x4();
					for (int j = 0; j < 8; j++)
					{
						double t = a[col, j];
						a[col, j] = a[pivot, j];
						a[pivot, j] = t;
					}
					double p = a[col, col];
					for (int j = 0; j < 8; j++)
						a[col, j] /= p;
					for (int i = 0; i < 4; i++)
					{
						if (i == col)
							continue;
						double f = a[i, col];
						for (int j = 0; j < 8; j++)
							a[i, j] -= f * a[col, j];
					}
				}
				float[] r = new float[16];
				for (int i = 0; i < 4; i++)
					for (int j = 0; j < 4; j++)
						r[i * 4 + j] = (float)a[i, 4 + j];
				return FromArray(r);
			}
		}

		float[] ToArray()
		{
			return new float[] { m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33 };
		}

		static Matrix4x4 FromArray(float[] r)
		{
			Matrix4x4 m;
			m.m00 = r[0]; m.m01 = r[1]; m.m02 = r[2]; m.m03 = r[3];
			m.m10 = r[4]; m.m11 = r[5]; m.m12 = r[6]; m.m13 = r[7];
			m.m20 = r[8]; m.m21 = r[9]; m.m22 = r[10]; m.m23 = r[11];
			m.m30 = r[12]; m.m31 = r[13]; m.m32 = r[14]; m.m33 = r[15];
			return m;
		}
	}
}
