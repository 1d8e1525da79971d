/*
 * Runs one frame of input and animation for a group of SubForm screen types, chosen by the type_
 * chain: an equipment slot picker, the equipment development flow (pick, staff, animated run,
 * result) and the company acquisition screens with skill use. Most branches poll canvas_ keys, may
 * run a one-time apdat_ event first, and return Push or Pop to open or close a form, or true to
 * stay. The development screens share state through static EquipData fields: KAIHATSU2 adds to
 * sKaihatsuPara0_/Para1_ and copies them into the Previous fields, and KAIHATSU3 eases them to
 * zero while raising exp_ and the bonuses. Types not matched here go to Update5, and soft label 3
 * closes the form when nothing else returned.
 */
using java.util;
using kairo.unity.graph;
using kairo.unity.util;
using main;
using data;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Called once per frame; every path returns true to keep the form, or the value of Push,
		/// Pop or Update5.
		/// </summary>
		private bool Update4()
		{
			if(type_ == TYPE_SOUBI_LIST3)
			{
				// A confirm press toggles the highlighted equip's id in list2_, whose slots hold
				// ids or -1 for empty.
				if(canvas_.CheckKeyPulse(1048576))
				{
					game.Equip e = (game.Equip)ary1_.ElementAt(select_);
					// c stays true when the id was not already in a slot, meaning the id must be
					// added rather than removed.
					bool c = true;
					for(int i=0;i<list2_.Length;i++)
					{
						if(e.id_ == list2_[i])
						{
							list2_[i] = -1;
							c = false;
							break;
						}
					}
					// The id goes into the first -1 slot; if no slot is empty, nothing changes.
					if(c)
					{
						for(int i=0;i<list2_.Length;i++)
						{
							if(list2_[i] == -1)
							{
								list2_[i] = e.id_;
								break;
							}
						}
					}
					// The form closes once no slot is -1. Example: list2_ = {5,-1,9}; picking id 7
					// fills slot 1, c2 stays true and the form pops.
					bool c2 = true;
					for(int i=0;i<list2_.Length;i++)
					{
						if(list2_[i] == -1)
						{
							c2 = false;
							break;
						}
					}
					if(c2)
						return Pop();
				}
			}
			else if(type_ == TYPE_SOUBI_KAIHATSU)
			{
				// Event 76 runs once; returning true skips input on that frame.
				if(!apdat_.CheckAlreadyEvent(76))
				{
					apdat_.ExecEvent(76);
					return true;
				}
				if(canvas_.CheckKeyPulse(1048576))
				{
					// ary1_ holds one Vector of EquipData per page: page_ picks the page and
					// select_ the item, whose id goes to the staffing screen in value1_.
					Vector v4 = (Vector)ary1_.ElementAt(page_);
					EquipData e15 = (EquipData)v4.ElementAt(select_);
					SubForm s = new SubForm(TYPE_SOUBI_KAIHATSU2);
					s.value1_ = e15.id_;
					return Push(s);
				}
				else if(apdat_.IsPushSoftLabel(3))
				{
					// Leaving through soft label 3 clears new_ on every item of every page.
					for(int i=0;i<ary1_.Size();i++)
					{
						Vector v3 = (Vector)ary1_.ElementAt(i);
						for(int i2=0;i2<v3.Size();i2++)
						{
							EquipData e16 = (EquipData)v3.ElementAt(i2);
							e16.new_ = false;
						}
					}
					return Pop();
				}
			}
			else if(type_ == TYPE_SOUBI_KAIHATSU2)
			{
				if(!apdat_.CheckAlreadyEvent(54))
				{
					apdat_.ExecEvent(54);
					return true;
				}
				// On any page other than 0, the soft labels are set again each frame from this
				// type's configData_ entry and label 0.
				if(page_ != 0)
				{
					SetSoftLabel(AppData.softLabels_[configData_[type_][0]],
						AppData.softLabels_[0]);
				}
				// Per-frame countdowns: qlist2_[i][0] falls to 0 and then zeroes [1]; [3], list3_
				// and list1_ also fall to 0 and never go below it.
				for(int i=0;i<qlist2_.Length;i++)
				{
					if(qlist2_[i][0] > 0)
						qlist2_[i][0]-=1;
					if(qlist2_[i][0] == 0)
						qlist2_[i][1] = 0;
					if(qlist2_[i][3] > 0)
						qlist2_[i][3]-=1;
				}
				for(int i=0;i<list3_.Length;i++)
				{
					if(list3_[i] > 0)
						list3_[i]--;
				}
				for(int i=0;i<list1_.Length;i++)
				{
					if(list1_[i] > 0)
						list1_[i]--;
				}
				// menuCommand_ is cleared as soon as it is read, so a command acts only once: 3
				// closes the form and 23 flips value2_ between 0 and 1.
				int c2 = menuCommand_;
				menuCommand_ = -1;
				if(c2 == 3)
				{
					return Pop();
				}
				else if(c2 == 23)
				{
					value2_ = (value2_+1)%2;
					return true;
				}

				if(canvas_.CheckKeyPulse(1048576))
				{
					// select_ 100 is the start entry, not an index into ary1_.
					if(select_ == 100)
					{
						// Runs the same countdowns as above until every qlist2_ [0] and [3] is
						// zero, counting passes in syoki. If anything was running, syoki ends
						// above 1 and the press only fast-forwards. Example: qlist2_[0][0] = 2 and
						// all else 0 gives passes 2→1, 1→0 and then a clean pass, so syoki = 3 and
						// the function returns.
						bool c3 = false;
						int syoki = 0;
						while(!c3)
						{
							c3 = true;
							for(int i=0;i<qlist2_.Length;i++)
							{
								if(qlist2_[i][0] > 0)
									c3 = false;
								if(qlist2_[i][3] > 0)
									c3 = false;
							}
							for(int i=0;i<qlist2_.Length;i++)
							{
								if(qlist2_[i][0] > 0)
									qlist2_[i][0]-=1;
								if(qlist2_[i][0] == 0)
									qlist2_[i][1] = 0;
								if(qlist2_[i][3] > 0)
									qlist2_[i][3]-=1;
							}
							for(int i=0;i<list3_.Length;i++)
							{
								if(list3_[i] > 0)
									list3_[i]--;
							}
							for(int i=0;i<list1_.Length;i++)
							{
								if(list1_[i] > 0)
									list1_[i]--;
							}
							syoki++;
						}
						if(syoki > 1)
							return true;
						// At least one member must be in ary2_ before development can start.
						if(ary2_.Size() == 0)
							return Push(MakeDialog(LT("フレンドを選択してください。")));
						// Pop comes before Push, so the development run replaces this screen; it
						// receives the same ary2_ Vector of chosen members and the equip id.
						Pop();
						SubForm s = new SubForm(TYPE_SOUBI_KAIHATSU3);
						s.ary1_ = ary2_;
						s.value1_ = value1_;

						// KAIHATSU3 eases these totals from the Previous copies down to zero, so
						// the copies must be taken before the push.
						EquipData.sKaihatsuPreviousPara0_ = EquipData.sKaihatsuPara0_;
						EquipData.sKaihatsuPreviousPara1_ = EquipData.sKaihatsuPara1_;

						return Push(s);
					}
					// Any other select_ indexes the candidate list; the two amounts come from the
					// target equip's tables for this member's kosei_, syumi_ and rank.
					game.Human h = (game.Human)ary1_.ElementAt(select_);
					EquipData e32 = apdat_.equipData_[value1_];
					int para0 = e32.GetKaihatsuTokui(h.kosei_, h.syumi_, h.GetRank());
					int kodawari = e32.GetKaihatsuKodawari(h.kosei_, h.syumi_, h.GetRank());
					// Selecting a member who is not in ary2_ adds them, up to 10; selecting one
					// who is already there removes them.
					if(!ary2_.Contains(h))
					{
						if(ary2_.Size() >= 10)
							return Push(MakeDialog(LT("10人までしか投入できません。")));
						ary2_.AddElement(h);
						int idx = ary2_.IndexOf(h);
						// list1_ is indexed by position in ary2_; this starts a 10-frame countdown
						// for the new slot.
						list1_[idx] = 10;

						// とくい
						qlist2_[0][0] = 30;
						// Both qlist2_ rows start a 30-frame countdown with the old total in [1]
						// and the new total in [2]; the countdown above zeroes [1] when [0] runs
						// out.
						qlist2_[1][0] = 30;
						qlist2_[0][1] = EquipData.sKaihatsuPara0_;
						qlist2_[1][1] = EquipData.sKaihatsuPara1_;
						qlist2_[0][2] = EquipData.sKaihatsuPara0_ + para0;
						qlist2_[1][2] = EquipData.sKaihatsuPara1_ + kodawari;

						EquipData.sKaihatsuPara0_ += para0;
						EquipData.sKaihatsuPara1_ += kodawari;
					}
					else
					{
						// Removing subtracts amounts computed from the same call arguments as the
						// add.
						ary2_.RemoveElement(h);
						EquipData.sKaihatsuPara0_ -= para0;
						EquipData.sKaihatsuPara1_ -= kodawari;
					}
				}
			}
			else if(type_ == TYPE_SOUBI_KAIHATSU3)
			{
				// Event 77 runs once before the run starts.
				if(!apdat_.CheckAlreadyEvent(77))
				{
					apdat_.ExecEvent(77);
					return true;
				}
				EquipData e25 = apdat_.equipData_[value1_];
				// A non-null dialog_ is a form this screen pushed earlier; the block handles it by
				// its type_.
				if(dialog_ != null)
				{
					// After the new-equip screen, the equip's development state is reset with
					// InitKaihatsu. Event 56's form is then kept in dialog_ so that a later frame
					// reaches the final Pop.
					if(dialog_.type_ == TYPE_SOUBI_KAIHATSU5)
					{
						e25.InitKaihatsu();
						if(!apdat_.CheckAlreadyEvent(56))
						{
							dialog_ = apdat_.ExecEvent(56);
							return true;
						}
					}
					else if(dialog_.type_ == TYPE_SOUBI_KAIHATSU4)
					{
						// After the unfinished-result screen, an extension is offered only once
						// (value5_ == 0) and only if research points cover rank_ × member count.
						// Example: rank_ 3 with 4 members needs 12 points.
						if(value5_ == 0)
						{
							int researchpoint = e25.rank_*ary1_.Size();
							if(apdat_.GetResearchPoint() >= researchpoint)
							{
								dialog_ = new SubForm(TYPE_SOUBI_KAIHATSU_ENTYOU);
								dialog_.value1_ = researchpoint;
								return Push(dialog_);
							}
						}
						if(!apdat_.CheckAlreadyEvent(55))
						{
							dialog_ = apdat_.ExecEvent(55);
							return true;
						}
					}
					else if(dialog_.type_ == TYPE_SOUBI_KAIHATSU_ENTYOU)
					{
						// Accepting pays the points and sets value5_ so no second offer is made.
						// It restores the pools from the Temp fields, resets all effect and bonus
						// state, sets a new exp target and restarts the animation at step 0.
						if(dialog_.result_ == 1)
						{
							dialog_ = null;
							int researchpoint = e25.rank_*ary1_.Size();
							apdat_.SubResearchPoint(researchpoint);
							value5_ = 1;

							EquipData.sKaihatsuPara0_ = EquipData.sKaihatsuPara0Temp_;
							EquipData.sKaihatsuPara1_ = EquipData.sKaihatsuPara1Temp_;

							EquipData.sKaihtasuKodawariBonusValue_ = new int[4];
							EquipData.sKaihtasuKodawariBonusFrame_ = new int[4];
							EquipData.sKaihatsuKodawariEffect_ = new Vector<int[]>();
							EquipData.sKaihatsuTokuiEffect_ = new Vector<int[]>();
							EquipData.sKaihatsuFrame_ = 0;
							EquipData.sKaihatsuPreviousExp_ = e25.exp_;
							EquipData.sKaihatsuAfterExp_ = e25.exp_+EquipData.sKaihatsuPara0_;
							// list1_ and list2_ are resized to one entry per member: list1_ holds
							// a FUKI cast to int or -1, and list2_ holds the steps left to show
							// it.
							list1_ = new int[ary1_.Size()];
							list2_ = new int[ary1_.Size()];
							for(int i=0;i<list1_.Length;i++)
								list1_[i] = -1;
							frame_ = 0;
							step_ = 0;
							return true;
						}
					}
					// Any other outcome drops the child and closes this screen.
					dialog_ = null;
					return Pop();
				}
				// Holding touch 54 runs four animation steps per frame, which speeds the sequence
				// without changing its logic.
				int k = 1;
				if(surface.GameView.GetInstance().CheckTouch(54))
					k = 4;
				for(int j=0;j<k;j++)
				{
					// The modulo keeps frame_ from wrapping negative.
					frame_ = (frame_ + 1)%System.Int32.MaxValue;
					// When a member's display timer reaches 0, their bubble value goes back to -1.
					for(int i=0;i<list2_.Length;i++)
					{
						if(list2_[i] > 0)
							list2_[i]--;
						if(list2_[i] == 0)
							list1_[i] = -1;
					}
					// Steps: 0 waits 2 frames, 1 shows kosei reactions, 2 fills exp, 3 shows syumi
					// reactions, 4 adds kodawari bonuses, and 5 waits for the finish.
					if(step_ == 0)
					{
						if(frame_ >= 2)
						{
							step_ = 1;
							frame_ = 0;
						}
					}
					else if(step_ == 1)
					{
						// At frame 10, members whose kosei_ matches kaihatsuKoseiGood_ may get one
						// of two FUKI values shown for 25 steps; the others get MAX and show
						// nothing.
						if(frame_ == 10)
						{
							int ib = 0;
							for(int i=0;i<list1_.Length;i++)
							{
								list1_[i] = -1;
								list2_[i] = 0;
							}
							for(int i=0;i<ary1_.Size();i++)
							{
								game.Human h = (game.Human)ary1_.ElementAt(i);
								AppData.FUKI fuki = AppData.FUKI.MAX;
								if(e25.kaihatsuKoseiGood_ == h.kosei_)
								{
									if(ib == 0 || AppData.Random(2) == 0)
									{
										if(AppData.Random(2) == 0)
											fuki = AppData.FUKI.GANBARIMASU;
										else
											fuki = AppData.FUKI.RAKUSYOUDESU;
									}
								}
								list1_[i] = (int)fuki;
								if(fuki != AppData.FUKI.MAX)
									list2_[i] = 25;
							}
						}
						// At frame 40 this step ends and ary2_ is emptied, so step 2 can refill it
						// as the pool of members not yet picked.
						if(frame_ >= 40)
						{
							ary2_ = new Vector();
							step_ = 2;
							frame_ = 0;
						}
					}
					else if(step_ == 2)
					{
						// Refills the pick pool with every member; the pool is emptied again as
						// members are picked.
						if(ary2_ == null || ary2_.Size() == 0)
						{
							ary2_ = new Vector();
							for(int i=0;i<ary1_.Size();i++)
								ary2_.AddElement(ary1_.ElementAt(i));
						}

						// The phase spans 100 ticks of sKaihatsuFrame_, with one pick every r
						// ticks. Example: 3 members give r = 33 and picks at 33, 66 and 99. ary1_
						// must not be empty, because of the division.
						int hiki = 100;
						int r = hiki/ary1_.Size();
						EquipData.sKaihatsuFrame_++;
						// exp_ is eased from the snapshot toward the target over the 100 ticks and
						// capped at kaihatsuExp_, while the Para0 pool eases from its snapshot to
						// 0.
						e25.exp_ = Graph.Easing(EquipData.sKaihatsuPreviousExp_,
							EquipData.sKaihatsuAfterExp_,
							hiki, EquipData.sKaihatsuFrame_, 0);
						e25.exp_ = AppData.ClampMax(e25.exp_, e25.kaihatsuExp_);
						EquipData.sKaihatsuPara0_ = Graph.Easing(
							EquipData.sKaihatsuPreviousPara0_,
							0,
							hiki, EquipData.sKaihatsuFrame_, 0);
						if(EquipData.sKaihatsuFrame_ <= hiki && EquipData.sKaihatsuFrame_%r == 0)
						{
							// A random member who has not been picked yet acts. i5 is 9 minus
							// their index, so member 0 maps to 9.
							game.Human h = (game.Human)ary2_.ElementAt(AppData.Random(ary2_.Size()));
							ary2_.RemoveElement(h);
							int i5 = 10-(ary1_.IndexOf(h))-1;
							int c = 0;
							int i2 = AppData.Random(4);
							for(int i=0;i<4;i++)
							{
								int ix = (i2+i)%4;
								if(e25.GetParam(ix, 1) <= 0)
									continue;
								c = ix;
								break;
							}

							AppData.FUKI fuki = AppData.FUKI.MAX;
							int sukuna = 0;
							// Effect count: a good kosei gives 3 + Random(3) and always shows a
							// FUKI for 20 steps; a bad kosei gives 1 and shows UUNN half the time;
							// any other kosei gives 1 + Random(2).
							if(e25.kaihatsuKoseiGood_ == h.kosei_)
							{
								sukuna = 3+AppData.Random(3);
								if(AppData.Random(2) == 0)
									fuki = AppData.FUKI.JUNNTYOU;
								else
									fuki = AppData.FUKI.RUNRUN;

								list1_[ary1_.IndexOf(h)] = (int)fuki;
								if(fuki != AppData.FUKI.MAX)
									list2_[ary1_.IndexOf(h)] = 20;
							}
							else if(e25.kaihatsuKoseiBad_ == h.kosei_)
							{
								sukuna = 1;
								if(AppData.Random(2) == 0)
									fuki = AppData.FUKI.UUNN;

								list1_[ary1_.IndexOf(h)] = (int)fuki;
								if(fuki != AppData.FUKI.MAX)
									list2_[ary1_.IndexOf(h)] = 20;
							}
							else
							{
								sukuna = 1+AppData.Random(2);
							}

							// Random2(2) shifts the count, and the floor of 1 keeps at least one
							// effect per pick.
							int isuu = sukuna+AppData.Random2(2);
							if(isuu < 1)
								isuu = 1;
							for(int i=0;i<isuu;i++)
							{
								int para1 = e25.GetKaihatsuTokui(h.kosei_, h.syumi_, h.GetRank());
								// Each effect is {progress, amount 1, row i5, delay}. The delay is
								// 20 when a bubble shows, plus 2 per effect, so the effects
								// stagger.
								EquipData.sKaihatsuTokuiEffect_.AddElement(new int[]{0, 1,
									i5, ((fuki != AppData.FUKI.MAX)? 20: 0) + i*2});
							}
						}

						bool allend = true;
						// Iterates backwards so that RemoveElementAt does not skip entries. Each
						// effect waits out its delay, plays SE 41 on its first tick and, after 36
						// ticks, adds 1 to the exp target and to exp_ (capped).
						for(int i=EquipData.sKaihatsuTokuiEffect_.Size()-1;i>=0;i--)
						{
							allend = false;
							int[] c2 = EquipData.sKaihatsuTokuiEffect_.ElementAt(i);
							if(c2[3] > 0)
							{
								c2[3]--;
							}
							else
							{
								if(c2[0] == 0)
									apdat_.PlaySe(41);
								c2[0]++;
								if(c2[0] >= 36)
								{
									EquipData.sKaihatsuAfterExp_ += c2[1];
									e25.exp_ = AppData.ClampMax(e25.exp_+c2[1], e25.kaihatsuExp_);
									EquipData.sKaihatsuTokuiEffect_.RemoveElementAt(i);
								}
							}
						}

						// The phase ends only when all 100 ticks are done and no effect is still
						// moving.
						if(EquipData.sKaihatsuFrame_ >= hiki && allend)
						{
							step_ = 3;
							frame_ = 0;
							EquipData.sKaihatsuFrame_ = 0;
						}
					}
					else if(step_ == 3)
					{
						// Same as step 1, but matching kaihatsuSyumiGood_ against syumi_; ary2_ is
						// reset here for step 4's pool.
						if(frame_ == 10)
						{
							ary2_ = new Vector();
							int ib = 0;
							for(int i=0;i<list1_.Length;i++)
							{
								list1_[i] = -1;
								list2_[i] = 0;
							}
							for(int i=0;i<ary1_.Size();i++)
							{
								game.Human h = (game.Human)ary1_.ElementAt(i);
								AppData.FUKI fuki = AppData.FUKI.MAX;
								if(e25.kaihatsuSyumiGood_ == h.syumi_)
								{
									if(ib == 0 || AppData.Random(2) == 0)
									{
										if(AppData.Random(2) == 0)
											fuki = AppData.FUKI.GANBARIMASU;
										else
											fuki = AppData.FUKI.RAKUSYOUDESU;
									}
								}
								list1_[i] = (int)fuki;
								if(fuki != AppData.FUKI.MAX)
									list2_[i] = 25;
							}
						}
						if(frame_ >= 40)
						{
							step_ = 4;
							frame_ = 0;
						}
					}
					else if(step_ == 4)
					{
						if(ary2_ == null || ary2_.Size() == 0)
						{
							ary2_ = new Vector();
							for(int i=0;i<ary1_.Size();i++)
								ary2_.AddElement(ary1_.ElementAt(i));
						}

						int hiki = 100;
						int r = hiki/ary1_.Size();
						EquipData.sKaihatsuFrame_++;
						// Picks happen only within the first 100 ticks; tokuis lists the param
						// indices where GetParam(i, 1) > 0, and each bonus goes to one of them at
						// random.
						if(EquipData.sKaihatsuFrame_ <= hiki)
						{
							if(EquipData.sKaihatsuFrame_%r == 0)
							{
								game.Human h = (game.Human)ary2_.ElementAt(AppData.Random(ary2_.Size()));
								ary2_.RemoveElement(h);
								int i5 = 10-(ary1_.IndexOf(h))-1;
								Vector<int[]> tokuis = new Vector<int[]>();
								for(int i=0;i<4;i++)
								{
									if(e25.GetParam(i, 1) <= 0)
										continue;
									tokuis.AddElement(new int[]{i});
								}

								AppData.FUKI fuki = AppData.FUKI.MAX;
								int sukuna = 0;
								// Bonus count: a good syumi gives 1 + Random(2); a bad syumi gives
								// 0 and shows UUNN half the time; any other syumi gives Random(2)
								// and shows HUMUHUMU when that is above 0.
								if(e25.kaihatsuSyumiGood_ == h.syumi_)
								{
									sukuna = 1 + AppData.Random(2);
									if(AppData.Random(2) == 0)
										fuki = AppData.FUKI.JUNNTYOU;
									else
										fuki = AppData.FUKI.RUNRUN;

									list1_[ary1_.IndexOf(h)] = (int)fuki;
									if(fuki != AppData.FUKI.MAX)
										list2_[ary1_.IndexOf(h)] = 20;
								}
								else if(e25.kaihatsuSyumiBad_ == h.syumi_)
								{
									sukuna = 0;
									if(AppData.Random(2) == 0)
										fuki = AppData.FUKI.UUNN;

									list1_[ary1_.IndexOf(h)] = (int)fuki;
									if(fuki != AppData.FUKI.MAX)
										list2_[ary1_.IndexOf(h)] = 20;
								}
								else
								{
									sukuna = AppData.Random(2);
									if(sukuna > 0)
									{
										fuki = AppData.FUKI.HUMUHUMU;
										list1_[ary1_.IndexOf(h)] = (int)fuki;
										if(fuki != AppData.FUKI.MAX)
											list2_[ary1_.IndexOf(h)] = 20;
									}
								}

								for(int n=0;n<sukuna;n++)
								{
									// Each bonus is half the kodawari value and at least 1.
									// Example: 7 gives 3, and 1 gives 0, which becomes 1.
									int value = e25.GetKaihatsuKodawari(h.kosei_, h.syumi_, h.GetRank())/2;
									if(value <= 0)
										value = 1;
									int q = 0;
									q = tokuis.ElementAt(AppData.Random(tokuis.Size()))[0];
									// The effect layout is {progress, param index, value, row,
									// delay}.
									EquipData.sKaihatsuKodawariEffect_.AddElement(new int[]{
										0, q, value,
										i5, ((fuki != AppData.FUKI.MAX)? 20: 0) + n*2
									});
								}
							}
							// The Para1 pool drains from its snapshot to 0 over the same 100
							// ticks.
							EquipData.sKaihatsuPara1_ = Graph.Easing(
								EquipData.sKaihatsuPreviousPara1_,
								0,
								hiki, EquipData.sKaihatsuFrame_, 0);
						}

						bool allend = true;
						// After 40 ticks an effect adds its value to that param's bonus and lights
						// the param for 4 frames before it is removed.
						for(int i=EquipData.sKaihatsuKodawariEffect_.Size()-1;i>=0;i--)
						{
							allend = false;
							int[] c2 = EquipData.sKaihatsuKodawariEffect_.ElementAt(i);
							if(c2[4] > 0)
							{
								c2[4]--;
							}
							else
							{
								if(c2[0] == 0)
									apdat_.PlaySe(41);
								c2[0]++;
								if(c2[0] >= 40)
								{
									EquipData.sKaihtasuKodawariBonusValue_[c2[1]] += c2[2];
									EquipData.sKaihtasuKodawariBonusFrame_[c2[1]] = 4;
									EquipData.sKaihatsuKodawariEffect_.RemoveElementAt(i);
								}
							}
						}

						// A bonus that is still lit keeps allend false, so the phase waits for the
						// highlight to finish.
						for(int i=0;i<EquipData.sKaihtasuKodawariBonusFrame_.Length;i++)
						{
							if(EquipData.sKaihtasuKodawariBonusFrame_[i] > 0)
							{
								EquipData.sKaihtasuKodawariBonusFrame_[i]--;
								allend = false;
							}
						}
						if(allend && EquipData.sKaihatsuFrame_ >= hiki)
						{
							step_ = 5;
							frame_ = 0;
							EquipData.sKaihatsuFrame_ = 0;
						}
					}
				}

				// Finishing happens 40 frames into step 5, or on a confirm press during step 5.
				bool kaikei = false;
				if(step_ == 5 && frame_ >= 40)
					kaikei = true;
				if(canvas_.CheckKeyPulse(1048576) && step_ == 5)
					kaikei = true;

				if(kaikei)
				{
					// Every member gets AddCommandReturn and has bit 3 of flag_ set.
					for(int i=0;i<ary1_.Size();i++)
					{
						game.Human h = (game.Human)ary1_.ElementAt(i);
						h.AddCommandReturn();
						h.flag_ = BitUtil.On(h.flag_, 1 << 3);
					}
					// Reaching kaihatsuExp_ creates a new Equip from the equipData_ entry with
					// development params plus bonuses, adds it to equips_ and shows KAIHATSU5.
					// Otherwise the bonuses are stored on the equip and KAIHATSU4 shows. Both are
					// handled by the dialog_ block above when this screen regains control.
					if(e25.exp_ >= e25.kaihatsuExp_)
					{
						game.Equip e2 = new game.Equip(apdat_.equipData_[e25.id_]);
						e2.SetOverwriteParam(
							e25.GetKaihatsuParam(0)
							+EquipData.sKaihtasuKodawariBonusValue_[0],
							e25.GetKaihatsuParam(1)+EquipData.sKaihtasuKodawariBonusValue_[1],
							e25.GetKaihatsuParam(2)+EquipData.sKaihtasuKodawariBonusValue_[2],
							e25.GetKaihatsuParam(3)+EquipData.sKaihtasuKodawariBonusValue_[3]);
						apdat_.equips_.AddElement(e2);
						dialog_ = new SubForm(TYPE_SOUBI_KAIHATSU5);
						dialog_.equip_ = e2;
						return Push(dialog_);
					}
					else
					{
						e25.AddKaihtasuBonus(EquipData.sKaihtasuKodawariBonusValue_[0],
							EquipData.sKaihtasuKodawariBonusValue_[1],
							EquipData.sKaihtasuKodawariBonusValue_[2],
							EquipData.sKaihtasuKodawariBonusValue_[3]);
						dialog_ = new SubForm(TYPE_SOUBI_KAIHATSU4);
						dialog_.value1_ = value1_;
						return Push(dialog_);
					}
				}
			}
			else if(type_ == TYPE_SOUBI_KAIHATSU4)
			{
				frame_ = (frame_ + 1)%System.Int32.MaxValue;
				if(canvas_.CheckKeyPulse(1048576))
					return Pop();
			}
			else if(type_ == TYPE_SOUBI_KAIHATSU5)
			{
				// A press before frame 60 skips ahead to 60; a press after that closes. The later
				// result screens use the same pattern.
				frame_ = (frame_ + 1)%System.Int32.MaxValue;
				if(canvas_.CheckKeyPulse(1048576))
				{
					if(frame_ <= 60)
						frame_ = 60;
					else
						return Pop();
				}
			}
			else if(type_ == TYPE_NEW_SOUBI)
			{
				// Once event 119's form is stored in dialog_, the next frame closes this screen.
				if(dialog_ != null)
					return Pop();
				frame_ = (frame_ + 1)%System.Int32.MaxValue;
				if(canvas_.CheckKeyPulse(1048576))
				{
					if(frame_ <= 60)
					{
						frame_ = 60;
					}
					else
					{
						// Event 119 is tried only when value1_ is not 0, and only once.
						if(value1_ != 0)
						{
							if(!apdat_.CheckAlreadyEvent(119))
							{
								dialog_ = apdat_.ExecEvent(119);
								return true;
							}
						}
						return Pop();
					}
				}
			}
			else if(type_ == TYPE_ZIGYOU_TOP)
			{
				if(canvas_.CheckKeyPulse(1048576))
				{
					// Entry 0 replaces this menu with the acquisition list; entries 1 to 3 open on
					// top; any other value closes.
					if(select_ == 0)
					{
						Pop();
						return Push(new SubForm(TYPE_ZIGYOU_BAISYUU_LIST));
					}
					else if(select_ == 1)
						return Push(new SubForm(TYPE_ZIGYOU_HONSYA));
					else if(select_ == 2)
						return Push(new SubForm(TYPE_ZIGYOU_KIGYOU_LIST));
					else if(select_ == 3)
						return Push(new SubForm(TYPE_ZIGYOU_SKILL_LIST));
					else
						return Pop();
				}
			}
			else if(type_ == TYPE_ZIGYOU_BAISYUU)
			{
				// Event 16 runs once before the acquisition starts.
				if(!apdat_.CheckAlreadyEvent(16))
				{
					apdat_.ExecEvent(16);
					return true;
				}
				frame_ = (frame_ + 1)%System.Int32.MaxValue;
				if(dialog_ != null)
				{
					if(dialog_.type_ == TYPE_ZIGYOU_SKILL_LIST2)
					{
						// result_ -1 means no skill was bought; otherwise the chosen index opens
						// the skill-use screen, which shares this baisyuuCtrl_.
						if(dialog_.result_ != -1)
						{
							int comp = dialog_.result_;
							dialog_ = new SubForm(TYPE_ZIGYOU_SKILL_USE);
							dialog_.value1_ = comp;
							dialog_.baisyuuCtrl_ = baisyuuCtrl_;
							return Push(dialog_);
						}
					}
					else if(dialog_.type_ != TYPE_ZIGYOU_SKILL_USE)
					{
						// On a win, the target is set to state 2, the form from its script is kept
						// in dialog_, and this screen closes.
						if(dialog_.type_ == TYPE_ZIGYOU_BAISYUU_WIN)
						{
							baisyuuCtrl_.target_.ChangeState(2);
							dialog_ = baisyuuCtrl_.target_.ExecScript();
							return Pop();
						}
						else if(dialog_.type_ == TYPE_ZIGYOU_BAISYUU_LOSE)
						{
							if(!apdat_.CheckAlreadyEvent(60))
							{
								dialog_ = apdat_.ExecEvent(60);
								return true;
							}
							return Pop();
						}
						else if(dialog_.type_ == TYPE_TALK)
						{
							return Pop();
						}
						else
						{
							// For any other child type (the give-up question), result_ 0 leads to
							// the lose screen.
							if(dialog_.result_ == 0)
							{
								dialog_ = new SubForm(TYPE_ZIGYOU_BAISYUU_LOSE);
								dialog_.value1_ = baisyuuCtrl_.target_.id_;
								return Push(dialog_);
							}
						}
					}
					dialog_ = null;
				}
				// Win and lose are checked only when neither side has a purchase pending. Loss
				// needs enemyKabusuu_ to be at least 50% of kabusuu_ with truncation: 499 of 1000
				// gives 49, 500 gives 50.
				if(baisyuuCtrl_.IsResidentWin()
					&& baisyuuCtrl_.myKounyuu_.Size() == 0
					&& baisyuuCtrl_.enemyKounyuu_.Size() == 0)
				{
					dialog_ = new SubForm(TYPE_ZIGYOU_BAISYUU_WIN);
					dialog_.value1_ = baisyuuCtrl_.target_.id_;
					return Push(dialog_);
				}

				if((baisyuuCtrl_.enemyKabusuu_*100/baisyuuCtrl_.target_.kabusuu_) >= 50
					&& baisyuuCtrl_.myKounyuu_.Size() == 0
					&& baisyuuCtrl_.enemyKounyuu_.Size() == 0)
				{
					dialog_ = new SubForm(TYPE_ZIGYOU_BAISYUU_LOSE);
					dialog_.value1_ = baisyuuCtrl_.target_.id_;
					return Push(dialog_);
				}

				// baisyuuCtrl_.Update runs once, or four times while touch 54 is held; the first
				// form it returns is pushed and kept in dialog_.
				int c = 1;
				if(surface.GameView.GetInstance().CheckTouch(54))
					c = 4;
				for(int i=0;i<c;i++)
				{
					SubForm s = baisyuuCtrl_.Update();
					if(s != null)
					{
						dialog_ = s;
						return Push(s);
					}
				}

				if(canvas_.CheckKeyRepeat(131072))
				{
					// Raising the count needs myShikin_ strictly above the new total cost.
					// Example: count 4 at price 100 needs more than 500. The count is capped at
					// targetKabusuu_.
					int isuu = (baisyuuCtrl_.kounyuusuu_+1)*baisyuuCtrl_.targetKabuka_;
					if(baisyuuCtrl_.myShikin_ > isuu)
					{
						baisyuuCtrl_.kounyuusuu_ = AppData.Clamp(
							baisyuuCtrl_.kounyuusuu_+1, 0, baisyuuCtrl_.targetKabusuu_);
					}
				}
				else if(canvas_.CheckKeyRepeat(524288))
				{
					baisyuuCtrl_.kounyuusuu_ = AppData.Clamp(
						baisyuuCtrl_.kounyuusuu_-1, 0, baisyuuCtrl_.targetKabusuu_);
				}
				else if(canvas_.CheckKeyPulse(1048576))
				{
					// A select_ below the array length buys that quantity if funds cover the
					// price; DLGID_TICKET asks whether to give up; any other entry opens the skill
					// list with money_.
					int[] isuu = baisyuuCtrl_.GetKounyuuSuu();
					if(select_ < isuu.Length)
					{
						int isuu2 = isuu[select_];
						long kinngaku = baisyuuCtrl_.GetKounyuuKinngaku(isuu2);
						if(baisyuuCtrl_.myShikin_ >= kinngaku)
							baisyuuCtrl_.MyKounyuu(isuu2);
					}
					else if(select_ == DLGID_TICKET)
					{
						dialog_ = MakeDialog(LT("買収を諦めますか？"),
							BUTTONSTR_HAI_IIE, 1);
						return Push(dialog_);
					}
					else
					{
						dialog_ = new SubForm(TYPE_ZIGYOU_SKILL_LIST2);
						dialog_.lvalue_ = baisyuuCtrl_.money_;
						dialog_.baisyuuCtrl_ = baisyuuCtrl_;
						return Push(dialog_);
					}
				}
			}
			else if(type_ == TYPE_ZIGYOU_BAISYUU_START)
			{
				frame_ = (frame_ + 1)%System.Int32.MaxValue;
				// A confirm press starts a 10-frame countdown that closes the screen; presses are
				// ignored while it runs.
				if(frame2_ > 0)
				{
					if(--frame2_ <= 0)
						return Pop();
				}
				if(canvas_.CheckKeyPulse(1048576) && frame2_ <= 0)
				{
					frame2_ = 10;
				}
			}
			else if(type_ == TYPE_ZIGYOU_BAISYUU_WIN)
			{
				// After event 24's form has been shown, the next frame clears dialog_ and closes.
				if(dialog_ != null)
				{
					dialog_ = null;
					return Pop();
				}
				frame_ = (frame_ + 1)%System.Int32.MaxValue;
				if(canvas_.CheckKeyPulse(1048576))
				{
					if(frame_ < 50)
					{
						frame_ = 50;
					}
					else
					{
						if(!apdat_.CheckAlreadyEvent(24))
						{
							dialog_ = apdat_.ExecEvent(24);
							if(dialog_ != null)
								return Push(dialog_);
						}
						return Pop();
					}
				}
			}
			else if(type_ == TYPE_ZIGYOU_BAISYUU_LOSE)
			{
				frame_ = (frame_ + 1)%System.Int32.MaxValue;
				if(canvas_.CheckKeyPulse(1048576))
				{
					if(frame_ < 50)
						frame_ = 50;
					else
						return Pop();
				}
			}
			else if(type_ == TYPE_ZIGYOU_SKILL_USE)
			{
				frame_ = (frame_ + 1)%System.Int32.MaxValue;
				CompanySkillData c = apdat_.companySkillData_[value1_];
				int aframe = GetAnimationFrame(frame_, 10, 0);
				int aframe2 = GetAnimationFrame(frame_, 10, 2);
				// On frame 1 only, llist1_ gets a preview: [0] and [1] are the value before and
				// after, and [2] and [3] are a rate before and after. Later effects overwrite
				// earlier ones. Each percentage is scaled by value3_: kouka 20 with value3_ 50
				// gives 10, so a price of 300 previews 300→330.
				if(frame_ == 1)
				{
					if(c.skillKouka_[0] > 0)
					{
						int para0 = c.skillKouka_[0];
						para0 = para0*value3_/100;
						int pa1 = baisyuuCtrl_.targetKabuka_*para0/100;
						llist1_[0] = baisyuuCtrl_.targetKabuka_;
						llist1_[1] = llist1_[0]+pa1;
						llist1_[2] = 0;
						llist1_[3] = para0;
					}

					if(c.skillKouka_[1] > 0)
					{
						int para0 = c.skillKouka_[1];
						para0 = para0*value3_/100;
						int pa1 = -(baisyuuCtrl_.targetKabuka_*para0)/100;
						llist1_[0] = baisyuuCtrl_.targetKabuka_;
						llist1_[1] = llist1_[0]+pa1;
						llist1_[2] = 0;
						llist1_[3] = -para0;
					}

					if(c.skillKouka_[2] > 0)
					{
						// value2_ 0 uses own_ and mySkill_, and the effects hit the enemy's
						// values; any other value2_ uses the target's values instead.
						if(value2_ == 0)
						{
							int para0 = c.skillKouka_[2];
							para0 = para0*value3_/100;
							int shikin = baisyuuCtrl_.own_.GetSpeed()+
								baisyuuCtrl_.GetSkillKoukaValue(baisyuuCtrl_.mySkill_, 2, false);
							int pa1 = baisyuuCtrl_.own_.GetSpeed()*para0/100;
							llist1_[0] = shikin;
							llist1_[1] = llist1_[0]+pa1;
							llist1_[2] = 0;
							llist1_[3] = para0;
						}
						else
						{
							int para0 = c.skillKouka_[2];
							para0 = para0*value3_/100;
							int shikin = baisyuuCtrl_.target_.GetEnemySpeed()+
								baisyuuCtrl_.GetSkillKoukaValue(baisyuuCtrl_.enemySkill_, 2, false);
							int pa1 = baisyuuCtrl_.target_.GetEnemySpeed()*para0/100;
							llist1_[0] = shikin;
							llist1_[1] = llist1_[0]+pa1;
							llist1_[2] = 0;
							llist1_[3] = para0;
						}
					}

					if(c.skillKouka_[3] > 0)
					{
						if(value2_ == 0)
						{
							int para0 = c.skillKouka_[3];
							para0 = para0*value3_/100;
							int pa1 = -(baisyuuCtrl_.enemyShisan_*para0)/100;
							llist1_[0] = baisyuuCtrl_.enemyShisan_;
							llist1_[1] = llist1_[0]+pa1;
							llist1_[2] = 0;
							llist1_[3] = -para0;
						}
						else
						{
							int para0 = c.skillKouka_[3];
							para0 = para0*value3_/100;
							int pa1 = -(baisyuuCtrl_.myShisan_*para0)/100;
							llist1_[0] = baisyuuCtrl_.myShisan_;
							llist1_[1] = llist1_[0]+pa1;
							llist1_[2] = 0;
							llist1_[3] = -para0;
						}
					}

					if(c.skillKouka_[6] > 0)
					{
						if(value2_ == 0)
						{
							int para0 = c.skillKouka_[6];
							para0 = para0*value3_/100;
							int pa1 = -(baisyuuCtrl_.enemyShikin_*para0)/100;
							llist1_[0] = baisyuuCtrl_.enemyShikin_;
							llist1_[1] = llist1_[0]+pa1;
							llist1_[2] = 0;
							llist1_[3] = -para0;
						}
						else
						{
							int para0 = c.skillKouka_[6];
							para0 = para0*value3_/100;
							int pa1 = -(baisyuuCtrl_.myShikin_*para0)/100;
							llist1_[0] = baisyuuCtrl_.myShikin_;
							llist1_[1] = llist1_[0]+pa1;
							llist1_[2] = 0;
							llist1_[3] = -para0;
						}
					}

					// The rate effect shows the current purchase multiplier and that plus the raw
					// kouka, not scaled by value3_.
					if(c.skillKouka_[4] > 0)
					{
						int baituu = baisyuuCtrl_.GetKounyuuBairitsu();
						int para0 = c.skillKouka_[4];
						llist1_[0] = 0;
						llist1_[1] = 0;
						llist1_[2] = baituu;
						llist1_[3] = baituu+para0;
					}

					// The asset gain is a percentage of myOldShisan_, or of the target's
					// GetEnemyShisan, added to the current assets.
					if(c.skillKouka_[5] > 0)
					{
						if(value2_ == 0)
						{
							int para0 = c.skillKouka_[5];
							para0 = para0*value3_/100;
							long pa1 = baisyuuCtrl_.myOldShisan_*para0/100;
							llist1_[0] = baisyuuCtrl_.myShisan_;
							llist1_[1] = llist1_[0]+pa1;
							llist1_[2] = 0;
							llist1_[3] = pa1;
						}
						else
						{
							int para0 = c.skillKouka_[5];
							para0 = para0*value3_/100;
							long pa1 = (baisyuuCtrl_.target_.GetEnemyShisan())*para0/100;
							llist1_[0] = baisyuuCtrl_.enemyShisan_;
							llist1_[1] = llist1_[0]+pa1;
							llist1_[2] = 0;
							llist1_[3] = pa1;
						}
					}
				}
				// A press before frame 50 skips ahead; a later press applies the previewed effects
				// for real. For each changed value it records Pre and Aft and sets its Frame to
				// 40.
				if(canvas_.CheckKeyPulse(1048576))
				{
					if(frame_ < 50)
					{
						frame_ = 50;
					}
					else
					{
						if(c.skillKouka_[0] > 0)
						{
							int para0 = c.skillKouka_[0];
							para0 = para0*value3_/100;
							baisyuuCtrl_.kabukaPre_ = baisyuuCtrl_.targetKabuka_;
							baisyuuCtrl_.targetKabuka_ += baisyuuCtrl_.targetKabuka_*para0/100;
							baisyuuCtrl_.kabukaAft_ = baisyuuCtrl_.targetKabuka_;
							baisyuuCtrl_.kabukaFrame_ = 40;
						}

						if(c.skillKouka_[1] > 0)
						{
							int para0 = c.skillKouka_[1];
							para0 = para0*value3_/100;
							baisyuuCtrl_.kabukaPre_ = baisyuuCtrl_.targetKabuka_;
							baisyuuCtrl_.targetKabuka_ -= baisyuuCtrl_.targetKabuka_*para0/100;
							baisyuuCtrl_.kabukaAft_ = baisyuuCtrl_.targetKabuka_;
							baisyuuCtrl_.kabukaFrame_ = 40;
						}

						// The speed effect is handed to UseMySkill or UseEnemySkill with the
						// scaled percentage.
						if(c.skillKouka_[2] > 0)
						{
							if(value2_ == 0)
							{
								int para0 = c.skillKouka_[2];
								para0 = para0*value3_/100;
								baisyuuCtrl_.UseMySkill(c, para0);
							}
							else
							{
								int para0 = c.skillKouka_[2];
								para0 = para0*value3_/100;
								baisyuuCtrl_.UseEnemySkill(c, para0);
							}
						}

						if(c.skillKouka_[3] > 0)
						{
							if(value2_ == 0)
							{
								int para0 = c.skillKouka_[3];
								para0 = para0*value3_/100;
								baisyuuCtrl_.enemyShisanPre_ = baisyuuCtrl_.enemyShisan_;
								baisyuuCtrl_.enemyShisan_ -= baisyuuCtrl_.enemyShisan_*para0/100;
								baisyuuCtrl_.enemyShisanAft_ = baisyuuCtrl_.enemyShisan_;
								baisyuuCtrl_.enemyShisanFrame_ = 40;
							}
							else
							{
								int para0 = c.skillKouka_[3];
								para0 = para0*value3_/100;
								baisyuuCtrl_.myShisanPre_ = baisyuuCtrl_.myShisan_;
								baisyuuCtrl_.myShisan_ -= baisyuuCtrl_.myShisan_*para0/100;
								baisyuuCtrl_.myShisanAft_ = baisyuuCtrl_.myShisan_;
								baisyuuCtrl_.myShisanFrame_ = 40;
							}
						}

						if(c.skillKouka_[6] > 0)
						{
							if(value2_ == 0)
							{
								int para0 = c.skillKouka_[6];
								para0 = para0*value3_/100;
								baisyuuCtrl_.enemyShikinPre_ = baisyuuCtrl_.enemyShikin_;
								baisyuuCtrl_.enemyShikin_ -= baisyuuCtrl_.enemyShikin_*para0/100;
								baisyuuCtrl_.enemyShikinAft_ = baisyuuCtrl_.enemyShikin_;
								baisyuuCtrl_.enemyShikinFrame_ = 40;
							}
							else
							{
								int para0 = c.skillKouka_[6];
								para0 = para0*value3_/100;
								baisyuuCtrl_.myShikinPre_ = baisyuuCtrl_.myShikin_;
								baisyuuCtrl_.myShikin_ -= baisyuuCtrl_.myShikin_*para0/100;
								baisyuuCtrl_.myShikinAft_ = baisyuuCtrl_.myShikin_;
								baisyuuCtrl_.myShikinFrame_ = 40;
							}
						}

						// The rate effect always goes through UseMySkill with the unscaled kouka,
						// whatever value2_ is.
						if(c.skillKouka_[4] > 0)
						{
							int baituu = baisyuuCtrl_.GetKounyuuBairitsu();
							baisyuuCtrl_.UseMySkill(c, c.skillKouka_[4]);
						}

						if(c.skillKouka_[5] > 0)
						{
							if(value2_ == 0)
							{
								int para0 = c.skillKouka_[5];
								para0 = para0*value3_/100;
								baisyuuCtrl_.myShisanPre_ = baisyuuCtrl_.myShisan_;
								baisyuuCtrl_.myShisan_ += baisyuuCtrl_.myOldShisan_*para0/100;
								baisyuuCtrl_.myShisanAft_ = baisyuuCtrl_.myShisan_;
								baisyuuCtrl_.myShisanFrame_ = 40;
							}
							else
							{
								int para0 = c.skillKouka_[5];
								para0 = para0*value3_/100;
								baisyuuCtrl_.enemyShisanPre_ = baisyuuCtrl_.enemyShisan_;
								baisyuuCtrl_.enemyShisan_ += baisyuuCtrl_.target_.GetEnemyShisan()*para0/100;
								baisyuuCtrl_.enemyShisanAft_ = baisyuuCtrl_.enemyShisan_;
								baisyuuCtrl_.enemyShisanFrame_ = 40;
							}
						}

						// Only value2_ 0 uses raise useNum_, which sets the price of the next
						// purchase in SKILL_LIST2.
						if(value2_ == 0)
							c.useNum_++;
						return Pop();
					}
				}
			}
			else if(type_ == TYPE_ZIGYOU_HONSYA)
			{
				if(canvas_.CheckKeyPulse(1048576))
					return Pop();
			}
			else if(type_ == TYPE_ZIGYOU_KIGYOU_LIST || type_ == TYPE_ZIGYOU_BAISYUU_LIST)
			{
				// The company list has 2 pages and the acquisition list has 3. Adding isuu-1 lets
				// the left key wrap without going negative: page 0 of 3 becomes 2.
				int isuu = 2;
				if(type_ == TYPE_ZIGYOU_BAISYUU_LIST)
					isuu = 3;
				if(canvas_.CheckKeyRepeat(65536))
				{
					page_ = (page_+isuu-1)%isuu;
				}
				else if(canvas_.CheckKeyRepeat(262144))
				{
					page_ = (page_+1)%isuu;
				}
				else if(canvas_.CheckKeyPulse(1048576))
				{
					// select_ 1000 replaces this list with the top menu.
					if(select_ == 1000)
					{
						Pop();
						return Push(new SubForm(TYPE_ZIGYOU_TOP));
					}
					// new_ is cleared on every company, every subform is removed, and the
					// acquisition screen opens for the chosen company's id.
					for(int i=0;i<ary1_.Size();i++)
					{
						CompanyData cd = (CompanyData)ary1_.ElementAt(i);
						cd.new_ = false;
					}
					CompanyData c = (CompanyData)ary1_.ElementAt(select_);
					apdat_.RemoveAllSubForms();
					SubForm s = new SubForm(TYPE_ZIGYOU_BAISYUU);
					s.value1_ = c.id_;
					return Push(s);
				}

				if(apdat_.IsPushSoftLabel(3))
				{
					for(int i=0;i<ary1_.Size();i++)
					{
						CompanyData c = (CompanyData)ary1_.ElementAt(i);
						c.new_ = false;
					}
					return Pop();
				}
			}
			else if(type_ != TYPE_ZIGYOU_SKILL_LIST)
			{
				if(type_ == TYPE_ZIGYOU_SKILL_LIST2)
				{
					if(canvas_.CheckKeyPulse(1048576))
					{
						// Price is skillCost_ × (useNum_ + 1) in long arithmetic: cost 200 on the
						// third use is 600. If money falls short, a message is shown; otherwise
						// the money is taken and the index is returned in result_.
						CompanySkillData c = (CompanySkillData)ary1_.ElementAt(select_);
						long num = c.useNum_+1;
						long kakaku = baisyuuCtrl_.target_.skillCost_* num;
						if(apdat_.GetMoney() < kakaku)
							return Push(MakeDialog(LT("お金が足りません。")));
						apdat_.SubMoney(kakaku);
						result_ = select_;
						return Pop();
					}
				}
				else
				{
					// All types not matched above are handled by Update5.
					return Update5();
				}
			}

			// Reached when no branch returned: soft label 3 closes the form, and otherwise it
			// stays open.
			if(apdat_.IsPushSoftLabel(3))
				return Pop();

			return true;
		}
	}
}
