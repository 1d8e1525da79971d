// The framework's friend system (kept with the game because its lists hold the game's Friend): the player's friend account
// (friSave_: strs[0] friend id, strs[1] name; ints[0] play ms, ints[1] play bonuses of the day, ints[2] that day), the friend lists
// from the game's server (its stand-in at HostSettings.ServerUrl) and the play bonus. The game derives system.friend.MyFriend from it.
using System;
using java.io;
using java.util;
using kairo.unity.system;
using kairo.unity.util;

namespace system.friend.ui {
	public class FriendData {
		public static int FRIEND_MAX = 5;
		public static string INTRODUCTION_SUBJECT = "";
		public static string INTRODUCTION_TEXT = "";
		public static string INTRODUCTION_APPLY_SUBJECT = "";
		public static string INTRODUCTION_APPLY_TEXT = "";
		public static int PLAY_BONUS_INTERVAL_MINUTE = 60;
		public static int PLAY_BONUS_MAX = 10;
		public static int PLAY_NEW_FRIEND_BONUS = 0;

		protected static FriendData instance_;

		public SecureProperty friSave_;
		public Vector<Friend> friends_ = new Vector<Friend>();
		public Vector friendList_ = new Vector();
		public Vector applyList_ = new Vector();
		private long lastPlayTime_;

		public static FriendData GetInstance() {
			return instance_;
		}

		// names go into the server's records: no separators, not blank
		public static bool IsEffectiveRegistName(string name) {
			return name != null && name.Trim().Length > 0 && name.IndexOfAny(new char[]{ '|', ',', '&', '\b', '\t', '\n', '\r' }) < 0;
		}

		public void Init() {
			friSave_ = new SecureProperty(new SecureProperty[0], new int[13], new long[0], new string[]{ "", "" }, new byte[0][]);
			friends_ = new Vector<Friend>();
			friendList_ = new Vector();
			applyList_ = new Vector();
		}

		public void Load(byte[] data) {
			friSave_.Load(data);
		}

		public byte[] Write() {
			return friSave_.ToByteArray();
		}

		public void NewGame(bool take) {
			if(!take) {
				friends_ = new Vector<Friend>();
			}
		}

		// the friends met in this game (game save)
		public void LoadGame(byte[] data) {
			friends_ = new Vector<Friend>();
			if(data == null || data.Length == 0) {
				return;
			}
			ByteArrayInputStream bis = new ByteArrayInputStream(data);
			for(int n = StreamUtil.ReadInt(bis); n > 0; n--) {
				Friend friend = new Friend();
				friend.Deserialize(bis);
				friends_.AddElement(friend);
			}
		}

		public byte[] WriteGame() {
			ByteArrayOutputStream bos = new ByteArrayOutputStream();
			StreamUtil.WriteInt(bos, friends_.Size());
			for(int i = 0; i < friends_.Size(); i++) {
				friends_.ElementAt(i).Serialize(bos);
			}
			return bos.ToByteArray();
		}

		public bool CheckRegistFriend() {
			return friSave_.strs[0].Length() > 0;
		}

		// the friend id the server gave ("0" before registration)
		public string GetFriendID() {
			return CheckRegistFriend() ? friSave_.strs[0].Get() : "0";
		}

		public string GetFriendName() {
			return friSave_.strs[1].Get();
		}

		public void SetFriendName(string name) {
			friSave_.strs[1] = new SecureString(name);
		}

		// registers the friend account on the server (or updates its profile: the record fields after the id)
		protected void CgiRegist(string profile) {
			string id = java.lang.JString.New(BririlinBase.Connect("friend112/friend_regist.php" + BririlinBase.MakeQuery("data", profile)));
			if(id.Length > 0) {
				friSave_.strs[0] = new SecureString(id);
			}
		}

		// counts play time; every PLAY_BONUS_INTERVAL_MINUTE minutes played gives a play bonus, PLAY_BONUS_MAX a day
		public void UpdatePlayTime() {
			long now = ClockTime.GetTime();
			long diff = now - lastPlayTime_;
			lastPlayTime_ = now;
			if(diff <= 0 || diff > 60000) {
				return;
			}
			int day = (int)(now / 86400000L);
			if(friSave_.ints[2].Get() != day) {
				friSave_.ints[1] = new SecureInt(0);
				friSave_.ints[2] = new SecureInt(day);
			}
			int played = friSave_.ints[0].Get() + (int)diff;
			if(played >= PLAY_BONUS_INTERVAL_MINUTE * 60000) {
				played -= PLAY_BONUS_INTERVAL_MINUTE * 60000;
				if(friSave_.ints[1].Get() < PLAY_BONUS_MAX) {
					friSave_.ints[1] = new SecureInt(friSave_.ints[1].Get() + 1);
					PlayBonus(1);
				}
			}
			friSave_.ints[0] = new SecureInt(played);
		}

		public virtual void PlayBonus(int value) {
		}

		// the friends on the server: friendList_ (friends), applyList_ (requests)
		public virtual Vector CgiGetFriendList() {
			byte[] retBuf = BririlinBase.Connect("friend/friend_get.php");
			friendList_.RemoveAllElements();
			applyList_.RemoveAllElements();
			if(retBuf.Length == 0) {
				return friendList_;
			}
			foreach(string s in StringUtil.Split(java.lang.JString.New(retBuf), ",")) {
				Friend friend = new Friend(s);
				if(friend.state_.Get() == Friend.STATE_APPLY) {
					applyList_.AddElement(friend);
				} else if(friend.state_.Get() == Friend.STATE_FRIEND) {
					friendList_.AddElement(friend);
				}
			}
			return friendList_;
		}

		public Friend GetRandomFriend() {
			if(friends_.Size() == 0) {
				return null;
			}
			return friends_.ElementAt(new System.Random().Next(friends_.Size()));
		}

		// the form showing a friend: its hero's info, or a notice when there is none
		public kairo.unity.form.FormBase GetCurrentForm(Friend friend) {
			if(friend == null) {
				return global::form.SubForm.MakeDialog(global::form.MyFormBase.LT("ﾌﾚﾝﾄﾞがいません"));
			}
			global::form.SubForm dialog = new global::form.SubForm(global::form.SubForm.TYPE_CUSTOMER_INFO);
			dialog.human_ = friend.GetHuman();
			dialog.chara_ = dialog.human_.GetCharacter();
			dialog.ary1_ = new Vector();
			dialog.ary1_.AddElement(dialog.human_);
			return dialog;
		}
	}
}
