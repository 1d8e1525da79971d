/*
 * Sells and applies in-app products for the game through the shared BillingManager base. The
 * constructor caches the application, form manager and game data in static fields, and Init passes
 * the product table built here to the base class, which creates MyBillingItem objects.
 * ExecuteApplyTask routes each pending ApplyTask either to Provisioning, which grants the purchase
 * to the save data and UI according to its provision type, or to Cancel. After Load,
 * consumeInfoList_ gathers every item's consumable records, oldest purchase first, and the ticket
 * methods read and reduce them in that order.
 */
using kairo.unity.form;
using kairo.unity.ui;
namespace system.billing {
	using System;
	using system.billing.ui;
	using system.billing.util;
	using kairo.unity.util;
	using main;
	
	public class MyBilling : BillingManager {
		/// <summary>
		/// These three statics are set by the constructor, so GetInstance must run before any
		/// method that uses them.
		/// </summary>
		internal static IApplication app_ = null;
		internal static global::form.FormManager fm_ = null;
		internal static AppData apdat_ = null;
		
		
		/// <summary>
		/// Filled by Load from every item's infoList_ and then sorted by purchase time.
		/// GetPurchaseTicket and SubPurchaseTIcket walk it in that order.
		/// </summary>
		public java.util.Vector<system.billing.ui.ConsumeInfo> consumeInfoList_;
		public const int ITEM_AD_OFF = 1;
		public const int ITEM_SUBSCRIPTION = 1;
		public const int ITEM_0 = 26;
		public const int ITEM_1 = 27;
		/// <summary>
		/// Upper bound on coins held. ExecuteApplyTask refuses a coin task that would push the
		/// balance above this.
		/// </summary>
		public const int TICKET_MAX = 30000;
		public const string TICKET_PRODUCT = "coin";
		public const int SHOP_OWNER = 46;
		public const string SUBSCRIPTION_PRODUCT = "subscription";
		public const string ITEM_PRODUCT = "item";
		private object UpdateConsumeInfo_lock = new object();
		
		private const int SET_ROTATION_MASK = 720896;
		private const int PROCESS_AFTER_BUY = 4;
		private const int MEDAL_FROM_STORE = 2;
		private const int ITEM_FLAG_MONEY = 4194304;
		private const int ITEM_FLAG_STAMINA = 8388608;
		private const int ITEM_FLAG_AUTO_BUYSELL = 67108864;
		private const int SYS_I_MONEY = 14;
		private const int SYS_I_STAMINA = 15;
		private const int SAVE_I_BUYSELL_AUTO = 43;
		private const int EVENT_ITEM_STAMINA = 101;
		private const int EVENT_ITEM_BUYSELL = 107;
		private const int FORM_ITEM_BUYSELL = 84;
		private const int MAX_ORIENTATION = 4;
		private const int FORM_GAME_TITLE = 0;
		private const int FORM_GAME_STORY_ADVENTURE = 1;
		
		/// <summary>
		/// Private so that instances come only from GetInstance. It also replaces the base class's
		/// public key.
		/// </summary>
		private MyBilling() : base() {
			MyBilling.app_ = IApplication.GetCurrentApp();
			MyBilling.fm_ = (global::form.FormManager)(MyBilling.app_.GetFormManager());
			MyBilling.apdat_ = main.AppData.GetInstance();
			BillingManager.BASE64_PUBLIC_KEY = new kairo.unity.util.SecureString(
				"YOUR_BASE64_PUBLIC_KEY");
			this.consumeInfoList_ = new java.util.Vector<ConsumeInfo>();
		}
		
		/// <summary>
		/// Each row holds seven strings, passed to the base Init. The product ids follow the
		/// type_value_caseN pattern that BillingItem.Init splits on underscores. For example,
		/// coin_800_case0 gives provision type coin and value 800. The first column matches the
		/// ITEM_0 and ITEM_1 ids for the two item rows. When the language is not Japanese, English
		/// fallbacks are used for the name and button text.
		/// </summary>
		private string[][] GetBillingTable() {
			bool lang = Language.Japanese();
			return new string[][] {
				new string[]{"1", "0100", SUBSCRIPTION_PRODUCT+"_on_case0_00", (lang?Language.LT("ヒーローパス" , string.Empty): SUBSCRIPTION_PRODUCT), (lang?Language.LT("価格を見る" , string.Empty): "buy"), "1", Language.LT("ボーナスの内容" , string.Empty)},
				new string[]{"20", "1100", "coin_200_case0", (lang?Language.LT("ｺｲﾝ|枚|枚ｾｯﾄ" , string.Empty): "Coins||Coins"), (lang?Language.LT("価格を見る" , string.Empty): "buy"), "0", string.Empty},
				new string[]{"21", "1100", "coin_800_case0", (lang?Language.LT("ｺｲﾝ|枚|枚ｾｯﾄ" , string.Empty): "Coins||Coins"), (lang?Language.LT("価格を見る" , string.Empty): "buy"), "0", string.Empty},
				new string[]{"22", "1100", "coin_1500_case0", (lang?Language.LT("ｺｲﾝ|枚|枚ｾｯﾄ" , string.Empty): "Coins||Coins"), (lang?Language.LT("価格を見る" , string.Empty): "buy"), "0", string.Empty},
				new string[]{"23", "1100", "coin_4500_case0", (lang?Language.LT("ｺｲﾝ|枚|枚ｾｯﾄ" , string.Empty): "Coins||Coins"), (lang?Language.LT("価格を見る" , string.Empty): "buy"), "0", string.Empty},
				new string[]{"24", "1100", "coin_7500_case0", (lang?Language.LT("ｺｲﾝ|枚|枚ｾｯﾄ" , string.Empty): "Coins||Coins"), (lang?Language.LT("価格を見る" , string.Empty): "buy"), "0", string.Empty},
				new string[]{"25", "1100", "coin_10000_case0", (lang?Language.LT("ｺｲﾝ|枚|枚ｾｯﾄ" , string.Empty): "Coins||Coins"), (lang?Language.LT("価格を見る" , string.Empty): "buy"), "0", string.Empty},
				new string[]{"26", "1100", ITEM_PRODUCT+"_0_case0", (lang?Language.LT("無限ｽﾀﾐﾅ" , string.Empty): "Coins||Coins"), (lang?Language.LT("価格を見る" , string.Empty): "buy"), "0", string.Empty},
				new string[]{"27", "1100", ITEM_PRODUCT+"_1_case0", (lang?Language.LT("お手軽自動機能" , string.Empty): "Coins||Coins"), (lang?Language.LT("価格を見る" , string.Empty): "buy"), "0", string.Empty},
				};
		}
		
		/// <summary>
		/// Lazily creates the singleton in the base class's instance_ field and casts it back to
		/// MyBilling.
		/// </summary>
		public static new MyBilling GetInstance() {
			if(BillingManager.instance_ == null) {
				BillingManager.instance_ = new MyBilling();
			}
			return (MyBilling)BillingManager.instance_;
		}
		
		/// <summary>
		/// Builds every item from the billing table as a MyBillingItem, with TICKET_PRODUCT as the
		/// consumable type.
		/// </summary>
		public void Init() {
			base.Init<MyBillingItem>(this.GetBillingTable(), TICKET_PRODUCT);
		}
		
		/// <summary>
		/// Returns false only when a coin purchase would exceed TICKET_MAX, so the caller can keep
		/// the task. For example, 29,900 coins plus a 200-coin pack gives 30,100 &gt; 30,000, so it
		/// returns false. A gift carrying talk text shows the talk form and is provisioned at once.
		/// A provision task with notice_ pushes a BillingForm instead of provisioning here. A
		/// cancel task goes to Cancel.
		/// </summary>
		public override bool ExecuteApplyTask(ApplyTask task) {
			if(task.IsGift() && task.talkText_ != null) {
				fm_.Push(global::form.SubForm.MakeTalkForm(task.talkCharaId_, SecureString.ToString(task.talkText_)));
				this.Provisioning(task);
				return true;
			}
			if(task.type_ == ApplyTask.TYPE_PROVISION) {
				if(task.IsItem() && task.provisionType_.Equals(TICKET_PRODUCT) && apdat_.GetMedal() + task.provisionValueI_.Get() > TICKET_MAX) {
					return false;
				}
				if(task.notice_) {
					fm_.Push(new system.form.BillingForm(PROCESS_AFTER_BUY, task));
				} else {
					this.Provisioning(task);
				}
			} else if(task.type_ == ApplyTask.TYPE_CANCEL) {
				this.Cancel(task);
			}
			return true;
		}
		
		/// <summary>
		/// Dispatches on the task's provision type string. The ad type passes -1 to the top form's
		/// touch value under the rotation mask, saves the system data and, with notice_, pushes the
		/// event and talk forms. Coin adds medals, with the item passed only for purchases.
		/// Subscription refreshes the ad view and layout only when the item has a purchase. Item
		/// grants matching item data.
		/// </summary>
		public override void Provisioning(ApplyTask task) {
			string type = SecureString.ToString(task.provisionType_);
			int value = task.provisionValueI_.Get();
			if(type.Equals("ad")) {//広告消す
				// Save failures are ignored so that removing ads still completes.
				FormBase topForm = fm_.GetTopForm();
				//ハックで回転を操作
				topForm.SetTouchValue(SET_ROTATION_MASK, -1);
				//完了したので必ず保存もしておく
				try {
					apdat_.SaveSystem();
				} catch (Exception){
					//ver0.5.1　セーブに失敗してもスルーしてエラー回避
				}
				//通知あるとき
				if(task.notice_) {
					fm_.Push(topForm, global::form.SubForm.MakeEvent("0&"+ KairoText.LT("画面が広くなって<br>さらに<co=60,100,200>横回転</co>も<br>可能になりました!")));
					fm_.Push(topForm, global::form.SubForm.MakeTalkForm(0, KairoText.LT("無事に広告表示が解除されたようですね！")));
					fm_.Push(topForm, global::form.SubForm.MakeTalkForm(0, KairoText.LT("さらに、画面の回転に対応しました!!ﾒﾆｭｰ｢ｼｽﾃﾑ｣-｢設定変更｣から横回転のON/OFFが切り替えられます。")));
					fm_.Push(topForm, global::form.SubForm.MakeTalkForm(0, KairoText.LT("画面も変わって新しい気分で<br>経営を進めていきましょう!")));
				}
			} else if(type.Equals(TICKET_PRODUCT)) {
				if(task.IsGift()) {
					apdat_.AddMedal(value, MEDAL_FROM_STORE);
				} else {
					apdat_.AddMedal(value, task.item_, MEDAL_FROM_STORE);
				}
			} else if(type.Equals(SUBSCRIPTION_PRODUCT)) {
				if((object)task.item_ != null && (object)task.item_.GetPurchase() != null) {
					Canvas.GetInstance().UpdateAdMobView();
					Canvas.GetInstance().GetSurfaceManager().AdjustSurfaceLayout();
					fm_.Push(global::form.SubForm.MakeDialog(Language.LT("ヒーローパスが\n有効になりました！", string.Empty)));
				}
			} else if(type.Equals(ITEM_PRODUCT)) {
				// For gifts, every item data entry whose productId_ appears anywhere inside the
				// gift string is bought. A gift string can therefore match more than one entry.
				if(task.IsGift()) {
					for(int i=0;i<apdat_.itemData_.Length;i++) {
						if(apdat_.itemData_[i] == null) {
							continue;
						}
						if(apdat_.itemData_[i].productId_ == null) {
							continue;
						}
						if(task.gift_.ToString().Contains(apdat_.itemData_[i].productId_)) {
							apdat_.itemData_[i].Buy();
							// The flags are tested in this order, and only the first that matches
							// applies. Money sets a system flag. Stamina also refills stamina,
							// resets its timer and fires an event. Auto buy/sell sets a save flag,
							// fires an event and, for gifts, pushes its sub form.
							if(apdat_.itemData_[i].Check(ITEM_FLAG_MONEY)){
								apdat_.sysSave_.ints[SYS_I_MONEY] = 1;
							} else if(apdat_.itemData_[i].Check(ITEM_FLAG_STAMINA)){
								apdat_.sysSave_.ints[SYS_I_STAMINA] = 1;
								apdat_.SetStamina(apdat_.GetStaminaMax());//タンク満タンにする
								apdat_.staminaSecond_ = new SecureInt(0);
								apdat_.ExecEvent(EVENT_ITEM_STAMINA,null);
							} else if(apdat_.itemData_[i].Check(ITEM_FLAG_AUTO_BUYSELL)){
								apdat_.save_.ints[SAVE_I_BUYSELL_AUTO] = 1;
								apdat_.ExecEvent(EVENT_ITEM_BUYSELL, null);
								apdat_.Push(new global::form.SubForm(FORM_ITEM_BUYSELL));
							}
							// A failed save is logged only when printing is enabled, and then
							// reported in a dialog that includes apdat_.saveLine_.
							try {
								KairoService.GetInstance().SaveAll();
							} catch(Exception e){
								if(kairo.common.cfg.Config.PRINT) {
									Log.Info(e);
								}
								apdat_.Push(global::form.SubForm.MakeDialog(Language.LT("セーブに失敗しました【<0>】", apdat_.saveLine_)));
							}
						}
					}
				} else if((object)task.item_ != null && (object)task.item_.GetPurchase() != null) {
					for(int i=0;i<apdat_.itemData_.Length;i++) {
						if(apdat_.itemData_[i] == null) {
							continue;
						}
						if(apdat_.itemData_[i].productId_ == null) {
							continue;
						}
						if(task.item_.GetProductId().Contains(apdat_.itemData_[i].productId_)) {
							apdat_.itemData_[i].Buy();
							if(apdat_.itemData_[i].Check(ITEM_FLAG_MONEY)){
								apdat_.sysSave_.ints[SYS_I_MONEY] = 1;
							} else if(apdat_.itemData_[i].Check(ITEM_FLAG_STAMINA)){
								apdat_.sysSave_.ints[SYS_I_STAMINA] = 1;
								apdat_.SetStamina(apdat_.GetStaminaMax());//タンク満タンにする
								apdat_.staminaSecond_ = new SecureInt(0);
								apdat_.ExecEvent(EVENT_ITEM_STAMINA,null);
							} else if(apdat_.itemData_[i].Check(ITEM_FLAG_AUTO_BUYSELL)){
								apdat_.save_.ints[SAVE_I_BUYSELL_AUTO] = 1;
								apdat_.ExecEvent(EVENT_ITEM_BUYSELL, null);
							}
							try {
								KairoService.GetInstance().SaveAll();
							} catch(Exception e){
								if(kairo.common.cfg.Config.PRINT) {
									Log.Info(e);
								}
								apdat_.Push(global::form.SubForm.MakeDialog(Language.LT("セーブに失敗しました【<0>】", apdat_.saveLine_)));
							}
						}
					}
				}
			}
			// Runs after the type-specific handling for every provision type, including types not
			// listed above.
			base.Provisioning(task);
		}
		
		/// <summary>
		/// Reverses the ad purchase by giving the top form a concrete orientation instead of -1.
		/// The orientation is the app's current one, advanced by one modulo MAX_ORIENTATION when
		/// the screen is wider than tall. For example, 3 in landscape becomes 0.
		/// </summary>
		public override void Cancel(ApplyTask task) {
			string type = kairo.unity.util.SecureString.ToString(task.provisionType_);
			int value = task.provisionValueI_.Get();
			if(type.Equals("ad")) {//広告消す
				int orientation = MyBilling.app_.GetOrientation();
				if(MyBilling.app_.GetWidth() > MyBilling.app_.GetHeight()) {
					orientation = (orientation + 1) % MAX_ORIENTATION;
				}
				FormBase topForm = fm_.GetTopForm();
				//ハックで回転を操作
				topForm.SetTouchValue(SET_ROTATION_MASK, orientation);
				//完了したので必ず保存もしておく
				try {
					apdat_.SaveSystem();
				} catch (Exception){
					//ver0.5.1　セーブに失敗してもスルーしてエラー回避
				}
			} else if(type.Equals(TICKET_PRODUCT)) {
			}
			base.Cancel(task);
		}
		
		/// <summary>
		/// The game counts as playing if the base class says so. Otherwise it counts as playing
		/// when the bottom form in the stack is alive and is neither the title form nor the story
		/// adventure form.
		/// </summary>
		public override bool CheckPlayingGame() {
			if(base.CheckPlayingGame()) {
				return true;
			}
			FormBase firstForm = fm_.GetForm(0);
			if((object)firstForm != null) {
				if(firstForm.IsAlive()) {
					int firstFormId = firstForm.GetId();
					if(firstFormId != FORM_GAME_TITLE
					&& firstFormId != FORM_GAME_STORY_ADVENTURE) {
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Sums GetConsumeLife over the non-null infos that report IsConsume. Infos that are not
		/// consumable add nothing.
		/// </summary>
		public int GetPurchaseTicket() {
			int num = 0;
			java.util.Vector<ConsumeInfo> consumeInfoList = this.consumeInfoList_;
			{
				ConsumeInfo info;
				int consumeL2 = consumeInfoList.Size();
				for(int j2 = 0; j2 < consumeL2; j2++) {
					info = consumeInfoList.ElementAt(j2);
					if((object)info == null || !info.IsConsume()) {
						continue;
					}
					num += info.GetConsumeLife();
				}
			}
			return num;
		}
		
		/// <summary>
		/// Threads the amount through each consumable info in list order, oldest purchase first
		/// after Load. Each SubConsumeLife result becomes the amount handed to the next info, and
		/// whatever remains at the end is returned.
		/// </summary>
		public int SubPurchaseTIcket(int sub) {
			java.util.Vector<ConsumeInfo> consumeInfoList = this.consumeInfoList_;
			{
				ConsumeInfo info;
				int consumeL2 = consumeInfoList.Size();
				for(int j2 = 0; j2 < consumeL2; j2++) {
					info = consumeInfoList.ElementAt(j2);
					if((object)info == null || !info.IsConsume()) {
						continue;
					}
					sub = info.SubConsumeLife(sub);
				}
			}
			return sub;
		}
		
		/// <summary>
		/// After the base load, rebuilds consumeInfoList_ from scratch by appending each item's
		/// infoList_ in item order. The cast holds because Init creates the items as MyBillingItem.
		/// The list is then sorted.
		/// </summary>
		public override void Load(byte[] data) {
			base.Load(data);
			java.util.Vector itemList = GetItemList(true);
			this.consumeInfoList_ = new java.util.Vector<ConsumeInfo>();
			for(int i = 0; i < itemList.Size(); i++) {
				MyBillingItem billingItem = (MyBillingItem)itemList.ElementAt(i);
				java.util.Vector<ConsumeInfo> infoList = billingItem.infoList_;
				for(int j = 0; j < infoList.Size(); j++) {
					consumeInfoList_.AddElement(infoList.ElementAt(j));
				}
			}
			SortConsumeInfoList();
		}
		
		/// <summary>
		/// Bubble sort that negates both purchase times before comparing. It swaps when the later
		/// entry's time is smaller, which leaves the list ascending by purchase time. For example,
		/// times 5, 3 become 3, 5.
		/// </summary>
		private void SortConsumeInfoList(){
			java.util.Vector<ConsumeInfo> consumeInfoList = this.consumeInfoList_;
			int size = consumeInfoList.Size();
			ConsumeInfo ci1,ci2;
			long p1 = 0,p2 = 0;
			int order = 1;
			for(int i=0;i<size;i++) {
				for(int j=size-1;j>i;j--) {
					ci1 = consumeInfoList.ElementAt(j);
					ci2 = consumeInfoList.ElementAt(j-1);
					p1 = 0;
					p2 = 0;
					p1 = ci1.GetPurchaseTime();
					p2 = ci2.GetPurchaseTime();
					order = -1;
					p1 *= order;
					p2 *= order;
					if(p1 > p2) {
						consumeInfoList.SetElementAt(ci1, j-1);
						consumeInfoList.SetElementAt(ci2, j);
					}
				}
			}
		}
		
		public void UpdateConsumeInfo() {
		}
		
		/// <summary>
		/// Does nothing unless the debug config flag is set. Otherwise it resets the consume life
		/// of every non-null info.
		/// </summary>
		public void ResetAllCoins() {
			if (!kairo.common.cfg.Config.DEBUG)
			{
				return;
			}
			foreach (var info in consumeInfoList_)
			{
				if (info != null)
				{
					info.ResetConsumeLife();
				}
			}
		}
	}
}
