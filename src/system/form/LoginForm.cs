using System.Collections;
using kairo.common.cfg;
using kairo.unity.surface;
using kairo.unity.system;
using kairo.unity.ui;
using surface;

namespace system.form {
	// Kairoアカウントのログイン（アカウントはゲームサーバーに登録されたユーザー）
	public class LoginForm : global::form.MyFormBase {
		public const int FORMID_LOGIN = 913;
		private const int TOUCH_ID = 20170401;

		public int type_;

		public LoginForm(int type) : base(FORMID_LOGIN) {
			this.type_ = type;
		}

		public static bool IsLogined(){
			return KairoService.GetInstance().CheckUserId();
		}

		public static string GetUsrObjId(){
			return KairoService.GetInstance().GetUserId();
		}

		// ログインページをブラウザで開く
		public IEnumerator OpenLoginPage(){
			Canvas.OpenBrowser(Config.KAIRO_ACOUNT_SERVER + "login.php");
			yield break;
		}

		// ログインしていなければログインボタン
		public static void DrawButton(Graphics g, int x, int y){
			if(IsLogined()){
				return;
			}
			g.PushOrigin(0, 0, false);
			g.SetColor(255, 255, 255);
			g.DrawString("Login", x, y, Graphics.HCENTER | Graphics.VCENTER);
			GameView.AddTouch(g, 3, x, y, 40, 20, TOUCH_ID);
			g.PopOrigin();
		}

		public static bool OnTouchEvent(TouchEvent e){
			TouchComponent tc = e.component;
			if(tc.id == 3 && tc.value == TOUCH_ID){
				if(e.type == 1){
					main.Main.GetInstance().StartCoroutine(new LoginForm(-1).OpenLoginPage());
				}
				return false;
			}
			return true;
		}
	}
}
