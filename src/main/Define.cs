namespace main
{
	// キャラ画像の形式とスタミナの上限
	public static class Define
	{
		public const int charaFormatVersion = 1;
		public const int MAX_STAMINA = 5;
	}
}
