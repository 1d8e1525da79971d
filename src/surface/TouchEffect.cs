/*
 * Holds one short-lived touch-feedback animation: its kind (id_), a position, an optional velocity
 * and acceleration, a start time, and an argument whose type depends on the kind. Init resets
 * every field so that a pooled instance can be reused. Frame moves the effect and reports when its
 * lifetime is over. Draw turns elapsed wall-clock time into a frame index (one per 50 ms) and uses
 * it to fade alpha and grow the drawing for the selected kind. Both Frame and Draw read time_, so
 * Init must run before either one, and each kind that changes the graphics matrix or linear filter
 * restores it in a finally block.
 */
using kairo.unity.ui;
using kairo.unity.surface;
using kairo.unity.graph;
using java.lang;

namespace surface
{

	/// <summary>
	/// タッチ位置を表したエフェクトサーフェイスパーツのエフェクト情報を保持するクラス
	/// </summary>
	public class TouchEffect
	{
		
		//ボタンタッチエフェクト
		public const int ID_BUTTON = 0;
		//ビルドタブ
		public const int ID_BUILDTAB = 1;
		//ユーザー配置エフェクト
		public const int ID_HUMAN = 2;
		//マップ配置エフェクト
		public const int ID_MAPCHIP = 3;
		//コマンドマーク配置
		public const int ID_COMMAND = 4;
		//コマンドマーク配置（中央）
		public const int ID_COMMAND_SELECT = 5;
        /// <summary>
        /// Draws a Seb sprite passed in arg_, growing it and fading it out.
        /// </summary>
        public const int ID_RES_SCALE = 6;
        //ポケ集合エフェクト
		public const int ID_ELEMENT = 7;
        //バトル後ユーザー配置エフェクト
		public const int ID_STAGE_HUMAN = 8;
		//グラデーションボックスエフェクト
		public const int ID_GRADATION_BOX = 9;
		//ボタンタッチエフェクト
		public const int ID_BUTTON00 = 10;
		//ソフトキー（戻るボタン）
		public const int ID_SOFTKEY = 11;
		//ボックスキャプション
		public const int ID_BOX_CAPTION = 12;
		//円
		public const int ID_ARC = 13;

		//basic
		public SurfaceBase surface_;
		/// <summary>
		/// Position in unscaled surface units; Draw multiplies it by the surface scale ratio and
		/// adds the surface origin. Only the button, build tab, command and resource-scale kinds
		/// read it; the other kinds take their positions from arg_.
		/// </summary>
		public float x_;
		public float y_;
		/// <summary>
		/// Velocity in units per second; Frame multiplies it by the elapsed seconds. Init zeroes
		/// it, so a moving effect needs it set after Init.
		/// </summary>
		public float vx_, vy_;
		/// <summary>
		/// Acceleration in units per second squared. Because Frame clamps velocity to zero when it
		/// changes sign, acceleration can only slow a motion to a stop; it cannot reverse it.
		/// </summary>
		public float ax_, ay_;

		/// <summary>
		/// Start time in milliseconds; both Frame and Draw derive the frame index as (now - time_)
		/// / 50.
		/// </summary>
		public long time_;
		/// <summary>
		/// Key of the component that spawned the effect, or 0 when there was none; the manager's
		/// RemoveComponentKey and RemoveComponentId match against it.
		/// </summary>
		public long key_;
		/// <summary>
		/// Selects the lifetime in Frame and the branch in Draw.
		/// </summary>
		public int id_;
		//argument
		public object arg_;
		
		/// <summary>
		/// Time of the previous Frame call; used to integrate velocity over the real gap between
		/// calls.
		/// </summary>
		internal long lastFrameTime_;
		
		public TouchEffect()
		{
		}
		
		/// <summary>
		/// Passes a null argument; any kind whose Draw casts arg_ must be created through the other
		/// overload.
		/// </summary>
		public void Init(
			SurfaceBase surface, int id, float x, float y, TouchComponent component)
		{
			this.Init(surface, id, x, y, component, null);
		}
		
		/// <summary>
		/// Overwrites every field, because TouchEffectManager.AddEffect hands out recycled
		/// instances that would otherwise carry over position, motion or argument.
		/// </summary>
		public void Init(
			SurfaceBase surface, int id, float x, float y, TouchComponent component, object arg)
		{
			surface_ = surface;
			id_ = id;
			x_ = x;
			y_ = y;
			// Both timestamps start equal, so the first Frame integrates over the time since Init.
			time_ = lastFrameTime_ = JSystem.CurrentTimeMillis();
			arg_ = arg;

			// Reset before the null check so that a recycled instance does not keep an old
			// component key.
			key_ = 0;
            if (component != null)
			{
				key_ = component.GetKey();
			}

			vx_ = vy_ = 0f;
			ax_ = ay_ = 0f;
		}
		
		/// <summary>
		/// Returns true once the lifetime has passed, and the manager then removes the effect. The
		/// lifetime is 8 frames (400 ms), or 10 frames (500 ms) for ID_ELEMENT; until then it
		/// advances the motion and returns false.
		/// </summary>
		public bool Frame()
		{
			int max = 8;
			if (id_ == ID_ELEMENT)
			{
				max = 10;
			}
			
			// The long difference is cast to int before the integer division. For example, 420 ms
			// elapsed gives 8, which ends a default effect; 399 ms gives 7, which keeps it alive.
			int frame = (int)(JSystem.CurrentTimeMillis() - time_) / 50;
			if (frame >= max)
			{
				return true;
			}
			
            // The velocities are captured before the update so that the sign-change test below can
            // compare before with after.
            double beforeVx = vx_;
            double beforeVy = vy_;

            // Elapsed seconds since the previous call; a 16 ms gap gives 0.016.
            double span = (JSystem.CurrentTimeMillis() - lastFrameTime_) / 1000.0;
            
            // Position advances with the old velocity before acceleration changes it.
            x_ += (float)(vx_ * span);
			y_ += (float)(vy_ * span);
            
            vx_ += (float)(ax_ * span);
            vy_ += (float)(ay_ * span);

            // If velocity crossed or left zero in either direction, it is pinned to zero. Example:
            // vx 10, ax -1000, span 0.016 gives 10 - 16 = -6, which becomes 0. On later calls,
            // before is 0 and the new value is negative, so it is pinned again and stays stopped.
            if ((beforeVx >= 0 && vx_ < 0)
               || (vx_ >= 0 && beforeVx < 0))
                vx_ = 0;

            if ((beforeVy >= 0 && vy_ < 0)
               || (vy_ >= 0 && beforeVy < 0))
                vy_ = 0;
            
            // Taken after the update so the next span measures only the time between calls.
            lastFrameTime_ = JSystem.CurrentTimeMillis();
			
			return false;
		}
		
		/// <summary>
		/// Draw does not check the lifetime itself. Each branch instead returns early once its
		/// alpha reaches zero, or when its arguments describe nothing to draw. Any exception thrown
		/// here is caught per effect by TouchEffectManager.Draw.
		/// </summary>
		public void Draw(Graphics g)
		{
			// The surface scale ratio is a percentage; 150 becomes 1.5.
			float scale = surface_.GetScaleRatio() / 100.0f;
			
			int frame = (int)(JSystem.CurrentTimeMillis() - time_) / 50;
			
			//TOUCH_EFFECT
			if (id_ == ID_BUTTON)
			{
                // arg_ is an object[] holding an Image and a float[]. info[0] and info[1] give the
                // drawn width and height, and info[2] to info[5] give the source rectangle.
                object[] args = (object[])arg_;
                Image texture = (Image)args[0];
                float[] info = (float[])args[1];
                
                // Starts at 160 and drops 18 per frame. Frame 7 gives 34, so the alpha stays
                // positive for the whole 8-frame lifetime.
                int alpha = 160 - 18 * frame;
                if (alpha <= 0)
                {
                    return;
                }

                // The growth is 2.5 scaled pixels per frame. Shifting left and up by half of it
                // keeps the expansion centred: at frame 4 with scale 1, n is 10, so the image
                // moves 5 left and is 10 wider.
                float n = 2.5f * frame * scale;
                float n2 = 2.5f * frame * (scale);
                
                float xx = surface_.GetX() + x_ * scale - (n / 2);
                float yy = surface_.GetY() + y_ * scale - (n2 / 2);
                
                float w = (info[0] * scale);
                float h = (info[1] * scale);
                
                // Blending is switched on with alpha and its complement, then set back to mode 0
                // after the draw so that later drawing is opaque again.
                g.SetRenderMode(1, alpha, (255 - alpha));
                
                g.DrawScaledImage(
                    texture, 
                    xx, 
                    yy, 
                    w + n, 
                    h + n2, 
                    (int)(info[2] + 0.5f), 
                    (int)(info[3] + 0.5f), 
                    (int)(info[4] + 0.5f), 
                    (int)(info[5] + 0.5f));
                
                g.SetRenderMode(0, 255, 0);
			}
			else if (id_ == ID_BUILDTAB)
			{
				main.AppData data = main.AppData.GetInstance();
				
				// A fixed 66 by 17 unscaled rectangle, filled yellow. It fades from 180 by 20 per
				// frame and grows 3 scaled pixels per frame, centred like the button kind.
				int w = 66;
				int h = 17;
				
				int alpha = 180 - 20 * frame;
                if (alpha <= 0)
                {
                    return;
                }
                float n = 3 * frame * scale;
                float n2 = 3 * frame * (scale);
                
                float xx = surface_.GetX() + x_ * scale - (n / 2);
                float yy = surface_.GetY() + y_ * scale - (n2 / 2);
                
                float w2 = (w * scale);
                float h2 = (h * scale);
                
                g.SetRenderMode(1, alpha, (255 - alpha));
                
				// Coordinates are truncated to int for FillRect, so the growth moves in
				// whole-pixel steps.
				main.AppData.FillRect(
					g, 
					(int)xx, 
					(int)yy, 
					(int)(w2 + n), 
					(int)(h2 + n2), 
					Graphics.GetColorOfRGB(255, 254, 0));
				
				g.SetRenderMode(0, 255, 0);
			}
			//TOUCH_EFFECT_HUMAN
			else if (id_ == ID_HUMAN)
			{
				main.AppData data = main.AppData.GetInstance();
                // arg_ is a game.Human. Nothing is drawn if it is hidden, has been removed from
                // data.humans_, or has no paint entries.
                game.Human human = (game.Human)arg_;

				//新規配置されたユーザーありかどうかチェック
                if (!human.Visible()
					|| -1 == data.humans_.IndexOf(human) 
                    || human.paintNum_ <= 0)
				{
					return;
				}
				int[] hit = null;
				// Uses the first paint entry whose type field is 1. Its [5] and [6] are the
				// anchor, and with [3] and [4] they are passed to DrawHumanScale.
				for (int i = 0; i < human.paintNum_; i++)
				{
					if (human.paintInfo_[i][0] == 1)
					{
						hit = human.paintInfo_[i];
						break;
					}
				}
				if (hit == null)
				{
					return;
				}
				
				// Starts at 128 and drops 15 per frame, so frame 7 gives 23.
				int alpha = 128 - 15 * frame;
				if (alpha <= 0)
				{
					return;
				}
				
				//画像合成設定
				Matrix beforeMatrix = g.GetMatrix(null);
				// The filter state is saved together with the matrix and both are restored in the
				// finally block.
				bool isLinearFilter = g.IsLinearFilter();
				try
				{
					// The scale factor grows from 2 to 4.1 by frame 7.
					float scl = 2 + frame * 0.3f;

                    // Zoom of the game form, as a percentage converted to a factor.
                    float s = data.frmGame_.scale_ / 100.0f;

                    // Each Post step applies after the ones before it. The chain scales to surface
                    // size, moves to the surface origin, then grows by scl around the anchor. That
                    // pivot is given in screen coordinates (surface origin plus scaled anchor)
                    // because the earlier steps are already in effect. Finally the game zoom is
                    // applied around the surface origin.
                    Matrix origin = new Matrix();
                    origin.PostScale(scale, scale, 0, 0);
                    origin.PostTranslate(surface_.GetX(), surface_.GetY());
                    origin.PostScale(
                        scl,
                        scl,
                        surface_.GetX() + (int)(hit[5] * scale),
                        surface_.GetY() + (int)(hit[6] * scale));

                    origin.PostScale(s, s, surface_.GetX(), surface_.GetY());
                    origin.PostTranslate(0, 0 * (1 - s) * scale);

                    g.SetMatrix(origin);

					g.SetRenderMode(1, alpha, 255 - alpha);
					g.LinearFilter(true);
										
                    // Draws through the matrix set above.
                    human.DrawHumanScale(g, hit[5], hit[6], hit[3], hit[4]);
				
					g.SetRenderMode(0, 255, 0);
				}
				finally
				{
					// Restoring in finally matters because the manager catches exceptions and goes
					// on to draw the next effect, which would otherwise inherit this matrix and
					// filter.
					g.LinearFilter(isLinearFilter);
					g.SetMatrix(beforeMatrix);
				}
			}
            else if (id_ == ID_STAGE_HUMAN)
            {
				main.AppData data = main.AppData.GetInstance();
                // Same scheme as the human kind, but for a game.StageHuman. It checks membership
                // in data.battleHumans_ and uses the first paint entry of type 16.
                game.StageHuman human = (game.StageHuman)arg_;

				//新規配置されたユーザーありかどうかチェック
				if (!human.Visible()
					|| -1 == data.battleHumans_.IndexOf(human)
					|| human.paintNum_ <= 0)
				{
					return;
				}
				int[] hit = null;
				for (int i = 0; i < human.paintNum_; i++)
				{
					if (human.paintInfo_[i][0] == 16)
					{
						hit = human.paintInfo_[i];
						break;
					}
				}
				if (hit == null)
				{
					return;
				}
				
				int alpha = 128 - 15 * frame;
				if (alpha <= 0)
				{
					return;
				}
				
                // The effect is skipped when no bounding rect is available; the rect is not
                // otherwise used.
                int[] rect = human.GetBoundingRect();
                if(rect == null)
                {
                    return;
                }

                //画像合成設定
				Matrix beforeMatrix = g.GetMatrix(null);
				bool isLinearFilter = g.IsLinearFilter();
				try
                {
                    // A vertical offset from the stage form that is added to both the pivot y and
                    // the draw y.
                    int topd = form.StageForm.GetDrawTop();

                    // Grows more slowly than the human kind: from 2 to 2.7 by frame 7.
                    float scl = 2 + frame * 0.1f;

                    //ズームオフセット
                    float s = data.frmStage_.scale_ / 100.0f;

                    Matrix origin = new Matrix();
                    origin.PostScale(scale, scale, 0, 0);
                    origin.PostTranslate(surface_.GetX(), surface_.GetY());
                    origin.PostScale(
                        scl,
                        scl,
                        surface_.GetX() + (int)(hit[5] * scale),
                        surface_.GetY() + (int)((hit[6] + topd) * scale));
                    origin.PostScale(s, s, surface_.GetX(), surface_.GetY());
                    origin.PostTranslate(0, 0);

                    g.SetMatrix(origin);

					g.LinearFilter(true);
					g.SetRenderMode(1, alpha, 255 - alpha);
					
					// Drawing goes through the wrapped human_, with topd added to the y anchor.
					human.human_.DrawHumanScale(g, hit[5], hit[6] + topd, hit[3], hit[4]);
				
					g.SetRenderMode(0, 255, 0);
            	}
				finally
				{
					g.LinearFilter(isLinearFilter);
					g.SetMatrix(beforeMatrix);
				}
            }
			//TOUCH_EFFECT_SEB
			else if (id_ == ID_MAPCHIP)
			{
				main.AppData data = main.AppData.GetInstance();
				// arg_ is an int[] holding the map cell x and y, an index into chipModels_, r for
				// DrawChipModel, and the map index.
				int[] build = (int[])arg_;
				int x = build[0];
				int y = build[1];
				int id = build[2];
                int r = build[3];
                int mapNum = build[4];

                global::data.ChipModel chip = data.chipModels_[id];
                game.Map map = data.scene_.maps_.ElementAt(mapNum);
				// Isometric screen position of the cell, shifted by the game form's view offset.
				int drawx = map.GetIsometricX(x, y) + data.frmGame_.GetViewOffsetX();
			
				int drawy 
                    = map.GetIsometricY(x, y) 
                    + data.frmGame_.GetViewOffsetY();

				// drawx2 and drawy2 form the pivot for the growth, placed from the chip's
				// footprint and lifted by its height. A 1x1 chip gives drawx + 30 and drawy + 15 -
				// height_. A chip 3 wide and 1 high gives drawx + 30 - 30 = drawx.
				int drawx2 = drawx 
                    + 30
                    + (-(chip.GetWidthNum() - 1) + (chip.GetHeightNum() - 1) ) * 30 / 2;
				
				int drawy2 = drawy 
                    + 15
                    + (-(chip.GetWidthNum() - 1) - (chip.GetHeightNum() - 1) ) * 15 / 2
                    - chip.height_
                    ;
				
				// Starts at 128 and drops 15 per frame.
				int alpha = 128 - 15 * frame;
				if(alpha <= 0)
				{
					return;
				}

				//画像合成設定
				Matrix beforeMatrix = g.GetMatrix(null);
				bool isLinearFilter = g.IsLinearFilter();
				try
				{
					// The scale factor grows from 1 to 1.56 by frame 7.
					float scl = 1 + frame * 0.08f;

					float s = data.frmGame_.scale_ / 100.0f;
                    
                    Matrix origin = new Matrix();
                    origin.PostScale(scale, scale, 0, 0);
                    origin.PostTranslate(surface_.GetX(), surface_.GetY());
                    origin.PostScale(
                        scl,
                        scl,
                        surface_.GetX() + (int)(drawx2 * scale),
                        surface_.GetY() + (int)(drawy2 * scale));
                    origin.PostScale(s, s, surface_.GetX(), surface_.GetY());
                    origin.PostTranslate(0, 0 * (1 - s) * scale);
                    
                    g.SetMatrix(origin);

					g.SetRenderMode(1, alpha, 255 - alpha);
					g.LinearFilter(true);

                    // A chip model whose id_ is 56 is drawn with an extra trailing argument of 0
                    // here. It then gets a second DrawChipModel pass with 1 under a rotated
                    // matrix.
                    if (chip.id_ == 56)
                    {
                        data.DrawChipModel(
                            g, 
                            chip, 
                            drawx, 
                            drawy
                            - map.mapchips_[y][x].GetHeight()
                            , false, 
                            r, 
                            0);
                    }
                    else
                    {
                        data.DrawChipModel(
                            g, 
                            chip, 
                            drawx, 
                            drawy 
                            - map.mapchips_[y][x].GetHeight()
                            , false, 
                            r);
                    }

                    if (chip.id_ == 56)
                    {
                        game.Building building = map.mapchips_[y][x].GetBuilding();

                        // Sprite 0,2 of the chip's Seb supplies the offset ([6], [7]) of the point
                        // that the second pass rotates about.
                        int[] sprite = data.resChip_.seb[chip.seb_].GetSprite(0, 2);

                        int drawxx = drawx + sprite[6];
                        int drawyy = drawy 
                            - map.mapchips_[y][x].GetHeight() 
                            + sprite[7];

                        // The matrix is rebuilt with the building's rotation applied first, in
                        // unscaled map space. The same scale, translate, grow and zoom chain then
                        // follows, so both passes share one pivot.
                        origin = new Matrix();
                        origin.PostRotate(
                            building.rotate_ % 360,
                            drawxx,
                            drawyy);
                        origin.PostScale(scale, scale, 0, 0);
                        origin.PostTranslate(surface_.GetX(), surface_.GetY());
                        origin.PostScale(
                            scl,
                            scl,
                            surface_.GetX() + (int)(drawx2 * scale),
                            surface_.GetY() + (int)(drawy2 * scale));
                        origin.PostScale(s, s, surface_.GetX(), surface_.GetY());
                        origin.PostTranslate(0, 0 * (1 - s) * scale);
                        g.SetMatrix(origin);

                        data.DrawChipModel(
                            g,
                            chip,
                            drawx,
                            drawy
                            - map.mapchips_[y][x].GetHeight()
                            , false,
                            r, 1);
                    }

					// Only reached when drawing succeeds; the matrix and filter are restored in
					// finally either way.
					g.SetRenderMode(0, 255, 0);
				}
				finally
				{
					g.LinearFilter(isLinearFilter);
					g.SetMatrix(beforeMatrix);
				}
			}
			//TOUCH_EFFECT_COMMAND
			else if (id_ == ID_COMMAND)
			{
				main.AppData data = main.AppData.GetInstance();
				// arg_ is an int[] whose entries are a Seb index into resCom_.seb and a sprite
				// index. In the returned array, [1] picks the image, [2] to [5] give the source
				// rectangle, and [6] and [7] give the draw offset.
				int[] hobbyData = (int[])arg_;
				
				int[] size 
                = data.resCom_.seb[hobbyData[0]].GetSprite(hobbyData[1], 0);
                
                // Fades from 180 by 20 per frame and grows 3 scaled pixels per frame, centred on
                // the sprite.
                int alpha = 180 - 20 * frame;
                if (alpha <= 0)
                {
                    return;
                }
                float n = 3 * frame * scale;
                float n2 = 3 * frame * (scale);
                
                float xx = surface_.GetX() + (x_ + size[6]) * scale - (n / 2);
                float yy = surface_.GetY() + (y_ + size[7]) * scale - (n2 / 2);
                
                float w = (size[4] * scale);
                float h = (size[5] * scale);
                
                g.SetRenderMode(1, alpha, (255 - alpha));
                
                g.DrawScaledImage(
                    data.resCom_.img[size[1]],
                    xx, 
                    yy, 
                    w + n, 
                    h + n2, 
                    size[2],
                    size[3], 
                    size[4], 
                    size[5]);
                
                g.SetRenderMode(0, 255, 0);
			}
			//TOUCH_COMMAND_SELECT
			else if (id_ == ID_COMMAND_SELECT)
			{
				main.AppData data = main.AppData.GetInstance();
				int[] hobbyData = (int[])arg_;
				
				int[] size 
                    = data.resCom_.seb[hobbyData[0]].GetSprite(hobbyData[1], 0);
                
                int alpha = 180 - 20 * frame;
                if (alpha <= 0)
                {
                    return;
                }
                float n = 3 * frame * scale;
                float n2 = 3 * frame * (scale);
                
                // Identical to the command kind except that it is shifted 36 unscaled units to the
                // right.
                float xx = surface_.GetX() + (x_ + size[6] + 36) * scale - (n / 2);
                float yy = surface_.GetY() + (y_ + size[7]) * scale - (n2 / 2);
                
                float w = (size[4] * scale);
                float h = (size[5] * scale);
                g.SetRenderMode(1, alpha, (255 - alpha));
                
                g.DrawScaledImage(
                    data.resCom_.img[size[1]],
                    xx,
                    yy,
                    w + n,
                    h + n2,
                    size[2],
                    size[3],
                    size[4], 
                    size[5]);
                
                g.SetRenderMode(0, 255, 0);
            }
			else if (id_ == ID_RES_SCALE)
			{
				// arg_ is an object[] holding a Seb, a JInteger sprite number, and an optional
				// third JInteger alpha percentage.
				object[] parts = (object[])arg_;
				
				Seb seb = (Seb)parts[0];
				JInteger sebNum = (JInteger)parts[1];
				
				JInteger alphaPer = null;
				if (parts.Length > 2) {
					alphaPer = (JInteger)parts[2];
				}
				
				// [2] and [3] are the sprite's width and height; [0] and [1] decide whether the
				// position is shifted below.
				short[] boundingRect = seb.GetBoundingRect(sebNum.IntValue());
				
				//消してく
                int alpha = 160 - 18 * frame;
                if (alpha <= 0)
                {
                    return;
                }
			
				float n = 2.5f * frame * scale;
                float n2 = 2.5f * frame * (scale);
                
                float xx 
					= surface_.GetX() 
					+ (x_ + boundingRect[0] + 5) * scale 
					- boundingRect[0] 
					- (n / 2);
                
                float yy 
					= surface_.GetY() 
					+ (y_ + boundingRect[1] + 5) * scale 
					- boundingRect[1] 
					- (n2 / 2);

				// The drawn position is simply the surface origin plus the scaled position.
				xx = surface_.GetX() + x_ * scale;
				yy = surface_.GetY() + y_ * scale;
                
                float w = (boundingRect[2] * (scale));
                float h = (boundingRect[3] * (scale));
                
            	//画像合成設定
				bool isLinearFilter = g.IsLinearFilter();
				try
				{
                    g.SetRenderMode(1, alpha, (255 - alpha));
					g.LinearFilter(true);
					
					// The size is expressed as a percentage of the sprite's own width. For
					// example, width 40, scale 1 and frame 4 give (40 + 10) / 40 * 100 = 125.
					float r = (w + n) / boundingRect[2] * 100.0f;
					// The two DrawSebScale2 forms pass their arguments in different order. Without
					// an alpha value, r goes sixth followed by null; with one, the alpha goes
					// sixth and r seventh.
					if(null == alphaPer)
					{
						// A sprite whose bounding rect starts at 0,0 is moved up and left by half
						// of its unscaled growth, 2.5 * frame / 2 (5 units at frame 4). Any other
						// sprite is drawn unshifted.
						if(boundingRect[0] == 0 && boundingRect[1] == 0)
						{
							main.AppData.GetInstance().DrawSebScale2(
								g, 
								xx - 2.5f * frame / 2, 
								yy - 2.5f * frame / 2, 
								seb, 
								sebNum.IntValue(), 
								(int)r, 
								null, 
								null);
						}
						else
						{
							main.AppData.GetInstance().DrawSebScale2(
								g, 
								xx, 
								yy, 
								seb, 
								sebNum.IntValue(), 
								(int)r, 
								null, 
								null);
						}
					}
					else 
					{
						if(boundingRect[0] == 0 && boundingRect[1] == 0)
						{
							main.AppData.GetInstance().DrawSebScale2(
								g, 
								xx - 2.5f * frame / 2, 
								yy - 2.5f * frame / 2, 
								seb, 
								sebNum.IntValue(), 
								alphaPer.IntValue(),
								(int)r, 
								null);
						}
						else 
						{
							main.AppData.GetInstance().DrawSebScale2(
								g, 
								xx, 
								yy, 
								seb, 
								sebNum.IntValue(), 
								alphaPer.IntValue(),
								(int)r, 
								null);
						}
					}
                    
                    // Done inside try, so only the linear filter is guaranteed to be restored.
                    g.SetRenderMode(0, 255, 0);
				}
				finally
				{
					g.LinearFilter(isLinearFilter);
				}
			}
			//ポケ集合エフェクト
			else if (id_ == ID_ELEMENT)
			{
				main.AppData data = main.AppData.GetInstance();
				// arg_ is an int[]: start x and y, end x and y, and an index into sozaiData_ whose
				// icon_ is drawn.
				int[] posList = (int[])arg_;
				
				//消してく
                int alpha = 255 - 15 * frame;
                if (alpha < 92)
				{
					alpha = 92;
				}
				
				//画像合成設定
				Matrix beforeMatrix = g.GetMatrix(null);
				bool isLinearFilter = g.IsLinearFilter();
				try
				{
					float scl = 1;

                    float s = data.frmGame_.scale_ / 100.0f;
					
					Matrix matrix = new Matrix();
					
					int[] point = new int[2];
					
					// Progress along the curve comes from Graph.Easing with bounds 0 and 4096 and
					// the current frame. Graph.Bezier then writes the resulting point into point.
					int pct = Graph.Easing(0, 4096, ID_BUTTON00, frame, 90);
					// The control point sits 100 above whichever endpoint is higher (smaller y),
					// clamped to at least 20, and a third of the way along in x. Ends at y 300 and
					// 250 give 150; ends at 90 and 200 give -10, which is clamped to 20.
					int pt = ( posList[1] < posList[3] ? posList[1] : posList[3] ) - 100;
					if(pt < 20) {
						pt = 20;
					}
					
					Graph.Bezier(
						posList[0], 
						posList[1],
						posList[0] + (posList[2] - posList[0]) / 3, 
						pt,
						posList[2],
						posList[3],
						pct, 
						point);
					
					float x = (float)point[0];
                    float y = (float)point[1];
				
					matrix.PostScale(scale, scale, 0, 0);
                    matrix.PostTranslate(surface_.GetX(), surface_.GetY());
					
					// Half of this bounding-rect value lowers the pivot. Because scl is 1, the
					// pivot scale step leaves the drawing unchanged here.
					int h = data.resCom_.seb[170].GetBoundingRect()[2];
					matrix.PostScale(
						scl, scl,
						surface_.GetX() + (int)(x * scale),
						surface_.GetY() + (int)((y - h / 2) * scale));
                    // The game zoom is applied around the surface origin so the icon follows the
                    // zoomed map.
                    matrix.PostScale(s, s, surface_.GetX(), surface_.GetY());
                    matrix.PostTranslate(0, 0 * (1 - s) * scale);
					
					g.SetMatrix(matrix);
					
					g.SetRenderMode(1, alpha, (255 - alpha));
					
					g.LinearFilter(true);

					data.DrawSebScale2(
						g, 
						x, 
						y, 
						data.resCom_.seb[170], 
						data.sozaiData_[posList[4]].icon_, 
						1, 
						100,
						null);
					
					g.SetRenderMode(0, 255, 0);
				}
				finally
				{
					g.LinearFilter(isLinearFilter);
					g.SetMatrix(beforeMatrix);
				}
			}
			//グラデーションボックスをscale
			else if (id_ == ID_GRADATION_BOX)
			{
				// arg_ is an int[] giving an unscaled rectangle as x, y, width and height. It
				// grows about its centre from 1 to 1.175 by frame 7. The halving is integer
				// division, so a width of 41 centres at 20.
				int[] rectInfo = (int[])arg_;
				
				//消してく
				int alpha = 160 - 18 * frame;
                if (alpha <= 0)
                {
                    return;
                }
                
                //画像合成設定
				Matrix beforeMatrix = g.GetMatrix(null);
				bool isLinearFilter = g.IsLinearFilter();
				try
				{
					float scl = 1 + frame * 0.025f;

                    // With s fixed at 1, the zoom step leaves the matrix unchanged.
                    float s = 1;
					
					Matrix origin = new Matrix();
                    origin.PostScale(scale, scale, 0, 0);
                    origin.PostTranslate(surface_.GetX(), surface_.GetY());
                    origin.PostScale(
                        scl,
                        scl,
                        surface_.GetX() + (int)(rectInfo[0] * scale + rectInfo[2] / 2 * scale),
                        surface_.GetY() + (int)(rectInfo[1] * scale + rectInfo[3] / 2 * scale));
                    origin.PostScale(s, s, surface_.GetX(), surface_.GetY());
                    origin.PostTranslate(0, 0 * (1 - s) * scale);
                    
					g.SetMatrix(origin);
					
					g.SetRenderMode(1, alpha, (255 - alpha));
					g.LinearFilter(true);
					// The box is drawn at its unscaled coordinates; the matrix supplies all the
					// scaling and movement.
					main.AppData.FillRect3(
						g, 
						rectInfo[0],
						rectInfo[1], 
						rectInfo[2],
						rectInfo[3],
						Graphics.GetColorOfRGB(188, 146, 119), 
						Graphics.GetColorOfRGB(255, 255, 255),
						Graphics.GetColorOfRGB(220, 255, 91));
					
					g.SetRenderMode(0, 255, 0);
				}
				finally
				{
					g.LinearFilter(isLinearFilter);
					g.SetMatrix(beforeMatrix);
				}
				
				g.SetRenderMode(0, 255, 0);
			}
			//ボックスキャプションをscale
			else if (id_ == ID_BOX_CAPTION)
			{
                // Same rectangle argument, growth and fade as the gradation box; a box caption is
                // drawn instead.
                int[] rectInfo = (int[])arg_;
				
				//消してく
				int alpha = 160 - 18 * frame;
                if (alpha <= 0)
                {
                    return;
                }
                
                //画像合成設定
				Matrix beforeMatrix = g.GetMatrix(null);
				bool isLinearFilter = g.IsLinearFilter();
				try
				{
					float scl = 1 + frame * 0.025f;

                    float s = 1;
					
                    Matrix origin = new Matrix();
                    origin.PostScale(scale, scale, 0, 0);
                    origin.PostTranslate(surface_.GetX(), surface_.GetY());
                    origin.PostScale(
                        scl,
                        scl,
                        surface_.GetX() + (int)(rectInfo[0] * scale + rectInfo[2] / 2 * scale),
                        surface_.GetY() + (int)(rectInfo[1] * scale + rectInfo[3] / 2 * scale));
                    origin.PostScale(s, s, surface_.GetX(), surface_.GetY());
                    origin.PostTranslate(0, 0 * (1 - s) * scale);
                    
					g.SetMatrix(origin);
					
					g.SetRenderMode(1, alpha, (255 - alpha));
					g.LinearFilter(true);
					main.AppData.GetInstance().DrawBoxCaption(
						g, 
						rectInfo[0],
						rectInfo[1], 
						rectInfo[2],
						rectInfo[3],
						Graphics.GetColorOfRGB(220, 255, 91));
					
					g.SetRenderMode(0, 255, 0);
				}
				finally
				{
					g.LinearFilter(isLinearFilter);
					g.SetMatrix(beforeMatrix);
				}
				
				g.SetRenderMode(0, 255, 0);
			}
			//円をscale
			else if (id_ == ID_ARC)
			{
				// Same rectangle argument and fade, but the circle grows faster: from 1 to 1.28 by
				// frame 7.
				int[] rectInfo = (int[])arg_;
				
				//消してく
				int alpha = 160 - 18 * frame;
                if (alpha <= 0)
                {
                    return;
                }
                
                //画像合成設定
				Matrix beforeMatrix = g.GetMatrix(null);
				bool isLinearFilter = g.IsLinearFilter();
				try
				{
					float scl = 1 + frame * 0.04f;

                    float s = 1;
					
					Matrix origin = new Matrix();
                    origin.PostScale(scale, scale, 0, 0);
                    // Only the surface scale is applied here because the translation is zero,
                    // while the pivot below still includes the surface origin.
                    origin.PostTranslate(0, 0);
                    origin.PostScale(
                        scl,
                        scl,
                        surface_.GetX() + (int)(rectInfo[0] * scale + rectInfo[2] / 2 * scale),
                        surface_.GetY() + (int)(rectInfo[1] * scale + rectInfo[3] / 2 * scale));
                    origin.PostScale(s, s, surface_.GetX(), surface_.GetY());
                    origin.PostTranslate(0, 0 * (1 - s) * scale);
                    
					g.SetMatrix(origin);
					
					g.SetRenderMode(1, alpha, (255 - alpha));
					g.LinearFilter(true);
                    g.SetColor(220, 255, 91);
                    // Fills a full circle inscribed in the rectangle.
                    g.FillArc(rectInfo[0], rectInfo[1], rectInfo[2], rectInfo[3], 0, 360);
					
					g.SetRenderMode(0, 255, 0);
				}
				finally
				{
					g.LinearFilter(isLinearFilter);
					g.SetMatrix(beforeMatrix);
				}
				
				g.SetRenderMode(0, 255, 0);
			}
			else if (id_ == ID_BUTTON00)
			{
				// Same rectangle argument and fade; grows from 1 to 1.35 by frame 7 and draws the
				// command button through AddCommandButton00.
				int[] rectInfo = (int[])arg_;
				
				//消してく
				int alpha = 160 - 18 * frame;
				if(alpha <= 0)
				{
					return;
				}
                
                //画像合成設定
				Matrix beforeMatrix = g.GetMatrix(null);
				bool isLinearFilter = g.IsLinearFilter();
				try
                {
					float scl = 1f + frame * 0.05f;

                    float s = 1;
					
					Matrix origin = new Matrix();
					origin.PostScale(scale, scale, 0, 0);
					origin.PostTranslate(surface_.GetX(), surface_.GetY());
					origin.PostScale(
						scl,
						scl,
						surface_.GetX() + (int)(rectInfo[0] * scale + rectInfo[2] / 2 * scale),
						surface_.GetY() + (int)(rectInfo[1] * scale + rectInfo[3] / 2 * scale));
					origin.PostScale(s, s, surface_.GetX(), surface_.GetY());
					origin.PostTranslate(0, 0 * (1 - s) * scale);
					
					g.SetMatrix(origin);
					
					g.SetRenderMode(1, alpha, (255 - alpha));
					g.LinearFilter(true);
					main.AppData.GetInstance().AddCommandButton00(
						g, 
						rectInfo[0],
						rectInfo[1], 
						rectInfo[2],
						rectInfo[3],
						1);
					
					g.SetRenderMode(0, 255, 0);
				}
				finally
				{
					g.LinearFilter(isLinearFilter);
					g.SetMatrix(beforeMatrix);
				}
				
				g.SetRenderMode(0, 255, 0);
			}
			else if (id_ == ID_SOFTKEY)
            {
				// Same rectangle argument, fade and 0.025 growth as the gradation box.
				int[] rectInfo = (int[])arg_;
				
				//消してく
				int alpha = 160 - 18 * frame;
                if (alpha <= 0)
                {
                    return;
                }
                
                //画像合成設定
				Matrix beforeMatrix = g.GetMatrix(null);
				bool isLinearFilter = g.IsLinearFilter();
				try
                {
					float scl = 1 + frame * 0.025f;

                    float s = 1;
					
					Matrix origin = new Matrix();
                    origin.PostScale(scale, scale, 0, 0);
                    origin.PostTranslate(surface_.GetX(), surface_.GetY());
                    origin.PostScale(
                        scl,
                        scl,
                        surface_.GetX() + (int)(rectInfo[0] * scale + rectInfo[2] / 2 * scale),
                        surface_.GetY() + (int)(rectInfo[1] * scale + rectInfo[3] / 2 * scale));
                    origin.PostScale(s, s, surface_.GetX(), surface_.GetY());
                    origin.PostTranslate(0, 0 * (1 - s) * scale);
                    
					g.SetMatrix(origin);
					
					g.SetRenderMode(1, alpha, (255 - alpha));
					g.LinearFilter(true);

					g.SetColor(main.AppData.COLOR_LIGHT_YELLOW);
					// The fill is inset by 1 on every side, so the width and height shrink by 2.
					// This leaves the black outline drawn next around the full rectangle.
					g.FillArc(
						rectInfo[0] + 1, 
						rectInfo[1] + 1, 
						rectInfo[2] - 2, 
						rectInfo[3] - 2, 
						0, 
						360);
					
					g.SetColor(main.AppData.COLOR_BLACK);
					g.DrawArc2(
						rectInfo[0], 
						rectInfo[1],
						rectInfo[2], 
						rectInfo[3], 
						0, 360);
					
					g.SetRenderMode(0, 255, 0);
				}
				finally
				{
					g.LinearFilter(isLinearFilter);
					g.SetMatrix(beforeMatrix);
				}
				
				g.SetRenderMode(0, 255, 0);
			}
		}
	}
}
