/*
 * Draws one frame of the sub-form for the window type held in type_: a two-step stage result
 * (score, rank and treasure panels, then a reward list), a rank-up panel listing raised maximums,
 * a continue-or-give-up prompt, two small confirmation windows, three TV-style stage scenes for
 * start, defeat and clear, a new-character reveal, a slot setup screen, a scrollable selection
 * list and a tabbed item list. The method only reads state such as frame_, frame2_, frame3_,
 * frame4_, step_, page_, select_, touchScroll_, value1_ and ary1_. It draws each screen back to
 * front and then registers that screen's touch regions through surface.GameView.AddTouch, so
 * regions exist only for screens drawn this frame. Types not matched here are passed on to _draw6.
 */
using System;
using java.lang;
using java.util;
using kairo.unity;
using kairo.unity.graph;
using kairo.unity.surface;
using kairo.unity.ui;
using kairo.unity.util;
using game;
using data;
using main;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Each branch below draws a complete screen. Render-mode and clip changes are paired
		/// inside a branch, so the next branch or _draw6 starts from mode (0,255,0) with no clip
		/// pushed by this method.
		/// </summary>
		private void _draw5(Graphics g)
		{
			// The flag is true only when a save exists and its ints[10] is nonzero. It turns on
			// the full-screen fill behind the stage result, and it lets the item list keep drawing
			// while this form is not the top form.
			bool enableAlpha = apdat_.save_ != null && apdat_.save_.ints[10] != 0;
			if (type_ == TYPE_STAGE_RESULT)
			{
				if (enableAlpha)
				{
					// Mode (1,128,127) is used for overlay fills throughout this method, and each
					// such fill is followed by a reset to (0,255,0), the mode all other drawing
					// here expects.
					g.SetRenderMode(1, 128, 127);
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(0f, 0f, (float)VIEW_W, (float)VIEW_H);
					g.SetRenderMode(0, 255, 0);
				}
				// Every phase value is derived from frame4_ with the same step of 10 and a
				// different index. The parts below test these values against zero, or against a
				// range for the title, to decide when they appear.
				int titleFrame = GetAnimationFrame(frame4_, 10, 1);
				int scoreSlideFrame = GetAnimationFrame(frame4_, 10, 3);
				int scoreFrame = GetAnimationFrame(frame4_, 10, 4);
				int expFrame = GetAnimationFrame(frame4_, 10, 5);
				int coinFrame = GetAnimationFrame(frame4_, 10, 6);
				int rankSlideFrame = GetAnimationFrame(frame4_, 10, 7);
				int treasureSlideFrame = GetAnimationFrame(frame4_, 10, 11);
				int treasureOpenFrame = GetAnimationFrame(frame4_, 10, 12);
				// Step 0 is the summary page with score, rank and treasure panels. Any other step
				// shows the reward list, whose close button depends on rewards still pending.
				if (step_ == 0)
				{
					int eventId = eventIds_[0];
					if (titleFrame > 0 && titleFrame < 20)
					{
						// The title sprite is drawn only while titleFrame is between 1 and 19
						// inclusive. Its y is half of VIEW_H minus 42, and x is the view centre.
						resEvents_[eventId].seb[0].DrawFrame(g, VIEW_W / 2, (VIEW_H - 42) / 2, resEvents_[eventId].img, 0, -1);
					}
					int scoreW = 271;
					int scoreH = 66;
					int scoreY = 34;
					// Graph.Easing is called with VIEW_W and 0 as its end values, and its result
					// is added to the centred x, so the panel rests centred when the offset
					// reaches 0. The rank and treasure panels use the same call, each with its own
					// phase.
					int scoreX = (VIEW_W - scoreW) / 2 + Graph.Easing(VIEW_W, 0, 10, scoreSlideFrame, 80);
					// The score panel, the rank panel, the treasure panel and the 2-pixel gaps add
					// up to 216 pixels starting from y 34. If that runs past VIEW_H, the whole
					// stack is lifted by the overrun. For example, with VIEW_H 200, scoreY becomes
					// 34 - 16 = 18, and the rank and treasure panels follow because their y is
					// derived from scoreY.
					if (scoreY + scoreH + 2 + 34 + 2 + 40 + 38 > VIEW_H)
					{
						scoreY -= scoreY + scoreH + 2 + 34 + 2 + 40 + 38 - VIEW_H;
					}
					// The array FillCaption returns is used as x, y, width and height. The
					// gradient is inset by one pixel on every side, so the caption's edge stays
					// visible around it.
					int[] panel = apdat_.FillCaption(g, scoreX, scoreY, scoreW, scoreH, Graphics.GetColorOfRGB(184, 235, 255));
					AppData.DrawGradation(g, panel[0] + 1, panel[1] + 1, panel[2] - 2, panel[3] - 2, Graphics.GetColorOfRGB(73, 144, 255), Graphics.GetColorOfRGB(30, 119, 255));
					int[] row;
					if (scoreFrame > 0)
					{
						// The score row is 16 pixels high and inset by 2 pixels from the left and
						// 3 from the top of the panel. The number positions are measured back from
						// the row's right edge.
						row = apdat_.FillCaption(g, panel[0] + 2, panel[1] + 3, panel[2] - 4, 16, Graphics.GetColorOfRGB(9, 57, 126));
						apdat_.resCom_.seb[112].DrawFrame(g, row[0] + 23, row[1] + 4, apdat_.resCom_.img, 0, -1);
						long score = apdat_.stageMap_.score_;
						apdat_.DrawNumImage(g, 16, string.Empty, score, string.Empty, row[0] + row[2] - 77, row[1] + row[3] / 2, 0, 36);
						// The gain is the stage map's score minus currentStage_.score_, drawn with
						// the plus prefix just right of the total. For example, 5400 against 5000
						// shows +400.
						long scoreGain = apdat_.stageMap_.score_ - apdat_.currentStage_.score_;
						apdat_.DrawNumImage(g, 21, AppData.NUM_PLUS, scoreGain, string.Empty, row[0] + row[2] - 72, row[1] + row[3] / 2, 0, 32);
					}
					if (expFrame > 0)
					{
						// The experience row and the coin row below it share the same x and width
						// and sit 17 pixels apart, a 16-pixel row plus a 1-pixel gap. Each row
						// appears only once its own phase is positive.
						row = apdat_.FillCaption(g, panel[0] + 73, panel[1] + 25, 124, 16, Graphics.GetColorOfRGB(9, 57, 126));
						apdat_.resCom_.seb[32].DrawFrame(g, row[0] + 8, row[1] + 3, apdat_.resCom_.img, 0, -1);
						int stageExp = apdat_.stageMap_.GetExp();
						apdat_.DrawNumConnmaImage(g, 21, string.Empty, stageExp, string.Empty, row[0] + row[2] - 10, row[1] + 3, 0, 4);
					}
					if (coinFrame > 0)
					{
						row = apdat_.FillCaption(g, panel[0] + 73, panel[1] + 25 + 17, 124, 16, Graphics.GetColorOfRGB(9, 57, 126));
						apdat_.resCom_.seb[92].DrawFrame(g, row[0] + 8, row[1] + 2, apdat_.resCom_.img, 0, -1);
						long coinValue = apdat_.stageMap_.GetCoinValue();
						apdat_.DrawNumConnmaImage(g, 21, string.Empty, coinValue, string.Empty, row[0] + row[2] - 10, row[1] + 3, 0, 4);
					}
					int rankW = scoreW;
					int rankH = 34;
					// The rank panel starts 2 pixels below the score panel and slides in with
					// rankSlideFrame.
					int rankY = scoreY + scoreH + 2;
					int rankX = (VIEW_W - rankW) / 2 + Graph.Easing(VIEW_W, 0, 10, rankSlideFrame, 80);
					panel = apdat_.FillCaption(g, rankX, rankY, rankW, rankH, Graphics.GetColorOfRGB(184, 235, 255));
					AppData.DrawGradation(g, panel[0] + 1, panel[1] + 1, panel[2] - 2, panel[3] - 2, Graphics.GetColorOfRGB(73, 144, 255), Graphics.GetColorOfRGB(30, 119, 255));
					int rank = apdat_.GetRank();
					apdat_.resCom_.seb[90].DrawFrame(g, panel[0] + 35, panel[1] + 6, apdat_.resCom_.img, 0, -1);
					// The rank number is placed after the seb[90] label. rankOffset is how far
					// that sprite's entry 4 exceeds 19, and entry 4 is used as a width for
					// centring elsewhere in this method. An entry of 27 pushes the number 8 pixels
					// right.
					int[] rankSprite = apdat_.resCom_.seb[90].GetSprite(0, 0);
					int rankOffset = rankSprite[4] - 19;
					apdat_.DrawNumImage(g, 21, string.Empty, (long)rank, string.Empty, panel[0] + 35 + 32 + rankOffset, panel[1] + 6 - 1, 0, 2);
					// While frame2_ is positive, the rank number above still shows the current
					// rank. The gauge and the remaining amount then use the previous rank, with
					// exp set to exactly that rank's threshold, so restExp is 0 and the gauge
					// reads full.
					if (frame2_ > 0)
					{
						rank--;
					}
					int exp = apdat_.GetExp();
					if (frame2_ > 0)
					{
						exp = apdat_.GetNextExp(rank);
					}
					long restExp = apdat_.GetNextExp(rank) - exp;
					// The remaining-exp text and its label are skipped at the maximum rank. The
					// value DrawNumImage returns is used as the number's left edge, and the label
					// is drawn nextW + 5 pixels to the left of it.
					if (rank < apdat_.GetMaxRank())
					{
						int numLeft = apdat_.DrawNumImage(g, 20, string.Empty, restExp, string.Empty, panel[0] + panel[2] - 33, panel[1] + 6, 0, 4);
						int[] nextSprite = apdat_.resCom_.seb[62].GetSprite(0, 0);
						int nextW = nextSprite[4];
						apdat_.resCom_.seb[62].DrawFrame(g, numLeft - nextW - 5, panel[1] + 6, apdat_.resCom_.img, 0, -1);
					}
					apdat_.DrawGaugeExp(g, panel[0] + panel[2] / 2, panel[1] + 17, exp, apdat_.GetNextExp(rank));
					// value4_ is shown as a plus amount over the centre of the gauge only when it
					// is positive.
					if (value4_ > 0)
					{
						apdat_.DrawNumImage(g, 21, AppData.NUM_PLUS, (long)value4_, string.Empty, panel[0] + panel[2] / 2, panel[1] + 17, 0, 34);
					}
					int treasureW = scoreW;
					int treasureH = 78;
					// The treasure panel sits 2 pixels below the rank panel. It is centred with
					// rankW, which equals scoreW and treasureW.
					int treasureY = rankY + rankH + 2;
					int treasureX = (VIEW_W - rankW) / 2 + Graph.Easing(VIEW_W, 0, 10, treasureSlideFrame, 80);
					panel = apdat_.FillCaption(g, treasureX, treasureY, treasureW, treasureH, Graphics.GetColorOfRGB(184, 235, 255));
					AppData.DrawGradation(g, panel[0] + 1, panel[1] + 1, panel[2] - 2, panel[3] - 2, Graphics.GetColorOfRGB(73, 144, 255), Graphics.GetColorOfRGB(30, 119, 255));
					// Cells are 36 pixels square on a 38-pixel horizontal pitch and a 37-pixel
					// vertical pitch.
					int cellW = 36;
					int cellH = 36;
					int cellStep = cellW + 2;
					// The list is read from position page_, so the 12 cells show list entries
					// page_ through page_ + 11.
					Vector<Treasure> treasureList = apdat_.stageMap_.GetTreasureList(0);
					// There are twelve cells in two rows of six. For i = 7, column 7 % 6 = 1 and
					// row 7 / 6 = 1, which gives x = panel x + 19 + 38 and y = panel y + 2 + 37. A
					// cell whose index runs past the list end is drawn as a plain filled square.
					for (int i = 0; i < 12; i++)
					{
						int index = i + page_;
						int cellX = panel[0] + 19 + i % 6 * cellStep;
						int cellY = panel[1] + 2 + i / 6 * (cellH + 1);
						if (index >= treasureList.Size())
						{
							g.SetColor(60, 72, KICHI_SOUBI_LIST_W);
							g.FillRect(cellX, cellY, cellW, cellH);
						}
						else
						{
							int[] box = apdat_.FillCaption2(g, cellX, cellY, cellW, cellH, Graphics.GetColorOfRGB(224, 194, 22), Graphics.GetColorOfRGB(255, 233, 96));
							// Opening is staggered by 10 per cell. With treasureOpenFrame at 35,
							// cells 0, 1 and 2 get 35, 25 and 15 and show box frame 3. Cell 3 gets
							// 5 and stays on frame 1.
							int openFrame = treasureOpenFrame - i * 10;
							int boxFrame = 1;
							if (openFrame > 10)
							{
								boxFrame = 3;
							}
							// The box sprite is anchored 7 pixels below the cell bottom and
							// clipped to the cell's inner area, so only the part inside the border
							// shows.
							g.ClipRect(box[0] + 1, box[1] + 1, box[2] - 2, box[3] - 2, true);
							apdat_.resCom_.seb[103].DrawFrame(g, cellX + cellW / 2, cellY + cellH + 7, apdat_.resCom_.img, boxFrame, -1);
							g.PopClip();
							// The contents are drawn only once the box shows frame 3.
							if (boxFrame == 3)
							{
								Treasure treasure = treasureList.ElementAt(index);
								ItemData itemData = null;
								EquipData equipData = null;
								// A plain treasure names an item directly through value_. A rare
								// treasure uses value_ as an index into its equipment's
								// rareExecScript_ and reads that script's first entry: 9 selects
								// an item and 19 selects an equipment, both by the second entry.
								// With any other first entry both stay null, and the cell shows
								// only the open box.
								if (!treasure.rare_)
								{
									itemData = apdat_.itemData_[treasure.value_];
								}
								else
								{
									int rareIndex = treasure.value_;
									int[] script = apdat_.equipData_[treasure.equipId_].rareExecScript_[rareIndex];
									if (script[0] == 9)
									{
										itemData = apdat_.itemData_[script[1]];
									}
									if (script[0] == 19)
									{
										equipData = apdat_.equipData_[script[1]];
									}
								}
								if (itemData != null)
								{
									// Items of type_ 1 get a name strip across the cell's bottom
									// 10 pixels, drawn in mode (1,128,127). Other items, and
									// equipment, get frame 1 of seb[26] near the bottom instead.
									if (itemData.type_ == 1)
									{
										itemData.Draw(g, cellX, cellY);
										g.SetColor(AppData.COLOR_WHITE);
										g.SetRenderMode(1, 128, 127);
										int[] caption = apdat_.FillCaption(g, cellX, cellY + cellH - 1 - 10, cellW, 10, AppData.COLOR_WHITE);
										TextLayout.Draw(g, itemData.name_, (float)caption[0], (float)caption[1], (float)caption[2], (float)caption[3], AppData.COLOR_BLACK, 0, 34);
										g.SetRenderMode(0, 255, 0);
									}
									else
									{
										itemData.Draw(g, cellX, cellY);
										apdat_.resCom_.seb[26].DrawFrame(g, box[0] + box[2] / 2, box[1] + box[3] - 11, apdat_.resCom_.img, 1, -1);
									}
								}
								else if (equipData != null)
								{
									// Equipment is centred in the cell and then shifted by its own
									// offX_ and offY_.
									equipData.Draw(g, cellX + cellW / 2 + equipData.offX_, cellY + cellH / 2 + equipData.offY_);
									apdat_.resCom_.seb[26].DrawFrame(g, box[0] + box[2] / 2, box[1] + box[3] - 11, apdat_.resCom_.img, 1, -1);
								}
							}
						}
					}
					// The empty message spans the whole treasure panel and is drawn over the
					// twelve blank cells.
					if (treasureList.Size() == 0)
					{
						TextLayout.Draw(g, LT("獲得物はありませんでした"), (float)panel[0], (float)panel[1], (float)panel[2], (float)panel[3], AppData.COLOR_WHITE, 0, 34);
					}
					// The summary page registers only AddTouch(2) and has no button rectangle.
					surface.GameView.AddTouch(2);
				}
				else
				{
					int gaugeW = 102;
					int gaugeH = 13;
					int headerW = 220;
					int headerH = 24;
					int headerX = (VIEW_W - headerW) / 2;
					// Each reward entry is an int array. Element 0 indexes equipData_ for the
					// row's body and gauge, and element 1 decides whether the list can be closed.
					Vector<int[]> rewardList = apdat_.reward_equip_list_;
					// canClose stays true until frame3_ passes 10. After that it becomes false
					// while any entry's element 1 is positive. While false, the list gets no drag
					// region, the close button gets no touch, and AddTouch(2) is registered in its
					// place.
					bool canClose = true;
					if (frame3_ > 10)
					{
						for (int i = 0; i < rewardList.Size(); i++)
						{
							int[] reward = rewardList.ElementAt(i);
							if (reward[1] > 0)
							{
								canClose = false;
							}
						}
					}
					int[] header = apdat_.FillCaption(g, headerX, 3, headerW, headerH, Graphics.GetColorOfRGB(184, 235, 255));
					AppData.DrawGradation(g, header[0] + 1, header[1] + 1, header[2] - 2, header[3] - 2, Graphics.GetColorOfRGB(73, 144, 255), Graphics.GetColorOfRGB(30, 119, 255));
					TextLayout.Draw(LF("10,,"), g, LT("友情ﾎﾟｲﾝﾄ獲得"), (float)header[0], (float)header[1], (float)header[2], (float)header[3], AppData.COLOR_WHITE, 0, 34);
					// The same icon is drawn at both ends of the header, 24 and 181 pixels from
					// its left edge.
					apdat_.resCom_.seb[195].DrawFrame(g, header[0] + 44 - 20, header[1] + 4, apdat_.resCom_.img, 0, -1);
					apdat_.resCom_.seb[195].DrawFrame(g, header[0] + 161 + 20, header[1] + 4, apdat_.resCom_.img, 0, -1);
					int listTop = STAGE_RESULT_LIST_TOP;
					int listX = (VIEW_W - 271) / 2;
					int contentsH = 1;
					// listViewH_, GetLinesNum(), numElements_, numMaxViewW_ and numMaxViewH_ are
					// read only after ScrollList(30, ...) has run for this frame.
					ScrollList(30, contentsH, false, false);
					int dy = 0;
					int viewH = listViewH_;
					int linesNum = GetLinesNum();
					// The content height counts the 31-pixel row pitch minus the last gap, so 4
					// lines give 4 × 31 - 1 = 123.
					int contentsHeight = linesNum * 31 - 1;
					// The scroll bar appears only when there are more elements than the
					// numMaxViewW_ × numMaxViewH_ visible cells. Row y has touchScroll_ added to
					// it, so content moved up by N pixels has a touchScroll_ of -N, and the bar is
					// given -touchScroll_.
					if (numElements_ > numMaxViewW_ * numMaxViewH_)
					{
						apdat_.DrawVerticalScroll00(g, listX + 271 + 1, listTop, 8, viewH + dy, -touchScroll_, contentsHeight, viewH);
					}
					g.ClipRect(0f, (float)listTop, (float)VIEW_W, (float)listViewH_, true);
					if (canClose)
					{
						// On the first touch of 17, the drag region covers a 2000-pixel square
						// starting at -1000, so a drag is caught anywhere. Otherwise the region is
						// the list area, 542 pixels wide, which is twice the 271-pixel row width.
						if (view_.CheckFirstTouch(17))
						{
							surface.GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(32));
						}
						else
						{
							surface.GameView.AddTouch(g, 17, listX, listTop, 542, viewH, 0, TouchOption.Drag(1, 1).Flag(1));
						}
					}
					// At least five rows are drawn even when there are fewer entries. Rows with no
					// reward are drawn in mode (0,128,127) as empty frames. For k = 3 with
					// numMaxViewW_ = 1, the row sits at x = listX and y = listTop + 93 +
					// touchScroll_.
					for (int k = 0; k < numElements_ || k < 5; k++)
					{
						int rowX = listX + k % numMaxViewW_ * 271;
						int rowY = listTop + k / numMaxViewW_ * 31 + touchScroll_;
						if (k >= rewardList.Size())
						{
							g.SetRenderMode(0, 128, 127);
						}
						int[] rowBox = apdat_.FillCaption(g, rowX, rowY, 271, 30, Graphics.GetColorOfRGB(184, 235, 255));
						AppData.DrawGradation(g, rowBox[0] + 1, rowBox[1] + 1, rowBox[2] - 2, rowBox[3] - 2, Graphics.GetColorOfRGB(73, 144, 255), Graphics.GetColorOfRGB(30, 119, 255));
						if (k >= rewardList.Size())
						{
							g.SetRenderMode(0, 255, 0);
						}
						if (k < rewardList.Size())
						{
							int[] reward = rewardList.ElementAt(k);
							EquipData equipData = apdat_.equipData_[reward[0]];
							// The body is clipped to its row, minus 2 pixels at the bottom, so it
							// cannot spill into the next row. The x and y are adjusted by the
							// equipment's own eye offsets.
							g.ClipRect(rowBox[0], rowBox[1], rowBox[2], rowBox[3] - 2, true);
							equipData.DrawBattleBody(g, rowBox[0] + 16 - equipData.GetBattleBodyEyeX(), rowBox[1] + 12 + equipData.GetBattleBodyEyeY() + 12, 21, 0);
							g.PopClip();
							g.SetColor(78, 78, 126);
							// A darker rectangle, offset by one pixel down and right, is filled
							// behind the gauge before the gauge itself is drawn.
							g.FillRect(rowBox[0] + 89 + 1, rowBox[1] + 8 + 1, gaugeW, gaugeH);
							// The gauge measures yuujyouPoint_ against 1000. Its returned
							// rectangle anchors the icon, the gain from list2_[k] to its right,
							// and the percent text to its left.
							int[] gauge = apdat_.DrawFillGaugeBarGradation(g, rowBox[0] + 89, rowBox[1] + 8, gaugeW, gaugeH, (long)equipData.yuujyouPoint_, 1000L, Graphics.GetColorOfRGB(230, 230, 230), Graphics.GetColorOfRGB(255, 163, 252), Graphics.GetColorOfRGB(238, 113, 233), Graphics.GetColorOfRGB(230, 230, 230));
							apdat_.resCom_.seb[195].DrawFrame(g, gauge[0] + gauge[2] + 6, rowBox[1] + 7, apdat_.resCom_.img, 0, -1);
							apdat_.DrawNumImage(g, 21, AppData.NUM_PLUS, (long)list2_[k], string.Empty, gauge[0] + gauge[2] + 24, rowBox[1] + rowBox[3] / 2, 0, 33);
							g.SetColor(AppData.COLOR_WHITE);
							// The percent is points / 10 with one decimal place, so 735 points
							// show as 73.5%.
							string percent = StringUtil.Replace("<0>%", (equipData.yuujyouPoint_ / 10f).ToString("0.0"));
							g.DrawString(percent, gauge[0] - 5, rowBox[1] + rowBox[3] / 2, 36);
							// The seb[60] effect plays over the gauge centre from frame3_ 5
							// onward, one sprite frame per frame3_ step, and stops once it passes
							// the sprite's last frame.
							if (frame3_ >= 5)
							{
								int effectFrame = frame3_ - 5;
								if (effectFrame < apdat_.resCom_.seb[60].GetMaxFrame())
								{
									apdat_.resCom_.seb[60].DrawFrame(g, gauge[0] + gauge[2] / 2, gauge[1] + gauge[3] / 2, apdat_.resCom_.img, effectFrame, -1);
								}
							}
						}
					}
					g.PopClip();
					int buttonW = 120;
					int buttonH = 28;
					// The close button is centred 2 pixels above the bottom. The value it returns
					// is its rectangle, used for the touch region below.
					int[] button = apdat_.DrawCommandButton01(g, LT("閉じる"), (float)((VIEW_W - buttonW) / 2), (float)(VIEW_H - buttonH - 2), (float)buttonW, (float)buttonH);
					if (canClose)
					{
						surface.GameView.AddTouch(g, 35, button[0], button[1], button[2], button[3], 131072, TouchOption.Create().Margin(0, 0, 0, 0));
					}
					else
					{
						surface.GameView.AddTouch(2);
					}
				}
			}
			else if (type_ == TYPE_HONBU_LEVEL_UP)
			{
				int eventId = eventIds_[0];
				int centerX = VIEW_W / 2;
				int bottomY = VIEW_H;
				// The event's seb[0] is anchored at the bottom centre and seb[1] at y 20.
				resEvents_[eventId].seb[0].DrawFrame(g, centerX, bottomY, resEvents_[eventId].img, 0, -1);
				resEvents_[eventId].seb[1].DrawFrame(g, centerX, 20f, resEvents_[eventId].img, 0, -1);
				string maxText = string.Empty;
				string valueText = string.Empty;
				string recoverText = LT("スタミナとお肉が回復しました!");
				int captionH = 32;
				// The previous maxima come from rank - 1. Each of money, research points and cost
				// that differs from the current maximum adds one 14-pixel line to the caption and
				// one line to both texts. The base is 32, so all three changing gives 74.
				long prevMoneyMax = apdat_.GetMoneyMax(apdat_.GetRank() - 1);
				int prevResearchPointMax = apdat_.GetResearchPointMax(apdat_.GetRank() - 1);
				int prevCostMax = apdat_.GetCostMax(apdat_.GetRank() - 1);
				if (apdat_.GetMoneyMax() != prevMoneyMax)
				{
					captionH += 14;
					maxText += LT("<co=69,183,255>最大値UP</co>");
					// The old and new values are joined with a tab and passed together as the
					// replacement for <0> and <1>. Money values are comma-separated; the other two
					// are not.
					valueText += StringUtil.Replace(LT("<co=123,123,0><0></co> → <co=255,255,0><1></co>"), AppData.CommaSeparate(prevMoneyMax) + "\t" + AppData.CommaSeparate(apdat_.GetMoneyMax()));
				}
				if (apdat_.GetResearchPointMax() != prevResearchPointMax)
				{
					captionH += 14;
					// Every line after the first is preceded by a newline, which keeps maxText and
					// valueText on the same line count. maxText uses " \n" as its separator and
					// valueText uses "\n".
					if (java.lang.StringEx.Length(maxText) > 0)
					{
						maxText += " \n";
					}
					maxText += LT("<co=69,183,255>最大値UP</co>");
					if (java.lang.StringEx.Length(valueText) > 0)
					{
						valueText += "\n";
					}
					valueText += StringUtil.Replace(LT("<co=123,123,0><0></co> → <co=255,255,0><1></co>"), prevResearchPointMax + "\t" + apdat_.GetResearchPointMax());
				}
				if (apdat_.GetCostMax() != prevCostMax)
				{
					captionH += 14;
					if (java.lang.StringEx.Length(maxText) > 0)
					{
						maxText += " \n";
					}
					maxText += LT("<co=69,183,255>最大値UP</co>");
					if (java.lang.StringEx.Length(valueText) > 0)
					{
						valueText += "\n";
					}
					valueText += StringUtil.Replace(LT("<co=123,123,0><0></co> → <co=255,255,0><1></co>"), prevCostMax + "\t" + apdat_.GetCostMax());
				}
				// The box is centred horizontally, and its top sits 7 pixels above the centre of a
				// 40-pixel band, with captionH as its height.
				int[] box = apdat_.FillCaption2(g, (VIEW_W - 220) / 2, (VIEW_H - 40) / 2 - 7, 220f, captionH, AppData.COLOR_WHITE, AppData.COLOR_BLACK);
				// The clip height moves from 0 to the box height through Graph.Easing over 20
				// steps of frame_, so the texts and icons are revealed within that height.
				int openH = Graph.Easing(0, box[3], 20, frame_, 0);
				g.ClipRect(box[0], box[1], box[2], openH, true);
				TextLayout.Draw(g, maxText, (float)(box[0] + 57), (float)(box[1] + 8), (float)(box[2] - 12), (float)(box[3] - 8), AppData.COLOR_WHITE, 2, 17);
				TextLayout.Draw(g, valueText, (float)(box[0] + 6), (float)(box[1] + 8), (float)(box[2] - 12), (float)(box[3] - 8), AppData.COLOR_WHITE, 2, 20);
				// The recovery line is always drawn in the last 21 pixels of the box, whichever
				// maximums changed.
				TextLayout.Draw(g, recoverText, (float)(box[0] + 6), (float)(box[1] + box[3] - 21), (float)(box[2] - 12), 18f, AppData.COLOR_WHITE, 0, 34);
				// iconRow advances only for maxima that changed, so each icon lands on the same
				// 14-pixel line as its text. The +1, -1 and +2 y values and the x of 4 for the
				// cost icon are per-sprite placements.
				int iconRow = 0;
				if (apdat_.GetMoneyMax() != prevMoneyMax)
				{
					apdat_.resCom_.seb[92].DrawFrame(g, box[0] + 22, box[1] + 8 + 1 + 14 * iconRow++, apdat_.resCom_.img, 0, -1);
				}
				if (apdat_.GetResearchPointMax() != prevResearchPointMax)
				{
					apdat_.resCom_.seb[50].DrawFrame(g, box[0] + 22, box[1] + 8 - 1 + 14 * iconRow++, apdat_.resCom_.img, 0, -1);
				}
				if (apdat_.GetCostMax() != prevCostMax)
				{
					apdat_.resCom_.seb[59].DrawFrame(g, box[0] + 4, box[1] + 8 + 2 + 14 * iconRow++, apdat_.resCom_.img, 0, -1);
				}
				g.PopClip();
				// Here ary1_ holds Human objects. The first one is drawn at x = centre - 52, and
				// each following one 26 pixels further right, all 36 pixels above the bottom.
				for (int l = 0; l < ((Vector<object>)ary1_).Size(); l++)
				{
					Human human = (Human)((Vector<object>)ary1_).ElementAt(l);
					int x = VIEW_W / 2 - 65 + 26 * l + 13;
					int y = VIEW_H - 36;
					int faceNo = 21;
					// frame_ / 10 % 2 switches the face every 10 frames: frame_ 0–9 uses 77, and
					// 10–19 uses 21.
					if (frame_ / 10 % 2 == 0)
					{
						faceNo = 77;
					}
					human.Draw(g, x, y, faceNo, 0, 2, -1, (int[])null);
				}
				// One looping index, frame_ modulo the frame count of seb[41], drives both seb[41]
				// and seb[42], drawn 100 pixels either side of the centre.
				int frame = frame_ % apdat_.resCom_.seb[41].GetMaxFrame();
				apdat_.DrawSebScale2(g, (float)(centerX - 100), (float)VIEW_H, apdat_.resCom_.seb[41], frame, DLGID_TICKET, (Vector<Matrix>)null, (int[])null);
				apdat_.DrawSebScale2(g, (float)(centerX + 100), (float)VIEW_H, apdat_.resCom_.seb[42], frame, DLGID_TICKET, (Vector<Matrix>)null, (int[])null);
				surface.GameView.AddTouch(2);
			}
			else if (type_ == TYPE_CONFIRM_CONTINUE)
			{
				int noiseFrame = GetAnimationFrame(frame_, 10, 1);
				int touchFrame = GetAnimationFrame(frame_, 10, 3);
				// This screen fills the whole view with a dark background first, then draws the TV
				// frame from the event's seb[1] over it.
				g.SetColor(16, 37, 76);
				g.FillRect(0f, 0f, (float)VIEW_W, (float)VIEW_H);
				int eventId = eventIds_[0];
				DrawTVWaku(g, 0, 0, VIEW_W, VIEW_H, resEvents_[eventId].seb[1]);
				string message = LT("敗北・・・");
				// The time-out text replaces the defeat text when a current stage exists and its
				// remaining seconds are zero or less.
				if (apdat_.currentStage_ != null && apdat_.currentStage_.GetRestSecond() <= 0L)
				{
					message = LT("時間切れ・・・");
				}
				AppData.DrawString(g, message, (float)(VIEW_W / 2), 48f, AppData.COLOR_WHITE, 34, 30);
				// Both buttons take their size from the bounding rect of sprite 17. Their touch
				// regions are added only once touchFrame is positive, and the second button's
				// touch value is one higher than the first's so the two can be told apart.
				int buttonW = apdat_.resInterface_.seb[17].GetBoundingRect()[2];
				int buttonH = apdat_.resInterface_.seb[17].GetBoundingRect()[3];
				apdat_.resInterface_.seb[17].DrawFrame(g, (VIEW_W - buttonW) / 2, 90f, apdat_.resInterface_.img, 0, -1);
				if (touchFrame > 0)
				{
					surface.GameView.AddTouch(g, 40, (VIEW_W - buttonW) / 2, 90, buttonW, buttonH, 131072, TouchOption.Create(4).Margin(0, 0, 0, 0));
				}
				TextLayout.Draw(g, LT("復活する"), (float)((VIEW_W - buttonW) / 2), 95f, (float)buttonW, 12f, AppData.COLOR_BLACK, 0, 34);
				// The number 100 and the seb[93] icon are drawn centred under the first button's
				// label.
				apdat_.DrawNumImage(g, 4, string.Empty, 100L, string.Empty, VIEW_W / 2 + 1, 109, 0, 1);
				apdat_.resCom_.seb[93].DrawFrame(g, VIEW_W / 2 - 18, 107f, apdat_.resCom_.img, 0, -1);
				apdat_.resInterface_.seb[17].DrawFrame(g, (VIEW_W - buttonW) / 2, 131f, apdat_.resInterface_.img, 0, -1);
				if (touchFrame > 0)
				{
					surface.GameView.AddTouch(g, 40, (VIEW_W - buttonW) / 2, 131, buttonW, buttonH, 131073, TouchOption.Create(4).Margin(0, 0, 0, 0));
				}
				TextLayout.Draw(g, LT("諦める…"), (float)((VIEW_W - buttonW) / 2), 131f, (float)buttonW, (float)buttonH, AppData.COLOR_RED, 0, 34);
				TextLayout.Draw(g, LT("※獲得していたお宝も失います"), (float)(VIEW_W / 2 - 100), 168f, 200f, 14f, AppData.COLOR_GRAY, 0, 34);
				resEvents_[eventId].seb[6].DrawFrame(g, VIEW_W / 2, VIEW_H - 4, resEvents_[eventId].img, 0, -1);
				resEvents_[eventId].seb[7].DrawFrame(g, VIEW_W / 2 + 142, VIEW_H - 5, resEvents_[eventId].img, 0, -1);
				g.SetColor(Graphics.GetColorOfRGB(60, 60, 60));
				g.DrawString(LT("LIVE"), VIEW_W - 28, 26f, 4);
				// This overlay covers the area inside a 20-pixel border. At noiseFrame 0, a grey
				// gradient hides everything. From 1 to 6, a 24-pixel band made of two mirrored
				// 12-pixel gradients is added, its y from Graph.Easing between 20 and VIEW_H over
				// 6 steps. From 7 to 10 the area is filled white, and from 11 to 14 black in mode
				// (1,128,127). From 15 on nothing is drawn, so the scene shows.
				if (noiseFrame == 0)
				{
					AppData.DrawGradation(g, 20f, 20f, VIEW_W - 40, VIEW_H - 39, Graphics.GetColorOfRGB(156, 156, 156), Graphics.GetColorOfRGB(79, 79, 79));
				}
				else if (noiseFrame <= 6)
				{
					AppData.DrawGradation(g, 20f, 20f, VIEW_W - 40, VIEW_H - 39, Graphics.GetColorOfRGB(156, 156, 156), Graphics.GetColorOfRGB(79, 79, 79));
					int noiseY = Graph.Easing(20, VIEW_H, 6, noiseFrame, 0);
					// The band is clipped to the inner area, because its y can run past the bottom
					// edge.
					g.ClipRect(20f, 20f, VIEW_W - 40, VIEW_H - 39, true);
					AppData.DrawGradation(g, 20f, noiseY, VIEW_W - 40, 12f, Graphics.GetColorOfRGB(176, 174, 158), Graphics.GetColorOfRGB(255, 246, 181));
					AppData.DrawGradation(g, 20f, noiseY + 12, VIEW_W - 40, 12f, Graphics.GetColorOfRGB(255, 246, 181), Graphics.GetColorOfRGB(176, 174, 158));
					g.PopClip();
				}
				else if (noiseFrame <= 10)
				{
					g.SetColor(AppData.COLOR_WHITE);
					g.FillRect(20f, 20f, VIEW_W - 40, VIEW_H - 39);
				}
				else if (noiseFrame <= 14)
				{
					g.SetRenderMode(1, 128, 127);
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(20f, 20f, VIEW_W - 40, VIEW_H - 39);
					g.SetRenderMode(0, 255, 0);
				}
			}
			else if (type_ == TYPE_STAGE_CANCEL)
			{
				// The window is 250 by 179. The returned wnd array is read through the WNDRET_
				// indexes for the box and outer edges.
				int windowFlag = MyFormBase.WNDFLAG_BOX;
				int[] wnd = DrawWindow(g, 250, 179, LT("確認"), 8, 28, 42, 0, windowFlag);
				AppData.DrawStringShadow(g, LT("本当にあきらめますか？"), 120f, (float)(wnd[MyFormBase.WNDRET_BOX_TOP] + wnd[MyFormBase.WNDRET_BOX_HEIGHT] / 2), AppData.COLOR_BLACK, AppData.COLOR_GRAY, 34);
				AppData.DrawString(g, LT("※獲得していたお宝も失います"), 120f, wnd[MyFormBase.WNDRET_BOX_TOP] + 90, AppData.COLOR_GRAY, 2, 9);
				// The buttons are centred on the window: x = middle - (count - 1) × 100 / 2 + m ×
				// 100, so two buttons sit at middle - 50 and middle + 50. Each returns 131072 | m,
				// so its index can be recovered.
				int buttonStep = 100;
				int buttonY = wnd[MyFormBase.WNDRET_BOTTOM] - 35;
				for (int m = 0; m < selectButtons_.Length; m++)
				{
					int x = wnd[MyFormBase.WNDRET_LEFT] + wnd[MyFormBase.WNDRET_WIDTH] / 2 - (selectButtons_.Length - 1) * buttonStep / 2 + m * buttonStep;
					AddCommandButtonSmallCenter(g, x, buttonY, selectButtons_[m], 131072 | m);
				}
			}
			else if (type_ == TYPE_CONFIRM_STAMINA_KAIHUKU)
			{
				int windowFlag = MyFormBase.WNDFLAG_BOX;
				int[] wnd = DrawWindow(g, 250, 149, LT("確認"), 8, 28, 42, 0, windowFlag);
				// The <0> slot in the message is filled with the number 100.
				string message = StringUtil.Replace(LT("スタミナが足りません…\nコイン<0>枚で\n回復しますか？"), JString.ValueOf(100));
				AppData.DrawTextLayoutShadow(g, message, (float)wnd[MyFormBase.WNDRET_BOX_LEFT], (float)wnd[MyFormBase.WNDRET_BOX_TOP], (float)wnd[MyFormBase.WNDRET_BOX_WIDTH], (float)wnd[MyFormBase.WNDRET_BOX_HEIGHT], AppData.COLOR_BLACK, AppData.COLOR_GRAY, 4, 34);
				int buttonStep = 100;
				int buttonY = wnd[MyFormBase.WNDRET_BOTTOM] - 35;
				string[] labels = new string[2]
				{
					LT("戻る"),
					LT("回復")
				};
				for (int n = 0; n < selectButtons_.Length; n++)
				{
					// The x values use the same centring formula as the cancel window, with
					// labels.Length as the count. The button values are 131072 | n.
					int x = wnd[MyFormBase.WNDRET_LEFT] + wnd[MyFormBase.WNDRET_WIDTH] / 2 - (labels.Length - 1) * buttonStep / 2 + n * buttonStep;
					AddCommandButtonSmallCenter(g, x, buttonY, labels[n], 131072 | n);
				}
			}
			else if (type_ == TYPE_STAGE_START)
			{
				int noiseFrame = GetAnimationFrame(frame_, 10, 1);
				int talkFrame = GetAnimationFrame(frame_, 10, 3);
				int eventId = eventIds_[0];
				// A sky gradient is drawn first. Then seb[9] is repeated down both sides, filling
				// the width outside a central 260-pixel area.
				AppData.DrawGradation(g, 0f, 20f, VIEW_W, VIEW_H - 36, Graphics.GetColorOfRGB(84, 172, 236), Graphics.GetColorOfRGB(255, 255, 255));
				apdat_.DrawSebRepeat(g, 0, 0, resEvents_[eventId].seb[9], 0, (VIEW_W - 260) / 2, VIEW_H);
				apdat_.DrawSebRepeat(g, VIEW_W - (VIEW_W - 260) / 2, 0, resEvents_[eventId].seb[9], 0, (VIEW_W - 260) / 2, VIEW_H);
				DrawTVWaku(g, 0, 0, VIEW_W, VIEW_H, resEvents_[eventId].seb[1]);
				// This table is read from seb[4] frame 0. Entry 0's items 4 and 5 centre the
				// frame. Entry 2's items 6 and 7 give the offset and items 4 and 5 the size of the
				// inner area, which clips the background and characters. Entry 1 gives the
				// rectangle for the title caption.
				int[][] sprites = resEvents_[eventId].seb[4].GetSprites(0);
				int baseX = (VIEW_W - sprites[0][4]) / 2;
				int baseY = (VIEW_H - sprites[0][5]) / 2;
				resEvents_[eventId].seb[4].DrawFrame(g, baseX, baseY, resEvents_[eventId].img, 0, -1);
				g.ClipRect(baseX + sprites[2][6], baseY + sprites[2][7], sprites[2][4], sprites[2][5], true);
				// Two background pieces are drawn 120 pixels apart, anchored 50 pixels below the
				// inner area's bottom.
				apdat_.resStageBG_.seb[2].DrawFrame(g, baseX + sprites[2][6], baseY + sprites[2][7] + sprites[2][5] + 50, apdat_.resStageBG_.img, 0, -1);
				apdat_.resStageBG_.seb[2].DrawFrame(g, baseX + sprites[2][6] + 120, baseY + sprites[2][7] + sprites[2][5] + 50, apdat_.resStageBG_.img, 0, -1);
				StageData stageData = apdat_.stageData_[value1_];
				int enemyCount = 0;
				EquipData[][] enemyList = stageData.GetEnemyList();
				EquipData bossEquipData = stageData.GetBossEquipData();
				int enemyX = baseX + 178;
				int groundY = baseY + 116;
				int enemyStep = 20;
				// A type_ 0 stage draws its boss at the rightmost position first. Then the first
				// member of each enemy group is drawn, from the last group backwards, stepping 20
				// pixels left each time and stopping after two groups. The boss does not count
				// toward that limit here.
				if (stageData.type_ == 0)
				{
					bossEquipData.DrawBattleBody(g, enemyX, groundY, 22, 0);
					enemyX -= enemyStep;
				}
				for (int e = enemyList.Length - 1; e >= 0; e--)
				{
					enemyList[e][0].DrawBattleBody(g, enemyX, groundY, 150, 0);
					enemyCount++;
					enemyX -= enemyStep;
					if (enemyCount >= 2)
					{
						break;
					}
				}
				int memberX = baseX + 100;
				// Party members start at baseX + 100 and step 16 pixels left, so they face the
				// enemies across the inner area.
				for (int i = 0; i < apdat_.editResidents_[0].Size(); i++)
				{
					Human human = apdat_.editResidents_[0].ElementAt(i);
					human.Draw(g, memberX, groundY, 149, 0, (int[])null);
					memberX -= 16;
				}
				g.PopClip();
				int[] caption = apdat_.FillCaption3(g, baseX + sprites[1][6], baseY + sprites[1][7], sprites[1][4], sprites[1][5], Graphics.GetColorOfRGB(255, 228, 82), Graphics.GetColorOfRGB(241, 162, 138), Graphics.GetColorOfRGB(255, 250, 211));
				string title = StringUtil.Replace(LT("<0>　第<1>話"), stageData.GetStageGroupData().GetName() + "\t" + JString.ValueOf(stageData.GetStageIndex() + 1));
				TextLayout.Draw(g, title, (float)(caption[0] + 4), (float)caption[1], (float)(caption[2] - 8), (float)caption[3], AppData.COLOR_BLACK, 0, 34);
				AppData.DrawStringBold(g, LT("スタート！！"), (float)(caption[0] + caption[2] / 2), (float)(caption[1] + caption[3] + 10), AppData.COLOR_BLUE, AppData.COLOR_WHITE, 2, 18, false);
				resEvents_[eventId].seb[5].DrawFrame(g, VIEW_W / 2 - 14, VIEW_H - 19, resEvents_[eventId].img, 0, -1);
				// The speech bubble appears once talkFrame is positive, and the tap-to-continue
				// touch is registered from the same point, at the end of this branch.
				if (talkFrame > 0)
				{
					apdat_.DrawFukidashiString(g, (float)(VIEW_W - 46 - (VIEW_W - 360) / 2), (float)(VIEW_H - 35), textLay_, 0f, (float)VIEW_W, 0f, 0f);
				}
				g.SetColor(AppData.COLOR_BLACK);
				g.DrawString("LIVE", VIEW_W - 28, 26f, 4);
				// The same noise sequence as the continue screen is drawn over the scene, as a
				// fade-in.
				if (noiseFrame == 0)
				{
					AppData.DrawGradation(g, 20f, 20f, VIEW_W - 40, VIEW_H - 39, Graphics.GetColorOfRGB(156, 156, 156), Graphics.GetColorOfRGB(79, 79, 79));
				}
				else if (noiseFrame <= 6)
				{
					AppData.DrawGradation(g, 20f, 20f, VIEW_W - 40, VIEW_H - 39, Graphics.GetColorOfRGB(156, 156, 156), Graphics.GetColorOfRGB(79, 79, 79));
					int noiseY = Graph.Easing(20, VIEW_H, 6, noiseFrame, 0);
					g.ClipRect(20f, 20f, VIEW_W - 40, VIEW_H - 39, true);
					AppData.DrawGradation(g, 20f, noiseY, VIEW_W - 40, 12f, Graphics.GetColorOfRGB(176, 174, 158), Graphics.GetColorOfRGB(255, 246, 181));
					AppData.DrawGradation(g, 20f, noiseY + 12, VIEW_W - 40, 12f, Graphics.GetColorOfRGB(255, 246, 181), Graphics.GetColorOfRGB(176, 174, 158));
					g.PopClip();
				}
				else if (noiseFrame <= 10)
				{
					g.SetColor(AppData.COLOR_WHITE);
					g.FillRect(20f, 20f, VIEW_W - 40, VIEW_H - 39);
				}
				else if (noiseFrame <= 14)
				{
					g.SetRenderMode(1, 128, 127);
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(20f, 20f, VIEW_W - 40, VIEW_H - 39);
					g.SetRenderMode(0, 255, 0);
				}
				resEvents_[eventId].seb[6].DrawFrame(g, VIEW_W / 2, VIEW_H - 4, resEvents_[eventId].img, 0, -1);
				// seb[6] is always drawn, while seb[7] is drawn only once noiseFrame is positive.
				if (noiseFrame > 0)
				{
					resEvents_[eventId].seb[7].DrawFrame(g, VIEW_W / 2 + 142, VIEW_H - 5, resEvents_[eventId].img, 0, -1);
				}
				if (talkFrame > 0)
				{
					surface.GameView.AddTouch(2);
				}
			}
			else if (type_ == TYPE_STAGE_FAILE)
			{
				int noiseFrame = GetAnimationFrame(frame_, 10, 1);
				int fadeFrame = GetAnimationFrame(frame_, 10, 4);
				int touchFrame = GetAnimationFrame(frame_, 10, 6);
				int eventId = eventIds_[0];
				AppData.DrawGradation(g, 0f, 20f, VIEW_W, VIEW_H - 36, Graphics.GetColorOfRGB(84, 172, 236), Graphics.GetColorOfRGB(255, 255, 255));
				apdat_.DrawSebRepeat(g, 0, 0, resEvents_[eventId].seb[9], 0, (VIEW_W - 260) / 2, VIEW_H);
				apdat_.DrawSebRepeat(g, VIEW_W - (VIEW_W - 260) / 2, 0, resEvents_[eventId].seb[9], 0, (VIEW_W - 260) / 2, VIEW_H);
				DrawTVWaku(g, 0, 0, VIEW_W, VIEW_H, resEvents_[eventId].seb[1]);
				// While fadeFrame is positive, the frame sprite, the background and the characters
				// are drawn in mode (0,128,127). The mode is reset after the inner clip is popped.
				if (fadeFrame > 0)
				{
					g.SetRenderMode(0, 128, 127);
				}
				int[][] sprites = resEvents_[eventId].seb[4].GetSprites(0);
				int baseX = (VIEW_W - sprites[0][4]) / 2;
				int baseY = (VIEW_H - sprites[0][5]) / 2;
				resEvents_[eventId].seb[4].DrawFrame(g, baseX, baseY, resEvents_[eventId].img, 0, -1);
				g.ClipRect(baseX + sprites[2][6], baseY + sprites[2][7], sprites[2][4], sprites[2][5], true);
				apdat_.resStageBG_.seb[2].DrawFrame(g, baseX + sprites[2][6], baseY + sprites[2][7] + sprites[2][5] + 50, apdat_.resStageBG_.img, 0, -1);
				apdat_.resStageBG_.seb[2].DrawFrame(g, baseX + sprites[2][6] + 120, baseY + sprites[2][7] + sprites[2][5] + 50, apdat_.resStageBG_.img, 0, -1);
				StageData stageData = apdat_.stageData_[value1_];
				int enemyCount = 0;
				EquipData[][] enemyList = stageData.GetEnemyList();
				EquipData bossEquipData = stageData.GetBossEquipData();
				int enemyX = baseX + 178;
				int groundY = baseY + 116;
				// In the defeat scene the boss counts toward a limit of three and gets a speech
				// bubble. Its head offset is -25 + battleBodyHead_, doubled when battleBodySize_
				// is 2 or more: a head value of 5 gives -20, or -40 for the larger body. Each
				// enemy then steps 16 pixels left.
				if (stageData.type_ == 0)
				{
					bossEquipData.DrawBattleBody(g, enemyX, groundY, 22, 0);
					int headY = -25 + bossEquipData.battleBodyHead_;
					if (bossEquipData.battleBodySize_ >= 2)
					{
						headY *= 2;
					}
					apdat_.DrawFukidashiString(g, enemyX, groundY + headY, LT("フフフ"));
					enemyCount++;
					enemyX -= 16;
				}
				for (int e = enemyList.Length - 1; e >= 0; e--)
				{
					enemyList[e][0].DrawBattleBody(g, enemyX, groundY, 22, 0);
					enemyCount++;
					enemyX -= 16;
					if (enemyCount >= 3)
					{
						break;
					}
				}
				int memberX = baseX + 100;
				// Members are drawn from last to first, but x = memberX - i × 16 keeps each member
				// at its index position. Only the drawing order changes, so lower-index members
				// are drawn on top.
				for (int i = apdat_.editResidents_[0].Size() - 1; i >= 0; i--)
				{
					Human human = apdat_.editResidents_[0].ElementAt(i);
					data.Character character = human.GetCharacter();
					// Each clothing value is -1 when its slot is empty. Otherwise it is a data
					// value of the clothData_ entry for that slot, with data 1 used only for the
					// body's second value.
					int clothBody = (human.GetClothBody() != -1) ? apdat_.clothData_[human.GetClothBody()].GetData(0) : (-1);
					int clothBody2 = (human.GetClothBody() != -1) ? apdat_.clothData_[human.GetClothBody()].GetData(1) : (-1);
					int clothHair = (human.GetClothHair() != -1) ? apdat_.clothData_[human.GetClothHair()].GetData(0) : (-1);
					int clothFoot = (human.GetClothFoot() != -1) ? apdat_.clothData_[human.GetClothFoot()].GetData(0) : (-1);
					int accessory1 = (human.GetClothAccessory1() != -1) ? apdat_.clothData_[human.GetClothAccessory1()].GetData(0) : (-1);
					int accessory2 = (human.GetClothAccessory2() != -1) ? apdat_.clothData_[human.GetClothAccessory2()].GetData(0) : (-1);
					try
					{
						int offsetX = 0;
						int offsetY = 0;
						int scale = 1;
						// The offsets depend on character.type_. Type 2 gives (6, -6), type 1
						// gives (40, -20), and anything else gives (13, -7). They are applied in a
						// translate that is followed by a 270-degree rotation.
						if (character.type_ == 2)
						{
							offsetX = 6 * scale;
							offsetY = -6;
						}
						else if (character.type_ == 1)
						{
							offsetX = 40 * scale;
							offsetY = -20;
						}
						else
						{
							offsetX = 13 * scale;
							offsetY = -7;
						}
						int x = memberX - i * 16;
						Vector<Matrix> matrices = new Vector<Matrix>();
						matrices.AddElement(Matrix.Translate((float)(x + offsetX), (float)(groundY + offsetY)));
						matrices.AddElement(Matrix.Rotate(270f, 0f, 0f));
						apdat_.DrawCharacter(g, human.characterIndex_, 0f, 0f, 141, 0, character.height_, clothBody, human.head_, clothHair, clothFoot, clothBody2, accessory1, accessory2, 1, -1, -1, 100, -1, matrices, (int[])null);
					}
					finally
					{
						g.ClearLocalMatrix();
					}
				}
				g.PopClip();
				if (fadeFrame > 0)
				{
					g.SetRenderMode(0, 255, 0);
				}
				int[] caption = apdat_.FillCaption3(g, baseX + sprites[1][6], baseY + sprites[1][7], sprites[1][4], sprites[1][5], Graphics.GetColorOfRGB(255, 228, 82), Graphics.GetColorOfRGB(241, 162, 138), Graphics.GetColorOfRGB(255, 250, 211));
				string title = StringUtil.Replace(LT("<0>　第<1>話"), stageData.GetStageGroupData().GetName() + "\t" + JString.ValueOf(stageData.GetStageIndex() + 1));
				TextLayout.Draw(g, title, (float)(caption[0] + 4), (float)caption[1], (float)(caption[2] - 8), (float)caption[3], AppData.COLOR_BLACK, 0, 34);
				// The sprite table is read again, and baseX and baseY are recomputed, for the
				// defeat text.
				sprites = resEvents_[eventId].seb[4].GetSprites(0);
				baseX = (VIEW_W - sprites[0][4]) / 2;
				baseY = (VIEW_H - sprites[0][5]) / 2;
				// The defeat text's y moves from -20 to the inner area's vertical middle through
				// Graph.Easing over 20 steps of fadeFrame. The text is clipped to the inner area.
				int textY = Graph.Easing(-20, baseY + sprites[2][7] + sprites[2][5] / 2, 20, fadeFrame, -80);
				g.ClipRect(baseX + sprites[2][6], baseY + sprites[2][7], sprites[2][4], sprites[2][5], true);
				AppData.DrawString(g, LT("敗北…"), (float)(baseX + sprites[2][6] + sprites[2][4] / 2), (float)textY, AppData.COLOR_WHITE, 34, 30);
				g.PopClip();
				g.SetColor(AppData.COLOR_BLACK);
				g.DrawString("LIVE", VIEW_W - 28, 26f, 4);
				resEvents_[eventId].seb[5].DrawFrame(g, VIEW_W / 2 - 14, VIEW_H - 19, resEvents_[eventId].img, 0, -1);
				if (noiseFrame == 0)
				{
					AppData.DrawGradation(g, 20f, 20f, VIEW_W - 40, VIEW_H - 39, Graphics.GetColorOfRGB(156, 156, 156), Graphics.GetColorOfRGB(79, 79, 79));
				}
				else if (noiseFrame <= 6)
				{
					AppData.DrawGradation(g, 20f, 20f, VIEW_W - 40, VIEW_H - 39, Graphics.GetColorOfRGB(156, 156, 156), Graphics.GetColorOfRGB(79, 79, 79));
					int noiseY = Graph.Easing(20, VIEW_H, 6, noiseFrame, 0);
					g.ClipRect(20f, 20f, VIEW_W - 40, VIEW_H - 39, true);
					AppData.DrawGradation(g, 20f, noiseY, VIEW_W - 40, 12f, Graphics.GetColorOfRGB(176, 174, 158), Graphics.GetColorOfRGB(255, 246, 181));
					AppData.DrawGradation(g, 20f, noiseY + 12, VIEW_W - 40, 12f, Graphics.GetColorOfRGB(255, 246, 181), Graphics.GetColorOfRGB(176, 174, 158));
					g.PopClip();
				}
				else if (noiseFrame <= 10)
				{
					g.SetColor(AppData.COLOR_WHITE);
					g.FillRect(20f, 20f, VIEW_W - 40, VIEW_H - 39);
				}
				else if (noiseFrame <= 14)
				{
					g.SetRenderMode(1, 128, 127);
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(20f, 20f, VIEW_W - 40, VIEW_H - 39);
					g.SetRenderMode(0, 255, 0);
				}
				resEvents_[eventId].seb[6].DrawFrame(g, VIEW_W / 2, VIEW_H - 4, resEvents_[eventId].img, 0, -1);
				if (noiseFrame > 0)
				{
					resEvents_[eventId].seb[7].DrawFrame(g, VIEW_W / 2 + 142, VIEW_H - 5, resEvents_[eventId].img, 0, -1);
				}
				if (touchFrame > 0)
				{
					surface.GameView.AddTouch(2);
				}
			}
			else if (type_ == TYPE_STAGE_CLEAR)
			{
				int noiseFrame = GetAnimationFrame(frame_, 10, 1);
				int explodeFrame = GetAnimationFrame(frame_, 10, 2);
				int touchFrame = GetAnimationFrame(frame_, 10, 3);
				int bannerFrame = GetAnimationFrame(frame_, 10, 5);
				int scoreFrame = GetAnimationFrame(frame_, 10, 6);
				int bonusFrame = GetAnimationFrame(frame_, 10, 7);
				int bonusNumFrame = GetAnimationFrame(frame_, 10, 8);
				int countUpFrame = GetAnimationFrame(frame_, 10, 10);
				int talkFrame = GetAnimationFrame(frame_, 10, 13);
				g.SetColor(AppData.COLOR_BLACK);
				// A black strip 4 pixels high is filled along the bottom edge before the scene is
				// drawn.
				g.FillRect(0f, VIEW_H - 2, (float)VIEW_W, 4f);
				int eventId = eventIds_[0];
				AppData.DrawGradation(g, 0f, 20f, VIEW_W, VIEW_H - 36, Graphics.GetColorOfRGB(84, 172, 236), Graphics.GetColorOfRGB(255, 255, 255));
				apdat_.DrawSebRepeat(g, 0, 0, resEvents_[eventId].seb[9], 0, (VIEW_W - 260) / 2, VIEW_H);
				apdat_.DrawSebRepeat(g, VIEW_W - (VIEW_W - 260) / 2, 0, resEvents_[eventId].seb[9], 0, (VIEW_W - 260) / 2, VIEW_H);
				DrawTVWaku(g, 0, 0, VIEW_W, VIEW_H, resEvents_[eventId].seb[1]);
				int[][] sprites = resEvents_[eventId].seb[4].GetSprites(0);
				int baseX = (VIEW_W - sprites[0][4]) / 2;
				int baseY = (VIEW_H - sprites[0][5]) / 2;
				resEvents_[eventId].seb[4].DrawFrame(g, baseX, baseY, resEvents_[eventId].img, 0, -1);
				g.ClipRect(baseX + sprites[2][6], baseY + sprites[2][7], sprites[2][4], sprites[2][5], true);
				apdat_.resStageBG_.seb[2].DrawFrame(g, baseX + sprites[2][6], baseY + sprites[2][7] + sprites[2][5] + 50, apdat_.resStageBG_.img, 0, -1);
				apdat_.resStageBG_.seb[2].DrawFrame(g, baseX + sprites[2][6] + 120, baseY + sprites[2][7] + sprites[2][5] + 50, apdat_.resStageBG_.img, 0, -1);
				StageData currentStage = apdat_.currentStage_;
				EquipData bossEquipData = currentStage.GetBossEquipData();
				int bossX = baseX + 125;
				int groundY = baseY + 116;
				// The boss is drawn through a translate followed by a 90-degree rotation. The
				// explosion is drawn over it until explodeFrame reaches the frame count of seb[7].
				// Sound 54 plays only on the frame where explodeFrame is exactly 1.
				try
				{
					int offsetX = 0;
					int offsetY = 0;
					int scale = 1;
					offsetX = 13 * scale;
					offsetY = -7;
					Vector<Matrix> matrices = new Vector<Matrix>();
					matrices.AddElement(Matrix.Translate((float)(bossX + offsetX), (float)(groundY + offsetY)));
					matrices.AddElement(Matrix.Rotate(90f, 0f, 0f));
					apdat_.DrawBattleCharacter(g, 0, 0, 22, 0, 0, bossEquipData.battleBodyImgId_, 100, -1, matrices, null);
					if (explodeFrame < apdat_.resStageObj_.seb[7].GetMaxFrame())
					{
						if (explodeFrame == 1)
						{
							apdat_.PlaySe(54);
						}
						apdat_.resStageObj_.seb[7].DrawFrame(g, bossX, groundY + 30, apdat_.resStageObj_.img, explodeFrame, -1);
					}
				}
				finally
				{
					g.ClearLocalMatrix();
				}
				int memberX = baseX + 100;
				for (int i = 0; i < apdat_.editResidents_[0].Size(); i++)
				{
					Human human = apdat_.editResidents_[0].ElementAt(i);
					// A member with an equipment in slot 0 is drawn as that equipment's battle
					// body; any other member is drawn as a plain human. Members step 20 pixels
					// left.
					if (human.equip_[0] != null)
					{
						human.equip_[0].equipData_.DrawBattleBody(g, memberX, groundY, 149, 0);
					}
					else
					{
						human.Draw(g, memberX, groundY, 149, 0, (int[])null);
					}
					memberX -= 20;
				}
				// The score counts up. A percent moving from 0 to GetScoreBonusPercent() over 20
				// steps of countUpFrame is applied to the stage score. With a score of 1000 and a
				// bonus of 30, the total reaches 1000 + 1000 × 30 / 100 = 1300. The multiplication
				// is done before the division by 100.
				long score = currentStage.score_;
				if (countUpFrame > 0)
				{
					score += score * Graph.Easing(0, apdat_.GetScoreBonusPercent(), 20, countUpFrame, 0) / 100L;
				}
				// Both bars are as wide as the inner area and 15 pixels high. The score bar is at
				// baseY + 38, the bonus bar 15 pixels below it, and each slides in from VIEW_W.
				int barW = sprites[2][4];
				int barH = 15;
				if (scoreFrame > 0)
				{
					int barX = Graph.Easing(VIEW_W, baseX + sprites[2][6], 10, scoreFrame, 80);
					g.SetColor(AppData.COLOR_WHITE);
					g.SetRenderMode(1, 128, 127);
					g.FillRect(barX, baseY + 38, barW, barH);
					g.SetRenderMode(0, 255, 0);
					apdat_.resCom_.seb[112].DrawFrame(g, barX + 18, baseY + 38 + 3, apdat_.resCom_.img, 0, -1);
					apdat_.DrawNumImage(g, 16, string.Empty, score, string.Empty, barX + barW / 2, baseY + 38 + barH / 2, 0, 34);
					// The high score compared is chosen by GetNanido(): 1 uses highScoreHard_, 2
					// uses highScoreVeryHard_, and anything else uses highScore_.
					long highScore = currentStage.highScore_;
					if (StageShopData.GetNanido() == 1)
					{
						highScore = currentStage.highScoreHard_;
					}
					if (StageShopData.GetNanido() == 2)
					{
						highScore = currentStage.highScoreVeryHard_;
					}
					// The seb[101] mark blinks on alternate 10-frame spans once the bonus bar has
					// appeared and the counted score beats that high score.
					if (bonusFrame > 0 && score > highScore && frame_ / 10 % 2 == 0)
					{
						apdat_.resCom_.seb[101].DrawFrame(g, barX + 3, baseY + 38, apdat_.resCom_.img, 0, -1);
					}
				}
				if (bonusFrame > 0)
				{
					int barX = Graph.Easing(VIEW_W, baseX + sprites[2][6], 10, bonusFrame, 80);
					g.SetColor(AppData.COLOR_WHITE);
					g.SetRenderMode(1, 128, 127);
					g.FillRect(barX, baseY + 38 + barH, barW, barH);
					g.SetRenderMode(0, 255, 0);
					apdat_.resCom_.seb[102].DrawFrame(g, barX + 14, baseY + 38 + barH + 2, apdat_.resCom_.img, 0, -1);
					apdat_.DrawNumImage(g, 21, AppData.NUM_PLUS, (long)apdat_.GetScoreBonusPercent(), AppData.NUM_PERCENT, barX + barW / 2, baseY + 38 + barH + barH / 2, 0, 34);
				}
				g.PopClip();
				// numW is one glyph's entry 4 times the digit count of the score, which places the
				// added amount to the right of the score's centre. From bonusNumFrame 10 onward it
				// rises by up to barH. The amount is bonus percent × currentStage_.score_ / 100,
				// so 30 percent of 1000 shows 300.
				if (bonusNumFrame > 0)
				{
					int barX = Graph.Easing(VIEW_W, baseX + sprites[2][6], 10, bonusFrame, 80);
					int fig = AppData.GetFig(score);
					int numW = apdat_.resNum_.seb[16].GetSprite(0, 0)[4] * fig;
					int numY = baseY + 38 + barH + barH / 2;
					if (bonusNumFrame >= 10)
					{
						numY -= Graph.Easing(0, barH, 10, bonusNumFrame - 10, 80);
					}
					apdat_.DrawNumImagePlusMinus(g, 21, apdat_.GetScoreBonusPercent() * apdat_.currentStage_.score_ / 100L, string.Empty, barX + 4 + barW / 2 + numW / 2, numY, 0, 32);
				}
				int[] caption = apdat_.FillCaption3(g, baseX + sprites[1][6], baseY + sprites[1][7], sprites[1][4], sprites[1][5], Graphics.GetColorOfRGB(255, 228, 82), Graphics.GetColorOfRGB(241, 162, 138), Graphics.GetColorOfRGB(255, 250, 211));
				string title = StringUtil.Replace(LT("<0>　第<1>話"), currentStage.GetStageGroupData().GetName() + "\t" + JString.ValueOf(currentStage.GetStageIndex() + 1));
				TextLayout.Draw(g, title, (float)(caption[0] + 4), (float)caption[1], (float)(caption[2] - 8), (float)caption[3], AppData.COLOR_BLACK, 0, 34);
				resEvents_[eventId].seb[5].DrawFrame(g, VIEW_W / 2 - 14, VIEW_H - 19, resEvents_[eventId].img, 0, -1);
				if (talkFrame > 0)
				{
					apdat_.DrawFukidashiString(g, (float)(VIEW_W - 46 - (VIEW_W - 360) / 2), (float)(VIEW_H - 35), textLay_, 0f, (float)VIEW_W, 0f, 0f);
				}
				g.SetColor(AppData.COLOR_BLACK);
				g.DrawString("LIVE", VIEW_W - 28, 26f, 4);
				if (noiseFrame == 0)
				{
					AppData.DrawGradation(g, 20f, 20f, VIEW_W - 40, VIEW_H - 39, Graphics.GetColorOfRGB(156, 156, 156), Graphics.GetColorOfRGB(79, 79, 79));
				}
				else if (noiseFrame <= 6)
				{
					AppData.DrawGradation(g, 20f, 20f, VIEW_W - 40, VIEW_H - 39, Graphics.GetColorOfRGB(156, 156, 156), Graphics.GetColorOfRGB(79, 79, 79));
					int noiseY = Graph.Easing(20, VIEW_H, 6, noiseFrame, 0);
					g.ClipRect(20f, 20f, VIEW_W - 40, VIEW_H - 39, true);
					AppData.DrawGradation(g, 20f, noiseY, VIEW_W - 40, 12f, Graphics.GetColorOfRGB(176, 174, 158), Graphics.GetColorOfRGB(255, 246, 181));
					AppData.DrawGradation(g, 20f, noiseY + 12, VIEW_W - 40, 12f, Graphics.GetColorOfRGB(255, 246, 181), Graphics.GetColorOfRGB(176, 174, 158));
					g.PopClip();
				}
				else if (noiseFrame <= 10)
				{
					g.SetColor(AppData.COLOR_WHITE);
					g.FillRect(20f, 20f, VIEW_W - 40, VIEW_H - 39);
				}
				else if (noiseFrame <= 14)
				{
					g.SetRenderMode(1, 128, 127);
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(20f, 20f, VIEW_W - 40, VIEW_H - 39);
					g.SetRenderMode(0, 255, 0);
				}
				resEvents_[eventId].seb[6].DrawFrame(g, VIEW_W / 2, VIEW_H - 4, resEvents_[eventId].img, 0, -1);
				if (noiseFrame > 0)
				{
					resEvents_[eventId].seb[7].DrawFrame(g, VIEW_W / 2 + 142, VIEW_H - 5, resEvents_[eventId].img, 0, -1);
				}
				// The banner comes in from y -40 to y 16 once bannerFrame is positive.
				if (bannerFrame > 0)
				{
					int bannerY = Graph.Easing(-40, 16, 10, bannerFrame, 80);
					resEvents_[eventId].seb[10].DrawFrame(g, VIEW_W / 2, bannerY, resEvents_[eventId].img, 0, -1);
				}
				if (touchFrame > 0)
				{
					surface.GameView.AddTouch(2);
				}
				// The detail button is drawn last, above the noise overlay and the banner, and its
				// touch region has a 20-pixel margin on every side. A badge to its left shows
				// GetScoreBonusCount().
				if (bonusFrame > 0)
				{
					int barX = Graph.Easing(VIEW_W, baseX + sprites[2][6], 10, bonusFrame, 80);
					int[] detail = apdat_.FillCaption2(g, barX - 50, baseY + 38 + barH, 43f, 15f, Graphics.GetColorOfRGB(50, 47, 188), Graphics.GetColorOfRGB(52, 148, 255));
					AppData.DrawString(g, LT("詳細"), (float)(detail[0] + detail[2] / 2), (float)(detail[1] + detail[3] / 2), AppData.COLOR_WHITE, 34, 10);
					apdat_.resCom_.seb[0].Draw(g, (float)(detail[0] + detail[2] + 4), (float)(detail[1] + detail[3] / 2), apdat_.resCom_.img, -1);
					surface.GameView.AddTouch(g, 35, detail[0], detail[1], detail[2], detail[3], 786433, TouchOption.Create(8).Margin(20, 20, 20, 20));
					apdat_.resInterface_.seb[4].DrawFrame(g, detail[0] - 8, detail[1] + 6, apdat_.resInterface_.img, 0, -1);
					apdat_.DrawNumImage(g, 21, string.Empty, (long)apdat_.GetScoreBonusCount(), string.Empty, detail[0] - 8, detail[1] + 6, 0, 34);
				}
			}
			else if (type_ == TYPE_NEW_HERO)
			{
				int noiseFrame = GetAnimationFrame(frame_, 10, 1);
				int fadeFrame = GetAnimationFrame(frame_, 10, 3);
				int showFrame = GetAnimationFrame(frame_, 10, 5);
				int nameFrame = GetAnimationFrame(frame_, 10, 6);
				int eventId = eventIds_[0];
				apdat_.DrawSebRepeat(g, 0, 0, resEvents_[eventId].seb[9], 0, VIEW_W, VIEW_H);
				int centerX = VIEW_W / 2;
				int centerY = VIEW_H / 2 + 40;
				// The event's seb[15] is drawn 35 pixels above the character's position, which is
				// 40 pixels below the view centre.
				apdat_.DrawSebScale2(g, (float)centerX, (float)(centerY - 35), resEvents_[eventId].seb[15], 0, 100, (Vector<Matrix>)null, (int[])null);
				// The alpha goes from 0 to 255 and the scale from 10 to DLGID_TICKET_PATROL, each
				// through Graph.Easing over 20 steps of fadeFrame. The faded copy is drawn only
				// while the alpha is nonzero and fadeFrame is at most 20. Once showFrame is
				// positive, a copy at mode (0,255,0) is drawn as well.
				int alpha = Graph.Easing(0, 255, 20, fadeFrame, 0);
				g.SetRenderMode(0, alpha, 255);
				int scale = Graph.Easing(10, DLGID_TICKET_PATROL, 20, fadeFrame, 80);
				if (alpha != 0 && fadeFrame <= 20)
				{
					human_.DrawHuman(g, centerX, centerY, 22, 0, -1, -1, scale, (int[])null);
				}
				g.SetRenderMode(0, 255, 0);
				if (showFrame > 0)
				{
					human_.DrawHuman(g, centerX, centerY, 22, 0, -1, -1, scale, (int[])null);
				}
				resEvents_[eventId].seb[11].DrawFrame(g, VIEW_W / 2, VIEW_H / 2 - 88, resEvents_[eventId].img, 0, -1);
				// The marker on the character and the rank badge on the name window are drawn only
				// when friend_ is set. The rank number is offset by the same rankOffset rule used
				// on the result page.
				if (showFrame > 0 && human_.friend_ != null)
				{
					apdat_.resCom_.seb[KIGYOU_SKILL_LIST_STEP_X].DrawFrame(g, VIEW_W / 2, centerY - 4, apdat_.resCom_.img, 1, -1);
				}
				// The name window rises from the bottom edge to 56 pixels below the view centre.
				int nameY = Graph.Easing(VIEW_H, VIEW_H / 2 + 56, 10, nameFrame, 80);
				int[] nameBox = apdat_.DrawWindow04(g, (VIEW_W - 208) / 2, nameY, 208f, 26f, Graphics.GetColorOfRGB(219, 220, 211), Graphics.GetColorOfRGB(63, 87, 83), Graphics.GetColorOfRGB(27, 55, 0), 255);
				TextLayout.Draw(g, human_.GetName(), (float)nameBox[0], (float)nameBox[1], (float)nameBox[2], (float)nameBox[3], AppData.COLOR_WHITE, 0, 34);
				if (human_.friend_ != null)
				{
					apdat_.resCom_.seb[90].DrawFrame(g, nameBox[0] + 5, nameBox[1] - 2, apdat_.resCom_.img, 0, -1);
					int[] rankSprite = apdat_.resCom_.seb[90].GetSprite(0, 0);
					int rankOffset = rankSprite[4] - 19;
					apdat_.DrawNumImage(g, 21, string.Empty, (long)human_.GetRank(), string.Empty, nameBox[0] + 25 + rankOffset, nameBox[1] - 3, 0, 1);
				}
				// In this scene the TV frame is drawn after the content, so it covers the edges of
				// the character and the name window. The noise overlay then goes on top.
				DrawTVWaku(g, 0, 0, VIEW_W, VIEW_H, resEvents_[eventId].seb[1]);
				if (noiseFrame == 0)
				{
					AppData.DrawGradation(g, 20f, 20f, VIEW_W - 40, VIEW_H - 39, Graphics.GetColorOfRGB(156, 156, 156), Graphics.GetColorOfRGB(79, 79, 79));
				}
				else if (noiseFrame <= 6)
				{
					AppData.DrawGradation(g, 20f, 20f, VIEW_W - 40, VIEW_H - 39, Graphics.GetColorOfRGB(156, 156, 156), Graphics.GetColorOfRGB(79, 79, 79));
					int noiseY = Graph.Easing(20, VIEW_H, 6, noiseFrame, 0);
					g.ClipRect(20f, 20f, VIEW_W - 40, VIEW_H - 39, true);
					AppData.DrawGradation(g, 20f, noiseY, VIEW_W - 40, 12f, Graphics.GetColorOfRGB(176, 174, 158), Graphics.GetColorOfRGB(255, 246, 181));
					AppData.DrawGradation(g, 20f, noiseY + 12, VIEW_W - 40, 12f, Graphics.GetColorOfRGB(255, 246, 181), Graphics.GetColorOfRGB(176, 174, 158));
					g.PopClip();
				}
				else if (noiseFrame <= 10)
				{
					g.SetColor(AppData.COLOR_WHITE);
					g.FillRect(20f, 20f, VIEW_W - 40, VIEW_H - 39);
				}
				else if (noiseFrame <= 14)
				{
					g.SetRenderMode(1, 128, 127);
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(20f, 20f, VIEW_W - 40, VIEW_H - 39);
					g.SetRenderMode(0, 255, 0);
				}
				resEvents_[eventId].seb[6].DrawFrame(g, VIEW_W / 2, VIEW_H - 4, resEvents_[eventId].img, 0, -1);
				if (noiseFrame > 0)
				{
					resEvents_[eventId].seb[7].DrawFrame(g, VIEW_W / 2 + 142, VIEW_H - 5, resEvents_[eventId].img, 0, -1);
				}
				surface.GameView.AddTouch(2);
			}
			else if (type_ == TYPE_KICHI_SOUBI)
			{
				int eventId = eventIds_[0];
				resEvents_[eventId].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H, resEvents_[eventId].img, 0, -1);
				int[] panel = DrawFullWindow(g, LT("お助けコマンドの設定"), 103);
				int panelW = 164;
				int panelH = 180;
				int sideW = 144;
				int comboH = 74;
				int robotH = 102;
				int slotW = KICHI_SOUBI_LIST_W;
				int slotH = 56;
				int panelX = (VIEW_W - 314) / 2;
				// panelY places the panels under the title window and adds half of VIEW_H + 22 -
				// 240. With VIEW_H 260 that is 42 / 2 = 21 extra pixels, so the block stays
				// centred on taller views.
				int panelY = panel[1] + panel[3] + 3 + (VIEW_H + 22 - 240) / 2;
				panel = apdat_.DrawWindow03(g, panelX, panelY, panelW, panelH, Graphics.GetColorOfRGB(0, 0, 0), Graphics.GetColorOfRGB(64, 64, 64), Graphics.GetColorOfRGB(128, 128, 128), Graphics.GetColorOfRGB(202, 246, 139));
				AppData.DrawStringShadow(g, LT("お助けコマンド"), (float)(panel[0] + 4), (float)(panel[1] + 2), AppData.COLOR_BLACK, AppData.COLOR_WHITE, 1, 10);
				bool hasNew = false;
				// A new-marker blinks on this panel if any entry is non-null, has state_ 1, passes
				// neither Check(2) nor Check(32768), and has new_ set. The combo panel below
				// repeats the test but requires Check(2).
				for (int i = 0; i < apdat_.kichiEquipData_.Length; i++)
				{
					if (apdat_.kichiEquipData_[i] != null && apdat_.kichiEquipData_[i].state_ == 1 && !apdat_.kichiEquipData_[i].Check(2) && !apdat_.kichiEquipData_[i].Check(32768) && apdat_.kichiEquipData_[i].new_)
					{
						hasNew = true;
						break;
					}
				}
				if (hasNew)
				{
					apdat_.resCom_.seb[45].DrawFrame(g, panel[0] + panel[2] - 27, panel[1] + 2, apdat_.resCom_.img, loopCounter_ / 10 % 2, -1);
				}
				// The three slots are on a 54-pixel pitch, so the 56-pixel slots overlap by 2.
				// Each slot's touch value is 131072 | j, which matches index j into kichiEquips_.
				// The combo and robot panels below follow the same scheme with 131075 and 131076,
				// for indexes 3 and 4.
				for (int j = 0; j < 3; j++)
				{
					int x = panel[0] + 4;
					int y = panel[1] + 12 + j * (slotH - 2);
					g.SetColor(AppData.COLOR_BLACK);
					int[] slot = DrawKichiEquipDataPanel(g, x, y, slotW, slotH, apdat_.kichiEquips_[j]);
					// An empty slot is covered in mode (1,128,127) and labelled, but it still gets
					// a touch region.
					if (apdat_.kichiEquips_[j] == null)
					{
						g.SetRenderMode(1, 128, 127);
						g.SetColor(AppData.COLOR_BLACK);
						g.FillRect(slot[0], slot[1], slot[2], slot[3]);
						g.SetRenderMode(0, 255, 0);
						TextLayout.Draw(g, LT("空き"), (float)slot[0], (float)slot[1], (float)slot[2], (float)slot[3], AppData.COLOR_WHITE, 0, 34);
					}
					surface.GameView.AddTouch(g, 35, slot[0], slot[1], slot[2], slot[3], 131072 | j, TouchOption.Create().Margin(0, 0, 0, 0));
				}
				panel = apdat_.DrawWindow03(g, panelX + panelW + 4, panelY, sideW, comboH, Graphics.GetColorOfRGB(0, 0, 0), Graphics.GetColorOfRGB(64, 64, 64), Graphics.GetColorOfRGB(128, 128, 128), Graphics.GetColorOfRGB(202, 246, 139));
				AppData.DrawStringShadow(g, LT("合体技"), (float)(panel[0] + 4), (float)(panel[1] + 2), AppData.COLOR_BLACK, AppData.COLOR_WHITE, 1, 10);
				hasNew = false;
				for (int k = 0; k < apdat_.kichiEquipData_.Length; k++)
				{
					if (apdat_.kichiEquipData_[k] != null && apdat_.kichiEquipData_[k].state_ == 1 && apdat_.kichiEquipData_[k].Check(2) && apdat_.kichiEquipData_[k].new_)
					{
						hasNew = true;
						break;
					}
				}
				if (hasNew)
				{
					apdat_.resCom_.seb[45].DrawFrame(g, panel[0] + panel[2] - 27, panel[1] + 2, apdat_.resCom_.img, loopCounter_ / 10 % 2, -1);
				}
				int[] combo = DrawKichiEquipDataPanel(g, panel[0] + 4, panel[1] + 12, slotW - 20, slotH, apdat_.kichiEquips_[3]);
				surface.GameView.AddTouch(g, 35, combo[0], combo[1], combo[2], combo[3], 131075, TouchOption.Create().Margin(0, 0, 0, 0));
				panel = apdat_.DrawWindow03(g, panelX + panelW + 4, panelY + comboH + 4, sideW, robotH, Graphics.GetColorOfRGB(0, 0, 0), Graphics.GetColorOfRGB(64, 64, 64), Graphics.GetColorOfRGB(128, 128, 128), Graphics.GetColorOfRGB(202, 246, 139));
				// Until event 110 has happened, the robot panel shows only placeholder text and an
				// icon, and it gets no touch region.
				if (!apdat_.CheckAlreadyEvent(110))
				{
					g.SetColor(AppData.COLOR_BLACK);
					g.DrawString(LT("？？？？？"), (float)(panel[0] + panel[2] / 2), (float)(panel[1] + panel[3] / 2), 34);
					apdat_.resCom_.seb[99].DrawFrame(g, panel[0] + 22, panel[1] + 40, apdat_.resCom_.img, 0, -1);
				}
				else
				{
					KichiEquipData kichiEquipData = apdat_.kichiEquips_[4];
					// The panel title is drawn in Japanese, or whenever slot 4 is empty. In other
					// languages with slot 4 filled, the robot's name takes that place further
					// down.
					if (Language.Japanese() || kichiEquipData == null)
					{
						AppData.DrawStringShadow(g, LT("巨大ロボ"), (float)(panel[0] + 4), (float)(panel[1] + 2), AppData.COLOR_BLACK, AppData.COLOR_WHITE, 1, 10);
					}
					if (kichiEquipData != null)
					{
						int x = panel[0];
						int y = panel[1];
						int width = panel[2];
						int height = panel[3];
						Equip robotEquip = apdat_.robotEquip_;
						if (robotEquip != null)
						{
							// The robot body is anchored 40 pixels below the panel and clipped 2
							// pixels above the panel bottom, so only its upper part shows inside
							// the panel.
							g.ClipRect(0f, 0f, VIEW_W, y + height - 2, true);
							apdat_.DrawBattleCharacter(g, x + 45, y + height + 40, 21, 0, 0, robotEquip.GetBattleBodyImgId(), DLGID_TICKET, 0, null, null);
							g.PopClip();
							apdat_.resCom_.seb[25].DrawFrame(g, x + 3, y + 16, apdat_.resCom_.img, robotEquip.equipData_.element_, -1);
							if (Language.Japanese())
							{
								apdat_.resCom_.seb[131].DrawFrame(g, x + 56, y + 2, apdat_.resCom_.img, 0, -1);
								apdat_.DrawNumImage(g, 21, string.Empty, (long)robotEquip.level_, string.Empty, x + 56 + 14, y + 2, 0, 1);
								AppData.DrawString(g, robotEquip.equipData_.name_, x + width - 5, y + 2, AppData.COLOR_BLACK, 4, 10);
							}
							else
							{
								AppData.DrawStringShadow(g, robotEquip.equipData_.name_, (float)(panel[0] + 4), (float)(panel[1] + 2), AppData.COLOR_BLACK, AppData.COLOR_WHITE, 1, 10);
								int levelX = apdat_.DrawNumImage(g, 21, string.Empty, (long)robotEquip.level_, string.Empty, x + width - 5, y + 2, 0, 4);
								apdat_.resCom_.seb[131].DrawFrame(g, levelX - 14, y + 2, apdat_.resCom_.img, 0, -1);
							}
							// Four parameter icons and values are stacked 11 pixels apart,
							// starting 16 pixels below the panel top.
							for (int l = 0; l < 4; l++)
							{
								int iconX = x + 90;
								int iconY = y + 16 + l * 11;
								apdat_.resCom_.seb[164].DrawFrame(g, iconX, iconY, apdat_.resCom_.img, l, -1);
								apdat_.DrawNumImage(g, 52, string.Empty, (long)robotEquip.GetParam(l), string.Empty, x + width - 13, iconY + 1, 0, 4);
							}
							// The three speed rows sit 7 pixels apart and use frames 0 to 2 of
							// seb[167], each with a gauge and a number.
							apdat_.resCom_.seb[167].DrawFrame(g, x + 90, y + 61, apdat_.resCom_.img, 0, -1);
							apdat_.DrawSpeedGauge(g, x + 90 + 10, y + 61 + 1, robotEquip.GetSpeedPower(null));
							apdat_.DrawNumImage(g, 2, string.Empty, (long)robotEquip.GetSpeedPower(null), string.Empty, x + 90 + 36, y + 61, 0, 1);
							apdat_.resCom_.seb[167].DrawFrame(g, x + 90, y + 61 + 7, apdat_.resCom_.img, 1, -1);
							apdat_.DrawSpeedGauge(g, x + 90 + 10, y + 61 + 7 + 1, robotEquip.GetSpeedHenshin(null));
							apdat_.DrawNumImage(g, 2, string.Empty, (long)robotEquip.GetSpeedHenshin(null), string.Empty, x + 90 + 36, y + 61 + 7, 1, 1);
							apdat_.resCom_.seb[167].DrawFrame(g, x + 90, y + 61 + 14, apdat_.resCom_.img, 2, -1);
							apdat_.DrawSpeedGauge(g, x + 90 + 10, y + 61 + 14 + 1, robotEquip.GetSpeedSkill(null));
							apdat_.DrawNumImage(g, 2, string.Empty, (long)robotEquip.GetSpeedSkill(null), string.Empty, x + 90 + 36, y + 61 + 14, 2, 1);
							g.SetColor(AppData.COLOR_WHITE);
							g.SetRenderMode(1, 128, 127);
							// The skill strip covers the bottom 14 pixels of the panel. Its icon
							// is drawn in mode (1,255,0), and the mode is reset before the skill
							// name is drawn.
							g.FillRect(x + 1, y + height - 16, width - 4, 14f);
							g.SetRenderMode(1, 255, 0);
							apdat_.resCom_.seb[163].DrawFrame(g, x + 6, y + height - 13, apdat_.resCom_.img, 0, -1);
							g.SetRenderMode(0, 255, 0);
							AppData.DrawString(g, robotEquip.GetSkill().name_, x + 85, y + height - 13, AppData.COLOR_BLACK, 2, 10);
						}
						else
						{
							TextLayout.Draw(g, LT("設定されていません"), (float)(panel[0] + 3), (float)(panel[1] + 3), (float)(panel[2] - 6), (float)(panel[3] - 6), AppData.COLOR_BLACK, 0, 34);
						}
						surface.GameView.AddTouch(g, 35, x, y, width, height, 131076, TouchOption.Create().Margin(0, 0, 0, 0));
					}
				}
			}
			else if (type_ == TYPE_KICHI_SOUBI_LIST || type_ == TYPE_KICHI_SOUBI_KYOUKA_LIST)
			{
				int eventId = eventIds_[0];
				resEvents_[eventId].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H, resEvents_[eventId].img, 0, -1);
				string title = string.Empty;
				// The title window height is 103 for the selection list and 100 for the upgrade
				// list. The title text depends on value1_ only in the selection list.
				int titleH = 103;
				if (type_ == TYPE_KICHI_SOUBI_KYOUKA_LIST)
				{
					titleH = 100;
				}
				if (type_ == TYPE_KICHI_SOUBI_LIST)
				{
					if (value1_ == 0)
					{
						title = LT("お助けコマンドを\n選択してください");
					}
					else
					{
						title = LT("装備する合体技を\n選択してください");
					}
				}
				else if (type_ == TYPE_KICHI_SOUBI_KYOUKA_LIST)
				{
					title = LT("強化するお助けコマンド\nを選択してください");
				}
				DrawFullWindow(g, title, titleH);
				int listTop = 38;
				// The list is centred on numMaxViewW_ columns at the KICHI_SOUBI_LIST_STEP_X pitch
				// and shifted 8 pixels left. It is clamped at 0 when that would start off-screen.
				int listX = (VIEW_W - KICHI_SOUBI_LIST_STEP_X * numMaxViewW_) / 2 - 8;
				if (listX < 0)
				{
					listX = 0;
				}
				int contentsH = 1;
				ScrollList(56, contentsH, false, false);
				int dy = 0;
				int viewH = listViewH_;
				int linesNum = GetLinesNum();
				// Rows are 56 pixels high on a 57-pixel pitch, so the content height is lines × 57
				// - 1.
				int contentsHeight = linesNum * 57 - 1;
				if (numElements_ > numMaxViewW_ * numMaxViewH_)
				{
					apdat_.DrawVerticalScroll00(g, listX + 308 - 1 + 1, listTop, 8, viewH + dy, -touchScroll_, contentsHeight, viewH);
				}
				g.ClipRect(0f, (float)listTop, (float)VIEW_W, (float)(VIEW_H - listTop), true);
				if (view_.CheckFirstTouch(17))
				{
					surface.GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(32));
				}
				else
				{
					surface.GameView.AddTouch(g, 17, listX, listTop, 308, viewH, 0, TouchOption.Drag(1, 1).Flag(1));
				}
				for (int m = 0; m < numElements_; m++)
				{
					int x = listX + m % numMaxViewW_ * KICHI_SOUBI_LIST_STEP_X;
					int y = listTop + m / numMaxViewW_ * 57 + touchScroll_;
					// Only the rows from one before scrollValue_ to one past the last visible row
					// are drawn and made touchable. With scrollValue_ 4 and numMaxViewH_ 3, rows 3
					// to 8 are drawn.
					if (m / numMaxViewW_ >= scrollValue_ - 1 && m / numMaxViewW_ <= scrollValue_ + numMaxViewH_ + 1)
					{
						KichiEquipData kichiEquipData = (KichiEquipData)((Vector<object>)ary1_).ElementAt(m);
						int[] panelRect = DrawKichiEquipDataPanel(g, x, y, KICHI_SOUBI_LIST_W, 56, kichiEquipData);
						AddScrollListTouch(g, panelRect[0], panelRect[1], panelRect[2], panelRect[3], listTop, viewH, m);
					}
				}
				g.PopClip();
				// When ary1_ is empty, a centred message box is drawn instead. Its text depends on
				// value1_, matching the title chosen above.
				if (((Vector<object>)ary1_).Size() <= 0)
				{
					string noneText = LT("お助けコマンドがありません。\nバトルをこなすと見つかるかも");
					if (value1_ != 0)
					{
						noneText = LT("合体技がありません。\nバトルをこなすと見つかるかも");
					}
					int[] box = apdat_.FillCaption2(g, (VIEW_W - 208) / 2, (VIEW_H - 50) / 2, 208f, 50f, Graphics.GetColorOfRGB(228, 241, 255), Graphics.GetColorOfRGB(123, 162, 255));
					TextLayout.Draw(g, noneText, (float)box[0], (float)box[1], (float)box[2], (float)box[3], Graphics.GetColorOfRGB(54, 55, 55), 4, 34);
					apdat_.resCom_.seb[41].DrawFrame(g, box[0] + box[2] - 10, box[1] + box[3] - 3, apdat_.resCom_.img, 0, -1);
				}
			}
			else if (type_ == TYPE_ITEM_LIST)
			{
				int eventId = eventIds_[0];
				resEvents_[eventId].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H, resEvents_[eventId].img, 0, -1);
				// When the flag from the save is off and this form is not the top form, only the
				// background is drawn.
				if (!enableAlpha && !apdat_.IsTopForm(this))
				{
					return;
				}
				int[] infoBox = DrawFullWindow(g, LT("アイテム"), 104);
				int tabW = 82;
				int tabH = 30;
				int tabStep = tabW;
				int tabY = 35;
				int boxW = 302;
				// The box grows by half of any height beyond 218: with VIEW_H 260 it is 120 + 21 =
				// 141 pixels. It starts 4 pixels above the bottom of the tabs, so it overlaps
				// them.
				int boxH = 120 + (VIEW_H + 22 - 240) / 2;
				int boxX = (VIEW_W - boxW) / 2;
				int boxY = tabY + tabH - 4;
				string[] tabNames = new string[3]
				{
					LT("消費ｱｲﾃﾑ"),
					LT("育てるモノ"),
					LT("収穫物")
				};
				// First pass: all tabs are drawn behind the box, and tabs other than page_ use
				// mode (0,128,127).
				for (int t = 0; t < tabNames.Length; t++)
				{
					int x = boxX + tabStep * t;
					int y = tabY;
					int color = Graphics.GetColorOfRGB(198, 242, 213);
					int w = tabW;
					if (t != page_)
					{
						g.SetRenderMode(0, 128, 127);
					}
					apdat_.DrawArcBox(g, x, y, w, tabH, Graphics.GetColorOfRGB(58, 41, 25), Graphics.GetColorOfRGB(255, 255, 255), color, color);
					if (t != page_)
					{
						g.SetRenderMode(0, 255, 0);
					}
				}
				int[] box = apdat_.DrawArcBox(g, boxX, boxY, boxW, boxH, Graphics.GetColorOfRGB(58, 41, 25), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(198, 242, 213), Graphics.GetColorOfRGB(198, 242, 213));
				if (page_ == 0)
				{
					AppData.DrawString(g, LT("2回タッチすると使用できます"), (float)(box[0] + box[2] / 2), (float)(box[1] + box[3] - 3), AppData.COLOR_BLACK, 66, 9);
				}
				// ary1_ holds one Vector per tab, and page_ selects the one listed here. Page 0
				// and page 1 hold ItemData, and page 2 holds SozaiData.
				Vector items = (Vector)((Vector<object>)ary1_).ElementAt(page_);
				int listTop = 67;
				int listX = (VIEW_W - 47 * numMaxViewW_) / 2;
				int contentsH = 8;
				ScrollList(42, contentsH, false, false);
				int dy = 0;
				int viewH = listViewH_;
				int linesNum = GetLinesNum();
				// Cells are on a 47-pixel column pitch and a 50-pixel row pitch. The content
				// height is lines × 50 - 8, and this list always draws its scroll bar.
				int contentsHeight = linesNum * 50 - 8;
				apdat_.DrawVerticalScroll00(g, listX + 282 - 5 + 1, listTop, 8, viewH + dy, -touchScroll_, contentsHeight, viewH);
				// The clip keeps the cells inside the box and leaves its bottom 16 pixels free for
				// the hint line on page 0.
				g.ClipRect(box[0] + 3, box[1] + 3, box[2] - 6, box[3] - 16, true);
				if (view_.CheckFirstTouch(17))
				{
					surface.GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(32));
				}
				else
				{
					surface.GameView.AddTouch(g, 17, listX, listTop, VIEW_W, viewH, 0, TouchOption.Drag(1, 1).Flag(1));
				}
				for (int i = 0; i < numElements_; i++)
				{
					// The same visible-row window as the previous list is used here: rows outside
					// scrollValue_ - 1 to scrollValue_ + numMaxViewH_ + 1 are skipped.
					if (i / numMaxViewW_ < scrollValue_ - 1 || i / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1)
					{
						continue;
					}
					int x = listX + i % numMaxViewW_ * 47;
					int y = listTop + i / numMaxViewW_ * 50 + touchScroll_;
					// The selected cell uses frame 0 of seb[95], and every other cell uses frame
					// 1.
					int frame = 1;
					if (select_ == i)
					{
						frame = 0;
					}
					apdat_.resInterface_.seb[95].DrawFrame(g, x, y, apdat_.resInterface_.img, frame, -1);
					if (page_ == 0)
					{
						ItemData itemData = (ItemData)((Vector<object>)items).ElementAt(i);
						itemData.Draw(g, x + 2, y + 3);
						apdat_.DrawNumImage(g, 21, AppData.NUM_MUL, (long)itemData.GetStock(), string.Empty, x + 42, y + 42, 0, 68);
						if (itemData.new_)
						{
							apdat_.resCom_.seb[45].DrawFrame(g, x - 2, y - 2, apdat_.resCom_.img, loopCounter_ / 10 % 2, -1);
						}
						// The in-use label blinks on alternate 10-step spans of update_. It shows
						// when enableNum_ is positive and flag 536870912 is not set.
						if (itemData.enableNum_ > 0 && !itemData.Check(536870912) && update_ / 10 % 2 == 0)
						{
							AppData.DrawStringBold(g, LT("使用中"), (float)(x + 21), (float)y, AppData.COLOR_BLUE, AppData.COLOR_WHITE, 2, 10, false);
						}
					}
					else if (page_ == 1)
					{
						ItemData itemData = (ItemData)((Vector<object>)items).ElementAt(i);
						itemData.Draw(g, x + 2, y + 3);
						apdat_.DrawNumImage(g, 21, AppData.NUM_MUL, (long)itemData.GetStock(), string.Empty, x + 42, y + 42, 0, 68);
						if (itemData.new_)
						{
							apdat_.resCom_.seb[45].DrawFrame(g, x - 2, y - 2, apdat_.resCom_.img, loopCounter_ / 10 % 2, -1);
						}
					}
					else if (page_ == 2)
					{
						SozaiData sozaiData = (SozaiData)((Vector<object>)items).ElementAt(i);
						// Page 2 entries draw their icon from seb[170] by icon_, and a rank frame
						// from seb[34] by rank_.
						apdat_.DrawSebScale2(g, (float)(x + 21), (float)(y + 42 - 8), apdat_.resCom_.seb[170], sozaiData.icon_, 1, 100, (Vector<Matrix>)null);
						apdat_.DrawNumImage(g, 21, AppData.NUM_MUL, (long)sozaiData.GetStock(), string.Empty, x + 42, y + 42, 0, 68);
						apdat_.resCom_.seb[34].DrawFrame(g, x + 1, y + 1, apdat_.resCom_.img, sozaiData.rank_, -1);
					}
					AddScrollListTouch(g, x, y, 42, 42, listTop, viewH, i, 21, 131072);
				}
				g.PopClip();
				if (((Vector<object>)items).Size() == 0)
				{
					TextLayout.Draw(g, LT("アイテムがありません"), (float)box[0], (float)box[1], (float)box[2], (float)box[3], AppData.COLOR_BLACK, 0, 34);
				}
				// Second pass, drawn after the list. The selected tab is redrawn 10 pixels taller
				// and clipped to the tab, so it merges with the box below it. The clip starts one
				// pixel further right for every tab except the first.
				for (int t = 0; t < tabNames.Length; t++)
				{
					int x = boxX + tabStep * t;
					int y = tabY;
					int color = Graphics.GetColorOfRGB(198, 242, 213);
					int[] tab = new int[4] { x, y, tabW, tabH };
					if (t == page_)
					{
						int clipX = x;
						int clipY = y;
						int clipW = tabW - 1;
						int clipH = tabH - 1;
						if (t != 0)
						{
							clipX++;
							clipW--;
						}
						g.ClipRect(clipX, clipY, clipW, clipH, true);
						apdat_.DrawArcBox(g, x, y, tabW, tabH + 10, Graphics.GetColorOfRGB(58, 41, 25), Graphics.GetColorOfRGB(255, 255, 255), color, color);
						g.PopClip();
					}
					// Tab touches are left out while the first touch of 17 is active, so a drag
					// that starts on a tab is not taken as a tab press.
					if (!view_.CheckFirstTouch(17))
					{
						surface.GameView.AddTouch(g, 37, tab[0], tab[1], tab[2], tab[3], 917504 | t, TouchOption.Create().Margin(0, 0, 0, 0));
					}
					g.SetColor(AppData.COLOR_BLACK);
					if (Language.Japanese())
					{
						TextLayout.Draw(g, tabNames[t], (float)(tab[0] + 4), (float)tab[1], (float)(tab[2] - 16), (float)tab[3], AppData.COLOR_BLACK, 0, 34);
					}
					else if (t == 0)
					{
						TextLayout.Draw(g, tabNames[t], (float)(tab[0] + 4), (float)(tab[1] + (tab[3] - 12) / 2), 56f, 12f, AppData.COLOR_BLACK, 1, 34);
					}
					else
					{
						TextLayout.Draw(g, tabNames[t], (float)(tab[0] + 4), (float)tab[1], 56f, (float)tab[3], AppData.COLOR_BLACK, 1, 34);
					}
					// Each tab gets a badge with its own entry count, read from its Vector in
					// ary1_.
					Vector tabItems = (Vector)((Vector<object>)ary1_).ElementAt(t);
					apdat_.resInterface_.seb[4].DrawFrame(g, tab[0] + tab[2] - 12, tab[1] + 12, apdat_.resInterface_.img, 0, -1);
					apdat_.DrawNumImage(g, 21, string.Empty, (long)((Vector<object>)tabItems).Size(), string.Empty, tab[0] + tab[2] - 12, tab[1] + 12, 0, 34);
				}
				int infoW = 222;
				int infoH = 32;
				infoBox = apdat_.DrawWindow03(g, (VIEW_W - infoW) / 2, VIEW_H - infoH - 2, infoW, infoH, Graphics.GetColorOfRGB(0, 0, 0), Graphics.GetColorOfRGB(64, 64, 64), Graphics.GetColorOfRGB(128, 128, 128), Graphics.GetColorOfRGB(255, 255, 255));
				// The info window shows the name and description of the select_ entry, but only
				// when select_ is inside the current tab's list.
				if (select_ < ((Vector<object>)items).Size())
				{
					string text = string.Empty;
					if (page_ == 0 || page_ == 1)
					{
						ItemData itemData = (ItemData)((Vector<object>)items).ElementAt(select_);
						text = itemData.name_ + "\n" + itemData.explain_;
					}
					else
					{
						SozaiData sozaiData = (SozaiData)((Vector<object>)items).ElementAt(select_);
						text = sozaiData.name_ + "\n" + sozaiData.explain_;
					}
					TextLayout.Draw(g, text, (float)(infoBox[0] + 4), (float)(infoBox[1] + 4), (float)(infoBox[2] - 8), (float)(infoBox[3] - 8), AppData.COLOR_BLACK, 4, 17);
				}
			}
			else
			{
				// Every other type_ value is drawn by _draw6.
				_draw6(g);
			}
		}
	}
}
