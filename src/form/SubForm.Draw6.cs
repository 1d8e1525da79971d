/*
 * Draws one frame for several sub-form screens, picked by type_, and sends any other type_ on to
 * _draw7. The screens are: a 2x2 menu of four entries with lock, "new" and count badges; an
 * upgrade screen for one command, with its level, experience gauge, effect value and five material
 * slots; a list of lotteries; a lottery machine with its result page; and a scrolling, tabbed
 * equipment list shared by five list types. Every branch reads state that other code keeps in
 * apdat_ and in this form's fields (frame counters, list1_, list2_, ary1_ to ary3_, value1_ to
 * value6_). Each branch registers touch regions through GameView.AddTouch while it draws, so the
 * hit areas match what is on screen in that frame. Each switch to a blended or dimmed render mode
 * is undone with SetRenderMode(0, 0xff, 0) before the branch goes on.
 */
namespace form
{
    using data;
    using game;
    using java.lang;
    using java.util;
    using kairo.unity.graph;
    using kairo.unity.surface;
    using kairo.unity.ui;
    using kairo.unity.util;
    using main;
    using surface;

    public partial class SubForm : MyFormBase
    {
        /// <summary>
        /// The chain of type_ tests decides which screen is drawn. The equipment-list branch
        /// returns early, after its background, when this form is not the top form. Any type_ not
        /// handled here is passed to _draw7.
        /// </summary>
        private void _draw6(Graphics g)
        {
            // Four-entry menu laid out as a 2x2 grid. Each cell is an icon box plus a text window.
            // Lock, "new" and badge state are computed again on every frame from save bits and
            // apdat_ collections.
            if (this.type_ == 0x2c)
            {
                int eventId = this.eventIds_[0];
                this.resEvents_[eventId].seb[0].DrawFrame(g, (float)(VIEW_W / 2), (float)VIEW_H, this.resEvents_[eventId].img, 0, -1);
                this.DrawFullTitle(g, LT("研究メニュー"), 100);
                int textW = 110;
                int iconW = 0x30;
                int iconH = 0x30;
                // Each cell is 48 + 110 = 158 px wide plus a 3 px gap, so stepX is 161. stepY is
                // 48 + 20 = 68.
                int stepX = (iconW + textW) + 3;
                int stepY = iconH + 20;
                // The grid is centred on the screen. Its height is 2*68 - 20 = 116 and its width
                // is 2*161 - 6 = 316, so left is (VIEW_W - 316) / 2 and top is (VIEW_H - 116) / 2.
                int top = (VIEW_H - ((stepY * 2) - 20)) / 2;
                int left = (VIEW_W - ((stepX * 2) - 6)) / 2;
                // The order of the captions must match the entry index i. The same i picks the
                // icon frame, the per-entry rules below and the low bits of the touch id.
                string[] captions = new string[] { LT("変身ｽｰﾂを強化して\nパワーアップ!!"), LT("企業を買収して\nﾃｸﾉﾛｼﾞｰをGET!!"), LT("ﾌﾚﾝﾄﾞの力を借りて\n秘密兵器を作ろう!"), LT("お助けコマンドを\n強化しよう!!") };
                for (int i = 0; i < captions.Length; i++)
                {
                    // Entries fill row by row. For example, i = 3 gives col 1 and row 1, so the
                    // cell sits at left + 161, top + 68.
                    int col = i % 2;
                    int row = i / 2;
                    int x = left + (stepX * col);
                    int y = top + (stepY * row);
                    // Defaults for an entry: unlocked, not new and no badge. Only the block for
                    // the matching i changes them.
                    bool unlocked = true;
                    bool isNew = false;
                    int badgeCount = 0;
                    if (i == 0)
                    {
                        // Entry 0 is locked unless bit 0x20 of save_.ints[6] is set. It counts as
                        // new while bit 0x8000 is clear. Its badge counts the owned equips whose
                        // data type_ is 0.
                        if (!BitUtil.Check(this.apdat_.save_.ints[6], 0x20))
                        {
                            unlocked = false;
                        }
                        if (!BitUtil.Check(this.apdat_.save_.ints[6], 0x8000))
                        {
                            isNew = true;
                        }
                        for (int e = 0; e < this.apdat_.equips_.Size(); e++)
                        {
                            Equip equip = this.apdat_.equips_.ElementAt(e);
                            if (equip.equipData_.type_ == 0)
                            {
                                badgeCount++;
                            }
                        }
                    }
                    // Entry 1 is locked unless bit 0x40 is set. Its badge is the size of the list
                    // from GetBaisyuusakiList. The loop stops at the first company with new_ set,
                    // because one such company is enough to show the marker.
                    if (i == 1)
                    {
                        if (!BitUtil.Check(this.apdat_.save_.ints[6], 0x40))
                        {
                            unlocked = false;
                        }
                        Vector<CompanyData> companies = this.GetBaisyuusakiList();
                        badgeCount = companies.Size();
                        for (int c = 0; c < companies.Size(); c++)
                        {
                            CompanyData company = companies.ElementAt(c);
                            if (company.new_)
                            {
                                isNew = true;
                                break;
                            }
                        }
                    }
                    if (i == 2)
                    {
                        if (!BitUtil.Check(this.apdat_.save_.ints[6], 0x80))
                        {
                            unlocked = false;
                        }
                        // Entry 2 computes its "new" flag and badge only when unlocked. The badge
                        // counts the equipData_ slots that are non-null, have state_ 1 and have
                        // type_ 2 or 3. A set new_ on any of them also marks the entry as new.
                        if (unlocked)
                        {
                            if (!BitUtil.Check(this.apdat_.save_.ints[6], 0x40000))
                            {
                                isNew = true;
                            }
                            for (int d = 0; d < this.apdat_.equipData_.Length; d++)
                            {
                                if (this.apdat_.equipData_[d] == null)
                                {
                                    continue;
                                }
                                if (this.apdat_.equipData_[d].state_ != 1)
                                {
                                    continue;
                                }
                                if ((this.apdat_.equipData_[d].type_ != 2) && (this.apdat_.equipData_[d].type_ != 3))
                                {
                                    continue;
                                }
                                badgeCount++;
                                if (this.apdat_.equipData_[d].new_)
                                {
                                    isNew = true;
                                }
                            }
                        }
                    }
                    if (i == 3)
                    {
                        // Entry 3 is unlocked by player rank alone, at rank 3 or above. It never
                        // gets a badge, and it counts as new while bit 0x80000 is clear.
                        if (this.apdat_.GetRank() < 3)
                        {
                            unlocked = false;
                        }
                        if (unlocked && !BitUtil.Check(this.apdat_.save_.ints[6], 0x80000))
                        {
                            isNew = true;
                        }
                    }
                    // A locked entry shows a plain window box in place of its icon sprite. The
                    // icon frame index is i, so the sprite order follows the captions.
                    if (!unlocked)
                    {
                        this.apdat_.DrawWindow05(g, x, y, iconW, iconH, AppData.COLOR_BLACK, Graphics.GetColorOfRGB(0x40, 0x40, 0x40), Graphics.GetColorOfRGB(0xff, 0xff, 0xff), Graphics.GetColorOfRGB(0x80, 0x80, 0x80), Graphics.GetColorOfRGB(220, 220, 220), Graphics.GetColorOfRGB(0xff, 0xff, 0xff));
                    }
                    else
                    {
                        this.apdat_.resCom_.seb[0x9b].DrawFrame(g, (float)x, (float)y, this.apdat_.resCom_.img, i, -1);
                    }
                    // The text window is drawn in render mode 1, and the mode is reset right after
                    // so the caption text is drawn normally.
                    g.SetRenderMode(1, 0xe8, 0x17);
                    int[] textRect = this.apdat_.DrawWindow05(g, x + iconW, y, textW, iconH, AppData.COLOR_BLACK, Graphics.GetColorOfRGB(0x40, 0x40, 0x40), Graphics.GetColorOfRGB(0xff, 0xff, 0xff), Graphics.GetColorOfRGB(0x80, 0x80, 0x80), Graphics.GetColorOfRGB(220, 220, 220), Graphics.GetColorOfRGB(0xff, 0xff, 0xff));
                    g.SetRenderMode(0, 0xff, 0);
                    g.SetColor(AppData.COLOR_BLACK);
                    string text = captions[i];
                    // Locked entries hide their caption. Entry 3 names the rank needed to unlock
                    // it, and a lock sprite is drawn 14 px right and 13 px down from the cell
                    // corner.
                    if (!unlocked)
                    {
                        text = LT("？？？？？");
                        if (i == 3)
                        {
                            text = LT("ランク3から解放");
                        }
                        this.apdat_.resCom_.seb[99].DrawFrame(g, (float)(x + 14), (float)(y + 13), this.apdat_.resCom_.img, 0, -1);
                    }
                    int align = 4;
                    if (Language.English())
                    {
                        align = 2;
                    }
                    // The caption is inset 2 px on each side of the returned text rectangle.
                    // textRect is reused below to place the badge.
                    TextLayout.Draw(g, text, (float)(textRect[0] + 2), (float)textRect[1], (float)(textRect[2] - 4), (float)textRect[3], AppData.COLOR_BLACK, align, 0x22);
                    // Locked entries stop here, so they get no "new" marker, no badge and no touch
                    // region. Tapping them has no effect.
                    if (!unlocked)
                    {
                        continue;
                    }
                    if (isNew)
                    {
                        // The marker frame alternates every 10 ticks. loopCounter_ 0 to 9 gives
                        // frame 0, 10 to 19 gives frame 1, then it repeats.
                        this.apdat_.resCom_.seb[49].DrawFrame(g, (float)x, (float)y, this.apdat_.resCom_.img, (this.loopCounter_ / 10) % 2, -1);
                    }
                    if (badgeCount > 0)
                    {
                        // The badge and its number are centred 12 px inside the right edge of the
                        // text window, on its top edge.
                        this.apdat_.resInterface_.seb[4].DrawFrame(g, (float)((textRect[0] + textRect[2]) - 12), (float)textRect[1], this.apdat_.resInterface_.img, 0, -1);
                        this.apdat_.DrawNumImage(g, 0x15, string.Empty, (long)badgeCount, string.Empty, (textRect[0] + textRect[2]) - 12, textRect[1], 0, 0x22);
                    }
                    // The touch id carries the entry index in its low bits (0x20000 | i). The
                    // region covers the icon and the text, 158x48.
                    GameView.AddTouch(g, 40, x, y, iconW + textW, iconH, 0x20000 | i, TouchOption.Create(4).Margin(0, 0, 0, 0));
                    // Entries 0 and 1 get an extra pointer sprite at the left middle of the cell
                    // while the matching yuudouTextData_ entry (0x10 or 0x11) has state_ 1.
                    if ((i == 0) && (this.apdat_.yuudouTextData_[0x10].state_ == 1))
                    {
                        this.apdat_.resCom_.seb[1].Draw(g, (float)x, (float)(y + (iconH / 2)), this.apdat_.resCom_.img, -1);
                    }
                    if ((i == 1) && (this.apdat_.yuudouTextData_[0x11].state_ == 1))
                    {
                        this.apdat_.resCom_.seb[1].Draw(g, (float)x, (float)(y + (iconH / 2)), this.apdat_.resCom_.img, -1);
                    }
                }
                // A speech balloon 180 px wide is centred at the bottom, 26 px above the screen
                // edge. A sprite is placed 85 px right of the centre.
                this.apdat_.DrawFukidashiBottom(g, LT("フフフ…何をしますか？"), (VIEW_W - 180) / 2, VIEW_H - 0x1a, 180, Graphics.GetColorOfRGB(0x10, 95, 0xff));
                this.apdat_.resCom_.seb[0x2a].DrawFrame(g, (float)((VIEW_W / 2) + 85), (float)(VIEW_H + 3), this.apdat_.resCom_.img, 0, -1);
            }
            else if (this.type_ == 0x2f)
            {
                // Upgrade screen for the command at kichiEquipData_[value1_]. frame3_ > 0 means a
                // level-up animation is running, and several values below are replaced while it
                // runs.
                KichiEquipData command = this.apdat_.kichiEquipData_[this.value1_];
                int eventId = this.eventIds_[0];
                this.resEvents_[eventId].seb[0].DrawFrame(g, (float)(VIEW_W / 2), (float)VIEW_H, this.resEvents_[eventId].img, 0, -1);
                int[] titleRect = this.DrawFullTitle(g, LT("お助けコマンドの強化"), 100);
                int panelW = 50;
                int panelH = 50;
                int panelStep = panelW + 10;
                int windowH = 50;
                // The window starts 10 px below the title rectangle. For English it moves up 8 px
                // and grows 8 px taller, so the longer explanation fits.
                int windowY = titleRect[1] + titleRect[3];
                windowY += 8;
                windowY += 2;
                if (Language.English())
                {
                    windowY -= 8;
                    windowH += 8;
                }
                int windowW = 260;
                int windowX = (VIEW_W - windowW) / 2;
                int[] window = this.apdat_.DrawWindow01(g, windowX, windowY, windowW, windowH, AppData.COLOR_BLACK, AppData.COLOR_WHITE, Graphics.GetColorOfRGB(250, 0xf5, 0xe2), Graphics.GetColorOfRGB(0xff, 0xce, 120));
                g.SetColor(AppData.COLOR_BLACK);
                g.DrawString(LF("10,,"), command.GetName(), (float)(window[0] + 0xae), (float)(window[1] + 5), 2);
                this.apdat_.resCom_.seb[131].DrawFrame(g, (float)(window[0] + 60 + 13), (float)(window[1] + 6), this.apdat_.resCom_.img, 0, -1);
                this.apdat_.DrawNumImage(g, 0x15, string.Empty, (long)command.level_, string.Empty, window[0] + 60 + 13 + 17, window[1] + 6, 0, 1);
                // The level-limit marker blinks: it is drawn when draw_ / 10 is even and the level
                // has reached levelLimit_.
                if ((((this.draw_ / 10) % 2) == 0) && (command.level_ >= command.levelLimit_))
                {
                    this.apdat_.resCom_.seb[121].DrawFrame(g, (float)(window[0] + 60 + 13 + 17), (float)(window[1] + 6 + 2), this.apdat_.resCom_.img, 0, -1);
                }
                // frame3_ counts down from 70, so levelUpFrame is the number of frames elapsed.
                // For example, frame3_ = 60 gives 10 elapsed frames and sprite frame 20.
                if (this.frame3_ > 0)
                {
                    int levelUpFrame = 70 - this.frame3_;
                    this.apdat_.resCom_.seb[110].DrawFrame(g, (float)(window[0] + 60 + 13 + 17 + 17), (float)(window[1] + 6), this.apdat_.resCom_.img, 10 + levelUpFrame, -1);
                }
                int gaugeW = 90;
                int gaugeH = 10;
                // The remaining-experience label is shown only while GetNextExp() is positive.
                // During the level-up animation the shown remainder is forced to 0.
                if (command.GetNextExp() > 0)
                {
                    this.apdat_.resCom_.seb[0x3e].DrawFrame(g, (float)(window[0] + 60 + 13), (float)(window[1] + 20), this.apdat_.resCom_.img, 0, -1);
                    int restExp = command.GetNextExp() - command.exp_;
                    if (this.frame3_ > 0)
                    {
                        restExp = 0;
                    }
                    // Field 4 of the label sprite is used as its width, which puts the number 20
                    // px past the label's right edge.
                    int[] sprite = this.apdat_.resCom_.seb[0x3e].GetSprite(0, 0);
                    int labelW = sprite[4];
                    this.apdat_.DrawNumImage(g, 10, string.Empty, (long)restExp, string.Empty, window[0] + 60 + 13 + labelW + 20, window[1] + 0x16, 0, 2);
                }
                int exp = command.exp_;
                int nextExp = command.GetNextExp();
                // A negative next value turns into 100 of 100, so the gauge is drawn with equal
                // current and maximum values.
                if (nextExp < 0)
                {
                    exp = nextExp = 100;
                }
                int gaugeColor = AppData.COLOR_BLUE;
                // During level-up the gauge turns light yellow and shows 10 of 10, overriding the
                // values above.
                if (this.frame3_ > 0)
                {
                    gaugeColor = AppData.COLOR_LIGHT_YELLOW;
                    exp = 10;
                    nextExp = 10;
                }
                this.apdat_.DrawFillGaugeBar(g, window[0] + 60 + 68, window[1] + 20, gaugeW, gaugeH, (long)exp, (long)nextExp, AppData.COLOR_BLACK, gaugeColor, AppData.COLOR_WHITE);
                // The "+value2_" gain is drawn beside the gauge. While frame2_ counts down, 20 -
                // frame2_ is the step of a 20-step easing from 0xff to 0, and that result is the
                // blend value. Blending is switched on only when the value is below 0xff.
                if (this.value2_ > 0)
                {
                    int alpha = 0xff;
                    if (this.frame2_ > 0)
                    {
                        alpha = Graph.Easing(0xff, 0, 20, 20 - this.frame2_, 0);
                    }
                    if (alpha != 0xff)
                    {
                        g.SetRenderMode(1, alpha, 0xff - alpha);
                    }
                    this.apdat_.DrawNumImage(g, 20, AppData.NUM_PLUS, (long)this.value2_, string.Empty, window[0] + 60 + 68 + gaugeW + 5, window[1] + 20, 0, 1);
                    if (alpha != 0xff)
                    {
                        g.SetRenderMode(0, 0xff, 0);
                    }
                }
                // Japanese text is drawn without a box. Other languages get a 184x10 layout box,
                // so the text stays inside the window.
                if (Language.Japanese())
                {
                    TextLayout.Draw(g, command.explain_, (float)(window[0] + 60 + 13), (float)(window[1] + 0x22), AppData.COLOR_BLACK, 1);
                }
                else
                {
                    TextLayout.Draw(g, command.explain_, (float)(window[0] + 60 + 13), (float)(window[1] + 0x22), 184f, 10f, AppData.COLOR_BLACK, 0, 1);
                }
                string valueText = string.Empty;
                // During level-up the effect is computed with value4_ passed to GetKoukaValue.
                // Otherwise the current value is used.
                int kouka = command.GetKoukaValue();
                if (this.frame3_ > 0)
                {
                    kouka = command.GetKoukaValue(this.value4_);
                }
                // The unit type sets the format. Types 0 and 3 show a bare number, 1 adds "%", and
                // 2 divides by 20 for a seconds text; for example, kouka 30 gives "1.5". A value
                // of zero or below leaves the text empty.
                if (command.unitType_ == 0)
                {
                    if (kouka > 0)
                    {
                        valueText = JString.ValueOf(kouka);
                    }
                }
                else if (command.unitType_ == 1)
                {
                    if (kouka > 0)
                    {
                        valueText = JString.ValueOf(kouka) + "%";
                    }
                }
                else if (command.unitType_ == 2)
                {
                    if (kouka > 0)
                    {
                        valueText = StringUtil.Replace(LT("<0>秒"), (((float)kouka) / 20f).ToString("0.0"));
                    }
                }
                else if ((command.unitType_ == 3) && (kouka > 0))
                {
                    valueText = JString.ValueOf(kouka);
                }
                g.SetColor(AppData.COLOR_BLUE);
                g.DrawString(LF("8,,+12"), command.header_, (float)(window[0] + 60 + 68 + 70), (float)(window[1] + 0x22), 4);
                g.DrawString(LF("8,,+12"), valueText, (float)(window[0] + 60 + 68 + 90 + 24), (float)(window[1] + 0x22), 4);
                // During level-up the gain value3_ is drawn in bold with the same unit rules. It
                // rises 1 px for the first 4 elapsed frames. English uses size 8 and sits 12 px
                // lower.
                if (this.frame3_ > 0)
                {
                    if (command.unitType_ == 0)
                    {
                        valueText = "+" + JString.ValueOf(this.value3_);
                    }
                    else if (command.unitType_ == 1)
                    {
                        valueText = "+" + JString.ValueOf(this.value3_) + "%";
                    }
                    else if (command.unitType_ == 2)
                    {
                        valueText = "+" + StringUtil.Replace(LT("<0>秒"), (((float)this.value3_) / 20f).ToString("0.0"));
                    }
                    else if (command.unitType_ == 3)
                    {
                        valueText = "+" + JString.ValueOf(this.value3_);
                    }
                    int elapsed = 70 - this.frame3_;
                    int offsetY = (elapsed < 4) ? -1 : 0;
                    int size = 10;
                    if (Language.English())
                    {
                        size = 8;
                        offsetY += 12;
                    }
                    AppData.DrawStringBold(g, valueText, (float)(window[0] + 60 + 68 + 90 + 24 + 2), (float)(window[1] + 0x22 + offsetY), AppData.COLOR_WHITE, AppData.COLOR_BLUE, 1, size, false);
                }
                int iconW = 0x24;
                int iconH = 0x24;
                int iconX = windowX + 10;
                // The icon is centred vertically in the window: 50 - 36 = 14 gives a 7 px offset,
                // and the English height of 58 gives 11 px.
                int iconY = windowY + ((windowH - iconH) / 2);
                this.apdat_.resCom_.seb[0x9f].DrawFrame(g, (float)iconX, (float)iconY, this.apdat_.resCom_.img, command.icon_, -1);
                GameView.AddTouch(g, 40, iconX, iconY, iconW, iconH, 0x200c8, TouchOption.Create(4).Margin(0, 0, 0, 0));
                int panelY = 104;
                // Five slots 50 px wide at a 60 px step span 290 px. panelLeft is (VIEW_W - 300 +
                // 10) / 2, which centres that span.
                int panelLeft = ((VIEW_W - (panelStep * 5)) + (panelStep - panelW)) / 2;
                // list1_ holds one equip id per slot, and -1 marks an empty slot. A filled slot is
                // looked up through GetEquip.
                for (int j = 0; j < this.list1_.Length; j++)
                {
                    Equip material = null;
                    if (this.list1_[j] != -1)
                    {
                        material = this.apdat_.GetEquip(this.list1_[j]);
                    }
                    int panelX = panelLeft + (panelStep * j);
                    int blendValue = 0xff;
                    int blendAlpha = 0xff;
                    bool animating = false;
                    // qlist1_[j] drives a per-slot animation. It runs only when [0] is 1, [2] is 0
                    // and the counter [1] is positive. Frames 0 to 9 ease the second blend value
                    // from 0x40 to 0xff. Frames 10 to 19 ease the first blend value from 0xff to
                    // 0.
                    if (((this.qlist1_ != null) && (this.qlist1_[j][0] == 1)) && ((this.qlist1_[j][2] == 0) && (this.qlist1_[j][1] > 0)))
                    {
                        int frame = this.qlist1_[j][1];
                        if (frame < 10)
                        {
                            blendValue = Graph.Easing(0xff, 0xff, 8, frame, 80);
                            blendAlpha = Graph.Easing(0x40, 0xff, 8, frame, 80);
                            animating = true;
                        }
                        else
                        {
                            frame -= 10;
                            blendValue = Graph.Easing(0xff, 0, 10, frame, 0);
                            blendAlpha = Graph.Easing(0xff, 0xff, 10, frame, -80);
                            animating = true;
                        }
                    }
                    // The empty panel is always drawn first, and its rectangle is used for the
                    // touch region. The slot stays tappable whether or not it holds a material.
                    int[] blankRect = this.DrawEquipPanel(g, (Equip)null, panelX, panelY, panelW, panelH, false, true);
                    if (animating)
                    {
                        g.SetRenderMode(1, blendValue, blendAlpha);
                        int animFrame = this.qlist1_[j][1];
                        // While animating, the material is drawn twice under the blend mode, and
                        // only before counter 20. From 20 on, the slot shows only the empty panel.
                        if (animFrame < 20)
                        {
                            this.DrawEquipPanel(g, material, panelX, panelY, panelW, panelH, false, true, false);
                            this.DrawEquipPanel(g, material, panelX, panelY, panelW, panelH, false, true, false);
                        }
                    }
                    else
                    {
                        this.DrawEquipPanel(g, material, panelX, panelY, panelW, panelH, false, true, false);
                    }
                    if (animating)
                    {
                        g.SetRenderMode(0, 0xff, 0);
                    }
                    // The slot touch id is 0x20000 | j, so the handler gets the slot index.
                    GameView.AddTouch(g, 40, blankRect[0], blankRect[1], blankRect[2], blankRect[3], 0x20000 | j, TouchOption.Create(4).Margin(0, 0, 0, 0));
                }
                AppData.DrawStringBold(g, LT("ﾀｯﾁで素材を追加"), (float)panelLeft, (float)(panelY - 1), AppData.COLOR_BLACK, AppData.COLOR_WHITE, 0x41, 10, false);
                // The button is dimmed, and gets no touch region, until at least one slot holds a
                // material.
                bool hasMaterial = false;
                for (int k = 0; k < this.list1_.Length; k++)
                {
                    if (this.list1_[k] != -1)
                    {
                        hasMaterial = true;
                        break;
                    }
                }
                int buttonW = 120;
                int buttonH = 0x20;
                if (!hasMaterial)
                {
                    g.SetRenderMode(0, 0x80, 127);
                }
                // titleRect is reused to hold the button rectangle. The control drawn at the end
                // is placed relative to it.
                titleRect = this.apdat_.DrawCommandButton01(g, LT("強化する"), (float)((VIEW_W - buttonW) / 2), (float)((VIEW_H - buttonH) - 2), (float)buttonW, (float)buttonH);
                if (!hasMaterial)
                {
                    g.SetRenderMode(0, 0xff, 0);
                }
                else
                {
                    GameView.AddTouch(g, 0x24, titleRect[0], titleRect[1], titleRect[2], titleRect[3], 0x20064, TouchOption.Create().Margin(0, 0, 0, 0));
                }
                int costW = DLGID_TICKET;
                int costH = 0x18;
                // DLGID_TICKET is used as the cost window width. The window sits 3 px above the
                // button.
                int[] costRect = this.apdat_.DrawWindow04(g, (VIEW_W - costW) / 2, ((VIEW_H - buttonH) - 2) - costH - 3, costW, costH, Graphics.GetColorOfRGB(0xc7, 0xdd, 0xee), Graphics.GetColorOfRGB(0xe9, 0xff, 0xfd), Graphics.GetColorOfRGB(0xc7, 0xdd, 0xee), 0xff);
                g.SetColor(AppData.COLOR_BLACK);
                this.apdat_.resCom_.seb[92].DrawFrame(g, (float)(costRect[0] + 14), (float)(costRect[1] + 6), this.apdat_.resCom_.img, 0, -1);
                int moneyNumId = 4;
                // list2_[0] is the money cost. The number switches to style 9 when GetMoney() is
                // below that cost. list2_[1] is drawn as a second number beside its own icon.
                if (this.apdat_.GetMoney() < this.list2_[0])
                {
                    moneyNumId = 9;
                }
                this.apdat_.DrawNumImage(g, moneyNumId, string.Empty, (long)this.list2_[0], string.Empty, costRect[0] + 80, costRect[1] + (costRect[3] / 2), 0, 0x22);
                this.apdat_.resCom_.seb[0x20].DrawFrame(g, (float)(costRect[0] + 110), (float)(costRect[1] + 8), this.apdat_.resCom_.img, 0, -1);
                this.apdat_.DrawNumImage(g, 8, string.Empty, (long)this.list2_[1], string.Empty, costRect[0] + 110 + 45, costRect[1] + 10, 0, 2);
                // When qlist1_ exists, a small control is drawn 20 px right of the button. It
                // shows frame 5 while touch 0x36 is active and frame 1 otherwise. Its touch area
                // has a 20 px margin on every side, so it is easier to hit.
                if (this.qlist1_ != null)
                {
                    if (this.view_.CheckTouch(0x36))
                    {
                        this.apdat_.resCom_.seb[0xdb].DrawFrame(g, (float)((titleRect[0] + titleRect[2]) + 20), (float)(VIEW_H - 0x18), this.apdat_.resCom_.img, 5, -1);
                    }
                    else
                    {
                        this.apdat_.resCom_.seb[0xdb].DrawFrame(g, (float)((titleRect[0] + titleRect[2]) + 20), (float)(VIEW_H - 0x18), this.apdat_.resCom_.img, 1, -1);
                    }
                    GameView.AddTouch(g, 0x36, (titleRect[0] + titleRect[2]) + 20, VIEW_H - 0x18, 0x2e, 13, 0xe0000, TouchOption.Create().Margin(20, 20, 20, 20));
                }
            }
            else if (this.type_ == TYPE_GATYA_TOP)
            {
                // Lottery list. Each FukubikiData in ary1_ gets a cell with a machine sprite,
                // caption, cost and optional timer, in two columns.
                int eventId = this.eventIds_[0];
                this.apdat_.DrawSebScale2(g, (float)(VIEW_W / 2), (float)VIEW_H, this.resEvents_[eventId].seb[0], 0, 100, (Vector<Matrix>)null, (int[])null);
                int[] titleRect = this.DrawFullTitle(g, LT("変身スーツ福引"), 100);
                int captionW = 94;
                int captionH = 70;
                int cellW = 0xa8;
                int cellH = 79;
                for (int m = 0; m < this.ary1_.Size(); m++)
                {
                    // Entries enter one after another, 5 frames apart. For example, entry 3 starts
                    // when frame_ reaches 15 and is skipped before that.
                    int delay = this.frame_ - (m * 5);
                    if (delay < 0)
                    {
                        continue;
                    }
                    FukubikiData lot = (FukubikiData)this.ary1_.ElementAt(m);
                    // cellX alternates between two columns. firstX repeats the column-0 position.
                    // When the screen is narrow enough that it goes negative, shift moves the
                    // machine sprite, cost and timer right by that amount; captions and touch
                    // regions stay where they are.
                    int cellX = (((VIEW_W - (cellW * 2)) - (cellW - KIGYOU_SKILL_LIST_W)) / 2) + ((m % 2) * cellW);
                    int cellY = 51 + (cellH * (m / 2));
                    int firstX = (((VIEW_W - (cellW * 2)) - (cellW - KIGYOU_SKILL_LIST_W)) / 2) + (0 * cellW);
                    int shift = 0;
                    if (firstX < 0)
                    {
                        shift += -1 * firstX;
                    }
                    // Each cell slides up from VIEW_H below and fades in over 10 steps of its own
                    // delay.
                    cellY += Graph.Easing(VIEW_H, 0, 10, delay, 80);
                    int alpha = Graph.Easing(0, 0xff, 10, delay, 80);
                    if (alpha != 0xff)
                    {
                        g.SetRenderMode(1, alpha, 0xff - alpha);
                    }
                    // Lots whose findTermScript_ is not met are drawn dimmed. This dimming is set
                    // after the fade, so it takes the place of the fade's blend.
                    if ((lot.findTermScript_.Length > 0) && !this.apdat_.CheckTermScript(lot.findTermScript_, (int[])null))
                    {
                        g.SetRenderMode(0, 0x80, 127);
                    }
                    this.apdat_.DrawSebScale2(g, (float)((cellX + 31) + shift), (float)(cellY + 70), this.resEvents_[eventId].seb[0x10 + m], this.value4_, DLGID_TICKET, (Vector<Matrix>)null, (int[])null);
                    int[] caption = this.apdat_.FillCaption2(g, cellX + 65, cellY, captionW, captionH, AppData.COLOR_WHITE, Graphics.GetColorOfRGB(0x26, 0x3e, 90));
                    g.SetColor(AppData.COLOR_WHITE);
                    if (Language.Japanese())
                    {
                        g.DrawString(lot.name_, (float)(caption[0] + (caption[2] / 2)), (float)(caption[1] + 7), 2);
                    }
                    else
                    {
                        TextLayout.Draw(g, lot.name_, (float)(caption[0] + 1), (float)(caption[1] + 7), (float)(caption[2] - 2), 12f, AppData.COLOR_WHITE, 0, 2);
                    }
                    TextLayout.Draw(g, lot.explain_, (float)caption[0], (float)((caption[1] + 7) + 12), (float)caption[2], (float)((((caption[3] - 7) - 12) - 7) - 3), Graphics.GetColorOfRGB(240, 0xff, 0), 4, 0x42);
                    // The cost bobs 1 px every 10 ticks. The icon placed 17 px left of the
                    // number's returned right edge depends on costType_: 0 uses sprite 0xc5, the
                    // same one shown in the friend-point caption, and other types use sprite 93.
                    int costRight = this.apdat_.DrawNumImage(g, 4, string.Empty, (long)lot.cost_, string.Empty, (cellX + 0x1a) + shift, (cellY + 12) + ((this.loopCounter_ / 10) % 2), 0, 1);
                    if (lot.costType_ == 0)
                    {
                        this.apdat_.resCom_.seb[0xc5].DrawFrame(g, (float)(costRight - 0x11), (float)(((cellY + 12) - 2) + ((this.loopCounter_ / 10) % 2)), this.apdat_.resCom_.img, 0, -1);
                    }
                    else
                    {
                        this.apdat_.resCom_.seb[93].DrawFrame(g, (float)(costRight - 0x11), (float)(((cellY + 12) - 2) + ((this.loopCounter_ / 10) % 2)), this.apdat_.resCom_.img, 0, -1);
                    }
                    // A positive remaining time draws a timer under the machine. It moves 16 px
                    // further right when the cell is shifted.
                    if (lot.GetRestTime() > 0L)
                    {
                        this.apdat_.DrawTimeImage(g, lot.GetRestTime(), ((cellX + 31) + shift) + ((shift != 0) ? 0x10 : 0), cellY + 70, 0x42, false);
                    }
                    if (alpha != 0xff)
                    {
                        g.SetRenderMode(0, 0xff, 0);
                    }
                    if ((lot.findTermScript_.Length > 0) && !this.apdat_.CheckTermScript(lot.findTermScript_, (int[])null))
                    {
                        g.SetRenderMode(0, 0xff, 0);
                    }
                    // Touches are added only from frame_ 20, after all entrances have started, and
                    // never for lots whose term script fails.
                    if (this.frame_ >= 20)
                    {
                        if ((lot.findTermScript_.Length > 0) && !this.apdat_.CheckTermScript(lot.findTermScript_, (int[])null))
                        {
                            continue;
                        }
                        GameView.AddTouch(g, 2, cellX, cellY, cellW, cellH, 0x20000 | m, TouchOption.Create().Margin(0, 0, 0, 0));
                    }
                }
                // The friend-point total is shown in a caption just under the title.
                int[] friendCaption = this.apdat_.FillCaption2(g, 0f, titleRect[1] + titleRect[3], 115f, 17f, Graphics.GetColorOfRGB(0x42, 134, 0), Graphics.GetColorOfRGB(0xe2, 0xff, 138));
                g.SetColor(0x42, 134, 0);
                this.apdat_.resCom_.seb[0xc5].DrawFrame(g, (float)(friendCaption[0] + 4), (float)(friendCaption[1] + 3), this.apdat_.resCom_.img, 0, -1);
                this.apdat_.resCom_.seb[124].DrawFrame(g, (float)((friendCaption[0] + 4) + 13), (float)(friendCaption[1] + (friendCaption[3] / 2)), this.apdat_.resCom_.img, 2, -1);
                this.apdat_.DrawNumImage(g, 1, string.Empty, (long)this.apdat_.GetFriendPoint(), string.Empty, (friendCaption[0] + friendCaption[2]) - 4, friendCaption[1] + (friendCaption[3] / 2), 0, 0x24);
            }
            else if (this.type_ == TYPE_GATYA)
            {
                int eventId = this.eventIds_[0];
                // Machine screen for fukubikiData_[value5_]. page_ 0 shows the machine and the
                // draw; any other page shows the prize on a white background.
                FukubikiData lot = this.apdat_.fukubikiData_[this.value5_];
                if (this.page_ == 0)
                {
                    this.apdat_.DrawSebScale2(g, (float)(VIEW_W / 2), (float)VIEW_H, this.resEvents_[eventId].seb[0], 0, 100, (Vector<Matrix>)null, (int[])null);
                }
                else
                {
                    g.SetColor(AppData.COLOR_WHITE);
                    g.FillRect(0f, 0f, (float)VIEW_W, (float)VIEW_H);
                }
                string title = lot.name_;
                int[] titleRect = this.DrawFullTitle(g, title, 100);
                if (lot.costType_ == 0)
                {
                    int[] friendCaption = this.apdat_.FillCaption2(g, 0f, titleRect[1] + titleRect[3], 115f, 17f, Graphics.GetColorOfRGB(0x42, 134, 0), Graphics.GetColorOfRGB(0xe2, 0xff, 138));
                    g.SetColor(0x42, 134, 0);
                    this.apdat_.resCom_.seb[0xc5].DrawFrame(g, (float)(friendCaption[0] + 4), (float)(friendCaption[1] + 3), this.apdat_.resCom_.img, 0, -1);
                    this.apdat_.resCom_.seb[124].DrawFrame(g, (float)((friendCaption[0] + 4) + 13), (float)(friendCaption[1] + (friendCaption[3] / 2)), this.apdat_.resCom_.img, 2, -1);
                    this.apdat_.DrawNumImage(g, 1, string.Empty, (long)this.apdat_.GetFriendPoint(), string.Empty, (friendCaption[0] + friendCaption[2]) - 4, friendCaption[1] + (friendCaption[3] / 2), 0, 0x24);
                }
                // machineY centres the machine for the screen height. For example, VIEW_H = 240
                // gives 155 + 11 = 166.
                int machineY = 0x9b + (((VIEW_H + 0x16) - 240) / 2);
                if (this.page_ == 0)
                {
                    int machineScale = DLGID_TICKET_PATROL;
                    int fadeFrames = 40;
                    int machineX = VIEW_W / 2;
                    // From value2_ 1 on, the machine slides right by up to 128 px. 50 - value3_ is
                    // the step of a 10-step easing, so it moves as value3_ counts down from 50.
                    if (this.value2_ >= 1)
                    {
                        machineX = Graph.Easing(VIEW_W / 2, (VIEW_W / 2) + 0x80, 10, 50 - this.value3_, 80);
                    }
                    // The machine sprite is 0x10 plus value5_ clamped to 0..2. Lots of type_ 2 use
                    // sprite 0x13.
                    int machineSeb = 0x10 + AppData.Clamp(this.value5_, 0, 2);
                    if (lot.type_ == 2)
                    {
                        machineSeb = 0x13;
                    }
                    // From value2_ 3 (with frame_ of at least 4), and at value2_ 4, the first ball
                    // in ary2_ is drawn in front of the machine. Its sprite frame is the prize
                    // element plus 6, or 6 for type_ 2 lots.
                    if (((this.value2_ == 3) && (this.frame_ >= 4)) || (this.value2_ == 4))
                    {
                        this.apdat_.DrawSebScale2(g, (float)machineX, (float)machineY, this.resEvents_[eventId].seb[machineSeb], this.value4_, machineScale, (Vector<Matrix>)null, (int[])null);
                        int[] ball = (int[])this.ary2_.FirstElement();
                        int element = 0;
                        if (lot.type_ != 2)
                        {
                            EquipData equip = (EquipData)this.ary1_.ElementAt(this.value1_);
                            element = equip.element_;
                        }
                        element += 6;
                        // The glow grows with fade, capped at 40 frames, and value2_ 4 goes
                        // straight to the cap. 0xc0 / 40 is 4 in integer math, so glow runs from
                        // 24 up to 184.
                        int fade = this.frame_ - 4;
                        if ((fade > fadeFrames) || (this.value2_ == 4))
                        {
                            fade = fadeFrames;
                        }
                        this.apdat_.DrawSebScale2(g, (float)ball[2], (float)ball[3], this.resEvents_[eventId].seb[14], element, 100, (Vector<Matrix>)null, (int[])null);
                        int glow = ((0xc0 / fadeFrames) * fade) + 0x18;
                        g.SetRenderMode(1, glow, 0xff);
                        this.apdat_.DrawSebScale2(g, (float)ball[2], (float)ball[3], this.resEvents_[eventId].seb[15], 0, 100, (Vector<Matrix>)null, (int[])null);
                        g.SetRenderMode(0, 0xff, 0);
                    }
                    else
                    {
                        // Before that, from value2_ 2, balls with ball[1] of 0 or less are drawn
                        // behind the machine. ball[2] and ball[3] are the position and ball[4]
                        // indexes ary1_. A rank badge is added for equipment prizes.
                        if (this.value2_ >= 2)
                        {
                            for (int n = 0; n < this.ary2_.Size(); n++)
                            {
                                int[] ball = (int[])this.ary2_.ElementAt(n);
                                if (ball[1] > 0)
                                {
                                    continue;
                                }
                                int ballX = ball[2];
                                int ballY = ball[3];
                                int itemIndex = ball[4];
                                int element = 0;
                                int rank = -1;
                                if (lot.type_ != 2)
                                {
                                    EquipData equip = (EquipData)this.ary1_.ElementAt(itemIndex);
                                    element = equip.element_;
                                    rank = equip.rank_;
                                }
                                this.apdat_.DrawSebScale2(g, (float)ballX, (float)ballY, this.resEvents_[eventId].seb[14], element, 100, (Vector<Matrix>)null, (int[])null);
                                if (rank != -1)
                                {
                                    this.apdat_.resCom_.seb[0x22].DrawFrame(g, (float)(((ballX - 2) - 10) + 2), (float)(((ballY - 2) - 20) + 4), this.apdat_.resCom_.img, rank, -1);
                                }
                            }
                        }
                        this.apdat_.DrawSebScale2(g, (float)machineX, (float)machineY, this.resEvents_[eventId].seb[machineSeb], this.value4_, machineScale, (Vector<Matrix>)null, (int[])null);
                    }
                    // While idle (value2_ 0), a plate with the single-draw price is shown above
                    // the machine.
                    if (this.value2_ == 0)
                    {
                        this.resEvents_[eventId].seb[12].Draw(g, (float)(VIEW_W / 2), 80f, this.resEvents_[eventId].img, -1);
                        int costRight = this.apdat_.DrawNumImage(g, 4, string.Empty, (long)lot.cost_, string.Empty, (VIEW_W / 2) - 10, 72, 0, 1);
                        if (lot.costType_ == 0)
                        {
                            this.apdat_.resCom_.seb[0xc5].DrawFrame(g, (float)(costRight - 0x11), 70f, this.apdat_.resCom_.img, 0, -1);
                        }
                        else
                        {
                            this.apdat_.resCom_.seb[93].DrawFrame(g, (float)(costRight - 0x11), 70f, this.apdat_.resCom_.img, 0, -1);
                        }
                    }
                }
                else
                {
                    int scale = DLGID_TICKET;
                    // The prize fades in over 16 steps of frame2_.
                    int fadeIn = Graph.Easing(0, 0xff, 0x10, this.frame2_, 80);
                    // Type_ 2 lots show a ChipModel on a backdrop. The chip is clipped 3 px inside
                    // the backdrop, and the PopClip must match the ClipRect.
                    if (lot.type_ == 2)
                    {
                        int[] ball = (int[])this.ary2_.FirstElement();
                        ChipModel model = (ChipModel)this.ary1_.ElementAt(ball[4]);
                        int backW = KIGYOU_SKILL_LIST_W;
                        int backH = 124;
                        int backY = (((VIEW_H / 2) + 50) - backH) + 24;
                        int backX = (VIEW_W - backW) / 2;
                        int[] back = this.apdat_.DrawBuildBack(g, backX, backY, backW, backH, false, true);
                        int offX = 30;
                        int offY = 15;
                        int chipX = (back[0] + (back[2] / 2)) - offX;
                        int chipY = (((back[1] + back[3]) - offY) - 3) + 12;
                        // Models with sizeHeight_ 1 or 2 sit 29 px above the backdrop bottom.
                        // Other heights sit 6 px above it (15 + 3 - 12).
                        if (model.sizeHeight_ == 1)
                        {
                            chipX = (back[0] + (back[2] / 2)) - offX;
                            chipY = (back[1] + back[3]) - 0x1d;
                        }
                        else if (model.sizeHeight_ == 2)
                        {
                            chipX = (back[0] + (back[2] / 2)) - offX;
                            chipY = (back[1] + back[3]) - 0x1d;
                        }
                        int chipFrame = AppData.ClampMin(model.frame_, 0);
                        // A present mapchip_ supplies the animation frame. Otherwise the model's
                        // own frame is used, clamped to 0 or more.
                        if (this.mapchip_ != null)
                        {
                            chipFrame = this.mapchip_.GetFrame();
                        }
                        g.SetRenderMode(0, fadeIn, 0xff - fadeIn);
                        g.ClipRect((float)(back[0] + 3), (float)(back[1] + 3), (float)(back[2] - 6), (float)(back[3] - 6), true);
                        this.apdat_.DrawChipModel(g, model, chipX, chipY, chipFrame, 100);
                        g.PopClip();
                        g.SetRenderMode(0, 0xff, 0);
                        this.apdat_.DrawTitleBar01(g, VIEW_W / 2, VIEW_H - 0x24, LT("施設GET!!"));
                    }
                    else
                    {
                        g.SetRenderMode(0, fadeIn, 0xff - fadeIn);
                        int[] ball = (int[])this.ary2_.FirstElement();
                        EquipData equip = (EquipData)this.ary1_.ElementAt(ball[4]);
                        this.apdat_.DrawBattleCharacter(g, VIEW_W / 2, (VIEW_H / 2) + 50, 0x15, 0, 0, equip.GetBattleBodyImgId(), scale, 0, null, null);
                        g.SetRenderMode(0, 0xff, 0);
                        string getText = LT("変身スーツGET!!");
                        // Equipment for which Check(4) is true changes the banner text.
                        if (equip.Check(4))
                        {
                            getText = LT("巨大ロボGET!!");
                        }
                        this.apdat_.DrawTitleBar01(g, VIEW_W / 2, VIEW_H - 0x24, getText);
                    }
                }
                // On the machine page, a central 120x100 area takes touch id 0x20000. While idle,
                // lots whose costType_ is not 0 also get a row showing value6_ draws at lot.cost_
                // * value6_, with touch id 0x20001.
                if (this.page_ == 0)
                {
                    GameView.AddTouch(g, 2, (VIEW_W - 120) / 2, (VIEW_H - 100) / 2, 120, 100, 0x20000);
                    if ((this.value2_ == 0) && (lot.costType_ != 0))
                    {
                        int[] row = this.apdat_.DrawListRow(g, (VIEW_W - 96) / 2, machineY + 20, 96, false);
                        g.SetColor(AppData.COLOR_BLACK);
                        string countText = StringUtil.Replace(LT("<0>連続"), JString.ValueOf(this.value6_));
                        g.DrawString(countText, (float)(row[0] + 5), (float)((machineY + 20) + 7), 1);
                        int costRight = this.apdat_.DrawNumImage(g, 4, string.Empty, (long)(lot.cost_ * this.value6_), string.Empty, (row[0] + row[2]) - 5, ((machineY + 20) + 7) + 1, 0, 4);
                        if (lot.costType_ == 0)
                        {
                            this.apdat_.resCom_.seb[0xc5].DrawFrame(g, (float)(costRight - 0x11), (float)((((machineY + 20) + 7) + 1) - 2), this.apdat_.resCom_.img, 0, -1);
                        }
                        else
                        {
                            this.apdat_.resCom_.seb[93].DrawFrame(g, (float)(costRight - 0x11), (float)((((machineY + 20) + 7) + 1) - 3), this.apdat_.resCom_.img, 0, -1);
                        }
                        GameView.AddTouch(g, 9, row[0], row[1], row[2], row[3], 0x20001);
                    }
                }
                else if (this.frame2_ >= 20)
                {
                    GameView.AddTouch(2);
                }
            }
            else if ((this.type_ == 0x1b) || (this.type_ == 0x22) || (this.type_ == TYPE_SOUBI_LIST3) || (this.type_ == 0x40) || (this.type_ == TYPE_SOUBI_LIST_SUTERU))
            {
                int eventId = this.eventIds_[0];
                this.resEvents_[eventId].seb[0].DrawFrame(g, (float)(VIEW_W / 2), (float)VIEW_H, this.resEvents_[eventId].img, 0, -1);
                // The background is drawn even when another form is on top. Everything else is
                // drawn only for the top form.
                if (!this.apdat_.IsTopForm(this))
                {
                    return;
                }
                string title = LT("装備品一覧");
                if (this.type_ == 0x22)
                {
                    title = LT("装備品の強化");
                }
                else if (this.type_ == TYPE_SOUBI_LIST3)
                {
                    // The title counts the free selection slots, meaning entries of list2_ still
                    // at -1. For example, {5, -1, -1} gives 2.
                    int remaining = this.list2_.Length;
                    for (int r = 0; r < this.list2_.Length; r++)
                    {
                        if (this.list2_[r] != -1)
                        {
                            remaining--;
                        }
                    }
                    title = StringUtil.Replace(LT("装備品を選択  あと<0>つ"), JString.ValueOf(remaining));
                }
                else if (this.type_ == 0x40)
                {
                    title = LT("巨大ロボを選択して下さい");
                }
                else if (this.type_ == TYPE_SOUBI_LIST_SUTERU)
                {
                    title = null;
                }
                int barId = 100;
                if (this.type_ == 0x40)
                {
                    barId = 103;
                }
                int[] window = this.DrawFullWindow(g, title, barId);
                if (this.type_ == TYPE_SOUBI_LIST_SUTERU)
                {
                    AppData.DrawStringShadow(g, LT("捨てる装備を選択して下さい"), (float)(window[0] + (window[2] / 2)), (float)(window[1] + 2), AppData.COLOR_WHITE, AppData.COLOR_BLACK, 2);
                    // The count shown is the sum of all tab groups minus the equips marked in
                    // ary3_. It turns red once it exceeds GetEquipLimitNum() and is blue
                    // otherwise.
                    int total = 0;
                    for (int t = 0; t < this.ary2_.Size(); t++)
                    {
                        Vector group = (Vector)this.ary2_.ElementAt(t);
                        total += group.Size();
                    }
                    total -= this.ary3_.Size();
                    AppData.DrawStringBold(g, StringUtil.Replace(LT("/<0>\u3000個"), JString.ValueOf(this.apdat_.GetEquipLimitNum())), (float)(window[0] + (window[2] / 2)), (float)(window[1] + 0x10), Graphics.GetColorOfRGB(77, 75, 75), AppData.COLOR_BLACK, 1, false);
                    string countText = JString.ValueOf(total);
                    int countColor = 0;
                    if (total > this.apdat_.GetEquipLimitNum())
                    {
                        countColor = AppData.COLOR_RED;
                    }
                    else
                    {
                        countColor = AppData.COLOR_BLUE;
                    }
                    AppData.DrawStringBold(g, countText, (float)(window[0] + (window[2] / 2)), (float)(window[1] + 0x10), Graphics.GetColorOfRGB(77, 75, 75), countColor, 4, false);
                }
                int listTop = SOUBI_LIST3_TOP;
                // The list is centred for numMaxViewW_ columns. Tab width divides that span by the
                // length of TYPE_NAME, not by the number of tabs shown.
                int listLeft = (VIEW_W - (SOUBI_LIST3_STEP_X * this.numMaxViewW_)) / 2;
                int rowGap = SOUBI_LIST3_STEP_Y - SOUBI_LIST3_H;
                int tabW = (SOUBI_LIST3_STEP_X * this.numMaxViewW_) / EquipData.TYPE_NAME.Length;
                int tabH = 0x1a;
                int tabY = listTop - tabH;
                // Each list type picks its own tab-to-type table. Type 0x40 shows only its first
                // tab.
                int[] typeList = EquipData.TYPE_LIST_INDEX;
                if (this.type_ == 0x40)
                {
                    typeList = EquipData.TYPE_LIST_HENSHIN;
                }
                if (this.type_ == 0x22)
                {
                    typeList = EquipData.TYPE_LIST_KYOUKA;
                }
                if (this.type_ == TYPE_SOUBI_LIST3)
                {
                    typeList = EquipData.TYPE_LIST_KICHI;
                }
                int tabCount = typeList.Length;
                if (this.type_ == 0x40)
                {
                    tabCount = 1;
                }
                // First pass over the tabs: it draws the tab bodies from right to left, so lower
                // tabs overlap higher ones. Inactive tabs sit 4 px lower and dimmed. A second pass
                // after the list draws the active tab's top, the labels, the counts and the touch
                // regions.
                for (int tab = tabCount - 1; tab >= 0; tab--)
                {
                    int tabX = listLeft + (tabW * tab);
                    int y = tabY;
                    if (tab != this.page_)
                    {
                        y += 4;
                    }
                    int tabColor = Graphics.GetColorOfRGB(127, 0xa1, 0xff);
                    int boxW = tabW;
                    int boxH = tabH + 10;
                    if (tab != this.page_)
                    {
                        g.SetRenderMode(0, 0x80, 127);
                    }
                    this.apdat_.DrawArcBox(g, tabX, y, boxW, boxH, Graphics.GetColorOfRGB(0, 0, 0), Graphics.GetColorOfRGB(0xff, 0xff, 0xff), tabColor, tabColor);
                    if (tab != this.page_)
                    {
                        g.SetRenderMode(0, 0xff, 0);
                    }
                }
                // ScrollList runs before touchScroll_, scrollValue_ and listViewH_ are read below.
                this.ScrollList(SOUBI_LIST3_H, rowGap, false, false);
                int scrollMargin = 0;
                int viewH = this.listViewH_;
                int lines = this.GetLinesNum();
                // The content height leaves out the gap after the last row. For example, 3 lines
                // give 3*STEP_Y - (STEP_Y - H).
                int contentH = (lines * SOUBI_LIST3_STEP_Y) - (SOUBI_LIST3_STEP_Y - SOUBI_LIST3_H);
                // The scrollbar is drawn only when there are more elements than visible cells.
                if (this.numElements_ > (this.numMaxViewW_ * this.numMaxViewH_))
                {
                    this.apdat_.DrawVerticalScroll00(g, ((listLeft + (SOUBI_LIST3_STEP_X * SOUBI_LIST3_NUM_X)) - (SOUBI_LIST3_STEP_X - SOUBI_LIST3_W)) + 1, listTop, 8, viewH + scrollMargin, -this.touchScroll_, contentH, viewH);
                }
                // The list is clipped to the area below listTop. The matching PopClip comes after
                // the cell loop.
                g.ClipRect(0f, (float)listTop, (float)VIEW_W, (float)(VIEW_H - listTop), true);
                // Once touch 0x11 has begun, its region grows to 2000x2000 starting at -1000, so
                // the drag keeps tracking outside the list. Otherwise it covers only the list
                // area.
                if (this.view_.CheckFirstTouch(0x11))
                {
                    GameView.AddTouch(g, 0x11, -1000, -1000, 0x7d0, 0x7d0, 0, TouchOption.Drag(1, 1).Flag(0x20));
                }
                else
                {
                    GameView.AddTouch(g, 0x11, listLeft, listTop, SOUBI_LIST3_STEP_X * SOUBI_LIST3_NUM_X, viewH, 0, TouchOption.Drag(1, 1).Flag(1));
                }
                int panelW = SOUBI_LIST3_H;
                int panelH = SOUBI_LIST3_H;
                int infoW = SOUBI_LIST3_W - panelW;
                int infoH = panelH;
                // The loop runs to the larger of numElements_ and the number of visible cells, so
                // empty placeholders fill the view when there are few items.
                for (int index = 0; (index < this.numElements_) || (index < (this.numMaxViewW_ * this.numMaxViewH_)); index++)
                {
                    int cellX = listLeft + ((index % this.numMaxViewW_) * SOUBI_LIST3_STEP_X);
                    int cellY = listTop + ((index / this.numMaxViewW_) * SOUBI_LIST3_STEP_Y) + this.touchScroll_;
                    if ((index >= this.numElements_) && (index < (this.numMaxViewW_ * this.numMaxViewH_)))
                    {
                        // Placeholders are dimmed only when the current tab has no items at all.
                        if (this.ary1_.Size() == 0)
                        {
                            g.SetRenderMode(0, 0x80, 127);
                        }
                        this.apdat_.DrawGradationBox(g, (float)(cellX + panelW), (float)cellY, (float)infoW, (float)infoH, Graphics.GetColorOfRGB(0xff, 0xff, 0xff), Graphics.GetColorOfRGB(0x5b, 0xe2, 0xff));
                        this.DrawEquipPanel(g, (Equip)null, cellX, cellY, panelW, panelH, false, false);
                        if (this.ary1_.Size() == 0)
                        {
                            g.SetRenderMode(0, 0xff, 0);
                        }
                    }
                    else
                    {
                        // Rows outside scrollValue_ - 1 to scrollValue_ + numMaxViewH_ + 1 are
                        // skipped. For example, scrollValue_ 3 with 4 visible rows draws rows 2 to
                        // 8.
                        if (((index / this.numMaxViewW_) < (this.scrollValue_ - 1)) || ((index / this.numMaxViewW_) > ((this.scrollValue_ + this.numMaxViewH_) + 1)))
                        {
                            continue;
                        }
                        Equip equip = (Equip)this.ary1_.ElementAt(index);
                        EquipData equipData = equip.equipData_;
                        int[] info = this.apdat_.DrawGradationBox(g, (float)(cellX + panelW), (float)cellY, (float)infoW, (float)infoH, Graphics.GetColorOfRGB(0xff, 0xff, 0xff), Graphics.GetColorOfRGB(0x5b, 0xe2, 0xff));
                        g.SetColor(83, 0xc9, 0xe8);
                        // The coloured band is 23 px tall, except on the upgrade list with value1_
                        // other than 1, where it reaches 2 px above the box bottom to make room
                        // for material rows.
                        if ((this.type_ != 0x22) || (this.value1_ == 1))
                        {
                            g.FillRect((float)(info[0] + 2), (float)(info[1] + 13), (float)(info[2] - 4), 23f);
                        }
                        else
                        {
                            g.FillRect((float)(info[0] + 2), (float)(info[1] + 13), (float)(info[2] - 4), (float)(info[3] - 15));
                        }
                        // On weak devices the first tab's name moves 22 px right, because the star
                        // count is drawn at the left there instead of at the right.
                        if (!AppData.IsWeakDrawDevice() || (this.page_ != 0))
                        {
                            AppData.DrawString(g, equipData.name_, (float)(info[0] + 4), (float)(info[1] + 3), AppData.COLOR_BLACK, 1, 10);
                        }
                        else
                        {
                            AppData.DrawString(g, equipData.name_, (float)(info[0] + 26), (float)(info[1] + 3), AppData.COLOR_BLACK, 1, 10);
                        }
                        if (equipData.Check(2))
                        {
                            if (!AppData.IsWeakDrawDevice())
                            {
                                int starLeft = this.apdat_.DrawNumImage(g, 51, string.Empty, (long)equip.equipData_.star_, string.Empty, (info[0] + info[2]) - 3, info[1] + 3, 0, 4);
                                this.apdat_.resCom_.seb[69].DrawFrame(g, (float)(starLeft - 10), (float)(info[1] + 2), this.apdat_.resCom_.img, 0, -1);
                            }
                            else
                            {
                                this.apdat_.resCom_.seb[69].DrawFrame(g, (float)(info[0] + 4), (float)(info[1] + 2), this.apdat_.resCom_.img, 0, -1);
                                this.apdat_.DrawNumImage(g, 51, string.Empty, (long)equip.equipData_.star_, string.Empty, info[0] + 4 + 10, info[1] + 3, 0, 1);
                            }
                        }
                        // Equipment with type_ 0 shows one of three views: parameters and skill,
                        // upgrade materials, or, for kakusei equipment, the required equipment.
                        if (equipData.type_ == 0)
                        {
                            if ((this.type_ != 0x22) || (this.value1_ == 1))
                            {
                                if (!AppData.IsWeakDrawDevice())
                                {
                                    // Normal devices lay out the four parameters 2x2 at a 52 px
                                    // step. Weak devices put them in one row at a 60 px step.
                                    int paramStep = 52;
                                    for (int r = 0; r < 2; r++)
                                    {
                                        for (int c = 0; c < 2; c++)
                                        {
                                            int px = info[0] + 4 + (paramStep * c);
                                            int py = info[1] + 3 + (11 * (r + 1));
                                            int param = (r * 2) + c;
                                            this.apdat_.resCom_.seb[0xa4].DrawFrame(g, (float)px, (float)py, this.apdat_.resCom_.img, param, -1);
                                            this.apdat_.DrawNumImage(g, 52, string.Empty, (long)equip.GetParam(param), string.Empty, px + 12 + 16, py + 1, 0, 2);
                                        }
                                    }
                                    this.apdat_.resCom_.seb[0xa3].DrawFrame(g, (float)(info[0] + 4), (float)(info[1] + 0x24), this.apdat_.resCom_.img, 0, -1);
                                    string skillName = LT("なし");
                                    if (equip.GetSkill() != null)
                                    {
                                        skillName = equip.GetSkill().name_;
                                    }
                                    AppData.DrawString(g, skillName, (float)(info[0] + 62), (float)(info[1] + 37), AppData.COLOR_BLACK, 2, 10);
                                }
                                else
                                {
                                    int paramStep = 60;
                                    for (int p = 0; p < 4; p++)
                                    {
                                        int px = info[0] + 4 + (paramStep * p);
                                        int py = info[1] + 3 + 11 + 6;
                                        int param = p;
                                        this.apdat_.resCom_.seb[0xa4].DrawFrame(g, (float)px, (float)py, this.apdat_.resCom_.img, param, -1);
                                        this.apdat_.DrawNumImage(g, 52, string.Empty, (long)equip.GetParam(param), string.Empty, px + 12 + 16, py + 1, 0, 2);
                                    }
                                    this.apdat_.resCom_.seb[0xa3].DrawFrame(g, (float)(info[0] + 4), (float)(info[1] + 0x24), this.apdat_.resCom_.img, 0, -1);
                                    string skillName = LT("なし");
                                    if (equip.GetSkill() != null)
                                    {
                                        skillName = equip.GetSkill().name_;
                                    }
                                    AppData.DrawString(g, skillName, (float)(info[0] + 62), (float)(info[1] + 37), AppData.COLOR_BLACK, 2, 10);
                                }
                            }
                            else if (!equip.kakusei_)
                            {
                                EquipKyoukaData kyouka = this.apdat_.equipKyoukaData_[equipData.kyoukaPattern_];
                                int kyoukaIndex = equip.GetKyoukaIndex();
                                // A kyouka index of -1 shows only the level with the limit marker
                                // and no materials.
                                if (kyoukaIndex != -1)
                                {
                                    EquipKyoukaData current = EquipKyoukaData.GetCurrentData(kyouka.group_, kyoukaIndex);
                                    int[][] sozaiList = current.GetSozaiList(equipData);
                                    if (!AppData.IsWeakDrawDevice())
                                    {
                                        // One material sits beside the level. With several, the
                                        // level moves up and materials alternate rows: s = 0 at
                                        // +12 and 30 px down, s = 1 at +57 and 11 px down, s = 2
                                        // at +57 and 30 px down.
                                        if (sozaiList.Length == 1)
                                        {
                                            this.apdat_.resCom_.seb[131].DrawFrame(g, (float)(info[0] + 12), (float)(info[1] + 25), this.apdat_.resCom_.img, 0, -1);
                                            this.apdat_.DrawNumImage(g, 20, string.Empty, (long)equip.level_, string.Empty, info[0] + 12 + 23, info[1] + 25, 0, 2);
                                            for (int s = 0; s < sozaiList.Length; s++)
                                            {
                                                int sx = info[0] + 12 + 45;
                                                int sy = (info[1] + 23) - 3;
                                                SozaiData sozai = this.apdat_.sozaiData_[sozaiList[s][0]];
                                                int need = sozaiList[s][1];
                                                this.apdat_.resCom_.seb[0xdf].DrawFrame(g, (float)sx, (float)sy, this.apdat_.resCom_.img, sozai.icon_, 0);
                                                int numId = 0x15;
                                                // A material's stock number switches to style 0x16
                                                // when the stock is below the amount needed.
                                                if (this.apdat_.sozaiData_[sozai.id_].GetStock() < need)
                                                {
                                                    numId = 0x16;
                                                }
                                                this.apdat_.DrawNumImage(g, numId, string.Empty, (long)this.apdat_.sozaiData_[sozai.id_].GetStock(), string.Empty, sx + 16 + 11, sy + 5, 0, 2);
                                            }
                                        }
                                        else
                                        {
                                            this.apdat_.resCom_.seb[131].DrawFrame(g, (float)(info[0] + 12), (float)(info[1] + 16), this.apdat_.resCom_.img, 0, -1);
                                            this.apdat_.DrawNumImage(g, 20, string.Empty, (long)equip.level_, string.Empty, info[0] + 12 + 23, info[1] + 16, 0, 2);
                                            for (int s = 0; s < sozaiList.Length; s++)
                                            {
                                                int sx = info[0] + 12 + ((s == 0) ? 0 : 45);
                                                int sy = info[1] + 11 + (((s + 1) % 2) * 0x13);
                                                SozaiData sozai = this.apdat_.sozaiData_[sozaiList[s][0]];
                                                int need = sozaiList[s][1];
                                                this.apdat_.resCom_.seb[0xdf].DrawFrame(g, (float)sx, (float)sy, this.apdat_.resCom_.img, sozai.icon_, 0);
                                                int numId = 0x15;
                                                if (this.apdat_.sozaiData_[sozai.id_].GetStock() < need)
                                                {
                                                    numId = 0x16;
                                                }
                                                this.apdat_.DrawNumImage(g, numId, string.Empty, (long)this.apdat_.sozaiData_[sozai.id_].GetStock(), string.Empty, sx + 16 + 11, sy + 5, 0, 2);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        this.apdat_.resCom_.seb[131].DrawFrame(g, (float)(info[0] + 12), (float)(info[1] + 25), this.apdat_.resCom_.img, 0, -1);
                                        this.apdat_.DrawNumImage(g, 20, string.Empty, (long)equip.level_, string.Empty, info[0] + 12 + 23, info[1] + 25, 0, 2);
                                        for (int s = 0; s < sozaiList.Length; s++)
                                        {
                                            int sx = info[0] + 12 + 45 + (s * 45);
                                            int sy = (info[1] + 23) - 3;
                                            SozaiData sozai = this.apdat_.sozaiData_[sozaiList[s][0]];
                                            int need = sozaiList[s][1];
                                            this.apdat_.resCom_.seb[0xdf].DrawFrame(g, (float)sx, (float)sy, this.apdat_.resCom_.img, sozai.icon_, 0);
                                            int numId = 0x15;
                                            if (this.apdat_.sozaiData_[sozai.id_].GetStock() < need)
                                            {
                                                numId = 0x16;
                                            }
                                            this.apdat_.DrawNumImage(g, numId, string.Empty, (long)this.apdat_.sozaiData_[sozai.id_].GetStock(), string.Empty, sx + 16 + 11, sy + 5, 0, 2);
                                        }
                                    }
                                }
                                else
                                {
                                    this.apdat_.resCom_.seb[131].DrawFrame(g, (float)(info[0] + 12), (float)(info[1] + 25), this.apdat_.resCom_.img, 0, -1);
                                    this.apdat_.resCom_.seb[121].DrawFrame(g, (float)(info[0] + 12 + 13), (float)(info[1] + 25 + 3), this.apdat_.resCom_.img, 0, -1);
                                }
                            }
                            else
                            {
                                // The required equipment is centred 25 px apart. For 3 items the
                                // first sits at info[0] + (info[2] - 50) / 2. An item counts as
                                // owned only when some other owned equip uses that data, so the
                                // item being listed does not count itself.
                                int step = 0x19;
                                int shinkaIndex = equip.GetShinkaIndex();
                                EquipShinkaData shinka = EquipShinkaData.GetCurrentData(equipData.shinkaPattern_, shinkaIndex);
                                for (int m = 0; m < shinka.equip_.Length; m++)
                                {
                                    int mx = info[0] + ((info[2] - (step * (shinka.equip_.Length - 1))) / 2) + (m * step);
                                    int my = (info[1] + info[3]) - 4;
                                    EquipData material = this.apdat_.equipData_[shinka.equip_[m]];
                                    bool owned = false;
                                    for (int e = 0; e < this.apdat_.equips_.Size(); e++)
                                    {
                                        Equip other = this.apdat_.equips_.ElementAt(e);
                                        if (equip == other)
                                        {
                                            continue;
                                        }
                                        if (other.equipData_ == material)
                                        {
                                            owned = true;
                                            break;
                                        }
                                    }
                                    // Items not owned are drawn dimmed. Owned items get a marker
                                    // that blinks every 10 draw_ ticks.
                                    if (!owned)
                                    {
                                        g.SetRenderMode(0, 0x80, 127);
                                    }
                                    material.DrawBattleBody(g, mx, my + material.offY_, 0x95, 0, false);
                                    if (!owned)
                                    {
                                        g.SetRenderMode(0, 0xff, 0);
                                    }
                                    if (owned && (((this.draw_ / 10) % 2) == 1))
                                    {
                                        this.apdat_.resCom_.seb[0x8f].DrawFrame(g, (float)(mx - 12), (float)(my - 0x26), this.apdat_.resCom_.img, 0, -1);
                                    }
                                }
                            }
                        }
                        else if (equipData.type_ == 1)
                        {
                            AppData.DrawString(g, LT("速さ"), (float)(info[0] + 25), (float)(info[1] + 3 + 11), AppData.COLOR_BLACK, 1, 10);
                            AppData.DrawString(g, LT("距離"), (float)(info[0] + 25), (float)(info[1] + 3 + 22), AppData.COLOR_BLACK, 1, 10);
                            // Equipment of type_ 1 shows speed and range gauges. For English they
                            // move 6 px right to clear the longer labels.
                            int gaugeOffset = Language.English() ? 6 : 0;
                            this.apdat_.DrawWalkSpeedGauge(g, info[0] + 0x39 + gaugeOffset, info[1] + 3 + 11 + 1, equipData.GetWalkSpeedGaugeValue());
                            this.apdat_.DrawWalkRangeGauge(g, info[0] + 0x39 + gaugeOffset, info[1] + 3 + 22 + 1, equipData.GetWalkLengthGaugeValue());
                            int size = 10;
                            int nameOffsetY = 0;
                            int valueOffsetY = 0;
                            if (!AppData.IsJapaneseStyle())
                            {
                                size = 8;
                                nameOffsetY = -2;
                                valueOffsetY = 4;
                            }
                            AppData.DrawString(g, equip.GetSkill().name_, (float)(info[0] + 4), (float)(info[1] + 37 + nameOffsetY), AppData.COLOR_BLACK, 1, size);
                            AppData.DrawString(g, equip.GetSkill().GetValueText(), (float)((info[0] + info[2]) - 4), (float)(info[1] + 37 + valueOffsetY), AppData.COLOR_BLACK, 4, size);
                        }
                        else
                        {
                            // Other types show only positive parameters, packed from the left.
                            // shown moves to the next slot only when one is drawn.
                            int paramStep = 52;
                            int shown = 0;
                            for (int p = 0; p < 4; p++)
                            {
                                if (equip.GetParam(p) <= 0)
                                {
                                    continue;
                                }
                                int px = info[0] + 4 + (paramStep * shown++);
                                int py = info[1] + 3 + 11;
                                this.apdat_.resCom_.seb[0xa4].DrawFrame(g, (float)px, (float)py, this.apdat_.resCom_.img, p, -1);
                                this.apdat_.DrawNumImage(g, 52, string.Empty, (long)equip.GetParam(p), string.Empty, px + 12 + 16, py + 1, 0, 4);
                            }
                            int fontSize = Language.English() ? 8 : 10;
                            AppData.DrawString(g, equip.GetSkill().name_, (float)(info[0] + 4), (float)(info[1] + 3 + 22), AppData.COLOR_BLACK, 1, fontSize);
                            if (!AppData.IsWeakDrawDevice())
                            {
                                AppData.DrawString(g, equip.GetSkill().GetValueText(), (float)((info[0] + info[2]) - 4), (float)(info[1] + 37), AppData.COLOR_BLACK, 4, fontSize);
                            }
                            else
                            {
                                AppData.DrawString(g, equip.GetSkill().GetValueText(), (float)((info[0] + (info[2] / 2)) - 4), (float)(info[1] + 37), AppData.COLOR_BLACK, 4, fontSize);
                            }
                        }
                        int[] panel = this.DrawEquipPanel(g, equip, cellX, cellY, panelW, panelH, false, true);
                        // Every human wearing this equip is drawn on its panel. The break ends
                        // only the slot scan for that human, so several humans can appear.
                        for (int h = 0; h < this.apdat_.humans_.Size(); h++)
                        {
                            Human human = this.apdat_.humans_.ElementAt(h);
                            for (int k = 0; k < human.equip_.Length; k++)
                            {
                                if (human.equip_[k] == equip)
                                {
                                    human.Draw(g, panel[0] + 10, (panel[1] + panel[3]) - 3, 0x95, 0, (int[])null);
                                    break;
                                }
                            }
                        }
                        // Only one overlay is chosen, in this order: the discard mark, being worn
                        // by the current human_, then another owner's name or the robot setting.
                        if ((this.type_ == TYPE_SOUBI_LIST_SUTERU) && this.ary3_.Contains(equip))
                        {
                            g.SetRenderMode(1, 0x80, 127);
                            g.SetColor(AppData.COLOR_BLACK);
                            g.FillRect((float)panel[0], (float)panel[1], (float)panel[2], (float)panel[3]);
                            g.FillRect((float)info[0], (float)info[1], (float)info[2], (float)info[3]);
                            g.SetRenderMode(0, 0xff, 0);
                            if (((this.loopCounter_ / 10) % 2) == 0)
                            {
                                AppData.DrawStringBold(g, LT("捨てる"), (float)(panel[0] + (panel[2] / 2)), (float)(panel[1] + (panel[3] / 2)), AppData.COLOR_RED, AppData.COLOR_WHITE, 0x22, 10, false);
                            }
                        }
                        else if ((this.human_ != null) && this.human_.IsEquip(equip))
                        {
                            g.SetRenderMode(1, 0x80, 127);
                            g.SetColor(AppData.COLOR_BLACK);
                            g.FillRect((float)panel[0], (float)panel[1], (float)panel[2], (float)panel[3]);
                            g.FillRect((float)info[0], (float)info[1], (float)info[2], (float)info[3]);
                            g.SetRenderMode(0, 0xff, 0);
                            if (((this.loopCounter_ / 10) % 2) == 0)
                            {
                                if (Language.Japanese())
                                {
                                    AppData.DrawStringBold(g, LT("装備中"), (float)(panel[0] + (panel[2] / 2)), (float)(panel[1] + (panel[3] / 2)), AppData.COLOR_RED, AppData.COLOR_WHITE, 0x22, 10, false);
                                }
                                else
                                {
                                    AppData.DrawStringShadow(g, LT("装備中"), (float)(panel[0] + (panel[2] / 2)), (float)(panel[1] + (panel[3] / 2)), AppData.COLOR_WHITE, AppData.COLOR_RED, 0x22, 10);
                                }
                            }
                        }
                        else
                        {
                            Human owner = null;
                            for (int h = 0; h < this.apdat_.humans_.Size(); h++)
                            {
                                Human candidate = this.apdat_.humans_.ElementAt(h);
                                if (candidate.IsEquip(equip))
                                {
                                    owner = candidate;
                                    break;
                                }
                            }
                            if (owner != null)
                            {
                                // Type 0x1b dims the whole cell behind the owner label. The
                                // upgrade and discard lists show the label along the top without
                                // dimming.
                                if (this.type_ == 0x1b)
                                {
                                    g.SetRenderMode(1, 0x80, 127);
                                    g.SetColor(AppData.COLOR_BLACK);
                                    g.FillRect((float)panel[0], (float)panel[1], (float)panel[2], (float)panel[3]);
                                    g.FillRect((float)info[0], (float)info[1], (float)info[2], (float)info[3]);
                                    g.SetRenderMode(0, 0xff, 0);
                                    string label = StringUtil.Replace(LT("<0>さん 装備中"), owner.GetName());
                                    if (((this.loopCounter_ / 10) % 2) == 0)
                                    {
                                        AppData.DrawStringBold(g, label, (float)(panel[0] + ((panel[2] + info[2]) / 2)), (float)(panel[1] + (panel[3] / 2)), AppData.COLOR_RED, AppData.COLOR_WHITE, 0x22, 10, false);
                                    }
                                }
                                else if ((this.type_ == 0x22) || (this.type_ == TYPE_SOUBI_LIST_SUTERU))
                                {
                                    string label = StringUtil.Replace(LT("<0>さん 装備中"), owner.GetName());
                                    if (((this.loopCounter_ / 10) % 2) == 0)
                                    {
                                        AppData.DrawStringBold(g, label, (float)(panel[0] + ((panel[2] + info[2]) / 2)), (float)(info[1] + 3), AppData.COLOR_RED, AppData.COLOR_WHITE, 2, 10, false);
                                    }
                                }
                            }
                            if (this.apdat_.robotEquip_ == equip)
                            {
                                if (this.type_ == 0x1b)
                                {
                                    g.SetRenderMode(1, 0x80, 127);
                                    g.SetColor(AppData.COLOR_BLACK);
                                    g.FillRect((float)panel[0], (float)panel[1], (float)panel[2], (float)panel[3]);
                                    g.FillRect((float)info[0], (float)info[1], (float)info[2], (float)info[3]);
                                    g.SetRenderMode(0, 0xff, 0);
                                    if (((this.loopCounter_ / 10) % 2) == 0)
                                    {
                                        AppData.DrawStringBold(g, LT("巨大ロボ設定中"), (float)(panel[0] + ((panel[2] + info[2]) / 2)), (float)(info[1] + 3), AppData.COLOR_RED, AppData.COLOR_WHITE, 2, 10, false);
                                    }
                                }
                                else if ((this.type_ == 0x22) || (this.type_ == TYPE_SOUBI_LIST_SUTERU))
                                {
                                    if (((this.loopCounter_ / 10) % 2) == 0)
                                    {
                                        AppData.DrawStringBold(g, LT("巨大ロボ設定中"), (float)(panel[0] + ((panel[2] + info[2]) / 2)), (float)(info[1] + 3), AppData.COLOR_RED, AppData.COLOR_WHITE, 2, 10, false);
                                    }
                                }
                            }
                        }
                        // Equips whose id is in list2_ get a dimmed "selected" overlay on top of
                        // any earlier one.
                        if (this.list2_ != null)
                        {
                            bool selected = false;
                            for (int k = 0; k < this.list2_.Length; k++)
                            {
                                if (equip.id_ == this.list2_[k])
                                {
                                    selected = true;
                                    break;
                                }
                            }
                            if (selected)
                            {
                                g.SetRenderMode(1, 0x80, 127);
                                g.SetColor(AppData.COLOR_BLACK);
                                g.FillRect((float)panel[0], (float)panel[1], (float)panel[2], (float)panel[3]);
                                g.FillRect((float)info[0], (float)info[1], (float)info[2], (float)info[3]);
                                g.SetRenderMode(0, 0xff, 0);
                                if (((this.loopCounter_ / 10) % 2) == 0)
                                {
                                    AppData.DrawStringBold(g, LT("選択中"), (float)(panel[0] + (panel[2] / 2)), (float)(panel[1] + (panel[3] / 2)), AppData.COLOR_RED, AppData.COLOR_WHITE, 0x22, 10, false);
                                }
                            }
                        }
                        // Each visible cell registers a scroll-list touch bounded by the list
                        // area, carrying its element index.
                        this.AddScrollListTouch(g, cellX, cellY, SOUBI_LIST3_W, SOUBI_LIST3_H, listTop, viewH, index, 5);
                    }
                }
                g.PopClip();
                if (this.ary1_.Size() <= 0)
                {
                    // When the tab is empty, the type name in the message comes from the same
                    // per-type table used for the tabs, indexed by page_. Robot lists, and tab 2
                    // of the upgrade list, use a fixed message.
                    int typeIndex = EquipData.TYPE_LIST_INDEX[this.page_];
                    if (this.type_ == 0x22)
                    {
                        typeIndex = EquipData.TYPE_LIST_KYOUKA[this.page_];
                    }
                    if (this.type_ == 0x40)
                    {
                        typeIndex = EquipData.TYPE_LIST_HENSHIN[this.page_];
                    }
                    if (this.type_ == TYPE_SOUBI_LIST3)
                    {
                        typeIndex = EquipData.TYPE_LIST_KICHI[this.page_];
                    }
                    string message = StringUtil.Replace(LT("<0>がありません。\nバトルをこなすと見つかるかも"), EquipData.TYPE_NAME[typeIndex]);
                    if (this.type_ == 0x40)
                    {
                        message = LT("巨大ロボがありません。\nバトルをこなすと見つかるかも");
                    }
                    if ((this.type_ == 0x22) && (this.page_ == 2))
                    {
                        message = LT("巨大ロボがありません。\nバトルをこなすと見つかるかも");
                    }
                    int[] caption = this.apdat_.FillCaption2(g, (VIEW_W - 0xd0) / 2, (VIEW_H - 50) / 2, 208f, 50f, Graphics.GetColorOfRGB(0xe4, 0xf1, 0xff), Graphics.GetColorOfRGB(0x7b, 162, 0xff));
                    TextLayout.Draw(g, message, (float)(caption[0] + 12), (float)caption[1], (float)(caption[2] - 0x18), (float)caption[3], Graphics.GetColorOfRGB(0x36, 55, 55), 4, 0x22);
                    this.apdat_.resCom_.seb[0x29].DrawFrame(g, (float)((caption[0] + caption[2]) - 10), (float)((caption[1] + caption[3]) - 3), this.apdat_.resCom_.img, 0, -1);
                }
                for (int tab = tabCount - 1; tab >= 0; tab--)
                {
                    int tabX = listLeft + (tabW * tab);
                    int y = tabY;
                    if (tab != this.page_)
                    {
                        y += 4;
                    }
                    int tabColor = Graphics.GetColorOfRGB(127, 0xa1, 0xff);
                    int[] region = new int[] { tabX, y, tabW, tabH };
                    // The active tab's top is redrawn over the list, clipped to 1 px less than the
                    // tab's size. The clip hides the 10 px extension used by the body pass. Tabs
                    // after the first are also inset 1 px on the left.
                    if (tab == this.page_)
                    {
                        int clipX = tabX;
                        int clipY = y;
                        int clipW = tabW - 1;
                        int clipH = tabH - 1;
                        if (tab != 0)
                        {
                            clipX++;
                            clipW--;
                        }
                        g.ClipRect((float)clipX, (float)clipY, (float)clipW, (float)clipH, true);
                        this.apdat_.DrawArcBox(g, tabX, y, tabW, tabH + 10, Graphics.GetColorOfRGB(0x3a, 0x29, 0x19), Graphics.GetColorOfRGB(0xff, 0xff, 0xff), tabColor, tabColor);
                        g.PopClip();
                    }
                    // Tab touches are withheld while a list drag is in progress, so a drag cannot
                    // switch tabs.
                    if (!this.view_.CheckFirstTouch(0x11))
                    {
                        GameView.AddTouch(g, 40, region[0], region[1], region[2], region[3], 0xe0000 | tab, TouchOption.Create().Margin(0, 0, 0, 0));
                    }
                    g.SetColor(AppData.COLOR_BLACK);
                    string tabName = EquipData.TYPE_NAME[typeList[tab]];
                    if (this.type_ == 0x40)
                    {
                        tabName = LT("巨大ロボ");
                    }
                    else if ((this.type_ == 0x22) && (tab == 1))
                    {
                        tabName = LT("モンスター");
                    }
                    else if ((this.type_ == 0x22) && (tab == 2))
                    {
                        tabName = LT("巨大ロボ");
                    }
                    int textX = region[0] + 4;
                    int textY = region[1];
                    int textW = region[2] - 8;
                    int textH = region[3];
                    // List types with an icon on the tab shift their label 12 px right and narrow
                    // it to make room for the icon.
                    if ((this.type_ == 0x1b) || (this.type_ == TYPE_SOUBI_LIST3) || (this.type_ == TYPE_SOUBI_LIST_SUTERU))
                    {
                        textX = (region[0] + 4) + 12;
                        textY = region[1];
                        textW = (region[2] - 4) - 12;
                        textH = region[3];
                    }
                    if (Language.English())
                    {
                        textX -= 2;
                        textY += 2;
                    }
                    TextLayout.Draw(g, tabName, (float)textX, (float)textY, (float)textW, (float)textH, AppData.COLOR_BLACK, 0, 0x22);
                    if ((this.type_ == 0x1b) || (this.type_ == TYPE_SOUBI_LIST3) || (this.type_ == TYPE_SOUBI_LIST_SUTERU))
                    {
                        this.apdat_.resCom_.seb[0xa9].DrawFrame(g, (float)(region[0] + 4), (float)(region[1] + 8), this.apdat_.resCom_.img, tab, -1);
                    }
                    // The tab count leaves out equips whose ids are already in list1_ slots.
                    int count = 0;
                    Vector group = (Vector)this.ary2_.ElementAt(tab);
                    for (int e = 0; e < group.Size(); e++)
                    {
                        Equip item = (Equip)group.ElementAt(e);
                        if (this.list1_ != null)
                        {
                            bool notSelected = true;
                            for (int k = 0; k < this.list1_.Length; k++)
                            {
                                if (this.list1_[k] == item.id_)
                                {
                                    notSelected = false;
                                    break;
                                }
                            }
                            if (!notSelected)
                            {
                                continue;
                            }
                        }
                        count++;
                    }
                    this.apdat_.DrawNumImage(g, 8, string.Empty, (long)count, string.Empty, (region[0] + tabW) - 3, region[1] + 3, 0, 4);
                }
                if ((this.type_ == 0x40) || (this.type_ == 0x1b) || (this.type_ == 0x22))
                {
                    // When save bit 0x1000 is set and at least 1 px of screen lies left of the
                    // list, a lottery shortcut is drawn there with its price. Its touch id is
                    // 0x21388.
                    if (BitUtil.Check(this.apdat_.save_.ints[6], 0x1000))
                    {
                        int gatyaX = listLeft - 40;
                        if (gatyaX > 0)
                        {
                            int gatyaY = (VIEW_H - 0x22) - 1;
                            this.resEvents_[eventId].seb[0x10].DrawFrame(g, (float)(gatyaX + 0x11), (float)(gatyaY + 0x22), this.resEvents_[eventId].img, 0, -1);
                            FukubikiData lot = FukubikiData.GetRobotGatya();
                            if ((this.type_ == 0x1b) || (this.type_ == 0x22))
                            {
                                lot = FukubikiData.GetSpecialGatya();
                            }
                            int costRight = this.apdat_.DrawNumImage(g, 4, string.Empty, (long)lot.cost_, string.Empty, (gatyaX + 0x11) - 4, (gatyaY + 5) + ((this.loopCounter_ / 10) % 2), 0, 1);
                            if (lot.costType_ == 0)
                            {
                                this.apdat_.resCom_.seb[0xc5].DrawFrame(g, (float)(costRight - 0x11), (float)(((gatyaY + 5) - 2) + ((this.loopCounter_ / 10) % 2)), this.apdat_.resCom_.img, 0, -1);
                            }
                            else
                            {
                                this.apdat_.resCom_.seb[93].DrawFrame(g, (float)(costRight - 0x11), (float)(((gatyaY + 5) - 2) + ((this.loopCounter_ / 10) % 2)), this.apdat_.resCom_.img, 0, -1);
                            }
                            GameView.AddTouch(g, 0x23, gatyaX, gatyaY, 0x22, 0x22, 0x21388, TouchOption.Create().Margin(0, 0, 0, 0));
                        }
                    }
                }
                // The upgrade list also draws the main menu, anchored at the right edge of the
                // WND_W window and 5 menu heights above the bottom.
                if (this.type_ == 0x22)
                {
                    int menuH = 0x24;
                    int[] menu = new int[] { -1, -1, -1, 0x17, 3 };
                    this.apdat_.DrawMainMenu(g, menu, (((VIEW_W - WND_W) / 2) + WND_W) - 0x23, (VIEW_H - 6) - (menuH * 5));
                }
            }
            else
            {
                this._draw7(g);
            }
        }
    }
}
