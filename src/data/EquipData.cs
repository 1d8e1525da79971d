/*
 * Holds one equipment entry: master values parsed from a tab-separated row by Load, plus per-save
 * progress (found state, stars, experience, developed stats, friendship and remodel points,
 * remodel skill rows) that NewGame initializes and Serialize/Deserialize persist in a fixed field
 * order. Getters turn the master values into level-scaled stats, awakening level caps, speed frame
 * counts and skills. Drawing and lookups go through the shared AppData instance cached in apdat_.
 * The development scoring methods rate a personality/hobby pair against this equip's good and bad
 * values. Load must run before NewGame or Deserialize, since both read kaizouSkillSource_.
 */
using kairo.unity.ui;
using java.io;
using java.lang;
using java.util;
using kairo.unity.util;

namespace data
{
	public class EquipData : BaseData
	{
		/// <summary>
		/// Display names indexed by the TYPE_HENSIN..TYPE_ACCESSORY2 values of type_.
		/// </summary>
		public static readonly string[] TYPE_NAME = new[]
		                                             {
			"変身ｽｰﾂ",
			"乗り物",
			"帽子",
			"ｱｸｾｻﾘ"
		};

		public static readonly int[] TYPE_LIST_HENSHIN = new[]
		                                                 {
			0
		};

		public static readonly int[] TYPE_LIST_KYOUKA = new[]
		                                                {
			0,
			0,
			0
		};

		public static readonly int[] TYPE_LIST_KICHI = new[]
		                                               {
			0,
			1,
			2,
			3
		};

		public static readonly int[] TYPE_LIST_INDEX = new[]
		                                               {
			0,
			1,
			2,
			3
		};

		/// <summary>
		/// Shared AppData instance for every equip, fetched on the first Load and used by all
		/// drawing and lookup methods.
		/// </summary>
		public static main.AppData apdat_;

		public int sort_;
		public string name_;
		public int type_;
		public int rank_;
		public int element_;
		public int rare_;
		public int vehicle_;
		public int clothAccessory_;
		public int kichiExp_;
		public int kichiCost_;
		public int levelLimit_;
		public int levelSpan_;
		public int kyoukaPattern_;
		public int shinkaPattern_;
		public int kaihatsuExp_;
		public int kaihatsuKoseiGood_;
		public int kaihatsuKoseiBad_;
		public int kaihatsuSyumiGood_;
		public int kaihatsuSyumiBad_;
		public int initPara0_;
		public int initPara1_;
		public int initPara2_;
		public int initPara3_;
		public int maxPara0_;
		public int maxPara1_;
		public int maxPara2_;
		public int maxPara3_;
		public int speedPower_;
		public int speedHenshin_;
		public int speedSkill_;
		public int battleBodyImgId_;
		public int battleBodyScale_;
		public int battleBodyHead_;
		public int offX_;
		public int offY_;
		public int battleBodySize_;
		public int battleBodyEyeX_;
		public int battleBodyEyeY_;
		public int kyodaikaOffX_;
		public int kyodaikaOffY_;
		public int skill_;
		/// <summary>
		/// Remodel skill rows from the master data; columns 0, 1 and 2 are read as skill id, point
		/// cost and unlock star through the KAIZOU_SKILL_* indexes.
		/// </summary>
		public int[][] kaizouSkillSource_;
		public int enemyPoint_;
		public int escape_;
		public int critical_;
		public int expRatio_;
		public int moneyRatio_;
		public int takarabakoRatio_;
		public int[][] rareExecScript_;

		/// <summary>
		/// Bit values tested through Check against flag_, which Load reads from the row's last
		/// column.
		/// </summary>
		public const int FLAG_INIT = 1;

		public const int FLAG_GATYA = 2;

		public const int FLAG_ROBOT = 4;

		public const int FLAG_TOBIDOUGU = 8;

		public const int FLAG_SKY = 16;

		public const int FLAG_ENEMY_RARE_NORMAL = 32;

		public const int FLAG_ENEMY_RARE_HARD = 64;

		public const int FLAG_ENEMY_RARE_VERY_HARD = 128;

		public const int FLAG_HAZURE = 256;

		public const int STATE_UNFINDED = 0;

		public const int STATE_FINDED = 1;

		/// <summary>
		/// Save-game progress, written by Serialize and restored by Deserialize; state_ holds
		/// STATE_UNFINDED or STATE_FINDED.
		/// </summary>
		public int state_;
		public bool new_;
		public int exp_;
		public int star_;
		public int levelHigh_;

		public const int SIZE_SMALL = 0;

		public const int SIZE_NORMAL = 1;

		public const int SIZE_LARGE = 2;

		public const int SIZE_LARGE2 = 3;

		public const int TYPE_HENSIN = 0;

		public const int TYPE_NORIMONO = 1;

		public const int TYPE_ACCESSORY1 = 2;

		public const int TYPE_ACCESSORY2 = 3;

		public const int TYPE_ROBOT = 4;

		public const int HISYO_EQUIP = 115;

		public const int LEVEL_MAX = 500;

		/// <summary>
		/// Letters indexed by rank, from RANK_F (1) to RANK_S (7); index 0 is empty.
		/// </summary>
		public static readonly string[] DIFFICULTY_TEXT = new[]
		                                                  {
			string.Empty,
			"F",
			"E",
			"D",
			"C",
			"B",
			"A",
			"S"
		};

		public static readonly string[] KAIHATSU_PARAM_NAME = new[]
		                                                       {
			"得意",
			"ｺﾀﾞﾜﾘ"
		};

		public static int sKaihatsuFrame_;
		public static int sKaihatsuPreviousExp_;
		public static int sKaihatsuAfterExp_;
		public static int sKaihatsuPreviousPara0_;
		public static int sKaihatsuPreviousPara1_;
		public static int sKaihatsuPara0_;
		public static int sKaihatsuPara1_;
		public static int sKaihatsuPara0Temp_;
		public static int sKaihatsuPara1Temp_;
		/// <summary>
		/// Each entry is an int array indexed by the KODAWARI_* constants that follow.
		/// </summary>
		public static Vector<int[]> sKaihatsuKodawariEffect_;
		public const int KODAWARI_FRAME = 0;

		public const int KODAWARI_PARA_INDEX = 1;

		public const int KODAWARI_PARA_VALUE = 2;

		public const int KODAWARI_HUMAN_INDEX = 3;

		public const int KODAWARI_WAIT = 4;

		/// <summary>
		/// Each entry is an int array indexed by the TOKUI_* constants that follow.
		/// </summary>
		public static Vector<int[]> sKaihatsuTokuiEffect_;
		public const int TOKUI_FRAME = 0;

		public const int TOKUI_VALUE = 1;

		public const int TOKUI_HUMAN_INDEX = 2;

		public const int TOKUI_WAIT = 3;

		public static int[] sKaihtasuKodawariBonusValue_;
		public static int[] sKaihtasuKodawariBonusFrame_;
		public static int sKodawariBonus_;
		/// <summary>
		/// -1 means no selected battle skill; NewGame sets it to the first remodel skill, and
		/// GetSkill returns null when both this and skill_ are -1.
		/// </summary>
		public int battleSkill_ = -1;
		public const int MAX_STAR = 10;

		public int yuujyouPoint_;
		public int kaizouPoint_;
		/// <summary>
		/// Per-save remodel skill rows of KAIZOU_SKILL_END (5) columns, indexed by the
		/// KAIZOU_SKILL_* constants; STATE holds KAIZOU_SKILL_STATE_UNFINDED or _FINDED and INDEX
		/// holds the row's position in kaizouSkillSource_.
		/// </summary>
		public int[][] kaizouSkill_;
		public const int KAIZOU_POINT_ADD = 100;

		public const int KAIZOU_SKILL_SKILL = 0;

		public const int KAIZOU_SKILL_POINT = 1;

		public const int KAIZOU_SKILL_KAIHOU_STAR = 2;

		public const int KAIZOU_SKILL_STATE = 3;

		public const int KAIZOU_SKILL_INDEX = 4;

		public const int KAIZOU_SKILL_END = 5;

		public const int KAIZOU_SKILL_STATE_UNFINDED = 0;

		public const int KAIZOU_SKILL_STATE_FINDED = 1;

		public int kaihatsuPara0_;
		public int kaihatsuPara1_;
		public int kaihatsuPara2_;
		public int kaihatsuPara3_;
		public bool henshin_;
		public const int RARE_NORMAL = 0;

		public const int RARE_RARE = 1;

		public const int RARE_END = 2;

		public int temp_star_;
		public const int RANK_F = 1;

		public static readonly int[] INIT_HENSHIN = new[]
		                                             {
			-1,
			3,
			1,
			0,
			2,
			4
		};

		public const int RANK_E = 2;

		public const int RANK_D = 3;

		public const int RANK_C = 4;

		public const int RANK_B = 5;

		public const int RANK_A = 6;

		public const int RANK_S = 7;

		public const int RANK_END = 8;

		public bool remove_;
		public const int YUUJYOU_POINT_MAX = 1000;

		/// <summary>
		/// Per-speed-level frame tables of 6 entries, so levels 0..5 index them directly; for
		/// example speedHenshin_ 3 gives 400 frames from BASE_FRAMES_HENSHIN.
		/// </summary>
		public static readonly int[] BASE_FRAME_POWER = new[]
		                                                 {
			100,
			100,
			100,
			100,
			100,
			100
		};

		public static readonly int[] BASE_FRAME_POWER_SUB = new[]
		                                                     {
			100,
			100,
			75,
			50,
			35,
			25
		};

		public static readonly int[] BASE_FRAMES_HENSHIN = new[]
		                                                    {
			400,
			800,
			600,
			400,
			200,
			100
		};

		public static readonly int[] BASE_FRAMES_SKILL = new[]
		                                                  {
			800,
			800,
			600,
			400,
			320,
			200
		};

		public const int BASE_COUNT = 5;

		public const int BASE_FRAME = 20;

		public const int SPEED_LEVEL_MIN = 1;

		public const int SPEED_LEVEL_MAX = 5;

		public const int KAIHATSU_VERY_GOOD = 4;

		public const int KAIHATSU_GOOD = 3;

		public const int KAIHATSU_NORMAL = 2;

		public const int KAIHATSU_BAD = 1;

		public const int KAIHATSU_VERY_BAD = 0;

		public EquipData ()
		{
		}

		/// <summary>
		/// sort_ keeps the id passed in, while Load takes id_ from the row's first column, so the
		/// two can differ.
		/// </summary>
		public EquipData (int id, string src)
		{
			sort_ = id;
			Load (src);
		}

		/// <summary>
		/// Resets progress for a new game from the master data: found only when FLAG_INIT is set,
		/// one star for FLAG_GATYA entries, remodel rows copied from kaizouSkillSource_, highest
		/// level 1, and developed stats and exp back to their initial values.
		/// </summary>
		public void NewGame ()
		{
			state_ = STATE_UNFINDED;
			new_ = true;
			if (Check (FLAG_INIT)) {
				state_ = STATE_FINDED;
			}
			if (Check (FLAG_GATYA)) {
				star_ = 1;
			}
			// An empty array by default keeps kaizouSkill_ non-null for Serialize and
			// GetAttackSkillList when the source has no rows.
			kaizouSkill_ = JTool.MakeArray<int[][]> (0, 0);
			if (kaizouSkillSource_.Length > 0) {
				kaizouSkill_ = JTool.MakeArray<int[][]> (
					kaizouSkillSource_.Length, KAIZOU_SKILL_END);
			}
			for (int i = 0; i < kaizouSkillSource_.Length; i++) {
				kaizouSkill_[i][KAIZOU_SKILL_SKILL] = kaizouSkillSource_[i][KAIZOU_SKILL_SKILL];
				kaizouSkill_[i][KAIZOU_SKILL_POINT] = kaizouSkillSource_[i][KAIZOU_SKILL_POINT];
				kaizouSkill_[i][KAIZOU_SKILL_KAIHOU_STAR] = kaizouSkillSource_[i][KAIZOU_SKILL_KAIHOU_STAR];
				kaizouSkill_[i][KAIZOU_SKILL_INDEX] = i;
				// Skills costing 0 points start found; the others stay unfound until FindSkill
				// marks them.
				if (kaizouSkillSource_[i][KAIZOU_SKILL_POINT] == 0) {
					kaizouSkill_[i][KAIZOU_SKILL_STATE] = KAIZOU_SKILL_STATE_FINDED;
				} else {
					kaizouSkill_[i][KAIZOU_SKILL_STATE] = KAIZOU_SKILL_STATE_UNFINDED;
				}
			}
			if (kaizouSkillSource_.Length > 0) {
				battleSkill_ = kaizouSkillSource_[0][KAIZOU_SKILL_SKILL];
			}
			levelHigh_ = 1;
			InitKaihatsu ();
		}

		public void ChangeState (int state)
		{
			state_ = state;
		}

		/// <summary>
		/// Fields are read strictly in column order through the running index c, so the data file's
		/// columns must match this sequence exactly; a row with too few columns throws
		/// IndexOutOfRangeException.
		/// </summary>
		public void Load (string src)
		{
			if (apdat_ == null) {
				apdat_ = main.AppData.GetInstance ();
			}

			int c = 0;
			string[] t = StringUtil.Split (src, "\t");
			id_ = JInteger.ParseInt (t [c++]);
			name_ = t [c++];
			type_ = JInteger.ParseInt (t [c++]);
			rank_ = JInteger.ParseInt (t [c++]);
			element_ = JInteger.ParseInt (t [c++]);
			rare_ = JInteger.ParseInt (t [c++]);
			vehicle_ = JInteger.ParseInt (t [c++]);
			clothAccessory_ = JInteger.ParseInt (t [c++]);
			kichiExp_ = JInteger.ParseInt (t [c++]);
			kichiCost_ = JInteger.ParseInt (t [c++]);
			levelLimit_ = JInteger.ParseInt (t [c++]);
			levelSpan_ = JInteger.ParseInt (t [c++]);
			kyoukaPattern_ = JInteger.ParseInt (t [c++]);
			shinkaPattern_ = JInteger.ParseInt (t [c++]);
			kaihatsuExp_ = JInteger.ParseInt (t [c++]);
			kaihatsuKoseiGood_ = JInteger.ParseInt (t [c++]);
			kaihatsuKoseiBad_ = JInteger.ParseInt (t [c++]);
			kaihatsuSyumiGood_ = JInteger.ParseInt (t [c++]);
			kaihatsuSyumiBad_ = JInteger.ParseInt (t [c++]);
			initPara0_ = JInteger.ParseInt (t [c++]);
			initPara1_ = JInteger.ParseInt (t [c++]);
			initPara2_ = JInteger.ParseInt (t [c++]);
			initPara3_ = JInteger.ParseInt (t [c++]);
			maxPara0_ = JInteger.ParseInt (t [c++]);
			maxPara1_ = JInteger.ParseInt (t [c++]);
			maxPara2_ = JInteger.ParseInt (t [c++]);
			maxPara3_ = JInteger.ParseInt (t [c++]);
			speedPower_ = JInteger.ParseInt (t [c++]);
			speedHenshin_ = JInteger.ParseInt (t [c++]);
			speedSkill_ = JInteger.ParseInt (t [c++]);
			battleBodyImgId_ = JInteger.ParseInt (t [c++]);
			battleBodyScale_ = JInteger.ParseInt (t [c++]);
			battleBodyHead_ = JInteger.ParseInt (t [c++]);
			offX_ = JInteger.ParseInt (t [c++]);
			offY_ = JInteger.ParseInt (t [c++]);
			battleBodySize_ = JInteger.ParseInt (t [c++]);
			battleBodyEyeX_ = JInteger.ParseInt (t [c++]);
			battleBodyEyeY_ = JInteger.ParseInt (t [c++]);
			kyodaikaOffX_ = JInteger.ParseInt (t [c++]);
			kyodaikaOffY_ = JInteger.ParseInt (t [c++]);
			skill_ = JInteger.ParseInt (t [c++]);
			// One column holds the whole two-dimensional remodel skill table, parsed by
			// AppData.GetInt2Array.
			kaizouSkillSource_ = main.AppData.GetInt2Array (t [c++]);
			enemyPoint_ = JInteger.ParseInt (t [c++]);
			escape_ = JInteger.ParseInt (t [c++]);
			critical_ = JInteger.ParseInt (t [c++]);
			expRatio_ = JInteger.ParseInt (t [c++]);
			moneyRatio_ = JInteger.ParseInt (t [c++]);
			takarabakoRatio_ = JInteger.ParseInt (t [c++]);
			// This column is parsed as an event script by EventData.ReadScript.
			rareExecScript_ = EventData.ReadScript (t [c++]);
			flag_ = JInteger.ParseInt (t [c++]);
		}

		/// <summary>
		/// Writes progress in the exact order Deserialize reads it, so a change on one side needs
		/// the same change on the other or saved data is misread. state_ and the row and column
		/// counts go out as single signed bytes, so they must stay within -128..127.
		/// </summary>
		public void Serialize (OutputStream os)
		{
			StreamUtil.WriteByte (os, (sbyte) state_);
			StreamUtil.WriteBoolean (os, new_);
			StreamUtil.WriteInt (os, kaihatsuPara0_);
			StreamUtil.WriteInt (os, kaihatsuPara1_);
			StreamUtil.WriteInt (os, kaihatsuPara2_);
			StreamUtil.WriteInt (os, kaihatsuPara3_);
			StreamUtil.WriteInt (os, exp_);
			StreamUtil.WriteInt (os, star_);
			StreamUtil.WriteInt (os, yuujyouPoint_);
			StreamUtil.WriteInt (os, levelHigh_);
			StreamUtil.WriteBoolean (os, henshin_);
			StreamUtil.WriteInt (os, battleSkill_);
			StreamUtil.WriteInt (os, kaizouPoint_);
			StreamUtil.WriteByte (os, (sbyte) kaizouSkill_.Length);
			for (int i = 0; i < kaizouSkill_.Length; i++) {
				StreamUtil.WriteByte (os, (sbyte) kaizouSkill_[i].Length);
				for (int j = 0; j < kaizouSkill_[i].Length; j++) {
					StreamUtil.WriteInt (os, kaizouSkill_[i][j]);
				}
			}
		}

		/// <summary>
		/// Reads fields back in Serialize's order, rebuilding kaizouSkill_ with the saved row and
		/// column counts.
		/// </summary>
		public void Deserialize (InputStream stream)
		{
			state_ = StreamUtil.ReadByte (stream);
			new_ = StreamUtil.ReadBoolean (stream);
			kaihatsuPara0_ = StreamUtil.ReadInt (stream);
			kaihatsuPara1_ = StreamUtil.ReadInt (stream);
			kaihatsuPara2_ = StreamUtil.ReadInt (stream);
			kaihatsuPara3_ = StreamUtil.ReadInt (stream);
			exp_ = StreamUtil.ReadInt (stream);
			star_ = StreamUtil.ReadInt (stream);
			yuujyouPoint_ = StreamUtil.ReadInt (stream);
			levelHigh_ = StreamUtil.ReadInt (stream);
			henshin_ = StreamUtil.ReadBoolean (stream);
			battleSkill_ = StreamUtil.ReadInt (stream);
			kaizouPoint_ = StreamUtil.ReadInt (stream);
			int len = StreamUtil.ReadByte (stream);
			kaizouSkill_ = new int[len][];
			for (int i = 0; i < len; i++) {
				int len2 = StreamUtil.ReadByte (stream);
				kaizouSkill_[i] = new int[len2];
				for (int j = 0; j < kaizouSkill_[i].Length; j++) {
					kaizouSkill_[i][j] = StreamUtil.ReadInt (stream);
				}
				// Skill id and unlock star are overwritten from the master rows, so the save
				// supplies only points, state and index; this needs kaizouSkillSource_ loaded with
				// at least as many rows as were saved.
				kaizouSkill_[i][KAIZOU_SKILL_SKILL] = kaizouSkillSource_[i][KAIZOU_SKILL_SKILL];
				kaizouSkill_[i][KAIZOU_SKILL_KAIHOU_STAR] = kaizouSkillSource_[i][KAIZOU_SKILL_KAIHOU_STAR];
			}
		}

		public int GetBattleBodyImgId ()
		{
			return battleBodyImgId_;
		}

		public int GetBattleBodyHead ()
		{
			return battleBodyHead_;
		}

		public int GetBattleBodyScale ()
		{
			return battleBodyScale_;
		}

		public int GetOffX ()
		{
			return offX_;
		}

		public int GetOffY ()
		{
			return offY_;
		}

		public int GetBattleBodySize ()
		{
			return battleBodySize_;
		}

		public int GetBattleBodyEyeX ()
		{
			return battleBodyEyeX_;
		}

		public int GetBattleBodyEyeY ()
		{
			return battleBodyEyeY_;
		}

		/// <summary>
		/// Interpolates stat p (0 to 3) linearly from its init value at level 1 to its max value at
		/// level 500, truncating toward zero; init 10 and max 509 give a step of 1.0, so level 100
		/// yields 10 + 99 = 109. Levels at or above LEVEL_MAX return max exactly, and any other p
		/// yields 0.
		/// </summary>
		public int GetParam (int p, int level)
		{
			int min = 0;
			int max = 0;
			if (p == 0) {
				min = initPara0_;
				max = maxPara0_;
			} else if (p == 1) {
				min = initPara1_;
				max = maxPara1_;
			} else if (p == 2) {
				min = initPara2_;
				max = maxPara2_;
			} else if (p == 3) {
				min = initPara3_;
				max = maxPara3_;
			}
			float v = 0;
			v = (float) (max - min) / (float) (500 - 1);
			int r = min + (int) (v * (level - 1));
			if (level >= LEVEL_MAX) {
				r = max;
			}
			return r;
		}

		/// <summary>
		/// Returns the current developed value of stat p; p outside 0..3 gives 0.
		/// </summary>
		public int GetKaihatsuParam (int p)
		{
			int min = 0;
			if (p == 0) {
				min = kaihatsuPara0_;
			} else if (p == 1) {
				min = kaihatsuPara1_;
			} else if (p == 2) {
				min = kaihatsuPara2_;
			} else if (p == 3) {
				min = kaihatsuPara3_;
			}
			return min;
		}

		/// <summary>
		/// Stat gain from level 1 to level 6 as computed by GetParam.
		/// </summary>
		public int GetParamGatyaBonus (int p)
		{
			if (rare_ == RARE_RARE) {
				return GetParam (p, 6) - GetParam (p, 1);
			} else {
				return GetParam (p, 6) - GetParam (p, 1);
			}
		}

		public int GetKakuseiSpan ()
		{
			return levelSpan_;
		}

		/// <summary>
		/// True when level is a multiple of levelSpan_, including level 0; levelSpan_ must be
		/// nonzero.
		/// </summary>
		public bool IsKakuseiLevel (int level)
		{
			return (level % GetKakuseiSpan ()) == 0;
		}

		/// <summary>
		/// Returns the next multiple of levelSpan_ strictly above level, capped at levelLimit_;
		/// with span 10, level 25 gives 30 and level 30 gives 40, which becomes 35 when levelLimit_
		/// is 35.
		/// </summary>
		public int GetLevelMax (int level)
		{
			int cnum = level % GetKakuseiSpan ();
			int next = level + (GetKakuseiSpan () - cnum);
			if (next > levelLimit_) {
				return levelLimit_;
			} else {
				return next;
			}
		}

		public void DrawBattleBody (Graphics g, int x, int y, int seb, int frame, int scale)
		{
			apdat_.DrawBattleCharacter (g, x, y, seb, frame, 0, battleBodyImgId_, scale, -1, null, null);
		}

		/// <summary>
		/// Picks scale 100 for transformation and vehicle types and 250 for the rest, then defers
		/// to the scaled overload.
		/// </summary>
		public void Draw (Graphics g, int x, int y)
		{
			int scale = KAIZOU_POINT_ADD;
			if (type_ == TYPE_HENSIN) {
				scale = KAIZOU_POINT_ADD;
			} else if (type_ == TYPE_NORIMONO) {
				scale = KAIZOU_POINT_ADD;
			} else {
				scale = 250;
			}
			Draw (g, x, y, scale);
		}

		/// <summary>
		/// Transformation equips draw their battle body with sprite set 21, vehicles draw their
		/// VehicleData sprite set offset by 4, and other types draw the accessory image from
		/// clothData_ at offX_/offY_ with scale 250.
		/// </summary>
		public void Draw (Graphics g, int x, int y, int scale)
		{
			if (type_ == TYPE_HENSIN) {
				DrawBattleBody (g, x, y, 21, 0, KAIZOU_POINT_ADD);
			} else if (type_ == TYPE_NORIMONO) {
				VehicleData v = apdat_.vehicleData_ [vehicle_];
				apdat_.DrawVehicle (g, x, y, v.seb_ + 4, 1);
			} else {
				int[] sp = apdat_.resBody_.seb [135].GetSprite (0, MAX_STAR);
				int n = apdat_.clothData_ [clothAccessory_].GetData (0);
				apdat_.DrawSebImageScale (g, x + offX_, y + offY_,
				                          apdat_.resAccessary_.img [n], sp, 250,
				                          null, null);
			}
		}

		/// <summary>
		/// frame is wrapped by the sprite set's frame count, so a steadily increasing counter loops
		/// the animation.
		/// </summary>
		public void DrawTitle (Graphics g, int x, int y, int seb, int frame)
		{
			DrawBattleBody (g, x, y, seb, frame %
			                apdat_.resBodyBattle_.seb [seb].GetMaxFrame (),
			                KAIZOU_POINT_ADD);
		}

		public void DrawBattleBody (Graphics g, int x, int y, int seb, int frame)
		{
			DrawBattleBody (g, x, y, seb, frame, true);
		}

		/// <summary>
		/// Non-transformation equips are shown on character 11 in that character's current clothes,
		/// with this equip's accessory replacing slot 1 or 2 by type_; unset slots pass -1. The
		/// shadow frame is 0 only when shadow is requested and a body cloth exists. Transformation
		/// equips draw their own battle body with GetShadowFrame's shadow.
		/// </summary>
		public void DrawBattleBody (Graphics g, int x, int y, int seb, int frame, bool shadow)
		{
			if (type_ != TYPE_HENSIN) {
				Character ch = apdat_.characters_ [11];
				int b = ch.clothBody_ != -1 ? apdat_.clothData_ [ch.clothBody_].GetData (0) : -1;
				int bse = ch.clothBody_ != -1 ? apdat_.clothData_ [ch.clothBody_].GetData (1) : -1;
				int h = ch.clothHair_ != -1 ? apdat_.clothData_ [ch.clothHair_].GetData (0) : -1;
				int fo = ch.clothFoot_ != -1 ? apdat_.clothData_ [ch.clothFoot_].GetData (0) : -1;
				int ca1 = ch.clothAccessory1_ != -1 ? apdat_.clothData_ [ch.clothAccessory1_].GetData (0) : -1;
				int ca2 = ch.clothAccessory2_ != -1 ? apdat_.clothData_ [ch.clothAccessory2_].GetData (0) : -1;
				if (type_ == TYPE_ACCESSORY1) {
					ca1 = apdat_.clothData_ [clothAccessory_].GetData (0);
				} else if (type_ == TYPE_ACCESSORY2) {
					ca2 = apdat_.clothData_ [clothAccessory_].GetData (0);
				}
				apdat_.DrawCharacter (g, ch.id_, x, y, seb, frame, ch.height_, b, ch.head_, h, fo, bse, ca1, ca2, KAIZOU_POINT_ADD,
				                      shadow ? (b != -1 ? 0 : -1) : -1,
				                      (Vector<Matrix>) null);
			} else {
				apdat_.DrawBattleCharacter (g, x, y, seb, frame, 0, battleBodyImgId_, KAIZOU_POINT_ADD, shadow ? GetShadowFrame () : -1, null, null);
			}
		}

		/// <summary>
		/// Maps battleBodySize_ to a shadow frame: 2 (SIZE_LARGE) gives 2, 0 (SIZE_SMALL) gives 1,
		/// and any other size 0.
		/// </summary>
		public int GetShadowFrame ()
		{
			int ind = 0;
			if (battleBodySize_ == 2) {
				ind = 2;
			} else if (battleBodySize_ == 0) {
				ind = 1;
			}
			return ind;
		}

		/// <summary>
		/// Only transformation equips carry an element; every other type reports 0.
		/// </summary>
		public int GetElement ()
		{
			if (type_ == TYPE_HENSIN) {
				return element_;
			}
			return 0;
		}

		/// <summary>
		/// Friendship points are capped at YUUJYOU_POINT_MAX (1000).
		/// </summary>
		public void AddYuujyouPoint (int add)
		{
			yuujyouPoint_ = main.AppData.ClampMax (yuujyouPoint_ + add, YUUJYOU_POINT_MAX);
		}

		/// <summary>
		/// Instance versions index the frame tables by this equip's speed levels, the static
		/// overloads by a level passed in; values outside 0..5 throw IndexOutOfRangeException.
		/// </summary>
		public int GetSpeedPowerFrame ()
		{
			return BASE_FRAME_POWER [speedPower_];
		}

		public int GetSpeedHenshinFrame ()
		{
			return BASE_FRAMES_HENSHIN [speedHenshin_];
		}

		public int GetSpeedSkillFrame ()
		{
			return BASE_FRAMES_SKILL [speedSkill_];
		}

		public static int GetSpeedPowerFrame (int speed)
		{
			return BASE_FRAME_POWER [speed];
		}

		public static int GetSpeedHenshinFrame (int speed)
		{
			return BASE_FRAMES_HENSHIN [speed];
		}

		public static int GetSpeedSkillFrame (int speed)
		{
			return BASE_FRAMES_SKILL [speed];
		}

		/// <summary>
		/// A fixed skill_ takes priority over the selected battleSkill_; the result is null only
		/// when both are -1.
		/// </summary>
		public SkillData GetSkill ()
		{
			if (skill_ != -1) {
				return apdat_.skillData_ [skill_];
			} else if (battleSkill_ == -1) {
				return null;
			} else {
				return apdat_.skillData_ [battleSkill_];
			}
		}

		/// <summary>
		/// Each call grants KAIZOU_POINT_ADD (100) remodel points whatever add is and even when
		/// stars were already at MAX_STAR (10).
		/// </summary>
		public void AddStar (int add)
		{
			star_ = main.AppData.Clamp (star_ + add, 0, MAX_STAR);
			AddKaizouPoint (KAIZOU_POINT_ADD);
		}

		/// <summary>
		/// Removes 100 remodel points per call, floored at 0, alongside the clamped star drop.
		/// </summary>
		public void SubStar (int sub)
		{
			star_ = main.AppData.Clamp (star_ - sub, 0, MAX_STAR);
			SubKaizouPoint (KAIZOU_POINT_ADD);
		}

		/// <summary>
		/// Remodel points are capped at 9999.
		/// </summary>
		public void AddKaizouPoint (int add)
		{
			kaizouPoint_ = main.AppData.ClampMax (kaizouPoint_ + add, 9999);
		}

		public void SubKaizouPoint (int sub)
		{
			kaizouPoint_ = main.AppData.ClampMin (kaizouPoint_ - sub, 0);
		}

		/// <summary>
		/// index is a row of kaizouSkill_, not a skill id.
		/// </summary>
		public void FindSkill (int index)
		{
			kaizouSkill_[index][KAIZOU_SKILL_STATE] = KAIZOU_SKILL_STATE_FINDED;
		}

		public SkillData GetKaizouSkill (int index)
		{
			return apdat_.skillData_ [kaizouSkill_[index][KAIZOU_SKILL_SKILL]];
		}

		/// <summary>
		/// Without a vehicle (vehicle_ -1) both walk gauges report 1.
		/// </summary>
		public int GetWalkSpeedGaugeValue ()
		{
			if (vehicle_ != -1) {
				return apdat_.vehicleData_ [vehicle_].gaugeSpeed_;
			}
			return 1;
		}

		public int GetWalkLengthGaugeValue ()
		{
			if (vehicle_ != -1) {
				return apdat_.vehicleData_ [vehicle_].gaugeRange_;
			}
			return 1;
		}

		/// <summary>
		/// Returns localized text for a vehicle with flag 2 or flag 8, checked in that order so
		/// flag 2 wins; empty otherwise or with no vehicle.
		/// </summary>
		public string GetWalkSpecialText ()
		{
			if (vehicle_ == -1) {
				return string.Empty;
			}
			VehicleData v = apdat_.vehicleData_ [vehicle_];
			if (v.Check (2)) {
				return Language.LT ("道路を走る", string.Empty);
			} else if (v.Check (8)) {
				return Language.LT ("空を飛ぶ", string.Empty);
			}
			return string.Empty;
		}

		/// <summary>
		/// Scores a development attempt by personality kosei. Base is 2 plus GetTensuu; a good
		/// personality adds rank/3, a quarter of the total, then 4; a bad one adds rank/5,
		/// subtracts a quarter, then adds 1; otherwise rank/4 plus 2. The result is multiplied by
		/// the average hobby level, shifted by rank_*2 for good or bad personality, and floored at
		/// 1. Example: good kosei, neutral syumi, rank 9: 3+3=6, +1=7, +4=11; average level 2 gives
		/// 22, plus 2*rank_.
		/// </summary>
		public int GetKaihatsuTokui (int kosei, int syumi, int rank)
		{
			int tensuu = 2 + GetTensuu (kosei, syumi);
			int reward = tensuu;
			if (kosei == kaihatsuKoseiGood_) {
				reward += rank / 3;
				int number = reward * 25 / 100;
				if (number < 0) {
					number = 1;
				}
				reward += number;
				reward += 4;
			} else if (kosei == kaihatsuKoseiBad_) {
				reward += rank / 5;
				int number = reward * 25 / 100;
				if (number < 0) {
					number = 1;
				}
				reward -= number;
				reward += 1;
			} else {
				reward += rank / 4;
				reward += 2;
			}
			int reward2 = 0;
			// Null hobby slots add nothing but still count in the divisor, and integer division
			// truncates the average.
			for (int i = 0; i < apdat_.syumiData_.Length; i++) {
				if (apdat_.syumiData_[i] == null) {
					continue;
				}
				reward2 += apdat_.syumiData_[i].level_;
			}
			reward2 /= apdat_.syumiData_.Length;
			reward *= reward2;
			if (kosei == kaihatsuKoseiGood_) {
				reward += rank_ * 2;
			} else if (kosei == kaihatsuKoseiBad_) {
				reward -= rank_ * 2;
			}
			if (reward <= 0) {
				reward = 1;
			}
			return reward;
		}

		/// <summary>
		/// Same scoring as GetKaihatsuTokui but branched on hobby syumi, and the multiplier is the
		/// level of the hobby at index kaihatsuSyumiGood_ rather than the average.
		/// </summary>
		public int GetKaihatsuKodawari (int kosei, int syumi, int rank)
		{
			int tensuu = 2 + GetTensuu (kosei, syumi);
			int reward = tensuu;
			if (syumi == kaihatsuSyumiGood_) {
				reward += rank / 3;
				int number = reward * 25 / 100;
				if (number < 0) {
					number = 1;
				}
				reward += number;
				reward += 4;
			} else if (syumi == kaihatsuSyumiBad_) {
				reward += rank / 5;
				int number = reward * 25 / 100;
				if (number < 0) {
					number = 1;
				}
				reward -= number;
				reward += 1;
			} else {
				reward += rank / 4;
				reward += 2;
			}
			reward *= apdat_.syumiData_ [kaihatsuSyumiGood_].level_;
			if (kosei == kaihatsuSyumiGood_) {
				reward += rank_ * 2;
			} else if (kosei == kaihatsuSyumiBad_) {
				reward -= rank_ * 2;
			}
			if (reward <= 0) {
				reward = 1;
			}
			return reward;
		}

		/// <summary>
		/// Maps the GetTensuu total of -2..2 to 0..4, matching
		/// KAIHATSU_VERY_BAD..KAIHATSU_VERY_GOOD; good personality plus bad hobby sums to 0, giving
		/// KAIHATSU_NORMAL (2).
		/// </summary>
		public int GetKaihatsuAisyou (int kosei, int syumi)
		{
			int aisyou = 2;
			int tensuu = GetTensuu (kosei, syumi);
			if (tensuu == 2) {
				aisyou = 4;
			}
			if (tensuu == 1) {
				aisyou = 3;
			}
			if (tensuu == 0) {
				aisyou = 2;
			}
			if (tensuu == -1) {
				aisyou = 1;
			}
			if (tensuu == -2) {
				aisyou = 0;
			}
			return aisyou;
		}

		/// <summary>
		/// Adds 1 for each good match and subtracts 1 for each bad match of personality and hobby,
		/// giving -2..2; if a good and a bad value are equal, both apply and cancel.
		/// </summary>
		private int GetTensuu (int kosei, int syumi)
		{
			int tensuu = 0;
			if (kosei == kaihatsuKoseiGood_) {
				tensuu++;
			}
			if (kosei == kaihatsuKoseiBad_) {
				tensuu += -1;
			}
			if (syumi == kaihatsuSyumiGood_) {
				tensuu++;
			}
			if (syumi == kaihatsuSyumiBad_) {
				tensuu += -1;
			}
			return tensuu;
		}

		/// <summary>
		/// Restores the four developed stats to their master init values and clears exp_; NewGame
		/// calls this.
		/// </summary>
		public void InitKaihatsu ()
		{
			kaihatsuPara0_ = initPara0_;
			kaihatsuPara1_ = initPara1_;
			kaihatsuPara2_ = initPara2_;
			kaihatsuPara3_ = initPara3_;
			exp_ = 0;
		}

		/// <summary>
		/// Adds raw bonuses with no clamping against the maxPara values.
		/// </summary>
		public void AddKaihtasuBonus (int param0, int param1, int param2, int param3)
		{
			kaihatsuPara0_ += param0;
			kaihatsuPara1_ += param1;
			kaihatsuPara2_ += param2;
			kaihatsuPara3_ += param3;
		}

		/// <summary>
		/// Fixed cost of 50 for every equip.
		/// </summary>
		public int GetPurchaseTicket ()
		{
			return 50;
		}

		/// <summary>
		/// Only transformation equips list attack skills: remodel rows whose skill has flag 8, in
		/// row order, whether or not the row has been found.
		/// </summary>
		public Vector<SkillData> GetAttackSkillList ()
		{
			Vector<SkillData> vec = new Vector<SkillData> ();
			if (type_ != TYPE_HENSIN) {
				return vec;
			}
			for (int i = 0; i < kaizouSkill_.Length; i++) {
				int skill = kaizouSkill_ [i] [KAIZOU_SKILL_SKILL];
				if (!apdat_.skillData_ [skill].Check (8)) {
					continue;
				}
				vec.AddElement (apdat_.skillData_ [skill]);
			}
			return vec;
		}
	}
}
