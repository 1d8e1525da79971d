/*
 * Holds one friend's profile and turns it into a game character. A Friend can be built from a
 * pipe-delimited string or its bytes, from explicit values, or read back from a binary stream.
 * Serialize and Deserialize share one fixed field order. Set replaces the profile, derives the
 * bonus bits in flag_ from the two date pairs, and rebuilds the cached Human. GetHuman reuses a
 * matching Human from AppData or creates one, then copies appearance, equipment and parameters
 * onto it.
 */
using System;
using kairo.unity.sound;
using kairo.unity.util;
using game;
using java.lang;
using main;
namespace system.friend.ui {
    public class Friend {
        public SecureString friendId_;
        public SecureString name_;
        public SecureInt state_ = new SecureInt();
        /// <summary>
        /// Friendship states; the parameterless constructor starts at STATE_APPLY.
        /// </summary>
        public const int STATE_APPLY = 1;
        public const int STATE_APPLY_WAIT = 2;
        public const int STATE_FRIEND = 3;
        public SecureInt minute_ = new SecureInt();
        public SecureInt updated_ = new SecureInt();
        public SecureInt rank_ = new SecureInt();
        public SecureInt gender_ = new SecureInt();
        public SecureInt kosei_ = new SecureInt();
        public SecureInt syumi_ = new SecureInt();
        public SecureInt equip0_ = new SecureInt();
        public SecureInt equip1_ = new SecureInt();
        public SecureInt equip2_ = new SecureInt();
        public SecureInt equip3_ = new SecureInt();
        public SecureInt equip0_level_ = new SecureInt();
        public SecureInt equip0_skill_ = new SecureInt();
        public SecureInt equip0_kaizou_lv_ = new SecureInt();
        public SecureString equip0_kaizou_ = new SecureString();
        public SecureInt clothHair_ = new SecureInt();
        public SecureInt clothBody_ = new SecureInt();
        public SecureInt clothFoot_ = new SecureInt();
        public SecureInt p0_ = new SecureInt();
        public SecureInt p1_ = new SecureInt();
        public SecureInt p2_ = new SecureInt();
        public SecureInt p3_ = new SecureInt();
        public long score_;
        public int ranking_;
        public SecureLong be_join_date_ = new SecureLong();
        public SecureLong be_battle_date_ = new SecureLong();
        /// <summary>
        /// Bit values, so they combine in flag_: sending both (1 and 2) gives 3, and Set turns the
        /// bonus bits on with BitUtil.On.
        /// </summary>
        public const int FLAG_SEND_JOIN = 1;
        public const int FLAG_SEND_BATTLE = 2;
        public const int FLAG_BONUS_JOIN = 4;
        public const int FLAG_BONUS_BATTLE = 8;
        /// <summary>
        /// Start at -1 in the parameterless constructor; Set treats 0 as the case where a new date
        /// may earn a bonus bit.
        /// </summary>
        public SecureInt get_be_join_date_ = new SecureInt();
        public SecureInt get_be_battle_date_ = new SecureInt();
        public SecureInt flag_ = new SecureInt();
        public bool ban_;
        /// <summary>
        /// Cache for GetHuman; Set clears it so a changed profile is copied onto the Human again.
        /// </summary>
        private Human _human;
        /// <summary>
        /// The -1 values mark unset ids: GetHuman skips equipment slots whose id is -1. friendId_
        /// stays null until a parser or Set assigns it.
        /// </summary>
        public Friend() {
            friendId_ = null;
            name_ = SecureString.ValueOf(string.Empty);
            state_ = new SecureInt(STATE_APPLY);
            minute_ = new SecureInt(0);
            updated_ = new SecureInt(0);
            rank_ = new SecureInt(0);
            gender_ = new SecureInt(-1);
            kosei_ = new SecureInt(-1);
            syumi_ = new SecureInt(-1);
            equip0_ = new SecureInt(-1);
            equip1_ = new SecureInt(-1);
            equip2_ = new SecureInt(-1);
            equip3_ = new SecureInt(-1);
            equip0_level_ = new SecureInt(-1);
            equip0_skill_ = new SecureInt(-1);
            equip0_kaizou_lv_ = new SecureInt(-1);
            equip0_kaizou_ = SecureString.ValueOf(string.Empty);
            clothHair_ = new SecureInt(-1);
            clothBody_ = new SecureInt(-1);
            clothFoot_ = new SecureInt(-1);
            p0_ = new SecureInt(-1);
            p1_ = new SecureInt(-1);
            p2_ = new SecureInt(-1);
            p3_ = new SecureInt(-1);
            be_join_date_ = new SecureLong(0);
            be_battle_date_ = new SecureLong(0);
            get_be_join_date_ = new SecureInt(-1);
            get_be_battle_date_ = new SecureInt(-1);
            flag_ = new SecureInt(0);
        }
        /// <summary>
        /// This constructor does not chain to the parameterless one. Fields it does not assign keep
        /// the instances from their field initializers, not the -1 defaults.
        /// </summary>
        public Friend(string friendId, string name, int state, int minute, int updated) {
            friendId_ = SecureString.ValueOf(friendId);
            name_ = SecureString.ValueOf(name);
            state_ = new SecureInt(state);
            minute_ = new SecureInt(minute);
            updated_ = new SecureInt(updated);
            // The name always ends in one "\b"; one already present is not doubled.
            if (!name_.EndsWith("\b")) {
                name_ = SecureString.ValueOf(name_ + "\b");
            }
        }
        /// <summary>
        /// Turns the bytes into a string with JString.New and parses it as below.
        /// </summary>
        public Friend(byte[] src) : this(JString.New(src)) {
        }
        /// <summary>
        /// Parses "id|encodedName|state|minute|updated". Fields past the end of the input keep the
        /// defaults of the parameterless constructor. For example, "abc|Taro" yields id "abc", name
        /// "Taro\b" and state STATE_APPLY.
        /// </summary>
        public Friend(string src) : this() {
            string[] strs = StringUtil.Split(src, "|");
            if (0 < strs.Length) {
                friendId_ = new SecureString(strs[0]);
            }
            if (1 < strs.Length) {
                // The name is URL-encoded in the source, so it is decoded here.
                name_ = new SecureString(java.net.URLDecoder.Decode(strs[1]));
            }
            if (2 < strs.Length) {
                state_ = new SecureInt((int)JInteger.ValueOf(strs[2]));
            }
            if (3 < strs.Length) {
                minute_ = new SecureInt((int)JInteger.ValueOf(strs[3]));
            }
            if (4 < strs.Length) {
                updated_ = new SecureInt((int)JInteger.ValueOf(strs[4]));
            }
            if (!name_.EndsWith("\b")) {
                name_ = new SecureString(name_ + "\b");
            }
        }
        public Friend(string friendId, string name, int rank, int gender, int kosei, int syumi, int equip0, int equip1, int equip2, int equip3, int equip0_level, int equip0_skill, int equip0_kaizou_lv, string equip0_kaizou, int cloth0, int cloth1, int cloth2, int p0, int p1, int p2, int p3, long be_join_date, long be_battle_date, int get_be_join_date, int get_be_battle_date) {
            Set(friendId, name, rank, gender, kosei, syumi, equip0, equip1, equip2, equip3, equip0_level, equip0_skill, equip0_kaizou_lv, equip0_kaizou, cloth0, cloth1, cloth2, p0, p1, p2, p3, be_join_date, be_battle_date, get_be_join_date, get_be_battle_date, 0);
        }
        /// <summary>
        /// Writes the fields in a fixed order that Deserialize reads back. Note that name_ comes
        /// after updated_, not in declaration order. score_, ranking_ and ban_ are not written. Any
        /// change here needs the same change in Deserialize.
        /// </summary>
        public void Serialize(java.io.OutputStream os) {
            StreamUtil.WriteString(os, SecureString.ToString(friendId_));
            StreamUtil.WriteInt(os, state_.Get());
            StreamUtil.WriteInt(os, minute_.Get());
            StreamUtil.WriteInt(os, updated_.Get());
            StreamUtil.WriteString(os, SecureString.ToString(name_));
            StreamUtil.WriteInt(os, rank_.Get());
            StreamUtil.WriteInt(os, gender_.Get());
            StreamUtil.WriteInt(os, kosei_.Get());
            StreamUtil.WriteInt(os, syumi_.Get());
            StreamUtil.WriteInt(os, equip0_.Get());
            StreamUtil.WriteInt(os, equip1_.Get());
            StreamUtil.WriteInt(os, equip2_.Get());
            StreamUtil.WriteInt(os, equip3_.Get());
            StreamUtil.WriteInt(os, equip0_level_.Get());
            StreamUtil.WriteInt(os, equip0_skill_.Get());
            StreamUtil.WriteInt(os, equip0_kaizou_lv_.Get());
            StreamUtil.WriteString(os, SecureString.ToString(equip0_kaizou_));
            StreamUtil.WriteInt(os, clothHair_.Get());
            StreamUtil.WriteInt(os, clothBody_.Get());
            StreamUtil.WriteInt(os, clothFoot_.Get());
            StreamUtil.WriteInt(os, p0_.Get());
            StreamUtil.WriteInt(os, p1_.Get());
            StreamUtil.WriteInt(os, p2_.Get());
            StreamUtil.WriteInt(os, p3_.Get());
            StreamUtil.WriteLong(os, be_join_date_.Get());
            StreamUtil.WriteLong(os, be_battle_date_.Get());
            StreamUtil.WriteInt(os, get_be_join_date_.Get());
            StreamUtil.WriteInt(os, get_be_battle_date_.Get());
            StreamUtil.WriteInt(os, flag_.Get());
        }
        /// <summary>
        /// Reads the fields in the exact order Serialize writes them. Reading in any other order
        /// would put values into the wrong fields or misread the stream.
        /// </summary>
        public void Deserialize(java.io.InputStream stream) {
            friendId_ = new SecureString(StreamUtil.ReadString(stream));
            state_ = new SecureInt(StreamUtil.ReadInt(stream));
            minute_ = new SecureInt(StreamUtil.ReadInt(stream));
            updated_ = new SecureInt(StreamUtil.ReadInt(stream));
            name_ = new SecureString(StreamUtil.ReadString(stream));
            rank_ = new SecureInt(StreamUtil.ReadInt(stream));
            gender_ = new SecureInt(StreamUtil.ReadInt(stream));
            kosei_ = new SecureInt(StreamUtil.ReadInt(stream));
            syumi_ = new SecureInt(StreamUtil.ReadInt(stream));
            equip0_ = new SecureInt(StreamUtil.ReadInt(stream));
            equip1_ = new SecureInt(StreamUtil.ReadInt(stream));
            equip2_ = new SecureInt(StreamUtil.ReadInt(stream));
            equip3_ = new SecureInt(StreamUtil.ReadInt(stream));
            equip0_level_ = new SecureInt(StreamUtil.ReadInt(stream));
            equip0_skill_ = new SecureInt(StreamUtil.ReadInt(stream));
            equip0_kaizou_lv_ = new SecureInt(StreamUtil.ReadInt(stream));
            equip0_kaizou_ = new SecureString(StreamUtil.ReadString(stream));
            clothHair_ = new SecureInt(StreamUtil.ReadInt(stream));
            clothBody_ = new SecureInt(StreamUtil.ReadInt(stream));
            clothFoot_ = new SecureInt(StreamUtil.ReadInt(stream));
            p0_ = new SecureInt(StreamUtil.ReadInt(stream));
            p1_ = new SecureInt(StreamUtil.ReadInt(stream));
            p2_ = new SecureInt(StreamUtil.ReadInt(stream));
            p3_ = new SecureInt(StreamUtil.ReadInt(stream));
            be_join_date_ = new SecureLong(StreamUtil.ReadLong(stream));
            be_battle_date_ = new SecureLong(StreamUtil.ReadLong(stream));
            get_be_join_date_ = new SecureInt(StreamUtil.ReadInt(stream));
            get_be_battle_date_ = new SecureInt(StreamUtil.ReadInt(stream));
            flag_ = new SecureInt(StreamUtil.ReadInt(stream));
        }
        /// <summary>
        /// Replaces the profile fields, but state_, minute_ and updated_ keep their current values.
        /// The caller's flag is the new flag_, plus any bonus bits derived below. Bits already in
        /// flag_ are not kept.
        /// </summary>
        public void Set(string friendId, string name, int rank, int gender, int kosei, int syumi, int equip0, int equip1, int equip2, int equip3, int equip0_level, int equip0_skill, int equip0_kaizou_lv, string equip0_kaizou, int cloth0, int cloth1, int cloth2, int p0, int p1, int p2, int p3, long be_join_date, long be_battle_date, int get_be_join_date, int get_be_battle_date, int flag) {
            friendId_ = SecureString.ValueOf(friendId);
            // The name arrives URL-encoded. It is decoded and then given the trailing "\b" marker.
            name_ = new SecureString(java.net.URLDecoder.Decode(name));
            if (!name_.EndsWith("\b")) {
                name_ = SecureString.ValueOf(name_ + "\b");
            }
            rank_ = new SecureInt(rank);
            gender_ = new SecureInt(gender);
            kosei_ = new SecureInt(kosei);
            syumi_ = new SecureInt(syumi);
            equip0_ = new SecureInt(equip0);
            equip1_ = new SecureInt(equip1);
            equip2_ = new SecureInt(equip2);
            equip3_ = new SecureInt(equip3);
            equip0_level_ = new SecureInt(equip0_level);
            equip0_skill_ = new SecureInt(equip0_skill);
            equip0_kaizou_lv_ = new SecureInt(equip0_kaizou_lv);
            equip0_kaizou_ = SecureString.ValueOf(equip0_kaizou);
            clothHair_ = new SecureInt(cloth0);
            clothBody_ = new SecureInt(cloth1);
            clothFoot_ = new SecureInt(cloth2);
            p0_ = new SecureInt(p0);
            p1_ = new SecureInt(p1);
            p2_ = new SecureInt(p2);
            p3_ = new SecureInt(p3);
            get_be_join_date_ = new SecureInt(get_be_join_date);
            get_be_battle_date_ = new SecureInt(get_be_battle_date);
            // Compares the incoming date with the stored one, so this check must run before
            // be_join_date_ is overwritten. For example, with a stored 100, an incoming 200 and
            // get_be_join_date 0, bit FLAG_BONUS_JOIN (4) is turned on. An incoming 100 adds no
            // bit. An incoming 0 resets the stored date to 0.
            if (be_join_date != 0) {
                if (get_be_join_date == 0 && be_join_date != be_join_date_.Get()) flag = BitUtil.On(flag, FLAG_BONUS_JOIN);
                be_join_date_ = new SecureLong(be_join_date);
            } else be_join_date_ = new SecureLong(0);
            // Same rule for battle dates, setting FLAG_BONUS_BATTLE (8). With both bonuses and a
            // caller flag of 0, flag_ becomes 12.
            if (be_battle_date != 0) {
                if (get_be_battle_date == 0 && be_battle_date != be_battle_date_.Get()) flag = BitUtil.On(flag, FLAG_BONUS_BATTLE);
                be_battle_date_ = new SecureLong(be_battle_date);
            } else be_battle_date_ = new SecureLong(0);
            flag_ = new SecureInt(flag);
            // Drops the cached Human so that GetHuman copies the new values instead of returning
            // the old object.
            if (_human != null) _human = null;
            _human = GetHuman();
        }
        /// <summary>
        /// Returns the cached Human if there is one. Otherwise it looks for a Human in
        /// AppData.humans_ whose bound friend has the same id, creating a new one when none
        /// matches. It then binds this Friend to it and overwrites its appearance, equipment and
        /// params.
        /// </summary>
        public Human GetHuman() {
            if (_human != null) {
                return _human;
            }
            AppData appData = AppData.GetInstance();
            Human human = null;
            for (int i = 0; i < appData.humans_.Size(); i++) {
                Human tmp = appData.humans_.ElementAt(i);
                // Humans not bound to any friend cannot match, so they are skipped.
                if (tmp.friend_ == null) continue;
                if (tmp.friend_.friendId_.Get().CompareTo(friendId_.Get()) == 0) {
                    human = tmp;
                    break;
                }
            }
            if (human == null) human = new Human(1, 10);
            human.friend_ = this;
            human.clothHair_ = clothHair_.Get();
            human.clothBody_ = clothBody_.Get();
            human.clothFoot_ = clothFoot_.Get();
            human.gender_ = gender_.Get();
            human.kosei_ = kosei_.Get();
            human.syumi_ = syumi_.Get();
            // An id of -1 leaves that slot as it already is on the Human. Ids are indexes into
            // equipData_. Only slot 0 also copies a level; the other slots keep whatever level
            // game.Equip gives them.
            if (equip0_.Get() != -1) {
                human.equip_[0] = new game.Equip(AppData.GetInstance().equipData_[equip0_.Get()]);
                human.equip_[0].level_ = equip0_level_.Get();
            }
            if (equip1_.Get() != -1) human.equip_[1] = new game.Equip(AppData.GetInstance().equipData_[equip1_.Get()]);
            if (equip2_.Get() != -1) human.equip_[2] = new game.Equip(AppData.GetInstance().equipData_[equip2_.Get()]);
            if (equip3_.Get() != -1) human.equip_[3] = new game.Equip(AppData.GetInstance().equipData_[equip3_.Get()]);
            human.param0_ = p0_.Get();
            human.param1_ = p1_.Get();
            human.param2_ = p2_.Get();
            human.param3_ = p3_.Get();
            // Cached, so later calls return the same Human until Set clears it.
            _human = human;
            return human;
        }
        /// <summary>
        /// Looks the id up in the MyFriend singleton. Nothing on this instance is used.
        /// </summary>
        public Friend GetFriend(string friendid) {
            return MyFriend.GetInstance().GetFriend(friendid);
        }
    }
}
