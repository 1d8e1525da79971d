using System.Linq;
using Host;
using Xunit;

namespace Program.Tests
{
	// Residents: hiring into a house, the resident list and info, moving house, the catalogues.
	[Collection("Town")]
	public class JobsResidentsTests
	{
		const int HERO_LICENSE = 16777216;
		readonly TownFixture fx_;
		public JobsResidentsTests(TownFixture fx) { fx_ = fx; }

		string Dump(Runner r) { return r.ScreenText() + "\n" + string.Join(" ", surface.GameView.GetInstance().GetTouchComponents().Select(t => "0x" + t.value.ToString("X") + "@" + t.x + "," + t.y + "/" + t.width + "x" + t.height)); }

		main.AppData Ap { get { return fx_.Apdat; } }

		// An empty finished house on the town map, built with the map's build code where none stands.
		internal game.Building EmptyHouse()
		{
			game.Map map = Ap.scene_.GetTownMap();
			for (int i = 0; i < map.buildings_.Size(); i++)
			{
				game.Building b = map.buildings_.ElementAt(i);
				if (b.GetModel().type_ == 16 && b.resident_ == null && !b.IsConstructing()) return b;
			}
			return BuildHouse(map);
		}

		game.Building BuildHouse(game.Map map)
		{
			for (int y = map.lotTop_; y <= map.lotBottom_; y++)
				for (int x = map.lotLeft_; x <= map.lotRight_; x++)
				{
					if (!Ap.IsBuildPossible(map, 10, x, y, Ap.chipModels_[10].frame_)) continue;
					game.Building b = map.Build(10, x, y, true).GetBuilding();
					Ap.frmGame_.BuildAfter();
					return b;
				}
			Assert.Fail("no room for a house on the town map");
			return null;
		}

		// Puts the town's cursor on a building (as the arrow keys move it) and presses select until its facility info
		// (SubForm 13) opens.
		void OpenHouse(game.Building b)
		{
			var gf = Ap.frmGame_;
			for (int i = 0; i < 5 && !fx_.R.Screen().Any(t => t.Text == "施設情報"); i++)
			{
				fx_.Town();
				int[] p = b.map_.mapchips_[b.yi_][b.xi_].GetCellPos(8);
				gf.SetCursor(p[0], p[1]);
				gf.focus_ = null;
				fx_.R.Step(2);
				fx_.R.Key("select");
				fx_.R.Step(10);
			}
			Assert.True(fx_.R.WaitFor("施設情報"), Dump(fx_.R));
		}

		// A hobby whose friend places (level + 1) are not all taken.
		int HobbyWithRoom()
		{
			return Ap.syumiData_.First(d => d != null && Ap.GetVisitFriendResidentList(d.id_).Size() < d.GetNinzuuMax()).id_;
		}

		// Taps through a talk until the screen shows `text`.
		void TalkUntil(string text)
		{
			for (int i = 0; i < 10 && !fx_.R.Screen().Any(t => t.Text.Contains(text)); i++) { fx_.R.Tap(240, 150); fx_.R.Step(20); }
			Assert.True(fx_.R.WaitFor(text, 60), Dump(fx_.R));
		}

		// The employ menu (SubForm 68) of an empty house.
		void OpenEmployMenu(game.Building house)
		{
			OpenHouse(house);
			fx_.TapValue(0xC0000);
			Assert.True(fx_.R.WaitFor("住民を作成する"), Dump(fx_.R));
		}

		// Closes the new-hero popup (SubForm 85) so that the employ menu under it finishes.
		void CloseNewHero()
		{
			for (int i = 0; i < 3; i++) { fx_.R.Step(30); fx_.R.Key("select"); }
			fx_.R.Step(10);
		}

		static int hired_;

		// Hires a new resident (named ResN) made in the character maker (SubForm 69) into an empty house.
		internal game.Human HireNew(game.Building house)
		{
			OpenEmployMenu(house);
			return Hire(house);
		}

		// From the house's employ menu: a new resident made in the character maker for a hero license.
		internal game.Human Hire(game.Building house)
		{
			data.ItemData.GetItemData(HERO_LICENSE).AddStock(1);
			fx_.TapValue(0x20000);
			Assert.True(fx_.R.WaitFor("新しい住民の作成"), Dump(fx_.R));
			string name = "Res" + (++hired_);
			system.panel.MainPanel.HostInput.Enqueue(name);
			fx_.TapValue(0x20064);
			Assert.True(fx_.R.WaitFor(name), Dump(fx_.R));
			fx_.TapValue(0x202BC);
			fx_.R.Step(30);
			Assert.Same(house, house.resident_.home_);
			Assert.Equal(name, house.resident_.GetName());
			return house.resident_;
		}

		[Fact]
		public void HireNewResidentMovesIntoTheHouseForAHeroLicense()
		{
			var r = fx_.Town();
			game.Building house = EmptyHouse();
			data.ItemData license = data.ItemData.GetItemData(HERO_LICENSE);
			license.AddStock(1);
			int stock = license.GetStock();
			int residents = Ap.GetResidentList().Size();
			OpenEmployMenu(house);
			fx_.TapValue(0x20000);
			Assert.True(r.WaitFor("新しい住民の作成"), Dump(r));
			string name = r.Screen().First(t => t.X > 200 && t.Y >= 40 && t.Y < 56).Text;
			fx_.TapValue(0x202BC);
			Assert.True(r.WaitFor(name), Dump(r));
			game.Human hired = house.resident_;
			Assert.NotNull(hired);
			Assert.Equal(name, hired.GetName());
			Assert.Equal(game.Human.TYPE_RESIDENT, hired.type_);
			Assert.Same(house, hired.home_);
			Assert.Contains(hired, Ap.GetResidentList().ToArray());
			Assert.Equal(residents + 1, Ap.GetResidentList().Size());
			Assert.Equal(stock - 1, license.GetStock());
			Assert.Contains(house.map_.history_.ToArray(), m => m.human_ == hired && m.text_.Contains("入隊"));
			fx_.Town();
		}

		// Opens the resident list from the town's members button and the info (SubForm 12) of one resident.
		void OpenResidentInfo(game.Human h)
		{
			fx_.Town();
			fx_.TapValue(0xD0025);
			Assert.True(fx_.R.WaitFor("住民一覧"), Dump(fx_.R));
			fx_.TapText(h.GetName());
			Assert.True(fx_.R.WaitFor("住民情報"), Dump(fx_.R));
		}

		static string Http(string path)
		{
			using (var c = new System.Net.Http.HttpClient()) return c.GetStringAsync(kairo.HostSettings.ServerUrl + path).Result;
		}

		// Another player on the game's server (a copy of this player's profile under another name); returns the friend ID.
		static string OtherPlayer(string name, int hobby) { return OtherPlayer(name, hobby, out _); }

		static string OtherPlayer(string name, int hobby, out string uid)
		{
			string rec = Http("get_friend_data_list.php?data=" + system.friend.MyFriend.GetInstance().GetFriendID());
			string[] f = rec.Substring(rec.IndexOf('|') + 1).Split('|');
			f[0] = name;
			if (hobby != -1) f[4] = "" + hobby;
			uid = Http("start.php").Split('\n')[0];
			return Http("friend_regist.php?_uid=" + uid + "&data=" + System.Uri.EscapeDataString(string.Join("|", f)));
		}

		// The friend-ID search of the employ menu: the talk, then the ID typed in the input panel.
		void SearchFriendId(game.Building house, string id)
		{
			OpenEmployMenu(house);
			system.panel.MainPanel.HostInput.Enqueue(id);
			fx_.TapValue(0x20003);
			Assert.True(fx_.R.WaitFor("Enter your friend's ID"), Dump(fx_.R));
			fx_.R.Tap(240, 150);
			fx_.R.Step(10);
		}

		[Fact]
		public void HireFriendByIdForFriendPoints()
		{
			var r = fx_.Town();
			string id = OtherPlayer("Bob", HobbyWithRoom(), out string uid);
			game.Building house = EmptyHouse();
			Ap.AddFriendPoint(25);
			int points = Ap.GetFriendPoint();
			SearchFriendId(house, id);
			Assert.True(r.WaitFor("Bob", 5000), Dump(r));
			r.Key("select");
			CloseNewHero();
			game.Human friend = house.resident_;
			Assert.NotNull(friend);
			Assert.StartsWith("Bob", friend.GetName());
			Assert.Equal(id, friend.friend_.friendId_.Get());
			Assert.Equal(game.Human.TYPE_RESIDENT, friend.type_);
			Assert.True(friend.GetParamBattle(0) > 0);	// Bob's record is a copy of ours: our hero's strength went to the server
			Assert.Equal(points - 25, Ap.GetFriendPoint());
			// the next login tells the server that Bob's hero joined here, and Bob's game hears of it
			var login = new system.form.FriendForm(system.form.FriendForm.TYPE_LOGIN);
			form.FormManager.GetInstance().Push(login);
			for (int i = 0; i < 600 && login.result_ == -1; i++) { r.Step(); System.Threading.Thread.Sleep(2); }
			Assert.Contains(system.friend.MyFriend.GetInstance().GetFriendID() + "|", Http("get_surechigai.php?_uid=" + uid));
			fx_.Town();
		}

		[Fact]
		public void FriendIdSearchRejectsOwnAndUnknownIds()
		{
			var r = fx_.Town();
			game.Building house = EmptyHouse();
			Ap.AddFriendPoint(25);
			int points = Ap.GetFriendPoint();
			SearchFriendId(house, system.friend.MyFriend.GetInstance().GetFriendID());
			Assert.True(r.WaitFor("あなたのﾌﾚﾝﾄﾞIDです。"), Dump(r));
			fx_.Town();
			SearchFriendId(house, "999999999");
			Assert.True(r.WaitFor("見つかりませんでした", 5000), Dump(r));
			Assert.Null(house.resident_);
			Assert.Equal(points, Ap.GetFriendPoint());
			fx_.Town();
		}

		// A friend (another player) visiting the town, as the town's invitations bring them.
		game.Human Visitor(string name, int hobby)
		{
			var ids = new java.util.Vector<string>();
			ids.AddElement(OtherPlayer(name, hobby));
			game.Human guest = system.friend.MyFriend.GetInstance().CgiGetFriendDataList(ids, false).ElementAt(0).GetHuman();
			guest.map_ = Ap.scene_.GetTownMap();
			Ap.humans_.AddElement(guest);
			return guest;
		}

		// Picks a visiting friend in the employ menu's visitor list (SubForm 35) and confirms the employment (SubForm 14).
		void PickVisitor(game.Building house, game.Human guest)
		{
			OpenEmployMenu(house);
			fx_.TapValue(0x20001);
			string name = guest.GetName().TrimEnd('\b');
			Assert.True(fx_.R.WaitFor(name), Dump(fx_.R));
			fx_.TapText(name);
			fx_.R.Step(20);
			fx_.R.Key("select");
		}

		[Fact]
		public void HireVisitingFriendFromTheVisitorListForFree()
		{
			fx_.Town();
			game.Human guest = Visitor("Cathy", HobbyWithRoom());
			game.Building house = EmptyHouse();
			int points = Ap.GetFriendPoint();
			PickVisitor(house, guest);
			CloseNewHero();
			Assert.Same(guest, house.resident_);
			Assert.Same(house, guest.home_);
			Assert.Equal(game.Human.TYPE_RESIDENT, guest.type_);
			Assert.Equal(points, Ap.GetFriendPoint());
			fx_.Town();
		}

		[Fact]
		public void VisitorWhoseHobbyHasNoRoomLeftIsRefused()
		{
			var r = fx_.Town();
			data.SyumiData hobby = Ap.syumiData_[3];
			for (int i = 0; Ap.GetVisitFriendResidentList(hobby.id_).Size() < hobby.GetNinzuuMax(); i++)
			{
				PickVisitor(EmptyHouse(), Visitor("Fan" + i, hobby.id_));
				CloseNewHero();
			}
			game.Human extra = Visitor("Extra", hobby.id_);
			game.Building house = EmptyHouse();
			PickVisitor(house, extra);
			Assert.True(r.WaitFor("for fans of " + hobby.name_), Dump(r));
			Assert.Null(house.resident_);
			Assert.Equal(game.Human.TYPE_CUSTOMER, extra.type_);
			fx_.Town();
		}

		[Fact]
		public void CharaMakerTakesThePersonalityAndHobbyTapped()
		{
			var r = fx_.Town();
			game.Building house = EmptyHouse();
			data.ItemData.GetItemData(HERO_LICENSE).AddStock(1);
			OpenEmployMenu(house);
			fx_.TapValue(0x20000);
			Assert.True(r.WaitFor("新しい住民の作成"), Dump(r));
			fx_.TapValue(0x2012C);
			Assert.True(r.WaitFor("個性を選択してください"), Dump(r));
			Assert.DoesNotContain(r.Screen(), t => t.Text == "Lazy");
			fx_.TapText("Lucky");
			r.Step(10);
			Assert.True(r.WaitFor("新しい住民の作成"), Dump(r));
			fx_.TapValue(0x20190);
			Assert.True(r.WaitFor("趣味を選択してください"), Dump(r));
			fx_.TapText("Sports");
			r.Step(10);
			Assert.Contains(r.Screen(), t => t.Text == "Lucky");
			Assert.Contains(r.Screen(), t => t.Text == "Sports");
			fx_.TapValue(0x202BC);
			r.Step(30);
			Assert.Equal(5, house.resident_.kosei_);
			Assert.Equal(2, house.resident_.syumi_);
			fx_.Town();
		}

		// The popup the town pushes when an invited friend's visit fills the hobby's count.
		[Fact]
		public void HobbyLevelUpPopupRaisesTheHobbyLevel()
		{
			var r = fx_.Town();
			data.SyumiData hobby = Ap.syumiData_[1];
			int level = hobby.GetLevel();
			form.SubForm popup = new form.SubForm(form.SubForm.TYPE_SYUMI_LEVEL_UP);
			popup.value1_ = hobby.id_;
			Ap.Push(popup);
			r.Step(30);
			Assert.Equal(level + 1, hobby.GetLevel());
			r.Key("select");
			r.Step(5);
			fx_.Town();
		}

		[Fact]
		public void EmployMenuRefusesWithoutLicenseOrFriendPoints()
		{
			var r = fx_.Town();
			game.Building house = EmptyHouse();
			data.ItemData license = data.ItemData.GetItemData(HERO_LICENSE);
			license.SubStock(license.GetStock());
			int humans = Ap.humans_.Size();
			OpenEmployMenu(house);
			fx_.TapValue(0x20000);
			Assert.True(r.WaitFor("You need a Hero License"), Dump(r));
			Assert.DoesNotContain(r.Screen(), t => t.Text == "新しい住民の作成");
			r.Tap(240, 150);
			r.Step(20);
			Ap.AddFriendPoint(-Ap.GetFriendPoint());
			fx_.TapValue(0x20003);
			Assert.True(r.WaitFor("ﾌﾚﾝﾄﾞﾎﾟｲﾝﾄが足りません。"), Dump(r));
			Assert.Equal(humans, Ap.humans_.Size());
			Assert.Null(house.resident_);
			fx_.Town();
		}

		[Fact]
		public void MoveResidentToAnotherHouse()
		{
			var r = fx_.Town();
			game.Building from = EmptyHouse();
			game.Human h = HireNew(from);
			game.Building to = EmptyHouse();
			fx_.Town();
			OpenEmployMenu(to);
			fx_.TapValue(0x20002);
			Assert.True(r.WaitFor("Choose a resident to move"), Dump(r));
			r.Tap(240, 150);
			Assert.True(r.WaitFor(h.GetName()), Dump(r));
			fx_.TapText(h.GetName());
			Assert.True(r.WaitFor("だれを引っ越ししますか"), Dump(r));
			r.Key("select");
			r.Step(10);
			Assert.Same(to, h.home_);
			Assert.Same(h, to.resident_);
			Assert.Null(from.resident_);
			Assert.Contains(to.map_.history_.ToArray(), m => m.human_ == h && m.text_.Contains("引っ越し"));
			fx_.Town();
		}

		// Achievements open as the story goes on: the first lottery draw (14), the move-in list (25), then a suit put on
		// with every hero suited (26); the town then clears achievements (money saved up), collected from the main menu (113 → 115).
		[Fact]
		public void StoryOpensAchievementsAndARewardIsCollected()
		{
			var r = fx_.Town();
			if (!Ap.CheckAlreadyEvent(14))
			{
				// shop → lottery → the medal draw (medals topped up as a reward would), on through its popups to the town
				if (Ap.GetMedal() < Ap.fukubikiData_[1].cost_) Ap.AddMedal(Ap.fukubikiData_[1].cost_, 0);
				fx_.TapValue(0xD0023);
				fx_.TapValue(0x20003);
				fx_.TapValue(0x20001);
				for (int i = 0; i < 60 && !(form.FormManager.GetInstance().GetTopForm() is form.GameForm); i++) { r.Key("select"); r.Step(20); }
			}
			Assert.True(Ap.CheckAlreadyEvent(14));
			r = fx_.Town();
			OpenEmployMenu(EmptyHouse());
			fx_.TapValue(0x20002);
			Assert.True(r.WaitFor("Choose a resident to move"), Dump(r));
			r.Tap(240, 150);
			game.Human hero = Ap.GetOwn();
			Assert.True(r.WaitFor(hero.GetName()), Dump(r));
			Assert.True(Ap.CheckAlreadyEvent(25));
			// every hero in a suit, and another suit in the box (bought as play would): putting it on the hero takes the story on
			foreach (game.Human h in Ap.humans_.ToArray().Where(h => h.type_ == 0 && h.equip_[0] == null))
			{
				h.equip_[0] = new game.Equip(hero.equip_[0].equipData_);
				Ap.equips_.AddElement(h.equip_[0]);
			}
			data.EquipData other = Ap.equipData_.First(d => d != null && d.type_ == 0 && d.Check(1) && d != hero.equip_[0].equipData_);
			Ap.equips_.AddElement(new game.Equip(other));
			OpenResidentInfo(hero);
			fx_.TapValue(0x20000);
			fx_.TapText(other.name_);
			fx_.TapText("装備する");
			r.Step(10);
			Assert.True(Ap.CheckAlreadyEvent(26), Dump(r));
			if (Ap.GetMoney() < 100000) Ap.AddMoney(100000 - Ap.GetMoney());
			data.ZissekiData z = Ap.zissekiData_.First(d => d != null && d.explain_.StartsWith("Save up"));
			// five facilities standing, built through the build mode, clear "Build 5 buildings"
			var build = new JobsBuildTests(fx_);
			while (Ap.GetBuildingList().Size() < 5) build.BuildOnFreeLot(2, 11);
			data.ZissekiData five = Ap.zissekiData_.First(d => d != null && d.explain_ == "Build 5 buildings");
			r = fx_.Town();
			for (int i = 0; i < 120 && (z.state_ != 2 || five.state_ != 2); i++) r.Step();
			fx_.TapValue(0xD0022);
			fx_.TapText("実績");
			r.Step(10);
			int medals = Ap.GetMedal(), reward = Ap.zissekiData_.Where(d => d != null && d.state_ == 2).Sum(d => d.ticket_);
			fx_.TapText("一括受取り");
			r.Step(60);
			Assert.Equal(form.SubForm.TYPE_ZISSEKI_GET, ((form.SubForm)form.FormManager.GetInstance().GetTopForm()).type_);
			Assert.Equal(3, z.state_);
			Assert.Equal(3, five.state_);
			Assert.Equal(medals + reward, Ap.GetMedal());
			fx_.Town();
		}

		[Fact]
		public void ResidentInfoRenamesAndChangesClothes()
		{
			var r = fx_.Town();
			game.Human h = HireNew(EmptyHouse());
			OpenResidentInfo(h);
			system.panel.MainPanel.HostInput.Enqueue("Rex");
			fx_.TapValue(0x200C8);
			Assert.True(r.WaitFor("Rex"), Dump(r));
			Assert.Equal("Rex", h.GetName());
			if (Ap.GetMedal() < 5) Ap.AddMedal(5, 0);
			int medals = Ap.GetMedal();
			fx_.TapValue(0x20064);
			Assert.True(r.WaitFor("髪を選択してください"), Dump(r));
			data.ClothData spiky = Ap.clothData_[11];
			Assert.Equal(data.ClothData.STATE_UNFINDED, spiky.state_);
			fx_.TapValue(0x20001);
			r.Step(5);
			Assert.NotEqual(spiky.id_, h.clothHair_);
			fx_.TapValue(0x20001);
			r.Step(5);
			Assert.Equal(spiky.id_, h.clothHair_);
			Assert.Equal(data.ClothData.STATE_FINDED, spiky.state_);
			Assert.Equal(medals - 5, Ap.GetMedal());
			fx_.TapValue(0xE0001);
			Assert.True(r.WaitFor("上半身を選択してください"), Dump(r));
			fx_.TapValue(0x20000);
			r.Step(5);
			Assert.Equal(((data.ClothData)Ap.GetClothListAll(data.ClothData.TYPE_BODY, h.gender_).ElementAt(0)).id_, h.clothBody_);
			fx_.Town();
		}

		// Resident info → お別れ → through the resident's goodbye → yes.
		internal void LetGo(game.Human h)
		{
			OpenResidentInfo(h);
			fx_.TapValue(0xD002C);
			Assert.True(fx_.R.WaitFor("Goodbye"), Dump(fx_.R));
			TalkUntil("お別れしますか");
			fx_.TapValue(0x20000);
			fx_.R.Step(10);
		}

		[Fact]
		public void FarewellRemovesTheResidentButNotTheFirstHero()
		{
			var r = fx_.Town();
			game.Building house = EmptyHouse();
			game.Human h = HireNew(house);
			OpenResidentInfo(Ap.GetOwn());
			fx_.TapValue(0xD002C);
			Assert.True(r.WaitFor("お別れできません"), Dump(r));
			LetGo(h);
			Assert.Null(house.resident_);
			Assert.Null(h.home_);
			Assert.DoesNotContain(h, Ap.GetResidentList().ToArray());
			Assert.Contains(Ap.GetOwn(), Ap.GetResidentList().ToArray());
			fx_.Town();
		}

		// The farewell list (SubForm 141) that a joining friend's bonus opens when no house is free, and its info (142).
		[Fact]
		public void FarewellListLetsAResidentGo()
		{
			var r = fx_.Town();
			game.Building house = EmptyHouse();
			game.Human h = HireNew(house);
			fx_.Town();
			Ap.Push(new form.SubForm(form.SubForm.TYPE_RESIDENT_OWAKARE_LIST));
			r.Step(5);
			Assert.True(r.WaitFor(h.GetName()), Dump(r));
			fx_.TapText(h.GetName());
			r.Step(20);
			r.Key("soft1");
			Assert.True(r.WaitFor("Goodbye"), Dump(r));
			TalkUntil("お別れしますか");
			fx_.TapValue(0x20000);
			r.Step(10);
			Assert.Null(house.resident_);
			Assert.DoesNotContain(h, Ap.GetResidentList().ToArray());
			fx_.Town();
		}

		[Fact]
		public void CataloguesListHobbiesCompatibilitiesAndCustomers()
		{
			var r = fx_.Town();
			fx_.TapValue(0xD0022);
			fx_.TapValue(0x20006);
			Assert.True(r.WaitFor("趣味一覧"), Dump(r));
			foreach (data.SyumiData d in Ap.syumiData_) Assert.Contains(r.Screen(), t => t.Text == d.name_);
			r = fx_.Town();
			Ap.combinationData_[0].ChangeState(1);
			fx_.TapValue(0xD0022);
			fx_.TapValue(0x20005);
			Assert.True(r.WaitFor(Ap.combinationData_[0].name_), Dump(r));
			fx_.TapText(Ap.combinationData_[0].name_);
			Assert.True(r.WaitFor("Burger Stand"), Dump(r));
			r = fx_.Town();
			fx_.TapValue(0xD0022);
			fx_.TapValue(0x20007);
			Assert.True(r.WaitFor("よく来るお客さん"), Dump(r));
			java.util.Vector<data.Character> customers = Ap.GetAllCustomerList();
			Assert.True(customers.Size() > 0);
			Assert.Contains(r.Screen(), t => customers.ToArray().Any(c => c.name_ == t.Text));
			fx_.Town();
		}
	}
}
