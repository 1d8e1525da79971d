/*
 * Draws one frame of the sub-form for the screen types handled here, picking a branch by type_ and
 * passing any other type on to _draw8. Each branch paints a background, a title and its content
 * from the shared data in apdat_ and the form's own fields (ary1_, select_, select2_, value1_ to
 * value3_, page_). Each branch also registers touch areas through GameView.AddTouch, with ids
 * built from a base value plus the touched element's index. The resident, stage shop and hobby
 * lists call ScrollList before they read listViewH_, GetLinesNum and the scroll fields, then clip
 * drawing to the list area and pop that clip after the loop. Render modes, fonts and clips are
 * changed and restored in matched pairs inside each branch, so no branch leaves them altered for
 * later drawing.
 */
using System;
using System.Linq;
using kairo.unity.surface;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using java.lang;
using java.util;
using kairo.unity.graph;
using data;
using game;
using surface;

namespace form{
	public partial class SubForm : MyFormBase{
		/// <summary>
		/// The else-if chain tests type_ against each screen constant in turn, and the final else
		/// hands any unmatched type to _draw8, so a new screen type needs either its own branch
		/// here or handling there.
		/// </summary>
		private void _draw7(Graphics g){
			bool sindou = apdat_.save_ != null && apdat_.save_.ints[10] != 0;
			// Battle team list: one framed row per TeamBattleData in ary1_. A team with state_ 1
			// shows five member slots and its cost readout; any other state shows only an add-team
			// prompt. Either way the whole row is touchable.
			if(type_ == TYPE_EDIT_TEAM1){	//戦闘チーム一覧
				g.SetColor(AppData.COLOR_BLACK);
				g.FillRect(0, 0, VIEW_W, VIEW_H);
				// eventIds_[0] selects the background resource. Its first sprite is drawn at the
				// horizontal center and bottom edge of the view, over the black fill painted just
				// before.
				int evId = eventIds_[0];
				resEvents_[evId].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H, resEvents_[evId].img, 0, -1);

				int[] r = DrawFullTitle(g, LT("戦闘チームの編成画面"), 100);

				int w = 226;
				int h = 59;
				// Rows are 59 px tall with a 1 px gap, so row i starts 60*i px below row 0.
				int step = h + 1;
				for(int i = 0;i < ary1_.Size();i++){
					int x = (VIEW_W - w) / 2;
					// The last term centers the rows vertically around a 240 px layout: with
					// VIEW_H = 240 it adds 11, so row 0 starts at y 46 and row 1 at y 106.
					int y = 35 + step * i + (VIEW_H + 22 - 240) / 2;
					// DrawWaku2 returns the frame's rectangle as x, y, width, height; wk is used
					// for every position inside the row.
					int[] wk = apdat_.DrawWaku2(g, x, y, w, h);

					g.SetColor(AppData.COLOR_BLACK);

					TeamBattleData td = (TeamBattleData)ary1_.ElementAt(i);
					// editResidents_ is indexed by the team's id_, not by the row index i, so the
					// slots always match the team's own member list.
					Vector<Human> tempReses = apdat_.editResidents_[td.id_];
					if(td.state_ == 1){	//解放済み
						// All five slots are drawn whatever the team size. Slots past the end of
						// tempReses get an empty panel and a label instead of a character.
						int num = 5;
						for(int j = 0;j < num;j++){
							int width = 40;
							int height = 40;
							// Slots are 40 px wide with a 2 px gap, so slot 0 sits at wk[0] + 10
							// and slot 4 at wk[0] + 178.
							int x2 = wk[0] + 10 + (width + 2) * j;
							int y2 = wk[1] + 15;
							int[] r2 = null;
							if(j < tempReses.Size()){
								Human tempHuman = tempReses.ElementAt(j);
								// The panel is built from the member's first equipment slot; the
								// returned rectangle r2 anchors the character drawn on top of it.
								r2 = DrawEquipPanel(g, tempHuman.equip_[0], x2, y2, width, height, false, true, true, false);

								// With first-slot equipment the character stands 10 px from the
								// panel's left edge, leaving room for the equipment. Without it
								// the character is centered and sits 6 px, not 3 px, above the
								// bottom edge.
								if(tempHuman.equip_[0] != null){
									tempHuman.Draw(g, r2[0] + 10, r2[1] + r2[3] - 3, 149, 0);
								}
								else{
									tempHuman.Draw(g, r2[0] + r2[2] / 2, r2[1] + r2[3] - 6, 149, 0);
								}
							}
							else{
								// Empty slot: the panel gets null equipment and a false flag where
								// filled slots pass true, and the text is drawn at the panel's
								// center.
								r2 = DrawEquipPanel(g, null, x2, y2, width, height, false, false, true, false);
								AppData.DrawString(g, LT("空"), r2[0] + r2[2] / 2, r2[1] + r2[3] / 2, Graphics.GetColorOfRGB(250, 250, 84), 34, 10);
							}
							// Only slot 0 gets the extra sprite 13 px above its panel, whether or
							// not a member fills that slot.
							if(j == 0){
								apdat_.resCom_.seb[87].DrawFrame(g, r2[0], r2[1] - 13, apdat_.resCom_.img, 0, -1);	//リーダー
							}
						}

						// When the team's friend cost exceeds GetCostMax, the readout blinks:
						// loopCounter_ / 10 % 2 is 0 for counter values 0 to 9, 20 to 29 and so
						// on, so it shows for 10 ticks and hides for 10. Within the limit it is
						// always shown.
						bool isBlink = true;
						if(td.GetFriendCost() > apdat_.GetCostMax()){
							isBlink = false;
							if(loopCounter_ / 10 % 2 == 0){
								isBlink = true;
							}
						}
						if(isBlink){
							// The cost/max figure is right-anchored 7 px inside the frame's right
							// edge, and the icon on the next line sits 118 px left of that edge,
							// ahead of the numbers.
							apdat_.DrawSlushNum(g, 25, wk[0] + wk[2] - 7, wk[1] + 4, td.GetFriendCost(), apdat_.GetCostMax(), 4);
							apdat_.resCom_.seb[59].DrawFrame(g, wk[0] + wk[2] - 118, wk[1] + 5, apdat_.resCom_.img, 0, -1);
						}
					}
					else{
						AppData.DrawStringBold(g, LT("チームを追加する"), wk[0] + wk[2] / 2, wk[1] + wk[3] / 2, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 34, 10);
					}
					// Each row's touch covers the whole frame with id 0x00020000 plus the row
					// index, so row 2 reports 0x00020002. The row is touchable both for unlocked
					// teams and for the add-team prompt.
					GameView.AddTouch(g, 40, wk[0], wk[1], wk[2], wk[3], 0x00020000 + i, TouchOption.Create().Margin(0, 0, 0, 0));
				}
			}
			else if(type_ == TYPE_ADD_TEAM_BATTLE){
				g.SetColor(AppData.COLOR_BLACK);
				g.FillRect(0, 0, VIEW_W, VIEW_H);
				int evId = eventIds_[0];
				resEvents_[evId].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H, resEvents_[evId].img, 0, -1);

				int[] r = DrawFullTitle(g, LT("戦闘チームを追加する"), 100);

				int menuW = 226;
				int menuH = 59;
				int margin = 22;
				int step = menuH + margin;
				int menuX = (VIEW_W - menuW) / 2;
				// Both buttons share menuX and are 81 px apart (59 px tall plus a 22 px gap). The
				// second button is placed at menuY + step further down.
				int menuY = 55 + step * 0 + (VIEW_H + 22 - 240) / 2;
				// Looks for any battle team that exists, has state_ 1, fails Check(2) and has
				// cource_ 1. The first match ends the scan. A match switches the first button to
				// the alternate render mode and to the overlay path below.
				bool isExistRecFree = false;
				for(int i = 0;i < apdat_.teamBattleData_.Length;i++){
					if(apdat_.teamBattleData_[i] == null){ continue; }
					if(apdat_.teamBattleData_[i].state_ != 1){ continue; }
					if(apdat_.teamBattleData_[i].Check(2)){ continue; }
					if(apdat_.teamBattleData_[i].cource_ != 1){ continue; }
					isExistRecFree = true;
					break;
				}
				if(isExistRecFree){
					// Render mode (0, 128, 127) is set only when a team matched and is restored to
					// (0, 255, 0) under the same condition after the side images, so the two calls
					// must keep the same test.
					g.SetRenderMode(0, 128, 127);
				}
				int[] r2 = apdat_.FillCaption4(g, menuX, menuY, menuW, menuH, Graphics.GetColorOfRGB(173, 131, 78), Graphics.GetColorOfRGB(255, 158, 24), Graphics.GetColorOfRGB(243, 217, 157), Graphics.GetColorOfRGB(255, 158, 24));

				g.SetColor(AppData.COLOR_WHITE);
				// English text is drawn in font size 9. The push is popped right after the three
				// lines so the font change does not reach later text.
				if(Language.English()){
					g.PushFont(9);
				}
				// The three centered lines start 7 px below the button top and are 14 px apart.
				AppData.DrawStringBold(g, LT("カイロソフトの無料情報"), r2[0] + r2[2] / 2, r2[1] + 7, AppData.COLOR_GRAY, AppData.COLOR_WHITE, 2);
				AppData.DrawStringBold(g, LT("アプリをインストールして"), r2[0] + r2[2] / 2, r2[1] + 7 + 14, AppData.COLOR_GRAY, AppData.COLOR_WHITE, 2);
				AppData.DrawStringBold(g, LT("チーム数を増やそう！"), r2[0] + r2[2] / 2, r2[1] + 7 + 28, AppData.COLOR_GRAY, AppData.COLOR_WHITE, 2);
				if(Language.English()){
					g.PopFont();
				}
				// In English both side images move 18 px outward, to make room for the smaller but
				// wider text: the left one is drawn at r2[0] + 6 instead of + 24, and the right
				// one at 6 px inside the right edge instead of 24.
				int enMargin = Language.English() ? 18 : 0;
				// Each side image is drawn at the button's bottom edge but clipped 7 px above it,
				// so its lower part is cut off. Each clip is popped at once so the next image gets
				// a fresh clip.
				g.ClipRect(0, 0, VIEW_W, r2[1] + r2[3] - 7, true);
				apdat_.resCom_.seb[57].DrawFrame(g, r2[0] + 24 - enMargin, r2[1] + r2[3], apdat_.resCom_.img, 24, -1);
				g.PopClip();
				g.ClipRect(0, 0, VIEW_W, r2[1] + r2[3] - 7, true);
				apdat_.resCom_.seb[51].DrawFrame(g, r2[0] + r2[2] - 24 + enMargin, r2[1] + r2[3], apdat_.resCom_.img, 25, -1);
				g.PopClip();
				if(isExistRecFree){
					g.SetRenderMode(0, 255, 0);
				}

				// With a matching team the button is covered by sprite 214 and gets no touch area.
				// Otherwise it is touchable with id 0x00020000.
				if(isExistRecFree){
					apdat_.resCom_.seb[214].DrawFrame(g, r2[0], r2[1], apdat_.resCom_.img, 0, -1);
				}
				else{
					// When AppData.CheckInstallAppli reports the package installed, an extra
					// sprite is drawn above the button. Its y adds loopCounter_ / 10 % 2, so it
					// moves 1 px every 10 ticks.
					bool isInstall = AppData.CheckInstallAppli("net.welmelia.android.kairoclub");
					if(isInstall){
						apdat_.resCom_.seb[143].DrawFrame(g, r2[0] + r2[2] / 2 - 12, r2[1] - 16 + 3 + loopCounter_ / 10 % 2, apdat_.resCom_.img, 0, -1);
					}
					GameView.AddTouch(g, 40, r2[0], r2[1], r2[2], r2[3], 0x00020000, TouchOption.Create().Margin(0, 0, 0, 0));	//カイロクラブ
				}


				// Second scan: same filters as the first, but for cource_ 2. It drives the second
				// button's render mode and overlay.
				isExistRecFree = false;
				for(int i = 0;i < apdat_.teamBattleData_.Length;i++){
					if(apdat_.teamBattleData_[i] == null){ continue; }
					if(apdat_.teamBattleData_[i].state_ != 1){ continue; }
					if(apdat_.teamBattleData_[i].Check(2)){ continue; }
					if(apdat_.teamBattleData_[i].cource_ != 2){ continue; }
					isExistRecFree = true;
					break;
				}
				if(isExistRecFree){
					g.SetRenderMode(0, 128, 127);
				}
				r2 = apdat_.FillCaption4(g, menuX, menuY + step, menuW, menuH, Graphics.GetColorOfRGB(173, 131, 78), Graphics.GetColorOfRGB(255, 158, 24), Graphics.GetColorOfRGB(243, 217, 157), Graphics.GetColorOfRGB(255, 158, 24));
				g.SetColor(AppData.COLOR_WHITE);
				if(Language.English()){
					g.PushFont(9);
				}
				// Only two lines here, starting 16 px below the top instead of 7, so the text
				// stays near the vertical middle of the 59 px button.
				AppData.DrawStringBold(g, LT("ヒーローパスを利用して"), r2[0] + r2[2] / 2, r2[1] + 16, AppData.COLOR_GRAY, AppData.COLOR_WHITE, 2);
				AppData.DrawStringBold(g, LT("チーム数を増やそう！"), r2[0] + r2[2] / 2, r2[1] + 16 + 14, AppData.COLOR_GRAY, AppData.COLOR_WHITE, 2);
				if(Language.English()){
					g.PopFont();
				}
				g.ClipRect(0, 0, VIEW_W, r2[1] + r2[3] - 7, true);
				apdat_.resCom_.seb[57].DrawFrame(g, r2[0] + 24 - enMargin, r2[1] + r2[3], apdat_.resCom_.img, 0, -1);
				g.PopClip();
				g.ClipRect(0, 0, VIEW_W, r2[1] + r2[3] - 7, true);
				// The right-hand picture is characters_[46] drawn with the same clip and English
				// shift as the image it replaces in the first button.
				apdat_.characters_[46].Draw(g, r2[0] + r2[2] - 24 + enMargin, r2[1] + r2[3], 22, 0);
				g.PopClip();

				// The overlay needs both a matching team and an active subscription bonus. In
				// every other case the button stays touchable with id 0x00020001. The bobbing
				// sprite shows when the bonus is active; otherwise resInterface_ sprite 80 is
				// drawn near the top-right corner.
				if(isExistRecFree && apdat_.IsSubscriptionBonus()){
					apdat_.resCom_.seb[214].DrawFrame(g, r2[0], r2[1], apdat_.resCom_.img, 0, -1);
				}
				else{
					if(apdat_.IsSubscriptionBonus()){
						apdat_.resCom_.seb[143].DrawFrame(g, r2[0] + r2[2] / 2 - 12, r2[1] - 16 + 3 + loopCounter_ / 10 % 2, apdat_.resCom_.img, 0, -1);
					}
					else{
						apdat_.resInterface_.seb[80].DrawFrame(g, r2[0] + r2[2] - 20, r2[1] + 10, apdat_.resInterface_.img, 0, -1);
					}
					GameView.AddTouch(g, 40, r2[0], r2[1], r2[2], r2[3], 0x00020001, TouchOption.Create().Margin(0, 0, 0, 0));	//ヒーローパス
				}
				// Restores the render mode set before the second button. It comes after both the
				// overlay and the touch registration, so those are drawn and added in the switched
				// mode.
				if(isExistRecFree){
					g.SetRenderMode(0, 255, 0);
				}
			}
			else if(type_ == TYPE_ADD_TEAM_PATROL){
				g.SetColor(AppData.COLOR_BLACK);
				g.FillRect(0, 0, VIEW_W, VIEW_H);
				int evId = eventIds_[0];
				resEvents_[evId].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H, resEvents_[evId].img, 0, -1);

				int[] r = DrawFullTitle(g, LT("パトロールチームを追加する"), 100);

				int menuW = 226;
				int menuH = 59;
				int margin = 22;
				int step = menuH + margin;
				int menuX = (VIEW_W - menuW) / 2;
				int menuY = 55 + step * 0 + (VIEW_H + 22 - 240) / 2;
				bool isExistRecFree = false;
				// The first match ends the scan: any existing patrol team with state_ 1 and
				// cource_ 1 puts the first button into overlay mode.
				for(int i = 0;i < apdat_.teamPatrolData_.Length;i++){
					if(apdat_.teamPatrolData_[i] == null){ continue; }
					if(apdat_.teamPatrolData_[i].state_ != 1){ continue; }
					if(apdat_.teamPatrolData_[i].cource_ != 1){ continue; }
					isExistRecFree = true;
					break;
				}
				if(isExistRecFree){
					g.SetRenderMode(0, 128, 127);
				}
				int[] r2 = apdat_.FillCaption3(g, menuX, menuY, menuW, menuH, Graphics.GetColorOfRGB(80, 105, 83), Graphics.GetColorOfRGB(148, 208, 227), Graphics.GetColorOfRGB(66, 188, 227));

				g.SetColor(AppData.COLOR_WHITE);
				int en0 = Language.English() ? 18 : 0;
				if(Language.English()){
					g.PushFont(9);
				}
				AppData.DrawStringBold(g, LT("カイロソフトの無料情報"), r2[0] + r2[2] / 2, r2[1] + 7, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 2);
				AppData.DrawStringBold(g, LT("アプリをインストールして"), r2[0] + r2[2] / 2, r2[1] + 7 + 14, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 2);
				AppData.DrawStringBold(g, LT("チーム数を増やそう！"), r2[0] + r2[2] / 2, r2[1] + 7 + 28, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 2);
				if(Language.English()){
					g.PopFont();
				}
				g.ClipRect(0, 0, VIEW_W, r2[1] + r2[3] - 7, true);
				// The left image shift differs from the battle screen: 24 - 10 - en0 / 2 gives 14
				// px normally and 5 px in English.
				apdat_.resCom_.seb[57].DrawFrame(g, r2[0] + 24 - 10 - en0 / 2, r2[1] + r2[3], apdat_.resCom_.img, 24, -1);
				g.PopClip();
				g.ClipRect(0, 0, VIEW_W, r2[1] + r2[3] - 7, true);
				apdat_.resCom_.seb[51].DrawFrame(g, r2[0] + r2[2] - 24 + en0, r2[1] + r2[3], apdat_.resCom_.img, 25, -1);
				g.PopClip();
				if(isExistRecFree){
					g.SetRenderMode(0, 255, 0);
				}

				if(isExistRecFree){
					apdat_.resCom_.seb[214].DrawFrame(g, r2[0], r2[1], apdat_.resCom_.img, 0, -1);
				}
				else{
					bool isInstall = AppData.CheckInstallAppli("net.welmelia.android.kairoclub");
					if(isInstall){
						apdat_.resCom_.seb[143].DrawFrame(g, r2[0] + r2[2] / 2 - 12, r2[1] - 16 + 3 + loopCounter_ / 10 % 2, apdat_.resCom_.img, 0, -1);
					}
					GameView.AddTouch(g, 40, r2[0], r2[1], r2[2], r2[3], 0x00020000, TouchOption.Create().Margin(0, 0, 0, 0));	//カイロクラブ
				}


				isExistRecFree = false;
				for(int i = 0;i < apdat_.teamPatrolData_.Length;i++){
					if(apdat_.teamPatrolData_[i] == null){ continue; }
					if(apdat_.teamPatrolData_[i].state_ != 1){ continue; }
					if(apdat_.teamPatrolData_[i].cource_ != 2){ continue; }
					isExistRecFree = true;
					break;
				}
				if(isExistRecFree){
					g.SetRenderMode(0, 128, 127);
				}
				r2 = apdat_.FillCaption3(g, menuX, menuY + step, menuW, menuH, Graphics.GetColorOfRGB(80, 105, 83), Graphics.GetColorOfRGB(148, 208, 227), Graphics.GetColorOfRGB(66, 188, 227));
				g.SetColor(AppData.COLOR_WHITE);
				if(Language.English()){
					g.PushFont(9);
				}
				AppData.DrawStringBold(g, LT("ヒーローパスを利用して"), r2[0] + r2[2] / 2, r2[1] + 16, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 2);
				AppData.DrawStringBold(g, LT("チーム数を増やそう！"), r2[0] + r2[2] / 2, r2[1] + 16 + 14, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 2);
				if(Language.English()){
					g.PopFont();
				}
				g.ClipRect(0, 0, VIEW_W, r2[1] + r2[3] - 7, true);
				// For the second button the left image uses 24 - en0, so 24 px normally and 6 px
				// in English, and frame 0 instead of 24.
				apdat_.resCom_.seb[57].DrawFrame(g, r2[0] + 24 - en0, r2[1] + r2[3], apdat_.resCom_.img, 0, -1);
				g.PopClip();
				g.ClipRect(0, 0, VIEW_W, r2[1] + r2[3] - 7, true);
				apdat_.characters_[46].Draw(g, r2[0] + r2[2] - 24 + en0, r2[1] + r2[3], 22, 0);
				g.PopClip();

				if(isExistRecFree && apdat_.IsSubscriptionBonus()){
					apdat_.resCom_.seb[214].DrawFrame(g, r2[0], r2[1], apdat_.resCom_.img, 0, -1);
				}
				else{
					if(apdat_.IsSubscriptionBonus()){
						apdat_.resCom_.seb[143].DrawFrame(g, r2[0] + r2[2] / 2 - 12, r2[1] - 16 + 3 + loopCounter_ / 10 % 2, apdat_.resCom_.img, 0, -1);
					}
					else{
						apdat_.resInterface_.seb[80].DrawFrame(g, r2[0] + r2[2] - 20, r2[1] + 10, apdat_.resInterface_.img, 0, -1);
					}
					GameView.AddTouch(g, 40, r2[0], r2[1], r2[2], r2[3], 0x00020001, TouchOption.Create().Margin(0, 0, 0, 0));	//ヒーローパス
				}
				if(isExistRecFree){
					g.SetRenderMode(0, 255, 0);
				}
			}
			else if(type_ == TYPE_EDIT_TEAM2 || type_ == TYPE_EDIT_TEAM_FRIEND){		//チームの編成
				g.SetColor(AppData.COLOR_BLACK);
				g.FillRect(0, 0, VIEW_W, VIEW_H);
				int evId = eventIds_[0];
				resEvents_[evId].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H, resEvents_[evId].img, 0, -1);

				// The team number in the title is value1_ + 1, so team index 0 shows as 1. The
				// friend variant replaces the whole title.
				string title = StringUtil.Replace(LT("チーム<0>の編成"), JString.ValueOf(value1_ + 1));
				if(type_ == TYPE_EDIT_TEAM_FRIEND){
					title = LT("ﾌﾚﾝﾄﾞを4人選択してください");
				}
				int[] r = DrawFullTitle(g, title, 100);

				int margin = (VIEW_H + 22 - 240) / 2;
				// The frame's width is the constant DLGID_TICKET_PATROL and its height 182 px. It
				// is centered horizontally and shifted down by the same centering margin used for
				// the slot rows.
				int[] r2 = apdat_.DrawWaku2(g, (VIEW_W - DLGID_TICKET_PATROL) / 2, 35 + margin, DLGID_TICKET_PATROL, 182);
				TeamBattleData td = apdat_.teamBattleData_[value1_];
				bool isBlink = true;
				// The cost limit depends on the team's Check(2) flag, and the same flag goes to
				// both GetCostMax calls. When over the limit, the readout blinks 10 ticks on and
				// 10 off as in the team list.
				if(td.GetFriendCost() > apdat_.GetCostMax(td.Check(2))){
					isBlink = false;
					if(loopCounter_ / 10 % 2 == 0){
						isBlink = true;
					}
				}
				if(isBlink){
					apdat_.DrawSlushNum(g, 25, r2[0] + r2[2] / 2 + 4, r2[1] + 3, td.GetFriendCost(), apdat_.GetCostMax(td.Check(2)), 1);
					apdat_.resCom_.seb[59].DrawFrame(g, r2[0] + r2[2] / 2 - 51 - 4, r2[1] + 4, apdat_.resCom_.img, 0, -1);
				}

				// value1_ selects both the TeamBattleData above and this member list, so the two
				// always refer to the same team.
				Vector<Human> tempReses = (Vector<Human>)apdat_.editResidents_[value1_];
				Human tempHuman = null;
				// tempHuman stays null when the team has no leader. DrawEditTeamResident then
				// receives null, and the bonus box below stays without text.
				if(tempReses.Size() > 0){
					tempHuman = (Human)tempReses.ElementAt(0);
				}
				int[] r3 = DrawEditTeamResident(g, r2[0] + 7, 51 + margin, tempHuman, 0);
				// Slot touches use 0x00020000 plus the slot number, 0 to 4, whether or not the
				// slot is filled.
				GameView.AddTouch(g, 35, r3[0], r3[1], r3[2], r3[3], 0x00020000, TouchOption.Create().Margin(0, 0, 0, 0));
				// A selected slot gets the overlay only when it holds a member (select_ < Size).
				// Selecting an empty slot shows nothing extra.
				if(select_ == 0 && select_ < tempReses.Size()){
					// Render mode 1 is used only for the black fill over the slot and is reset to
					// 0 before the two buttons, so the buttons are drawn normally on top.
					g.SetRenderMode(1, 128, 127);
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(r3[0], r3[1], r3[2], r3[3]);
					g.SetRenderMode(0, 255, 0);
					// The two 60×32 buttons sit side by side with a 4 px gap around the slot's
					// center: the left at center - 62, the right at center + 2, both vertically
					// centered. The red remove button reports 0x000C0001 and the swap button
					// 0x000C0000, the same ids for every slot; select_ tells which slot they act
					// on.
					int[] r4 = apdat_.DrawCommandButton01(g, LT("<co=255,0,0>外す</co>"), r3[0] + r3[2] / 2 - 62, r3[1] + (r3[3] - 32) / 2, 60, 32);
					GameView.AddTouch(g, 35, r4[0], r4[1], r4[2], r4[3], 0x000C0001, TouchOption.Create().Margin(0, 0, 0, 0));
					r4 = apdat_.DrawCommandButton01(g, LT("入れ替え"), r3[0] + r3[2] / 2 + 2, r3[1] + (r3[3] - 32) / 2, 60, 32);
					GameView.AddTouch(g, 35, r4[0], r4[1], r4[2], r4[3], 0x000C0000, TouchOption.Create().Margin(0, 0, 0, 0));
				}

				// The bonus box sits KICHI_SOUBI_LIST_STEP_X px right of the frame's left edge,
				// beside the leader slot. It shows the leader's personality name and a wrapped
				// explanation only when a leader exists.
				int[] box = apdat_.DrawBoxCaption(g, r2[0] + KICHI_SOUBI_LIST_STEP_X, r2[1] + 18, 125, 50, AppData.COLOR_WHITE);
				AppData.DrawStringShadow(g, LT("リーダーの個性ボーナス"), box[0] + box[2] / 2, box[1] + 2, AppData.COLOR_BLUE, AppData.COLOR_BLACK, 2, 10);
				if(tempHuman != null){
					AppData.DrawString(g, tempHuman.GetKosei().name_, box[0] + box[2] / 2, box[1] + 14, AppData.COLOR_BLACK, 2, 10);
					TextLayout.Draw(g, tempHuman.GetKosei().explain_, box[0] + 2, box[1] + 25, box[2] - 4, 24, AppData.COLOR_DARK_GRAY, 2, 34);
				}
				// tempHuman is reset before each slot so that an empty slot gets null rather than
				// the member drawn for the previous slot.
				tempHuman = null;
				if(tempReses.Size() > 1){
					tempHuman = (Human)tempReses.ElementAt(1);
				}
				// Slots 1 and 3 form the left column at r2[0] + 7, and slots 2 and 4 the right
				// column at r2[0] + 153 (141 px slot plus 5 px gap). Rows are at y 106 and 161
				// plus the centering margin.
				r3 = DrawEditTeamResident(g, r2[0] + 7, 106 + margin, tempHuman, 1);
				GameView.AddTouch(g, 35, r3[0], r3[1], r3[2], r3[3], 0x00020001, TouchOption.Create().Margin(0, 0, 0, 0));
				if(select_ == 1 && select_ < tempReses.Size()){
					g.SetRenderMode(1, 128, 127);
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(r3[0], r3[1], r3[2], r3[3]);
					g.SetRenderMode(0, 255, 0);
					int[] r4 = apdat_.DrawCommandButton01(g, LT("<co=255,0,0>外す</co>"), r3[0] + r3[2] / 2 - 62, r3[1] + (r3[3] - 32) / 2, 60, 32);
					GameView.AddTouch(g, 35, r4[0], r4[1], r4[2], r4[3], 0x000C0001, TouchOption.Create().Margin(0, 0, 0, 0));
					r4 = apdat_.DrawCommandButton01(g, LT("入れ替え"), r3[0] + r3[2] / 2 + 2, r3[1] + (r3[3] - 32) / 2, 60, 32);
					GameView.AddTouch(g, 35, r4[0], r4[1], r4[2], r4[3], 0x000C0000, TouchOption.Create().Margin(0, 0, 0, 0));
				}
				tempHuman = null;
				if(tempReses.Size() > 2){
					tempHuman = (Human)tempReses.ElementAt(2);
				}
				r3 = DrawEditTeamResident(g, r2[0] + 7 + 141 + 5, 106 + margin, tempHuman, 2);
				GameView.AddTouch(g, 35, r3[0], r3[1], r3[2], r3[3], 0x00020002, TouchOption.Create().Margin(0, 0, 0, 0));
				if(select_ == 2 && select_ < tempReses.Size()){
					g.SetRenderMode(1, 128, 127);
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(r3[0], r3[1], r3[2], r3[3]);
					g.SetRenderMode(0, 255, 0);
					int[] r4 = apdat_.DrawCommandButton01(g, LT("<co=255,0,0>外す</co>"), r3[0] + r3[2] / 2 - 62, r3[1] + (r3[3] - 32) / 2, 60, 32);
					GameView.AddTouch(g, 35, r4[0], r4[1], r4[2], r4[3], 0x000C0001, TouchOption.Create().Margin(0, 0, 0, 0));
					r4 = apdat_.DrawCommandButton01(g, LT("入れ替え"), r3[0] + r3[2] / 2 + 2, r3[1] + (r3[3] - 32) / 2, 60, 32);
					GameView.AddTouch(g, 35, r4[0], r4[1], r4[2], r4[3], 0x000C0000, TouchOption.Create().Margin(0, 0, 0, 0));
				}
				tempHuman = null;
				if(tempReses.Size() > 3){
					tempHuman = (Human)tempReses.ElementAt(3);
				}
				r3 = DrawEditTeamResident(g, r2[0] + 7, 161 + margin, tempHuman, 3);
				GameView.AddTouch(g, 35, r3[0], r3[1], r3[2], r3[3], 0x00020003, TouchOption.Create().Margin(0, 0, 0, 0));
				if(select_ == 3 && select_ < tempReses.Size()){
					g.SetRenderMode(1, 128, 127);
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(r3[0], r3[1], r3[2], r3[3]);
					g.SetRenderMode(0, 255, 0);
					int[] r4 = apdat_.DrawCommandButton01(g, LT("<co=255,0,0>外す</co>"), r3[0] + r3[2] / 2 - 62, r3[1] + (r3[3] - 32) / 2, 60, 32);
					GameView.AddTouch(g, 35, r4[0], r4[1], r4[2], r4[3], 0x000C0001, TouchOption.Create().Margin(0, 0, 0, 0));
					r4 = apdat_.DrawCommandButton01(g, LT("入れ替え"), r3[0] + r3[2] / 2 + 2, r3[1] + (r3[3] - 32) / 2, 60, 32);
					GameView.AddTouch(g, 35, r4[0], r4[1], r4[2], r4[3], 0x000C0000, TouchOption.Create().Margin(0, 0, 0, 0));
				}
				tempHuman = null;
				if(tempReses.Size() > 4){
					tempHuman = (Human)tempReses.ElementAt(4);
				}
				r3 = DrawEditTeamResident(g, r2[0] + 7 + 141 + 5, 161 + margin, tempHuman, 4);
				GameView.AddTouch(g, 35, r3[0], r3[1], r3[2], r3[3], 0x00020004, TouchOption.Create().Margin(0, 0, 0, 0));
				if(select_ == 4 && select_ < tempReses.Size()){
					g.SetRenderMode(1, 128, 127);
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(r3[0], r3[1], r3[2], r3[3]);
					g.SetRenderMode(0, 255, 0);
					int[] r4 = apdat_.DrawCommandButton01(g, LT("<co=255,0,0>外す</co>"), r3[0] + r3[2] / 2 - 62, r3[1] + (r3[3] - 32) / 2, 60, 32);
					GameView.AddTouch(g, 35, r4[0], r4[1], r4[2], r4[3], 0x000C0001, TouchOption.Create().Margin(0, 0, 0, 0));
					r4 = apdat_.DrawCommandButton01(g, LT("入れ替え"), r3[0] + r3[2] / 2 + 2, r3[1] + (r3[3] - 32) / 2, 60, 32);
					GameView.AddTouch(g, 35, r4[0], r4[1], r4[2], r4[3], 0x000C0000, TouchOption.Create().Margin(0, 0, 0, 0));
				}
			}
			else if(type_ == TYPE_RESIDENT_LIST || type_ == TYPE_EMPLOY_FRIND_LIST || type_ == TYPE_EDIT_TEAM_LIST ||		//住民一覧、フレンド一覧
				type_ == TYPE_EDIT_TEAM_LIST_FRIEND || type_ == TYPE_PATROL_RESIDENT_LIST ||
				type_ == TYPE_ITEM_USE_RESIDENT_LIST || type_ == TYPE_HIKKOSHI_RESIDENT_LIST || type_ == TYPE_FRIND_LIST || type_ == TYPE_RESIDENT_OWAKARE_LIST){
				// No black fill here: only the event background is drawn before the top-form
				// check.
				int evId = eventIds_[0];
				resEvents_[evId].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H, resEvents_[evId].img, 0, -1);

				// When another form is on top, only the background is drawn. The title, the list
				// and all touch areas are skipped, so this form registers no touches while
				// covered.
				if(!apdat_.IsTopForm(this)){ return; }

				// noneMes stays empty for the moving and parting lists, so an empty list of those
				// types shows the message box with no text.
				string noneMes = string.Empty;
				if(type_ == TYPE_EMPLOY_FRIND_LIST){
					string title = LT("入居させたいﾌﾚﾝﾄﾞを\n選択して下さい");
					int[] r = DrawFullWindow(g, title, 101);
					noneMes = LT("ﾌﾚﾝﾄﾞがいません。");
				}
				else if(type_ == TYPE_FRIND_LIST){
					int[] r = DrawFullWindow(g, LT("滞在中のフレンド"), 101);
					noneMes = LT("ﾌﾚﾝﾄﾞがいません。");
				}
				else if(type_ == TYPE_RESIDENT_LIST){
					int[] r = DrawFullWindow(g, LT("住民一覧"), 101);
					noneMes = LT("住民がいません。");
				}
				else if(type_ == TYPE_PATROL_RESIDENT_LIST){
					// Patrol member selection header: an icon followed by the number of free
					// places, 5 minus the current member count, so a patrol with 3 members shows
					// 2. The patrol's friend cost over the cost limit is drawn at the right.
					TeamPatrolData tempTp = (TeamPatrolData)apdat_.teamPatrolData_[value1_];
					string title = LT("隊員を選択して下さい");
					int[] r = DrawFullWindow(g, title, 101);
					apdat_.resCom_.seb[62].DrawFrame(g, r[0] + 4, r[1] + 18, apdat_.resCom_.img, 0, -1);
					// The sprite data's fifth entry is used as the icon's width, so the number
					// starts 1 px right of the icon.
					int[] r2 = apdat_.resCom_.seb[62].GetSprite(0, 0);
					int width = r2[4];
					int num = 5;
					apdat_.DrawNumImage(g, 20, string.Empty, num - tempTp.humans_.Size(), AppData.NUM_NIN, r[0] + 4 + width + 1, r[1] + 18, 0, 1);
					// DrawSlushNum's return value is used as an x position: the cost icon is
					// placed 52 px left of it, ahead of the right-anchored cost figures.
					int cost = apdat_.DrawSlushNum(g, 25, r[0] + r[2] - 4, r[1] + 18, tempTp.GetFriendCost(), apdat_.GetCostMax(), 4);
					apdat_.resCom_.seb[59].DrawFrame(g, cost - 52, r[1] + 19, apdat_.resCom_.img, 0, -1);
					noneMes = LT("住民がいません。");
				}
				else if(type_ == TYPE_EDIT_TEAM_LIST){
					DrawFullTitle(g, LT("隊員を選択して下さい"), 100);
					noneMes = LT("住民がいません。");
				}
				else if(type_ == TYPE_EDIT_TEAM_LIST_FRIEND){
					DrawFullTitle(g, LT("隊員を選択して下さい"), 100);
					noneMes = LT("隊員がいません。");
				}
				else if(type_ == TYPE_ITEM_USE_RESIDENT_LIST){
					DrawFullWindow(g, LT("アイテムを誰に使いますか？"), 100);
					noneMes = LT("住民がいません。");
				}
				else if(type_ == TYPE_HIKKOSHI_RESIDENT_LIST){
					DrawFullWindow(g, LT("だれを引っ越しさせますか？？"), 100);
				}
				else if(type_ == TYPE_RESIDENT_OWAKARE_LIST){
					DrawFullWindow(g, LT("だれと別れますか？？"), 100);
				}

				// An empty list shows a centered 218×47 caption in the middle of the list area, at
				// EDIT_TEAM_LIST_TOP + (listViewH_ - 47) / 2. The grid code below still runs but
				// draws no items.
				if(ary1_.Size() == 0){
					int w = 218;
					int h = 47;
					int[] r = apdat_.FillCaption3(g, (VIEW_W - w) / 2, (EDIT_TEAM_LIST_TOP + (listViewH_ - h) / 2), w, h, Graphics.GetColorOfRGB(215, 219, 237), Graphics.GetColorOfRGB(215, 219, 237), Graphics.GetColorOfRGB(0, 34, 172));
					TextLayout.Draw(g, noneMes, r[0], r[1], r[2], r[3], AppData.COLOR_WHITE, 0, 34);
				}

				int staY = EDIT_TEAM_LIST_TOP;
				// staX centers numMaxViewW_ columns of EDIT_TEAM_LIST_STEP_X width in the view.
				int staX = (VIEW_W - EDIT_TEAM_LIST_STEP_X * numMaxViewW_) / 2;
				int itemMargin = EDIT_TEAM_LIST_STEP_Y - EDIT_TEAM_LIST_H;
				// ScrollList gets the row height and the gap between rows before listViewH_,
				// GetLinesNum and the scroll fields are read below.
				ScrollList(EDIT_TEAM_LIST_H, itemMargin, false);
				int tempY = 0;
				int tempH = listViewH_;
				int lineNum = GetLinesNum();
				// The total content height leaves out the gap after the last row: for 3 rows it is
				// 3 * STEP_Y - (STEP_Y - H), that is 2 * STEP_Y + H.
				int allHeight = lineNum * EDIT_TEAM_LIST_STEP_Y - (EDIT_TEAM_LIST_STEP_Y - EDIT_TEAM_LIST_H);
				// The scrollbar appears only when there are more elements than the visible grid
				// holds, numMaxViewW_ * numMaxViewH_. Its x is 1 px past the last column's right
				// edge, and it is fed the negated touchScroll_ as its position.
				if(numElements_ > numMaxViewW_ * numMaxViewH_){
					apdat_.DrawVerticalScroll00(g, staX + EDIT_TEAM_LIST_STEP_X * EDIT_TEAM_LIST_NUM_X - (EDIT_TEAM_LIST_STEP_X - EDIT_TEAM_LIST_W) + 1, staY, 8, tempH + tempY, -touchScroll_, allHeight, tempH);	//スクロールバー
				}
				// All item drawing below is clipped to the area from staY down, so rows scrolled
				// above the list top are cut. The clip is popped once after the loop.
				g.ClipRect(0, staY, VIEW_W, VIEW_H - staY, true);

				// While view_.CheckFirstTouch(17) holds, the drag area on layer 17 spans a 2000 px
				// square around the origin with flag 0x20. Otherwise it covers only the grid's
				// width and visible height with flag 0x01.
				if(view_.CheckFirstTouch(17)){
					GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0x00000000, TouchOption.Drag(1, 1).Flag(0x20));
				}
				else{
					GameView.AddTouch(g, 17, staX, staY, EDIT_TEAM_LIST_STEP_X * EDIT_TEAM_LIST_NUM_X, tempH, 0x00000000, TouchOption.Drag(1, 1).Flag(0x01));
				}

				// Each item is a square character panel EDIT_TEAM_LIST_H wide, followed by an info
				// caption filling the rest of EDIT_TEAM_LIST_W. Despite their names, margin is
				// that caption's width and mgw its height.
				int tempW = EDIT_TEAM_LIST_H;
				int tempH2 = EDIT_TEAM_LIST_H;
				int margin = (EDIT_TEAM_LIST_W - tempW);
				int mgw = tempH2;
				for(int i = 0;i < numElements_;i++){
					// Items fill rows left to right: with 2 columns, item 5 is in column 1 of row
					// 2, and touchScroll_ shifts every row vertically.
					int tempX = staX + i % numMaxViewW_ * EDIT_TEAM_LIST_STEP_X;
					int tempY2 = staY + i / numMaxViewW_ * EDIT_TEAM_LIST_STEP_Y + touchScroll_;

					// Rows far outside the view are skipped. Row r is drawn only when scrollValue_
					// - 1 <= r <= scrollValue_ + numMaxViewH_ + 1, so with scrollValue_ 3 and 4
					// visible rows, rows 2 to 8 are drawn.
					if(i / numMaxViewW_ < scrollValue_ - 1 || i / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1){ continue; }
					Human tempHuman = (Human)ary1_.ElementAt(i);
					// -1 means the resident is in no battle team, or in no patrol team; any other
					// value is that team's index.
					int teamNum = -1;
					int patrolNum = -1;
					if(type_ == TYPE_EDIT_TEAM_LIST){
						// Finds the first battle team that exists, fails Check(2) and lists this
						// resident. The loop is bounded by editResidents_.Length, and each index
						// is also read from teamBattleData_.
						for(int j = 0;j < apdat_.editResidents_.Length;j++){
							TeamBattleData td = apdat_.teamBattleData_[j];
							if(td == null){ continue; }
							if(td.Check(2)){ continue; }
							if(apdat_.editResidents_[j].Contains(tempHuman)){
								teamNum = j; break;
							}
						}

						for(int j = 0;j < apdat_.teamPatrolData_.Length;j++){
							if(apdat_.teamPatrolData_[j] == null){ continue; }
							if(apdat_.teamPatrolData_[j].humans_.Contains(tempHuman)){
								patrolNum = j; break;
							}
						}
						// human_ is never reported as a team member here, so its own entry is not
						// marked as taken by a team.
						if(tempHuman == human_){
							teamNum = -1;
						}
					}
					// The friend-team list searches only teams where Check(2) holds, the opposite
					// filter to the normal list, and never looks at patrols.
					if(type_ == TYPE_EDIT_TEAM_LIST_FRIEND){
						for(int j = 0;j < apdat_.editResidents_.Length;j++){
							TeamBattleData td = apdat_.teamBattleData_[j];
							if(td == null){ continue; }
							if(!td.Check(2)){ continue; }
							if(apdat_.editResidents_[j].Contains(tempHuman)){
								teamNum = j; break;
							}
						}
						if(tempHuman == human_){
							teamNum = -1;
						}
					}
					// These three list types look up both battle and patrol membership but without
					// the human_ exception.
					if(type_ == TYPE_PATROL_RESIDENT_LIST || type_ == TYPE_RESIDENT_OWAKARE_LIST || type_ == TYPE_RESIDENT_LIST){
						for(int j = 0;j < apdat_.editResidents_.Length;j++){
							TeamBattleData td = apdat_.teamBattleData_[j];
							if(td == null){ continue; }
							if(td.Check(2)){ continue; }
							if(apdat_.editResidents_[j].Contains(tempHuman)){
								teamNum = j; break;
							}
						}
						for(int j = 0;j < apdat_.teamPatrolData_.Length;j++){
							if(apdat_.teamPatrolData_[j] == null){ continue; }
							if(apdat_.teamPatrolData_[j].humans_.Contains(tempHuman)){
								patrolNum = j; break;
							}
						}
					}
					// Up to three conditions switch an item to the alternate render mode: a friend
					// in the item-use list, a friend already living here in the employ list, and
					// any team or patrol member in the list types other than the parting and
					// resident lists. The restores after the item's touch repeat the same three
					// tests, so both sets must change together or the mode spills onto the next
					// item.
					if(type_ == TYPE_ITEM_USE_RESIDENT_LIST && tempHuman.friend_ != null){
						g.SetRenderMode(0, 128, 127);
					}

					if(type_ == TYPE_EMPLOY_FRIND_LIST && apdat_.GetResidentList().Contains(tempHuman)){
						g.SetRenderMode(0, 128, 127);
					}
					if(type_ != TYPE_RESIDENT_OWAKARE_LIST && type_ != TYPE_RESIDENT_LIST){
						if(teamNum != -1 || patrolNum != -1){
							g.SetRenderMode(0, 128, 127);
						}
					}
					int[] r = apdat_.FillCaption3(g, tempX + tempW, tempY2, margin, mgw, Graphics.GetColorOfRGB(108, 151, 248), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(199, 195, 199));
					// page_ 0 shows stats and skill, page_ 1 equipment, and any other value the
					// personality page.
					if(page_ == 0){
						// Outside the team-building lists the name is always shown. Friends also
						// get their rank right-aligned, with sprite 90 placed from the number's
						// returned x minus 20 and minus the sprite's width beyond 19 px.
						if(type_ != TYPE_EDIT_TEAM_LIST && type_ != TYPE_PATROL_RESIDENT_LIST && type_ != TYPE_EDIT_TEAM_LIST_FRIEND){
							AppData.DrawString(g, tempHuman.GetName(), r[0] + 4, r[1] + 3, AppData.COLOR_BLACK, 1, 10);
							if(tempHuman.friend_ != null){
								int width = apdat_.DrawNumImage(g, 6, string.Empty, tempHuman.GetRank(), string.Empty, r[0] + r[2] - 2, r[1] + 2, 0, 4);
								int[] r4 = apdat_.resCom_.seb[90].GetSprite(0, 0);
								int width2 = r4[4] - 19;
								apdat_.resCom_.seb[90].DrawFrame(g, width - 20 - width2, r[1] + 4, apdat_.resCom_.img, 0, -1);
							}
						}
						else{
							// In the team-building lists a friend alternates every 20 ticks
							// between its friend cost, behind sprite 59, and its name. Residents
							// always show the name.
							if(tempHuman.friend_ != null && loopCounter_ / 20 % 2 == 0){
								apdat_.resCom_.seb[59].DrawFrame(g, r[0] + 4, r[1] + 3, apdat_.resCom_.img, 0, -1);
								apdat_.DrawNumImage(g, 25, string.Empty, tempHuman.GetFriendCost(), string.Empty, r[0] + 4 + 53, r[1] + 2, 0, 1);
							}
							else{
								AppData.DrawString(g, tempHuman.GetName(), r[0] + 4, r[1] + 3, AppData.COLOR_BLACK, 1, 10);
							}
						}

						// The four battle values are drawn as a 2×2 grid, 52 px wide columns and
						// 11 px rows. On weak draw devices they form one row of four, 60 px apart
						// and 6 px lower. idx runs 0 to 3 in both layouts, so each value keeps its
						// icon frame.
						if(!AppData.IsWeakDrawDevice()){
							int width = 52;
							for(int j = 0;j < 2;j++){
								for(int k = 0;k < 2;k++){
									int x2 = r[0] + 4 + width * k;
									int y2 = r[1] + 14 + 11 * j;
									int idx = j * 2 + k;
									apdat_.resCom_.seb[164].DrawFrame(g, x2, y2, apdat_.resCom_.img, idx, -1);
									apdat_.DrawNumImage(g, 52, string.Empty, tempHuman.GetParamBattle(idx), string.Empty, x2 + 12 + 16, y2 + 1, 0, 2);
								}
							}
						}
						else{
							int width = 60;
							for(int k = 0;k < 4;k++){
								int x2 = r[0] + 4 + width * k;
								int y2 = r[1] + 14 + 6;
								int idx = k;
								apdat_.resCom_.seb[164].DrawFrame(g, x2, y2, apdat_.resCom_.img, idx, -1);
								apdat_.DrawNumImage(g, 52, string.Empty, tempHuman.GetParamBattle(idx), string.Empty, x2 + 12 + 16, y2 + 1, 0, 2);
							}
						}

						//スキル
						apdat_.resCom_.seb[163].DrawFrame(g, r[0] + 4, r[1] + 36, apdat_.resCom_.img, 0, -1);
						// The skill label defaults to the localized none text when the resident
						// has no skill.
						string skillName = LT("なし");
						if(tempHuman.GetSkill() != null){
							skillName = tempHuman.GetSkill().name_;
						}
						// English uses font size 9 and shifts the skill name 5 px right.
						int fontSize = 10;
						int en = 0;
						if(Language.English()){
							fontSize = 9;
							en = 5;
						}
						// Normal devices draw the skill name at x + 62 with anchor 2; weak devices
						// draw it at x + 32 with anchor 1, matching the narrower layout of the
						// values above.
						if(!AppData.IsWeakDrawDevice()){
							AppData.DrawString(g, skillName, r[0] + 62 + en, r[1] + 37, AppData.COLOR_BLACK, 2, fontSize);
						}
						else{
							AppData.DrawString(g, skillName, r[0] + 32 + en, r[1] + 37, AppData.COLOR_BLACK, 1, fontSize);
						}
					}
					else if(page_ == 1){	//装備
						// One line per equipment type, 11 px apart. The slot index j picks the
						// icon frame, and an empty slot shows the localized none text.
						for(int j = 0;j < EquipData.TYPE_NAME.Length;j++){
							int x2 = r[0] + 4;
							int y2 = r[1] + 3 + 11  * j;
							Equip tempEquip = tempHuman.equip_[j];
							string equipName = LT("なし");
							if(tempEquip != null){
								equipName = tempEquip.equipData_.name_;
							}
							apdat_.FillCaption2(g, x2, y2, 10, 10, AppData.COLOR_BLACK, AppData.COLOR_WHITE);	//アイコンの背景
							apdat_.resCom_.seb[169].DrawFrame(g, x2, y2, apdat_.resCom_.img, j, -1);	//アイコン
							AppData.DrawString(g, equipName, x2 + 12, y2, Graphics.GetColorOfRGB(0, 0, 255), 1, 10);
							// Only slot 0 equipment whose data passes Check(2) shows a number: the
							// equipment's star_ for residents, or the friend's equip0_kaizou_lv_
							// value for friends.
							if(j == 0 && tempEquip != null && tempEquip.equipData_.Check(2)){
								int num = tempEquip.equipData_.star_;
								if(tempHuman.friend_ != null){
									num = tempHuman.friend_.equip0_kaizou_lv_.Get();
								}
								int width = apdat_.DrawNumImage(g, 21, string.Empty, num, string.Empty, r[0] + r[2] - 2, y2, 0, 4);
								apdat_.resCom_.seb[71].DrawFrame(g, width - 14, y2 - 2, apdat_.resCom_.img, 1, -1);
							}
						}
					}
					else{	//性格
						// Personality page: labels and values in font size 10, pushed here and
						// popped at the end of the page. The hobby's icon_ and tokui_ values
						// select the sprite frames.
						g.PushFont(10);
						TextLayout.Draw(g, LT("個性"), r[0] + 4, r[1] + 3, 26, 12, AppData.COLOR_BROWN, 0, 34);
						TextLayout.Draw(g, LT("趣味"), r[0] + 4, r[1] + 3 + 16, 26, 12, AppData.COLOR_BROWN, 0, 34);
						TextLayout.Draw(g, LT("得意"), r[0] + 4, r[1] + 3 + 32, 26, 12, AppData.COLOR_BROWN, 0, 34);
						TextLayout.Draw(g, tempHuman.GetKosei().name_, r[0] + 32, r[1] + 3, 64, 12, AppData.COLOR_BLACK, 0, 33);
						apdat_.resCom_.seb[213].DrawFrame(g, r[0] + 32, r[1] + 19 - 1, apdat_.resCom_.img, tempHuman.GetSyumi().icon_, -1);
						apdat_.resCom_.seb[GUIDE_BOOK_LIST_H].DrawFrame(g, r[0] + 32 + 1, r[1] + 36, apdat_.resCom_.img, tempHuman.GetSyumi().tokui_, -1);	//得意アイコン背景
						apdat_.resCom_.seb[133].DrawFrame(g, r[0] + 42 + 1, r[1] + 36 - 1, apdat_.resCom_.img, tempHuman.GetSyumi().tokui_, -1);	//得意アイコン
						g.PopFont();
					}

					//キャラ表示
					int[] r2 = DrawEquipPanel(g, tempHuman.equip_[0], tempX, tempY2, tempW, tempH2, false, true, true, true, true);
					// Without first-slot equipment the character is centered and sprite 46 of
					// resInterface_ is drawn at the panel's corner, bobbing 1 px as update_ / 10
					// changes parity.
					if(tempHuman.equip_[0] != null){
						tempHuman.Draw(g, r2[0] + 10, r2[1] + r2[3] - 3, 149, 0);
					}
					else{
						tempHuman.Draw(g, r2[0] + r2[2] / 2, r2[1] + r2[3] - 3, 149, 0);
						apdat_.resInterface_.seb[46].DrawFrame(g, r2[0] + 1, r2[1] + 2 + update_ / 10 % 2, apdat_.resInterface_.img, 0, -1);	//「！」
					}
					// The three speed values are stacked 7 px apart at panel x + 35, each behind
					// its own frame of sprite 167.
					int speedP = tempHuman.GetSpeedPower();
					int speedH = tempHuman.GetSpeedHenshin();
					int speedS = tempHuman.GetSpeedSkill();
					apdat_.resCom_.seb[167].DrawFrame(g, r2[0] + 35, r2[1] + 28, apdat_.resCom_.img, 0, -1);
					apdat_.DrawNumImage(g, 2, string.Empty, speedP, string.Empty, r2[0] + 35 + 9, r2[1] + 28, 0, 1);
					apdat_.resCom_.seb[167].DrawFrame(g, r2[0] + 35, r2[1] + 28 + 7, apdat_.resCom_.img, 1, -1);
					apdat_.DrawNumImage(g, 2, string.Empty, speedH, string.Empty, r2[0] + 35 + 9, r2[1] + 28 + 7, 0, 1);
					apdat_.resCom_.seb[167].DrawFrame(g, r2[0] + 35, r2[1] + 28 + 14, apdat_.resCom_.img, 2, -1);
					apdat_.DrawNumImage(g, 2, string.Empty, speedS, string.Empty, r2[0] + 35 + 9, r2[1] + 28 + 14, 0, 1);
					// New residents in the resident list blink a marker on even phases. Because
					// that branch requires loopCounter_ / 10 % 2 == 0, the frame argument inside
					// it is always 0.
					if(type_ == TYPE_RESIDENT_LIST && tempHuman.new_ && loopCounter_ / 10 % 2 == 0){
						apdat_.resCom_.seb[45].DrawFrame(g, r2[0], r2[1], apdat_.resCom_.img, loopCounter_ / 10 % 2, -1);
					}
					// No friend marker in the team-building lists, where friends already show
					// their cost in the caption.
					if(type_ == TYPE_EDIT_TEAM_LIST || type_ == TYPE_PATROL_RESIDENT_LIST || type_ == TYPE_EDIT_TEAM_LIST_FRIEND){

					}
					else if(tempHuman.friend_ != null){
						apdat_.resCom_.seb[KIGYOU_SKILL_LIST_STEP_X].DrawFrame(g, r2[0] + r2[2] - 10 - 16, r2[1] + 1, apdat_.resCom_.img, 0, -1);	//フレンド
					}

					// On odd blink phases the resident and parting lists show team membership:
					// frame 10 + teamNum for a battle team, frame 13 for a patrol, both at the
					// panel's corner, with the patrol frame drawn last.
					if(type_ == TYPE_RESIDENT_LIST || type_ == TYPE_RESIDENT_OWAKARE_LIST){
						if(teamNum != -1 && loopCounter_ / 10 % 2 == 1){
							apdat_.resCom_.seb[222].DrawFrame(g, r2[0], r2[1], apdat_.resCom_.img, 10 + teamNum, -1);	//チーム番号
						}
						if(patrolNum != -1 && loopCounter_ / 10 % 2 == 1){
							apdat_.resCom_.seb[222].DrawFrame(g, r2[0], r2[1], apdat_.resCom_.img, 13, -1);	//パトロール番号
						}
					}
					else if(type_ == TYPE_EDIT_TEAM_LIST){
						if(human_ == tempHuman){
							AppData.DrawStringBold(g, LT("選択中"), r2[0] + r2[2] / 2, r2[1] + 0, AppData.COLOR_BLUE, AppData.COLOR_WHITE, 2, 10);
						}
						if(teamNum != -1){
							string mes = StringUtil.Replace(LT("戦闘ﾁｰﾑ<0>"), JString.ValueOf(teamNum + 1));
							AppData.DrawStringBold(g, mes, r2[0] + r2[2] / 2, r2[1] + 0, AppData.COLOR_RED, AppData.COLOR_WHITE, 2, 10);
						}
						else if(patrolNum != -1){
							AppData.DrawStringBold(g, StringUtil.Replace(LT("ﾊﾟﾄﾛｰﾙﾁｰﾑ<0>"), JString.ValueOf(patrolNum + 1)), r2[0] + r2[2] / 2, r2[1] + 0, AppData.COLOR_RED, AppData.COLOR_WHITE, 2, 10);
						}
					}
					else if(type_ == TYPE_EDIT_TEAM_LIST_FRIEND){
						if(human_ == tempHuman){
							AppData.DrawStringBold(g, LT("選択中"), r2[0] + r2[2] / 2, r2[1] + 0, AppData.COLOR_BLUE, AppData.COLOR_WHITE, 2, 10);
						}
						if(teamNum != -1){
							AppData.DrawStringBold(g, LT("選択中"), r2[0] + r2[2] / 2, r2[1] + 0, AppData.COLOR_RED, AppData.COLOR_WHITE, 2, 10);
						}
					}
					else if(type_ == TYPE_PATROL_RESIDENT_LIST){
						// Patrol member list: members of a running patrol get sprite 108. Battle
						// team members show their team, members of the patrol being edited
						// (value1_) blink a label every 20 ticks, members of other patrols show
						// that patrol, and residents in no patrol set drawAdd.
						bool drawAdd = false;
						if(patrolNum != -1 && apdat_.teamPatrolData_[patrolNum].IsRunPatrol()){
							apdat_.resCom_.seb[108].DrawFrame(g, r2[0] + r2[2] / 2, r2[1] + 12, apdat_.resCom_.img, 1, -1);
						}
						if(teamNum != -1){
							string mes = StringUtil.Replace(LT("戦闘ﾁｰﾑ<0>"), JString.ValueOf(teamNum + 1));
							AppData.DrawStringBold(g, mes, r2[0] + r2[2] / 2, r2[1] + 0, AppData.COLOR_RED, AppData.COLOR_WHITE, 2, 10);
						}
						else if(patrolNum == -1){
							drawAdd = true;
						}
						else if(patrolNum == value1_){
							if(loopCounter_ / 20 % 2 == 0){
								AppData.DrawStringBold(g, LT("選択"), r2[0] + r2[2] / 2, r2[1] + 0, AppData.COLOR_BLUE, AppData.COLOR_WHITE, 2, 10);
							}
						}
						else{
							AppData.DrawStringBold(g, StringUtil.Replace(LT("ﾊﾟﾄﾛｰﾙﾁｰﾑ<0>"), JString.ValueOf(patrolNum + 1)), r2[0] + r2[2] / 2, r2[1] + 0, AppData.COLOR_RED, AppData.COLOR_WHITE, 2, 10);
						}
						// For a free resident whose row top lies between staY and VIEW_H, a bubble
						// shows the bonus minutes when GetBonusSecond returns more than zero. The
						// list clip is popped and replaced by a full-view clip so the bubble may
						// rise above the list top, then restored. That keeps one pushed clip for
						// the PopClip after the loop.
						if(drawAdd && tempY2 <= VIEW_H && tempY2 >= staY){
							// value2_ selects the stage group whose bonus applies to this patrol
							// list.
							long sec = apdat_.stageGroupData_[value2_].GetBonusSecond(tempHuman);
							if(sec > 0){
								g.PopClip();
								g.ClipRect(0, 0, VIEW_W, VIEW_H, true);
								string minString = apdat_.GetMinuteString(sec);
								apdat_.DrawFukidashi2(g, "-" + minString, r2[0] + r2[2] / 2, r2[1] + 16);
								g.PopClip();
								g.ClipRect(0, staY, VIEW_W, VIEW_H - staY, true);
							}
						}
					}
					else if(type_ == TYPE_EMPLOY_FRIND_LIST || type_ == TYPE_FRIND_LIST){
						// Friend lists: a friend with syouhin_ set gets a shopping label. Japanese
						// shows it bold at the top, other languages blink a wrapped shadowed
						// version across the panel using draw_. Friends already in the resident
						// list get a member label instead.
						if(tempHuman.syouhin_ != null){
							if(Language.Japanese()){
								AppData.DrawStringBold(g, LT("お買い物中"), r2[0] + r2[2] / 2, r2[1] + 0, AppData.COLOR_BLUE, AppData.COLOR_WHITE, 2, 10);
							}
							else if(draw_ / 10 % 2 == 0){
								AppData.DrawTextLayoutShadow(g, LT("お買い物中"), r2[0] + 1, r2[1] + (r2[3] - 20) / 2, r2[2] - 2, 20, AppData.COLOR_WHITE, AppData.COLOR_BLACK, 1, 34);
							}
						}
						else if(apdat_.GetResidentList().Contains(tempHuman)){
							AppData.DrawStringBold(g, LT("隊員"), r2[0] + r2[2] / 2, r2[1] + 0, AppData.COLOR_BLUE, AppData.COLOR_WHITE, 2, 10);
						}
					}
					// The item's touch is registered through AddScrollListTouch with the fixed
					// SOUBI_LIST3_W by SOUBI_LIST3_H size, the visible list band (staY, tempH) and
					// the element index.
					AddScrollListTouch(g, tempX, tempY2, SOUBI_LIST3_W, SOUBI_LIST3_H, staY, tempH, i, 5);

					if(type_ != TYPE_RESIDENT_OWAKARE_LIST && type_ != TYPE_RESIDENT_LIST){
						if(teamNum != -1 || patrolNum != -1){
							g.SetRenderMode(0, 255, 0);
						}
					}
					if(type_ == TYPE_ITEM_USE_RESIDENT_LIST && tempHuman.friend_ != null){
						g.SetRenderMode(0, 255, 0);
					}
					if(type_ == TYPE_EMPLOY_FRIND_LIST && apdat_.GetResidentList().Contains(tempHuman)){
						g.SetRenderMode(0, 255, 0);
					}
				}
				g.PopClip();
			}
			else if(type_ == TYPE_STAGE_SHOP){	//ステージショップ画面
				g.SetColor(AppData.COLOR_BLACK);
				g.FillRect(0, 0, VIEW_W, VIEW_H);
				int evId = eventIds_[0];
				resEvents_[evId].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H, resEvents_[evId].img, 0, -1);

				// DrawFullTitle gets no text; the title string is drawn centered near the top of
				// the returned rectangle, with a friend-point box 115×17 centered 3 px above the
				// title's bottom edge.
				int[] r = DrawFullTitle(g, null, 100);
				AppData.DrawStringShadow(g, LT("ステージショップ"), r[0] + r[2] / 2, r[1] + 2, AppData.COLOR_WHITE, AppData.COLOR_BLACK, 2, 10);

				int[] r2 = apdat_.FillCaption2(g, r[0] + (r[2] - 115) / 2, r[1] + r[3] - 3 - 17, 115, 17, Graphics.GetColorOfRGB(66, 134, 0), Graphics.GetColorOfRGB(226, 255, 138));
				g.SetColor(66, 134, 0);
				apdat_.resCom_.seb[197].DrawFrame(g, r2[0] + 4, r2[1] + 3, apdat_.resCom_.img, 0, -1);
				apdat_.resCom_.seb[124].DrawFrame(g, r2[0] + 4 + 13, r2[1] + r2[3] / 2, apdat_.resCom_.img, 2, -1);	//友好ポイント
				apdat_.DrawNumImage(g, 1, string.Empty, apdat_.GetFriendPoint(), string.Empty, r2[0] + r2[2] - 4, r2[1] + r2[3] / 2, 0, 36);

				// Entries are 190×32 with a 1 px gap, so rows step 33 px and the content height is
				// lines * 33 - 1; for 4 rows that is 131.
				int staY = 36;
				int staX = (VIEW_W - 190) / 2 + 10;
				int itemMargin = 1;
				int stepY = 32;
				ScrollList(stepY, itemMargin, false);
				int tempY = 0;
				int tempH = listViewH_;
				int lineNum = GetLinesNum();
				int allHeight = lineNum * 33 - 1;
				// Unlike the resident list, the shop always draws its scrollbar, 2 px right of the
				// last column.
				apdat_.DrawVerticalScroll00(g, staX + 190 * numMaxViewW_ + 2, staY, 8, tempH + tempY, -touchScroll_, allHeight, tempH);	//スクロールバー
				g.ClipRect(0, staY, VIEW_W, tempH, true);

				if(view_.CheckFirstTouch(17)){
					GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0x00000000, TouchOption.Drag(1, 1).Flag(0x20));
				}
				else{
					// Outside the first touch the drag area is 380 px wide, two 190 px columns,
					// whatever numMaxViewW_ is.
					GameView.AddTouch(g, 17, staX, staY, 380, tempH, 0x00000000, TouchOption.Drag(1, 1).Flag(0x01));
				}
				for(int i = 0;i < numElements_;i++){
					if(i / numMaxViewW_ < scrollValue_ - 1 || i / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1){ continue; }
					int tempX = staX + i % numMaxViewW_ * 190;
					int tempY2 = staY + i / numMaxViewW_ * 33 + touchScroll_;

					// Elements past ary1_.Size() draw nothing but still get a touch area below.
					if(i < ary1_.Size()){
						StageShopData tempD = (StageShopData)ary1_.ElementAt(i);
						r = apdat_.FillCaption3(g, tempX, tempY2, 190, 32, Graphics.GetColorOfRGB(248, 249, 217), Graphics.GetColorOfRGB(248, 249, 217), Graphics.GetColorOfRGB(249, 249, 249));
						g.SetColor(AppData.COLOR_BLACK);

						g.DrawString(tempD.name_, r[0] + 37, r[1] + r[3] / 2, 33);
						apdat_.DrawSebScale2(g, r[0] + 1, r[1] + 1, apdat_.resCom_.seb[136], tempD.icon_, 100);
						// A nonzero qlist1_[1][i] shows frame 1 of resInterface_ sprite 10 instead
						// of the price. A zero entry shows its cost_ with the icon and is covered
						// by a black fill in render mode (1, 32, 223), reset right after.
						if(qlist1_[1][i] != 0){
							apdat_.resInterface_.seb[10].DrawFrame(g, r[0] + 159, r[1] + 2, apdat_.resInterface_.img, 1, -1);
						}
						else{
							int width = apdat_.DrawNumImage(g, 15, string.Empty, tempD.cost_, string.Empty, r[0] + r[2] - 11, r[1] + 12, 0, 4);
							apdat_.resCom_.seb[197].DrawFrame(g, width - 17, r[1] + 12 - 3 + 2, apdat_.resCom_.img, 0, -1);
						}

						if(qlist1_[1][i] == 0){
							g.SetRenderMode(1, 32, 223);
							g.SetColor(AppData.COLOR_BLACK);
							g.FillRect(r[0], r[1], r[2], r[3]);
							g.SetRenderMode(0, 255, 0);
						}
					}
					AddScrollListTouch(g, tempX, tempY2, 190, 32, staY, tempH, i);
				}
				g.PopClip();

				// The button total adds cost_ for every entry whose qlist1_[1] value is nonzero;
				// entries with costs 3 and 5 switched on give 8.
				int cost = 0;
				int tempNum = 0;
				for(int i = 0;i < ary1_.Size();i++){
					if(qlist1_[1][i] == 0){ continue; }
					StageShopData tempD = (StageShopData)ary1_.ElementAt(i);
					cost += tempD.cost_;
					if(tempD.type_ == 1){
						tempNum++;
					}
				}
				int w = 120;
				int h = 30;
				// A 120×30 button, 2 px above the bottom edge. Its text sits right of the total,
				// which is drawn at x + 24 with the icon just before it. Touching reports
				// 0x00020064.
				r = apdat_.DrawCommandButton01(g, null, r[0] + (r[2] - w) / 2, VIEW_H - h - 2, w, h);
				g.SetColor(AppData.COLOR_BLACK);
				TextLayout.Draw(g, LT("購入決定!"), r[0] + 40, r[1], r[2] - 44, r[3], AppData.COLOR_BLACK, 0, 34);
				int width2 = apdat_.DrawNumImage(g, 15, string.Empty, cost, string.Empty, r[0] + 24, r[1] + 10, 0, 1);
				apdat_.resCom_.seb[197].DrawFrame(g, width2 - 17, r[1] + 12 - 3 - 1, apdat_.resCom_.img, 0, -1);
				GameView.AddTouch(g, 35, r[0], r[1], r[2], r[3], 0x00020064, TouchOption.Create().Margin(0, 0, 0, 0));	//購入
				DrawNanido(g, 4, staY, qlist1_);
				DrawStageShopIcon(g, VIEW_W - 42, staY, qlist1_);
				// For stage groups of category 0, a 64×38 panel in the lower left shows up to four
				// members of team 0, right to left 12 px apart, clipped to its 3 px inset. Sprite
				// 84 blinks on it while IsFriendCostOK(false) fails.
				if(apdat_.stageGroupData_[value1_].category_ == 0){
					int panelW = 64;
					int panelH = 38;
					int panelX = 4;
					int panelY = VIEW_H - panelH - 12;
					// While currentStage_ is set, the panel is drawn in the alternate render mode
					// and gets no touch. Otherwise the mode stays normal and the panel reports
					// 0x000200C8.
					if(apdat_.currentStage_ != null){
						g.SetRenderMode(0, 128, 127);
					}
					apdat_.resInterface_.seb[14].DrawFrame(g, panelX, panelY, apdat_.resInterface_.img, 0, -1);
					g.ClipRect(panelX + 3, panelY + 3, panelW - 6, panelH - 6, true);
					for(int j = 0;j < apdat_.editResidents_[0].Size() && j < 4;j++){
						int x2 = panelX + panelW - 14 - j * 12;
						int y2 = panelY + panelH + 6;
						Human tempHuman = apdat_.editResidents_[0].ElementAt(j);
						tempHuman.DrawHuman(g, x2, y2, 150, 0);
					}
					if(!apdat_.IsFriendCostOK(false) && loopCounter_ / 10 % 2 == 0){
						apdat_.resCom_.seb[84].DrawFrame(g, panelX + 3, panelY + (panelH - 23) / 2, apdat_.resCom_.img, 0, -1);
					}
					g.PopClip();
					if(apdat_.currentStage_ != null){
						g.SetRenderMode(0, 255, 0);
					}
					else{
						GameView.AddTouch(g, 35, panelX, panelY, panelW, panelH, 0x000200C8, TouchOption.Create().Margin(0, 0, 0, 0));
					}
				}
			}
			else if(type_ == TYPE_KOSEI_LIST){
				g.SetColor(AppData.COLOR_BLACK);
				g.FillRect(0, 0, VIEW_W, VIEW_H);
				int evId = eventIds_[0];
				resEvents_[evId].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H, resEvents_[evId].img, 0, -1);

				int[] r = DrawFullTitle(g, LT("個性を選択してください"), 100);

				int w = 136;
				int h = 52;
				// Columns start at (VIEW_W - 270) / 2 and 138 px apart; with VIEW_W = 320 they are
				// at x 25 and 163.
				int x = (VIEW_W - w * 2 + 2) / 2;
				int y = r[1] + r[3] + 5;
				for(int i = 0;i < ary1_.Size();i++){
					int x2 = i % 2;
					int y2 = i / 2;
					int x3 = x + x2 * (w + 2);
					int y3 = y + y2 * (h + 2);
					KoseiData tempD = (KoseiData)ary1_.ElementAt(i);
					int f = frame_ - i * 5;
					// While frame_ is negative no card is drawn or touchable; only the footer text
					// appears.
					if(frame_ < 0){ continue; }
					int alpha = Graph.Easing(0, 255, 10, f, 80);

					// The header strip is 18 px tall and the body starts at y3 + 16, so the two
					// overlap by 2 px. The number badge shows the card index plus 1.
					int[] r2 = apdat_.DrawWindow05(g, x3, y3, w, 18, AppData.COLOR_BLACK, Graphics.GetColorOfRGB(64, 64, 64), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(146, 130, 146), Graphics.GetColorOfRGB(255, 182, 207), Graphics.GetColorOfRGB(255, 182, 207));
					int[] r3 = apdat_.FillCaption2(g, r2[0] + 3, r2[1] + 3, 18, 11, Graphics.GetColorOfRGB(169, 139, 110), Graphics.GetColorOfRGB(254, 171, 101));
					apdat_.DrawNumImage(g, 10, string.Empty, i + 1, string.Empty, r3[0] + r3[2] / 2, r3[1] + 2, 0, 2);

					g.SetColor(AppData.COLOR_BLACK);
					g.DrawString(tempD.name_, r2[0] + r2[2] / 2, r2[1] + r2[3] / 2, 34);

					int[] r4 = apdat_.DrawWindow05(g, x3, y3 + 16, w, h - 16, AppData.COLOR_BLACK, Graphics.GetColorOfRGB(64, 64, 64), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(128, 128, 128), Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(255, 255, 255));
					TextLayout.Draw(g, tempD.explain_, r4[0] + 4, r4[1], r4[2] - 8, r4[3] - 8, Graphics.GetColorOfRGB(146, 146, 146), 2, 33);

					GameView.AddTouch(g, 35, x3, y3, w, h, 0x00020000 + i, TouchOption.Create().Margin(0, 0, 0, 0));
				}
				// Footer text: only the team leader's personality takes effect in battle.
				TextLayout.Draw(g, LT("戦闘中にチームリーダーだけ個性が発揮されます"), VIEW_W / 2 - 140, VIEW_H - 16, 280, 16, AppData.COLOR_WHITE, 0, 34);
			}
			else if(type_ == TYPE_SYUMI_LIST){
				g.SetColor(AppData.COLOR_BLACK);
				g.FillRect(0, 0, VIEW_W, VIEW_H);
				int evId = eventIds_[0];
				resEvents_[evId].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H, resEvents_[evId].img, 0, -1);
				string title = LT("趣味を選択してください");
				if(value3_ == 1){
					title = LT("趣味一覧");
				}
				int[] r = DrawFullTitle(g, title, 100);

				int staY = 36;
				int staX = (VIEW_W - 174) / 2 + 10;
				int itemMargin = 1;
				// Cards are 61 px tall with a 1 px gap, so rows step 62 px and the content height
				// is lines * 62 - 1. The drag area is 348 px wide, two columns.
				ScrollList(61, itemMargin, false);
				int tempY = 0;
				int tempH = listViewH_;
				int lineNum = GetLinesNum();
				int allHeight = lineNum * 62 - 1;
				apdat_.DrawVerticalScroll00(g, staX + 174 * numMaxViewW_ + 2, staY, 8, tempH + tempY, -touchScroll_, allHeight, tempH);	//スクロールバー
				g.ClipRect(0, staY, VIEW_W, tempH, true);

				if(view_.CheckFirstTouch(17)){
					GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0x00000000, TouchOption.Drag(1, 1).Flag(0x20));
				}
				else{
					GameView.AddTouch(g, 17, staX, staY, 348, tempH, 0x00000000, TouchOption.Drag(1, 1).Flag(0x01));
				}
				for(int i = 0;i < numElements_;i++){
					if(i / numMaxViewW_ < scrollValue_ - 1 || i / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1){ continue; }
					int tempX = staX + i % numMaxViewW_ * 174;
					int tempY2 = staY + i / numMaxViewW_ * 62 + touchScroll_;
					SyumiData tempD = (SyumiData)ary1_.ElementAt(i);

					int[] r2 = apdat_.FillCaption3(g, tempX, tempY2, 174, 61, Graphics.GetColorOfRGB(13, 56, 15), Graphics.GetColorOfRGB(53, 197, 123), AppData.COLOR_WHITE);
					AppData.DrawGradation(g, r2[0] + 2, r2[1] + 2, r2[2] - 4, 16, Graphics.GetColorOfRGB(181, 246, 200), Graphics.GetColorOfRGB(115, 255, 140));
					g.SetColor(53, 197, 123);
					g.FillRect(r2[0] + 2, r2[1] + 2 + 16, r2[2] - 4, 1);
					g.SetColor(AppData.COLOR_BLACK);
					g.DrawString(tempD.name_, r2[0] + 5, r2[1] + 2 + 8, 33);
					// The level badge uses frame GetLevel() * 2 of sprite 86, so level 2 draws
					// frame 4.
					apdat_.resCom_.seb[86].DrawFrame(g, r2[0] + r2[2] - 6 - 55, r2[1] + 4, apdat_.resCom_.img, tempD.GetLevel() * 2, -1);
					apdat_.resCom_.seb[157].DrawFrame(g, r2[0] + 2, r2[1] + 2 + 16 + 1, apdat_.resCom_.img, tempD.icon_, -1);

					if(value1_ == 0){
						AppData.DrawString(g, LT("得意"), r2[0] + 44, r2[1] + 22, Graphics.GetColorOfRGB(5, 82, 213), 1, 10);
						// English moves both tokui icons 22 px left to fit the longer label.
						apdat_.resCom_.seb[GUIDE_BOOK_LIST_H].DrawFrame(g, r2[0] + 124 + (Language.English() ? -22 : 0), r2[1] + 22, apdat_.resCom_.img, tempD.tokui_, -1);	//得意アイコン背景
						apdat_.resCom_.seb[133].DrawFrame(g, r2[0] + 134 + (Language.English() ? -22 : 0), r2[1] + 22 - 1, apdat_.resCom_.img, tempD.tokui_, -1);	//得意アイコン
						AppData.DrawString(g, LT("最大ﾌﾚﾝﾄﾞ滞在数"), r2[0] + 44, r2[1] + 22 + 13, AppData.COLOR_BLACK, 1, 10);
						apdat_.DrawNumImage(g, 21, string.Empty, tempD.GetNinzuuMax(), AppData.NUM_NIN, r2[0] + r2[2] - 7, r2[1] + 22 + 13, 0, 4);
						AppData.DrawString(g, LT("ﾚﾍﾞﾙｱｯﾌﾟ"), r2[0] + 44, r2[1] + 22 + 26, AppData.COLOR_BLACK, 1, 10);
						// The remaining invitations are shown only while GetLevel() - 1 is a valid
						// index into exp_. With exp_ of length 3, levels 1 to 3 show a count and
						// level 4 shows "-".
						string mes = "-";
						if(tempD.GetLevel() - 1 < tempD.exp_.Length){
							mes = StringUtil.Replace(LT("あと<0>人招待"), JString.ValueOf(tempD.GetRestExp()));
						}
						AppData.DrawString(g, mes, r2[0] + r2[2] - 6, r2[1] + 22 + 26, AppData.COLOR_BLACK, 4, 10);
					}
					else{
						// The effect text names the hobby's tokui_ through
						// Character.PARAM_TOKUI_TEXT and wraps within the card right of the icon.
						string mes = StringUtil.Replace(LT("<0>で効力を発揮。"), data.Character.PARAM_TOKUI_TEXT[tempD.tokui_]);
						g.SetColor(117, 117, 118);
						TextLayout.Draw(g, mes, r2[0] + 44, r2[1] + 22, r2[2] - 48, r2[3] - 22, Graphics.GetColorOfRGB(117, 117, 118), 1, 34);
					}
					if(value3_ != 1){
						AddScrollListTouch(g, tempX, tempY2, 174, 61, staY, tempH, i);
					}
				}
				g.PopClip();
			}
			else if(type_ == TYPE_EMPLOY_MENU){
				g.SetRenderMode(1, 128, 127);
				g.SetColor(0, 0, 0);
				g.FillRect(0, 0, VIEW_W, VIEW_H);
				g.SetRenderMode(0, 255, 0);

				string[] meses = new string[]{
					LT("住民を作成する"), LT("フレンドから募集する"), LT("住民を引っ越しさせる"), LT("ﾌﾚﾝﾄﾞIDを入力して募集"),
				};
				int w = 180;
				int h = 40;
				int x = (VIEW_W - w) / 2;
				// The buttons step 42 px and the stack is vertically centered: with VIEW_H = 240,
				// y = (240 - 168) / 2 = 36.
				int y = (VIEW_H - (h + 2) * 4) / 2;
				for(int i = 0;i < meses.Length;i++){
					int x2 = x;
					int y2 = y + i * (h + 2);
					int[] r = apdat_.FillCaption2(g, x2, y2, w, h, Graphics.GetColorOfRGB(255, 255, 255), Graphics.GetColorOfRGB(143, 222, 133));
					AppData.DrawGradation(g, r[0] + 2, r[1] + 2, r[2] - 4, r[3] - 4, Graphics.GetColorOfRGB(173, 250, 177), Graphics.GetColorOfRGB(158, 246, 110));
					// The fourth label is left-aligned with an 8 px inset to leave room for the
					// price at the right; the others are centered.
					if(i != 3){
						TextLayout.Draw(g, meses[i], r[0], r[1], r[2], r[3], AppData.COLOR_BLACK, 0, 34);
					}
					else{
						TextLayout.Draw(g, meses[i], r[0] + 8, r[1], r[2] - 8, r[3], AppData.COLOR_BLACK, 0, 33);
					}
					GameView.AddTouch(g, 40, r[0], r[1], r[2], r[3], 0x00020000 + i, TouchOption.Create().Margin(0, 0, 0, 0));

					// The first button shows the stock of item 0x01000000. When bit 2048 (0x800)
					// of save ints[6] is set and the stock is zero or less, sprite 80 appears at
					// its right edge with its own touch, id 0x00020FA0 (0x00020000 + 4000),
					// widened by 20 px margins.
					if(i == 0){
						apdat_.resCom_.seb[139].DrawFrame(g, r[0] + 137, r[1] + 7, apdat_.resCom_.img, 0, -1);	//アイテムアイコン
						apdat_.DrawNumImage(g, 21, AppData.NUM_MUL, data.ItemData.GetItemData(0x01000000).GetStock(), string.Empty, r[0] + 138 + 21, r[1] + 20, 0, 1);	//数量
						if(BitUtil.Check(apdat_.save_.ints[6], 2048) && data.ItemData.GetItemData(0x01000000).GetStock() <= 0){
							apdat_.resInterface_.seb[80].DrawFrame(g, r[0] + r[2] - 5, r[1] + 3, apdat_.resInterface_.img, 0, -1);	//広告
							GameView.AddTouch(g, 40, r[0] + r[2] - 5, r[1] + 3, 50, 20, 0x00020000 + 4000, TouchOption.Create(4).Margin(20, 20, 20, 20));
						}
					}
					else if(i == 1){
						// The second button shows the size of GetVisitFriendCustomerList(-1)
						// beside sprite 4.
						apdat_.resInterface_.seb[4].DrawFrame(g, r[0] + r[2] - 12, r[1] + r[3] / 2, apdat_.resInterface_.img, 0, -1);
						apdat_.DrawNumImage(g, 21, string.Empty, apdat_.GetVisitFriendCustomerList(-1).Size(), string.Empty, r[0] + r[2] - 12, r[1] + r[3] / 2, 0, 34);
					}
					else if(i == 3){
						int width = apdat_.DrawNumImage(g, 1, string.Empty, 25, string.Empty, r[0] + r[2] - 4, r[1] + r[3] / 2, 0, 36);
						apdat_.resCom_.seb[197].DrawFrame(g, width - 13, r[1] + 14, apdat_.resCom_.img, 0, -1);

						int[] r2 = apdat_.FillCaption2(g, r[0] + r[2] - 115, r[1] + r[3] + 2, 115, 17, Graphics.GetColorOfRGB(66, 134, 0), Graphics.GetColorOfRGB(226, 255, 138));
						g.SetColor(66, 134, 0);
						apdat_.resCom_.seb[197].DrawFrame(g, r2[0] + 4, r2[1] + 3, apdat_.resCom_.img, 0, -1);
						apdat_.resCom_.seb[124].DrawFrame(g, r2[0] + 4 + 13, r2[1] + r2[3] / 2, apdat_.resCom_.img, 2, -1);	//友好ポイント
						apdat_.DrawNumImage(g, 1, string.Empty, apdat_.GetFriendPoint(), string.Empty, r2[0] + r2[2] - 4, r2[1] + r2[3] / 2, 0, 36);
					}
				}
			}
			else if(type_ == TYPE_CHARA_MAKE || type_ == TYPE_NEW_GAME){	//キャラメイクメニュー
				g.SetColor(AppData.COLOR_BLACK);
				g.FillRect(0, 0, VIEW_W, VIEW_H);
				int evId = eventIds_[0];
				resEvents_[evId].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H, resEvents_[evId].img, 0, -1);

				if(type_ == TYPE_CHARA_MAKE){
					DrawFullTitle(g, LT("新しい住民の作成"), 100);
				}
				else if(type_ == TYPE_NEW_GAME){
					DrawFullTitleShort(g, LT("最初の隊員の作成"), 100);
				}

				int w = 216;
				int h = 145;
				int rh = 23;
				int rh2 = rh * 2;
				// The new-game variant adds one 24 px row and starts 20 px higher, at y 19, so the
				// form grows from 145 to 169 px.
				if(type_ == TYPE_NEW_GAME){
					h += rh + 1;
				}
				int th = 20;
				int th2 = 38 + th;
				int mgw = w - th2 - 2;
				int x = (VIEW_W - w) / 2;
				int y = 39;
				if(type_ == TYPE_NEW_GAME){
					y = 19;
				}
				int[] r = apdat_.FillCaption2(g, x, y, w, h, Graphics.GetColorOfRGB(71, 71, 71), Graphics.GetColorOfRGB(213, 255, 235));
				int i = 0;
				// Rows step rh + 1 = 24 px from y + 1. Labels fill a 58 px cell (38 + th) at the
				// left edge, and a 1 px line is drawn under each row at y + 24 * (i + 1).
				int[] r2 = apdat_.FillCaption(g, x + 1, (y + 1) + (rh + 1) * i, th2, rh, Graphics.GetColorOfRGB(50, 165, 255));
				TextLayout.Draw(g, LT("名前"), r2[0], r2[1], r2[2], r2[3], AppData.COLOR_WHITE, 0, 34);
				int[] r3;
				string namae = LT("ﾀｯﾁで名前を入力");
				// text_ replaces the placeholder once it has any characters.
				if(StringEx.Length(text_) > 0){
					namae = text_;
				}
				r3 = apdat_.FillCaption(g, x + 67 + th / 2, (y + 1) + (rh + 1) * i + 1, 120, 21, Graphics.GetColorOfRGB(163, 255, 129));
				TextLayout.Draw(g, namae, r3[0], r3[1], r3[2], r3[3], AppData.COLOR_BLACK, 0, 34);
				g.SetColor(175, 217, 197);
				g.FillRect(x + 1, y + (rh + 1) * (i + 1), w - 2, 1);

				// Row touch ids step by 100 in their low part: 0x64 is 100 for the name, 0xC9 and
				// 0xCA are 201 and 202 for the genders, then 300 personality, 400 hobby, 500
				// color, 600 clothes and 700 confirm.
				GameView.AddTouch(g, 35, r3[0], r3[1], r3[2], r3[3], 0x00020064, TouchOption.Create().Margin(0, 0, 0, 0));	//名前エディット用
				i++;

				r2 = apdat_.FillCaption(g, x + 1, (y + 1) + (rh + 1) * i, th2, rh, Graphics.GetColorOfRGB(50, 165, 255));
				TextLayout.Draw(g, LT("性別"), r2[0], r2[1], r2[2], r2[3], AppData.COLOR_WHITE, 0, 34);
				int[][] col = new int[][]{
					new int[]{Graphics.GetColorOfRGB(112, 163, 255), Graphics.GetColorOfRGB(213, 255, 235)},
					new int[]{Graphics.GetColorOfRGB(163, 255, 129), Graphics.GetColorOfRGB(163, 255, 129)},
				};
				// select2_ 0 gives male the flat green pair col[1] and female col[0]; any other
				// value swaps them, so the highlighted button follows select2_.
				int[] c = select2_ == 0 ? col[1] : col[0];
				int[] c2 = select2_ == 0 ? col[0] : col[1];
				r3 = apdat_.FillCaption2(g, x + 82 - 10 + th / 2, (y + 1) + (rh + 1) * i + 1, 43, 21, c[0], c[1]);
				TextLayout.Draw(g, LT("男"), r3[0], r3[1], r3[2], r3[3], AppData.COLOR_BLACK, 0, 34);
				GameView.AddTouch(g, 35, r3[0], r3[1], r3[2], r3[3], 0x000200C9, TouchOption.Create().Margin(0, 0, 0, 0));	//男
				r3 = apdat_.FillCaption2(g, x + 82 - 10 + 67 - 10 + th / 2, (y + 1) + (rh + 1) * i + 1, 43, 21, c2[0], c2[1]);
				TextLayout.Draw(g, LT("女"), r3[0], r3[1], r3[2], r3[3], AppData.COLOR_BLACK, 0, 34);
				GameView.AddTouch(g, 35, r3[0], r3[1], r3[2], r3[3], 0x000200CA, TouchOption.Create().Margin(0, 0, 0, 0));	//女
				g.SetColor(175, 217, 197);
				g.FillRect(x + 1, y + (rh + 1) * (i + 1), w - 2, 1);

				i++;
				r2 = apdat_.FillCaption(g, x + 1, (y + 1) + (rh + 1) * i, th2, rh, Graphics.GetColorOfRGB(50, 165, 255));
				TextLayout.Draw(g, LT("個性"), r2[0], r2[1], r2[2], r2[3], AppData.COLOR_WHITE, 0, 34);
				string stSei = LT("ﾀｯﾁで個性を選択");
				// value1_ -1 means no personality is chosen yet; otherwise it indexes koseiData_
				// for the name. value2_ works the same way for syumiData_ on the hobby row.
				if(value1_ != -1){
					stSei = apdat_.koseiData_[value1_].name_;
				}
				r3 = apdat_.FillCaption(g, x + 67 + th / 2, (y + 1) + (rh + 1) * i + 1, 120, 21, Graphics.GetColorOfRGB(163, 255, 129));
				TextLayout.Draw(g, stSei, r3[0], r3[1], r3[2], r3[3], AppData.COLOR_BLACK, 0, 34);
				g.SetColor(175, 217, 197);
				g.FillRect(x + 1, y + (rh + 1) * (i + 1), w - 2, 1);
				GameView.AddTouch(g, 35, r3[0], r3[1], r3[2], r3[3], 0x0002012C, TouchOption.Create().Margin(0, 0, 0, 0));	//個性編集用

				i++;
				r2 = apdat_.FillCaption(g, x + 1, (y + 1) + (rh + 1) * i, th2, rh, Graphics.GetColorOfRGB(50, 165, 255));
				TextLayout.Draw(g, LT("趣味"), r2[0], r2[1], r2[2], r2[3], AppData.COLOR_WHITE, 0, 34);
				string stSyumi = LT("ﾀｯﾁで趣味を選択");
				if(value2_ != -1){
					stSyumi = apdat_.syumiData_[value2_].name_;
				}
				r3 = apdat_.FillCaption(g, x + 67 + th / 2, (y + 1) + (rh + 1) * i + 1, 120, 21, Graphics.GetColorOfRGB(163, 255, 129));
				TextLayout.Draw(g, stSyumi, r3[0], r3[1], r3[2], r3[3], AppData.COLOR_BLACK, 0, 34);
				g.SetColor(175, 217, 197);
				g.FillRect(x + 1, y + (rh + 1) * (i + 1), w - 2, 1);
				GameView.AddTouch(g, 35, r3[0], r3[1], r3[2], r3[3], 0x00020190, TouchOption.Create().Margin(0, 0, 0, 0));	//趣味編集用

				if(type_ == TYPE_NEW_GAME){
					i++;
					r2 = apdat_.FillCaption(g, x + 1, (y + 1) + (rh + 1) * i, th2, rh, Graphics.GetColorOfRGB(50, 165, 255));
					TextLayout.Draw(g, LT("カラー"), r2[0], r2[1], r2[2], r2[3], AppData.COLOR_WHITE, 0, 34);
					// The color cell fills with ELEMENT_COLOR[value3_] and shows
					// ELEMENT_TEXT[value3_], so value3_ must be a valid index into both tables.
					r3 = apdat_.FillCaption2(g, x + 89 + th / 2, (y + 1) + (rh + 1) * i + 1, 78, 21, Graphics.GetColorOfRGB(255, 255, 255), AppData.ELEMENT_COLOR[value3_]);
					AppData.DrawStringBold(g, AppData.ELEMENT_TEXT[value3_], r3[0] + r3[2] / 2, r3[1] + r3[3] / 2, AppData.COLOR_WHITE, AppData.COLOR_BLACK, 34, 12);
					g.SetColor(175, 217, 197);
					g.FillRect(x + 1, y + (rh + 1) * (i + 1), w - 2, 1);
					GameView.AddTouch(g, 35, r3[0], r3[1], r3[2], r3[3], 0x000201F4, TouchOption.Create().Margin(0, 0, 0, 0));	//カラー編集用
				}
				i++;
				// The clothes row is rh2 = 46 px tall. Its 41×43 thumbnail shows human_ when
				// select2_ is 0 and human2_ otherwise, so toggling gender also toggles the
				// previewed character.
				r2 = apdat_.FillCaption(g, x + 1, (y + 1) + (rh + 1) * i, th2, rh2, Graphics.GetColorOfRGB(50, 165, 255));
				TextLayout.Draw(g, LT("服装"), r2[0], r2[1], r2[2], r2[3], AppData.COLOR_WHITE, 0, 34);
				r3 = new int[]{	//サムネル
					x + 107 + th / 2, (y + 1) + (rh + 1) * i + 1, 41, 43
				};
				apdat_.resInterface_.seb[44].DrawFrame(g, r3[0], r3[1], apdat_.resInterface_.img, 0, -1);
				Human tempHuman = select2_ == 0 ? human_ : human2_;
				tempHuman.Draw(g, r3[0] + r3[2] / 2, r3[1] + r3[3] - 8, 21, 0);
				g.SetColor(175, 217, 197);
				g.FillRect(x + 1, y + h - 2, w - 2, 1);
				GameView.AddTouch(g, 35, r3[0], r3[1], r3[2], r3[3], 0x00020258, TouchOption.Create().Margin(0, 0, 0, 0));	//服装編集用

				if(type_ == TYPE_CHARA_MAKE){
					// The confirm button is 30 px tall at the view bottom but shrinks by any
					// overlap with the form. With VIEW_H = 200 and a form ending at 184, VIEW_H -
					// 30 = 170 overlaps by 14, so bh becomes 16 and the button starts exactly at
					// 184.
					int bw = DLGID_TICKET;
					int bh = 30;
					if(VIEW_H - bh < y + h){
						bh -= y + h - (VIEW_H - bh);
					}
					r = apdat_.FillCaption2(g, (VIEW_W - bw) / 2, VIEW_H - bh, bw, bh, Graphics.GetColorOfRGB(86, 110, 6), AppData.COLOR_WHITE);
					AppData.DrawGradation(g, r[0] + 2, r[1] + 2, r[2] - 4, r[3] - 4, Graphics.GetColorOfRGB(251, 254, 227), Graphics.GetColorOfRGB(248, 255, 130));
					g.SetColor(AppData.COLOR_BLACK);
					g.DrawString(LT("住民を作成する"), r[0] + 30, r[1] + r[3] / 2, 32);

					// The create variant shows the stock of item 0x01000000 beside its label. The
					// new-game variant below shows a centered label and reuses touch id
					// 0x000202BC.
					apdat_.resCom_.seb[139].DrawFrame(g, r[0] + 135, r[1] + 2, apdat_.resCom_.img, 0, -1);	//アイテムアイコン
					apdat_.DrawNumImage(g, 21, AppData.NUM_MUL, data.ItemData.GetItemData(0x01000000).GetStock(), string.Empty, r[0] + 135 + 26, r[1] + 17, 0, 1);	//数量

					GameView.AddTouch(g, 35, r[0], r[1], r[2], r[3], 0x000202BC, TouchOption.Create().Margin(0, 0, 0, 0));	//キャラ作成
				}
				else if(type_ == TYPE_NEW_GAME){
					int bw = DLGID_TICKET;
					int bh = 30;
					if(VIEW_H - bh < y + h){
						bh -= y + h - (VIEW_H - bh);
					}
					r = apdat_.FillCaption2(g, (VIEW_W - bw) / 2, VIEW_H - bh, bw, bh, Graphics.GetColorOfRGB(86, 110, 6), AppData.COLOR_WHITE);
					AppData.DrawGradation(g, r[0] + 2, r[1] + 2, r[2] - 4, r[3] - 4, Graphics.GetColorOfRGB(251, 254, 227), Graphics.GetColorOfRGB(248, 255, 130));
					g.SetColor(AppData.COLOR_BLACK);
					g.DrawString(LT("スタート"), r[0] + r[2] / 2, r[1] + r[3] / 2, 34);
					GameView.AddTouch(g, 35, r[0], r[1], r[2], r[3], 0x000202BC, TouchOption.Create().Margin(0, 0, 0, 0));	//キャラ作成
				}
			}
			else if(type_ == TYPE_CLOTH_LIST){
				int evId = eventIds_[0];
				resEvents_[evId].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H, resEvents_[evId].img, 0, -1);
				string[] sous = new string[]{ LT("髪"), LT("上半身"), LT("下半身") };
				string title = StringUtil.Replace(LT("<0>を選択してください"), sous[page_]);
				int[] r = DrawFullTitle(g, title, 101);

				// The content block is 320 px wide and 170 px tall, centered in the space below
				// the title.
				int x1 = (VIEW_W - 320) / 2;
				int y1 = r[1] + r[3] + (VIEW_H - (r[1] + r[3]) - 170) / 2;
				int w2 = apdat_.resInterface_.seb[17].GetBoundingRect()[2];
				int h2 = apdat_.resInterface_.seb[17].GetBoundingRect()[3];
				for(int i = 0;i < sous.Length;i++){
					int x2 = x1;
					// Tabs stack under the preview with 5 px gaps, are sized from resInterface_
					// sprite 17's bounding rectangle, and report 0x000e0000 plus the tab index on
					// layer 37.
					int y2 = y1 + 50 + i * (h2 + 5);
					apdat_.resInterface_.seb[17].DrawFrame(g, x2, y2, apdat_.resInterface_.img, 0, -1);
					TextLayout.Draw(g, sous[i], x2, y2, w2, h2, Graphics.GetColorOfRGB(26, 44, 78), 0, 34);
					GameView.AddTouch(g, 37, x2, y2, w2, h2, 0x000e0000 + i, TouchOption.Create().Margin(0, 0, 0, 0));

					// Tab index maps to clothes type: 0 to 0, 1 to 3, 2 to 4. The same types fill
					// the mannequin parts below, and the count comes from GetClothList for
					// human_'s gender.
					int type = 0;
					if(i == 0){ type = 0; }
					if(i == 1){ type = 3; }
					if(i == 2){ type = 4; }
					int max = apdat_.GetClothList(type, human_.gender_).Size();
					apdat_.resInterface_.seb[4].DrawFrame(g, x2 + 80, y2 + 4, apdat_.resInterface_.img, 0, -1);
					apdat_.DrawNumImage(g, 21, string.Empty, max, string.Empty, x2 + 80, y2 + 4, 0, 34);
				}

				int bw = 205;
				int bh = 125;
				int tmh = 27;
				int tmh2 = 36;
				int[] r2 = apdat_.FillCaption3(g, x1 + 94 + 16, y1 + 45, bw, bh, Graphics.GetColorOfRGB(196, 196, 196), Graphics.GetColorOfRGB(137, 137, 137), AppData.COLOR_WHITE);
				int wNum = 6;
				int hNum = 2;
				int selX = -1;
				int selY = -1;
				// Each page holds 6×2 cells and scrollValue_ acts as the page number: idx = i +
				// scrollValue_ * 12, so page 1's first cell is item 12. The loop stops at the
				// first index past ary1_.
				for(int i = 0;i < wNum * hNum;i++){
					int ix = i % wNum;
					int iy = i / wNum;
					int idx = i + scrollValue_ * (wNum * hNum);
					if(idx >= ary1_.Size()){ break; }
					ClothData tempC = (ClothData)ary1_.ElementAt(idx);
					int cFoot = -1;
					int cBody0 = -1;
					int cHead = -1;
					int cExtra1 = -1;
					int cExtra2 = -1;
					int cHair = -1;
					int cAc1 = -1;
					int cAc2 = -1;
					int cBody1 = -1;
					// Only the parts of the cell's own type are set: type 0 sets hair, type 3 both
					// body layers, type 4 feet. Every other part stays -1 for DrawMannequin.
					if(tempC.type_ == 0){
						cHair = tempC.GetData(0);
					}
					if(tempC.type_ == 3){
						cBody0 = tempC.GetData(0);
					}
					if(tempC.type_ == 3){
						cBody1 = tempC.GetData(1);
					}
					if(tempC.type_ == 4){
						cFoot = tempC.GetData(0);
					}
					// Cells are 27×36 and step 29 px across and 51 px down, starting 16 px and 18
					// px inside the grid caption.
					int x2 = r2[0] + 16 + ix * (tmh + 2);
					int y2 = r2[1] + 18 + iy * (tmh2 + 15);
					int[] r3 = apdat_.FillCaption(g, x2, y2, tmh, tmh2, Graphics.GetColorOfRGB(193, 231, 255));
					int col1 = Graphics.GetColorOfRGB(181, 215, 255);
					int col2 = Graphics.GetColorOfRGB(215, 251, 255);
					// The cell at select_ gets flat colors and a 1 px outline drawn just outside
					// it.
					if(select_ == idx){
						col1 = Graphics.GetColorOfRGB(149, 231, 207);
						col2 = Graphics.GetColorOfRGB(149, 231, 207);
						g.SetColor(Graphics.GetColorOfRGB(255, 179, 140));
						g.DrawRect2(r3[0] - 1, r3[1] - 1, r3[2] + 2, r3[3] + 2);
					}
					if(!AppData.IsWeakDrawDevice()){
						AppData.DrawGradation(g, r3[0], r3[1], r3[2], r3[3], col1, col2);
					}
					else{
						g.SetColor(col2);
						g.FillRect(r3[0], r3[1], r3[2], r3[3]);
					}
					apdat_.DrawMannequin(g, r3[0] + tmh / 2, r3[1] + 30, 22, 0, 0, cBody0, cHead, cHair, cFoot, cBody1, cAc1, cAc2, cExtra1, cExtra2);
					apdat_.DrawNumImage(g, 8, string.Empty, idx + 1, string.Empty, r3[0], r3[1], 0, 1);
					// Items whose state_ is not 1 get sprite 99 at scale 50 over the cell's lower
					// right.
					if(tempC.state_ != 1){
						apdat_.DrawSebScale2(g, r3[0] + 19, r3[1] + 30 - 4, apdat_.resCom_.seb[99], 0, 50);
					}
					// The position of the select2_ cell is saved so the arrow and price tag are
					// drawn after the loop, above every cell. selX stays -1 when that item is not
					// on this page.
					if(select2_ == idx){
						selX = r3[0];
						selY = r3[1];
					}
					GameView.AddTouch(g, 35, r3[0], r3[1], r3[2], r3[3], 0x00020000 + idx, TouchOption.Create().Margin(0, 0, 0, 0));
				}
				if(selX != -1){
					apdat_.resCom_.seb[19].DrawFrame(g, selX + tmh / 2, selY + 4, apdat_.resCom_.img, 0, -1);	//下矢印
					int bw3 = 60;
					int bh3 = 18;
					int[] r3 = apdat_.FillCaption2(g, selX + tmh / 2 - bw3 / 2, selY + tmh2, bw3, bh3, Graphics.GetColorOfRGB(205, 128, 54), Graphics.GetColorOfRGB(252, 249, 199));
					// The tag shows the fixed value 5 with sprite 93 left of it, under the saved
					// cell.
					int wc = apdat_.DrawNumImage(g, 4, string.Empty, 5, string.Empty, r3[0] + r3[2] / 2 + 6, r3[1] + 4, 0, 2);
					apdat_.resCom_.seb[93].DrawFrame(g, wc - 18, r3[1] + 3 - 2, apdat_.resCom_.img, 0, -1);
				}
				// select_ picks the item whose parts are swapped into the preview, whether or not
				// that item is on the current page.
				ClothData selClo = (ClothData)ary1_.ElementAt(select_);

				//試着パネル
				apdat_.resInterface_.seb[44].DrawFrame(g, (VIEW_W - 41) / 2, y1, apdat_.resInterface_.img, 0, -1);	//背景
				// The preview starts from human_'s current clothes, reading each part from
				// clothData_ or using -1 when none is set. The selected item's parts then replace
				// the ones for the current page_.
				int body0 = human_.GetClothBody() != -1 ? apdat_.clothData_[human_.GetClothBody()].GetData(0) : -1;
				int body1 = human_.GetClothBody() != -1 ? apdat_.clothData_[human_.GetClothBody()].GetData(1) : -1;
				int hair = human_.GetClothHair() != -1 ? apdat_.clothData_[human_.GetClothHair()].GetData(0) : -1;
				int foot = human_.GetClothFoot() != -1 ? apdat_.clothData_[human_.GetClothFoot()].GetData(0) : -1;
				int ac1 = human_.GetClothAccessory1() != -1 ? apdat_.clothData_[human_.GetClothAccessory1()].GetData(0) : -1;
				int ac2 = human_.GetClothAccessory2() != -1 ? apdat_.clothData_[human_.GetClothAccessory2()].GetData(0) : -1;
				if(page_ == 0){
					hair = selClo.GetData(0);
				}
				else if(page_ == 1){
					body0 = selClo.GetData(0);
					body1 = selClo.GetData(1);
				}
				else if(page_ == 2){
					foot = selClo.GetData(0);
				}
				apdat_.DrawCharacter(g, human_.characterIndex_, VIEW_W / 2, y1 + 43 - 8, 21, 0, 0, body0, human_.head_, hair, foot, body1, ac1, ac2, 100, 0);

				// The left and right arrows move outward by loopCounter_ % 20 / 5, cycling 0 to 3
				// px, and report 0x00000010 and 0x00000012.
				GameView.AddTouch(g, 39, r2[0] - loopCounter_ % 20 / 5, r2[1] + r2[3] / 2, apdat_.resInterface_.seb[9], 0, 0x00000010, TouchOption.Create(4).Margin(20, 10, 20, 20));	//←
				GameView.AddTouch(g, 39, r2[0] + r2[2] + loopCounter_ % 20 / 5, r2[1] + r2[3] / 2, apdat_.resInterface_.seb[9], 1, 0x00000012, TouchOption.Create(4).Margin(10, 20, 20, 20));	//→
			}
			else if(type_ == TYPE_SYUMI_LEVEL_UP){
				int t = GetAnimationFrame(frame_, 20, 0);
				int s = GetAnimationFrame(frame_, 20, 1);
				int h = GetAnimationFrame(frame_, 20, 2);

				int w = 215;
				int wh = 146;
				data.SyumiData tempSyu = (data.SyumiData)apdat_.syumiData_[value1_];
				int[] r = apdat_.FillCaption3(g, (VIEW_W - w) / 2, 50, w, wh, Graphics.GetColorOfRGB(13, 56, 15), Graphics.GetColorOfRGB(38, 140, 43), AppData.COLOR_WHITE);

				if(!AppData.IsWeakDrawDevice()){
					AppData.DrawGradation(g, r[0] + 3, r[1] + 28, r[2] - 6, r[3] - 28 - 3, Graphics.GetColorOfRGB(230, 243, 231), Graphics.GetColorOfRGB(172, 214, 174));
				}
				else{
					g.SetColor(172, 214, 174);
					g.FillRect(r[0] + 3, r[1] + 28, r[2] - 6, r[3] - 28 - 3);
				}

				g.SetColor(3, 84, 249);
				g.DrawString(LT("趣味"), r[0] + 55, r[1] + 12);
				g.SetColor(AppData.COLOR_BLACK);
				g.DrawString(tempSyu.name_, r[0] + 132, r[1] + 12, 2);
				int lv = tempSyu.GetLevel();
				// Once s is positive, the shown level alternates every 10 steps: while s / 10 is
				// odd the previous level lv - 1 is shown, so the badge flips between old and new.
				if(s > 0 && s / 10 % 2 == 1){
					lv -= 1;
				}
				apdat_.resCom_.seb[71].DrawFrame(g, r[0] + (r[2] - 55) / 2, r[1] + 29, apdat_.resCom_.img, lv, -1);
				if(s > 0){
					// The +1 popup's vertical offset comes from QuadraticFunction with s clamped
					// to 4, so it moves only during the first 4 steps and then holds. The second
					// +1 uses s - 10, starting 10 steps later.
					int y = (int)AppData.QuadraticFunction(1, AppData.ClampMax(s, 4), 2, -4);
					apdat_.DrawNumImage(g, 21, AppData.NUM_PLUS, 1, string.Empty, r[0] + (r[2] - 55) / 2 + 55 + 1, (r[1] + 31) + y, 0, 1);
				}

				apdat_.resCom_.seb[157].DrawFrame(g, r[0] + (r[2] - 40) / 2, r[1] + 42, apdat_.resCom_.img, tempSyu.icon_, -1);
				int tmp = 0;
				// Sprites 41 and 42 stay on frame 0 until h is positive, then cycle through sprite
				// 41's frame count.
				if(h > 0){ tmp = h % apdat_.resCom_.seb[41].GetMaxFrame(); }
				apdat_.resCom_.seb[41].DrawFrame(g, r[0] + r[2] / 2 - 35, r[1] + 80, apdat_.resCom_.img, tmp, -1);
				apdat_.resCom_.seb[42].DrawFrame(g, r[0] + r[2] / 2 + 35, r[1] + 80, apdat_.resCom_.img, tmp, -1);

				AppData.DrawStringBold(g, LT("得意"), r[0] + 76, r[1] + 92, AppData.COLOR_WHITE, AppData.COLOR_BLACK, 2, 10);
				apdat_.resCom_.seb[GUIDE_BOOK_LIST_H].DrawFrame(g, r[0] + 108, r[1] + 91, apdat_.resCom_.img, tempSyu.tokui_, -1);	//得意アイコン背景
				apdat_.resCom_.seb[133].DrawFrame(g, r[0] + 119, r[1] + 91, apdat_.resCom_.img, tempSyu.tokui_, -1);	//得意アイコン
				g.SetColor(AppData.COLOR_BLUE);
				g.DrawString(LF("9,,"), LT("最大ﾌﾚﾝﾄﾞ滞在数"), r[0] + 76, r[1] + 110, 2);
				apdat_.DrawNumImage(g, 21, string.Empty, tempSyu.GetNinzuuMax(), AppData.NUM_NIN, r[0] + 144, r[1] + 110, 0, 4);
				if(s >= 10){
					int y = (int)AppData.QuadraticFunction(1, AppData.ClampMax(s - 10, 4), 2, -4);
					apdat_.DrawNumImage(g, 21, AppData.NUM_PLUS, 1, string.Empty, r[0] + 150, (r[1] + 110) + y, 0, 1);
				}
				if(s > 0){
					// A positive GetNextExp shows the invitations left; zero or less shows the
					// max-level message.
					int next = tempSyu.GetNextExp();
					string message = LT("最大レベルになりました");
					if(next > 0){
						message = StringUtil.Replace(LT("次のﾚﾍﾞﾙｱｯﾌﾟまであと<0>人招待"), JString.ValueOf(next));
					}
					AppData.DrawString(g, message, r[0] + r[2] / 2, r[1] + r[3] - 5, AppData.COLOR_BLACK, 66, 10);
				}

				// The title bar eases from y -20 to 19 px above the panel as t advances.
				int tempY = Graph.Easing(-20, r[1] - 19, 20, t, 80);
				apdat_.DrawTitleBar01(g, r[0] + r[2] / 2, tempY, string.Empty);
				apdat_.resInterface_.seb[52].DrawFrame(g, r[0] + r[2] / 2, tempY - 7, apdat_.resInterface_.img, 0, -1);
				// The corner sprite and GameView.AddTouch(2) start only once h is positive, so the
				// popup gets no touch before its side animation begins.
				if(h > 0){
					apdat_.resCom_.seb[8].Draw(g, r[0] + r[2] - 10, r[1] + r[3] - 10, apdat_.resCom_.img, -1);
					GameView.AddTouch(2);
				}
			}
			else{
				// Every type not handled above is drawn by _draw8.
				_draw8(g);
			}
		}
	}
}
