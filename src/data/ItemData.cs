/*
 * Models a purchasable or obtainable item: its static definition parsed from a tab-separated line,
 * its per-game state such as found, new, stock and purchase counts, and how its icon is drawn.
 * Load parses the definition and presets the state from flags, and NewGame resets the counters and
 * copies the initial count into stock. Serialize and Deserialize persist the same eight values in
 * the same order. Buy optionally runs the item's action script and then adds stock, and AddStock
 * also marks any linked material entry in AppData as found.
 */
using UnityEngine;
using kairo.unity.ui;
using kairo.unity.util;
using java.lang;
using java.io;
using main;
using form;
using data;

namespace data
{
    public class ItemData : BaseData
    {
        public static AppData apdat_;

        /// <summary>
        /// Set from the constructor's position argument rather than from the data line.
        /// </summary>
        public int sort_;
        public string name_;
        public int type_;
        public int icon_;
        public int level_;
        public int rank_;
        /// <summary>
        /// Initial quantity from the data line; NewGame copies it into stock_.
        /// </summary>
        public int have_;
        /// <summary>
        /// Upper bound that AddStock clamps stock_ to.
        /// </summary>
        public int haveMax_;
        public int kounyuuType_;
        public int price_;
        public string productId_;
        /// <summary>
        /// Action script run by Buy when FLAG_EXEC is set.
        /// </summary>
        public int[][] itemScript_;
        /// <summary>
        /// Index into AppData.chipModels_, or -1 when the item has no chip model; Draw uses it to
        /// choose how to render.
        /// </summary>
        public int chip_;
        public string explain_;
        public string explainUse_;
        public string explainOsusume_;
        public int value_;
        public int skill_;
        public int element_;
        public int downLevel_;
        public int downNum_;
        /// <summary>
        /// Index into AppData.sozaiData_, or -1 for none; it takes precedence over chip_ in Draw.
        /// </summary>
        public int sozai_;
        /// <summary>
        /// Duration in minutes; GetSecond converts it to seconds.
        /// </summary>
        public int minute_;

        /// <summary>
        /// Single-bit flags, each a distinct power of two from 2^0 to 2^30, tested through Check on
        /// flag_.
        /// </summary>
        public const int FLAG_INIT = 1;
        public const int FLAG_ARRIVAL = 2;
        public const int FLAG_AUTO_ARRIVAL = 4;
        public const int FLAG_EXEC = 8;
        public const int FLAG_CHARACTER_USE = 16;
        public const int FLAG_MAPCHIP_USE = 32;
        public const int FLAG_ZENTAI = 64;
        public const int FLAG_KOSEI = 128;
        public const int FLAG_SYUMI = 256;
        public const int FLAG_STAGE = 512;
        public const int FLAG_SPEED_UP = 1024;
        public const int FLAG_STAMINA_KAIHUKU = 2048;
        public const int FLAG_ONIKU_KAIHUKU = 4096;
        public const int FLAG_TIME_CAPSUL = 8192;
        public const int FLAG_HP_UP = 16384;
        public const int FLAG_CHIKARA_UP = 32768;
        public const int FLAG_MAMORI_UP = 65536;
        public const int FLAG_NINKI_UP = 131072;
        public const int FLAG_KAIHUKU = 262144;
        public const int FLAG_FUKKATSU = 524288;
        public const int FLAG_ESA = 1048576;
        public const int FLAG_TEKI_WO_YOSETSUKENAI = 2097152;
        public const int FLAG_AD_OFF = 4194304;
        public const int FLAG_STAMINA_HERANAI = 8388608;
        public const int FLAG_CHARA_MAKE = 16777216;
        public const int FLAG_ONE_TIME = 33554432;
        public const int FLAG_AUTO_ENABLE = 67108864;
        public const int FLAG_HAZURE = 134217728;
        public const int FLAG_DONT_USE = 268435456;
        public const int FLAG_ZIKAN_ENTYOU = 536870912;
        public const int FLAG_HENSHIN = 1073741824;

        public const int TYPE_NONE = 0;
        public const int TYPE_TANE = 1;
        public const int TYPE_SONOTA = 2;
        public const int TYPE_END = 3;

        public const int KOUNYUUTYPE_MONEY = 0;
        public const int KOUNYUUTYPE_TICKET = 1;
        public const int KOUNYUUTYPE_GENKIN = 2;
        public const int KOUNYUUTYPE_END = 3;
        /// <summary>
        /// Has two entries only, so it can be indexed by KOUNYUUTYPE_MONEY and KOUNYUUTYPE_TICKET
        /// but not by KOUNYUUTYPE_GENKIN.
        /// </summary>
        public static readonly string[] KOUNYUUTYPE_SHOP_TEXT = new string[]{"アイテム", "スペシャル"};

        public const int TRADEEFF_SATISFACTION = -1;
        public const int TRADEEFF_MONEY = -2;

        public const int ARRIVAL_INTERVAL = 0;
        public const int ARRIVAL_NUM = 1;
        public const int ARRIVAL_MAX_NUM = 2;

        public const int STATE_UNFINDED = 0;
        public const int STATE_FINDED = 1;
        public int state_;
        public int buyNum_;
        public int useNum_;
        /// <summary>
        /// Load clears it; NewGame sets it, and so does the first transition to found in
        /// ChangeState.
        /// </summary>
        public bool new_;
        public bool purchase_;
        public int makeCount_;
        /// <summary>
        /// Current owned count: AddStock caps it at haveMax_ and SubStock floors it at 0.
        /// </summary>
        public int stock_;

        /// <summary>
        /// Saved and loaded but not changed anywhere in this class.
        /// </summary>
        public int enableNum_;

        //========= 初期化 =========
        //新規時／ロード時　初期化関数 ( コンストラクタ )
        public ItemData()
        {
        }

        //行程指定文字列　結果 読み込み用 ( コンストラクタ )
        public ItemData(int no, string src)
        {
            sort_ = no;

            Load(src);
        }

        //行程指定文字列を結果 　結果 読み込み用
        public void Load(string src)
        {
            if (apdat_ == null)
            {
                apdat_ = AppData.GetInstance();
            }
            int count = 0;
            string[] buff = StringUtil.Split(src, "\t");

            id_ = JInteger.ParseInt(buff[count++]);
            name_ = buff[count++];
            type_ = JInteger.ParseInt(buff[count++]);
			
            icon_ = JInteger.ParseInt(buff[count++]);
            level_ = JInteger.ParseInt(buff[count++]);
            rank_ = JInteger.ParseInt(buff[count++]);

            have_ = JInteger.ParseInt(buff[count++]);
            haveMax_ = JInteger.ParseInt(buff[count++]);
            kounyuuType_ = JInteger.ParseInt(buff[count++]);
            price_ = JInteger.ParseInt(buff[count++]);
            productId_ = buff[count++];
            itemScript_ = EventData.ReadScript(buff[count++]);
            chip_ = JInteger.ParseInt(buff[count++]);
			
            explain_ = buff[count++];
            explainUse_ = buff[count++];
            explainOsusume_ = buff[count++];
			
            value_ = JInteger.ParseInt(buff[count++]);
            skill_ = JInteger.ParseInt(buff[count++]);
            element_ = JInteger.ParseInt(buff[count++]);
            downLevel_ = JInteger.ParseInt(buff[count++]);
            downNum_ = JInteger.ParseInt(buff[count++]);
            sozai_ = JInteger.ParseInt(buff[count++]);
            minute_ = JInteger.ParseInt(buff[count++]);
			
            flag_ = JInteger.ParseInt(buff[count++]);

            // Load also presets the state from FLAG_INIT, so the definition is usable before
            // NewGame or Deserialize runs.
            new_ = false;
            state_ = STATE_UNFINDED;
			
            if (Check(FLAG_INIT))
            {
                state_ = STATE_FINDED;
            }
			
            // A product id that is blank or only whitespace is stored as null, so callers need to
            // test only for null.
            if (productId_ != null && StringEx.Length(productId_.Trim()) == 0)
            {
                productId_ = null;
            }
        }

        //============================
        // 新規ゲーム時の初期化
        //============================
        public void NewGame()
        {
            buyNum_ = 0;
            useNum_ = 0;
            state_ = STATE_UNFINDED;
            new_ = true;
            purchase_ = false;

            // Initially found items start as found; those that also carry FLAG_ARRIVAL start
            // already marked as purchased.
            if (Check(FLAG_INIT))
            {
                state_ = STATE_FINDED;
                if (Check(FLAG_ARRIVAL))
                {
                    purchase_ = true;
                }
            }
            makeCount_ = 0;
            // Stock starts at the definition's initial quantity, not at zero.
            stock_ = have_;
        }

        //============================
        // デシリアライズ（ロード用）
        //============================
        public void Deserialize(InputStream stream)
        {
            // Reads in the exact order Serialize writes: int, int, byte, bool, int, bool, int,
            // int; any change to one side must be mirrored in the other.
            buyNum_ = StreamUtil.ReadInt(stream);
            useNum_ = StreamUtil.ReadInt(stream);
            state_ = StreamUtil.ReadByte(stream);
            new_ = StreamUtil.ReadBoolean(stream);
            makeCount_ = StreamUtil.ReadInt(stream);
            purchase_ = StreamUtil.ReadBoolean(stream);
            stock_ = StreamUtil.ReadInt(stream);
            enableNum_ = StreamUtil.ReadInt(stream);

            // Items with FLAG_HENSHIN are forced to found after loading a save, whatever state was
            // stored, and gain purchase_ if FLAG_ARRIVAL is set.
            if (Check(FLAG_HENSHIN))
            {
                state_ = STATE_FINDED;

                if (Check(FLAG_ARRIVAL))
                {
                    purchase_ = true;
                }
            }
        }

        //============================
        // シリアライズ（セーブ用）
        //============================
        public void Serialize(OutputStream os)
        {
            StreamUtil.WriteInt(os, buyNum_);
            StreamUtil.WriteInt(os, useNum_);
            // state_ is narrowed to a signed byte, which holds both state values.
            StreamUtil.WriteByte(os, (sbyte)state_);
            StreamUtil.WriteBoolean(os, new_);
            StreamUtil.WriteInt(os, makeCount_);
            StreamUtil.WriteBoolean(os, purchase_);
            StreamUtil.WriteInt(os, stock_);
            StreamUtil.WriteInt(os, enableNum_);
        }

        //============================
        // ステート遷移
        //============================
        public void ChangeState(int state)
        {
            // new_ is raised only on the transition from unfound to found, so finding an already
            // found item again leaves it unchanged.
            if (state_ == STATE_UNFINDED && state == STATE_FINDED)
            {
                new_ = true;
            }
            state_ = state;
        }

        //============================
        // アイテム購入
        //============================
        public SubForm Buy()
        {
            return Buy(1);
        }
        /// <summary>
        /// Returns the form produced by the item's script when FLAG_EXEC is set, otherwise null;
        /// stock and the purchase count are updated either way.
        /// </summary>
        public SubForm Buy(int num)
        {
            SubForm form = null;
            if (Check(FLAG_EXEC))
            {
                form = apdat_.ExecuteScript(itemScript_, false, (string)null, (int[])null, 0);
            }

            AddStock(num);
            // Passed through AppData.ClampMax with int.MaxValue as the limit.
            buyNum_ = AppData.ClampMax(buyNum_ + num, int.MaxValue);
            return form;
        }

        public int AddStock(int num)
        {
            // Gaining stock always marks the item found, which also sets new_ on its first
            // discovery.
            ChangeState(STATE_FINDED);
            stock_ += num;
            // Capped at haveMax_: with haveMax_ 99, stock 95 and num 10, stock_ becomes 99 and the
            // excess is dropped.
            if (stock_ > haveMax_)
            {
                stock_ = haveMax_;
            }
            if (sozai_ != -1)
            {
                // Marks the linked material entry found, using this class's STATE_FINDED value of
                // 1.
                apdat_.sozaiData_[sozai_].ChangeState(STATE_FINDED);
            }
            return stock_;
        }

        public int SubStock(int num)
        {
            stock_ -= num;
            // Floored at zero: stock 3 minus 5 gives 0, never a negative count.
            if (stock_ <= 0)
            {
                stock_ = 0;
            }
            return stock_;
        }

        public int GetStock()
        {
            return stock_;
        }
		
        public void Draw(kairo.unity.ui.Graphics g, int x, int y)
        {
            // Order of precedence: a material link draws the icon frame plus a rank frame offset
            // by one pixel, then a chip model is tried, and otherwise the plain icon is drawn.
            if (sozai_ != -1)
            {
                apdat_.resCom_.seb[161].DrawFrame(g, x, y, apdat_.resCom_.img, icon_, -1);
                apdat_.resCom_.seb[34].DrawFrame(g, x + 1, y + 1, apdat_.resCom_.img, apdat_.sozaiData_[sozai_].rank_, -1);
            }
            else if (chip_ != -1)
            {
                ChipModel model = apdat_.chipModels_[chip_];
                // Certain chip ids get their own position offsets; every other chip model is drawn
                // at y + 35.
                if (chip_ == 241)
                {
                    apdat_.DrawChipModel(g, model, x, (y + 40), model.frame_, 100);
                }
                else if (chip_ == 243)
                {
                    apdat_.DrawChipModel(g, model, x - 6, (y + 50), model.frame_, 100);
                }
                else if (chip_ == 247)
                {
                    apdat_.DrawChipModel(g, model, x + 35, (y + 120), model.frame_, 100);
                }
                else if (chip_ == 244)
                {
                    apdat_.DrawChipModel(g, model, x, (y + 40), model.frame_, 100);
                }
                else if (chip_ == 246)
                {
                    apdat_.DrawChipModel(g, model, x - 6, (y + 50), model.frame_, 100);
                }
                else if (chip_ == 248)
                {
                    apdat_.DrawChipModel(g, model, x - 70, (y + 100), model.frame_, 100);
                }
                else
                {
                    apdat_.DrawChipModel(g, model, x, (y + 35), model.frame_, 100);
                }
            }
            else
            {
                apdat_.resCom_.seb[161].DrawFrame(g, x, y, apdat_.resCom_.img, icon_, -1);
                // A value label is drawn for FLAG_ONIKU_KAIHUKU items only while value_ is below
                // 999, and for FLAG_KAIHUKU items at a lower position near the icon's bottom.
                if (Check(FLAG_ONIKU_KAIHUKU) && value_ < 999)
                {
                    apdat_.DrawNumImage(g, 20, string.Empty, value_, string.Empty, x + 18, y + 2, 0, 2);
                }

                if (Check(FLAG_KAIHUKU))
                {
                    apdat_.DrawNumImage(g, 20, string.Empty, value_, string.Empty, x + 18, (y + 36 - 2), 0, 66);
                }
            }
        }

        //============================
        // 秒
        //============================
        public int GetSecond()
        {
            // For example, minute_ 30 returns 1800.
            return minute_ * 60;
        }

        //============================
        // アイテム取得
        //============================
		public static ItemData GetItemData(int flag) {
            // Returns the first non-null item, in table order, for which Check(flag) passes, or
            // null if none does.
            AppData apdat = AppData.GetInstance();

            for (int i = 0; i < apdat.itemData_.Length; i++)
            {
                if (apdat.itemData_[i] == null)
                {
                    continue;
                }

                if (apdat.itemData_[i].Check(flag))
                {
                    return apdat.itemData_[i];
                }
            }
            return null;
        }
    }
}
