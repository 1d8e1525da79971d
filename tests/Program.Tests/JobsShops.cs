using System.Linq;
using Xunit;

namespace Program.Tests
{
	// The shop, item, gacha, bonus and menu jobs, driven through the town's buttons as a player does.
	[Collection("Town")]
	public class JobsShopsTests
	{
		readonly TownFixture fx_;
		public JobsShopsTests(TownFixture fx) { fx_ = fx; }

		main.AppData Apdat { get { return fx_.Apdat; } }
		form.FormManager Fm { get { return form.FormManager.GetInstance(); } }

		static bool On(Host.Runner r, string text) { return r.Screen().Any(t => t.Text.Contains(text)); }

		// Town shop button → shop menu → item shop on the given tab (0 items for money, 1 specials).
		Host.Runner OpenItemShop(int tab)
		{
			var r = fx_.Town();
			fx_.TapValue(0xD0023);
			fx_.TapValue(0x20002);
			Assert.True(r.WaitFor("アイテムショップ"), r.ScreenText());
			fx_.TapValue(0xE0000 | tab);
			r.Step(5);
			return r;
		}

		// The middle of an item's cell in the shop's grid (three a row).
		static int[] ShopCell(int index) { return new[] { 128 + index % 3 * 73 + 36, 64 + index / 3 * 58 + 28 }; }

		// Taps an item of the shop's grid: the tap picks it and buys it.
		static void TapShopItem(Host.Runner r, int index)
		{
			r.Tap(ShopCell(index)[0], ShopCell(index)[1]);
			r.Step(5);
		}

		// Items in stock (but `except`), suits owned and their stars: what a roulette prize adds to.
		int Prizes(data.ItemData except)
		{
			return Apdat.itemData_.Where(d => d != null && d != except).Sum(d => d.GetStock()) + Apdat.equips_.Size()
				+ Apdat.equipData_.Where(d => d != null).Sum(d => d.star_);
		}

		data.ItemData Item(string name) { return Apdat.itemData_.First(i => i != null && i.name_ == name); }

		// Town shop button: the shop menu (18) lists build, coins, item shop and gacha; its item shop entry opens the shop (39).
		[Fact]
		public void ShopMenuListsTheShops()
		{
			var r = fx_.Town();
			fx_.TapValue(0xD0023);
			Assert.True(r.WaitFor("アイテムSHOP"), r.ScreenText());
			Assert.True(On(r, "建築する") && On(r, "変身スーツ福引"), r.ScreenText());
			fx_.TapValue(0x20002);
			Assert.True(r.WaitFor("アイテムショップ"), r.ScreenText());
		}

		// Shop menu → its top banner, the install bonus at every third opening: asked of the server, paid in medals, and its
		// forms close again.
		[Fact]
		public void InstallBonusPaysMedalsFromTheServer()
		{
			var r = fx_.Town();
			for (int i = 0; i < 3 && !(Fm.GetTopForm() is form.SubForm shop && shop.value1_ == 0); i++)
			{
				r = fx_.Town();
				fx_.TapValue(0xD0023);
			}
			int medals = Apdat.GetMedal();
			fx_.TapValue(0x20064);
			for (int i = 0; i < 900 && (Apdat.GetMedal() == medals || Fm.GetTopForm() is system.form.InstallForm); i++) { r.Step(); System.Threading.Thread.Sleep(2); }
			Assert.Equal(medals + Server.GameServer.INSTALL_BONUS, Apdat.GetMedal());
			Assert.False(Fm.GetTopForm() is system.form.InstallForm);
		}

		// Buying the first item of the money tab (Hero License, 1000): money down by its price, one more in stock.
		[Fact]
		public void BuyItemForMoney()
		{
			Apdat.AddMoney(5000);
			data.ItemData item = Item("Hero License");
			var r = OpenItemShop(0);
			long money = Apdat.GetMoney();
			int stock = item.GetStock();
			TapShopItem(r, 0);
			Assert.True(r.WaitFor("アイテムを購入しました"), r.ScreenText());
			Assert.Equal(money - item.price_, Apdat.GetMoney());
			Assert.Equal(stock + 1, item.GetStock());
		}

		// Bulk buying (130): after buying one, the bulk soft key, two more with right, OK: three more bought at once.
		[Fact]
		public void BulkBuyThreeItems()
		{
			Apdat.AddMoney(5000);
			data.ItemData item = Item("Hero License");
			var r = OpenItemShop(0);
			TapShopItem(r, 0);
			r.Key("select");
			r.Step(5);
			long money = Apdat.GetMoney();
			int stock = item.GetStock();
			fx_.TapValue(0x15);
			r.Step(10);
			Assert.Equal(form.SubForm.TYPE_ITEM_MATOMEGAI, ((form.SubForm)Fm.GetTopForm()).type_);
			r.Key("right");
			r.Key("right");
			r.Key("select");
			r.Step(10);
			Assert.Equal(money - 3 * item.price_, Apdat.GetMoney());
			Assert.Equal(stock + 3, item.GetStock());
		}

		// Too little money: the shop says so and nothing is bought.
		[Fact]
		public void BuyWithoutMoneyIsRefused()
		{
			data.ItemData item = Item("Hero License");
			var r = OpenItemShop(0);
			long had = Apdat.GetMoney();
			Apdat.SubMoney(had - item.price_ + 1);
			int stock = item.GetStock();
			try
			{
				TapShopItem(r, 0);
				Assert.True(r.WaitFor("お金が足りません"), r.ScreenText());
				Assert.Equal(stock, item.GetStock());
				Assert.Equal(item.price_ - 1, Apdat.GetMoney());
			}
			finally
			{
				Apdat.AddMoney(had - item.price_ + 1);
			}
		}

		// The specials tab sells the Rush Ticket for medals (topped up as a reward would when short): medals down by its price, one more in stock.
		[Fact]
		public void BuyItemForMedals()
		{
			data.ItemData item = Item("Rush Ticket");
			var r = OpenItemShop(1);
			if (Apdat.GetMedal() < item.price_) Apdat.AddMedal(item.price_, 0);
			int medals = Apdat.GetMedal(), stock = item.GetStock();
			TapShopItem(r, 0);
			Assert.Equal(medals - item.price_, Apdat.GetMedal());
			Assert.Equal(stock + 1, item.GetStock());
		}

		// A real-money item goes to the store, which answers unpaid: nothing is added, no medals or money are taken.
		[Fact]
		public void RealMoneyItemGoesToTheStoreAndStaysUnbought()
		{
			data.ItemData item = Item("Unlimited Stamina");
			var r = OpenItemShop(1);
			int medals = Apdat.GetMedal();
			long money = Apdat.GetMoney();
			int[] cell = ShopCell(((java.util.Vector)((form.SubForm)Fm.GetTopForm()).ary1_.ElementAt(1)).IndexOf(item));
			bool store = false;
			kairo.unity.ui.Canvas.GetInstance().HostTouch(0, cell[0], cell[1]);
			r.Step();
			kairo.unity.ui.Canvas.GetInstance().HostTouch(2, cell[0], cell[1]);
			for (int i = 0; i < 30; i++) { store |= Fm.GetTopForm() is system.form.BillingForm; r.Step(); }
			Assert.True(store);
			Assert.Equal(0, item.GetStock());
			Assert.Equal(medals, Apdat.GetMedal());
			Assert.Equal(money, Apdat.GetMoney());
		}

		// Town items button → item list (43); taps the item's cell (six a row): the tap picks and uses it.
		Host.Runner UseFromItemList(data.ItemData item)
		{
			var r = fx_.Town();
			fx_.TapValue(0xD0019);
			for (int i = 0; i < 60 && !(Fm.GetTopForm() is form.SubForm f && f.type_ == form.SubForm.TYPE_ITEM_LIST); i++) r.Step();
			var list = (form.SubForm)Fm.GetTopForm();
			r.Step(5);
			int n = ((java.util.Vector)list.ary1_.ElementAt(0)).IndexOf(item);
			Assert.True(n >= 0, item.name_ + " not listed");
			r.Tap(99 + n % 6 * 47 + 21, 67 + n / 6 * 50 + 21);
			r.Step(5);
			return r;
		}

		// Town item button → item list (43) → tab 育てるモノ: its first thing (a Seed Pack in stock) described in the info box.
		[Fact]
		public void ItemListTabShowsItsThings()
		{
			data.ItemData seed = Item("Seed Pack");
			if (seed.GetStock() == 0) seed.AddStock(1);
			var r = fx_.Town();
			fx_.TapValue(0xD0019);
			Assert.True(r.WaitFor("消費ｱｲﾃﾑ"), r.ScreenText());
			fx_.TapValue(0xE0001);
			Assert.True(r.WaitFor(seed.explain_), r.ScreenText());
		}

		// A hero item (Protein): item list → pick the resident (102) → used (103): the hero's HP param up by the gain shown, one less in stock.
		[Fact]
		public void UseItemOnAResident()
		{
			data.ItemData item = Item("Protein");
			if (item.GetStock() == 0) item.AddStock(1);
			var r = UseFromItemList(item);
			Assert.Equal(form.SubForm.TYPE_ITEM_USE_RESIDENT_LIST, ((form.SubForm)Fm.GetTopForm()).type_);
			var hero = (game.Human)Apdat.GetResidentList().ElementAt(0);
			int hp = hero.param0_, stock = item.GetStock();
			r.Key("select");
			r.Step(5);
			var use = (form.SubForm)Fm.GetTopForm();
			Assert.Equal(form.SubForm.TYPE_ITEM_USE, use.type_);
			Assert.True(use.value1_ > 0);
			Assert.Equal(hp + use.value1_, hero.param0_);
			r.Key("select");
			r.Key("select");
			r.Step(5);
			Assert.Equal(stock - 1, item.GetStock());
		}

		// A town-wide item (Meat Pack): used at once on the list, research meat up by its value.
		[Fact]
		public void UseItemForTheTown()
		{
			data.ItemData item = Item("Meat Pack");
			if (item.GetStock() == 0) item.AddStock(1);
			Apdat.SubResearchPoint(Apdat.GetResearchPoint());
			int stock = item.GetStock();
			var r = UseFromItemList(item);
			Assert.Equal(form.SubForm.TYPE_ITEM_USE, ((form.SubForm)Fm.GetTopForm()).type_);
			Assert.Equal(item.value_, Apdat.GetResearchPoint());
			r.Key("select");
			r.Key("select");
			r.Step(5);
			Assert.Equal(stock - 1, item.GetStock());
		}

		// A battle item (Medkit) in the town: refused, stock kept.
		[Fact]
		public void BattleItemIsRefusedInTown()
		{
			data.ItemData item = Item("Medkit");
			if (item.GetStock() == 0) item.AddStock(1);
			int stock = item.GetStock();
			var r = UseFromItemList(item);
			Assert.True(r.WaitFor("ﾊﾞﾄﾙ中にしか使用できません"), r.ScreenText());
			Assert.Equal(stock, item.GetStock());
		}

		// A map item (Time Capsule): the town goes into item placing (state 12); OK puts it on free ground under the cursor
		// (moved to the nearest free cell and back, as the player scrolls the map), one less in stock; its time up, it opens
		// and pays a prize.
		[Fact]
		public void TimeCapsuleOpensWhenItsTimeIsUp()
		{
			data.ItemData item = Item("Time Capsule");
			if (item.GetStock() == 0) item.AddStock(1);
			int stock = item.GetStock();
			game.Map m = Apdat.scene_.GetCenterMap();
			int drops = m.drops_.Size();
			var r = UseFromItemList(item);
			Assert.Same(Apdat.frmGame_, Fm.GetTopForm());
			Assert.Equal(12, Apdat.frmGame_.state_);
			int[] cur = Apdat.frmGame_.GetCurCellLocation(), best = null;
			for (int y = 0; y < m.GetHeightNum(); y++)
			{
				for (int x = 0; x < m.GetWidthNum(); x++)
				{
					if (!m.CheckLot(x, y) || m.mapchips_[y][x].GetModel() != null || !m.mapchips_[y][x].GetUnderStackTop().model_.Check(2)) continue;
					if (m.drops_.Any(d => m.GetCellLocation(d.x_, d.y_).SequenceEqual(new[] { x, y }))) continue;
					int dist = System.Math.Abs(x - cur[0]) + System.Math.Abs(y - cur[1]);
					if (best == null || dist < best[2]) best = new[] { x, y, dist };
				}
			}
			Assert.True(best != null, "no free ground");
			int cx = Apdat.save_.ints[4], cy = Apdat.save_.ints[5];
			int[] c = m.GetCellCenter(best[0], best[1]);
			Apdat.save_.ints[4] = c[0];
			Apdat.save_.ints[5] = c[1];
			r.Key("select");
			r.Step(5);
			Apdat.save_.ints[4] = cx;
			Apdat.save_.ints[5] = cy;
			Assert.Equal(drops + 1, m.drops_.Size());
			Assert.Equal(stock - 1, item.GetStock());
			if (Apdat.frmGame_.state_ == 12) fx_.TapValue(0x16);
			// a day later (the game's clock moved on) the capsule waits to be opened; a tap on it opens it (138, then 104)
			game.DropObject capsule = m.drops_.ToArray().Last(d => d.itemId_ == item.id_);
			Apdat.gameStartMillSecond_ -= item.GetSecond() * 1000L;
			fx_.Town().Step(2);
			Assert.Equal(game.DropObject.STATE_WAIT, capsule.state_);
			form.GameForm g = Apdat.frmGame_;
			r.Tap((capsule.x_ - g.camX_) * g.scale_ / 100, (capsule.y_ - g.camY_) * g.scale_ / 100);
			Assert.True(r.WaitFor("開けるときが来ました"), r.ScreenText());
			r.Step(10);
			r.Key("select");
			for (int i = 0; i < 60 && !(Fm.GetTopForm() is form.SubForm f && f.type_ == form.SubForm.TYPE_TIME_CAPSUL); i++) r.Step();
			var open = (form.SubForm)Fm.GetTopForm();
			Assert.Same(capsule, open.drop_);
			r.Step(60 * open.ary1_.Size() + 30);
			data.TimeCapsulData prize = Apdat.timeCapsulData_[open.value1_];
			int had = Apdat.itemData_[prize.item_].GetStock();
			r.Key("select");
			Assert.True(r.WaitFor("手に入れました"), r.ScreenText());
			Assert.Equal(had + prize.num_, Apdat.itemData_[prize.item_].GetStock());
			fx_.Town().Step(30);
			Assert.DoesNotContain(capsule, m.drops_.ToArray());
		}

		// Town shop → shop menu → gacha top (99).
		Host.Runner OpenGacha()
		{
			var r = fx_.Town();
			fx_.TapValue(0xD0023);
			fx_.TapValue(0x20003);
			Assert.True(r.WaitFor("Hero Lottery"), r.ScreenText());
			return r;
		}

		// The medal lottery (medals topped up as a reward would when short): draw (45) takes its medals, the roll ends in a new suit (46).
		[Fact]
		public void GachaDrawForMedalsGivesASuit()
		{
			var r = OpenGacha();
			data.FukubikiData lottery = Apdat.fukubikiData_[1];
			if (Apdat.GetMedal() < lottery.cost_) Apdat.AddMedal(lottery.cost_, 0);
			int medals = Apdat.GetMedal(), equips = Apdat.equips_.Size();
			fx_.TapValue(0x20001);
			Assert.True(r.WaitFor("連続"), r.ScreenText());
			r.Key("select");
			r.Step(5);
			Assert.Equal(medals - lottery.cost_, Apdat.GetMedal());
			Assert.True(r.WaitFor("変身スーツGET!!", 400), r.ScreenText());
			r.Key("select");
			r.Step(30);
			Assert.Equal(form.SubForm.TYPE_GET_SOUBI, ((form.SubForm)Fm.GetTopForm()).type_);
			Assert.Equal(equips + 1, Apdat.equips_.Size());
			// on through the popups (the first draw's talk) back to the town
			for (int i = 0; i < 20 && !(Fm.GetTopForm() is form.GameForm); i++) { r.Key("select"); r.Step(20); }
			Assert.Same(Apdat.frmGame_, Fm.GetTopForm());
		}

		// The friend-point lottery without friend points (spent first): refused, nothing drawn.
		[Fact]
		public void GachaWithoutFriendPointsIsRefused()
		{
			var r = OpenGacha();
			int had = Apdat.GetFriendPoint(), equips = Apdat.equips_.Size();
			Apdat.SubFriendPoint(had);
			try
			{
				fx_.TapValue(0x20000);
				Assert.True(r.WaitFor("ﾌﾚﾝﾄﾞﾎﾟｲﾝﾄが足りません"), r.ScreenText());
				Assert.Equal(equips, Apdat.equips_.Size());
			}
			finally
			{
				Apdat.AddFriendPoint(had);
			}
		}

		// Town menu button → main menu (2) → the entry with that text.
		Host.Runner OpenMainMenu(string entry)
		{
			var r = fx_.Town();
			fx_.TapValue(0xD0022);
			fx_.TapText(entry);
			r.Step(10);
			return r;
		}

		// Back after 8 hours: the town logs in again (FriendForm 16) and shows the login roulette (92); spun and stopped,
		// it pays a prize (medals or an item) and records the login time.
		[Fact]
		public void LoginBonusRoulettePaysAPrize()
		{
			var r = fx_.Town();
			form.SubForm bonus = fx_.Relogin(form.SubForm.TYPE_LOGIN_BONUS);
			Assert.NotNull(bonus);
			Assert.Same(bonus, Fm.GetTopForm());
			Assert.True(r.WaitFor("ﾛｸﾞｲﾝﾎﾞｰﾅｽ"), r.ScreenText());
			int medals = Apdat.GetMedal(), prizes = Prizes(null);
			long before = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 60000;
			for (int i = 0; i < 100 && Fm.GetTopForm() == bonus; i++)
			{
				r.Key("select");
				r.Step(30);
			}
			Assert.NotSame(bonus, Fm.GetTopForm());
			for (int i = 0; i < 20 && !(Fm.GetTopForm() is form.GameForm); i++) { r.Key("select"); r.Step(20); }
			Assert.Same(Apdat.frmGame_, Fm.GetTopForm());
			Assert.True(Apdat.save_.lngs[6] >= before);
			Assert.True(Apdat.GetMedal() > medals || Prizes(null) > prizes);
		}

		// Ten blank tickets collected: the town shows the stamp roulette (134), which takes the ten tickets and pays a prize.
		[Fact]
		public void StampBonusTradesTenBlankTickets()
		{
			var r = fx_.Town();
			data.ItemData ticket = data.ItemData.GetItemData(data.ItemData.FLAG_HAZURE);
			ticket.AddStock(10 - ticket.GetStock());
			form.SubForm bonus = null;
			for (int i = 0; i < 300 && bonus == null; i++)
			{
				r.Step();
				if (Fm.GetTopForm() is form.SubForm f && f.type_ == form.SubForm.TYPE_LOGIN_BONUS2) bonus = f;
			}
			Assert.NotNull(bonus);
			int medals = Apdat.GetMedal(), prizes = Prizes(ticket);
			for (int i = 0; i < 100 && Fm.GetTopForm() == bonus; i++)
			{
				r.Key("select");
				r.Step(30);
			}
			Assert.NotSame(bonus, Fm.GetTopForm());
			Assert.Equal(0, ticket.GetStock());
			Assert.True(Apdat.GetMedal() > medals || Prizes(ticket) > prizes);
		}

		// Main menu → settings (4): the battle speed switched by its button, the BGM volume down with left; back closes it.
		[Fact]
		public void SettingsChangeSpeedAndVolume()
		{
			var r = OpenMainMenu("設定変更");
			Assert.True(r.WaitFor("効果音"), r.ScreenText());
			int speed = Apdat.save_.ints[65], bgm = Apdat.sysSave_.ints[3];
			fx_.TapValue(0x120000 | (1 - speed));
			Assert.Equal(1 - speed, Apdat.save_.ints[65]);
			fx_.TapValue(0x20001);
			r.Key(bgm > 0 ? "left" : "right");
			if (bgm > 0) Assert.True(Apdat.sysSave_.ints[3] < bgm); else Assert.Equal(1, Apdat.sysSave_.ints[3]);
			fx_.TapValue(0x16);
			r.Step(5);
			Assert.Same(Apdat.frmGame_, Fm.GetTopForm());
		}

		// Main menu → how to play (5): the manual's first page, right turns to the next page, the on-screen left arrow back
		// (over the whole-screen touch the manual also draws).
		[Fact]
		public void ManualTurnsPages()
		{
			var r = OpenMainMenu("遊び方");
			Assert.True(r.WaitFor("Build a town"), r.ScreenText());
			r.Key("right");
			Assert.True(r.WaitFor("Residents live in houses"), r.ScreenText());
			fx_.TapValue(0x10);
			Assert.True(r.WaitFor("遊び方 1/"), r.ScreenText());
		}

		// Main menu → quit: "no" keeps the game; "yes" ends it (all forms removed); the title's continue brings the town back.
		[Fact]
		public void QuitAsksThenEndsTheGame()
		{
			var r = OpenMainMenu("ｹﾞｰﾑ終了");
			Assert.True(r.WaitFor("ゲームを終了します"), r.ScreenText());
			fx_.TapText("いいえ");
			r.Step(10);
			Assert.Same(Apdat.frmGame_, Fm.GetForm(0));
			fx_.TapText("ｹﾞｰﾑ終了");
			fx_.TapText("はい");
			r.Step(5);
			Assert.Equal(0, Fm.GetFormsNum());
			Fm.ChangeCurrentForm(Apdat.frmTitle_, true);
			Assert.True(r.WaitFor("ver2.14"), r.ScreenText());
			r.Step(10);
			r.Tap(240, 160);
			r.Step(10);
			r.Tap(240, 160);
			for (int i = 0; i < 600 && Fm.GetForm(0) != Apdat.frmGame_; i++) { r.Step(); System.Threading.Thread.Sleep(2); }
			Assert.Same(Apdat.frmGame_, Fm.GetForm(0));
		}

		// A medal item without the medals: the secretary says so (event 96's talk), then the coin store opens; nothing bought.
		[Fact]
		public void MedalItemWithoutMedalsSendsToTheCoinStore()
		{
			data.ItemData item = Item("Rush Ticket");
			var r = OpenItemShop(1);
			int had = Apdat.GetMedal(), stock = item.GetStock();
			Apdat.SubMedal(had);
			bool store = false;
			try
			{
				TapShopItem(r, 0);
				Assert.True(r.WaitFor("You don't have enough"), r.ScreenText());
				Assert.Equal(stock, item.GetStock());
				for (int i = 0; i < 20 && !store; i++)
				{
					r.Key("select");
					for (int j = 0; j < 10; j++) { store |= Fm.GetTopForm() is system.form.BillingForm; r.Step(); }
				}
			}
			finally
			{
				Apdat.AddMedal(had, 0);
			}
			Assert.True(store, r.ScreenText());
			Assert.Equal(stock, item.GetStock());
		}
	}
}
