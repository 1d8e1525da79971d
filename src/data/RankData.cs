/*
 * Holds one rank row parsed from a tab-separated line: six integers read in a fixed column order
 * into id_, rank_, exp_, cost_, niku_ and money_.
 */
using System;
using java.io;
using java.lang;
using java.util;
using kairo.unity.util;
using main;

namespace data
{
	public class RankData : BaseData
	{
		public RankData()
		{
		}

		public RankData(string src)
		{
			this.Load(src);
		}

		public void Load(string src)
		{
			if (RankData.apdat_ == null)
			{
				RankData.apdat_ = AppData.GetInstance();
			}
			// Columns are consumed left to right by the post-incremented index, so a line with
			// fewer than six fields fails at the first missing one.
			int num = 0;
			string[] array = StringUtil.Split(src, "\t");
			this.id_ = JInteger.ParseInt(array[num++]);
			this.rank_ = JInteger.ParseInt(array[num++]);
			this.exp_ = JInteger.ParseInt(array[num++]);
			this.cost_ = JInteger.ParseInt(array[num++]);
			this.niku_ = JInteger.ParseInt(array[num++]);
			this.money_ = JInteger.ParseInt(array[num++]);
		}

		public static AppData apdat_;

		public int rank_;

		public int exp_;

		public int cost_;

		public int niku_;

		public int money_;
	}
}
