/*
 * Stores an integer id and bit flags tested by mask.
 */
namespace data
{
	public class BaseData
	{
		public int id_;
		public int flag_;

		public BaseData()
		{}

		public bool Check(int bit)
		{
			// Any shared bit counts: flag_ 5, bit 6 gives true.
			return (flag_ & bit) != 0;
		}
	}
}
