/*
 * Renders one frame of a sub-window, choosing what to draw from type_: dialogs, the main-menu
 * friend bar, the shop menu, a talk scene, an event broadcast, settings, the manual, paged news
 * and the build list. Any other type is passed on to _draw2. Each branch draws and also registers
 * tap regions through surface.GameView.AddTouch in the same pass, so the touch table always
 * matches what was drawn this frame. The numeric IDs given there, often 0x20000 combined with an
 * index, are what the input side receives. State comes from fields set elsewhere (select_, page_,
 * scrollValue_, touchScroll_, buildCategory_, textLay_) and from apdat_, including flag bits in
 * apdat_.save_.ints[6]. Each change of render mode is undone with SetRenderMode(0, 255, 0), and
 * each ClipRect is matched by a PopClip, so later drawing is not affected.
 */
using System;
using kairo.common.cfg;
using kairo.unity.graph;
using kairo.unity.surface;
using kairo.unity.ui;
using kairo.unity.util;
using main;

namespace form
{
	///
	/// <summary> * サブウィンドウの処理を記載したクラス
	/// * </summary>
	/// 
	
	public partial class SubForm:MyFormBase
	{
		/// <summary>
		/// Per-frame draw entry for this sub-window. It returns without drawing anything while the
		/// window is hidden until activation or still waiting, and for inactive menus other than
		/// the main menu. Otherwise it draws the branch that matches type_.
		/// </summary>
		private void  _draw(Graphics g)
		{
			bool hasMobaiaMarket = false;
			if (apdat_.save_ != null)
			{
				hasMobaiaMarket = apdat_.save_.ints[10] != 0;
			}
			// This check comes before any drawing, so a window that is waiting or hidden adds no
			// touch regions either and cannot be tapped this frame.
			if (untilActiveHide_ || wait_ > 0)
			{
				return ;
			}
			// Only the main menu keeps drawing when inactive; other menu types disappear, along
			// with their touch areas, until Active() is true.
			if (IsMenu() && type_ != TYPE_MAIN_MENU && !Active())
			{
				return ;
			}
			
			// The font in effect on entry is captured here so that button label widths below are
			// measured with it.
			Font fontOrig = g.GetFont();
			
			// These four types share one message-window layout: wrapped text in the box, then a
			// row of choice buttons along the bottom edge.
			if (type_ == TYPE_DIALOG || type_ == TYPE_SAVE || type_ == TYPE_NO_MYMENU || type_ == TYPE_VERSIONUP)
			{
				// 選択肢選択
				int[] wnd = DrawWindow(g, 210, 110, LT("メッセージ"), 8, 28, 28, WNDFLAG_BOX);
				TextLayout.Draw(g, this.text_, wnd[WNDRET_BOX_LEFT] + 5, wnd[WNDRET_BOX_TOP] + 5, wnd[WNDRET_BOX_WIDTH] - 10, wnd[WNDRET_BOX_HEIGHT] - 10, Graphics.GetColorOfRGB(37, 35, 54), 6, 34);
				
				// A save dialog shows its buttons only when saveState_ is 2; before that only the
				// message text is shown.
				if (type_ != TYPE_SAVE || saveState_ == 2)
				{
					// All buttons use the width of the widest label plus 2, so the highlight bars
					// match in size whatever their labels are.
					int maxWidth = 0;
					for (int i = 0; i < this.selectButtons_.Length; i++)
					{
						int width = fontOrig.StringWidth(this.selectButtons_[i]);
						if (maxWidth < width)
						{
							maxWidth = width;
						}
					}
					maxWidth += 2;
					int step = 65;
					for (int btn = 0; btn < this.selectButtons_.Length; btn++)
					{
						// Buttons sit 65 pixels apart, centred on the window's midline. With two
						// buttons, (2-1)*65/2 = 32, so they land at centre-32 and centre+33; with
						// three, 65 is subtracted, giving centre-65, centre and centre+65.
						int btnX = wnd[WNDRET_LEFT] + wnd[WNDRET_WIDTH] / 2 - (this.selectButtons_.Length - 1) * step / 2 + btn * step;
						// The highlight bar is filled before the label, so the text is drawn on
						// top of it.
						if (btn == select_)
						{
							g.SetColor(AppData.COLOR_SELECT);
							g.FillRect(btnX - maxWidth / 2 - 5, wnd[WNDRET_BOTTOM] - 24, maxWidth + 10, 14);
						}
						g.SetColor(Graphics.GetColorOfRGB(37, 35, 54));
						g.DrawString(LF(",,-1"), this.selectButtons_[btn], btnX, wnd[WNDRET_BOTTOM] - 22, 2);
						// A single button gets the one-argument AddTouch(2) instead of a
						// rectangle; with several buttons each gets its own rectangle and the ID
						// 0x20000 | btn.
						if (this.selectButtons_.Length == 1)
						{
							surface.GameView.AddTouch(2);
						}
						else
						{
							surface.GameView.AddTouch(g, 2, btnX - maxWidth / 2 - 5, wnd[WNDRET_BOTTOM] - 24, maxWidth + 10, 14, 0x20000 | btn);
						}
					}
				}
			}
			else if (type_ == TYPE_MAIN_MENU)
			{
				// フレンド
				DrawMenu(g, 1);
				// The friend ID string is parsed as a long and then comma-formatted before it
				// replaces <0> in the localized label.
				System.String message = StringUtil.Replace(LT("ﾌﾚﾝﾄﾞID   <0>"), AppData.CommaSeparate(java.lang.JLong.ParseLong(system.friend.MyFriend.GetInstance().GetFriendID())));
				apdat_.DrawFukidashiBottom(g, message, (view_.GetGameWidth() - 220) / 2, view_.GetGameHeight() - 26, 220, Graphics.GetColorOfRGB(16, 95, 255));
				// Two decorative frames are placed at the screen's bottom edge, 105 pixels either
				// side of centre, framing the 220-wide speech bubble.
				apdat_.resCom_.seb[42].DrawFrame(g, view_.GetGameWidth() / 2 + 110 - 5, view_.GetGameHeight() + 3, apdat_.resCom_.img, 0, - 1);
				apdat_.resCom_.seb[41].DrawFrame(g, view_.GetGameWidth() / 2 - 110 + 5, view_.GetGameHeight() + 3, apdat_.resCom_.img, 0, - 1);
				// The friend-registration button and its touch (ID 0xC0001) exist only while the
				// player's own object has a home_.
				if (apdat_.GetOwn().home_ != null)
				{
					int[] button = apdat_.AddCommandButton00(g, (VIEW_W - KIGYOU_SKILL_LIST_W) / 2, 2, 160, 32, 1);
					TextLayout.Draw(g, LT("ﾌﾚﾝﾄﾞ登録情報の確認"), button[0] + 20, button[1], button[2] - 20, button[3], AppData.COLOR_BLUE, 4, 34);
					surface.GameView.AddTouch(g, 36, button[0], button[1], button[2], button[3], 0xC0001, TouchOption.Create().Margin(0, 0, 0, 0));
					apdat_.GetOwn().Draw(g, button[0] + 16, button[1] + button[3] - 4, 21, 0);
				}
			}
			else if (type_ == TYPE_SHOP_MENU)
			{
				// The shop background tiles seb[33] across the whole view before the title and
				// banner are drawn over it.
				apdat_.DrawSebRepeat(g, 0, 0, apdat_.resInterface_.seb[33], 0, VIEW_W, VIEW_H);
				int[] title = DrawFullTitle(g, null, 100);
				// The banner's size comes from seb[55]'s bounding rect (index 2 is width, 3 is
				// height); it is centred horizontally inside the title rect.
				int bannerWidth = apdat_.resInterface_.seb[55].GetBoundingRect()[2];
				int bannerHeight = apdat_.resInterface_.seb[55].GetBoundingRect()[3];
				// With the subscription bonus active the banner always shows frame 0. Otherwise it
				// shows frame 0 only when the named package is installed and save_.ints[62] is 0,
				// and frame value1_ in every other case. The touch region (0x20064) is the same in
				// both paths.
				if (apdat_.IsSubscriptionBonus())
				{
					apdat_.resInterface_.seb[55].DrawFrame(g, title[0] + (title[2] - bannerWidth) / 2, 0, apdat_.resInterface_.img, 0, - 1);
					surface.GameView.AddTouch(g, 35, title[0] + (title[2] - bannerWidth) / 2, 0, bannerWidth, bannerHeight, 0x20064);
				}
				else
				{
					if (AppData.CheckInstallAppli("net.welmelia.android.kairoclub") && apdat_.save_.ints[62] == 0)
					{
						apdat_.resInterface_.seb[55].DrawFrame(g, title[0] + (title[2] - bannerWidth) / 2, 0, apdat_.resInterface_.img, 0, - 1);
					}
					else
					{
						apdat_.resInterface_.seb[55].DrawFrame(g, title[0] + (title[2] - bannerWidth) / 2, 0, apdat_.resInterface_.img, value1_, - 1);
					}
					surface.GameView.AddTouch(g, 35, title[0] + (title[2] - bannerWidth) / 2, 0, bannerWidth, bannerHeight, 0x20064);
				}
				
				// ボタン表示
				int buttonWidth = 100;
				int buttonHeight = 70;
				int iconWidth = apdat_.resInterface_.seb[32].GetBoundingRect(0)[2];
				int iconHeight = apdat_.resInterface_.seb[32].GetBoundingRect(0)[3];
				// Spacing per cell: 109 pixels across (9-pixel gap) and 74 down (4-pixel gap) for
				// the 2x2 grid of four shop buttons.
				int stepX = buttonWidth + 9;
				int stepY = buttonHeight + 4;
				System.String[] names = new System.String[]{LT("建築する"), LT("コイン購入"), LT("アイテムSHOP"), 
						LT("変身スーツ福引")};
				for (int i = 0; i < names.Length; i++)
				{
					// Index i maps to the grid in reading order: 0 top-left, 1 top-right, 2
					// bottom-left, 3 bottom-right.
					int col = i % 2;
					int row = i / 2;

					// VIEW_W - 2*109 + 9 equals VIEW_W - 209, and 209 is the total width of two
					// 100-pixel buttons plus the gap, so this centres the grid horizontally.
					int buttonX = (VIEW_W - stepX*2 + (stepX-buttonWidth)) / 2 + col*stepX;
					// The same centring gives a 144-pixel-tall block (two 70-pixel rows plus a
					// 4-pixel gap), shifted down 16 pixels.
					int buttonY = (VIEW_H - stepY*2 + (stepY-buttonHeight)) / 2 + row*stepY + 16;

					if (AppData.tapjoyCounter_ % 2 == 1 || !BitUtil.Check(apdat_.save_.ints[6], 2048))
					{
						buttonY = (VIEW_H -  (stepY*2) + (stepY-buttonHeight)-36) / 2 + row*stepY + 16;
					} else if (BitUtil.Check(apdat_.save_.ints[6], 2048))
					{
						buttonY = (VIEW_H -  (stepY*2) + (stepY-buttonHeight)-36) / 2 + row*stepY + 16;
					}
					
					bool enabled = true;
					bool showNew = false;
					// Button 0 gets the new marker if any chip model is in state 1, has flag
					// 0x20000 and flag 64 set, does not have flag 2, and is either marked new_ or
					// has a model count of zero. The scan stops at the first match.
					if (i == 0)
					{
						for (int idx = 0; idx < apdat_.chipModels_.Length; idx++)
						{
							if (apdat_.chipModels_[idx] == null || apdat_.chipModels_[idx].state_ != 1)
							{
								continue ;
							}
							if (!apdat_.chipModels_[idx].Check(0x20000))
							{
								continue ;
							}
							if (apdat_.chipModels_[idx].Check(2))
							{
								continue ;
							}
							if (!apdat_.chipModels_[idx].Check(64))
							{
								continue ;
							}
							if (apdat_.chipModels_[idx].new_ || apdat_.scene_.GetModelCount2(idx) == 0)
							{
								showNew = true;
								break;
							}
						}
					}
					// Button 2 is marked new when save bit 2048 is set but bit 0x20000 is not yet
					// set.
					if (i == 2 && BitUtil.Check(apdat_.save_.ints[6], 2048) && !BitUtil.Check(apdat_.save_.ints[6], 0x20000))
					{
						showNew = true;
					}
					// Button 3 is available only once save bit 4096 is set; it counts as new until
					// bit 0x10000 is set.
					if (i == 3)
					{
						enabled = BitUtil.Check(apdat_.save_.ints[6], 4096);
						if (!BitUtil.Check(apdat_.save_.ints[6], 0x10000))
						{
							showNew = true;
						}
					}
					// A disabled button never shows the new marker, whatever the checks above
					// decided.
					if (enabled == false)
					{
						showNew = false;
					}
					
					// Disabled buttons are drawn in the dimmed render mode, show a placeholder
					// label instead of the name and icon, and get no touch region, so they cannot
					// be tapped.
					if (enabled == false)
					{
						g.SetRenderMode(0, 128, 127);
					}
					int[] caption = apdat_.FillCaption3(g, buttonX, buttonY, buttonWidth, buttonHeight, Graphics.GetColorOfRGB(21, 108, 106), Graphics.GetColorOfRGB(208, 251, 236), Graphics.GetColorOfRGB(90, 233, 255));
					if (enabled == false)
					{
						g.SetRenderMode(0, 255, 0);
						g.SetColor(AppData.COLOR_BLACK);
						g.DrawString(LT("？？？？？"), caption[0] + caption[2] / 2, caption[1] + 6, 2);
					}
					else
					{
						// The icon frame index equals the button index, so seb[32] must have at
						// least four frames in the order of names.
						apdat_.resInterface_.seb[32].DrawFrame(g, caption[0] + 19, caption[1] + 24, apdat_.resInterface_.img, i, - 1);
						g.SetColor(AppData.COLOR_BLACK);
						g.DrawString(names[i], caption[0] + caption[2] / 2, caption[1] + 6, 2);
						if (showNew)
						{
							// loopCounter_ / 10 % 2 switches between frames 0 and 1 every ten
							// ticks, which makes the marker blink.
							apdat_.resCom_.seb[45].DrawFrame(g, caption[0] - 6, caption[1] - 4, apdat_.resCom_.img, loopCounter_ / 10 % 2, - 1);
						}
						// The touch ID is 0x20000 | i, so taps report which of the four buttons
						// was hit.
						surface.GameView.AddTouch(g, 35, caption[0], caption[1], caption[2], caption[3], 0x20000 | i);
						// 新規があるかどうかチェック
						if (i == 0)
						{
							// Each of these yuudouTextData_ entries, when in state 1, draws the
							// same seb[1] marker at the button's left edge, half-way down; several
							// true at once just draw it repeatedly in one place.
							if (apdat_.yuudouTextData_[0].state_ == 1)
							{
								apdat_.resCom_.seb[1].Draw(g, caption[0], caption[1] + caption[3] / 2, apdat_.resCom_.img, - 1);
							}
							if (apdat_.yuudouTextData_[3].state_ == 1)
							{
								apdat_.resCom_.seb[1].Draw(g, caption[0], caption[1] + caption[3] / 2, apdat_.resCom_.img, - 1);
							}
							if (apdat_.yuudouTextData_[8].state_ == 1)
							{
								apdat_.resCom_.seb[1].Draw(g, caption[0], caption[1] + caption[3] / 2, apdat_.resCom_.img, - 1);
							}
							if (apdat_.yuudouTextData_[15].state_ == 1)
							{
								apdat_.resCom_.seb[1].Draw(g, caption[0], caption[1] + caption[3] / 2, apdat_.resCom_.img, - 1);
							}
						}
						if (i == 1)
						{
							// Button 1 carries a badge that bobs one pixel vertically every ten
							// ticks.
							apdat_.resInterface_.seb[53].DrawFrame(g, caption[0] + 83, caption[1] + (caption[3] - 30) / 2 + loopCounter_ / 10 % 2, apdat_.resInterface_.img, 0, - 1);
						}
						if (i == 3)
						{
							if (apdat_.yuudouTextData_[5].state_ == 1)
							{
								apdat_.resCom_.seb[1].Draw(g, caption[0], caption[1] + caption[3] / 2, apdat_.resCom_.img, - 1);
							}
							// Button 3's badge switches frames on the same ten-tick cycle rather
							// than moving.
							apdat_.resInterface_.seb[54].DrawFrame(g, caption[0] + 83, caption[1] + 13, apdat_.resInterface_.img, loopCounter_ / 10 % 2, - 1);
						}
					}
				}

				// tapjoy offer
				if (AppData.tapjoyCounter_ % 2 == 1 || !BitUtil.Check(apdat_.save_.ints[6], 2048))
				{
					int offerY = (VIEW_H -  36);
					// offerX is the left edge of the button grid, (VIEW_W - 209) / 2, which is
					// also the caption's left edge, so the 36-pixel icon covers the first part of
					// the caption.
					int offerX = (VIEW_W - stepX*2 + (stepX-buttonWidth)) / 2;
					int[] caption = apdat_.FillCaption3(g, (VIEW_W-209)/2, offerY + 3, 209, 31,
						Graphics.GetColorOfRGB(126, 83, 8), Graphics.GetColorOfRGB(254, 189, 60), Graphics.GetColorOfRGB(254, 211, 61));
					// The label is centred in the part of the caption to the right of the 40-pixel
					// icon area.
					AppData.DrawStringBold(g, "無料コインGET!!", (caption[0] + 40) + (caption[2] - 40) / 2, caption[1] + caption[3] / 2, 
						Graphics.GetColorOfRGB(126, 83, 8), AppData.COLOR_WHITE, 34, false);
					surface.GameView.AddTouch(g, 35, caption[0], caption[1], caption[2], caption[3], 0x200C8);
					
					int[] icon = apdat_.FillCaption4(g, offerX, offerY, 36, 36,  Graphics.GetColorOfRGB(19, 39, 140),  
						Graphics.GetColorOfRGB(0, 0, 255), Graphics.GetColorOfRGB(75, 219, 255),  Graphics.GetColorOfRGB(163, 237, 255));
					apdat_.DrawSebScale2(g, icon[0], icon[1] + 3, apdat_.resCom_.seb[93], 0, DLGID_TICKET, null, null);
					// This frame bobs using update_, a different counter from the loopCounter_
					// used by the shop buttons.
					apdat_.resCom_.seb[17].DrawFrame(g, icon[0] + icon[2] / 2, icon[1] - 10 - update_ / 10 % 2, apdat_.resCom_.img, 1, - 1);
	                apdat_.resCom_.seb[1].Draw(g, icon[0] - (10 - 4), icon[1] + icon[3] / 2, apdat_.resCom_.img, - 1);
				} // 無料コイン
				else if (BitUtil.Check(apdat_.save_.ints[6], 2048))
				{
					int offerY = (VIEW_H -  36);
					int offerX = (VIEW_W - stepX*2 + (stepX-buttonWidth)) / 2;
					int[] caption = apdat_.FillCaption2(g, (VIEW_W-209)/2, offerY + 3, 209, 31, Graphics.GetColorOfRGB(34, 37, 33), Graphics.GetColorOfRGB(45, 45, 45));
					// value2_ must be a valid index into itemData_ here; its item image, label and
					// explainOsusume_ text fill the strip.
					apdat_.itemData_[value2_].Draw(g, offerX, offerY);
					g.SetColor(AppData.COLOR_WHITE);
					AppData.DrawStringBold(g, LT("オススメ！"), caption[0] + 40, caption[1] + 2, Graphics.GetColorOfRGB(162, 118, 22), AppData.COLOR_WHITE, 1, false);
					TextLayout.Draw(g, apdat_.itemData_[value2_].explainOsusume_, caption[0] + 40, caption[1] + 17, caption[2] - 40 - 4, 12, Graphics.GetColorOfRGB(188, 125, 16), 0, 1);
					surface.GameView.AddTouch(g, 35, caption[0], caption[1], caption[2], caption[3], 0x200C8);
				}// チケット
			}
			else if (type_ == TYPE_TALK)
			{
				// 施設員お話し中
				data.Character chara = apdat_.characters_[humanCharaIndex_];
				int height = apdat_.resInterface_.seb[40].GetBoundingRect()[3];
				apdat_.resInterface_.seb[40].DrawFrame(g, VIEW_W / 2, (VIEW_H - height) / 2, apdat_.resInterface_.img, 0, - 1);
				// Sprite 0 of seb[40] supplies the portrait anchor from entries 6 and 7, added to
				// the frame's draw origin; sprite 1 supplies the text origin in the same way.
				int[] sprite = apdat_.resInterface_.seb[40].GetSprite(0, 0);
				int x = VIEW_W / 2 + sprite[6];
				int y = (VIEW_H - height) / 2 + sprite[7];
				sprite = apdat_.resInterface_.seb[40].GetSprite(0, 1);
				textLay_.Draw(g, VIEW_W / 2 + sprite[6], (VIEW_H - height) / 2 + sprite[7]);
				// The continue arrow appears only after the text layout reports it has finished.
				if (textLay_.IsEnd())
				{
					apdat_.resCom_.seb[8].Draw(g, x + 194, y + 94, apdat_.resCom_.img, - 1);
				}
				g.SetColor(Graphics.GetColorOfRGB(28, 61, 25));
				// The name and portrait show equipData_ first, then human_, and the speaking
				// character only when both are null.
				if (equipData_ != null)
				{
					// 支給表示
					g.DrawString(equipData_.name_, x + 134, y + 112, 2);
					equipData_.DrawBattleBody(g, x + 42, y + 125, 149, 0);
				}
				else if (human_ != null)
				{
					// 採用表示
					int characterType = 1;
					g.DrawString(human_.GetName(), x + 134, y + 112, 2);
					human_.Draw(g, x + 42, y + 125, characterType, 0);
				}
				else
				{
					// 対話中
					if (chara == null)
					{
						chara = apdat_.characters_[0];
					}
					g.DrawString(LF("11,,"), chara.GetName(), x + 134, y + 112, 2);
					// talk_ values -2, -3 and -4 play looping animations, cycling loopCounter_
					// through each sprite's frame count. Any other value except -1 is drawn as a
					// common character pose, and -1 draws the character itself.
					if (chara.talk_ == - 2)
					{
						apdat_.resCom_.seb[95].DrawFrame(g, x + 42, y + 125, apdat_.resCom_.img, loopCounter_ % apdat_.resCom_.seb[95].GetMaxFrame(), - 1);
					}
					else if (chara.talk_ == - 3)
					{
						apdat_.resCom_.seb[104].DrawFrame(g, x + 42, y + 125, apdat_.resCom_.img, loopCounter_ % apdat_.resCom_.seb[104].GetMaxFrame(), - 1);
					}
					else if (chara.talk_ == - 4)
					{
						apdat_.resCom_.seb[118].DrawFrame(g, x + 42, y + 125, apdat_.resCom_.img, loopCounter_ % apdat_.resCom_.seb[118].GetMaxFrame(), - 1);
					}
					else if (chara.talk_ != - 1)
					{
						apdat_.DrawCommonCharacter(g, x + 42, y + 125, 57, chara.talk_);
					}
					else
					{
						chara.Draw(g, x + 42, y + 125, 21, 0);
					}
				}

				// The whole talk window registers only the single-argument AddTouch(2).
				surface.GameView.AddTouch(2);
			}
			else if (type_ == TYPE_EVENT)
			{
				// イベント
				if (!apdat_.IsTopForm(this))
				{
					return ;
				}
				int eventId;
				// eventIds_[page_] chooses the scene for the current page; only IDs 0 and 1 have
				// drawing code, and other IDs just clear the clip and register the touch.
				eventId = eventIds_[page_];
				if (eventId == 0 || eventId == 1)
				{
					// 映像情報
					int[][] offsets = new int[][]{new int[2], new int[]{- 60, 0}, new int[]{60, 0}, new int[]{- 32, - 9}, new int[]{32, - 9}, new int[]{- 32, 9}, new int[]{32, 9}};
					// The five frame values come from frame_ with different third arguments and
					// drive separate parts of the animation: flash overlay, caption slide, text
					// reveal, motion and the slow bobbing.
					int flashFrame = GetAnimationFrame(frame_, 10, 1);
					int captionFrame = GetAnimationFrame(frame_, 10, 2);
					int textFrame = GetAnimationFrame(frame_, 10, 3);
					int motionFrame = GetAnimationFrame(frame_, 10, 5);
					int slowFrame = GetAnimationFrame(frame_, 10, 7);
					if (eventId == 1)
					{
						// モザイクの場合表示モード変更
						g.SetRenderMode(0, 128, 127);
					}
					g.SetColor(243, 244, 226);
					g.FillRect(0, VIEW_H - 19 - 220 - 2, VIEW_W, 4);
					
					resEvents_[eventId].seb[8].DrawFrame(g, VIEW_W / 2, VIEW_H - 19, resEvents_[eventId].img, 0, - 1);
					for (int i = 0; i < ary1_.Size(); i++)
					{
						game.Human human = (game.Human) ary1_.ElementAt(i);
						int humanX = VIEW_W / 2 + offsets[i][0];
						int humanY = VIEW_H - 72 + offsets[i][1];
						// Humans placed right of the screen centre use the second code of each
						// pair (0x16 instead of 0x15, 78 instead of 77).
						int characterType = 0x15;
						if (humanX > VIEW_W / 2)
						{
							characterType = 0x16;
						}
						if (eventId == 0)
						{
							// In event 0, every other ten-frame span of motionFrame swaps to the
							// 77/78 codes, and the humans are drawn with a different fifth
							// argument than in event 1.
							if (motionFrame / 10 % 2 == 0)
							{
								characterType = 77;
								if (humanX > VIEW_W / 2)
								{
									characterType = 78;
								}
							}
							human.Draw(g, humanX, humanY, characterType, 0, 2, - 1);
						}
						else
						{
							human.Draw(g, humanX, humanY, characterType, 0, 0, - 1);
						}
					}
					if (eventId == 1)
					{
						// モザイクの場合表示モード変更
						g.SetRenderMode(0, 255, 0);
					}

					// カメラマン
					int cameraFrame = motionFrame % apdat_.resCom_.seb[41].GetMaxFrame();
					// Event 1 freezes both camera sprites on frame 0; event 0 cycles them through
					// seb[41]'s frame count.
					if (eventId == 1)
					{
						cameraFrame = 0;
					}
					apdat_.DrawSebScale2(g, VIEW_W / 2 - 100, VIEW_H - 12, apdat_.resCom_.seb[41], cameraFrame, DLGID_TICKET, null, null);
					apdat_.DrawSebScale2(g, VIEW_W / 2 + 100, VIEW_H - 12, apdat_.resCom_.seb[42], cameraFrame, DLGID_TICKET, null, null);
					
					// テキスト
					int boxHeight = 56;
					int boxWidth = DLGID_TICKET;
					
					// The caption box's top edge comes from Graph.Easing, with -boxHeight - 10
					// (that is, -66) and 32 as its first two arguments, driven by captionFrame.
					int boxY = Graph.Easing(- boxHeight - 10, 32, 10, captionFrame, 80);
					int[] box = apdat_.DrawBoxCaption3(g, (VIEW_W - boxWidth) / 2, boxY, boxWidth, boxHeight, Graphics.GetColorOfRGB(40, 130, 214), Graphics.GetColorOfRGB(233, 255, 253));
					
					// The text is shown through a clip whose height comes from textFrame. The
					// continue arrow is drawn only once that clip has reached the box's full
					// height.
					int clipHeight = Graph.Easing(0, box[3], 20, textFrame, 0);
                    g.ClipRect(box[0], box[1], box[2], clipHeight, true);
					TextLayout.Draw(g, eventTexts_[page_], box[0] + 3, box[1] + 3, box[2] - 6, box[3] - 6, AppData.COLOR_BLACK, 4, 34);
					if (clipHeight == box[3])
					{
						apdat_.resCom_.seb[8].Draw(g, box[0] + box[2] - 10, box[1] + box[3] - 5, apdat_.resCom_.img, - 1);
					}
                    g.PopClip();
					
					// The TV frame is drawn after the scene so it covers the edges; the LIVE label
					// then goes on top of it.
					DrawTVWaku(g, 0, 0, VIEW_W, VIEW_H, resEvents_[eventId].seb[1]);
					
					g.SetColor(AppData.COLOR_BLACK);
					g.DrawString("LIVE", VIEW_W - 28, 26, 4);
					// The overlay depends on flashFrame: at 0, a grey gradient hides the scene;
					// from 1 to 6, the gradient plus a 24-pixel bright band at the eased position;
					// from 7 to 10, solid white; from 11 to 14, black in render mode 1. After 14
					// no overlay is drawn.
					if (flashFrame == 0)
					{
						// 0frame
						AppData.DrawGradation(g, 20, 20, VIEW_W - 40, VIEW_H - 39, Graphics.GetColorOfRGB(156, 156, 156), Graphics.GetColorOfRGB(79, 79, 79));
					}
					else if (flashFrame <= 6)
					{
						// 1〜6frame
						AppData.DrawGradation(g, 20, 20, VIEW_W - 40, VIEW_H - 39, Graphics.GetColorOfRGB(156, 156, 156), Graphics.GetColorOfRGB(79, 79, 79));
						int scanY = Graph.Easing(20, VIEW_H, 6, flashFrame, 0);
						
						// The band is clipped to the screen area inside the frame (20 pixels in
						// from each side) so it does not run over the border.
						g.ClipRect(20, 20, VIEW_W - 40, VIEW_H - 39, true);

						AppData.DrawGradation(g, 20, scanY, VIEW_W - 40, 12, Graphics.GetColorOfRGB(176, 174, 158), Graphics.GetColorOfRGB(255, 246, 181));
						AppData.DrawGradation(g, 20, scanY + 12, VIEW_W - 40, 12, Graphics.GetColorOfRGB(255, 246, 181), Graphics.GetColorOfRGB(176, 174, 158));
						g.PopClip();
					}
					else if (flashFrame <= 10)
					{
						// 7〜10frame
						g.SetColor(AppData.COLOR_WHITE);
						g.FillRect(20, 20, VIEW_W - 40, VIEW_H - 39);
					}
					else if (flashFrame <= 14)
					{
						// 11〜14frame
						g.SetRenderMode(1, 128, 127);
						g.SetColor(AppData.COLOR_BLACK);
						g.FillRect(20, 20, VIEW_W - 40, VIEW_H - 39);
						g.SetRenderMode(0, 255, 0);
					}
					resEvents_[eventId].seb[6].DrawFrame(g, VIEW_W / 2, VIEW_H - 4, resEvents_[eventId].img, 0, - 1);
					// The second overlay sprite appears from flashFrame 1 onward, not on the very
					// first frame.
					if (flashFrame > 0)
					{
						resEvents_[eventId].seb[7].DrawFrame(g, VIEW_W / 2 + 142, VIEW_H - 5, resEvents_[eventId].img, 0, - 1);
					}
				}
				// Clears any clip still in effect after the event scene, including for event IDs
				// that draw nothing.
				g.ClearClip();
				surface.GameView.AddTouch(2);
			}
			else if (type_ == TYPE_CONFIG)
			{
				// 設定
				int[] wnd = DrawWindow(g, 210, 174, LT("設定"), 8, 31, 39, WNDFLAG_BOX);
				int x = wnd[WNDRET_BOX_LEFT] + 10;
				int y = wnd[WNDRET_BOX_TOP] + 10;
				int rowHeight = 24;
				int textSize = 30;
				int valueLeft = x + 65;
				int valueRight = wnd[WNDRET_BOX_RIGHT] - 15;
				// Each settings row takes 24 pixels. The highlight is 36 pixels wide, or 54 for
				// the BGM and SE volume rows; outside Japanese, a fixed 56 pixels is used.
				for (int i = 0; i < CONFIG_NAMES.Length; i++)
				{
					int width = 36;
					if (i == CONFIG_BGM || i == CONFIG_SE)
					{
						width = 54;
					}
					if (select_ == i)
					{
						g.SetColor(159, 189, 255);
						if (Jp())
						{
							g.FillRect((x - 1), y - 1, (width + 2), 14);
						}
						else
						{
							g.FillRect((x - 1), y - 1, 56, 14);
						}
					}
					int labelRight = x + textSize;
					// The row-select touch begins 120 pixels left of the origin and ends at the
					// label's right edge, so tapping to the left of the label also selects the row
					// (ID 0x20000 | i).
					surface.GameView.AddTouch(g, 6, - 120, y - 6, 120 + labelRight, rowHeight, 0x20000 | i);

					g.SetColor(30, 30, 30);
					g.DrawString(CONFIG_NAMES[i], x, y);
					// GetTouchValue reads the current setting stored under CONFIG_VALUES[i], with
					// 0 as the default.
					int value = GetTouchValue(CONFIG_VALUES[i], 0);
					if (CONFIG_VALUE_REVERSE[i])
					{
						// For reversed settings, (value + 1) % 2 swaps 0 and 1. This only works
						// for settings with two values; a 2 would become 1 and a 1 would become 0.
						value = (value + 1) % 2;
					}
					if (i == CONFIG_BGM || i == CONFIG_SE)
					{
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						// Volume rows show the number right-aligned just before the value area and
						// register three touches: a left zone, a right zone that reaches 240
						// pixels, and a horizontal drag track between them, keyed by
						// CONFIG_VALUES[i].
						g.DrawString(value.ToString(), valueLeft - 12, y, 4);
						surface.GameView.AddTouch(g, 21, labelRight, y - 6, valueLeft + 20 - labelRight, rowHeight, 0x20000 | i, TouchOption.Create().ExtendValues(0x10010));
						surface.GameView.AddTouch(g, 20, valueRight - 20, y - 6, 240, rowHeight, 0x20000 | i, TouchOption.Create().ExtendValues(0x10012));
						surface.GameView.AddTouch(g, 19, valueLeft + 25, y - 6, valueRight - valueLeft - 50, rowHeight, CONFIG_VALUES[i], TouchOption.Drag(g.GetOriginX() + valueLeft + 25, g.GetOriginY(), valueRight - valueLeft - 50, 0, 6, 0).Flag(4).ExtendValues(131072 | i));
					}
					else
					{
						for (int j = 0; j < CONFIG_VALUE_NAMES[i].Length; j++)
						{
							// The value area from valueLeft to valueRight is split evenly. The
							// slot count given to GetEvenlyDivisionArea is the option count passed
							// through AppData.ClampMin with 2.
							int[] area = apdat_.GetEvenlyDivisionArea(valueLeft, valueRight, 2, j, AppData.ClampMin(CONFIG_VALUE_NAMES[i].Length, 2));
							// 選択
							bool selected = false;
							if (value == j)
							{
								selected = true;
							}
							if (selected)
							{
								// The highlight behind the current option is 48 pixels wide, or 24
								// when the row has three options, so the narrower slots still fit.
								int selectWidth = 48;
								if (CONFIG_VALUE_NAMES[i].Length == 3)
								{
									selectWidth = 24;
								}
								g.SetColor(159, 189, 255);
								g.FillRect((area[0] + (area[1] - area[0]) / 2 - (selectWidth + 4) / 2 - 1), y - 1, (selectWidth + 4 + 2), 14);
							}
							g.SetColor(30, 30, 30);
							g.DrawString(CONFIG_VALUE_NAMES[i][j], area[0] + (area[1] - area[0]) / 2, y, 2);
							int touchValue = j;
							// Each option's touch carries the stored value, so reversed rows apply
							// the same 0/1 swap to the value a tap sends.
							if (CONFIG_VALUE_REVERSE[i])
							{
								touchValue = (touchValue + 1) % 2;
							}
							// The first option's touch reaches left to the label's edge and the
							// last option's reaches 240 pixels right, so taps beyond either end
							// pick the nearest option; middle options cover only their own slot
							// plus 2 pixels on each side.
							if (j == 0)
							{
								surface.GameView.AddTouch(g, 6, labelRight, y - 6, area[1] + 2 - labelRight, rowHeight, Tv(CONFIG_VALUES[i], touchValue), TouchOption.Create().ExtendValues(0x20000 | i));
							}
							else if (j == CONFIG_VALUE_NAMES[i].Length - 1)
							{
								surface.GameView.AddTouch(g, 6, area[0] - 2, y - 6, 240, rowHeight, Tv(CONFIG_VALUES[i], touchValue), TouchOption.Create().ExtendValues(0x20000 | i));
							}
							else
							{
								surface.GameView.AddTouch(g, 6, area[0] - 2, y - 6, area[1] - area[0] + 4, rowHeight, Tv(CONFIG_VALUES[i], touchValue), TouchOption.Create().ExtendValues(0x20000 | i));
							}
						}
						
						// The left and right arrows move outward 0 to 3 pixels over a 20-tick
						// cycle (loopCounter_ % 20 / 5).
						apdat_.resCom_.DrawSeb(g, valueLeft - 7 - loopCounter_ % 20 / 5, y + 4, 9, 3);
						apdat_.resCom_.DrawSeb(g, valueRight + loopCounter_ % 20 / 5, y + 4, 9, 1);
					}
					y += rowHeight;
				}
				
				// 設定フッター
				y = GetBoxFooterY(wnd[WNDRET_BOX_BOTTOM]);
				if (select_ == CONFIG_QUALITY)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LT("速度優先にすると一部の演出や"), wnd[WNDRET_BOX_LEFT] + 15, y, 17);
					g.DrawString(LT("表示が削除されます"), wnd[WNDRET_BOX_LEFT] + 15, y + 18, 17);
				}
				else if (select_ == CONFIG_STAGE_SPEED)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LT("バトル中の一部の演出が"), wnd[WNDRET_BOX_LEFT] + 15, y, 17);
					g.DrawString(LT("早くなります"), wnd[WNDRET_BOX_LEFT] + 15, y + 18);
				}
				else if (select_ == CONFIG_BGM || select_ == CONFIG_SE)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LT("ゲーム中のボリュームを"), wnd[WNDRET_BOX_LEFT] + 15, y, 17);
					g.DrawString(LT("設定します"), wnd[WNDRET_BOX_LEFT] + 15, y + 18, 17);
				}
			}
			else if (type_ == TYPE_MANUAL)
			{
				// チュートリアル
				int elementWidth = 0;
				// Outside Japanese the manual window is 40 pixels wider, and both page arrows move
				// out by half that amount so they stay beside the wider box.
				if (!Jp())
				{
					elementWidth = 40;
				}
				int margin =  0;
				// The title shows the page as page_ + 1 over the number of manualTexts_ entries,
				// so page_ counts from 0.
				int[] wnd = DrawWindow(g, 210 + elementWidth, 180, LT("遊び方") + " " + (page_ + 1) + "/" + this.apdat_.manualTexts_.Length, 5, 31, 9, WNDFLAG_BOX);
				surface.GameView.AddTouch(g, 39, 44 - this.frame_ % 20 / 5 - elementWidth / 2, (VIEW_H - 180) / 2 + 6, this.apdat_.resInterface_.seb[9], 0, 16, TouchOption.Create(4).Margin(20, 10, 20, 20));
				surface.GameView.AddTouch(g, 39, 193 + this.frame_ % 20 / 5 + elementWidth / 2, (VIEW_H - 180) / 2 + 6, this.apdat_.resInterface_.seb[9], 1, 18, TouchOption.Create(4).Margin(10, 20, 20, 20));
				// The last page shows the about screen (title, trial tag, credit and the seb[0]
				// image of eventIds_[0]) instead of manual text.
				if (page_ == this.apdat_.manualTexts_.Length - 1)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LT("このゲームについて"), 120, wnd[WNDRET_BOX_TOP] + 8, 2);
					g.SetColor(AppData.COLOR_BLACK);
					g.DrawString(LT("発進!!ヒーロー基地") + " " + (Config.TRIAL_VERSION?LT("Lite版"):string.Empty), 120, wnd[WNDRET_BOX_TOP] + 8 + 100, 2);
					g.DrawString(LT("(C)callelin"), 120, wnd[WNDRET_BOX_TOP] + 8 + 116, 2);
					int eventId;
					eventId = eventIds_[0];
					this.resEvents_[eventId].seb[0].DrawFrame(g, 120, wnd[WNDRET_BOX_TOP] + 22, this.resEvents_[eventId].img, 0, - 1);
				}
				else
				{
					textLay_.Draw(g, 48 - elementWidth / 2, wnd[WNDRET_BOX_TOP] + 8);
				}
				surface.GameView.AddTouch(2, TouchOption.Create(2));
			}
			else if (type_ == TYPE_NEWS)
			{
				// メダル購入履歴
				int boxWidth = 196;
				int boxHeight = 183;
				// The news box is centred on x = 120 and y = 120: with a width of 196 and a height
				// of 183, sx = 22 and sy = 29 (183/2 truncates to 91).
				int sy = 120 - boxHeight / 2;
				int sx = 120 - boxWidth / 2;
				int borderColor = Graphics.GetColorOfRGB(34, 34, 34);
				int fillColor = Graphics.GetColorOfRGB(179, 179, 179);
				int shadowColor = Graphics.GetColorOfRGB(0, 162, 24);
				AppData.FillRect3(g, sx, sy, boxWidth, boxHeight, borderColor, fillColor, shadowColor);
				AppData.DrawGradation(g, sx + 3, sy + 3, boxWidth - 6, boxHeight - 5, 0, 89 
						, 15, 0, 151, 13);
				int bodyWidth = 178;
				int bodyHeight = 164;
				int bodyX = 120 - bodyWidth / 2;
				int bodyY = sy + 13;
				int bodyBottom = bodyY + bodyHeight;
				int backColor1 = Graphics.GetColorOfRGB(96, 108, 105);
				int backColor2 = Graphics.GetColorOfRGB(202, 214, 205);
				int backColor3 = Graphics.GetColorOfRGB(247, 253, 247);
				int innerColor = Graphics.GetColorOfRGB(104, 134, 212);
				AppData.FillRect3(g, bodyX, bodyY, bodyWidth, bodyHeight, backColor1, backColor2, backColor3);
				g.SetColor(innerColor);
				g.DrawRect(bodyX + 5, bodyY + 3, bodyWidth - 10 - 1, bodyHeight - 6 - 2);
				int wndFlag = 0;
				if (pagesNum_ > 1)
				{
					// 複数ページありの場合左右の矢印を表示
					wndFlag |= WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
				}
				// 開いているフォーム一番上しか触らない
				if (apdat_.IsTopForm(this))
				{
					surface.GameView.AddTouch(g, 1, 44 - this.frame_ % 20 / 5, sy + 35, apdat_.resCom_.seb[9], 3, 16);
					surface.GameView.AddTouch(g, 1, 193 + this.frame_ % 20 / 5, sy + 35, apdat_.resCom_.seb[9], 1, 18);
				}
				g.SetColor(Graphics.GetColorOfRGB(246, 245, 243));
				// The heading replaces <name> in text_ with the first saved string, save_.strs[0].
				g.DrawString(StringUtil.Replace(text_, "<name>", apdat_.save_.strs[0]), 120, sy + 29, 2);
				// The third argument grows by 108 (18 * 6) for each page, which is what moves the
				// shared textLay_ forward from page to page.
				textLay_.Draw(g, bodyX + 10, bodyY + 37, page_ * 18 * 6);
				g.SetColor(Graphics.GetColorOfRGB(39, 56, 84));
				g.DrawString(System.Convert.ToString(page_ + 1) + "/" + pagesNum_, 120, bodyBottom - 20, 2);
				surface.GameView.AddTouch(2, TouchOption.Create(2));
			}
			else if (type_ == TYPE_WAIT)
			{
				// Wait windows draw nothing and add no touch regions.
				return ;
			}
			else if (type_ == TYPE_BUILD || type_ == TYPE_BUILD_GROUP_LIST)
			{
				// 建築メニュー、施設選択
				int eventId = eventIds_[0];
				this.resEvents_[eventId].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H, this.resEvents_[eventId].img, 0, - 1);
				
				// 座標
				int y0 = 41;
				int x0 = (VIEW_W - 250) / 2;
				int numH = numMaxViewH_;
				int scrollStep = 4;
				
				System.String title = LT("建築する施設を選択して下さい");
				if (type_ == TYPE_BUILD_GROUP_LIST)
				{
					title = LT("施設一覧");
				}
				int[] titleRect = DrawFullTitle(g, title, 100);
				
				// English layouts on views wider than 336 get tabs 16 pixels wider, which moves
				// the list box right by the same amount once x0 is clamped.
				int tabWidth = 55;
				if(Language.English() && VIEW_W > 336)
				{
					tabWidth = tabWidth + 16;
				}
				
				int tabHeight = 30;
				System.String[] categoryNames = data.ChipModel.CATEGORY_NAME;
				int[] categoryIds = new int[]{0, 1, 2, 3};
				// x0 is pushed right so the tabs to its left stay on screen; for example, with
				// VIEW_W of 240, (240 - 250) / 2 = -5 becomes 55.
				if (x0 - tabWidth < 0)
				{
					x0 = tabWidth;
				}
				// First tab pass: tabs are drawn from the last category back to the first, so
				// lower-index tabs overlap higher ones, and only the selected one is at full
				// brightness. Labels and touches come in the second pass after the list.
				for (int cat = categoryNames.Length - 1; cat >= 0; cat--)
				{
					int tabX = x0 - tabWidth;
					int tabY = y0 + tabHeight * cat - 5;
					int colorOut = Graphics.GetColorOfRGB(198, 242, 213);
					int arcWidth = tabWidth + 6;
					if (cat != buildCategory_)
					{
						g.SetRenderMode(0, 128, 127);
					}
					int[] tabRect = apdat_.DrawArcBox(g, tabX, tabY, arcWidth, tabHeight, Graphics.GetColorOfRGB(58, 41, 25), Graphics.GetColorOfRGB(255, 255, 255), colorOut, colorOut);
					if (cat != buildCategory_)
					{
						g.SetRenderMode(0, 255, 0);
					}
				}
				// ScrollList must run before the layout values below are read; it updates scroll
				// state with a 66 and a step of 4.
				ScrollList(66, scrollStep, false, false);

				int lviewH = listViewH_;
				int lviewW = 0;
				int linesNum = GetLinesNum();
				// Each row is 70 pixels tall, and the 4-pixel gap after the last row is not
				// counted; for example, 3 rows give 206.
				int contentHeight = linesNum * 70 - 4;

				apdat_.DrawArcBox(g, x0, y0 - 5, 250, lviewH + 10, Graphics.GetColorOfRGB(58, 41, 25), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(198, 242, 213), Graphics.GetColorOfRGB(41, 194, 90));
				// The scrollbar takes -touchScroll_ because touchScroll_ is added to cell Y
				// positions and goes negative as the list scrolls down.
				apdat_.DrawVerticalScroll00(g, x0 + 250 + 1, y0, 8, lviewH + lviewW, - touchScroll_, contentHeight, lviewH);
				g.ClipRect(0, y0, VIEW_W, listViewH_, true);
				// While touch 17 is the first touch, its drag area grows to a 2000-pixel square
				// around the origin (flag 32), so the drag keeps being hit after the finger leaves
				// the list; otherwise it covers only the list box (flag 1).
				if (view_.CheckFirstTouch(17))
				{
					surface.GameView.AddTouch(g, 17, - 1000, - 1000, 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(32));
				}
				else
				{
					surface.GameView.AddTouch(g, 17, x0, y0, 266, lviewH, 0, TouchOption.Drag(1, 1).Flag(1));
				}
				for (int idx = 0; idx < numElements_; idx++)
				{
					// Rows more than one row outside the visible window from scrollValue_ to
					// scrollValue_ + numMaxViewH_ are skipped; the clip hides the partly visible
					// ones.
					if (idx / numMaxViewW_ < scrollValue_ - 1 || idx / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1)
					{
						continue ;
					}
					// Cells are laid out numMaxViewW_ across, 123 pixels apart horizontally and 70
					// apart vertically, moved by touchScroll_.
					int cellX = x0 + idx % numMaxViewW_ * 123;
					int cellY = y0 + idx / numMaxViewW_ * 70 + touchScroll_;
					int innerX = cellX + 6;
					int innerY = cellY + 5;
					int bgColor = Graphics.GetColorOfRGB(222, 243, 239);
					if (select_ == idx)
					{
						bgColor = AppData.COLOR_LIGHT_YELLOW;
					}
					// Slots past the end of the current category's list draw nothing but still get
					// a scroll-list touch below.
					if (idx < buildList_[buildCategory_].Length)
					{
						int[] entry = buildList_[buildCategory_][idx];
						int modelW = 60; 
						int modelH = 30;
						int modelD = 15; 
						int modelScale = 50;
						int halfW = modelW / 2; 
						int halfH = modelH / 2; 
						int halfD = modelD / 2;
						// The two special entries (entry[0] of -1 and -2) use the full model size
						// for centring and show a seb[24] icon instead of a chip model.
						if (entry[0] == - 1 || entry[0] == - 2)
						{
							halfW = modelW; 
							halfH = modelH; 
							halfD = modelD;
						}

						int centerX = innerX + (105 - halfW) / 2;
						int baseY = innerY + halfD + 30 + 2;
						int maxSize = - 1;
						System.String name = System.String.Empty;
						System.String explain = System.String.Empty;
						int price = - 1;
						if (entry[0] == - 1)
						{
							int[] back = apdat_.DrawBuildBack(g, innerX, innerY, 105, 58, select_ == idx);
							apdat_.resCom_.seb[24].DrawFrame(g, centerX, baseY - halfD + 6 - 15, apdat_.resCom_.img, 1, - 1);
							name = LT("撤去");
							explain = LT("施設を撤去します。");
						}
						else if (entry[0] == - 2)
						{
							int[] back = apdat_.DrawBuildBack(g, innerX, innerY, 105, 58, select_ == idx);
							apdat_.resCom_.seb[24].DrawFrame(g, centerX, baseY - halfD + 6-15, apdat_.resCom_.img, 0, - 1);
							name = LT("配置換え");
							explain = LT("施設を移動します。");
						}
						else
						{
							// For normal entries, entry[1] indexes both chipModels_ and
							// haveChipModels_.
							data.ChipModel chip = apdat_.chipModels_[entry[1]];
							name = chip.name_;
							explain = chip.explain_;
							price = chip.GetPrice();
							int wNum = chip.GetWidthNum() - 1;
							int hNum = chip.GetHeightNum() - 1;
							// This offsets the model by its footprint. For a 2x1 chip (wNum 1,
							// hNum 0): drawX = centerX - (-1*15/2) = centerX + 7, drawY = baseY +
							// (-7/4 → -1 negated) = baseY + 1. The hNum == 0 and wNum == 1 checks
							// then each subtract 7, ending at baseY - 13.
							int drawX = centerX - (- wNum + hNum) * halfH / 2;
							int drawY = baseY - (- wNum - hNum) * halfD / 4;
							if (hNum == 0)
							{
								drawY -= halfD;
							}
							if (wNum == 1 || wNum == 2)
							{
								drawY -= halfD;
							}
							// Chip id 1 is drawn at scale 100 instead of 50, with its own extra
							// offset.
							if (chip.id_ == 1)
							{
								modelScale = 100;
								drawX -= halfH;
								drawY -= halfD / 4;
							}

							int[] back;
							bool enabled = true;
							// Only in build mode can a cell be disabled: flag-64 chips the player
							// owns none of, or any chip whose price is above current money. The
							// group list always draws cells enabled.
							if (type_ == TYPE_BUILD)
							{
								if (chip.Check(64))
								{
									int have = apdat_.haveChipModels_[entry[1]];
									if (have == 0)
									{
										enabled = false;
									}
								}
								if (apdat_.GetMoney() < chip.GetPrice())
								{
									enabled = false;
								}
							}
							if (enabled)
							{
								back = apdat_.DrawBuildBack(g, innerX, innerY, 105, 58, select_ == idx);
							}
							else
							{
								back = apdat_.DrawBuildBackDisable(g, innerX, innerY, 105, 58, false);
							}
							// The background sprite and the model are each clipped 3 pixels inside
							// the cell background, so large models do not spill into neighbouring
							// cells.
							g.ClipRect(back[0] + 3, back[1] + 3, back[2] - 6, back[3] - 6, true);
							apdat_.resCom_.seb[16].Draw(g, innerX + 52, innerY + 58 - 10, apdat_.resCom_.img, - 1);
							g.PopClip();
							g.ClipRect(back[0] + 3, back[1] + 3, back[2] - 6, back[3] - 6, true);
							apdat_.DrawChipModel(g, chip, drawX, drawY, chip.frame_, modelScale);
							g.PopClip();

							// レベル情報
							if (chip.levelMax_ > 0)
							{
								bool showLevel = true;
								if (type_ == TYPE_BUILD)
								{
									// In build mode the level badge is hidden for flag-64 chips
									// without flag 2050 that are new_ or have a model count of
									// zero; the blinking new marker is shown for the same chips
									// further down.
									if (chip.Check(64) && !chip.Check(2050))
									{
										if (chip.new_ || apdat_.scene_.GetModelCount2(chip.id_) == 0)
										{
											showLevel = false;
										}
									}
								}
								if (showLevel)
								{
									apdat_.resCom_.seb[131].DrawFrame(g, innerX - 2, innerY - 2, apdat_.resCom_.img, 0, - 1);
									// Below the maximum level the number is drawn; at the maximum,
									// seb[121] is drawn in its place.
									if (chip.level_ < chip.levelMax_)
									{
										apdat_.DrawNumImage(g, 6, string.Empty, chip.level_, string.Empty, innerX - 2 + 13, innerY - 2 - 1, 0, 1);
									}
									else
									{
										apdat_.resCom_.seb[121].DrawFrame(g, innerX - 2 + 13, innerY - 2 + 3, apdat_.resCom_.img, 0, - 1);
									}
								}
							}
							if (type_ == TYPE_BUILD)
							{
								// 必要経費
								int numColor = 4;
								// The price uses number colour 9 instead of 4 when it is above
								// current money, matching the disabled background.
								if (apdat_.GetMoney() < chip.GetPrice())
								{
									numColor = 9;
								}
								// The price is drawn to the left of innerX + 110; the returned X
								// places the currency icon 18 pixels before the digits.
								int priceX = apdat_.DrawNumImage(g, numColor, string.Empty, chip.GetPrice(), string.Empty, innerX + 105 + 5, innerY - 2, 0, 4);
								apdat_.resCom_.seb[92].DrawFrame(g, priceX - 18, innerY - 2 - 1, apdat_.resCom_.img, 0, - 1);
								// 新作
								if (chip.Check(64) && !chip.Check(2050))
								{
									if (chip.new_ || apdat_.scene_.GetModelCount2(chip.id_) == 0)
									{
										int newFrame = 0;
										if (loopCounter_ % 20 / 10 == 0)
										{
											apdat_.resCom_.seb[45].DrawFrame(g, innerX - 3, innerY - 3, apdat_.resCom_.img, newFrame, - 1);
										}
									}
								}
								// 所有数
								if (chip.Check(64))
								{
									int owned = apdat_.haveChipModels_[entry[1]];

									numColor = 4;
									// Owned count also turns to colour 9 when it is zero, since
									// such a flag-64 chip cannot be placed.
									if (owned == 0)
									{
										numColor = 9;
									}
									apdat_.DrawNumImage(g, numColor, ":" + owned, innerX + 105 - 3 + 6, innerY + 58 - 3 + 6, 0, 68);
								}
								// maxSize is the larger footprint dimension; a chip with flag
								// 134217728 shows seb[198] instead, and 1x1 chips show no size
								// label.
								maxSize = chip.GetWidthNum();
								if (chip.GetWidthNum() < chip.GetHeightNum())
								{
									maxSize = chip.GetHeightNum();
								}
								if (chip.Check(134217728))
								{
									apdat_.resCom_.seb[198].DrawFrame(g, innerX - 4, innerY + 58 - 8, apdat_.resCom_.img, 0, - 1);
								}
								else if (maxSize > 1)
								{
									apdat_.DrawNumImage(g, 23, string.Empty, maxSize, string.Empty, innerX + 6 - 6, innerY + 58 - 3 + 6, 0, 65);
									// The suffix icon is placed after the digits: 9 pixels for
									// each digit given by AppData.GetFig.
									apdat_.resCom_.seb[122].DrawFrame(g, innerX + 6 + 9 * main.AppData.GetFig(maxSize) - 6, innerY + 58 - 12 + 6, apdat_.resCom_.img, 0, - 1);
								}
							}
							else if (type_ == TYPE_BUILD_GROUP_LIST)
							{
								// The group list takes counts only from the first map's
								// modelTable_ and shows price times count as the total value
								// alongside the count.
								int count = apdat_.scene_.maps_.FirstElement().modelTable_[chip.id_];
								int totalX = apdat_.DrawNumImage(g, 4, string.Empty, chip.GetPrice() * count, string.Empty, innerX + 105 + 5, innerY - 2, 0, 4);
								apdat_.resCom_.seb[191].DrawFrame(g, totalX - 22 - (Language.English() ? 7 : 0), innerY - 2 - 3, apdat_.resCom_.img, 0, - 1);
								apdat_.DrawNumImage(g, 4, ":" + count, innerX + 105 - 3 + 6, innerY + 58 - 3 + 6, 0, 68);
							}
						}
						if (idx == select_)
						{
							apdat_.resCom_.seb[0].Draw(g, cellX + 105, cellY + 29 + 6, apdat_.resCom_.img, - 1);
						}
					}
					// Each visible slot gets a scroll-list touch clipped to the list view,
					// including slots with no entry.
					AddScrollListTouch(g, innerX, innerY, 105, 66, y0, lviewH, idx);
				}
				g.PopClip();
				// Second tab pass, after the list clip is popped: the selected tab is redrawn
				// clipped to tabWidth + 3 across, so it merges with the list box. Tabs other than
				// the first start the clip one pixel lower to keep the border above them.
				for (int cat = categoryNames.Length - 1; cat >= 0; cat--)
				{
					int tabX = x0 - tabWidth;
					int tabY = y0 + tabHeight * cat - 5;
					int colorOut = Graphics.GetColorOfRGB(198, 242, 213);
					int[] tabRect = new int[]{tabX, tabY, tabWidth, tabHeight};
					if (cat == buildCategory_)
					{
						int clipX = tabX;
						int clipY = tabY;
						int clipW = tabWidth + 3;
						int clipH = tabHeight - 1;
						if (cat != 0)
						{
							clipY = clipY + 1;
							clipH = clipH - 1;
						}
						g.ClipRect(clipX, clipY, clipW, clipH, true);
						apdat_.DrawArcBox(g, tabX, tabY, tabWidth + 10, tabHeight, Graphics.GetColorOfRGB(58, 41, 25), Graphics.GetColorOfRGB(255, 255, 255), colorOut, colorOut);
						g.PopClip();
					}
					bool empty = false;
					// Empty categories get no touch and show seb[99] instead of a label, so they
					// cannot be selected.
					if (buildList_[cat].Length <= 0)
					{
						empty = true;
					}

					if (empty == false)
					{
						surface.GameView.AddTouch(g, 37, tabRect[0], tabRect[1], tabRect[2], tabRect[3], 0x050000 | cat, TouchOption.Create().Margin(0, 0, 0, 0));
						apdat_.resCom_.seb[130].DrawFrame(g, tabRect[0] + 4, tabRect[1] + 7, apdat_.resCom_.img, cat, - 1);
						int textColor = AppData.COLOR_BLACK;
						if (cat != buildCategory_)
						{
							textColor = AppData.COLOR_WHITE;
						}
						int textOffset = Language.English() ? 8 : 0;
						TextLayout.Draw(g, categoryNames[cat], tabRect[0] + 4 + 8 + textOffset, tabRect[1] + 3, tabRect[2] - 11 - textOffset, tabRect[3] - 6, textColor, 0, 34);
					}
					else
					{
						apdat_.resCom_.seb[99].DrawFrame(g, tabRect[0] + 17, tabRect[1] + 3, apdat_.resCom_.img, 0, - 1);
					}
					// In build mode a tab blinks the new marker if any chip in state 1 without
					// flag 2050 in its category is new_ or has a model count of zero.
					bool hasNew = false;
					if (type_ == TYPE_BUILD)
					{
						for (int m = 0; m < apdat_.chipModels_.Length; m++)
						{
							if (apdat_.chipModels_[m] == null)
							{
								continue ;
							}
							if (apdat_.chipModels_[m].state_ != 1)
							{
								continue ;
							}
							if (apdat_.chipModels_[m].Check(2050))
							{
								continue ;
							}
							for (int mapIdx = 0; mapIdx < apdat_.scene_.maps_.Size(); mapIdx++)
							{
								game.Map map = apdat_.scene_.maps_.ElementAt(mapIdx);
								if (apdat_.chipModels_[m].new_ || apdat_.scene_.GetModelCount2(apdat_.chipModels_[m].id_) == 0)
								{
									if (apdat_.chipModels_[m].category_ == categoryIds[cat])
									{
										hasNew = true;
										break;
									}
								}
							}
							if (hasNew == true)
							{
								break;
							}
						}
					}
					
					if (hasNew)
					{
						int blinkFrame = 0;
						if (loopCounter_ % 20 / 10 == 0)
						{
							blinkFrame = 1;
						}
						apdat_.resCom_.seb[45].DrawFrame(g, tabRect[0] + 1, tabRect[1] + 1, apdat_.resCom_.img, blinkFrame, - 1);
					}
					// Each tab shows how many entries its category holds.
					apdat_.DrawNumImage(g, 8, string.Empty, buildList_[cat].Length, string.Empty, tabRect[0] + tabWidth, tabRect[1] + 1, 0, 4);
				}
				// The build-mode draw button appears only once save bit 4096 is set (the same bit
				// that enables shop button 3); the cost and its icon bob one pixel every ten
				// ticks.
				if (type_ == TYPE_BUILD && BitUtil.Check(apdat_.save_.ints[6], 4096))
				{
					int pickX = x0 - tabWidth;
					int pickY = VIEW_H - 52 - 1;
					apdat_.resInterface_.seb[81].DrawFrame(g, pickX, pickY, apdat_.resInterface_.img, 0, - 1);
					data.FukubikiData gatya = data.FukubikiData.GetMapChipGatya();
					// 必要経費
					int costColor = 4;
					int costX = apdat_.DrawNumImage(g, costColor, string.Empty, gatya.cost_, string.Empty, pickX + 22, pickY - 5 + loopCounter_ / 10 % 2, 0, 1);
					// costType_ 0 shows the seb[197] icon next to the cost, and any other value
					// shows seb[93].
					if (gatya.costType_ == 0)
					{
						apdat_.resCom_.seb[197].DrawFrame(g, costX - 17, pickY - 5 - 2 + loopCounter_ / 10 % 2, apdat_.resCom_.img, 0, - 1);
					}
					else
					{
						apdat_.resCom_.seb[93].DrawFrame(g, costX - 17, pickY - 5 - 2 + loopCounter_ / 10 % 2, apdat_.resCom_.img, 0, - 1);
					}
					surface.GameView.AddTouch(g, 35, pickX, pickY, 54, 52, 0x203E8, TouchOption.Create().Margin(0, 0, 0, 0));
				}
			}
			else
			{
				// Types not handled above are drawn by _draw2 with the same Graphics; the early
				// returns at the top have already been applied.
				_draw2(g);
			}
		}
	}
}
