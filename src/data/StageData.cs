/*
 * Holds one stage's table row and its saved progress, and works out that stage's timers, rewards
 * and enemy and boss setups from them. Load fills the fixed fields from one tab-separated row.
 * NewGame resets progress, StartStage prepares a run, AddSecond and ClearStage or FaileStage move
 * it along, and Serialize and Deserialize carry the progress fields in one fixed order. Most
 * reward and level methods scale by StageShopData.GetNanido(), which sums the enabled difficulty
 * shop entries, and look up equipment and items through the shared static apdat_.
 */
namespace data
{

using main;


using java.lang;
using java.io;
using kairo.unity.util;
using kairo.unity;
using java.util;

public class StageData : BaseData
{
	//■■■■■■■■■■■■■■■■■■■■■■■■■■
	//基本情報
	//

	public static AppData apdat_;

	// 一覧上で何番目か
	public int sort_;

	// ステージグループ
	public int group_;

	// ステージタイプ
	public int type_;

	// スタミナ
	public int stamina_;

	// ステージ背景
	public int stageBGSeb_;

	// 敵のＡＩ
	public int enemyAI_;

	// 敵ＡＩの確率（対プレイヤー）
	public int enemyAIRatio_;

	// 雑魚アイテムの出やすさ
	public int zakoItemDeyasusa_;

	// 雑魚が持っている中身テーブル
	public int[][] zakoItem_;

	// ボスの固有
	public int bossItem_;

	// クリアスクリプト
	public int[][] clearScript_;

	// クリア報酬お金
	public int clearMoney_;

	/// <summary>
	/// Each row here and in bossScript_ is read through the SCR_ offsets: [0] is an opcode (only
	/// rows with 18 count as units), [1] to [3] are equipment indices or -1 for none, and [4] is
	/// the spawn weight.
	/// </summary>
	public int[][] enemyScript_;
	public int[][] bossScript_;

	// 何人編成だったか
	public int numMin_;
	public int numMax_;

	// 倒す敵の数
	public int enemyNum_;

	// シンボル数
	public int symbolNum_;

	// 制限時間（秒）
	public long secondLimit_;

	// スキル発動確率
	public int skillRatio_;

	// ボス戦のスキル発動確率
	public int skillRatioBoss_;

	// 難易度の星
	public int star_;

	// 雑魚基準レベル
	public int zakoLevel_;

	// ボス基準レベル
	public int bossLevel_;

	// ステータス上昇比率
	public int zakoHPBonus_;
	public int bossHPBonus_;
	public int kyodaikaHPBonus_;
	public int kyodaikaLevelBonus_;

	// 経験値初期値
	public int exp_;

	// お金初期値
	public int money_;

	// 出現条件
	public int[][] findTermScript_;

	// 特別イベント（ボス後）
	public int[][] execBossScript_;

	// 特別イベント（終了後）
	public int[][] execClearScript_;

	// キャラクター
	public int chara_;

	// 実行スクリプト
	public int[][] execScript_;

	// ビジュアルノベルマップ
	public int map_;

	//■■■■■■■■■■■■■■■■■■■■■■■■■■
	//不変データ
	//

	// ステージステータス
	public const int STATE_UNFINDED = 0;
	public const int STATE_FINDED = 1;
	/// <summary>
	/// Holds STATE_UNFINDED or STATE_FINDED and is saved as a single signed byte.
	/// </summary>
	public int state_;
	public const int FLAG_INIT_FIND = 0x1;
	public const int FLAG_KYODAIKA = 0x2;
	public const int FLAG_SAISYO_NO_WAZADAKE = 0x4;

	//■■■■■■■■■■■■■■■■■■■■■■■■■■
	//可変データ
	//
	public bool new_;

	// クリア回数
	public int clear_;
	public int clearHard_;
	public int clearVeryHard_;
	public bool clearFinish_;

	// 倒した数
	public int killCount_;

	public bool finish_;

	// 経過時間
	public long secondFrame_;

	//==============================
	// ゲーム内容
	//

	// タイプ
	public const int TYPE_BOSS = 0;
	public const int TYPE_NUM = 1;

	//■■■■■■■■■■■■■■■■■■■■■■■■■■
	//スコアアタック情報
	//

	// スコア
	public long score_;

	// ハイスコア
	public long highScore_;
	public long highScoreHard_;
	public long highScoreVeryHard_;

	// ランクイングを登録したか
	public bool registedScore_;

	//■■■■■■■■■■■■■■■■■■■■■■■■■■
	//敵AI
	//

	public static readonly string[] AI_NAME =
	{
		"AI_ランダム", "AI_弱点を狙う", "AI_HP低い人狙う", "AI_集中攻撃",
	};

	public const int AI_RANDOM = 0;
	public const int AI_JAKUTEN	= 1;
	public const int AI_HP_HIKUI = 2;
	public const int AI_SYUU_TYUU = 3;
	public const int	AI_END = 4;

	/// <summary>
	/// Column offsets into one enemyScript_ or bossScript_ row.
	/// </summary>
	public const int SCR_ID = 0;
	public const int SCR_EQUIP0 = 1;
	public const int SCR_EQUIP1 = 2;
	public const int SCR_EQUIP2 = 3;
	public const int SCR_DEYASUSA = 4;

	public StageData()
	{
	}

	public StageData(int no, string src)
	{
		Load(no, src);
	}

	public void NewGame()
	{
		// The stage starts unfound unless its flags pass the FLAG_INIT_FIND check, and the clear
		// counts reset on every difficulty; the high scores are left as they are.
		ChangeState(STATE_UNFINDED);
		if (Check(FLAG_INIT_FIND))
		{
			ChangeState(STATE_FINDED);
		}
		new_ = true;
		clear_ = 0;
		clearHard_ = 0;
		clearVeryHard_ = 0;
		registedScore_ = false;
	}

	/// <summary>
	/// Columns are read strictly in file order, which is not the order the fields are declared in,
	/// so adding a column means inserting its read at the matching position; a row with too few
	/// columns throws IndexOutOfRangeException on strs.
	/// </summary>
	public void Load(int no, string src)
	{
		if (apdat_ == null)
			apdat_ = AppData.GetInstance();

		sort_ = no;
		int index = 0;
		string[] strs = StringUtil.Split(src, "\t");

		id_ = JInteger.ParseInt(strs[index++]);
		group_ = JInteger.ParseInt(strs[index++]);
		type_ = JInteger.ParseInt(strs[index++]);
		stamina_ = JInteger.ParseInt(strs[index++]);
		stageBGSeb_ = JInteger.ParseInt(strs[index++]);
		enemyAI_ = JInteger.ParseInt(strs[index++]);
		enemyAIRatio_ = JInteger.ParseInt(strs[index++]);

		star_ = JInteger.ParseInt(strs[index++]);
		zakoLevel_ = JInteger.ParseInt(strs[index++]);
		bossLevel_ = JInteger.ParseInt(strs[index++]);
		zakoHPBonus_ = JInteger.ParseInt(strs[index++]);
		bossHPBonus_ = JInteger.ParseInt(strs[index++]);
		kyodaikaHPBonus_ = JInteger.ParseInt(strs[index++]);
		kyodaikaLevelBonus_ = JInteger.ParseInt(strs[index++]);

		exp_ = JInteger.ParseInt(strs[index++]);
		money_ = JInteger.ParseInt(strs[index++]);

		zakoItemDeyasusa_ = JInteger.ParseInt(strs[index++]);
		zakoItem_ = AppData.GetInt2Array(strs[index++]);
		bossItem_ = JInteger.ParseInt(strs[index++]);

		clearScript_ = EventData.ReadScript(strs[index++]);
		clearMoney_ = JInteger.ParseInt(strs[index++]);

		numMin_ = JInteger.ParseInt(strs[index++]);
		numMax_ = JInteger.ParseInt(strs[index++]);
		enemyNum_ = JInteger.ParseInt(strs[index++]);
		symbolNum_ = JInteger.ParseInt(strs[index++]);
		secondLimit_ = JLong.ParseLong(strs[index++]);
		skillRatio_ = JInteger.ParseInt(strs[index++]);
		skillRatioBoss_ = JInteger.ParseInt(strs[index++]);

		findTermScript_ = EventData.ReadScript(strs[index++]);
		execBossScript_ = EventData.ReadScript(strs[index++]);
		execClearScript_ = EventData.ReadScript(strs[index++]);

		chara_ = JInteger.ParseInt(strs[index++]);
		execScript_ = EventData.ReadScript(strs[index++]);
		map_ = JInteger.ParseInt(strs[index++]);

		enemyScript_ = EventData.ReadScript(strs[index++]);
		bossScript_ = EventData.ReadScript(strs[index++]);
		flag_ = JInteger.ParseInt(strs[index++]);
	}

	public void ChangeState(int state)
	{
		state_ = state;
	}

	//■■■■■■■■■■■■■■■■■■■■■■■■■■
	//シリアライズ対象
	//■■■■■■■■■■■■■■■■■■■■■■■■■■
	public void Serialize(OutputStream os)
	{
		// The byte count and order must match Deserialize exactly, since the stream carries no
		// field tags.
		StreamUtil.WriteByte(os, (sbyte)state_);
		StreamUtil.WriteBoolean(os, new_);
		StreamUtil.WriteInt(os, clear_);
		StreamUtil.WriteInt(os, clearHard_);
		StreamUtil.WriteInt(os, clearVeryHard_);
		StreamUtil.WriteBoolean(os, clearFinish_);
		StreamUtil.WriteInt(os, killCount_);
		StreamUtil.WriteBoolean(os, finish_);
		StreamUtil.WriteLong(os, secondFrame_);
		StreamUtil.WriteLong(os, score_);
		StreamUtil.WriteLong(os, highScore_);
		StreamUtil.WriteLong(os, highScoreHard_);
		StreamUtil.WriteLong(os, highScoreVeryHard_);
		StreamUtil.WriteBoolean(os, registedScore_);
	}

	public void Deserialize(InputStream stream)
	{
		// Reads back in the same order Serialize writes; any change to one method must be mirrored
		// in the other.
		state_ = StreamUtil.ReadByte(stream);
		new_ = StreamUtil.ReadBoolean(stream);
		clear_ = StreamUtil.ReadInt(stream);
		clearHard_ = StreamUtil.ReadInt(stream);
		clearVeryHard_ = StreamUtil.ReadInt(stream);
		clearFinish_ = StreamUtil.ReadBoolean(stream);
		killCount_ = StreamUtil.ReadInt(stream);
		finish_ = StreamUtil.ReadBoolean(stream);
		secondFrame_ = StreamUtil.ReadLong(stream);
		score_ = StreamUtil.ReadLong(stream);
		highScore_ = StreamUtil.ReadLong(stream);
		highScoreHard_ = StreamUtil.ReadLong(stream);
		highScoreVeryHard_ = StreamUtil.ReadLong(stream);
		registedScore_ = StreamUtil.ReadBoolean(stream);
	}
	//■■■■■■■■■■■■■■■■■■■■■■■■■■■

	// 報酬テキスト
	public string GetRewardText()
	{
		// Only the first execScript_ entry is looked at: opcode 0 shows its second value as money,
		// opcode 7 shows its third value next to the meat label, and any other opcode gives an
		// empty string.
		if (execScript_[0][0] == 0)
		{
			return StringUtil.Replace(Language.LT("お金 <0>"), JString.ValueOf(execScript_[0][1]));
		}
		if (execScript_[0][0] == 7)
		{
			return StringUtil.Replace("<0> <1>", Language.LT("肉") + "\t" + execScript_[0][2]);
		}
		return "";
	}

	// 失敗扱いにしてクリーンアップ
	public void FaileStage()
	{
		finish_ = true;
	}

	// クリアしました
	public void ClearStage()
	{
		// The difficulty is read once here for the counters, but re-read for each high-score check
		// below; a sum outside 0 to 2 matches none of the branches, so no counter or high score
		// changes.
		int nanido = StageShopData.GetNanido();
		if (nanido == StageShopData.NANIDO_NORMAL)
		{
			// ClampMax keeps the count from growing past int.MaxValue once it is reached.
			clear_ = AppData.ClampMax(clear_ + 1, JInteger.MAX_VALUE);
		}
		if (nanido == StageShopData.NANIDO_HARD)
		{
			clearHard_ = AppData.ClampMax(clearHard_ + 1, JInteger.MAX_VALUE);
		}
		if (nanido == StageShopData.NANIDO_VERY_HARD)
		{
			clearVeryHard_ = AppData.ClampMax(clearVeryHard_ + 1, JInteger.MAX_VALUE);
		}
		finish_ = true;
		clearFinish_ = true;

		if (StageShopData.GetNanido() == StageShopData.NANIDO_NORMAL && score_ > highScore_)
		{
			highScore_ = score_;
		}
		if (StageShopData.GetNanido() == StageShopData.NANIDO_HARD && score_ > highScoreHard_)
		{
			highScoreHard_ = score_;
		}
		if (StageShopData.GetNanido() == StageShopData.NANIDO_VERY_HARD && score_ > highScoreVeryHard_)
		{
			highScoreVeryHard_ = score_;
		}
	}

	// ステージを開始する
	public void StartStage(int[][] list)
	{
		// list[0] holds shop indices and list[1] holds a matching on or off value; only nonzero
		// entries set enable_, and entries not listed keep their current value.
		new_ = false;
		secondFrame_ = 0;
		// This saved slot is reset here and advanced with secondFrame_ in AddSecond.
		apdat_.save_.lngs[8] = 0;
		killCount_ = 0;
		finish_ = false;
		clearFinish_ = false;

		for (int i = 0; i < list[0].Length; i++)
		{
			if (list[1][i] == 0)
			{
				continue;
			}
			int index = list[0][i];
			apdat_.stageShopData_[index].enable_ = true;
		}

		score_ = 0;
	}

	// 経過時間
	public void AddSecond(long add)
	{
		if (!clearFinish_)
		{
			// Time stops counting once the stage is cleared; secondFrame_ stops at the limit, but
			// the saved slot below keeps adding without a cap.
			secondFrame_ = AppData.ClampMax(secondFrame_ + add, GetSecondFrameLimit());
			apdat_.save_.lngs[8] += add;
		}
	}

	// 残り時間
	public long GetRestSecond()
	{
		long secondFrameLimit = GetSecondFrameLimit();
		// Converts units back to seconds with integer division, so 39 units left shows as 1.
		return (secondFrameLimit - secondFrame_) / 20;
	}

	// 時間限界値
	public long GetSecondFrameLimit()
	{
		// Starts from secondLimit_ in units; for example, a 90 second limit gives 1800 units.
		long dst = secondLimit_ * 20;
		for (int i = 0; i < apdat_.itemData_.Length; i++)
		{
			if (apdat_.itemData_[i] == null)
			{
				continue;
			}
			if (apdat_.itemData_[i].enableNum_ <= 0)
			{
				continue;
			}
			if (!apdat_.itemData_[i].Check(0x20000000))
			{
				continue;
			}
			// Each such item adds enableNum_ * value_ minutes in units: 2 items with value_ 3 add
			// 2*3*60*20 = 7200 units, which is 6 more minutes.
			dst += apdat_.itemData_[i].enableNum_ * apdat_.itemData_[i].value_ * 60 * 20;
		}
		return dst;
	}

	// あと何人倒したらクリアか
	public int GetRestNum()
	{
		// Never negative: killing more than enemyNum_ still gives 0.
		return AppData.ClampMin(GetKillNum() - killCount_, 0);
	}

	// 何人倒したらクリアか
	public int GetKillNum()
	{
		int init;
		init = enemyNum_;
		return init;
	}

	// ボス装備のデータを出す
	public EquipData GetBossEquipData()
	{
		// Scans from the end, so the last row with opcode 18 wins; null if none.
		for (int i = bossScript_.Length - 1; i >= 0; i--)
		{
			int[] script = bossScript_[i];
			if (script[0] == 18)
			{
				return apdat_.equipData_[script[1]];
			}
		}
		return null;
	}

	// 敵のランダムインデックスを取る
	public int GetRandomEnemyIndex()
	{
		// Weighted pick over rows with opcode 18 using their SCR_DEYASUSA weight: with weights 3
		// and 1, max is 4, a roll of 0 to 2 gives the first row and 3 gives the second.
		int max = 0;
		for (int i = 0; i < enemyScript_.Length; i++)
		{
			int[] script = enemyScript_[i];
			if (script[0] == 18)
			{
				max += script[4];
			}
		}
		int random = AppData.Random(max);
		int search = 0;
		for (int i = 0; i < enemyScript_.Length; i++)
		{
			int[] script = enemyScript_[i];
			if (script[0] == 18)
			{
				search += script[4];
				if (random < search)
				{
					return i;
				}
			}
		}
		// If the weighted pass returns nothing, falls back to the first unit row, and to index 0
		// if there is none.
		for (int i = 0; i < enemyScript_.Length; i++)
		{
			int[] script = enemyScript_[i];
			if (script[0] == 18)
			{
				return i;
			}
		}
		return 0;
	}

	// 特定の位置にいる敵の武装を取得
	public EquipData[] GetEnemyEquips(int index)
	{
		int[] script = enemyScript_[index];

		// Slot 1 of the result is left null; script columns 1 to 3 fill slots 0, 2 and 3, and -1
		// leaves that slot null.
		EquipData[] equips = new EquipData[4];
		equips[0] = (script[1] == -1 ? null : apdat_.equipData_[script[1]]);
		equips[2] = (script[2] == -1 ? null : apdat_.equipData_[script[2]]);
		equips[3] = (script[3] == -1 ? null : apdat_.equipData_[script[3]]);
		return equips;
	}

	// 特定の位置にいるボスの武装を取得
	public EquipData[] GetBossEquips(int index)
	{
		int[] script = bossScript_[index];

		EquipData[] equips = new EquipData[4];
		equips[0] = (script[1] == -1 ? null : apdat_.equipData_[script[1]]);
		equips[2] = (script[2] == -1 ? null : apdat_.equipData_[script[2]]);
		equips[3] = (script[3] == -1 ? null : apdat_.equipData_[script[3]]);
		return equips;
	}

	// 最後のボスの装備を取得
	public EquipData[] GetBossEquips()
	{
		// Uses the last boss row regardless of its opcode.
		int[] script = bossScript_[bossScript_.Length - 1];

		EquipData[] equips = new EquipData[4];
		equips[0] = (script[1] == -1 ? null : apdat_.equipData_[script[1]]);
		equips[2] = (script[2] == -1 ? null : apdat_.equipData_[script[2]]);
		equips[3] = (script[3] == -1 ? null : apdat_.equipData_[script[3]]);
		return equips;
	}

	// すべての敵の武装リストを取得
	public EquipData[][] GetEnemyList()
	{
		return _getEquipList(enemyScript_);
	}

	// すべてのボスの武装リストを取得
	public EquipData[][] GetBossList()
	{
		return _getEquipList(bossScript_);
	}

	private EquipData[][] _getEquipList(int[][] script)
	{
		// Rows whose opcode is not 18 stay with all four slots null, so dst keeps the same row
		// index as the script.
		EquipData[][] dst = JTool.MakeArray<EquipData[][]>(new int[] { script.Length, 4 });
		for (int i = 0; i < script.Length; i++)
		{
			int[] s = script[i];
			if (s[0] == 18)
			{
				dst[i][0] = (s[1] == -1 ? null : apdat_.equipData_[s[1]]);
				dst[i][2] = (s[2] == -1 ? null : apdat_.equipData_[s[2]]);
				dst[i][3] = (s[3] == -1 ? null : apdat_.equipData_[s[3]]);
			}
		}
		return dst;
	}

	// てきアイテムを取得
	public ItemData GetEnemyItem(int index, int bonus_ratio)
	{
		// A stage with zero drop rate never drops, and a negative index means no unit.
		if (zakoItemDeyasusa_ == 0)
		{
			return null;
		}

		if (index < 0)
		{
			return null;
		}

		int rnd = AppData.Random(100);
		int ratio = 0;
		ratio += bonus_ratio;
		if (enemyScript_[index][SCR_EQUIP0] != -1)
		{
			ratio += apdat_.equipData_[enemyScript_[index][SCR_EQUIP0]].takarabakoRatio_;
		}
		// The drop chance is the stage rate plus the caller's bonus plus the first equipment's
		// takarabakoRatio_: 10 + 5 + 0 gives a roll below 15 out of 100; the item is then picked
		// uniformly from GetZakoItemList.
		if (rnd < zakoItemDeyasusa_ + ratio)
		{
			Vector<ItemData> itemList = GetZakoItemList();
			ItemData item = itemList.ElementAt(AppData.Random(itemList.Size()));
			return item;
		}
		return null;
	}

	// 雑魚アイテムリスト
	public Vector<ItemData> GetZakoItemList()
	{
		Vector<ItemData> list = new Vector<ItemData>();
		if (type_ == data.StageData.TYPE_BOSS)
		{
			// Only TYPE_BOSS stages collect anything; it walks stageData_ from this stage's id_
			// down to 0, uses id_ as an index, and takes column 1 of each zakoItem_ row, adding
			// each item once.
			for (int i = id_; i >= 0; i--)
			{
				StageData sd = apdat_.stageData_[i];
				for (int j = 0; j < sd.zakoItem_.Length; j++)
				{
					int itemIndex = sd.zakoItem_[j][1];
					ItemData idat = apdat_.itemData_[itemIndex];
					if (list.Contains(idat))
					{
						continue;
					}
					list.AddElement(idat);
				}
			}
		}
		return list;
	}

	// ボスアイテムを取得
	public ItemData GetBossItem(int index, int bonus_ratio)
	{
		if (zakoItemDeyasusa_ == 0)
		{
			return null;
		}

		if (index < 0)
		{
			return null;
		}

		// The final boss with a fixed bossItem_ always drops it, skipping the roll.
		if (index == bossScript_.Length - 1 && bossItem_ != -1)
		{
			return apdat_.itemData_[bossItem_];
		}

		int rnd = AppData.Random(100);
		int ratio = 0;
		ratio += bonus_ratio;
		if (bossScript_[index][SCR_EQUIP0] != -1)
		{
			ratio += apdat_.equipData_[bossScript_[index][SCR_EQUIP0]].takarabakoRatio_;
		}
		if (rnd < zakoItemDeyasusa_ + ratio)
		{
			// Picks from this stage's own zakoItem_ by weight in column 0, returning the item in
			// column 1: weights 2 and 6 give the first item for rolls 0 to 1.
			int max = 0;
			for (int i = 0; i < zakoItem_.Length; i++)
			{
				max += zakoItem_[i][0];
			}
			int ran = AppData.Random(max);
			int search = 0;
			for (int i = 0; i < zakoItem_.Length; i++)
			{
				search += zakoItem_[i][0];
				if (ran < search)
				{
					return apdat_.itemData_[zakoItem_[i][1]];
				}
			}
		}
		return null;
	}

	// 敵が持っているお金を計算
	public int GetEnemyMoney(int index)
	{
		int ratio = 100;
		if (index != -1)
		{
			if (enemyScript_[index][SCR_EQUIP0] != -1)
			{
				ratio = apdat_.equipData_[enemyScript_[index][SCR_EQUIP0]].moneyRatio_;
				if (ratio <= 0)
				{
					ratio = 100;
				}
			}
		}
		// A non-positive moneyRatio_ counts as 100; money_ 50 with ratio 150 gives 75, and integer
		// division drops fractions. Money is not scaled by difficulty.
		return money_ * ratio / 100;
	}

	// ボスが持っているお金を計算
	public int GetBossMoney(int index)
	{
		// A negative index returns 0, so the -1 check below always passes.
		if (index < 0)
		{
			return 0;
		}

		int ratio = 100;
		if (index != -1)
		{
			if (bossScript_[index][SCR_EQUIP0] != -1)
			{
				ratio = apdat_.equipData_[bossScript_[index][SCR_EQUIP0]].moneyRatio_;
				if (ratio <= 0)
				{
					ratio = 100;
				}
			}
		}
		return money_ * ratio / 100;
	}

	// 敵が持っている経験値を計算
	public int GetEnemyExp(int index)
	{
		if (index < 0)
		{
			return 0;
		}

		int ratio = 100;
		if (enemyScript_[index][SCR_EQUIP0] != -1)
		{
			ratio = apdat_.equipData_[enemyScript_[index][SCR_EQUIP0]].expRatio_;
			if (ratio <= 0)
			{
				ratio = 100;
			}
		}
		int dst = exp_ * ratio / 100;
		// Multiplies by 1 + difficulty: 40 base at ratio 150 gives 60, and at difficulty 2 gives
		// 180.
		dst = dst + dst * StageShopData.GetNanido();
		return dst;
	}

	// ボスが持っている経験値を計算
	public int GetBossExp(int index)
	{
		if (index < 0)
		{
			return 0;
		}

		// Every branch uses exp_, so the last boss earns the same base as the others.
		int exp = exp_;
		if (index == bossScript_.Length - 1)
		{
			exp = exp_;
		}
		else
		{
			exp = exp_;
		}

		int ratio = 100;
		if (bossScript_[index][SCR_EQUIP0] != -1)
		{
			ratio = apdat_.equipData_[bossScript_[index][SCR_EQUIP0]].expRatio_;
			if (ratio <= 0)
			{
				ratio = 100;
			}
		}
		int dst = exp * ratio / 100;
		dst = dst + dst * StageShopData.GetNanido();
		return dst;
	}

	// 敵のレベル
	public int GetEnemyLevel(int index)
	{
		int dst = zakoLevel_;
		int ub = StageShopData.GetNanido();
		// The index is not used; each difficulty step adds 25 levels, clamped to 0..500, so level
		// 30 at difficulty 2 gives 80.
		dst = AppData.Clamp(dst + ub * 25, 0, 500);
		return dst;
	}

	// ボスのレベル
	public int GetBossLevel(int index)
	{
		int dst = zakoLevel_;
		// Only the last boss row uses bossLevel_; earlier bosses use zakoLevel_.
		if (index == bossScript_.Length - 1)
		{
			dst = bossLevel_;
		}
		int ub = StageShopData.GetNanido();
		dst = AppData.Clamp(dst + ub * 25, 0, 500);
		return dst;
	}

	// ステージグループ
	public StageGroupData GetStageGroupData()
	{
		return apdat_.stageGroupData_[group_];
	}

	// リスト上での順番
	public int GetStageIndex()
	{
		// Gives this stage's 0-based position among stages of the same group in stageData_ order,
		// or -1 when no stage shares the group.
		int dst = -1;
		for (int i = 0; i < apdat_.stageData_.Length; i++)
		{
			if (apdat_.stageData_[i] == null)
			{
				continue;
			}
			if (apdat_.stageData_[i].group_ != group_)
			{
				continue;
			}
			if (dst == -1)
			{
				dst = 0;
			}
			else
			{
				dst++;
			}
			if (apdat_.stageData_[i] == this)
			{
				break;
			}
		}
		return dst;
	}

	//==========================
	// 状態チェッカー
	//

	public bool IsClear()
	{
		return clear_ > 0;
	}

	public bool IsClearHard()
	{
		return clearHard_ > 0;
	}

	public bool IsClearVeryHard()
	{
		return clearVeryHard_ > 0;
	}

	public long GetRestTime()
	{
		// Uses the first findTermScript_ entry whose second value is 10; at 22:30:15 this gives
		// 1*3600 + 30*60 + 45 = 5445. Returns -1 when no entry matches.
		for (int i = 0; i < findTermScript_.Length; i++)
		{
			if (findTermScript_[i][1] == 10)
			{
				int hours = AppData.GetHour();
				hours = 23 - hours;
				int minute = AppData.GetMinute();
				minute = 60 - minute;
				int second = AppData.GetSecond();
				second = 60 - second;
				return hours * 60 * 60 + minute * 60 + second;
			}
		}
		return -1;
	}

}
}
