/*
 * Holds one material row parsed from tab-separated text together with its per-game progress: a
 * found state, a stock count and an auto switch. NewGame resets state_ and auto_. Serialize and
 * Deserialize persist state_, stock_ and auto_ in that exact order. AddStock caps the count at 999
 * and SubStock floors it at 0.
 */
using System;
using java.io;
using java.lang;
using java.util;
using kairo.unity.util;
using main;

namespace data
{
	public class SozaiData : BaseData
	{
		public SozaiData()
		{
		}

		public SozaiData(int id, string src)
		{
			this.id_ = id;
			this.Load(src);
		}

		/// <summary>
		/// stock_ is left untouched, so any count held before this call survives it.
		/// </summary>
		public void NewGame()
		{
			this.ChangeState(0);
			if (this.Check(1))
			{
				this.ChangeState(1);
			}
			this.auto_ = false;
		}

		public void Load(string src)
		{
			if (SozaiData.apdat_ == null)
			{
				SozaiData.apdat_ = AppData.GetInstance();
			}
			int num = 0;
			string[] array = StringUtil.Split(src, "\t");
			this.id_ = JInteger.ParseInt(array[num++]);
			this.name_ = array[num++];
			this.type_ = JInteger.ParseInt(array[num++]);
			this.hatakeType_ = JInteger.ParseInt(array[num++]);
			this.icon_ = JInteger.ParseInt(array[num++]);
			this.rank_ = JInteger.ParseInt(array[num++]);
			this.minute_ = JInteger.ParseInt(array[num++]);
			this.exp_ = JInteger.ParseInt(array[num++]);
			this.item_ = JInteger.ParseInt(array[num++]);
			this.explain_ = array[num++];
			this.flag_ = JInteger.ParseInt(array[num++]);
		}

		public void ChangeState(int state)
		{
			this.state_ = state;
		}

		/// <summary>
		/// state_ is written as one signed byte, which holds the 0 and 1 states; Deserialize must
		/// read the same three values back in the same order.
		/// </summary>
		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteByte(os, (sbyte)this.state_);
			StreamUtil.WriteInt(os, this.stock_);
			StreamUtil.WriteBoolean(os, this.auto_);
		}

		public void Deserialize(InputStream stream)
		{
			this.state_ = (int)StreamUtil.ReadByte(stream);
			this.stock_ = StreamUtil.ReadInt(stream);
			this.auto_ = StreamUtil.ReadBoolean(stream);
		}

		/// <summary>
		/// An item_ of -1 means no linked item and gives 0; otherwise it indexes apdat_.itemData_,
		/// which needs Load to have run so that apdat_ is set.
		/// </summary>
		public int GetItemNum()
		{
			if (this.item_ == -1)
			{
				return 0;
			}
			return SozaiData.apdat_.itemData_[this.item_].GetStock();
		}

		/// <summary>
		/// Adding stock also marks the material found; for example, 995 plus 10 clamps to 999.
		/// </summary>
		public int AddStock(int num)
		{
			this.ChangeState(1);
			this.stock_ += num;
			if (this.stock_ > 999)
			{
				this.stock_ = 999;
			}
			return this.stock_;
		}

		/// <summary>
		/// For example, 3 minus 5 floors at 0.
		/// </summary>
		public int SubStock(int num)
		{
			this.stock_ -= num;
			if (this.stock_ <= 0)
			{
				this.stock_ = 0;
			}
			return this.stock_;
		}

		public int GetStock()
		{
			return this.stock_;
		}

		/// <summary>
		/// minute_ is stored in minutes, so 5 gives 300.
		/// </summary>
		public int GetSecond()
		{
			return this.minute_ * 60;
		}

		public static AppData apdat_;

		public string name_;

		public int type_;

		public int hatakeType_;

		public int icon_;

		public int rank_;

		public int minute_;

		public int exp_;

		public int item_;

		public string explain_;

		public const int STATE_UNFINDED = 0;

		public const int STATE_FINDED = 1;

		public int state_;

		public const int FLAG_INIT_FIND = 1;

		public const int TYPE_MONEY = 0;

		public const int TYPE_EXP = 1;

		public const int TYPE_RESEARCH_POINT = 3;

		public const int TYPE_SOZAI = 4;

		public const int HATAKE_TYPE_YASAI = 0;

		public const int HATAKE_TYPE_SAKANA = 1;

		public const int HATAKE_TYPE_KINZOKU = 2;

		public const int HATAKE_TYPE_END = 3;

		public const int ID_MONEY = 0;

		public const int ID_EXP = 1;

		public const int ID_NIKU = 2;

		public const long SAIKUTSU_WAIT_SECOND = -2L;

		public int stock_;

		public bool auto_;
	}
}
