/*
 * Runs one frame of input and animation for a SubForm and picks its behaviour from type_. Types
 * this method does not handle are passed on to Update3. Most screens open a child form with Push
 * and keep it in dialog_. On a later frame, once the child has returned, they read dialog_.result_
 * (usually -1 means no choice) and then clear dialog_. The return value is whatever Push or Pop
 * gives, or true when the frame was handled. Timed screens count frame_ and wrap it with modulo
 * int.MaxValue. A branch that does not return falls through to the shared soft-label-3 close check
 * at the end.
 */
using System;
using java.util;
using java.lang;
using kairo.unity.util;
using kairo.unity.form;
using kairo.unity.ui;
using kairo.unity.graph;
using game;
using data;
using main;
using system;
using system.panel;
using system.form;
using system.friend;
using system.friend.ui;

namespace form
{
	// フォーム定義用
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Returns the result of Push/Pop, true when the frame is consumed, or Update3's result for
		/// other types. Each branch returns early to stop any further input handling on that frame.
		/// </summary>
		private bool Update2()
		{
			// A dialog_ here can only be event 123's dialog, started below. Once it exists, the
			// next frame closes this screen.
			if (type_ == TYPE_NEW_BUILDING) {
				if (dialog_ != null) {
					return Pop ();
				}
				// Adding one and taking the remainder by int.MaxValue wraps the counter to 0
				// instead of overflowing. The same pattern appears in every timed branch.
				frame_ = (frame_ + 1) % int.MaxValue;
				// The reveal counts as finished from frame 80: the shared effect seb[8] animates
				// and the close label is accepted. Before that, key 1048576 jumps straight to
				// frame 80. For example, pressing at frame 10 sets 80, and close input works from
				// the next frame (81).
				if (frame_ >= 80) {
					apdat_.resCom_.seb [8].Frame ();
					if (apdat_.IsPushSoftLabel (3, 1048576)) {
						// For category 3 models, the first close runs event 123 once and keeps its
						// form in dialog_, so the dialog_ check above pops later. Otherwise the
						// screen closes directly.
						if (chipModel_.category_ == 3 && !apdat_.CheckAlreadyEvent (123)) {
							dialog_ = apdat_.ExecEvent (123);
							return true;
						}
						return Pop ();
					}
				} else if (canvas_.CheckKeyPulse (1048576)) {
					frame_ = 80;
				}
			} else if (type_ == TYPE_NEW_ITEM) {
				// Same 80-frame reveal and skip as the building screen, with no follow-up event.
				frame_ = (frame_ + 1) % int.MaxValue;
				if (frame_ >= 80) {
					apdat_.resCom_.seb [8].Frame ();
					if (apdat_.IsPushSoftLabel (3, 1048576)) {
						return Pop ();
					}
				} else if (canvas_.CheckKeyPulse (1048576)) {
					frame_ = 80;
				}
			} else if (type_ == TYPE_NEW_SYOUHIN) {
				// Same reveal and close logic as the item screen.
				frame_ = (frame_ + 1) % int.MaxValue;
				if (frame_ >= 80) {
					apdat_.resCom_.seb [8].Frame ();
					if (apdat_.IsPushSoftLabel (3, 1048576)) {
						return Pop ();
					}
				} else if (canvas_.CheckKeyPulse (1048576)) {
					frame_ = 80;
				}
			} else if (type_ == TYPE_NEW_CUSTOMER) {
				// Same reveal and close logic as the item screen.
				frame_ = (frame_ + 1) % int.MaxValue;
				if (frame_ >= 80) {
					apdat_.resCom_.seb [8].Frame ();
					if (apdat_.IsPushSoftLabel (3, 1048576)) {
						return Pop ();
					}
				} else if (canvas_.CheckKeyPulse (1048576)) {
					frame_ = 80;
				}
			} else if (type_ == TYPE_RESIDENT_LIST) {
				if (dialog_ != null) {
					// The info screen sets its result to the index it was opened on, so a
					// non-negative result is the row to remove from ary1_. List metrics are then
					// rebuilt, and scroll, selection and touch inertia go back to the top so
					// select_ cannot point past the shorter list.
					if (dialog_.result_ != -1) {
						listViewH_ = VIEW_H - EDIT_TEAM_LIST_TOP;
						ary1_.RemoveElementAt (dialog_.result_);
						numElements_ = ary1_.Size ();
						numMaxElements_ = numElements_;
						numMaxViewW_ = EDIT_TEAM_LIST_NUM_X;
						// Visible row count is the usable list height divided by the row step;
						// space_ is the gap left between boxes of height EDIT_TEAM_LIST_H.
						numMaxViewH_ = listViewH_ / EDIT_TEAM_LIST_STEP_Y;
						listBoxHeight_ = EDIT_TEAM_LIST_H;
						space_ = EDIT_TEAM_LIST_STEP_Y - EDIT_TEAM_LIST_H;

						scrollValue_ = 0;
						select_ = 0;
						touchScrollSpeed_ = 0f;
						touchScrollDecimal_ = 0f;
						touchDragDistance_ = 0f;
						touchScroll_ = 0;
					}
					dialog_ = null;
				}
				if (canvas_.CheckKeyPulse (1048576)) {
					// The info screen gets the whole list and the chosen index so it can page with
					// left/right and report back which row it dismissed.
					dialog_ = new SubForm (TYPE_RESIDENT_INFO);
					dialog_.human_ = (Human)ary1_.ElementAt (select_);
					dialog_.ary1_ = ary1_;
					dialog_.page_ = select_;
					return Push (dialog_);
				} else if (apdat_.IsPushSoftLabel (23)) {
					// 表示切替
					page_ = (page_ + 1) % 3;
				} else if (apdat_.IsPushSoftLabel (3)) {
					return Pop ();
				}
			} else if (type_ == TYPE_RESIDENT_OWAKARE_LIST) {
				// Any result from the info screen is passed upward and this list closes with it.
				if (dialog_ != null && dialog_.result_ != -1) {
					result_ = dialog_.result_;
					return Pop ();
				}

				frame_ = (frame_ + 1) % int.MaxValue;
				// Event 153 fires only on the first counted frame. frame_ returns to 1 only after
				// wrapping.
				if (frame_ == 1) {
					apdat_.ExecEvent (153);
					return true;
				}

				if (canvas_.CheckKeyPulse (1048576)) {
					dialog_ = new SubForm (TYPE_RESIDENT_OWAKARE_INFO);
					dialog_.human_ = (Human)ary1_.ElementAt (select_);
					dialog_.ary1_ = ary1_;
					return Push (dialog_);
				} else if (apdat_.IsPushSoftLabel (23)) {
					// 表示切替
					page_ = (page_ + 1) % 3;
				} else if (apdat_.IsPushSoftLabel (3)) {
					return Pop ();
				}
			} else if (type_ == TYPE_HIKKOSHI_RESIDENT_LIST) {
				if (dialog_ != null && dialog_.result_ != -1) {
					result_ = dialog_.result_;
					return Pop ();
				}
				if (canvas_.CheckKeyPulse (1048576)) {
					dialog_ = new SubForm (TYPE_HIKKOSHI_RESIDENT);
					// The target building's map chip is handed on, so the moving screen knows
					// where the chosen resident goes.
					dialog_.mapchip_ = mapchip_;
					dialog_.human_ = (Human)ary1_.ElementAt (select_);
					dialog_.ary1_ = ary1_;
					return Push (dialog_);
				} else if (apdat_.IsPushSoftLabel (23)) {
					// 表示切替
					page_ = (page_ + 1) % 3;
				} else if (apdat_.IsPushSoftLabel (3)) {
					return Pop ();
				}
			} else if (type_ == TYPE_EMPLOY_FRIND_LIST) {
				if (dialog_ != null) {
					// A real result from the employ screen is passed upward and this list closes.
					// Anything else just clears dialog_.
					if (dialog_.result_ != -1) {
						result_ = dialog_.result_;
						return Pop ();
					}
					dialog_ = null;
				}
				if (canvas_.CheckKeyRepeat (65536)) {
					// Two tabs: (page_ - 1 + 2) % 2 turns 0 into 1 and 1 into 0 without going
					// negative. Tab 0 counts ary1_ and tab 1 counts ary2_, and scroll resets
					// because the row count can change.
					page_ = (page_ - 1 + 2) % 2;
					Vector ary3 = ary1_;
					if (page_ == 1) {
						ary3 = ary2_;
					}
					numElements_ = ary3.Size ();
					numMaxElements_ = numElements_;
					scrollValue_ = 0;
				} else if (canvas_.CheckKeyRepeat (262144)) {
					// Stepping forward also toggles between 0 and 1. The same counts are refreshed
					// as for the backward step.
					page_ = (page_ + 1 + 2) % 2;
					Vector ary3 = ary1_;
					if (page_ == 1) {
						ary3 = ary2_;
					}
					numElements_ = ary3.Size ();
					numMaxElements_ = numElements_;
					scrollValue_ = 0;
				} else if (canvas_.CheckKeyPulse (1048576)) {
					Human human = (Human)ary1_.ElementAt (select_);
					// A resident whose syouhin_ is set is refused with a message, and nothing is
					// opened.
					if (human.syouhin_ != null) {
						return Push (MakeDialog (LT ("お買い物が終わるまで\n雇用できません。")));
					} else {
						// The employ screen gets the list and index for paging, plus the target
						// map chip and value2_ passed through from this list.
						dialog_ = new SubForm (TYPE_EMPLOY);
						dialog_.ary1_ = ary1_;
						dialog_.page_ = select_;
						dialog_.human_ = (Human)ary1_.ElementAt (select_);
						dialog_.mapchip_ = mapchip_;
						dialog_.value2_ = value2_;
						return Push (dialog_);
					}
				} else if (apdat_.IsPushSoftLabel (3)) {
					// Backing out sets -1 on purpose, so the parent sees that nothing was chosen.
					result_ = -1;
					return Pop ();
				} else if (apdat_.IsPushSoftLabel (23)) {
					// 表示切替
					page_ = (page_ + 1) % 3;
				}
			} else if (type_ == TYPE_FRIND_LIST) {
				if (canvas_.CheckKeyPulse (1048576)) {
					// Opens customer info with the character, list and index. Push's result is not
					// returned, so control reaches the shared close check at the end.
					Human human = (Human)ary1_.ElementAt (select_);
		
					SubForm dialog = new SubForm (TYPE_CUSTOMER_INFO);
					dialog.chara_ = human.GetCharacter ();
					dialog.human_ = human;
					dialog.ary1_ = ary1_;
					dialog.page_ = select_;
					Push (dialog);
					
				} else if (apdat_.IsPushSoftLabel (23)) {
					// 表示切替
					page_ = (page_ + 1) % 3;
				}
			} else if (type_ == TYPE_EMPLOY) {
				frame_ = (frame_ + 1) % int.MaxValue;
				if (canvas_.CheckKeyRepeat (65536)) {
					// Left/right cycle through ary1_ with wraparound. For example, with 4 entries,
					// stepping back from page 0 gives (0 - 1 + 4) % 4 = 3, and human_ follows the
					// new page.
					page_ = (page_ - 1 + ary1_.Size ()) % ary1_.Size ();
					human_ = (Human)ary1_.ElementAt (page_);
				} else if (canvas_.CheckKeyRepeat (262144)) {
					page_ = (page_ + 1 + ary1_.Size ()) % ary1_.Size ();
					human_ = (Human)ary1_.ElementAt (page_);
				} else if (apdat_.IsPushSoftLabel (1, 1048576)) {
					
					// This local human_ hides the field and is the entry at page_, which is the
					// same one the paging above keeps in the field.
					Human human_ = (Human)ary1_.ElementAt (page_);
					// type_ 0 with a home already set marks someone who has already joined, so the
					// screen stops with a message.
					if (human_.type_ == 0 && human_.home_ != null) {
						return Push (MakeDialog (LT ("既に入隊しています。")));
					}
					// Capacity check: if the visiting-friend residents of this hobby (syumi_) have
					// reached GetNinzuuMax, event 134 runs with the hobby name and this screen
					// stays open.
					int syumiId = human_.GetSyumi ().GetNinzuuMax ();
					java.util.Vector<Human> visits = apdat_.GetVisitFriendResidentList (human_.syumi_);
					if (visits.Size () >= syumiId) {
						apdat_.ExecEvent (134, apdat_.syumiData_ [human_.syumi_].name_);
						return true;
					}
					// Joining sets type_ 0. Someone not yet in humans_ is added, placed on the
					// chip's map with flag bit 32 cleared, and marked so Appear is called below.
					human_.type_ = 0;
					bool appear_ = false;
					if (!apdat_.humans_.Contains (human_)) {
						apdat_.humans_.Add (human_);
						human_.map_ = mapchip_.map_;
						human_.flag_ = BitUtil.Off (human_.flag_, 32);
						appear_ = true;
					}

					// The map chip's building becomes the home in both directions, and the
					// resident moves to that building's map.
					Building building = mapchip_.GetBuilding ();
					building.SetResident (human_);
					human_.map_ = building.map_;
					int fr = building.GetFrame ();

					human_.home_ = building;
					human_.home_.resident_ = human_;
					// The new member starts with full battle HP.
					human_.hp_ = human_.GetBattleHp (true);
					// フレンド側にも設定
					if (human_.friend_ != null) {
						// The linked friend record gets flag bit 1 set. The SecureInt is rebuilt
						// rather than changed in place.
						int setFlag = human_.friend_.flag_.Get ();
						setFlag = BitUtil.On (setFlag, 1);
						human_.friend_.flag_ = new SecureInt (setFlag);
					}

					// チームに編入
					for (int i = 0; i < apdat_.editResidents_.Length - 1; i++) {
						if (apdat_.teamBattleData_ [i].state_ != 1) {
							break;
						}
						Vector<Human> team = apdat_.editResidents_ [i];
						if (team.Size () >= 5) {
							break;
						}
						team.AddElement (human_);
						break;
					}

					// Appear runs only for someone newly added to humans_, at the home building's
					// tile.
					if (appear_) {
						human_.Appear (human_.home_.xi_, human_.home_.yi_);
					}
					// Any pending shopping is cancelled and cleared, since the member is now
					// employed.
					if (human_.syouhin_ != null) {
						human_.syouhin_.Cancel ();
						human_.syouhin_ = null;
					}
					apdat_.frmGame_.StartCatch (human_);
					String format_ = LT ("<0>さんが入隊しました!");
					// The name is put into the <0> slot of the message, and the message is added
					// to the map history.
					String str_ = StringUtil.Replace (format_, human_.GetName ());
					human_.map_.AddMapHistory (str_, human_);

					// The result goes to the list, this screen pops, and the new-hero display is
					// pushed in its place. Pop has to come before Push so the hero screen sits on
					// the list, not on this one.
					result_ = 1;
					Pop ();
					SubForm dialog = new SubForm (TYPE_NEW_HERO);
					dialog.human_ = human_;
					return Push (dialog);
					
				} else if (apdat_.IsPushSoftLabel (3)) {
					result_ = -1;
					return Pop ();
				}
			} else if (type_ == TYPE_HIKKOSHI_RESIDENT) {
				frame_ = (frame_ + 1) % int.MaxValue;
				if (canvas_.CheckKeyRepeat (65536)) {
					// Paging works the same way as on the employ screen.
					page_ = (page_ - 1 + ary1_.Size ()) % ary1_.Size ();
					human_ = (Human)ary1_.ElementAt (page_);
				} else if (canvas_.CheckKeyRepeat (262144)) {
					page_ = (page_ + 1 + ary1_.Size ()) % ary1_.Size ();
					human_ = (Human)ary1_.ElementAt (page_);
				} else if (apdat_.IsPushSoftLabel (1, 1048576)) {
					// The old home's resident is cleared before the new one is set, so two
					// buildings never point at the same resident.
					human_.home_.SetResident (null);
					human_.home_ = mapchip_.GetBuilding ();
					human_.home_.SetResident (human_);
					human_.ReturnExit ();
					String format_ = LT ("<0>さん引っ越し");
					String str_ = StringUtil.Replace (format_, human_.GetName ());

					human_.map_.AddMapHistory (str_, human_);

					result_ = 1;
					return Pop ();
				}
			} else if (type_ == TYPE_STAGE_GROUP_LIST) {
				// First-run gates, at most one event per frame: event 0 while the team name string
				// is empty, then event 113 once there are 5 or more residents or event 404 is
				// done, then event 61 on page 1.
				if (!apdat_.CheckAlreadyEvent (0) && MyFriend.GetInstance ().friSave_.strs [1].Length () == 0) {
					apdat_.ExecEvent (0);
					return true;
				}

				if (!apdat_.CheckAlreadyEvent (113)) {
					if (apdat_.GetResidentNum () >= 5 || apdat_.CheckAlreadyEvent (404)) {
						apdat_.ExecEvent (113);
						return true;
					}
				}
				if (page_ == 1 && !apdat_.CheckAlreadyEvent (61)) {
					apdat_.ExecEvent (61);
					return true;
				}
				// While the team name is still empty, an input panel is shown. Its callback runs
				// later, outside this frame.
				if (MyFriend.GetInstance ().friSave_.strs [1].Length () == 0) {
					text_ = MyFriend.GetInstance ().friSave_.strs [1].Get ();

					InputPanel panel = new InputPanel (KairoText.LT ("チーム名(全角6文字)"), text_, 12, 2, null);
					panel.SetItemName (KairoText.LT ("チーム名(全角6文字)").Trim ());

					panel.Show (canvas_, new MainPanel.OnFinishMethod (
					(ret) => {
						try {
							// Empty input keeps the previous text. Blank or invalid names push a
							// message and leave the saved name alone. A valid name is stored as a
							// SecureString and saved.
							if (ret != null && ret.Length > 0) {
								text_ = ret;
							}
							if (text_.Trim ().Length == 0) {
								Push (MakeDialog (KairoText.LT ("空白以外で入力してください")));

								return;
							}
							if (!FriendData.IsEffectiveRegistName (text_)) {
								Push (MakeDialog (KairoText.LT ("利用できない文字があります")));
								return;
							}
							MyFriend.GetInstance ().friSave_.strs [1] = new SecureString (text_);
							KairoService.GetInstance ().Save ();
						} catch (System.Exception e) {
							if (kairo.common.cfg.Config.PRINT) {
								Log.Info (e);
							}
							Push (MakeDialog (LT ("エラーが発生しました")));
						}
					}));
					return true;
				}				
				if (dialog_ != null) {
					// The stage detail returns a stage id. This list pops, starts that stage with
					// the shop choices in the detail's qlist1_, resets the treasure and reward
					// logs, and makes one bonus log per team. It then pushes the start screen
					// carrying the id, which is read before dialog_ is cleared.
					if (dialog_.type_ == TYPE_STAGE_DETAIL && dialog_.result_ != -1) {
						Pop ();

						apdat_.confirmLose_ = false;
						apdat_.currentStage_ = apdat_.stageData_ [dialog_.result_];
						apdat_.currentStage_.StartStage (dialog_.qlist1_);
						apdat_.treasures_ = new Vector<Treasure> ();
						apdat_.reward_equip_list_ = new Vector<int[]> ();
						apdat_.reward_sennou_list_ = new Vector<int[]> ();
						apdat_.reward_kaizou_list_ = new Vector<int[]> ();
						apdat_.battleBonusLog_ = new Vector[apdat_.editResidents_.Length];
						for (int i = 0; i < apdat_.battleBonusLog_.Length; i++) {
							apdat_.battleBonusLog_ [i] = new Vector ();
						}
						SubForm dialog = new SubForm (TYPE_STAGE_START);
						dialog.value1_ = dialog_.result_;
						
						dialog_ = null;
						return Push (dialog);
					}
					dialog_ = null;
				}
				if (canvas_.CheckKeyPulse (65536)) {
					// Switches between the two group lists kept in ary2_. It refreshes counts and
					// resets scroll and frame_ so the new list starts from the top.
					page_ = (page_ - 1 + 2) % 2;
					Vector list1 = (Vector)ary2_.ElementAt (page_);
					numElements_ = list1.Size ();
					numMaxElements_ = numElements_;
					scrollValue_ = 0;
					frame_ = 0;
				} else if (canvas_.CheckKeyPulse (262144)) {
					page_ = (page_ + 1 + 2) % 2;
					Vector list1 = (Vector)ary2_.ElementAt (page_);
					numElements_ = list1.Size ();
					numMaxElements_ = numElements_;
					scrollValue_ = 0;
					frame_ = 0;
				} else if (canvas_.CheckKeyPulse (1048576)) {
					// select2_ 1000 is set elsewhere as a team-edit request. It is reset to 0 so
					// it fires only once.
					if (select2_ == 1000) {
						select2_ = 0;
						SubForm dialog = new SubForm (TYPE_EDIT_TEAM1);
						return Push (dialog);
					}
					
					Vector qlist1 = (Vector)ary2_.ElementAt (page_);
					// A selection past the end of the current list does nothing.
					if (select_ >= qlist1.Size ()) {
						return true;
					}
					StageGroupData group = (StageGroupData)qlist1.ElementAt (select_);

					// The detail gets the group id in value1_. Keeping it in dialog_ lets the
					// return handler above pick up its result.
					dialog_ = new SubForm (TYPE_STAGE_DETAIL);
					dialog_.value1_ = group.id_;
					return Push (dialog_);
				}
			} else if (type_ == TYPE_STAGE_DETAIL) {
				// button collects a start request so that the stamina and cost checks below run
				// after input handling.
				bool button = false;
				if (dialog_ != null) {
					if (dialog_.type_ == TYPE_STAGE_SHOP) {
						// The shop's result and selection table are kept, so reopening the shop
						// and starting the stage both use them.
						value2_ = dialog_.result_;
						qlist1_ = dialog_.qlist1_;
					} else if (dialog_.type_ == TYPE_EDIT_TEAM_FRIEND) {
						if (dialog_.result_ != -1) {
							// A confirmed friend team commits the pending friend points and
							// returns the selected stage's id.
							apdat_.CommitFriendPoint ();
							StageData stageData = (StageData)ary1_.ElementAt (select_);
							result_ = stageData.id_;

							return Pop ();
						}
					} else if (dialog_.type_ == TYPE_CONFIRM_STAMINA_KAIHUKU) {
					} else if (dialog_.type_ == TYPE_STAGE_CANCEL) {
						// Answer 0 on the cancel dialog replaces this screen with the failure
						// screen for the current stage.
						if (dialog_.result_ == 0) {
							Pop ();
							SubForm failed = new SubForm (TYPE_STAGE_FAILE);
							failed.value1_ = apdat_.currentStage_.id_;
							return Push (failed);
						}
					} else if (dialog_.type_ == TYPE_FRIEND_COST_OVER) {
						if (dialog_.result_ == 1) {
							// Accepting the cost-over offer needs at least value1_ research
							// points. If there are enough, they are paid, friend points are
							// committed and the stage id is returned.
							if (apdat_.GetResearchPoint () < dialog_.value1_) {
								dialog_ = null;
								return Push (MakeDialog (LT ("お肉が足りません。")));
							}
							StageData stageData = (StageData)ary1_.ElementAt (select_);
							apdat_.SubResearchPoint (dialog_.value1_);
							apdat_.CommitFriendPoint ();
							result_ = stageData.id_;
							return Pop ();
						}
					} else {
						// Child types not listed above lead to a fresh team edit form.
						dialog_ = null;
						SubForm item = new SubForm (TYPE_EDIT_TEAM1);
						return Push (item);
					}
					dialog_ = null;
				}
				// Event 152 fires once there are more than 5 residents.
				if (!apdat_.CheckAlreadyEvent (152)) {
					if (apdat_.GetResidentList ().Size () > 5) {
						apdat_.ExecEvent (152);
						return true;
					}
				}
				frame_ = (frame_ + 1) % int.MaxValue;
				// ループを跨ぐ場合、ステージ要素を再作成
				int prevPage_ = page_;
				// Stepping past either end wraps around the groups in ary2_. When the group
				// changes, its id and stage list are loaded and the last stage is selected. frame_
				// restarts if that stage is new.
				if (canvas_.CheckKeyRepeat (65536)) {
					page_ = (page_ - 1 + ary2_.Size ()) % ary2_.Size ();
				} else if (canvas_.CheckKeyRepeat (262144)) {
					page_ = (page_ + 1 + ary2_.Size ()) % ary2_.Size ();
				}
				if (prevPage_ != page_) {
					StageGroupData newGroup = (StageGroupData)ary2_.ElementAt (page_);
					value1_ = newGroup.id_;
					ary1_ = (Vector)newGroup.GetStageDataList ();
					StageData newStageData = (StageData)ary1_.LastElement ();
					if (newStageData.new_) {
						frame_ = 0;
					}
					select_ = ary1_.Size () - 1;
				}
				if (canvas_.CheckKeyPulse (1048576)) {
					if (select2_ == 1000) {
						select2_ = 0;
						SubForm dialog = new SubForm (TYPE_EDIT_TEAM1);
						return Push (dialog);
					} else if (select2_ == 2000) {
						select2_ = 0;
						int swapNum = 0;
						for (int i = 0; i < qlist1_ [0].Length; i++) {
							if (qlist1_ [1] [i] == 0) {
								continue;
							}
							StageShopData stageShopData = apdat_.stageShopData_ [qlist1_ [0] [i]];
							if (stageShopData.type_ == 1) {
								swapNum++;
							}
						}
						StageData stageData = (StageData)ary1_.ElementAt (select_);
						SubForm dialog = new SubForm (TYPE_NET_RANKING);
						dialog.value1_ = stageData.id_;
						dialog.value2_ = swapNum;
						return Push (dialog);
					} else if (select2_ == DLGID_TICKET) {
						return Pop ();
					} else if (select2_ == 201) {
						select2_ = 0;
						dialog_ = new SubForm (TYPE_STAGE_CANCEL);
						return Push (dialog_);
					} else if (select2_ == 100) {
						select2_ = 0;
						button = true;
					} else if (select2_ == 101) {
						select2_ = 0;
						// The shop reopens with the previous picks, the group id and the last
						// result.
						dialog_ = new SubForm (TYPE_STAGE_SHOP);
						dialog_.qlist1_ = qlist1_;
						dialog_.value1_ = value1_;
						dialog_.value2_ = value2_;
						return Push (dialog_);
					}

				} else if (apdat_.IsPushSoftLabel (3)) {
					// Leaving rolls back any friend points chosen on this screen.
					apdat_.RollbackFriendPoint ();
					return Pop ();
				}
				if (button) {
					// Start checks, in order: too little stamina opens the recovery prompt. In
					// category 0 groups, a friend cost over the limit offers to pay 15 per unit
					// over (over by 2 gives 30). Otherwise friend points are committed and the
					// stage id is returned. Other categories go to friend team edit with value1_
					// 3.
					StageData tmp = (StageData)ary1_.ElementAt (select_);
					if (apdat_.GetStamina () < tmp.stamina_) {
						dialog_ = new SubForm (TYPE_CONFIRM_STAMINA_KAIHUKU);
						return Push (dialog_);
					}
					StageGroupData stageGroup = apdat_.stageGroupData_ [value1_];
					if (stageGroup.category_ == 0) {
						if (!apdat_.IsFriendCostOK (false)) {
							dialog_ = new SubForm (TYPE_FRIEND_COST_OVER);
							dialog_.value1_ = apdat_.GetFriendCostOver (false) * 15;
							return Push (dialog_);
						}
						apdat_.CommitFriendPoint ();
						result_ = tmp.id_;
						return Pop ();
					} else {
						dialog_ = new SubForm (TYPE_EDIT_TEAM_FRIEND);
						dialog_.value1_ = 3;
						return Push (dialog_);
					}
				}
			} else if (type_ == TYPE_RESIDENT_INFO || type_ == TYPE_OWN_INFO) {
				if (dialog_ != null) {
					// The talk dialog comes from event 133 (the farewell command below) and is
					// followed by a yes/no confirm. Answer 0 dismisses the resident, runs event
					// 132 with its id, and returns page_ so the list can remove that row.
					if (dialog_.type_ == TYPE_TALK) {
						String format_ = LT ("<0>さんと\nお別れしますか？");
						String filled_ = StringUtil.Replace (format_, human_.GetName ());
						dialog_ = MakeDialog (filled_, BUTTONSTR_HAI_IIE, 1);
						return Push (dialog_);
					} else {
						if (dialog_.result_ == 0) {
							human_.Dismissal ();
							apdat_.ExecEvent (132, null, new int[]{ human_.id_ });
							result_ = page_;
							return Pop ();
						} else {
							dialog_ = null;
						}
					}
				}
				frame_ = (frame_ + 1) % int.MaxValue;
				if (canvas_.CheckKeyRepeat (65536)) {
					page_ = (page_ - 1 + ary1_.Size ()) % ary1_.Size ();
					human_ = (Human)ary1_.ElementAt (page_);
				} else if (canvas_.CheckKeyRepeat (262144)) {
					page_ = (page_ + 1 + ary1_.Size ()) % ary1_.Size ();
					human_ = (Human)ary1_.ElementAt (page_);
				} else if (canvas_.CheckKeyPulse (1048576)) {
					// Selections 0 to 3 open the equipment list for that slot, passed as page_.
					// This is refused while a stage is running.
					if (select_ == 0 || select_ == 1 || select_ == 2 || select_ == 3) {
						if (apdat_.currentStage_ != null && apdat_.currentStage_ != null) {
							return Push (MakeDialog (LT ("ﾊﾞﾄﾙ中は装備変更\nできません。")));
						}
						SubForm dialog = new SubForm (TYPE_SOUBI_LIST);
						dialog.human_ = human_;
						dialog.page_ = select_;
						return Push (dialog);
					}
					if (select_ == 100) {
						SubForm dialog = new SubForm (TYPE_CLOTH_LIST);
						dialog.human_ = human_;
						return Push (dialog);
					}
					if (select_ == DLGID_TICKET) {
						// Soft labels are updated before the name panel opens, and the finally
						// block below puts them back.
						canvas_.UpdateSoftLabel ();
						text_ = human_.GetName ();
						InputPanel panel = new InputPanel (KairoText.LT ("名前(全角6文字)"), text_, 12, 2, null);
						panel.SetItemName (KairoText.LT ("名前(全角6文字)").Trim ());

						panel.Show (canvas_, new MainPanel.OnFinishMethod (
				(ret) => {
							try {
								if (ret != null && ret.Length > 0) {
									text_ = ret;
								}
								if (text_.Trim ().Length == 0) {
									Push (MakeDialog (KairoText.LT ("空白以外で入力してください")));

									return;
								}
								if (!FriendData.IsEffectiveRegistName (text_)) {
									Push (MakeDialog (KairoText.LT ("利用できない文字があります")));
									return;
								}

								// Renaming the player's own character goes through the friend
								// profile and is saved. Other residents only have name_ changed.
								if (apdat_.GetOwn () == human_) {
									try {
										MyFriend.GetInstance ().SetFriendName (text_);
										KairoService.GetInstance ().Save ();
									} catch (System.Exception e) {
										if (kairo.common.cfg.Config.PRINT) {
											Log.Info (e);
										}
										Push (MakeDialog (LT ("エラーが発生しました")));
									}
								} else {
									human_.name_ = text_;
								}
								return;
							} catch (System.Exception e) {
								throw e;
							} finally {
								// The finally block restores this screen's soft labels from
								// configData_ on every exit from the callback, including the early
								// returns after a message.
								int lIdx = configData_ [type_] [0];
								int kIdx = configData_ [type_] [1];
								SetSoftLabel (AppData.softLabels_ [lIdx], AppData.softLabels_ [kIdx], null, null);
							}
						} 
					));
						return true;
					} 
				} else if (apdat_.IsPushSoftLabel (26)) {
					// Soft label 26 focuses the camera on the resident and closes this screen.
					apdat_.frmGame_.StartCatch (human_);
					return Pop ();
				}

				// menuCommand_ is read once and reset to -1, so each menu command is handled on
				// one frame only.
				int command_ = menuCommand_;
				menuCommand_ = -1;

				if (command_ == 3) {
					return Pop ();
				} else if (command_ == 26) {
					// Command 26 focuses on the resident and closes all sub forms. Command 43 does
					// the same for the resident's home map chip.
					apdat_.frmGame_.StartCatch (human_);
					apdat_.RemoveAllSubForms ();
					return true;
				} else if (command_ == 44) {
					// Farewell is refused for the player's own character, for a resident on
					// patrol, and for battle team members while a stage runs. Otherwise event
					// 133's form goes into dialog_ and the talk handler above continues from
					// there.
					if (apdat_.GetOwn () == human_) {
						return Push (MakeDialog (LT ("最初の隊員とは\nお別れできません。")));
					} else if (human_.IsRunPatrol ()) {
						return Push (MakeDialog (LT ("パトロール中の隊員とは\nお別れできません。")));
					} else if (apdat_.currentStage_ != null && human_.IsBattleTeam ()) {
						return Push (MakeDialog (LT ("戦闘ﾒﾝﾊﾞｰの隊員とは\nお別れできません。")));
					} else {
						dialog_ = apdat_.ExecEvent (133, null, new int[]{ human_.id_ });	
					}
				} else if (command_ == 43) {
					apdat_.frmGame_.StartCatch (human_.home_.GetMapChip ());
					apdat_.RemoveAllSubForms ();
					return true;
				}
			} else if (type_ == TYPE_RESIDENT_OWAKARE_INFO) {
				if (dialog_ != null) {
					// Same farewell flow as the resident info screen, but started from soft label
					// 1.
					if (dialog_.type_ == TYPE_TALK) {
						String format_ = LT ("<0>さんと\nお別れしますか？");
						String filled_ = StringUtil.Replace (format_, human_.GetName ());
						dialog_ = MakeDialog (filled_, BUTTONSTR_HAI_IIE, 1);
						return Push (dialog_);
					} else {
						if (dialog_.result_ == 0) {
							human_.Dismissal ();
							apdat_.ExecEvent (132, null, new int[]{ human_.id_ });
							result_ = page_;
							return Pop ();
						} else {
							dialog_ = null;
						}
					}
				}
				frame_ = (frame_ + 1) % int.MaxValue;
				if (canvas_.CheckKeyRepeat (65536)) {
					page_ = (page_ - 1 + ary1_.Size ()) % ary1_.Size ();
					human_ = (Human)ary1_.ElementAt (page_);
				} else if (canvas_.CheckKeyRepeat (262144)) {
					page_ = (page_ + 1 + ary1_.Size ()) % ary1_.Size ();
					human_ = (Human)ary1_.ElementAt (page_);
				} else if (apdat_.IsPushSoftLabel (1)) {
					if (apdat_.GetOwn () == human_) {
						return Push (MakeDialog (LT ("最初の隊員とは\nお別れできません。")));
					} else if (human_.IsRunPatrol ()) {
						return Push (MakeDialog (LT ("パトロール中の隊員とは\nお別れできません。")));
					} else if (apdat_.currentStage_ != null && human_.IsBattleTeam ()) {
						return Push (MakeDialog (LT ("戦闘ﾒﾝﾊﾞｰの隊員とは\nお別れできません。")));
					} else {
						dialog_ = apdat_.ExecEvent (133, null, new int[]{ human_.id_ });	
					}
				}
			} else if (type_ == TYPE_KICHI) {
				// Bits 5 and 6 of save_.ints[6] each start their event once (80 and 82).
				if (BitUtil.Check (apdat_.save_.ints [6], 1 << 5)) {
					if (!apdat_.CheckAlreadyEvent (80)) {
						apdat_.ExecEvent (80);
						return true;
					}
				}
				if (BitUtil.Check (apdat_.save_.ints [6], 1 << 6)) {
					if (!apdat_.CheckAlreadyEvent (82)) {
						apdat_.ExecEvent (82);
						return true;
					}
				}
				if (canvas_.CheckKeyPulse (1048576)) {
					// Selection 1000 opens an external page in the browser. Selections 1 to 3
					// replace this menu (3 also sets bit 20 of ints[6]). Any other selection
					// stacks the overall screen on top.
					if (select_ == 1000) {
						kairo.unity.ui.Canvas.OpenBrowser ("https://web.lobi.co/group/GROUP_ID");
					} else if (select_ == 1) {
						Pop ();
						return Push (new SubForm (TYPE_HAKASE_MENU));
					} else if (select_ == 2) {
						Pop ();
						return Push (new SubForm (TYPE_KICHI_SOUBI));
					} else if (select_ == 3) {
						apdat_.save_.ints [6] = BitUtil.On (apdat_.save_.ints [6], 1 << 20);
						Pop ();
						return Push (new SubForm (TYPE_PATROL1));
					} else {
						return Push (new SubForm (TYPE_ZENTAI));
					}
				} else if (apdat_.IsPushSoftLabel (3)) {
					return Pop ();
				}
			} else if (type_ == TYPE_KICHI_SOUBI) {
				// Event 47 follows once event 117 has been seen.
				if (apdat_.CheckAlreadyEvent (117) && !apdat_.CheckAlreadyEvent (47)) {
					apdat_.ExecEvent (47);
					return true;
				}
				if (dialog_ != null) {
					if (dialog_.type_ == TYPE_KICHI_SOUBI_LIST) {
						if (dialog_.result_ != -1) {
							// The chosen base equipment goes into the slot that was selected. A
							// robot choice is an index into equips_ and is also saved in ints[42].
							apdat_.kichiEquips_ [select_] = apdat_.kichiEquipData_ [dialog_.result_];
						}
					} else if (dialog_.type_ == TYPE_ROBOT_LIST && dialog_.result_ != -1) {
						apdat_.robotEquip_ = apdat_.equips_.ElementAt (dialog_.result_);
						apdat_.save_.ints [42] = dialog_.result_;
					}
					dialog_ = null;
				}
				if (canvas_.CheckKeyPulse (1048576)) {
					// Slot 3 lists the base equipment with value1_ 1 and slot 4 lists robots
					// (refused in battle). Other slots list with value1_ 0.
					if (select_ == 3) {
						dialog_ = new SubForm (TYPE_KICHI_SOUBI_LIST);
						dialog_.value1_ = 1;
						return Push (dialog_);
					} else if (select_ == 4) {
						if (apdat_.currentStage_ != null) {
							return Push (MakeDialog (LT ("ﾊﾞﾄﾙ中は変更できません。")));
						}
						dialog_ = new SubForm (TYPE_ROBOT_LIST);
						return Push (dialog_);
					}
					dialog_ = new SubForm (TYPE_KICHI_SOUBI_LIST);
					dialog_.value1_ = 0;
					return Push (dialog_);
				} else if (apdat_.IsPushSoftLabel (3)) {
					// Leaving clears the new_ mark on base equipment with state_ 1.
					for (int i = 0; i < apdat_.kichiEquipData_.Length; i++) {
						if (apdat_.kichiEquipData_ [i] == null) {
							continue;
						}
						if (apdat_.kichiEquipData_ [i].state_ != 1) {
							continue;
						}
						if (apdat_.kichiEquipData_ [i].new_) {
							apdat_.kichiEquipData_ [i].new_ = false;
						}
					}
					return Pop ();
				}
			} else if (type_ == TYPE_KICHI_SOUBI_LIST) {
				bool doBreak = false;
				if (canvas_.CheckKeyPulse (1048576)) {
					// Confirm returns the chosen id. Both confirm and back clear new_ on every
					// listed entry before closing.
					KichiEquipData selected = (KichiEquipData)ary1_.ElementAt (select_);
					result_ = selected.id_;
					doBreak = true;
				} else if (apdat_.IsPushSoftLabel (3)) {
					doBreak = true;
				}
				if (doBreak) {
					for (int i = 0; i < ary1_.Size (); i++) {
						KichiEquipData equipData = (KichiEquipData)ary1_.ElementAt (i);
						equipData.new_ = false;
					}
					return Pop ();
				}
			} else if (type_ == TYPE_KICHI_SOUBI_KYOUKA_LIST) {
				if (canvas_.CheckKeyPulse (1048576)) {
					KichiEquipData equipData = (KichiEquipData)ary1_.ElementAt (select_);
					// Equipment already at its level limit cannot be chosen for strengthening.
					if (equipData.level_ >= equipData.levelLimit_) {
						return Push (MakeDialog (LT ("レベルが最大です。")));
					}
					result_ = equipData.id_;
					return Pop ();
				}
			} else if (type_ == TYPE_ROBOT_LIST) {
				if (dialog_ != null) {
					// The robot list is rebuilt after a draw, because the draw may have added
					// equipment.
					if (dialog_.type_ == TYPE_GATYA) {
						InitSoubiList ();
					}
					dialog_ = null;
				}
				if (canvas_.CheckKeyPulse (1048576)) {
					// Entry 5000 opens the robot draw. Any other entry returns its index within
					// apdat_.equips_.
					if (select_ == 5000) {
						FukubikiData robotGatya = FukubikiData.GetRobotGatya ();
						dialog_ = new SubForm (TYPE_GATYA);
						dialog_.value5_ = robotGatya.id_;
						return Push (dialog_);
					}
					Equip equip = (Equip)ary1_.ElementAt (select_);
					result_ = apdat_.equips_.IndexOf (equip);
					return Pop ();
				}
			} else if (type_ == TYPE_ITEM_LIST) {
				if (dialog_ != null) {
					if (dialog_.type_ == TYPE_ITEM_USE) {
						// When the item-use form returns, one of its item's stock is used up.
						dialog_.item_.SubStock (1);
					}
					dialog_ = null;
				}
				if (canvas_.CheckKeyPulse (1048576)) {
					// Only page 0 of ary1_ (one Vector per page) can be used from here.
					if (page_ == 0) {
						Vector list = (Vector)ary1_.ElementAt (page_);
						ItemData item = (ItemData)list.ElementAt (select_);
						// Checks run in order and the first failure shows its message: no stock, a
						// bit 28 or bit 9 item outside a stage, an effect still active, then
						// resident-targeted items (bit 4) get a resident picker.
						if (item.GetStock () <= 0) {
							return Push (MakeDialog (LT ("アイテムがありません。")));
						}
						if (item.Check (1 << 28) && apdat_.currentStage_ == null) {
							return Push (MakeDialog (LT ("このアイテムは使用できません。")));
						}
						if (item.Check (1 << 9) && apdat_.currentStage_ == null) {
							return Push (MakeDialog (LT ("ﾊﾞﾄﾙ中にしか使用できません。")));
						}
						if (item.skill_ != -1 && item.enableNum_ > 0) {
							return Push (MakeDialog (LT ("現在使用中です。")));
						}
						if (item.downLevel_ > 0 && item.enableNum_ > 0) {
							return Push (MakeDialog (LT ("現在使用中です。")));
						}
						if (item.downNum_ > 0 && item.enableNum_ > 0) {
							return Push (MakeDialog (LT ("現在使用中です。")));
						}
						if (item.Check (1 << 4)) {
							SubForm dialog = new SubForm (TYPE_ITEM_USE_RESIDENT_LIST);
							dialog.item_ = item;
							return Push (dialog);
						}
						if (item.Check (1 << 5) && apdat_.currentStage_ != null && apdat_.currentStage_.map_ != -1) {
							return Push (MakeDialog (LT ("街でしか使用できません。")));
						}
						if (item.GetStock () <= 0) {
							return Push (MakeDialog (LT ("アイテムがありません。")));
						}
						// Bit 5 items can only be used in town. They close all sub forms and
						// switch the game into item-use mode, with event 37 the first time for bit
						// 13 items.
						if (item.Check (1 << 5)) {
							apdat_.RemoveAllSubForms ();
							apdat_.frmGame_.ItemUseMode (item.id_);
							if (item.Check (1 << 13) && !apdat_.CheckAlreadyEvent (37)) {
								apdat_.ExecEvent (37);
							}
							return true;
						}
						if (item.Check (1 << 6)) {
							// Bit 6 items apply to the party. The checks only consider teams that
							// are non-null, have state_ 1, and fail Check(2).
							if (item.Check (1 << 12) && apdat_.GetResearchPoint () >= apdat_.GetResearchPointMax ()) {
								return Push (MakeDialog (LT ("お肉が満タンです。")));
							}
							if (item.Check (1 << 30)) {
								bool found = false;
								for (int i = 0; i < apdat_.teamBattleData_.Length; i++) {
									if (apdat_.teamBattleData_ [i] == null) {
										continue;
									}
									if (apdat_.teamBattleData_ [i].state_ != 1) {
										continue;
									}
									if (apdat_.teamBattleData_ [i].Check (2)) {
										continue;
									}
									Vector<Human> team = apdat_.editResidents_ [i];
									for (int j = 0; j < team.Size (); j++) {
										Human human = team.ElementAt (j);
										int speed = human.GetSpeedHenshin (true);
										int henshinFrame = EquipData.GetSpeedHenshinFrame (speed);
										// The transform item is allowed only if someone's
										// henshinPoint_ is below the frame count needed for their
										// speed.
										if (human.henshinPoint_ < henshinFrame) {
											found = true;
											break;
										}
									}
								}
								if (!found) {
									return Push (MakeDialog (LT ("既に全員変身しています。")));
								}
							}
							if (item.Check (1 << 18)) {
								bool found = false;
								for (int i = 0; i < apdat_.teamBattleData_.Length; i++) {
									if (apdat_.teamBattleData_ [i] == null) {
										continue;
									}
									if (apdat_.teamBattleData_ [i].state_ != 1) {
										continue;
									}
									if (apdat_.teamBattleData_ [i].Check (2)) {
										continue;
									}
									Vector<Human> team = apdat_.editResidents_ [i];
									for (int j = 0; j < team.Size (); j++) {
										Human human = team.ElementAt (j);
										if (human.hp_ < human.GetBattleHp (true)) {
											found = true;
											break;
										}
									}
								}
								if (!found) {
									return Push (MakeDialog (LT ("既にHPが満タンです。")));
								}
							}
							if (item.Check (1 << 19)) {
								bool found = false;
								for (int i = 0; i < apdat_.teamBattleData_.Length; i++) {
									if (apdat_.teamBattleData_ [i] == null) {
										continue;
									}
									if (apdat_.teamBattleData_ [i].state_ != 1) {
										continue;
									}
									if (apdat_.teamBattleData_ [i].Check (2)) {
										continue;
									}
									Vector<Human> team = apdat_.editResidents_ [i];
									for (int j = 0; j < team.Size (); j++) {
										Human human = team.ElementAt (j);
										if (human.hp_ <= 0) {
											found = true;
											break;
										}
									}
								}
								if (!found) {
									return Push (MakeDialog (LT ("誰も気絶していません。")));
								}
							}
							// Before the item-use form opens, it gets the type-0 residents among
							// the first 5 entries of humans_. A non-member in those positions
							// leaves fewer than 5.
							dialog_ = new SubForm (TYPE_ITEM_USE);
							dialog_.item_ = item;
							dialog_.ary1_ = new Vector ();
							for (int i = 0; i < apdat_.humans_.Size () && i < 5; i++) {
								Human human = apdat_.humans_.ElementAt (i);
								if (human.type_ != 0) {
									continue;
								}
								dialog_.ary1_.AddElement (human);
							}
							return Push (dialog_);
						}
					}
				} else if (apdat_.IsPushSoftLabel (3)) {
					// Backing out clears new_ on the items of each page list before the last entry
					// of ary1_.
					for (int i = 0; i < ary1_.Size () - 1; i++) {
						Vector list = (Vector)ary1_.ElementAt (i);
						for (int j = 0; j < list.Size (); j++) {
							ItemData item = (ItemData)list.ElementAt (j);
							item.new_ = false;
						}
					}
					return Pop ();
				}
			} else if (type_ == TYPE_HAKASE_MENU) {
				// Follow-up events 81 and 83 run once their lead events 80 and 82 have been seen.
				if (apdat_.CheckAlreadyEvent (80) && !apdat_.CheckAlreadyEvent (81)) {
					apdat_.ExecEvent (81);
					
					return true;
				}
				if (apdat_.CheckAlreadyEvent (82) && !apdat_.CheckAlreadyEvent (83)) {
					apdat_.ExecEvent (83);
					
					return true;
				}
				
				if (dialog_ != null) {
					// A chosen base equipment id opens the strengthening screen for it.
					if (dialog_.type_ == TYPE_KICHI_SOUBI_KYOUKA_LIST && dialog_.result_ != -1) {
						SubForm p = new SubForm (TYPE_KICHI_SOUBI_KYOUKA);
						p.value1_ = dialog_.result_;
						dialog_ = null;
						
						return Push (p);

					}
					dialog_ = null;
				}
				if (canvas_.CheckKeyPulse (1048576)) {
					if (select_ == 0) {
						// Options 0, 2 and 3 each set their own seen bit in ints[6] (15, 18, 19)
						// before opening.
						apdat_.save_.ints [6] = BitUtil.On (apdat_.save_.ints [6], 1 << 15);
						return Push (new SubForm (TYPE_SOUBI_KYOUKA_LIST));
					} else if (select_ == 1) {
						return Push (new SubForm (TYPE_ZIGYOU_BAISYUU_LIST));
					} else if (select_ == 2) {
						apdat_.save_.ints [6] = BitUtil.On (apdat_.save_.ints [6], 1 << 18);
						return Push (new SubForm (TYPE_SOUBI_KAIHATSU));
					} else if (select_ == 3) {
						apdat_.save_.ints [6] = BitUtil.On (apdat_.save_.ints [6], 1 << 19);
						dialog_ = new SubForm (TYPE_KICHI_SOUBI_KYOUKA_LIST);
						return Push (dialog_);
					} else {
						return Pop ();
					}
				} 
			} else if (type_ == TYPE_KICHI_SOUBI_KYOUKA) {
				if (dialog_ != null) {
					if (dialog_.type_ == TYPE_SOUBI_LIST3) {
						// Picks from the equipment picker are packed into list1_, up to 5 slots
						// with -1 for empty ones. Totals are kept in list2_: [0] money cost and
						// [1] exp. Each pick gets a level bonus of 100 + (level - 1) * 5 percent,
						// so a level 3 item with cost 200 adds 220.
						list1_ = new int[5];
						for (int i = 0; i < list1_.Length; i++) {
							list1_ [i] = -1;
						}
						
						int index1_ = 0;
						for (int i = 0; i < dialog_.list2_.Length; i++) {
							if (dialog_.list2_ [i] == -1) {
								continue;
							}
							list1_ [index1_++] = dialog_.list2_ [i];
						}
						list2_ = new int[2];
						for (int i = 0; i < list1_.Length; i++) {
							if (list1_ [i] == -1) {
								continue;
							}
							Equip tmp = apdat_.GetEquip (list1_ [i]);
							if (tmp == null) {
								continue;
							}
							float godRate = 100 + (tmp.level_ - 1) * 5;
							list2_ [0] += (int)(tmp.equipData_.kichiCost_ * godRate / 100f);
							list2_ [1] += (int)(tmp.equipData_.kichiExp_ * godRate / 100f);
						}
					} else if (dialog_.result_ != -1) {
						// Other children, such as the target list, replace the target id in
						// value1_.
						value1_ = dialog_.result_;
					}
					dialog_ = null;
				}
				
				int loop_ = 1;
				// Holding touch area 54 runs the step loop 4 times per frame, which speeds up the
				// animation.
				if (surface.GameView.GetInstance ().CheckTouch (54)) {
					loop_ = 4;
				}
				
				for (int repeat_ = 0; repeat_ < loop_; repeat_++) {
					
					// frame2_ counts down how long the gained exp stays on screen and clears
					// value2_ at zero. frame3_ does the same for the level-up display, and exp
					// only advances while frame3_ is 0.
					if (frame2_ > 0) {
						frame2_--;
						if (frame2_ == 0) {
							value2_ = 0;
						}
					}
					if (frame3_ > 0) {
						frame3_--;
						if (frame3_ == 0) {
							value3_ = 0;
						}
					} else if (qlist1_ != null) {
						bool finished_ = true;
						// Rows of qlist1_: [0] active, [1] step, [2] start delay, [3] total exp,
						// [4] exp applied so far. A row finishes after step 20.
						for (int i = 0; i < qlist1_.Length; i++) {
							if (qlist1_ [i] [0] == 0) {
								continue;
							}
							if (qlist1_ [i] [2] > 0) {
								qlist1_ [i] [2]--;
								finished_ = false;
							} else {
								if (qlist1_ [i] [1] > 20) {
									continue;
								}
								finished_ = false;

								KichiEquipData equip = apdat_.kichiEquipData_ [value1_];
								if (equip.level_ >= equip.levelLimit_) {
									finished_ = true;
								} else {
									// Easing gives the exp due at this step, from 0 to the total
									// over 20 steps. For example, due 50 with 30 applied gives a
									// delta of 20. The applied amount then becomes exp minus
									// AddExp's return value.
									int exp = Graph.Easing (0, qlist1_ [i] [3], 20, qlist1_ [i] [1], 0);
									int delta = exp - qlist1_ [i] [4];
									
									int level = equip.level_;
									int newExp = equip.AddExp (delta);
									qlist1_ [i] [4] = exp - newExp;
									qlist1_ [i] [1]++;
									
									value2_ += delta;
									// Gained exp is shown in value2_ and taken off the exp total
									// in list2_.
									list2_ [1] -= delta;
									
									// A level change shows a 70-step display with the effect gain
									// in value3_, the old level in value4_, and jingle 33.
									if (level != equip.level_) {
										frame3_ = 70;
										value3_ = equip.GetKoukaValue () - equip.GetKoukaValue (level);
										value4_ = level;
										jingle_ = 33;
									}
								}
							}
						}
						// When all rows are done, the consumed equipment is removed from equips_,
						// the slots and totals are cleared, and the gain display stays up for 20
						// more steps.
						if (finished_) {
							for (int i = 0; i < list1_.Length; i++) {
								if (list1_ [i] == -1) {
									continue;
								}
								Equip equip = apdat_.GetEquip (list1_ [i]);
								apdat_.equips_.RemoveElement (equip);
								list1_ [i] = -1;
							}
							list2_ = new int[2];
							qlist1_ = null;
							frame2_ = 20;
						}
					}
				}
				
				// Confirm only works while no animation runs. It first dismisses the level-up
				// display, then the gain display.
				if (qlist1_ == null && canvas_.CheckKeyPulse (1048576)) {
					if (frame3_ > 0) {
						frame3_ = 0;
						value3_ = 0;
					} else if (frame2_ > 0) {
						frame2_ = 0;
						value2_ = 0;
					} else if (select_ == 100) {
						// Option 100 pays the money total and builds one row per slot. Empty slots
						// keep an all-zero row and are skipped by [0] == 0.
						if (apdat_.GetMoney () < list2_ [0]) {
							return Push (MakeDialog (LT ("お金が足りません。")));
						}
						apdat_.SubMoney (list2_ [0]);
						qlist1_ = JTool.MakeArray<int[][]> (new int[]{ list1_.Length, 5 });
						int index1_ = 0;
						for (int i = 0; i < list1_.Length; i++) {
							if (list1_ [i] == -1) {
								continue;
							}
							Equip tmp = apdat_.GetEquip (list1_ [i]);
							qlist1_ [i] [0] = 1;
							qlist1_ [i] [1] = 0;
							// Each consumed item starts 20 steps after the one before, so the
							// third waits 40.
							qlist1_ [i] [2] = index1_ * 20;

							float godRate = 100 + (tmp.level_ - 1) * 5;
							qlist1_ [i] [3] += (int)(tmp.equipData_.kichiExp_ * godRate / 100f);

							qlist1_ [i] [4] = 0;
							
							index1_++;
						}
						// The cost is cleared once paid so it no longer shows.
						list2_ [0] = 0;
						apdat_.PlaySe (24);
					} else {
						// DLGID_TICKET picks a new target. Any other entry opens the picker with
						// the current picks copied in. The picker also gets the ids of equipment
						// worn by type-0, non-friend residents whose first slot is filled.
						if (select_ == DLGID_TICKET) {
							dialog_ = new SubForm (TYPE_KICHI_SOUBI_KYOUKA_LIST);
							return Push (dialog_);
						}
						dialog_ = new SubForm (TYPE_SOUBI_LIST3);
						dialog_.list2_ = new int[list1_.Length];
						for (int i = 0; i < dialog_.list2_.Length; i++) {
							dialog_.list2_ [i] = -1;
						}
						for (int i = 0; i < list1_.Length; i++) {
							dialog_.list2_ [i] = list1_ [i];
						}
						Vector<JInteger> list1 = new Vector<JInteger> ();
						for (int i = 0; i < apdat_.humans_.Size(); i++) {
							Human human = apdat_.humans_.ElementAt (i);
							if (human.type_ != 0) {
								continue;
							}
							if (human.friend_ != null) {
								continue;
							}
							if (human.equip_ [0] == null) {
								continue;
							}
							for (int j = 0; j < human.equip_.Length; j++) {
								if (human.equip_ [j] == null) {
									continue;
								}
								list1.AddElement (new JInteger (human.equip_ [j].id_));
							}
						}
						dialog_.list1_ = new int[list1.Size ()];
						for (int i = 0; i < list1.Size (); i++) {
							JInteger tmp = list1.ElementAt (i);
							dialog_.list1_ [i] = tmp.IntValue ();
						}
						return Push (dialog_);
					}
				}
				// While the animation runs, the second soft label is replaced with label 0.
				if (qlist1_ == null) {
					SetSoftLabel (AppData.softLabels_ [configData_ [type_] [0]],
				              AppData.softLabels_ [configData_ [type_] [1]], null, null);
				} else {
					SetSoftLabel (AppData.softLabels_ [configData_ [type_] [0]],
				              AppData.softLabels_ [0], null, null);
				}
				if (apdat_.IsPushSoftLabel (3)) {
					return Pop ();
				}
			}
			else if (type_ == TYPE_GATYA_TOP) {
				if (dialog_ != null) {
					// Event 96's dialog, tagged DLGID_TICKET, leads to the billing form.
					if (dialog_.dialogId_ == DLGID_TICKET) {
						dialog_ = null;
						return Push (new BillingForm (2));
					}
					dialog_ = null;
				}
				if (!apdat_.CheckAlreadyEvent (13)) {
					apdat_.ExecEvent (13);
				}

				frame_ = (frame_ + 1) % int.MaxValue;
				if (canvas_.CheckKeyPulse (1048576)) {
					FukubikiData fd = (FukubikiData)ary1_.ElementAt (select_);

					// A draw whose term script fails does nothing. Cost type 0 needs friend
					// points. Cost type 1 needs medals and otherwise runs event 96 tagged for
					// billing.
					if (!apdat_.CheckTermScript (fd.findTermScript_, null)) {
						return true;
					}

					if (fd.costType_ == 0) {
						if (apdat_.GetFriendPoint () < fd.cost_) {
							return Push (MakeDialog (LT ("ﾌﾚﾝﾄﾞﾎﾟｲﾝﾄが足りません。")));
						}
					} else if (fd.costType_ == 1) {
						if (apdat_.GetMedal () < fd.cost_) {
							dialog_ = apdat_.ExecEvent (96);
							dialog_.dialogId_ = DLGID_TICKET;
							return Push (dialog_);
						}
					}

					SubForm dialog = new SubForm (TYPE_GATYA);
					dialog.value5_ = fd.id_;
					return Push (dialog);
				}
			}
			else if (type_ == TYPE_GATYA) {
				// value2_ is the draw phase: 0 waits for confirm, 1 rolls for value3_ frames, 2
				// plays the fly-out, 3 waits 50 frames, and 4 switches to the reveal (page_ 1)
				// after 5 frames. value4_ cycles 0 to 3 as the animation frame.
				bool animationEnd = false;

				FukubikiData fukubikiData = apdat_.fukubikiData_ [value5_];
				if (fukubikiData.costType_ == 0) {
					if (!apdat_.CheckAlreadyEvent (50)) {
						apdat_.ExecEvent (50);
						return true;
					}
				}

				if (dialog_ != null) {
					if (dialog_.dialogId_ == DLGID_TICKET) {
						dialog_ = null;
						return Push (new BillingForm (2));
					}

					// value1_ indexes the next result in ary2_. After the last one, event 14 runs
					// once, then this screen pops if the last reveal was equipment or a building,
					// and otherwise all sub forms close. Before that, the next reveal is shown.
					if (value1_ >= ary2_.Size ()) {
						if (!apdat_.CheckAlreadyEvent (14)) {
							dialog_ = apdat_.ExecEvent (14);
							return true;
						}
						if (dialog_.type_ == TYPE_GET_SOUBI) {
							dialog_ = null;

							return Pop ();
						}
						if (dialog_.type_ == TYPE_NEW_BUILDING) {
							dialog_ = null;

							return Pop ();
						}
						apdat_.RemoveAllSubForms ();

						return true;
					} else {
						dialog_ = null;
						animationEnd = true;
					}
				}
				
				if (page_ == 0) {
					frame_ = (frame_ + 1) % int.MaxValue;
					if (value2_ == 0) {
						resEvents_ [eventIds_ [0]].seb [12].Frame ();
					} else if (value2_ == 1) {
						// value4_ moves on every even frame, and twice on frames that are
						// multiples of 8.
						int roll = 8;
						if (frame_ % roll == 0) {
							value4_ = (value4_ + 1) % 4;
						}
						if (frame_ % 2 == 0) {
							value4_ = (value4_ + 1) % 4;
						}
						value3_--;
						if (value3_ == 0) {
							value2_ = 2;
							frame_ = 0;
							apdat_.PlaySe (18);
						}
					} else if (value2_ == 2) {
						if (frame_ == 32) {
							apdat_.PlaySe (21);
						}
						bool end_ = false;
						if (frame_ >= 32) {
							end_ = true;
							// Each result is an int[] {time, delay, x, y, index}. The delay counts
							// down first. During time 0 to 19 the result moves from point
							// qlist1_[0] to [1] on an arc of height 100, and during 20 to 39 from
							// [1] to [2] with height 20. For example, x from 100 to 300 moves 10
							// per step, so x is 150 at time 5.
							for (int i = 0; i < ary2_.Size(); i++) {
								int [] list = (int[]) ary2_.ElementAt(i);
								if (list[1] > 0) {
									end_ = false;
									list[1]--;
									continue;
								}
								list[0]++;

								int time = list[0];
								if (time < 20) {
									float spanX = (qlist1_ [1] [0] - qlist1_ [0] [0]) / 20f;
									float spanY = (qlist1_ [1] [1] - qlist1_ [0] [1]) / 20f;
									list [2] = (int) (qlist1_ [0] [0] + (spanX * time));
									list [3] = (int) (qlist1_ [0] [1] + (spanY * time));

									list [3] -= (int) AppData.GetParabolaValue (100f, 20, time);

									
									end_ = false;
								} else if (time < 40) {
									time -= 20;

									float spanX = (qlist1_ [2] [0] - qlist1_ [1] [0]) / 20f;
									float spanY = (qlist1_ [2] [1] - qlist1_ [1] [1]) / 20f;
									list [2] = (int) (qlist1_ [1] [0] + (spanX * time));
									list [3] = (int) (qlist1_ [1] [1] + (spanY * time));
									list [3] -= (int) AppData.GetParabolaValue (20f, 20, time);

									end_ = false;
								}
							}
						}
						// The animation frame changes every 2 frames until frame 42, then every
						// 10. The phase ends at frame 82 or later, once every result has landed.
						if (frame_ < 42) {
							if (frame_ % 2 == 0) {
								value4_ = (value4_ + 1) % 4;
							}
						} else if (frame_ < 82) {
							if (frame_ % 10 == 0) {
								value4_ = (value4_ + 1) % 4;
							}
						} else {
							if (frame_ % 10 == 0) {
								value4_ = (value4_ + 1) % 4;
							}
							if (end_) {
								value2_ = 3;
								frame_ = 0;
							}
						}
					} else if (value2_ == 3) {
						if (frame_ == 1) {
							apdat_.PlaySe (22);
						}
						
						if (frame_ >= 50) {
							value2_ = 4;
							frame_ = 0;
						}
					} else if (value2_ == 4) {
						if (frame_ >= 5) {
							page_ = 1;
						}
					}
				} else {
					frame2_ = (frame2_ + 1) % int.MaxValue;
				}

				if (canvas_.CheckKeyPulse (1048576)) {
					
					if (page_ == 0) {
						// Confirm skips ahead: rolling jumps to the fly-out, and the fly-out puts
						// every result at its end point and goes to the reveal.
						if (value2_ == 1) {
							value3_ = 0;
							value2_ = 2;
							frame_ = 0;
						} else if (value2_ == 2) {
							frame_ = 0;
							value2_ = 4;
							page_ = 1;
							for (int i = 0; i < ary2_.Size(); i++) {
								int [] list = (int[]) ary2_.ElementAt(i);
								list [1] = 0;
								list [2] = qlist1_ [2] [0];
								list [3] = qlist1_ [2] [1];
							}
						} else if (value2_ == 0) {

							// Option 1 is the multi-draw: both the cost and the number of results
							// are multiplied by value6_.
							int cost = fukubikiData.cost_;
							if (select_ == 1) {
								cost *= value6_;
							}
							if (fukubikiData.costType_ == 0) {
								if (apdat_.GetFriendPoint () < cost) {
									return Push (MakeDialog (LT ("ﾌﾚﾝﾄﾞﾎﾟｲﾝﾄが足りません。")));
								}
							} else if (fukubikiData.costType_ == 1) {
								if (apdat_.GetMedal () < cost) {
									dialog_ = apdat_.ExecEvent (96);
									
									dialog_.dialogId_ = DLGID_TICKET;
									return Push (dialog_);
								}
							}

							value2_ = 1;
							frame_ = 0;
							value3_ = 50;
							
							if (fukubikiData.costType_ == 0) {
								apdat_.SubFriendPoint (cost);
							} else if (fukubikiData.costType_ == 1) {
								apdat_.SubMedal (cost);
							}

							ary2_ = new Vector ();
							int rollNo = 1;
							if (select_ == 1) {
								rollNo = value6_;
							}
							
							// temp_star_ tracks stars gained within this batch, so no equipment is
							// picked past 10 stars.
							if (fukubikiData.type_ != 2) {
								for (int i = 0; i < ary1_.Size (); i++) {
									EquipData list = (EquipData)ary1_.ElementAt (i);
									list.temp_star_ = list.star_;
								}
							}
							
							for (int j = 0; j < rollNo; j++) {

								int index = AppData.Random (ary1_.Size ());
								if (fukubikiData.type_ != 2) {
									index = -1;
									// A rank is chosen by adding up ratio_ until the sum passes
									// ran. For example, with {70, 25, 5} and ran 80, rank 1 is
									// chosen. If that rank has nothing below 10 stars, the loop
									// moves to the next rank. If none qualifies, index stays -1
									// and no result is added.
									int ran = AppData.Random (100);
							
									int overflow = 0;
									int[] frate_ = fukubikiData.ratio_;
									for (int i = 0; i < frate_.Length; i++) {
										if (frate_ [i] == 0) {
											continue;
										}
										overflow += frate_ [i];
										if (ran < overflow) {
									
											Vector existList = new Vector ();
											for (int l = 0; l < ary1_.Size (); l++) {
												EquipData data = (EquipData)ary1_.ElementAt (l);
												if (data.rank_ != i) {
													continue;
												}
												existList.AddElement (data);
											}
											if (existList.Size () == 0) {
												continue;
											}
											int ran2 = AppData.Random (existList.Size ());
											EquipData existData = null;
											for (int l = 0; l < existList.Size (); l++) {
												// The search starts at a random offset and wraps
												// around, so each qualifying entry can be chosen.
												int index2 = (ran2 + l) % existList.Size ();
												EquipData data = (EquipData)existList.ElementAt (index2);
												if (data.temp_star_ >= 10) {
													continue;
												}
												existData = data;
												break;
											}
											if (existData == null) {
												continue;
											}
											
											existData.temp_star_++;
											index = ary1_.IndexOf (existData);
											break;
										}
									}

								} else {
									index = AppData.Random (ary1_.Size ());
									
									ChipModel chip = (ChipModel)ary1_.ElementAt (index);
								}

								if (index != -1) {
									// Each new result starts at time 0, with a delay of 10 frames
									// per earlier result, at the start point raised by
									// qlist1_[0][2].
									ary2_.AddElement (new int[]{ 0, j * 10, qlist1_ [0] [0], qlist1_ [0] [1] - qlist1_ [0] [2], index });
								}
							}
							// 回数のﾛｸﾞを残しておく
							fukubikiData.num_ = AppData.Clamp (fukubikiData.num_ + rollNo, 0, int.MaxValue);
							
							// Medal draws are counted through AccessCounter with single or multi
							// keys, both overall and per draw id.
							if (fukubikiData.costType_ == 1) {
								if (rollNo != 1) {
									KairoService.GetInstance ().AccessCounter (0, "gatya10", 1, true);
								} else {
									KairoService.GetInstance ().AccessCounter (0, "gatya1", 1, true);
								}
							}
													
							if (fukubikiData.costType_ == 1) {
								if (rollNo != 1) {
									KairoService.GetInstance ().AccessCounter (0, "gatya10_" + fukubikiData.id_, 1, true);
								} else {
									KairoService.GetInstance ().AccessCounter (0, "gatya1_" + fukubikiData.id_, 1, true);
								}
							}

							if (fukubikiData.type_ == 2) {
								// Building draws are granted for the save and then undone, so each
								// one is granted again when revealed. finded_ marks models that
								// already had state 1 so they are not reset.
								for (int i = 0; i < ary2_.Size (); i++) {
									int [] list = (int[]) ary2_.ElementAt (i);
									ChipModel equipData = (ChipModel)ary1_.ElementAt (list [4]);
									apdat_.haveChipModels_ [equipData.id_]++;
									if (equipData.rotateRefId_ != -1) {
										apdat_.haveChipModels_ [equipData.rotateRefId_]++;
									}
									if (equipData.state_ == 1) {
										equipData.finded_ = true;
									} else {
										equipData.ChangeState (1);
									}
								}
								apdat_.SaveGame (false, true);
								for (int i = 0; i < ary2_.Size (); i++) {
									int [] list = (int[]) ary2_.ElementAt (i);
									ChipModel equipData = (ChipModel)ary1_.ElementAt (list [4]);
									apdat_.haveChipModels_ [equipData.id_]--;
									if (equipData.rotateRefId_ != -1) {
										apdat_.haveChipModels_ [equipData.rotateRefId_]--;
									}
									if (!equipData.finded_) {
										equipData.ChangeState (0);
									}
								}

							} else {
								// Equipment draws likewise add new Equip objects (marked remove_)
								// or stars, save, and then undo both. For example, star_ 2 with
								// two duplicates reaches 4, and SubStar(4 - 2) takes it back to 2.
								for (int i = 0; i < ary2_.Size(); i++) {
									int [] list = (int[]) ary2_.ElementAt(i);
									EquipData equipData = (EquipData)ary1_.ElementAt (list [4]);
									equipData.temp_star_ = equipData.star_;
								}
								for (int i = 0; i < ary2_.Size(); i++) {
									int [] list = (int[]) ary2_.ElementAt(i);
									EquipData equipData = (EquipData)ary1_.ElementAt (list [4]);
								
									Equip equip = null;
									for (int j = 0; j < apdat_.equips_.Size(); j++) {
										Equip tmp = apdat_.equips_.ElementAt (j);
										if (equipData.id_ == tmp.equipData_.id_) {
											equip = tmp;
											break;
										}
									}
									if (equip == null) {
										equip = new Equip (equipData);
										apdat_.equips_.AddElement (equip);
										equip.remove_ = true;
									} else {
										equipData.AddStar (1);
									}
								}
								apdat_.SaveGame (false, true);

								for (int i = 0; i < ary2_.Size(); i++) {
									int [] list = (int[]) ary2_.ElementAt(i);
									EquipData equipData = (EquipData)ary1_.ElementAt (list [4]);
									equipData.SubStar (equipData.star_ - equipData.temp_star_);
								}

								for (int j = apdat_.equips_.Size () - 1; j >= 0; j--) {
									Equip tmp = apdat_.equips_.ElementAt (j);
									if (tmp.remove_) {
										apdat_.equips_.RemoveElementAt (j);
									}
								}
							}


							apdat_.PlaySe (29);
						}
					} else {
						animationEnd = true;
					}
				}

				if (page_ == 0 && value2_ == 0) {
					SetSoftLabel (AppData.softLabels_ [configData_ [type_] [0]],
				              AppData.softLabels_ [configData_ [type_] [1]], null, null);
				} else {
					SetSoftLabel (AppData.softLabels_ [configData_ [type_] [0]],
				              AppData.softLabels_ [0], null, null);
				}

				if (animationEnd) {
					// A building reveal grants the model again, enables it and marks it new if its
					// state_ is not 1.
					if (fukubikiData.type_ == 2) {
						int[] list = (int[])ary2_.ElementAt(value1_++);
						ChipModel newChipModel = (ChipModel)ary1_.ElementAt (list [4]);
						dialog_ = new SubForm (TYPE_NEW_BUILDING);
						dialog_.chipModel_ = newChipModel;
						apdat_.haveChipModels_ [newChipModel.id_]++;
						if (newChipModel.rotateRefId_ != -1) {
							apdat_.haveChipModels_ [newChipModel.rotateRefId_]++;
						}
						if (newChipModel.state_ != 1) {
							newChipModel.ChangeState (1);
							newChipModel.new_ = true;
						}
						return Push (dialog_);
					}

					// An equipment reveal adds the Equip if it is missing. Equipment that already
					// exists with a star gets value2_ 1 and the next star number, and the star
					// itself is added on the get screen.
					int [] list1 = (int[])ary2_.ElementAt(value1_++);
					EquipData equipData = (EquipData)ary1_.ElementAt (list1 [4]);
					Equip equip = null;
					for (int i = 0; i < apdat_.equips_.Size(); i++) {
						Equip tmp = apdat_.equips_.ElementAt (i);
						if (equipData.id_ == tmp.equipData_.id_) {
							equip = tmp;
							break;
						}
					}
					bool added_ = false;
					if (equip == null) {
						equip = new Equip (equipData);
						apdat_.equips_.AddElement (equip);
						added_ = true;
					} 
					dialog_ = new SubForm (TYPE_GET_SOUBI);
					dialog_.equip_ = equip;
					dialog_.value1_ = 1;
					if (equipData.star_ >= 1 && !added_) { // 新規でない場合
						dialog_.value2_ = 1;
						dialog_.value3_ = equipData.star_ + 1;
					}
					return Push (dialog_);
				}

			}
			else if (type_ == TYPE_GET_SOUBI) {
				frame_ = (frame_ + 1) % int.MaxValue;
				apdat_.resCom_.seb [8].Frame ();
				// For a duplicate, the star is added at frame 20, once the reveal is under way.
				if (value2_ == 1 && frame_ == 20) {
					equip_.equipData_.AddStar (1);
				}
				// Event 126 runs once after frame 80 if the equipment has more than one star.
				if (frame_ >= 80 && equip_.equipData_.star_ > 1) {
					if (!apdat_.CheckAlreadyEvent (126)) {
						apdat_.ExecEvent (126);
					}
				}
				// Confirm is ignored before frame 20, jumps to frame 79 before that frame, and
				// afterwards closes, clearing new_. Selection 100 swaps this screen for the
				// modification list.
				if (canvas_.CheckKeyPulse (1048576) && frame_ >= 20) {
					if (frame_ < 79) {
						frame_ = 79;
					} else {
						
						equip_.equipData_.new_ = false;
						if (select_ == 100) {
							Pop ();
							SubForm dialog = new SubForm (TYPE_KAIZOU_LIST);
							dialog.equip_ = equip_;
							return Push (dialog);
						} else {
							return Pop ();
						}
					}
				}
			} else if (type_ == TYPE_SOUBI_LEVEL_UP) {
				frame_ = (frame_ + 1) % int.MaxValue;
				apdat_.resCom_.seb [8].Frame ();
				// The level is added at frame 20. Skipping before then adds it right away and sets
				// frame_ to 20. The next frame counts to 21, so the level is not added twice.
				if (frame_ == 20) {
					equip_.AddLevel (1);
				}
				if (canvas_.CheckKeyPulse (1048576)) {
					if (frame_ < 20) {
						equip_.AddLevel (1);
						frame_ = 20;
					} else if (frame_ < 80) {
						frame_ = 80;
					} else {
						return Pop ();
					}
				}
			} else {
				// Any type not handled above is handled by Update3.
				return Update3 ();
			}
			// Shared back check for branches that did not return.
			if (apdat_.IsPushSoftLabel (3)) {
				return Pop ();
			}
			return true;
		}
	}
}
