// The game's language state. The game's texts are Japanese; a language pack maps them to another language.
// Pack format (UTF-8 text, one entry a line): "#title<TAB>name", "#author<TAB>name", "#code<TAB>language code" headers,
// then "source<TAB>translation" lines, line breaks and tabs written \n and \t. System packs are res/lang/*.csv (HostSettings.DataDir);
// "ja" is the built-in Japanese.
// A saved choice is kept in the preferences ("language": the pack file, then the downloaded pack's location) and a downloaded
// pack in the storage (_custom_lang_pack.csv); the game starts with it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using kairo.unity.io;
using kairo.unity.native;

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
		const string PREF_LANGUAGE = "language";
		const string CUSTOM_PACK = "_custom_lang_pack.csv";
		static readonly object lock_ = new object();
		static string file_ = JAPANESE;
		static string code_ = JAPANESE;
		static string customLocation_;
		static Dictionary<string, string> pack_;
		static readonly List<string> used_ = new List<string>();
		static readonly HashSet<string> usedSet_ = new HashSet<string>();

		static Language()
		{
			byte[] saved = KairoPlugin.GetPreference(PREF_LANGUAGE);
			if (saved == null) return;
			string[] s = Encoding.UTF8.GetString(saved).Split('\n');
			if (s[1].Length > 0) customLocation_ = s[1];
			SetLanguagePack(s[0], null, false);
		}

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
				else if (!key.StartsWith("#", StringComparison.Ordinal)) info.texts_[Unescape(key)] = Unescape(value);
			}
			return info;
		}

		static string Escape(string text) { return text.Replace("\n", "\\n").Replace("\t", "\\t"); }
		static string Unescape(string text) { return text.Replace("\\n", "\n").Replace("\\t", "\t"); }

		// Selects a pack: "ja" is Japanese, a system pack file, or (with data) a downloaded pack from that location, which is
		// kept for the next choices; save keeps the choice for the next start.
		public static bool SetLanguagePack(string file, byte[] data, bool save)
		{
			try
			{
				if (data == null && file == JAPANESE)
				{
					lock (lock_) { pack_ = null; file_ = code_ = JAPANESE; }
					return Keep(save);
				}
				if (data == null) data = file == customLocation_ ? Storage.Read(1, false, CUSTOM_PACK) : File.ReadAllBytes(Path.Combine(LangDir(), Path.GetFileName(file)));
				else
				{
					customLocation_ = file;
					if (save) Storage.Write(1, false, CUSTOM_PACK, data);
				}
				LanguagePackInfo info = GetLanguagePackInfo(data);
				lock (lock_)
				{
					pack_ = info.texts_;
					file_ = file;
					code_ = info.Code ?? ("*" + Path.GetFileNameWithoutExtension(file));
				}
				return Keep(save);
			}
			catch (Exception e)
			{
				Log.Error(e);
				return false;
			}
		}

		static bool Keep(bool save)
		{
			if (save) KairoPlugin.SetPreference(PREF_LANGUAGE, Encoding.UTF8.GetBytes(file_ + "\n" + customLocation_));
			return true;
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
					string key = Escape(t);
					o.Append(key).Append('\t').Append(Escape(japanese ? t : TranslateText(t, true))).Append('\n');
					if (c != null && pack_.TryGetValue(t, out string tr)) c.Append(key).Append('\t').Append(Escape(tr)).Append('\n');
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
