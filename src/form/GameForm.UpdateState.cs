/*
 * Runs one update step of the main game form. It first picks the background-music id and plays it.
 * It then works through a chain of checks: a finished dialog, queued forms, login timing, the
 * subscription bonus, an item stock threshold and departing friend members. Any of these checks
 * may push a sub-form and return early, so later sections run only on updates where nothing
 * earlier fired. Next it advances time and the cursor camera, checks stage results, and runs the
 * handler for the current `state_`: scripted unlocks, guests, humans and taps in play or whole-map
 * state, or the tap logic of the build, attach, destroy, move, decoration, road and item modes. It
 * finishes by dispatching soft labels and `menuCommand_`. `errFunc_` and `errLine_` record
 * checkpoints along the way and are set to -1 only on a full pass.
 */
using System;

using game;
using data;
using kairo.unity.form;
using UnityEngine;
using main;
using kairo.unity.util;
using kairo.unity.graph;
using kairo.common.cfg;
using java.lang;
using java.util;

using system.friend.ui;
using kairo.unity.math;

namespace form
{
	public partial class GameForm : MyFormBase
	{
		/// <summary>
		/// Passes with `frameCount` 0 read input, sample wall-clock time and check stage results.
		/// Passes with a larger `frameCount` skip those parts and stop early when another form has
		/// taken the top. The return value is the result of `base.Push` when a form is pushed,
		/// false after an event fires or a focus tap is handled, and true otherwise.
		/// </summary>
		private bool _update(int frameCount, bool skip)
		{
			// チェックポイント初期化
			errFunc_ = 1;
			// `errLine_` is overwritten at each section boundary, so if the method leaves early or
			// throws, the last value written shows how far it got.
			errLine_ = 0;
			
			// 拠点とフィールドの場合 BGMが変わる
			if (apdat_.currentStage_ != null)
			{
				// The music id is chosen from the centre map's boss. With no boss it is 10. With a
				// boss it is 3 when the last entry in that boss's `stageEnemies_` has flag bit
				// 8192 set, otherwise 2. Outside a stage it is 7.
				Human boss = apdat_.scene_.GetCenterMap().ExistBoss();
				if (boss == null)
				{
					// The id is kept in save slot 9 rather than a local, so the same value is what
					// `PlayBgm` receives below.
					apdat_.save_.ints[9] = 10; //ﾊﾞﾄﾙ
				}
				else
				{
					// Only the last element of `stageEnemies_` decides between the two boss ids;
					// earlier entries are not consulted.
					StageHuman s = boss.stageEnemies_.LastElement();
					if (BitUtil.Check(s.flag_, 8192))
					{
						apdat_.save_.ints[9] = 3;	// ﾗｽﾎﾞｽ
					}
					else
					{
						apdat_.save_.ints[9] = 2;	// ﾎﾞｽ
					}
				}
			}
			else
			{
				//拠点
				apdat_.save_.ints[9] = 7;
			}
			// `PlayBgm` is called on every update with the current id, whether or not the id
			// changed since the last update.
			apdat_.PlayBgm(apdat_.save_.ints[9]);
			
			errLine_ = 10;
			
			// `dialog_` holds a sub-form pushed by this form whose result is read here. While
			// `frameCount` is above 0 the method returns at once, so the result is inspected only
			// on the `frameCount` 0 pass.
			if (dialog_ != null)
			{
				// 画面描画から待つ
				if (frameCount > 0)
				{
					return true;
				}

				// The finally block clears `dialog_` on both paths, so each dialog result is
				// handled exactly once, even when the defeat form is pushed.
				try
				{
					// `dialogId` is read here but is not used in the checks below.
					int dialogId = dialog_.dialogId_;
					int result = dialog_.result_;
					int type = dialog_.type_;
					
					// ﾀｲﾑｱｳﾄで終了したら敗北フォームへ移動する
					if (type == BOTTOM_INFO_BAR && result == -1)
					{
						// A `BOTTOM_INFO_BAR` dialog with result -1 is the timeout dialog pushed
						// further down when the stage's remaining seconds reach 0. That outcome is
						// turned into the stage-failure form for the current stage id.
						dialog_ = null;
						SubForm lose = new SubForm(SubForm.TYPE_STAGE_FAILE);
						lose.value1_ = apdat_.currentStage_.id_;
						return base.Push(lose);
					}
				}
				finally
				{
					dialog_ = null;
				}
			}
			
			// Queued forms are shown ahead of every later check, one per update.
			errLine_ = 20;
			
			if (apdat_.delayForms_.Size() > 0)
			{
				// `delayForms_` is consumed from the end, so the most recently queued form is
				// shown first. It is stored in `dialog_` so its result is picked up by the dialog
				// branch above on a later update.
				dialog_ = apdat_.delayForms_.ElementAt(apdat_.delayForms_.Size()-1);
				apdat_.delayForms_.RemoveElement(dialog_);
				
				// ﾌﾚﾝﾄﾞ応援されたｲﾍﾞﾝﾄ
				if (dialog_.type_ == 76 && !apdat_.CheckAlreadyEvent(75))
				{
					// A queued form of type 76 also fires event 75, but only the first time,
					// because of the `CheckAlreadyEvent` guard.
					apdat_.ExecEvent(75);
				}
				return base.Push(dialog_);
			}
			
			// `login_` marks that the login checks have run in this session of the form; it is set
			// before any push so they run once.
			errLine_ = 30;
			
			// ログイン
			if (!login_)
			{
				login_ = true;
				// `lngs[6]` is a millisecond timestamp compared against `GetTimeMillis`. The
				// threshold 8*60*60*1000 is 28,800,000 ms. The login bonus push is not returned,
				// so the friend check below can also push on the same update.
				long diff = AppData.GetTimeMillis() - apdat_.save_.lngs[6];
				if( diff >= 8 * 60 * 60 * 1000 )	// 8時間
				{
					base.Push(new SubForm(SubForm.TYPE_LOGIN_BONUS));
				}
				
				// After event 401, the first friend whose `flag_` has bit 12 set causes the
				// friend-bonus form to be pushed, and the method returns.
				if (apdat_.CheckAlreadyEvent(401))
				{
					system.friend.MyFriend mf = system.friend.MyFriend.GetInstance();
					for( int i = 0; i < mf.friends_.Size(); i++ )
					{
						Friend f = mf.friends_.ElementAt(i);
						if ( BitUtil.Check( f.flag_.Get(), 12 ) )
						{
							// アイテム使用待ちにあるﾌﾚﾝﾄﾞがある
							return base.Push( new SubForm(SubForm.TYPE_FRIEND_BONUS) );
						}
					}
				}
			}
			else
			{
				// On later updates the same 8-hour threshold re-arms login. `login_` goes back to
				// false and `FriendForm(16)` is pushed, so the login branch above runs again on a
				// following update.
				long diff = AppData.GetTimeMillis() - apdat_.save_.lngs[6];
				if( diff >= 8 * 60 * 60 * 1000 )	// 8時間
				{
					login_ = false;
					return base.Push( new system.form.FriendForm( 16 ) );	// 再ログイン
				}
			}
			

			// The subscription section only runs while `IsSubscriptionBonus` is true.
			errLine_ = 40;
			
			// 購読の定刻報酬
			if (apdat_.IsSubscriptionBonus())
			{
				// 起動直後に一回もらえる
				if (apdat_.save_.ints[61] == 1)
				{
					// While `ints[61]` is 1 this push is repeated on every update. This method
					// sets the flag but never clears it.
					return base.Push(new SubForm(SubForm.TYPE_GETSUGAKU_LOGIN_BONUS));
				}
				
				// `_previousDay_` at -1 means it has not been initialised, so it is seeded lazily
				// from the date of the timestamp in `lngs[7]`.
				int day = AppData.GetDate();
				if (_previousDay_ == -1)
				{
					// If `GetDate` here yields -1, the check below is skipped and the seeding is
					// retried on the next update.
					_previousDay_ = AppData.GetDate(apdat_.save_.lngs[7]);
				}
				
				if (_previousDay_ != -1)
				{
					// A change of day, or a zero `lngs[7]`, arms the bonus. For example, with
					// `_previousDay_` 14 and today 15, `ints[61]` becomes 1 and `_previousDay_`
					// becomes 15. The next updates then see equal days and do not re-arm until the
					// date moves again.
					if (day != _previousDay_ || apdat_.save_.lngs[7] == 0)
					{
						apdat_.save_.ints[61] = 1;
						_previousDay_ = day;
					}
				}
			}
			
			errLine_ = 50;
			
			// Once item 134217728 has a stock of 10 or more, this form is pushed on each update
			// that reaches here, until the stock drops below 10.
			if (ItemData.GetItemData(134217728).GetStock() >= 10)
			{
				SubForm dialog = new SubForm(SubForm.TYPE_LOGIN_BONUS2);
				return base.Push(dialog);
			}
			
			// ﾌﾚﾝﾄﾞ隊員の帰宅処理
			errLine_ = 60;
			
			// Friend members leave only while no stage is active.
			if (apdat_.currentStage_ == null)
			{
				int returnNum = 0;
				system.friend.MyFriend mf = system.friend.MyFriend.GetInstance();

				//友達数が変わっても落ちないように逆ｲﾃﾚｰﾄしていく
				for (int i = mf.friends_.Size() - 1; i >= 0; i--)
				{
					Friend f = mf.friends_.ElementAt(i);
					// Only friends marked `ban_` are processed. Their human is unlinked below
					// unless it is a type 0 member still registered in a patrol team.
					if (f.ban_)
					{
						Human h = f.GetHuman();

						if (h.type_ == 0) //フレンド隊員であれば
						{
							bool teamNoEntry = true;
							// The patrol teams are scanned for the human. Null team slots are
							// skipped, and the first team that contains it stops the scan.
							for (int j = 0; j < apdat_.teamPatrolData_.Length; j++)
							{
								if (apdat_.teamPatrolData_[j] == null) continue;

								//現在登録中ﾁｰﾑにいる場合は
								if (apdat_.teamPatrolData_[j].humans_.Contains(h))
								{
									teamNoEntry = false;
									break;
								}
							}
							//ﾁｰﾑにいれば帰宅しない
							if (!teamNoEntry)
							{
								// `continue` skips the whole removal, so a banned member in a
								// patrol team stays in the game for now and is checked again on
								// later updates.
								continue;
							}

							// Only type 0 humans are counted and dismissed. Banned humans of other
							// types are still removed by the three calls below, but they add
							// nothing to `returnNum`.
							returnNum += 1;
							h.Dismissal();
						}
						
						h.ReturnExit();
						h.ClearScript();
						// `RemoveHuman` runs after `ReturnExit` and `ClearScript`, so the human's
						// exit and script state are cleared while it is still registered.
						apdat_.RemoveHuman(h);
					}
				}
				if( returnNum > 0 )
				{
					// A single message is shown no matter how many members left in this update.
					return base.Push(SubForm.MakeDialog(LT("一部のﾌﾚﾝﾄﾞ隊員が\n旅立ったようです…")));
				}
			}
			
			errLine_ = 70;
			
			// The modulo keeps `frame_` from overflowing. At `int.MaxValue - 1`, adding 1 gives
			// `int.MaxValue`, which becomes 0. The enlarge state below compares `frame_` against
			// 10 and 40.
			frame_ = (frame_ + 1) % int.MaxValue;
			
			// フィールドでのﾒﾆｭｰ操作中は時間が進行しない
			if (apdat_.currentStage_ != null)
			{
				if (state_ == 0 || //ﾌﾟﾚｲ中
					state_ == 7 || //全体ﾏｯﾌﾟ
					state_ == 3 || //ﾀｯﾁ画面移動
					state_ == 4)		//ﾏｯﾌﾟﾁｯﾌﾟ凝視中
				{
					// The stage clock advances one second per update only in states 0, 7, 3 and 4.
					// Build, destroy and other modes therefore pause it.
					apdat_.currentStage_.AddSecond(1);
				}
			}

			errLine_ = 80;
			// `GetTime` is divided into whole hours, for example 7,500 gives 2. Delayed events
			// later wait for this value to match their `hour_`.
			int hour = apdat_.GetTime() / 3600;
			
			// Passive scripts run on every pass, including `frameCount` above 0, before the
			// top-form check.
			apdat_.UpdatePassiveScript(); //すべての画面で共通のｲﾍﾞﾝﾄは常に監視
			
			// 新しいフォームが表示された
			if (frameCount > 0 && formMan_.GetTopForm() != this)
			{
				// On passes after the first, if something (such as a passive script) has pushed a
				// new top form, the rest of the update is abandoned.
				return false;
			}
			
			// 招待ｴﾌｪｸﾄを減らす
			if (apdat_.syoutaiEffect_ > 0)
			{
				// The invite effect counter counts down by one per update and stops at 0.
				apdat_.syoutaiEffect_--;
			}
			
			Map map = apdat_.scene_.GetCenterMap();
			
			errLine_ = 90;
			
			// タッチ移動と凝視中はカーソルカメラ処理
			if (state_ == 3 || state_ == 4 || state_ == STATE_CATCH_ENLARGE || isBuildTrack_)
			{
				// The cursor camera runs while touching, staring at a chip, catching an
				// enlargement, or tracking a build. Each branch below only chooses the target
				// point the cursor eases toward.
				int endX, endY;
				
				if (catchHuman_ != null)
				{
					// For a caught human the target is 10 pixels above its feet, raised further by
					// its height `z_`.
					endX = (int)catchHuman_.x_;
					endY = (int)catchHuman_.y_ - 10 - (int)catchHuman_.z_;
				}
				else if (state_ == 4)
				{
					// 凝視中 建物なのでカーソルは建物の足元より上
					endX = catchMapChip_.drawX_ + 30;
					// The upward offset shrinks as `scale_` grows: scale 100 gives 87 pixels above
					// the chip, scale 50 gives 174.
					endY = catchMapChip_.drawY_ - 8700 / scale_;
				}
				else
				{
					// `int.MaxValue` in `catchEndCursorX_` marks that no end position was
					// recorded, so the chip's own position plus a fixed offset is used instead.
					if (catchEndCursorX_ == int.MaxValue)
					{
						//マップチップの真の位置
						endX = catchMapChip_.drawX_ + 30;
						endY = catchMapChip_.drawY_ + 15;
					}
					else
					{
						//記録された位置
						endX = catchEndCursorX_;
						endY = catchEndCursorY_;
					}
				}
				
				// 移動ﾌﾚｰﾑ数
				int moveFrame = 5;
				
				// Easing interpolates from the recorded start to the target using `catchFrame_` as
				// the step within `moveFrame`. The cursor is moved along the path on every update
				// of the move.
				endX = Graph.Easing(catchStartCursorX_, endX, moveFrame, catchFrame_);
				endY = Graph.Easing(catchStartCursorY_, endY, moveFrame, catchFrame_);
				SetCursor(endX, endY);
				
				cursorHideWait_ = 40;
				
				// Scale is eased only when a start scale above 0 was recorded. `pinchScaleValue_`
				// follows the eased scale so a later pinch starts from it.
				if (catchStartScale_ > 0)
				{
					int sc = Graph.Easing(catchStartScale_, catchEndScale_, moveFrame, catchFrame_);
					SetScale(sc);
					pinchScaleValue_ = sc;
				}

				// `catchFrame_` is incremented before the compare, so the move finishes on the
				// update where it passes 5. After that, the next step depends on the state that
				// started the move.
				if (++catchFrame_ > moveFrame)
				{
					if (state_ == 1 ||	// 建設ﾓｰﾄﾞ
						state_ == 2 ||		// 破壊ﾓｰﾄﾞ
						state_ == 6 ||		// 道配置ﾓｰﾄﾞ
						state_ == 9 ||		// ﾃﾞｺﾚｰｼｮﾝ作成
						state_ == 5 ||	// ﾁｪﾝｼﾞﾓｰﾄﾞ
						state_ == 8 ||	// 追加建設ﾓｰﾄﾞ
						state_ == STATE_ITEM_USE)		// ｱｲﾃﾑ使用
					{
						// In build-type states the reached chip becomes `touchChip_`, and the
						// method returns before effects and the rest of the update run.
						isBuildTrack_ = false;
						touchChip_ = catchMapChip_;
						catchMapChip_ = null;
						return true;
					}
					else if (state_ == STATE_CATCH_ENLARGE)
					{
						// 拡張予告
						ChangeState(STATE_ENLARGE);
						return true;
					}
					else
					{
						// Other states return to play state first. `catchEndState_` then chains
						// into a follow-up state unless it is -1.
						ChangeState(0);
						if (catchEndState_ != -1)
						{
							// 移動後の動きあり
							ChangeState(catchEndState_);
						}

						if (focus_ != null && focus_.type_ == 2)
						{
							// When the focus is type 2, tracking is switched off after the move.
							trackingFocus_ = false;
						}
					}
				}
			}
			
			// While a build track is still easing, nothing after the camera step runs.
			if (isBuildTrack_) return true;
			
			errLine_ = 100;
			
			// `int.MaxValue` is passed as the y argument to both effect lists: the screen effects
			// and the stage-map effects.
			int y = int.MaxValue;
			
			// 画面上のｴﾌｪｸﾄを更新する
			apdat_.UpdateEffect(y, apdat_.effect_);
			apdat_.UpdateEffect(y, apdat_.effectStageMap_);
			
			// フレームと前回ﾌﾚｰﾑ監視時刻
			if (frameCount == 0)
			{
				long currentTime = JSystem.CurrentTimeMillis();
				// `diffKeyTime_` is the gap between `frameCount` 0 passes, clamped to 0..1000 ms.
				// A 2,500 ms stall gives 1000, and a clock that steps backwards gives 0.
				diffKeyTime_ = AppData.Clamp(currentTime - lastKeyTime_, 0, 1000); //1.0秒以内
				lastKeyTime_ = currentTime;
				
				// `drawCounter_` wraps to 0 the same way `frame_` does.
				apdat_.drawCounter_ = (apdat_.drawCounter_ + 1) % int.MaxValue;
			}
			
			errLine_ = 110;
			
			// Stage results are checked in a fixed priority on the `frameCount` 0 pass: clear
			// first, then confirmed defeat, then timeout.
			if (apdat_.currentStage_ != null && frameCount == 0)
			{
				// 制圧完了
				if (apdat_.currentStage_.clearFinish_)
				{
					SubForm clear = new SubForm(SubForm.TYPE_STAGE_CLEAR);
					clear.value1_ = apdat_.currentStage_.id_;
					return base.Push(clear);
				}
				
				// 敗北
				if (apdat_.confirmLose_)
				{
					SubForm lose = new SubForm(SubForm.TYPE_STAGE_FAILE);
					lose.value1_ = apdat_.currentStage_.id_;
					return base.Push(lose);
				}
				
				// ﾀｲﾑｱｳﾄ
				if (apdat_.currentStage_.GetRestSecond() == 0)
				{
					// The timeout dialog is stored in `dialog_`. Its result is read at the top of
					// a later update, where result -1 leads to the stage-failure form.
					dialog_ = new SubForm(BOTTOM_INFO_BAR);
					return base.Push(dialog_);
				}
			}

			// 建設中アニメ
			errLine_ = 120;
			// Construction animations advance in play, whole-map, build, move, destroy,
			// attach-build and item-use states. Maps with data flag 4 set are skipped entirely.
			if (state_ == 0 ||	
				state_ == 7 ||	
				state_ == 1 ||	
				state_ == 5 ||		
				state_ == 2 ||		
				state_ == 8 ||	
				state_ == STATE_ITEM_USE)		
			{
				if (!apdat_.scene_.GetCenterMap().data_.Check(4))	// 拠点は無効
				{
					// 作業中の建物をすべて検索して 開始日時から一番近いものを特定する
					int minstart = int.MaxValue;
					// Each entry in `buildEffects_` is an `int[]` whose `[0]` is compared as a
					// start value and whose `[1]` is a counter. This first pass finds the smallest
					// start value.
					for (int i = apdat_.buildEffects_.Size() - 1; i >= 0; i--)
					{
						int[] bi = apdat_.buildEffects_.ElementAt(i);
						if (bi[0] < minstart)
						{
							minstart = bi[0];
						}
					}
					
					// 一番近いものだけ増やす
					for (int i = apdat_.buildEffects_.Size() - 1; i >= 0; i--)
					{
						// Only entries sharing the smallest start advance. For example, starts {5,
						// 3, 3} advance both 3s until each reaches 40 and is removed; then the 5
						// starts advancing.
						int[] bi = apdat_.buildEffects_.ElementAt(i);
						if (minstart != bi[0])
						{
							continue;
						}
						
						bi[1]++;
						if (bi[1] >= 40)
						{
							// The reverse loop lets `RemoveElementAt` drop the current entry
							// without skipping the next one.
							apdat_.buildEffects_.RemoveElementAt(i);
						}
					}
				}
			}
			
			errLine_ = 130;
			
			// Play and whole-map states share this block: scripted checks, delayed events, clouds,
			// guests, humans, buildings and tap handling.
			if( state_ == 0 ||	//ﾌﾟﾚｲ中
				state_ == 7)		//全体ﾏｯﾌﾟ
			{
				errLine_ = 140;
				
				// The term-script checks run only when this form is on top, and only on the
				// `frameCount` 0 pass. `btime` times them.
				if (apdat_.IsTopForm(this) && frameCount == 0)
				{
					long btime = JSystem.CurrentTimeMillis();
					
					// `ResetCheckTermScript` is called before any `CheckTermScript` in this pass.
					apdat_.ResetCheckTermScript();
					
					// 装備スロットの数の確認
					errLine_ = 150;
					// Having more equipment than the slot limit blocks all later checks until the
					// dialog is dealt with.
					if( apdat_.GetEquipNum() > apdat_.GetEquipLimitNum() )
					{
						SubForm dialog = new SubForm(SubForm.TYPE_SOUBI_IPPAI);
						return base.Push(dialog);
					}
					
					// ｲﾍﾞﾝﾄ検証
					for (int i = 100; i < apdat_.eventData_.Length; i++)
					{
						// Events are scanned from index 100 upward. The first one that has not yet
						// happened and whose term script passes is executed, and the method
						// returns false. So at most one event starts per update, and later checks
						// wait for the next update.
						if (apdat_.eventData_[i] == null) continue;
						
						// 既に発生していたらスキップ
						if (apdat_.CheckAlreadyEvent(apdat_.eventData_[i].id_))continue;
						
						if (apdat_.CheckTermScript(apdat_.eventData_[i].termsScript_))
						{
							// ｲﾍﾞﾝﾄ実行
							apdat_.ExecEvent(apdat_.eventData_[i].id_);
							return false;
						}
					}
					
					//ステージの出現条件
					errLine_ = 160;
					// A stage whose find script passes is marked state 1, and state 1 entries are
					// skipped from then on, so a found stage is never re-checked.
					for (int i = 0; i < apdat_.stageData_.Length; i++)
					{
						if (apdat_.stageData_[i] == null) continue;
						//出現済みはスキップ
						if (apdat_.stageData_[i].state_ == 1) continue;
						
						if (apdat_.CheckTermScript(apdat_.stageData_[i].findTermScript_))
						{
							//出現済み
							apdat_.stageData_[i].state_ = 1;
						}
					}
					//企業の出現条件
					errLine_ = 170;
					// Companies move from state 0 to 1 when their find script passes. Entries in
					// any other state are left alone.
					for (int i = 0; i < apdat_.companyData_.Length; i++)
					{
						if (apdat_.companyData_[i] == null) continue;
						if (apdat_.companyData_[i].state_ == 0)
						{
							if (apdat_.CheckTermScript(apdat_.companyData_[i].findTermScript_))
							{
								apdat_.companyData_[i].state_ = 1;
							}
						}
					}
					//商品の出現条件
					errLine_ = 180;
					// A product in state 0 unlocks once every material in `sozai_` has state 1 and
					// a positive stock. A product with an empty `sozai_` list keeps `ok` true and
					// unlocks at once.
					for (int i = 0; i < apdat_.syouhinData_.Length; i++)
					{
						if (apdat_.syouhinData_[i] == null) continue;
						if (apdat_.syouhinData_[i].state_ != 0) continue;
						bool ok = true;
						for (int j = 0; j < apdat_.syouhinData_[i].sozai_.Length; j++)
						{
							int sid = apdat_.syouhinData_[i].sozai_[j];
							// The material id is used directly as an index into `sozaiData_`.
							if (apdat_.sozaiData_[sid].state_ != 1
							    || apdat_.sozaiData_[sid].GetStock() <= 0)
							{
								ok = false;
								break;
							}
						}
						
						if (!ok) continue;
						
						apdat_.syouhinData_[i].ChangeState(1);
						
						SubForm d = apdat_.ExecuteScript(apdat_.syouhinData_[i].execScript_, false, null, null, 0);
						// If the product's script returns a form, the update stops here, so later
						// unlock checks wait for the next update.
						if (d != null) return true;
					}
					
					//実績の出現条件
					errLine_ = 190;
					// Achievements are only checked after event 26 has happened.
					if (apdat_.CheckAlreadyEvent(26))
					{
						for (int i = 0; i < apdat_.zissekiData_.Length; i++)
						{
							if (apdat_.zissekiData_[i] == null) continue;
							if (apdat_.zissekiData_[i].state_ == 0)
							{
								if (apdat_.CheckTermScript(apdat_.zissekiData_[i].findTermScript_))
								{
									apdat_.zissekiData_[i].ChangeState(1);
								}
							}
							// The clear check follows the find check in the same pass, so an
							// achievement can go from state 0 to 2 in one update.
							if (apdat_.zissekiData_[i].state_ == 1)
							{
								if (apdat_.CheckTermScript(apdat_.zissekiData_[i].clearTermScript_))
								{
									apdat_.zissekiData_[i].ChangeState(2);
									//最初に実績が解除されたらｲﾍﾞﾝﾄ
									if (!apdat_.CheckAlreadyEvent(51))
									{
										// Event 51 fires on the first achievement cleared, and
										// returning here defers the remaining entries to a later
										// update.
										apdat_.ExecEvent(51);
										return true;
									}
								}
							}
						}
					}
					//ｷｬﾗｸﾀの出現条件
					errLine_ = 200;
					// Characters unlock only from state 0, with flag 8 and a non-empty find
					// script. The `break` limits this to one character per update.
					for (int i = 0; i < apdat_.characters_.Length; i++)
					{
						if (apdat_.characters_[i] == null) continue;
						
						if (apdat_.characters_[i].state_ != 0) continue;
						
						// ｲﾍﾞﾝﾄに関するもの以外はｽｷｯﾌﾟ
						if (!apdat_.characters_[i].Check (8))continue;
						
						// termScript_がない場合はｽｷｯﾌﾟ
						if (apdat_.characters_[i].findTermScript_.Length == 0) continue;
						
						if (apdat_.CheckTermScript(apdat_.characters_[i].findTermScript_))
						{
							//データ出現条件
							apdat_.characters_[i].ChangeState(1);
							
							SubForm d = apdat_.ExecuteScript(apdat_.characters_[i].execScript_, false, null, null, 0);
							
							// 1つ発見したら次は実行しない
							break;
						}
					}
					
					//基地装備
					errLine_ = 210;
					// Unlike the character loop, every matching base-equipment entry is unlocked
					// and has its script run in the same pass.
					for (int i = 0; i < apdat_.kichiEquipData_.Length; i++)
					{
						if (apdat_.kichiEquipData_[i] == null) continue;
						if (apdat_.kichiEquipData_[i].state_ != 0) continue;
						//出現条件がないなら判定しない
						if (apdat_.kichiEquipData_[i].findTermScript_.Length <= 0) continue;
						if (apdat_.CheckTermScript(apdat_.kichiEquipData_[i].findTermScript_))
						{
							//データ出現条件
							apdat_.kichiEquipData_[i].ChangeState(1);
							
							apdat_.ExecuteScript(apdat_.kichiEquipData_[i].execScript_, false, null, null, 0);
						}
					}
					
					// 拠点以外でアイテムが落ちていたらｲﾍﾞﾝﾄ発火
					errLine_ = 220;
					// Event 46 fires once, on a map without data flag 4, as soon as any drop
					// carries an item id other than -1 and is in state 0.
					if (!apdat_.CheckAlreadyEvent(46) && !map.data_.Check(4))
					{
						for (int i = 0; i < map.drops_.Size(); i++)
						{
							DropObject drop = map.drops_.ElementAt(i);
							if (drop.itemId_ == -1) continue;
							
							if (drop.state_ != 0) continue;
							
							apdat_.ExecEvent(46);
							break;
						}
					}
					
					// 出撃可能なチーム
					errLine_ = 230;
					// `editResidents_` is indexed with the same `i` as `teamBattleData_`. A team
					// counts as ready when it has state 1, lacks flag 2 and has at least one
					// member. Event 148 fires once when two or more teams are ready.
					if (apdat_.currentStage_ != null && !apdat_.CheckAlreadyEvent(148))
					{
						int num = 0;
						
						for (int i = 0; i < apdat_.teamBattleData_.Length; i++)
						{
							if (apdat_.teamBattleData_[i] == null) continue;
							if (apdat_.teamBattleData_[i].state_ != 1) continue;
							if (apdat_.teamBattleData_[i].Check(2)) continue;
							if (apdat_.editResidents_[i].Size() <= 0) continue;
							num++;
						}
						
						//チームが二チーム以上いると発生
						if (num > 1)
						{
							apdat_.ExecEvent(148);
						}
					}
					
					// 誘導ﾃｷｽﾄの出現
					errLine_ = 240;
					// Guidance texts only appear while no delayed events are pending. Their index
					// `i` is stored in the map history so the finish loop below can remove that
					// entry.
					if (apdat_.delayEvents_.Size() == 0)
					{
						for (int i = 0; i < apdat_.yuudouTextData_.Length; i++)
						{
							if (apdat_.yuudouTextData_[i] == null) continue;
							
							if (apdat_.yuudouTextData_[i].state_ == 2) continue;
							if (apdat_.yuudouTextData_[i].state_ == 0)
							{
								if (apdat_.CheckTermScript(apdat_.yuudouTextData_[i].findTermScript_))
								{
									apdat_.yuudouTextData_[i].ChangeState(1);
									map.InsertMapHistory(apdat_.yuudouTextData_[i].explain_, apdat_.GetHumanHisyo(), 0, i);
								}
							}
						}
					}
					
					// 誘導ﾃｷｽﾄの終了
					errLine_ = 250;
					// The finish checks run even while delayed events are pending. A text in state
					// 1 moves to state 2 and its history line is removed.
					for (int i = 0; i < apdat_.yuudouTextData_.Length; i++)
					{
						if (apdat_.yuudouTextData_[i] == null) continue;
						if (apdat_.yuudouTextData_[i].state_ == 1)
						{
							if (apdat_.CheckTermScript(apdat_.yuudouTextData_[i].finishTermScript_))
							{
								apdat_.yuudouTextData_[i].ChangeState(2);
								map.RemoveYuudouHistory(i);
							}
						}
					}

					// すべての検証が終わったら
					errLine_ = 260;
					// `updateTermMillis_` records how many milliseconds the scripted checks above
					// took.
					updateTermMillis_ = JSystem.CurrentTimeMillis() - btime;
				}
				
				errLine_ = 270;
				// `Script` runs on every pass in play and whole-map state, not only on
				// `frameCount` 0.
				Script();
				
				// 遅延ｲﾍﾞﾝﾄが時刻になったら実行
				for (int count = apdat_.delayEvents_.Size(), i = 0; i < count; i++)
				{
					DelayEvent e = (DelayEvent)apdat_.delayEvents_.ElementAt(i);
					// `hour_` -1 means no hour gate. Otherwise the event waits until the in-game
					// hour equals `hour_`, and then clears the gate so its wait can run even after
					// the hour changes.
					if (e.hour_ != -1)
					{
						if (hour == e.hour_)
						{
							e.hour_ = -1;
						}
						else
						{
							continue;
						}
					}
					// The wait counts down from the update the gate opens. With `wait_` 3 the
					// script runs on the third counted update.
					e.wait_--;
					if (e.wait_ <= 0)
					{
						apdat_.delayEvents_.RemoveElementAt(i);
						i--;
						count--;
						// Save slot 8 is set to `rideChara_` immediately before the delayed script
						// runs.
						apdat_.save_.ints[8] = e.rideChara_;
						apdat_.ExecuteScript(apdat_.GetDelayScript(e.delayId_), true, e.args_, e.argi_, e.line_);
					}
				}

				if(frameCount == 0)
				{
					apdat_.resCom_.seb[0].Frame();
					apdat_.resCom_.seb[1].Frame();
					
					// `teamKirikaeEffectFrame_` is set to 20 on a team switch and counts down here
					// on `frameCount` 0 passes.
					if (teamKirikaeEffectFrame_ > 0)
					{
						teamKirikaeEffectFrame_--;
					}

				}
				errLine_ = 280;
				
				errLine_ = 290;
				
				// 雲追加
				if (cloud_.Size() < 4 && update_ % 40 == 0)
				{
					// Clouds spawn only while fewer than 4 exist and `update_` is a multiple of
					// 40. `CloudCounter_ % 4` picks the row of `zurashi` and the spawn corner:
					// rows 0 and 2 use the left-bottom draw position, rows 1 and 3 the right-top.
					Map centerMap = apdat_.scene_.GetCenterMap();
					
					// 左下と右上から交互に流す
					int[][] zurashi = new int[][] { new int[] { -50, -50, 0 }, new int[] { 200, -30, 3 }, new int[] { -100, 0, 0 }, new int[] { 100, -90, 3 }};
					float[] rate = new float[] { 1, 0.5f };
					
					MapChip mapChip = null;
					int[] sr = null;
					int type = CloudCounter_ % 4;
					
					if(type == 0)sr = apdat_.scene_.GetLeftBottomDrawPos();
					if(type == 1)sr = apdat_.scene_.GetRightTopDrawPos();
					if(type == 2)sr = apdat_.scene_.GetLeftBottomDrawPos();
					if(type == 3)sr = apdat_.scene_.GetRightTopDrawPos();
					
					int rateIndex = AppData.Random(rate.Length);
					
					// Each `zurashi` row gives an x offset, a y offset and a third value that is
					// passed to `CloudObj`. A random 0..79 x spread is subtracted when that third
					// value is 0 and added otherwise.
					CloudObj c = new CloudObj(sr[0] + zurashi[type][ 0 ] + AppData.Random(80) * (zurashi[type][2] == 0 ? -1 : 1),
					                          sr[1] + zurashi[type][ 1 ] + AppData.Random2(20),
					                          zurashi[type][ 2 ],
					                          rate[rateIndex],
					                          (int)((centerMap.GetWidthNum() - 1) * 30 / rate[rateIndex]));
					cloud_.AddElement(c);
				}
				
				
				// 雲更新
				for (int i = cloud_.Size()-1; i >= 0; i--)
				{
					CloudObj c = cloud_.ElementAt(i);
					c.Update();
					
					// Clouds are removed once their `frame_` reaches `limit_`. The reverse loop
					// keeps removal from skipping an entry.
					if (c.frame_ >= c.limit_)
					{
						cloud_.RemoveElementAt(i);
					}
				}
				
				// ﾊﾟｰﾄﾅｰｼｯﾌﾟ処理
				errLine_ = 300;
				// `ints[26]` is the number of guests still to arrive and `ints[27]` is a countdown
				// between them. Reset to 12 after going below 0, it spawns one guest every 13
				// updates. Menu 40 sets it to 0, so the first guest comes on the next update.
				if (apdat_.save_.ints[26] > 0)
				{
					apdat_.save_.ints[27]--;
					
					if (apdat_.save_.ints[27] < 0)
					{
						errLine_ = 310;
						
						apdat_.save_.ints[26]--;
						apdat_.save_.ints[27] = 12;
						
						// ﾊﾟｰﾄﾅｰｼｯﾌﾟのｲﾍﾞﾝﾄ
						if (!apdat_.CheckAlreadyEvent(8))
						{
							apdat_.ExecEvent(8);
						}
						
						// 隊員と商品の選出
						Human guest = null;

						// 5に1回だけﾌﾚﾝﾄﾞを選出
						apdat_.save_.ints[32] = (apdat_.save_.ints[32] + 1) % int.MaxValue;
						// The counter in `ints[32]` makes the 1st, 6th, 11th and later arrivals
						// friend turns (counter % 5 == 1). `ints[37]` counts invited friends
						// without passing `int.MaxValue`.
						if (apdat_.save_.ints[32] % 5 == 1)
						{
							Friend f = system.friend.MyFriend.GetInstance().GetSyoutaiFriend(apdat_.humans_);
							if (f != null)
							{
								guest = f.GetHuman();
								
								apdat_.save_.ints[37] = AppData.ClampMax(apdat_.save_.ints[37] + 1, int.MaxValue);
							}
						}
						
						// 商品が完成している建物から商品を選出 
						errLine_ = 320;
						SyouhinObject so = null;
						Vector<Character> list = apdat_.GetAllCustomerList();
						
						// 建物リストを把握する
						Map m = apdat_.scene_.GetTownMap();

						// Candidate shops are built from the town map. A shop must not be
						// constructing, must have a model whose entry in `modelTable_` is
						// non-zero, flag 32768, type 16, a finished product, and no enemy inside.
						Vector<Building> buildings = m.buildings_;
						Vector<Building> castomerBuildings = new Vector<Building>();
						for (int j = 0; j < buildings.Size(); j++)
						{
							Building b = (Building)buildings.ElementAt(j);
							
							ChipModel cm = b.GetModel();
							
							if (b.IsConstructing()) continue; // 建設中
							if (cm == null) continue; // 地面の場合
							if (m.modelTable_[cm.id_] == 0)continue;//封鎖区画の建物
							if (!cm.Check(32768)) continue;
							
							if (cm.type_ != 16) continue;
							if (!b.ExistFinishSyouhin()) continue;
							
							// 敵のいる建物では店を開けない
							if (b.ExistEnemy()) continue;
							
							castomerBuildings.AddElement(b);
						}
						
						// ﾊﾟｰﾄﾅｰｼｯﾌﾟ対象の建物があれば
						errLine_ = 330;
						if (castomerBuildings.Size() > 0)
						{
							// 対象建物から 建物を ﾗﾝﾀﾞﾑで選出
							int rando1 = AppData.Random(castomerBuildings.Size());
							
							for (int j = 0; j < castomerBuildings.Size(); j++)
							{
								rando1 = (rando1 + j + castomerBuildings.Size()) % castomerBuildings.Size();
								
								Building building = castomerBuildings.ElementAt(rando1);
								if (building == null) continue;
								
								if (building.IsConstructing() || building.be_destruct_)continue;
								
								// 対象建物の完成商品を ﾗﾝﾀﾞﾑで選ぶ
								Vector<SyouhinObject> finishSyouhins = building.ExistFinishSyouhinList();
								int rando2 = AppData.Random(finishSyouhins.Size());
								SyouhinObject soret = (SyouhinObject)finishSyouhins.ElementAt(rando2);
								// Each visited shop supplies a random finished product. Once a
								// guest already exists when a shop is reached, that shop's product
								// is kept and the loop stops.
								so = soret;
								
								// 商品がほしいお客さんから１つ選ぶ
								if (guest == null)
								{
									// Customers are scanned from a random index, and the first one
									// whose `syouin_` matches the product id is chosen. If none
									// matches, a random customer becomes the guest.
									int rando = AppData.Random(list.Size());
									for (int i = 0; i < list.Size(); i++)
									{
										Character ch = list.ElementAt((rando + i) % list.Size());
										
										if (ch.syouin_ == soret.id_)
										{
											guest = new Human(1, ch.id_);
											break;
										}
									}
									if (guest == null)
									{
										//無かったら
										Character ch = (Character)list.ElementAt(AppData.Random(list.Size()));
										guest = new Human(1, ch.id_);
									}
								}
								else
								{
									break;
								}
							}
						}
						
						errLine_ = 340;
						
						// 隊員と商品を出現させる
						if (guest != null && so != null)
						{
							// The guest joins the town map with the chosen product, which is
							// switched to state 2.
							apdat_.humans_.AddElement(guest);
							
							guest.map_ = apdat_.scene_.GetTownMap();
							guest.syouhin_ = so;
							so.ChangeState(2);
							
							//ﾌﾚﾝﾄﾞを招待したらﾒｯｾｰｼﾞ
							if (guest.friend_ != null)
							{
								string info = StringUtil.Replace(LT("ﾌﾚﾝﾄﾞ <0>さんを招待!"), guest.GetName());
								
								guest.map_.AddMapHistory(info, guest);
								// Friend arrivals add two history lines to the map. The second has
								// empty text and carries the guest's `syumi_`.
								guest.map_.AddMapHistory("", guest, -1, guest.syumi_);
								
								if (!apdat_.CheckAlreadyEvent(23))
								{
									apdat_.ExecEvent(23);
								}
							}
							
							// 画面内に出現させる
							int gorigoriX = camX_ + GetGameWidth() / 2;
							int gorigoriY = camY_ + GetGameHeight() / 2;
							// The guest appears at the centre of the current camera view.
							Appear(gorigoriX, gorigoriY, guest);

							//----エフェクト----
							if (!AppData.IsWeakDrawDevice())
							{
								apdat_.AddEffectComAnimation(apdat_.effect_, 60, (int)guest.x_, (int)guest.y_, 2);
							}
							
							if (guest.friend_ != null)
							{
								apdat_.AddEffectSyumi(apdat_.effect_, (int)guest.x_, (int)guest.y_ - 20, guest.syumi_, 2);
								
								// A friend arrival raises the hobby's count only while its level
								// is below 6. The level-up dialog is pushed when the count reaches
								// `GetNextExp`.
								if (apdat_.syumiData_[guest.syumi_].level_ < 6)
								{
									apdat_.syumiData_[guest.syumi_].AddNum(1);
									
									if (apdat_.syumiData_[guest.syumi_ ].num_ >= apdat_.syumiData_[guest.syumi_ ].GetNextExp())
									{
										// 好感度
										SubForm d = new SubForm(SubForm.TYPE_SYUMI_LEVEL_UP);
										d.value1_ = guest.syumi_;
										return base.Push(d);
									}
								}
							}
						}
						
						errLine_ = 350;
						// On friend turns, if no further friend can be invited, the friend screen
						// with code 17 is pushed.
						if (apdat_.save_.ints[32] % 5 == 1)
						{
							//招待する人が足りなかった
							if (system.friend.MyFriend.GetInstance().GetSyoutaiFriend(apdat_.humans_) == null)
							{
								return base.Push(new system.form.FriendForm( 17 ));
							}
						}
						errLine_ = 360;
					}
				}
				errLine_ = 370;
				
				// 隊員の行動
				for (int j = 0; j < apdat_.humans_.Size(); j++)
				{
					// Every human's `Control` runs before any human's `Update` in this pass.
					Human h = apdat_.humans_.ElementAt(j);
					h.Control();
				}
				
				// 隊員の更新
				errLine_ = 380;
				int speakerDenseNum = 0;
				for (int i = 0; i < apdat_.humans_.Size(); i++)
				{
					Human h = apdat_.humans_.ElementAt(i);
					h.Update();

					// Every 100th `update_` during a stage, the first member below the battle HP
					// from `GetBattleHp(true)` triggers event 150 once, and every human gets an
					// automatic recovery step.
					if (apdat_.currentStage_ != null && update_ % 100 == 0)
					{
						if (h.hp_ < h.GetBattleHp(true) && !apdat_.CheckAlreadyEvent(150))
						{
							apdat_.ExecEvent(150);
						}
						
						// 戦闘メンバーのHPを徐々に回復する
						h.Kaihuku_auto();
					}
					
					if (h.type_ == 1) 
					{
						speakerDenseNum++;
					}
					
					if (apdat_.currentStage_ != null)
					{
						// 隊員のHPが半分を切ったら
						if (!apdat_.CheckAlreadyEvent(28))
						{
							if (h.type_ == 0)
							{
								// The half-HP test uses integer maths. With a max of 75 the
								// threshold is 37, so HP 36 fires event 28 once.
								if (h.hp_ < h.GetBattleHp(true, true) * 50 / 100)
								{
									apdat_.ExecEvent(28);
								}
							}
						}
					}

				}
				
				errLine_ = 390;
				if (apdat_.currentStage_ != null && !apdat_.currentStage_.clearFinish_)
				{
					errLine_ = 400;
					
					// 敵がシンボル数より少なければ出現させる
					if (apdat_.currentStage_.map_ == -1 && frame_ % 100 == 0)
					{
						// On stages with `map_` -1, every 100th `frame_` counts type 2 humans and
						// spawns one enemy when the count is below `symbolNum_`.
						int leaderEnemyNum = 0;
						for (int i = 0; i < apdat_.humans_.Size(); i++)
						{
							Human h = apdat_.humans_.ElementAt(i);
							if (h.type_ == 2)
							{
								leaderEnemyNum++;
							}
						}
						
						if (leaderEnemyNum < apdat_.currentStage_.symbolNum_)
						{
							AppearEnemy();
						}
					}
					
					// 煙を出している敵
					errLine_ = 410;
					// The boss dialog is offered only when there are no destruct smokes and
					// `ints[51]` is 0. Setting it to 1 stops repeats for the first visible type 2
					// human with flag bit 4096.
					if (apdat_.destructSmokes_.Size() == 0 && apdat_.save_.ints[51] == 0)
					{
						for (int i = 0; i < apdat_.humans_.Size(); i++)
						{
							Human h = apdat_.humans_.ElementAt(i);
							
							if ( h.Visible() && h.type_ == 2 && BitUtil.Check(h.flag_, 4096))
							{
								apdat_.save_.ints[51] = 1;
								SubForm dialog = new SubForm(SubForm.TYPE_BOSS);
								dialog.human_ = h;
								return base.Push(dialog);
							}
						}
					}
				}
				
				errLine_ = 420;
				errLine_ = 430;
				
				if (focus_ != null)
				{
					// A focus human that has left `humans_` is dropped, so later code does not act
					// on it.
					if (apdat_.humans_.IndexOf(focus_) == -1)
					{
						focus_ = null;
					}
				}

				// 時分は時間経過したら変える
				if (!Config.DEBUG_FAST || !canvas_.CheckKeyState(16))
				{
					if (!Config.DEBUG_FAST || !canvas_.CheckKeyState(32))
					{
						// With `DEBUG_FAST` off, the seconds pair is refreshed on every pass.
						// `oldSecond_` keeps the previous value so a change between passes can be
						// seen.
						oldSecond_ = currentSecond_;
						currentSecond_ = apdat_.GetGamePlaySec();
					}
				}

				errLine_ = 440;
				
				// 建物の更新
				bool updateMapchip = false;
				for (int k = 0; k < apdat_.scene_.maps_.Size(); k++)
				{
					Map m = apdat_.scene_.maps_.ElementAt(k);
					// History entries age one frame per update. Guidance entries (`yuudouId_` not
					// -1) are held at 99 so they never reach the removal point of 104.
					for (int i = m.history_.Size()-1; i >= 0; i--)
					{
						Map.MapHistory mh = m.history_.ElementAt(i);
						mh.frame_++;
						
						if (mh.yuudouId_ != -1)
						{
							if (mh.frame_ >= 100)
							{
								mh.frame_ = 99;
							}
						}
						if (mh.frame_ >= 104)
						{
							m.history_.RemoveElementAt(i);
						}
					}
					
					for (int i = 0; i < m.buildings_.Size(); i++)
					{
						Building b = m.buildings_.ElementAt(i);
						// `updateMapchip` is declared outside the map loop. Once set, the model
						// table, offscreen and ground sort are rebuilt for this map and for each
						// later map in the same update.
						if (b.Update())
						{
							updateMapchip = true;
						}
						
						if (b.michiganai_ && !apdat_.CheckAlreadyEvent(120))
						{
							// Event 120 fires once when any building reports `michiganai_`.
							apdat_.ExecEvent(120);
						}
					}
					if (updateMapchip)
					{
						m.UpdateModelTable();
						ResetOffscreen();
						MakeZSortZimen();
					}

					for (int i = m.drops_.Size() - 1; i >= 0; i--)
					{
						DropObject drop = m.drops_.ElementAt(i);
						drop.Update();
						// Drops are removed once they reach state 3, iterating backwards so
						// removal does not skip an entry.
						if (drop.state_ == 3)
						{
							m.RemoveDropObject(drop);
						}
					}
				}
				
				errLine_ = 450;
				if (frameCount == 0)
				{
					errLine_ = 460;
					focusWait_--;
					
					Human f = null;
					//あたり判定幅高さ
					int fw = BOTTOM_INFO_BAR;
					int fh = 34;
					int mx = apdat_.save_.ints[4];
					int my = apdat_.save_.ints[5];
					
					// 敵のﾀｯﾁﾛｯｸ
					for (int i = 0; i < apdat_.humans_.Size(); i++)
					{
						Human h = apdat_.humans_.ElementAt(i);
						if (!h.Visible()) continue;
						
						// 敵が対象
						if (h.type_ == 2 && KairoMath.CheckHitPointRect(mx, my, (int)h.x_ - fw / 2, (int)(h.y_ - fh - h.z_), fw, fh))
						{
							f = h;
							break;
						}
					}
					
					// 隊員のﾀｯﾁﾛｯｸ
					if (f == null)
					{
						for (int i = 0; i < apdat_.humans_.Size(); i++)
						{
							Human h = apdat_.humans_.ElementAt(i);
							if (!h.Visible()) continue;
							
							// 隊員が対象
							if (h.type_ == 0 && KairoMath.CheckHitPointRect(mx, my, (int)h.x_ - fw / 2, (int)(h.y_ - fh - h.z_), fw, fh))
							{
								f = h;
								break;
							}
						}
					}

					errLine_ = 470;
					// `MoveCursor` returning true means the player is moving the cursor, which
					// cancels focus tracking.
					bool holdMove = MoveCursor();
					
					// タッチしたら 追尾を止める
					if (holdMove)
					{
						trackingFocus_ = false;
					}
					
					// カーソル追尾
					if (trackingFocus_)
					{
						if (focus_ == null)
						{
							trackingFocus_ = false;
						}
						else
						{
							// Tracking keeps the cursor 10 pixels above the focus human's feet,
							// raised by its height.
							SetCursor((int)focus_.x_, (int)(focus_.y_ - 10 - focus_.z_));
						}
					}
					
					errLine_ = 480;
					
					// ﾌﾟﾚｲ中
					if (state_ == 0)
					{
						errLine_ = 490;
						
						// On a tap, `select_` carries the command. Values 5000 and up pick a team
						// member, 4000 opens the item shop, 3000/3001 step through teams, and the
						// 1000–4001 range acts on the building in `infoChip_`. With no command,
						// the focus human or the tapped cell is used.
						if (canvas_.CheckKeyPulse(1048576))
						{
							//隊員が選択された場合 指定した隊員の詳細を表示する
							if (select_ >= 5000)
							{
								errLine_ = 500;
								
								// CheckPulseで最初の1回だけ反応する
								// 指定した数値は邪魔になるので0に戻す
								int rno = select_ % 10;
								
								select_ = 0;
								
								if (rno < apdat_.editResidents_[selectTeam_].Size())
								{
									Human h = apdat_.editResidents_[selectTeam_].ElementAt(rno);
									SubForm dialog = new SubForm(SubForm.TYPE_RESIDENT_INFO);
									dialog.human_ = h;
									dialog.ary1_ = new Vector();
									dialog.ary1_.AddElement(h);
									return base.Push(dialog);
								}
							}
							else 
							{
								// 編成ﾁｰﾑ画面
								if (select_ == 4000)
								{
									errLine_ = 510;
									
									// CheckPulseで最初の1回だけ反応する
									select_ = 0;
									SubForm dlog = new SubForm(SubForm.TYPE_ITEM_SHOP);
									dlog.page_ = 1;
									return base.Push(dlog);
								}
								
								else if (select_ == 3000)
								{
									errLine_ = 520;
									for (int i = 0; i < apdat_.editResidents_.Length; i++)
									{
										// Adding the team count before the modulo keeps the index
										// non-negative. With 4 teams and `selectTeam_` 0, the
										// candidates are 3, 2, 1, 0. The first team with members
										// and battle state 1 is chosen.
										int kir = (selectTeam_ - (i + 1) + apdat_.editResidents_.Length) % apdat_.editResidents_.Length;
										
										// 隊員がいる出撃可能なﾁｰﾑに切り替え
										if (apdat_.editResidents_[kir].Size() > 0 && apdat_.teamBattleData_[kir].state_ == 1)
										{
											selectTeam_ = kir;
											teamKirikaeEffectFrame_ = 20;
											break;
										}
									}
									select_ = 0;
								}
								else if (select_ == 3001)
								{
									errLine_ = 530;
									for (int i = 0; i < apdat_.editResidents_.Length; i++)
									{
										// The forward step mirrors the backward one. With 4 teams
										// from team 3, the candidates are 0, 1, 2, 3.
										int kir = (selectTeam_ + (i + 1) + apdat_.editResidents_.Length) % apdat_.editResidents_.Length;

										// 隊員がいる出撃可能なﾁｰﾑに切り替え
										if (apdat_.editResidents_[kir].Size() > 0 && apdat_.teamBattleData_[kir].state_ == 1)
										{
											selectTeam_ = kir;
											teamKirikaeEffectFrame_ = 20;
											break;
										}
									}
									select_ = 0;
								}

								else if (infoChip_ != null)
								{
									Building building = infoChip_.GetBuilding();
									ChipModel cm = building.GetModel();

									if (select_ == 4001)
									{
										// 建物と追加建築物の一覧
										
										errLine_ = 540;
										// CheckPulseで最初の1回だけ反応する
										select_ = 0;
										// The confirm dialog lists the building's model first,
										// followed by the model of each non-null child building.
										SubForm dlog = new SubForm(SubForm.TYPE_BUILD_LEVEL_UP_CONFIRM);
										dlog.chipModel_ = cm;
										dlog.ary1_ = new Vector();
										dlog.ary1_.AddElement(cm);
										
										if (building.children_ != null)
										{
											for (int i = 0; i < building.children_.Length; i++)
											{
												Building b = building.children_[i];
												if (b == null)continue;
												dlog.ary1_.AddElement(b.GetModel());
											}
										}
										return base.Push(dlog);
									}
									
									else if (select_ == 2000)
									{
										errLine_ = 550;
										focus_ = null;
										
										// CheckPulseで最初の1回だけ反応する
										select_ = 0;
										SubForm dialog = new SubForm(SubForm.TYPE_BUILD_INFO);
										dialog.mapchip_ = infoChip_;
										dialog.chipModel_ = infoChip_.GetModel();
										return base.Push(dialog);
									}
									else if (select_ == 2001)
									{
										errLine_ = 560;
										focus_ = null;
										
										// CheckPulseで最初の1回だけ反応する
										select_ = 0;
										// Item 1024 finishes the building's work. A construction
										// is completed outright, a mine's remaining dig time is
										// cleared, and otherwise each unfinished product is
										// completed at one item per product until the stock runs
										// out.
										if (building.IsConstructing())
										{
											if (ItemData.GetItemData(1024).GetStock() > 0 && building.buildWait_ > 0)
											{
												building.SubBuildSecond(int.MaxValue);
												ItemData.GetItemData(1024).SubStock(1);
												apdat_.PlaySe(31);
												
												// 見た目が変わるので更新
												MakeZSortZimen();
												ResetOffscreen();
											}
										}
										else
											if (ItemData.GetItemData(1024).GetStock() > 0)
											{
												if (cm != null && cm.type_ == 4)
												{
													// 鉱山
													
													if (building.GetSaikutsuSecond() > 0)
													{
														building.SubSaikutsuSecond(long.MaxValue);
														infoChip_ = null;
														ItemData.GetItemData(1024).SubStock(1);
														apdat_.PlaySe(31);
													}
												}
												else
												{
													// 建物の商品を強制完成させる
													int syouhinNum = 0;
													for (int i = 0; i < building.syouhin_.Size(); i++)
													{
														if (ItemData.GetItemData(1024).GetStock() <= 0)
														{
															break;
														}
														
														SyouhinObject s = building.syouhin_.ElementAt(i);
														
														if (s.second_ <= 0) continue;
														
														s.SubSecond(long.MaxValue);
														ItemData.GetItemData(1024).SubStock(1);
														
														syouhinNum++;
													}
													
													if (syouhinNum > 0)
													{
														apdat_.PlaySe(31);
													}
												}
											}
									}
									else if (select_ == 2100)
									{
										errLine_ = 570;
										focus_ = null;
										
										// CheckPulseで最初の1回だけ反応する
										select_ = 0;
										if (cm.type_ == 16)
										{
											// Type 16 buildings page through `infoPageHome_` over
											// the product list. Others page their own
											// `cm.infoPage_` over the materials of their
											// `hatakeType_`. With 5 pages, going back from 0 gives
											// 4.
											int size = apdat_.GetSyouhinList().Size();
											infoPageHome_ = (infoPageHome_ - 1 + size) % size;
										}
										else
										{
											int size = apdat_.GetSozaiList(cm.hatakeType_).Size();
											cm.infoPage_ = (cm.infoPage_ - 1 + size) % size;
										}
									}
									else if (select_ == 2101)
									{
										errLine_ = 580;
										focus_ = null;
										
										// CheckPulseで最初の1回だけ反応する
										select_ = 0;
										if (cm.type_ == 16)
										{
											int size = apdat_.GetSyouhinList().Size();
											infoPageHome_ = (infoPageHome_ + 1 + size) % size;
										}
										else
										{
											int plus = apdat_.GetSozaiList(cm.hatakeType_).Size();
											cm.infoPage_ = (cm.infoPage_ + 1) % plus;
										}
									}
									else if (select_ >= 1000)
									{
										if (cm != null && cm.type_ == 4)
										{
											// 採掘を依頼
											errLine_ = 590;
											// On a mine, `select_ - 1000` is a material index. One
											// unit of that material's item is consumed to start
											// digging, and event 2 fires the first time.
											int seekSozaiNo = select_ - 1000;
											SozaiData s = apdat_.sozaiData_[seekSozaiNo];
											
											if (apdat_.itemData_[s.item_].GetStock() > 0)
											{
												infoChip_.GetBuilding().MakeHatakeObject(s.id_);
												apdat_.itemData_[s.item_].SubStock(1);
												
												apdat_.PlaySe(34);
												
												if (!apdat_.CheckAlreadyEvent(2))
												{
													apdat_.ExecEvent(2);
												}
											}
										}
										else
										{
											// 鉱山以外の建物に商品作る
											
											errLine_ = 600;
											if (building.syouhin_.Size() < building.GetSyouhinLimit())
											{
												// On other buildings, `select_ - 1000` is a product
												// index. A product is only made below the building's
												// limit and when every material has stock. One of
												// each material is then consumed.
												int rightNo = select_ - 1000;
												SyouhinData attache = apdat_.syouhinData_[rightNo];
												
												//材料の在庫が足りたら
												bool f_atkeok = true;
												for (int j = 0; j < attache.sozai_.Length; j++)
												{
													SozaiData soaza = apdat_.sozaiData_[attache.sozai_[j]];
													if (soaza.GetStock() <= 0)
													{
														f_atkeok = false;
														break;
													}
												}
												if (f_atkeok)
												{
													for (int i = 0; i < attache.sozai_.Length; i++)
													{
														apdat_.sozaiData_[attache.sozai_[i]].SubStock(1);
													}
													
													//ここから商品作成
													SyouhinObject s = new SyouhinObject(attache.id_, building);
													
													building.syouhin_.AddElement(s);
													apdat_.PlaySe(34);
													
													// After a new product is queued, a resident not in
													// state 4 has its script, queue and visits cleared
													// and is set back to state 0.
													if (building.resident_.state_ != 4)
													{
														building.resident_.ClearScript();
														building.resident_.ClearQueue();
														building.resident_.ClearVisit();
														building.resident_.ChangeState(0);
													}
													
													if (!apdat_.CheckAlreadyEvent(6))
													{
														apdat_.ExecEvent(6);
													}
												}
											}
										}
										// `select_` is cleared whether or not the request
										// succeeded, so the same tap is not handled twice.
										errLine_ = 610;
										focus_ = null;
										
										// CheckPulseで最初の1回だけ反応する
										select_ = 0;
									}
								}
								else
								{
									if (focus_ != null)
									{
										//ステージへ行く条件
										if (focus_.type_ == 2 && apdat_.currentStage_ != null)
										{
											errLine_ = 620;
											
											// Entering battle needs at least one member of the
											// selected team with HP above 0. Otherwise a dialog
											// asks for another team.
											bool aliveResident = false;
											for (int i = 0; i < apdat_.editResidents_[selectTeam_].Size(); i++)
											{
												Human h = apdat_.editResidents_[selectTeam_].ElementAt(i);
												if (h.hp_ > 0)
												{
													aliveResident = true;
													break;
												}
											}
											if (!aliveResident)
											{
												return base.Push(SubForm.MakeDialog(LT("戦闘メンバーが\n全員気絶しています。\n他のﾁｰﾑを選択して下さい。")));
											}
											
											apdat_.battleResidents_ = new Vector<StageHuman>();
											
											// チームリストをﾊﾞﾄﾙ用に変換
											for (int i = 0; i < apdat_.editResidents_[selectTeam_].Size(); i++)
											{
												Human h = apdat_.editResidents_[selectTeam_].ElementAt(i);
												
												// The team is copied into `battleResidents_` as
												// `StageHuman` entries. Members with HP above 0 have
												// flag bit 256 turned off; fainted members keep
												// theirs.
												StageHuman s = new StageHuman(0, h);
												apdat_.battleResidents_.AddElement(s);
												
												if (h.hp_ > 0)
												{
													h.flag_ = BitUtil.Off(h.flag_, 256);
												}
											}
											
											// All sub-forms are removed and the focus and catch
											// state is cleared before the stage form is pushed, so
											// none of it carries over.
											apdat_.RemoveAllSubForms();
											
											apdat_.frmStage_ = new StageForm();
											
											apdat_.frmStage_.target_ = focus_;
											
											focus_ = null;
											focusWait_ = 0;
											touchChip_ = null;
											catchHuman_ = null;
											catchFrame_ = 0;
											catchMapChip_ = null;
											return base.Push(apdat_.frmStage_);
										}
										else if (trackingFocus_)
										{
											errLine_ = 630;
											// These pushes are not returned. The branch ends in
											// the shared `return false` below.
											if (focus_.type_ == 1)
											{
												if (focus_.friend_ != null)
												{
													SubForm dialog = new SubForm(SubForm.TYPE_CUSTOMER_INFO);
													dialog.chara_ = focus_.GetCharacter();
													dialog.human_ = focus_;
													dialog.ary1_ = new Vector();
													dialog.ary1_.AddElement(focus_);
													base.Push(dialog);
												}
											}
											else if (select_ == 2001 && focus_.home_.IsConstructing())
											{
												// Completing a member's home this way uses no item,
												// unlike the other item-1024 paths.
												focus_.home_.SubBuildSecond(int.MaxValue);
												focus_ = null;
												select_ = 0;
												
												MakeZSortZimen();
												ResetOffscreen();
											}
											else
											{
												SubForm dialog = new SubForm(SubForm.TYPE_RESIDENT_INFO);
												dialog.human_ = focus_;
												dialog.ary1_ = new Vector();
												dialog.ary1_.AddElement(focus_);
												base.Push(dialog);
											}
										}
										else
										{
											errLine_ = 640;
											
											// 帰宅中と駐屯中は動かせない
											if (focus_.state_ != 3 && focus_.state_ != 1)
											{
												// Members whose `state_` is 3 or 1 cannot be picked
												// up; any other state starts a catch.
												StartCatch(focus_);
											}
										}
										return false;
									}
									else
									{
										errLine_ = 650;
										
										Map m = apdat_.scene_.GetCenterMap();
										int[] sr = GetCurCellLocation();
										
										// 情報表示中のチップを優先する
										if (infoChip_ != null)
										{
											// An open info chip takes precedence over the cursor
											// cell.
											sr[0] = infoChip_.xi_;
											sr[1] = infoChip_.yi_;
										}
										
										if (m.CheckLot(sr[0], sr[1]))
										{
											// 親のマップチップを記録する
											MapChip mc = m.mapchips_[sr[1]][sr[0]];
											// Multi-cell chips point to their parent. The parent
											// cell, and then the building's origin cell, is used
											// so every cell of a building acts the same.
											if (mc.GetParentXi() != -1)
											{
												mc = m.mapchips_[mc.GetParentYi()][mc.GetParentXi()];
											}
											
											ChipModel cm = mc.GetModel();
											
											if (cm != null)
											{
												Building b = mc.GetStructBuilding();
												if (b == null)
												{
													b = mc.GetBuilding();
												}
												
												if (b != null)
												{
													mc = m.mapchips_[b.yi_][b.xi_];
													cm = mc.GetModel();
												}

												//ﾀｯﾁを建物に絞る
												if (cm.Check(32))
												{
													// Code 2001 on a building under construction
													// finishes it for one item 1024. `select_` is
													// cleared even when nothing happens.
													if (select_ == 2001 && mc.GetBuilding() != null)
													{
														select_ = 0;

														if (mc.GetBuilding().IsConstructing() && ItemData.GetItemData(1024).GetStock() > 0)
														{
															// 建築中なら 残作業時間を無くす
															mc.GetBuilding().SubBuildSecond(int.MaxValue);
															ItemData.GetItemData(1024).SubStock(1);
															apdat_.PlaySe(31);
															
															MakeZSortZimen();
															ResetOffscreen();
														}
													}
													else
													{
														// 住人のいない家なら情報を表示
														if (b != null && b.GetModel().type_ == 16 && b.resident_ == null)
														{
															SubForm dialog = new SubForm(SubForm.TYPE_BUILD_INFO);
															dialog.mapchip_ = mc;
															dialog.chipModel_ = mc.GetModel();
															return base.Push(dialog);
														}
														
														//拠点では何もしない
														if (!m.data_.Check(4))
														{
															//廃墟ならﾗﾝｸに応じて壊す
															if (cm.type_ == 9)
															{
																// Ruins (type 9) can be cleared only when the rank
																// is at least the chip's frame value. Otherwise
																// event 115 fires the first time, and later taps
																// show the required rank.
																if (apdat_.GetRank() >= mc.GetFrame())
																{
																	apdat_.PlaySe(30);

																	BuildBefore();
																	// `update_` is switched off around `Destruct` and
																	// back on afterwards.
																	m.update_ = false;
																	m.Destruct(mc);
																	m.update_ = true;
																	BuildAfter();
																	
																	apdat_.ExecEvent(138);
																}
																else
																{
																	if (!apdat_.CheckAlreadyEvent(115))
																	{
																		apdat_.ExecEvent(115);
																		return true;
																	}
																	return base.Push(SubForm.MakeDialog(StringUtil.Replace(LT("ランク<0>まで壊せません"), mc.GetFrame().ToString())));
																}
															}
															else
															{
																SubForm dialog = new SubForm(SubForm.TYPE_BUILD_INFO);
																dialog.mapchip_ = mc;
																dialog.chipModel_ = mc.GetModel();
																return base.Push(dialog);
																
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
						else if (apdat_.IsPushSoftLabel(31) )
						{
							// Soft label 31 switches play state to whole-map view. It clears focus
							// and catch state and widens the scale limits to `SCALE_MAX_ZENTAI`.
							errLine_ = 660;
							
							focus_ = null;
							focusWait_ = 0;
							
							touchChip_ = null;
							catchHuman_ = null;
							catchFrame_ = 0;
							catchMapChip_ = null;
							
							pinchScaleValue_ = 120;
							
							scaleMax_ = SCALE_MAX_ZENTAI;
							scaleMin_ = 50;
							
							SetScale(scaleMax_);
							
							ResetOffscreen();
							ChangeState(7);
						}
					}
					else if (apdat_.IsPushSoftLabel(31))
					{
						// In whole-map view the same label returns to play state at scale 100 with
						// the default maximum, and refreshes the view range.
						errLine_ = 670;
						
						focus_ = null;
						focusWait_ = 0;
						
						touchChip_ = null;
						catchHuman_ = null;
						catchFrame_ = 0;
						catchMapChip_ = null;
						
						pinchScaleValue_ = 120;
						
						scaleMax_ = SCALE_MAX_DEFFALT;
						scaleMin_ = 50;
						
						SetScale(100);
						
						apdat_.scene_.UpdateViewRange();
						ResetOffscreen();
						ChangeState(0);
					}
				}
			}
			else if (state_ == STATE_ENLARGE)
			{
				errLine_ = 680;
				
				// The enlargement runs off `frame_`. The map grows at frame 10, frames 11–39 only
				// wait, and at 40 or later the save form is pushed.
				if (frame_ < 10)
				{
					// 拡張前の待ち
				}
				else if (frame_ == 10)
				{
					Map m = apdat_.scene_.GetTownMap();
					
					m.Enlarge();
					
					apdat_.PlaySe(30);
					ResetOffscreen();
					MakeZSortZimen();
					MakeZSortMain();
				}
				else if (frame_ >= 40)
				{
					ChangeState(0);
					return base.Push(new SubForm(SubForm.TYPE_SAVE));
				}
			}
			else if (state_ == 1)//建設ﾓｰﾄﾞ
			{
				errLine_ = 690;
				// `buildEffectWait_` counts down each update and is zeroed when the cursor leaves
				// the cell where the last building went up.
				if (buildEffectWait_ > 0)
				{
					buildEffectWait_--;
				}
				
				// このﾌﾚｰﾑ専用のｶｰｿﾙ計算
				if (frameCount == 0)
				{
					MoveCursor();
					
					// 建築エフェクトの位置からカーソルが外れたらエフェクトを止める
					int[] sr = GetCurCellLocation();
					if (buildEffectWait_ > 0)
					{
						if (sr[0] != buildEffectX_ ||
						    sr[1] != buildEffectY_)
						{
							buildEffectWait_ = 0;
						}
					}
					
					if (canvas_.CheckKeyPulse(1048576))
					{
						errLine_ = 700;
						ChipModel cm = apdat_.chipModels_[buildNo_];
						
						// 大きい建物では指定位置の値を変更する
						if (cm.GetWidthNum() >= 4)
						{
							// Buildings 4 or more chips wide snap to odd coordinates, so 6 and 7
							// both become 7.
							sr[0] = sr[0] / 2 * 2 + 1;
							sr[1] = sr[1] / 2 * 2 + 1;
						}
						
						// `nogezba` is true when the cell lies outside `buildPermissions_`, which
						// blocks the build without a message.
						bool nogezba = (sr[1] < 0 || buildPermissions_.Length <= sr[1] || sr[0] < 0 || buildPermissions_[0].Length <= sr[0]);
						
						Map m = apdat_.scene_.GetCenterMap();
						
						if (!nogezba && apdat_.scene_.IsBuildOK(m))
						{
							// 建設可能な場所の場合
							if (buildPermissions_[sr[1]][sr[0]])
							{
								int price = apdat_.chipModels_[buildNo_].GetPrice();
								
								//料金チェック
								if (price > apdat_.GetMoney())
								{
									return base.Push(SubForm.MakeDialog(LT("資金が足りません")));
								}
								// Models with flag 64 need an owned copy in `haveChipModels_`.
								if (cm.Check(64) && apdat_.haveChipModels_[buildNo_] <= 0)
								{
									string ss = LT("<0>を持っていません。");
									return base.Push(SubForm.MakeDialog(StringUtil.Replace(ss, cm.name_)));
								}
								
								// 歩道の上にしか建てられない建物
								if (cm.Check(2097152))
								{
									bool batsu = false;
									
									// Flag 2097152 models need a sidewalk. The ground's top model,
									// taken from its parent cell if it has one, must have flag
									// 256, and if it is a 4x4 road the cell's road position must
									// be non-zero.
									ModelObject mo = m.mapchips_[sr[1]][sr[0]].GetUnderStackTop();
									if (mo.parentXi_ != -1)
									{
										mo = m.mapchips_[mo.parentYi_][mo.parentXi_].GetUnderStackTop();
									}
									
									if (mo.model_.Check(256))
									{
										if (mo.model_.IsRoad4x4())
										{
											if (m.mapchips_[sr[1]][sr[0]].GetRoadPos4x4() != 0)
											{
												batsu = true;
											}
										}
										else
										{
											batsu = true;
										}
									}

									if (!batsu)
									{
										return Push(LT("歩道がないので建築できません"));
									}
								}
								
								// 料金支払い
								apdat_.SubMoney(price);
								BuildBefore();
								
								// 所持数を減らす
								if (cm.Check(64))
								{
									// Owned counts are clamped at 0. The rotated variant named by
									// `rotateRefId_` is decremented too.
									apdat_.haveChipModels_[buildNo_] = AppData.ClampMin(apdat_.haveChipModels_[buildNo_] - 1, 0);
									if (cm.rotateRefId_ != -1)
									{
										apdat_.haveChipModels_[cm.rotateRefId_] = AppData.ClampMin(apdat_.haveChipModels_[cm.rotateRefId_] - 1, 0);
									}
								}
								
								// 道の向きに合わせて向きを変える
								int buildRo = buildRotate_;
								// Flag 1048576 models align to the road under them: chip frame 9
								// gives rotation 1 and frame 4 gives rotation 0. Type 4 mines
								// always use rotation 0.
								if (cm.Check(1048576))
								{
									MapChip top = m.mapchips_[sr[1]][sr[0]];
									int pattern = top.GetFrame();
									if (pattern == 9)
									{
										buildRo = 1;
									}
									else if (pattern == 4)
									{
										buildRo = 0;
									}
								}
								
								if (cm.type_ == 4)
								{
									buildRo = 0;
								}
								
								m.Build(buildNo_, sr[0], sr[1], false, buildRo);
								
								MapChip build = m.mapchips_[sr[1]][sr[0]];
								Building b = build.GetBuilding();
								
								//---SE---
								apdat_.PlaySe(29);
								
								//---建築物持ちのチェック---
								if (apdat_.chipModels_[buildNo_].Check(64) && apdat_.haveChipModels_[buildNo_] <= 0)
								{
									// Build mode ends when the last owned copy is used; otherwise
									// it re-enters for the same model.
									ChangeState(0);
								}
								else
								{
									BuildMode(buildNo_);
								}


								buildEffectX_ = sr[0];
								buildEffectY_ = sr[1];
								buildEffectWait_ = 40;
								
								BuildAfter();
								
								//---建築後モード---
								if (cm.type_ == 16)
								{
									if (b != null)
									{
										ChangeState(0);
										
										if (b.GetModel().type_ == 16 && b.resident_ == null)
										{
											int num = 0;
											for (int i = 0; i < apdat_.humans_.Size(); i++)
											{
												Human h = apdat_.humans_.ElementAt(i);
												if (h.type_ != 0) continue;
												num++;
											}
											
											// When only one type 0 member exists, the first house
											// also fires event 105. An invisible member is moved
											// in and picked up at once, and the method returns
											// before the build info dialog.
											if (num == 1)
											{
												if (!apdat_.CheckAlreadyEvent(105))
												{
													apdat_.ExecEvent(105);

													// 見えていない隊員をすぐ移住させる
													for (int i = 0; i < apdat_.humans_.Size(); i++)
													{
														Human h = apdat_.humans_.ElementAt(i);
														if (h.type_ != 0) continue;
														if (h.Visible() == false)
														{
															h.home_ = b;
															b.SetResident(h);
															h.Appear(h.home_.xi_, h.home_.yi_);
															StartCatch(h);
															break;
														}
													}
													
													return true;
												}
												
												SubForm dialog = new SubForm(SubForm.TYPE_BUILD_INFO);
												dialog.mapchip_ = build;
												dialog.chipModel_ = build.GetModel();
												return base.Push(dialog);
											}
											else
											{
												SubForm dialog = new SubForm(SubForm.TYPE_BUILD_INFO);
												dialog.mapchip_ = build;
												dialog.chipModel_ = build.GetModel();
												return base.Push(dialog);
											}
										}
									}
								}
								else if (cm.type_ == 4)
								{
									// The first mine fires event 106 and leaves build mode.
									if (!apdat_.CheckAlreadyEvent(106))
									{
										apdat_.ExecEvent(106);
										ChangeState(0);
										return true;
									}
								}
							}
							else
							{
								return base.Push(SubForm.MakeDialog(LT("そこには建てられません")));
							}
						}
					}
					else if (apdat_.IsPushSoftLabel(3))
					{
						ChangeState(0);
					}
				}
			}
			else if (state_ == 8)//追加建設ﾓｰﾄﾞ
			{
				errLine_ = 710;
				if (buildEffectWait_ > 0)
				{
					buildEffectWait_--;
				}
				
				// このﾌﾚｰﾑ専用のｶｰｿﾙ計算
				if (frameCount == 0)
				{
					MoveCursor();
					
					int[] sr = GetCurCellLocation();
					if (buildEffectWait_ > 0)
					{
						if (sr[0] != buildEffectX_ ||
						    sr[1] != buildEffectY_)
						{
							buildEffectWait_ = 0;
						}
					}
					
					if (canvas_.CheckKeyPulse(1048576))
					{
						ChipModel cm = apdat_.chipModels_[buildNo_];
						
						Map m = apdat_.scene_.GetCenterMap();
						
						if (apdat_.scene_.IsBuildOK(m))
						{
							// Attach-build works from the raw touch point in save slots 4 and 5.
							// It needs a finished parent building and a free child slot, given by
							// `pos[0]`.
							Building b = GetAttachParentBuilding(m, apdat_.save_.ints[4], apdat_.save_.ints[5], buildNo_);
							if (b != null)
							{
								if (!b.IsConstructing())
								{
									// 拡張できる地点に設置したら
									if (IsAttachmentBuildOK(m, apdat_.save_.ints[4], apdat_.save_.ints[5], buildNo_))
									{
										int[] pos = b.GetChildrenPosInfo(apdat_.save_.ints[4], apdat_.save_.ints[5], buildNo_);
										
										if (pos != null)
										{
											//料金チェック
											int price = apdat_.chipModels_[buildNo_].GetPrice();
											if (price > apdat_.GetMoney())
											{
												return base.Push(SubForm.MakeDialog(LT("資金が足りません")));
											}
											if (cm.Check(64) && apdat_.haveChipModels_[buildNo_] <= 0)
											{
												string ss = LT("<0>を持っていません。");
												return base.Push(SubForm.MakeDialog(StringUtil.Replace(ss, cm.name_)));
											}
											
											// 料金支払い
											apdat_.SubMoney(price);
											BuildBefore();
											
											// 追加建築物を設置する。
											b.AddChildBuilding(cm, pos[0]);
											apdat_.PlaySe(29);
											
											BuildAfter();
											
											if (cm.Check(64))
											{
												apdat_.haveChipModels_[buildNo_] = AppData.ClampMin(apdat_.haveChipModels_[buildNo_] - 1, 0);
												if (cm.rotateRefId_ != -1)
												{
													apdat_.haveChipModels_[cm.rotateRefId_] = AppData.ClampMin(apdat_.haveChipModels_[cm.rotateRefId_] - 1, 0);
												}
											}
										}
										else
										{
											return base.Push(SubForm.MakeDialog(LT("そこには建てられません")));
										}
									}
									else
									{
										return base.Push(SubForm.MakeDialog(LT("そこには建てられません")));
									}
								}
								else
								{
									return base.Push(SubForm.MakeDialog(LT("そこには建てられません")));
								}
							}
							else
							{
								return base.Push(SubForm.MakeDialog(LT("そこには建てられません")));
							}
						}
					}
					else if (apdat_.IsPushSoftLabel(3))
					{
						ChangeState(0);
					}
				}
			}
			else if (state_ == 2)//破壊ﾓｰﾄﾞ
			{
				errLine_ = 720;
				
				// このﾌﾚｰﾑ専用のｶｰｿﾙ計算
				if (frameCount == 0)
				{
					MoveCursor();
					
					if (canvas_.CheckKeyPulse(1048576))
					{
						int[] sr = GetCurCellLocation();
						
						bool nogezba = (sr[1] < 0 || buildPermissions_.Length <= sr[1] || sr[0] < 0 || buildPermissions_[0].Length <= sr[0]);
						
						Map m = apdat_.scene_.GetCenterMap();
						
						// 追加建築物を壊したか
						bool nandeka = false;
						
						// 追加建築物の破壊
						Building b = GetAttachParentBuilding(m, apdat_.save_.ints[4], apdat_.save_.ints[5], -1);
						// Destroy mode first tries child buildings at the touch point. Removing
						// one costs `removal_`, returns owned copies, and sets `nandeka` so the
						// ground and building logic below is skipped.
						if (b != null && IsAttachmentDestructOK(m, apdat_.save_.ints[4], apdat_.save_.ints[5]))
						{
							int[] pos = b.GetChildrenPosInfo(apdat_.save_.ints[4], apdat_.save_.ints[5], -1);
							if (pos != null)
							{
								Building r = b.children_[pos[0]];
								ChipModel cm = r.GetModel();
								
								if (apdat_.GetMoney() < cm.removal_)
								{
									return base.Push(SubForm.MakeDialog(LT("お金が足りません")));
								}

								apdat_.SubMoney(cm.removal_);

								// 所持数を戻す
								if (cm.Check(64))
								{
									apdat_.haveChipModels_[cm.id_]++;
									if (cm.rotateRefId_ != -1)
									{
										apdat_.haveChipModels_[cm.rotateRefId_]++;
									}
								}
								
								b.DestructChildBuilding(pos[0]);
								nandeka = true;
								apdat_.PlaySe(30);
								
								DestructMode();
							}
						}
						
						if (!nogezba && apdat_.scene_.IsBuildOK(m))
						{
							if (!nandeka)
							{
								// ライン破壊(道)
								if (buildRoadStartX_ != -1)
								{
									// With a line start recorded, the whole road line is priced
									// first. Each cell whose ground top is `destructRoadModel_`
									// adds its `removal_`. Every building origin in the
									// width-by-width block up and left of that cell adds its own
									// `removal_`.
									Vector vRoad = (Vector)GetBuildRoadList(destructRoadModel_);
									int price = 0;
									for (int i = 0; i < vRoad.Size(); i++)
									{
										int[] r = (int[])vRoad.ElementAt(i);
										
										MapChip mc = m.mapchips_[r[1]][r[0]];
										
										ChipModel depmod = mc.GetUnderStackTopModel();
										
										if (depmod != null && depmod.id_ == destructRoadModel_)
										{
											price += depmod.removal_;
										}
										else
										{
											continue;
										}
										for (int j = 0; j < depmod.GetWidthNum(); j++)
										{
											for (int k = 0; k < depmod.GetWidthNum(); k++)
											{
												int yi = r[1] - j;
												int xi = r[0] - k;
												
												if (!m.CheckDataRange(xi, yi)) continue;

												MapChip ch = m.mapchips_[yi][xi];
												
												// 上に建つ建物の撤去費用
												if (ch.GetBuilding() != null && ch.GetParentXi() == -1)
												{
													price += ch.GetBuilding().GetModel().removal_;
												}
											}
										}
									}
									
									// 全体が破壊できる料金を持っていたら
									if (apdat_.GetMoney() < price)
									{
										// The full price must be affordable before anything is
										// destroyed.
										return base.Push(SubForm.MakeDialog(LT("お金が足りません")));
									}
									
									apdat_.SubMoney(price);
									
									BuildBefore();
									
									m.update_ = false;
									
									// After charging, the list is built again with the same model
									// and each matching cell's ground is destroyed. Buildings on
									// the block are destroyed as well, with their owned copies
									// returned.
									vRoad = (Vector)GetBuildRoadList(destructRoadModel_);
									for (int i = 0; i < vRoad.Size(); i++)
									{
										int[] r = (int[])vRoad.ElementAt(i);
										
										MapChip mc = m.mapchips_[r[1]][r[0]];
										
										ChipModel depmod = mc.GetUnderStackTopModel();
										
										if (depmod != null && depmod.id_ == destructRoadModel_)
										{
											m.DestructGround(mc);
										}
										else
										{
											continue;
										}
										for (int j = 0; j < depmod.GetWidthNum(); j++)
										{
											for (int k = 0; k < depmod.GetWidthNum(); k++)
											{
												int yi = r[1] - j;
												int xi = r[0] - k;
												
												if (!m.CheckDataRange(xi, yi)) continue;

												MapChip ch = m.mapchips_[yi][xi];
												// 上に建つ建物も壊す
												if (ch.GetBuilding() != null && ch.GetParentXi() == -1)
												{
													if (ch.GetBuilding().GetModel() != null && ch.GetBuilding().GetModel().Check(64))
													{
														apdat_.haveChipModels_[ch.GetBuilding().GetModel().id_]++;
														if (ch.GetBuilding().GetModel().rotateRefId_ != -1)
														{
															apdat_.haveChipModels_[ch.GetBuilding().GetModel().rotateRefId_]++;
														}
													}
													m.Destruct(ch);
												}
											}
										}
										
										// 道のみ 隣接した建物の接続を更新する
										if (depmod.IsRoad4x4())
										{
											// 周囲の建物
											for (int j = 0; j < AppData.DIRECT1.Length; j++)
											{
												// For 4x4 roads, houses 4 cells away in each
												// `DIRECT1` direction have their road connections
												// recalculated with `false`.
												int xx = mc.xi_ + AppData.DIRECT1[j][0] * 4;
												int yy = mc.yi_ + AppData.DIRECT1[j][1] * 4;
												
												// マップ外に出た場合はスキップ
												if (mc.map_.CheckLot(xx, yy))
												{
													Building build = mc.map_.mapchips_[yy][xx].GetBuilding();
													if (build != null && build.GetModel().type_ == 16)
													{
														build.UpdateCombinations(false);
													}
												}
											}
										}
									}
									
									m.update_ = true;
									
									ResetOffscreen();
									
									DestructMode();
									
									BuildAfter();
									
									MakeZSortZimen();
								}
								else
								{
									// A single tap in destroy mode needs a permitted cell. The
									// chip's own model is used, or the ground's top model when the
									// chip has none.
									if (buildPermissions_[sr[1]][sr[0]])
									{
										MapChip chip = m.mapchips_[sr[1]][sr[0]];
										
										ChipModel cm = chip.GetModel();
										if (cm == null)
										{
											cm = chip.GetUnderStackTopModel();
										}

										if (cm != null)
										{
											if (cm.Check(256))
											{
												if (chip.GetUnderStackTop().parentXi_ != -1)
												{
													sr[0] = chip.GetUnderStackTop().parentXi_;
													sr[1] = chip.GetUnderStackTop().parentYi_;
													chip = m.mapchips_[sr[1]][sr[0]];
												}
												
												//道はﾌﾞﾛｯｸ単位で削除する
												if (cm.IsRoad4x4() && chip.GetUnderStackTop().frame_ < 16)
												{
													destructRoadModel_ = cm.id_;
													buildRoadStartX_ = sr[0];
													buildRoadStartY_ = sr[1];
												}
												else if (!cm.IsRoad4x4())
												{
													destructRoadModel_ = cm.id_;
													buildRoadStartX_ = sr[0];
													buildRoadStartY_ = sr[1];
												}
												else
												{
													// 料金を計算する
													int mony = cm.removal_;
													
													// お金が足りなければ壊せない
													if (apdat_.GetMoney() < mony)
													{
														return base.Push(SubForm.MakeDialog(LT("お金が足りません")));
													}

													// 装飾された道を 元の道に戻す
													chip.GetUnderStackTop().frame_ -= 16;

													// SE
													apdat_.PlaySe(30);
													
													// けむりを登録
													for (int j = 0; j < cm.GetHeightNum(); j++)
													{
														for (int k = 0; k < cm.GetWidthNum(); k++)
														{
															if (!m.CheckLot(sr[0] - k, sr[1] - j))continue;
															MapChip c = m.mapchips_[sr[1] - k][sr[0] - j];
															apdat_.destructSmokes_.AddElement(new int[] { c.drawX_, c.drawY_, 0 });
															
														}
													}
													
													apdat_.SubMoney(mony);
													
													ResetOffscreen();
													
													MakeZSortZimen();
												}
											}
											else
											{
												if (buildPermissions_[sr[1]][sr[0]])
												{
													int no = cm.id_;
													// Buildings cost `GetDestructCost` and cannot be
													// destroyed while a resident lives there. Owned
													// copies are returned before the chip is destroyed,
													// and the money is taken afterwards.
													int mony = chip.GetDestructCost();
													
													// お金が足りなければ壊せない
													if (apdat_.GetMoney() < mony)
													{
														return base.Push(SubForm.MakeDialog(LT("お金が足りません")));
													}
													
													Building building = chip.GetBuilding();
													
													if (building.resident_ != null)
													{
														// 住民がいたら壊せない
														return base.Push(SubForm.MakeDialog(LT("隊員が住んでいるので\n破壊できません")));
													}
													
													BuildBefore();
													
													// 所持数を戻す
													if (cm.Check(64))
													{
														apdat_.haveChipModels_[no]++;
														if (cm.rotateRefId_ != -1)
														{
															apdat_.haveChipModels_[cm.rotateRefId_]++;
														}
													}
													
													if (building != null && building.resident_ != null)
													{
														building.resident_.home_ = null;
														building.resident_.ReturnExit();
													}
													
													m.Destruct(chip);
													
													apdat_.PlaySe(30);
													
													DestructMode();
													
													apdat_.SubMoney(mony);
													
													BuildAfter();
													
													MakeZSortZimen();
												}
											}
										}
									}
								}
							}
						}
					}
					else if (apdat_.IsPushSoftLabel(3))
					{
						ChangeState(0);
					}
				}
				
			}
			else if (state_ == 5)//チェンジモード
			{
				errLine_ = 730;
				
				// このﾌﾚｰﾑ専用のｶｰｿﾙ計算
				if (frameCount == 0)
				{
					MoveCursor();
					
					if (canvas_.CheckKeyPulse(1048576))
					{
						int[] sr = GetCurCellLocation();
						
						bool nogezba = (sr[1] < 0 || buildPermissions_.Length <= sr[1] || sr[0] < 0 || buildPermissions_[0].Length <= sr[0]);
						
						if (buildNo_ != -1)
						{
							ChipModel cm = apdat_.chipModels_[buildNo_];
							
							if (cm.GetWidthNum() >= 4)
							{
								sr[0] = sr[0] / 2 * 2 + 1;
								sr[1] = sr[1] / 2 * 2 + 1;
							}
							
							nogezba = (sr[1] < 0 || buildPermissions_.Length <= sr[1] || sr[0] < 0 || buildPermissions_[0].Length <= sr[0]);
						}
						
						Map m = apdat_.scene_.GetCenterMap();
						
						if (!nogezba && apdat_.scene_.IsBuildOK(m))
						{
							// 建設可能な場所の場合
							if (buildPermissions_[sr[1]][sr[0]])
							{
								int tx = sr[0];
								int ty = sr[1];
								
								// Move mode takes two taps. The first picks the building to move,
								// refusing ruins (type 9), and the second picks an empty
								// destination.
								if (changeChip_ == null)
								{
									// 移動する建物を選ぶ
									MapChip fr = m.mapchips_[sr[1]][sr[0]];
									Building b = fr.GetBuilding();
									if (b.GetModel().type_ == 9)
									{
										return base.Push(SubForm.MakeDialog(LT("移動できません")));
									}
									
									changeChip_ = m.mapchips_[ty][tx];
									// With no model on the chip itself, the id and rotation come
									// from its struct building. Otherwise the building's origin
									// chip and its frame are used.
									buildNo_ = changeChip_.GetModelId();
									
									if (buildNo_ == -1)
									{
										if (changeChip_.GetStructBuilding() != null)
										{
											buildNo_ = changeChip_.GetStructBuilding().GetModelId();
											buildRotate_ = changeChip_.GetFrame();
										}
										
										buildRotate_ = changeChip_.GetFrame();
									}
									else
									{
										// 親建物のチップにする
										b = changeChip_.GetBuilding();
										if (b != null)
										{
											changeChip_ = m.mapchips_[b.yi_][b.xi_];
											buildRotate_ = changeChip_.GetFrame();
										}
									}
									
									// 移動先の案内開始
									apdat_.buildPopupFrame_ = 40;
									apdat_.buildPopupText_ = LT("どこに移動しますか");
									
									// `SetupBuildPermission` refreshes `buildPermissions_` for the
									// chosen model so the destination tap is checked against it.
									SetupBuildPermission(buildNo_);
								}
								else
								{
									Building basebuilding = changeChip_.GetBuilding();
									ChipModel cmb = basebuilding.GetModel();

									if (cmb.GetWidthNum() >= 4)
									{
										tx = tx / 2 * 2 + 1;
										ty = ty / 2 * 2 + 1;
									}
									
									// 移動先に建物があるか
									MapChip newchip = m.mapchips_[ty][tx];
									ChipModel cm2 = newchip.GetModel();
									
									MapChip basechip = changeChip_;
									
									// The move only happens when the destination chip has no
									// model. The cost is the building's `removal_`.
									if (cm2 == null)
									{
										//料金チェック
										int price = cmb.removal_;
										if (apdat_.GetMoney() < price)
										{
											return Push(LT("お金が足りません"));
										}
										
										apdat_.SubMoney(price);
										
										Human h = basebuilding.resident_;
										BuildBefore();
										
										// 移動元のﾄﾞﾛｯﾌﾟを記録
										Vector<DropObject> drops = new Vector<DropObject>();
										for (int i = m.drops_.Size() - 1; i >= 0; i--)
										{
											DropObject drop = m.drops_.ElementAt(i);
											if (drop.building_ == basebuilding)
											{
												drops.AddElement(drop);
											}
										}
										
										// 移動元をﾘｾｯﾄ
										m.Destruct(changeChip_);
										
										int rotate = buildRotate_;
										
										// `Building.log_` is off only around this `Build` call.
										Building.log_ = false;
										m.Build(buildNo_, sr[0], sr[1], true, rotate);
										Building.log_ = true;
										
										Building newb = newchip.GetBuilding();
										
										// 住人を移す
										if (cmb.type_ == 16 && h != null)
										{
											// Residents move only for type 16 buildings. Children
											// keep their slot index.
											newb.SetResident(h);
											h.home_ = newb;
										}
										
										// 追加建築物を移す
										if (basebuilding != null)
										{
											for (int i = 0; i < basebuilding.children_.Length; i++)
											{
												if (basebuilding.children_[i] == null) continue;
												
												newb.AddChildBuilding(basebuilding.children_[i].GetModel(), i);
											}
										}
										
										// ﾄﾞﾛｯﾌﾟを移す
										for (int i = 0; i < drops.Size(); i++)
										{
											DropObject drop = drops.ElementAt(i);
											drop.building_ = newb;
											
											// Drops keep their offset from the building's chip. An
											// old chip at x 100 with a drop at 112 and a new chip
											// at 300 gives 312.
											drop.x_ = newb.GetMapChip().drawX_ + (drop.x_ - basebuilding.GetMapChip().drawX_);
											drop.y_ = newb.GetMapChip().drawY_ + (drop.y_ - basebuilding.GetMapChip().drawY_);
										}
										
										newb.buildWait_ = basebuilding.buildWait_;
										
										buildEffectX_ = sr[0];
										buildEffectY_ = sr[1];
										buildEffectWait_ = 40;
										
										BuildAfter();
										
										apdat_.PlaySe(29);
										MakeZSortZimen();
									}
									
									//続けるかどうか決定
									ChangeChipMode();
								}
							}
							else
							{
								apdat_.buildPopupFrame_ = -1;
							}
						}
					}
					else if (apdat_.IsPushSoftLabel(3))
					{
						ChangeState(0);
					}
				}
			}
			else if (state_ == 9)//ﾃﾞｺﾚｰｼｮﾝ作成
			{
				errLine_ = 740;
				
				// Decoration mode moves the cursor and checks taps on every pass, without the
				// `frameCount` gate used by the other modes.
				MoveCursor();
				
				if (canvas_.CheckKeyPulse(1048576))
				{
					int[] sr = GetCurCellLocation();
					
					bool nogezba = (sr[1] < 0 || buildPermissions_.Length <= sr[1] || sr[0] < 0 || buildPermissions_[0].Length <= sr[0]);
					
					Map m = apdat_.scene_.GetCenterMap();
					
					if (!nogezba && apdat_.scene_.IsBuildOK(m))
					{
						MapChip mc = m.mapchips_[sr[1]][sr[0]];
						
						if (mc.IsRoad4x4())
						{
							//料金チェック
							int price = apdat_.chipModels_[buildNo_].GetPrice();
							if (price > apdat_.GetMoney())
							{
								return base.Push(SubForm.MakeDialog(LT("資金が足りません")));
							}
							
							ChipModel cm = apdat_.chipModels_[buildNo_];
							cm.new_ = false;
							
							int tx = sr[0];
							int ty = sr[1];
							
							// The cell snaps to the bottom-right of its model-sized block: with
							// width 4, 6 becomes 7.
							sr[0] = tx / cm.sizeWidth_ * cm.sizeWidth_ + (cm.sizeWidth_ - 1);
							sr[1] = ty / cm.sizeHeight_ * cm.sizeHeight_ + (cm.sizeHeight_ - 1);

							ModelObject mo2 = m.mapchips_[sr[1]][sr[0]].GetUnderStackTop();

							// The frame is kept modulo 16 and 16 is added, so redecorating an
							// already decorated road keeps it in the 16–31 range.
							mo2.frame_ = mo2.frame_ % 16 + 16 * 1;
							
							ResetOffscreen();
							
							MakeZSortZimen();
							
							apdat_.PlaySe(29);
							apdat_.SubMoney(price);
							
							// 所持数を減らす
							if (cm.Check(64))
							{
								apdat_.haveChipModels_[buildNo_] = AppData.ClampMin(apdat_.haveChipModels_[buildNo_] - 1, 0);
								if (cm.rotateRefId_ != -1)
								{
									apdat_.haveChipModels_[cm.rotateRefId_] = AppData.ClampMin(apdat_.haveChipModels_[cm.rotateRefId_] - 1, 0);
								}
							}
							//---建築物持ちのチェック---
							if (cm.Check(64) && apdat_.haveChipModels_[buildNo_] <= 0)
							{
								ChangeState(0);
							}
						}
						else
						{
							return base.Push(SubForm.MakeDialog(LT("そこには建てられません")));
						}
					}
				}
				
				if (apdat_.IsPushSoftLabel(3))
				{
					ChangeState(0);
				}
				
			}
			else if (state_ == 6)//道配置状態
			{
				errLine_ = 750;
				
				ChipModel cm = apdat_.chipModels_[buildNo_];
				int[] sr = GetCurCellLocation();
				
				// 右下のチップ×サイズ分のマップで包含すること
				sr[0] = sr[0] + (cm.GetWidthNum() - 1) - (sr[0] % cm.GetWidthNum());
				sr[1] = sr[1] + (cm.GetHeightNum() - 1) - (sr[1] % cm.GetHeightNum());
				
				MoveCursor();
				
				if (canvas_.CheckKeyPulse(1048576))
				{
					Map m = apdat_.scene_.GetCenterMap();
					
					if (m.CheckLot(sr[0], sr[1]))
					{
						MapChip lastMapChip = m.mapchips_[sr[1]][sr[0]];
						
						//開始位置の記録が優先
						if (buildRoadStartX_ == -1)
						{
							if (lastMapChip != null)
							{
								ChipModel pattern = apdat_.chipModels_[buildNo_];
								int rx = lastMapChip.xi_;
								int ry = lastMapChip.yi_;
								
								// The first tap records a start point. It is accepted on a
								// buildable cell, or on one whose ground already has this road
								// model. Soft label 29 then becomes available to cancel.
								if (!apdat_.IsBuildPossible(m, buildNo_, lastMapChip.xi_, lastMapChip.yi_, -1))
								{
									if (lastMapChip.GetUnderStackTopModel() != pattern)
									{
										return base.Push(SubForm.MakeDialog(LT("そこには建てられません")));
									}
								}
								
								buildRoadStartX_ = rx / pattern.sizeWidth_ * pattern.sizeWidth_ + (pattern.sizeWidth_ - 1);
								buildRoadStartY_ = ry / pattern.sizeHeight_ * pattern.sizeHeight_ + (pattern.sizeHeight_ - 1);
								SetSoftLabel(AppData.softLabels_[0], AppData.softLabels_[29], null, null);
							}
						}
						else
						{
							// The second tap charges the line price and lays ground only on cells
							// where building is possible. The mode is then re-entered so another
							// line can be placed.
							int price = GetBuildRoadPrice(buildNo_);
							
							// お金が足りなければ建てられない
							if (price > apdat_.GetMoney())
							{
								return base.Push(SubForm.MakeDialog(LT("資金が足りません")));
							}
							
							apdat_.PlaySe(29);
							
							apdat_.SubMoney(price);
							BuildBefore();
							
							Vector vLine = (Vector)GetBuildRoadList(buildNo_);
							for (int i = 0; i < vLine.Size(); i++)
							{
								int[] r = (int[])vLine.ElementAt(i);
								
								// 建てられない場所には道を敷かない
								if (!apdat_.IsBuildPossible(m, buildNo_, r[0], r[1], -1)) continue;
								
								MapChip mc = m.BuildGround(buildNo_, r[0], r[1], false);
								
								ChipModel ch = mc.GetUnderStackTopModel();
								
								// 道に隣接していた建物の接続を更新する
								if (ch.IsRoad4x4())
								{
									for (int j = 0; j < AppData.DIRECT1.Length; j++)
									{
										int xx = mc.xi_ + AppData.DIRECT1[j][0] * 4;
										int yy = mc.yi_ + AppData.DIRECT1[j][1] * 4;

										if (mc.map_.CheckLot(xx, yy))
										{
											Building b = mc.map_.mapchips_[yy][xx].GetBuilding();
											if (b != null && b.GetModel().type_ == 16)
											{
												// Houses next to new 4x4 road cells have their
												// connections recalculated with `true`.
												b.UpdateCombinations(true);
											}
										}
									}
								}
							}
							
							MakeZSortZimen();
							ResetOffscreen();
							
							BuildMode(buildNo_);
							
							BuildAfter();
						}
					}
				}
				else if (apdat_.IsPushSoftLabel(3))
				{
					ResetOffscreen();
					ChangeState(0);
				}
				else if (apdat_.IsPushSoftLabel(29))
				{
					// Soft label 29 drops the recorded start so the next tap begins a new line.
					buildRoadStartX_ = -1;
					buildRoadStartY_ = -1;
					
					SetSoftLabel(AppData.softLabels_[0], AppData.softLabels_[3], null, null);
				}
			}
			else if (state_ == STATE_ITEM_USE)//ｱｲﾃﾑ使用
			{
				errLine_ = 760;
				
				// 対象は地面に限る
				if (frameCount == 0)
				{
					MoveCursor();
					
					if (canvas_.CheckKeyPulse(1048576))
					{
						int[] sr = GetCurCellLocation();
						Map m = apdat_.scene_.GetCenterMap();
						
						if (m.CheckLot(sr[0], sr[1]))
						{
							MapChip mc = m.mapchips_[sr[1]][sr[0]];
							ModelObject mo = mc.GetUnderStackTop();
							
							// An item cannot be placed on a cell that already holds an item drop.
							// The cell of each drop is worked out from its pixel position.
							for (int i = 0; i < m.drops_.Size(); i++)
							{
								DropObject d = m.drops_.ElementAt(i);
								if (d.itemId_ == -1) continue;
								
								int[] locate = m.GetCellLocation(d.x_, d.y_);
								
								// 同じ位置に置かれていたらだめ
								if (locate[0] == sr[0] && locate[1] == sr[1])
								{
									return base.Push(SubForm.MakeDialog(LT("アイテムが既にあるため\n置くことができません。")));
								}
							}
							
							// 建物がない地面の場合
							if (mc.GetModel() == null && mo.model_.Check(2))
							{
								// アイテムを置く
								DropObject d = new DropObject(m, itemNo_, sr[0], sr[1]);
								
								m.drops_.AddElement(d);
								
								apdat_.itemData_[itemNo_].SubStock(1);
								
								apdat_.PlaySe(29);
								
								// 在庫が尽きたら終了
								if (apdat_.itemData_[itemNo_].GetStock() <= 0)
								{
									ChangeState(0);
									return true;
								}
							}
							else
							{
								return base.Push(SubForm.MakeDialog(LT("地面の上に置いて下さい。")));
							}
						}
					}
					else if (apdat_.IsPushSoftLabel(3))
					{
						ResetOffscreen();
						ChangeState(0);
					}
				}
			}
			
			errLine_ = 780;
			
			// These two soft labels are checked after every state handler.
			if (frameCount == 0)
			{
				// ﾊﾞﾄﾙ画面
				if (apdat_.IsPushSoftLabel(8))
				{
					return base.Push(menu_);
				}
				//新規開拓
				else if (apdat_.IsPushSoftLabel(7))
				{
					return base.Push(new SubForm(SubForm.TYPE_SAVE));
				}
			}
			
			// ﾒﾆｭｰ選択
			errLine_ = 790;
			if (frameCount == 0)
			{
				int menu = menuCommand_;
				// The command is read once and reset to -1, so each menu command is handled on a
				// single pass. Any command also closes the building info.
				menuCommand_ = -1;//一瞬で命令値を消す
				
				if (menu != -1)
				{
					infoChip_ = null;
				}
				
				if (menu == 8)
				{
					// ﾊﾞﾄﾙ画面
					return base.Push(menu_);
				}
				else if (menu == 32)
				{
					return base.Push(new SubForm(SubForm.TYPE_BUILD));
				}
				else if (menu == 35)
				{
					return base.Push(new SubForm(SubForm.TYPE_SHOP_MENU));
				}
				else if (menu == 37)
				{
					return base.Push(new SubForm(SubForm.TYPE_RESIDENT_LIST));
				}
				else if (menu == 34)
				{
					return base.Push(new SubForm(SubForm.TYPE_MAIN_MENU));
				}
				else if (menu == 7)
				{
					// 新規開拓
					return base.Push(new SubForm(SubForm.TYPE_SAVE));
				}
				else if (menu == 36)
				{
					// フィールドで全体ﾏｯﾌﾟなら移動先を示す
					if (apdat_.currentStage_ != null)
					{
						// During a stage the detail of the current stage group opens; otherwise
						// the group list opens.
						SubForm sub2 = new SubForm(SubForm.TYPE_STAGE_DETAIL);
						sub2.page_ = 0;
						sub2.value1_ = apdat_.currentStage_.group_;
						return base.Push(sub2);
					}

					// トップで全体ﾏｯﾌﾟなら ﾌｨｰﾙﾄﾞ一覧
					return base.Push(new SubForm(SubForm.TYPE_STAGE_GROUP_LIST));
				}
				else if (menu == 25)
				{
					//キャラクター図鑑
					return base.Push(new SubForm(SubForm.TYPE_ITEM_LIST));
				}
				else if (menu == 41)
				{
					// Menu 41 only toggles `visibleRange_`; it pushes nothing.
					apdat_.visibleRange_ = !apdat_.visibleRange_;
				}
				else if (menu == 40)
				{
					// ﾊﾞﾄﾙ中は招待できない
					if (apdat_.currentStage_ != null)
					{
						return base.Push(SubForm.MakeDialog(LT("ﾊﾞﾄﾙ中は招待できません。")));
					}
						
					// 完成商品があれば招待を始める
					else if (apdat_.scene_.GetTownMap().GetFinishSyouhinNum() > 0)
					{
						apdat_.PlaySe(34);
						
						// 招待できるﾌﾚﾝﾄﾞがいなければﾌﾚﾝﾄﾞ画面へ
						Friend f = system.friend.MyFriend.GetInstance().GetSyoutaiFriend( apdat_.humans_ );
						
						if (f == null)
						{
							friendForm_ = new system.form.FriendForm( 17 );
							return base.Push(friendForm_);
						}

						// The invitation count equals the number of finished products. With the
						// countdown at 0, the partnership block above spawns the first guest on
						// its next tick.
						apdat_.save_.ints[26] = apdat_.scene_.GetTownMap().GetFinishSyouhinNum();
						apdat_.save_.ints[27] = 0;
					}

				}
				else if (menu == 42)
				{
					return base.Push(new SubForm(SubForm.TYPE_KICHI));
				}
				else if (menu == 3)
				{
					ChangeState(0);
				}
				else if (menu == 13)
				{
					// 回転
					int no = buildNo_;
					// Rotation swaps to the model named by `rotateRefId_` when there is one. Build
					// mode re-enters with the new model; other modes take its frame as the
					// rotation and refresh permissions. Models without a reference use
					// `UpdateBuildRotate`.
					if (apdat_.chipModels_[no].rotateRefId_ != -1)
					{
						buildNo_ = apdat_.chipModels_[no].rotateRefId_;
						if (state_ == 1)
						{
							BuildMode(buildNo_);
						}
						else
						{
							buildRotate_ = apdat_.chipModels_[buildNo_].frame_;
							SetupBuildPermission(buildNo_);
						}
					}
					else
					{
						UpdateBuildRotate(no);

						if (state_ == 1)
						{
							BuildMode(no);
						}
					}
				}
			}
				

			// Reaching the end sets both checkpoint fields to -1, marking a complete pass.
			errFunc_ = -1;
			errLine_ = -1;
			
			return true;
		}
	}
}
