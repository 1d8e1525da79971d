/*
 * Holds one row of equipment evolution data parsed from a tab-separated line, and looks rows up by
 * group and number in the shared AppData table. Load caches the AppData singleton in the static
 * apdat_, while GetCurrentData fetches the singleton itself.
 */
using UnityEngine;
using kairo.unity.util;
using java.lang;
using java.io;
using main;
using form;

namespace data
{
    public class EquipShinkaData : BaseData
    {
        public static AppData apdat_;

        public int group_;
        public int num_;
        public int[] equip_;

        //========= 初期化 =========
        //新規時／ロード時　初期化関数 ( コンストラクタ )
        public EquipShinkaData()
        {
        }

        //行程指定文字列　結果 読み込み用 ( コンストラクタ )
        public EquipShinkaData(int id, string src)
        {
            // Only a provisional value: Load reads the first tab field into id_ and overwrites it.
            id_ = id;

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
            // Fields are read strictly in the order id, group, num, equip list, flag, so a line
            // with fewer than five fields fails on the array index.
            string[] buff = StringUtil.Split(src, "\t");
            
            id_ = JInteger.ParseInt(buff[count++]);
            group_ = JInteger.ParseInt(buff[count++]);
            num_ = JInteger.ParseInt(buff[count++]);
            equip_ = AppData.GetIntArray(buff[count++]);
            flag_ = JInteger.ParseInt(buff[count++]);
        }
        //================================
        // グループと番号からデータ取得
        //================================
        public static EquipShinkaData GetCurrentData(int group, int num)
        {
            // Scans in array order, skips null slots, and returns the first entry whose group_ and
            // num_ both match, or null when none does.
            AppData apdat = AppData.GetInstance();

            for (int i = 0; i < apdat.equipShinkaData_.Length; i++)
            {
                if (apdat.equipShinkaData_[i] == null)
                {
                    continue;
                }

                if (apdat.equipShinkaData_[i].group_ != group)
                {
                    continue;
                }

                if (apdat.equipShinkaData_[i].num_ == num)
                {
                    return apdat.equipShinkaData_[i];
                }
            }
            return null;
        }
    }
}
