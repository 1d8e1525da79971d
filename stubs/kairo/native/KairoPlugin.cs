// Stand-in for the framework's native (Android/iOS) plugin: preferences in a file in HostSettings.SaveDir, no safe-area insets, a strong draw device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace kairo.unity.native
{
	public static class KairoPlugin
	{
		static Dictionary<string, byte[]> prefs_;
		static string prefsFile_;

		// preferences.txt: one preference a line, "key<TAB>base64 of the value".
		static string PrefsFile { get { return Path.Combine(HostSettings.SaveDir, "preferences.txt"); } }

		static Dictionary<string, byte[]> Prefs()
		{
			if (prefs_ != null && prefsFile_ == PrefsFile) return prefs_;
			prefs_ = new Dictionary<string, byte[]>();
			prefsFile_ = PrefsFile;
			if (File.Exists(PrefsFile))
			{
				foreach (string line in File.ReadAllLines(PrefsFile, Encoding.UTF8))
				{
					int t = line.IndexOf('\t');
					if (t > 0) prefs_[line.Substring(0, t)] = Convert.FromBase64String(line.Substring(t + 1));
				}
			}
			return prefs_;
		}

		public static byte[] GetPreference(string key)
		{
			lock (typeof(KairoPlugin))
			{
				byte[] v;
				return Prefs().TryGetValue(key, out v) ? v : null;
			}
		}

		// A null value removes the preference.
		public static void SetPreference(string key, byte[] value)
		{
			lock (typeof(KairoPlugin))
			{
				if (value == null) Prefs().Remove(key);
				else Prefs()[key] = value;
				Directory.CreateDirectory(HostSettings.SaveDir);
				File.WriteAllLines(PrefsFile, Prefs().Select(p => p.Key + "\t" + Convert.ToBase64String(p.Value)), Encoding.UTF8);
			}
		}

		public static string[] GetPreferenceKeys()
		{
			lock (typeof(KairoPlugin)) return Prefs().Keys.ToArray();
		}

		// Insets {left, top, right, bottom} of the screen's unsafe edges: a plain window has none.
		public static int[] GetSafeArea(bool landscape)
		{
			return new int[4];
		}

		public static bool IsWeakDrawDevice()
		{
			return false;
		}
	}
}
