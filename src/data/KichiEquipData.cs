/*
 * Represents one piece of base equipment: a definition parsed from a tab-separated line, plus
 * saved progress such as level, experience, an effect frame counter and a combination-move point
 * total. Effect strength and effect duration are interpolated linearly from the level, between
 * their minimum and maximum values. AddExp advances at most one level per call using the exps_
 * table, and Update counts the effect frame down. NewGame and Deserialize set the progress fields,
 * and Serialize writes them in the order Deserialize reads them.
 */
using UnityEngine;
using kairo.unity.util;
using java.lang;
using java.io;
using main;
using form;
using system.friend;

namespace data
{
    public class KichiEquipData : BaseData
    {
        public static AppData apdat_;

        /// <summary>
        /// Raw name that may contain a "&lt;team&gt;" placeholder; read through GetName.
        /// </summary>
        private string name_;
        public int icon_;
        public string explain_;
        public int levelLimit_;
        public int cost_;
        public int valueMin_;
        public int valueMax_;
        public int unitType_;
        /// <summary>
        /// Suffix text indexed by unitType_, matching the UNITTYPE_ constants 0 to 3.
        /// </summary>
        public static readonly string[] UNITTYPE_TEXT = new string[]{"", "%", "秒", ""};
        public int frameMin_;
        public int frameMax_;
        public string header_;
        public int skill_;
        /// <summary>
        /// Experience needed per level: exps_[level - 1] is the amount required to leave that
        /// level.
        /// </summary>
        public int[] exps_;
        public int[][] findTermScript_;
        public int[][] execScript_;
        public const int STATE_UNFINDED = 0;
        public const int STATE_FINDED = 1;
        public int state_;
        public bool new_;
        public const int FLAG_INIT_FIND = 1;
        public const int FLAG_GATTAI_WAZA = 2;
        public const int FLAG_NIGERU = 4;
        public const int FLAG_HENSHIN = 8;
        public const int FLAG_DOKU_KAIHUKU = 16;
        public const int FLAG_PIYOPIYO_KAIHUKU = 32;
        public const int FLAG_KAIHUKU = 64;
        public const int FLAG_KOUGEKI_UP = 128;
        public const int FLAG_BOUGYO_UP = 256;
        public const int FLAG_HUKKATSU = 512;
        public const int FLAG_MUTEKI = 1024;
        public const int FLAG_ITEMDROP_UP = 2048;
        public const int FLAG_SPEED_POWER_UP = 4096;
        public const int FLAG_SPEED_HENSHIN_UP = 8192;
        public const int FLAG_SPEED_SKILL_UP = 16384;
        public const int FLAG_ROBOT = 32768;
        public const int FLAG_ROULETTE = 65536;
        public const int ID_GATTAI_WAZA_A = 0;
        public const int ID_GATTAI_WAZA_B = 1;
        public const int ID_ROBOT = 2;
        public const int ID_KAIHUKU = 3;
        public const int ID_HENSHIN_SOKUDO_UP = 21;
        public const int ID_SKILL_SOKUDO_UP = 22;
        public int level_;
        public int exp_;
        /// <summary>
        /// Starts at -1; Update counts down only values above zero, so both 0 and -1 stay
        /// unchanged.
        /// </summary>
        public int effFrame_ = -1;
        /// <summary>
        /// Starts at -1 and is raised by AddGattaiPoint, capped at GATTAI_WAZA_MAX.
        /// </summary>
        public int gattaiWazaPoint_ = -1;
        public const int UNITTYPE_NONE = 0;
        public const int UNITTYPE_RATING = 1;
        public const int UNITTYPE_FRAME = 2;
        public const int UNITTYPE_VALUE = 3;
        public const int STAGE_COMMAND_GATTAI_W = 70;
        public const int STAGE_COMMAND_W = 36;
        public const int STAGE_COMMAND_H = 36;
        public const int GATTAI_WAZA_MAX = 300;

        //========= 初期化 =========
        //新規時／ロード時　初期化関数 ( コンストラクタ )
        public KichiEquipData()
        {
        }

        //行程指定文字列　結果 読み込み用 ( コンストラクタ )
        public KichiEquipData(int id, string src)
        {
            id_ = id;

            Load(src);
        }

        //============================
        // 新規ゲーム時の初期化
        //============================
        public void NewGame()
        {
            // The literals 0 and 1 here equal STATE_UNFINDED, STATE_FINDED and FLAG_INIT_FIND;
            // initially found entries are not marked new, and all others are.
            ChangeState(0);
            new_ = true;
            if (Check(1))
            {
                ChangeState(1);
                new_ = false;
            }
            // Every entry restarts at level 1.
            level_ = 1;
        }

        //行程指定文字列を結果 　結果 読み込み用
        public void Load(string src)
        {
            if (apdat_ == null)
            {
                apdat_ = AppData.GetInstance();
            }
            int count = 0;
            string[] buff = StringUtil.Split(src, "\t");

            id_ = JInteger.ParseInt(buff[count++]);
            name_ = buff[count++];
            icon_ = JInteger.ParseInt(buff[count++]);
            explain_ = buff[count++];
            // Column order matters: cost comes before the level limit in the data line.
            cost_ = JInteger.ParseInt(buff[count++]);
            levelLimit_ = JInteger.ParseInt(buff[count++]);
            valueMin_ = JInteger.ParseInt(buff[count++]);
            valueMax_ = JInteger.ParseInt(buff[count++]);
            unitType_ = JInteger.ParseInt(buff[count++]);
            frameMin_ = JInteger.ParseInt(buff[count++]);
            frameMax_ = JInteger.ParseInt(buff[count++]);
            header_ = buff[count++];
            skill_ = JInteger.ParseInt(buff[count++]);
            exps_ = AppData.GetIntArray(buff[count++]);
            findTermScript_ = EventData.ReadScript(buff[count++]);
            execScript_ = EventData.ReadScript(buff[count++]);
            flag_ = JInteger.ParseInt(buff[count++]);
        }

        //============================
        // ステート遷移
        //============================
        public void ChangeState(int state)
        {
            state_ = state;
        }

        //============================
        // シリアライズ（セーブ用）
        //============================
        public void Serialize(OutputStream os)
        {
            // Write order must match Deserialize: byte state, bool new flag, then four ints for
            // level, exp, effect frame and point total.
            StreamUtil.WriteByte(os, (sbyte)state_);
            StreamUtil.WriteBoolean(os, new_);
            StreamUtil.WriteInt(os, level_);
            StreamUtil.WriteInt(os, exp_);
            StreamUtil.WriteInt(os, effFrame_);
            StreamUtil.WriteInt(os, gattaiWazaPoint_);
        }

        //============================
        // デシリアライズ（ロード用）
        //============================
        public void Deserialize(InputStream stream)
        {
            state_ = StreamUtil.ReadByte(stream);
            new_ = StreamUtil.ReadBoolean(stream);
            level_ = StreamUtil.ReadInt(stream);
            exp_ = StreamUtil.ReadInt(stream);
            effFrame_ = StreamUtil.ReadInt(stream);
            gattaiWazaPoint_ = StreamUtil.ReadInt(stream);
        }

        //============================
        // 効果取得
        //============================
        public int GetKoukaValue()
        {
            return GetKoukaValue(level_);
        }
        public int GetKoukaValue(int level)
        {
            int valueMin = valueMin_;
            int valueMax = valueMax_;
            // With a level limit of 1 or less there is no range to interpolate, so the maximum
            // value is used.
            if (levelLimit_ <= 1)
            {
                return valueMax_;
            }

            // Step per level; for valueMin_ 10, valueMax_ 30 and levelLimit_ 5 the step is 5, so
            // level 3 gives 10 + 5 * 2 = 20.
            float rate = (valueMax - valueMin) / (levelLimit_ - 1);
            int value = valueMin + (int)(rate * (level - 1));
            // At or past the limit the result is pinned to the maximum, so levels above
            // levelLimit_ never exceed it.
            if (level >= levelLimit_)
            {
                value = valueMax;
            }
            return value;
        }

        //============================
        // 次のExpまでの値
        //============================
        public int GetNextExp()
        {
            return GetNextExp(level_);
        }
        public int GetNextExp(int level)
        {
            // Returns -1 once level reaches the table length, meaning no further threshold is
            // defined.
            if (level >= exps_.Length)
            {
                return -1;
            }
            return exps_[level - 1];
        }

        //============================
        // expを追加
        //============================
        public int AddExp(int add)
        {
            // At the level limit no experience is kept and 0 is returned.
            if (level_ >= levelLimit_)
            {
                return 0;
            }

            int next = GetNextExp(level_);
            // Not enough to level up: the experience is banked and nothing is left over.
            if (add + exp_ < next)
            {
                exp_ += add;
                return 0;
            }

            // Levels up once, resets exp_, and returns what remains after filling this level; with
            // exps_[0] 100, exp_ 30 and add 90 at level 1, level becomes 2 and 20 is returned for
            // the caller to apply again.
            level_++;
            int use = next - exp_;
            exp_ = 0;
            add -= use;
            return add;
        }

        //============================
        // 更新
        //============================
        public void Update()
        {
            if (effFrame_ > 0)
            {
                effFrame_--;
            }
        }

        //============================
        // 効果発動フレーム取得
        //============================
        public int GetKoukaFrame()
        {
            return GetKoukaFrame(level_);
        }
        public int GetKoukaFrame(int level)
        {
            int frameMin = frameMin_;
            int frameMax = frameMax_;

            // Unlike GetKoukaValue, a level limit of 1 or less yields the minimum frame count.
            if (levelLimit_ > 1)
            {
                // Same interpolation as GetKoukaValue: frameMin_ 60, frameMax_ 180 and levelLimit_
                // 4 give a step of 40, so level 2 returns 100.
                float rate = (frameMax - frameMin) / (levelLimit_ - 1);
                int frame = frameMin + (int)(rate * (level - 1));
                if (level >= levelLimit_)
                {
                    frame = frameMax;
                }
                return frame;
            }
            return frameMin;
        }

        //============================
        // 合体技ポイント加算
        //============================
        public void AddGattaiPoint(int add)
        {
            // The sum is limited to GATTAI_WAZA_MAX (300) through AppData.ClampMax.
            gattaiWazaPoint_ = AppData.ClampMax(gattaiWazaPoint_ + add, GATTAI_WAZA_MAX);
        }

        //============================
        // 名前取得
        //============================
        public string GetName()
        {
            // When the team name string from the friend save data is empty, an empty name is
            // returned rather than one with a bare placeholder.
            if (StringEx.Length(MyFriend.GetInstance().friSave_.strs[1].Get()) == 0)
            {
                return "";
            }
            // Otherwise the "<team>" placeholder in name_ is replaced by that team name.
            return StringUtil.Replace(name_, "<team>", MyFriend.GetInstance().friSave_.strs[1].Get());
        }
    }
}
