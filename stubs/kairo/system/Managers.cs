// Stand-ins for the marketing services of the framework: the house-ad lineup, Lobi (chat/ranking), push notifications,
// the in-app web view, AdMob interstitials and the install-bonus plugin. They show nothing and report no ad, no lineup, no push value.
using System;
using System.Collections.Generic;

namespace kairo.unity.system.lineup.ui
{
	public class LineupManager
	{
		protected static LineupManager instance_;
		int startType_ = -1;

		public void Init() { startType_ = -1; }
		public void Start(int type) { startType_ = type; }
		// no lineup list was ever received, so there is nothing to show
		public bool CheckShowableLineup() { return false; }
		public void Load(byte[] data) { startType_ = data != null && data.Length > 0 ? (sbyte)data[0] : -1; }
		public byte[] Write() { return new byte[] { (byte)startType_ }; }
	}
}

namespace kairo.unity.system.lobi
{
	public class LobiManager
	{
		protected static object instance_;
		protected virtual long[][] GetScoreList() { return new long[0][]; }
		protected virtual bool IsGlobal() { return false; }
	}
}

namespace kairo.unity.system.notification.ui
{
	// push notifications: no push service here, so no value ever arrives
	public class NotifyManager
	{
		protected static NotifyManager instance_;
		readonly List<string> values_ = new List<string>();
		bool pushEnable_;

		public void SetPushEnable(bool enable) { pushEnable_ = enable; }
		public int GetValuesNum() { return values_.Count; }
		public string GetValue(int index) { return values_[index]; }

		public void RemoveValues(int[] indexes)
		{
			Array.Sort(indexes);
			for (int i = indexes.Length - 1; i >= 0; i--) values_.RemoveAt(indexes[i]);
		}

		public virtual void OnNotify() { }
		public virtual void OnReceiveValue() { }
	}
}

namespace kairo.unity.system
{
	// in-app web view: nothing is shown; the address asked for is kept (LastUrl) for the host to print
	public class WebBox
	{
		public static string LastUrl;
		readonly Action onClose_;

		public WebBox(Action onClose, int type) { onClose_ = onClose; }
		public void LoadUrl(string url) { LastUrl = url; }
		public void SetViewRect(object view, int x, int y, int width, int height) { }
		public void Dispose() { onClose_?.Invoke(); }
	}
}

namespace kairo.unity.ad
{
	// AdMob interstitial: no ad network here, so no ad ever loads and Show shows nothing
	public class InterstitialAd
	{
		string adUnitId_;
		public void SetAdUnitId(string id) { adUnitId_ = id; }
		public void Load() { }
		public void Show() { }
		public void Dispose() { }
	}
}

namespace kairo.unity.http
{
	// install-bonus store plugin: not present; keeps only its settings
	public class IbHelper
	{
		bool debugLog_;
		public void EnableDebugLogging(bool enable) { debugLog_ = enable; }
	}

	// result code and message of an install-bonus request
	public class IbResult
	{
		public readonly int Response;
		public readonly string Message;
		public IbResult(int response, string message) { Response = response; Message = message; }
	}
}
