using kairo.unity.ui;
using kairo.unity.surface;
using form;

namespace surface
{

	/// <summary>
	/// ゲーム画面のサーフェイス
	/// 描画中に登録されたタッチ部品を持ち、タッチイベントをトップのフォームへ渡す
	/// </summary>
	public class GameView : SurfaceBase
	{
		
		internal static GameView instance_;
		
		public GameView()
		{
			instance_ = this;
		}
		
		public static GameView GetInstance()
		{
			return instance_;
		}
		
		public int lastTouchX { get { return touchX_; } }
		public int lastTouchY { get { return touchY_; } }
		
		public int GetGameWidth()
		{
			return GetWidth();
		}
		
		public int GetGameHeight()
		{
			return GetHeight();
		}
		
		/// <summary>
		/// 左右のソフトキー領域の幅 (画面全体がゲーム画面なので無し)
		/// </summary>
		public int GetSideSoftWidth()
		{
			return (int)x_;
		}
		
		/// <summary>
		/// 画面全体をタッチ部品にする (値なし: タップで決定キー)
		/// </summary>
		public static void AddTouch(int id)
		{
			AddTouch(id, null);
		}
		
		public static void AddTouch(int id, TouchOption option)
		{
			instance_.AddTouchComponent(new TouchComponent(id, 0, 0, 0, instance_.GetGameWidth(), instance_.GetGameHeight(), 0, 0, option));
		}
		
		public static void AddTouch(Graphics g, int id, float x, float y, float w, float h)
		{
			AddTouch(g, id, x, y, w, h, 0, null);
		}
		
		public static void AddTouch(Graphics g, int id, float x, float y, float w, float h, int value)
		{
			AddTouch(g, id, x, y, w, h, value, null);
		}
		
		/// <summary>
		/// 矩形のタッチ部品を登録する (座標は描画中の原点・行列を通して画面上へ)
		/// </summary>
		public static void AddTouch(Graphics g, int id, float x, float y, float w, float h, int value, TouchOption option)
		{
			instance_.AddTouchComponent(instance_.MakeComponent(g, id, x, y, w, h, value, option));
		}
		
		public static void AddTouch(Graphics g, int id, float x, float y, Seb seb, int frame, int value)
		{
			AddTouch(g, id, x, y, seb, frame, value, null);
		}
		
		/// <summary>
		/// スプライトのフレームを描画し、その範囲をタッチ部品にする
		/// </summary>
		public static void AddTouch(Graphics g, int id, float x, float y, Seb seb, int frame, int value, TouchOption option)
		{
			seb.DrawFrame(g, x, y, seb.GetManager().img, frame, -1);
			var r = seb.GetBoundingRect(frame);
			TouchComponent c = instance_.MakeComponent(g, id, x + r[0], y + r[1], r[2], r[3], value, option);
			int[] s = seb.GetSprite(frame, 0);
			if (s[1] >= 0) {
				c.tag_ = new object[] { seb.GetManager().img[s[1]], new float[] { s[4], s[5], s[2], s[3], s[4], s[5] } };
			}
			instance_.AddTouchComponent(c);
		}
		
		private TouchComponent MakeComponent(Graphics g, int id, float x, float y, float w, float h, int value, TouchOption option)
		{
			float[] p0 = g.ToScreen(x, y);
			float[] p1 = g.ToScreen(x + w, y + h);
			int left = ToSurfaceX(System.Math.Min(p0[0], p1[0]));
			int top = ToSurfaceY(System.Math.Min(p0[1], p1[1]));
			int right = ToSurfaceX(System.Math.Max(p0[0], p1[0]));
			int bottom = ToSurfaceY(System.Math.Max(p0[1], p1[1]));
			return new TouchComponent(id, value, left, top, right - left, bottom - top, left, top, option);
		}
		
		public TouchEffect AddEffect(int id, float x, float y, int arg, TouchComponent component)
		{
			return TouchEffectManager.GetInstance().AddEffect(this, id, x, y, component, arg < 0 ? null : (object)arg);
		}
		
		/// <summary>
		/// 点滅する枠を描画する
		/// </summary>
		public void DrawMarkerEffect(Graphics g, int x, int y, int w, int h, int counter)
		{
			int alpha = 40 + 12 * System.Math.Abs(counter % 20 - 10);
			g.SetRenderMode(1, alpha, 255 - alpha);
			g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
			g.FillRect(x, y, w, h);
			g.SetRenderMode(0, 255, 0);
		}
		
		/// <summary>
		/// タッチイベントをトップのフォームへ (ボタンのタップにはエフェクト)
		/// </summary>
		protected override bool OnTouchEvent(TouchEvent e)
		{
			if (e.type == TouchEvent.CLICK && e.component.tag_ != null) {
				AddEffect(TouchEffect.ID_BUTTON, e.component.x, e.component.y, -1, e.component).arg_ = e.component.tag_;
			}
			MyFormBase form = FormManager.GetInstance().GetTopForm() as MyFormBase;
			return form == null || form.OnTouchEvent(e);
		}
		
		public override void EndDraw(Graphics g)
		{
			TouchEffectManager effects = TouchEffectManager.GetInstance();
			effects.Frame();
			effects.Draw(g);
		}
	}
}
