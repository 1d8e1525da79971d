using java.util;

namespace system.install.ui
{
    // サーバーから受け取ったボーナスアイテム（"gid,値,受け取り時刻,状態"）
    public class BonusItem
    {
        private int gid_;
        private int value_;
        private long receivedTimeMillis_;
        private int state_ = InstallManager.STATE_NONE;
        internal Vector<InstallManager.GameAppliState> gameAppliStateList_ = new Vector<InstallManager.GameAppliState>();

        public BonusItem(byte[] data)
        {
            string[] strs = java.lang.JString.New(data).Split(',');
            if (strs.Length < 4)
            {
                gid_ = -1;
                return;
            }
            gid_ = int.Parse(strs[0]);
            value_ = int.Parse(strs[1]);
            receivedTimeMillis_ = long.Parse(strs[2]);
            state_ = int.Parse(strs[3]);
        }

        public int GetInstallDataGid() { return gid_; }
        public int GetBonusValue() { return value_; }
        public void ClampBonusValue(int max) { value_ = System.Math.Min(value_, max); }
        public long GetReceivedTimeMillis() { return receivedTimeMillis_; }
        public int GetState() { return state_; }
    }
}
