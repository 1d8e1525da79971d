/*
 * Defines one company record, loaded from a tab-separated text row, and the money, speed and
 * reward figures the game reads from it. Load fills the fixed fields and sets the shared static
 * apdat_, so Load must run before any method that reads apdat_. NewGame and Serialize/Deserialize
 * handle only the state_ and new_ values that change during play. For the company whose id_ is 0,
 * the asset, speed and count methods go through apdat_.companyData_ to add money, buildings and
 * acquired companies. The reward methods all branch on the first instruction of execScript_.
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
//会社データ
	public class CompanyData : BaseData {
		/// <summary>
		/// Shared by every instance and set lazily by the first Load call, so calls made before any
		/// Load see null.
		/// </summary>
		public static AppData apdat_;
		
		public String name_;  //名まえ
		public int icon_;	//アイコン
		private int shisan_;	//資産
		private int speed_;	//株取引スピード
		public int category_;	//テーマ
		public int categoryValue_;	//テーマの好きさと仕事の報酬の影響値
		public int skillCost_;	//スキル取得必要金額
		public String explain_;	//説明
		public int[][] execScript_;	//初めて見つけたときのイベント
		public int kabuka_;	//株価
		public int kabusuu_;	//株数
		public int kabukaLowRating_;  //株価の下限％
		public int kabukaHighRating_;  //株価の上限％
		public int enemyShisan_;	//対戦相手として現れたときの資産
		public int enemySpeed_;	//対戦相手として現れたときの株取引スピード
		public int pace_;		//対戦相手として現れるペースの値(間隔が5日前後となる)
		public int seed_;		//対戦相手としてこの値を使用して出現
		public int kounyuuLowRating_;  //買う額選択の下限％
		public int kounyuuHighRating_;  //買う額選択の上限％
		public int[][] findTermScript_;	//条件を満たしたときのイベント
		
		public const int STATE_UNFINDED = 0;//発見されていない
		public const int STATE_FINDED = 1;  //発見された
		public const int STATE_GETTED = 2;  //買収された
		/// <summary>
		/// Holds one of the STATE_ constants; Serialize writes it as a single byte.
		/// </summary>
		public int state_;
		
		/// <summary>
		/// Bit tested in flag_ through Check by NewGame.
		/// </summary>
		public const int FLAG_INIT_FIND = 1<<0;//最初から見つかっている会社
		
		public const int ID_0 = 0;
		
		/// <summary>
		/// Set from the constructor's id argument and not from the loaded row.
		/// </summary>
		public int sort_;	//表示場所の値
		/// <summary>
		/// Set by NewGame for every company except ID_0 and kept across saves by
		/// Serialize/Deserialize.
		/// </summary>
		public bool new_;

		
		
		public CompanyData() {}
		//ロード用
		public CompanyData(int id, String src) {
			// id_ itself is read from the first field of src inside Load.
			sort_ = id;
			Load(src);
		}
		
		//最初から
		public void NewGame() {
			//状態を適用
			ChangeState(STATE_UNFINDED);//発見されていない状態に移行
			// Runs after the reset, so a flagged company ends up FINDED and every other company
			// ends up UNFINDED.
			if(Check(FLAG_INIT_FIND)) ChangeState(STATE_FINDED);//最初から見つかっている会社
			if(id_ != ID_0){
				new_ = true;
			}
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
			// Fills the shared static that every other method uses, so the first loaded record
			// initialises it for all of them.
			if(apdat_ == null) apdat_=AppData.GetInstance();
			int s=0;
			// Fields are read strictly in order through s, so the row's column order must match
			// these lines exactly; a short row throws when the index runs past the array.
			String[] t=StringUtil.Split(src,"\t");
			id_=JInteger.ParseInt(t[s++]);
			name_=t[s++];
			// For example "Cafe Moon" becomes "Café Moon", but any name that also contains
			// "Cafeteria" is left unchanged as a whole.
			if(name_.Contains("Cafe") && !name_.Contains("Cafeteria")) name_ = name_.Replace("Cafe","Café");
			icon_=JInteger.ParseInt(t[s++]);
			shisan_=JInteger.ParseInt(t[s++]);
			speed_=JInteger.ParseInt(t[s++]);
			category_=JInteger.ParseInt(t[s++]);
			categoryValue_=JInteger.ParseInt(t[s++]);
			skillCost_=JInteger.ParseInt(t[s++]);
			explain_=t[s++];
			execScript_=EventData.ReadScript(t[s++]);
			kabuka_=JInteger.ParseInt(t[s++]);
			kabusuu_=JInteger.ParseInt(t[s++]);
			kabukaLowRating_=JInteger.ParseInt(t[s++]);
			kabukaHighRating_=JInteger.ParseInt(t[s++]);
			enemyShisan_=JInteger.ParseInt(t[s++]);
			enemySpeed_=JInteger.ParseInt(t[s++]);
			pace_=JInteger.ParseInt(t[s++]);
			seed_=JInteger.ParseInt(t[s++]);
			kounyuuLowRating_=JInteger.ParseInt(t[s++]);
			kounyuuHighRating_=JInteger.ParseInt(t[s++]);
			findTermScript_=EventData.ReadScript(t[s++]);
			flag_ = JInteger.ParseInt(t[s++]);
		}
		
		 	//セーブ
		public  void Serialize(OutputStream os) {
			// The byte cast limits the value to a single signed byte, and Deserialize must read
			// the fields back in this same order.
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteBoolean(os, new_);
		}
		//ロード
		public  void Deserialize(InputStream stream) {
			state_ = StreamUtil.ReadByte(stream);
			new_ = StreamUtil.ReadBoolean(stream);
		}
		
		
		//取引額
		public int GetShisan() {
			// Other companies return their loaded value as it is.
			int shisan = shisan_;
			//主人公の場合
			if(id_ == 0){
				shisan += (int)apdat_.GetMoney();
				shisan += apdat_.GetTotalBuildingCost() * 50 / 100;
				// Example: shisan_ 100, money 200 and building cost 60 give 100+200+30=330, and
				// multiplying by 10 gives 3300 before acquired companies are added.
				shisan *= 10;
				//子会社の資産を取得
				shisan += GetChildCompanyShisan();
			}
			
			return shisan;
		}


		//対戦相手としての取引額
		public int GetEnemyShisan() {
			int shisan = enemyShisan_;
			return shisan;
		}
		

		//株の取引速度
		//資産の1.5%が株使用速度
		public int GetSpeed() {
			int speed = speed_;
			//主人公の場合
			if(id_ == 0){
				// Example: GetShisan 3300 gives 3300*150/10000 = 49, because integer division
				// drops the .5; the result is raised to 1 when small assets give 0.
				speed = GetShisan() * 150 / 10000;
				if(speed < 1) speed = 1;
			}
			
			return speed;
		}
		
		
//		対戦相手としての取引速度
		public int GetEnemySpeed() {
			int speed = enemySpeed_;
			return speed;
		}
		

		//獲得している会社の数
		public int GetCompanyNum() {
			int num = 0;
			// Any company with a nonzero id_ returns 0.
			if(id_ == 0){
				//主人公はカウントしない
				for(int i = 0; i < apdat_.companyData_.Length; i++){
					if(apdat_.companyData_[i] == null) continue;
					//獲得していない場合は飛ばす
					if(apdat_.companyData_[i].state_ != STATE_GETTED) continue;
					//獲得会社変数をインクリメント
					num ++;
				}
			}
			
			return num;
		}
		
		
		//子会社の資産総額を取得
		public int GetChildCompanyShisan() {
			int cShisan = 0;
			// Sums the raw shisan_ of each acquired entry rather than calling GetShisan, so the
			// method does not recurse.
			if(id_ == 0){
				//主人公は除外
				for(int i = 0; i < apdat_.companyData_.Length; i++){
					if(apdat_.companyData_[i] == null) continue;
					//獲得してない場合は処理しない
					if(apdat_.companyData_[i].state_ != STATE_GETTED) continue;
					
					//会社の資産を足していく
					cShisan += apdat_.companyData_[i].shisan_;
				}
			}
			
			return cShisan;
		}
		
		
		//初めて見つけたとき、または再取得のときに実行できるスクリプトがあれば実行
		public SubForm ExecScript() {
			// With an empty script nothing runs and null is returned in place of a form.
			if(execScript_.Length == 0) return null;
			return apdat_.ExecuteScript(execScript_, false, null, null, 0);
		}
		
		
		//報酬の名まえ
		public String GetRewardText() {
			// The first value of the first instruction selects a data table, and the second value
			// is the index into that table.
			if(execScript_.Length == 0) return Language.LT("報酬なし");
			//口紅
			if(execScript_[0][0] == 10) return apdat_.chipModels_[execScript_[0][1]].name_;
			//ワンピース
			if(execScript_[0][0] == 19) return apdat_.equipData_[execScript_[0][1]].name_;
			//アイマスク
			if(execScript_[0][0] == 20) return apdat_.equipData_[execScript_[0][1]].name_;
			//本
			if(execScript_[0][0] == 9) return apdat_.itemData_[execScript_[0][1]].name_;
			//コンビニ
			if(execScript_[0][0] == 11) return apdat_.itemData_[execScript_[0][1]].name_;
			//着付け師
			if(execScript_[0][0] == 41) return apdat_.kichiEquipData_[execScript_[0][1]].GetName();
			//マップ拡張
			if(execScript_[0][0] == 13) return Language.LT("マップの拡張");
			
			return Language.LT("報酬なし");
			
		}
		
		
		//報酬のフレーム番号
		public int GetIconFrame() {
			if(execScript_.Length == 0) return -1;
			//口紅
			if(execScript_[0][0] == 10) return 0;
			//ワンピース
			if(execScript_[0][0] == 19) {
				// Equipment type 2 maps to frame 2, type 3 maps to frame 3, and any other type
				// maps to frame 6.
				if(apdat_.equipData_[execScript_[0][1]].type_ == 2) return 2;
				if(apdat_.equipData_[execScript_[0][1]].type_ == 3) return 3;
				return 6;
			}
			//アイマスク
			if(execScript_[0][0] == 20) return apdat_.equipData_[execScript_[0][1]].type_ == 2 ? 2 : 3;
			//本
			if(execScript_[0][0] == 9) return 5;
			//コンビニ
			if(execScript_[0][0] == 11) return 5;
			//マップ拡張
			if(execScript_[0][0] == 13) return 1;
			//着付け師
			if(execScript_[0][0] == 41) return 4;
			
			// -1 is also returned for an empty script, so callers can treat -1 as having no frame.
			return -1;
		}
		
		
		//報酬の説明
		public String GetExplainText() {
			// Uses the same first-instruction switch as GetRewardText to choose a localized
			// phrase.
			if(execScript_.Length == 0) return Language.LT("なし");
			//口紅
			if(execScript_[0][0] == 10) return Language.LT("が手に入る！");
			//ワンピース
			if(execScript_[0][0] == 19) return Language.LT("が手に入る！");
			//アイマスク
			if(execScript_[0][0] == 20) return Language.LT("が手に入る！");
			//本
			if(execScript_[0][0] == 9) return Language.LT("が手に入る！");
			//コンビニ
			if(execScript_[0][0] == 11) return Language.LT("が販売開始！");
			//マップ拡張
			if(execScript_[0][0] == 13) return Language.LT("が広がる！");
			//着付け師
			if(execScript_[0][0] == 41) return Language.LT("が手に入る！");
			
			return Language.LT("なし");
			
		}
		
		
		//格付け(満点時事務所数)
		public static int GetKakuduke() {
			//級に応じて数を変更(ステータスと合わせる)
			return AppData.ClampMax(apdat_.GetKogaisyaList().Size() / 7, 23);
		}

	}

}
