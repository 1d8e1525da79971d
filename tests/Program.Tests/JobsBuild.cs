using System.Linq;
using Host;
using Xunit;

namespace Program.Tests
{
	// Building the town: the build list (shop → 建築する), build modes on the town map, demolish/move, facility info, level up,
	// goods and materials, auto refill, the range display, overview.
	[Collection("Town")]
	public class JobsBuildTests
	{
		readonly TownFixture fx_;
		public JobsBuildTests(TownFixture fx) { fx_ = fx; }

		main.AppData A { get { return fx_.Apdat; } }
		form.GameForm G { get { return fx_.Apdat.frmGame_; } }
		game.Map M { get { return fx_.Apdat.scene_.GetCenterMap(); } }

		static void Drag(Runner r, int x, int y, int dx, int dy)
		{
			var cv = kairo.unity.ui.Canvas.GetInstance();
			cv.HostTouch(0, x, y); r.Step();
			for (int i = 1; i <= 10; i++) { cv.HostTouch(1, x + dx * i / 10, y + dy * i / 10); r.Step(); }
			for (int i = 0; i < 5; i++) { cv.HostTouch(1, x + dx, y + dy); r.Step(); }
			cv.HostTouch(2, x + dx, y + dy); r.Step(5);
		}

		// Drags the town map until the build cursor stands on cell (xi, yi).
		internal void MoveCursorTo(Runner r, int xi, int yi)
		{
			int[] p = M.mapchips_[yi][xi].GetCellPos(8);
			int[] c = G.GetCurCellLocation();
			for (int i = 0; i < 4 && (c[0] != xi || c[1] != yi); i++)
			{
				MoveCursorNear(r, p[0], p[1]);
				c = G.GetCurCellLocation();
			}
			// a passer-by under the finger takes the drag: put the cursor there as the arrow keys would
			if (c[0] != xi || c[1] != yi) { G.SetCursor(p[0], p[1]); r.Step(2); c = G.GetCurCellLocation(); }
			Assert.True(c[0] == xi && c[1] == yi, "cursor at " + c[0] + "," + c[1]);
		}

		// Drags the town map so that the build cursor comes to the map point (x, y).
		void MoveCursorNear(Runner r, int x, int y)
		{
			int sc = G.scale_;
			Drag(r, 240, 250, (A.save_.ints[4] - x) * sc / 100, (A.save_.ints[5] - y) * sc / 100);
		}

		// Taps OK on the road's first cell until the game asks how far it goes.
		void TapStart(Runner r)
		{
			for (int i = 0; i < 3 && !r.Screen().Any(t => t.Text.Contains("どこまで")); i++) { fx_.TapValue(0x14); r.Step(5); }
		}

		// Taps OK until the money moves (a tap on a "completed" banner over the button only closes the banner).
		void TapOk(Runner r, long before)
		{
			for (int i = 0; i < 3 && A.GetMoney() == before; i++) { fx_.TapValue(0x14); r.Step(5); }
		}

		// Taps through talks and messages until the town map is the top form again.
		void CloseTalks(Runner r)
		{
			form.FormManager fm = form.FormManager.GetInstance();
			for (int i = 0; i < 40 && fm.GetTopForm() != G; i++) { r.Step(10); r.Tap(240, 160); }
			r.Step(5);
			Assert.Same(G, fm.GetTopForm());
		}

		// The town in its main state (a failed test may leave a build mode).
		Runner Town()
		{
			form.FormManager fm = form.FormManager.GetInstance();
			while (fm.GetFormsNum() > 1) fm.Pop(fm.GetTopForm());
			if (G.state_ != 0) G.ChangeState(0);
			if (A.GetMoney() < 100000) A.AddMoney(100000);
			var r = fx_.Town();
			// a "completed" banner over the build buttons goes by itself
			for (int i = 0; i < 600 && r.Screen().Any(t => t.Text.Contains("完成!")); i++) r.Step();
			return r;
		}

		// Shop → 建築する → the build list on tab `category`.
		internal Runner OpenBuildList(int category)
		{
			var r = Town();
			fx_.TapValue(0xD0023);
			fx_.TapValue(0x20000);
			Assert.True(r.WaitFor("建築する施設を選択して下さい"), r.ScreenText());
			fx_.TapValue(0x50000 | category);
			r.Step(5);
			return r;
		}

		// Taps the row of the build list (two columns of boxes).
		static void TapBuildRow(Runner r, int index)
		{
			r.Tap(121 + index % 2 * 123 + 52, 46 + index / 2 * 70 + 30);
			r.Step(5);
		}

		// From the build list: row → confirm (94) → 建築する → build mode on the map.
		internal void ChooseToBuild(Runner r, int index, string name)
		{
			TapBuildRow(r, index);
			Assert.True(r.WaitFor("建築する施設の確認"), r.ScreenText());
			Assert.True(r.WaitFor(name), r.ScreenText());
			fx_.TapValue(0x20001);
			CloseTalks(r);
		}

		internal int RowOf(int category, int chipId)
		{
			var f = (form.SubForm)form.FormManager.GetInstance().GetTopForm();
			var list = (int[][][])typeof(form.SubForm).GetField("buildList_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(f);
			for (int i = 0; i < list[category].Length; i++) if (list[category][i].Length > 1 && list[category][i][1] == chipId) return i;
			return -1;
		}

		// Builds chip `chipId` from tab `category` at (xi, yi) with the OK button; returns the money spent.
		long Build(int category, int chipId, int xi, int yi)
		{
			var r = OpenBuildList(category);
			int row = RowOf(category, chipId);
			Assert.True(row >= 0, "not in the list: " + chipId);
			ChooseToBuild(r, row, A.chipModels_[chipId].name_);
			MoveCursorTo(r, xi, yi);
			long before = A.GetMoney();
			fx_.TapValue(0x14);
			r.Step(10);
			long spent = before - A.GetMoney();
			CloseTalks(r);
			if (G.state_ != 0) fx_.TapValue(0x16);
			r.Step(5);
			Assert.Equal(0, G.state_);
			return spent;
		}

		// The first place (x, y) of the lot where chip `chipId` can stand.
		internal int[] FreeLot(int chipId)
		{
			game.Map m = M;
			return Enumerable.Range(m.lotTop_, m.lotBottom_ - m.lotTop_ + 1).SelectMany(y => Enumerable.Range(m.lotLeft_, m.lotRight_ - m.lotLeft_ + 1).Select(x => new[] { x, y }))
				.First(c => A.IsBuildPossible(m, chipId, c[0], c[1], A.chipModels_[chipId].frame_));
		}

		// Builds chip `chipId` from tab `category` on the first place of the lot where it can stand.
		internal void BuildOnFreeLot(int category, int chipId)
		{
			int[] lot = FreeLot(chipId);
			Build(category, chipId, lot[0], lot[1]);
		}

		// The model standing on a cell (a building or a plain chip), -1 for none.
		int ChipAt(int xi, int yi)
		{
			game.Building b = M.mapchips_[yi][xi].GetBuilding();
			return b != null ? b.GetModelId() : M.mapchips_[yi][xi].GetModelId();
		}

		// Build list (環境) → 撤去 or 配置換え: the town map in that mode.
		Runner ChooseTool(int row, int state)
		{
			var r = OpenBuildList(0);
			TapBuildRow(r, row);
			CloseTalks(r);
			Assert.Equal(state, G.state_);
			return r;
		}

		void LeaveMode(Runner r)
		{
			fx_.TapValue(0x16);
			r.Step(5);
			Assert.Equal(0, G.state_);
		}

		// Where cell (xi, yi) is on the screen, after dragging the town so that it is well inside it.
		int[] ScreenOf(Runner r, int xi, int yi)
		{
			int[] p = M.mapchips_[yi][xi].GetCellPos(8);
			int sc = G.scale_;
			int sx = (p[0] - G.camX_) * sc / 100, sy = (p[1] - G.camY_) * sc / 100;
			if (sx < 100 || sx > 380 || sy < 80 || sy > 240)
			{
				Drag(r, 240, 160, 240 - sx, 160 - sy);
				sx = (p[0] - G.camX_) * sc / 100; sy = (p[1] - G.camY_) * sc / 100;
			}
			return new[] { sx, sy };
		}

		// Taps a building on the town map: the cursor goes onto it and its buttons show.
		void TapCell(Runner r, int xi, int yi)
		{
			int[] s = ScreenOf(r, xi, yi);
			r.Tap(s[0], s[1]);
			r.Step(3);
		}

		// A finished building of that model on the town map, built at (xi, yi) when there is none.
		game.Building Finished(int chipId, int category, int xi, int yi)
		{
			game.Building b = null;
			for (int i = 0; i < M.buildings_.Size(); i++) if (M.buildings_.ElementAt(i).GetModelId() == chipId) b = M.buildings_.ElementAt(i);
			if (b == null)
			{
				Build(category, chipId, xi, yi);
				b = M.mapchips_[yi][xi].GetBuilding();
			}
			if (b.IsConstructing()) A.AddSecond(b.buildWait_ + 1, false);
			Assert.False(b.IsConstructing());
			return b;
		}

		// Taps an empty cell, then the building: the first tap on a building shows its panel, a second one its facility info.
		// (Opening the shop and closing it first shuts a panel another building may have left open.)
		void TapBuilding(Runner r, game.Building b)
		{
			fx_.TapValue(0xD0023);
			r.Step(5);
			Town();
			TapCell(r, 14, 9);
			TapCell(r, b.xi_, b.yi_);
			r.Step(20);
		}

		// The finished house a resident lives in (the first house built gets the first hero).
		internal game.Building Home()
		{
			for (int i = 0; i < M.buildings_.Size(); i++)
			{
				game.Building b = M.buildings_.ElementAt(i);
				if (b.resident_ == null) continue;
				if (b.IsConstructing()) A.AddSecond(b.buildWait_ + 1, false);
				return b;
			}
			game.Building h = Finished(10, 1, 13, 4);
			Assert.NotNull(h.resident_);
			return h;
		}

		[Fact]
		public void BuildListShowsEachKind()
		{
			var r = OpenBuildList(0);
			int[][] kinds = { new[] { 0, 16 }, new[] { 1, 10 }, new[] { 1, 20 }, new[] { 2, 11 }, new[] { 2, 12 }, new[] { 2, 13 }, new[] { 2, 14 }, new[] { 2, 15 }, new[] { 3, 18 } };
			foreach (int[] k in kinds)
			{
				fx_.TapValue(0x50000 | k[0]);
				r.Step(3);
				Assert.True(RowOf(k[0], k[1]) >= 0, "tab " + k[0] + " lacks " + k[1]);
				Assert.Equal(k[0], A.chipModels_[k[1]].category_);
				Assert.True(r.WaitFor(A.chipModels_[k[1]].GetPrice().ToString(), 5), r.ScreenText());
			}
			fx_.TapValue(0x50002);
			r.Step(3);
			TapBuildRow(r, RowOf(2, 12));
			Assert.True(r.WaitFor("建築する施設の確認"), r.ScreenText());
			Assert.True(r.WaitFor("Mine"), r.ScreenText());
		}

		[Fact]
		public void BuildAFacility()
		{
			long spent = Build(2, 11, 13, 13);
			Assert.Equal(A.chipModels_[11].GetPrice(), spent);
			game.Building b = M.mapchips_[13][13].GetBuilding();
			Assert.NotNull(b);
			Assert.Equal(11, b.GetModelId());
			Assert.True(b.IsConstructing());
		}

		[Fact]
		public void BuildADecoration()
		{
			long spent = Build(0, 16, 3, 13);
			Assert.Equal(A.chipModels_[16].GetPrice(), spent);
			Assert.Equal(16, ChipAt(3, 13));
		}

		[Fact]
		public void DecorateAPlazaWithACrosswalk()
		{
			var r = OpenBuildList(0);
			ChooseToBuild(r, RowOf(0, 34), "Plaza Road");
			Assert.Equal(6, G.state_);
			MoveCursorTo(r, 4, 15);
			TapStart(r);
			MoveCursorTo(r, 7, 15);
			long before = A.GetMoney();
			TapOk(r, before);
			Assert.Equal(A.chipModels_[34].GetPrice(), before - A.GetMoney());
			Assert.True(M.mapchips_[13][5].IsRoad4x4());
			LeaveMode(r);

			r = OpenBuildList(0);
			ChooseToBuild(r, RowOf(0, 17), "Crosswalk");
			Assert.Equal(9, G.state_);
			MoveCursorTo(r, 5, 13);
			before = A.GetMoney();
			fx_.TapValue(0x14);
			r.Step(5);
			Assert.Equal(A.chipModels_[17].GetPrice(), before - A.GetMoney());
			Assert.True(M.mapchips_[15][7].GetUnderStackTop().frame_ >= 16);
			MoveCursorTo(r, 2, 8);
			fx_.TapValue(0x14);
			Assert.True(r.WaitFor("そこには建てられません"), r.ScreenText());
			fx_.TapText("了解");
			r.Step(5);
			LeaveMode(r);
		}

		[Fact]
		public void FacilityListCountsWhatStands()
		{
			Finished(11, 2, 12, 12);
			int burgers = 0;
			for (int i = 0; i < M.buildings_.Size(); i++) if (M.buildings_.ElementAt(i).GetModelId() == 11) burgers++;
			var r = Town();
			fx_.TapValue(0xD0022);
			fx_.TapText("施設一覧");
			Assert.True(r.WaitFor("施設一覧"), r.ScreenText());
			fx_.TapValue(0x50002);
			r.Step(5);
			Assert.True(r.WaitFor(":" + burgers, 5), r.ScreenText());
			TapBuildRow(r, 0);
			Assert.True(r.WaitFor("施設情報"), r.ScreenText());
			Assert.True(r.WaitFor("Burger Stand"), r.ScreenText());
		}

		// Facilities count (the base's 施設の数, the achievement "Build 5 buildings"), nature does not: a Burger Stand built
		// raises the count by one, a tree leaves it.
		[Fact]
		public void FacilitiesCountAtTheBase()
		{
			int facilities = A.GetBuildingList().Size();
			BuildOnFreeLot(0, 16);
			BuildOnFreeLot(2, 11);
			var r = Town();
			fx_.TapValue(0xD002A);
			Assert.True(r.WaitFor("施設の数"), r.ScreenText());
			Assert.Contains(r.Screen(), t => t.Text == (facilities + 1) + "個");
		}

		[Fact]
		public void BuildAnAddOnOntoAHouse()
		{
			game.Building home = Home();
			int children = System.Linq.Enumerable.Count(home.children_, c => c != null);
			int cost = A.GetTotalBuildingCost();
			var r = OpenBuildList(3);
			ChooseToBuild(r, RowOf(3, 18), "Solar Panel");
			Assert.Equal(8, G.state_);
			game.MapChip mc = home.GetMapChip();
			for (int k = 0; k < 3 && G.GetAttachParentBuilding(M, A.save_.ints[4], A.save_.ints[5], 18) != home; k++) MoveCursorNear(r, mc.drawX_ + 20, mc.drawY_ + 10);
			long before = A.GetMoney();
			fx_.TapValue(0x14);
			r.Step(5);
			Assert.Equal(A.chipModels_[18].GetPrice(), before - A.GetMoney());
			Assert.Equal(children + 1, System.Linq.Enumerable.Count(home.children_, c => c != null));
			// the town's building value counts the add-on at its own price
			Assert.Equal(cost + A.chipModels_[18].GetPrice(), A.GetTotalBuildingCost());
			LeaveMode(r);
		}

		[Fact]
		public void BuildRefusesTakenPlacesAndShortMoney()
		{
			var r = OpenBuildList(0);
			ChooseToBuild(r, RowOf(0, 16), "Tree");
			MoveCursorTo(r, 9, 9);
			long money = A.GetMoney();
			fx_.TapValue(0x14);
			Assert.True(r.WaitFor("そこには建てられません"), r.ScreenText());
			Assert.Equal(money, A.GetMoney());
			Assert.Equal(256, ChipAt(9, 9));
			fx_.TapText("了解");
			r.Step(5);
			LeaveMode(r);

			r = OpenBuildList(2);
			TapBuildRow(r, RowOf(2, 11));
			Assert.True(r.WaitFor("建築する施設の確認"), r.ScreenText());
			A.SubMoney(money - (A.chipModels_[11].GetPrice() - 1));
			try
			{
				fx_.TapValue(0x20001);
				Assert.True(r.WaitFor("資金が足りません"), r.ScreenText());
				Assert.Equal(0, G.state_);
				Assert.Equal(A.chipModels_[11].GetPrice() - 1, A.GetMoney());
			}
			finally { A.AddMoney(money - A.GetMoney()); }
		}

		[Fact]
		public void DemolishABuilding()
		{
			Build(0, 16, 1, 13);
			var r = ChooseTool(1, 2);
			MoveCursorTo(r, 1, 13);
			long before = A.GetMoney();
			fx_.TapValue(0x14);
			r.Step(5);
			Assert.Equal(A.chipModels_[16].removal_, before - A.GetMoney());
			Assert.Equal(-1, ChipAt(1, 13));
			LeaveMode(r);
		}

		[Fact]
		public void MoveABuilding()
		{
			Build(0, 16, 2, 15);
			var r = ChooseTool(2, 5);
			MoveCursorTo(r, 2, 15);
			fx_.TapValue(0x14);
			r.Step(5);
			MoveCursorTo(r, 1, 15);
			long before = A.GetMoney();
			fx_.TapValue(0x14);
			r.Step(5);
			Assert.Equal(A.chipModels_[16].removal_, before - A.GetMoney());
			Assert.Equal(-1, ChipAt(2, 15));
			Assert.Equal(16, ChipAt(1, 15));
			LeaveMode(r);
		}

		[Fact]
		public void DemolishRefusesAHomeWithAResident()
		{
			game.Building home = Home();
			var r = ChooseTool(1, 2);
			MoveCursorTo(r, home.xi_, home.yi_);
			long money = A.GetMoney();
			fx_.TapValue(0x14);
			Assert.True(r.WaitFor("隊員が住んでいるので"), r.ScreenText());
			Assert.Equal(money, A.GetMoney());
			Assert.Same(home, M.mapchips_[home.yi_][home.xi_].GetBuilding());
			fx_.TapText("了解");
			r.Step(5);
			LeaveMode(r);
		}

		[Fact]
		public void LevelUpAFacility()
		{
			game.Building b = Finished(11, 2, 12, 12);
			data.ChipModel cm = b.GetModel();
			var r = Town();
			A.AddMoney(cm.GetLevelUpPrice());
			int level = cm.level_;
			long price = cm.GetLevelUpPrice();
			TapBuilding(r, b);
			TapCell(r, b.xi_, b.yi_);
			Assert.True(r.WaitFor("施設情報"), r.ScreenText());
			fx_.TapValue(0xC0064);
			Assert.True(r.WaitFor("レベルアップしますか？"), r.ScreenText());
			long before = A.GetMoney();
			fx_.TapValue(0x20000);
			Assert.Equal(price, before - A.GetMoney());
			r.Step(80);
			r.Key("select");
			r.Step(5);
			Assert.Equal(level + 1, cm.level_);
		}

		[Fact]
		public void LevelUpNeedsTheMoney()
		{
			game.Building b = Finished(11, 2, 12, 12);
			data.ChipModel cm = b.GetModel();
			var r = Town();
			long keep = A.GetMoney();
			int level = cm.level_;
			TapBuilding(r, b);
			TapCell(r, b.xi_, b.yi_);
			fx_.TapValue(0xC0064);
			Assert.True(r.WaitFor("レベルアップしますか？"), r.ScreenText());
			A.SubMoney(keep - (cm.GetLevelUpPrice() - 1));
			try
			{
				fx_.TapValue(0x20000);
				Assert.True(r.WaitFor("お金が足りません。"), r.ScreenText());
				Assert.Equal(level, cm.level_);
				Assert.Equal(cm.GetLevelUpPrice() - 1, A.GetMoney());
			}
			finally { A.AddMoney(keep - A.GetMoney()); }
		}

		[Fact]
		public void MineMaterials()
		{
			game.Building mine = Finished(12, 2, 13, 7);
			var r = Town();
			if (mine.sozai_ != null) A.AddSecond(mine.GetSaikutsuSecond() + 1, false);
			TapCell(r, 14, 9);
			r.Step(30);
			data.SozaiData iron = A.sozaiData_[5];
			data.ItemData bit = A.itemData_[iron.item_];
			bit.AddStock(1);
			int bits = bit.GetStock(), ore = iron.GetStock();
			TapBuilding(r, mine);
			Assert.True(r.WaitFor("作るモノを選んでね"), r.ScreenText());
			fx_.TapValue(0x20000 | (1000 + iron.id_));
			Assert.Equal(bits - 1, bit.GetStock());
			Assert.Same(iron, mine.sozai_);
			Assert.True(mine.GetSaikutsuSecond() > 0);
			A.AddSecond(iron.GetSecond(), false);
			// a passer-by under the finger can take the tap on the ore
			for (int i = 0; i < 4 && iron.GetStock() <= ore; i++) { TapCell(r, 14, 9); r.Step(60); }
			Assert.True(iron.GetStock() > ore, "ore " + ore + " -> " + iron.GetStock());
			Assert.Null(mine.sozai_);
		}

		[Fact]
		public void MakeGoodsInAHome()
		{
			game.Building home = Home();
			var r = Town();
			data.SyouhinData salad = A.syouhinData_[0];
			data.SozaiData veg = A.sozaiData_[salad.sozai_[0]];
			veg.AddStock(1);
			int stock = veg.GetStock(), goods = home.syouhin_.Size();
			Assert.True(goods < home.GetSyouhinLimit());
			TapBuilding(r, home);
			Assert.True(r.WaitFor("商品制作"), r.ScreenText());
			fx_.TapValue(0x20000 | (1000 + salad.id_));
			Assert.Equal(stock - 1, veg.GetStock());
			Assert.Equal(goods + 1, home.syouhin_.Size());
			Assert.Equal(salad.id_, home.syouhin_.LastElement().GetSyouhinData().id_);
		}

		[Fact]
		public void RushConstructionWithATicket()
		{
			Build(2, 11, 3, 5);
			game.Building b = M.mapchips_[5][3].GetBuilding();
			Assert.True(b.IsConstructing());
			var r = Town();
			data.ItemData ticket = data.ItemData.GetItemData(1024);
			ticket.AddStock(1);
			int tickets = ticket.GetStock();
			if (!fx_.WaitButton(0x207D1, 10)) TapCell(r, 3, 5);
			fx_.TapValue(0x207D1);
			r.Step(5);
			Assert.False(b.IsConstructing());
			Assert.Equal(tickets - 1, ticket.GetStock());
		}

		[Fact]
		public void AutoRefillSettings()
		{
			game.Building mine = Finished(12, 2, 13, 7);
			var r = Town();
			int bought = A.save_.ints[43];
			A.save_.ints[43] = 0;
			TapBuilding(r, mine);
			fx_.TapValue(0x207D0);
			Assert.True(r.WaitFor("施設情報"), r.ScreenText());
			fx_.TapValue(0xC0001);
			r.Step(10);
			Assert.NotEqual(84, ((form.SubForm)form.FormManager.GetInstance().GetTopForm()).type_);
			Assert.True(r.WaitFor("Auto refill keeps"), r.ScreenText());
			// the Auto Trade item, once bought and used, opens the setting
			A.save_.ints[43] = 1;
			r = Town();
			TapBuilding(r, mine);
			fx_.TapValue(0x207D0);
			Assert.True(r.WaitFor("施設情報"), r.ScreenText());
			fx_.TapValue(0xC0001);
			for (int i = 0; i < 20 && !r.Screen().Exists(t => t.Text.Contains("自動設定")); i++) { r.Step(10); r.Tap(240, 300); }
			Assert.True(r.WaitFor("自動設定"), r.ScreenText());
			fx_.TapValue(0x20065);
			Assert.Equal(1, A.save_.ints[30]);
			fx_.TapValue(0x20064);
			Assert.Equal(0, A.save_.ints[30]);
			A.save_.ints[43] = bought;
		}

		// Placing a Cannon, the range button (town menu command 41) turns its attack range display off and on.
		[Fact]
		public void RangeDisplayTogglesWhilePlacingACannon()
		{
			var r = OpenBuildList(2);
			ChooseToBuild(r, RowOf(2, 14), "Cannon");
			Assert.Equal(1, G.state_);
			Assert.True(A.visibleRange_);
			fx_.TapValue(0xD0029);
			r.Step(2);
			Assert.False(A.visibleRange_);
			fx_.TapValue(0xD0029);
			r.Step(2);
			Assert.True(A.visibleRange_);
			LeaveMode(r);
		}

		[Fact]
		public void OverviewMapToggles()
		{
			var r = Town();
			int scale = G.scale_;
			r.Key("soft2");
			r.Step(5);
			Assert.Equal(7, G.state_);
			Assert.NotEqual(scale, G.scale_);
			r.Key("soft2");
			r.Step(5);
			Assert.Equal(0, G.state_);
		}
	}
}
