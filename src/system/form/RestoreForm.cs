using system.billing.ui;

namespace system.form {
	// 購入の復元：ストアの購入を読み直して反映する
	public class RestoreForm : HttpForm {
		public RestoreForm(HttpMethod resultMethod) : base(null, resultMethod) {
			SetConnectMethod(delegate(HttpForm form, ResultData data){
				BillingManager billing = BillingManager.GetInstance();
				billing.UpdateBillingItems(true);
				billing.RegistApplyTask(true);
			});
		}

		public override bool Finish(){
			base.Finish();
			BillingManager.GetInstance().UpdateApplyTask(true);
			return true;
		}
	}
}
