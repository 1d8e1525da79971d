// Constants of the framework's data records.
namespace kairo.data
{
	public static class Data
	{
		// Record open from the start (the first flag bit of a record, as Character.FLAG_INIT_FIND).
		public const int FLAG_OPEN = 1 << 0;
	}
}
