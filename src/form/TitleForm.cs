/*
 * Runs the title screen as a form that loads its own image sets, animates a title and TV-screen
 * intro, and waits for the player to start. Init loads two resource sets from record store 1,
 * applies sound volume from the system save and sets the menu soft labels through ChangeState.
 * Each Update advances the frame counters, reads keys and soft labels, and acts on the dialog or
 * FriendForm this form pushed earlier. StartGame starts a new game or continues a saved one; on
 * continue it also starts a thread whose Run refreshes server info. Draw builds the screen,
 * OnTouchEvent routes touches, and Finish or DisposeResource release the resources.
 */
namespace form {

    using kairo.unity.form;
    using kairo.unity.graph;
    using kairo.unity.io;
    using kairo.unity.ui;
    using kairo.unity.util;
    using java.lang;
    using java.util;
    using main;
    
    
    public class TitleForm : MyFormBase, JRunnable {
        
        /// <summary>
        /// Application-wide data, cached in Init; the system save array sysSave_.ints read through
        /// it holds the volume levels, the chosen save slot and each slot's occupancy.
        /// </summary>
        private AppData apdat_;

        private kairo.unity.ui.Canvas canvas_;
        
        private FormManager formMan_;
        
        #region タイトル画面リソース
        private const int RESTITLE_SEB_BACK = 0;

        private const int RESTITLE_SEB_BUTTON = 1;

        private const int RESTITLE_SEB_STAR = 2;
        
        private const int RESTITLE_SEB_TITLE = 3;
        
        /// <summary>
        /// Title images, loaded in Init or LoadResource and released in Finish or DisposeResource;
        /// Draw indexes its seb array with the RESTITLE constants.
        /// </summary>
        private ResourceManager resTitle_;
        #endregion

        #region 任意のイベント画像リソース
        /// <summary>
        /// One row per state, each holding two indices into AppData.softLabels_; ChangeState
        /// indexes it by state, so only STATE_MENU has a row. The values 11 and 2 are the ones
        /// Update tests with IsPushSoftLabel.
        /// </summary>
        private static readonly int[][] softLabels_ = new int[][] { new int[] { 11, 2 } };

        /// <summary>
        /// Event images; Draw uses its seb entries 1 (TV frame), 6 and 7.
        /// </summary>
        private ResourceManager resEvents_;

        private const int RESEVENT_SEB_TV00 = 1;

        private const int RESEVENT_SEB_TV01 = 2;

        private const int RESEVENT_SEB_TV02 = 3;

        private const int RESEVENT_SEB_TV03 = 4;

        private const int RESEVENT_SEB_TV04 = 5;

        private const int RESEVENT_SEB_TV05 = 6;

        private const int RESEVENT_SEB_TV06 = 7;

        private const int RESEVENT_SEB_TV07 = 8;
        #endregion

        #region ============= ステート ============ 
        
        private const int STATE_MENU = 0;
        
        /// <summary>
        /// Only STATE_MENU is ever assigned; Update and Draw do their menu work only while it is 0.
        /// </summary>
        private int state_;

        /// <summary>
        /// Menu entries; the length is the modulus that wraps selMenu_, so with one entry the
        /// selection always stays 0.
        /// </summary>
        private string[] title = new string[] {"スタート"};

        private const int MENU_START = 0;

        private const int MENU_END = 1;

        /// <summary>
        /// Current menu index, also read and written by the touch layer through Get/SetTouchValue.
        /// </summary>
        private int selMenu_;

        /// <summary>
        /// Dialog last pushed by this form, cleared once Update has acted on it. value1_ 0 marks
        /// the exit confirmation, value1_ 1 the site prompt, and dialogId_ DLGID_EXIT the network
        /// failure dialog from Run.
        /// </summary>
        private SubForm dialog_;
        
        /// <summary>
        /// FriendForm pushed after a successful continue; Update switches to the game form when its
        /// result_ is not -1, then drops the reference.
        /// </summary>
        private system.form.FriendForm friendForm_;

        /// <summary>
        /// Counter driving the title drop-in and the TV intro; the confirm key sets it to 300 to
        /// skip them.
        /// </summary>
        private int titleFrame_;

        /// <summary>
        /// Number of consecutive Update calls with key bit 0x800 held; it is reset to 0 on release.
        /// </summary>
        private int POUND_PRESS_CNT;

        private bool STAR;

        /// <summary>
        /// Save slot index taken from sysSave_.ints[7]; ints[6 + selectSave_] equal to -1 means the
        /// slot is empty.
        /// </summary>
        private int selectSave_;

        private int currentSave_;

        public int frame_;

        /// <summary>
        /// Name handed to AppData.NewGame, built in Init from the translated farm name plus a
        /// trailing backspace character.
        /// </summary>
        public string newGameName_;

        public int newGameFrame1_;

        public int newGameFrame2_;

        /// <summary>
        /// Update removes all forms when the pending dialog carries this id.
        /// </summary>
        public const int DLGID_EXIT = 101;
        #endregion

        #region ============= スレッド ============ 

        /// <summary>
        /// Thread running Run; while it is non-null, Draw shows the connect indicator and registers
        /// no title touch areas.
        /// </summary>
        private JThread th_;

        private const int THSTATE_NONE = 0;

        private const int THSTATE_RUN = 1;

        private const int THSTATE_SUCCESS = 2;

        private const int THSTATE_FAILURE = 3;

        private int threadState_;
        #endregion

        /// <summary>
        /// Set when the title reaches its resting position in Draw or when the confirm key is
        /// pressed; gates the start button, the subtitle and game start.
        /// </summary>
        private bool _finishTitleAnim;

        // タイトル背景のスクロール量
        private int bgScrollFrame_;

        /// <summary>
        /// Millisecond time at which component 30 was touched down; 0 means no press is being
        /// tracked.
        /// </summary>
        private long webTouchBegin_;

        /// <summary>
        /// Passes 1 to the base; OnTouchEvent compares the top form's id with 1 before opening
        /// SpForm.
        /// </summary>
        public TitleForm()
                : base(1) {
        }
        
        public override string ToString() {
            return "TitleForm:" + this.state_;
        }
        
        /// <summary>
        /// Loads resources and settings; it must run before Update or Draw, which use the cached
        /// singletons and resources.
        /// </summary>
        public override bool Init() {
            base.Init();
            this.apdat_ = AppData.GetInstance();
            this.canvas_ = Canvas.GetInstance();
            this.formMan_ = FormManager.GetInstance();
            this.canvas_.DecideKeyState();
            
            // タイトルリソースをロードします 
            resTitle_ = new ResourceManager(null, null, null, null, null, null, null);
            // Both image sets come from record store 1, records 2 and 4, and are loaded with mode
            // 3.
            resTitle_.Load(RecordStore.ReadRecord(1, 2), 3);
            {
                resEvents_ = new ResourceManager("img4.inf", "seb4.inf", null, null, null, null, null);
                resEvents_.Load(RecordStore.ReadRecord(1, 4), 3);
            }

            newGameName_ = LT("すこやか農園") + "\b";

            // Sets the menu soft labels and the state in one step.
            ChangeState(STATE_MENU);
            this.selMenu_ = 0;
            this.selectSave_ = this.apdat_.sysSave_.ints[7];
            this.currentSave_ = this.apdat_.sysSave_.ints[7];
            SoundPlayer player = SoundPlayer.GetInstance();
            // Stored volume levels are multiplied by 0x33 (51), so level 5 gives 255 and level 3
            // gives 153; level 0 also mutes the channel.
            player.SetVolume(0, this.apdat_.sysSave_.ints[3] * 0x33);
            player.SetMute(0, this.apdat_.sysSave_.ints[3] == 0);
            player.SetVolume(1, this.apdat_.sysSave_.ints[4] * 0x33);
            player.SetMute(1, this.apdat_.sysSave_.ints[4] == 0);
            this.POUND_PRESS_CNT = 0;
            this.STAR = false;
            if (kairo.common.cfg.Config.PRINT) {
                Log.Info("total:" + JRuntime.GetRuntime().TotalMemory(), null);
            }
            if (kairo.common.cfg.Config.PRINT) {
                Log.Info("free:" + JRuntime.GetRuntime().FreeMemory(), null);
            }
            return true;
        }
        
        /// <summary>
        /// Runs the per-frame title logic; it returns true on every path except those that return
        /// the result of a push or form change.
        /// </summary>
        public override bool Update() {
            base.Update();
            // Nothing runs until the common resources exist, which Draw checks the same way.
            if (this.apdat_.resCom_ == null) {
                return true;
            }

            apdat_.PlayBgm(12);
            
            // 背景のスクロール量 
            this.bgScrollFrame_ = AppData.ClampMax(this.bgScrollFrame_ + 1, 0x7FFFFFFE);
            this.frame_ = AppData.ClampMax(this.frame_ + 1, 0x7FFFFFFE);
            this.titleFrame_ = AppData.ClampMax(this.titleFrame_ + 1, 0x7FFFFFFE);

            // データ移行中はタイトルの操作を止める
            if (!system.migration.MyMigration.GetInstance().Update(this)) {
                return true;
            }

            // The previous count is kept so that, on the call where the key is released, press_cnt
            // still holds how long it was held.
            int press_cnt = this.POUND_PRESS_CNT;
            if (this.canvas_.CheckKeyState(0x800)) {
                this.POUND_PRESS_CNT++;
                if (this.POUND_PRESS_CNT > 80) {
                    // Holding the key for more than 80 consecutive calls opens SpForm.
                    return base.Push(new SpForm());
                }
            }
            else {
                this.POUND_PRESS_CNT = 0;
            }
            if (this.state_ == 0) {
                // Debug reset, only with DEBUG_CMD_DEV and not PTW: a press of 1 to 19 calls that
                // ends on this call switches off flag 1 in ints[1], zeros ints[2], empties record
                // store 1, saves the system data and returns to the boot form.
                if (((kairo.common.cfg.Config.DEBUG_CMD_DEV && (this.POUND_PRESS_CNT == 0)) && (0 < press_cnt)) && ((press_cnt < 20) && !kairo.common.cfg.Config.PTW)) {
                    this.apdat_.sysSave_.ints[1] = kairo.unity.util.BitUtil.Off(this.apdat_.sysSave_.ints[1], 1);
                    this.apdat_.sysSave_.ints[2] = 0;
                    RecordStore store = null;
                    try {
                        store = RecordStore.OpenRecordStore(1);
                        store.RemoveAllRecord();
                        this.apdat_.SaveSystem();
                    }
                    catch (System.Exception exception) {
                        if (kairo.common.cfg.Config.PRINT) {
                            Log.Info(exception);
                        }
                    }
                    finally {
                        // The store is closed even when clearing fails, and close errors are
                        // ignored; the reset still ends at the boot form.
                        if (store != null) {
                            try {
                                store.CloseRecordStore();
                            }
                            catch (System.Exception) {
                            }
                        }
                        store = null;
                    }
                    return this.formMan_.ChangeCurrentForm(this.apdat_.frmBoot_, false);
                }
                if (this.canvas_.CheckKeyRepeat(0x20000)) {
                    // Adding the length before the modulus keeps the index non-negative: with 3
                    // entries, 0 becomes (0 - 1 + 3) % 3 = 2.
                    this.selMenu_ = ((this.selMenu_ - 1) + this.title.Length) % this.title.Length;
                }
                if (this.canvas_.CheckKeyRepeat(0x80000)) {
                    this.selMenu_ = ((this.selMenu_ + 1) + this.title.Length) % this.title.Length;
                }
                // Type 0x10 is the FriendForm created by ContinueGame; any result other than -1
                // moves on to the game form.
                if ((this.friendForm_ != null) && (this.friendForm_.type_ == 0x10)) {
                    if (this.friendForm_.result_ != -1) {
                        this.formMan_.ChangeCurrentForm(this.apdat_.frmGame_, false);
                    }
                    this.friendForm_ = null;
                    return true;
                }
                if (dialog_ != null) {
                    // The network failure dialog from Run ends the application whatever button was
                    // chosen.
                    if (dialog_.dialogId_ == DLGID_EXIT) {
                        this.dialog_ = null;
                        return this.formMan_.RemoveAllForms();
                    }
                    // Result 0 of the exit confirmation removes all forms; result 0 of the site
                    // prompt opens the site; any other answer just clears dialog_.
                    if ((dialog_.value1_ == 0) && (dialog_.result_ == 0)) {
                        this.dialog_ = null;
                        return this.formMan_.RemoveAllForms();
                    } else if ((dialog_.value1_ == 1) && (dialog_.result_ == 0)) {
                        this.dialog_ = null;
                        Canvas.OpenBrowser(kairo.common.cfg.Config.URL_SITE);
                    }
                    this.dialog_ = null;
                }

                if (apdat_.IsPushSoftLabel(2)) {
                    // value1_ 0 tags this dialog as the exit confirmation handled above.
                    this.dialog_ = SubForm.MakeDialog(LT("ゲームを終了します"), LT("はい\tいいえ"));
                    this.dialog_.value1_ = 0;
                    return this.formMan_.Push(this.dialog_);
                }

                if (apdat_.IsPushSoftLabel(11)) {
                    // プライバシーポリシーへ
                    Canvas.OpenBrowser(kairo.common.cfg.Config.URL_SITE);
                    return true;
                }

                // The first confirm press only skips the intro: at titleFrame_ 300, anim in Draw
                // is 290, past every TV phase, and the title is drawn at rest. A later press
                // starts the game.
                if (this.canvas_.CheckKeyPulse(0x100000)) {
                    //  タイトルアニメーションが終わってないならアニメーションを終わらせる。
                    if (!_finishTitleAnim) {
                        _finishTitleAnim = true;
                        titleFrame_ = 300;
                        //  タイトルアニメーションが終わっているならゲームスタート
                    } else {
                        if (this.selMenu_ == 0) {
                            this.StartGame();
                        }
                    }
                }
            }
            return true;
        }
        
        /// <summary>
        /// Loads the chosen slot, falling back to backup records when the normal load throws, then
        /// pushes a FriendForm of type 0x10. An empty slot only shows a message.
        /// </summary>
        private void ContinueGame() {
            if (this.apdat_.sysSave_.ints[6 + this.selectSave_] != -1) {
                try {
                    this.canvas_.UpdateSoftLabel();
                    try
                    {
                        this.apdat_.LoadGame(this.selectSave_);
                    }
                    catch (System.Exception originalException)
                    {
                        // The fallback tries record 5 and then record 3 of store 0; empty records
                        // are skipped.
                        byte[] recordData = null;
                        bool isLoaded = false;
                        for (int iLoaded = 0; iLoaded < 2; iLoaded++) {
                            try {
                                if (iLoaded == 0) {
                                    recordData = RecordStore.ReadRecord(0, 5);
                                }
                                if (iLoaded == 1) {
                                    recordData = RecordStore.ReadRecord(0, 3);
                                }
                                if (recordData == null || recordData.Length <= 0) {
                                    continue;
                                }

                                // Parsing into a Property with the default tables checks the
                                // record before it is used; a parse exception sends this attempt
                                // to the catch.
                                Property save = new Property(AppData.defSaveP_, AppData.defSaveI_, AppData.defSaveL_, AppData.defSaveS_, AppData.defSaveB_);
                                save.Load(recordData);
                                save = null;
                                this.canvas_.SetSoftLabel(string.Empty, string.Empty, null, null);
                                this.canvas_.UpdateSoftLabel();
                                // A record that loads gets a new GameForm, becomes the current
                                // form, and is written back to record 1 of store 0.
                                this.apdat_.LoadGame(this.selectSave_, false, recordData);
                                this.apdat_.frmGame_ = new GameForm();
                                this.formMan_.ChangeCurrentForm(this.apdat_.frmGame_, false);
                                RecordStore.WriteRecord(0, 1, recordData);
                                isLoaded = true;
                                break;
                            }
                            catch (System.Exception inner) {
                                // Each failed attempt clears the partly loaded save and shows a
                                // dialog before the next record is tried.
                                this.apdat_.save_ = null;
                                if (kairo.common.cfg.Config.PRINT) {
                                    Log.Info(inner);
                                }
                                this.formMan_.Push(SubForm.MakeDialog("ロードに失敗しました"));
                            }
                        }
                        // When neither backup loads, the original exception is logged and the
                        // method returns without pushing FriendForm.
                        if (!isLoaded) {
                            this.apdat_.save_ = null;
                            if (kairo.common.cfg.Config.PRINT) {
                                Log.Info(originalException);
                            }
                            this.formMan_.Push(SubForm.MakeDialog(LT("ロードに失敗しました")));
                            return;
                        }
                    }
                }
                catch (System.Exception exception3) {
                    this.apdat_.save_ = null;
                    if (kairo.common.cfg.Config.PRINT) {
                        Log.Info(exception3);
                    }
                    this.formMan_.Push(SubForm.MakeDialog(LT("ロードに失敗しました")));
                    return;
                }
                // Reached after the normal load or a successful fallback.
                this.friendForm_ = new system.form.FriendForm(0x10);
                base.Push(this.friendForm_);
            }
            else {
                this.formMan_.Push(SubForm.MakeDialog(LT("セーブデータがありません")));
            }
        }
        
        /// <summary>
        /// Creates a game in the selected slot; on failure the save is cleared and a dialog is
        /// shown, and the title stays current.
        /// </summary>
        private void NewGame() {
            try {
                this.apdat_.NewGame(this.selectSave_, this.newGameName_);
            }
            catch (System.Exception exception) {
                this.apdat_.save_ = null;
                if (kairo.common.cfg.Config.PRINT) {
                    Log.Info(exception);
                }
                this.apdat_.save_ = null;
                base.Push(SubForm.MakeDialog(LT("ゲーム開始に失敗しました")));
                return;
            }
            // Runs only when AppData.NewGame did not throw.
            this.formMan_.ChangeCurrentForm(this.apdat_.frmGame_, false);
        }
        
        /// <summary>
        /// Draws the title screen and registers its touch areas; it draws nothing of its own until
        /// the common resources exist.
        /// </summary>
        public override void Draw(Graphics g) {
            base.Draw(g);
            if (this.apdat_.resCom_ == null) {
                return;
            }

            #region 画面描画

            int lcdW = view_.GetGameWidth();
            int lcdH = view_.GetGameHeight();
            // Width of the side bars outside a centred 440-wide area: lcdW 480 gives (480 - 440) /
            // 2 + 1 = 21, so bars cover x 0–21 and 459–480.
            int div = (lcdW - 440) / 2 + 1;
            g.SetColor(249, 244, 249);
            g.FillRect(0f, 0, div, lcdH);
            g.SetColor(254, 248, 250);
            g.FillRect(lcdW - div, 0, div, lcdH);

            #region  背景の描画
            // 背景タイル
            for (int y = 0; y < 2; y++) {
                for (int x = 0; x < lcdW; x += 52 * 2) {
                    int ly = (240 * y - (draw_ / 2) % (240));
                    this.resTitle_.seb[RESTITLE_SEB_BACK].DrawFrame(g, lcdW / 2, ly, this.resTitle_.img, 0);

                    int x1 = (240 * y - (draw_ * 2) % (240));
                    this.resTitle_.seb[RESTITLE_SEB_STAR].DrawFrame(g, x, x1, this.resTitle_.img, 0);
                }
            }

            // 何かのアニメーション 
            int anim = GetAnimationFrame(this.titleFrame_, 10, 1);

            if (this.titleFrame_ >= 50) {

                // タイトル縦位置   
                int defY = 25;
                // The title appears after 50 frames and eases from y -135 toward 25.
                int titileY = Graph.Easing(-135, defY, 50, this.titleFrame_ - 50, 80);
                //  気持ち上下ブルブルします。
                if (_finishTitleAnim) {
                    // Once finished, the y alternates between +0 and +1 every 12 frames.
                    titileY += titleFrame_ / 12 % 2;
                }
                this.apdat_.DrawSebScale2(g, lcdW / 2, titileY, this.resTitle_.seb[RESTITLE_SEB_TITLE], 0, 50, null, null);
                // Reaching the resting y is what ends the intro when no key is pressed.
                if (titileY == defY) {
                    _finishTitleAnim = true;
                }
            }

            g.SetOrigin(0, 0);
           
            // Three characters stand at the bottom left at x 60, 95 and 130, and three at the
            // bottom right, 35 apart from lcdW - 60 inward.
            apdat_.equipData_[2].DrawTitle(g, 60, lcdH - 16, 149, this.titleFrame_ / 2);
            apdat_.equipData_[1].DrawTitle(g, 95, lcdH - 16, 149, this.titleFrame_ / 2);
            apdat_.equipData_[0].DrawTitle(g, 130, lcdH - 16, 149, this.titleFrame_ / 2);

            apdat_.equipData_[3].DrawTitle(g, lcdW - 60, lcdH - 16, 150, this.titleFrame_ / 2);
            apdat_.equipData_[4].DrawTitle(g, lcdW - 60 - 35, lcdH - 16, 150, this.titleFrame_ / 2);
            apdat_.equipData_[115].DrawTitle(g, lcdW - 60 - 70, lcdH - 16, 150, this.titleFrame_ / 2);
            
            this.DrawTVWaku(g, 0, 0, lcdW, lcdH, this.resEvents_.seb[8 - 7]);

            // テレビモニター
            g.SetColor(AppData.COLOR_BLACK);
            // TV screen phases by anim: at 0 a grey gradient; at 1–6 the same gradient plus a
            // bright band eased down from y 20 to lcdH inside a clip; at 7–10 white; at 11–14
            // black in render mode 1; after 14 nothing covers the title.
            if (anim == 0) {
                AppData.DrawGradation(g, 20, 20, lcdW - 40, lcdH - 39, Graphics.GetColorOfRGB(156, 156, 156), Graphics.GetColorOfRGB(79, 79, 79));
            }
            else if (anim <= 6) {
                AppData.DrawGradation(g, 20, 20, lcdW - 40, lcdH - 39, Graphics.GetColorOfRGB(156, 156, 156), Graphics.GetColorOfRGB(79, 79, 79));
                g.ClipRect(20, 20, lcdW - 40, lcdH - 39, true);
                int lineY = Graph.Easing(20, lcdH, 6, anim, 0);
                AppData.DrawGradation(g, 20, lineY, lcdW - 40, 12, Graphics.GetColorOfRGB(176, 174, 158), Graphics.GetColorOfRGB(255, 246, 181));
                AppData.DrawGradation(g, 20, lineY + 12, lcdW - 40, 12, Graphics.GetColorOfRGB(255, 246, 181), Graphics.GetColorOfRGB(176, 174, 158));
                g.PopClip();
            }
            else if (anim <= 6+4) {
                g.SetColor(AppData.COLOR_WHITE);
                g.FillRect(20, 20, lcdW - 40, lcdH - 39);
            }
            else if (anim <= 6 + 4 + 4) {
                g.SetRenderMode(1, 128, 127);
                g.SetColor(AppData.COLOR_BLACK);
                g.FillRect(20, 20, lcdW - 40, lcdH - 39);
                g.SetRenderMode(0, 255, 0);
            }

            g.SetColor(Graphics.GetColorOfRGB(61, 68, 60));
            // Builds "ver2." followed by 14 padded to two digits, giving "ver2.14".
            g.DrawString("ver" + 2 + "." + StringUtil.FormatString(JString.ValueOf(14), 2, '0'), 24, 22);
            
            // The friend ID is parsed as a long and comma-grouped; with the language switch the
            // label moves 16 pixels left.
            string fid = main.AppData.CommaSeparate(JLong.ParseLong(system.friend.MyFriend.GetInstance().GetFriendID()));

            g.DrawString(LT("", fid), lcdW - 24 -
				(Language.IsLanguageSwitch()? 16: 0)
				, 22, 4);

            if (state_ == STATE_MENU) {
                if (_finishTitleAnim) {
                    if (this.state_ == STATE_MENU) {
                        // スタート
                        int[] wh = this.resTitle_.seb[RESTITLE_SEB_BUTTON].GetBoundingRect();
                        // The start button is centred using element 2 of its bounding rect, with
                        // its y at lcdH - 82.
                        int bottom = lcdH - 75 - 7;
                        this.resTitle_.seb[RESTITLE_SEB_BUTTON].DrawFrame(g, lcdW / 2 - wh[2] / 2, bottom, this.resTitle_.img, 0);

                        if (th_ == null) {
                            // While no server thread runs, a touch area the size of the screen is
                            // added; before the intro ends, AddTouch(2) is used instead.
                            surface.GameView.AddTouch(g, 0, 0, 0, lcdW, lcdH);
                        }
                    }               
                }
                else if (th_ == null) {
                    surface.GameView.AddTouch(2);
                }

                // Debug overlay, hidden during screen capture; a null language code is shown as "
                // null ".
                if (kairo.common.cfg.Config.DEBUG && kairo.common.cfg.Config.SHOW_DEBUG && !this.formMan_.IsCapturing()) {
                    string lang = Language.GetLanguageCode();
                    if (lang == null) {
                        lang = " null ";
                    }
                    g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
                    g.DrawString("DEBUG MODE["+lang+"]", 24, 39, 1);
                    g.DrawStringBold("2020/02/21 15:20:27", (float)(lcdW - 2), 39, Graphics.GetColorOfRGB(255, 255, 255), 4);
                    g.DrawString(kairo.common.cfg.Config.UNITY_EDITOR ? "UNITY_EDITOR" : "JIKKI", lcdW / 2, 2, 2);
                }
            }
            if (this.STAR) {
                g.SetColor(Graphics.GetColorOfRGB(0xff, 0, 0));
                g.DrawString(LT("☆"), 2, 16);
            }
            if (kairo.common.cfg.Config.TRIAL_VERSION) {
                g.SetColor(Graphics.GetColorOfRGB(0xff, 0xff, 0xff));
                g.DrawStringBold(LT("Lite版"), 235, 5, Graphics.GetColorOfRGB(0, 0, 0), 4);
            }

            Graphics.SetAutoTextLayout(true);
            // Auto text layout is on only for the language button, whose callback returns to the
            // boot form.
            system.form.LanguageForm.DrawButton(g, new System.Threading.ThreadStart(
                () => formMan_.ChangeCurrentForm(apdat_.frmBoot_, false) ), 20 );
            Graphics.SetAutoTextLayout(false);

            #region 「発進!!ヒーロー基地」表示
            if (_finishTitleAnim) {
                // The subtitle is shown only after the intro and only for a language code that is
                // not Japanese, not null, not en-US and not starting with '*'.
                if (!Jp() && Language.GetLanguageCode() != null
                    && Language.GetLanguageCode() != "en-US"
                    && !Language.GetLanguageCode().StartsWith("*")) {
                    string txt = LT("発進!!ヒーロー基地");
                    g.PushFont(9);
                    int x = lcdW / 2;
                    // The dark backdrop is at least 80 wide, 1 pixel wider than the text on each
                    // side.
                    int width = AppData.ClampMin(g.StringWidth(txt), 80);
                    int dy = 142;
                    g.SetColor(0, 0, 0, 96);
                    g.FillRect(x - width / 2 - 1, dy - 0.5f, width + 2, g.GetFont(null).GetHeight() + 1);
                    g.SetColor(255, 255, 255);
                    g.DrawString(txt, x, dy, 2);
                    g.PopFont();
                }
            }
            #endregion

            int x2 = -20;
            if (Language.IsLanguageSwitch()) x2 = -50;

            system.form.LoginForm.DrawButton(g, view_.GetGameWidth() + x2, 20);

            R.Library.Kairolib.DrawPrivacyPolicy(g, 5, 5, 3, Anchor.Left_Bottom_Layout);

            // データ移行（移行中はﾃﾞｰﾀｺｰﾄﾞを表示、それ以外はボタン）
            if (system.migration.MyMigration.GetInstance().Draw(g)) {
                system.migration.ui.Migration.DrawButton(g, lcdW - 104, 36);
            }

            this.resEvents_.seb[8 - 2].DrawFrame(g, lcdW / 2, lcdH - 4, this.resEvents_.img, 0);
            // seb 7 appears together with the TV intro, once anim passes 0.
            if (anim > 0) {
                this.resEvents_.seb[8 - 1].DrawFrame(g, lcdW / 2 + 142, lcdH - 5, this.resEvents_.img, 0);
            }
            this.apdat_.DrawSoftMenu(g, canvas_.GetSoftLabelL(), canvas_.GetSoftLabelR());
            if (this.th_ != null) {
                system.form.ConnectForm.DrawConnect(g);
            }

            #endregion
            #endregion
        }
        
        /// <summary>
        /// Reapplies the soft labels of the current state, replacing those set while the migration
        /// exchange was shown.
        /// </summary>
        public override bool Resume() {
            base.Resume();
            // データ移行の通信から戻ったらタイトルのソフトキーに戻す
            ChangeState(this.state_);
            return true;
        }
        
        /// <summary>
        /// Releases both image sets and clears the references so that later null checks skip them.
        /// </summary>
        public override bool Finish() {
            base.Finish();
            if (resTitle_ != null) {
                this.resTitle_.Dispose();
            }
            this.resTitle_ = null;
            if (resEvents_ != null) {
                this.resEvents_.Dispose();
            }
            this.resEvents_ = null;
            return true;
        }
        
        /// <summary>
        /// state must index a row of softLabels_, so only STATE_MENU works with the current table.
        /// </summary>
        private void ChangeState(int state) {
            int[] labels = softLabels_[state];
            if (labels != null) {
                base.SetSoftLabel(AppData.softLabels_[labels[0]], AppData.softLabels_[labels[1]], null, null);
            }
            this.state_ = state;
        }
        
        /// <summary>
        /// The type is masked to its upper 16 bits; type 196608 reports selMenu_ and every other
        /// type goes to the base.
        /// </summary>
        public override int GetTouchValue(int type, int index) {
            type = (int)(type & 0xffff0000);
            switch (type) {
                case 196608:{
                        return this.selMenu_;
                    }
                default: {
                        return base.GetTouchValue(type, index);
                    }
            }
        }
        
        /// <summary>
        /// Mirror of GetTouchValue, letting the touch layer set the menu selection.
        /// </summary>
        public override void SetTouchValue(int type, int value) {
            type = (int)(type & 0xffff0000);
            switch (type) {
                case 196608: {
                        this.selMenu_ = value;
                        break;
                    }
                default: {
                        base.SetTouchValue(type, value);
                        break;
                    }
            }
        }

        /// <summary>
        /// Returning false stops further handling of the event. The language, login and migration
        /// buttons get the first chance to handle it.
        /// </summary>
        public override bool OnTouchEvent(kairo.unity.surface.TouchEvent e) {
            kairo.unity.surface.TouchComponent com = e.component;

            if (!system.form.LanguageForm.OnTouchEvent(e)) {
                return false;
            }

            if (!system.form.LoginForm.OnTouchEvent(e)) {
                return false;
            }

            if (!system.migration.ui.Migration.OnTouchEvent(e)) {
                return false;
            }

            // Components with id 2 and value 1000 or 1001 consume every event type, but act only
            // on type 5: the billing form for item 1, or a random friend's form followed by a
            // redraw.
            if (com.id == 2 && com.value == 1000) {
                if (e.type == 5) {
                    var billing = system.billing.MyBilling.GetInstance();
                    system.form.BillingForm form = new system.form.BillingForm(3);

                    form.item_ = billing.GetItem(1);

                    this.Push(form);
                }
                return false;
            }
            if (com.id == 2 && com.value == 1001) {
                if (e.type == 5) {
                    var friendData = system.friend.ui.FriendData.GetInstance();
                    this.Push(friendData.GetCurrentForm(friendData.GetRandomFriend()));
                    FormManager.GetInstance().DrawAllForms();
                }
                return false;
            }

            // Component 30 opens the site on type 5 and also tracks a long press: type 0 records
            // the time, and type 13 more than 5000 ms later, while it is the first touch and form
            // 1 is on top, opens SpForm. Types 10 and 6 cancel the press.
            if (com.id == 30) {
                if (e.type == 5) {
                    Canvas.OpenBrowser(kairo.common.cfg.Config.URL_SITE);
                }

                var fm = FormManager.GetInstance();
                var topForm = fm.GetTopForm();

                if (e.type == 0) {
                    webTouchBegin_ = JSystem.CurrentTimeMillis();
                }

                if (e.type == 13 &&  webTouchBegin_ > 0 
                 && view_.CheckFirstTouch(com.id) && topForm.GetId() == 1 
                 && JSystem.CurrentTimeMillis() - webTouchBegin_ >  5000L) { 
                    webTouchBegin_ = 0;
                    fm.Push(new SpForm());
                }

                if (e.type == 10 || e.type == 6) {
                    webTouchBegin_ = 0;
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// Draws a TV frame from eight sprites of seb: corners 0, 2, 5 and 7, top edge 1, sides 3
        /// and 4, bottom edge 6. GetSprite elements 4 and 5 are used as width and height. It
        /// returns the rectangle unchanged.
        /// </summary>
        public int[] DrawTVWaku(kairo.unity.ui.Graphics g, int x, int y, int w, int h, kairo.unity.ui.Seb seb) {
            g.SetColor(main.AppData.COLOR_BLACK);
            // Black 4-pixel strips along the right and bottom edges are drawn first, under the
            // frame.
            g.FillRect(x + w - 2, y, 4, h + 4);
            g.FillRect(x, y + h - 2, w + 4, 4);

            int ltw = 0;
            int lth = 0;
            int tw = 0;
            int th = 0;
            int x_18 = 0;
            int xywh1 = 0;

            int[] xywh0 = seb.GetSprite(0, 0);
            ltw = xywh0[4];
            lth = xywh0[5];
            xywh0 = seb.GetSprite(2, 0);
            tw = xywh0[4];
            th = xywh0[5];
            xywh0 = seb.GetSprite(5, 0);
            xywh1 = xywh0[5];
            xywh0 = seb.GetSprite(7, 0);
            x_18 = xywh0[4];

            int m = x;
            int k = x + w;
            int j = y;
            int u = y + h;
            w = k - m;
            h = u - j;

            seb.DrawFrame(g, m, j, seb.GetManager().img, 0);

            xywh0 = seb.GetSprite(1, 0);
            // Each edge is one pixel longer than the gap between its corners: w 480 with 30-wide
            // corners gives a 421-pixel top edge starting at x 30.
            apdat_.DrawSebRepeat(g, m + ltw, j, seb, 1, w - ltw - tw + 1, xywh0[5]);

            seb.DrawFrame(g, k - tw, j, seb.GetManager().img, 2);


            xywh0 = seb.GetSprite(3, 0);

            apdat_.DrawSebRepeat(g, m, j + lth, seb, 3, xywh0[4], h - lth - th + 1);


            xywh0 = seb.GetSprite(4, 0);
            apdat_.DrawSebRepeat(g, k - tw, j + lth, seb, 4, xywh0[4], h - lth - th + 1);


            // The bottom row uses the height of sprite 5 for its y and the width of sprite 7 for
            // the bottom-right corner.
            seb.DrawFrame(g, m, u - xywh1, seb.GetManager().img, 5);

            xywh0 = seb.GetSprite(6, 0);

            apdat_.DrawSebRepeat(g, m + ltw, u - xywh1, seb, 6, w - ltw - x_18 + 1, xywh0[5]);

            seb.DrawFrame(g, k - x_18, u - xywh1, seb.GetManager().img, 7);

            return new int[] {m, j, w, h};
        }


        /// <summary>
        /// Returns frame - span * index, never below 0: (25, 10, 1) gives 15 and (5, 10, 1) gives
        /// 0.
        /// </summary>
        public int GetAnimationFrame(int frame, int span, int index) {
            int anim = frame - span * index;
            if (anim < 0) {
                anim = 0;
            }
            return anim;
        }

        // タイトル画面リソースとイベント絵をロード
        public void LoadResource() {
            try {
                #region タイトル画面リソースをロード
                resTitle_ = new ResourceManager(null, null, null, null, null, null, null);
                resTitle_.Load(RecordStore.ReadRecord(1, 2), 3);
                #endregion
                #region 任意のイベント画像リソースをロード
                {
                    resEvents_ = new ResourceManager("img4.inf", "seb4.inf", null, null, null, null, null);
                    resEvents_.Load(RecordStore.ReadRecord(1, 4), 3);
                }
                #endregion
            } catch (System.Exception e) {
                kairo.unity.util.Log.Info(e);
            }
        }

        // タイトル画面リソースと任意のイベント絵を消す
        public void DisposeResource() {
            // リソースを破棄する。
            if (resTitle_ != null) resTitle_.Dispose();
            resTitle_ = null;

            if (resEvents_ != null) resEvents_.Dispose();
            resEvents_ = null;
        }
        /// <summary>
        /// Starts a new game when no friend is registered or the slot is empty. Otherwise it
        /// continues the slot and starts the server refresh thread whether or not the load
        /// succeeded. It always returns true.
        /// </summary>
        public bool StartGame() {

            if (!system.friend.ui.FriendData.GetInstance().CheckRegistFriend() || 
                this.apdat_.sysSave_.ints[6 + this.selectSave_] == -1) {
                this.NewGame();
            }
            else {
                this.ContinueGame();
                th_ = new JThread(this);
                th_.Start();
            }

            return true;
        }

        /// <summary>
        /// Thread body: refreshes server info. A false result removes all forms and pushes a
        /// DLGID_EXIT dialog, which Update then turns into an exit.
        /// </summary>
        public void Run() {
            try {
                bool result = this.apdat_.RefreshServerInfo();
                if (!result) {
                    this.formMan_.RemoveAllForms();
                    this.dialog_ = SubForm.MakeDialog(Language.TranslateText("通信を許可し電波状態を確認して下さい。", true));
                    this.dialog_.dialogId_ = DLGID_EXIT;
                    this.formMan_.Push(this.dialog_);
                    this.threadState_ = THSTATE_FAILURE;
                }
                this.th_ = null;
                this.threadState_ = THSTATE_SUCCESS;
            }
            catch (System.Exception e) {
                if (kairo.common.cfg.Config.PRINT) {
                    kairo.unity.util.Log.Info(e);
                }
                // Any exception pushes an error dialog with the text taken from Http.PopErrorText.
                base.Push(MyFormBase.MakeErrorDialog(Http.PopErrorText(), null));
                this.threadState_ = THSTATE_FAILURE;
            }
            finally {
                // Clearing th_ restores touch registration and hides the connect indicator in
                // Draw.
                this.th_ = null;
            }
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
