/*
 * Parses a tab-separated roulette row into a name, two integer tables and a flag, and tracks
 * whether the entry has been found. NewGame resets that found state at the start of play.
 */
using System;
using java.io;
using java.lang;
using java.util;
using kairo.unity.util;
using main;

namespace data
{
	public class RouletteData : BaseData
	{
		public RouletteData()
		{
		}

		public RouletteData(string src)
		{
			this.Load(src);
		}

		/// <summary>
		/// Starts the entry as unfound, then switches it to found when flag bit 1, the
		/// FLAG_INIT_FIND value, is set; new_ is raised on every call.
		/// </summary>
		public void NewGame()
		{
			this.ChangeState(0);
			if (this.Check(1))
			{
				this.ChangeState(1);
			}
			this.new_ = true;
		}

		public void Load(string src)
		{
			if (RouletteData.apdat_ == null)
			{
				RouletteData.apdat_ = AppData.GetInstance();
			}
			int num = 0;
			// The third column goes through EventData.ReadScript and the fourth through
			// AppData.GetInt2Array, both producing jagged int tables.
			string[] array = StringUtil.Split(src, "\t");
			this.id_ = JInteger.ParseInt(array[num++]);
			this.name_ = array[num++];
			this.findTermScript_ = EventData.ReadScript(array[num++]);
			this.items_ = AppData.GetInt2Array(array[num++]);
			this.flag_ = JInteger.ParseInt(array[num++]);
		}

		public void ChangeState(int state)
		{
			this.state_ = state;
		}

		public void Serialize(OutputStream os)
		{
		}

		public void Deserialize(InputStream stream)
		{
		}

		public static AppData apdat_;

		public string name_;

		public int[][] findTermScript_;

		public int[][] items_;

		public const int STATE_UNFINDED = 0;

		public const int STATE_FINDED = 1;

		public int state_;

		public const int FLAG_INIT_FIND = 1;

		public bool new_;
	}
}
