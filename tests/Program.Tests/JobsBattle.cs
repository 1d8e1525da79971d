using System.Linq;
using Host;
using Xunit;

namespace Program.Tests
{
	// Battle phases: henshin of the whole team, the base's team attack (gattai), the combo roulette, the giant boss.
	[Collection("Town")]
	public class JobsBattleTests
	{
		const int KICHI = 0xD0000;
		const int GATTAI = 23, ROULETTE = 24, HENSHIN = 25;
		readonly TownFixture fx_;
		// the stage tests' ways of launching, playing and giving up a stage
		readonly JobsStagesTests stages_;
		public JobsBattleTests(TownFixture fx) { fx_ = fx; stages_ = new JobsStagesTests(fx); }

		main.AppData Ap { get { return fx_.Apdat; } }
		static kairo.unity.form.FormBase Top() { return form.FormManager.GetInstance().GetTopForm(); }
		static int TopType() { return Top() is form.SubForm f ? f.type_ : -1; }
		int State() { return Ap.frmStage_.state_; }

		string Dump(Runner r)
		{
			return "top " + Top() + " state " + (Ap.frmStage_ == null ? -1 : State()) + "\n" + r.ScreenText() + "\n" + string.Join(" ", surface.GameView.GetInstance().GetTouchComponents().Select(t => "0x" + t.value.ToString("X") + "@" + t.x + "," + t.y));
		}

		// A resident in a suit, as the new game makes the first one.
		game.Human NewResident(int n)
		{
			var h = new game.Human(0, 10);
			h.name_ = "Member" + n;
			h.map_ = Ap.scene_.GetTownMap();
			Ap.humans_.AddElement(h);
			h.ChangeState(1);
			h.equip_[0] = new game.Equip(Ap.equipData_[data.EquipData.INIT_HENSHIN[n % data.EquipData.INIT_HENSHIN.Length]]);
			h.hp_ = h.GetBattleHp();
			return h;
		}

		// Town → stage list → `group` → its stage `episode` → sortie, through the start news.
		Runner Sortie(string group, int episode = 0)
		{
			var r = stages_.OpenDetail(group, episode);
			stages_.Sortie(r);
			return r;
		}

		// Into the battle of the first Downtown stage, at its main state.
		Runner Battle()
		{
			var r = Sortie("Downtown");
			stages_.Play(r, () => Top() is form.StageForm);
			Assert.True(JobsStagesTests.Wait(r, () => State() == form.StageForm.STATE_MAIN), Dump(r));
			return r;
		}

		// The first team for the test: the hero in a suit and `more` new members; gives back what to restore.
		internal System.Action Team(int more)
		{
			var team = Ap.editResidents_[0];
			var before = team.ToArray();
			game.Human own = Ap.GetOwn();
			var suit = own.equip_[0];
			if (suit == null) own.equip_[0] = new game.Equip(Ap.equipData_[data.EquipData.INIT_HENSHIN[0]]);
			team.RemoveAllElements();
			team.AddElement(own);
			var added = Enumerable.Range(1, more).Select(NewResident).ToList();
			foreach (var h in added) team.AddElement(h);
			return () =>
			{
				own.equip_[0] = suit;
				team.RemoveAllElements();
				foreach (var h in before) team.AddElement(h);
				foreach (var h in added) Ap.RemoveHuman(h);
			};
		}

		// The henshin beam transforms every member standing in the battle.
		void HenshinAll(Runner r)
		{
			Ap.AddResearchPoint(Ap.kichiEquipData_[HENSHIN].cost_);
			UseKichi(r, HENSHIN);
			Assert.True(JobsStagesTests.Wait(r, () => State() == form.StageForm.STATE_MAIN), Dump(r));
			Assert.All(Ap.stageMap_.GetAliveResidentList().ToArray(), sh => Assert.True(sh.IsHenshin()));
		}

		// Wins the stage with a full team (the first hero and four members, given back after), coins to go on when it falls
		// and another sortie when it is lost; nothing when the stage is cleared already. Then closes what the town puts up
		// for the clear (found base parts, talks) until it stays quiet.
		internal void Clear(int stage, string group, int episode)
		{
			Runner r = fx_.R;
			if (Ap.stageData_[stage].IsClear()) return;
			var restore = Team(4);
			try
			{
				for (int tries = 0; tries < 3 && !Ap.stageData_[stage].IsClear(); tries++)
				{
					if (Ap.GetMedal() < 1000) Ap.AddMedal(1000);
					r = stages_.OpenDetail(group, episode);
					stages_.Sortie(r);
					System.Func<bool> goOn = () => TopType() != 22 || r.TapValue(0x20000);	// the defeat dialog: continue for coins
					stages_.Play(r, () => JobsStagesTests.Wait(r, goOn, 60) && Ap.currentStage_ == null && Top() is form.GameForm, 40000);
				}
			}
			finally { stages_.GiveUp(r); restore(); }
			Assert.True(Ap.stageData_[stage].IsClear(), Dump(r));
			for (int i = 0, quiet = 0; i < 3000 && quiet < 60; i++) { r.Step(); if (Top() is form.GameForm) quiet++; else { quiet = 0; r.Key("select"); } }
		}

		// Base → お助けコマンド → the slot → the part in the list of found parts.
		void Equip(int slot, int id)
		{
			var r = fx_.Town();
			fx_.TapValue(0xD002A);
			fx_.TapValue(0x20002);
			Assert.True(r.WaitFor("お助けコマンドの設定"), Dump(r));
			if (Ap.kichiEquips_[slot] != Ap.kichiEquipData_[id])
			{
				fx_.TapValue(0x20000 | slot);
				string name = Ap.kichiEquipData_[id].GetName();
				Assert.True(r.WaitFor(name), Dump(r));
				r.Tap(r.Find(name).X + 6, r.Find(name).Y + 16);	// the part's panel, under its name
			}
			Assert.True(JobsStagesTests.Wait(r, () => Ap.kichiEquips_[slot] == Ap.kichiEquipData_[id], 60), Dump(r));
			fx_.Town();
		}

		// Taps the base part's button in the battle.
		void UseKichi(Runner r, int id)
		{
			Assert.True(JobsStagesTests.Wait(r, () => State() == form.StageForm.STATE_MAIN && r.TapValue(KICHI | id), 300), Dump(r));
		}

		int EnemyHp() { return Ap.battleHumans_.ToArray().Where(sh => sh.type_ == 1).Sum(sh => System.Math.Max(0, sh.GetHp())); }

		// The henshin beam, found by winning Downtown's first episode, set in a slot at the base.
		void HenshinInSlot()
		{
			Clear(0, "Downtown", 0);
			Assert.Equal(data.KichiEquipData.STATE_FINDED, Ap.kichiEquipData_[HENSHIN].state_);
			Equip(1, HENSHIN);
		}

		// An enemy whose MP fills (as its fighting fills it) uses a special attack of its suit, another one the next time.
		[Fact]
		public void EnemySpecialAttack_TwiceInARow_AnotherSkillEachTime()
		{
			var r = Battle();
			try
			{
				game.StageHuman enemy = Ap.stageMap_.GetAliveEnemyList().FirstElement();
				var used = new System.Collections.Generic.List<data.SkillData>();
				for (int n = 0; n < 2; n++)
				{
					enemy.SetMp(enemy.GetMpMax());
					// the team's blows are healed at once, so that the enemy lives on to its turn
					stages_.Play(r, () => { if (!enemy.IsDeath()) enemy.SetHp(enemy.GetHpMax()); return enemy.GetMp() < enemy.GetMpMax() || enemy.IsDeath(); }, 400);
					Assert.False(enemy.IsDeath(), Dump(r));
					used.Add(enemy.enemySkill_);
				}
				Assert.NotEqual(used[0], used[1]);
				Assert.All(used, skill => Assert.True(skill.Check(8)));
			}
			finally { stages_.GiveUp(r); }
		}

		[Fact]
		public void Henshin_FullTeamOfFive_AllTransformTogether()
		{
			HenshinInSlot();
			var restore = Team(4);
			Runner r = null;
			try
			{
				r = Battle();
				Assert.Equal(5, Ap.stageMap_.GetAliveResidentList().Size());
				Ap.AddResearchPoint(Ap.kichiEquipData_[HENSHIN].cost_);
				int meat = Ap.GetResearchPoint();
				UseKichi(r, HENSHIN);
				Assert.True(JobsStagesTests.Wait(r, () => State() == form.StageForm.STATE_HENSHIN, 30), Dump(r));
				Assert.Equal(meat - Ap.kichiEquipData_[HENSHIN].cost_, Ap.GetResearchPoint());
				Assert.True(JobsStagesTests.Wait(r, () => State() != form.StageForm.STATE_HENSHIN), Dump(r));
				Assert.All(Ap.battleResidents_.ToArray(), sh => Assert.True(sh.IsHenshin()));
			}
			finally
			{
				if (r != null) stages_.GiveUp(r);
				restore();
			}
		}

		// The team-attack part found by winning `stage`, set in the team-attack slot (3) at the base; in battle with the hero
		// and one member, both transformed, and the gauge full. The team is given back after, and the slot its base cannon
		// (which the base screen offers only the team-attack parts for), that the other tests fire.
		void WithFullGauge(int part, int stage, string group, int episode, System.Action<Runner> body)
		{
			var cannon = Ap.kichiEquips_[3];
			HenshinInSlot();
			Clear(stage, group, episode);
			Assert.Equal(data.KichiEquipData.STATE_FINDED, Ap.kichiEquipData_[part].state_);
			Equip(3, part);
			var restore = Team(1);
			Runner r = null;
			try
			{
				r = Battle();
				HenshinAll(r);
				Ap.GetGattaiWazaData().gattaiWazaPoint_ = data.KichiEquipData.GATTAI_WAZA_MAX;
				body(r);
			}
			finally { if (r != null) stages_.GiveUp(r); Ap.kichiEquips_[3] = cannon; restore(); }
		}

		[Fact]
		public void Gattai_FullGaugeTeamAttack_SpendsTheGauge()
		{
			WithFullGauge(GATTAI, 3, "Downtown", 2, r =>
			{
				int hp = EnemyHp();
				UseKichi(r, GATTAI);
				Assert.True(JobsStagesTests.Wait(r, () => State() == form.StageForm.STATE_GATTAI_WAZA, 30), Dump(r));
				Assert.Equal(0, Ap.GetGattaiWazaData().gattaiWazaPoint_);
				Assert.True(JobsStagesTests.Wait(r, () => State() == form.StageForm.STATE_GATTAI_FINISH, 1200), Dump(r));
				Assert.True(JobsStagesTests.Wait(r, () => !(Top() is form.StageForm) || State() != form.StageForm.STATE_GATTAI_FINISH), Dump(r));
				Assert.True(EnemyHp() < hp, hp + " -> " + EnemyHp());
			});
		}

		[Fact]
		public void ComboRoulette_SpinsThenAttacksAndReturns()
		{
			WithFullGauge(ROULETTE, 2, "Outskirts", 0, r =>
			{
				UseKichi(r, ROULETTE);
				Assert.True(JobsStagesTests.Wait(r, () => State() == form.StageForm.STATE_COMBO_ROULETTE, 30), Dump(r));
				Assert.Equal(0, Ap.GetGattaiWazaData().gattaiWazaPoint_);
				Assert.True(JobsStagesTests.Wait(r, () => State() == form.StageForm.STATE_COMBO, 600), Dump(r));
				Assert.True(JobsStagesTests.Wait(r, () => !(Top() is form.StageForm) || State() != form.StageForm.STATE_COMBO), Dump(r));
			});
		}

		[Fact]
		public void GiantBoss_DefeatedBossGrowsThenFallsAndClears()
		{
			var restore = Team(4);
			Runner r = null;
			data.StageData stage = Ap.stageData_[3];
			int clears = stage.clear_;
			try
			{
				r = Sortie("Downtown", 2);
				Assert.Same(stage, Ap.currentStage_);
				Assert.True(stage.Check(data.StageData.FLAG_KYODAIKA));
				bool giant = false, giantDeath = false;
				var seen = new System.Collections.Generic.SortedSet<int>();
				stages_.Play(r, () => { if (Top() is form.StageForm) { seen.Add(State()); giant |= State() == form.StageForm.STATE_KYODAIKA_EFFECT; giantDeath |= State() == form.StageForm.STATE_KYODAI_BOSS_DEATH; } return giantDeath || Ap.currentStage_ == null; }, 20000);
				Assert.True(giant, string.Join(",", seen) + " " + Dump(r));
				Assert.True(Ap.stageMap_.kyodaika_);
				stages_.Play(r, () => Ap.currentStage_ == null && Top() is form.GameForm, 8000);
				Assert.Equal(clears + 1, stage.clear_);
			}
			finally { if (r != null) stages_.GiveUp(r); restore(); }
		}
	}
}
