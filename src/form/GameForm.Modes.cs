/*
 * Covers the game screen's modes: drawing a resident's info strip, previewing a building at the
 * cursor, entering build, attachment, destruct, chip-change and item-use modes, camera "catch"
 * moves, spawning an enemy, pricing a road line and picking up touched drops. Each mode entry
 * first calls ChangeState, which clears the per-mode fields, and then sets its own fields. Most
 * mode entries also fill buildPermissions_, a [y][x] grid of allowed cells that DrawBuildModel
 * reads later. Road-line helpers use buildRoadStartX_/Y_ as the line's start, with -1 meaning no
 * start yet. state_, buildNo_ and buildRotate_ are shared across all of these.
 */
using java.util;
using kairo.unity.graphics;
using kairo.unity.ui;
using System;
using kairo.unity.util;

namespace form
{
	public partial class GameForm : MyFormBase
	{
		/// <summary>
		/// Draws one human's info strip above popupBottom. It shows a frame for friends, the bust,
		/// a rank badge for the player's own human or a friend, the name, a team or patrol marker
		/// and, if the human has a home, that building's goods slots laid out leftward from the
		/// right edge.
		/// </summary>
		public void DrawResidentInfo(Graphics g, int infoLeft, int popupBottom, game.Human human)
		{
			// Forces infoLeft to at least 30, so the leftmost pieces drawn at infoLeft - 24 and
			// infoLeft - 20 start at x 6 and 10 or more.
			if(infoLeft - 30 < 0) {
				infoLeft = 30;
			}
            if (human.friend_ != null) {
                apdat_.resCom_.seb[162].DrawFrame(g, infoLeft - 20, popupBottom - 17, apdat_.resCom_.img, 0);
            }
			human.DrawHumanBustUp(g, infoLeft + 12, popupBottom - 3, 1, -1, -1);
			if (human == apdat_.GetOwn() || human.friend_ != null) {
				apdat_.resCom_.seb[90].DrawFrame(g, infoLeft + 24, popupBottom - 18 + 2, apdat_.resCom_.img, 0);
				int[] spr = apdat_.resCom_.seb[90].GetSprite(0, 0);
				// The rank digits shift right by the badge sprite's fifth value less 19, so their
				// x follows the sprite data.
				int left = spr[4] - 19;
				apdat_.DrawNumImage(g, 6, "", human.GetRank(), "", infoLeft + 24 + 29 + left, popupBottom - 18 + 1, 0, 2);
			}
			// -1 means no membership was found; only humans of type_ 0 are searched.
			int patrolIdx = -1;
			int teamIdx = -1;
			if (human.type_ == 0) {
				// Both arrays are indexed with the same i, so teamBattleData_ must be at least as
				// long as editResidents_. Teams whose data passes Check(2) are skipped, and the
				// first matching team wins.
				for (int i = 0; i < apdat_.editResidents_.Length; i++) {
					data.TeamBattleData teamData = apdat_.teamBattleData_[i];
					if (teamData == null) {
						continue;
					}
					if (teamData.Check(2)) {
						continue;
					}
					if (apdat_.editResidents_[i].Contains(human)) {
						teamIdx = i;
						break;
					}
				}
				for (int i = 0; i < apdat_.teamPatrolData_.Length; i++) {
					if (apdat_.teamPatrolData_[i] == null) {
						continue;
					}
					if (apdat_.teamPatrolData_[i].humans_.Contains(human)) {
						patrolIdx = i;
						break;
					}
				}
			}
			g.DrawString(LF("10,,"), human.GetName(), infoLeft + 24 + 50, popupBottom - 18, 1, main.AppData.COLOR_WHITE);
			// Team membership takes precedence over patrol. Team i uses frame 2 + i, so team 1
			// gets frame 3; any patrol uses frame 5.
			if (teamIdx != -1) {
				apdat_.resCom_.seb[222].DrawFrame(g, infoLeft - 20 - 9 + 5, popupBottom - 17 - 15, apdat_.resCom_.img, 2 + teamIdx, 0);
			} else if (patrolIdx != -1) {
				apdat_.resCom_.seb[222].DrawFrame(g, infoLeft - 20 - 9 + 5, popupBottom - 17 - 15, apdat_.resCom_.img, 5, 0);
			}
			if (human.home_ != null) {
				game.Building building = human.home_;
				int itemImgWidth = 20;
				int itemImgHeight = 20;
				int itemWidth = itemImgWidth + 5;
				int itemTop = popupBottom - 21;
				// itemRight is the x of the rightmost slot; the other slots are placed to its
				// left.
				int itemRight = view_.GetGameWidth() - 35 - itemImgWidth;
				int syouhinLimit = building.GetSyouhinLimit();
				// remainIdx is the first slot within the limit whose goods have second_ >= 0. That
				// slot is skipped in the first pass and redrawn raised, with its timer, in the
				// second pass so it sits on top.
				int remainIdx = -1;
				for (int i = 0; i < syouhinLimit; i++) {
					if (i >= building.syouhin_.Size()) {
						break;
					}
					game.SyouhinObject s = building.syouhin_.ElementAt(i);
					if (s.second_ >= 0) {
						remainIdx = i;
						break;
					}
				}
				// Slots are drawn from right to left, so slots further left are drawn after, and
				// over, the ones to their right.
				for (int i = syouhinLimit - 1; i >= 0; i--) {
					int interval = itemImgWidth;
					if (syouhinLimit > 1) { 
					    // Spreads the slots over 145 pixels, capped at 25 per step. A limit of 4
					    // gives 125 / 3 = 41, capped to 25; a limit of 8 gives 125 / 7 = 17, so
					    // the 20-pixel slots overlap.
					    interval = (145 - itemImgWidth) / (syouhinLimit - 1);
					}
					if (interval > itemImgWidth + 5) {
						interval = itemImgWidth + 5;
					}
					// Slot limit-1 sits at itemRight. With interval 25 and limit 4, slot 0 is 75
					// pixels to the left of it.
					int x = itemRight - (syouhinLimit - 1 - i) * interval;
					// Filled slots get a black and white box, and slots past the goods count show
					// empty frame 111. The remainIdx slot skips everything here, including its
					// icon.
					if (i < building.syouhin_.Size()) {
						game.SyouhinObject s = building.syouhin_.ElementAt(i);
						if (i == remainIdx) {
							continue;
						}
						apdat_.FillCaption2(g, x, itemTop, itemImgWidth, itemImgHeight, main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE);
					} else {
						apdat_.resCom_.seb[111].DrawFrame(g, x, itemTop, apdat_.resCom_.img, 0);
					}
					if (i < building.syouhin_.Size()) {
						game.SyouhinObject s = building.syouhin_.ElementAt(i);
						apdat_.DrawSebScale2(g, x + 1, itemTop + 1, apdat_.resCom_.seb[171], s.GetSyouhinData().icon_);
						if (s.effectFrame_ > 0) {
							// effectFrame_ counts down, so the effect plays forward: effectFrame_
							// 18 gives frame 2. It is drawn only while that frame exists in sprite
							// 48.
							int frame = 20 - s.effectFrame_;
							if (frame < apdat_.resGame_.seb[48].GetMaxFrame()) {
								apdat_.resGame_.seb[48].DrawFrame(g, x + itemImgWidth / 2, itemTop + itemImgHeight, apdat_.resGame_.img, frame);
							}
						}
					}
				}
				// Second pass. It draws only the remainIdx slot, 2 pixels higher, and adds the
				// remaining-time readout under it.
				for (int i = 0; i < syouhinLimit; i++) {
					if (i != remainIdx) {
						continue;
					}
					int yureY = -2;
					int interval = itemImgWidth;
					if (syouhinLimit > 1) { 
					    interval = (145 - itemImgWidth) / (syouhinLimit - 1);
					}
					if (interval > itemImgWidth + 5) {
						interval = itemImgWidth + 5;
					}
					int x = itemRight - (syouhinLimit - 1 - i) * interval;
					if (i < building.syouhin_.Size()) {
						apdat_.FillCaption2(g, x, itemTop + yureY, itemImgWidth, itemImgHeight, main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE);
					} else {
						apdat_.resCom_.seb[111].DrawFrame(g, x, itemTop + yureY, apdat_.resCom_.img, 0);
					}
					if (i < building.syouhin_.Size()) {
						game.SyouhinObject s = building.syouhin_.ElementAt(i);
						apdat_.DrawSebScale2(g, x + 1, itemTop + 1 + yureY, apdat_.resCom_.seb[171], s.GetSyouhinData().icon_);
						if (s.second_ >= 0L) {
							apdat_.DrawTimeImage(g, s.second_, x + itemImgWidth / 2, itemTop + itemImgHeight + yureY, 66, 14);
						}
						if (s.effectFrame_ > 0) {
							int frame = 20 - s.effectFrame_;
							if (frame < apdat_.resGame_.seb[48].GetMaxFrame()) {
								apdat_.resGame_.seb[48].DrawFrame(g, x + itemImgWidth / 2, itemTop + itemImgHeight + yureY, apdat_.resGame_.img, frame);
							}
						}
					}
				}
			}
			// Humans of type_ 1 that are friends also get a mark near the right edge.
			if (human.type_ == 1 && human.friend_ != null) {
				apdat_.resCom_.seb[162].DrawFrame(g, view_.GetGameWidth() - 35 - 30, popupBottom - 15, apdat_.resCom_.img, 0);
			}
		}
		/// <summary>
		/// Draws the placement preview for the chosen model at cell (xi, yi). It snaps the cell
		/// according to state_, tints the footprint with 6 if the cell is allowed and 7 if not,
		/// draws any attack range, and shows the model only while constructBlinkWait_ is below 10
		/// so that it blinks.
		/// </summary>
		private void DrawBuildModel(Graphics g, int xi, int yi, int offX, int offY, game.MapChip selChip)
		{
			data.ChipModel model = apdat_.chipModels_[buildNo_];
			int rot = buildRotate_;
			if (state_ == 6) {
				rot = model.frame_;
				// Snaps to the last cell of the model-sized block. With sizeWidth_ 2, xi 4 or 5
				// both give 4 / 2 * 2 + 1 = 5.
				xi = xi / model.sizeWidth_ * model.sizeWidth_ + (model.sizeWidth_ - 1);
				yi = yi / model.sizeHeight_ * model.sizeHeight_ + (model.sizeHeight_ - 1);
			} else if (state_ == 9) {
				rot = model.frame_;
				xi = xi / model.sizeWidth_ * model.sizeWidth_ + (model.sizeWidth_ - 1);
				yi = yi / model.sizeHeight_ * model.sizeHeight_ + (model.sizeHeight_ - 1);
				// The rotation comes from a flag-256 4x4 road beneath, if there is one; otherwise
				// the model's own frame_ is used.
				game.ModelObject underObject = selChip.map_.mapchips_[yi][xi].GetUnderStackTop();
				data.ChipModel underModel = selChip.map_.mapchips_[yi][xi].GetUnderStackTopModel();
				if (underModel != null && underModel.Check(256) && underModel.IsRoad4x4()) {
					rot = underObject.frame_;
				}
			} else if (state_ == 1 || (state_ == 5 && changeChip_ != null)) {
				// Models four or more cells wide snap to odd cells, so xi 6 becomes 7.
				if (model.GetWidthNum() >= 4) {
					xi = xi / 2 * 2 + 1;
					yi = yi / 2 * 2 + 1;
				}
			} else if (state_ == 8) {
				// State 8 draws at the raw cell with tint 7, skipping the lot check and the
				// permission grid, and then returns.
				int x2 = apdat_.scene_.GetCenterMap().GetIsometricX(xi, yi) + offX;
				int y2 = apdat_.scene_.GetCenterMap().GetIsometricY(xi, yi) + offY - ((selChip != null) ? selChip.GetHeight() : 0);
				apdat_.DrawChipRange(g, model, x2, y2, rot, 7);
				if (constructBlinkWait_ < 10) {
					apdat_.DrawChipModel(g, model, x2, y2, false, rot);
				}
				return;
			}
			// Cells outside the lot draw nothing, and buildPermissions_ is not read for them.
			if (!apdat_.scene_.GetCenterMap().CheckLot(xi, yi)) {
				return;
			}
			// buildPermissions_ must already have been filled by a mode entry for this map.
			bool possible = buildPermissions_[yi][xi];
			int x = apdat_.scene_.GetCenterMap().GetIsometricX(xi, yi) + offX;
			int y = apdat_.scene_.GetCenterMap().GetIsometricY(xi, yi) + offY - ((selChip != null) ? selChip.GetHeight() : 0);
			apdat_.DrawChipRange(g, model, x, y, rot, possible ? 6 : 7);
			if (model.kougekiRange_ > 0) {
				// 攻撃範囲（範囲表示ONの時）
				DrawRangeFrame(g, apdat_.scene_.GetCenterMap(), model, xi, yi, model.kougekiRange_, possible ? 0 : 1, offX, offY, true);
			}
			if (constructBlinkWait_ < 10) {
				// When a chip is being changed to the model it already has, the existing building
				// is drawn in place of a bare model.
				if (state_ == 5 && changeChip_ != null && changeChip_.GetBuilding() != null) {
					if (model == changeChip_.GetBuilding().GetModel()) {
						apdat_.DrawBuilding(g, changeChip_.GetBuilding(), x, y, rot, 100);
					} else {
						apdat_.DrawChipModel(g, model, x, y, false, rot);
					}
				} else {
					apdat_.DrawChipModel(g, model, x, y, false, rot);
				}
			}
		}
		public override bool Resume()
		{
			// Always reports success after the base resume.
			base.Resume();
			return true;
		}
		public override bool Finish()
		{
			base.Finish();
			// Releases the off-screen game buffer, then restores the app's orientation.
			if (offGameScreen_ != null) {
				offGameScreen_.Dispose();
			}
			offGameScreen_ = null;
            app_.ResetOrientation();
			return true;
		}
		/// <summary>
		/// Updates the soft keys for the new state first, then resets the frame counter, dialog and
		/// the per-mode fields. Callers that need changeChip_, touchChip_ or isBuildTrack_ must set
		/// them after this call.
		/// </summary>
		public void ChangeState(int state)
		{
			SetStateSoftLabel(state);
			frame_ = 0;
			dialog_ = null;
			state_ = state;
			changeChip_ = null;
			isBuildTrack_ = false;
			touchChip_ = null;
		}

		/// <summary>
		/// 状態ごとのソフトキー（AppData.softLabels_ の番号 左, 右）。null はそのまま
		/// </summary>
		static readonly int[][] softLabels_ = new int[][] {
			/* STATE_MAIN */				new int[] { main.AppData.SOFT_MENU, main.AppData.SOFT_ZENTAI },
			/* STATE_BUILD */				new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_MODORU },
			/* STATE_DESTRUCT */			new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_MODORU },
			/* STATE_CATCH */				null,
			/* STATE_CATCH2 */				null,
			/* STATE_CHANGE_CHIP */			new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_MODORU },
			/* STATE_BUILD_ROAD */			new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_MODORU },
			/* STATE_ZENTAI */				new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_ZENTAI },
			/* STATE_BUILD_ATTACHMENT */	new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_MODORU },
			/* STATE_BUILD_OUDAN_HODOU */	new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_MODORU },
			/* STATE_ENLARGE */				null,
			/* STATE_CATCH_ENLARGE */		null,
			/* STATE_ITEM_USE */			new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_MODORU },
		};

		public void SetStateSoftLabel(int state)
		{
			// The table is indexed by state number, so a state above 12 is out of range. A null
			// entry leaves the current soft keys as they are.
			int[] labels = softLabels_[state];
			if (labels != null) {
				int slIdx0 = labels[0];
				int slIdx1 = labels[1];
                SetSoftLabel(main.AppData.softLabels_[slIdx0], main.AppData.softLabels_[slIdx1]);
			}
		}
		public void ProgressTime(int add, int frameCount)
		{
			// Adds to the time counter in save slot 3, then moves slot 15 one step toward 40 at
			// night or toward 0 by day, so a full swing takes 40 calls.
			apdat_.save_.ints[3] += add;
			//夜か？
			if (apdat_.CheckNightTime()) {
				apdat_.save_.ints[15] = main.AppData.Clamp(apdat_.save_.ints[15] + 1, 0, 40);
			} else {
				apdat_.save_.ints[15] = main.AppData.Clamp(apdat_.save_.ints[15] - 1, 0, 40);
			}
		}
		/// <summary>
		/// Spawns one enemy. Its cell is, in order of preference: the first drop whose item has
		/// flag 1048576 (that drop is removed), the chosen target building, a random free cell, or
		/// the player's home. Any chosen building has its humans sent back first.
		/// </summary>
		public void AppearEnemy()
		{
			game.Map townMap = apdat_.scene_.GetCenterMap();
			Vector<game.DropObject> haraheri = new Vector<game.DropObject>();
			Vector<game.DropObject> trap = new Vector<game.DropObject>();
			// Sorts the drops into two lists by item flag; an item with both flags goes into both.
			for (int i = 0; i < townMap.drops_.Size(); i++) {
				game.DropObject drop = townMap.drops_.ElementAt(i);
				if (drop.itemId_ == -1) {
					continue;
				}
				if (apdat_.itemData_[drop.itemId_].Check(1048576)) {
					haraheri.AddElement(drop);
				}
				if (apdat_.itemData_[drop.itemId_].Check(2097152)) {
					trap.AddElement(drop);
				}
			}
			game.Building building = null;
			java.util.Vector<game.Building> vec = townMap.GetLotBuildings();
			// Scans from a random start and wraps around: with 5 buildings and r = 3 the order is
			// 3, 4, 0, 1, 2. The first building that passes every filter is taken.
			int r = main.AppData.Random(vec.Size());
			bool safeFlag = false;
			for (int i = 0; i < vec.Size(); i++) {
				int idx = (i + r) % vec.Size();
				game.Building b = vec.ElementAt(idx);
				if (b.buildWait_ > 0) {
					continue;
				}
				if (!b.GetModel().Check(32)) {
					continue;
				}
				if (!b.GetModel().Check(16)) {
					continue;
				}
				if (b.IsConstructing() || b.be_destruct_) {
					continue;
				}
				bool haraheriFlag = false;
				// Skips buildings inside the 2-cell area around any drop whose item has flag
				// 2097152.
				for (int j = 0; j < trap.Size(); j++) {
					game.DropObject drop = trap.ElementAt(j);
					int[] ci = townMap.GetCellLocation(drop.x_, drop.y_);
					int[] rect = apdat_.GetAroundRect(townMap, ci[0], ci[1], 2);
					if (b.xi_ >= rect[0] && b.xi_ <= rect[2] && b.yi_ >= rect[1] && b.yi_ <= rect[3]) {
						haraheriFlag = true;
						break;
					}
				}
				if (haraheriFlag) {
					continue;
				}
				bool check = true;
				// Skips buildings that a type_ 2 human is visiting. safeFlag is set only while
				// this inner loop runs, that is, for a building that has passed the earlier
				// filters.
				for (int j = 0; j < apdat_.humans_.Size(); j++) {
					game.Human human = (game.Human)apdat_.humans_.ElementAt(j);
					if (human.type_ != 2) {
						continue;
					}
					if (apdat_.currentStage_.type_ == 0 && BitUtil.Check(human.flag_, 4096)) {
						safeFlag = true;
					}
					if (human.visit_ == b) {
						check = false;
						break;
					}
				}
				if (!check) {
					continue;
				}
				building = b;
				break;
			}
			// On a type_ 0 stage, a type_ 2 human with flag 4096 cancels the spawn entirely.
			if (safeFlag) {
				return;
			}
			// Half of the time, the target is re-picked at random among the eligible buildings
			// whose hp_ differs from GetParam(8). This pass does not check buildWait_. If no
			// building qualifies, the earlier choice stays.
			if (main.AppData.Random(2) == 0) {
				Vector<game.Building> bp = new Vector<game.Building>();
				for (int i = 0; i < vec.Size(); i++) {
					game.Building b = vec.ElementAt(i);
					if (!b.GetModel().Check(32)) {
						continue;
					}
					if (!b.GetModel().Check(16)) {
						continue;
					}
					if (b.IsConstructing() || b.be_destruct_) {
						continue;
					}
					bool haraheriFlag = false;
					for (int j = 0; j < trap.Size(); j++) {
						game.DropObject drop = trap.ElementAt(j);
						int[] ci = townMap.GetCellLocation(drop.x_, drop.y_);
						int[] rect = apdat_.GetAroundRect(townMap, ci[0], ci[1], 2);
						if (b.xi_ >= rect[0] && b.xi_ <= rect[2] && b.yi_ >= rect[1] && b.yi_ <= rect[3]) {
							haraheriFlag = true;
							break;
						}
					}
					if (haraheriFlag) {
						continue;
					}
					bool check = true;
					for (int j = 0; j < apdat_.humans_.Size(); j++) {
						game.Human human = (game.Human)apdat_.humans_.ElementAt(j);
						if (human.type_ != 2) {
							continue;
						}
						if (human.visit_ == b) {
							check = false;
							break;
						}
					}
					if (!check) {
						continue;
					}
					if (b.hp_ != b.GetParam(8)) {
						bp.AddElement(b);
					}
				}
				if (bp.Size() > 0) {
					r = main.AppData.Random(bp.Size());
					building = bp.ElementAt(r);
				}
			}
			game.MapChip mc = null;
			// Only the first such drop is used: the loop breaks after taking its cell and removing
			// it from the map.
			for (int i = 0; i < haraheri.Size();) {
				game.DropObject drop = haraheri.ElementAt(i);
				int[] ci = townMap.GetCellLocation(drop.x_, drop.y_);
				mc = townMap.mapchips_[ci[1]][ci[0]];
				townMap.drops_.RemoveElement(drop);
				break;
			}
			// Scans every lot cell from a random wrapped offset for one with no building and whose
			// under-stack model lacks flag 4.
			if (mc == null && building == null) {
				int xr2 = main.AppData.Random(townMap.lotRight_ + 1);
				int yr2 = main.AppData.Random(townMap.lotBottom_ + 1);
				for (int i = 0; i <= townMap.lotBottom_; ++i) {
					for (int j = 0; j <= townMap.lotRight_; ++j) {
						int x2 = (j + xr2) % (townMap.lotRight_ + 1);
						int y2 = (i + yr2) % (townMap.lotBottom_ + 1);
						game.MapChip m = townMap.mapchips_[y2][x2];
						if (m.GetBuilding() != null) {
							continue;
						}
						if (m.GetUnderStackTopModel().Check(4)) {
							continue;
						}
						mc = m;
						break;
					}
					if (mc != null) {
						break;
					}
				}
				if (mc == null && building == null) {
					building = apdat_.GetOwn().home_;
				}
			}
			// With no drop cell or free cell, the enemy appears on the target building's chip.
			if (mc == null && building != null) {
				mc = building.GetMapChip();
			}
			if (building != null) {
				building.ReturnHumans(true);
			}
			bool boss = false;
			// A boss appears on a type_ 0 stage once killCount_ reaches GetKillNum() and the stage
			// is not finished.
			if (apdat_.currentStage_.type_ == 0 && apdat_.currentStage_.killCount_ >= apdat_.currentStage_.GetKillNum() && !apdat_.currentStage_.finish_ && !safeFlag) {
				boss = true;
			}
			// mc is non-null here unless the player has no home and every earlier choice failed.
			game.Human enemy = townMap.SetupEnemyHuman(mc.xi_, mc.yi_, boss);
			string cap = (LT("敵が現れた!!"));
			enemy.map_.AddMapHistory(cap, enemy);
			// Event 21 runs only the first time an enemy appears.
			if (!apdat_.CheckAlreadyEvent(21)) {
				apdat_.ExecEvent(21);
			}
			// The appearance sound plays only for ordinary enemies.
			if (!boss) {
				apdat_.PlaySe(49);
			}
		}
		private void Appear(int x, int y, game.Human human)
		{
			human.AppearDirect(x, y);
		}
		/// <summary>
		/// Enters attachment placement in state 8 without rebuilding buildPermissions_;
		/// DrawBuildModel does not read the grid in that state.
		/// </summary>
		public bool BuildAttachmentMode(int no)
		{
			data.ChipModel model = apdat_.chipModels_[no];
			buildNo_ = no;
			buildRoadStartX_ = -1;
			buildRoadStartY_ = -1;
			ChangeState(8);
			
			// rotateFlag_ holds one bit per rotation, so rotation 2 is bit 4. A rotation the model
			// does not allow falls back to 0, and models of type_ 4 always use 4.
			if (!BitUtil.Check(model.rotateFlag_, 1 << buildRotate_)) {
				buildRotate_ = 0;
			}
			if (model.type_ == 4) {
				buildRotate_ = 4;
			}
			constructBlinkWait_ = 0;
			focus_ = null;
			trackingFocus_ = false;
			catchHuman_ = null;
			buildTouchFrame_ = 0;
			isBuildTrack_ = false;
			//チュートリアル
            if (model.Check(67108864) && !apdat_.CheckAlreadyEvent(88))
			{
				apdat_.ExecEvent(88);
			}
			if (model.Check(134217728) && !apdat_.CheckAlreadyEvent(86))
			{
				apdat_.ExecEvent(86);
			}
			return true;
		}

        /// <summary>
        /// Enters item use and marks each town-map cell where model 50 could be built. This uses
        /// GetTownMap rather than the center map used by the other modes.
        /// </summary>
        public void ItemUseMode(int no)
        {
            itemNo_ = no;
            ChangeState(STATE_ITEM_USE);

            game.Map townMap = apdat_.scene_.GetTownMap();
            // The dimensions are height then width, so the grid is read as [yi][xi].
            buildPermissions_ = JTool.MakeArray<bool[][]>(new int[] { 
                townMap.GetHeightNum(),
                townMap.GetWidthNum() 
            });
            for (int i = 0; i < buildPermissions_.Length; i++)
            {
                for (int j = 0; j < buildPermissions_[i].Length; j++)
                {
                    buildPermissions_[i][j] = apdat_.IsBuildPossible(townMap, 50, j, i, -1);
                }
            }
        }

		/// <summary>
		/// Picks the placement state from the model: type_ 6 uses state 9, flag 256 uses state 6,
		/// and everything else uses state 1. A rotation the model does not allow falls back to
		/// model.frame_.
		/// </summary>
		public bool BuildMode(int no)
		{
			data.ChipModel model = apdat_.chipModels_[no];
			buildNo_ = no;
			destructRoadModel_ = -1;
			buildRoadStartX_ = -1;
			buildRoadStartY_ = -1;
			if (model.type_ == 6) {
				ChangeState(9);
			} else if (model.Check(256)) {
				ChangeState(6);
			} else {
				ChangeState(1);
			}
			
			if (!BitUtil.Check(model.rotateFlag_, 1 << buildRotate_)) {
				buildRotate_ = model.frame_;
			}
			if (model.type_ == 4) {
				buildRotate_ = 4;
			}
			// The permission check inside uses buildNo_, so buildNo_ must be set before this call.
			SetupBuildPermission(model.id_);
			constructBlinkWait_ = 0;
			focus_ = null;
			trackingFocus_ = false;
			catchHuman_ = null;
			buildTouchFrame_ = 0;
			isBuildTrack_ = false;
			//チュートリアル
			if (BitUtil.Check(model.typeFlag_, 2) && !apdat_.CheckAlreadyEvent(68))
			{
				apdat_.ExecEvent(68);
			}
			if (model.Check(2097152) && !apdat_.CheckAlreadyEvent(87))
			{
				apdat_.ExecEvent(87);
			}
			return true;
		}
		private void SetupBuildPermission(int buildId)
		{
			game.Map townMap = apdat_.scene_.GetCenterMap();
			data.ChipModel model = apdat_.chipModels_[buildId];
			buildPermissions_ = JTool.MakeArray<bool[][]>(new int[] { 
				townMap.GetHeightNum(),
				townMap.GetWidthNum()
			});
			for (int i = 0; i < buildPermissions_.Length; i++)
			{
				for (int j = 0; j < buildPermissions_[i].Length; j++)
				{
					buildPermissions_[i][j] = apdat_.IsBuildPossible(townMap, buildNo_, j, i, -1);
				}
			}
		}
		/// <summary>
		/// Marks a cell as removable when it lies in the lot, its effective model has flag 16 and
		/// any removal term script passes. The effective model is the struct building's model if
		/// there is one, otherwise the chip's model, otherwise the under-stack top.
		/// </summary>
		public bool DestructMode()
		{
			ChangeState(2);
			destructRoadModel_ = -1;
			buildRoadStartX_ = -1;
			buildRoadStartY_ = -1;
			game.Map townMap = apdat_.scene_.GetCenterMap();
			buildPermissions_ = JTool.MakeArray<bool[][]>(new int[] {
				townMap.GetHeightNum(),
				townMap.GetWidthNum()
			});
			for (int i = 0; i < buildPermissions_.Length; i++) {
				for (int j = 0; j < buildPermissions_[i].Length; j++) {
					game.MapChip mc = townMap.mapchips_[i][j];
					data.ChipModel model = mc.GetModel();
					if (mc.GetStructBuilding() != null) {
						model = mc.GetStructBuilding().GetModel();
					}
					if (model == null) {
						model = mc.GetUnderStackTopModel();
					}
					buildPermissions_[i][j] = false;
					if (!townMap.CheckLot(j, i)) {
						continue;
					}
					if (model != null) {
						buildPermissions_[i][j] = model.Check(16);
						if (model != null && buildPermissions_[i][j] && model.removalTermScript_.Length > 0) {
							buildPermissions_[i][j] = apdat_.CheckTermScript(model.removalTermScript_, null);
						}
					}
				}
			}
			focus_ = null;
			trackingFocus_ = false;
			catchHuman_ = null;
			// buildNo_ -1 means no model is selected, so BuildAfter leaves every new_ marker
			// alone.
			buildNo_ = -1;
			if (!apdat_.CheckAlreadyEvent(90))
			{
				apdat_.ExecEvent(90);
			}
			buildTouchFrame_ = 0;
			isBuildTrack_ = false;
			touchChip_ = null;
			return true;
		}
		/// <summary>
		/// Enters chip-change mode with no chip picked. Cells are allowed when their model has
		/// flags 131072 and 32, except flag-16 models with id 256 or 257.
		/// </summary>
		public bool ChangeChipMode()
		{
			ChangeState(5);
			buildRoadStartX_ = -1;
			buildRoadStartY_ = -1;
			changeChip_ = null;
			UpdateChangeChipPermission();
			focus_ = null;
			trackingFocus_ = false;
			catchHuman_ = null;
			buildNo_ = -1;
			if (!apdat_.CheckAlreadyEvent(91))
			{
				apdat_.ExecEvent(91);
			}
			buildTouchFrame_ = 0;
			isBuildTrack_ = false;
			touchChip_ = null;
			return true;
		}
		/// <summary>
		/// With a chip given, the grid from UpdateChangeChipPermission is then replaced by the
		/// build permissions for buildNo. mc must be non-null because its frame seeds buildRotate_.
		/// </summary>
		public bool ChangeChipMode(game.MapChip mc, int buildNo)
		{
			ChangeState(5);
			buildRoadStartX_ = -1;
			buildRoadStartY_ = -1;
			changeChip_ = mc;
			UpdateChangeChipPermission();
			focus_ = null;
			trackingFocus_ = false;
			catchHuman_ = null;
			buildNo_ = buildNo;
			if (!apdat_.CheckAlreadyEvent(91))
			{
				apdat_.ExecEvent(91);
			}
			buildRotate_ = changeChip_.GetFrame();
			SetupBuildPermission(buildNo_);
			buildTouchFrame_ = 0;
			isBuildTrack_ = false;
			return true;
		}
		private void UpdateChangeChipPermission()
		{
			game.Map townMap = apdat_.scene_.GetCenterMap();
			buildPermissions_ = JTool.MakeArray<bool[][]>(new int[] {
				townMap.GetHeightNum(),
				townMap.GetWidthNum()
			});
			for (int i = 0; i < buildPermissions_.Length; i++) {
				for (int j = 0; j < buildPermissions_[i].Length; j++) {
					game.MapChip mc = townMap.mapchips_[i][j];
					buildPermissions_[i][j] = false;
					if (!townMap.CheckLot(j, i)) {
						continue;
					}
					data.ChipModel model = mc.GetModel();
					game.Building building = mc.GetBuilding();
					if (building != null) {
						model = building.GetModel();
					}
					if (model != null) {
						if (model.Check(16) && (model.id_ == 256 || model.id_ == 257)) {
							continue;
						}
						if (model.Check(131072) && model.Check(32)) {
							buildPermissions_[i][j] = true;
						}
					}
				}
			}
		}
		public void BuildBefore()
		{
		}
		public void BuildAfter()
		{
			// After a build, clears the model's new_ marker and then refreshes the center map with
			// UpdateMichiganai.
			if (state_ != 2 && buildNo_ != -1 && apdat_.chipModels_[buildNo_].new_) {
				apdat_.chipModels_[buildNo_].new_ = false;
			}
			game.Map townMap = apdat_.scene_.GetCenterMap();
			townMap.UpdateMichiganai();
		}
		/// <summary>
		/// Starts a camera move that follows the human. The start cursor comes from save slots 4
		/// and 5, and int.MaxValue end cursors mean there is no fixed target. A type_ 2 human also
		/// plays sound 34.
		/// </summary>
		public void StartCatch(game.Human human)
		{
			focus_ = human;
			catchHuman_ = human;
			catchMapChip_ = null;
			catchFrame_ = 0;
			catchStartCursorX_ = apdat_.save_.ints[4];
			catchStartCursorY_ = apdat_.save_.ints[5];
			ChangeState(3);
			catchStartScale_ = 0;
			trackingFocus_ = true;
			catchEndCursorX_ = int.MaxValue;
			catchEndCursorY_ = int.MaxValue;
			catchEndState_ = -1;
			infoChip_ = null;
            if (focus_.type_ == 2)
            {
				apdat_.PlaySe(34);
			}
		}
		public void StartCatch(game.MapChip mc)
		{
			focus_ = null;
			catchHuman_ = null;
			catchMapChip_ = mc;
			catchFrame_ = 0;
			catchStartCursorX_ = apdat_.save_.ints[4];
			catchStartCursorY_ = apdat_.save_.ints[5];
			catchStartScale_ = 0;
			catchEndCursorX_ = int.MaxValue;
			catchEndCursorY_ = int.MaxValue;
			ChangeState(3);
			trackingFocus_ = false;
			infoChip_ = null;
		}
		/// <summary>
		/// Unlike the other overloads, this does not call ChangeState, so the current mode stays.
		/// It sets isBuildTrack_ and a fixed end cursor plus the state to use at the end.
		/// </summary>
		public void StartCatch(game.MapChip mc, int tx, int ty, int state)
		{
			focus_ = null;
			catchHuman_ = null;
			catchMapChip_ = mc;
			catchFrame_ = 0;
			catchStartCursorX_ = apdat_.save_.ints[4];
			catchStartCursorY_ = apdat_.save_.ints[5];
			catchStartScale_ = 0;
			catchEndCursorX_ = tx;
			catchEndCursorY_ = ty;
			catchEndState_ = state;
			isBuildTrack_ = true;
			trackingFocus_ = false;
			infoChip_ = null;
		}
		/// <summary>
		/// マップチップへカーソルを移す（通常時は凝視、建設系の状態ではそのまま）
		/// </summary>
		public void StartCatch2(game.MapChip mc)
		{
			// In the main state, the camera moves from the current cursor in state 4 and sets
			// infoChip_. In other states, it moves while keeping the current mode.
			if (state_ == STATE_MAIN) {
				StartCatch3(mc, apdat_.save_.ints[4], apdat_.save_.ints[5]);
			} else {
				StartCatch(mc, int.MaxValue, int.MaxValue, -1);
			}
		}
		public void StartCatch3(game.MapChip mc, int cx, int cy)
		{
			focus_ = null;
			catchHuman_ = null;
			catchMapChip_ = mc;
			catchFrame_ = 0;
			catchStartCursorX_ = cx;
			catchStartCursorY_ = cy;
			catchStartScale_ = 0;
			catchEndCursorX_ = int.MaxValue;
			catchEndCursorY_ = int.MaxValue;
			catchEndState_ = -1;
			ChangeState(4);
			trackingFocus_ = false;
			infoChip_ = mc;
		}
		/// <summary>
		/// Records the current scale_ as the start so the zoom can move from it to scale.
		/// </summary>
		public void StartCatchAndScale(game.MapChip mc, int scale)
		{
			focus_ = null;
			catchHuman_ = null;
			catchMapChip_ = mc;
			catchFrame_ = 0;
			catchStartCursorX_ = apdat_.save_.ints[4];
			catchStartCursorY_ = apdat_.save_.ints[5];
			catchStartScale_ = scale_;
			catchEndScale_ = scale;
			catchEndCursorX_ = int.MaxValue;
			catchEndCursorY_ = int.MaxValue;
			catchEndState_ = -1;
			ChangeState(3);
			trackingFocus_ = false;
			infoChip_ = null;
		}
		public void StartCatchEnlarge(game.MapChip mc)
		{
			if (mc == null) {
				return;
			}
			focus_ = null;
			catchHuman_ = null;
			catchMapChip_ = mc;
			catchFrame_ = 0;
			catchStartCursorX_ = apdat_.save_.ints[4];
			catchStartCursorY_ = apdat_.save_.ints[5];
			catchEndCursorX_ = int.MaxValue;
			catchEndCursorY_ = int.MaxValue;
			catchEndState_ = -1;
			ChangeState(STATE_CATCH_ENLARGE);
			trackingFocus_ = false;
		}
		/// <summary>
		/// Targets the chip at the lot's bottom-right corner.
		/// </summary>
		public void Enlarge()
		{
			game.Map townMap = apdat_.scene_.GetCenterMap();
			game.MapChip mc = townMap.mapchips_[townMap.lotBottom_][townMap.lotRight_];
			if (mc == null) {
				return;
			}
			StartCatchEnlarge(mc);
		}
		/// <summary>
		/// Sums the model's price for each cell on the dragged line that is in range, has an
		/// under-stack model that is not already buildNo, and allows building there.
		/// </summary>
		public int GetBuildRoadPrice(int buildNo)
		{
			Vector<int[]> list = GetBuildRoadList(buildNo);
			game.Map townMap = apdat_.scene_.GetCenterMap();
			int price = 0;
			for (int i = 0; i < list.Size(); i++) {
				int[] pair = list.ElementAt(i);
				if (!townMap.CheckDataRange(pair[0], pair[1])) {
					continue;
				}
				game.MapChip mc = townMap.mapchips_[pair[1]][pair[0]];
				data.ChipModel model = mc.GetUnderStackTopModel();
				if (model == null) {
					continue;
				}
				if (model.id_ == buildNo) {
					continue;
				}
				if (apdat_.IsBuildPossible(townMap, apdat_.chipModels_[buildNo].id_, mc.xi_, mc.yi_, -1)) {
					price += apdat_.chipModels_[buildNo].GetPrice();
				}
			}
			return price;
		}
		/// <summary>
		/// Sums removal_ for each cell on the line whose under-stack model is modelNo, skipping
		/// cells that are parts of a building.
		/// </summary>
		public int GetDestructRoadPrice(int modelNo)
		{
			Vector<int[]> list = GetBuildRoadList(modelNo);
			game.Map townMap = apdat_.scene_.GetCenterMap();
			int price = 0;
			for (int i = 0; i < list.Size(); i++) {
				int[] pair = list.ElementAt(i);
				if (!townMap.CheckDataRange(pair[0], pair[1])) {
					continue;
				}
				game.MapChip mc = townMap.mapchips_[pair[1]][pair[0]];
				data.ChipModel model = mc.GetUnderStackTopModel();
				game.ModelObject obj = mc.GetUnderStackTop();
				if (model == null || model.id_ != modelNo) {
					continue;
				}
				//建物の場合、parentIdがセットされている
				if (obj.parentXi_ != -1) {
					continue;
				}
				price += model.removal_;
			}
			return price;
		}
		/// <summary>
		/// Returns {xi, yi, rotation} for every cell on the road line from buildRoadStartX_/Y_ to
		/// the cursor; the list is empty while no start is set.
		/// </summary>
		public java.util.Vector<int[]> GetBuildRoadList(int modelId)
		{
			data.ChipModel model = apdat_.chipModels_[modelId];
			int[] cell = GetCurCellLocation();
			if (model.Check(256)) {
				// For flag-256 models, snaps the cursor to the last cell of its block. With width
				// 2, cell 4 gives 4 + 1 - 0 = 5 and cell 5 gives 5 + 1 - 1 = 5.
				cell[0] = cell[0] + (model.GetWidthNum() - 1) - (cell[0] % model.GetWidthNum());
				cell[1] = cell[1] + (model.GetHeightNum() - 1) - (cell[1] % model.GetHeightNum());
			}
			Vector<int[]> list = new Vector<int[]>();
			game.Map townMap = apdat_.scene_.GetCenterMap();
			if (buildRoadStartX_ != -1) {
				int left = main.AppData.Min(buildRoadStartX_, cell[0]);
				int top = main.AppData.Min(buildRoadStartY_, cell[1]);
				int right = main.AppData.Max(buildRoadStartX_, cell[0]);
				int bottom = main.AppData.Max(buildRoadStartY_, cell[1]);
				int buildRotate = 0;
				// Keeps only the longer axis. Start (3,3) and cursor (8,5) give the row y = 3 with
				// x from 3 to 8 and rotation 4. A tie keeps the column at the start x with
				// rotation 0.
				if (right - left > bottom - top) {
					bottom = top = buildRoadStartY_;
					buildRotate = 4;
				} else {
					right = left = buildRoadStartX_;
					buildRotate = 0;
				}
				// Steps by the model's size so that multi-cell pieces do not overlap; off-map
				// cells and cells with no under-stack model are left out.
				for (int i = top; i <= bottom; i += model.GetHeightNum()) {
					for (int j = left; j <= right; j += model.GetWidthNum()) {
						if (0 <= j && j < townMap.GetWidthNum() && 0 <= i && i < townMap.GetHeightNum()) {
							game.MapChip mc = townMap.mapchips_[i][j];
							data.ChipModel underModel = mc.GetUnderStackTopModel();
							if (underModel == null) {
								continue;
							}
							list.AddElement(new int[] { 
								mc.xi_,
								mc.yi_,
								buildRotate
							});
						}
					}
				}
			}
			return list;
		}
		/// <returns>道などを置く最後のマス（道連続構築中は始点からの直線上）</returns>
		public int[] GetBuildRoadLastLocation(int modelId)
		{
			data.ChipModel model = apdat_.chipModels_[modelId];
			int[] cell = GetCurCellLocation();
			if (model.Check(256)) {
				cell[0] = cell[0] + (model.GetWidthNum() - 1) - (cell[0] % model.GetWidthNum());
				cell[1] = cell[1] + (model.GetHeightNum() - 1) - (cell[1] % model.GetHeightNum());
			}
			// In state STATE_BUILD_ROAD with a start set, this uses the same axis rule as
			// GetBuildRoadList, so the end cell lies on the listed line.
			if (state_ == STATE_BUILD_ROAD && buildRoadStartX_ != -1) {
				if (java.lang.JMath.Abs(cell[0] - buildRoadStartX_) > java.lang.JMath.Abs(cell[1] - buildRoadStartY_)) {
					cell[1] = buildRoadStartY_;
				} else {
					cell[0] = buildRoadStartX_;
				}
			}
			return cell;
		}
		/// <returns>座標(x, y)がマス(xi, yi)かその隣のマスなら true</returns>
		public bool CheckTouchCell(int xi, int yi, int x, int y)
		{
			int[] cell = apdat_.scene_.GetCenterMap().GetCellLocation(x, y);
			// Either axis may differ by up to 1, so the nine cells of the 3x3 block around (xi,
			// yi) all count.
			return java.lang.JMath.Abs(cell[0] - xi) <= 1 && java.lang.JMath.Abs(cell[1] - yi) <= 1;
		}
		/// <returns>座標(x, y)に追加建築物の場所がある建物（buildNo は建てる物、-1 は指定なし）</returns>
		public game.Building GetAttachParentBuilding(game.Map map, int x, int y, int buildNo)
		{
			// Returns the first building, in map order, that has a child slot at (x, y).
			for (int i = 0; i < map.buildings_.Size(); i++) {
				game.Building b = map.buildings_.ElementAt(i);
				if (b.GetChildrenPosInfo(x, y, buildNo) != null) {
					return b;
				}
			}
			return null;
		}
		/// <returns>座標(x, y)の追加建築物の場所が空いていれば true</returns>
		public bool IsAttachmentBuildOK(game.Map map, int x, int y, int buildNo)
		{
			game.Building b = GetAttachParentBuilding(map, x, y, buildNo);
			if (b == null) {
				return false;
			}
			// Element 0 of the position info selects the child slot to check.
			return b.GetChildBuilding(b.GetChildrenPosInfo(x, y, buildNo)[0]) == null;
		}
		/// <returns>座標(x, y)に追加建築物があれば true</returns>
		public bool IsAttachmentDestructOK(game.Map map, int x, int y)
		{
			game.Building b = GetAttachParentBuilding(map, x, y, -1);
			if (b == null) {
				return false;
			}
			return b.GetChildBuilding(b.GetChildrenPosInfo(x, y, -1)[0]) != null;
		}
		/// <summary>
		/// 建てる向きを、建物が持つ次の向きにする
		/// </summary>
		public void UpdateBuildRotate(int no)
		{
			data.ChipModel model = apdat_.chipModels_[no];
			// Tries each following rotation cyclically and takes the first the model allows. With
			// bits 0 and 4 allowed and rotation 0, it tries 1, 2 and 3, then picks 4. If no
			// rotation is allowed, buildRotate_ stays as it is.
			for (int i = 1; i <= data.ChipModel.ROTATE_COUNT; i++) {
				int r = (buildRotate_ + i) % data.ChipModel.ROTATE_COUNT;
				if (BitUtil.Check(model.rotateFlag_, 1 << r)) {
					buildRotate_ = r;
					return;
				}
			}
		}
		/// <summary>
		/// タッチした落とし物を拾う（お金・経験値・お肉はステータスバーへ飛ばす）
		/// </summary>
		public void TouchDropObject(java.util.Vector<game.DropObject> drops)
		{
			for (int i = 0; i < drops.Size(); i++) {
				game.DropObject drop = drops.ElementAt(i);
				if (drop.sozaiId_ != -1) {
					data.SozaiData sozai = apdat_.sozaiData_[drop.sozaiId_];
					// Materials of type_ 0, 1 and 3 fly to the status bar and skip STATE_GET;
					// other materials add value_ to stock right away.
					if (sozai.type_ == 0 || sozai.type_ == 1 || sozai.type_ == 3) {
						drop.ChangeState(game.DropObject.STATE_TO_STATUS_BAR);
						continue;
					}
					sozai.AddStock(drop.value_);
				} else if (drop.itemId_ != -1 && apdat_.itemData_[drop.itemId_].Check(data.ItemData.FLAG_TIME_CAPSUL)) {
					// 時間の過ぎたタイムカプセルを開ける
					form.SubForm capsul = new form.SubForm(form.SubForm.TYPE_TIME_CAPSUL);
					capsul.drop_ = drop;
					Push(capsul);
				} else if (drop.itemId_ != -1) {
					// Any other item adds one to stock. A drop with neither a material nor an item
					// just goes to STATE_GET.
					apdat_.itemData_[drop.itemId_].AddStock(1);
				}
				drop.ChangeState(game.DropObject.STATE_GET);
			}
		}
	}
}
