/*
 * Stand-in for Unity's Matrix4x4: a 4x4 float matrix (mRowColumn fields), identity, TRS/SetTRS, the
 * inverse and the product. Only the members the game calls.
 */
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
				m.m00 = 1f;
				m.m11 = 1f;
				m.m22 = 1f;
				m.m33 = 1f;
				return m;
			}
		}

		public float this[int row, int column]
		{
			get
			{
				// Any index outside 0..15 reads m33 here, and the setter below writes m33; Unity
				// throws IndexOutOfRangeException instead.
				switch (row * 4 + column)
				{
					case 0: return m00; case 1: return m01; case 2: return m02; case 3: return m03;
					case 4: return m10; case 5: return m11; case 6: return m12; case 7: return m13;
					case 8: return m20; case 9: return m21; case 10: return m22; case 11: return m23;
					case 12: return m30; case 13: return m31; case 14: return m32; default: return m33;
				}
			}
			set
			{
				switch (row * 4 + column)
				{
					case 0: m00 = value; break; case 1: m01 = value; break; case 2: m02 = value; break; case 3: m03 = value; break;
					case 4: m10 = value; break; case 5: m11 = value; break; case 6: m12 = value; break; case 7: m13 = value; break;
					case 8: m20 = value; break; case 9: m21 = value; break; case 10: m22 = value; break; case 11: m23 = value; break;
					case 12: m30 = value; break; case 13: m31 = value; break; case 14: m32 = value; break; default: m33 = value; break;
				}
			}
		}

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Matrix4x4 m = new Matrix4x4();
			m.SetTRS(pos, q, s);
			return m;
		}

		// Gauss-Jordan elimination; a singular matrix gives all zeros, as in Unity.
		public Matrix4x4 inverse
		{
			get
			{
				double[,] a = new double[4, 8];
				for (int i = 0; i < 4; i++)
				{
					for (int j = 0; j < 4; j++)
					{
						a[i, j] = this[i, j];
					}
					a[i, 4 + i] = 1.0;
				}
				for (int col = 0; col < 4; col++)
				{
					int pivot = col;
					for (int i = col + 1; i < 4; i++)
					{
						if (System.Math.Abs(a[i, col]) > System.Math.Abs(a[pivot, col]))
						{
							pivot = i;
						}
					}
					if (System.Math.Abs(a[pivot, col]) < 1e-12)
					{
						return new Matrix4x4();
					}
					for (int j = 0; j < 8; j++)
					{
						double t = a[col, j];
						a[col, j] = a[pivot, j];
						a[pivot, j] = t;
					}
					double p = a[col, col];
					for (int j = 0; j < 8; j++)
					{
						a[col, j] /= p;
					}
					for (int i = 0; i < 4; i++)
					{
						if (i != col && a[i, col] != 0.0)
						{
							double f = a[i, col];
							for (int j = 0; j < 8; j++)
							{
								a[i, j] -= f * a[col, j];
							}
						}
					}
				}
				Matrix4x4 r = new Matrix4x4();
				for (int i = 0; i < 4; i++)
				{
					for (int j = 0; j < 4; j++)
					{
						r[i, j] = (float)a[i, 4 + j];
					}
				}
				return r;
			}
		}

		// Translation * rotation * scale.
		public void SetTRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			float xx = q.x * q.x, yy = q.y * q.y, zz = q.z * q.z;
			float xy = q.x * q.y, xz = q.x * q.z, yz = q.y * q.z;
			float wx = q.w * q.x, wy = q.w * q.y, wz = q.w * q.z;
			m00 = (1f - 2f * (yy + zz)) * s.x;
			m01 = 2f * (xy - wz) * s.y;
			m02 = 2f * (xz + wy) * s.z;
			m03 = pos.x;
			m10 = 2f * (xy + wz) * s.x;
			m11 = (1f - 2f * (xx + zz)) * s.y;
			m12 = 2f * (yz - wx) * s.z;
			m13 = pos.y;
			m20 = 2f * (xz - wy) * s.x;
			m21 = 2f * (yz + wx) * s.y;
			m22 = (1f - 2f * (xx + yy)) * s.z;
			m23 = pos.z;
			m30 = 0f;
			m31 = 0f;
			m32 = 0f;
			m33 = 1f;
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 r = new Matrix4x4();
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					r[i, j] = a[i, 0] * b[0, j] + a[i, 1] * b[1, j] + a[i, 2] * b[2, j] + a[i, 3] * b[3, j];
				}
			}
			return r;
		}
	}
}
