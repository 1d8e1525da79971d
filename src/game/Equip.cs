/*
 * An owned piece of equipment built on shared EquipData. It adds its own id, level, awakening
 * (kakusei) flag and four override parameters. Each constructor calls Init, which takes an id from
 * the save counter at save_.ints[28] and moves that counter past ids already held in AppData's
 * equips_. The parameter and speed getters start from EquipData values. They add a gacha star
 * bonus and any opened kaizou skills, taken either from EquipData's kaizouSkill_ rows or, for type
 * 0 equipment, from a Friend's "&"-separated equip0_kaizou_ string. Serialize and Deserialize
 * persist the fields in one fixed order.
 */
#define DEG
using java.util;
using java.lang;
using java.io;
using kairo.unity.util;
using main;
using data;

using system.friend.ui;

namespace game
{
    public class Equip
    {
        // AppData instance
        private static AppData apdat_;

        public int id_;
        public EquipData equipData_;
        public int level_;
        public bool kakusei_;
        /// <summary>
        /// Override values. Any value above 0 is returned by GetParam as is, and 0 means no
        /// override.
        /// </summary>
        public int param0_, param1_, param2_, param3_;

        public bool remove_;

        public Equip()
        {
            Init();
        }
        public Equip(EquipData equip)
        {
            Init();
            equipData_ = equip;
            // A new instance from data starts at level 1. The parameterless constructor leaves
            // level_ at 0 for Deserialize to fill.
            level_ = 1;
        }

        private void Init()
        {
            if (apdat_ == null) {
                apdat_ = AppData.GetInstance();
            }
            // IDを割り当て、他の装備と重複しない次のIDを用意する
            if (apdat_.save_ != null) {
                id_ = apdat_.save_.ints [28];
                while (true) {
                    // The modulo keeps the counter below int.MaxValue instead of letting the
                    // increment overflow.
                    apdat_.save_.ints [28] = (apdat_.save_.ints [28] + 1) % int.MaxValue;
                    bool flg = true;
                    for (int i = 0; i < apdat_.equips_.Size() && flg; i++) {
                        Equip v = apdat_.equips_.ElementAt (i);
                        if (v.id_ == apdat_.save_.ints [28]) {
                            flg = false;
                            break;
                        }
                    }
                    if (flg) {
                        break;
                    }
                }
            }
        }

        public void AddLevel(int add)
        {
            // The level is capped at levelLimit_. For example, level 8 plus 5 with a limit of 10
            // gives 10, and IsKakusei then returns false because the level is no longer below the
            // limit.
            level_ = AppData.ClampMax(level_ + add, equipData_.levelLimit_);
            kakusei_ = IsKakusei();

            // levelHigh_ lives on the shared EquipData, so it records the highest level reached by
            // any instance of that data.
            if (level_ > equipData_.levelHigh_) {
                equipData_.levelHigh_ = level_;
            }
        }

        public int GetLevelMax()
        {
            // While awakening is pending, the current level is the cap. Otherwise EquipData works
            // out the cap from the level.
            if(kakusei_) {
                return this.level_;
            }
            return equipData_.GetLevelMax(this.level_);
        }

        // この装備は進化の段階にあるか
        public bool IsKakusei()
        {
            // The stage only counts while the level is below levelLimit_, so an item at its limit
            // is never kakusei.
            return IsKakuseiLevel() && level_ < equipData_.levelLimit_;
        }

        public int GetKakuseiSpan()
        {
            return equipData_.GetKakuseiSpan();
        }

        public bool IsKakuseiLevel()
        {
            return equipData_.IsKakuseiLevel(this.level_);
        }

        public bool IsLevelCountStop()
        {
            // 最大レベルに到達したのかをチェック
            return this.level_ >= this.equipData_.levelLimit_;
        }

        public int GetParam(int p)
        {
            return GetParam(true, p);
        }

        public int GetParam(bool resident, int p) 
        {
            return GetParam(resident, p, level_);
        }

        public int GetParam(int p, int lv)
        {
            return GetParam(true, p, lv);
        }

        public int GetParam(bool resident, int p, int lv)
        {
            // An override above 0 skips the level formula, the gacha bonus and the kaizou bonus
            // entirely.
            if(p==0 && this.param0_>0) {
                return this.param0_;
            }
            if(p==1 && this.param1_>0) {
                return this.param1_;
            }
            if(p==2 && this.param2_>0) {
                return this.param2_;
            }
            if(p==3 && this.param3_>0) {
                return this.param3_;
            }
            var ret = equipData_.GetParam(p, lv);
            if (resident)
            {
                // The bonus is added per star above one. For example, a star_ of 3 and a bonus of
                // 5 add 10. This sum is not clamped.
                if (equipData_.star_ > 1)
                {
                    // ガチャボーナスを足す
                    ret += equipData_.GetParamGatyaBonus(p) * (equipData_.star_ - 1);
                }

                // 装備改造はここに入る
                for (int i = 0; i < equipData_.kaizouSkill_.Length; i++)
                {
                    // 改造済みのみ
                    if (equipData_.kaizouSkill_[i][3] != 1)
                    {
                        continue;
                    }
                    SkillData s = apdat_.skillData_[equipData_.kaizouSkill_[i][0]];
                    // 装備は、スキルタイプのうち攻撃、体力、スピードがパラメータとして利用される
                    // ATTACK POWER
                    if (p == 0 && s.CheckTypeFlag(4294967296L))
                    {
                        // Each kaizou addition is capped at 99999. Index p picks which single type
                        // flag is tested, so one skill adds only to the matching parameter.
                        ret = AppData.ClampMax(ret + s.value_, 99999);
                    }

                    // HP
                    if (p == 1 && s.CheckTypeFlag(8589934592L))
                    {
                        ret = AppData.ClampMax(ret + s.value_, 99999);
                    }

                    // MOVE SPEED
                    if (p == 2 && s.CheckTypeFlag(17179869184L))
                    {
                        ret = AppData.ClampMax(ret + s.value_, 99999);
                    }
                    // RESTRICTION
                    if (p == 3 && s.CheckTypeFlag(34359738368L))
                    {
                        ret = AppData.ClampMax(ret + s.value_, 99999);
                    }

                }
            }
            return ret;
        }

        // スピードのタイプがパワーかどうか
        public int GetSpeedPower(Friend friend)
        {
            // With no friend, the opened state comes from the EquipData rows. With a friend, it
            // comes from the friend's kaizou string, and only for type 0 equipment. Other types
            // return the base value unchanged.
            int balloon = this.equipData_.speedPower_;
            if (friend == null) {
                // アプリデータ参照の場合

                for (int i = 0; i < equipData_.kaizouSkill_.Length; i++)
                {
                    if (equipData_.kaizouSkill_[i][3] != 1)
                    {
                        continue;
                    }
                    SkillData s = apdat_.skillData_[equipData_.kaizouSkill_[i][0]];
                    // SPEED POWER
                    if (s.CheckTypeFlag(2048L))
                    {
                        // The total is capped at GetSpeedPowerFrame(5).
                        balloon = AppData.ClampMax(balloon + s.value_, EquipData.GetSpeedPowerFrame(5));
                    }
                }
            } else {
                // 人状態を参照する装備改造の場合
                if (this.equipData_.type_ == 0) {
                    // 種族の状態を確認して、スキルタイプがスピードパワーだったら加算する。
                    string[] arr = kairo.unity.util.StringUtil.Split(friend.equip0_kaizou_.Get(), "&");
                    // The loop stops at the shorter of the parsed string and the kaizouSkill_
                    // rows, so extra entries on either side are ignored. Entry i lines up with row
                    // i.
                    for(int i=0; i<arr.Length && i < this.equipData_.kaizouSkill_.Length; i++) {
                        // 0 初期化
                        // 1 開放
                        // 2 改造中
                       
                        int kaizou_lv = JInteger.ParseInt(arr[i]);
                        if(kaizou_lv != 1) {
                            continue;
                        }
                        int[] important_param_by_kaizou = this.equipData_.kaizouSkill_ [i];
                        SkillData skill = apdat_.skillData_[important_param_by_kaizou[0]];
                        if (skill.CheckTypeFlag(2048L))
                        {
                            balloon = AppData.ClampMax(balloon + skill.value_, EquipData.GetSpeedPowerFrame(5));
                        }
                    }
                }
            }
            return balloon;
        }
        // スピードのタイプが変身型かどうか
        public int GetSpeedHenshin(Friend friend)
        {
            int balloon = equipData_.speedHenshin_;
            if (friend == null) {
                // アプリデータ参照の場合

                for (int i = 0; i < equipData_.kaizouSkill_.Length; i++)
                {
                    if (equipData_.kaizouSkill_[i][3] != 1)
                    {
                        continue;
                    }
                    SkillData s = apdat_.skillData_[equipData_.kaizouSkill_[i][0]];
                    // SPEED HENSHIN
                    if (s.CheckTypeFlag(4096L))
                    {
                        // In this branch each matching opened skill adds 1, while the friend
                        // branch below adds the skill's value_.
                        balloon = AppData.ClampMax (balloon + 1, EquipData.GetSpeedPowerFrame(5));
                    }
                }
            } else {
                // 人状態を参照する装備改造の場合
                if (this.equipData_.type_ == 0) {
                    // 種族の状態を確認して、スキルタイプがスピード変身だったら加算する。
                    string[] arr = kairo.unity.util.StringUtil.Split(friend.equip0_kaizou_.Get(), "&");
                    for(int i=0; i<arr.Length && i < this.equipData_.kaizouSkill_.Length; i++) {
                        // 0 初期化
                        // 1 開放
                        // 2 改造中
                       
                        int kaizou_lv = JInteger.ParseInt(arr[i]);
                        if(kaizou_lv != 1) {
                            continue;
                        }
                        int[] important_param_by_kaizou = this.equipData_.kaizouSkill_ [i];
                        SkillData skill = apdat_.skillData_[important_param_by_kaizou[0]];
                        if (skill.CheckTypeFlag(4096L))
                        {
                            balloon = AppData.ClampMax(balloon + skill.value_, EquipData.GetSpeedPowerFrame(5));
                        }
                    }
                }
            }

            return balloon;
        }

        // スピードのタイプがスキル型かどうか
        public int GetSpeedSkill(Friend friend)
        {
            int balloon = equipData_.speedSkill_;
            if (friend == null) {
                // アプリデータ参照の場合

                for (int i = 0; i < equipData_.kaizouSkill_.Length; i++)
                {
                    if (equipData_.kaizouSkill_[i][3] != 1)
                    {
                        continue;
                    }
                    SkillData s = apdat_.skillData_[equipData_.kaizouSkill_[i][0]];
                    // SPEED SKILL
                    if (s.CheckTypeFlag(8192L))
                    {
                        // As in GetSpeedHenshin, this branch adds 1 per matching skill, and the
                        // friend branch adds value_.
                        balloon = AppData.ClampMax(balloon + 1, EquipData.GetSpeedPowerFrame(5));
                    }
                }

            } else {
                // 人状態を参照する装備改造の場合
                if (this.equipData_.type_ == 0) {
                    // 種族の状態を確認して、スキルタイプがスピードスキルだったら加算する。
                    string[] arr = kairo.unity.util.StringUtil.Split(friend.equip0_kaizou_.Get(), "&");
                    for(int i=0; i<arr.Length && i < this.equipData_.kaizouSkill_.Length; i++) {
                        // 0 初期化
                        // 1 開放
                        // 2 改造中
                       
                        int kaizou_lv = JInteger.ParseInt(arr[i]);
                        if(kaizou_lv != 1) {
                            continue;
                        }
                        int[] important_param_by_kaizou = this.equipData_.kaizouSkill_ [i];
                        SkillData skill = apdat_.skillData_[important_param_by_kaizou[0]];
                        if (skill.CheckTypeFlag(8192L))
                        {
                            balloon = AppData.ClampMax (balloon + skill.value_, EquipData.GetSpeedPowerFrame(5));
                        }

                    }
                }
            }
            return balloon;
        }
        
        public Vector<EquipData> GetKakuseiEquip()
        {
            return null;
        }
        
        public long GetCost()
        {
            return 0L;
        }

        public string GetName()
        {
            return this.equipData_.name_;
        }

        // 装備レベル　＝　強化配列番号
        // 最大レベルに到達していると-1が返ってくる
        public int GetKyoukaIndex()
        {
            // The level itself serves as the index. For example, level 3 below a limit of 10
            // returns 3.
            if (level_ >= equipData_.levelLimit_)
            {
                return -1;
            }
            return level_;
        }
		
        public int GetShinkaIndex()
        {
            if (level_ >= equipData_.levelLimit_)
            {
                return -1;
            }
            // For example, with a span of 10, level 25 gives 1 and level 5 gives -1, the same
            // value as at the limit.
            int sinka_idx = level_ / GetKakuseiSpan() - 1;

            return sinka_idx;
        }

        public int GetBattleBodyImgId()
        {
            return equipData_.GetBattleBodyImgId();
        }
        public int GetBattleBodyHead()
        {
            return equipData_.GetBattleBodyHead();
        }

        public int GetBattleBodyScale()
        {
            return equipData_.GetBattleBodyScale();
        }

        public int GetOffX()
        {
            return equipData_.GetOffX();
        }
        public int GetOffY()
        {
            return equipData_.GetOffY();
        }
        public int GetBattleBodySize()
        {
            return equipData_.GetBattleBodySize();
        }
        public int GetAccessoryId()
        {
            return equipData_.clothAccessory_;
        }

        public SkillData GetSkill()
        {
            return equipData_.GetSkill();
        }
        /// <summary>
        /// Passing 0 for a parameter clears its override, because GetParam only honours values
        /// above 0.
        /// </summary>
        public void SetOverwriteParam(int param0, int param1, int param2, int param3)
        {
            this.param0_ = param0;
            this.param1_ = param1;
            this.param2_ = param2;
            this.param3_ = param3;
        }
        /// <summary>
        /// The EquipData is stored by its id rather than in full. Deserialize looks it up again in
        /// apdat_.equipData_.
        /// </summary>
        public void Serialize(OutputStream os)
        {
            kairo.unity.util.StreamUtil.WriteInt(os, id_);
            kairo.unity.util.StreamUtil.WriteInt(os, equipData_.id_);
            kairo.unity.util.StreamUtil.WriteInt(os, level_);
            kairo.unity.util.StreamUtil.WriteBoolean(os, kakusei_);
            kairo.unity.util.StreamUtil.WriteInt(os, param0_);
            kairo.unity.util.StreamUtil.WriteInt(os, param1_);
            kairo.unity.util.StreamUtil.WriteInt(os, param2_);
            kairo.unity.util.StreamUtil.WriteInt(os, param3_);
        }

        public void Deserialize(InputStream stream)
        {
            id_ = kairo.unity.util.StreamUtil.ReadInt(stream);
            
            int data_id = kairo.unity.util.StreamUtil.ReadInt(stream);
            // A stored id of -1 leaves equipData_ as it was before the read.
            if (data_id != -1)
            {
                equipData_ = apdat_.equipData_[data_id];
            }
            
            level_ = kairo.unity.util.StreamUtil.ReadInt(stream);
            kakusei_ = kairo.unity.util.StreamUtil.ReadBoolean(stream);
            param0_ = kairo.unity.util.StreamUtil.ReadInt(stream);
            param1_ = kairo.unity.util.StreamUtil.ReadInt(stream);
            param2_ = kairo.unity.util.StreamUtil.ReadInt(stream);
            param3_ = kairo.unity.util.StreamUtil.ReadInt(stream);

        }

        /// <summary>
        /// With a friend, the level comes from the friend's equip0 level field rather than from
        /// this instance.
        /// </summary>
        public int GetLevel(Friend friend)
        {
            if (friend == null) {
                return level_;
            } else {
                return friend.equip0_level_.Get ();
            }
        }
    }
}
