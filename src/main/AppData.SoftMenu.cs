/*
 * Draws the two-button soft menu at the bottom of the screen and provides text and box drawing
 * helpers. DrawSoftMenu looks up label strings in softLabels_ and places the left and right
 * buttons; DrawSoftMenuButton draws each one and registers its touch region. Most text helpers
 * draw with a resized copy of the current font and restore the original font in a finally block.
 * DrawBoxCaptionAnim builds a framed caption from nested DrawBox calls and fades and grows it in
 * over its first frames.
 */
using System;
using System.IO;
using kairo.unity;
using kairo.unity.graph;
using kairo.unity.native;
using kairo.unity.ui;
using kairo.unity.util;
using java.lang;

namespace main
{
	public partial class AppData : SaveRecorder
	{
		public void DrawSoftMenu(Graphics g, string soft_left, string soft_right)
		{
			DrawSoftMenu(g, soft_left, soft_right, false);
		}
		
		public void DrawSoftMenu(Graphics g, string soft_left, string soft_right, bool main)
		{
			int soft_left_id = -1;
			int soft_right_id = -1;
			// Label names map to indices by exact string match. An empty name never matches, and a
			// duplicate name resolves to its last index. An unmatched name leaves -1, so that
			// button is not drawn.
			for (int i = 0; i < softLabels_.Length; i++)
			{
				if (soft_left != String.Empty && softLabels_[i].CompareTo(soft_left) == 0)
				{
					soft_left_id = i;
				}
				if (soft_right != String.Empty && softLabels_[i].CompareTo(soft_right) == 0)
				{
					soft_right_id = i;
				}
			}
			int gameWidth = surface.GameView.GetInstance().GetGameWidth();
			int gameHeight = surface.GameView.GetInstance().GetGameHeight();
			int ox = 0;
			int oy = 36;
			int px = 5;
			// The centering term subtracts the game width from itself and is 0, so the buttons sit
			// 2 pixels in from each edge. A width of 480 gives x1 2 and x2 443, and posY is the
			// height minus 42.
			int x1 = ((surface.GameView.GetInstance().GetGameWidth() - gameWidth) / 2) + 2;
			int x2 = ((surface.GameView.GetInstance().GetGameWidth() - gameWidth) / 2) + gameWidth - 35 - 2;
			int posY = gameHeight - 6 - oy;
			if (soft_left_id != -1)
			{
				DrawSoftMenuButton(g, main, soft_left_id, x1, posY, true);
			}
			if (soft_right_id != -1)
			{
				DrawSoftMenuButton(g, main, soft_right_id, x2, posY, false);
			}
		}
		/// <summary>
		/// Labels 3 and 1 have dedicated sprites; other labels get the generic button with their
		/// text. With main, the touch carries the label id ORed into 851968, as in the main menu
		/// column. Otherwise label 46 gets touch type 51 with value 0, label 11 gets type 30, and
		/// the rest get type 27, reporting 21 for the left button and 22 for the right.
		/// </summary>
		public void DrawSoftMenuButton(Graphics g, bool main, int softlabel, int x, int y, bool soft1)
		{
			if (softlabel == -1) return;
			
			int color = COLOR_WHITE;
			if (softlabel == -1) color = COLOR_GRAY;
			
			if (softlabel != -1)
			{
				if (softlabel == 3)
				{
					resInterface_.seb[1].DrawFrame(g, x, y, resInterface_.img, 0);
				}
				else if (softlabel == 1)
				{
					resInterface_.seb[20].DrawFrame(g, x, y, resInterface_.img, 0);
				}
				else
				{
					DrawMenuButton(g, x, y, color);
					if (Language.Japanese())
					{
						TextLayout.Draw(g, softLabels_[softlabel], x, y, 35, 35, COLOR_WHITE, 0, 34);
					}
					else
					{
						TextLayout.Draw(g, softLabels_[softlabel], x + 3, y + 3, 35 - 6, 35 - 6, COLOR_WHITE, 0, 34);
					}
				}
				if (main)
				{
					surface.GameView.AddTouch(g, 27, x, y, 35, 35, 851968 | softlabel, kairo.unity.surface.TouchOption.Create(8));
				}
				else
				{
					if (softlabel == 46)
					{
						surface.GameView.AddTouch(g, 51, x, y, 35, 35, 0);
					}
					else if (softlabel == 11)
					{
						int me = soft1 ? 21 : 22;
						surface.GameView.AddTouch(g, 30, x, y, 35, 35, me, kairo.unity.surface.TouchOption.Create(8));
					}
					else
					{
						int mo = soft1 ? 21 : 22;
						surface.GameView.AddTouch(g, 27, x, y, 35, 35, mo, kairo.unity.surface.TouchOption.Create(8));
					}
				}
			}
		}
		/// <summary>
		/// Falls back to the current font's size when no size is given.
		/// </summary>
		public static void DrawStringBold(Graphics g, string text, float x, float y, int color1, int color2, int anchor, bool force=false)
		{
			DrawStringBold(g, text, x, y, color1, color2, anchor, g.GetFont(null).GetSize(),force);
		}
		public static void DrawStringBold(Graphics g, string text, float x, float y, int color1, int color2, int anchor, int fontSize,bool force=false)
		{
			// On weak devices bold drawing becomes a shadow, or a single-colour draw when force is
			// set; color2 is left as the current colour afterwards.
			if (IsWeakDrawDevice())
			{
				if (!force)
				{
					DrawStringShadow(g, text, x, y, color1, color2, anchor, fontSize);
				}
				else
				{
					g.PushFont(fontSize);
					g.SetColor(color1);
					g.DrawString(text, x, y, anchor);
					g.PopFont();
					g.SetColor(color2);
				}
			}
			else
			{
				// Drawing uses a resized copy of the font, and finally restores the original even
				// if drawing throws.
				Font f = g.GetFont(null);
				try
				{
					Font bf = new Font(f);
					bf.SetSize(fontSize, true);
					g.SetFont(bf);
					g.SetColor(color2);
					g.DrawStringBold(text, x, y, color1, anchor);
				}
				catch (Exception ex)
				{
                    throw ex;
				}
				finally
				{
					g.SetFont(f);
				}
			}
		}
		public static void DrawString(Graphics g, int val, float x, float y, int color, int anchor, int fontSize)
		{
			DrawString(null, g, val, x, y, color, anchor, fontSize);
		}
		public static void DrawString(TextFormat lf, Graphics g, int val, float x, float y, int color, int anchor, int fontSize)
		{
			DrawString(lf, g, JString.ValueOf(val), x, y, color, anchor, fontSize);
		}
		public static void DrawString(Graphics g, string text, float x, float y, int color, int anchor, int fontSize)
		{
			DrawString(null, g, text, x, y, color, anchor, fontSize);
		}
		public static void DrawString(TextFormat lf, Graphics g, string text, float x, float y, int color, int anchor, int fontSize)
		{
			Font f = g.GetFont(null);
			try
			{
				Font bf = new Font(f);
				// Without a TextFormat, English text under size 12 is drawn one size smaller, so
				// 11 becomes 10.
				if (lf == null && Language.English())
				{
					if (fontSize < 12)
					{
						fontSize -= 1;
					}
				}
				bf.SetSize(fontSize, true);
				g.SetFont(bf);
				g.SetColor(color);
				g.DrawString(lf, text, x, y, anchor);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				g.SetFont(f);
			}
		}
		public static void DrawStringShadow(Graphics g, string text, float x, float y, int color0, int color1)
		{
			DrawStringShadow(g, text, x, y, color0, color1, 17);
		}
		public static void DrawStringShadow(Graphics g, string text, float x, float y, int color0, int color1, int anchor)
		{
			DrawStringShadow(g, text, x, y, color0, color1, anchor, g.GetFont(null).GetSize());
		}
		public static void DrawStringShadow(Graphics g, string text, float x, float y, int color0, int color1, int anchor, int fontSize)
		{

			// The shadow offset is the current font height times 7/110, capped at 0.7, so height
			// 11 gives 0.7. It is measured before the font is resized, so it follows the caller's
			// font.
			float v = g.GetFont(null).GetHeight() * (7f / 110);
			if (v > 0.7f) v = 0.7f;
			Font f = g.GetFont(null);
			try
			{
				Font bf = new Font(f);
				bf.SetSize(fontSize, true);
				g.SetFont(bf);
				g.SetColor(color1);
				// The shadow is drawn first so the main text lands on top of it.
				g.DrawString(text, x + v, y + v, anchor);
				g.SetColor(color0);
				g.DrawString(text, x, y, anchor);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				g.SetFont(f);
			}
		}
		public static void DrawTextLayoutShadow(Graphics g, string text, float x, float y, float w, float h, int color0, int color1, int lineSpace, int anchor)
		{
			DrawTextLayoutShadow(g, text, x, y, w, h, color0, color1, lineSpace, anchor, g.GetFont(null).GetSize());
		}
		public static void DrawTextLayoutShadow(Graphics g, string text, float x, float y, float w, float h, int color0, int color1, int lineSpace, int anchor, int fontSize)
		{

			float v = g.GetFont(null).GetHeight() * (7f / 110);
			if (v > 0.7f) v = 0.7f;
			Font f = g.GetFont(null);
			try
			{
				Font bf = new Font(f);
				bf.SetSize(fontSize, true);
				g.SetFont(bf);
				// The shadow layout is drawn first, offset by v, then the main layout on top with
				// the same box and line spacing.
				TextLayout.Draw(g, text, x + v, y + v, w, h, color1, lineSpace, anchor);
				TextLayout.Draw(g, text, x, y, w, h, color0, lineSpace, anchor);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				g.SetFont(f);
			}
		}
		/// <summary>
		/// Takes separate strings for the shadow (text1) and the main text (text0) and draws them
		/// with the current font.
		/// </summary>
		public static void DrawTextLayoutShadow(Graphics g, string text0, string text1, float x, float y, float w, float h, int color0, int color1, int lineSpace, int anchor, int fontSize)
		{

			float v = g.GetFont(null).GetHeight() * (7f / 110);
			if (v > 0.7f) v = 0.7f;
			Font f = g.GetFont(null);
			try
			{
				TextLayout.Draw(g, text1, x + v, y + v, w, h, color1, lineSpace, anchor);
				TextLayout.Draw(g, text0, x, y, w, h, color0, lineSpace, anchor);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				g.SetFont(f);
			}
		}

		/// <summary>
		/// The player's own human is the first element of humans_.
		/// </summary>
		public game.Human GetOwn()
		{
			return humans_.FirstElement();
		}

		/// <summary>
		/// Before frame 13, the box fades in and scales around its centre, and frame2 stays 0
		/// through frame 3. Alpha and a scale percentage come from Graph.Easing: a 50 percent scale
		/// on w 100 draws width 50 offset by 25. The caption text appears only from frame 13, and
		/// the returned rectangle is the one actually drawn.
		/// </summary>
		public int[] DrawBoxCaptionAnim(Graphics g, string txt, int x, int y, int w, int h, int color1, int color2, int frame)
		{

			int x2 = x + w;
			int y2 = y + h;

			float x3 = x;
			float y3 = y;
			float w2 = w;
			float h2 = h;

			int animMax = 13;
			if (frame < animMax)
			{
				int frame2 = 0;
				if (frame >= 3)
				{
					frame2 = frame - 3;
				}
				int a = 0xff * Graph.Easing(0, 100, animMax - 5, frame2, 100) / 100;
				int sr = Graph.Easing(10, 100, animMax - 5, frame2, 100);

				float nw = w2;
				float nh = h2;
				w2 = w2 * sr / 100f;
				h2 = h2 * sr / 100f;
				x3 += ((nw - w2) / 2);
				y3 += ((nh - h2) / 2);

				g.SetRenderMode(1, a, 0xff - a);
			}
			// Four boxes, each inset one more pixel, alternate color1 and color2 to form a double
			// border.
			DrawBox(g, x3, y3, w2, h2, color1);
			DrawBox(g, x3 + 1, y3 + 1, w2 - 2, h2 - 2, color2);
			DrawBox(g, x3 + 2, y3 + 2, w2 - 4, h2 - 4, color1);
			DrawBox(g, x3 + 3, y3 + 3, w2 - 6, h2 - 6, color2);

			if (frame >= animMax)
			{
				TextLayout.Draw(g, txt, x, y, w, h, Graphics.GetColorOfRGB(0, 0, 0), 0, 34);
			}

			if (frame < animMax)
			{
				g.SetRenderMode(0, 255, 0);
			}
			int[] rect = new int[]{(int)x3, (int)y3, (int)w2, (int)h2};
			return rect;
		}
		/// <summary>
		/// Turns width and height into corner coordinates for the corner-based overload.
		/// </summary>
		public void DrawBox(Graphics g, float x, float y, float w, float h, int color)
		{
			DrawBox(g, x, y, x + w, y + h, 0, color);
		}
		/// <summary>
		/// Builds a rounded rectangle with a 3-pixel corner radius from three filled bands and four
		/// quarter arcs inside 6x6 corner squares.
		/// </summary>
		public void DrawBox(Graphics g, float BoxX1, float BoxY1, float BoxX2, float BoxY2, int head, int color)
		{

			float w = BoxX2 - BoxX1;
			float h = BoxY2 - BoxY1;

			g.SetColor(color);

			g.FillRect(BoxX1 + 3, BoxY1, w - 6, 3);
			g.FillRect(BoxX1, BoxY1 + 3, w, h - 6);
			g.FillRect(BoxX1 + 3, BoxY2 - 3, w - 6, 3);

			g.FillArc(BoxX1, BoxY1, 6, 6, 90, 90);
			g.FillArc(BoxX2 - 6, BoxY1, 6, 6, 0, 90);
			g.FillArc(BoxX2 - 6, BoxY2 - 6, 6, 6, 270, 90);
			g.FillArc(BoxX1, BoxY2 - 6, 6, 6, 180, 90);
		}
	}
}
