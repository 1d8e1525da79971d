/*
 * Builds the per-frame draw lists for the game view. MakeZSortMain clears layers 0 and 2 of
 * apdat_, then walks the center map's humans, visible tiles, buildings, bullets, smoke, drops and
 * speech balloons. Each on-screen sprite goes through apdat_.InsertGameObject with a layer, a
 * scene code, a key, a depth and draw arguments, and both layers are passed to Zsort at the end.
 * Screen positions are world draw positions plus the negated camera offset. A first human pass
 * sets draw_ and paint info, which the last human pass reads. MakeZSortZimen separately fills and
 * sorts layer 1 from every visible tile's under-stack.
 */
using System;
using System.Linq;
using kairo.unity.graph;
using kairo.unity.math;
using kairo.unity.ui;
using kairo.unity.util;
using game;
using main;
using UnityEngine;

namespace form
{
    public partial class GameForm : MyFormBase
    {
        /// <summary>
        /// Rebuilds layers 0 and 2 from nothing on every call. Most inserts are preceded by a
        /// rectangle test against the view, so off-screen sprites mostly never reach the lists.
        /// zsortMillis_ receives the time spent building the lists and zsortMillis2_ the time spent
        /// in the two Zsort calls.
        /// </summary>
        public void MakeZSortMain()
        {
            // start is used twice: first to time the list building, then, after the finally block,
            // reset to time the two Zsort calls.
            long start = java.lang.JSystem.CurrentTimeMillis();

            // A non-zero save_.ints[10] turns on enlarge. Below, enlarge adds the lot-edge markers
            // (when map flag 4 is clear), the flag 8192 antenna copies, the seb 94 sprite for
            // plain sozai drops and the scene 24 object for flag 8 vehicles.
            bool enlarge = apdat_.save_.ints[10] != 0;
            Map center_map = apdat_.scene_.GetCenterMap();
            int[] cur_cell_location = GetCurCellLocation();
            bool load0 = true;
            load0 = !center_map.CheckLot(cur_cell_location[0], cur_cell_location[1]);
            // scene_mode is the inverse of sceneMode_ and gates the building and human
            // speech-balloon passes near the end of the build.
            bool scene_mode = !sceneMode_;

            // VIEW_W and VIEW_H are overwritten with the game size while the lists are built and
            // restored from these copies in the finally block, so an exception midway still leaves
            // the form with its previous view size.
            int before_view_w = VIEW_W;
            int before_view_h = VIEW_H;
            // camera_sod_x and camera_sod_y are the negated camera position, so adding them to a
            // world draw coordinate gives a screen coordinate: camX_ 300 and a chip drawX_ of 420
            // give screen x 120.
            int camera_sod_x = -camX_;
            int camera_sod_y = -camY_;
            // Only layers 0 and 2 are emptied here; layer 1 is cleared, filled and sorted by
            // MakeZSortZimen.
            apdat_.ClearZSortObjects(0);
            apdat_.ClearZSortObjects(2);


            try
            {
                // Every view test below compares against these game dimensions, not the form's own
                // size.
                VIEW_W = GetGameWidth();
                VIEW_H = GetGameHeight();

                // First human pass: draw_ is reset for each human, and humans on other maps stop
                // there with draw_ false. Humans on the center map are marked drawable when an
                // approximate sprite box overlaps the view.
                for (int i = 0; i < apdat_.humans_.Size(); i++)
                {
                    Human human = apdat_.humans_.ElementAt(i);
                    data.Character ch_data = human.GetCharacter();
                    human.draw_ = false;
                    if (human.map_ != center_map)
                    {
                        continue;
                    }

                    // The box is 80 by 85 units scaled by scale_ percent, anchored 40 scaled units
                    // left of the feet and lifted by z_. With scale_ 150 the box is 120 wide and
                    // 127 high (85 * 150 / 100 truncates), starting 60 left of and 127 above the
                    // feet.
                    int x = (int)human.x_ + camera_sod_x - 40 * ch_data.scale_ / 100;
                    int y = (int)human.y_ + camera_sod_y - (int)human.z_ - 85 * ch_data.scale_ / 100;
                    int w = 80 * ch_data.scale_ / 100;
                    int h = 85 * ch_data.scale_ / 100;

                    // Humans outside the view still get UpdatePaintInfo, so paintInfo_ follows the
                    // camera. They skip RecordPosition and keep draw_ false, which makes the last
                    // human pass skip their drawing.
                    if ((x + w) < 0 || (y + h) < 0 || VIEW_W < x || VIEW_H < y)
                    {
                        human.UpdatePaintInfo(camera_sod_x, camera_sod_y);
                        continue;
                    }
                    human.draw_ = true;

                    // A visible human records its position before its paint info is refreshed; the
                    // last pass reads the refreshed paintInfo_.
                    human.RecordPosition();
                    human.UpdatePaintInfo(camera_sod_x, camera_sod_y);
                }
                // tiles is indexed as [row][column], that is tiles[y][x]; every lookup below keeps
                // this order.
                MapChip[][] tiles = center_map.mapchips_;

                // Visible tile range: columns run from the camera's top-left cell minus 4 to the
                // bottom-right cell plus 4. Rows run from the row of the top-right corner to the
                // row of the bottom-left corner plus 4. Each bound is limited to the lot edges
                // through ClampMin and ClampMax.
                int tx0 = (AppData.ClampMin(center_map.GetCellLocation(camX_, camY_)[0] - 4, center_map.lotLeft_));
                int tx1 = (AppData.ClampMax(center_map.GetCellLocation(VIEW_W + camX_, VIEW_H + camY_)[0] + 4, center_map.lotRight_));
                int ty0 = (AppData.ClampMin(center_map.GetCellLocation(VIEW_W + camX_, camY_)[1], center_map.lotTop_));
                int ty1 = (AppData.ClampMax(center_map.GetCellLocation(camX_, VIEW_H + camY_)[1] + 4, center_map.lotBottom_));

                // Lot-edge markers need enlarge on and map flag 4 clear. The loop steps 4 cells at
                // a time and acts only on positions in the column just right of the lot or in the
                // row just below it. A marker therefore appears on an edge only when lotRight_ + 1
                // or lotBottom_ + 1 is a multiple of 4; for lotRight_ 7, column 8 qualifies.
                if (enlarge && center_map.data_.Check(4) == false)
                {
                    for (int i = 0; i <= center_map.lotBottom_ + 1; i += 4)
                    {
                        for (int j = 0; j <= center_map.lotRight_ + 1; j += 4)
                        {
                            if (j == center_map.lotRight_ + 1 || i == center_map.lotBottom_ + 1)
                            {
                                // When the lot already spans the whole mapchips array, edge
                                // positions in row 0 or column 0 are skipped.
                                if (center_map.lotRight_ == center_map.mapchips_[0].Length - 1 && center_map.lotBottom_ == center_map.mapchips_.Length - 1)
                                {
                                    if (j == 0 || i == 0)
                                    {
                                        continue;
                                    }
                                }

                                int isox;
                                int isoy;
                                // Inside the data range the screen position comes from the chip
                                // three cells further down and right, tiles[i + 3][j + 3]. Outside
                                // it, the position is computed from GetIsometricX and
                                // GetIsometricY of the cell one up and one left, plus the map's
                                // view offset. Both results are then shifted by the camera.
                                if (center_map.CheckDataRange(j, i))
                                {
                                    MapChip mapchip = tiles[i + 3][j + 3];
                                    isox = mapchip.drawX_ + camera_sod_x;
                                    isoy = mapchip.drawY_ + camera_sod_y;
                                }
                                else
                                {
                                    isox = center_map.GetIsometricX(j - 1, i - 1) + center_map.viewOffsetX_ + camera_sod_x;
                                    isoy = center_map.GetIsometricY(j - 1, i - 1) + center_map.viewOffsetY_ + camera_sod_y;
                                }
                                int z_sort = 0;
                                int alpha = 255;
                                Seb seb_dat = apdat_.resChip_.seb[18];
                                int[] brect = apdat_.GetBRectSeb(seb_dat, isox, isoy, 0);
                                bool hit = BririlinMath.CheckHitRect(0, 0, VIEW_W, VIEW_H, brect[0], brect[1], brect[2], brect[3]);

                                // The seb 18 sprite is queued without a view test whenever the
                                // position is inside the data range. Its depth is isoy + 1024, and
                                // its key packs the cell as i * 100 + j, so row 8, column 4 gives
                                // 804.
                                if (center_map.CheckDataRange(j, i))
                                {
                                    apdat_.InsertGameObject(0, 9, i * 100 + j, isoy + 1024, 18, 0, isox, isoy, z_sort, -1, alpha);
                                }

                                //拡大可能なのを表示
                                int frame = 0;
                                // frame picks the marker sprite by edge position: 8 at the left
                                // end of the bottom row, 7 at the top of the right column, 6 at
                                // the corner past both edges, 1 elsewhere in the right column and
                                // 2 elsewhere in the bottom row.
                                if (j == 0 && i == center_map.lotBottom_ + 1)
                                {
                                    frame = 8;
                                }
                                else if (j == center_map.lotRight_ + 1 && i == 0)
                                {
                                    frame = 7;
                                }
                                else if (j == center_map.lotRight_ + 1 && i == center_map.lotBottom_ + 1)
                                {
                                    frame = 6;
                                }
                                else if (j == center_map.lotRight_ + 1)
                                {
                                    frame = 1;
                                }
                                else if (i == center_map.lotBottom_ + 1)
                                {
                                    frame = 2;
                                }

                                if (center_map.lotRight_ == center_map.mapchips_[0].Length - 1 && center_map.lotBottom_ == center_map.mapchips_.Length - 1)
                                {
                                    if (j == 1 && i == center_map.lotBottom_ + 1)
                                    {
                                        frame = 8;
                                    }
                                    else if (j == center_map.lotRight_ + 1 && i == 1)
                                    {
                                        frame = 7;
                                    }
                                }

                                // With enlargeCount_ at 5, markers outside the right column shift
                                // by (120, 60). The far corner sits in the right column but shifts
                                // as well.
                                if (center_map.enlargeCount_ == 5)
                                {
                                    if (j != center_map.lotRight_ + 1)
                                    {
                                        isox += 120;
                                        isoy += 60;
                                    }
                                    else if (j == center_map.lotRight_ + 1 && i == center_map.lotBottom_ + 1)
                                    {
                                        isox += 120;
                                        isoy += 60;
                                    }
                                }

                                // The seb 56 marker is culled with the chosen frame and queued
                                // with a depth one unit above the seb 18 sprite of the same cell,
                                // under the same i * 100 + j key.
                                seb_dat = apdat_.resChip_.seb[56];
                                brect = apdat_.GetBRectSeb(seb_dat, isox, isoy, frame);
                                hit = BririlinMath.CheckHitRect(0, 0, VIEW_W, VIEW_H, brect[0], brect[1], brect[2], brect[3]);
                                if (hit)
                                {
                                    apdat_.InsertGameObject(0, 9, i * 100 + j, isoy + 1024 + 1, 56, frame, isox, isoy, z_sort, -1, alpha);
                                }
                            }
                        }
                    }
                }
                // errLine_ is set to a stage number as the build advances, so at any moment it
                // holds the last stage reached.
                errLine_ = 110;
                // Main tile pass over the visible range, row by row. For each chip it computes the
                // ground screen position (isox, isoy) and the raised position (bx, by). It then
                // queues placement markers, construction sprites, building parts, status icons and
                // bullets.
                for (int y = ty0; y <= ty1; y++)
                {
                    for (int x = tx0; x <= tx1; x++)
                    {
                        if (x < tx0 || x > tx1 || y < ty0 || y > ty1)
                        {
                            continue;
                        }

                        MapChip mapchip = tiles[y][x];
                        int isox = mapchip.drawX_ + camera_sod_x;
                        int isoy = mapchip.drawY_ + camera_sod_y;
                        int z_sort = 0;
                        int alpha = 255;
                        int bx = mapchip.drawX_ + camera_sod_x;
                        // by subtracts the chip height, so icons and construction sprites sit on
                        // top of raised ground while isox and isoy stay at its base.
                        int by = mapchip.drawY_ + camera_sod_y - mapchip.GetHeight();
                        data.ChipModel model = mapchip.GetModel();
                        Building building = mapchip.GetBuilding();
                        ModelObject top_super = mapchip.GetUnderStackTop();
                        // An invisible chip is dropped when the map lacks flag 4 and nothing lies
                        // under it. Otherwise only chips with both xi_ and yi_ odd go on: (3, 5)
                        // goes on, (4, 5) is dropped. Chips that go on reach the invisible-chip
                        // marker below, unless they are under construction.
                        if (!mapchip.visible_)
                        {
                            if (!center_map.data_.Check(4) && top_super == null)
                            {
                                continue;
                            }


                            if ((mapchip.xi_ % 2) == 0 || (mapchip.yi_ % 2) == 0)
                            {
                                continue;
                            }

                        }

                        //ここから
                        if (state_ == 1 || state_ == 5 && changeChip_ != null || state_ == 8 || state_ == STATE_ITEM_USE)
                        {
                            // The condition above groups as state_ 1, or state_ 5 with a
                            // changeChip_ set, or state_ 8, or STATE_ITEM_USE, because && binds
                            // tighter than ||. is_build decides whether this cell gets the
                            // placement marker.
                            bool is_build = false;
                            // Item use: the marker appears when the chip has a model, or when the
                            // top of its under-stack lacks flag 2.
                            if (state_ == STATE_ITEM_USE)
                            {
                                if (model != null)
                                {
                                    is_build = true;
                                }
                                else if (top_super.model_.Check(2) == false)
                                {
                                    is_build = true;
                                }
                            }
                            else if (apdat_.chipModels_[buildNo_].Check(256))
                            {
                                // When the model being placed (chipModels_[buildNo_]) has flag
                                // 256, the marker appears on cells where buildPermissions_ is
                                // false. buildPermissions_ is indexed [y][x] like tiles and must
                                // cover the visible range.
                                is_build = !buildPermissions_[y][x];
                            }
                            else if (apdat_.chipModels_[buildNo_].Check(256))
                            {
                                if (model != null)
                                {
                                    is_build = true;
                                }
                                else if (top_super.model_.Check(256) && top_super.model_.IsRoad4x4() && tiles[y][x].GetRoadPos4x4() == 0)
                                {
                                    is_build = true;
                                }
                            }
                            else if (state_ == 8)
                            {
                                // State 8: is_build becomes true on both paths. It turns false
                                // only for a type 16 building when the placed model has bit 26 and
                                // the building already has a ground child in slots 8 to 11, or has
                                // bit 27 and a matching roof child there.
                                if (model == null || model.type_ != 16)
                                {
                                    is_build = true;
                                }
                                else
                                {
                                    is_build = true;
                                    if (apdat_.chipModels_[buildNo_].Check(1 << 26))//zimen
                                    {
                                        for (int j = 0; j < 4; j++)
                                        {
                                            if (building.IsChildrenZimen(8 + j))
                                            {
                                                is_build = false;
                                                break;
                                            }
                                        }
                                    }
                                    else if (apdat_.chipModels_[buildNo_].Check(1 << 27))//yane
                                    {
                                        for (int j = 0; j < 4; j++)
                                        {
                                            if (building.IsChildrenYane(8 + j))
                                            {
                                                is_build = false;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (apdat_.chipModels_[buildNo_].Check(1 << 21))//ゴミ箱
                            {
                                // Placed models with bit 21 use the same inverted permission test
                                // as flag 256.
                                is_build = !buildPermissions_[y][x];
                            }
                            else
                            {
                                // Default placement: the marker appears when the chip holds a
                                // model, when the under-stack top has flag 256, or when any drop
                                // carrying an item lies in this cell. Drops with itemId_ -1 are
                                // not considered.
                                if (model != null)
                                {
                                    is_build = true;
                                }

                                if (top_super.model_.Check(256))
                                {
                                    is_build = true;
                                }

                                for (int i = 0; i < center_map.drops_.Size(); i++)
                                {
                                    DropObject drop = center_map.drops_.ElementAt(i);
                                    if (drop.itemId_ == -1)
                                    {
                                        continue;
                                    }
                                    // Each drop's pixel position is turned into a cell with
                                    // GetCellLocation and compared with the current (x, y); the
                                    // first match ends the search.
                                    int[] drop_cell = center_map.GetCellLocation(drop.x_, drop.y_);
                                    if (x == drop_cell[0] && y == drop_cell[1])
                                    {
                                        is_build = true;
                                        break;
                                    }
                                }
                            }

                            if (is_build)
                            {
                                // The marker uses resGame_ seb 3, frame 8, and is culled inline:
                                // the rect's right and bottom edges must be at or past 0, and its
                                // left and top edges at or before the view size. Its depth is isoy
                                // - 480, far lower than the isoy + 15 range used for chip parts.
                                int[] brect = (apdat_.GetBRectSeb(apdat_.resGame_.seb[3], isox, isoy, 8));
                                bool hit = 0 <= brect[0] + brect[2] && 0 <= brect[1] + brect[3] && VIEW_W >= brect[0] && VIEW_H >= brect[1];
                                if (hit)
                                {
                                    apdat_.InsertGameObject(0, 3, 0, isoy - 480, 3, 8, isox, isoy, z_sort, -1, alpha);
                                }
                            }
                        }
                        else if (state_ == 6)
                        {
                            // State 6 draws the same marker on chips that have a model, or whose
                            // under-stack top has flag 256 and a model id other than buildNo_. &&
                            // binds first, so the id test applies only to the under-stack case.
                            // The frame expression 8 + 0 * 2 evaluates to 8.
                            if (model != null || top_super.model_.Check(256) && top_super.GetModelId() != buildNo_)
                            {
                                int[] brect = (apdat_.GetBRectSeb(apdat_.resGame_.seb[3], isox, isoy, 8 + 0 * 2));
                                bool hit = 0 <= brect[0] + brect[2] && 0 <= brect[1] + brect[3] && VIEW_W >= brect[0] && VIEW_H >= brect[1];
                                if (hit)
                                {
                                    apdat_.InsertGameObject(0, 3, 0, isoy - 480, 3, 8 + 0 * 2, isox, isoy, z_sort, -1, alpha);
                                }
                            }
                        }
                        errLine_ = 115;
                        // While state 5 has this chip selected as changeChip_, a touch effect is
                        // added on each draw_ count divisible by 20. Its arg_ carries the cell,
                        // model id, frame and the map's index in scene_.maps_.
                        if (state_ == 5 && changeChip_ == mapchip && draw_ % 20 == 0)
                        {
                            surface.TouchEffect touch = view_.AddEffect(3, 0, 0, -1, null);
                            touch.arg_ = new int[] { mapchip.xi_, mapchip.yi_, mapchip.GetModelId(), mapchip.GetFrame(), apdat_.scene_.maps_.IndexOf(mapchip.map_) };
                        }

                        // Chips under construction, or whose building is being destroyed, draw
                        // chipModels_[0]'s sprite at GetBuildFrame instead of their own model.
                        // model is reassigned here, so the keys in this branch use
                        // chipModels_[0]'s id.
                        if (mapchip.IsConstructing() || building != null && building.be_destruct_)
                        {
                            errLine_ = 140;
                            int depth = isoy + 15;

                            //地面の家
                            int build_frame = mapchip.GetBuildFrame();
                            errLine_ = 141;
                            model = apdat_.chipModels_[0];
                            // The base sprite is culled at the raised position (bx, by) but queued
                            // at (isox, isoy), with the extra bounds (isox, isoy + 15) and (isox +
                            // 60, isoy + 17).
                            int[] brect = apdat_.GetBRectSeb(apdat_.resChip_.seb[model.seb_], bx, by, build_frame);
                            if (BririlinMath.CheckHitRect(0, 0, VIEW_W, VIEW_H, brect[0], brect[1], brect[2], brect[3]))
                            {
                                apdat_.InsertGameObject(0, 8, model.id_ * 10000 + y * 100 + x, depth, model.seb_, build_frame, isox, isoy, isox, isoy + 15, isox + 60, isoy + 15 + 2, z_sort, -1, alpha);
                            }

                            // A building being destroyed adds seb 12 over the chip. It cycles
                            // frames with update_ % 12, sits one depth unit above the base and is
                            // queued without a view test.
                            if (building != null && building.be_destruct_)
                            {
                                brect = apdat_.GetBRectSeb(apdat_.resChip_.seb[12], bx, by, build_frame);
                                apdat_.InsertGameObject(0, 21, model.id_ * 10000 + y * 100 + x, depth + 1, 12, update_ % 12, bx, by, 0);
                            }
                            //建設中の時間表示
                            if (mapchip.GetParentXi() == -1 && building != null && building.IsConstructing() && !building.be_destruct_)
                            {
                                int add = 0;
                                if (building.GetModel().sizeHeight_ == 1)
                                {
                                    add = 12;
                                }

                                depth = isoy + add + 100;
                                int sec = (int)building.buildWait_;
                                if (building.buildWait_ < 0)
                                {
                                    sec = 0;
                                }

                                int[] damage_offset = building.GetTimeDamageOffset();
                                apdat_.InsertGameObject(2, 23, model.id_ * 10000 + y * 100 + x, depth, 0, sec, isox + 30 + damage_offset[0], isoy + add - 29 - 19 + damage_offset[1], 0);
                            }

                        }
                        else
                        {
                            // Invisible chips that passed the filter above get the seb 23 marker
                            // at depth isoy - 29. They end the iteration here, which also skips
                            // the bullet section below.
                            if (!mapchip.visible_)
                            {
                                int mark_depth = isoy - 29;
                                apdat_.InsertGameObject(0, 9, 10000 + y * 100 + x, mark_depth, 23, 0, bx, by, 0);
                                continue;
                            }
                            // Only the parent chip of a multi-cell structure draws it. Child chips
                            // (GetParentXi not -1) end their iteration here, which also skips the
                            // bullet section.
                            if (model != null)
                            {
                                if (mapchip.GetParentXi() != -1)
                                {
                                    continue;
                                }
                                errLine_ = 150;
                                Seb seb_dat = null;
                                int[] brect = null;
                                // frame starts as the chip's own frame. A building with pending
                                // ballet_ entries replaces it with the second value of its first
                                // entry.
                                int frame = mapchip.GetFrame();
                                if (building != null && building.ballet_.Size() > 0)
                                {
                                    int[] d = building.ballet_.ElementAt(0);
                                    frame = d[1];
                                }
                                errLine_ = 155;
                                // structure_ is a grid of chip model ids, with -1 for empty slots,
                                // drawn slot by slot. The parent chip is its bottom-right corner:
                                // for 2 rows and 3 columns with the parent at x 10, y 8, slot
                                // [0][0] is drawn at the chip with x 8, y 7.
                                for (int i = 0; i < model.structure_.Length; i++)
                                {
                                    for (int j = 0; j < model.structure_[i].Length; j++)
                                    {
                                        errLine_ = 160;
                                        int model_id = model.structure_[i][j];
                                        z_sort = 0;
                                        if (model_id == -1)
                                        {
                                            continue;
                                        }

                                        data.ChipModel chip_model = apdat_.chipModels_[model_id];
                                        seb_dat = apdat_.resChip_.seb[chip_model.seb_];

                                        // Slots with bit 28 take their frame from the building's
                                        // animFrame_, wrapped to the seb's frame count: animFrame_
                                        // 13 with 6 frames gives frame 1. frame is shared, so
                                        // later slots of the same structure also see this value.
                                        if (building != null && chip_model.Check(1 << 28))
                                        {
                                            frame = building.animFrame_ % seb_dat.GetMaxFrame();
                                        }
                                        MapChip build_mapchip = center_map.mapchips_[y - (model.structure_.Length - 1) + i][x - (model.structure_[i].Length - 1) + j];
                                        isox = build_mapchip.drawX_ + camera_sod_x;
                                        isoy = build_mapchip.drawY_ + camera_sod_y - build_mapchip.GetHeight();
                                        // A slot's depth is its raised screen y plus 15 minus the
                                        // chip model's depth_. Chip models sized 4 by 4, and type
                                        // 0 models, use depth 0 instead.
                                        int depth = isoy + 15 - chip_model.depth_;
                                        if (chip_model.sizeWidth_ == 4 && chip_model.sizeHeight_ == 4)
                                        {
                                            depth = 0;
                                        }

                                        if (chip_model.type_ == 0)
                                        {
                                            depth = 0;
                                        }
                                        int scene = 2;
                                        // Bit 22 slots take their depth and four bounds from the
                                        // chip's GetZsortInfo and go to scene 9. They are queued
                                        // only when the first value is not int.MaxValue. They skip
                                        // the view test and the generic path through the continue
                                        // at the end of this block.
                                        if (chip_model.Check(1 << 22))
                                        {
                                            depth = isoy;
                                            int[] zinfo = mapchip.GetZsortInfo(frame, -1, isox, isoy);
                                            depth += zinfo[0];
                                            scene = 9;
                                            int seb_index = chip_model.seb_;
                                            if (zinfo[0] != int.MaxValue)
                                            {
                                                apdat_.InsertGameObject(0, scene, chip_model.id_ * 10000 + y * 100 + x, depth, seb_index, frame, isox, isoy, zinfo[0], zinfo[1], zinfo[2], zinfo[3], 0, -1, 255);
                                            }
                                            // Model id 65 adds two parts of resChip_ seb 247, each
                                            // taking its bounds from sprite row 2 or 3 of frame 0.
                                            // When the second value of that row is -3, index 4 is
                                            // added to xmin instead of xmax, so the horizontal
                                            // bounds swap. Each part is queued with the loop index
                                            // as its part argument.
                                            if (chip_model.id_ == 65)//車
                                            {
                                                int[][] sousa_sprites = apdat_.resChip_.seb[247].GetSprites(0);
                                                for (int stop = 0; stop < 2; stop++)
                                                {
                                                    int[] sousa_sprite = sousa_sprites[stop];
                                                    int[] sousa_set = sousa_sprites[stop + 2];
                                                    int loop_isox = isox;
                                                    int loop_isoy = isoy;

                                                    int sod_xmin = 0;
                                                    int sod_ymin = 0;
                                                    int sod_xmax = 0;
                                                    int sod_ymax = 0;

                                                    if (sousa_set[1] == -3)
                                                    {
                                                        sod_xmin = isox + sousa_set[6] + sousa_set[4];
                                                        sod_ymin = isoy + sousa_set[7];

                                                        sod_xmax = isox + sousa_set[6];
                                                        sod_ymax = isoy + sousa_set[7] + sousa_set[5];
                                                    }
                                                    else
                                                    {
                                                        sod_xmin = isox + sousa_set[6];
                                                        sod_ymin = isoy + sousa_set[7];

                                                        sod_xmax = isox + sousa_set[6] + sousa_set[4];
                                                        sod_ymax = isoy + sousa_set[7] + sousa_set[5];
                                                    }


                                                    apdat_.InsertGameObject(0, scene, chip_model.id_ * 10000 + y * 100 + x, loop_isoy, 247, 0, loop_isox, loop_isoy, sod_xmin, sod_ymin, sod_xmax, sod_ymax, z_sort, stop, alpha);
                                                }
                                            }

                                            // Type 9 slots add seb 143 when apdat_.GetRank() is at
                                            // least the chip frame. It moves one pixel as the
                                            // parity of drawCounter_ / 10 changes, and its y
                                            // bounds are 2 below the slot's.
                                            if (chip_model.type_ == 9 && apdat_.GetRank() >= mapchip.GetFrame())//蝶
                                            {
                                                int ex = isox + 30 - 12;
                                                int ey = (isoy - 16) + ((apdat_.drawCounter_ / 10) % 2) - 30;
                                                apdat_.InsertGameObject(0, 4, 0, depth, 143, 0, ex, ey, zinfo[0], zinfo[1] + 2, zinfo[2], zinfo[3] + 2, z_sort, -1, alpha);

                                            }
                                            continue;
                                        }
                                        // A structure of type 3 sends all its generic slots to
                                        // scene 9 instead of 2.
                                        if (model.type_ == 3)
                                        {
                                            scene = 9;
                                        }

                                        errLine_ = 165;
                                        // Generic slots are culled with the same inline rectangle
                                        // test as the placement marker, using the slot's frame.
                                        brect = apdat_.GetBRectSeb(seb_dat, isox, isoy, frame);
                                        bool hit = 0 <= brect[0] + brect[2] && 0 <= brect[1] + brect[3] && VIEW_W >= brect[0] && VIEW_H >= brect[1];

                                        if (hit)
                                        {
                                            errLine_ = 170;
                                            int seb_index = chip_model.seb_;
                                            // Chip model 256, while bit 2 of save_.ints[6] is
                                            // clear, draws with seb 304 instead of its own. It
                                            // also adds three seb 12 overlays around the raised
                                            // position, at offsets (0, -60), (60, -90) and (-60,
                                            // -90).
                                            if (chip_model.id_ == 256)
                                            {
                                                if (!kairo.unity.util.BitUtil.Check(apdat_.save_.ints[6], 2))
                                                {
                                                    seb_index = 304;
                                                    brect = apdat_.GetBRectSeb(apdat_.resChip_.seb[12], bx, by, frame);
                                                    apdat_.InsertGameObject(0, 21, model.id_ * 10000 + y * 100 + x, depth + 1, 12, update_ % 12, bx, by - 60, 0);
                                                    apdat_.InsertGameObject(0, 21, model.id_ * 10000 + y * 100 + x, depth + 1, 12, update_ % 12, bx + 60, by - 90, 0);
                                                    apdat_.InsertGameObject(0, 21, model.id_ * 10000 + y * 100 + x, depth + 1, 12, update_ % 12, bx - 60, by - 90, 0);
                                                }
                                            }
                                            //コンデンサ
                                            if (chip_model.id_ == 55 || chip_model.id_ == 56 || chip_model.id_ == 184)
                                            {
                                                // Models 55, 56 and 184 are queued as two parts, 1
                                                // and 2, sharing the GetZsortInfo result for index
                                                // 5. Part 2 goes to scene 9 one depth unit higher,
                                                // with both y bounds raised by 1.
                                                int[] zinfo = mapchip.GetZsortInfo(frame, 5, isox, isoy);
                                                apdat_.InsertGameObject(0, scene, chip_model.id_ * 10000 + y * 100 + x, depth, seb_index, frame, isox, isoy, zinfo[0], zinfo[1], zinfo[2], zinfo[3], z_sort, 1, alpha);
                                                apdat_.InsertGameObject(0, 9, chip_model.id_ * 10000 + y * 100 + x, depth + 1, seb_index, frame, isox, isoy, zinfo[0], zinfo[1] + 1, zinfo[2], zinfo[3] + 1, z_sort, 2, alpha);
                                            }
                                            //発電機
                                            else if (chip_model.Check(1 << 23) && building != null)
                                            {

                                                // Bit 23 with a building: every part goes to scene
                                                // 9. Which parts are queued depends on damageFrame_
                                                // first, then buildFrame_, then neither.
                                                scene = 9;
                                                if (building.damageFrame_ > 0)
                                                {
                                                    int lo = 0;
                                                    int damageframe_sa = 12 - building.damageFrame_;

                                                    if (damageframe_sa < 6)
                                                    {
                                                        lo = Graph.Easing(0, -16, 6, damageframe_sa, 80);
                                                    }
                                                    else
                                                    {
                                                        lo = Graph.Easing(-16, 0, 6, damageframe_sa - 6, -80);
                                                    }

                                                    // zsort indexes 14 to 18 map to sprite parts 2 to 6.
                                                    // A part is skipped when GetZsortInfo returns
                                                    // int.MaxValue or its rect misses the view, and each
                                                    // part sits one depth unit below the slot.
                                                    for (int damage = 0; damage < 5; damage++)
                                                    {
                                                        int[] z_sort_info = mapchip.GetZsortInfo(frame, 14 + damage, isox, isoy);
                                                        if (z_sort_info[0] != int.MaxValue)
                                                        {
                                                            brect = apdat_.GetBRectSeb(seb_dat, isox, isoy, frame, 2 + damage);
                                                            if (!BririlinMath.CheckHitRect(0, 0, VIEW_W, VIEW_H, brect[0], brect[1], brect[2], brect[3]))
                                                            {
                                                                continue;
                                                            }
                                                            apdat_.InsertGameObject(0, scene, chip_model.id_ * 10000 + y * 100 + x, depth - 1, seb_index, frame, isox, isoy, z_sort_info[0], z_sort_info[1], z_sort_info[2], z_sort_info[3], 0, 2 + damage, alpha);
                                                        }
                                                    }
                                                }
                                                else if (building.buildFrame_ > 0)
                                                {
                                                    int lo = 0;

                                                    // buildframe_sa counts up as buildFrame_ falls from
                                                    // 20. lo is Graph.Easing between 0 and -16 over 6
                                                    // steps for the first six, then between -16 and 0,
                                                    // and shifts parts 2, 3, 5 and 6 vertically. Parts 2
                                                    // and 3 sit one unit below the slot depth and parts
                                                    // 5 and 6 two above, with no view test.
                                                    int buildframe_sa = 20 - building.buildFrame_;
                                                    int alpha_gen = 255;


                                                    if (buildframe_sa < 6)
                                                    {
                                                        lo = Graph.Easing(0, -16, 6, buildframe_sa, 80);
                                                    }
                                                    else
                                                    {
                                                        lo = Graph.Easing(-16, 0, 6, buildframe_sa - 6, -80);
                                                    }

                                                    int[] z_sort_info = mapchip.GetZsortInfo(frame, 14, isox, isoy);
                                                    if (z_sort_info[0] != int.MaxValue)
                                                    {
                                                        apdat_.InsertGameObject(0, scene, chip_model.id_ * 10000 + y * 100 + x, depth - 1, seb_index, frame, isox, isoy + lo, z_sort_info[0], z_sort_info[1], z_sort_info[2], z_sort_info[3], 0, 2, alpha_gen);
                                                    }
                                                    z_sort_info = mapchip.GetZsortInfo(frame, 15, isox, isoy);
                                                    if (z_sort_info[0] != int.MaxValue)
                                                    {
                                                        apdat_.InsertGameObject(0, scene, chip_model.id_ * 10000 + y * 100 + x, depth - 1, seb_index, frame, isox, isoy + lo, z_sort_info[0], z_sort_info[1], z_sort_info[2], z_sort_info[3], 0, 3, alpha_gen);
                                                    }
                                                    z_sort_info = mapchip.GetZsortInfo(frame, 17, isox, isoy);
                                                    if (z_sort_info[0] != int.MaxValue)
                                                    {
                                                        apdat_.InsertGameObject(0, scene, chip_model.id_ * 10000 + y * 100 + x, depth + 2, seb_index, frame, isox, isoy + lo, z_sort_info[0], z_sort_info[1], z_sort_info[2], z_sort_info[3], 0, 5, alpha_gen);
                                                    }
                                                    z_sort_info = mapchip.GetZsortInfo(frame, 18, isox, isoy);
                                                    if (z_sort_info[0] != int.MaxValue)
                                                    {
                                                        apdat_.InsertGameObject(0, scene, chip_model.id_ * 10000 + y * 100 + x, depth + 2, seb_index, frame, isox, isoy + lo, z_sort_info[0], z_sort_info[1], z_sort_info[2], z_sort_info[3], 0, 6, alpha_gen);
                                                    }

                                                    // Part 4 follows the same curve 4 steps later,
                                                    // clamped at 0. buildFrame_ 18 gives buildframe_sa 2
                                                    // and buildDelay 0; buildFrame_ 10 gives 10 and 6,
                                                    // the start of the second half.
                                                    int buildDelay = buildframe_sa - 4;
                                                    if (buildDelay < 0)
                                                    {
                                                        buildDelay = 0;
                                                    }

                                                    if (buildDelay < 6)
                                                    {
                                                        lo = Graph.Easing(0, -16, 6, buildDelay, 80);
                                                    }
                                                    else
                                                    {
                                                        lo = Graph.Easing(-16, 0, 6, buildDelay - 6, -80);
                                                    }

                                                    z_sort_info = mapchip.GetZsortInfo(frame, 16, isox, isoy);
                                                    if (z_sort_info[0] != int.MaxValue)
                                                    {
                                                        apdat_.InsertGameObject(0, scene, chip_model.id_ * 10000 + y * 100 + x, depth, seb_index, frame, isox, isoy + lo, z_sort_info[0], z_sort_info[1], z_sort_info[2], z_sort_info[3], 0, 4, alpha_gen);
                                                    }


                                                }
                                                else
                                                {
                                                    // Idle: the same five parts as the damage case, each
                                                    // culled, one depth unit below the slot.
                                                    for (int damage = 0; damage < 5; damage++)
                                                    {
                                                        int[] z_sort_info = mapchip.GetZsortInfo(frame, 14 + damage, isox, isoy);
                                                        if (z_sort_info[0] != int.MaxValue)
                                                        {
                                                            brect = apdat_.GetBRectSeb(seb_dat, isox, isoy, frame, 2 + damage);
                                                            if (!BririlinMath.CheckHitRect(0, 0, VIEW_W, VIEW_H, brect[0], brect[1], brect[2], brect[3]))
                                                            {
                                                                continue;
                                                            }

                                                            apdat_.InsertGameObject(0, scene, chip_model.id_ * 10000 + y * 100 + x, depth - 1, seb_index, frame, isox, isoy, z_sort_info[0], z_sort_info[1], z_sort_info[2], z_sort_info[3], 0, 2 + damage, alpha);
                                                        }
                                                    }
                                                }
                                                // A building whose resident has a friend gets
                                                // resGame_ seb 20 at its centre, moving one pixel as
                                                // the parity of draw_ / 20 changes.
                                                if (building.resident_ != null && building.resident_.friend_ != null)
                                                {
                                                    brect = apdat_.GetBRectSeb(apdat_.resGame_.seb[20], isox, isoy, 0, 0);
                                                    if (BririlinMath.CheckHitRect(0, 0, VIEW_W, VIEW_H, brect[0], brect[1], brect[2], brect[3]))
                                                    {
                                                        apdat_.InsertGameObject(0, 3, 0, isoy + 15 - 1, 20, 0, isox + 30, isoy + 15 - 1 - draw_ / 20 % 2, 0, -1, 255);

                                                    }
                                                }


                                            }
                                            else
                                            {
                                                // Type 3 chip models alternate between seb_index and
                                                // the next seb every 10 draw_ counts, so draw_ 10 to
                                                // 19 uses seb_index + 1.
                                                if (chip_model.type_ == 3 && ((draw_ / 10) % 2 == 1))
                                                {
                                                    seb_index++;
                                                }
                                                apdat_.InsertGameObject(0, scene, chip_model.id_ * 10000 + y * 100 + x, depth, seb_index, frame, isox, isoy, z_sort, -1, alpha);
                                            }
                                            //アンテナ
                                            if (enlarge && kairo.unity.util.BitUtil.Check(chip_model.flag_, 8192))
                                            {
                                                // With enlarge on, chip models with flag 8192 get a
                                                // second copy in scene 5, 16 depth units higher,
                                                // drawn with the chip's own frame.
                                                apdat_.InsertGameObject(0, 5, chip_model.id_ * 10000 + y * 100 + x, depth + 16, seb_index, mapchip.GetFrame(), isox, isoy, z_sort, -1, alpha);
                                            }
                                        }
                                        errLine_ = 175;
                                        errLine_ = 180;
                                    }
                                }

                                // Saikutsu countdown: sec is GetSaikutsuSecond truncated. The hide
                                // check reads the raw value before clamping, so a type 4 model
                                // hides it once sec reaches -2. It is also hidden for the chip
                                // held in infoChip_. Otherwise negative values show as 0.
                                if (building != null && building.IsSaikutsu())
                                {
                                    int depth = isoy + 100;
                                    int sec = (int)building.GetSaikutsuSecond();
                                    bool draw_offset = true;

                                    if (model.type_ == 4 && sec <= -2)
                                    {
                                        draw_offset = false;
                                    }
                                    else if (infoChip_ == mapchip)
                                    {
                                        draw_offset = false;
                                    }


                                    if (sec < 0)
                                    {
                                        sec = 0;
                                    }
                                    if (draw_offset)
                                    {
                                        int[] damage_offset = building.GetTimeDamageOffset();
                                        apdat_.InsertGameObject(2, 23, model.id_ * 10000 + y * 100 + x, depth, 0, sec, isox + 30 + damage_offset[0], isoy - 29 - 19 + damage_offset[1], 0);
                                    }
                                }
                                if (building != null)
                                {
                                    // An HP bar appears for finished buildings whose hp_ differs
                                    // from a positive GetHpMax.
                                    if (!building.IsConstructing() && building.hp_ != building.GetHpMax() && building.GetHpMax() > 0)
                                    {
                                        int y_plus = 30 + 0;
                                        int x_plus = 0;
                                        // For models one cell wide the bar moves by chip frame:
                                        // frame 0 by (15, -7), 1 by (15, 7), 2 by (-15, 7), 3 by
                                        // (-15, -7), then 14 up. Frame 2 gives x_plus -15 and
                                        // y_plus 23, placing the bar at (isox + 15, isoy - 13).
                                        // Wider models use y_plus -24.
                                        if (model.sizeWidth_ == 1)
                                        {
                                            if (mapchip.GetFrame() == 0)
                                            {
                                                x_plus += 15;
                                                y_plus -= 7;
                                            }
                                            else if (mapchip.GetFrame() == 1)
                                            {
                                                x_plus += 15;
                                                y_plus += 7;
                                            }
                                            else if (mapchip.GetFrame() == 2)
                                            {
                                                x_plus -= 15;
                                                y_plus += 7;
                                            }
                                            else if (mapchip.GetFrame() == 3)
                                            {
                                                x_plus -= 15;
                                                y_plus -= 7;
                                            }
                                            y_plus -= 14;
                                        }
                                        else
                                        {
                                            y_plus = -24;
                                        }
                                        int bar_x = isox + 30 + x_plus;
                                        int bar_y = isoy - 36 + y_plus;
                                        // The key packs maximum and current HP as max * 10000 +
                                        // hp, so GetHpMax 120 with hp_ 45 gives 1200045. The two
                                        // fields stay apart while hp_ is below 10000.
                                        apdat_.InsertGameObject(0, 10, building.GetHpMax() * 10000 + building.hp_, bar_y + 116, 194, 0, bar_x, bar_y);
                                    }
                                    // Models with bit 24 get seb 82 in layer 2, moving one pixel
                                    // as the parity of update_ / 10 changes.
                                    if (building != null && model.Check(1 << 24))//ballet
                                    {
                                        int icon_x = isox + 30;
                                        int icon_y = isoy - 30 + (update_ / 10) % 2;
                                        int depth = isoy;

                                        apdat_.InsertGameObject(2, 4, 0, depth, 82, 0, icon_x, icon_y, z_sort, 0, alpha);
                                    }
                                    // Outside a stage, in state 0, each building gets at most one
                                    // drop icon and possibly supply icons, chosen from its drops
                                    // below.
                                    if (state_ == 0 && apdat_.currentStage_ == null && building != null)
                                    {
                                        int depth = isoy + 1;
                                        bool exist = false;
                                        int sozai_count = 0;
                                        // For a saikutsu building, drops whose sozai type is 4 are
                                        // counted, and exist turns true at the first such drop in
                                        // state 0. The loop stops there, so sozai_count only
                                        // covers the drops seen so far. Other buildings ask
                                        // ExistDropObjectSozai.
                                        if (building.IsSaikutsu())
                                        {
                                            for (int i = 0; i < building.drops_.Size(); i++)
                                            {
                                                DropObject drop = building.drops_.ElementAt(i);
                                                if (drop.sozaiId_ != -1 && apdat_.sozaiData_[(drop.sozaiId_)].type_ == 4)
                                                {
                                                    sozai_count++;
                                                    if (drop.state_ == 0)
                                                    {
                                                        exist = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            exist = building.ExistDropObjectSozai();
                                        }
                                        // The icon is centred over the raised chip and lifted 18
                                        // per unit of sizeHeight_, moving one pixel with the
                                        // parity of drawCounter_ / 10. Models 2 wide and 1 high
                                        // move it to bx, models 1 wide and 2 high to bx + 60, both
                                        // 15 higher.
                                        int icon_x = bx + 30;
                                        int icon_y = by - (apdat_.drawCounter_ / 10) % 2 - 18 * model.sizeHeight_;
                                        if (model.GetWidthNum() == 2 && model.GetHeightNum() == 1)
                                        {
                                            icon_x = bx;
                                            icon_y -= 15;
                                        }
                                        else if (model.GetWidthNum() == 1 && model.GetHeightNum() == 2)
                                        {
                                            icon_x = bx + 60;
                                            icon_y -= 15;
                                        }
                                        if (!exist)
                                        {
                                            // With no available drop, a saikutsu building with no
                                            // type 4 drops shows seb 120, frame 0, if some item
                                            // has state_ 1, type_ 1, a sozai of the model's
                                            // hatakeType_ and stock_ above 0. The first match ends
                                            // the search.
                                            if (building.IsSaikutsu() && sozai_count == 0)
                                            {
                                                for (int i = 0; i < apdat_.itemData_.Length; i++)
                                                {
                                                    if (apdat_.itemData_[i] == null)
                                                    {
                                                        continue;
                                                    }
                                                    if (apdat_.itemData_[i].state_ != 1)
                                                    {
                                                        continue;
                                                    }
                                                    if (apdat_.itemData_[i].type_ != 1)
                                                    {
                                                        continue;
                                                    }
                                                    data.SozaiData s = apdat_.sozaiData_[(apdat_.itemData_[i].sozai_)];
                                                    if (s.hatakeType_ != model.hatakeType_)
                                                    {
                                                        continue;
                                                    }
                                                    if (apdat_.itemData_[i].stock_ > 0)
                                                    {
                                                        apdat_.InsertGameObject(2, 4, 0, depth + 116, 120, 0, icon_x, icon_y, icon_x, isoy + 60, icon_x, isoy + 60, z_sort, -1, alpha);
                                                        break;
                                                    }
                                                }
                                            }
                                            // Independently of that, a type 16 building with a
                                            // resident and fewer syouhin than GetSyouhinLimit
                                            // shows seb 120, frame 1, if any sozai has state_ 1
                                            // and stock above 0.
                                            if (model.type_ == 16 && building.syouhin_.Size() < building.GetSyouhinLimit())
                                            {
                                                if (building.resident_ != null)
                                                {
                                                    for (int i = 0; i < apdat_.sozaiData_.Length; i++)
                                                    {
                                                        if (apdat_.sozaiData_[i] == null)
                                                        {
                                                            continue;
                                                        }
                                                        if (apdat_.sozaiData_[i].state_ != 1)
                                                        {
                                                            continue;
                                                        }
                                                        if (apdat_.sozaiData_[i].stock_ > 0)
                                                        {
                                                            apdat_.InsertGameObject(2, 4, 0, depth + 116, 120, 1, icon_x, icon_y, icon_x, isoy + 60, icon_x, isoy + 60, z_sort, -1, alpha);

                                                            break;
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                        else
                                        {
                                            // When a drop is available, seb 82 is shown instead,
                                            // in the same spot.
                                            apdat_.InsertGameObject(2, 4, 0, depth + 116, 82, 0, icon_x, icon_y, icon_x, isoy + 60, icon_x, isoy + 60, z_sort, 0, alpha);
                                        }
                                    }

                                    // Type 7 buildings during a stage get a gauge keyed by param *
                                    // 10000 + (param - taihouWait_). GetParam(7) of 300 with
                                    // taihouWait_ 120.5 gives sa 180 and key 3000180.
                                    if (building != null && model.type_ == 7 && apdat_.currentStage_ != null)
                                    {
                                        int depth = isoy + 1;
                                        int icon_x = bx + 30;
                                        int icon_y = by;

                                        int param = building.GetParam(7);
                                        int sa = param - (int)building.taihouWait_;
                                        apdat_.InsertGameObject(0, 10, param * 10000 + sa, depth + 116, 47, 2, icon_x, icon_y);
                                    }
                                    if (state_ == 0)
                                    {
                                        // visit_drawn marks that the visit branch handled this
                                        // building, even when it queued nothing, so the syouhin
                                        // display after it does not run a second time.
                                        bool visit_drawn = false;
                                        // The visit display needs a model with a visitAnime_, a
                                        // chip other than infoChip_, and either a resident in
                                        // state 4 or humans inside. && binds before ||, so humans
                                        // inside are enough.
                                        if (building != null && mapchip != infoChip_ && model.visitAnime_ != -1)
                                        {
                                            if (building.resident_ != null && building.resident_.state_ == 4 || building.humans_.Size() > 0)
                                            {
                                                visit_drawn = true;
                                                int depth = isoy + 480;
                                                int icon_x = isox + 30;
                                                int icon_y = isoy - 60 - 0;
                                                // A resident in state 2 with no syouhin shows the
                                                // scene 14 object when the anime data has a
                                                // sebBack_. Otherwise the first syouhin decides:
                                                // state 0 shows a panel, its icon and its remaining
                                                // seconds; state 1 a bobbing seb 202; any other
                                                // state seb 204 with the scene 14 object, again only
                                                // with a sebBack_.
                                                if (building.resident_ != null && building.resident_.state_ == 2 && building.syouhin_.Size() == 0)
                                                {
                                                    data.VisitAnimeData visit_anime = apdat_.visitAnimeData_[model.visitAnime_];

                                                    if (visit_anime.sebBack_ != -1)
                                                    {
                                                        apdat_.InsertGameObject(2, 14, 10000 + y * 100 + x, depth, 0, 0, icon_x, icon_y, icon_x, depth, icon_x, depth, 0, -1, 255);
                                                    }
                                                }
                                                else if (building.syouhin_.Size() > 0)
                                                {
                                                    SyouhinObject syouhin = building.syouhin_.FirstElement();
                                                    if (syouhin.state_ == 0)
                                                    {
                                                        apdat_.InsertGameObject(2, 4, 0, depth, 201, 0, icon_x, icon_y, z_sort, 0, alpha);
                                                        apdat_.InsertGameObject(2, 4, 0, depth + 1, 224, syouhin.GetSyouhinData().icon_, icon_x - 28, icon_y - 19, z_sort, 0, alpha, 100);
                                                        apdat_.InsertGameObject(2, 13, 0, depth + 2, 14, (int)syouhin.second_, icon_x + 8, icon_y - 5, z_sort, 0, alpha, 100);

                                                    }
                                                    else if (syouhin.state_ == 1)
                                                    {
                                                        apdat_.InsertGameObject(2, 4, 0, depth, 202, 0, icon_x, icon_y + (update_ / 10) % 2, z_sort, 0, alpha);
                                                    }
                                                    else
                                                    {
                                                        data.VisitAnimeData visit_anime = apdat_.visitAnimeData_[model.visitAnime_];

                                                        if (visit_anime.sebBack_ != -1)
                                                        {
                                                            apdat_.InsertGameObject(2, 4, 0, depth + 3, 204, 0, icon_x, icon_y - 41 + 3, z_sort, 0, alpha);
                                                            apdat_.InsertGameObject(2, 14, 10000 + y * 100 + x, depth, 0, 0, icon_x, icon_y, icon_x, depth, icon_x, depth, 0, -1, 255);
                                                        }

                                                    }
                                                }
                                            }
                                        }
                                        // Without the visit display, a building with syouhin still
                                        // shows the same three syouhin states at the same
                                        // positions and depths.
                                        if (!visit_drawn && building != null && building.syouhin_.Size() > 0)
                                        {
                                            int depth = isoy + 480;
                                            int icon_x = isox + 30;
                                            int icon_y = isoy - 60 - 0;
                                            SyouhinObject syouhin = building.syouhin_.FirstElement();
                                            if (syouhin.state_ == 0)
                                            {
                                                apdat_.InsertGameObject(2, 4, 0, depth, 201, 0, icon_x, icon_y, z_sort, 0, alpha);
                                                apdat_.InsertGameObject(2, 4, 0, depth + 1, 224, syouhin.GetSyouhinData().icon_, icon_x - 28, icon_y - 19, z_sort, 0, alpha, 100);
                                                apdat_.InsertGameObject(2, 13, 0, depth + 2, 14, (int)syouhin.second_, icon_x + 8, icon_y - 5, z_sort, 0, alpha, 100);

                                            }
                                            else if (syouhin.state_ == 1)
                                            {
                                                apdat_.InsertGameObject(2, 4, 0, depth, 202, 0, icon_x, icon_y + (update_ / 10) % 2, z_sort, 0, alpha);
                                            }
                                            else
                                            {
                                                data.VisitAnimeData visit_anime = apdat_.visitAnimeData_[model.visitAnime_];

                                                if (visit_anime.sebBack_ != -1)
                                                {
                                                    apdat_.InsertGameObject(2, 4, 0, depth + 3, 204, 0, icon_x, icon_y - 41 + 3, z_sort, 0, alpha);
                                                    apdat_.InsertGameObject(2, 14, 10000 + y * 100 + x, depth, 0, 0, icon_x, icon_y, icon_x, depth, icon_x, depth, 0, -1, 255);
                                                }

                                            }
                                        }
                                        // A type 16 building with no resident, on a map without
                                        // flag 4, shows two stacked icons, seb 10 and 82, culled
                                        // using the model's own sprite rect at the raised
                                        // position.
                                        if (model != null && building != null && model.type_ == 16 && building.resident_ == null && !center_map.data_.Check(4))
                                        {
                                            int depth = isoy;
                                            brect = apdat_.GetBRectSeb(apdat_.resChip_.seb[model.seb_], bx + 30, by + (apdat_.drawCounter_ / 10) % 2, mapchip.GetFrame());
                                            if (BririlinMath.CheckHitRect(0, 0, VIEW_W, VIEW_H, brect[0], brect[1], brect[2], brect[3]))
                                            {
                                                int icon_x = bx + 30;
                                                int icon_y = by - (apdat_.drawCounter_ / 10) % 2 - 18 * model.sizeHeight_;
                                                apdat_.InsertGameObject(2, 4, 0, depth + 102, 10, 0, icon_x, icon_y - 35, z_sort, 0, alpha);
                                                apdat_.InsertGameObject(2, 4, 0, depth + 102, 82, 0, icon_x, icon_y, z_sort, 0, alpha);
                                            }
                                        }

                                    }
                                }

                            }
                        }

                        //ここからバレット
                        if (building != null && building.time_damage_.Size() > 0)
                        {
                            // Bullet section: for each time_damage_ entry whose third value is 0
                            // or less, GetTimeDamagePos is shifted to screen space and 8 further
                            // down. Two layer 2 objects are queued: seb 47 keyed by the entry
                            // index, and a scene 19 object whose frame argument is the negated
                            // fourth value.
                            for (int i = 0; i < building.time_damage_.Size(); i++)
                            {
                                int[] time_damage = building.time_damage_.ElementAt(i);
                                if (time_damage[2] > 0)
                                {
                                    continue;
                                }

                                int[] td_pos = building.GetTimeDamagePos(i);
                                td_pos[0] += camera_sod_x;
                                td_pos[1] += camera_sod_y + 8;
                                apdat_.InsertGameObject(2, 20, i, td_pos[1] + 309, 47, 0, td_pos[0], td_pos[1], 0, -1, 255);
                                apdat_.InsertGameObject(2, 19, 34, td_pos[1] + 310, 20, time_damage[3] * -1, td_pos[0], td_pos[1], 0);
                            }
                        }
                    }
                }


                //温泉の煙
                for (int i = 0; i < center_map.buildings_.Size(); i++)
                {
                    // Each building's ballet_ entries that have a position get seb 98 in scene 3;
                    // entries whose GetBalletPos is null are skipped. The draw position is shifted
                    // by the camera.
                    Building building = center_map.buildings_.ElementAt(i);
                    for (int j = 0; j < building.ballet_.Size(); j++)
                    {
                        int[] ballet_pos = building.GetBalletPos(j);
                        if (ballet_pos == null)
                        {
                            continue;
                        }

                        apdat_.InsertGameObject(0, 3, 0, ballet_pos[1] + 15, 98, 0, ballet_pos[0] + camera_sod_x, ballet_pos[1] + camera_sod_y, 0, -1, 255);
                    }


                }

                // Drop pass: drops in states 3, 7 and 8 are not drawn. depth is the screen y of
                // the drop's base, except that state 1 drops keep their map y.
                for (int i = 0; i < center_map.drops_.Size(); i++)
                {
                    DropObject drop = center_map.drops_.ElementAt(i);
                    if (drop.state_ == 7 || drop.state_ == 8 || drop.state_ == 3)
                    {
                        continue;
                    }

                    int x = drop.GetDrawX() + camera_sod_x;
                    int y = drop.GetDrawY() + camera_sod_y;

                    int depth = drop.y_ + camera_sod_y;
                    if (drop.state_ == 1)
                    {
                        depth = drop.y_;
                    }

                    if (drop.sozaiId_ != -1)
                    {
                        data.SozaiData sozai = apdat_.sozaiData_[(drop.sozaiId_)];
                        Building building = drop.building_;
                        if (sozai.type_ == 4)//player.hukukuro
                        {
                            // sa is the elapsed share of the sozai's time in percent: GetSecond
                            // 300 with second_ 120 left gives 60. It selects one of four 20-frame
                            // bands (0 to 19 up to 30, 20 to 39 up to 60, 40 to 59 up to 90, 60 to
                            // 79 beyond), and frame_ % 20 gives the place inside the band.
                            long sa = ((sozai.GetSecond() - drop.second_) * 100) / sozai.GetSecond();
                            int frame = drop.frame_;
                            if (sa <= 30)
                            {
                                frame = frame % 20;
                            }
                            else if (sa <= 60)
                            {
                                frame = (frame % 20) + 20;
                            }
                            else if (sa <= 90)
                            {
                                frame = (frame % 20) + 40;
                            }
                            else
                            {
                                frame = (frame % 20) + 60;
                            }

                            // A drop not in state 2 that belongs to a building draws the
                            // building's hatake sprites for parts 5 to 24 at the building chip.
                            // Parts whose second value is -1 are skipped, and each part is culled
                            // and queued in scene 9 with key 0.
                            if (drop.state_ != 2 && building != null)
                            {
                                data.ChipModel hatake_model = building.GetModel();
                                if (hatake_model != null)
                                {
                                    int hisox = building.GetMapChip().GetDrawX() + camera_sod_x;
                                    int hisoy = building.GetMapChip().GetDrawY() + camera_sod_y;
                                    int[][] hatake_sprites = apdat_.resChip_.seb[hatake_model.hatakeSeb_].GetSprites(frame);

                                    int hy = depth;
                                    for (int part = 5; part < 25; part++)
                                    {
                                        int[] hatake_sprite = hatake_sprites[part];
                                        if (hatake_sprite[1] == -1)
                                        {
                                            continue;
                                        }

                                        // Model 67 sets hy from the sprite's offset and height
                                        // minus 2 at parts 5, 10, 15 and 20, then adds 1 for each
                                        // following part, so parts 5 to 9 get base to base + 4.
                                        // Other models take hy from each sprite directly.
                                        if (hatake_model.id_ == 67)
                                        {
                                            if (part % 5 == 0)
                                            {
                                                hy = hisoy + hatake_sprite[7] + hatake_sprite[5] - 2;
                                            }
                                            else
                                            {
                                                hy++;
                                            }
                                        }
                                        else
                                        {
                                            hy = hisoy + hatake_sprite[7] + hatake_sprite[5];
                                        }
                                        int[] brect = apdat_.GetBRectSeb(apdat_.resChip_.seb[hatake_model.hatakeSeb_], hisox, hisoy, frame, part);
                                        bool hit = BririlinMath.CheckHitRect(0, 0, VIEW_W, VIEW_H, brect[0], brect[1], brect[2], brect[3]);

                                        if (hit)
                                        {
                                            apdat_.InsertGameObject(0, 9, 0, hy, hatake_model.hatakeSeb_, frame, hisox, hisoy, hisox, hy, hisox, hy, 0, part, 255, 100);
                                        }
                                    }


                                }

                            }
                            // For state 0 drops, depth2 comes from Graph.Easing between y - 20 and
                            // y over 10 steps at step frame_. From frame_ 10 on it stays at y and
                            // the icon moves one pixel with the parity of drawCounter_ / 20. The
                            // view test and insert use resCom_ seb 170, part 1, with the sozai
                            // icon as frame.
                            if (drop.state_ == 0)
                            {
                                int depth2 = y;
                                int y_plus = 0;
                                if (drop.frame_ < 10)
                                {
                                    depth2 = Graph.Easing(y - 20, y, 10, drop.frame_, 80);
                                }
                                else
                                {
                                    y_plus = (apdat_.drawCounter_ / 20) % 2;
                                }

                                int[] brect = (apdat_.GetBRectSeb(apdat_.resCom_.seb[170], x, depth2, sozai.icon_, 1));
                                bool hit = BririlinMath.CheckHitRect(0, 0, VIEW_W, VIEW_H, brect[0], brect[1], brect[2], brect[3]);
                                if (hit)
                                {
                                    apdat_.InsertGameObject(0, 17, 0, depth + 2, 170, sozai.icon_, x, depth2 + y_plus, x - 2, depth2 + 58, x + 4, depth2 + 58 + 1, 0, 1, 255, 100);
                                }
                            }
                            else if (drop.state_ == 2)
                            {
                                // State 2 drops sit 20 above their position and go to layer 2,
                                // with depth reset to the screen y of the drop's base.
                                int depth2 = y - 20;
                                depth = drop.y_ + camera_sod_y;
                                int[] brect = (apdat_.GetBRectSeb(apdat_.resCom_.seb[170], x, depth2, sozai.icon_, 1));
                                bool hit = BririlinMath.CheckHitRect(0, 0, VIEW_W, VIEW_H, brect[0], brect[1], brect[2], brect[3]);
                                if (hit)
                                {
                                    apdat_.InsertGameObject(2, 17, 0, depth + 2, 170, sozai.icon_, x, depth2, x - 2, depth2 + 58, x + 4, depth2 + 58 + 1, 0, 1, 255, 100);
                                }
                            }
                        }
                        else//player.sozai
                        {
                            // Other sozai drops sit 4 above and move with the parity of
                            // drawCounter_ / 20, using sozaiId_ as the frame. With enlarge on, y
                            // is overwritten with the drop's screen y and seb 94 is drawn there,
                            // one depth unit higher.
                            int depth2 = y - 4;
                            int y_plus = (apdat_.drawCounter_ / 20) % 2;


                            int[] brect = (apdat_.GetBRectSeb(apdat_.resCom_.seb[170], x, depth2, sozai.icon_, 1));
                            bool hit = BririlinMath.CheckHitRect(0, 0, VIEW_W, VIEW_H, brect[0], brect[1], brect[2], brect[3]);
                            if (hit)
                            {
                                apdat_.InsertGameObject(0, 4, 0, depth, 170, drop.sozaiId_, x, depth2 + y_plus, x - 17, depth, x + 4, depth + 1, 0, 1, 255);
                            }


                            if (enlarge)
                            {
                                y = drop.y_ + camera_sod_y;
                                brect = (apdat_.GetBRectSeb(apdat_.resCom_.seb[94], x, y, 0));
                                hit = BririlinMath.CheckHitRect(0, 0, VIEW_W, VIEW_H, brect[0], brect[1], brect[2], brect[3]);
                                if (hit)
                                {
                                    apdat_.InsertGameObject(0, 4, 0, (depth + 1), 94, 0, x, y, 0, 0, 255);
                                }
                            }


                        }
                    }
                    else if (drop.itemId_ != -1)
                    {
                        // Item drops use resCom_ seb 161. The view test uses frame icon_, and the
                        // insert passes icon_ + 90 as the frame argument.
                        data.ItemData item = apdat_.itemData_[(drop.itemId_)];

                        int[] brect = (apdat_.GetBRectSeb(apdat_.resCom_.seb[161], x, y, item.icon_));
                        bool hit = BririlinMath.CheckHitRect(0, 0, VIEW_W, VIEW_H, brect[0], brect[1], brect[2], brect[3]);
                        if (hit)
                        {
                            apdat_.InsertGameObject(0, 4, 0, depth, 161, item.icon_ + 90, x, y, x - 30, depth - 15, x, depth - 15 + 1, 0, 0, 255);
                        }

                        // Item drops in state 5 show their second_ count in layer 2. State 0 drops
                        // show seb 82 above them while the form's state_ is 0.
                        if (drop.state_ == 5)
                        {
                            apdat_.InsertGameObject(2, 23, 0, depth + 1, 0, (int)drop.second_, x, y - 20, 0);
                        }
                        else if (drop.state_ == 0 && state_ == 0)
                        {
                            apdat_.InsertGameObject(2, 4, 0, depth + 1, 82, 0, x, y - 20 - (apdat_.drawCounter_ / 10) % 2, 0);
                        }

                    }

                }
                errLine_ = 200;
                // Building speech balloons, drawn only when scene_mode is set. Buildings with no
                // fukidashi and no michiganai_ flag are skipped.
                if (scene_mode)
                {
                    for (int i = 0; i < center_map.buildings_.Size(); i++)
                    {
                        Building building = center_map.buildings_.ElementAt(i);
                        // The building's own chip at (yi_, xi_) anchors the balloon before it is
                        // moved to the building's centre.
                        MapChip build_mapchip = center_map.mapchips_[building.yi_][building.xi_];
                        if (building.fukidashiNo_ == AppData.FUKI.MAX && !building.michiganai_)
                        {
                            continue;
                        }


                        int x = build_mapchip.drawX_ + camera_sod_x;
                        int y = build_mapchip.drawY_ + camera_sod_y;

                        data.ChipModel chip_model = building.GetModel();
                        // sky lifts the balloon 30 above the building top, using GetHeight.
                        int sky = -30 - building.GetHeight();

                        int wid = chip_model.GetWidthNum();
                        int hei = chip_model.GetHeightNum();
                        // Width and height in cells come from GetWidthNum and GetHeightNum,
                        // replaced by structure_'s column and row counts when the structure has
                        // more than one slot.
                        if (chip_model.structure_.Length * chip_model.structure_[0].Length > 1)
                        {
                            wid = chip_model.structure_[0].Length;
                            hei = chip_model.structure_.Length;
                        }

                        //ここが大事，各家の中心に置くためにいる．
                        x += -(wid - 1) * 30 / 2 + (hei - 1) * 30 / 2;
                        // For 2 columns and 3 rows, x gains -15 + 30 = 15 and y gains -7 - 22 =
                        // -29, because 15 / 2 and 45 / 2 truncate.
                        y += -(wid - 1) * 15 / 2 - (hei) * 15 / 2;
                        // In state 0, a set fukidashiNo_ is shown keyed by fukidashiTime_ at depth
                        // y + 60. Otherwise a michiganai_ building shows frame 32 at depth y +
                        // 560. The cull rect is built inline at the balloon anchor, 40 by 10, or
                        // 39 by 10 in the second case.
                        if (state_ == 0 && building.fukidashiNo_ != AppData.FUKI.MAX)
                        {
                            int[] brect = new int[] { x + 30, y + 29 + sky, 40 * 1, 10 };
                            if (BririlinMath.CheckHitRect(0, 0, VIEW_W, VIEW_H, brect[0], brect[1], brect[2], brect[3]))
                            {
                                apdat_.InsertGameObject(0, 0, building.fukidashiTime_, y + 60, 79, (int)(building.fukidashiNo_), x + 30, y + 29 + sky, 0);
                            }
                        }
                        else if (building.michiganai_)
                        {
                            int[] brect = new int[] { x + 30, y + 29 + sky, 39 * 1, 10 };
                            if (BririlinMath.CheckHitRect(0, 0, VIEW_W, VIEW_H, brect[0], brect[1], brect[2], brect[3]))
                            {
                                apdat_.InsertGameObject(0, 0, building.fukidashiTime_, y + 60 + 500, 79, 32, x + 30, y + 29 + sky);
                            }
                        }
                    }
                }
                errLine_ = 300;
                // ef_max is the last frame index of resCom_ seb 79 and sizes the view test for
                // human fukidashi balloons.
                int ef_max = apdat_.resCom_.seb[79].GetMaxFrame() - 1;
                // Last human pass: UpdateParameter runs for every human on the center map, drawn
                // or not. draw_ from the first pass and Visible() then decide whether anything is
                // queued.
                for (int i = 0; i < apdat_.humans_.Size(); i++)
                {
                    Human human = apdat_.humans_.ElementAt(i);
                    if (human.map_ != center_map)
                    {

                        continue;
                    }
                    human.UpdateParameter();
                    if (!human.draw_)
                    {
                        continue;
                    }

                    if (!human.Visible())
                    {
                        continue;
                    }

                    int x = human.GetDrawX();
                    int y = human.GetDrawY();
                    int[] brect = null;

                    data.VehicleData veh_data = human.GetVehicle();
                    // Humans in states 6 or 7, or riding, draw a vehicle first. By default its
                    // position is paintInfo_[0][5] and paintInfo_[0][6].
                    if (human.state_ == 6 || human.state_ == 7 || human.IsRideVehicle())
                    {
                        int v_x = human.paintInfo_[0][5];
                        int v_y = human.paintInfo_[0][6];

                        int dir_spr = human.dir_;
                        if (human.state_ == 6 || human.state_ == 7)
                        {
                            int[] v_pos = null;
                            // State 6 places the vehicle at GetGetOnPos, or at the human's own
                            // position when that returns null. The sprite turns to (dir_ + 3) % 4,
                            // so dir_ 0 gives 3; vehicles with flag 12 keep dir_.
                            if (human.state_ == 6)
                            {

                                v_pos = human.GetGetOnPos();
                                if (v_pos == null)
                                {
                                    v_pos = new int[2];
                                    v_pos[0] = (int)human.x_;
                                    v_pos[1] = (int)human.y_;
                                }

                                if (human.dir_ == 0)
                                {
                                    dir_spr = 3;
                                    if (veh_data.Check(12))
                                    {
                                        dir_spr = 0;
                                    }
                                }
                                else if (human.dir_ == 1)
                                {
                                    dir_spr = 0;
                                    if (veh_data.Check(12))
                                    {
                                        dir_spr = 1;
                                    }
                                }
                                else if (human.dir_ == 2)
                                {
                                    dir_spr = 1;
                                    if (veh_data.Check(12))
                                    {
                                        dir_spr = 2;
                                    }
                                }
                                else if (human.dir_ == 3)
                                {
                                    dir_spr = 2;
                                    if (veh_data.Check(12))
                                    {
                                        dir_spr = 3;
                                    }
                                }
                            }
                            else
                            {
                                // State 7 places the vehicle at the last vehicle position and
                                // turns the sprite to (dir_ + 1) % 4, so dir_ 3 gives 0; flag 12
                                // again keeps dir_.
                                v_pos = new int[2];
                                v_pos[0] = (int)human.lastVehicleX_;
                                v_pos[1] = (int)human.lastVehicleY_;
                                if (human.dir_ == 0)
                                {
                                    dir_spr = 1;
                                    if (veh_data.Check(12))
                                    {
                                        dir_spr = 0;
                                    }
                                }
                                else if (human.dir_ == 1)
                                {
                                    dir_spr = 2;
                                    if (veh_data.Check(12))
                                    {
                                        dir_spr = 1;
                                    }
                                }
                                else if (human.dir_ == 2)
                                {
                                    dir_spr = 3;
                                    if (veh_data.Check(12))
                                    {
                                        dir_spr = 2;
                                    }
                                }
                                else if (human.dir_ == 3)
                                {
                                    dir_spr = 0;
                                    if (veh_data.Check(12))
                                    {
                                        dir_spr = 3;
                                    }
                                }
                            }

                            v_x = v_pos[0] + camera_sod_x;
                            v_y = v_pos[1] + camera_sod_y;
                        }
                        // Riding uses seb seb_ + direction with frame 0 taken from each paint
                        // layer. States 6 and 7 use seb seb_ + 4 with the direction as frame: seb_
                        // 40 facing 2 gives seb 42 when riding and seb 44, frame 2, in state 6.
                        int vp = veh_data.seb_ + dir_spr;
                        int offset = 0;
                        if (human.state_ == 6 || human.state_ == 7)
                        {
                            vp = veh_data.seb_ + 0 + 4;
                            offset = dir_spr;
                        }
                        brect = human.GetVehicleBoundingRect(v_x, v_y, vp, offset);
                        if (BririlinMath.CheckHitRect(0, 0, VIEW_W, VIEW_H, brect[0], brect[1], brect[2], brect[3]))
                        {
                            // One vehicle object is queued per paint layer. Its key is the human's
                            // index, or -1 in states 6 and 7. kk puts the vehicle one unit above
                            // the layer's depth when the vehicle has flag 32 or a sebHuman_.
                            for (int k = 0; k < human.paintNum_; k++)
                            {
                                int[] veh_paint = human.paintInfo_[k];
                                int upcast = -1;
                                upcast = i;
                                {
                                    // The vehicle's GetZsortInfo gets the sprite direction and the
                                    // vehicle position with z_ added to y.
                                    int[] v_z = human.GetVehicle().GetZsortInfo(0, dir_spr, v_x, v_y + (int)human.z_);
                                    offset = veh_paint[4];
                                    if (human.state_ == 6 || human.state_ == 7)
                                    {
                                        offset = dir_spr;
                                        upcast = -1;
                                    }
                                    int kk = 0;
                                    if (veh_data.Check(32) || veh_data.sebHuman_ != -1)
                                    {
                                        kk++;
                                    }

                                    // With enlarge on, flag 8 vehicles add a scene 24 object at
                                    // the human's own screen position.
                                    if (enlarge && veh_data.Check(8))
                                    {
                                        int sh_x = (int)human.x_ + camera_sod_x;
                                        int sh_y = (int)human.y_ + camera_sod_y;
                                        apdat_.InsertGameObject(0, 24, veh_paint[1], sh_y, 0, 0, sh_x, sh_y, 0, -1, 255);
                                    }
                                    apdat_.InsertGameObject(0, 12, upcast, veh_paint[2] + kk, vp, offset, v_x, v_y, v_z[0], v_z[1], v_z[2], v_z[3], 0);
                                }
                            }
                        }

                    }


                    // A -1 in the fourth slot of the first paint layer ends this human's drawing
                    // here, including its balloon.
                    if (human.paintInfo_[0][3] == -1)
                    {
                        continue;
                    }

                    // Humans not riding queue each paint layer with the layer's own scene code
                    // (paint[0]) and key. A key of -1 is replaced by the human's index and written
                    // back into paintInfo_.
                    if (!human.IsRideVehicle())
                    {
                        brect = human.GetBoundingRect();
                        if (BririlinMath.CheckHitRect(0, 0, VIEW_W, VIEW_H, brect[0], brect[1], brect[2], brect[3]))
                        {
                            for (int k = 0; k < human.paintNum_; k++)
                            {
                                int[] paint = human.paintInfo_[k];
                                if (paint[1] == -1)
                                {
                                    paint[1] = i;
                                }

                                // In states 6 and 7, directions 1 and 2 lower each layer's depth
                                // by 5.
                                int paint_plus = 0;
                                if (human.state_ == 6 || human.state_ == 7)
                                {
                                    if (human.dir_ == 0)
                                    {
                                        paint_plus = 0;
                                    }
                                    else if (human.dir_ == 1)
                                    {
                                        paint_plus = -5;
                                    }
                                    else if (human.dir_ == 2)
                                    {
                                        paint_plus = -5;
                                    }
                                    else if (human.dir_ == 3)
                                    {
                                        paint_plus = 0;
                                    }
                                }
                                apdat_.InsertGameObject(0, paint[0], paint[1], paint[2] + paint_plus, paint[3], paint[4], paint[5], paint[6], 0);

                            }
                        }

                    }

                    if (human.fukidashiNo_ != AppData.FUKI.MAX && state_ == 0 && scene_mode)
                    {
                        // Human balloon: in state 0 with scene_mode set, a fukidashi is shown at
                        // the head, 6 higher for the focused human. depth holds headCenterX_ and
                        // is used as the x position, while dy is both the y and the depth.
                        int depth = human.headCenterX_ - 0;
                        int dy = human.headTopY_ + 6 - 0;
                        if (focus_ == human)
                        {
                            dy -= 6;
                        }
                        brect = apdat_.GetBRectSeb(apdat_.resCom_.seb[79], depth, dy, ef_max);
                        if (BririlinMath.CheckHitRect(0, 0, VIEW_W, VIEW_H, brect[0], brect[1], brect[2], brect[3]))
                        {
                            apdat_.InsertGameObject(0, 0, human.fukidashiTime_, dy, 79, (int)(human.fukidashiNo_), depth, dy);
                        }
                    }
                    else if (human.state_ == 13 && state_ == 0 && scene_mode)
                    {
                        // A human in state 13 with no fukidashi shows frame 0 of the same seb at
                        // the same spot.
                        int depth = human.headCenterX_ - 0;
                        int dy = human.headTopY_ + 6 - 0;

                        if (focus_ == human)
                        {
                            dy -= 6;
                        }

                        brect = apdat_.GetBRectSeb(apdat_.resCom_.seb[79], depth, dy, 0);
                        if (BririlinMath.CheckHitRect(0, 0, VIEW_W, VIEW_H, brect[0], brect[1], brect[2], brect[3]))
                        {
                            apdat_.InsertGameObject(0, 0, human.fukidashiTime_, dy, 79, 0, depth, dy);
                        }
                    }
                }
            }
            finally
            {
                // Restores the form's view size even when the build threw.
                VIEW_W = before_view_w;
                VIEW_H = before_view_h;
            }

            // The sort runs after the finally block, so it does not run if the build threw.
            // zsortMillis2_ times only the two Zsort calls.
            zsortMillis_ = java.lang.JSystem.CurrentTimeMillis() - start;
            errLine_ = 400;
            start = java.lang.JSystem.CurrentTimeMillis();
            // Layers 0 and 2 are sorted separately; layer 1 is sorted by MakeZSortZimen.
            apdat_.Zsort(0);
            apdat_.Zsort(2);
            zsortMillis2_ = java.lang.JSystem.CurrentTimeMillis() - start;
        }

        /// <summary>
        /// 地面（マップチップの下積み）の描画物を作る。オフスクリーンの静止層に描くのでカメラ位置は含めない
        /// </summary>
        public void MakeZSortZimen()
        {
            // Uses the AppData instance from GetInstance rather than the form's apdat_ field.
            AppData apdat = AppData.GetInstance();
            // Layer 1 is cleared before the scene check, so without a scene it is left empty.
            apdat.ClearZSortObjects(1);
            if (apdat.scene_ == null) return;
            Map center_map = apdat.scene_.GetCenterMap();
            MapChip[][] tiles = center_map.mapchips_;
            // Every tile of the map is queued, with no view test and no camera offset.
            for (int y = 0; y < tiles.Length; y++)
            {
                for (int x = 0; x < tiles[y].Length; x++)
                {
                    MapChip mapchip = tiles[y][x];
                    if (!mapchip.visible_)
                    {
                        continue;
                    }
                    // The under-stack is walked from its top index down to 0, skipping entries
                    // with no model and child entries of multi-cell models (parentXi_ not -1).
                    for (int k = mapchip.GetUnderStackSize() - 1; k >= 0; k--)
                    {
                        ModelObject obj = mapchip.GetUnderStack(k);
                        if (obj.model_ == null || obj.parentXi_ != -1)
                        {
                            continue;
                        }
                        // Depth falls as the stack index rises: drawY_ 300 with three entries
                        // gives 298, 299 and 300 for k 2, 1 and 0.
                        int depth = mapchip.drawY_ - k;
                        apdat.InsertGameObject(1, 9, obj.model_.id_ * 10000 + y * 100 + x, depth, obj.model_.seb_, obj.frame_, mapchip.drawX_, mapchip.drawY_, 0, -1, 255);
                        // Only the bottom entry, when it is a river or ground-river model, adds
                        // the river corner objects at its depth.
                        if (k == 0 && (obj.model_.type_ == data.ChipModel.TYPE_RIVER || obj.model_.type_ == data.ChipModel.TYPE_GROUND_RIVER))
                        {
                            AddRiverCornerGObject(0, 0, mapchip, depth);
                        }
                    }
                }
            }
            // Layer 1 is sorted once, after every tile has been queued.
            apdat.Zsort(1);
        }
    }
}
