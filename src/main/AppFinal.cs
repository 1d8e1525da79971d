namespace main
{
	// 隣のマスへの向き (x, y) と逆向き
	public static class AppFinal
	{
		public static readonly int[] DIRECT1 = { 1, 0 };
		public static readonly int[] DIRECT_REVERSE1 = { -1, 0 };
		public static readonly int[] DIRECT2 = { -1, 0 };
		public static readonly int[] DIRECT_REVERSE2 = { 1, 0 };
		public static readonly int[] DIRECT3 = { 0, -1 };
		public static readonly int[] DIRECT_REVERSE3 = { 0, 1 };
		public static readonly int[] DIRECT4 = { 0, 1 };
		public static readonly int[] DIRECT_REVERSE4 = { 0, -1 };
	}
}
