/*
 * Lazily creates a single service that hooks the billing, friend, lineup, install, coin and
 * migration singletons into the lifecycle callbacks of BririlinBase. OnStart blocks on a
 * version-upgrade dialog when needed, refreshes billing data with retries, and may show a lineup
 * dialog. Update runs every frame and starts a background thread that applies pending purchases
 * when the top form changes. The save callbacks read and write one length-prefixed block per
 * subsystem in a fixed order. Some of the blocks in a stream being loaded are optional, depending
 * on flags or on bytes remaining.
 */
using System;
using System.Collections.Generic;
using java.lang;
using kairo.common.cfg;
using main;
using system.billing;
using system.friend;
using system.lineup;
using system.install;
using system.migration;
using system.coin;
using system.notification;
using form;
using system.billing.ui;
using kairo.unity.system;

using kairo.unity.ui;

using kairo.unity.util;

namespace system {

public class KairoService : BririlinBase {

    /// <summary>
    /// Static references are filled by the constructor and shared by every caller of the class.
    /// </summary>
    static private AppData apdat_;

    static private MyBilling billing_;
    static private MyFriend friend_;
    static private MyLineup lineup_;
    static private MyInstall install_;
    static private MyCoin coin_;
    static private MyNotify notify_;
    static private MyMigration migration_;

    /// <summary>
    /// Holds the background consumption thread while it runs. It is cleared in the thread's finally
    /// block, and Update starts no new thread while it is non-null.
    /// </summary>
    private JThread provideThread_;
    /// <summary>
    /// Starts at -1 so that the first non-zero top-form id seen by Update counts as a change.
    /// </summary>
    private int lastFormId_ = -1;

	private KairoService() : base() {
        apdat_ = AppData.GetInstance();

        billing_ = MyBilling.GetInstance();
        friend_ = MyFriend.GetInstance();
        lineup_ = MyLineup.GetInstance();
        install_ = MyInstall.GetInstance();
        coin_ = MyCoin.GetInstance();
        notify_ = MyNotify.GetInstance();
        migration_ = MyMigration.GetInstance();
    }

	/// <summary>
	/// The first call constructs the service and stores it in the inherited instance_ field. Later
	/// calls return that same object, cast back to this type.
	/// </summary>
	public static KairoService GetInstance() {
		if (instance_ == null) {
			instance_ = new KairoService();
		}
		return (KairoService)instance_;
	}

    protected override void OnInit(){
        billing_.Init();
        friend_.Init();
        lineup_.Init();
        install_.Init();
        coin_.Init();
        migration_.Init();
     }

    /*! \brief Start */
    public override void OnStart() {
        FormManager formm = FormManager.GetInstance();
        //バージョンが古い場合はアップデートを促す
        if(appliVersion_ < GetLatestVersion()) {
            //バージョンアップ（重要）
            SubForm dialog = SubForm.MakeDialog(BririlinText.LT(
                    "ｱﾌﾟﾘのﾊﾞｰｼﾞｮﾝｱｯﾌﾟを行います"
                ));
            formm.Push(dialog);
            // Polls every 10 ms until the dialog is no longer usable. This blocks OnStart for as
            // long as the user leaves the dialog open.
            while(dialog.CheckUsable()) { try{ JThread.Sleep(10); }catch(Exception e){} }
            string package = kairo.unity.ui.IApplication
                .GetCurrentApp().GetPackageName();
            kairo.unity.ui.Canvas.OpenBrowser(
                "market://details?id=" + package +
                "&referrer=utm_source%3Dappli%26utm_medium%3Dhouse_ad%26utm_content%3D" +
                package + "_lite%26utm_campaign%3Dbanner");
            // After opening the store page, all forms are removed and OnStart returns early. The
            // billing refresh and the lineup step are skipped.
            formm.RemoveAllForms();
            return;
        }
        //アイテム情報の更新を行う
        
        for(int i = 0;i < 3;i++)
        {
            try{
                billing_.UpdateBillingItems(false);
                
                billing_.UpdateApplyTask(false);
                break;
            }catch(Exception e) {JThread.Sleep(1000);/*パース失敗*/}
        }
        
        
        if(!AppData.GetInstance().IsAdmobOff())
        {
            // Applies only from the second start onward, and only when AppData.Random(2) returns
            // 0. The static AppData.lineup_ flag stays set once true.
            if(1 < startCount_ && AppData.Random(2) == 0)
            {
                AppData.lineup_ = true;
                lineup_.Start();
            }
            if(AppData.lineup_)
            {
                MyLineup lineup = MyLineup.GetInstance();
                if(lineup.CheckShowableLineup())
                {
                    form.LineupForm dialog = new form.LineupForm(0);
                    formm.Push(dialog);
                    while(dialog.CheckUsable()) { try{ JThread.Sleep(10); }catch(Exception e){} }
                    // Pauses 500 ms after the lineup dialog closes before OnStart returns.
                    try{ JThread.Sleep(500); }catch(Exception e){}
                }
            }
        }

    }

    protected override void Connected(
            string cgi, byte[] send, bool split) {
        // Runs the base handling first; purchase registration follows only when login_ is set.
        base.Connected(cgi, send, split);
        //ログイン時のみ通知オブジェクトを送信しておく
        if(login_)
        {
            try{
                BillingManager manager = BillingManager.GetInstance();
                manager.ConnectRegistMarketPurchase();
            }catch(Exception e){ }
        }
    }

    /*! \brief Update */
    public override void Update() {
        base.Update();

        //開始中に
        if(!start_)
        {
            return;
        }
        FormManager formm = FormManager.GetInstance();
        // With no forms on screen, there is no top form to compare, so lastFormId_ is left
        // unchanged.
        if(formm.GetFormsNum() == 0)
        {
            return;
        }
        //画面遷移したら
        kairo.unity.form.FormBase topForm = formm.GetForm(0);

        //アイテム消費中（バックグラウンド実行）画面を表示する
        if(autoProvision_ && provideThread_ == null)
        {
            // Acts only when the top form id differs from the previous frame's and is not 0. For
            // example, with lastFormId_ 3 and a top form of 5, the check runs; on the next frame,
            // still at 5, it is skipped.
            if(topForm.GetId() != lastFormId_ && topForm.GetId() != 0)
            {
                //未消費があれば消費処理中を挿入
                if(billing_.CheckNextConsume())
                {
                    provideThread_ = new JThread(delegate(){
                        try{
                            BillingManager manager = 
                                BillingManager.GetInstance();
                            manager.RegistApplyTask(true);
                            manager.UpdateApplyTask(true);
                            // If consumption is still pending after the apply step, autoProvision_
                            // is cleared, and Update stops starting threads.
                            if(manager.CheckNextConsume())
                            {
                                autoProvision_ = false;
                            }
                        }catch(Exception e){
                            if(Config.PRINT)
                            {
                                Log.Info(e);
                            }
                            autoProvision_ = false;
                        }finally{
                            // Always signals ConnectForm to close and releases the guard, even
                            // after an exception.
                            form.ConnectForm.close_ = true;
                            provideThread_ = null;
                        }
                    });

                    provideThread_.Start();
                    // Waits 20 ms. If the thread has already finished and cleared provideThread_,
                    // no ConnectForm is pushed.
                    try{ JThread.Sleep(20); }catch(Exception e){}
                    if(provideThread_ != null)
                    {
                        formm.Push(new form.ConnectForm());
                    }
                }
                else
                {
                    // When nothing is pending, only the apply task is refreshed, on the calling
                    // thread.
                    billing_.UpdateApplyTask(true);
                }
            }
        }

        // Recorded on every frame that has a form, so a change is detected only once per
        // transition.
        lastFormId_ = topForm.GetId();
    }

    public override void Finish() {
        if(billing_ != null)
        {
            billing_.Finish();
        }
        base.Finish();
    }

    /// <summary>
    /// Bit flags tested through the base class's Check, used here to gate blocks in the load
    /// streams. For example, 1 &lt;&lt; 16 is 65536; bits 0, 1 and 16 through 21 are used.
    /// </summary>
    public const int FLAG_BILLING_LIST_ERR= 1 << 16;
    public const int FLAG_BILLING_IN = 1 << 17;
    public const int FLAG_BILLING_OUT = 1 << 18;
    public const int FLAG_BILLING_NOTES = 1 << 19;
    public const int FLAG_BILLING_CONFIRM = 1 << 20;
    public const int FLAG_INSTALL_BONUS_GAME_SAVE_DATA = 1 << 21;
    public const int FLAG_INSTALL_BONUS_SYSTEM_SAVE_DATA = 1 << 0;
    private bool autoProvision_ = true;

    public const int FLAG_MIGRATION_SYSTEM_SAVE_DATA = 1 << 1;
    /// <summary>
    /// Reads are positional: each StreamUtil.Read consumes the next block. The migration and
    /// install blocks are read only when their flags are set, so the flags must describe the stream
    /// being read.
    /// </summary>
    protected override void OnLoad(java.io.InputStream stream) {
         if(Check(FLAG_MIGRATION_SYSTEM_SAVE_DATA))
         {
             migration_.Load(StreamUtil.Read(stream, true));
         }
         
         billing_.Load(StreamUtil.Read(stream, true));
         friend_.Load(StreamUtil.Read(stream, true));
         lineup_.Load(StreamUtil.Read(stream, true));
         if(Check(FLAG_INSTALL_BONUS_SYSTEM_SAVE_DATA))
         {
             install_.Load(StreamUtil.Read(stream, true));
         }

         //update savedata
         if(stream.Available() > 0) {
             coin_.Load(StreamUtil.Read(stream, true));
         }

    }

    /// <summary>
    /// Writes all six blocks unconditionally, in the order migration, billing, friend, lineup,
    /// install, coin.
    /// </summary>
    protected override void OnWrite(java.io.OutputStream os) {
        StreamUtil.Write(os,
            migration_.Write(), true);
        StreamUtil.Write(os,
            billing_.Write(), true);
        StreamUtil.Write(os,
            friend_.Write(), true);
        StreamUtil.Write(os,
            lineup_.Write(), true);
        StreamUtil.Write(os,
            install_.Write(), true);
        //update savadata
        StreamUtil.Write(os,
            coin_.Write(), true);
    }

    /// <summary>
    /// Resets billing, friend, install and coin state for a new game, passing take through
    /// unchanged.
    /// </summary>
    protected override void OnNewGame(bool take) {
        //新規生成
        billing_.NewGame(take);
        friend_.NewGame(take);
        install_.NewGame(take);
        coin_.NewGame(take);
    }

    /// <summary>
    /// Game blocks are read in WriteGame order. The install block depends on its flag, and the coin
    /// block is read only if bytes remain.
    /// </summary>
    protected override
    void OnLoadGame(java.io.InputStream stream) {
        //ロード
        billing_.LoadGame(
            kairo.unity.util.StreamUtil.Read(stream, true));
        friend_.LoadGame(
            kairo.unity.util.StreamUtil.Read(stream, true));
        if(Check(FLAG_INSTALL_BONUS_GAME_SAVE_DATA))
        {
            install_.LoadGame(
                kairo.unity.util.StreamUtil.Read(stream, true));
        }
        //update save data
        if(stream.Available() > 0) {
            coin_.LoadGame(StreamUtil.Read(stream, true));
        }

    }

    protected override
    void OnWriteGame(java.io.OutputStream os) {
        //セーブ
        kairo.unity.util.StreamUtil.Write(os,
            billing_.WriteGame(), true);
        kairo.unity.util.StreamUtil.Write(os,
            friend_.WriteGame(), true);
        kairo.unity.util.StreamUtil.Write(os,
            install_.WriteGame(), true);
        //update save data
        StreamUtil.Write(os,
            coin_.WriteGame(), true);
    }

    public override void Save() {
        apdat_.SaveSystem();
    }

    /// <summary>
    /// When save_ is present, the game is saved twice, with the first argument true and then false,
    /// before the system data is saved.
    /// </summary>
    public override void SaveAll() {
        if(AppData.GetInstance().save_ != null)
        {
            AppData.GetInstance().SaveGame(true, true);
            AppData.GetInstance().SaveGame(false, true);
        }
        AppData.GetInstance().SaveSystem();
    }
    
    /// <summary>
    /// Sends the payment record, then sends one [time, after - before] pair for each coin log entry
    /// whose value changed. For example, a change from 100 to 70 yields [time, -30], and unchanged
    /// entries are skipped.
    /// </summary>
    public override void OnSaveGameBegin(){
        MyCoin coin = MyCoin.GetInstance();
        coin.SendPaymentRecord(true);
        //コインログ送信
        List<long[]> ls = new List<long[]>();
        foreach(var r in MyCoin.GetInstance().GetLog())
        {
            if(r.Before.Get() != r.After.Get())
            {
                ls.Add(new long[]{
                    r.Time.Get(),
                    r.After.Get() - r.Before.Get()
                });
            }
        }
        SendCoinLog(ls.ToArray(), true);
   }
   
}
}
