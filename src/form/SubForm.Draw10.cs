/*
 * Draws one frame of the sub-form for the screen type held in type_. Each branch covers one
 * screen: the online ranking, the suit list and suit detail, item use, the two time capsule views,
 * friend bonus, stage pause, debug time advance, terms of use, achievements and achievement
 * reward. Any other type goes on to _draw11. Each branch reads state prepared elsewhere in the
 * form (ary1_, ary2_, list1_, value1_, page_, step_, equip_, item_, human_) and the frame counters
 * frame_, frame2_, frame3_ and loopCounter_. Besides drawing, it registers touch areas with
 * GameView.AddTouch, and the input side uses their ids and values. Several branches also play
 * sound effects on the first frame of an animation step.
 */
using java.util;
using main;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Uses a chain of else-if on type_, so exactly one screen is drawn per call. Clips, fonts
		/// and the (0,128,127) or (1,alpha,255-alpha) render modes set inside a branch are undone
		/// within that branch, so nothing leaks into the next frame.
		/// </summary>
		private void _draw10(kairo.unity.ui.Graphics g)
		{
			// Computed for every type but only the TYPE_TIME_CAPSUL2 branch reads it. It is false
			// when there is no save loaded, which keeps ints[10] from being read on a null save.
			bool dimScreen = apdat_.save_ != null && apdat_.save_.ints[10] != 0;
			if (type_ == TYPE_NET_RANKING)
			{
				g.SetColor(AppData.COLOR_BLACK);
				g.FillRect(0f, 0f, VIEW_W, VIEW_H);
				// value1_ and value2_ carry the stage index and difficulty into this screen.
				// difficulty indexes TEXT_NANIDO here and picks the high score further down.
				int stageIndex = value1_;
				int difficulty = value2_;
				data.StageData stageData = apdat_.stageData_[stageIndex];
				data.StageGroupData stageGroupData = apdat_.stageGroupData_[stageData.group_];
				stageGroupData.GetStageDataList().IndexOf(stageData);
				int eventId = eventIds_[0];
				// The event background is drawn in render mode (0,128,127) and the mode goes back
				// to (0,255,0) straight after, so only that background is affected.
				g.SetRenderMode(0, 128, 127);
				resEvents_[eventId].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H, resEvents_[eventId].img, 0, -1);
				g.SetRenderMode(0, 255, 0);
				string title = string.Empty;
				// Stages with a nonzero type_ are titled by their group name. Other stages use a
				// "group-stage" pair. For example, group id_ 2 and stage id_ 7 give "3-3": 2+1,
				// then 7%5+1. Tab characters separate the values that fill <0>, <1> and <2>.
				title = ((stageData.type_ != 0) ? kairo.unity.util.StringUtil.Replace(LT("Netランキング <0> <1>"), stageGroupData.name_ + "\t" + data.StageShopData.TEXT_NANIDO[difficulty]) : kairo.unity.util.StringUtil.Replace(LT("Netランキング <0>-<1> <2>"), stageGroupData.id_ + 1 + "\t" + (stageData.id_ % 5 + 1) + "\t" + data.StageShopData.TEXT_NANIDO[difficulty]));
				// The returned rectangle (x, y, w, h) anchors the list. Each entry starts 3 px
				// below titleRect[1]+titleRect[3].
				int[] titleRect = DrawFullTitleShort(g, title, 100);
				if (ary1_ != null && ary1_.Size() > 0)
				{
					// Entries are drawn from last to first, so each earlier row is painted over
					// the one after it where their frames overlap.
					for (int i = ary1_.Size() - 1; i >= 0; i--)
					{
						system.friend.ui.Friend friend = (system.friend.ui.Friend)ary1_.ElementAt(i);
						game.Human human = friend.GetHuman();
						// Entries zigzag between two columns 134 px apart and step down 19 px per
						// entry. For i=3 the entry sits at VIEW_W/2-147+134 and 57 px below the
						// first row.
						int x = VIEW_W / 2 - 147;
						int y = titleRect[1] + titleRect[3] + 3;
						x += i % 2 * 134;
						y += i * 19;
						apdat_.resInterface_.seb[110].DrawFrame(g, x, y, apdat_.resInterface_.img, 0, -1);
						string rankText = kairo.unity.util.StringUtil.Replace(LT("<si=10><co=92,241,130><0>位</co> <1></si>"), friend.ranking_ + "\t" + friend.name_.Get());
						// In English the rank line is rebuilt from a template without the colour
						// tag, so the rank number is not coloured.
						if (kairo.unity.util.Language.English())
						{
							rankText = kairo.unity.util.StringUtil.Replace(LT("<si=10><0>位 <1></si>"), friend.ranking_ + "\t" + friend.name_.Get());
						}
						kairo.unity.ui.TextLayout.Draw(g, rankText, x + 17, y + 4, 180f, 10f, kairo.unity.ui.Graphics.GetColorOfRGB(182, 233, 209), 0, 1);
						if (human.equip_[0] != null)
						{
							data.EquipData equipData = human.equip_[0].equipData_;
							// The clip ends at the bottom of this row (y+17), so the equipped body
							// cannot draw below its own row. PopClip must pair with this ClipRect.
							g.ClipRect(0f, 0f, VIEW_W, y + 17, true);
							// The body is shifted by the equip's eye offsets so the eye point
							// lands near x+122, y+12, whatever the body sprite.
							equipData.DrawBattleBody(g, x + 110 + 12 - equipData.GetBattleBodyEyeX(), y + 12 + equipData.GetBattleBodyEyeY(), 22, 0);
							g.PopClip();
						}
						human.DrawHumanBustUp(g, x + 110, y + 17, 2);
						apdat_.DrawNumImage(g, 53, string.Empty, friend.score_, string.Empty, x + 129, y + 19, 0, 4);
					}
					// The arrows are placed 50 px inside each side of the WND_W-wide window, which
					// is centred in the view.
					int leftArrowX = (VIEW_W - WND_W) / 2 + 50;
					int rightArrowX = (VIEW_W - WND_W) / 2 + WND_W - 50;
					// The left arrow appears only after the first page. The right arrow appears
					// only when this page holds at least 8 entries. loopCounter_%20/5 runs 0..3,
					// so each arrow drifts up to 3 px outward in a 20-frame cycle.
					if (page_ != 0)
					{
						surface.GameView.AddTouch(g, 34, leftArrowX - loopCounter_ % 20 / 5, VIEW_H / 2, apdat_.resInterface_.seb[7], 0, 16, kairo.unity.surface.TouchOption.Create(2).Margin(20, 20, 20, 20));
					}
					if (ary1_.Size() >= 8)
					{
						surface.GameView.AddTouch(g, 34, rightArrowX + loopCounter_ % 20 / 5, VIEW_H / 2, apdat_.resInterface_.seb[7], 1, 18, kairo.unity.surface.TouchOption.Create(2).Margin(20, 20, 20, 20));
					}
				}
				else
				{
					// Shown only when ary1_ is null or empty. The 208x50 caption is centred in the
					// view.
					string message = LT("ランキング登録がありません。");
					int[] captionRect = apdat_.FillCaption2(g, (VIEW_W - 208) / 2, (VIEW_H - 50) / 2, 208f, 50f, kairo.unity.ui.Graphics.GetColorOfRGB(228, 241, 255), kairo.unity.ui.Graphics.GetColorOfRGB(123, 162, 255));
					kairo.unity.ui.TextLayout.Draw(g, message, captionRect[0], captionRect[1], captionRect[2], captionRect[3], kairo.unity.ui.Graphics.GetColorOfRGB(54, 55, 55), 4, 34);
					apdat_.resCom_.seb[41].DrawFrame(g, captionRect[0] + captionRect[2] - 10, captionRect[1] + captionRect[3] - 3, apdat_.resCom_.img, 0, -1);
				}
				apdat_.DrawFukidashiBottom(g, string.Empty, (VIEW_W - 292) / 2, VIEW_H - 26, 292, kairo.unity.ui.Graphics.GetColorOfRGB(16, 95, 255));
				g.SetColor(AppData.COLOR_BLACK);
				g.DrawString(LT("あなたのスコア"), VIEW_W / 2 - 30, VIEW_H - 26 + 5, 4);
				// Difficulty 1 and 2 switch to the hard and very hard scores. Any other value,
				// including 0, keeps highScore_.
				long highScore = stageData.highScore_;
				if (difficulty == 1)
				{
					highScore = stageData.highScoreHard_;
				}
				if (difficulty == 2)
				{
					highScore = stageData.highScoreVeryHard_;
				}
				apdat_.DrawNumImage(g, 16, string.Empty, highScore, string.Empty, VIEW_W / 2, VIEW_H - 26 + 3, 0, 1);
				// Frames 41 and 42 of resCom_ sit 132 px either side of centre, just below the
				// bottom balloon.
				apdat_.resCom_.seb[41].DrawFrame(g, VIEW_W / 2 - 132, VIEW_H + 3, apdat_.resCom_.img, 0, -1);
				apdat_.resCom_.seb[42].DrawFrame(g, VIEW_W / 2 + 132, VIEW_H + 3, apdat_.resCom_.img, 0, -1);
			}
			else if (type_ == TYPE_HENSHIN_LIST)
			{
				int eventId = eventIds_[0];
				resEvents_[eventId].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H, resEvents_[eventId].img, 0, -1);
				int[] titleRect = DrawFullTitle(g, LT("変身スーツ図鑑"), 100);
				// The list is centred horizontally from numMaxViewW_ columns of
				// SOUBI_LIST3_STEP_X. The tabs split that same width evenly by the number of
				// TYPE_NAME entries and sit tabH (26) px above the list.
				int listTop = SOUBI_LIST3_TOP;
				int listLeft = (VIEW_W - SOUBI_LIST3_STEP_X * numMaxViewW_) / 2;
				int viewRows = numMaxViewH_;
				// lineSpace is the gap between cells. It is passed to ScrollList along with the
				// cell height.
				int lineSpace = SOUBI_LIST3_STEP_Y - SOUBI_LIST3_H;
				int tabW = SOUBI_LIST3_STEP_X * numMaxViewW_ / data.EquipData.TYPE_NAME.Length;
				int tabH = 26;
				int tabStep = tabW;
				int tabTop = listTop - tabH;
				string[] tabNames = new string[3]
				{
					LT("ヒーロー"),
					LT("モンスター"),
					LT("巨大ロボ")
				};
				// First tab pass, drawn before the list. Tabs that are not selected drop 4 px and
				// are drawn in the (0,128,127) mode. Their boxes are 10 px taller than tabH so the
				// bottoms run under the list. The selected tab is redrawn on top after the list.
				for (int tab = tabNames.Length - 1; tab >= 0; tab--)
				{
					int tabX = listLeft + tabW * tab;
					int tabY = tabTop;
					if (tab != page_)
					{
						tabY += 4;
					}
					int color_MM = kairo.unity.ui.Graphics.GetColorOfRGB(127, 161, 255);
					int boxW = tabW;
					int boxH = tabH + 10;
					if (tab != page_)
					{
						g.SetRenderMode(0, 128, 127);
					}
					int[] tabRect = apdat_.DrawArcBox(g, tabX, tabY, boxW, boxH, kairo.unity.ui.Graphics.GetColorOfRGB(0, 0, 0), kairo.unity.ui.Graphics.GetColorOfRGB(255, 255, 255), color_MM, color_MM);
					if (tab != page_)
					{
						g.SetRenderMode(0, 255, 0);
					}
				}
				// ScrollList runs before the scroll values are read. listViewH_, GetLinesNum,
				// touchScroll_ and scrollValue_ are used after this call and are taken to reflect
				// it.
				ScrollList(SOUBI_LIST3_H, lineSpace, false, false);
				int scrollBar_y_ = 0;
				int listH = listViewH_;
				int linesNum_ = GetLinesNum();
				// Content height is the rows times the step, minus one trailing gap. For example,
				// 5 rows with step 60 and cell 56 give 5*60-4 = 296.
				int contentH = linesNum_ * SOUBI_LIST3_STEP_Y - (SOUBI_LIST3_STEP_Y - SOUBI_LIST3_H);
				apdat_.DrawVerticalScroll00(g, listLeft + SOUBI_LIST3_STEP_X * SOUBI_LIST3_NUM_X - (SOUBI_LIST3_STEP_X - SOUBI_LIST3_W) + 1, listTop, 8, listH + scrollBar_y_, -touchScroll_, contentH, listH);
				g.ClipRect(0f, listTop, VIEW_W, VIEW_H - listTop, true);
				// While view_ reports a first touch on id 17, the drag area is registered as a
				// 2000x2000 square from (-1000,-1000). This covers the whole view, so a drag goes
				// on being tracked outside the list. Otherwise only the list area accepts the
				// drag.
				if (view_.CheckFirstTouch(17))
				{
					surface.GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0, kairo.unity.surface.TouchOption.Drag(1, 1).Flag(32));
				}
				else
				{
					surface.GameView.AddTouch(g, 17, listLeft, listTop, SOUBI_LIST3_STEP_X * SOUBI_LIST3_NUM_X, listH, 0, kairo.unity.surface.TouchOption.Drag(1, 1).Flag(1));
				}
				// Each cell is a square equip panel SOUBI_LIST3_H wide on the left. The rest of
				// SOUBI_LIST3_W holds the card.
				int panelW = SOUBI_LIST3_H;
				int panelH = SOUBI_LIST3_H;
				int cardW = SOUBI_LIST3_W - panelW;
				int cardH = panelH;
				// The loop runs over every element and over at least one full screen of cells.
				// Cells past numElements_ but inside the visible grid get an empty card and an
				// empty panel. For example, with a 2x3 grid and 4 elements, cells 4 and 5 are
				// placeholders.
				for (int i = 0; i < numElements_ || i < numMaxViewW_ * numMaxViewH_; i++)
				{
					int cellX = listLeft + i % numMaxViewW_ * SOUBI_LIST3_STEP_X;
					int cellY = listTop + i / numMaxViewW_ * SOUBI_LIST3_STEP_Y + touchScroll_;
					if (i >= numElements_ && i < numMaxViewW_ * numMaxViewH_)
					{
						// Placeholders are dimmed only when the whole list is empty.
						if (ary1_.Size() == 0)
						{
							g.SetRenderMode(0, 128, 127);
						}
						int[] emptyRect = apdat_.DrawGradationBox(g, cellX + panelW, cellY, cardW, cardH, kairo.unity.ui.Graphics.GetColorOfRGB(255, 255, 255), kairo.unity.ui.Graphics.GetColorOfRGB(91, 226, 255));
						emptyRect = DrawEquipPanel(g, null, cellX, cellY, panelW, panelH, false, false);
						if (ary1_.Size() == 0)
						{
							g.SetRenderMode(0, 255, 0);
						}
						continue;
					}
					// Rows more than one row above scrollValue_, or more than one row below the
					// visible range, are skipped. This keeps the per-frame work near the visible
					// rows.
					if (i / numMaxViewW_ < scrollValue_ - 1 || i / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1)
					{
						continue;
					}
					data.EquipData equipData = (data.EquipData)ary1_.ElementAt(i);
					int[] cardRect = apdat_.DrawGradationBox(g, cellX + panelW, cellY, cardW, cardH, kairo.unity.ui.Graphics.GetColorOfRGB(255, 255, 255), kairo.unity.ui.Graphics.GetColorOfRGB(91, 226, 255));
					g.SetColor(83, 201, 232);
					g.FillRect(cardRect[0] + 2, cardRect[1] + 13, cardRect[2] - 4, 23f);
					// On a weak draw device the first tab shifts the name 22 px right to leave
					// room for the star icon. That icon is then drawn at the card's left instead
					// of beside the right-aligned star count.
					if (!AppData.IsWeakDrawDevice() || page_ != 0)
					{
						AppData.DrawString(g, equipData.name_, cardRect[0] + 4, cardRect[1] + 3, AppData.COLOR_BLACK, 1, 10);
					}
					else
					{
						AppData.DrawString(g, equipData.name_, cardRect[0] + 26, cardRect[1] + 3, AppData.COLOR_BLACK, 1, 10);
					}
					if (equipData.Check(2))
					{
						if (!AppData.IsWeakDrawDevice())
						{
							// DrawNumImage returns an x coordinate, used here to place the star
							// icon 10 px before the number.
							int starX = apdat_.DrawNumImage(g, 51, string.Empty, equipData.star_, string.Empty, cardRect[0] + cardRect[2] - 3, cardRect[1] + 3, 0, 4);
							apdat_.resCom_.seb[69].DrawFrame(g, starX - 10, cardRect[1] + 2, apdat_.resCom_.img, 0, -1);
						}
						else
						{
							apdat_.resCom_.seb[69].DrawFrame(g, cardRect[0] + 4, cardRect[1] + 2, apdat_.resCom_.img, 0, -1);
							apdat_.DrawNumImage(g, 51, string.Empty, equipData.star_, string.Empty, cardRect[0] + 4 + 10, cardRect[1] + 3, 0, 1);
						}
					}
					// equip_ is a single reused Equip. It is created once and then given each
					// card's data and levelHigh_, so GetParam and DrawEquipPanel show that suit at
					// its highest level. After the loop it still holds the last card drawn.
					if (equip_ == null)
					{
						equip_ = new game.Equip(equipData);
					}
					equip_.equipData_ = equipData;
					equip_.level_ = equipData.levelHigh_;
					if (!AppData.IsWeakDrawDevice())
					{
						// Normal devices lay the four stats out as a 2x2 grid, 52 px apart and 11
						// px per row. paramIndex = j*2+k, so j=1 and k=0 is stat 2. Weak devices
						// put all four in one row, 60 px apart.
						int paramStepX = 52;
						for (int j = 0; j < 2; j++)
						{
							for (int k = 0; k < 2; k++)
							{
								int paramX = cardRect[0] + 4 + paramStepX * k;
								int paramY = cardRect[1] + 3 + 11 * (j + 1);
								int paramIndex = j * 2 + k;
								apdat_.resCom_.seb[164].DrawFrame(g, paramX, paramY, apdat_.resCom_.img, paramIndex, -1);
								apdat_.DrawNumImage(g, 52, string.Empty, equip_.GetParam(paramIndex), string.Empty, paramX + 12 + 16, paramY + 1, 0, 2);
							}
						}
					}
					else
					{
						int paramStepX = 60;
						for (int l = 0; l < 4; l++)
						{
							int paramX = cardRect[0] + 4 + paramStepX * l;
							int paramY = cardRect[1] + 14 + 6;
							int paramIndex = l;
							apdat_.resCom_.seb[164].DrawFrame(g, paramX, paramY, apdat_.resCom_.img, paramIndex, -1);
							apdat_.DrawNumImage(g, 52, string.Empty, equip_.GetParam(paramIndex), string.Empty, paramX + 12 + 16, paramY + 1, 0, 2);
						}
					}
					// Frame 163 labels the skill line. The name comes from skillData_, indexed by
					// the suit's battleSkill_.
					apdat_.resCom_.seb[163].DrawFrame(g, cardRect[0] + 4, cardRect[1] + 36, apdat_.resCom_.img, 0, -1);
					AppData.DrawString(g, apdat_.skillData_[equip_.equipData_.battleSkill_].name_, cardRect[0] + 62, cardRect[1] + 37, AppData.COLOR_BLACK, 2, 10);
					int[] panelRect = DrawEquipPanel(g, equip_, cellX, cellY, panelW, panelH, false, true);
					// Each real cell gets a touch area of the full cell size, limited to the list
					// band (listTop, listH).
					AddScrollListTouch(g, cellX, cellY, SOUBI_LIST3_W, SOUBI_LIST3_H, listTop, listH, i, 5);
				}
				// Closes the list clip. The empty message and the second tab pass below must not
				// be clipped to the list band.
				g.PopClip();
				if (ary1_.Size() <= 0)
				{
					string message = kairo.unity.util.StringUtil.Replace(LT("バトルをこなしたり\n福引で見つかるかも"), data.EquipData.TYPE_NAME[page_]);
					int[] captionRect = apdat_.FillCaption2(g, (VIEW_W - 208) / 2, (VIEW_H - 50) / 2, 208f, 50f, kairo.unity.ui.Graphics.GetColorOfRGB(228, 241, 255), kairo.unity.ui.Graphics.GetColorOfRGB(123, 162, 255));
					kairo.unity.ui.TextLayout.Draw(g, message, captionRect[0], captionRect[1], captionRect[2], captionRect[3], kairo.unity.ui.Graphics.GetColorOfRGB(54, 55, 55), 4, 34);
					apdat_.resCom_.seb[41].DrawFrame(g, captionRect[0] + captionRect[2] - 10, captionRect[1] + captionRect[3] - 3, apdat_.resCom_.img, 0, -1);
				}
				// Second tab pass, over the list. Only the selected tab's box is redrawn. It is
				// clipped to tabH-1 px so its extended bottom is cut off and the tab looks joined
				// to the list. Tabs other than the first lose 1 px on the left as well. For
				// example, tab 1 with tabW 100 is clipped to x+1 and width 98.
				for (int tab = tabNames.Length - 1; tab >= 0; tab--)
				{
					int tabX = listLeft + tabW * tab;
					int tabY = tabTop;
					if (tab != page_)
					{
						tabY += 4;
					}
					int color_MM = kairo.unity.ui.Graphics.GetColorOfRGB(127, 161, 255);
					int[] tabRect = new int[4]
					{
						tabX,
						tabY,
						tabW,
						tabH
					};
					if (tab == page_)
					{
						int clipX = tabX;
						int clipY = tabY;
						int clipW = tabW - 1;
						int clipH = tabH - 1;
						if (tab != 0)
						{
							clipX++;
							clipW--;
						}
						g.ClipRect(clipX, clipY, clipW, clipH, true);
						apdat_.DrawArcBox(g, tabX, tabY, tabW, tabH + 10, kairo.unity.ui.Graphics.GetColorOfRGB(58, 41, 25), kairo.unity.ui.Graphics.GetColorOfRGB(255, 255, 255), color_MM, color_MM);
						g.PopClip();
					}
					// Tab touches are left out while a list drag is under way. The touch value
					// carries the tab index in the low bits, OR'd into 917504.
					if (!view_.CheckFirstTouch(17))
					{
						surface.GameView.AddTouch(g, 40, tabRect[0], tabRect[1], tabRect[2], tabRect[3], 917504 | tab, kairo.unity.surface.TouchOption.Create().Margin(0, 0, 0, 0));
					}
					g.SetColor(AppData.COLOR_BLACK);
					g.DrawString(tabNames[tab], tabRect[0] + tabRect[2] / 2, tabRect[1] + tabRect[3] / 2, 34);
					// ary2_ holds one Vector per tab. Its size is shown as the count at the tab's
					// top-right corner.
					Vector equips = (Vector)ary2_.ElementAt(tab);
					apdat_.DrawNumImage(g, 8, string.Empty, ((Vector<object>)equips).Size(), string.Empty, tabRect[0] + tabW - 3, tabRect[1] + 3, 0, 4);
				}
			}
			else if (type_ == TYPE_HENSHIN_DETAIL)
			{
				int eventId = eventIds_[0];
				resEvents_[eventId].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H, resEvents_[eventId].img, 0, -1);
				// English widens the box by 54 px. The panel moves right by half of that, 27 px,
				// to stay in line with the wider box.
				int boxW = DLGID_TICKET;
				int boxH = 183;
				int extraW = 0;
				if (kairo.unity.util.Language.English())
				{
					extraW = 54;
					boxW += extraW;
				}
				int boxX = (WND_W - boxW) / 2;
				int boxY = (VIEW_H - boxH) / 2 + 8;
				int[] boxRect = apdat_.FillCaption3(g, boxX, boxY, boxW, boxH, AppData.COLOR_BLUE, AppData.COLOR_WHITE, kairo.unity.ui.Graphics.GetColorOfRGB(199, 221, 238));
				apdat_.DrawTitleBar01(g, boxRect[0] + boxRect[2] / 2, boxRect[1] - 16, LT("変身スーツ図鑑"));
				g.SetColor(92, 157, 197);
				g.FillRect(boxRect[0] + 2, boxRect[1] + 14, boxRect[2] - 4, 15f);
				g.SetColor(172, 204, 206);
				g.FillRect(boxRect[0] + 2, boxRect[1] + boxRect[3] - 61, boxRect[2] - 4, 59f);
				int panelW = 64;
				int panelH = 64;
				// The returned panel rectangle anchors the stats column at panel right +10, and
				// the star and type icons.
				int[] panelRect = DrawEquipPanel(g, equip_, boxRect[0] + 16 + extraW / 2, boxRect[1] + 30, panelW, panelH, false, false, true, true, true, false, true);
				g.SetColor(AppData.COLOR_BLACK);
				g.DrawString(equip_.equipData_.name_, boxRect[0] + boxRect[2] / 2, boxRect[1] + 15, 2);
				// The level number is right-aligned. The returned x places frame 131 of resCom_ 17
				// px before it.
				int levelX = apdat_.DrawNumImage(g, 21, string.Empty, equip_.level_, string.Empty, boxRect[0] + boxRect[2] - 16, boxRect[1] + 16, 0, 4);
				apdat_.resCom_.seb[131].DrawFrame(g, levelX - 16 - 1, boxRect[1] + 16, apdat_.resCom_.img, 0, -1);
				// Once level_ reaches levelLimit_, frame 121 blinks: loopCounter_/10%2 shows it
				// for 10 frames, then hides it for 10.
				if (equip_.level_ >= equip_.equipData_.levelLimit_ && loopCounter_ / 10 % 2 == 0)
				{
					apdat_.resCom_.seb[121].DrawFrame(g, boxRect[0] + boxRect[2] - 13 - 20 - 2, boxRect[1] + 16 + 3, apdat_.resCom_.img, 0, -1);
				}
				if (equip_.equipData_.Check(2))
				{
					apdat_.resCom_.seb[199].DrawFrame(g, panelRect[0] + panelRect[2] + 10, panelRect[1], apdat_.resCom_.img, 4, -1);
					int starX = apdat_.DrawNumImage(g, 20, string.Empty, equip_.equipData_.star_, string.Empty, boxRect[0] + boxRect[2] - 16, panelRect[1] + 1, 0, 4);
					apdat_.resCom_.seb[71].DrawFrame(g, starX - 12, panelRect[1], apdat_.resCom_.img, 1, -1);
				}
				// The four stats stack 13 px apart below the panel top. Each has an icon frame m,
				// a label frame m from frame 132, and the value right-aligned at the box's right
				// edge minus 16.
				for (int m = 0; m < 4; m++)
				{
					int paramX = panelRect[0] + panelRect[2] + 10;
					int paramY = panelRect[1] + (m + 1) * 13;
					apdat_.resCom_.seb[164].DrawFrame(g, paramX, paramY + 1, apdat_.resCom_.img, m, -1);
					g.SetColor(AppData.COLOR_BLACK);
					apdat_.resCom_.seb[132].DrawFrame(g, paramX + 12, paramY, apdat_.resCom_.img, m, -1);
					int param = equip_.GetParam(m);
					apdat_.DrawNumImage(g, 20, string.Empty, param, string.Empty, boxRect[0] + boxRect[2] - 16, paramY + 1, 0, 4);
				}
				apdat_.resCom_.seb[163].DrawFrame(g, panelRect[0] + panelRect[2] + 10, boxRect[1] + 100, apdat_.resCom_.img, 0, -1);
				data.SkillData skill = equip_.GetSkill();
				AppData.DrawString(g, skill.name_, boxRect[0] + boxRect[2] - 16, boxRect[1] + 102, AppData.COLOR_BLACK, 4, 10);
				// Check(16) wins over Check(8). Flag 16 gives frame 11, flag 8 alone gives 10, and
				// neither gives 9.
				int typeFrame = 9;
				if (equip_.equipData_.Check(16))
				{
					typeFrame = 11;
				}
				else if (equip_.equipData_.Check(8))
				{
					typeFrame = 10;
				}
				apdat_.resCom_.seb[199].DrawFrame(g, panelRect[0] + panelRect[2] / 2, boxRect[1] + 100, apdat_.resCom_.img, typeFrame, -1);
				int panelPosX_ = boxRect[0] + 17;
				int panelPosY = boxRect[1] + 116;
				DrawSpeedPanel(g, equip_, panelPosX_, panelPosY, null);
				// Purchase is blocked only for suits whose rare_ is nonzero when the player's
				// equips_ already holds one with the same EquipData. The loop scans the whole list
				// even after a match, and the result does not change.
				bool canPurchase = true;
				if (equip_.equipData_.rare_ != 0)
				{
					for (int n = 0; n < apdat_.equips_.Size(); n++)
					{
						game.Equip equip = apdat_.equips_.ElementAt(n);
						if (equip.equipData_ == equip_.equipData_)
						{
							canPurchase = false;
						}
					}
				}
				if (canPurchase)
				{
					// The buy button is centred at the box bottom. It shows the ticket price with
					// frame 93 of resCom_ 17 px before the number. Touch 35 carries value 131272.
					int[] buttonRect = apdat_.DrawCommandButton01(g, null, boxRect[0] + (boxRect[2] - 136) / 2, boxRect[1] + boxRect[3] - 36, 136f, 32f, kairo.unity.ui.Graphics.GetColorOfRGB(0, 97, 0), kairo.unity.ui.Graphics.GetColorOfRGB(0, 142, 0), kairo.unity.ui.Graphics.GetColorOfRGB(231, 223, 231), kairo.unity.ui.Graphics.GetColorOfRGB(222, 247, 222), kairo.unity.ui.Graphics.GetColorOfRGB(222, 247, 222));
					g.SetColor(AppData.COLOR_BLACK);
					g.DrawString(LT("購入する"), buttonRect[0] + 16, buttonRect[1] + buttonRect[3] / 2, 33);
					int ticketX = apdat_.DrawNumImage(g, 15, string.Empty, equip_.equipData_.GetPurchaseTicket(), string.Empty, buttonRect[0] + buttonRect[2] - 18, buttonRect[1] + 11, 0, 4);
					apdat_.resCom_.seb[93].DrawFrame(g, ticketX - 17, buttonRect[1] + 11 - 3, apdat_.resCom_.img, 0, -1);
					surface.GameView.AddTouch(g, 35, buttonRect[0], buttonRect[1], buttonRect[2], buttonRect[3], 131272);
				}
				else
				{
					// When purchase is blocked, the same button is drawn in the (0,128,127) mode
					// with no touch area. Its text becomes a note that only one can be owned, with
					// the giant robot wording when flag 4 is set.
					g.SetRenderMode(0, 128, 127);
					int[] buttonRect = apdat_.DrawCommandButton01(g, null, boxRect[0] + (boxRect[2] - 136) / 2, boxRect[1] + boxRect[3] - 36, 136f, 32f, kairo.unity.ui.Graphics.GetColorOfRGB(0, 97, 0), kairo.unity.ui.Graphics.GetColorOfRGB(0, 142, 0), kairo.unity.ui.Graphics.GetColorOfRGB(231, 223, 231), kairo.unity.ui.Graphics.GetColorOfRGB(222, 247, 222), kairo.unity.ui.Graphics.GetColorOfRGB(222, 247, 222));
					string message = LT("ヒーローのスーツは\n1つしか保有できません");
					if (equip_.equipData_.Check(4))
					{
						message = LT("巨大ロボは\n1つしか保有できません");
					}
					kairo.unity.ui.TextLayout.Draw(g, message, buttonRect[0] + 3, buttonRect[1] + 3, buttonRect[2] - 6, buttonRect[3] - 6, AppData.COLOR_BLACK, 1, 34);
					g.SetRenderMode(0, 255, 0);
				}
				int buttonY = VIEW_H - 36;
				// The modify button at the bottom-left is always touchable (id 35, value 131172)
				// and shows kaizouPoint_.
				int[] kaizouRect = apdat_.DrawCommandButton01a(g, null, 4f, buttonY, 67f, 32f, kairo.unity.ui.Graphics.GetColorOfRGB(0, 97, 0), kairo.unity.ui.Graphics.GetColorOfRGB(0, 141, 0), kairo.unity.ui.Graphics.GetColorOfRGB(227, 223, 227), kairo.unity.ui.Graphics.GetColorOfRGB(221, 244, 221), kairo.unity.ui.Graphics.GetColorOfRGB(221, 244, 221));
				g.SetColor(AppData.COLOR_BLACK);
				g.DrawString(LT("改造する"), kaizouRect[0] + kaizouRect[2] / 2, kaizouRect[1] + 3, 2);
				apdat_.resCom_.seb[106].DrawFrame(g, kaizouRect[0] + kaizouRect[2] / 2 - 16, kaizouRect[1] + 15, apdat_.resCom_.img, 0, -1);
				apdat_.DrawNumImage(g, 20, string.Empty, equip_.equipData_.kaizouPoint_, string.Empty, kaizouRect[0] + kaizouRect[2] / 2 + 1, kaizouRect[1] + 18, 0, 1);
				surface.GameView.AddTouch(g, 35, kaizouRect[0], kaizouRect[1], kaizouRect[2], kaizouRect[3], 131172);
				// Arrows to step between suits appear only when ary1_ holds more than one. They
				// drift with frame_ rather than loopCounter_.
				if (ary1_.Size() > 1)
				{
					int leftArrowX = (VIEW_W - WND_W) / 2 + 50;
					int rightArrowX = (VIEW_W - WND_W) / 2 + WND_W - 50;
					surface.GameView.AddTouch(g, 34, leftArrowX - frame_ % 20 / 5, 100, apdat_.resInterface_.seb[7], 0, 16, kairo.unity.surface.TouchOption.Create(4).Margin(20, 20, 20, 20));
					surface.GameView.AddTouch(g, 34, rightArrowX + frame_ % 20 / 5, 100, apdat_.resInterface_.seb[7], 1, 18, kairo.unity.surface.TouchOption.Create(4).Margin(20, 20, 20, 20));
				}
			}
			else if (type_ == TYPE_ITEM_USE)
			{
				// The GetAnimationFrame results split frame_ into staged counters with the same 10
				// and index 0, 1 and 3. cheerFrame switches the characters to the cheering body.
				int startFrame = GetAnimationFrame(frame_, 10, 0);
				int itemFrame = GetAnimationFrame(frame_, 10, 1);
				int cheerFrame = GetAnimationFrame(frame_, 10, 3);
				int windowFlag = MyFormBase.WNDFLAG_BOX;
				int[] wnd = DrawWindow(g, 224, 174, LT("アイテムを使う"), 7, 105, 6, windowFlag);
				g.SetColor(97, 116, 255);
				g.FillRect(wnd[MyFormBase.WNDRET_LEFT] + 7, wnd[MyFormBase.WNDRET_TOP] + 26, wnd[MyFormBase.WNDRET_WIDTH] - 14, 77f);
				// The clip is 1 px inside the 77 px band filled above, so the two background
				// tiles, 120 px apart, stay inside it.
				g.ClipRect(wnd[MyFormBase.WNDRET_LEFT] + 7 + 1, wnd[MyFormBase.WNDRET_TOP] + 26 + 1, wnd[MyFormBase.WNDRET_WIDTH] - 14 - 2, 75f, true);
				for (int i = 0; i < 2; i++)
				{
					apdat_.resStageBG_.seb[0].DrawFrame(g, wnd[MyFormBase.WNDRET_LEFT] + 7 + 1 + i * 120, wnd[MyFormBase.WNDRET_TOP] + 6 + 77 + 58 + 19, apdat_.resStageBG_.img, 0, -1);
				}
				g.PopClip();
				// The starting x depends on how many characters are in ary1_. They are then placed
				// 20 px apart.
				int humanX = wnd[MyFormBase.WNDRET_LEFT] + 7 + (wnd[MyFormBase.WNDRET_WIDTH] - 14 - ary1_.Size() / 2 + ((ary1_.Size() % 2 == 0) ? 10 : 0)) / 2;
				for (int i = 0; i < ary1_.Size(); i++)
				{
					game.Human human = (game.Human)ary1_.ElementAt(i);
					int bodyId = 22;
					int param1 = -1;
					int param2 = -1;
					int frame = 0;
					if (cheerFrame > 0)
					{
						bodyId = 170;
						// Body 170 frames repeat by taking cheerFrame modulo that body's frame
						// count.
						frame = cheerFrame % apdat_.resBody_.seb[bodyId].GetMaxFrame();
						param1 = 2;
					}
					human.Draw(g, humanX + i * 20, wnd[MyFormBase.WNDRET_TOP] + 86, bodyId, frame, param1, param2, null);
				}
				int itemX = wnd[MyFormBase.WNDRET_LEFT] + (wnd[MyFormBase.WNDRET_WIDTH] - 36) / 2;
				int itemY = wnd[MyFormBase.WNDRET_TOP] + 18;
				// The item drops in from 15 px above and fades in. The Easing calls run from -15
				// to 0 and from 0 to 255, with 20 as the span, driven by itemFrame.
				itemY += kairo.unity.graph.Graph.Easing(-15, 0, 20, itemFrame, 0);
				int alpha = kairo.unity.graph.Graph.Easing(0, 255, 20, itemFrame, 80);
				g.SetRenderMode(1, alpha, 255 - alpha);
				item_.Draw(g, itemX, itemY);
				g.SetRenderMode(0, 255, 0);
				int effectStart = 30;
				// The sparkle effect plays frames 0 to 11 while frame_ is from 30 up to 41.
				if (frame_ >= effectStart && frame_ < effectStart + 12)
				{
					int effectFrame = frame_ - effectStart;
					apdat_.resCom_.seb[60].DrawFrame(g, itemX + 18, itemY + 18, apdat_.resCom_.img, effectFrame, -1);
				}
				int noteY = wnd[MyFormBase.WNDRET_TOP] + 92;
				// Before frame 30, frame_-effectStart is negative. C# % keeps the sign of the left
				// side, so the result is negative and is clamped to 0.
				int noteFrame = (frame_ - effectStart) % apdat_.resCom_.seb[41].GetMaxFrame();
				if (noteFrame < 0)
				{
					noteFrame = 0;
				}
				apdat_.DrawSebScale2(g, wnd[MyFormBase.WNDRET_LEFT] + 36, noteY, apdat_.resCom_.seb[41], noteFrame, 100, null, null);
				apdat_.DrawSebScale2(g, wnd[MyFormBase.WNDRET_LEFT] + wnd[MyFormBase.WNDRET_WIDTH] - 36, noteY, apdat_.resCom_.seb[42], noteFrame, 100, null, null);
				int textFrame = frame_ - effectStart;
				if (textFrame < 0)
				{
					textFrame = 0;
				}
				// The text box is revealed top-down: the clip height eases from 0 to the full box
				// height, with span 40, from frame 30 on. ClearClip below drops this clip.
				int height = kairo.unity.graph.Graph.Easing(0, wnd[MyFormBase.WNDRET_BOX_HEIGHT], 40, textFrame, 0);
				g.SetClip(wnd[MyFormBase.WNDRET_BOX_LEFT], wnd[MyFormBase.WNDRET_BOX_TOP], wnd[MyFormBase.WNDRET_BOX_WIDTH], height);
				string explain = item_.explainUse_;
				// Without human_, explainUse_ is shown raw. Flag 128 inserts the character's kosei
				// name and 256 the syumi name. Flags 16384, 32768, 65536 and 131072 insert the
				// name and value1_, split by a tab. Any other flag inserts the name and the item's
				// own value_.
				if (human_ != null)
				{
					if (item_.Check(128))
					{
						explain = kairo.unity.util.StringUtil.Replace(item_.explainUse_, human_.GetKosei().name_);
					}
					else if (item_.Check(256))
					{
						explain = kairo.unity.util.StringUtil.Replace(item_.explainUse_, human_.GetSyumi().name_);
					}
					else if (item_.Check(16384))
					{
						explain = kairo.unity.util.StringUtil.Replace(item_.explainUse_, human_.GetName() + "\t" + value1_);
					}
					else if (item_.Check(32768))
					{
						explain = kairo.unity.util.StringUtil.Replace(item_.explainUse_, human_.GetName() + "\t" + value1_);
					}
					else if (item_.Check(65536))
					{
						explain = kairo.unity.util.StringUtil.Replace(item_.explainUse_, human_.GetName() + "\t" + value1_);
					}
					else if (item_.Check(131072))
					{
						explain = kairo.unity.util.StringUtil.Replace(item_.explainUse_, human_.GetName() + "\t" + value1_);
					}
					else
					{
						explain = kairo.unity.util.StringUtil.Replace(item_.explainUse_, human_.GetName() + "\t" + item_.value_);
					}
				}
				string text = kairo.unity.util.StringUtil.Replace(LT("<co=003CFF>『<0>』</co>\n"), item_.name_) + explain;
				kairo.unity.ui.TextLayout.Draw(g, text, wnd[MyFormBase.WNDRET_BOX_LEFT], wnd[MyFormBase.WNDRET_BOX_TOP], wnd[MyFormBase.WNDRET_BOX_WIDTH], wnd[MyFormBase.WNDRET_BOX_HEIGHT], AppData.COLOR_BLACK, 4, 34);
				g.ClearClip();
				// The seb[8] marker at the window's bottom-right appears from frame 80. Touch 2 is
				// registered on every frame.
				if (frame_ >= 80)
				{
					apdat_.resCom_.seb[8].Draw(g, wnd[MyFormBase.WNDRET_RIGHT] - 4, wnd[MyFormBase.WNDRET_BOTTOM] - 5, apdat_.resCom_.img, -1);
				}
				surface.GameView.AddTouch(2, kairo.unity.surface.TouchOption.Create(2));
			}
			else if (type_ == TYPE_TIME_CAPSUL)
			{
				int offsetY = 0;
				int color = kairo.unity.ui.Graphics.GetColorOfRGB(250, 245, 226);
				int color2 = kairo.unity.ui.Graphics.GetColorOfRGB(255, 249, 134);
				// check_xywh is the 256x176 window rectangle, centred, used as the base for the
				// layout below. offsetY is 0, so it has no effect as written.
				int[] check_xywh = new int[4]
				{
					(VIEW_W - 256) / 2,
					(VIEW_H - 176) / 2 + offsetY,
					256,
					176
				};
				apdat_.DrawWindow01(g, (VIEW_W - 256) / 2, (VIEW_H - 176) / 2 + offsetY, 256f, 26f, AppData.COLOR_BLACK, AppData.COLOR_WHITE, color, color2);
				apdat_.DrawWindow01(g, (VIEW_W - 256) / 2, (VIEW_H - 176) / 2 + 18 + offsetY, 256f, 158f, AppData.COLOR_BLACK, AppData.COLOR_WHITE, color, color2);
				kairo.unity.ui.TextLayout.Draw(g, LT("タイムカプセルを開ける"), check_xywh[0], check_xywh[1] + 4, check_xywh[2], 12f, AppData.COLOR_BLUE, 0, 2);
				int boxW = 90;
				int boxH = 90;
				int[] capsuleRect = apdat_.FillCaption3(g, check_xywh[0] + 15, check_xywh[1] + 25, boxW, boxH, kairo.unity.ui.Graphics.GetColorOfRGB(65, 64, 225), kairo.unity.ui.Graphics.GetColorOfRGB(57, 189, 247), kairo.unity.ui.Graphics.GetColorOfRGB(189, 247, 255));
				int[] buildingRect = apdat_.FillCaption3(g, check_xywh[0] + check_xywh[2] - boxW - 15, check_xywh[1] + 25, boxW, boxH, kairo.unity.ui.Graphics.GetColorOfRGB(65, 64, 225), kairo.unity.ui.Graphics.GetColorOfRGB(57, 189, 247), kairo.unity.ui.Graphics.GetColorOfRGB(189, 247, 255));
				// Frame 9 of resInterface_ shows only before the opening starts (frame3_ <= 0).
				// frame_/20%2 moves it 1 px every 20 frames.
				if (frame3_ <= 0)
				{
					apdat_.resInterface_.seb[9].DrawFrame(g, VIEW_W / 2 + frame_ / 20 % 2, capsuleRect[1] + capsuleRect[3] / 2, apdat_.resInterface_.img, 0, -1);
				}
				// Starts empty so that the stat loop below has no bonuses when no building step is
				// active.
				Vector<int[]> bonuses = new Vector<int[]>();
				// step_ indexes the building being shown in ary1_. -1 means none yet, and
				// out-of-range values skip the animation.
				if (step_ >= 0 && step_ < ary1_.Size())
				{
					int anim = frame2_;
					int halfW = 30;
					int rowH = 15;
					int x = buildingRect[0] + buildingRect[2] / 2 - halfW;
					int y = buildingRect[1] + buildingRect[3] - rowH - rowH / 2;
					game.Building building = (game.Building)ary1_.ElementAt(step_);
					data.ChipModel model = building.GetModel();
					if (model != null)
					{
						// The building slides in from 180 px right (boxW*2) over the first 10
						// frames of frame2_. It holds still until frame 50, then slides back out
						// right.
						if (anim < 10)
						{
							x += kairo.unity.graph.Graph.Easing(boxW * 2, 0, 10, anim, 80);
						}
						else if (anim >= 50)
						{
							x += kairo.unity.graph.Graph.Easing(0, boxW * 2, 10, anim - 50, 80);
						}
						// Models 3 or more chips wide are lowered one row, 15 px, inside the box.
						if (model.GetWidthNum() >= 3)
						{
							y += rowH;
						}
						int scale = 100;
						g.ClipRect(buildingRect[0] + 2, buildingRect[1] + 2, buildingRect[2] - 4, buildingRect[3] - 4, true);
						apdat_.DrawChipModel(g, model, x, y, building.GetFrame(), scale);
						g.PopClip();
						if (anim >= 10)
						{
							int t = anim - 10;
							int alpha = kairo.unity.graph.Graph.Easing(0, 255, 10, t, 80);
							if (anim >= 30)
							{
								alpha = kairo.unity.graph.Graph.Easing(255, 0, 20, t - 30, 80);
							}
							// Bonuses fade in 10 frames after the step starts, and the fade-out
							// branch takes over from frame2_ 30. numX moves from the building box
							// centre towards the capsule box centre.
							int numX = kairo.unity.graph.Graph.Easing(buildingRect[0] + buildingRect[2] / 2, capsuleRect[0] + capsuleRect[2] / 2, 10, t, 80);
							// ary2_ runs parallel to ary1_. Each entry is a Vector of int[] where
							// [0] is the stat index (the icon frame), [1] the old value and [2]
							// the new value.
							bonuses = (Vector<int[]>)ary2_.ElementAt(step_);
							g.SetRenderMode(1, alpha, 255 - alpha);
							for (int i = 0; i < bonuses.Size(); i++)
							{
								int[] bonus = bonuses.ElementAt(i);
								int numEnd = apdat_.DrawNumImage(g, 21, string.Empty, bonus[2], string.Empty, numX + 7, buildingRect[1] + 34 + 13 * i + 2, 0, 2);
								apdat_.resCom_.seb[165].DrawFrame(g, numEnd - 14, buildingRect[1] + 34 + 13 * i, apdat_.resCom_.img, bonus[0], -1);
							}
							g.SetRenderMode(0, 255, 0);
							// Sounds play only when t is 0, the first frame after the building
							// settles. Effect 47 with the seb[196] animation plays when the
							// building gives nothing, and effect 19 plays otherwise.
							if (bonuses.Size() <= 0)
							{
								if (t < apdat_.resCom_.seb[196].GetMaxFrame())
								{
									apdat_.resCom_.seb[196].DrawFrame(g, buildingRect[0] + buildingRect[2] / 2, buildingRect[1] + buildingRect[3] - 16, apdat_.resCom_.img, t, -1);
									if (t == 0)
									{
										apdat_.PlaySe(47);
									}
								}
							}
							else if (t == 0)
							{
								apdat_.PlaySe(19);
							}
						}
					}
				}
				// The name strip over the building box is drawn in mode (1,128,127) and restored
				// afterwards. step_ -1 shows a placeholder label.
				g.SetRenderMode(1, 128, 127);
				int[] nameRect = apdat_.FillCaption(g, buildingRect[0] + 2, buildingRect[1] + 2, buildingRect[2] - 4, 16, AppData.COLOR_WHITE);
				string buildingName = string.Empty;
				if (step_ == -1)
				{
					buildingName = LT("周囲の施設");
				}
				if (step_ >= 0 && step_ < ary1_.Size())
				{
					game.Building building2 = (game.Building)ary1_.ElementAt(step_);
					// GetModel() is read without the null check used above, so this line relies on
					// a building at step_ having a model.
					buildingName = building2.GetModel().name_;
				}
				kairo.unity.ui.TextLayout.Draw(g, buildingName, nameRect[0], nameRect[1], nameRect[2], nameRect[3], AppData.COLOR_BLUE, 0, 34);
				g.SetRenderMode(0, 255, 0);
				if (ary1_.Size() == 0)
				{
					kairo.unity.ui.TextLayout.Draw(g, LT("なし"), buildingRect[0], buildingRect[1] + 2 + 16, buildingRect[2], buildingRect[3] - 4 - 16, AppData.COLOR_RED, 0, 34);
				}
				// The capsule shakes 1 px. From frame2_ 25 on, frame2_/2%2 alternates it every 2
				// frames. While frame3_ is between 1 and 39, frame3_%2 takes over and alternates
				// it every frame.
				int shake = 0;
				if (frame2_ >= 25)
				{
					shake = frame2_ / 2 % 2;
				}
				if (frame3_ > 0 && frame3_ < 40)
				{
					shake = frame3_ % 2;
				}
				// The capsule sprite frame is the item's icon_ offset by 80.
				apdat_.resCom_.seb[161].DrawFrame(g, capsuleRect[0] + capsuleRect[2] / 2 + shake, capsuleRect[1] + capsuleRect[3] - 14, apdat_.resCom_.img, item_.icon_ + 80, -1);
				// Opening starts at frame3_ 40. value1_ -1 means an empty capsule, with a smoke
				// animation and, from 20 frames later, falling text and sound 22. Any other value
				// indexes timeCapsulData_, and 10 frames after a sparkle with sound 31 the item
				// rises into view with its count.
				if (frame3_ >= 40)
				{
					int openFrame = frame3_ - 40;
					if (value1_ == -1)
					{
						if (openFrame < apdat_.resCom_.seb[196].GetMaxFrame())
						{
							apdat_.resCom_.seb[196].DrawFrame(g, capsuleRect[0] + capsuleRect[2] / 2, capsuleRect[1] + capsuleRect[3], apdat_.resCom_.img, openFrame, -1);
						}
						int textFrame = openFrame - 20;
						if (textFrame >= 0)
						{
							int dropY = kairo.unity.graph.Graph.Easing(capsuleRect[1] - capsuleRect[3], capsuleRect[1], 20, openFrame, 80);
							g.ClipRect(0f, capsuleRect[1] + 2, VIEW_W, capsuleRect[3] - 4, true);
							int textY = kairo.unity.graph.Graph.Easing(capsuleRect[1] - 20, capsuleRect[1] + capsuleRect[3] / 2, 20, textFrame, 80);
							// Japanese uses one bold centred line. Other languages wrap the text
							// inside the box with a shadow, and it stops 2 px below the top
							// instead of at the centre.
							if (kairo.unity.util.Language.Japanese())
							{
								AppData.DrawStringBold(g, LT("何もでなかった…"), capsuleRect[0] + capsuleRect[2] / 2, textY, AppData.COLOR_WHITE, AppData.COLOR_RED, 34, 10, false);
							}
							else
							{
								textY = kairo.unity.graph.Graph.Easing(capsuleRect[1] - 20, capsuleRect[1] + 2, 20, textFrame, 80);
								AppData.DrawTextLayoutShadow(g, LT("何もでなかった…"), capsuleRect[0] + 2, textY, capsuleRect[2] - 4, capsuleRect[3] - 4, AppData.COLOR_RED, AppData.COLOR_WHITE, 4, 34, 10);
							}
							g.PopClip();
							if (textFrame == 0)
							{
								apdat_.PlaySe(22);
							}
						}
					}
					else
					{
						if (openFrame < apdat_.resCom_.seb[60].GetMaxFrame())
						{
							apdat_.resCom_.seb[60].DrawFrame(g, capsuleRect[0] + capsuleRect[2] / 2, capsuleRect[1] + 66, apdat_.resCom_.img, openFrame, -1);
							if (openFrame == 0)
							{
								apdat_.PlaySe(31);
							}
						}
						int itemFrame = openFrame - 10;
						if (itemFrame >= 0)
						{
							int itemX = capsuleRect[0] + (capsuleRect[2] - 36) / 2;
							int itemY = kairo.unity.graph.Graph.Easing(capsuleRect[1] + capsuleRect[3], capsuleRect[1] + 20, 10, itemFrame, 80);
							int alpha = kairo.unity.graph.Graph.Easing(0, 255, 20, openFrame, 80);
							g.ClipRect(capsuleRect[0] + 2, capsuleRect[1] + 2, capsuleRect[2] - 4, capsuleRect[3] - 4, true);
							g.SetRenderMode(1, alpha, 255 - alpha);
							data.TimeCapsulData timeCapsulData = apdat_.timeCapsulData_[value1_];
							apdat_.itemData_[timeCapsulData.item_].Draw(g, capsuleRect[0] + (capsuleRect[2] - 36) / 2, itemY);
							apdat_.DrawNumImage(g, 21, AppData.NUM_MUL, timeCapsulData.num_, string.Empty, itemX + 36, itemY + 36, 0, 68);
							g.SetRenderMode(0, 255, 0);
							g.PopClip();
						}
					}
				}
				int paramTop = capsuleRect[1] + capsuleRect[3] + 5;
				int paramLeft = capsuleRect[0];
				int stepX = 116;
				int stepY = 17;
				// list1_ holds one value per stat, laid out 2 per row, 116 px apart horizontally
				// and 17 px per row. For example, j=3 is column 1, row 1: paramLeft+116,
				// paramTop+17.
				for (int j = 0; j < list1_.Length; j++)
				{
					int col = j % 2;
					int row = j / 2;
					int px = paramLeft + col * stepX;
					int py = paramTop + row * stepY;
					apdat_.resCom_.seb[165].DrawFrame(g, px, py, apdat_.resCom_.img, j, -1);
					// When not in Japanese style the labels use font 8. PushFont must pair with
					// PopFont in the same iteration.
					if (!AppData.IsJapaneseStyle())
					{
						g.PushFont(8);
					}
					kairo.unity.ui.TextLayout.Draw(g, data.ChipModel.PARAM_DETAIL_NAME[j], px + 14, py + 1, 30f, 12f, AppData.COLOR_BLACK, 6, 33);
					if (!AppData.IsJapaneseStyle())
					{
						g.PopFont();
					}
					apdat_.DrawNumImage(g, 21, string.Empty, list1_[j], string.Empty, px + 68, py + 2, 0, 4);
					// The plus amounts appear only from frame2_ 25 on. Each is found by matching
					// bonus[0] to the stat index and equals new minus old. For example, 12 → 15
					// shows +3.
					if (frame2_ < 25)
					{
						continue;
					}
					int[] found = null;
					for (int k = 0; k < bonuses.Size(); k++)
					{
						int[] bonus = bonuses.ElementAt(k);
						if (j == bonus[0])
						{
							found = bonus;
							break;
						}
					}
					if (found != null)
					{
						int diff = found[2] - found[1];
						apdat_.DrawNumImage(g, 20, AppData.NUM_PLUS, diff, string.Empty, px + 68 + 2, py + 2, 0, 1);
					}
				}
				// From frame3_ 60 the window can be closed with touch 2. Before that, only the
				// corner button on touch 54 is offered, drawn as frame 5 while held and frame 1
				// otherwise.
				if (frame3_ >= 60)
				{
					apdat_.resCom_.seb[8].Draw(g, check_xywh[0] + check_xywh[2] - 10, check_xywh[1] + check_xywh[3] - 10, apdat_.resCom_.img, -1);
					surface.GameView.AddTouch(2);
				}
				else
				{
					if (view_.CheckTouch(54))
					{
						apdat_.resCom_.seb[219].DrawFrame(g, VIEW_W - 46, VIEW_H - 24, apdat_.resCom_.img, 5, -1);
					}
					else
					{
						apdat_.resCom_.seb[219].DrawFrame(g, VIEW_W - 46, VIEW_H - 24, apdat_.resCom_.img, 1, -1);
					}
					surface.GameView.AddTouch(g, 54, VIEW_W - 46, VIEW_H - 24, 46, 13, 917504, kairo.unity.surface.TouchOption.Create().Margin(20, 20, 20, 20));
				}
			}
			else if (type_ == TYPE_TIME_CAPSUL2)
			{
				if (dimScreen)
				{
					g.SetRenderMode(1, 128, 127);
					g.SetColor(AppData.COLOR_WHITE);
					g.FillRect(0f, 0f, VIEW_W, VIEW_H);
					g.SetRenderMode(0, 255, 0);
				}
				int boxW = DLGID_TICKET;
				int boxH = 44;
				int boxY = (VIEW_H - boxH) / 2;
				// The box rises 10 px and fades in. Both Easing calls use span 10, driven by
				// frame_.
				boxY += kairo.unity.graph.Graph.Easing(10, 0, 10, frame_, 80);
				int alpha = kairo.unity.graph.Graph.Easing(0, 255, 10, frame_, 80);
				g.SetRenderMode(1, alpha, 255 - alpha);
				int[] boxRect = apdat_.FillCaption3(g, (VIEW_W - boxW) / 2, boxY, boxW, boxH, kairo.unity.ui.Graphics.GetColorOfRGB(5, 88, 19), kairo.unity.ui.Graphics.GetColorOfRGB(57, 249, 88), kairo.unity.ui.Graphics.GetColorOfRGB(208, 255, 216));
				item_.Draw(g, boxRect[0] + 4, boxRect[1] + 4);
				kairo.unity.ui.TextLayout.Draw(g, LT("タイムカプセルを\n開けるときが来ました"), boxRect[0] + 60, boxRect[1], boxRect[2] - 60, boxRect[3], AppData.COLOR_BLACK, 0, 32);
				g.SetRenderMode(0, 255, 0);
				// A touch anywhere (id 2) is accepted from the first frame.
				surface.GameView.AddTouch(2);
			}
			else if (type_ == TYPE_FRIEND_BONUS)
			{
				g.SetColor(AppData.COLOR_BLACK);
				g.FillRect(0f, 0f, VIEW_W, VIEW_H);
				int eventId = eventIds_[0];
				resEvents_[eventId].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H, resEvents_[eventId].img, 0, -1);
				int[] titleRect = DrawFullTitle2(g, null, 100);
				AppData.DrawStringShadow(g, LT("フレンドボーナス"), titleRect[0] + titleRect[2] / 2, titleRect[1] + 2, AppData.COLOR_WHITE, AppData.COLOR_BLACK, 2, 10);
				// The friend point total is drawn in a 115x17 caption sitting inside the title's
				// bottom edge.
				int[] pointRect = apdat_.FillCaption2(g, titleRect[0] + (titleRect[2] - 115) / 2, titleRect[1] + titleRect[3] - 3 - 17, 115f, 17f, kairo.unity.ui.Graphics.GetColorOfRGB(66, 134, 0), kairo.unity.ui.Graphics.GetColorOfRGB(226, 255, 138));
				g.SetColor(66, 134, 0);
				apdat_.resCom_.seb[197].DrawFrame(g, pointRect[0] + 4, pointRect[1] + 3, apdat_.resCom_.img, 0, -1);
				apdat_.resCom_.seb[124].DrawFrame(g, pointRect[0] + 4 + 13, pointRect[1] + pointRect[3] / 2, apdat_.resCom_.img, 2, -1);
				apdat_.DrawNumImage(g, 1, string.Empty, apdat_.GetFriendPoint(), string.Empty, pointRect[0] + pointRect[2] - 4, pointRect[1] + pointRect[3] / 2, 0, 36);
				int listTop = 35;
				int listLeft = (VIEW_W - 286) / 2;
				int viewRows = numMaxViewH_;
				int lineSpace = -1;
				// Rows are 48 px tall and step by 47, so neighbouring frames share a 1 px border.
				// lineSpace -1 gives that overlap to ScrollList.
				ScrollList(48, lineSpace, false, false);
				int scrollOffset = 0;
				int listH = listViewH_;
				int linesNum_ = GetLinesNum();
				int contentH = linesNum_ * 47 - -1;
				// The scroll bar is drawn only when there are more elements than one screen of
				// cells.
				if (numElements_ > numMaxViewW_ * numMaxViewH_)
				{
					apdat_.DrawVerticalScroll00(g, listLeft + 286 + 1, listTop, 8, listH + scrollOffset, -touchScroll_, contentH, listH);
				}
				g.ClipRect(0f, listTop, VIEW_W, listH, true);
				// The list can be dragged only on page_ 0.
				if (page_ == 0)
				{
					if (view_.CheckFirstTouch(17))
					{
						surface.GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0, kairo.unity.surface.TouchOption.Drag(1, 1).Flag(32));
					}
					else
					{
						surface.GameView.AddTouch(g, 17, listLeft, listTop, 572, listH, 0, kairo.unity.surface.TouchOption.Drag(1, 1).Flag(1));
					}
				}
				int scale = 100;
				for (int l = 0; l < numElements_; l++)
				{
					// The cull margin here is two rows each side, against one in the other lists.
					if (l / numMaxViewW_ < scrollValue_ - 2 || l / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 2)
					{
						continue;
					}
					int cellX = listLeft + l % numMaxViewW_ * 286;
					int cellY = listTop + l / numMaxViewW_ * 47 + touchScroll_;
					// Guards against numElements_ being larger than ary1_.
					if (l >= ary1_.Size())
					{
						continue;
					}
					game.Human human = (game.Human)ary1_.ElementAt(l);
					int[] rowRect = apdat_.DrawGradationBox(g, cellX + 48, cellY, 238f, 48f, kairo.unity.ui.Graphics.GetColorOfRGB(108, 151, 248), kairo.unity.ui.Graphics.GetColorOfRGB(255, 255, 255), kairo.unity.ui.Graphics.GetColorOfRGB(254, 251, 232), kairo.unity.ui.Graphics.GetColorOfRGB(247, 251, 116), -80f);
					g.SetColor(AppData.COLOR_BLACK);
					g.DrawString(kairo.unity.util.StringUtil.Replace(LT("<0>さん"), human.GetName()), rowRect[0] + 60, rowRect[1] + 5);
					// Bit 4 of the friend flag picks the "invited to the team" row with +50
					// points. Other friends show the "used in battle" row with +20. English pushes
					// the point icon and number 40 px right.
					if (kairo.unity.util.BitUtil.Check(human.friend_.flag_.Get(), 4))
					{
						g.SetColor(255, 112, 3);
						g.DrawString(LT("チームメンバーに誘ってくれた!"), rowRect[0] + 4, rowRect[1] + 5 + 14);
						g.SetColor(AppData.COLOR_BLUE);
						g.DrawString(LT("入隊ﾎﾞｰﾅｽ"), rowRect[0] + 4, rowRect[1] + 5 + 28);
						g.SetColor(66, 134, 0);
						int offsetX = (kairo.unity.util.Language.English() ? 40 : 0);
						apdat_.resCom_.seb[197].DrawFrame(g, rowRect[0] + 72 + offsetX, rowRect[1] + 5 + 28, apdat_.resCom_.img, 0, -1);
						apdat_.DrawNumImage(g, 20, AppData.NUM_PLUS, 50, string.Empty, rowRect[0] + 72 + 14 + offsetX, rowRect[1] + 5 + 28 + 1, 0, 1);
					}
					else
					{
						g.SetColor(255, 25, 252);
						g.DrawString(LT("戦闘ﾒﾝﾊﾞｰで使っています!!"), rowRect[0] + 4, rowRect[1] + 5 + 14);
						g.SetColor(AppData.COLOR_BLUE);
						g.DrawString(LT("協力ﾎﾞｰﾅｽ"), rowRect[0] + 4, rowRect[1] + 5 + 28);
						int offsetX = (kairo.unity.util.Language.English() ? 40 : 0);
						apdat_.resCom_.seb[197].DrawFrame(g, rowRect[0] + 72 + offsetX, rowRect[1] + 5 + 28, apdat_.resCom_.img, 0, -1);
						apdat_.DrawNumImage(g, 20, AppData.NUM_PLUS, 20, string.Empty, rowRect[0] + 72 + 14 + offsetX, rowRect[1] + 5 + 28 + 1, 0, 1);
					}
					int buttonW = 52;
					int buttonH = 34;
					int color_MM = AppData.COLOR_WHITE;
					int color = kairo.unity.ui.Graphics.GetColorOfRGB(191, 247, 255);
					string status = LT("入隊して\nもらう");
					// Characters with type_ 0 show where they live (home_'s name) on a yellow box.
					// Others keep the blue box and the join prompt.
					if (human.type_ == 0)
					{
						color = kairo.unity.ui.Graphics.GetColorOfRGB(245, 237, 163);
						status = kairo.unity.util.StringUtil.Replace(LT("<0>\nに入居中"), human.home_.GetName());
					}
					int[] statusRect = apdat_.DrawGradationBox(g, cellX + 286 - buttonW - 4, cellY + (48 - buttonH) / 2, buttonW, buttonH, AppData.COLOR_BLACK, AppData.COLOR_WHITE, color_MM, color, 0f);
					kairo.unity.ui.TextLayout.Draw(g, status, statusRect[0], statusRect[1], statusRect[2], statusRect[3], AppData.COLOR_BLACK, 2, 34);
					apdat_.resCom_.seb[90].DrawFrame(g, rowRect[0] + 4, rowRect[1] + 5 + 1, apdat_.resCom_.img, 0, -1);
					int[] sprite = apdat_.resCom_.seb[90].GetSprite(0, 0);
					// The rank number moves right by however much element 4 of frame 90's sprite
					// data exceeds 19.
					int rankOffset = sprite[4] - 19;
					apdat_.DrawNumImage(g, 6, string.Empty, human.GetRank(), string.Empty, rowRect[0] + 33 + rankOffset, rowRect[1] + 5 - 1, 0, 2);
					int color2 = AppData.COLOR_WHITE;
					rowRect = apdat_.FillCaption3(g, cellX, cellY, 48, 48, kairo.unity.ui.Graphics.GetColorOfRGB(0, 0, 0), kairo.unity.ui.Graphics.GetColorOfRGB(255, 255, 255), kairo.unity.ui.Graphics.GetColorOfRGB(196, 191, 65));
					AppData.DrawGradation(g, rowRect[0] + 3, rowRect[1] + 3, rowRect[2] - 6, rowRect[3] - 6, kairo.unity.ui.Graphics.GetColorOfRGB(247, 251, 116), kairo.unity.ui.Graphics.GetColorOfRGB(254, 251, 232), 80f);
					g.ClipRect(rowRect[0] + 2, rowRect[1] + 2, rowRect[2] - 4, rowRect[3] - 4, true);
					// The 48x48 portrait is clipped 2 px inside its frame. With an equip the
					// character is drawn 10 px from the left, beside the suit panel. Without one
					// it is centred.
					int[] panelRect = DrawEquipPanel(g, human.equip_[0], cellX, cellY, 48, 48, false, false, false, false, false);
					if (human.equip_[0] != null)
					{
						human.Draw(g, panelRect[0] + 10, panelRect[1] + panelRect[3] - 3, 149, 0, null);
					}
					else
					{
						human.Draw(g, panelRect[0] + panelRect[2] / 2, panelRect[1] + panelRect[3] - 3, 149, 0, null);
					}
					g.PopClip();
					// The touch area covers the full 286x48 row, limited to the list band.
					AddScrollListTouch(g, cellX, cellY, 286, 48, listTop, listH, l);
				}
				g.PopClip();
				apdat_.DrawFukidashiBottom(g, LT("ﾌﾚﾝﾄﾞﾎﾟｲﾝﾄを貯めて変身ｽｰﾂ福引を引こう"), (VIEW_W - 240) / 2, VIEW_H - 26, 240, kairo.unity.ui.Graphics.GetColorOfRGB(16, 95, 255));
				apdat_.resCom_.seb[42].DrawFrame(g, VIEW_W / 2 + 115, VIEW_H + 3, apdat_.resCom_.img, 0, -1);
				apdat_.resCom_.seb[41].DrawFrame(g, VIEW_W / 2 - 115, VIEW_H + 3, apdat_.resCom_.img, 0, -1);
			}
			else if (type_ == TYPE_STAGE_SUSPEND)
			{
				// The stage time is drawn first, then the whole view is covered in black with mode
				// (1,128,127).
				apdat_.DrawStageTime(g, 0);
				g.SetRenderMode(1, 128, 127);
				g.SetColor(AppData.COLOR_BLACK);
				g.FillRect(0f, 0f, VIEW_W, VIEW_H);
				g.SetRenderMode(0, 255, 0);
				int buttonW = apdat_.resInterface_.seb[17].GetBoundingRect()[2];
				int buttonH = apdat_.resInterface_.seb[17].GetBoundingRect()[3];
				// Two buttons share a row with a 40 px gap, and a third is centred 1.5 button
				// heights below. For example, with buttonW 100, stepX is 140 and the pair spans
				// 240 px. buttonY centres the 2.5-height block vertically.
				int stepX = buttonW + 40;
				int buttonY = (VIEW_H - buttonH * 2 - buttonH / 2) / 2;
				int left = (VIEW_W - stepX * 2 + (stepX - buttonW)) / 2;
				apdat_.resInterface_.seb[17].DrawFrame(g, left + stepX * 0, buttonY, apdat_.resInterface_.img, 0, -1);
				// The three buttons are told apart by touch values 131072, 131073 and 131074 on id
				// 40.
				surface.GameView.AddTouch(g, 40, left + stepX * 0, buttonY, buttonW, buttonH, 131072, kairo.unity.surface.TouchOption.Create(4).Margin(0, 0, 0, 0));
				kairo.unity.ui.TextLayout.Draw(g, LT("諦める…"), left + stepX * 0, buttonY, buttonW, buttonH, AppData.COLOR_RED, 0, 34);
				apdat_.resInterface_.seb[17].DrawFrame(g, left + stepX, buttonY, apdat_.resInterface_.img, 0, -1);
				surface.GameView.AddTouch(g, 40, left + stepX, buttonY, buttonW, buttonH, 131073, kairo.unity.surface.TouchOption.Create(4).Margin(0, 0, 0, 0));
				kairo.unity.ui.TextLayout.Draw(g, LT("再開する"), left + stepX, buttonY, buttonW, buttonH, AppData.COLOR_BLACK, 0, 34);
				apdat_.resInterface_.seb[17].DrawFrame(g, (VIEW_W - buttonW) / 2, buttonY + buttonH + buttonH / 2, apdat_.resInterface_.img, 0, -1);
				surface.GameView.AddTouch(g, 40, (VIEW_W - buttonW) / 2, buttonY + buttonH + buttonH / 2, buttonW, buttonH, 131074, kairo.unity.surface.TouchOption.Create(4).Margin(0, 0, 0, 0));
				kairo.unity.ui.TextLayout.Draw(g, LT("逃げる"), (VIEW_W - buttonW) / 2, buttonY + buttonH + buttonH / 2, buttonW, buttonH, AppData.COLOR_BLACK, 0, 34);
			}
			else if (type_ == TYPE_DEBUG_TIMEADVANCE)
			{
				int wndW = DLGID_TICKET;
				int wndH = KIGYOU_SKILL_LIST_W;
				int[] wnd = DrawWindow(g, wndW, wndH, LT("デバッグ用 時間調整"), 8, 32, 21, MyFormBase.WNDFLAG_BOX);
				int left = wnd[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int y = GetBoxHeaderY(wnd[MyFormBase.WNDRET_BOX_TOP]);
				// Only mode_ 1 draws anything beyond the window.
				if (mode_ == 1)
				{
					y = wnd[MyFormBase.WNDRET_BOX_TOP] + 20;
					g.SetColor(60, 100, DLGID_TICKET);
					g.DrawString(LT("経過時間"), 120f, y, 2);
					y += 32;
					// value1_ hours are added to the stored hour, and any overflow goes into days.
					// For example, list1_[3] 20 plus 10 gives 30 h, which becomes 1 more day and
					// hour 6.
					int hours = value1_;
					int days = list1_[4];
					int hour = list1_[3] + hours;
					days += hour / 24;
					hour %= 24;
					g.SetColor(30, 30, 30);
					g.DrawString2(LT("<0>日 <co=160,160,160>と</co> <1>時間", Format(days, 3) + "\t" + Format(hour, 2)), 120f, y, 2);
					y += 32;
					string text = "+" + value1_;
					int textW = AppData.ClampMin(g.GetFont(null).StringWidth(text), 24) + 4;
					g.SetColor(AppData.COLOR_BLACK);
					int[] valueRect = apdat_.FillCaption(g, 100, y, 40, 12, AppData.COLOR_AQUA);
					kairo.unity.ui.TextLayout.Draw(g, text, valueRect[0] + 1, valueRect[1] + 1, valueRect[2] - 2, valueRect[3] - 2, AppData.COLOR_BLACK, 0, 34);
					y = GetBoxFooterY(wnd[MyFormBase.WNDRET_BOX_BOTTOM]);
					g.SetColor(60, 100, DLGID_TICKET);
					g.DrawString(LT("タッチで開始します"), 120f, y, 2);
					surface.GameView.AddTouch(2, kairo.unity.surface.TouchOption.Create(2));
					// Frame 9 arrows sit either side of the value box, on touch 39, with 50 px
					// margins.
					surface.GameView.AddTouch(g, 39, valueRect[0] - 15, valueRect[1] + valueRect[3] / 2, apdat_.resInterface_.seb[9], 0, 16, kairo.unity.surface.TouchOption.Create(4).Margin(50, 0, 50, 50));
					surface.GameView.AddTouch(g, 39, valueRect[0] + valueRect[2] + 5, valueRect[1] + valueRect[3] / 2, apdat_.resInterface_.seb[9], 1, 18, kairo.unity.surface.TouchOption.Create(4).Margin(0, 50, 50, 50));
				}
			}
			else if (type_ == TYPE_KIYAKU)
			{
				int boxY = (VIEW_H - 144) / 2 + kairo.unity.graph.Graph.Easing(10, 0, 10, frame_, 0);
				// Alpha starts at 10, not 0, so the dialog is faintly visible on its first frame.
				// The box rises 10 px over 10 frames.
				int alpha = kairo.unity.graph.Graph.Easing(10, 255, 10, frame_, 80);
				g.SetRenderMode(1, alpha, 255 - alpha);
				int[] boxRect = apdat_.FillCaption4(g, (VIEW_W - 228) / 2, boxY, 228, 144, kairo.unity.ui.Graphics.GetColorOfRGB(210, 133, 209), kairo.unity.ui.Graphics.GetColorOfRGB(210, 133, 209), kairo.unity.ui.Graphics.GetColorOfRGB(253, 152, 252), kairo.unity.ui.Graphics.GetColorOfRGB(253, 152, 252));
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(LT("ゲームの前に…"), boxRect[0] + boxRect[2] / 2, boxRect[1] + 15, 2);
				g.DrawString(LF("10,,"), LT("利用規約を読んで同意してね。"), boxRect[0] + boxRect[2] / 2, boxRect[1] + 35, 2);
				int[] buttonRect = apdat_.FillCaption(g, boxRect[0] + (boxRect[2] - 146) / 2, boxRect[1] + 58, 146, 22, kairo.unity.ui.Graphics.GetColorOfRGB(197, 54, 212));
				AppData.DrawGradation(g, buttonRect[0] + 1, buttonRect[1] + 1, buttonRect[2] - 2, buttonRect[3] - 2, kairo.unity.ui.Graphics.GetColorOfRGB(245, 199, 248), kairo.unity.ui.Graphics.GetColorOfRGB(234, 143, 241));
				kairo.unity.ui.TextLayout.Draw(g, LT("確認する"), buttonRect[0], buttonRect[1], buttonRect[2], buttonRect[3], AppData.COLOR_WHITE, 0, 34);
				// The three buttons share id 35 and differ by value: 131172 for confirm, 131174
				// for the disagree button and 131173 for the agree-and-start button.
				surface.GameView.AddTouch(g, 35, buttonRect[0], buttonRect[1], buttonRect[2], buttonRect[3], 131172, kairo.unity.surface.TouchOption.Create().Margin(0, 0, 0, 0));
				int buttonW = 105;
				int buttonH = 42;
				buttonRect = apdat_.FillCaption(g, boxRect[0] + 8, boxRect[1] + 58 + 31, buttonW, buttonH, kairo.unity.ui.Graphics.GetColorOfRGB(84, 84, 84));
				AppData.DrawGradation(g, buttonRect[0] + 1, buttonRect[1] + 1, buttonRect[2] - 2, buttonRect[3] - 2, kairo.unity.ui.Graphics.GetColorOfRGB(143, 143, 143), kairo.unity.ui.Graphics.GetColorOfRGB(125, 125, 125));
				g.SetColor(204, 203, 203);
				g.DrawString(LT("同意しない"), buttonRect[0] + buttonRect[2] / 2, buttonRect[1] + buttonRect[3] / 2, 34);
				surface.GameView.AddTouch(g, 35, buttonRect[0], buttonRect[1], buttonRect[2], buttonRect[3], 131174, kairo.unity.surface.TouchOption.Create().Margin(0, 0, 0, 0));
				buttonRect = apdat_.FillCaption(g, boxRect[0] + 115, boxRect[1] + 58 + 31, buttonW, buttonH, kairo.unity.ui.Graphics.GetColorOfRGB(115, 115, 115));
				AppData.DrawGradation(g, buttonRect[0] + 1, buttonRect[1] + 1, buttonRect[2] - 2, buttonRect[3] - 2, kairo.unity.ui.Graphics.GetColorOfRGB(178, 206, 255), kairo.unity.ui.Graphics.GetColorOfRGB(93, 152, 255));
				g.SetColor(AppData.COLOR_WHITE);
				if (kairo.unity.util.Language.Japanese())
				{
					g.DrawStringBold(LT("同意してスタート"), buttonRect[0] + buttonRect[2] / 2, buttonRect[1] + buttonRect[3] / 2, kairo.unity.ui.Graphics.GetColorOfRGB(1, 43, 113), 34);
				}
				else
				{
					AppData.DrawTextLayoutShadow(g, LT("同意してスタート"), buttonRect[0] + 2, buttonRect[1] + 2, buttonRect[2] - 4, buttonRect[3] - 4, AppData.COLOR_WHITE, kairo.unity.ui.Graphics.GetColorOfRGB(1, 43, 113), 4, 34);
				}
				surface.GameView.AddTouch(g, 35, buttonRect[0], buttonRect[1], buttonRect[2], buttonRect[3], 131173, kairo.unity.surface.TouchOption.Create().Margin(0, 0, 0, 0));
				g.SetRenderMode(0, 255, 0);
			}
			else if (type_ == TYPE_ZISSEKI)
			{
				int eventId = eventIds_[0];
				resEvents_[eventId].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H, resEvents_[eventId].img, 0, -1);
				int[] titleRect = DrawFullTitle(g, LT("実績"), 100);
				int frameW = 286;
				// The frame is 14 px taller than the list viewport, giving a 7 px border inside
				// the list.
				int frameH = listViewH_ + 14;
				int[] frameRect = apdat_.FillCaption(g, (VIEW_W - frameW) / 2, 39, frameW, frameH, kairo.unity.ui.Graphics.GetColorOfRGB(79, 73, 143));
				AppData.DrawGradation(g, frameRect[0] + 1, frameRect[1] + 1, frameRect[2] - 2, frameRect[3] - 2, kairo.unity.ui.Graphics.GetColorOfRGB(221, 217, 255), kairo.unity.ui.Graphics.GetColorOfRGB(172, 166, 228));
				int listTop = 46;
				int listLeft = frameRect[0] + 18;
				int viewRows = numMaxViewH_;
				int lineSpace = -1;
				ScrollList(32, lineSpace, false, false);
				int scrollOffset = 0;
				int listH = listViewH_;
				int linesNum_ = GetLinesNum();
				int contentH = linesNum_ * 31 - -1;
				apdat_.DrawVerticalScroll00(g, listLeft + 242 + numMaxViewW_, listTop, 8, listH + scrollOffset, -touchScroll_, contentH, listH);
				g.ClipRect(0f, listTop, VIEW_W, listViewH_, true);
				// frame2_ above 0 means a claim animation is running. List dragging and row
				// touches are disabled until it ends.
				if (frame2_ <= 0)
				{
					if (view_.CheckFirstTouch(17))
					{
						surface.GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0, kairo.unity.surface.TouchOption.Drag(1, 1).Flag(32));
					}
					else
					{
						surface.GameView.AddTouch(g, 17, listLeft, listTop, 484, listH, 0, kairo.unity.surface.TouchOption.Drag(1, 1).Flag(1));
					}
				}
				for (int m = 0; m < numElements_; m++)
				{
					if (m / numMaxViewW_ < scrollValue_ - 1 || m / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1)
					{
						continue;
					}
					int cellX = listLeft + m % numMaxViewW_ * 242;
					int cellY = listTop + m / numMaxViewW_ * 31 + touchScroll_;
					data.ZissekiData zissekiData = (data.ZissekiData)ary1_.ElementAt(m);
					// Only entries with state_ 2 are drawn at full strength and get the frame 2
					// marker of seb[143]. Others are drawn in (0,128,127) mode, and that mode is
					// reset at the end of the row.
					if (zissekiData.state_ != 2)
					{
						g.SetRenderMode(0, 128, 127);
					}
					int[] rowRect = apdat_.FillCaption2(g, cellX, cellY, 242f, 32f, kairo.unity.ui.Graphics.GetColorOfRGB(147, 174, 220), kairo.unity.ui.Graphics.GetColorOfRGB(198, 215, 255));
					g.SetColor(AppData.COLOR_BLACK);
					kairo.unity.ui.TextLayout.Draw(g, zissekiData.GetExplain(), rowRect[0] + 10, rowRect[1] + 3, rowRect[2] - 10 - 40, 12f, AppData.COLOR_BLACK, 0, 1);
					AppData.DrawString(g, zissekiData.GetGenzai(), rowRect[0] + rowRect[2] - 46, rowRect[1] + 19, kairo.unity.ui.Graphics.GetColorOfRGB(156, 156, 156), 4, 10);
					int ticketX = apdat_.DrawNumImage(g, 21, string.Empty, zissekiData.ticket_, string.Empty, rowRect[0] + rowRect[2] - 8, rowRect[1] + 11, 0, 4);
					apdat_.resCom_.seb[93].DrawFrame(g, ticketX - 17, rowRect[1] + 11 - 2, apdat_.resCom_.img, 0, -1);
					if (zissekiData.state_ == 2)
					{
						apdat_.resCom_.seb[143].DrawFrame(g, rowRect[0], rowRect[1] + 11, apdat_.resCom_.img, 2, -1);
					}
					else
					{
						g.SetRenderMode(0, 255, 0);
					}
					// select_ 1000 plays the effect on every completed row. Otherwise only row
					// select_ plays it. The effect frame counts up as frame2_ counts down: max
					// frames minus frame2_.
					if (frame2_ > 0 && zissekiData.state_ == 2 && (select_ == 1000 || select_ == m))
					{
						int effectFrame = apdat_.resCom_.seb[60].GetMaxFrame() - frame2_;
						apdat_.resCom_.seb[60].DrawFrame(g, rowRect[0], rowRect[1] + rowRect[3] / 2, apdat_.resCom_.img, effectFrame, -1);
					}
					if (zissekiData.state_ == 2 && frame2_ <= 0)
					{
						AddScrollListTouch(g, cellX, cellY, 242, 32, listTop, listH, m);
					}
				}
				g.PopClip();
				// Counts every achievement with state_ 2 across the whole list, not just the rows
				// drawn.
				int doneCount = 0;
				for (int n = 0; n < ary1_.Size(); n++)
				{
					data.ZissekiData zissekiData2 = (data.ZissekiData)ary1_.ElementAt(n);
					if (zissekiData2.state_ == 2)
					{
						doneCount++;
					}
				}
				int buttonW = 104;
				int stepX = buttonW + 5;
				int buttonH = 26;
				int buttonY = VIEW_H - buttonH - 1;
				// Two 104 px buttons 5 px apart are centred along the bottom edge.
				int left = (VIEW_W - (stepX * 2 - (stepX - buttonW))) / 2;
				int[] buttonRect = apdat_.FillCaption3(g, left, buttonY, buttonW, buttonH, kairo.unity.ui.Graphics.GetColorOfRGB(51, 74, 141), kairo.unity.ui.Graphics.GetColorOfRGB(235, 241, 255), kairo.unity.ui.Graphics.GetColorOfRGB(112, 149, 255));
				string text = kairo.unity.util.StringUtil.Replace(LT("達成\u3000<0>件"), java.lang.JString.ValueOf(doneCount));
				AppData.DrawStringBold(g, text, buttonRect[0] + buttonRect[2] / 2, buttonRect[1] + buttonRect[3] / 2, kairo.unity.ui.Graphics.GetColorOfRGB(17, 47, 136), kairo.unity.ui.Graphics.GetColorOfRGB(255, 253, 243), 34, false);
				buttonRect = apdat_.FillCaption3(g, left + stepX, buttonY, buttonW, buttonH, kairo.unity.ui.Graphics.GetColorOfRGB(51, 74, 141), kairo.unity.ui.Graphics.GetColorOfRGB(235, 241, 255), kairo.unity.ui.Graphics.GetColorOfRGB(112, 149, 255));
				// The collect-all button on touch 35, value 132072, is active only when something
				// is completed and no claim animation is running.
				if (doneCount > 0 && frame2_ <= 0)
				{
					surface.GameView.AddTouch(g, 35, buttonRect[0], buttonRect[1], buttonRect[2], buttonRect[3], 132072, kairo.unity.surface.TouchOption.Create().Margin(0, 0, 0, 0));
				}
				g.SetColor(76, 64, 9);
				// Only the outline colour of the label differs by language.
				if (kairo.unity.util.Language.Japanese())
				{
					AppData.DrawStringBold(g, LT("一括受取り"), buttonRect[0] + buttonRect[2] / 2, buttonRect[1] + buttonRect[3] / 2, kairo.unity.ui.Graphics.GetColorOfRGB(204, 217, 252), kairo.unity.ui.Graphics.GetColorOfRGB(235, 241, 255), 34, false);
				}
				else
				{
					AppData.DrawStringBold(g, LT("一括受取り"), buttonRect[0] + buttonRect[2] / 2, buttonRect[1] + buttonRect[3] / 2, kairo.unity.ui.Graphics.GetColorOfRGB(17, 47, 136), kairo.unity.ui.Graphics.GetColorOfRGB(255, 253, 243), 34, false);
				}
			}
			else if (type_ == TYPE_ZISSEKI_GET)
			{
				// The GetAnimationFrame results at indexes 0, 1, 2 and 4 drive the drop-in of the
				// panel, the coin and sparkle, the text reveal and the close marker.
				int showFrame = GetAnimationFrame(frame_, 10, 0);
				int coinFrame = GetAnimationFrame(frame_, 10, 1);
				int textFrame = GetAnimationFrame(frame_, 10, 2);
				int closeFrame = GetAnimationFrame(frame_, 10, 4);
				int eventId = eventIds_[0];
				int[] boundingRect = resEvents_[eventId].seb[0].GetBoundingRect();
				int left = (VIEW_W - boundingRect[2]) / 2;
				int top = (VIEW_H - boundingRect[3]) / 2;
				top += kairo.unity.graph.Graph.Easing(-10, 0, 10, showFrame, 80);
				resEvents_[eventId].seb[0].DrawFrame(g, left, top, resEvents_[eventId].img, 0, -1);
				int noteFrame = textFrame % apdat_.resCom_.seb[41].GetMaxFrame();
				apdat_.resCom_.seb[41].DrawFrame(g, left + 156, top + 61, apdat_.resCom_.img, noteFrame, -1);
				apdat_.resCom_.seb[42].DrawFrame(g, left + 176, top + 61, apdat_.resCom_.img, noteFrame, -1);
				// The sparkle plays only while coinFrame is within seb[60]'s frame count. The coin
				// amount stays shown after that.
				if (coinFrame > 0 && coinFrame < apdat_.resCom_.seb[60].GetMaxFrame())
				{
					apdat_.resCom_.seb[60].DrawFrame(g, VIEW_W / 2, top + 29 + 5, apdat_.resCom_.img, coinFrame, -1);
				}
				if (coinFrame > 0)
				{
					int coinX = apdat_.DrawNumImage(g, 21, string.Empty, value1_, string.Empty, VIEW_W / 2 + 2, top + 29, 0, 1);
					apdat_.resCom_.seb[93].DrawFrame(g, coinX - 17, top + 29 - 3, apdat_.resCom_.img, 0, -1);
					apdat_.resCom_.seb[88].DrawFrame(g, VIEW_W / 2, top - 9, apdat_.resCom_.img, 1, -1);
				}
				if (textFrame > 0)
				{
					string text = kairo.unity.util.StringUtil.Replace(LT("コインを<0>枚GET!!"), java.lang.JString.ValueOf(value1_));
					// The text is revealed by a clip height eased from 1 to 12 with span 20.
					g.ClipRect(0f, top + 69, VIEW_W, kairo.unity.graph.Graph.Easing(1, 12, 20, textFrame, 80), true);
					g.SetColor(AppData.COLOR_WHITE);
					g.DrawString(text, VIEW_W / 2, top + 69, 2);
					g.PopClip();
				}
				if (coinFrame > 0)
				{
					// Closing by touch 2 is allowed as soon as the coin appears, before the close
					// marker is shown.
					surface.GameView.AddTouch(2);
				}
				if (closeFrame > 0)
				{
					apdat_.resCom_.seb[8].Draw(g, left + boundingRect[2] - 10, top + boundingRect[3] - 10, apdat_.resCom_.img, -1);
				}
			}
			else
			{
				// Every type_ not handled above goes to _draw11.
				_draw11(g);
			}
		}
	}
}
