// The framework's service hub: the player's account on the game's server (the server stand-in at HostSettings.ServerUrl),
// the start-up version check, service flags and the service part of the system/game saves. The game derives system.KairoService from it.
using System;
using System.Collections.Generic;
using System.Text;
using java.io;
using kairo.unity.io;
using kairo.unity.util;

namespace kairo.unity.system
{
	public class BririlinBase
	{
		protected static BririlinBase instance_;

		protected int appliVersion_;
		protected bool login_;
		protected bool start_;
		protected int startCount_;
		int latestVersion_;
		int flags_;
		string userId_ = "";
		bool init_;

		public static BririlinBase GetInstance()
		{
			return instance_;
		}

		// appliVersion, the development and release server names (the stand-in server answers for both), the saved service data,
		// the store type and the debug-server switch
		public void Init(int appliVersion, string devServer, string mainServer, byte[] data, int market, bool debugServer)
		{
			appliVersion_ = appliVersion;
			latestVersion_ = appliVersion;
			OnInit();
			if (data != null && data.Length > 0)
			{
				ByteArrayInputStream bis = new ByteArrayInputStream(data);
				flags_ = StreamUtil.ReadInt(bis);
				userId_ = StreamUtil.ReadString(bis);
				startCount_ = StreamUtil.ReadInt(bis);
				OnLoad(bis);
			}
			init_ = true;
		}

		public bool IsInit() { return init_; }

		// start-up: asks the server for the latest version and the player's id (a new player gets one); works offline when the server is away
		public void Start()
		{
			startCount_++;
			try
			{
				string[] res = Encoding.UTF8.GetString(Connect("start.php" + MakeQuery("ver", "" + appliVersion_))).Split('\n');
				if (res.Length > 0 && res[0].Length > 0) userId_ = res[0];
				if (res.Length > 1) latestVersion_ = int.Parse(res[1]);
				login_ = true;
			}
			catch (Exception e)
			{
				Log.Info("server not reached: " + e.Message);
			}
			start_ = true;
			OnStart();
		}

		public int GetStartCount() { return startCount_; }
		public int GetLatestVersion() { return latestVersion_; }
		public string GetUserId() { return userId_; }
		public bool CheckUserId() { return userId_.Length > 0; }
		// no tamper check runs here, so nobody is taken for a cheater
		public bool IsCheater() { return false; }

		public bool Check(int bit) { return (flags_ & bit) != 0; }
		public void On(int bit) { flags_ |= bit; }

		// the service part of the system save: flags, player id, start count, then what the game writes in OnWrite
		public byte[] Write()
		{
			ByteArrayOutputStream body = new ByteArrayOutputStream();
			OnWrite(body);
			ByteArrayOutputStream bos = new ByteArrayOutputStream();
			StreamUtil.WriteInt(bos, flags_);
			StreamUtil.WriteString(bos, userId_);
			StreamUtil.WriteInt(bos, startCount_);
			byte[] b = body.ToByteArray();
			bos.Write(b, 0, b.Length);
			return bos.ToByteArray();
		}

		public void NewGame(bool take) { OnNewGame(take); }

		public void LoadGame(byte[] data)
		{
			if (data != null && data.Length > 0) OnLoadGame(new ByteArrayInputStream(data));
		}

		public byte[] WriteGame()
		{
			OnSaveGameBegin();
			ByteArrayOutputStream bos = new ByteArrayOutputStream();
			OnWriteGame(bos);
			return bos.ToByteArray();
		}

		protected virtual void OnInit() { }
		public virtual void OnStart() { }
		protected virtual void OnLoad(InputStream stream) { }
		protected virtual void OnWrite(OutputStream os) { }
		protected virtual void OnNewGame(bool take) { }
		protected virtual void OnLoadGame(InputStream stream) { }
		protected virtual void OnWriteGame(OutputStream os) { }
		public virtual void OnSaveGameBegin() { }
		public virtual void Save() { }
		public virtual void SaveAll() { }
		public virtual void Update() { }
		public virtual void Finish() { }
		protected virtual void Connected(string cgi, byte[] send, bool split) { }

		// counts a player action on the server; a failed send is dropped
		public void AccessCounter(int type, string name, int value, bool send)
		{
			if (!send) return;
			try { Connect("access_counter.php" + MakeQuery("type", "" + type) + MakeQuery("name", name) + MakeQuery("value", "" + value)); }
			catch (Exception) { }
		}

		// coin changes (time, amount) for the server's log; a failed send is dropped
		public void SendCoinLog(long[][] logs, bool send)
		{
			if (!send || logs.Length == 0) return;
			StringBuilder sb = new StringBuilder();
			foreach (long[] l in logs) sb.Append(l[0]).Append(',').Append(l[1]).Append('\n');
			try { Connect("coin_log.php", Encoding.UTF8.GetBytes(sb.ToString())); }
			catch (Exception) { }
		}

		// the gifts a shop code stands for, one a line
		public string[] ConnectGift(string code)
		{
			string s = Encoding.UTF8.GetString(Connect("gift.php" + MakeQuery("code", code)));
			List<string> list = new List<string>();
			foreach (string g in s.Split('\n')) if (g.Length > 0) list.Add(g);
			return list.ToArray();
		}

		// true when the server wants this language pack (it has none with this hash)
		public bool ConnectLangPackCheck(string file, int ver, int hash)
		{
			return Encoding.UTF8.GetString(Connect("langpack_check.php" + LangQuery(file, ver, hash))) == "1";
		}

		public void ConnectLangPackSet(string file, int ver, int hash, string data)
		{
			Connect("langpack_set.php" + LangQuery(file, ver, hash), Encoding.UTF8.GetBytes(data));
		}

		// the server's page for editing the uploaded packs, in the browser
		public void ConnectLangPackWeb(string orgFile, string copyFile)
		{
			string url = HostSettings.ServerUrl + "langpack_web.php" + MakeQuery("org", orgFile);
			if (copyFile != null) url += MakeQuery("copy", copyFile);
			kairo.unity.ui.Canvas.OpenBrowser(FixQuery(url));
		}

		static string LangQuery(string file, int ver, int hash)
		{
			return MakeQuery("file", file) + MakeQuery("ver", "" + ver) + MakeQuery("hash", "" + hash);
		}

		public static string MakeQuery(string key, string value)
		{
			return "&" + key + "=" + Uri.EscapeDataString(value ?? "");
		}

		public static byte[] Connect(string url)
		{
			return Connect(url, null);
		}

		// POSTs to the game's server (a path is taken from HostSettings.ServerUrl) with the player's id; answers the body, throws IOException on failure
		public static byte[] Connect(string url, byte[] send)
		{
			if (!url.StartsWith("http://") && !url.StartsWith("https://")) url = HostSettings.ServerUrl + url;
			BririlinBase b = instance_;
			if (b != null && b.userId_.Length > 0) url += MakeQuery("_uid", b.userId_);
			byte[] ret = Http.Connect(FixQuery(url), send, true);
			if (b != null) b.Connected(url, send, false);
			return ret;
		}

		// queries are made of "&k=v" parts: the first one after the path opens with '?'
		static string FixQuery(string url)
		{
			int a = url.IndexOf('&');
			if (a >= 0 && url.IndexOf('?') < 0) url = url.Substring(0, a) + "?" + url.Substring(a + 1);
			return url;
		}
	}

	// the account site of the maker (served by the server stand-in)
	public static class BririlinClub
	{
		public static string SITE_URL { get { return HostSettings.ServerUrl + "club/"; } }
	}

	// the Kairo account connection: the same requests as BririlinBase
	public static class KairoBase
	{
		public static string MakeQuery(string key, string value) { return BririlinBase.MakeQuery(key, value); }
		public static byte[] Connect(string url, byte[] send) { return BririlinBase.Connect(url, send); }
	}
}
