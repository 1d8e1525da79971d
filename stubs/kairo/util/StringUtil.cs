// Text helpers of the framework: literal split and replace, "<0>..<n>" argument filling, padding, table lines from a jar.
using System;
using System.Collections.Generic;
using System.Text;
using kairo.unity.io;

namespace kairo.unity.util
{
	public static class StringUtil
	{
		// Splits on a literal delimiter, keeping empty fields (also trailing ones).
		public static string[] Split(string src, string delim) { return src.Split(delim); }

		// trim: trims each field; skipEmpty: drops empty fields; skipLastEmpty: drops one empty last field.
		public static string[] Split(string src, string delim, bool trim, bool skipEmpty, bool skipLastEmpty)
		{
			List<string> r = new List<string>();
			foreach (string s in src.Split(delim))
			{
				string f = trim ? s.Trim() : s;
				if (skipEmpty && f.Length == 0) continue;
				r.Add(f);
			}
			if (skipLastEmpty && r.Count > 0 && r[r.Count - 1].Length == 0) r.RemoveAt(r.Count - 1);
			return r.ToArray();
		}

		public static string Replace(string src, string from, string to)
		{
			if (src == null || string.IsNullOrEmpty(from)) return src;
			return src.Replace(from, to ?? "");
		}

		// Fills "<0>", "<1>", ... with the TAB-separated fields of args.
		public static string Replace(string src, string args)
		{
			if (src == null || args == null) return src;
			string[] a = args.Split('\t');
			for (int i = 0; i < a.Length; i++) src = src.Replace("<" + i + ">", a[i]);
			return src;
		}

		// Pads str on the left to len characters.
		public static string FormatString(string str, int len) { return FormatString(str, len, ' '); }
		public static string FormatString(string str, int len, char padding) { return str.PadLeft(len, padding); }

		// The non-empty lines of a text entry of a jar (UTF-8).
		public static string[] LoadStringArray(JarInflater jar, string name)
		{
			java.io.InputStream s = jar.GetInputStream(name);
			try
			{
				string text = Encoding.UTF8.GetString(StreamUtil.Read(s)).TrimStart('\uFEFF');
				List<string> lines = new List<string>();
				foreach (string line in text.Split('\n'))
				{
					string l = line.TrimEnd('\r');
					if (l.Length > 0) lines.Add(l);
				}
				return lines.ToArray();
			}
			finally
			{
				s.Close();
			}
		}
	}
}
