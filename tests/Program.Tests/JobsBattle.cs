using System.Linq;
using Host;
using Xunit;

namespace Program.Tests
{
	// Battle phases: henshin of the whole team, the base's team attack (gattai), the combo roulette, the giant boss.
	[Collection("Town")]
	public class JobsBattleTests
	{
		const int STAGE_BUTTON = 0xD0024, SORTIE = 0xC0064, GIVE_UP = 0xC00C9, ATTACK = 0x207D0, BATTLE_MENU = 0x203E8, KICHI = 0xD0000;
		const int GATTAI = 23, ROULETTE = 24, HENSHIN = 25;
		readonly TownFixture fx_;
		public JobsBattleTests(TownFixture fx) { fx_ = fx; }

		main.AppData Ap { get { return fx_.Apdat; } }
		static kairo.unity.form.FormBase Top() { return form.FormManager.GetInstance().GetTopForm(); }
		static int TopType() { return Top() is form.SubForm f ? f.type_ : -1; }
		int State() { return Ap.frmStage_.state_; }

		string Dump(Runner r)
		{
			return "top " + Top() + " state " + (Ap.frmStage_ == null ? -1 : State()) + "\n" + r.ScreenText() + "\n" + string.Join(" ", surface.GameView.GetInstance().GetTouchComponents().Select(t => "0x" + t.value.ToString("X") + "@" + t.x + "," + t.y));
		}

		static bool Wait(Runner r, System.Func<bool> ok, int frames = 600)
		{
			for (int i = 0; i < frames; i++) { if (ok()) return true; r.Step(); }
			return false;
		}

		void EnsureHome()
		{
			game.Human own = Ap.GetOwn();
			if (own.home_ != null) return;
			game.Map m = Ap.scene_.GetTownMap();
			for (int y = m.lotBottom_; y >= m.lotTop_; y--)
				for (int x = m.lotRight_; x >= m.lotLeft_; x--)
				{
					if (!Ap.IsBuildPossible(m, 10, x, y, 0)) continue;
					m.Build(10, x, y, false, 0);
					game.Building b = m.mapchips_[y][x].GetBuilding();
					own.home_ = b;
					b.SetResident(own);
					return;
				}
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

		// Town → stage list → `group` → first stage → sortie, through the start news.
		Runner Sortie(string group, int episode = 0)
		{
			var r = fx_.Town();
			GiveUp(r);
			Ap.SetStamina(Ap.GetStaminaMax());
			EnsureHome();
			foreach (var h in Ap.editResidents_[0].ToArray()) h.hp_ = h.GetBattleHp(true);
			fx_.TapValue(STAGE_BUTTON);
			fx_.TapText(group);
			Assert.True(fx_.WaitButton(SORTIE), Dump(r));
			fx_.TapValue(0x20000 | episode);
			fx_.TapValue(SORTIE);
			Assert.True(Wait(r, () => TopType() == 36), Dump(r));
			for (int i = 0; i < 30 && Top() is form.SubForm; i++) { r.Key("select"); r.Step(10); }
			Assert.NotNull(Ap.currentStage_);
			return r;
		}

		void TapEnemy(Runner r)
		{
			var all = surface.GameView.GetInstance().GetTouchComponents();
			var hs = Ap.humans_;
			var c = all.Where(t => t.id == 42 && (t.value & 0xFFFF) < hs.Size() && hs.ElementAt(t.value & 0xFFFF).type_ == 2
					&& !all.Any(o => o.id != 42 && o.id != 17 && o.width < 480 && o.x <= t.x + t.width / 2 && t.x + t.width / 2 < o.x + o.width && o.y <= t.y + t.height / 2 && t.y + t.height / 2 < o.y + o.height))
				.OrderBy(t => hs.ElementAt(t.value & 0xFFFF).IsBoss() ? 0 : 1).FirstOrDefault();
			if (c == null) { r.Step(); return; }
			r.Tap(c.x + c.width / 2, c.y + c.height / 2);
			r.Step(5);
		}

		// Plays as a player would (enemies in the town, the attack button, popups) until `done`.
		void Play(Runner r, System.Func<bool> done, int steps = 4000)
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

		// Into the battle of the first Downtown stage, at its main state.
		Runner Battle()
		{
			var r = Sortie("Downtown");
			Play(r, () => Top() is form.StageForm);
			Assert.True(Wait(r, () => State() == form.StageForm.STATE_MAIN), Dump(r));
			return r;
		}

		void GiveUp(Runner r)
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
			Assert.True(Wait(r, () => State() == form.StageForm.STATE_MAIN), Dump(r));
			Assert.All(Ap.stageMap_.GetAliveResidentList().ToArray(), sh => Assert.True(sh.IsHenshin()));
		}

		// Puts a base part in a battle slot for the test (as the base screen does) and taps it.
		void UseKichi(Runner r, int slot, int id)
		{
			Ap.kichiEquips_[slot] = Ap.kichiEquipData_[id];
			Assert.True(Wait(r, () => State() == form.StageForm.STATE_MAIN && r.TapValue(KICHI | id), 300), Dump(r));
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
				Assert.True(Wait(r, () => State() == form.StageForm.STATE_HENSHIN, 30), Dump(r));
				Assert.Equal(meat - Ap.kichiEquipData_[HENSHIN].cost_, Ap.GetResearchPoint());
				Assert.True(Wait(r, () => State() != form.StageForm.STATE_HENSHIN), Dump(r));
				Assert.All(Ap.battleResidents_.ToArray(), sh => Assert.True(sh.IsHenshin()));
			}
			finally
			{
				if (r != null) GiveUp(r);
				Ap.kichiEquips_[1] = slot;
				restore();
			}
		}

		[Fact]
		public void Gattai_FullGaugeTeamAttack_SpendsTheGauge()
		{
			var slot1 = Ap.kichiEquips_[1]; var slot3 = Ap.kichiEquips_[3];
			var restore = Team(1);
			Runner r = null;
			try
			{
				r = Battle();
				HenshinAll(r);
				Ap.kichiEquips_[3] = Ap.kichiEquipData_[GATTAI];
				Ap.GetGattaiWazaData().gattaiWazaPoint_ = data.KichiEquipData.GATTAI_WAZA_MAX;
				int hp = EnemyHp();
				UseKichi(r, 3, GATTAI);
				Assert.True(Wait(r, () => State() == form.StageForm.STATE_GATTAI_WAZA, 30), Dump(r));
				Assert.Equal(0, Ap.GetGattaiWazaData().gattaiWazaPoint_);
				Assert.True(Wait(r, () => State() == form.StageForm.STATE_GATTAI_FINISH, 1200), Dump(r));
				Assert.True(Wait(r, () => !(Top() is form.StageForm) || State() != form.StageForm.STATE_GATTAI_FINISH), Dump(r));
				Assert.True(EnemyHp() < hp, hp + " -> " + EnemyHp());
			}
			finally { if (r != null) GiveUp(r); Ap.kichiEquips_[1] = slot1; Ap.kichiEquips_[3] = slot3; restore(); }
		}

		[Fact]
		public void ComboRoulette_SpinsThenAttacksAndReturns()
		{
			var slot1 = Ap.kichiEquips_[1]; var slot3 = Ap.kichiEquips_[3];
			var restore = Team(1);
			Runner r = null;
			try
			{
				r = Battle();
				HenshinAll(r);
				Ap.kichiEquips_[3] = Ap.kichiEquipData_[ROULETTE];
				Ap.GetGattaiWazaData().gattaiWazaPoint_ = data.KichiEquipData.GATTAI_WAZA_MAX;
				UseKichi(r, 3, ROULETTE);
				Assert.True(Wait(r, () => State() == form.StageForm.STATE_COMBO_ROULETTE, 30), Dump(r));
				Assert.Equal(0, Ap.GetGattaiWazaData().gattaiWazaPoint_);
				Assert.True(Wait(r, () => State() == form.StageForm.STATE_COMBO, 600), Dump(r));
				Assert.True(Wait(r, () => !(Top() is form.StageForm) || State() != form.StageForm.STATE_COMBO), Dump(r));
			}
			finally { if (r != null) GiveUp(r); Ap.kichiEquips_[1] = slot1; Ap.kichiEquips_[3] = slot3; restore(); }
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
				Play(r, () => { if (Top() is form.StageForm) { seen.Add(State()); giant |= State() == form.StageForm.STATE_KYODAIKA_EFFECT; giantDeath |= State() == form.StageForm.STATE_KYODAI_BOSS_DEATH; } return giantDeath || Ap.currentStage_ == null; }, 20000);
				Assert.True(giant, string.Join(",", seen) + " " + Dump(r));
				Assert.True(Ap.stageMap_.kyodaika_);
				Play(r, () => Ap.currentStage_ == null && Top() is form.GameForm, 8000);
				Assert.Equal(clears + 1, stage.clear_);
			}
			finally { if (r != null) GiveUp(r); restore(); }
		}
	}
}
