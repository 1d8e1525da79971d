/*
 * Parses event definitions from tab-separated lines into an id, a type and two compiled scripts,
 * one of conditions and one of actions. It also offers static helpers shared by other data
 * classes. ReadScript turns the text form of a script into rows of integers and is also called by
 * the item, lottery and base-equipment loaders. CheckScript and Search query the parsed results,
 * and a separate newline-split string table is kept in a static field for all events.
 */
using UnityEngine;
using kairo.unity.util;
using java.lang;
using main;
using form;

namespace data
{
    public class EventData : BaseData
    {
        //TYPE
        public const int TERM_NG = 0;
        /// <summary>
        /// Condition codes; the numbering has gaps, for example no 12, 24 or 28 is defined here.
        /// </summary>
        public const int TERM_MONEY = 1;
        public const int TERM_EVENT = 2;
        public const int TERM_YEAR = 3;
        public const int TERM_MONTH = 4;
        public const int TERM_WEEK = 5;
        public const int TERM_DAY = 6;
        public const int TERM_HOUR = 7;
        public const int TERM_DATE = 8;
        public const int TERM_MONTH_DAY = 9;
        public const int TERM_DAY_OF_WEEK = 10;
        public const int TERM_DAY_OF_HOUR = 11;
        public const int TERM_BUILD_NUM = 13;
        public const int TERM_PURCHASE = 14;
        public const int TERM_CHIP_NUM = 15;
        public const int TERM_RESEARCH_POINT = 16;
        public const int TERM_TICKET = 17;
        public const int TERM_RESIDENT_NUM = 18;
        public const int TERM_CHIP_FIND_NUM = 19;
        public const int TERM_ITEM_FIND_NUM = 20;
        public const int TERM_MONEY_UNDER = 21;
        public const int TERM_RESEARCH_POINT_UNDER = 22;
        public const int TERM_TICKET_UNDER = 23;
        public const int TERM_STAGE_CLEAR = 25;
        public const int TERM_MAIN_GAMEN = 26;
        public const int TERM_COMPANY_FINISH = 27;
        public const int TERM_FRIEND_CUSTOMER_NUM = 29;
        public const int TERM_RANK = 30;
        public const int TERM_SUIT_NUM = 31;
        public const int TERM_KILL_ENEMY_NUM = 32;
        public const int TERM_SYOUTAI_FRIEND_TOTAL = 33;
        public const int TERM_ZISSEKI_CLEAR = 34;
        public const int TERM_SYUUKAKU_NUM = 35;
        public const int TERM_KOGAISYA_NUM = 36;
        public const int TERM_SOUBI_KAIHATSU_OK_NUM = 37;
        public const int TERM_ALREADY_BUILD = 38;
        public const int TERM_STAGE_CLEAR_HARD = 39;
        public const int TERM_STAGE_CLEAR_VERY_HARD = 40;
        public const int TERM_RESIDENT_NUM_FRIEND = 41;
        public const int TERM_SYOUHIN = 42;
        public const int TERM_KICHI_SOUBI_LEVEL = 43;

        //EXEC
        public const int SCR_MONEY = 0;
        /// <summary>
        /// Action codes, likewise not contiguous: 14, 21 and others have no constant here.
        /// </summary>
        public const int SCR_EVENT = 1;
        public const int SCR_TALK = 2;
        public const int SCR_NEWS = 3;
        public const int SCR_EVTMSG = 4;
        public const int SCR_DELAY = 5;
        public const int SCR_WAIT = 6;
        public const int SCR_RESEARCH_POINT = 7;
        public const int SCR_TICKET = 8;
        public const int SCR_ITEM = 9;
        public const int SCR_FIND_CHIP = 10;
        public const int SCR_ITEM_PURCHASE_OK = 11;
        public const int SCR_FIND_CHARACTER = 12;
        public const int SCR_EXEC_ENLARGE = 13;
        public const int SCR_EXEC_ITEM_LEVELUP = 15;
        public const int SCR_TALK_CHARACTER = 15;
        public const int SCR_BGM = 16;
        public const int SCR_STAGE_WIDTH = 17;
        public const int SCR_ADD_ENEMY = 18;
        public const int SCR_EQUIP = 19;
        public const int SCR_EQUIP_DEVELOP_OK = 20;
        public const int SCR_NEW_HERO = 22;
        public const int SCR_MENU_KICHI = 23;
        public const int SCR_MENU_KICHI_KENNKYUU = 24;
        public const int SCR_MENU_KICHI_PATROL = 26;
        public const int SCR_MENU_KICHI_HENSHIN = 27;
        public const int SCR_MENU_KICHI_KIGYOU = 28;
        public const int SCR_MENU_KICHI_SOUBI = 29;
        public const int SCR_MENU_RESIDENT = 31;
        public const int SCR_MENU_SHOP_ITEM = 33;
        public const int SCR_MENU_SHOP_GATYA = 34;
        public const int SCR_SOZAI = 38;
        public const int SCR_SYOUHIN = 39;
        public const int SCR_TALK_ENEMY = 40;
        public const int SCR_KICHI_EQUIP = 41;
        public const int SCR_HAZIMETE_FRIEND = 42;

        public int type_;
        /// <summary>
        /// Each row is one command of integers as produced by ReadScript; CheckScript treats the
        /// first integer of a row as its command id.
        /// </summary>
        public int[][] termsScript_;
        public int[][] execsScript_;

        //static
        public static string[] stringTable_;

        //========= 初期化 =========
        //新規時／ロード時　初期化関数 ( コンストラクタ )
        public EventData()
        {
        }

        //行程指定文字列　結果 読み込み用 ( コンストラクタ )
        public EventData(string src)
        {
            Load(src);
        }

        //行程指定文字列を結果 　結果 読み込み用
        public void Load(string src)
        {
            int count = 0;
            // Reads four fields in order: id, type, condition script, action script; no flag field
            // is read here.
            string[] buff = StringUtil.Split(src, "\t");

            id_ = JInteger.ParseInt(buff[count++]);
            type_ = JInteger.ParseInt(buff[count++]);
            termsScript_ = ReadScript(buff[count++]);
            execsScript_ = ReadScript(buff[count++]);
        }

        //スクリプト読み込み
        public static int[][] ReadScript(string source)
        {
            // Null or empty text gives an empty array rather than null, so callers can loop over
            // Length without a null check.
            if (source == null || StringEx.Length(source) == 0)
            {
                return new int[0][];
            }

            // Commands are separated by '&' and values within a command by ','; for example
            // "1,100&5,30" becomes {{1,100},{5,30}}, and rows may differ in length.
            string[] buff = StringUtil.Split(source, "&");
            int[][] script = new int[buff.Length][];

            int[] scrBuff;

            for (int i = 0; i < buff.Length; i++)
            {
                string[] pText = StringUtil.Split(buff[i], ",");

                script[i] = new int[pText.Length];
                scrBuff = script[i];
                for (int j = 0; j < pText.Length; j++)
                {
                    // Every token goes through JInteger.ParseInt; none is skipped, trimmed or
                    // defaulted here.
                    scrBuff[j] = JInteger.ParseInt(pText[j]);
                }
            }
            return script;
        }

        /*Check script*/
        public static bool CheckScript(int[][] script, int scrId)
        {
            // Returns true as soon as any command's first integer equals scrId, so only the
            // command id is compared and its arguments are ignored.
            for (int i = 0; i < script.Length; i++)
            {
                if (script[i][0] == scrId)
                {
                    return true;
                }
            }
            return false;
        }

        //イベント検索
        public static int Search(EventData[] events, int id)
        {
            // Linear scan returning the index of the first event whose id_ matches, or -1 when
            // none does; every slot is dereferenced, so the array must hold no nulls.
            for (int i = 0; i < events.Length; ++i)
            {
                if (events[i].id_ == id)
                {
                    return i;
                }
            }
            return -1;
        }

        //文字列テーブル読み込み
        public static void LoadStringTable(string src)
        {
            // Replaces the whole static table on each call; entries are the lines of src in order.
            stringTable_ = StringUtil.Split(src, "\n");
        }
    }
}
