// Stand-in for the renderer: a text format "size,choice,offset" (e.g. "9,,", "8,,+2", "9,,-4"); an empty field means unset.
namespace kairo.unity.ui
{
	public class TextFormat
	{
		int font_ = -1;
		string choice_ = "";
		int offset_;

		public static TextFormat Create(string format)
		{
			TextFormat tf = new TextFormat();
			string[] f = (format ?? "").Split(',');
			int v;
			if (f.Length > 0 && int.TryParse(f[0].Trim(), out v)) tf.font_ = v;
			if (f.Length > 1) tf.choice_ = f[1];
			if (f.Length > 2 && int.TryParse(f[2].Trim().TrimStart('+'), out v)) tf.offset_ = v;
			return tf;
		}

		// Font size, or -1 when the format leaves it to the Graphics.
		public int GetFont() { return font_; }
		public string GetChoice() { return choice_; }
		// Vertical offset (pixels) the text is moved by.
		public int GetOffset() { return offset_; }
	}
}
