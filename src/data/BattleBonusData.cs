/*
 * Describes one battle bonus parsed from a tab-separated row and tracks whether the player has
 * found it. Load fills the row fields, NewGame derives the starting state_ from the row's flags,
 * and Serialize and Deserialize persist only state_ as a short. A restored save therefore relies
 * on Load having already filled the row fields from source.
 */
using System;
using kairo.common.cfg;
using main;

namespace data
{
	public class BattleBonusData : BaseData
	{
	    /// <summary>
	    /// Shared by every instance; the first Load sets it from AppData.GetInstance and later
	    /// loads reuse it.
	    /// </summary>
	    public static AppData apdat_;
	    public String text_;
	    public String text2_;
		public int comboNum_;
		public int bonusScore_;
	    public int bonusGattaiGauge_;
	    public int bonusHenshinGauge_;
	    public int bonusSkillGauge_;
	    public int bonusHp_;
		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED	= 1;
		public int state_ = STATE_UNFINDED;
	    /// <summary>
	    /// Distinct powers of two meant for flag_, the row's last column, so one row can combine
	    /// them, e.g. FLAG_INIT_FIND | FLAG_SENTOU_KAISHIZI is 1 + 4 = 5.
	    /// </summary>
	    public const int FLAG_INIT_FIND				= 1 << 0;
	    public const int FLAG_IKKAI_DAKE			= 1 << 1;	//1回だけ
	    public const int FLAG_SENTOU_KAISHIZI		= 1 << 2;	//戦闘開始時
	    public const int FLAG_HENSHIN				= 1 << 3;	//変身中
	    public const int FLAG_DAMAGE				= 1 << 4;	//ダメージ飲み込み
	    public const int FLAG_GEKIHA				= 1 << 5;	//撃破
	    public const int FLAG_BOSS_GEKIHA			= 1 << 6;	//ボス撃破
	    public const int ID_KOSEI_BARABARA				= 0;
	    public const int ID_ISEI_HITORI					= 1;
	    public const int ID_SYUMI_BARABARA				= 2;
	    public const int ID_PINCHIDE_HENSHIN			= 3;
	    public const int ID_HENSHIN_ZENIN_THIGAU_IRO	= 4;
	    public const int ID_HENSHIN_ZENIN_ONAZI_IRO		= 5;
	    public const int ID_HENSHIN_AKA_KOSEI0			= 6;
	    public const int ID_HENSHIN_AO_KOSEI3			= 7;
	    public const int ID_HENSHIN_KIIRO_KOSEI2		= 8;
	    public const int ID_HENSHIN_MIDORI_KOSEI4		= 9;
	    public const int ID_HENSHIN_KURO_KOSEI5			= 10;
	    public const int ID_HENSHIN_JOSEI_KOSEI1		= 11;
	    public const int ID_COMBO5		= 12;
	    public const int ID_COMBO10		= 13;
	    public const int ID_COMBO15		= 14;
	    public const int ID_COMBO20		= 15;
	    public const int ID_COMBO25		= 16;
	    public const int ID_COMBO30		= 17;
	    public const int ID_COMBO35		= 18;
	    public const int ID_COMBO40		= 19;
	    public const int ID_COMBO45		= 20;
	    public const int ID_COMBO50		= 21;
	    public const int ID_ZAKO_GEKIHA_HISSATSUWAZA	= 22;
	    public const int ID_BOSS_GEKIHA_GATTAIWAZA		= 23;
	    public const int ID_BOSS_GEKIHA_ROBOT			= 24;
	    public const int ID_SENTOU_HUNOU				= 25;
		public const int ID_NIGERU						= 26;

		public BattleBonusData()
		{}

		public BattleBonusData(String src)
		{
			Load(src);
		}
		
		/// <summary>
		/// Resets to unfound first and only then upgrades to found when Check reports
		/// FLAG_INIT_FIND, so the result depends only on the loaded flags and not on any earlier
		/// state_.
		/// </summary>
		public void NewGame()
		{
			ChangeState(STATE_UNFINDED);
			if(Check(FLAG_INIT_FIND))
			{
				ChangeState(STATE_FINDED);
			}
		}
		
		public void Load(String src)
		{
			if(apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}

			// Columns are consumed in fixed order: id, two texts, combo count, score, three gauge
			// bonuses, HP bonus, flags; a row with fewer than ten fields throws on the array
			// index.
			int cnt = 0;
			String[] sp = kairo.unity.util.StringUtil.Split(src, "\t");
			id_				  = java.lang.JInteger.ParseInt(sp[cnt++]);
			text_	  		  = sp[cnt++];
			text2_	  		  = sp[cnt++];
			comboNum_	      = java.lang.JInteger.ParseInt(sp[cnt++]);
			bonusScore_	      = java.lang.JInteger.ParseInt(sp[cnt++]);
			bonusGattaiGauge_ = java.lang.JInteger.ParseInt(sp[cnt++]);
			bonusHenshinGauge_= java.lang.JInteger.ParseInt(sp[cnt++]);
			bonusSkillGauge_  = java.lang.JInteger.ParseInt(sp[cnt++]);
			bonusHp_	  	  = java.lang.JInteger.ParseInt(sp[cnt++]);
			flag_			  = java.lang.JInteger.ParseInt(sp[cnt++]);
		}
		
		public void ChangeState(int state)
		{
			state_ = state;
		}
		
		public void Serialize(java.io.OutputStream os)
		{
			// Only state_ is saved, as a 16-bit short; Deserialize must read exactly one short so
			// the stream stays aligned for whatever record follows.
			kairo.unity.util.StreamUtil.WriteShort(os, (short)state_);
		}
		
		public void Deserialize(java.io.InputStream stream)
		{
			state_ = kairo.unity.util.StreamUtil.ReadShort(stream);
		}
	}
}
