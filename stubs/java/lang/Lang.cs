// java.lang of the framework: boxed numbers, parsing, math, strings, system time, threads, as the ported game code calls them.
using System;
using System.Globalization;
using System.Text;
using System.Threading;

namespace java.lang
{
	public interface JRunnable
	{
		void Run();
	}

	public class JInteger
	{
		public const int MAX_VALUE = int.MaxValue;
		readonly int value_;

		public JInteger(int value) { value_ = value; }
		public int IntValue() { return value_; }
		public static int ParseInt(string s) { return int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture); }
		public static JInteger ValueOf(int v) { return new JInteger(v); }
		public static JInteger ValueOf(string s) { return new JInteger(ParseInt(s)); }
		public static explicit operator int(JInteger v) { return v.value_; }
		public override bool Equals(object o) { return o is JInteger i && i.value_ == value_; }
		public override int GetHashCode() { return value_; }
		public override string ToString() { return value_.ToString(CultureInfo.InvariantCulture); }
	}

	public static class JLong
	{
		public static long ParseLong(string s) { return long.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture); }
	}

	public static class JShort
	{
		public static short ParseShort(string s) { return short.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture); }
	}

	public static class JFloat
	{
		public static float ParseFloat(string s) { return float.Parse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture); }
	}

	public static class JMath
	{
		public static int Abs(int v) { return v < 0 ? -v : v; }
		public static long Abs(long v) { return v < 0 ? -v : v; }
		public static float Abs(float v) { return Math.Abs(v); }
		public static double Abs(double v) { return Math.Abs(v); }
		public static double Sin(double a) { return Math.Sin(a); }
		public static double Cos(double a) { return Math.Cos(a); }
		public static double Sqrt(double a) { return Math.Sqrt(a); }
		public static double ToRadians(double deg) { return deg / 180.0 * Math.PI; }
		public static double ToDegrees(double rad) { return rad * 180.0 / Math.PI; }
	}

	public static class JString
	{
		public static string New(byte[] b) { return b == null ? null : Encoding.UTF8.GetString(b); }
		public static string New(char[] c) { return new string(c); }
		public static string New(string s) { return s; }
		public static string ValueOf(object o) { return o == null ? "null" : o.ToString(); }
		public static string ValueOf(string s) { return s ?? "null"; }
		public static string ValueOf(int v) { return v.ToString(CultureInfo.InvariantCulture); }
		public static string ValueOf(long v) { return v.ToString(CultureInfo.InvariantCulture); }
		public static string ValueOf(char v) { return v.ToString(); }
		public static string ValueOf(char[] v) { return new string(v); }
		public static string ValueOf(bool v) { return v ? "true" : "false"; }
		public static string ValueOf(double v)
		{
			string s = v.ToString("R", CultureInfo.InvariantCulture);
			return (double.IsFinite(v) && s.IndexOfAny(new[] { '.', 'E' }) < 0) ? s + ".0" : s;
		}
		public static string ValueOf(float v)
		{
			string s = v.ToString("R", CultureInfo.InvariantCulture);
			return (float.IsFinite(v) && s.IndexOfAny(new[] { '.', 'E' }) < 0) ? s + ".0" : s;
		}
	}

	public static class StringEx
	{
		public static int Length(string s) { return s.Length; }
		public static char CharAt(this string s, int index) { return s[index]; }
		public static byte[] GetBytes(string s) { return Encoding.UTF8.GetBytes(s); }
		public static string SubstringJ(string s, int begin, int end) { return s.Substring(begin, end - begin); }
	}

	public static class JSystem
	{
		static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		public static long CurrentTimeMillis() { return (long)(DateTime.UtcNow - EPOCH).TotalMilliseconds; }
		public static void Arraycopy(Array src, int srcPos, Array dest, int destPos, int length) { Array.Copy(src, srcPos, dest, destPos, length); }
		public static void Gc() { GC.Collect(); }
	}

	public class JRuntime
	{
		static readonly JRuntime runtime_ = new JRuntime();
		public static JRuntime GetRuntime() { return runtime_; }
		public long TotalMemory() { return Math.Max(GC.GetGCMemoryInfo().TotalCommittedBytes, GC.GetTotalMemory(false)); }
		public long FreeMemory() { return Math.Max(0, TotalMemory() - GC.GetTotalMemory(false)); }
	}

	// A real thread running a JRunnable (or a delegate); an exception ends the thread only, as in Java.
	public class JThread
	{
		readonly Action run_;
		Thread thread_;

		public JThread(JRunnable r) { run_ = r.Run; }
		public JThread(Action a) { run_ = a; }
		public void Start()
		{
			thread_ = new Thread(() =>
			{
				try { run_(); }
				catch (Exception e) { kairo.unity.util.Log.Error(e); }
			}) { IsBackground = true };
			thread_.Start();
		}
		public static void Sleep(long ms) { Thread.Sleep((int)Math.Max(0, ms)); }
		public static void Yield() { Thread.Yield(); }
	}
}
