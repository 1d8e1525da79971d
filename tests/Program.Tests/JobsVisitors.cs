using System.Linq;
using Xunit;

namespace Program.Tests
{
	[Collection("Town")]
	public class JobsVisitorsTests
	{
		readonly TownFixture fx_;
		public JobsVisitorsTests(TownFixture fx) { fx_ = fx; }

		// A finished facility of that model by the town's main road (built there, far from the gate, when there is none).
		game.Building Facility(int chipId)
		{
			main.AppData a = fx_.Apdat;
			game.Map m = a.scene_.GetTownMap();
			foreach (var b in m.buildings_.ToArray()) if (b.GetModelId() == chipId && !b.IsConstructing()) return b;
			for (int y = m.lotBottom_ - 1; y >= 2; y--)
				foreach (int[] c in new[] { new[] { 12, y }, new[] { y, 12 }, new[] { y, 9 } })
				{
					if (!a.IsBuildPossible(m, chipId, c[0], c[1], a.chipModels_[chipId].frame_)) continue;
					var b = m.Build(chipId, c[0], c[1], true).GetBuilding();
					a.frmGame_.BuildAfter();
					if (b.IsConstructing()) a.AddSecond(b.buildWait_ + 1, false);
					return b;
				}
			return null;
		}

		// A customer coming in at the town's gate road, sent to the facility (the game picks one at random).
		// Steps until the visit is over; gives the longest stay counted inside (0 when the customer never got in).
		int Visit(Host.Runner r, game.Building facility)
		{
			main.AppData a = fx_.Apdat;
			var h = new game.Human(game.Human.TYPE_CUSTOMER, a.GetAllCustomerList().ElementAt(0).id_);
			a.humans_.AddElement(h);
			h.map_ = a.scene_.GetTownMap();
			h.Appear(12, 1);
			h.visit_ = facility;
			h.SetQueue(game.Human.QUEUETYPE_VISIT, facility.GetModelId(), facility.xi_, facility.yi_, 0);
			int stayed = 0;
			for (int i = 0; i < 1500 && !(stayed > 0 && h.state_ != game.Human.STATE_VISIT); i++)
			{
				r.Step();
				if (h.state_ == game.Human.STATE_VISIT) stayed = System.Math.Max(stayed, h.visitTime_);
			}
			Assert.NotEqual(game.Human.STATE_VISIT, h.state_);
			a.humans_.RemoveElement(h);
			return stayed;
		}

		// They walk in and stay for the facility's use time, past the point where a visitor pays (use time - 20 frames).
		[Theory]
		[InlineData(11)]	// Burger Stand
		[InlineData(15)]	// Clinic
		public void CustomerStaysInAFacilityPastThePayPoint(int chipId)
		{
			var r = fx_.Town();
			game.Building facility = Facility(chipId);
			Assert.NotNull(facility);
			int stayed = Visit(r, facility);
			Assert.InRange(facility.GetModel().useTime_ - 20, 1, stayed);	// the visit counts from frame 1 and pays at use time - 20
			fx_.Town();
		}

		// A visit adds to the Burger Stand's use seconds; when they fill the model's seconds the stand drops its earnings
		// as money, which a tap picks up.
		[Fact]
		public void BurgerStandDropsItsEarningsWhenVisitsFillItsTime()
		{
			var r = fx_.Town();
			main.AppData a = fx_.Apdat;
			game.Building stand = Facility(11);
			data.ChipModel model = stand.GetModel();
			stand.useSecond_ = model.GetSecond() - 1;
			Assert.True(Visit(r, stand) > 0);
			game.DropObject drop = stand.map_.drops_.ToArray().FirstOrDefault(d => d.building_ == stand && d.sozaiId_ == 0);
			Assert.NotNull(drop);
			Assert.Equal(model.GetEarnings(), drop.value_);
			long money = a.GetMoney();
			fx_.Town();
			Assert.Equal(game.DropObject.STATE_DISPOSE, drop.state_);
			Assert.True(a.GetMoney() >= money + drop.value_, money + " -> " + a.GetMoney());
		}

		// Event 401 (stage 1-2 cleared) waits for that clear; the town fires it once the stage is cleared.
		[Fact]
		public void Stage1_2ClearFiresItsEvent()
		{
			var r = fx_.Town();
			main.AppData a = fx_.Apdat;
			data.StageData stage = a.stageData_[1];
			int clears = stage.clear_;
			a.eventNum_[401] = 0;
			stage.clear_ = 0;
			r.Step(30);
			Assert.False(a.CheckAlreadyEvent(401));
			stage.clear_ = System.Math.Max(clears, 1);
			for (int i = 0; i < 120 && !a.CheckAlreadyEvent(401); i++) r.Step();
			Assert.True(a.CheckAlreadyEvent(401));
			fx_.Town();
		}
	}
}
