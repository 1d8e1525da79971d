/*
 * Constant key strings for stored game data, grouped under a StatusDB block and a TrustDB block.
 * Each constant's value is the key itself, and the Japanese trailing comment labels what the key
 * holds. Only the equip0 slot has its own level, skill and kaizou-level keys. Its kaizou key sits
 * apart, in the TrustDB group. The class holds nothing but constants, so it is never instantiated
 * or changed at run time.
 */
#define DEG

namespace game
{
    public class DBColumn
    {
        // StatusDB
        public const string T_GAMEDATA_KAIROCLUB = "kairoclub";                     // トロフィー
        public const string T_GAMEDATA_GETSUGAKU = "getsugaku";                     // 得られる会員数
        public const string T_GAMEDATA_RANK = "rank";                               // ランク
        public const string T_GAMEDATA_STAGEID = "stageid";                         // ステージのID
        public const string T_GAMEDATA_DIFFICULTY = "difficulty";                   // 難度
        public const string T_GAMEDATA_GENDER = "gender";                           // 性別
        public const string T_GAMEDATA_KOSEI = "kosei";                             // 個性
        public const string T_GAMEDATA_SYUMI = "syumi";                             // しゅ味
        public const string T_GAMEDATA_EQUIP0 = "equip0";                           // 装備0
        public const string T_GAMEDATA_EQUIP1 = "equip1";                           // 装備1
        public const string T_GAMEDATA_EQUIP2 = "equip2";                           // 装備2
        public const string T_GAMEDATA_EQUIP3 = "equip3";                           // 装備3
        /// <summary>
        /// Only slot 0 gets these extra level, skill and kaizou-level keys. The equip1 to equip3
        /// slots have just the single base key above.
        /// </summary>
        public const string T_GAMEDATA_EQUIP0_LEVEL = "equip0_level";               // 種族のLV
        public const string T_GAMEDATA_EQUIP0_SKILL = "equip0_skill";               // 種族のSKILL
        public const string T_GAMEDATA_EQUIP0_KAIZOU_LV = "equip0_kaizou_lv";       // 種族の改造レベル

        // TrustDB
        public const string T_GAMEDATA_EQUIP0_KAIZOU = "s0";
        public const string T_GAMEDATA_TEAM_NAME = "s1";
        public const string T_GAMEDATA_APPLI_NAME = "s2";

        public const string T_GAMEDATA_HAIR = "cloth0";                             // カスタム
        public const string T_GAMEDATA_BODY = "cloth1";                             // カスタム
        public const string T_GAMEDATA_FOOT = "cloth2";                             // カスタム

        public const string T_GAMEDATA_P0 = "p0";                                   // カスタム
        public const string T_GAMEDATA_P1 = "p1";                                   // カスタム
        public const string T_GAMEDATA_P2 = "p2";                                   // カスタム
        public const string T_GAMEDATA_P3 = "p3";                                   // カスタム

        public const string T_GAMEDATA_LOGIN_DAY_COUNT = "login_day_count";
        public const string T_GAMEDATA_VER = "ver";

        /// <summary>
        /// Unlike most keys above, this one has no label comment.
        /// </summary>
        public const string T_GAMEDATA_BAN = "ban";
    }
}
