namespace game
{
	// Seb.GetSprite() の配列の添字（チップ）
	public static class ResChipSprite
	{
		public const int TYPE = 0;
		public const int X = 6;
		public const int Y = 7;
	}
}
