using System.Linq;
using Host;
using Xunit;

namespace Program.Tests
{
	// Equipment: equip/unequip from the resident info, the full box, strengthening, development, modification (kaizou),
	// buying suits from the catalogue, the base's commands and their assembly.
	[Collection("Town")]
	public class JobsEquipmentTests
	{
		readonly TownFixture fx_;
		public JobsEquipmentTests(TownFixture fx) { fx_ = fx; }

		main.AppData A { get { return fx_.Apdat; } }
		static form.FormManager Fm { get { return form.FormManager.GetInstance(); } }

		string Dump(Runner r)
		{
			return Forms() + "\n" + r.ScreenText() + "\n" + string.Join(" ", surface.GameView.GetInstance().GetTouchComponents().Select(t => "0x" + t.value.ToString("X") + "@" + t.x + "," + t.y));
		}

		static string Forms()
		{
			string s = "";
			for (int i = 0; i < Fm.GetFormsNum(); i++)
			{
				var f = Fm.GetForm(i);
				s += f.GetType().Name + (f is form.SubForm sf ? "(" + sf.type_ + ")" : "") + " ";
			}
			return s;
		}

		// Steps until the top form is the SubForm of that type, tapping through talks the game shows on the way.
		form.SubForm WaitForm(Runner r, int type, int tries = 60)
		{
			for (int i = 0; i < tries; i++)
			{
				if (Fm.GetTopForm() is form.SubForm sf && sf.type_ == type)
				{
					r.Step(5);
					return sf;
				}
				r.Step(10);
				if (i % 3 == 2) r.Tap(240, 160);
			}
			Assert.Fail("no SubForm " + type + "\n" + Dump(r));
			return null;
		}

		// Taps a row of a list by its text (the list picks the row under the finger).
		void TapRow(Runner r, string text)
		{
			fx_.TapText(text);
			r.Step(10);
		}

		game.Human Hero { get { return A.humans_.ElementAt(0); } }

		game.Equip Give(int equipDataId)
		{
			var e = new game.Equip(A.equipData_[equipDataId]);
			A.equips_.AddElement(e);
			return e;
		}

		// Removes the equipment a test added, so the box never overflows for the next one.
		void Drop(params game.Equip[] es)
		{
			foreach (var e in es)
			{
				for (int i = 0; i < A.humans_.Size(); i++)
				{
					var h = A.humans_.ElementAt(i);
					for (int j = 0; j < h.equip_.Length; j++) if (h.equip_[j] == e) h.equip_[j] = null;
				}
				A.equips_.RemoveElement(e);
			}
		}

		// Members → the hero → his info (SubForm 12).
		Runner OpenHeroInfo()
		{
			var r = fx_.Town();
			fx_.TapValue(0xD0025);
			WaitForm(r, form.SubForm.TYPE_RESIDENT_LIST);
			TapRow(r, Hero.name_);
			WaitForm(r, 12);
			return r;
		}

		// Base → the doctor's research menu (SubForm 44).
		Runner OpenDoctor()
		{
			var r = fx_.Town();
			fx_.TapValue(0xD002A);
			WaitForm(r, form.SubForm.TYPE_KICHI);
			fx_.TapValue(0x20001);
			WaitForm(r, form.SubForm.TYPE_HAKASE_MENU);
			return r;
		}

		// Doctor → strengthen → the suit's strengthen screen (SubForm 29).
		Runner OpenStrengthen(game.Equip e)
		{
			var r = OpenDoctor();
			fx_.TapValue(0x20000);
			WaitForm(r, form.SubForm.TYPE_SOUBI_KYOUKA_LIST);
			fx_.TapValue(0xE0000 | (e.equipData_.rare_ != 0 ? 0 : 1));
			r.Step(5);
			TapRow(r, e.equipData_.name_);
			var sf = WaitForm(r, form.SubForm.TYPE_SOUBI_KYOUKA);
			Assert.Same(e, sf.ary1_.ElementAt(sf.page_));
			return r;
		}

		// Event term 31 counts the suits that no resident wears: with a second resident, the hero's suit is still not free.
		[Fact]
		public void FreeSuitsAreTheOnesNoResidentWears()
		{
			fx_.Town();
			var residents = new JobsResidentsTests(fx_);
			if (A.humans_.Size() < 2) residents.HireNew(residents.EmptyHouse());
			Assert.NotNull(Hero.equip_[0]);
			int free = A.equips_.ToArray().Count(e => e.equipData_.type_ == 0 && !A.humans_.ToArray().Any(h => h.equip_[0] == e));
			Assert.True(A.CheckTermScript(new[] { 0, 31, free, free }, null), "free suits " + free);
		}

		// The hero's vehicle slot → equipment list → change → 装備する; the list's tabs switch the slot kind; 解除 takes it off.
		[Fact]
		public void EquipAndUnequipFromTheResidentInfo()
		{
			var bike = Give(5);
			var helmet = Give(6);
			try
			{
				var r = OpenHeroInfo();
				int power = Hero.GetBattlePower(false);
				fx_.TapValue(0x20001);
				WaitForm(r, form.SubForm.TYPE_SOUBI_LIST);
				Assert.True(r.WaitFor("Hero Bike"), Dump(r));
				TapRow(r, "Hero Bike");
				WaitForm(r, form.SubForm.TYPE_SOUBI_HENKOU);
				fx_.TapText("装備する");
				Assert.True(r.WaitFor("装備中"), Dump(r));
				Assert.Same(bike, Hero.equip_[1]);
				Assert.Same(A.vehicleData_[0], Hero.GetVehicle());

				// back to the info, the vehicle slot's list again, its hat tab: the helmet goes into the hat slot
				fx_.TapValue(0x16);
				WaitForm(r, 12);
				fx_.TapValue(0x20001);
				WaitForm(r, form.SubForm.TYPE_SOUBI_LIST);
				fx_.TapValue(0xE0002);
				Assert.True(r.WaitFor("Hero Helmet"), Dump(r));
				TapRow(r, "Hero Helmet");
				WaitForm(r, form.SubForm.TYPE_SOUBI_HENKOU);
				fx_.TapText("装備する");
				Assert.True(r.WaitFor("装備中"), Dump(r));
				Assert.Same(helmet, Hero.equip_[2]);
				Assert.Same(bike, Hero.equip_[1]);
				int withHelmet = Hero.GetBattlePower(false);
				Assert.True(withHelmet > power, power + " -> " + withHelmet);

				// 解除 (soft key) takes the helmet off
				fx_.TapValue(0x15);
				r.Step(10);
				Assert.Null(Hero.equip_[2]);
				Assert.True(Hero.GetBattlePower(false) < withHelmet);
			}
			finally
			{
				Drop(bike, helmet);
			}
		}

		// More equipment than the box holds → the town opens 120; +10 slots for 100 medals.
		[Fact]
		public void FullBoxBuysTenMoreSlotsWithMedals()
		{
			var r = fx_.Town();
			if (A.GetMedal() < 100) A.AddMedal(100 - A.GetMedal());
			int limit = A.GetEquipLimitNum();
			int medals = A.GetMedal();
			var added = new System.Collections.Generic.List<game.Equip>();
			while (A.GetEquipNum() <= limit) added.Add(Give(6));
			try
			{
				var sf = WaitForm(r, form.SubForm.TYPE_SOUBI_IPPAI);
				Assert.True(r.WaitFor("装備が一杯になりました。"), Dump(r));
				fx_.TapValue(0x20000);
				r.Step(10);
				Assert.Equal(limit + 10, A.GetEquipLimitNum());
				Assert.Equal(medals - 100, A.GetMedal());
				Assert.DoesNotContain(sf, Enumerable.Range(0, Fm.GetFormsNum()).Select(i => Fm.GetForm(i)));
			}
			finally
			{
				Drop(added.ToArray());
			}
		}

		// A full box without medals asks for medals and keeps the limit; discarding (121) frees the box and closes 120.
		[Fact]
		public void FullBoxWithoutMedalsKeepsItsLimitAndDiscardingFreesIt()
		{
			var r = fx_.Town();
			int medals = A.GetMedal();
			A.SubMedal(medals);
			int limit = A.GetEquipLimitNum();
			var added = new System.Collections.Generic.List<game.Equip>();
			while (A.GetEquipNum() <= limit) added.Add(Give(7));
			try
			{
				WaitForm(r, form.SubForm.TYPE_SOUBI_IPPAI);
				fx_.TapValue(0x20000);
				Assert.True(r.WaitFor("medals."), Dump(r));
				Assert.Equal(limit, A.GetEquipLimitNum());
				Assert.Equal(0, A.GetMedal());

				while (Fm.GetFormsNum() > 1) Fm.Pop(Fm.GetTopForm());
				var box = WaitForm(r, form.SubForm.TYPE_SOUBI_IPPAI);
				fx_.TapValue(0x20001);
				WaitForm(r, form.SubForm.TYPE_SOUBI_LIST_SUTERU);
				fx_.TapValue(0xE0003);
				Assert.True(r.WaitFor("Hero Goggles"), Dump(r));
				TapRow(r, "Hero Goggles");
				Assert.True(r.WaitFor("捨てる"), Dump(r));
				int before = A.equips_.Size();
				fx_.TapValue(0x15);
				r.Step(20);
				Assert.Equal(before - 1, A.equips_.Size());
				Assert.True(A.GetEquipNum() <= A.GetEquipLimitNum());
				Assert.DoesNotContain(box, Enumerable.Range(0, Fm.GetFormsNum()).Select(i => Fm.GetForm(i)));
			}
			finally
			{
				Drop(added.ToArray());
				if (medals > 0) A.AddMedal(medals);
			}
		}

		// Base → doctor → strengthen → a suit → レベルアップ!! uses its materials and raises its level.
		[Fact]
		public void StrengthenASuitUsesMaterialsAndRaisesItsLevel()
		{
			var e = Give(12);
			try
			{
				A.sozaiData_[3].AddStock(10);
				A.sozaiData_[5].AddStock(10);
				int s3 = A.sozaiData_[3].GetStock(), s5 = A.sozaiData_[5].GetStock();
				var r = OpenStrengthen(e);
				fx_.TapText("レベルアップ!!");
				WaitForm(r, form.SubForm.TYPE_SOUBI_LEVEL_UP);
				for (int i = 0; i < 60 && e.level_ == 1; i++) r.Step(5);
				Assert.Equal(2, e.level_);
				Assert.True(A.sozaiData_[3].GetStock() < s3 && A.sozaiData_[5].GetStock() < s5);
			}
			finally
			{
				Drop(e);
			}
		}

		// Without the materials the level stays and the game says so.
		[Fact]
		public void StrengthenWithoutMaterialsKeepsTheLevel()
		{
			var e = Give(13);
			int s3 = A.sozaiData_[3].GetStock();
			try
			{
				A.sozaiData_[3].SubStock(s3);
				var r = OpenStrengthen(e);
				fx_.TapText("レベルアップ!!");
				Assert.True(r.WaitFor("強化に必要な素材が足りません。"), Dump(r));
				Assert.Equal(1, e.level_);
			}
			finally
			{
				A.sozaiData_[3].AddStock(s3);
				Drop(e);
			}
		}

		// At its evolution level (5) a suit evolves only by using up a second one of its kind, never itself, even
		// where the second is grown as far; then it may grow to 10.
		[Fact]
		public void EvolveASuitByUsingASecondOne()
		{
			var e = Give(12);
			game.Equip second = null;
			try
			{
				e.AddLevel(4);
				Assert.True(e.kakusei_);
				var r = OpenStrengthen(e);
				fx_.TapText("進化させる");
				Assert.True(r.WaitFor("進化に必要な装備が足りません。"), Dump(r));
				Assert.True(e.kakusei_);
				WaitForm(r, form.SubForm.TYPE_SOUBI_KYOUKA);

				second = Give(12);
				second.AddLevel(4);
				fx_.TapText("進化させる");
				Assert.True(r.WaitFor("進化！"), Dump(r));
				Assert.False(A.equips_.Contains(second));
				Assert.True(A.equips_.Contains(e));
				for (int i = 0; i < 10 && e.kakusei_; i++) { r.Key("select"); r.Step(30); }
				Assert.False(e.kakusei_);
				Assert.Equal(10, e.GetLevelMax());
			}
			finally
			{
				Drop(e);
				if (second != null) Drop(second);
			}
		}

		// Visiting friends who can help develop equipment: other players registered on the server (their hero of that
		// personality), their records read as the game reads them, in town as the town's invitations bring them.
		System.Collections.Generic.List<game.Human> Visitors(int n, int kosei, string prefix)
		{
			var ids = new java.util.Vector<string>();
			using (var http = new System.Net.Http.HttpClient())
				for (int i = 0; i < n; i++)
				{
					string uid = http.GetStringAsync(kairo.HostSettings.ServerUrl + "start.php").Result.Split('\n')[0];
					string profile = prefix + i + "|1|0|" + kosei + "|0|-1|-1|-1|-1|1|0|0||0|0|0|10|10|10|10";
					ids.AddElement(http.GetStringAsync(kairo.HostSettings.ServerUrl + "friend_regist.php?_uid=" + uid + "&data=" + System.Uri.EscapeDataString(profile)).Result);
				}
			var list = new System.Collections.Generic.List<game.Human>();
			foreach (var f in system.friend.MyFriend.GetInstance().CgiGetFriendDataList(ids, false).ToArray())
			{
				var h = f.GetHuman();
				h.map_ = A.scene_.GetTownMap();
				A.humans_.AddElement(h);
				list.Add(h);
			}
			return list;
		}

		// Doctor → develop → the item → the friends → 開発を行う (twice: the first press ends the counters' animation).
		Runner StartDevelopment(int tab, string item, System.Collections.Generic.List<game.Human> friends)
		{
			var r = OpenDoctor();
			fx_.TapValue(0x20002);
			WaitForm(r, form.SubForm.TYPE_SOUBI_KAIHATSU);
			fx_.TapValue(0xE0000 | tab);
			TapRow(r, item);
			var pick = WaitForm(r, form.SubForm.TYPE_SOUBI_KAIHATSU2);
			foreach (var h in friends)
			{
				pick.select_ = pick.ary1_.IndexOf(h);
				r.Key("select");
			}
			Assert.Equal(friends.Count, pick.ary2_.Size());
			for (int i = 0; i < 5 && Fm.GetTopForm() == pick; i++)
			{
				fx_.TapValue(0x20064);
				r.Step(10);
			}
			WaitForm(r, form.SubForm.TYPE_SOUBI_KAIHATSU3);
			return r;
		}

		// Ten friends who are good at it develop a helmet in one run; the new helmet joins the equipment (91).
		[Fact]
		public void DevelopAHelmetWithVisitingFriends()
		{
			var friends = Visitors(10, 0, "dev");
			int before = A.equips_.Size();
			try
			{
				var r = StartDevelopment(0, "Hero Helmet", friends);
				var done = WaitForm(r, 91, 200);
				Assert.Equal(before + 1, A.equips_.Size());
				Assert.Same(A.equipData_[6], A.equips_.LastElement().equipData_);
				Assert.Same(A.equips_.LastElement(), done.equip_);
				Assert.All(friends, h => Assert.True(kairo.unity.util.BitUtil.Check(h.flag_, 8)));

				// closing it (and the doctor's words) leads back to the development list, not to another round
				for (int i = 0; i < 10 && !(Fm.GetTopForm() is form.SubForm t && t.type_ == form.SubForm.TYPE_SOUBI_KAIHATSU); i++)
				{
					r.Key("select");
					r.Step(30);
					Assert.DoesNotContain("(90)", Forms());
					Assert.DoesNotContain("(140)", Forms());
				}
				WaitForm(r, form.SubForm.TYPE_SOUBI_KAIHATSU);
			}
			finally
			{
				while (A.equips_.Size() > before) A.equips_.RemoveElementAt(A.equips_.Size() - 1);
				foreach (var h in friends) A.humans_.RemoveElement(h);
			}
		}

		// An unfinished run (90) offers one more round for meat (research points): rank × helpers; then it ends.
		[Fact]
		public void UnfinishedDevelopmentCanGoOnForMeat()
		{
			var friends = Visitors(3, 1, "ext");
			int before = A.equips_.Size();
			try
			{
				if (A.GetResearchPoint() < A.equipData_[7].rank_ * friends.Count) A.AddResearchPoint(A.equipData_[7].rank_ * friends.Count);
				var r = StartDevelopment(1, "Hero Goggles", friends);
				WaitForm(r, 90, 200);
				r.Key("select");
				WaitForm(r, form.SubForm.TYPE_SOUBI_KAIHATSU_ENTYOU);
				int meat = A.GetResearchPoint();
				int cost = A.equipData_[7].rank_ * friends.Count;
				Assert.True(meat >= cost);
				fx_.TapValue(0x20000);
				r.Step(10);
				Assert.Equal(meat - cost, A.GetResearchPoint());
				var again = WaitForm(r, 90, 200);
				Assert.Equal(before, A.equips_.Size());

				// no third round: closing it (and the doctor's words) leads back to the development list
				int exp = A.equipData_[7].exp_;
				for (int i = 0; i < 10 && !(Fm.GetTopForm() is form.SubForm t && t.type_ == form.SubForm.TYPE_SOUBI_KAIHATSU); i++)
				{
					r.Key("select");
					r.Step(30);
					Assert.False(Fm.GetTopForm() is form.SubForm t2 && t2.type_ == 90 && t2 != again, Forms());
				}
				WaitForm(r, form.SubForm.TYPE_SOUBI_KAIHATSU);
				Assert.Equal(exp, A.equipData_[7].exp_);
			}
			finally
			{
				foreach (var h in friends) A.humans_.RemoveElement(h);
			}
		}

		// Jobs 15/18: rewards given by an event script (19 get equipment, 41 unlock a base command) show their popups 124 and 126.
		[Fact]
		public void RewardScriptsShowNewEquipmentAndNewBaseCommand()
		{
			var r = fx_.Town();
			int before = A.equips_.Size();
			var k = A.kichiEquipData_.First(d => d != null && d.state_ != 1);
			try
			{
				A.ExecuteScript(new[] { new[] { 19, 7 } }, true, null, null, 0);
				var got = WaitForm(r, form.SubForm.TYPE_NEW_SOUBI);
				Assert.Equal(before + 1, A.equips_.Size());
				Assert.Same(A.equipData_[7], got.equip_.equipData_);
				Assert.True(r.WaitFor("Hero Goggles"), Dump(r));
				for (int i = 0; i < 10 && Fm.GetTopForm() == got; i++) { r.Key("select"); r.Step(40); }
				Assert.NotSame(got, Fm.GetTopForm());

				fx_.Town();
				A.ExecuteScript(new[] { new[] { 41, k.id_ } }, true, null, null, 0);
				WaitForm(r, form.SubForm.TYPE_NEW_KICHI_EQUIP);
				Assert.Equal(1, k.state_);
				Assert.True(r.WaitFor("新しいお助けコマンドGET"), Dump(r));
			}
			finally
			{
				k.ChangeState(0);
				while (A.equips_.Size() > before) A.equips_.RemoveElementAt(A.equips_.Size() - 1);
			}
		}

		// Strengthen screen → 改造する → a modification paid with kaizou points teaches the suit its skill.
		[Fact]
		public void ModifyASuitWithKaizouPoints()
		{
			var e = Give(12);
			var d = e.equipData_;
			int skill = d.battleSkill_;
			try
			{
				d.AddKaizouPoint(100 - d.kaizouPoint_);
				var r = OpenStrengthen(e);
				fx_.TapText("改造する");
				WaitForm(r, form.SubForm.TYPE_KAIZOU_LIST);
				TapRow(r, "Heal");
				var main = WaitForm(r, form.SubForm.TYPE_KAIZOU_MAIN);
				Assert.Equal(0, d.kaizouPoint_);
				for (int i = 0; i < 10 && Fm.GetTopForm() == main; i++) { r.Key("select"); r.Step(30); }
				Assert.Equal(data.EquipData.KAIZOU_SKILL_STATE_FINDED, d.kaizouSkill_[1][data.EquipData.KAIZOU_SKILL_STATE]);
			}
			finally
			{
				d.kaizouSkill_[1][data.EquipData.KAIZOU_SKILL_STATE] = data.EquipData.KAIZOU_SKILL_STATE_UNFINDED;
				d.battleSkill_ = skill;
				Drop(e);
			}
		}

		// Too few points, or a modification above the suit's star level, change nothing.
		[Fact]
		public void ModificationNeedsPointsAndStarLevel()
		{
			var e = Give(12);
			var gold = Give(13);
			try
			{
				e.equipData_.kaizouPoint_ = 0;
				var r = OpenStrengthen(e);
				fx_.TapText("改造する");
				WaitForm(r, form.SubForm.TYPE_KAIZOU_LIST);
				TapRow(r, "Heal");
				Assert.True(r.WaitFor("改造ﾎﾟｲﾝﾄが足りません。"), Dump(r));

				gold.equipData_.AddKaizouPoint(100);
				r = OpenStrengthen(gold);
				fx_.TapText("改造する");
				WaitForm(r, form.SubForm.TYPE_KAIZOU_LIST);
				TapRow(r, "Heal");
				Assert.True(r.WaitFor("改造レベルに達していません。"), Dump(r));
				Assert.Equal(100, gold.equipData_.kaizouPoint_);
			}
			finally
			{
				Drop(e, gold);
			}
		}

		// Main menu → 変身ｽｰﾂ図鑑 → the common suits' tab → a suit → 購入する.
		Runner OpenSuit(string name)
		{
			var r = fx_.Town();
			fx_.TapValue(0xD0022);
			WaitForm(r, 2);
			fx_.TapText("変身ｽｰﾂ図鑑");
			WaitForm(r, form.SubForm.TYPE_HENSHIN_LIST);
			fx_.TapValue(0xE0001);
			Assert.True(r.WaitFor(name), Dump(r));
			TapRow(r, name);
			WaitForm(r, form.SubForm.TYPE_HENSHIN_DETAIL);
			return r;
		}

		// Buying a suit from the catalogue costs its medals and adds the suit.
		[Fact]
		public void BuyASuitWithMedals()
		{
			int before = A.equips_.Size();
			try
			{
				var r = OpenSuit("Red Hero Suit");
				int price = A.equipData_[0].GetPurchaseTicket();
				if (A.GetMedal() < price) A.AddMedal(price - A.GetMedal());
				int medals = A.GetMedal();
				fx_.TapText("購入する");
				Assert.True(r.WaitFor("装備品GET"), Dump(r));
				Assert.Equal(medals - price, A.GetMedal());
				Assert.Equal(before + 1, A.equips_.Size());
				Assert.Same(A.equipData_[0], A.equips_.LastElement().equipData_);
			}
			finally
			{
				while (A.equips_.Size() > before) A.equips_.RemoveElementAt(A.equips_.Size() - 1);
			}
		}

		// Without enough medals nothing is bought.
		[Fact]
		public void SuitNotBoughtWithoutMedals()
		{
			int medals = A.GetMedal();
			int before = A.equips_.Size();
			try
			{
				A.SubMedal(medals);
				var r = OpenSuit("Blue Hero Suit");
				fx_.TapText("購入する");
				Assert.True(r.WaitFor("medals."), Dump(r));
				Assert.Equal(before, A.equips_.Size());
				Assert.Equal(0, A.GetMedal());
			}
			finally
			{
				if (medals > 0) A.AddMedal(medals);
			}
		}

		// Base → お助けコマンド → an empty slot → a command from the list goes into the slot.
		[Fact]
		public void SetABaseCommandInAnEmptySlot()
		{
			var r = fx_.Town();
			var saved = (data.KichiEquipData[])A.kichiEquips_.Clone();
			try
			{
				int slot = System.Array.FindIndex(A.kichiEquips_, 0, 3, k => k == null);
				if (slot < 0) { slot = 2; A.kichiEquips_[2] = null; }
				fx_.TapValue(0xD002A);
				WaitForm(r, form.SubForm.TYPE_KICHI);
				fx_.TapValue(0x20002);
				WaitForm(r, form.SubForm.TYPE_KICHI_SOUBI);
				fx_.TapValue(0x20000 | slot);
				var list = WaitForm(r, form.SubForm.TYPE_KICHI_SOUBI_LIST);
				var first = (data.KichiEquipData)list.ary1_.ElementAt(0);
				TapRow(r, first.GetName());
				WaitForm(r, form.SubForm.TYPE_KICHI_SOUBI);
				Assert.Same(first, A.kichiEquips_[slot]);
			}
			finally
			{
				System.Array.Copy(saved, A.kichiEquips_, saved.Length);
			}
		}

		// Doctor (rank 3) → assemble → a command → equipment as material → 強化する: money down, the command's level up, materials gone;
		// without the money nothing changes.
		[Fact]
		public void AssembleABaseCommandFromEquipment()
		{
			if (A.GetRank() < 3) A.AddExpHonbu(A.GetNextExp(1) + A.GetNextExp(2));
			Assert.True(A.GetRank() >= 3);
			var mats = new[] { Give(6), Give(6), Give(6) };
			try
			{
				var r = OpenDoctor();
				fx_.TapValue(0x20003);
				WaitForm(r, form.SubForm.TYPE_KICHI_SOUBI_KYOUKA_LIST);
				TapRow(r, "Base Cannon");
				var asm = WaitForm(r, form.SubForm.TYPE_KICHI_SOUBI_KYOUKA);
				var k = A.kichiEquipData_[asm.value1_];
				Assert.Equal("Base Cannon", k.GetName());
				int level = k.level_;
				fx_.TapValue(0x20000);
				var pick = WaitForm(r, form.SubForm.TYPE_SOUBI_LIST3);
				fx_.TapValue(0xE0002);
				r.Step(5);
				foreach (var m in mats)
				{
					pick.select_ = pick.ary1_.IndexOf(m);
					r.Key("select");
				}
				fx_.TapValue(0x16);
				WaitForm(r, form.SubForm.TYPE_KICHI_SOUBI_KYOUKA);
				int cost = asm.list2_[0];
				Assert.True(cost > 0);

				// without the money nothing happens
				long cash = A.GetMoney();
				A.SubMoney(cash);
				fx_.TapText("強化する");
				Assert.True(r.WaitFor("お金が足りません。"), Dump(r));
				Assert.Equal(level, k.level_);
				A.AddMoney(cash);
				WaitForm(r, form.SubForm.TYPE_KICHI_SOUBI_KYOUKA);
				Assert.True(mats.All(m => A.equips_.Contains(m)));

				long money = A.GetMoney();
				fx_.TapText("強化する");
				for (int i = 0; i < 60 && asm.qlist1_ == null && k.level_ == level; i++) r.Step(5);
				for (int i = 0; i < 100 && asm.qlist1_ != null; i++) r.Step(5);
				Assert.Equal(money - cost, A.GetMoney());
				Assert.True(k.level_ > level);
				Assert.All(mats, m => Assert.False(A.equips_.Contains(m)));
			}
			finally
			{
				Drop(mats);
			}
		}
	}
}
