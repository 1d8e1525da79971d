// Big-endian reading and writing of numbers, strings and byte blocks on java.io streams (the layout of Java's DataInput/DataOutput).
using System;
using System.IO;
using System.Text;
using java.io;

namespace kairo.unity.util
{
	public static class StreamUtil
	{
		static int Next(InputStream s)
		{
			int b = s.Read();
			if (b < 0) throw new EndOfStreamException();
			return b;
		}

		static void ReadFully(InputStream s, byte[] b)
		{
			int off = 0;
			while (off < b.Length)
			{
				int n = s.Read(b, off, b.Length - off);
				if (n <= 0) throw new EndOfStreamException();
				off += n;
			}
		}

		public static bool ReadBoolean(InputStream s) { return Next(s) != 0; }
		public static sbyte ReadByte(InputStream s) { return (sbyte)Next(s); }
		public static short ReadShort(InputStream s) { return (short)((Next(s) << 8) | Next(s)); }
		public static int ReadInt(InputStream s) { return (Next(s) << 24) | (Next(s) << 16) | (Next(s) << 8) | Next(s); }
		public static long ReadLong(InputStream s) { return ((long)ReadInt(s) << 32) | (uint)ReadInt(s); }
		public static float ReadFloat(InputStream s) { return BitConverter.Int32BitsToSingle(ReadInt(s)); }

		public static string ReadString(InputStream s)
		{
			int len = (Next(s) << 8) | Next(s);
			if (len == 0xFFFF) len = ReadInt(s);
			byte[] b = new byte[len];
			ReadFully(s, b);
			return Encoding.UTF8.GetString(b);
		}

		// Whole rest of the stream.
		public static byte[] Read(InputStream s)
		{
			ByteArrayOutputStream bos = new ByteArrayOutputStream();
			byte[] buf = new byte[8192];
			int n;
			while ((n = s.Read(buf, 0, buf.Length)) > 0) bos.Write(buf, 0, n);
			return bos.ToByteArray();
		}

		// A block written by Write(os, b, true) (int length first), or the rest of the stream.
		public static byte[] Read(InputStream s, bool withLength)
		{
			if (!withLength) return Read(s);
			byte[] b = new byte[Math.Max(0, ReadInt(s))];
			ReadFully(s, b);
			return b;
		}

		public static void WriteBoolean(OutputStream s, bool v) { s.Write(v ? 1 : 0); }
		public static void WriteByte(OutputStream s, int v) { s.Write(v & 0xFF); }
		public static void WriteShort(OutputStream s, int v) { s.Write((v >> 8) & 0xFF); s.Write(v & 0xFF); }
		public static void WriteInt(OutputStream s, int v)
		{
			s.Write((v >> 24) & 0xFF); s.Write((v >> 16) & 0xFF); s.Write((v >> 8) & 0xFF); s.Write(v & 0xFF);
		}
		public static void WriteLong(OutputStream s, long v) { WriteInt(s, (int)(v >> 32)); WriteInt(s, (int)v); }
		public static void WriteFloat(OutputStream s, float v) { WriteInt(s, BitConverter.SingleToInt32Bits(v)); }

		public static void WriteString(OutputStream s, string v)
		{
			byte[] b = Encoding.UTF8.GetBytes(v ?? "");
			if (b.Length < 0xFFFF) WriteShort(s, b.Length);
			else { WriteShort(s, 0xFFFF); WriteInt(s, b.Length); }
			s.Write(b, 0, b.Length);
		}

		// A byte block; withLength puts its length first (null is written as an empty block).
		public static void Write(OutputStream s, byte[] b, bool withLength)
		{
			b = b ?? new byte[0];
			if (withLength) WriteInt(s, b.Length);
			s.Write(b, 0, b.Length);
		}
	}
}
