namespace form
{
	/// <summary>
	/// コンボルーレットのパネル
	/// </summary>
	public class ComboRoulette
	{
		/// <summary>0:キャラ(apdat_.battleHumans_ の添字 id_)</summary>
		public int type_;
		public int id_;
		/// <summary>ルーレット上の角度</summary>
		public float r0_;
		public int frame_;
	}
}
