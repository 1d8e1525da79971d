namespace form
{
	public static class MyManager
	{
		// イベントリソースの数（eventIds_ は 0〜16）
		public const int MFB_MAX_RESEVENT = 17;
	}
}
