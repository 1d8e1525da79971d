/*
 * Draws the stage screen for one frame. It copies the off-screen game image and overlays the HUD:
 * stage history, info button, combo counter, escape gauge and stage time. It then layers effects
 * chosen by `state_` and timed by `frame_`: white flashes for states 7, 8 and 9, the resident
 * line-up for state 6, the first transformation for `STATE_HAZIMETE_HENSHIN`, and the combo
 * roulette for state 10. Touch regions are registered with `GameView.AddTouch` while drawing, so
 * input areas follow what is on screen. The combo panel helpers draw one `ComboRoulette` entry at
 * normal size, scaled, or with a selection fade.
 */
using System;
using java.lang;
using java.util;
using kairo.unity.util;
using kairo.unity.surface;
using kairo.unity.graph;
using kairo.unity.ui;

using main;
using system.friend;
using game;
using surface;

namespace form {
	public partial class StageForm : MyFormBase {

		public void _draw(Graphics g) {
			// errFunc_ and errLine_ are set on entry and are reset to -1 only when the method
			// reaches its end, so an exception partway through leaves them at 2 and 0.
			errFunc_ = 2;
			errLine_ = 0;

			VIEW_X = 0;
			VIEW_Y = 0;
			// VIEW_X is 0, so the view spans the full game width; the height is capped at 240, so
			// a game height of 320 gives VIEW_H = 240.
			VIEW_W = view_.GetGameWidth() - VIEW_X;
			VIEW_H = view_.GetGameHeight();
			if( VIEW_H > 240 ) VIEW_H = 240;

			if (state_ == 0) {
				// While CheckFirstTouch(17) is true, touch 17 covers a 2000×2000 area centred well
				// off screen so a drag keeps tracking anywhere; otherwise it is limited to the
				// visible view from GetDrawTop().
				if( view_.CheckFirstTouch(17) ) {
					GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(40));
				} else {
					GameView.AddTouch(g, 17, VIEW_X, GetDrawTop(), VIEW_W, VIEW_H, 0, TouchOption.Drag(1, 1));
				}
			} else if (state_ == 10 || state_ == 6 || state_ == STATE_HAZIMETE_HENSHIN) {
				// In the combo roulette, resident line-up and first-transformation states, only
				// the id-only overload is called, with id 2.
				GameView.AddTouch(2);
			}

			// ゲームの表示
			g.DrawScaledImage(offGameScreen_.Image, VIEW_X, VIEW_Y, GetGameWidth(), GetGameHeight(), VIEW_X, VIEW_Y, GetGameWidth(), GetGameHeight());

			// Save slot 29 also selects the info button frame and its touch flag below; history is
			// shown only while that slot is 0 and no boss is dying.
			if (state_ != STATE_BOSS_DEATH && apdat_.save_.ints[29] == 0) {
				DrawStageHistory(g);
			}

			// Subtracting the camera offset turns world coordinates into screen coordinates; these
			// are used only by the state 9 overlay.
			int camX = VIEW_X - camX_;
			int camY = VIEW_Y - camY_;

			// 現在のボスと対戦表示
			if (state_ == STATE_BOSS_DEATH && frame_ >= 20) {
				// Only the first battle human in state 7 gets the defeat caption, because of the
				// break; the caption waits until frame 20 of the boss-death state.
				for (int i = 0; i < apdat_.battleHumans_.Size(); i++) {
					StageHuman sh = apdat_.battleHumans_.ElementAt(i);
					if (sh.state_ != 7) continue;
					int w = GetSideBarLeft() / 2;
					int h = GetBottomBarTop() - 24;
					string text = StringUtil.Replace(MyFormBase.LT("<0> 撃破!"), sh.GetName());
					int flag = 20;
					if (Language.English()) flag = 14;
					AppData.DrawString(g, text, w, h, Graphics.GetColorOfRGB(248, 239, 112), 34, flag);
					break;
				}
			}

			// インフォ
			if (state_ != STATE_BOSS_DEATH) {
				// The x position centres a STAGE_W-wide strip in the view, and the y comes from
				// element 3 of the bounding rect of the DLGID_TESTLIMIT sprite; the touch area
				// uses the same origin with a fixed 50×28 size.
				apdat_.resInterface_.seb[18].DrawFrame(g, (VIEW_W - STAGE_W) / 2, apdat_.resInterface_.seb[DLGID_TESTLIMIT].GetBoundingRect(0)[3], apdat_.resInterface_.img, apdat_.save_.ints[29],  -1);
				GameView.AddTouch(g, 47, (VIEW_W - STAGE_W) / 2, apdat_.resInterface_.seb[DLGID_TESTLIMIT].GetBoundingRect(0)[3], 50, 28, 0x110000 | (apdat_.save_.ints[29] == 0 ? 1 : 0));

				// コンボゲージ
				if (apdat_.stageMap_.comboFrame_ > 0 && apdat_.stageMap_.comboNum_ > 1) {
					int comboNum = apdat_.stageMap_.comboNum_ - 1;
					int comboFig = AppData.GetFig(comboNum);
					int comboFigOf = 0;
					// Three size bands change the number's size argument (36, 30, 30), its y (49,
					// 47, 45) and the per-digit spacing (6, 8, 9) used in comboFigOf, which shifts
					// every later element to the right.
					if (comboNum < 5) {
						comboFigOf = comboFig * 6;
						apdat_.DrawNumImage(g, 36, string.Empty, comboNum, string.Empty, 1, 49, 0, 1);
						apdat_.resStageObj_.seb[27].DrawFrame(g, 1 + comboFigOf, 48,  apdat_.resStageObj_.img, 0, -1);
					} else if (comboNum < 10) {
						comboFigOf = comboFig * 8;
						apdat_.DrawNumImage(g, 30, string.Empty, comboNum, string.Empty, 1, 47, 0, 1);
						apdat_.resStageObj_.seb[27].DrawFrame(g, 1 + comboFigOf, 48,  apdat_.resStageObj_.img, 0, -1);
					} else {
						comboFigOf = comboFig * 9;
						apdat_.DrawNumImage(g, 30, string.Empty, comboNum, string.Empty, 1, 45, 0, 1);
						apdat_.resStageObj_.seb[27].DrawFrame(g, 1 + comboFigOf, 48,  apdat_.resStageObj_.img, 0, -1);
					}
					// After the number come the attack-element icon at +26, a separator at +11,
					// and a percentage at a further +11 worth comboNum × 20, so 3 combo hits show
					// 60%.
					apdat_.resCom_.seb[218].DrawFrame(g, 1 + comboFigOf + 26, 47, apdat_.resCom_.img, 10 + apdat_.stageMap_.comboLastAttackElement_, -1);
					apdat_.resCom_.seb[164].DrawFrame(g, 1 + comboFigOf + 26 + 11, 47, apdat_.resCom_.img, 1, -1);
					apdat_.DrawNumImage(g, 12, string.Empty, comboNum * 20, AppData.NUM_PERCENT, 1 + comboFigOf + 26 + 11 + 11, 47, 0, 1);
					int performFig = AppData.GetFig(comboNum * 20);
					// xof places the last sprite after the percentage by allowing 7 px per digit
					// of comboNum × 20, plus 10 px.
					int xof = 1 + comboFigOf + 26 + 11 + 11 + (performFig * 7) + 9 + 1;
					apdat_.resCom_.seb[123].DrawFrame(g, xof, 49, apdat_.resCom_.img, 4, -1);
				}
			}

			// 逃走中
			if (apdat_.stageMap_.escapingFrame_ != -1) {
				// DLGID_TESTLIMIT is reused here as the gauge width in pixels; escapingFrame_
				// fills it out of 200, and -1 hides the whole block.
				int gaugeWidth = DLGID_TESTLIMIT;
				int gaugeHeight = 12;
				int[] xy = apdat_.DrawFillGaugeBar(g, (VIEW_W - gaugeWidth) / 2, GetDrawTop() + 2 + 15 + 14, gaugeWidth , gaugeHeight, apdat_.stageMap_.escapingFrame_, 200, AppData.COLOR_WHITE, AppData.COLOR_RED, AppData.COLOR_BLACK);
				g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
				// drawCounter_ / 10 % 2 alternates between 0 and 1 every 10 counts, so the label
				// bobs by one pixel.
				g.DrawStringBold(MyFormBase.LT("逃走中!!"), xy[0] - 2, xy[1] + apdat_.drawCounter_ / 10 %2 , Graphics.GetColorOfRGB(0, 0, 0), 4);
			}

			AddTouchSideBar(g);
			AddTouchBottomBar(g);

			// States in this list skip the stage time here; states 1, 2, 4, 7, 8 and 9 draw it at
			// the end, above their flashes, while state 6 and boss death never draw it.
			if (state_ == 7 || state_ == 8 || state_ == 9 || state_ == 6 || state_ == 1 || state_ == 2 || state_ == 4 || state_ == STATE_BOSS_DEATH) {
			} else if (apdat_.IsTopForm(this)) {
				apdat_.DrawStageTime(g, (VIEW_W - STAGE_W) / 2);
			}

			if (state_ == 7) {
				// State 7 flashes white over 16 frames: alpha eases 0→255 during frames 0–7 and
				// 255→0 during frames 8–15. The render mode is restored to (0,255,0) after each
				// fill so later drawing is unaffected.
				if (frame_ < 8) {
					int ia = Graph.Easing(0, 255, 8 - 0, frame_ - 0, 0);
					g.SetRenderMode(1, ia, 255 - ia);
					g.SetColor(AppData.COLOR_WHITE);
					g.FillRect(0, 0, VIEW_W, VIEW_H);
					g.SetRenderMode(0, 255, 0);
				} else if (frame_ < 16) {
					int ia = (frame_ - 8);
					ia = Graph.Easing(255, 0, 8 - 0, ia - 0, 0);
					g.SetRenderMode(1, ia, 255 - ia);
					g.SetColor(AppData.COLOR_WHITE);
					g.FillRect(0, 0, VIEW_W, VIEW_H);
					g.SetRenderMode(0, 255, 0);
				}
			} else if (state_ == 8) {
				if (frame_ < 8) {
					int ia = frame_;
					// Here the easing length is 10 while the branch switches at frame 8, so each
					// ramp covers only 8 of its 10 steps.
					ia = Graph.Easing(0, 255, 10 - 0, ia - 0, 0);
					g.SetRenderMode(1, ia, 255 - ia);
					g.SetColor(AppData.COLOR_WHITE);
					g.FillRect(0, 0, VIEW_W, VIEW_H);
					g.SetRenderMode(0, 255, 0);
				} else if (frame_ < 16) {
					int ia = (frame_ - 8);
					ia = Graph.Easing(255, 0, 10 - 0, ia - 0, 0);
					g.SetRenderMode(1, ia, 255 - ia);
					g.SetColor(AppData.COLOR_WHITE);
					g.FillRect(0, 0, VIEW_W, VIEW_H);
					g.SetRenderMode(0, 255, 0);
				}
			} else if (state_ == 9) {
				// State 9 fades white in over FEED_IN_OUT_FRAME frames until frame 90, then runs
				// an 8-frame fade-out from frame 90.
				if (frame_ < 90) {
					int ia = Graph.Easing(0, 255, FEED_IN_OUT_FRAME - 0, frame_ - 0, 0);
					g.SetRenderMode(1, ia, 255 - ia);
					g.SetColor(AppData.COLOR_WHITE);
					g.FillRect(0, 0, VIEW_W, VIEW_H);
					g.SetRenderMode(0, 255, 0);
				} else if (frame_ >= 90) {
					int ia = (frame_ - 90);
					ia = Graph.Easing(255, 0, 8 - 0, ia - 0, 0);
					g.SetRenderMode(1, ia, 255 - ia);
					g.SetColor(AppData.COLOR_WHITE);
					g.FillRect(0, 0, VIEW_W, VIEW_H);
					g.SetRenderMode(0, 255, 0);
				}

				// From FEED_IN_OUT_FRAME on, visible type 1 humans with flag bit 8192 are drawn
				// over the white. A second white layer, fading from 255 to 0, then goes on top of
				// them.
				if (frame_ >= FEED_IN_OUT_FRAME) {
					for (int i = 0; i < apdat_.battleHumans_.Size(); i++) {
						StageHuman sh = apdat_.battleHumans_.ElementAt(i);
						if (sh.type_ != 1) continue;
						if (sh.Visible() && BitUtil.Check(sh.flag_, 8192)) {
							sh.DrawHumanScale(g, (int)sh.x_ + camX, (int)sh.y_ + camY, 149, 0, sh.GetScale(true), false, true);
						}
					}

					int ia = frame_ - FEED_IN_OUT_FRAME;
					ia = Graph.Easing(255, 0, FEED_IN_OUT_FRAME - 0, ia - 0, 0);
					g.SetRenderMode(1, ia, 255 - ia);
					g.SetColor(AppData.COLOR_WHITE);
					g.FillRect(0, 0, VIEW_W, VIEW_H);
					g.SetRenderMode(0, 255, 0);
				}
			} else if (state_ == 6) {
				// The line-up backdrop eases in over 10 frames up to frame 90 and eases out over
				// 10 frames after it. Both branches draw the same content.
				if (frame_ <= 90) {
					int ia = Graph.Easing(0, 255, 10 - 0, frame_ - 0, 80);
					g.SetRenderMode(1, ia, 255 - ia);
					// VIEW_H is at most 240, so panelY is 0 or negative, centring the 240-pixel
					// band.
					int panelY = (VIEW_H - 240) / 2;
					apdat_.DrawSebRepeat(g, 0, panelY, apdat_.resStageObj_.seb[5], 0, VIEW_W, -1);
					int roulW = apdat_.resStageObj_.seb[6].GetBoundingRect()[2];
					// The strip scrolls 40 px per frame and wraps at its width. With roulW 300 at
					// frame 5, roulOf is 200, the first copy covers only 100 px, and a second copy
					// is drawn at x = 100 to fill the rest.
					int roulOf = (frame_ * 40) % roulW;
					g.PushImageClip(0, 0, VIEW_W, VIEW_H);
					apdat_.resStageObj_.seb[6].DrawFrame(g, -roulOf, VIEW_H / 2, apdat_.resStageObj_.img, 0, -1);
					if (roulW - roulOf < VIEW_W) {
						apdat_.resStageObj_.seb[6].DrawFrame(g, -roulOf + roulW, VIEW_H / 2, apdat_.resStageObj_.img, 0, -1);
					}
					g.PopImageClip();
					g.SetRenderMode(0, 255, 0);
				} else {
					int ia = Graph.Easing(255, 0, 10 - 0, (frame_ - 90) - 0, 80);
					g.SetRenderMode(1, ia, 255 - ia);
					int panelY = (VIEW_H - 240) / 2;
					apdat_.DrawSebRepeat(g, 0, panelY, apdat_.resStageObj_.seb[5], 0, VIEW_W, -1);
					int roulW = apdat_.resStageObj_.seb[6].GetBoundingRect()[2];
					int roulOf = (frame_ * 40) % roulW;
					g.PushImageClip(0, 0, VIEW_W, VIEW_H);
					apdat_.resStageObj_.seb[6].DrawFrame(g, -roulOf, VIEW_H / 2, apdat_.resStageObj_.img, 0, -1);
					if (roulW - roulOf < VIEW_W) {
						apdat_.resStageObj_.seb[6].DrawFrame(g, -roulOf + roulW, VIEW_H / 2, apdat_.resStageObj_.img, 0, -1);
					}
					g.PopImageClip();
					g.SetRenderMode(0, 255, 0);
				}

				if (frame_ >= 10) {
					int f = frame_ - 10;
					// Five equal columns are used. With VIEW_W 400, the column width is 80 and the
					// radius is 40, giving xs 200, 120, 280, 40, 360: centre first, then inner
					// pair, then outer pair, each pair one 24-px row lower and starting 2 frames
					// later.
					int panelRadius = VIEW_W / 5 / 2;
					int[] xs = new int[] { VIEW_W / 5 * 2 + panelRadius, VIEW_W / 5 * 1 + panelRadius, VIEW_W / 5 * 3 + panelRadius, VIEW_W / 5 * 0 + panelRadius, VIEW_W / 5 * 4 + panelRadius };
					int[] ys = new int[] { 0, 1, 1, 2, 2 };
					int[] frames = new int[] { 0, 2, 2, 4, 4 };
					Vector<StageHuman> residentList = apdat_.stageMap_.GetAliveResidentList();
					bool completed = false;
					for (int i = 0; i < xs.Length; i++) {
						int x = xs[i];
						int of = f - frames[i];
						if (of < 0) continue;
						if (of < apdat_.resStageObj_.seb[7].GetMaxFrame()) {
							// The sound is tied to drawing: it plays on the single draw in which a
							// slot's animation offset is 0.
							if (of == 0) apdat_.PlaySe(54);
							apdat_.resStageObj_.seb[7].DrawFrame(g, x, VIEW_H - 24 + ys[i] * 24, apdat_.resStageObj_.img, of, -1);
						}
						// Slots beyond the number of living residents show only the pad animation.
						// A resident appears 2 frames after its slot starts.
						if (i >= residentList.Size()) continue;
						if (f < frames[i] + 2) continue;
						StageHuman sh = residentList.ElementAt(i);
						int pa = Graph.Easing(0, 255, 20 - 0, of - 0, 0);
						int pa2 = Graph.Easing(255, 0, 20 - 0, of - 0, 0);
						g.SetRenderMode(0, pa2, 255);
						int eye = 150;
						int state = 0;
						// Once any resident's fade value reaches 222, completed stays true for the
						// remaining slots in this pass, which switches them to eye 146 and state
						// 2.
						if (pa >= 222 || completed) {
							completed = true;
							eye = 146;
							state = 2;
						}
						if (pa2 != 0) {
							if (frame_ <= 90) sh.DrawScale(g, x, VIEW_H - 10, eye, 2, 200);
						}
						// From frame 90 the fade value is replaced by a 10-frame fade-out so the
						// residents leave with the backdrop.
						if (frame_ >= 90) {
							pa = Graph.Easing(255, 0, 10 - 0, (frame_ - 90) - 0, 0);
						} 
						g.SetRenderMode(1, pa, 255 - pa);
						sh.DrawScale(g, x, VIEW_H - 10, eye, state, 200);
						g.SetRenderMode(0, 255, 0);
					}
					// The team caption takes its name from the friend save string slot 1; Japanese
					// uses size 24, other languages 16.
					if (completed) {
						string ss = StringUtil.Replace(MyFormBase.LT("5人そろって<0>!!"), MyFriend.GetInstance().friSave_.strs[1].Get());
						int size = Language.Japanese() ? 24: 16;
						AppData.DrawStringBold(g, ss, VIEW_W / 2, 2, AppData.COLOR_BLACK, AppData.COLOR_RED, 2, size, false);
						AppData.DrawStringBold(g, MyFormBase.LT("HPが満タンになった！"), VIEW_W / 2, 28, AppData.COLOR_BLACK, AppData.COLOR_RED, 2, 12, false);
					}
				}
			} else if (state_ == STATE_HAZIMETE_HENSHIN) {
				// A black veil eases up to alpha 192 over 10 frames.
				int q = Graph.Easing(0, 192, 10 - 0, frame_ - 0, 80);
				g.SetRenderMode(1, q, 255 - q);
				g.SetColor(AppData.COLOR_BLACK);
				g.FillRect(0, 0, VIEW_W, VIEW_H);
				g.SetRenderMode(0, 255, 0);

				int elemRight = GetSideBarRight();
				// The figure is centred at half of GetSideBarRight().
				int x = (elemRight / 2);

				if (frame_ >= FEED_IN_OUT_FRAME) {
					int f2 = frame_ - FEED_IN_OUT_FRAME;
					// The burst animation starts at FEED_IN_OUT_FRAME and plays sound 51 on its
					// first frame only.
					if (f2 < apdat_.resStageObj_.seb[22].GetMaxFrame()) {
						if (f2 == 0) apdat_.PlaySe(51);
						apdat_.DrawSebScale2(g, x, VIEW_H - 90, apdat_.resStageObj_.seb[22], f2, 0, 200, null);
					}
				}

				if (frame_ >= 10) {
					// Frames 10–37 show the plain human. From 20 frames in, a second pass eases
					// from 64 to 255; from 10 frames in, a sprite is drawn at a height taken from
					// element 7 of the last layer of body sprite 150.
					if (frame_ < 38) {
						int f2 = frame_ - 10;

						sh_henshin_.human_.DrawHuman(g, x, VIEW_H - 90, 150, 0, -1, -1, 200, null);
						if (f2 >= 20) {
							int alp = 255;
							alp = Graph.Easing(64, 255, 8 - 0, (f2 - 20) - 0, 80);
							g.SetRenderMode(1, 255, alp);
							sh_henshin_.human_.DrawHuman(g, x, VIEW_H - 90, 150, 0, -1, -1, 200, null);
							g.SetRenderMode(0, 255, 0);
						}

						if (f2 >= 10) {
							int[] spr = apdat_.resBody_.seb[150].GetSprite(0, apdat_.resBody_.seb[150].GetLayersNum() - 1);
							apdat_.resStageObj_.seb[21].DrawFrame(g, x, VIEW_H - 90 + spr[7] - 20, apdat_.resStageObj_.img, 0, -1);
						}
					} else {
						// From frame 38 the battle body is drawn. For its first 6 frames an extra
						// pass eases from 255 to 0 on top.
						int f2 = (frame_ - 10) - 28;

						sh_henshin_.human_.GetBodyEquipData().DrawBattleBody(g, x, VIEW_H - 90, 150, 0, 200);
						if (f2 < 6) {
							int alp = 255;
							alp = Graph.Easing(255, 0, 6 - 0, f2 - 0, 0);
							g.SetRenderMode(1, 255, alp);
							sh_henshin_.human_.GetBodyEquipData().DrawBattleBody(g, x, VIEW_H - 90, 150, 0, 200);
							g.SetRenderMode(0, 255, 0);
						} else {
							sh_henshin_.human_.GetBodyEquipData().DrawBattleBody(g, x, VIEW_H - 90, 150, 0, 200);
						}

						if (f2 >= 8) {
							// The name plate appears 8 frames after the switch and slides up 3 px
							// over 6 frames.
							int f3 = f2 - 8;
							int sheetY = VIEW_H - 82;
							sheetY += Graph.Easing(3, 0, 6 - 0, f3 - 0, 0);

							int[] tw = apdat_.DrawWindow04b(g, (VIEW_W - 208) / 2, sheetY, 208, 26, Graphics.GetColorOfRGB(219, 215, 205), Graphics.GetColorOfRGB(59, 87, 34), Graphics.GetColorOfRGB(27, 56, 0), 255);
							TextLayout.Draw(g, sh_henshin_.human_.GetBodyEquipData().name_, tw[0], tw[1], tw[2], tw[3], AppData.COLOR_WHITE, 0, 34);
						}

						if (f2 >= 14) {
							int[] dxdy = apdat_.resBody_.seb[150].GetSprite(0, apdat_.resBody_.seb[150].GetLayersNum() - 1);
							int bottom = VIEW_H - 185 - 8;
							// The bubble bottom sits below the figure by twice the sprite offset
							// plus twice the head value, but never higher than VIEW_H - 193 (47
							// when VIEW_H is 240). It bobs by one pixel.
							bottom = VIEW_H - 90;
							bottom += (dxdy[7] * 2 + sh_henshin_.human_.GetBodyEquipData().GetBattleBodyHead() * 2);
							if (bottom < VIEW_H - 185 - 8) bottom = VIEW_H - 185 - 8;
							bottom -= apdat_.drawCounter_ / 10 % 2;
							apdat_.DrawFukidashi(g, x, bottom, AppData.FUKI.SANJYOU, true);
						}
					}
				}
			}

			// コンボ選択
			if (state_ == 10) {
				// The roulette dims everything except the bottom 37 px.
				g.SetRenderMode(1, 128, 127);
				g.SetColor(AppData.COLOR_BLACK);
				g.FillRect(0, 0, VIEW_W, VIEW_H - 36 - 1);
				g.SetRenderMode(0, 255, 0);

				Vector<ComboRoulette> panels = new Vector<ComboRoulette>();
				int panelsW = VIEW_W - SIDEBAR_W;
				int cx = 110;
				int cy = 100;

				// Panels lie on an ellipse flattened by 4 on y. Insertion by y puts farther
				// (smaller-y) panels first so nearer ones cover them; with the strict comparison,
				// equal y keeps arrival order.
				for (int i = 0; i < comboRoulette_.Size(); i++) {
					ComboRoulette data = comboRoulette_.ElementAt(i);
					double r = JMath.ToRadians(data.r0_);
					float y = PANEL_TOP + (float)(cy * JMath.Sin(r)) / 4;

					bool added = false;
					for (int j = 0; j < panels.Size(); j++) {
						ComboRoulette data2 = panels.ElementAt(j);
						double rj = JMath.ToRadians(data2.r0_);
						float yj = PANEL_TOP + (float)(cy * JMath.Sin(rj)) / 4;
						if (y < yj) {
							panels.InsertElementAt(data, j);
							added = true;
							break;
						}
					}
					if (!added) panels.AddElement(data);
				}
				for (int i = 0; i < panels.Size(); i++) {
					ComboRoulette data = panels.ElementAt(i);
					double r = JMath.ToRadians(data.r0_);
					float x = panelsW / 2 - PANEL_W / 2 + (float)(cx * JMath.Cos(r));
					float y = PANEL_TOP + (float)(cy * JMath.Sin(r)) / 4;

					DrawComboPanel(g, data, x, y);
				}

				// The marker frames the slot at 90°, the front centre, where y = PANEL_TOP + 25
				// and the cosine term is 0; it is 10 px larger and centred on that slot.
				double r2 = JMath.ToRadians(90);
				float x2 = panelsW / 2 - (PANEL_W + 10) / 2 + (float)(cx * JMath.Cos(r2));
				float y2 = PANEL_TOP + (float)(cy * JMath.Sin(r2)) / 4;
				apdat_.DrawMarker(g, (int)x2, (int)y2 - 5, PANEL_W + 10, PANEL_H + 10);

				for (int i = 0; i < comboSelect_.Size(); i++) {
					ComboRoulette data = comboSelect_.ElementAt(i);
					// Each picked entry pops at the front slot for 10 frames, fading 255→0 while
					// scaling from 100 to 200.
					if (data.frame_ >= 10) continue;
					int alp = Graph.Easing(255, 0, 10 - 0, data.frame_ - 0, 80);
					int scale = Graph.Easing(100, 200, 10 - 0, data.frame_ - 0, 80);

					x2 = panelsW / 2 - PANEL_W / 2 + (float)(cx * JMath.Cos(r2));
					y2 = PANEL_TOP + (float)(cy * JMath.Sin(r2)) / 4;
					g.SetRenderMode(1, alp, 255 - alp);
					DrawComboPanelScale(g, data, x2, y2, scale);
					g.SetRenderMode(0, 255, 0);
				}

				int gaugeWidth = 202;
				int gaugeHeight = 17;
				// The gauge shows comboFrame_ out of 200, and comboFrame_ × 5 is passed as the
				// time value. The returned rect positions the time image and the label, which sits
				// left of the bar in Japanese and above it otherwise.
				int[] xy = apdat_.DrawFillGaugeBar(g, (panelsW - gaugeWidth) / 2, 32, gaugeWidth , gaugeHeight, comboFrame_, 200, AppData.COLOR_WHITE, Graphics.GetColorOfRGB(121, 253, 255), AppData.COLOR_BLACK);
				apdat_.DrawMillTimeImage(g, comboFrame_ * 5, xy[0] + xy[2] + 2, xy[1] + xy[3] / 2, 32, 21);
				g.SetColor(Graphics.GetColorOfRGB(255, 255, 128));

				if (Language.Japanese()) {
					g.DrawStringBold(MyFormBase.LT("残り時間"), xy[0] - 2, xy[1] + xy[3] / 2, Graphics.GetColorOfRGB(0, 0, 0), 36);
				} else {
					g.DrawStringBold(MyFormBase.LT("残り時間"), xy[0] + xy[2] / 2, xy[1] - 2, Graphics.GetColorOfRGB(0, 0, 0), 66);
				}

				// The clip ends at VIEW_H - 54 so the hint bubble and its two side sprites are cut
				// at that line.
				g.PushImageClip(0, 0, VIEW_W, VIEW_H - 80 + 26);
				string message = MyFormBase.LT("味方のところで止めてコンボを狙おう!!");
				apdat_.DrawFukidashiBottom(g, message, (panelsW - 220) / 2, VIEW_H - 80 + 5, 240, Graphics.GetColorOfRGB(16, 95, 255));
				apdat_.resCom_.seb[42].DrawFrame(g, panelsW / 2 + 120 - 5,VIEW_H - 80 + 29 + 5, apdat_.resCom_.img, 0, -1);
				apdat_.resCom_.seb[41].DrawFrame(g, panelsW / 2 - 120 + 5, VIEW_H - 80 + 29 + 5, apdat_.resCom_.img, 0, -1);
				g.PopImageClip();
			}

			if (state_ == 7 || state_ == 8 || state_ == 9 || state_ == 1 || state_ == 2 || state_ == 4) {
				if (apdat_.IsTopForm(this)) {
					apdat_.DrawStageTime(g, (VIEW_W - STAGE_W) / 2);
				}
			}

			errFunc_ = -1;
			errLine_ = -1;
		}

		public void DrawComboPanel(Graphics g, ComboRoulette data, float _x, float _y) {
			// For a human entry, a negative element or a type 1 human falls back to colour row 0.
			// The clip spans from y 0 to one pixel above the panel bottom inside 1-px side
			// borders, and the figure is offset by its eye position.
			if (data.type_ == 0) {
				StageHuman sh = apdat_.battleHumans_.ElementAt(data.id_);
				int elem = sh.GetElement();
				if (elem < 0) elem = 0;
				if (sh.type_ == 1) elem = 0;
				int color1 = COLOR[elem][0];
				int color2 = COLOR[elem][1];
				apdat_.FillCaption2(g, _x, _y, PANEL_W, PANEL_H, color1, color2);
				g.PushImageClip(_x + 1, 0, PANEL_W - 2, _y + PANEL_H - 1);
				sh.Draw(g, (int)_x + (PANEL_W / 2) - sh.GetEyeX(), (int)_y + PANEL_H - 8 + sh.GetEyeY(), 150, 0, null);
				g.PopImageClip();
			} else {	// 泡出し
				// Non-human entries use colour row 0 and a fixed sprite at +14, +24.
				int color1 = COLOR[0][0];
				int color2 = COLOR[0][1];
				apdat_.FillCaption2(g, _x, _y, PANEL_W, PANEL_H, color1, color2);
				apdat_.resCom_.seb[37].DrawFrame(g, _x + 14, _y + 24, apdat_.resCom_.img, 0, -1);
			}
		}

		public void DrawComboPanelScale(Graphics g, ComboRoulette data, float _x, float _y, int scale) {
			// Size is scale divided by DLGID_TESTLIMIT. The origin moves back by half the growth,
			// so if w comes out 20 px wider than PANEL_W, _x moves 10 px left and the panel grows
			// about its centre.
			int w = PANEL_W * scale / DLGID_TESTLIMIT;
			int h = PANEL_H * scale / DLGID_TESTLIMIT;
			_x -= (w - PANEL_W) / 2;
			_y -= (h - PANEL_H) / 2;
			if (data.type_ == 0) {
				StageHuman sh = apdat_.battleHumans_.ElementAt(data.id_);
				int elem = sh.GetElement();
				if (elem < 0) elem = 0;
				if (sh.type_ == 1) elem = 0;
				int color1 = COLOR[elem][0];
				int color2 = COLOR[elem][1];
				apdat_.FillCaption2(g, _x, _y, w, h, color1, color2);
				g.PushImageClip(_x + 1, 0, w - 2, _y + h - 1);
				sh.DrawScale(g, (int)_x + (w / 2) - sh.GetEyeX(), (int)_y + h - 8 + sh.GetEyeY(), 150, 0, scale);
				g.PopImageClip();
			} else {	// 泡出し
				int color1 = COLOR[0][0];
				int color2 = COLOR[0][1];
				apdat_.FillCaption2(g, _x, _y, w, h, color1, color2);
				// This branch draws the sprite once unscaled and once through DrawSebScale2 with
				// the scale.
				apdat_.resCom_.seb[37].DrawFrame(g, _x + 14, _y + 24, apdat_.resCom_.img, 0, -1);
				apdat_.DrawSebScale2(g, _x + 14, _y + 24, apdat_.resCom_.seb[37], 0, scale, null, null);
			}
		}

		public void DrawComboPanelSelect(Graphics g, ComboRoulette data, float _x, float _y) {
			int elem = 0;
			StageHuman sh = null;
			// Only type 0 entries have a human; every other entry leaves sh null and uses colour
			// row 0 with the fixed sprite.
			if (data.type_ == 0) {
				sh = apdat_.battleHumans_.ElementAt(data.id_);
			}
			if (sh != null) {
				elem = sh.GetElement();
				if (sh.type_ == 1) elem = 0;
			}
			if (elem < 0) elem = 0;
			int color1 = COLOR[elem][0];
			int color2 = COLOR[elem][1];

			// Over 5 frames the panel drops from +10 px to its place while alp eases from 255 to
			// 0. While alp is non-zero, the caption and figure are each drawn twice under render
			// mode (1,255,alp).
			_y += Graph.Easing(10, 0, 5 - 0, data.frame_ - 0, 80);
			int alp = Graph.Easing(255, 0, 5 - 0, data.frame_ - 0, 80);
			if (alp != 0) {
				g.SetRenderMode(1, 255, alp);
				apdat_.FillCaption2(g, _x, _y, PANEL_W, PANEL_H, color1, color2);
				apdat_.FillCaption2(g, _x, _y, PANEL_W, PANEL_H, color1, color2);
				g.PushImageClip(_x + 1, 0, PANEL_W - 2, _y + PANEL_H - 1);
				if (sh != null) {
					sh.Draw(g, (int)_x + (PANEL_W / 2) - sh.GetEyeX(), (int)_y + PANEL_H - 8 + sh.GetEyeY(), 150, 0, null);
					sh.Draw(g, (int)_x + (PANEL_W / 2) - sh.GetEyeX(), (int)_y + PANEL_H - 8 + sh.GetEyeY(), 150, 0, null);
				} else {
					apdat_.resCom_.seb[37].DrawFrame(g, _x + 14, _y + 24, apdat_.resCom_.img, 0, -1);
				}
				g.SetRenderMode(0, 255, 0);
			} else {
				apdat_.FillCaption2(g, _x, _y, PANEL_W, PANEL_H, color1, color2);
				g.PushImageClip(_x + 1, 0, PANEL_W - 2, _y + PANEL_H - 1);
				if (sh != null) {
					sh.Draw(g, (int)_x + (PANEL_W / 2) - sh.GetEyeX(), (int)_y + PANEL_H - 8 + sh.GetEyeY(), 150, 0, null);
				} else {
					apdat_.resCom_.seb[37].DrawFrame(g, _x + 14, _y + 24, apdat_.resCom_.img, 0, -1);
				}
			}
			// This pop matches the PushImageClip in whichever branch ran above.
			g.PopImageClip();

			if (sh != null) {
				// Type 0 humans get a sprite above the panel. Others get a time image, with a
				// number sprite placed 8 px left of the value DrawTimeImage returns.
				if (sh.type_ == 0) {
					apdat_.resStageObj_.seb[27].DrawFrame(g, _x + (PANEL_W / 2), _y + 3 - 11, apdat_.resStageObj_.img, 1, -1);
				} else {
					int 描画スペース = apdat_.DrawTimeImage(g, 1, (int)_x + (PANEL_W / 2) + 4, (int)_y + 3 - 11, 2, 22, false);
					apdat_.resNum_.seb[22].DrawFrame(g, 描画スペース - 8, _y + 3 - 11, apdat_.resNum_.img, 13, -1);
				}
			}
		}
	}
}
