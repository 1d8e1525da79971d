using kairo.unity.ui;

namespace surface
{

	/// <summary>
	/// ゲームのサーフェイス (ゲーム画面とゲームパッド) を作りキャンバスへ載せる
	/// </summary>
	public static class SurfaceManager
	{
		
		public static GameView view_;
		public static GamePad gpad_;
		
		public static void Setup()
		{
			view_ = new GameView();
			gpad_ = new GamePad();
			Canvas.GetInstance().GetSurfaceManager().Add(view_);
			Canvas.GetInstance().GetSurfaceManager().Add(gpad_);
		}
	}
}
