using system.billing.ui;
using system.coin.ui;

namespace system.coin {
	// コイン管理（ゲーム側）
	public class MyCoin : CoinManager {
		// ログの種類（AppData.AddMedal: 0 ゲーム内, 1 広告, 2 アプリ内課金）
		public static readonly string[] LOGTYPENAMES = { "ｹﾞｰﾑ内", "広告", "課金", "ﾎﾞｰﾅｽ", "ｲﾝｽﾄｰﾙ", "ﾌﾚﾝﾄﾞ", "ﾚﾋﾞｭｰ" };

		private MyCoin() {
		}

		public static new MyCoin GetInstance() {
			if(instance_ == null) {
				instance_ = new MyCoin();
			}
			return (MyCoin)instance_;
		}

		public void Init() {
			NewGame(false);
		}

		// 追加（課金アイテムで買ったコインはそのアイテムのコインセット）
		public void AddCoin(int add, BillingItem item, int logType, params int[] logParams) {
			if(add < 0) {
				UseCoin(-add, logType, logParams);
				return;
			}
			int before = GetCoin();
			AddCoin(new CoinSet(item != null ? item.GetId() : -1, add));
			Log(logType, before);
		}
	}
}
