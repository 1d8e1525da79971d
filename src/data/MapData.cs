/*
 * Holds one map entry parsed from a tab-separated row, plus a found state. NewGame resets that
 * state to 0, then sets it to 1 when Check(1) succeeds. Serialize and Deserialize write and read
 * nothing.
 */
using System;
using java.io;
using java.lang;
using java.util;
using kairo.unity.util;
using main;

namespace data
{
	public class MapData : BaseData
	{
		public MapData()
		{
		}

		public MapData(int id, string src)
		{
			this.id_ = id;
			this.Load(src);
		}

		public void NewGame()
		{
			this.ChangeState(0);
			if (this.Check(1))
			{
				this.ChangeState(1);
			}
		}

		public void Load(string src)
		{
			// The AppData instance lives in a static field, so the first Load fetches it and every
			// later MapData shares it.
			if (MapData.apdat_ == null)
			{
				MapData.apdat_ = AppData.GetInstance();
			}
			int num = 0;
			// Fields are read by position in a fixed order of ten, so a row with fewer columns
			// fails on the array index. The first column replaces any id_ passed to the
			// constructor.
			string[] array = StringUtil.Split(src, "\t");
			this.id_ = JInteger.ParseInt(array[num++]);
			this.name_ = array[num++];
			this.filename_ = array[num++];
			this.xnum_ = JInteger.ParseInt(array[num++]);
			this.ynum_ = JInteger.ParseInt(array[num++]);
			this.xlot_ = JInteger.ParseInt(array[num++]);
			this.ylot_ = JInteger.ParseInt(array[num++]);
			this.backSeb_ = JInteger.ParseInt(array[num++]);
			this.eventSeb_ = JInteger.ParseInt(array[num++]);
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

		public string filename_;

		public int xnum_;

		public int ynum_;

		public int xlot_;

		public int ylot_;

		public int backSeb_;

		public int eventSeb_;

		public const int STATE_UNFINDED = 0;

		public const int STATE_FINDED = 1;

		public int state_;

		public const int FLAG_INIT_FIND = 1;

		public const int FLAG_WORLD = 2;

		public const int FLAG_SEMERU = 4;

		public const int FLAG_BATTLE = FLAG_SEMERU;

		public const int FLAG_YUKI = 8;

		public const int BRIDGE_H = 80;

		public const int BRIDGE_V = 81;
	}
}
