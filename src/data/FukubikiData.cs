/*
 * Describes one lottery entry loaded from a tab-separated line, together with its saved per-game
 * state: whether it is found, and a count. NewGame resets the state from the FLAG_INIT_FIND bit,
 * and Serialize and Deserialize persist state_ and num_ in a fixed order. GetRestTime derives a
 * countdown from the first condition command. The static getters pick a specific entry out of
 * AppData's lottery table by type or flag, using the apdat_ reference that Load caches.
 */
using UnityEngine;
using kairo.unity.util;
using java.lang;
using java.io;
using main;
using form;
using system;

namespace data
{
    public class FukubikiData : BaseData
    {
        public static AppData apdat_;

        public string name_;
        public int type_;
        public int costType_;
        public int cost_;
        public int element_;
        public int rank_;
        public string explain_;
        public int[][] findTermScript_;
        public int[] ratio_;

        public const int STATE_UNFINDED = 0;
        public const int STATE_FINDED = 1;
        /// <summary>
        /// Holds STATE_UNFINDED or STATE_FINDED; saved as a short.
        /// </summary>
        public int state_;

        /// <summary>
        /// Bit flags tested through Check on flag_, so several may be set on one entry.
        /// </summary>
        public const int FLAG_INIT_FIND = 1;
        public const int FLAG_ROBOT = 2;
        public const int FLAG_ENEMY = 4;

        public const int TYPE_NORMAL = 0;
        public const int TYPE_RARE = 1;
        public const int TYPE_CHIPMODEL = 2;

        public const int COSTTYPE_FRIEND_POINT = 0;
        public const int COSTTYPE_TICKET = 1;

        /// <summary>
        /// Only Deserialize assigns it in this class; it is saved alongside state_.
        /// </summary>
        public int num_;

        //========= 初期化 =========
        //新規時／ロード時　初期化関数 ( コンストラクタ )
        public FukubikiData()
        {
        }

        //行程指定文字列　結果 読み込み用 ( コンストラクタ )
        public FukubikiData(int id, string src)
        {
            // Load reads id_ from the line as well, so the value stored here does not survive.
            id_ = id;

            Load(src); 
        }

        //============================
        // 新規ゲーム時の初期化
        //============================
        public void NewGame()
        {
            ChangeState(STATE_UNFINDED);
            // Entries flagged for initial discovery start as found; all others are reset to
            // unfound.
            if (Check(FLAG_INIT_FIND))
            {
                ChangeState(STATE_FINDED);
            }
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
            type_ = JInteger.ParseInt(buff[count++]);
            costType_ = JInteger.ParseInt(buff[count++]);
            cost_ = JInteger.ParseInt(buff[count++]);
            element_ = JInteger.ParseInt(buff[count++]);
            rank_ = JInteger.ParseInt(buff[count++]);
            explain_ = buff[count++];
            // Parsed with the shared event script format, so an empty column yields an empty
            // condition list.
            findTermScript_ = EventData.ReadScript(buff[count++]);
            ratio_ = AppData.GetIntArray(buff[count++]);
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
            // Write order must match Deserialize: a short for state_, then an int for num_.
            StreamUtil.WriteShort(os, (short)state_);

            StreamUtil.WriteInt(os, num_);
        }

        //============================
        // デシリアライズ（ロード用）
        //============================
        public void Deserialize(InputStream stream)
        {
            state_ = StreamUtil.ReadShort(stream);

            num_ = StreamUtil.ReadInt(stream);
        }

        //============================
        // 残り時間取得
        //============================
        public long GetRestTime()
        {
            if (findTermScript_.Length == 0)
            {
                return -1L;
            }

            // A countdown is returned only when the first condition's second value is 10; any
            // other condition, or none, yields -1.
            if (findTermScript_[0][1] == 10)
            {
                // Seconds left until midnight from the current clock; at 22:30:15 this gives h=1,
                // m=29, s=45, so 3600+1740+45 = 5385.
                int h = 23 - AppData.GetHour();

                int m = 59 - AppData.GetMinute();
                int s = 60 - AppData.GetSecond();

                return h * 60 * 60 + m * 60 + s;
            }

            return -1L;
        }

        //==========================
        // マップチップガチャ取得
        //==========================
        public static FukubikiData GetMapChipGatya()
        {
            // apdat_ is set only by Load, so these static getters need at least one entry loaded
            // first; each returns the first non-null match in table order, or null.
            for (int i = 0; i < apdat_.fukubikiData_.Length; ++i)
            {
                if (apdat_.fukubikiData_[i] == null)
                {
                    continue;
                }

                if (apdat_.fukubikiData_[i].type_ == TYPE_CHIPMODEL)
                {
                    return apdat_.fukubikiData_[i];
                }
            }
            return null;
        }

        //============================
        // ロボットガチャ取得
        //============================
        public static FukubikiData GetRobotGatya()
        {
            for (int i = 0; i < apdat_.fukubikiData_.Length; i++)
            {
                if (apdat_.fukubikiData_[i] == null)
                {
                    continue;
                }

                if (apdat_.fukubikiData_[i].Check(FLAG_ROBOT))
                {
                    return apdat_.fukubikiData_[i];
                }
            }
            return null;
        }

        //============================
        // スペシャルガチャ取得
        //============================
        public static FukubikiData GetSpecialGatya()
        {
            for (int i = 0; i < apdat_.fukubikiData_.Length; ++i)
            {
                if (apdat_.fukubikiData_[i] == null)
                {
                    continue;
                }

                if (apdat_.fukubikiData_[i].type_ == TYPE_RARE)
                {
                    return apdat_.fukubikiData_[i];
                }
            }

            return null;
        }
    }
}
