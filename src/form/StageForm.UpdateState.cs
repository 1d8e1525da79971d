/*
 * Advances the stage battle screen by one tick. It refits the view and recentres the camera, picks
 * a BGM id into save slot 9 from the centre map's boss, and acts on the answer of any SubForm held
 * in dialog_. An if/else chain on state_ then runs the current phase. After it, a shared block
 * updates stageMap_ and the battle humans and, in state 0, checks the combo timeout, boss death
 * and tutorial events. Last, a queued menuCommand_ applies a kichi equipment item, and pushing or
 * popping a form returns that call's result straight away.
 */
using System;
using main;
using java.lang;
using game;
using java.util;
using java.io;
using kairo.unity.form;
using kairo.unity.sound;
using kairo.unity.util;
using data;

namespace form
{
	public partial class StageForm : MyFormBase {

		/// <summary>
		/// On a call with frameCount 0 the method reads input, times key presses, and ticks the
		/// draw counter and the status animations. With a larger frameCount it stops early while
		/// another form is on top. It returns false when it stops that way or when a battle event
		/// starts, and otherwise true or the result of Push/Pop.
		/// </summary>
		private bool _update( int frameCount , bool skip ) {
			
			// form表示領域の整理
			VIEW_X = 0;
			VIEW_Y = 0;
			// With VIEW_X fixed at 0 the subtraction leaves VIEW_W as the whole game width.
			VIEW_W = (int)view_.GetGameWidth() - VIEW_X;	//[Hack] 機種別幅対応、最大幅の取得に変更（逆にint型に）
			// The height is capped at 240: a game height of 320 gives VIEW_H 240, while 200 gives
			// 200.
			VIEW_H = ((int)view_.GetGameHeight())<=240 ? (int)view_.GetGameHeight()  : 240;		//adjust画面サイズ 
			// 画面中央寄せ更新
			if(oldViewW_!=VIEW_W ){
				// Runs only on a call where the width differs from the one stored in oldViewW_
				// last time, so the camera shifts once per change rather than every frame.
				int oldStageX = STAGE_W;
				int newStageX = GetGameWidth();
				int newCamX = camX_;
				// 横幅が広くなる時(横画面時）
				if((int)view_.GetGameWidth()>(int)view_.GetGameHeight())
				{
					// When the screen is wider than tall, the camera moves left by half the
					// surplus of the new stage width over STAGE_W. For example, width 400 and
					// STAGE_W 240 give newCamX -= 80, which centres the stage.
					newCamX -= ((newStageX-STAGE_W)/2);
				}
				// 横幅が狭くなる時
				else
				{
					// Otherwise the camera moves right by half of the previous width's surplus.
					// For example, an old width of 400 and STAGE_W 240 give +80, offsetting an
					// earlier shift of the same size.
					newCamX += ((oldViewW_-STAGE_W)/2);
				}
				// Only X changes; the vertical position is read back from GetCameraTop and passed
				// through unchanged.
				SetCameraPosition(newCamX, GetCameraTop());
			}
			// Stored after the check so the next call compares against this width.
			oldViewW_ = VIEW_W;
			
			// for Debug System
			errFunc_ = 1;
			// These are set to 1 and 0 here and put back to -1 at the normal end of the method;
			// the early returns leave them at 1 and 0.
			errLine_ = 0;

			// In state 9 the slot keeps whatever value it last had. In other states it is
			// recomputed on each call from the centre map: 10 with no boss, otherwise 3 or 2.
			if( state_ != 9 )
			{
				Human boss = apdat_.scene_.GetCenterMap().ExistBoss();
				if( boss == null )
				{
					apdat_.save_.ints[9] = 10;
				}
				else
				{
					// The last entry of the boss's stageEnemies_ decides between 3 and 2, using
					// bit 0x2000 of its flag_.
					StageHuman sboss = boss.stageEnemies_.LastElement();
					if( BitUtil.Check( sboss.flag_ , 0x2000 ) )
					{
						apdat_.save_.ints[9] = 3;		// 巨大化できるボス
					}
					else
					{
						apdat_.save_.ints[9] = 2;		// ボス
					}
				}
			}

			// Called on every update with the slot value, so the choice made above takes effect in
			// the same call.
			apdat_.PlayBgm( apdat_.save_.ints[9] );
			
			// 下位画面からYESの返事がある場合
			if( dialog_ != null )
			{
				// dialog_ holds the SubForm this form pushed, and this block reads its type_ and
				// result_ on each call. For type 19, result 0 gives up: confirmLose_ is set,
				// jingle 15 plays, and state 2 fades out and pops the form. dialog_ is cleared
				// whatever the result.
				if( dialog_.type_ == 19 )
				{
					if( dialog_.result_ == 0 )
					{
						// あきらめる
						apdat_.confirmLose_ = true;
						apdat_.PlayJingle( 15 );
						ChangeState( 2 );
					}
					dialog_ = null;
				}
				else if( dialog_.type_ == 22 )
				{
					if( dialog_.result_ == 0 )
					{
						// For type 22, result 0 enters state 3 and empties the stage history. Any
						// other result sets confirmLose_, which makes the lose check below switch
						// to state 2 as soon as IsLose reports a loss, without the countdown.
						ChangeState( 3 );
						apdat_.stageMap_.history_.RemoveAllElements();
					}
					else
					{
						apdat_.confirmLose_ = true;
					}
					dialog_ = null;
				}
				else if( dialog_.type_ == 107 )
				{
					if( dialog_.result_ == 0 )
					{
						// For type 107, result 0 replaces dialog_ with a stage-cancel SubForm and
						// pushes it. Result 2 starts an escape: escapingFrame_ becomes 200 and
						// battle bonus 26 goes to the first alive resident. Other results keep
						// dialog_, so the same check repeats on the next call.
						dialog_ = new SubForm( SubForm.TYPE_STAGE_CANCEL );
						return Push( dialog_ );
					}
					else if( dialog_.result_ == 2 )
					{
						dialog_ = null;
						apdat_.stageMap_.escapingFrame_ = 200;
						IncrementTouchCount();
						apdat_.stageMap_.AddBattleBonus( apdat_.battleBonusData_[26] , apdat_.stageMap_.GetAliveResidentList().FirstElement() , 0 , true );
					}
				}
				else if( dialog_.type_ == 20 )
				{
					// Type 20 ends the stage whatever its result was.
					dialog_ = null;
					ChangeState( 2 );
				}
				else if( dialog_.dialogId_ == DLGID_STAGE_CLEAR )
				{
					// DLGID_STAGE_CLEAR is stamped onto the dialog returned by the clear script in
					// the boss-death state. Because dialogId_ is tested after the type_ checks, a
					// dialog whose type_ is 19, 22, 107 or 20 takes those branches instead.
					dialog_ = null;
					ChangeState( 0 );
				}
			}
			

			// 各カウント更新
			frame_ = ( frame_ + 1 ) % int.MaxValue;
			// The modulo just above keeps frame_ below int.MaxValue, so it restarts at 0 instead
			// of overflowing. touchWait_ counts down to 0 and gates the attack input below.
			if( touchWait_ > 0 )
			{
				touchWait_--;
			}
			// The stage timer advances by 1 per call only while the player has touched,
			// IsArriveEnemy holds, residents are alive and no skill human is set.
			if( touchCnt_ > 0 && apdat_.stageMap_.IsArriveEnemy() && apdat_.stageMap_.GetAliveResidentList().Size() > 0 && apdat_.stageMap_.GetSkillHuman() == null )
			{
				apdat_.currentStage_.AddSecond( 1 );
			}
			if( !apdat_.IsTopForm( this ) )
			{
				// When another form covers this one, drag tracking, the long-press count and the
				// attack-button flag are cleared. This stops a press that was held when the cover
				// opened from resuming afterwards.
				dragSideIndex_ = -1;
				dragSideStartX_ = 0;
				dragSideX_ = 0;
				_keyPressCount = 0;
				apdat_.stageMap_.pressKougekiButton_ = false;
			}
			// Passive scripts run before the top-form check, so they keep running while another
			// form is on top.
			apdat_.UpdatePassiveScript();

			// Calls with frameCount 0 carry on even under another form; calls with a positive
			// frameCount stop here and return false while covered.
			if( frameCount > 0 && formMan_.GetTopForm() != this )
			{
				return false;
			}
			
			int level = int.MaxValue;
			// int.MaxValue is passed as the level for the form's own effect list.
			apdat_.UpdateEffect( level , effects_ );
			if( frameCount == 0 )
			{
				long ct = JSystem.CurrentTimeMillis();
				// diffKeyTime_ is the time in ms between consecutive frameCount-0 calls, clamped
				// to 0..1000. Calls 16 ms apart give 16, a 5 s pause gives 1000, and a clock that
				// steps back gives 0.
				diffKeyTime_ = AppData.Clamp( ct - lastKeyTime_ , 0 , 1000 );
				lastKeyTime_ = ct;
				apdat_.drawCounter_ = ( apdat_.drawCounter_ + 1 ) % int.MaxValue;
			}
			
			// States not listed here skip the whole phase logic and the shared stage update, going
			// straight to the soft-label check and the menu command handling.
			if ( state_ == 0 || state_ == 4 || state_ == 5 || state_ == 1 || state_ == 2 || state_ == 3 || state_ == 6 || state_ == 7 || state_ == 8 || state_ == 9 || state_ == 10 || state_ == STATE_COMBO || state_ == STATE_BOSS_DEATH || state_ == STATE_HAZIMETE_HENSHIN || state_ == STATE_KYODAI_BOSS_DEATH )
			{
				// 状態異常アニメ更新
				if( frameCount == 0 )
				{
					// Status animations 0 and 1 advance once per frameCount-0 call, whatever the
					// listed state.
					apdat_.resCom_.seb[ 0 ].Frame();
					apdat_.resCom_.seb[ 1 ].Frame();
				}
				
				// 負け判定
				if( !apdat_.currentStage_.clearFinish_ && state_ == 0 && !apdat_.stageMap_.IsSkill() )
				{
					// The lose check runs in state 0 while the stage is not finishing and no skill
					// is playing. finishStageWait_ drops by one per call while IsLose holds, and
					// the decision waits until it reaches 0.
					bool lose = IsLose();
					if( lose && !apdat_.confirmLose_ )
					{
						finishStageWait_--;
						if( finishStageWait_ <= 0 )
						{
							// チーム編成しているモード
							bool flag = true;
							// For stage type 0 the player may have other teams. The scan looks for
							// a team that has data, has state_ 1, fails check 2 and has a member
							// with hp_ above 0; finding one clears flag.
							if( apdat_.currentStage_.type_ == 0 )
							{
								// チーム情報が1行目のチームから見て
								for( int i = 0 ; i < apdat_.teamBattleData_.Length ; i++ )
								{
									// 1個もデータが無いチームは見ない
									if( apdat_.teamBattleData_[i] == null )
									{
										continue;
									}
									// そのチーム情報で見れるのは停止されてないものだけ
									if( apdat_.teamBattleData_[i].state_ != 1 )
									{
										continue;
									}
									
									// 医療チームは見ない
									if( apdat_.teamBattleData_[i].Check(2) )
									{
										continue;
									}
									
									// editResidents_ is indexed in step with teamBattleData_ and
									// holds the Human list of the team at the same index.
									Vector re = (Vector)apdat_.editResidents_[i];
									for( int j = 0 ; j < re.Size() ; j++ )
									{
										Human human = (Human)re.ElementAt(j);
										if( human.hp_ > 0 )
										{
											flag = false;
											break;
										}
									}
									// 1人以上生き残りがいるチームが見つかればFin
									if( !flag )
									{
										break;
									}
								}
							}
							
							// flag stays true when no other team has a survivor or the stage type
							// is not 0. finishStageWait_ is then reset to 10 and the continue
							// dialog is pushed, and its answer comes back through the dialog_
							// handling at the top.
							if( flag )
							{
								// ゲームオーバー
								finishStageWait_ = 10;
								dialog_ = new SubForm( SubForm.TYPE_CONFIRM_CONTINUE );
								return Push( dialog_ );
							}
							else
							{
								// 勝負を諦める
								apdat_.PlayJingle( 15 );
								// If a team elsewhere still has a survivor, this fight is
								// abandoned: jingle 15 plays and state 2 pops the form once the
								// fade frames pass.
								ChangeState( 2 );
							}
						}
					}
					else if( lose && apdat_.confirmLose_ )
					{
						// With confirmLose_ already set by an earlier dialog, the loss ends the
						// stage on this call without waiting for finishStageWait_.
						apdat_.PlayJingle( 15 );
						ChangeState( 2 );
					}
				}

				// バトル画面共通処理
				if ( state_ == 0 )
				{
					// お肉が増える
					if( touchCnt_ > 0 && apdat_.stageMap_.IsArriveEnemy() && apdat_.stageMap_.GetAliveResidentList().Size() > 0 && !apdat_.stageMap_.IsSkill() )
					{
						// save_.ints[35] is a battle tick that advances only under the conditions
						// tested above. The periodic jobs below key off it: a cannon every 600
						// ticks, skill recovery every 200, and off-field recovery every
						// DLGID_TESTLIMIT.
						apdat_.save_.ints[35] = ( apdat_.save_.ints[35] + 1 ) % int.MaxValue;
						
						// 対戦車
						if( apdat_.stageMap_.taihou_ == null && ( apdat_.save_.ints[35] % 600 == 0 ) )
						{
							// A cannon is picked only when none is set. It is the first building
							// that is finished, not destroyed, has model 55, 56 or 184, and whose
							// GetTaihouEnemies contains the current target. The loop stops at that
							// first match, so targets holds at most one building.
							game.Map center = apdat_.scene_.GetCenterMap();
							Vector targets = new Vector();
							for( int i = 0 ; i < center.buildings_.Size() ; i++ )
							{
								Building building = center.buildings_.ElementAt( i );
								if( building.IsConstructing() || building.be_destruct_ )
								{
									continue;
								}
								
								if( building.GetModelId() == 55 || building.GetModelId() == 56  || building.GetModelId() == 184)
								{
									Vector<Human> taihouEnemies = building.GetTaihouEnemies();
									if( taihouEnemies.Contains( apdat_.stageMap_.target_ ) )
									{
										targets.AddElement( building );
										break;
									}
								}
							}
							if( targets.Size() > 0 )
							{
								int targetIndex = AppData.Random( targets.Size() );
								Building taihou = (Building)targets.ElementAt( targetIndex );
								apdat_.stageMap_.taihou_ = taihou;
							}
						}
						
						// 回復
						if( apdat_.save_.ints[35] % 200 == 0 )
						{
							// Each visible, living battle human whose skill effect 2097152 is
							// above 0 regains GetHpMax() * value / DLGID_TESTLIMIT. Effect delays
							// grow with the list index: human 2 gets the animation at 14 and the
							// number at 24, which staggers the display.
							for( int i = 0 ; i < apdat_.battleHumans_.Size() ; i++ )
							{
								StageHuman human = apdat_.battleHumans_.ElementAt( i );
								if( !human.Visible() || human.IsDeath() )
								{
									continue;
								}
								
								// MPD回復
								int mpdKaihukuValue = human.GetSkillKoukaValue( 2097152L );
								if( mpdKaihukuValue > 0 )
								{
									mpdKaihukuValue = human.GetHpMax() * mpdKaihukuValue / DLGID_TESTLIMIT;
									if( mpdKaihukuValue < 0 )
									{
										mpdKaihukuValue = 1;
									}
									human.AddParamKaihuku( mpdKaihukuValue , i*4+6 );
									apdat_.AddEffectStageObjAnimation( human.effects_ , 67 , (int)human.x_ , (int)human.y_ , i*4+6 );
									apdat_.AddEffectKaihuku( human.effects_ , (int)human.x_ , (int)human.y_+human.headOffY_ / 2 , mpdKaihukuValue , 25 , i*4+6+10 );
								}
							}
						}

						// pressKougekiButton_ here still holds the value from the previous
						// frameCount-0 call, because the input block further down resets and
						// recomputes it. While it is set, each PINCH_SACLE_PADDING-th value of
						// _keyPressCount heals every visible, living type_ 0 human by its
						// GetKaihukuValue.
						if( apdat_.stageMap_.pressKougekiButton_ && ( _keyPressCount % PINCH_SACLE_PADDING == 0 ))
						{
							for( int i = 0 ; i < apdat_.battleHumans_.Size() ; i++ )
							{
								StageHuman human = apdat_.battleHumans_.ElementAt( i );
								if( !human.Visible() || human.IsDeath() || human.type_ != 0 )
								{
									continue;
								}
								int kaihukuValue = human.human_.GetKaihukuValue();
								human.AddParamKaihuku( kaihukuValue , 0 );
								apdat_.AddEffectKaihuku( human.effects_ , (int)human.x_ , (int)human.y_+human.headOffY_ / 2 , kaihukuValue , 25 , i*4 );
							}
						}
						
						// 肉の自動回復
						if( apdat_.save_.ints[35] % DLGID_TESTLIMIT == 0 )
						{
							// Every human in the team lists except the last list is compared by
							// reference with battleResidents_. Only those not fighting get
							// Kaihuku_auto; the bound Length-1 leaves the last list out.
							for( int i = 0 ; i < apdat_.editResidents_.Length-1 ; i++ )
							{
								Vector v = (Vector)apdat_.editResidents_[i];
								for( int j =  0 ; j < v.Size() ; j++ )
								{
									Human human = (Human)v.ElementAt(j);
									bool ok = true;
									for( int k = 0 ; k < apdat_.battleResidents_.Size() ; k++ )
									{
										StageHuman battleHuman = apdat_.battleResidents_.ElementAt( k );
										if( human == battleHuman.human_ )
										{
											ok = false;
											break;
										}
									}
									if( ok )
									{
										human.Kaihuku_auto();
									}
								}
							}
						}
						
						// 戦闘中の怪獣以外の怪獣の動き
						for( int i = 0 ; i < apdat_.humans_.Size() ; i++ )
						{
							// Only type_ 2 humans in state 16 or 17 that are neither the current
							// target nor in battleHumans_ are driven here; those on the field are
							// driven by the shared stage update.
							Human human = apdat_.humans_.ElementAt( i );
							if( human.type_ != 2 )
							{
								continue;
							}
							if( human.state_ != 16 && human.state_ != 17 )
							{
								continue;
							}
							if( human == apdat_.stageMap_.target_ )
							{
								continue;
							}
							bool flag = true;
							for( int j = 0 ; j < apdat_.battleHumans_.Size() ; j++ )
							{
								StageHuman battleHuman = apdat_.battleHumans_.ElementAt( j );
								if( human == battleHuman.human_ )
								{
									flag = false;
								}
							}
							if( flag )
							{
								human.Control();
								human.Update();
							}
						}
						
						// 一定時間毎に怪獣出現
						if( apdat_.currentStage_ != null && !apdat_.currentStage_.clearFinish_ && apdat_.currentStage_.map_ == -1 && (( frame_ % DLGID_TESTLIMIT ) == 0) )
						{
							// When the stage has map_ -1, the type_ 2 humans are counted every
							// DLGID_TESTLIMIT frames. AppearEnemy is called once if the count is
							// under symbolNum_, so they refill by at most one call per interval.
							int s = 0;
							for( int i = 0 ; i < apdat_.humans_.Size() ; i++ )
							{
								Human human = apdat_.humans_.ElementAt( i );
								if( human.type_ != 2 )
								{
									continue;
								}
								s++;
							}
							if( s < apdat_.currentStage_.symbolNum_ )
							{
								apdat_.frmGame_.AppearEnemy();
							}
						}
					}
					// On a cleared map finishStageWait_ counts down; it is shared with the lose
					// countdown. At 0 the kill count and reward list are updated. A boss fight or
					// a type 1 stage then shows the result dialog, while other stages fade out
					// through state 2. Once the wait is at 0 or below, nothing more happens here.
					if( apdat_.stageMap_.IsClearMap() )
					{
						clearMap_ = true;
						
						if( finishStageWait_ > 0 )
						{
							finishStageWait_--;
							if( finishStageWait_ <= 0 )
							{
								apdat_.currentStage_.killCount_++;
								apdat_.stageMap_.UpdateStageEnemyRewardCharaList();
								if( apdat_.stageMap_.IsBoss() || apdat_.currentStage_.type_ == 1 )
								{
									dialog_ = new SubForm( SubForm.TYPE_STAGE_RESULT );
									return Push( dialog_ );
								}
								ChangeState( 2 );
								return true;
							}
						}
					}
					// Event 118 fires when a type_ 1 battle human wears body equipment that passes
					// check 224; the outer CheckAlreadyEvent test guards the scan.
					if( !apdat_.CheckAlreadyEvent( 118 ) )
					{
						bool henshin = false;
						for( int i = 0 ; i < apdat_.battleHumans_.Size() ; i++ )
						{
							StageHuman henshinHuman = (StageHuman)apdat_.battleHumans_.ElementAt(i);
							if( henshinHuman.type_ != 1 )
							{
								continue;
							}
							EquipData equip = henshinHuman.human_.GetBodyEquipData();
							if( equip == null )
							{
								continue;
							}
							if( !equip.Check(224) )
							{
								continue;
							}
							henshin = true;
							break;
						}
						if( henshin )
						{
							apdat_.ExecEvent( 118 , (string)null , null );
						}
					}
					// Event 128 follows event 400: it runs when 400 is recorded and 128 is not.
					if( apdat_.CheckAlreadyEvent( 400 ) && !apdat_.CheckAlreadyEvent( 128 ) )
					{
						apdat_.ExecEvent( 128 , (string)null , null );
					}
					if( apdat_.IsTopForm( this ) )
					{
						if( state_ == 0 || state_ == 4 )
						{
							// Battle events are scanned from index DLGID_TESTLIMIT up while both
							// sides have living members and the player has not lost. The first
							// unrun event whose term script passes is executed, and the method
							// returns false. This skips the delay events, input and the stage
							// update for this call.
							if( !IsLose() && apdat_.stageMap_.GetAliveResidentList().Size() > 0 && apdat_.stageMap_.GetAliveEnemyList().Size() > 0 )
							{
								apdat_.ResetCheckTermScript();
								for( int i = DLGID_TESTLIMIT ; i < apdat_.eventData_.Length ; i++ )
								{
									if( apdat_.eventData_[ i ] == null || apdat_.CheckAlreadyEvent( apdat_.eventData_[ i ].id_ ) )
									{
										continue;
									}
									if( apdat_.CheckTermScript( apdat_.eventData_[ i ].termsScript_ , null ) )
									{
										apdat_.ExecEvent( apdat_.eventData_[ i ].id_ , (string)null , null );
										return false;
									}
								}
							}
						}
					}
					
					Script();

					// i caches the count. Removing element j decrements both j and i, so the
					// element that slides into slot j is not skipped. With three events and the
					// second expiring, it is removed, j comes back to 1, and the former third is
					// handled next with the bound now 2.
					for( int i = apdat_.delayEvents_.Size() , j = 0 ; j < i ; j++ )
					{
						DelayEvent e = (DelayEvent)apdat_.delayEvents_.ElementAt( j );
						if( e.hour_ != -1 )
						{
							e.hour_ = -1;
						}
						e.wait_--;
						if( e.wait_ <= 0 )
						{
							apdat_.delayEvents_.RemoveElementAt( j );
							j--;
							i--;
							// save_.ints[8] receives the event's rideChara_ just before its script
							// runs.
							apdat_.save_.ints[ 8 ] = e.rideChara_;
							apdat_.ExecuteScript( apdat_.GetDelayScript( e.delayId_ ) , true , e.args_ , e.argi_ , e.line_ );
						}
					}
					
					if( frameCount == 0 )
					{
						bool attackFlag = false;
						// The attack-button flag is cleared at the start of each input pass and
						// set again below only while a long press lasts.
						apdat_.stageMap_.pressKougekiButton_ = false;
						// 各画面遷移キーの判定
						if( canvas_.CheckKeyPulse( 1048576 ) )
						{
							if( this.select_ == 1000 )
							{
								dialog_ = new SubForm( SubForm.TYPE_STAGE_SUSPEND );
								return Push( dialog_ );
							}
							else if( this.select_ == 2000 )
							{
								if( touchWait_ <= 0 )
								{
									attackFlag = true;
								}
								if( touchWait_ > 4 )
								{
									touchWait_ = 4;
								}

							}
						}
						
						// _keyPressCount is raised above 0 elsewhere. From then on it grows on
						// each call while touch 52 is held, and it first counts a touch if none
						// was recorded.
						if( this._keyPressCount > 0 ){
							if( touchCnt_ == 0 ) {
								IncrementTouchCount(false);
							}
							if( view_.CheckTouch( 52 ) ) {
								_keyPressCount += 1;
							}
						}
						
						// Eight counts make a long press: the tap attack is ignored, and
						// pressKougekiButton_ drives the periodic healing instead.
						if( _keyPressCount >= 8 ) {
							apdat_.stageMap_.pressKougekiButton_ = true;
						}
						else if( attackFlag )
						{
							// IncrementTouchCount runs on every tap; an attacker is chosen only
							// when IsAttackOK allows.
							IncrementTouchCount();
							if( IsAttackOK() )
							{
								StageHuman comboAttackHuman = null , sleepHuman = null;
								Vector<StageHuman> hs = apdat_.stageMap_.GetAliveResidentList();
								// While a combo element is set, the first pass prefers a
								// transformed resident of that element whose powerGauge_ has
								// reached GetPowerGaugeSubValue. Among several, the highest gauge
								// wins and a tie keeps the earlier one.
								if( apdat_.stageMap_.comboLastAttackElement_ != -1 )
								{
									for( int i = 0 ; i < hs.Size() ; i++ )
									{
										StageHuman human = (StageHuman)hs.ElementAt(i);
										if( !human.IsTouchAttackOK() )
										{
											continue;
										}
										if( !human.IsHenshin() )
										{
											continue;
										}
										if( human.GetElement() != apdat_.stageMap_.comboLastAttackElement_ )
										{
											continue;
										}
										int powerGaugeMax = human.GetPowerGaugeSubValue();
										if( human.powerGauge_ < powerGaugeMax )
										{
											continue;
										}
										if( comboAttackHuman == null )
										{
											comboAttackHuman = human;
										}
										else if( comboAttackHuman.powerGauge_ < human.powerGauge_ )
										{
											comboAttackHuman = human;
										}
									}
								}
								
								// Otherwise any touch-ready resident whose gauge has reached its
								// need is chosen the same way, and the residents still short are
								// tracked by highest gauge. With a need of 50, gauges 30 and 80
								// pick the 80 one. Gauges 30 and 40 pick none, and the 40 one
								// shows the power-shortage effect.
								if( comboAttackHuman == null )
								{
									for( int i = 0 ; i < hs.Size() ; i++ )
									{
										StageHuman human = (StageHuman)hs.ElementAt(i);
										if( !human.IsTouchAttackOK() )
										{
											continue;
										}
										int powerGaugeMax = human.GetPowerGaugeSubValue();
										if( human.powerGauge_ < powerGaugeMax )
										{
											if( sleepHuman == null )
											{
												sleepHuman = human;
											}
											else if( sleepHuman.powerGauge_ < human.powerGauge_ )
											{
												sleepHuman = human;
											}
											continue;
										}
										if( comboAttackHuman == null )
										{
											comboAttackHuman = human;
										}
										else if( comboAttackHuman.powerGauge_ < human.powerGauge_ )
										{
											comboAttackHuman = human;
										}
									}
								}

								if( comboAttackHuman != null )
								{
									AttackEnemy( comboAttackHuman );
								}
								else if( sleepHuman != null )
								{
									sleepHuman.SetPowerBusokuEffect();
								}
							}
						}
						
					}
				}
				else if( state_ == 5 )
				{
					// State 5 waits until frame_ reaches 5 and then enters state 4.
					if( frame_ >= 5 )
					{
						ChangeState( 4 );
					}
				}
				else if( state_ == 4 )
				{
					if( frame_ >= 4 )
					{
						// At frame_ 4 the fight starts. Living, visible type_ 0 humans have flag
						// bit 1024 cleared and enter state 2, the others are started by
						// StartEnemy, and then state 0 begins. Events 17 and 147 follow if not yet
						// recorded; 147 needs a type_ 1 human whose first equipment has rare_ 1.
						for( int i = 0 ; i < apdat_.battleHumans_.Size() ; i++ )
						{
							StageHuman battleHuman = apdat_.battleHumans_.ElementAt(i);
							if( battleHuman.type_ == 0 )
							{
								if( battleHuman.GetHp() <= 0 || !battleHuman.Visible() )
								{
									continue;
								}
								battleHuman.flag_ = BitUtil.Off( battleHuman.flag_ , 1024 );
								battleHuman.ChangeState( 2 );
							}
							else
							{
								if( battleHuman.GetHp() <= 0 || !battleHuman.Visible() )
								{
									continue;
								}
								apdat_.stageMap_.StartEnemy( battleHuman );
							}
						}
						ChangeState( 0 );
						
						// 戦闘開始
						if( !apdat_.CheckAlreadyEvent( 17 ) )
						{
							apdat_.ExecEvent( 17 , (string)null , null );
						}
						
						if( !apdat_.CheckAlreadyEvent( 147 ) )
						{
							for( int i = 0 ; i < apdat_.battleHumans_.Size() ; i++ )
							{
								StageHuman battleHuman = (StageHuman)apdat_.battleHumans_.ElementAt(i);
								if( battleHuman.type_ == 1 )
								{
									if( battleHuman.human_.equip_[0] == null )
									{
										continue;
									}
									if( battleHuman.human_.equip_[0].equipData_.rare_ == 1 )
									{
										apdat_.ExecEvent( 147 , (string)null , null );
									}
								}
							}
						}
					}
				}
				else if( state_ == 1 || state_ == 3 )
				{
					// Formation bonuses are checked at frame_ 3 of state 1 when at least five
					// residents are alive. bCount staggers the display delay: the first bonus
					// granted uses 20, the second 36 and the third 52.
					if( state_ == 1 && frame_ == 3 )
					{
						Vector<StageHuman> v = apdat_.stageMap_.GetAliveResidentList();
						if( v.Size() >= 5 )
						{
							int bCount = 0;
							// These counters are indexed by each resident's kosei_ and syumi_,
							// which must lie within the lengths of koseiData_ and syumiData_.
							int[] koseiCount = new int[ apdat_.koseiData_.Length ];
							int[] syumiCount = new int[ apdat_.syumiData_.Length ];
							int typeCount = 0 , genderCount = 0;
							
							for( int i = 0 ; i < v.Size() ; i++ )
							{
								StageHuman stageHuman = (StageHuman)v.ElementAt(i);
								koseiCount[ stageHuman.human_.kosei_ ]++;
								syumiCount[ stageHuman.human_.syumi_ ]++;
								if( stageHuman.human_.gender_ == 1 )
								{
									genderCount++;
								}
								else
								{
									typeCount++;
								}
							}
							
							bool ok = true;
							// Bonus 0 needs each kosei_ to appear at most once; bonus 2 below
							// applies the same test to syumi_.
							for( int i = 0 ; i < koseiCount.Length ; i++ )
							{
								if( koseiCount[ i ] > 1 )
								{
									ok = false;
									break;
								}
							}
							if( ok )
							{
								for( int j = 0 ; j < v.Size() ; j++ )
								{
									StageHuman stageHuman = (StageHuman)v.ElementAt(j);
									// The first resident is checked with ExistBattleBonus, and if
									// it already has the bonus the whole grant stops. The first
									// call passes true as its last argument.
									if( j == 0 )
									{
										if( apdat_.stageMap_.ExistBattleBonus( apdat_.battleBonusData_[0] , stageHuman ) )
										{
											break;
										}
									}
									apdat_.stageMap_.AddBattleBonus( apdat_.battleBonusData_[0] , stageHuman , 20 + bCount * 16 , j == 0 );
								}
								bCount++;
							}

							ok = true;
							for( int i = 0 ; i < syumiCount.Length ; i++ )
							{
								if( syumiCount[ i ] > 1 )
								{
									ok = false;
									break;
								}
							}
							if( ok )
							{
								for( int j = 0 ; j < v.Size() ; j++ )
								{
									StageHuman stageHuman = (StageHuman)v.ElementAt(j);
									if( j == 0 )
									{
										if( apdat_.stageMap_.ExistBattleBonus( apdat_.battleBonusData_[2] , stageHuman ) )
										{
											break;
										}
									}
									apdat_.stageMap_.AddBattleBonus( apdat_.battleBonusData_[2] , stageHuman , 20 + bCount * 16 , j == 0 );
								}
								bCount++;
							}

							// typeCount counts residents whose gender_ is not 1. Bonus 1 therefore
							// goes to a team with exactly one member on one side, such as four of
							// gender 1 and one other.
							if( typeCount == 1 || genderCount == 1 )
							{
								for( int j = 0 ; j < v.Size() ; j++ )
								{
									StageHuman stageHuman = (StageHuman)v.ElementAt(j);
									if( j == 0 )
									{
										if( apdat_.stageMap_.ExistBattleBonus( apdat_.battleBonusData_[1] , stageHuman ) )
										{
											break;
										}
									}
									apdat_.stageMap_.AddBattleBonus( apdat_.battleBonusData_[1] , stageHuman , 20 + bCount * 16 , j == 0 );
								}
								bCount++;
							}
						}
						
						// Residents whose first equipment has rare_ 0 are gathered. Each living
						// enemy wearing the same body equipment data (the same object) is weakened
						// by three skills, and the resident then gets animation 220.
						Vector sameEquips = new Vector();
						for( int j = 0 ; j < apdat_.battleResidents_.Size() ; j++ )
						{
							StageHuman residentStageHuman = (StageHuman)apdat_.battleResidents_.ElementAt(j);
							if( residentStageHuman.human_.equip_[0] != null && residentStageHuman.human_.equip_[0].equipData_.rare_ == 0 )
							{
								sameEquips.AddElement( residentStageHuman );
							}
						}
						Vector<StageHuman> v0 = apdat_.stageMap_.GetAliveEnemyList();
						for( int j = 0 ; j < sameEquips.Size() ; j++ )
						{
							StageHuman residentStageHuman = (StageHuman)sameEquips.ElementAt(j);
							bool ok = false;
							for( int k = 0 ; k < v0.Size() ; k++ )
							{
								StageHuman enemyStageHuman = (StageHuman)v0.ElementAt(k);
								if( residentStageHuman.human_.GetBodyEquipData() == enemyStageHuman.human_.GetBodyEquipData() )
								{
									ok = true;
									int ex = enemyStageHuman.headCenterX_;
									int ey = (int)enemyStageHuman.y_ + enemyStageHuman.headOffY_;
									// eff chains the animations: it starts at 25 and grows by each
									// animation's GetMaxFrame, so each step plays after the
									// previous one. With a 30-frame animation 221, the first skill
									// effect starts at 55.
									int eff = 25;
									apdat_.AddEffectComAnimation( enemyStageHuman.effects_ , 221 , ex , ey , eff );
									eff += apdat_.resCom_.seb[ 221 ].GetMaxFrame();
									
									// The three searches take, in table order, the first skill
									// with type flag 8, the first with type flag 16, and the first
									// with type flag 128 that fails check 4. Each is applied with
									// a duration of int.MaxValue.
									SkillData skill = null;
									for( int l = 0 ; l < apdat_.skillData_.Length ; l++ )
									{
										if( apdat_.skillData_[ l ] == null )
										{
											continue;
										}
										if( apdat_.skillData_[ l ].CheckTypeFlag( 8L ) )
										{
											skill = apdat_.skillData_[ l ];
											break;
										}
									}
									enemyStageHuman.AddSkillKouka( -1 , skill.value_ , int.MaxValue , skill.id_ );
									apdat_.AddEffectStageObjAnimation( enemyStageHuman.effects_ , skill.effectSeb_ , (int)enemyStageHuman.x_ , (int)enemyStageHuman.y_ , enemyStageHuman.GetScale() , eff , 52 );
									apdat_.AddEffectComAnimation( enemyStageHuman.effects_ , 215 , (int)enemyStageHuman.x_ , (int)enemyStageHuman.y_ , eff );
									eff += apdat_.resCom_.seb[ 215 ].GetMaxFrame();
									
									skill = null;
									for( int l = 0 ; l < apdat_.skillData_.Length ; l++ )
									{
										if( apdat_.skillData_[ l ] == null )
										{
											continue;
										}
										if( apdat_.skillData_[ l ].CheckTypeFlag( 16L ) )
										{
											skill = apdat_.skillData_[ l ];
											break;
										}
									}
									enemyStageHuman.AddSkillKouka( -1 , skill.value_ , int.MaxValue , skill.id_ );
									apdat_.AddEffectStageObjAnimation( enemyStageHuman.effects_ , skill.effectSeb_ , (int)enemyStageHuman.x_ , (int)enemyStageHuman.y_ , enemyStageHuman.GetScale() , eff );
									apdat_.AddEffectComAnimation( enemyStageHuman.effects_ , 216 , (int)enemyStageHuman.x_ , (int)enemyStageHuman.y_ , eff );
									eff += apdat_.resCom_.seb[ 216 ].GetMaxFrame();
									
									skill = null;
									for( int l = 0 ; l < apdat_.skillData_.Length ; l++ )
									{
										if( apdat_.skillData_[ l ] == null )
										{
											continue;
										}
										if( apdat_.skillData_[ l ].Check( 4 ) )
										{
											continue;
										}
										if( apdat_.skillData_[ l ].CheckTypeFlag( 128L ) )
										{
											skill = apdat_.skillData_[ l ];
											break;
										}
									}
									enemyStageHuman.AddSkillKouka( -1 , skill.value_ , int.MaxValue , skill.id_ );
									apdat_.AddEffectStageObjAnimation( enemyStageHuman.effects_ , skill.effectSeb_ , (int)enemyStageHuman.x_ , (int)enemyStageHuman.y_ , enemyStageHuman.GetScale() , eff );
									apdat_.AddEffectComAnimation( enemyStageHuman.effects_ , 217 , (int)enemyStageHuman.x_ , (int)enemyStageHuman.y_ , eff );
									eff += apdat_.resCom_.seb[ 217 ].GetMaxFrame();
									
									apdat_.stageMap_.AddStageHistory( LT(("同じスーツで弱体化！")) , residentStageHuman , enemyStageHuman , -1 , -1 );
								}
							}
							
							if( ok )
							{
								int x = residentStageHuman.headCenterX_;
								int y = (int)residentStageHuman.y_ + residentStageHuman.headOffY_;
								
								apdat_.AddEffectComAnimation( residentStageHuman.effects_ , 220 , x , y , 20 );
							}
						}
					}
					
					// After FEED_IN_OUT_FRAME frames, the fight waits until every living type_ 0
					// human has an empty script and is in state 2. Only then is touchCnt_ reset,
					// the hint line added and state 5 entered.
					if( frame_ >= FEED_IN_OUT_FRAME )
					{
						AppData.Random4battle_init();
						
						bool b = true;
						for( int i = 0 ; i < apdat_.battleHumans_.Size() ; i++ )
						{
							StageHuman battleHuman = apdat_.battleHumans_.ElementAt(i);
							if( battleHuman.type_ != 0 )
							{
								continue;
							}
							if( battleHuman.GetHp() <= 0 )
							{
								continue;
							}
							if( battleHuman.script_.Size() != 0 || battleHuman.state_ != 2 )
							{
								b = false;
								break;
							}
						}
						if( b )
						{
							touchCnt_ = 0;
							apdat_.stageMap_.AddStageHistory( LT("右下のボタンをタッチして敵を攻撃") , null , null , -1 , -1 );
							ChangeState( 5 );
						}
					}
				}
				else if( state_ == 2 )
				{
					if( frame_ >= FEED_IN_OUT_FRAME )
					{
						// State 2 pops this form once frame_ reaches FEED_IN_OUT_FRAME.
						return Pop();
					}
				}
				else if( state_ == STATE_BOSS_DEATH )
				{
					if( frame_ >= 80 )
					{
						// At frame_ 80 the first battle human found in state 7 moves to state 6.
						for( int i = 0 ; i < apdat_.battleHumans_.Size() ; i++ )
						{
							StageHuman human = apdat_.battleHumans_.ElementAt(i);
							if( human.state_ != 7 )
							{
								continue;
							}
							human.ChangeState( 6 );
							break;
						}
						// On a boss stage not yet cleared on any difficulty that has a clear
						// script, the script's dialog is kept in dialog_ and tagged
						// DLGID_STAGE_CLEAR, and the state is left as is. The dialog handling at
						// the top then returns to state 0 when it reaches that id.
						if( !apdat_.currentStage_.IsClear() && !apdat_.currentStage_.IsClearHard() && !apdat_.currentStage_.IsClearVeryHard() && apdat_.stageMap_.IsBoss() && apdat_.currentStage_.execClearScript_.Length > 0 )
						{
							dialog_ = apdat_.ExecuteScript( apdat_.currentStage_.execClearScript_ , false , null , null , 0 );
							dialog_.dialogId_ = DLGID_STAGE_CLEAR;
							return true;
						}
						ChangeState( 0 );
					}
				}
				else if( state_ == STATE_KYODAI_BOSS_DEATH )
				{
					// Before frame_ 80, each call with frame_ % 8 == 1 (1, 9, ..., 73) spawns
					// animation 7 at a random offset from the boss and plays SE 44. At 80 the boss
					// enters state 7 and the form enters STATE_BOSS_DEATH.
					StageHuman boss = apdat_.stageMap_.GetBoss();
					if( frame_ >= 80 )
					{
						boss.ChangeState( 7 );
						ChangeState( STATE_BOSS_DEATH );
					}
					else if( (frame_ % 8) == 1 )
					{
						int x = boss.headCenterX_;
						int y = (int)boss.y_;
						x += AppData.Random2(80);
						y -= AppData.Random(160);
						apdat_.AddEffectStageObjAnimation( boss.effects_ , 7 , x , y , 0 );
						apdat_.PlaySe( 44 );
					}
				}
				else if( state_ == 6 )
				{
					// キークリック
					bool attackFlag = false;
					// State 6 takes a key pulse only on frameCount-0 calls. Up to frame_ 10 the
					// press is ignored, and from 11 to 90 it jumps frame_ to 90, so frame 10 is
					// reached before any skip.
					if( frameCount == 0 && canvas_.CheckKeyPulse( 1048576 ) )
					{
						if( frame_ <= 10 )
						{
							// 入力を受け付けない
						}
						else if( frame_ <= 90 )
						{
							frame_ = 90;
						}
					}
					if( frame_ == 10  )
					{
						// Frame 10 runs the team transformation step once.
						attackFlag = true;
					}

					if( attackFlag )
					{
						
						int[] eleCount = new int[ 6 ];
						for( int j = 0 ; j < apdat_.battleResidents_.Size() ; j++ )
						{
							// Each visible, living type_ 0 resident is healed to full and counted
							// by element in eleCount, whose six slots the element value must fit.
							// A resident not yet transformed transforms if it has first equipment,
							// then enters state 2.
							StageHuman humanTarget = apdat_.battleResidents_.ElementAt(j);
							if( humanTarget.type_ != 0 )
							{
								continue;
							}
							if( !humanTarget.Visible() || humanTarget.GetHp() <= 0 )
							{
								continue;
							}
							
							// HP回復
							humanTarget.SetHp(humanTarget.GetHpMax());

							eleCount[ humanTarget.human_.GetElement() ]++;
							
							if( humanTarget.IsHenshin() )
							{
								continue;
							}
							if( humanTarget.human_.equip_[ 0 ] != null )
							{
								humanTarget.Henshin();
							}
							humanTarget.ChangeState( 2 );
						}
						
						//力を合わせろ！
						bool b = true;
						// Bonus 4 needs no element to repeat, and bonus 5 needs one element
						// counted exactly five times. Each grant loop breaks after its first pass,
						// so only the first alive resident gets the call, with true as the last
						// argument.
						for( int i = 0 ; i < eleCount.Length ; i++ )
						{
							if( eleCount[ i ] > 1 )
							{
								b = false;
								break;
							}
						}
						if( b )
						{
							Vector<StageHuman> v = apdat_.stageMap_.GetAliveResidentList();
							for( int i = 0 ; i < v.Size() ; i++ )
							{
								StageHuman stageHuman = (StageHuman)v.ElementAt(i);
								apdat_.stageMap_.AddBattleBonus( apdat_.battleBonusData_[4] , stageHuman , 0 , i == 0 );
								break;
							}
						}
						b = false;
						for( int i = 0 ; i < eleCount.Length ; i++ )
						{
							if( eleCount[ i ] == 5 )
							{
								b = true;
								break;
							}
						}
						if( b )
						{
							Vector<StageHuman> v = apdat_.stageMap_.GetAliveResidentList();
							for( int i = 0 ; i < v.Size() ; i++ )
							{
								StageHuman stageHuman = (StageHuman)v.ElementAt(i);
								apdat_.stageMap_.AddBattleBonus( apdat_.battleBonusData_[5] , stageHuman , 0 , i == 0 );
								break;
							}
						}
						
					}

					// State 6 returns to state 0 once frame_ reaches DLGID_TESTLIMIT.
					if( frame_ >= DLGID_TESTLIMIT )
					{
						ChangeState( 0 );
					}
				}
				else if( state_ == STATE_HAZIMETE_HENSHIN )
				{
					// This state reads the key pulse without the frameCount check. Up to frame_ 10
					// a press is ignored, and up to 50 it skips to 50. A later press marks the
					// body equipment henshin_; it then enters state 6 when GetHenshinNum returns
					// 4, or else transforms sh_henshin_ and resumes state 0.
					if( canvas_.CheckKeyPulse( 1048576 ) )
					{
						if( frame_ <= 10 )
						{
							// 入力を受け付けない
						}
						else if( frame_ <= 50 )
						{
							frame_ = 50;
						}
						else
						{
							sh_henshin_.human_.GetBodyEquipData().henshin_ = true;
							int henshinNum = apdat_.stageMap_.GetHenshinNum();
							if( henshinNum == 4 )
							{
								ChangeState( 6 );
							}
							else
							{
								sh_henshin_.Henshin( false );
								ChangeState( 0 );
							}
						}
					}
				}
				else if( state_ == 7 )
				{
					// State 7 calls ToGattaiWaza at frame_ 8.
					if( frame_ == 8 )
					{
						apdat_.stageMap_.ToGattaiWaza();
					}
				}
				else if( state_ == 8 )
				{
					if( frame_ == 8 )
					{
						apdat_.stageMap_.FinishGattaiWaza();
					}
					// At frame_ 16 state 0 resumes. If no enemy is alive and the stage passes
					// check 2, a boss that has not yet grown is made giant with ToKyodaika; the
					// same test ends STATE_COMBO.
					if( frame_ >= 16 )
					{
						ChangeState( 0 );
						if( apdat_.stageMap_.GetAliveEnemyList().Size() == 0 )
						{
							StageHuman boss = apdat_.stageMap_.GetBoss();
							if( boss != null && !apdat_.stageMap_.kyodaika_ && apdat_.currentStage_.Check( 2 ) )
							{
								boss.ToKyodaika();
							}
						}
					}
					
				}
				else if( state_ == 9 )
				{
					if( frame_ == 1 )
					{
						// Jingle 50 plays at frame_ 1, and the BGM slot is not recomputed in this
						// state.
						apdat_.PlayJingle( 50 );
					}
					
					// The kyodaika_ flag makes this block run once. Each resident's script is
					// cleared and its scale set to GetScale() * 50 / DLGID_TESTLIMIT, and living
					// ones enter state 2. All are moved to GetResidentPosKyodaika slots between
					// the side bar and the bottom bar, and then InitRobot runs.
					if( frame_ >= 90 && !apdat_.stageMap_.kyodaika_ )
					{
						apdat_.stageMap_.kyodaika_ = true;
						for( int i = 0 ; i < apdat_.battleResidents_.Size() ; i++ )
						{
							StageHuman human = (StageHuman)apdat_.battleResidents_.ElementAt(i);
							human.ClearScript();
							human.overwriteScale_ = human.GetScale() * 50/ DLGID_TESTLIMIT;
							if( !human.IsDeath() )
							{
								human.ChangeState( 2 );
							}

							int left = GetSideBarLeft();
							int bottom = GetBottomBarTop();
							
							float[] pos = apdat_.stageMap_.GetResidentPosKyodaika( left , bottom , i , apdat_.battleResidents_.Size() );
							human.x_ = pos[ 0 ];
							human.y_ = pos[ 1 ];
						}
						
						InitRobot();
					}
					
					// At DLGID_TESTLIMIT the fight resumes in state 0; event 64 then runs and the
					// method returns true if that event is not yet recorded.
					if( frame_ >= DLGID_TESTLIMIT )
					{
						ChangeState( 0 );
						if( !apdat_.CheckAlreadyEvent( 64 ) )
						{
							apdat_.ExecEvent( 64 , (string)null , null );
							return true;
						}
					}
				}
				else if( state_ == STATE_COMBO )
				{
					if( frame_ >= 10 )
					{
						// From frame_ 10, one selected entry is handled per 4 frames: frames 10 to
						// 13 give index 0, and 14 to 17 give index 1. Entries that are not type_ 0
						// pointing at a type_ 0 human are skipped. A matching entry strikes on a
						// frame divisible by 4 and then breaks, so entry 0 strikes at 12 and entry
						// 1 at 16.
						int i = ( frame_ - 10 ) / 4;
						for( ; i < comboSelect_.Size() ; i++ )
						{
							ComboRoulette r = (ComboRoulette)comboSelect_.ElementAt( i );
							if( r.type_ == 0 )
							{
								StageHuman attackHuman = (StageHuman)apdat_.battleHumans_.ElementAt( r.id_ );
								if( attackHuman.type_ == 0 )
								{
									if( frame_ % 4 == 0 )
									{
								        StageHuman humanTarget = (StageHuman)apdat_.stageMap_.GetAttackEnemy();
								        if( humanTarget != null )
								        {
											// Damage pits the value of kichi equipment slot 1
											// against the target's defence: param = v/5 - d/6 +
											// (v/2)/(d/5), floored at 0. Then v/8 (integer
											// division) is added, the sum is scaled by
											// (Random(20)+80)/100, and the result is at least 1.
											// With v 100 and d 50: 20 - 8.33 + 5 = 16.67, plus 12
											// gives 28.67, and a roll of 90 yields 25.
											int value = apdat_.kichiEquipData_[1].GetKoukaValue();
									        
									        int defence = humanTarget.GetDefence();
			                                float param = (float)value / 5f - (float)defence / 6f + (float)value / 2f / ((float)defence / 5f);
			                                if (param < 0f)
			                                {
			                                    param = 0f;
			                                }
			                                float num4 = 0f;
			                                num4 += param + (float)(value / 8);
			                                int num5 = AppData.Random( 20 ) + 80;
			                                num4 = (num4 * num5) / 100f;
			                                if (num4 < 1f)
			                                {
			                                    num4 = 1f;
			                                }
			                                int num6 = (int)num4;

					                        humanTarget.Damage( attackHuman , num6 , true , false , true , false );
					                        // specialDamage_ adds up the combo's total on the
					                        // target, and specialDamageFrame_ restarts at 60 on
					                        // every hit.
					                        humanTarget.specialDamage_ += num6;
					                        humanTarget.specialDamageFrame_ = 60;
								        }
									}
									break;
								}
							}
						}
						// Past the last entry, a 20-frame wait starts once. When it runs out,
						// state 0 resumes with the same giant-boss check as state 8.
						if( i >= comboSelect_.Size() && comboWaitFrame_ <= 0 )
						{
							comboWaitFrame_ = 20;
						}
					}
					if( comboWaitFrame_ > 0 )
					{
						comboWaitFrame_--;
						if( comboWaitFrame_ == 0 )
						{
							ChangeState( 0 );
							if( apdat_.stageMap_.GetAliveEnemyList().Size() == 0 )
							{
								StageHuman boss = apdat_.stageMap_.GetBoss();
								if( boss != null && !apdat_.stageMap_.kyodaika_ && apdat_.currentStage_.Check( 2 ) )
								{
									boss.ToKyodaika();
								}
							}
						}
					}
				}
				else if( state_ == 10 )
				{
					// comboFrame_ counts down; it is set to 200 when the roulette is built and cut
					// by enemy picks. At 0 every selected entry's frame_ is set to 10 and
					// STATE_COMBO begins.
					if( comboFrame_ > 0 )
					{
						comboFrame_--;
					}
					else
					{
						for( int i = 0 ; i < comboSelect_.Size() ; i++ )
						{
							ComboRoulette r = (ComboRoulette)comboSelect_.ElementAt( i );
							r.frame_ = 10;
						}
						ChangeState( STATE_COMBO );
					}
					
					for( int i = 0 ; i < comboSelect_.Size() ; i++ )
					{
						ComboRoulette r = (ComboRoulette)comboSelect_.ElementAt( i );
						r.frame_ = ( r.frame_ + 1 ) % int.MaxValue;
					}
					
					for( int i = 0 ; i < comboRoulette_.Size() ; i++ )
					{
						ComboRoulette r = (ComboRoulette)comboRoulette_.ElementAt(i);
						// Each roulette slot turns 10 degrees per call, a full turn every 36
						// calls.
						r.r0_ = ( r.r0_ + 10f ) % 360;
					}
					
					if( frameCount == 0 && canvas_.CheckKeyPulse( 1048576 ) )
					{
						// A press picks the slot whose angle is closest to 90, with the earlier
						// slot winning ties. For example, slots at 80 and 100 are equally near, so
						// the first in the list is kept.
						ComboRoulette maxAngleRoulette = null;
						for( int i = 0 ; i < comboRoulette_.Size() ; i++ )
						{
							ComboRoulette rCur = (ComboRoulette)comboRoulette_.ElementAt(i);
							if( maxAngleRoulette == null )
							{
								maxAngleRoulette = rCur;
							}
							else
							{
								float maxDis = JMath.Abs( maxAngleRoulette.r0_ - 90 );
								float curDis = JMath.Abs( rCur.r0_ - 90 );
								if( curDis < maxDis )
								{
									maxAngleRoulette = rCur;
								}
							}
						}
						
						comboSelect_.AddElement( maxAngleRoulette );
						if( maxAngleRoulette.type_ == 0 )
						{
							StageHuman humanTarget = (StageHuman)apdat_.battleHumans_.ElementAt( maxAngleRoulette.id_ );
							// Picking a slot that points at a type_ 1 human cuts comboFrame_ by
							// 20, not below 0, and plays SE 44; other picks play SE 43.
							if( humanTarget.type_ == 1 )
							{
								comboFrame_ = AppData.ClampMin( comboFrame_ - 20 , 0 );
								apdat_.PlaySe( 44 );
							}
							else
							{
								apdat_.PlaySe( 43 );
							}
						}

						Vector<StageHuman> enemyList = apdat_.stageMap_.GetAliveEnemyList();
						if( enemyList.Size() > 0 )
						{
							// After each press, two slots are turned toward enemies. From a random
							// start the scan walks the ring: with 12 slots, start 5 checks 5 to 11
							// and then 0 to 4. It replaces the first slot of type_ 1, or whose
							// human is not type_ 1, with a new entry for a random living enemy at
							// the same angle.
							for( int i = 0 ; i < 2 ; i++ )
							{
								int rndComboSpace = AppData.Random( comboRoulette_.Size() );
								for( int j = 0 ; j < comboRoulette_.Size() ; j++ )
								{
									int j2 = ( rndComboSpace + j ) % comboRoulette_.Size();
									ComboRoulette rCur = (ComboRoulette)comboRoulette_.ElementAt( j2 );
									StageHuman humanCur = null;
									if( rCur.type_ == 0 )
									{
										humanCur = (StageHuman)apdat_.battleHumans_.ElementAt( rCur.id_ );
									}
									if( rCur.type_ == 1 || humanCur.type_ != 1 )
									{
										StageHuman targetEnemy = (StageHuman)enemyList.ElementAt( AppData.Random( enemyList.Size() ) );
										comboRoulette_.RemoveElementAt( j2 );
										ComboRoulette r = new ComboRoulette();
										r.id_ = apdat_.battleHumans_.IndexOf( targetEnemy );
										r.r0_ = rCur.r0_;
										comboRoulette_.InsertElementAt( r , j2 );
										break;
									}
								}
							}
						}
					}
				}
				
				// ステージ状態更新
				if( state_ != STATE_HAZIMETE_HENSHIN && state_ != 6 )
				{
					// The stage map and battle humans update in every listed state except
					// STATE_HAZIMETE_HENSHIN and 6, so the field is frozen during those two.
					// lockSubSecond_ counts down here to 0.
					apdat_.stageMap_.Update();
					if( apdat_.stageMap_.lockSubSecond_ > 0 )
					{
						apdat_.stageMap_.lockSubSecond_--;
					}
					
					// During states 7, 8, 10 and STATE_COMBO, type_ 1 humans not taking damage are
					// held still. In state 9, type_ 0 humans are held while they are rescaled.
					for( int i = 0 ; i < apdat_.battleHumans_.Size() ; i++ )
					{
						StageHuman battleHuman = apdat_.battleHumans_.ElementAt(i);
						
						// ダメージ時の動きなら、以下の行動パターンは抜ける
						if (battleHuman.type_ == 1 && ((state_ == 7 || state_ == 8 || state_ == 10 || state_ == STATE_COMBO) && !battleHuman.IsDamageState()))
						{
							continue;
						}
						if (battleHuman.type_ == 0 && state_ == 9)
						{
							continue;
						}
						battleHuman.Control();

						if( battleHuman.type_ == 0 )
						{
							// 初めての変身
							if( !apdat_.CheckAlreadyEvent( 18 ) && battleHuman.GetHenshinPoint() >= battleHuman.GetHenshinPointMax() && battleHuman.human_.GetBodyEquipData() != null )
							{
								apdat_.ExecEvent( 18 , (string)null , null );
							}
							
							// 初めてのMP満タン
							if( !apdat_.CheckAlreadyEvent( 19 ) && battleHuman.GetMp() == battleHuman.GetMpMax() )
							{
								apdat_.ExecEvent( 19 , (string)null , null );
							}
						}
					}
					
					// When a skill human exists outside states 7, 8 and 9, the other humans not
					// taking damage run only their delay script, effects, parameters and effect
					// counters. Only the skill human and those taking damage get a full Update.
					StageHuman kouyoSkillHuman = apdat_.stageMap_.GetSkillHuman();
					for( int i = 0 ; i < apdat_.battleHumans_.Size() ; i++ )
					{
						StageHuman battleHuman = apdat_.battleHumans_.ElementAt(i);
						
						if( battleHuman.type_ == 1 )
						{
							if( state_ == 7 || state_ == 8 || state_ == 10 || state_ == STATE_COMBO )
							{
								if( !battleHuman.IsDamageState() )
								{
									// Held type_ 1 humans still advance their effects, so
									// animations on them keep playing.
									apdat_.UpdateEffect( int.MaxValue , battleHuman.effects_ );
									continue;
								}
							}
						}
						if( battleHuman.type_ == 0 && state_ == 9 )
						{
							continue;
						}

						if( state_ != 7 && state_ != 8 && state_ != 9 && kouyoSkillHuman != null && kouyoSkillHuman != battleHuman && !battleHuman.IsDamageState() )
						{
							// 遅延スクリプト実行
							battleHuman.Script( battleHuman.delayScript_ );
							
							// エフェクト更新
							if (battleHuman.effects_ != null)
							{
								apdat_.UpdateEffect( int.MaxValue , battleHuman.effects_ );
							}
							
							// パラメータ更新
							battleHuman.UpdateParameter();
							if( battleHuman.hpEffFrame_ > 0 )
							{
								battleHuman.hpEffFrame_--;
							}
							if( battleHuman.hpEffFrame2_ > 0 )
							{
								battleHuman.hpEffFrame2_--;
							}
							if( battleHuman.mpEffFrame_ > 0 )
							{
								battleHuman.mpEffFrame_--;
							}
						}
						else
						{
							battleHuman.Update();
						}
					}

					// キチメカ更新
					if( state_ == 0 && kouyoSkillHuman == null )
					{
						// Kichi equipment updates only in state 0 while no skill human is set.
						for( int i = 0 ; i < apdat_.kichiEquipData_.Length ; i++ )
						{
							if( apdat_.kichiEquipData_[ i ] == null )
							{
								continue;
							}
							apdat_.kichiEquipData_[ i ].Update();
						}
					}
				}
				
				if( state_ == 0 )
				{
					// コンボ時間更新
					if( apdat_.stageMap_.comboFrame_ > 0 && apdat_.stageMap_.GetSkillHuman() == null )
					{
						// The combo window shrinks by one per call while no skill human is set.
						// When it runs out, the remembered element and the combo count reset,
						// which turns off the element-matching pass in attacker selection.
						apdat_.stageMap_.comboFrame_--;
						if( apdat_.stageMap_.comboFrame_ <= 0 )
						{
							apdat_.stageMap_.comboLastAttackElement_ = -1;
							apdat_.stageMap_.comboNum_ = 0;
						}
					}
					
					if( apdat_.stageMap_.comboNum_ > 1 && !apdat_.CheckAlreadyEvent( 139 ) )
					{
						apdat_.ExecEvent( 139 , (string)null , null );
					}
					
					// ボスの死んだアニメーションのガード
					for( int i = 0 ; i < apdat_.battleHumans_.Size() ; i++ )
					{
						// A human in state 7 whose own frame_ reaches 90 hands over to
						// STATE_BOSS_DEATH, and any human in state 20 starts
						// STATE_KYODAI_BOSS_DEATH at once; both return true.
						StageHuman human = apdat_.battleHumans_.ElementAt(i);
						if( human.state_ != 7 )
						{
							continue;
						}
						if( human.frame_ >= 90 )
						{
							ChangeState( STATE_BOSS_DEATH );
							return true;
						}
					}
					
					// ボスの死んだアニメーションのガード（巨大化対応）
					for( int i = 0 ; i < apdat_.battleHumans_.Size() ; i++ )
					{
						StageHuman human = apdat_.battleHumans_.ElementAt(i);
						if( human.state_ != 20 )
						{
							continue;
						}
						ChangeState( STATE_KYODAI_BOSS_DEATH );
						return true;
					}
					
					// For visible, living humans: type_ 1 humans whose body equipment passes check
					// 8 or 16 trigger events 30 and 31. Other humans in a pinch trigger event 27.
					// Each event runs only while not yet recorded.
					for( int i = 0 ; i < apdat_.battleHumans_.Size() ; i++ )
					{
						StageHuman human = apdat_.battleHumans_.ElementAt(i);
						
						if( !human.Visible() || human.IsDeath() ) {
							continue;
						}

						if ( human.type_ == 1 ) {
							EquipData ed = human.human_.GetBodyEquipData();

							if( ed != null ) {
								if ( ed.Check( 8 ) && !apdat_.CheckAlreadyEvent( 30 ) ) {
									apdat_.ExecEvent( 30 , null , null );
								}
								
								if( ed.Check( 16 ) && !apdat_.CheckAlreadyEvent( 31 ) )
								{
									apdat_.ExecEvent( 31 , null , null );
								}
							}
						}
						else{
							if( human.IsPinch() )
							{
								if( !apdat_.CheckAlreadyEvent( 27 ) )
								{
									apdat_.ExecEvent( 27 , (string)null , null );
								}
							}
						}
					}
				}
	        }
			// Soft label 3 pops the form from any state, after the phase logic has run.
			if( apdat_.IsPushSoftLabel( 3 ) )
			{
				return Pop();
			}

			if( frameCount == 0 )
			{
				// キチメカ使用
				int i = menuCommand_;
				// The command is taken and cleared before use, so a queued menuCommand_ acts once,
				// and only on a frameCount-0 call; -1 means nothing is queued.
				menuCommand_ = -1;

				if( i != -1 )
				{
					IncrementTouchCount();
					KichiEquipData equip = apdat_.kichiEquipData_[ i ];
					
					// Equipment passing check 2 uses gattaiWazaPoint_, which must be at least 300.
					// The points drop to 0 and skill effect 2 is removed from living residents.
					// Without check 65536, state 7 plays the attack; otherwise the roulette for
					// state 10 is built. Below 300 no points are spent and no sound plays.
					if( equip.Check( 2 ) )
					{
						if( apdat_.GetGattaiWazaData().gattaiWazaPoint_ >= 300 )
						{
							apdat_.PlaySe( 35 );
							apdat_.GetGattaiWazaData().gattaiWazaPoint_ = 0;
							
							// スキルを消す
							Vector<StageHuman> hs = apdat_.stageMap_.GetAliveResidentList();
							for( int j = 0 ; j < hs.Size() ; j++ )
							{
								StageHuman human = (StageHuman)hs.ElementAt(j);
								human.RemoveSkillKouka( 2L );
							}
							
							if( !equip.Check( 65536 ) )
							{
								ChangeState( 7 );
							}
							else
							{
								comboRoulette_ = new Vector<ComboRoulette>();
								comboSelect_ = new Vector<ComboRoulette>();

								// ルーレット生成
								int comboNum = FEED_IN_OUT_FRAME;
								// comboNum slots (FEED_IN_OUT_FRAME of them) are spaced evenly
								// from 90 degrees, each given a random living resident. With 12
								// slots the angles are 90, 120, ..., 60.
								hs = apdat_.stageMap_.GetAliveResidentList();
								for( int j = 0 ; j < comboNum ; j++ )
								{
									float r0 = ( 90f + ( 360f / comboNum ) * j ) % 360f;
									StageHuman targetHuman = (StageHuman)hs.ElementAt( AppData.Random( hs.Size() ) );
									ComboRoulette roulette = new ComboRoulette();
									roulette.id_ = apdat_.battleHumans_.IndexOf( targetHuman );
									roulette.r0_ = r0;
									comboRoulette_.AddElement( roulette );
								}
								
								// 敵がいたら敵連結ゾーンを作る
								Vector<StageHuman> enemys = apdat_.stageMap_.GetAliveEnemyList();
								for( int j = 0 ; j < enemys.Size() ; j++ )
								{
									StageHuman targetEnemy = (StageHuman)enemys.ElementAt( j );
									// Each enemy gets two slots. The first probe starts at Size /
									// (enemies * 2) * j, so 12 slots and 2 enemies start enemy 0
									// at 0 and enemy 1 at 3. It steps by a random r until it finds
									// a slot whose human is not type_ 1.
									int i0 = comboRoulette_.Size() / ( enemys.Size()*2 ) * j;
									int r = AppData.Random( comboRoulette_.Size() );
									for( int k = 0 ; k < comboRoulette_.Size() ; k++ )
									{
										ComboRoulette roulette = (ComboRoulette)comboRoulette_.ElementAt( i0 );
										StageHuman humanCur = (StageHuman)apdat_.battleHumans_.ElementAt( roulette.id_ );
										if( humanCur.type_ != 1 )
										{
											roulette.id_ = apdat_.battleHumans_.IndexOf( targetEnemy );
											break;
										}
										i0 = ( i0 + r + comboRoulette_.Size() ) % comboRoulette_.Size();
									}
									
									i0 = ( i0 + comboRoulette_.Size()/2 ) % enemys.Size();
									r = AppData.Random( comboRoulette_.Size() );
									for( int k = 0 ; k < comboRoulette_.Size() ; k++ )
									{
										ComboRoulette roulette = (ComboRoulette)comboRoulette_.ElementAt( i0 );
										StageHuman humanCur = (StageHuman)apdat_.battleHumans_.ElementAt( roulette.id_ );
										if( humanCur.type_ != 1 )
										{
											roulette.id_ = apdat_.battleHumans_.IndexOf( targetEnemy );
											break;
										}
										i0 = ( i0 + r + comboRoulette_.Size() ) % comboRoulette_.Size();
									}
								}

								// State 10 runs for 200 frames before the strikes begin, less 20
								// for each enemy slot picked.
								comboFrame_ = 200;
								ChangeState( 10 );
							}
							
							// Event 33 runs after the first combined attack that had enough
							// points.
							if( !apdat_.CheckAlreadyEvent( 33 ) )
							{
								apdat_.ExecEvent( 33 , (string)null , null );
							}
						}
					}
					else
					{
						// 回復系は、異常解除してないと使えない
						if( BitUtil.Check( equip.flag_ , 16 ) && BitUtil.Check( equip.flag_ , 32 ) )
						{
							// A recovery item returns true before its cost is paid when no
							// robot-list resident has the matching condition. Bits 16 and 32
							// together need IsDoku or IsPiyoPiyo, bit 16 alone needs IsDoku, and
							// bit 32 alone needs IsPiyoPiyo.
							bool ok = false;
							Vector<StageHuman> v = apdat_.stageMap_.GetAliveResidentRobotList();
							for( int j = 0 ; j < v.Size() ; j++ )
							{
								StageHuman battleHuman = (StageHuman)v.ElementAt( j );
								if( battleHuman.IsDoku() || battleHuman.IsPiyoPiyo() )
								{
									ok = true;
									break;
								}
							}
							if( !ok )
							{
								return true;
							}
						}
						else if( BitUtil.Check( equip.flag_ , 16 ) )
						{
							bool ok = false;
							Vector<StageHuman> v = apdat_.stageMap_.GetAliveResidentRobotList();
							for( int j = 0 ; j < v.Size() ; j++ )
							{
								StageHuman battleHuman = (StageHuman)v.ElementAt( j );
								if( battleHuman.IsDoku() )
								{
									ok = true;
									break;
								}
							}
							if( !ok )
							{
								return true;
							}
						}
						else if( BitUtil.Check( equip.flag_ , 32 ) )
						{
							bool ok = false;
							Vector<StageHuman> vb = apdat_.stageMap_.GetAliveResidentRobotList();
							for( int j = 0 ; j < vb.Size() ; j++ )
							{
								StageHuman battleHuman = (StageHuman)vb.ElementAt( j );
								if( battleHuman.IsPiyoPiyo() )
								{
									ok = true;
									break;
								}
							}
							if( !ok )
							{
								return true;
							}
						}

						// コスト
						if( apdat_.GetResearchPoint() < equip.cost_ )
						{
							// Without enough research points the item is refused: event 63 runs if
							// not yet recorded, a message dialog is pushed, and nothing is
							// deducted.
							if( !apdat_.CheckAlreadyEvent( 63 ) )
							{
								apdat_.ExecEvent( 63 , (string)null , null );
							}
							return Push( SubForm.MakeDialog( LT("お肉が足りません。") ) );
						}
						// The cost is paid before any of the effects below are applied.
						apdat_.SubResearchPoint( equip.cost_ );
						
						// 初期キチメカ使用
						if( !apdat_.CheckAlreadyEvent( 62 ) && !BitUtil.Check( equip.flag_ , 2 ) )
						{
							apdat_.ExecEvent( 62 , (string)null , null );
						}
						
						// Bit 8 with exactly five residents alive fills their MP and enters state
						// 6, which transforms the team together. With any other count, each living
						// resident transforms on its own.
						if( BitUtil.Check( equip.flag_ , 8 ) )
						{
							Vector<StageHuman> v = apdat_.stageMap_.GetAliveResidentList();
							if( v.Size() == 5 )
							{
								for( int j = 0 ; j < v.Size() ; j++ )
								{
									StageHuman human = (StageHuman)v.ElementAt( j );
									human.AddMp( human.GetMpMax() );
								}
								ChangeState( 6 );
							}
							else
							{
								for( int j = 0 ; j < v.Size() ; j++ )
								{
									StageHuman human = (StageHuman)v.ElementAt( j );
									human.Henshin();
								}
							}
						}
						apdat_.PlaySe( 35 );
					}
					
					// 対象：味方
					if( BitUtil.Check( equip.flag_ , 64 ) )
					{
						// The effect blocks from here on sit outside the if/else above, so they
						// apply to any command that gets this far. Bit 64 heals the robot list by
						// GetKoukaValue, with animation delays stepping by 4 per resident.
						Vector<StageHuman> v = apdat_.stageMap_.GetAliveResidentRobotList();
						for( int j = 0 ; j < v.Size() ; j++ )
						{
							StageHuman battleHuman = (StageHuman)v.ElementAt( j );
							int value = equip.GetKoukaValue();
							battleHuman.AddParamKaihuku( value , 6 );

							apdat_.AddEffectStageObjAnimation( battleHuman.effects_ , 45 , (int)battleHuman.x_ , (int)battleHuman.y_+ battleHuman.headOffY_ / 2 , j*4 );
							apdat_.AddEffectStageObjAnimation( battleHuman.effects_ , 67 , (int)battleHuman.x_ , (int)battleHuman.y_ , j*4+6 );
							apdat_.AddEffectKaihuku( battleHuman.effects_ , (int)battleHuman.x_ , (int)battleHuman.y_+ battleHuman.headOffY_ / 2 , value , 25 , j*4+6+10 );
						}
					}
					if( BitUtil.Check( equip.flag_ , 512 ) )
					{
						// Bit 512 heals type_ 0 humans and, before the team has grown, puts them
						// back at their GetResidentPos slots. The appended wait of j*4+6 matches
						// the healing delay, after which the script puts the human in state 2.
						for( int j = 0 ; j < apdat_.battleHumans_.Size() ; j++ )
						{
							StageHuman battleHuman = (StageHuman)apdat_.battleHumans_.ElementAt( j );
							if( battleHuman.type_ != 0 )
							{
								continue;
							}
							int value = equip.GetKoukaValue();
							battleHuman.AddParamKaihuku( value , j*4+6 );
							if( !apdat_.stageMap_.kyodaika_ )
							{
								float[] pos = StageMap.GetResidentPos( j , apdat_.battleResidents_.Size() );
								battleHuman.x_ = pos[ 0 ];
								battleHuman.y_ = pos[ 1 ];
							}

							apdat_.AddEffectStageObjAnimation( battleHuman.effects_ , 45 , (int)battleHuman.x_ , (int)battleHuman.y_+ battleHuman.headOffY_ / 2 , j*4 );
							apdat_.AddEffectStageObjAnimation( battleHuman.effects_ , 67 , (int)battleHuman.x_ , (int)battleHuman.y_ , j*4+6 );
							apdat_.AddEffectKaihuku( battleHuman.effects_ , (int)battleHuman.x_ , (int)battleHuman.y_+ battleHuman.headOffY_ / 2 , value , 25 , 0 );
							
							// 遅延する分を上書きする
							battleHuman.AddCommandWait( battleHuman.script_ , j*4+6 );
							battleHuman.AddCommandState( battleHuman.script_ , 2 );
						}
					}
					// 対象：味方（ロボット）
					if( BitUtil.Check( equip.flag_ , 16 ) && BitUtil.Check( equip.flag_ , 32 ) )
					{
						// Bits 16 and 32 together clear both conditions. Because of the else-if
						// chain, the turn-stop bits 8192 and 16384 are read only when neither 16
						// nor 32 is set.
						Vector<StageHuman> v = apdat_.stageMap_.GetAliveResidentRobotList();
						for( int j = 0 ; j < v.Size() ; j++ )
						{
							StageHuman battleHuman = (StageHuman)v.ElementAt( j );
							battleHuman.AddParamDokuPiyoPiyoKaihuku( 0 );
							apdat_.AddEffectStageObjAnimation( battleHuman.effects_ , 45 , (int)battleHuman.x_ , (int)battleHuman.y_+ battleHuman.headOffY_ / 2 , 0 );
						}
					}
					else if( BitUtil.Check( equip.flag_ , 16 ) )
					{
						Vector<StageHuman> v = apdat_.stageMap_.GetAliveResidentRobotList();
						for( int j = 0 ; j < v.Size() ; j++ )
						{
							StageHuman battleHuman = (StageHuman)v.ElementAt( j );
							battleHuman.AddParamDokuKaihuku( 0 );
							apdat_.AddEffectStageObjAnimation( battleHuman.effects_ , 45 , (int)battleHuman.x_ , (int)battleHuman.y_+ battleHuman.headOffY_ / 2 , 0 );
						}
					}
					else if( BitUtil.Check( equip.flag_ , 32 ) )
					{
						Vector<StageHuman> v = apdat_.stageMap_.GetAliveResidentRobotList();
						for( int j = 0 ; j < v.Size() ; j++ )
						{
							StageHuman battleHuman = (StageHuman)v.ElementAt( j );
							battleHuman.AddParamPiyoPiyoKaihuku( 0 );
							apdat_.AddEffectStageObjAnimation( battleHuman.effects_ , 45 , (int)battleHuman.x_ , (int)battleHuman.y_+ battleHuman.headOffY_ / 2 , 0 );
						}
					}
					// ターンストップ
					else if( BitUtil.Check( equip.flag_ , 8192 ) )
					{
						// Turn-stop items show animation 104 with 211, or 212 for bit 16384, and
						// start equip.effFrame_ from GetKoukaFrame when that is positive.
						Vector<StageHuman> v = apdat_.stageMap_.GetAliveResidentRobotList();
						for( int j = 0 ; j < v.Size() ; j++ )
						{
							StageHuman battleHuman = (StageHuman)v.ElementAt( j );
							apdat_.AddEffectStageObjAnimation( battleHuman.effects_ , 104 , (int)battleHuman.x_ , (int)battleHuman.y_ , 0 );
							apdat_.AddEffectComAnimation( battleHuman.effects_ , 211 , (int)battleHuman.x_ , (int)battleHuman.y_ , 0 );
						}
						if( equip.GetKoukaFrame() > 0 )
						{
							equip.effFrame_ = equip.GetKoukaFrame();
						}
					}
					else if( BitUtil.Check( equip.flag_ , 16384 ) )
					{
						Vector<StageHuman> v = apdat_.stageMap_.GetAliveResidentRobotList();
						for( int j = 0 ; j < v.Size() ; j++ )
						{
							StageHuman battleHuman = (StageHuman)v.ElementAt( j );
							apdat_.AddEffectStageObjAnimation( battleHuman.effects_ , 104 , (int)battleHuman.x_ , (int)battleHuman.y_ , 0 );
							apdat_.AddEffectComAnimation( battleHuman.effects_ , 212 , (int)battleHuman.x_ , (int)battleHuman.y_ , 0 );
						}
						if( equip.GetKoukaFrame() > 0 )
						{
							equip.effFrame_ = equip.GetKoukaFrame();
						}
					}
					
					// スキル
					if( equip.skill_ != -1 )
					{
						// An item with a skill applies that skill to the robot list at
						// GetKoukaValue strength for GetKoukaFrame frames and starts effFrame_.
						// Bits 128, 256, 2048 and 4096 choose which animation goes with it.
						if( equip.GetKoukaFrame() > 0 )
						{
							equip.effFrame_ = equip.GetKoukaFrame();
						}
						
						SkillData skillData = apdat_.skillData_[ equip.skill_ ];
						Vector<StageHuman> v = apdat_.stageMap_.GetAliveResidentRobotList();
						for( int j = 0 ; j < v.Size() ; j++ )
						{
							StageHuman battleHuman = (StageHuman)v.ElementAt( j );
							battleHuman.AddSkillKouka( -1 , equip.GetKoukaValue() , equip.GetKoukaFrame() , skillData.id_ );
	
							if( BitUtil.Check( equip.flag_ , 128 ) )
							{
								apdat_.AddEffectStageObjAnimation( battleHuman.effects_ , 104 , (int)battleHuman.x_ , (int)battleHuman.y_ , 0 );
								apdat_.AddEffectComAnimation( battleHuman.effects_ , 207 , (int)battleHuman.x_ , (int)battleHuman.y_ , 0 );
							}
							else if( BitUtil.Check( equip.flag_ , 256 ) )
							{
								apdat_.AddEffectStageObjAnimation( battleHuman.effects_ , 104 , (int)battleHuman.x_ , (int)battleHuman.y_ , 0 );
								apdat_.AddEffectComAnimation( battleHuman.effects_ , 208 , (int)battleHuman.x_ , (int)battleHuman.y_ , 0 );
							}
							else if( BitUtil.Check( equip.flag_ , 2048 ) )
							{
								apdat_.AddEffectStageObjAnimation( battleHuman.effects_ , 104 , (int)battleHuman.x_ , (int)battleHuman.y_ , 0 );
							}
							else if( BitUtil.Check( equip.flag_ , 4096 ) )
							{
								apdat_.AddEffectStageObjAnimation( battleHuman.effects_ , 104 , (int)battleHuman.x_ , (int)battleHuman.y_ , 0 );
								apdat_.AddEffectComAnimation( battleHuman.effects_ , 210 , (int)battleHuman.x_ , (int)battleHuman.y_ , 0 );
							}
						}
					}
				}
			}
			
			// Reached only by a call that ran to the end: the debug markers go back to -1 before
			// returning true.
			errFunc_ = -1;
			errLine_ = -1;
			return true;
		}
	}
}
