using System.Linq;
using Host;
using Xunit;

namespace Program.Tests
{
	// Stages: pick and launch a stage, fight, clear or give up, stamina, the stage shop, battle teams.
	[Collection("Town")]
	public class JobsStagesTests
	{
		const int STAGE_BUTTON = 0xD0024, SORTIE = 0xC0064, SHOP = 0xC0065, GIVE_UP = 0xC00C9, ATTACK = 0x207D0, BATTLE_MENU = 0x203E8;
		readonly TownFixture fx_;
		public JobsStagesTests(TownFixture fx) { fx_ = fx; }

		main.AppData Ap { get { return fx_.Apdat; } }
		static kairo.unity.form.FormBase Top() { return form.FormManager.GetInstance().GetTopForm(); }
		static int TopType() { return Top() is form.SubForm f ? f.type_ : -1; }

		string Dump(Runner r)
		{
			return "top " + Top() + "\n" + r.ScreenText() + "\n" + string.Join(" ", surface.GameView.GetInstance().GetTouchComponents().Select(t => "0x" + t.value.ToString("X") + "@" + t.x + "," + t.y));
		}

		// Town → stage list → the group's detail → its stage `episode`.
		internal Runner OpenDetail(string group, int episode = 0)
		{
			var r = fx_.Town();
			GiveUp(r);
			Ap.SetStamina(Ap.GetStaminaMax());
			Ap.staminaSecond_ = new kairo.unity.util.SecureInt(main.AppData.STAMINA_RECOVERY_SECOND);
			foreach (var h in Ap.editResidents_[0].ToArray()) h.hp_ = h.GetBattleHp(true);
			fx_.TapValue(STAGE_BUTTON);
			fx_.TapText(group);
			Assert.True(fx_.WaitButton(SORTIE), Dump(r));
			Assert.Equal(32, TopType());
			fx_.TapValue(0x20000 | episode);
			return r;
		}

		// Sorties from the detail and watches the start news until the town shows the stage.
		internal void Sortie(Runner r)
		{
			fx_.TapValue(SORTIE);
			Assert.True(Wait(r, () => TopType() == 36), Dump(r));
			for (int i = 0; i < 30 && Top() is form.SubForm; i++) { r.Key("select"); r.Step(10); }
			Assert.NotNull(Ap.currentStage_);
			Assert.True(Top() is form.GameForm, Dump(r));
		}

		internal static bool Wait(Runner r, System.Func<bool> ok, int frames = 600)
		{
			for (int i = 0; i < frames; i++) { if (ok()) return true; r.Step(); }
			return false;
		}

		// Taps the marker of an enemy in the town (the boss first) where no other button covers it (a marker at the screen's
		// edge may lie partly under a menu button): the first tap focuses it, the second one starts the battle.
		void TapEnemy(Runner r)
		{
			var all = surface.GameView.GetInstance().GetTouchComponents();
			var hs = Ap.humans_;
			System.Func<int, int, bool> free = (x, y) => y >= 0 && !all.Any(o => o.id != 42 && o.id != 17 && o.width < 480 && o.x <= x && x < o.x + o.width && o.y <= y && y < o.y + o.height);
			var markers = all.Where(t => t.id == 42 && (t.value & 0xFFFF) < hs.Size() && hs.ElementAt(t.value & 0xFFFF).type_ == 2)
				.OrderBy(t => hs.ElementAt(t.value & 0xFFFF).IsBoss() ? 0 : 1);
			foreach (var t in markers)
			{
				int cx = t.x + t.width / 2, cy = t.y + t.height / 2;
				foreach (int[] p in new[] { new[] { cx, cy }, new[] { t.x + 1, cy }, new[] { t.x + t.width - 2, cy }, new[] { cx, t.y + t.height - 2 }, new[] { cx, t.y + 1 } })
				{
					if (!free(p[0], p[1])) continue;
					r.Tap(p[0], p[1]);
					r.Step(5);
					return;
				}
			}
			r.Step();
		}

		// Plays the stage as a player would: taps enemies in the town, the attack button in battles, and
		// goes on through the popups, until `done`.
		internal void Play(Runner r, System.Func<bool> done, int steps = 4000)
		{
			for (int i = 0; i < steps && !done(); i++)
			{
				var top = Top();
				if (top is form.StageForm) { if (!r.TapValue(ATTACK)) r.Step(2); }
				else if (TopType() == 125 && r.TapValue(0x20001)) r.Step(5);
				else if (top is form.SubForm) { r.Key("select"); r.Step(5); }
				else if (Ap.currentStage_ != null) TapEnemy(r);
				else break;
			}
			Assert.True(done(), Dump(r));
		}

		// Gives the stage up from its detail (town stage button) and closes the failure news.
		internal void GiveUp(Runner r)
		{
			if (Ap.currentStage_ == null) return;
			r.Step(5);
			for (int i = 0; i < 50 && (Top() is form.StageForm || Top() is form.SubForm); i++)
			{
				if (Top() is form.StageForm) { fx_.TapValue(BATTLE_MENU); r.Step(20); r.Key("select"); r.Step(20); r.Key("select"); r.Step(30); }
				else if (TopType() == 125 && r.TapValue(0x20001)) r.Step(10);
				else { r.Key(i % 2 == 0 ? "select" : "soft2"); r.Step(10); }
				if (Ap.currentStage_ == null) return;
			}
			fx_.TapValue(STAGE_BUTTON);
			fx_.TapValue(GIVE_UP);
			Assert.True(Wait(r, () => TopType() == 19), Dump(r));
			r.Key("select");
			Assert.True(Wait(r, () => TopType() == 37), Dump(r));
			for (int i = 0; i < 30 && TopType() == 37; i++) { r.Key("select"); r.Step(10); }
			Assert.Null(Ap.currentStage_);
		}

		// A new game opens no stage before its first house, which the first hero moves into.
		[Fact]
		public void StagesOpenOnceTheFirstHeroHasAHome()
		{
			Assert.Equal(0, fx_.StagesBeforeHouse);
			Assert.NotNull(Ap.GetOwn().home_);
			Assert.Equal(data.StageData.STATE_FINDED, Ap.stageData_[0].state_);
		}

		[Fact]
		public void LaunchStage_SpendsStaminaAndEnemiesAppear()
		{
			var r = OpenDetail("Downtown");
			int stamina = Ap.GetStamina();
			Assert.Contains(r.Screen(), t => t.Text.Contains("第1話"));
			Sortie(r);
			try
			{
				Assert.Equal(Ap.stageData_[0], Ap.currentStage_);
				Assert.Equal(stamina - Ap.stageData_[0].stamina_, Ap.GetStamina());
				Assert.True(Wait(r, () => Enumerable.Range(0, Ap.humans_.Size()).Any(i => Ap.humans_.ElementAt(i).type_ == 2 && Ap.humans_.ElementAt(i).Visible())), Dump(r));
				Assert.True(r.WaitFor("敵が現れた"), Dump(r));
			}
			finally { GiveUp(r); }
		}

		[Fact]
		public void Battle_AttackButtonDefeatsTheEnemies()
		{
			var r = OpenDetail("Downtown");
			Sortie(r);
			try
			{
				data.StageData stage = Ap.currentStage_;
				int kills = stage.killCount_;
				Play(r, () => Top() is form.StageForm);
				Assert.True(Ap.stageMap_.GetAliveEnemyList().Size() > 0);
				Assert.True(r.WaitFor("右下のボタンをタッチして敵を攻撃"), Dump(r));
				Play(r, () => Top() is form.GameForm);
				Assert.Equal(kills + 1, stage.killCount_);
				Assert.True(stage.score_ > 0);
			}
			finally { GiveUp(r); }
		}

		// Holding the attack button down rests the team: every 40 frames of the hold the heroes recover their home's
		// recovery power in HP, until the button is let go.
		[Fact]
		public void Battle_HoldingTheAttackButtonHealsTheTeam()
		{
			var r = OpenDetail("Downtown");
			Sortie(r);
			try
			{
				Play(r, () => Top() is form.StageForm);
				game.StageHuman hero = Ap.battleResidents_.ToArray().First(h => h.type_ == 0 && h.Visible() && !h.IsDeath());
				var button = surface.GameView.GetInstance().GetTouchComponents().FindLast(t => t.value == ATTACK);
				Assert.NotNull(button);
				hero.SetHp(hero.GetHpMax() / 2);
				var canvas = kairo.unity.ui.Canvas.GetInstance();
				canvas.HostTouch(0, button.x + button.width / 2, button.y + button.height / 2);
				bool healed = false;
				for (int i = 0, hp = hero.GetHp(); i < 100; i++, hp = hero.GetHp()) { r.Step(); healed |= hero.GetHp() > hp; }
				Assert.True(Ap.stageMap_.pressKougekiButton_, Dump(r));
				Assert.True(healed, Dump(r));
				canvas.HostTouch(2, button.x + button.width / 2, button.y + button.height / 2);
				r.Step(2);
				Assert.False(Ap.stageMap_.pressKougekiButton_);
			}
			finally { GiveUp(r); }
		}

		[Fact]
		public void ClearStage_BossDefeatedPaysRewardsAndEndsTheStage()
		{
			var r = OpenDetail("Downtown");
			data.StageData stage = Ap.stageData_[0];
			int clears = stage.clear_, medkits = Ap.itemData_[11].GetStock(), maps = Ap.scene_.maps_.Size();
			long money = Ap.GetMoney();
			Sortie(r);
			try
			{
				Play(r, () => TopType() == 20);
				Assert.Equal(0, Ap.stageMap_.GetAliveEnemyList().Size());
				Play(r, () => TopType() == 38);
				Assert.True(r.WaitFor("悪の組織をやっつけた"), Dump(r));
				Play(r, () => TopType() == 125);
				Play(r, () => Ap.currentStage_ == null && Top() is form.GameForm);
			}
			finally { GiveUp(r); }
			Assert.Equal(clears + 1, stage.clear_);
			Assert.True(Ap.GetMoney() >= money + stage.clearMoney_, money + " -> " + Ap.GetMoney());
			Assert.True(Ap.itemData_[11].GetStock() >= medkits + (clears == 0 ? 1 : 0));
			Assert.Equal(maps, Ap.scene_.maps_.Size());
			Assert.True(Wait(r, () => !Enumerable.Range(0, Ap.humans_.Size()).Any(i => Ap.humans_.ElementAt(i).type_ == 2 && Ap.humans_.ElementAt(i).Visible())), Dump(r));
		}

		[Fact]
		public void GiveUp_FromTheBattleMenu_FailsTheStage()
		{
			var r = OpenDetail("Downtown");
			int clears = Ap.stageData_[0].clear_;
			Sortie(r);
			try
			{
				int stamina = Ap.GetStamina();
				Play(r, () => Top() is form.StageForm);
				Assert.True(Wait(r, () => Ap.frmStage_.state_ == form.StageForm.STATE_MAIN), Dump(r));
				fx_.TapValue(BATTLE_MENU);
				Assert.True(Wait(r, () => TopType() == 107), Dump(r));
				r.Key("select");
				Assert.True(Wait(r, () => TopType() == 19), Dump(r));
				r.Key("select");
				Play(r, () => TopType() == 37);
				Play(r, () => Ap.currentStage_ == null && Top() is form.GameForm);
				Assert.Equal(clears, Ap.stageData_[0].clear_);
				Assert.Equal(stamina, Ap.GetStamina());
			}
			finally { GiveUp(r); }
		}

		// Stamina short at the sortie: the stamina dialog (24) offers a refill for 100 coins.
		Runner NoStaminaSortie()
		{
			var r = OpenDetail("Downtown");
			Ap.SubStamina(Ap.GetStamina());
			fx_.TapValue(SORTIE);
			Assert.True(Wait(r, () => TopType() == 24), Dump(r));
			Assert.True(r.WaitFor("スタミナが足りません"), Dump(r));
			return r;
		}

		[Fact]
		public void RecoverStamina_WithCoins_FillsStamina()
		{
			var r = NoStaminaSortie();
			if (Ap.GetMedal() < 100) Ap.AddMedal(100 - Ap.GetMedal());
			int medals = Ap.GetMedal();
			fx_.TapValue(0x20001);
			Assert.True(Wait(r, () => TopType() == 25), Dump(r));
			Assert.True(r.WaitFor("スタミナ全快"), Dump(r));
			Assert.Equal(medals - 100, Ap.GetMedal());
			Assert.Equal(Ap.GetStaminaMax(), Ap.GetStamina());
			Assert.True(Wait(r, () => { r.Key("select"); return TopType() == 32; }), Dump(r));
			Assert.Null(Ap.currentStage_);
		}

		[Fact]
		public void RecoverStamina_RefusedOrWithoutCoins_KeepsStaminaEmpty()
		{
			var r = NoStaminaSortie();
			int coins = Ap.GetMedal();
			fx_.TapValue(0x20000);
			Assert.True(Wait(r, () => TopType() == 32), Dump(r));
			Assert.Equal(0, Ap.GetStamina());
			Assert.Null(Ap.currentStage_);

			Ap.SubMedal(Ap.GetMedal());
			fx_.TapValue(SORTIE);
			Assert.True(Wait(r, () => TopType() == 24), Dump(r));
			fx_.TapValue(0x20001);
			Assert.True(r.WaitFor("You don't have enough"), Dump(r));
			Assert.Equal(0, Ap.GetStamina());
			Assert.Equal(0, Ap.GetMedal());
			Ap.SetStamina(Ap.GetStaminaMax());
			Ap.AddMedal(coins);
		}

		// Detail → stage shop (65): the list of what can be bought for friend points.
		Runner OpenShop()
		{
			var r = OpenDetail("Downtown");
			fx_.TapValue(SHOP);
			Assert.True(Wait(r, () => TopType() == 65), Dump(r));
			Assert.True(r.WaitFor("Hard Mode"), Dump(r));
			return r;
		}

		[Fact]
		public void StageShop_BuyHardMode_PaidWithFriendPointsAtTheSortie()
		{
			Ap.AddFriendPoint(100);
			var r = OpenShop();
			int points = Ap.GetFriendPoint();
			data.StageShopData hard = Ap.stageShopData_[1];
			fx_.TapText("Hard Mode");
			r.Step(5);
			fx_.TapValue(0x20064);
			Assert.True(Wait(r, () => TopType() == 32), Dump(r));
			Assert.Equal(points, Ap.GetFriendPoint());
			fx_.TapValue(SORTIE);
			Assert.True(Wait(r, () => TopType() == 36), Dump(r));
			try
			{
				Assert.Equal(points - hard.cost_, Ap.GetFriendPoint());
				Assert.True(hard.enable_);
				Assert.Equal(1, data.StageShopData.GetNanido());
				for (int i = 0; i < 30 && Top() is form.SubForm; i++) { r.Key("select"); r.Step(10); }
			}
			finally { GiveUp(r); }
			Assert.Equal(0, data.StageShopData.GetNanido());
		}

		[Fact]
		public void StageShop_NotEnoughFriendPoints_OrCancelled_ChargesNothing()
		{
			Ap.SubFriendPoint(Ap.GetFriendPoint());
			var r = OpenShop();
			fx_.TapText("Hard Mode");
			Assert.True(r.WaitFor("足りません"), Dump(r));
			Assert.False(Ap.stageShopData_[1].enable_);
			r.Key("select");
			Assert.True(Wait(r, () => TopType() == 65), Dump(r));

			Ap.AddFriendPoint(50);
			fx_.TapText("More Monsters");
			r.Step(5);
			r.Key("soft2");
			Assert.True(Wait(r, () => TopType() == 32), Dump(r));
			fx_.TapValue(SORTIE);
			Assert.True(Wait(r, () => TopType() == 36), Dump(r));
			try
			{
				Assert.Equal(50, Ap.GetFriendPoint());
				Assert.Equal(0, data.StageShopData.GetKazuUp());
				for (int i = 0; i < 30 && Top() is form.SubForm; i++) { r.Key("select"); r.Step(10); }
			}
			finally { GiveUp(r); }
		}

		// A second resident, as the new game makes the first one.
		game.Human NewResident()
		{
			var h = new game.Human(0, 10);
			h.name_ = "Teammate";
			h.map_ = Ap.scene_.GetTownMap();
			Ap.humans_.AddElement(h);
			h.ChangeState(1);
			h.equip_[0] = new game.Equip(Ap.equipData_[data.EquipData.INIT_HENSHIN[1]]);
			h.hp_ = h.GetBattleHp();
			return h;
		}

		// Town → stage list → battle teams (61) → that team (62).
		internal Runner OpenTeam(int index = 0)
		{
			var r = fx_.Town();
			fx_.TapValue(STAGE_BUTTON);
			fx_.TapValue(0xC03E8);
			Assert.True(Wait(r, () => TopType() == 61), Dump(r));
			Assert.True(r.WaitFor("チームを追加する"), Dump(r));
			fx_.TapValue(0x20000 | index);
			Assert.True(Wait(r, () => TopType() == 62), Dump(r));
			Assert.True(r.WaitFor("チーム" + (index + 1) + "の編成"), Dump(r));
			return r;
		}

		[Fact]
		public void EditTeam_AddAResidentToAnEmptySlot_ThenRemoveIt()
		{
			game.Human h = NewResident();
			var team = Ap.editResidents_[0];
			int size = team.Size();
			try
			{
				var r = OpenTeam();
				fx_.TapValue(0x20000 | size);
				Assert.True(Wait(r, () => TopType() == 63), Dump(r));
				Assert.True(r.WaitFor("隊員を選択して下さい"), Dump(r));
				fx_.TapText("Teammate");
				r.Step(5);
				if (TopType() == 63) fx_.TapText("Teammate");
				Assert.True(Wait(r, () => TopType() == 62), Dump(r));
				Assert.Equal(size + 1, team.Size());
				Assert.Same(h, team.ElementAt(size));

				// back with a member chosen lets go of the choice only
				fx_.TapValue(0x20000 | size);
				r.Key("soft2");
				r.Step(5);
				Assert.Equal(62, TopType());
				fx_.TapValue(0x20000 | size);
				fx_.TapValue(0xC0001);
				r.Step(10);
				Assert.Equal(size, team.Size());
				Assert.DoesNotContain(h, team.ToArray());

				fx_.TapValue(0x20000);
				fx_.TapValue(0xC0000);
				Assert.True(r.WaitFor("最初の隊員は"), Dump(r));
				Assert.Same(Ap.GetOwn(), team.ElementAt(0));
			}
			finally { team.RemoveElement(h); Ap.RemoveHuman(h); }
		}

		// Picked for an empty slot of the team she stands in alone, a hero moves there: the team keeps her.
		[Fact]
		public void EditTeam_PickTheTeamsOnlyHeroForAnEmptySlot_KeepsTheTeam()
		{
			game.Human h = NewResident();
			var team = Ap.editResidents_[1];
			var had = team.ToArray();
			team.RemoveAllElements();
			team.AddElement(h);
			try
			{
				var r = OpenTeam(1);
				fx_.TapValue(0x20001);
				Assert.True(Wait(r, () => TopType() == 63), Dump(r));
				fx_.TapText("Teammate");
				r.Step(5);
				if (TopType() == 63) fx_.TapText("Teammate");
				Assert.True(Wait(r, () => TopType() == 62), Dump(r));
				Assert.Equal(new[] { h }, team.ToArray());
			}
			finally
			{
				team.RemoveAllElements();
				foreach (var x in had) team.AddElement(x);
				Ap.RemoveHuman(h);
			}
		}

		[Fact]
		public void LaunchFieldStage_AddsTheFieldMapUntilGivenUp()
		{
			var r = OpenDetail("Outskirts");
			int maps = Ap.scene_.maps_.Size();
			fx_.TapValue(SORTIE);
			Assert.True(Wait(r, () => TopType() == 36), Dump(r));
			for (int i = 0; i < 30 && TopType() == 36; i++) { r.Key("select"); r.Step(10); }
			try
			{
				Assert.Equal(139, TopType());
				Assert.Equal(maps + 1, Ap.scene_.maps_.Size());
				game.Map field = Ap.scene_.maps_.LastElement();
				Assert.Same(field, Ap.scene_.GetCenterMap());
				Assert.Contains(Enumerable.Range(0, Ap.humans_.Size()), i => Ap.humans_.ElementAt(i).type_ == 2 && Ap.humans_.ElementAt(i).map_ == field && Ap.humans_.ElementAt(i).IsBoss());
				for (int i = 0; i < 30 && Top() is form.SubForm; i++) { r.Key("select"); r.Step(10); }
				Play(r, () => Top() is form.StageForm);
			}
			finally { GiveUp(r); }
			Assert.Equal(maps, Ap.scene_.maps_.Size());
		}

		[Fact]
		public void ClearStage_ScoreBonusDetailAndNetRanking()
		{
			var r = OpenDetail("Downtown");
			Sortie(r);
			try
			{
				Play(r, () => TopType() == 38);
				Assert.True(r.WaitFor("悪の組織をやっつけた"), Dump(r));
				fx_.TapValue(0xC0001);
				Assert.True(Wait(r, () => TopType() == 144), Dump(r));
				Assert.True(r.WaitFor("スコアボーナス"), Dump(r));
				Assert.True(r.WaitFor("クリアタイム"), Dump(r));
				r.Key("soft2");
				Assert.True(Wait(r, () => TopType() == 38), Dump(r));
				Play(r, () => TopType() == 125 && r.Screen().Any(t => t.Text.Contains("ランキングを見る")));
				Assert.True(Wait(r, () => { r.TapValue(0x20000); return TopType() == 98; }, 60), Dump(r));
				Assert.True(r.WaitFor("1位 " + system.friend.MyFriend.GetInstance().GetFriendName()), Dump(r));
				long best = Ap.stageData_[0].highScore_;
				Assert.True(best > 0);
				Assert.True(r.WaitFor(best.ToString()), Dump(r));
				r.Key("soft2");
				Assert.True(Wait(r, () => TopType() == 125), Dump(r));
				Play(r, () => Ap.currentStage_ == null && Top() is form.GameForm);
			}
			finally { GiveUp(r); }
		}

		// In a battle, the team at 1 HP waits without attacking until the enemies knock it out: the defeat dialog (22).
		Runner Defeated()
		{
			var r = OpenDetail("Downtown");
			Sortie(r);
			try
			{
				Play(r, () => Top() is form.StageForm);
				Assert.True(Wait(r, () => Ap.frmStage_.state_ == form.StageForm.STATE_MAIN), Dump(r));
				fx_.TapValue(ATTACK);
				foreach (var sh in Ap.battleResidents_.ToArray()) sh.human_.hp_ = 1;
				Assert.True(Wait(r, () => TopType() == 22, 6000), Dump(r));
				Assert.True(r.WaitFor("復活する"), Dump(r));
			}
			catch { GiveUp(r); throw; }
			return r;
		}

		// Taps a choice of the defeat dialog, through its first-time explanation.
		void Choose(Runner r, int value, System.Func<bool> done)
		{
			Assert.True(Wait(r, () => { if (TopType() == 22) r.TapValue(value); else if (Top() is form.SubForm) r.Key("select"); return done(); }, 300), Dump(r));
		}

		[Fact]
		public void Defeat_ContinueForCoinsRevivesTheTeam()
		{
			var r = Defeated();
			try
			{
				if (Ap.GetMedal() < 100) Ap.AddMedal(100 - Ap.GetMedal());
				int medals = Ap.GetMedal();
				Choose(r, 0x20000, () => TopType() == 135);
				Assert.Equal(medals - 100, Ap.GetMedal());
				Assert.True(Wait(r, () => { r.Key("select"); return Top() is form.StageForm; }), Dump(r));
				Assert.NotNull(Ap.currentStage_);
				Assert.All(Ap.battleResidents_.ToArray(), sh => Assert.True(sh.human_.hp_ > 1));
			}
			finally { GiveUp(r); }
		}

		[Fact]
		public void Defeat_GiveUpFailsTheStage()
		{
			var r = Defeated();
			try
			{
				int clears = Ap.stageData_[0].clear_;
				Choose(r, 0x20001, () => TopType() != 22);
				Play(r, () => TopType() == 37);
				Assert.True(r.WaitFor("敗北"), Dump(r));
				Play(r, () => Ap.currentStage_ == null && Top() is form.GameForm);
				Assert.Equal(clears, Ap.stageData_[0].clear_);
			}
			finally { GiveUp(r); }
		}

		[Fact]
		public void ClearStage_RankUpRaisesTheHeadquartersAndRefillsStamina()
		{
			var r = OpenDetail("Downtown");
			Ap.AddExpHonbu(Ap.GetNextExp() - Ap.GetExp() - 1);
			int rank = Ap.GetRank();
			Sortie(r);
			try
			{
				Assert.True(Ap.GetStamina() < Ap.GetStaminaMax());
				Play(r, () => TopType() == 21);
				Assert.Equal(rank + 1, Ap.GetRank());
				Assert.True(Wait(r, () => { r.Key("select"); return TopType() != 21; }), Dump(r));
				Assert.Equal(Ap.GetStaminaMax(), Ap.GetStamina());
				Play(r, () => Ap.currentStage_ == null && Top() is form.GameForm);
			}
			finally { GiveUp(r); }
		}

		[Fact]
		public void Battle_BaseMechaCostsMeat_RefusedWithoutIt()
		{
			var r = OpenDetail("Downtown");
			Sortie(r);
			try
			{
				Play(r, () => Top() is form.StageForm);
				Assert.True(Wait(r, () => Ap.frmStage_.state_ == form.StageForm.STATE_MAIN), Dump(r));
				var mecha = Ap.kichiEquipData_[0];
				Ap.SubResearchPoint(Ap.GetResearchPoint());
				fx_.TapValue(0xD0000);
				Assert.True(r.WaitFor("お肉が足りません"), Dump(r));
				Assert.Equal(0, Ap.GetResearchPoint());
				r.Key("select");
				Assert.True(Wait(r, () => Top() is form.StageForm), Dump(r));

				Ap.AddResearchPoint(mecha.cost_ + 5);
				Assert.True(Wait(r, () => Ap.frmStage_.state_ == form.StageForm.STATE_MAIN), Dump(r));
				fx_.TapValue(0xD0000);
				r.Step(5);
				Assert.Equal(5, Ap.GetResearchPoint());
			}
			finally { GiveUp(r); }
		}
	}
}
