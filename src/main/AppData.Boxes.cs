/*
 * Drawing helpers for the shared AppData instance: framed and filled boxes, vertical and
 * horizontal colour gradients, proportional gauge bars, the top status bar, and town-building
 * totals. Nested outlines are built by repeated DrawBox or DrawRect calls, each inset by one pixel
 * per side. IsWeakDrawDevice switches several helpers to flat fills, or to wider gradient bands.
 * Some helpers return a new int[]{x,y,w,h}. Others return a slot of the preallocated _srect ring
 * and advance _srectIndex, so a caller that keeps that array sees it overwritten after
 * _srect.Length more such calls.
 */
using kairo.unity.ui;
using kairo.unity.native;
using kairo.unity.surface;
using kairo.unity.util;
using data;
using game;

namespace main {

public partial class AppData : SaveRecorder {

/// <summary>
/// Draws a single outline and returns a new array holding the inputs unchanged.
/// </summary>
public int[] DrawBoxCaption1(Graphics g,int x,int y,int w,int h,int color1) {
	DrawBox(g,x,y,w,h,color1);

	return new int[]{ x,y,w,h };
}


/// <summary>
/// Four nested outlines alternating color1 and color2, each one pixel further in per side; with
/// w=20 the widths are 20, 18, 16, 14.
/// </summary>
public int[] DrawBoxCaption3(Graphics g,int x,int y,int w,int h,
					  int color1,int color2) {
	DrawBox(g,x,y,w,h,color1);
	DrawBox(g,x+1,y+1,w-2,h-2,color2);
	DrawBox(g,x+2,y+2,w-4,h-4,color1);
	DrawBox(g,x+3,y+3,w-6,h-6,color2);

	return new int[]{x,y,w,h};
}


/// <summary>
/// Draws two outlines, the second inset two pixels per side, so this method draws nothing at offset
/// 1.
/// </summary>
public int[] DrawBoxCaption4(Graphics g,int x,int y,int w,int h,
					  int color1,int color2) {
	DrawBox(g,x,y,w,h,color1);
	DrawBox(g,x+2,y+2,w-4,h-4,color2);

	return new int[]{x,y,w,h};
}


/// <summary>
/// Two outlines, then a vertical gradient inset three pixels per side; the float rectangle is
/// truncated by the int casts in the returned array.
/// </summary>
public int[] DrawBackBox(Graphics g,float x,float y,
				 float w,float h,
				 int edge_color1,int edge_color2,
				 int color_top,int color_bottom) {
	DrawBox(g,x,y,w,h,edge_color1);
	DrawBox(g,x+1,y+1,w-2,h-2,edge_color2);
	DrawGradation(g,x+3,y+3,w-6,h-6,color_top,color_bottom);
	return new int[]{(int)x,(int)y,(int)w,(int)h};
}


/// <summary>
/// Same drawing steps as DrawBackBox.
/// </summary>
public int[] DrawEquipBack(Graphics g,float x,float y,
					float w,float h,
					int edge_color1,int edge_color2,
					int color_top,int color_bottom) {
	DrawBox(g,x,y,w,h,edge_color1);
	DrawBox(g,x+1,y+1,w-2,h-2,edge_color2);
	DrawGradation(g,x+3,y+3,w-6,h-6,color_top,color_bottom);
	return new int[]{(int)x,(int)y,(int)w,(int)h};
}


public int[] FillCaption(Graphics g,int x,int y,int w,int h,int color) {
	FillRect(g,x,y,w,h,color);
	return new int[]{x,y,w,h};
}


/// <summary>
/// The outline is drawn with w-1 and h-1, and the flat fill is inset one pixel with w-2 and h-2.
/// </summary>
public int[] FillCaption2(Graphics g,
				  float x,float y,
				  float w,float h,
				  int color1,int color2) {
	DrawRect(g,x,y,w-1,h-1,color1);
	FillRect(g,x+1,y+1,w-2,h-2,color2);

	return new int[]{(int)x,(int)y,(int)w,(int)h};
}


/// <summary>
/// Each inner outline shrinks by two more in size; the fill starts at offset 2.
/// </summary>
public int[] FillCaption3(Graphics g,int x,int y,int w,int h,
				  int color1,int color2,int color3) {
	DrawRect(g,x,y,w-1,h-1,color1);
	DrawRect(g,x+1,y+1,w-3,h-3,color2);
	FillRect(g,x+2,y+2,w-4,h-4,color3);

	return new int[]{x,y,w,h};
}


public int[] FillCaption4(Graphics g,int x,int y,int w,int h,
				  int color1,int color2,int color3,int color4) {
	DrawRect(g,x,y,w-1,h-1,color1);
	DrawRect(g,x+1,y+1,w-3,h-3,color2);
	DrawRect(g,x+2,y+2,w-5,h-5,color3);
	FillRect(g,x+3,y+3,w-6,h-6,color4);

	return new int[]{x,y,w,h};
}


/// <summary>
/// Uses fixed blue and white line colours and an edging of -80.
/// </summary>
public int[] DrawGradationBox(Graphics g,float x,float y,
					   float w,float h,
					   int topColor,int bottomColor) {
	return DrawGradationBox(g,x,y,w,h,
				Graphics.GetColorOfRGB(108,151,248),
				Graphics.GetColorOfRGB(255,255,255),
				topColor,bottomColor,-80);
}


public int[] DrawGradationBox(Graphics g,float x,float y,
				   float w,float h,
				   int lineColor1,int lineColor2,
				   int topColor,int bottomColor,
				   float edging) {
	DrawRect(g,x,y,w-1,h-1,lineColor1);
	DrawRect(g,x+1,y+1,w-3,h-3,lineColor2);
	// On weak devices the gradient is replaced by one flat fill in bottomColor.
	if( !AppData.IsWeakDrawDevice() ) {
		DrawGradation(g,x+2,y+2,w-4,h-4,topColor,bottomColor,edging);
	} else {
		g.SetColor(bottomColor);
		g.FillRect(x+2,y+2,w-4,h-4);
	}

	return new int[]{(int)x,(int)y,(int)w,(int)h};
}


public int[] DrawGradationBoxH(Graphics g,float x,float y,
					   float w,float h,
					   int topColor,int bottomColor) {
	return DrawGradationBoxH(g,x,y,w,h,
				Graphics.GetColorOfRGB(108,151,248),
				Graphics.GetColorOfRGB(255,255,255),
				topColor,bottomColor,-80);
}


/// <summary>
/// Has no weak-device branch of its own; DrawGradationH widens its strips instead.
/// </summary>
public int[] DrawGradationBoxH(Graphics g,float x,float y,
				   float w,float h,
				   int lineColor1,int lineColor2,
				   int topColor,int bottomColor,
				   float edging) {
	DrawRect(g,x,y,w-1,h-1,lineColor1);
	DrawRect(g,x+1,y+1,w-3,h-3,lineColor2);
	DrawGradationH(g,x+2,y+2,w-4,h-4,topColor,bottomColor,edging);

	return new int[]{(int)x,(int)y,(int)w,(int)h};
}


public int[] DrawBoxCaption(Graphics g,int x,int y,int w,int h,int color1) {
	DrawBox(g,x,y,w,h,color1);

	return new int[]{x,y,w,h};
}


public int[] DrawBoxCaption2(Graphics g,int x,int y,int w,int h,
					  int color1,int color2) {
	DrawBox(g,x,y,w,h,color1);
	DrawBox(g,x+1,y+1,w-2,h-2,color2);

	return new int[]{x,y,w,h};
}


/// <summary>
/// Gradient with an edging of 0.
/// </summary>
public static void DrawGradation(Graphics g,float x,float y,
					  float w,float h,
					  int topColor,int bottomColor) {
	DrawGradation(g,x,y,w,h,topColor,bottomColor,0);
}

/// <summary>
/// True if the plugin reports a weak device, or if a save is loaded and its ints[10] is 0; with no
/// save only the plugin decides.
/// </summary>
public static bool IsWeakDrawDevice() {
    AppData app = AppData.GetInstance();
    if( KairoPlugin.IsWeakDrawDevice() ) return true;
    if( app.save_ != null && app.save_.ints[10] == 0 ) return true;
    return false;
}

/// <summary>
/// Fills horizontal bands aw pixels tall, 4 or 6 on weak devices, top to bottom. Each band gets one
/// colour from Graph.Easing, applied per channel to 0xRRGGBB components, using the band's top
/// offset within h. Returns at once when w or h is not positive.
/// </summary>
public static void DrawGradation(Graphics g,float x,float y,
					  float w,float h,
					  int topColor,int bottomColor,
					  float edging) {
	if( w <= 0 || h <= 0 ) return;

	float ox = x;
	float oy = y;
	float fy = 0;

	int topR = (topColor >> 16)&0xff;
	int topG = (topColor >>  8)&0xff;
	int topB = (topColor >>  0)&0xff;
	int bottomR = (bottomColor >> 16)&0xff;
	int bottomG = (bottomColor >>  8)&0xff;
	int bottomB = (bottomColor >>  0)&0xff;

	int aw = 4;
	
	if( AppData.IsWeakDrawDevice() ) {
		aw = 6;
	}

	float sx = ox;
	float sy = oy;
	float ey = oy+h;

	// Colour for the first band, at offset 0.
	double r = kairo.unity.graph.Graph.Easing(topR,bottomR,h,sy-oy,edging);
	double g1 = kairo.unity.graph.Graph.Easing(topG,bottomG,h,sy-oy,edging);
	double b = kairo.unity.graph.Graph.Easing(topB,bottomB,h,sy-oy,edging);

	// The last band is clipped to what remains: h=10 with aw=4 gives bands at offsets 0, 4, 8 with
	// heights 4, 4, 2.
	while( sy < ey ) {
		g.SetColor(Graphics.GetColorOfRGB((int)r,(int)g1,(int)b));
		float p = 0f;
		if( sy == oy && fy%aw != 0 ) {
			p = fy%aw;
		} else if( sy+aw > ey ) {
			p = ey-sy;
		} else {
			p = aw;
		}
		g.FillRect(sx,sy,w,p);

		sy+=p;

		// Recomputed for the next band's top offset, so a band shows the colour of its top edge.
		r = kairo.unity.graph.Graph.Easing(topR,bottomR,h,sy-oy,edging);
		g1 = kairo.unity.graph.Graph.Easing(topG,bottomG,h,sy-oy,edging);
		b = kairo.unity.graph.Graph.Easing(topB,bottomB,h,sy-oy,edging);
	}
}


/// <summary>
/// Works like DrawGradation, but with vertical strips across the width, 6 pixels or 12 on weak
/// devices; w=15 with aw=6 gives strips of 6, 6 and 3.
/// </summary>
public static void DrawGradationH(Graphics g,float x,float y,
					   float w,float h,
					   int topColor,int bottomColor,
					   float edging) {
	if( w <= 0 || h <= 0 ) return;

	float ox = x;
	float oy = y;
	float fx = 0;
	float fy = 0;

	int topR = (topColor >> 16)&0xff;
	int topG = (topColor >>  8)&0xff;
	int topB = (topColor >>  0)&0xff;
	int bottomR = (bottomColor >> 16)&0xff;
	int bottomG = (bottomColor >>  8)&0xff;
	int bottomB = (bottomColor >>  0)&0xff;

	int aw = 6;
	
	if( AppData.IsWeakDrawDevice() ) {
		aw = 12;
	}
                              
	float sx = ox;
	float sy = oy;
	float ex = ox+w;

	double r = kairo.unity.graph.Graph.Easing(topR,bottomR,h,sx-ox,edging);
	double g1 = kairo.unity.graph.Graph.Easing(topG,bottomG,h,sx-ox,edging);
	double b = kairo.unity.graph.Graph.Easing(topB,bottomB,h,sx-ox,edging);

	while( sx < ex ) {
		g.SetColor(Graphics.GetColorOfRGB((int)r,(int)g1,(int)b));
		float p = 0;
		if( sx == ox && fx%aw != 0 ) {
			p = fy%aw;
		} else if( sx+aw > ex ) {
			p = ex-sx;
		} else {
			p = aw;
		}
		g.FillRect(sx,sy,p,h);

		sx+=p;

		// Inside the loop the easing spans w, the horizontal extent.
		r = kairo.unity.graph.Graph.Easing(topR,bottomR,w,sx-ox,edging);
		g1 = kairo.unity.graph.Graph.Easing(topG,bottomG,w,sx-ox,edging);
		b = kairo.unity.graph.Graph.Easing(topB,bottomB,w,sx-ox,edging);
	}
}


/// <summary>
/// Full game width, starting at x=0, drawn for the current top form.
/// </summary>
public void DrawTopInfo(Graphics g) {
	DrawTopInfo(g,0,surface.GameView.GetInstance().GetGameWidth());
}


public void DrawTopInfo(Graphics g,int left,int width) {
	DrawTopInfo(g,left,width,form.FormManager.GetInstance().GetTopForm());
}

/// <summary>
/// The blink counter advances only when the given form is the top form. The modulo wraps it to 0
/// just before int.MaxValue, so it never overflows.
/// </summary>
public void DrawTopInfo(Graphics g,int left,int width,kairo.unity.form.FormBase form) {
	if( form != null && IsTopForm(form) ) {
		_draw_top_frame = (_draw_top_frame + 1) % int.MaxValue;
	}
	
    // The right edge; right-side items are positioned by subtracting from it.
    int width_right = left + width;

	// 外枠描画
	resInterface_.seb[100].DrawFrame( g, left, 0, resInterface_.img, 0, -1 );
	resInterface_.seb[100].DrawFrame( g, width_right, 0, resInterface_.img, 1, -1 );
	
	// シーンの選択によって部分描画を行う
	bool draw = false;
	// Only the outer frame is drawn unless some open form has id 2.
	for( int i=0; i < global::form.FormManager.GetInstance().GetFormsNum(); i++ ) {
		kairo.unity.form.FormBase f = global::form.FormManager.GetInstance().GetForm( i );
		if( f.GetId() == 2 ) {
			draw = true;
			break;
		}
	}
	if( !draw ) {
		return;
	}
	
	int lx = 0;
	int ty = 0;
	int ty2 = 0;

	// Small offsets to the stamina block, applied only when IsTC() is true.
	if( IsTC() ) {
		lx = -1;
		ty = -2;
		ty2 = 1;
	}

	// ランク
	int restarea_left_diff = 0;
	// Shifts left items by a scaled half of safearea[0]; for example 90 gives 90/2*100/150 = 30,
	// using integer steps.
	int[] safearea = KairoPlugin.GetSafeArea(true);
	if( safearea != null ) {
		restarea_left_diff = safearea[0] / 2 * 100 / 150;
	}
	resCom_.seb[90].DrawFrame( g, left+restarea_left_diff+2, 2, resCom_.img, 0, -1 );
	
	// 経験値
	this.DrawFillGaugeBar( g,
						  left+2,
						  12+lx,
						  69,
						  2,
						  GetExp(),
						  GetNextExp(),
						  Graphics.GetColorOfRGB(0x84,0xff,0xd6),
						  Graphics.GetColorOfRGB(0x11,0x37,0x39) );
                          	
	// レベル
    int[] gaugeLevelFrame = resCom_.seb[90].GetSprite(0, 0);
    // The level number moves right by the frame width minus 19; a width of 30 places it at
    // left+diff+51.
    int gaugeLevelFrameWidth = gaugeLevelFrame[4];
    int gaugeTitleYoku = gaugeLevelFrameWidth - 19;
	DrawNumImage( g,
						   21,
						   "",
						   GetRank(),
						   "",
						   left+restarea_left_diff+40+gaugeTitleYoku,
						   1,
						   0,
						   4 );
	// スタミナ
	resCom_.seb[91].DrawFrame( g, left+2, 15+ty, resCom_.img, 0, -1 );

    // The second count is taken modulo 3600, so only the part below one hour is shown.
    DrawTimeImage( g, staminaSecond_.Get()%(60*60), left+2, 21+ty2, 1, 14 );

	// ゲージ
	for( int i=0; i < GetStaminaMax(); i++ ) {
		// Frame 0 marks a filled pip and 1 an empty one. Frame 2 replaces both while stamina is
		// off. Pips are spaced 12 pixels apart, with 2 more in English.
		int frame = 1;
		if( i < GetStamina() ) {
			frame = 0;
		}
		if( IsStaminaOff() ) {
			frame = 2;
		}
		resCom_.seb[38].DrawFrame( g,
								  left+28+i*12+(kairo.unity.util.Language.English()?2:0),
								  14,
								  resCom_.img,
								  frame,
								  -1 );
	}

	// 定額課金ボーナスアイコン
	if( IsSubscriptionBonus() ) {
        // Icon placed 90 pixels left of the right edge.
        resCom_.seb[69].DrawFrame( g, width_right - 92 + 2, 2, resCom_.img, 0, -1 );
	}

	// コイン
    gaugeTitleYoku = DrawNumImage(g, 4, "", GetMoney(), "", width_right-restarea_left_diff-2, 3, 0, 4);
    resCom_.seb[92].DrawFrame( g, gaugeTitleYoku - 18, 1, resCom_.img, 0, -1 );

	// 肉＞現在の所持数を赤表示に
    if ( GetMoney() >= GetMoneyMax() && _draw_top_frame / 10 % 2 == 0 ) {
        resCom_.seb[121].DrawFrame( g, gaugeTitleYoku - 18 - 1, 3, resCom_.img, 0, -1 );
    }

	// メダル
    gaugeTitleYoku = DrawNumImage( g, 15, "", GetMedal(), "", width_right-2, 18, 0, 4);
    resCom_.seb[93].DrawFrame( g, gaugeTitleYoku-17, 15, resCom_.img, 0, -1 );

	// 研究ポイント
    gaugeTitleYoku = DrawNumImage( g, 15, "", GetResearchPoint(), "", width_right-2 - 52, 18, 0, 4);
    resCom_.seb[50].DrawFrame( g, gaugeTitleYoku-17, 15, resCom_.img, 0, -1 );

	// 研究＞現在の所持数を赤表示に
    if ( GetResearchPoint() >= GetResearchPointMax() && _draw_top_frame / 10 % 2 == 0 ) {
        resCom_.seb[121].DrawFrame( g, gaugeTitleYoku - 17, 21, resCom_.img, 0, -1 );
    }

	// Debug builds add a touch area over the left frame sprite and a label while linear filtering
	// is enabled.
	if( kairo.common.cfg.Config.DEBUG ) {
		int[] p = resInterface_.seb[100].GetSprite(0,0);
		surface.GameView.AddTouch( g,38,left,0,p[4],p[5],0,
				 TouchOption.Create( 8 ) );

		if( Canvas.GetInstance().IsLinearFilterEnable() ) {
			g.SetColor( COLOR_RED );
			g.DrawString( kairo.unity.util.Language.LT( "線形補完", "" ), surface.GameView.GetInstance().GetGameWidth()/2, 0, 2 );
		}
	}
}


/// <summary>
/// Element 3 of the bounding rect is taken as the height, element 2 as the width of frame 0 or 1.
/// </summary>
public int  GetTopBarHeight() {
    return resInterface_.seb[100].GetBoundingRect()[3];
}


public int  GetTopBarWidthLeft() {
    return resInterface_.seb[100].GetBoundingRect(0)[2];
}


public int  GetTopBarWidthRight() {
    return resInterface_.seb[100].GetBoundingRect(1)[2];
}


/// <summary>
/// Fills the edge colour, then the background inset one pixel, then the bar. Its length is
/// val*(w-2)/max: val=30, max=100, w=52 gives 15. A zero max throws DivideByZeroException, and a
/// val above max draws past the inner area.
/// </summary>
public int[] DrawFillGaugeBar(Graphics g,int x,int y,int w,int h,
						long val,long max,
						int edge_color,int color,int back_color) {
	g.SetColor(edge_color);
	g.FillRect(x,y,w,h);
	g.SetColor(back_color);
	g.FillRect(x+1,y+1,w-2,h-2);

	long nw = (val*(w-2))/max; 
	g.SetColor(color);
	g.FillRect(x+1,y+1,nw,h-2);
    
	_srect[_srectIndex][0] = x;
	_srect[_srectIndex][1] = y;
	_srect[_srectIndex][2] = w;
	_srect[_srectIndex][3] = h;
	int[] r = _srect[_srectIndex];
	_srectIndex = (_srectIndex+1)%_srect.Length;
	return r;
}


/// <summary>
/// Without a border the bar spans the full width: nw = val*w/max, for example 3*60/4 = 45.
/// </summary>
private void DrawFillGaugeBar(Graphics g,int x,int y,int w,int h,
					 int val,int max,
					 int color,int back_color) {
	int nw = (val*w)/max;
	g.SetColor(back_color);
	g.FillRect(x,y,w,h);
	g.SetColor(color);
	g.FillRect(x,y,nw,h);
}


/// <summary>
/// color1 draws a one-pixel top line and color2 the body below it, h-2 tall, leaving the bottom row
/// in back_color.
/// </summary>
private void DrawFillGaugeBar2(Graphics g,int x,int y,int w,int h,
					 int val,int max,
					 int color1,int color2,int back_color) {
	int nw = (val*w)/max;
	g.SetColor(back_color);
	g.FillRect(x,y,w,h);
	g.SetColor(color1);
	g.FillRect(x,y,nw,1);
	g.SetColor(color2);
	g.FillRect(x,y+1,nw,h-2);
}


/// <summary>
/// Same layout as the long DrawFillGaugeBar, but the bar is a vertical gradient. A zero-length bar
/// draws nothing, because DrawGradation returns on non-positive width.
/// </summary>
public int[] DrawFillGaugeBarGradation(Graphics g,int x,int y,int w,int h,
						long val,long max,
						int edge_color,int color_top,int color_bottom,int back_color) {
	g.SetColor(edge_color);
	g.FillRect(x,y,w,h);
	g.SetColor(back_color);
	g.FillRect(x+1,y+1,w-2,h-2);

	long nw = (val*(w-2))/max;
	DrawGradation(g,x+1,y+1,nw,h-2,color_top,color_bottom);
    
	_srect[_srectIndex][0] = x;
	_srect[_srectIndex][1] = y;
	_srect[_srectIndex][2] = w;
	_srect[_srectIndex][3] = h;
	int[] r = _srect[_srectIndex];
	_srectIndex = (_srectIndex+1)%_srect.Length;
	return r;
}


/// <summary>
/// Three-part button: part 0 at the left, part 2 at the right, and part 1 scaled to fill the space
/// between. Element 4 of each part is used as its width. The middle height comes from s[1][5], so h
/// only appears in the returned rect.
/// </summary>
public int[] AddCommandButton00(Graphics g,float x,float y,float w,float h,int frame) {
	int[][] s = resInterface_.seb[6].GetSprites(frame);

	resInterface_.seb[6].DrawFrame(g,x,y,resInterface_.img,frame,0);

	DrawSebScale(g,
				   x+s[0][4],y,
				   w-s[0][4]-s[2][4],s[1][5],
				   resInterface_.seb[6],
				   frame,
				   1,
				   s[1][2],s[1][3],
				   s[1][4],s[1][5]);

	resInterface_.seb[6].DrawFrame(g,x+w-s[2][4],y,resInterface_.img,frame,2);

    _srect[_srectIndex][0] = (int)x;
    _srect[_srectIndex][1] = (int)y;
    _srect[_srectIndex][2] = (int)w;
    _srect[_srectIndex][3] = (int)h;
    int[] rect = _srect[_srectIndex];
    _srectIndex = (_srectIndex + 1) % _srect.Length;
    return rect;
}


/// <summary>
/// Panel frame 0 with the time drawn inside it.
/// </summary>
public void DrawTimePanel(Graphics g,int cx,int y,long second) {
    resGame_.seb[44].DrawFrame(g,cx,y,resGame_.img,0,-1);
	DrawTimeImage(g,second,cx+15,y+7,34,24 );
}


/**
 * クエスト選択画面等などで左に表示する。
 */
public void DrawStageTime(Graphics g,int left) {
    // The box matches frame 0 of the top-bar sprite. The render mode is set for the background
    // only, then set back to mode 0 so later drawing does not keep it.
    int w = resInterface_.seb[100].GetBoundingRect(0)[2];
    int h = resInterface_.seb[100].GetBoundingRect(0)[3];

	g.SetRenderMode( 1,200,55 );
    int[] r = FillCaption2(g,left,0,w,h,
						   Graphics.GetColorOfRGB(0x4c,0x4f,0x4c),
						   Graphics.GetColorOfRGB(0x33,0x35,0x31));
	g.SetRenderMode( 0,255,0 );

	// The time and gauge appear only while a stage is current; otherwise only the background is
	// drawn.
	if( currentStage_ != null ) {
		resGame_.seb[44].DrawFrame(g,r[0]+11,r[1]+3,resGame_.img,1,-1);
		DrawTimeImage(g,currentStage_.GetRestSecond(),
					  r[0]+r[2]-15,
					  r[1]+3,
					  4,
					  24);

		resGame_.seb[50].DrawFrame(g,r[0]+7,r[1]+17,resGame_.img,0,-1);
		int kill_num = currentStage_.GetKillNum();
		int rest_num = currentStage_.GetRestNum();
		// When map_ is not -1 the gauge value equals its max, so the bar is drawn full.
		if( currentStage_.map_ != -1 ) {
			rest_num = kill_num;
		}
		DrawFillGaugeBarGradation(g,r[0]+20,r[1]+18,62,10,
							  rest_num,
							  kill_num,
							  Graphics.GetColorOfRGB(0x50,0x50,178),
							  Graphics.GetColorOfRGB(0xf8,173,0x4d),
							  Graphics.GetColorOfRGB(183,0x7b,0x49),
							  Graphics.GetColorOfRGB(0x0d,0x13,0x29));
    }

	if( kairo.common.cfg.Config.DEBUG ) {
		int[] r1 = resInterface_.seb[100].GetSprite(0,0);
		surface.GameView.AddTouch( g,38,left,0,r1[4],r1[5],0,
				 TouchOption.Create( 8 ) );
	}
}

/// <summary>
/// The title is laid out in a 128-pixel box centred on x; a null title draws only the frame.
/// </summary>
public void DrawTitleBar01(Graphics g,int x,int y,string title) {
	int n = 0;
	resInterface_.seb[22].DrawFrame(g,x,y,
								  resInterface_.img,n,-1);

	g.SetColor( COLOR_BLACK );
    if (title != null)
    {
        TextLayout.Draw(g, title, x - 64, y + 6, 128, 12, COLOR_BLACK, 0, 34);
    }
}


/// <summary>
/// x is the horizontal centre. Three translucent copies offset by 3, 2 and 1 pixels form a shadow.
/// The opaque edge goes on top, then the inner fill inset one pixel. The corner radius is half the
/// height. With w=100 and h=20 the text starts at sx+5 and is 90 pixels wide.
/// </summary>
public int[] DrawTitleBox(Graphics g,string title,int x,int y,int w,int h,
					   int edge_color,int color) {
	int sx = x-w/2;

	g.SetColor(edge_color);
	g.SetRenderMode(1,70,185);
	FillArcRect(g,sx+3,y+3,w,h,h/2);
	g.SetRenderMode(1,70,185);
	FillArcRect(g,sx+2,y+2,w,h,h/2);
	g.SetRenderMode(1,70,185);
	FillArcRect(g,sx+1,y+1,w,h,h/2);
	g.SetRenderMode(0,255,0);
	FillArcRect(g,sx,y,w,h,h/2);
	g.SetColor(color);
	FillArcRect(g,sx+1,y+1,w-2,h-2,(h-2)/2);

    if (title != null)
    {
        TextLayout.Draw(g, title, sx + h / 4, y + 3, (w - h / 2), h - 6,COLOR_BLACK, 0, 34);
    }
	_srect[_srectIndex][0] = sx;
	_srect[_srectIndex][1] = y;
	_srect[_srectIndex][2] = w;
	_srect[_srectIndex][3] = h;
	int[] r = _srect[_srectIndex];
	_srectIndex = (_srectIndex+1)%_srect.Length;
	return r;
}


// ビルドパラメーターの総合計を計測
public int  GetBuildParamAll(int p) {
	int value = 0;

	Map m = scene_.GetTownMap();
	for( int i=0; i < m.buildings_.Size(); i++ ) {
		Building b = m.buildings_.ElementAt(i);

		// 空き区画にあるかい
		if( !m.CheckLot(b.xi_,b.yi_) ) {
			continue;
		}

		// 建設中／解体中
		if( b.IsConstructing() || b.be_destruct_ ) {
			continue;
		}

		value += b.GetParam( p );

		if( b.children_ == null ) {
			continue;
		}
		for( int j=0; j < b.children_.Length; j++ ) {
			if( b.children_[j] == null ) {
				continue;
			}
			value += b.children_[j].GetParam( p );
		}
	}

	return value;
}

// ビルドパラメーターの総合計を計測（ボーナス金額）
public long GetBuildBonusMoney() {
	int value = 0;

	Map m = scene_.GetTownMap();
	for( int i=0; i < m.buildings_.Size(); i++ ) {
		Building b = m.buildings_.ElementAt(i);

		// 空き区画にあるかい
		if( !m.CheckLot(b.xi_,b.yi_) ) {
			continue;
		}

		// 建設中／解体中
		if( b.IsConstructing() || b.be_destruct_ ) {
			continue;
		}

		value += b.GetModel().bonusMoney_;
	}

	return value;
}

// ビルドパラメーターの総合計を計測（ボーナス肉）
public long GetBuildBonusNiku() {
	int value = 0;

	Map m = scene_.GetTownMap();
	for( int i=0; i < m.buildings_.Size(); i++ ) {
		Building b = m.buildings_.ElementAt(i);

		// 空き区画にあるかい
		if( !m.CheckLot(b.xi_,b.yi_) ) {
			continue;
		}

		// 建設中／解体中
		if( b.IsConstructing() || b.be_destruct_ ) {
			continue;
		}

		value += b.GetModel().bonusNiku_;
	}

	return value;
}


public int[] DrawBuildBack(Graphics g,int x,int y,int w,int h,bool focus) {
	return DrawBuildBack( g,x,y,w,h,focus,false );
}


public int[] DrawBuildBack(Graphics g,int x,int y,int w,int h,bool focus,
					 bool edge1) {
	// Default edges are a light teal outer colour and a white inner colour.
	return DrawBuildBack( g,x,y,w,h,focus,edge1,Graphics.GetColorOfRGB( 198,0xf2,213 ),COLOR_WHITE );
}


/// <summary>
/// focus chooses a light yellow fill, otherwise a light blue one. Normal devices draw outlines and
/// then a fill inset three pixels. Weak devices use FillRect3, or FillRect2 inset one pixel when
/// edge1 is false. The outer outline appears only if edge1 is set.
/// </summary>
public int[] DrawBuildBack(Graphics g,int x,int y,int w,int h,bool focus,
					 bool edge1,int edge_color,int edge_color2) {
	if( focus ) {
		if( !AppData.IsWeakDrawDevice() ) {
			if( edge1 ) {
				DrawBox(g,x,y,w,h,edge_color);
			}
			DrawBox(g,x+1,y+1,w-2,h-2,edge_color2);
			g.SetColor(Graphics.GetColorOfRGB(0xff,0xff,162));
			g.FillRect(x+3,y+3,w-6,h-6);
		} else if( edge1 ) {
			FillRect3(g,x,y,w,h,
					  edge_color,
					  edge_color2,
					  Graphics.GetColorOfRGB(0xff,0xff,162));
		} else {
			FillRect2(g,x+1,y+1,w-2,h-2,
					  edge_color2,
					  Graphics.GetColorOfRGB(0xff,0xff,162));
		}
	} else {
		if( !AppData.IsWeakDrawDevice() ) {
			if( edge1 ) {
				DrawBox(g,x,y,w,h,edge_color);
			}
			DrawBox(g,x+1,y+1,w-2,h-2,edge_color2);
			g.SetColor(Graphics.GetColorOfRGB(0xac,0xea,0xf8));
			g.FillRect(x+3,y+3,w-6,h-6);
		} else if( edge1 ) {
			FillRect3(g,x,y,w,h,
					  edge_color,
					  edge_color2,
					  Graphics.GetColorOfRGB(0xac,0xea,0xf8));
		} else {
			FillRect2(g,x+1,y+1,w-2,h-2,
					  edge_color2,
					  Graphics.GetColorOfRGB(0xac,0xea,0xf8));
		}
	}

	_srect[_srectIndex][0] = x;
	_srect[_srectIndex][1] = y;
	_srect[_srectIndex][2] = w;
	_srect[_srectIndex][3] = h;
	int[] r = _srect[_srectIndex];
	_srectIndex = (_srectIndex+1)%_srect.Length;
	return r;
}


/// <summary>
/// The returned array is new, not an _srect slot. Its size depends on the path: inset 3 on normal
/// devices, full size with edge1 on weak devices, and inset 1 otherwise.
/// </summary>
public int[] DrawBuildBackDisable(Graphics g,int x,int y,int w,int h,
					   bool edge1) {
	if( !AppData.IsWeakDrawDevice() ) {
		if( edge1 ) {
			DrawBox(g,x,y,w,h,Graphics.GetColorOfRGB(198,0xf2,213));
		}
		DrawBox(g,x+1,y+1,w-2,h-2,COLOR_WHITE);
        return FillCaption(g, x + 3, y + 3, w - 6, h - 6, Graphics.GetColorOfRGB(0x4e, 0x4e, 0x4e));
	} else if( edge1 ) {
      return FillCaption3(g,x,y,w,h,
					  Graphics.GetColorOfRGB(198,0xf2,213),
					  COLOR_WHITE,
					  Graphics.GetColorOfRGB(0x4e,0x4e,0x4e) );
	} else {
      return FillCaption2(g,x+1,y+1,w-2,h-2,
					  Graphics.GetColorOfRGB(0x4e,0x4e,0x4e),
					  Graphics.GetColorOfRGB(0x4e,0x4e,0x4e));
	}
}


/// <summary>
/// Returns the sprite's bounding rect shifted by the draw position.
/// </summary>
public int[] DrawParamBack(Graphics g,int x,int y) {
	resInterface_.seb[19].DrawFrame(g,x,y,resInterface_.img,0,-1);
	int[] b = resInterface_.seb[19].GetBoundingRect();
	_srect[_srectIndex][0] = x+b[0];
	_srect[_srectIndex][1] = y+b[1];
	_srect[_srectIndex][2] = b[2];
	_srect[_srectIndex][3] = b[3];
	int[] r = _srect[_srectIndex];
	_srectIndex = (_srectIndex+1)%_srect.Length;
	return r;
}


/// <summary>
/// Horizontal gradient with an edging of 0; there is no flat-fill fallback here, only
/// DrawGradationH's wider strips.
/// </summary>
public int[] DrawArcBoxGradationH(Graphics g,
							  int x,int y,int w,int h,
							  int edge_color,int color,
							  int color_from,int color_to) {
	DrawBox(g,x,y,w,h,edge_color);
	DrawBox(g,x+1,y+1,w-2,h-2,color);
    DrawGradationH(g, x + 3, y + 3, w - 6, h - 6, color_from, color_to, 0);
    _srect[_srectIndex][0] = x;
    _srect[_srectIndex][1] = y;
    _srect[_srectIndex][2] = w;
    _srect[_srectIndex][3] = h;
    int[] r = _srect[_srectIndex];
    _srectIndex = (_srectIndex + 1) % _srect.Length;
    return r;
}


/// <summary>
/// The inner area is filled flat with color_from. Weak devices draw the whole box through
/// FillRect3.
/// </summary>
public int[] DrawArcBox(Graphics g,
						int x,int y,int w,int h,
						int edge_color,int color,
						int color_from,int color_to) {
	if( !AppData.IsWeakDrawDevice() ) {
		DrawBox(g,x,y,w,h,edge_color);
		DrawBox(g,x+1,y+1,w-2,h-2,color);
		g.SetColor(color_from);
		g.FillRect(x+3,y+3,w-6,h-6);
	} else {
		FillRect3(g,x,y,w,h,
				  edge_color,
				  color,
				  color_from);
	}

	_srect[_srectIndex][0] = x;
	_srect[_srectIndex][1] = y;
	_srect[_srectIndex][2] = w;
	_srect[_srectIndex][3] = h;
	int[] r = _srect[_srectIndex];
	_srectIndex = (_srectIndex+1)%_srect.Length;
	return r;
}

}
}
