/*
 * Runs one frame of a modal SubForm by branching on type_, with Update4 taking every type not
 * handled here. Each branch reads key repeats and pulses from canvas_ and soft-label presses
 * through apdat_, then changes the shared game state held in apdat_: money, medals, experience,
 * stamina, equipment, residents and the current stage. A branch ends in one of three ways: it
 * opens a child form with Push, it closes itself with Pop, or it returns true to keep running. A
 * child form is often kept in dialog_, and a later frame reads that child's result_ or dialogId_
 * before doing anything else. Fields such as frame_, frame2_, value1_ and value2_ mean different
 * things in different branches.
 */
using System;
using game;
namespace form
{
	
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Only branches that finish without returning reach the final soft label 3 check. That
		/// check therefore closes every such form, even one that has no close handling of its own.
		/// </summary>
		private bool Update3()
		{
			if (type_ == TYPE_CUSTOMER_INFO)
			{
				if (canvas_.CheckKeyRepeat(65536))
				{
					// Adding Size() before the modulo keeps the index non-negative. For example,
					// page_ 0 with 4 entries gives (0 - 1 + 4) % 4 = 3, so the page wraps to the
					// last entry. ary1_ must not be empty, because a size of 0 makes the modulo
					// throw DivideByZeroException.
					page_ = (page_ - 1 + ary1_.Size()) % ary1_.Size();
					// In this mode ary1_ holds Human objects, and human_ follows the page so that
					// the displayed person always matches page_.
					human_ = (Human) ary1_.ElementAt(page_);
				}
				else if (canvas_.CheckKeyRepeat(262144))
				{
					// Paging forward wraps the same way: page_ 3 of 4 gives (3 + 1 + 4) % 4 = 0.
					page_ = (page_ + 1 + ary1_.Size()) % ary1_.Size();
					human_ = (Human) ary1_.ElementAt(page_);
				}
				else if (apdat_.IsPushSoftLabel(3, 1048576))
				{
					return Pop();
				}
			}
			else if (type_ == TYPE_STAGE_CANCEL)
			{
				// The modulo against int.MaxValue keeps the counter from overflowing. At
				// int.MaxValue - 1 the next value is 0, not a negative number.
				frame_ = (frame_ + 1) % int.MaxValue;
				if (canvas_.CheckKeyPulse(262144))
				{
					select_ = (select_ + 1) % selectButtons_.Length;
				}
				else if (canvas_.CheckKeyPulse(65536))
				{
					// The backward step adds Length before the modulo, so select_ 0 with 2 buttons
					// becomes 1.
					select_ = (select_ - 1 + selectButtons_.Length) % selectButtons_.Length;
				}
				else if (canvas_.CheckKeyPulse(1048576) || kairo.common.cfg.Config.DEBUG_CMD && canvas_.CheckKeyState(64))
				{
					// result_ carries the chosen button index out of this form. The cancel path
					// below closes the form without touching result_.
					result_ = select_;
					return Pop();
				}
				else if (apdat_.IsPushSoftLabel(3))
				{
					return Pop();
				}
			}
			else if (type_ == TYPE_STAGE_RESULT)
			{
				// frame4_ is the clock for the result screen. For its first 80 frames the branch
				// returns at once, so no experience is tallied and no input is read.
				frame4_ = (frame4_ + 1) % int.MaxValue;
				if (frame4_ < 80)
				{
					return true;
				}
				// The treasure check below needs animFrame to reach 10 for each treasure in the
				// list.
				int animFrame = GetAnimationFrame(frame4_, 10, 12);
				// step_ 0 tallies experience and treasure. Step 1, entered after the confirm press
				// at the end of step 0, tallies the reward equipment points.
				if (step_ == 0)
				{
					// A non-zero frame2_ means a rank change happened. Everything pauses while
					// frame2_ counts down from 20, and TYPE_HONBU_LEVEL_UP opens on the frame it
					// reaches 0.
					if (frame2_ > 0)
					{
						frame2_--;
						if (frame2_ == 0)
						{
							return Push(new form.SubForm(TYPE_HONBU_LEVEL_UP));
						}
						return true;
					}
					frame_ = (frame_ + 1) % int.MaxValue;
					int rankBefore = apdat_.rank_.Get();
					int addExp = 0;
					if (frame_ == 1)
					{
						apdat_.AddMoney(apdat_.stageMap_.GetCoinValue());
					}
					// value3_ is the experience not yet granted and value4_ is the amount already
					// granted. Each frame grants the gap between the eased running total and
					// value4_.
					if (value3_ > 0)
					{
						int value3_old = value4_;
						value3_old = kairo.unity.graph.Graph.Easing(0, apdat_.stageMap_.GetExp(), 20, frame_, 80);
						addExp = value3_old - value4_;
						int nextExp = apdat_.GetNextExp() - apdat_.GetExp();
						// The grant is capped at what the next rank needs, so each frame crosses
						// at most one rank. For example, an eased total of 300 against value4_ 250
						// gives 50, but if only 30 are needed, 30 is granted now and the other 20
						// on a later frame.
						if (addExp > nextExp)
						{
							addExp = nextExp;
						}
						value3_ -= addExp;
						value4_ += addExp;
						apdat_.AddExpHonbu(addExp);
					}
					// Comparing against rankBefore detects a rank change caused by AddExpHonbu in
					// this frame. The change sets the countdown handled at the top of step 0.
					if (apdat_.rank_.Get() != rankBefore)
					{
						frame2_ = 20;
						apdat_.PlaySe(24);
					}
					if (frame_ < 20 && value3_ > 0)
					{
						frame4_ ++;
					}
					java.util.Vector<game.Treasure> treasureList = apdat_.stageMap_.GetTreasureList(0);
					// Input is finished only when all of these hold: at least 20 frames have
					// passed, no experience is left, and the animation covers every treasure. With
					// 3 treasures, animFrame must be at least 30.
					if (frame_ >= 20 && value3_ <= 0 && animFrame >= treasureList.Size() * 10)
					{
						if (apdat_.IsPushSoftLabel(3, 1048576))
						{
							for (int i = 0; i < treasureList.Size(); i ++)
							{
								game.Treasure t = treasureList.ElementAt(i);
								data.ItemData item = null;
								data.EquipData equip = null;
								// A treasure that is not rare maps straight to an item by value_.
								// A rare one reads row value_ of its equipment's rareExecScript_:
								// a first entry of 9 names an item and 19 names an equipment. Any
								// other first entry grants nothing.
								if (!t.rare_)
								{
									item = apdat_.itemData_[t.value_];
								}
								else
								{
									int value = t.value_;
									int[] execScript = (apdat_.equipData_[t.equipId_].rareExecScript_)[value];
									if (execScript[0] == 9)
									{
										item = apdat_.itemData_[execScript[1]];
									}
									if (execScript[0] == 19)
									{
										equip = apdat_.equipData_[execScript[1]];
									}
								}
								if (item != null)
								{
									item.AddStock(1);
								}
								else if (equip != null)
								{
									// Each granted equipment is a new Equip instance added to
									// apdat_.equips_. An item grant only adds one to its stock.
									game.Equip e = new game.Equip(equip);
									apdat_.equips_.AddElement(e);
								}
							}
							// The move to step 1 happens only after every treasure has been
							// granted. The form closes at once when reward_equip_list_ is empty,
							// since step 1 would have nothing to count.
							step_ ++;
							java.util.Vector<int[]> reward_equip_list = apdat_.reward_equip_list_;
							if (reward_equip_list.Size() == 0)
							{
								return Pop();
							}
						}
					}
					else if (apdat_.IsPushSoftLabel(3, 1048576))
					{
						rankBefore = apdat_.rank_.Get();
						apdat_.AddExpHonbu(value3_);
						value4_ += value3_;
						value3_ = 0;
						frame_ = 20;
						frame4_ = treasureList.Size() * 10 + 1000;
						if (apdat_.rank_.Get() != rankBefore)
						{
							return Push(new form.SubForm(TYPE_HONBU_LEVEL_UP));
						}
					}
				}
				else
				{
					// Each entry b of reward_equip_list_ is {equipment data index, pending
					// points}. list2_[aa] is the displayed running total for the same index aa.
					frame3_ = (frame3_ + 1) % int.MaxValue;
					java.util.Vector<int[]> reward_equip_list = apdat_.reward_equip_list_;
					bool isEnd = false;
					// For the first 10 frames nothing moves and isEnd stays false. After that,
					// each entry moves one point per frame. For example, pending counts 3 and 1
					// become 2 and 0 on the first moving frame, and isEnd turns true once every
					// count is 0. An empty list ends right after frame 10.
					if (frame3_ > 10)
					{
						isEnd = true;
						for (int aa = 0; aa < reward_equip_list.Size(); aa ++)
						{
							int[] b = reward_equip_list.ElementAt(aa);
							if (b[1] <= 0)
							{
								continue;
							}
							data.EquipData e = (apdat_.equipData_)[b[0]];
							e.AddYuujyouPoint(1);
							b[1] --;
							list2_[aa] += 1;
							if (b[1] > 0)
							{
								isEnd = false;
							}
						}
					}
					// Event 72 fires only once, the first time the tally ends.
					if (isEnd && !apdat_.CheckAlreadyEvent(72))
					{
						apdat_.ExecEvent(72, null, null);
					}
					if (apdat_.IsPushSoftLabel(3, 1048576))
					{
						if (isEnd)
						{
							// The return value of Pop is dropped here, so the TYPE_GET_SOUBI forms
							// pushed in the loop are pushed after this form is closed. The method
							// then returns true on its own.
							Pop();
							java.util.Vector<data.EquipData> elist = new java.util.Vector<data.EquipData>();
							for (int aa = 0; aa < reward_equip_list.Size(); aa ++)
							{
								int[] b = reward_equip_list.ElementAt(aa);
								data.EquipData equipData0 = (apdat_.equipData_)[b[0]];
								// Only equipment data with at least 1000 yuujyouPoint_ produces a
								// new equipment. elist makes sure that several list entries
								// pointing at the same EquipData yield a single grant.
								if (equipData0.yuujyouPoint_ < 1000)
								{
									continue;
								}
								bool found = false;
								for (int kk = 0; kk < elist.Size(); kk ++)
								{
									data.EquipData equipData1 = elist.ElementAt(kk);
									if (equipData1 == equipData0)
									{
										found = true;
										break;
									}
								}
								if (found)
								{
									continue;
								}
								elist.AddElement(equipData0);
								if (!apdat_.CheckAlreadyEvent(109))
								{
									apdat_.ExecEvent(109, null, null);
								}
								game.Equip eq = new game.Equip(equipData0);
								// The level starts from zakoLevel_ / 6 minus AppData.Random(3).
								// For example, zakoLevel_ 40 gives 6 before the subtraction. The
								// result is raised to at least 1 and then lowered to levelLimit_,
								// so a levelLimit_ below 1 wins.
								eq.level_ = apdat_.currentStage_.zakoLevel_/6 - main.AppData.Random(3);
								if (eq.level_ < 1)
								{
									eq.level_ = 1;
								}
								if (eq.level_ > equipData0.levelLimit_)
								{
									eq.level_ = equipData0.levelLimit_;
								}
								// levelHigh_ on the shared EquipData records the highest level
								// ever obtained for that equipment, so it only ever increases
								// here.
								if (eq.level_ > eq.equipData_.levelHigh_)
								{
									eq.equipData_.levelHigh_ = eq.level_;
								}
								apdat_.equips_.AddElement(eq);
								SubForm frm = new form.SubForm(TYPE_GET_SOUBI);
								frm.equip_ = eq;
								Push(frm);
								// Points are reset after the grant, which means the next 1000 must
								// be earned again.
								equipData0.yuujyouPoint_ = 0;
							}
							// The treasure list and the reward list are replaced only after the
							// loop has finished reading the reward list.
							apdat_.treasures_ = new java.util.Vector<game.Treasure>();
							apdat_.reward_equip_list_ = new java.util.Vector<int[]>();
							return true;
						}
						else
						{
							// Pressing before the tally ends moves every pending count at once.
							// isEnd becomes true on a later frame, but no sooner than frame 11 of
							// this step.
							for (int aa = 0; aa < reward_equip_list.Size(); aa ++)
							{
								int[] b = reward_equip_list.ElementAt(aa);
								if (b[1] <= 0)
								{
									continue;
								}
								data.EquipData e = (apdat_.equipData_)[b[0]];
								e.AddYuujyouPoint(b[1]);
								list2_[aa] += b[1];
								b[1]=0;
							}
						}
					}
				}
			}
			else if (type_ == TYPE_HONBU_LEVEL_UP)
			{
				frame_ = (frame_ + 1) % int.MaxValue;
				if (canvas_.CheckKeyPulse(1048576) || kairo.common.cfg.Config.DEBUG_CMD && canvas_.CheckKeyState(64))
				{
					// The first 20 frames ignore confirm. The refill of stamina and research
					// points, and the reset of staminaSecond_, happen only on a confirm accepted
					// after that.
					if (frame_ >= 20)
					{
						apdat_.SetStamina(apdat_.GetStaminaMax());
						apdat_.AddResearchPoint(apdat_.GetResearchPointMax());
						apdat_.staminaSecond_ = new kairo.unity.util.SecureInt(0);
						if (!apdat_.CheckAlreadyEvent(71))
						{
							apdat_.ExecEvent(71, null, null);
						}
						return Pop();
					}
				}
			}
			else if (type_ == TYPE_CONFIRM_CONTINUE)
			{
				// Back from a child form: a dialog tagged DLGID_TICKET leads on to BillingForm(2),
				// and any other dialog is simply dropped.
				if (dialog_ != null)
				{
					if (dialog_.dialogId_ == DLGID_TICKET)
					{
						dialog_ = null;
						return Push(new system.form.BillingForm(2));
					}
					dialog_ = null;
				}
				frame_ = (frame_ + 1) % int.MaxValue;
				// After 30 frames, event 59 runs once. The form waits for it by returning.
				if (frame_ >= 30 && !apdat_.CheckAlreadyEvent(59))
				{
					dialog_ = apdat_.ExecEvent(59, null, null);
					return true;
				}
				if (dialog_ != null)
				{
					int result = dialog_.result_;
					dialog_ = null;
					if (result == 0)
					{
						result_ = select_;
						return Pop();
					}
				}
				// select_ 0 means continue and costs 100 medals. Any other value sets result_ to
				// -1 and closes.
				if (canvas_.CheckKeyPulse(1048576) || kairo.common.cfg.Config.DEBUG_CMD && canvas_.CheckKeyState(64))
				{
					if (select_ == 0)
					{
						// With fewer than 100 medals, event 96's dialog is tagged DLGID_TICKET.
						// When that dialog returns, the check at the top of this branch opens the
						// billing form.
						if (apdat_.GetMedal() < 100)
						{
							dialog_ = apdat_.ExecEvent(96, null, null);
							dialog_.dialogId_ = DLGID_TICKET;
							return Push(dialog_);
						}
						// TYPE_CONTINUE2 is pushed before the state reset and before the Pop at
						// the end, so the reset happens while that form is queued.
						Push(new form.SubForm(TYPE_CONTINUE2));
						result_ = select_;
						main.AppData.Random4battle_init();
						// Every human in state 13 goes back to state 0. The residents in battle
						// get the same reset again below.
						for (int k = 0; k < apdat_.humans_.Size(); k ++)
						{
							game.Human human = apdat_.humans_.ElementAt(k);
							if (human.state_ == 13)
							{
								human.ChangeState(0);
							}
						}
						// When battle units exist, the battle restarts where it stands. Residents
						// regain their battle HP and every StageHuman except type 1 is
						// reinitialised.
						if (apdat_.currentStage_ != null && apdat_.battleHumans_ != null && apdat_.battleHumans_.Size() > 0)
						{
							for (int k = 0; k < apdat_.editResidents_.LongLength; k ++)
							{
								java.util.Vector<object> editResident_ii = (java.util.Vector<object>)(java.util.Vector)apdat_.editResidents_[k];
								for (int i = 0; i < editResident_ii.Size(); i ++)
								{
									game.Human human = (game.Human) editResident_ii.ElementAt(i);
									human.hp_ = human.GetBattleHp(true);
									if (human.state_ == 13)
									{
										human.ChangeState(0);
									}
								}
							}
							for (int i = 0; i < apdat_.battleHumans_.Size(); i ++)
							{
								game.StageHuman stageHuman = apdat_.battleHumans_.ElementAt(i);
								if (stageHuman.type_ == 1)
								{
									continue;
								}
								stageHuman.InitBattle();
								stageHuman.InitSkill();
								stageHuman.SetHp(stageHuman.GetHpMax());
								// Units with flag bit 32768 go to state 2 through InitRobot, and
								// HP is filled again after InitRobot. The other units are placed
								// back on the resident slot for index i.
								if (kairo.unity.util.BitUtil.Check(stageHuman.flag_, 32768))
								{
									stageHuman.ChangeState(2);
									stageHuman.InitRobot();
									stageHuman.SetHp(stageHuman.GetHpMax());
								}
								else
								{
									float[] pos = game.StageMap.GetResidentPos(i, apdat_.battleResidents_.Size());
									// kyodaika_ stages take their positions from the frmStage_ bar
									// edges and draw at half scale; GetScale() * 50 / 100 of 80 is
									// 40.
									if (apdat_.stageMap_.kyodaika_)
									{
										int left = apdat_.frmStage_.GetSideBarLeft();
										int bottom = apdat_.frmStage_.GetBottomBarTop();
										pos = apdat_.stageMap_.GetResidentPosKyodaika(left, bottom, i, apdat_.battleResidents_.Size());
										stageHuman.overwriteScale_ = stageHuman.GetScale() * 50/100;
									}
									stageHuman.x_ = pos[0];
									stageHuman.y_ = pos[1];
									stageHuman.skillKouka_.RemoveAllElements();
									stageHuman.ChangeState(2);
								}
							}
							if (	apdat_.stageMap_ != null)
							{
								// Only enemies still alive are reset. Defeated enemies keep their
								// state.
								for (int i = 0; i < apdat_.stageMap_.stageEnemies_.Size(); i ++)
								{
									game.StageHuman hp = apdat_.stageMap_.stageEnemies_.ElementAt(i);
									if (hp.GetHp() > 0)
									{
										hp.frame_ = 0;
										hp.ClearScript();
										hp.ChangeState(2);
									}
								}
							}
							// Timer and score start again from 0 in both cases, so the continued
							// run is scored afresh.
							apdat_.currentStage_.secondFrame_ = 0;
							apdat_.currentStage_.score_ = 0;
						}
						else if (apdat_.currentStage_ != null)
						{
							for (int k = 0; k < apdat_.editResidents_.LongLength; k ++)
							{
								java.util.Vector<object> editResident_ii = (java.util.Vector<object>)(java.util.Vector)apdat_.editResidents_[k];
								for (int i = 0; i < editResident_ii.Size(); i ++)
								{
									game.Human human = (game.Human) editResident_ii.ElementAt(i);
									human.hp_ = human.GetBattleHp(true);
									if (human.state_ == 13)
									{
										human.ChangeState(0);
									}
								}
							}
							if (apdat_.battleResidents_ != null)
							{
								for (int i = 0; i < apdat_.battleHumans_.Size(); i ++)
								{
									game.StageHuman stageHuman = apdat_.battleHumans_.ElementAt(i);
									if (stageHuman.type_ == 0)
									{
										stageHuman.InitBattle();
										stageHuman.SetHp(stageHuman.GetHpMax());
									}
								}
							}
							for (int i = 0; i < apdat_.humans_.Size(); i ++)
							{
								game.Human human = apdat_.humans_.ElementAt(i);
								if (human.type_ == 3)
								{
									human.hp_ = human.GetBattleHp(true);
									break;
								}
							}
							apdat_.currentStage_.secondFrame_ = 0;
							apdat_.currentStage_.score_ = 0;
						}
						// The medal cost is taken only after all of the checks above have passed.
						// save_.ints[54] counts continues through ClampMax, and AccessCounter is
						// called with the key "continue".
						apdat_.SubMedal(100);
						apdat_.save_.ints[54] = main.AppData.ClampMax(apdat_.save_.ints[54] + 1, int.MaxValue);
						system.KairoService.GetInstance().AccessCounter(0, "continue", 1, true);
						// battleBonusLog_ is rebuilt with one empty vector for each editResidents_
						// group.
						apdat_.battleBonusLog_ = new java.util.Vector[apdat_.editResidents_.Length];
						for (int i = 0; i < apdat_.battleBonusLog_.LongLength; i ++)
						{
							apdat_.battleBonusLog_[i] = new java.util.Vector();
						}
						return Pop();
					}
					else
					{
						result_ = -1;
						return Pop();
					}
				}
				else if (apdat_.IsPushSoftLabel(3))
				{
					return Pop();
				}
			}
			else if (type_ == TYPE_CONFIRM_STAMINA_KAIHUKU)
			{
				if (dialog_ != null)
				{
					if (dialog_.dialogId_ == DLGID_TICKET)
					{
						dialog_ = null;
						return Push(new system.form.BillingForm(2));
					}
					dialog_ = null;
				}
				frame_ = (frame_ + 1) % int.MaxValue;
				// The buttons wrap in both directions, just as in TYPE_STAGE_CANCEL.
				if (canvas_.CheckKeyRepeat(262144))
				{
					select_ = (select_ + 1) % selectButtons_.Length;
				}
				else if (canvas_.CheckKeyRepeat(65536))
				{
					select_ = (select_ - 1 + selectButtons_.Length) % selectButtons_.Length;
				}
				else if (canvas_.CheckKeyPulse(1048576) || kairo.common.cfg.Config.DEBUG_CMD && canvas_.CheckKeyState(64))
				{
					// Only select_ 1 buys the refill, which costs 100 medals, follows the same
					// ticket flow and pushes the TYPE_STAMINA_KAIHUKU animation. Every confirm,
					// whatever select_ is, ends by storing select_ in result_ and closing.
					if (select_ == 1)
					{
						if (apdat_.GetMedal() < 100)
						{
							dialog_ = apdat_.ExecEvent(96, null, null);
							dialog_.dialogId_ = DLGID_TICKET;
							return Push(dialog_);
						}
						apdat_.SubMedal(100);
						// save_.ints[55] counts stamina purchases, and AccessCounter is called
						// with the key "stamina".
						apdat_.save_.ints[55] = main.AppData.ClampMax(apdat_.save_.ints[55] + 1, int.MaxValue);
						system.KairoService.GetInstance().AccessCounter(0, "stamina", 1, true);
						apdat_.AddStamina(apdat_.GetStaminaMax());
						apdat_.staminaSecond_ = new kairo.unity.util.SecureInt(0);
						Push(new form.SubForm(TYPE_STAMINA_KAIHUKU));
					}
					result_ = select_;
					return Pop();
				}
				else if (apdat_.IsPushSoftLabel(3))
				{
					return Pop();
				}
			}
			else if (type_ == TYPE_STAMINA_KAIHUKU)
			{
				frame_ = (frame_ + 1) % int.MaxValue;
				// The first 80 frames animate. A confirm pulse during them jumps frame_ to 80.
				// From then on seb[8] advances each frame and the next press closes the form.
				if (frame_ >= 80)
				{
					apdat_.resCom_.seb[8].Frame();
					if (apdat_.IsPushSoftLabel(3, 1048576))
					{
						return Pop();
					}
				}
				else if (canvas_.CheckKeyPulse(1048576))
				{
					frame_ = 80;
				}
			}
			else if (type_ == TYPE_SOUBI_LIST_SUTERU)
			{
				if (canvas_.CheckKeyPulse(1048576))
				{
					// The confirm key toggles the selected equipment in or out of ary3_, which
					// holds the equipment marked for discard.
					game.Equip be = (game.Equip) ary1_.ElementAt(select_);
					if (ary3_.Contains(be))
					{
						ary3_.RemoveElement(be);
					}
					else
					{
						ary3_.AddElement(be);
					}
				}
				else if (apdat_.IsPushSoftLabel(1))
				{
					// Soft label 1 discards every marked item. It clears the item from every human
					// that holds it (only the first matching slot per human), detaches the item
					// from the robot, writing -1 to save_.ints[42], and finally removes it from
					// equips_.
					for (int aa = 0; aa < ary3_.Size(); aa ++)
					{
						game.Equip equip = (game.Equip) ary3_.ElementAt(aa);
						for (int i = 0; i < apdat_.humans_.Size(); i ++)
						{
							game.Human h = apdat_.humans_.ElementAt(i);
							for (int j = 0; j < h.equip_.LongLength; j ++)
							{
								if (h.equip_[j] == equip)
								{
									h.equip_[j] = null;
									break;
								}
							}
						}
						if (apdat_.robotEquip_ == equip)
						{
							apdat_.robotEquip_ = null;
							apdat_.save_.ints[42] = -1;
						}
						apdat_.equips_.RemoveElement(equip);
					}
					return Pop();
				}
			}
			else if (type_ == TYPE_SOUBI_LIST)
			{
				if (dialog_ != null)
				{
					// Returning from TYPE_GATYA_TOP rebuilds the list, since the owned equipment
					// may have changed. Any other child with a result_ other than -1 closes this
					// list as well.
					if (dialog_.type_ == TYPE_GATYA_TOP)
					{
						InitSoubiList();
					}
					else if (dialog_.result_ != -1)
					{
						return Pop();
					}
					dialog_ = null;
				}
				// Event 151 fires once, on page 0, when that page holds an equipment whose rare_
				// is 0. That frame then ends.
				if (!apdat_.CheckAlreadyEvent(151) && page_ == 0)
				{
					java.util.Vector<object> ary2_ii = (java.util.Vector<object>) ary2_.ElementAt(page_);
					for (int k = 0; k < ary2_ii.Size(); k ++)
					{
						game.Equip e = (game.Equip) ary2_ii.ElementAt(k);
						if (e.equipData_.rare_ == 0)
						{
							apdat_.ExecEvent(151, null, null);
							return true;
						}
					}
				}
				if (canvas_.CheckKeyPulse(1048576))
				{
					// select_ 5000 is the value that opens TYPE_GATYA_TOP instead of an equipment.
					if (select_ == 5000)
					{
						dialog_ = new form.SubForm(TYPE_GATYA_TOP);
						return Push(dialog_);
					}
					// The slot index for the change form comes from TYPE_LIST_INDEX for the
					// current page. The picked entry index is passed to it as its page_.
					int index = data.EquipData.TYPE_LIST_INDEX[page_];
					dialog_ = new form.SubForm(TYPE_SOUBI_HENKOU);
					dialog_.value1_ = index;
					dialog_.page_ = select_;
					dialog_.human_ = human_;
					dialog_.ary1_ = ary1_;
					return Push(dialog_);
				}
				else if (apdat_.IsPushSoftLabel(3))
				{
					return Pop();
				}
				else if (apdat_.IsPushSoftLabel(21))
				{
					human_.equip_[page_] = null;
				}
			}
			else if (type_ == TYPE_SOUBI_KYOUKA_LIST)
			{
				if (dialog_ != null)
				{
					// Any returning child refreshes the list, because strengthening may have
					// changed it.
					InitSoubiList();
					dialog_ = null;
				}
				frame_ = (frame_ + 1) % int.MaxValue;
				if (canvas_.CheckKeyPulse(1048576))
				{
					if (select_ == 5000)
					{
						form.SubForm cf = new form.SubForm(TYPE_GATYA_TOP);
						return Push(cf);
					}
					dialog_ = new form.SubForm(TYPE_SOUBI_KYOUKA);
					dialog_.page_ = select_;
					dialog_.ary1_ = ary1_;
					game.Equip ce = (game.Equip) ary1_.ElementAt(select_);
					return Push(dialog_);
				}
				// menuCommand_ is read and then reset to -1, so each command acts only once.
				// Command 3 closes the form and command 23 flips value1_ between 0 and 1.
				int ak = menuCommand_;
				menuCommand_ = -1;
				if (ak == 3)
				{
					return Pop();
				}
				if (ak == 23)
				{
					value1_ = (value1_ + 1) % 2;
				}
			}
			else if (type_ == TYPE_SOUBI_HENKOU)
			{
				if (canvas_.CheckKeyRepeat(65536))
				{
					page_ = (page_ - 1 + ary1_.Size()) % ary1_.Size();
				}
				if (canvas_.CheckKeyRepeat(262144))
				{
					page_ = (page_ + 1 + ary1_.Size()) % ary1_.Size();
				}
				if (canvas_.CheckKeyPulse(1048576))
				{
					if (select_ == 0)
					{
						game.Equip e = (game.Equip) ary1_.ElementAt(page_);
						game.Human h = null;
						// This search finds which human, if any, already holds e. If e is held,
						// only that holder's patrol state is checked. If it is not held, human_'s
						// patrol state is checked. A patrolling human blocks the change.
						for (int i = 0; i < apdat_.humans_.Size(); i ++)
						{
							game.Human h0 = apdat_.humans_.ElementAt(i);
							for (int j = 0; j < h0.equip_.LongLength; j ++)
							{
								if (e == h0.equip_[j])
								{
									h = h0;
									break;
								}
							}
						}
						if (h != null)
						{
							if (h.IsRunPatrol())
							{
								return Push(MakeDialog(LT("パトロール中の隊員の\n装備は変更できません。")));
							}
						}
						else if (human_.IsRunPatrol())
						{
							return Push(MakeDialog(LT("パトロール中の隊員の\n装備は変更できません。")));
						}
						// The previous holder loses the item from slot value1_ before human_ gets
						// it, so the same Equip never sits in two humans' slots.
						if (h != null)
						{
							h.equip_[value1_] = null;
						}
						human_.equip_[value1_] = e;
						// Outside a stage, HP is recomputed right away from the new equipment.
						if (apdat_.currentStage_ == null)
						{
							human_.hp_ = human_.GetBattleHp(true);
						}
						result_ = 1;
						// Once event 25 has run and event 26 has not, event 26 fires when every
						// type 0 human has slot 0 filled. All sub-forms are removed before it
						// runs.
						if (apdat_.CheckAlreadyEvent(25) && !apdat_.CheckAlreadyEvent(26))
						{
							bool allSuited = true;
							for (int i = 0; i < apdat_.humans_.Size(); i ++)
							{
								game.Human h0 = apdat_.humans_.ElementAt(i);
								if (h0.type_ != 0)
								{
									continue;
								}
								if (h0.equip_[0] == null)
								{
									allSuited = false;
									break;
								}
							}
							if (allSuited)
							{
								apdat_.RemoveAllSubForms();
								apdat_.ExecEvent(26, null, null);
								return true;
							}
						}
						// The form stays open after equipping, so further changes can be made.
						return true;
					}
					else
					{
						SubForm sf = new form.SubForm(TYPE_SOUBI_KYOUKA);
						sf.page_ = page_;
						sf.value1_ = value1_;
						sf.ary1_ = ary1_;
						return Push(sf);
					}
				}
				else if (apdat_.IsPushSoftLabel(3))
				{
					return Pop();
				}
				else if (apdat_.IsPushSoftLabel(21))
				{
					human_.equip_[value1_] = null;
				}
			}
			else if (type_ == TYPE_SOUBI_KYOUKA)
			{
				// Event 15 runs before this form takes any input.
				if (!apdat_.CheckAlreadyEvent(15))
				{
					apdat_.ExecEvent(15, null, null);
					return true;
				}
				// A non-zero frame2_ means the kakusei text is playing. It starts advancing at
				// frame 10, and both soft labels are set to label 0 until it ends.
				if (frame2_ > 0)
				{
					frame2_ = main.AppData.ClampMax(frame2_ + 1, int.MaxValue);
					if (frame2_ >= 10)
					{
						textLay_.Frame();
					}
					SetSoftLabel(main.AppData.softLabels_[0], main.AppData.softLabels_[0], null, null);
				}
				else
				{
					SetSoftLabel(main.AppData.softLabels_[configData_[type_][0]], main.AppData.softLabels_[configData_[type_][1]], null, null);
				}
				if (canvas_.CheckKeyRepeat(65536))
				{
					page_ = (page_ - 1 + ary1_.Size()) % ary1_.Size();
				}
				if (canvas_.CheckKeyRepeat(262144))
				{
					page_ = (page_ + 1 + ary1_.Size()) % ary1_.Size();
				}
				game.Equip e = (game.Equip) ary1_.ElementAt(page_);
				// Event 39 fires once, the first time a kakusei_ equipment is shown.
				if (e.kakusei_ && !apdat_.CheckAlreadyEvent(39))
				{
					apdat_.ExecEvent(39, null, null);
					return true;
				}
				if (canvas_.CheckKeyPulse(1048576))
				{
					// select_ 100 opens TYPE_KAIZOU_LIST. select_ is reset to 0 so that returning
					// does not reopen it.
					if (select_ == 100)
					{
						select_ = 0;
						SubForm sf = new form.SubForm(TYPE_KAIZOU_LIST);
						sf.equip_ = e;
						return Push(sf);
					}
					else if (e.kakusei_)
					{
						if (frame2_ == 0)
						{
							// First pass: every equipment data listed in currentData.equip_ must
							// have some owned copy other than e. The check runs in full before
							// anything is removed, so a missing one leaves equips_ untouched.
							bool addOk = true;
							data.EquipData equipData = e.equipData_;
							int currentIndex = e.GetShinkaIndex();
							data.EquipShinkaData currentData = data.EquipShinkaData.GetCurrentData(equipData.shinkaPattern_, currentIndex);
							for (int i = 0; i < currentData.equip_.LongLength; i ++)
							{
								data.EquipData e2 = apdat_.equipData_[currentData.equip_[i]];
								bool found = false;
								for (int j = 0; j < apdat_.equips_.Size(); j ++)
								{
									game.Equip e4 = apdat_.equips_.ElementAt(j);
									if (e == e4)
									{
										continue;
									}
									if (e4.equipData_ == e2)
									{
										found = true;
										break;
									}
								}
								if (!found)
								{
									addOk = false;
									break;
								}
							}
							if (!addOk)
							{
								return Push(MakeDialog(LT("進化に必要な装備が足りません。")));
							}
							// Second pass: for each required data, the lowest-level owned copy,
							// never e itself, is removed.
							for (int i = 0; i < currentData.equip_.LongLength; i ++)
							{
								data.EquipData e2 = apdat_.equipData_[currentData.equip_[i]];
								game.Equip e3 = null;
								for (int j = 0; j < apdat_.equips_.Size(); j ++)
								{
									game.Equip e4 = apdat_.equips_.ElementAt(j);
									if (e == e4)
									{
										continue;
									}
									if (e4.equipData_ == e2)
									{
										if (e3 == null)
										{
											e3 = e4;
										}
										else
										{
											if (e4.level_ < e3.level_)
											{
												e3 = e4;
											}
										}
									}
								}
								apdat_.equips_.RemoveElement(e3);
							}
							apdat_.PlayJingle(33);
							// frame2_ 1 starts the text counter above. e.kakusei_ stays true until
							// a later press finds the text ended, and a press while the text runs
							// only flushes it.
							frame2_ = 1;
							textLay_ = new kairo.unity.ui.TextLayout();
							textLay_.SetSize(280, 25);
							textLay_.SetSpeed(10);
							textLay_.SetColor(main.AppData.COLOR_WHITE);
							textLay_.SetLineSpace(4);
							textLay_.SetAnchor(34);
							// The message shows the new level ceiling, computed by ClampMax of
							// e.level_ + GetKakuseiSpan() against levelLimit_.
							string str = kairo.unity.util.StringUtil.Replace(MyFormBase.LT("レベルアップが<0>まで可能になった!"), java.lang.JString.ValueOf(main.AppData.ClampMax(e.level_ + e.GetKakuseiSpan(), e.equipData_.levelLimit_)));
							textLay_.SetText(str);
						}
						else if (textLay_.IsEnd())
						{
							e.kakusei_ = false;
							frame2_ = 0;
						}
						else
						{
							textLay_.Flush();
						}
					}
					else
					{
						bool addOk = true;
						data.EquipData equipData = e.equipData_;
						data.EquipKyoukaData currentData2 = apdat_.equipKyoukaData_[equipData.kyoukaPattern_];
						int currentIndex = e.GetKyoukaIndex();
						// GetKyoukaIndex returning -1 means no further strengthening step exists,
						// and the dialog says the level is at its maximum.
						if (currentIndex == -1)
						{
							return Push(MakeDialog(LT("レベルが最大です。")));
						}
						data.EquipKyoukaData currentData = data.EquipKyoukaData.GetCurrentData(currentData2.group_, currentIndex);
						int[][] sozaiList = currentData.GetSozaiList(equipData);
						// Each sozaiList row is {material index, count}. Every row is checked
						// before any stock is taken, so a shortage consumes nothing.
						for (int i = 0; i < sozaiList.LongLength; i ++)
						{
							data.SozaiData sz = apdat_.sozaiData_[sozaiList[i][0]];
							if (sz.GetStock() < sozaiList[i][1])
							{
								addOk = false;
								break;
							}
						}
						if (!addOk)
						{
							return Push(MakeDialog(LT("強化に必要な素材が足りません。")));
						}
						for (int i = 0; i < sozaiList.LongLength; i ++)
						{
							data.SozaiData sz = apdat_.sozaiData_[sozaiList[i][0]];
							sz.SubStock(sozaiList[i][1]);
						}
						// Materials are used up here, and TYPE_SOUBI_LEVEL_UP receives the
						// equipment for the next stage.
						SubForm sf = new form.SubForm(TYPE_SOUBI_LEVEL_UP);
						sf.equip_ = e;
						return Push(sf);
					}
				}
				else if (apdat_.IsPushSoftLabel(3))
				{
					return Pop();
				}
			}
			else if (type_ == TYPE_ZENTAI)
			{
				int optNum = 2;
				if (canvas_.CheckKeyPulse(65536))
				{
					// page_ alternates between 0 and 1, since optNum is 2.
					page_ = (page_ - 1 + optNum) % optNum;
				}
				else if (canvas_.CheckKeyPulse(262144))
				{
					page_ = (page_ + 1 + optNum) % optNum;
				}
				if (canvas_.CheckKeyPulse(1048576))
				{
					// Outside a stage, confirm replaces this form with TYPE_STAGE_GROUP_LIST.
					// Inside a stage it only closes.
					if (apdat_.currentStage_ == null)
					{
						Pop();
						SubForm sf = new form.SubForm(TYPE_STAGE_GROUP_LIST);
						return Push(sf);
					}
					return Pop();
				}
				else if (apdat_.IsPushSoftLabel(3))
				{
					return Pop();
				}
			}
			else if (type_ == TYPE_STAGE_START)
			{
				frame_ = (frame_ + 1) % int.MaxValue;
				// The text starts advancing at frame 30. A press before it ends flushes the text,
				// and a press after it ends starts the stage.
				if (frame_ >= 30)
				{
					textLay_.Frame();
				}
				if (apdat_.IsPushSoftLabel(3, 1048576))
				{
					if (textLay_.IsEnd())
					{
						// With fewer than 5 residents and event 404 not yet seen, the hisyo human
						// joins editResidents_[0] with a new Equip built from equipData_[115]. The
						// fail and clear branches remove it again.
						if (apdat_.GetResidentNum() < 5 && !apdat_.CheckAlreadyEvent(404))
						{
							game.Human hisyo = apdat_.GetHumanHisyo();
							hisyo.ChangeState(1);
							hisyo.equip_[0] = new game.Equip(apdat_.equipData_[115]);
							java.util.Vector<object> residents = (java.util.Vector<object>)(java.util.Vector) apdat_.editResidents_[0];
							residents.AddElement(hisyo);
						}
						// Every edited resident starts the stage at state 0 if it was in state 13,
						// with full battle HP, henshinPoint_ 0 and flag bit 32768 off.
						for (int i = 0; i < apdat_.editResidents_.LongLength; i ++)
						{
							java.util.Vector<object> editResident_ii = (java.util.Vector<object>)(java.util.Vector)apdat_.editResidents_[i];
							for (int k = 0; k < editResident_ii.Size(); k ++)
							{
								game.Human h = (game.Human) editResident_ii.ElementAt(k);
								if (h.state_ == 13)
								{
									h.ChangeState(0);
								}
								h.hp_ = h.GetBattleHp(true);
								h.henshinPoint_ = 0;
								h.flag_ = kairo.unity.util.BitUtil.Off(h.flag_, 32768);
							}
						}
						apdat_.SubStamina(apdat_.currentStage_.stamina_);
						// Stage type 1 builds battleResidents_ from editResidents_[3] and replaces
						// all sub-forms with a new StageForm. It returns before the shared cleanup
						// at the end of this branch.
						if (apdat_.currentStage_.type_ == 1)
						{
							apdat_.battleResidents_ = new java.util.Vector<game.StageHuman>();
							for (int i = 0; i < apdat_.editResidents_[3].Size(); i ++)
							{
								game.Human h = (game.Human) apdat_.editResidents_[3].ElementAt(i);
								StageHuman e = new StageHuman(0, h);
								apdat_.battleResidents_.AddElement(e);
							}
							apdat_.RemoveAllSubForms();
							apdat_.frmStage_ = new form.StageForm();
							return Push(apdat_.frmStage_);
						}
						else if (apdat_.currentStage_.map_ != -1)
						{
							apdat_.scene_.AddMap(apdat_.mapData_[apdat_.currentStage_.map_]);
							game.Map map = apdat_.scene_.maps_.LastElement();
							// The indices from InitBattleMap, each plus one, select the map chip
							// whose cell position becomes the cursor, stored in save_.ints[4] and
							// save_.ints[5].
							int[] indices = map.InitBattleMap(apdat_.currentStage_);
							apdat_.scene_.SetVisibleMap(map);
							int[] move = (map.mapchips_[indices[1] + 1][indices[0] + 1]).GetCellPos(8);
							apdat_.save_.ints[4] = move[0];
							apdat_.save_.ints[5] = move[1];
							apdat_.frmGame_.SetCursor(apdat_.save_.ints[4], apdat_.save_.ints[5]);
							apdat_.frmGame_.focus_ = null;
							apdat_.frmGame_.ChangeState(0);
							if (!apdat_.CheckAlreadyEvent(66))
							{
								apdat_.ExecEvent(66, null, null);
							}
							SubForm sf = new form.SubForm(TYPE_REACH_STAGE);
							Push(sf);
						}
						// Any stage other than type 1, even one with map_ -1, reaches this reset
						// of effects, save_.ints[51] and the z-sort data before closing.
						apdat_.effectStageMap_ = new java.util.Vector<int[]>();
						apdat_.save_.ints[51] = 0;
						apdat_.ClearZSortObjects();
						apdat_.frmGame_.MakeZSortZimen();
						apdat_.frmGame_.ResetOffscreen();
						return Pop();
					}
					else
					{
						textLay_.Flush();
					}
				}
			}
			else if (type_ == TYPE_STAGE_FAILE)
			{
				frame_ = (frame_ + 1) % int.MaxValue;
				if (apdat_.IsPushSoftLabel(3, 1048576))
				{
					// The backward loop handles each human once. Type 2 humans drop their queue,
					// visits and script, and the visible ones switch to state 20 with effect 5 at
					// their cell. Type 0 humans are restored.
					for (int k = apdat_.humans_.Size() - 1; k >= 0; k --)
					{
						game.Human h1 = apdat_.humans_.ElementAt(k);
						if (h1.type_ == 2)
						{
							h1.ClearQueue();
							h1.ClearVisit();
							h1.ClearScript();
							if (h1.Visible())
							{
								h1.ChangeState(20);
								h1.AddCommandWait(12);
								int[] loc = h1.map_.GetCellLocation(h1.x_, h1.y_);
								apdat_.AddEffectGameAnimation(h1.effects_, 5, (h1.map_.mapchips_[loc[1]][loc[0]]).drawX_, (h1.map_.mapchips_[loc[1]][loc[0]]).drawY_, 0);
							}
						}
						else if (h1.type_ == 0)
						{
							h1.hp_ = h1.GetBattleHp(true);
							if (h1.state_ == 13)
							{
								h1.ChangeState(0);
							}
							if (h1.characterIndex_ == 19)
							{
								h1.ChangeState(1);
							}
						}
					}
					game.Human hisyo = apdat_.GetHumanHisyo();
					for (int i = 0; i < apdat_.editResidents_.LongLength; i ++)
					{
						java.util.Vector<object> residents = (java.util.Vector<object>)(java.util.Vector) apdat_.editResidents_[i];
						if (residents.Contains(hisyo))
						{
							residents.RemoveElement(hisyo);
						}
					}
					// When the stage had its own map, every human on the center map is removed
					// (backwards, so removal never skips an index), then the map itself, and the
					// cursor goes back to the home chip.
					if (apdat_.currentStage_.map_ != -1)
					{
						game.Map map = apdat_.scene_.GetCenterMap();
						for (int k = apdat_.humans_.Size() - 1; k >= 0; k --)
						{
							game.Human h = apdat_.humans_.ElementAt(k);
							if (h.map_ == map)
							{
								apdat_.RemoveHuman(h);
							}
						}
						apdat_.scene_.RemoveMap(map);
						apdat_.scene_.UpdateViewRange();
						apdat_.save_.ints[4] = apdat_.GetOwn().home_.GetMapChip().drawX_;
						apdat_.save_.ints[5] = apdat_.GetOwn().home_.GetMapChip().drawY_;
						apdat_.frmGame_.SetCursor(apdat_.save_.ints[4], apdat_.save_.ints[5]);
					}
					game.Map map2 = apdat_.scene_.GetCenterMap();
					for (int k = 0; k < map2.buildings_.Size(); k ++)
					{
						game.Building b = map2.buildings_.ElementAt(k);
						b.be_destruct_ = false;
					}
					// FaileStage runs before currentStage_ is cleared, and the null check keeps it
					// from running twice.
					if (apdat_.currentStage_ != null)
					{
						apdat_.currentStage_.FaileStage();
						apdat_.currentStage_ = null;
					}
					apdat_.scene_.GetTownMap().KaihukuBuilding();
					apdat_.scene_.GetCenterMap().RemoveStageItem();
					// Humans of type 3 are removed after the stage state is gone.
					for (int k = 0; k < apdat_.humans_.Size(); k ++)
					{
						game.Human h = apdat_.humans_.ElementAt(k);
						if (h.type_ == 3)
						{
							apdat_.RemoveHuman(h);
						}
					}
					apdat_.ClearZSortObjects();
					apdat_.frmGame_.MakeZSortZimen();
					apdat_.frmGame_.ResetOffscreen();
					// battleBonusLog_ becomes an empty array, unlike the continue path, which
					// refills it per group.
					apdat_.battleBonusLog_ = new java.util.Vector[0];
					apdat_.FinishStage();
					return Pop();
				}
			}
			else if (type_ == TYPE_STAGE_CLEAR)
			{
				// dialog_ is set only by the clear bonus push below. Its return starts the
				// cleanup, which matches the fail branch except for two points. Only type 2 humans
				// in state 16 or 17 get the exit effect, and FaileStage is not called.
				if (dialog_ != null)
				{
					dialog_ = null;
					for (int k = apdat_.humans_.Size() - 1; k >= 0; k --)
					{
						game.Human h1 = apdat_.humans_.ElementAt(k);
						if (h1.type_ == 2)
						{
							if (h1.state_ == 17 || h1.state_ == 16)
							{
								h1.ClearQueue();
								h1.ClearVisit();
								h1.ClearScript();
								h1.ChangeState(20);
								h1.AddCommandWait(12);
								int[] loc = h1.map_.GetCellLocation(h1.x_, h1.y_);
								apdat_.AddEffectGameAnimation(h1.effects_, 5, (h1.map_.mapchips_[loc[1]][loc[0]]).drawX_, (h1.map_.mapchips_[loc[1]][loc[0]]).drawY_, 0);
							}
						}
						else if (h1.type_ == 0)
						{
							h1.hp_ = h1.GetBattleHp(true);
							if (h1.state_ == 13)
							{
								h1.ChangeState(0);
							}
							if (h1.characterIndex_ == 19)
							{
								h1.ChangeState(1);
							}
						}
					}
					game.Human hisyo = apdat_.GetHumanHisyo();
					for (int i = 0; i < apdat_.editResidents_.LongLength; i ++)
					{
						java.util.Vector<object> residents = (java.util.Vector<object>)(java.util.Vector) apdat_.editResidents_[i];
						if (residents.Contains(hisyo))
						{
							residents.RemoveElement(hisyo);
						}
					}
					if (apdat_.currentStage_ != null)
					{
						if (apdat_.currentStage_.map_ != -1)
						{
							game.Map map = apdat_.scene_.GetCenterMap();
							for (int k = apdat_.humans_.Size() - 1; k >= 0; k --)
							{
								game.Human h = apdat_.humans_.ElementAt(k);
								if (h.map_ == map)
								{
									apdat_.RemoveHuman(h);
								}
							}
							apdat_.scene_.RemoveMap(map);
							apdat_.scene_.UpdateViewRange();
							apdat_.save_.ints[4] = apdat_.GetOwn().home_.GetMapChip().drawX_;
							apdat_.save_.ints[5] = apdat_.GetOwn().home_.GetMapChip().drawY_;
							apdat_.frmGame_.SetCursor(apdat_.save_.ints[4], apdat_.save_.ints[5]);
						}
						apdat_.currentStage_ = null;
					}
					game.Map map2 = apdat_.scene_.GetCenterMap();
					for (int k = 0; k < map2.buildings_.Size(); k ++)
					{
						game.Building b = map2.buildings_.ElementAt(k);
						b.be_destruct_ = false;
					}
					apdat_.scene_.GetTownMap().KaihukuBuilding();
					apdat_.scene_.GetCenterMap().RemoveStageItem();
					for (int k = 0; k < apdat_.humans_.Size(); k ++)
					{
						game.Human h = apdat_.humans_.ElementAt(k);
						if (h.type_ == 3)
						{
							apdat_.RemoveHuman(h);
						}
					}
					apdat_.FinishStage();
					apdat_.ClearZSortObjects();
					apdat_.frmGame_.MakeZSortZimen();
					apdat_.frmGame_.ResetOffscreen();
					return Pop();
				}
				frame_ = (frame_ + 1) % int.MaxValue;
				// The text starts advancing at frame 130.
				if (frame_ >= 130)
				{
					textLay_.Frame();
				}
				if (apdat_.IsPushSoftLabel(3, 1048576))
				{
					// A non-zero select2_ opens TYPE_SCORE_BONUS once before the clear continues.
					// It is reset first, so the next press goes on.
					if (select2_ != 0)
					{
						select2_ = 0;
						form.SubForm sf = new form.SubForm(TYPE_SCORE_BONUS);
						return Push(sf);
					}
					if (textLay_.IsEnd())
					{
						long highScore = apdat_.currentStage_.score_;
						// The bonus is a percentage of the score, worked in long integers. For
						// example, score 12000 with a 25 percent bonus gives 12000 + 3000 = 15000,
						// which is written to the field for the current GetNanido value of 0, 1 or
						// 2.
						highScore += highScore * apdat_.GetScoreBonusPercent()/100;
						if (data.StageShopData.GetNanido() == 0)
						{
							apdat_.currentStage_.highScore_ = highScore;
						}
						if (data.StageShopData.GetNanido() == 1)
						{
							apdat_.currentStage_.highScoreHard_ = highScore;
						}
						if (data.StageShopData.GetNanido() == 2)
						{
							apdat_.currentStage_.highScoreVeryHard_ = highScore;
						}
						dialog_ = new form.SubForm(TYPE_STAGE_CLEAR_BONUS);
						dialog_.value1_ = apdat_.currentStage_.id_;
						return Push(dialog_);
					}
					else
					{
						// An early press jumps frame_ to 150 and flushes the text, so the check at
						// frame 130 holds from then on.
						frame_ = 150;
						textLay_.Flush();
					}
				}
			}
			else if (type_ == TYPE_NEW_HERO)
			{
				frame_ = (frame_ + 1) % int.MaxValue;
				if (apdat_.IsPushSoftLabel(3, 1048576))
				{
					// The first press before frame 80 only jumps to frame 80. A press after that
					// closes the form.
					if (frame_ < 80)
					{
						frame_ = 80;
					}
					else
					{
						return Pop();
					}
				}
			}
			else if (type_ == TYPE_ITEM_SHOP)
			{
				// Page 1 lists sales items. If apdat_.salesItem_ is null, the shop closes and a
				// message dialog is shown.
				if (apdat_.salesItem_ == null && page_ == 1)
				{
					Pop();
					return Push(MakeDialog(LT("通信を許可し電波を確認して再起動してください。")));
				}
				// bform_ is non-null only after a BillingForm push, so this block runs on the
				// first frame after returning from billing. It redoes the layout, for example
				// VIEW_H 480 gives listViewH_ 378 and 378 / 58 = 6 rows.
				if (bform_ != null)
				{
					canvas_.UpdateAdMobView();
					canvas_.GetSurfaceManager().AdjustSurfaceLayout();
					VIEW_H = view_.GetGameHeight();
					listViewH_ = VIEW_H - 64 - 36 - 2;
					java.util.Vector<object> ary1_ii = (java.util.Vector<object>) ary1_.ElementAt(page_);
					numElements_ = ary1_ii.Size();
					numMaxElements_ = numElements_;
					numMaxViewW_ = 3;
					numMaxViewH_ = listViewH_/58;
					listBoxHeight_ = 57;
					space_ = 1;
					touchScroll_ = 0;
					bform_ = null;
					frame_ = 0;
				}
				if (dialog_ != null)
				{
					if (dialog_.dialogId_ == DLGID_TICKET)
					{
						dialog_ = null;
						return Push(new system.form.BillingForm(2));
					}
					// A bulk purchase is complete when the child's result_ is not -1, and the shop
					// then moves to the same post-purchase state as a single purchase.
					if (dialog_.type_ == TYPE_ITEM_MATOMEGAI)
					{
						if (dialog_.result_ != -1)
						{
							frame_ = 0;
							value2_ = 1;
						}
					}
					dialog_ = null;
				}
				frame_ = (frame_ + 1) % int.MaxValue;
				apdat_.resCom_.seb[8].Frame();
				// A scroll of more than 4 since the last frame clears the selection, so a drag
				// never buys. value4_ holds the previous scroll position in this mode.
				if (java.lang.JMath.Abs(value4_ - touchScroll_) > 4)
				{
					select_ = -1;
				}
				value4_ = touchScroll_;
				java.util.Vector<object> ary1_i = (java.util.Vector<object>) ary1_.ElementAt(page_);
				if (select_ != -1)
				{
					if (apdat_.IsPushSoftLabel(48))
					{
						// value2_ 0 means browsing and value2_ 1 means a purchase has just been
						// made. Soft label 48 opens TYPE_ITEM_MATOMEGAI only while browsing.
						if (value2_ == 0)
						{
							data.ItemData item = (data.ItemData) ary1_i.ElementAt(select_);
							dialog_ = new form.SubForm(TYPE_ITEM_MATOMEGAI);
							dialog_.item_ = item;
							return Push(dialog_);
						}
					}
					else if (canvas_.CheckKeyPulse(1048576))
					{
						if (value2_ == 0)
						{
							data.ItemData item = (data.ItemData) ary1_i.ElementAt(select_);
							// kounyuuType_ 2 goes through billing: flag 33554432 with stock
							// already held is refused, otherwise the first sales item whose
							// product id contains productId_ is opened in BillingForm(3).
							// kounyuuType_ 0 spends money and 1 spends medals.
							if (item.kounyuuType_ == 2)
							{
								if (item.Check(33554432) && item.GetStock() != 0)
								{
									return Push(MakeDialog(LT("既に購入しています。")));
								}
								for (int i = 0; i < apdat_.salesItem_.Size(); i ++)
								{
									system.billing.ui.BillingItem salesItem = apdat_.salesItem_.ElementAt(i);
									if (item.productId_ != null && salesItem.GetProductId().Contains(item.productId_))
									{
										bform_ = new system.form.BillingForm(3);
										bform_.item_ = salesItem;
										bform_.skipUpdateSales_ = true;
										return Push(bform_);
									}
								}
							}
							else if (item.kounyuuType_ == 0)
							{
								if (apdat_.GetMoney() < item.price_)
								{
									return Push(MakeDialog(LT("お金が足りません。")));
								}
								apdat_.SubMoney(item.price_);
							}
							else if (item.kounyuuType_ == 1)
							{
								if (apdat_.GetMedal() < item.price_)
								{
									dialog_ = apdat_.ExecEvent(96, null, null);
									dialog_.dialogId_ = DLGID_TICKET;
									return Push(dialog_);
								}
								apdat_.SubMedal(item.price_);
							}
							dialog_ = item.Buy();
							apdat_.PlaySe(41);
							// Only when Buy returns no dialog does the shop enter its
							// post-purchase state. Flag 4194304 also sets sysSave_.ints[14] and
							// redoes the list layout.
							if (dialog_ == null)
							{
								if (item.Check(4194304))
								{
									apdat_.sysSave_.ints[14] = 1;
									canvas_.UpdateAdMobView();
									canvas_.GetSurfaceManager().AdjustSurfaceLayout();
									VIEW_H = view_.GetGameHeight();
									listViewH_ = VIEW_H - 64 - 36 - 2;
									numElements_ = ary1_i.Size();
									numMaxElements_ = numElements_;
									numMaxViewW_ = 3;
									numMaxViewH_ = listViewH_/58;
									listBoxHeight_ = 57;
									space_ = 1;
								}
								frame_ = 0;
								value2_ = 1;
							}
						}
						else
						{
							data.ItemData item = (data.ItemData) ary1_i.ElementAt(select_);
							// In the post-purchase state, the next confirm takes an item with flag
							// 33554432 off the list and resets scroll and selection. Flag 8388608
							// then refills stamina and runs event 101, while 67108864 sets
							// save_.ints[43] and runs event 107.
							if (item.Check(33554432))
							{
								scrollValue_ = 0;
								select_ = -1;
								ary1_i.RemoveElement(item);
								touchScroll_ = 0;
								numElements_ = ary1_i.Size();
								numMaxElements_ = numElements_;
								if (item.Check(8388608))
								{
									apdat_.SetStamina(apdat_.GetStaminaMax());
									apdat_.staminaSecond_ = new kairo.unity.util.SecureInt(0);
									apdat_.ExecEvent(101, null, null);
								}
								else if (item.Check(67108864))
								{
									apdat_.save_.ints[43] = 1;
									apdat_.ExecEvent(107, null, null);
								}
							}
							value2_ = 0;
						}
					}
				}
				// After a purchase only the left label uses configData_. An item with haveMax_
				// above 1 shows label 48 on the left.
				if (value2_ == 1)
				{
					SetSoftLabel(main.AppData.softLabels_[configData_[type_][0]], main.AppData.softLabels_[0], null, null);
				}
				else if (select_ != -1)
				{
					data.ItemData item = (data.ItemData) ary1_i.ElementAt(select_);
					if (item.haveMax_ > 1)
					{
						SetSoftLabel(main.AppData.softLabels_[48], main.AppData.softLabels_[configData_[type_][1]], null, null);
					}
					else
					{
						SetSoftLabel(main.AppData.softLabels_[configData_[type_][0]], main.AppData.softLabels_[configData_[type_][1]], null, null);
					}
				}
				else
				{
					SetSoftLabel(main.AppData.softLabels_[configData_[type_][0]], main.AppData.softLabels_[configData_[type_][1]], null, null);
				}
			}
			else if (type_ == TYPE_ITEM_MATOMEGAI)
			{
				if (dialog_ != null)
				{
					if (dialog_.dialogId_ == DLGID_TICKET)
					{
						dialog_ = null;
						return Push(new system.form.BillingForm(2));
					}
					dialog_ = null;
				}
				// value2_ records whether a step key was held on the last frame. frame2_ counts
				// how long it has been held and resets to 0 once the keys are released.
				if (value2_ > 0)
				{
					frame2_ ++;
				}
				value2_ = 0;
				int min = 1;
				// The quantity is kept between 1 and the free room, haveMax_ - have_.
				int max = item_.haveMax_ - item_.have_;
				if (canvas_.CheckKeyRepeat(262144))
				{
					// The quantity changes only on held frames that are multiples of delay. For
					// example, a delay of 5 gives a step on held frames 5, 10 and 15.
					int delay = kairo.unity.graph.Graph.Easing(10, 1, 20, frame2_, 10);
					if (frame2_ % delay == 0)
					{
						value1_ = main.AppData.Clamp(value1_ + 1, min, max);
					}
					value2_ = 1;
				}
				else if (canvas_.CheckKeyRepeat(65536))
				{
					int delay = kairo.unity.graph.Graph.Easing(10, 1, 20, frame2_, 10);
					if (frame2_ % delay == 0)
					{
						value1_ = main.AppData.Clamp(value1_ - 1, min, max);
					}
					value2_ = 1;
				}
				if (value2_ == 0)
				{
					frame2_ = 0;
				}
				if (canvas_.CheckKeyPulse(1048576))
				{
					data.ItemData item = item_;
					if (item.kounyuuType_ == 0)
					{
						// The cost scales with the quantity, so price 30 times 4 needs 120 money
						// or medals.
						if (apdat_.GetMoney() < item.price_ * value1_)
						{
							return Push(MakeDialog(LT("お金が足りません。")));
						}
						apdat_.SubMoney(item.price_ * value1_);
					}
					else if (item.kounyuuType_ == 1)
					{
						if (apdat_.GetMedal() < item.price_ * value1_)
						{
							dialog_ = apdat_.ExecEvent(96, null, null);
							dialog_.dialogId_ = DLGID_TICKET;
							return Push(dialog_);
						}
						apdat_.SubMedal(item.price_ * value1_);
					}
					item.Buy(value1_);
					apdat_.PlaySe(41);
					// result_ 1 tells the item shop, which checks for a result other than -1, that
					// the bulk purchase went through.
					result_ = 1;
					return Pop();
				}
			}
			else
			{
				// Every type not handled above is dealt with by Update4, and its result is
				// returned directly.
				return Update4();
			}
			// This is the shared close check for branches that did not return.
			if (apdat_.IsPushSoftLabel(3))
			{
				return Pop();
			}
			return true;
		}
	}
}
