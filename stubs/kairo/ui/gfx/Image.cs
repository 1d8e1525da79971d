// Stand-in for the renderer: an image holds its size and gives a Graphics that draws nothing and records no text.
namespace kairo.unity.ui
{
	public class Image
	{
		public const int FORMAT_RGBA = 0;

		public enum Format { RGBA8, NORMAL_PRIORITY }
		public enum Filter { Nearest, Linear, FILTER_NEAREST = Nearest, FILTER_LINEAR = Linear }

		readonly int width_, height_;
		Graphics graphics_;
		bool disposed_;

		public Image(int width, int height) { width_ = width; height_ = height; }

		public static Image CreateImage(int width, int height, int format) { return new Image(width, height); }

		public int GetWidth() { return width_; }
		public int GetHeight() { return height_; }
		public bool IsDisposed() { return disposed_; }
		public Graphics GetGraphics() { return graphics_ ??= new Graphics(width_, height_); }
		public void Dispose() { disposed_ = true; graphics_ = null; }
	}
}
