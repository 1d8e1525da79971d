// Stand-in for the renderer: an offscreen image the game renders its field into through callbacks. The first read of Image
// in a frame (Graphics.BeginFrame) asks the layout callback for the size and runs the render callback on the image's Graphics.
using kairo.unity.ui;

namespace kairo.unity.graphics
{
	public class Offscreen
	{
		public delegate bool RenderHandler(Graphics g, Offscreen offscreen);
		public delegate void LayoutHandler(out int width, out int height, out Image.Format format, out Image.Filter filter);

		readonly RenderHandler render_, statics_;
		readonly LayoutHandler layout_;
		readonly int layer_, divide_;
		Image image_, staticsImage_;
		int renderedFrame_ = -1;
		bool empty_ = true, disposed_;
		public float StaticsX, StaticsY, StaticsRotate, StaticsScaleX = 1, StaticsScaleY = 1;

		Offscreen(RenderHandler render, RenderHandler statics, LayoutHandler layout, int layer, int divide)
		{
			render_ = render; statics_ = statics; layout_ = layout; layer_ = layer; divide_ = divide;
		}

		public static Offscreen CreateOffscreen(RenderHandler render, RenderHandler statics, LayoutHandler layout, int layer, int divide)
		{
			return new Offscreen(render, statics, layout, layer, divide);
		}

		public bool IsEmpty { get { return empty_; } }

		public Image Image
		{
			get
			{
				if (!disposed_ && renderedFrame_ != Graphics.FrameNo) Render();
				return image_;
			}
		}

		public void Render()
		{
			renderedFrame_ = Graphics.FrameNo;
			int w, h;
			Image.Format format;
			Image.Filter filter;
			layout_(out w, out h, out format, out filter);
			if (image_ == null || image_.GetWidth() != w || image_.GetHeight() != h) { image_ = new Image(w, h); staticsImage_ = new Image(w, h); empty_ = true; }
			if (render_ != null && render_(image_.GetGraphics(), this)) empty_ = false;
		}

		public void SetStaticsTransform(float x, float y, float rotate, float scaleX, float scaleY)
		{
			StaticsX = x; StaticsY = y; StaticsRotate = rotate; StaticsScaleX = scaleX; StaticsScaleY = scaleY;
		}

		public void RenderStatics()
		{
			if (statics_ != null && staticsImage_ != null) statics_(staticsImage_.GetGraphics(), this);
		}

		public void Dispose()
		{
			disposed_ = true;
			if (image_ != null) image_.Dispose();
			if (staticsImage_ != null) staticsImage_.Dispose();
		}
	}
}
