/*
 * Tracks one item being produced in a building as a countdown of seconds. When SubSecond drives
 * the countdown below zero, the item switches from waiting to finished, starts a short effect that
 * Update counts down, and fires event 7 if it has not already run. The starting countdown comes
 * from GetSyouhinSakuseiSecond and is then cut by the building's bonus. Serialize stores the
 * building as its index in the map's building list, so map_ must be set before Deserialize.
 */
using System.Linq;

using main;
using data;

namespace game
{
	public  class SyouhinObject
	{
		private static AppData apdat_;
		public int id_;
		public int frame_;
		public int state_;
		public long second_;
		public Map map_;
		public Building building_;
		public const int STATE_WAIT = 0;
		public const int STATE_FINISH = 1;
		public const int STATE_RESERVE = 2;
		public const int EFFECT_FRAME = 20;
		public int effectFrame_;

		public SyouhinObject()
		{
			Init();
		}

		public SyouhinObject(int id, Building building)
		{
			Init();
			this.id_ = id;
			this.frame_ = 0;
			this.ChangeState(STATE_WAIT);
			this.map_ = building.map_;
			this.building_ = building;
			this.second_ = GetSyouhinSakuseiSecond();
			// Any positive bonus cuts at least one second: 100 seconds at 10% gives 90, while 5
			// seconds at 10% truncates to 0, is raised to 1, and gives 4.
			int percent = building.GetChildBonusValue(2);
			if (percent > 0) {
				long sub = this.second_ * percent / 100;
				if (sub <= 0) {
					sub = 1;
				}
				this.second_ -= sub;
			}
		}

		private void Init()
		{
			if (apdat_ == null) {
				apdat_ = AppData.GetInstance();
			}
		}

		public void Update()
		{
			if (this.effectFrame_ > 0) {
				this.effectFrame_--;
			}
		}

		public void ChangeState(int state)
		{
			this.state_ = state;
			this.frame_ = 0;
		}

		public void SubSecond(long sub)
		{
			data.SyouhinData syouhin = apdat_.syouhinData_[id_];
			// Only waiting items lose time; finished or reserved items ignore SubSecond.
			if (this.state_ != STATE_WAIT) {
				return;
			}

			this.second_ = AppData.Clamp(this.second_ - sub, -2, GetSyouhinSakuseiSecond());
			// Only a value below zero finishes the item, so 3 seconds minus 3 stays waiting and
			// the next call that subtracts 1 finishes it.
			if (this.second_ < 0) {
				// A running effect is not restarted; the shared syoutaiEffect_ counter starts
				// together with this item's own counter.
				if (this.effectFrame_ == 0) {
					this.effectFrame_ = EFFECT_FRAME;
					apdat_.syoutaiEffect_ = EFFECT_FRAME;
				}
				this.ChangeState(STATE_FINISH);

				if (apdat_.CheckAlreadyEvent(7) == false) {
					apdat_.ExecEvent(7, null, null);
				}
			}
		}

		public data.SyouhinData GetSyouhinData()
		{
			return apdat_.syouhinData_[id_];
		}

		/**
		 * キャンセルを行い、完成状態にする
		 */
		public void Cancel()
		{
			if (this.state_ == STATE_RESERVE) {
				this.ChangeState(STATE_FINISH);
			}
		}

		public void Serialize(java.io.OutputStream os){
			kairo.unity.util.StreamUtil.WriteInt(os, id_);
			kairo.unity.util.StreamUtil.WriteInt(os, frame_);
			kairo.unity.util.StreamUtil.WriteInt(os, state_);
			kairo.unity.util.StreamUtil.WriteLong(os, second_);
			// -1 marks "no building", and Deserialize checks for the same marker.
			int buildingID = -1;
			if (building_ != null) {
				buildingID = building_.map_.buildings_.IndexOf(building_);
			}
			kairo.unity.util.StreamUtil.WriteInt(os, buildingID);
			kairo.unity.util.StreamUtil.WriteInt(os, effectFrame_);
		}

		public void Deserialize(java.io.InputStream stream){
			id_ = kairo.unity.util.StreamUtil.ReadInt(stream);
			frame_ = kairo.unity.util.StreamUtil.ReadInt(stream);
			state_ = kairo.unity.util.StreamUtil.ReadInt(stream);
			second_ = kairo.unity.util.StreamUtil.ReadLong(stream);
			int buildingID = kairo.unity.util.StreamUtil.ReadInt(stream);
			if (buildingID != -1) {
				building_ = map_.buildings_.ElementAt(buildingID);
			}
			effectFrame_ = kairo.unity.util.StreamUtil.ReadInt(stream);
		}

		public long GetSyouhinSakuseiSecond()
		{
			long base_second =  GetSyouhinData().GetSecond();
			if (building_ != null && building_.resident_ != null) {
				// The skill value acts as a percentage with the same one-second minimum: base 20
				// at 3% truncates to 0, is raised to 1, and returns 19.
				int percent = building_.resident_.GetSkillKoukaValue(33554432L);
				long syouryaku = base_second * percent / 100;
				if (percent > 0 && syouryaku <= 0) {
					syouryaku = 1;
				}
				return base_second - syouryaku;
			}
			return base_second;
		}
	}
}
