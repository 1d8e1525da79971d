// A sprite bank of a ResourceManager: frames of layered sprites (see the sprite layout in ResourceManager.cs).
// Every frame of a manifest's seb has the same sprites, so any frame number (animations count past the last) gives them.
namespace kairo.unity.ui
{
	public class Seb
	{
		readonly ResourceManager man_;
		readonly int frames_;
		readonly int[][] sprites_;
		readonly short[] rect_;
		int cur_;

		// types: the sprite type of each layer from the first (layers past its end: 0).
		public Seb(ResourceManager man, int frames, int layers, int w, int h, int image, int[] types)
		{
			man_ = man;
			frames_ = frames;
			sprites_ = new int[layers][];
			for (int i = 0; i < layers; i++) sprites_[i] = new int[] { i < types.Length ? types[i] : 0, image, 0, 0, w, h, 0, 0, 0, 0 };
			rect_ = new short[] { 0, 0, (short)w, (short)h };
		}

		public ResourceManager GetManager() { return man_; }
		public int GetMaxFrame() { return frames_; }
		public int GetLayersNum() { return sprites_.Length; }

		public int[][] GetSprites(int frame)
		{
			return sprites_;
		}

		public int[] GetSprite(int frame, int layer)
		{
			return GetSprites(frame)[layer];
		}

		// {x, y, width, height} of a frame / of the whole bank, relative to the drawing point.
		public short[] GetBoundingRect(int frame)
		{
			return (short[])rect_.Clone();
		}

		public int[] GetBoundingRect()
		{
			return new int[] { rect_[0], rect_[1], rect_[2], rect_[3] };
		}

		// The bank's own animation: Frame() steps it (back to the first after the last), Draw draws its current frame.
		public void Frame() { cur_ = (cur_ + 1) % frames_; }
		public void SetCurFrame(int frame) { cur_ = frame; }

		public void Draw(Graphics g, float x, float y, Image[] imgs, int layer = -1)
		{
			DrawFrame(g, x, y, imgs, cur_, layer);
		}

		// Draws the frame's sprites (layer -1: all layers); the renderer stand-in draws no pixels.
		public void DrawFrame(Graphics g, float x, float y, Image[] imgs, int frame = 0, int layer = -1)
		{
		}
	}
}
