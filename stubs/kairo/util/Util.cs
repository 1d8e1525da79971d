// Small utilities of the framework: bit flags, value wrappers, log, time, base64, resource versions, a fast list.
using System;
using System.Collections;
using System.Collections.Generic;

namespace kairo.unity.util
{
	public static class BitUtil
	{
		public static bool Check(int flags, int bits) { return (flags & bits) != 0; }
		public static int On(int flags, int bits) { return flags | bits; }
		public static int Off(int flags, int bits) { return flags & ~bits; }
	}

	// Values kept behind a wrapper so they are not plain fields in memory (no obfuscation here).
	public class SecureInt
	{
		readonly int value_;
		public SecureInt() { }
		public SecureInt(int value) { value_ = value; }
		public int Get() { return value_; }
		public static implicit operator SecureInt(int v) { return new SecureInt(v); }
		public static implicit operator int(SecureInt v) { return v.value_; }
		public override string ToString() { return value_.ToString(); }
	}

	public class SecureLong
	{
		readonly long value_;
		public SecureLong() { }
		public SecureLong(long value) { value_ = value; }
		public long Get() { return value_; }
		public static implicit operator SecureLong(long v) { return new SecureLong(v); }
		public static implicit operator long(SecureLong v) { return v.value_; }
		public override string ToString() { return value_.ToString(); }
	}

	public class SecureString
	{
		readonly string value_;
		public SecureString() { value_ = ""; }
		public SecureString(string value) { value_ = value; }
		public string Get() { return value_; }
		public static SecureString ValueOf(string s) { return new SecureString(s); }
		public static string ToString(SecureString s) { return s == null ? null : s.value_; }
		public bool StartsWith(string s) { return value_.StartsWith(s, StringComparison.Ordinal); }
		public bool EndsWith(string s) { return value_.EndsWith(s, StringComparison.Ordinal); }
		public int IndexOf(string s) { return value_.IndexOf(s, StringComparison.Ordinal); }
		public int IndexOf(char c) { return value_.IndexOf(c); }
		public int Length() { return value_.Length; }
		public static implicit operator string(SecureString s) { return s == null ? null : s.value_; }
		public static explicit operator SecureString(string s) { return s == null ? null : new SecureString(s); }
		public override string ToString() { return value_; }
	}

	public static class Log
	{
		public static void Info(object msg) { System.Diagnostics.Trace.WriteLine(msg); }
		public static void Info(object msg, object arg) { System.Diagnostics.Trace.WriteLine(arg == null ? msg : msg + " " + arg); }
		public static void Print(object msg) { System.Diagnostics.Trace.WriteLine(msg); }
		public static void Error(object msg) { Console.Error.WriteLine(msg); }
	}

	public static class ClockTime
	{
		public static long GetTime() { return java.lang.JSystem.CurrentTimeMillis(); }
	}

	public static class Base64
	{
		public static byte[] Decode(string s) { return Convert.FromBase64String(s.Trim()); }
	}

	public static class ResourceUtil
	{
		// Version suffix of the resource file names (interface<v>.dat ...); the shipped files carry none.
		public static readonly string[] VERSION_RESOURCE = { "" };
	}

	public class FastVector<T> : IEnumerable<T>
	{
		readonly List<T> list_ = new List<T>();

		public int Size() { return list_.Count; }
		public T ElementAt(int index) { return list_[index]; }
		public T FirstElement() { return list_[0]; }
		public T LastElement() { return list_[list_.Count - 1]; }
		public void Add(T obj) { list_.Add(obj); }
		public void AddElement(T obj) { list_.Add(obj); }
		public void InsertElementAt(T obj, int index) { list_.Insert(index, obj); }
		public bool Contains(T obj) { return list_.Contains(obj); }
		public bool RemoveElement(T obj) { return list_.Remove(obj); }
		public void RemoveElementAt(int index) { list_.RemoveAt(index); }
		public void RemoveAllElements() { list_.Clear(); }
		// Empties the list but keeps its storage for reuse.
		public void RemoveAllElementsKeep() { list_.Clear(); }
		public IEnumerator<T> GetEnumerator() { return list_.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return list_.GetEnumerator(); }
	}

	public class FastVector : FastVector<object> { }
}
