// Stand-in for the renderer: a 2D affine matrix (x' = A*x + C*y + Tx, y' = B*x + D*y + Ty), real maths.
using System;

namespace kairo.unity.ui
{
	public class Matrix
	{
		public float A = 1, B, C, D = 1, Tx, Ty;

		public Matrix() { }
		public Matrix(Matrix m) { Set(m); }

		public Matrix Set(Matrix m)
		{
			if (m == null) { A = D = 1; B = C = Tx = Ty = 0; return this; }
			A = m.A; B = m.B; C = m.C; D = m.D; Tx = m.Tx; Ty = m.Ty;
			return this;
		}

		// this = m * this (m applied after this)
		public Matrix PostConcat(Matrix m)
		{
			float a = m.A * A + m.C * B, b = m.B * A + m.D * B;
			float c = m.A * C + m.C * D, d = m.B * C + m.D * D;
			float tx = m.A * Tx + m.C * Ty + m.Tx, ty = m.B * Tx + m.D * Ty + m.Ty;
			A = a; B = b; C = c; D = d; Tx = tx; Ty = ty;
			return this;
		}

		// this = this * m (m applied before this)
		public Matrix PreConcat(Matrix m)
		{
			Matrix r = new Matrix(m).PostConcat(this);
			return Set(r);
		}

		public Matrix PostTranslate(float x, float y) { Tx += x; Ty += y; return this; }
		public Matrix PostScale(float sx, float sy, float px, float py) { return PostConcat(Scale(sx, sy, px, py)); }
		public Matrix PostRotate(float degrees, float px, float py) { return PostConcat(Rotate(degrees, px, py)); }

		public float MapX(float x, float y) { return A * x + C * y + Tx; }
		public float MapY(float x, float y) { return B * x + D * y + Ty; }

		public static Matrix Translate(float x, float y) { Matrix m = new Matrix(); m.Tx = x; m.Ty = y; return m; }

		public static Matrix Scale(float sx, float sy, float px, float py)
		{
			Matrix m = new Matrix();
			m.A = sx; m.D = sy; m.Tx = px - sx * px; m.Ty = py - sy * py;
			return m;
		}

		public static Matrix Rotate(float degrees, float px, float py)
		{
			double r = degrees * Math.PI / 180.0;
			float cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
			Matrix m = new Matrix();
			m.A = cos; m.B = sin; m.C = -sin; m.D = cos;
			m.Tx = px - cos * px + sin * py; m.Ty = py - sin * px - cos * py;
			return m;
		}

		// Temporary variants: the game pushes them at once; a fresh matrix each call keeps them independent.
		public static Matrix TranslateTemporary(float x, float y) { return Translate(x, y); }
		public static Matrix ScaleTemporary(float sx, float sy, float px, float py) { return Scale(sx, sy, px, py); }
		public static Matrix RotateTemporary(float degrees, float px, float py) { return Rotate(degrees, px, py); }
	}
}
