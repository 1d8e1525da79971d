/*
 * Holds purchasable stage modifiers loaded from tab-separated rows, each with a type, a value and
 * a saved enabled flag. StageData.StartStage turns entries on, and the static GetNanido and
 * GetKazuUp sum value_ over enabled entries of one type across the shared table.
 * Difficulty-dependent rewards, levels, counters and high scores in StageData all read GetNanido.
 */
namespace data
{

using main;

using java.lang;
using java.io;
using kairo.unity.util;

public class StageShopData : BaseData
{

	//■■■■■■■■■■■■■■■■■■■■■■■■■■
	//基本情報
	//

	public static AppData apdat_;

	// 名前
	public string name_;

	// アイコン
	public int icon_;

	// 支払い
	public int cost_;

	// ステージタイプ
	public int type_;

	// 入る値
	public int value_;

	// スキル
	public int skill_;

	//■■■■■■■■■■■■■■■■■■■■■■■■■■
	//不変データ
	//

	// ステータス
	public const int STATE_UNFINDED = 0;
	public const int STATE_FINDED = 1;
	public int state_;
	public const int FLAG_INIT_FIND = 0x1;

	public const int TYPE_TEKINOKAZU_UP = 0;
	public const int TYPE_NANIDO_UP = 1;

	public const int NANIDO_NORMAL = 0;
	public const int NANIDO_HARD = 1;
	public const int NANIDO_VERY_HARD = 2;
	public static readonly string[] TEXT_NANIDO = {
        "ふつう", "難しい", "激ムズ",
	};

	//■■■■■■■■■■■■■■■■■■■■■■■■■■
	//可変データ
	//

	// 有効か
	public bool enable_;

	public StageShopData()
	{
	}

	/// <summary>
	/// The id passed in is overwritten by column 0 in Load.
	/// </summary>
	public StageShopData(int id, string src)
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
		cost_ = JInteger.ParseInt(strs[index++]);
		type_ = JInteger.ParseInt(strs[index++]);
		value_ = JInteger.ParseInt(strs[index++]);
		skill_ = JInteger.ParseInt(strs[index++]);
		flag_ = JInteger.ParseInt(strs[index++]);
	}

	//■■■■■■■■■■■■■■■■■■■■■■■■■■
	//シリアライズ対象
	//■■■■■■■■■■■■■■■■■■■■■■■■■■
	public void Serialize(OutputStream os)
	{
		// Saves state_ as a byte and enable_; Deserialize must read them in this same order.
		StreamUtil.WriteByte(os, (sbyte)state_);
		StreamUtil.WriteBoolean(os, enable_);
	}

	public void Deserialize(InputStream stream)
	{
		state_ = StreamUtil.ReadByte(stream);
		enable_ = StreamUtil.ReadBoolean(stream);
	}
	//■■■■■■■■■■■■■■■■■■■■■■■■■■■

	// ナンイド
	public static int GetNanido()
	{
		AppData app = AppData.GetInstance();
		int dst = 0;
		for (int i = 0; i < app.stageShopData_.Length; i++)
		{
			if (app.stageShopData_[i] == null)
			{
				continue;
			}
			if (app.stageShopData_[i].type_ != TYPE_NANIDO_UP)
			{
				continue;
			}
			if (!app.stageShopData_[i].enable_)
			{
				continue;
			}
			dst += app.stageShopData_[i].value_;
		}
		return dst;
	}

	// 数UP
	public static int GetKazuUp()
	{
		AppData app = AppData.GetInstance();
		int dst = 0;
		for (int i = 0; i < app.stageShopData_.Length; i++)
		{
			if (app.stageShopData_[i] == null)
			{
				continue;
			}
			if (app.stageShopData_[i].type_ != TYPE_TEKINOKAZU_UP)
			{
				continue;
			}
			if (!app.stageShopData_[i].enable_)
			{
				continue;
			}
			dst += app.stageShopData_[i].value_;
		}
		return dst;
	}
}
}
