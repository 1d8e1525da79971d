using kairo.unity.ui;

namespace system.form {
	// 通信中フォーム（バックグラウンドの処理が close_ を立てると閉じる）
	public class ConnectForm : global::form.MyFormBase {
		public const int FORMID_CONNECT = 911;

		public static bool close_;

		public ConnectForm() : base(FORMID_CONNECT) {
		}

		public override bool Update(){
			base.Update();
			if(close_){
				return Pop();
			}
			return true;
		}

		public override void Draw(Graphics g){
			base.Draw(g);
			DrawConnect(g);
		}

		public override bool Finish(){
			base.Finish();
			close_ = false;
			return true;
		}

		public static void DrawConnect(Graphics g){
			HttpForm.DrawConnect(g);
		}
	}
}
