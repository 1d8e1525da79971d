// The game's language state. The game's texts are Japanese; a language pack maps them to another language.
// Pack format (UTF-8 text, one entry a line): "#title<TAB>name", "#author<TAB>name", "#code<TAB>language code" headers,
// then "source<TAB>translation" lines. System packs are res/lang/*.csv (HostSettings.DataDir); "ja" is the built-in Japanese.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace kairo.unity.util
{
	public static class Language
	{
		public class LanguagePackInfo
		{
			public string Title;
			public string Author;
			public string Code;
			internal Dictionary<string, string> texts_ = new Dictionary<string, string>();
		}

		const string JAPANESE = "ja";
		static readonly object lock_ = new object();
		static string file_ = JAPANESE;
		static string code_ = JAPANESE;
		static string customLocation_;
		static Dictionary<string, string> pack_;
		static readonly List<string> used_ = new List<string>();
		static readonly HashSet<string> usedSet_ = new HashSet<string>();

		static string LangDir() { return Path.Combine(kairo.HostSettings.DataDir, "lang"); }

		public static bool Japanese() { return code_.StartsWith(JAPANESE, StringComparison.Ordinal); }
		public static bool English() { return !Japanese(); }
		public static string GetLanguageCode() { return code_; }
		public static string GetLanguagePackFile() { return file_; }
		public static string GetCustomLanguagePackLocation() { return customLocation_; }
		public static bool IsLanguageSwitch() { return GetSystemLanguagePackFiles().Length > 1; }
		// Making a pack template needs the maker's server; the stand-in server offers none.
		public static bool IsLanguageCreate() { return false; }

		// {name, file} of each system pack, Japanese first.
		public static string[][] GetSystemLanguagePackFiles()
		{
			List<string[]> r = new List<string[]> { new[] { "日本語", JAPANESE } };
			if (Directory.Exists(LangDir()))
			{
				string[] files = Directory.GetFiles(LangDir(), "*.csv");
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string f in files)
				{
					LanguagePackInfo info = GetLanguagePackInfo(File.ReadAllBytes(f));
					r.Add(new[] { info.Title ?? Path.GetFileNameWithoutExtension(f), Path.GetFileName(f) });
				}
			}
			return r.ToArray();
		}

		public static LanguagePackInfo GetLanguagePackInfo(byte[] csv)
		{
			LanguagePackInfo info = new LanguagePackInfo();
			foreach (string raw in Encoding.UTF8.GetString(csv).TrimStart('\uFEFF').Split('\n'))
			{
				string line = raw.TrimEnd('\r');
				int tab = line.IndexOf('\t');
				if (tab <= 0) continue;
				string key = line.Substring(0, tab), value = line.Substring(tab + 1);
				if (key == "#title") info.Title = value;
				else if (key == "#author") info.Author = value;
				else if (key == "#code") info.Code = value;
				else if (!key.StartsWith("#", StringComparison.Ordinal)) info.texts_[key.Replace("\\n", "\n")] = value.Replace("\\n", "\n");
			}
			return info;
		}

		// Selects a pack: "ja" is Japanese, a system pack file, or (with data) a downloaded pack from that location.
		public static bool SetLanguagePack(string file, byte[] data, bool save)
		{
			try
			{
				if (data == null && file == JAPANESE)
				{
					lock (lock_) { pack_ = null; file_ = code_ = JAPANESE; }
					return true;
				}
				if (data == null) data = File.ReadAllBytes(Path.Combine(LangDir(), Path.GetFileName(file)));
				else customLocation_ = file;
				LanguagePackInfo info = GetLanguagePackInfo(data);
				lock (lock_)
				{
					pack_ = info.texts_;
					file_ = file;
					code_ = info.Code ?? ("*" + Path.GetFileNameWithoutExtension(file));
				}
				return true;
			}
			catch (Exception e)
			{
				Log.Error(e);
				return false;
			}
		}

		// A pack template of the texts the game has asked for so far: org holds them in Japanese (or as now shown),
		// copy the current pack's translations (null when none is loaded).
		public static void MakeLangPackTemplate(bool japanese, int version, out string file, out string org, out string copy, bool withHeader)
		{
			StringBuilder o = new StringBuilder(), c = pack_ == null ? null : new StringBuilder();
			if (withHeader) o.Append("#title\t\n#author\t\n#code\t\n");
			lock (lock_)
			{
				foreach (string t in used_)
				{
					string key = t.Replace("\n", "\\n");
					o.Append(key).Append('\t').Append((japanese ? t : TranslateText(t, true)).Replace("\n", "\\n")).Append('\n');
					if (c != null && pack_.TryGetValue(t, out string tr)) c.Append(key).Append('\t').Append(tr.Replace("\n", "\\n")).Append('\n');
				}
			}
			file = "langpack_" + version + ".csv";
			org = o.ToString();
			copy = c?.ToString();
		}

		public static string TranslateText(string text, bool record)
		{
			if (text == null) return null;
			lock (lock_)
			{
				if (record && usedSet_.Add(text)) used_.Add(text);
				return pack_ != null && pack_.TryGetValue(text, out string tr) ? tr : text;
			}
		}

		public static string LT(string text) { return TranslateText(text, true); }
		// empty args fill nothing: callers fill "<0>" themselves afterwards
		public static string LT(string text, string args) { return string.IsNullOrEmpty(args) ? TranslateText(text, true) : StringUtil.Replace(TranslateText(text, true), args); }
		public static string LT(string text, long arg) { return LT(text, arg.ToString()); }
	}

	public static class KairoText
	{
		public static string LT(string text) { return Language.LT(text); }
	}
}
