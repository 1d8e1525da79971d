/*
 * Holds name fragments parsed from tab-separated rows and builds random names from them. MakeName
 * joins a family part and a given part, in an order set by AppData.IsJapaneseStyle. Each part
 * takes a main fragment chosen by a counter kept in save data and, outside English, may add a
 * suffix fragment. The static apdat_ is set only by the row constructor, so at least one must run
 * before the Make methods.
 */
using System;
using java.io;
using java.lang;
using java.util;
using kairo.unity.util;
using main;

namespace data
{
	public class NameData : BaseData
	{
		public NameData()
		{
		}

		public NameData(string src)
		{
			if (NameData.apdat_ == null)
			{
				NameData.apdat_ = AppData.GetInstance();
			}
			this.Load(src);
		}

		public void Load(string src)
		{
			int num = 0;
			string[] array = StringUtil.Split(src, "\t");
			this.id_ = JInteger.ParseInt(array[num++]);
			this.name_ = array[num++];
			this.gender_ = JInteger.ParseInt(array[num++]);
			this.flag_ = JInteger.ParseInt(array[num++]);
			// Entries start unfound and become found at once when Check(1) succeeds, as NewGame
			// also does.
			this.state_ = 0;
			if (this.Check(1))
			{
				this.state_ = 1;
			}
		}

		public void ChangeState(int state)
		{
			this.state_ = state;
		}

		public void Deserialize(InputStream stream)
		{
			// Reads one byte, the same width Serialize writes, so saved data stays aligned.
			this.state_ = (int)StreamUtil.ReadByte(stream);
		}

		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteByte(os, (sbyte)this.state_);
		}

		public void NewGame()
		{
			this.state_ = 0;
			if (this.Check(1))
			{
				this.state_ = 1;
			}
		}

		public static string MakeName(int gender)
		{
			if (AppData.IsJapaneseStyle())
			{
				return NameData.MakeLastName(gender) + NameData.MakeFirstName(gender);
			}
			return NameData.MakeFirstName(gender) + " " + NameData.MakeLastName(gender);
		}

		public static string MakeFirstName(int getnder)
		{
			string text = string.Empty;
			// Candidates need gender_ 2 or the requested gender. In English, flags 8 and 16 both
			// feed the main list, so an entry with both is drawn twice as often. Otherwise flag 16
			// entries feed the suffix list.
			Vector vector = new Vector();
			Vector vector2 = new Vector();
			for (int i = 0; i < NameData.apdat_.nameData_.Length; i++)
			{
				NameData nameData = NameData.apdat_.nameData_[i];
				if (nameData != null && (nameData.gender_ == 2 || nameData.gender_ == getnder))
				{
					if (Language.English())
					{
						if (nameData.Check(8))
						{
							vector.AddElement(nameData);
						}
						if (nameData.Check(16))
						{
							vector.AddElement(nameData);
						}
					}
					else
					{
						if (nameData.Check(8))
						{
							vector.AddElement(nameData);
						}
						if (nameData.Check(16))
						{
							vector2.AddElement(nameData);
						}
					}
				}
			}
			// The counter in save slot 59 picks the entry, which needs a non-empty main list to
			// avoid division by zero. For example, counter 7 with 3 candidates picks index 1 and
			// stores 8. Reaching int.MaxValue wraps the counter to 0.
			NameData nameData2 = (NameData)vector.ElementAt(NameData.apdat_.save_.ints[59] % vector.Size());
			text += nameData2.name_;
			NameData.apdat_.save_.ints[59] = (NameData.apdat_.save_.ints[59] + 1) % int.MaxValue;
			// A flag 64 main entry, English mode or an empty suffix list ends the name at the main
			// fragment.
			if (nameData2.Check(64))
			{
				return text;
			}
			if (Language.English())
			{
				return text;
			}
			if (vector2.Size() == 0)
			{
				return text;
			}
			// The loop tries each suffix entry at most once, cycling from a random start. With 3
			// entries, index 2 moves on to 0.
			int num = AppData.Random(vector2.Size());
			for (int j = 0; j < vector2.Size(); j++)
			{
				NameData nameData3 = (NameData)vector2.ElementAt(num);
				// An empty suffix is accepted unless the main entry has flag 32. A non-empty one
				// is accepted only if the total length stays within 4. If nothing fits, the main
				// fragment is returned alone.
				if (StringEx.Length(nameData3.name_) == 0)
				{
					if (!nameData2.Check(32))
					{
						text += nameData3.name_;
						break;
					}
				}
				else if (StringEx.Length(text) + StringEx.Length(nameData3.name_) <= 4)
				{
					text += nameData3.name_;
					break;
				}
				num = (num + 1 + vector2.Size()) % vector2.Size();
			}
			return text;
		}

		public static string MakeLastName(int gender)
		{
			string text = string.Empty;
			Vector vector = new Vector();
			Vector vector2 = new Vector();
			for (int i = 0; i < NameData.apdat_.nameData_.Length; i++)
			{
				NameData nameData = NameData.apdat_.nameData_[i];
				if (nameData != null && (nameData.gender_ == 2 || nameData.gender_ == gender))
				{
					if (Language.English())
					{
						if (nameData.Check(2))
						{
							vector.AddElement(nameData);
						}
						if (nameData.Check(4))
						{
							vector.AddElement(nameData);
						}
					}
					else
					{
						if (nameData.Check(2))
						{
							vector.AddElement(nameData);
						}
						if (nameData.Check(4))
						{
							vector2.AddElement(nameData);
						}
					}
				}
			}
			// Follows the MakeFirstName scheme, using flags 2 and 4, save slot 60 and a total
			// length limit of 3.
			NameData nameData2 = (NameData)vector.ElementAt(NameData.apdat_.save_.ints[60] % vector.Size());
			text += nameData2.name_;
			NameData.apdat_.save_.ints[60] = (NameData.apdat_.save_.ints[60] + 1) % int.MaxValue;
			if (nameData2.Check(64))
			{
				return text;
			}
			if (Language.English())
			{
				return text;
			}
			if (vector2.Size() == 0)
			{
				return text;
			}
			int num = AppData.Random(vector2.Size());
			for (int j = 0; j < vector2.Size(); j++)
			{
				NameData nameData3 = (NameData)vector2.ElementAt(num);
				if (StringEx.Length(nameData3.name_) == 0)
				{
					if (!nameData2.Check(32))
					{
						text += nameData3.name_;
						break;
					}
				}
				else if (StringEx.Length(text) + StringEx.Length(nameData3.name_) <= 3)
				{
					text += nameData3.name_;
					break;
				}
				num = (num + 1 + vector2.Size()) % vector2.Size();
			}
			return text;
		}

		public static AppData apdat_;

		public string name_;

		public int gender_;

		public const int FAMILY_NAME = 0;

		public const int GIVEN_NAME = 1;

		public const int STATE_UNFINDED = 0;

		public const int STATE_FINDED = 1;

		public int state_;

		public const int FLAG_INIT = 1;

		public const int FLAG_LAST_NAME0 = 2;

		public const int FLAG_LAST_NAME1 = 4;

		public const int FLAG_FIRST_NAME0 = 8;

		public const int FLAG_FIRST_NAME1 = 16;

		public const int FLAG_SINGLE_NG = 32;

		public const int FLAG_SINGLE_ONLY = 64;
	}
}
