using system.install.ui;

namespace system.install
{
    // インストールボーナス（ゲーム側）
    public class MyInstall : InstallManager
    {
        private MyInstall() { }

        public static new MyInstall GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new MyInstall();
            }
            return (MyInstall)instance_;
        }

        // ボーナスはコインで受け取る
        public override void Provisioning(BonusItem item)
        {
            if (item != null && item.GetBonusValue() > 0)
            {
                main.AppData.GetInstance().AddMedal(item.GetBonusValue(), 4);
            }
            base.Provisioning(item);
        }
    }
}
