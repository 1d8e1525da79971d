/*
 * Defines one company skill record that is loaded from a tab-separated row. The record keeps only
 * an acquired or not-acquired state_ across saves. Load sets the shared static apdat_ and fills
 * the fixed fields in column order. NewGame resets state_ from the FLAG_INIT_FIND bit in flag_.
 * The SKILL_ constants name the effect kinds.
 */
using System;
using java.io;
using java.lang;
using java.util;
using kairo.unity.util;
using game;
using main;
using form;
using data;
using java.util.concurrent;

namespace data{
//会社のスキルデータ
	public class CompanySkillData : BaseData {
		public static AppData apdat_;
		
		public String name_;  //名まえ
		public int icon_;	//アイコン
		public String explain_;	//説明
		public int skillMoneyRating_; //増減額％
		public int skillFrame_; //印のイラスト
		/// <summary>
		/// Parsed by AppData.GetIntArray from one column of the row.
		/// </summary>
		public int[] skillKouka_;	//スキルのリストを参照
		
		public const int STATE_UNFINDED = 0;//取得していない
		public const int STATE_FINDED = 1;  //取得した
		public int state_;
		
		public const int FLAG_INIT_FIND = 1<<0;//最初から取得しているスキル
		/// <summary>
		/// A second bit in flag_, separate from FLAG_INIT_FIND, so one skill can have both.
		/// </summary>
		public const int FLAG_ENEMY_USE = 1<<1;//対戦相手も使うスキル
		
		public const int SKILL_KABUKA_UP = 0;//株価増加
		public const int SKILL_KABUKA_DOWN = 1;//株価減少
		public const int SKILL_SPEED_UP = 2;//株取引スピード増加
		public const int SKILL_SHISAN_DOWN = 3;//取引額減少
		public const int SKILL_KOUNYUUKABUSUU_UP = 4;//購入株数増加
		public const int SKILL_SHISAN_KAIHUKU = 5;//取引額回復
		public const int SKILL_SHIKIN_DOWN = 6;//市場出回り減少
		
		/// <summary>
		/// Neither Load nor Serialize sets this value.
		/// </summary>
		public int useNum_;	//スキルの使用回数(在籍している会社の数でカウント)
		
		public const int ID_5 = 5;
		
		
		public CompanySkillData(){}
		//ロード用
		public CompanySkillData(int id, String src) {
			// Load then overwrites this with the first field of src.
			id_ = id;
			Load(src);
		}
		
		//最初から
		public void NewGame() {
			//状態を適用
			ChangeState(STATE_UNFINDED);
			// The reset always runs first, so only flagged skills start acquired.
			if(Check(FLAG_INIT_FIND)) ChangeState(STATE_FINDED);
		}
		
		//状態遷移
		public void ChangeState(int state) {
			state_ = state;
			switch(state){
				case STATE_UNFINDED:
				break;
				case STATE_FINDED:
				break;
			}
		}
		
		public void Load(String src) {
			if(apdat_ == null) apdat_=AppData.GetInstance();
			int s=0;
			// Column order must match the reads below; the last column is flag_.
			String[] t=StringUtil.Split(src,"\t");
			id_=JInteger.ParseInt(t[s++]);
			name_=t[s++];
			icon_=JInteger.ParseInt(t[s++]);
			explain_=t[s++];
			skillMoneyRating_=JInteger.ParseInt(t[s++]);
			skillFrame_=JInteger.ParseInt(t[s++]);
			skillKouka_=AppData.GetIntArray(t[s++]);
			flag_ = JInteger.ParseInt(t[s++]);
		}
		
		 //セーブ
		public  void Serialize(OutputStream os) {
			// Only state_ is saved, because every other field is loaded again from the row data.
			StreamUtil.WriteByte(os, (sbyte)state_);
		}
		
	    //ロード
		public  void Deserialize(InputStream stream) {
			state_ = StreamUtil.ReadByte(stream);
		}
		
	}

}
