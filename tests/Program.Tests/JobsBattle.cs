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
		System.Action Team(int more)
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
			UseKichi(r, 1, HENSHIN);
			Assert.True(JobsStagesTests.Wait(r, () => State() == form.StageForm.STATE_MAIN), Dump(r));
			Assert.All(Ap.stageMap_.GetAliveResidentList().ToArray(), sh => Assert.True(sh.IsHenshin()));
		}

		// Puts a base part in a battle slot for the test (as the base screen does) and taps it.
		void UseKichi(Runner r, int slot, int id)
		{
			Ap.kichiEquips_[slot] = Ap.kichiEquipData_[id];
			Assert.True(JobsStagesTests.Wait(r, () => State() == form.StageForm.STATE_MAIN && r.TapValue(KICHI | id), 300), Dump(r));
		}

		int EnemyHp() { return Ap.battleHumans_.ToArray().Where(sh => sh.type_ == 1).Sum(sh => System.Math.Max(0, sh.GetHp())); }

		[Fact]
		public void Henshin_FullTeamOfFive_AllTransformTogether()
		{
			var slot = Ap.kichiEquips_[1];
			var restore = Team(4);
			Runner r = null;
			try
			{
				r = Battle();
				Assert.Equal(5, Ap.stageMap_.GetAliveResidentList().Size());
				Ap.AddResearchPoint(Ap.kichiEquipData_[HENSHIN].cost_);
				int meat = Ap.GetResearchPoint();
				UseKichi(r, 1, HENSHIN);
				Assert.True(JobsStagesTests.Wait(r, () => State() == form.StageForm.STATE_HENSHIN, 30), Dump(r));
				Assert.Equal(meat - Ap.kichiEquipData_[HENSHIN].cost_, Ap.GetResearchPoint());
				Assert.True(JobsStagesTests.Wait(r, () => State() != form.StageForm.STATE_HENSHIN), Dump(r));
				Assert.All(Ap.battleResidents_.ToArray(), sh => Assert.True(sh.IsHenshin()));
			}
			finally
			{
				if (r != null) stages_.GiveUp(r);
				Ap.kichiEquips_[1] = slot;
				restore();
			}
		}

		// In battle with the hero and one member, both transformed, the base part in slot 3 and the team-attack gauge full;
		// the base's slots and the team are given back after.
		void WithFullGauge(int part, System.Action<Runner> body)
		{
			var slot1 = Ap.kichiEquips_[1]; var slot3 = Ap.kichiEquips_[3];
			var restore = Team(1);
			Runner r = null;
			try
			{
				r = Battle();
				HenshinAll(r);
				Ap.kichiEquips_[3] = Ap.kichiEquipData_[part];
				Ap.GetGattaiWazaData().gattaiWazaPoint_ = data.KichiEquipData.GATTAI_WAZA_MAX;
				body(r);
			}
			finally { if (r != null) stages_.GiveUp(r); Ap.kichiEquips_[1] = slot1; Ap.kichiEquips_[3] = slot3; restore(); }
		}

		[Fact]
		public void Gattai_FullGaugeTeamAttack_SpendsTheGauge()
		{
			WithFullGauge(GATTAI, r =>
			{
				int hp = EnemyHp();
				UseKichi(r, 3, GATTAI);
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
			WithFullGauge(ROULETTE, r =>
			{
				UseKichi(r, 3, ROULETTE);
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
