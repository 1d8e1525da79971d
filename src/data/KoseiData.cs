/*
 * Holds one trait definition parsed from a tab-separated line, with a found or unfound state and
 * four integer bonus parameters. NewGame sets the state from FLAG_INIT_FIND, and GetParamBonus
 * maps a parameter index to one of the four stored values. Serialize and Deserialize exist
 * alongside those of the other data classes but transfer no data, so they stay in step with each
 * other.
 */
using UnityEngine;
using kairo.unity.ui;
using kairo.unity.util;
using java.lang;
using java.io;
using main;
using form;

namespace data
{
    public class KoseiData : BaseData
    {
        public static AppData apdat_;

        public string name_;
        public string explain_;
        /// <summary>
        /// Bonus values for parameter indices 0 to 3, read in order from the data line and returned
        /// by GetParamBonus.
        /// </summary>
        public int param0_;
        public int param1_;
        public int param2_;
        public int param3_;

        public const int INIT_KOSEI = 0;

        public const int STATE_UNFINDED = 0;
        public const int STATE_FINDED = 1;
        public int state_;

        /// <summary>
        /// Bit flags tested via Check; FLAG_INIT_FIND is the only one used in this class.
        /// </summary>
        public const int FLAG_INIT_FIND = 1;
        public const int FLAG_ALL = 2;
        public const int FLAG_ISEI = 4;
        public const int FLAG_ZIBUN = 8;

        //========= 初期化 =========
        //新規時／ロード時　初期化関数 ( コンストラクタ )
        public KoseiData()
        {
        }

        //行程指定文字列　結果 読み込み用 ( コンストラクタ )
        public KoseiData(int id, string src)
        {
            id_ = id;

            Load(src);
        }

        //============================
        // 新規ゲーム時の初期化
        //============================
        public void NewGame()
        {
            ChangeState(STATE_UNFINDED);
            // Only entries with the initial-find bit start as found.
            if (Check(FLAG_INIT_FIND))
            {
                ChangeState(STATE_FINDED);
            }
        }

        //============================
        // ステート遷移
        //============================
        public void ChangeState(int state)
        {
            state_ = state;
        }

        //行程指定文字列を結果 　結果 読み込み用
        public void Load(string src)
        {
            if (apdat_ == null)
            {
                apdat_ = AppData.GetInstance();
            }
            int count = 0;
            // Eight fields in order: id, name, explanation, four parameters, flag.
            string[] buff = StringUtil.Split(src, "\t");

            id_ = JInteger.ParseInt(buff[count++]);
            name_ = buff[count++];
            explain_ = buff[count++];
            param0_ = JInteger.ParseInt(buff[count++]);
            param1_ = JInteger.ParseInt(buff[count++]);
            param2_ = JInteger.ParseInt(buff[count++]);
            param3_ = JInteger.ParseInt(buff[count++]);
            flag_ = JInteger.ParseInt(buff[count++]);
        }

        //============================
        // シリアライズ（セーブ用）
        //============================
        public void Serialize(OutputStream os)
        {
        }

        //============================
        // デシリアライズ（ロード用）
        //============================
        public void Deserialize(InputStream stream)
        {
        }

        //==================================
        // 指定パラメータのボーナス値取得
        //==================================
        public int GetParamBonus(int param)
        {
            // Any index outside 0 to 3 falls through and returns 0; for example, param 2 returns
            // param2_ and param 5 returns 0.
            int val = 0;
            if (param == 0)
            {
				val = (param0_);
            }
            else if (param == 1)
            {
				val = (param1_);
            }
			else if (param == 2)
            {
				val = (param2_);
            }
			else if (param == 3)
            {
				val = (param3_);
            }
            return val;
        }
    }
}
