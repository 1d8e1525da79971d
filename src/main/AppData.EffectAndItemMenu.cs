/*
 * Draws and advances short-lived visual effects kept in a Vector of int arrays. In each array,
 * element 0 selects the kind, element 1 is the frame counter, element 2 is a wait countdown, and
 * the remaining elements are kind-specific positions and values. UpdateEffect counts waits down,
 * advances frames and removes entries that have reached their lifetime. DrawEffect reads those
 * same arrays and turns the frame counter into easing, fading and animation frames, so both
 * methods must agree on each kind's layout. The last three methods pass fixed masks to
 * GetItemList.
 */
using System;
using System.Linq;
using cfg;
using form;
using java.lang;
using java.util;
using kairo.unity.form;
using kairo.unity.graph;
using kairo.unity.graphics;
using kairo.unity.ui;
using kairo.unity.util;
using surface;

namespace main
{
	public partial class AppData : SaveRecorder
{

	/// <summary>
	/// エフェクト表示
	/// </summary>
	/// <param name="g"> </param>
	/// <param name="offX"> </param>
	/// <param name="offY"> </param>
	/// <param name="effects">
	///            </param>
	public void DrawEffect(Graphics g, int offX, int offY, Vector effects)
	{
		// The camera offset stays 0 when no form with id 2 or 7 is found, so effects are then
		// drawn at their stored coordinates.
		int camX = 0;
		int camY = 0;
		FormManager formManager = FormManager.GetInstance();
		// Forms are scanned from the last index down, and the first form with id 2 or 7 decides
		// which camera to use.
		for (int formIndex = formManager.GetFormsNum() - 1; formIndex >= 0; --formIndex)
		{
			FormBase frm = formManager.GetForm(formIndex);
			if (frm.GetId() == 2)
			{
				camX = frmGame_.camX_;
				camY = frmGame_.camY_;
				break;
			}
			if (frm.GetId() == 7)
			{
				camX = frmStage_.camX_;
				camY = frmStage_.camY_;
				if (MyConfig.IS_CAPTURE)
				{
					// In capture mode the view is shifted by half the extra width; for example, a
					// game width of 960 against a not_capture_width_ of 640 subtracts 160 from
					// camX.
					camX -= (GameView.GetInstance().GetGameWidth() - StageForm.not_capture_width_) / 2;
				}
				break;
			}
		}
		MeshManager meshManager = g.GetMeshManager();
		
		for (int index = 0; index < effects.Size(); ++index)
		{
			// Each element is cast to int[], so any other element type throws here.
			int[] data = (int[])effects.ElementAt(index);
			// Kind 0 is an icon with a plus number beside it, lifted 12 px above the stored y.
			if (data[0] == 0)
			{
				int x = data[3] - camX;
				int y = data[4] - 12 - camY;
				int offsetY = 0;
				int frame = data[1];
				// The easing runs from 0 to 6 for frames below 5, then from 6 back to 0 with the
				// frame rebased by 5, so the pair rises and then settles over ten frames.
				if (frame < 5)
				{
					offsetY -= Graph.Easing(0, 6, 5, frame, 2);
				}
				else
				{
					offsetY -= Graph.Easing(6, 0, 5, frame - 5, 2);
				}
				resCom_.seb[32].DrawFrame(g, x - 20, y + 4 + offsetY, resCom_.img);
				DrawNumImage(g, 21, NUM_PLUS, data[5], string.Empty, x, y + 4 + offsetY);
			}
			else if (data[0] == 1)
			{
				int x = data[3] - camX;
				int y = data[4] - 12 - camY;
				int offsetY = 0;
				int frame = data[1];
				if (frame < 5)
				{
					offsetY -= Graph.Easing(0, 6, 5, frame, 2);
				}
				else
				{
					offsetY -= Graph.Easing(6, 0, 5, frame - 5, 2);
				}
				resCom_.seb[92].DrawFrame(g, x - 18, y + 4 + offsetY, resCom_.img);
				DrawNumImage(g, 21, NUM_PLUS, data[5], string.Empty, x, y + 4 + offsetY);
			}
			else if (data[0] == 3)
			{
				int x = data[3] - camX;
				// Kind 3 lifts the number with an easing from 2 to 10 over 4 frames; data[6] is
				// passed as the first value argument and data[5] as the second.
				int y = data[4] - Graph.Easing(2, 10, 4, data[1], 100) - 2 - camY;
				DrawNumImagePlusMinus(g, data[6], data[5], string.Empty, x, y, 0, 2);
			}
			else if (data[0] == 2)
			{
				int x = data[3] - camX;
				int y = data[4] - camY;
				// The sprite frame is the effect frame itself, and it is drawn only for frames 0
				// to 11, although UpdateEffect keeps kind 2 until frame 16, so its last frames
				// draw nothing.
				if (data[1] < 12)
				{
					resCom_.seb[60].DrawFrame(g, x, y, resCom_.img, data[1]);
				}
			}
			else if (data[0] == 4)
			{
				int x = data[3] - camX;
				int y = data[4] - camY;

				DrawFukidashi(g, x, y, (FUKI)data[5], true);
			}
			else if (data[0] == 5)
			{
				// Kinds 5, 6, 8, 12, 13, 14, 15, 24, 26 and 27 are skipped while their wait
				// counter is still positive. UpdateEffect does not advance the frame of a waiting
				// entry.
				if (data[2] > 0)
				{
					continue;
				}
				int frame = data[1];
				int sebIndex = data[3];
				int x = data[5];
				int y = data[6];
				// Kind 5 stores its world position in data[5] and data[6]. data[4] is not used
				// here, because UpdateEffect reads it as the lifetime.
				resCom_.seb[sebIndex].DrawFrame(g, x - camX, y - camY, resCom_.img, frame);
			}
			else if (data[0] == 8)
			{

				if (data[2] > 0)
				{
					continue;
				}
				
				int frame = data[1];
				int sebIndex = data[3];
				int sebFrame = data[4];
				int startX = data[5];
				int startY = data[6];
				int endX = data[7];
				int endY = data[8];
				int[] pos = new int[2];
				// The Bezier parameter eases from 0 to 4096 over 20 frames. The control point sits
				// one third of the way along x and 100 px above the start. These coordinates are
				// used as stored, with no camera offset.
				int t = Graph.Easing(0, 4096, 20, frame, 90);
				int controlY = startY - 100;
				Graph.Bezier(startX, startY, startX + (endX - startX) / 3, controlY, endX, endY, t, pos);
				float posX = pos[0];
				float posY = pos[1];
				// Kind 8 has no entry in UpdateEffect's table, so it lives 30 frames. The fade is
				// driven by frame - 20 and therefore covers frames 20 to 29.
				int fadeFrame = frame - 20;
				int scale = 100;
				int alpha = Graph.Easing(255, 10, 10, fadeFrame, 80);
				// Render mode 1 blends with alpha and 255 - alpha. It is reset to mode 0 right
				// after the draw so that later effects are not faded too.
				g.SetRenderMode(1, alpha, 255 - alpha);
				DrawSebScale2(g, posX, posY, resCom_.seb[sebIndex], sebFrame, scale);
				g.SetRenderMode(0, 255, 0);
			}
			else if (data[0] == 6)
			{
				if (data[2] > 0)
				{
					continue;
				}
				int frame = data[1];
				int sebIndex = data[3];
				int x = data[5] - camX;
				int y = data[6] - camY;
				// Kinds 6 and 15 differ only in the sprite set they use. data[7] is the scale,
				// where 100 means unscaled, and data[4] is their lifetime in UpdateEffect.
				DrawSebScale2(g, x, y, resGame_.seb[sebIndex], frame, data[7]);
			}
			else if (data[0] == 15)
			{
				if (data[2] > 0)
				{
					continue;
				}
				int frame = data[1];
				int sebIndex = data[3];
				int x = data[5] - camX;
				int y = data[6] - camY;
				DrawSebScale2(g, x, y, resStageObj_.seb[sebIndex], frame, data[7]);
			}
			else if (data[0] == 9)
			{
				int x = data[3] - camX;
				int y = data[4] - camY;
				// Kind 9 fades from 255 toward 10 over 16 frames, which matches its 16-frame
				// lifetime in UpdateEffect.
				int alpha = Graph.Easing(255, 10, 16, data[1], -80);
				// 半透明加算用のマテリアルに変更
				g.SetRenderMode(1, alpha, 255 - alpha);
				// ２レイヤ(スプライト表示のレイヤ)に変更する
				meshManager.SetDepthLayer(1);
				// The remainder wraps the text index into 0 to 55, so 60 selects bubble 4. A
				// negative data[5] gives a negative remainder in C#.
				int textIndex = data[5] % 56;
				DrawFukidashi(g, x, y, (FUKI)textIndex, true);
				// 0レイヤ(描画を阻害しないレイヤ)に変更する
				meshManager.SetDepthLayer(0);
				// アルファブレンドのマテリアルに戻す
				g.SetRenderMode(0, 255, 0);
			}
			else if (data[0] == 7)
			{
				int width = 0;
				// The width comes from the digit count of data[4], the stored y value; for y = 120
				// that is 3 * 8 = 24.
				width += StringEx.Length(JString.ValueOf(data[4])) * 8;
				int x = data[3] - camX;
				int y = data[4] - Graph.Easing(2, 20, 10, data[1], 80) - 2 - camY;
				int value = data[5];
				int sebIndex = data[6];
				int fig = GetFig(value);
				// When the centred number's left edge falls below 12, x moves right by the size of
				// that edge. For example, x = 20 with fig 3 and width 24 gives 20 - 36 = -16, so x
				// becomes 36.
				if ((x - (fig * width) / 2) < 12)
				{
					x += JMath.Abs(x - (fig * width) / 2);
				}
				int alpha = 255;
				// The number stays opaque for 10 frames and then fades over the next 10; its
				// 22-frame lifetime leaves 2 extra frames.
				if (data[1] >= 10)
				{
					alpha = Graph.Easing(255, 0, 10, data[1] - 10, 80);
				}
				// The render mode is switched only for partial alpha, which saves a mode change on
				// every fully opaque frame.
				if (alpha != 255)
				{
					g.SetRenderMode(1, alpha, 255 - alpha);
				}
				DrawNumImage(g, sebIndex, value, x, y, 0, 34);
				if (alpha != 255)
				{
					g.SetRenderMode(0, 255, 0);
				}
			}
			else if (data[0] == 12)
			{
				if (data[2] > 0)
				{
					continue;
				}
				int width = 0;
				width += StringEx.Length(JString.ValueOf(data[4])) * 8;
				int x = data[3] - camX;
				int y = data[4] - Graph.Easing(2, 20, 10, data[1], 80) - 2 - camY;
				int value = data[5];
				int sebIndex = data[6];
				int alpha = 255;
				// Kind 12 fades in during its first 10 frames and stays opaque until its 22-frame
				// lifetime ends. The number font is fixed at 25.
				if (data[1] < 10)
				{
					alpha = Graph.Easing(0, 255, 10, data[1], 80);
				}
				else
				{
					alpha = 255;
				}
				if (alpha != 255)
				{
					g.SetRenderMode(1, alpha, 255 - alpha);
				}
				DrawNumImagePlusMinus(g, 25, value, string.Empty, x, y, 0, 34);
				if (alpha != 255)
				{
					g.SetRenderMode(0, 255, 0);
				}
			}
			else if (data[0] == 13)
			{
				if (data[2] > 0)
				{
					continue;
				}
				int x = data[3] - camX;
				int y = data[4] - camY;
				int alpha = 255;
				int scale = 100;
				// During the first 10 frames, scale eases from 100 to 200 over 6 frames. After
				// that, scale is held at 200 while alpha fades over 10 frames, inside a 20-frame
				// lifetime.
				if (data[1] >= 10)
				{
					alpha = Graph.Easing(255, 0, 10, data[1] - 10, 80);
					scale = 200;
				}
				else
				{
					alpha = 255;
					scale = Graph.Easing(100, 200, 6, data[1], 80);
				}
				if (alpha != 255)
				{
					g.SetRenderMode(1, alpha, 255 - alpha);
				}
				DrawSebScale2(g, x, y, resStageObj_.seb[30], 1, scale);
				if (alpha != 255)
				{
					g.SetRenderMode(0, 255, 0);
				}
			}
			else if (data[0] == 26)
			{
				if (data[2] > 0)
				{
					continue;
				}
				int x = data[3] - camX;
				int y = data[4] - camY;
				int value = data[5];
				int alpha = 255;
				if (data[1] >= 10)
				{
					alpha = Graph.Easing(255, 0, 10, data[1] - 10, 80);
				}
				else
				{
					alpha = 255;
				}
				int fig = GetFig(value);
				if (alpha != 255)
				{
					g.SetRenderMode(1, alpha, 255 - alpha);
				}
				// The value range picks the digit font and the per-digit width used for centring:
				// 6 px below 5, 8 px below 10, 9 px otherwise. For example, value 3 with fig 1
				// gives width 28 and left x - 14, and sprite 27 lands at x - 7.
				if (value < 5)
				{
					int width = fig * 6 + 21 + 1;
					int left = x - width / 2;
					DrawNumImage(g, 36, string.Empty, value, string.Empty, left, y, 0, 1);
					// Sprite 27 is always placed fig * 6 + 1 px after the left edge, whatever the
					// tier. Only its y offset changes, by -1, +2 or +3.
					resStageObj_.seb[27].DrawFrame(g, left + fig * 6 + 1, y - 1, resStageObj_.img);
				}
				else if (value < 10)
				{
					int width = fig * 8 + 21 + 1;
					int left = x - width / 2;
					DrawNumImage(g, 30, string.Empty, value, string.Empty, left, y, 0, 1);
					resStageObj_.seb[27].DrawFrame(g, left + fig * 6 + 1, y + 2, resStageObj_.img);
				}
				else
				{
					int width = fig * 9 + 21 + 1;
					int left = x - width / 2;
					DrawNumImage(g, 30, string.Empty, value, string.Empty, left, y, 0, 1);
					resStageObj_.seb[27].DrawFrame(g, left + fig * 6 + 1, y + 3, resStageObj_.img);
				}
				if (alpha != 255)
				{
					g.SetRenderMode(0, 255, 0);
				}
			}
			else if (data[0] == 10)
			{
				int frame = data[1];
				int x = data[3] - camX;
				int y = data[4] - camY;
				int charId = data[5];
				int cloth = data[6];
				int subCloth = data[7];
				int direction = data[8];
				int scale = data[9];
				// The current matrix is saved here, and the finally block restores it even if
				// character drawing throws.
				Matrix matrix = g.GetMatrix(null);
				try
				{
					int moveX = 0;
					int moveY = 0;
					int sign = 1;
					// Direction 1 sends the character 60 px to the left and any other value sends
					// it to the right, eased over 40 frames. The vertical path subtracts a
					// parabola from a 20 px rise.
					if (direction == 1)
					{
						sign = -1;
					}
					float targetX = x + 60 * sign;
					int parabolaFrame = frame;
					float drawX = Graph.Easing((float)x, targetX, 40f, (float)frame, 0f);
					float drawY = Graph.Easing(y, y - 20, 40, frame, 0) - GetParabolaValue(10f, 40, parabolaFrame);
					Matrix tMatrix = new Matrix();
					// The rotation is 60 degrees for direction 2 and 300 degrees otherwise, about
					// the drawn point. Because moveX and moveY stay 0, the translation is always
					// (0, -20).
					tMatrix.PostRotate(((direction == 2) ? 60 : 300), drawX, drawY);
					tMatrix.PostTranslate((moveX) * 2, (moveY) * 2 - 20);
					g.SetMatrix(tMatrix);
					// A cloth or subCloth of -1 means none, and -1 is then passed on to
					// DrawCharacter in place of cloth data.
					int clothData0 = -1;
					if (cloth != -1)
					{
						clothData0 = clothData_[cloth].GetData(0);
					}
					int clothData1 = -1;
					if (cloth != -1)
					{
						clothData1 = clothData_[cloth].GetData(1);
					}
					int subClothData = -1;
					if (subCloth != -1)
					{
						subClothData = clothData_[subCloth].GetData(0);
					}
					// 半透明加算用のマテリアルに変更
					int alpha = Graph.Easing(192, 0, 30, frame, 0);
					if (alpha != 255)
					{
						g.SetRenderMode(1, alpha, 255 - alpha);
					}
					// The character is drawn at 75 percent of data[9]; for example, a scale of 100
					// becomes 75.
					DrawCharacter(g, charId, drawX, drawY, 20 + direction, 0, characters_[charId].height_, clothData0, -1, -1, clothData1, subClothData, -1, -1, -1, -1, -1, ((scale * 75) / 100), -1);
					// アルファブレンドのマテリアルに戻す
					if (alpha != 255)
					{
						g.SetRenderMode(0, 255, 0);
					}
				}
				finally
				{
					g.SetMatrix(matrix);
				}
			}
			else if (data[0] == 11)
			{
				int frame = data[1];
				// Kind 11 is positioned with the caller's offX and offY instead of the camera, so
				// it follows the screen rather than the map.
				int x = data[3] + offX;
				int y = data[4] + offY;
				int syouhinId = data[5];
				resCom_.seb[171].DrawFrame(g, x, y, resCom_.img, syouhinData_[syouhinId].icon_, 1);
				// The marker above the icon bobs by 1 px every 4 frames: frames 0 to 3 give 0,
				// frames 4 to 7 give 1, and so on.
				resCom_.seb[200].DrawFrame(g, x, y - 34 - ((frame / 4) % 2), resCom_.img);
			}
			else if (data[0] == 14)
			{
				if (data[2] > 0)
				{
					continue;
				}
				int frame = data[1];
				int x = data[3] - camX;
				int y = data[4] - camY;
				int value = data[5];
				int sebIndex = data[6];
				int fig = GetFig(value);
				// Digit spacing is twice the third element of the bounding rect of frame 0 of the
				// chosen number sprite. The left edge is clamped to 12.
				int numWidth = resNum_.seb[sebIndex].GetBoundingRect(0)[2] * 2;
				int drawX = x - (numWidth * fig) / 2;
				if (drawX < 12)
				{
					drawX = 12;
				}
				int divisor = 1;
				// The divisor starts at 10 to the power fig - 1, for example 100 when fig is 3, so
				// digits are taken from the most significant one down.
				for (int k = 0; k < fig - 1; ++k)
				{
					divisor *= 10;
				}
				for (int digitIndex = 0; digitIndex < fig && divisor > 0; ++digitIndex)
				{
					// Digit n appears 2n frames after the first. Thresholds only grow along the
					// loop, so once one digit is skipped every later digit is also skipped. That
					// keeps the value and divisor updates in step with the digits that are drawn.
					// For example, value 345 at frame 3 draws 3 and 4, but not 5.
					if (frame < ((digitIndex + 1) - 1) * 2)
					{
						continue;
					}
					int digitFrame = frame - ((digitIndex + 1) - 1) * 2;
					int digit = value / divisor;
					value -= digit * divisor;
					divisor /= 10;
					int offsetY = 0;
					if (digitFrame < 8)
					{
						offsetY = -1;
					}
					// Each digit scales from 100 to 200 and from alpha 128 to 255 over its own
					// first 4 frames. From frame 30 all digits fade out over 6 frames, ending with
					// the 36-frame lifetime.
					int scale = Graph.Easing(100, 200, 4, digitFrame, 0);
					int alpha = Graph.Easing(128, 255, 4, digitFrame, 0);
					if (frame >= 30)
					{
						alpha = Graph.Easing(255, 0, 6, frame - 30, 0);
					}
					if (alpha != 255)
					{
						g.SetRenderMode(1, alpha, 255 - alpha);
					}
					DrawNumImageScale(g, sebIndex, string.Empty, digit, string.Empty, drawX, y + offsetY, 0, 34, scale);
					if (alpha != 255)
					{
						g.SetRenderMode(0, 255, 0);
					}
					drawX += numWidth;
				}
			}
			else if (data[0] == 16)
			{
				int frame = data[1];
				int x = data[3] - camX;
				int y = data[4] - camY;
				int starNum = 3;
				int angleStep = 90;
				// Three stars are placed at 0, 90 and 180 degrees on a flattened ellipse, 60 px
				// wide and 15 px tall. For example, k = 1 ends at (x, y + 31). Each star moves
				// along a straight line in 16 steps.
				for (int k = 0; k < starNum; ++k)
				{
					double angle = JMath.ToRadians(angleStep * k);
					float startX = x;
					float startY = y + 20;
					int radius = 60;
					float endX = x + (float)(radius * JMath.Cos(angle));
					float endY = y + 16 + (float)(radius * JMath.Sin(angle)) / 4f;
					float stepX = (endX - startX) / 16;
					float stepY = (endY - startY) / 16;
					float drawX = (int)(startX + stepX * frame);
					float drawY = (int)(startY + stepY * frame);
					float jump;
					int jumpFrame = frame;
					// For the first 16 frames the hop follows a 45 px parabola over 16 frames.
					// After that the frame is rebased and a 15 px, 10-frame hop plays while alpha
					// fades.
					if (frame >= 16)
					{
						jumpFrame -= 16;
					}
					if (frame >= 16)
					{
						jump = GetParabolaValue(15f, 10, jumpFrame);
					}
					else
					{
						jump = GetParabolaValue(45f, 16, jumpFrame);
					}
					if (frame >= 16)
					{
						// 半透明加算用のマテリアルに変更
						int alpha = Graph.Easing(255, 0, 10, frame - 16, 0);
						g.SetRenderMode(1, alpha, 255 - alpha);
					}
					// The animation frame is offset by the effect's list index times 3, so
					// separate star effects animate out of phase, while the three stars of one
					// effect share a frame.
					int sebFrame = index * 3;
					sebFrame = (sebFrame + frame) % resCom_.seb[29].GetMaxFrame();
					resCom_.seb[29].DrawFrame(g, drawX, drawY - jump, resCom_.img, sebFrame);
					// アルファブレンドのマテリアルに戻す
					g.SetRenderMode(0, 255, 0);
				}
			}
			else if (data[0] == 17)
			{
				int frame = data[1];
				int x = data[3] - camX;
				int y = data[4] - camY;
				int leftNum = data[5];
				int rightNum = data[6];
				// data[5] and data[6] count the sprites stacked diagonally to the left and right.
				// Each one is 30 px further out and 15 px higher, and the last argument 0 or 1
				// tells the two sides apart.
				for (int k = 0; k < leftNum; ++k)
				{
					resGame_.seb[24].DrawFrame(g, x - 30 * k, y - 15 * k, resGame_.img, frame, 0);
				}
				for (int k = 0; k < rightNum; ++k)
				{
					resGame_.seb[24].DrawFrame(g, x + 30 * k, y - 15 * k, resGame_.img, frame, 1);
				}
			}
			else if (data[0] == 18)
			{
				// The fifth element of the chosen sprite frame gives the icon width and the digit
				// width used to place the icon after the number.
				int[] sprite = resNum_.seb[17].GetSprite(3, 0);
				int iconWidth = sprite[4];
				int frame = data[1];
				int x = data[3] - camX;
				int y = data[4] - camY;
				int value = data[5];
				// Kind 18 rises by up to 16 px over 20 frames. It is absent from UpdateEffect's
				// table and so lasts 30 frames.
				y += Graph.Easing(0, -16, 20, frame, 80);
				sprite = resNum_.seb[20].GetSprite(0, 0);
				int numWidth = sprite[4];
				int width = GetFig(value) + iconWidth + 8;
				int drawX = x - width / 2;
				DrawNumImage(g, 20, NUM_MINUS, value, string.Empty, drawX, y, 0, 1);
				drawX = drawX + GetFig(value) * numWidth + 8;
				resNum_.seb[17].DrawFrame(g, drawX, y, resNum_.img, 3);
				drawX += iconWidth;
			}
			else if (data[0] == 19)
			{
				int frame = data[1];
				int wait = data[2];
				int x = data[3] - camX;
				int y = data[4] - camY;
				int iconFrame = data[5];
				int value = data[6];
				if (wait > 0)
				{
					continue;
				}
				y += Graph.Easing(16, 0, 20, frame, 80);
				// In English the caption is 30 px wider and moved left by half of that, so it
				// stays centred.
				int extraWidth = Language.English() ? 30 : 0;
				int alpha = 255;
				if (frame >= 25)
				{
					alpha = Graph.Easing(255, 0, 5, frame - 25, 0);
				}
				if (alpha != 255)
				{
					g.SetRenderMode(1, alpha, 255 - alpha);
				}
				// FillCaption returns the rect it filled. The gradation, icon and number are laid
				// out inside it with a 1 px inset.
				int[] rect = FillCaption(g, x - 25 - 17 - extraWidth / 2, y, 84 + extraWidth, 16, Graphics.GetColorOfRGB(255, 63, 230));
				DrawGradation(g, rect[0] + 1, rect[1] + 1, rect[2] - 2, rect[3] - 2, Graphics.GetColorOfRGB(255, 187, 246), Graphics.GetColorOfRGB(255, 250, 254));
				resCom_.seb[165].DrawFrame(g, rect[0] + 1, rect[1] + 1, resCom_.img, iconFrame);
				resCom_.seb[RESCOM_SEB_STR_KENCHIKU_EFFECT].DrawFrame(g, rect[0] + 1 + 14, rect[1] + 1 + 1, resCom_.img, iconFrame);
				DrawNumImage(g, 21, NUM_PLUS, value, string.Empty, rect[0] + 32 + 34 + extraWidth, rect[1] + 3, 0, 2);
				if (alpha != 255)
				{
					g.SetRenderMode(0, 255, 0);
				}
			}
			else if (data[0] == 20)
			{
				int frame = data[1];
				int wait = data[2];
				int x = data[3] - camX;
				int y = data[4] - camY;
				if (wait > 0)
				{
					continue;
				}
				// The clip height eases from 1 to 18 over 8 frames and is centred on y + 9, giving
				// a vertical reveal. With a height of 18, clipY equals y, so no clip is pushed and
				// the sprite shows in full.
				int height = Graph.Easing(1, 18, 8, frame, 80);
				int clipY = y + 9 - height / 2;
				if (clipY != y)
				{
					g.PushImageClip(0, clipY, 1024, height);
				}
				// The lifetime of kind 20 is data[5], read by UpdateEffect, and the animation
				// loops with frame modulo the sprite's frame count.
				resGame_.seb[26].DrawFrame(g, x, y, resGame_.img, frame % resGame_.seb[26].GetMaxFrame());
				if (clipY != y)
				{
					g.PopImageClip();
				}
			}
			else if (data[0] == 22)
			{
				int frame = data[1];
				int wait = data[2];
				int x = data[3] - camX;
				int y = data[4] - camY;
				int type = data[5];
				int value = data[6];
				if (wait > 0)
				{
					continue;
				}
				y -= Graph.Easing(0, 16, 20, frame, 80);
				int alpha = 255;
				if (frame >= 25)
				{
					alpha = Graph.Easing(255, 0, 5, frame - 25, 0);
				}
				if (alpha != 255)
				{
					g.SetRenderMode(1, alpha, 255 - alpha);
				}
				int extraWidth = Language.English() ? 30 : 0;
				int width = 50;
				int offsetX = 0;
				// Types 4 and 5 widen the caption to 84 px, plus 30 in English. The integer
				// division 30 / 114 is 0, so offsetX stays at -17.
				if (type == 4 || type == 5)
				{
					width = 84;
					offsetX = -17;
					width += extraWidth;
					offsetX -= extraWidth / width;
				}
				int[] rect = FillCaption(g, x - 25 + offsetX, y, width, 16, Graphics.GetColorOfRGB(28, 72, 234));
				DrawGradation(g, rect[0] + 1, rect[1] + 1, rect[2] - 2, rect[3] - 2, Graphics.GetColorOfRGB(88, 191, 255), Graphics.GetColorOfRGB(198, 248, 255));
				// Type picks the sign, suffix and icon. Types 0 to 3 place the icon 18 px before
				// the x returned by DrawNumImage. Any type outside 0 to 5 draws only the caption.
				if (type == 0)
				{
					int numX = DrawNumImage(g, 21, NUM_PLUS, value, NUM_KO, rect[0] + rect[2] / 2 + 9, rect[1] + 3, 0, 2);
					resCom_.seb[50].DrawFrame(g, numX - 18, rect[1] + 1, resCom_.img, 0);
				}
				if (type == 1)
				{
					int numX = DrawNumImage(g, 21, NUM_PLUS, value, NUM_PERCENT, rect[0] + rect[2] / 2 + 9, rect[1] + 3, 0, 2);
					resCom_.seb[92].DrawFrame(g, numX - 18, rect[1] + 2, resCom_.img, 0);
				}
				if (type == 2)
				{
					int numX = DrawNumImage(g, 21, NUM_MINUS, value, NUM_PERCENT, rect[0] + rect[2] / 2 + 9, rect[1] + 3, 0, 2);
					resCom_.seb[189].DrawFrame(g, numX - 18, rect[1] + 1, resCom_.img, 0);
				}
				if (type == 3)
				{
					int numX = DrawNumImage(g, 21, NUM_PLUS, value, NUM_KO, rect[0] + rect[2] / 2 + 6, rect[1] + 3, 0, 2);
					resCom_.seb[189].DrawFrame(g, numX - 18, rect[1] + 2, resCom_.img, 1);
				}
				if (type == 4)
				{
					int numX = DrawNumImage(g, 21, NUM_PLUS, value, string.Empty, rect[0] + rect[2] / 2 + 6 + 17 + extraWidth / 2, rect[1] + 3, 0, 2);
					resCom_.seb[165].DrawFrame(g, numX - 35 - 14 - extraWidth, rect[1] + 1, resCom_.img, 5);
					resCom_.seb[RESCOM_SEB_STR_KENCHIKU_EFFECT].DrawFrame(g, numX - 35 - extraWidth, rect[1] + 1 + 2, resCom_.img, 5);
				}
				if (type == 5)
				{
					int numX = DrawNumImage(g, 21, NUM_PLUS, value, NUM_PERCENT, rect[0] + rect[2] / 2 + 6 + 17 + extraWidth / 2, rect[1] + 3, 0, 2);
					resCom_.seb[165].DrawFrame(g, numX - 35 - 14 - extraWidth, rect[1] + 1, resCom_.img, 8);
					resCom_.seb[RESCOM_SEB_STR_KENCHIKU_EFFECT].DrawFrame(g, numX - 35 - extraWidth, rect[1] + 1 + 2, resCom_.img, 8);
				}
				if (alpha != 255)
				{
					g.SetRenderMode(0, 255, 0);
				}
			}
			else if (data[0] == 21)
			{
				int frame = data[1];
				int wait = data[2];
				int x = data[3] - camX;
				int y = data[4] - camY;
				if (wait > 0)
				{
					continue;
				}
				// The clip width eases from 4 to 54 over 8 frames, centred on x, for a horizontal
				// reveal. The clip is skipped only when width / 2 is 0.
				int width = Graph.Easing(4, 54, 8, frame, 80);
				int clipX = x - width / 2;
				if (clipX != x)
				{
					g.PushImageClip(clipX, 0, width, 1024);
				}
				resGame_.seb[27].DrawFrame(g, x, y, resGame_.img, frame % resGame_.seb[27].GetMaxFrame());
				if (clipX != x)
				{
					g.PopImageClip();
				}
			}
			else if (data[0] == 23)
			{
				int frame = data[1];
				int wait = data[2];
				int x = data[3] - camX;
				int y = data[4] - camY;
				int iconFrame = data[5];
				if (wait > 0)
				{
					continue;
				}
				y -= Graph.Easing(0, 16, 20, frame, 80);
				int alpha = 255;
				if (frame >= 25)
				{
					alpha = Graph.Easing(255, 0, 5, frame - 25, 0);
				}
				if (alpha != 255)
				{
					g.SetRenderMode(1, alpha, 255 - alpha);
				}
				int[] rect = FillCaption(g, x - 46, y, 92, 16, Graphics.GetColorOfRGB(248, 83, 88));
				DrawGradation(g, rect[0] + 1, rect[1] + 1, rect[2] - 2, rect[3] - 2, Graphics.GetColorOfRGB(255, 175, 175), Graphics.GetColorOfRGB(255, 94, 8));
				// If drawing the icon throws, the exception is logged and the rest of the caption,
				// including the "+1" count, is still drawn.
				try
				{
					resCom_.seb[RESCOM_SEB_STR_SYUMI].DrawFrame(g, rect[0] + 4, rect[1] + 1, resCom_.img, iconFrame);
				}
				catch (Exception e)
				{
					Log.Info(e);
				}
				DrawNumImage(g, 20, NUM_PLUS, 1L, NUM_NIN, rect[0] + rect[2] - 4, rect[1] + rect[3] / 2, 0, 36);
				if (alpha != 255)
				{
					g.SetRenderMode(0, 255, 0);
				}
			}
			else if (data[0] == 24)
			{
				if (data[2] > 0)
				{
					continue;
				}
				int frame = data[1];
				int x = data[3] - camX;
				int y = data[4] - camY;
				if (frame >= 10)
				{
					int alpha = Graph.Easing(255, 0, 10, frame - 10, 80);
					g.SetRenderMode(1, alpha, 255 - alpha);
				}
				// Layer 0 of sprite 22 fades from frame 10, while layer 1 is drawn opaque
				// afterwards with the same scale, data[5].
				DrawSebScale2(g, x, y, resStageObj_.seb[22], frame, 0, data[5]);
				if (frame >= 10)
				{
					g.SetRenderMode(0, 255, 0);
				}
				DrawSebScale2(g, x, y, resStageObj_.seb[22], frame, 1, data[5]);
			}
			else if (data[0] == 25)
			{
				int frame = data[1];
				int startX = data[3];
				int startY = data[4];
				int endX = data[5];
				int endY = data[6];
				int sozaiId = data[7];
				int[] pos = new int[2];
				int t = Graph.Easing(0, 4096, 10, frame, 90);
				// The control point sits 100 px above the higher endpoint and is clamped to at
				// least 20. For example, startY 80 and endY 200 give -20, which becomes 20.
				int controlY = (startY < endY ? startY : endY) - 100;
				if (controlY < 20)
				{
					controlY = 20;
				}
				Graph.Bezier(startX, startY, startX + (endX - startX) / 3, controlY, endX, endY, t, pos);
				float posX = pos[0];
				float posY = pos[1];
				DrawSebScale2(g, posX, posY, resCom_.seb[170], sozaiData_[sozaiId].icon_, 1, 100);
			}
			else if (data[0] == 27)
			{
				if (data[2] > 0)
				{
					continue;
				}
				int frame = data[1];
				int wait = data[2];
				int x = data[3] - camX;
				int y = data[4] - camY;
				// Scale grows from 100 to 400 over 20 frames, matching the 20-frame lifetime of
				// kind 27.
				int scale = Graph.Easing(100, 400, 20, frame, 10);
				DrawSebScale2(g, x, y, resGame_.seb[103], 0, 0, scale);
			}
		}
	}

	/// <summary>
	/// エフェクト系の更新
	/// </summary>
	/// <param name="flag">
	///            </param>
	public void UpdateEffect(int flag, Vector effects)
	{
		// A null list is ignored. Entries are visited from the end so that RemoveElementAt does
		// not shift any entry still to be visited.
		if (effects == null)
		{
			return;
		}

		for (int i = effects.Size() - 1; i >= 0; i--)
		{
			int[] effect = (int[])effects.ElementAt(i);
			// flag is a bitmask over kinds: bit n enables kind n, so a flag containing 32 updates
			// kind 5. C# masks the shift count to its low 5 bits.
			if ((flag & (1 << effect[0])) == 0)
			{
				continue;
			}
			// While waiting, only the wait counter goes down. The frame stays put, and DrawEffect
			// skips most kinds in this state.
			if (effect[2] > 0)
			{
				--effect[2];
				continue;
			}
			// Kinds missing from this chain, such as 0, 1, 3, 8 and 18, keep the default lifetime
			// of 30 frames.
			int visible = 30;
			if (effect[0] == 2)
			{
				visible = 16;
			}
			else if (effect[0] == 4)
			{
				visible = 30;
			}
			else if (effect[0] == 7)
			{
				visible = 22;
			}
			else if (effect[0] == 12)
			{
				visible = 22;
			}
			else if (effect[0] == 13)
			{
				visible = 20;
			}
			else if (effect[0] == 26)
			{
				visible = 20;
			}
			else if (effect[0] == 9)
			{
				visible = 16;
			}
			else if (effect[0] == 10)
			{
				visible = 30;
			}
			else if (effect[0] == 14)
			{
				visible = 36;
			}
			else if (effect[0] == 16)
			{
				visible = 36;
			}
			else if (effect[0] == 17)
			{
				visible = 12;
			}
			else if (effect[0] == 19)
			{
				visible = 30;
			}
			else if (effect[0] == 22)
			{
				visible = 70;
			}
			else if (effect[0] == 21)
			{
				visible = 80;
			}
			else if (effect[0] == 23)
			{
				visible = 60;
			}
			else if (effect[0] == 20)
			{
				visible = effect[5];
			}
			else if (effect[0] == 24)
			{
				visible = 20;
			}
			else if (effect[0] == 25)
			{
				visible = 10;
			}
			else if (effect[0] == 11)
			{
				visible = 60;
			}
			else if (effect[0] == 27)
			{
				visible = 20;
			}

			// Kinds 5, 6 and 15 take their lifetime from data[4], which overrides any value chosen
			// above.
			if (effect[0] == 5 || effect[0] == 6 || effect[0] == 15)
			{
				visible = effect[4];
			}
			++effect[1];
			// Kind 15 plays sound data[8] once, on the first advance after its wait ends; -1 means
			// no sound.
			if ((effect[0] == 15) && (effect[1] == 1) && (effect[8] != -1)) {
				PlaySe(effect[8]);
			}
			// The frame is advanced before this check, so an entry with lifetime 30 that starts at
			// frame 0 is removed on its 30th advance.
			if (effect[1] >= visible)
			{
				effects.RemoveElementAt(i);
			}
		}
	}

	public Vector GetMapChipItemList()
	{
		// Mask 32 is passed to GetItemList.
		return GetItemList(32);
	}

	public Vector GetCharacterItemList()
	{
		// Mask 16 is passed to GetItemList.
		return GetItemList(16);
	}

	public Vector GetItemListMenu()
	{
		// 48 is 32 | 16, the masks of the two methods above combined.
		return GetItemList(48);
	}
	}
}
