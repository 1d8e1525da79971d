/*
 * Draws the game's interface chrome onto a Graphics: framed boxes, speech-balloon frames, command
 * buttons, scrollbars, page dots and window backgrounds. Shapes are built either from sprite
 * pieces in resInterface_ sebs or from plain rects, arcs, outlines and gradients. Sprite arrays
 * from GetSprite are read by position: [1] image index, [2..5] source rect with [4]/[5] as
 * width/height, [6]/[7] draw offset, and [8]/[9] flip flags. Most rectangle methods end by writing
 * {x, y, w, h} into the next slot of the static ring AppData._srect and returning that slot, so a
 * caller that keeps the array must copy it before the ring wraps. Several methods use a flat fill
 * instead of a gradient when IsWeakDrawDevice() is true.
 */
namespace main {
	using kairo.unity.ui;
	using kairo.unity;
	using kairo;
	public partial class AppData:SaveRecorder {
		/// <summary>
		/// Draws an edge_color box, then a color box inset by 1, then fills the area inset by 3.
		/// The fill is a gradient from color_from to color_to, but when the two colors are equal
		/// the gradient call is skipped and a plain fill is used.
		/// </summary>
		public int[] DrawArcBoxGradation(Graphics g,int x,int y,int w,int h,int edge_color,int color,int color_from,int color_to) {
			this.DrawBox(g,(float)(x),(float)(y),(float)(w),(float)(h),edge_color);
			this.DrawBox(g,(float)(x + 1),(float)(y + 1),(float)(w - 2),(float)(h - 2),color);
			if(color_from != color_to) {
				DrawGradation(g,(float)(x + 3),(float)(y + 3),(float)(w - 6),(float)(h - 6),color_from,color_to,0.0f);
			} else {
				g.SetColor(color_from);
				g.FillRect((float)(x + 3),(float)(y + 3),(float)(w - 6),(float)(h - 6));
			}
			// The result is a shared slot, not a new array. After _srect.Length more calls to any
			// recording method, it is overwritten with another rectangle.
			AppData._srect[AppData._srectIndex][0] = x;
			AppData._srect[AppData._srectIndex][1] = y;
			AppData._srect[AppData._srectIndex][2] = w;
			AppData._srect[AppData._srectIndex][3] = h;
			int[] result = AppData._srect[AppData._srectIndex];
			// Advances the ring with wraparound. For example, with 8 slots, index 7 becomes 0.
			AppData._srectIndex = (AppData._srectIndex + 1) % AppData._srect.Length;
			return result;
		}

		/// <summary>
		/// Nine-slice balloon from seb[103] with a tail (frame 9) under it. Here x is the
		/// horizontal centre and y is the tip of the tail, not the top-left corner.
		/// </summary>
		public int[] DrawWaku(Graphics g,int x,int y,int w,int h) {
			int[] sprite=this.resInterface_.seb[103].GetSprite(0,0);
			int topLeftW=sprite[4];
			int topLeftH=sprite[5];
			sprite=this.resInterface_.seb[103].GetSprite(2,0);
			int topRightW=sprite[4];
			int topRightH=sprite[5];
			sprite=this.resInterface_.seb[103].GetSprite(5,0);
			int bottomLeftH=sprite[5];
			sprite=this.resInterface_.seb[103].GetSprite(7,0);
			int bottomRightW=sprite[4];
			sprite=this.resInterface_.seb[103].GetSprite(9,0);
			int tailH=sprite[5];
			// Example: x=100, y=200, w=80, h=40, tailH=10 gives left=60, right=140, top=151 and
			// bottom=191. The box sits directly above the tail.
			int left=x - w / 2;
			int right=left + w;
			int top=y - h - tailH + 1;
			int bottom=y - tailH + 1;
			w = right - left;
			h = bottom - top;
			// The body (frame 8) is tiled first, inset 4 on each side, so the corner and edge
			// pieces drawn afterwards cover its border.
			this.DrawSebRepeat(g,left + 4,top + 4,this.resInterface_.seb[103],8,w - 8,h - 8);
			this.resInterface_.seb[103].DrawFrame(g,(float)(left),(float)(top),this.resInterface_.img,0,-1);
			sprite=this.resInterface_.seb[103].GetSprite(1,0);
			// The top edge is stretched to fill the gap between the two corner widths. The +1
			// makes it run one pixel into the right corner's column.
			g.DrawScaledImage(this.resInterface_.img[sprite[1]],(float)(left + topLeftW),(float)(top),(float)(w - topLeftW - topRightW + 1),(float)(sprite[5]),sprite[2],sprite[3],sprite[4],sprite[5]);
			this.resInterface_.seb[103].DrawFrame(g,(float)(right - topRightW),(float)(top),this.resInterface_.img,2,-1);
			sprite=this.resInterface_.seb[103].GetSprite(3,0);
			// Both side edges take the same length, h minus both top-corner heights plus 1. The
			// bottom-left corner's height does not shorten them.
			g.DrawScaledImage(this.resInterface_.img[sprite[1]],(float)(left),(float)(top + topLeftH),(float)(sprite[4]),(h - topLeftH - topRightH + 1),sprite[2],sprite[3],sprite[4],sprite[5]);
			sprite=this.resInterface_.seb[103].GetSprite(4,0);
			g.DrawScaledImage(this.resInterface_.img[sprite[1]],(float)(right - topRightW),(float)(top + topLeftH),(float)(sprite[4]),(h - topLeftH - topRightH + 1),sprite[2],sprite[3],sprite[4],sprite[5]);
			this.resInterface_.seb[103].DrawFrame(g,left,(float)(bottom - bottomLeftH),this.resInterface_.img,5,-1);
			sprite=this.resInterface_.seb[103].GetSprite(6,0);
			g.DrawScaledImage(this.resInterface_.img[sprite[1]],(float)(left + topLeftW),(float)(bottom - bottomLeftH),(float)(w - topLeftW - bottomRightW + 1),(float)(sprite[5]),sprite[2],sprite[3],sprite[4],sprite[5]);
			this.resInterface_.seb[103].DrawFrame(g,(float)(right - bottomRightW),(float)(bottom - bottomLeftH),this.resInterface_.img,7,-1);
			// The tail is drawn at the original x and one row above bottom, so it overlaps the
			// frame's last row.
			this.resInterface_.seb[103].DrawFrame(g,(float)(x),(float)(bottom - 1),this.resInterface_.img,9,-1);
			AppData._srect[AppData._srectIndex][0] = left;
			AppData._srect[AppData._srectIndex][1] = top;
			AppData._srect[AppData._srectIndex][2] = w;
			AppData._srect[AppData._srectIndex][3] = h;
			int[] result = AppData._srect[AppData._srectIndex];
			AppData._srectIndex = (AppData._srectIndex + 1) % AppData._srect.Length;
			return result;
		}

		/// <summary>
		/// Same nine-slice frame as DrawWaku, but x and y are the top-left corner and no tail is
		/// drawn. The returned rect is exactly x, y, w, h.
		/// </summary>
		public int[] DrawWaku2(Graphics g,int x,int y,int w,int h) {
			int[] sprite=this.resInterface_.seb[103].GetSprite(0,0);
			int topLeftW=sprite[4];
			int topLeftH=sprite[5];
			sprite=this.resInterface_.seb[103].GetSprite(2,0);
			int topRightW=sprite[4];
			int topRightH=sprite[5];
			sprite=this.resInterface_.seb[103].GetSprite(5,0);
			int bottomLeftH=sprite[5];
			sprite=this.resInterface_.seb[103].GetSprite(7,0);
			int bottomRightW=sprite[4];
			int left=x;
			int right=left + w;
			int top=y;
			int bottom=top + h;
			w = right - left;
			h = bottom - top;
			this.DrawSebRepeat(g,left + 4,top + 4,this.resInterface_.seb[103],8,w - 8,h - 8);
			this.resInterface_.seb[103].DrawFrame(g,(float)(left),(float)(top),this.resInterface_.img,0,-1);
			sprite=this.resInterface_.seb[103].GetSprite(1,0);
			g.DrawScaledImage(this.resInterface_.img[sprite[1]],(float)(left + topLeftW),(float)(top),(float)(w - topLeftW - topRightW + 1),(float)(sprite[5]),sprite[2],sprite[3],sprite[4],sprite[5]);
			this.resInterface_.seb[103].DrawFrame(g,(float)(right - topRightW),(float)(top),this.resInterface_.img,2,-1);
			sprite=this.resInterface_.seb[103].GetSprite(3,0);
			g.DrawScaledImage(this.resInterface_.img[sprite[1]],(float)(left),(float)(top + topLeftH),(float)(sprite[4]),(h - topLeftH - topRightH + 1),sprite[2],sprite[3],sprite[4],sprite[5]);
			sprite=this.resInterface_.seb[103].GetSprite(4,0);
			g.DrawScaledImage(this.resInterface_.img[sprite[1]],(float)(right - topRightW),(float)(top + topLeftH),(float)(sprite[4]),(h - topLeftH - topRightH + 1),sprite[2],sprite[3],sprite[4],sprite[5]);
			this.resInterface_.seb[103].DrawFrame(g,(float)(left),(float)(bottom - bottomLeftH),this.resInterface_.img,5,-1);
			sprite=this.resInterface_.seb[103].GetSprite(6,0);
			g.DrawScaledImage(this.resInterface_.img[sprite[1]],(float)(left + topLeftW),(float)(bottom - bottomLeftH),(float)(w - topLeftW - bottomRightW + 1),(float)(sprite[5]),sprite[2],sprite[3],sprite[4],sprite[5]);
			this.resInterface_.seb[103].DrawFrame(g,(float)(right - bottomRightW),(float)(bottom - bottomLeftH),this.resInterface_.img,7,-1);
			AppData._srect[AppData._srectIndex][0] = left;
			AppData._srect[AppData._srectIndex][1] = top;
			AppData._srect[AppData._srectIndex][2] = w;
			AppData._srect[AppData._srectIndex][3] = h;
			int[] result = AppData._srect[AppData._srectIndex];
			AppData._srectIndex = (AppData._srectIndex + 1) % AppData._srect.Length;
			return result;
		}

		/// <summary>
		/// Outline-only frame from seb[3] with no body fill, so whatever is underneath stays
		/// visible. The right and bottom pieces are placed one pixel further out (+1), so the
		/// outline reaches column x+w and row y+h.
		/// </summary>
		public int[] DrawMarker(Graphics g,int x,int y,int w,int h) {
			int[] sprite=this.resInterface_.seb[3].GetSprite(0,0);
			int topLeftW=sprite[4];
			int topLeftH=sprite[5];
			sprite=this.resInterface_.seb[3].GetSprite(2,0);
			int topRightW=sprite[4];
			int topRightH=sprite[5];
			sprite=this.resInterface_.seb[3].GetSprite(5,0);
			int bottomLeftH=sprite[5];
			sprite=this.resInterface_.seb[3].GetSprite(7,0);
			int bottomRightW=sprite[4];
			int left=x;
			int right=left + w;
			int top=y;
			int bottom=top + h;
			w = right - left;
			h = bottom - top;
			this.resInterface_.seb[3].DrawFrame(g,(float)(left),(float)(top),this.resInterface_.img,0,-1);
			sprite=this.resInterface_.seb[3].GetSprite(1,0);
			g.DrawScaledImage(this.resInterface_.img[sprite[1]],(float)(left + topLeftW),(float)(top),(float)(w - topLeftW - topRightW + 1),(float)(sprite[5]),sprite[2],sprite[3],sprite[4],sprite[5]);
			this.resInterface_.seb[3].DrawFrame(g,(float)(right - topRightW + 1),(float)(top),this.resInterface_.img,2,-1);
			sprite=this.resInterface_.seb[3].GetSprite(3,0);
			g.DrawScaledImage(this.resInterface_.img[sprite[1]],(float)(left),(float)(top + topLeftH),(float)(sprite[4]),(h - topLeftH - topRightH + 1),sprite[2],sprite[3],sprite[4],sprite[5]);
			sprite=this.resInterface_.seb[3].GetSprite(4,0);
			g.DrawScaledImage(this.resInterface_.img[sprite[1]],(float)(right - topRightW + 1),(float)(top + topLeftH),(float)(sprite[4]),(h - topLeftH - topRightH + 1),sprite[2],sprite[3],sprite[4],sprite[5]);
			this.resInterface_.seb[3].DrawFrame(g,(float)(left),(float)(bottom - bottomLeftH + 1),this.resInterface_.img,5,-1);
			sprite=this.resInterface_.seb[3].GetSprite(6,0);
			g.DrawScaledImage(this.resInterface_.img[sprite[1]],(float)(left + topLeftW),(float)(bottom - bottomLeftH + 1),(float)(w - topLeftW - bottomRightW + 1),(float)(sprite[5]),sprite[2],sprite[3],sprite[4],sprite[5]);
			this.resInterface_.seb[3].DrawFrame(g,(float)(right - bottomRightW + 1),(float)(bottom - bottomLeftH + 1),this.resInterface_.img,7,-1);
			AppData._srect[AppData._srectIndex][0] = left;
			AppData._srect[AppData._srectIndex][1] = top;
			AppData._srect[AppData._srectIndex][2] = w;
			AppData._srect[AppData._srectIndex][3] = h;
			int[] result = AppData._srect[AppData._srectIndex];
			AppData._srectIndex = (AppData._srectIndex + 1) % AppData._srect.Length;
			return result;
		}

		/// <summary>
		/// Allocates num independent four-int arrays in the [slot][0..3] shape that the _srect ring
		/// uses. A num of 0 gives an empty array.
		/// </summary>
		private static int[][] NewSRect(int num) {
			int[][] rects=new int[num][];
			for(int i=0;i < num;i++) {
				rects[i]=new int[4];
			}
			return rects;
		}

		//左右が半円の角丸矩形を塗る
		public void FillArcRect(Graphics g,int x,int y,int w,int h,int r) {
			// Builds the shape as a centre rect plus two half-ellipses. Example: x=0, w=100, h=20,
			// r=10 gives a core from 10 to 90, a left arc bounded by 0..20 sweeping 90° to 270°,
			// and a right arc bounded by 80..100. An r above w/2 makes the core width negative.
			g.FillRect((float)(x + r),(float)(y),(float)(w - r * 2),(float)(h));
			g.FillArc((float)(x),(float)(y),(float)(r * 2),(float)(h),90.0f,180.0f);
			g.FillArc((float)(x + w - r * 2),(float)(y),(float)(r * 2),(float)(h),270.0f,180.0f);
		}

		//上下が半円の角丸矩形を塗る
		public void FillArcRectH(Graphics g,int x,int y,int w,int h,int r) {
			// Vertical counterpart: the core spans y+r to y+h-r, and the top and bottom
			// half-ellipses are each 2r tall.
			g.FillRect((float)(x),(float)(y + r),(float)(w),(float)(h - r * 2));
			g.FillArc((float)(x),(float)(y),(float)(w),(float)(r * 2),0.0f,180.0f);
			g.FillArc((float)(x),(float)(y + h - r * 2),(float)(w),(float)(r * 2),180.0f,180.0f);
		}

		/// <summary>
		/// Forwards unchanged to the 00 style.
		/// </summary>
		public void DrawVerticalScroll(Graphics g,int x,int y,int w,int h,int value,int maximum,int largeChange) {
			this.DrawVerticalScroll00(g,x,y,w,h,value,maximum,largeChange);
		}

		public void DrawVerticalScroll00(Graphics g,int x,int y,int w,int h,int value,int maximum,int largeChange) {
			// Forces maximum+1 to be at least largeChange, so thumbLen = largeChange*h/(maximum+1)
			// never exceeds the track height h.
			if(maximum < largeChange - 1) {
				maximum = largeChange - 1;
			}
			// Paints three layers in order: a black shadow offset by 1, a grey track, then a black
			// inner track 1 pixel smaller.
			g.SetColor(AppData.COLOR_BLACK);
			this.FillArcRectH(g,x + 1,y + 1,w,h,w / 2);
			g.SetColor(Graphics.GetColorOfRGB(208,208,208));
			this.FillArcRectH(g,x,y,w,h,w / 2);
			g.SetColor(AppData.COLOR_BLACK);
			this.FillArcRectH(g,x + 1,y + 1,w - 2,h - 2,w / 2 - 1);
			// Keeps the divisor at 1 or more. With largeChange 0, for example, the first clamp
			// lifts maximum to at least -1 and this one lifts it to 0.
			if(maximum < 0) {
				maximum = 0;
			}
			// Example: h=100, maximum=19, largeChange=5, value=10 gives thumbPos = y+50 and
			// thumbLen = 25. Integer division truncates both values.
			int thumbPos=y + value * h / (maximum + 1);
			int thumbLen=largeChange * h / (maximum + 1);
			// A thumb that rounds to zero or less is not drawn; only the track appears.
			if(thumbLen <= 0) {
				return;
			}
			g.SetColor(Graphics.GetColorOfRGB(21,172,66));
			this.FillArcRectH(g,x + 1,thumbPos + 1,w - 2,thumbLen - 2,w / 2 - 1);
			g.SetColor(Graphics.GetColorOfRGB(61,187,86));
			this.FillArcRectH(g,x + 2,thumbPos + 2,w - 4,thumbLen - 4,w / 2 - 2);
			g.SetColor(Graphics.GetColorOfRGB(168,225,147));
			// The lightest green is clipped to the right half of the track, so it tints only that
			// half of the thumb. PopClip must follow to restore the previous clip.
			g.ClipRect((float)(x + w / 2),(float)(y),(float)(w / 2),(float)(h),true);
			this.FillArcRectH(g,x + 2,thumbPos + 2,w - 4,thumbLen - 4,w / 2 - 2);
			g.PopClip();
		}

		/// <summary>
		/// Horizontal twin of DrawVerticalScroll00: the thumb is placed by value*w/(maximum+1) and
		/// the light highlight is clipped to the lower half.
		/// </summary>
		public void DrawHorizontalScroll00(Graphics g,int x,int y,int w,int h,int value,int maximum,int largeChange) {
			if(maximum < largeChange - 1) {
				maximum = largeChange - 1;
			}
			g.SetColor(AppData.COLOR_BLACK);
			this.FillArcRect(g,x + 1,y + 1,w,h,h / 2);
			g.SetColor(Graphics.GetColorOfRGB(208,208,208));
			this.FillArcRect(g,x,y,w,h,h / 2);
			g.SetColor(AppData.COLOR_BLACK);
			this.FillArcRect(g,x + 1,y + 1,w - 2,h - 2,h / 2 - 1);
			if(maximum < 0) {
				maximum = 0;
			}
			int thumbPos=x + value * w / (maximum + 1);
			int thumbLen=largeChange * w / (maximum + 1);
			if(thumbLen <= 0) {
				return;
			}
			g.SetColor(Graphics.GetColorOfRGB(21,172,66));
			this.FillArcRect(g,thumbPos + 1,y + 1,thumbLen - 2,h - 2,h / 2 - 1);
			g.SetColor(Graphics.GetColorOfRGB(61,187,86));
			this.FillArcRect(g,thumbPos + 2,y + 2,thumbLen - 4,h - 4,h / 2 - 2);
			g.SetColor(Graphics.GetColorOfRGB(168,225,147));
			g.ClipRect((float)(x),(float)(y + h / 2),(float)(w),(float)(h / 2),true);
			this.FillArcRect(g,thumbPos + 2,y + 2,thumbLen - 4,h - 4,h / 2 - 2);
			g.PopClip();
		}

		/// <summary>
		/// Draws maximum circles of diameter w, spaced step pixels apart vertically. Only the
		/// circle whose index equals value is yellow, so a value outside 0..maximum-1 highlights
		/// none, and a maximum of 0 or less draws nothing.
		/// </summary>
		public void DrawVerticalScroll01(Graphics g,int x,int y,int w,int step,int value,int maximum) {
			if(maximum < 0) {
				maximum = 0;
			}
			for(int i=0; (i < maximum); i++) {
				int dotY=y + step * i;
				g.SetColor(AppData.COLOR_BLACK);
				g.FillArc((float)(x),(float)(dotY),(float)(w),(float)(w),(float)0.0,(float)360.0);
				if(i == value) {
					g.SetColor(Graphics.GetColorOfRGB(255,255,0));
					g.FillArc((float)(x + 1),(float)(dotY + 1),(float)(w - 2),(float)(w - 2),(float)0.0,(float)360.0);
				} else {
					g.SetColor(Graphics.GetColorOfRGB(96,96,96));
					g.FillArc((float)(x + 1),(float)(dotY + 1),(float)(w - 2),(float)(w - 2),(float)0.0,(float)360.0);
				}
			}
		}

		/// <summary>
		/// Draws a rounded outline, single top and bottom lines in top_color and bottom_color, a
		/// body fill, and a second outline inset by 2.
		/// </summary>
		public int[] DrawWindow00(Graphics g,float x,float y,float w,float h,int edge_color1,int top_color,int bottom_color) {
			this._drawWindow00(g,x,y,w,h,edge_color1);
			g.SetColor(top_color);
			g.FillRect(x + 2,y + 1,w - 4,(float)1.0);
			g.SetColor(bottom_color);
			g.FillRect(x + 2,y + h - 2,w - 4,(float)1.0);
			// On weak devices the gradient is replaced by a flat bottom_color fill.
			if(!IsWeakDrawDevice()) {
				DrawGradation(g,x + 1,y + 2,w - 2,h - 4,top_color,bottom_color,0.0f);
			} else {
				g.SetColor(bottom_color);
				g.FillRect(x + 1,y + 2,w - 2,h - 4);
			}
			// The inner outline is drawn last so it sits on top of the gradient's edges.
			this._drawWindow00(g,x + 2,y + 2,w - 4,h - 4,edge_color1);
			AppData._srect[AppData._srectIndex][0] = (int)(x);
			AppData._srect[AppData._srectIndex][1] = (int)(y);
			AppData._srect[AppData._srectIndex][2] = (int)(w);
			AppData._srect[AppData._srectIndex][3] = (int)(h);
			int[] result = AppData._srect[AppData._srectIndex];
			AppData._srectIndex = (AppData._srectIndex + 1) % AppData._srect.Length;
			return result;
		}

		/// <summary>
		/// Draws a 1-pixel outline that leaves the four outermost corner pixels unpainted and adds
		/// pixels diagonally inside the corners, giving a rounded look.
		/// </summary>
		private void _drawWindow00(Graphics g,float x,float y,float w,float h,int color) {
			g.SetColor(color);
			g.FillRect(x + 1,y,w - 2,(float)1.0);
			g.FillRect(x + 1,y,(float)1.0,(float)2.0);
			g.FillRect(x,y + 1,(float)2.0,(float)1.0);
			g.FillRect(x,y + 1,(float)1.0,h - 2);
			g.FillRect(x,y + h - 2,(float)2.0,(float)1.0);
			g.FillRect(x + 1,y + h - 2,(float)1.0,(float)1.0);
			g.FillRect(x + 1,y + h - 1,w - 2,(float)1.0);
			g.FillRect(x + w - 2,y + 1,(float)1.0,(float)1.0);
			g.FillRect(x + w - 1,y + 1,(float)1.0,(float)1.0);
			g.FillRect(x + w - 1,y + 1,(float)1.0,h - 2);
			g.FillRect(x + w - 2,y + h - 2,(float)1.0,(float)1.0);
		}

		public int[] DrawWindow01(Graphics g,float x,float y,float w,float h,int edge_color1,int edge_color2,int color_top,int color_bottom) {
			if(!IsWeakDrawDevice()) {
				// Render mode 1 is used only for the outer box. The mode is set back to 0 before
				// the inner box so later drawing is unaffected.
				g.SetRenderMode(1,128,127);
				this.DrawBox(g,x,y,w,h,edge_color1);
				g.SetRenderMode(0,255,0);
				this.DrawBox(g,x + 1,y + 1,w - 2,h - 2,edge_color2);
				if(color_top != color_bottom) {
					if(!IsWeakDrawDevice()) {
						DrawGradation(g,x + 3,y + 3,w - 6,h - 6,color_top,color_bottom,0.0f);
					} else {
						g.SetColor(color_bottom);
						g.FillRect(x + 3,y + 3,w - 6,h - 6);
					}
				} else {
					g.SetColor(color_top);
					g.FillRect(x + 3,y + 3,w - 6,h - 6);
				}
			} else {
				// Weak-device path: FillRect2 with both edge colors replaces the two boxes, and
				// the body is a flat color_bottom fill.
				FillRect2(g,x,y,w,h,edge_color1,edge_color2);
				g.SetColor(color_bottom);
				g.FillRect(x + 3,y + 3,w - 6,h - 6);
			}
			AppData._srect[AppData._srectIndex][0] = (int)(x);
			AppData._srect[AppData._srectIndex][1] = (int)(y);
			AppData._srect[AppData._srectIndex][2] = (int)(w);
			AppData._srect[AppData._srectIndex][3] = (int)(h);
			int[] result = AppData._srect[AppData._srectIndex];
			AppData._srectIndex = (AppData._srectIndex + 1) % AppData._srect.Length;
			return result;
		}

		/// <summary>
		/// Same layered boxes as the strong path of DrawWindow01, with a single flat inner box
		/// instead of a gradient and no weak-device branch.
		/// </summary>
		public int[] DrawWindow01a(Graphics g,float x,float y,float w,float h,int edge_color1,int edge_color2,int color) {
			g.SetRenderMode(1,128,127);
			this.DrawBox(g,x,y,w,h,edge_color1);
			g.SetRenderMode(0,255,0);
			this.DrawBox(g,x + 1,y + 1,w - 2,h - 2,edge_color2);
			g.SetColor(color);
			this.DrawBox(g,x + 3,y + 3,w - 6,h - 6,color);
			AppData._srect[AppData._srectIndex][0] = (int)(x);
			AppData._srect[AppData._srectIndex][1] = (int)(y);
			AppData._srect[AppData._srectIndex][2] = (int)(w);
			AppData._srect[AppData._srectIndex][3] = (int)(h);
			int[] result = AppData._srect[AppData._srectIndex];
			AppData._srectIndex = (AppData._srectIndex + 1) % AppData._srect.Length;
			return result;
		}

		public int[] DrawWindow(Graphics g,int x,int y,int w,int h) {
			// Default window: black outline, with COLOR_WHITE at the top blending to
			// COLOR_BTM_WHITE at the bottom.
			return this.DrawWindow00(g,(float)(x),(float)(y),(float)(w),(float)(h),AppData.COLOR_BLACK,AppData.COLOR_WHITE,AppData.COLOR_BTM_WHITE);
		}

		public void DrawBox(Graphics g,float x1,float y1,float x2,float y2) {
			// The four-coordinate form forwards to a six-argument overload with 0 and
			// COLOR_BTM_WHITE. It differs from the five-argument (x, y, w, h, color) form used
			// elsewhere in this file.
			this.DrawBox(g,x1,y1,x2,y2,0,AppData.COLOR_BTM_WHITE);
		}

		//文字の幅に合わせたコマンドボタン
		public int[] DrawCommand(Graphics g,string str,int x,int y,int anchor,bool active,int margin,bool cursor,kairo.unity.form.FormBase form,int loopCounter) {
			// The width follows the text plus 16 pixels per margin unit, and the height is fixed
			// at 20. Example: text width 60 and margin 1 give w=76, and anchor bit 2 then moves x
			// left by 38.
			int w=g.StringWidth(str) + 16 * margin;
			int h=20;
			// Bit 2 centres on x and is checked first; bit 4 right-aligns only when bit 2 is
			// clear. With neither bit set, x is the left edge.
			if((anchor & 2) != 0) {
				x-=w / 2;
			} else if((anchor & 4) != 0) {
				x-=w;
			}
			int[] rect=this.DrawCommandButton01(g,str,(float)(x),(float)(y),(float)(w),(float)(h));
			// The cursor blinks every 10 ticks: loopCounter 0–9 shows the outline and 10–19 hides
			// it. It appears only when both cursor and active are true, and it does not change the
			// returned rect.
			if(cursor && active && loopCounter / 10 % 2 == 0) {
				g.SetColor(AppData.COLOR_SELECT);
				g.DrawRect((float)(x),(float)(y),(float)(w),(float)(h));
			}
			return rect;
		}

		//画面下のヒントの吹き出し
		public void DrawFukidashiBottom(Graphics g,string text,float x,float y,float w,int color) {
			// The balloon is a fixed 20 pixels tall. The text is anchored at its horizontal
			// middle, x + w/2, with anchor value 2 (the same bit DrawCommand treats as centring),
			// and sits 4 pixels below the top.
			this.DrawFukidashiEvent(g,(int)(x),(int)(y),(int)(w),20);
			AppData.DrawString(g,text,x + w / 2,y + 4,color,2,10);
		}

		public void DrawFukidashiString(Graphics g,float x,float y,string text) {
			// Forwards to DrawFukidashi2 with the coordinates truncated to int.
			this.DrawFukidashi2(g,text,(int)(x),(int)(y));
		}

		public void DrawFukidashiString(Graphics g,float x,float y,TextLayout layout,float scroll,float clipW,float offX,float offY) {
			// Places the layout so its bottom-centre lands at (x+offX, y+offY) and passes scroll
			// through to the layout's Draw.
			layout.Draw(g,x + offX - layout.GetRenderingWidth() / 2,y + offY - layout.GetRenderingHeight(),scroll);
		}

		//共通キャラ（話している間は口パク）
		public void DrawCommonCharacter(Graphics g,int x,int y,int seb,int talk) {
			// While talk is not -1, the frame toggles every 8 draw counts; for example,
			// drawCounter_ 8–15 gives 1 and 16–23 gives 0. The modulo by GetMaxFrame keeps the
			// frame valid, so a single-frame seb always shows frame 0.
			int frame=talk != -1 ? this.drawCounter_ / 8 % 2 : 0;
			this.resBody_.seb[seb].DrawFrame(g,(float)(x),(float)(y),this.resBody_.img,frame % this.resBody_.seb[seb].GetMaxFrame());
		}

		//スプライトの当たり矩形 {x, y, 幅, 高さ}
		public int[] GetBRectSeb(Seb seb,int x,int y,int frame) {
			// Unlike the drawing methods, this returns a fresh array, so callers may keep it. The
			// bounding-rect offsets r[0] and r[1] are relative to x and y.
			short[] r=seb.GetBoundingRect(frame);
			return new int[]{x + r[0],y + r[1],r[2],r[3]};
		}

		public int[] GetBRectSeb(Seb seb,int x,int y,int frame,int layer) {
			// Uses one layer's sprite offset ([6], [7]) and size ([4], [5]) instead of the whole
			// frame's bounding rect.
			int[] s=seb.GetSprite(frame,layer);
			return new int[]{x + s[6],y + s[7],s[4],s[5]};
		}

		public int[] GetBRectSebScale(Seb seb,int x,int y,int frame,int scale) {
			short[] r=seb.GetBoundingRect(frame);
			// scale is a percentage and integer division truncates toward zero. Example: r[0] =
			// -15 at scale 150 gives -2250/100 = -22.
			return new int[]{x + r[0] * scale / 100,y + r[1] * scale / 100,r[2] * scale / 100,r[3] * scale / 100};
		}

		public int[] DrawCommandButton01(Graphics g,string txt,float x,float y,float w,float h) {
			// Supplies the default grey and white palette for the five-color overload.
			return this.DrawCommandButton01(g,txt,x,y,w,h,AppData.COLOR_BLACK,Graphics.GetColorOfRGB(117,117,117),Graphics.GetColorOfRGB(228,227,225),Graphics.GetColorOfRGB(170,170,169),Graphics.GetColorOfRGB(254,254,254));
		}

		public int[] DrawCommandButton01(Graphics g,string txt,float x,float y,float w,float h,int edge_color1,int edge_color2,int edge_color3,int edge_color4,int color) {
			// Draws four nested outlines. The gradient from edge_color3 to color, or a flat color
			// on weak devices, is drawn afterwards over the area the fourth outline bounds.
			DrawRect(g,x,y,w - 1,h - 1,edge_color1);
			DrawRect(g,x + 1,y + 1,w - 3,h - 3,edge_color2);
			DrawRect(g,x + 1,y + 1,w - 4,h - 4,edge_color3);
			DrawRect(g,x + 2,y + 2,w - 5,h - 5,edge_color4);
			if(!IsWeakDrawDevice()) {
				DrawGradation(g,x + 2,y + 2,w - 5,h - 5,edge_color3,color,0.0f);
			} else {
				g.SetColor(color);
				g.FillRect(x + 2,y + 2,w - 5,h - 5);
			}
			if(txt != null) {
				// The text is drawn black inside a 2-pixel inset, with the flags 0 and 34 passed
				// as they stand. A null txt skips only the text; the rect is still recorded.
				TextLayout.Draw(g,txt,x + 2,y + 2,w - 4,h - 4,Graphics.GetColorOfRGB(0,0,0),0,34);
			}
			AppData._srect[AppData._srectIndex][0] = (int)(x);
			AppData._srect[AppData._srectIndex][1] = (int)(y);
			AppData._srect[AppData._srectIndex][2] = (int)(w);
			AppData._srect[AppData._srectIndex][3] = (int)(h);
			int[] result = AppData._srect[AppData._srectIndex];
			AppData._srectIndex = (AppData._srectIndex + 1) % AppData._srect.Length;
			return result;
		}

		/// <summary>
		/// Three outlines only, and the gradient runs from top_color to bottom_color. The text box
		/// here is w-2 by h-2, larger than the w-4 by h-4 box the other buttons use.
		/// </summary>
		public int[] DrawCommandButton01a(Graphics g,string txt,float x,float y,float w,float h,int edge_color1,int edge_color2,int edge_color3,int top_color,int bottom_color) {
			DrawRect(g,x,y,w - 1,h - 1,edge_color1);
			DrawRect(g,x + 1,y + 1,w - 3,h - 3,edge_color2);
			DrawRect(g,x + 1,y + 1,w - 4,h - 4,edge_color3);
			if(!IsWeakDrawDevice()) {
				DrawGradation(g,x + 2,y + 2,w - 5,h - 5,top_color,bottom_color,0.0f);
			} else {
				g.SetColor(bottom_color);
				g.FillRect(x + 2,y + 2,w - 5,h - 5);
			}
			if(txt != null) {
				TextLayout.Draw(g,txt,x + 2,y + 2,w - 2,h - 2,Graphics.GetColorOfRGB(0,0,0),0,34);
			}
			AppData._srect[AppData._srectIndex][0] = (int)(x);
			AppData._srect[AppData._srectIndex][1] = (int)(y);
			AppData._srect[AppData._srectIndex][2] = (int)(w);
			AppData._srect[AppData._srectIndex][3] = (int)(h);
			int[] result = AppData._srect[AppData._srectIndex];
			AppData._srectIndex = (AppData._srectIndex + 1) % AppData._srect.Length;
			return result;
		}

		public int[] DrawCommandButton02(Graphics g,string txt,float x,float y,float w,float h,int edge_color,int side_color,int center_color) {
			this.DrawBox(g,x,y,w,h,edge_color);
			this.DrawBox(g,x + 1,y + 1,w - 2,h - 2,side_color);
			// Two gradients meet in the middle: side to centre, then centre back to side. Example:
			// h=20 puts the first at y+3..y+10 and the second at y+10..y+17.
			DrawGradation(g,x + 1,y + 3,w - 2,h / 2 - 3,side_color,center_color,0.0f);
			DrawGradation(g,x + 1,y + h / 2,w - 2,h / 2 - 3,center_color,side_color,0.0f);
			if(txt != null) {
				TextLayout.Draw(g,txt,x + 2,y + 2,w - 4,h - 4,Graphics.GetColorOfRGB(0,0,0),0,34);
			}
			AppData._srect[AppData._srectIndex][0] = (int)(x);
			AppData._srect[AppData._srectIndex][1] = (int)(y);
			AppData._srect[AppData._srectIndex][2] = (int)(w);
			AppData._srect[AppData._srectIndex][3] = (int)(h);
			int[] result = AppData._srect[AppData._srectIndex];
			AppData._srectIndex = (AppData._srectIndex + 1) % AppData._srect.Length;
			return result;
		}

		public int[] DrawCommandButton05(Graphics g,string txt,float x,float y,float w,float h,int edge_color,int top_color,int bottom_color) {
			this.DrawBox(g,x,y,w,h,edge_color);
			// Each half gets its own colored box, clipped to that half. Example: h=20 clips the
			// top_color box to y+1 with height 7 and the bottom_color box to y+10 with height 9.
			g.PushImageClip(x + 1,y + 1,w - 2,h / 2 - 3);
			this.DrawBox(g,x + 1,y + 1,w - 2,h - 2,top_color);
			g.PopImageClip();
			g.PushImageClip(x + 1,y + h / 2,w - 2,h / 2 - 1);
			this.DrawBox(g,x + 1,y + 1,w - 2,h - 2,bottom_color);
			g.PopImageClip();
			// The gradient is drawn over both clipped boxes and covers y+3 up to y+h-2.
			DrawGradation(g,x + 1,y + 3,w - 2,h - 5,top_color,bottom_color,0.0f);
			if(txt != null) {
				TextLayout.Draw(g,txt,x + 2,y + 2,w - 4,h - 4,Graphics.GetColorOfRGB(0,0,0),0,34);
			}
			AppData._srect[AppData._srectIndex][0] = (int)(x);
			AppData._srect[AppData._srectIndex][1] = (int)(y);
			AppData._srect[AppData._srectIndex][2] = (int)(w);
			AppData._srect[AppData._srectIndex][3] = (int)(h);
			int[] result = AppData._srect[AppData._srectIndex];
			AppData._srectIndex = (AppData._srectIndex + 1) % AppData._srect.Length;
			return result;
		}

		public int[] DrawCommandButton03(Graphics g,string txt,float x,float y,float w,float h,int color1,int color2,int color3,int color4,int color5,int color6) {
			DrawRect(g,x,y,w - 1,h - 1,color1);
			DrawRect(g,x + 1,y + 1,w - 3,h - 3,color2);
			DrawRect(g,x + 2,y + 2,w - 5,h - 5,color3);
			// Solid color4 fills the whole inside. Only the lower half then gets the color5 to
			// color6 gradient, so the upper half stays flat.
			FillRect(g,x + 3,y + 3,w - 6,h - 6,color4);
			if(!IsWeakDrawDevice()) {
				DrawGradation(g,x + 3,y + h / 2,w - 6,h / 2 - 3,color5,color6,0.0f);
			} else {
				g.SetColor(color6);
				g.FillRect(x + 3,y + h / 2,w - 6,h / 2 - 3);
			}
			if(txt != null) {
				TextLayout.Draw(g,txt,x + 2,y + 2,w - 4,h - 4,Graphics.GetColorOfRGB(0,0,0),0,34);
			}
			AppData._srect[AppData._srectIndex][0] = (int)(x);
			AppData._srect[AppData._srectIndex][1] = (int)(y);
			AppData._srect[AppData._srectIndex][2] = (int)(w);
			AppData._srect[AppData._srectIndex][3] = (int)(h);
			int[] result = AppData._srect[AppData._srectIndex];
			AppData._srectIndex = (AppData._srectIndex + 1) % AppData._srect.Length;
			return result;
		}

		public int[] DrawCommandButton04(Graphics g,string txt,float x,float y,float w,float h,int edge_color,int color,int color_from,int color_to) {
			this.DrawBox(g,x,y,w,h,edge_color);
			this.DrawBox(g,x + 1,y + 1,w - 2,h - 2,color);
			// Uses DrawGradationH instead of DrawGradation and has no weak-device fallback.
			DrawGradationH(g,x + 3,y + 3,w - 6,h - 6,color_from,color_to,0.0f);
			if(txt != null) {
				TextLayout.Draw(g,txt,x + 2,y + 2,w - 4,h - 4,Graphics.GetColorOfRGB(0,0,0),0,34);
			}
			AppData._srect[AppData._srectIndex][0] = (int)(x);
			AppData._srect[AppData._srectIndex][1] = (int)(y);
			AppData._srect[AppData._srectIndex][2] = (int)(w);
			AppData._srect[AppData._srectIndex][3] = (int)(h);
			int[] result = AppData._srect[AppData._srectIndex];
			AppData._srectIndex = (AppData._srectIndex + 1) % AppData._srect.Length;
			return result;
		}

		/// <summary>
		/// Window back from seb[101] pieces, but every piece reads from img[imgId] instead of the
		/// sprite's own image index, so the same layout can draw with a different image. No bottom
		/// corners or bottom edge are drawn.
		/// </summary>
		public int[] DrawWindowBack00(Graphics g,int x,int y,int width,int height,int imgId) {
			int left=x;
			int right=x + width;
			int top=y;
			int bottom=y + height;
			int spanW=right - left;
			int spanH=bottom - top;
			int[] sprite=this.resInterface_.seb[101].GetSprite(0,0);
			int topLeftW=sprite[4];
			int topLeftH=sprite[5];
			sprite=this.resInterface_.seb[101].GetSprite(2,0);
			int topRightW=sprite[4];
			int topRightH=sprite[5];
			sprite=this.resInterface_.seb[101].GetSprite(8,0);
			// The body (frame 8) is stretched to an inset of 3 with height height+3, so it reaches
			// y+height+6, below the rect that is returned.
			g.DrawScaledImage(this.resInterface_.img[imgId],(float)(left + 3),(float)(top + 3),(float)(spanW - 6),(float)(height + 3),sprite[2],sprite[3],sprite[4],sprite[5]);
			sprite=this.resInterface_.seb[101].GetSprite(0,0);
			// Flips the corner when its [9] flag is set, then resets the mode to 0 so later draws
			// are unaffected.
			if(sprite[9] != 0) {
				g.SetFlipMode(2);
			}
			g.DrawImage(this.resInterface_.img[imgId],(float)(left + sprite[6]),(float)(top + sprite[7]),sprite[2],sprite[3],sprite[4],sprite[5]);
			if(sprite[9] != 0) {
				g.SetFlipMode(0);
			}
			sprite=this.resInterface_.seb[101].GetSprite(1,0);
			// The top edge is tiled at its native size between the corners, not stretched.
			this.DrawSebRepeat2(g,left + topLeftW,top,this.resInterface_.seb[101],1,spanW - topLeftW - topRightW,sprite[5],imgId);
			sprite=this.resInterface_.seb[101].GetSprite(2,0);
			if(sprite[9] != 0) {
				g.SetFlipMode(2);
			}
			g.DrawImage(this.resInterface_.img[imgId],(float)(right - topRightW + sprite[6]),(float)(top + sprite[7]),sprite[2],sprite[3],sprite[4],sprite[5]);
			if(sprite[9] != 0) {
				g.SetFlipMode(0);
			}
			sprite=this.resInterface_.seb[101].GetSprite(3,0);
			// The side edges are stretched from below the top corners down to the bottom, using
			// each corner's own height.
			g.DrawScaledImage(this.resInterface_.img[imgId],(float)(left),(float)(top + topLeftH),(float)(sprite[4]),(spanH - topLeftH),sprite[2],sprite[3],sprite[4],sprite[5]);
			sprite=this.resInterface_.seb[101].GetSprite(4,0);
			g.DrawScaledImage(this.resInterface_.img[imgId],(float)(right - topRightW),(float)(top + topLeftH),(float)(sprite[4]),(float)(spanH - topRightH),sprite[2],sprite[3],sprite[4],sprite[5]);
			AppData._srect[AppData._srectIndex][0] = x;
			AppData._srect[AppData._srectIndex][1] = y;
			AppData._srect[AppData._srectIndex][2] = width;
			AppData._srect[AppData._srectIndex][3] = height;
			int[] result = AppData._srect[AppData._srectIndex];
			AppData._srectIndex = (AppData._srectIndex + 1) % AppData._srect.Length;
			return result;
		}

		/// <summary>
		/// Tiles every layer of one seb frame across a width by height area, stepping by the
		/// frame's bounding-rect size. Images come from the seb's manager at imgId, not from each
		/// sprite's image index.
		/// </summary>
		public void DrawSebRepeat2(Graphics g,int x,int y,Seb seb,int frame,int width,int height,int imgId) {
			short[] boundingRect=seb.GetBoundingRect(frame);
			// A value of -1 means the size of exactly one tile.
			if(width == -1) {
				width = boundingRect[2];
			}
			if(height == -1) {
				height = boundingRect[3];
			}
			// The clip cuts off the last partial tile. It must be balanced by the PopImageClip at
			// the end.
			g.PushImageClip(x,y,width,height);
			ResourceManager manager=seb.GetManager();
			// Example: width 50 with a 16-pixel tile draws at px = x, x+16, x+32 and x+48, and the
			// last tile is clipped to 2 pixels.
			for(int px=x; px < x + width; px = px + (int)boundingRect[2]) {
				for(int py=y; py < y + height; py = py + (int)boundingRect[3]) {
					foreach(int[] spr in seb.GetSprites(frame)) {
						// Flag [8] selects flip mode 1 and flag [9] selects mode 2. The mode is
						// reset to 0 after each sprite so the next layer starts unflipped.
						if(spr[8] != 0) {
							g.SetFlipMode(1);
						}
						if(spr[9] != 0) {
							g.SetFlipMode(2);
						}
						int srcX=spr[2];
						int srcY=spr[3];
						int srcW=spr[4];
						int srcH=spr[5];
						g.DrawImage(manager.img[imgId],px + spr[6],py + spr[7],srcX,srcY,srcW,srcH);
						if(spr[8] != 0) {
							g.SetFlipMode(0);
						}
						if(spr[9] != 0) {
							g.SetFlipMode(0);
						}
					}
				}
			}
			g.PopImageClip();
		}

		/// <summary>
		/// Three-slice horizontal strip from seb[102]: the left and right caps are drawn at native
		/// size, and the middle is stretched to spanW-6 by spanH. The fixed 3-pixel offsets assume
		/// caps 3 pixels wide.
		/// </summary>
		public int[] DrawWindowBack01(Graphics g,int x,int y,int width,int height,int imgId) {
			int left=x;
			int right=x + width;
			int top=y;
			int bottom=y + height;
			int spanW=right - left;
			int spanH=bottom - top;
			int[] sprite=this.resInterface_.seb[102].GetSprite(0,0);
			if(sprite[9] != 0) {
				g.SetFlipMode(2);
			}
			g.DrawImage(this.resInterface_.img[imgId],(float)(left),(float)(top),sprite[2],sprite[3],sprite[4],sprite[5]);
			if(sprite[9] != 0) {
				g.SetFlipMode(0);
			}
			sprite=this.resInterface_.seb[102].GetSprite(1,0);
			g.DrawScaledImage(this.resInterface_.img[imgId],(float)(left + 3),(float)(y),(float)(spanW - 6),(float)(spanH),sprite[2],sprite[3],sprite[4],sprite[5]);
			sprite=this.resInterface_.seb[102].GetSprite(2,0);
			if(sprite[9] != 0) {
				g.SetFlipMode(2);
			}
			// The right cap is placed at left + spanW - 3, where the stretched middle ends.
			g.DrawImage(this.resInterface_.img[imgId],(float)(left + spanW - 3),(float)(top),sprite[2],sprite[3],sprite[4],sprite[5]);
			if(sprite[9] != 0) {
				g.SetFlipMode(0);
			}
			AppData._srect[AppData._srectIndex][0] = x;
			AppData._srect[AppData._srectIndex][1] = y;
			AppData._srect[AppData._srectIndex][2] = width;
			AppData._srect[AppData._srectIndex][3] = height;
			int[] result = AppData._srect[AppData._srectIndex];
			AppData._srectIndex = (AppData._srectIndex + 1) % AppData._srect.Length;
			return result;
		}
	}
}
