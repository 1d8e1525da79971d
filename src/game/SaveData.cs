using main;

namespace game
{
	// save_.ints の添字と値（自動補充）
	public static class SaveData
	{
		public const int INT_BUILD_FUKIDASHI = 30;	// 自動補充 0:ON 1:OFF
		public const int INT_ITEMUSE_SORT = 31;		// 補充方法
		public const int INT_TOUKA_SHINZEN = 43;	// 自動補充を入手済み

		public const int ITEMUSE_SORT_RANK_NONE = AppData.ZIDOU_HOJUU_RANK_HIKUI;
		public const int ITEMUSE_SORT_RANK_SMALL = AppData.ZIDOU_HOJUU_RANK_TAKAI;
		public const int ITEMUSE_SORT_LARGE = AppData.ZIDOU_HOJUU_SYOZISUU;
	}
}
