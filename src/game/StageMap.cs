/*
 * Runs one stage battle. LoadMap fills the enemy side and registers it in the shared AppData
 * battle lists, either with five random enemies or with the invaders already attached to the
 * selected character. Update is then called once per frame: it counts down timers, advances the
 * gauge-point, building-collapse and history effects, fires cannon damage and runs queued group
 * attacks. Most queries read AppData.battleHumans_ and battleResidents_ rather than a list of
 * their own, and tell the sides apart by type_ 0 and 1, visibility, hp and flag bits. Score is
 * copied from the stage in LoadMap and written back in Dispose, and Serialize/Deserialize keep one
 * fixed field order.
 */
namespace game {
	using System;
	using main;
	using data;
	using kairo.unity.graph;
	using kairo.unity.ui;
	using kairo.unity.util;
	using surface;

	/// <summary>
	/// Each instance relies on the static apdat_ and on the static position fields, and Setup
	/// rewrites both on every construction, so all instances share whatever the last Setup
	/// computed.
	/// </summary>
	public class StageMap
	{
		/// <summary>
		/// Initial values assume a 360-wide view; Setup replaces them with view-width-adjusted
		/// values before any position is computed.
		/// </summary>
		public static int RESIDENT_POS_RIGHT = 144 * 2;
		
		public static int RESIDENT_POS_LEFT = RESIDENT_POS_RIGHT - 64 * 2;
		
		public static int ENEMY_POS_LEFT = 18;
		
		public static int ENEMY_POS_RIGHT = ENEMY_POS_LEFT + 64 * 2;
		
		public const int STAGE_HEIGHT = 180;
		
		public const int CHARA_WALK_TOP = 105;
		
		public const int CHARA_WALK_BOTTOM = 156;
		
		/// <summary>
		/// Eleven entries; the SCORE_ constants below run from 0 to 10 with no constant for 5.
		/// </summary>
		public static readonly int[] SCORE_POINT = new int[]
						{
								10,
								20,
								5,
								50,
								2,
								1000,
								100,
								200,
								50,
								300,
								25
						}
		;
		
		/// <summary>
		/// Static and assigned in Setup, so every method that touches the AppData singleton depends
		/// on Setup having run at least once.
		/// </summary>
		private static main.AppData apdat_;
		
		/// <summary>
		/// Set by LoadMap when any invader has flag bit 8192; while true, ToGattaiWaza and
		/// FinishGattaiWaza leave resident positions untouched.
		/// </summary>
		public bool kyodaika_;
		/// <summary>
        ///選択しているキャラ
        /// </summary>
		public Human target_;
        /// <summary>
        ///攻撃対象となっているキャラ
        /// </summary>
		public StageHuman attackEnemy_;
		
		/// <summary>
		/// Countdown set to 10 each time a flying gauge point lands in Update, and decremented once
		/// per frame down to 0.
		/// </summary>
		public int effGaugeFrame_;
		
		/// <summary>
		/// Each entry is laid out by the GPOINT_ indices below: frame, wait, start x, start y,
		/// element and a direction counter, six ints in all, as built by AddEffectGattaiwazaPoint.
		/// </summary>
		public java.util.Vector<int[]> effGattaiwazaPoint_;
		
		public const int GPOINT_FRAME = 0;
		
		public const int GPOINT_WAIT = 1;
		
		public const int GPOINT_SX = 2;
		
		public const int GPOINT_SY = 3;
		
		public const int GPOINT_ELEMENT = 4;
		
		public const int GPOINT_DIRINDEX = 5;
		
		public const int GPOINT_END = 6;
		
		/// <summary>
		/// Shared by all instances and incremented per added gauge point; its parity decides which
		/// side the point's curve bows toward in DrawEffectGattaiwazaPoint.
		/// </summary>
		private static int _eff_gattaiwaza_point_count;
		
		public const int SCORE_DAMAGE_AFFINITY_NONE = 0;
		
		public const int SCORE_DAMAGE_AFFINITY_GOOD = 1;
		
		public const int SCORE_DAMAGE_AFFINITY_BAD = 2;
		
		public const int SCORE_SKILL = 3;
		
		public const int SCORE_HENSHIN = 4;
		
		public const int SCORE_TODOME_AFFINITY_NONE = 6;
		
		public const int SCORE_TODOME_AFFINITY_GOOD = 7;
		
		public const int SCORE_TODOME_AFFINITY_BAD = 8;
		
		public const int SCORE_TODOME_SKILL = 9;
		
		public const int SCORE_CRITICAL = 10;
		
		
		/// <summary>
		/// Holds the score before the most recent AddScore call, so the previous and new values can
		/// both be read while addScore_ is shown.
		/// </summary>
		public long oldScore_;
		
		public long score_;
		
		/// <summary>
		/// Amount of the last AddScore call; addScoreFrame_ counts the 20 frames it stays current.
		/// </summary>
		public int addScore_;
		
		public int addScoreFrame_;
		
		/// <summary>
		/// While non-null, Update advances taihouFrame_, hits every alive enemy at frame 60 and
		/// clears this at frame 100.
		/// </summary>
		public Building taihou_;
		
		public int taihouFrame_;
		
		public StageHuman lastTargetResident_;
		
		public int lockSubSecond_;
		
		public bool pressKougekiButton_;
		
		/// <summary>
		/// Entries follow the DESTRUCT_BUILDING_ indices: building xi, building yi, human id and a
		/// frame counter that Update removes at 100.
		/// </summary>
		public java.util.Vector<int[]> effectDestructBuilding_;
		
		public const int DESTRUCT_BUILDING_XI = 0;
		
		public const int DESTRUCT_BUILDING_YI = 1;
		
		public const int DESTRUCT_BUILDING_HUMAN = 2;
		
		public const int DESTRUCT_BUILDING_FRAME = 3;
		
		public const int DESTRUCT_BUILDING_END = 4;
		
		public const int NIGERU_FRAME = 200;
		
		/// <summary>
		/// Queued group attacks, each {wait, attacker index, defender index}; both indices refer to
		/// AppData.battleHumans_, not to stageEnemies_.
		/// </summary>
		public java.util.Vector<int[]> zentaiKougeki_;
		
		private const int ZENTAI_KOUGEKI_WAIT = 0;
		
		private const int ZENTAI_KOUGEKI_FROM = 1;
		
		private const int ZENTAI_KOUGEKI_TO = 2;
		
		public int comboNum_;
		
		public int comboFrame_;
		
		public const int COMBO_FRAME = 40;
		
		/// <summary>
		/// Message history shown on the stage; see StageHistory for the frame values that drive
		/// fade and removal.
		/// </summary>
		public java.util.Vector<StageMap.StageHistory> history_;
		
		public java.util.Vector<StageHuman> stageEnemies_ = new java.util.Vector<StageHuman>();
		
		public int bgSebId_ = -1;
		
		/// <summary>
		/// Positive values count down in Update while enemies remain and the stage form is in state
		/// 0; reaching 0 switches the form to its escape state. The value -1 keeps the countdown
		/// off.
		/// </summary>
		public int escapingFrame_ = -1;
		
		/// <summary>
		/// While not -1, Update increments backFrame_ every frame; SetBackSeb resets backFrame_ to
		/// 0 and stores the skill's end frame in backFrameEnd_.
		/// </summary>
		public int backSeb_ = -1;
		
		public int backFrame_ = -1;
		
		public int backFrameEnd_ = -1;
		
		public int frontSeb_ = -1;
		
		public int comboLastAttackElement_ = -1;
		
		public StageMap()
		{
			Setup();
		}
		
		public StageMap(Human target)
		{
			Setup();
			this.target_ = target;
		}
		
		/// <summary>
		/// Creates fresh empty vectors for history and the three effect queues, so calling it again
		/// discards any queued effects and messages.
		/// </summary>
		public void Setup()
		{
			apdat_ = AppData.GetInstance();
			history_ = new java.util.Vector<StageMap.StageHistory>();
            effGattaiwazaPoint_ = new java.util.Vector<int[]>();
            effectDestructBuilding_ = new java.util.Vector<int[]>();
            zentaiKougeki_ = new java.util.Vector<int[]>();
            //screen width difference for a widescreen device
            RESIDENT_POS_RIGHT = 144 * 2 + ((form.StageForm.VIEW_W - 360) / 2);
            RESIDENT_POS_LEFT = RESIDENT_POS_RIGHT - 64 * 2;
            int m = 18 + ((form.StageForm.VIEW_W - 360) / 2);
            ENEMY_POS_RIGHT = m + 64 * 2;
		}
		
		/// <summary>
		/// Reads apdat_.currentStage_, so the stage must be chosen before this runs. Stage type 1
		/// builds five new random enemies; any other type reuses target_'s invaders and returns
		/// early if target_ is null.
		/// </summary>
		public void LoadMap()
		{
			data.StageData stage = apdat_.currentStage_;
            // The running score starts from the stage's stored score; Dispose writes it back.
            score_ = stage.score_;
            if (stage.type_ == 1)
            {
                bgSebId_ = stage.stageBGSeb_;
                data.EquipData[][] lEnemyList = stage.GetEnemyList();
                // A new empty vector here means MakeRandomEnemy sees sizes 0 to 4 during this
                // loop, so its size/10 level bonus is 0 for all five.
                stageEnemies_ = new java.util.Vector<StageHuman>();
                for (int i = 0; i < 5; i++)
                {
                    // Slot i of five gives a diagonal formation; see GetEnemyPos for the traced
                    // coordinates.
                    float[] pos = GetEnemyPos(i, 5);
                    float x = pos[0];
                    float y = pos[1];
                    int index = main.AppData.Random(lEnemyList.Length);
                    StageHuman sh = MakeRandomEnemy(x, y, lEnemyList, false);
                    // Each random enemy is registered in three lists: all humans, this stage's
                    // enemies and the battle list that most queries scan.
                    apdat_.humans_.AddElement(sh.human_);
                    stageEnemies_.AddElement(sh);
                    apdat_.battleHumans_.AddElement(sh);
                }
            }
            else
            {
                if (this.target_ == null)
                {
                    return;
                }
                // The background comes from the chip's own model, falling back to the model under
                // the stack when the chip has no model or its model has no stage background (-1).
                data.ChipModel model = this.target_.GetMapChip().GetModel();
                if (model == null)
                {
                    model = this.target_.GetMapChip().GetUnderStackTopModel();
                }
                else if (model.stageBgSeb_ == -1)
                {
                    // no background of its own, use the model under the stack.
                    model = this.target_.GetMapChip().GetUnderStackTopModel();
                }
                bgSebId_ = model.stageBgSeb_;
                // A destructed building on the chip overrides the chosen background with 5.
                if (this.target_.GetMapChip().GetBuilding() != null)
                {
                    if (this.target_.GetMapChip().GetBuilding().be_destruct_)
                    {
                        // destructed
                        bgSebId_ = 5;
                    }
                }
                // invader list
                this.stageEnemies_ = this.target_.stageEnemies_;
                for (int j = 0; j < this.stageEnemies_.Size(); j++)
                {
                    StageHuman enemy = this.stageEnemies_.ElementAt(j);
                    // Dead invaders are still put into battleHumans_, but only living ones are
                    // restarted and given random gauges.
                    apdat_.battleHumans_.AddElement(enemy);
                    if (enemy.GetHp() > 0)
                    {
                        enemy.ChangeState(2);
                        // If GetPowerGaugeSubValue is 10 or less the gauge is exactly 10;
                        // otherwise it is 10 plus ClampMin(Random(sub) - 10, 0), so a sub value of
                        // 30 adds the random draw minus 10, floored by ClampMin at 0.
                        enemy.powerGauge_ = 10 + ((enemy.GetPowerGaugeSubValue() - 10 > 0) ? AppData.ClampMin(AppData.Random(enemy.GetPowerGaugeSubValue()) - 10, 0) : 0);
                        //mp gauge random.
                        enemy.SetMp(AppData.Random(enemy.GetMpMax()));
                    }
                    if (BitUtil.Check(enemy.flag_, 8192))
                    {
                        this.kyodaika_ = true;
                    }
                    enemy.InitSkill();
                }
            }
		}
		
		/// <summary>
		/// Builds one enemy but adds it to no list; the caller registers it. enemy_list only
		/// supplies the range for the random index, while the equips and level come from
		/// currentStage_ by that index, from the boss table when boss is true.
		/// </summary>
		public StageHuman MakeRandomEnemy(float x, float y, data.EquipData[][] enemy_list, bool boss)
		{
			int enemyIndex = main.AppData.Random(enemy_list.Length);
            data.EquipData[] stageEnemyEquipList = null;
            if (!boss)
            {
                stageEnemyEquipList = apdat_.currentStage_.GetEnemyEquips(enemyIndex);
            }
            else
            {
                stageEnemyEquipList = apdat_.currentStage_.GetBossEquips(enemyIndex);
            }
            Human human = new Human(2, 11);
            int enemyLevel = 1;
            StageHuman enemy = new StageHuman(1, human);
            enemy.enemyIndex_ = enemyIndex;
            enemyLevel = apdat_.currentStage_.GetEnemyLevel(enemyIndex);
            for (int i = 0; i < stageEnemyEquipList.Length; i++)
            {
                if (stageEnemyEquipList[i] != null)
                {
                    human.equip_[i] = new Equip(stageEnemyEquipList[i]);
                    // The equip level grows by one for every ten enemies already on the stage:
                    // with 23 enemies present and stage level 4, each equip gets level 6. Null
                    // equip slots are left empty.
                    human.equip_[i].level_ = enemyLevel + this.stageEnemies_.Size() / 10;
                }
            }
            enemy.x_ = x;
            enemy.y_ = y;
            if (enemy.GetCharacter().type_ == 1)
            {
                // Characters whose type_ is 1 are drawn 12 pixels lower than the given position.
                enemy.y_ += 12f;
            }
            enemy.dir_ = 1;
            enemy.InitBattle();
            // hp is filled to GetHpMax only after the equips are set and InitBattle has run.
            human.hp_ = enemy.GetHpMax();
            // Unlike LoadMap's invader path, no base of 10 is added here, so the gauge is just
            // ClampMin(Random(sub) - 10, 0).
            enemy.powerGauge_ = main.AppData.ClampMin(main.AppData.Random(enemy.GetPowerGaugeSubValue()) - 10, 0);
            enemy.SetMp(main.AppData.Random(enemy.GetMpMax()));
            if (enemy.human_.GetBodyEquipData() != null)
            {
                // A body equip sets bit 4096 on the StageHuman's own flag_, which is separate from
                // the human_.flag_ that GetBoss tests.
                enemy.flag_ = BitUtil.On(enemy.flag_, 4096);
            }
            human.ChangeState(1);
            return enemy;
        }
		
		/// <summary>
		/// Field order here must match Deserialize exactly: enemy ids, background, target and
		/// attack-enemy ids (-1 for none), timers, gauge points, static point counter, back/front
		/// effects and score fields.
		/// </summary>
		public void Serialize(java.io.OutputStream os)
		{
			StreamUtil.WriteShort(os, (short)this.stageEnemies_.Size());
			
			for (int i = 0; i < stageEnemies_.Size(); ++i)
			{
				StageHuman enemy = stageEnemies_.ElementAt(i);
				StreamUtil.WriteInt(os, enemy.id_);
			}
			StreamUtil.WriteInt(os, this.bgSebId_);
			StreamUtil.WriteInt(os, this.target_ != null ? this.target_.id_ : -1);
			StreamUtil.WriteInt(os, this.attackEnemy_ != null ? this.attackEnemy_.id_ : -1);
			StreamUtil.WriteInt(os, this.escapingFrame_);
			StreamUtil.WriteInt(os, effGaugeFrame_);
			// At most 255 gauge points are saved; with 300 pending, the last 45 are lost. The
			// count is written as a signed byte, so 200 goes out as -56, and Deserialize masks it
			// with 0xFF to get 200 back.
			int pointNum = Math.Min(effGattaiwazaPoint_.Size(), 255);
			StreamUtil.WriteByte(os, (sbyte) pointNum);
            for (int m = 0; m < pointNum; m++)
            {
                // gattaiwaza gauge
                int[] array = (int[])effGattaiwazaPoint_.ElementAt(m);
                StreamUtil.WriteByte(os, (sbyte)array.Length);
                for (int n = 0; n < array.Length; n++)
                {
                    // Each value is cut to a short. The direction counter can exceed that range:
                    // 70000 comes back as 4464, which keeps the parity that
                    // DrawEffectGattaiwazaPoint uses.
                    StreamUtil.WriteShort(os, (short)array[n]);
                }
            }
			StreamUtil.WriteInt(os, _eff_gattaiwaza_point_count);
			StreamUtil.WriteInt(os, this.backSeb_);
			StreamUtil.WriteInt(os, this.backFrame_);
			StreamUtil.WriteInt(os, this.backFrameEnd_);
			StreamUtil.WriteInt(os, this.frontSeb_);
			StreamUtil.WriteLong(os, this.oldScore_);
			StreamUtil.WriteLong(os, this.score_);
			StreamUtil.WriteInt(os, this.addScore_);
			StreamUtil.WriteInt(os, this.addScoreFrame_);
		}

		/// <summary>
		/// Characters are resolved by id against AppData, so battleHumans_ and the human list must
		/// be restored before this runs; ids that match nothing are dropped without error. Gauge
		/// points are appended to the existing vector, which therefore must already exist, as it
		/// does after construction.
		/// </summary>
		public void Deserialize(java.io.InputStream stream) {
			stageEnemies_ = new java.util.Vector<StageHuman>();
            int count = StreamUtil.ReadShort(stream);
            for (int m = 0; m < count; m++)
            {
                int enemyId = StreamUtil.ReadInt(stream);
                StageHuman found = null;
                for (int i = 0; i < apdat_.battleHumans_.Size(); i++)
                {
                    StageHuman candidate = apdat_.battleHumans_.ElementAt(i);
                    if (enemyId == candidate.id_)
                    {
                        found = candidate;
                        break;
                    }
                }
                if (found != null)
                {
                    stageEnemies_.AddElement(found);
                }
            }
            bgSebId_ = StreamUtil.ReadInt(stream);
            int id = StreamUtil.ReadInt(stream);
            if (id != -1)
            {
                // target_ and attackEnemy_ keep their previous values when the stored id is -1.
                target_ = apdat_.GetHuman(id);
            }
            id = StreamUtil.ReadInt(stream);
            if (id != -1)
            {
                // The attack target is looked up only among the stage enemies just restored, so a
                // saved id that is no longer a stage enemy leaves attackEnemy_ unchanged.
                for (int j = 0; j < stageEnemies_.Size(); j++)
                {
                    StageHuman enemy = stageEnemies_.ElementAt(j);
                    if (enemy.id_ == id)
                    {
                        attackEnemy_ = enemy;
                        break;
                    }
                }
            }
            escapingFrame_ = StreamUtil.ReadInt(stream);
            effGaugeFrame_ = StreamUtil.ReadInt(stream);
            count = StreamUtil.ReadByte(stream) & 0xFF;
            for (int n = 0; n < count; n++)
            {
                int length = StreamUtil.ReadByte(stream);
                int[] array = new int[length];
                for (int k = 0; k < length; k++)
                {
                    array[k] = StreamUtil.ReadShort(stream);
                }
                effGattaiwazaPoint_.AddElement(array);
            }
            _eff_gattaiwaza_point_count = StreamUtil.ReadInt(stream);
            backSeb_ = StreamUtil.ReadInt(stream);
            backFrame_ = StreamUtil.ReadInt(stream);
            backFrameEnd_ = StreamUtil.ReadInt(stream);
            frontSeb_ = StreamUtil.ReadInt(stream);
            oldScore_ = StreamUtil.ReadLong(stream);
            score_ = StreamUtil.ReadLong(stream);
            addScore_ = StreamUtil.ReadInt(stream);
            addScoreFrame_ = StreamUtil.ReadInt(stream);
		}

		/// <summary>
		/// Setup replaces the effect and history vectors with empty ones, so when this runs after
		/// Deserialize the restored gauge points are cleared; the scalar fields read by Deserialize
		/// are kept, and the static positions are recomputed.
		/// </summary>
		public void DeserializeFinal() {
			Setup();
		}
		
		public void StartEnemies()
		{
			for (int i = 0; i < this.stageEnemies_.Size(); i++)
			{
				StageHuman stageHuman = (StageHuman)this.stageEnemies_.ElementAt(i);
				this.StartEnemy(stageHuman);
			}
		}

		
		/// <summary>
		/// Returns the enemy to state 2 with an empty script and bit 512 cleared.
		/// </summary>
		public void StartEnemy(StageHuman enemy)
		{
			enemy.ClearScript();
			enemy.ChangeState(2);
			enemy.flag_ = BitUtil.Off(enemy.flag_, 512);
		}
		
		/// <summary>
		/// Per-frame step. The order matters for the group attacks at the end: they check
		/// GetSkillHuman, IsClearMap and IsStageLose after this frame's cannon damage has been
		/// applied.
		/// </summary>
		public void Update()
		{
			if (this.addScoreFrame_ > 0)
			{
				this.addScoreFrame_--;
			}
			if (this.GetAliveEnemyList().Size() > 0)
			{
				// stage form state
				if (apdat_.frmStage_.state_ == 0)
				{
					// The escape countdown only runs while at least one visible enemy is alive and
					// the stage form is in state 0, so it pauses during other form states.
					if (this.escapingFrame_ > 0)
					{
						this.escapingFrame_--;
						if (this.escapingFrame_ == 0)
						{
							// stage form state escape = true
							apdat_.frmStage_.ChangeState(2);
							apdat_.frmStage_.escape_ = true;
						}
					}
				}
			}
			// Both sound flags are reset before the treasures update, so each frame starts with
			// neither sound requested.
			Treasure.play_se_takarabako_ = false;
			Treasure.play_se_coin_ = false;
			// Iterating from the end keeps the indices of unvisited entries valid if an update
			// removes its own entry.
			for (int i = apdat_.treasures_.Size() - 1; i >= 0; i--)
			{
				Treasure treasure = (Treasure)apdat_.treasures_.ElementAt(i);
				treasure.Update();
			}
			if (this.effGaugeFrame_ > 0)
			{
				this.effGaugeFrame_--;
			}
			if (this.backSeb_ != -1)
			{
				this.backFrame_++;
			}
			for (int j = this.effGattaiwazaPoint_.Size() - 1; j >= 0; j--)
			{
				int[] array = (int[])this.effGattaiwazaPoint_.ElementAt(j);
				// The wait counts down first; only then does the flight frame advance. A point
				// with wait 5 is removed on the 25th update: 5 frames of waiting and 20 of flight.
				if (array[1] > 0)
				{
					array[1]--;
				}
				else
				{
					// frame
					array[0]++;
					if (array[0] >= 20)
					{
						this.effGattaiwazaPoint_.RemoveElementAt(j);
						data.KichiEquipData gattaiWazaData = apdat_.GetGattaiWazaData();
						gattaiWazaData.AddGattaiPoint(1);
						// The event fires only when the gauge equals 300 exactly after this
						// addition, and only if event 32 has not already run.
						if (gattaiWazaData.gattaiWazaPoint_ == 300)
						{
							if (!apdat_.CheckAlreadyEvent(32))
							{
								apdat_.ExecEvent(32, null, null);
							}
						}
						this.effGaugeFrame_ = 10;
					}
				}
			}
			//stage message history
			for (int k = this.history_.Size() - 1; k >= 0; k--)
			{
				StageMap.StageHistory stageHistory = (StageMap.StageHistory)this.history_.ElementAt(k);
				// History entries age only while the stage form's touchCnt_ is non-zero; otherwise
				// they stay frozen at their current frame.
				if (apdat_.frmStage_.touchCnt_ != 0)
				{
					stageHistory.frame_++;
					if (stageHistory.frame_ >= 104)
					{
						this.history_.RemoveElementAt(k);
					}
				}
			}
			if (this.taihou_ != null)
			{
				this.taihouFrame_++;
				// Damage lands once, at frame 60. It is the building's param 6 plus Random2 of 20
				// percent of it, so with param 50 the extra comes from Random2(10). The first
				// alive resident is credited as the attacker.
				if (this.taihouFrame_ == 60)
				{
					java.util.Vector<StageHuman> aliveEnemyList = this.GetAliveEnemyList();
					for (int l = 0; l < aliveEnemyList.Size(); l++)
					{
						StageHuman stageHuman = (StageHuman)aliveEnemyList.ElementAt(l);
						apdat_.AddEffectGameAnimation(stageHuman.effects_, 96, (int)stageHuman.x_, (int)stageHuman.y_, 0);
						int damage = this.taihou_.GetParam(6);
						damage += AppData.Random2(damage * 20 / 100);
						stageHuman.Damage(this.GetAliveResidentList().FirstElement(), damage, true, true, false, true, null, false, true);
					}
				}
				// The cannon state stays alive until frame 100, 40 frames after the hit, then
				// resets so a new cannon can start at frame 0.
				if (this.taihouFrame_ >= 100)
				{
					this.taihou_ = null;
					this.taihouFrame_ = 0;
				}
			}
			//building collapses
			for (int m = this.effectDestructBuilding_.Size() - 1; m >= 0; m--)
			{
				int[] destruct = (int[])this.effectDestructBuilding_.ElementAt(m);
				destruct[3]++;
				if (destruct[3] >= 100)
				{
					this.effectDestructBuilding_.RemoveElementAt(m);
				}
			}
			// Queued group attacks are frozen while any skill is playing and stop once the map is
			// cleared or lost.
			if (this.GetSkillHuman() == null && !this.IsClearMap() && !this.IsStageLose())
			{
				for (int n = this.zentaiKougeki_.Size() - 1; n >= 0; n--)
				{
					int[] attack = (int[])this.zentaiKougeki_.ElementAt(n);
					attack[0]--;
					// The wait keeps decreasing past 0. An entry whose defender is already dead is
					// not removed and is checked again on each later frame.
					if (attack[0] <= 0)
					{
						// battle human
						StageHuman attacker = (StageHuman)apdat_.battleHumans_.ElementAt(attack[1]);
						// battle human
						StageHuman defender = (StageHuman)apdat_.battleHumans_.ElementAt(attack[2]);
						if (!defender.IsDeath())
						{
							attacker.Attack(defender, false, false);
							// Guards RemoveElementAt in case the queue was emptied while Attack
							// ran.
							if (this.zentaiKougeki_.Size() <= 0)
							{
								break;
							}
							this.zentaiKougeki_.RemoveElementAt(n);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Applies 9999 damage to every enemy that is not already dead, with no attacker.
		/// </summary>
		public void KillAllEnemy()
		{
			for (int i = 0; i < this.stageEnemies_.Size(); i++)
			{
				StageHuman stageHuman = (StageHuman)this.stageEnemies_.ElementAt(i);
				if (!stageHuman.IsDeath())
				{
					stageHuman.Damage(null, 9999, true);
				}
			}
		}
		
		public java.util.Vector<StageHuman> GetEnemies()
		{
			return this.stageEnemies_;
		}
		
		public int GetAvailableEnemyCount(int stageIndex)
		{
			return this.GetAliveEnemyList().Size();
		}
		
		/// <summary>
		/// Returns a new vector each call, holding only enemies that are visible and have hp above
		/// 0, in stageEnemies_ order.
		/// </summary>
		public java.util.Vector<StageHuman> GetAliveEnemyList()
		{
			java.util.Vector<StageHuman> vector = new java.util.Vector<StageHuman>();
			for (int i = 0; i < this.stageEnemies_.Size(); i++)
			{
				StageHuman stageHuman = (StageHuman)this.stageEnemies_.ElementAt(i);
				if (stageHuman.Visible())
				{
					if (stageHuman.GetHp() > 0)
					{
						vector.AddElement(stageHuman);
					}
				}
			}
			return vector;
		}
		
		public int GetBGM()
		{
			int[] array = new int[]
						{
								1,
								2,
								3
						};
			return array[0];
		}
		
		/// <summary>
		/// True only when no stage enemy is visible and every visible resident (type_ 0 in
		/// battleHumans_) is back in state 2. With no enemies and no residents it is true.
		/// </summary>
		public bool IsStageFinish()
		{
			for (int i = 0; i < this.stageEnemies_.Size(); i++)
			{
				StageHuman stageHuman = (StageHuman)this.stageEnemies_.ElementAt(i);
				if (stageHuman.Visible())
				{
					return false;
				}
			}
			for (int j = 0; j < apdat_.battleHumans_.Size(); j++)
			{
				StageHuman resident = (StageHuman)apdat_.battleHumans_.ElementAt(j);
				if (resident.type_ == 0)
				{
					if (resident.Visible())
                    {
                        if (resident.state_ != 2)
                        {
                            return false;
                        }
                    }
                }
            }
			return true;
		}
		
		/// <summary>
		/// Uses hp only, so an invisible enemy with hp left still counts.
		/// </summary>
		public bool IsArriveEnemy()
		{
			for (int i = 0; i < this.stageEnemies_.Size(); i++)
			{
				StageHuman stageHuman = (StageHuman)this.stageEnemies_.ElementAt(i);
				if (stageHuman.GetHp() > 0)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Lost when no battle resident is visible; hp is not checked here, and an empty resident
		/// list also counts as lost.
		/// </summary>
		public bool IsStageLose()
		{
			for (int i = 0; i < apdat_.battleResidents_.Size(); i++)
			{
				StageHuman stageHuman = (StageHuman)apdat_.battleResidents_.ElementAt(i);
				if (stageHuman.Visible())
				{
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Tests visibility only: a visible enemy at 0 hp keeps this false.
		/// </summary>
		public bool IsStageAllDeathEnemy()
		{
			for (int i = 0; i < this.stageEnemies_.Size(); i++)
			{
				// battle human
				StageHuman stageHuman = (StageHuman)this.stageEnemies_.ElementAt(i);
				// evaluation of battle human
				if (stageHuman.Visible())
				{
					return false;
				}
			}
			return true;
		}
		
		public bool IsClearMap()
		{
			for (int i = 0; i < this.stageEnemies_.Size(); i++)
			{
				// battle human
				StageHuman stageHuman = (StageHuman)this.stageEnemies_.ElementAt(i);
				// evaluation of battle human
				if (stageHuman.Visible())
				{
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Pushes the running score back to the current stage so the next LoadMap starts from it.
		/// </summary>
		public void Dispose()
		{
			apdat_.currentStage_.score_ = this.score_;
		}
		/// <summary>
		/// Counts from battleResidents_ and skips entries with bit 32768, matching the filter of
		/// GetAliveResidentList, which scans battleHumans_ instead.
		/// </summary>
		public int GetAliveResidentsCount()
		{
			int count = 0;
			for (int i = 0; i < apdat_.battleResidents_.Size(); i++)
			{
				StageHuman stageHuman = (StageHuman)apdat_.battleResidents_.ElementAt(i);
				if (stageHuman.Visible())
				{
					if (stageHuman.GetHp() > 0)
					{
						if (!BitUtil.Check(stageHuman.flag_, 32768))
						{
							count++;
						}
					}
				}
			}
			return count;
		}
		
		public bool IsSkill()
		{
			return this.GetSkillHuman() != null;
		}
		
		/// <summary>
		/// A living human in state 14 or 15 counts as using a skill; UseSkill puts its caster into
		/// 15 until the caster's script returns it to state 2.
		/// </summary>
		public StageHuman GetSkillHuman()
		{
			for (int i = 0; i < apdat_.battleHumans_.Size(); i++)
			{
				StageHuman stageHuman = (StageHuman)apdat_.battleHumans_.ElementAt(i);
				if (stageHuman.GetHp() > 0)
				{
					if (stageHuman.state_ == 14 || 
                        stageHuman.state_ == 15)
                    {
                        return stageHuman;
                    }
                }
            }
			return null;
		}
		
		public Treasure AddTreasure(int type, int value)
		{
			Treasure treasure = new Treasure(type, value);
			apdat_.treasures_.AddElement(treasure);
			return treasure;
		}
		
		public Treasure AddTreasure(int type, float x, float y, float tx, float ty, int value)
		{
			Treasure treasure = new Treasure(type, x, y, tx, ty, value);
			apdat_.treasures_.AddElement(treasure);
			return treasure;
		}
		
		/// <summary>
		/// Only treasures in state 5 are counted or summed by this and the following treasure
		/// queries; GetExp sums type 2 and GetCoinValue sums type 1.
		/// </summary>
		public int GetTreasureNum(int type)
		{
			int count = 0;
			for (int i = 0; i < apdat_.treasures_.Size(); i++)
			{
				Treasure treasure = (Treasure)apdat_.treasures_.ElementAt(i);
				if (treasure.type_ == type)
				{
					if (treasure.state_ == 5)
					{
						count++;
					}
                }
            }
			return count;
		}
		
		public java.util.Vector<Treasure> GetTreasureList(int type)
		{
			java.util.Vector<Treasure> vector = new java.util.Vector<Treasure>();
			for (int i = 0; i < apdat_.treasures_.Size(); i++)
			{
				Treasure treasure = (Treasure)apdat_.treasures_.ElementAt(i);
				if (treasure.type_ == type)
				{
					if (treasure.state_ == 5)
					{
						vector.AddElement(treasure);
					}
                }
            }
			return vector;
		}
		
		public int GetExp()
		{
			int exp = 0;
			for (int i = 0; i < apdat_.treasures_.Size(); i++)
			{
				Treasure treasure = (Treasure)apdat_.treasures_.ElementAt(i);
				if (treasure.type_ == 2)
				{
					if (treasure.state_ == 5)
					{
						exp += treasure.value_;
					}
                }
            }
			return exp;
		}
		
		public int GetCoinValue()
		{
			int coin = 0;
			for (int i = 0; i < apdat_.treasures_.Size(); i++)
			{
				Treasure treasure = (Treasure)apdat_.treasures_.ElementAt(i);
				if (treasure.type_ == 1)
				{
					if (treasure.state_ == 5)
					{
						coin += treasure.value_;
					}
                }
            }
			return coin;
		}
		
		/// <summary>
		/// Same coins as GetCoinValue, but each value is passed through Graph.Easing with the
		/// treasure's frame_ and a 10-frame span.
		/// </summary>
		public int GetCoinValueAnim()
		{
			int coin = 0;
			for (int i = 0; i < apdat_.treasures_.Size(); i++)
			{
				Treasure treasure = (Treasure)apdat_.treasures_.ElementAt(i);
				if (treasure.type_ == 1)
				{
					if (treasure.state_ == 5)
					{
						coin += kairo.unity.graph.Graph.Easing(0, treasure.value_, 10, treasure.frame_, 0);
					}
                }
            }
			return coin;
		}

		/// <summary>
		/// Residents sit in one row ending near the side bar: with sidebar_left 300 and num 3,
		/// index 0 gets x 232 and index 2 gets x 264, all at bottombar_top - 36.
		/// </summary>
		public float[] GetResidentPosKyodaika(int sidebar_left, int bottombar_top, int index, int num)
		{
			float[] array = new float[2];
			float baseX = (float)(sidebar_left - 20);
			float baseY = (float)(bottombar_top - 36);
			array[0] = baseX - (float)(num * 16) + (float)(index * 16);
			array[1] = baseY;
			return array;
		}
		
		/// <summary>
		/// Uses a 25-pixel step, or 20 on games 320 wide or less, and shifts y by the height beyond
		/// 218. With RESIDENT_POS_LEFT 160 and height 218, index 2 lands at (222, 128). num is not
		/// used in the result.
		/// </summary>
		public static float[] GetResidentPos(int index, int num)
		{
			float[] array = new float[2];
			int step = 25;
            if (GameView.GetInstance().GetGameWidth() <= 320)
            {
                step = 20;
            }
			array[0] = (float)(StageMap.RESIDENT_POS_LEFT + index * step + 12);
            array[1] = (float)(StageMap.CHARA_WALK_TOP + (surface.GameView.GetInstance().GetGameHeight() - 218) + index * 10 + 3);
			return array;
		}
		
		/// <summary>
		/// Spreads num slots evenly over the enemy width and walk band, with index 0 furthest right
		/// and highest. With ENEMY_POS 18..146, num 5 and height 218: index 4 is at (30.8, 150.9)
		/// and index 0 at (133.2, 110.1).
		/// </summary>
		public static float[] GetEnemyPos(int index, int num)
		{
			float[] array = new float[2];
			float width = StageMap.ENEMY_POS_RIGHT - StageMap.ENEMY_POS_LEFT;
			float stepX = width / (float)num;
			float startX = (float)StageMap.ENEMY_POS_LEFT + stepX / 2.0f;
			float height = (float)(StageMap.CHARA_WALK_BOTTOM - StageMap.CHARA_WALK_TOP);
			float stepY = height / (float)num;
            float startY = (float)StageMap.CHARA_WALK_BOTTOM - stepY / 2.0f + (surface.GameView.GetInstance().GetGameHeight() - 218);
			array[0] = startX + (float)(num - index - 1) * stepX;
			array[1] = startY - (float)(num - index - 1) * stepY;
			return array;
		}
		
		/// <summary>
		/// Caches the target and only re-picks it when it is missing, invisible or dead, so a
		/// living chosen target stays selected.
		/// </summary>
		public StageHuman GetAttackEnemy()
		{
			if (this.attackEnemy_ == null)
			{
				this.attackEnemy_ = this.GetNearEnemy();
			}
            else if (!this.attackEnemy_.Visible() || this.attackEnemy_.IsDeath())
            {
                this.attackEnemy_ = this.GetNearEnemy();
            }
			return this.attackEnemy_;
		}
		
		/// <summary>
		/// Picks by list order, not by position. First it looks for a living enemy whose skill
		/// effect value for flag 32 is above 0; failing that it takes the first living enemy in
		/// battleHumans_. Returns null when none is alive.
		/// </summary>
		public StageHuman GetNearEnemy()
		{
			for (int i = 0; i < apdat_.battleHumans_.Size(); i++)
			{
				StageHuman stageHuman = (StageHuman)apdat_.battleHumans_.ElementAt(i);
				if (stageHuman.type_ == 1)
				{
					if (stageHuman.GetHp() > 0)
					{
						if (!stageHuman.IsDeath())
                        {
                            if (stageHuman.GetSkillKoukaValue((long)32) > 0)
                            {
                                return stageHuman;
                            }
                        }
                    }
                }
            }
			StageHuman result = null;
			for (int j = 0; j < apdat_.battleHumans_.Size(); j++)
			{
				StageHuman enemy = (StageHuman)apdat_.battleHumans_.ElementAt(j);
				if (enemy.type_ == 1)
				{
					if (enemy.GetHp() > 0)
                    {
                        if (!enemy.IsDeath())
                        {
                            result = enemy;
                            break;
                        }
                    }
                }
            }
			return result;
		}
		
		public void SubSecond(long second)
		{
			if (apdat_.frmStage_.state_ != 0)
			{
				return;
			}
			bool allPiyoPiyo = false;
			java.util.Vector<StageHuman> aliveResidentList = this.GetAliveResidentList();
			if (aliveResidentList.Size() > 0)
			{
				allPiyoPiyo = true;
			}
			for (int i = 0; i < aliveResidentList.Size(); i++)
            {
                StageHuman stageHuman = (StageHuman)aliveResidentList.ElementAt(i);
                if (!stageHuman.IsPiyoPiyo())
                {
                    allPiyoPiyo = false;
                    break;
                }
            }
			if (this.escapingFrame_ <= 0)
			{
				if (allPiyoPiyo)
				{
                }
            }
		}
		
		/// <summary>
		/// True if any visible, living human of the given type_ is in state 4.
		/// </summary>
		public bool IsKnockback(int type)
		{
			bool result = false;
			for (int i = 0; i < apdat_.battleHumans_.Size(); i++)
			{
				StageHuman stageHuman = (StageHuman)apdat_.battleHumans_.ElementAt(i);
				if (stageHuman.type_ == type)
				{
					if (stageHuman.Visible())
					{
						if (stageHuman.GetHp() > 0)
						{
							if (stageHuman.state_ == 4)
							{
								result = true;
								break;
							}
						}
					}
                }
            }
			return result;
		}
		
		/// <summary>
		/// The offset table has five rows, one per alive-resident index. Without kyodaika_, x is
		/// based on slot 1 and y on slot 3: with left 160, step 25 and height 218 the base is (197,
		/// 138), so resident 1 goes to (229, 138) and resident 3 to (187, 133).
		/// </summary>
		public void ToGattaiWaza()
		{
			java.util.Vector<StageHuman> aliveResidentList = this.GetAliveResidentList();
			int[][] array = new int[5][];
			array[0] = new int[2];
			array[1] = new int[]{32,0};
			array[2] = new int[]{55,0-4};
			array[3] = new int[]{0-10,0-5};
			array[4] = new int[]{20,0-5};
			for (int i = 0; i < aliveResidentList.Size(); i++)
			{
				StageHuman stageHuman = (StageHuman)aliveResidentList.ElementAt(i);
				stageHuman.ClearScript();
				stageHuman.ClearDelayScript();
				if (!this.kyodaika_)
				{
					float[] residentPos = StageMap.GetResidentPos(1, 5);
					float[] residentPosBottom = StageMap.GetResidentPos(3, 5);
					stageHuman.x_ = residentPos[0] + (float)array[i][0];
					stageHuman.y_ = residentPosBottom[1] + (float)array[i][1];
					stageHuman.z_ = 0.0f;
				}
				stageHuman.ChangeState(17);
			}
			// Every battle human loses its scripts; enemies not taking damage are forced into
			// state 2 so they stand still during the move.
			for (int j = 0; j < apdat_.battleHumans_.Size(); j++)
            {
                StageHuman human = (StageHuman)apdat_.battleHumans_.ElementAt(j);

                human.ClearScript();
                human.ClearDelayScript();

                if (human.type_ == 1 && !human.IsDamageState())
                {
                    if (human.state_ != 2)
                    {
                        human.ChangeState(2);
                    }
                }
            }
		}
		
		/// <summary>
		/// The slot passed to GetResidentPos is the index in battleHumans_, not the resident's rank
		/// among residents, so placement depends on the order of the shared list.
		/// </summary>
		public void FinishGattaiWaza()
		{
			for (int i = 0; i < apdat_.battleHumans_.Size(); i++)
			{
				StageHuman stageHuman = (StageHuman)apdat_.battleHumans_.ElementAt(i);
				if (stageHuman.type_ == 0)
				{
					if (stageHuman.Visible())
					{
						if (stageHuman.GetHp() > 0)
						{
							if (!this.kyodaika_)
							{
								float[] residentPos = StageMap.GetResidentPos(i, apdat_.battleResidents_.Size());
								stageHuman.x_ = residentPos[0];
								stageHuman.y_ = residentPos[1];
							}
							stageHuman.ChangeState(2);
						}
                    }
                }
            }
		}
		
		/// <summary>
		/// Living, visible residents without bit 32768; GetAliveResidentRobotList is the same
		/// filter including bit-32768 entries.
		/// </summary>
		public java.util.Vector<StageHuman> GetAliveResidentList()
		{
			java.util.Vector<StageHuman> vector = new java.util.Vector<StageHuman>();
			for (int i = 0; i < apdat_.battleHumans_.Size(); i++)
			{
				StageHuman stageHuman = (StageHuman)apdat_.battleHumans_.ElementAt(i);
				if (stageHuman.type_ == 0)
				{
					if (!BitUtil.Check(stageHuman.flag_, 32768))
					{
						if (stageHuman.Visible())
						{
							if (stageHuman.GetHp() > 0)
							{
								vector.AddElement(stageHuman);
							}
                        }
                    }
                }
            }
			return vector;
		}
		
		public java.util.Vector<StageHuman> GetAliveResidentRobotList()
		{
			java.util.Vector<StageHuman> vector = new java.util.Vector<StageHuman>();
			for (int i = 0; i < apdat_.battleHumans_.Size(); i++)
			{
				StageHuman stageHuman = (StageHuman)apdat_.battleHumans_.ElementAt(i);
				if (stageHuman.type_ == 0)
				{
					if (stageHuman.Visible())
					{
						if (stageHuman.GetHp() > 0)
						{
							vector.AddElement(stageHuman);
						}
                    }
                }
            }
			return vector;
		}
		
		/// <summary>
		/// Scans all battle humans regardless of type_ and returns the first visible, living one
		/// with bit 32768, or null.
		/// </summary>
		public StageHuman GetAliveRobot()
		{
			for (int i = 0; i < apdat_.battleHumans_.Size(); i++)
			{
				StageHuman stageHuman = (StageHuman)apdat_.battleHumans_.ElementAt(i);
				if (BitUtil.Check(stageHuman.flag_, 32768))
				{
					if (stageHuman.Visible())
						{
							if (stageHuman.GetHp() > 0)
							{
								return stageHuman;
							}
                        }
                }
            }
			return null;
		}
		
		/// <summary>
		/// Adds to the stage-wide reward lists for every enemy without bit 65536 that has data in
		/// equip slot 0. bonusPoint is the residents' summed skill effect value for flag 131072 and
		/// is added to each equip reward.
		/// </summary>
		public void UpdateStageEnemyRewardCharaList()
		{
			int bonusPoint = 0;
			java.util.Vector<StageHuman> aliveResidentList = this.GetAliveResidentList();
			for (int i = 0; i < aliveResidentList.Size(); i++)
			{
				StageHuman stageHuman = (StageHuman)aliveResidentList.ElementAt(i);
				bonusPoint += stageHuman.GetSkillKoukaValue((long)131072);
			}
			for (int j = 0; j < apdat_.battleHumans_.Size(); j++)
			{
				StageHuman enemy = (StageHuman)apdat_.battleHumans_.ElementAt(j);
				if (enemy.type_ == 1)
				{
					if (!BitUtil.Check(enemy.flag_, 65536) && enemy.human_.equip_[0] != null)
					{
						data.EquipData equipData = enemy.human_.equip_[0].equipData_;
						if (equipData != null)
						{
							// Only on stage type 0, only for rare 1 and never for the boss; each
							// such enemy adds 50 to its equip id's entry, creating {id, 50} if
							// absent.
							if (apdat_.currentStage_.type_ == 0 && equipData.rare_ == 1 && enemy != this.GetBoss())
							{
								bool foundSennou = false;
								for (int k = 0; k < apdat_.reward_sennou_list_.Size(); k++)
								{
									int[] array = (int[])apdat_.reward_sennou_list_.ElementAt(k);
									if (array[0] == equipData.id_)
									{
										array[1] += 50;
										foundSennou = true;
										break;
									}
								}
								if (!foundSennou)
								{
									apdat_.reward_sennou_list_.AddElement(new int[]
						{
								equipData.id_,
								50
						});
								}
							}
							// Non-rare enemies with a non-zero enemy point add that point plus
							// bonusPoint: two enemies of the same equip with point 10 and bonus 5
							// leave the entry at 30.
							if (enemy.GetEnemyPoint() != 0)
							{
								if (equipData.rare_ != 1)
								{
									bool foundEquip = false;
									for (int l = 0; l < apdat_.reward_equip_list_.Size(); l++)
									{
										int[] entry = (int[])apdat_.reward_equip_list_.ElementAt(l);
										if (entry[0] == equipData.id_)
										{
											entry[1] += enemy.GetEnemyPoint() + bonusPoint;
											foundEquip = true;
											break;
										}
									}
									if (!foundEquip)
									{
										apdat_.reward_equip_list_.AddElement(new int[]
								{
										equipData.id_,
										enemy.GetEnemyPoint() + bonusPoint
								});
									}
								}
                            }
                        }
                    }
                }
            }
		}
		
		/// <summary>
		/// Returns false only for a null skill. With skill flag 2 the targets are on the caster's
		/// opposing side, otherwise on its own side; flag 1 widens the target from one human to the
		/// whole side, and a side of residents also includes the alive robot.
		/// </summary>
		public bool UseSkill(StageHuman sh, StageHuman target, data.SkillData skill)
		{
			if (skill == null)
			{
				return false;
			}
			if (skill != null && sh != null)
			{
				Log.Info(string.Concat(new object[]
				{
					"@@ useSkill ",
					sh.GetName(),
					" ",
					skill.name_,
					" ",
					skill.value_,
					" ",
					skill.GetKeizokuNum(),
					" ",
					skill.flag_
				}), null);
			}
			sh.ClearScript();
			java.util.Vector<StageHuman> vector = new java.util.Vector<StageHuman>();
			if (skill.Check(2))
			{
				if (sh.type_ == 0)
				{
					if (skill.Check(1))
					{
						vector = this.GetAliveEnemyList();
					}
                    else
                    {
						vector.AddElement(target);
					}
				}
                else if (skill.Check(1))
				{
					vector = this.GetAliveResidentList();
					StageHuman aliveRobot = this.GetAliveRobot();
					if (aliveRobot != null)
					{
						vector.AddElement(aliveRobot);
					}
				}
                else
                {
                    vector.AddElement(target);
                }
			}
            else if (sh.type_ == 0)
            {
                if (skill.Check(1))
                {
                    vector = this.GetAliveResidentList();
                    StageHuman aliveRobot = this.GetAliveRobot();
                    if (aliveRobot != null)
                    {
                        vector.AddElement(aliveRobot);
                    }
                }
                else
                {
                    vector.AddElement(sh);
                }
            }
            else if (skill.Check(1))
            {
                vector = this.GetAliveEnemyList();
            }
            else
            {
                vector.AddElement(sh);
            }
			// Targets are hit 10 frames apart. The first hit is at frame 20 plus the first frame
			// of the effect's last layer whose sprite value [1] is -5: a marker at frame 8 gives
			// 28.
			int interval = 10;
			int startFrame = 20;
			if (skill.effectSeb_ != -1)
			{
				int maxFrame = apdat_.resStageObj_.seb[skill.effectSeb_].GetMaxFrame();
				int layer = apdat_.resStageObj_.seb[skill.effectSeb_].GetLayersNum() - 1;
				for (int i = 0; i < maxFrame; i++)
				{
					int[] array = apdat_.resStageObj_.seb[skill.effectSeb_].GetSprite(i, layer);
					if (array[1] == -5)
					{
						startFrame += i;
						break;
					}
				}
			}
			int shIndex = apdat_.battleHumans_.IndexOf(sh);
			// Skill check 4 plays one animation on the caster first and delays every target by its
			// full length; targets then only wait and show no effect of their own.
			if (skill.Check(4))
			{
				apdat_.AddEffectStageObjAnimation(apdat_.frmStage_.effects_, skill.effectSeb_ + sh.dir_, (int)sh.x_, (int)sh.y_, 200, startFrame, 52);
				startFrame += apdat_.resStageObj_.seb[skill.effectSeb_].GetMaxFrame();
			}
			int endFrame = startFrame;
			for (int j = 0; j < vector.Size(); j++)
			{
				StageHuman stageHuman = (StageHuman)vector.ElementAt(j);
				// Damage is computed at scheduling time, before any effect plays, from the
				// caster's current stats.
				int damage = sh.CalcDamage(stageHuman, false, false, skill);
				int frame = startFrame + interval * j;
				if (skill.Check(4))
				{
					stageHuman.AddCommandWait(stageHuman.delayScript_, frame, false);
					endFrame = frame;
				}
                else
                {
                    if (skill.effectSeb_ != -1)
                    {
                        if (skill.CheckTypeFlag((long)96))
                        {
                            apdat_.AddEffectStageObjAnimation(stageHuman.effects_, skill.effectSeb_, (int)stageHuman.x_, (int)stageHuman.y_ + stageHuman.headOffY_, 100, frame, 52);
                        }
                        else
                        {
                            apdat_.AddEffectStageObjAnimation(stageHuman.effects_, skill.effectSeb_, (int)stageHuman.x_, (int)stageHuman.y_, stageHuman.GetScale(), frame, 52);
                        }
                        if (skill.CheckTypeFlag((long)128))
                        {
                            apdat_.AddEffectComAnimation(stageHuman.effects_, 217, (int)stageHuman.x_, (int)stageHuman.y_, frame);
                        }
                        if (skill.CheckTypeFlag((long)8))
                        {
                            apdat_.AddEffectComAnimation(stageHuman.effects_, 215, (int)stageHuman.x_, (int)stageHuman.y_, frame);
                        }
                        if (skill.CheckTypeFlag((long)16))
                        {
                            apdat_.AddEffectComAnimation(stageHuman.effects_, 216, (int)stageHuman.x_, (int)stageHuman.y_, frame);
                        }
                        // Each target's commands run after its own effect finishes. With effect
                        // length 30, start 20 and three targets, the last target waits until 70
                        // and endFrame becomes 100.
                        frame += apdat_.resStageObj_.seb[skill.effectSeb_].GetMaxFrame();
                    }
                    stageHuman.AddCommandWait(stageHuman.delayScript_, frame, false);
                    if (j == vector.Size() - 1)
                    {
                        if (skill.effectSeb_ != -1)
                        {
                            endFrame = frame + apdat_.resStageObj_.seb[skill.effectSeb_].GetMaxFrame() - 0;
                        }
                        else
                        {
                            endFrame = frame;
                        }
                    }
                }
                // Type flag 1 queues damage first and then, for flags 2, 4 or 128, a secondary
                // effect with fixed values in place of the skill's own value, duration and success
                // figure.
                if (skill.CheckTypeFlag(1))
                {
                    // damage setting
                    stageHuman.AddCommandDamage(stageHuman.delayScript_, shIndex, damage, true, skill.id_);
                    if (skill.CheckTypeFlag((long)2))
                    {
                        stageHuman.AddCommandSkillKouka(stageHuman.delayScript_, shIndex, 0, 300, 40, skill.id_, true);
                    }
                    else if (skill.CheckTypeFlag((long)4))
                    {
                        stageHuman.AddCommandSkillKouka(stageHuman.delayScript_, shIndex, 0, 300, 40, skill.id_, true);
                    }
                    else if (skill.CheckTypeFlag((long)128))
                    {
                        // down
                        stageHuman.AddCommandSkillKouka(stageHuman.delayScript_, shIndex, 1, 200, 100, skill.id_, true);
                    }
                }
                else if (skill.CheckTypeFlag((long)2))
                {
                    stageHuman.AddCommandSkillKouka(stageHuman.delayScript_, shIndex, skill.value_, skill.GetKeizokuNum(), skill.seikou_, skill.id_);
                }
                else if (skill.CheckTypeFlag((long)4))
                {
                    stageHuman.AddCommandSkillKouka(stageHuman.delayScript_, shIndex, skill.value_, skill.GetKeizokuNum(), skill.seikou_, skill.id_);
                }
                else if (skill.CheckTypeFlag((long)256))
                {
                    stageHuman.AddCommandNusumu(stageHuman.delayScript_, shIndex, skill.id_);
                }
                else if (skill.CheckTypeFlag((long)8))
                {
                    // attack
                    stageHuman.AddCommandSkillKouka(stageHuman.delayScript_, shIndex, skill.value_, skill.GetKeizokuNum(), skill.seikou_, skill.id_);
                }
                else if (skill.CheckTypeFlag((long)16))
                {
                    // defense
                    stageHuman.AddCommandSkillKouka(stageHuman.delayScript_, shIndex, skill.value_, skill.GetKeizokuNum(), skill.seikou_, skill.id_);
                }
                else if (skill.CheckTypeFlag((long)128))
                {
                    stageHuman.AddCommandSkillKouka(stageHuman.delayScript_, shIndex, skill.value_, skill.GetKeizokuNum(), skill.seikou_, skill.id_);
                }
                else if (skill.CheckTypeFlag((long)274877906944))
                {
                    // The heal is a percentage of max hp: max hp 480 with value 25 heals 120,
                    // shown and applied at the target's frame.
                    int heal = stageHuman.GetHpMax() * skill.value_ / 100;
                    stageHuman.AddParamKaihuku(heal, frame);
                    apdat_.AddEffectKaihuku(stageHuman.effects_, (int)stageHuman.x_, (int)stageHuman.y_ + stageHuman.headOffY_ / 2, heal, 25, frame);
                }
            }
            // The caster holds 30 frames past the last target's end, except for type flags 32 or
            // 64, which drop that margin and add a second effect command before returning.
            endFrame += 30;
			if (skill.CheckTypeFlag((long)32) || skill.CheckTypeFlag((long)64))
			{
				endFrame -= 30;
			}
			// State 15 makes GetSkillHuman report the caster, which pauses the group-attack queue
			// until the script's final state change back to 2.
			sh.ChangeState(15);
			sh.ClearScript();
			sh.ClearDelayScript();
			sh.AddCommandWait(sh.script_, endFrame, false);
			if (skill.CheckTypeFlag((long)32) || skill.CheckTypeFlag((long)64))
			{
				sh.AddCommandSkillKouka2(sh.script_, skill.id_);
			}
			sh.AddCommandState(sh.script_, 2);
			if (skill.backSeb_ != -1)
			{
				this.SetBackSeb(skill.backSeb_, endFrame);
			}
			if (skill.frontSeb_ != -1)
			{
				this.SetFrontSeb(skill.frontSeb_);
			}
			return true;
		}
		
		/// <summary>
		/// Adds one point flying from (sx, sy) to the combined-attack gauge; Update credits the
		/// gauge with 1 when its 20-frame flight ends after the given wait.
		/// </summary>
		public void AddEffectGattaiwazaPoint(int sx, int sy, int element, int wait)
		{
			this.effGattaiwazaPoint_.AddElement(new int[]
			{
				0,
				wait,
				sx,
				sy,
				element,
				StageMap._eff_gattaiwaza_point_count
			});
			// The modulo wraps the counter to 0 before it reaches int.MaxValue instead of
			// overflowing into negatives.
			StageMap._eff_gattaiwaza_point_count = (StageMap._eff_gattaiwaza_point_count + 1) % 2147483647;
		}
		
		public void DrawEffectGattaiwazaPoint(Graphics g, int camX, int camY, form.StageForm form)
		{
			for (int i = 0; i < this.effGattaiwazaPoint_.Size(); i++)
			{
				int[] array = (int[])this.effGattaiwazaPoint_.ElementAt(i);
				// Points still in their wait period are not drawn.
				if (array[1] <= 0)
				{
					int frame = array[0];
					int x = array[2] - camX;
					int y = array[3] - camY;
					int gattaiwazaGaugeRight = form.gattaiwazaGaugeRight_;
					int gattaiwazaGaugeMiddle = form.gattaiwazaGaugeMiddle_;
					int element = array[4];
					int dirIndex = array[5];
					int[] array2 = new int[2];
					int iScale = kairo.unity.graph.Graph.Easing(0, 4096, 20, frame, 80);
					int ex = x - 60;
					// The control point bows to opposite sides by counter parity: with gauge
					// middle 40 and y 100, odd counters use 10 and even counters use 130, so
					// consecutive points fan apart.
					int iMy = gattaiwazaGaugeMiddle + (gattaiwazaGaugeMiddle - y) / 2;
					if (dirIndex % 2 == 0)
					{
						iMy *= -1;
						iMy = y - (gattaiwazaGaugeMiddle - y) / 2;
					}
					// Bezier from the point's start through (x - 60, iMy) to the gauge's right
					// end; iScale from Graph.Easing between 0 and 4096 over 20 frames is the curve
					// position.
					kairo.unity.graph.Graph.Bezier(x, y, ex, iMy, gattaiwazaGaugeRight, gattaiwazaGaugeMiddle, iScale, array2);
					float px = (float)array2[0];
					float py = (float)array2[1];
					// Scale and alpha use frame - 20, which is negative during the 20-frame
					// flight.
					int fadeFrame = frame - 20;
					int scale = kairo.unity.graph.Graph.Easing(100, 75, 20, fadeFrame, -80);
					int alpha = kairo.unity.graph.Graph.Easing(255, 32, 20, fadeFrame, 80);
					g.SetRenderMode(1, alpha, 255 - alpha);
					if (element == 0)
					{
						// Element 0 is drawn with frame 1 of the sprite.
						element = 1;
					}
					apdat_.resCom_.seb[218].DrawFrame(g, px - 7.0f, py - 7.0f, apdat_.resCom_.img, element, -1);
					// The render mode is reset after every point so later drawing is not blended.
					g.SetRenderMode(0, 255, 0);
				}
			}
		}
		
		/// <summary>
		/// The newest three entries stay readable; older ones are pushed to frame 100 to start
		/// fading. With five entries, the first two are set to 100.
		/// </summary>
		public void AddStageHistory(string text, StageHuman from, StageHuman to, int log, int damage)
		{
			StageMap.StageHistory stageHistory = new StageMap.StageHistory(text, from, to, log, damage);
            history_.AddElement(stageHistory);
			// With no touch count the new entry starts at 100 and stays there, because Update does
			// not age history while touchCnt_ is 0.
			if (apdat_.frmStage_.touchCnt_ == 0)
			{
				stageHistory.frame_ = 100;
				return;
			}
			for (int i = 0; i < this.history_.Size() - 3; i++)
			{
				StageMap.StageHistory oldHistory = (StageMap.StageHistory)this.history_.ElementAt(i);
				if (oldHistory.frame_ < 100)
				{
					oldHistory.frame_ = 100;
				}
			}
		}
		
		/// <summary>
		/// The boss is the first stage enemy whose human_.flag_ has bit 4096; null when none does.
		/// </summary>
		public StageHuman GetBoss()
		{
			for (int i = 0; i < this.stageEnemies_.Size(); i++)
			{
				StageHuman stageHuman = (StageHuman)this.stageEnemies_.ElementAt(i);
				if (BitUtil.Check(stageHuman.human_.flag_, 4096))
				{
					return stageHuman;
				}
			}
			return null;
		}
		
		public void SetBackSeb(int seb, int endFrame)
		{
			this.backSeb_ = seb;
			this.backFrame_ = 0;
			this.backFrameEnd_ = endFrame;
		}
		
		public void SetFrontSeb(int seb)
		{
			this.frontSeb_ = seb;
		}
		
		public void AddScore(int add)
		{
			this.oldScore_ = this.score_;
			// score
			this.score_ += (long)add;
			this.addScore_ = add;
			this.addScoreFrame_ = 20;
		}
		
		public bool IsBoss()
		{
			return this.GetBoss() != null;
		}
		
		/// <summary>
		/// With no boss on the stage this is true only for a null argument.
		/// </summary>
		public bool IsBossChara(StageHuman check)
		{
			return check == this.GetBoss();
		}
		
		/// <summary>
		/// Sums over every battle resident, including invisible and dead ones.
		/// </summary>
		public int GetResidentAllSkillKoukaValue(int flag)
		{
			int total = 0;
			for (int i = 0; i < apdat_.battleResidents_.Size(); i++)
			{
				StageHuman stageHuman = (StageHuman)apdat_.battleResidents_.ElementAt(i);
				total += stageHuman.GetSkillKoukaValue((long)flag);
			}
			return total;
		}
		
		public void AddEffectDestructBuilding(Building building, Human human)
		{
			this.effectDestructBuilding_.AddElement(new int[]
			{
				building.xi_,
				building.yi_,
				human.id_,
				0
			});
		}
		
		public int GetHenshinNum()
		{
			int count = 0;
			for (int i = 0; i < apdat_.battleResidents_.Size(); i++)
			{
				StageHuman stageHuman = (StageHuman)apdat_.battleResidents_.ElementAt(i);
				if (!stageHuman.IsDeath())
				{
					if (stageHuman.Visible())
					{
						if (!BitUtil.Check(stageHuman.flag_, 32768))
						{
							if (stageHuman.IsHenshin())
							{
								count++;
							}
						}
                    }
                }
            }
			return count;
		}
		
		/// <summary>
		/// from and to are indices into AppData.battleHumans_; wait is the number of Update frames
		/// before the attack, counted only while no skill is playing.
		/// </summary>
		public void AddZentaiKougeki(int from, int to, int wait)
		{
			this.zentaiKougeki_.AddElement(new int[]
			{
				wait,
				from,
				to
			});
		}
		
		public void AddBattleBonus(data.BattleBonusData data, StageHuman sh, int wait)
		{
			this.AddBattleBonus(data, sh, wait, true);
		}
		
		/// <summary>
		/// Each bonus field is a percentage with a minimum effect of 1. A gattai gauge bonus of 5
		/// sends 15 points, since 300 * 5 / 100 = 15, and 300 is also the gauge value that triggers
		/// event 32.
		/// </summary>
		public void AddBattleBonus(data.BattleBonusData data, StageHuman sh, int wait, bool add_log)
		{
			if (data.bonusGattaiGauge_ > 0)
			{
				if (sh != null)
				{
					int pointCount = 300 * data.bonusGattaiGauge_ / 100;
					if (pointCount < 1)
					{
						pointCount = 1;
					}
					for (int i = 0; i < pointCount; i++)
					{
						this.AddEffectGattaiwazaPoint((int)sh.x_, (int)sh.y_, sh.GetElement(), 0);
					}
				}
			}
			if (data.bonusHenshinGauge_ > 0)
			{
				if (sh != null)
				{
					int henshinPoint = sh.GetHenshinPointMax() * data.bonusHenshinGauge_ / 100;
					if (henshinPoint < 1)
					{
						henshinPoint = 1;
					}
					// The henshin bonus and the skill gauge bonus both go through
					// AddParamKaihukuMP and play the same animation 166, scaled by different
					// maxima.
					sh.AddParamKaihukuMP(henshinPoint, wait);
					apdat_.AddEffectStageObjAnimation(apdat_.frmStage_.effects_, 166, (int)sh.x_, (int)sh.y_, wait);
				}
			}
			if (data.bonusSkillGauge_ > 0)
			{
				if (sh != null)
				{
					int mp = sh.GetMpMax() * data.bonusSkillGauge_ / 100;
					if (mp < 1)
					{
						mp = 1;
					}
					sh.AddParamKaihukuMP(mp, wait);
					apdat_.AddEffectStageObjAnimation(apdat_.frmStage_.effects_, 166, (int)sh.x_, (int)sh.y_, wait);
				}
			}
			if (data.bonusHp_ > 0)
			{
				if (sh != null)
				{
					int hp = sh.GetHpMax() * data.bonusHp_ / 100;
					if (hp < 1)
					{
						hp = 1;
					}
					sh.AddParamKaihuku(hp, wait);
					apdat_.AddEffectStageObjAnimation(apdat_.frmStage_.effects_, 45, (int)sh.x_, (int)sh.y_ + sh.headOffY_ / 2, wait);
					apdat_.AddEffectStageObjAnimation(apdat_.frmStage_.effects_, 67, (int)sh.x_, (int)sh.y_, wait + 6);
				}
			}
			if (!add_log)
			{
				return;
			}
			// Bonus id 25 is logged to the team record below but gets no history message.
			if (data.id_ != 25)
			{
				this.AddStageHistory(data.text2_, sh, null, 8, -1);
			}
			// The owning team is found by matching sh.human_ in the edit lists of active teams
			// (state 1). Stage type 0 searches teams without Check(2), other types teams with it.
			int team = -1;
			if (apdat_.currentStage_.type_ == 0)
			{
				for (int j = 0; j < apdat_.teamBattleData_.Length; j++)
				{
					if (apdat_.teamBattleData_[j] != null)
					{
						if (apdat_.teamBattleData_[j].state_ == 1)
						{
							if (!apdat_.teamBattleData_[j].Check(2))
							{
								java.util.Vector vector = (java.util.Vector)apdat_.editResidents_[j];
								for (int k = 0; k < vector.Size(); k++)
								{
									Human human = (Human)vector.ElementAt(k);
									if (sh.human_ == human)
									{
										team = j;
										break;
									}
								}
								if (team != -1)
								{
									break;
								}
							}
						}
					}
				}
				if (team == -1)
				{
					// On stage type 0, a human with bit 32768 that belongs to no team is logged
					// under team 0.
					if (BitUtil.Check(sh.flag_, 32768))
					{
						team = 0;
					}
				}
			}
			else
			{
				for (int l = 0; l < apdat_.teamBattleData_.Length; l++)
				{
					if (apdat_.teamBattleData_[l] != null)
					{
						if (apdat_.teamBattleData_[l].state_ == 1)
						{
							if (apdat_.teamBattleData_[l].Check(2))
							{
								java.util.Vector residents = (java.util.Vector)apdat_.editResidents_[l];
								for (int m = 0; m < residents.Size(); m++)
								{
									Human resident = (Human)residents.ElementAt(m);
									if (sh.human_ == resident)
									{
										team = l;
										break;
									}
								}
								if (team != -1)
								{
									break;
								}
							}
						}
					}
				}
			}
			if (team != -1)
			{
				// Bonuses with Check(16) are logged once per team; later awards still apply their
				// effects above but add no entry.
				if (data.Check(16) && this.ExistBattleBonus(data, sh))
				{
					return;
				}
                java.util.Vector bonusLog = (java.util.Vector)apdat_.battleBonusLog_[team];
				// The log entry is {bonus id, human id, secondFrame_ / 20}: a secondFrame_ of 1230
				// stores 61.
				bonusLog.AddElement(new int[]
				{
					data.id_,
					sh.human_.id_,
					(int)apdat_.currentStage_.secondFrame_ / 20
				});
			}
		}
		
		/// <summary>
		/// Uses the same team search as AddBattleBonus but without the team-0 fallback for bit
		/// 32768. Returns false when no team is found or the team has no log slot.
		/// </summary>
		public bool ExistBattleBonus(data.BattleBonusData data, StageHuman sh)
		{
			int team = -1;
			if (apdat_.currentStage_.type_ == 0)
			{
				for (int i = 0; i < apdat_.teamBattleData_.Length; i++)
				{
					if (apdat_.teamBattleData_[i] != null)
					{
						if (apdat_.teamBattleData_[i].state_ == 1)
						{
							if (!apdat_.teamBattleData_[i].Check(2))
							{
								java.util.Vector vector = (java.util.Vector)apdat_.editResidents_[i];
								for (int j = 0; j < vector.Size(); j++)
								{
									Human human = (Human)vector.ElementAt(j);
									if (sh.human_ == human)
									{
										team = i;
										break;
									}
								}
								if (team != -1)
								{
									break;
								}
							}
						}
					}
				}
			}
			else
			{
				for (int k = 0; k < apdat_.teamBattleData_.Length; k++)
				{
					if (apdat_.teamBattleData_[k] != null)
					{
						if (apdat_.teamBattleData_[k].state_ == 1)
						{
							if (apdat_.teamBattleData_[k].Check(2))
							{
								java.util.Vector residents  = (java.util.Vector)apdat_.editResidents_[k];
								for (int l = 0; l < residents.Size(); l++)
								{
									Human resident = (Human)residents.ElementAt(l);
									if (sh.human_ == resident)
									{
										team = k;
										break;
									}
								}
								if (team != -1)
								{
									break;
								}
							}
						}
					}
				}
			}
			if (team == -1)
			{
				return false;
			}
			if (apdat_.battleBonusLog_ == null)
			{
				return false;
			}
			if (team >= apdat_.battleBonusLog_.Length)
			{
				return false;
			}
            java.util.Vector bonusLog = (java.util.Vector)apdat_.battleBonusLog_[team];
			for (int m = 0; m < bonusLog.Size(); m++)
			{
				int[] array = (int[])bonusLog.ElementAt(m);
				// The stored bonus id is used as an index into battleBonusData_, so ids and table
				// positions must coincide.
				data.BattleBonusData battleBonusData = apdat_.battleBonusData_[array[0]];
				if (battleBonusData.id_ == data.id_)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Searches the logs of all teams; unlike the two-argument overload it does not check
		/// battleBonusLog_ for null.
		/// </summary>
		public bool ExistBattleBonus(data.BattleBonusData data)
		{
			for (int i = 0; i < apdat_.battleBonusLog_.Length; i++)
			{
				java.util.Vector vector = apdat_.battleBonusLog_[i];
				for (int j = 0; j < vector.Size(); j++)
				{
					int[] array = (int[])vector.ElementAt(j);
					data.BattleBonusData battleBonusData = apdat_.battleBonusData_[array[0]];
					if (battleBonusData.id_ == data.id_)
					{
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// One history message. frame_ starts at 0 or is set to 100 to fade, and Update removes the
		/// entry when frame_ reaches 104, advancing it only while the stage form is touched.
		/// </summary>
		public class StageHistory
		{
			public int frame_;
			
			public string text_;
			
			public StageHuman from_;
			
			public StageHuman to_;
			
			public int log_;
			
			public int damage_;
			
			/// <summary>
			/// The three newest entries are exempt from forced fading in AddStageHistory.
			/// </summary>
			public const int HISTORY_LIMIT = 3;
			
			public const int FRAME_FEEDOUT_START = 100;
			
			public const int FRAME_END = 104;
			
			public const int LOG_POIZON = 0;
			
			public const int LOG_PIYOPIYO = 1;
			
			public const int LOG_JYAKUTEN = 2;
			
			public const int LOG_NIGATE = 3;
			
			public const int LOG_CRITICAL = 4;
			
			public const int LOG_ENGO = 5;
			
			public const int LOG_HENSHIN = 6;
			
			public const int LOG_KYODAIKA = 7;
			
			public const int LOG_BATTLE_BONUS = 8;
			
			public const int LOG_NOUSATSU = 9;
			
			public const int LOG_ZENTAIKA = 10;
			
			public StageHistory(string text, StageHuman from, StageHuman to, int log, int damage)
			{
				this.text_ = text;
				this.from_ = from;
				this.to_ = to;
				this.log_ = log;
				this.damage_ = damage;
			}
		}
	}
}
