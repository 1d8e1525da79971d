// Stand-in for the renderer: real text layout (wrap to a width by the Font size model, line spacing, anchor in the box,
// typing reveal); Draw records the visible lines with their positions on the Graphics. Tags: <br> new line,
// <si=N>..</si> font size, <co=..>..</co> color (dropped). Speed: SetSpeed(n) reveals n / 100 characters a frame; 0 = all at once.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace kairo.unity.ui
{
	public class TextLayout
	{
		static readonly Regex TAG = new Regex(@"\G<(br|/co|/si|co=[^>]*|si=(\d+))>");

		float width_, height_;
		int lineSpace_, fontSize_, color_, anchor_, speed_, checkSize_;
		bool flagA_, flagB_;
		string text_ = "";
		List<string> lines_;
		List<float> widths_;
		int layoutSize_, total_;
		float shown_;

		public TextLayout() { }
		public TextLayout(bool a, bool b) { flagA_ = a; flagB_ = b; }

		public void SetSize(float w, float h) { width_ = w; height_ = h; lines_ = null; }
		public void SetLineSpace(int space) { lineSpace_ = space; }
		public void SetFontSize(int size) { fontSize_ = size; lines_ = null; }
		public void SetColor(int color) { color_ = color; }
		public void SetAnchor(int anchor) { anchor_ = anchor; }
		public void SetSpeed(int speed) { speed_ = speed; }
		public void SetTextCheckSize(int size) { checkSize_ = size; }
		public void SetText(string text)
		{
			text_ = text ?? "";
			lines_ = null;
			Layout(Size(null));
			shown_ = speed_ > 0 ? 0 : total_;
		}

		public void Frame() { Layout(Size(null)); shown_ = Math.Min(total_, shown_ + speed_ / 100f); }
		public bool IsEnd() { Layout(Size(null)); return shown_ >= total_; }
		public void Flush() { Layout(Size(null)); shown_ = total_; }

		public int GetHeight() { return (int)Math.Ceiling(GetRenderingHeight()); }
		public float GetRenderingHeight() { int size = Size(null); Layout(size); return BlockHeight(lines_.Count, size, lineSpace_); }
		public float GetRenderingWidth()
		{
			Layout(Size(null));
			float w = 0;
			foreach (float lw in widths_) w = Math.Max(w, lw);
			return w;
		}

		int Size(Graphics g) { return fontSize_ > 0 ? fontSize_ : g != null ? g.GetFont(null).GetSize() : Font.DEFAULT_SIZE; }

		void Layout(int size)
		{
			if (lines_ != null && layoutSize_ == size) return;
			layoutSize_ = size;
			lines_ = new List<string>();
			widths_ = new List<float>();
			Wrap(text_, width_, size, lines_, widths_);
			total_ = 0;
			foreach (string l in lines_) total_ += l.Length;
			if (shown_ > total_) shown_ = total_;
		}

		// Draws the box at (x, y); the lines scrolled above the box or below its height are not shown.
		public void Draw(Graphics g, float x, float y, float scroll = 0)
		{
			int size = Size(g);
			Layout(size);
			DrawLines(g, lines_, widths_, (int)shown_, x, y, width_, height_, anchor_, size, lineSpace_, scroll, height_ > 0);
		}

		public static void Draw(Graphics g, string text, float x, float y, int color, int anchor)
		{
			Draw(null, g, text, x, y, 0, 0, color, 0, anchor);
		}

		public static void Draw(Graphics g, string text, float x, float y, float w, float h, int color, int lineSpace, int anchor)
		{
			Draw(null, g, text, x, y, w, h, color, lineSpace, anchor);
		}

		public static void Draw(TextFormat tf, Graphics g, string text, float x, float y, float w, float h, int color, int lineSpace, int anchor)
		{
			int size = tf != null && tf.GetFont() != -1 ? tf.GetFont() : g.GetFont(null).GetSize();
			List<string> lines = new List<string>();
			List<float> widths = new List<float>();
			Wrap(text, w, size, lines, widths);
			DrawLines(g, lines, widths, int.MaxValue, x, y + (tf != null ? tf.GetOffset() : 0), w, h, anchor, size, lineSpace, 0, false);
		}

		static float BlockHeight(int lines, int size, int lineSpace) { return lines == 0 ? 0 : lines * size + (lines - 1) * lineSpace; }

		static void DrawLines(Graphics g, List<string> lines, List<float> widths, int visible, float x, float y, float w, float h,
			int anchor, int size, int lineSpace, float scroll, bool cut)
		{
			float block = BlockHeight(lines.Count, size, lineSpace);
			float top = y;
			if ((anchor & Graphics.VCENTER) != 0 && block <= h) top = y + (h - block) / 2;
			else if ((anchor & Graphics.BOTTOM) != 0 && block <= h) top = y + h - block;
			else if (h <= 0 && (anchor & Graphics.VCENTER) != 0) top = y - block / 2;
			else if (h <= 0 && (anchor & Graphics.BOTTOM) != 0) top = y - block;
			for (int i = 0; i < lines.Count && visible > 0; i++)
			{
				string line = lines[i].Length > visible ? lines[i].Substring(0, visible) : lines[i];
				visible -= lines[i].Length;
				float ly = top + i * (size + lineSpace) - scroll;
				if (cut && (ly < y || ly + size > y + h)) continue;
				float lx = x;
				if ((anchor & Graphics.CENTER) != 0) lx = x + (w - widths[i]) / 2;
				else if ((anchor & Graphics.RIGHT) != 0) lx = x + w - widths[i];
				g.DrawText(line, lx, ly, 0, size);
			}
		}

		public static string StripTags(string s)
		{
			if (s == null) return null;
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				Match m = s[i] == '<' ? TAG.Match(s, i) : null;
				if (m != null && m.Success) { if (m.Groups[1].Value == "br") sb.Append('\n'); i += m.Length - 1; }
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		// Breaks the text into lines no wider than maxWidth (0 = no limit); latin words are kept whole where they fit.
		static void Wrap(string text, float maxWidth, int size, List<string> lines, List<float> widths)
		{
			StringBuilder line = new StringBuilder();
			List<float> cw = new List<float>();
			int cur = size;
			text = text ?? "";
			for (int i = 0; i <= text.Length; i++)
			{
				if (i == text.Length) { if (line.Length > 0) EndLine(line, cw, lines, widths, line.Length); break; }
				char c = text[i];
				if (c == '<')
				{
					Match m = TAG.Match(text, i);
					if (m.Success)
					{
						string tag = m.Groups[1].Value;
						i += m.Length - 1;
						if (tag == "br") c = '\n';
						else { if (tag.StartsWith("si=")) cur = int.Parse(m.Groups[2].Value); else if (tag == "/si") cur = size; continue; }
					}
				}
				if (c == '\r') continue;
				if (c == '\n') { EndLine(line, cw, lines, widths, line.Length); continue; }
				float w = Font.CharWidth(c, cur);
				if (maxWidth > 0 && line.Length > 0 && Sum(cw, line.Length) + w > maxWidth)
				{
					int cut = line.Length;
					if (c != ' ' && c < 0x100)
					{
						int sp = line.ToString().LastIndexOf(' ');
						if (sp > 0 && IsWordTail(line, sp + 1)) cut = sp + 1;
					}
					EndLine(line, cw, lines, widths, cut);
					if (c == ' ' && line.Length == 0) continue;
				}
				line.Append(c);
				cw.Add(w);
			}
		}

		static bool IsWordTail(StringBuilder line, int from)
		{
			for (int i = from; i < line.Length; i++) if (line[i] >= 0x100 || line[i] == ' ') return false;
			return true;
		}

		static float Sum(List<float> cw, int n) { float s = 0; for (int i = 0; i < n; i++) s += cw[i]; return s; }

		// Emits the first n characters as a line (trailing spaces dropped) and keeps the rest for the next line.
		static void EndLine(StringBuilder line, List<float> cw, List<string> lines, List<float> widths, int n)
		{
			string s = line.ToString(0, n);
			int keep = s.TrimEnd(' ').Length;
			lines.Add(s.Substring(0, keep));
			widths.Add(Sum(cw, keep));
			line.Remove(0, n);
			cw.RemoveRange(0, n);
		}
	}
}
