/*
 * Defines a reward record, loaded from a tab-separated row, that pays out when a group of humans
 * matches its kosei1_ or syumi1_ value. Load sets the shared static apdat_ and reads the fields in
 * column order. Nothing is saved, since Serialize and Deserialize are empty. IsCombination counts
 * matches across a Vector of Human objects.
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

namespace data{
//着付け報酬データ
	public class EquipCMBData : BaseData {
		public static AppData apdat_;
		
		public String name_;  //名まえ
		public int kosei1_;	//固性1
		public int syumi1_;	//趣味1
		/// <summary>
		/// These fields are loaded but not read elsewhere in this class.
		/// </summary>
		public int num_;	//揃い報酬
		public int para0_;	//報酬マネーorパラ定数
		public int para1_;	//報酬内タイトル設定特定番号

		public const int FLAG_INIT_FIND = 1<<0;//最初から取得しているトロフィー
		
		public EquipCMBData(){}
		//ロード用
		public EquipCMBData(int id, String src) {
			id_ = id;
			Load(src);
		}
		
		//最初から
		public void NewGame() {
		}
		
		public void Load(String src) {
			if(apdat_ == null) apdat_=AppData.GetInstance();
			int s=0;
			String[] t=StringUtil.Split(src,"\t");
			id_=JInteger.ParseInt(t[s++]);
			name_=t[s++];
			kosei1_=JInteger.ParseInt(t[s++]);
			syumi1_=JInteger.ParseInt(t[s++]);
			num_=JInteger.ParseInt(t[s++]);
			para0_=JInteger.ParseInt(t[s++]);
			para1_=JInteger.ParseInt(t[s++]);
			flag_ = JInteger.ParseInt(t[s++]);
		}
		
		 //セーブ
		public  void Serialize(OutputStream os) {
		}
		
	    //ロード
		public  void Deserialize(InputStream stream) {
		}

		/// <summary>
		/// Returns a pair {match count, index of the first matching human}; a kosei1_ or syumi1_
		/// value of -1 turns that test off, and one human can count twice.
		/// </summary>
		public int[] IsCombination(Vector humans){
			int combi = 0;
			int data_ = -1;
			for(int i=0; i<humans.Size(); i++){
				Human human = (Human)humans.ElementAt(i);
				if(kosei1_ != -1 && kosei1_==human.kosei_){
					combi++;
					if(data_ == -1) data_=i;
				}
				if(syumi1_ != -1 && syumi1_==human.syumi_){
					combi++;
					if(data_ == -1) data_=i;
				} 
			}
			// Example: with kosei1_ 3 and syumi1_ -1, humans at indices 1 and 4 with kosei 3 give
			// {2,1}, while a single match gives {0,-1}.
			if(combi < 2){ combi=0; data_=-1; }	//コンビネーションが揃っていない場合
			int[] result = new int[]{combi, data_};
			return result;
		}

	}

}
