// Geometry helpers of the framework: hit tests of points, rectangles, segments and triangles, and a small 3D vector.
using System;
using kairo.unity.m3d4.util3d;

namespace kairo.unity.math
{
	public static class KairoMath
	{
		// Rectangles (x, y, w, h) overlap.
		public static bool CheckHitRect(float x1, float y1, float w1, float h1, float x2, float y2, float w2, float h2)
		{
			return x1 < x2 + w2 && x2 < x1 + w1 && y1 < y2 + h2 && y2 < y1 + h1;
		}

		public static bool CheckHitPointRect(float px, float py, float x, float y, float w, float h)
		{
			return px >= x && px < x + w && py >= y && py < y + h;
		}

		// Point p inside triangle p1 p2 p3, on the x-z plane.
		public static bool CheckHitPointTriangle(Vector3D p, Vector3D p1, Vector3D p2, Vector3D p3)
		{
			float c1 = Cross(p1, p2, p), c2 = Cross(p2, p3, p), c3 = Cross(p3, p1, p);
			return (c1 >= 0 && c2 >= 0 && c3 >= 0) || (c1 <= 0 && c2 <= 0 && c3 <= 0);
		}

		static float Cross(Vector3D a, Vector3D b, Vector3D p)
		{
			return (b.x - a.x) * (p.z - a.z) - (b.z - a.z) * (p.x - a.x);
		}

		// Dot product of (x1-x0, y1-y0) and (x2-x0, y2-y0).
		public static int DotProduct(int x0, int y0, int x1, int y1, int x2, int y2)
		{
			return (x1 - x0) * (x2 - x0) + (y1 - y0) * (y2 - y0);
		}
	}

	public static class BririlinMath
	{
		public static bool CheckHitRect(float x1, float y1, float w1, float h1, float x2, float y2, float w2, float h2)
		{
			return KairoMath.CheckHitRect(x1, y1, w1, h1, x2, y2, w2, h2);
		}

		// Segments (x1,y1)-(x2,y2) and (x3,y3)-(x4,y4) cross; the crossing point goes to hit[0], hit[1].
		public static bool CheckHitLine(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4, float[] hit)
		{
			float d = (x2 - x1) * (y4 - y3) - (y2 - y1) * (x4 - x3);
			if (d == 0) return false;
			float t = ((x3 - x1) * (y4 - y3) - (y3 - y1) * (x4 - x3)) / d;
			float u = ((x3 - x1) * (y2 - y1) - (y3 - y1) * (x2 - x1)) / d;
			if (t < 0 || t > 1 || u < 0 || u > 1) return false;
			if (hit != null)
			{
				hit[0] = x1 + t * (x2 - x1);
				hit[1] = y1 + t * (y2 - y1);
			}
			return true;
		}
	}
}

namespace kairo.unity.m3d4.util3d
{
	public class Vector3D
	{
		public float x, y, z;

		public Vector3D() { }
		public Vector3D(float x, float y, float z) { Set(x, y, z); }
		public void Set(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float GetX() { return x; }
		public float GetZ() { return z; }
		public void Normalize()
		{
			float len = (float)Math.Sqrt(x * x + y * y + z * z);
			if (len == 0) return;
			x /= len; y /= len; z /= len;
		}
	}

	public static class FastMath
	{
		// The bit pattern of a float as an int (negative for negative floats).
		public static int FloatToInnerInt(float v) { return BitConverter.SingleToInt32Bits(v); }
		public static float Sqrt(float v) { return (float)Math.Sqrt(v); }
	}
}
