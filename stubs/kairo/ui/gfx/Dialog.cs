// Stand-in for the OS dialog: Show() writes its title and text to the console (and keeps the last shown) and does nothing else.
using System;

namespace kairo.unity.ui
{
	public class Dialog
	{
		public static string LastShown { get; private set; }

		readonly int type_;
		readonly string title_;
		string text_ = "";

		public Dialog(int type, string title) { type_ = type; title_ = title ?? ""; }

		public void SetText(string text) { text_ = text ?? ""; }

		public void Show()
		{
			LastShown = title_ + ": " + text_;
			Console.Error.WriteLine("[Dialog] " + LastShown);
		}
	}
}
