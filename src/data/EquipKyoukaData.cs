/*
 * Holds one enhancement row for an equip group and level, parsed from a tab-separated line: a
 * material table, per-rank additions and flags. GetCurrentData finds the row for a group and level
 * in the shared AppData list, and GetSozaiList turns the material table into per-rank counts,
 * built lazily and cached on first use.
 */
using kairo.unity.ui;
using java.io;
using java.lang;
using java.util;
using kairo.unity.util;

namespace data
{
	public class EquipKyoukaData : BaseData
	{
		public static main.AppData apdat_;

		public int group_;
		public int level_;
		private int[][] sozai_;
		private int[] add_;
		private int[][][] _sozaiGetsugaku;
		private int[][][] _sozai;
		private int[][][] _sozaiNormal;

		public EquipKyoukaData ()
		{
		}

		public EquipKyoukaData (int id, string src)
		{
			id_ = id;
			Load (src);
		}

		public void Load (string src)
		{
			if (apdat_ == null) {
				apdat_ = main.AppData.GetInstance ();
			}

			int c = 0;
			string[] t = StringUtil.Split (src, "\t");
			id_ = JInteger.ParseInt (t[c++]);
			group_ = JInteger.ParseInt (t[c++]);
			level_ = JInteger.ParseInt (t[c++]);
			sozai_ = main.AppData.GetInt2Array (t[c++]);
			add_ = main.AppData.GetIntArray (t[c++]);
			flag_ = JInteger.ParseInt (t[c++]);
		}

		/// <summary>
		/// Linear scan returning the first non-null row matching both group and level, or null when
		/// none does.
		/// </summary>
		public static EquipKyoukaData GetCurrentData (int group, int level)
		{
			main.AppData apdat = main.AppData.GetInstance ();
			for (int i = 0; i < apdat.equipKyoukaData_.Length; i++) {
				if (apdat.equipKyoukaData_[i] == null) {
					continue;
				}
				if (apdat.equipKyoukaData_[i].group_ != group) {
					continue;
				}
				if (apdat.equipKyoukaData_[i].level_ == level) {
					return apdat.equipKyoukaData_[i];				
				}
			}
			return null;
		}

		/// <summary>
		/// Builds eight per-rank tables once per instance: rare equips get the base count plus
		/// add_[rank], others two thirds of it (minimum 1) plus add_[rank], so base 9 with add 2
		/// gives 11 or 8. Needs add_ with at least 8 entries and equip.rank_ in 0..7.
		/// </summary>
		public int[][] GetSozaiList (EquipData equip)
		{
			if (_sozai == null) {
                _sozai = JTool.MakeArray<int[][][]>(8, sozai_.Length, 2);
				for (int i = 0; i < _sozai.Length; i++) {
					for (int j = 0; j < sozai_.Length; j++) {
						_sozai[i][j][0] = sozai_[j][0];
						_sozai[i][j][1] = sozai_[j][1];
						_sozai[i][j][1] += add_[i];
					}
				}
			}
			if (_sozaiNormal == null) {
                _sozaiNormal = JTool.MakeArray<int[][][]>(8, sozai_.Length, 2);
				for (int i = 0; i < _sozaiNormal.Length; i++) {
					for (int j = 0; j < sozai_.Length; j++) {
						_sozaiNormal[i][j][0] = sozai_[j][0];
						_sozaiNormal[i][j][1] = sozai_[j][1];
						_sozaiNormal[i][j][1] = _sozaiNormal[i][j][1] * 2 / 3;
						if (_sozaiNormal[i][j][1] <= 0) {
							_sozaiNormal[i][j][1] = 1;
						}
						_sozaiNormal[i][j][1] += add_[i];
					}
				}
			}
			if (equip.rare_ == EquipData.RARE_RARE) {
				return _sozai[equip.rank_];
			} else {
				return _sozaiNormal[equip.rank_];
			}
		}
	}
}
