using main;

namespace form
{
	/// <summary>
	/// 町の上を流れる雲（dir_ 0:左下から右上へ 3:右上から左下へ）
	/// </summary>
	public class CloudObj
	{
		public float x_;
		public float y_;
		public int dir_;
		public float rate_;
		public int frame_;
		public int limit_;
		const int FADE_FRAME = 30;

		public CloudObj(int x, int y, int dir, float rate, int limit)
		{
			x_ = x;
			y_ = y;
			dir_ = dir;
			rate_ = rate;
			limit_ = limit;
		}

		public void Update()
		{
			frame_++;
			float vx = (dir_ == 0) ? rate_ : -rate_;
			x_ += vx;
			y_ -= vx * game.Map.STEP_Y / game.Map.STEP_X;
		}

		public int GetAlpha()
		{
			int f = System.Math.Min(frame_, limit_ - frame_);
			return AppData.Clamp(f * 255 / FADE_FRAME, 0, 255);
		}
	}
}
