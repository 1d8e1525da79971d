// Stand-in for the store library's manager (kept with the game because it holds the game's BillingItem and ApplyTask): the items of
// the game's table, their purchase state, the tasks that hand purchases to the game, and the saves. The store answers unpaid: a purchase
// flow ends with nothing bought. Only a test's own call, BillingManager.TestSetPurchased(productId), sets a purchase.
using System;
using java.io;
using java.util;
using kairo.unity.util;
using system.billing.util;

namespace system.billing.ui {
	public class BillingManager {
		public static SecureString BASE64_PUBLIC_KEY;
		protected static BillingManager instance_;

		private BillingItem[] items_ = new BillingItem[0];
		private Vector<ApplyTask> tasks_ = new Vector<ApplyTask>();
		private Vector purchaseLog_ = new Vector();

		public static BillingManager GetInstance() {
			return instance_;
		}

		// FOR TESTS ONLY (nothing in the game or host calls it): the store reports the item as bought now; false for an unknown product
		public static bool TestSetPurchased(string productId) {
			foreach(BillingItem item in instance_.items_) {
				if(item == null || item.GetProductId() != productId) {
					continue;
				}
				long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
				string order = "TEST." + now;
				item.SetPurchase(new Purchase(productId, order, now));
				item.ChangeState(BillingItem.STATE_PURCHASED);
				item.SetProvision(false);
				instance_.purchaseLog_.AddElement(new PurchaseRecord(productId, order, now));
				return true;
			}
			return false;
		}

		// table rows: id, flags ('1' per bit from FLAG_CONSUME), product id, name, price text, item type, explanation
		public void Init<T>(string[][] table, string ticketProduct) where T : BillingItem, new() {
			int max = 0;
			foreach(string[] row in table) {
				max = Math.Max(max, int.Parse(row[0]) + 1);
			}
			items_ = new BillingItem[max];
			foreach(string[] row in table) {
				int flag = 0;
				for(int i = 0; i < row[1].Length; i++) {
					if(row[1][i] == '1') {
						flag |= 1 << i;
					}
				}
				T item = new T();
				item.Init(int.Parse(row[0]), flag, row[2], row[3], row[4], int.Parse(row[5]), row[6]);
				items_[item.GetId()] = item;
			}
			tasks_ = new Vector<ApplyTask>();
		}

		public BillingItem[] GetItems() {
			return items_;
		}

		public BillingItem GetItem(int id) {
			return 0 <= id && id < items_.Length ? items_[id] : null;
		}

		// the items (all: also those not for sale)
		public Vector GetItemList(bool all) {
			Vector list = new Vector();
			foreach(BillingItem item in items_) {
				if(item != null && (all || !item.Check(BillingItem.FLAG_NOTSALE))) {
					list.AddElement(item);
				}
			}
			return list;
		}

		// the items that can be bought now
		public BillingItem[] GetSales() {
			Vector<BillingItem> list = new Vector<BillingItem>();
			foreach(BillingItem item in items_) {
				if(item != null && !item.Check(BillingItem.FLAG_NOTSALE) && (item.Check(BillingItem.FLAG_CONSUME) || item.GetState() == BillingItem.STATE_SALE)) {
					list.AddElement(item);
				}
			}
			BillingItem[] ret = new BillingItem[list.Size()];
			for(int i = 0; i < ret.Length; i++) {
				ret[i] = list.ElementAt(i);
			}
			return ret;
		}

		// the store stand-in knows no other products or prices than the game's table
		public void UpdateBillingItems(bool force) {
		}

		// the store stand-in answers unpaid: nothing is bought
		public void LaunchPurchaseFlow(BillingItem item) {
		}

		public Vector GetPurchaseLog() {
			return purchaseLog_;
		}

		// the store stand-in has no receipts for the server
		public void ConnectRegistMarketPurchase() {
		}

		public void Finish() {
		}

		public void AddApplyTask(ApplyTask task, bool first) {
			for(int i = 0; i < tasks_.Size(); i++) {
				if(tasks_.ElementAt(i).Equals(task)) {
					return;
				}
			}
			if(task.item_ != null) {
				task.item_.consuming_ = true;
			}
			if(first) {
				tasks_.InsertElementAt(task, 0);
			} else {
				tasks_.AddElement(task);
			}
		}

		// true while a bought item waits for a task that hands it to the game
		public bool CheckNextConsume() {
			foreach(BillingItem item in items_) {
				if(item != null && item.GetState() == BillingItem.STATE_PURCHASED && !item.CheckProvision(true) && !item.consuming_) {
					return true;
				}
			}
			return false;
		}

		public void RegistApplyTask(bool notice) {
			foreach(BillingItem item in items_) {
				if(item != null && item.GetState() == BillingItem.STATE_PURCHASED && !item.CheckProvision(true) && !item.consuming_) {
					AddApplyTask(new ApplyTask(item, ApplyTask.TYPE_PROVISION, notice), false);
				}
			}
		}

		// hands the waiting tasks to the game (game-only ones while a game is played); at start-up (execute false) only gathers them
		public void UpdateApplyTask(bool execute) {
			RegistApplyTask(execute);
			if(!execute) {
				return;
			}
			for(int i = 0; i < tasks_.Size(); i++) {
				ApplyTask task = tasks_.ElementAt(i);
				if(task.lock_ || (task.IsGameApply() && !CheckPlayingGame())) {
					continue;
				}
				task.lock_ = true;
				if(ExecuteApplyTask(task)) {
					tasks_.RemoveElementAt(i--);
				}
				task.lock_ = false;
			}
		}

		public virtual bool ExecuteApplyTask(ApplyTask task) {
			Provisioning(task);
			return true;
		}

		// the item is in the game now; a consumable one is for sale again
		public virtual void Provisioning(ApplyTask task) {
			BillingItem item = task.item_;
			if(item == null) {
				return;
			}
			item.consuming_ = false;
			item.SetProvision(true);
			if(item.Check(BillingItem.FLAG_CONSUME)) {
				item.ChangeState(BillingItem.STATE_SALE);
				item.SetPurchase(null);
				item.SetProvision(false);
			}
		}

		public virtual void Cancel(ApplyTask task) {
			BillingItem item = task.item_;
			if(item == null) {
				return;
			}
			item.consuming_ = false;
			item.ChangeState(BillingItem.STATE_SALE);
			item.SetPurchase(null);
			item.SetProvision(false);
		}

		public virtual bool CheckPlayingGame() {
			return false;
		}

		// system save: the items, their receipts, the waiting tasks and the purchase log
		public virtual void Load(byte[] data) {
			if(data == null || data.Length == 0) {
				return;
			}
			ByteArrayInputStream bis = new ByteArrayInputStream(data);
			for(int n = StreamUtil.ReadInt(bis); n > 0; n--) {
				BillingItem item = GetItem(StreamUtil.ReadInt(bis));
				item.Deserialize(bis);
				item.consuming_ = false;
				if(StreamUtil.ReadBoolean(bis)) {
					item.SetPurchase(new Purchase(StreamUtil.ReadString(bis), StreamUtil.ReadString(bis), StreamUtil.ReadLong(bis)));
				}
			}
			tasks_ = new Vector<ApplyTask>();
			for(int n = StreamUtil.ReadInt(bis); n > 0; n--) {
				ApplyTask task = new ApplyTask();
				task.Deserialize(bis);
				AddApplyTask(task, false);
			}
			purchaseLog_ = new Vector();
			for(int n = StreamUtil.ReadInt(bis); n > 0; n--) {
				purchaseLog_.AddElement(new PurchaseRecord(StreamUtil.ReadString(bis), StreamUtil.ReadString(bis), StreamUtil.ReadLong(bis)));
			}
		}

		public byte[] Write() {
			ByteArrayOutputStream bos = new ByteArrayOutputStream();
			Vector list = GetItemList(true);
			StreamUtil.WriteInt(bos, list.Size());
			for(int i = 0; i < list.Size(); i++) {
				BillingItem item = (BillingItem)list.ElementAt(i);
				StreamUtil.WriteInt(bos, item.GetId());
				item.Serialize(bos);
				Purchase p = item.GetPurchase();
				StreamUtil.WriteBoolean(bos, p != null);
				if(p != null) {
					StreamUtil.WriteString(bos, p.GetProductId());
					StreamUtil.WriteString(bos, p.GetOrderId());
					StreamUtil.WriteLong(bos, p.GetPurchaseTime());
				}
			}
			StreamUtil.WriteInt(bos, tasks_.Size());
			for(int i = 0; i < tasks_.Size(); i++) {
				tasks_.ElementAt(i).Serialize(bos);
			}
			StreamUtil.WriteInt(bos, purchaseLog_.Size());
			for(int i = 0; i < purchaseLog_.Size(); i++) {
				PurchaseRecord r = (PurchaseRecord)purchaseLog_.ElementAt(i);
				StreamUtil.WriteString(bos, r.ProductId);
				StreamUtil.WriteString(bos, r.OrderId);
				StreamUtil.WriteLong(bos, r.Time);
			}
			return bos.ToByteArray();
		}

		// the game save holds nothing of the store: everything bought stays with the system save
		public void NewGame(bool take) {
		}

		public void LoadGame(byte[] data) {
		}

		public byte[] WriteGame() {
			return new byte[0];
		}
	}
}
