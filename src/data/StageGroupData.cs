/*
 * Describes a group of stages loaded from one tab-separated row, and answers questions about its
 * member stages by scanning the shared StageData table for entries whose group_ equals this id_.
 * Member lists, clear status and remaining time all come from that scan, with GetStageDataList
 * also filtering on found state and, for the friend category, on term scripts. Serialize and
 * Deserialize write and read nothing, so state_ and new_ come only from NewGame.
 */
namespace data
{

using main;


using java.lang;
using java.io;
using kairo.unity.util;
using java.util;

public class StageGroupData : BaseData
{
	//■■■■■■■■■■■■■■■■■■■■■■■■■■
	//基本情報
	//

	public static AppData apdat_;

	// 一覧上で何番目か
	public int sort_;

	// 名前
	public string name_;

	// カテゴリ
	public int category_;

	// 巡回時間
	public int hourMin_;
	public int hourMax_;

	// 階級
	public int rank_;

	// 出現アイテム
	public int[][] items_;

	// ステージ背景
	public int stageBGSeb_;

	//■■■■■■■■■■■■■■■■■■■■■■■■■■
	//不変データ
	//

	// ステージステータス
	public const int STATE_UNFINDED = 0;
	public const int STATE_FINDED = 1;
	public int state_;
	public const int FLAG_INIT_FIND = 0x1;

	// カテゴリ
	public const int CATEGORY_0 = 0;
	public const int CATEGORY_1 = 1;
	public const int CATEGORY_END = 2;

	public static readonly string[] CATEGORY_NAME = {
        "通常", "ﾌﾚﾝﾄﾞと協力",
	};

	//■■■■■■■■■■■■■■■■■■■■■■■■■■
	//可変データ
	//
	public bool new_;

	public StageGroupData()
	{
	}

	public StageGroupData(int no, string src)
	{
		Load(no, src);
	}

	/// <summary>
	/// The group starts unfound unless the FLAG_INIT_FIND check passes.
	/// </summary>
	public void NewGame()
	{
		ChangeState(STATE_UNFINDED);
		if (Check(FLAG_INIT_FIND))
		{
			ChangeState(STATE_FINDED);
		}
		new_ = true;
	}

	/// <summary>
	/// The column order is fixed; a short row throws IndexOutOfRangeException.
	/// </summary>
	public void Load(int no, string src)
	{
		if (apdat_ == null)
			apdat_ = AppData.GetInstance();

		sort_ = no;
		int index = 0;
		string[] strs = StringUtil.Split(src, "\t");

		id_ = JInteger.ParseInt(strs[index++]);
		name_ = strs[index++];
		category_ = JInteger.ParseInt(strs[index++]);
		hourMin_ = JInteger.ParseInt(strs[index++]);
		hourMax_ = JInteger.ParseInt(strs[index++]);
		rank_ = JInteger.ParseInt(strs[index++]);
		items_ = AppData.GetInt2Array(strs[index++]);
		stageBGSeb_ = JInteger.ParseInt(strs[index++]);

		flag_ = JInteger.ParseInt(strs[index++]);
	}

	public void ChangeState(int state)
	{
		state_ = state;
	}

	public void Serialize(OutputStream os)
	{
	}

	public void Deserialize(InputStream stream)
	{
	}

	//=======================================
	// custom
	//

	public Vector<StageData> GetStageDataList()
	{
		Vector<StageData> list = new Vector<StageData>();
		for (int i = 0; i < apdat_.stageData_.Length; i++)
		{
			if (apdat_.stageData_[i] == null)
			{
				continue;
			}

			if (id_ != apdat_.stageData_[i].group_)
			{
				continue;
			}

			if (apdat_.stageData_[i].state_ != data.StageData.STATE_FINDED)
			{
				continue;
			}

			// Only CATEGORY_1 groups also require each stage's findTermScript_ to pass
			// CheckTermScript.
			if (category_ == CATEGORY_1)
			{
				if (!apdat_.CheckTermScript(apdat_.stageData_[i].findTermScript_, null))
				{
					continue;
				}
			}

			list.AddElement(apdat_.stageData_[i]);
		}
		return list;
	}

	// 有効なステージすべて
	public Vector<StageData> GetAllStageDataList()
	{
		Vector<StageData> list = new Vector<StageData>();

		for (int i = 0; i < apdat_.stageData_.Length; i++)
		{
			if (apdat_.stageData_[i] == null)
			{
				continue;
			}

			if (id_ != apdat_.stageData_[i].group_)
			{
				continue;
			}

			list.AddElement(apdat_.stageData_[i]);
		}
		return list;
	}

	// クリアしているか
	public bool IsClear()
	{
		// True only when every stage in the group is cleared on at least one difficulty; a group
		// with no stages counts as cleared.
		Vector<StageData> list = GetAllStageDataList();
		for (int i = 0; i < list.Size(); i++)
		{
			StageData sd = list.ElementAt(i);
			if (!sd.IsClear() && !sd.IsClearHard() && !sd.IsClearVeryHard())
			{
				return false;
			}
		}
		return true;
	}

	// 巡回秒
	public long GetPatrolSecond()
	{
		// Gives hourMax_ times 60.
		return hourMax_ * 60;
	}

	// ボーナス秒
	public long GetBonusSecond(game.Human human)
	{
		// rare grows 5 per group id, and an empty first equipment slot gives no bonus.
		int rare = (id_ + 1) * 5;
		game.Equip equip = human.equip_[0];

		if (equip == null)
		{
			return 0;
		}
		long min = hourMin_ * 60;
		long max = hourMax_ * 60;
		// The span is a fifth of the gap: hourMin_ 10 and hourMax_ 60 give 600 and 3600, so sa is
		// 600.
		long sa = (max - min) / 5;

		long dst = kairo.unity.graph.Graph.Easing(0, sa, rare, equip.level_ + equip.equipData_.rank_, 0);
		if (equip.equipData_.rare_ == 0)
		{
			dst /= 2;
		}
		// Rare 0 equipment halves the bonus, and the result drops to a whole multiple of 60: 150
		// becomes 120.
		return dst / 60 * 60;
	}

	public string GetName()
	{
		// Without the friend's saved name string, a placeholder is shown; otherwise it fills
		// name_'s placeholder.
		if (StringEx.Length(system.friend.MyFriend.GetInstance().friSave_.strs[1].Get()) == 0)
		{
			return Language.LT("？？？？？");
		}
		return StringUtil.Replace(name_, system.friend.MyFriend.GetInstance().friSave_.strs[1].Get());
	}

	// 残り時間
	public long GetRestTime()
	{
		Vector<StageData> list = GetAllStageDataList();
		for (int i = 0; i < list.Size(); i++)
		{
			StageData stageData = list.ElementAt(i);
			// Returns the first positive remaining time among member stages, or -1.
			if (stageData.GetRestTime() > 0)
			{
				return stageData.GetRestTime();
			}
		}
		return -1;
	}

}
}
