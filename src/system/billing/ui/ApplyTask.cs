/*
 * Represents one pending grant or cancellation, built from a billing item, from a gift string, or
 * from a saved stream. Init derives the display name, product id, provision type and numeric value
 * that MyBilling.Provisioning reads. Serialize stores only the item id, gift, type and notice
 * flag. Deserialize looks the item up again in the manager's items and reruns Init to rebuild the
 * rest.
 */
using kairo.unity.util;
namespace system.billing.ui {
	using System;
	using kairo.unity.util;
	
	/**
	 * Applying Task Resource.
	 * 商品反映待ちのタスクのリソースです.
	 */
	public class ApplyTask{
		
		public const int TYPE_PROVISION = 0;
		public const int TYPE_CANCEL = 1;
		
		public BillingItem item_;
		public SecureString gift_;
		public bool notice_;
		public bool lock_;
		
		public int type_;
		public SecureString name_;
		public SecureString productId_;
		public SecureString provisionType_;
		public SecureString provisionValueS_;
		public SecureInt provisionValueI_ = new SecureInt();
		public int talkCharaId_;
		public SecureString talkText_;
		
		public ApplyTask() {
		}
		
		public ApplyTask(BillingItem item, int type, bool notice) : this() {
			Init(item, string.Empty, type, notice);
		}
		
		public ApplyTask(string gift) : this() {
			Init(null, gift, TYPE_PROVISION, true);
		}
		
		/// <summary>
		/// Resets every derived field first, so tasks rebuilt from a stream never keep stale
		/// values. A gift containing a tab is read as talk text: character id, tab, text. A gift
		/// not starting with @ is read as productId[,name], and the product id is split on
		/// underscores. For example, coin_300 gives provision type coin, value text 300 and value
		/// 300. The words on and off map to 1 and 0. A value that fails to parse stays 0.
		/// </summary>
		private void Init(BillingItem item, string gift, int type, bool notice) {
			this.item_ = item;
			this.gift_ = new SecureString(gift != null ? gift : string.Empty);
			this.type_ = type;
			this.notice_ = notice;
			this.lock_ = false;
			
			this.name_ = new SecureString(string.Empty);
			this.productId_ = new SecureString(string.Empty);
			this.provisionType_ = new SecureString(string.Empty);
			this.provisionValueS_ = new SecureString(string.Empty);
			this.provisionValueI_ = new SecureInt(0);
			if(item_ != null) {
				this.name_ = new SecureString(item_.GetName());
				this.productId_ = new SecureString(item_.GetProductId());
				this.provisionType_ = new SecureString(item_.GetProvisionType());
				this.provisionValueS_ = new SecureString(item_.GetProvisionValueText());
				this.provisionValueI_ = new SecureInt(item_.GetProvisionValue());
			} else if(gift_.Length() > 0) {
				//TalkTextの場合
				if(gift_.IndexOf('\t') != -1) {
					string[] str = kairo.unity.util.StringUtil.Split(gift_.ToString(), "\t");
					this.talkCharaId_ = java.lang.JInteger.ParseInt(str[0]);
					this.talkText_ = new SecureString(str[1]);
				} else
				if(!gift_.StartsWith("@")) {
					string[] str3 = kairo.unity.util.StringUtil.Split(gift_.ToString(), ",");
					this.productId_ = new SecureString(str3[0]);
					if(1 < str3.Length) {
						this.name_ = new SecureString(str3[1]);
					}
					str3 = kairo.unity.util.StringUtil.Split(this.productId_.Get(), "_");
					if(0 < str3.Length) {
						this.provisionType_ = new SecureString(str3[0]);
					}
					if(1 < str3.Length) {
						this.provisionValueS_ = new SecureString(str3[1]);
					}
					try {
						if(provisionValueS_.Equals("on")) {
							this.provisionValueI_ = new SecureInt(1);
						} else if(provisionValueS_.Equals("off")) {
							this.provisionValueI_ = new SecureInt(0);
						} else {
							this.provisionValueI_ = new SecureInt(java.lang.JInteger.ParseInt(provisionValueS_.Get()));
						}
					} catch(Exception){}
					// Without a name, the name is borrowed from a manager item of the same
					// provision type. An exact value-text match is preferred. Otherwise an item
					// whose value and the task's value are both above 1 is used, and otherwise any
					// other item. Within each category, the last match in the array wins.
					if(this.name_.Length() == 0) {
						BillingManager billing = BillingManager.GetInstance();
						BillingItem[] items = billing.GetItems();
						BillingItem itemChange = null;
						BillingItem itemMaxTicket = null;
						BillingItem itemOther = null;
						for(int i = 0; i < items.Length; i++) {
							if((object)items[i] == null) {
								continue;
							}
							if(!items[i].GetProvisionType().Equals(SecureString.ToString(provisionType_))) {
								continue;
							}
							if(items[i].GetProvisionValueText().Equals(SecureString.ToString(provisionValueS_))) {
								itemChange = items[i];
							} else if(items[i].GetProvisionValue() > 1 && provisionValueI_.Get() > 1) {
								itemMaxTicket = items[i];
							} else {
								itemOther = items[i];
							}
						}
						if((object)itemChange != null) {
							this.name_ = new SecureString(itemChange.GetName());
						} else if((object)itemMaxTicket != null) {
							this.name_ = new SecureString(itemMaxTicket.GetName());
						} else if((object)itemOther != null) {
							this.name_ = new SecureString(itemOther.GetName());
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Writes -1 when there is no item. Deserialize treats any id outside the items array as no
		/// item.
		/// </summary>
		public void Serialize(java.io.OutputStream os) {
			kairo.unity.util.StreamUtil.WriteInt(os, (item_ != null ? item_.id_ : -1));
			kairo.unity.util.StreamUtil.WriteString(os, ((object)gift_ != null ? gift_.Get() : string.Empty));
			kairo.unity.util.StreamUtil.WriteByte(os, (byte)type_);
			kairo.unity.util.StreamUtil.WriteBoolean(os, notice_);
		}
		
		/// <summary>
		/// The stored id is used directly as an index into the manager's items, so items must be
		/// loaded in the same order before this is called.
		/// </summary>
		public void Deserialize(java.io.InputStream stream) {
			BillingManager billing = BillingManager.GetInstance();
			BillingItem[] items = billing.GetItems();
			item_ = null;
			int itemId = kairo.unity.util.StreamUtil.ReadInt(stream);
			if(0 <= itemId && itemId < items.Length) {
				item_ = items[itemId];
			}
			gift_ = new SecureString(kairo.unity.util.StreamUtil.ReadString(stream));
			type_ = kairo.unity.util.StreamUtil.ReadByte(stream);
			notice_ = kairo.unity.util.StreamUtil.ReadBoolean(stream);
			Init(item_, SecureString.ToString(gift_), type_, notice_);
		}
		
		public bool Enable() {
			return IsItem() || IsGift();
		}
		
		public bool IsItem() {
			return (object)item_ != null;
		}
		
		public bool IsGift() {
			return (object)gift_ != null && gift_.Length() > 0;
		}
		
		public bool IsGiftScript() {
			return (object)gift_ != null && gift_.Length() > 0 && gift_.StartsWith("@");
		}
		
		/// <summary>
		/// True for gifts and for items flagged FLAG_GAMEONLY.
		/// </summary>
		public bool IsGameApply() {
			return IsGift() || (IsItem() && item_.Check(BillingItem.FLAG_GAMEONLY));
		}
		
		/// <summary>
		/// Item tasks are equal when they hold the same item instance and type. Gift tasks are
		/// equal when their gift strings are equal. Two tasks with neither item nor gift are equal,
		/// and any mixed pair is not.
		/// </summary>
		public bool Equals(ApplyTask obj) {
			if(IsItem() && obj.IsItem()) {
				return (object)this.item_ == (object)obj.item_ && this.type_ == obj.type_;
			}
			if(IsGift() && obj.IsGift()) {
				return this.gift_.Equals(obj.gift_);
			}
			if(!IsGift() && !IsItem() && !obj.IsGift() && !obj.IsItem()) {
				return true;
			}
			return false;
		}
	}
}
