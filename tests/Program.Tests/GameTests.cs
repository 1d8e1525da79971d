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
	}
}
