/*
 * Holds one product's table row, including its materials, time, price and action script, plus its
 * found state. Load reads one tab-separated row in fixed column order, and only state_ is saved,
 * as one byte.
 */
namespace data
{

using main;

using java.lang;
using java.io;
using kairo.unity.util;

public class SyouhinData : BaseData
{
    //■■■■■■■■■■■■■■■■■■■■■■■■■■
    //基本情報
    //

	public static AppData apdat_;

	// 名前
	public string name_;

	// アイコン
	public int icon_;

	// スタミナランク
	public int rank_;

	// 所持価格
	public int price_;

	// 作成時間
	public int minute_;

	// 経験値
	public int exp_;

    // 必要な素材
	public int[] sozai_;

	// 商品獲得アクション
	public int[][] execScript_;

    //■■■■■■■■■■■■■■■■■■■■■■■■■■
    //不変データ
    //

	// ステータス
	public const int STATE_UNFINDED = 0;
	public const int STATE_FINDED = 1;
	public int state_;
	public const int FLAG_INIT_FIND = 0x1;

    //■■■■■■■■■■■■■■■■■■■■■■■■■■
    //可変データ
    //

	public SyouhinData()
	{
	}

	/// <summary>
	/// The id passed in is overwritten by column 0 in Load.
	/// </summary>
	public SyouhinData(int id, string src)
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

	public void Load(string src)
	{
		if (apdat_ == null)
			apdat_ = AppData.GetInstance();
		int index = 0;
		string[] strs = StringUtil.Split(src, "\t");
		id_ = JInteger.ParseInt(strs[index++]);
		name_ = strs[index++];
		icon_ = JInteger.ParseInt(strs[index++]);
		rank_ = JInteger.ParseInt(strs[index++]);
		price_ = JInteger.ParseInt(strs[index++]);
		minute_ = JInteger.ParseInt(strs[index++]);
		exp_ = JInteger.ParseInt(strs[index++]);
		// Materials come as one flat int array, unlike execScript_, which is read as a nested
		// script.
		sozai_ = AppData.GetIntArray(strs[index++]);
		execScript_ = EventData.ReadScript(strs[index++]);
		flag_ = JInteger.ParseInt(strs[index++]);
	}

    //■■■■■■■■■■■■■■■■■■■■■■■■■■
    //シリアライズ対象
    //■■■■■■■■■■■■■■■■■■■■■■■■■■
	public void ChangeState(int state)
	{
		state_ = state;
	}

	public void Serialize(OutputStream os)
	{
		StreamUtil.WriteByte(os, (sbyte)state_);
	}

	public void Deserialize(InputStream stream)
	{
		state_ = StreamUtil.ReadByte(stream);
	}
    //■■■■■■■■■■■■■■■■■■■■■■■■■■■

	// 作成時間
	public int GetSecond()
	{
		// Converts minutes to seconds: 5 minutes gives 300.
		return minute_ * 60;
	}
}
}
