using System.Linq;
using Xunit;

namespace Program.Tests
{
	// The jobs, run through main.Main as the host example drives it, from the town of one new game.
	[Collection("Town")]
	public class GameTests
	{
		readonly TownFixture fx_;
		public GameTests(TownFixture fx) { fx_ = fx; }

		const int LANGUAGE = 0x133A066, SITE = 0x15;

		// The town's save (SubForm 6, as its save button opens it), then the title's start continues the saved town.
		[Fact]
		public void SaveThenContinueLoadsTheSavedTown()
		{
			var r = fx_.Town();
			main.AppData apdat = fx_.Apdat;
			apdat.AddMoney(1000);
			long saved = apdat.GetMoney();
			ToTitle(r);
			apdat.AddMoney(5);
			Continue(r);
			Assert.Equal(saved, apdat.GetMoney());
		}

		// With the save and both its backups unreadable, the title's start says the load failed and stays on the title.
		[Fact]
		public void ContinueFromAnUnreadableSaveStaysOnTheTitle()
		{
			var r = ToTitle(fx_.Town());
			form.FormManager fm = form.FormManager.GetInstance();
			int[] records = { 1, 3, 5 };
			byte[][] kept = records.Select(rec => kairo.unity.io.RecordStore.ReadRecord(0, rec)).ToArray();
			try
			{
				foreach (int rec in records) kairo.unity.io.RecordStore.WriteRecord(0, rec, new byte[] { 1, 2, 3 });
				r.Step(10);
				r.Tap(240, 160);
				r.Step(10);
				r.Tap(240, 160);
				Assert.True(r.WaitFor("ロードに失敗しました"), r.ScreenText());
				r.Step(60);
				Assert.Same(fx_.Apdat.frmTitle_, fm.GetForm(0));
				Assert.DoesNotContain(Enumerable.Range(0, fm.GetFormsNum()), i => fm.GetForm(i) is system.form.FriendForm);
			}
			finally { for (int i = 0; i < records.Length; i++) kairo.unity.io.RecordStore.WriteRecord(0, records[i], kept[i]); }
			while (fm.GetFormsNum() > 1) fm.Pop(fm.GetTopForm());
			Continue(r);
		}

		// The title's language button (LanguageForm, the native panel) picks the English pack: the game starts again with its
		// texts on the title and in the main menu; picking 日本語 brings the Japanese back.
		[Fact]
		public void LanguagePackShowsItsTextsOnTheTitleAndMenu()
		{
			var r = ToTitle(fx_.Town());
			try
			{
				PickLanguage(r, "English", "Quit the game", "No");
				Continue(r);
				fx_.TapValue(0xD0022);
				Assert.True(r.WaitFor("Achievements"), r.ScreenText());
				PickLanguage(ToTitle(fx_.Town()), "日本語", "ゲームを終了します", "いいえ");
			}
			finally { kairo.unity.util.Language.SetLanguagePack("ja", null, true); }
			Continue(r);
		}

		// A pack another player made, held by the server (its langpack_set route), is downloaded from the address typed in the
		// language panel and used.
		[Fact]
		public void DownloadedLanguagePackIsUsed()
		{
			string server = kairo.HostSettings.ServerUrl;
			kairo.unity.io.Http.Connect(server + "langpack_set.php?file=pirate.csv&hash=1", System.Text.Encoding.UTF8.GetBytes("#title\tPirate\n#code\ten-PI\nゲームを終了します\tAbandon ship\n"), true);
			var r = ToTitle(fx_.Town());
			try { PickLanguage(r, server + "langpack_get.php?file=pirate.csv", "Abandon ship", "いいえ"); }
			finally { kairo.unity.util.Language.SetLanguagePack("ja", null, true); }
			Continue(r);
		}

		// With a newer version on the server, the boot shows the update prompt and its button opens the store's address.
		[Fact]
		public void NewerVersionOnTheServerPromptsTheUpdate()
		{
			var r = ToTitle(fx_.Town());
			form.FormManager fm = form.FormManager.GetInstance();
			kairo.HostSettings.LatestVersion = 215;
			try
			{
				fm.ChangeCurrentForm(fx_.Apdat.frmBoot_, false);
				Assert.True(r.WaitFor("ｱﾌﾟﾘのﾊﾞｰｼﾞｮﾝｱｯﾌﾟを行います"), r.ScreenText());
				fx_.TapText("了解");
				for (int i = 0; i < 100 && fm.GetFormsNum() > 0; i++) r.Step();
				Assert.Equal(0, fm.GetFormsNum());
				Assert.StartsWith("market://details?id=", kairo.unity.ui.Canvas.OpenedAddresses.Last());
			}
			finally { kairo.HostSettings.LatestVersion = 0; }
			fm.Push(fx_.Apdat.frmBoot_);
			Assert.True(r.WaitFor("ver2.14"), r.ScreenText());
			Continue(r);
		}

		// Holding the title's site button over 5 seconds shows the support screen (SpForm) with the friend id.
		[Fact]
		public void HoldingTheSiteButtonShowsTheSupportScreen()
		{
			var r = ToTitle(fx_.Town());
			var site = surface.GameView.GetInstance().GetTouchComponents().FindLast(t => t.value == SITE);
			r.Hold(site.x + site.width / 2, site.y + site.height / 2, 5200);
			r.Step();
			Assert.True(r.WaitFor("ID " + system.friend.MyFriend.GetInstance().GetFriendID()), r.ScreenText());
			form.FormManager.GetInstance().Pop(form.FormManager.GetInstance().GetTopForm());
			Continue(r);
		}

		// Saves the town (its save button, SubForm 6) and goes back to the title.
		Host.Runner ToTitle(Host.Runner r)
		{
			fx_.TapValue(0xD0007);
			Assert.True(r.WaitFor("ゲームセーブ完了"), r.ScreenText());
			form.FormManager.GetInstance().ChangeCurrentForm(fx_.Apdat.frmTitle_, true);
			Assert.True(r.WaitFor("ver2.14"), r.ScreenText());
			return r;
		}

		// The title's start continues the saved town.
		void Continue(Host.Runner r)
		{
			r.Step(10);
			r.Tap(240, 160);
			r.Step(10);
			r.Tap(240, 160);
			form.FormManager fm = form.FormManager.GetInstance();
			for (int i = 0; i < 600 && fm.GetForm(0) != fx_.Apdat.frmGame_; i++) { r.Step(); System.Threading.Thread.Sleep(2); }
			Assert.Same(fx_.Apdat.frmGame_, fm.GetForm(0));
			fx_.Town();
		}

		// Picks a pack in the title's language panel; the game boots again to the title, whose quit dialog (soft key 2) shows
		// the text given, closed with its second button.
		void PickLanguage(Host.Runner r, string pack, string quit, string no)
		{
			form.FormManager fm = form.FormManager.GetInstance();
			system.panel.MainPanel.HostInput.Enqueue(pack);
			fx_.TapValue(LANGUAGE);
			for (int i = 0; i < 600 && fm.GetForm(0) != fx_.Apdat.frmBoot_; i++) { r.Step(); System.Threading.Thread.Sleep(2); }
			Assert.True(r.WaitFor("ver2.14", 1200), r.ScreenText());
			r.Key("soft2");
			Assert.True(r.WaitFor(quit), r.ScreenText());
			fx_.TapText(no);
			r.Step(10);
		}

		// The title's data-transfer button deposits the save on the server and shows its code; the title checks it every
		// 10 s (here another device has taken the data: the move is done), and cancelling withdraws the code from the server.
		[Fact]
		public void MigrationCodeIsCheckedAndCancelled()
		{
			var r = ToTitle(fx_.Town());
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
			Continue(r);
		}
	}
}
