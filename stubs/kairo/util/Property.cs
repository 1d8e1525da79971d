// Save data record of the framework: arrays of sub-records, ints, longs, strings and byte blocks, serialized with StreamUtil.
using System;
using java.io;

namespace kairo.unity.util
{
	public class Property
	{
		public Property[] pros;
		public int[] ints;
		public long[] lngs;
		public string[] strs;
		public byte[][] bins;

		// An empty sub-record with room for size ints.
		public Property(int size) : this(null, new int[size], null, null, null) { }

		// A record holding copies of the defaults.
		public Property(Property[] p, int[] i, long[] l, string[] s, byte[][] b)
		{
			pros = new Property[p == null ? 0 : p.Length];
			for (int n = 0; n < pros.Length; n++) pros[n] = p[n] == null ? null : p[n].Copy();
			ints = (int[])(i ?? new int[0]).Clone();
			lngs = (long[])(l ?? new long[0]).Clone();
			strs = (string[])(s ?? new string[0]).Clone();
			bins = new byte[b == null ? 0 : b.Length][];
			for (int n = 0; n < bins.Length; n++) bins[n] = b[n] == null ? null : (byte[])b[n].Clone();
		}

		public static Property Create(Property[] p, int[] i, long[] l, string[] s, byte[][] b) { return new Property(p, i, l, s, b); }

		Property Copy() { return new Property(pros, ints, lngs, strs, bins); }

		public byte[] ToByteArray()
		{
			ByteArrayOutputStream os = new ByteArrayOutputStream();
			Write(os);
			return os.ToByteArray();
		}

		// Reads a record written by ToByteArray; entries the data lacks keep their defaults, null blocks become empty.
		public void Load(byte[] data)
		{
			Read(new ByteArrayInputStream(data));
			for (int n = 0; n < bins.Length; n++) if (bins[n] == null) bins[n] = new byte[0];
		}

		internal void Write(OutputStream os)
		{
			StreamUtil.WriteInt(os, pros.Length);
			foreach (Property p in pros) StreamUtil.Write(os, p == null ? null : p.ToByteArray(), true);
			StreamUtil.WriteInt(os, ints.Length);
			foreach (int v in ints) StreamUtil.WriteInt(os, v);
			StreamUtil.WriteInt(os, lngs.Length);
			foreach (long v in lngs) StreamUtil.WriteLong(os, v);
			StreamUtil.WriteInt(os, strs.Length);
			foreach (string v in strs)
			{
				StreamUtil.WriteBoolean(os, v != null);
				if (v != null) StreamUtil.WriteString(os, v);
			}
			StreamUtil.WriteInt(os, bins.Length);
			foreach (byte[] v in bins) StreamUtil.Write(os, v, true);
		}

		internal void Read(InputStream s)
		{
			int n = StreamUtil.ReadInt(s);
			Fit(ref pros, n);
			for (int i = 0; i < n; i++)
			{
				byte[] b = StreamUtil.Read(s, true);
				if (pros[i] == null) pros[i] = new Property(0);
				pros[i].Load(b);
			}
			n = StreamUtil.ReadInt(s);
			Fit(ref ints, n);
			for (int i = 0; i < n; i++) ints[i] = StreamUtil.ReadInt(s);
			n = StreamUtil.ReadInt(s);
			Fit(ref lngs, n);
			for (int i = 0; i < n; i++) lngs[i] = StreamUtil.ReadLong(s);
			n = StreamUtil.ReadInt(s);
			Fit(ref strs, n);
			for (int i = 0; i < n; i++) strs[i] = StreamUtil.ReadBoolean(s) ? StreamUtil.ReadString(s) : null;
			n = StreamUtil.ReadInt(s);
			Fit(ref bins, n);
			for (int i = 0; i < n; i++) bins[i] = StreamUtil.Read(s, true);
		}

		static void Fit<T>(ref T[] a, int n) { if (a.Length < n) Array.Resize(ref a, n); }
	}

	// The same record with its values held in Secure* wrappers.
	public class SecureProperty
	{
		public SecureProperty[] pros;
		public SecureInt[] ints;
		public SecureLong[] lngs;
		public SecureString[] strs;
		public byte[][] bins;

		SecureProperty() { }
		public SecureProperty(SecureProperty[] p, int[] i, long[] l, string[] s, byte[][] b)
		{
			From(new Property(null, i, l, s, b));
			pros = Array.ConvertAll(p ?? new SecureProperty[0], v => v == null ? null : new SecureProperty().From(v.ToProperty()));
		}

		SecureProperty From(Property p)
		{
			pros = Array.ConvertAll(p.pros, v => v == null ? null : new SecureProperty().From(v));
			ints = Array.ConvertAll(p.ints, v => new SecureInt(v));
			lngs = Array.ConvertAll(p.lngs, v => new SecureLong(v));
			strs = Array.ConvertAll(p.strs, v => v == null ? null : new SecureString(v));
			bins = p.bins;
			return this;
		}

		Property ToProperty()
		{
			Property p = new Property(null, Array.ConvertAll(ints, v => v == null ? 0 : v.Get()), Array.ConvertAll(lngs, v => v == null ? 0L : v.Get()),
				Array.ConvertAll(strs, v => v == null ? null : v.Get()), bins);
			p.pros = Array.ConvertAll(pros, v => v == null ? null : v.ToProperty());
			return p;
		}

		public byte[] ToByteArray() { return ToProperty().ToByteArray(); }

		public void Load(byte[] data)
		{
			Property p = ToProperty();
			p.Load(data);
			From(p);
		}
	}
}
