/*
 * Models a collectible on the map: either a material (sozaiId_) that a building produces or an
 * item (itemId_) placed on a cell. Each instance runs a small state machine. The constructors
 * place the drop and enter STATE_APPEAR. Update then advances frame_ every tick and changes state
 * when a frame count is reached; on arrival at the status bar it credits money, headquarters
 * experience or research points. ChangeState resets frame_ and detaches the drop from its
 * building. GetDrawX and GetDrawY animate the position, SubSecond runs countdowns, and Serialize
 * and Deserialize store the fields in one fixed order.
 */
#define DEG
using java.lang;
using java.io;

using kairo.unity.graph;

using main;

namespace game
{
    public class DropObject
    {
        // AppData instance
        private static AppData apdat_;

        public Map map_;
        /// <summary>
        /// The constructors always set exactly one of sozaiId_ and itemId_; the other becomes -1,
        /// and SubSecond and Update use this to choose a branch.
        /// </summary>
        public int sozaiId_;
        public int itemId_;
        public int x_;
        public int y_;
        public int frame_;
        public Building building_;
        /// <summary>
        /// Countdown in seconds, used by SubSecond. Only the item constructor sets it, from the
        /// item data; the material constructors leave it unchanged.
        /// </summary>
        public long second_;
        /// <summary>
        /// Amount credited by Update when a material reaches the status bar (money or experience).
        /// </summary>
        public int value_;

        // 状態
        public const int STATE_WAIT = 0;			// 何もない状態
        public const int STATE_APPEAR = 1;			// 出現中
        public const int STATE_GET = 2;				// 建物にいれる処理中
        public const int STATE_DISPOSE = 3;			// 削除
        public const int STATE_SODATSU = 4;			// 育つ系
        public const int STATE_TIME_CAPSUL = 5;		// タイムカプセル
        public const int STATE_STAGE_ITEM = 6;		// ステージ用アイテム
        public const int STATE_TO_STATUS_BAR = 7;   // ステータスバーへ移動
        public const int STATE_TO_MOTONO_ICHI = 8;  // 元の位置にもどる
        /// <summary>
        /// STATE_VISIBLE and STATE_INVISIBLE both equal STATE_SODATSU, so a state comparison cannot
        /// tell them apart.
        /// </summary>
        public const int STATE_VISIBLE = STATE_SODATSU;		// 畑に植えた状態
        public const int STATE_INVISIBLE = STATE_SODATSU;	// 育つ間は畑が描く

        /// <summary>
        /// One buffer shared by every instance and returned by GetAppearPoint, so each call
        /// overwrites the previous result; read the values before the next call.
        /// </summary>
        private static float[] _appear_point = new float[3];

        public int state_;

        /// <summary>
        /// Leaves every field at its default. Deserialize reads map_ when the saved building index
        /// is not -1, so map_ must be assigned before that call.
        /// </summary>
        public DropObject()
        {
            Init();
        }

        // 素材建物に出来るドロップオブジェクト
        public DropObject(Map map, int sozaiId, Building building, int value)
        {
            Init();
            map_ = map;
            sozaiId_ = sozaiId;
            itemId_ = -1;
            this.value_ = value;
            // The sprite comes from seb[2] using the building's _posCnt, and _posCnt then advances
            // modulo the layer count, so successive drops land at different offsets. For example,
            // with 3 layers and _posCnt 2, the next value is 0.
            int[] imgidx = apdat_.resChip_.seb[2].GetSprite(0, building._posCnt);
            building._posCnt = (building._posCnt+1) % apdat_.resChip_.seb[2].GetLayersNum();
            // A building of width 1 and height 1 always uses GetSprite(4, 0) instead, so the
            // rotation has no visible effect there.
            if(building.GetModel().sizeWidth_==1 && building.GetModel().sizeHeight_==1) {
                imgidx = apdat_.resChip_.seb[2].GetSprite(4, 0);
            }
            // Elements 6 and 7 of the sprite entry are added as an x/y offset to the map chip's
            // draw position.
            this.x_ = building.GetMapChip().drawX_ + imgidx[6];
            this.y_ = building.GetMapChip().drawY_ + imgidx[7];
            this.frame_ = 0;
            this.building_ = building;
            ChangeState(STATE_APPEAR);
        }

        // 素材建物以外に出来るドロップオブジェクト
        public DropObject(Map map, int sozaiId, Building building, int value, int x, int y)
        {
            Init();
            map_ = map;
            sozaiId_ = sozaiId;
            itemId_ = -1;
            this.value_ = value;
            this.x_ = x;
            this.y_ = y;
            this.frame_ = 0;
            this.building_ = building;
            ChangeState(STATE_APPEAR);
        }

        /// <summary>
        /// Item drop centred on cell (xi, yi), with no building.
        /// </summary>
        public DropObject(Map map, int itemId, int xi, int yi)
        {
            Init();
            map_ = map;
            sozaiId_ = -1;
            itemId_ = itemId;
            second_ = apdat_.itemData_[itemId_].GetSecond();
            int[] point = map.GetCellCenter(xi, yi);
            this.x_ = point[0];
            this.y_ = point[1];
            this.frame_ = 0;
            // STATE_APPEAR is replaced at once by the time capsule or stage item state, so item
            // drops never play the appear animation; flag 8192 selects the time capsule.
            ChangeState(STATE_APPEAR);
            // タイムカプセルのアイテム
            if (apdat_.itemData_[itemId_].Check(8192)) {
                ChangeState(STATE_TIME_CAPSUL);
            } else {
                ChangeState(STATE_STAGE_ITEM);
            }
        }

        /// <summary>
        /// Fetches the AppData singleton once into the static field shared by all instances.
        /// </summary>
        private void Init()
        {
            if (apdat_ == null) {
                apdat_ = AppData.GetInstance();
            }
        }

        /// <summary>
        /// Thresholds count from the last ChangeState: STATE_APPEAR ends after 30 frames, STATE_GET
        /// after 20 and STATE_TO_STATUS_BAR after 10. Every other state only counts frames here.
        /// </summary>
        public void Update()
        {
            frame_++;
            if (state_ == STATE_APPEAR) {

                if (frame_ >= 30) {
                    ChangeState(STATE_WAIT);
                }

            }
            else if (state_ == STATE_GET) {

                if (frame_ >= 20) {
                    ChangeState (STATE_DISPOSE);
                }

            } else if (state_ == STATE_TO_STATUS_BAR) {
                
                if (frame_ >= 10) {
                    // Material types 0, 1 and 3 are handled. For any other type the state stays
                    // STATE_TO_STATUS_BAR and the check repeats on every later tick.
                    if (apdat_.sozaiData_[sozaiId_].type_ == 0) {
                        // お金
                        apdat_.AddEffectMoney(apdat_.effect_, x_, GetDrawY() - 18, value_);
                        apdat_.AddMoney(value_);
                        ChangeState(STATE_DISPOSE);
                    } else if (apdat_.sozaiData_[sozaiId_].type_ == 1) {
                        
                        // 本部経験値
                        apdat_.AddEffectExp(apdat_.effect_, x_, GetDrawY() - 18, value_);
                        // The rank is read before AddExpHonbu so that a change afterwards can
                        // trigger the level-up sub form.
                        int lv = apdat_.GetRank();
                        apdat_.AddExpHonbu(this.value_);
                        
                        if (lv != apdat_.GetRank()) {
                            // ランクアップ
                            apdat_.Push(new form.SubForm(form.SubForm.TYPE_HONBU_LEVEL_UP));
                        }
                        ChangeState(STATE_DISPOSE);

                    } else if (apdat_.sozaiData_[sozaiId_].type_ == 3) {
                        
                        // 研究ポイント
                        if (apdat_.GetResearchPoint() >= apdat_.GetResearchPointMax()) {
                            ChangeState(STATE_TO_MOTONO_ICHI);
                            // Converts world coordinates to screen coordinates by subtracting the
                            // camera offset.
                            int px = this.x_ - apdat_.frmGame_.camX_;
                            int py = this.y_ - apdat_.frmGame_.camY_;

                            int ex = apdat_.frmGame_.GetGameWidth();
                            if (apdat_.frmGame_.GetGameWidth() > apdat_.frmGame_.GetGameHeight()) {
                                ex -= 35;
                            }
                            int num = ex - (5400 / apdat_.frmGame_.scale_);
                            int num2 = 3200 / apdat_.frmGame_.scale_;
                            apdat_.AddEffectGetObject(apdat_.effect_, num, num2, px, py, this.sozaiId_, 0);
                        } else {
                            // Adds exactly one research point, whatever value_ holds.
                            apdat_.AddResearchPoint(1);
                            ChangeState(STATE_DISPOSE);
                        }
                    }
                }
            } else if (state_ == STATE_TO_MOTONO_ICHI) {
                // After 10 frames the drop is back in STATE_WAIT and can be collected again.
                if (frame_ >= 10) {
                    ChangeState(STATE_WAIT);
                }
            }
        }
        
        /// <summary>
        /// Resetting frame_ makes every threshold in Update and every animation count from entry
        /// into the new state.
        /// </summary>
        public void ChangeState(int state)
        {
            state_ = state;
            frame_ = 0;
            
            if (state_ == STATE_DISPOSE ||
                state_ == STATE_GET ) {
                // On entering STATE_GET or STATE_DISPOSE, the drop removes itself from its
                // building's drops_ and clears building_, so a later Serialize writes -1 for the
                // building.
                if (building_ != null) {
                    building_.drops_.RemoveElement(this);
                }
                building_ = null;
            }
        }

        /// <summary>
        /// The position differs from x_ only while the drop is appearing.
        /// </summary>
        public int GetDrawX()
        {
            if (state_ == STATE_APPEAR) {
                return (int)(GetAppearPoint()[0]);
            }
            return x_;
        }

        public int GetDrawY()
        {
            if (state_ == STATE_APPEAR) {
                // The height from GetAppearPoint is subtracted from y, which lifts the drop above
                // its ground track.
                return (int)(GetAppearPoint()[1] - GetAppearPoint()[2]);
            }
            if (state_ == STATE_GET) {
                // During collection the drop rises by an eased offset driven by frame_.
                return y_ - kairo.unity.graph.Graph.Easing(0, 30, 10, this.frame_, 80);
            }
            return y_;
        }

        public float[] GetAppearPoint()
        {
            Map m = map_;
            // A drop without a map uses the scene's mapWorldCenter_ for cell lookups.
            if(m==null) {
                m = apdat_.scene_.mapWorldCenter_;
            }
            int[] cellLocation = m.GetCellLocation(x_, y_);
            int[] used = m.mapchips_[cellLocation[1]][cellLocation[0]].GetCellPos(8);
            Building building = m.mapchips_[cellLocation[1]][cellLocation[0]].GetBuilding();
            // The start point is the chip's GetCellPos(8), or GetUsePos when the building model
            // has flag 32768.
            if (building != null && building.GetModel().Check(32768)) {
                used = m.mapchips_[cellLocation[1]][cellLocation[0]].GetUsePos();
            }

            var fm = frame_;
            int sx = used [0];
            int sy = used [1];
            int ex = this.x_;
            int ey = this.y_;
            // Linear travel from the start to (x_, y_) over 30 frames. Example: sx 100 and ex 160
            // give vx 2, so frame 15 gives px 130.
            float vx = (ex - sx) / (float)30;
            float vy = (ey - sy) / (float)30;
            float px = sx + vx * fm;
            float py = sy + vy * fm;

            // The first 20 frames use a parabola with parameters 40 and 20. Frames 20 onward use a
            // smaller one (8 and 10), restarted from zero, which forms a second hop.
            if (frame_ < 20) {
                float tmpy = AppData.GetParabolaValue((float)40, 20, fm);
                _appear_point [0] = px;
                _appear_point [1] = py;
                _appear_point [2] = tmpy;
                return _appear_point;
            }

            _appear_point [0] = px;
            _appear_point [1] = py;
            _appear_point [2] = AppData.GetParabolaValue((float)8, 10, frame_ - 20);

            return _appear_point;
        }

        // 値を減らす
        // （秒数が０未満の時は終了。時間が短縮された判定あり）
        public void SubSecond(long sub)
        {
            // Applies only to growing materials (type 4) in STATE_SODATSU and to time capsule
            // items in STATE_TIME_CAPSUL; every other drop is ignored.
            if (sozaiId_ != -1)
            {
                // 育つ系の素材
                if (apdat_.sozaiData_[sozaiId_].type_ != 4)
                {
                    return;
                }
                if (state_ != STATE_SODATSU)
                {
                    return;
                }
                long old = second_;
                // Clamped to the range -2 to the material's full duration. Example: second_ 5 and
                // sub 10 give -2. The transition fires only when the value crosses from positive
                // to non-positive, and the switch to STATE_WAIT makes later calls return early.
                second_ = AppData.Clamp(second_ - sub, (long)(-2), (long)apdat_.sozaiData_[sozaiId_].GetSecond());
                if (old > 0L && second_ <= 0L && state_ != STATE_WAIT)
                {
                    ChangeState(STATE_WAIT);
                    if (!AppData.IsWeakDrawDevice()) {
                        // 社主激おこエフェクト
                        apdat_.AddEffectComAnimation(apdat_.effect_, 60, this.x_ + 12, this.y_ - 20, 0);
                    }
                }
                return;
            }
            else if (itemId_ != -1)
            {
                // タイムカプセルのアイテム
                if (apdat_.itemData_[itemId_].Check(8192))
                {
                    if (state_ != STATE_TIME_CAPSUL)
                    {
                        return;
                    }
                    long old = second_;
                    // Same clamping and one-time transition as for materials, with the item's
                    // duration as the upper bound.
                    second_ = AppData.Clamp(second_ - sub, (long)(-2), (long)apdat_.itemData_[itemId_].GetSecond());
                    if (old > 0L && second_ <= 0L && state_ != STATE_WAIT)
                    {
                        ChangeState(STATE_WAIT);
                        if (!AppData.IsWeakDrawDevice()) {
                            // アイテムのエフェクト
                            apdat_.AddEffectComAnimation(apdat_.effect_, 60, this.x_, this.y_, 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deserialize reads the fields in exactly this order, so both methods must change
        /// together.
        /// </summary>
        public void Serialize(OutputStream os)
        {
            kairo.unity.util.StreamUtil.WriteInt(os, sozaiId_);
            kairo.unity.util.StreamUtil.WriteInt(os, itemId_);
            kairo.unity.util.StreamUtil.WriteInt(os, x_);
            kairo.unity.util.StreamUtil.WriteInt(os, y_);
            kairo.unity.util.StreamUtil.WriteInt(os, frame_);
            kairo.unity.util.StreamUtil.WriteInt(os, state_);

            // building_ はセーブしない。再開時に再び割り当てる。
            if (building_ != null)
            {
                // 親のBuildingは、保存時のindex番号。
                kairo.unity.util.StreamUtil.WriteInt(os, map_.buildings_.IndexOf(building_));
            }
            else
            {
                kairo.unity.util.StreamUtil.WriteInt(os, -1);
            }
            kairo.unity.util.StreamUtil.WriteLong(os, second_);
            kairo.unity.util.StreamUtil.WriteInt(os, value_);
        }
        
        /// <summary>
        /// When the index is -1, building_ keeps its current value. Otherwise only building_ is
        /// set, and the building's drops_ list is left unchanged.
        /// </summary>
        public void Deserialize(InputStream stream)
        {
            sozaiId_ = kairo.unity.util.StreamUtil.ReadInt(stream);
            itemId_ = kairo.unity.util.StreamUtil.ReadInt(stream);
            x_ = kairo.unity.util.StreamUtil.ReadInt(stream);
            y_ = kairo.unity.util.StreamUtil.ReadInt(stream);
            frame_ = kairo.unity.util.StreamUtil.ReadInt(stream);
            state_ = kairo.unity.util.StreamUtil.ReadInt(stream);

            int i = kairo.unity.util.StreamUtil.ReadInt(stream);
            if (i != -1)
            {
                building_ = map_.buildings_.ElementAt(i);
            }
            second_ = kairo.unity.util.StreamUtil.ReadLong(stream);
            value_ = kairo.unity.util.StreamUtil.ReadInt(stream);
        }

    }
}
