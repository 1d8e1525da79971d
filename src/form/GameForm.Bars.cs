/*
 * Draws the game screen's information bars and the animated inner-corner overlays for river-like
 * map chips. AddRiverCornerGObject checks which corner sprite slots a chip's current frame has,
 * looks at the diagonal chip on the open side, and queues corner sprites through
 * apdat_.InsertGameObject. DrawTopInfo and DrawBottomInfo paint the top and bottom bars. The
 * bottom bar's text depends on state_: item use, building, road laying, removal, moving or
 * attachments. On the top form with no scene, it also shows the team roster, a resident's details
 * or a building's production timer. These methods read shared form fields such as state_,
 * buildNo_, buildPermissions_, buildRoadStartX_ and apdat_, so those must be set before drawing.
 */
using System;
using kairo.unity.ui;
using kairo.unity.util;
using kairo.unity.surface;
using java.util;
using data;
using main;
using game;

/// <summary>
/// ゲーム画面クラス
/// </summary>
namespace form
{
	/// <summary>
	/// ゲーム画面クラス
	/// </summary>
	public partial class GameForm : MyFormBase
	{
		/// <summary>
		/// ゲーム画面の描画幅
		/// </summary>
		public static int VIEW_W;
		/// <summary>
		/// ゲーム画面の描画高さ
		/// </summary>
		public static int VIEW_H;
		
		/// <summary>
		/// Queues up to four corner sprites for one chip. Each corner is added only when the chip's
		/// frame has exactly the matching pair of corner slots filled and the diagonal chip on that
		/// side holds a different model; offX and offY shift the chip's own draw position.
		/// </summary>
		private void AddRiverCornerGObject(int offX,
		                                   int offY,
		                                   MapChip chip,
		                                   int depth
		                                  ){
			// Raises the depth by 1024, so the overlays get a larger depth than the value passed
			// in for the chip itself.
			depth += 1024;
			//建物のChip情報
			ModelObject stackTop = chip.GetUnderStackTop();
			//周囲のマス情報取得
			Map townMap = chip.map_;
			
			// Neighbours are measured in the model's tile size. For a 2x2 model at (10,10), the
			// up, right, down and left chips are (10,8), (12,10), (10,12) and (8,10).
			int width = stackTop.model_.GetWidthNum();
			int height = stackTop.model_.GetHeightNum();
			// A position outside the map gives null, just as a neighbour holding another model
			// does.
			MapChip upChip = townMap.CheckDataRange(chip.xi_, chip.yi_ - height) ? townMap.mapchips_[chip.yi_ - height][chip.xi_]: null;
			MapChip rightChip = townMap.CheckDataRange(chip.xi_ + width, chip.yi_) ? townMap.mapchips_[chip.yi_][chip.xi_ + width]: null;
			MapChip downChip = townMap.CheckDataRange(chip.xi_, chip.yi_ + height) ? townMap.mapchips_[chip.yi_ + height][chip.xi_]: null;
			MapChip leftChip = townMap.CheckDataRange(chip.xi_ - width, chip.yi_) ? townMap.mapchips_[chip.yi_][chip.xi_ - width]: null;
			//同種ではないものはnullにする
			if(upChip != null && upChip.GetUnderStackTopModel() != stackTop.model_){
				upChip = null;
			}
			if(rightChip != null && rightChip.GetUnderStackTopModel() != stackTop.model_){
				rightChip = null;
			}
			if(downChip != null && downChip.GetUnderStackTopModel() != stackTop.model_){
				downChip = null;
			}
			if(leftChip != null && leftChip.GetUnderStackTopModel() != stackTop.model_){
				leftChip = null;
			}
			// The sprite set comes from the model's seb_ index. A GetSprite result whose second
			// element is -1 is treated below as an empty corner slot for the current frame.
			Seb seb = apdat_.resChip_.seb[stackTop.model_.seb_];
			const int	aLeftUpFrame = 2;
			const int	aLeftDownFrame = 3;
			const int	aRightUpFrame = 4;
			const int	aRightDownFrame = 5;
			
			if(stackTop.model_ != null){
				//かどかどフレーム描画
				bool isLeftUp = false;
				bool isLeftDown = false;
				bool isRightUp = false;
				bool isRightDown = false;
				
				// Case: slots 3 and 4 are empty while 2 and 5 are present. The chip at (+width,
				// +height) is checked, and isRightUp is set only if it is on the map and holds
				// another model.
				if(seb.GetSprite(stackTop.frame_, aLeftDownFrame)[1] == -1 &&
				   seb.GetSprite(stackTop.frame_, aRightUpFrame)[1] == -1 &&
				   seb.GetSprite(stackTop.frame_, aLeftUpFrame)[1] != -1 &&
				   seb.GetSprite(stackTop.frame_, aRightDownFrame)[1] != -1){
					MapChip diagonalChip = townMap.CheckDataRange(chip.xi_ + width, chip.yi_ + height) ? townMap.mapchips_[chip.yi_ + height][chip.xi_ + width]: null;
					if(diagonalChip != null && diagonalChip.GetUnderStackTopModel() != stackTop.model_){
						isRightUp = true;
					}
				}
				// Case: slots 5 and 4 are empty while 2 and 3 are present. The chip at (-width,
				// +height) decides isRightDown.
				if(seb.GetSprite(stackTop.frame_, aRightDownFrame)[1] == -1 &&
				   seb.GetSprite(stackTop.frame_, aRightUpFrame)[1] == -1 &&
				   seb.GetSprite(stackTop.frame_, aLeftUpFrame)[1] != -1 &&
				   seb.GetSprite(stackTop.frame_, aLeftDownFrame)[1] != -1){
					MapChip diagonalChip = townMap.CheckDataRange(chip.xi_ - width, chip.yi_ + height) ? townMap.mapchips_[chip.yi_ + height][chip.xi_ - width]: null;
					if(diagonalChip != null && diagonalChip.GetUnderStackTopModel() != stackTop.model_){
						isRightDown = true;
					}
				}
				// Case: slots 2 and 5 are empty while 3 and 4 are present. The chip at (-width,
				// -height) decides isLeftUp.
				if(seb.GetSprite(stackTop.frame_, aLeftUpFrame)[1] == -1 &&
				   seb.GetSprite(stackTop.frame_, aRightDownFrame)[1] == -1 &&
				   seb.GetSprite(stackTop.frame_, aLeftDownFrame)[1] != -1 &&
				   seb.GetSprite(stackTop.frame_, aRightUpFrame)[1] != -1){
					MapChip diagonalChip = townMap.CheckDataRange(chip.xi_ - width, chip.yi_ - height) ? townMap.mapchips_[chip.yi_ - height][chip.xi_ - width]: null;
					if(diagonalChip != null && diagonalChip.GetUnderStackTopModel() != stackTop.model_){
						isLeftUp = true;
					}
				}
				// Case: slots 2 and 3 are empty while 5 and 4 are present. The chip at (+width,
				// -height) decides isLeftDown.
				if(seb.GetSprite(stackTop.frame_, aLeftUpFrame)[1] == -1 &&
				   seb.GetSprite(stackTop.frame_, aLeftDownFrame)[1] == -1 &&
				   seb.GetSprite(stackTop.frame_, aRightDownFrame)[1] != -1 &&
				   seb.GetSprite(stackTop.frame_, aRightUpFrame)[1] != -1){
					MapChip diagonalChip = townMap.CheckDataRange(chip.xi_ + width, chip.yi_ - height) ? townMap.mapchips_[chip.yi_ - height][chip.xi_ + width]: null;
					if(diagonalChip != null && diagonalChip.GetUnderStackTopModel() != stackTop.model_){
						isLeftDown = true;
					}
				}
				int useSeb = stackTop.model_.seb_;
				// Alternates the sprite set every 20 ticks of riverFrame_. For example, 0–19 gives
				// 0 and 20–39 gives 4, so frames 32–35 swap with 36–39.
				int offX1 = (riverFrame_ / 20) % 2 * 4;
				int setFrame = 0;
				int alpha = 255;
				int setDrawX = chip.drawX_ + offX;
				int setDrawY = chip.drawY_ + offY;
				// The key packs the model id and cell as id*10000 + yi*100 + xi. For example, id 3
				// at yi 12, xi 7 gives 31207, so keys stay distinct while both coordinates are
				// below 100.
				if(isLeftUp)apdat_.InsertGameObject(
					1, 9,
					stackTop.model_.id_ * 10000 + chip.yi_ * 100 + chip.xi_,
					depth, useSeb, 32 + offX1, setDrawX, setDrawY, setFrame, -1, alpha
				);
				if(isLeftDown)apdat_.InsertGameObject(
					1, 9,
					stackTop.model_.id_ * 10000 + chip.yi_ * 100 + chip.xi_,
					depth, useSeb, 33 + offX1, setDrawX, setDrawY, setFrame, -1, alpha
				);
				if(isRightUp)apdat_.InsertGameObject(
					1, 9,
					stackTop.model_.id_ * 10000 + chip.yi_ * 100 + chip.xi_,
					depth, useSeb, 34 + offX1, setDrawX, setDrawY, setFrame, -1, alpha
				);
				if(isRightDown)apdat_.InsertGameObject(
					1, 9,
					stackTop.model_.id_ * 10000 + chip.yi_ * 100 + chip.xi_,
					depth, useSeb, 35 + offX1, setDrawX, setDrawY, setFrame, -1, alpha
				);
			}
		}

		/// <summary>
		/// 上のバーのオフスクリーン更新。バーは DrawTopInfo が毎フレーム直接描くので作る物はない
		/// </summary>
		private void UpdateOffscreenTopBar(){
		}
		
		/// <summary>
		/// Draws the shared top bar, and the stage timer when a stage is active, only when this
		/// form is the topmost one.
		/// </summary>
		private void DrawTopInfo(Graphics g){
			if(apdat_.IsTopForm(this)){
				apdat_.DrawTopInfo(g);

				if(apdat_.currentStage_ != null){
					apdat_.DrawStageTime(g, 0);
				}
			}
		}
		
		/// <summary>
		/// The fill width is val*w/max in integer math. For example, val 30, max 120 and w 40 give
		/// 10 pixels. max must be nonzero, and a val above max fills past the background width.
		/// </summary>
		private void DrawFillGaugeBar(Graphics g, int x, int y, int w, int h, int val, int max, int color, int back_color){
			int w2 = val * w / max;
			g.SetColor(back_color);
			g.FillRect(x, y, w, h);
			g.SetColor(color);
			g.FillRect(x, y, w2, h);
		}
		
		/// <summary>
		/// Same width rule as DrawFillGaugeBar, but a 1-pixel top line in color1 sits above a
		/// color2 body of h-2 rows. This leaves the bottom row in back_color.
		/// </summary>
		private void DrawFillGaugeBar2(Graphics g, int x, int y, int w, int h, int val, int max, int color1, int color2,  int back_color){
			int w2 = val * w / max;
			g.SetColor(back_color);
			g.FillRect(x, y, w, h);
			g.SetColor(color1);
			g.FillRect(x, y, w2, 1);
			g.SetColor(color2);
			g.FillRect(x, y+1, w2, h - 2);
		}

		/// <summary>
		/// curCelPos holds the [x, y] cell under the cursor. When outrange is true, that cell is
		/// not used to index the map or the permission grid.
		/// </summary>
		private void DrawBottomInfo(Graphics g, int[] curCelPos, bool outrange, bool noScene)
		{
			int _VIEW_H = VIEW_H;
			int _VIEW_W = view_.GetGameWidth();
			int x1 = 0;
			int w1 = 290;
			// Centres a 360-pixel area and indents it by 35. For example, a game width of 480
			// gives x2 = 95. Left text starts at x2+8, and prices end near x2+w1-8.
			int x2 = (view_.GetGameWidth() - 360)/2 + 35;
			Map map = apdat_.scene_.GetTownMap();

			// The bar background is scaled across the full game width, with its top
			// BOTTOM_INFO_BAR pixels above the bottom edge.
			apdat_.DrawSebScale(g, x1, _VIEW_H-BOTTOM_INFO_BAR, apdat_.resCom_.seb[39], 0, _VIEW_W, -1);
			
			if(state_ == STATE_ITEM_USE){
				g.SetColor(AppData.COLOR_LIGHT_YELLOW);
				g.DrawString(
					LF("10,,"),
					apdat_.itemData_[itemNo_].explainUse_,
					x2+8, _VIEW_H-18
				);
			}
			if(state_ == 1){
				ChipModel model = apdat_.chipModels_[buildNo_];
				string name = model.name_;
				int price = model.GetPrice();
				// While buildEffectWait_ is positive, the bar reports the building under
				// construction instead of the placement preview.
				if(buildEffectWait_ > 0){
					string mes = MyFormBase.LT("<0>を建築中です");
					mes = StringUtil.Replace(mes, name);
					g.SetColor(AppData.COLOR_WHITE);
					g.DrawString(LF("10,,"), mes, x2+8, _VIEW_H-18);
				}else{
					int selx = curCelPos[0];
					int sely = curCelPos[1];
					if(model.GetWidthNum() > 1 || model.GetHeightNum() > 1){
						// Multi-tile models snap to the odd cell of each pair: x 6 and x 7 both
						// give 7. CheckLot then receives the top-left corner, 7-(2-1) = 6 for
						// width 2.
						selx = (curCelPos[0]/2 * 2) + 2 - 1;
						sely = (curCelPos[1]/2 * 2) + 2 - 1;
					}
					// outrange is tested first, so buildPermissions_ is never indexed with an
					// off-map cell.
					if(!outrange && buildPermissions_[sely][selx] && map.CheckLot(selx - (model.GetWidthNum()-1), sely - (model.GetHeightNum()-1))){
						g.SetColor(AppData.COLOR_WHITE);
						
						string mes = MyFormBase.LT("<0>  住所(") + selx + "," + sely + ")";
						mes = StringUtil.Replace(mes, name);
						g.DrawString(LF("10,,"), mes, x2+8, _VIEW_H-18);
						
						// A price of -1 hides the cost. Otherwise the cost is red when it exceeds
						// the current money and light yellow when it does not.
						if(price != -1){
							mes = YEN(price);
							if(price > apdat_.GetMoney()){
								g.SetColor(AppData.COLOR_RED);
							}else{
								g.SetColor(AppData.COLOR_LIGHT_YELLOW);
							}
							g.DrawString(LF("10,,"), mes, x2+w1-8, _VIEW_H-18, 4);
						}
					}else{
						g.SetColor(AppData.COLOR_WHITE);
						g.DrawString(name,x2+8, _VIEW_H-18);
						g.DrawString(LF("10,,"), LT("そこには建てられません"), x2+w1-5, _VIEW_H-18, 4);
					}
				}
			}
			if(state_ == 6){
				string name = apdat_.chipModels_[buildNo_].name_;
				// buildRoadStartX_ equal to -1 means no start cell has been picked yet, so the bar
				// asks for the start. After a start is picked, it asks for the end and shows the
				// road cost.
				if(buildRoadStartX_ == -1){
					g.SetColor(255, 255, 255);
					string mes = StringUtil.Replace(MyFormBase.LT("どこから <0> を敷きますか？"), name);
					g.DrawString(LF("10,,"), mes, x2+8, _VIEW_H-18);
				}else{
					g.SetColor(255, 255, 255);
					g.DrawString(LF("10,,"), LT("どこまで敷きますか？"), x2+8, _VIEW_H-18);
					int price = GetBuildRoadPrice(buildNo_);
					if(price != -1){
						string mes1 = YEN(price);
						if(price > apdat_.GetMoney()){
							g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
						}else{
							g.SetColor(Graphics.GetColorOfRGB(0, 200, 200));
						}
						g.DrawString(LF("10,,"), mes1, x2+w1-8, _VIEW_H-18, 4);
					}
				}
			}
			if(state_ == 2){
				// A single-cell removal when no range start is set. Otherwise the branch below
				// totals the removal cost along a whole road range.
				if(buildRoadStartX_ == -1){
					//撤去の場合
					MapChip touchChip = null;
					if(!outrange){
						touchChip = map.mapchips_[curCelPos[1]][curCelPos[0]];
					}
					if(touchChip != null){
						ChipModel model = touchChip.GetModel();
						if(model != null){
							int price = model.removal_;
							// The displayed name can switch to the structure building's model, or
							// to the stacked model. The price stays at the chip model's removal_
							// unless an attachment child replaces both.
							if(touchChip.GetStructBuilding() != null){
								model = touchChip.GetStructBuilding().GetModel(true);
							}
							if(model == null){
								model = touchChip.GetUnderStackTopModel();
							}
							// Save slots 4 and 5 give the cell used for attachment lookups. When a
							// removable child sits there, its model and removal cost are shown
							// instead.
							Building building = GetAttachParentBuilding(map, apdat_.save_.ints[4], apdat_.save_.ints[5], -1);
							if(building != null && IsAttachmentDestructOK(map, apdat_.save_.ints[4], apdat_.save_.ints[5])){
								int[] posInfo = building.GetChildrenPosInfo(apdat_.save_.ints[4], apdat_.save_.ints[5], -1);
								if(posInfo != null){
									Building childBuilding = building.children_[posInfo[0]];
									model = childBuilding.GetModel();
									price = model.removal_;
								}
							}
							if(touchChip != null && model != null && buildPermissions_[curCelPos[1]][curCelPos[0]]){
								g.SetColor(AppData.COLOR_WHITE);
								string mes = StringUtil.Replace(MyFormBase.LT("『<0>』を撤去"), model.name_);
								if(price > apdat_.GetMoney()){
									g.SetColor(AppData.COLOR_RED);
								}else{
									g.SetColor(AppData.COLOR_LIGHT_YELLOW);
								}
								g.DrawString(LF("10,,"), mes, x2+8, _VIEW_H-18);
								g.DrawString(
									LF("10,,"),
									StringUtil.Replace(MyFormBase.LT("費用 <0>"), AppData.CommaSeparate(price)),
									x2+w1-8, _VIEW_H-18, 4
								);
							}else{
								g.SetColor(AppData.COLOR_RED);
								g.DrawString(LF("10,,"), LT("撤去できません"), x2+w1-8, _VIEW_H-18, 4);
							}
						}
					}
				}else{
					// Sums removal_ for each listed cell whose stacked model matches
					// destructRoadModel_. It also adds the cost of buildings found in the square
					// behind each cell.
					int price = 0;
					Vector list = (Vector)GetBuildRoadList(destructRoadModel_);
					for(int n=0; n<list.Size(); n++){
						int[] poss = (int[])list.ElementAt(n);
						MapChip chip = map.mapchips_[poss[1]][poss[0]];
						ChipModel model = chip.GetUnderStackTopModel();
						if(model != null && model.id_ == destructRoadModel_){
							price += model.removal_;
						}
						// Walks back from each listed position over a square sized by the model's
						// width. Cells off the map are skipped.
						for(int yi=0; yi<model.GetWidthNum(); yi++){
							for(int xi=0; xi<model.GetWidthNum(); xi++){
								int tx = poss[1] - yi;
								int ty = poss[0] - xi;
								if(!map.CheckDataRange(ty, tx)){
									continue;
								}
								MapChip chip2 = map.mapchips_[tx][ty];
								// Only chips whose GetParentXi is -1 add their building's cost, so
								// each building is counted at that one chip.
								if(chip2.GetBuilding() != null && chip2.GetParentXi() == -1){
									price += chip2.GetBuilding().GetModel().removal_;
								}
							}
						}
					}
					g.SetColor(AppData.COLOR_WHITE);
					g.DrawString(LF("10,,"), MyFormBase.LT("どこまで撤去しますか？"),x2+8, _VIEW_H-18);
					g.DrawString(
						LF("10,,"),
						StringUtil.Replace(MyFormBase.LT("費用 <0>"), AppData.CommaSeparate(price)),
						x2+w1-8, _VIEW_H-18, 4
					);
				}
			}
			if(state_ == 5){
				//施設の移動
				string mes = MyFormBase.LT("移動先を選択してください");
				g.SetColor(AppData.COLOR_WHITE);
				// changeChip_ set means a facility is already picked and the bar previews the
				// destination. Otherwise it asks which facility to move and shows that facility's
				// removal cost.
				if(changeChip_ != null){
					Building building = changeChip_.GetBuilding();
					if(building != null){
						ChipModel model = building.GetModel();
						if(!outrange && model != null){
							int selx = curCelPos[0];
							int sely = curCelPos[1];
							if(model.GetWidthNum() > 1 || model.GetHeightNum() > 1){
								selx = (curCelPos[0]/2 * 2) + 2 - 1;
								sely = (curCelPos[1]/2 * 2) + 2 - 1;
							}
							if(buildPermissions_[sely][selx] && map.CheckLot(selx - (model.GetWidthNum()-1), sely - (model.GetHeightNum()-1))){
								// Moving costs the model's removal_ value. It is coloured against
								// the current money just as building prices are.
								int price = model.removal_;
								mes = MyFormBase.LT("費用 <0>");
								mes = StringUtil.Replace(mes, AppData.CommaSeparate(price));
								if(price > apdat_.GetMoney()){
									g.SetColor(AppData.COLOR_RED);
								}else{
									g.SetColor(AppData.COLOR_LIGHT_YELLOW);
								}
								g.DrawString(LF("10,,"), mes, x2+w1-8, _VIEW_H-18, 4);
							}else{
								//建築できない
								mes = MyFormBase.LT("そこには建てられません");
								g.DrawString(LF("10,,"), mes, x2+8, _VIEW_H-18);
							}
						}else{
							g.DrawString(LF("10,,"), mes, x2+8, _VIEW_H-18);
						}
					}
				}else{
					g.DrawString(LF("10,,"), MyFormBase.LT("どの施設を移動しますか"), x2+8, _VIEW_H-18);
					MapChip touchChip = null;
					if(!outrange){
						touchChip = map.mapchips_[curCelPos[1]][curCelPos[0]];
					}
					if(touchChip != null && buildPermissions_[curCelPos[1]][curCelPos[0]]){
						ChipModel model = touchChip.GetModel();
						if(model != null){
							int price = model.removal_;
							if(price > apdat_.GetMoney()){
								g.SetColor(AppData.COLOR_RED);
							}else{
								g.SetColor(AppData.COLOR_LIGHT_YELLOW);
							}
							g.DrawString(
								LF("10,,"),
								StringUtil.Replace(MyFormBase.LT("費用 <0>"), AppData.CommaSeparate(price)),
								x2+w1-8, _VIEW_H-18, 4
							);
						}
					}
				}
			}
			if(state_ == 8){
				ChipModel model = apdat_.chipModels_[buildNo_];
				string name = model.name_;
				int price = model.GetPrice();
				

				// Attachment placement: every failed check (no parent, IsAttachmentBuildOK false,
				// no position info) shows the same red message.
				Building building = GetAttachParentBuilding(map, apdat_.save_.ints[4], apdat_.save_.ints[5], buildNo_);

				if(building != null){
					if(IsAttachmentBuildOK(map, apdat_.save_.ints[4], apdat_.save_.ints[5], buildNo_)){
						int[] posInfo = building.GetChildrenPosInfo(apdat_.save_.ints[4], apdat_.save_.ints[5], buildNo_);
						if(posInfo != null){
							g.SetColor(AppData.COLOR_WHITE);
							string mes = name;
							g.DrawString(LF("10,,"), name, x2+8, _VIEW_H-18);
							if(price != -1){
								mes = YEN(price);
								if(price > apdat_.GetMoney()){
									g.SetColor(AppData.COLOR_RED);
								}else{
									g.SetColor(AppData.COLOR_LIGHT_YELLOW);
								}
								g.DrawString(LF("10,,"), mes, x2+w1-8, _VIEW_H-18, 4);
							}else{
								g.SetColor(AppData.COLOR_RED);
								g.DrawString(
									LF("10,,"),
									LT("そこには建てられません"),
									x2+8, _VIEW_H-18
								);
							}
						}else{
							g.SetColor(AppData.COLOR_RED);
							g.DrawString(
								LF("10,,"),
								LT("そこには建てられません"),
								x2+8, _VIEW_H-18
							);
						}
					}else{
						g.SetColor(AppData.COLOR_RED);
						g.DrawString(
							LF("10,,"),
							LT("そこには建てられません"),
							x2+8, _VIEW_H-18
						);
					}
				}else{
					g.SetColor(AppData.COLOR_RED);
					g.DrawString(
						LF("10,,"),
						LT("そこには建てられません"),
						x2+8, _VIEW_H-18
					);
				}
			}
			int y2 = _VIEW_H;
			// The lower info panels appear only on the top form when noScene is true, and only in
			// states 0, 3 and 4.
			if(apdat_.IsTopForm(this) && noScene){
				//フォーカスのキャラ情報
				if(state_ == 0 || state_ == 3 || state_ == 4){
					if(apdat_.currentStage_ != null){
						// Five slots, 50 pixels apart, are centred. For example, VIEW_W 480 gives
						// x3 = (480-250)/2 = 115, and slot i's figure starts at 115+50*i+12.
						int y3 = 50;
						int len = 5;
						int x3 = (VIEW_W - y3*len)/2;
						bool restdamadge = false;
						// restdamadge becomes true when any member who is not in state 13 and has
						// HP above 0 is below their battle HP.
						for(int i=0; i<apdat_.editResidents_[selectTeam_].Size(); i++){
							Human human = apdat_.editResidents_[selectTeam_].ElementAt(i);
							if(human.state_ == 13 || human.hp_ <= 0){
								continue;
							}
							if(human.hp_ < human.GetBattleHp(true)){
								restdamadge = true;
								break;
							}
						}
						for(int i=0; i<len; i++){
							int x34 = x3 + i * y3+12;
							int y35 = y2;
							if(i < apdat_.editResidents_[selectTeam_].Size()){
								Human human = apdat_.editResidents_[selectTeam_].ElementAt(i);
								if(human.state_ == 13 || human.hp_ <= 0){
									// Members in state 13 or with HP at or below 0 are drawn with
									// a changed render mode. The mode is reset after the gauge so
									// later drawing is unaffected.
									g.SetRenderMode(0, 128, 127);
								}
								if(human.equip_[0] != null){
									int zero = human.equip_[0].equipData_.GetBattleBodyImgId();
									int num16 = human.equip_[0].equipData_.GetOffY();
									int num17 = human.equip_[0].equipData_.GetBattleBodySize();
									// Equipment with a body size of 0 and a negative offset is
									// drawn at a fixed -9 offset.
									if(num17 == 0 && num16 < 0){
										num16 = -9;
									}
									human.DrawHensin(g, x34+20, y35+num16, 149, 0, false, 100);
								}
								human.DrawHuman(g, x34, y35+2, 149, 0);
								apdat_.DrawGauge00(g, x34+12, y35-7, human.hp_, human.GetBattleHp(true), human.GetElement());
								if(human.state_ == 13 || human.hp_ <= 0){
									g.SetRenderMode(0, 255, 0);
								}
								if(human.state_ == 13 || human.hp_ <= 0){
									apdat_.DrawFukidashi(g, x34+12, y35, AppData.FUKI.KIZETSU, true);
								}
								// Each filled slot registers a 50x50 touch area whose id is 131072
								// | (5000+i), so the slot index can be recovered from the id.
								surface.GameView.AddTouch(
									g,
									2,
									x3+i*y3, y35-y3,
									y3, y3,
									131072 | (5000+i),
									TouchOption.Create().Margin(0,0,0,0)
								);
							}else{
								// Slots past the team size draw an empty gauge and a placeholder
								// frame.
								apdat_.DrawGauge01(g, x34+12, y35-9, 0, 10, 0);
								apdat_.resCom_.seb[111].DrawFrame(
									g, x34+12-10, y35-9-20,
									apdat_.resCom_.img, 0, -1
								);
							}
						}
						// When a member is hurt, a blinking sprite is shown that moves 1 pixel
						// every 10 draw ticks. Otherwise the frame for the current team number,
						// 20+selectTeam_, is shown.
						if (restdamadge) {
							apdat_.resGame_.seb[19].DrawFrame(
								g, (VIEW_W-y3*5)/2+12, VIEW_H-22+apdat_.drawCounter_/10%2,
								apdat_.resGame_.img, 2, -1
							);
						} else {
							apdat_.resCom_.seb[222].DrawFrame(
								g, (VIEW_W-y3*5)/2+12, VIEW_H-22,
								apdat_.resCom_.img, 20+selectTeam_, -1
							);
						}
						// Counts teams whose battle data has state_ 1, fails Check(2) and has
						// members. The team-switch arrows appear only when more than one such team
						// exists.
						int num18 = 0;
						for (int k = 0; k < apdat_.teamBattleData_.Length; k++)
						{
							if (apdat_.teamBattleData_[k] != null && apdat_.teamBattleData_[k].state_ == 1)
							{
								if (!apdat_.teamBattleData_[k].Check(2) && apdat_.editResidents_[k].Size() != 0)
								{
									num18++;
								}
							}
						}
						if (num18 > 1)
						{
							// The arrows sway outward by draw_%20/5 (0 to 3 pixels) and register
							// touch ids 134072 and 134073 with margins that widen them outward.
							surface.GameView.AddTouch(g, 39, VIEW_W/2 - 100 - (this.draw_ % 20 / 5) - 20 - 8, y2 - 14, apdat_.resInterface_.seb[9], 0, 134072, TouchOption.Create(4).Margin(40, 0, 0, 20));
							surface.GameView.AddTouch(g, 39, VIEW_W/2 + 100 + (this.draw_ % 20 / 5) + 20 + 2, y2 - 14, apdat_.resInterface_.seb[9], 1, 134073, TouchOption.Create(4).Margin(0, 40, 0, 20));
						}
					}else if(focus_ != null){
						// A focus of type 2 draws nothing. Any other focus shows resident details
						// and moves y2 up by one bar height.
						if(focus_.type_ == 2){
						}else{
							DrawResidentInfo(g, x2, y2, focus_);
							y2 -= BOTTOM_INFO_BAR;
						}
					}else if(touchChip_ != null || infoChip_ != null){
						Building building = null;
						if(touchChip_ != null){
							building = touchChip_.GetBuilding();
						}
						// infoChip_ is read after touchChip_, so its building wins when both are
						// set.
						if(infoChip_ != null){
							building = infoChip_.GetBuilding();
						}
						if(building != null){
							if(building.resident_ != null){
								DrawResidentInfo(g, x2, y2, building.resident_);
							}else{
								g.DrawString(building.GetModel().name_, x2+6, y2-18, 1, AppData.COLOR_WHITE);
								// A non-negative mining time shows the material icon and a
								// countdown. Otherwise, a model with a material id shows the
								// remaining seconds, GetSecond() minus useSecond_, beside a
								// progress gauge.
								if(building.GetSaikutsuSecond() >= 0){
									//削掘品入手まで表示
									int[] rc = apdat_.FillCaption3(
										g, view_.GetGameWidth() - 35 - 50, y2-21, 20, 20,
										Graphics.GetColorOfRGB(255, 255, 255),
										Graphics.GetColorOfRGB(0, 0, 0),
										Graphics.GetColorOfRGB(255, 255, 255)
									);
									SozaiData sozai = building.sozai_;
									apdat_.DrawSebScale2(
										g, rc[0] + 2, rc[1] + 2,
										apdat_.resCom_.seb[223], sozai.icon_,
										0, 100, null
									);
									apdat_.DrawTimeImage(g, building.GetSaikutsuSecond(), view_.GetGameWidth()-35, y2-11, 4, 14);
								}else if(building.GetModel().sozaiId_ != -1){
									ChipModel model = building.GetModel();
									apdat_.DrawTimeImage(g, model.GetSecond()-building.useSecond_, view_.GetGameWidth()-35, y2-19, 4, 14);
									apdat_.DrawFillGaugeBar(g, view_.GetGameWidth()-35-35, y2-11, 35, 7, (int)building.useSecond_, model.GetSecond(), AppData.COLOR_WHITE, AppData.COLOR_AQUA, AppData.COLOR_BLACK);
									apdat_.DrawSebScale2(g, view_.GetGameWidth()-35-60, y2-18, apdat_.resCom_.seb[170], apdat_.sozaiData_[model.sozaiId_].icon_, 0, 50,null);
								}
							}
							y2 -= BOTTOM_INFO_BAR;
						}
					}else{
					}
				}
			}
		}
	}
}
