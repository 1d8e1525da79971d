/*
 * Renders one frame of the stage battle screen into the given Graphics. It returns true without
 * drawing while a resume thread runs or while common resources are absent. It returns false when a
 * residue-producing form is stacked above this one and layer 0 holds objects. For the listed
 * states, it queues characters, gauges, balloons, treasures, the cannon panel and background
 * strips as z-sorted objects in layer 3, then sorts and draws them. After that it draws the
 * building-destruction boxes, effects, toolbar, score and state overlays directly. Last, it sorts
 * and draws layer 2, which receives the balloons numbered 1000 or more, and returns true.
 */
using System;
using game;
using data;
using kairo.unity.ui;
using kairo.unity.math;
using kairo.unity.util;
using main;
using kairo.unity.graph;

namespace form
{

	public partial class StageForm : MyFormBase
	{
		/// <summary>
		/// ゲーム画面の描画.
		/// </summary>
		public bool RenderGameScreen(Graphics g, kairo.unity.graphics.Offscreen offscreen) {
			// Nothing is drawn while a resume thread is active; the method returns true without
			// touching g.
			if(apdat_.resumeThread_ != null) {
				return true;
			}
			// Many draws below read resCom_.seb, so a null resCom_ skips the frame, again
			// returning true.
			if(apdat_.resCom_ == null) {
				return true;
			}
			// The residue check runs only when another form is above this one, the offscreen holds
			// an image and no offscreen reset is pending.
			if(!apdat_.IsTopForm(this) && !offscreen.IsEmpty && !resetOffscreen_) { //上に他のフォームがある場合は黒で埋める
				//sub_conversation か dlg_expedition が上にあるときは残像を描画する
				bool enableResidue = false;
				// Walks the forms above this one from the top down, with ownIndex evaluated once.
				// Id 7 enables residue. Id 4 enables it when the form's configData_ row has a
				// positive entry at index 3. The first form of any other id ends the walk, so
				// forms beneath it are never inspected.
				for(int ownIndex = FormManager.GetInstance().GetFormIndex(this), i = FormManager.GetInstance().GetFormsNum() - 1; i > ownIndex; --i) {
					kairo.unity.form.FormBase subform = FormManager.GetInstance().GetForm(i);
					if(subform.GetId() == 7) {
						enableResidue = true;
						break;
					} else if(subform.GetId() == 4) {
						SubForm sub = (SubForm)subform;
						if(SubForm.configData_[sub.type_][3] > 0) {
							enableResidue = true;
							break;
						}
					} else {
						break;
					}
				}
				//残像が存在する場合は、一枚前の状態を描画せずに黒で塗りつぶす
				if(enableResidue && apdat_.GetGameObjectSize(0) > 0) {
					return false;
				}
			}
			// The view starts at the origin and spans the game width, with its height capped at
			// 240. For example, a 320-pixel-tall game view gives VIEW_H 240, while a 200-pixel one
			// keeps 200.
			VIEW_X = 0;
			VIEW_Y = 0;
			VIEW_W = view_.GetGameWidth() - VIEW_X;
			VIEW_H = view_.GetGameHeight();
			if(VIEW_H > 240) {
				VIEW_H = 240;
			}
			// needPaint is false in scene mode, which suppresses the balloons and the DrawEffect
			// pass further down.
			bool needPaint = !sceneMode_;
			// drawOffset is the negated camera position, and it is negated again when passed to
			// DrawEffect and DrawEffectGattaiwazaPoint.
			int drawOffsetX = VIEW_X - camX_;
			int drawOffsetY = VIEW_Y - camY_;
			// The entry origin is saved so SetOrigin can restore it before the side bar and score
			// are drawn.
			int originCorrectX = g.GetOriginX();
			int originCorrectY = g.GetOriginY();
			
			try {
			// All layer-3 work below happens only in these states; for any other state only layer
			// 2 is drawn after the try block.
			if(state_ == 0 || state_ == 4 || state_ == 5 || state_ == 1 || state_ == 2 || state_ == 3 || state_ == 6 || state_ == 7 || state_ == 8 || state_ == 9 || state_ == 10 || state_ == STATE_COMBO || state_ == STATE_BOSS_DEATH || state_ == STATE_HAZIMETE_HENSHIN || state_ == STATE_KYODAI_BOSS_DEATH)
			{
				// bgSebScale dims the background. It is 192 from frame 8 of state 7 and before
				// frame 8 of state 8, 128 while a skill is active, and otherwise 255 (no dimming).
				// Only the normal and kyodaika background branches read it.
				int bgSebScale = 255;
				if(state_ == 7 && frame_ >= 8) {
					bgSebScale = 192;
				} else if(state_ == 8 && frame_ < 8) {
					bgSebScale = 192;
				} else if(apdat_.stageMap_.IsSkill()) {
					bgSebScale = 128;
				}
				int DRAW_X = VIEW_X - camX_;
				int DRAW_Y = VIEW_Y - camY_;
				// The first pass sets each human's draw_ flag, records its position and refreshes
				// paintInfo_ relative to the camera. The second loop relies on draw_ and
				// paintInfo_ being current.
				for(int i = 0; i < apdat_.battleHumans_.Size(); ++i) {
					StageHuman human = apdat_.battleHumans_.ElementAt(i);
					if(!human.Visible()) {
						human.draw_ = false;
						continue;
					}
					human.draw_ = true;
					human.RecordPosition();
					human.UpdatePaintInfo(DRAW_X, DRAW_Y);
				}
				errLine_ = DLGID_TESTLIMIT;
				// Both z-sort layers are emptied before queuing, because this frame refills layer
				// 3 completely and layer 2 with the far balloons.
				apdat_.ClearZSortObjects(3);
				apdat_.ClearZSortObjects(2);
				// SCALE_MAX is the last frame of common sprite 79, which the balloon objects also
				// use; it sizes the balloon bounding rect.
				int SCALE_MAX = apdat_.resCom_.seb[79].GetMaxFrame() - 1;
				//キャラクタ描画
				for(int i = 0; i < apdat_.battleHumans_.Size(); ++i) {
					StageHuman human = apdat_.battleHumans_.ElementAt(i);
					if(!human.draw_) {
						continue;
					}
					// A first paint entry with -1 at index 3 skips this human entirely, including
					// its gauges and balloon.
					if(human.paintInfo_[0][3] == -1) {
						continue;
					}
					int humanY = human.GetDrawY();
					int[] boundingRect = null;
					boundingRect = human.GetBoundingRect();
					if(human.Visible()) {
						for(int paintIndex = 0; paintIndex < human.paintNum_; ++paintIndex) {
							int[] paintInfo = human.paintInfo_[paintIndex];
							// An unset object index (-1) is replaced by the human's position in
							// battleHumans_. Because paintInfo is the human's own array, the write
							// persists into later frames.
							if(paintInfo[1] == -1) {
								paintInfo[1] = i;
							}
							int uiAlpha = 255;
							int additionalOffsetY = 0;
							// Each paint entry is queued as-is, and paintInfo[2] serves as the z
							// value that the gauge and marker objects offset from (+300 to +302,
							// +2000, -1).
							apdat_.InsertGameObject(3, paintInfo[0], paintInfo[1], paintInfo[2], paintInfo[3], paintInfo[4], paintInfo[5], paintInfo[6], 0, -1, uiAlpha);
							// The type-18 object sits one z step behind the body and is shifted
							// down by z_. It is omitted in kyodaika and for the current attack
							// target, which gets its own marker below.
							if(!apdat_.stageMap_.kyodaika_ && apdat_.stageMap_.GetAttackEnemy() != human) {
								apdat_.InsertGameObject(3, 18, paintInfo[1], paintInfo[2] - 1, paintInfo[3], paintInfo[4], paintInfo[5], paintInfo[6] + (int)human.z_, 0, -1, uiAlpha);
							}
							// Character type 1 lifts the gauge 12 pixels.
							int humanBottomOffsetY = 0;
							if(human.GetCharacter().type_ == 1) {
								humanBottomOffsetY = -12;
							}
							//戦闘中、HPを表示する
							bool bPaintHpNumber = false;
							// HP is shown for every human of a type other than 0, and for type-0
							// humans outside states 7 and 8. Kyodaika then hides every gauge, and
							// state 9 hides those of type-1 humans.
							if(human.type_ != 0 || (state_ != 7 && state_ != 8)) {
								bPaintHpNumber = true;
							}
							if(apdat_.stageMap_.kyodaika_) {
								bPaintHpNumber = false;
							} else if(state_ == 9 && human.type_ == 1) {
								bPaintHpNumber = false;
							}
							if(bPaintHpNumber) {
								int humanDrawX = paintInfo[5];
								int humanDrawY = paintInfo[6];
								// Type-0 humans place their gauge at the slot given by
								// GetResidentPos rather than at the sprite. In capture mode the
								// slot shifts right by half the width difference; for example,
								// width 480 against not_capture_width_ 400 moves it 40 pixels.
								if(human.type_ == 0) {
									int resIndex = apdat_.battleResidents_.IndexOf(human);
									var xy = StageMap.GetResidentPos(resIndex, apdat_.battleResidents_.Size());
									humanDrawX = (int)xy[0] + DRAW_X;
									humanDrawY = (int)xy[1] + DRAW_Y;
									if(cfg.MyConfig.IS_CAPTURE) {
										humanDrawX += (surface.GameView.GetInstance().GetGameWidth() - not_capture_width_) / 2;
									}
								}
								apdat_.InsertGameObject(3, 29, human.GetDrawHp(), paintInfo[2] + 300, human.GetHpMax(), human.GetElement(), humanDrawX, humanDrawY + humanBottomOffsetY);
								// kindNum selects the attack-kind icon. The checks run in order,
								// so IsAttackTyokusetsu (1) overrides IsAttackTobidougu (2), which
								// overrides IsAttackKuutyuu (3). When none match, the value stays
								// 0.
								if(touchCnt_ == 0 && human.type_ == 1) {
									int kindNum = 0;
									if(human.IsAttackKuutyuu()) {
										kindNum = 3;
									}
									if(human.IsAttackTobidougu()) {
										kindNum = 2;
									}
									if(human.IsAttackTyokusetsu()) {
										kindNum = 1;
									}
									apdat_.InsertGameObject(3, 4, 0, paintInfo[2] + 302, 199, kindNum, humanDrawX - 22, humanDrawY + humanBottomOffsetY - 12);
									// On a stage of type 0, a rare body equipment adds a marker at
									// the head offset.
									if(apdat_.currentStage_.type_ == 0) {
										EquipData bodyEquipData = human.human_.GetBodyEquipData();
										if(bodyEquipData != null && bodyEquipData.rare_ == 1) {
											apdat_.InsertGameObject(3, 20, 0, paintInfo[2] + 302, 165, 0, humanDrawX, humanDrawY + human.headOffY_);
										}
									}
								}
								if(human.type_ == 0) {
									// The name object sits 27 pixels left of the gauge (17 + 6 +
									// 4) and 3 pixels above it, keyed by the human's battleHumans_
									// index.
									int nameDrawX = humanDrawX - 17 - 6 - 4;
									int nameDrawY = humanDrawY + humanBottomOffsetY - 3;
									apdat_.InsertGameObject(3, 28, apdat_.battleHumans_.IndexOf(human), paintInfo[2] + 301, 0, 0, nameDrawX, nameDrawY);
								}
							}
							//“巨大化中で無敵”を表示
							if(apdat_.stageMap_.kyodaika_ && kairo.unity.util.BitUtil.Check(human.flag_, 8192) && state_ != 9) {
								// Type-1 humans put this panel near the left edge of the centered
								// stage area, and others near its right edge. Its y is 150 +
								// (VIEW_H - 218); for example, 172 when VIEW_H is 240.
								if(human.type_ == 1) {
									apdat_.InsertGameObject(3, 22, human.GetDrawHp(), paintInfo[2] + 2000, human.GetHpMax(), human.GetElement(), 15 + (view_.GetGameWidth() - STAGE_W) / 2 + 61, 150 + (VIEW_H - 218));
								} else {
									apdat_.InsertGameObject(3, 22, human.GetDrawHp(), paintInfo[2] + 2000, human.GetHpMax(), human.GetElement(), (view_.GetGameWidth() - STAGE_W) / 2 + STAGE_W - 122 - 15, 150 + (VIEW_H - 218));
								}
							}
							// The attack target gets a cycling marker whose frame steps every 4
							// draw counts through 4 frames, offset by size * 4. The marker shifts
							// 2 pixels right while damageFrame_ is non-negative, and the head icon
							// bobs one pixel every 10 counts.
							if(!apdat_.stageMap_.kyodaika_ && human.type_ == 1 && state_ != 7 && state_ != 8 && apdat_.stageMap_.GetAttackEnemy() == human) {
								apdat_.InsertGameObject(3, 20, 1, paintInfo[2] - 1, 1, human.GetSize() * 4 + apdat_.drawCounter_ / 4 % 4, paintInfo[5] + (human.damageFrame_ >= 0 ? 2 : 0), paintInfo[6], additionalOffsetY, -1, uiAlpha);
								apdat_.InsertGameObject(3, 4, 0, paintInfo[2] + 1, 83, 3, paintInfo[5], paintInfo[6] + human.headOffY_ + apdat_.drawCounter_ / 10 % 2 - 5, additionalOffsetY, -1, uiAlpha);
							}
							//クリティカル属性変化
							if(human.specialDamageFrame_ > 0) {
								// Levels of 2 or less map to size 0, 3 to 4 map to size 1, and
								// anything higher maps to size 2; for example, a level of 4 gives
								// size 1.
								int keitai = AppData.GetFig(human.specialDamage_); //属性の形態を取得
								int size = 0;
								if(keitai <= 2) {
									size = 0;
								} else if(keitai > 2 && keitai <= 4) {
									size = 1;
								} else {
									size = 2;
								}
								// The icon is centered on the head, 25 pixels above its top.
								int drawX = human.headCenterX_ + DRAW_X;
								int drawY = human.headTopY_ - 25 + DRAW_Y;
								apdat_.InsertGameObject(3, 20, 0, humanY + DRAW_Y + 300, 99, size, drawX, drawY, 0);
								apdat_.InsertGameObject(3, 19, 2, humanY + DRAW_Y + 301, 22, human.specialDamage_, drawX, drawY, 0);
							}
							// For type-0 humans in state 17, only the first alive resident draws
							// the shared effect. Its animated layers appear from frame 20 for
							// effectMaxFrame * 4 frames; with 2 residents, effectMaxFrame is 6, so
							// they show while 20 <= frame_ < 44.
							if(human.type_ == 0 && human.state_ == 17) {
								var besideResidents = apdat_.stageMap_.GetAliveResidentList();
								if(human == besideResidents.FirstElement()) {
									int effectMaxFrame = besideResidents.Size() * 3;
									apdat_.InsertGameObject(3, 20, 0, paintInfo[2] - 3, 23, 0, paintInfo[5] + 16, paintInfo[6] - 12, 0, 0);
									if(human.frame_ >= 20 && human.frame_ < 20 + effectMaxFrame * 4) {
										int effectFrame = human.frame_ % 4;
										apdat_.InsertGameObject(3, 20, 0, paintInfo[2] - 2, 23, effectFrame, paintInfo[5] + 16, paintInfo[6] - 12, 0, 1);
										apdat_.InsertGameObject(3, 20, 0, paintInfo[2] - 1, 23, effectFrame, paintInfo[5] + 16, paintInfo[6] - 12, 0, 2);
									}
								}
							}
						}
					}
					// Balloons are queued only in states 0, 4 and 5, outside scene mode, and when
					// their bounding rect at SCALE_MAX overlaps the view.
					if(human.fukidashiNo_ != -1) {
						//吹き出しをゲージの後ろに表示させる
						if(state_ == 0 || state_ == 4 || state_ == 5) {
							if(needPaint) {
								int drawX = human.paintInfo_[0][5];
								int drawY = human.headTopY_;
								boundingRect = apdat_.GetBRectSeb(apdat_.resCom_.seb[79], drawX, drawY, SCALE_MAX);
								if(BririlinMath.CheckHitRect(VIEW_X, VIEW_Y, VIEW_W, VIEW_H, boundingRect[0], boundingRect[1], boundingRect[2], boundingRect[3])) {
									int zdepth = 3;
									// Balloon numbers of 1000 or more go to layer 2, which is
									// drawn after everything else in this method.
									if(human.fukidashiNo_ >= 1000) {
										zdepth = 2;
									}
									apdat_.InsertGameObject(zdepth, 0, human.fukidashiTime_, humanY + DRAW_Y + 60, 79, human.fukidashiNo_, drawX, drawY);
								}
							}
						}
					}
				}
				//treasure描画
				for(int i = 0; i < apdat_.treasures_.Size(); ++i) {
					int imgseb_ = -1;
					Treasure treasure = apdat_.treasures_.ElementAt(i);
					if(treasure.state_ != 0 && treasure.state_ != 2) {
						continue;
					}
					int drawx = (int)treasure.x_ + DRAW_X;
					int drawy = (int)treasure.y_ - (int)treasure.z_ + DRAW_Y;
					int shadowdrawy = (int)treasure.y_ + DRAW_Y;
					int frame = treasure.frame_;
					// The body uses depth y_ + 2 in screen space, and the shadow and the rare
					// marker follow at +1 and +2. The body is lifted by z_, while the shadow stays
					// at y_.
					int shadowZDepth = (int)treasure.y_ + DRAW_Y + 2;
					int treasureValue = treasure.value_;
					int uiAlpha = 255;
					int additionalOffsetY = 0;
					// Type 0 uses stage sprite 37, with frame 0 in state 0 or 4 and frame 1
					// otherwise.
					if(treasure.type_ == 0) {
						imgseb_ = 37;
						if(treasure.state_ == 0) {
							frame = 0;
						} else if(treasure.state_ == 4) {
							frame = 0;
						} else {
							frame = 1;
						}
						apdat_.InsertGameObject(3, 4, i, shadowZDepth, imgseb_, frame, drawx, drawy, additionalOffsetY, -1, uiAlpha);
						apdat_.InsertGameObject(3, 20, i, shadowZDepth + 1, 0, 0, drawx, shadowdrawy, additionalOffsetY, -1, uiAlpha);
					} else if(treasure.type_ == 1) {
						if(treasure.state_ == 4) {
							int seintai = kairo.unity.graph.Graph.Easing(10, 2, 190, frame, 80);
							if(frame_ % seintai == 0) {
								uiAlpha = 64;
							}
						}
						imgseb_ = 53;
						// Type 1 loops its animation through frame_ modulo the sprite's frame
						// count and passes value_ instead of the list index.
						apdat_.InsertGameObject(3, 4, treasureValue, shadowZDepth, imgseb_, frame % apdat_.resStageObj_.seb[imgseb_].GetMaxFrame(), drawx, drawy, additionalOffsetY, -1, uiAlpha);
						apdat_.InsertGameObject(3, 20, i, shadowZDepth + 1, 0, 0, drawx, shadowdrawy, additionalOffsetY, -1, uiAlpha);
					}
					if(treasure.rare_) {
						apdat_.InsertGameObject(3, 4, i, shadowZDepth + 2, 26, 1, drawx, drawy - 20, additionalOffsetY, -1, uiAlpha);
					}
				}

				//UPDATE23大砲用標準発射タイミングアニメーション
				if(apdat_.stageMap_.taihou_ != null) {
					int basex = GetSideBarRight();
					int drawx = basex - SIDEBAR_W;
					int drawy = VIEW_H - 36 - 1;
					ChipModel model = apdat_.stageMap_.taihou_.GetModel();
					apdat_.stageMap_.taihou_.rotate_ = 180;
					//大砲スライド移動
					drawx += kairo.unity.graph.Graph.Easing(80, 0, 10, apdat_.stageMap_.taihouFrame_, 80);
					if(apdat_.stageMap_.taihouFrame_ >= 90) {
						int move2 = kairo.unity.graph.Graph.Easing(0, 80, 10, apdat_.stageMap_.taihouFrame_ - 90, 80);
						drawx += move2;
					}
					int modelFrame = apdat_.stageMap_.taihouFrame_;
					// Once taihouFrame_ passes the model sprite's frame count, frame 0 is shown.
					if(modelFrame >= apdat_.resChip_.seb[model.seb_].GetMaxFrame()) {
						modelFrame = 0;
					}
					//ボックス描画
					apdat_.InsertGameObject(3, 20, 0, 1024, 33, 0, drawx, drawy);
					apdat_.InsertGameObject(3, 26, model.id_, 1025, model.seb_, modelFrame, drawx - 45, drawy - 5, 0, 0);
					apdat_.InsertGameObject(3, 26, model.id_, 1026, model.seb_, modelFrame, drawx - 45, drawy - 5, 0, 1);
					apdat_.InsertGameObject(3, 26, model.id_, 1027, model.seb_, modelFrame, drawx - 45, drawy - 5, 0, 2);
					//ゲージ描画
					apdat_.InsertGameObject(3, 20, 0, 1028, 4, 5, drawx - SIDEBAR_W, drawy - 50, 0, 0);
					if(model.id_ == 55) {
						// The flame starts 30 frames into taihouFrame_ and is drawn only while
						// that index is within the frame count of resGame_ sprite 97; each model
						// id variant applies the same timing.
						int flameNo = apdat_.stageMap_.taihouFrame_ - 10 - 20;
						if(flameNo >= 0 && flameNo < apdat_.resGame_.seb[97].GetMaxFrame()) {
							apdat_.InsertGameObject(3, 3, 0, 1029, 97, flameNo, drawx - 25, drawy - 5 - 26);
						}
					} else if(model.id_ == 56) {
						int flameNo = apdat_.stageMap_.taihouFrame_ - 10 - 20;
						if(flameNo >= 0 && flameNo < apdat_.resGame_.seb[97].GetMaxFrame()) {
							apdat_.InsertGameObject(3, 3, 0, 1029, DLGID_STAGE_CLEAR, flameNo, drawx - 25 - PINCH_SACLE_PADDING, drawy - 5 - 24);
						}
					}
					else if(model.id_ == 184)
					{
						int flameNo = apdat_.stageMap_.taihouFrame_ - 10 - 20;
						if (flameNo >= 0 && flameNo < apdat_.resGame_.seb[97].GetMaxFrame())
						{
							apdat_.InsertGameObject(3, 3, 0, 1029, DLGID_STAGE_CLEAR, flameNo, drawx - 25 - PINCH_SACLE_PADDING, drawy - 5 - 24);
						}
					}

				}
				int bottomBarTop = GetBottomBarTop();
				// During combos, from frame 8 of state 7 and before frame 8 of state 8, sprite 5
				// is tiled across the view by its own width. Sprite 6 scrolls left by
				// PINCH_SACLE_PADDING pixels per frame, wrapping at its width.
				if(state_ == STATE_COMBO || (state_ == 7 && frame_ >= 8) || (state_ == 8 && frame_ < 8)) { //混合技中、城域アタック技は背景を明るくする
					for(int i = 0; i < VIEW_W;) {
						apdat_.InsertGameObject(3, 20, 1, 0, 5, 0, i, (VIEW_H - 240) / 2, 0); //background
						i += apdat_.resStageObj_.seb[5].GetBoundingRect()[2];
					}
					int bgW = apdat_.resStageObj_.seb[6].GetBoundingRect()[2];
					int leftx = frame_ * PINCH_SACLE_PADDING % bgW;
					apdat_.InsertGameObject(3, 20, 1, 1, 6, 0, -leftx, (VIEW_H - 240) / 2, 0); //background
				}
				else if(!apdat_.stageMap_.kyodaika_) {
					int bgAlpha = 255;
					int uiAlpha = 0;
					if(bgSebScale != 255) {
						bgAlpha = bgSebScale;
						uiAlpha = 16;
					}
					int i = apdat_.stageMap_.bgSebId_;
					for(int x = 0; x < GetGameWidth(); x += 120) {
						apdat_.InsertGameObject(3, 15, 0, 0, i, 0, x, bottomBarTop, uiAlpha, 0, bgAlpha);
					}
				} else {
					int bgAlpha = 255;
					int uiAlpha = 0;
					if(bgSebScale != 255) {
						bgAlpha = bgSebScale;
						uiAlpha = 16;
					}
					int i = 200;
					for(int x = 0; x < GetGameWidth(); x += 120) {
						apdat_.InsertGameObject(3, 15, 0, 0, i, 0, x, bottomBarTop, uiAlpha, 0, bgAlpha);
					}
					for(int x = GetSideBarLeft() - 120; x + 120 >= 0; x -= 120) {
						apdat_.InsertGameObject(3, 15, 0, 500, i, 0, x, bottomBarTop, uiAlpha, 1, bgAlpha);
					}
				}
				if(apdat_.stageMap_.backSeb_ != -1) {
					// The back layer fades in over the first 10 frames of backFrame_ and switches
					// to a fade-out from backFrameEnd_ - 10. The render mode returns to normal
					// after the tiles are queued.
					int alpha = kairo.unity.graph.Graph.Easing(0, 255, 10, apdat_.stageMap_.backFrame_, 80);
					if(alpha != 0) {
						if(apdat_.stageMap_.backFrame_ >= apdat_.stageMap_.backFrameEnd_ - 10) {
							alpha = kairo.unity.graph.Graph.Easing(255, 0, 10, apdat_.stageMap_.backFrame_ - 10, 80);
						}
						g.SetRenderMode(1, alpha, 255 - alpha);
						int bottomBarTop2 = GetBottomBarTop();
						for(int n = 0; n < GetGameWidth(); n += FEED_IN_OUT_FRAME) {
							apdat_.InsertGameObject(3, 20, 0, 10, apdat_.stageMap_.backSeb_, 0, n, bottomBarTop2, 0, -1, alpha);
						}
						g.SetRenderMode(0, 255, 0);
					}
				}
				// The front layer starts once backFrame_ reaches 10. Each tile's frame is offset
				// by 4 per tile, so neighbouring tiles are out of phase; for example, tile 2 at
				// backFrame_ 20 uses 28 modulo the sprite's frame count.
				if(apdat_.stageMap_.frontSeb_ != -1 && apdat_.stageMap_.backFrame_ >= 10) {
					int alpha = 255;
					if (apdat_.stageMap_.backFrame_ >= apdat_.stageMap_.backFrameEnd_ - 10)
					{
						alpha = kairo.unity.graph.Graph.Easing(255, 0, 10, apdat_.stageMap_.backFrame_ - 10, 80);
					}
					if (alpha != 0) {
						g.SetRenderMode(1, alpha, 255 - alpha);
						int bottomBarTop2 = GetBottomBarTop();
						int count = 0;
						for(int n = 0; n < GetGameWidth(); n += FEED_IN_OUT_FRAME) {
							int frame = (count * 4 + apdat_.stageMap_.backFrame_) % apdat_.resStageObj_.seb[apdat_.stageMap_.frontSeb_].GetMaxFrame();
							apdat_.InsertGameObject(3, 20, 0, 600, apdat_.stageMap_.frontSeb_, frame, n, bottomBarTop2, 0, -1, 255);
							++count;
						}
						g.SetRenderMode(0, 255, 0);
					}
				}
				//ラスト住民ボス表示
				if(!apdat_.currentStage_.IsClear() && !apdat_.currentStage_.IsClearHard() && !apdat_.currentStage_.IsClearVeryHard() && apdat_.stageMap_.IsBoss() && apdat_.currentStage_.chara_ != -1 && !apdat_.stageMap_.kyodaika_) {
					//表示位置はボトムツールバーの上
					int drawX = (view_.GetGameWidth() - STAGE_W) / 2 + 28;
					int drawY = VIEW_H - 36 - SIDEBAR_W;
					apdat_.InsertGameObject(3, 25, apdat_.currentStage_.chara_, FEED_IN_OUT_FRAME, 21, 0, drawX, drawY, 0, -1, 255);
					apdat_.InsertGameObject(3, 20, 0, 31, 36, 0, drawX, drawY, 0, -1, 255);
					apdat_.InsertGameObject(3, 0, 0, 32, 79, 34, drawX, drawY - 32 + update_ / 10 % 2);
				}
				// Layer 3 is sorted once, then drawn twice: first with all bits except 192, then
				// with 192.
				apdat_.Zsort(3);
				apdat_.DrawZSortObjects(g, 3, BitUtil.Off(int.MaxValue, 192));
				apdat_.DrawZSortObjects(g, 3, 192);
				//大砲破壊
				for(int i = apdat_.stageMap_.effectDestructBuilding_.Size() - 1; i >= 0; --i) {
					int[] data = apdat_.stageMap_.effectDestructBuilding_.ElementAt(i);
					int destroyBuildingFrameCounter = data[3];
					Map centerMap = apdat_.scene_.GetCenterMap();
					MapChip mapChip = centerMap.mapchips_[data[1]][data[0]];
					Building building = mapChip.GetBuilding();
					Human humanEnemy = apdat_.GetHuman(data[2]);
					if(building == null) {
						continue;
					}
					int drawx = 0;
					int drawy = VIEW_H - 36 - 1;
					ChipModel model = building.GetModel();
					drawx -= kairo.unity.graph.Graph.Easing(80, 0, 10, destroyBuildingFrameCounter, 80);
					if(destroyBuildingFrameCounter >= 90) {
						int move2 = kairo.unity.graph.Graph.Easing(0, 80, 10, destroyBuildingFrameCounter - 90, 80);
						drawx -= move2;
					}
					//ボックス描画
					apdat_.InsertGameObject(3, 20, 0, 1024, 33, 1, drawx, drawy);
					apdat_.resStageObj_.seb[33].DrawFrame(g, drawx, drawy, apdat_.resStageObj_.img, 1);
					// The box frame's bounding rect sizes the clip, keeping the chip 2 pixels
					// inside its border until PopImageClip.
					short[] rect = apdat_.resStageObj_.seb[33].GetBoundingRect(1);
					int chipDrawX = drawx + rect[2] / 2 - FEED_IN_OUT_FRAME;
					int chipDrawY = drawy - 15;
					int chipScale = DLGID_TESTLIMIT;
					// Models at least 4 chips wide use chipScale 50 and sit on the box's baseline.
					if(model.GetWidthNum() >= 4) {
						chipScale = 50;
						chipDrawY = drawy;
						chipDrawX = drawx + rect[2] / 2 - FEED_IN_OUT_FRAME * chipScale / DLGID_TESTLIMIT;
					}
					g.PushImageClip(drawx + 2, drawy - rect[3] + 2, rect[2] - 4, rect[3] - 4);
					// Before frame 50 the intact model is drawn. From frame 50, every chip cell is
					// overdrawn with frame 3 of the first chip model, then resGame_ sprite 5 plays
					// once per cell while its frames last.
					if(destroyBuildingFrameCounter < 50) {
						apdat_.DrawChipModel(g, model, chipDrawX, chipDrawY, model.frame_, chipScale);
					} else {
						for(int y = model.GetHeightNum() - 1; y >= 0; --y) {
							for(int x = model.GetWidthNum() - 1; x >= 0; --x) {
								int dx = chipDrawX - x * (FEED_IN_OUT_FRAME * chipScale) / DLGID_TESTLIMIT;
								int dy = chipDrawY - y * (15 * chipScale) / DLGID_TESTLIMIT;
								apdat_.resChip_.seb[apdat_.chipModels_[0].seb_].DrawFrame(g, dx, dy, apdat_.resChip_.img, 3);
							}
						}
						int endFrame = destroyBuildingFrameCounter - 50;
						if(endFrame < apdat_.resGame_.seb[5].GetMaxFrame()) {
							for(int y = model.GetHeightNum() - 1; y >= 0; --y) {
								for(int x = model.GetWidthNum() - 1; x >= 0; --x) {
									int dx = chipDrawX - x * (FEED_IN_OUT_FRAME * chipScale) / DLGID_TESTLIMIT;
									int dy = chipDrawY - y * (15 * chipScale) / DLGID_TESTLIMIT;
									apdat_.resGame_.seb[5].DrawFrame(g, dx, dy, apdat_.resGame_.img, endFrame);
								}
							}
						}
					}
					g.PopImageClip();
					// The enemy's first stage figure is drawn beside the box with sprite 145, held
					// on its last frame from counter 50 on.
					StageHuman stageHuman = humanEnemy.stageEnemies_.FirstElement();
					int frame2 = 0;
					if(destroyBuildingFrameCounter >= 50) {
						frame2 = apdat_.resBodyBattle_.seb[145].GetMaxFrame() - 1;
					}
					stageHuman.Draw(g, drawx + 20, drawy, 145, frame2);
				}
				if(needPaint) {
					apdat_.DrawEffect(g, -drawOffsetX, -drawOffsetY, effects_);
				}
				//タッチ可能範囲の描画（住民をタッチ出来る用に当たり判定）
				if(surface.GamePad.GetInstance().IsVisibleTouchRange()) {
					for(int i = 0; i < apdat_.battleHumans_.Size(); ++i) {
						StageHuman human = apdat_.battleHumans_.ElementAt(i);
						if(human.Visible()) {
							float x = human.x_ - camX_;
							float y = human.y_ - camY_;
							g.SetColor(AppData.COLOR_RED);
							int w = GetHitHumanW(human);
							int h = GetHitHumanH(human);
							g.DrawRect(x - w / 2, y - h, w, h);
						}
					}
				}
				//下部ツールバー
				int barx_ = (view_.GetGameWidth() - STAGE_W) / 2;
				int bary_ = VIEW_H - 36 - 2;
				apdat_.resCom_.seb[37].DrawFrame(g, barx_ + 12, bary_, apdat_.resCom_.img, 0);
				//宝数
				apdat_.DrawNumImage(g, 21, "", apdat_.stageMap_.GetTreasureNum(0), "", barx_ + 20, bary_ - 10, 0, 1);
				//coin数
				apdat_.resCom_.seb[92].DrawFrame(g, barx_ + 50 - 11, bary_ - 13, apdat_.resCom_.img, 0);
				apdat_.DrawNumImage(g, 21, "", apdat_.stageMap_.GetCoinValueAnim(), "", barx_ + 54, bary_ - 10, 0, 1);
				// Restoring the saved origin places the side bar and score in the coordinates g
				// had at entry.
				g.SetOrigin(originCorrectX, originCorrectY);
				int barleft = GetSideBarLeft();
				int bartop = GetBottomBarTop();
				apdat_.resCom_.seb[117].DrawFrame(g, barleft, bartop, apdat_.resCom_.img, 0);
				apdat_.resCom_.seb[112].DrawFrame(g, barleft - 150 + 5, bartop - 21, apdat_.resCom_.img, 0);
				long drawScore = apdat_.stageMap_.score_;
				long drawAddScore = 0;
				int padding = 0;
				// While addScoreFrame_ is positive, the score eases from oldScore_ to score_ and
				// the added amount eases down to 0, with frame = 10 - addScoreFrame_ clamped at 0.
				// For example, 14 keeps frame 0 and 4 gives frame 6, and values above 17 raise the
				// added number 2 pixels.
				if(apdat_.stageMap_.addScoreFrame_ > 0) {
					int frame = 10 - apdat_.stageMap_.addScoreFrame_;
					if(frame < 0) {
						frame = 0;
					}
					if(apdat_.stageMap_.addScoreFrame_ > 17) {
						padding = -2;
					}
					drawScore = kairo.unity.graph.Graph.Easing(apdat_.stageMap_.oldScore_, apdat_.stageMap_.score_, 10L, (long)frame, 0);
					drawAddScore = kairo.unity.graph.Graph.Easing(apdat_.stageMap_.addScore_, 0, 10, frame, 0);
				}
                //for 1.6 スコア表示
                apdat_.DrawNumImage(g, 16, "", drawScore, "", barleft - 3, bartop - 16, 0, 4);
				if(drawAddScore > 0)
				{
					apdat_.DrawNumImage(g, 10, "", drawAddScore, "", barleft - 3, bartop - 21 + padding, 0, 4);
				}
				//モード説明
				if(state_ == 1 || state_ == 3) {
					// In state 1 the black cover's weight 255 - 8 * frame_ reaches 0 by frame 32.
					// In state 2 the weight 12 * frame_ reaches the 255 clamp at frame 22.
					if(state_ == 1) {
						int alpha = AppData.Clamp(8 * frame_, 0, 255);
						g.SetRenderMode(1, 255 - alpha, alpha);
						g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
						g.FillRect(0, 0, VIEW_W, VIEW_H);
						g.SetRenderMode(0, 255, 0);
					}
					//ボスステージ
					if(state_ == 1 && apdat_.stageMap_.IsBoss()) {
						int alpha = Graph.Easing(255, 0, FEED_IN_OUT_FRAME, frame_, -80);
						g.SetRenderMode(1, alpha, 255 - alpha);
						int lineW = apdat_.resStageObj_.seb[54].GetBoundingRect()[2];
						for(int i = 0; i < VIEW_W * 2; i += lineW) {
							int tx = (i - draw_ % VIEW_W);
							int ty = (GetBottomBarTop() / 2) - 17;
							apdat_.resStageObj_.seb[54].DrawFrame(g, tx, ty, apdat_.resStageObj_.img, 0);
							tx = (i + draw_ % VIEW_W - VIEW_W);
							ty = (GetBottomBarTop() / 2) - 17 + 25;
							apdat_.resStageObj_.seb[54].DrawFrame(g, tx, ty, apdat_.resStageObj_.img, 1);
						}
						apdat_.resStageObj_.seb[50].DrawFrame(g, GetSideBarLeft() / 2, (GetBottomBarTop() / 2) - 17 - 3, apdat_.resStageObj_.img, 0);
						g.SetRenderMode(0, 255, 0);
					} else if(frame_ >= -10) {
						//スライド表示とマップ表示
						int frame = frame_ - -10;
						int[][] s = apdat_.resStageObj_.seb[53].GetSprites(0);
						int titleScale = 50;
						int titleEffectDrawScale = titleScale;
						for(int i = 0; i < s.Length; ++i) {
							if(frame >= i * 6) {
								int[] info = s[i];
								int f = frame - i * 6;
								int wait = 10;
								int a = 255 / wait * f;
								if(a > 255) {
									a = 255;
								}
								float x = VIEW_W / 2;
								float y = 30f;
								float dx = x;
								float dy = y;
								int w = info[4] * titleScale / DLGID_TESTLIMIT;
								int h = info[5] * titleScale / DLGID_TESTLIMIT;
								if(f < wait) {
									titleEffectDrawScale += 8 * titleScale / DLGID_TESTLIMIT * (wait - f);
									int w2 = info[4] * titleEffectDrawScale / DLGID_TESTLIMIT;
									int h2 = info[5] * titleEffectDrawScale / DLGID_TESTLIMIT;
									dx -= (w2 - w) / 2;
									dy -= (h2 - h) / 2;
									dx += info[6] * titleScale / DLGID_TESTLIMIT - info[6] * titleEffectDrawScale / DLGID_TESTLIMIT;
									dy += info[7] * titleScale / DLGID_TESTLIMIT - info[7] * titleEffectDrawScale / DLGID_TESTLIMIT;
								}
								g.SetRenderMode(1, a, 255 - a);
								apdat_.DrawSebScale2(g, dx, dy, apdat_.resStageObj_.seb[53], 0, i, titleEffectDrawScale);
								apdat_.DrawSebScale2(g, x, y, apdat_.resStageObj_.seb[53], 0, i, titleScale);
								g.SetRenderMode(0, 255, 0);
							}
						}
					}
				} else if(state_ == 2) {
					int alpha = AppData.Clamp(12 * frame_, 0, 255);
					g.SetRenderMode(1, alpha, 255 - alpha);
					g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
					g.FillRect(0, 0, VIEW_W, VIEW_H);
					g.SetRenderMode(0, 255, 0);
				}
				// In state 0, the first human found in state 7 drives a white flash. From frame 60
				// it shows 4 of every 8 frames, and from frame 72 on it shows 2 of every 4.
				if(state_ == 0) {
					for(int i = 0; i < apdat_.battleHumans_.Size(); ++i) {
						StageHuman x = apdat_.battleHumans_.ElementAt(i);
						if(x.state_ == 7) {
							
							if (x.frame_ >= 72)
							{
								
								int feverTelopFlag = x.frame_ % 4;
								if (feverTelopFlag >= 0 && feverTelopFlag < 2)
								{
									g.SetRenderMode(1, 128, 127);
									g.SetColor(AppData.COLOR_WHITE);
									g.FillRect(0, 0, VIEW_W, VIEW_H);
									g.SetRenderMode(0, 255, 0);
								}
							}
							else if (x.frame_ >= 60)
							{

								int feverTelopFlag = x.frame_ % 8;
								if (feverTelopFlag >= 0 && feverTelopFlag < 4)
								{
									g.SetRenderMode(1, 128, 127);
									g.SetColor(AppData.COLOR_WHITE);
									g.FillRect(0, 0, VIEW_W, VIEW_H);
									g.SetRenderMode(0, 255, 0);
								}
							}
							break;
						}
					}
				}
				// The view is blacked out. Before frame 15 a human in state 7 is drawn with sprite
				// 149, and drawn a second time under render mode 1 from frame 10. From frame 15,
				// sprite 7 plays at half speed, with sound 54 on its second step.
				if(state_ == STATE_BOSS_DEATH) {
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(0, 0, VIEW_W, VIEW_H);
					for(int i = 0; i < apdat_.battleHumans_.Size(); ++i) {
						StageHuman x = apdat_.battleHumans_.ElementAt(i);
						if(x.state_ == 7) {
							int telopY = GetSideBarLeft() / 2;
							int telopX = GetBottomBarTop() - 60;
							if(frame_ >= 15) {
								int f = frame_ - 15;
								if(f == 1) {
									apdat_.PlaySe(54);
								}
								if(f < apdat_.resStageObj_.seb[7].GetMaxFrame() * 2) {
									apdat_.resStageObj_.seb[7].DrawFrame(g, telopY, telopX + FEED_IN_OUT_FRAME, apdat_.resStageObj_.img, f / 2);
								}
							} else {
								x.Draw(g, telopY, telopX, 149);
								if(frame_ >= 10) {
									g.SetRenderMode(1, 255, 255);
									x.Draw(g, telopY, telopX, 149);
									g.SetRenderMode(0, 255, 0);
								}
							}
						}
					}
				}
				// The bars and the point effect come after the overlays, so they are drawn on top
				// of them.
				DrawSideBar(g);
				DrawBottomBar(g);
				apdat_.stageMap_.DrawEffectGattaiwazaPoint(g, -drawOffsetX, -drawOffsetY, this);
			}
			} catch(Exception e) {
			throw e;
			}
			// Layer 2 is sorted and drawn whenever the early returns were passed, even if the
			// state block was skipped.
			apdat_.Zsort(2);
			apdat_.DrawZSortObjects(g, 2, 8193);
			return true;
		}
	}
}
