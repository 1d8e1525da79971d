// Stand-in for the game's server: a small HTTP server on this machine (HttpListener at kairo.HostSettings.ServerUrl) that the host
// and the tests start with GameServer.Start() and stop with GameServer.Stop(). It answers the requests the game makes (start-up version
// check, friend account, friend lists, scores and ranking, install bonus, language packs, data migration, gift codes, logs) in the
// form the game parses, from what the game has sent it. Its state (players, friend links, scores, codes) is kept in the folder
// kairo.HostSettings.ServerDir, read before and written after each request, so that every game using that folder meets the
// others' players; the file is held meanwhile, and the server of a game run at the same time waits. Requests are routed by their file name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Server
{
	public static class GameServer
	{
		class User
		{
			public string Id, FriendId, Profile;
			public Dictionary<int, long> Scores = new Dictionary<int, long>();
			public HashSet<string> Friends = new HashSet<string>();
			public Dictionary<string, long[]> Met = new Dictionary<string, long[]>(); // friend id -> join date, battle date, got join, got battle
			public long BonusDay = -1;
			public List<string> Log = new List<string>();
		}

		// gift (shop) codes: code -> gifts, one a line (as ApplyTask reads them); tests may add some (in memory only)
		public static readonly Dictionary<string, string> Gifts = new Dictionary<string, string>();
		// the latest version of the game; the highest version a game has reported when larger
		public static int LatestVersion;
		public const int INSTALL_BONUS = 10;

		static readonly object lock_ = new object();
		static readonly Dictionary<string, User> users_ = new Dictionary<string, User>();
		static readonly Dictionary<string, int> counters_ = new Dictionary<string, int>();
		static readonly Dictionary<string, string> oneTime_ = new Dictionary<string, string>();
		static readonly Dictionary<string, string[]> langPacks_ = new Dictionary<string, string[]>();
		static readonly Dictionary<string, byte[]> migration_ = new Dictionary<string, byte[]>();
		static readonly Dictionary<string, int> migrationState_ = new Dictionary<string, int>();
		static readonly Dictionary<string, string> accounts_ = new Dictionary<string, string>();
		static readonly Random random_ = new Random();
		static readonly JsonSerializerOptions json_ = new JsonSerializerOptions { IncludeFields = true };
		static HttpListener listener_;

		public static bool IsRunning { get { return listener_ != null; } }

		public static void Start()
		{
			lock (lock_)
			{
				if (listener_ != null) return;
				listener_ = new HttpListener();
				listener_.Prefixes.Add(kairo.HostSettings.ServerUrl);
				listener_.Start();
				HttpListener l = listener_;
				new Thread(() => Serve(l)) { IsBackground = true, Name = "GameServer" }.Start();
			}
		}

		public static void Stop()
		{
			lock (lock_)
			{
				if (listener_ == null) return;
				listener_.Close();
				listener_ = null;
			}
		}

		static string StateFile { get { return Path.Combine(kairo.HostSettings.ServerDir, "state.json"); } }

		// forgets every player, score and code
		public static void Reset()
		{
			lock (lock_)
			{
				if (File.Exists(StateFile)) File.Delete(StateFile);
				foreach (System.Collections.IDictionary d in new System.Collections.IDictionary[] { users_, counters_, oneTime_, langPacks_, migration_, migrationState_, accounts_, Gifts }) d.Clear();
				LatestVersion = 0;
			}
		}

		static void Serve(HttpListener l)
		{
			while (l.IsListening)
			{
				HttpListenerContext c;
				try { c = l.GetContext(); } catch (Exception) { return; }
				byte[] body;
				using (System.IO.MemoryStream m = new System.IO.MemoryStream()) { c.Request.InputStream.CopyTo(m); body = m.ToArray(); }
				object ans;
				lock (lock_) ans = Kept(() => Answer(c.Request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries).LastOrDefault() ?? "", c.Request.QueryString, body));
				byte[] b = ans as byte[] ?? Encoding.UTF8.GetBytes((string)ans ?? "");
				c.Response.StatusCode = ans == null ? 404 : 200;
				try { c.Response.OutputStream.Write(b, 0, b.Length); c.Response.Close(); } catch (Exception) { }
			}
		}

		// answers on the state in the state file, read before and written after; the file is held meanwhile
		static object Kept(Func<object> answer)
		{
			Directory.CreateDirectory(kairo.HostSettings.ServerDir);
			FileStream f = null;
			while (f == null)
			{
				try { f = new FileStream(StateFile, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
				catch (IOException) { Thread.Sleep(10); }	// another game's server has it
			}
			using (f)
			{
				// a new folder's server has no one yet
				JsonElement[] e = f.Length > 0 ? JsonSerializer.Deserialize<JsonElement[]>(f, json_) : JsonSerializer.Deserialize<JsonElement[]>("[{},{},{},{},{},{},{},0]");
				Fill(users_, e[0]); Fill(counters_, e[1]); Fill(oneTime_, e[2]); Fill(langPacks_, e[3]);
				Fill(migration_, e[4]); Fill(migrationState_, e[5]); Fill(accounts_, e[6]);
				LatestVersion = e[7].GetInt32();
				object ans = answer();
				f.Position = 0;
				JsonSerializer.Serialize(f, new object[] { users_, counters_, oneTime_, langPacks_, migration_, migrationState_, accounts_, LatestVersion }, json_);
				f.SetLength(f.Position);
				return ans;
			}
		}

		static void Fill<K, V>(Dictionary<K, V> d, JsonElement e)
		{
			d.Clear();
			foreach (KeyValuePair<K, V> kv in e.Deserialize<Dictionary<K, V>>(json_)) d.Add(kv.Key, kv.Value);
		}

		static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
		static int Int(string s) { int i; return int.TryParse(s, out i) ? i : 0; }

		// a friend record as MyFriend reads it: friend id, then the 20 profile fields the game sent at registration
		static string Record(User u) { return u.FriendId + "|" + u.Profile; }

		static User ByFriendId(string id) { return users_.Values.FirstOrDefault(u => u.FriendId == id && u.Profile != null); }

		static object Answer(string file, System.Collections.Specialized.NameValueCollection q, byte[] body)
		{
			User me = null;
			if (q["_uid"] != null) users_.TryGetValue(q["_uid"], out me);
			string text = Encoding.UTF8.GetString(body);
			switch (file)
			{
				case "start.php":
					if (me == null)
					{
						me = new User { Id = Guid.NewGuid().ToString("N").Substring(0, 16) };
						users_[me.Id] = me;
					}
					LatestVersion = Math.Max(LatestVersion, Int(q["ver"]));
					return me.Id + "\n" + Math.Max(LatestVersion, kairo.HostSettings.LatestVersion);
				case "access_counter.php":
					counters_.TryGetValue(q["name"] ?? "", out int n);
					counters_[q["name"] ?? ""] = n + Int(q["value"]);
					return "1";
				case "coin_log.php":
				case "payment_record.php":
				case "set_kounyuu_naiyou.php":
					me?.Log.Add(file + ":" + (q["data"] ?? text));
					return "1";
				case "gift.php":
					return Gifts.TryGetValue(q["code"] ?? "", out string gifts) ? gifts : "";
				case "langpack_check.php":
					return langPacks_.TryGetValue(q["file"] ?? "", out string[] pack) && pack[0] == q["hash"] ? "0" : "1";
				case "langpack_set.php":
					langPacks_[q["file"] ?? ""] = new string[] { q["hash"], text };
					return "1";
				case "langpack_get.php":
				{
					// the packs sent to it, else those shipped with the game (res/lang)
					if (langPacks_.TryGetValue(q["file"] ?? "", out string[] held)) return held[1];
					string shipped = System.IO.Path.Combine(kairo.HostSettings.DataDir, "lang", System.IO.Path.GetFileName(q["file"] ?? ""));
					return System.IO.File.Exists(shipped) ? System.IO.File.ReadAllBytes(shipped) : null;
				}
				case "langpack_web.php":
				case "installList.php":
				case "login.php":
				case "club":
				case "site":
					return "<html><body>" + WebUtility.HtmlEncode(file + " " + q) + "</body></html>";
				case "friend_regist.php":
					if (me == null) return null;
					if (me.FriendId == null) me.FriendId = "" + (100000001 + users_.Values.Count(u => u.FriendId != null));
					me.Profile = q["data"];
					return me.FriendId;
				case "friend_get.php":
					if (me == null) return null;
					return string.Join(",", me.Friends.Select(ByFriendId).Where(u => u != null).Select(u => u.FriendId + "|" + u.Profile.Split('|')[0] + "|3|0|0"));
				case "friend_random_list.php":
				{
					if (me == null || me.FriendId == null) return null;
					List<User> others = users_.Values.Where(u => u != me && u.Profile != null && (q["force"] != null || !me.Friends.Contains(u.FriendId))).OrderBy(u => random_.Next()).Take(Int(q["num"])).ToList();
					foreach (User u in others) me.Friends.Add(u.FriendId);	// their game learns of us when its own list brings us
					return string.Join(",", others.Select(Record));
				}
				case "set_surechigai.php":
					if (me == null || me.FriendId == null) return null;
					foreach (string id in (q["data"] ?? "").Split(','))
					{
						User u = ByFriendId(id);
						if (u == null) continue;
						if (!u.Met.TryGetValue(me.FriendId, out long[] met)) u.Met[me.FriendId] = met = new long[4];
						met[q["join"] == "1" ? 0 : 1] = Now();
						met[q["join"] == "1" ? 2 : 3] = 0;
					}
					return "1";
				case "get_surechigai.php":
				{
					if (me == null) return null;
					List<string> list = new List<string>();
					foreach (KeyValuePair<string, long[]> m in me.Met)
					{
						User u = ByFriendId(m.Key);
						if (u == null) continue;
						list.Add(Record(u) + "|" + m.Value[0] + "|" + m.Value[1] + "|" + m.Value[2] + "|" + m.Value[3]);
						m.Value[2] = m.Value[3] = 1;
					}
					return string.Join(",", list);
				}
				case "set_high_score.php":
				{
					if (me == null) return null;
					int type = Int(q["type"]);
					long score = long.Parse(q["score"] ?? "0");
					me.Scores[type] = me.Scores.TryGetValue(type, out long old) ? Math.Max(old, score) : score;
					return "1";
				}
				case "get_high_score.php":
				{
					int type = Int(q["type"]);
					List<User> rank = users_.Values.Where(u => u.Profile != null && u.Scores.ContainsKey(type)).OrderByDescending(u => u.Scores[type]).ToList();
					return string.Join(",", rank.Select((u, i) => Record(u) + "|" + (i + 1) + "|" + u.Scores[type]).Skip(Int(q["offset"])).Take(Int(q["limit"])));
				}
				case "get_friend_data_list.php":
					return string.Join(",", (q["data"] ?? "").Split(',').Select(ByFriendId).Where(u => u != null).Select(Record));
				case "oneTimePassword.php":
				{
					if (me == null) return null;
					string code = random_.Next(10000000, 99999999).ToString();
					oneTime_[code] = me.Id;
					return code;
				}
				case "getBonus.php":
				{
					if (!oneTime_.TryGetValue(q["code"] ?? "", out string uid)) return null;
					User u = users_[uid];
					long day = Now() / 86400000L;
					if (u.BonusDay == day) return "1|本日のﾎﾞｰﾅｽは受け取り済みです|";
					u.BonusDay = day;
					// a bonus item as BonusItem reads it: gid, value, received time, state
					return "0|ﾎﾞｰﾅｽを受け取りました|" + Convert.ToBase64String(Encoding.UTF8.GetBytes(day + "," + INSTALL_BONUS + "," + Now() + ",-1"));
				}
				case "migration.php":
				{
					string code = q["code"] ?? "";
					switch (q["mode"])
					{
						case "start":
							code = random_.Next(10000000, 99999999).ToString();
							migration_[code] = body;
							migrationState_[code] = 0;
							return code;
						case "check":
							return migrationState_.TryGetValue(code, out int st) ? "" + st : "-1";
						case "cancel":
							migration_.Remove(code);
							migrationState_.Remove(code);
							return "1";
						case "take":
							if (!migrationState_.TryGetValue(code, out int s) || s != 0) return null;
							migrationState_[code] = 1;
							return migration_[code];
					}
					return null;
				}
				case "kairogame_migration.php":
					if (q["mode"] == "start")
					{
						accounts_[text] = q["pw"];
						return "1";
					}
					return accounts_.TryGetValue(text, out string pw) ? pw + "," + kairo.HostSettings.ServerUrl + "," + text : "-99";
			}
			return null;
		}
	}
}
