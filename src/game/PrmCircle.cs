using data;

namespace game
{
	// ステージのフラグ
	public static class PrmCircle
	{
		public const int CHECK_ESTER = StageData.FLAG_KYODAIKA;
	}
}
