/*
 * Tracks one hobby's level and progress count against a per-level threshold table read from a
 * tab-separated row. exp_[level-1] is the count needed at each level; AddNum fills num_ up to that
 * threshold and Levelup moves up one level and resets num_. The found state, level and count are
 * saved in that order.
 */
namespace data
{

using main;

using java.lang;
using java.io;
using kairo.unity.util;

public class SyumiData : BaseData
{
	//■■■■■■■■■■■■■■■■■■■■■■■■■■
	//基本情報
	//

	public static AppData apdat_;

	// 名前
	public string name_;

	// アイコン
	public int icon_;

	// 得意依頼
	public int tokui_;

	// 必要経験値
	public int[] exp_;

	// ステータス
	public const int STATE_UNFINDED = 0;
	public const int STATE_FINDED = 1;
	public int state_;
	public const int FLAG_INIT_FIND = 0x1;

	// レベル
	public int level_;

	// 人数カウント
	public int num_;

	public const int LEVEL_MAX = 6;

	// 得意依頼
	public const int TOKUI_CHIKARA = 0;
	public const int TOKUI_HATAKE = 1;
	public const int TOKUI_SAKANA = 2;
	public const int TOKUI_ANAHORI = 3;

	public const int MAX_LEVEL = 99;

	public SyumiData()
	{
	}

	public SyumiData(int id, string src)
	{
		id_ = id;
		Load(src);
	}

	public void NewGame()
	{
		ChangeState(STATE_UNFINDED);
		if (Check(FLAG_INIT_FIND))
		{
			ChangeState(STATE_FINDED);
		}
		// Progress starts at level 1, so exp_[0] is the first threshold.
		level_ = 1;
	}

	public void ChangeState(int state)
	{
		state_ = state;
	}

	public void Load(string src)
	{
		if (apdat_ == null)
			apdat_ = AppData.GetInstance();
		int index = 0;
		string[] strs = StringUtil.Split(src, "\t");
		id_ = JInteger.ParseInt(strs[index++]);
		name_ = strs[index++];
		icon_ = JInteger.ParseInt(strs[index++]);
		tokui_ = JInteger.ParseInt(strs[index++]);
		exp_ = AppData.GetIntArray(strs[index++]);
		flag_ = JInteger.ParseInt(strs[index++]);
	}

	//■■■■■■■■■■■■■■■■■■■■■■■■■■
	//シリアライズ対象
	//■■■■■■■■■■■■■■■■■■■■■■■■■■
	public void Serialize(OutputStream os)
	{
		StreamUtil.WriteByte(os, (sbyte)state_);
		StreamUtil.WriteInt(os, level_);
		StreamUtil.WriteInt(os, num_);
	}

	public void Deserialize(InputStream stream)
	{
		state_ = StreamUtil.ReadByte(stream);
		level_ = StreamUtil.ReadInt(stream);
		num_ = StreamUtil.ReadInt(stream);
	}
	//■■■■■■■■■■■■■■■■■■■■■■■■■■■

	// 何人編成できるのか
	public int GetNinzuuMax()
	{
		// Allows one more member than the level: level 1 allows 2.
		return level_ + 1;
	}

	// 今のレベル
	public int GetLevel()
	{
		return level_;
	}

	// 次のレベルアップまで
	public int GetNextExp()
	{
		return GetNextExp(level_);
	}

	public int GetNextExp(int level)
	{
		// Past the table, the next threshold is int.MaxValue and the rest is 0 below; with exp_
		// {10, 30}, level 3 is past it.
		if (level - 1 >= exp_.Length)
		{
			return JInteger.MAX_VALUE;
		}
		else
		{
			return exp_[level - 1];
		}
	}

	// 次のレベルアップまで
	public int GetRestExp()
	{
		return GetRestExp(level_);
	}

	public int GetRestExp(int level)
	{
		if (level - 1 >= exp_.Length)
		{
			return 0;
		}
		// With level 1, threshold 10 and num_ 7, 3 remain.
		return exp_[level - 1] - num_;
	}

	// レベルアップする
	public void Levelup()
	{
        // Caps the level at exp_.Length + 1: with exp_ {10, 30}, levelling up from 3 stays at 3.
        level_ = AppData.ClampMax( level_ + 1, exp_.Length + 1);
		num_ = 0;
	}

	// 経験値を足してレベルアップさせる
	public void AddNum(int add)
	{
		// num_ stops at the current threshold: with a threshold of 10, 7 plus 5 gives 10.
		num_ = AppData.ClampMax(num_ + add, GetNextExp());
	}
}
}
