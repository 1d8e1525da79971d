// Stand-in for the maker's shared art library (R.Library): the data-migration button and the policy links. The renderer
// stand-in draws no pixels; the links draw their text so it shows in the frame's text.
using kairo.unity.ui;

namespace R.Library
{
	public static class Kairolib
	{
		// a library sprite: one frame, one layer (sprite layout as Seb: type, image, sx, sy, width, height, ox, oy)
		public class Sprite
		{
			readonly Seb seb_;
			internal Sprite(int w, int h) { seb_ = new Seb(null, 1, 1, w, h, 0, new int[0]); }
			public int[] GetSprite(int frame, int layer) { return seb_.GetSprite(frame, layer); }
			public void Draw(Graphics g, int x, int y, int frame, int layer) { seb_.DrawFrame(g, x, y, null, frame, layer); }
		}

		public static readonly Sprite ButtonMigration = new Sprite(160, 48);

		public static void DrawPrivacyPolicy(Graphics g, int x, int y, int size, int anchor)
		{
			g.DrawString("Privacy Policy", x, y, anchor);
		}

		public static void DrawCurrencyPolicy(Graphics g, int x, int y, int size, int anchor)
		{
			g.DrawString("資金決済法に基づく表示", x, y, anchor);
		}
	}
}
