/*
 * Models one placed structure on a tile map: its construction countdown, hit points, cannon shots,
 * timed damage arcs, field crops, crafted goods, child sub-buildings and bonuses from neighbouring
 * buildings. Update is the per-frame driver. It ticks frame counters, then advances queued
 * time-damage and shot records, which are plain int arrays indexed by the TIME_DAMAGE_* and
 * BALLET_* constants, and applies their effects when they arrive. GetParam folds combination and
 * child bonuses onto the model's base values, and HP, cooldown and build effects all read through
 * it. State is shared with the AppData singleton, the Map's mapchips_ grid and the global human
 * list. Serialize and Deserialize write and read one fixed field sequence, and DeserializeFinal
 * must follow once apdat_.humans_ is filled, because it resolves the saved human indices.
 */
using System;
using java.util;
using java.lang;
using java.io;

using main;
using kairo.unity.util;
using kairo.unity.math;
using kairo.unity.graph;
using data;
using kairo.unity.m3d4.util3d;

namespace game
{
	public class Building
	{
		/// <summary>
		/// Shared by every building; when true, BuildEnd writes a completion line to the map
		/// history.
		/// </summary>
		public static bool log_ = true;
		
		/// <summary>
		/// AppData singleton, fetched by the first Init call and then read by every instance
		/// through static access.
		/// </summary>
		private static AppData apdat_;
		
		/// <summary>
		/// Null means no model: GetModelId then returns -1, GetParam returns 0, and GetName returns
		/// an empty string.
		/// </summary>
		private ChipModel model_ = null;
		/// <summary>
		/// Sprite frame; SetModelId compares it with the requested frame so it can skip a call that
		/// changes nothing, and Serialize stores it as a single signed byte.
		/// </summary>
		private int frame_ = 0;
		
		public int no_ = 0;
		// 0で建設完了状態
		public long buildWait_ = 0;
		// buildWait_の上限値。損壊した建物再建時に必要。
		public long buildMaxWait_ = 0;
		
		// ドロップするオブジェクト等
		public Vector<DropObject> drops_ = new Vector<DropObject>();
		/// <summary>
		/// Many methods, starting with Update and GetMapChip, dereference this without a null
		/// check, so an instance built with the parameterless constructor needs map_ assigned
		/// before use, as AddChildBuilding does.
		/// </summary>
		public Map map_ = null;
		/// <summary>
		/// Anchor cell of the footprint. BuildEnd, DestructEnd and SubHp walk from here toward
		/// smaller indices over the model's width and height, so the anchor is the footprint's
		/// largest-x, largest-y corner.
		/// </summary>
		public int xi_ = 0;
		public int yi_ = 0;
		/// <summary>
		/// Humans attached to this building; ReturnHumans walks it, and Serialize stores each entry
		/// as its index in apdat_.humans_ so that DeserializeFinal can rebuild the references.
		/// </summary>
		public Vector<Human> humans_ = null;
		// 空いた場合デフォルトのタイハウ待機時間を初期化する
		public long taihouWait_ = 0;
		/// <summary>
		/// Cleared through SetResident in DestructEnd; ReturnHumans sends it back only while it is
		/// in HUMAN_RETURN state.
		/// </summary>
		public Human resident_ = null;
		
		/// <summary>
		/// Barrel angle in degrees. Update rewrites it through CalcRotate each flight frame of a
		/// chip-56 shot, and AddBallet copies it into each new shot as its starting angle.
		/// </summary>
		public int rotate_ = 0;
		
		/// <summary>
		/// Crafted goods; ZidouHojuu adds to it only while its size is below GetSyouhinLimit, and
		/// Update calls each entry's Update every frame.
		/// </summary>
		public Vector<SyouhinObject> syouhin_ = null;
		
		/// <summary>
		/// Material currently planted in a field. It is set by MakeHatakeObject and cleared by
		/// SubSaikutsuSecond when the crop timer crosses zero; while it is null, GetSaikutsuSecond
		/// returns -2.
		/// </summary>
		public SozaiData sozai_ = null;
		
		/// <summary>
		/// Child slots, one for each sprite layer of type 1 to 4 in the current frame (see
		/// InitChildBuilding); a null entry is an empty slot.
		/// </summary>
		public Building[] children_ = null;
		
		/// <summary>
		/// Kept between 0 and GetHpMax by AddHp and SubHp; reaching 0 in SubHp starts the
		/// destroyed-and-rebuilding cycle.
		/// </summary>
		public int hp_ = 0;
		
		// 使用されてからの時間
		public long useSecond_ = 0;
		
		// 子供として追加されたか
		public bool child_ = false;
		
		/// <summary>
		/// Speech-bubble timers. SetFukidashi treats the bubble as expired once fukidashiTime_
		/// reaches fukidashiTimeMax_, and FUKI.MAX stands for no bubble.
		/// </summary>
		public int fukidashiTime_ = 0;
		public int fukidashiTimeMax_ = 0;
		public AppData.FUKI fukidashiNo_ = AppData.FUKI.MAX;
		
		// ふきだし、料金等表示の高さ
		public const int FUKIDASHI_HEIGHT = 30;
		
		// ダメージ水しぶき
		public Vector<int[]> time_damage_ = new Vector<int[]>();
		/// <summary>
		/// Values for the TIME_DAMAGE_TYPE slot: BUILD entries subtract from buildWait_ when they
		/// land, SAIKUTSU entries subtract from the crop timers.
		/// </summary>
		public const int TIME_DAMAGE_TYPE_BUILD = 0;
		public const int TIME_DAMAGE_TYPE_SAIKUTSU = 1;
		/// <summary>
		/// Slot indices into the arrays built by AddTimeDamage, laid out as {type, frame, wait,
		/// damage, start x, start y, end x, end y}.
		/// </summary>
		public const int TIME_DAMAGE_TYPE = 0;
		public const int TIME_DAMAGE_FRAME = 1;
		public const int TIME_DAMAGE_WAIT = 2;
		public const int TIME_DAMAGE_DAMAGE = 3;
		public const int TIME_DAMAGE_SX = 4;
		public const int TIME_DAMAGE_SY = 5;
		public const int TIME_DAMAGE_EX = 6;
		public const int TIME_DAMAGE_EY = 7;
		
		// ドカン
		public Vector<int[]> ballet_ = new Vector<int[]>();
		/// <summary>
		/// Slot indices into the ten-entry arrays built by AddBallet, laid out as {chip, frame,
		/// wait, damage, sx, sy, ex, ey, target human id, starting rotation}.
		/// </summary>
		public const int BALLET_CHIP = 0;
		public const int BALLET_FRAME = 1;
		public const int BALLET_WAIT = 2;
		public const int BALLET_DAMAGE = 3;
		public const int BALLET_SX = 4;
		public const int BALLET_SY = 5;
		public const int BALLET_EX = 6;
		public const int BALLET_EY = 7;
		public const int BALLET_HUMAN_ID = 8;
		public const int BALLET_SROTATE = 9;
		
		// オブジェクトが飛んでそこに表示される場合、時間が着くまで建設を
		// 待つ
		public int damageFrame_ = 0;
		/// <summary>
		/// Frame at which a time-damage arc lands and applies its damage. It also serves as the
		/// launch delay in GetBalletPos and as a pixel offset in several placement formulas.
		/// </summary>
		public const int BUILDFRAME_END = 20;
		/// <summary>
		/// Set to BUILDFRAME_END by SubBuildSecond and counted down to zero by Update.
		/// </summary>
		public int buildFrame_ = 0;
		
		/// <summary>
		/// Advanced by Update only while construction is not in progress.
		/// </summary>
		public int animFrame_ = 0;
		
		// 建設撤去
		public bool be_destruct_ = false;
		
		/// <summary>
		/// Rebuilt by _updateCombinations as {combinationData_ index, number of matching partners}
		/// pairs; GetParam scales each bonus by that count.
		/// </summary>
		public Vector<int[]> combinations_ = new Vector<int[]>();
		public const int CMD_ID = 0;
		public const int CMD_COUNT = 1;
		
		// 覚醒前ミチガナイ部屋
		public bool michiganai_ = false;
		
		/// <summary>
		/// Layer indices into the cannon's sprite set. Sprite entries [6] and [7] of the CENTER and
		/// SENTAN layers give the pivot and tip offsets used for aiming and for the muzzle effect.
		/// </summary>
		public const int TAIHOU003_LAY_HOUSIN = 2;
		public const int TAIHOU003_LAY_CENTER = 3;
		public const int TAIHOU003_LAY_SENTAN = 4;
		
		/// <summary>
		/// Global human indices read by Deserialize and held until DeserializeFinal turns them into
		/// references, after which it is set back to null.
		/// </summary>
		private int[] deserializeHumans_ = null;
		/// <summary>
		/// Global index of the resident read from the stream; DeserializeFinal treats -1 as no
		/// resident.
		/// </summary>
		private int deserializeResident_ = 0;
		
		public int _posCnt = 0;
		
		/// <summary>
		/// Leaves map_ null and the anchor at 0,0; the caller fills in map_ afterwards.
		/// </summary>
		public Building()
		{
			Init(null, 0, 0);
		}
		
		public Building(Map map, int xi, int yi)
		{
			Init(map, xi, yi);
		}
		
		/// <summary>
		/// Allocates fresh collections. hp_ comes from GetHpMax, which returns 0 while model_ is
		/// still null, so a new building holds 0 HP until BuildEnd or a later caller refills it.
		/// </summary>
		private void Init(Map map, int xi, int yi)
		{
			// The singleton is looked up once and cached in the static field for all later
			// instances.
			if (apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			map_ = map;
			
			xi_ = xi;
			yi_ = yi;
			humans_ = new Vector<Human>();
			syouhin_ = new Vector<SyouhinObject>();
			time_damage_ = new Vector<int[]>();
			ballet_ = new Vector<int[]>();
			combinations_ = new Vector<int[]>();
			
			hp_ = GetHpMax();
		}
		
		// 現在の建設フレームを取得する
		public int GetBuildFrame()
		{
			// 損壊中は3フレーム目
			if (be_destruct_)
			{
				return 3;
			}
			
			// Turns percent complete into stage 0, 1 or 2 by dividing by 34. For example,
			// buildMaxWait_ 300 and buildWait_ 100 give 200*100/300 = 66, and 66/34 = 1.
			// buildMaxWait_ must be nonzero here, since a long division by zero throws.
			int buildFrame = (int)((buildMaxWait_ - buildWait_) * 100 /
				buildMaxWait_) / 34;
			// A negative buildWait_ pushes the percentage above 100, for example 110/34 = 3, so
			// the stage is capped at the last construction frame.
			if (buildFrame > 2)
			{
				buildFrame = 2;
			}
			return buildFrame;
		}
		
		// 区画に配置中はfalseを返す
		public bool Update()
		{
			// 区画に配置されているか
			if (map_.CheckLot(xi_, yi_) == false)
			{
				// A building that is off its lot does nothing this frame and reports no
				// completion.
				return false;
			}
			
			// Order per frame: damage-flash and build counters, the animation frame, goods,
			// time-damage arcs, cannon shots, cooldown reset, and finally clean-up of arcs whose
			// target timer has ended.
			MapChip mapChip = GetMapChip();
			
			// damageFrame_ is set to 16 by SubHp on a non-lethal hit and decays here to zero.
			if (damageFrame_ > 0)
			{
				damageFrame_--;
			}
			
			if (buildFrame_ > 0)
			{
				buildFrame_--;
			}
			
			if (IsConstructing() == false)
			{
				// The modulo wraps the counter to 0 when it would reach int.MaxValue. MaxValue-1
				// becomes MaxValue, then % gives 0, so the addition never overflows.
				animFrame_ = (animFrame_ + 1) % int.MaxValue;
			}
			
			for (int i = 0; i < syouhin_.Size(); i++)
			{
				SyouhinObject syouhin = syouhin_.ElementAt(i);
				
				syouhin.Update();
			}
			
			// Walks backward so RemoveElementAt(i) does not skip the next entry; the bounds guard
			// skips an index that no longer exists if a call made inside the loop shortened the
			// list.
			for (int i = time_damage_.Size() - 1; i >= 0; i--)
			{
				if (i >= time_damage_.Size())
				{
					continue;
				}
				int[] time_damage = time_damage_.ElementAt(i);
				// Each arc first counts down its wait, then advances one frame per update. At
				// exactly frame 20 its damage is applied once, and at frame 23 it is removed. For
				// example, wait 5 means damage on the 25th update and removal on the 28th.
				if (time_damage[TIME_DAMAGE_WAIT] > 0)
				{
					time_damage[TIME_DAMAGE_WAIT]--;
				}
				else
				{
					time_damage[TIME_DAMAGE_FRAME]++;
					
					if (time_damage[TIME_DAMAGE_FRAME] == BUILDFRAME_END)
					{
						if (time_damage[TIME_DAMAGE_TYPE] == TIME_DAMAGE_TYPE_BUILD)
						{
							SubBuildSecond(time_damage[TIME_DAMAGE_DAMAGE]);
						}
						else
						{
							SubSaikutsuSecond(time_damage[TIME_DAMAGE_DAMAGE]);
						}
					}
					else if (time_damage[TIME_DAMAGE_FRAME] >= BUILDFRAME_END + 3)
					{
						time_damage_.RemoveElementAt(i);
					}
				}
			}
			
			// Marks whether any shot existed at the start of this pass, so the cooldown is reset
			// only on the pass in which the last shot is consumed.
			bool taihou = false;
			if (ballet_.Size() > 0)
			{
				// The offscreen buffer is reset on every frame in which shots are in flight.
				apdat_.frmGame_.ResetOffscreen();
				taihou = true;
			}
			for (int i = ballet_.Size() - 1; i >= 0; i--)
			{
				if (i >= ballet_.Size())
				{
					continue;
				}
				int[] ballet = ballet_.ElementAt(i);
				// A shot waits its delay and then advances one frame per update. It lands at frame
				// 40, or at frame 20 for chip 56, which also turns the barrel each frame toward
				// the target.
				if (ballet[BALLET_WAIT] > 0)
				{
					ballet[BALLET_WAIT]--;
				}
				else
				{
					ballet[BALLET_FRAME]++;
					
					int eFrame = 40;
					if (ballet[BALLET_CHIP] == 56)
					{
						eFrame = BUILDFRAME_END;
						
						rotate_ = CalcRotate(
							ballet[BALLET_EX],
							ballet[BALLET_EY],
							ballet[BALLET_SROTATE],
							ballet[BALLET_FRAME]);
					}
					
					// On arrival of a chip-56 shot, a muzzle effect is placed at the barrel tip.
					// The pivot comes from the CENTER layer, and the barrel length is the distance
					// from the pivot to the SENTAN layer offset.
					if (ballet[BALLET_FRAME] >= eFrame)
					{
						if (ballet[BALLET_CHIP] == 56)
						{
							int[] sprite3 = apdat_.resChip_.seb[model_.seb_].
								GetSprite(0, TAIHOU003_LAY_CENTER);
							float sx = mapChip.drawX_ + sprite3[6];
							float sy = mapChip.drawY_ + sprite3[7];
							
							int[] sprite4 = apdat_.resChip_.seb[model_.seb_].
								GetSprite(0, TAIHOU003_LAY_SENTAN);
							float cx = mapChip.drawX_ + sprite4[6];
							float cy = mapChip.drawY_ + sprite4[7];
							
							// Tip = pivot + len along rotate_. For example, a pivot of (100,50),
							// len 20 and rotate_ 90 give cos 0 and sin 1, which puts the tip at
							// (100,70).
							double len = JMath.Sqrt(
								(cx - sx) * (cx - sx) + (cy - sy) * (cy - sy));
							
							double vx = len * JMath.Cos(JMath.ToRadians(rotate_));
							double vy = len * JMath.Sin(JMath.ToRadians(rotate_));
							
							vx += sx;
							vy += sy;
							
							apdat_.AddEffectGameAnimation(apdat_.effect_, 101,
								(int)vx, (int)vy, 0);
						}
						
						// The impact animation always plays at the target point; damage is applied
						// only if the stored human id still resolves through apdat_.GetHuman.
						apdat_.AddEffectGameAnimation(apdat_.effect_, 96,
							ballet[BALLET_EX], ballet[BALLET_EY], 0);
						Human target = apdat_.GetHuman(ballet[BALLET_HUMAN_ID]);
						if (target != null)
						{
							// ダメージ
							apdat_.AddEffectDamage(
								apdat_.effect_,
								ballet[BALLET_EX], ballet[BALLET_EY],
								ballet[BALLET_DAMAGE],
								21,
								0);
							// message limits the map history to one entry per shot even when
							// several stage enemies are hit. no_hit stays true only if no living
							// stage enemy survives this hit, which includes the case of none being
							// alive.
							bool message = false;
							// 勇者が倒されたかどうか
							bool no_hit = true;
							for (int j = 0; j < target.stageEnemies_.Size(); j++)
							{
								StageHuman stage_enemy = target.stageEnemies_.ElementAt(j);
								if (stage_enemy.GetHp() <= 0)
								{
									continue;
								}
								
								// Every living stage enemy of the target takes the full shot
								// damage; enemies already at 0 HP are skipped.
								stage_enemy.SubHp(ballet[BALLET_DAMAGE]);
								// メッセージ追加
								if (message == false)
								{
									string msg = StringUtil.Replace(Language.LT(
										"砲撃 <0>のﾀﾞﾒｰｼﾞ与えた!"),
										JString.ValueOf(ballet[BALLET_DAMAGE]));
									map_.AddMapHistory(msg, target);
									message = true;
								}
								
								if (stage_enemy.GetHp() > 0)
								{
									no_hit = false;
								}
								else
								{
									// state変更
									stage_enemy.ChangeState(6);
									apdat_.currentStage_.killCount_++;
								}
							}
							// If every enemy is down and the current stage passes CHECK_ESTER,
							// each downed enemy flagged FLAG_KYODAIKA but not yet
							// FLAG_KYODAIKA_DONE is revived. The DONE bit makes this happen at
							// most once per enemy. Its equipment level rises by
							// kyodaikaLevelBonus_, capped at DEFAULT_EQUIP_LEVEL_MAX, its HP is
							// refilled, and no_hit is cleared so the target is not defeated.
							if (no_hit == true)
							{
								// 巨大化
								for (int l = 0; l < target.stageEnemies_.Size(); l++)
								{
									StageHuman stage_enemy = target.stageEnemies_.ElementAt(l);
									if (stage_enemy.GetHp() <= 0 &&
										apdat_.currentStage_ != null &&
										apdat_.currentStage_.Check(PrmCircle.CHECK_ESTER))
									{
										if (BitUtil.Check(stage_enemy.human_.flag_,
												AppData.FLAG_KYODAIKA) == true &&
											BitUtil.Check(stage_enemy.human_.flag_,
												AppData.FLAG_KYODAIKA_DONE) == false)
										{
											stage_enemy.human_.equip_[0].level_ =
												AppData.ClampMax(stage_enemy.human_.equip_[0].level_ +
												apdat_.currentStage_.kyodaikaLevelBonus_,
												AppData.DEFAULT_EQUIP_LEVEL_MAX);
											stage_enemy.human_.flag_ =
												BitUtil.On(stage_enemy.human_.flag_,
												AppData.FLAG_KYODAIKA_DONE);
											stage_enemy.human_.ChangeState(19);
											stage_enemy.ChangeState(
												AppData.STAGE_HUMAN_READY);
											stage_enemy.SetHp(stage_enemy.GetHpMax());
											
											// Revival placement: x comes from
											// StageMap.GetEnemyPos(0,1), and y is 180 + VIEW_H -
											// 218. Size 2 or more shifts the enemy 37 left and 22
											// down and uses scale 3 instead of 5, so
											// overwriteScale_ becomes 300 or 500. The equipment's
											// own offsets are then added.
											float[] poss = StageMap.GetEnemyPos(0, 1);
											float sx = poss[0];
											float sy = 180 + (form.StageForm.VIEW_H - 218);
											stage_enemy.x_ = sx;
											stage_enemy.y_ = sy;
											int size = stage_enemy.GetSize();
											int scale = 5;
											if (size >= 2)
											{
												scale = 3;
											}
											if (size >= 2)
											{
												stage_enemy.x_ -= 37;
												stage_enemy.y_ += 22;
											}
											stage_enemy.x_ += stage_enemy.human_.
												equip_[0].equipData_.kyodaikaOffX_;
											stage_enemy.y_ += stage_enemy.human_.
												equip_[0].equipData_.kyodaikaOffY_;
											stage_enemy.flag_ = BitUtil.On(
												stage_enemy.flag_,
												8192);
											stage_enemy.overwriteScale_ =
												(int)(100 * scale);
											
											no_hit = false;
										}
									}
								}
							}
							
							// Defeat path. A target carrying FLAG_KYODAIKA clears the current
							// stage. The target loses its queue, visit and script, switches to
							// HUMAN_FWEAK with a 24-step wait command, and gets an effect at its
							// cell. The first defeat also runs event EV_MES_GEKISOU.
							if (no_hit == true)
							{
								if (BitUtil.Check(target.flag_,
										AppData.FLAG_KYODAIKA) &&
									apdat_.currentStage_ != null)
								{
									apdat_.currentStage_.ClearStage();
								}
								
								target.ClearQueue();
								target.ClearVisit();
								target.ClearScript();
								
								target.ChangeState(AppData.HUMAN_FWEAK);
								target.AddCommandWait(
									24, false);
								
								int[] pos = target.map_.
									GetCellLocation(target.x_, target.y_);
								apdat_.AddEffectGameAnimation(target.effects_,
									AppData.EFFECT_SANTEN,
									target.map_.mapchips_[pos[1]][pos[0]].drawX_,
									target.map_.mapchips_[pos[1]][pos[0]].drawY_,
									0);
								if (apdat_.CheckAlreadyEvent(
									AppData.EV_MES_GEKISOU) == false)
								{
									// 敵の激走魔法攻撃チュートリアルのSE
									apdat_.ExecEvent(
										AppData.EV_MES_GEKISOU, null, null);
								}
							}
						}
						
						// A shot is removed only once it has arrived; shots still waiting or in
						// flight stay for later frames.
						ballet_.RemoveElementAt(i);
					}
				}
			}
			// Once shots existed this frame, none remain and the cooldown has reached 0, the
			// cooldown restarts at the full BASE_COOLTIME.
			if (taihou && taihouWait_ == 0 && ballet_.Size() == 0)
			{
				ResetTaihouSecond();
			}
			
			// サイクル終了
			if (GetSaikutsuSecond() < 0)
			{
				// GetSaikutsuSecond returns -2 when no crop is planted, so pending crop arcs are
				// dropped whenever there is no crop or its timer has gone below zero.
				RemoveTimeDamage(TIME_DAMAGE_TYPE_SAIKUTSU);
			}
			
			// Build arcs are discarded once the build countdown has gone negative.
			if (buildWait_ < 0)
			{
				RemoveTimeDamage(TIME_DAMAGE_TYPE_BUILD);
			}
			
			// Only the branch below sets buildend; a completion reached through SubBuildSecond in
			// the time-damage loop above leaves this false.
			bool buildend = false;
			if (buildWait_ > 0 && be_destruct_ == false)
			{
				int buildFrame = GetBuildFrame();
				if (buildWait_ == 0)
				{
					// 通常建設終了
					BuildEnd();
					buildend = true;
					apdat_.frmGame_.ResetOffscreen();
				}
				else if (buildFrame != GetBuildFrame())
				{
					apdat_.frmGame_.ResetOffscreen();
				}
			}
			
			return buildend;
		}
		
		/// <summary>
		/// Automatic restocking, run only on a finished building that is not being destroyed. An
		/// empty field is replanted with the head of a sorted list of matching stocked items. A
		/// CHIP_TYPE_OPENEDBALLET building with a resident and free goods capacity crafts at most
		/// one good per call.
		/// </summary>
		public void ZidouHojuu()
		{
			// Does nothing while save flag INT_TOUKA_SHINZEN is 0 or INT_BUILD_FUKIDASHI is 1.
			if (apdat_.save_.ints[SaveData.INT_TOUKA_SHINZEN] == 0 ||
				apdat_.save_.ints[SaveData.INT_BUILD_FUKIDASHI] == 1)
			{
				return;
			}
			
			if (IsConstructing() == false && be_destruct_ == false)
			{
				ChipModel model = GetModel();
				
				if (model.type_ == AppData.CHIP_TYPE_HATAKE)
				{
					// IsWaitSaikutsu is true when no crop drop points at this building; together
					// with sozai_ == null, this means nothing is growing.
					if (IsWaitSaikutsu() && sozai_ == null)
					{
						Vector<ItemData> items = new Vector<ItemData>();
						
						// All three orderings use the same filter: a non-null item with a
						// material, stock above 0, and a material whose hatakeType_ equals the
						// model's. In this mode an item is inserted before the first entry with a
						// higher rank_, giving ascending rank. For example, ranks 3, 1, 2 become
						// 1, 2, 3, and ties keep array order.
						if (apdat_.save_.ints[SaveData.INT_ITEMUSE_SORT] ==
							SaveData.ITEMUSE_SORT_RANK_NONE)
						{
							for (int i = 0; i < apdat_.itemData_.Length; i++)
							{
								if (apdat_.itemData_[i] == null)
								{
									continue;
								}

								if (apdat_.itemData_[i].sozai_ == -1)
								{
									continue;
								}
								
								if (apdat_.itemData_[i].GetStock() <= 0)
								{
									continue;
								}
								
								SozaiData sozai = apdat_.sozaiData_[
									apdat_.itemData_[i].sozai_];
								if (sozai.hatakeType_ != model.hatakeType_)
								{
									continue;
								}
								
								// レアリティの高い順番にソート
								bool set = false;
								for (int j = 0; j < items.Size(); j++)
								{
									ItemData item = items.ElementAt(j);
									if (sozai.rank_ <
										apdat_.sozaiData_[item.sozai_].rank_)
									{
										items.InsertElementAt(
											apdat_.itemData_[i], j);
										set = true;
										break;
									}
								}
								
								if (!set)
								{
									items.AddElement(apdat_.itemData_[i]);
								}
							}
						}
						else if (apdat_.save_.ints[SaveData.INT_ITEMUSE_SORT] ==
							SaveData.ITEMUSE_SORT_RANK_SMALL)
						{
							// This mode inserts before the first entry with a lower rank_, so
							// ranks 3, 1, 2 become 3, 2, 1 and the highest rank comes first.
							for (int i = 0; i < apdat_.itemData_.Length; i++)
							{
								if (apdat_.itemData_[i] == null)
								{
									continue;
								}

								if (apdat_.itemData_[i].sozai_ == -1)
								{
									continue;
								}
								
								if (apdat_.itemData_[i].GetStock() <= 0)
								{
									continue;
								}
								
								SozaiData sozai = apdat_.sozaiData_[
									apdat_.itemData_[i].sozai_];
								if (sozai.hatakeType_ != model.hatakeType_)
								{
									continue;
								}
								
								// レアリティの低い順番にソート
								bool set = false;
								for (int j = 0; j < items.Size(); j++)
								{
									ItemData item = items.ElementAt(j);
									if (sozai.rank_ >
										apdat_.sozaiData_[item.sozai_].rank_)
									{
										items.InsertElementAt(
											apdat_.itemData_[i], j);
										set = true;
										break;
									}
								}
								
								if (!set)
								{
									items.AddElement(apdat_.itemData_[i]);
								}
							}
						}
						else if (apdat_.save_.ints[SaveData.INT_ITEMUSE_SORT] ==
							SaveData.ITEMUSE_SORT_LARGE)
						{
							// This mode inserts before the first entry with smaller stock, so the
							// most-stocked item comes first; equal stocks keep array order.
							for (int i = 0; i < apdat_.itemData_.Length; i++)
							{
								if (apdat_.itemData_[i] == null)
								{
									continue;
								}

								if (apdat_.itemData_[i].sozai_ == -1)
								{
									continue;
								}
								
								if (apdat_.itemData_[i].GetStock() <= 0)
								{
									continue;
								}
								
								SozaiData sozai = apdat_.sozaiData_[
									apdat_.itemData_[i].sozai_];
								if (sozai.hatakeType_ != model.hatakeType_)
								{
									continue;
								}
								
								// 在庫の多い順番にソート
								bool set = false;
								for (int j = 0; j < items.Size(); j++)
								{
									ItemData item = items.ElementAt(j);
									if (apdat_.itemData_[i].GetStock() >
										item.GetStock())
									{
										items.InsertElementAt(
											apdat_.itemData_[i], j);
										set = true;
										break;
									}
								}
								
								if (!set)
								{
									items.AddElement(apdat_.itemData_[i]);
								}
							}
						}
						
						// Only the head of the list is planted, and it costs one stock. An empty
						// list, or any sort setting not handled above, plants nothing.
						if (items.Size() > 0)
						{
							ItemData item = items.FirstElement();
							MakeHatakeObject(item.sozai_);
							item.SubStock(1);
						}
					}
				}
				else if (model.type_ == AppData.CHIP_TYPE_OPENEDBALLET &&
					resident_ != null)
				{
					// The capacity is the model's syouhinStockNum_ plus the sum of child bonus 3.
					int limit = GetSyouhinLimit();
					if (syouhin_.Size() < limit)
					{
						Vector<SozaiData> sozais = new Vector<SozaiData>();
						
						// 素材リスト
						if (apdat_.save_.ints[SaveData.INT_ITEMUSE_SORT] ==
							SaveData.ITEMUSE_SORT_RANK_NONE)
						{
							// Candidates are non-null, stocked materials with auto_ set. This mode
							// gives ascending rank_, and within an equal rank the larger stock
							// goes first; for example, (rank 1, stock 2) and then (rank 1, stock
							// 5) end up ordered stock 5 before stock 2.
							for (int i = 0; i < apdat_.sozaiData_.Length; i++)
							{
								if (apdat_.sozaiData_[i] == null)
								{
									continue;
								}
								if (apdat_.sozaiData_[i].GetStock() <= 0)
								{
									continue;
								}
								if (apdat_.sozaiData_[i].auto_ == false)
								{
									continue;
								}
								
								bool set = false;
								for (int j = 0; j < sozais.Size(); j++)
								{
									SozaiData sozai = sozais.ElementAt(j);
									if (apdat_.sozaiData_[i].rank_ < sozai.rank_)
									{
										sozais.InsertElementAt(
											apdat_.sozaiData_[i], j);
										set = true;
										break;
									}
									else if (apdat_.sozaiData_[i].rank_ ==
										sozai.rank_)
									{
										if (apdat_.sozaiData_[i].GetStock() >
											sozai.GetStock())
										{
											sozais.InsertElementAt(
												apdat_.sozaiData_[i], j);
											set = true;
											break;
										}
									}
								}
								
								if (!set)
								{
									sozais.AddElement(
										apdat_.sozaiData_[i]);
								}
							}
						}
						else if (apdat_.save_.ints[SaveData.INT_ITEMUSE_SORT] ==
							SaveData.ITEMUSE_SORT_RANK_SMALL)
						{
							// Descending rank_, with larger stock first within an equal rank.
							for (int i = 0; i < apdat_.sozaiData_.Length; i++)
							{
								if (apdat_.sozaiData_[i] == null)
								{
									continue;
								}
								if (apdat_.sozaiData_[i].GetStock() <= 0)
								{
									continue;
								}
								if (apdat_.sozaiData_[i].auto_ == false)
								{
									continue;
								}
								
								bool set = false;
								for (int j = 0; j < sozais.Size(); j++)
								{
									SozaiData sozai = sozais.ElementAt(j);
									if (apdat_.sozaiData_[i].rank_ > sozai.rank_)
									{
										sozais.InsertElementAt(
											apdat_.sozaiData_[i], j);
										set = true;
										break;
									}
									else if (apdat_.sozaiData_[i].rank_ ==
										sozai.rank_)
									{
										if (apdat_.sozaiData_[i].GetStock() >
											sozai.GetStock())
										{
											sozais.InsertElementAt(
												apdat_.sozaiData_[i], j);
											set = true;
											break;
										}
									}
								}
								
								if (!set)
								{
									sozais.AddElement(
										apdat_.sozaiData_[i]);
								}
							}
						}
						else if (apdat_.save_.ints[SaveData.INT_ITEMUSE_SORT] ==
							SaveData.ITEMUSE_SORT_LARGE)
						{
							// Ordered by stock alone, largest first; rank is ignored in this mode.
							for (int i = 0; i < apdat_.sozaiData_.Length; i++)
							{
								if (apdat_.sozaiData_[i] == null)
								{
									continue;
								}
								if (apdat_.sozaiData_[i].GetStock() <= 0)
								{
									continue;
								}
								if (apdat_.sozaiData_[i].auto_ == false)
								{
									continue;
								}
								
								bool set = false;
								for (int j = 0; j < sozais.Size(); j++)
								{
									SozaiData sozai = sozais.ElementAt(j);
									if (apdat_.sozaiData_[i].GetStock() >
										sozai.GetStock())
									{
										sozais.InsertElementAt(
											apdat_.sozaiData_[i], j);
										set = true;
										break;
									}
								}
								
								if (!set)
								{
									sozais.AddElement(
										apdat_.sozaiData_[i]);
								}
							}
						}
						
						// 製作存在判定
						if (sozais.Size() > 0)
						{
							// Materials are tried in sorted order. For each one, recipes in
							// SYOUHIN_STATE_OK are scanned, and a recipe qualifies if it lists
							// this material and every other listed material is present in sozais.
							// The first qualifying recipe for the earliest material is crafted.
							// Only presence is checked, and one stock is subtracted per listed
							// slot.
							for (int i = 0; i < sozais.Size(); i++)
							{
								SozaiData sozai = sozais.ElementAt(i);
								bool succ_build = false;
								for (int j = 0; j < apdat_.syouhinData_.Length; j++)
								{
									if (apdat_.syouhinData_[j] == null)
									{
										continue;
									}
									if (apdat_.syouhinData_[j].state_ != AppData.SYOUHIN_STATE_OK)
									{
										continue;
									}
									
									// Reset for every recipe so that a partial match from the
									// previous recipe does not carry over.
									succ_build = false;
									for (int k = 0; k < apdat_.syouhinData_[j].sozai_.Length; k++)
									{
										if (apdat_.syouhinData_[j].sozai_[k] == sozai.id_)
										{
											succ_build = true;
											for (int l = 0; l < apdat_.syouhinData_[j].sozai_.Length; l++)
											{
												if (k == l)
												{
													continue;
												}
												SozaiData sozai2 = apdat_.sozaiData_[apdat_.syouhinData_[j].sozai_[l]];
												if (!sozais.Contains(sozai2))
												{
													succ_build = false;
												}
											}
											if (succ_build)
											{
												break;
											}
										}
									}
									// The new good is bound to this building, and the inner break
									// plus the outer succ_build check stop the search after this
									// single craft.
									if (succ_build)
									{
										// 製作成功
										SyouhinObject syouhin =
											new SyouhinObject(j, this);
										syouhin_.AddElement(syouhin);
										// 素材の消費
										for (int k = 0; k < apdat_.syouhinData_[j].sozai_.Length; k++)
										{
											SozaiData sozai2 = apdat_.sozaiData_[apdat_.syouhinData_[j].sozai_[k]];
											sozai2.SubStock(1);
										}
										break;
									}
								}
								if (succ_build)
								{
									break;
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Aims from the pivot, taken from the CENTER layer offset moved 7 pixels down, toward the
		/// target (x,y). Atan2 gives degrees in the range -180 to 180, with screen y growing
		/// downward: a target directly right gives 0 and one directly below gives 90. Graph.Easing
		/// then moves from start_rotate toward that angle with arguments 16 and 80 at the shot's
		/// current frame.
		/// </summary>
		public int CalcRotate(int x, int y, int start_rotate,
			int ballet_frame)
		{
			MapChip mapChip = GetMapChip();
			int[] sprite3 = apdat_.resChip_.seb[model_.seb_].
				GetSprite(0, TAIHOU003_LAY_CENTER);
			float sx = mapChip.drawX_ + sprite3[6];
			float sy = mapChip.drawY_ + sprite3[7] + 7;
			
			float px = x - sx;
			float py = y - sy;
			
			// Atan2 already lies within ±180, so the % 360 leaves the value unchanged.
			double r = JMath.ToDegrees(System.Math.Atan2(py, px));
			r = r % 360;
			
			return Graph.Easing(start_rotate, (int)r, 16, ballet_frame,
				80);
		}
		
		/// <summary>
		/// With rotate set, the model passes through ConvertRotateModel; GetUpkeep, GetDestructCost
		/// and Check read costs and flags through that variant.
		/// </summary>
		public ChipModel GetModel(bool rotate)
		{
			if (rotate)
			{
				return apdat_.ConvertRotateModel(model_);
			}
			return model_;
		}
		
		public ChipModel GetModel()
		{
			return model_;
		}
		
		/// <summary>
		/// Returns -1 when there is no model, the same value Serialize writes for a missing model.
		/// </summary>
		public int GetModelId()
		{
			if (model_ == null)
			{
				return -1;
			}
			return model_.id_;
		}
		
		public void SetModelId(int id)
		{
			SetModelId(id, frame_);
		}
		
		/// <summary>
		/// An id of -1, or one past the end of chipModels_, yields no model. A call that changes
		/// neither model nor frame returns before any side effect. Otherwise the bubble is cleared,
		/// and the child array is re-created, discarding existing children, when the rotated model
		/// carries FLAG_CHILD. map_ must already be set.
		/// </summary>
		public void SetModelId(int id, int frame)
		{
			ChipModel model;
			if (id == -1)
			{
				model = null;
			}
			else if (id >= apdat_.chipModels_.Length)
			{
				model = null;
			}
			else
			{
				model = apdat_.chipModels_[id];
			}
			
			if (model == model_ && frame == frame_)
			{
				return;
			}
			
			model_ = model;
			frame_ = frame;
			
			fukidashiNo_ = AppData.FUKI.MAX;
			
			// Only the FLAG_CHILD test uses the rotated model; model_ keeps the unrotated one.
			model = apdat_.ConvertRotateModel(model);
			
			if (model != null && model.Check(ChipModel.FLAG_CHILD))
			{
				InitChildBuilding();
			}
			
			// Redraw and model-table refresh are skipped while the map is loading or has update_
			// off, for example during Deserialize.
			if (map_.loading_ == false && map_.update_)
			{
				apdat_.frmGame_.ResetOffscreen();
				map_.UpdateModelTable();
			}
		}
		
		public int GetFrame()
		{
			return frame_;
		}
		
		/// <summary>
		/// The offscreen buffer is reset only when the frame actually changes.
		/// </summary>
		public void SetFrame(int frame)
		{
			if (frame_ != frame)
			{
				apdat_.frmGame_.ResetOffscreen();
			}
			
			frame_ = frame;
		}
		
		public void BuildEnd()
		{
			BuildEnd(false);
		}
		
		/// <summary>
		/// Finishes construction: buildWait_ goes to 0 and each footprint chip is told
		/// BuildEnd(skip). When the map is live, one build-effect entry is queued for each positive
		/// parameter 0 to 4, combinations are recomputed with popups, and the completion animation
		/// and history line are added. With no model, only the wait is cleared.
		/// </summary>
		public void BuildEnd(bool skip)
		{
			ChipModel model = GetModel();
			
			buildWait_ = 0;
			if (model == null)
			{
				return;
			}
			
			// The footprint extends from the anchor toward smaller x and y, for example a 2x2
			// model at (5,5) covers x 4..5 and y 4..5.
			for (int y = 0; y < model.GetHeightNum(); y++)
			{
				for (int x = 0; x < model.GetWidthNum(); x++)
				{
					int ax = xi_ - x;
					int ay = yi_ - y;
					
					map_.mapchips_[ay][ax].BuildEnd(skip);
				}
			}
			
			// Only buildings on the town map count toward the model's buildNum_.
			if (map_ == apdat_.scene_.GetTownMap())
			{
				model.buildNum_ = AppData.ClampMax(
					model.buildNum_ + 1, int.MaxValue);
			}
			
			if (map_.loading_ == false && map_.update_)
			{
				int[] build_effect = null;

				// Every entry queued by this call shares this id; the static counter itself is not
				// advanced here.
				int buildEffectId = (AppData.buildEffectId_ + 1) %
					int.MaxValue;
				// Entries are inserted at the front, so after all five the highest parameter index
				// sits first in buildEffects_.
				if (GetParam(0) > 0)
				{
					build_effect = new int[] { buildEffectId, 0, 0,
						GetParam(0) };
				}
				if (build_effect != null)
				{
					apdat_.buildEffects_.InsertElementAt(
						build_effect, 0);
				}
				
				build_effect = null;
				
				if (GetParam(1) > 0)
				{
					build_effect = new int[] { buildEffectId, 0, 1,
						GetParam(1) };
				}
				if (build_effect != null)
				{
					apdat_.buildEffects_.InsertElementAt(
						build_effect, 0);
				}
				
				build_effect = null;
				
				if (GetParam(2) > 0)
				{
					build_effect = new int[] { buildEffectId, 0, 2,
						GetParam(2) };
				}
				if (build_effect != null)
				{
					apdat_.buildEffects_.InsertElementAt(
						build_effect, 0);
				}
				
				build_effect = null;
				
				if (GetParam(3) > 0)
				{
					build_effect = new int[] { buildEffectId, 0, 3,
						GetParam(3) };
				}
				if (build_effect != null)
				{
					apdat_.buildEffects_.InsertElementAt(
						build_effect, 0);
				}
				build_effect = null;
				
				if (GetParam(4) > 0)
				{
					build_effect = new int[] { buildEffectId, 0, 4,
						GetParam(4) };
				}
				if (build_effect != null)
				{
					apdat_.buildEffects_.InsertElementAt(
						build_effect, 0);
				}
				build_effect = null;
				
				// On a loading or non-updating map, combinations are still recomputed but without
				// popups.
				UpdateCombinations(this, true);
			}
			else
			{
				UpdateCombinations(this, false);
			}
			
			if (map_.loading_ == false && map_.update_)
			{
				map_.UpdateModelTable();
				apdat_.frmGame_.ResetOffscreen();
				
				// The popup sits at drawX+30 and drawY+15-20. Models with FLAG_TOP_TRICK use the
				// chip's use position instead, raised by 35.
				int px = GetMapChip().drawX_ + FUKIDASHI_HEIGHT;
				int py = GetMapChip().drawY_ + 15 -
					BUILDFRAME_END;
				if (model.Check(ChipModel.FLAG_TOP_TRICK))
				{
					int[] uses = GetMapChip().GetUsePos();
					px = uses[0];
					py = uses[1] - 15 - BUILDFRAME_END;
				}
				
				apdat_.AddEffectGameAnimation(apdat_.effect_, 25,
					px, py, 10 * 1);
				
				// キラキラ
				apdat_.AddEffectStar(apdat_.effect_,
					px,
					py, 0);
				
				if (log_)
				{
					string message = StringUtil.Replace(Language.LT(
						"『<0>』 完成!"), model.name_);
					map_.AddMapHistory(message, null);
				}
				
				map_.UpdateMichiganai();
			}
			// HP is refilled last, after the combinations are rebuilt, so combination and child HP
			// bonuses are included in the new maximum.
			hp_ = GetHpMax();
		}
		
		// 子建物の追加
		public void AddChildBuilding(ChipModel model, int index)
		{
			// Finds the sprite layer for slot index by counting layers of type 1 to 4 in order.
			// Types 2 and 4 use frame 7, and types 1 and 3 use frame 4. For example, layer types
			// [0,1,3,2] with index 2 select layer 3, which has type 2 and so frame 7.
			int frameIndex = 0;
			int[][] sprites = apdat_.resChip_.seb[GetModel().seb_].
				GetSprites(GetFrame());
			int frame = 4;
			int index_layer = -1;
			for (int j = 0; j < sprites.Length; j++)
			{
				int[] sprite = sprites[j];
				if (sprite[ResChipSprite.TYPE] == 1 ||
					sprite[ResChipSprite.TYPE] == 2 ||
					sprite[ResChipSprite.TYPE] == 3 ||
					sprite[ResChipSprite.TYPE] == 4)
				{
					if (frameIndex == index)
					{
						if (sprite[ResChipSprite.TYPE] == 2 ||
							sprite[ResChipSprite.TYPE] == 4)
						{
							frame += 3;
						}
						index_layer = j;
					}
					frameIndex++;
				}
			}
			
			if (map_ == apdat_.scene_.GetTownMap())
			{
				model.buildNum_ = AppData.ClampMax(model.buildNum_ + 1,
					int.MaxValue);
			}
			
			// The child is a detached Building that shares map_, is flagged child_ and keeps
			// anchor 0,0. It replaces whatever occupied the slot.
			Building child = new Building();
			child.map_ = map_;
			child.child_ = true;
			child.SetModelId(model.id_);
			child.SetFrame(frame);
			children_[index] = child;
			// While the map is loading, as during Deserialize, only the child is stored: no
			// effects, no HP change and no build-effect entries.
			if (map_.loading_ == false)
			{
				int ex = GetMapChip().drawX_ + sprites[index_layer][6] + BUILDFRAME_END;
				int ey = GetMapChip().drawY_ + sprites[index_layer][7];
				
				apdat_.AddEffectBuild(apdat_.effect_,
					GetMapChip().drawX_,
					GetMapChip().drawY_,
					GetModel().GetWidthNum(),
					GetModel().GetHeightNum(),
					0);
				apdat_.AddEffectGameAnimation(apdat_.effect_, 25,
					ex, ey,
					10);
				
				// キラキラ
				apdat_.AddEffectStar(apdat_.effect_,
					ex,
					ey, 0);
				
				// Popup timing starts at the max frame of animation 25 plus 10. Each positive
				// child parameter gets a delay of 30 per earlier popup plus 10 on top of that
				// start. For example, with a max frame of 40 and two parameters the delays are 60
				// and 90, the start then becomes 50+3*30+10 = 150, and child bonuses follow at
				// 160.
				int base_effect_duration = apdat_.resGame_.seb[25].GetMaxFrame() + 10;
				int base_effect_index = 0;
				for (int j = 0; j < 5; j++)
				{
					if (model.GetParam(j) <= 0)
					{
						continue;
					}
					int[] uses = GetMapChip().GetUsePos();
					apdat_.AddEffectCombination(apdat_.effect_,
						uses[0], uses[1] - 15 - FUKIDASHI_HEIGHT + 18,
						j, model.GetParam(j), base_effect_index * FUKIDASHI_HEIGHT + 10 + base_effect_duration);
					base_effect_index++;
				}
				base_effect_duration += (base_effect_index + 1) * FUKIDASHI_HEIGHT + 10;
				bool first_bonus = false;
				for (int j = 0; j < model.childBonus_.Length; j++)
				{
					if (model.childBonus_[j] <= 0)
					{
						continue;
					}
					int[] uses = GetMapChip().GetUsePos();
					apdat_.AddEffectChipBonus(apdat_.effect_,
						uses[0], uses[1] - 15,
						j, model.childBonus_[j], base_effect_duration + 10);
					if (!first_bonus)
					{
						apdat_.AddEffectFindChipBonus(apdat_.effect_, uses[0], uses[1] - 15, base_effect_duration);
						first_bonus = true;
					}
				}
				
				// Outside a stage HP is refilled to the new maximum; during a stage it is only
				// capped, so damage already taken persists.
				if (apdat_.currentStage_ == null)
				{
					hp_ = GetHpMax();
				}
				else
				{
					hp_ = AppData.ClampMax(hp_, GetHpMax());
				}

				// Queues the same five build-effect entries as BuildEnd, using the child's own
				// parameters.
				int[] build_effect = null;

				int buildEffectId = (AppData.buildEffectId_ + 1) % int.MaxValue;
				
				if (child.GetParam(0) > 0)
				{
					build_effect = new int[] { buildEffectId, 0, 0,
						child.GetParam(0) };
				}
				if (build_effect != null)
				{
					apdat_.buildEffects_.InsertElementAt(
						build_effect, 0);
				}
				build_effect = null;
				
				if (child.GetParam(1) > 0)
				{
					build_effect = new int[] { buildEffectId, 0, 1,
						child.GetParam(1) };
				}
				if (build_effect != null)
				{
					apdat_.buildEffects_.InsertElementAt(
						build_effect, 0);
				}
				build_effect = null;
				
				if (child.GetParam(2) > 0)
				{
					build_effect = new int[] { buildEffectId, 0, 2,
						child.GetParam(2) };
				}
				if (build_effect != null)
				{
					apdat_.buildEffects_.InsertElementAt(
						build_effect, 0);
				}
				build_effect = null;
				
				if (child.GetParam(3) > 0)
				{
					build_effect = new int[] { buildEffectId, 0, 3,
						child.GetParam(3) };
				}
				if (build_effect != null)
				{
					apdat_.buildEffects_.InsertElementAt(
						build_effect, 0);
				}
				build_effect = null;
				
				if (child.GetParam(4) > 0)
				{
					build_effect = new int[] { buildEffectId, 0, 4,
						child.GetParam(4) };
				}
				if (build_effect != null)
				{
					apdat_.buildEffects_.InsertElementAt(
						build_effect, 0);
				}
				build_effect = null;
			}
		}
		
		// 子建物の破壊
		public void DestructChildBuilding(int index)
		{
			// The slot must hold a child, because its parameters are read below. Clearing the slot
			// first keeps the removed child's bonuses out of GetHpMax.
			Building child = children_[index];
			children_[index] = null;
			
			// Same HP rule as when a child is added: refilled outside a stage, capped during one.
			if (apdat_.currentStage_ == null)
			{
				hp_ = GetHpMax();
			}
			else
			{
				hp_ = AppData.ClampMax(hp_, GetHpMax());
			}
			
			int p0 = apdat_.GetBuildParamAll(0);
			int p1 = apdat_.GetBuildParamAll(1);
			int p2 = apdat_.GetBuildParamAll(2);
			int p3 = apdat_.GetBuildParamAll(3);
			int p4 = apdat_.GetBuildParamAll(4);
			int[] build_effect = null;
			
			// Entries carry negated child parameters, so the queued effects show the loss of what
			// AddChildBuilding added.
			int buildEffectId = (AppData.buildEffectId_ + 1) % int.MaxValue;
			if (child.GetParam(0) > 0)
			{
				build_effect = new int[] { buildEffectId, 0, 0,
					-child.GetParam(0) };
			}
			if (build_effect != null)
			{
				apdat_.buildEffects_.InsertElementAt(
					build_effect, 0);
			}
			build_effect = null;
			
			if (child.GetParam(1) > 0)
			{
				build_effect = new int[] { buildEffectId, 0, 1,
					-child.GetParam(1) };
			}
			if (build_effect != null)
			{
				apdat_.buildEffects_.InsertElementAt(
					build_effect, 0);
			}
			build_effect = null;
			
			if (child.GetParam(2) > 0)
			{
				build_effect = new int[] { buildEffectId, 0, 2,
					-child.GetParam(2) };
			}
			if (build_effect != null)
			{
				apdat_.buildEffects_.InsertElementAt(
					build_effect, 0);
			}
			build_effect = null;
			
			if (child.GetParam(3) > 0)
			{
				build_effect = new int[] { buildEffectId, 0, 3,
					-child.GetParam(3) };
			}
			if (build_effect != null)
			{
				apdat_.buildEffects_.InsertElementAt(
					build_effect, 0);
			}
			build_effect = null;
			
			if (child.GetParam(4) > 0)
			{
				build_effect = new int[] { buildEffectId, 0, 4,
					-child.GetParam(4) };
			}
			if (build_effect != null)
			{
				apdat_.buildEffects_.InsertElementAt(
					build_effect, 0);
			}
			build_effect = null;
		}
		
		/// <summary>
		/// Sizes the slot array to the number of type 1 to 4 layers in the current frame of the
		/// unrotated model's sprite set, and every slot starts empty.
		/// </summary>
		private void InitChildBuilding()
		{
			int numFrame = 0;
			int[][] sprites = apdat_.resChip_.seb[GetModel().seb_].
				GetSprites(GetFrame());
			for (int j = 0; j < sprites.Length; j++)
			{
				int[] sprite = sprites[j];
				if (sprite[ResChipSprite.TYPE] == 1 ||
					sprite[ResChipSprite.TYPE] == 2 ||
					sprite[ResChipSprite.TYPE] == 3 ||
					sprite[ResChipSprite.TYPE] == 4)
				{
					numFrame++;
				}
			}
			children_ = new Building[numFrame];
		}
		
		public void DestructEnd()
		{
			DestructEnd(true);
		}
		
		/// <summary>
		/// Tears the building down in order: it detaches its drops, hiding any that are visible,
		/// sends humans back, clears the resident and the human list, lets each footprint chip run
		/// DestructEnd, and finally removes itself from map_.buildings_. A model is required, since
		/// its footprint size is read.
		/// </summary>
		public void DestructEnd(bool smoke)
		{
			ChipModel model = GetModel();
			
			// 落下物の処理
			for (int i = drops_.Size() - 1; i >= 0; i--)
			{
				DropObject drop = drops_.ElementAt(i);
				
				if (drop.building_ == this)
				{
					if (drop.state_ ==
						DropObject.STATE_VISIBLE)
					{
						map_.RemoveDropObject(drop);
					}
					drop.building_ = null;
				}
			}
			// Humans are sent back before the list is cleared so that ReturnHumans can still walk
			// humans_.
			ReturnHumans(false);

			if (resident_ != null)
			{
				SetResident(null);
			}
			
			humans_.RemoveAllElements();
			
			for (int y = 0; y < model.GetHeightNum(); y++)
			{
				for (int x = 0; x < model.GetWidthNum(); x++)
				{
					int ax = xi_ - x;
					int ay = yi_ - y;
					
					MapChip mapChip = map_.mapchips_[ay][ax];
					mapChip.DestructEnd(smoke);
				}
			}
			
			map_.buildings_.RemoveElement(this);
			if (map_.loading_ == false && map_.update_)
			{
				map_.UpdateModelTable();
				apdat_.frmGame_.ResetOffscreen();
			}
		}

		/// <summary>
		/// Three passes can return a human. The first covers attached humans, skipping enemies,
		/// stage humans, border characters and those in HUMAN_XDIRECT. The second covers any human
		/// on this map whose queued cell belongs to this building. The third covers the resident
		/// while it is returning.
		/// </summary>
		public void ReturnHumans(bool bikkuri)
		{
			// borderオブジェクトはBuildingが管理していないオブジェクトに対して作られている
			for (int i = humans_.Size() - 1; i >= 0; i--)
			{
				// Walks backward over humans_ from the end.
				Human human = humans_.ElementAt(i);
				
				if (human.type_ == Human.TYPE_ENEMY)
				{
					continue;
				}
				if (human.type_ == Human.TYPE_STAGE)
				{
					continue;
				}
				if (human.characterIndex_ == AppData.HUMAN_BORDER)
				{
					continue;
				}
				if (human.state_ == AppData.HUMAN_XDIRECT)
				{
					// それしか歩けない
					continue;
				}
				
				ReturnHuman(human, bikkuri);
			}
			
			// 住人、住人移動中に限らず行動対象としている行動予約のない人、visitでしか
			// 把握していない住人を戻す
			for (int i = apdat_.humans_.Size() - 1; i >= 0; i--)
			{
				// Humans with queueXi_ -1 have nothing queued and are skipped before the grid
				// lookup.
				Human human = apdat_.humans_.ElementAt(i);
				if (human.map_ != map_)
				{
					continue;
				}
				if (human.queueXi_ == -1)
				{
					continue;
				}
				
				Building build = map_.mapchips_[human.queueYi_][
					human.queueXi_].GetBuilding();
				if (this == build)
				{
					ReturnHuman(human, bikkuri);
				}
			}
			
			// 戻り中のみ
			if (resident_ != null && resident_.state_ == AppData.HUMAN_RETURN)
			{
				// A resident in any other state is left alone here.
				ReturnHuman(resident_, bikkuri);
			}
		}
		
		/// <summary>
		/// Clears the human's queue, script and visit, stands it up and lets Action pick a new
		/// task; if Action returns false it heads for the exit. Stamina is refilled and its effects
		/// are cleared, and bikkuri adds the startled timer.
		/// </summary>
		public void ReturnHuman(Human human, bool bikkuri)
		{
			human.ClearQueue();
			human.ClearScript();
			human.visit_ = null;
			
			human.ChangeState(AppData.HUMAN_STAND);
			if (human.Action() == false)
			{
				human.ReturnExit();
			}
			if (bikkuri)
			{
				human.bikkuriFrame_ = AppData.BIKKURI_DURATION;
			}
			human.stamina_ = human.GetStaminaLimit();
			if (human.effects_ != null)
			{
				human.effects_.RemoveAllElements();
			}
		}
		
		/// <summary>
		/// Upkeep and removal cost come from the rotated model, which must be non-null.
		/// </summary>
		public int GetUpkeep()
		{
			return GetModel(true).upkeep_;
		}
		
		public int GetDestructCost()
		{
			return GetModel(true).removal_;
		}
		
		/// <summary>
		/// Returns false when there is no model rather than throwing.
		/// </summary>
		public bool Check(int flag)
		{
			ChipModel model = GetModel(true);
			if (model == null)
			{
				return false;
			}
			return model.Check(flag);
		}
		
		public bool IsConstructing()
		{
			return buildWait_ > 0;
		}
		
		/// <summary>
		/// Field order and widths must match Deserialize exactly. Model id, waits, human indices,
		/// resident and child ids are shorts; frame, coordinates and list counts are single bytes.
		/// time_damage_ and combinations_ are not written, and DeserializeFinal recomputes
		/// combinations.
		/// </summary>
		public void Serialize(OutputStream os)
		{
			short save = -1;
			if (model_ != null)
			{
				save = (short)model_.id_;
			}
			StreamUtil.WriteShort(os, save);
			StreamUtil.WriteByte(os, (sbyte)frame_);
			StreamUtil.WriteInt(os, no_);
			StreamUtil.WriteShort(os, (short)buildWait_);
			StreamUtil.WriteShort(os, (short)buildMaxWait_);
			StreamUtil.WriteByte(os, (sbyte)xi_);
			StreamUtil.WriteByte(os, (sbyte)yi_);
			// Humans are saved as indexes into the global list, so loading must restore
			// apdat_.humans_ in the same order.
			StreamUtil.WriteByte(os, (sbyte)humans_.Size());
			for (int i = 0; i < humans_.Size(); i++)
			{
				StreamUtil.WriteShort(os, (short)apdat_.humans_.IndexOf(
					humans_.ElementAt(i)));
			}
			StreamUtil.WriteLong(os, taihouWait_);
			// The resident is stored as its global index, and DeserializeFinal reads -1 back as no
			// resident.
			StreamUtil.WriteShort(os, (short)apdat_.humans_.IndexOf(resident_));
			StreamUtil.WriteInt(os, rotate_);
			StreamUtil.WriteByte(os, (sbyte)syouhin_.Size());
			for (int i = 0; i < syouhin_.Size(); i++)
			{
				SyouhinObject syouhin = syouhin_.ElementAt(i);
				syouhin.Serialize(os);
			}
			
			save = -1;
			if (sozai_ != null)
			{
				save = (short)sozai_.id_;
			}
			StreamUtil.WriteShort(os, save);
			
			// One short per slot, with -1 for an empty slot, so empty slots keep their positions.
			StreamUtil.WriteByte(os, (sbyte)(children_ == null ? 0 : children_.Length));
			for (int i = 0; children_ != null && i < children_.Length; i++)
			{
				save = -1;
				if (children_[i] != null)
				{
					save = (short)(children_[i].GetModelId());
				}
				StreamUtil.WriteShort(os, save);
			}
			
			StreamUtil.WriteInt(os, hp_);
			StreamUtil.WriteLong(os, useSecond_);
			StreamUtil.WriteShort(os, (short)fukidashiTime_);
			StreamUtil.WriteShort(os, (short)fukidashiTimeMax_);
			StreamUtil.WriteShort(os, (short)fukidashiNo_);
			
			// Each shot is written as its length followed by its ints, so records of any length
			// round-trip.
			StreamUtil.WriteShort(os, (short)ballet_.Size());
			for (int i = 0; i < ballet_.Size(); i++)
			{
				int[] data = ballet_.ElementAt(i);
				StreamUtil.WriteByte(os, (sbyte)data.Length);
				for (int j = 0; j < data.Length; j++)
				{
					StreamUtil.WriteInt(os, data[j]);
				}
			}
			
			StreamUtil.WriteInt(os, damageFrame_);
			StreamUtil.WriteInt(os, buildFrame_);
			StreamUtil.WriteInt(os, animFrame_);
			
			StreamUtil.WriteBoolean(os, be_destruct_);
			StreamUtil.WriteBoolean(os, michiganai_);
		}
		
		/// <summary>
		/// Mirrors Serialize field by field. map_ must be set beforehand, because goods and
		/// children use it and SetModelId reads it. Human references are only recorded here, as
		/// indices; DeserializeFinal resolves them later.
		/// </summary>
		public void Deserialize(InputStream stream)
		{
			int no_model = StreamUtil.ReadShort(stream);
			frame_ = StreamUtil.ReadByte(stream);
			no_ = StreamUtil.ReadInt(stream);
			
			buildWait_ = StreamUtil.ReadShort(stream);
			buildMaxWait_ = StreamUtil.ReadShort(stream);
			xi_ = StreamUtil.ReadByte(stream);
			yi_ = StreamUtil.ReadByte(stream);
			
			// The count is read before the model is set, but the indices that follow are read
			// after SetModelId, which matches the write order.
			int humans = StreamUtil.ReadByte(stream);
			
			// Runs while the map is loading, so no redraw happens; with a FLAG_CHILD model it
			// allocates a child array that is replaced below.
			SetModelId(no_model, frame_);
			
			// A negative count read back from the byte gives an empty index array instead of a
			// failure.
			if (humans >= 0)
			{
				deserializeHumans_ = new int[humans];
				for (int i = 0; i < deserializeHumans_.Length; i++)
				{
					deserializeHumans_[i] = StreamUtil.ReadShort(stream);
				}
			}
			else
			{
				deserializeHumans_ = new int[0];
			}
			
			taihouWait_ = StreamUtil.ReadLong(stream);
			
			deserializeResident_ = StreamUtil.ReadShort(stream);
			
			rotate_ = StreamUtil.ReadInt(stream);
			
			// The humans variable is reused here as the goods count.
			humans = StreamUtil.ReadByte(stream);
			for (int i = 0; i < humans; i++)
			{
				SyouhinObject syouhin = new SyouhinObject();
				syouhin.map_ = map_;
				syouhin.Deserialize(stream);
				syouhin_.AddElement(syouhin);
			}
			
			no_model = StreamUtil.ReadShort(stream);
			// -1 means no crop material.
			if (no_model != -1)
			{
				sozai_ = apdat_.sozaiData_[no_model];
			}
			
			// 子持ちか
			humans = StreamUtil.ReadByte(stream);
			// Children are re-created from their saved model ids through AddChildBuilding; empty
			// slots stay null.
			children_ = new Building[humans];
			for (int i = 0; i < humans; i++)
			{
				no_model = StreamUtil.ReadShort(stream);
				// NULLチェック
				if (no_model == -1)
				{
					continue;
				}
				
				AddChildBuilding(apdat_.chipModels_[no_model], i);
			}
			
			// hp_ is read after the children, so any HP change made while adding them is
			// overwritten by the saved value.
			hp_ = StreamUtil.ReadInt(stream);
			useSecond_ = StreamUtil.ReadLong(stream);
			fukidashiTime_ = StreamUtil.ReadShort(stream);
			fukidashiTimeMax_ = StreamUtil.ReadShort(stream);
			fukidashiNo_ = (AppData.FUKI)StreamUtil.ReadShort(stream);
			
			// Number of shot records, stored as a short.
			humans = StreamUtil.ReadShort(stream);
			for (int i = 0; i < humans; i++)
			{
				int len = StreamUtil.ReadByte(stream);
				int[] data = new int[len];
				for (int j = 0; j < len; j++)
				{
					data[j] = StreamUtil.ReadInt(stream);
				}
				ballet_.AddElement(data);
			}
			
			damageFrame_ = StreamUtil.ReadInt(stream);
			buildFrame_ = StreamUtil.ReadInt(stream);
			animFrame_ = StreamUtil.ReadInt(stream);
			
			be_destruct_ = StreamUtil.ReadBoolean(stream);
			
			michiganai_ = StreamUtil.ReadBoolean(stream);
		}

		/// <summary>
		/// Completes loading once the global human list exists. Combinations are recomputed without
		/// popups, saved indices become references, duplicates are dropped, and only humans whose
		/// queued cell and model id still match this building are kept. The resident is resolved
		/// last.
		/// </summary>
		public void DeserializeFinal()
		{
			UpdateCombinations(false);
			
			// The list is rebuilt from scratch, so anything attached before this call is
			// discarded.
			humans_ = new Vector<Human>();
			if (deserializeHumans_ == null)
			{
				return;
			}
			for (int i = 0; i < deserializeHumans_.Length; i++)
			{
				int index = deserializeHumans_[i];
				
				if (index != -1)
				{
					Human human = apdat_.humans_.ElementAt(index);
					humans_.AddElement(human);
				}
			}
			
			// 破損中はタイハウが重複して存在するバグ 対処
			if (deserializeHumans_.Length > 0)
			{
				// The first pass removes duplicates while keeping first occurrences in order.
				Vector<Human> temp_humans = new Vector<Human>();
				for (int i = 0; i < humans_.Size(); i++)
				{
					Human human = humans_.ElementAt(i);
					if (temp_humans.Contains(human) == false)
					{
						temp_humans.AddElement(human);
					}
				}
				humans_.RemoveAllElements();
				// Walks backward so removals do not shift unvisited entries. A human survives only
				// if queueXi_ and queueYi_ equal this anchor and queueModelId_ equals this model
				// id.
				for (int i = temp_humans.Size()-1; i >= 0; i--)
				{
					Human human = temp_humans.ElementAt(i);
					if (human.queueXi_ == xi_ &&
						human.queueYi_ == yi_ &&
						GetModelId() == human.queueModelId_)
					{
						continue;
					}
					temp_humans.RemoveElementAt(i);
				}
				humans_ = temp_humans;
			}
			deserializeHumans_ = null;
			
			// -1 means no resident was saved.
			if (deserializeResident_ != -1)
			{
				resident_ = apdat_.humans_.ElementAt(deserializeResident_);
			}
		}
		public int[] GetCenter()
		{
			int[] point = map_.GetCellCenter(xi_, yi_);
			return point;
		}
		
		public int[] GetCenter(int ofsX, int ofsY)
		{
			int[] point = map_.GetCellCenter(xi_, yi_, ofsX, ofsY);
			return point;
		}

		public int[] GetAroundRect(int range)
		{
			return apdat_.GetAroundRect2(map_, xi_, yi_, range, GetModel());
		}

		/// <summary>
		/// Scans the footprint given by structure_ row by row, from the top-left cell at (xi_ -
		/// width + 1, yi_ - height + 1) to the anchor, and returns the first chip whose model id
		/// matches, or null if none does.
		/// </summary>
		public MapChip SearchMapChip(int modelId)
		{
			for (int y = 0; y < model_.structure_.Length; y++)
			{
				for (int x = 0; x < model_.structure_[y].Length; x++)
				{
					// The anchor is the bottom-right cell, so x 0 maps to xi_ - (width - 1).
					int ax = xi_ - (model_.structure_[y].Length - 1) + x;
					int ay = yi_ - (model_.structure_.Length - 1) + y;
					if (map_.mapchips_[ay][ax].GetModelId() == modelId)
					{
						return map_.mapchips_[ay][ax];
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// An expired bubble is first reset to MAX, so that a new request only has to pass
		/// CheckFukidashiPriority against no bubble. An accepted request restarts the timer at 0
		/// with the given duration.
		/// </summary>
		public void SetFukidashi(AppData.FUKI id, int time)
		{
			if (fukidashiTime_ >= fukidashiTimeMax_)
			{
				fukidashiNo_ = AppData.FUKI.MAX;
			}
			if (apdat_.CheckFukidashiPriority(id, fukidashiNo_))
			{
				fukidashiNo_ = id;
				fukidashiTimeMax_ = time;
				fukidashiTime_ = 0;
			}
		}
		
		/// <summary>
		/// A building under construction reports height 0; otherwise the anchor chip's height is
		/// returned.
		/// </summary>
		public int GetHeight()
		{
			if (IsConstructing())
			{
				return 0;
			}
			
			return map_.mapchips_[yi_][xi_].GetHeight();
		}
		
		public int GetTotalEarnings()
		{
			int earnings = 0;
			
			ChipModel model = GetModel();
			if (model != null)
			{
				earnings += model.GetEarnings();
			}
			
			// Earnings are capped at 999999.
			if (earnings > 999999)
			{
				earnings = 999999;
			}
			return earnings;
		}
		
		public string GetName()
		{
			ChipModel model = model_;
			if (model == null)
			{
				return "";
			}
			
			return model.name_;
		}
		
		public MapChip GetMapChip()
		{
			return map_.mapchips_[yi_][xi_];
		}
		
		public Human GetHomeResident()
		{
			return resident_;
		}

		/// <summary>
		/// Assigning a resident, but not clearing one, also clears the bubble.
		/// </summary>
		public void SetResident(Human h)
		{
			resident_ = h;
			if (h != null)
			{
				fukidashiNo_ = AppData.FUKI.MAX;
			}
		}
		
		/// <summary>
		/// Subtracts sub from every crop drop in the list. The completion branch fires when the
		/// last crop drop processed, the lowest index since the loop runs backward, crosses from
		/// above zero to zero or below. It then clears sozai_, resets every human visiting this
		/// building, and runs EV_GATHER_UKERU the first time.
		/// </summary>
		public void SubSaikutsuSecond(long sub)
		{
			MapChip mapChip = GetMapChip();
			
			long beforeSecond = -1;
			long afterSecond = -1;
			
			Map map = map_;
			for (int i = drops_.Size() - 1; i >= 0; i--)
			{
				DropObject drop = drops_.ElementAt(i);
				if (drop.sozaiId_ != -1 && apdat_.sozaiData_[drop.sozaiId_].type_ ==
					AppData.SOZAI_TYPE_HATAKE)
				{
					beforeSecond = drop.second_;
					drop.SubSecond(sub);
					afterSecond = drop.second_;
				}
			}
			// 完成、等の描画
			if (beforeSecond > 0 && afterSecond <= 0)
			{
				// Clearing sozai_ here lets ZidouHojuu and GetSaikutsuSecond treat the field as
				// empty again.
				sozai_ = null;
				// 採取終了
				// DropObjectには対象の建物の情報が入っている
				// 調査
				bool hunenexist = false;
				for (int i = drops_.Size() - 1; i >= 0; i--)
				{
					DropObject drop2 = map.drops_.ElementAt(i);
					if (drop2.sozaiId_ != -1 && apdat_.sozaiData_[drop2.sozaiId_].type_ ==
						AppData.SOZAI_TYPE_FUNEXIST)
					{
						hunenexist = true;
						break;
					}
				}
				if (hunenexist == false)
				{
					int[] sprite = apdat_.resChip_.seb[2].
						GetSprite(0, 10);
					map.AddDropObject(2,
						this, 1,
						mapChip.drawX_ + sprite[ResChipSprite.X],
						mapChip.drawY_ + sprite[ResChipSprite.Y]);
				}
				
				// 仲間のしゃがみ
				for (int i = 0; i < apdat_.humans_.Size(); i++)
				{
					// Visitors lose their queue, script and visit; only non-enemies are also put
					// back into HUMAN_STAND.
					Human human = apdat_.humans_.ElementAt(i);
					if (human.visit_ == this)
					{
						human.ClearQueue();
						human.ClearScript();
						human.ClearVisit();
						if (human.type_ != Human.TYPE_ENEMY)
						{
							human.ChangeState( AppData.HUMAN_STAND);
						}
					}
				}
				if (apdat_.CheckAlreadyEvent(AppData.EV_GATHER_UKERU) == false)
				{
					// >勇者が育成する為には草が必要なようです。 - チュートリアル
					apdat_.ExecEvent(AppData.EV_GATHER_UKERU, null, null);
				}
			}
		}
		
		/// <summary>
		/// Plants sozaiId as four visible drops placed at layers 0 to 3 of the model's hatakeSeb_
		/// sprite set, each with a timer of sozai.GetSecond().
		/// </summary>
		public void MakeHatakeObject(int sozaiId)
		{
			MapChip mapChip = GetMapChip();
			ChipModel model = GetModel();
			
			SozaiData sozai = apdat_.sozaiData_[sozaiId];
			// sozai_ is set before the drops are added, so GetSaikutsuSecond sees the crop as soon
			// as the drops exist.
			sozai_ = sozai;
			for (int i = 0; i < 4; i++)
			{
				int[] sprite = apdat_.resChip_.seb[model.hatakeSeb_].
					GetSprite(0, i);

				DropObject drop = map_.AddDropObject(
					sozaiId, this, 1,
					mapChip.drawX_ + sprite[ResChipSprite.X],
					mapChip.drawY_ + sprite[ResChipSprite.Y]);
				drop.ChangeState( DropObject.STATE_VISIBLE);
				drop.second_ = sozai.GetSecond();
			}
		}
		
		// 畑の完了までの秒数を取得する
		public long GetSaikutsuSecond()
		{
			// -2 means no crop; otherwise the timer of the first crop drop that points to this
			// building is returned, and that value can be zero or negative.
			if (sozai_ == null)
			{
				return -2;
			}
			for (int i = 0; i < drops_.Size(); i++)
			{
				DropObject drop = drops_.ElementAt(i);
				if (drop.building_ == this && drop.sozaiId_ != -1)
				{
					if (apdat_.sozaiData_[drop.sozaiId_].type_ == AppData.SOZAI_TYPE_HATAKE)
					{
						return drop.second_;
					}
				}
			}
			return -2;
		}
		
		/// <summary>
		/// For a field, picks a random start among the four spots and tries them in rotation. For
		/// example, a start of 2 tries 2, 3, 0, 1. Spots already queued by a human on this building
		/// are skipped. It returns {x, y, spot}, or null when all four are taken or the model is
		/// not a field.
		/// </summary>
		public int[] GetRandomSaikutsuPoint()
		{
			ChipModel model = GetModel();
			if (model.type_ == AppData.CHIP_TYPE_HATAKE)
			{
				MapChip mapChip = GetMapChip();
				int ofs = AppData.Random(4);
				for (int j = 0; j < 4; j++)
				{
					int no = (ofs + j) % 4;
					
					// 探索済みか判定
					bool exist = false;
					for (int i = 0; i < apdat_.humans_.Size(); i++)
					{
						Human human = apdat_.humans_.ElementAt(i);
						if (human.queueXi_ == -1)
						{
							continue;
						}
						MapChip h_mapChip = map_.mapchips_[human.queueYi_][
							human.queueXi_];
						Building building = h_mapChip.GetBuilding();
						if (building == null)
						{
							continue;
						}
						
						// A spot is taken when a human's queued cell belongs to this building and
						// its queueHatakePos_ equals the spot number.
						if (this == building &&
							human.queueHatakePos_ == no)
						{
							exist = true;
							break;
						}
					}
					if (exist)
					{
						// 探索済み
						continue;
					}
					int[] sprite = apdat_.resChip_.seb[model.hatakeSeb_].
						GetSprite(0, no + AppData.LAYER_SAIKUTSU_POS);
					
					// The position comes from layer spot + LAYER_SAIKUTSU_POS of the field sprite
					// set, offset by the chip's draw position.
					return new int[] {
						mapChip.drawX_ + sprite[ResChipSprite.X],
						mapChip.drawY_ + sprite[ResChipSprite.Y],
						no };
				}
			}
			return null;
		}
		
		// 畑、完了どちらか
		public bool IsSaikutsu()
		{
			ChipModel model = GetModel();
			if (model == null)
			{
				return false;
			}
			return (model.type_ ==
				AppData.CHIP_TYPE_HATAKE);
		}
		
		// 畑、完了どちらか
		public bool IsWaitSaikutsu()
		{
			ChipModel model = GetModel();
			if (model == null)
			{
				return false;
			}
			if (model.type_ != AppData.CHIP_TYPE_HATAKE)
			{
				return false;
			}
			// Starts true and turns false at the first crop drop bound to this building, so a
			// field with no such drop counts as waiting to be planted.
			bool finished = true;
			for (int i = 0; i < drops_.Size(); i++)
			{
				DropObject drop = drops_.ElementAt(i);
				
				if (drop.building_ == this && drop.sozaiId_ != -1)
				{
					if (apdat_.sozaiData_[drop.sozaiId_].type_ ==
						AppData.SOZAI_TYPE_HATAKE)
					{
						finished = false;
						break;
					}
				}
			}
			return finished;
		}
		
		// Dropが存在する
		public bool ExistDropObject()
		{
			// Any drop bound to this building counts, whatever its material; AddEarningSecond uses
			// this to pause accumulation.
			for (int i = 0; i < drops_.Size(); i++)
			{
				DropObject drop = drops_.ElementAt(i);
				
				if (drop.building_ == this)
				{
					return true;
				}
			}
			
			return false;
		}
		
		// 畑Dropが存在する
		public bool ExistDropObjectSozai()
		{
			// Only crop-type drops that are bound to this building and in STATE_INVISIBLE count.
			for (int i = 0; i < drops_.Size(); i++)
			{
				DropObject drop = drops_.ElementAt(i);
				if (drop.sozaiId_ == -1)
				{
					continue;
				}
				if (apdat_.sozaiData_[drop.sozaiId_].type_ !=
					AppData.SOZAI_TYPE_HATAKE)
				{
					continue;
				}
				
				if (drop.building_ == this &&
					drop.state_ == DropObject.STATE_INVISIBLE)
				{
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Returns false and does nothing when construction is already complete or the building is
		/// being destroyed. Otherwise it subtracts sub, and reaching zero or below runs BuildEnd,
		/// which sets buildWait_ to 0, and returns true.
		/// </summary>
		public bool SubBuildSecond(long sub)
		{
			if (buildWait_ == 0)
			{
				return false;
			}
			
			if (be_destruct_)
			{
				return false;
			}
			
			bool buildEnd = false;
			// The stage is taken before subtracting so a stage change can be detected. For
			// example, max 300 and wait 250 is stage 0; after subtracting 100 the wait is 150 and
			// the stage is 1, so the buffer is redrawn.
			int buildFrame = GetBuildFrame();
			
			buildWait_ -= sub;
			if (buildWait_ <= 0)
			{
				BuildEnd();
				buildEnd = true;
				
				Building build = map_.GetStructBuilding(xi_, yi_);
				apdat_.frmGame_.ResetOffscreen();
			}
			else if (buildFrame != GetBuildFrame())
			{
				apdat_.frmGame_.ResetOffscreen();
			}
			// Restarts the countdown that Update decrements, also on the completing call.
			buildFrame_ = BUILDFRAME_END;

			return buildEnd;
		}

		/// <summary>
		/// Earnings accumulate only for a building on its lot with a model that has useMinute_
		/// above 0 and a sozaiId_, and while none of its drops is outstanding. Crossing GetSecond
		/// resets the counter to 0, discarding the excess, and drops GetEarnings units at the top
		/// layout cell.
		/// </summary>
		public void AddEarningSecond(long add)
		{
			if (map_.CheckLot(xi_, yi_) == false)
			{
				return;
			}
			
			ChipModel model = GetModel();
			if (model == null)
			{
				return;
			}

			// 採取できない	
			if (model.useMinute_ <= 0)
			{
				return;
			}
			

			// ドロップ禁止
			if (model.sozaiId_ == -1)
			{
				return;
			}
			

			// minutes持ち採取系で、料金が未採取の場合は加算を行わない
			if (ExistDropObject())
			{
				return;
			}
			
			// Only a crossing triggers. For example, with GetSecond 60, going from 55 to 65 fires
			// once and resets to 0.
			long before = useSecond_;
			useSecond_ += add;
			if (before < (long)(model.GetSecond()) &&
				useSecond_ >= (long)(model.GetSecond()))
			{
				useSecond_ = 0;
				
				int[] pos = GetMapChip().GetCellPos(MapChip.GRID_TOP_LAYOUT);

				map_.AddDropObject(model.sozaiId_, this,
					model.GetEarnings(), pos[0], (pos[1] + 2));
				
				// These tutorial events fire only once each, only with the game form on top, on
				// the center map, and for models that are neither fields nor
				// CHIP_TYPE_OPENEDBALLET; sozaiId_ 0 and 2 choose which event runs.
				if (apdat_.IsTopForm(apdat_.frmGame_) &&
					apdat_.CheckAlreadyEvent(AppData.EV_MES_GEIKASHOKEN) == false &&
					map_ == apdat_.scene_.GetCenterMap() &&
					model.type_ != AppData.CHIP_TYPE_HATAKE &&
					model.type_ != AppData.CHIP_TYPE_OPENEDBALLET &&
					model.sozaiId_ == 0)
				{
					// 芸花証の作成チュートリアル
					apdat_.ExecEvent(AppData.EV_MES_GEIKASHOKEN, null, null);
				}
				
				if (apdat_.IsTopForm(apdat_.frmGame_) &&
					apdat_.CheckAlreadyEvent(AppData.EV_MES_NORMAL) == false &&
					map_ == apdat_.scene_.GetCenterMap() &&
					model.type_ != AppData.CHIP_TYPE_HATAKE &&
					model.type_ != AppData.CHIP_TYPE_OPENEDBALLET &&
					model.sozaiId_ == 2)
				{
					// 報酬受け取り者の挿絵差し替えのチュートリアル
					apdat_.ExecEvent(AppData.EV_MES_NORMAL, null, null);
				}
			}
		}
		
		/// <summary>
		/// Keeps the cooldown between 0 and the current BASE_COOLTIME parameter and reports whether
		/// it has ended. For example, a cooldown of 120 with 10 left and sub 30 clamps to 0 and
		/// returns true.
		/// </summary>
		public bool SubTaihouSecond(long sub)
		{
			bool end = false;
			
			taihouWait_ = AppData.Clamp(taihouWait_ -
				sub, 0, GetParam(ChipModel.BASE_COOLTIME));
			
			if (taihouWait_ <= 0)
			{
				end = true;
			}
			
			return end;
		}

		/// <summary>
		/// Restarts the cooldown at full length; Update calls this after the last shot is consumed.
		/// </summary>
		public void ResetTaihouSecond()
		{
			taihouWait_ = GetParam(ChipModel.BASE_COOLTIME);
		}
		
		/// <summary>
		/// Counts goods in SYOUHIN_STATE_OK.
		/// </summary>
		public int GetFinishSyouhinNum()
		{
			int num = 0;
			for (int i = 0; i < syouhin_.Size(); i++)
			{
				SyouhinObject syouhin = syouhin_.ElementAt(i);
				
				if (syouhin.state_ != AppData.SYOUHIN_STATE_OK)
				{
					continue;
				}
				
				num++;
			}
			
			return num;
		}
		
		public bool ExistFinishSyouhin()
		{
			for (int i = 0; i < syouhin_.Size(); i++)
			{
				SyouhinObject syouhin = syouhin_.ElementAt(i);
				if (syouhin.state_ == AppData.SYOUHIN_STATE_OK)
				{
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Returns the first good in SYOUHIN_STATE_WAIT, or null.
		/// </summary>
		public SyouhinObject ExistWaitSyouhin()
		{
			for (int i = 0; i < syouhin_.Size(); i++)
			{
				SyouhinObject syouhin = syouhin_.ElementAt(i);
				if (syouhin.state_ == AppData.SYOUHIN_STATE_WAIT)
				{
					return syouhin;
				}
			}
			
			return null;
		}
		
		// 完成した装飾品のリスト
		public Vector<SyouhinObject> ExistFinishSyouhinList()
		{
			Vector<SyouhinObject> list = new Vector<SyouhinObject>();
			
			for (int i = 0; i < syouhin_.Size(); i++)
			{
				SyouhinObject syouhin = syouhin_.ElementAt(i);
				if (syouhin.state_ == AppData.SYOUHIN_STATE_OK)
				{
					list.AddElement(syouhin);
				}
			}
			
			return list;
		}
		
		// タイムダメージを追加する
		public void AddTimeDamage(int type, int damage, int fx, int fy, int wait)
		{
			// Queues an arc from (fx,fy) to the chip's draw position plus 30 in x and minus 48 in
			// y, with 12 added back for models of sizeHeight_ 1. For example, drawY 200 with
			// sizeHeight_ 1 gives an end y of 164. The frame starts at 0, and Update applies the
			// damage at frame 20.
			MapChip mapChip = GetMapChip();
			int height = 0;
			if (GetModel().sizeHeight_ == 1)
			{
				height = 12;
			}
			
			int[] par = new int[] {type, 0, wait, damage,
				fx, fy, mapChip.drawX_ + FUKIDASHI_HEIGHT,
				mapChip.drawY_ - 29 - 19 + height};
			
			time_damage_.Add(par);
		}
		
		/// <summary>
		/// Walks backward so that removing an entry does not skip the next one.
		/// </summary>
		public void RemoveTimeDamage(int type)
		{
			for (int i = time_damage_.Size()-1; i >= 0; i--)
			{
				int[] par = time_damage_.ElementAt(i);
				if (par[TIME_DAMAGE_TYPE] == type)
				{
					time_damage_.RemoveElementAt(i);
				}
			}
		}
		
		/// <summary>
		/// One static array shared by every building; each GetTimeDamageOffset call overwrites it,
		/// so callers must read it before the next call.
		/// </summary>
		private static int[] _time_damage_offset = new int[]{0, 0};
		/// <summary>
		/// Position of arc index at its current frame, on a quadratic Bezier curve.
		/// </summary>
		public int[] GetTimeDamagePos(int index)
		{
			int[] par = time_damage_.ElementAt(index);
			int[] pos = new int[2];
			// Progress from 0 to DEFAULT_DIVIDE over 20 frames, eased with the -80 argument.
			int param = Graph.Easing(0,
				Graph.DEFAULT_DIVIDE, BUILDFRAME_END,
				par[TIME_DAMAGE_FRAME],
				-80);
			
			// The control point sits 60 pixels horizontally on the side away from the end point
			// and one third of the way down. For example, a start x of 100 with an end x of 200
			// puts it at x 40.
			int x1 = par[TIME_DAMAGE_SX] - 60;
			if (par[TIME_DAMAGE_SX] >= par[TIME_DAMAGE_EX])
			{
				x1 = par[TIME_DAMAGE_SX] + 60;
			}
			
			Graph.Bezier(par[TIME_DAMAGE_SX], par[TIME_DAMAGE_SY],
				x1, par[TIME_DAMAGE_SY] + (par[TIME_DAMAGE_EY] - par[TIME_DAMAGE_SY]) / 3,
				par[TIME_DAMAGE_EX], par[TIME_DAMAGE_EY], param, pos);
			
			return pos;
		}
		
		/// <summary>
		/// Returns {0,-4} as soon as any arc has reached frame 20, otherwise {0,0}.
		/// </summary>
		public int[] GetTimeDamageOffset()
		{
			_time_damage_offset[0] = 0;
			_time_damage_offset[1] = 0;
			for (int i = time_damage_.Size() - 1; i >= 0; i--)
			{
				int[] par = time_damage_.ElementAt(i);
				if (par[TIME_DAMAGE_FRAME] >= BUILDFRAME_END)
				{
					_time_damage_offset[1] -= 4;
					return _time_damage_offset;
				}
			}
			return _time_damage_offset;
		}
		
		/// <summary>
		/// Clamped between 0 and the current maximum.
		/// </summary>
		public void AddHp(int add)
		{
			hp_ = AppData.Clamp(hp_ + add, 0, GetHpMax());
		}
		
		/// <summary>
		/// A hit that leaves HP above zero starts a 16-frame damage flash. Reaching zero refills HP
		/// but puts the building back into construction for the model's full build time and flags
		/// be_destruct_. It also adds a smoke record for each footprint chip, returns humans
		/// startled and plays SE_DAMAGE.
		/// </summary>
		public void SubHp(int sub)
		{
			hp_ = AppData.Clamp(hp_ - sub, 0, GetHpMax());
			
			if (hp_ <= 0)
			{
				hp_ = GetHpMax();
				// buildWait_ and buildMaxWait_ are set together, so GetBuildFrame restarts at
				// stage 0 once be_destruct_ is cleared.
				buildWait_ = buildMaxWait_ = GetModel().GetBuildWaitSecond();
				
				MapChip start = GetMapChip();
				ChipModel model = GetModel();
				
				for (int y = model.GetHeightNum() - 1; y >= 0; y--)
				{
					for (int x = model.GetWidthNum() - 1; x >= 0; x--)
					{
						MapChip chip = map_.mapchips_[start.yi_ - y][start.xi_ - x];
						apdat_.destructSmokes_.AddElement(new int[] {chip.drawX_,
							chip.drawY_, 0});
					}
				}
				ReturnHumans(true);
				
				apdat_.PlaySe(AppData.SE_DAMAGE);
				
				be_destruct_ = true;
			}
			else
			{
				damageFrame_ = 16;
			}
		}
		
		public int GetHpMax()
		{
			int hpMax = GetParam(ChipModel.BASE_HP);
			return hpMax;
		}
		
		// ソフトウェア描画
		public void AddBallet(int chipModel, int humanId, int damage, int ex, int ey,
			int wait)
		{
			// Launches a shot from layer (layer count - 3) of the model's sprite set. TAIHOU003
			// and TAIHOU004 models also play their launch effect with a 20-frame argument. The
			// record stores the current barrel angle as its starting rotation.
			MapChip mapChip = GetMapChip();
			ChipModel model = GetModel();
			
			int[] sprite = apdat_.resChip_.seb[model.seb_].
				GetSprite(0, apdat_.resChip_.seb[model.seb_].GetLayersNum() -
				3);
			
			int sx = mapChip.drawX_ + sprite[ResChipSprite.X];
			int sy = mapChip.drawY_ + sprite[ResChipSprite.Y];
			if (model.id_ == AppData.MODEL_TAIHOU003)
			{
				apdat_.AddEffectGameAnimation(apdat_.effect_, 97, sx, sy, BUILDFRAME_END);
			}
			if (model.id_ == AppData.MODEL_TAIHOU004)
			{
				apdat_.AddEffectTaihou004(apdat_.effect_, sx, sy, BUILDFRAME_END);
			}
			
			// The layout follows the BALLET_* indices; the frame starts at 0 and wait delays
			// flight.
			int[] data = new int[] {chipModel, 0, wait, damage, sx, sy, ex, ey,
				humanId, rotate_};
			ballet_.Add(data);
		}
		
		// ソフトウェア描画
		public int[] GetBalletPos(int index)
		{
			// Only shots whose chip is MODEL_TAIHOU003 have a drawn position; any other chip
			// returns null.
			int[] ballet = ballet_.ElementAt(index);
			
			if (ballet[BALLET_CHIP] == AppData.MODEL_TAIHOU003)
			{
				// 移動
				int frame = ballet[BALLET_FRAME] - BUILDFRAME_END;
				// The first 20 frames have no projectile to draw.
				if (frame < 0)
				{
					// なし
					return null;
				}
				int ex = ballet[BALLET_EX];
				int ey = ballet[BALLET_EY];
				// The shot moves in a straight line, one twentieth of the path per frame, lifted
				// by a parabola of height 240 over 20 frames. For example, a start of (0,0) and an
				// end of (100,40) at frame 30 give relative frame 10 and a ground point of (50,20)
				// before the lift.
				float cx = (ex - ballet[BALLET_SX]) / 20.0f;
				float cy = (ey - ballet[BALLET_SY]) / 20.0f;
				float nx = ballet[BALLET_SX] + cx * frame;
				float ny = ballet[BALLET_SY] + cy * frame;
				
				float v = AppData.GetParabolaValue(240, BUILDFRAME_END, frame);
				return new int[] {(int)nx, (int)(ny - v)};
			}
			
			return null;
		}
		
		// コンビネーション適用後のパラメータを取得する
		public int GetParam(int p)
		{
			// model自体
			ChipModel model = GetModel();
			// With no model every parameter is 0, which is why a fresh building's GetHpMax is 0.
			if (model == null)
			{
				return 0;
			}
			// Each combination bonus is computed from the unmodified base value, so bonuses add
			// together rather than compound.
			int normal_param = model.GetParam(p);
			int add = normal_param;
			for (int i = 0; i < combinations_.Size(); i++)
			{
				int[] combination = combinations_.ElementAt(i);
				CombinationData data = apdat_.combinationData_[combination[0]];
				if (data.paramType_ != p)
				{
					continue;
				}
				
				// For example, base 50, value_ 10 and count 2 give 50*20/100 = 10. A bonus that
				// rounds to 0 or below becomes 1, so each matching combination adds at least 1.
				int bonus = normal_param * (data.value_ * combination[1]) / 100;
				if (bonus <= 0)
				{
					// 賞金加算はせめて1は入っていないと
					bonus = 1;
				}
				
				add += bonus;
			}
			
			// Earnings get a flat addition equal to the sum of child bonus 4.
			if (p == ChipModel.BASE_EARNINGS)
			{
				// 料金既定値ボーナス
				add += GetChildBonusValue(4);
			}
			// HP is raised by the sum of child bonus 5 as a percentage of the already-boosted
			// value, with a minimum of 1. For example, 60 with 15 percent gives 60 + 9 = 69.
			if (p == ChipModel.BASE_HP)
			{
				// HP % ボーナス
				int v = GetChildBonusValue(5);
				if (v > 0)
				{
					int bonus = add * v / 100;
					if (bonus < 1)
					{
						bonus = 1;
					}
					add += bonus;
				}
			}
			
			return add;
		}
		
		/// <summary>
		/// Column 0 of each row holds a parameter id, and column 1 is overwritten with its
		/// effective value from GetParam.
		/// </summary>
		public int[][] GetParameters()
		{
			int[][] parameters = GetModel().GetParameters();
			
			for (int i = 0; i < parameters.Length; i++)
			{
				parameters[i][1] = GetParam(parameters[i][0]);
			}
			return parameters;
		}
		
		/// <summary>
		/// Hit-tests the point (x,y) against this building's child slots and returns {slot index,
		/// frame, layer, 1 for roof types 3 and 4}, or null. It only applies to
		/// CHIP_TYPE_OPENEDBALLET models.
		/// </summary>
		public int[] GetChildrenPosInfo(int x, int y, int buildNo)
		{
			ChipModel model = GetModel();
			if (model.type_ != AppData.CHIP_TYPE_OPENEDBALLET)
			{
				return null;
			}
			
			// index counts every slot, skipped ones included, so it matches the children_ index.
			int index = 0;
			int[][] sprites = apdat_.resChip_.seb[model.seb_].GetSprites(GetFrame());
			
			Vector3D p = new Vector3D();
			Vector3D p1 = new Vector3D();
			Vector3D p2 = new Vector3D();
			Vector3D p3 = new Vector3D();
			
			p.Set(x, 0, y);
			for (int j = 0; j < sprites.Length; j++)
			{
				int[] sprite = sprites[j];
				if (sprite[ResChipSprite.TYPE] == 1 ||
					sprite[ResChipSprite.TYPE] == 2 ||
					sprite[ResChipSprite.TYPE] == 3 ||
					sprite[ResChipSprite.TYPE] == 4)
				{
					// 上書き
					if (buildNo != -1 &&
						apdat_.chipModels_[buildNo] != null)
					{
						// A model with the roof fitting flag cannot go into roof slots, and one
						// with the ground fitting flag cannot go into ground slots.
						if (apdat_.chipModels_[buildNo].Check(ChipModel.FLAG_FRAME_FITTING_YANE) == true)
						{
							if (sprite[ResChipSprite.TYPE] == 3 ||
								sprite[ResChipSprite.TYPE] == 4)
							{
								index++;
								continue;
							}
						}
						if (apdat_.chipModels_[buildNo].Check(ChipModel.FLAG_FRAME_FITTING_ZIMEN) == true)
						{
							if (sprite[ResChipSprite.TYPE] == 1 ||
								sprite[ResChipSprite.TYPE] == 2)
							{
								index++;
								continue;
							}
						}
					}
					
					// Same frame rule as AddChildBuilding: 7 for types 2 and 4, otherwise 4.
					int frame = 4;
					if (sprite[ResChipSprite.TYPE] == 2 ||
						sprite[ResChipSprite.TYPE] == 4)
					{
						frame += 3;
					}
					
					int x1 = GetMapChip().drawX_ + sprite[ResChipSprite.X];
					int y1 = GetMapChip().drawY_ + sprite[ResChipSprite.Y];
					int ZH = 0;
					if (sprite[ResChipSprite.TYPE] == 3 ||
						sprite[ResChipSprite.TYPE] == 4)
					{
						ZH = 1;
					}
					// The slot area is a diamond 40 wide and 20 tall built from two triangles, the
					// upper with apex (x1+20, y1) and the lower with apex (x1+20, y1+20).
					p1.Set(x1, 0, y1 + 10);
					p2.Set(x1 + BUILDFRAME_END, 0, y1);
					p3.Set(x1 + 40, 0, y1 + 10);
					if (KairoMath.CheckHitPointTriangle(p, p1, p2, p3))
					{
						return new int[] {index, frame, j, ZH} ;
					}
					p2.Set(x1 + BUILDFRAME_END, 0, y1 + BUILDFRAME_END);
					if (KairoMath.CheckHitPointTriangle(p, p1, p2, p3))
					{
						return new int[] {index, frame, j, ZH} ;
					}
					
					index++;
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// True for ground layers of type 1 or 2 in the current frame.
		/// </summary>
		public bool IsChildrenZimen(int lay)
		{
			ChipModel model = GetModel();
			if (model.type_ != AppData.CHIP_TYPE_OPENEDBALLET)
			{
				return false;
			}
			
			int[] sprite = apdat_.resChip_.seb[model.seb_].GetSprite(GetFrame(), lay);
			if (sprite[ResChipSprite.TYPE] == 1 ||
				sprite[ResChipSprite.TYPE] == 2)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// True for roof layers of type 3 or 4 in the current frame.
		/// </summary>
		public bool IsChildrenYane(int lay)
		{
			ChipModel model = GetModel();
			if (model.type_ != AppData.CHIP_TYPE_OPENEDBALLET)
			{
				return false;
			}
			
			int[] sprite = apdat_.resChip_.seb[model.seb_].GetSprite(GetFrame(), lay);
			if (sprite[ResChipSprite.TYPE] == 3 ||
				sprite[ResChipSprite.TYPE] == 4)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Returns null when there are no slots or the index is past the end; an empty slot also
		/// gives null.
		/// </summary>
		public Building GetChildBuilding(int index)
		{
			if (children_ == null)
			{
				return null;
			}
			
			if (index >= children_.Length)
			{
				return null;
			}
			
			return children_[index];
		}

		public bool ExistEnemy()
		{
			return GetEnemy() != null;
		}

		/// <summary>
		/// Only during a stage: the first TYPE_ENEMY human whose visit_ is this building.
		/// </summary>
		public Human GetEnemy()
		{
			if (apdat_.currentStage_ == null)
			{
				return null;
			}
			for (int i = 0; i < apdat_.humans_.Size(); i++)
			{
				Human human = apdat_.humans_.ElementAt(i);
				
				if (human.type_ != Human.TYPE_ENEMY)
				{
					continue;
				}
				
				if (human.visit_ == this)
				{
					return human;
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Reused list: GetAroundBuilding clears and refills this same object on every call, so a
		/// caller must finish with the result before calling it again on the same building.
		/// </summary>
		private Vector<Building> _around_building = null;
		/// <summary>
		/// Collects each distinct building found on lot cells in the rectangle around the
		/// footprint, in row-major order.
		/// </summary>
		public Vector<Building> GetAroundBuilding(int range)
		{
			int[] aRect = GetAroundRect(range);
			
			if (_around_building == null)
			{
				_around_building = new Vector<Building>();
			}
			_around_building.RemoveAllElements();
			
			for (int y = aRect[1]; y <= aRect[3]; y++)
			{
				for (int x = aRect[0]; x <= aRect[2]; x++)
				{
					int mapx = x;
					int mapy = y;
					
					if (!map_.CheckLot(mapx, mapy))
					{
						continue;
					}
					MapChip mapChip = map_.mapchips_[mapy][mapx];
					Building building = mapChip.GetBuilding(true);
					if (building != null)
					{
						if (_around_building.Contains(building) == false)
						{
							_around_building.AddElement(building);
						}
					}
				}
			}
			return _around_building;
		}
		
		public void UpdateCombinations()
		{
			UpdateCombinations(true);
		}
		
		public void UpdateCombinations(bool effect)
		{
			UpdateCombinations(this, effect);
		}
		
		/// <summary>
		/// Each building near this one recomputes its own combinations. Passing the newly placed
		/// building means popups are shown only for pairs that involve it.
		/// </summary>
		public void UpdateCombinations(Building build, bool effect)
		{
			// Each neighbour refills its own _around_building inside _updateCombinations, so this
			// list is read again only when a neighbour is this building itself.
			Vector<Building> around = GetAroundBuilding(1);
			for (int i = 0; i < around.Size(); i++)
			{
				Building chk_building = around.ElementAt(i);
				chk_building._updateCombinations(build, effect);
			}
		}
		/// <summary>
		/// Clears and rebuilds the combination list by pairing this building with each building
		/// around it. The longest popup delay returned is carried forward, so later popups queue
		/// behind earlier ones.
		/// </summary>
		public void _updateCombinations(Building build_building, bool effect)
		{
			combinations_.RemoveAllElements();

			Vector<Building> around = GetAroundBuilding(1);
			// Popups start after animation 25 has finished plus 5 frames.
			int offset_wait = apdat_.resGame_.seb[25].GetMaxFrame() + 5;
			for (int i = 0; i < around.Size(); i++)
			{
				Building chk_building = around.ElementAt(i);

				int tmp_wait = _update_combination(chk_building, build_building, effect, offset_wait);
				if (tmp_wait > offset_wait)
				{
					offset_wait = tmp_wait;
				}
			}
			
			// 大型タイプの場合は広範囲に設置効果を差し込む
			ChipModel mymodel = GetModel();
			// Models 4 or more cells wide also pair with the top model found 4 cells away in each
			// DIRECT1 direction, since such partners fall outside the range-1 rectangle.
			if (mymodel != null && mymodel.GetWidthNum() >= 4)
			{
				int p = 0;
				for (int i = 0; i < AppData.DIRECT1.Length; i++)
				{
					int tx = xi_ + AppData.DIRECT1[i][0] * 4;
					int ty = yi_ + AppData.DIRECT1[i][1] * 4;
					// 対象が存在するか
					if (map_.CheckLot(tx, ty))
					{
						ChipModel model = map_.mapchips_[ty][tx].GetUnderStackTopModel();
						if (model == null)
						{
							continue;
						}
						for (int j = 0; j < apdat_.combinationData_.Length; j++)
						{
							if (apdat_.combinationData_[j] == null)
							{
								continue;
							}
							// 組み合わせ内のindex
							int myMatch = -1;
							for (int k = 0; k < apdat_.combinationData_[j].chips_.Length; k++)
							{
								if (apdat_.combinationData_[j].chips_[k][0] ==
									AppData.PRM_CIRCLE_CODE_M_ONE &&
									apdat_.combinationData_[j].chips_[k][1] ==
									mymodel.id_)
								{
									// match
									myMatch = k;
									break;
								}
								else if (apdat_.combinationData_[j].chips_[k][0] ==
									AppData.PRM_CIRCLE_CODE_M_TYPE &&
									BitUtil.Check(mymodel.cmbType_,
									1 << apdat_.combinationData_[j].chips_[k][1]))
								{
									// match
									myMatch = k;
									break;
								}
							}
							if (myMatch == -1)
							{
								// 存在しない
								continue;
							}
							bool success = false;
							int what = 0;
							// A combination pairs the first two chips_ entries. If this model
							// matched entry 0, the partner is tested against entry 1; otherwise it
							// is tested against entry 0. A match is either an exact model id
							// (M_ONE) or a set bit 1 << n in cmbType_ (M_TYPE).
							if (myMatch == 0)
							{
								what = 1;
							}
							int chkMatch = what;
							if (apdat_.combinationData_[j].chips_[chkMatch][0] ==
								AppData.PRM_CIRCLE_CODE_M_ONE &&
								apdat_.combinationData_[j].chips_[chkMatch][1] ==
								model.id_)
							{
								// match
								success = true;
							}
							else if (apdat_.combinationData_[j].chips_[chkMatch][0] ==
								AppData.PRM_CIRCLE_CODE_M_TYPE &&
								BitUtil.Check(model.cmbType_,
								1 << apdat_.combinationData_[j].chips_[chkMatch][1]))
							{
								// match
								success = true;
							}
							
							if (success)
							{
								// すげーぞ!! チップコンビネーションが
								// 成立した!!
								apdat_.combinationData_[j].ChangeState(AppData.PRM_CIRCLE_STATE_MEET);
								
								// 自身へ適用
								// indexを確認し、combinations_のリフレッシュ
								bool exist = false;
								// Another match of the same combination raises its count instead
								// of adding a duplicate entry.
								for (int l = 0; l < combinations_.Size(); l++)
								{
									int[] combination = combinations_.ElementAt(l);
									if (combination[CMD_ID] == j)
									{
										exist = true;
										combination[CMD_COUNT]++;
										break;
									}
								}
								if (!exist)
								{
									combinations_.AddElement(
										new int[] {j, 1});
								}
								
								// 設置オブジェクトが関連
								if (effect)
								{
									MapChip senterMapChip = GetMapChip();
									int prx = senterMapChip.drawX_ + FUKIDASHI_HEIGHT;
									int pry = senterMapChip.drawY_ + 15 -
										BUILDFRAME_END;
									if (mymodel.Check(ChipModel.FLAG_TOP_TRICK))
									{
										int[] uses = senterMapChip.GetUsePos();
										prx = uses[0];
										pry = uses[1] - 15 - FUKIDASHI_HEIGHT;
									}
									
									// An existing tag-20 effect at this cell is moved by 30
									// instead of a second find-combination marker being created.
									int[] found_effect = null;
									for (int r = 0; r < apdat_.effect_.Size();r++)
									{
										int[] effect_tmp = (int[])apdat_.effect_.ElementAt(r);
										if (effect_tmp[0] == 20 &&
											effect_tmp[6] == xi_ &&
											effect_tmp[7] == yi_)
										{
											
											found_effect = effect_tmp;
											break;
										}
									}
									if (found_effect == null)
									{
										apdat_.AddEffectFindCombination(apdat_.effect_,
											prx,
											pry,
											50,
											xi_, yi_, offset_wait);
									}
									else
									{
										found_effect[5] += FUKIDASHI_HEIGHT;
									}
									
									// Same arithmetic as GetParam, with a minimum of 1, shown for
									// a single partner.
									int bonus = mymodel.GetParam(apdat_.combinationData_[j].paramType_) *
										apdat_.combinationData_[j].value_ / 100;
									if (bonus <= 0)
									{
										bonus = 1;
									}
									
									apdat_.AddEffectCombination(apdat_.effect_,
										prx,
										pry + 18,
										apdat_.combinationData_[j].paramType_,
										bonus,
										p * FUKIDASHI_HEIGHT + 10 + offset_wait);
									
									p++;
									offset_wait = p + FUKIDASHI_HEIGHT + 10 + offset_wait;
									
									if (apdat_.CheckAlreadyEvent(AppData.EV_FUKIDASHI) == false)
									{
										// >建物によって、得れる代金が変化するようです。
										apdat_.ExecEvent(AppData.EV_FUKIDASHI, null, null);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Tests every combination between this building and chk_building and records each match in
		/// this building's list. It returns 0 for itself and on battle maps. Popups are added only
		/// when either side is the newly placed building, and the return value is the delay after
		/// the last popup, or 0 if none was shown.
		/// </summary>
		public int _update_combination(Building chk_building, Building build_building, bool effect, int offset_wait)
		{
			if (this == chk_building)
			{
				return 0;
			}
			// Battle maps get no combinations, so combinations_ stays empty there after the clear.
			if (map_.data_.Check(MapData.FLAG_BATTLE))
			{
				return 0;
			}
			ChipModel model = GetModel();
			int result_wait = 0;
			int effect_count = 0;
			// 利息コンビネーション
			for (int j = 0; j < apdat_.combinationData_.Length; j++)
			{
				if (apdat_.combinationData_[j] == null)
				{
					continue;
				}
				// 組み合わせ内のindex
				int myMatch = -1;
				for (int k = 0; k < apdat_.combinationData_[j].chips_.Length; k++)
				{
					if (apdat_.combinationData_[j].chips_[k][0] ==
						AppData.PRM_CIRCLE_CODE_M_ONE &&
						apdat_.combinationData_[j].chips_[k][1] ==
						model.id_)
					{
						// match
						myMatch = k;
						break;
					}
					else if (apdat_.combinationData_[j].chips_[k][0] ==
						AppData.PRM_CIRCLE_CODE_M_TYPE &&
						BitUtil.Check(model.cmbType_,
						1 << apdat_.combinationData_[j].chips_[k][1]))
					{
						// match
						myMatch = k;
						break;
					}
				}
				if (myMatch == -1)
				{
					// 存在しない
					continue;
				}
				ChipModel model2 = chk_building.GetModel();
				bool success = false;
				int what = 0;
				if (myMatch == 0)
				{
					what = 1;
				}
				int chkMatch = what;
				// Same pairing rule as the large-model pass: the partner is tested against the
				// entry this model did not match.
				if (apdat_.combinationData_[j].chips_[chkMatch][0] ==
					AppData.PRM_CIRCLE_CODE_M_ONE &&
					apdat_.combinationData_[j].chips_[chkMatch][1] ==
					model2.id_)
				{
					// match
					success = true;
				}
				else if (apdat_.combinationData_[j].chips_[chkMatch][0] ==
					AppData.PRM_CIRCLE_CODE_M_TYPE &&
					BitUtil.Check(model2.cmbType_,
					1 << apdat_.combinationData_[j].chips_[chkMatch][1]))
				{
					// match
					success = true;
				}
				if (success)
				{
					// チップコンビネーション 成立
					apdat_.combinationData_[j].ChangeState(AppData.PRM_CIRCLE_STATE_MEET);

					bool exist = false;
					// Counts one per partner building, and GetParam scales the bonus by this
					// count.
					for (int l = 0; l < combinations_.Size(); l++)
					{
						int[] combination = combinations_.ElementAt(l);
						if (combination[CMD_ID] == j)
						{
							exist = true;
							combination[CMD_COUNT]++;
							break;
						}
					}
					if (!exist)
					{
						combinations_.AddElement(
							new int[] {j, 1});
					}

					// Popups only when effect is set and the pair involves the newly placed
					// building.
					if (effect)
					{
						// 新規設置オブジェクトが関連
						if (chk_building == build_building ||
							this == build_building)
						{
							MapChip senterMapChip = GetMapChip();
							int prx = senterMapChip.drawX_ + FUKIDASHI_HEIGHT;
							int pry = senterMapChip.drawY_ + 15 -
								BUILDFRAME_END;
							if (model.Check(ChipModel.FLAG_TOP_TRICK))
							{
								int[] uses = senterMapChip.GetUsePos();
								prx = uses[0];
								pry = uses[1] - 15 - FUKIDASHI_HEIGHT;
							}
							
							int[] found_effect = null;
							for (int j2 = 0; j2 < apdat_.effect_.Size(); j2++)
							{
								int[] effect_tmp = (int[])apdat_.effect_.ElementAt(j2);
								if (effect_tmp[0] == 20 &&
									effect_tmp[6] == xi_ &&
									effect_tmp[7] == yi_)
								{
									
									found_effect = effect_tmp;
									break;
								}
							}
							// A new marker is created only when no tag-20 effect exists at this
							// cell; otherwise the existing one is moved by 30.
							if (found_effect == null)
							{
								apdat_.AddEffectFindCombination(apdat_.effect_,
									prx,
									pry,
									50,
									xi_, yi_, offset_wait);
							}
							else
							{
								found_effect[5] += FUKIDASHI_HEIGHT;
							}
							
							// Bonus shown is base value times value_ / 100 with a minimum of 1,
							// without the count multiplier.
							int bonus = model.GetParam(apdat_.combinationData_[j].paramType_) *
								apdat_.combinationData_[j].value_ / 100;
							if (bonus <= 0)
							{
								bonus = 1;
							}
							
							apdat_.AddEffectCombination(apdat_.effect_,
								prx,
								pry + 18,
								apdat_.combinationData_[j].paramType_,
								bonus,
								effect_count * FUKIDASHI_HEIGHT + 10 + offset_wait);
							
							effect_count++;
							result_wait = effect_count + FUKIDASHI_HEIGHT + 10 + offset_wait;
							
							if (apdat_.CheckAlreadyEvent(AppData.EV_FUKIDASHI) == false)
							{
								// 建物によって、得れる代金が変化するようです。
								apdat_.ExecEvent(AppData.EV_FUKIDASHI, null, null);
							}
						}
					}
				}
			}
			// Stays 0 when no popup was shown, so the caller's maximum keeps its previous value.
			return result_wait;
		}

		/// <summary>
		/// Capacity equals the model's syouhinStockNum_ plus the sum of child bonus 3.
		/// </summary>
		public int GetSyouhinLimit()
		{
			int limit = GetModel().syouhinStockNum_;
			limit += GetChildBonusValue(3);
			return limit;
		}
		
		/// <summary>
		/// Sums childBonus_[bonusId] over occupied slots; no slots gives 0.
		/// </summary>
		public int GetChildBonusValue(int bonusId)
		{
			int syouhinAdd = 0;
			if (children_ != null)
			{
				for (int i = 0; i < children_.Length; i++)
				{
					Building cbuild = children_[i];
					if (cbuild == null)
					{
						continue;
					}
					
					syouhinAdd += cbuild.GetModel().childBonus_[bonusId];
				}
			}
			return syouhinAdd;
		}
		
		// 対象の範囲を取得する
		public Vector<Human> GetTaihouEnemies()
		{
			// Targets are enemies that are visible and not in VANISH or FWEAK, whose cell lies in
			// the kougekiRange_ rectangle around the footprint.
			ChipModel model = GetModel();
			MapChip mapChip = GetMapChip();
			int mapx = mapChip.xi_;
			int mapy = mapChip.yi_;
			
			int[] rect = apdat_.GetAroundRect2(map_, mapx, mapy, model.kougekiRange_,
				model);
			
			Vector<Human> targets = new Vector<Human>();
			for (int i = 0; i < apdat_.humans_.Size(); i++)
			{
				Human human = apdat_.humans_.ElementAt(i);
				
				// 戦わない仲間
				if (human.type_ != Human.TYPE_ENEMY)
				{
					continue;
				}
				
				// バニッシュ中は対象外
				if (human.Visible() == false ||
					human.state_ == AppData.HUMAN_VANISH ||
					human.state_ == AppData.HUMAN_FWEAK)
				{
					continue;
				}
				
				// The human's pixel position is converted to a cell and compared inclusively with
				// the rectangle's min and max corners.
				int[] hpos = map_.GetCellLocation(human.x_, human.y_);
				if (hpos[0] >= rect[0] && hpos[0] <= rect[2] &&
					hpos[1] >= rect[1] && hpos[1] <= rect[3])
				{
					MapChip humapchip = map_.mapchips_[hpos[1]][hpos[0]];
					// Enemies standing on this building's own cells are excluded.
					if (humapchip.GetBuilding() == this)
					{
						continue;
					}

					targets.AddElement(human);
				}
			}
			return targets;
		}
	}
}
