using kairo.unity.surface;

namespace surface
{

	/// <summary>
	/// ゲームパッドのサーフェイス (画面上の仮想ボタン)
	/// </summary>
	public class GamePad : SurfaceBase
	{
		
		//デバッグ表示 0:なし 1:時刻など 2:タッチ範囲
		public static int debugButtonMode_;
		
		internal static GamePad instance_;
		
		public GamePad()
		{
			instance_ = this;
		}
		
		public static GamePad GetInstance()
		{
			return instance_;
		}
		
		public bool IsVisibleTouchRange()
		{
			return debugButtonMode_ == 2;
		}
	}
}
