using System.IO;
using Host;
using Xunit;

namespace Program.Tests
{
	// The jobs, run through main.Main as the host example drives it.
	[Collection("Game")]
	public class GameTests
	{
		// Taps a text on the screen, a few pixels inside its top-left corner.
		static void TapText(Runner r, string text)
		{
			Assert.True(r.WaitFor(text), "not on screen: " + text + "\n" + r.ScreenText());
			var t = r.Find(text);
			r.Tap(t.X + 6, t.Y + 4);
		}

		// Boots on a fresh save, accepts the terms, starts a new game and makes the first hero: the town.
		static Runner NewGame([System.Runtime.CompilerServices.CallerFilePath] string here = "")
		{
			kairo.HostSettings.DataDir = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "../../res"));
			kairo.HostSettings.SaveDir = Path.Combine(Path.GetTempPath(), "heropolis-test-" + System.Guid.NewGuid().ToString("N"));
			if (!kairo.unity.io.RecordStore.Setup()) kairo.unity.io.RecordStore.CreateRecordStore();
			var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			probe.Start();
			kairo.HostSettings.ServerUrl = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			Server.GameServer.Stop();
			Server.GameServer.Start();
			Runner r = new Runner();
			TapText(r, "同意してスタート");
			Assert.True(r.WaitFor("ver2.14"), r.ScreenText());
			r.Step(10);
			r.Tap(240, 160);
			r.Step(10);
			r.Tap(240, 160);
			Assert.True(r.WaitFor("最初の隊員の作成"), r.ScreenText());
			system.panel.MainPanel.HostInput.Enqueue("Hero");
			TapText(r, "ﾀｯﾁで名前を入力");
			TapText(r, "ﾀｯﾁで個性を選択");
			TapText(r, "Brave");
			TapText(r, "ﾀｯﾁで趣味を選択");
			r.Step(10);
			r.Key("select");
			TapText(r, "スタート");
			Assert.True(r.WaitFor("変身スーツをGETしました"), r.ScreenText());
			r.Step(30);
			r.Tap(240, 230);
			r.Step(30);
			r.Key("select");
			return r;
		}

		// Boot, terms, title, new game: the town; its save (SubForm 6, as its soft label 7 opens it), then the title's start continues the saved town.
		[Fact]
		public void NewGameReachesTheTownAndContinueLoadsItsSave()
		{
			try
			{
				Runner r = NewGame();
				Assert.True(r.WaitFor("Welcome to Heropolis, Hero!", 900), r.ScreenText());
				Assert.Same(main.AppData.GetInstance().frmGame_, form.FormManager.GetInstance().GetForm(0));
				for (int i = 0; i < 3; i++) { r.Step(30); r.Tap(240, 150); }
				r.Step(30);
				main.AppData apdat = main.AppData.GetInstance();
				apdat.AddMoney(1000);
				long saved = apdat.GetMoney();
				apdat.frmGame_.Push(new form.SubForm(6));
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
			}
			finally { form.FormManager.GetInstance().RemoveAllForms(); }
		}
	}
}
