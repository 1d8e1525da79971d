namespace form {

    using kairo.unity.ui;

    // サポート画面：エラーの内容とフレンドIDを表示する（キーで閉じる）
    public class SpForm : MyFormBase {

        public const int FORMID_SP = 914;

        private System.Exception e_;

        public SpForm() : this(null) {
        }

        public SpForm(System.Exception e) : base(FORMID_SP) {
            this.e_ = e;
        }

        public override bool Update() {
            base.Update();
            if (Canvas.GetInstance().GetKeypadState() != 0) {
                return Pop();
            }
            return true;
        }

        public override void Draw(Graphics g) {
            base.Draw(g);
            g.SetColor(255, 255, 255);
            g.DrawString("ID " + system.friend.MyFriend.GetInstance().GetFriendID(), 10, 20);
            if (this.e_ != null) {
                string[] lines = ("" + this.e_).Split('\n');
                for (int i = 0; i < lines.Length && i < 20; i++) {
                    g.DrawString(lines[i], 10, 40 + i * 12);
                }
            }
        }
    }
}
