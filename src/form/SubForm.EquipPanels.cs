/*
 * Draws equipment for the sub form: a small picture panel for an item and a larger info card
 * beneath it whose contents depend on the item's type. The info card builds on the picture panel:
 * DrawEquipInfo calls the full DrawEquipPanel overload, then draws a window below the icon and,
 * for type 0, adds the three-box speed strip from DrawSpeedPanel. Type 0 items get a battle
 * character sprite, level, stats, skill and speeds. Type 1 items get a vehicle and walk gauges.
 * Any other type gets its own drawing and only its positive stats. The shared loopCounter_ makes
 * the "equipped" and max-level marks blink.
 */
using System;

using kairo.unity.ui;
using kairo.unity.util;
using main;
using game;
using data;
using system.friend.ui;

namespace form {
	public partial class SubForm : MyFormBase {
		
		/// <summary>
		/// Returns the rect of the info window, not of the icon panel. A null equip still draws the
		/// empty icon background and a window holding only the not-equipped message.
		/// </summary>
		public int[] DrawEquipInfo(Graphics g, int ofx, int ofy, Equip equip) {
			EquipData equipData = null;
			if (equip != null) {
				equipData = equip.equipData_;
			}
			
			var pw = 64;
			var ph = 64;
			
			var w = 168;
			var h = 64;
			
			// ix is taken from the default width of 168 before the type-0 widening, so the icon is
			// centred as if w were 168 (ofx + 52).
			var ix = ofx + (w - pw) / 2;
			var iy = ofy;
			
			var offx = 0;
			var offy = 0;
			// Type 0 needs a taller, wider window to fit the extra stat rows and speed strip. In
			// English it grows by 54 more, and the window is shifted left by half of that (27) so
			// it stays roughly under the icon.
			if (equipData != null && equipData.type_ == 0) {
				w = 174;
				h = 78;
				
				if (Language.English()) {
					offx = 54;
					w += offx;
				}
			}
			
			var rect = DrawEquipPanel(g, equip, ix, iy, pw, ph, false, false, true, true, true, false, true);
			
			if (human_ != null && human_.IsEquip(equip)) {
			// Blinks: the label shows while loopCounter_ / 10 is even, so it is on for ten counts
			// and off for the next ten.
			if (loopCounter_ / 10 % 2 == 0) {
				AppData.DrawStringBold(g, LT("装備中"), rect[0] + rect[2] / 2, rect[1] + 1, AppData.COLOR_RED, AppData.COLOR_WHITE, 66, 10, false);
			}
			}
			
			
			rect = apdat_.DrawWindow00(g, ofx - offx / 2, ofy + ph + 2, w, h, Graphics.GetColorOfRGB(93, 138, 249), AppData.COLOR_WHITE, Graphics.GetColorOfRGB(233, 255, 253));
			
			if (equip == null) {
				AppData.DrawStringBold(g, LT("装備していません"), rect[0] + rect[2] / 2, rect[1] + rect[3] / 2, AppData.COLOR_RED, AppData.COLOR_WHITE, 34, false);
			} else {
				AppData.DrawString(g, equipData.name_, rect[0] + rect[2] / 2, rect[1] + 5, AppData.COLOR_BLACK, 2, 11);
				
				var type = "";
				var kind = "";
				
				if (equipData.type_ == 0) {
					//星
					if (equipData.Check(2)) {
						apdat_.resCom_.seb[71].DrawFrame(g, rect[0] + 5, rect[1] + 4 - 1, apdat_.resCom_.img, 1, -1);
						apdat_.DrawNumImage(g, 21, "", equipData.star_, "", rect[0] + 5 + 11, rect[1] + 4 + 1, 0, 1);
					}
					
					
					
					//レベル
					if (equipData.type_ == 0) {
						// The number is drawn against the window's right edge. Its return value
						// anchors the level label and the max-level marker drawn next to it.
						var tmp = apdat_.DrawNumImage(g, 21, "", equip.level_, "", rect[0] + rect[2] - 4, rect[1] + 4 + 1, 0, 4);
						apdat_.resCom_.seb[131].DrawFrame(g, tmp - 1, rect[1] + 4 + 1, apdat_.resCom_.img, 2, -1);
						
						
						if (equip.level_ >= equipData.levelLimit_) {
						if (loopCounter_ / 10 % 2 == 0) {
							apdat_.resCom_.seb[121].DrawFrame(g, tmp - 2, rect[1] + 4 + 1 + 3, apdat_.resCom_.img, 0, -1);
						}
						}
					}
					
					// Column pitch is 82, plus 27 in English (offx / 2), matching the wider
					// window.
					var h2 = 82 + offx / 2;
					for (var i = 0; i < 2; i++) {
						for (var j = 0; j < 2; j++) {
							// Lays stats 0..3 out as a 2x2 grid in row order. For example, i=1,
							// j=0 gives stat 2 in the left column of the second row at rect y +
							// 28.
							var tempId = j + i * 2;
							var x = rect[0] + 5 + j * h2;
							var y = rect[1] + 6 + 11 * (i + 1);
							
							g.SetColor(AppData.COLOR_BLACK);
							apdat_.resCom_.seb[164].DrawFrame(g, x, y, apdat_.resCom_.img, tempId, -1);
							apdat_.resCom_.seb[132].DrawFrame(g, x + 12, y, apdat_.resCom_.img, tempId, -1);
							apdat_.DrawNumImage(g, 20, "", equip.GetParam(tempId), "", x + 76 + offx / 2, y, 0, 4);
						}
					}
					
					// Picks the frame for the position icon: 5 by default, 6 for flag 8, and 7 for
					// flag 16. Flag 16 wins when both are set.
					var dx = 5;
					if (equip.equipData_.Check(16)) {
						dx = 7;
					} else if (equip.equipData_.Check(8)) {
						dx = 6;
					}
					//前衛・側面・後衛
					apdat_.resCom_.seb[199].DrawFrame(g, rect[0] + 5, rect[1] + 6 + 11 * 3, apdat_.resCom_.img, dx, -1);
					
					//攻撃属性
					apdat_.resCom_.seb[163].DrawFrame(g, rect[0] + 5 + 55 + offx / 2, rect[1] + 6 + 11 * 3, apdat_.resCom_.img, 0, -1);
					AppData.DrawString(g, equip.GetSkill().name_, rect[0] + rect[2] - 11, rect[1] + 6 + 11 * 3 + 1, AppData.COLOR_BLACK, 4, 10);
					
					var rx = rect[0] + 4;
					var ry = rect[1] + 51;
					// The friend argument is null here, so the speeds come from the equip's
					// getters with no friend given.
					DrawSpeedPanel(g, equip, rx, ry, null);
				} else if (equipData.type_ == 1) {
					// In English the labels move 10 left and the gauges 10 right, widening the gap
					// for the longer label text.
					var tm = 0;
					if (Language.English()) {
						tm = 10;
					}
					AppData.DrawString(g, LT("速さ"), rect[0] + (rect[2] - 56) / 2 - tm, rect[1] + 5 + 15 * 1, AppData.COLOR_BLACK, 1, 10);
					AppData.DrawString(g, LT("距離"), rect[0] + (rect[2] - 56) / 2 - tm, rect[1] + 5 + 15 * 2, AppData.COLOR_BLACK, 1, 10);
					
					apdat_.DrawWalkSpeedGauge(g, rect[0] + (rect[2] - 56) / 2 + 22 + tm, rect[1] + 5 + 15 * 1 + 1, equipData.GetWalkSpeedGaugeValue());
					apdat_.DrawWalkRangeGauge(g, rect[0] + (rect[2] - 56) / 2 + 22 + tm, rect[1] + 5 + 15 * 2 + 1, equipData.GetWalkLengthGaugeValue());
					
					var text = StringUtil.Replace("<0>  <1>", equip.GetSkill().name_ + "\t" + equip.GetSkill().GetValueText());
					AppData.DrawString(g, text, rect[0] + rect[2] / 2, rect[1] + 5 + 45, AppData.COLOR_BLACK, 2, 10);
				} else {
					// Only stats with a positive value get a row. k counts the rows drawn so they
					// stay contiguous: values {3,0,5,0} put stat 0 at y + 15 and stat 2 at y + 30.
					// The 0 * w2 term keeps everything in one column.
					var w2 = 82;
					var k = 0;
					for (var i = 0; i < 4; i++) {
						if (equip.GetParam(i) <= 0) {
							continue;
						}
						var x = rect[0] + 4 + 42 + 0 * w2;
						var y = rect[1] + 5 + 15 * (k + 1);
						k++;
						
						g.SetColor(AppData.COLOR_BLACK);
						apdat_.resCom_.seb[164].DrawFrame(g, x, y, apdat_.resCom_.img, i, -1);
						apdat_.resCom_.seb[132].DrawFrame(g, x + 12, y, apdat_.resCom_.img, i, -1);
						apdat_.DrawNumImage(g, 20, "", equip.GetParam(i), "", x + 76 + (Language.English() ? 32 : 0), y, 0, 4);
					}
					
					var text = StringUtil.Replace("<0>  <1>", equip.GetSkill().name_ + "\t" + equip.GetSkill().GetValueText());
					AppData.DrawString(g, text, rect[0] + rect[2] / 2, rect[1] + 5 + 45, AppData.COLOR_BLACK, 2, 10);
				}
			}
			
			return rect;
		}
		
		/// <summary>
		/// Draws three equal boxes side by side for speedPower_, speedHenshin_ and speedSkill_.
		/// Frame 0, 1 or 2 selects each box's icon and caption. Each box starts w - 1 to the right
		/// of the previous one (x, x + 55, x + 110), so neighbouring borders share one pixel
		/// column.
		/// </summary>
		private void DrawSpeedPanel(Graphics g, EquipData data, int x, int y) {
			var w = 56;
			var h = 23;
			
			var dx = x;
			var dy = y;
			
			// Each box is an outer border, an inner border one pixel in, and a fill two pixels in.
			// They are drawn in that order.
			g.SetColor(133, 175, 189);
			g.DrawRect2(dx, dy, w-0, h-0);
			
			g.SetColor(189, 225, 233);
			g.DrawRect2(dx + 1, dy + 1, w-2, h-2);
			
			g.SetColor(233, 252, 254);
			g.FillRect(dx + 2, dy + 2, w-3, h-3);
			
			apdat_.resCom_.seb[167].DrawFrame(g, dx + 3, dy + 8, apdat_.resCom_.img, 0, -1);
			apdat_.resCom_.seb[149].DrawFrame(g, dx + 4 + 9, dy + 1, apdat_.resCom_.img, 0, -1);
			apdat_.DrawSpeedGauge(g, dx + 13, dy + 14 + 1, data.speedPower_);
			apdat_.DrawNumImage(g, 2, "", data.speedPower_, "", dx + 27 + 13, dy + 14, 0, 1);
			
			dx = x + w - 1;
			g.SetColor(133, 175, 189);
			g.DrawRect2(dx, dy, w-0, h-0);
			
			g.SetColor(189, 225, 233);
			g.DrawRect2(dx + 1, dy + 1, w-2, h-2);
			
			g.SetColor(233, 252, 254);
			g.FillRect(dx + 2, dy + 2, w-3, h-3);
			
			apdat_.resCom_.seb[167].DrawFrame(g, dx + 3, dy + 8, apdat_.resCom_.img, 1, -1);
			apdat_.resCom_.seb[149].DrawFrame(g, dx + 4 + 9, dy + 1, apdat_.resCom_.img, 1, -1);
			apdat_.DrawSpeedGauge(g, dx + 13, dy + 14 + 1, data.speedHenshin_);
			apdat_.DrawNumImage(g, 2, "", data.speedHenshin_, "", dx + 27 + 13, dy + 14, 0, 1);
			
			dx = x + (w - 1) * 2;
			g.SetColor(133, 175, 189);
			g.DrawRect2(dx, dy, w-0, h-0);
			
			g.SetColor(189, 225, 233);
			g.DrawRect2(dx + 1, dy + 1, w-2, h-2);
			
			g.SetColor(233, 252, 254);
			g.FillRect(dx + 2, dy + 2, w-3, h-3);
			
			apdat_.resCom_.seb[167].DrawFrame(g, dx + 3, dy + 8, apdat_.resCom_.img, 2, -1);
			apdat_.resCom_.seb[149].DrawFrame(g, dx + 4 + 9, dy + 1, apdat_.resCom_.img, 2, -1);
			apdat_.DrawSpeedGauge(g, dx + 13, dy + 14 + 1, data.speedSkill_);
			apdat_.DrawNumImage(g, 2, "", data.speedSkill_, "", dx + 27 + 13, dy + 14, 0, 1);
		}
		
		/// <summary>
		/// Same three-box layout as the EquipData overload, but values come from the equip's
		/// getters with the given friend. In English each box widens to 74 (boxes at x, x + 73, x +
		/// 146), and the gauge and number move 9 right.
		/// </summary>
		private void DrawSpeedPanel(Graphics g, Equip equip, int x, int y, Friend friend) {
			var w = 56;
			var h = 23;
			
			if (Language.English()) {
				w += 18;
			}
			
			var tweak = 0;
			if (Language.English()) {
				tweak = 9;
			}
			
			
			var dx = x;
			var dy = y;
			
			g.SetColor(133, 175, 189);
			g.DrawRect2(dx, dy, w-0, h-0);
			
			g.SetColor(189, 225, 233);
			g.DrawRect2(dx + 1, dy + 1, w-2, h-2);
			
			g.SetColor(233, 252, 254);
			g.FillRect(dx + 2, dy + 2, w-3, h-3);
			
			apdat_.resCom_.seb[167].DrawFrame(g, dx + 3, dy + 8, apdat_.resCom_.img, 0, -1);
			apdat_.resCom_.seb[149].DrawFrame(g, dx + 4 + 9, dy + 1, apdat_.resCom_.img, 0, -1);
			apdat_.DrawSpeedGauge(g, dx + 13 + tweak, dy + 14 + 1, equip.GetSpeedPower(friend));
			apdat_.DrawNumImage(g, 2, "", equip.GetSpeedPower(friend), "", dx + 27 + 13 + tweak, dy + 14, 0, 1);
			
			dx = x + (w - 1);
			g.SetColor(133, 175, 189);
			g.DrawRect2(dx, dy, w-0, h-0);
			
			g.SetColor(189, 225, 233);
			g.DrawRect2(dx + 1, dy + 1, w-2, h-2);
			
			g.SetColor(233, 252, 254);
			g.FillRect(dx + 2, dy + 2, w-3, h-3);
			
			apdat_.resCom_.seb[167].DrawFrame(g, dx + 3, dy + 8, apdat_.resCom_.img, 1, -1);
			apdat_.resCom_.seb[149].DrawFrame(g, dx + 4 + 9, dy + 1, apdat_.resCom_.img, 1, -1);
			apdat_.DrawSpeedGauge(g, dx + 13 + tweak, dy + 14 + 1, equip.GetSpeedHenshin(friend));
			apdat_.DrawNumImage(g, 2, "", equip.GetSpeedHenshin(friend), "", dx + 27 + 13 + tweak, dy + 14, 0, 1);
			
			dx = x + (w - 1) * 2;
			g.SetColor(133, 175, 189);
			g.DrawRect2(dx, dy, w-0, h-0);
			
			g.SetColor(189, 225, 233);
			g.DrawRect2(dx + 1, dy + 1, w-2, h-2);
			
			g.SetColor(233, 252, 254);
			g.FillRect(dx + 2, dy + 2, w-3, h-3);
			
			apdat_.resCom_.seb[167].DrawFrame(g, dx + 3, dy + 8, apdat_.resCom_.img, 2, -1);
			apdat_.resCom_.seb[149].DrawFrame(g, dx + 4 + 9, dy + 1, apdat_.resCom_.img, 2, -1);
			apdat_.DrawSpeedGauge(g, dx + 13 + tweak, dy + 14 + 1, equip.GetSpeedSkill(friend));
			apdat_.DrawNumImage(g, 2, "", equip.GetSpeedSkill(friend), "", dx + 27 + 13 + tweak, dy + 14, 0, 1);
		}
		
		/// <summary>
		/// The shorter overloads each fill in one more argument and pass it along the chain.
		/// Through this one and the next, draw_back, draw_element, draw_star and draw_speed all
		/// default to true. Going through the 11-argument overload instead leaves draw_speed false.
		/// </summary>
		public int[] DrawEquipPanel(Graphics g, Equip equip, int ix, int iy, int w, int h, bool active, bool draw_lv) {
			return DrawEquipPanel(g, equip, ix, iy, w, h, active, draw_lv, true);
		}
		
		public int[] DrawEquipPanel(Graphics g, Equip equip, int ix, int iy, int w, int h, bool active, bool draw_lv, bool draw_back) {
			return DrawEquipPanel(g, equip, ix, iy, w, h, active, draw_lv, draw_back, true, true, true);
		}
		
		public int[] DrawEquipPanel(Graphics g, Equip equip, int ix, int iy, int w, int h, bool active, bool draw_lv, bool draw_back, bool draw_element) {
			return DrawEquipPanel(g, equip, ix, iy, w, h, active, draw_lv, draw_back, draw_element, true);
		}
		
		public int[] DrawEquipPanel(Graphics g, Equip equip, int ix, int iy, int w, int h, bool active, bool draw_lv, bool draw_back, bool draw_element, bool draw_star) {
			return DrawEquipPanel(g, equip, ix, iy, w, h, active, draw_lv, draw_back, draw_element, draw_star, false);
		}
		
		public int[] DrawEquipPanel(Graphics g, Equip equip, int ix, int iy, int w, int h, bool active, bool draw_lv, bool draw_back, bool draw_element, bool draw_star, bool draw_speed) {
			return DrawEquipPanel(g, equip, ix, iy, w, h, active, draw_lv, draw_back, draw_element, draw_star, draw_speed, false);
		}
		
		/// <summary>
		/// Returns {ix, iy, w, h}. With no equip data, only the background is drawn before
		/// returning.
		/// </summary>
		public int[] DrawEquipPanel(Graphics g, Equip equip, int ix, int iy, int w, int h, bool active, bool draw_lv, bool draw_back, bool draw_element, bool draw_star, bool draw_speed, bool not_offset) {
			EquipData equipData = null;
			if (equip != null) {
				equipData = equip.equipData_;
			}
			
			var col0 = Graphics.GetColorOfRGB(75, 175, 234);
			var col1 = Graphics.GetColorOfRGB(147, 235, 252);
			if (active) {
				col0 = Graphics.GetColorOfRGB(196, 191, 65);
				col1 = Graphics.GetColorOfRGB(252, 249, 148);
			}
			
			// The background frame is the item's element, or 0 when there is no equip or its
			// element is -1.
			var element = 0;
			if (equip != null && equip.equipData_.element_ != -1)
				element = equip.equipData_.element_;
			
			if (draw_back) {
				apdat_.DrawSebScale(g, ix, iy, apdat_.resInterface_.seb[31], element, 0, w, h);
			}
			
			var rect = new int[] { ix, iy, w, h };
			if (equipData == null) {
				return rect;
			}
			
			if (!not_offset) {
				// The clip spans from screen top y = 0 down to one pixel above the panel bottom,
				// inset by one pixel on each side. A sprite may rise above the panel but cannot
				// spill below or sideways. It is popped after the type-specific drawing.
				g.ClipRect(rect[0] + 1, 0, rect[2] - 2, rect[1] + 1 + rect[3] - 2, true);
			}
			if (equipData.type_ == 0) {
				var bodyType = 100;
				var ox = equipData.GetOffX();
				var oy = equipData.GetOffY();
				// Negative vertical offsets are clamped to 0, so the sprite is never lifted above
				// its default foot line (four pixels above the panel bottom). not_offset drops the
				// offset entirely.
				if (oy < 0) {
					oy = 0;
				}
				var size = 0;
				
				if (not_offset) {
					oy = 0;
				}
				if (equipData.battleBodySize_ == 2) {
					size = 2;
				}
				
				apdat_.DrawBattleCharacter(g, rect[0] + rect[2] / 2 + ox, rect[1] + rect[3] - 4 + oy, 21, 0, 0, equipData.GetBattleBodyImgId(), bodyType, size, null, null);
			} else if (equipData.type_ == 1) {
				var vdata = apdat_.vehicleData_[equipData.vehicle_];
				var seb = vdata.seb_ + 4;
				
				// The vehicle gets its own clip inside the panel, nested within the outer clip
				// when not_offset is false. It is popped straight after drawing.
				g.ClipRect(rect[0] + 1, rect[1] + 1, rect[2] - 2, rect[3] - 2, true);
				apdat_.DrawVehicle(g, rect[0] + rect[2] / 2, rect[1] + rect[3] - 18, seb, 1);
				g.PopClip();
			} else {
				equipData.Draw(g, rect[0] + rect[2] / 2 + equipData.offX_, rect[1] + rect[3] / 2 + equipData.offY_);
			}
			if (!not_offset) {
				g.PopClip();
			}
			
			if (equipData.type_ == 0) {
				//レベル
				if (draw_lv) {
					// The level number is drawn against the right edge. The label goes 10 left of
					// the returned x, and the blinking max-level marker goes at that x.
					var tmp = apdat_.DrawNumImage(g, 51, "", equip.level_, "", rect[0] + rect[2] - 1, rect[1] + 1, 0, 4);
					apdat_.resCom_.seb[70].DrawFrame(g, tmp - 10, rect[1] + 1, apdat_.resCom_.img, 0, -1);
					
					if (equip.level_ >= equip.equipData_.levelLimit_) {
					if (loopCounter_ / 10 % 2 == 0) {
						apdat_.resCom_.seb[121].DrawFrame(g, tmp, rect[1] + 1, apdat_.resCom_.img, 0, -1);
					}
					}
				}
				
				if (draw_star) {
					// Panels 64 or more wide use the larger rank image from frame set 30. Narrower
					// ones use the smaller set 34.
					if (w >= 64) {
						apdat_.resCom_.seb[30].DrawFrame(g, rect[0] + 2, rect[1] + 2, apdat_.resCom_.img, equip.equipData_.rank_, -1);
					} else {
						apdat_.resCom_.seb[34].DrawFrame(g, rect[0] + 1, rect[1] + 1, apdat_.resCom_.img, equip.equipData_.rank_, -1);
					}
				}
				
				if (draw_speed) {
					// The three speeds are stacked in the bottom-right corner, 7 pixels apart,
					// starting 22 above the panel bottom. Each has its icon 9 pixels left of its
					// number.
					apdat_.resCom_.seb[167].DrawFrame(g, rect[0] + rect[2] - 9 - 5 - 1, rect[1] + rect[3] - 22, apdat_.resCom_.img, 0, -1);
					apdat_.DrawNumImage(g, 2, "", equipData.speedPower_, "", rect[0] + rect[2] - 5 - 1, rect[1] + rect[3] - 22, 0, 1);
				
					apdat_.resCom_.seb[167].DrawFrame(g, rect[0] + rect[2] - 9 - 5 - 1, rect[1] + rect[3] - 22 + 7, apdat_.resCom_.img, 1, -1);
					apdat_.DrawNumImage(g, 2, "", equipData.speedHenshin_, "", rect[0] + rect[2] - 5 - 1, rect[1] + rect[3] - 22 + 7, 0, 1);
				
					apdat_.resCom_.seb[167].DrawFrame(g, rect[0] + rect[2] - 9 - 5 - 1, rect[1] + rect[3] - 22 + 14, apdat_.resCom_.img, 2, -1);
					apdat_.DrawNumImage(g, 2, "", equipData.speedSkill_, "", rect[0] + rect[2] - 5 - 1, rect[1] + rect[3] - 22 + 14, 0, 1);
				}
			}
			
			return rect;
		}
	}
}
