/*
 * Draws the stage battle side bar and the battle history strip, and tears down battle state when
 * the form finishes. The geometry helpers place a 70-pixel column at the right edge of a
 * STAGE_W-wide stage centred in the game width, and give each of the five panels one fifth of the
 * height above the bottom bar. DrawStageHistory stacks history rows above the stage. DrawSideBar
 * draws all five panels first and then draws the arrows in a second pass. Finish resets residents
 * and settles clear or loss, reveals neighbouring map blocks, and disposes stageMap_ last, so
 * every read of stageMap_ in it comes before that point.
 */
namespace form {
    using game;
    using surface;
    using form;
    using kairo.unity.graph;
    using kairo.unity.ui;
    using kairo.unity.util;
    using main;

    public partial class StageForm : MyFormBase {

        /// <summary>
        /// Draws history rows from the top down. Each entry's frame_ drives its slide-in and, once
        /// past 100, its scroll-up. Drawing stops at the first row that would reach the height
        /// limit, so later entries are not drawn.
        /// </summary>
        public void DrawStageHistory(Graphics g) {
            int rowW = 170;
            int rowH = 12;
            // Rows are 12 pixels tall with a 1-pixel gap, so each row starts 13 pixels below the
            // previous one.
            int rowStep = rowH + 1;
            // Element 2 of the bounding rect of interface sprite 100 is the width kept free at the
            // left of the strip.
            int leftW = this.apdat_.resInterface_.seb[100].GetBoundingRect(0)[2];
            // Centres the 170-wide row between leftW and the game width minus the 70-pixel bar.
            // For example, a game width of 480 and leftW 100 give 100 + (480 - 100 - 70 - 170) / 2
            // = 170.
            int left = leftW + (((this.view_.GetGameWidth() - leftW) - 70) - rowW) / 2;
            int top = 1;
            // Keeps a 16-pixel gap before the side bar. For example, with the bar at 300 and left
            // at 170, 170 + 170 + 16 = 356 exceeds 300, so left becomes 300 - 170 - 16 = 114.
            if ((left + rowW) + 0x10 > this.GetSideBarLeft()) {
                left = (this.GetSideBarLeft() - rowW) - 0x10;
            }
            int rowY = top;
            for (int i = 0; i < this.apdat_.stageMap_.history_.Size(); i++) {
                StageMap.StageHistory history = this.apdat_.stageMap_.history_.ElementAt(i);
                if (i > 0) {
                    rowY += rowStep;
                }
                // rowY is cumulative, so this subtraction also lifts every later row. The offset
                // grows from 0 toward one row step after frame_ passes 100, scrolling the strip up
                // by one row.
                if (history.frame_ >= 100) {
                    rowY -= Graph.Easing(0, rowStep, 4, history.frame_ - 100, 80);
                }
                // With top 1 the limit is 53. Unscrolled rows sit at 1, 14 and 27, and the fourth
                // row (40 + 13 = 53) breaks the loop, so three rows show. A fourth row appears
                // only while rows are scrolling up.
                if ((rowY + rowStep) >= (top + (rowStep * 4))) {
                    break;
                }
                // On weak draw devices the limit is 40, so the third unscrolled row (27 + 13 = 40)
                // already stops the loop and only two rows show.
                if (AppData.IsWeakDrawDevice() && ((rowY + rowStep) >= (top + (rowStep * 3)))) {
                    break;
                }
                int rowX = left;
                // A from_ of type 1 uses sprite frame 1 and shifts 16 pixels right. A null from_
                // gets the same shift with frame 0. A from_ of any other type keeps frame 0 with
                // no shift.
                int frame = 0;
                if ((history.from_ != null) && (history.from_.type_ == 1)) {
                    frame = 1;
                    rowX += 0x10;
                }
                else if (history.from_ == null) {
                    rowX += 0x10;
                }
                // Entries with a from_ slide in over 0x50 frames, from two thirds of STAGE_W to
                // the right for type 0 and from the left for any other type. Entries with no from_
                // appear in place.
                if (history.from_ != null) {
                    if (history.from_.type_ == 0) {
                        rowX = Graph.Easing(rowX + ((STAGE_W / 3) * 2), rowX, 3, history.frame_, 0x50);
                    }
                    else {
                        rowX = Graph.Easing(rowX - ((STAGE_W / 3) * 2), rowX, 3, history.frame_, 0x50);
                    }
                }
                int[] rect = new int[] { rowX, rowY, rowW, rowH };
                // Limits the row's background and text to its own 12-pixel band, from x 0 to the
                // side bar's left edge. This way a sliding row is never drawn over the side bar.
                g.ClipRect(0f, rowY + 0f, this.GetSideBarLeft() + 0f, rowH + 0f, true);
                this.apdat_.resStageObj_.seb[3].DrawFrame(g, rect[0] + 0f, rect[1] + 0f, this.apdat_.resStageObj_.img, frame, -1);
                // The default text colour is dark grey; entries from a type 1 human use a
                // different colour.
                int color = Graphics.GetColorOfRGB(0x4c, 0x4c, 0x4c);
                if ((history.from_ != null) && (history.from_.type_ == 1)) {
                    color = Graphics.GetColorOfRGB(0xff, 0xb5, 0x95);
                }
                // With damage, the text is centred for a type 0 target and moved 10 pixels right
                // for a type 1 target. A damaged entry whose to_ is null or of another type draws
                // no text.
                if (history.damage_ > 0) {
                    if ((history.to_ != null) && (history.to_.type_ == 0)) {
                        AppData.DrawString(LF("7,,"), g, history.text_, rect[0] + (rect[2] / 2), rect[1] + (rect[3] / 2), color, 0x22, 10);
                    }
                    else if ((history.to_ != null) && (history.to_.type_ == 1)) {
                        AppData.DrawString(LF("7,,"), g, history.text_, (rect[0] + (rect[2] / 2)) + 10, rect[1] + (rect[3] / 2), color, 0x22, 10);
                    }
                }
                else {
                    AppData.DrawString(LF("7,,"), g, history.text_, rect[0] + (rect[2] / 2), rect[1] + (rect[3] / 2), color, 0x22, 10);
                }
                // The row clip is released before the faces are drawn, because each face passes
                // its own clip box.
                g.PopClip();
                // By default from_ is drawn on the right and to_ on the left. A from_ of type 1
                // swaps them.
                StageHuman rightHuman = history.from_;
                StageHuman leftHuman = history.to_;
                if ((history.from_ != null) && (history.from_.type_ == 1)) {
                    rightHuman = history.to_;
                    leftHuman = history.from_;
                }
                if (leftHuman != null) {
                    int eyeX = leftHuman.GetEyeX();
                    int eyeY = leftHuman.GetEyeY();
                    // The left face box is 32 wide, cut at the side bar's left edge. For example,
                    // rect[0] = 280 and the bar at 300 give 300 - 281 = 19. A width of zero or
                    // less skips the face.
                    int clipW = 0x20;
                    if ((rect[0] + 1) + 0x20 >= this.GetSideBarLeft()) {
                        clipW = this.GetSideBarLeft() - (rect[0] + 1);
                    }
                    if (clipW > 0) {
                        // The face is anchored 16 pixels into its box, corrected by the eye
                        // offset, and clipped to a 32×11 box inside the row.
                        leftHuman.Draw(g, ((rect[0] + 1) + 0x10) - eyeX, ((rect[1] + 1) + rowH) + eyeY, 0x95, 0, new int[] { rect[0] + 1, rect[1] + 1, clipW, 11 });
                    }
                }
                if (rightHuman != null) {
                    int eyeX = rightHuman.GetEyeX();
                    int eyeY = rightHuman.GetEyeY();
                    int clipW = 0x20;
                    // The right face box starts 33 pixels in from the row's right edge. The test
                    // reduces to whether that edge minus 1 reaches the side bar.
                    if ((((rect[0] + rect[2]) - 1) - 0x20) + 0x20 >= this.GetSideBarLeft()) {
                        clipW = this.GetSideBarLeft() - (((rect[0] + rect[2]) - 1) - 0x20);
                    }
                    if (clipW > 0) {
                        rightHuman.Draw(g, (((rect[0] + rect[2]) - 1) - 0x10) + eyeX, ((rect[1] + 1) + rowH) + eyeY, 0x96, 0, new int[] { ((rect[0] + rect[2]) - 1) - 0x20, rect[1] + 1, clipW, 11 });
                    }
                }
                // Damage numbers and log icons may extend above or below the row, but they are
                // still kept left of the side bar for the full view height.
                g.PushImageClip(0f, 0f, this.GetSideBarLeft() + 0f, VIEW_H + 0f);
                // The damage number's placement follows the target's type: near the right end for
                // type 0 and 40 pixels in from the left for type 1.
                if (history.damage_ > 0) {
                    if ((history.to_ != null) && (history.to_.type_ == 0)) {
                        this.apdat_.DrawNumImage(g, 8, string.Empty, (long) history.damage_, string.Empty, (rect[0] + rect[2]) - 0x28, rect[1] + 4, 0, 2);
                    }
                    else if ((history.to_ != null) && (history.to_.type_ == 1)) {
                        this.apdat_.DrawNumImage(g, 10, string.Empty, (long) history.damage_, string.Empty, rect[0] + 40, rect[1] + 4, 0, 2);
                    }
                }
                // The log icon's side comes from log_ and the attacker's type. For each listed
                // log_ value, the type 0 side is the mirror of the other type's side. Value 8 and
                // unlisted values stay on side 1.
                if ((history.log_ != -1) && (history.from_ != null)) {
                    int side = 1;
                    if (history.from_.type_ == 0) {
                        if (history.log_ == 0) {
                            side = 1;
                        }
                        else if (history.log_ == 1) {
                            side = 1;
                        }
                        else if (history.log_ == 2) {
                            side = 1;
                        }
                        else if (history.log_ == 3) {
                            side = 0;
                        }
                        else if (history.log_ == 4) {
                            side = 1;
                        }
                        else if (history.log_ == 5) {
                            side = 1;
                        }
                        else if (history.log_ == 6) {
                            side = 0;
                        }
                        else if (history.log_ == 7) {
                            side = 1;
                        }
                        else if (history.log_ == 9) {
                            side = 0;
                        }
                        else if (history.log_ == 10) {
                            side = 0;
                        }
                    }
                    else if (history.log_ == 0) {
                        side = 0;
                    }
                    else if (history.log_ == 1) {
                        side = 0;
                    }
                    else if (history.log_ == 2) {
                        side = 0;
                    }
                    else if (history.log_ == 3) {
                        side = 1;
                    }
                    else if (history.log_ == 4) {
                        side = 0;
                    }
                    else if (history.log_ == 5) {
                        side = 0;
                    }
                    else if (history.log_ == 6) {
                        side = 1;
                    }
                    else if (history.log_ == 7) {
                        side = 0;
                    }
                    else if (history.log_ == 9) {
                        side = 1;
                    }
                    else if (history.log_ == 10) {
                        side = 1;
                    }
                    // log_ 8 draws its icon 13 pixels left of the row whatever the side.
                    if (history.log_ == 8) {
                        this.apdat_.resCom_.seb[0x66].DrawFrame(g, ((rect[0] + 0x10) - 0x1d) + 0f, (rect[1] - 1) + 0f, this.apdat_.resCom_.img, 0, -1);
                    }
                    else if (history.log_ == 9) {
                        // log_ 9 uses stage sprite 0x5b, drawn at the row's right end for side 1
                        // or its left end for side 0, two pixels higher than the generic icon.
                        if (side == 1) {
                            this.apdat_.resStageObj_.seb[0x5b].DrawFrame(g, (rect[0] + rect[2]) + 0f, ((rect[1] - 1) - 2) + 0f, this.apdat_.resStageObj_.img, 0, -1);
                        }
                        else {
                            this.apdat_.resStageObj_.seb[0x5b].DrawFrame(g, rect[0] + 0f, ((rect[1] - 1) - 2) + 0f, this.apdat_.resStageObj_.img, history.log_, 0);
                        }
                    }
                    else if (history.log_ == 10) {
                        // log_ 10 works like log_ 9 but with stage sprite 0x37 and frame 0 on both
                        // sides.
                        if (side == 1) {
                            this.apdat_.resStageObj_.seb[0x37].DrawFrame(g, (rect[0] + rect[2]) + 0f, ((rect[1] - 1) - 2) + 0f, this.apdat_.resStageObj_.img, 0, -1);
                        }
                        else {
                            this.apdat_.resStageObj_.seb[0x37].DrawFrame(g, rect[0] + 0f, ((rect[1] - 1) - 2) + 0f, this.apdat_.resStageObj_.img, 0, -1);
                        }
                    }
                    else if (side == 1) {
                        this.apdat_.resStageObj_.seb[4].DrawFrame(g, (rect[0] + 0x10) + 0f, (rect[1] - 1) + 0f, this.apdat_.resStageObj_.img, history.log_, 1);
                    }
                    else {
                        this.apdat_.resStageObj_.seb[4].DrawFrame(g, ((rect[0] + rect[2]) - 0x10) + 0f, (rect[1] - 1) + 0f, this.apdat_.resStageObj_.img, history.log_, 0);
                    }
                }
                else if (history.log_ == 5) {
                    this.apdat_.resStageObj_.seb[4].DrawFrame(g, ((rect[0] + rect[2]) - 0x10) + 0f, (rect[1] - 1) + 0f, this.apdat_.resStageObj_.img, history.log_, 0);
                }
                // Matches the push above, so each row pushes and pops exactly one image clip.
                g.PopImageClip();
            }
        }

        /// <summary>
        /// The left edge is the right edge minus the 70-pixel bar. For example, a game width of 480
        /// and STAGE_W 320 give (160 / 2) + 320 - 70 = 330.
        /// </summary>
        public int GetSideBarLeft() {
            return ((((this.view_.GetGameWidth() - STAGE_W) / 2) + STAGE_W) - 70);
        }

        /// <summary>
        /// The five panels share the height above the bottom bar. Integer division can leave a few
        /// pixels unused below the last panel.
        /// </summary>
        public int GetSideBarHeight() {
            return (this.GetBottomBarTop() / 5);
        }

        /// <summary>
        /// Always 0, matching the fixed top used in DrawSideBar.
        /// </summary>
        public int GetSideBarTop() {
            return 0;
        }

        /// <summary>
        /// The right edge of the STAGE_W-wide stage centred in the game width.
        /// </summary>
        public int GetSideBarRight() {
            return (((this.view_.GetGameWidth() - STAGE_W) / 2) + STAGE_W);
        }

        public void DrawSideBar(Graphics g) {
            int right = this.GetSideBarRight();
            int top = 0;
            g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
            g.FillRect(right - 70, 0f, 70f, top);
            AppData.DrawGradation(g, ((right - 70) + 1), 0f, 70 - 2, top - 1, Graphics.GetColorOfRGB(90, 90, 90), Graphics.GetColorOfRGB(0, 0, 0));
            // Five slots are always drawn. A slot past the resident count shows an empty panel
            // with frame 0.
            for (int i = 0; i < 5; i++) {
                int panelX = right - 70;
                int panelY = top + (i * this.GetSideBarHeight());
                int frame = 0;
                // The dragged panel follows the horizontal drag distance.
                if (this.dragSideIndex_ == i) {
                    panelX += this.dragSideX_ - this.dragSideStartX_;
                }
                // Frame 1 marks zero HP and frame 3 a full gauge (MP when IsHenshin, henshin
                // points otherwise); frame 2 covers the rest. A full henshin point gauge without
                // body equip data drops back to 2.
                if (i < this.apdat_.battleResidents_.Size()) {
                    StageHuman human = this.apdat_.battleResidents_.ElementAt(i);
                    if (human.GetHp() <= 0) {
                        frame = 1;
                    }
                    else if (human.IsHenshin() && (human.GetDrawMp() >= human.GetMpMax())) {
                        frame = 3;
                    }
                    else if (!human.IsHenshin() && (human.GetDrawHenshinPoint() >= human.GetHenshinPointMax())) {
                        frame = 3;
                    }
                    else {
                        frame = 2;
                    }
                    if ((!human.IsHenshin() && (human.GetDrawHenshinPoint() >= human.GetHenshinPointMax())) && (human.human_.GetBodyEquipData() == null)) {
                        frame = 2;
                    }
                }
                // The hit shake is applied only while the panel rests at its home x, so a dragged
                // panel does not shake. The offset eases from 10 toward 0 as hpEffFrame2_ counts
                // down from 16.
                if ((i < this.apdat_.battleResidents_.Size()) && (panelX == (right - 70))) {
                    StageHuman shaken = this.apdat_.battleResidents_.ElementAt(i);
                    if (shaken.hpEffFrame2_ > 0) {
                        int shakeFrame = 0x10 - shaken.hpEffFrame2_;
                        panelX += Graph.Easing(10, 0, 10, shakeFrame, 80);
                    }
                }
                // The base panel is drawn first. Frame 5 (zero HP) or frame 6 (a usable full
                // gauge) is then overlaid with the same geometry.
                this.DrawCharacterPanel(g, panelX, panelY, this.GetSideBarHeight(), frame);
                if (i < this.apdat_.battleResidents_.Size()) {
                    StageHuman resident = this.apdat_.battleResidents_.ElementAt(i);
                    if (resident.GetHp() <= 0) {
                        this.DrawCharacterPanel(g, panelX, panelY, this.GetSideBarHeight(), 5);
                    }
                    else if (resident.IsHenshin()) {
                        if (resident.GetDrawMp() >= resident.GetMpMax()) {
                            this.DrawCharacterPanel(g, panelX, panelY, this.GetSideBarHeight(), 6);
                        }
                    }
                    else if ((resident.GetDrawHenshinPoint() >= resident.GetHenshinPointMax()) && (resident.human_.GetBodyEquipData() != null)) {
                        this.DrawCharacterPanel(g, panelX, panelY, this.GetSideBarHeight(), 6);
                    }
                    if (resident.human_.type_ == 1) {
                        this.apdat_.resCom_.seb[0xa2].DrawFrame(g, panelX + 0f, panelY + 0f, this.apdat_.resCom_.img, 0, -1);
                    }
                    // Only living residents show the skill gauge, which reads MP when IsHenshin
                    // and henshin points otherwise.
                    if (resident.GetHp() > 0) {
                        if (resident.IsHenshin()) {
                            this.DrawBattleSkillGauge(g, panelX, panelY, resident.GetDrawMp(), resident.GetMpMax(), resident);
                        }
                        else {
                            this.DrawBattleSkillGauge(g, panelX, panelY, resident.GetDrawHenshinPoint(), resident.GetHenshinPointMax(), resident);
                        }
                    }
                    this.DrawPowerGauge(g, panelX, panelY, resident);
                    // The rect passed to the figure draw spans the panel width and runs from y 0
                    // down to 3 pixels above the panel's bottom.
                    int[] arr = new int[] { panelX, 0, 70, (panelY + this.GetSideBarHeight()) - 3 };
                    // The animation choice applies only to DrawHensin; DrawHuman always gets 0x96.
                    int animation = 0x16;
                    if (resident.IsDamageState()) {
                        animation = 0x8e;
                    }
                    if (resident.IsHenshin()) {
                        resident.human_.DrawHensin(g, (panelX + 70) - 0x10, ((panelY + 6) + this.GetSideBarHeight()) - 2, animation, 0, true, 100, false, arr);
                    }
                    else {
                        resident.human_.DrawHuman(g, (panelX + 70) - 0x10, (panelY + this.GetSideBarHeight()) - 2, 0x96, 0, -1, -1, 100, arr);
                    }
                    // Only one status icon shows, by priority: skill effect 0x200, then IsDoku,
                    // then IsPiyoPiyo, and otherwise the element icon framed by GetElement.
                    if (resident.GetSkillKouka(0x200L).Size() > 0) {
                        this.apdat_.resStageObj_.seb[2].DrawFrame(g, (panelX + 8) + 0f, (panelY + 3) + 0f, this.apdat_.resStageObj_.img, 2, -1);
                    }
                    else if (resident.IsDoku()) {
                        this.apdat_.resStageObj_.seb[2].DrawFrame(g, (panelX + 8) + 0f, (panelY + 3) + 0f, this.apdat_.resStageObj_.img, 0, -1);
                    }
                    else if (resident.IsPiyoPiyo()) {
                        this.apdat_.resStageObj_.seb[2].DrawFrame(g, (panelX + 8) + 0f, (panelY + 3) + 0f, this.apdat_.resStageObj_.img, 1, -1);
                    }
                    else {
                        this.apdat_.resCom_.seb[0xda].DrawFrame(g, (panelX + 8) + 0f, (panelY + 2) + 0f, this.apdat_.resCom_.img, resident.GetElement(), -1);
                    }
                    int scale = 20;
                    this.apdat_.DrawNumImage(g, scale, string.Empty, (long) resident.GetDrawHp(), string.Empty, panelX + 0x2d, (panelY + 10) + 2, 0, 4);
                    // The red overlay flickers every 10 updates: update_ 0–9 gives alpha 60 and
                    // 10–19 gives 100. The render mode is reset right after.
                    if (resident.IsPinch()) {
                        g.SetColor(AppData.COLOR_RED);
                        int a = 100;
                        if (((this.update_ / 10) % 2) == 0) {
                            a = 60;
                        }
                        g.SetRenderMode(1, a, 0xff - a);
                        g.FillRect(panelX + 0f, panelY + 0f, 70f, this.GetSideBarHeight() + 0f);
                        g.SetRenderMode(0, 0xff, 0);
                    }
                }
            }
            // Arrows are drawn in a separate pass after all panels, so no later panel covers them.
            // They use the panel's home x and ignore drag and shake offsets.
            for (int j = 0; j < 5; j++) {
                int arrowX = right - 70;
                int arrowY = top + (j * this.GetSideBarHeight());
                if (j < this.apdat_.battleResidents_.Size()) {
                    StageHuman resident = this.apdat_.battleResidents_.ElementAt(j);
                    if ((resident.GetHp() > 0) && !resident.IsPiyoPiyo()) {
                        this.DrawBattleYazirushi(g, arrowX, arrowY, resident);
                    }
                }
            }
        }

        /// <summary>
        /// Registers touch area 0x2d only in state 0 while an enemy has arrived and a resident is
        /// alive. Otherwise no side bar touch is added.
        /// </summary>
        public void AddTouchSideBar(Graphics g) {
            int sideBarRight = this.GetSideBarRight();
            if (((this.state_ == 0) && this.apdat_.stageMap_.IsArriveEnemy()) && (this.apdat_.stageMap_.GetAliveResidentList().Size() > 0)) {
                // When CheckFirstTouch reports true, the area becomes a 2000×2000 rect around the
                // origin, so a started drag keeps tracking anywhere. Otherwise the area starts at
                // the side bar's left edge.
                if (this.view_.CheckFirstTouch(0x2d)) {
                    GameView.AddTouch(g, 0x2d, -1000, -1000, 0x7d0, 0x7d0, 0, kairo.unity.surface.TouchOption.Drag(1, 1).Flag(40));
                }
                else {
                    GameView.AddTouch(g, 0x2d, sideBarRight - 70, GetDrawTop(), VIEW_W, this.GetBottomBarTop(), 0, kairo.unity.surface.TouchOption.Drag(1, 1));
                }
            }
        }

        /// <summary>
        /// Builds a panel of height h from three parts of interface sprite 0x24. The top part is at
        /// y, part 2 is stretched to h - 8 from y + 4, and the bottom part is at y + h - 4. For
        /// example, h = 60 puts a 52-pixel middle at y + 4 and the bottom at y + 56.
        /// </summary>
        private void DrawCharacterPanel(Graphics g, int x, int y, int h, int frame) {
            this.apdat_.resInterface_.seb[0x24].DrawFrame(g, x + 0f, y + 0f, this.apdat_.resInterface_.img, frame, 1);
            this.apdat_.DrawSebScale(g, x + 0f, (y + 4) + 0f, -1f, (h - 8) + 0f, this.apdat_.resInterface_.seb[0x24], frame, 2, -1, -1, -1, -1);
            this.apdat_.resInterface_.seb[0x24].DrawFrame(g, x + 0f, ((y + h) - 4) + 0f, this.apdat_.resInterface_.img, frame, 3);
        }

        /// <summary>
        /// A full gauge draws nothing here, since the panel's frame 6 overlay already shows it. A
        /// resident that is not IsHenshin and has no body equip data is forced to 0 of 100, which
        /// yields an empty bar.
        /// </summary>
        private void DrawBattleSkillGauge(Graphics g, int x, int y, int val, int max, StageHuman sh) {
            if (val != max) {
                if (!sh.IsHenshin() && (sh.human_.GetBodyEquipData() == null)) {
                    val = 0;
                    max = 100;
                }
                // Elements 6 and 7 of the sprite give the bar's offset inside the panel, and
                // element 4 its width.
                int[] sprite = this.apdat_.resInterface_.seb[0x24].GetSprite(4, 0);
                int clipX = x + sprite[6];
                int clipY = y + sprite[7];
                int width = sprite[4];
                int fullHeight = this.GetSideBarHeight() - 5;
                // The fill height is proportional to val. For example, fullHeight 55 with 50 of
                // 100 gives 27. A value that is not full but rounds to full loses one pixel, so
                // only a truly full gauge looks full.
                int height = (val * fullHeight) / max;
                if ((val != max) && (height == fullHeight)) {
                    height = fullHeight - 1;
                }
                // Moving the clip top down by the empty part makes the bar fill from the bottom
                // up.
                clipY += fullHeight - height;
                g.PushImageClip(clipX + 0f, clipY + 0f, width + 0f, height + 0f);
                this.apdat_.DrawSebScale(g, x, y, this.apdat_.resInterface_.seb[0x24], 4, 0, -1, fullHeight);
                g.PopImageClip();
            }
        }

        /// <summary>
        /// Only a visible, living resident gets the arrow, and only while IsAttackOK holds and the
        /// gauge is exactly full.
        /// </summary>
        private void DrawBattleYazirushi(Graphics g, int x, int y, StageHuman sh) {
            if (sh.Visible() && (sh.GetHp() > 0)) {
                if (this.IsAttackOK()) {
                    int offset = 0;
                    if (((sh.GetHp() > 0) && !sh.IsPiyoPiyo()) && !sh.IsKnockBack()) {
                        // The arrow bobs between 0 and -1 every 10 draw counts, unless the
                        // resident IsPiyoPiyo or IsKnockBack.
                        offset -= (this.apdat_.drawCounter_ / 10) % 2;
                    }
                    int val = sh.IsHenshin() ? sh.GetDrawMp() : sh.GetDrawHenshinPoint();
                    int max = sh.IsHenshin() ? sh.GetMpMax() : sh.GetHenshinPointMax();
                    // This return comes before the render mode changes, so no reset is needed on
                    // this path.
                    if (!sh.IsHenshin() && (sh.human_.GetBodyEquipData() == null)) {
                        return;
                    }
                    g.SetRenderMode(1, 200, 0x37);
                    if (val == max) {
                        this.apdat_.resStageObj_.seb[8].DrawFrame(g, (x - 16) + offset + 0f, (y + 0x13) + 0f, this.apdat_.resStageObj_.img, 0, -1);
                        // The overlay cycles over 90 draw counts. Counts 0–29 show frame 1, counts
                        // 30–59 show frame 3 when IsHenshin and frame 2 otherwise, and counts
                        // 60–89 show only the base arrow.
                        if ((this.apdat_.drawCounter_ % 90) < 30) {
                            this.apdat_.resStageObj_.seb[8].DrawFrame(g, ((x - 16) + 3) + 0f, ((y + 0x13) + 8) + 0f, this.apdat_.resStageObj_.img, 1, -1);
                        }
                        else if ((this.apdat_.drawCounter_ % 90) < 60) {
                            if (sh.IsHenshin()) {
                                this.apdat_.resStageObj_.seb[8].DrawFrame(g, ((x - 16) + 3) + 0f, ((y + 0x13) + 8) + 0f, this.apdat_.resStageObj_.img, 3, -1);
                            }
                            else {
                                this.apdat_.resStageObj_.seb[8].DrawFrame(g, ((x - 16) + 3) + 0f, ((y + 0x13) + 8) + 0f, this.apdat_.resStageObj_.img, 2, -1);
                            }
                        }
                    }
                    g.SetRenderMode(0, 0xff, 0);
                }
            }
        }

        /// <summary>
        /// Draws a 3-pixel bar at x + 4 that fills upward from y + 3 over SideBarHeight - 7 pixels.
        /// </summary>
        private void DrawPowerGauge(Graphics g, int x, int y, StageHuman sh) {
            int powerGauge = sh.powerGauge_;
            int speedPowerFrameLimit = sh.GetSpeedPowerFrameLimit();
            int fullHeight = this.GetSideBarHeight() - 7;
            int x_ = x + 4;
            int top = y + 3;
            int width = 3;
            int height = fullHeight;
            // A limit of zero leaves the bar at full height instead of dividing. For example,
            // fullHeight 53 with 30 of 60 gives 26.
            if (speedPowerFrameLimit != 0) {
                height = (powerGauge * fullHeight) / speedPowerFrameLimit;
            }
            // A gauge below its limit never looks full. Values above the limit are clamped to full
            // height.
            if ((powerGauge < speedPowerFrameLimit) && (height == fullHeight)) {
                height = fullHeight - 1;
            }
            if (height > fullHeight) {
                height = fullHeight;
            }
            top += fullHeight - height;
            // A gauge at or over its limit is drawn blue and one below GetPowerGaugeSubValue red;
            // anything else is green.
            if (sh.powerGauge_ >= sh.GetSpeedPowerFrameLimit()) {
                g.SetColor(0, 0x7e, 0xff);
            }
            else if (sh.powerGauge_ < sh.GetPowerGaugeSubValue()) {
                g.SetColor(AppData.COLOR_RED);
            }
            else {
                g.SetColor(0, 0xf7, 7);
            }
            g.FillRect(x_ + 0f, top + 0f, width + 0f, height + 0f);
        }

        public override bool Resume() {
            base.Resume();
            return true;
        }

        /// <summary>
        /// Ends the battle: releases the off-screen buffer and settles the target and residents. It
        /// then records clear or loss, reveals map blocks on a clear, and disposes stageMap_ last.
        /// </summary>
        public override bool Finish() {
            base.Finish();
            if (this.offGameScreen_ != null) {
                this.offGameScreen_.Dispose();
            }
            this.offGameScreen_ = null;
            // On a clear, the target's queue, visits and script are wiped. It then enters state 14
            // with a 24-frame wait, and effect 5 plays at the draw position of its cell.
            if (this.apdat_.stageMap_.IsClearMap() && (this.target_ != null)) {
                this.target_.ClearQueue();
                this.target_.ClearVisit();
                this.target_.ClearScript();
                this.target_.ChangeState(14);
                this.target_.AddCommandWait(24, false);
                int[] cellLocation = this.target_.map_.GetCellLocation(this.target_.x_, this.target_.y_);
                this.apdat_.AddEffectGameAnimation(this.target_.effects_, 5, this.target_.map_.mapchips_[cellLocation[1]][cellLocation[0]].drawX_, this.target_.map_.mapchips_[cellLocation[1]][cellLocation[0]].drawY_, 0);
            }
            if (this.target_ != null) {
                if (this.apdat_.stageMap_.kyodaika_) {
                    this.target_.flag_ = BitUtil.On(this.target_.flag_, 0x800);
                }
                MapChip chip = this.target_.GetMapChip();
                for (int i = 0; i < this.apdat_.battleResidents_.Size(); i++) {
                    StageHuman human = this.apdat_.battleResidents_.ElementAt(i);
                    // Residents in state 13 are skipped, as are invisible residents not in state
                    // 4.
                    if ((human.human_.state_ == 13) || (!human.human_.Visible() && (human.human_.state_ != 4))) {
                        continue;
                    }
                    // With a stage map index, only fallen residents are reset: HP 0, henshin
                    // points 0, state 13, and placed 10 pixels below their home chip's use
                    // position.
                    if (this.apdat_.currentStage_.map_ != -1) {
                        human.flag_ = BitUtil.Off(human.flag_, 0x1000);
                        if (human.GetHp() <= 0) {
                            human.SetHp(0);
                            human.ClearScript();
                            human.human_.ClearScript();
                            human.human_.ClearQueue();
                            human.human_.ClearVisit();
                            human.human_.flag_ = BitUtil.Off(human.human_.flag_, 0x300);
                            human.human_.z_ = 0f;
                            human.human_.ChangeState(13);
                            human.SetHenshinPoint(0);
                            int[] homePos = human.human_.home_.GetMapChip().GetUsePos();
                            human.human_.x_ = homePos[0];
                            human.human_.y_ = homePos[1] + 10;
                        }
                    }
                    else {
                        human.human_.ClearVisit();
                        human.human_.ClearQueue();
                        human.human_.ClearScript();
                        human.human_.flag_ = BitUtil.Off(human.human_.flag_, 0x300);
                        human.human_.z_ = 0f;
                        int[] cellPos = null;
                        if (i == 0) {
                            cellPos = chip.GetCellPos(8);
                        }
                        else if (i == 1) {
                            cellPos = chip.GetCellPos(7);
                        }
                        else if (i == 2) {
                            cellPos = chip.GetCellPos(5);
                        }
                        else if (i == 3) {
                            cellPos = chip.GetCellPos(6);
                        }
                        else if (i == 4) {
                            cellPos = chip.GetCellPos(2);
                        }
                        human.flag_ = BitUtil.Off(human.flag_, 0x1000);
                        human.human_.x_ = (float) cellPos[0];
                        human.human_.y_ = (float) cellPos[1];
                        human.human_.z_ = 0f;
                        human.human_.dir_ = 1;
                        human.human_.ChangeState(0);
                        // A type 1 resident waits 40 frames, queues a return, and drops any
                        // pending syouhin_ after cancelling it.
                        if (human.human_.type_ == 1) {
                            human.human_.AddCommandWait(40, false);
                            human.human_.AddCommandReturn();
                            if (human.human_.syouhin_ != null) {
                                human.human_.syouhin_.Cancel();
                            }
                            human.human_.syouhin_ = null;
                        }
                        // A fallen type 1 resident exits at once. Other fallen residents get HP 0
                        // here and, in the next block, are sent home through a state 13 command
                        // and AddCommandKizetsuKitaku from their current spot.
                        if (human.GetHp() <= 0) {
                            if (human.human_.type_ == 1) {
                                human.human_.ChangeState(0);
                                human.human_.ReturnExit();
                            }
                            else {
                                human.SetHp(0);
                            }
                        }
                        if (human.GetHp() <= 0) {
                            if (human.human_.type_ == 1) {
                                human.human_.ChangeState(0);
                                human.human_.ReturnExit();
                            }
                            else {
                                human.SetHenshinPoint(0);
                                human.ClearScript();
                                human.human_.ClearScript();
                                human.human_.ClearQueue();
                                human.human_.ClearVisit();
                                human.human_.AddCommandState(13);
                                int[] usePos = human.human_.home_.GetMapChip().GetUsePos();
                                human.human_.AddCommandKizetsuKitaku((int) human.human_.x_, (int) human.human_.y_, usePos[0], usePos[1] + 10);
                            }
                        }
                        else if (this.escape_) {
                            if (human.human_.type_ == 1) {
                                human.human_.ChangeState(0);
                                human.human_.ReturnExit();
                            }
                            else {
                                human.human_.AddCommandWait(2 + (i * 2), false);
                                human.human_.bikkuriFrame_ = 200;
                            }
                        }
                        else if (human.human_.type_ == 1) {
                            human.human_.ChangeState(0);
                            human.human_.ReturnExit();
                        }
                        else {
                            human.human_.AddCommandWait(40 + (i * 15), false);
                            human.human_.bikkuriFrame_ = 0;
                        }
                    }
                }
            }
            // Stage type 1 either clears the stage or sets confirmLose_. It then removes every
            // battle human whose type is not 0 from the app data.
            if (this.apdat_.currentStage_.type_ == 1) {
                if (this.apdat_.stageMap_.IsClearMap()) {
                    this.apdat_.currentStage_.ClearStage();
                }
                else {
                    this.apdat_.confirmLose_ = true;
                }
                for (int j = 0; j < this.apdat_.battleHumans_.Size(); j++) {
                    StageHuman battleHuman = this.apdat_.battleHumans_.ElementAt(j);
                    if (battleHuman.type_ != 0) {
                        this.apdat_.RemoveHuman(battleHuman.human_);
                    }
                }
            }
            else if (this.apdat_.stageMap_.IsBoss() && this.apdat_.stageMap_.IsClearMap()) {
                this.apdat_.currentStage_.ClearStage();
            }
            // Residents get InitBattle before both battle lists are emptied.
            this.apdat_.battleHumans_.RemoveAllElements();
            for (int k = 0; k < this.apdat_.battleResidents_.Size(); k++) {
                StageHuman resident = this.apdat_.battleResidents_.ElementAt(k);
                resident.InitBattle();
            }
            this.apdat_.battleResidents_.RemoveAllElements();
            // On a clear with a stage map index, the four 4×4 blocks next to the target's block
            // are revealed. For example, target cell (9, 6) has block origin (8, 4), so rows 0–3,
            // columns 12–15, rows 8–11 and columns 4–7 are opened.
            if (this.apdat_.stageMap_.IsClearMap() && (this.apdat_.currentStage_.map_ != -1)) {
                Map centerMap = this.apdat_.scene_.GetCenterMap();
                if (this.target_ != null) {
                    if (!this.apdat_.stageMap_.IsBoss()) {
                        int[] targetCell = centerMap.GetCellLocation(this.target_.x_, this.target_.y_);
                        int startX = (targetCell[0] / 4) * 4;
                        int startY = ((targetCell[1] / 4) * 4) - 4;
                        for (int row = startY; row < (startY + 4); row++) {
                            for (int col = startX; col < (startX + 4); col++) {
                                // CheckLot is tested before mapchips_ is indexed. Each newly shown
                                // chip adds a smoke entry at its draw position. Any human on this
                                // map in state 1 with stage enemies, standing on that cell,
                                // switches to state 0x10.
                                if (centerMap.CheckLot(col, row) && !centerMap.mapchips_[row][col].visible_) {
                                    centerMap.mapchips_[row][col].visible_ = true;
                                    this.apdat_.destructSmokes_.AddElement(new int[] { centerMap.mapchips_[row][col].drawX_, centerMap.mapchips_[row][col].drawY_, 0 });
                                    for (int n = 0; n < this.apdat_.humans_.Size(); n++) {
                                        Human other = this.apdat_.humans_.ElementAt(n);
                                        if ((((object) other.map_ == (object) centerMap) && (other.stageEnemies_ != null)) && ((other.stageEnemies_.Size() != 0) && (other.state_ == 1))) {
                                            int[] otherCell = centerMap.GetCellLocation(other.x_, other.y_);
                                            if ((otherCell[0] == col) && (otherCell[1] == row)) {
                                                other.ChangeState(0x10);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The block to the right, in the target's block row.
                        startX = ((targetCell[0] / 4) * 4) + 4;
                        startY = (targetCell[1] / 4) * 4;
                        for (int row = startY; row < (startY + 4); row++) {
                            for (int col = startX; col < (startX + 4); col++) {
                                if (centerMap.CheckLot(col, row) && !centerMap.mapchips_[row][col].visible_) {
                                    centerMap.mapchips_[row][col].visible_ = true;
                                    this.apdat_.destructSmokes_.AddElement(new int[] { centerMap.mapchips_[row][col].drawX_, centerMap.mapchips_[row][col].drawY_, 0 });
                                    for (int n = 0; n < this.apdat_.humans_.Size(); n++) {
                                        Human other = this.apdat_.humans_.ElementAt(n);
                                        if ((((object) other.map_ == (object) centerMap) && (other.stageEnemies_ != null)) && ((other.stageEnemies_.Size() != 0) && (other.state_ == 1))) {
                                            int[] otherCell = centerMap.GetCellLocation(other.x_, other.y_);
                                            if ((otherCell[0] == col) && (otherCell[1] == row)) {
                                                other.ChangeState(0x10);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The block below, in the target's block column.
                        startX = (targetCell[0] / 4) * 4;
                        startY = ((targetCell[1] / 4) * 4) + 4;
                        for (int row = startY; row < (startY + 4); row++) {
                            for (int col = startX; col < (startX + 4); col++) {
                                if (centerMap.CheckLot(col, row) && !centerMap.mapchips_[row][col].visible_) {
                                    centerMap.mapchips_[row][col].visible_ = true;
                                    this.apdat_.destructSmokes_.AddElement(new int[] { centerMap.mapchips_[row][col].drawX_, centerMap.mapchips_[row][col].drawY_, 0 });
                                    for (int n = 0; n < this.apdat_.humans_.Size(); n++) {
                                        Human other = this.apdat_.humans_.ElementAt(n);
                                        if ((((object) other.map_ == (object) centerMap) && (other.stageEnemies_ != null)) && ((other.stageEnemies_.Size() != 0) && (other.state_ == 1))) {
                                            int[] otherCell = centerMap.GetCellLocation(other.x_, other.y_);
                                            if ((otherCell[0] == col) && (otherCell[1] == row)) {
                                                other.ChangeState(0x10);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The block to the left, in the target's block row.
                        startX = ((targetCell[0] / 4) * 4) - 4;
                        startY = (targetCell[1] / 4) * 4;
                        for (int row = startY; row < (startY + 4); row++) {
                            for (int col = startX; col < (startX + 4); col++) {
                                if (centerMap.CheckLot(col, row) && !centerMap.mapchips_[row][col].visible_) {
                                    centerMap.mapchips_[row][col].visible_ = true;
                                    this.apdat_.destructSmokes_.AddElement(new int[] { centerMap.mapchips_[row][col].drawX_, centerMap.mapchips_[row][col].drawY_, 0 });
                                    for (int n = 0; n < this.apdat_.humans_.Size(); n++) {
                                        Human other = this.apdat_.humans_.ElementAt(n);
                                        if ((((object) other.map_ == (object) centerMap) && (other.stageEnemies_ != null)) && ((other.stageEnemies_.Size() != 0) && (other.state_ == 1))) {
                                            int[] otherCell = centerMap.GetCellLocation(other.x_, other.y_);
                                            if ((otherCell[0] == col) && (otherCell[1] == row)) {
                                                other.ChangeState(0x10);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Z order and the off-screen image are rebuilt whenever a target exists,
                    // including after boss clears where no block is revealed.
                    this.apdat_.frmGame_.MakeZSortZimen();
                    this.apdat_.frmGame_.MakeZSortMain();
                    this.apdat_.frmGame_.InitOffscreen();
                }
            }
            // stageMap_ becomes null here, so any code reading it after Finish must check for
            // null.
            this.apdat_.stageMap_.Dispose();
            this.apdat_.stageMap_ = null;
            if (this.apdat_ != null) {
                // Clears the centre map's history_ once the stage map is gone.
                this.apdat_.scene_.GetCenterMap().history_.Clear();
            }
            if ((this.apdat_ != null) && (this.apdat_.frmGame_ != null)) {
                this.apdat_.frmGame_.InitFpsBoost();
            }
            return true;
        }

        /// <summary>
        /// The soft labels are set before the state changes. oldState_ changes only on a real
        /// transition, so re-entering the same state keeps the earlier previous state. The frame
        /// counter and any dialog are cleared.
        /// </summary>
        public void ChangeState(int state) {
            this.SetStateSoftLabel(state);
            this.frame_ = 0;
            if (this.state_ != state) {
                this.oldState_ = this.state_;
            }
            this.state_ = state;
            this.dialog_ = null;
        }

        /// <summary>
        /// softLabels_[state] holds two indexes into AppData.softLabels_ for the left and right
        /// labels. A null entry leaves the current labels unchanged, and state must be within the
        /// array.
        /// </summary>
        public void SetStateSoftLabel(int state) {
            int[] numArray = softLabels_[state];
            if (numArray != null) {
                int left = numArray[0];
                int right = numArray[1];
                this.SetSoftLabel(AppData.softLabels_[left], AppData.softLabels_[right], null, null);
            }
        }
    }
}
