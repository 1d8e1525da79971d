/*
 * Describes one skill loaded from a tab-separated row, with its effects packed as bits in a 64-bit
 * type mask. GetValueType walks groups of those bits in a fixed priority order to choose how
 * value_ should be shown, and GetValueText turns that choice into a signed string. CheckTypeFlag
 * is the single bit test the rest goes through, in instance form against typeFlag_ or static form
 * against any mask.
 */
using System;
using java.io;
using java.lang;
using java.util;
using kairo.unity.util;
using main;

namespace data
{
	public class SkillData : BaseData
	{
		public SkillData()
		{
		}

		/// <summary>
		/// Load reads its own id from the first column, so the id passed here is replaced by the
		/// row's value.
		/// </summary>
		public SkillData(int id, string src)
		{
			this.id_ = id;
			this.Load(src);
		}

		public void NewGame()
		{
		}

		public void Load(string src)
		{
			if (SkillData.apdat_ == null)
			{
				SkillData.apdat_ = AppData.GetInstance();
			}
			// Twelve columns are read in order; typeFlag_ is parsed as a long because several type
			// bits lie above bit 31.
			int num = 0;
			string[] array = StringUtil.Split(src, "\t");
			this.id_ = JInteger.ParseInt(array[num++]);
			this.name_ = array[num++];
			this.typeFlag_ = JLong.ParseLong(array[num++]);
			this.element_ = JInteger.ParseInt(array[num++]);
			this.value_ = JInteger.ParseInt(array[num++]);
			this.keizokuFrame_ = JInteger.ParseInt(array[num++]);
			this.seikou_ = JInteger.ParseInt(array[num++]);
			this.bodySeb_ = JInteger.ParseInt(array[num++]);
			this.effectSeb_ = JInteger.ParseInt(array[num++]);
			this.backSeb_ = JInteger.ParseInt(array[num++]);
			this.frontSeb_ = JInteger.ParseInt(array[num++]);
			this.flag_ = JInteger.ParseInt(array[num++]);
		}

		public void Serialize(OutputStream os)
		{
		}

		public void Deserialize(InputStream stream)
		{
		}

		public int GetKeizokuNum()
		{
			return this.keizokuFrame_;
		}

		/// <summary>
		/// The result depends on GetValueType: none gives an empty string, and the other kinds
		/// prefix "+" only when value_ is positive, so 15 becomes "+15" while -5 keeps its own
		/// minus and 0 stays "0". The percent kind appends a percent sign, the frame kind passes
		/// its template through Language.LT before substitution, and the plain kind shows the bare
		/// signed number.
		/// </summary>
		public string GetValueText()
		{
			string text = string.Empty;
			if (this.GetValueType() == 0)
			{
				return text;
			}
			if (this.GetValueType() == 1)
			{
				string text2 = string.Empty;
				if (this.value_ > 0)
				{
					text2 = "+";
				}
				// For example, a value_ of 20 yields "+20%".
				return StringUtil.Replace("<0>%", text2 + this.value_);
			}
			if (this.GetValueType() == 2)
			{
				string text3 = string.Empty;
				if (this.value_ > 0)
				{
					text3 = "+";
				}
				return StringUtil.Replace(Language.LT("<0>ﾌﾚｰﾑ", string.Empty), text3 + this.value_);
			}
			if (this.GetValueType() == 3)
			{
				string text4 = string.Empty;
				if (this.value_ > 0)
				{
					text4 = "+";
				}
				return StringUtil.Replace("<0>", text4 + this.value_);
			}
			return text;
		}

		/// <summary>
		/// Groups are checked top to bottom, and the first group with any set bit decides. A mask
		/// holding both DAMAGE and ITEMDROP_UP (1025) returns 0, because the damage group is tested
		/// first. A mask matching no group, such as only PINCH_KOUGEKI_UP, also returns 0. Results
		/// line up with the VALUE_TYPE_ constants.
		/// </summary>
		public int GetValueType()
		{
			int num = 0;
			if (this.CheckTypeFlag(SkillData.TYPEFLAG_DAMAGE) || this.CheckTypeFlag(SkillData.TYPEFLAG_PIYOPIYO) || this.CheckTypeFlag(SkillData.TYPEFLAG_DOKU) || this.CheckTypeFlag(SkillData.TYPEFLAG_KOUGEKI_DOWN) || this.CheckTypeFlag(SkillData.TYPEFLAG_BOUGYO_DOWN) || this.CheckTypeFlag(SkillData.TYPEFLAG_TEKI_HIKITSUKERU) || this.CheckTypeFlag(SkillData.TYPEFLAG_ZENTAI_KOUGEKI) || this.CheckTypeFlag(SkillData.TYPEFLAG_SPEED_DOWN) || this.CheckTypeFlag(SkillData.TYPEFLAG_NUSUMU) || this.CheckTypeFlag(SkillData.TYPEFLAG_MUTEKI))
			{
				num = 0;
			}
			else if (this.CheckTypeFlag(SkillData.TYPEFLAG_ITEMDROP_UP))
			{
				num = 1;
			}
			else if (this.CheckTypeFlag(SkillData.TYPEFLAG_SPEED_POWER_UP) || this.CheckTypeFlag(SkillData.TYPEFLAG_SPEED_HENSHIN_UP) || this.CheckTypeFlag(SkillData.TYPEFLAG_SPEED_SKILL_UP))
			{
				num = 3;
			}
			else if (this.CheckTypeFlag(SkillData.TYPEFLAG_DOKU_KAIHI) || this.CheckTypeFlag(SkillData.TYPEFLAG_PIYOPIYO_KAiHI))
			{
				num = 1;
			}
			else if (this.CheckTypeFlag(SkillData.TYPEFLAG_GATTAI_GAUGE_UP))
			{
				num = 0;
			}
			else if (this.CheckTypeFlag(SkillData.TYPEFLAG_YUUJYOU_POINT_UP) || this.CheckTypeFlag(SkillData.TYPEFLAG_EXP_UP) || this.CheckTypeFlag(SkillData.TYPEFLAG_MONEY_UP) || this.CheckTypeFlag(SkillData.TYPEFLAG_KAIHI_UP) || this.CheckTypeFlag(SkillData.TYPEFLAG_HP_ZDIOU_KAIHUKU) || this.CheckTypeFlag(SkillData.TYPEFLAG_ZOKUSEI_DAMAGE_DOWN) || this.CheckTypeFlag(SkillData.TYPEFLAG_KAIHUKU_SOKUDO_UP) || this.CheckTypeFlag(SkillData.TYPEFLAG_SYOUHIN_SOKUDO_UP))
			{
				num = 1;
			}
			else if (this.CheckTypeFlag(SkillData.TYPEFLAG_TAIHOU_DAMAGE_UP) || this.CheckTypeFlag(SkillData.TYPEFLAG_KOUGEKI_UP) || this.CheckTypeFlag(SkillData.TYPEFLAG_BOUGYO_UP))
			{
				num = 3;
			}
			else if (this.CheckTypeFlag(SkillData.TYPEFLAG_SCORE_UP))
			{
				num = 1;
			}
			return num;
		}

		public bool CheckTypeFlag(long type)
		{
			return SkillData.CheckTypeFlag(this.typeFlag_, type);
		}

		/// <summary>
		/// True when any bit of type is also set in typeflag, so passing several flags OR-ed
		/// together asks whether at least one is present, and a type of 0 is always false.
		/// </summary>
		public static bool CheckTypeFlag(long typeflag, long type)
		{
			return (typeflag & type) != 0L;
		}

		public static AppData apdat_;

		public string name_;

		/// <summary>
		/// Bit mask built from the TYPEFLAG_ constants; each constant is a single power of two, so
		/// several effects can coexist.
		/// </summary>
		public long typeFlag_;

		public int element_;

		public int value_;

		public int keizokuFrame_;

		public int seikou_;

		public int bodySeb_;

		public int effectSeb_;

		public int backSeb_;

		public int frontSeb_;

		public const long TYPEFLAG_DAMAGE = 1L;

		public const long TYPEFLAG_PIYOPIYO = 2L;

		public const long TYPEFLAG_DOKU = 4L;

		public const long TYPEFLAG_KOUGEKI_DOWN = 8L;

		public const long TYPEFLAG_BOUGYO_DOWN = 16L;

		public const long TYPEFLAG_TEKI_HIKITSUKERU = 32L;

		public const long TYPEFLAG_ZENTAI_KOUGEKI = 64L;

		public const long TYPEFLAG_SPEED_DOWN = 128L;

		public const long TYPEFLAG_NUSUMU = 256L;

		public const long TYPEFLAG_MUTEKI = 512L;

		public const long TYPEFLAG_ITEMDROP_UP = 1024L;

		public const long TYPEFLAG_SPEED_POWER_UP = 2048L;

		public const long TYPEFLAG_SPEED_HENSHIN_UP = 4096L;

		public const long TYPEFLAG_SPEED_SKILL_UP = 8192L;

		public const long TYPEFLAG_DOKU_KAIHI = 16384L;

		public const long TYPEFLAG_PIYOPIYO_KAiHI = 32768L;

		public const long TYPEFLAG_GATTAI_GAUGE_UP = 65536L;

		public const long TYPEFLAG_YUUJYOU_POINT_UP = 131072L;

		public const long TYPEFLAG_EXP_UP = 262144L;

		public const long TYPEFLAG_MONEY_UP = 524288L;

		public const long TYPEFLAG_KAIHI_UP = 1048576L;

		public const long TYPEFLAG_HP_ZDIOU_KAIHUKU = 2097152L;

		public const long TYPEFLAG_ZOKUSEI_DAMAGE_DOWN = 4194304L;

		public const long TYPEFLAG_KAIHUKU_SOKUDO_UP = 16777216L;

		public const long TYPEFLAG_SYOUHIN_SOKUDO_UP = 33554432L;

		public const long TYPEFLAG_TAIHOU_DAMAGE_UP = 67108864L;

		public const long TYPEFLAG_KOUGEKI_UP = 134217728L;

		public const long TYPEFLAG_BOUGYO_UP = 268435456L;

		public const long TYPEFLAG_SCORE_UP = 536870912L;

		public const long TYPEFLAG_PINCH_KOUGEKI_UP = 1073741824L;

		/// <summary>
		/// Values from 2147483648 upward exceed the int range, which is why the mask and these
		/// constants are long.
		/// </summary>
		public const long TYPEFLAG_PINCH_BOUGYO_UP = 2147483648L;

		public const long TYPEFLAG_KAIZOU_HP_UP = 4294967296L;

		public const long TYPEFLAG_KAIZOU_KOUGEKI_UP = 8589934592L;

		public const long TYPEFLAG_KAIZOU_BOUGYO_UP = 17179869184L;

		public const long TYPEFLAG_KAIZOU_NINKI_UP = 34359738368L;

		public const long TYPEFLAG_KAIZOU_CRITICAL_UP = 68719476736L;

		public const long TYPEFLAG_KAIHUKU = 274877906944L;

		/// <summary>
		/// Bits for the inherited flag_ field, tested separately from typeFlag_.
		/// </summary>
		public const int FLAG_ALL = 1;

		public const int FLAG_ENEMY = 2;

		public const int FLAG_EFFECT_HIWOHAKU = 4;

		public const int FLAG_BATTLE_SKILL = 8;

		public const int FLAG_NG_ENEMY = 16;

		public const int FLAG_BATTLE_HOJO_SKILL = 32;

		public const int ID_MUTEKI = 0;

		public const int ID_NYUURYOKUCHI_KOUGEKI_UP = 1;

		public const int ID_NYUURYOKUCHI_BOUGYO_UP = 2;

		public const int ID_ITEMDROP_UP = 3;

		/// <summary>
		/// Return codes of GetValueType, which GetValueText uses to choose its formatting.
		/// </summary>
		public const int VALUE_TYPE_NONE = 0;

		public const int VALUE_TYPE_PERCENT = 1;

		public const int VALUE_TYPE_FRAME = 2;

		public const int VALUE_TYPE_VALUE = 3;
	}
}
