// The framework's coin book: coin sets (free coins, and bought coins valid for 180 days), their use and the coin log.
// The game's system.coin.MyCoin derives from CoinManager.
using System;
using System.Collections.Generic;
using java.io;
using kairo.unity.system;
using kairo.unity.util;

namespace system.coin.ui
{
	// coins from one source: ItemId -1 = free coins, else the billing item they were bought with
	public class CoinSet
	{
		public SecureInt ItemId;
		public SecureInt Num;
		public SecureLong PurchaseTime;
		public SecureLong RemainDays;
		public bool Expiration;

		public CoinSet(int itemId, int num)
		{
			ItemId = new SecureInt(itemId);
			Num = new SecureInt(num);
			PurchaseTime = new SecureLong(CoinManager.Now());
			RemainDays = new SecureLong(itemId == -1 ? -1 : CoinManager.VALID_DAYS);
		}
	}

	public class CoinLogRecord
	{
		public SecureLong Time = new SecureLong(0);
		public SecureInt Type = new SecureInt(0);
		public SecureInt Before = new SecureInt(0);
		public SecureInt After = new SecureInt(0);
	}

	public class CoinManager
	{
		public const int VALID_DAYS = 180;
		// log type of coins bought in the store
		public const int PAYMENT_LOG = 2;
		protected static CoinManager instance_;
		protected List<CoinSet> coins_ = new List<CoinSet>();
		protected List<CoinLogRecord> log_ = new List<CoinLogRecord>();
		int sentLog_;

		public static CoinManager GetInstance() { return instance_; }

		internal static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }

		public List<CoinSet> GetCoinList()
		{
			foreach (CoinSet s in coins_)
			{
				if (s.ItemId.Get() == -1) continue;
				long days = VALID_DAYS - (Now() - s.PurchaseTime.Get()) / 86400000L;
				s.RemainDays = new SecureLong(Math.Max(0, days));
				s.Expiration = days <= 0;
			}
			return coins_;
		}

		public List<CoinLogRecord> GetLog() { return log_; }

		int Sum(int kind)
		{
			int n = 0;
			foreach (CoinSet s in GetCoinList())
				if (!s.Expiration && (kind == 0 || (kind == 1) == (s.ItemId.Get() != -1))) n += s.Num.Get();
			return n;
		}

		public int GetCoin() { return Sum(0); }
		public int GetPayCoin() { return Sum(1); }
		public int GetFreeCoin() { return Sum(2); }

		public void AddCoin(CoinSet set) { coins_.Add(set); }
		public void AddLog(CoinLogRecord record) { log_.Add(record); }

		protected void Log(int type, int before)
		{
			CoinLogRecord r = new CoinLogRecord();
			r.Time = new SecureLong(Now());
			r.Type = new SecureInt(type);
			r.Before = new SecureInt(before);
			r.After = new SecureInt(GetCoin());
			log_.Add(r);
		}

		// takes coins, the ones that run out first first, free coins last; false (nothing taken) when there are too few
		public bool UseCoin(int sub, int logType, params int[] logParams)
		{
			int before = GetCoin();
			if (sub > before) return false;
			List<CoinSet> order = new List<CoinSet>(coins_);
			order.RemoveAll(s => s.Expiration);
			order.Sort((a, b) => (a.ItemId.Get() == -1 ? long.MaxValue : a.PurchaseTime.Get()).CompareTo(b.ItemId.Get() == -1 ? long.MaxValue : b.PurchaseTime.Get()));
			foreach (CoinSet s in order)
			{
				int take = Math.Min(sub, s.Num.Get());
				s.Num = new SecureInt(s.Num.Get() - take);
				sub -= take;
				if (sub == 0) break;
			}
			Log(logType, before);
			return true;
		}

		// system part: how much of the log the server has been sent
		public void Load(byte[] data)
		{
			sentLog_ = data != null && data.Length > 0 ? StreamUtil.ReadInt(new ByteArrayInputStream(data)) : 0;
		}

		public byte[] Write()
		{
			ByteArrayOutputStream bos = new ByteArrayOutputStream();
			StreamUtil.WriteInt(bos, sentLog_);
			return bos.ToByteArray();
		}

		public void NewGame(bool take)
		{
			if (take) return;
			coins_ = new List<CoinSet>();
			log_ = new List<CoinLogRecord>();
			sentLog_ = 0;
		}

		// game part: the coin sets and the log
		public void LoadGame(byte[] data)
		{
			NewGame(false);
			if (data == null || data.Length == 0) return;
			ByteArrayInputStream bis = new ByteArrayInputStream(data);
			for (int n = StreamUtil.ReadInt(bis); n > 0; n--)
			{
				CoinSet s = new CoinSet(StreamUtil.ReadInt(bis), StreamUtil.ReadInt(bis));
				s.PurchaseTime = new SecureLong(StreamUtil.ReadLong(bis));
				coins_.Add(s);
			}
			for (int n = StreamUtil.ReadInt(bis); n > 0; n--)
			{
				CoinLogRecord r = new CoinLogRecord();
				r.Time = new SecureLong(StreamUtil.ReadLong(bis));
				r.Type = new SecureInt(StreamUtil.ReadInt(bis));
				r.Before = new SecureInt(StreamUtil.ReadInt(bis));
				r.After = new SecureInt(StreamUtil.ReadInt(bis));
				log_.Add(r);
			}
			sentLog_ = Math.Min(sentLog_, log_.Count);
		}

		public byte[] WriteGame()
		{
			ByteArrayOutputStream bos = new ByteArrayOutputStream();
			StreamUtil.WriteInt(bos, coins_.Count);
			foreach (CoinSet s in coins_)
			{
				StreamUtil.WriteInt(bos, s.ItemId.Get());
				StreamUtil.WriteInt(bos, s.Num.Get());
				StreamUtil.WriteLong(bos, s.PurchaseTime.Get());
			}
			StreamUtil.WriteInt(bos, log_.Count);
			foreach (CoinLogRecord r in log_)
			{
				StreamUtil.WriteLong(bos, r.Time.Get());
				StreamUtil.WriteInt(bos, r.Type.Get());
				StreamUtil.WriteInt(bos, r.Before.Get());
				StreamUtil.WriteInt(bos, r.After.Get());
			}
			return bos.ToByteArray();
		}

		// sends the bought-coin records the server has not had yet; kept for later when the server is away
		public void SendPaymentRecord(bool send)
		{
			if (!send || sentLog_ >= log_.Count) return;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = sentLog_; i < log_.Count; i++)
				if (log_[i].Type.Get() == PAYMENT_LOG) sb.Append(log_[i].Time.Get()).Append(',').Append(log_[i].Type.Get()).Append(',').Append(log_[i].Before.Get()).Append(',').Append(log_[i].After.Get()).Append('\n');
			try
			{
				BririlinBase.Connect("payment_record.php", System.Text.Encoding.UTF8.GetBytes(sb.ToString()));
				sentLog_ = log_.Count;
			}
			catch (Exception) { }
		}
	}
}
