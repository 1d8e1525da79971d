/*
 * Draws three pieces of the game screen's overlay UI: a production panel for the selected
 * building, a scrolling list of recent map events, and the two footer soft-key buttons. Besides
 * drawing, the building panel registers each button's tap area with GameView.AddTouch, passing
 * numeric ids that are handled elsewhere. That panel and the event list both read shared form
 * state (infoChip_, state_, scale_, draw_, infoPageHome_) and shared data on apdat_. They render
 * nothing unless that state says so.
 */
using System;
using System.Linq;
using java.util;
using kairo.unity.ui;
using kairo.unity;
using data;
using game;
using main;
using kairo.unity.util;
using kairo.unity.graph;
using surface;
using kairo.unity.surface;

namespace form
{
	/**
	 * ゲーム画面のフォーム.
	 */
	public partial class GameForm : MyFormBase
	{
		public void DrawInfoChip(Graphics g, Map map, bool noScene, int offX, int offY)
		{
			// Draws only when a chip is selected, this form is the top form and no scene is
			// playing; state_ must also be 0. Only model types 4 and 16 produce a panel, and the
			// map argument is not read.
			if (infoChip_ != null && apdat_.IsTopForm(this) && noScene)
			{
				if (state_ == 0)
				{
					Building building = infoChip_.GetBuilding();
					ChipModel model = building.GetModel();

					if (model != null && model.type_ == 4 && !building.ExistEnemy() && !building.IsConstructing() && !building.be_destruct_)
					{
						// Converts the chip's position plus a 30-pixel shift right and up into
						// screen space at scale_ percent; for example drawX_ 100, offX 0, scale_
						// 150 gives ax = 195.
						float ax = (infoChip_.drawX_+30 + offX) * scale_ / 100.0f;
						float ay = (infoChip_.drawY_-30 + offY) * scale_ / 100.0f;
						int w1 = 37;
						int h1 = 37;

						// Three cases: while a drop object exists nothing is drawn, with no
						// current material a picker is shown, otherwise the running job's timer
						// panel is shown.
						if (building.ExistDropObjectSozai())
						{
						}
						else if (building.sozai_ == null)
						{
							//新規作成
							int h = w1 + 2;
							int count = 4;
							// The frame is wide enough for count slots of h pixels plus 16 of
							// padding. Later code treats the returned array as x, y, width and
							// height.
							int[] rect = apdat_.DrawWaku(g, (int)ax, (int)ay, h * count + 16, h1 + 41);
							int xx = rect[0] + 9;
							Vector<SozaiData> vec = apdat_.GetSozaiList(model);
							for (int i=0; i<count; i++)
							{
								int page = i + model.infoPage_;
								// With more entries than slots the page index wraps. With 6
								// entries and infoPage_ 4 the slots show entries 4, 5, 0 and 1.
								// With count or fewer entries there is no wrap, so any slot past
								// the list end stays empty.
								if (vec.Size() > count)
								{
									page = (i + model.infoPage_) % vec.Size();
								}
								int x = xx + i*h;
								int y = rect[1] + 36;
								int frameColor = Graphics.GetColorOfRGB(0,255,0);
								int conerColor = Graphics.GetColorOfRGB(255,255,255);
								int sideColor = Graphics.GetColorOfRGB(248,248,248);
								int fillColor = Graphics.GetColorOfRGB(111,238,113);

								SozaiData sozai = null;
								if (page < vec.Size())
								{
									sozai = vec.ElementAt(page);
								}

								if (sozai != null)
								{
									if (sozai == null || apdat_.itemData_[sozai.item_].GetStock()<=0)
									{
										g.SetRenderMode(0, 128, 127);	//暗く赤っぽく
									}
									apdat_.DrawBackBox(g, x, y, w1, h1, frameColor, conerColor, sideColor, fillColor);
									apdat_.DrawSebScale2(g, x + w1 / 2+1, y + h1 - 3, apdat_.resCom_.seb[170], sozai.icon_, 1, 100, null);
									apdat_.DrawNumImage(g, 21, AppData.NUM_MUL, apdat_.itemData_[sozai.item_].GetStock(), "", x + w1, y + h1, 0, 68);

									apdat_.resCom_.seb[34].DrawFrame(g, x + 1, y + 1, apdat_.resCom_.img, sozai.rank_, -1);

									if (sozai == null || apdat_.itemData_[sozai.item_].GetStock() <= 0)
									{
										g.SetRenderMode(0, 255, 0);	//戻す
									}
									// The touch id ORs 131072 with 1000 plus the material id; id 5
									// gives 131072 | 1005 = 132077.
									GameView.AddTouch(g, 43, x, y, w1, h1, 131072 | (1000 + sozai.id_),
										TouchOption.Create(4).Margin(0,0,0,0));
								}
								else
								{
									//空き
									apdat_.DrawBoxCaption(g, x, y, w1, h1, Graphics.GetColorOfRGB(65,116,112));
									apdat_.resCom_.seb[186].DrawFrame(g, x+w1/2, y+h1/2, apdat_.resCom_.img, 3, -1);
									GameView.AddTouch(g, 43, x, y, w1, h1, 141071,
										TouchOption.Create(4).Margin(0,0,0,0));
								}
							}

							g.SetColor(AppData.COLOR_BLACK);
							if (Language.Japanese())
							{
								g.DrawString(LT("作るモノを選んでね"), (float)xx, (float)(rect[1] + 10), 1);
							}
							else
							{
								TextLayout.Draw(g, LT("作るモノを選んでね"), xx, rect[1]+4, 116, 24, AppData.COLOR_BLACK, 2, 33);
							}

							int bw = 39;
							int bh = 24;
							// The button sits over the last slot's column, on the caption row at
							// the top of the frame.
							int xx2 = xx + (count-1)* h;
							int yy2 = rect[1] + 4;
							apdat_.resInterface_.seb[15].DrawFrame(g, xx2, yy2, apdat_.resInterface_.img, 0, -1);

							GameView.AddTouch(g, 35, xx2, yy2, bw, bh, 133072,
								TouchOption.Create(4).Margin(0,0,0,0));

							if (vec.Size() > count)
							{
								// Paging arrows are added only when the list wraps. draw_%20/5
								// cycles through 0 to 3, so each arrow moves outward by up to 3
								// pixels from its base 20-pixel offset.
								GameView.AddTouch(g, 39, rect[0]-draw_%20/5-20, rect[1]+36+h1/2, apdat_.resInterface_.seb[9], 0, 133172,
									TouchOption.Create(4).Margin(20, 20, 20, 20));
								GameView.AddTouch(g, 39, rect[0]+rect[2]+draw_%20/5+20, rect[1]+36+h1/2, apdat_.resInterface_.seb[9], 1, 133173,
									TouchOption.Create(4).Margin(20, 20, 20, 20));
							}
						}
						else
						{
							SozaiData sozai = building.sozai_;

							int[] rect = apdat_.DrawWaku(g, (int)ax, (int)ay, w1 + 88, h1+9);
							int x = rect[0]+4;
							int y = rect[1]+6;

							int[] rect2 = apdat_.DrawBackBox(g, x, y, w1, h1, Graphics.GetColorOfRGB(0,255,0), Graphics.GetColorOfRGB(255,255,255), Graphics.GetColorOfRGB(248,248,248), Graphics.GetColorOfRGB(111,238,113));
							apdat_.DrawSebScale2(g, x + w1 / 2+1, y + h1 - 3, apdat_.resCom_.seb[170], sozai.icon_, 1, 100, null);
							// The remaining seconds are printed near the frame's top-right corner.
							apdat_.DrawTimeImage(g, building.GetSaikutsuSecond(), rect[0]+rect[2]-5, rect[1]+3, 4, true);

							// The gauge is filled with elapsed time (total minus remaining); a
							// 60-second job with 20 left fills 40 of 60.
							long gzival = building.sozai_.GetSecond() - building.GetSaikutsuSecond(); 
							apdat_.DrawFillGaugeBar(g, rect[0]+45, rect[1]+14, 76, 4, gzival,  building.sozai_.GetSecond(), AppData.COLOR_BLACK, Graphics.GetColorOfRGB(153,217,234), AppData.COLOR_WHITE);

							int bw = 39;
							int bh = 24;
							int x2 = rect[0]+45;
							int y2 = rect[1]+19;
							apdat_.resInterface_.seb[15].DrawFrame(g, x2, y2, apdat_.resInterface_.img, 0, -1);
							GameView.AddTouch(g, 35, x2, y2, bw, bh, 133072,
								TouchOption.Create(4).Margin(0,0,0,0));

							x2 = rect[0]+45 + w1+2;
							y2 = rect[1]+19;
							if (data.ItemData.GetItemData(1024).GetStock() <= 0)
							{
								g.SetRenderMode(0, 128, 127);	//暗く赤っぽく
							}
							apdat_.resInterface_.seb[16].DrawFrame(g, x2, y2, apdat_.resInterface_.img, 0, -1);
							apdat_.DrawNumImage(g, 20, AppData.NUM_MUL, data.ItemData.GetItemData(1024).GetStock(), "", x2+bw, y2+bh, 0, 68);
							if (data.ItemData.GetItemData(1024).GetStock() <= 0)
							{
								g.SetRenderMode(0, 255, 0);	//戻す
							}
							else
							{
								GameView.AddTouch(g, 35, x2, y2, bw, bh, 133073,
									TouchOption.Create(4).Margin(0,0,0,0));
							}

							// The extra badge appears only when bit 2048 of save_.ints[6] is set
							// and item 1024 stock is zero.
							if (BitUtil.Check(apdat_.save_.ints[6], 2048))
							{
								if (data.ItemData.GetItemData(1024).GetStock() <= 0)
								{
									apdat_.resInterface_.seb[80].DrawFrame(g, x2 + bw - 5, y2 - 12, apdat_.resInterface_.img, 0, -1);
									GameView.AddTouch(g, 40, x2 + bw - 5, y2 - 12, 50, 20, 135072,
										TouchOption.Create(4).Margin(20, 20, 20, 20));
								}
							}
						}
					}
					else if (model != null && model.type_ == 16 && building.resident_ != null && !building.ExistEnemy() && !building.IsConstructing() && !building.be_destruct_)
					{
						float ax = (infoChip_.drawX_+30 + offX) * scale_ / 100.0f;
						float ay = (infoChip_.drawY_-30 + offY) * scale_ / 100.0f;
						int w1 = 38;
						int h1 = 38;
						int pitch = w1+12;
						int count = 3;

						int maxCount = building.GetSyouhinLimit();
						// The frame is 106 pixels tall while the building has room for more
						// products, because the picker row is drawn. Once syouhin_ reaches
						// GetSyouhinLimit() the frame drops to 62 pixels and the picker is
						// skipped.
						int wh = building.syouhin_.Size() < maxCount ? 106 : 62;
						int[] rect = apdat_.DrawWaku(g, (int)ax, (int)ay, pitch * count + 6, wh);
						int xx = rect[0]+10;
						if (building.syouhin_.Size() < maxCount)
						{
							Vector<SyouhinData> vec = apdat_.GetSyouhinList();
							for (int i=0; i<count; i++)
							{
								// Uses the form-level infoPageHome_ as its page offset and wraps
								// the same way as the material picker.
								int page = i + infoPageHome_;
								if (vec.Size() > count)
								{
									page = (i + infoPageHome_) % vec.Size();
								}
								int x = xx + i*pitch;
								int y = rect[1] + 36;
								int frameColor = Graphics.GetColorOfRGB(255,255,0);
								int conerColor = Graphics.GetColorOfRGB(255,255,255);
								int sideColor = Graphics.GetColorOfRGB(248,248,248);
								int fillColor = Graphics.GetColorOfRGB(248,248,128);

								SyouhinData syouhin = null;
								if (page < vec.Size())
								{
									syouhin = vec.ElementAt(page);
								}

								if (syouhin != null)
								{
									bool enable = true;
									// A product is enabled only when every material it lists has
									// stock above zero; the first empty one stops the check.
									for (int j=0; j<syouhin.sozai_.Length; j++)
									{
										SozaiData sozai = apdat_.sozaiData_[syouhin.sozai_[j]];
										if (sozai.GetStock() <= 0)
										{
											enable = false;
											break;
										}
									}
									if (!enable)
									{
										g.SetRenderMode(0, 128, 127);	//暗く赤っぽく
									}
									int[] recti = apdat_.DrawBackBox(g, x, y, w1, h1, frameColor, conerColor, sideColor, fillColor);
									apdat_.DrawSebScale2(g, x + w1 / 2, y + h1 - 1, apdat_.resCom_.seb[171], syouhin.icon_, 1, 100, null);
									apdat_.resCom_.seb[34].DrawFrame(g, x + 1, y + 1, apdat_.resCom_.img, syouhin.rank_, -1);

									int w2 = 16;
									int h2 = 16;
									int pitch2 = w2-1;
									// Material badges sit along the bottom of the rectangle
									// DrawBackBox returned. They are laid out right to left from
									// the slot's right edge, with a 15-pixel pitch so the 16-pixel
									// boxes overlap by one pixel.
									int y2 = recti[1] + recti[3] - h2;
									for (int j=0; j<syouhin.sozai_.Length; j++)
									{
										int x2 = x + w1 - (j+1)*pitch2 - 1;
										SozaiData sozai = apdat_.sozaiData_[syouhin.sozai_[j]];
										AppData.FillRect2(g, x2, y2, w2, h2, AppData.COLOR_BLUE, AppData.COLOR_WHITE);
										apdat_.DrawSebScale2(g, x2, y2, apdat_.resCom_.seb[170], sozai.icon_, 0, 50, null);
										apdat_.DrawNumImage(g, 8, "", sozai.GetStock(), "", x2 + w2, y2 + h2, 0, 68);
									}

									if (!enable)
									{
										g.SetRenderMode(0, 255, 0);	//戻す
									}
									GameView.AddTouch(g, 44, x, y, w1, h1, 131072 | (1000 + syouhin.id_),
										TouchOption.Create(4).Margin(0,0,0,0));
								}
								else
								{
									//空き
									apdat_.DrawBoxCaption(g, x, y, w1, h1, Graphics.GetColorOfRGB(65,116,112));
									apdat_.resCom_.seb[186].DrawFrame(g, x+w1/2, y+h1/2, apdat_.resCom_.img, 3, -1);
									GameView.AddTouch(g, 44, x, y, w1, h1, 141071,
										TouchOption.Create(4).Margin(0,0,0,0));
								}
							}

							if (vec.Size() > count)
							{
								GameView.AddTouch(g, 39, rect[0]-draw_%20/5-20, rect[1]+36+h1/2, apdat_.resInterface_.seb[9], 0, 133172,
									TouchOption.Create(4).Margin(20, 20, 20, 20));
								GameView.AddTouch(g, 39, rect[0]+rect[2]+draw_%20/5+20, rect[1]+36+h1/2, apdat_.resInterface_.seb[9], 1, 133173,
									TouchOption.Create(4).Margin(20, 20, 20, 20));
							}
						}

						{
							//もちものを表示
							int w2 = 20;
							int h2 = 20;
							int yy9 = rect[1]+ (building.syouhin_.Size() < maxCount ? 78: 33);
							int xEnd = rect[0]+rect[2]-11-w2;
							// cur is the first held product whose second_ is zero or more, or -1
							// if there is none. The first loop skips it so the second loop can
							// draw it last, on top of its neighbours.
							int cur = -1;
							for (int i2=0; i2<maxCount; i2++)
							{
								if (i2 >= building.syouhin_.Size())
								{
									break;
								}
								SyouhinObject syouhin2 = building.syouhin_.ElementAt(i2);
								if (syouhin2.second_ >= 0)
								{
									cur = i2;
									break;
								}
							}
							for (int i2=maxCount-1; i2>=0; i2--)
							{
								int pitch2 = w2;
								if (maxCount > 1)
								{
									// Spreads maxCount slots across about 87 pixels, capped at 25
									// per step. With maxCount 3, 67/2 = 33 is capped to 25; with
									// 5, 67/4 = 16 and the icons overlap.
									pitch2 = (87-w2) / (maxCount-1);
									if (pitch2 > w2+5)
									{
										pitch2 = w2+5;
									}
								}
								// The last slot is anchored at xEnd and earlier slots step
								// leftward, so slot maxCount-1 is rightmost.
								int x2 = xEnd - (maxCount-1-i2) * pitch2;
								if (i2 < building.syouhin_.Size())
								{
									if (cur == i2)
									{
										continue;
									}
									apdat_.FillCaption2(g, x2, yy9, w2, h2, AppData.COLOR_BLACK, AppData.COLOR_WHITE);
								}
								else
								{
									apdat_.resCom_.seb[111].DrawFrame(g, x2, yy9, apdat_.resCom_.img, 0, -1);
								}

								if (i2 < building.syouhin_.Size())
								{
									SyouhinObject syouhin2 = building.syouhin_.ElementAt(i2);

									apdat_.DrawSebScale2(g, x2+1, yy9+1, apdat_.resCom_.seb[224], syouhin2.GetSyouhinData().icon_, 0, 100, null);

									if (syouhin2.effectFrame_ > 0)
									{
										// The effect animation frame counts up as effectFrame_
										// falls from 20, and frames past the sprite's last frame
										// are skipped.
										int n = 20 - syouhin2.effectFrame_;
										if (n < apdat_.resGame_.seb[48].GetMaxFrame())
										{
											apdat_.resGame_.seb[48].DrawFrame(g, x2+w2/2, yy9+h2, apdat_.resGame_.img, n, -1);
										}
									}
								}
							}

							//カレントの商品を後で表示
							for (int i2=0; i2<maxCount; i2++)
							{
								if (i2 != cur)
								{
									continue;
								}
								// The current product is raised 2 pixels and is the only one that
								// gets a time label.
								int ad = -2;
								int pitch2 = w2;
								if (maxCount > 1)
								{
									pitch2 = (87-w2) / (maxCount-1);
									if (pitch2 > w2+5)
									{
										pitch2 = w2+5;
									}
								}
								int x2 = xEnd - (maxCount-1-i2) * pitch2;
								if (i2 < building.syouhin_.Size())
								{
									apdat_.FillCaption2(g, x2, yy9 + ad, w2, h2, AppData.COLOR_BLACK, AppData.COLOR_WHITE);
								}
								else
								{
									apdat_.resCom_.seb[111].DrawFrame(g, x2, yy9 + ad, apdat_.resCom_.img, 0, -1);
								}

								if (i2 < building.syouhin_.Size())
								{
									SyouhinObject syouhin2 = building.syouhin_.ElementAt(i2);
									apdat_.DrawSebScale2(g, x2+1, yy9+1+ad, apdat_.resCom_.seb[224], syouhin2.GetSyouhinData().icon_, 0, 100, null);
									if (syouhin2.second_ >= 0)
									{
										//取りもち商品が座っている場合
										apdat_.DrawTimeImage(g, syouhin2.second_, x2 + w2/2, yy9+h2+ad, 66, 14);
									}
									if (syouhin2.effectFrame_ > 0)
									{
										int n = 20 - syouhin2.effectFrame_;
										if (n < apdat_.resGame_.seb[48].GetMaxFrame())
										{
											apdat_.resGame_.seb[48].DrawFrame(g, x2+w2/2, yy9+h2+ad, apdat_.resGame_.img, n, -1);
										}
									}
								}
							}
						}

						{
							int xc = xx;
							int yc = rect[1] + (building.syouhin_.Size() < maxCount ? 78 : 33);
							int wc = 42;
							// A black strip BOTTOM_INFO_BAR tall sits at the same height as the
							// held-product row, and the visit animation is drawn inside it.
							int hc = BOTTOM_INFO_BAR;
							g.SetColor(AppData.COLOR_BLACK);
							g.FillRect(xc, yc-1, wc, hc);
							apdat_.DrawVisitAnim(g, xc + 21, yc + 38, building, false);
						}

						g.SetColor(AppData.COLOR_BLACK);
						if (Language.Japanese())
						{
							g.DrawString(LT("商品制作"), rect[0]+ 9, rect[1]+9, 1);
						}
						else
						{
							TextLayout.Draw(g, LT("商品制作"), xx, rect[1]+4, 60, 24, AppData.COLOR_BLACK, 2, 33);
						}

						{
							int bw = 39;
							int bh = 24;
							int x2 = rect[0]+10+60;
							int y2 = rect[1]+3;
							apdat_.resInterface_.seb[15].DrawFrame(g, x2, y2, apdat_.resInterface_.img, 0, -1);
							GameView.AddTouch(g, 35, x2, y2, bw, bh, 133072,
								TouchOption.Create(4).Margin(0,0,0,0));
						}

						// ena is set when some held product has second_ above 0 and com counts
						// those products. Zero stock of item 1024 then clears ena regardless,
						// dimming the button and withholding its touch area.
						bool ena = false;
						int com = 0;
						for (int i2=0; i2<building.syouhin_.Size(); i2++)
						{
							SyouhinObject syouhin2 = building.syouhin_.ElementAt(i2);
							if (syouhin2.second_ > 0)
							{
								ena = true;
								com++;
							}
						}

						if (data.ItemData.GetItemData(1024).GetStock()<=0)
						{
							ena = false;
						}

						if (!ena)
						{
							g.SetRenderMode(0, 128, 127);	//暗く赤っぽく
						}
						int x3 = rect[0]+10+60+w1+2;
						int y3 = rect[1]+3;
						int w3 = 39;
						int h3 = 24;
						apdat_.resInterface_.seb[16].DrawFrame(g, x3, y3, apdat_.resInterface_.img, 0, -1);
						if (com == 0)
						{
							apdat_.DrawNumImage(g, 20, AppData.NUM_MUL, data.ItemData.GetItemData(1024).GetStock(), "", x3+w3, y3+h3, 0, 68);
						}
						else
						{
							// When products are pending, both the stock and the pending count com
							// are shown instead of the stock alone.
							apdat_.DrawSlushNum(g, 20, x3 + w3, y3 + h3, data.ItemData.GetItemData(1024).GetStock(), com, 68);
						}
						if (ena)
						{
							GameView.AddTouch(g, 35, x3, y3, w3, h3, 133073,
								TouchOption.Create(4).Margin(0,0,0,0));
						}

						if (!ena)
						{
							g.SetRenderMode(0, 255, 0);	//戻す
						}

						if (BitUtil.Check(apdat_.save_.ints[6], 2048) && data.ItemData.GetItemData(1024).GetStock() <= 0)
						{
							apdat_.resInterface_.seb[80].DrawFrame(g, x3 + w3 - 5, y3 - 12, apdat_.resInterface_.img, 0, -1);
							GameView.AddTouch(g, 40, x3 + w3 - 5, y3 - 12, 50, 20, 135072,
								TouchOption.Create(4).Margin(20, 20, 20, 20));
						}

						// The level-up button is centred at the bottom of the view only while
						// level_ is below levelMax_. The price uses number style 9 instead of 4
						// when the player's money is below the price.
						if (building.GetModel().level_ < building.GetModel().levelMax_)
						{
							apdat_.resGame_.seb[60].DrawFrame(g, ((VIEW_W-153)/2), (VIEW_H-43), apdat_.resGame_.img, 0, -1);
							GameView.AddTouch(g, 40, ((VIEW_W-153)/2), (VIEW_H-43), 153, 19, 135073,
								TouchOption.Create(4).Margin(20, 20, 20, 20));
							int numType = 4;
							if (apdat_.GetMoney() < building.GetModel().GetLevelUpPrice())
							{
								numType = 9;
							}
							y3 = apdat_.DrawNumImage(g, numType, "", building.GetModel().GetLevelUpPrice(), "", ((VIEW_W-153)/2)+153-3,
								(VIEW_H-43) + 4, 0, 4);
							// The value DrawNumImage returns is reused as the x base, and the
							// seb[92] frame is drawn 18 pixels left of it.
							apdat_.resCom_.seb[92].DrawFrame(g, y3-18, ((VIEW_H-43) + 4 - 1), apdat_.resCom_.img, 0, -1);
						}
					}
				}
			}
		}

		/**
		 * マップの歴史を描画.
		 */
		public void DrawMapHistory(Graphics g)
		{
			Map map = apdat_.scene_.GetCenterMap();
			int xx = apdat_.GetTopBarWidthLeft()-1;
			// Spans the gap between the left and right top bars with 2 extra pixels. If that gap
			// is under 210, the width is forced to 210 and the list is aligned to the right bar.
			int ww = VIEW_W-(apdat_.GetTopBarWidthLeft() + apdat_.GetTopBarWidthRight())+2;
			if (ww < 210)
			{
				ww = 210;
				xx = VIEW_W - apdat_.GetTopBarWidthRight() - ww;
			}
			int hh = 12;
			int lineH = hh+1;

			int yy = 1;
			int yb = 1;

			// Narrow or tall views (width/height under 1.34, or width 341 or less) move the list
			// to just above the bottom info bar, growing upward. Drawing there is clipped, and the
			// PopClip at the end must match this ClipRect.
			bool ui = (view_.GetGameWidth() / (view_.GetGameHeight() * 1.0f) < 1.34f || view_.GetGameWidth() <= 341);
			if (ui)
			{
				yy = VIEW_H - BOTTOM_INFO_BAR-hh;
				xx = (VIEW_W - ww) / 2;
				g.ClipRect(0, 0, VIEW_W, VIEW_H - BOTTOM_INFO_BAR, true);
			}
			for (int i=0; i<map.history_.Size(); i++)
			{
				Map.MapHistory histo = map.history_.ElementAt(i);
				// yy carries across iterations, so any offset applied to one row also moves every
				// later row.
				if (i > 0)
				{
					if (!ui)
					{
						yy += lineH;
					}
					else
					{
						yy -= lineH;
					}
				}
				if (histo.frame_ >= 100)
				{
					if (!ui)
					{
						// Once frame_ reaches 100 the row eases back by up to one line height,
						// driven by frame_-100. Because yy accumulates, rows below it close up
						// smoothly.
						yy -= Graph.Easing(0, lineH, 4, histo.frame_-100, 80);
					}
					else
					{
						yy += Graph.Easing(0, lineH, 4, histo.frame_-100, 80);
					}
				}

				if (!ui)
				{
					// Ignoring easing, rows land at yy 1, 14, 27 and 40, and the row at 53 hits
					// the 66 limit, so at most 4 rows fit, or 2 on weak draw devices. This matches
					// the ui branch's index caps.
					if (yy+lineH >= yb + lineH*5)
					{
						break;
					}
					if (main.AppData.IsWeakDrawDevice() && yy+lineH >= yb + lineH*3)
					{
						break;
					}
				}
				else
				{
					if (i >= 4)
					{
						break;
					}
					if (main.AppData.IsWeakDrawDevice() && i >= 2)
					{
						break;
					}
				}

				int x2 = xx, y2 = yy, w2 = ww, h2 = hh;

				if (histo.human_ != null && histo.human_.type_ == 2)
				{
					// Entries for humans of type 2 slide in from the left and all others from the
					// right, each easing into place over the first 80 frames.
					x2 = Graph.Easing(x2 - VIEW_W/3*2, x2, 3, histo.frame_, 80);
				}
				else
				{
					x2 = Graph.Easing(x2 + VIEW_W/3*2, x2, 3, histo.frame_, 80);
				}

				// The bar graphic is mirrored: type 2 entries put the end cap on the left, and
				// other entries put it on the right.
				if (histo.human_ == null || histo.human_.type_ != 2)
				{
					apdat_.DrawSebRepeat(g, x2, y2, apdat_.resStageObj_.seb[3], 3, ww-3, -1);
					apdat_.resStageObj_.seb[3].DrawFrame(g, x2+ww-3, y2, apdat_.resStageObj_.img, 2, -1);
				}
				else
				{
					apdat_.resStageObj_.seb[3].DrawFrame(g, x2, y2, apdat_.resStageObj_.img, 4, -1);
					apdat_.DrawSebRepeat(g, x2+3, y2, apdat_.resStageObj_.seb[3], 5, ww-3, -1);
				}

				int color = Graphics.GetColorOfRGB(0x4c,0x4c,0x4c);
				if (histo.human_ != null && histo.human_.type_ == 2)
				{
					color = Graphics.GetColorOfRGB(0xff,0xb5,0x95);
				}

				// syumi_ -1 marks a plain text entry. Any other value indexes syumiData_ for an
				// icon and builds a line from the human's name, with a fixed experience label on
				// the right.
				if (histo.syumi_ == -1)
				{
					string text = "<si=10>" + histo.text_ + "</si>";
					TextLayout.Draw(g, text, x2 + 24+1, y2, ww-50, hh, color, 0, 34);
				}
				else
				{
					string text = StringUtil.Replace(LT("<si=10><0>の趣味</si>"), histo.human_.GetName());

					if (Language.English())
					{
						// English text is shrunk from size tag 10 to 7 to fit the 100-pixel text
						// area.
						text = StringUtil.Replace(text, "<si=10>", "<si=7>");
					}

					g.SetColor(131, 252, 155);
					g.FillRect(x2 + 100, y2, 58, hh);
					apdat_.resCom_.seb[213].DrawFrame(g, x2+100, y2-1, apdat_.resCom_.img, apdat_.syumiData_[histo.syumi_].icon_, -1);

					TextLayout.Draw(g, text, x2 + 0, y2, 100, hh, color, 0, 36);
					TextLayout.Draw(g, LT("<si=10>経験値+1</si>"), x2+ 100+60, y2, ww, hh, color, 0, 33);
				}

				int ah = 12;
				int dx = 0;
				if (histo.human_ != null && histo.human_.type_ == 2)
				{
					// The body equipment's eye offsets shift the avatar so it sits in its 32-pixel
					// clip box. Without equipment, dx 0 and ah 12 are used.
					data.EquipData ed = histo.human_.GetBodyEquipData();

					if (ed != null)
					{
						dx = ed.GetBattleBodyEyeX();
						ah = ed.GetBattleBodyEyeY();
					}

					histo.human_.Draw(g, x2+1+16-dx, y2+1+12+ah, 149, 0, new int[]{x2+1, y2+1, 32, hh});
				}
				// For entries that are not type 2, the avatar is drawn at the right end, only on
				// plain text entries. dx and ah keep their defaults there because only the type 2
				// branch changes them.
				if (histo.human_ != null && histo.human_.type_ != 2 && histo.syumi_ == -1)
				{
					histo.human_.Draw(g, x2+w2-1-16+dx, y2+1+12+ah, 150, 0, new int[]{x2+w2-1-32, y2+1, 32, hh});
				}
			}
			if (ui)
			{
				g.PopClip();
			}
		}

		/**
		 * フッターのソフトキーを描く.
		 */
		public void DrawSoftMenu(Graphics g, string soft_left, string soft_right, bool main)
		{
			int curLeft = -1;
			int curRight = -1;
			// Finds the label index for each key. An empty string skips matching, a duplicate
			// label keeps the last index found, and a key with no match draws no button.
			for (int i=0; i<AppData.softLabels_.Length; i++)
			{
				if (soft_left != string.Empty && AppData.softLabels_[i].CompareTo(soft_left) == 0)
				{
					curLeft = i;
				}
				if (soft_right != string.Empty && AppData.softLabels_[i].CompareTo(soft_right) == 0)
				{
					curRight = i;
				}
			}
			// Both buttons share a column 37 pixels in from the game width's right edge. The left
			// key sits at y 104 and the right key at y 176.
			int w1 = GameView.GetInstance().GetGameWidth()-35 - 2;
			int h = 36;

			int yLeft = 32 + h *2;
			int yRight = 32 + h *4;

			if (curLeft != -1)
			{
				apdat_.DrawSoftMenuButton(g, main, curLeft, w1, yLeft, true);
			}
			if (curRight != -1)
			{
				apdat_.DrawSoftMenuButton(g, main, curRight, w1, yRight, false);
			}
		}
	}
}
