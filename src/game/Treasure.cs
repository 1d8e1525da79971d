/*
 * A dropped chest, coin or experience pickup that Update moves through states one frame at a time.
 * Items built with start and target points arc to the target over END_FRAME_APPEAR frames, land,
 * launch a pickup effect toward a fixed point near the bottom of the stage view, wait 20 frames,
 * and then become collected. On its first collected frame an item plays a sound, but static flags
 * allow that only once per type. An opened chest counts 20 frames and then switches to disposal.
 */
using main;

namespace game
{
	public  class Treasure
	{
		private static AppData apdat_;
		public float x_;
		public float y_;
		public float z_;
		public int frame_;
		public int type_;
		public int value_;
		public bool rare_;
		public int equipId_;
		public int state_;
		public float fx_;
		public float fy_;
		public float tx_;
		public float ty_;
		public const int TYPE_TAKARABAKO = 0;
		public const int TYPE_COIN = 1;
		public const int TYPE_EXP = 2;
		public const int TYPE_END = 3;
		public const int STATE_APPEAR = 0;
		public const int STATE_WAIT = 1;
		public const int STATE_OPEN = 2;
		public const int STATE_DISPOSE = 3;
		public const int STATE_DISPOSE_WAIT = 4;
		public const int STATE_GETTED = 5;
		public const int END_FRAME_APPEAR = 18;
		/// <summary>
		/// These flags are shared by all instances, and this class only sets them to true, so each
		/// type's sound plays once until they are cleared.
		/// </summary>
		public static bool play_se_coin_ = false;
		public static bool play_se_takarabako_ = false;
		public Treasure()
		{
			if (apdat_ == null) {
				apdat_ = AppData.GetInstance();
			}
			this.ChangeState(STATE_WAIT);
		}

		/// <summary>
		/// Builds an item that is already collected: it has no position and enters STATE_GETTED at
		/// frame 0.
		/// </summary>
		public Treasure(int type, int value)
		{
			if (apdat_ == null) {
				apdat_ = AppData.GetInstance();
			}
			this.type_ = type;
			this.value_ = value;
			this.ChangeState(STATE_GETTED);
		}

		public Treasure(int type, float fx, float fy, float tx, float ty, int value)
		{
			if (apdat_ == null) {
				apdat_ = AppData.GetInstance();
			}
			this.type_ = type;
			this.x_ = fx;
			this.y_ = fy;
			this.fx_ = fx;
			this.fy_ = fy;
			this.tx_ = tx;
			this.ty_ = ty;
			this.value_ = value;
			this.ChangeState(STATE_APPEAR);
		}

		/// <summary>
		/// The field order must match Deserialize exactly; changing either method alone breaks
		/// saved data.
		/// </summary>
		public void Serialize(java.io.OutputStream os){
			kairo.unity.util.StreamUtil.WriteFloat(os, x_);
			kairo.unity.util.StreamUtil.WriteFloat(os, y_);
			kairo.unity.util.StreamUtil.WriteFloat(os, z_);
			kairo.unity.util.StreamUtil.WriteInt(os, frame_);
			kairo.unity.util.StreamUtil.WriteInt(os, type_);
			kairo.unity.util.StreamUtil.WriteInt(os, value_);
			kairo.unity.util.StreamUtil.WriteBoolean(os, rare_);
			kairo.unity.util.StreamUtil.WriteInt(os, equipId_);
			kairo.unity.util.StreamUtil.WriteInt(os, state_);
			kairo.unity.util.StreamUtil.WriteFloat(os, fx_);
			kairo.unity.util.StreamUtil.WriteFloat(os, fy_);
			kairo.unity.util.StreamUtil.WriteFloat(os, tx_);
			kairo.unity.util.StreamUtil.WriteFloat(os, ty_);
		}

		public void Deserialize(java.io.InputStream stream){
			x_ = kairo.unity.util.StreamUtil.ReadFloat(stream);
			y_ = kairo.unity.util.StreamUtil.ReadFloat(stream);
			z_ = kairo.unity.util.StreamUtil.ReadFloat(stream);
			frame_ = kairo.unity.util.StreamUtil.ReadInt(stream);
			type_ = kairo.unity.util.StreamUtil.ReadInt(stream);
			value_ = kairo.unity.util.StreamUtil.ReadInt(stream);
			rare_ = kairo.unity.util.StreamUtil.ReadBoolean(stream);
			equipId_ = kairo.unity.util.StreamUtil.ReadInt(stream);
			state_ = kairo.unity.util.StreamUtil.ReadInt(stream);
			fx_ = kairo.unity.util.StreamUtil.ReadFloat(stream);
			fy_ = kairo.unity.util.StreamUtil.ReadFloat(stream);
			tx_ = kairo.unity.util.StreamUtil.ReadFloat(stream);
			ty_ = kairo.unity.util.StreamUtil.ReadFloat(stream);
		}

		public void ChangeState(int state)
		{
			this.frame_ = 0;
			this.state_ = state;
		}

		public void Update()
		{
			//宝箱が宝箱を閉じる場合
			if (this.state_ == STATE_OPEN) {
				// The modulo keeps the counter from overflowing, although the switch at frame 20
				// stops it long before.
				this.frame_ = (this.frame_ + 1) % int.MaxValue;
				if (this.frame_ >= 20) {
					this.ChangeState(STATE_DISPOSE);
				}
				return;
			}

			//宝箱が出現する場合
			if (this.state_ == STATE_APPEAR) {
				this.frame_ = (this.frame_ + 1) % int.MaxValue;
				if (this.frame_ >= END_FRAME_APPEAR) {
					this.ChangeState(STATE_DISPOSE_WAIT);
					// Snapping to the target removes drift from the truncated per-frame arc
					// positions.
					this.x_ = this.tx_;
					this.y_ = this.ty_;
					this.z_ = 0;
					//画像演出を出す
					int eX = surface.GameView.GetInstance().GetGameWidth() /2 ;
					eX -= form.StageForm.STAGE_W / 2;
					int eY = form.StageForm.VIEW_H - 36 - 2;
					int id = 37;
					int type = 0;

					// Coins get their own effect id and a 50-pixel offset; chests get a 12-pixel
					// offset; other types such as experience keep id 37, type 0 and no offset.
					if (this.type_ == TYPE_COIN) {
						id = 52;
						type = 1;
						eX += 50;
					}else if (this.type_ == TYPE_TAKARABAKO) {
						id = 37;
						type = 0;
						eX += 12;
					}

					apdat_.AddEffectTreasureGet( apdat_.frmStage_.effects_
											   , id
											   , type
											   , (int)this.x_ - apdat_.frmStage_.camX_
											   , (int)this.y_ - apdat_.frmStage_.camY_
											   , eX
											   , eY
											   );

					// A rare chest gets a second effect drawn 20 pixels higher.
					if (type_ == TYPE_TAKARABAKO && rare_)
					{
						apdat_.AddEffectTreasureGet(apdat_.frmStage_.effects_
													, 26
													, type
													, (int)this.x_ - apdat_.frmStage_.camX_
													, (int)this.y_ - apdat_.frmStage_.camY_ - 20
													, eX
													, eY - 20
													);
						
					}
					return;
				} else {
					// Each frame moves one eighteenth of the way to the target: with fx 0 and tx
					// 36, addX is 2, so x is 18 at frame 9.
					float addX = (this.tx_ - this.fx_) / 18;
					float addY = (this.ty_ - this.fy_) / 18;
					this.x_ = (int)(this.fx_ + addX * this.frame_);
					this.y_ = (int)(this.fy_ + addY * this.frame_);
					// The height z_ follows GetParabolaValue over the same 18-frame span.
					this.z_ = AppData.GetParabolaValue(60, END_FRAME_APPEAR, this.frame_);
				}
				return;
			}

			if (this.state_ == STATE_DISPOSE_WAIT) {
				this.frame_ = (this.frame_ + 1) % int.MaxValue;
				if (this.frame_ >= 20) {
					this.ChangeState(STATE_GETTED);
				}
				return;
			}

			if (this.state_ == STATE_GETTED) {
				// The counter stops at 20, so frame 1 occurs only once, on the first update after
				// collection, and the sound cannot repeat.
				if (this.frame_ < 20) {
					this.frame_ = (this.frame_ + 1) % int.MaxValue;
				}
				if (this.frame_ == 1) {
					//se
					if (this.type_ == TYPE_TAKARABAKO && play_se_takarabako_ == false ) {
						apdat_.PlaySe(25);
						play_se_takarabako_ = true;
					}
					if (this.type_ == TYPE_COIN && play_se_coin_ == false) {
						apdat_.PlaySe(14);
						play_se_coin_ = true;
					}
				}

				return;
			}
		}
	}
}// end of namespace game
