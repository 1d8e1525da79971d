/*
 * Draws one frame of the sub-form by branching on type_. The branches are the character info
 * panels (resident, hire, customer, move, own info, farewell), the base summary with its side
 * menu, the building info and build confirm pages, and the auto-setting page; any other type goes
 * to _draw4. Each branch both paints and registers its hit areas through GameView.AddTouch during
 * the same pass, so a button is touchable only on frames where it is drawn. Layout comes from
 * VIEW_W, VIEW_H and WND_W, content from human_, ary1_, ary2_, mapchip_, chipModel_ and the shared
 * apdat_ tables and save_.ints flags. Animation comes from loopCounter_, draw_ and update_.
 */
namespace form {
    using data;
    using game;
    using kairo.unity.surface;
    using kairo.unity.ui;
    using kairo.unity.util;
    using surface;
    using StringUtil = kairo.unity.util.StringUtil;

    public partial class SubForm : MyFormBase {
        /// <summary>
        /// Every branch rebuilds its touch regions from scratch, so this must run on every frame
        /// the form is visible for its buttons to keep working. page_ selects a page or list entry,
        /// and loopCounter_ / 10 % 2 toggles between 0 and 1 every ten ticks to drive the blinking
        /// and bobbing sprites.
        /// </summary>
        private void _draw3(kairo.unity.ui.Graphics g) {
            // These six character views share one layout: a home panel, name rows, four equipment
            // slots, battle and specialty windows, then a type-specific title and hint.
            if (type_ == TYPE_RESIDENT_INFO || type_ == TYPE_EMPLOY || type_ == TYPE_CUSTOMER_INFO || type_ == TYPE_HIKKOSHI_RESIDENT || type_ == TYPE_OWN_INFO || type_ == TYPE_RESIDENT_OWAKARE_INFO) {
                string title = null;
                if (type_ == TYPE_RESIDENT_INFO) {
                    // The page counter shows only when ary1_ holds more than one entry. page_ is
                    // zero-based, so page_ 0 of 3 builds "1\t3", and the tab-joined pair fills the
                    // <0> and <1> placeholders.
                    if (ary1_.Size() > 1) {
                        title = StringUtil.Replace(MyFormBase.LT("住民情報 <0>/<1>"), (page_ + 1) + "\t" + ary1_.Size());
                    } else {
                        title = MyFormBase.LT("住民情報");
                    }
                }
                // Same counter rule as the resident title, applied to the customer/friend list.
                if (type_ == TYPE_CUSTOMER_INFO) {
                    if (ary1_.Size() > 1) {
                        title = StringUtil.Replace(MyFormBase.LT("フレンド情報 <0>/<1>"), (page_ + 1) + "\t" + ary1_.Size());
                    } else {
                        title = MyFormBase.LT("フレンド情報");
                    }
                }
                // Moving a resident has a plural counter form and a single-entry form, chosen the
                // same way.
                if (type_ == TYPE_HIKKOSHI_RESIDENT) {
                    if (ary1_.Size() > 1) {
                        title = StringUtil.Replace(MyFormBase.LT("だれを引っ越ししますか？？ <0>/<1>"), (page_ + 1) + "\t" + ary1_.Size());
                    } else {
                        title = MyFormBase.LT("引っ越しますか？");
                    }
                }
                // The own-info view has a single fixed title with no counter.
                if (type_ == TYPE_OWN_INFO) {
                    title = MyFormBase.LT("フレンド登録情報");
                }
                // The farewell title includes the counter unconditionally, without the Size() > 1
                // check used by the other types.
                if (type_ == TYPE_RESIDENT_OWAKARE_INFO) {
                    title = StringUtil.Replace(MyFormBase.LT("だれと別れますか？？ <0>/<1>"), (page_ + 1) + "\t" + ary1_.Size());
                }

                // Hire titles follow the same two-form rule. When no branch matches, title stays
                // null and DrawFullWindow receives null.
                if (type_ == TYPE_EMPLOY) {
                    if (ary1_.Size() > 1) {
                        title = StringUtil.Replace(MyFormBase.LT("だれを雇用しますか？ <0>/<1>"), (page_ + 1) + "\t" + ary1_.Size());
                    } else {
                        title = MyFormBase.LT("雇用しますか？");
                    }
                }

                // The returned rect is the title window; only rect[1] + rect[3] (its bottom edge)
                // is used below to position the body.
                int[] rect = DrawFullWindow(g, title, 101);
                // 本体
                int baseY = rect[1] + rect[3] + 3 + (VIEW_H + 22 - 240) / 2;
                // baseY starts 3 px under the title and adds half the leftover height of a
                // 240-tall block in VIEW_H + 22. baseX centres a 360-wide block and indents 40.
                // For example, VIEW_W 400 gives baseX = 20 + 40 = 60.
                int baseX = (VIEW_W - 360) / 2 + 40;
                int w1 = 100;
                int w2 = 60;
                // rect2 is the w1 x w2 (100 x 60) home panel. Everything in the home section is
                // placed relative to it.
                int[] rect2 = apdat_.DrawBuildBack(g, baseX, baseY, w1, w2, false, true);
                // With a home, the building is drawn clipped inside the panel, covered with a
                // tinted fill, and the character is drawn on top. Without a home, only the
                // character is drawn, centred.
                if (human_.home_ != null) {
                    // クリッピング(指定領域以外見えないようにする)
                    g.ClipRect(rect2[0] + 3, rect2[1] + 3, rect2[2] - 6, rect2[3] - 6, true);
                    // hx centres a 30-px footprint horizontally. hy sits 18 px below the panel's
                    // inner bottom edge, so the building is anchored low and the clip trims it.
                    int hx = rect2[0] + (rect2[2] - 30) / 2;
                    int hy = rect2[1] + rect2[3] - 15 - 3 + 18;
                    int frm = human_.home_.GetFrame();
                    apdat_.DrawBuilding(g, human_.home_, hx, hy, frm, 50);
                    // The tint fill is made in render mode 1 over the same inset rect as the clip.
                    // Mode 0 with 255 is restored before the clip is cleared, so later drawing is
                    // not affected.
                    g.SetRenderMode(1, 96, 159);
                    g.SetColor(115, 215, 255);
                    g.FillRect(rect2[0] + 3, rect2[1] + 3, rect2[2] - 6, rect2[3] - 6);
                    g.SetRenderMode(0, 255, 0);
                    g.ClearClip();
                    human_.Draw(g, rect2[0] + 16, rect2[1] + rect2[3] - 4, 21, 0, null);
                    // The patrol marker bobs 1 px because loopCounter_ / 10 % 2 alternates 0 and
                    // 1.
                    if (human_.IsRunPatrol())
                        apdat_.resCom_.seb[108].DrawFrame(g, rect2[0] + rect2[2] / 2, rect2[1] + 3 + loopCounter_ / 10 % 2, apdat_.resCom_.img, 1, -1);
                    // Only non-friend residents with a home get the home button. Touch 131172
                    // covers the whole panel, and a cursor sprite flips frames 0/1.
                    if (human_.friend_ == null) {
                        apdat_.resInterface_.seb[21].DrawFrame(g, rect2[0] + rect2[2] - 1 - 38, rect2[1] + rect2[3] - 1 - 14, apdat_.resInterface_.img, 0, -1);
                        GameView.AddTouch(g, 40, rect2[0], rect2[1], rect2[2], rect2[3], 131172, TouchOption.Create().Margin(0, 0, 0, 0));
                        apdat_.resInterface_.seb[78].DrawFrame(g, rect2[0] + rect2[2] - 5, rect2[1] + rect2[3] - 22, apdat_.resInterface_.img, loopCounter_ / 10 % 2, -1);
                    }
                } else {
                    // The homeless case draws the character at the panel's horizontal centre, 10
                    // px above its bottom.
                    human_.Draw(g, rect2[0] + rect2[2] / 2, rect2[1] + rect2[3] - 10, 21, 0, null);
                }

                // Friend badge. The rank number is placed right of sprite 90 using element 4 of
                // its first sprite frame minus 19. The cost number is drawn at the panel's
                // bottom-right corner.
                if (human_.friend_ != null) {
                    apdat_.resCom_.seb[90].DrawFrame(g, rect2[0] + 1, rect2[1] + 1 + 2, apdat_.resCom_.img, 0, -1);
                    int[] fr = apdat_.resCom_.seb[90].GetSprite(0, 0);
                    int fy = fr[4] - 19;
                    apdat_.DrawNumImage(g, 6, "", human_.GetRank(), "", rect2[0] + 1 + 29 + fy, rect2[1] + 1, 0, 2);
                    // DrawNumImage returns an x coordinate, and the icon is placed 52 px left of
                    // it, so the icon tracks the number's width.
                    int drawx = apdat_.DrawNumImage(g, 25, "", human_.GetFriendCost(), "", rect2[0] + rect2[2], rect2[1] + rect2[3], 0, 68);
                    apdat_.resCom_.seb[59].DrawFrame(g, drawx - 52, rect2[1] + rect2[3] - 8, apdat_.resCom_.img, 0, -1);
                }

                // The text column starts 12 px right of the home panel (baseX + 100 + 12) and is
                // 168 wide.
                int textY = baseY + 10;
                int textX = baseX + w1 + 12;
                int w5 = 168;
                // 背景
                g.SetColor(main.AppData.COLOR_WHITE);
                // Three 14-high backing bars 16 px apart sit behind the name, hobby and
                // personality rows. The render mode is reset straight after them.
                g.SetRenderMode(1, 128, 127);
                g.FillRect(textX, textY - 1, w5, 14);
                g.FillRect(textX, textY + 16 - 1, w5, 14);
                g.FillRect(textX, textY + 32 - 1, w5, 14);
                g.SetRenderMode(0, 255, 0);

                // Friends get a blinking sprite on the even half-period and no edit touch. Other
                // characters, except index 19, get an edit sprite and touch 131272 over all three
                // rows (46 px tall), plus a flipping cursor.
                if (human_.friend_ != null) {
                    if (loopCounter_ / 10 % 2 == 0) {
                        apdat_.resCom_.seb[KIGYOU_SKILL_LIST_STEP_X].DrawFrame(g, textX + 124, textY + 1, apdat_.resCom_.img, 0, -1);
                    }
                } else {
                    if (human_.characterIndex_ != 19) {
                        apdat_.resInterface_.seb[23].DrawFrame(g, textX + 124, textY - 1, apdat_.resInterface_.img, 0, -1);
                        GameView.AddTouch(g, 40, textX, textY, w5, 46, 131272, TouchOption.Create().Margin(0, 0, 0, 0));
                        apdat_.resInterface_.seb[78].DrawFrame(g, textX + 155, textY - 5, apdat_.resInterface_.img, loopCounter_ / 10 % 2, -1);
                    }
                }

                // 背景
                int w6 = 82;
                // The equipment grid has two columns, clo (text column) and acc (82 + 4 px to its
                // right). Its two rows start at hookY, just under the home panel, and at hookY +
                // buki + 1, which is 54 px lower.
                int buki = 53;
                int clo = textX;
                int acc = clo + w6 + 4;
                int hookY = baseY + w2;
                // && binds tighter than ||, so the friend test applies only to resident info.
                // Hire, customer, farewell and character 19 are always locked, while move and
                // own-info views stay editable.
                bool canEditEquip = !(type_ == TYPE_RESIDENT_INFO && human_.friend_ != null || type_ == TYPE_EMPLOY || type_ == TYPE_CUSTOMER_INFO || human_.characterIndex_ == 19 || type_ == TYPE_RESIDENT_OWAKARE_INFO);
                // Locked slots draw their background under render mode (0, 192, 63) and are
                // restored to (0, 255, 0) afterwards. All four slots repeat this bracket so locked
                // panels look different from editable ones.
                if (!canEditEquip) {
                    g.SetRenderMode(0, 192, 63);
                }
                rect = apdat_.DrawParamBack(g, clo, hookY);
                if (canEditEquip) {
                    // The flipping cursor sprite is drawn only on editable slots, 73 px into the
                    // panel.
                    apdat_.resInterface_.seb[78].DrawFrame(g, rect[0] + 73, rect[1], apdat_.resInterface_.img, loopCounter_ / 10 % 2, -1);
                }

                if (!canEditEquip) {
                    g.SetRenderMode(0, 255, 0);
                }

                // Slot 0 places its figure 10 px up by default. Bodies of size 2 or more use the
                // equip's own vertical offset instead.
                int offy = 0;
                if (human_.equip_[0] != null) {
                    offy = -10;
                    if (human_.equip_[0].GetBattleBodySize() >= 2) {
                        offy = human_.equip_[0].GetOffY();
                    }
                    // The clip starts at y = 0 and ends at the panel's inner bottom. The figure
                    // may therefore overflow above the panel but is cut at the sides and bottom.
                    g.ClipRect(rect[0] + 2, 0, rect[2] - 4, rect[1] + 2 + rect[3] - 4, true);
                    // The ClipRect(..., true) above is undone by PopClip here, so the gauges below
                    // are drawn unclipped.
                    human_.DrawHensin(g, rect[0] + rect[2] - rect[2] / 4, rect[1] + rect[3] + offy, 22, 0, false, 100);
                    g.PopClip();
                    // Three icon-plus-gauge rows, 7 px apart, use frames 0, 1 and 2 of sprite 167
                    // with the power, transform and skill speeds.
                    apdat_.resCom_.seb[167].DrawFrame(g, rect[0] + 8, rect[1] + 13, apdat_.resCom_.img, 0, -1);
                    apdat_.DrawSpeedGauge(g, rect[0] + 8 + 10, rect[1] + 13 + 1, human_.GetSpeedPower());
                    apdat_.resCom_.seb[167].DrawFrame(g, rect[0] + 8, rect[1] + 13 + 7, apdat_.resCom_.img, 1, -1);
                    apdat_.DrawSpeedGauge(g, rect[0] + 8 + 10, rect[1] + 13 + 7 + 1, human_.GetSpeedHenshin());
                    apdat_.resCom_.seb[167].DrawFrame(g, rect[0] + 8, rect[1] + 13 + 14, apdat_.resCom_.img, 2, -1);
                    apdat_.DrawSpeedGauge(g, rect[0] + 8 + 10, rect[1] + 13 + 14 + 1, human_.GetSpeedSkill());
                } else {
                    // An empty weapon slot shows a placeholder that bobs with update_ rather than
                    // loopCounter_.
                    apdat_.resInterface_.seb[46].DrawFrame(g, rect[0] + 29, rect[1] + 12 + update_ / 10 % 2, apdat_.resInterface_.img, 0, -1);
                }

                // Editable slots register touch 35 with ids 131072 to 131075 for slots 0 to 3.
                // Locked resident-info slots still register touch 53 with id 0, and other locked
                // views register nothing.
                if (canEditEquip) {
                    GameView.AddTouch(g, 35, rect[0], rect[1], rect[2], rect[3], 131072, TouchOption.Create().Margin(0, 0, 0, 0));
                } else {
                    if (type_ == TYPE_RESIDENT_INFO) {
                        GameView.AddTouch(g, 53, rect[0], rect[1], rect[2], rect[3], 0, TouchOption.Create().Margin(0, 0, 0, 0));
                    }
                }

                int offx2 = 9;
                if (kairo.unity.util.Language.English())
                    offx2 = 9;
                // Every slot labels its type name top-left with a shadow. offx2 ends up as 9
                // whatever the language.
                main.AppData.DrawStringShadow(g, EquipData.TYPE_NAME[0], rect[0] + 2, rect[1] + 2, kairo.unity.ui.Graphics.GetColorOfRGB(0, 0, 0), main.AppData.COLOR_WHITE, 1, offx2);
                // An equipped item shows its element frame at the bottom-left, its name
                // right-aligned at the bottom-right, and its rank badge. The badge moves 6 left
                // and 5 up outside Japanese.
                if (human_.equip_[0] != null) {
                    apdat_.resCom_.seb[25].DrawFrame(g, rect[0], rect[1] + rect[3] - 16, apdat_.resCom_.img, human_.equip_[0].equipData_.GetElement(), -1);
                    main.AppData.DrawString(g, human_.equip_[0].GetName(), rect[0] + rect[2] - 2, rect[1] + rect[3] - 2, kairo.unity.ui.Graphics.GetColorOfRGB(0, 0, 0), 68, 9);
                    if (kairo.unity.util.Language.Japanese()) {
                        apdat_.resCom_.seb[34].DrawFrame(g, rect[0] + 16, rect[1] + rect[3] - 12, apdat_.resCom_.img, human_.equip_[0].equipData_.rank_, -1);
                    } else {
                        apdat_.resCom_.seb[34].DrawFrame(g, rect[0] + 16 - 6, rect[1] + rect[3] - 12 - 5, apdat_.resCom_.img, human_.equip_[0].equipData_.rank_, -1);
                    }
                } else {
                    // An empty slot prints its placeholder text in red at the same bottom-right
                    // anchor.
                    main.AppData.DrawString(g, MyFormBase.LT("なし"), rect[0] + rect[2] - 2, rect[1] + rect[3] - 2, main.AppData.COLOR_RED, 68, 9);
                }

                if (!canEditEquip) {
                    g.SetRenderMode(0, 192, 63);
                }
                rect = apdat_.DrawParamBack(g, acc, hookY);
                if (canEditEquip) {
                    apdat_.resInterface_.seb[78].DrawFrame(g, rect[0] + 73, rect[1], apdat_.resInterface_.img, loopCounter_ / 10 % 2, -1);
                }

                if (!canEditEquip) {
                    g.SetRenderMode(0, 255, 0);
                }

                // Slot 1 holds a vehicle. Its display data comes from apdat_.vehicleData_ indexed
                // by the item's vehicle_ field, and veName keeps the placeholder text when the
                // slot is empty.
                Equip equip3 = human_.equip_[1];
                string veName = MyFormBase.LT("なし");
                if (equip3 != null) {
                    VehicleData vd = apdat_.vehicleData_[equip3.equipData_.vehicle_];
                    // The drawn unit id is the vehicle's seb_ plus 4. The sprite is clipped to the
                    // panel inset by 2 px on every side and then popped.
                    int unitId = vd.seb_ + 4;
                    g.ClipRect(rect[0] + 2, rect[1] + 2, rect[2] - 4, rect[3] - 4, true);
                    apdat_.DrawVehicle(g, rect[0] + rect[2] / 2 + 18, rect[1] + rect[3] - 18, unitId, 1);
                    g.PopClip();
                    veName = vd.name_;
                }

                if (canEditEquip) {
                    GameView.AddTouch(g, 35, rect[0], rect[1], rect[2], rect[3], 131073, TouchOption.Create().Margin(0, 0, 0, 0));
                } else {
                    if (type_ == TYPE_RESIDENT_INFO) {
                        GameView.AddTouch(g, 53, rect[0], rect[1], rect[2], rect[3], 0, TouchOption.Create().Margin(0, 0, 0, 0));
                    }
                }

                main.AppData.DrawStringShadow(g, EquipData.TYPE_NAME[1], rect[0] + 2, rect[1] + 2, kairo.unity.ui.Graphics.GetColorOfRGB(0, 0, 0), main.AppData.COLOR_WHITE, 1, offx2);
                main.AppData.DrawString(g, veName, rect[0] + rect[2] - 2, rect[1] + rect[3] - 2, kairo.unity.ui.Graphics.GetColorOfRGB(0, 0, 0), 68, 9);

                // The walk speed and range gauges sit in a translucent box drawn whether or not a
                // vehicle is equipped. rufix moves the gauges 14 px right in English.
                g.SetColor(main.AppData.COLOR_WHITE);
                g.SetRenderMode(1, 128, 127);
                g.FillRect(rect[0] + 2, rect[1] + 13, 43, 21);
                g.SetRenderMode(0, 255, 0);
                g.SetColor(main.AppData.COLOR_BLACK);
                int rufix = kairo.unity.util.Language.English() ? 14 : 0;
                main.AppData.DrawString(g, MyFormBase.LT("速さ"), rect[0] + 2, rect[1] + 13 + 1, main.AppData.COLOR_BLACK, 1, 10);
                apdat_.DrawWalkSpeedGauge(g, rect[0] + 24 + rufix, rect[1] + 13 + 1 + 1, human_.GetWalkSpeed());
                main.AppData.DrawString(g, MyFormBase.LT("距離"), rect[0] + 2, rect[1] + 13 + 1 + 10, main.AppData.COLOR_BLACK, 1, 10);
                apdat_.DrawWalkRangeGauge(g, rect[0] + 24 + rufix, rect[1] + 13 + 1 + 10 + 1, human_.GetWalkLength());

                if (!canEditEquip) {
                    g.SetRenderMode(0, 192, 63);
                }
                rect = apdat_.DrawParamBack(g, clo, hookY + buki + 1);
                if (canEditEquip) {
                    apdat_.resInterface_.seb[78].DrawFrame(g, rect[0] + 73, rect[1], apdat_.resInterface_.img, loopCounter_ / 10 % 2, -1);
                }

                if (!canEditEquip) {
                    g.SetRenderMode(0, 255, 0);
                }

                // Slot 2 (clothing) takes its image index from
                // clothData_[clothAccessory_].GetData(0) and its frame geometry from body sprite
                // 135, frame (0, 10). It is drawn at scale 250, 15 px lower when the item's type_
                // is 2.
                Equip equip4 = human_.equip_[2];
                string clName = MyFormBase.LT("なし");
                if (equip4 != null) {
                    clName = equip4.GetName();
                    int[] cf = apdat_.resBody_.seb[135].GetSprite(0, 10);
                    int ca = apdat_.clothData_[equip4.equipData_.clothAccessory_].GetData(0);
                    apdat_.DrawSebImageScale(g, rect[0] + rect[2] / 2, rect[1] + rect[3] / 2 + (equip4.equipData_.type_ == 2 ? 15 : 0), apdat_.resAccessary_.img[ca], cf, 250, null, null);
                }

                if (canEditEquip) {
                    GameView.AddTouch(g, 35, rect[0], rect[1], rect[2], rect[3], 131074, TouchOption.Create().Margin(0, 0, 0, 0));
                } else {
                    if (type_ == TYPE_RESIDENT_INFO) {
                        GameView.AddTouch(g, 53, rect[0], rect[1], rect[2], rect[3], 0, TouchOption.Create().Margin(0, 0, 0, 0));
                    }
                }

                main.AppData.DrawStringShadow(g, EquipData.TYPE_NAME[2], rect[0] + 2, rect[1] + 2, kairo.unity.ui.Graphics.GetColorOfRGB(0, 0, 0), main.AppData.COLOR_WHITE, 1, offx2);
                main.AppData.DrawString(g, clName, rect[0] + rect[2] - 2, rect[1] + rect[3] - 2, kairo.unity.ui.Graphics.GetColorOfRGB(0, 0, 0), 68, 9);

                if (!canEditEquip) {
                    g.SetRenderMode(0, 192, 63);
                }
                rect = apdat_.DrawParamBack(g, acc, hookY + buki + 1);
                if (canEditEquip) {
                    apdat_.resInterface_.seb[78].DrawFrame(g, rect[0] + 73, rect[1], apdat_.resInterface_.img, loopCounter_ / 10 % 2, -1);
                }

                if (!canEditEquip) {
                    g.SetRenderMode(0, 255, 0);
                }

                // Slot 3 repeats the clothing drawing for the accessory item.
                Equip equip5 = human_.equip_[3];
                string adName = MyFormBase.LT("なし");
                if (equip5 != null) {
                    adName = equip5.GetName();
                    int[] adf = apdat_.resBody_.seb[135].GetSprite(0, 10);
                    int ad = apdat_.clothData_[equip5.equipData_.clothAccessory_].GetData(0);
                    apdat_.DrawSebImageScale(g, rect[0] + rect[2] / 2, rect[1] + rect[3] / 2 + (equip5.equipData_.type_ == 2 ? 15 : 0), apdat_.resAccessary_.img[ad], adf, 250, null, null);
                }

                if (canEditEquip) {
                    GameView.AddTouch(g, 35, rect[0], rect[1], rect[2], rect[3], 131075, TouchOption.Create().Margin(0, 0, 0, 0));
                } else {
                    if (type_ == TYPE_RESIDENT_INFO) {
                        GameView.AddTouch(g, 53, rect[0], rect[1], rect[2], rect[3], 0, TouchOption.Create().Margin(0, 0, 0, 0));
                    }
                }

                main.AppData.DrawStringShadow(g, EquipData.TYPE_NAME[3], rect[0] + 2, rect[1] + 2, kairo.unity.ui.Graphics.GetColorOfRGB(0, 0, 0), main.AppData.COLOR_WHITE, 1, offx2);
                main.AppData.DrawString(g, adName, rect[0] + rect[2] - 2, rect[1] + rect[3] - 2, kairo.unity.ui.Graphics.GetColorOfRGB(0, 0, 0), 68, 9);

                // 名前等

                g.SetColor(73, 157, 216);
                // Row labels are drawn in blue at textX + 10 on rows 0, 16 and 32, and values at
                // textX + 40.
                g.DrawString(MyFormBase.LF("8,-8,+2"), MyFormBase.LT("名前"), textX + 10, textY, 1);
                g.DrawString(MyFormBase.LF("8,-8,+2"), MyFormBase.LT("趣味"), textX + 10, textY + 16, 1);
                g.DrawString(MyFormBase.LF("8,-8,+2"), MyFormBase.LT("個性"), textX + 10, textY + 32, 1);
                g.SetColor(main.AppData.COLOR_BLACK);

                // In English, values move 4 px right and 1 px down and use size 10 instead of 12.
                int isEnglishOffsetX = kairo.unity.util.Language.English() ? 4 : 0;
                int isEnglishSize = 12;
                int isEnglishOffsetY = 0;
                if (kairo.unity.util.Language.English()) {
                    isEnglishSize = 10;
                    isEnglishOffsetY = 1;
                }

                main.AppData.DrawStringShadow(g, human_.GetName(), textX + 40 + isEnglishOffsetX, textY + isEnglishOffsetY, main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 1, isEnglishSize);
                // The hobby row shows an icon frame from sprite 213 (indexed by the hobby's icon_)
                // rather than text.
                apdat_.resCom_.seb[213].DrawFrame(g, textX + 40 + isEnglishOffsetX, textY + 16 - 1, apdat_.resCom_.img, human_.GetSyumi().icon_, -1);
                main.AppData.DrawStringShadow(g, human_.GetKosei().name_, textX + 40 + isEnglishOffsetX, textY + 32 + isEnglishOffsetY, main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, 1, isEnglishSize);

                // 戦闘
                int windowX = baseX;
                // The battle window is w1 wide and 72 tall, directly under the home panel. It is
                // drawn in render mode (0, 128, 127), then the mode is reset.
                g.SetRenderMode(0, 128, 127);
                rect = apdat_.DrawWindow00(g, windowX, baseY + w2 + 1, w1, 72, Graphics.GetColorOfRGB(93, 138, 249), main.AppData.COLOR_WHITE, Graphics.GetColorOfRGB(233, 255, 253));
                g.SetRenderMode(0, 255, 0);

                // textY is reused for the window's contents, 8 px under its top.
                textY = rect[1] + 8;

                // Four battle parameters on rows 15 px apart: icon frame i of sprite 164, label
                // frame i of sprite 132, and the value right-aligned 6 px inside the window. Icons
                // and labels shift left 2 and 7 px in English.
                for (int i = 0; i < 4; i++) {
                    apdat_.resCom_.seb[164].DrawFrame(g, rect[0] + 6 + (kairo.unity.util.Language.English() ? (-2) : (0)), textY + 15 * i, apdat_.resCom_.img, i, -1);
                    apdat_.resCom_.seb[132].DrawFrame(g, rect[0] + 6 + 12 + (kairo.unity.util.Language.English() ? (-7) : (0)), textY + 15 * i - 1, apdat_.resCom_.img, i, -1);
                    apdat_.DrawNumImage(g, 20, "", human_.GetParamBattle(i), "", rect[0] + rect[2] - 6, textY + 15 * i, 0, 4);
                }

                // 得意
                g.SetRenderMode(0, 128, 127);
                // The specialty window (34 tall) starts 1 px below the battle window's bottom.
                rect = apdat_.DrawWindow00(g, windowX, rect[1] + rect[3] + 1, w1, 34, Graphics.GetColorOfRGB(101, 23, 0), main.AppData.COLOR_WHITE, Graphics.GetColorOfRGB(240, 230, 181));
                g.SetRenderMode(0, 255, 0);

                // Japanese fits label, icon and sprite 133 on one row. Other languages raise the
                // row to +4 and centre sprite 133 frame tokui_ + 10 one line below.
                if (kairo.unity.util.Language.Japanese()) {
                    textY = rect[1] + 11;
                    main.AppData.DrawStringBold(g, MyFormBase.LT("得意"), rect[0] + 6, textY + 1, main.AppData.COLOR_WHITE, main.AppData.COLOR_BLACK, 1, 10, false);
                    apdat_.resCom_.seb[GUIDE_BOOK_LIST_H].DrawFrame(g, rect[0] + 47, textY, apdat_.resCom_.img, human_.GetSyumi().tokui_, -1);
                    apdat_.resCom_.seb[133].DrawFrame(g, rect[0] + 57, textY - 1, apdat_.resCom_.img, human_.GetSyumi().tokui_, -1);
                } else {
                    textY = rect[1] + 4;
                    main.AppData.DrawStringBold(g, MyFormBase.LT("得意"), rect[0] + 6, textY + 1, main.AppData.COLOR_WHITE, main.AppData.COLOR_BLACK, 1, 10, false);
                    apdat_.resCom_.seb[GUIDE_BOOK_LIST_H].DrawFrame(g, rect[0] + 47, textY, apdat_.resCom_.img, human_.GetSyumi().tokui_, -1);
                    apdat_.resCom_.seb[133].DrawFrame(g, rect[0] + rect[2] / 2, textY + 14, apdat_.resCom_.img, human_.GetSyumi().tokui_ + 10, -1);
                }

                // Page arrows appear only with more than one entry. loopCounter_ % 20 / 5 cycles 0
                // to 3, pushing the left arrow left and the right arrow right, and the arrows use
                // touch ids 16 and 18.
                if (ary1_ != null && ary1_.Size() > 1) {
                    int touchLeftX1 = (VIEW_W - WND_W) / 2 + 50;
                    int touchRightX2 = (VIEW_W - WND_W) / 2 + WND_W - 50;
                    int touchBtnY3 = 70;
                    GameView.AddTouch(g, 34, touchLeftX1 - loopCounter_ % 20 / 5, touchBtnY3, apdat_.resInterface_.seb[7], 0, 16, TouchOption.Create(4).Margin(20, 20, 20, 20));
                    GameView.AddTouch(g, 34, touchRightX2 + loopCounter_ % 20 / 5, touchBtnY3, apdat_.resInterface_.seb[7], 1, 18, TouchOption.Create(4).Margin(20, 20, 20, 20));
                }

                // メインメニュー
                if (type_ == TYPE_RESIDENT_INFO && human_.characterIndex_ != 19) {
                    int i_w = 36;
                    int i_h = 36;
                    int[] menu = {-1, -1, -1, -1, 3};
                    // The right column menu holds one visible item (3) in the last of five 36-px
                    // cells, so its top is VIEW_H - 6 - 180.
                    apdat_.DrawMainMenu(g, menu, (VIEW_W - WND_W) / 2 + WND_W - i_w + 1, VIEW_H - 6 - i_h * 5);
                    // The left menu with three items is added only when apdat_.currentStage_ is
                    // null.
                    if (apdat_.currentStage_ == null) {
                        int[] menu2 = {-1, -1, 43, 26, 44};
                        apdat_.DrawMainMenu(g, menu2, (VIEW_W - WND_W) / 2, VIEW_H - 6 - i_h * 5);
                    }
                }

                // Character 19 gets the right column menu only.
                if (type_ == TYPE_RESIDENT_INFO && human_.characterIndex_ == 19) {
                    int i_w = 36;
                    int i_h = 36;
                    int[] menu = {-1, -1, -1, -1, 3};
                    apdat_.DrawMainMenu(g, menu, (VIEW_W - WND_W) / 2 + WND_W - i_w + 1, VIEW_H - 6 - i_h * 5);
                }

                // The hint depends on the type and, for customer and resident views, on whether
                // the character is a friend. Hire views get no hint.
                string hint = null;
                if (type_ == TYPE_CUSTOMER_INFO && human_.friend_ == null) {
                    hint = MyFormBase.LT("買い物客が訪れました");
                } else if (type_ == TYPE_CUSTOMER_INFO && human_.friend_ != null) {
                    hint = MyFormBase.LT("ﾌﾚﾝﾄﾞが街に訪れてくれました");
                } else if (type_ == TYPE_RESIDENT_INFO && human_.friend_ == null) {
                    hint = MyFormBase.LT("装備の変更、服装、名前の変更ができます");
                } else if (type_ == TYPE_RESIDENT_INFO && human_.friend_ != null) {
                    hint = MyFormBase.LT("ﾌﾚﾝﾄﾞの装備は変更できません");
                } else if (type_ == TYPE_HIKKOSHI_RESIDENT) {
                    hint = MyFormBase.LT("決定ボタンで引っ越しします");
                } else if (type_ == TYPE_OWN_INFO) {
                    hint = MyFormBase.LT("ﾌﾚﾝﾄﾞから見える情報です");
                } else if (type_ == TYPE_RESIDENT_OWAKARE_INFO) {
                    hint = MyFormBase.LT("決定ボタンで隊員とお別れします");
                }

                // 趣味タブ
                if (type_ == TYPE_EMPLOY) {
                    // Hire view: hobby tabs along the bottom edge, 14 tall, starting at (VIEW_W -
                    // 312) / 2.
                    int by1 = 312;
                    int by2 = 14;
                    int tabW = 40;
                    int w7 = tabW - 1;
                    int baseX3 = (VIEW_W - by1) / 2;
                    int baseY3 = VIEW_H - by2;

                    // Tabs step by w7 = 39 while each is 40 wide, so neighbours overlap by 1 px.
                    // The tab for the character's current hobby is raised 2 px.
                    for (int i = 0; i < apdat_.syumiData_.Length; i++) {
                        int tabOffY = 0;
                        if (human_.syumi_ == i) {
                            tabOffY = -2;
                        }

                        int[] xywh = apdat_.FillCaption2(g, baseX3, baseY3 + tabOffY, tabW, by2, Graphics.GetColorOfRGB(52, 47, 142), Graphics.GetColorOfRGB(142, 138, 222));
                        apdat_.resCom_.seb[213].DrawFrame(g, baseX3 + 1, baseY3 + 1 + tabOffY, apdat_.resCom_.img, apdat_.syumiData_[i].icon_ + 10, -1);
                        // The count uses number image 21, or 22 when the selected tab's visit list
                        // has reached GetNinzuuMax(). Unselected tabs always use 21.
                        int numimg = 21;
                        // 満員の場合、赤くする
                        if (human_.syumi_ == i && apdat_.GetVisitFriendResidentList(apdat_.syumiData_[i].id_).Size() >= apdat_.syumiData_[i].GetNinzuuMax()) {
                            numimg = 22;
                        }
                        // The visitor count comes from GetVisitFriendResidentList(id_).Size() with
                        // the NUM_NIN suffix, right-aligned inside the tab.
                        apdat_.DrawNumImage(g, numimg, "", apdat_.GetVisitFriendResidentList(apdat_.syumiData_[i].id_).Size(), main.AppData.NUM_NIN, xywh[0] + xywh[2] - 1, xywh[1] + 2, 0, 4);
                        // A full, selected tab also blinks frame 4 of sprite 61 above the tab on
                        // even half-periods.
                        if (human_.syumi_ == i && loopCounter_ / 10 % 2 == 0 && apdat_.GetVisitFriendResidentList(apdat_.syumiData_[i].id_).Size() >= apdat_.syumiData_[i].GetNinzuuMax()) {
                            apdat_.resCom_.seb[61].DrawFrame(g, xywh[0] + xywh[2] / 2, xywh[1] - 14, apdat_.resCom_.img, 4, -1);
                        }

                        baseX3 = baseX3 + w7;
                    }
                }

                // A friend in the resident view gets the hint blinking in red via draw_. Every
                // other hint is drawn steadily in black, in a 280-wide box centred on WND_W / 2.
                if (type_ == TYPE_RESIDENT_INFO && human_.friend_ != null) {
                    if (hint != null) {
                        if (draw_ / 10 % 2 == 0) {
                            kairo.unity.ui.TextLayout.Draw(g, hint, (float) (WND_W / 2 - 140), VIEW_H - 22, 280, 18, main.AppData.COLOR_RED, 0, 34);
                        }
                    }
                } else if (hint != null) {
                    kairo.unity.ui.TextLayout.Draw(g, hint, (float) (WND_W / 2 - 140), VIEW_H - 22, 280, 18, main.AppData.COLOR_BLACK, 0, 34);
                }
            } else if (type_ == TYPE_KICHI) {
                // 黒
                g.SetColor(main.AppData.COLOR_BLACK);
                // Base summary view. It clears to black, then draws the event background chosen by
                // eventIds_[0], anchored at bottom-centre.
                g.FillRect(0, 0, VIEW_W, VIEW_H);
                // 背景
                int mtype = eventIds_[0];
                this.resEvents_[mtype].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H, this.resEvents_[mtype].img, 0, -1);
                // DrawFullTitle's result is assigned to rect, but the layout below uses its own
                // fixed baseY instead.
                int[] rect = DrawFullTitle(g, MyFormBase.LT("秘密基地"), 100);

                // The summary panel is 140 x 156. baseY starts at 38 and is raised when the panel
                // would reach the footer line VIEW_H - 22.
                int windowH = 156;
                int windowW = 140;

                int baseX = (VIEW_W - 360) / 2 + 48;
                int eqCnt = 2;

                int baseY = 38;
                // Example: with VIEW_H 200, 38 + 156 = 194 ≥ 178, so baseY drops by 16 to 22.
                if (baseY + windowH >= VIEW_H - 22) {
                    baseY -= baseY + windowH - (VIEW_H - 22);
                }

                // The panel's inner rect2 gets an 18-px header strip and a 95-px body strip below
                // it.
                int[] rect2 = apdat_.FillCaption2(g, baseX, baseY, windowW, windowH, Graphics.GetColorOfRGB(79, 128, 78), Graphics.GetColorOfRGB(114, 200, 112));
                g.SetColor(135, 255, KICHI_SOUBI_LIST_W);
                g.FillRect(rect2[0] + 3, rect2[1] + 2, rect2[2] - 6, 18);
                g.SetColor(104, 126, 101);
                g.FillRect(rect2[0] + 3, rect2[1] + 2 + 18 + 1, rect2[2] - 6, 95);
                g.SetColor(main.AppData.COLOR_BLACK);
                g.DrawString(MyFormBase.LT("全体情報"), rect2[0] + rect2[2] / 2, rect2[1] + 4, 2);

                // Labels run down the left in rows 14 px apart starting 26 px below the top. Two
                // of the rows use icons (sprites 92 and 50) instead of text.
                main.AppData.DrawString(g, MyFormBase.LT("次のﾗﾝｸまで"), rect2[0] + 6, rect2[1] + 18 + 8, main.AppData.COLOR_WHITE, 1, 9);
                apdat_.resCom_.seb[92].DrawFrame(g, rect2[0] + 6, rect2[1] + 18 + 22 - 3, apdat_.resCom_.img, 0, -1);
                apdat_.resCom_.seb[50].DrawFrame(g, rect2[0] + 6, rect2[1] + 18 + 36 - 4, apdat_.resCom_.img, 0, -1);
                main.AppData.DrawString(g, MyFormBase.LT("隊員の数"), rect2[0] + 6, rect2[1] + 18 + 50, main.AppData.COLOR_WHITE, 1, 9);
                main.AppData.DrawString(g, MyFormBase.LT("施設の数"), rect2[0] + 6, rect2[1] + 18 + 64, main.AppData.COLOR_WHITE, 1, 9);
                main.AppData.DrawString(g, MyFormBase.LT("最大ﾌﾚﾝﾄﾞ滞在数"), rect2[0] + 6, rect2[1] + 18 + 78, main.AppData.COLOR_WHITE, 1, 9);
                // 情報
                string s = "";
                // Remaining experience is GetNextExp() minus save_.ints[22], comma separated and
                // right-aligned.
                s = StringUtil.Replace(MyFormBase.LT("ｱﾄ <0>"), main.AppData.CommaSeparate(apdat_.GetNextExp() - apdat_.save_.ints[22]));
                main.AppData.DrawString(g, s, rect2[0] + rect2[2] - 6, rect2[1] + 18 + 8, main.AppData.COLOR_WHITE, 4, 9);
                // Money and research points are shown as "value/max" strings built from the same
                // placeholder pattern.
                s = kairo.unity.util.StringUtil.Replace("<0>/<1>", main.AppData.CommaSeparate(apdat_.GetMoney()) + "\t" + main.AppData.CommaSeparate(apdat_.GetMoneyMax()));
                main.AppData.DrawString(g, s, rect2[0] + rect2[2] - 6, rect2[1] + 18 + 22, main.AppData.COLOR_WHITE, 4, 9);
                s = kairo.unity.util.StringUtil.Replace("<0>/<1>", apdat_.GetResearchPoint() + "\t" + apdat_.GetResearchPointMax());
                main.AppData.DrawString(g, s, rect2[0] + rect2[2] - 6, rect2[1] + 18 + 36, main.AppData.COLOR_WHITE, 4, 9);
                s = kairo.unity.util.StringUtil.Replace(MyFormBase.LT("<0>人"), java.lang.JString.ValueOf(apdat_.GetResidentList().Size()));
                main.AppData.DrawString(g, s, rect2[0] + rect2[2] - 6, rect2[1] + 18 + 50, main.AppData.COLOR_WHITE, 4, 9);
                s = kairo.unity.util.StringUtil.Replace(MyFormBase.LT("<0>個"), java.lang.JString.ValueOf(apdat_.GetBuildingList().Size()));
                main.AppData.DrawString(g, s, rect2[0] + rect2[2] - 6, rect2[1] + 18 + 64, main.AppData.COLOR_WHITE, 4, 9);
                // The last row is the sum of level_ over every non-null syumiData_ entry.
                int total = 0;
                for (int i = 0; i < apdat_.syumiData_.Length; i++) {
                    if (apdat_.syumiData_[i] == null)
                        continue;
                    total = total + apdat_.syumiData_[i].level_;
                }

                s = kairo.unity.util.StringUtil.Replace(MyFormBase.LT("<0>人"), java.lang.JString.ValueOf(total));
                main.AppData.DrawString(g, s, rect2[0] + rect2[2] - 6, rect2[1] + 18 + 78, main.AppData.COLOR_WHITE, 4, 9);

                // The details button is 120 x 32, centred near the panel's bottom, with touch
                // 131072.
                int iw = 120;
                int i_h = 32;
                // 詳細を見る
                rect2 = apdat_.DrawCommandButton01(g, MyFormBase.LT("詳細を見る"), rect2[0] + (rect2[2] - iw) / 2, rect2[1] + rect2[3] - i_h - 6, iw, i_h);
                GameView.AddTouch(g, 35, rect2[0], rect2[1], rect2[2], rect2[3], 131072, TouchOption.Create().Margin(0, 0, 0, 0));
                // メニュー
                int fw = 120;
                // Side menu buttons are 120 x 48, stacked 54 px apart to the right of the panel.
                // The txts entries line up with loop index i.
                int f_h = 48;
                string[] txts = new string[3];
                txts[0] = MyFormBase.LT("研究開発");
                txts[1] = MyFormBase.LT("お助けコマンド\nを変更する");
                txts[2] = MyFormBase.LT("パトロール");

                // eqCnt + 1 gives three iterations, one for each txts entry.
                for (int i = 0; i < eqCnt + 1; i++) {
                    bool new_flag = false;

                    int x2 = baseX + windowW + 4;
                    int y2 = baseY + (f_h + 6) * i;
                    apdat_.resInterface_.seb[12].DrawFrame(g, x2, y2, apdat_.resInterface_.img, 0, -1);
                    // shinkin starts true. Entries 0 and 2 clear it when their unlock bit in
                    // save_.ints[6] is missing, and entry 1 is never locked.
                    bool shinkin = true;
                    if (i == 0) {
                        // Entry 0 is locked unless bit 4 is set. Its new badge comes from missing
                        // bits 0x8000, or 0x80000 at rank 3 and above, or from the lists checked
                        // below.
                        if (!BitUtil.Check(apdat_.save_.ints[6], 4)) {
                            shinkin = false;
                        }
                        if (!BitUtil.Check(apdat_.save_.ints[6], 0x8000)) {
                            new_flag = true;
                        }
                        if (apdat_.GetRank() >= 3 && !BitUtil.Check(apdat_.save_.ints[6], 0x80000)) {
                            new_flag = true;
                        }
                        // Once bit 0x40 is set, any company in GetBaisyuusakiList() with new_ sets
                        // the badge; the scan stops at the first hit.
                        if (BitUtil.Check(apdat_.save_.ints[6], 0x40)) {
                            java.util.Vector<data.CompanyData> v = GetBaisyuusakiList();
                            for (int idx = 0; idx < v.Size(); idx++) {
                                data.CompanyData com = v.ElementAt(idx);
                                if (com.new_) {
                                    new_flag = true;
                                    break;
                                }
                            }
                        }

                        // Once bit 128 is set, a missing 0x40000 bit sets the badge. So does any
                        // equipData_ entry with state_ 1, type_ 2 or 3, and new_.
                        if (BitUtil.Check(apdat_.save_.ints[6], 128)) {
                            if (!BitUtil.Check(apdat_.save_.ints[6], 0x40000)) {
                                new_flag = true;
                            }

                            for (int idx = 0; idx < apdat_.equipData_.Length; idx++) {
                                if (apdat_.equipData_[idx] == null) {
                                    continue;
                                }
                                if (apdat_.equipData_[idx].state_ != 1) {
                                    continue;
                                }
                                if (apdat_.equipData_[idx].type_ != 2 && apdat_.equipData_[idx].type_ != 3) {
                                    continue;
                                }
                                total++;
                                if (apdat_.equipData_[idx].new_) {
                                    new_flag = true;
                                }
                            }
                        }
                    }

                    // Entry 1 resets new_flag and sets it only when some kichiEquipData_ entry
                    // with state_ 1 is new.
                    if (i == 1) {
                        new_flag = false;
                        for (int idx = 0; idx < apdat_.kichiEquipData_.Length; idx++) {
                            if (apdat_.kichiEquipData_[idx] == null) {
                                continue;
                            }
                            if (apdat_.kichiEquipData_[idx].state_ != 1) {
                                continue;
                            }
                            if (apdat_.kichiEquipData_[idx].new_) {
                                new_flag = true;
                                break;
                            }
                        }
                    }

                    // Entry 2 is locked unless bit 16 is set. When unlocked, a missing 0x100000
                    // bit sets the badge.
                    if (i == 2) {
                        if (!BitUtil.Check(apdat_.save_.ints[6], 16)) {
                            shinkin = false;
                        }
                        if (shinkin) {
                            if (!BitUtil.Check(apdat_.save_.ints[6], 0x100000)) {
                                new_flag = true;
                            }

                            // Teams with state_ other than 0 count as active, and those whose
                            // IsRunPatrol() is true also count as running. The result is drawn as
                            // "run/active" in yellow over the button.
                            int active = 0;
                            int run = 0;
                            for (int idx = 0; idx < apdat_.teamPatrolData_.Length; idx++) {
                                if (apdat_.teamPatrolData_[idx] == null) {
                                    continue;
                                }
                                if (apdat_.teamPatrolData_[idx].state_ == 0) {
                                    continue;
                                }
                                active++;
                                if (apdat_.teamPatrolData_[idx].IsRunPatrol()) {
                                    run++;
                                }
                            }

                            string s6 = kairo.unity.util.StringUtil.Replace(MyFormBase.LT("出動  <0>/<1>件"), run + "\t" + active);
                            kairo.unity.ui.TextLayout.Draw(g, s6, x2, y2, fw - 4, f_h - 4, Graphics.GetColorOfRGB(255, 255, 0), 0, 68);
                        }
                    }

                    // Unlocked buttons show icon frame i and the title. Non-Japanese text uses a
                    // 4-px narrower box and a different layout flag.
                    string title = txts[i];
                    if (shinkin) {
                        apdat_.resInterface_.seb[42].DrawFrame(g, x2 + 3, y2 + 12, apdat_.resInterface_.img, i, -1);
                        if (kairo.unity.util.Language.Japanese()) {
                            kairo.unity.ui.TextLayout.Draw(g, title, x2 + 30, y2, fw - 30, f_h, main.AppData.COLOR_WHITE, 0, 34);
                        } else {
                            kairo.unity.ui.TextLayout.Draw(g, title, x2 + 30, y2, fw - 34, f_h, main.AppData.COLOR_WHITE, 4, 34);
                        }
                    }
                    // Guidance markers are drawn from yuudouTextData_ entries 16 and 17 for entry
                    // 0 and entry 18 for entry 1. They sit half a details-button height (16 px)
                    // down.
                    if (i == 0) {
                        if (apdat_.yuudouTextData_[16].state_ == 1) {
                            apdat_.resCom_.seb[1].Draw(g, x2, y2 + i_h / 2, apdat_.resCom_.img, -1);
                        }
                        if (apdat_.yuudouTextData_[17].state_ == 1) {
                            apdat_.resCom_.seb[1].Draw(g, x2, y2 + i_h / 2, apdat_.resCom_.img, -1);
                        }
                    }
                    if (i == 1) {
                        if (apdat_.yuudouTextData_[18].state_ == 1) {
                            apdat_.resCom_.seb[1].Draw(g, x2, y2 + i_h / 2, apdat_.resCom_.img, -1);
                        }
                    }

                    // Locked buttons overwrite title with the unlock caption, add sprite 99, and
                    // register no touch.
                    if (!shinkin) {
                        // 解放
                        title = MyFormBase.LT("隊員7人で解放");
                        kairo.unity.ui.TextLayout.Draw(g, title, x2 + 24, y2, fw - 28, f_h, main.AppData.COLOR_WHITE, 0, 34);
                        apdat_.resCom_.seb[99].DrawFrame(g, x2 + 3, y2 + 10, apdat_.resCom_.img, 0, -1);
                    } else {
                        // Unlocked ids are 131072 | (i + 1). The low bits of 131072 are zero, so
                        // this gives 131073, 131074 and 131075.
                        GameView.AddTouch(g, 35, x2, y2, fw, f_h, 131072 | (i + 1), TouchOption.Create().Margin(0, 0, 0, 0));
                        if (new_flag) {
                            apdat_.resCom_.seb[49].DrawFrame(g, x2 - 2, y2 - 4, apdat_.resCom_.img, loopCounter_ / 10 % 2, -1);
                        }
                    }
                }

                // The chat button appears only after event 403 and only in Japanese. Its touch
                // 132072 uses option 256 and a 10-px margin.
                if (apdat_.CheckAlreadyEvent(403) && kairo.unity.util.Language.Japanese()) {
                    int[] pm = apdat_.FillCaption3(g, (VIEW_W - 212) / 2, VIEW_H - 22, 212, 20, kairo.unity.ui.Graphics.GetColorOfRGB(70, 73, 119), kairo.unity.ui.Graphics.GetColorOfRGB(131, 211, 219), kairo.unity.ui.Graphics.GetColorOfRGB(235, 253, 254));
                    TextLayout.Draw(g, MyFormBase.LT("チャットでフレンド募集"), pm[0], pm[1], pm[2], pm[3], main.AppData.COLOR_BLACK, 0, 34);
                    GameView.AddTouch(g, 2, pm[0], pm[1], pm[2], pm[3], 132072, TouchOption.Create(256).Margin(10, 10, 10, 10));
                }
            } else if (type_ == TYPE_BUILD_INFO || type_ == TYPE_BUILD_CONFIRM || type_ == TYPE_BUILD_INFO2) {
                // Only the build confirm page draws the event background and a titled header. The
                // second info page draws a header with a null title, and plain building info draws
                // none.
                if (type_ == TYPE_BUILD_CONFIRM) {
                    int mType = eventIds_[0];
                    this.resEvents_[mType].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H, this.resEvents_[mType].img, 0, -1);
                    DrawFullTitle(g, MyFormBase.LT("建築する施設の確認"), 100);
                }

                if (type_ == TYPE_BUILD_INFO2) {
                    DrawFullTitle(g, null, 100);
                }

                // b3 is null when there is no map chip or the chip holds no building, and many
                // later checks depend on that.
                game.Building b3 = null;
                if (mapchip_ != null) {
                    b3 = mapchip_.GetBuilding();
                }
                string title = MyFormBase.LT("施設情報");

                // A residence (chipModel_.type_ 16) with a resident titles the page with the
                // resident's name.
                if (mapchip_ != null && b3 != null && chipModel_.type_ == 16 && b3.resident_ != null) {
                    title = StringUtil.Replace(MyFormBase.LT("<co=0,0,255><0>さんの住居</co>"), b3.resident_.GetName());
                }

                int offsetY = 0;
                int hoohoColor = kairo.unity.ui.Graphics.GetColorOfRGB(250, 245, 226);
                int waku1Color = kairo.unity.ui.Graphics.GetColorOfRGB(255, 249, 134);

                // Confirm and the second info page use green colours and sit 12 px lower.
                if (type_ == TYPE_BUILD_CONFIRM || type_ == TYPE_BUILD_INFO2) {
                    hoohoColor = kairo.unity.ui.Graphics.GetColorOfRGB(198, 243, 214);
                    waku1Color = kairo.unity.ui.Graphics.GetColorOfRGB(43, 196, 91);
                    offsetY = 12;
                }

                // 背景
                int by1 = 26;
                int by2 = 158;
                int baseX = (VIEW_W - 256) / 2;
                // The header window (26 tall) and body window (158 tall, starting 18 lower)
                // overlap by 8 px.
                int baseY = (VIEW_H - 176) / 2 + offsetY;
                apdat_.DrawWindow01(g, (VIEW_W - 256) / 2, (VIEW_H - 176) / 2 + offsetY, 256, by1, main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, hoohoColor, waku1Color);
                apdat_.DrawWindow01(g, (VIEW_W - 256) / 2, (VIEW_H - 176) / 2 + 18 + offsetY, 256, by2, main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, hoohoColor, waku1Color);
                // 見出し
                kairo.unity.ui.TextLayout.Draw(g, title, baseX, baseY + 4, 256, 12, main.AppData.COLOR_BLACK, 0, 2);
                // rect is the 224-wide content box (256 - 32), 114 tall. Page content, footer
                // buttons and scroll arrows are all placed from it.
                int[] rect = apdat_.DrawBoxCaption2(g, baseX + 16, baseY + 22, 256 - 32, 114, kairo.unity.ui.Graphics.GetColorOfRGB(128, 64, 0), kairo.unity.ui.Graphics.GetColorOfRGB(255, 216, 176));
                // ボタン
                if (ary2_ != null && ary2_.Size() > 0) {

                    // Left and right arrows use touch ids 16 and 18 and appear only when ary2_ has
                    // entries. They oscillate outward like the character-view arrows.
                    int w4 = (VIEW_W - WND_W) / 2 + 50;
                    int w5 = (VIEW_W - WND_W) / 2 + WND_W - 50;
                    GameView.AddTouch(g, 34, w4 - loopCounter_ % 20 / 5, VIEW_H / 2 - 20, apdat_.resInterface_.seb[7], 0, 16, TouchOption.Create(2).Margin(20, 20, 20, 20));
                    GameView.AddTouch(g, 34, w5 + loopCounter_ % 20 / 5, VIEW_H / 2 - 20, apdat_.resInterface_.seb[7], 1, 18, TouchOption.Create(2).Margin(20, 20, 20, 20));
                }

                // Page 0 shows a building preview, name and parameters, a description box, and for
                // residences a goods row.
                if (page_ == 0) {
                    int w2 = 80;
                    int w3 = 62;
                    baseY = rect[1] + 3;
                    baseX = rect[0] + 5;
                    int[] backRect = apdat_.DrawBuildBack(g, baseX, baseY, w2, w3, false, true);
                    // By default the preview is centred at scale 50. A sizeHeight_ of 1 anchors it
                    // at the box's middle and a sizeHeight_ of 2 near its bottom, both at scale
                    // 100.
                    int hx1 = 30;
                    int hy1 = 15;
                    int hmx1 = backRect[0] + backRect[2] / 2 - hx1 / 2;
                    int hmy1 = backRect[1] + backRect[3] - hy1 - 3 + 12;
                    int scale = 50;
                    if (chipModel_.sizeHeight_ == 1) {
                        hmx1 = backRect[0] + backRect[2] / 2 - hx1;
                        hmy1 = backRect[1] + backRect[3] / 2;
                        scale = 100;
                    } else if (chipModel_.sizeHeight_ == 2) {
                        hmx1 = backRect[0] + backRect[2] / 2 - hx1;
                        hmy1 = backRect[1] + backRect[3] - hy1;
                        scale = 100;
                    }
                    // The frame starts from chipModel_.frame_ passed through ClampMin with 0, and
                    // the map chip's own frame replaces it when present.
                    int frm = main.AppData.ClampMin(chipModel_.frame_, 0);
                    if (mapchip_ != null) {
                        frm = mapchip_.GetFrame();
                    }
                    // クリッピング(指定領域以外見えないようにする)
                    g.ClipRect(backRect[0] + 3, backRect[1] + 3, backRect[2] - 6, backRect[3] - 6, true);

                    // A placed building is drawn from the map chip, otherwise the bare model. Both
                    // are clipped to the preview box and the clip is popped afterwards.
                    if (mapchip_ != null && mapchip_.GetBuilding() != null) {
                        apdat_.DrawBuilding(g, mapchip_.GetBuilding(), hmx1, hmy1, frm, scale);
                    } else {
                        apdat_.DrawChipModel(g, chipModel_, hmx1, hmy1, frm, scale);
                    }

                    g.PopClip();

                    // The info box sits right of the 80-wide preview and fills the remaining
                    // content width; its height equals the preview's (62).
                    int ty = rect[1] + 3;
                    int tx = rect[0] + 5 + w2 + 5;
                    int tw = rect[0] + rect[2] - 5 - tx;
                    int th = w3;
                    string title1 = null;
                    string title2 = null;
                    int[][] paramss = null;

                    // Name and parameters come first from the building, then from the map chip,
                    // then from the model.
                    if (b3 != null) {
                        title1 = mapchip_.GetName();
                        paramss = b3.GetParameters();
                    } else if (mapchip_ != null) {
                        title1 = mapchip_.GetName();
                        paramss = mapchip_.GetParameters();
                    } else {
                        title1 = chipModel_.name_;
                        paramss = chipModel_.GetParameters();
                    }
                    int[] infoRect = apdat_.FillCaption2(g, tx, ty, tw, th, Graphics.GetColorOfRGB(199, 221, 238), Graphics.GetColorOfRGB(233, 255, 253));
                    // For an occupied residence the resident is drawn and the name comes from the
                    // building. A friend resident also gets a bobbing marker.
                    if (mapchip_ != null && b3 != null && chipModel_.type_ == 16 && b3.resident_ != null) {
                        b3.resident_.DrawHuman(g, baseX + 12, baseY + th - 4, 21, 0);
                        title1 = b3.GetName();
                        if (b3.resident_.friend_ != null) {
                            apdat_.resCom_.seb[KIGYOU_SKILL_LIST_STEP_X].DrawFrame(g, baseX + 12, baseY + th - 4 - 38 + loopCounter_ / 10 % 2, apdat_.resCom_.img, 3, -1);
                        }
                    } else if (mapchip_ != null && b3 != null && chipModel_.type_ == 16) {
                        if (b3.resident_ != null) {
                            b3.resident_.DrawHuman(g, baseX + 12, baseY + th - 4, 21, 0);
                            if (b3.resident_.friend_ != null) {
                                apdat_.resCom_.seb[KIGYOU_SKILL_LIST_STEP_X].DrawFrame(g, baseX + 12, baseY + th - 4 - 38 + loopCounter_ / 10 % 2, apdat_.resCom_.img, 3, -1);
                            }
                        }
                    } else if (mapchip_ != null && b3 != null && chipModel_.type_ == 4) {
                        // For a type 4 building the second line says whether something is growing;
                        // a waiting state or null sozai_ counts as nothing growing.
                        if (b3.IsWaitSaikutsu() || b3.sozai_ == null) {
                            title2 = MyFormBase.LT("<co=255,0,0>栽培していません。</co>");
                        } else {
                            title2 = StringUtil.Replace(MyFormBase.LT("<0>栽培中"), b3.sozai_.name_);
                        }
                    }

                    if (title1 != null) {
                        kairo.unity.ui.TextLayout.Draw(g, title1, infoRect[0] + 4, infoRect[1] + 4, 116, 12, main.AppData.COLOR_BLACK, 0, 1);
                    }

                    // sozaiId_ 0 blinks the price with icon 92, and 2 blinks the seconds with icon
                    // 50. Other values show neither.
                    if (chipModel_.sozaiId_ == 0) {
                        if (draw_ / 10 % 2 == 0) {
                            int drawx = apdat_.DrawMinuteImage(g, chipModel_.GetPrice(), infoRect[0] + infoRect[2] - 8, infoRect[1] + 4, 4, false);
                            apdat_.resCom_.seb[92].DrawFrame(g, drawx - 18, infoRect[1] + 4 - 1, apdat_.resCom_.img, 0, -1);
                        }
                    } else if (chipModel_.sozaiId_ == 2) {
                        if (draw_ / 10 % 2 == 0) {
                            int drawx = apdat_.DrawMinuteImage(g, chipModel_.GetSecond(), infoRect[0] + infoRect[2] - 8, infoRect[1] + 4, 4, false);
                            apdat_.resCom_.seb[50].DrawFrame(g, drawx - 18, infoRect[1] + 4 - 3, apdat_.resCom_.img, 0, -1);
                        }
                    }
                    // Models with a level cap show a level badge. Below the cap it shows the level
                    // number, and at the cap sprite 121. IsSC() moves both 4 px right.
                    if (chipModel_.levelMax_ > 0) {
                        int offref = 0;
                        if (main.AppData.IsSC()) {
                            offref = 4;
                        }

                        apdat_.resCom_.seb[131].DrawFrame(g, backRect[0], backRect[1], apdat_.resCom_.img, 0, -1);
                        if (chipModel_.level_ < chipModel_.levelMax_) {
                            apdat_.DrawNumImage(g, 6, "", chipModel_.level_, "", backRect[0] + 13 + offref, backRect[1] - 1, 0, 1);
                        } else {
                            apdat_.resCom_.seb[121].DrawFrame(g, backRect[0] + 13 + offref, backRect[1] + 3, apdat_.resCom_.img, 0, -1);
                        }
                    }

                    if (title2 != null) {
                        kairo.unity.ui.TextLayout.Draw(g, title2, infoRect[0] + 4, infoRect[1] + 4 + 28, infoRect[2] - 8, 28, main.AppData.COLOR_BLACK, 0, 34);
                    }

                    // Each parameter pair is a kind and a value, drawn on rows 14 px apart from
                    // the second row down. Kind 7 is drawn as a time value.
                    if (paramss != null) {
                        for (int i = 0; i < paramss.Length; i++) {
                            int iy1 = infoRect[1] + 4 + 14 * (i + 1);
                            int[] pa = paramss[i];
                            apdat_.resCom_.seb[165].DrawFrame(g, infoRect[0] + 4, iy1 - 2, apdat_.resCom_.img, pa[0], -1);
                            g.SetColor(main.AppData.COLOR_BLACK);
                            g.DrawString(MyFormBase.LF("9,,"), data.ChipModel.PARAM_DETAIL_NAME[pa[0]], infoRect[0] + 4 + 14, iy1);
                            if (pa[0] == 7)
                                apdat_.DrawTimeImage(g, (long) pa[1], infoRect[0] + infoRect[2] - 8, iy1, 4, 21, false);
                            else
                                apdat_.DrawNumImage(g, 21, "", pa[1], "", infoRect[0] + infoRect[2] - 8, iy1, 0, 4);
                        }
                    }
                    // While constructing nothing is drawn here. Otherwise a growing building shows
                    // its remaining seconds at the top-right, but only when they are above zero.
                    if (b3 != null && b3.IsConstructing()) {
                    } else if (b3 != null && b3.IsSaikutsu()) {
                        if (b3.GetSaikutsuSecond() > 0) {
                            apdat_.DrawTimeImage(g, b3.GetSaikutsuSecond(), infoRect[0] + infoRect[2] - 4, infoRect[1] + 4, 4, true);
                        }
                    }


                    // btx is the height and bbx the width of the description box, and btw its x.
                    // The box runs from 4 px under the info box to 5 px above the content bottom.
                    int bty = ty + th + 4;
                    int bby = rect[1] + rect[3] - 5;
                    int btx = bby - bty;
                    int bbx = rect[2] - 10;
                    int btw = rect[0] + 5;
                    // The model's explanation is the default. An empty residence gets a recruit
                    // hint, a non-residence under construction a building notice, and an occupied
                    // residence no text.
                    string sss = chipModel_.explain_;
                    if (b3 != null && b3.resident_ == null && chipModel_.type_ == 16) {
                        sss = MyFormBase.LT("住民を募集しましょう");
                    } else if (b3 != null && b3.IsConstructing() && b3.GetModel().type_ != 16) {
                        sss = MyFormBase.LT("建築中です");
                    } else if (b3 != null && b3.GetModel().type_ == 16) {
                        sss = null;
                    }

                    infoRect = apdat_.DrawBoxCaption2(g, btw, bty, bbx, btx, kairo.unity.ui.Graphics.GetColorOfRGB(199, 221, 238), kairo.unity.ui.Graphics.GetColorOfRGB(233, 255, 253));
                    if (sss != null) {
                        kairo.unity.ui.TextLayout.Draw(g, sss, btw, bty, bbx, btx, main.AppData.COLOR_BLACK, 1, 34);
                    }

                    // Occupied residences draw goods slots over the description box, one per
                    // GetSyouhinLimit(). With a limit of 0 nothing is drawn except the label.
                    if (b3 != null && b3.resident_ != null && chipModel_.type_ == 16) {
                        int hx = 36;
                        int hy = 36;
                        int cnt = b3.GetSyouhinLimit();
                        for (int i = cnt - 1; i >= 0; i--) {
                            int spx = hx;
                            // Spacing spreads the slots across the width minus 8 and 36, capped at
                            // 44 px. With width 214 and 4 slots, (214 - 44) / 3 = 56 is capped to
                            // 44. One slot keeps spx = 36.
                            if (cnt > 1) {
                                spx = (infoRect[2] - 8 - hx) / (cnt - 1);
                            }
                            if (spx > hx + 8) {
                                spx = hx + 8;
                            }
                            // Slots are centred as a group: hmx = centre - spx*cnt/2 + i*spx +
                            // (spx - 36)/2. The loop runs from the last slot down, so lower
                            // indexes are drawn over higher ones.
                            int hmx = infoRect[0] + infoRect[2] / 2 - spx * cnt / 2 + i * spx + (spx - hx) / 2;
                            int hmy = infoRect[1] + 2;

                            // Slots up to syouhin_.Size() show the goods icon and rank, and the
                            // rest show an empty caption box.
                            if (i < b3.syouhin_.Size()) {
                                SyouhinObject obj = b3.syouhin_.ElementAt(i);
                                int w8 = Graphics.GetColorOfRGB(255, 255, 0);
                                int w9 = Graphics.GetColorOfRGB(255, 255, 255);
                                int w10 = Graphics.GetColorOfRGB(248, 248, 248);
                                int w11 = Graphics.GetColorOfRGB(248, 248, 128);

                                apdat_.DrawBackBox(g, hmx, hmy, hx, hy, w8, w9, w10, w11);

                                apdat_.resCom_.seb[171].DrawFrame(g, hmx, hmy, apdat_.resCom_.img, obj.GetSyouhinData().icon_, 0);
                                apdat_.resCom_.seb[34].DrawFrame(g, hmx + 1, hmy + 1, apdat_.resCom_.img, obj.GetSyouhinData().rank_, -1);
                            } else {
                                apdat_.FillCaption3(g, hmx, hmy, hx, hy, main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, Graphics.GetColorOfRGB(192, 192, 192));
                                kairo.unity.ui.TextLayout.Draw(g, MyFormBase.LT("空き"), hmx, hmy, hx, hy, main.AppData.COLOR_BLACK, 0, 34);
                            }
                        }
                        main.AppData.DrawStringBold(g, MyFormBase.LT("商品"), infoRect[0] + 2, infoRect[1] + 2, kairo.unity.ui.Graphics.GetColorOfRGB(255, 0, 0), main.AppData.COLOR_WHITE, 1, false);
                    }
                } else if (page_ == 1) {
                    // ページ2
                    int hy1 = rect[1] + 20;
                    // Page 1 lists compatibility with nearby buildings in a clipped, scrollable
                    // list of 198 x 15 rows.
                    int hy2 = rect[1] + rect[3] - 4;
                    int hy3 = hy2 - hy1;
                    int hx2 = rect[2] - 10;
                    int hx1 = rect[0] + 5;

                    g.SetColor(main.AppData.COLOR_BLACK);
                    g.DrawString(MyFormBase.LT("周囲の施設との相性"), rect[0] + rect[2] / 2, rect[1] + 4, 2);
                    int[] listRect = apdat_.DrawBoxCaption2(g, hx1, hy1, hx2, hy3, kairo.unity.ui.Graphics.GetColorOfRGB(199, 221, 238), kairo.unity.ui.Graphics.GetColorOfRGB(233, 255, 253));
                    int base3, base4;
                    base3 = listRect[1] + 5;
                    base4 = listRect[0] + 3;
                    int w1 = 0;
                    // ScrollList(15, 0, false, false) runs before listViewH_, numElements_,
                    // numMaxViewW_ and scrollValue_ are read.
                    ScrollList(15, w1, false, false);
                    int base5 = 0;
                    int base6 = listViewH_;

                    // The scrollbar gets the total height GetLinesNum() * 15, the visible height
                    // listViewH_, and the negated touchScroll_ as its position.
                    int oikiLines = GetLinesNum();
                    int h6 = oikiLines * 15;
                    apdat_.DrawVerticalScroll00(g, rect[0] + rect[2] - 17, base3, 8, base6 + base5, -touchScroll_, h6, base6);

                    g.ClipRect(0, base3, VIEW_W, base6, true);
                    // On the first touch a 2000 x 2000 drag region (flag 32) captures the gesture
                    // anywhere. Otherwise the drag region (flag 1) is limited to the list area.
                    if (view_.CheckFirstTouch(17)) {
                        GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0,
                            TouchOption.Drag(1, 1).Flag(32));
                    } else {
                        GameView.AddTouch(g, 17, base4, base3, 198, base6, 0,
                            TouchOption.Drag(1, 1).Flag(1));
                    }

                    // oikiFlag is set once per frame. In English on even draw_ phases the first
                    // building row clears it, and then every later row, including combination
                    // rows, hides its numbers.
                    bool oikiFlag = true;
                    for (int i = 0; i < numElements_; i++) {
                        // Rows more than one line outside the window from scrollValue_ to
                        // scrollValue_ + numMaxViewH_ are skipped, but AddScrollListTouch still
                        // runs only for the rows that are drawn.
                        if (i / numMaxViewW_ < scrollValue_ - 1 || i / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1) {
                            continue;
                        }

                        // Items lay out in a grid numMaxViewW_ wide with 198 x 15 cells, shifted
                        // vertically by touchScroll_.
                        int itemX = base4 + i % numMaxViewW_ * 198;
                        int itemY = base3 + i / numMaxViewW_ * 15 + touchScroll_;
                        object obj = ary1_.ElementAt(i);
                        // An entry is either a Building or an int[] whose first element indexes
                        // combinationData_ and whose second multiplies its value.
                        if (obj is game.Building) {
                            game.Building b8 = (game.Building) ary1_.ElementAt(i);
                            data.ChipModel cm = b8.GetModel();
                            int baseX2 = itemX + 3;
                            int baseY2 = itemY;

                            g.SetColor(main.AppData.COLOR_BLACK);
                            if (kairo.unity.util.Language.English() && draw_ / 10 % 2 == 0) {
                                oikiFlag = false;
                            }

                            // Only the first positive childBonus_ entry is shown, because every
                            // branch ends with break. Each index picks its own sign image and
                            // icon, and index 2 uses NUM_MINUS.
                            for (int i2 = 0; i2 < cm.childBonus_.Length; i2++) {
                                if (cm.childBonus_[i2] <= 0) {
                                    continue;
                                }

                                if (i2 == 0) {
                                    g.DrawString(MyFormBase.LF("8,,+2"), data.ChipModel.CHILD_BONUS_NAME[i2], baseX2 + 22, baseY2 + 1);
                                    apdat_.resCom_.seb[188].DrawFrame(g, baseX2, baseY2, apdat_.resCom_.img, 1, -1);
                                    if (oikiFlag) {
                                        int drawx = apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, cm.childBonus_[i2], "", listRect[0] + listRect[2] - 27, baseY2 + 2, 0, 4);
                                        apdat_.resNum_.seb[21].DrawFrame(g, listRect[0] + listRect[2] - 27, baseY2 + 2, apdat_.resNum_.img, 17, -1);
                                        apdat_.resCom_.seb[50].DrawFrame(g, drawx - 18, baseY2 - 2, apdat_.resCom_.img, 0, -1);
                                    }
                                    break;
                                } else if (i2 == 1) {
                                    g.DrawString(MyFormBase.LF("8,,+2"), data.ChipModel.CHILD_BONUS_NAME[i2], baseX2 + 22, baseY2 + 1);
                                    apdat_.resCom_.seb[188].DrawFrame(g, baseX2, baseY2, apdat_.resCom_.img, 1, -1);
                                    if (oikiFlag) {
                                        int drawx = apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, cm.childBonus_[i2], "", listRect[0] + listRect[2] - 27, baseY2 + 2, 0, 4);
                                        apdat_.resNum_.seb[21].DrawFrame(g, listRect[0] + listRect[2] - 27, baseY2 + 2, apdat_.resNum_.img, 16, -1);
                                        apdat_.resCom_.seb[92].DrawFrame(g, drawx - 18, baseY2, apdat_.resCom_.img, 0, -1);
                                    }
                                    break;
                                } else if (i2 == 2) {
                                    g.DrawString(MyFormBase.LF("8,,+2"), data.ChipModel.CHILD_BONUS_NAME[i2], baseX2 + 22, baseY2 + 1);
                                    apdat_.resCom_.seb[188].DrawFrame(g, baseX2, baseY2, apdat_.resCom_.img, 1, -1);
                                    if (oikiFlag) {
                                        int drawx = apdat_.DrawNumImage(g, 21, main.AppData.NUM_MINUS, cm.childBonus_[i2], "", listRect[0] + listRect[2] - 27, baseY2 + 2, 0, 4);
                                        apdat_.resNum_.seb[21].DrawFrame(g, listRect[0] + listRect[2] - 27, baseY2 + 2, apdat_.resNum_.img, 16, -1);
                                        apdat_.resCom_.seb[189].DrawFrame(g, drawx - 12, baseY2, apdat_.resCom_.img, 0, -1);
                                    }
                                    break;
                                } else if (i2 == 3) {
                                    g.DrawString(MyFormBase.LF("8,,+2"), data.ChipModel.CHILD_BONUS_NAME[i2], baseX2 + 22, baseY2 + 1);
                                    apdat_.resCom_.seb[188].DrawFrame(g, baseX2, baseY2, apdat_.resCom_.img, 1, -1);
                                    if (oikiFlag) {
                                        int drawx = apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, cm.childBonus_[i2], "", listRect[0] + listRect[2] - 27, baseY2 + 2, 0, 4);
                                        apdat_.resNum_.seb[21].DrawFrame(g, listRect[0] + listRect[2] - 27, baseY2 + 2, apdat_.resNum_.img, 17, -1);
                                        apdat_.resCom_.seb[189].DrawFrame(g, drawx - 12, baseY2, apdat_.resCom_.img, 1, -1);
                                    }
                                    break;
                                } else if (i2 == 4) {
                                    g.DrawString(MyFormBase.LF("8,,+2"), data.ChipModel.CHILD_BONUS_NAME[i2], baseX2 + 22, baseY2 + 1);
                                    apdat_.resCom_.seb[188].DrawFrame(g, baseX2, baseY2, apdat_.resCom_.img, 1, -1);
                                    if (oikiFlag) {
                                        int drawx = apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, cm.childBonus_[i2], "", listRect[0] + listRect[2] - 27, baseY2 + 2, 0, 4);
                                        apdat_.resCom_.seb[165].DrawFrame(g, drawx - 14, baseY2, apdat_.resCom_.img, 5, -1);
                                    }
                                    break;
                                } else if (i2 == 5) {
                                    g.DrawString(MyFormBase.LF("8,,+2"), data.ChipModel.CHILD_BONUS_NAME[i2], baseX2 + 22, baseY2 + 1);
                                    apdat_.resCom_.seb[188].DrawFrame(g, baseX2, baseY2, apdat_.resCom_.img, 1, -1);
                                    if (oikiFlag) {
                                        int drawx = apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, cm.childBonus_[i2], "", listRect[0] + listRect[2] - 27, baseY2 + 2, 0, 4);
                                        apdat_.resNum_.seb[21].DrawFrame(g, listRect[0] + listRect[2] - 27, baseY2 + 2, apdat_.resNum_.img, 16, -1);
                                        apdat_.resCom_.seb[165].DrawFrame(g, drawx - 14, baseY2, apdat_.resCom_.img, 8, -1);
                                    }
                                    break;
                                }
                            }
                        } else {
                            int[] ii = (int[]) ary1_.ElementAt(i);
                            data.CombinationData cc = apdat_.combinationData_[ii[0]];
                            int baseX2 = itemX + 3;
                            int baseY2 = itemY;

                            g.SetColor(main.AppData.COLOR_BLACK);
                            g.DrawString(MyFormBase.LF("8,,+2"), cc.name_, baseX2 + 22, baseY2 + 1);
                            apdat_.resCom_.seb[188].DrawFrame(g, baseX2, baseY2, apdat_.resCom_.img, 1, -1);
                            if (oikiFlag) {
                                // The shown value is value_ times the count. For example, value_ 5
                                // with count 3 draws 15 between the NUM_PLUS and NUM_PERCENT
                                // images.
                                int val = cc.value_ * ii[1];
                                int drawx = apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, val, main.AppData.NUM_PERCENT, listRect[0] + listRect[2] - 27, baseY2 + 2, 0, 4);
                                apdat_.resCom_.seb[165].DrawFrame(g, drawx - 14, baseY2 - 1, apdat_.resCom_.img, cc.paramType_, -1);
                            }
                        }
                        AddScrollListTouch(g, itemX, itemY, 198, 15, base3, base6, i, 5);
                    }
                    // This PopClip matches the list ClipRect opened before the loop.
                    g.PopClip();
                }


                // The page count is 2 for a finished building, 1 while it is constructing, and 0
                // without a building. The page scroller below appears only above 1.
                int pagecnt = 2;
                if (b3 != null && b3.IsConstructing()) {
                    pagecnt = 1;
                }
                if (b3 == null) {
                    pagecnt = 0;
                }

                // Confirm page buttons are sized from sprite 17's bounding rect. The level-up
                // button is drawn in render mode (0, 128, 127) when the model has no level cap or
                // is at the cap.
                if (type_ == TYPE_BUILD_CONFIRM) {
                    int baseX1 = apdat_.resInterface_.seb[17].GetBoundingRect()[2];
                    int baseY1 = apdat_.resInterface_.seb[17].GetBoundingRect()[3];
                    int baseY2 = rect[1] + rect[3] + 2;
                    if (chipModel_.levelMax_ <= 0 || chipModel_.level_ >= chipModel_.levelMax_)
                        g.SetRenderMode(0, 128, 127);
                    apdat_.resInterface_.seb[17].DrawFrame(g, rect[0], baseY2, apdat_.resInterface_.img, 0, -1);
                    if (chipModel_.levelMax_ <= 0 || chipModel_.level_ >= chipModel_.levelMax_)
                        g.SetRenderMode(0, 255, 0);

                    // Level-up is active only below the cap. Its cost uses number image 9 instead
                    // of 4 when money is short, and its touch is 131072.
                    if (chipModel_.levelMax_ > 0 && chipModel_.level_ < chipModel_.levelMax_) {
                        kairo.unity.ui.TextLayout.Draw(g, MyFormBase.LT("レベルアップ"), rect[0], baseY2 + 4, baseX1, baseY1, main.AppData.COLOR_BLACK, 0, 2);
                        int cc3 = 4;
                        if (apdat_.GetMoney() < chipModel_.GetLevelUpPrice()) {
                            cc3 = 9;
                        }
                        int lvDrawx = apdat_.DrawNumImage(g, cc3, "", chipModel_.GetLevelUpPrice(), "", rect[0] + 50, baseY2 + 19, 0, 2);
                        apdat_.resCom_.seb[92].DrawFrame(g, lvDrawx - 18, baseY2 + 19 - 1, apdat_.resCom_.img, 0, -1);
                        GameView.AddTouch(g, 40, rect[0], baseY2, baseX1, baseY1, 131072, TouchOption.Create(4).Margin(0, 0, 0, 0));
                    } else {
                        kairo.unity.ui.TextLayout.Draw(g, MyFormBase.LT("レベルアップ"), rect[0], baseY2, baseX1, baseY1, main.AppData.COLOR_BLACK, 0, 34);
                    }

                    // The build button sits at the content's right edge with touch 131073, using
                    // the same colour rule for the model's price.
                    apdat_.resInterface_.seb[17].DrawFrame(g, rect[0] + rect[2] - baseX1, baseY2, apdat_.resInterface_.img, 0, -1);
                    kairo.unity.ui.TextLayout.Draw(g, MyFormBase.LT("建築する"), rect[0] + rect[2] - baseX1, baseY2 + 4, baseX1, baseY1, main.AppData.COLOR_BLACK, 0, 2);
                    int cc2 = 4;
                    if (apdat_.GetMoney() < chipModel_.GetPrice()) {
                        cc2 = 9;
                    }
                    int drawx = apdat_.DrawNumImage(g, cc2, "", chipModel_.GetPrice(), "", rect[0] + rect[2] - baseX1 + 50, baseY2 + 19, 0, 2);
                    apdat_.resCom_.seb[92].DrawFrame(g, drawx - 18, baseY2 + 19 - 1, apdat_.resCom_.img, 0, -1);
                    GameView.AddTouch(g, 40, rect[0] + rect[2] - baseX1, baseY2, baseX1, baseY1, 131073, TouchOption.Create(4).Margin(0, 0, 0, 0));
                } else if (type_ == TYPE_BUILD_INFO2) {
                    // The second info page shows just the level-up button, centred, with the same
                    // enabled rule and touch 131072.
                    int baseX1 = apdat_.resInterface_.seb[17].GetBoundingRect()[2];
                    int baseY1 = apdat_.resInterface_.seb[17].GetBoundingRect()[3];
                    int baseY2 = rect[1] + rect[3] + 2;
                    if (chipModel_.levelMax_ <= 0 || chipModel_.level_ >= chipModel_.levelMax_)
                        g.SetRenderMode(0, 128, 127);
                    apdat_.resInterface_.seb[17].DrawFrame(g, rect[0] + (rect[2] - baseX1) / 2, baseY2, apdat_.resInterface_.img, 0, -1);
                    if (chipModel_.levelMax_ <= 0 || chipModel_.level_ >= chipModel_.levelMax_)
                        g.SetRenderMode(0, 255, 0);

                    if (chipModel_.levelMax_ > 0 && chipModel_.level_ < chipModel_.levelMax_) {
                        kairo.unity.ui.TextLayout.Draw(g, MyFormBase.LT("レベルアップ"), rect[0] + (rect[2] - baseX1) / 2, baseY2 + 4, baseX1, baseY1, main.AppData.COLOR_BLACK, 0, 2);
                        int cc3 = 4;
                        if (apdat_.GetMoney() < chipModel_.GetLevelUpPrice()) {
                            cc3 = 9;
                        }
                        int drawx = apdat_.DrawNumImage(g, cc3, "", chipModel_.GetLevelUpPrice(), "", rect[0] + (rect[2] - baseX1) / 2 + 50, baseY2 + 19, 0, 2);
                        apdat_.resCom_.seb[92].DrawFrame(g, drawx - 18, baseY2 + 19 - 1, apdat_.resCom_.img, 0, -1);
                        GameView.AddTouch(g, 40, rect[0] + (rect[2] - baseX1) / 2, baseY2, baseX1, baseY1, 131072, TouchOption.Create(4).Margin(0, 0, 0, 0));
                    } else {
                        kairo.unity.ui.TextLayout.Draw(g, MyFormBase.LT("レベルアップ"), rect[0] + (rect[2] - baseX1) / 2, baseY2, baseX1, baseY1, main.AppData.COLOR_BLACK, 0, 34);
                    }
                } else if (mapchip_ != null && b3 != null && b3.resident_ == null && chipModel_.type_ == 16) {
                    // An empty residence gets a single recruit button with id 786432 | 0.
                    string[] z = new string[1];
                    z[0] = MyFormBase.LT("住民を募集する");

                    int iW = 90;
                    int iH = 33;
                    int iW2 = iW + 6;
                    // Buttons are 90 wide with a 96-px pitch, so n buttons span 96n - 6. For n = 1
                    // this reduces to (width - 90) / 2.
                    int iX = rect[0] + (rect[2] - iW2 * z.Length + (iW2 - iW)) / 2;
                    int iY = GetBoxFooterY(rect[1] + rect[3]);

                    for (int i = 0; i < z.Length; i++) {
                        apdat_.resInterface_.seb[29].DrawFrame(g, iX + iW2 * i, iY, apdat_.resInterface_.img, 0, -1);
                        kairo.unity.ui.TextLayout.Draw(g, z[i], iX + iW2 * i, iY, iW, iH, Graphics.GetColorOfRGB(0, 0, 0), 4, 34);
                        GameView.AddTouch(g, 36, iX + iW2 * i, iY, iW, iH, 786432 | i, TouchOption.Create().Margin(0, 0, 0, 0));
                    }
                } else if(mapchip_ != null && b3 != null && !b3.IsConstructing() && chipModel_.type_ == 16) {
                    // An occupied, finished residence gets two buttons, with ids 786432 and
                    // 786433. The second caption switches to the plain form when save_.ints[43] is
                    // not 0.
                    string[] z = new string[2];
                    z[0] = MyFormBase.LT("住民を見る");
                    z[1] = MyFormBase.LT("<co=255,0,0>自動補充</co>");
                    if (apdat_.save_.ints[43] != 0) {
                        z[1] = MyFormBase.LT("自動補充");
                    }

                    int iW = 90;
                    int iH = 33;
                    int iW2 = iW + 6;
                    int iX = rect[0] + (rect[2] - iW2 * z.Length + iW2 - iW) / 2;
                    int iY = GetBoxFooterY(rect[1] + rect[3]);

                    for (int i = 0; i < z.Length; i++) {
                        apdat_.resInterface_.seb[29].DrawFrame(g, iX + iW2 * i, iY, apdat_.resInterface_.img, 0, -1);
                        kairo.unity.ui.TextLayout.Draw(g, z[i], iX + iW2 * i, iY, iW, iH, Graphics.GetColorOfRGB(0, 0, 0), 4, 34);
                        GameView.AddTouch(g, 36, iX + iW2 * i, iY, iW, iH, 786432 | i, TouchOption.Create().Margin(0, 0, 0, 0));

                        // While save_.ints[43] is 0 the second button also shows sprite 99. With
                        // bit 0x800 set it gets an extra 50 x 20 touch 790432 at its top-right.
                        if (i == 1 && apdat_.save_.ints[43] == 0) {
                            apdat_.resCom_.seb[99].DrawFrame(g, iX + iW2 * i + 2, iY + 4, apdat_.resCom_.img, 0, -1);
                            if (BitUtil.Check(apdat_.save_.ints[6], 0x800)) {
                                apdat_.resInterface_.seb[80].DrawFrame(g, iX + iW2 * i + iW - 19, iY - 3, apdat_.resInterface_.img, 0, -1);
                                GameView.AddTouch(g, 40, iX + iW2 * i + iW - 19, iY - 3, 50, 20, 790432, TouchOption.Create(4).Margin(20, 20, 0, 20));
                            }
                        }
                    }
                } else if (b3 != null && b3.IsSaikutsu()) {
                    // A growing building's first button text depends on IsWaitSaikutsu(). The
                    // second button and extra touch follow the residence rule, but with a 20-px
                    // margin on all four sides.
                    string btnTitle;
                    if (b3.IsWaitSaikutsu()) {
                        btnTitle = MyFormBase.LT("ﾀｯﾁして育てる");
                    } else {
                        btnTitle = MyFormBase.LT("育つ時間を\n短縮する");
                    }
                    string[] z = new string[2];
                    z[0] = btnTitle;
                    z[1] = MyFormBase.LT("<co=255,0,0>自動補充</co>");
                    if (apdat_.save_.ints[43] != 0) {
                        z[1] = MyFormBase.LT("自動補充");
                    }

                    int button1Width = 90;
                    int button1Height = 33;
                    int offset1 = button1Width + 6;
                    int adfo1 = rect[0] + (rect[2] - offset1 * z.Length + offset1 - button1Width) / 2;
                    int adfo2 = GetBoxFooterY(rect[1] + rect[3]);

                    for (int i = 0; i < z.Length; i++) {
                        apdat_.resInterface_.seb[29].DrawFrame(g, adfo1 + offset1 * i, adfo2, apdat_.resInterface_.img, 0, -1);
                        kairo.unity.ui.TextLayout.Draw(g, z[i], adfo1 + offset1 * i, adfo2, button1Width, button1Height, kairo.unity.ui.Graphics.GetColorOfRGB(0, 0, 0), 4, 34);
                        GameView.AddTouch(g, 36, adfo1 + offset1 * i, adfo2, button1Width, button1Height, 786432 | i, TouchOption.Create().Margin(0, 0, 0, 0));

                        if (i == 1 && apdat_.save_.ints[43] == 0) {
                            apdat_.resCom_.seb[99].DrawFrame(g, adfo1 + offset1 * i + 2, adfo2 + 4, apdat_.resCom_.img, 0, -1);
                            if (BitUtil.Check(apdat_.save_.ints[6], 0x800)) {
                                apdat_.resInterface_.seb[80].DrawFrame(g, adfo1 + offset1 * i + button1Width - 19, adfo2 - 3, apdat_.resInterface_.img, 0, -1);
                                GameView.AddTouch(g, 40, adfo1 + offset1 * i + button1Width - 19, adfo2 - 3, 50, 20, 790432, TouchOption.Create(4).Margin(20, 20, 20, 20));
                            }
                        }
                    }
                } else if (type_ == TYPE_BUILD_INFO && b3 != null && b3.GetModel().type_ == 8) {

                    // A type 8 building on the plain info page gets two buttons, with ids 786432
                    // and 786433.
                    string[] z = new string[2];
                    z[0] = MyFormBase.LT("巨大ﾛﾎﾞ変更");
                    z[1] = MyFormBase.LT("閉じる");

                    int iW = 90;
                    int iH = 33;
                    int iW2 = iW + 6;
                    int iX = rect[0] + (rect[2] - iW2 * z.Length + iW2 - iW) / 2;
                    int iY = GetBoxFooterY(rect[1] + rect[3]);
                    for (int i = 0; i < z.Length; i++) {
                        apdat_.resInterface_.seb[29].DrawFrame(g, iX + iW2 * i, iY, apdat_.resInterface_.img, 0, -1);
                        kairo.unity.ui.TextLayout.Draw(g, z[i], iX + iW2 * i, iY, iW, iH, Graphics.GetColorOfRGB(0, 0, 0), 4, 34);
                        GameView.AddTouch(g, 36, iX + iW2 * i, iY, iW, iH, 786432 | i, TouchOption.Create().Margin(0, 0, 0, 0));
                    }
                } else {
                    // Every other case gets one centred close button with id 786432.
                    string closeTitle = MyFormBase.LT("閉じる");
                    int iW = 90;
                    int iH = 33;
                    int iX = rect[0] + (rect[2] - iW) / 2;
                    int iY = GetBoxFooterY(rect[1] + rect[3]);
                    apdat_.resInterface_.seb[29].DrawFrame(g, iX, iY, apdat_.resInterface_.img, 0, -1);
                    kairo.unity.ui.TextLayout.Draw(g, closeTitle, iX, iY, iW, iH, Graphics.GetColorOfRGB(0, 0, 0), 4, 34);
                    GameView.AddTouch(g, 36, iX, iY, iW, iH, 786432, TouchOption.Create().Margin(0, 0, 0, 0));
                }

                if (pagecnt > 1) {
                    apdat_.DrawVerticalScroll01(g, rect[0] + rect[2] + 2, rect[1] + 38, 8, 14, page_, pagecnt);
                    // The up and down page arrows use ids 17 and 19 and bob in opposite
                    // directions.
                    GameView.AddTouch(g, 29, rect[0] + rect[2] + 7, rect[1] + 10 - loopCounter_ % 20 / 5, apdat_.resCom_.seb[83], 2, 17, TouchOption.Create(2).Margin(20, 20, 20, 20));
                    GameView.AddTouch(g, 29, rect[0] + rect[2] + 7, rect[1] + rect[3] - 10 + loopCounter_ % 20 / 5, apdat_.resCom_.seb[83], 3, 19, TouchOption.Create(2).Margin(20, 20, 20, 20));
                }

                // On the plain info page, a model below its level cap gets a bottom-left level-up
                // shortcut. Its touch 786532 is registered without a TouchOption.
                if (type_ == TYPE_BUILD_INFO && chipModel_.level_ < chipModel_.levelMax_) {
                    int[] rect1 = apdat_.DrawCommandButton01a(g, null, 4, VIEW_H - 41, 67, 32, Graphics.GetColorOfRGB(0, 97, 0), Graphics.GetColorOfRGB(0, 141, 0), Graphics.GetColorOfRGB(227, 223, 227), Graphics.GetColorOfRGB(221, 244, 221), Graphics.GetColorOfRGB(221, 244, 221));
                    apdat_.resCom_.seb[110].DrawFrame(g, rect1[0] + (rect1[2] - 43) / 2, rect1[1] + 5, apdat_.resCom_.img, 0, -1);
                    int cc2 = 4;
                    if (apdat_.GetMoney() < chipModel_.GetLevelUpPrice()) {
                        cc2 = 9;
                    }
                    int drawx = apdat_.DrawNumImage(g, cc2, "", chipModel_.GetLevelUpPrice(), "", rect1[0] + rect1[2] - 4, rect1[1] + rect1[3] - 5, 0, 68);
                    apdat_.resCom_.seb[92].DrawFrame(g, drawx - 18, rect1[1] + rect1[3] - 5 - 11, apdat_.resCom_.img, 0, -1);
                    GameView.AddTouch(g, 35, rect1[0], rect1[1], rect1[2], rect1[3], 786532);
                }
            } else if (type_ == TYPE_ZIDOU_SETTEI) {
                // Auto-setting page: two overlapping windows the size of the building info ones,
                // but 286 wide.
                int hx1 = (VIEW_W - 286) / 2;
                int hy1 = (VIEW_H - 176) / 2;
                int hx2 = 286;
                apdat_.DrawWindow01(g, (VIEW_W - 286) / 2, (VIEW_H - 176) / 2, 286, 26, main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, kairo.unity.ui.Graphics.GetColorOfRGB(250, 245, 226), kairo.unity.ui.Graphics.GetColorOfRGB(255, 249, 134));
                apdat_.DrawWindow01(g, (VIEW_W - 286) / 2, (VIEW_H - 176) / 2 + 18, 286, 158, main.AppData.COLOR_BLACK, main.AppData.COLOR_WHITE, kairo.unity.ui.Graphics.GetColorOfRGB(250, 245, 226), kairo.unity.ui.Graphics.GetColorOfRGB(255, 249, 134));
                kairo.unity.ui.TextLayout.Draw(g, MyFormBase.LT("自動設定"), hx1, hy1 + 4, hx2, 12, main.AppData.COLOR_BLUE, 0, 2);

                int xyw = 254;
                int xyh = 45;
                int xyw2 = 254;
                int xyh2 = 102;
                // Page 0 has the ON/OFF pair and the method list. save_.ints[30] equal to 0 means
                // ON is the highlighted choice.
                if (page_ == 0) {
                    int[] rect = apdat_.FillCaption(g, hx1 + (hx2 - xyw) / 2, hy1 + 23, xyw, xyh, Graphics.GetColorOfRGB(230, 198, 181));
                    apdat_.DrawSebRepeat(g, rect[0] + 1, rect[1] + 1, apdat_.resInterface_.seb[70], 0, rect[2] - 2, rect[3] - 2);
                    g.SetColor(main.AppData.COLOR_WHITE);
                    g.DrawString(MyFormBase.LT("自動補充"), rect[0] + rect[2] / 2, rect[1] + 2, 2);
                    int btnW = 60;
                    int btnH = 26;
                    int btnW2 = KICHI_SOUBI_LIST_W;
                    int btnH2 = 26;
                    int drawx = rect[0] + (rect[2] - btnW2) / 2;
                    int drawx2 = rect[0] + (rect[2] - btnW2) / 2 + btnW2 - btnW;
                    int drawy = rect[1] + 15;
                    int[] rect2;
                    // The selected button is drawn 1 px larger with FillCaption4 and a pointer
                    // sprite 22 px to its left. The other button is a flat grey caption.
                    if (apdat_.save_.ints[30] == 0) {
                        rect2 = apdat_.FillCaption4(g, drawx - 1, drawy - 1, btnW + 2, btnH + 2, Graphics.GetColorOfRGB(255, 165, 0), Graphics.GetColorOfRGB(255, 247, 1), Graphics.GetColorOfRGB(255, 165, 0), Graphics.GetColorOfRGB(255, 239, 132));
                        apdat_.resInterface_.seb[10].DrawFrame(g, rect2[0] - 22, rect2[1], apdat_.resInterface_.img, 1, -1);
                    } else {
                        rect2 = apdat_.FillCaption2(g, drawx, drawy, btnW, btnH, Graphics.GetColorOfRGB(66, 68, 65), Graphics.GetColorOfRGB(181, 181, 181));
                    }
                    g.SetColor(main.AppData.COLOR_BLACK);
                    g.DrawString("ON", rect2[0] + rect2[2] / 2, rect2[1] + rect2[3] / 2, 34);
                    // ON and OFF register ids 131172 and 131173 whatever the current state.
                    GameView.AddTouch(g, 35, rect2[0], rect2[1], rect2[2], rect2[3], 131172);
                    if (apdat_.save_.ints[30] != 0) {
                        rect2 = apdat_.FillCaption4(g, drawx2 - 1, drawy - 1, btnW + 2, btnH + 2, Graphics.GetColorOfRGB(255, 165, 0), Graphics.GetColorOfRGB(255, 247, 1), Graphics.GetColorOfRGB(255, 165, 0), Graphics.GetColorOfRGB(255, 239, 132));
                        apdat_.resInterface_.seb[10].DrawFrame(g, rect2[0] - 22, rect2[1], apdat_.resInterface_.img, 1, -1);
                    } else {
                        rect2 = apdat_.FillCaption2(g, drawx2, drawy, btnW, btnH, Graphics.GetColorOfRGB(66, 68, 65), Graphics.GetColorOfRGB(181, 181, 181));
                    }
                    g.SetColor(main.AppData.COLOR_BLACK);
                    g.DrawString("OFF", rect2[0] + rect2[2] / 2, rect2[1] + rect2[3] / 2, 34);
                    GameView.AddTouch(g, 35, rect2[0], rect2[1], rect2[2], rect2[3], 131173);

                    rect = apdat_.FillCaption(g, hx1 + (hx2 - xyw2) / 2, hy1 + 70, xyw2, xyh2, Graphics.GetColorOfRGB(230, 198, 181));
                    apdat_.DrawSebRepeat(g, rect[0] + 1, rect[1] + 1, apdat_.resInterface_.seb[70], 0, rect[2] - 2, rect[3] - 2);
                    g.SetColor(main.AppData.COLOR_WHITE);
                    g.DrawString(MyFormBase.LT("補充方法"), rect[0] + rect[2] / 2, rect[1] + 2, 2);
                    string[] titles = new string[3];
                    titles[0] = MyFormBase.LT("ランクが低い順");
                    titles[1] = MyFormBase.LT("ランクが高い順");
                    titles[2] = MyFormBase.LT("所持数が多い順");

                    // Three method buttons stacked 28 px apart. The one equal to save_.ints[31] is
                    // highlighted only while auto mode is ON.
                    for (int i = 0; i < titles.Length; i++) {
                        int dx = rect[0] + (rect[2] - btnW2) / 2;
                        int dy = rect[1] + 15 + i * (btnH2 + 2);
                        if (apdat_.save_.ints[30] == 0 && apdat_.save_.ints[31] == i) {
                            rect2 = apdat_.FillCaption4(g, dx - 1, dy - 1, btnW2 + 2, btnH2 + 2, Graphics.GetColorOfRGB(255, 165, 0), Graphics.GetColorOfRGB(255, 247, 1), Graphics.GetColorOfRGB(255, 165, 0), Graphics.GetColorOfRGB(255, 239, 132));
                            apdat_.resInterface_.seb[10].DrawFrame(g, rect2[0] - 22, rect2[1], apdat_.resInterface_.img, 1, -1);
                        } else {
                            rect2 = apdat_.FillCaption2(g, dx, dy, btnW2, btnH2, Graphics.GetColorOfRGB(66, 68, 65), Graphics.GetColorOfRGB(181, 181, 181));
                        }
                        g.SetColor(main.AppData.COLOR_BLACK);
                        kairo.unity.ui.TextLayout.Draw(g, titles[i], rect2[0] + 6, rect2[1] + 4, rect2[2] - 12, rect2[3] - 8, main.AppData.COLOR_BLACK, 1, 34);
                        if (apdat_.save_.ints[30] == 0) {
                            // + binds tighter than |, so the id is 131072 | (DLGID_TICKET + i).
                            // Method buttons are touchable only while auto mode is ON.
                            GameView.AddTouch(g, 35, rect2[0], rect2[1], rect2[2], rect2[3], 131072 | DLGID_TICKET + i);
                        }
                    }
                } else {
                    // 商品制作
                    g.SetColor(main.AppData.COLOR_BLACK);
                    // Page 1 is a grid of materials, one row per GetSozaiList(t) for t in 0..2.
                    // Cells are 37 square on a 38 x 41 pitch.
                    g.DrawString(MyFormBase.LT("商品制作でのON/OFF設定"), hx1 + hx2 / 2, hy1 + 22, 2);
                    main.AppData.DrawString(g, MyFormBase.LT("残したいモノをOFFにしておきましょう"), hx1 + hx2 / 2, hy1 + 22 + 13, main.AppData.COLOR_RED, 2, 9);
                    int w1 = 37;
                    int h1 = 37;
                    int xw = w1 + 1;
                    int xh = h1 + 4;
                    for (int t = 0; t < 3; t++) {
                        java.util.Vector<SozaiData> v = apdat_.GetSozaiList(t);
                        for (int i = 0; i < v.Size(); i++) {
                            SozaiData sd = v.ElementAt(i);

                            int c3 = Graphics.GetColorOfRGB(0, 255, 0);
                            int c4 = kairo.unity.ui.Graphics.GetColorOfRGB(255, 255, 255);
                            int c5 = kairo.unity.ui.Graphics.GetColorOfRGB(248, 248, 248);
                            int c6 = kairo.unity.ui.Graphics.GetColorOfRGB(111, 238, 113);

                            int x1 = hx1 + 4 + xw * i;
                            int y1 = hy1 + 47 + xh * t;
                            // Materials with state_ 1 show their icon and an ON/OFF tag. When
                            // auto_ is false the box and icon are drawn in render mode (0, 128,
                            // 127).
                            if (sd.state_ == 1) {
                                if (!sd.auto_)
                                    g.SetRenderMode(0, 128, 127);
                                apdat_.DrawBackBox(g, x1, y1, w1, h1, c3, c4, c5, c6);
                                apdat_.resCom_.seb[170].DrawFrame(g, x1 + w1 / 2 + 1, y1 + h1 - 3, apdat_.resCom_.img, sd.icon_, 1);
                                if (!sd.auto_)
                                    g.SetRenderMode(0, 255, 0);
                                // + binds tighter than |, so the toggle id is 131072 | (1000 +
                                // sd.id_).
                                GameView.AddTouch(g, 40, x1, y1, w1, h1, 131072 | 1000 + sd.id_);
                                if (sd.auto_) {
                                    main.AppData.DrawStringBold(g, "ON", x1 + w1 / 2, y1 + 1, main.AppData.COLOR_WHITE, main.AppData.COLOR_BLUE, 2, 9, false);
                                } else {
                                    main.AppData.DrawStringBold(g, "OFF", x1 + w1 / 2, y1 + 1, main.AppData.COLOR_WHITE, main.AppData.COLOR_DARK_BLUE, 2, 9, false);
                                }
                            } else {
                                // Materials in any other state show a plain box with frame 3 of
                                // sprite 186 and no touch.
                                apdat_.DrawBoxCaption(g, x1, y1, w1, h1, kairo.unity.ui.Graphics.GetColorOfRGB(65, 116, 112));
                                apdat_.resCom_.seb[186].DrawFrame(g, x1 + w1 / 2, y1 + h1 / 2, apdat_.resCom_.img, 3, -1);
                            }
                        }
                    }
                }
                // The page scroller and its up and down arrows (ids 17 and 19) appear only while
                // auto mode is ON. Its x uses xyw and xyw2, both 254.
                if (apdat_.save_.ints[30] == 0) {
                    int x3 = hx1 + (hx2 - xyw) / 2 + xyw2 + 2;
                    int y3 = hy1 + 23 + 76 - 16;
                    int x3s = hx1 + (hx2 - xyw) / 2 + xyw2 + 7;
                    {
                        apdat_.DrawVerticalScroll01(g, x3, y3, 8, 14, page_, 2);
                        GameView.AddTouch(g, 29, x3s, y3 - 20 - loopCounter_ % 20 / 5, apdat_.resCom_.seb[83], 2, 17, TouchOption.Create(2).Margin(20, 20, 20, 20));
                        GameView.AddTouch(g, 29, x3s, y3 + 40 + loopCounter_ % 20 / 5, apdat_.resCom_.seb[83], 3, 19, TouchOption.Create(2).Margin(20, 20, 20, 20));
                    }
                }
                // The footer caption spans 256 px along the bottom edge on both pages.
                int[] rect3 = apdat_.FillCaption2(g, (VIEW_W - 256) / 2, VIEW_H - 19, 256, 19, Graphics.GetColorOfRGB(8, 66, 114), Graphics.GetColorOfRGB(239, 255, 255));
                kairo.unity.ui.TextLayout.Draw(g, MyFormBase.LT("すべての施設に適用されます"), rect3[0], rect3[1], rect3[2], rect3[3], main.AppData.COLOR_BLACK, 0, 34);
            } else {
                // Every type not handled above is drawn by _draw4.
                _draw4(g);
            }
        }
    }
}
