/*
 * Draws one frame of the map screen and registers the touch regions that go with what is drawn.
 * Draw handles the cases where the frame is replaced: a pending resume or missing common resources
 * show the connect screen, and a covering video-call subform skips the frame. Otherwise Draw
 * clamps the zoom, runs _draw and adds top-form overlays. _draw copies the off-screen map image to
 * the view, then layers cursor buttons, building icons, effects, buddy markers and menus chosen by
 * state_. Map positions become screen pixels through (world + (-camX_ or -camY_)) * scale_ / 100.
 * errFunc_ and errLine_ act as progress markers that Draw logs if _draw throws.
 */
namespace form {

using System;
using kairo.common.cfg;
using kairo.unity.math;
using kairo.unity.ui;
using kairo.unity.util;
using java.lang;

public partial class GameForm : MyFormBase {
	
	public override void Draw(Graphics g) {		
		
		base.Draw(g);
		
		// While a resume thread exists, the whole view is blacked out and only the connect
		// indicator is drawn, so no map state is read during the resume.
		if (apdat_.resumeThread_ != null) {
			g.SetColor(main.AppData.COLOR_BLACK);
			g.FillRect(0, 0,
				view_.GetGameWidth(), view_.GetGameHeight());
			system.form.ConnectForm.DrawConnect(g);
			return;
		}
		
		// The same connect screen covers the case where common resources are not loaded yet; later
		// steps draw from resCom_, so the frame must stop here.
		if (apdat_.resCom_ == null) {
			g.SetColor(main.AppData.COLOR_BLACK);
			g.FillRect(0, 0,
				view_.GetGameWidth(), view_.GetGameHeight());
			system.form.ConnectForm.DrawConnect(g);
			return;
		}
		
		// In capture mode the view size is re-read from the view and both z-sort lists are rebuilt
		// before drawing, so the capture matches the current size.
		if (cfg.MyConfig.IS_CAPTURE) {
			VIEW_W = view_.GetGameWidth();
			VIEW_H = view_.GetGameHeight();
			
			MakeZSortZimen();
			MakeZSortMain();
		}

		// show目的でテレビ電話を開いている場合はスキップする
		bool isShowTV = false;
		int topIdx = FormManager.GetInstance().GetFormIndex(this);
		int formNum = FormManager.GetInstance().GetFormsNum();
		// Scans the forms stacked above this one from the top down. A form with id 7 marks the
		// frame as covered. A form with id 4 is a SubForm, and it marks the frame as covered when
		// column 3 of its config row is above zero; otherwise the scan goes on downward. Any other
		// form ends the scan without skipping the frame.
		for (int i = formNum - 1; i > topIdx; i--) {
			kairo.unity.form.FormBase form = FormManager.GetInstance().GetForm(i);
			if (form.GetId() == 7) {
				isShowTV = true;
				break;
			} else if (form.GetId() != 4) {
				// テレビ電話以外が他に出てる場合は対象外
				break;
			}
			SubForm subWin = (SubForm)form;
			if (SubForm.configData_[subWin.type_][3] > 0) {
				isShowTV = true;
				break;
			}
		}
		if (isShowTV) {
			return;
		}
		
		long drawMillis = JSystem.CurrentTimeMillis();
		// Keeps the zoom within the range from GetScaleMin() to GetScaleMax() + 40. SetScale is
		// called only when the value actually changes; for example, 20 below the minimum is raised
		// to the minimum.
		int newScale = main.AppData.Clamp(scale_,
			GetScaleMin(), GetScaleMax() + 40);
		if (newScale != scale_) {
			SetScale(newScale);
		}
		// On an exception the last errLine_ marker set by _draw is logged in debug builds, and the
		// exception is passed on to the caller.
		try {
			_draw(g);
		} catch (System.Exception e) {
			if (Config.DEBUG) {
				Log.Info("errLine=" + errLine_, null);
			}
			throw e;
		}
		
		// The top bar info and the autosave indicator are drawn after _draw, so they sit above
		// everything the map layer produced.
		if (apdat_.IsTopForm(this)) {
			DrawTopInfo(g);
			apdat_.DrawAutoSaveInfo(g);
		}
		// Frame time covers scale clamping, _draw and the top overlays, but not the debug overlay
		// that follows.
		this.drawMillis_ = JSystem.CurrentTimeMillis() - drawMillis;
		if (Config.SHOW_DEBUG) {
			if (surface.GamePad.debugButtonMode_ == 1) {
				if (!formMan_.IsCapturing()) {
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(255, 0, 0));
					int hour = main.AppData.GetHour();
					int min = main.AppData.GetMinute();
					int sec = main.AppData.GetSecond();
					
					// Builds a date string with the year, month and day unpadded, the hour
					// unpadded, and minutes and seconds zero-padded to two digits, e.g. 9:05:07.
					String dateTimeStr = main.AppData.GetYear() + "/"
						+ main.AppData.GetMonth() + "/"
						+ main.AppData.GetDate() + " ";
					
					dateTimeStr += hour + 
						":" + StringUtil.FormatString(JString.ValueOf(min), 2, '0') +
						":" + StringUtil.FormatString(JString.ValueOf(sec), 2, '0');
					
					main.AppData.DrawString(g, dateTimeStr,
						5, apdat_.GetTopBarHeight(),
						main.AppData.COLOR_RED, 1, 9);

					// These counters are zeroed only when the debug overlay is actually shown,
					// right after the date is drawn.
					main.AppData._SQRT_CNT = 0;
					main.AppData._SQRT_CNT_NOT_HIT = 0;
					main.AppData._ZSORT_CNT = 0;
					
					apdat_.DrawNumImage(g, 2,
						JString.ValueOf(scale_), 50, 32);
				}
			}
		}
	}

	/// <summary>
	/// Draws the map layer and its interactive overlays for the current state_. Draw must call it
	/// after the scale is clamped, because every position here is multiplied by scale_. errLine_ is
	/// raised at checkpoints, and errFunc_ and errLine_ are reset to -1 only when the method runs
	/// to its end.
	/// </summary>
	public void _draw(Graphics g) {
		
		errFunc_ = 2;
		errLine_ = 0;
		
		// Nonzero save slot 10 turns this flag on.
		bool enlarge = !(apdat_.save_.ints[10] == 0);
		
		
		game.Map currentMap = apdat_.scene_.GetCenterMap();
		int[] cursorCell = GetCurCellLocation();
		
		bool findMapChip = true;
		// The cursor cell is looked up in mapchips_ (indexed [y][x]) only when CheckLot accepts
		// it, which keeps the lookup from reading an invalid cell.
		findMapChip = !currentMap.CheckLot(cursorCell[0], cursorCell[1]);
		
		bool drawGameBasicMenu = !sceneMode_;
		
		// ゲーム画面の座標に変換する
		int ll = -camX_;
		int mm = -camY_;
		
		// カーソルによる位置情報取得
		game.MapChip mapHitChipObj = null;
		data.ChipModel mapHitModel = null;
		if (!findMapChip) {
			mapHitChipObj = currentMap.mapchips_[cursorCell[1]][cursorCell[0]];
			// When the cursor chip belongs to a building, the hit is moved to the building's
			// anchor chip at (b.xi_, b.yi_). This does not happen in state_ 1, or in state_ 5
			// while changeChip_ is set; there the raw cursor cell is kept.
			if (mapHitChipObj.GetBuilding() != null) {
				if (!(state_ == 1)) {
					if(!(state_ == 5 && changeChip_ != null)) {
						game.Building b = mapHitChipObj.GetBuilding();
						mapHitChipObj = currentMap.mapchips_[b.yi_][b.xi_];
						mapHitModel = mapHitChipObj.GetModel();
					}
				}
			}
			mapHitModel = mapHitChipObj.GetModel();
		}
		
		// Registers a full-screen drag region for the listed states. The nested test leaves out
		// states 3, 4, STATE_ENLARGE and STATE_CATCH_ENLARGE, so those states get no region here.
		if (state_ == 0 || state_ == 7 || state_ == 1 || state_ == 8 || state_ == 2
			|| state_ == 6 || state_ == 9 || state_ == 3 || state_ == 4
			|| state_ == 5 || state_ == STATE_ENLARGE || state_ == STATE_CATCH_ENLARGE
			|| state_ == STATE_ITEM_USE) {
			// 画面全体のタッチ有効
			if (state_ == 0 || state_ == 7 || state_ == 1 || state_ == 8 || state_ == 2
				|| state_ == 6 || state_ == 9 || state_ == 5 || state_ == STATE_ITEM_USE){
				// Once touch 17 has started, its region is widened to cover -1000..1000 on both
				// axes, so a drag keeps tracking even after the finger leaves the view.
				if (view_.CheckFirstTouch(17)) {
					surface.GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000,
						0, kairo.unity.surface.TouchOption.Drag(1, 1).Flag(40));
				} else {
					// In portrait (VIEW_W < VIEW_H) the region is 35 px shorter, leaving that
					// strip to the soft menu.
					int touchH = VIEW_H;
					if (VIEW_W < VIEW_H) {
						// 左のソフトメニュー分
						touchH -= 35;
					}
					surface.GameView.AddTouch(g, 17, 0, 0, VIEW_W, touchH,
						0, kairo.unity.surface.TouchOption.Drag(1, 1));
				}
			}
			
			errLine_ = 4;
		}
		
		// 上にあるバー用のオフスクリーンを作る
		UpdateOffscreenTopBar();

		// Stretches the pre-rendered map image from game size to the view size.
		g.DrawScaledImage(offGameScreen_.Image, 0, 0, VIEW_W, VIEW_H,
			0, 0, GetGameWidth(), GetGameHeight());
		
		// ここから先は目に見えない場所なのでスキップする
		if (!apdat_.IsTopForm(this)) {
			return;
		}
		
		g.SetImageClip(0, 0, VIEW_W, VIEW_H);
		
		if (state_ == 1 || state_ == 8 || state_ == 6 || state_ == 9
			|| state_ == 2 || state_ == 5) {
		
			// While a build drag is under way, an arrow strip is drawn on any edge the touch is
			// within 24 px of. The bottom edge is measured above the bottom info bar, so a touch
			// at y = maxY - 10 lights the lower strip. Two edges can light at once in a corner.
			if (view_.CheckFirstTouch(17)) {
				if (!isBuildTrack_) {
					if (touchBuildDrag_) {
						touchBuildDragFrame_++;
						int cursorAlpha = 255;
						if (touchBuildDragFrame_ > 20) {
							cursorAlpha = kairo.unity.graph.Graph.Easing(
								255, 0, 20, touchBuildDragFrame_ - 20, 0);
						}
						int tx = view_.lastTouchX;
						int ty = view_.lastTouchY;
						int maxX = VIEW_W;
						int maxY = VIEW_H - BOTTOM_INFO_BAR;
						if (ty < 24) {
							// 上にきている
							apdat_.DrawSebScale(g, 0, 0, 
								apdat_.resGame_.seb[42], 0, maxX, -1);
							apdat_.resGame_.DrawSeb(g, maxX / 2, 0, 41, 0);
						}
						if (tx > maxX - 24) {
							// 右にきている
							apdat_.DrawSebScale(g, maxX, 0,
								apdat_.resGame_.seb[42], 1, -1, maxY);
							apdat_.resGame_.DrawSeb(g, maxX, maxY / 2, 41, 1);
						}
						if (ty > maxY - 24) {
							// 下にきている
							apdat_.DrawSebScale(g, 0, maxY,
								apdat_.resGame_.seb[42], 2, maxX, -1);
							apdat_.resGame_.DrawSeb(g, maxX / 2, maxY, 41, 2);
						}
						if (tx < 24) {
							// 左にきている
							apdat_.DrawSebScale(g, 0, 0,
								apdat_.resGame_.seb[42], 3, -1, maxY);
							apdat_.resGame_.DrawSeb(g, 0, maxY / 2, 41, 3);
						}
					}
				}
			}
		}
		
		g.ClearImageClip();
		
		errLine_ = 1100;
		
		// オブジェクトのアイコン表示
		if (apdat_.IsTopForm(this) && drawGameBasicMenu) {
			if (state_ == 0 ||
				state_ == 3 || state_ == 4) {
				
				// Focus icons are skipped for focus state 3 and for characters with flag 8. Gates
				// (type 2) always get the icon. Other targets get a tappable icon only in tracking
				// mode and when fukidashiNo_ equals FUKI.MAX; that icon is raised by the head
				// offset and another 30 px.
				if (focus_ != null && focus_.state_ != 3
					&& !focus_.GetCharacter().Check(8)) {
					float flx = (focus_.x_ + ll) * scale_ / 100f;
					float fly = (focus_.y_ + mm + 6) * scale_ / 100f;
					if (focus_.type_ == 2) {
						// ゲートは常に追跡アイコン表示
						apdat_.resInterface_.seb[13].DrawFrame(g,
							flx - 21, fly, apdat_.resInterface_.img, 0, -1);
					} else if (trackingFocus_) {
						if (focus_.fukidashiNo_ == main.AppData.FUKI.MAX) {
							fly = fly + focus_.headOffY_ * scale_ / 100f - 30;
							apdat_.resInterface_.seb[10].DrawFrame(g,
								flx - 15, fly, apdat_.resInterface_.img, 7, -1);
							surface.GameView.AddTouch(g, 27,
								(int)(flx) - 15, (int)(fly), 30, 30, 20,
								kairo.unity.surface.TouchOption.Create(4).Margin(0, 0, 0, 0));
						}
					}
				}
			}
		}
		
		
		if (apdat_.IsTopForm(this)
			&& drawGameBasicMenu) {
			if (state_ == 0) {
				int[] cellPt = GetCurCellLocation();
				
				if (currentMap.CheckLot(cellPt[0], cellPt[1])) {
					game.MapChip mc = currentMap.mapchips_[cellPt[1]][cellPt[0]];
					game.Building b = mc.GetBuilding();
					if (b != null) {
						data.ChipModel chipData = b.GetModel();
						mc = b.GetMapChip();
						
						// The icon sits 30 px right of the chip origin and is raised 29 px for
						// each height row beyond the first; a 3-row building is raised 58 px. A
						// 1x1 building uses a fixed 15 px raise instead.
						float drawX = (mc.drawX_ + 30 + ll) * scale_ / 100f;
						float drawY = (mc.drawY_ - (chipData.GetHeightNum() - 1) * 29 + mm) * scale_ / 100f;
						if (chipData.GetWidthNum() == 1 && chipData.GetHeightNum() == 1) {
							drawX = (mc.drawX_ + 30 + ll) * scale_ / 100f;
							drawY = (mc.drawY_ - 15 + mm) * scale_ / 100f;
						}
						
						int drawX2 = (int)drawX - 18;
						int drawY2 = (int)drawY - 12;
						int w = 39;
						int h = 24;
						
						// A building under construction with no enemy and no destruct flag shows
						// the stock of item 1024. With no stock left, the icon is drawn
						// translucent and gets no touch region; the render mode is restored in the
						// same stock test.
						if (b.IsConstructing()
							&& !b.ExistEnemy()
							&& !b.be_destruct_) {
							if (data.ItemData.GetItemData(1024).GetStock() <= 0) {
								g.SetRenderMode(0, 128, 127);
							}
							apdat_.resInterface_.seb[16].DrawFrame(g, drawX2, drawY2, apdat_.resInterface_.img, 0, -1);
							apdat_.DrawNumImage(g, 20, main.AppData.NUM_MUL,
								data.ItemData.GetItemData(1024).GetStock(), "",
								drawX2 + w, drawY2 + h, 0, 68);
							if (data.ItemData.GetItemData(1024).GetStock() <= 0) {
								g.SetRenderMode(0, 255, 0);
							} else {
								surface.GameView.AddTouch(g, 35,
									drawX2, drawY2,
									w, h, 133073,
									kairo.unity.surface.TouchOption.Create(4)
									.Margin(0, 0, 0, 0));
							}
							// Save flag 2048 in slot 6, together with an empty stock, adds a
							// second button up and to the right of the stock icon.
							if (BitUtil.Check(apdat_.save_.ints[6], 2048)
								&& data.ItemData.GetItemData(1024).GetStock() <= 0) {
								apdat_.resInterface_.seb[80].DrawFrame(g,
									drawX2 + w - 5, drawY2 - 12,
									apdat_.resInterface_.img, 0, -1);
								surface.GameView.AddTouch(g, 40,
									drawX2 + w - 5, drawY2 - 12,
									50, 20, 135072,
									kairo.unity.surface.TouchOption.Create(4)
									.Margin(20, 20, 20, 20));
							}
						} else {
							// For other buildings the icon only appears while cursorHideWait_ is
							// positive and no stage, info chip or focus is active. Buildings of
							// types 16, 4 and 9, or with an enemy inside, are excluded.
							if (cursorHideWait_ > 0) {
								if (apdat_.currentStage_ == null && infoChip_ == null && focus_ == null
									&& chipData.type_ != 16 && chipData.type_ != 4
									&& chipData.type_ != 9
									&& !b.ExistEnemy()) {
									apdat_.resInterface_.seb[15].DrawFrame(g,
										drawX2, drawY2, apdat_.resInterface_.img, 0, -1);
									surface.GameView.AddTouch(g, 35,
										drawX2, drawY2, w, h,
										131072, kairo.unity.surface.TouchOption.Create(4)
										.Margin(0, 0, 0, 0));
									// A level-up bar is added under the icon only while level_ <
									// levelMax_. The price is drawn right-aligned, in font 9
									// instead of 4 when money is short.
									if (b.GetModel().level_ < b.GetModel().levelMax_) {
										// レベル上げるマーク
										int x3 = drawX2 - 76 + w / 2;
										int y3 = drawY2 + 60;
										apdat_.resGame_.seb[60].DrawFrame(g,
											x3, y3, apdat_.resGame_.img, 0, -1);
										surface.GameView.AddTouch(g, 40,
											x3, y3, 153, 19,
											131072, kairo.unity.surface.TouchOption.Create(4)
											.Margin(20, 20, 20, 20));
										
										int priceFont = 4;
										if (apdat_.GetMoney() < b.GetModel().GetLevelUpPrice()) {
											priceFont = 9;
										}
										int newW =
											apdat_.DrawNumImage(g, priceFont, "",
												b.GetModel().GetLevelUpPrice(), "",
												x3 + 153 - 3, y3 + 4, 0, 4);
																
										// The x returned by DrawNumImage sets where the price
										// digits end, and the currency icon is placed 18 px left
										// of it.
										apdat_.resCom_.seb[92].DrawFrame(g,
											newW - 18, y3 + 4 - 1,
											apdat_.resCom_.img, 0, -1);
									}
								}
							}
						}										
					}
				}
			}
		}
		
		
		// カーソルによる建設カーソル部のボタン生成
		if (apdat_.IsTopForm(this)
			&& drawGameBasicMenu) {
			if (state_ == 1 || state_ == 6 || state_ == 9 || state_ == 5) {
				if (mapHitChipObj != null) {
					int chipHitX = mapHitChipObj.xi_;
					int chipHitY = mapHitChipObj.yi_;
					
					data.ChipModel reserveModel = null;
					// buildNo_ of -1 means no model is reserved. In state_ 5 the model is also
					// dropped unless changeChip_ is set, so no rotate button or snapping applies
					// there.
					if (buildNo_ != -1) {
						reserveModel = apdat_.chipModels_[buildNo_];
					}
					if (state_ == 5 && changeChip_ == null) {
						reserveModel = null;
					}
					if (reserveModel != null) {					
						// Removal and recycle snap the hit cell to the last cell of its
						// model-sized block: with sizeWidth_ 2, x 4 and x 5 both become 5.
						if (state_ == 6) {
							// 撤去
							chipHitX = (chipHitX / reserveModel.sizeWidth_) * reserveModel.sizeWidth_
								+ (reserveModel.sizeWidth_ - 1);
							chipHitY = (chipHitY / reserveModel.sizeHeight_) * reserveModel.sizeHeight_
								+ (reserveModel.sizeHeight_ - 1);
						} else if (state_ == 9) {
							// リサイクル
							chipHitX = (chipHitX / reserveModel.sizeWidth_) * reserveModel.sizeWidth_
								+ (reserveModel.sizeWidth_ - 1);
							chipHitY = (chipHitY / reserveModel.sizeHeight_) * reserveModel.sizeHeight_
								+ (reserveModel.sizeHeight_ - 1);
						} else if (state_ == 1 || (state_ == 5 && changeChip_ != null)) {
							// When placing a model at least 4 cells wide, the cell is snapped to
							// an odd index, so 6 becomes 7.
							if (reserveModel.GetWidthNum() >= 4) {
								chipHitX = (chipHitX / 2) * 2 + 1;
								chipHitY = (chipHitY / 2) * 2 + 1;
							}
						}
					}
					float sumix = (mapHitChipObj.drawX_ + 30 + ll) * scale_ / 100f;
					// アイコンは重ねずに下にずらす
					float sumiy = (mapHitChipObj.map_.mapchips_[chipHitY][chipHitX].drawY_ + 29 + mm) * scale_ / 100f;					
					// Keeps the 30 px buttons between the top of the view and 30 px above the
					// bottom info bar.
					sumiy = main.AppData.Clamp(sumiy, 0, VIEW_H - BOTTOM_INFO_BAR - 30);
					
					sumix -= 35;
					// Rotatable models get a third button, so the row shifts a further 17 px left
					// to stay roughly centred on the chip.
					if (reserveModel != null && reserveModel.IsRotateModel()) {
						// 回転もできるから左にずらす
						sumix -= 17;
					}
					apdat_.resInterface_.seb[10].DrawFrame(g,
						sumix, sumiy, apdat_.resInterface_.img, 0, -1);
					surface.GameView.AddTouch(g, 27,
						(int)sumix - 0, (int)sumiy - 0, 30, 30,
						851971,
						kairo.unity.surface.TouchOption.Create(4)
						.Margin(0, 0, 0, 0));
					
					// ＯＫボタン
					sumix += 35;
					apdat_.resInterface_.seb[10].DrawFrame(g,
						sumix, sumiy, apdat_.resInterface_.img, 1, -1);
					surface.GameView.AddTouch(g, 35,
						(int)(sumix), (int)(sumiy), 30, 30, 20,
						kairo.unity.surface.TouchOption.Create(4)
						.Margin(0, 0, 0, 0));
					
					if (reserveModel != null && reserveModel.IsRotateModel()) {
						// 回転ボタン						
						sumix += 35;
						apdat_.resInterface_.seb[10].DrawFrame(g,
							sumix, sumiy, apdat_.resInterface_.img, 4, -1);
						surface.GameView.AddTouch(g, 27,
							(int)sumix - 0, (int)sumiy - 0, 30, 30,
							851981,
							kairo.unity.surface.TouchOption.Create(4)
							.Margin(0, 0, 0, 0));
					}
				}
			} else if (state_ == 8 || state_ == 2) {
				// In states 8 and 2, and in the item-use state, the same pair of buttons is
				// anchored to the position stored in save slots 4 and 5, 30 px lower on screen.
				float buttonX = (apdat_.save_.ints[4] + ll) * scale_ / 100f;
				float buttonY = (apdat_.save_.ints[5] + mm) * scale_ / 100f + 30;
				// アイコンは重ねずに下にずらす
				buttonX -= 35;
				apdat_.resInterface_.seb[10].DrawFrame(g,
					buttonX, buttonY, apdat_.resInterface_.img, 0, -1);
				surface.GameView.AddTouch(g, 27,
					(int)buttonX - 0, (int)buttonY - 0, 30, 30,
					851971,
					kairo.unity.surface.TouchOption.Create(4)
					.Margin(0, 0, 0, 0));
				
				// ＯＫボタン
				buttonX += 35;
				apdat_.resInterface_.seb[10].DrawFrame(g,
					buttonX, buttonY, apdat_.resInterface_.img, 1, -1);
				surface.GameView.AddTouch(g, 35,
					(int)(buttonX), (int)(buttonY), 30, 30, 20,
					kairo.unity.surface.TouchOption.Create(4)
					.Margin(0, 0, 0, 0));
			} else if (state_ == STATE_ITEM_USE) {
				
				float buttonX = (apdat_.save_.ints[4] + ll) * scale_ / 100f;
				float buttonY = (apdat_.save_.ints[5] + mm) * scale_ / 100f + 30;
				// アイコンは重ねずに下にずらす
				buttonX -= 35;
				apdat_.resInterface_.seb[10].DrawFrame(g,	
					buttonX, buttonY, apdat_.resInterface_.img, 0, -1);
				surface.GameView.AddTouch(g, 27,
					(int)buttonX - 0, (int)buttonY - 0, 30, 30,
					851971,
					kairo.unity.surface.TouchOption.Create(4)
					.Margin(0, 0, 0, 0));
				
				// ＯＫボタン
				buttonX += 35;
				apdat_.resInterface_.seb[10].DrawFrame(g,
					buttonX, buttonY, apdat_.resInterface_.img, 1, -1);
				surface.GameView.AddTouch(g, 35,
					(int)buttonX, (int)buttonY, 30, 30, 20,
					kairo.unity.surface.TouchOption.Create(4)
					.Margin(0, 0, 0, 0));
			}
		}

		
		if (apdat_.IsTopForm(this)
			&& drawGameBasicMenu) {
			if (state_ == 7) {
				// State 7 outlines in red a rectangle the size of the view times scale_/100,
				// centred on the position stored in save slots 4 and 5.
				float upX = (apdat_.save_.ints[4] + ll) * scale_ / 100f;
				float upY = (apdat_.save_.ints[5] + mm) * scale_ / 100f;
				float upW = view_.GetGameWidth() * scale_ / 100f;
				float upH = view_.GetGameHeight() * scale_ / 100f;
				g.SetColor(main.AppData.COLOR_RED);
				g.DrawRect(upX - upW / 2, upY - upH / 2, upW, upH);
			}
		}
		
		
		if (apdat_.IsTopForm(this)) {
			DrawBottomInfo(g, cursorCell,
				findMapChip, drawGameBasicMenu);
			
			// effFrame counts up as teamKirikaeEffectFrame_ counts down from 20. Both the
			// caption's offset (10 to 0 px) and its alpha (0 to 255) are eased by effFrame, so the
			// caption slides up as it fades in.
			if (teamKirikaeEffectFrame_ > 0) {
				int effFrame = 20 - teamKirikaeEffectFrame_;
				int effW = 216;
				int effX = (VIEW_W - effW) / 2;
				int effY = VIEW_H - 54 +
					kairo.unity.graph.Graph.Easing(10, 0, 8, effFrame, 80);
				int alpha = kairo.unity.graph.Graph.Easing(0, 255, 8, effFrame, 80);
				g.SetRenderMode(1, alpha,
					255 - alpha);
				int[] cprtpt = apdat_.FillCaption2(g, 
					effX, effY, effW, 21,
					kairo.unity.ui.Graphics.GetColorOfRGB(178, 192, 255),
					kairo.unity.ui.Graphics.GetColorOfRGB(84, 115, 255));
				main.AppData.DrawString(g, LT("戦闘チームを入れ替えた!"),
					cprtpt[0] + cprtpt[2] / 2,
					cprtpt[1] + cprtpt[3] / 2,
					main.AppData.COLOR_WHITE, 34, 10);
				g.SetRenderMode(0, 255, 0);
			}
			
			
			// 全体マップの場合には建築数を適応していない
			if (!apdat_.scene_.GetCenterMap().data_.Check(4)) {
				
				int eachW = 36;
				int eachH = 36;
				// Despite its name, this holds the row's vertical position: 36 px above the bottom
				// info bar.
				int drawX = VIEW_H - eachH - BOTTOM_INFO_BAR;
								
				int ofsX = eachW + 8;
				int ofsY = 0;
				
				// Centres the icons, spaced 44 px apart, inside a 290 px band. With a game width
				// of 360 and 5 parameter names, bx = 0 + 35 + (290 - 220 + 8) / 2 = 74.
				int bx = (view_.GetGameWidth() - 360) / 2 + 35
					+ (290 - (ofsX * data.ChipModel.PARAM_NAME.Length) + (ofsX - eachW)) / 2;
				
				if (apdat_.buildEffects_.Size() > 0) {
					apdat_.resGame_.seb[30].DrawFrame(g,
						VIEW_W / 2, drawX - 13,
						apdat_.resGame_.img, 0, -1);
					for (int i = 0; i < 5; i++) {
						
						int dx = bx + (i) * ofsX;
						int dy = drawX + ofsY;
						apdat_.DrawSebScale2(g, (float)(dx), (float)(dy),
							apdat_.resCom_.seb[192], i, 100, null, null);
						apdat_.DrawNumImage(g, 8, "", apdat_.GetBuildParamAll(i),
							"", dx + eachW / 2, dy + eachH - 2,
							0, 66);
					}
					
					// Only the pending effects that share the smallest effInfo[0] are drawn, so
					// one batch shows at a time. effInfo[2] picks the column, effInfo[1] drives
					// the rise of up to 10 px, and effInfo[3] is the signed value, drawn in font
					// 22 when negative.
					int hu = int.MaxValue;
					for (int i = apdat_.buildEffects_.Size() - 1; i >= 0; i--) {
						int[] effInfo = apdat_.buildEffects_.ElementAt(i);
						if (effInfo[0] < hu) {
							hu = effInfo[0];
						}
					}
					for (int i = apdat_.buildEffects_.Size() - 1; i >= 0; i--) {
						int[] effInfo = apdat_.buildEffects_.ElementAt(i);
						if (hu != effInfo[0]) {
							continue;
						}
						int dx = bx + (effInfo[2]) * ofsX + eachW / 2;
						int dy = drawX - kairo.unity.graph.Graph.Easing(0, 10, 12, effInfo[1], 80);
						
						int newNum = 20;
						if (effInfo[3] < 0) {
							newNum = 22;
						}
						apdat_.DrawNumImagePlusMinus(g, newNum, effInfo[3], "",
							dx, dy, 0, 2);
					}
				}
			}
			
			
			// バディの吹き出し
			if (apdat_.currentStage_ != null) {
				float[] intersectP = new float[2];
				for (int i = 0; i < apdat_.humans_.Size(); i++) {
					game.Human human = apdat_.humans_.ElementAt(i);
					if (!human.Visible()) {
						continue;
					}
					if (human.type_ != 2) {
						continue;
					}
					if (human.state_ == 14 || human.state_ == 20) {
						continue;
					}
					// Visible width and height in world units (the height excludes the bottom bar)
					// give the view centre that markers are aimed from.
					float lwd = view_.GetGameWidth() * 100 / scale_;
					float lhd = (view_.GetGameHeight() - BOTTOM_INFO_BAR) * 100 / scale_;
					float lx = camX_;
					float ly = camY_;
					float cx = camX_ + lwd / 2;
					float cy = camY_ + lhd / 2;
					float nx = human.x_ - cx;
					float ny = human.y_ - cy;
					// Shifting the angle by 22 and then by 450 turns atan2's 0-at-right into
					// 0-at-up, clockwise in 45-degree steps. A buddy straight up gives -90 + 472 =
					// 382, which becomes 22 and so index 0. A buddy to the right gives 112, which
					// is index 2. Bosses use the second set of 8 frames.
					double degrees = JMath.ToDegrees(Math.Atan2(ny, nx));
					degrees += 22;
					degrees += 450;
					degrees %= 360;
					int index = 0;
					// 上から0を基準に右回りで0～8番目のギャップを持っている
					index = (int)(degrees / 45) % 8;
					if (human.IsBoss()) {
						index += 8;
					}
					int[] peinPos = apdat_.resGame_.seb[46].GetSprite(0, 1);
					// The touch box is 30% of the sprite frame size, matching the 30% scale the
					// marker is drawn at.
					int peinW = peinPos[4] * 30 / 100;
					int peinH = peinPos[5] * 30 / 100;
					
					// The segment from the buddy to the view centre is tested against the right,
					// left, top and bottom edges in that order, and the first crossing wins. The
					// top test starts 20 px above the buddy. Edge markers are pushed back inside
					// the view, 67 px horizontally or 32 px vertically.
					if (BririlinMath.CheckHitLine(human.x_, human.y_,
						cx, cy, lx + lwd, ly, lx + lwd, ly + lhd, intersectP)) {
						// 右
						int drawX2 = (int)((intersectP[0] + ll) * scale_) / 100 - 18;
						int drawY2 = (int)((intersectP[1] + mm) * scale_) / 100 - 18;
						apdat_.DrawSebScale2(g,
							(intersectP[0] + ll) * scale_ / 100f - 35 - 32,
							(intersectP[1] + mm) * scale_ / 100f,
							apdat_.resGame_.seb[46], index, 30, null, null);
						
						apdat_.resCom_.seb[100].DrawFrame(g,
							drawX2 - 35 - 32 + 18,
							drawY2 + 18 + (draw_ / 10 % 2),
							apdat_.resCom_.img, 0, -1);
						
						surface.GameView.AddTouch(g, 42,
							drawX2 - 35 - 32, drawY2,
							peinW, peinH, 131072 | i,
							kairo.unity.surface.TouchOption.Create(4)
							.Margin(0, 0, 0, 0));
					} else if (BririlinMath.CheckHitLine(human.x_, human.y_,
						cx, cy, lx, ly, lx, ly + lhd, intersectP)) {
						// 左
						int drawX2 = (int)((intersectP[0] + ll) * scale_) / 100 - 18;
						int drawY2 = (int)((intersectP[1] + mm) * scale_) / 100 - 18;
						apdat_.DrawSebScale2(g,
							(intersectP[0] + ll) * scale_ / 100f + 35 + 32,
							(intersectP[1] + mm) * scale_ / 100f,
							apdat_.resGame_.seb[46], index, 30, null, null);
						
						apdat_.resCom_.seb[100].DrawFrame(g,
							drawX2 + 35 + 32 + 18,
							drawY2 + 18 + (draw_ / 10 % 2),
							apdat_.resCom_.img, 0, -1);
						
						surface.GameView.AddTouch(g, 42,
							drawX2 + 35 + 32, drawY2,
							peinW, peinH, 131072 | i,
							kairo.unity.surface.TouchOption.Create(4)
							.Margin(0, 0, 0, 0));
					} else if (BririlinMath.CheckHitLine(human.x_, human.y_ - 20,
						cx, cy, lx, ly, lx + lwd, ly, intersectP)) {
						// 上
						int drawX2 = (int)((intersectP[0] + ll) * scale_) / 100 - 18;
						int drawY2 = (int)((intersectP[1] + mm) * scale_) / 100 - 18;
						apdat_.DrawSebScale2(g,
							(intersectP[0] + ll) * scale_ / 100f,
							(intersectP[1] + mm) * scale_ / 100f + 32,
							apdat_.resGame_.seb[46], index, 30, null, null);
						
						apdat_.resCom_.seb[100].DrawFrame(g,
							drawX2 + 18,
							drawY2 + 32 + 18 + (draw_ / 10 % 2),
							apdat_.resCom_.img, 0, -1);
						
						surface.GameView.AddTouch(g, 42,
							drawX2, drawY2 + 32,
							peinW, peinH, 131072 | i,
							kairo.unity.surface.TouchOption.Create(4)
							.Margin(0, 0, 0, 0));
					} else if (BririlinMath.CheckHitLine(human.x_, human.y_,
						cx, cy, lx, ly + lhd, lx + lwd, ly + lhd, intersectP)) {
						// 下
						int drawX2 = (int)((intersectP[0] + ll) * scale_) / 100 - 18;
						int drawY2 = (int)((intersectP[1] + mm) * scale_) / 100 - 18;
						apdat_.DrawSebScale2(g,
							(intersectP[0] + ll) * scale_ / 100f,
							(intersectP[1] + mm) * scale_ / 100f - 32,
							apdat_.resGame_.seb[46], index, 30, null, null);
						
						apdat_.resCom_.seb[100].DrawFrame(g,
							drawX2 + 18,
							drawY2 - 32 + 18 + (draw_ / 10 % 2),
							apdat_.resCom_.img, 0, -1);
						
						surface.GameView.AddTouch(g, 42,
							drawX2, drawY2 - 32,
							peinW, peinH, 131072 | i,
							kairo.unity.surface.TouchOption.Create(4)
							.Margin(0, 0, 0, 0));
					} else {
						// 画面内
						index = 4;
						if (human.IsBoss()) {
							index += 8;
						}
						int drawX2 = (int)((human.x_ + ll) * scale_) / 100 - 18;
						int drawY2 = (int)((human.y_ + mm + human.headOffY_) * scale_) / 100 - 36;
						apdat_.DrawSebScale2(g,
							(human.x_ + ll) * scale_ / 100f,
							(human.y_ + mm + human.headOffY_) * scale_ / 100f - 16,
							apdat_.resGame_.seb[46], index, 30, null, null);
						
						surface.GameView.AddTouch(g, 42,
							drawX2, drawY2,
							peinW, peinH, 131072 | i,
							kairo.unity.surface.TouchOption.Create(4)
							.Margin(0, 0, 0, 0));
					}
				}
			}
		}
			
		DrawInfoChip(g, currentMap, drawGameBasicMenu, ll, mm);
		
		if (apdat_.IsTopForm(this)) {
			DrawMapHistory(g);
		}
		
		if (apdat_.IsTopForm(this)) {
			// Placement and item states show the soft menu instead of the main menu. Build
			// placement with a model whose attack range is above zero adds the range toggle entry.
			if (state_ == 1 || state_ == 8 || state_ == 5
				|| state_ == 6 || state_ == 9 || state_ == 2
				|| state_ == STATE_ITEM_USE) {
				
				DrawSoftMenu(g, canvas_.GetSoftLabelL(), canvas_.GetSoftLabelR(), false);
				if (state_ == 1 && apdat_.chipModels_[buildNo_].kougekiRange_ > 0) {
					// 範囲表示 ON/OFF
					apdat_.DrawMainMenu(g, new int[]{41});
				}
			} else {
				// The time spent drawing the two main menu columns is kept in drawMenuMillis_.
				long drawMenu = JSystem.CurrentTimeMillis();
				// 左側 上から
				int[] idList = new int[]{36, 42, 37, 35};
				apdat_.DrawMainMenu(g, idList);
				
				int[] idList2 = new int[]{34, 7, 40, 25};
				apdat_.DrawMainMenu(g, idList2, 0);
				
				drawMenuMillis_ = JSystem.CurrentTimeMillis() - drawMenu;
			}
		}
		
		// Clearing the markers marks a completed pass, so a later failure elsewhere is not blamed
		// on this method.
		errFunc_ = -1;
		errLine_ = -1;
	}
	
}

}
