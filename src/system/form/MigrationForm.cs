using java.io;
using kairo.unity.form;
using kairo.unity.io;
using kairo.unity.system;
using kairo.unity.ui;
using kairo.unity.util;
using system.migration;
using system.migration.ui;

namespace system.form {
	// データ移行の通信（サーバーにセーブを預けて、ﾃﾞｰﾀｺｰﾄﾞで引き取られるのを待つ）
	public static class MigrationForm {
		public const int TYPE_START  = 3;
		public const int TYPE_CANCEL = 4;
		public const int TYPE_CHECK  = 5;

		public static FormBase CreateMigration(){
			return CreateMigrationThread(TYPE_START, "");
		}

		// 3:預ける 4:中止する 5:引き取られたか確認する
		public static FormBase CreateMigrationThread(int type, string code){
			string mode = type == TYPE_START ? "start" : (type == TYPE_CANCEL ? "cancel" : "check");
			HttpForm form = new HttpForm(
				delegate(HttpForm f, HttpForm.ResultData data){
					byte[] send = null;
					if(type == TYPE_START){
						ByteArrayOutputStream bos = new ByteArrayOutputStream();
						StreamUtil.Write(bos, RecordStore.ReadRecord(0, 0), true);
						StreamUtil.Write(bos, RecordStore.ReadRecord(0, 1), true);
						send = bos.ToByteArray();
					}
					string ret = java.lang.JString.New(BririlinBase.Connect("migration.php" + BririlinBase.MakeQuery("mode", mode) + BririlinBase.MakeQuery("code", code), send));
					data.Add("ret", ret);
					if(type == TYPE_START){
						// Kairoアカウントにもﾃﾞｰﾀｺｰﾄﾞを預ける（ログインしていなければ何もしない）
						KairoAccountConnect.GetInstance().SendKairoAccountMigData(ret);
					}
				},
				delegate(HttpForm f, HttpForm.ResultData data){
					if(!data.Succeed){
						return;
					}
					SecureProperty save = MyMigration.GetInstance().migSave_;
					string ret = (string)data.Get("ret");
					if(type == TYPE_START){
						save.strs[Migration.MIGSAVES_MIGRATION_CODE] = new SecureString(ret);
						save.ints[Migration.MIGSAVEI_MIGRATION_STATE] = new SecureInt(0);
					}else if(type == TYPE_CANCEL){
						save.ints[Migration.MIGSAVEI_MIGRATION_STATE] = new SecureInt(-1);
					}else{
						save.ints[Migration.MIGSAVEI_MIGRATION_STATE] = new SecureInt(int.Parse(ret));
					}
					KairoService.GetInstance().Save();
				}
			);
			form.ProcessError = type != TYPE_CHECK;
			return form;
		}

		// このアプリはデータを引き取らない（ﾃﾞｰﾀｺｰﾄﾞ入力の画面がない）ので再起動もない
		public static bool GetMigrationReboot(){
			return false;
		}

		public static void FillArcRect(Graphics g, int x, int y, int w, int h, int r){
			g.FillRect(x + r, y, w - r * 2, h);
			g.FillRect(x, y + r, w, h - r * 2);
			g.FillArc(x, y, r * 2, r * 2, 90, 90);
			g.FillArc(x + w - r * 2, y, r * 2, r * 2, 0, 90);
			g.FillArc(x, y + h - r * 2, r * 2, r * 2, 180, 90);
			g.FillArc(x + w - r * 2, y + h - r * 2, r * 2, r * 2, 270, 90);
		}
	}
}
