// Stand-in for the renderer: a font is a size; widths come from a simple model (full-width char = size, half-width = size / 2).
namespace kairo.unity.ui
{
	public class Font
	{
		public const int DEFAULT_SIZE = 12;
		int size_ = DEFAULT_SIZE;
		bool pixel_ = true;

		public Font() { }
		public Font(int size) { size_ = size; }
		public Font(Font f) { if (f != null) { size_ = f.size_; pixel_ = f.pixel_; } }

		public void SetSize(int size, bool pixel) { size_ = size; pixel_ = pixel; }
		public int GetSize() { return size_; }
		public int GetHeight() { return size_; }

		public static bool IsHalfWidth(char c)
		{
			return c < 0x100 || (c >= 0xFF61 && c <= 0xFF9F);
		}

		public static float CharWidth(char c, int size)
		{
			if (c == '\n' || c == '\r') return 0;
			return IsHalfWidth(c) ? size / 2f : size;
		}

		public static float Width(string s, int size)
		{
			float w = 0;
			if (s != null) foreach (char c in s) w += CharWidth(c, size);
			return w;
		}

		public float StringWidthF(string s) { return Width(s, size_); }
		public int StringWidth(string s) { return (int)System.Math.Ceiling(StringWidthF(s)); }
		public int StringWidth(TextFormat tf, string s)
		{
			int size = tf != null && tf.GetFont() != -1 ? tf.GetFont() : size_;
			return (int)System.Math.Ceiling(Width(s, size));
		}
	}
}
