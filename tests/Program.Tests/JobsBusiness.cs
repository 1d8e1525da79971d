using System.Linq;
using Xunit;
using SubForm = form.SubForm;

namespace Program.Tests
{
	[Collection("Town")]
	public class JobsBusinessTests
	{
		readonly TownFixture fx_;
		public JobsBusinessTests(TownFixture fx) { fx_ = fx; }

		// Another player on the server (registered as their game registers itself); returns their user id.
		static string Player(string name = "Rival")
		{
			using var http = new System.Net.Http.HttpClient();
			string uid = http.GetStringAsync(kairo.HostSettings.ServerUrl + "start.php?ver=214").Result.Split('\n')[0];
			string profile = name + "|1|0|0|0|" + data.EquipData.INIT_HENSHIN[0] + "|-1|-1|-1|1|-1|-1||0|0|0|10|10|10|10";
			http.GetStringAsync(kairo.HostSettings.ServerUrl + "friend_regist.php?_uid=" + uid + "&data=" + System.Uri.EscapeDataString(profile)).Wait();
			return uid;
		}

		// The Outskirts won by fighting (a new game's team can): a cleared area, where a patrol can go.
		data.StageGroupData ClearedArea()
		{
			new JobsBattleTests(fx_).Clear(2, "Outskirts", 0);
			return fx_.Apdat.stageGroupData_[1];
		}

		static game.Human spare_;

		// A hero in no battle team: a house built in build mode, whose facility info asks for a resident, and a new one
		// made there; the new resident joins battle team 1 when it has room, and the team editor takes them out.
		game.Human SpareHero()
		{
			main.AppData a = fx_.Apdat;
			if (spare_ == null || !a.humans_.Contains(spare_))
			{
				var build = new JobsBuildTests(fx_);
				game.Map m = a.scene_.GetTownMap();
				game.Building house;
				do
				{
					int[] lot = build.FreeLot(10);
					var r = build.OpenBuildList(1);
					build.ChooseToBuild(r, build.RowOf(1, 10), "House");
					build.MoveCursorTo(r, lot[0], lot[1]);
					fx_.TapValue(0x14);
					r.Step(30);
					house = m.mapchips_[lot[1]][lot[0]].GetBuilding();
				}
				while (house.resident_ != null);
				fx_.TapText("住民を募集する");
				Assert.True(fx_.R.WaitFor("住民を作成する"), fx_.R.ScreenText());
				spare_ = new JobsResidentsTests(fx_).Hire(house);
			}
			int at = a.editResidents_[0].IndexOf(spare_);
			if (at >= 0)
			{
				new JobsStagesTests(fx_).OpenTeam();
				fx_.TapValue(0x20000 | at);
				fx_.TapValue(0xC0001);
				fx_.R.Step(10);
			}
			Assert.DoesNotContain(a.editResidents_, t => t.Contains(spare_));
			fx_.Town();
			return spare_;
		}

		bool PatrolOpen() { return kairo.unity.util.BitUtil.Check(fx_.Apdat.save_.ints[6], 16); }

		// New residents hired until there are seven members (隊員の数), which opens the patrol at the base; tells whether
		// its talk ("Patrols are open!") was shown on the way.
		bool SevenMembers()
		{
			var residents = new JobsResidentsTests(fx_);
			while (fx_.Apdat.GetResidentNum() < 7) residents.HireNew(residents.EmptyHouse());
			fx_.Town();
			bool talk = false;
			for (int i = 0; i < 60 && !PatrolOpen(); i++)
			{
				fx_.R.Step(10);
				talk |= On("Patrols are open!");
				if (Top() != null && Top().type_ == 0) fx_.R.Tap(240, 150);
			}
			Assert.True(PatrolOpen(), fx_.R.ScreenText());
			fx_.Town();
			return talk;
		}

		// Base → patrol → 出動: the destination, the hero tapped in the member list, then the start.
		data.TeamPatrolData StartPatrol(data.StageGroupData area, game.Human hero)
		{
			SevenMembers();
			var r = fx_.Town();
			var team = fx_.Apdat.teamPatrolData_[0];
			fx_.TapValue(0xD002A);
			fx_.TapValue(0x20003);
			Assert.True(r.WaitFor("パトロールでアイテムをGET!!"), r.ScreenText());
			fx_.TapValue(0x20000);
			fx_.TapText(area.name_);
			Assert.True(r.WaitFor("パトロール開始"), r.ScreenText());
			fx_.TapValue(0x20001);
			Assert.True(r.WaitFor("隊員を選択して下さい"), r.ScreenText());
			if (!team.humans_.Contains(hero)) fx_.TapText(hero.GetName());
			r.Step(10);
			fx_.TapValue(0x16);
			fx_.TapValue(0x20002);
			Assert.True(r.WaitFor("中断"), r.ScreenText());
			Assert.True(team.IsRunPatrol());
			Assert.Equal(area.id_, team.stageGroupId_);
			Assert.Contains(hero, team.humans_.ToArray());
			return team;
		}

		bool On(string text) { return fx_.R.Screen().Any(t => t.Text.Contains(text)); }

		SubForm Top() { return form.FormManager.GetInstance().GetTopForm() as SubForm; }

		// Base → patrol → destination (a cleared area) → members → start; when its time is up the team comes home with the area's finds.
		[Fact]
		public void PatrolBringsTheAreasMaterialsHome()
		{
			main.AppData a = fx_.Apdat;
			var area = ClearedArea();
			game.Human hero = SpareHero();
			long[] before = area.items_.Select(it => (long)a.sozaiData_[a.itemData_[it[0]].sozai_].GetStock()).ToArray();
			var team = StartPatrol(area, hero);
			var r = fx_.Town();
			a.save_.lngs[3] += area.GetPatrolSecond() * 1000;	// the clock moves on by the patrol's time
			Assert.True(r.WaitFor("パトロール結果"), r.ScreenText());
			for (int i = 0; i < 10 && Top() != null && Top().type_ == 76; i++) { r.Step(60); r.Tap(240, 160); }
			Assert.False(team.IsRunPatrol());
			for (int i = 0; i < area.items_.Length; i++)
				Assert.Equal(before[i] + area.items_[i][1], a.sozaiData_[a.itemData_[area.items_[i][0]].sozai_].GetStock());
			fx_.Town();
		}

		// The base's patrol entry opens with the seventh member, as it reads (隊員7人で解放), whatever is cleared: at six
		// members it stays locked; the seventh's hire brings the patrol's talk and opens it. (Where earlier play has opened it
		// already, the term alone is checked at six and seven.)
		[Fact]
		public void PatrolOpensWithTheSeventhMember()
		{
			var r = fx_.Town();
			main.AppData a = fx_.Apdat;
			var residents = new JobsResidentsTests(fx_);
			while (a.GetResidentNum() > 6) residents.LetGo(a.GetResidentList().ToArray().Last(h => h != a.GetOwn()));
			while (a.GetResidentNum() < 6) residents.HireNew(residents.EmptyHouse());
			Assert.False(a.CheckTermScript(a.eventData_[407].termsScript_));
			bool open = PatrolOpen();
			if (!open)
			{
				r = fx_.Town();
				fx_.TapValue(0xD002A);
				Assert.True(r.WaitFor("隊員7人で解放"), r.ScreenText());
			}
			Assert.Equal(!open, SevenMembers());
			Assert.True(a.CheckTermScript(a.eventData_[407].termsScript_));
			fx_.TapValue(0xD002A);
			fx_.TapValue(0x20003);
			Assert.True(r.WaitFor("パトロールでアイテムをGET!!"), r.ScreenText());
			fx_.Town();
		}

		// A patrol needs members, and heroes in a battle team can't go.
		[Fact]
		public void PatrolRefusesNoMembersAndBattleTeamHeroes()
		{
			var area = ClearedArea();
			SevenMembers();
			var r = fx_.Town();
			main.AppData a = fx_.Apdat;
			game.Human hero = a.GetOwn();
			if (!a.editResidents_[0].Contains(hero)) a.editResidents_[0].InsertElementAt(hero, 0);
			a.teamPatrolData_[0].humans_.RemoveAllElements();
			fx_.TapValue(0xD002A);
			fx_.TapValue(0x20003);
			fx_.TapValue(0x20000);
			fx_.TapText(area.name_);
			fx_.TapValue(0x20002);
			Assert.True(r.WaitFor("隊員を選択してください。"), r.ScreenText());
			r.Key("select");
			fx_.TapValue(0x20001);
			Assert.True(r.WaitFor("隊員を選択して下さい"), r.ScreenText());
			Top().select_ = Top().ary1_.IndexOf(hero);	// the cursor on the hero's row (other residents may share the name)
			r.Key("select");
			Assert.True(r.WaitFor("戦闘チームの隊員は"), r.ScreenText());
			Assert.DoesNotContain(hero, a.teamPatrolData_[0].humans_.ToArray());
			Assert.False(a.teamPatrolData_[0].IsRunPatrol());
			fx_.Town();
		}

		// Plays the share-buying duel from the doctor's menu, buying the biggest lots, until it is won or lost.
		SubForm TakeOverDuel(System.Action<SubForm> during = null, string company = "Iron Works")
		{
			var r = fx_.R;
			fx_.TapValue(0xD002A);
			fx_.TapValue(0x20001);
			fx_.TapValue(0x20001);
			Assert.True(r.WaitFor("買収する企業を選択"), r.ScreenText());
			fx_.TapText(company);
			Assert.True(r.WaitFor("買収　スタート"), r.ScreenText());
			r.Tap(240, 160);
			for (int k = 0; k < 600; k++)
			{
				r.Step(5);
				var f = Top();
				if (f == null || f.type_ == 82 || f.type_ == 83) return f;
				if (f.type_ == 56) { during?.Invoke(f); during = null; r.TapValue(0x20003); }
				else r.Key("select");
			}
			return Top();
		}

		// Doctor → takeover list → duel: holding half the shares takes the company over.
		[Fact]
		public void TakeoverWonMakesTheCompanyOurs()
		{
			var r = fx_.Town();
			main.AppData a = fx_.Apdat;
			var iron = a.companyData_[1];
			iron.ChangeState(data.CompanyData.STATE_FINDED);
			SubForm end = TakeOverDuel();
			Assert.Equal(82, end.type_);
			Assert.True(r.WaitFor("買収成功"), r.ScreenText());
			// through the first win's talk (a talk is type 0)
			for (int i = 0; i < 10 && Top() != null && (Top().type_ >= 56 || Top().type_ == 0); i++) { r.Step(60); r.Tap(240, 160); }
			Assert.Equal(data.CompanyData.STATE_GETTED, iron.state_);
			Assert.True(a.companyData_[0].GetCompanyNum() >= 1);
			// the takeover list no longer offers it; the business top's company list has it
			fx_.Town();
			fx_.TapValue(0xD002A);
			fx_.TapValue(0x20001);
			fx_.TapValue(0x20001);
			Assert.True(r.WaitFor("買収する企業を選択"), r.ScreenText());
			Assert.False(On("Iron Works"), r.ScreenText());
			fx_.TapValue(0x203E8);
			Assert.True(r.WaitFor("事業活動"), r.ScreenText());
			fx_.TapValue(0x20002);
			Assert.True(r.WaitFor("企業一覧"), r.ScreenText());
			Assert.True(On("Iron Works"), r.ScreenText());
			iron.ChangeState(data.CompanyData.STATE_FINDED);
			fx_.Town();
		}

		// Land Co.'s reward is a map expansion: taken over, it says so and grows the town's lot.
		[Fact]
		public void TakeoverRewardEnlargesTheTown()
		{
			var r = fx_.Town();
			game.Map m = fx_.Apdat.scene_.GetTownMap();
			int lot = (m.lotRight_ - m.lotLeft_ + 1) * (m.lotBottom_ - m.lotTop_ + 1);
			Assert.Equal(82, TakeOverDuel(null, "Land Co.").type_);
			Assert.True(r.WaitFor("買収成功"), r.ScreenText());
			for (int i = 0; i < 10 && !On("マップの拡張"); i++) { r.Step(60); if (!On("マップの拡張")) r.Tap(240, 160); }
			Assert.True(On("マップの拡張"), r.ScreenText());
			r.Tap(240, 160);
			Assert.True(JobsStagesTests.Wait(r, () => Top() == null && (m.lotRight_ - m.lotLeft_ + 1) * (m.lotBottom_ - m.lotTop_ + 1) > lot, 300), r.ScreenText());
			fx_.Town();
		}

		// Giving the duel up loses it: the company stays on the takeover list.
		[Fact]
		public void TakeoverGivenUpIsLost()
		{
			var r = fx_.Town();
			main.AppData a = fx_.Apdat;
			var iron = a.companyData_[1];
			iron.ChangeState(data.CompanyData.STATE_FINDED);
			TakeOverDuel(duel =>
			{
				fx_.TapValue(0x200C8);
				fx_.TapText("はい");
			});
			Assert.Equal(83, Top().type_);
			for (int i = 0; i < 10 && Top() != null && Top().type_ >= 56; i++) { r.Step(60); r.Tap(240, 160); }
			Assert.Equal(data.CompanyData.STATE_FINDED, iron.state_);
			fx_.Town();
		}

		// A takeover skill costs money (its price grows with each use); without the money it is refused.
		[Fact]
		public void TakeoverSkillCostsMoney()
		{
			var r = fx_.Town();
			main.AppData a = fx_.Apdat;
			a.companyData_[1].ChangeState(data.CompanyData.STATE_FINDED);
			long money = a.GetMoney();
			TakeOverDuel(duel =>
			{
				fx_.TapValue(0x20064);
				Assert.True(r.WaitFor("Price Down"), r.ScreenText() + Top());
				long kabuka = duel.baisyuuCtrl_.targetKabuka_;
				long cost = duel.baisyuuCtrl_.target_.skillCost_;
				a.SubMoney(a.GetMoney() - cost + 1);
				money = a.GetMoney();
				fx_.TapText("Price Down");
				Assert.True(r.WaitFor("お金が足りません。"), r.ScreenText());
				Assert.Equal(money, a.GetMoney());
				r.Key("select");
				a.AddMoney(cost);
				money = a.GetMoney();
				fx_.TapText("Price Down");
				for (int i = 0; i < 30 && Top().type_ != 80; i++) r.Step();
				for (int i = 0; i < 10 && Top().type_ == 80; i++) { r.Step(30); r.Key("select"); }
				Assert.Equal(money - cost, a.GetMoney());
				Assert.True(duel.baisyuuCtrl_.targetKabuka_ < kabuka, kabuka + " -> " + duel.baisyuuCtrl_.targetKabuka_ + " used " + string.Join(",", a.companySkillData_.Select(c => c.useNum_)));
			});
			for (int i = 0; i < 10 && Top() != null && Top().type_ >= 56; i++) { r.Step(60); r.Tap(240, 160); }
			a.companyData_[1].ChangeState(data.CompanyData.STATE_FINDED);
			a.AddMoney(50000);
			fx_.Town();
		}

		// A patrol on its way can be hurried with coins: they go, and the team comes home at once; without them the coin shop opens.
		[Fact]
		public void PatrolHurriedWithCoins()
		{
			main.AppData a = fx_.Apdat;
			var team = StartPatrol(ClearedArea(), SpareHero());
			var r = fx_.Town();
			// the price falls as each hour runs out: a patrol of whole hours is let past its first second, so the price shown holds
			for (int i = 0; i < 300 && team.second_ % 3600 == 0; i++) { r.Step(); System.Threading.Thread.Sleep(10); }
			int ticket = team.GetTansyukuTicket();
			// without the coins, the coin shop opens and the patrol goes on
			a.SubMedal(a.GetMedal());
			fx_.TapValue(0xD002A);
			fx_.TapValue(0x20003);
			fx_.TapValue(0x20002);
			var fm = form.FormManager.GetInstance();
			for (int i = 0; i < 20 && !(fm.GetTopForm() is system.form.BillingForm); i++) { r.Step(30); r.Tap(240, 160); }
			Assert.IsType<system.form.BillingForm>(fm.GetTopForm());
			Assert.True(team.IsRunPatrol());
			fx_.Town();
			a.AddMedal(ticket);
			int medals = a.GetMedal();
			fx_.TapValue(0xD002A);
			fx_.TapValue(0x20003);
			fx_.TapValue(0x20002);
			Assert.True(r.WaitFor("短縮しますか"), r.ScreenText());
			ticket = team.GetTansyukuTicket();	// the price falls by the hour as the patrol goes on
			fx_.TapText("はい");
			Assert.True(r.WaitFor("パトロール結果"), r.ScreenText());
			Assert.Equal(medals - ticket, a.GetMedal());
			for (int i = 0; i < 10 && Top() != null && Top().type_ == 76; i++) { r.Step(60); r.Tap(240, 160); }
			Assert.False(team.IsRunPatrol());
			fx_.Town();
		}

		// Without finished goods the invite does nothing.
		[Fact]
		public void InviteNeedsFinishedGoods()
		{
			var r = fx_.Town();
			main.AppData a = fx_.Apdat;
			for (int i = 0; i < 900 && a.save_.ints[26] > 0; i++) r.Step();
			foreach (var b in a.scene_.GetTownMap().buildings_.ToArray())
				foreach (var g in b.syouhin_.ToArray()) if (g.state_ == 1) b.syouhin_.RemoveElement(g);
			Assert.Equal(0, a.scene_.GetTownMap().GetFinishSyouhinNum());
			fx_.TapValue(0xD0028);
			r.Step(30);
			Assert.Same(a.frmGame_, form.FormManager.GetInstance().GetTopForm());
			Assert.Equal(0, a.save_.ints[26]);
		}

		// With finished goods, an invite brings a friend (another player) and customers: they buy the goods and pay, and a tap
		// takes the money. A player whose game met ours first (its list took ours) is offered to ours too.
		[Fact]
		public void InvitedGuestsBuyTheGoodsAndPay()
		{
			var r = fx_.Town();
			main.AppData a = fx_.Apdat;
			Player("Gina");
			game.Building shop = Shop();
			long money = a.GetMoney();
			game.Human guest = Invite(shop);
			for (int i = 0; i < 1500 && guest.syouhin_ != null; i++) { r.Step(); ClosePopups(); }
			var paid = shop.map_.drops_.ToArray().Where(d => d.building_ == shop && d.sozaiId_ == 0 && d.state_ != game.DropObject.STATE_DISPOSE).ToArray();
			Assert.NotEmpty(paid);
			fx_.Town();
			Assert.True(a.GetMoney() >= money + paid.Sum(d => d.value_), money + " -> " + a.GetMoney());
			string uid = Player("Hana");
			using (var http = new System.Net.Http.HttpClient())
				http.GetStringAsync(kairo.HostSettings.ServerUrl + "friend_random_list.php?_uid=" + uid + "&num=1000").Wait();
			Assert.Contains(system.friend.MyFriend.GetInstance().CgiRandomFriendList(1000, false).ToArray(), f => f.name_.Get().StartsWith("Hana"));
		}

		// Main menu → friends staying in town → a friend's card.
		[Fact]
		public void FriendListShowsTheVisitingFriend()
		{
			var r = fx_.Town();
			// a friend invited for the goods (or one still visiting from an earlier invite)
			var friend = fx_.Apdat.GetVisitFriendCustomerList(-1).ToArray().LastOrDefault();
			if (friend == null) { Player(); friend = Invite(Shop()); }
			fx_.Town();
			fx_.TapValue(0xD0022);
			fx_.TapText("滞在フレンド一覧");
			Assert.True(r.WaitFor("滞在中のフレンド"), r.ScreenText());
			fx_.TapText(friend.GetName());
			Assert.True(r.WaitFor("フレンド情報"), r.ScreenText());
			Assert.True(On(friend.GetName()), r.ScreenText());
			fx_.Town();
		}

		// Another player's game told the server that our hero joined their town: back after 8 hours (stage 1-2 cleared),
		// the town logs in again, hears of it and shows the friend bonus (105): friend points at once, kaizou points on close.
		[Fact]
		public void FriendBonusWhenOurHeroJoinedAnotherTown()
		{
			var r = fx_.Town();
			main.AppData a = fx_.Apdat;
			var fm = form.FormManager.GetInstance();
			if (!a.CheckAlreadyEvent(401)) a.eventNum_[401] = 1;
			string uid = Player("Dana");
			using (var http = new System.Net.Http.HttpClient())
				http.GetStringAsync(kairo.HostSettings.ServerUrl + "set_surechigai.php?_uid=" + uid + "&join=1&data=" + system.friend.MyFriend.GetInstance().GetFriendID()).Wait();
			int points = a.GetFriendPoint();
			SubForm bonus = fx_.Relogin(SubForm.TYPE_FRIEND_BONUS);	// under the login roulette
			Assert.NotNull(bonus);
			a.save_.lngs[6] += 9L * 60 * 60 * 1000;
			while (Top() != bonus) fm.Pop(fm.GetTopForm());
			r.Step(30);
			Assert.Equal(points + 50, a.GetFriendPoint());
			var dana = system.friend.MyFriend.GetInstance().friends_.ToArray().Single(f => kairo.unity.util.BitUtil.Check(f.flag_.Get(), 12));
			data.EquipData suit = a.GetOwn().equip_[0].equipData_;
			int kaizou = suit.kaizouPoint_;
			r.Key("soft2");	// close
			for (int i = 0; i < 300 && Top()?.type_ != SubForm.TYPE_KAIZOU_POINT_GET; i++) { r.Step(); System.Threading.Thread.Sleep(2); }
			Assert.Equal(SubForm.TYPE_KAIZOU_POINT_GET, Top()?.type_);
			r.Step();
			Assert.Equal(kaizou + 10, suit.kaizouPoint_);
			Assert.False(kairo.unity.util.BitUtil.Check(dana.flag_.Get(), 12));
			fx_.Town();
		}

		// The ranking sends our stage score to the server and lists the scores there, best first.
		[Fact]
		public void OnlineRankingListsScoresBestFirst()
		{
			var r = fx_.Town();
			main.AppData a = fx_.Apdat;
			var stage = a.stageData_[1];
			stage.highScore_ = System.Math.Max(stage.highScore_, 1234);
			string uid = Player("Champ");
			using (var http = new System.Net.Http.HttpClient())
				http.GetStringAsync(kairo.HostSettings.ServerUrl + "set_high_score.php?_uid=" + uid + "&type=" + stage.id_ + "&score=" + (stage.highScore_ + 5000)).Wait();
			var f = new SubForm(98) { value1_ = stage.id_, value2_ = 0 };	// as the stage-clear bonus screen opens it
			form.FormManager.GetInstance().Push(a.frmGame_, f);
			Assert.True(r.WaitFor("2位"), r.ScreenText());
			Assert.Contains("Champ", r.Find("1位").Text);
			Assert.Contains(a.GetOwn().GetName(), r.Find("2位").Text);
			Assert.True(On("あなたのスコア"), r.ScreenText());
			fx_.Town();
		}

		// Shop → coins → history: the coins' ups and downs in the game are listed.
		[Fact]
		public void TicketHistoryListsCoinChanges()
		{
			var r = fx_.Town();
			main.AppData a = fx_.Apdat;
			a.AddMedal(30);
			int medals = a.GetMedal();
			a.SubMedal(10);
			fx_.TapValue(0xD0023);
			fx_.TapValue(0x20001);
			for (int k = 0; k < 15 && !On("有効期間"); k++) { r.Step(40); if (!On("有効期間")) r.Tap(240, 160); }
			fx_.TapText("rirek");
			Assert.True(r.WaitFor("コインの購入状況"), r.ScreenText());
			Assert.True(On("コインの購入履歴はありません"), r.ScreenText());
			r.Key("right");
			Assert.True(r.WaitFor("コインの増減状況"), r.ScreenText());
			Assert.True(On(medals + "⇒" + (medals - 10)), r.ScreenText());
			fx_.Town();
		}

		// A finished house by the town's main road (customers come along roads).
		game.Building Shop()
		{
			main.AppData a = fx_.Apdat;
			game.Map m = a.scene_.GetTownMap();
			for (int y = 2; y < m.lotBottom_; y++)
				foreach (int[] c in new[] { new[] { 12, y }, new[] { y, 12 }, new[] { y, 9 } })
				{
					game.Building b = m.mapchips_[c[1]][c[0]].GetBuilding();
					if (b != null && b.GetModelId() == 10 && b.xi_ == c[0] && b.yi_ == c[1] && !b.IsConstructing()) return Stock(b);
					if (!a.IsBuildPossible(m, 10, c[0], c[1], a.chipModels_[10].frame_)) continue;
					b = m.Build(10, c[0], c[1], true).GetBuilding();
					a.frmGame_.BuildAfter();
					return Stock(b);
				}
			return null;
		}

		// Five finished goods in the house (an invite brings a visitor for each good, every fifth visitor is a friend).
		game.Building Stock(game.Building house)
		{
			for (int i = house.GetFinishSyouhinNum(); i < 5; i++)
			{
				var good = new game.SyouhinObject(0, house);
				good.ChangeState(game.SyouhinObject.STATE_FINISH);	// made long ago
				house.syouhin_.AddElement(good);
			}
			return house;
		}

		// Taps through messages and popups the town's events put over the town (not the friend lookup).
		void ClosePopups()
		{
			var top = form.FormManager.GetInstance().GetTopForm();
			if (top == fx_.Apdat.frmGame_ || top is system.form.FriendForm) return;
			fx_.R.Step(20);
			fx_.R.Tap(240, 160);
		}

		// Taps "invite" until a friend comes (when no friend is free, the game looks for more on the server; the next invite brings one).
		game.Human Invite(game.Building shop)
		{
			var r = fx_.R;
			main.AppData a = fx_.Apdat;
			var fm = form.FormManager.GetInstance();
			var before = a.GetVisitFriendCustomerList(-1).ToArray();
			System.Func<game.Human> guest = () => a.GetVisitFriendCustomerList(-1).ToArray().Except(before).LastOrDefault();
			for (int round = 0; round < 16 && guest() == null; round++)
			{
				Stock(shop);
				fx_.TapValue(0xD0028);
				for (int i = 0; i < 900 && guest() == null && (i < 600 || a.save_.ints[26] > 0 || fm.GetTopForm() != a.frmGame_); i++)
				{
					r.Step();
					System.Threading.Thread.Sleep(1);
					if (shop.GetFinishSyouhinNum() < 2) Stock(shop);	// the town's other customers buy goods too
					ClosePopups();
				}
			}
			Assert.True(guest() != null, "no guest; top " + fm.GetTopForm() + " ints26 " + a.save_.ints[26] + " stage " + (a.currentStage_ != null) + " humans " + a.humans_.Size() + "\n" + r.ScreenText());
			return guest();
		}
	}
}
