// Curves for animation: easing between two values over frames, and quadratic bezier points (t in 0..DEFAULT_DIVIDE).
using System;

namespace kairo.unity.graph
{
	public static class Graph
	{
		public const int DEFAULT_DIVIDE = 4096;

		// Progress 0..1 at frame of duration; easing > 0 decelerates (ease-out), < 0 accelerates (ease-in), 0 is linear, |easing| up to 100.
		static double Curve(double frame, double duration, double easing)
		{
			double t = duration <= 0 ? 1 : Math.Max(0, Math.Min(1, frame / duration));
			double k = 1 + Math.Abs(easing) / 50.0;
			if (easing > 0) return 1 - Math.Pow(1 - t, k);
			if (easing < 0) return Math.Pow(t, k);
			return t;
		}

		public static int Easing(int start, int end, int duration, int frame, int easing = 0)
		{
			return start + (int)((end - start) * Curve(frame, duration, easing));
		}

		public static long Easing(long start, long end, long duration, long frame, long easing = 0)
		{
			return start + (long)((end - start) * Curve(frame, duration, easing));
		}

		public static float Easing(float start, float end, float duration, float frame, float easing = 0)
		{
			return start + (float)((end - start) * Curve(frame, duration, easing));
		}

		// Point at t / DEFAULT_DIVIDE on the quadratic bezier (x1,y1)-(x2,y2)-(x3,y3), written into ret[0], ret[1].
		public static int[] Bezier(int x1, int y1, int x2, int y2, int x3, int y3, int t, int[] ret)
		{
			if (ret == null) ret = new int[2];
			long u = DEFAULT_DIVIDE - t, d = (long)DEFAULT_DIVIDE * DEFAULT_DIVIDE;
			ret[0] = (int)((u * u * x1 + 2 * u * t * x2 + (long)t * t * x3) / d);
			ret[1] = (int)((u * u * y1 + 2 * u * t * y2 + (long)t * t * y3) / d);
			return ret;
		}
	}
}
