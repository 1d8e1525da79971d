using System.IO;
using System.Linq;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
	// One game for the "Town" tests: boots on a fresh save, accepts the terms, starts a new game, makes the first hero
	// and closes the secretary's welcome. Each test starts from the town with Town().
	public class TownFixture : System.IDisposable
	{
		public readonly Runner R;

		public TownFixture()
		{
			string here = CallerFile();
			kairo.HostSettings.DataDir = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "../../res"));
			kairo.HostSettings.SaveDir = Path.Combine(Path.GetTempPath(), "heropolis-test-" + System.Guid.NewGuid().ToString("N"));
			kairo.HostSettings.ServerDir = kairo.HostSettings.SaveDir + "-server";
			if (!kairo.unity.io.RecordStore.Setup()) kairo.unity.io.RecordStore.CreateRecordStore();
			var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			probe.Start();
			kairo.HostSettings.ServerUrl = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			Server.GameServer.Stop();
			Server.GameServer.Start();
			R = new Runner();
			TapText("同意してスタート");
			Assert.True(R.WaitFor("ver2.14"), R.ScreenText());
			R.Step(10);
			R.Tap(240, 160);
			R.Step(10);
			R.Tap(240, 160);
			Assert.True(R.WaitFor("最初の隊員の作成"), R.ScreenText());
			system.panel.MainPanel.HostInput.Enqueue("Hero");
			TapText("ﾀｯﾁで名前を入力");
			TapText("ﾀｯﾁで個性を選択");
			TapText("Brave");
			TapText("ﾀｯﾁで趣味を選択");
			R.Step(10);
			R.Key("select");
			TapText("スタート");
			Assert.True(R.WaitFor("変身スーツをGETしました"), R.ScreenText());
			R.Step(30);
			R.Tap(240, 230);
			R.Step(30);
			R.Key("select");
			Assert.True(R.WaitFor("Welcome to Heropolis, Hero!", 900), R.ScreenText());
			for (int i = 0; i < 4; i++) { R.Step(30); R.Tap(240, 150); }
			Town();
			// the first hero lives nowhere, and no stage is open, until the first house is built
			StagesBeforeHouse = Apdat.stageData_.Count(s => s != null && s.state_ == data.StageData.STATE_FINDED);
			new JobsBuildTests(this).Home();
			Town();
		}

		// The stages found in the new game's town before its first house stood.
		public readonly int StagesBeforeHouse;

		static string CallerFile([System.Runtime.CompilerServices.CallerFilePath] string here = "") { return here; }

		public main.AppData Apdat { get { return main.AppData.GetInstance(); } }

		// Closes every form above the town and waits until the town draws its menu buttons.
		public Runner Town()
		{
			form.FormManager fm = form.FormManager.GetInstance();
			while (fm.GetFormsNum() > 1) fm.Pop(fm.GetTopForm());
			Assert.Same(Apdat.frmGame_, fm.GetForm(0));
			Assert.True(WaitButton(0xD0023), R.ScreenText());
			// the town takes no menu command while its camera still moves to a tapped place (3) or building (4)
			for (int i = 0; i < 30 && (Apdat.frmGame_.state_ == form.GameForm.STATE_CATCH || Apdat.frmGame_.state_ == form.GameForm.STATE_CATCH2); i++) R.Step();
			// A tap picks up the money lying on screen before anything else: take it now and let it land.
			game.Map m = Apdat.scene_.GetTownMap();
			System.Func<int, bool> moneyIn = state => m.drops_.ToArray().Any(d => d.sozaiId_ == 0 && d.state_ == state);
			for (int i = 0; i < 40 && moneyIn(game.DropObject.STATE_APPEAR); i++) R.Step();
			var money = new java.util.Vector<game.DropObject>();
			foreach (var d in m.drops_.ToArray()) if (d.sozaiId_ == 0 && d.state_ == game.DropObject.STATE_WAIT) money.AddElement(d);
			Apdat.frmGame_.TouchDropObject(money);
			for (int i = 0; i < 20 && moneyIn(game.DropObject.STATE_TO_STATUS_BAR); i++) R.Step();
			return R;
		}

		// Back after 8 hours: the town logs in again (FriendForm 16) and puts up its login forms; gives the form of that
		// type once it stands on the form stack (null when none comes).
		public form.SubForm Relogin(int type)
		{
			Apdat.save_.lngs[6] -= 9L * 60 * 60 * 1000;
			form.FormManager fm = form.FormManager.GetInstance();
			for (int i = 0; i < 900; i++)
			{
				R.Step();
				System.Threading.Thread.Sleep(2);
				for (int k = 0; k < fm.GetFormsNum(); k++) if (fm.GetForm(k) is form.SubForm f && f.type_ == type) return f;
			}
			return null;
		}

		// Steps until a button with that touch value is drawn.
		public bool WaitButton(int value, int maxFrames = 300)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (surface.GameView.GetInstance().GetTouchComponents().Any(t => t.value == value)) return true;
				R.Step();
			}
			return false;
		}

		// Taps the button drawn with that touch value, once it is on the screen.
		public void TapValue(int value)
		{
			Assert.True(WaitButton(value), "no button 0x" + value.ToString("X") + "\n" + R.ScreenText());
			R.TapValue(value);
		}

		// Taps a text on the screen, a few pixels inside its top-left corner.
		public void TapText(string text)
		{
			Assert.True(R.WaitFor(text), "not on screen: " + text + "\n" + R.ScreenText());
			var t = R.Find(text);
			R.Tap(t.X + 6, t.Y + 4);
		}

		public void Dispose()
		{
			form.FormManager.GetInstance().RemoveAllForms();
			Server.GameServer.Stop();
		}
	}

	[CollectionDefinition("Town")]
	public class TownCollection : ICollectionFixture<TownFixture> { }
}
