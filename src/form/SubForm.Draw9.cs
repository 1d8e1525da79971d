/*
 * Draws one frame of the sub-screen selected by type_, covering the TYPE_ZIGYOU_* screens, the
 * TYPE_SOUBI_KAIHATSU* screens, TYPE_NEW_SOUBI and TYPE_NEW_KICHI_EQUIP, and passes any other
 * type_ to _draw10. Each branch reads form state (page_, value1_, value2_, frame_, frame2_, step_,
 * the list fields and the scroll fields) together with apdat_ and baisyuuCtrl_. It registers hit
 * areas through GameView.AddTouch while it draws, so the touch rectangles come from the same
 * rectangles that the Draw/Fill helpers return. The list screens call ScrollList before they read
 * listViewH_, scrollValue_ and touchScroll_ to place and cull rows. Every clip and pushed font is
 * popped inside the branch that set it.
 */
using kairo.unity.graph;
using kairo.unity.surface;
using kairo.unity.ui;
using kairo.unity.util;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		private void _draw9(Graphics g)
		{
			// Checking save_ for null first means screens drawn before save data exists never read
			// ints. When slot 10 holds a nonzero value, the WIN, LOSE, SKILL_USE and equipment
			// pop-up branches cover the whole view with a translucent white or black layer before
			// drawing on top of it.
			bool dimBackground = apdat_.save_ != null && apdat_.save_.ints[10] != 0;

			// Top menu. The event background is anchored at bottom centre, then the headquarters
			// info panel is drawn on the left with four stacked command buttons to its right.
			if (type_ == TYPE_ZIGYOU_TOP) {
				int eventId = eventIds_[0];
				resEvents_[eventId].seb[0].DrawFrame(g, (float)(VIEW_W / 2), (float)VIEW_H, resEvents_[eventId].img, 0, -1);
				DrawFullWindow(g, MyFormBase.LT("事業活動"), 100);
				// The content is centred vertically for a 240-high layout plus 22. With VIEW_H =
				// 240 this gives 44 + 22 / 2 = 55. With VIEW_H = 320 it gives 44 + 102 / 2 = 95.
				int top = 44 + (VIEW_H + 22 - 240) / 2;
				int buttonW = 156;
				int buttonH = 38;
				int buttonStep = buttonH + 3;
				// The 360-wide layout is centred horizontally. The info panel starts 16 px in and
				// the buttons start 150 + 6 px after it. With VIEW_W = 360 that puts infoX at 16
				// and buttonX at 172.
				int buttonX = (VIEW_W - 360) / 2 + 16 + 150 + 6;
				int infoX = (VIEW_W - 360) / 2 + 16;
				// On narrow views the centred position would go off screen, so both columns are
				// pinned. With VIEW_W = 320, (−40) / 2 + 16 = −4, which is below 4, so infoX
				// becomes 4 and buttonX becomes 156.
				if (infoX < 4) {
					infoX = 4;
					buttonX = 156;
				}
				DrawHonsyaJyouhou(g, infoX, top);
				java.util.Vector<data.CompanyData> companies = apdat_.GetKigyouList();
				java.util.Vector<data.CompanyData> targets = GetBaisyuusakiList();
				// The loop stops at the first target whose new_ flag is set. That single flag
				// decides whether the first button gets the blinking marker.
				bool hasNewTarget = false;
				for (int i = 0; i < targets.Size(); i++) {
					data.CompanyData target = targets.ElementAt(i);
					if (target.new_) {
						hasNewTarget = true;
						break;
					}
				}
				// The index of a label in this array becomes both its row (y = top + i * 41) and
				// the low bits of its touch value. Reordering the array therefore changes what
				// each touch reports.
				string[] labels = new string[] { MyFormBase.LT("会社の買収"), MyFormBase.LT("本社情報"), MyFormBase.LT("会社一覧"), MyFormBase.LT("買収スキル") };
				for (int i = 0; i < labels.Length; i++) {
					int x = buttonX;
					int y = top + i * buttonStep;
					// The returned rectangle is read as x, y, width, height. The touch area and
					// the count badge below are both placed from it, not from the requested
					// coordinates.
					int[] button = apdat_.DrawCommandButton03(g, labels[i], x, y, buttonW, buttonH, main.AppData.COLOR_WHITE, Graphics.GetColorOfRGB(146, 146, 146), main.AppData.COLOR_BLACK, Graphics.GetColorOfRGB(64, 188, 88), Graphics.GetColorOfRGB(110, 200, 110), Graphics.GetColorOfRGB(232, 248, 184));
					// 131072 is 1 << 17, so OR-ing in i (0 to 3) leaves the high bit untouched.
					// Each button reports 131072 + i.
					surface.GameView.AddTouch(g, 35, button[0], button[1], button[2], button[3], 131072 | i, TouchOption.Create().Margin(0, 0, 0, 0));
					// In English the count bubble moves 8 px right. The same offset is applied to
					// both badges below.
					int badgeOffset = 0;
					if (Language.English()) {
						badgeOffset = 8;
					}
					if (i == 0) {
						if (hasNewTarget) {
							// loopCounter_ / 10 % 2 alternates between frames 0 and 1 every ten
							// counts, which makes the marker blink. Example: counts 0–9 give frame
							// 0 and counts 10–19 give frame 1.
							apdat_.resCom_.seb[49].DrawFrame(g, (float)(button[0] + 3), (float)(button[1] + 3), apdat_.resCom_.img, loopCounter_ / 10 % 2, -1);
						}
						// Only buttons 0 and 2 get a count bubble. Button 0 shows the size of the
						// GetBaisyuusakiList result and button 2 shows the size of
						// apdat_.GetKigyouList(). The bubble sits 20 px inside the right edge and
						// is centred vertically.
						apdat_.resInterface_.seb[4].DrawFrame(g, (float)(button[0] + button[2] - 20 + badgeOffset), (float)(button[1] + button[3] / 2), apdat_.resInterface_.img, 0, -1);
						apdat_.DrawNumImage(g, 21, string.Empty, (long)targets.Size(), string.Empty, button[0] + button[2] - 20 + badgeOffset, button[1] + button[3] / 2, 0, 34);
					} else if (i == 2) {
						apdat_.resInterface_.seb[4].DrawFrame(g, (float)(button[0] + button[2] - 20 + badgeOffset), (float)(button[1] + button[3] / 2), apdat_.resInterface_.img, 0, -1);
						apdat_.DrawNumImage(g, 21, string.Empty, (long)companies.Size(), string.Empty, button[0] + button[2] - 20 + badgeOffset, button[1] + button[3] / 2, 0, 34);
					}
				}
			} else if (type_ == TYPE_ZIGYOU_BAISYUU) {
				int eventId = eventIds_[0];
				resEvents_[eventId].seb[0].DrawFrame(g, (float)(VIEW_W / 2), (float)VIEW_H, resEvents_[eventId].img, 0, -1);
				// The length of this array sets how many buy buttons appear in the bottom row.
				// Each entry is the count printed on its button and passed to GetKounyuuKinngaku
				// for the price.
				int[] buyCounts = baisyuuCtrl_.GetKounyuuSuu();
				int[] title = DrawFullTitle(g, MyFormBase.LT("企業買収"), 100);
				// The panel is 354 wide but shrinks to the game width when the view is narrower.
				// The whole contest layout below is positioned from the panel rectangle.
				int panelW = 354;
				if (view_.GetGameWidth() < panelW) {
					panelW = view_.GetGameWidth();
				}
				// The panel goes two pixels under the title rectangle (title[1] + title[3]), plus
				// the same vertical centring offset used by the menu screens.
				int[] panel = apdat_.DrawWindow03(g, (VIEW_W - panelW) / 2, title[1] + title[3] + 2 + (VIEW_H + 22 - 240) / 2, panelW, 145f, Graphics.GetColorOfRGB(0, 0, 0), Graphics.GetColorOfRGB(64, 64, 64), Graphics.GetColorOfRGB(128, 128, 128), Graphics.GetColorOfRGB(255, 255, 255));
				main.AppData.DrawGradation(g, (float)(panel[0] + 2), (float)(panel[1] + 2), (float)(panel[2] - 6), (float)(panel[3] - 6), main.AppData.COLOR_WHITE, main.AppData.COLOR_GRAY);
				int captionW = 129;
				int captionH = 33;
				int boxW = 102;
				int boxH = 33;
				// The two percentages use integer division, so they are truncated. Example: 4,999
				// of 10,000 shares gives 49, not 50. The later lead checks and the 50 minus
				// percent counter both use these truncated values.
				int enemyPercent = baisyuuCtrl_.enemyKabusuu_ * 100 / baisyuuCtrl_.target_.kabusuu_;
				int myPercent = baisyuuCtrl_.myKabusuu_ * 100 / baisyuuCtrl_.target_.kabusuu_;
				int top = panel[1];

				// rival side
				g.SetRenderMode(1, 222, 33);
				// The rival caption box overhangs the panel's left edge by 3 px. The render mode
				// is switched only while the box is filled and returns to (0, 255, 0) before the
				// labels are drawn.
				int[] enemyCaption = apdat_.FillCaption2(g, panel[0] - 3, top + 2, captionW, captionH, Graphics.GetColorOfRGB(162, 207, 239), Graphics.GetColorOfRGB(77, 150, 207));
				g.SetRenderMode(0, 255, 0);
				main.AppData.DrawStringBold(g, MyFormBase.LT("予算"), (float)(enemyCaption[0] + 18), (float)(enemyCaption[1] + 4), main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 1, 10, true);
				main.AppData.DrawStringBold(g, MyFormBase.LT("資金"), (float)(enemyCaption[0] + 18), (float)(enemyCaption[1] + 4 + 16), main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 1, 10, true);
				// The sprite and the value sit almost on the same right-anchored point: 14 px
				// versus 15 px in from the caption's right edge minus 9. Both rows of the caption
				// use this pattern, 16 px apart.
				apdat_.resNum_.seb[50].DrawFrame(g, (float)(enemyCaption[0] + enemyCaption[2] - 9 - 14), (float)(enemyCaption[1] + 4), apdat_.resNum_.img, 27, -1);
				apdat_.DrawNumDotImage(g, 50, string.Empty, baisyuuCtrl_.enemyShisan_, string.Empty, enemyCaption[0] + enemyCaption[2] - 9 - 15, enemyCaption[1] + 4, 0, 4);
				apdat_.resNum_.seb[50].DrawFrame(g, (float)(enemyCaption[0] + enemyCaption[2] - 9 - 14), (float)(enemyCaption[1] + 4 + 16), apdat_.resNum_.img, 27, -1);
				apdat_.DrawNumDotImage(g, 50, string.Empty, baisyuuCtrl_.enemyShikin_, string.Empty, enemyCaption[0] + enemyCaption[2] - 9 - 15, enemyCaption[1] + 4 + 16, 0, 4);
				// While enemyShisanFrame_ is positive, elapsed is 40 minus that frame. It is
				// clamped to 4 before the quadratic, so the pop-up's vertical offset changes only
				// over the first four counts and then holds still. Example: frame 38 gives elapsed
				// 2, and frame 20 gives elapsed 20, clamped to 4.
				if (baisyuuCtrl_.enemyShisanFrame_ > 0) {
					int elapsed = 40 - baisyuuCtrl_.enemyShisanFrame_;
					int bounce = (int)main.AppData.QuadraticFunction(1f, main.AppData.ClampMax(elapsed, 4), 2f, -4f);
					// A rise picks number style 37 and a plus sign. Anything else, including no
					// change, picks 39 and a minus sign. The magnitude is always the absolute
					// difference, so an unchanged value shows a minus sign with 0.
					int numType = baisyuuCtrl_.enemyShisanAft_ > baisyuuCtrl_.enemyShisanPre_ ? 37 : 39;
					string sign = baisyuuCtrl_.enemyShisanAft_ > baisyuuCtrl_.enemyShisanPre_ ? main.AppData.NUM_PLUS : main.AppData.NUM_MINUS;
					int diff = java.lang.JMath.Abs(baisyuuCtrl_.enemyShisanPre_ - baisyuuCtrl_.enemyShisanAft_);
					apdat_.DrawNumDotImage(g, numType, sign, diff, string.Empty, enemyCaption[0] + enemyCaption[2], enemyCaption[1] + 11 + bounce, 0, 4);
				}
				g.SetRenderMode(1, 222, 33);
				// The share box goes one pixel under the caption (caption y + height + 1). The
				// same mode switch and restore wrap only the gradient fill.
				int[] enemyBox = apdat_.DrawGradationBox(g, (float)(enemyCaption[0] + 9), (float)(enemyCaption[1] + enemyCaption[3] + 1), (float)boxW, (float)boxH, Graphics.GetColorOfRGB(158, 183, 171), Graphics.GetColorOfRGB(243, 251, 247), Graphics.GetColorOfRGB(243, 251, 247), Graphics.GetColorOfRGB(151, 248, 200), 0f);
				g.SetRenderMode(0, 255, 0);
				// Non-Japanese-style text uses size 8 instead of 10 for the box label.
				int labelSize = 10;
				if (!main.AppData.IsJapaneseStyle()) {
					labelSize = 8;
				}
				main.AppData.DrawStringBold(g, MyFormBase.LT("取得"), (float)(enemyBox[0] + 5), (float)(enemyBox[1] + 5), main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 1, labelSize, true);
				// This English offset is set once here and reused for the player's share box
				// further down. Changing it moves both sides.
				int sharesOffset = 0;
				if (Language.English()) {
					sharesOffset = -8;
				}
				apdat_.resNum_.seb[49].DrawFrame(g, (float)(enemyBox[0] + enemyBox[2] - 5 - 9 + sharesOffset), (float)(enemyBox[1] + 5), apdat_.resNum_.img, 24, -1);
				apdat_.DrawNumConnmaImage(g, 49, string.Empty, baisyuuCtrl_.enemyKabusuu_, string.Empty, enemyBox[0] + enemyBox[2] - 5 - 9 + sharesOffset, enemyBox[1] + 5, 0, 4);
				// The percentage is centred under the share count, 13 px lower, and the percent
				// suffix is appended by DrawNumImage.
				apdat_.DrawNumImage(g, 20, string.Empty, (long)enemyPercent, main.AppData.NUM_PERCENT, enemyBox[0] + enemyBox[2] / 2, enemyBox[1] + 5 + 13, 0, 2);
				// The leader marker uses a strict comparison. When the two truncated percentages
				// are equal, neither side gets it.
				if (enemyPercent > myPercent) {
					apdat_.resCom_.seb[181].DrawFrame(g, (float)(enemyBox[0] + 68), (float)(enemyBox[1] + 16), apdat_.resCom_.img, 0, -1);
				}
				// The funds-change pop-up is drawn while enemyShikinFrame_ is positive, at a fixed
				// height of caption y + 29. It has no bounce, unlike the other pop-up.
				if (baisyuuCtrl_.enemyShikinFrame_ > 0) {
					if (baisyuuCtrl_.enemyKounyuu_.Size() > 0) {
						int numType = baisyuuCtrl_.enemyShikinAft_ > baisyuuCtrl_.enemyShikinPre_ ? 37 : 39;
						string sign = baisyuuCtrl_.enemyShikinAft_ > baisyuuCtrl_.enemyShikinPre_ ? main.AppData.NUM_PLUS : main.AppData.NUM_MINUS;
						int diff = java.lang.JMath.Abs(baisyuuCtrl_.enemyShikinPre_ - baisyuuCtrl_.enemyShikinAft_);
						apdat_.DrawNumDotImage(g, numType, sign, diff, string.Empty, enemyCaption[0] + enemyCaption[2], enemyCaption[1] + 29, 0, 4);
					} else {
						int numType = baisyuuCtrl_.enemyShikinAft_ > baisyuuCtrl_.enemyShikinPre_ ? 37 : 39;
						string sign = baisyuuCtrl_.enemyShikinAft_ > baisyuuCtrl_.enemyShikinPre_ ? main.AppData.NUM_PLUS : main.AppData.NUM_MINUS;
						int diff = java.lang.JMath.Abs(baisyuuCtrl_.enemyShikinPre_ - baisyuuCtrl_.enemyShikinAft_);
						apdat_.DrawNumDotImage(g, numType, sign, diff, string.Empty, enemyCaption[0] + enemyCaption[2], enemyCaption[1] + 29, 0, 4);
					}
				}
				// While the rival has purchases in flight, the number of queued entries is shown
				// as "+N" just right of its share box.
				if (baisyuuCtrl_.enemyKounyuu_.Size() > 0) {
					apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, (long)baisyuuCtrl_.enemyKounyuu_.Size(), string.Empty, enemyBox[0] + enemyBox[2] + 11, enemyBox[1] + 13, 0, 4);
				}
				// This gauge anchor is also the landing point for rival shares in the flight loop
				// below. Moving the gauge therefore moves the flight targets too.
				int enemyGaugeX = panel[0] + 26;
				int enemyGaugeY = top + 120;
				baisyuuCtrl_.DrawEnemyGauge(g, enemyGaugeX, enemyGaugeY);
				// Default pose is motion 21, frame 0. If the rival has purchases in flight it
				// plays motion 165, cycling through the motion's frames. Otherwise, if only the
				// player is buying, it shows motion 173. The rival's own purchases take precedence
				// when both queues are non-empty.
				int enemyMotion = 21;
				int enemyMotionFrame = 0;
				int enemyFlag = -1;
				int enemyPose = -1;
				if (baisyuuCtrl_.enemyKounyuu_.Size() > 0) {
					enemyMotion = 165;
					// Taking enemyFrame_ modulo the motion's maximum frame keeps the index inside
					// the sprite's frame range however long the counter has run.
					enemyMotionFrame = baisyuuCtrl_.enemyFrame_ % apdat_.resBody_.seb[enemyMotion].GetMaxFrame();
					enemyPose = 2;
				} else if (baisyuuCtrl_.myKounyuu_.Size() > 0) {
					enemyMotion = 173;
					enemyPose = 0;
				}
				baisyuuCtrl_.enemyHuman_.DrawHuman(g, panel[0] + 16, top + 120, enemyMotion, enemyMotionFrame, enemyPose, enemyFlag);
				apdat_.resCom_.seb[180].DrawFrame(g, (float)(panel[0] + 16), (float)(top + 120 - 7), apdat_.resCom_.img, 1, -1);
				// When the rival leads, a marker is drawn above its figure along with 50 minus the
				// rival's percentage, clamped to 0. Example: 42% shows 8, and any value of 50% or
				// more shows 0.
				if (enemyPercent > myPercent) {
					apdat_.resCom_.seb[185].DrawFrame(g, (float)(panel[0] + 16), (float)(top + 120 - 25), apdat_.resCom_.img, 0, -1);
					// The number's x offset depends on style: 0 for Japanese style and −22
					// otherwise. A Chinese-style check follows and overrides both with 28.
					int countOffset = main.AppData.IsJapaneseStyle() ? 0 : -22;
					if (main.AppData.IsChineseStyle()) {
						countOffset = 28;
					}
					main.AppData.DrawString(g, java.lang.JString.ValueOf(main.AppData.ClampMin(50 - enemyPercent, 0)), (float)(panel[0] + 16 + 29 + countOffset), (float)(top + 120 - 45), main.AppData.COLOR_RED, 4, 10);
				}
				g.SetColor(Graphics.GetColorOfRGB(105, 110, 104));
				// The rival's name label is centred under its caption using the "8,," font string.
				g.DrawString(MyFormBase.LF("8,,"), MyFormBase.LT("ﾗｲﾊﾞﾙ商事"), (float)(enemyCaption[0] + enemyCaption[2] / 2), (float)(top + 124), 2);

				// player side
				g.SetRenderMode(1, 222, 33);
				// The player caption mirrors the rival's. It is right-aligned so it overhangs the
				// panel's right edge by 3 px.
				int[] myCaption = apdat_.FillCaption2(g, panel[0] + panel[2] + 3 - captionW, top + 2, captionW, captionH, Graphics.GetColorOfRGB(162, 207, 239), Graphics.GetColorOfRGB(77, 150, 207));
				g.SetRenderMode(0, 255, 0);
				main.AppData.DrawStringBold(g, MyFormBase.LT("予算"), (float)(myCaption[0] + 18), (float)(myCaption[1] + 4), main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 1, 10, true);
				main.AppData.DrawStringBold(g, MyFormBase.LT("資金"), (float)(myCaption[0] + 18), (float)(myCaption[1] + 4 + 16), main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 1, 10, true);
				apdat_.resNum_.seb[50].DrawFrame(g, (float)(myCaption[0] + myCaption[2] - 9 - 14), (float)(myCaption[1] + 4), apdat_.resNum_.img, 27, -1);
				apdat_.DrawNumDotImage(g, 50, string.Empty, baisyuuCtrl_.myShisan_, string.Empty, myCaption[0] + myCaption[2] - 9 - 15, myCaption[1] + 4, 0, 4);
				apdat_.resNum_.seb[50].DrawFrame(g, (float)(myCaption[0] + myCaption[2] - 9 - 14), (float)(myCaption[1] + 4 + 16), apdat_.resNum_.img, 27, -1);
				apdat_.DrawNumDotImage(g, 50, string.Empty, baisyuuCtrl_.myShikin_, string.Empty, myCaption[0] + myCaption[2] - 9 - 15, myCaption[1] + 4 + 16, 0, 4);
				// When IsImakamo() is true, a hint sprite bobs by one pixel, switching every ten
				// draw_ counts.
				if (baisyuuCtrl_.IsImakamo()) {
					apdat_.resCom_.seb[219].DrawFrame(g, (float)(myCaption[0] + myCaption[2] - 9 - 15), (float)(myCaption[1] + 4 - 1 - draw_ / 10 % 2), apdat_.resCom_.img, 0, -1);
				}
				// Same bounce pop-up as the rival's, driven by myShisanFrame_ and the pre/after
				// pair.
				if (baisyuuCtrl_.myShisanFrame_ > 0) {
					int elapsed = 40 - baisyuuCtrl_.myShisanFrame_;
					int bounce = (int)main.AppData.QuadraticFunction(1f, main.AppData.ClampMax(elapsed, 4), 2f, -4f);
					int numType = baisyuuCtrl_.myShisanAft_ > baisyuuCtrl_.myShisanPre_ ? 37 : 39;
					string sign = baisyuuCtrl_.myShisanAft_ > baisyuuCtrl_.myShisanPre_ ? main.AppData.NUM_PLUS : main.AppData.NUM_MINUS;
					int diff = java.lang.JMath.Abs(baisyuuCtrl_.myShisanPre_ - baisyuuCtrl_.myShisanAft_);
					apdat_.DrawNumDotImage(g, numType, sign, diff, string.Empty, myCaption[0] + myCaption[2], myCaption[1] + 11 + bounce, 0, 4);
				}
				g.SetRenderMode(1, 222, 33);
				// Same geometry as the rival's box, with grey fill colours instead of the rival's
				// green ones.
				int[] myBox = apdat_.DrawGradationBox(g, (float)(myCaption[0] + 9), (float)(myCaption[1] + myCaption[3] + 1), (float)boxW, (float)boxH, Graphics.GetColorOfRGB(134, 132, 135), Graphics.GetColorOfRGB(189, 189, 189), Graphics.GetColorOfRGB(189, 189, 189), Graphics.GetColorOfRGB(154, 154, 154), 0f);
				g.SetRenderMode(0, 255, 0);
				// labelSize is reset because it was set for the rival's box, and it is reassigned
				// again below with a different language test.
				labelSize = 10;
				if (!main.AppData.IsJapaneseStyle()) {
					labelSize = 8;
				}
				main.AppData.DrawStringBold(g, MyFormBase.LT("取得"), (float)(myBox[0] + 5), (float)(myBox[1] + 5), main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 1, labelSize, true);
				apdat_.resNum_.seb[49].DrawFrame(g, (float)(myBox[0] + myBox[2] - 5 - 9 + sharesOffset), (float)(myBox[1] + 5), apdat_.resNum_.img, 24, -1);
				apdat_.DrawNumConnmaImage(g, 49, string.Empty, baisyuuCtrl_.myKabusuu_, string.Empty, myBox[0] + myBox[2] - 5 - 9 + sharesOffset, myBox[1] + 5, 0, 4);
				apdat_.DrawNumImage(g, 20, string.Empty, (long)myPercent, main.AppData.NUM_PERCENT, myBox[0] + myBox[2] / 2, myBox[1] + 5 + 13, 0, 2);
				if (myPercent > enemyPercent) {
					apdat_.resCom_.seb[181].DrawFrame(g, (float)(myBox[0] + 68), (float)(myBox[1] + 16), apdat_.resCom_.img, 0, -1);
				}
				if (baisyuuCtrl_.myShikinFrame_ > 0) {
					if (baisyuuCtrl_.myKounyuu_.Size() > 0) {
						int numType = baisyuuCtrl_.myShikinAft_ > baisyuuCtrl_.myShikinPre_ ? 37 : 39;
						string sign = baisyuuCtrl_.myShikinAft_ > baisyuuCtrl_.myShikinPre_ ? main.AppData.NUM_PLUS : main.AppData.NUM_MINUS;
						int diff = java.lang.JMath.Abs(baisyuuCtrl_.myShikinPre_ - baisyuuCtrl_.myShikinAft_);
						apdat_.DrawNumDotImage(g, numType, sign, diff, string.Empty, myCaption[0] + myCaption[2], myCaption[1] + 29, 0, 4);
					} else {
						int numType = baisyuuCtrl_.myShikinAft_ > baisyuuCtrl_.myShikinPre_ ? 37 : 39;
						string sign = baisyuuCtrl_.myShikinAft_ > baisyuuCtrl_.myShikinPre_ ? main.AppData.NUM_PLUS : main.AppData.NUM_MINUS;
						int diff = java.lang.JMath.Abs(baisyuuCtrl_.myShikinPre_ - baisyuuCtrl_.myShikinAft_);
						apdat_.DrawNumDotImage(g, numType, sign, diff, string.Empty, myCaption[0] + myCaption[2], myCaption[1] + 29, 0, 4);
					}
				}
				if (baisyuuCtrl_.myKounyuu_.Size() > 0) {
					apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, (long)baisyuuCtrl_.myKounyuu_.Size(), string.Empty, myBox[0] + myBox[2] + 11, myBox[1] + 13, 0, 4);
				}
				// The player's pose mirrors the rival's. Its own purchases win, and the "watching"
				// motion 174 plays only when just the rival is buying. The motion index for buying
				// is the value of GUIDE_BOOK_LIST_H.
				int myMotion = 22;
				int myMotionFrame = 0;
				int myFlag = -1;
				int myPose = -1;
				if (baisyuuCtrl_.myKounyuu_.Size() > 0) {
					myMotion = GUIDE_BOOK_LIST_H;
					myMotionFrame = baisyuuCtrl_.myFrame_ % apdat_.resBody_.seb[myMotion].GetMaxFrame();
					myPose = 2;
				} else if (baisyuuCtrl_.enemyKounyuu_.Size() > 0) {
					myMotion = 174;
					myPose = 0;
				}
				// The player figure is placed 16 px inside the panel's right edge, on the same
				// baseline (top + 120) as the rival figure.
				apdat_.GetOwn().DrawHuman(g, panel[0] + panel[2] - 16, top + 120, myMotion, myMotionFrame, myPose, myFlag);
				int myGaugeX = panel[0] + panel[2] - 26;
				int myGaugeY = top + 120;
				baisyuuCtrl_.DrawMyGauge(g, myGaugeX, myGaugeY);
				// From here labelSize follows Language.English() rather than the Japanese-style
				// test. It also sizes the target company name further down.
				labelSize = 10;
				if (Language.English()) {
					labelSize = 8;
				}
				main.AppData.DrawStringBold(g, MyFormBase.LT("すこやかﾎｰﾙﾃﾞｨﾝｸﾞｽ"), (float)(panel[0] + panel[2] - 8), (float)(top + 120), main.AppData.COLOR_WHITE, main.AppData.COLOR_BLACK, 4, labelSize, true);
				// Style 4 is used when the player's build parameter for the target's category
				// reaches the target's categoryValue_, and style 9 otherwise. The skill cut-in
				// branch uses the same comparison to pick its higher or lower effect message.
				int techNumType = apdat_.GetBuildParamAll(baisyuuCtrl_.target_.category_) >= baisyuuCtrl_.target_.categoryValue_ ? 4 : 9;
				// The return value is used as the left edge of the drawn number, so the category
				// icon can sit 16 px before it whatever the number's width.
				int numLeft = apdat_.DrawNumImage(g, techNumType, string.Empty, (long)apdat_.GetBuildParamAll(baisyuuCtrl_.target_.category_), string.Empty, panel[0] + panel[2] - 8, top + 120 + 14, 0, 4);
				apdat_.resCom_.seb[165].DrawFrame(g, (float)(numLeft - 16), (float)(top + 120 + 14 - 2), apdat_.resCom_.img, baisyuuCtrl_.target_.category_, -1);
				// Frame 5 is shown while touch 54 is held and frame 1 otherwise. The graphic is
				// drawn in every controller state, but its touch is registered only in state 0.
				if (view_.CheckTouch(54)) {
					apdat_.resCom_.seb[219].DrawFrame(g, (float)(panel[0] + panel[2] - 54), (float)(top + 72), apdat_.resCom_.img, 5, -1);
				} else {
					apdat_.resCom_.seb[219].DrawFrame(g, (float)(panel[0] + panel[2] - 54), (float)(top + 72), apdat_.resCom_.img, 1, -1);
				}
				// Only while baisyuuCtrl_.state_ is 0 does the small button accept input. The 20
				// px margins make its hit area much larger than its 46 by 13 graphic.
				if (baisyuuCtrl_.state_ == 0) {
					surface.GameView.AddTouch(g, 54, panel[0] + panel[2] - 54, top + 72, 46, 13, 917504, TouchOption.Create().Margin(20, 20, 20, 20));
				}

				// target company
				numLeft = apdat_.DrawNumImage(g, 4, string.Empty, (long)baisyuuCtrl_.target_.categoryValue_, string.Empty, panel[0] + panel[2] / 2 + 6, top + 30, 0, 2);
				// The icon is placed from the left edge returned by the required-value number, 16
				// px before it and 2 px higher.
				apdat_.resCom_.seb[165].DrawFrame(g, (float)(numLeft - 16), (float)(top + 30 - 2), apdat_.resCom_.img, baisyuuCtrl_.target_.category_, -1);
				main.AppData.DrawString(g, baisyuuCtrl_.target_.name_, (float)(panel[0] + panel[2] / 2), (float)(top + 44), main.AppData.COLOR_BLACK, 2, labelSize);
				// The target's caption is centred horizontally near the panel's bottom (top +
				// 111). Its rectangle anchors the share and price rows and the target gauge.
				int[] targetCaption = apdat_.FillCaption2(g, panel[0] + (panel[2] - captionW) / 2, top + 111, captionW, captionH, Graphics.GetColorOfRGB(113, 114, 113), Graphics.GetColorOfRGB(81, 81, 81));
				// In English the row labels shift 16 px left. The same shift is applied to the
				// second label and to the price-change arrow.
				apdat_.resNum_.seb[50].DrawFrame(g, (float)(targetCaption[0] + 21 + (Language.English() ? -16 : 0)), (float)(targetCaption[1] + 5), apdat_.resNum_.img, 26, -1);
				apdat_.resNum_.seb[50].DrawFrame(g, (float)(targetCaption[0] + targetCaption[2] - 18 - 9), (float)(targetCaption[1] + 5), apdat_.resNum_.img, 24, -1);
				apdat_.DrawNumConnmaImage(g, 50, string.Empty, baisyuuCtrl_.targetKabusuu_, string.Empty, targetCaption[0] + targetCaption[2] - 18 - 9, targetCaption[1] + 5, 0, 4);
				apdat_.resNum_.seb[50].DrawFrame(g, (float)(targetCaption[0] + 21 + (Language.English() ? -16 : 0)), (float)(targetCaption[1] + 5 + 14), apdat_.resNum_.img, 25, -1);
				apdat_.resNum_.seb[50].DrawFrame(g, (float)(targetCaption[0] + targetCaption[2] - 18 - 14), (float)(targetCaption[1] + 5 + 14), apdat_.resNum_.img, 27, -1);
				apdat_.DrawNumDotImage(g, 50, string.Empty, baisyuuCtrl_.targetKabuka_, string.Empty, targetCaption[0] + targetCaption[2] - 18 - 15, targetCaption[1] + 5 + 14, 0, 4);
				// The price-change pop-up uses the same elapsed/bounce rule as the budget pop-ups.
				// Up moves use number style 21, arrow frame 2 and a plus sign. Other moves use
				// style 22, arrow frame 3 and a minus sign.
				if (baisyuuCtrl_.kabukaFrame_ > 0) {
					int elapsed = 40 - baisyuuCtrl_.kabukaFrame_;
					int bounce = (int)main.AppData.QuadraticFunction(1f, main.AppData.ClampMax(elapsed, 4), 2f, -4f);
					int numType = baisyuuCtrl_.kabukaAft_ > baisyuuCtrl_.kabukaPre_ ? 21 : 22;
					string sign = baisyuuCtrl_.kabukaAft_ > baisyuuCtrl_.kabukaPre_ ? main.AppData.NUM_PLUS : main.AppData.NUM_MINUS;
					int change = baisyuuCtrl_.kabukaAft_ - baisyuuCtrl_.kabukaPre_;
					apdat_.DrawNumDotImage(g, numType, sign, java.lang.JMath.Abs(change), string.Empty, targetCaption[0] + targetCaption[2] - 18, targetCaption[1] + 20 + bounce, 0, 1);
					int arrowFrame = baisyuuCtrl_.kabukaAft_ > baisyuuCtrl_.kabukaPre_ ? 2 : 3;
					apdat_.resCom_.seb[219].DrawFrame(g, (float)(targetCaption[0] + targetCaption[2] - 18 + (Language.English() ? -16 : 0)), (float)(targetCaption[1] + 5 + 14), apdat_.resCom_.img, arrowFrame, -1);
				}
				// The target gauge's anchor is the starting point for every flying share in both
				// loops below.
				int targetGaugeX = targetCaption[0] + 28;
				int targetGaugeY = targetCaption[1];
				baisyuuCtrl_.DrawTargetGauge(g, targetGaugeX, targetGaugeY);
				// Frames 0 and 1 of sprite 145 cap the left and right ends of the target caption,
				// 18 px inside each edge.
				apdat_.resCom_.seb[145].DrawFrame(g, (float)(targetCaption[0] + 18), (float)(targetCaption[1] - 1), apdat_.resCom_.img, 0, -1);
				apdat_.resCom_.seb[145].DrawFrame(g, (float)(targetCaption[0] + targetCaption[2] - 18), (float)(targetCaption[1] - 1), apdat_.resCom_.img, 1, -1);

				// shares flying to each side
				for (int n = 0; n < baisyuuCtrl_.enemyKounyuu_.Size(); n++) {
					// Each purchase entry is an int array. Entries whose [1] is positive, or whose
					// [3] is −1, are skipped. [0] is the step along the path, [3]/[4] give the
					// start offset on the target gauge and [5]/[6] give the end offset on the
					// rival gauge.
					int[] purchase = baisyuuCtrl_.enemyKounyuu_.ElementAt(n);
					if (purchase[1] > 0) {
						continue;
					}
					if (purchase[3] == -1) {
						continue;
					}
					// Horizontal offsets are 15 px per unit and vertical offsets 2 px per unit
					// upward, so both ends of the path match the gauges' cell spacing.
					int fromX = targetGaugeX + purchase[3] * 15;
					int fromY = targetGaugeY - purchase[4] * 2;
					int toX = enemyGaugeX + purchase[5] * 15;
					int toY = enemyGaugeY - purchase[6] * 2;
					int t = purchase[0];
					// The path is split into 20 equal steps and position is linear in t. Example:
					// fromX 100 and toX 40 give stepX −3, so at t = 10 the share is at x = 70.
					float stepX = (toX - fromX) / 20f;
					float stepY = (toY - fromY) / 20f;
					float px = fromX + stepX * t;
					float py = fromY + stepY * t;
					// A parabola with height parameter 120 over 20 steps is subtracted from y, so
					// the share arcs upward between the gauges instead of sliding straight.
					float lift = main.AppData.GetParabolaValue(120f, 20, t);
					apdat_.resCom_.seb[146].DrawFrame(g, px, py - lift, apdat_.resCom_.img, 1, -1);
				}
				for (int n = 0; n < baisyuuCtrl_.myKounyuu_.Size(); n++) {
					int[] purchase = baisyuuCtrl_.myKounyuu_.ElementAt(n);
					if (purchase[1] > 0) {
						continue;
					}
					if (purchase[3] == -1) {
						continue;
					}
					// Same path rule as the rival loop, from the same target gauge origin, but
					// ending at the player's gauge.
					int fromX = targetGaugeX + purchase[3] * 15;
					int fromY = targetGaugeY - purchase[4] * 2;
					// The player's gauge fills leftward, so the destination is 15 px left of the
					// anchor and moves further left by 15 px per unit of [5].
					int toX = myGaugeX - 15 - purchase[5] * 15;
					int toY = myGaugeY - purchase[6] * 2;
					int t = purchase[0];
					float stepX = (toX - fromX) / 20f;
					float stepY = (toY - fromY) / 20f;
					float px = fromX + stepX * t;
					float py = fromY + stepY * t;
					float lift = main.AppData.GetParabolaValue(120f, 20, t);
					apdat_.resCom_.seb[146].DrawFrame(g, px, py - lift, apdat_.resCom_.img, 1, -1);
				}

				// command buttons
				int buyButtonW = 59;
				// The bottom row is the skill button at the panel's left edge, then one 59-wide
				// buy button per buyCounts entry, with the 32-wide button at the panel's right.
				int buyButtonH = 32;
				int skillButtonW = 80;
				// If the row would overflow VIEW_W, the skill button takes whatever width is left.
				// Example with panel[0] = 0, three buy buttons and VIEW_W = 240: 0 + 80 + 2 + 32 +
				// 177 = 291 > 240, so the width becomes 240 − (0 + 32 + 183) = 25.
				if (VIEW_W - (panel[0] + skillButtonW + 2 + 32 + buyButtonW * buyCounts.Length) < 0) {
					skillButtonW = VIEW_W - (panel[0] + 32 + (buyButtonW + 2) * buyCounts.Length);
				}
				int[] button = apdat_.DrawCommandButton01(g, (string)null, (float)panel[0], (float)(panel[1] + panel[3] + 2), (float)skillButtonW, 32f);
				// The full label and icon appear only when the width stayed at 80. A shrunk button
				// gets the short label in the default font.
				if (skillButtonW == 80) {
					g.SetColor(main.AppData.COLOR_BLACK);
					TextLayout.Draw(MyFormBase.LF("9,,"), g, MyFormBase.LT("買収ｽｷﾙ"), (float)(button[0] + 28), (float)(button[1] + 2), (float)(button[2] - 32), (float)(button[3] - 4), main.AppData.COLOR_BLACK | 32, 1, 34);
					apdat_.resCom_.seb[183].DrawFrame(g, (float)(button[0] + 6), (float)(button[1] + 5), apdat_.resCom_.img, 0, -1);
					// Skill 5's cost grows with use: the target's skillCost_ times (useNum_ + 1).
					// Example: cost 30 and two earlier uses give 90. The hint shows only when
					// IsImakamo() and money covers that cost. The skill list screen applies the
					// same rule to entry 5.
					long useCount = apdat_.companySkillData_[5].useNum_ + 1;
					long skillCost = baisyuuCtrl_.target_.skillCost_ * useCount;
					if (baisyuuCtrl_.IsImakamo() && apdat_.GetMoney() >= skillCost) {
						apdat_.resCom_.seb[219].DrawFrame(g, (float)(button[0] + button[2] / 2), (float)(button[1] + draw_ / 10 % 2), apdat_.resCom_.img, 4, -1);
					}
				} else {
					g.SetColor(main.AppData.COLOR_BLACK);
					TextLayout.Draw(g, MyFormBase.LT("ｽｷﾙ"), (float)(button[0] + 2), (float)button[1], (float)(button[2] - 4), (float)button[3], main.AppData.COLOR_BLACK, 0, 34);
				}
				// 131172 equals 131072 | 100. The handler therefore sees index 100 here, well
				// above the buy buttons' indices 0, 1, 2 and so on.
				surface.GameView.AddTouch(g, 35, button[0], button[1], button[2], button[3], 131172, TouchOption.Create().Margin(0, 0, 0, 0));
				// Buy buttons start 2 px after the skill button and step by their full 59 px
				// width, with no gap between them.
				for (int k = 0; k < buyCounts.Length; k++) {
					int buyX = button[0] + button[2] + 2 + buyButtonW * k;
					int buyY = button[1];
					int price = baisyuuCtrl_.GetKounyuuKinngaku(buyCounts[k]);
					// A buy button is active only if the player's funds cover its price and no own
					// purchase is still in flight. An inactive button is drawn in the (0, 128,
					// 127) mode and gets no touch.
					bool canBuy = baisyuuCtrl_.myShikin_ >= price && baisyuuCtrl_.myKounyuu_.Size() == 0;
					if (!canBuy) {
						g.SetRenderMode(0, 128, 127);
					}
					int[] buyWindow = apdat_.DrawWindow04(g, buyX, buyY, buyButtonW, buyButtonH, Graphics.GetColorOfRGB(0, 179, 238), main.AppData.COLOR_WHITE, Graphics.GetColorOfRGB(0, 179, 238), 255);
					apdat_.resNum_.seb[50].DrawFrame(g, (float)(buyWindow[0] + buyWindow[2] - 26), (float)(buyWindow[1] + 5), apdat_.resNum_.img, 24, -1);
					apdat_.DrawNumConnmaImage(g, 50, string.Empty, buyCounts[k], string.Empty, buyWindow[0] + buyWindow[2] - 26, buyWindow[1] + 5, 0, 4);
					apdat_.resNum_.seb[50].DrawFrame(g, (float)(buyWindow[0] + buyWindow[2] - 3 - 14), (float)(buyWindow[1] + 5 + 13), apdat_.resNum_.img, 27, -1);
					apdat_.DrawNumDotImage(g, 50, string.Empty, price, string.Empty, buyWindow[0] + buyWindow[2] - 3 - 15, buyWindow[1] + 5 + 13, 0, 4);
					if (canBuy) {
						surface.GameView.AddTouch(g, 35, buyWindow[0], buyWindow[1], buyWindow[2], buyWindow[3], 131072 | k, TouchOption.Create().Margin(0, 0, 0, 0));
					}
					// The mode is restored only when it was changed for this button, so active
					// buttons are never touched.
					if (!canBuy) {
						g.SetRenderMode(0, 255, 0);
					}
				}
				int giveUpW = 32;
				int giveUpH = 32;
				// The 32 by 32 button is right-aligned to the panel, level with the other buttons.
				button = apdat_.FillCaption3(g, panel[0] + panel[2] - giveUpW, panel[1] + panel[3] + 2, giveUpW, giveUpH, main.AppData.COLOR_RED, main.AppData.COLOR_WHITE, main.AppData.COLOR_RED);
				TextLayout.Draw(g, MyFormBase.LT("ｷﾞﾌﾞ\nｱｯﾌﾟ"), (float)(button[0] + 3), (float)(button[1] + 3), (float)(button[2] - 6), (float)(button[3] - 6), main.AppData.COLOR_WHITE, 0, 34);
				// 131272 equals 131072 | 200, which keeps it apart from both the buy indices and
				// the skill value 100.
				surface.GameView.AddTouch(g, 35, button[0], button[1], button[2], button[3], 131272, TouchOption.Create().Margin(0, 0, 0, 0));
			} else if (type_ == TYPE_ZIGYOU_BAISYUU_START) {
				int eventId = eventIds_[0];
				resEvents_[eventId].seb[0].DrawFrame(g, (float)(VIEW_W / 2), (float)VIEW_H, resEvents_[eventId].img, 0, -1);
				DrawFullTitle(g, MyFormBase.LT("企業買収"), 100);
				int nameW = 202;
				int nameH = 26;
				int startW = 149;
				int startH = 38;
				data.CompanyData company = apdat_.companyData_[value1_];
				// The company name caption and the start button move in opposite directions: the
				// caption's offset is added and the button's offset is subtracted.
				int nameX = (VIEW_W - nameW) / 2;
				int nameY = VIEW_H / 2 - 30;
				// While frame2_ is positive, the caption eases out toward VIEW_W with outFrame =
				// 10 − frame2_ counting up. Otherwise it eases in from VIEW_W to its centred place
				// as frame_ advances.
				if (frame2_ > 0) {
					int outFrame = 10 - frame2_;
					nameX += Graph.Easing(0, VIEW_W, 10, outFrame, -80);
				} else {
					nameX += Graph.Easing(VIEW_W, 0, 10, frame_, 80);
				}
				int[] rect = apdat_.FillCaption2(g, nameX, nameY, nameW, nameH, Graphics.GetColorOfRGB(240, 242, 255), Graphics.GetColorOfRGB(48, 48, 54));
				TextLayout.Draw(g, company.name_, (float)(rect[0] + 18), (float)rect[1], (float)(rect[2] - 20), (float)rect[3], main.AppData.COLOR_WHITE, 0, 34);
				apdat_.resCom_.seb[184].DrawFrame(g, (float)(rect[0] + 16), (float)(rect[1] + 2), apdat_.resCom_.img, 0, -1);
				int startX = (VIEW_W - startW) / 2;
				int startY = VIEW_H / 2 + 7;
				// Mirror of the caption's motion: the same easing values are subtracted, so the
				// button leaves and arrives from the opposite side.
				if (frame2_ > 0) {
					int outFrame = 10 - frame2_;
					startX -= Graph.Easing(0, VIEW_W, 10, outFrame, -80);
				} else {
					startX -= Graph.Easing(VIEW_W, 0, 10, frame_, 80);
				}
				// The second fill is one pixel shorter than the first, which leaves the first
				// fill's bottom row showing as a darker edge under the button.
				rect = apdat_.FillCaption(g, startX, startY, startW, startH, Graphics.GetColorOfRGB(185, 188, 230));
				rect = apdat_.FillCaption(g, startX, startY, startW, startH - 1, Graphics.GetColorOfRGB(225, 228, 252));
				main.AppData.DrawGradation(g, (float)(rect[0] + 1), (float)(rect[1] + 1), (float)(rect[2] - 2), (float)(rect[3] - 2), Graphics.GetColorOfRGB(81, 87, 249), Graphics.GetColorOfRGB(135, 139, 248));
				main.AppData.DrawString(g, MyFormBase.LT("買収\u3000スタート"), (float)(rect[0] + rect[2] / 2), (float)(rect[1] + rect[3] / 2), main.AppData.COLOR_WHITE, 34, 18);
				// The share count shown in the condition text is half the company's kabusuu_,
				// using integer division. Example: 10,001 gives 5,000, which is printed with comma
				// separators.
				int goalShares = company.kabusuu_ * 50 / 100;
				string goalText = StringUtil.Replace(MyFormBase.LT("勝利条件\u3000<0>株購入"), main.AppData.CommaSeparate(goalShares));
				main.AppData.DrawStringBold(g, goalText, (float)(VIEW_W / 2), (float)(VIEW_H - 30), main.AppData.COLOR_WHITE, main.AppData.COLOR_BLUE, 66, 12, false);
				// No hit rectangle is given; touch 2 is registered for the whole screen as in the
				// other pop-up screens here.
				surface.GameView.AddTouch(2);
			} else if (type_ == TYPE_ZIGYOU_BAISYUU_WIN) {
				// A nonzero save flag covers the view with a translucent white layer. The result
				// screens draw over whatever is already on screen.
				if (dimBackground) {
					g.SetRenderMode(1, 128, 127);
					g.SetColor(main.AppData.COLOR_WHITE);
					g.FillRect(0f, 0f, (float)VIEW_W, (float)VIEW_H);
					g.SetRenderMode(0, 255, 0);
				}
				// The caption and the headline each get their own animation frame from
				// GetAnimationFrame with indices 0 and 3, so the two can start at different times.
				int captionFrame = GetAnimationFrame(frame_, 10, 0);
				int textFrame = GetAnimationFrame(frame_, 10, 3);
				int nameW = 202;
				int nameH = 26;
				data.CompanyData company = apdat_.companyData_[value1_];
				int nameX = (VIEW_W - nameW) / 2;
				int nameY = VIEW_H / 2 + 7;
				// The company caption eases up from the bottom edge (VIEW_H) to just below the
				// centre over 20 steps.
				nameY = Graph.Easing(VIEW_H, nameY, 20, captionFrame, 80);
				int[] rect = apdat_.FillCaption2(g, nameX, nameY, nameW, nameH, Graphics.GetColorOfRGB(240, 242, 255), Graphics.GetColorOfRGB(48, 48, 54));
				TextLayout.Draw(g, company.name_, (float)rect[0], (float)rect[1], (float)rect[2], (float)rect[3], main.AppData.COLOR_WHITE, 0, 34);
				apdat_.resCom_.seb[184].DrawFrame(g, (float)(rect[0] + 16), (float)(rect[1] + 2), apdat_.resCom_.img, 0, -1);
				int textY = VIEW_H / 2 - 10;
				// The headline drops in from just above the view (−10) to just above the centre.
				textY = Graph.Easing(-10, textY, 20, textFrame, 80);
				int fontSize = 42;
				if (Language.English()) {
					fontSize = 32;
				}
				main.AppData.DrawStringBold(g, MyFormBase.LT("買収成功！"), (float)(VIEW_W / 2), (float)textY, main.AppData.COLOR_BLACK, Graphics.GetColorOfRGB(255, 255, 99), 66, fontSize, false);
				surface.GameView.AddTouch(2);
			} else if (type_ == TYPE_ZIGYOU_BAISYUU_LOSE) {
				if (dimBackground) {
					g.SetRenderMode(1, 128, 127);
					g.SetColor(main.AppData.COLOR_BLACK);
					g.FillRect(0f, 0f, (float)VIEW_W, (float)VIEW_H);
					g.SetRenderMode(0, 255, 0);
				}
				int captionFrame = GetAnimationFrame(frame_, 10, 0);
				int textFrame = GetAnimationFrame(frame_, 10, 3);
				int nameW = 202;
				int nameH = 26;
				data.CompanyData company = apdat_.companyData_[value1_];
				int nameX = (VIEW_W - nameW) / 2;
				int nameY = VIEW_H / 2 + 7;
				// The losing screen reverses the entry directions. The caption comes down from
				// above (−nameH) and the headline rises from below (VIEW_H + 50), eased with −80
				// instead of 80.
				nameY = Graph.Easing(-nameH, nameY, 20, captionFrame, 80);
				int[] rect = apdat_.FillCaption2(g, nameX, nameY, nameW, nameH, Graphics.GetColorOfRGB(240, 242, 255), Graphics.GetColorOfRGB(48, 48, 54));
				TextLayout.Draw(g, company.name_, (float)rect[0], (float)rect[1], (float)rect[2], (float)rect[3], main.AppData.COLOR_WHITE, 0, 34);
				apdat_.resCom_.seb[184].DrawFrame(g, (float)(rect[0] + 16), (float)(rect[1] + 2), apdat_.resCom_.img, 0, -1);
				int textY = VIEW_H / 2 - 10;
				textY = Graph.Easing(VIEW_H + 50, textY, 20, textFrame, -80);
				int fontSize = 42;
				if (Language.English()) {
					fontSize = 32;
				}
				main.AppData.DrawStringBold(g, MyFormBase.LT("買収失敗…"), (float)(VIEW_W / 2), (float)textY, main.AppData.COLOR_WHITE, Graphics.GetColorOfRGB(255, 173, 162), 66, fontSize, false);
				surface.GameView.AddTouch(2);
			} else if (type_ == TYPE_ZIGYOU_SKILL_USE) {
				// Two staggered frames control this screen. valueFrame starts the number count-up
				// and hintFrame slides in the hint balloon.
				int valueFrame = GetAnimationFrame(frame_, 10, 2);
				int hintFrame = GetAnimationFrame(frame_, 10, 4);
				if (dimBackground) {
					g.SetRenderMode(1, 128, 127);
					g.SetColor(main.AppData.COLOR_WHITE);
					g.FillRect(0f, 0f, (float)VIEW_W, (float)VIEW_H);
					g.SetRenderMode(0, 255, 0);
				}
				// value1_ indexes the skill to show. value2_ picks the side: 0 shows a blue band
				// sliding in from the right, and any other value shows a red band sliding in from
				// the left.
				data.CompanySkillData skill = apdat_.companySkillData_[value1_];
				int bandW = VIEW_W;
				int bandH = 62;
				int bandY = (VIEW_H - bandH) / 2;
				int slideX = 0;
				int[] band;
				// slideX is applied to everything drawn on the band (figures, icon, texts and
				// hint), so all of it moves with the band as one unit.
				if (value2_ == 0) {
					slideX = Graph.Easing(VIEW_W, 0, 10, frame_, 80);
					band = apdat_.FillCaption(g, slideX, bandY, bandW, bandH, Graphics.GetColorOfRGB(51, 59, 255));
					g.SetColor(0, 193, 255);
				} else {
					slideX = Graph.Easing(-VIEW_W, 0, 10, frame_, 80);
					band = apdat_.FillCaption(g, slideX, bandY, bandW, bandH, Graphics.GetColorOfRGB(255, 73, 43));
					g.SetColor(212, 131, 118);
				}
				g.FillRect((float)band[0], (float)(band[1] + 2), (float)band[2], (float)(band[3] - 4));
				// The first clip stops two pixels above the band's bottom. Figures standing at
				// bandY + bandH + 10 then appear cut off at the band and do not show below it.
				g.ClipRect(0f, 0f, (float)VIEW_W, (float)(bandY + bandH - 2), true);
				if (value2_ == 0) {
					// The figures' poses depend on value2_. With 0, the rival shows 173 and the
					// player 178. Otherwise the rival shows 177 and the player 174.
					baisyuuCtrl_.enemyHuman_.DrawHuman(g, slideX + VIEW_W / 2 - 140, bandY + bandH + 10, 173, 0, 0, -1, DLGID_TICKET_PATROL, (int[])null);
					apdat_.GetOwn().DrawHuman(g, slideX + VIEW_W / 2 + 140, bandY + bandH + 10, 178, 0, 2, -1, DLGID_TICKET_PATROL, (int[])null);
				} else {
					baisyuuCtrl_.enemyHuman_.DrawHuman(g, slideX + VIEW_W / 2 - 140, bandY + bandH + 10, 177, 0, 2, -1, DLGID_TICKET_PATROL, (int[])null);
					apdat_.GetOwn().DrawHuman(g, slideX + VIEW_W / 2 + 140, bandY + bandH + 10, 174, 0, 0, -1, DLGID_TICKET_PATROL, (int[])null);
				}
				// The first clip is popped before the band-interior clip is pushed. The second
				// clip is popped after the technology line, so the hint balloon below is not
				// clipped.
				g.PopClip();
				g.ClipRect((float)band[0], (float)(band[1] + 2), (float)band[2], (float)(band[3] - 4), true);
				int iconOffset = 0;
				if (Language.English()) {
					iconOffset -= 20;
				}
				apdat_.resCom_.seb[183].DrawFrame(g, (float)(slideX + VIEW_W / 2 - 82 + iconOffset), (float)(bandY + 6), apdat_.resCom_.img, 0, -1);
				main.AppData.DrawStringBold(g, skill.name_, (float)(slideX + VIEW_W / 2), (float)(bandY + 8), main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 2, 16, true);
				string valueText = null;
				string rateText = null;
				// Shown values start at llist1_[0] and [2]. Once valueFrame is positive they ease
				// toward [1] and [3] over 20 steps.
				long shownValue = llist1_[0];
				long shownRate = llist1_[2];
				if (valueFrame > 0) {
					shownValue = Graph.Easing(llist1_[0], llist1_[1], 20L, (long)valueFrame, 0);
					shownRate = Graph.Easing(llist1_[2], llist1_[3], 20L, (long)valueFrame, 0);
				}
				if (skill.skillKouka_[0] > 0) {
					// Values are stored in tenths and printed with one decimal. Example: 1234
					// shows as 123.4. Every effect block draws at the same two positions, so when
					// several skillKouka_ entries are positive, each later block draws over the
					// earlier one.
					valueText = StringUtil.Replace(MyFormBase.LT("株価 <0>万G"), (shownValue / 10f).ToString("0.0"));
					rateText = StringUtil.Replace("+<0>%", shownRate.ToString("0.0"));
					g.SetColor(main.AppData.COLOR_WHITE);
					if (valueText != null) {
						g.DrawString(MyFormBase.LF("10,,"), valueText, (float)(slideX + VIEW_W / 2 + 16), (float)(bandY + 30), 4);
					}
					if (rateText != null) {
						g.DrawString(MyFormBase.LF("10,,"), rateText, (float)(slideX + VIEW_W / 2 + 28), (float)(bandY + 30));
					}
				}
				if (skill.skillKouka_[1] > 0) {
					valueText = StringUtil.Replace(MyFormBase.LT("株価 <0>万G"), (shownValue / 10f).ToString("0.0"));
					rateText = StringUtil.Replace("<0>%", shownRate.ToString("0.0"));
					g.SetColor(main.AppData.COLOR_WHITE);
					if (valueText != null) {
						g.DrawString(MyFormBase.LF("10,,"), valueText, (float)(slideX + VIEW_W / 2 + 16), (float)(bandY + 30), 4);
					}
					if (rateText != null) {
						g.DrawString(MyFormBase.LF("10,,"), rateText, (float)(slideX + VIEW_W / 2 + 28), (float)(bandY + 30));
					}
				}
				if (skill.skillKouka_[2] > 0) {
					valueText = StringUtil.Replace(MyFormBase.LT("資金調達 <0>万G/秒"), (shownValue / 10f).ToString("0.0"));
					rateText = StringUtil.Replace("+<0>%", shownRate.ToString("0.0"));
					g.SetColor(main.AppData.COLOR_WHITE);
					if (valueText != null) {
						g.DrawString(MyFormBase.LF("10,,"), valueText, (float)(slideX + VIEW_W / 2 + 16), (float)(bandY + 30), 4);
					}
					if (rateText != null) {
						g.DrawString(MyFormBase.LF("10,,"), rateText, (float)(slideX + VIEW_W / 2 + 28), (float)(bandY + 30));
					}
				}
				if (skill.skillKouka_[3] > 0) {
					valueText = StringUtil.Replace(MyFormBase.LT("敵の予算 <0>万G"), (shownValue / 10f).ToString("0.0"));
					if (value2_ == 1) {
						valueText = StringUtil.Replace(MyFormBase.LT("自分の予算 <0>万G"), (shownValue / 10f).ToString("0.0"));
					}
					rateText = StringUtil.Replace("<0>%", shownRate.ToString("0.0"));
					g.SetColor(main.AppData.COLOR_WHITE);
					if (valueText != null) {
						g.DrawString(MyFormBase.LF("10,,"), valueText, (float)(slideX + VIEW_W / 2 + 16), (float)(bandY + 30), 4);
					}
					if (rateText != null) {
						g.DrawString(MyFormBase.LF("10,,"), rateText, (float)(slideX + VIEW_W / 2 + 28), (float)(bandY + 30));
					}
				}
				if (skill.skillKouka_[6] > 0) {
					valueText = StringUtil.Replace(MyFormBase.LT("敵の資金 <0>万G"), (shownValue / 10f).ToString("0.0"));
					if (value2_ == 1) {
						valueText = StringUtil.Replace(MyFormBase.LT("自分の資金 <0>万G"), (shownValue / 10f).ToString("0.0"));
					}
					rateText = StringUtil.Replace("<0>%", shownRate.ToString("0.0"));
					g.SetColor(main.AppData.COLOR_WHITE);
					if (valueText != null) {
						g.DrawString(MyFormBase.LF("10,,"), valueText, (float)(slideX + VIEW_W / 2 + 16), (float)(bandY + 30), 4);
					}
					if (rateText != null) {
						g.DrawString(MyFormBase.LF("10,,"), rateText, (float)(slideX + VIEW_W / 2 + 28), (float)(bandY + 30));
					}
				}
				if (skill.skillKouka_[4] > 0) {
					// This effect prints the rate as a whole number. In Japanese it is drawn
					// centred in the default font. Other languages wrap it in a 240 by 26 box
					// starting 120 px left of centre.
					valueText = StringUtil.Replace(MyFormBase.LT("一度に購入できる株の数が<0>倍になった"), java.lang.JString.ValueOf(shownRate));
					rateText = null;
					g.SetColor(main.AppData.COLOR_WHITE);
					if (Language.Japanese()) {
						if (valueText != null) {
							g.DrawString(MyFormBase.LF("10,,"), valueText, (float)(slideX + VIEW_W / 2), (float)(bandY + 30), 2);
						}
						if (rateText != null) {
							g.DrawString(MyFormBase.LF("10,,"), rateText, (float)(slideX + VIEW_W / 2 + 28), (float)(bandY + 30));
						}
					} else if (valueText != null) {
						TextLayout.Draw(g, valueText, (float)(slideX + (VIEW_W / 2 - 140 + 20)), (float)(bandY + 30), 240f, 26f, main.AppData.COLOR_WHITE, 2, 34);
					}
				}
				if (skill.skillKouka_[5] > 0) {
					valueText = StringUtil.Replace(MyFormBase.LT("予算 <0>万G"), (shownValue / 10f).ToString("0.0"));
					// For this effect the rate is also in tenths. Example: 25 shows as +2.5.
					rateText = StringUtil.Replace(MyFormBase.LT("+<0>万G"), (shownRate / 10f).ToString("0.0"));
					g.SetColor(main.AppData.COLOR_WHITE);
					if (valueText != null) {
						g.DrawString(MyFormBase.LF("10,,"), valueText, (float)(slideX + VIEW_W / 2 + 16), (float)(bandY + 30), 4);
					}
					if (rateText != null) {
						g.DrawString(MyFormBase.LF("10,,"), rateText, (float)(slideX + VIEW_W / 2 + 28), (float)(bandY + 30));
					}
				}
				// The technology line appears only for the player's side and not for the
				// skillKouka_[4] effect. It uses the same build-parameter-versus-categoryValue_
				// test as the contest screen.
				if (value2_ == 0 && skill.skillKouka_[4] == 0) {
					int techFontSize = 10;
					if (!main.AppData.IsJapaneseStyle()) {
						techFontSize = 9;
					}
					if (apdat_.GetBuildParamAll(baisyuuCtrl_.target_.category_) >= baisyuuCtrl_.target_.categoryValue_) {
						main.AppData.DrawString(g, MyFormBase.LT("ﾃｸﾉﾛｼﾞｰが高いので効果アップ！！"), (float)(slideX + VIEW_W / 2), (float)(bandY + 46), main.AppData.COLOR_BLUE, 2, techFontSize);
					} else {
						main.AppData.DrawString(g, MyFormBase.LT("ﾃｸﾉﾛｼﾞｰが低いので効果ダウン！！"), (float)(slideX + VIEW_W / 2), (float)(bandY + 46), Graphics.GetColorOfRGB(205, 102, 102), 2, techFontSize);
					}
					apdat_.resCom_.seb[165].DrawFrame(g, (float)(slideX + VIEW_W / 2 + 82), (float)(bandY + 43), apdat_.resCom_.img, baisyuuCtrl_.target_.category_, -1);
					apdat_.DrawNumImage(g, 20, string.Empty, (long)apdat_.GetBuildParamAll(baisyuuCtrl_.target_.category_), string.Empty, slideX + VIEW_W / 2 + 82 + 14, bandY + 45, 0, 1);
				}
				g.PopClip();
				// The hint balloon appears only on the player's side, after hintFrame starts. It
				// rises from 50 px below into place over 20 steps.
				if (hintFrame > 0 && value2_ == 0) {
					int hintOffset = Graph.Easing(50, 0, 20, hintFrame, 80);
					apdat_.DrawFukidashiBottom(g, MyFormBase.LT("ﾃｸﾉﾛｼﾞｰは施設の建築を工夫すると上がるよ"), slideX + (VIEW_W - 280) / 2, VIEW_H - 24 + hintOffset, 280, Graphics.GetColorOfRGB(16, 95, 255));
					apdat_.resCom_.seb[41].DrawFrame(g, (float)(slideX + VIEW_W / 2 + 125), (float)(VIEW_H + 3 + hintOffset), apdat_.resCom_.img, 0, -1);
				}
				surface.GameView.AddTouch(2);
			} else if (type_ == TYPE_ZIGYOU_HONSYA) {
				int eventId = eventIds_[0];
				resEvents_[eventId].seb[0].DrawFrame(g, (float)(VIEW_W / 2), (float)VIEW_H, resEvents_[eventId].img, 0, -1);
				// Entry 0 of companyData_ supplies the speed and budget totals for the breakdown.
				// The left info panel comes from DrawHonsyaJyouhou.
				data.CompanyData hq = apdat_.companyData_[0];
				DrawFullWindow(g, MyFormBase.LT("本社情報"), 100);
				// The top position and the narrow-view clamp repeat the menu screen's layout, so
				// the info panel sits in the same place on both screens.
				int top = 44 + (VIEW_H + 22 - 240) / 2;
				int infoW = 150;
				int infoH = 87;
				int detailPad = 72;
				int detailY = top;
				int detailW = 156;
				int detailH = infoH + 3 + detailPad;
				// The detail column starts 6 px after the 150-wide info panel. On narrow views it
				// is pinned at 156, together with infoX at 4.
				int detailX = (VIEW_W - 360) / 2 + 16 + infoW + 6;
				int infoX = (VIEW_W - 360) / 2 + 16;
				if (infoX < 4) {
					infoX = 4;
					detailX = 156;
				}
				DrawHonsyaJyouhou(g, infoX, detailY);
				int[] rect = apdat_.DrawWindow05(g, detailX, detailY, detailW, 18f, main.AppData.COLOR_BLACK, Graphics.GetColorOfRGB(64, 64, 64), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(128, 128, 128), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(150, 255, 150));
				TextLayout.Draw(g, MyFormBase.LT("内訳の詳細情報"), (float)rect[0], (float)rect[1], (float)rect[2], 16f, main.AppData.COLOR_BLACK, 0, 34);
				rect = apdat_.DrawWindow05(g, detailX, detailY + 16, detailW, detailH - 16, main.AppData.COLOR_BLACK, Graphics.GetColorOfRGB(64, 64, 64), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(128, 128, 128), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(205, 205, 205));
				// Japanese style uses 16 px rows at size 11. The other layout uses size 9 labels,
				// uneven row offsets and extra separator lines under each row. Both end with the
				// same funds section at the same offsets.
				if (main.AppData.IsJapaneseStyle()) {
					g.SetColor(Graphics.GetColorOfRGB(244, 169, 169));
					g.FillRect((float)(rect[0] + (rect[2] - 78) / 2), (float)(rect[1] + 5 + 1 + 9), 78f, 1f);
					main.AppData.DrawString(g, MyFormBase.LT("予算の内訳"), (float)(rect[0] + rect[2] / 2), (float)(rect[1] + 5 + 1), main.AppData.COLOR_BLACK, 2, 11);
					main.AppData.DrawStringBold(g, MyFormBase.LT("所持金"), (float)(rect[0] + 6), (float)(rect[1] + 5 + 16 + 1), main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 1, 11, false);
					main.AppData.DrawStringBold(g, MyFormBase.LT("総建築費"), (float)(rect[0] + 6), (float)(rect[1] + 5 + 32 + 1), main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 1, 11, false);
					main.AppData.DrawStringBold(g, MyFormBase.LT("子会社"), (float)(rect[0] + 6), (float)(rect[1] + 5 + 48 + 1), main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 1, 11, false);
					main.AppData.DrawStringBold(g, MyFormBase.LT("合計"), (float)(rect[0] + 6), (float)(rect[1] + 5 + 64 + 1), main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 1, 11, false);
					g.SetColor(main.AppData.COLOR_BLACK);
					// Money and total building cost are shown as plain counts in front of the
					// multiplier labels. The child-company and total figures are divided by 10
					// first.
					g.DrawString(StringUtil.Replace(MyFormBase.LT("<0> x 1万G"), apdat_.GetMoney().ToString("0")), (float)(rect[0] + rect[2] - 8), (float)(rect[1] + 5 + 16), 4);
					g.DrawString(StringUtil.Replace(MyFormBase.LT("<0> x 0.5万G"), apdat_.GetTotalBuildingCost().ToString("0")), (float)(rect[0] + rect[2] - 8), (float)(rect[1] + 5 + 32), 4);
					g.DrawString(StringUtil.Replace(MyFormBase.LT("<0>万G"), (hq.GetChildCompanyShisan() / 10).ToString("0")), (float)(rect[0] + rect[2] - 8), (float)(rect[1] + 5 + 48), 4);
					g.DrawString(StringUtil.Replace(MyFormBase.LT("<0>万G"), (hq.GetShisan() / 10).ToString("0")), (float)(rect[0] + rect[2] - 8), (float)(rect[1] + 5 + 64), 4);
					g.SetColor(Graphics.GetColorOfRGB(116, 113, 119));
					g.FillRect((float)(rect[0] + 2), (float)(rect[1] + 5 + 80), (float)(rect[2] - 5), 1f);
					g.FillRect((float)(rect[0] + 2), (float)(rect[1] + 5 + 80 + 2), (float)(rect[2] - 5), 1f);
					g.SetColor(Graphics.GetColorOfRGB(244, 169, 169));
					g.FillRect((float)(rect[0] + (rect[2] - 78) / 2), (float)(rect[1] + 5 + 80 + 9 + 9), 78f, 1f);
					main.AppData.DrawString(g, MyFormBase.LT("資金調達の内訳"), (float)(rect[0] + rect[2] / 2), (float)(rect[1] + 5 + 80 + 8), main.AppData.COLOR_BLACK, 2, 11);
					main.AppData.DrawStringBold(g, MyFormBase.LT("資金調達"), (float)(rect[0] + 6), (float)(rect[1] + 5 + 112 + 8), main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 1, 11, false);
					g.SetColor(main.AppData.COLOR_BLACK);
					main.AppData.DrawString(g, MyFormBase.LT("予算 x 1.5%"), (float)(rect[0] + rect[2] - 8), (float)(rect[1] + 5 + 96 + 8), main.AppData.COLOR_BLACK, 4, 11);
					g.DrawString(StringUtil.Replace(MyFormBase.LT("<0>万G/秒"), (hq.GetSpeed() / 10f).ToString("0.0")), (float)(rect[0] + rect[2] - 8), (float)(rect[1] + 5 + 112 + 8), 4);
				} else {
					g.SetColor(Graphics.GetColorOfRGB(244, 169, 169));
					g.FillRect((float)(rect[0] + (rect[2] - 78) / 2), (float)(rect[1] + 1 + 9), 78f, 1f);
					main.AppData.DrawString(g, MyFormBase.LT("予算の内訳"), (float)(rect[0] + rect[2] / 2), (float)(rect[1] + 1), main.AppData.COLOR_BLACK, 2, 11);
					main.AppData.DrawStringBold(g, MyFormBase.LT("所持金"), (float)(rect[0] + 6), (float)(rect[1] + 13), main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 1, 9, false);
					main.AppData.DrawStringBold(g, MyFormBase.LT("総建築費"), (float)(rect[0] + 6), (float)(rect[1] + 14 + 17), main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 1, 9, false);
					main.AppData.DrawStringBold(g, MyFormBase.LT("子会社"), (float)(rect[0] + 6), (float)(rect[1] + 14 + 17 + 19), main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 1, 9, false);
					main.AppData.DrawStringBold(g, MyFormBase.LT("合計"), (float)(rect[0] + 6), (float)(rect[1] + 14 + 17 + 38), main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 1, 9, false);
					g.SetColor(Graphics.GetColorOfRGB(244, 158, 78));
					g.FillRect((float)(rect[0] + 4), (float)(rect[1] + 12 + 9 + 9), (float)(rect[2] - 8), 1f);
					g.FillRect((float)(rect[0] + 4), (float)(rect[1] + 15 + 15 + 19), (float)(rect[2] - 8), 1f);
					g.FillRect((float)(rect[0] + 4), (float)(rect[1] + 15 + 15 + 38), (float)(rect[2] - 8), 1f);
					g.FillRect((float)(rect[0] + 4), (float)(rect[1] + 15 + 15 + 57), (float)(rect[2] - 8), 1f);
					g.SetColor(main.AppData.COLOR_BLACK);
					g.DrawString(MyFormBase.LF("9,,"), StringUtil.Replace(MyFormBase.LT("<0> x 1万G"), apdat_.GetMoney().ToString("0")), (float)(rect[0] + rect[2] - 8), (float)(rect[1] + 13 + 9), 4);
					g.DrawString(MyFormBase.LF("9,,"), StringUtil.Replace(MyFormBase.LT("<0> x 0.5万G"), apdat_.GetTotalBuildingCost().ToString("0")), (float)(rect[0] + rect[2] - 8), (float)(rect[1] + 15 + 17 + 9), 4);
					g.DrawString(MyFormBase.LF("9,,"), StringUtil.Replace(MyFormBase.LT("<0>万G"), (hq.GetChildCompanyShisan() / 10).ToString("0")), (float)(rect[0] + rect[2] - 8), (float)(rect[1] + 15 + 17 + 19 + 9), 4);
					g.DrawString(MyFormBase.LF("9,,"), StringUtil.Replace(MyFormBase.LT("<0>万G"), (hq.GetShisan() / 10).ToString("0")), (float)(rect[0] + rect[2] - 8), (float)(rect[1] + 15 + 17 + 38 + 9), 4);
					g.SetColor(Graphics.GetColorOfRGB(116, 113, 119));
					g.FillRect((float)(rect[0] + 2), (float)(rect[1] + 9 + 80), (float)(rect[2] - 5), 1f);
					g.FillRect((float)(rect[0] + 2), (float)(rect[1] + 9 + 80 + 2), (float)(rect[2] - 5), 1f);
					g.SetColor(Graphics.GetColorOfRGB(244, 169, 169));
					g.FillRect((float)(rect[0] + (rect[2] - 78) / 2), (float)(rect[1] + 5 + 80 + 9 + 9), 78f, 1f);
					main.AppData.DrawString(g, MyFormBase.LT("資金調達の内訳"), (float)(rect[0] + rect[2] / 2), (float)(rect[1] + 5 + 80 + 8), main.AppData.COLOR_BLACK, 2, 11);
					main.AppData.DrawStringBold(g, MyFormBase.LT("資金調達"), (float)(rect[0] + 6), (float)(rect[1] + 5 + 112 + 8), main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 1, 9, false);
					g.SetColor(main.AppData.COLOR_BLACK);
					main.AppData.DrawString(g, MyFormBase.LT("予算 x 1.5%"), (float)(rect[0] + rect[2] - 8), (float)(rect[1] + 5 + 96 + 8), main.AppData.COLOR_BLACK, 4, 11);
					g.DrawString(MyFormBase.LF("9,,"), StringUtil.Replace(MyFormBase.LT("<0>万G/秒"), (hq.GetSpeed() / 10f).ToString("0.0")), (float)(rect[0] + rect[2] - 8), (float)(rect[1] + 5 + 112 + 8), 4);
				}
			} else if (type_ == TYPE_ZIGYOU_KIGYOU_LIST || type_ == TYPE_ZIGYOU_BAISYUU_LIST) {
				int eventId = eventIds_[0];
				resEvents_[eventId].seb[0].DrawFrame(g, (float)(VIEW_W / 2), (float)VIEW_H, resEvents_[eventId].img, 0, -1);
				// ary1_ holds the companies for both list types. Its size goes into the title
				// template. The company list title is replaced by a fixed selection title when
				// type_ is TYPE_ZIGYOU_BAISYUU_LIST.
				java.util.Vector<object> companies = (java.util.Vector<object>)ary1_;
				string title = StringUtil.Replace(MyFormBase.LT("企業一覧 全<0>社"), java.lang.JString.ValueOf(companies.Size()));
				if (type_ == TYPE_ZIGYOU_BAISYUU_LIST) {
					title = MyFormBase.LT("買収する企業を選択");
				}
				DrawFullWindow(g, title, 100);
				int headerH = 24;
				int[] rect = apdat_.DrawWindow05(g, (VIEW_W - 240) / 2, 60 - headerH, 240f, headerH, main.AppData.COLOR_BLACK, Graphics.GetColorOfRGB(64, 64, 64), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(128, 128, 128), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(150, 255, 150));
				g.SetColor(main.AppData.COLOR_BLACK);
				g.DrawString(MyFormBase.LT("企業名"), (float)(rect[0] + 6), (float)(rect[1] + rect[3] / 2), 32);
				if (page_ == 0) {
					g.DrawString(MyFormBase.LT("予算"), (float)(rect[0] + rect[2] - 6), (float)(rect[1] + rect[3] / 2), 36);
				} else if (page_ == 1) {
					g.DrawString(MyFormBase.LT("買収特典"), (float)(rect[0] + 105), (float)(rect[1] + rect[3] / 2), 33);
				} else if (page_ == 2) {
					TextLayout.Draw(g, MyFormBase.LT("ﾃｸﾉﾛｼﾞ-"), (float)(rect[0] + rect[2] / 2 + 30 - 48), (float)(rect[1] + rect[3] / 2 - 7), 48f, 14f, main.AppData.COLOR_BLACK, 0, 36);
					TextLayout.Draw(g, MyFormBase.LT("買収ｽｷﾙのｺｽﾄ"), (float)(rect[0] + rect[2] - 6 - 80), (float)(rect[1] + rect[3] / 2 - 7), 80f, 14f, main.AppData.COLOR_BLACK, 0, 36);
				}
				// The header window ends exactly at y = 60, where the list rows begin.
				int listTop = 60;
				int listX = (VIEW_W - 240 * numMaxViewW_) / 2;
				int spacing = -1;
				// ScrollList has to run before the layout values are read. The code uses
				// listViewH_, numElements_, numMaxViewW_, numMaxViewH_, scrollValue_ and
				// touchScroll_ right after it.
				ScrollList(26, spacing, false, false);
				int extraH = 0;
				int viewH = listViewH_;
				int lines = GetLinesNum();
				int contentH = lines * 25 - spacing;
				// The scroll bar appears only when there are more elements than fit in the visible
				// grid. Content height is rows × 25 minus the −1 spacing, so rows × 25 + 1.
				if (numElements_ > numMaxViewW_ * numMaxViewH_) {
					apdat_.DrawVerticalScroll00(g, listX + 240 + numMaxViewW_, listTop, 8, viewH + extraH, -touchScroll_, contentH, viewH);
				}
				g.ClipRect(0f, (float)listTop, (float)VIEW_W, (float)listViewH_, true);
				// When a first-touch drag is active, the drag area covers −1000 to +1000 in both
				// directions so the drag keeps tracking outside the list. Otherwise only the list
				// area starts a drag.
				if (view_.CheckFirstTouch(17)) {
					surface.GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(32));
				} else {
					surface.GameView.AddTouch(g, 17, listX, listTop, 480, viewH, 0, TouchOption.Drag(1, 1).Flag(1));
				}
				// The loop runs to whichever is larger, the element count or the visible grid
				// size. When there are few companies, the remaining grid cells are filled with
				// blank windows.
				for (int n = 0; n < numElements_ || n < numMaxViewW_ * numMaxViewH_; n++) {
					int x = listX + n % numMaxViewW_ * 240;
					int y = listTop + n / numMaxViewW_ * 25 + touchScroll_;
					// Blank padding cells are drawn for every index from the element count up to
					// the grid size. Their rows are not culled, and they get no text or touch.
					if (n >= numElements_ && n < numMaxViewW_ * numMaxViewH_) {
						rect = apdat_.DrawWindow05(g, x, y, 240f, 27f, main.AppData.COLOR_BLACK, Graphics.GetColorOfRGB(64, 64, 64), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(205, 205, 205));
					} else {
						// Rows more than one line outside the visible range (from scrollValue_ − 1
						// to scrollValue_ + numMaxViewH_ + 1) are skipped. That keeps the
						// per-frame cost tied to the visible rows rather than the list length.
						if (n / numMaxViewW_ < scrollValue_ - 1 || n / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1) {
							continue;
						}
						data.CompanyData company = (data.CompanyData)companies.ElementAt(n);
						// Each row window is 27 high on a 25 px step and clipped to 26, so
						// neighbouring rows overlap slightly without showing a doubled border.
						g.ClipRect((float)x, (float)y, 240f, 26f, true);
						rect = apdat_.DrawWindow05(g, x, y, 240f, 27f, main.AppData.COLOR_BLACK, Graphics.GetColorOfRGB(64, 64, 64), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(205, 205, 205));
						g.PopClip();
						g.SetColor(Graphics.GetColorOfRGB(0, 77, 146));
						int iconFrame = company.GetIconFrame();
						if (iconFrame != -1) {
							apdat_.resCom_.seb[205].DrawFrame(g, (float)(rect[0] + 4), (float)(rect[1] + 7), apdat_.resCom_.img, iconFrame, -1);
						}
						// The company name is passed through StringUtil.Replace with the localized
						// headquarters label as the replacement value.
						g.DrawString(MyFormBase.LF("10,,"), StringUtil.Replace(company.name_, MyFormBase.LT("本社")), (float)(rect[0] + 17), (float)(rect[1] + rect[3] / 2), 33);
						if (page_ == 0) {
							// Page 0 shows budget in one-decimal units of GetShisan()/10. For
							// company id 0 it is the player's money plus half the total building
							// cost. Example: money 120 and building cost 80 give 120 + 40 = 160.0.
							float budget = company.GetShisan() / 10f;
							if (company.id_ == 0) {
								budget = apdat_.GetMoney();
								budget += apdat_.GetTotalBuildingCost() * 50 / 100;
							}
							g.DrawString(MyFormBase.LF("10,,"), StringUtil.Replace(MyFormBase.LT("<0>万G"), budget.ToString("0.0")), (float)(rect[0] + rect[2] - 6), (float)(rect[1] + rect[3] / 2), 36);
						} else if (page_ == 1) {
							if (main.AppData.IsJapaneseStyle()) {
								apdat_.resCom_.seb[73].DrawFrame(g, (float)(rect[0] + 124), (float)(rect[1] + 1), apdat_.resCom_.img, iconFrame, -1);
								g.DrawString(MyFormBase.LF("10,,"), company.GetExplainText(), (float)(rect[0] + 161), (float)(rect[1] + rect[3] / 2), 33);
							} else {
								g.DrawString(MyFormBase.LF("10,,"), company.GetExplainText(), (float)(rect[0] + 124), (float)(rect[1] + rect[3] / 2), 33);
								apdat_.resCom_.seb[73].DrawFrame(g, (float)(rect[0] + rect[2] - 38), (float)(rect[1] + 1), apdat_.resCom_.img, iconFrame, -1);
							}
						} else {
							int numType = 4;
							if (apdat_.GetBuildParamAll(company.category_) < company.categoryValue_) {
								numType = 9;
							}
							int numLeft = apdat_.DrawNumImage(g, numType, string.Empty, (long)company.categoryValue_, string.Empty, rect[0] + rect[2] / 2 + 30, rect[1] + 8, 0, 4);
							apdat_.resCom_.seb[165].DrawFrame(g, (float)(numLeft - 16), (float)(rect[1] + 6), apdat_.resCom_.img, company.category_, -1);
							numLeft = apdat_.DrawNumImage(g, 4, string.Empty, (long)company.skillCost_, string.Empty, rect[0] + rect[2] - 6, rect[1] + 8, 0, 4);
							apdat_.resCom_.seb[92].DrawFrame(g, (float)(numLeft - 18), (float)(rect[1] + 8 - 1), apdat_.resCom_.img, 0, -1);
						}
						// Companies flagged new_ get a badge on even phases only (loopCounter_ /
						// 10 % 2 == 0), which makes it blink.
						if (company.new_ && loopCounter_ / 10 % 2 == 0) {
							apdat_.resCom_.seb[45].DrawFrame(g, (float)(rect[0] + 1), (float)(rect[1] + 1), apdat_.resCom_.img, 0, -1);
						}
						if (type_ == TYPE_ZIGYOU_BAISYUU_LIST) {
							// Only the selection list makes rows touchable. The plain company list
							// is scroll-only.
							AddScrollListTouch(g, x, y, 240, 26, listTop, viewH, n);
						}
					}
				}
				g.PopClip();
				// Paging arrows appear only on the selection list when it is not empty.
				// loopCounter_ % 20 / 5 gives 0 to 3, so the left arrow drifts left and the right
				// arrow drifts right by up to 3 px.
				if (type_ == TYPE_ZIGYOU_BAISYUU_LIST && companies.Size() > 0) {
					int leftX = (VIEW_W - WND_W) / 2 + 50;
					int rightX = (VIEW_W - WND_W) / 2 + WND_W - 50;
					surface.GameView.AddTouch(g, 34, leftX - loopCounter_ % 20 / 5, VIEW_H / 2, apdat_.resInterface_.seb[7], 0, 16, TouchOption.Create(4).Margin(20, 20, 20, 20));
					surface.GameView.AddTouch(g, 34, rightX + loopCounter_ % 20 / 5, VIEW_H / 2, apdat_.resInterface_.seb[7], 1, 18, TouchOption.Create(4).Margin(20, 20, 20, 20));
				}
				if (type_ == TYPE_ZIGYOU_BAISYUU_LIST) {
					int buttonW = 170;
					int buttonH = 26;
					int[] button = apdat_.FillCaption3(g, (VIEW_W - buttonW) / 2, VIEW_H - buttonH - 2, buttonW, buttonH, Graphics.GetColorOfRGB(85, 67, 42), Graphics.GetColorOfRGB(255, 222, 174), Graphics.GetColorOfRGB(255, 173, 57));
					TextLayout.Draw(g, MyFormBase.LT("自社情報"), (float)button[0], (float)button[1], (float)button[2], (float)button[3], main.AppData.COLOR_WHITE, 0, 34);
					// 132072 equals 131072 | 1000, an index far above the other values in the
					// 131072 group.
					surface.GameView.AddTouch(g, 35, button[0], button[1], button[2], button[3], 132072, TouchOption.Create().Margin(0, 0, 0, 0));
				}
			} else if (type_ == TYPE_ZIGYOU_SKILL_LIST || type_ == TYPE_ZIGYOU_SKILL_LIST2) {
				// The event background is drawn only for TYPE_ZIGYOU_SKILL_LIST.
				// TYPE_ZIGYOU_SKILL_LIST2 draws its window over whatever is already on screen and
				// adds use counts and costs.
				if (type_ == TYPE_ZIGYOU_SKILL_LIST) {
					int eventId = eventIds_[0];
					resEvents_[eventId].seb[0].DrawFrame(g, (float)(VIEW_W / 2), (float)VIEW_H, resEvents_[eventId].img, 0, -1);
				}
				DrawFullWindow(g, MyFormBase.LT("買収スキル"), 100);
				int listTop = 35;
				int listX = (VIEW_W - 360) / 2 + 10;
				if (listX < 0) {
					listX = 0;
				}
				int spacing = 2;
				// Rows are 48 high with spacing 2. Row y uses a step of 50, which matches 48 + 2.
				ScrollList(48, spacing, false, false);
				int viewH = listViewH_;
				java.util.Vector<object> skills = (java.util.Vector<object>)ary1_;
				g.ClipRect(0f, (float)listTop, (float)VIEW_W, (float)(VIEW_H - listTop), true);
				if (view_.CheckFirstTouch(17)) {
					surface.GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(32));
				} else {
					surface.GameView.AddTouch(g, 17, listX, listTop, 324, viewH, 0, TouchOption.Drag(1, 1).Flag(1));
				}
				// Culling here happens before positions are computed. AddScrollListTouch still
				// runs for every non-culled index, whether or not it has a skill.
				for (int n = 0; n < numElements_; n++) {
					if (n / numMaxViewW_ < scrollValue_ - 1 || n / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1) {
						continue;
					}
					int x = listX + n % numMaxViewW_ * KIGYOU_SKILL_LIST_STEP_X;
					int y = listTop + n / numMaxViewW_ * 50 + touchScroll_;
					if (n < skills.Size()) {
						data.CompanySkillData skill = (data.CompanySkillData)skills.ElementAt(n);
						int[] rect = apdat_.DrawWindow05(g, x, y, 160f, 18f, main.AppData.COLOR_BLACK, Graphics.GetColorOfRGB(64, 64, 64), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(127, 191, 191), Graphics.GetColorOfRGB(197, 255, 197), Graphics.GetColorOfRGB(197, 255, 197));
						TextLayout.Draw(g, skill.name_, (float)rect[0], (float)rect[1], (float)rect[2], 16f, main.AppData.COLOR_BLACK, 0, 34);
						rect = apdat_.DrawWindow05(g, x, y + 16, 160f, 32f, main.AppData.COLOR_BLACK, Graphics.GetColorOfRGB(64, 64, 64), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(128, 128, 128), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(205, 205, 205));
						g.SetColor(Graphics.GetColorOfRGB(140, 140, 140));
						g.DrawString(MyFormBase.LF("9,,"), skill.explain_, (float)(rect[0] + 6), (float)(rect[1] + 4));
						// Only the second list type shows each skill's use count and cost. The
						// cost rule matches the contest screen's skill button: the target's
						// skillCost_ × (useNum_ + 1).
						if (type_ != TYPE_ZIGYOU_SKILL_LIST) {
							main.AppData.DrawString(g, MyFormBase.LT("使用"), (float)(rect[0] + 6), (float)(rect[1] + 4 + 14 + 1), main.AppData.COLOR_BLACK, 1, 9);
							apdat_.DrawNumImage(g, 20, string.Empty, (long)skill.useNum_, main.AppData.NUM_KAI, rect[0] + 32, rect[1] + 4 + 14, 0, 1);
							apdat_.resCom_.seb[59].DrawFrame(g, (float)(rect[0] + rect[2] / 2), (float)(rect[1] + 4 + 14), apdat_.resCom_.img, 10, -1);
							// Example: a cost of 30 with four earlier uses gives 150. Style 9 is
							// used when money is below 150 and style 4 otherwise.
							long useCount = skill.useNum_ + 1;
							long cost = baisyuuCtrl_.target_.skillCost_ * useCount;
							int numType = 4;
							if (apdat_.GetMoney() < cost) {
								numType = 9;
							}
							int numLeft = apdat_.DrawNumImage(g, numType, string.Empty, cost, string.Empty, rect[0] + rect[2] - 6, rect[1] + 4 + 14, 0, 4);
							apdat_.resCom_.seb[92].DrawFrame(g, (float)(numLeft - 18), (float)(rect[1] + 4 + 14 - 1), apdat_.resCom_.img, 0, -1);
							// The blinking hint is tied to list index 5, the same skill data index
							// whose cost the contest screen's skill button checks.
							if (n == 5 && baisyuuCtrl_.IsImakamo() && apdat_.GetMoney() >= cost && draw_ / 10 % 2 == 0) {
								apdat_.resCom_.seb[219].DrawFrame(g, (float)(rect[0] + 34), (float)rect[1], apdat_.resCom_.img, 4, -1);
							}
						}
					}
					// Each cell's touch covers KIGYOU_SKILL_LIST_W by 48, so the whole
					// name-and-description block selects the skill.
					AddScrollListTouch(g, x, y, KIGYOU_SKILL_LIST_W, 48, listTop, viewH, n);
				}
				g.PopClip();
				apdat_.DrawFukidashiBottom(g, MyFormBase.LT("ﾃｸﾉﾛｼﾞｰを上げると効果が上がります"), (VIEW_W - 260) / 2, VIEW_H - 26, 260, Graphics.GetColorOfRGB(16, 95, 255));
				apdat_.resCom_.seb[41].DrawFrame(g, (float)(VIEW_W / 2 + 125), (float)(VIEW_H + 3), apdat_.resCom_.img, 0, -1);
			} else if (type_ == TYPE_SOUBI_KAIHATSU) {
				int eventId = eventIds_[0];
				resEvents_[eventId].seb[0].DrawFrame(g, (float)(VIEW_W / 2), (float)VIEW_H, resEvents_[eventId].img, 0, -1);
				DrawFullWindow(g, MyFormBase.LT("装備品の開発"), 100);
				int listTop = SOUBI_KAIHATSU_LIST_TOP;
				int listX = (VIEW_W - SOUBI_KAIHATSU_LIST_STEP_X * numMaxViewW_) / 2;
				int spacing = SOUBI_KAIHATSU_LIST_STEP_Y - SOUBI_KAIHATSU_LIST_H;
				int tabY = SOUBI_KAIHATSU_LIST_TOP - 35;
				// On weak-draw devices tabs are half the list width and packed side by side at
				// that width instead of one per column step.
				int tabW = SOUBI_KAIHATSU_LIST_W;
				if (main.AppData.IsWeakDrawDevice()) {
					tabW /= 2;
				}
				java.util.Vector<object> categories = (java.util.Vector<object>)ary1_;
				// ary1_ holds one vector of equipment per tab. Tab labels come from
				// EquipData.TYPE_NAME starting at index 2, so tab 0 shows TYPE_NAME[2].
				for (int tab = 0; tab < categories.Size(); tab++) {
					int tabX = listX + tab * SOUBI_KAIHATSU_LIST_STEP_X;
					if (main.AppData.IsWeakDrawDevice()) {
						tabX = listX + tab * tabW;
					}
					// The tab that is not the current page_ is drawn in the (0, 128, 127) mode,
					// which is restored right after its button is drawn.
					if (page_ != tab) {
						g.SetRenderMode(0, 128, 127);
					}
					int[] tabRect = apdat_.DrawCommandButton01(g, (string)null, (float)tabX, (float)tabY, (float)tabW, 30f, Graphics.GetColorOfRGB(33, 133, 57), Graphics.GetColorOfRGB(117, 171, 129), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(140, 255, 167));
					if (page_ != tab) {
						g.SetRenderMode(0, 255, 0);
					}
					TextLayout.Draw(g, data.EquipData.TYPE_NAME[tab + 2], (float)tabRect[0], (float)tabRect[1], (float)tabRect[2], (float)tabRect[3], main.AppData.COLOR_BLACK, 0, 34);
					// 917504 is 7 << 17, so the tab index sits in the low bits of the touch value.
					surface.GameView.AddTouch(g, 37, tabRect[0], tabRect[1], tabRect[2], tabRect[3], 917504 | tab, TouchOption.Create().Margin(0, 0, 0, 0));
					// A tab gets a blinking marker if any of its equipment has new_ set, and a
					// count bubble when it holds at least one item.
					bool hasNew = false;
					java.util.Vector tabEquips = (java.util.Vector)categories.ElementAt(tab);
					for (int k = 0; k < tabEquips.Size(); k++) {
						data.EquipData tabEquip = (data.EquipData)tabEquips.ElementAt(k);
						if (tabEquip.new_) {
							hasNew = true;
							break;
						}
					}
					if (hasNew) {
						apdat_.resCom_.seb[49].DrawFrame(g, (float)(tabRect[0] + 2), (float)(tabRect[1] + 6), apdat_.resCom_.img, draw_ / 10 % 2, -1);
					}
					if (tabEquips.Size() > 0) {
						apdat_.resInterface_.seb[4].DrawFrame(g, (float)(tabRect[0] + tabRect[2] - 12), (float)(tabRect[1] + 14), apdat_.resInterface_.img, 0, -1);
						apdat_.DrawNumImage(g, 21, string.Empty, (long)tabEquips.Size(), string.Empty, tabRect[0] + tabRect[2] - 12, tabRect[1] + 14, 0, 34);
					}
				}
				// An empty current tab shows a message box at the centre. ScrollList and the item
				// loop still run afterwards.
				java.util.Vector pageEquips = (java.util.Vector)categories.ElementAt(page_);
				if (pageEquips.Size() <= 0) {
					string emptyText = MyFormBase.LT("開発できる装備品がありません。\n企業買収をこなすと見つかるかも");
					int[] message = apdat_.FillCaption2(g, (VIEW_W - 220) / 2, (VIEW_H - 50) / 2, 220f, 50f, Graphics.GetColorOfRGB(228, 241, 255), Graphics.GetColorOfRGB(123, 162, 255));
					TextLayout.Draw(g, emptyText, (float)(message[0] + 12), (float)message[1], (float)(message[2] - 24), (float)message[3], Graphics.GetColorOfRGB(54, 55, 55), 4, 34);
					apdat_.resCom_.seb[41].DrawFrame(g, (float)(message[0] + message[2] - 10), (float)(message[1] + message[3] - 3), apdat_.resCom_.img, 0, -1);
				}
				// Spacing is the gap between SOUBI_KAIHATSU_LIST_STEP_Y and the item height.
				// Content height for the scroll bar is rows × step minus that gap.
				ScrollList(SOUBI_KAIHATSU_LIST_H, spacing, false, false);
				int extraH = 0;
				int viewH = listViewH_;
				int lines = GetLinesNum();
				int contentH = lines * SOUBI_KAIHATSU_LIST_STEP_Y - spacing;
				if (numElements_ > numMaxViewW_ * numMaxViewH_) {
					apdat_.DrawVerticalScroll00(g, listX + SOUBI_KAIHATSU_LIST_STEP_X * SOUBI_KAIHATSU_LIST_NUM_X - (SOUBI_KAIHATSU_LIST_STEP_X - SOUBI_KAIHATSU_LIST_W) + 1, listTop, 8, viewH + extraH, -touchScroll_, contentH, viewH);
				}
				g.ClipRect(0f, (float)listTop, (float)VIEW_W, (float)(VIEW_H - listTop), true);
				if (view_.CheckFirstTouch(17)) {
					surface.GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(32));
				} else {
					surface.GameView.AddTouch(g, 17, listX, listTop, SOUBI_KAIHATSU_LIST_STEP_X * 2, viewH, 0, TouchOption.Drag(1, 1).Flag(1));
				}
				// Unlike the company list, positions are computed before culling, and items come
				// from the current page's vector.
				for (int n = 0; n < numElements_; n++) {
					int x = listX + n % numMaxViewW_ * SOUBI_KAIHATSU_LIST_STEP_X;
					int y = listTop + n / numMaxViewW_ * SOUBI_KAIHATSU_LIST_STEP_Y + touchScroll_;
					if (n / numMaxViewW_ < scrollValue_ - 1 || n / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1) {
						continue;
					}
					data.EquipData equip = (data.EquipData)pageEquips.ElementAt(n);
					int[] rect = apdat_.DrawWindow01(g, x, y, SOUBI_KAIHATSU_LIST_W, SOUBI_KAIHATSU_LIST_H, main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, Graphics.GetColorOfRGB(255, 235, 215), Graphics.GetColorOfRGB(255, 190, 100));
					int weakOffset = 0;
					if (main.AppData.IsWeakDrawDevice()) {
						weakOffset = 35;
					}
					g.SetColor(main.AppData.COLOR_BLACK);
					g.DrawString(MyFormBase.LF("8,,"), equip.name_, (float)(rect[0] + 4), (float)(rect[1] + 4));
					g.DrawString(MyFormBase.LF("8,-14,"), MyFormBase.LT("難易度"), (float)(rect[0] + rect[2] - 52), (float)(rect[1] + 4), 1);
					apdat_.resCom_.seb[30].DrawFrame(g, (float)(rect[0] + rect[2] - 14), (float)(rect[1] + 4), apdat_.resCom_.img, equip.rank_, -1);
					int boxW = 50;
					int boxH = 50;
					int[] box = apdat_.DrawBoxCaption4(g, rect[0] + 4 + weakOffset, rect[1] + 18, boxW, boxH, Graphics.GetColorOfRGB(196, 191, 65), Graphics.GetColorOfRGB(252, 249, 148));
					equip.Draw(g, box[0] + box[2] / 2 + equip.offX_, box[1] + box[3] / 2 + equip.offY_);
					// Copies are counted by reference equality between each owned Equip's
					// equipData_ and this EquipData, so every owned copy adds one.
					int ownedCount = 0;
					for (int k = 0; k < apdat_.equips_.Size(); k++) {
						game.Equip owned = apdat_.equips_.ElementAt(k);
						if (ReferenceEquals(owned.equipData_, equip)) {
							ownedCount++;
						}
					}
					// The blinking new marker replaces the count when no copy is owned or the item
					// is flagged new_. Otherwise the count is shown with the NUM_KO suffix.
					if (ownedCount == 0 || equip.new_) {
						apdat_.resCom_.seb[45].DrawFrame(g, (float)(box[0] + box[2] / 2 - 10), (float)box[1], apdat_.resCom_.img, draw_ / 10 % 2, -1);
					} else {
						apdat_.DrawNumImage(g, 20, string.Empty, (long)ownedCount, main.AppData.NUM_KO, box[0] + box[2] / 2, box[1], 0, 2);
					}
					// Only parameters with a positive development value take a row, so rows close
					// up. Example: values 5, 0, 3, 0 put parameter 0 at rect[1] + 18 and parameter
					// 2 at rect[1] + 32.
					int row = 0;
					for (int p = 0; p < 4; p++) {
						if (equip.GetKaihatsuParam(p) <= 0) {
							continue;
						}
						int px = rect[0] + 60 + weakOffset;
						int py = rect[1] + 18 + 14 * row;
						apdat_.resCom_.seb[164].DrawFrame(g, (float)(px + (Language.English() ? -2 : 0)), (float)py, apdat_.resCom_.img, p, -1);
						apdat_.resCom_.seb[132].DrawFrame(g, (float)(px + 12 + (Language.English() ? -7 : 0)), (float)py, apdat_.resCom_.img, p, -1);
						apdat_.DrawNumImage(g, 20, string.Empty, (long)equip.GetKaihatsuParam(p), string.Empty, rect[0] + rect[2] - 4 - weakOffset, py, 0, 4);
						row++;
					}
					if (Language.Japanese()) {
						main.AppData.DrawString(g, equip.GetSkill().name_, (float)(rect[0] + 60 + weakOffset), (float)(rect[1] + 18 + 28), main.AppData.COLOR_BLACK, 1, 10);
						main.AppData.DrawString(g, equip.GetSkill().GetValueText(), (float)(rect[0] + rect[2] - 4 - weakOffset), (float)(rect[1] + 18 + 42), main.AppData.COLOR_BLACK, 4, 10);
						g.SetColor(main.AppData.COLOR_BLACK);
						g.DrawString(MyFormBase.LT("開発度"), (float)(rect[0] + 4), (float)(rect[1] + 74));
						apdat_.DrawFillGaugeBar(g, rect[0] + 45 + weakOffset, rect[1] + 74, 50, 12, (long)equip.exp_, (long)equip.kaihatsuExp_, main.AppData.COLOR_BLACK, main.AppData.COLOR_BLUE, main.AppData.COLOR_WHITE);
						// Progress is exp_ as a percentage of kaihatsuExp_ with one decimal.
						// Example: 37 of 120 gives 30.8333, printed as 30.8.
						float progress = equip.exp_ * 100f / equip.kaihatsuExp_;
						g.DrawString(StringUtil.Replace(MyFormBase.LT("<0>％"), progress.ToString("0.0")), (float)(rect[0] + rect[2] - 4), (float)(rect[1] + 74), 4);
					} else {
						g.SetColor(main.AppData.COLOR_BLACK);
						g.DrawString(MyFormBase.LF("8,,"), MyFormBase.LT("開発度"), (float)(rect[0] + 60), (float)(rect[1] + 18 + 28));
						apdat_.DrawFillGaugeBar(g, rect[0] + 60 + weakOffset, rect[1] + 18 + 42 - 1, 50, 10, (long)equip.exp_, (long)equip.kaihatsuExp_, main.AppData.COLOR_BLACK, main.AppData.COLOR_BLUE, main.AppData.COLOR_WHITE);
						float progress = equip.exp_ * 100f / equip.kaihatsuExp_;
						g.DrawString(MyFormBase.LF("8,,"), StringUtil.Replace(MyFormBase.LT("<0>％"), progress.ToString("0.0")), (float)(rect[0] + rect[2] - 4), (float)(rect[1] + 18 + 42), 4);
						main.AppData.DrawString(g, equip.GetSkill().name_, (float)(rect[0] + 4), (float)(rect[1] + 70), main.AppData.COLOR_BLACK, 1, 10);
						main.AppData.DrawString(g, equip.GetSkill().GetValueText(), (float)(rect[0] + rect[2] - 4), (float)(rect[1] + 80), main.AppData.COLOR_BLACK, 4, 10);
					}
					AddScrollListTouch(g, rect[0], rect[1], rect[2], rect[3], listTop, viewH, n);
				}
				g.PopClip();
			} else if (type_ == TYPE_SOUBI_KAIHATSU2) {
				int eventId = eventIds_[0];
				resEvents_[eventId].seb[0].DrawFrame(g, (float)(VIEW_W / 2), (float)VIEW_H, resEvents_[eventId].img, 0, -1);
				// value1_ indexes the equipment being developed. Its affinity and bonus methods
				// are evaluated against each listed friend.
				int[] rect = DrawFullWindow(g, MyFormBase.LT("ﾌﾚﾝﾄﾞを選択して下さい"), 100);
				data.EquipData equip = apdat_.equipData_[value1_];
				int panelW = 100;
				int panelH = 120;
				int listTop = 35;
				// The 210-wide list is centred in the space to the right of the 100-wide side
				// panel. Example: VIEW_W = 480 gives 102 + (480 − 312) / 2 = 186.
				int listX = panelW + 2 + (VIEW_W - 210 - panelW - 2) / 2;
				int spacing = -1;
				ScrollList(48, spacing, false, false);
				int extraH = 0;
				int viewH = listViewH_;
				int lines = GetLinesNum();
				int contentH = lines * 47 - spacing;
				// Unlike the other lists, this scroll bar is drawn whatever the element count is.
				apdat_.DrawVerticalScroll00(g, listX + 210 + 1, listTop, 8, viewH + extraH, -touchScroll_, contentH, viewH);
				java.util.Vector<object> friends = (java.util.Vector<object>)ary1_;
				java.util.Vector<object> selected = (java.util.Vector<object>)ary2_;
				int[] listFrame = apdat_.FillCaption3(g, listX, listTop, 210, listViewH_, Graphics.GetColorOfRGB(108, 151, 248), main.AppData.COLOR_WHITE, Graphics.GetColorOfRGB(192, 192, 192));
				// ary1_ holds the candidates and ary2_ the already selected members. An empty
				// candidate list shows a centred hint inside the list frame.
				if (friends.Size() == 0) {
					main.AppData.DrawStringBold(g, MyFormBase.LT("ﾌﾚﾝﾄﾞを招待すると増えるよ"), listFrame[0] + listFrame[2] / 2, listFrame[1] + listFrame[3] / 2, main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 34, Language.Japanese() ? g.GetFont((Font)null).GetSize() : 10, false);
				}
				g.ClipRect(0f, (float)listTop, (float)VIEW_W, (float)(VIEW_H - listTop), true);
				// Dragging and row touches are registered only when page_ is 0. On other pages the
				// list is drawn but ignores touches.
				if (page_ == 0) {
					if (view_.CheckFirstTouch(17)) {
						surface.GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(32));
					} else {
						surface.GameView.AddTouch(g, 17, listX, listTop, 420, viewH, 0, TouchOption.Drag(1, 1).Flag(1));
					}
				}
				for (int n = 0; n < numElements_; n++) {
					if (n / numMaxViewW_ < scrollValue_ - 1 || n / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1) {
						continue;
					}
					int x = listX + n % numMaxViewW_ * 210;
					int y = listTop + n / numMaxViewW_ * 47 + touchScroll_;
					if (n < friends.Size()) {
						game.Human human = (game.Human)friends.ElementAt(n);
						rect = apdat_.DrawGradationBox(g, (float)(x + 48), (float)y, 162f, 48f, Graphics.GetColorOfRGB(108, 151, 248), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(254, 251, 232), Graphics.GetColorOfRGB(247, 251, 116), -80f);
						g.SetColor(main.AppData.COLOR_BLACK);
						g.DrawString(human.GetName(), (float)(rect[0] + 4), (float)(rect[1] + 2));
						// value2_ switches the middle of each row. 0 shows the friend's traits
						// with labels. Any other value shows the four battle parameters and the
						// skill name, or the localized "none" text when GetSkill() is null.
						if (value2_ == 0) {
							if (!main.AppData.IsJapaneseStyle()) {
								g.PushFont(8);
							}
							TextLayout.Draw(g, MyFormBase.LT("個性"), (float)(rect[0] + 4), (float)(rect[1] + 2 + 15), 26f, 12f, main.AppData.COLOR_BLUE, 0, 33);
							TextLayout.Draw(g, MyFormBase.LT("趣味"), (float)(rect[0] + 4), (float)(rect[1] + 2 + 30), 26f, 12f, main.AppData.COLOR_BLUE, 0, 33);
							if (!main.AppData.IsJapaneseStyle()) {
								g.PopFont();
							}
							TextLayout.Draw(g, human.GetKosei().name_, (float)(rect[0] + 33), (float)(rect[1] + 2 + 15), 76f, 12f, main.AppData.COLOR_BLACK, 0, 33);
							apdat_.resCom_.seb[213].DrawFrame(g, (float)(rect[0] + 44 - 11), (float)(rect[1] + 2 + 30 - 1), apdat_.resCom_.img, human.GetSyumi().icon_, -1);
						} else {
							// The four battle parameters form a 2 by 2 grid with index row * 2 +
							// col. Example: row 1, col 0 is parameter 2, at 11 px down and in the
							// first 52 px column.
							int columnW = 52;
							for (int row = 0; row < 2; row++) {
								for (int col = 0; col < 2; col++) {
									int px = rect[0] + 4 + columnW * col;
									int py = rect[1] + 14 + 11 * row;
									int param = row * 2 + col;
									apdat_.resCom_.seb[164].DrawFrame(g, (float)px, (float)py, apdat_.resCom_.img, param, -1);
									apdat_.DrawNumImage(g, 52, string.Empty, (long)human.GetParamBattle(param), string.Empty, px + 12 + 16, py + 1, 0, 2);
								}
							}
							apdat_.resCom_.seb[163].DrawFrame(g, (float)(rect[0] + 4), (float)(rect[1] + 36), apdat_.resCom_.img, 0, -1);
							string skillName = MyFormBase.LT("なし");
							if (human.GetSkill() != null) {
								skillName = human.GetSkill().name_;
							}
							main.AppData.DrawString(g, skillName, (float)(rect[0] + 62), (float)(rect[1] + 37), main.AppData.COLOR_BLACK, 2, 10);
						}
						if (!main.AppData.IsJapaneseStyle()) {
							g.PushFont(8);
						}
						TextLayout.Draw(g, MyFormBase.LT("相性"), (float)(rect[0] + rect[2] - 50), (float)(rect[1] + 2), 30f, 12f, main.AppData.COLOR_BLACK, 0, 33);
						TextLayout.Draw(g, MyFormBase.LT("得意"), (float)(rect[0] + rect[2] - 50), (float)(rect[1] + 2 + 15), 30f, 12f, main.AppData.COLOR_BLACK, 0, 33);
						TextLayout.Draw(g, MyFormBase.LT("ｺﾀﾞﾜﾘ"), (float)(rect[0] + rect[2] - 50), (float)(rect[1] + 2 + 30), 30f, 12f, main.AppData.COLOR_BLACK, 0, 33);
						if (!main.AppData.IsJapaneseStyle()) {
							g.PopFont();
						}
						// The right column always shows this equipment's affinity frame for the
						// friend, plus the two bonus values computed from the friend's traits and
						// rank.
						apdat_.resCom_.seb[147].DrawFrame(g, (float)(rect[0] + rect[2] - 4 - 14), (float)(rect[1] + 2 - 2), apdat_.resCom_.img, equip.GetKaihatsuAisyou(human.kosei_, human.syumi_), -1);
						int tokui = equip.GetKaihatsuTokui(human.kosei_, human.syumi_, human.GetRank());
						int kodawari = equip.GetKaihatsuKodawari(human.kosei_, human.syumi_, human.GetRank());
						apdat_.DrawNumImage(g, 20, string.Empty, (long)tokui, string.Empty, rect[0] + rect[2] - 4, rect[1] + 2 + 15 + 1, 0, 4);
						apdat_.DrawNumImage(g, 20, string.Empty, (long)kodawari, string.Empty, rect[0] + rect[2] - 4, rect[1] + 2 + 30 + 1, 0, 4);
						rect = apdat_.FillCaption3(g, x, y, 48, 48, Graphics.GetColorOfRGB(0, 0, 0), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(196, 191, 65));
						// Weak-draw devices get a flat fill instead of the gradient behind the
						// portrait.
						if (!main.AppData.IsWeakDrawDevice()) {
							main.AppData.DrawGradation(g, (float)(rect[0] + 3), (float)(rect[1] + 3), (float)(rect[2] - 6), (float)(rect[3] - 6), Graphics.GetColorOfRGB(247, 251, 116), Graphics.GetColorOfRGB(254, 251, 232), 80f);
						} else {
							g.SetColor(247, 251, 116);
							g.FillRect((float)(rect[0] + 3), (float)(rect[1] + 3), (float)(rect[2] - 6), (float)(rect[3] - 6));
						}
						g.ClipRect((float)(rect[0] + 2), (float)(rect[1] + 2), (float)(rect[2] - 4), (float)(rect[3] - 4), true);
						human.Draw(g, rect[0] + rect[2] / 2, rect[1] + rect[3] - 6, 21, 0, (int[])null);
						g.PopClip();
						// The rank badge is shown only for the player's own character or a human
						// with friend_ set.
						if (ReferenceEquals(human, apdat_.GetOwn()) || human.friend_ != null) {
							apdat_.resCom_.seb[90].DrawFrame(g, (float)(rect[0] + 4), (float)(rect[1] + 4 + 1), apdat_.resCom_.img, 0, -1);
							int[] sprite = apdat_.resCom_.seb[90].GetSprite(0, 0);
							// The rank number is shifted by the badge sprite's fifth data value
							// minus 19, so its position follows that sprite's data.
							int rankOffset = sprite[4] - 19;
							apdat_.DrawNumImage(g, 6, string.Empty, (long)human.GetRank(), string.Empty, rect[0] + 33 + rankOffset, rect[1] + 4 - 1, 0, 2);
						}
						// Already selected friends stay in the list but are covered by a
						// translucent black layer across the full 210 by 48 row.
						if (selected.Contains(human)) {
							g.SetRenderMode(1, 128, 127);
							g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
							g.FillRect((float)x, (float)y, 210f, 48f);
							g.SetRenderMode(0, 255, 0);
						}
						if (page_ == 0) {
							AddScrollListTouch(g, x, y, 210, 48, listTop, viewH, n);
						}
					}
				}
				g.PopClip();
				int buttonW = panelW;
				int buttonH = 32;
				// The start button fills the side panel's width at the bottom left and uses the
				// same touch value 131172 as the contest screen's skill button.
				rect = apdat_.DrawCommandButton01(g, (string)null, (float)(listX - panelW - 2), (float)(VIEW_H - buttonH - 2), (float)buttonW, (float)buttonH);
				surface.GameView.AddTouch(g, 35, rect[0], rect[1], rect[2], rect[3], 131172, TouchOption.Create().Margin(0, 0, 0, 0));
				TextLayout.Draw(g, MyFormBase.LT("ﾌﾚﾝﾄﾞを投入して\n開発を行う"), (float)(rect[0] + 2), (float)(rect[1] + 2), (float)(rect[2] - 4), (float)(rect[3] - 5), Graphics.GetColorOfRGB(0, 0, 0), 1, 34);
				rect = apdat_.DrawWindow04(g, listX - panelW - 2, 35f, panelW, panelH, Graphics.GetColorOfRGB(0, 255, 0), main.AppData.COLOR_WHITE, Graphics.GetColorOfRGB(180, 230, 180), 255);
				g.SetColor(main.AppData.COLOR_BLACK);
				g.DrawString(MyFormBase.LF("9,,"), MyFormBase.LT("開発ﾊﾟﾜｰ"), (float)(rect[0] + rect[2] / 2), (float)(rect[1] + 6), 2);
				for (int p = 0; p < data.EquipData.KAIHATSU_PARAM_NAME.Length; p++) {
					g.SetColor(main.AppData.COLOR_WHITE);
					if (!main.AppData.IsJapaneseStyle()) {
						g.PushFont(8);
						g.DrawStringBold(data.EquipData.KAIHATSU_PARAM_NAME[p], (float)(rect[0] + 10), (float)(rect[1] + 23 + 20 * p + 2), main.AppData.COLOR_BLACK, 1);
						g.PopFont();
					} else {
						g.DrawStringBold(data.EquipData.KAIHATSU_PARAM_NAME[p], (float)(rect[0] + 10), (float)(rect[1] + 23 + 20 * p), main.AppData.COLOR_BLACK, 1);
					}
					// Only parameters 0 and 1 read static values. Any further names in
					// KAIHATSU_PARAM_NAME show 0 unless their animation entry supplies a value.
					int power = 0;
					if (p == 0) {
						power = data.EquipData.sKaihatsuPara0_;
					}
					if (p == 1) {
						power = data.EquipData.sKaihatsuPara1_;
					}
					int bounceY = 0;
					int gain = 0;
					// qlist2_[p] drives a change animation when its start [1] and end [2] differ
					// and its counter [0] is positive. Above 15 the old value holds. At 15 or
					// below the value eases, with step 10 − [0], so a counter of 5 is step 5 of
					// 15.
					if (qlist2_[p][1] != qlist2_[p][2] && qlist2_[p][0] > 0) {
						if (qlist2_[p][0] > 15) {
							power = qlist2_[p][1];
						} else if (qlist2_[p][0] > 0) {
							power = Graph.Easing(qlist2_[p][1], qlist2_[p][2], 15, 10 - qlist2_[p][0], 0);
						}
						// The "+gain" shown is the distance still left to the end value, so it
						// shrinks as the number counts up. [3] above 2 lifts it by one pixel.
						gain = qlist2_[p][2] - power;
						if (qlist2_[p][3] > 2) {
							bounceY = -1;
						}
					}
					apdat_.DrawNumImage(g, 21, string.Empty, (long)power, string.Empty, rect[0] + rect[2] - 10, rect[1] + 24 + 20 * p, 0, 4);
					if (gain > 0) {
						apdat_.DrawNumImage(g, 20, main.AppData.NUM_PLUS, (long)gain, string.Empty, rect[0] + rect[2] - 10 + 2, rect[1] + 24 + 20 * p + bounceY, 0, 1);
					}
				}
				g.SetColor(main.AppData.COLOR_BLACK);
				// The count shown is ten minus the number selected. Example: three selected gives
				// 7.
				g.DrawString(MyFormBase.LF("8,,"), StringUtil.Replace(MyFormBase.LT("ｱﾄ<0>人"), java.lang.JString.ValueOf(10 - selected.Size())), (float)(rect[0] + rect[2] / 2), (float)(rect[1] + 66), 2);
				int slotW = 16;
				int slotH = 16;
				int slotStepX = slotW + 1;
				int slotStepY = slotH + 1;
				// Ten slots in two rows of five, indexed col + row * 5. Filled slots take the
				// highlight colours, in selection order.
				for (int row = 0; row < 2; row++) {
					for (int col = 0; col < 5; col++) {
						int slot = col + row * 5;
						int sx = rect[0] + 12 + slotStepX * col - 5;
						int sy = rect[1] + 82 + slotStepY * row;
						int border = main.AppData.COLOR_BLACK;
						int fill = Graphics.GetColorOfRGB(213, 213, 213);
						if (slot < selected.Size()) {
							border = Graphics.GetColorOfRGB(121, 74, 28);
							fill = Graphics.GetColorOfRGB(255, 255, 192);
						}
						int[] slotRect = apdat_.FillCaption2(g, sx, sy, slotW, slotH, border, fill);
						if (slot >= selected.Size()) {
							continue;
						}
						game.Human member = (game.Human)selected.ElementAt(slot);
						int hx = slotRect[0] + slotRect[2] / 2;
						int hy = slotRect[1] + slotRect[3] + 10;
						// A positive list3_ opens the clip upward and raises the figure 2 px. A
						// positive list1_ lets it rise from 16 px low to −2 over ten steps.
						// Otherwise the figure is clipped inside the slot.
						if (list3_[slot] > 0) {
							g.ClipRect((float)(slotRect[0] + 1), 0f, (float)(slotRect[2] - 2), (float)(slotRect[1] + slotRect[3] - 1), true);
							hy -= 2;
						} else if (list1_[slot] > 0) {
							g.ClipRect((float)(slotRect[0] + 1), 0f, (float)(slotRect[2] - 2), (float)(slotRect[1] + slotRect[3] - 1), true);
							hy += Graph.Easing(16, -2, 10, 10 - list1_[slot], 80);
						} else {
							g.ClipRect((float)(slotRect[0] + 1), (float)(slotRect[1] + 1), (float)(slotRect[2] - 2), (float)(slotRect[3] - 2), true);
						}
						member.Draw(g, hx, hy, 21, 0, (int[])null);
						g.PopClip();
					}
				}
				int menuStep = 36;
				int[] menu = new int[] { -1, -1, -1, 23, 3 };
				apdat_.DrawMainMenu(g, menu, (VIEW_W - WND_W) / 2 + WND_W - 35, VIEW_H - 6 - menuStep * 5);
			} else if (type_ == TYPE_SOUBI_KAIHATSU3) {
				int eventId = eventIds_[0];
				data.EquipData equip = apdat_.equipData_[value1_];
				DrawFullWindow(g, MyFormBase.LT("装備品の開発"), 100);
				// Layout offsets centre a 360 by 240 design. The picture window and the info
				// window hang from panelY = 40 + offsetY.
				int offsetX = (VIEW_W - 360) / 2;
				int offsetY = (VIEW_H + 22 - 240) / 2;
				int infoW = 192;
				int panelH = 142;
				int pictureW = 150;
				int panelY = 40 + offsetY;
				int[] rect = apdat_.DrawWindow05(g, 7 + offsetX, panelY, pictureW, panelH, main.AppData.COLOR_BLACK, Graphics.GetColorOfRGB(64, 64, 64), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(128, 128, 128), Graphics.GetColorOfRGB(212, 208, 200), Graphics.GetColorOfRGB(255, 255, 255));
				resEvents_[eventId].seb[1].DrawFrame(g, (float)(rect[0] + 2), (float)(rect[1] + 2), resEvents_[eventId].img, 0, -1);
				int[] header = apdat_.DrawWindow01(g, KIGYOU_SKILL_LIST_W + offsetX, panelY, infoW, 22f, main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, Graphics.GetColorOfRGB(255, 235, 215), Graphics.GetColorOfRGB(255, 190, 100));
				rect = apdat_.DrawWindow01(g, KIGYOU_SKILL_LIST_W + offsetX, panelY + 18, infoW, panelH - 18, main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, Graphics.GetColorOfRGB(255, 235, 215), Graphics.GetColorOfRGB(255, 190, 100));
				g.SetColor(main.AppData.COLOR_BLACK);
				g.DrawString(MyFormBase.LF("10,,"), equip.name_, (float)(header[0] + 6), (float)(header[1] + 4), 1);
				g.DrawString(MyFormBase.LF("10,-10,"), MyFormBase.LT("難易度 <0>", data.EquipData.DIFFICULTY_TEXT[equip.rank_]), (float)(header[0] + header[2] - 6), (float)(header[1] + 4), 4);
				int boxW = 60;
				int boxH = 60;
				int[] box = apdat_.DrawBoxCaption4(g, rect[0] + 12, rect[1] + 16, boxW, boxH, Graphics.GetColorOfRGB(196, 191, 65), Graphics.GetColorOfRGB(252, 249, 148));
				equip.Draw(g, box[0] + box[2] / 2 + equip.offX_, box[1] + box[3] / 2 + equip.offY_);
				int row = 0;
				for (int p = 0; p < 4; p++) {
					if (equip.GetParam(p, 1) <= 0) {
						continue;
					}
					int px = rect[0] + 78;
					int py = rect[1] + 17 + 16 * row;
					apdat_.resCom_.seb[164].DrawFrame(g, (float)(px + (Language.English() ? -2 : 0)), (float)py, apdat_.resCom_.img, p, -1);
					apdat_.resCom_.seb[132].DrawFrame(g, (float)(px + 12 + (Language.English() ? -7 : 0)), (float)py, apdat_.resCom_.img, p, -1);
					// The displayed value adds the static bonus for that parameter to the
					// development value. The +bonus numbers drawn later land on the same rows.
					int paramValue = equip.GetKaihatsuParam(p) + data.EquipData.sKaihtasuKodawariBonusValue_[p];
					apdat_.DrawNumImage(g, 20, string.Empty, (long)paramValue, string.Empty, rect[0] + KICHI_SOUBI_LIST_STEP_X, py, 0, 4);
					row++;
				}
				int fontSize = 10;
				if (Language.English()) {
					fontSize = 9;
				}
				main.AppData.DrawString(g, equip.GetSkill().name_, (float)(rect[0] + 78), (float)(rect[1] + 17 + 32), main.AppData.COLOR_BLACK, 1, fontSize);
				main.AppData.DrawString(g, equip.GetSkill().GetValueText(), (float)(rect[0] + 170), (float)(rect[1] + 17 + 48), main.AppData.COLOR_BLACK, 4, 10);
				g.SetColor(main.AppData.COLOR_BLACK);
				g.DrawString(MyFormBase.LF("10,,-12"), MyFormBase.LT("開発度"), (float)(rect[0] + 6), (float)(rect[1] + 55 + 42 + 2));
				apdat_.DrawFillGaugeBar(g, rect[0] + 6 + 45, rect[1] + 55 + 42 + 2, 80, 12, (long)equip.exp_, (long)equip.kaihatsuExp_, main.AppData.COLOR_BLACK, main.AppData.COLOR_BLUE, main.AppData.COLOR_WHITE);
				float progress = equip.exp_ * 100f / equip.kaihatsuExp_;
				main.AppData.DrawStringBold(g, StringUtil.Replace(MyFormBase.LT("<0>％"), progress.ToString("0.0")), (float)(rect[0] + 6 + 45 + 40), (float)(rect[1] + 55 + 42 + 2 + 2), main.AppData.COLOR_BLACK, main.AppData.COLOR_LIGHT_YELLOW, 2, 9, false);
				// The blue figure is the gain since sKaihatsuPreviousExp_, in percent of
				// kaihatsuExp_. Example: previous 30, now 37, needed 120 gives 5.833, printed as
				// +5.8.
				float gained = (equip.exp_ - data.EquipData.sKaihatsuPreviousExp_) * 100f / equip.kaihatsuExp_;
				g.SetColor(main.AppData.COLOR_BLUE);
				g.DrawString(MyFormBase.LF("10,,"), StringUtil.Replace(MyFormBase.LT("+<0>％"), gained.ToString("0.0")), (float)(rect[0] + 6 + 45 + 80 + 4), (float)(rect[1] + 55 + 42 + 2), 1);
				int seatsX = 42 + offsetX;
				int seatsY = 164 + offsetY;
				int spriteFrame = 1;
				// Seat positions come from the sprites of frame 1 of the event's first sprite set.
				// Entries [6] and [7] of each sprite are read as x and y offsets from the seats
				// origin.
				int[][] seats = resEvents_[eventId].seb[0].GetSprites(spriteFrame);
				java.util.Vector<object> members = (java.util.Vector<object>)ary1_;
				for (int m = 0; m < members.Size(); m++) {
					// Members are assigned to layers in reverse. Member 0 takes the last layer.
					// The affinity tile loop and the balloon loop use the same mapping.
					int layer = resEvents_[eventId].seb[0].GetLayersNum() - m - 1;
					int[] seat = seats[layer];
					game.Human human = (game.Human)members.ElementAt(m);
					// Motion 5 plays while sKaihatsuFrame_ is positive. After that the figures
					// switch to motion 21.
					int motion = 5;
					if (data.EquipData.sKaihatsuFrame_ <= 0) {
						motion = 21;
					}
					int hx = seatsX + seat[6] + 8;
					int hy = seatsY + seat[7] + 26;
					int counter = loopCounter_;
					// In step 2 a trait match (kosei_) doubles the animation speed and draws an
					// effect, while a bad match halves it. Step 4 does the same with syumi_. In
					// every other step the counter is 0, so figures hold their first frame.
					if (step_ == 2) {
						if (equip.kaihatsuKoseiGood_ == human.kosei_) {
							counter = loopCounter_ * 2;
							int effectFrame = human.GetElement() * 3 + counter / 4 % 3;
							apdat_.DrawSebScale2(g, (float)hx, (float)hy, apdat_.resCom_.seb[12], effectFrame, 100, (java.util.Vector<Matrix>)null, (int[])null);
						} else if (equip.kaihatsuKoseiBad_ == human.kosei_) {
							counter = loopCounter_ / 2;
						}
					} else if (step_ == 4) {
						if (equip.kaihatsuSyumiGood_ == human.syumi_) {
							counter = loopCounter_ * 2;
							int effectFrame = human.GetElement() * 3 + counter / 4 % 3;
							apdat_.DrawSebScale2(g, (float)hx, (float)hy, apdat_.resCom_.seb[12], effectFrame, 100, (java.util.Vector<Matrix>)null, (int[])null);
						} else if (equip.kaihatsuSyumiBad_ == human.syumi_) {
							counter = loopCounter_ / 2;
						}
					} else {
						counter = 0;
					}
					human.Draw(g, hx, hy, motion, counter % apdat_.resBody_.seb[motion].GetMaxFrame(), (int[])null);
				}
				// One affinity tile per seat. Seats without a member get frame 0, and occupied
				// seats get 1 plus the affinity value. The index seats.Length − s − 1 reverses the
				// order the same way as the member loop.
				for (int s = 0; s < seats.Length; s++) {
					int[] seat = seats[s];
					int aisyouFrame = 0;
					int memberIndex = seats.Length - s - 1;
					if (memberIndex < members.Size()) {
						game.Human human = (game.Human)members.ElementAt(memberIndex);
						aisyouFrame = 1 + equip.GetKaihatsuAisyou(human.kosei_, human.syumi_);
					}
					int sx = seatsX + seat[6];
					int sy = seatsY + seat[7];
					resEvents_[eventId].seb[2].DrawFrame(g, (float)sx, (float)sy, resEvents_[eventId].img, aisyouFrame, 0);
				}
				// Effects are drawn from last to first, and entries with a positive [3] are
				// skipped. [2] is the seat index and [0] the step.
				for (int e = data.EquipData.sKaihatsuTokuiEffect_.Size() - 1; e >= 0; e--) {
					int[] effect = data.EquipData.sKaihatsuTokuiEffect_.ElementAt(e);
					if (effect[3] > 0) {
						continue;
					}
					int[] seat = seats[effect[2]];
					int startX = seatsX + seat[6] + 8;
					int startY = seatsY + seat[7] + 26 - 16;
					int t = effect[0];
					int goalX = rect[0] + 6 + 45 + 80;
					int goalY = rect[1] + 55 + 42 + 2 + 6;
					// For the first 20 steps the icon follows a quadratic Bezier from the seat to
					// the progress gauge. From step 20 on, a burst animation plays at the gauge
					// with frame t − 20.
					if (t < 20) {
						int[] point = new int[2];
						// The Bezier ratio is eased from 0 to 4096 over 20 steps, so 4096 means
						// the end of the curve.
						int ratio = Graph.Easing(0, 4096, 20, t, 90);
						// Seats with index below 5 bend the curve 50 px upward and the rest bend
						// it 50 px downward, so the two groups arc away from each other.
						int controlY = startY + (effect[2] < 5 ? -50 : 50);
						Graph.Bezier(startX, startY, startX + (goalX - startX) / 3, controlY, goalX, goalY, ratio, point);
						apdat_.resStageObj_.seb[47].DrawFrame(g, (float)point[0], (float)point[1], apdat_.resStageObj_.img, 0, -1);
					} else {
						t -= 20;
						apdat_.resCom_.seb[60].DrawFrame(g, (float)goalX, (float)goalY, apdat_.resCom_.img, t, -1);
					}
				}
				// Entries with a positive [4] are skipped. [3] is the seat, [1] the parameter, and
				// [0] the step.
				for (int e = data.EquipData.sKaihatsuKodawariEffect_.Size() - 1; e >= 0; e--) {
					int[] effect = data.EquipData.sKaihatsuKodawariEffect_.ElementAt(e);
					if (effect[4] > 0) {
						continue;
					}
					int[] seat = seats[effect[3]];
					int headX = seatsX + seat[6] + 8;
					int headY = seatsY + seat[7] + 26;
					int iconY = headY - 16;
					int t = effect[0];
					// The icon rises 20 px above the head over 16 steps, and later phases start
					// from that raised point.
					iconY = Graph.Easing(iconY, iconY - 20, 16, t, -80);
					if (t < 20) {
						// The burst at the head is drawn only while t is within the burst's frame
						// count. The rising icon is drawn for all t below 20.
						if (t < apdat_.resCom_.seb[60].GetMaxFrame()) {
							apdat_.resCom_.seb[60].DrawFrame(g, (float)headX, (float)(headY - 16), apdat_.resCom_.img, t, -1);
						}
						apdat_.resCom_.seb[33].DrawFrame(g, (float)headX, (float)iconY, apdat_.resCom_.img, 1, -1);
					} else if (t < 36) {
						int flyFrame = t - 20;
						int param = effect[1];
						// The target row is counted the same way as the displayed rows, skipping
						// parameters whose GetParam(p, 1) is not positive, so the icon lands on
						// its own row.
						row = 0;
						for (int p = 0; p < 4; p++) {
							if (equip.GetParam(p, 1) <= 0) {
								continue;
							}
							if (p == param) {
								break;
							}
							row++;
						}
						int fromX = headX - 5;
						int fromY = iconY - 14;
						int toX = rect[0] + KICHI_SOUBI_LIST_STEP_X;
						int toY = rect[1] + 16 + 16 * row;
						float stepX = (toX - fromX) / 16f;
						float stepY = (toY - fromY) / 16f;
						float px = fromX + stepX * flyFrame;
						float py = fromY + stepY * flyFrame;
						float lift = main.AppData.GetParabolaValue(120f, 16, flyFrame);
						apdat_.resCom_.seb[164].DrawFrame(g, px, py - lift, apdat_.resCom_.img, param, -1);
					}
				}
				// Balloons are drawn after the figures and effects so they appear on top. A list1_
				// entry of 58 means no balloon for that member, and any other value is cast to
				// FUKI.
				for (int m = members.Size() - 1; m >= 0; m--) {
					int layer = resEvents_[eventId].seb[0].GetLayersNum() - m - 1;
					int[] seat = seats[layer];
					int hx = seatsX + seat[6] + 8;
					int hy = seatsY + seat[7] + 26;
					if (list1_[m] != 58) {
						apdat_.DrawFukidashi(g, (float)hx, (float)(hy - 24), (main.AppData.FUKI)list1_[m], true);
					}
				}
				// Only parameters with a positive static bonus show "+N" at x = rect[0] + 156, on
				// the same compacted row as the parameter. A positive bonus frame lifts it one
				// pixel.
				for (int p = 0; p < data.EquipData.sKaihtasuKodawariBonusValue_.Length; p++) {
					if (data.EquipData.sKaihtasuKodawariBonusValue_[p] <= 0) {
						continue;
					}
					row = 0;
					for (int q = 0; q < 4; q++) {
						if (equip.GetParam(q, 1) <= 0) {
							continue;
						}
						if (q == p) {
							break;
						}
						row++;
					}
					int bounceY = 0;
					if (data.EquipData.sKaihtasuKodawariBonusFrame_[p] > 0) {
						bounceY = -1;
					}
					int bonusX = rect[0] + 156;
					int bonusY = rect[1] + 16 + 16 * row + 1;
					apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, (long)data.EquipData.sKaihtasuKodawariBonusValue_[p], string.Empty, bonusX, bonusY + bounceY, 0, 1);
				}
				// The power boxes are 90 wide and step by 89, so neighbours share one border
				// pixel. Example: two names with VIEW_W = 480 put them at x = 150 and x = 239.
				int powerW = 90;
				int powerH = 30;
				int powerStep = powerW - 1;
				for (int p = 0; p < data.EquipData.KAIHATSU_PARAM_NAME.Length; p++) {
					int px = (VIEW_W - powerW * data.EquipData.KAIHATSU_PARAM_NAME.Length) / 2 + p * powerStep;
					int py = VIEW_H - powerH;
					int power = 0;
					if (p == 0) {
						power = data.EquipData.sKaihatsuPara0_;
					}
					if (p == 1) {
						power = data.EquipData.sKaihatsuPara1_;
					}
					int fill = main.AppData.COLOR_WHITE;
					// Box 0 is active in steps 1 and 2 and box 1 in steps 3 and 4. The active box
					// is highlighted and bobs during its first step's first 30 frames. After its
					// steps, a box is dimmed with (0, 128, 127) until it has been drawn.
					if (p == 0) {
						if (step_ == 1) {
							if (frame_ < 30) {
								py -= frame_ / 5 % 2;
							}
							fill = main.AppData.COLOR_LIGHT_YELLOW;
						} else if (step_ == 2) {
							fill = main.AppData.COLOR_LIGHT_YELLOW;
						} else if (step_ >= 3) {
							g.SetRenderMode(0, 128, 127);
						}
					} else if (p == 1) {
						if (step_ == 3) {
							if (frame_ < 30) {
								py -= frame_ / 5 % 2;
							}
							fill = main.AppData.COLOR_LIGHT_YELLOW;
						} else if (step_ == 4) {
							fill = main.AppData.COLOR_LIGHT_YELLOW;
						} else if (step_ >= 5) {
							g.SetRenderMode(0, 128, 127);
						}
					}
					int[] powerRect = apdat_.DrawWindow05(g, px, py, powerW, powerH, main.AppData.COLOR_BLACK, Graphics.GetColorOfRGB(64, 64, 64), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(128, 128, 128), fill, fill);
					fontSize = 18;
					if (Language.English()) {
						fontSize = 10;
					}
					main.AppData.DrawStringBold(g, data.EquipData.KAIHATSU_PARAM_NAME[p], (float)(powerRect[0] + 8), (float)(powerRect[1] + powerRect[3] / 2), main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 32, fontSize, false);
					apdat_.DrawNumImage(g, 6, string.Empty, (long)power, string.Empty, powerRect[0] + 70, powerRect[1] + powerRect[3] / 2, 0, 34);
					// These restores match the dimming conditions above exactly, so the mode is
					// reset only for the box that changed it.
					if (p == 0 && step_ >= 3) {
						g.SetRenderMode(0, 255, 0);
					}
					if (p == 1 && step_ >= 5) {
						g.SetRenderMode(0, 255, 0);
					}
				}
				surface.GameView.AddTouch(2);
				// Unlike the contest screen, this skip button's touch is registered in every step.
				if (view_.CheckTouch(54)) {
					apdat_.resCom_.seb[219].DrawFrame(g, (float)(rect[0] + rect[2] - 46), (float)(VIEW_H - 24), apdat_.resCom_.img, 5, -1);
				} else {
					apdat_.resCom_.seb[219].DrawFrame(g, (float)(rect[0] + rect[2] - 46), (float)(VIEW_H - 24), apdat_.resCom_.img, 1, -1);
				}
				surface.GameView.AddTouch(g, 54, rect[0] + rect[2] - 46, VIEW_H - 24, 46, 13, 917504, TouchOption.Create().Margin(20, 20, 20, 20));
			} else if (type_ == TYPE_SOUBI_KAIHATSU4) {
				if (dimBackground) {
					g.SetRenderMode(1, 128, 127);
					g.SetColor(main.AppData.COLOR_WHITE);
					g.FillRect(0f, 0f, (float)VIEW_W, (float)VIEW_H);
					g.SetRenderMode(0, 255, 0);
				}
				// Over the first ten frames the band slides down 10 px and its alpha rises from
				// 128 to 255. SetRenderMode takes alpha and 255 − alpha.
				int slideY = Graph.Easing(-10, 0, 10, frame_, 80);
				int alpha = Graph.Easing(128, 255, 10, frame_, 80);
				g.SetRenderMode(1, alpha, 255 - alpha);
				int[] band = apdat_.FillCaption(g, 0, (VIEW_H - 112) / 2 + slideY, VIEW_W, 112, Graphics.GetColorOfRGB(166, 115, 42));
				if (!main.AppData.IsWeakDrawDevice()) {
					main.AppData.DrawGradation(g, (float)band[0], (float)(band[1] + 2), (float)band[2], (float)(band[3] - 4), Graphics.GetColorOfRGB(255, 231, 206), Graphics.GetColorOfRGB(255, 195, 107));
				} else {
					g.SetColor(255, 231, 206);
					g.FillRect((float)band[0], (float)(band[1] + 2), (float)band[2], (float)(band[3] - 4));
				}
				data.EquipData equip = apdat_.equipData_[value1_];
				int boxW = 60;
				int boxH = 60;
				int[] box = apdat_.DrawBoxCaption4(g, VIEW_W / 2 - 77, band[1] + 25, boxW, boxH, Graphics.GetColorOfRGB(196, 191, 65), Graphics.GetColorOfRGB(252, 249, 148));
				g.SetColor(main.AppData.COLOR_BLACK);
				g.DrawString(equip.name_, (float)(band[0] + band[2] / 2), (float)(band[1] + 7), 2);
				equip.Draw(g, box[0] + box[2] / 2 + equip.offX_, box[1] + box[3] / 2 + equip.offY_);
				int row = 0;
				for (int p = 0; p < 4; p++) {
					if (equip.GetParam(p, 1) <= 0) {
						continue;
					}
					int px = box[0] + box[2] + 6;
					int py = box[1] + 16 * row;
					apdat_.resCom_.seb[164].DrawFrame(g, (float)(px + (Language.English() ? -2 : 0)), (float)py, apdat_.resCom_.img, p, -1);
					apdat_.resCom_.seb[132].DrawFrame(g, (float)(px + 12 + (Language.English() ? -7 : 0)), (float)py, apdat_.resCom_.img, p, -1);
					int paramValue = equip.GetKaihatsuParam(p);
					apdat_.DrawNumImage(g, 20, string.Empty, (long)paramValue, string.Empty, box[0] + KICHI_SOUBI_LIST_STEP_X, py, 0, 4);
					row++;
				}
				main.AppData.DrawString(g, equip.GetSkill().name_, (float)(box[0] + box[2] + 6), (float)(box[1] + 32), main.AppData.COLOR_BLACK, 1, 10);
				main.AppData.DrawString(g, equip.GetSkill().GetValueText(), (float)(box[0] + box[2] + 100), (float)(box[1] + 48), main.AppData.COLOR_BLACK, 4, 10);
				// Remaining percent is 100 minus progress. Example: 37 of 120 gives 69.1667,
				// printed as 69.2.
				float remaining = 100f - equip.exp_ * 100f / equip.kaihatsuExp_;
				main.AppData.DrawStringBold(g, StringUtil.Replace(MyFormBase.LT("完成まで あと <0>％"), remaining.ToString("0.0")), (float)(band[0] + band[2] / 2), (float)(band[1] + band[3] - 18), main.AppData.COLOR_BLUE, main.AppData.COLOR_WHITE, 2, 12, true);
				g.SetRenderMode(0, 255, 0);
				slideY = Graph.Easing(30, 0, 10, frame_, 80);
				apdat_.DrawFukidashiBottom(g, MyFormBase.LT("ﾌﾚﾝﾄﾞの相性で数値の上がり方が変わるよ"), (VIEW_W - 260) / 2, VIEW_H - 26 + slideY, 260, Graphics.GetColorOfRGB(16, 95, 255));
				apdat_.resCom_.seb[42].DrawFrame(g, (float)(VIEW_W / 2 + 125), (float)(VIEW_H + 3 + slideY), apdat_.resCom_.img, 0, -1);
				// Touch is registered only from frame 20 on, so the pop-up cannot be dismissed
				// while it is still sliding in.
				if (frame_ >= 20) {
					surface.GameView.AddTouch(2);
				}
			} else if (type_ == TYPE_SOUBI_KAIHATSU5) {
				if (dimBackground) {
					g.SetRenderMode(1, 128, 127);
					g.SetColor(main.AppData.COLOR_BLACK);
					g.FillRect(0f, 0f, (float)VIEW_W, (float)VIEW_H);
					g.SetRenderMode(0, 255, 0);
				}
				// The title and the hint balloon each use their own animation frame with a
				// 20-frame setting. The window itself eases with frame_ directly.
				int titleFrame = GetAnimationFrame(frame_, 20, 1);
				int hintFrame = GetAnimationFrame(frame_, 20, 2);
				int slideY = Graph.Easing(-10, 0, 10, frame_, 80);
				int alpha = Graph.Easing(128, 255, 10, frame_, 80);
				g.SetRenderMode(1, alpha, 255 - alpha);
				int windowW = 174;
				int windowH = 90;
				int windowY = (VIEW_H - windowH) / 2;
				int[] rect = apdat_.DrawWindow05(g, (VIEW_W - windowW) / 2, windowY + slideY, windowW, 18f, main.AppData.COLOR_BLUE, Graphics.GetColorOfRGB(0, 120, 255), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(111, 208, 227), Graphics.GetColorOfRGB(181, 243, 255), Graphics.GetColorOfRGB(181, 243, 255));
				TextLayout.Draw(g, equip_.equipData_.name_, (float)rect[0], (float)rect[1], (float)rect[2], 16f, main.AppData.COLOR_BLACK, 0, 34);
				rect = apdat_.DrawWindow05(g, (VIEW_W - windowW) / 2, windowY + 16 + slideY, windowW, windowH - 16, main.AppData.COLOR_BLUE, Graphics.GetColorOfRGB(0, 120, 255), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(111, 208, 227), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(181, 243, 255));
				int boxW = 60;
				int boxH = 60;
				int[] box = apdat_.DrawBoxCaption4(g, VIEW_W / 2 - 77, rect[1] + 7, boxW, boxH, Graphics.GetColorOfRGB(196, 191, 65), Graphics.GetColorOfRGB(252, 249, 148));
				equip_.equipData_.Draw(g, box[0] + box[2] / 2 + equip_.equipData_.offX_, box[1] + box[3] / 2 + equip_.equipData_.offY_);
				int row = 0;
				for (int p = 0; p < 4; p++) {
					if (equip_.equipData_.GetParam(p, 1) <= 0) {
						continue;
					}
					int px = box[0] + box[2] + 6;
					int py = box[1] + 16 * row;
					apdat_.resCom_.seb[164].DrawFrame(g, (float)(px + (Language.English() ? -2 : 0)), (float)py, apdat_.resCom_.img, p, -1);
					apdat_.resCom_.seb[132].DrawFrame(g, (float)(px + 12 + (Language.English() ? -7 : 0)), (float)py, apdat_.resCom_.img, p, -1);
					// Parameter rows are chosen from the EquipData's GetParam(p, 1), but the
					// numbers come from the owned Equip's own GetParam(p).
					int paramValue = equip_.GetParam(p);
					apdat_.DrawNumImage(g, 20, string.Empty, (long)paramValue, string.Empty, box[0] + KICHI_SOUBI_LIST_STEP_X, py, 0, 4);
					row++;
				}
				if (Language.Japanese()) {
					main.AppData.DrawString(g, equip_.equipData_.GetSkill().name_, (float)(box[0] + box[2] + 6), (float)(box[1] + 32), main.AppData.COLOR_BLACK, 1, 10);
					main.AppData.DrawString(g, equip_.equipData_.GetSkill().GetValueText(), (float)(box[0] + box[2] + 100), (float)(box[1] + 48), main.AppData.COLOR_BLACK, 4, 10);
				} else {
					TextLayout.Draw(g, equip_.equipData_.GetSkill().name_, (float)(box[0] + box[2] + 6), (float)(box[1] + 32), 94f, 28f, main.AppData.COLOR_BLACK, 0, 17);
					main.AppData.DrawString(g, equip_.equipData_.GetSkill().GetValueText(), (float)(box[0] + box[2] + 100), (float)(box[1] + 48), main.AppData.COLOR_BLACK, 4, 10);
				}
				g.SetRenderMode(0, 255, 0);
				// The completion title drops from y 0 to just below the window top over 20 steps
				// of titleFrame.
				int titleY = Graph.Easing(0, windowY + 3, 20, titleFrame, 80);
				main.AppData.DrawStringBold(g, MyFormBase.LT("完成"), (float)(rect[0] + rect[2] / 2), (float)titleY, Graphics.GetColorOfRGB(0, 136, 255), main.AppData.COLOR_WHITE, 66, 32, true);
				slideY = Graph.Easing(30, 0, 10, hintFrame, 80);
				apdat_.DrawFukidashiBottom(g, MyFormBase.LT("ﾗﾝｸや趣味のﾚﾍﾞﾙがあがるとさらに強くなるよ"), (VIEW_W - 280) / 2, VIEW_H - 26 + slideY, 280, Graphics.GetColorOfRGB(16, 95, 255));
				apdat_.resCom_.seb[42].DrawFrame(g, (float)(VIEW_W / 2 + 135), (float)(VIEW_H + 3 + slideY), apdat_.resCom_.img, 0, -1);
				surface.GameView.AddTouch(2);
			} else if (type_ == TYPE_NEW_SOUBI) {
				if (dimBackground) {
					g.SetRenderMode(1, 128, 127);
					g.SetColor(main.AppData.COLOR_BLACK);
					g.FillRect(0f, 0f, (float)VIEW_W, (float)VIEW_H);
					g.SetRenderMode(0, 255, 0);
				}
				int slideY = Graph.Easing(-10, 0, 10, frame_, 80);
				int alpha = Graph.Easing(128, 255, 10, frame_, 80);
				g.SetRenderMode(1, alpha, 255 - alpha);
				int windowW = 214;
				int windowH = 104;
				int windowY = (VIEW_H - windowH) / 2;
				int[] rect = apdat_.DrawWindow05(g, (VIEW_W - windowW) / 2, windowY + slideY, windowW, 18f, main.AppData.COLOR_BLUE, Graphics.GetColorOfRGB(0, 120, 255), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(111, 208, 227), Graphics.GetColorOfRGB(181, 243, 255), Graphics.GetColorOfRGB(181, 243, 255));
				TextLayout.Draw(g, equipData_.name_, (float)rect[0], (float)rect[1], (float)rect[2], 16f, main.AppData.COLOR_BLACK, 0, 34);
				rect = apdat_.DrawWindow05(g, (VIEW_W - windowW) / 2, windowY + 16 + slideY, windowW, windowH - 16, main.AppData.COLOR_BLUE, Graphics.GetColorOfRGB(0, 120, 255), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(111, 208, 227), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(181, 243, 255));
				int boxW = 60;
				int boxH = 60;
				int[] box = apdat_.DrawBoxCaption4(g, VIEW_W / 2 - 77, rect[1] + 7, boxW, boxH, Graphics.GetColorOfRGB(196, 191, 65), Graphics.GetColorOfRGB(252, 249, 148));
				// Equipment of type_ 1 is drawn 15 px lower inside the box, and the speed and
				// range gauges are drawn under the parameter rows.
				int vehicleOffset = 0;
				if (equipData_.type_ == 1) {
					vehicleOffset = 15;
				}
				equipData_.Draw(g, box[0] + box[2] / 2 + equipData_.offX_, box[1] + box[3] / 2 + equipData_.offY_ + vehicleOffset);
				int row = 0;
				for (int p = 0; p < 4; p++) {
					if (equipData_.GetParam(p, 1) <= 0) {
						continue;
					}
					int px = box[0] + box[2] + 6;
					int py = box[1] + 10 + 16 * row;
					apdat_.resCom_.seb[164].DrawFrame(g, (float)px, (float)py, apdat_.resCom_.img, p, -1);
					apdat_.resCom_.seb[132].DrawFrame(g, (float)(px + 12), (float)py, apdat_.resCom_.img, p, -1);
					int paramValue = equipData_.GetParam(p, 1);
					apdat_.DrawNumImage(g, 20, string.Empty, (long)paramValue, string.Empty, box[0] + KICHI_SOUBI_LIST_STEP_X, py, 0, 4);
					row++;
				}
				// For type_ 1 the gauges start 32 px after the labels, shifted 6 px further in
				// English.
				if (equipData_.type_ == 1) {
					int gaugeOffset = Language.English() ? 6 : 0;
					main.AppData.DrawString(g, MyFormBase.LT("速さ"), (float)(box[0] + box[2] + 6), (float)(box[1] + 10), main.AppData.COLOR_BLACK, 1, 10);
					main.AppData.DrawString(g, MyFormBase.LT("距離"), (float)(box[0] + box[2] + 6), (float)(box[1] + 10 + 16), main.AppData.COLOR_BLACK, 1, 10);
					apdat_.DrawWalkSpeedGauge(g, box[0] + box[2] + 6 + 32 + gaugeOffset, box[1] + 10 + 1, equipData_.GetWalkSpeedGaugeValue());
					apdat_.DrawWalkRangeGauge(g, box[0] + box[2] + 6 + 32 + gaugeOffset, box[1] + 10 + 16 + 1, equipData_.GetWalkLengthGaugeValue());
				}
				if (Language.Japanese()) {
					main.AppData.DrawString(g, equipData_.GetSkill().name_ + "  " + equipData_.GetSkill().GetValueText(), (float)(box[0] + box[2] + 6), (float)(box[1] + 10 + 32), main.AppData.COLOR_BLACK, 1, 10);
				} else {
					main.AppData.DrawString(g, equipData_.GetSkill().name_, (float)(box[0] + box[2] + 6), (float)(box[1] + 10 + 32), main.AppData.COLOR_BLACK, 1, 10);
					main.AppData.DrawString(g, equipData_.GetSkill().GetValueText(), (float)(rect[0] + rect[2] - 4), (float)(box[1] + 10 + 32 + 10), main.AppData.COLOR_BLACK, 4, 10);
				}
				int badgeY = windowY + slideY - 17;
				// value1_ 0 selects badge 88's neighbour 89 and the unlock message. Any other
				// value selects badge 88 and a message chosen by type_: 2, 3 or 1.
				if (value1_ == 0) {
					apdat_.resCom_.seb[89].DrawFrame(g, (float)(rect[0] + rect[2] / 2), (float)badgeY, apdat_.resCom_.img, 1, -1);
				} else {
					apdat_.resCom_.seb[88].DrawFrame(g, (float)(rect[0] + rect[2] / 2), (float)(badgeY - 2), apdat_.resCom_.img, 1, -1);
				}
				g.SetColor(1, 164, 62);
				// For a nonzero value1_ with a type_ other than 1, 2 or 3, no branch assigns the
				// message, so an empty string is drawn.
				string message = string.Empty;
				if (value1_ == 0) {
					message = MyFormBase.LT("秘密兵器開発が可能になりました!!");
				} else {
					if (equipData_.type_ == 2) {
						message = MyFormBase.LT("装備品 帽子をGETしました!!");
					}
					if (equipData_.type_ == 3) {
						message = MyFormBase.LT("装備品 ｱｸｾｻﾘをGETしました!!");
					}
					if (equipData_.type_ == 1) {
						message = MyFormBase.LT("装備品 乗り物をGETしました!!");
					}
				}
				g.DrawString(message, (float)(rect[0] + rect[2] / 2), (float)(rect[1] + rect[3] - 7), 66);
				g.SetRenderMode(0, 255, 0);
				surface.GameView.AddTouch(2);
			} else if (type_ == TYPE_NEW_KICHI_EQUIP) {
				if (dimBackground) {
					g.SetRenderMode(1, 128, 127);
					g.SetColor(main.AppData.COLOR_BLACK);
					g.FillRect(0f, 0f, (float)VIEW_W, (float)VIEW_H);
					g.SetRenderMode(0, 255, 0);
				}
				// Four staggered frames (indices 0 to 3) control, in order: the panel fade, the
				// flash, the arrow animation and the cursor.
				int fadeFrame = GetAnimationFrame(frame_, 10, 0);
				int flashFrame = GetAnimationFrame(frame_, 10, 1);
				int arrowFrame = GetAnimationFrame(frame_, 10, 2);
				int cursorFrame = GetAnimationFrame(frame_, 10, 3);
				int panelW = 198;
				int panelH = 90;
				int panelY = (VIEW_H - panelH) / 2;
				panelY += Graph.Easing(10, 0, 10, fadeFrame, 80);
				int alpha = Graph.Easing(0, 255, 10, fadeFrame, 80);
				g.SetRenderMode(1, alpha, 255 - alpha);
				int[] rect = apdat_.FillCaption2(g, (VIEW_W - panelW) / 2, panelY, panelW, panelH, Graphics.GetColorOfRGB(236, 133, 31), Graphics.GetColorOfRGB(255, 170, 87));
				main.AppData.DrawGradation(g, (float)(rect[0] + 2), (float)(rect[1] + 2), (float)(rect[2] - 4), (float)((rect[3] - 4) / 2), Graphics.GetColorOfRGB(255, 205, 156), Graphics.GetColorOfRGB(255, 255, 255));
				main.AppData.DrawGradation(g, (float)(rect[0] + 2), (float)(rect[1] + 2 + (rect[3] - 4) / 2), (float)(rect[2] - 4), (float)((rect[3] - 4) / 2), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(255, 205, 156));
				data.KichiEquipData kichiEquip = apdat_.kichiEquipData_[value1_];
				apdat_.resCom_.seb[88].DrawFrame(g, (float)(rect[0] + rect[2] / 2), (float)(rect[1] + 2), apdat_.resCom_.img, 1, -1);
				apdat_.resCom_.seb[159].DrawFrame(g, (float)(rect[0] + (rect[2] - 36) / 2), (float)(rect[1] + 25), apdat_.resCom_.img, kichiEquip.icon_, 0);
				// The flash plays only for frames 1 to 11.
				if (flashFrame > 0 && flashFrame < 12) {
					apdat_.resCom_.seb[60].DrawFrame(g, (float)(rect[0] + rect[2] / 2), (float)(rect[1] + rect[3] / 2), apdat_.resCom_.img, flashFrame, -1);
				}
				int arrowY = rect[1] + 61;
				// In C# the remainder keeps the sign of the dividend, so a negative arrowFrame
				// would give a negative index. The clamp turns that into frame 0.
				int arrowAnim = arrowFrame % apdat_.resCom_.seb[41].GetMaxFrame();
				if (arrowAnim < 0) {
					arrowAnim = 0;
				}
				apdat_.DrawSebScale2(g, (float)(rect[0] + 40), (float)arrowY, apdat_.resCom_.seb[41], arrowAnim, 100, (java.util.Vector<Matrix>)null, (int[])null);
				apdat_.DrawSebScale2(g, (float)(rect[0] + rect[2] - 40), (float)arrowY, apdat_.resCom_.seb[42], arrowAnim, 100, (java.util.Vector<Matrix>)null, (int[])null);
				g.SetColor(main.AppData.COLOR_BLUE);
				g.DrawString(MyFormBase.LT("新しいお助けコマンドGET"), (float)(rect[0] + rect[2] / 2), (float)(rect[1] + rect[3] - 10), 66);
				// The cursor appears once cursorFrame turns positive, in the panel's lower right
				// corner.
				if (cursorFrame > 0) {
					apdat_.resCom_.seb[8].Draw(g, (float)(rect[0] + rect[2] - 10), (float)(rect[1] + rect[3] - 10), apdat_.resCom_.img, -1);
				}
				surface.GameView.AddTouch(2);
			} else {
				// Any type_ not matched above is drawn by _draw10.
				_draw10(g);
			}
		}
	}
}
