// Stand-in for the native language panel and toasts: the panel closes at once with the player's choice from the host's script,
// the next text in system.panel.MainPanel.HostInput: a pack's name picks it, other text is the address typed in the panel's
// download field; none keeps the current choice. Toasts are kept in a list.
using System;
using System.Collections.Generic;

namespace kairo.unity.native
{
	public static class BririlinPlugin
	{
		public static readonly List<string> Toasts = new List<string>();
		static string[] result_;

		// result: {index chosen as text, its name}, or {-1, the address to download a pack from}; the panel's other buttons
		// (-2 make a pack, -3 the packs' page) are not offered here.
		public static void StartLanguagePanel(string[] names, int now, string downloadUrl, int mode)
		{
			string text;
			int no = global::system.panel.MainPanel.HostInput.TryDequeue(out text) ? Array.IndexOf(names, text) : now;
			result_ = new string[] { "" + no, no >= 0 ? names[no] : text };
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
