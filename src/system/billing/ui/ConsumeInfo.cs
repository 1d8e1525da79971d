/*
 * Tracks a consumable purchase: remaining amount, maximum, bonus, purchase time and flags, each
 * kept in SecureInt or SecureLong wrappers that are replaced rather than changed. The remaining
 * amount counts only within a validity window measured from the purchase time. Expired items read
 * as zero and refuse consumption. SubConsumeLife returns whatever part of a request it could not
 * cover, so a caller can carry the rest to another item. Serialize and Deserialize move five
 * values in one fixed order.
 */
using java.io;
using java.lang;
using main;
using kairo.common.cfg;
using kairo.unity.util;

namespace system.billing.ui{
public class ConsumeInfo {
    public static int BONUS_RATIO = 25;

    public const int FLAG_LOG_ADDED = 1 << 1;

    public BillingItem parent_;
    
    /// <summary>
    /// Read only when Config.DEBUG is set; otherwise GetValidityPeriod uses the same number as a
    /// literal.
    /// </summary>
    public static long validityPeriod_ = 15552000; // 60*60*24*30*6
    
    //消費量
    private SecureInt consumeLifeNow_;
    private SecureInt consumeLifeMax_;
    private SecureInt bonusValue_;
    private SecureLong purchaseTime_;

    private SecureInt flag_;


    /// <summary>
    /// Amounts are set only for provision type "coin", with remaining = provision value + bonus, so
    /// 100 and 25 give 125. Any other item keeps zeros, and IsConsume reports false.
    /// </summary>
    public ConsumeInfo(BillingItem parent, int bonus, long purchaseTime) {
        parent_ = parent;
        consumeLifeNow_ = new SecureInt();
        consumeLifeMax_ = new SecureInt();
        bonusValue_ = new SecureInt();
        purchaseTime_ = new SecureLong(purchaseTime);
        flag_ = new SecureInt();
        if (parent_.GetProvisionType() != null &&
                parent_.GetProvisionType().Equals("coin"))
        {
            bonusValue_ = new SecureInt(bonus);
            consumeLifeMax_ = new SecureInt(parent_.GetProvisionValue());
            consumeLifeNow_ = new SecureInt(consumeLifeMax_.Get() + bonus);
        }
    }

    /*! \brief 所持期間内か */
    public bool IsValidityPeriod() {
        return 0 < GetValidityPeriod();
    }

    /*! \brief 所持期間が経過するまでの時間[秒]を返す */
    public long GetValidityPeriod() {
        // Any purchase time of zero or less, including the zero GetPurchaseTime returns when it
        // has no time, counts as expired.
        long purchase = GetPurchaseTime();
        if(purchase <= 0) {
            return 0;
        }
        long time;
        // An AppData time of 0 or -1 is treated as unavailable, and the device clock is used
        // instead.
        if(AppData.GetTimeMillis() == 0 || AppData.GetTimeMillis() == -1) {
            time = ClockTime.GetTime();
        } else {
            time = AppData.GetTimeMillis();
        }
        time -= purchase;
        time /= 1000; //秒に変換

        long validity;
        if(Config.DEBUG) {
            validity = validityPeriod_ - time;
        } else {
            validity = 15552000 - time;//60*60*24*30*6 - time;
        }
        // The result is clamped at zero, so an item bought 1000 s ago has 15551000 s left and an
        // older one has 0.
        if(validity < 0) {
            validity = 0;
        }
        return validity;
    }

    /*! \brief 所持期間表示文字列 */
    public string GetValidityPeriodStr() {
        long validity = GetValidityPeriod();
        if(validity <= 0) {
            return Language.LT("有効期間が過ぎました", string.Empty);
        } else {
            long day = validity / (60*60*24);
            // Partial days round up: 90000 s is day 1 and shows as 2. Under a day, the format
            // switches to hours, minutes and seconds.
            if(0 < day) {
                return Language.LT("有効期間 <0>日", day + 1);
            } else {
                validity -= day * (60*60*24);
                long hour = validity / (60*60);
                // For 3725 s, this gives hour 1, minute 2 and second 5, sent as the tab-joined
                // arguments 1, 02 and 05.
                long mini = (validity - hour*(60*60)) / 60;
                long seco = (validity - hour*(60*60)) % 60;
                return Language.LT("有効期間 <0>:<1>:<2>", 
                            hour + "\t" +
                            StringUtil.FormatString(mini + "", 2, '0') + "\t" +
                            StringUtil.FormatString(seco + "", 2, '0')
                       );
            }

        }
    }

    /*! \brief 商品取得日[ms]を返す。 */
    public long GetPurchaseTime() {
        if(parent_ == null) {
            return 0;
        }
        // When flag 1 is set on the parent, the stored time is used. Otherwise the parent must be
        // in state 1 with a purchase record.
        if(parent_.Check(1)) {
            return purchaseTime_.Get();
        } else {
            if(parent_.GetState() != 1
                    || parent_.GetPurchase() == null) {
                return 0;
            } else {
                return parent_.GetPurchase().GetPurchaseTime();
            }
        }
    }

    /*! \brief 商品取得日[ms]を設定する。
        デバッグ時のみ有効
     */
    public void SetPurchaseTime(long time) {
        if(Config.DEBUG) {
            //落とした時刻から有効期限を設定
            purchaseTime_ = new SecureLong(time);
        }
    }
    
    /*! \brief 商品量を返す。有効期間切れなら０ */
    public int GetConsumeLife() {
        return GetConsumeLife(true);
    }

    public int GetConsumeLife(bool invalidIsZero) {
        if(invalidIsZero && !IsValidityPeriod()) {
            return 0;
        }
        return consumeLifeNow_.Get();
    }

    /*! \brief 商品量を減らす */
    public int SubConsumeLife(int sub) {
        //有効期限切れなら減らさない
        if(!IsValidityPeriod()) {
            return sub;
        }

        if(consumeLifeNow_.Get() <= 0) {
            return sub;
        }
        // Any shortfall is returned. With 10 left, taking 4 leaves 6 and returns 0, while taking
        // 15 sets it to 0 and returns 5.
        consumeLifeNow_ = new SecureInt(consumeLifeNow_.Get() - sub);
        //残りが無いようなら次の商品を
        if(0 < consumeLifeNow_.Get()) {
            return 0;
        } else {
            sub = JMath.Abs(consumeLifeNow_.Get());
            consumeLifeNow_ = new SecureInt(0);
            return sub;
        }
    }

    /*! \brief 商品最大量を返す */
    public int GetConsumeMax() {
        return consumeLifeMax_.Get();
    }

    /*! \brief 商品ボーナス量を返す */
    public int GetConsumeBonus() {
        return bonusValue_.Get();
    }

    /*! \brief ボーナス量と消費量を設定する */
    public void AddConsumeBonus(int value) {
        // The remaining amount is overwritten with the value rather than increased, and the
        // maximum is left as it was.
        bonusValue_ = new SecureInt(value);
        consumeLifeNow_ = new SecureInt(value);
    }

    /*! \brief 消費有りアイテムならtrue */
    public bool IsConsume() {
        return 0 < consumeLifeMax_.Get();
    }


    /// <summary>
    /// Flags are bit masks such as FLAG_LOG_ADDED, which is 2.
    /// </summary>
    public void BitOn(int flag) {
        flag_ = new SecureInt(BitUtil.On(flag_.Get(), flag));
    }

    public bool Check(int flag) {
        return BitUtil.Check(flag_.Get(), flag);
    }

    
    /// <summary>
    /// The fields are written as remaining, maximum, bonus, purchase time and flags. Deserialize
    /// must read them in this order, and the parent is not written.
    /// </summary>
    public void Serialize(OutputStream os) {
        StreamUtil.WriteInt(os, consumeLifeNow_.Get());
        StreamUtil.WriteInt(os, consumeLifeMax_.Get());
        StreamUtil.WriteInt(os, bonusValue_.Get());
        StreamUtil.WriteLong(os, purchaseTime_.Get());
        StreamUtil.WriteInt(os, flag_.Get());
    }

    
    public void Deserialize(InputStream stream) {
        consumeLifeNow_ = new SecureInt(StreamUtil.ReadInt(stream));
        consumeLifeMax_ = new SecureInt(StreamUtil.ReadInt(stream));
        bonusValue_ = new SecureInt(StreamUtil.ReadInt(stream));
        purchaseTime_ = new SecureLong(StreamUtil.ReadLong(stream));
        flag_ = new SecureInt(StreamUtil.ReadInt(stream));
    }


    //--------- for DEBUG -------------
    
    public void ResetConsumeLife(){
        // Outside DEBUG this does nothing. Inside, it refills the item to the maximum, without the
        // bonus.
        if(!Config.DEBUG) {
            return;
        }
        consumeLifeNow_ = new SecureInt(consumeLifeMax_.Get());
    }
}
}
