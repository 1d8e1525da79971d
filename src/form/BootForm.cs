/*
 * Runs application start-up as a form that shows an animated loading screen while a worker thread
 * prepares the game. Init first loads, repairs or creates the system save in the record store and
 * copies an old save slot into it. It then configures the shared game service, loads the
 * loading-screen art and starts Run on its own thread. Run moves through the boot states: Load
 * replaces every shared resource manager on apdat_ and parses the data tables from an archive
 * record, then Run handles the ad and terms steps and sets state 4. Update reacts on the UI side
 * to the state the worker leaves: it shows the error for state 3, and after moving 4 to 6 it
 * switches to the title form once gotoTitle_ is set. Draw reads state_, loadCnt_ and loadMax_,
 * which the worker writes, to render progress.
 */
using kairo.common.cfg;
using kairo.unity.ad;
using kairo.unity.io;
using kairo.unity.native;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using system;
using data;
using java.io;
using java.lang;
using java.util;
namespace form
{
    /// <summary>
    /// The form is also the JRunnable body of its own worker thread, so Run and the Update/Draw
    /// pair read and write the same fields with no locking; state_, bowWait_, loadCnt_, dialog_ and
    /// gotoTitle_ are the hand-off points between them.
    /// </summary>
    public class BootForm : MyFormBase, JRunnable
    {
        private const int WAIT = 4;
        /// <summary>
        /// Indices into resLoad_.seb for the sprite sets of load.dat. Draw and LoadBox use the same
        /// numbers as literals (0, 5, 6, 1, 8, 10, 9 and 3 in Draw, 7 and 2 in LoadBox), so
        /// renumbering one side without the other draws the wrong piece.
        /// </summary>
        private const int RESLOAD_SEB_BACK = 0;
        private const int RESLOAD_SEB_CAR = 1;
        private const int RESLOAD_SEB_GAUGE = 2;
        private const int RESLOAD_SEB_MOZI = 3;
        private const int RESLOAD_SEB_SIDE = 4;
        private const int RESLOAD_SEB_STAR = 5;
        private const int RESLOAD_SEB_TOWN = 6;
        private const int RESLOAD_SEB_WAKU = 7;
        private const int RESLOAD_SEB_BODY001 = 8;
        private const int RESLOAD_SEB_BODY_BATTLE_L00 = 9;
        private const int RESLOAD_SEB_VEHICLE00 = 10;
        /// <summary>
        /// Values held in state_. The worker moves 0 to 1 or 2, moves 2 to 1, then goes to 4, or to
        /// 3 on failure. Update moves 4 to 6 and leaves 6 for the title form.
        /// </summary>
        private const int STATE_BOOT = 0;
        private const int STATE_LOAD = 1;
        private const int STATE_REGIST = 2;
        private const int STATE_ERROR = 3;
        private const int STATE_FINISH = 4;
        private const int STATE_VERSIONUP = 5;
        private const int STATE_CM = 6;
        /// <summary>
        /// One row of soft-key label indices per state 0..6, indexed directly by ChangeState, so a
        /// new state number needs a row here or ChangeState throws. Each row holds two zeros, so
        /// every state shows AppData.softLabels_[0] on both keys.
        /// </summary>
        private static readonly int[][] softLabels_ = new int[][] { new int[2], new int[2], new int[2], new int[2], new int[2], new int[2], new int[2] };
        /// <summary>
        /// Animation counter that Update advances modulo 16 and ChangeState resets to 0. Draw turns
        /// it into zero to three trailing dots.
        /// </summary>
        private int frame_;
        /// <summary>
        /// Advanced once per LoadBox call and wrapped back to 0 before it could reach int.MaxValue.
        /// </summary>
        private int loop_;
        /// <summary>
        /// Countdown in 50 ms ticks for the pause at the end of Run. While it is above zero, Draw
        /// adds no progress dots.
        /// </summary>
        private int bowWait_;
        /// <summary>
        /// Gauge total, and below it steps done. Both are written by the worker in Load and read by
        /// Draw through LoadBox; Run resets both to 0 when it starts.
        /// </summary>
        private int loadMax_;
        private int loadCnt_;
        /// <summary>
        /// Loading-screen art read from load.dat in Init. It is owned by this form and released in
        /// Finish.
        /// </summary>
        private ResourceManager resLoad_;
        /// <summary>
        /// Current boot state, one of the STATE_ values. It is written from both the worker thread
        /// and Update.
        /// </summary>
        private int state_;
        /// <summary>
        /// Set by AppData.Random(5) in Init and set to 1 by Run's state 0 branch. Run uses the
        /// longer 30-tick pause only when it is 0.
        /// </summary>
        private int flowerType_;
        private int flowerFrame_;
        /// <summary>
        /// When non-null, its second newline-separated line is parsed as a number, and a value
        /// above 214 removes the final pause. Init sets it to null.
        /// </summary>
        private byte[] regist_;
        /// <summary>
        /// Holds either the error SubForm pushed by Update in state 3 or the terms SubForm pushed
        /// by Run. In state 3, Update treats a non-null value as the error dialog having been
        /// pushed already.
        /// </summary>
        private SubForm dialog_;
        /// <summary>
        /// Message for the error state. The worker sets it just before changing to state 3.
        /// </summary>
        private string error_;
        /// <summary>
        /// Worker thread running Run. Run clears this field in its finally block.
        /// </summary>
        private JThread th_;
        /// <summary>
        /// Exception behind the last error. Update passes it to SpForm when keypad bit 2048 is down
        /// in the error state.
        /// </summary>
        private System.Exception e_;
        /// <summary>
        /// Lives only during Run's ad step and is disposed and cleared right after Show.
        /// </summary>
        private InterstitialAd interstitial_;
        private int adType_;
        /// <summary>
        /// Set by Run once the ad step is done or skipped. Update leaves for the title form only
        /// when this is true and state_ is 6.
        /// </summary>
        private bool gotoTitle_;
        /// <summary>
        /// Incremented on every Update and never wrapped.
        /// </summary>
        private int frameHSV_;
        /// <summary>
        /// Set true when Run pushes the terms dialog because sysSave_.ints[12] is 0.
        /// </summary>
        internal bool _first_boot;

        public BootForm() : base(0)
        {
        }

        /// <summary>
        /// Appends the numeric state, so text output of the form tells the boot state apart.
        /// </summary>
        public override string ToString()
        {
            return "BootForm:" + state_;
        }

        /// <summary>
        /// Prepares the save data and starts the worker, returning true on every path that does not
        /// throw. The order matters. The system save must be loaded or rebuilt before
        /// KairoService.Init reads sysSave_.bins[0] and before the migration loop inspects
        /// sysSave_.ints. resLoad_ must exist before the thread starts, because Draw dereferences
        /// it unconditionally.
        /// </summary>
        public override bool Init()
        {
            base.Init();
            try
            {
                // A false result from LoadSystem(null) is taken as no save yet, so InitApp builds
                // the record store and default data. On true, the store is only topped up to six
                // records.
                if (!apdat_.LoadSystem(null))
                {
                    InitApp();
                }
                else
                {
                    UpdateRecordStore();
                }
            }
            catch (System.Exception)
            {
                // Recovery path after LoadSystem threw. The store is topped up first, then three
                // backup sources are tried in order: record 4 of store 0, the "sys" plugin
                // preference, and record 2 of store 0. The first usable one becomes the system
                // save.
                UpdateRecordStore();
                bool flag = false;
                int num = 0;
                while (num < 3)
                {
                    try
                    {
                        byte[] array = null;
                        if (num == 0)
                        {
                            array = RecordStore.ReadRecord(0, 4);
                        }
                        else
                        {
                            if (num == 1)
                            {
                                array = KairoPlugin.GetPreference("sys");
                            }
                            else
                            {
                                if (num == 2)
                                {
                                    array = RecordStore.ReadRecord(0, 2);
                                }
                            }
                        }
                        // A null or empty source counts as a miss, and the loop moves on to the
                        // next one.
                        if (array != null && array.Length > 0)
                        {
                            // The bytes are parsed into a Property that is then dropped, before
                            // LoadSystem runs. A source whose bytes make Load throw is skipped by
                            // the empty catch before apdat_ is touched.
                            Property property = new Property(AppData.defSysSaveP_, AppData.defSysSaveI_, AppData.defSysSaveL_, AppData.defSysSaveS_, AppData.defSysSaveB_);
                            property.Load(array);
                            property = null;
                            apdat_.LoadSystem(array);
                            // The recovered bytes are written back to record 0 of store 0, so
                            // later reads of that record see the repaired copy.
                            RecordStore.WriteRecord(0, 0, array);
                            flag = true;
                            break;
                        }
                    }
                    catch
                    {
                    }
                    num++;
                }
                // None of the three sources worked, so the system save is reset to defaults and
                // saved, and the previous system settings are lost.
                if (!flag)
                {
                    apdat_.InitSystemSaveData();
                    apdat_.SaveSystem();
                }
            }
            KairoService instance = KairoService.GetInstance();
            // Configured with the first binary slot of the system save, which is why this call
            // comes after every load, recovery and reset path above.
            instance.Init(214, "dev.gameservice.example", "main.gameservice.example", apdat_.sysSave_.bins[0], 2, false);
            bool flag2 = false;
            // Migration table. Each row is {index into sysSave_.ints used as a flag, strs slot for
            // the save's first string, strs slot for its first long as text, record of store 0 to
            // read}. The single row {6, 2, 3, 1} fills the same slots as InitApp's debug seeding.
            int[][] array2 = new int[][]
			{
				new int[]
				{
					6,
					2,
					3,
					1
				}
			};
            for (int i = 0; i < array2.Length; i++)
            {
                int[] array3 = array2[i];
                int num2 = array3[0];
                int num3 = array3[1];
                int num4 = array3[2];
                int record = array3[3];
                // Only a slot marked -1 is migrated, and setting it to 0 afterwards makes the copy
                // happen once. A failed read or parse leaves the flag at -1, so the next boot
                // tries again.
                if (apdat_.sysSave_.ints[num2] == -1)
                {
                    try
                    {
                        // The record is parsed with the game-save defaults, not the system-save
                        // ones used in the recovery loop.
                        byte[] array4 = RecordStore.ReadRecord(0, record);
                        Property property2 = new Property(AppData.defSaveP_, AppData.defSaveI_, AppData.defSaveL_, AppData.defSaveS_, AppData.defSaveB_);
                        property2.Load(array4);
                        apdat_.sysSave_.ints[num2] = 0;
                        apdat_.sysSave_.strs[num4] = JString.ValueOf(property2.lngs[0]);
                        apdat_.sysSave_.strs[num3] = property2.strs[0];
                        flag2 = true;
                    }
                    catch
                    {
                    }
                }
            }
            // Saved once after the loop, and only if at least one row was migrated.
            if (flag2)
            {
                apdat_.SaveSystem();
            }
            canvas_.SetKeyRepeatInterval(10);
            canvas_.SetKeyDoubleInterval(4);
            resLoad_ = new ResourceManager(null, null, null, null, null, null, null);
            // The loading screen's own art comes from load.dat via Storage, not from the record
            // store that Load reads later.
            resLoad_.Load(Storage.Read(3, false, "load.dat"), 3);
            Graphics.SetAutoTextLayout(true);
            Graphics.SetOutlineWidth(0.5f);
            loop_ = 0;
            bowWait_ = 0;
            // Enters state 0 before the thread starts, so Run's first check sees it. This call
            // also sets the soft labels and resets frame_.
            ChangeState(0);
            error_ = null;
            regist_ = null;
            // Run executes on this thread while Update and Draw keep the loading screen animated.
            th_ = new JThread(this);
            th_.Start();
            flowerType_ = AppData.Random(5);
            canvas_.GetSurfaceManager().AdjustSurfaceLayout();
            canvas_.SetLinearFilterEnable(false);
            // Ads stay off until Run turns them on from the service start count.
            AppData.showAd_ = false;
            return true;
        }

        /// <summary>
        /// UI-side half of the state machine. It returns true except in state 3 with resCom_
        /// loaded, where it returns the result of pushing the error dialog. Outside the error
        /// state, each pass sleeps 50 ms, which paces the boot screen.
        /// </summary>
        public override bool Update()
        {
            base.Update();
            // Key pulse bit 2 toggles the debug overlay drawn at the end of Draw.
            if (canvas_.CheckKeyPulse(2))
            {
                Config.SHOW_DEBUG = !Config.SHOW_DEBUG;
            }
            // frame_ cycles 0..15 for the dots, while frameHSV_ keeps counting.
            frame_ = (frame_ + 1) % 16;
            frameHSV_++;
            // Error state. On the first pass, a SubForm dialog is made and pushed if resCom_ is
            // loaded; otherwise a platform Dialog is shown and the forms are cleared in the same
            // pass. Later passes with dialog_ set clear all forms. Whenever forms are cleared,
            // holding keypad bit 2048 pushes SpForm with the stored exception.
            if (state_ == 3)
            {
                if (dialog_ != null)
                {
                    formMan_.RemoveAllForms();
                    if ((canvas_.GetKeypadState() & 2048) != 0)
                    {
                        formMan_.Push(new SpForm(e_));
                    }
                    return true;
                }
                if (apdat_.resCom_ != null)
                {
                    dialog_ = SubForm.MakeDialog(error_);
                    return formMan_.Push(dialog_);
                }
                Dialog dialog = new Dialog(0, MyFormBase.LT("ｴﾗｰ"));
                dialog.SetText(error_);
                dialog.Show();
                formMan_.RemoveAllForms();
                if ((canvas_.GetKeypadState() & 2048) != 0)
                {
                    formMan_.Push(new SpForm(e_));
                }
                return true;
            }
            else
            {
                // State 4 becomes 6 on the next Update. Run sets gotoTitle_ before it sets state
                // 4, so the switch to the title form follows on a later pass.
                if (state_ == 4)
                {
                    ChangeState(6);
                }
                else
                {
                    if (state_ == 6 && gotoTitle_)
                    {
                        formMan_.ChangeCurrentForm(apdat_.frmTitle_, false);
                    }
                }
                JThread.Sleep(50L);
                return true;
            }
        }

        /// <summary>
        /// Draws the scene layers every frame, then the state-specific box. draw_ from the base
        /// class drives the horizontal motion. For example, with draw_ 10 the four copies of seb[8]
        /// sit at x 20, 34, 48 and 62 using frame 20 % 8 = 4, seb[10] sits at x 50, and seb[9] sits
        /// 5 pixels left of the right edge using frame 10.
        /// </summary>
        public override void Draw(Graphics g)
        {
            base.Draw(g);
            apdat_.DrawSebRepeat(g, 0, 0, resLoad_.seb[0], 0, view_.GetGameWidth(), -1);
            apdat_.DrawSebRepeat(g, 0, 0, resLoad_.seb[5], 0, view_.GetGameWidth(), -1);
            resLoad_.seb[6].DrawFrame(g, (float)(view_.GetGameWidth() / 2), 0f, resLoad_.img, 0, -1);
            resLoad_.seb[1].DrawFrame(g, (float)(view_.GetGameWidth() / 2 - 60 + draw_), 170f, resLoad_.img, 0, -1);
            for (int i = 0; i < 4; i++)
            {
                apdat_.DrawSebScale2(g, (float)(draw_ * 2 + 14 * i), 186f, resLoad_.seb[8], draw_ * 2 % 8, 50, null, null);
            }
            apdat_.DrawSebScale2(g, (float)(draw_ * 5), 50f, resLoad_.seb[10], 0, 50, null, null);
            apdat_.DrawSebScale2(g, (float)(view_.GetGameWidth() - draw_ / 2), 186f, resLoad_.seb[9], draw_ % 16, 50, null, null);
            resLoad_.seb[3].DrawFrame(g, (float)(view_.GetGameWidth() / 2), 193f, resLoad_.img, 0, -1);
            // State 0 draws only the scene. State 1 adds the box with real progress. State 2
            // passes 0 and 0, so its gauge fill stays empty.
            if (state_ == 0)
            {
            }
            else
            {
                if (state_ == 1)
                {
                    string text = MyFormBase.LT("ｱﾌﾟﾘ起動中");
                    string text2 = string.Empty;
                    // Dot count from frame_: 0..4 gives none, 5..8 one, 9..12 two and 13..15
                    // three. No dot is added while bowWait_ is non-zero.
                    for (int j = 4; j < frame_; j += 4)
                    {
                        if (bowWait_ == 0)
                        {
                            text2 += ".";
                        }
                    }
                    LoadBox(g, text, text2, loadCnt_, loadMax_);
                }
                else
                {
                    if (state_ == 2)
                    {
                        string text3 = MyFormBase.LT("認証中");
                        string text4 = string.Empty;
                        for (int k = 4; k < frame_; k += 4)
                        {
                            if (bowWait_ == 0)
                            {
                                text4 += ".";
                            }
                        }
                        LoadBox(g, text3, text4, 0, 0);
                    }
                }
            }
            // Debug overlay, enabled by the key toggle in Update and hidden while the form manager
            // is capturing. It shows the language code (or " null "), a fixed string at the right
            // edge, and whether the game runs in the editor.
            if (Config.DEBUG && Config.SHOW_DEBUG && !formMan_.IsCapturing())
            {
                string text5 = Language.GetLanguageCode();
                if (text5 == null)
                {
                    text5 = " null ";
                }
                int width = view_.GetGameWidth();
                g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(255, 0, 0));
                g.DrawString("DEBUG MODE[" + text5 + "]", 24f, 39f, 1);
                g.DrawStringBold("2020/02/21 15:20:27", (float)(width - 2), 39f, kairo.unity.ui.Graphics.GetColorOfRGB(255, 255, 255), 4);
                g.DrawString(Config.UNITY_EDITOR ? "UNITY_EDITOR" : "JIKKI", (float)(width / 2), 2f, 2);
            }
        }

        public override bool Resume()
        {
            base.Resume();
            return true;
        }

        /// <summary>
        /// Releases resLoad_ and nulls it, so a repeated Finish skips the Dispose.
        /// </summary>
        public override bool Finish()
        {
            base.Finish();
            if (resLoad_ != null)
            {
                resLoad_.Dispose();
            }
            resLoad_ = null;
            return true;
        }

        /// <summary>
        /// Draws the seb[7] frame centred at y 65, the caption centred with txtB trailing it, then
        /// the gauge. Frame 0 of seb[2] is the empty bar, and frame 1, clipped to the done
        /// fraction, is the fill. Element 4 of the first gauge sprite serves as the bar's extent
        /// for both centring and scaling. For example, cnt 16, num 64 and extent 200 give a clip of
        /// 16 * 200 / 64 = 50; num 0 gives 0 instead of dividing by zero.
        /// </summary>
        public void LoadBox(Graphics g, string txtA, string txtB, int cnt, int num)
        {
            loop_ = (loop_ + 1) % 2147483647;
            resLoad_.seb[7].DrawFrame(g, (float)(view_.GetGameWidth() / 2), 65f, resLoad_.img, 0, -1);
            int[] boundingRect = resLoad_.seb[7].GetBoundingRect();
            int num2 = view_.GetGameWidth() / 2;
            // Text y is 65, plus element 1 of seb[7]'s bounding rectangle, plus 5.
            int num3 = 65 + boundingRect[1] + 5;
            int width = g.GetFont(null).StringWidth(txtA);
            g.SetColor(AppData.COLOR_WHITE);
            g.DrawString(txtA, (float)num2, (float)num3, 2);
            // txtB starts half the caption width right of centre, so the dots follow the caption's
            // end without moving the centred caption.
            g.DrawString(txtB, (float)(num2 + width / 2), (float)num3, 1);
            int[] sprite = resLoad_.seb[2].GetSprite(0, 0);
            resLoad_.seb[2].DrawFrame(g, (float)(view_.GetGameWidth() / 2 - sprite[4] / 2), 90f, resLoad_.img, 0, -1);
            int height = num > 0 ? cnt * sprite[4] / num : 0;
            // The clip opened here must be closed by the PopClip below, or later drawing stays
            // clipped.
            g.ClipRect((float)(view_.GetGameWidth() / 2 - sprite[4] / 2), 0f, (float)height, 240f, true);
            resLoad_.seb[2].DrawFrame(g, (float)(view_.GetGameWidth() / 2 - sprite[4] / 2), 90f, resLoad_.img, 1, -1);
            g.PopClip();
        }

        /// <summary>
        /// Called from both the worker and Update. The labels are set from the state's softLabels_
        /// row before state_ changes, and frame_ restarts so the dots begin from none.
        /// </summary>
        private void ChangeState(int state)
        {
            int[] array = softLabels_[state];
            SetSoftLabel(AppData.softLabels_[array[0]], AppData.softLabels_[array[1]], null, null);
            state_ = state;
            frame_ = 0;
        }

        /// <summary>
        /// First-run setup. It creates the record store, opens store 0 and adds six records,
        /// passing 51200 and 204800 alternately; UpdateRecordStore checks for the same six slots.
        /// The system save is then reset to defaults and saved.
        /// </summary>
        private void InitApp()
        {
            RecordStore.CreateRecordStore();
            RecordStore recordStore = null;
            try
            {
                recordStore = RecordStore.OpenRecordStore(0);
                int num = 51200;
                int num2 = 204800;
                recordStore.AddRecord(num);
                recordStore.AddRecord(num2);
                recordStore.AddRecord(num);
                recordStore.AddRecord(num2);
                recordStore.AddRecord(num);
                recordStore.AddRecord(num2);
            }
            finally
            {
                if (recordStore != null)
                {
                    recordStore.CloseRecordStore();
                }
                recordStore = null;
            }
            apdat_.InitSystemSaveData();
            apdat_.SaveSystem();
            // Debug builds seed the game save from the bundled save.bin. The code skips 4 bytes
            // and three single bytes, reads the remainder, and writes it as record 1 of store 0.
            // It then copies the save's first long and first string into strs[3] and strs[2] and
            // clears the ints[6] flag, as Init's migration does. Any failure is ignored and leaves
            // the fresh defaults.
            if (Config.DEBUG)
            {
                try
                {
                    byte[] b = Storage.Read(3, false, "save.bin");
                    ByteArrayInputStream byteArrayInputStream = new ByteArrayInputStream(b);
                    byteArrayInputStream.Skip(4L);
                    StreamUtil.ReadByte(byteArrayInputStream);
                    StreamUtil.ReadByte(byteArrayInputStream);
                    StreamUtil.ReadByte(byteArrayInputStream);
                    byte[] array = StreamUtil.Read(byteArrayInputStream, true);
                    byteArrayInputStream.Close();
                    byteArrayInputStream = null;
                    RecordStore.WriteRecord(0, 1, array);
                    Property property = new Property(AppData.defSaveP_, AppData.defSaveI_, AppData.defSaveL_, AppData.defSaveS_, AppData.defSaveB_);
                    property.Load(array);
                    apdat_.sysSave_.ints[6] = 0;
                    apdat_.sysSave_.strs[3] = JString.ValueOf(property.lngs[0]);
                    apdat_.sysSave_.strs[2] = property.strs[0];
                    apdat_.SaveSystem();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Worker body, started from Init. It runs the boot, registration and load states, counts
        /// the launch, starts the service, runs the optional ad, waits, pushes the terms dialog on
        /// a first boot and sets state 4. Each failure records e_ and error_, sets state 3 and
        /// returns early. The finally block clears th_ on every exit.
        /// </summary>
        public void Run()
        {
            loadMax_ = 0;
            loadCnt_ = 0;
            try
            {
                if (state_ == 0)
                {
                    flowerType_ = 1;
                    try
                    {
                        // ints[0] is raised to at least 214 and saved; a larger stored value is
                        // left as is.
                        if (apdat_.sysSave_.ints[0] < 214)
                        {
                            apdat_.sysSave_.ints[0] = 214;
                            apdat_.SaveSystem();
                        }
                        // ints[5] is decremented and saved on every boot. Once it is 0 or below
                        // and registration is enabled, state 2 is chosen; for example, a stored 1
                        // becomes 0 and selects state 2.
                        apdat_.sysSave_.ints[5]--;
                        apdat_.SaveSystem();
                        if (apdat_.sysSave_.ints[5] <= 0 && Config.REGIST_ENABLE)
                        {
                            ChangeState(2);
                        }
                        else
                        {
                            ChangeState(1);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        if (Config.PRINT)
                        {
                            Log.Info(ex);
                        }
                        e_ = ex;
                        error_ = MyFormBase.LT("読み込みに失敗しました。");
                        ChangeState(3);
                        return;
                    }
                }
                // State 2 is turned straight into state 1, so loading follows either branch.
                if (state_ == 2)
                {
                    ChangeState(1);
                }
                // Load replaces all shared resources, and the system save is stored afterwards.
                // Any exception becomes the load-failure message in state 3, and the thread ends.
                if (state_ == 1)
                {
                    try
                    {
                        flowerFrame_ = 0;
                        Load();
                        apdat_.SaveSystem();
                    }
                    catch (System.Exception ex)
                    {
                        if (Config.PRINT)
                        {
                            Log.Info(ex);
                        }
                        e_ = ex;
                        error_ = MyFormBase.LT("読み込みに失敗しました。");
                        ChangeState(3);
                        return;
                    }
                }
                try
                {
                    // The ints[13] counter only advances when ints[12] is non-zero, that is, after
                    // the check at the end of Run has been passed. A failure here is only logged
                    // and does not stop the boot.
                    if (apdat_.sysSave_.ints[12] == 0)
                    {
                    }
                    else
                    {
                        apdat_.sysSave_.ints[13] = AppData.Clamp(apdat_.sysSave_.ints[13] + 1, 0, 2147483647);
                        apdat_.SaveSystem();
                    }
                }
                catch (System.Exception ex)
                {
                    if (Config.PRINT)
                    {
                        Log.Info(ex);
                    }
                }
                try
                {
                    KairoService instance = KairoService.GetInstance();
                    instance.Start();
                    // The ad flag needs all three conditions: not a lineup build, ads not turned
                    // off in the save, and a service start count above 1.
                    if (!AppData.lineup_ && !apdat_.IsAdmobOff() && instance.GetStartCount() > 1)
                    {
                        AppData.showAd_ = true;
                    }
                    // If no form is left on the stack, the worker stops without finishing the
                    // boot.
                    if (formMan_.GetFormsNum() == 0)
                    {
                        return;
                    }
                }
                catch (System.Exception ex)
                {
                    if (Config.PRINT)
                    {
                        Log.Info(ex);
                    }
                    e_ = ex;
                    // Failures while starting the service use the network error text from Http
                    // rather than the load-failure message.
                    error_ = Http.GetErrorText();
                    ChangeState(3);
                    return;
                }
                // The ad is created, loaded and shown in sequence. The finally block disposes it
                // and sets gotoTitle_ whether Show returned or threw.
                if (AppData.showAd_)
                {
                    this.interstitial_ = new InterstitialAd();
                    this.interstitial_.SetAdUnitId("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
                    this.interstitial_.Load();
                    if (this.interstitial_ != null)
                    {
                        try
                        {
                            this.interstitial_.Show();
                        }
                        catch
                        {
                        }
                        finally
                        {
                            if (this.interstitial_ != null)
                            {
                                this.interstitial_.Dispose();
                            }
                            this.interstitial_ = null;
                            this.gotoTitle_ = true;
                        }
                    }
                }
                else
                {
                    this.gotoTitle_ = true;
                }
                try
                {
                    // Final pause: 10 ticks of 50 ms (about half a second), or 30 when flowerType_
                    // is 0. There is no pause when regist_'s second line is above 214, or when
                    // this block throws, for example on a regist_ with a single line.
                    this.bowWait_ = 10;
                    if (this.flowerType_ == 0)
                    {
                        this.bowWait_ = 30;
                    }
                    if (this.regist_ != null)
                    {
                        string[] array = StringUtil.Split(JString.New(this.regist_), "\n");
                        if (JInteger.ParseInt(array[1]) > 214)
                        {
                            this.bowWait_ = 0;
                        }
                    }
                }
                catch (System.Exception)
                {
                    this.bowWait_ = 0;
                }
                // Each tick sleeps 50 ms, and key pulse bit 1048576 ends the wait early. Draw
                // shows the dots again once this reaches 0.
                while (this.bowWait_ > 0)
                {
                    try
                    {
                        JThread.Sleep(50L);
                    }
                    catch (System.Threading.ThreadAbortException)
                    {
                    }
                    this.bowWait_--;
                    if (this.canvas_.CheckKeyPulse(1048576))
                    {
                        this.bowWait_ = 0;
                    }
                }
                // An ints[12] of 0 pushes the terms SubForm on top of this form and marks the
                // first boot.
                if (this.apdat_.sysSave_.ints[12] == 0)
                {
                    this.dialog_ = new SubForm(SubForm.TYPE_KIYAKU);
                    base.Push(this.dialog_);
                    this._first_boot = true;
                }
                // State 4 hands control to Update, which moves on to 6 and then to the title form.
                this.ChangeState(4);
            }
            finally
            {
                this.th_ = null;
            }
        }

        /// <summary>
        /// Rebuilds every shared resource manager and data table on apdat_. loadMax_ of 64 is the
        /// gauge total, and loadCnt_ advances after most steps, so the fill is approximate. Each
        /// manager is disposed before its replacement is built, and each new one reads a record of
        /// store 1 after SetRecordNameBits(0). Any exception propagates to Run, which shows the
        /// error.
        /// </summary>
        public void Load()
        {
            this.loadMax_ = 64;
            this.loadCnt_ = 0;
            if (this.apdat_.resSound_ != null)
            {
                this.apdat_.resSound_.Dispose();
            }
            this.apdat_.resSound_ = null;
            this.apdat_.resSound_ = new ResourceManager(null, null, null, null, null, null, null);
            // The sound set comes from RSFILENAMESS[1][1]. BGM entries get SetLoop(-1) and sound
            // type 0, and SE entries get type 1, so every index listed in AppData.BGM and
            // AppData.SE must exist in sound.
            this.apdat_.resSound_.Load(AppData.RSFILENAMESS[1][1], 3);
            this.loadCnt_++;
            for (int i = 0; i < AppData.BGM.Length; i++)
            {
                this.apdat_.resSound_.sound[AppData.BGM[i]].SetLoop(-1);
                this.apdat_.resSound_.sound[AppData.BGM[i]].SetSoundType(0);
            }
            this.loadCnt_++;
            for (int j = 0; j < AppData.SE.Length; j++)
            {
                this.apdat_.resSound_.sound[AppData.SE[j]].SetSoundType(1);
            }
            this.loadCnt_++;
            if (this.apdat_.resChip_ != null)
            {
                this.apdat_.resChip_.Dispose();
            }
            // Records of store 1 per manager: resChip_ 6, resChipBg_ 22, resBodyBattle_ 20,
            // resNum_ 5, resInterface_ 17, resCom_ 3, resGame_ 7, resStageObj_ 21, resBody_ 10,
            // resFace_ 9, resFoot_ 11, resHair_ 12, resHand_ 13, resAccessary_ 14, resEye_ 15,
            // resMouth_ 16, resVehicle_ 18, resStageBG_ 19.
            this.apdat_.resChip_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
            this.apdat_.resChip_.Load(RecordStore.ReadRecord(1, 6), 3);
            this.loadCnt_++;
            if (this.apdat_.resChipBg_ != null)
            {
                this.apdat_.resChipBg_.Dispose();
            }
            this.apdat_.resChipBg_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
            this.apdat_.resChipBg_.Load(RecordStore.ReadRecord(1, 22), 3);
            if (this.apdat_.resBodyBattle_ != null)
            {
                this.apdat_.resBodyBattle_.Dispose();
            }
            this.apdat_.resBodyBattle_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
            this.apdat_.resBodyBattle_.Load(RecordStore.ReadRecord(1, 20), 3);
            this.loadCnt_++;
            if (this.apdat_.resNum_ != null)
            {
                this.apdat_.resNum_.Dispose();
            }
            this.apdat_.resNum_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
            this.apdat_.resNum_.Load(RecordStore.ReadRecord(1, 5), 3);
            this.loadCnt_++;
            if (this.apdat_.resInterface_ != null)
            {
                this.apdat_.resInterface_.Dispose();
            }
            this.apdat_.resInterface_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
            this.apdat_.resInterface_.Load(RecordStore.ReadRecord(1, 17), 3);
            this.loadCnt_++;
            if (this.apdat_.resCom_ != null)
            {
                this.apdat_.resCom_.Dispose();
            }
            // Whether resCom_ is set also decides whether Update shows errors as a SubForm or as a
            // platform Dialog.
            this.apdat_.resCom_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
            this.apdat_.resCom_.Load(RecordStore.ReadRecord(1, 3), 3);
            this.loadCnt_++;
            if (this.apdat_.resGame_ != null)
            {
                this.apdat_.resGame_.Dispose();
            }
            this.apdat_.resGame_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
            this.apdat_.resGame_.Load(RecordStore.ReadRecord(1, 7), 3);
            this.loadCnt_++;
            if (this.apdat_.resStageObj_ != null)
            {
                this.apdat_.resStageObj_.Dispose();
            }
            this.apdat_.resStageObj_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
            this.apdat_.resStageObj_.Load(RecordStore.ReadRecord(1, 21), 3);
            this.loadCnt_++;
            if (this.apdat_.resBody_ != null)
            {
                this.apdat_.resBody_.Dispose();
            }
            this.apdat_.resBody_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
            this.apdat_.resBody_.Load(RecordStore.ReadRecord(1, 10), 3);
            this.loadCnt_++;
            if (this.apdat_.resFace_ != null)
            {
                this.apdat_.resFace_.Dispose();
            }
            this.apdat_.resFace_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
            this.apdat_.resFace_.Load(RecordStore.ReadRecord(1, 9), 3);
            this.loadCnt_++;
            if (this.apdat_.resFoot_ != null)
            {
                this.apdat_.resFoot_.Dispose();
            }
            this.apdat_.resFoot_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
            this.apdat_.resFoot_.Load(RecordStore.ReadRecord(1, 11), 3);
            this.loadCnt_++;
            if (this.apdat_.resHair_ != null)
            {
                this.apdat_.resHair_.Dispose();
            }
            this.apdat_.resHair_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
            this.apdat_.resHair_.Load(RecordStore.ReadRecord(1, 12), 3);
            this.loadCnt_++;
            if (this.apdat_.resHand_ != null)
            {
                this.apdat_.resHand_.Dispose();
            }
            this.apdat_.resHand_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
            this.apdat_.resHand_.Load(RecordStore.ReadRecord(1, 13), 3);
            this.loadCnt_++;
            if (this.apdat_.resAccessary_ != null)
            {
                this.apdat_.resAccessary_.Dispose();
            }
            this.apdat_.resAccessary_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
            this.apdat_.resAccessary_.Load(RecordStore.ReadRecord(1, 14), 3);
            this.loadCnt_++;
            if (this.apdat_.resEye_ != null)
            {
                this.apdat_.resEye_.Dispose();
            }
            this.apdat_.resEye_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
            this.apdat_.resEye_.Load(RecordStore.ReadRecord(1, 15), 3);
            this.loadCnt_++;
            if (this.apdat_.resMouth_ != null)
            {
                this.apdat_.resMouth_.Dispose();
            }
            this.apdat_.resMouth_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
            this.apdat_.resMouth_.Load(RecordStore.ReadRecord(1, 16), 3);
            this.loadCnt_++;
            if (this.apdat_.resVehicle_ != null)
            {
                this.apdat_.resVehicle_.Dispose();
            }
            this.apdat_.resVehicle_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
            this.apdat_.resVehicle_.Load(RecordStore.ReadRecord(1, 18), 3);
            this.loadCnt_++;
            if (this.apdat_.resStageBG_ != null)
            {
                this.apdat_.resStageBG_.Dispose();
            }
            this.apdat_.resStageBG_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
            this.apdat_.resStageBG_.Load(RecordStore.ReadRecord(1, 19), 3);
            this.loadCnt_++;
            // Record 0 of store 1 holds the archive of text tables. The store is opened and closed
            // just for this read, and the bytes are then handed to JarInflater.
            RecordStore recordStore = RecordStore.OpenRecordStore(1);
            byte[] array = recordStore.ReadRecord(0);
            recordStore.CloseRecordStore();
            this.loadCnt_++;
            JarInflater jarInflater = null;
            try
            {
                jarInflater = new JarInflater(array);
                this.loadCnt_++;
                InputStream inputStream = null;
                string[] array3;
                try
                {
                    inputStream = jarInflater.GetInputStream("manual.txt");
                    this.loadCnt_++;
                    byte[] array2 = StreamUtil.Read(inputStream);
                    this.loadCnt_++;
                    // manual.txt, talk.txt and evtmsgs.txt are split on "|" into plain string
                    // arrays. Each stream is closed in its own finally block.
                    this.apdat_.manualTexts_ = StringUtil.Split(JString.New(array2), "|");
                }
                finally
                {
                    if (inputStream != null)
                    {
                        inputStream.Close();
                    }
                    inputStream = null;
                }
                this.loadCnt_++;
                try
                {
                    inputStream = jarInflater.GetInputStream("talk.txt");
                    byte[] array2 = StreamUtil.Read(inputStream);
                    AppData.talks_ = StringUtil.Split(JString.New(array2), "|");
                }
                finally
                {
                    if (inputStream != null)
                    {
                        inputStream.Close();
                    }
                    inputStream = null;
                }
                this.loadCnt_++;
                try
                {
                    // In news.txt, entries are separated by "|" and fields by tabs: type number,
                    // title, text. For example, "1\tA\tB" gives type 1, title A and text B. An
                    // entry with fewer than three fields or a non-numeric type throws and fails
                    // the whole load.
                    inputStream = jarInflater.GetInputStream("news.txt");
                    byte[] array2 = StreamUtil.Read(inputStream);
                    string[] array4 = StringUtil.Split(JString.New(array2), "|");
                    this.apdat_.newsTypes_ = new int[array4.Length];
                    this.apdat_.newsTitles_ = new string[array4.Length];
                    this.apdat_.newsTexts_ = new string[array4.Length];
                    for (int i = 0; i < array4.Length; i++)
                    {
                        string[] array5 = StringUtil.Split(array4[i], "\t");
                        this.apdat_.newsTypes_[i] = JInteger.ParseInt(array5[0]);
                        this.apdat_.newsTitles_[i] = array5[1];
                        this.apdat_.newsTexts_[i] = array5[2];
                    }
                }
                finally
                {
                    if (inputStream != null)
                    {
                        inputStream.Close();
                    }
                    inputStream = null;
                }
                this.loadCnt_++;
                // The pattern repeated below: LoadStringArray yields one string per entry, each
                // parsed by its data class (most also receive their index). The array is passed to
                // AdjustDataList with a per-table number and cast back to the same array type, so
                // AdjustDataList must return that type.
                array3 = StringUtil.LoadStringArray(jarInflater, "events.txt");
                this.apdat_.eventData_ = new EventData[array3.Length];
                for (int j = 0; j < array3.Length; j++)
                {
                    this.apdat_.eventData_[j] = new EventData(array3[j]);
                }
                this.apdat_.eventData_ = (EventData[])this.apdat_.AdjustDataList(this.apdat_.eventData_, 3);
                this.loadCnt_++;
                try
                {
                    inputStream = jarInflater.GetInputStream("evtmsgs.txt");
                    byte[] array2 = StreamUtil.Read(inputStream);
                    this.apdat_.eventMsgs_ = StringUtil.Split(JString.New(array2), "|");
                }
                finally
                {
                    if (inputStream != null)
                    {
                        inputStream.Close();
                    }
                    inputStream = null;
                }
                this.loadCnt_++;
                try
                {
                    inputStream = jarInflater.GetInputStream("strtbl.txt");
                    byte[] array2 = StreamUtil.Read(inputStream);
                    // strtbl.txt goes into EventData's static string table rather than onto
                    // apdat_.
                    EventData.LoadStringTable(JString.New(array2));
                }
                finally
                {
                    if (inputStream != null)
                    {
                        inputStream.Close();
                    }
                    inputStream = null;
                }
                this.loadCnt_++;
                // The raw character strings are kept in characterSource_ alongside the parsed
                // characters_.
                this.apdat_.characterSource_ = StringUtil.LoadStringArray(jarInflater, "charas.txt");
                this.apdat_.characters_ = new data.Character[this.apdat_.characterSource_.Length];
                for (int k = 0; k < this.apdat_.characterSource_.Length; k++)
                {
                    this.apdat_.characters_[k] = new data.Character(k, this.apdat_.characterSource_[k]);
                }
                this.apdat_.characters_ = (data.Character[])this.apdat_.AdjustDataList(this.apdat_.characters_, 1);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "chips.txt");
                this.apdat_.chipModels_ = new ChipModel[array3.Length];
                for (int l = 0; l < this.apdat_.chipModels_.Length; l++)
                {
                    this.apdat_.chipModels_[l] = new ChipModel(l, array3[l]);
                }
                this.apdat_.chipModels_ = (ChipModel[])this.apdat_.AdjustDataList(this.apdat_.chipModels_, 2);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "items.txt");
                this.apdat_.itemData_ = new ItemData[array3.Length];
                for (int m = 0; m < array3.Length; m++)
                {
                    this.apdat_.itemData_[m] = new ItemData(m, array3[m]);
                }
                this.apdat_.itemData_ = (ItemData[])this.apdat_.AdjustDataList(this.apdat_.itemData_, 4);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "equip.txt");
                this.apdat_.equipData_ = new EquipData[array3.Length];
                for (int n = 0; n < array3.Length; n++)
                {
                    this.apdat_.equipData_[n] = new EquipData(n, array3[n]);
                }
                this.apdat_.equipData_ = (EquipData[])this.apdat_.AdjustDataList(this.apdat_.equipData_, 16);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "kyouka_pattern.txt");
                this.apdat_.equipKyoukaData_ = new EquipKyoukaData[array3.Length];
                for (int num = 0; num < array3.Length; num++)
                {
                    this.apdat_.equipKyoukaData_[num] = new EquipKyoukaData(num, array3[num]);
                }
                this.apdat_.equipKyoukaData_ = (EquipKyoukaData[])this.apdat_.AdjustDataList(this.apdat_.equipKyoukaData_, 24);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "shinka_pattern.txt");
                this.apdat_.equipShinkaData_ = new EquipShinkaData[array3.Length];
                for (int num2 = 0; num2 < array3.Length; num2++)
                {
                    this.apdat_.equipShinkaData_[num2] = new EquipShinkaData(num2, array3[num2]);
                }
                this.apdat_.equipShinkaData_ = (EquipShinkaData[])this.apdat_.AdjustDataList(this.apdat_.equipShinkaData_, 25);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "equip_cmb.txt");
                this.apdat_.equipCMBData_ = new EquipCMBData[array3.Length];
                for (int num3 = 0; num3 < array3.Length; num3++)
                {
                    this.apdat_.equipCMBData_[num3] = new EquipCMBData(num3, array3[num3]);
                }
                this.apdat_.equipCMBData_ = (EquipCMBData[])this.apdat_.AdjustDataList(this.apdat_.equipCMBData_, 28);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "vehicle.txt");
                this.apdat_.vehicleData_ = new VehicleData[array3.Length];
                for (int num4 = 0; num4 < array3.Length; num4++)
                {
                    this.apdat_.vehicleData_[num4] = new VehicleData(num4, array3[num4]);
                }
                this.apdat_.vehicleData_ = (VehicleData[])this.apdat_.AdjustDataList(this.apdat_.vehicleData_, 5);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "cloth.txt");
                this.apdat_.clothData_ = new ClothData[array3.Length];
                for (int num5 = 0; num5 < array3.Length; num5++)
                {
                    this.apdat_.clothData_[num5] = new ClothData(num5, array3[num5]);
                }
                this.apdat_.clothData_ = (ClothData[])this.apdat_.AdjustDataList(this.apdat_.clothData_, 7);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "map.txt");
                this.apdat_.mapData_ = new MapData[array3.Length];
                for (int num6 = 0; num6 < array3.Length; num6++)
                {
                    this.apdat_.mapData_[num6] = new MapData(num6, array3[num6]);
                }
                this.apdat_.mapData_ = (MapData[])this.apdat_.AdjustDataList(this.apdat_.mapData_, 8);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "skill.txt");
                this.apdat_.skillData_ = new SkillData[array3.Length];
                for (int num7 = 0; num7 < array3.Length; num7++)
                {
                    this.apdat_.skillData_[num7] = new SkillData(num7, array3[num7]);
                }
                this.apdat_.skillData_ = (SkillData[])this.apdat_.AdjustDataList(this.apdat_.skillData_, 14);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "kosei.txt");
                this.apdat_.koseiData_ = new KoseiData[array3.Length];
                for (int num8 = 0; num8 < array3.Length; num8++)
                {
                    this.apdat_.koseiData_[num8] = new KoseiData(num8, array3[num8]);
                }
                this.apdat_.koseiData_ = (KoseiData[])this.apdat_.AdjustDataList(this.apdat_.koseiData_, 18);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "syumi.txt");
                this.apdat_.syumiData_ = new SyumiData[array3.Length];
                for (int num9 = 0; num9 < array3.Length; num9++)
                {
                    this.apdat_.syumiData_[num9] = new SyumiData(num9, array3[num9]);
                }
                this.apdat_.syumiData_ = (SyumiData[])this.apdat_.AdjustDataList(this.apdat_.syumiData_, 13);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "sozai.txt");
                this.apdat_.sozaiData_ = new SozaiData[array3.Length];
                for (int num10 = 0; num10 < array3.Length; num10++)
                {
                    this.apdat_.sozaiData_[num10] = new SozaiData(num10, array3[num10]);
                }
                this.apdat_.sozaiData_ = (SozaiData[])this.apdat_.AdjustDataList(this.apdat_.sozaiData_, 10);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "syouhin.txt");
                this.apdat_.syouhinData_ = new SyouhinData[array3.Length];
                for (int num11 = 0; num11 < array3.Length; num11++)
                {
                    this.apdat_.syouhinData_[num11] = new SyouhinData(num11, array3[num11]);
                }
                this.apdat_.syouhinData_ = (SyouhinData[])this.apdat_.AdjustDataList(this.apdat_.syouhinData_, 19);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "stage_group.txt");
                this.apdat_.stageGroupData_ = new StageGroupData[array3.Length];
                for (int num12 = 0; num12 < array3.Length; num12++)
                {
                    this.apdat_.stageGroupData_[num12] = new StageGroupData(num12, array3[num12]);
                }
                this.apdat_.stageGroupData_ = (StageGroupData[])this.apdat_.AdjustDataList(this.apdat_.stageGroupData_, 20);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "stage.txt");
                this.apdat_.stageData_ = new StageData[array3.Length];
                for (int num13 = 0; num13 < array3.Length; num13++)
                {
                    this.apdat_.stageData_[num13] = new StageData(num13, array3[num13]);
                }
                this.apdat_.stageData_ = (StageData[])this.apdat_.AdjustDataList(this.apdat_.stageData_, 17);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "stage_shop.txt");
                this.apdat_.stageShopData_ = new StageShopData[array3.Length];
                for (int num14 = 0; num14 < array3.Length; num14++)
                {
                    this.apdat_.stageShopData_[num14] = new StageShopData(num14, array3[num14]);
                }
                this.apdat_.stageShopData_ = (StageShopData[])this.apdat_.AdjustDataList(this.apdat_.stageShopData_, 29);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "visit_anime.txt");
                this.apdat_.visitAnimeData_ = new VisitAnimeData[array3.Length];
                for (int num15 = 0; num15 < array3.Length; num15++)
                {
                    this.apdat_.visitAnimeData_[num15] = new VisitAnimeData(num15, array3[num15]);
                }
                this.apdat_.visitAnimeData_ = (VisitAnimeData[])this.apdat_.AdjustDataList(this.apdat_.visitAnimeData_, 12);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "kichi_equip.txt");
                this.apdat_.kichiEquipData_ = new KichiEquipData[array3.Length];
                for (int num16 = 0; num16 < array3.Length; num16++)
                {
                    this.apdat_.kichiEquipData_[num16] = new KichiEquipData(num16, array3[num16]);
                }
                this.apdat_.kichiEquipData_ = (KichiEquipData[])this.apdat_.AdjustDataList(this.apdat_.kichiEquipData_, 22);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "company.txt");
                this.apdat_.companyData_ = new CompanyData[array3.Length];
                for (int num17 = 0; num17 < array3.Length; num17++)
                {
                    this.apdat_.companyData_[num17] = new CompanyData(num17, array3[num17]);
                }
                this.apdat_.companyData_ = (CompanyData[])this.apdat_.AdjustDataList(this.apdat_.companyData_, 26);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "company_skill.txt");
                this.apdat_.companySkillData_ = new CompanySkillData[array3.Length];
                for (int num18 = 0; num18 < array3.Length; num18++)
                {
                    this.apdat_.companySkillData_[num18] = new CompanySkillData(num18, array3[num18]);
                }
                this.apdat_.companySkillData_ = (CompanySkillData[])this.apdat_.AdjustDataList(this.apdat_.companySkillData_, 27);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "team_battle.txt");
                this.apdat_.teamBattleData_ = new TeamBattleData[array3.Length];
                for (int num19 = 0; num19 < array3.Length; num19++)
                {
                    this.apdat_.teamBattleData_[num19] = new TeamBattleData(num19, array3[num19]);
                }
                this.apdat_.teamBattleData_ = (TeamBattleData[])this.apdat_.AdjustDataList(this.apdat_.teamBattleData_, 30);
                // The team battle and team patrol tables share one progress step.
                array3 = StringUtil.LoadStringArray(jarInflater, "team_patrol.txt");
                this.apdat_.teamPatrolData_ = new TeamPatrolData[array3.Length];
                for (int num20 = 0; num20 < array3.Length; num20++)
                {
                    this.apdat_.teamPatrolData_[num20] = new TeamPatrolData(num20, array3[num20]);
                }
                this.apdat_.teamPatrolData_ = (TeamPatrolData[])this.apdat_.AdjustDataList(this.apdat_.teamPatrolData_, 31);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "rank.txt");
                this.apdat_.rankData_ = new RankData[array3.Length];
                for (int num21 = 0; num21 < array3.Length; num21++)
                {
                    this.apdat_.rankData_[num21] = new RankData(array3[num21]);
                }
                this.apdat_.rankData_ = (RankData[])this.apdat_.AdjustDataList(this.apdat_.rankData_, 32);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "combination.txt");
                this.apdat_.combinationData_ = new CombinationData[array3.Length];
                for (int num22 = 0; num22 < array3.Length; num22++)
                {
                    this.apdat_.combinationData_[num22] = new CombinationData(array3[num22]);
                }
                this.apdat_.combinationData_ = (CombinationData[])this.apdat_.AdjustDataList(this.apdat_.combinationData_, 33);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "roulette.txt");
                this.apdat_.rouletteData_ = new RouletteData[array3.Length];
                for (int num23 = 0; num23 < array3.Length; num23++)
                {
                    this.apdat_.rouletteData_[num23] = new RouletteData(array3[num23]);
                }
                this.apdat_.rouletteData_ = (RouletteData[])this.apdat_.AdjustDataList(this.apdat_.rouletteData_, 34);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "yuudou.txt");
                this.apdat_.yuudouTextData_ = new YuudouTextData[array3.Length];
                for (int num24 = 0; num24 < array3.Length; num24++)
                {
                    this.apdat_.yuudouTextData_[num24] = new YuudouTextData(array3[num24]);
                }
                this.apdat_.yuudouTextData_ = (YuudouTextData[])this.apdat_.AdjustDataList(this.apdat_.yuudouTextData_, 38);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "tiem_capsul.txt");
                this.apdat_.timeCapsulData_ = new TimeCapsulData[array3.Length];
                for (int num25 = 0; num25 < array3.Length; num25++)
                {
                    this.apdat_.timeCapsulData_[num25] = new TimeCapsulData(num25, array3[num25]);
                }
                this.apdat_.timeCapsulData_ = (TimeCapsulData[])this.apdat_.AdjustDataList(this.apdat_.timeCapsulData_, 35);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "fukubiki.txt");
                this.apdat_.fukubikiData_ = new FukubikiData[array3.Length];
                for (int num26 = 0; num26 < array3.Length; num26++)
                {
                    this.apdat_.fukubikiData_[num26] = new FukubikiData(num26, array3[num26]);
                }
                this.apdat_.fukubikiData_ = (FukubikiData[])this.apdat_.AdjustDataList(this.apdat_.fukubikiData_, 36);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "zisseki.txt");
                this.apdat_.zissekiData_ = new ZissekiData[array3.Length];
                for (int num27 = 0; num27 < array3.Length; num27++)
                {
                    this.apdat_.zissekiData_[num27] = new ZissekiData(num27, array3[num27]);
                }
                this.apdat_.zissekiData_ = (ZissekiData[])this.apdat_.AdjustDataList(this.apdat_.zissekiData_, 37);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "charaName.txt");
                this.apdat_.nameData_ = new NameData[array3.Length];
                for (int num28 = 0; num28 < array3.Length; num28++)
                {
                    this.apdat_.nameData_[num28] = new NameData(array3[num28]);
                }
                this.apdat_.nameData_ = (NameData[])this.apdat_.AdjustDataList(this.apdat_.nameData_, 39);
                this.loadCnt_++;
                array3 = StringUtil.LoadStringArray(jarInflater, "battle_bonus.txt");
                this.apdat_.battleBonusData_ = new BattleBonusData[array3.Length];
                for (int num29 = 0; num29 < array3.Length; num29++)
                {
                    this.apdat_.battleBonusData_[num29] = new BattleBonusData(array3[num29]);
                }
                this.apdat_.battleBonusData_ = (BattleBonusData[])this.apdat_.AdjustDataList(this.apdat_.battleBonusData_, 40);
                this.loadCnt_++;
            }
            catch (System.Exception t)
            {
                // On failure, the progress count is logged to locate the failing step and the
                // exception is rethrown to Run. The finally block closes the archive either way.
                if (Config.PRINT)
                {
                    Log.Info("読み込み=" + this.loadCnt_, null);
                }
                throw t;
            }
            finally
            {
                if (jarInflater != null)
                {
                    jarInflater.Close();
                }
                jarInflater = null;
            }
            // Final progress step, followed by a collection pass and optional memory logging.
            this.loadCnt_++;
            if (Config.PRINT)
            {
                Log.Info(string.Concat(new object[]
				{
					"読み込み=",
					this.loadCnt_,
					"/",
					this.loadMax_
				}), null);
            }
            AppData.Gc();
            if (Config.PRINT)
            {
                Log.Info("total:" + JRuntime.GetRuntime().TotalMemory(), null);
            }
            if (Config.PRINT)
            {
                Log.Info("free:" + JRuntime.GetRuntime().FreeMemory(), null);
            }
        }

        /// <summary>
        /// Asks the network for scores "0,1", takes the second line of the reply as a comma list,
        /// fills empty fields with 0, then stores each value in a pair of sysSave_ longs and saves.
        /// For example, the line ",1200" becomes "0,1200": field 0 clears lngs[0] and lngs[1], and
        /// field 1 sets lngs[2] and lngs[3] to 1200 and labels strs[1]. Fields after index 1 are
        /// ignored. A reply with fewer than two lines, or a non-numeric field, throws to the
        /// caller.
        /// </summary>
        public void UpdateScoreFromNetwork()
        {
            byte[] src = this.apdat_.CgiGetScore("0,1");
            string text = StringUtil.Split(JString.New(src), "\n")[1];
            // Leading and trailing commas get a 0 so that splitting yields no empty first or last
            // field.
            if (text.StartsWith(","))
            {
                text = "0" + text;
            }
            if (text.EndsWith(","))
            {
                text += '0';
            }
            if (text.IndexOf(",,") != -1)
            {
                int num = text.IndexOf(",,");
                text = StringUtil.Replace(text, ",,", ",0,");
            }
            string[] array = StringUtil.Split(text, ",");
            for (int i = 0; i < array.Length; i++)
            {
                // Empty or zero clears both longs of that slot and leaves its label string
                // untouched.
                if (StringEx.Length(array[i]) == 0 || JLong.ParseLong(array[i]) == 0L)
                {
                    if (i == 0)
                    {
                        this.apdat_.sysSave_.lngs[0] = 0L;
                        this.apdat_.sysSave_.lngs[1] = 0L;
                    }
                    else
                    {
                        if (i == 1)
                        {
                            this.apdat_.sysSave_.lngs[2] = 0L;
                            this.apdat_.sysSave_.lngs[3] = 0L;
                        }
                    }
                }
                else
                {
                    long num2 = JLong.ParseLong(array[i]);
                    if (i == 0)
                    {
                        this.apdat_.sysSave_.lngs[0] = num2;
                        this.apdat_.sysSave_.lngs[1] = num2;
                        // A non-zero score is stored as both values of the pair and gets the
                        // localized previous-score label.
                        this.apdat_.sysSave_.strs[0] = MyFormBase.LT("[以前のスコア]");
                    }
                    else
                    {
                        if (i == 1)
                        {
                            this.apdat_.sysSave_.lngs[2] = num2;
                            this.apdat_.sysSave_.lngs[3] = num2;
                            this.apdat_.sysSave_.strs[1] = MyFormBase.LT("[以前のスコア]");
                        }
                    }
                }
            }
            this.apdat_.SaveSystem();
        }

        /// <summary>
        /// The boot screen exposes no touch values: this always returns 0, and SetTouchValue
        /// ignores its input.
        /// </summary>
        public override int GetTouchValue(int type, int index)
        {
            return 0;
        }

        public override void SetTouchValue(int type, int value)
        {
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Tops up store 0 to six records without touching existing ones, passing 51200 and 204800
        /// alternately as InitApp does. Each check adds slot i only when the count is at most i.
        /// For example, with 3 records present, 3 &gt;= 3 adds one (4), 4 &gt;= 4 adds one (5) and
        /// 5 &gt;= 5 adds one (6). A store with six or more records is left as is, and the store is
        /// closed in finally.
        /// </summary>
        public void UpdateRecordStore()
        {
            RecordStore recordStore = null;
            try
            {
                recordStore = RecordStore.OpenRecordStore(0);
                int num = 51200;
                int num2 = 204800;
                if (0 >= recordStore.GetNumRecords())
                {
                    recordStore.AddRecord(num);
                }
                if (1 >= recordStore.GetNumRecords())
                {
                    recordStore.AddRecord(num2);
                }
                if (2 >= recordStore.GetNumRecords())
                {
                    recordStore.AddRecord(num);
                }
                if (3 >= recordStore.GetNumRecords())
                {
                    recordStore.AddRecord(num2);
                }
                if (4 >= recordStore.GetNumRecords())
                {
                    recordStore.AddRecord(num);
                }
                if (5 >= recordStore.GetNumRecords())
                {
                    recordStore.AddRecord(num2);
                }
            }
            finally
            {
                if (recordStore != null)
                {
                    recordStore.CloseRecordStore();
                }
                recordStore = null;
            }
        }
    }
}
