/*
 * Describes one purchasable product. Its provision type, value, test status and series are all
 * parsed from the product id in Init. The flag_ bitmask and state_ are kept in SecureInt wrappers,
 * and each change replaces the wrapper. Only state, flag, provision and consuming are persisted.
 * On load, only the FLAG_NEW bit is taken from storage, and the other flags keep the values set by
 * Init.
 */
using kairo.unity.util;
namespace system.billing.ui {
	using System;
	using system.billing.util;
	using kairo.unity.util;
	
	/**
	 * Item for Billing.
	 * 課金アイテムです.
	 */
	public class BillingItem {
		
		internal int id_;
		internal SecureString productId_;
		internal string name_;
		internal int type_;
		internal string price_;
		internal string explain_;
		internal bool provision_;
		internal Purchase purchase_;
		internal bool purchaseNow_;
		internal SecureString provisionType_;
		internal SecureString provisionValueS_;
		internal bool testProduct_;
		
		internal bool consuming_;
		internal bool recovery_;
		internal SecureString seriesName_;
		
		internal SecureInt flag_ = new SecureInt();
		internal SecureInt state_ = new SecureInt();
		internal SecureInt provisionValueI_ = new SecureInt();
		internal SecureInt seriesNumber_ = new SecureInt();
		
		/** state : STATE_SALE */
		public const int STATE_SALE = 0;
		/** state : STATE_PURCHASED */
		public const int STATE_PURCHASED = 1;
		
		/** flag : for ConsumableItem */
		public const int FLAG_CONSUME = 1;
		/** flag : for GameOnly */
		public const int FLAG_GAMEONLY = 2;
		/** flag : for Not Sale */
		public const int FLAG_NOTSALE = 4;
		/** flag : for New Item */
		public const int FLAG_NEW = 8;
		
		/** type : for InApp */
		public const int TYPE_INAPP = 0;
		/** type : for Subscription */
		public const int TYPE_SUBSCRIPTION = 1;
		
		public BillingItem() {
		}
		
		/**
		 * 初期化処理.
		 * @param id
		 * @param flag
		 * @param productId
		 * @param name
		 * @param price
		 * @param type
		 * @param explain
		 */
		public virtual void Init(int id, int flag, string productId, string name, string price, int type, string explain) {
			// id_ is the index ApplyTask.Deserialize uses to find this item again.
			this.id_ = id;
			this.flag_ = new SecureInt(flag);
			this.productId_ = SecureString.ValueOf(productId);
			this.name_ = name;
			this.type_ = type;
			this.price_ = price == null ? string.Empty : price;
			this.explain_ = explain == null ? string.Empty : explain;
			this.state_ = new SecureInt(STATE_SALE);
			this.provision_ = false;
			this.consuming_ = false;
			
			this.seriesName_ = null;
			this.seriesNumber_ = new SecureInt(-1);
			
			// Parsing works on the underscore-split id. The first token starting with base or case
			// marks the end of the value part, and base means a test product. For example,
			// subscription_on_case0_00 gives type subscription and value on (1). Because there are
			// more than three tokens, it also gets series name subscription_on_case0 and series
			// number 0. A value is set only when that marker token sits at index 2 or later. A
			// value that is not numeric, and not on or off, stays 0.
			this.productId_ = (SecureString)GetPlatformProductID((string)this.productId_);
			if(productId != null) {
				string[] str = kairo.unity.util.StringUtil.Split(productId, "_");
				int index = str.Length;
				for(int i = 0; i < str.Length; i++) {
					if(str[i].StartsWith("base") || str[i].StartsWith("case")) {
						testProduct_ = str[i].StartsWith("base");
						index = i;
						break;
					}
				}
				if(0 < str.Length) {
					provisionType_ = SecureString.ValueOf(str[0]);
				}
				if(index >= 2) {
					provisionValueS_ = SecureString.ValueOf(str[1]);
				}
				if(provisionValueS_ != null) {
					provisionValueI_ = new SecureInt(0);
					if(SecureString.ToString(provisionValueS_).Equals("on")) {
						provisionValueI_ = new SecureInt(1);
					} else if(SecureString.ToString(provisionValueS_).Equals("off")) {
						provisionValueI_ = new SecureInt(0);
					} else {
						try {
							provisionValueI_ = new SecureInt(java.lang.JInteger.ParseInt(SecureString.ToString(provisionValueS_)));
						} catch(Exception){}
					}
				}
				if(3 < str.Length) {
					seriesName_ = SecureString.ValueOf(str[0] + "_" + str[1] + "_" + str[2]);
					seriesNumber_ = new SecureInt(java.lang.JInteger.ParseInt(str[3]));
				}
			}
		}
		
		public int GetId() {
			return this.id_;
		}
		
		public string GetProductId() {
			return SecureString.ToString(this.productId_);
		}
		
		public string GetName() {
			return this.name_;
		}
		
		public int GetItemType() {
			return this.type_;
		}
		
		public string GetPrice() {
			return this.price_;
		}
		
		public string GetExplain() {
			return this.explain_;
		}
		
		public int GetState() {
			return this.state_.Get();
		}
		
		internal void ChangeState(int state) {
			this.state_ = new SecureInt(state);
		}
		
		public string GetProvisionType() {
			return SecureString.ToString(this.provisionType_);
		}
		
		public int GetProvisionValue() {
			return this.provisionValueI_.Get();
		}
		
		public string GetProvisionValueText() {
			return SecureString.ToString(this.provisionValueS_);
		}
		
		public string GetSeriesName() {
			return SecureString.ToString(this.seriesName_);
		}
		
		public int GetSeriesNumber() {
			return this.seriesNumber_.Get();
		}
		
		public bool CheckTestProduct() {
			return testProduct_;
		}
		
		/// <summary>
		/// With force, returns the stored flag directly. Otherwise a game-only item reports false
		/// whenever CheckPlayingGame is false.
		/// </summary>
		public bool CheckProvision(bool force = false) {
			if(force) {
				return this.provision_;
			}
			BillingManager billing = BillingManager.GetInstance();
			if(Check(FLAG_GAMEONLY) && !billing.CheckPlayingGame()) {
				return false;
			}
			return this.provision_;
		}
		
		public void SetProvision(bool provision) {
			this.provision_ = provision;
		}
		
		public Purchase GetPurchase() {
			return this.purchase_;
		}
		
		public void SetPurchase(Purchase purchase) {
			this.purchase_ = purchase;
		}
		
		public bool Check(int bit) {
			return (flag_.Get() & bit) != 0;
		}
		
		public void On(int bit) {
			this.flag_ = new SecureInt(this.flag_.Get() | bit);
		}
		
		public void Off(int bit) {
			this.flag_ = new SecureInt(this.flag_.Get() & ~bit);
		}
		
		/// <summary>
		/// State and flag are written as single bytes. Deserialize reads them in the same order.
		/// </summary>
		public virtual void Serialize(java.io.OutputStream os) {
			kairo.unity.util.StreamUtil.WriteByte(os, (byte)state_.Get());
			kairo.unity.util.StreamUtil.WriteByte(os, (byte)flag_.Get());
			kairo.unity.util.StreamUtil.WriteBoolean(os, provision_);
			kairo.unity.util.StreamUtil.WriteBoolean(os, consuming_);
		}
		
		public virtual void Deserialize(java.io.InputStream stream) {
			state_ = new SecureInt(kairo.unity.util.StreamUtil.ReadByte(stream));
			int flag = kairo.unity.util.StreamUtil.ReadByte(stream);
			provision_ = kairo.unity.util.StreamUtil.ReadBoolean(stream);
			consuming_ = kairo.unity.util.StreamUtil.ReadBoolean(stream);
			// Clears FLAG_NEW in the current flags and copies only that bit from the stored byte.
			// For example, current 9 (consume and new) with stored 0 gives 1.
			flag_ = new SecureInt(kairo.unity.util.BitUtil.Off(flag_.Get(), FLAG_NEW) | (flag & FLAG_NEW));
		}
		
		/**
		 * 課金アイテムのプロダクトIDを使うプラットフォームに応じたプロダクトIDにする.
		 * @param productID 課金アイテムのプロダクトID
		 * @return 使うプラットフォームに応じたプロダクトID
		 */
		public static string GetPlatformProductID(string productID) {
			return productID;
		}
	}
}
