/*
 * Builds and draws the stage form's bottom bar and queues battle scripts for it. AttackEnemy
 * appends approach, attack and return commands to a stage human's script and takes the cost from
 * its power gauge. InitRobot adds the robot to the battle list, but only in giant battles. Draw
 * shows a connecting screen until resources are ready, and skips the stage when certain sub forms
 * are stacked above it. DrawBottomBar and AddTouchBottomBar repeat the same layout math and the
 * same slot enable rules, so the touch areas sit over the drawn slots; a change to one must be
 * made in the other.
 */
#define TOUCH_GUIDE
namespace form {
    using kairo.unity.ui;
    using System;
    using System.Linq;
    using UnityEngine;
    using System.IO;
    using game;
    using data;
    using kairo.unity.form;
    using kairo.unity.surface;
    using kairo.unity.io;
    using kairo.common.cfg;
    using kairo.unity.util;
    using kairo.unity.math;
    using java.lang;
    using java.util;
    using main;
    using system.form;
    using system;
    using surface;
    using Graphics = kairo.unity.ui.Graphics;

    ///*********************************************************************
    /// <summary>
    /// Mapを表示しタッチ分割にて移動
    /// 
    /// </summary>
    /// **********************************************************************
    public partial class StageForm : MyFormBase {

        //******************************************************************
        /// <summary>
        /// 攻撃
        /// </summary>
        /// <param name="sh">StageHuman</param>
        ///******************************************************************
        public void AttackEnemy(StageHuman sh) {
            // A null target means nothing is queued and the power gauge is left as it is.
            StageHuman target = apdat_.stageMap_.GetAttackEnemy();
            if (target != null) {
                // The attacker's index among the residents shifts its approach point by 4 pixels
                // on each axis. For example, ix 2 stops at target.x_ + FEED_IN_OUT_FRAME + 8,
                // target.y_ + 8, so different attackers stop at different points.
                int ix = apdat_.battleResidents_.IndexOf(sh);

                int x1 = (int)target.x_ + FEED_IN_OUT_FRAME + ix * 4;
                int y1 = (int)target.y_ + ix * 4;
                //-------------------- 攻撃 --------------------
                //攻撃コマンドまでの残りのスクリプトを削除する
                if (sh.script_.Size() > 0) {
                    // Walks the script backward and removes entries. An entry with code 16 stops
                    // the walk and stays; an entry with code 4 is removed and then stops it. Codes
                    // [1,4,7,9] leave [1], and codes [16,7] leave [16].
                    for (int i = sh.script_.Size() - 1; i >= 0; i--) {
                        int[] dat = (int[])sh.script_.ElementAt(i);
                        if (dat[0] == 16)
                            break;
                        else
                            sh.script_.RemoveElementAt(i);
                        if (dat[0] == 4)
                            break;
                    }

                }
                //依代の変身シーケンスを一緒に行っている場合も除外
                bool isSameHenshin = false;
                // Looks for a henshin entry whose fields 4 and 5 equal the approach point; a match
                // means the approach move must not be queued again.
                for (int i = sh.script_.Size() - 1; i >= 0; i--) {
                    int[] dat = (int[])sh.script_.ElementAt(i);
                    if (dat[0] == StageForm.STATE_HAZIMETE_HENSHIN) {
                        int vx = dat[4];
                        int vy = dat[5];
                        if (x1 == vx && y1 == vy) {
                            isSameHenshin = true;
                            break;
                        }
                    }
                }
                // A ranged attacker, or one whose skill effect 64 is positive, attacks from where
                // it stands, so no approach or return move is queued.
                bool isPotisioning = sh.IsAttackTobidougu() | sh.GetSkillKoukaValue(64L) > 0;
                // The approach is state 2, a move from the current position to (x1,y1) and a
                // 5-frame wait. It is skipped on a henshin match, in giant battles, or when
                // attacking in place.
                if (!isSameHenshin && !apdat_.stageMap_.kyodaika_ && !isPotisioning) {
                    sh.AddCommandState(sh.script_, 2);
                    sh.AddCommandMove2(sh.script_, (int)sh.x_, (int)sh.y_, x1, y1);
                    sh.AddCommandWait(sh.script_, 5, false);
                }
                // The attack command takes the target's index in battleHumans_, not in
                // battleResidents_.
                sh.AddCommandAttack(sh.script_, apdat_.battleHumans_.IndexOf(target));
                sh.AddCommandWait(sh.script_, 5, false);
                sh.AddCommandState(sh.script_, 2);
                sh.AddCommandWait(sh.script_, 15, false);
                sh.AddCommandState(sh.script_, 2);
                // The return move ends at the resident slot that GetResidentPos derives from ix
                // and the resident count.
                if (!apdat_.stageMap_.kyodaika_ && !isPotisioning) {
                    float[] pos = StageMap.GetResidentPos(ix, apdat_.battleResidents_.Size());
                    sh.AddCommandMove2(sh.script_, x1, y1, (int)pos[0], (int)pos[1]);
                }
                // The cost is taken after queuing and floored at zero; a gauge of 30 with a cost
                // of 50 becomes 0.
                int subPower = sh.GetPowerGaugeSubValue();
                sh.powerGauge_ = AppData.ClampMin(sh.powerGauge_ - subPower, 0);
                //------------------------------------------------------
            }
        }
        //******************************************************************
        /// <summary>
        /// ロボ初期化
        /// </summary>
        ///******************************************************************
        public void InitRobot() {
            //巨大化戦闘以外では、ロボは出動しない
            if (!apdat_.stageMap_.kyodaika_) {
                // Both early returns leave battleHumans_ unchanged, so no robot takes part.
                return;
            }
            if (apdat_.robotEquip_ == null) {
                return;
            }
            Human human = null;
            bool isNewHuman = true;
            // Reuses the first human of type 3, so the hp_ stored on it carries over to this
            // battle.
            for (int i = 0; i < apdat_.humans_.Size(); i++) {
                Human human1 = (Human)apdat_.humans_.ElementAt(i);
                if (human1.type_ == 3) {
                    human = human1;
                    isNewHuman = false;
                    break;
                }
            }
            if (human == null) {
                // A new robot human gets the town map, the robot equipment in slot 0 and a battle
                // HP, and is added to humans_ so later calls find it.
                human = new Human(3, 11);
                apdat_.humans_.AddElement(human);
                human.ChangeState(0x1);
                human.map_ = apdat_.scene_.GetTownMap();
                human.equip_[0] = apdat_.robotEquip_;
                human.hp_ = human.GetBattleHp(true, true);
            }
            // The name is refreshed from the current robot equipment on every call, for reused
            // humans too.
            human.name_ = apdat_.robotEquip_.equipData_.name_;
            StageHuman sh = new StageHuman(0, human);
            sh.InitRobot();
            // A new robot starts at the stage human's max HP; a reused one starts at the hp_ kept
            // on its human.
            if (isNewHuman) {
                sh.SetHp(sh.GetHpMax());
            } else {
                sh.SetHp(human.hp_);
            }

            // The robot goes into battleHumans_ only, not battleResidents_.
            apdat_.battleHumans_.AddElement(sh);
        }
        //******************************************************************
        /// <summary>
        /// Mapを再描画
        /// </summary>
        ///******************************************************************
        public void UpdateOffscreen() {
            if (qCamX_ == camX_ && qCamY_ == camY_) {
                return;
            }
        }
        //***********************************************************************
        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="g">Graphics</param>
        ///***********************************************************************
        public override void Draw(Graphics g) {

            // The base form is drawn first. While a resume thread exists or resCom_ is not loaded,
            // the view is filled black with the connect indicator and the stage is not drawn.
            base.Draw(g);
            if (apdat_.resumeThread_ != null) {
                g.SetColor(AppData.COLOR_BLACK);
                g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
                ConnectForm.DrawConnect(g);
                return;
            }
            if (apdat_.resCom_ == null) {
                g.SetColor(AppData.COLOR_BLACK);
                g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
                ConnectForm.DrawConnect(g);
                return;
            }

            //キャプチャの場合
            if (cfg.MyConfig.IS_CAPTURE) {
                // Capture mode sets the stage and view sizes to the full game size on every frame.
                STAGE_W = view_.GetGameWidth();
                VIEW_W = view_.GetGameWidth();
                VIEW_H = view_.GetGameHeight();
                oldViewW_ = VIEW_W;
            }

            //戦利品初回取得メッセージを表示する場合は、描画をしない
            bool isTPIF = false;
            // Checks the forms above this one from the top down and stops at the first whose id is
            // not 4. Any SubForm in that run whose configData_ column 3 is positive hides the
            // stage for this frame.
            int formIndex = FormManager.GetInstance().GetFormIndex(this);
            for (int i = FormManager.GetInstance().GetFormsNum() - 1; i > formIndex; i--) {
                FormBase form = FormManager.GetInstance().GetForm(i);
                if (form.GetId() != 4) {
                    break;
                }
                SubForm sf = (SubForm)form;
                if (SubForm.configData_[sf.type_][3] > 0) {
                    isTPIF = true;
                    break;
                }
            }
            if (isTPIF) {
                return;
            }

            // In debug builds, an exception from _draw is logged with errLine_, then thrown again
            // to the caller.
            try {
                _draw(g);
            } catch (System.Exception ex) {
                if (Config.DEBUG) {
                    Log.Info("errLine=" + errLine_, null);
                    Log.Info(ex);
                }
                throw ex;
            }
        }
        /// <summary>
        /// Matches basey in the layout code; VIEW_H 240 gives 203.
        /// </summary>
        public int GetBottomBarTop() {
            return VIEW_H - 36 - 1;
        }
        //*******************************************************************
        /// <summary>
        /// 下部バーを描画
        /// </summary>
        /// <param name="g">Graphics</param>
        ///*******************************************************************
        private void DrawBottomBar(Graphics g) {
            //---------------- 座標,カラー設定 ----------------
            int vw = VIEW_W;
            int vh = VIEW_H;
            int pw = PINCH_SACLE_PADDING;
            int hgap = 0;
            int selNumH = 4;
            // basex centres a 360-pixel strip and moves it 50 right, and the slots start 58
            // further. For VIEW_W 480, basex is 110 and basexInc is 168. If the last slot would
            // pass the side bar, everything is shifted left so that slot ends at its edge.
            int basex = (vw - (8 * 45)) / 2 + 50;
            int basexInc = basex + 58;
            int basey = vh - 36 - 1;
            if (basexInc + 3 * pw + SIDEBAR_W > GetSideBarLeft()) {
                basexInc = GetSideBarLeft() - (3 * pw + SIDEBAR_W);
                basex = basexInc - 58;
            }
            //----------------------------------------------
            //---------------- 下部バー ----------------
            int dxx = 5;
            // The bar is a left cap, a middle piece repeated across VIEW_W minus 10, and a right
            // cap placed 5 pixels in from the right edge.
            apdat_.resInterface_.DrawSeb(g, VIEW_X, basey - 2, 35, 0);
            apdat_.DrawSebRepeat(g, VIEW_X + dxx, basey - 2, apdat_.resInterface_.seb[35], 1, VIEW_W - dxx * 2, -1);
            apdat_.resInterface_.DrawSeb(g, VIEW_X + VIEW_W - dxx, basey - 2, 35, 2);

            // On screens taller than 240, a second copy of the bar is drawn at y 240.
            if (view_.GetGameHeight() > 240) {
                apdat_.resInterface_.DrawSeb(g, VIEW_X, 240, 35, 0);
                apdat_.DrawSebRepeat(g, VIEW_X + dxx, 240, apdat_.resInterface_.seb[35], 1, VIEW_W - dxx * 2, -1);
                apdat_.resInterface_.DrawSeb(g, VIEW_X + VIEW_W - dxx, 240, 35, 2);
            }

            //----------------------------------------------
            if (state_ == 10 || state_ == STATE_COMBO) { //コンボ選択中なら
                //--- アイコンパネル ---
                int pxInc = PANEL_W + 3;
                // In combo selection the combo panels replace the slots, and the early return also
                // skips research points, buttons and navigation.
                int py = VIEW_H - 36;
                int px = basex + 8;
                int n = comboSelect_.Size();
                int upName = -1;
                // From frame 10 the start index moves on by one every 4 frames; frame 18 gives 2.
                // From there the first type-0 human entry is raised and attacks on every fourth
                // frame. If none is found, upName ends past the list and no panel is raised.
                if (state_ == STATE_COMBO && frame_ >= 10) {
                    upName = (frame_ - 10) / 4;
                    for (int i = upName; i < comboSelect_.Size(); i++) {
                        ComboRoulette cr = (ComboRoulette)comboSelect_.ElementAt(i);
                        if (cr.type_ == 0) {
                            StageHuman sh = apdat_.battleHumans_.ElementAt(cr.id_);
                            if (sh.type_ == 0) {
                                if (frame_ % 4 == 0) {
                                    sh.Attack(false);
                                }
                                break;
                            }

                        }
                        upName++;
                    }
                }
                // Panels are spread across 280 pixels but are never spaced more than PANEL_W + 3
                // apart. The raised panel is drawn 2 pixels higher.
                for (int i = 0; i < comboSelect_.Size(); i++) {
                    float xInc = pxInc;
                    if (n > 1) {
                        xInc = (280f - PANEL_W) / (n - 1);
                    }
                    if (xInc > pxInc) {
                        xInc = pxInc;
                    }
                    float x = px + i * xInc;
                    ComboRoulette cr = (ComboRoulette)comboSelect_.ElementAt(i);
                    DrawComboPanelSelect(g, cr, x, py + (upName == i ? -2 : 0));

                }
                //----------------------
                return;
            }
            //----------------------------------------------
            for (int i = 0; i < selNumH; i++) {
                // hgap is 0, so all four slots share one row, pw apart.
                int x = basexInc + i * pw;
                int y = basey + i * hgap;

                KichiEquipData kichiEquip = apdat_.kichiEquips_[i];

                //--- 操作可能かどうか ---
                bool changePower = true;
                // A slot is usable only in state 0, after the enemy has arrived, with at least one
                // living resident, and with equipment present.
                if (state_ != 0) {
                    changePower = false;
                }
                if (!apdat_.stageMap_.IsArriveEnemy() || apdat_.stageMap_.GetAliveResidentList().Size() == 0) {
                    changePower = false;
                }


                if (kichiEquip == null) {
                    changePower = false;
                }
                //合体技
                if (kichiEquip != null && kichiEquip.Check(2) && changePower) {
                    for (int j = 0; j < apdat_.battleHumans_.Size(); j++) {
                        StageHuman sh = apdat_.battleHumans_.ElementAt(j);
                        if (BitUtil.Check(sh.flag_, 32768)) { //逃げていたら
                            continue;
                        }

                        if (!sh.Visible() || sh.IsDeath()) {
                            continue;
                        }
                        if (!sh.IsHenshin()) {
                            changePower = false;
                        }
                    }
                    if (!IsAttackOK()) {
                        changePower = false;
                    }
                    if (kichiEquip.gattaiWazaPoint_ < 300) {
                        changePower = false;
                    }
                    if (apdat_.stageMap_.GetAliveResidentsCount() < 2) {
                        changePower = false;
                    }

                }
                // Unusable slots are drawn at alpha 0x80; the render mode is set back to opaque
                // after the slot face.
                int iA = 0xff;
                if (!changePower) {
                    iA = 0x80;
                }
                //--- 半透明チェック ---
                if (!changePower) {
                    g.SetRenderMode(0, iA, 0xff - iA);
                }
                //----------------------

                //------------------------------
                int W = 36;
                // An empty slot is a gradient box. A flag-2 slot uses frame 1 of seb 37 at 300
                // points or more, else frame 0. Other equipment shows its icon_ frame.
                if (kichiEquip == null) {

                    apdat_.DrawGradationBox(g, x, y
                        , W, 36
                        , Graphics.GetColorOfRGB(0, 0, 0), Graphics.GetColorOfRGB(0xff, 0xff, 0xff)
                        , Graphics.GetColorOfRGB(0xff, 0xff, 0xff), AppData.COLOR_GRAY, -80
                    );
                } //合体技
                else if (kichiEquip != null && kichiEquip.Check(2)) {
                    W = SIDEBAR_W;
                    apdat_.resInterface_.seb[37].DrawFrame(g, x, y, apdat_.resInterface_.img, kichiEquip.gattaiWazaPoint_ < 300 ? 0 : 1, -1);

                } else {
                    apdat_.resCom_.seb[159].DrawFrame(g, x, y, apdat_.resCom_.img, kichiEquip.icon_, -1);
                }
                if (!changePower) {
                    g.SetRenderMode(0, 255, 0);
                }
                //--- エフェクトバー ---
                if (kichiEquip == null)
                    continue;
                // Normal equipment shows a gauge of effFrame_ against GetKoukaFrame while the
                // effect runs. Otherwise it shows its cost, right-aligned, with the cost icon
                // placed from the right edge that DrawNumImage returns.
                if (!kichiEquip.Check(2)) {
                    if (kichiEquip.effFrame_ > 0) {
                        int gy = 8;
                        apdat_.DrawFillGaugeBar(g, x + 1, y + 36 - gy - 1, 36 - 2, gy
                        , kichiEquip.effFrame_, kichiEquip.GetKoukaFrame()
                        , AppData.COLOR_WHITE, AppData.COLOR_LIGHT_YELLOW, AppData.COLOR_BLACK);
                    } //--- コスト表示 ---
                    else {
                        int right = apdat_.DrawNumImage(g, 20, "", kichiEquip.cost_, "", x + 36 - 1, y + 36 - 2, 0, 68);
                        apdat_.resCom_.seb[50].DrawFrame(g, right - 17, y + 36 - 15, apdat_.resCom_.img, 0, -1);

                    }
                    //どれか一つでもピンチだったら表示する
                    if (kichiEquip.Check(64) && changePower) {
                        // For usable flag-64 equipment, a pinch bubble is shown if any living
                        // resident is in a pinch; it bobs 1 pixel, switching every 10 updates.
                        bool isOk = false;
                        for (int j = 0; j < apdat_.battleResidents_.Size(); j++) {
                            StageHuman sh = apdat_.battleResidents_.ElementAt(j);
                            if (sh.IsDeath()) {
                                continue;
                            }
                            if (sh.IsPinch()) {
                                isOk = true;
                            }
                        }
                        if (isOk) {
                            apdat_.DrawFukidashi(g, x + 18, y + update_ / 10 % 2, AppData.FUKI.PINCH, true);
                        }
                    }
                } //--- 合体技ゲージ ---
                else {
                    //枠背景
                    int w1 = apdat_.resCom_.seb[18].GetBoundingRect(0)[2];
                    // The bounding rect of frame 0 gives the size of the gauge background, and
                    // frame 1 gives the fill zone's offset and width.
                    int H1 = apdat_.resCom_.seb[18].GetBoundingRect(0)[3];
                    apdat_.resCom_.seb[18].DrawFrame(g, x + 1, y + 36 - H1 - 1, apdat_.resCom_.img, 0, -1);
                    int x0 = apdat_.resCom_.seb[18].GetBoundingRect(1)[0];//ゲージゾーンのX座標
                    int W2 = apdat_.resCom_.seb[18].GetBoundingRect(1)[2];//ゲージゾーンのW座標
                    // The fill is proportional to points out of 300. With W2 of 60, 150 points
                    // gives 30. Only exactly 300 fills the gauge: 350 gives 70, which is clamped
                    // to 59.
                    int w = kichiEquip.gattaiWazaPoint_ * W2 / 300;
                    if (w >= W2 && kichiEquip.gattaiWazaPoint_ != 300) {
                        w = W2 - 1;
                    }
                    // The fill's right end and vertical middle are saved in fields; nothing in
                    // this method reads them.
                    gattaiwazaGaugeRight_ = x + 1 + x0 + w;
                    gattaiwazaGaugeMiddle_ = y + 36 - H1 - 1 + H1 / 2;
                    //エフェクト
                    if (apdat_.stageMap_.effGaugeFrame_ > 0) {
                        // The flash colour follows a parabola over f that peaks white at f 5. At f
                        // 0 it is r and g 55, b 105.
                        int f = 10 - apdat_.stageMap_.effGaugeFrame_;//0~10
                        int r = -8 * (f - 5) * (f - 5) + 0xff;
                        int g0 = -8 * (f - 5) * (f - 5) + 0xff;
                        int b = -6 * (f - 5) * (f - 5) + 0xff;
                        g.SetColor(Graphics.GetColorOfRGB(r, g0, b));
                        g.FillRect(x + 1, y + 36 - H1 - 1, w1, H1);
                    }
                    // Clipping to the fill width makes frame 1 show only the filled part of the
                    // gauge; the pop restores the previous clip.
                    g.PushImageClip(x + 1 + x0, y + 36 - H1 - 1, w, H1);//切り取り
                    apdat_.resCom_.seb[18].DrawFrame(g, x + 1, y + 36 - H1 - 1, apdat_.resCom_.img, 1, -1);
                    g.PopImageClip();//切り取り解除
                    // A full gauge gets the marker effect only when the combined attack is usable.
                    if (kichiEquip.gattaiWazaPoint_ >= 300 && changePower) {
                        view_.DrawMarkerEffect(g, x, y, SIDEBAR_W, 36, apdat_.drawCounter_);
                    }
                }
            }
            //----------------------------------------------
            //---------------- 研究データ ----------------
            apdat_.resStageObj_.seb[10].DrawFrame(g, basex + 7, basey + 4, apdat_.resStageObj_.img, 0, -1);
            // The research point count is drawn right of its icon, at the left end of the bar.
            apdat_.DrawNumImage(g, 21, "", apdat_.GetResearchPoint(), "", basex + 7 + 21, basey + 4 + 12, 0, 2);
            //----------------------------------------------

            FormBase form = formMan_.GetTopForm();
            bool isCharacterPat = false;
            // The character pad is drawn lit (frame 0) while a SubForm of type 107 is on top.
            if (form.GetId() == 4 && ((SubForm)form).type_ == 107) {
                isCharacterPat = true;
            }

            // If basex - 40 would be negative, the pad moves to (10,56); AddTouchBottomBar uses
            // the same fallback.
            if (basex - 50 + 10 >= 0) {
                //---------------- キャラクターパット ----------------
                apdat_.resInterface_.seb[24].DrawFrame(g, basex - 50 + 10, basey + 5, apdat_.resInterface_.img, isCharacterPat ? 0 : 1, -1);
                //----------------------------------------------
            } else {
                apdat_.resInterface_.seb[24].DrawFrame(g, 10, 56, apdat_.resInterface_.img, isCharacterPat ? 0 : 1, -1);
            }
            //---------------- 設定ボタン ----------------
            apdat_.resInterface_.seb[37].DrawFrame(g, GetSideBarLeft(), basey, apdat_.resInterface_.img, touchWait_ <= 0 ? 2 : 3, -1);
            //----------------------------------------------
            if (_keyPressCount >= 8) {
                // With 8 or more key presses, seb 57 frame 1 is shown. Otherwise frame 0 appears
                // only when a visible, living resident is below max HP, and this is checked only
                // before the first touch or with fewer than 5 residents.
                apdat_.resStageObj_.seb[57].DrawFrame(g, GetSideBarLeft(), basey + 4, apdat_.resStageObj_.img, 1, -1);
            } else {
                bool isHeal = false;
                if (touchCnt_ == 0 || apdat_.battleResidents_.Size() < 5) {
                    for (int i = 0; i < apdat_.battleResidents_.Size(); i++) {
                        StageHuman sh = apdat_.battleResidents_.ElementAt(i);
                        if (!sh.Visible() || sh.IsDeath()) {
                            continue;
                        }

                        if (sh.GetHp() != sh.GetHpMax()) {
                            isHeal = true;
                            break;
                        }

                    }

                }
                if (isHeal) {
                    apdat_.resStageObj_.seb[57].DrawFrame(g, GetSideBarLeft(), basey + 4, apdat_.resStageObj_.img, 0, -1);
                }
            }
            //---------------- ナビ ----------------
            if (touchCnt_ == 0 && state_ == 0) {
                // Before the first touch in state 0, the navigation arrow jiggles 1 pixel next to
                // the side bar.
                apdat_.DrawSebScale2(g, GetSideBarLeft() - 4 + apdat_.drawCounter_ / 2 % 2, basey + (vh - basey) / 2, apdat_.resCom_.seb[1], 0, 200, null, null);
            }
            //----------------------------------------------
        }
        //***********************************************************************
        /// <summary>
        /// 下部バーのタッチ
        /// </summary>
        /// <param name="g">Graphics</param>
        ///***********************************************************************
        public void AddTouchBottomBar(Graphics g) {
            //---------------- 座標,カラー設定 ----------------
            int vw = VIEW_W;
            // Same layout as DrawBottomBar, so each touch area lies over its drawn slot.
            int vh = VIEW_H;
            int pw = PINCH_SACLE_PADDING;
            int hgap = 0;
            int selNumH = 4;
            int basex = (vw - (8 * 45)) / 2 + 50;
            int basexInc = basex + 58;
            int basey = vh - 36 - 1;
            if (basexInc + 3 * pw + SIDEBAR_W > GetSideBarLeft()) {
                basexInc = GetSideBarLeft() - (3 * pw + SIDEBAR_W);
                basex = basexInc - 58;
            }
            //----------------------------------------------

            for (int i = 0; i < selNumH; i++) {
                int x = basexInc + i * pw;
                int y = basey + i * hgap;
                KichiEquipData kichiEquip = apdat_.kichiEquips_[i];
                //--- 操作可能かどうか ---
                bool changePower = true;
                // Same enable rules as in drawing; unusable or empty slots get no touch area.
                if (state_ != 0) {
                    changePower = false;
                }
                if (!apdat_.stageMap_.IsArriveEnemy() || apdat_.stageMap_.GetAliveResidentList().Size() == 0) {
                    changePower = false;
                }
                if (kichiEquip == null) {
                    changePower = false;
                }
                //合体技
                if (kichiEquip != null && kichiEquip.Check(2) && changePower) {
                    for (int j = 0; j < apdat_.battleHumans_.Size(); j++) {
                        StageHuman sh = apdat_.battleHumans_.ElementAt(j);
                        if (BitUtil.Check(sh.flag_, 32768)) { //逃げていたら
                            continue;
                        }

                        if (!sh.Visible() || sh.IsDeath()) {
                            continue;
                        }
                        if (!sh.IsHenshin()) {
                            changePower = false;
                        }
                    }
                    if (!IsAttackOK()) {
                        changePower = false;
                    }
                    if (kichiEquip.gattaiWazaPoint_ < 300) {
                        changePower = false;
                    }
                    if (apdat_.stageMap_.GetAliveResidentsCount() < 2) {
                        changePower = false;
                    }

                }

                if (kichiEquip == null)
                    continue;
                // Flag-2 slots get SIDEBAR_W as touch width, matching their wider face.
                int H = 36;
                if (kichiEquip.Check(2)) {
                    H = SIDEBAR_W;
                }
                if (changePower) {
                    // The touch value is kichiEquip.id_ ORed into a fixed base, so each equipment
                    // gets its own value.
                    GameView.AddTouch(g, 42, x, y, H, 36, 851968 | kichiEquip.id_);
                }
            }

            FormBase form = formMan_.GetTopForm();
            if (basex - 50 + 10 >= 0) {
                // The character pad touch is a PINCH_SACLE_PADDING square at the same spot the pad
                // is drawn, created with option 8.
                GameView.AddTouch(g, 48, basex - 50 + 10, basey + 5, PINCH_SACLE_PADDING, PINCH_SACLE_PADDING, 132072, TouchOption.Create(8));
            } else {
                GameView.AddTouch(g, 48, 10, 56, PINCH_SACLE_PADDING, PINCH_SACLE_PADDING, 132072, TouchOption.Create(8));
            }
            // The settings touch covers the side bar column from basey to the bottom of the view.
            GameView.AddTouch(g, 52, GetSideBarLeft(), basey, SIDEBAR_W, vh - basey, 133072);
        }
    }
}
