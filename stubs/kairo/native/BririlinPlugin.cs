// Stand-in for the native language panel and toasts: the panel closes at once keeping the current choice; toasts are kept in a list.
using System.Collections.Generic;

namespace kairo.unity.native
{
	public static class BririlinPlugin
	{
		public static readonly List<string> Toasts = new List<string>();
		static string[] result_;

		// result: {index chosen as text, its name}; negative indexes are the panel's other buttons (not offered here).
		public static void StartLanguagePanel(string[] names, int now, string downloadUrl, int mode)
		{
			result_ = new string[] { "" + now, names != null && now >= 0 && now < names.Length ? names[now] : null };
		}

		public static bool IsLanguagePanelFinish()
		{
			return result_ != null;
		}

		public static string[] GetLanguagePanelResult()
		{
			string[] r = result_;
			result_ = null;
			return r;
		}

		public static void ShowToast(string text, int duration)
		{
			lock (Toasts) Toasts.Add(text);
		}
	}
}
