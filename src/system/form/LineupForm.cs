namespace system.form {
	// スペシャルラインナップ（広告）フォーム：ラインナップが届いていないので何も出さずに閉じる
	public class LineupForm : global::form.MyFormBase {
		public const int FORMID_LINEUP = 912;

		public int type_;

		public LineupForm(int type) : base(FORMID_LINEUP) {
			this.type_ = type;
		}

		public override bool Update(){
			base.Update();
			return Pop();
		}
	}
}
