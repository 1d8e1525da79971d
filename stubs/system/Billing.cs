// Stand-in pieces of the store library: a purchase receipt, the purchase log record and the debug view of the log (prints to the log).
using System;
using kairo.unity.util;

namespace system.billing.util
{
	// one store receipt
	public class Purchase
	{
		readonly string productId_;
		readonly string orderId_;
		readonly long purchaseTime_;

		public Purchase(string productId, string orderId, long purchaseTime)
		{
			productId_ = productId;
			orderId_ = orderId;
			purchaseTime_ = purchaseTime;
		}

		public string GetProductId() { return productId_; }
		public string GetOrderId() { return orderId_; }
		public long GetPurchaseTime() { return purchaseTime_; }
	}
}

namespace system.billing.ui
{
	public class PurchaseRecord
	{
		public readonly string ProductId;
		public readonly string OrderId;
		public readonly long Time;

		public PurchaseRecord(string productId, string orderId, long time)
		{
			ProductId = productId;
			OrderId = orderId;
			Time = time;
		}

		public override string ToString()
		{
			return ProductId + "\n" + OrderId + "\n" + DateTimeOffset.FromUnixTimeMilliseconds(Time).LocalDateTime.ToString("yyyy/MM/dd HH:mm:ss");
		}
	}

	// debug view of the purchase log: written to the log instead of a window
	public class PurchaseLogView
	{
		readonly string title_;
		string log_ = "";

		public PurchaseLogView(string title) { title_ = title; }
		public void SetLog(int count, string log, bool history) { log_ = "(" + count + ")\n" + log; }
		public void Show() { Log.Info(title_ + " " + log_); }
	}
}
