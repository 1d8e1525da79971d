using Xunit;

namespace Program.Tests
{
	// The jobs, run through main.Main as the host example drives it, from the town of one new game.
	[Collection("Town")]
	public class GameTests
	{
		readonly TownFixture fx_;
		public GameTests(TownFixture fx) { fx_ = fx; }

		// The town's save (SubForm 6, as its save button opens it), then the title's start continues the saved town.
		[Fact]
		public void SaveThenContinueLoadsTheSavedTown()
		{
			var r = fx_.Town();
			main.AppData apdat = fx_.Apdat;
			apdat.AddMoney(1000);
			long saved = apdat.GetMoney();
			fx_.TapValue(0xD0007);
			Assert.True(r.WaitFor("ゲームセーブ完了"), r.ScreenText());
			form.FormManager.GetInstance().ChangeCurrentForm(apdat.frmTitle_, true);
			apdat.AddMoney(5);
			Assert.True(r.WaitFor("ver2.14"), r.ScreenText());
			r.Step(10);
			r.Tap(240, 160);
			r.Step(10);
			r.Tap(240, 160);
			for (int i = 0; i < 600 && form.FormManager.GetInstance().GetForm(0) != apdat.frmGame_; i++) { r.Step(); System.Threading.Thread.Sleep(2); }
			Assert.Same(apdat.frmGame_, form.FormManager.GetInstance().GetForm(0));
			Assert.Equal(saved, apdat.GetMoney());
			fx_.Town();
		}

		// The title's data-transfer button deposits the save on the server and shows its code; the title checks it every
		// 10 s (here another device has taken the data: the move is done), and cancelling withdraws the code from the server.
		[Fact]
		public void MigrationCodeIsCheckedAndCancelled()
		{
			var r = fx_.Town();
			main.AppData apdat = fx_.Apdat;
			fx_.TapValue(0xD0007);
			Assert.True(r.WaitFor("ゲームセーブ完了"), r.ScreenText());
			form.FormManager.GetInstance().ChangeCurrentForm(apdat.frmTitle_, true);
			Assert.True(r.WaitFor("ver2.14"), r.ScreenText());
			fx_.TapValue(20180622);
			Assert.True(r.WaitFor("ﾃﾞｰﾀｺｰﾄﾞ『"), r.ScreenText());
			string code = system.migration.MyMigration.GetInstance().migSave_.strs[system.migration.ui.Migration.MIGSAVES_MIGRATION_CODE].ToString();
			string url = kairo.HostSettings.ServerUrl + "migration.php?code=" + code + "&mode=";
			using (var http = new System.Net.Http.HttpClient())
			{
				Assert.NotEmpty(http.GetByteArrayAsync(url + "take").Result);
				for (int i = 0; i < 1500 && !r.WaitFor("データの移行が完了しました", 1); i++) System.Threading.Thread.Sleep(10);
				Assert.True(r.WaitFor("データの移行が完了しました", 1), r.ScreenText());
				r.Key("soft2");
				fx_.TapText("はい");
				Assert.True(fx_.WaitButton(20180622), r.ScreenText());
				Assert.Equal("-1", http.GetStringAsync(url + "check").Result);
			}
			r.Step(10);
			r.Tap(240, 160);
			r.Step(10);
			r.Tap(240, 160);
			for (int i = 0; i < 600 && form.FormManager.GetInstance().GetForm(0) != apdat.frmGame_; i++) { r.Step(); System.Threading.Thread.Sleep(2); }
			fx_.Town();
		}
	}
}
