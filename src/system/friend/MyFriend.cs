/*
 * Builds the game's friend-data singleton on top of FriendData: it sets localized invitation texts
 * and play-bonus limits, turns play bonuses into medals, and exchanges friend data with the server
 * through BririlinBase.Connect. Upload methods flatten local state into delimited strings, such as
 * the player profile with '|' fields and purchase counters as 'kind&id&count' entries joined by
 * ','. Download methods split the reply into records on ',' and fields on '|'. They match each
 * record's first field against friends_ through GetFriend, so a known Friend is updated in place
 * and a new one is built otherwise. friendIndex_ carries the round-robin position of
 * GetSyoutaiFriend from one call to the next.
 */
using System;

using java.io;
using java.lang;
using java.util;

using game;
using kairo.unity.system;
using kairo.unity.util;
using kairo.common.cfg;
using main;
using system.friend.ui;

namespace system.friend
{
	public class MyFriend : FriendData
	{
		// 次回、週一の更新予約をするときのためのインデックス
		public int friendIndex_ = 0;
		/// <summary>
		/// Internal so that instances come from GetInstance; it overwrites limits and texts that
		/// FriendData holds, so every value here replaces the base setting.
		/// </summary>
		internal MyFriend()
		{
			// Caps the friend count at 5 for this game.
			FRIEND_MAX = 5;

			// Only two branches exist, so every non-Japanese language gets the English texts.
			if(Language.Japanese())
			{
				INTRODUCTION_APPLY_SUBJECT = INTRODUCTION_SUBJECT = BririlinText.LT("フレンド申請 お住まい夢物語");
				INTRODUCTION_APPLY_TEXT = BririlinText.LT("お住まい夢物語for Androidで\nフレンド申請したよ!\n承認してね。");
				// The invitation body keeps a "<0>" placeholder for the player's ID and appends a
				// download link built from Config.PID; the link part is concatenated after
				// localization and is never translated.
				INTRODUCTION_TEXT = BririlinText.LT("お住まい夢物語for Androidをインストールして\nフレンドで\nID：「<0>」\nを探してね。\n\nDLはこっちだよ\n") + "http://friend-share.example/friend/?gm=" + Config.PID + "&dl=store";
			}
			else
			{
				INTRODUCTION_APPLY_SUBJECT = INTRODUCTION_SUBJECT = BririlinText.LT("Friend Request (Dream House Days)");
				INTRODUCTION_APPLY_TEXT = BririlinText.LT("I'd like to be friends in Dream House Days for Android. Please approve my request!");
				INTRODUCTION_TEXT = BririlinText.LT("Try Dream House Days for Android and search for the ID \"<0>\" to find me.<br><br>You can download the app here:<br>") + "http://friend-share.example/friend/?gm=" + Config.PID + "&dl=store";
			}

			// Play-bonus tuning: an interval of 40 minutes, a cap of 20 and a new-friend value of
			// 7, read by FriendData logic.
			PLAY_BONUS_INTERVAL_MINUTE = 40;
			PLAY_BONUS_MAX = 20;
			PLAY_NEW_FRIEND_BONUS = 7;
		}

		//----------------------------------------
		public override void PlayBonus(int value)
		{
		// Every play bonus becomes medals: the amount passed in goes straight to AppData.AddMedal.
		AppData appData = AppData.GetInstance();
			 appData.AddMedal(value, 0);
		}

		//----------------------------------------
		public static new MyFriend GetInstance()
		{
			// Lazily creates the one instance and stores it in the base's shared slot, so
			// FriendData.GetInstance and this method share the same object from then on.
			if(FriendData.instance_ == null)
			{
				FriendData.instance_ = new MyFriend();
			}

			// The cast throws InvalidCastException if instance_ was already filled with a plain
			// FriendData, so this method must be the first to create it.
			return (MyFriend)FriendData.instance_;
		}

		//----------------------------------------
		public override Vector CgiGetFriendList()
		{
			bool debug = false;
			if(!debug)
			{
				return base.CgiGetFriendList();
			}

		Vector normalList = new Vector();
		Vector applyList = new Vector();

		byte[] retBuf = BririlinBase.Connect("friend/friend_get.php");
			if(retBuf.Length == 0)
			{
				return friendList_;
			}

		string retData = JString.New(retBuf);
		string[] retDataArray = StringUtil.Split(retData, ",");
			for(int i = 0;i < retDataArray.Length;i++)
			{
			Friend friend = new Friend(retDataArray[i]);

				if(friend.state_.Get() == 1)
				{
					applyList.AddElement(friend);
				}
				else if(friend.state_.Get() == 3)
				{
					normalList.AddElement(friend);
				}
			}

			//-------------------------
			friendList_.RemoveAllElements();
			for(int i = 0;i < normalList.Size();i++)
			{
				friendList_.AddElement(normalList.ElementAt(i));
			}
			applyList_.RemoveAllElements();
			for(int i = 0;i < applyList.Size();i++)
			{
				applyList_.AddElement(applyList.ElementAt(i));
			}

			return friendList_;
		}

		//----------------------------------------
		// フレンド登録（サーバーのレコードのID以降の項目：名前、ランク、リーダーの性別・個性・趣味・装備・服・パラメータ）
		public void CgiRegist()
		{
		// Sends this player's profile as one '|' string of 20 fields: name, rank, save ints 6..8,
		// four equipment ids, suit level, skill, star, modification states, save ints 10..12, and
		// four battle parameters.
		AppData appData = AppData.GetInstance();
		// The leader is the first resident; with no residents every leader-based field falls back
		// to a default (-1, 1 or 0).
		Human leader = appData.humans_.Size() > 0 ? appData.humans_.ElementAt(0) : null;
		// Escaping the name keeps a '|' or other reserved character in it from splitting the
		// record into extra fields.
		string s = Uri.EscapeDataString(GetFriendName()) + "|" + appData.rank_.Get();
			for(int i = 6;i <= 8;i++)
			{
				s += "|" + friSave_.ints[i].Get();
			}
			// The saved index in ints[9] picks a starting suit from INIT_HENSHIN; -1 there means
			// no fallback suit.
			int henshin = data.EquipData.INIT_HENSHIN[friSave_.ints[9].Get()];
			// Suit choice: the leader's slot-0 equipment wins; otherwise the initial suit from
			// appData.equipData_; otherwise null, which later sends -1 for id, skill and star.
			data.EquipData suit = leader != null && leader.equip_[0] != null ? leader.equip_[0].equipData_ : (henshin != -1 ? appData.equipData_[henshin] : null);
			for(int i = 0;i < 4;i++)
			{
				// Slot 0 sends the chosen suit's id even with no leader, while slots 1..3 send -1
				// for an empty slot or no leader; e.g. a lone suit id 12 gives "|12|-1|-1|-1".
				s += "|" + (i == 0 ? (suit != null ? suit.id_ : -1) : (leader != null && leader.equip_[i] != null ? leader.equip_[i].equipData_.id_ : -1));
			}
			// 変身スーツのレベル、スキル、改造レベル（星）、改造スキルの状態
			string kaizou = "";
			// Each modification skill's state is joined with '&' so the whole list fits in one '|'
			// field; with no suit the field is empty.
			for(int i = 0;suit != null && i < suit.kaizouSkill_.Length;i++)
			{
				kaizou += (i > 0 ? "&" : "") + suit.kaizouSkill_[i][data.EquipData.KAIZOU_SKILL_STATE];
			}
			// Suit level defaults to 1 when the leader wears nothing in slot 0, even if a fallback
			// suit supplied the id.
			s += "|" + (leader != null && leader.equip_[0] != null ? leader.equip_[0].level_ : 1) + "|" + (suit != null ? suit.GetSkill().id_ : -1) + "|" + (suit != null ? suit.star_ : -1) + "|" + kaizou;
			for(int i = 10;i <= 12;i++)
			{
				s += "|" + friSave_.ints[i].Get();
			}
			// Without a leader the four battle parameters are sent as zeros so the field count
			// stays the same.
			s += leader != null ? "|" + leader.GetParamBattle(0) + "|" + leader.GetParamBattle(1) + "|" + leader.GetParamBattle(2) + "|" + leader.GetParamBattle(3) : "|0|0|0|0";
			// Hands the finished string to the inherited single-argument CgiRegist overload.
			CgiRegist(s);
		}

		//----------------------------------------
		public Friend GetFriend(string friendid)
		{
			// Linear search of friends_ by exact string equality of the ID; returns null when no
			// friend matches, and callers use that to decide between creating and updating.
			for(int i = 0;i < friends_.Size();i++)
			{
			Friend friend = (Friend)friends_.ElementAt(i);

				if(friend.friendId_.Get().CompareTo(friendid) == 0)
				{
					return friend;
				}
			}
			return null;
		}

		//----------------------------------------
		public Vector <Friend> CgiRandomFriendList(int num, bool force)
		{
		// Asks the server for up to num random players near this player's rank; force adds force=1
		// to the query only when true.
		Vector <Friend> list = new Vector <Friend> ();

			// An unregistered player gets an empty list without any request being made.
			if(CheckRegistFriend() == false)
			{
				return list;
			}

		string s1 = BririlinBase.MakeQuery("pid", JString.ValueOf(Config.PID));
		string s2 = BririlinBase.MakeQuery("userid", KairoService.GetInstance().GetUserId());
		// The client version is sent as the fixed value 214, the same as in CgiGetSurechigai.
		string s3 = BririlinBase.MakeQuery("ver", JString.ValueOf(214));
		AppData appData = AppData.GetInstance();
		string s4 = BririlinBase.MakeQuery("rank", JString.ValueOf(appData.rank_.Get()));
		string s5 = BririlinBase.MakeQuery("num", JString.ValueOf(num));
			byte[] retBuf = BririlinBase.Connect("friend112/friend_random_list.php" + s1 + s2 + s3 + s4 + s5 + (force ? BririlinBase.MakeQuery("force", JString.ValueOf(1)) : ""));
			// An empty reply means no data or a failed request and gives an empty list.
			if(retBuf.Length == 0)
			{
				return list;
			}

		string retData = JString.New(retBuf);
		string[] retDataArray = StringUtil.Split(retData, ",");
			// Each record must hold at least 21 '|' fields (indexes 0..20); a shorter record makes
			// the indexing throw.
			for(int i = 0;i < retDataArray.Length;i++)
			{
				//{friendId},{userId},{rank},{hamsterNum}, {speakNum},{costumeNum},{itemBook},{furnitureNum},{gingerNum},{catNum},{penguinNum},{dogaInfo},{howto},{version}, {lastUpdateDate},{regist_text},{text}, {medal},{kounyuu('buy')},{kounyuu('fukubiki')},{kounyuu('set')},{kounyuu('cloth')}
			string[] str1 = StringUtil.Split(retDataArray[i], "|");
			//
			Friend friend = GetFriend(str1[0]);
				// A player already in friends_ is reused so that references held elsewhere see the
				// new values.
				if(friend == null)
				{
					// New objects start with zeroed dates and -1 ranking and score, because this
					// reply carries neither.
					friend = new Friend(
						str1[0],
						str1[1],
						JInteger.ParseInt(str1[2]),
						JInteger.ParseInt(str1[3]),

						JInteger.ParseInt(str1[4]),
						JInteger.ParseInt(str1[5]),
						JInteger.ParseInt(str1[6]),
						JInteger.ParseInt(str1[7]),
						JInteger.ParseInt(str1[8]),
						JInteger.ParseInt(str1[9]),
						JInteger.ParseInt(str1[10]),
						JInteger.ParseInt(str1[11]),
						JInteger.ParseInt(str1[12]),

						// youbi
						str1[13],
						// time
						JInteger.ParseInt(str1[14]),
						JInteger.ParseInt(str1[15]),

						JInteger.ParseInt(str1[16]),
						JInteger.ParseInt(str1[17]),
						JInteger.ParseInt(str1[18]),

						JInteger.ParseInt(str1[19]),
						JInteger.ParseInt(str1[20]),

						0,
						0,
						-1,	// ranking
						-1	// score
					);
				}
				else
				{
					// Set overwrites the server fields but passes back the friend's own four dates
					// and flag_, so local encounter and battle state survives the refresh.
					friend.Set(
						str1[0],
						str1[1],
						JInteger.ParseInt(str1[2]),
						JInteger.ParseInt(str1[3]),

						JInteger.ParseInt(str1[4]),
						JInteger.ParseInt(str1[5]),
						JInteger.ParseInt(str1[6]),
						JInteger.ParseInt(str1[7]),
						JInteger.ParseInt(str1[8]),
						JInteger.ParseInt(str1[9]),
						JInteger.ParseInt(str1[10]),
						JInteger.ParseInt(str1[11]),
						JInteger.ParseInt(str1[12]),

						// 登録日
						str1[13],
						// 最終アクセス
						JInteger.ParseInt(str1[14]),
						JInteger.ParseInt(str1[15]),

						JInteger.ParseInt(str1[16]),
						JInteger.ParseInt(str1[17]),
						JInteger.ParseInt(str1[18]),

						JInteger.ParseInt(str1[19]),
						JInteger.ParseInt(str1[20]),

						friend.be_join_date_.Get(),
						friend.be_battle_date_.Get(),
						friend.get_be_join_date_.Get(),
						friend.get_be_battle_date_.Get(),
						friend.flag_.Get()
					);
				}

				// The list holds reused and new objects alike, in reply order.
				list.AddElement(friend);
			}
			return list;
		}

		//-------------------------------------------
		// 互いに相手と出会っていないリストから
		// 指定したのを１つ返す
		public Friend GetSyoutaiFriend(Vector <Human> exclude)
		{
			// Without friends there is nothing to rotate over, and the modulo below would divide
			// by zero.
			if(friends_.Size() == 0)
			{
				return null;
			}

			// Tries each friend at most once, so the loop ends after friends_.Size() checks even
			// when every friend is excluded.
			for(int i = 0;i < friends_.Size();i++)
			{
			// Starts at friendIndex_ and wraps around; e.g. with 3 friends and friendIndex_ 2 it
			// checks friends 2, 0, 1 in that order.
			Friend friend = (Friend)friends_.ElementAt(friendIndex_ % friends_.Size());

				// The index moves on before the check, so the next call begins just after the
				// friend returned here instead of returning it again.
				friendIndex_ = (friendIndex_ + 1) % friends_.Size();

				// 住人リストからそのフレンドを含んでいたら、それは使えないデータです
			bool found = false;
				// A friend is excluded when any human in exclude is linked to a friend with the
				// same ID; humans with no linked friend never exclude anyone.
				for(int j = 0;j < exclude.Size();j++)
				{
				Human human = exclude.ElementAt(j);

					if(human.friend_ == null)
					{
						continue;
					}

					if(friend.friendId_.Get().CompareTo(human.friend_.friendId_.Get()) == 0)
					{
						found = true;
						break;
					}
				}
				if(found == false)
				{
					return friend;
				}
			}
			// Every friend was excluded; friendIndex_ has made a full turn and ends where it
			// started.
			return null;
		}

		///////////////////////////////
		// 相手は誰か
		public Vector <Friend> CgiGetSurechigai()
		{
		// Fetches the players this player has met; registration and empty-reply handling match
		// CgiRandomFriendList.
		Vector <Friend> list = new Vector <Friend> ();

			if(CheckRegistFriend() == false)
			{
				return list;
			}

		string s1 = BririlinBase.MakeQuery("pid", JString.ValueOf(Config.PID));
		string s2 = BririlinBase.MakeQuery("userid", KairoService.GetInstance().GetUserId());
		string s3 = BririlinBase.MakeQuery("ver", JString.ValueOf(214));

			byte[] retBuf = BririlinBase.Connect("friend112/get_surechigai.php" + s1 + s2 + s3);
			if(retBuf.Length == 0)
			{
				return list;
			}

		// Records here carry at least 25 fields: 21 and 22 are parsed as long and 23 and 24 as
		// int.
		string retData = JString.New(retBuf);
		string[] retDataArray = StringUtil.Split(retData, ",");
			for(int i = 0;i < retDataArray.Length;i++)
			{
				//{friendId},{userId},{rank},{hamsterNum}, {speakNum},{costumeNum},{itemBook},{furnitureNum},{gingerNum},{catNum},{penguinNum},{dogaInfo},{howto},{version}, {lastUpdateDate},{regist_text},{text}, {medal},{join_flag}
			string[] str1 = StringUtil.Split(retDataArray[i], "|");
			//
			Friend friend = GetFriend(str1[0]);
				if(friend == null)
				{
					// Unlike the other queries, the four date values come from the server and
					// replace the defaults.
					friend = new Friend(
						str1[0],
						str1[1],
						JInteger.ParseInt(str1[2]),
						JInteger.ParseInt(str1[3]),

						JInteger.ParseInt(str1[4]),
						JInteger.ParseInt(str1[5]),
						JInteger.ParseInt(str1[6]),
						JInteger.ParseInt(str1[7]),
						JInteger.ParseInt(str1[8]),
						JInteger.ParseInt(str1[9]),
						JInteger.ParseInt(str1[10]),
						JInteger.ParseInt(str1[11]),
						JInteger.ParseInt(str1[12]),

						// youbi
						str1[13],
						// time
						JInteger.ParseInt(str1[14]),
						JInteger.ParseInt(str1[15]),

						JInteger.ParseInt(str1[16]),
						JInteger.ParseInt(str1[17]),
						JInteger.ParseInt(str1[18]),

						JInteger.ParseInt(str1[19]),
						JInteger.ParseInt(str1[20]),

						JLong.ParseLong(str1[21]),
						JLong.ParseLong(str1[22]),

						JInteger.ParseInt(str1[23]),
						JInteger.ParseInt(str1[24])
					);
				}
				else
				{
					// For a known friend only flag_ is kept; the dates are overwritten by the
					// server's values.
					friend.Set(
						str1[0],
						str1[1],
						JInteger.ParseInt(str1[2]),
						JInteger.ParseInt(str1[3]),

						JInteger.ParseInt(str1[4]),
						JInteger.ParseInt(str1[5]),
						JInteger.ParseInt(str1[6]),
						JInteger.ParseInt(str1[7]),
						JInteger.ParseInt(str1[8]),
						JInteger.ParseInt(str1[9]),
						JInteger.ParseInt(str1[10]),
						JInteger.ParseInt(str1[11]),
						JInteger.ParseInt(str1[12]),

						// 登録日
						str1[13],
						// 最終アクセス
						JInteger.ParseInt(str1[14]),
						JInteger.ParseInt(str1[15]),

						JInteger.ParseInt(str1[16]),
						JInteger.ParseInt(str1[17]),
						JInteger.ParseInt(str1[18]),

						JInteger.ParseInt(str1[19]),
						JInteger.ParseInt(str1[20]),

						JLong.ParseLong(str1[21]),
						JLong.ParseLong(str1[22]),

						JInteger.ParseInt(str1[23]),
						JInteger.ParseInt(str1[24]),
						friend.flag_.Get()
					);
				}

				list.AddElement(friend);
			}

			return list;
		}

		//----------------------------------------
		// 相手と出会っている状態にする
		public void CgiSetSurechigai(Vector <Friend> list, bool join)
		{
			try
			{
				// An empty list sends nothing.
				if(list.Size() == 0)
				{
					return;
				}

			// Builds the ID list joined by ','; e.g. IDs A and B give "A,B", with no trailing
			// comma.
			string data = "";
				for(int i = 0;i < list.Size();i++)
				{
				Friend friend = (Friend)list.ElementAt(i);

					data += friend.friendId_.Get();
					if(i != list.Size() - 1)
					{
						data += ",";
					}
				}

			// join is sent as 1 or 0.
			string s1 = BririlinBase.MakeQuery("join", JString.ValueOf((join == true) ? 1 : 0));
			string s2 = BririlinBase.MakeQuery("data", data);

				// The reply is ignored; nothing here reads or checks it.
				BririlinBase.Connect("friend112/set_surechigai.php" + s1 + s2);
			}
			catch(Exception e)
			{
				throw e;
			}
		}


		//---------------------------------------
		// ハイスコアを送信する
		public void CgiSetHighScore(int type, long score)
		{
			try
			{
			// Sends one score for one score type; the reply is ignored.
			string s1 = BririlinBase.MakeQuery("type", JString.ValueOf(type));
			string s2 = BririlinBase.MakeQuery("score", JString.ValueOf(score));

				BririlinBase.Connect("friend112/set_high_score.php" + s1 + s2);
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		//---------------------------------------
		// ハイスコアを取得する
		public Vector <Friend> CgiGetHighScore(int type, int offset, int limit, int max)
		{
		// Fetches a page of the ranking for type, paged by offset and limit and bounded by max.
		Vector <Friend> list = new Vector <Friend> ();

			try
			{
			string s1 = BririlinBase.MakeQuery("type", JString.ValueOf(type));
			string s2 = BririlinBase.MakeQuery("offset", JString.ValueOf(offset));
			string s3 = BririlinBase.MakeQuery("limit", JString.ValueOf(limit));
			string s4 = BririlinBase.MakeQuery("max", JString.ValueOf(max));

				byte[] retBuf = BririlinBase.Connect("friend112/get_high_score.php" + s1 + s2 + s3 + s4);
				if(retBuf.Length == 0)
				{
					return list;
				}

			string retData = JString.New(retBuf);
			string[] retDataArray = StringUtil.Split(retData, ",");
				// Records are parsed like CgiRandomFriendList, with two more fields: 21 holds the
				// ranking and 22 the score.
				for(int i = 0;i < retDataArray.Length;i++)
				{
					//{friendId},{userId},{rank},{hamsterNum}, {speakNum},{costumeNum},{itemBook},{furnitureNum},{gingerNum},{catNum},{penguinNum},{dogaInfo},{howto},{version}, {lastUpdateDate},{regist_text},{text}, {medal},{join_flag}, {ranking},{score}, {episodeFlag}
				string[] str1 = StringUtil.Split(retDataArray[i], "|");
				//
				Friend friend = GetFriend(str1[0]);
					if(friend == null)
					{
						friend = new Friend(
							str1[0],
							str1[1],
							JInteger.ParseInt(str1[2]),
							JInteger.ParseInt(str1[3]),

							JInteger.ParseInt(str1[4]),
							JInteger.ParseInt(str1[5]),
							JInteger.ParseInt(str1[6]),
							JInteger.ParseInt(str1[7]),
							JInteger.ParseInt(str1[8]),
							JInteger.ParseInt(str1[9]),
							JInteger.ParseInt(str1[10]),
							JInteger.ParseInt(str1[11]),
							JInteger.ParseInt(str1[12]),

							// youbi
							str1[13],
							// time
							JInteger.ParseInt(str1[14]),
							JInteger.ParseInt(str1[15]),

							JInteger.ParseInt(str1[16]),
							JInteger.ParseInt(str1[17]),
							JInteger.ParseInt(str1[18]),

							JInteger.ParseInt(str1[19]),
							JInteger.ParseInt(str1[20]),

							0,
							0,
							-1,	// ranking
							-1	// score
						);
					}
					else
					{
						friend.Set(
							str1[0],
							str1[1],
							JInteger.ParseInt(str1[2]),
							JInteger.ParseInt(str1[3]),

							JInteger.ParseInt(str1[4]),
							JInteger.ParseInt(str1[5]),
							JInteger.ParseInt(str1[6]),
							JInteger.ParseInt(str1[7]),
							JInteger.ParseInt(str1[8]),
							JInteger.ParseInt(str1[9]),
							JInteger.ParseInt(str1[10]),
							JInteger.ParseInt(str1[11]),
							JInteger.ParseInt(str1[12]),

							// 登録日
							str1[13],
							// 最終アクセス
							JInteger.ParseInt(str1[14]),
							JInteger.ParseInt(str1[15]),

							JInteger.ParseInt(str1[16]),
							JInteger.ParseInt(str1[17]),
							JInteger.ParseInt(str1[18]),

							JInteger.ParseInt(str1[19]),
							JInteger.ParseInt(str1[20]),

							friend.be_join_date_.Get(),
							friend.be_battle_date_.Get(),
							friend.get_be_join_date_.Get(),
							friend.get_be_battle_date_.Get(),
							friend.flag_.Get()
						);
					}
					// Set after the create-or-update step, so both new and reused friends lose the
					// -1 defaults and carry this ranking and score.
					friend.ranking_ = JInteger.ParseInt(str1[21]);
					friend.score_ = JLong.ParseLong(str1[22]);

					list.AddElement(friend);
				}
			}
			catch(Exception e)
			{
				throw e;
			}
			return list;
		}

		//-------------------------------------------
		// IDリストから情報を取得する
		public Vector <Friend> CgiGetFriendDataList(Vector <string> friendIds, bool check)
		{
		// Refreshes the listed friend IDs; with check set and Config.DEBUG off it also marks
		// friends missing from the reply.
		Vector <Friend> list = new Vector <Friend> ();

			// No IDs means no request and an empty list.
			if(friendIds.Size() == 0)
			{
				return list;
			}

		// IDs are joined with ',' into one data parameter.
		string friendIdsQuery = "";
			for(int i = 0;i < friendIds.Size();i++)
			{
			string friendId = (string)friendIds.ElementAt(i);

				if(i != 0)
				{
					friendIdsQuery += ",";
				}
				friendIdsQuery += friendId;
			}

		string s1 = BririlinBase.MakeQuery("data", friendIdsQuery);
			byte[] retBuf = BririlinBase.Connect("friend112/get_friend_data_list.php" + s1);
			// An empty reply returns before the ban check, so no friend is marked or cleared in
			// that case.
			if(retBuf.Length == 0)
			{
				return list;
			}

		string retData = JString.New(retBuf);
		string[] retDataArray = StringUtil.Split(retData, ",");
			for(int i = 0;i < retDataArray.Length;i++)
			{
				//{friendId},{userId},{rank},{hamsterNum}, {speakNum},{costumeNum},{itemBook},{furnitureNum},{gingerNum},{catNum},{penguinNum},{dogaInfo},{howto},{version}, {lastUpdateDate},{regist_text},{text}, {medal},{join_flag}
			string[] str1 = StringUtil.Split(retDataArray[i], "|");
			//
			Friend friend1 = GetFriend(str1[0]);
				// Create-or-update works as in CgiRandomFriendList, keeping the known friend's
				// local dates and flag.
				if(friend1 == null)
				{
					friend1 = new Friend(
						str1[0],
						str1[1],
						JInteger.ParseInt(str1[2]),
						JInteger.ParseInt(str1[3]),

						JInteger.ParseInt(str1[4]),
						JInteger.ParseInt(str1[5]),
						JInteger.ParseInt(str1[6]),
						JInteger.ParseInt(str1[7]),
						JInteger.ParseInt(str1[8]),
						JInteger.ParseInt(str1[9]),
						JInteger.ParseInt(str1[10]),
						JInteger.ParseInt(str1[11]),
						JInteger.ParseInt(str1[12]),

						// youbi
						str1[13],
						// time
						JInteger.ParseInt(str1[14]),
						JInteger.ParseInt(str1[15]),

						JInteger.ParseInt(str1[16]),
						JInteger.ParseInt(str1[17]),
						JInteger.ParseInt(str1[18]),

						JInteger.ParseInt(str1[19]),
						JInteger.ParseInt(str1[20]),

						0,
						0,
						-1,	// ranking
						-1	// score
					);
				}
				else
				{
					friend1.Set(
						str1[0],
						str1[1],
						JInteger.ParseInt(str1[2]),
						JInteger.ParseInt(str1[3]),

						JInteger.ParseInt(str1[4]),
						JInteger.ParseInt(str1[5]),
						JInteger.ParseInt(str1[6]),
						JInteger.ParseInt(str1[7]),
						JInteger.ParseInt(str1[8]),
						JInteger.ParseInt(str1[9]),
						JInteger.ParseInt(str1[10]),
						JInteger.ParseInt(str1[11]),
						JInteger.ParseInt(str1[12]),

						// 登録日
						str1[13],
						// 最終アクセス
						JInteger.ParseInt(str1[14]),
						JInteger.ParseInt(str1[15]),

						JInteger.ParseInt(str1[16]),
						JInteger.ParseInt(str1[17]),
						JInteger.ParseInt(str1[18]),

						JInteger.ParseInt(str1[19]),
						JInteger.ParseInt(str1[20]),

						friend1.be_join_date_.Get(),
						friend1.be_battle_date_.Get(),
						friend1.get_be_join_date_.Get(),
						friend1.get_be_battle_date_.Get(),
						friend1.flag_.Get()
					);
				}

				list.AddElement(friend1);
			}

			// デバッグビルドでは
			// 削除チェックは「通らない条件」になる
			// フレンド画面からの時に使用する
			if(!Config.DEBUG && check)
			{
				// Only requested IDs found in friends_ are checked; unknown IDs are skipped.
				for(int i = 0;i < friendIds.Size();i++)
				{
				string friendId = (string)friendIds.ElementAt(i);

				Friend friend2 = GetFriend(friendId);

					if(friend2 == null)
					{
						continue;
					}

					// The mark is cleared first so a friend found again in this reply loses an
					// earlier ban.
					friend2.ban_ = false;
				// フレンドリストのIDが
				// カウンター置き場から見つからなかったら
				// 相手側から削除されたと見なす

				bool found = false;
					// Compares the ID with the first field of every record; e.g. asking for A and
					// B and getting back only A sets B.ban_ and clears A.ban_.
					for(int j = 0;j < retDataArray.Length;j++)
					{
					string[] str2 = StringUtil.Split(retDataArray[j], "|");

						if(friendId.CompareTo(str2[0]) == 0)
						{
							found = true;
							break;
						}
					}
					if(found == false)
					{
						friend2.ban_ = true;
					}
				}
			}

			// The returned list follows reply order and never includes IDs that the server left
			// out.
			return list;
		}

		//---------------------------------------
		// アイテムを購入している場合はサーバにセットする
		public void CgiSetItemKounyuu()
		{
			// Reports purchase totals as entries "kind&id&count" joined by ','; e.g. item 3 bought
			// twice plus four outfits gives "item&3&2,cloth&0&4".
			try
			{
			string param = "";

			AppData appData = AppData.GetInstance();

				// Items count only with kounyuuType_ 1 or 2 and a positive buyNum_; null slots are
				// skipped.
				for(int i = 0;i < appData.itemData_.Length;i++)
				{
					if(appData.itemData_[i] == null)
					{
						continue;
					}
					if(appData.itemData_[i].kounyuuType_ != 1 && appData.itemData_[i].kounyuuType_ != 2)
					{
						continue;
					}
					if(appData.itemData_[i].buyNum_ <= 0)
					{
						continue;
					}

					// A comma is added only when something is already written, so the string never
					// starts with a comma.
					if(StringEx.Length(param) > 0)
					{
						param += ",";
					}
					param += "item" + "&" + appData.itemData_[i].id_ + "&" + appData.itemData_[i].buyNum_;
				}

				for(int i = 0;i < appData.fukubikiData_.Length;i++)
				{
					if(appData.fukubikiData_[i] == null)
					{
						continue;
					}
					// Draws with costType_ 0 are left out, as are those with no draws.
					if(appData.fukubikiData_[i].costType_ == 0)
					{
						continue;
					}
					if(appData.fukubikiData_[i].num_ <= 0)
					{
						continue;
					}

					if(StringEx.Length(param) > 0)
					{
						param += ",";
					}
					param += "gatya" + "&" + appData.fukubikiData_[i].id_ + "&" + appData.fukubikiData_[i].num_;
				}

			// きせかえをカウンターに足しましょう
			int buyNum = 0;
				// Outfits are sent as one count of bought entries under id 0, not one entry per
				// outfit.
				for(int i = 0;i < appData.clothData_.Length;i++)
				{
					if(appData.clothData_[i] == null)
					{
						continue;
					}
					if(appData.clothData_[i].buy_)
					{
						buyNum++;
					}
				}
				if(buyNum > 0)
				{
					if(StringEx.Length(param) > 0)
					{
						param += ",";
					}
					param += "cloth" + "&" + 0 + "&" + buyNum;
				}


				// 続きあそび
				if(appData.save_.ints[54] > 0)
				{
					// Save counters 54 to 58 each become one entry with id 0, and only when
					// positive.
					if(StringEx.Length(param) > 0)
					{
						param += ",";
					}
					param += "continue" + "&" + 0 + "&" + appData.save_.ints[54];
				}

				// スタミナ
				if(appData.save_.ints[55] > 0)
				{
					if(StringEx.Length(param) > 0)
					{
						param += ",";
					}
					param += "stamina" + "&" + 0 + "&" + appData.save_.ints[55];
				}

				// パトロール
				if(appData.save_.ints[56] > 0)
				{
					if(StringEx.Length(param) > 0)
					{
						param += ",";
					}
					param += "patrol" + "&" + 0 + "&" + appData.save_.ints[56];
				}

				// 装備
				if(appData.save_.ints[57] > 0)
				{
					if(StringEx.Length(param) > 0)
					{
						param += ",";
					}
					param += "soubi_box" + "&" + 0 + "&" + appData.save_.ints[57];
				}

				// 図鑑
				if(appData.save_.ints[58] > 0)
				{
					if(StringEx.Length(param) > 0)
					{
						param += ",";
					}
					param += "zukan" + "&" + 0 + "&" + appData.save_.ints[58];
				}

				// あったら送信
				if(StringEx.Length(param) > 0)
				{
				// Nothing is sent when no entry was built, so a player without purchases makes no
				// request.
				string query2 = BririlinBase.MakeQuery("data", JString.ValueOf(param));

					BririlinBase.Connect("friend112/set_kounyuu_naiyou.php" + query2);
				}
			}
			catch(Exception e)
			{
				throw e;
			}
		}
	}
}
