/*
 * Draws one frame of the sub form for the screen chosen by type_, using one branch per screen, and
 * passes any type not handled here to _draw5. The branches are equipment paging and equipping,
 * equipment enhancement or evolution, an overall stats panel, a tabbed item shop, and a result
 * dialog shared by equipment gain and level-up. Each branch reads form fields (page_, ary1_,
 * value1_ to value3_, frame_, frame2_, select_) and apdat_ data, and registers touch areas with
 * surface.GameView.AddTouch while drawing, so a control can be touched only in frames that reach
 * its AddTouch call. loopCounter_ drives blinking and bobbing, and frame_ and frame2_ drive the
 * entry animations. Render-mode, origin and clip changes are made in pairs, so every change must
 * be undone before later drawing.
 */
namespace form {
	
	public partial class SubForm : MyFormBase {
		/// <summary>
		/// Exactly one branch runs per call. The final else hands every other type_ value to
		/// _draw5, so a new screen type must be added either here or there.
		/// </summary>
		private void _draw4(kairo.unity.ui.Graphics g) {
			// True only when a save exists and its ints[10] slot is nonzero. Only the equipment
			// gain / level-up branch reads it, to lay a translucent white wash over the whole game
			// area.
			bool is_picture_mode = apdat_.save_ != null && apdat_.save_.ints[10] != 0;
			
			// The candidate equip is the ary1_ entry at page_. The arrows page through ary1_, and
			// the candidate is compared against the equip that human_ holds in slot value1_.
			if (type_ == TYPE_SOUBI_HENKOU) {
				
				game.Equip equip = (game.Equip)ary1_.ElementAt(page_);
				data.EquipData data_ = equip.equipData_;
				
				string title_str_ = LT("装備品の変更");
				if (ary1_.Size() > 0) {
					// page_ is zero-based, so the counter shows page_+1. For example, page_ 2 in a
					// list of 5 passes "3" and "5", tab-separated, for the <0> and <1>
					// placeholders.
					title_str_ = kairo.unity.util.StringUtil.Replace(LT("装備品の変更 <0>/<1>"), (page_+1) + "\t" + ary1_.Size());
				}
				int[] rect_ = DrawFullWindow(g, title_str_, 102);
				
				// In the wide layout the candidate panel sits at VIEW_W-178. For example, VIEW_W
				// 400 gives x 222, while the current equip is drawn at x 5.
				int left_ = VIEW_W-10-64-94-5-5;
				
				
				// Only views at least 348 wide fit both panels side by side. Narrower views drop
				// the current-equip panel and centre the 174-wide candidate, e.g. (320-174)/2 =
				// 73.
				if (VIEW_W >= 348) {
					
					//今装備しているやつ
					rect_ = DrawEquipInfo(g, 5, 40, human_.equip_[value1_]);
					// loopCounter_%15/5 cycles through 0, 1 and 2, so the arrow between the panels
					// nudges right by up to 2 pixels and snaps back every 15 frames.
					apdat_.resInterface_.seb[11].DrawFrame(g, VIEW_W/2 +loopCounter_%15/5, 78, apdat_.resInterface_.img, 1, -1);
				
				}else {
					left_ = (VIEW_W - 174)/2;
				}
				
				
				// Finds the character who wears the candidate by comparing references across all
				// equip slots. Setting j to the length only ends the inner loop, so the outer loop
				// keeps going and the last matching human in apdat_.humans_ wins.
				game.Human human = null;
				for(int i=0; i<apdat_.humans_.Size(); i++) {
					game.Human human2 = apdat_.humans_.ElementAt(i);
					for(int j=0; j<human2.equip_.Length; j++) {
						if (equip==human2.equip_[j]) {
							human = human2;
							j = human2.equip_.Length;
						}
					}
				}
				
				bool selectable = true;
				//選択できない装備品を装着していたらグレー表示
				if (human != null && human_==human) {
					// The candidate counts as not selectable when human_ itself already wears it.
					// The panel and the equip button are then drawn grey, and the button gets no
					// touch area.
					selectable = false;
				}
				
				if (!selectable) {
					// Each grey mode switch is paired with the SetRenderMode(0, 255, 0) that
					// follows the drawing. Leaving one out would grey everything drawn after it in
					// this frame.
					g.SetRenderMode(0, 128, 127);
				}
				
				rect_ = DrawEquipInfo(g, left_, 40, equip);
				
				if (!selectable) {
					g.SetRenderMode(0, 255, 0);
				}
				
				// The "wearing" label blinks, shown for 10 frames and hidden for 10, because
				// loopCounter_/10%2 alternates every 10 ticks. It is suppressed for the
				// non-selectable case.
				if (human != null && loopCounter_/10%2==0 && selectable) {
					
					string str_ = kairo.unity.util.StringUtil.Replace(LT("<0>さん装備中"), human.GetName());
					kairo.unity.ui.TextLayout.Draw(g, "<bo=ff0000>"+str_+"</bo>", rect_[0]-6, rect_[1]+3, rect_[2]+12, 14, main.AppData.COLOR_WHITE, 0, 34);
				}
				
				if (ary1_.Size() > 1) {
					
					// Despite its name, arrowY_ is the x position of the left paging arrow. With
					// VIEW_W equal to WND_W the arrows sit at x 50 and x WND_W-50.
					int arrowY_ = (VIEW_W-WND_W)/2+50;
					int arrowX_ = (VIEW_W-WND_W)/2+WND_W-50;
					
					// loopCounter_%20/5 steps through 0 to 3, so the left arrow drifts left and
					// the right arrow drifts right by up to 3 pixels. Both arrows register touch
					// id 34, with a 20-pixel margin that enlarges the tap area.
					surface.GameView.AddTouch(g, 34, arrowY_-loopCounter_%20/5, 80, apdat_.resInterface_.seb[7], 0, 16,
						kairo.unity.surface.TouchOption.Create(2).Margin(20,20,20,20));
					surface.GameView.AddTouch(g, 34, arrowX_+loopCounter_%20/5, 80, apdat_.resInterface_.seb[7], 1, 18,
						kairo.unity.surface.TouchOption.Create(2).Margin(20,20,20,20));
				}
				
				
				if (!selectable) {
					g.SetRenderMode(0, 128, 127);
				}
				rect_ = apdat_.DrawCommandButton01(g, LT("装備する"), (VIEW_W-120)/2, VIEW_H-32, 120, 30);
				if (!selectable) {
					g.SetRenderMode(0, 255, 0);
				}else {
					// The equip button registers touch id 35 with value 0x020000, and only in the
					// selectable case.
					surface.GameView.AddTouch(g, 35, rect_[0], rect_[1], rect_[2], rect_[3], 0x020000,
						kairo.unity.surface.TouchOption.Create().Margin(10,10,10,10));
				}
				
				
			}else if (type_ == TYPE_SOUBI_KYOUKA) {
				
				// This branch draws enhancement when the equip's kakusei_ is false and evolution
				// when it is true. The top window and the stat rows are shared by both.
				int evId2_ = eventIds_[0];
				resEvents_[evId2_].seb[0].DrawFrame(g, VIEW_W/2,  VIEW_H, resEvents_[evId2_].img, 0, -1);
				
				game.Equip equip = (game.Equip)ary1_.ElementAt(page_);
				data.EquipData data_ = equip.equipData_;
				
				string title_str_ = LT("装備品の強化");
				if (ary1_.Size() > 0) {
					title_str_ = kairo.unity.util.StringUtil.Replace(LT("装備品の強化 <0>/<1>"), (page_+1) + "\t" + ary1_.Size());
				}
				// With VIEW_H 240 the window top is 35+(240+22-240)/2 = 46. The enhancement and
				// evolution panels below are placed relative to wndY_ or to the same VIEW_H term.
				int[] rect_ = DrawFullTitle(g, title_str_, 100);
				int wndW_ = 240;
				int wndH_ = 102;
				int wndY_ = 35+(VIEW_H+22-240)/2;
				int wndX_ = (VIEW_W-wndW_)/2;
				
				int color2_ = main.AppData.COLOR_WHITE;
				int color3_ = kairo.unity.ui.Graphics.GetColorOfRGB(233, 255, 253);
				
				rect_ = apdat_.DrawWindow00(g, wndX_, wndY_, wndW_, wndH_,
					kairo.unity.ui.Graphics.GetColorOfRGB(93, 138, 249), color2_, color3_);
				
				int equipW_ = 64;
				int equipH_ = 64;
				int equipX_ = rect_[0]+6;
				int equipY_ = rect_[1]+17;
				
				DrawEquipPanel(g, equip, equipX_, equipY_, equipW_, equipH_, false, false, true, true, true, true, true);
				
				main.AppData.DrawString(g, equip.equipData_.name_, rect_[0]+rect_[2]/2, rect_[1]+5,
					main.AppData.COLOR_BLACK, 2, 10);
				
				
				// The level readout is drawn only for equipData type_ 0. DrawNumImage returns an x
				// position, and the label sprite is drawn 17 pixels left of it so it sits just
				// before the digits.
				if (equip.equipData_.type_ == 0) {
					int x_ = apdat_.DrawNumImage(g, 21, "", equip.level_, "", rect_[0]+rect_[2]-16, rect_[1]+5, 0, 4);
					apdat_.resCom_.seb[131].DrawFrame(g, x_-16-1, rect_[1]+5, apdat_.resCom_.img, 0, -1);
					
					// At or above levelLimit_ a blinking marker is added next to the level, using
					// the same 10-on / 10-off cycle as the other blinks.
					if (equip.level_ >= data_.levelLimit_ && loopCounter_/10%2==0) {
						apdat_.resCom_.seb[121].DrawFrame(g, rect_[0]+rect_[2]-13-20-2, rect_[1]+5+3, apdat_.resCom_.img, 0, -1);
					}
				}
				
				//装備しているだれを表示
				for(int j=0; j<apdat_.humans_.Size(); j++) {
					game.Human human = apdat_.humans_.ElementAt(j);
					if (human.equip_[0] == equip) {
						human.Draw(g, equipX_+10, equipY_+equipH_-3, 149, 0, (int[])null);
						j = apdat_.humans_.Size();
					}
				}
				
				
				apdat_.resCom_.seb[71].DrawFrame(g, wndX_+5, rect_[1]+5-1, apdat_.resCom_.img, 1, -1);
				apdat_.DrawNumImage(g, 20, "", equip.equipData_.star_, "", wndX_+5+12, rect_[1]+5, 0, 1);
				
				
				// Four stat rows, 17 pixels apart. English text shifts the numbers right by 20.
				// Each row shows GetParam(i) and, while the equip can still level, the value at
				// level_+1 after an arrow sprite.
				for(int i=0; i<4; i++) {
					int textY_ = rect_[1]+20+17*i;
					
					apdat_.resCom_.seb[164].DrawFrame(g, rect_[0]+84-11, textY_, apdat_.resCom_.img, i, -1);
					
					apdat_.resCom_.seb[132].DrawFrame(g, rect_[0]+84, textY_, apdat_.resCom_.img, i, -1);
					int add = kairo.unity.util.Language.English() ? 20 : 0;
					apdat_.DrawNumImage(g, 20, "", equip.GetParam(i), "", rect_[0]+84+54+add, textY_, 0, 2);
					if (!equip.kakusei_ && equip.level_ < data_.levelLimit_) {
						apdat_.resCom_.seb[9].DrawFrame(g, rect_[0]+84+80+add, textY_+4, apdat_.resCom_.img, 1, -1);
						apdat_.DrawNumImage(g, 20, "", equip.GetParam(i, equip.level_+1), "", rect_[0]+84+120 +add, textY_, 0, 2);
					}
				}
				
				// Chooses the frame of sprite 199 under the panel. Flag 0x10 is tested first, so
				// an equip with both 0x10 and 0x08 gets frame 11. Frame 9 is used when neither is
				// set.
				int sB = 9;
				if (equip.equipData_.Check(0x10)) {
					sB = 11;
				}else if (equip.equipData_.Check(0x08)) {
					sB = 10;
				}
				
				apdat_.resCom_.seb[199].DrawFrame(g, equipX_+equipW_/2, rect_[1]+rect_[3]-14-3, apdat_.resCom_.img, sB, -1);
				
				// GetSkill is called twice. The skill row is drawn only when it returns non-null.
				if (data_.GetSkill() != null) {
					data.SkillData skill_ = data_.GetSkill();
					
					apdat_.resCom_.seb[163].DrawFrame(g, rect_[0]+84-11, rect_[1]+rect_[3]-14-1, apdat_.resCom_.img, 0, -1);
					main.AppData.DrawString(g, skill_.name_, rect_[0]+KICHI_SOUBI_LIST_W, rect_[1]+rect_[3]-14,
						main.AppData.COLOR_BLACK, 1, 10);
				}
				
				
				if (!equip.kakusei_) {
					
					data.EquipKyoukaData data2_ = apdat_.equipKyoukaData_[data_.kyoukaPattern_];
					// index_ of -1 selects the "level is max" message and a greyed level-up button
					// with no touch area. Any other value looks up the current enhancement step in
					// the pattern's group.
					int index_ = equip.GetKyoukaIndex();
					
					int wndW2_ = 240;
					int wndH2_ = 42;
					
					rect_ = apdat_.DrawWindow01(g, wndX_, wndY_+wndH_+1, wndW2_, wndH2_,
						main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, kairo.unity.ui.Graphics.GetColorOfRGB(250,245,226), kairo.unity.ui.Graphics.GetColorOfRGB(255,249,134));
					
					if (index_ != -1) {
						
						data.EquipKyoukaData currentData_ = data.EquipKyoukaData.GetCurrentData(data2_.group_, index_);
						
						
						g.SetColor(main.AppData.COLOR_BLACK);
						g.DrawString(LT("強化に必要なアイテム"), rect_[0]+rect_[2]/2, rect_[1]+5, 2);
						
						// Each materials_ entry is a pair: [0] indexes apdat_.sozaiData_ and [1]
						// is the required count. The count of entries sets how many icons are laid
						// out.
						int[][] materials_ = currentData_.GetSozaiList(data_);
						
						for(int i=0; i<materials_.Length; i++) {
							// The icons are 70 pixels apart and centred in the window. For a
							// 240-wide window with 2 materials, (240-140)/2 = 50, so they start at
							// offsets 58 and 128.
							int x_ = rect_[0]+(rect_[2]-70*materials_.Length)/2 + i*70+8;
							int y_ = rect_[1]+20;
							data.SozaiData sozai_ = apdat_.sozaiData_[materials_[i][0]];
							int stock_ = materials_[i][1];
							apdat_.DrawSebScale2(g, x_, y_, apdat_.resCom_.seb[170], sozai_.icon_, 0, 50, (java.util.Vector<kairo.unity.ui.Matrix>)null);
							// The owned count uses number style 21, or 22 when stock is below the
							// requirement. The layout is owned count, a separator frame, then the
							// required count.
							int nn = 21;
							if (apdat_.sozaiData_[sozai_.id_].GetStock() < stock_) {
								nn = 22;
							}
							apdat_.DrawNumImage(g, nn, "", apdat_.sozaiData_[sozai_.id_].GetStock(), "", x_+38, y_+3, 0, 4);
							apdat_.resNum_.seb[21].DrawFrame(g, x_+38+1, y_+3+1, apdat_.resNum_.img, 20, -1);
							apdat_.DrawNumImage(g, 21, "", stock_, "", x_+38+1+8, y_+3+2, 0, 1);
							
							// A blinking mark appears over each material whose stock already meets
							// the requirement, so several marks can blink at once.
							if (apdat_.sozaiData_[sozai_.id_].GetStock() >= stock_ && loopCounter_/10%2==0) {
								apdat_.resCom_.seb[143].DrawFrame(g, x_-3, y_-16, apdat_.resCom_.img, 0, -1);
							}
						}
						
					}else {
						kairo.unity.ui.TextLayout.Draw(g, LT("レベルが最大です!!"), rect_[0], rect_[1], rect_[2], rect_[3],
							main.AppData.COLOR_BLACK, 4, 34);
					}
					
					wndW_ = KIGYOU_SKILL_LIST_W;
					wndH_ = 32;
					
					// The button is centred on WND_W rather than VIEW_W and sits 2 pixels above
					// the bottom of the view.
					int buttonX_ = (WND_W-wndW_)/2;
					int buttonY_ = VIEW_H-wndH_-2;
					
					if (index_ == -1) {
						g.SetRenderMode(0, 128, 127);
					}
					rect_ = apdat_.DrawCommandButton01(g, LT("レベルアップ!!"), buttonX_, buttonY_, wndW_, wndH_);
					
					if (index_ == -1) {
						g.SetRenderMode(0, 255, 0);
					}else {
						// The enhance button shares touch id 35 and value 0x020000 with the equip
						// button elsewhere in this method, and is registered only when index_ is
						// not -1.
						surface.GameView.AddTouch(g, 35, rect_[0], rect_[1], rect_[2], rect_[3],
							0x020000, kairo.unity.surface.TouchOption.Create().Margin(0,0,0,0));
					}
					
					
				}else {
					
					
					//進化画面
					int comW_ = 42;
					int comH_ = 42;
					int spanW_ = comW_+2;
					
					// The evolution step is looked up from the equip data's shinkaPattern_ and the
					// equip's current shinka index. Its equip_ array lists the equipment ids
					// needed to evolve.
					int index_ = equip.GetShinkaIndex();
					data.EquipShinkaData data2_ = data.EquipShinkaData.GetCurrentData(data_.shinkaPattern_, index_);
					
					for(int i=0; i<data2_.equip_.Length; i++) {
						// Boxes are 42 wide on a 44 pitch and centred on VIEW_W. With VIEW_W 320
						// and 3 boxes, (320-132+2)/2 = 95, giving x 95, 139 and 183.
						int x_ = (VIEW_W - spanW_*data2_.equip_.Length + (spanW_-comW_))/2 + i*spanW_;
						int y_ = 140+(VIEW_H+22-240);
						data.EquipData data3_ = apdat_.equipData_[data2_.equip_[i]];
						// A fresh Equip is built from the data only so DrawEquipPanel can preview
						// it. It is not added to any list.
						game.Equip equip2_ = new game.Equip(data3_);
						int boxColor1_ = kairo.unity.ui.Graphics.GetColorOfRGB(75,175,234);
						int boxColor2_ = kairo.unity.ui.Graphics.GetColorOfRGB(147,235,252);
						
						rect_ = apdat_.DrawBoxCaption4(g, x_, y_, comW_, comH_, boxColor1_, boxColor2_);
						DrawEquipPanel(g, equip2_, rect_[0], rect_[1], rect_[2], rect_[3], false, false, false, false, false);
						
						//その進化素材となる子会社の装備品を既に装備している場合は矢印を表示しない
						bool kesu_ = false;
						// Scans every owned equip except the one being evolved (compared by
						// reference). When another one shares the required EquipData, kesu_ hides
						// the pointer arrow for that box.
						for(int j=0; j<apdat_.equips_.Size(); j++) {
							game.Equip equip3_ = apdat_.equips_.ElementAt(j);
							if (equip == equip3_) {
								continue;
							}
							if (equip3_.equipData_ == data3_) {
								kesu_ = true;
								break;
							}
						}
						
						if (!kesu_ && draw_/10%2==0) {
							apdat_.resCom_.seb[228].DrawFrame(g, rect_[0]+rect_[2]/2, rect_[1]+rect_[3]-10, apdat_.resCom_.img, 0, -1);
						}
					}
					
					// The caption blinks with loopCounter_. Japanese uses a 90-wide caption with
					// black-on-white text, and other languages use 150 wide with red-on-black.
					if (loopCounter_/10%2==0) {
						
						g.SetRenderMode(1, 128, 127);
						int w1_ = kairo.unity.util.Language.Japanese() ? 90 : 150;
						
						int[] rect1_ = apdat_.FillCaption(g, (VIEW_W-w1_)/2, 134+(VIEW_H+22-240), w1_, 12, main.AppData.COLOR_WHITE);
						g.SetRenderMode(0, 255, 0);
						int col1_ = kairo.unity.util.Language.Japanese() ? main.AppData.COLOR_BLACK : main.AppData.COLOR_RED;
						int col2_ = kairo.unity.util.Language.Japanese() ? main.AppData.COLOR_WHITE : main.AppData.COLOR_BLACK;
						
						main.AppData.DrawStringBold(g, LT("進化に必要な装備"), rect1_[0]+rect1_[2]/2, rect1_[1]+2+4, col1_, col2_, 34, 9, false);
					}
					
					wndW_ = KIGYOU_SKILL_LIST_W;
					wndH_ = 32;
					
					int buttonX_ = (WND_W-wndW_)/2;
					int buttonY_ = VIEW_H-wndH_-2;
					
					rect_ = apdat_.DrawGradationBox(g, buttonX_, buttonY_, wndW_, wndH_,
						kairo.unity.ui.Graphics.GetColorOfRGB(255,255,255), kairo.unity.ui.Graphics.GetColorOfRGB(91,226,255));
					// The evolve button is always touchable here. No level or material check gates
					// its AddTouch.
					surface.GameView.AddTouch(g, 35, rect_[0], rect_[1], rect_[2], rect_[3],
						0x020000, kairo.unity.surface.TouchOption.Create().Margin(0,0,0,0));
					
					
					
					main.AppData.DrawString(g, LT("レベルの最大"), rect_[0]+5, rect_[1]+3,
						main.AppData.COLOR_BLACK, 1, 10);
					apdat_.resCom_.seb[131].DrawFrame(g, rect_[0]+rect_[2]/2+10-1, rect_[1]+3, apdat_.resCom_.img, 2, -1);
					apdat_.DrawNumImage(g, 21, "", equip.level_, "", rect_[0]+rect_[2]/2+10+8, rect_[1]+3, 0, 2);
					
					apdat_.resCom_.seb[9].DrawFrame(g, rect_[0]+rect_[2]/2+30, rect_[1]+6, apdat_.resCom_.img, 1, -1);
					apdat_.resCom_.seb[131].DrawFrame(g, rect_[0]+rect_[2]/2-1+60, rect_[1]+3, apdat_.resCom_.img, 2, -1);
					// Shows the level cap before and after evolving as level_ and
					// level_+levelSpan_. For example, level 30 with levelSpan_ 10 reads 30 then
					// 40.
					apdat_.DrawNumImage(g, 21, "", equip.level_+equip.equipData_.levelSpan_, "", rect_[0]+rect_[2]/2+8+60, rect_[1]+3, 0, 2);
					
					main.AppData.DrawStringBold(g, LT("進化させる"), rect_[0]+rect_[2]/2, rect_[1]+rect_[3]-3, main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 66, false);
				}
				
				
				// The remodel button appears only for equipment with star_ above zero. Its touch
				// value 0x020000+100 keeps it distinct from the main button's 0x020000, although
				// both use id 35.
				if (equip.equipData_.star_ > 0) {
					rect_ = apdat_.DrawCommandButton01a(g, null, 4, VIEW_H-34, 67, 32, 
						kairo.unity.ui.Graphics.GetColorOfRGB(0,97,0), kairo.unity.ui.Graphics.GetColorOfRGB(0,141,0), kairo.unity.ui.Graphics.GetColorOfRGB(227,223,227), kairo.unity.ui.Graphics.GetColorOfRGB(221,244,221), kairo.unity.ui.Graphics.GetColorOfRGB(221,244,221));
					
					g.SetColor(main.AppData.COLOR_BLACK);
					g.DrawString(LT("改造する"), rect_[0]+rect_[2]/2, rect_[1]+3, 2);
					apdat_.resCom_.seb[106].DrawFrame(g, rect_[0]+rect_[2]/2-16, rect_[1]+15, apdat_.resCom_.img, 0, -1);
					apdat_.DrawNumImage(g, 20, "", data_.kaizouPoint_, "", rect_[0]+rect_[2]/2+1, rect_[1]+18, 0, 1);
					
					
					surface.GameView.AddTouch(g, 35, rect_[0], rect_[1], rect_[2], rect_[3], 0x020000+100);
				}
				
				
				if (ary1_.Size() > 1) {
					
					int arrowY_ = (VIEW_W-WND_W)/2+50;
					int arrowX_ = (VIEW_W-WND_W)/2+WND_W-50;
					
					surface.GameView.AddTouch(g, 34, arrowY_-loopCounter_%20/5, 80, apdat_.resInterface_.seb[7], 0, 16,
						kairo.unity.surface.TouchOption.Create(2).Margin(20,20,20,20));
					surface.GameView.AddTouch(g, 34, arrowX_+loopCounter_%20/5, 80, apdat_.resInterface_.seb[7], 1, 18,
						kairo.unity.surface.TouchOption.Create(2).Margin(20,20,20,20));
				}
				
				
				// When frame2_ is positive, the enhancement path draws no overlay and only calls
				// AddTouch(2). The evolution path draws the full celebration overlay first.
				if (!equip.kakusei_) {
					int titleW_ = WND_W;
					int titleH_ = 75;
					if (frame2_ > 0) {
						surface.GameView.AddTouch(2);
					}
					
				}else {
					
					int titleW_ = WND_W;
					int titleH_ = 130;
					
					if (frame2_ > 0) {
						
						// A white flash whose alpha is eased between 0 and 128 by frame2_ covers
						// the whole WND_W by VIEW_H area. The mode is reset right after.
						int a_ = kairo.unity.graph.Graph.Easing(0, 128, 10, frame2_, 0);
						
						g.SetRenderMode(1, a_, 255-a_);
						g.SetColor(main.AppData.COLOR_WHITE);
						g.FillRect(0,0, WND_W,VIEW_H);
						g.SetRenderMode(0, 255, 0);
						
						// A blue band 130 high grows in width from the centre, eased toward WND_W
						// by frame2_, with its own alpha fade and a gradient inside.
						int w_ = kairo.unity.graph.Graph.Easing(0, WND_W, 10, frame2_, 80);
						int x_ = (WND_W-w_)/2;
						int y_ = 40;
						
						int b_ = kairo.unity.graph.Graph.Easing(0, 255, 10, frame2_, 80);
						g.SetRenderMode(1, b_, 255-b_);
						g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(0,0,255));
						g.FillRect(x_,y_,w_,titleH_);
						main.AppData.DrawGradation(g, x_,y_+4,w_,titleH_-8, kairo.unity.ui.Graphics.GetColorOfRGB(255,255,255), kairo.unity.ui.Graphics.GetColorOfRGB(0,255,255));
						g.SetRenderMode(0, 255, 0);
						
						// The clip limits the title, panel and text window to the growing band.
						// PopClip must follow the last drawing in the band or the clip would leak
						// into later screens.
						g.ClipRect(x_,y_,w_,titleH_, true);
						int fontSize_ = kairo.unity.util.Language.Japanese() ? 36 : 24;
						main.AppData.DrawStringBold(g, LT("進化！"), WND_W/2, equipY_+equipH_/2, main.AppData.COLOR_WHITE, kairo.unity.ui.Graphics.GetColorOfRGB(34,177,76), 33, fontSize_, false);
						
						DrawEquipPanel(g, equip, equipX_, equipY_, equipW_, equipH_, false, true);
						
						int panelW_ = 280;
						int panelH_ = 25;
						int panelWMax_ = kairo.unity.graph.Graph.Easing(0, panelW_, 10, frame2_, 80);
						int panelXMax_ = (WND_W-panelWMax_)/2;
						// The text window also widens toward 280 as frame2_ grows. textLay_ is
						// drawn at its top-left corner.
						int[] rect2_ = rect_ = apdat_.DrawWindow04(g, panelXMax_, 132, panelWMax_, panelH_,
							main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, main.AppData.COLOR_BLACK, 0xff);
						g.SetColor(main.AppData.COLOR_WHITE);
						textLay_.Draw(g, rect2_[0],rect2_[1]);
						g.PopClip();
						
						
						
						surface.GameView.AddTouch(2);
					}
				}
				
			}else if (type_ == TYPE_ZENTAI) {
				
				
				// This screen paints the full view black first, so nothing behind the sub form
				// shows through.
				g.SetColor(main.AppData.COLOR_BLACK);
				g.FillRect(0,0, VIEW_W,VIEW_H);
				
				
				int evId2_ = eventIds_[0];
				resEvents_[evId2_].seb[0].DrawFrame(g, VIEW_W/2,  VIEW_H, resEvents_[evId2_].img, 0, -1);
				
				
				int[] rect_ = DrawFullTitle(g, LT("全体情報"), 100);
				
				int wndW_ = 232;
				int wndH_ = 182;
				
				// A command-button style panel is drawn with a null label and used purely as a
				// 232x182 frame. Its rectangle anchors everything below.
				int[] rect2_ = apdat_.DrawCommandButton01(g, (string)null, (VIEW_W-wndW_)/2, rect_[1]+rect_[3]+(VIEW_H+22-240)/2+2, wndW_, wndH_, 
					kairo.unity.ui.Graphics.GetColorOfRGB(77,77,77), kairo.unity.ui.Graphics.GetColorOfRGB(70,160,237), main.AppData.COLOR_WHITE, kairo.unity.ui.Graphics.GetColorOfRGB(217,235,251),  kairo.unity.ui.Graphics.GetColorOfRGB(194,223,249));
				
				//リーダー表示
				
				g.ClipRect(0,0,VIEW_W,rect2_[1]+6+12, true);
				// The clip set just before ends 18 pixels below the panel top, so the leader's
				// figure is cut off at that line.
				apdat_.GetOwn().DrawHuman(g, rect2_[0]+13, rect2_[1]+28, 21, 0);
				g.PopClip();
				
				
				g.SetColor(main.AppData.COLOR_BLUE);
				g.DrawString(system.friend.MyFriend.GetInstance().friSave_.strs[1].Get(), rect2_[0]+22,rect2_[1]+6);
				
				
				//ログイン数
				string str_ = "";
				// The login-day count comes from slot 4 of the save's long values. It is drawn
				// right-aligned at the panel's right edge minus 4.
				str_ = kairo.unity.util.StringUtil.Replace(LT("ﾛｸﾞｲﾝ日数 <0>日"), ""+apdat_.save_.lngs[4]);
				g.DrawString(str_, rect2_[0]+rect2_[2]-4,rect2_[1]+6, 4);
				
				// Page 0 shows rank, money, research points and four counts in a 64-high box. Any
				// other page_ shows eight counts in a 120-high box placed higher.
				if (page_ == 0) {
					
					//ランク、あと○○経験値
					int iconX_ = 55;
					int textRight_ = 55;
					
					// English moves the icons left, to 25, and pulls the right-aligned text in, to
					// 45 from the edge, to make room for longer labels.
					if (kairo.unity.util.Language.English()) {
						iconX_ = 25;
						textRight_ = 45;
					}
					
					
					g.SetColor(main.AppData.COLOR_BLACK);
					apdat_.resCom_.seb[90].DrawFrame(g, rect2_[0]+iconX_, rect2_[1]+24+1, apdat_.resCom_.img, 0, -1);
					// Reads the rank sprite's frame width from element 4 of GetSprite. The rank
					// number moves right by width minus 19, e.g. a 25-wide sprite pushes it 6
					// pixels.
					int[] rankParam = apdat_.resCom_.seb[90].GetSprite(0, 0);
					int rankParamW = rankParam[4];
					int rankParamW2 = rankParamW - 19;
					
					apdat_.DrawNumImage(g, 21, "", apdat_.GetRank(), "", rect2_[0]+iconX_+38+rankParamW2, rect2_[1]+24, 0, 4);
					str_ = kairo.unity.util.StringUtil.Replace(LT("ｱﾄ <0>"), main.AppData.CommaSeparate(apdat_.GetNextExp()));
					g.DrawString(str_, rect2_[0]+rect2_[2]-textRight_,rect2_[1]+24, 4);
					
					//所持金
					apdat_.resCom_.seb[92].DrawFrame(g, rect2_[0]+iconX_, rect2_[1]+24+15, apdat_.resCom_.img, 0, -1);
					// The money and research lines use a raw "<0>/<1>" pattern, so they are not
					// localised, unlike the other lines here.
					str_ = kairo.unity.util.StringUtil.Replace("<0>/<1>", main.AppData.CommaSeparate(apdat_.GetMoney())+"\t"+ main.AppData.CommaSeparate(apdat_.GetMoneyMax()));
					g.DrawString(str_, rect2_[0]+rect2_[2]-textRight_,rect2_[1]+24+15,4);
					
					//開発ポイント
					apdat_.resCom_.seb[50].DrawFrame(g, rect2_[0]+iconX_, rect2_[1]+24+30-2, apdat_.resCom_.img, 0, -1);
					str_ = kairo.unity.util.StringUtil.Replace("<0>/<1>", apdat_.GetResearchPoint()+"\t"+apdat_.GetResearchPointMax());
					g.DrawString(str_, rect2_[0]+rect2_[2]-textRight_,rect2_[1]+24+30,4);
					
					int wndW2_ = rect2_[2]-30;
					int wndH2_ = 64;
					int[] rect4_ = apdat_.DrawBoxCaption3(g, rect2_[0]+(rect2_[2]-wndW2_)/2, rect2_[1]+70, wndW2_, wndH2_, kairo.unity.ui.Graphics.GetColorOfRGB(199,221,238), kairo.unity.ui.Graphics.GetColorOfRGB(233,255,253));
					
					g.SetColor(main.AppData.COLOR_BLUE);
					int y_ = rect4_[1]+5;
					g.DrawString(LT("隊員の数"), rect4_[0]+6,y_);
					g.DrawString(LT("施設の数"), rect4_[0]+6,y_+14);
					g.DrawString(LT("ﾌﾚﾝﾄﾞの最大滞在人数"), rect4_[0]+6,y_+28);
					g.DrawString(LT("倒した敵の数"), rect4_[0]+6,y_+42);
					
					
					
					g.SetColor(main.AppData.COLOR_BLACK);
					str_ = kairo.unity.util.StringUtil.Replace(LT("<0>人"), ""+apdat_.GetResidentList().Size());
					g.DrawString(str_, rect4_[0]+rect4_[2]-6,y_, 4);
					
					str_ = kairo.unity.util.StringUtil.Replace(LT("<0>個"), ""+apdat_.GetBuildingList().Size());
					g.DrawString(str_, rect4_[0]+rect4_[2]-6,y_+14, 4);
					
					int n1_ = 0;
					// Sums level_ over every non-null syumiData_ entry. That sum is shown as the
					// friend-stay count.
					for(int i=0; i<apdat_.syumiData_.Length; i++) {
						if (apdat_.syumiData_[i] == null) {
							continue;
						}
						n1_ += apdat_.syumiData_[i].level_;
					}
					str_ = kairo.unity.util.StringUtil.Replace(LT("<0>人"), ""+n1_);
					g.DrawString(str_, rect4_[0]+rect4_[2]-6,y_+28, 4);
					
					str_ = kairo.unity.util.StringUtil.Replace(LT("<0>体"), ""+apdat_.save_.ints[36]);
					g.DrawString(str_, rect4_[0]+rect4_[2]-6,y_+42, 4);
					
				}else {
					
					int wndW2_ = rect2_[2]-30;
					int wndH2_ = 120;
					int[] rect4_ = apdat_.DrawBoxCaption3(g, rect2_[0]+(rect2_[2]-wndW2_)/2, rect2_[1]+19, wndW2_, wndH2_, kairo.unity.ui.Graphics.GetColorOfRGB(199,221,238), kairo.unity.ui.Graphics.GetColorOfRGB(233,255,253));
					
					g.SetColor(main.AppData.COLOR_BLUE);
					int y_ = rect4_[1]+5;
					
					g.DrawString(LT("子会社の数"), rect4_[0]+6,y_);
					g.DrawString(LT("発見したスーツの数"), rect4_[0]+6,y_+14);
					g.DrawString(LT("発見した素材の数"), rect4_[0]+6,y_+28);
					g.DrawString(LT("発見した商品の数"), rect4_[0]+6,y_+42);
					g.DrawString(LT("収穫した回数"), rect4_[0]+6,y_+56);
					g.DrawString(LT("ﾌﾚﾝﾄﾞを招待した回数"), rect4_[0]+6,y_+70);
					g.DrawString(LT("ﾌﾚﾝﾄﾞのﾁｰﾑに入隊した回数"), rect4_[0]+6,y_+84);
					g.DrawString(LT("ﾌﾚﾝﾄﾞに使われた回数"), rect4_[0]+6,y_+98);
					
					
					g.SetColor(main.AppData.COLOR_BLACK);
					str_ = kairo.unity.util.StringUtil.Replace(LT("<0>社"), java.lang.JString.ValueOf(apdat_.GetKogaisyaList().Size()));
					g.DrawString(str_, rect4_[0]+rect4_[2]-6,y_, 4);
					
					int n1_ = 0;
					// Counts equipment entries that are non-null, have type_ 0 and have state_ 1.
					// Entries of any other type or state are skipped.
					for(int i=0; i<apdat_.equipData_.Length; i++) {
						if (apdat_.equipData_[i] == null) {
							continue;
						}
						if (apdat_.equipData_[i].type_ != 0) {
							continue;
						}
						if (apdat_.equipData_[i].state_ != 1) {
							continue;
						}
						n1_++;
					}
					
					str_ = kairo.unity.util.StringUtil.Replace(LT("<0>体"), java.lang.JString.ValueOf(n1_));
					g.DrawString(str_, rect4_[0]+rect4_[2]-6,y_+14, 4);
					
					n1_ = 0;
					// Materials and products are counted the same way, by non-null entries with
					// state_ 1, without a type filter.
					for(int i=0; i<apdat_.sozaiData_.Length; i++) {
						if (apdat_.sozaiData_[i] == null) {
							continue;
						}
						if (apdat_.sozaiData_[i].state_ != 1) {
							continue;
						}
						n1_++;
					}
					
					str_ = kairo.unity.util.StringUtil.Replace(LT("<0>個"), java.lang.JString.ValueOf(n1_));
					g.DrawString(str_, rect4_[0]+rect4_[2]-6,y_+28, 4);
					
					n1_ = 0;
					for(int i=0; i<apdat_.syouhinData_.Length; i++) {
						if (apdat_.syouhinData_[i] == null) {
							continue;
						}
						if (apdat_.syouhinData_[i].state_ != 1) {
							continue;
						}
						n1_++;
					}
					str_ = kairo.unity.util.StringUtil.Replace(LT("<0>個"), java.lang.JString.ValueOf(n1_));
					g.DrawString(str_, rect4_[0]+rect4_[2]-6,y_+42, 4);
					
					// The last four counts come straight from save ints slots 38, 37, 39 and 40,
					// in that row order.
					str_ = kairo.unity.util.StringUtil.Replace(LT("<0>回"), java.lang.JString.ValueOf(apdat_.save_.ints[38]));
					g.DrawString(str_, rect4_[0]+rect4_[2]-6,y_+56, 4);
					
					str_ = kairo.unity.util.StringUtil.Replace(LT("<0>回"), java.lang.JString.ValueOf(apdat_.save_.ints[37]));
					g.DrawString(str_, rect4_[0]+rect4_[2]-6,y_+70, 4);
					
					str_ = kairo.unity.util.StringUtil.Replace(LT("<0>回"), java.lang.JString.ValueOf(apdat_.save_.ints[39]));
					g.DrawString(str_, rect4_[0]+rect4_[2]-6,y_+84, 4);
					
					str_ = kairo.unity.util.StringUtil.Replace(LT("<0>回"), java.lang.JString.ValueOf(apdat_.save_.ints[40]));
					g.DrawString(str_, rect4_[0]+rect4_[2]-6,y_+98, 4);
				}
				
				
				
				int buiSpanW_ = 70;
				int buiSpanH_ = 17;
				int buiY_ = rect2_[1]+142;
				int buiX_ = rect2_[0]+14;
				
				
				// Five cells are laid out three per row: i%3 gives the column and i/3 the row.
				// Cell 3 therefore lands at (buiX_, buiY_+17), and cell 4 at 70 pixels right of
				// that.
				for(int i=0; i<5; i++) {
					
					int n1_ = i%3;
					int n2_ = i/3;
					
					int x_ = buiX_ + n1_*buiSpanW_;
					int y_ = buiY_ + n2_*buiSpanH_;
					
					// Japanese draws the parameter name beside each icon. Other languages draw an
					// aqua outline around the cell instead, and no name.
					if (kairo.unity.util.Language.Japanese()) {
						apdat_.resCom_.seb[165].DrawFrame(g, x_, y_, apdat_.resCom_.img, i, -1);
						main.AppData.DrawString(g, data.ChipModel.PARAM_DETAIL_NAME[i], x_+14,y_+2, main.AppData.COLOR_BLACK, 1, 10);
						apdat_.DrawNumImage(g, 21, "", apdat_.GetBuildParamAll(i), "", x_+60, y_+2, 0, 4);
					}else {
						main.AppData.DrawRect(g,x_-2,y_-2,buiSpanW_,buiSpanH_, main.AppData.COLOR_AQUA);
						apdat_.resCom_.seb[165].DrawFrame(g, x_, y_, apdat_.resCom_.img, i, -1);
						apdat_.DrawNumImage(g, 21, "", apdat_.GetBuildParamAll(i), "", x_+60, y_+2, 0, 4);
					}
					
				}
				
				
				
				// Page 0 shows only a right arrow and other pages only a left arrow, both with
				// touch id 39. This implies two pages.
				if (page_ == 0) {
					surface.GameView.AddTouch(g, 39, VIEW_W-40+loopCounter_%20/5, VIEW_H/2, apdat_.resInterface_.seb[9], 1, 18,
						kairo.unity.surface.TouchOption.Create(4).Margin(20,20,20,20));
				}else {
					surface.GameView.AddTouch(g, 39, 40+loopCounter_%20/5, VIEW_H/2, apdat_.resInterface_.seb[9], 0, 16,
						kairo.unity.surface.TouchOption.Create(4).Margin(20,20,20,20));
				}
				
			}else if (type_ == TYPE_ITEM_SHOP) {
				
				// A tabbed shop. page_ picks the tab, and ary1_ at page_ is that tab's vector of
				// ItemData. value2_ 0 means browsing, and value2_ 1 shows the purchase popup.
				int evId_ = eventIds_[0];
				
				
				int[] rect1_ = DrawFullWindow(g, LT("アイテムショップ"), 104);
				// Save ints[6] bit 0x0800 unlocks tab 0. The same check greys that tab, hides its
				// label behind question marks and withholds its touch area below.
				if (kairo.unity.util.BitUtil.Check(apdat_.save_.ints[6], 0x0800)) {
					apdat_.resCom_.seb[51].DrawFrame(g, VIEW_W/2+52+6,26+1, apdat_.resCom_.img, 0, -1);
				}
				
				java.util.Vector vec_ = (java.util.Vector)ary1_.ElementAt(page_);
				
				int wndW_ = 244;
				int wndH_ = listViewH_+6;
				
				// uu is the list box width and uu2 the 34-high description box drawn under the
				// list.
				int uu = wndW_;
				int uu2 = 34;
				
				int rectX_ = (VIEW_W-wndW_)/2;
				int rectW_ = 64;
				int listX_ = (VIEW_W-wndW_)/2+10;
				
				// Views 320 wide or narrower shift the list and box 22 pixels left.
				if (VIEW_W <= 320) {
					listX_ -= 22;
					rectX_ -= 22;
				}
				
				int numMax_ = numMaxViewH_;
				int listCol_ = 1;
				
				// Each tab is half the box width, 122 pixels. Tab tops sit at y2_ = 64-30 = 34,
				// and unselected tabs are lowered by 4.
				int n1_ = uu/2;
				int n2_ = 30;
				
				int x2_ = n1_;
				int y2_ = rectW_-n2_;
				
				// The first pass draws tab backs 40 high in reverse index order, so lower-index
				// tabs overlap higher ones. The main box drawn next at y 61 then covers their
				// lower part.
				for(int i=data.ItemData.KOUNYUUTYPE_SHOP_TEXT.Length-1; i>=0; i--) {
					
					int x3_ = listX_+n1_*i-10;
					int y3_ = y2_;
					
					if (i != page_) {
						y3_ += 4;
					}
					
					int col1_ = 0xffffff;
					int col2_ = 0xffffff;
					int col3_ = kairo.unity.ui.Graphics.GetColorOfRGB(255,247,198);
					int col4_ = col3_;
					
					int w2_ = n1_;
					int h2_ = n2_+10;
					
					if (i == 0 && !kairo.unity.util.BitUtil.Check(apdat_.save_.ints[6], 0x0800)) {
						g.SetRenderMode(0, 128, 127);
					}
					
					// The grey mode is set just before this box and reset just after it, only for
					// the locked tab 0.
					int[] tabRect_ = apdat_.DrawArcBox(g, x3_, y3_, w2_, h2_, kairo.unity.ui.Graphics.GetColorOfRGB(0,0,0), kairo.unity.ui.Graphics.GetColorOfRGB(255,255,255), col3_, col4_);
					
					if (i == 0 && !kairo.unity.util.BitUtil.Check(apdat_.save_.ints[6], 0x0800)) {
						g.SetRenderMode(0, 255, 0);
					}
					
				}
				
				
				int[] rect2_ = apdat_.DrawArcBox(g, rectX_, 61, wndW_, wndH_, 
					main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, kairo.unity.ui.Graphics.GetColorOfRGB(255,247,198), kairo.unity.ui.Graphics.GetColorOfRGB(255,247,198));
				
				// The second pass runs after the main box. It redraws the selected tab, adds touch
				// areas and draws the labels.
				for(int i=data.ItemData.KOUNYUUTYPE_SHOP_TEXT.Length-1; i>=0; i--) {
					
					int x3_ = listX_+n1_*i-10;
					int y3_ = y2_;
					
					if (i != page_) {
						y3_ += 4;
					}
					
					int col1_ = 0xffffff;
					int col2_ = 0xffffff;
					int col3_ = kairo.unity.ui.Graphics.GetColorOfRGB(255,247,198);
					int col4_ = col3_;
					int w2_ = n1_;
					int h2_ = n2_;
					int[] rect3_ = new int[]{x3_, y3_, w2_, h2_};
					
					// The selected tab is redrawn clipped to its upper 29 pixels over the box
					// edge, so it appears joined to the box. Tabs after the first are inset by a
					// pixel on the left.
					if (i == page_) {
						int tWndX_ = x3_;
						int tWndY_ = y3_;
						int tWndW_ = w2_-1;
						int tWndH_ = h2_-1;
						if (i != 0) {
							tWndX_ += 1;
							tWndW_ -= 1;
						}
						
						g.ClipRect(tWndX_, tWndY_, tWndW_, tWndH_, true);
						apdat_.DrawArcBox(g, x3_, y3_, w2_, h2_+10, kairo.unity.ui.Graphics.GetColorOfRGB(58,41,25), kairo.unity.ui.Graphics.GetColorOfRGB(255,255,255), col3_, col4_);
						g.PopClip();
					}
					
					// Tab touches use id 37 with value 0x0e0000 | i, so the tab index travels in
					// the low bits. They are added only while browsing and while no drag on id 17
					// is in progress.
					if (value2_ == 0 && !view_.CheckFirstTouch(17)) {
						if (!(i == 0 && !kairo.unity.util.BitUtil.Check(apdat_.save_.ints[6], 0x0800))) {
							surface.GameView.AddTouch(g, 37, rect3_[0], rect3_[1], rect3_[2], rect3_[3], 0x0e0000 | i,
							kairo.unity.surface.TouchOption.Create().Margin(0,0,0,0));
						}
					}
					
					if (i== 0) {
						g.SetColor(main.AppData.COLOR_WHITE);
						if (!kairo.unity.util.BitUtil.Check(apdat_.save_.ints[6], 0x0800)) {
							main.AppData.DrawStringBold(g, "？？？？", rect3_[0]+rect3_[2]/2, rect3_[1]+rect3_[3]/2, kairo.unity.ui.Graphics.GetColorOfRGB(32,99,210), main.AppData.COLOR_WHITE, 34, false);
							
						}else {
							main.AppData.DrawStringBold(g, data.ItemData.KOUNYUUTYPE_SHOP_TEXT[i], rect3_[0]+rect3_[2]/2, rect3_[1]+rect3_[3]/2, kairo.unity.ui.Graphics.GetColorOfRGB(32,99,210), main.AppData.COLOR_WHITE, 34, false);
							
						}
					}else {
						main.AppData.DrawStringBold(g, data.ItemData.KOUNYUUTYPE_SHOP_TEXT[i], rect3_[0]+rect3_[2]/2, rect3_[1]+rect3_[3]/2,
							kairo.unity.ui.Graphics.GetColorOfRGB(210,68,12), kairo.unity.ui.Graphics.GetColorOfRGB(246,255,0), 34, false);
					}
					
					// With tab 0 unlocked, each tab gets a corner decoration clipped to 7 pixels
					// above its bottom. The non-first tabs also get a blinking event sprite that
					// alternates every 10 update_ ticks.
					if (kairo.unity.util.BitUtil.Check(apdat_.save_.ints[6], 0x0800)) {
						if (i == 0) {
							g.ClipRect(0,0,VIEW_W,rect3_[1]+rect3_[3]-7, true);
							apdat_.resCom_.seb[51].DrawFrame(g, rect3_[0]+rect3_[2]-18,rect3_[1]+rect3_[3], apdat_.resCom_.img, 0, -1);
							g.PopClip();
						}else {
							g.ClipRect(0,0,VIEW_W,rect3_[1]+rect3_[3]-7, true);
							apdat_.characters_[46].Draw(g, rect3_[0]+rect3_[2]-18, rect3_[1]+rect3_[3], 22, 0);
							g.PopClip();
							resEvents_[evId_].seb[0].DrawFrame(g, rect3_[0]+rect3_[2]-4, rect3_[1]-4, resEvents_[evId_].img, (update_/10)%2, -1);
						}
					}
				}
				// ScrollList receives the row pitch of 57 and one list column before the scrollbar
				// and list rows read touchScroll_ and scrollValue_.
				ScrollList(57, listCol_, false, false);
				
				int barMarginX_ = 0;
				
				int wk = listViewH_;
				int mk = GetLinesNum();
				// The scroll content height is the row count times 58, minus 1. For example, 5
				// rows give 289, against a visible height of listViewH_.
				int qk = mk*58 - 1;
				apdat_.DrawVerticalScroll00(g, listX_+219+1, rectW_, 8, wk+barMarginX_, -touchScroll_, qk, wk);
				
				g.ClipRect(0,rectW_,VIEW_W,listViewH_, true);
				
				
				
				// While a drag on id 17 is active, its area becomes 2000x2000 around the origin,
				// so the drag keeps tracking outside the list. Otherwise drags start only inside
				// the list viewport.
				if (value2_ == 0) {
					if (view_.CheckFirstTouch(17)) {
						surface.GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0, kairo.unity.surface.TouchOption.Drag().Flag(0x20));
					}else {
						surface.GameView.AddTouch(g, 17, listX_, rectW_, VIEW_W, wk, 0, kairo.unity.surface.TouchOption.Drag().Flag(1));
					}
				}
				
				
				for(int i=0; i<numElements_; i++) {
					
					// Rows more than one above scrollValue_, or more than one past the visible
					// count, are skipped, so the per-item drawing cost follows the viewport size.
					if (i/numMaxViewW_ < scrollValue_-1) {
						continue;
					}
					if (i/numMaxViewW_ > scrollValue_+numMaxViewH_+1) {
						continue;
					}
					
					
					// Cells are 73 wide and 58 tall. For example, with numMaxViewW_ 3, item 4 sits
					// in column 1 and row 1, at listX_+73 and rectW_+58 plus the scroll offset.
					int x_ = listX_ + (i%numMaxViewW_)*73;
					int y_ = rectW_ + (i/numMaxViewW_)*58 + touchScroll_;
					
					data.ItemData data_ = (data.ItemData)vec_.ElementAt(i);
					
					g.SetColor(179,132,66);
					g.FillRect(x_+1,y_+1, 71,57);
					
					int[] rect3_ = apdat_.FillCaption2(g, x_, y_, 71, 57, kairo.unity.ui.Graphics.GetColorOfRGB(255,255,66), kairo.unity.ui.Graphics.GetColorOfRGB(255,206,49));
					
					g.SetColor(231,156,65);
					g.FillRect(rect3_[0]+2, rect3_[1]+2,rect3_[2]-4,39);
					
					
					// Items with a chip_ are drawn clipped to the icon area. Items with chip_ -1
					// draw unclipped.
					if (data_.chip_ == -1) {
						data_.Draw(g, rect3_[0]+(rect3_[2]-36)/2, rect3_[1]+3);
					}else {
						g.ClipRect(rect3_[0]+2+1, rect3_[1]+2+1, rect3_[2]-4-2, 37, true);
						data_.Draw(g, rect3_[0]+(rect3_[2]-36)/2, rect3_[1]+3);
						g.PopClip();
					}
					
					
					//アイテムの持ち数
					int ss = 51;
					// Items with chip_ -1 show stock_ at a fixed offset. Others show buyNum_
					// right-aligned.
					if (data_.chip_ == -1) {
						apdat_.DrawNumImage(g, ss, main.AppData.NUM_MUL, data_.stock_, "", rect3_[0]+47, rect3_[1]+3, 0, 1);
					}else {
						apdat_.DrawNumImage(g, ss, main.AppData.NUM_MUL, data_.buyNum_, "", rect3_[0]+rect3_[2]-4, rect3_[1]+3, 0, 4);
					}
					
					//アイテムの値段
					if (data_.kounyuuType_ == 2) {
						//課金アイテムは価格をストアから取得する
						for(int j=0; j<apdat_.salesItem_.Size(); j++) {
							system.billing.ui.BillingItem billingItem_ = apdat_.salesItem_.ElementAt(j);
							
							// Price text comes from the first billing item whose product id
							// contains this item's productId_. If none matches, no price is drawn.
							if (data_.productId_ != null && billingItem_.GetProductId().Contains(data_.productId_)) {
								main.AppData.DrawStringBold(g, billingItem_.GetPrice(), rect3_[0]+rect3_[2]/2, rect3_[1]+44, main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 2, 10, false);
								break;
							}
						}
						
						// The red sold-out label is drawn when flag 0x02000000 is set and
						// GetStock() is nonzero.
						if (data_.Check(0x02000000) && data_.GetStock() != 0) {
							main.AppData.DrawStringBold(g, LT("売り切れ"), rect3_[0]+rect3_[2]/2, rect3_[1]+0, main.AppData.COLOR_RED, main.AppData.COLOR_WHITE, 2, 10, false);
						}
						
					}else {
						// Purchase type 0 prices turn to style 9 when the player's money is below
						// the price. Types 0 and 1 each get their own currency icon left of the
						// digits.
						int nn = 4;
						if (data_.kounyuuType_ == 0 && apdat_.GetMoney() < data_.price_) {
							nn = 9;
						}
						
						int priceX_ = apdat_.DrawNumImage(g, nn, "", data_.price_, "", rect3_[0]+8+rect3_[2]/2, rect3_[1]+44, 0, 2);
						if (data_.kounyuuType_ == 0) {
							apdat_.resCom_.seb[92].DrawFrame(g, priceX_-18, rect3_[1]+43, apdat_.resCom_.img, 0, -1);
						}
						if (data_.kounyuuType_ == 1) {
							apdat_.resCom_.seb[93].DrawFrame(g, priceX_-18, rect3_[1]+43-2, apdat_.resCom_.img, 0, -1);
						}
					}
					
					// Swaps the list clip for one starting at the tab row, so the selection marker
					// can rise above the list. The list clip is pushed again, so the loop always
					// ends with exactly one list clip for the PopClip after it.
					g.PopClip();
					
					g.ClipRect(0,y2_,VIEW_W,VIEW_H-y2_, true);
					if (select_ == i) {
						apdat_.resCom_.seb[19].DrawFrame(g, rect3_[0]+rect3_[2]/2, rect3_[1]+3, apdat_.resCom_.img, 0, -1);
					}
					g.PopClip();
					g.ClipRect(0,rectW_,VIEW_W,listViewH_, true);
					
					if (value2_ == 0) {
						// Item touches use id 21 with value 0x020000, and are added only while
						// browsing.
						AddScrollListTouch(g, x_, y_, 71, 57, rectW_, wk, i, 21, 0x020000);
					}
				}
				
				g.PopClip();
				
				int[] rect2_2 = apdat_.DrawBoxCaption2(g, rect2_[0], rect2_[1]+rect2_[3]+1, uu, uu2, main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE);
				
				if (select_ != -1) {
					data.ItemData data_ = (data.ItemData)vec_.ElementAt(select_);
					
					// Flag 0x04000000 items show only the explanation across the whole box. Other
					// items show the name in blue above the explanation.
					if (data_.Check(0x04000000)) {
						kairo.unity.ui.TextLayout.Draw(g, data_.explain_, rect2_2[0]+4, rect2_2[1]+4, rect2_2[2]-8, rect2_2[3]-8, main.AppData.COLOR_BLACK, 3, 1);
					}else {
						kairo.unity.ui.TextLayout.Draw(g, data_.name_, rect2_2[0]+10, rect2_2[1]+4, rect2_2[2]-10, 12, main.AppData.COLOR_BLUE,0, 1);
						kairo.unity.ui.TextLayout.Draw(g, data_.explain_, rect2_2[0]+10, rect2_2[1]+19, rect2_2[2]-20, 12, main.AppData.COLOR_BLACK, 0, 1);
					}
				}
				
				if (value2_ == 1) {
					// The purchase popup slides up from 10 pixels lower and fades in from alpha
					// 32, both eased by frame_.
					int spanY_ = kairo.unity.graph.Graph.Easing(10, 0, 10, frame_, 80);
					int a_ = kairo.unity.graph.Graph.Easing(32, 255, 10, frame_, 80);
					
					data.ItemData data_ = (data.ItemData)vec_.ElementAt(select_);
					
					if (a_ != 255) {
						g.SetRenderMode(1, a_, 255-a_);
					}
					
					rect1_ = apdat_.FillCaption2(g, (VIEW_W-270)/2, spanY_+rect1_[1]+rect1_[3]+(VIEW_H-(rect1_[1]+rect1_[3])-50)/2, 270, 50, kairo.unity.ui.Graphics.GetColorOfRGB(198,231,255), kairo.unity.ui.Graphics.GetColorOfRGB(33,90,132));
					apdat_.resCom_.seb[161].DrawFrame(g, rect1_[0]+20, rect1_[1]+7, apdat_.resCom_.img, data_.icon_, -1);
					g.SetColor(198, 231, 255);
					g.DrawString(LT("アイテムを購入しました"), rect1_[0]+155, rect1_[1]+rect1_[3]/2, 34);
					
					if (a_ != 255) {
						g.SetRenderMode(0, 255, 0);
					}
					
					// Once frame_ reaches 10, a prompt sprite appears and the whole screen becomes
					// touchable via AddTouch(2).
					if (frame_ >= 10) {
						apdat_.resCom_.seb[8].Draw(g, rect1_[0]+rect1_[2]-10, rect1_[1]+rect1_[3]-10, apdat_.resCom_.img, -1);
						surface.GameView.AddTouch(2);
					}
				}
						
			}else if (type_ == TYPE_GET_SOUBI || type_ == TYPE_SOUBI_LEVEL_UP) {
				
				// Nine stage counters are derived from frame_ with stage numbers 0 to 8. Later
				// code starts each piece of the animation when its counter turns positive.
				int fm_frame_ = GetAnimationFrame(frame_, 10, 0);
				int value1a_frame_ = GetAnimationFrame(frame_, 10, 1);
				int add1_frame_ = GetAnimationFrame(frame_, 10, 2);
				int add2_frame_ = GetAnimationFrame(frame_, 10, 3);
				int add3_frame_ = GetAnimationFrame(frame_, 10, 4);
				int add4_frame_ = GetAnimationFrame(frame_, 10, 5);
				int add5_frame_ = GetAnimationFrame(frame_, 10, 6);
				
				int kai1_frame_ = GetAnimationFrame(frame_, 10, 7);
				int kai2_frame_ = GetAnimationFrame(frame_, 10, 8);
				
				// The origin is moved to 0,0 so the wash covers the whole game area. The finally
				// block restores the old origin even if drawing throws.
				int originX_ = g.GetOriginX();
				int originY_ = g.GetOriginY();
				try {
					g.SetOrigin(0f, 0f);
					if (is_picture_mode) {
						g.SetColor(255, 255, 255);
						g.SetRenderMode(1, 212,43);
						g.FillRect(0.0f, 0.0f, view_.GetGameWidth(), view_.GetGameHeight());
						g.SetRenderMode(0, 255, 0);
					}
				}finally {
					g.SetOrigin(originX_, originY_);
				}
				
				// English widens the dialog by 54. Half of that, 27, shifts the equip panel so it
				// stays balanced inside.
				int wndW_ = DLGID_TICKET;
				int wndH_ = KIGYOU_SKILL_LIST_W;
				
				int n3 = 0;
				
				if (kairo.unity.util.Language.English()) {
					n3 = 54;
					wndW_ += n3;
				}
				
				int windowX_ = (WND_W - wndW_)/2;
				int windowY_ = (VIEW_H-wndH_)/2;
				// The dialog slides up 10 pixels and fades in with frame_. The non-default render
				// mode set here is undone only after the message line.
				windowY_ += kairo.unity.graph.Graph.Easing(10, 0, 10, frame_, 80);
				
				int alpha_ = kairo.unity.graph.Graph.Easing(0, 255, 10, frame_, 80);
				if (alpha_ != 255) {
					g.SetRenderMode(1, alpha_, 255-alpha_);
				}
				
				int[] rect_ = apdat_.FillCaption3(g, windowX_,windowY_, wndW_, wndH_, main.AppData.COLOR_BLUE, main.AppData.COLOR_WHITE, kairo.unity.ui.Graphics.GetColorOfRGB(199,221,238));
				
				g.SetColor(92, 157, 197);
				g.FillRect(rect_[0]+2,rect_[1]+14,rect_[2]-4,15);
				
				g.SetColor(172,204,206);
				g.FillRect(rect_[0]+2,rect_[1]+rect_[3]-61,rect_[2]-4,59);
				
				
				g.SetColor(main.AppData.COLOR_BLACK);
				g.DrawString(equip_.equipData_.name_, rect_[0]+rect_[2]/2,rect_[1]+15, 2);
				
				int comW_ = 64;
				int comH_ = 64;
				
				int[] rect1_ = DrawEquipPanel(g, equip_, rect_[0]+16+n3/2, rect_[1]+30, comW_, comH_, false, false, true, true, true, false, true);
				
				apdat_.DrawTitleBar01(g, rect_[0]+rect_[2]/2, rect_[1]-16, null);
				
				// Level-up shows its own header sprite. Equipment gain shows a different one plus
				// either a blinking new mark for new_ data or, when value3_ is above 1, a count
				// badge.
				if (type_ == TYPE_SOUBI_LEVEL_UP) {
					apdat_.resInterface_.seb[52].DrawFrame(g, rect_[0]+rect_[2]/2, rect_[1]-16-1-4, apdat_.resInterface_.img, 0, -1);
				}else {
					
					apdat_.resCom_.seb[88].DrawFrame(g, rect_[0]+rect_[2]/2, rect_[1]-16-1, apdat_.resCom_.img, 1, -1);
					if (equip_.equipData_.new_) {
						if (loopCounter_/10%2==0) {
							apdat_.resCom_.seb[89].DrawFrame(g, rect_[0]-5,rect_[1]+11, apdat_.resCom_.img, 0, -1);
						}
					}else if (value3_ > 1) {
						int evId3_ = eventIds_[0];
						resEvents_[evId3_].seb[20].DrawFrame(g, rect_[0]-18,rect_[1]+4, resEvents_[evId3_].img, 0, -1);
						
						if (main.AppData.IsChineseStyle()) {
							// The Chinese-style layout left-aligns the badge count 6 pixels
							// further right, while other layouts right-align it.
							apdat_.DrawNumImage(g, 20, "", value3_, "", rect_[0]-18+25+6,rect_[1]+4+11, 0, 2);
						}else {
							apdat_.DrawNumImage(g, 20, "", value3_, "", rect_[0]-18+25,rect_[1]+4+11, 0, 4);
						}
						
					}
				}
				
				int x_ = apdat_.DrawNumImage(g, 21, "", equip_.level_, "", rect_[0]+rect_[2]-16, rect_[1]+16, 0, 4);
				apdat_.resCom_.seb[131].DrawFrame(g, x_-16-1, rect_[1]+16, apdat_.resCom_.img, 0, -1);
				
				if (equip_.level_ >= equip_.equipData_.levelLimit_ && loopCounter_/10%2==0) {
					apdat_.resCom_.seb[121].DrawFrame(g, rect_[0]+rect_[2]-13-20-2, rect_[1]+16+3, apdat_.resCom_.img, 0, -1);
				}
				
				// A "+1" pops beside the level during the level-up stage. Its vertical offset
				// comes from a quadratic of the stage counter, clamped at 4.
				if (type_ == TYPE_SOUBI_LEVEL_UP && add1_frame_ > 0) {
					int n1_ = (int)main.AppData.QuadraticFunction(1, main.AppData.ClampMax(add1_frame_, 4), 2, -4);
					apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, 1, "", rect_[0]+rect_[2]-16+4, rect_[1]+16+n1_, 0, 1);
				}
				
				
				// Flag 0x02 equipment shows a star rank. When value2_ is 1, a "+1" pops beside it
				// as well.
				if (equip_.equipData_.Check(0x02)) {
					
					apdat_.resCom_.seb[199].DrawFrame(g, rect1_[0]+rect1_[2]+10, rect1_[1], apdat_.resCom_.img, 4, -1);
					
					int n1_ = apdat_.DrawNumImage(g, 20, "", equip_.equipData_.star_, "", rect_[0]+rect_[2]-16, rect1_[1]+1, 0, 4);
					apdat_.resCom_.seb[71].DrawFrame(g, n1_-12, rect1_[1], apdat_.resCom_.img, 1, -1);
					
					if ((value2_ == 1) && add1_frame_ > 0) {
						int n2_ = (int)main.AppData.QuadraticFunction(1, main.AppData.ClampMax(add1_frame_, 4), 2, -4);
						apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, 1, "", rect_[0]+rect_[2]-16+4, rect1_[1]+1+n2_, 0, 1);
					}
					
				}
				
				// Four stat rows, 13 pixels apart, to the right of the panel.
				for(int i=0; i<4; i++) {
					int x2_ = rect1_[0]+rect1_[2]+10;
					int y2_ = rect1_[1]+(i+1)*13;
					apdat_.resCom_.seb[164].DrawFrame(g, x2_, y2_+1, apdat_.resCom_.img, i, -1);
					
					g.SetColor(main.AppData.COLOR_BLACK);
					apdat_.resCom_.seb[132].DrawFrame(g, x2_+12, y2_, apdat_.resCom_.img, i, -1);
					int n1_ = equip_.GetParam(i);
					
					// In level-up or value2_ 1 mode, a row shows the old list1_ value until its
					// own stage starts, then eases from that value to the current one.
					if ( (value2_ == 1) || type_ == TYPE_SOUBI_LEVEL_UP) {
						if (i == 0 && add2_frame_ > 0) {
							n1_ = kairo.unity.graph.Graph.Easing(list1_[i], n1_, 10, add2_frame_, 0);
						}else if (i == 1 && add3_frame_ > 0) {
							n1_ = kairo.unity.graph.Graph.Easing(list1_[i], n1_, 10, add3_frame_, 0);
						}else if (i == 2 && add4_frame_ > 0) {
							n1_ = kairo.unity.graph.Graph.Easing(list1_[i], n1_, 10, add4_frame_, 0);
						}else if (i == 3 && add5_frame_ > 0) {
							n1_ = kairo.unity.graph.Graph.Easing(list1_[i], n1_, 10, add5_frame_, 0);
						}else {
							n1_ = list1_[i];
						}
					}
					apdat_.DrawNumImage(g, 20, "", n1_, "", rect_[0]+rect_[2]-16, y2_+1, 0, 4);
					
					if ( (value2_ == 1) || type_ == TYPE_SOUBI_LEVEL_UP) {
						
						// The pop-up gain is the gacha bonus for value2_ 1. For level-up it is the
						// current value minus list1_, e.g. 52 minus 47 shows "+5".
						int n2_ = equip_.equipData_.GetParamGatyaBonus(i);
						if (type_ == TYPE_SOUBI_LEVEL_UP) {
							
							n2_ = equip_.GetParam(i) - list1_[i];
						}
						
						if (i == 0 && add2_frame_ > 0) {
							int n2 = (int)main.AppData.QuadraticFunction(1, main.AppData.ClampMax(add2_frame_, 4), 2, -4);
							apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, n2_, "", rect_[0]+rect_[2]-16+4, y2_+1+n2, 0, 1);
						}
						if (i == 1 && add3_frame_ > 0) {
							int n2 = (int)main.AppData.QuadraticFunction(1, main.AppData.ClampMax(add3_frame_, 4), 2, -4);
							apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, n2_, "", rect_[0]+rect_[2]-16+4, y2_+1+n2, 0, 1);
						}
						if (i == 2 && add4_frame_ > 0) {
							int n2 = (int)main.AppData.QuadraticFunction(1, main.AppData.ClampMax(add4_frame_, 4), 2, -4);
							apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, n2_, "", rect_[0]+rect_[2]-16+4, y2_+1+n2, 0, 1);
						}
						if (i == 3 && add5_frame_ > 0) {
							int n2 = (int)main.AppData.QuadraticFunction(1, main.AppData.ClampMax(add5_frame_, 4), 2, -4);
							apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, n2_, "", rect_[0]+rect_[2]-16+4, y2_+1+n2, 0, 1);
						}
					}
				}
				
				
				apdat_.resCom_.seb[163].DrawFrame(g, rect1_[0]+rect1_[2]+10, rect_[1]+100, apdat_.resCom_.img, 0, -1);
				data.SkillData skill_ = equip_.GetSkill();
				main.AppData.DrawString(g, skill_.name_, rect_[0]+rect_[2]-16, rect_[1]+102, main.AppData.COLOR_BLACK, 4, 10);
				
				// Uses the same 0x10 over 0x08 priority as the enhancement screen to pick the
				// frame.
				int rankFrame_ = 9;
				if (equip_.equipData_.Check(0x10)) {
					rankFrame_ = 11;
				}else if (equip_.equipData_.Check(0x08)) {
					rankFrame_ = 10;
				}
				apdat_.resCom_.seb[199].DrawFrame(g, rect1_[0]+rect1_[2]/2, rect_[1]+100, apdat_.resCom_.img, rankFrame_, -1);
				
				int evX_ = rect_[0]+17;
				int evY_ = rect_[1]+116;
				DrawSpeedPanel(g, equip_, evX_, evY_, (system.friend.ui.Friend)null);
				
				// Later assignments override earlier ones, so level-up wins over value2_ 9, which
				// wins over value2_ 1. value1_ applies only when none of those are set. For
				// example, value1_ 2 with value2_ 1 shows the ability-up text.
				string str_ = LT("また挑戦してね。");
				if (value1_ == 0) {
					str_ = LT("友情ポイントが溜まって装備品GET!!");
				}
				if (value1_ == 2) {
					str_ = LT("変身スーツをGETしました!!");
					if (equip_.equipData_.Check(0x04)) {
						str_ = LT("巨大ロボをGETしました!!");
					}
				}
				
				if ((value2_ == 1)) {
					str_ = LT("能力が大幅アップしました");
				}
				if (value2_ == 9) {
					
					str_ = LT("装備品GET");
				}
				if (type_ == TYPE_SOUBI_LEVEL_UP) {
					str_ = LT("ﾚﾍﾞﾙｱｯﾌﾟ完了！！");
				}
				
				kairo.unity.ui.TextLayout.Draw(g, str_, rect_[0]+4,rect_[1]+rect_[3]-19, rect_[2]-8, 15,
					main.AppData.COLOR_BLACK, 0, 34);
				
				
				// Restores the render mode only if the fade changed it, matching the conditional
				// set above.
				if (alpha_ != 255) {
					g.SetRenderMode(0, 255, 0);
				}
				
				
				// The level-up dialog is touchable on every frame, and its prompt sprite appears
				// once stage 8 starts.
				if (type_ == TYPE_SOUBI_LEVEL_UP) {
					
					if (kai2_frame_ > 0) {
						apdat_.resCom_.seb[8].Draw(g, rect_[0]+rect_[2]-5, rect_[1]+rect_[3]-5, apdat_.resCom_.img, -1);
						
					}
					surface.GameView.AddTouch(2);
					
				}else {
				
				// For equipment gain, the screen becomes touchable from stage 2 onward.
				if (add1_frame_ > 0) {
					surface.GameView.AddTouch(2);
				}
				
				// value2_ 9 shows the prompt from stage 2. value2_ 0 waits until frame_ 30, and
				// value2_ 1 waits for stage 8.
				if (value2_ == 9 && add1_frame_ > 0) {
					apdat_.resCom_.seb[8].Draw(g, rect_[0]+rect_[2]-5, rect_[1]+rect_[3]-5, apdat_.resCom_.img, -1);
				} else if((value2_ == 0 && frame_ >= 10) || (value2_ == 1 && kai1_frame_ > 0)) {
					if ((value2_ == 0 && frame_ >= 30) || (value2_ == 1 && kai2_frame_ > 0)) {
						apdat_.resCom_.seb[8].Draw(g, rect_[0]+rect_[2]-5, rect_[1]+rect_[3]-5, apdat_.resCom_.img, -1);
					}
					
					// The remodel offer needs flag 0x02 and star_ above 1. For value2_ 1, a points
					// banner slides up from the bottom as well.
					if (equip_.equipData_.Check(0x02) && equip_.equipData_.star_ > 1) {
						if (value2_ == 1) {
							
							int yAdd_ = kairo.unity.graph.Graph.Easing(VIEW_H, VIEW_H-25, 10, kai1_frame_, 80);
							
							int[] rect2_ = apdat_.FillCaption3(g, rect_[0],yAdd_, rect_[2],22, kairo.unity.ui.Graphics.GetColorOfRGB(5,155,245), kairo.unity.ui.Graphics.GetColorOfRGB(126,205,252), kairo.unity.ui.Graphics.GetColorOfRGB(185,228,254));
							
							g.SetColor(main.AppData.COLOR_BLACK);
							g.DrawString(LF("10,,"), LT("改造ポイントGET!!"), rect2_[0]+20,rect2_[1]+rect2_[3]/2, 32);
							apdat_.resCom_.seb[106].DrawFrame(g, rect2_[0]+rect2_[2]-46,rect2_[1]+3, apdat_.resCom_.img, 0, -1);
							apdat_.DrawNumImage(g, 20, "", 100, "", rect2_[0]+rect2_[2]-30,rect2_[1]+rect2_[3]/2, 0, 33);
						}
						
						
						// The remodel button slides up 36 pixels from below the view. Its touch,
						// id 35 with value 0x020000+100, is added only once stage 8 starts.
						int dd_ = kairo.unity.graph.Graph.Easing(VIEW_H, VIEW_H-36, 10, kai1_frame_, 80);
						int[] rect3_ = apdat_.DrawCommandButton01a(g, null, 4, dd_, 67, 32, 
							kairo.unity.ui.Graphics.GetColorOfRGB(0,97,0), kairo.unity.ui.Graphics.GetColorOfRGB(0,141,0), kairo.unity.ui.Graphics.GetColorOfRGB(227,223,227), kairo.unity.ui.Graphics.GetColorOfRGB(221,244,221), kairo.unity.ui.Graphics.GetColorOfRGB(221,244,221));
						
						g.SetColor(main.AppData.COLOR_BLACK);
						g.DrawString(LT("改造する"), rect3_[0]+rect3_[2]/2, rect3_[1]+3, 2);
						apdat_.resCom_.seb[106].DrawFrame(g, rect3_[0]+rect3_[2]/2-16, rect3_[1]+15, apdat_.resCom_.img, 0, -1);
						apdat_.DrawNumImage(g, 20, "", equip_.equipData_.kaizouPoint_, "", rect3_[0]+rect3_[2]/2+1, rect3_[1]+18, 0, 1);
						
						if (kai2_frame_ > 0) {
							surface.GameView.AddTouch(g, 35, rect3_[0], rect3_[1], rect3_[2], rect3_[3], 0x020000+100);
						}
						
						
					}
				}
				}
				
			}else {
				// Every type_ not matched above is drawn by _draw5 instead.
				_draw5(g);
			}
		}
	}
}
