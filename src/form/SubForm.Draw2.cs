/*
 * Draws one frame of SubForm for the screen type held in type_. Four branches are nearly identical
 * unlock popups for a new building, item, shop product or customer. Two branches are full-screen
 * stage menus: a stage-group list with category tabs and a scrolling list, and a stage detail page
 * with enemies, rewards, high score and action buttons. Any other type_ goes on to _draw3. Every
 * branch reads shared form state (frame_, loopCounter_, draw_, value1_, page_, select_, ary1_,
 * ary2_ and the apdat_ resources) and registers touch areas with GameView.AddTouch while it draws,
 * so what can be tapped in a frame depends on what was drawn and on the animation counters.
 */
using System;
using kairo.unity.graph;
using kairo.unity.ui;
using kairo.unity.sound;
using kairo.unity.surface;
using kairo.unity.util;
using main;
using data;
using game;
using form;


namespace form
{

public partial class SubForm : MyFormBase
{

	/// <summary>
	/// Returns nothing; its only results are pixels on g and the touch regions registered for this
	/// frame. The layout and timing of each branch depend on frame_ and the other counters, which
	/// are set elsewhere.
	/// </summary>
	private void _draw2( Graphics g )
	{
		// flash is true only when a save exists and its ints[10] slot is non-zero. The four unlock
		// popups read it to lay a white fill, in render mode 1, over the whole game area.
		bool flash = ( apdat_.save_ != null && apdat_.save_.ints[10] != 0 );

		// Unlock popup for a chip model. The item, product and customer branches below repeat this
		// window, background strip, effect timeline, text reveal and touch, and differ only in the
		// icon and the message.
		if ( type_ == TYPE_NEW_BUILDING )
		{
			// The current origin is saved so the full-screen fill can be drawn from 0,0. The
			// finally block restores it even if a draw call throws, so the rest of the popup stays
			// in the caller's coordinate frame.
			int currX = g.GetOriginX();
			int currY = g.GetOriginY();
			try
			{
				g.SetOrigin( 0, 0 );

				if ( flash )
				{
					// Render mode 1 with 128 and 127 is set only for the fill, and mode 0 with 255
					// and 0 is set straight after, so the window below is drawn in that mode.
					g.SetRenderMode( 1, 128, 127 );
					g.SetColor( AppData.COLOR_WHITE );
					g.FillRect( 0, 0, view_.GetGameWidth(), view_.GetGameHeight() );
					g.SetRenderMode( 0, 255, 0 );
				}
			}
			finally
			{
				g.SetOrigin( currX, currY );
			}
			string title = LT( "新しい施設" );
			int flag = WNDFLAG_BOX;
			// DrawWindow returns an int array indexed by the WNDRET_* constants. Below, both the
			// window bounds (LEFT, TOP, WIDTH) and the inner box bounds (the BOX_* entries that go
			// with WNDFLAG_BOX) are read from it.
			int[] pos = DrawWindow( g, 224, 174, title, 7, 105, 6, flag );

			// A panel 77 px high is filled 26 px below the window top, inset 7 px on each side.
			g.SetColor( 97, 116, 255 );
			g.FillRect( pos[WNDRET_LEFT] + 7, pos[WNDRET_TOP] + 26,
				pos[WNDRET_WIDTH] - 14, 77 );
			// The clip sits one pixel inside that panel (width minus 2, height 77 minus 2), so the
			// strip drawn next cannot cover the panel's edge pixels.
			g.ClipRect( pos[WNDRET_LEFT] + 7 + 1, pos[WNDRET_TOP] + 26 + 1,
				pos[WNDRET_WIDTH] - 14 - 2, 77 - 1 * 2, true );
			// Two copies of the stage background frame are placed 120 px apart, starting at the
			// panel's inner left edge, with y at TOP + 160 (6 + 77 + 58 + 19). Whatever falls
			// outside the clip is cut off.
			for ( int i = 0; i < 2; i++ )
			{
				apdat_.resStageBG_.seb[0].DrawFrame( g,
					pos[WNDRET_LEFT] + 7 + 1 + i * 120, pos[WNDRET_TOP] + 6 + 77 + 58 + 19,
					apdat_.resStageBG_.img, 0, -1 );
			}
			// Undoes the ClipRect above before the item backing is drawn, so the backing is not
			// cut to the panel.
			g.PopClip();

			int itemsW = 120;
			int itemsH = 64;
			int itemsY = pos[WNDRET_TOP] + 30;
			int itemsX = pos[WNDRET_LEFT] + ( pos[WNDRET_WIDTH] - itemsW ) / 2;
			// The 120 x 64 backing is centred horizontally 30 px below the window top.
			// DrawBuildBack returns the drawn rectangle as x, y, width and height in dims[0..3],
			// and that rectangle places the model, the effect and the marker below.
			int[] dims = apdat_.DrawBuildBack( g, itemsX, itemsY, itemsW, itemsH, false, true,
				Graphics.GetColorOfRGB( 214, 142, 99 ), AppData.COLOR_WHITE );

			int icW = 30;
			int icH = 15;
			// Default anchor: the 30-px icon width is centred on the backing, and y ends up 6 px
			// above the backing's bottom edge (minus 15, minus 3, plus 12).
			int icX = dims[0] + dims[2] / 2 - icW / 2;
			int icY = dims[1] + dims[3] - icH - 3 + 12;

			int ofsY = 50;
			// A model no more than 2 cells wide or high takes a second anchor 15 px further left
			// at the backing bottom minus 15, and gets ofsY 100 instead of 50. For example, a 2x3
			// model takes this path because its width is 2.
			if ( chipModel_.sizeWidth_ <= 2 || chipModel_.sizeHeight_ <= 2 )
			{
				icX = dims[0] + dims[2] / 2 - icW;
				icY = dims[1] + dims[3] - icH;

				ofsY = 100;
			}
			// Only a model under 2 in both dimensions, such as 1x1, is lifted another 15 px.
			// Because such a model also passed the previous test, its final icY is the backing
			// bottom minus 30.
			if ( chipModel_.sizeWidth_ < 2 && chipModel_.sizeHeight_ < 2 )
			{
				icY -= 15;
			}
			// The frame is chipModel_.frame_ passed through ClampMin with 0. When a mapchip_
			// exists, its own GetFrame replaces that value.
			int curFrame = AppData.ClampMin( chipModel_.frame_, 0 );
			if ( mapchip_ != null )
			{
				curFrame = mapchip_.GetFrame();
			}

			// The model is clipped 3 px inside the backing on every side, so a large model stays
			// within the backing's border.
			g.ClipRect( dims[0] + 3, dims[1] + 3, dims[2] - 6, dims[3] - 6, true );
			apdat_.DrawChipModel( g, chipModel_, icX, icY, curFrame, ofsY );
			g.PopClip();

			// The popup timeline is keyed on frame_. From frame 30 through 41, effect 60 plays one
			// frame per tick centred on the backing, with curAnim running from 0 to 11.
			int animBase = 30;
			if ( frame_ >= animBase && frame_ < animBase + 12 )
			{
				int curAnim = frame_ - animBase;
				apdat_.resCom_.seb[60].DrawFrame( g,
					dims[0] + dims[2] / 2, dims[1] + dims[3] / 2,
					apdat_.resCom_.img, curAnim, -1 );
			}
			// From frame 38 on, sprite 89 (frame 1) stays above the icon. loopCounter_ / 10 % 2
			// switches between 0 and 1 every 10 ticks, so the sprite bobs by one pixel.
			if ( frame_ >= animBase + 8 )
			{
				apdat_.resCom_.seb[89].DrawFrame( g,
					dims[0] + dims[2] / 2, pos[WNDRET_TOP] + 16 - loopCounter_ / 10 % 2,
					apdat_.resCom_.img, 1, -1 );
			}

			int bagY = pos[WNDRET_TOP] + 92;
			// bagFrame cycles through seb[41]'s frames starting at frame 30. Earlier, frame_ - 30
			// is negative and C#'s % keeps the sign, so the next line pins it to 0. For example,
			// with 8 frames and frame_ 45, bagFrame is 15 % 8 = 7.
			int bagFrame = ( frame_ - animBase ) % apdat_.resCom_.seb[41].GetMaxFrame();
			if ( bagFrame < 0 ) bagFrame = 0;
			// The same bagFrame drives seb[41] 36 px from the window's left and seb[42] 36 px from
			// its right, so the pair animates in step.
			apdat_.DrawSebScale2( g, pos[WNDRET_LEFT] + 36, bagY,
				apdat_.resCom_.seb[41], bagFrame, 100, null, null );
			apdat_.DrawSebScale2( g, pos[WNDRET_LEFT] + pos[WNDRET_WIDTH] - 36, bagY,
				apdat_.resCom_.seb[42], bagFrame, 100, null, null );

			// The text reveal also waits for frame 30, because textOfs is held at 0 before then.
			int textOfs = frame_ - animBase;
			if ( textOfs < 0 ) textOfs = 0;
			// Graph.Easing is given 0 and the box height with 40 as the span, and the value it
			// returns for textOfs becomes the height of the clip over the text box. As that height
			// grows, more of the message shows from the top.
			int show = Graph.Easing( 0, pos[WNDRET_BOX_HEIGHT], 40, textOfs, 0 );
			g.SetClip( pos[WNDRET_BOX_LEFT], pos[WNDRET_BOX_TOP],
				pos[WNDRET_BOX_WIDTH], show );
			string flavor;
			// The wording for a raised placement count is used only when value1_ is 1 and the
			// model passes Check(64); otherwise the popup says the model can now be placed. In
			// both cases the model's name fills <0>, and the <co=...> tag colours it.
			if ( value1_ == 1 && chipModel_.Check( 64 ) )
			{
				flavor = StringUtil.Replace( LT( "<co=003CFF>『<0>』</co>の\n設置できる数が\n増えました!!" ),
					chipModel_.name_ );
			}
			else
			{
				flavor = StringUtil.Replace( LT( "<co=003CFF>『<0>』</co>が\n設置可能になりました!!" ),
					chipModel_.name_ );
			}
			// TextLayout lays the message out in the full box while the SetClip above limits what
			// shows. ClearClip then removes that clip so the corner sprite is not cut.
			TextLayout.Draw( g, flavor, pos[WNDRET_BOX_LEFT],
				pos[WNDRET_BOX_TOP], pos[WNDRET_BOX_WIDTH], pos[WNDRET_BOX_HEIGHT], AppData.COLOR_BLACK, 4, 34 );
			g.ClearClip();

			// Sprite 8 at the box's bottom-right corner appears only from frame 80 on.
			if ( frame_ >= 80 )
			{
				apdat_.resCom_.seb[8].Draw( g,
					pos[WNDRET_BOX_RIGHT] - 4, pos[WNDRET_BOX_BOTTOM] - 5, apdat_.resCom_.img, -1 );
			}

			// Touch 2 is registered with TouchOption.Create(2) on every frame of the popup,
			// whatever frame_ is.
			surface.GameView.AddTouch( 2, TouchOption.Create( 2 ) );
		}
		else if ( type_ == TYPE_NEW_ITEM )
		{
			int currX = g.GetOriginX();
			int currY = g.GetOriginY();
			try
			{
				g.SetOrigin( 0, 0 );
				if ( flash )
				{
					g.SetRenderMode( 1, 128, 127 );
					g.SetColor( AppData.COLOR_WHITE );
					g.FillRect( 0, 0, view_.GetGameWidth(), view_.GetGameHeight() );
					g.SetRenderMode( 0, 255, 0 );
				}
			}
			finally
			{
				g.SetOrigin( currX, currY );
			}

			string title = LT( "新しいアイテム" );
			int flag = WNDFLAG_BOX;
			int[] pos = DrawWindow( g, 224, 174, title, 7, 105, 6, flag );

			g.SetColor( 97, 116, 255 );
			g.FillRect( pos[WNDRET_LEFT] + 7, pos[WNDRET_TOP] + 26,
				pos[WNDRET_WIDTH] - 14, 77 );
			g.ClipRect( pos[WNDRET_LEFT] + 7 + 1, pos[WNDRET_TOP] + 26 + 1,
				pos[WNDRET_WIDTH] - 14 - 2, 77 - 1 * 2, true );
			for ( int i = 0; i < 2; i++ )
			{
				apdat_.resStageBG_.seb[0].DrawFrame( g,
					pos[WNDRET_LEFT] + 7 + 1 + i * 120, pos[WNDRET_TOP] + 6 + 77 + 58 + 19,
					apdat_.resStageBG_.img, 0, -1 );
			}
			g.PopClip();

			int icX = pos[WNDRET_LEFT] + ( pos[WNDRET_WIDTH] - 36 ) / 2;
			int icY = pos[WNDRET_TOP] + 45;
			// value1_ indexes apdat_.itemData_ here and again for the name, so it must be a valid
			// item index while this popup shows.
			apdat_.itemData_[value1_].Draw( g, icX, icY );

			int animBase = 30;
			if ( frame_ >= animBase && frame_ < animBase + 12 )
			{
				int curAnim = frame_ - animBase;
				apdat_.resCom_.seb[60].DrawFrame( g,
					icX + 18, icY + 18,
					apdat_.resCom_.img, curAnim, -1 );
			}
			if ( frame_ >= animBase + 8 )
			{
				apdat_.resCom_.seb[89].DrawFrame( g,
					icX + 18, pos[WNDRET_TOP] + 16 - loopCounter_ / 10 % 2,
					apdat_.resCom_.img, 1, -1 );
			}

			int bagY = pos[WNDRET_TOP] + 92;
			int bagFrame = ( frame_ - animBase ) % apdat_.resCom_.seb[41].GetMaxFrame();
			if ( bagFrame < 0 ) bagFrame = 0;
			apdat_.DrawSebScale2( g, pos[WNDRET_LEFT] + 36, bagY,
				apdat_.resCom_.seb[41], bagFrame, 100, null, null );
			apdat_.DrawSebScale2( g, pos[WNDRET_LEFT] + pos[WNDRET_WIDTH] - 36, bagY,
				apdat_.resCom_.seb[42], bagFrame, 100, null, null );

			int textOfs = frame_ - animBase;
			if ( textOfs < 0 ) textOfs = 0;
			int show = Graph.Easing( 0, pos[WNDRET_BOX_HEIGHT], 40, textOfs, 0 );
			g.SetClip( pos[WNDRET_BOX_LEFT], pos[WNDRET_BOX_TOP],
				pos[WNDRET_BOX_WIDTH], show );
			string flavor = StringUtil.Replace( LT( "<co=003CFF>『<0>』</co>が\n購入できるようになりました!!" ),
				apdat_.itemData_[value1_].name_ );
			TextLayout.Draw( g, flavor, pos[WNDRET_BOX_LEFT],
				pos[WNDRET_BOX_TOP], pos[WNDRET_BOX_WIDTH], pos[WNDRET_BOX_HEIGHT], AppData.COLOR_BLACK, 4, 34 );
			g.ClearClip();

			if ( frame_ >= 80 )
			{
				apdat_.resCom_.seb[8].Draw( g,
					pos[WNDRET_BOX_RIGHT] - 4, pos[WNDRET_BOX_BOTTOM] - 5, apdat_.resCom_.img, -1 );
			}

			surface.GameView.AddTouch( 2, TouchOption.Create( 2 ) );
		}
		else if ( type_ == TYPE_NEW_SYOUHIN )
		{
			int currX = g.GetOriginX();
			int currY = g.GetOriginY();
			try
			{
				g.SetOrigin( 0, 0 );
				if ( flash )
				{
					g.SetRenderMode( 1, 128, 127 );
					g.SetColor( AppData.COLOR_WHITE );
					g.FillRect( 0, 0, view_.GetGameWidth(), view_.GetGameHeight() );
					g.SetRenderMode( 0, 255, 0 );
				}
			}
			finally
			{
				g.SetOrigin( currX, currY );
			}

			string title = LT( "新しい商品" );
			int flag = WNDFLAG_BOX;
			int[] pos = DrawWindow( g, 224, 174, title, 7, 105, 6, flag );

			g.SetColor( 97, 116, 255 );
			g.FillRect( pos[WNDRET_LEFT] + 7, pos[WNDRET_TOP] + 26,
				pos[WNDRET_WIDTH] - 14, 77 );
			g.ClipRect( pos[WNDRET_LEFT] + 7 + 1, pos[WNDRET_TOP] + 26 + 1,
				pos[WNDRET_WIDTH] - 14 - 2, 77 - 1 * 2, true );
			for ( int i = 0; i < 2; i++ )
			{
				apdat_.resStageBG_.seb[0].DrawFrame( g,
					pos[WNDRET_LEFT] + 7 + 1 + i * 120, pos[WNDRET_TOP] + 6 + 77 + 58 + 19,
					apdat_.resStageBG_.img, 0, -1 );
			}
			g.PopClip();

			int icX = pos[WNDRET_LEFT] + ( pos[WNDRET_WIDTH] - 36 ) / 2;
			int icY = pos[WNDRET_TOP] + 45;
			// value1_ indexes apdat_.syouhinData_ for both the icon frame and the name in the
			// message.
			apdat_.resCom_.seb[171].DrawFrame( g, icX, icY, apdat_.resCom_.img,
				apdat_.syouhinData_[value1_].icon_, 0 );

			int animBase = 30;
			if ( frame_ >= animBase && frame_ < animBase + 12 )
			{
				int curAnim = frame_ - animBase;
				apdat_.resCom_.seb[60].DrawFrame( g,
					icX + 18, icY + 18,
					apdat_.resCom_.img, curAnim, -1 );
			}
			if ( frame_ >= animBase + 8 )
			{
				apdat_.resCom_.seb[89].DrawFrame( g,
					icX + 18, pos[WNDRET_TOP] + 16 - loopCounter_ / 10 % 2,
					apdat_.resCom_.img, 1, -1 );
			}

			int bagY = pos[WNDRET_TOP] + 92;
			int bagFrame = ( frame_ - animBase ) % apdat_.resCom_.seb[41].GetMaxFrame();
			if ( bagFrame < 0 ) bagFrame = 0;
			apdat_.DrawSebScale2( g, pos[WNDRET_LEFT] + 36, bagY,
				apdat_.resCom_.seb[41], bagFrame, 100, null, null );
			apdat_.DrawSebScale2( g, pos[WNDRET_LEFT] + pos[WNDRET_WIDTH] - 36, bagY,
				apdat_.resCom_.seb[42], bagFrame, 100, null, null );

			int textOfs = frame_ - animBase;
			if ( textOfs < 0 ) textOfs = 0;
			int show = Graph.Easing( 0, pos[WNDRET_BOX_HEIGHT], 40, textOfs, 0 );
			g.SetClip( pos[WNDRET_BOX_LEFT], pos[WNDRET_BOX_TOP],
				pos[WNDRET_BOX_WIDTH], show );
			string flavor = StringUtil.Replace( LT( "<co=003CFF>『<0>』</co>が\n販売できるようになりました!!" ),
				apdat_.syouhinData_[value1_].name_ );

			TextLayout.Draw( g, flavor, pos[WNDRET_BOX_LEFT],
				pos[WNDRET_BOX_TOP], pos[WNDRET_BOX_WIDTH], pos[WNDRET_BOX_HEIGHT], AppData.COLOR_BLACK, 4, 34 );
			g.ClearClip();

			if ( frame_ >= 80 )
			{
				apdat_.resCom_.seb[8].Draw( g,
					pos[WNDRET_BOX_RIGHT] - 4, pos[WNDRET_BOX_BOTTOM] - 5, apdat_.resCom_.img, -1 );
			}

			surface.GameView.AddTouch( 2, TouchOption.Create( 2 ) );
		}
		else if ( type_ == TYPE_NEW_CUSTOMER )
		{
			int currX = g.GetOriginX();
			int currY = g.GetOriginY();
			try
			{
				g.SetOrigin( 0, 0 );
				if ( flash )
				{
					g.SetRenderMode( 1, 128, 127 );
					g.SetColor( AppData.COLOR_WHITE );
					g.FillRect( 0, 0, view_.GetGameWidth(), view_.GetGameHeight() );
					g.SetRenderMode( 0, 255, 0 );
				}
			}
			finally
			{
				g.SetOrigin( currX, currY );
			}

			string title = LT( "新しい買い物客" );
			int flag = WNDFLAG_BOX;
			int[] pos = DrawWindow( g, 224, 174, title, 7, 105, 6, flag );

			g.SetColor( 97, 116, 255 );
			g.FillRect( pos[WNDRET_LEFT] + 7, pos[WNDRET_TOP] + 26,
				pos[WNDRET_WIDTH] - 14, 77 );
			g.ClipRect( pos[WNDRET_LEFT] + 7 + 1, pos[WNDRET_TOP] + 26 + 1,
				pos[WNDRET_WIDTH] - 14 - 2, 77 - 1 * 2, true );
			for ( int i = 0; i < 2; i++ )
			{
				apdat_.resStageBG_.seb[0].DrawFrame( g,
					pos[WNDRET_LEFT] + 7 + 1 + i * 120, pos[WNDRET_TOP] + 6 + 77 + 58 + 19,
					apdat_.resStageBG_.img, 0, -1 );
			}
			g.PopClip();

			int cx = pos[WNDRET_LEFT] + pos[WNDRET_WIDTH] / 2;
			int cy = pos[WNDRET_TOP] + 45 + 36;
			// value1_ indexes apdat_.characters_ for both the drawing and the name.
			apdat_.characters_[value1_].Draw( g, cx, cy, 22, 0 );

			int animBase = 30;
			if ( frame_ >= animBase && frame_ < animBase + 12 )
			{
				int curAnim = frame_ - animBase;
				apdat_.resCom_.seb[60].DrawFrame( g,
					cx, cy - 18,
					apdat_.resCom_.img, curAnim, -1 );
			}
			if ( frame_ >= animBase + 8 )
			{
				apdat_.resCom_.seb[89].DrawFrame( g,
					cx, pos[WNDRET_TOP] + 16 - loopCounter_ / 10 % 2,
					apdat_.resCom_.img, 1, -1 );
			}

			int bagY = pos[WNDRET_TOP] + 92;
			int bagFrame = ( frame_ - animBase ) % apdat_.resCom_.seb[41].GetMaxFrame();
			if ( bagFrame < 0 ) bagFrame = 0;
			apdat_.DrawSebScale2( g, pos[WNDRET_LEFT] + 36, bagY,
				apdat_.resCom_.seb[41], bagFrame, 100, null, null );
			apdat_.DrawSebScale2( g, pos[WNDRET_LEFT] + pos[WNDRET_WIDTH] - 36, bagY,
				apdat_.resCom_.seb[42], bagFrame, 100, null, null );

			int textOfs = frame_ - animBase;
			if ( textOfs < 0 ) textOfs = 0;
			int show = Graph.Easing( 0, pos[WNDRET_BOX_HEIGHT], 40, textOfs, 0 );
			g.SetClip( pos[WNDRET_BOX_LEFT], pos[WNDRET_BOX_TOP],
				pos[WNDRET_BOX_WIDTH], show );
			string flavor = StringUtil.Replace( LT( "<co=003CFF>『<0>』</co>が\nお買い物に来るように\nなりました!!" ),
				apdat_.characters_[value1_].name_ );
			TextLayout.Draw( g, flavor, pos[WNDRET_BOX_LEFT],
				pos[WNDRET_BOX_TOP], pos[WNDRET_BOX_WIDTH], pos[WNDRET_BOX_HEIGHT], AppData.COLOR_BLACK, 4, 34 );
			g.ClearClip();

			if ( frame_ >= 80 )
			{
				apdat_.resCom_.seb[8].Draw( g,
					pos[WNDRET_BOX_RIGHT] - 4, pos[WNDRET_BOX_BOTTOM] - 5, apdat_.resCom_.img, -1 );
			}

			surface.GameView.AddTouch( 2, TouchOption.Create( 2 ) );
		}

		else if ( type_ == TYPE_STAGE_GROUP_LIST )
		{
			g.SetColor( AppData.COLOR_BLACK );
			g.FillRect( 0, 0, VIEW_W, VIEW_H );

			// eventIds_[0] picks which entry of resEvents_ supplies the backdrop, drawn at the
			// bottom centre of the view.
			int backId = eventIds_[0];
			resEvents_[backId].seb[0].DrawFrame( g, VIEW_W / 2, VIEW_H, resEvents_[backId].img, 0, -1 );

			int[] pos1 = DrawFullTitle( g, LT( "ステージの選択" ), 100 );

			int tabH = 28;
			int tabY = 65;

			// The 220-px list is centred. If that leaves less than 68 px on the left, it moves to
			// 72, which keeps it clear of the 64-px button drawn at x 4. For example, VIEW_W 320
			// gives 50, so winX becomes 72.
			int winX = ( VIEW_W - 220 ) / 2;
			if ( winX < 68 ) winX = 72;

			int maxElems = numMaxViewH_;
			int defTouch = -1;

			for ( int i = 0; i < data.StageGroupData.CATEGORY_NAME.Length; i++ )
			{
				// Tabs are 110 px wide and laid left to right from winX. Each sits tabH + 1 px
				// above tabY, so its 28-px height ends just above the separator line at tabY - 1.
				int caposX = winX + 110 * i;
				int caposY = tabY - tabH - 1;

				int col10 = Graphics.GetColorOfRGB( 0, 39, 250 );
				int col11 = Graphics.GetColorOfRGB( 0, 129, 236 );

				// The tab at page_ keeps the blue pair; the other tabs get white and grey. These
				// become the last two colours given to DrawCommandButton01a.
				if ( i != page_ )
				{
					col10 = Graphics.GetColorOfRGB( 255, 255, 255 );
					col11 = Graphics.GetColorOfRGB( 165, 165, 165 );
				}

				int[] result = apdat_.DrawCommandButton01a( g, null, caposX, caposY,
					110, tabH,
					Graphics.GetColorOfRGB( 47, 47, 71 ),
					Graphics.GetColorOfRGB( 102, 102, 222 ),
					Graphics.GetColorOfRGB( 255, 255, 255 ),
					col10,
					col11 );

				// A tab is tappable only when its category vector is non-empty. The touch value
				// combines 917504 with the tab index by bitwise OR.
				java.util.Vector v = (java.util.Vector)ary2_.ElementAt( i );
				if ( v.Size() > 0 )
				{
					surface.GameView.AddTouch( g, 37,
						result[0], result[1], result[2], result[3],
						917504 | i, TouchOption.Create().Margin( 0, 0, 0, 0 ) );
				}
				// Tab icon: seb[134] uses the tab index as its frame.
				apdat_.resCom_.seb[134].DrawFrame( g,
					result[0] + 5, result[1] + 3,
					apdat_.resCom_.img, i, -1 );

				// The caption's colour pair is chosen again, apart from the button's colours,
				// still depending on whether the tab is page_.
				col10 = Graphics.GetColorOfRGB( 0, 0, 255 );
				col11 = Graphics.GetColorOfRGB( 255, 255, 255 );
				if ( i != page_ )
				{
					col10 = Graphics.GetColorOfRGB( 255, 255, 255 );
					col11 = Graphics.GetColorOfRGB( 0, 0, 0 );
				}
				g.SetColor( col10 );

				string caption = data.StageGroupData.CATEGORY_NAME[i];

				// Tab 1 shows question marks while its category is empty. Once it has groups,
				// Japanese draws the caption bold with an LF font, shifted 10 px right of centre,
				// and other languages lay it out with a shadow in the area right of the icon.
				if ( i == 1 ) {
					//外伝の場合はモジャっている
					if ( v.Size() == 0 ) {
						caption = LT( "？？？？？" );
						AppData.DrawStringBold( g, caption, 
							result[0] + result[2] / 2, result[1] + result[3] / 2, 
							col11, col10,
							34, Language.Japanese() ? g.GetFont( null ).GetSize() : 10, false );
					} else {
						if ( Language.Japanese() ) {
							g.DrawStringBold( LF( "10,," ), caption,
								result[0] + result[2] / 2 + 10, result[1] + result[3] / 2,
								col11, 34 );
						} else {
							AppData.DrawTextLayoutShadow( g, caption,
								result[0] + 28, result[1] + 2, result[2] - 32, result[3] - 6,
								AppData.COLOR_BLACK, AppData.COLOR_WHITE,
								1, 34 );
						}
					}
				} else {
					// The other tabs are centred. Their font size is the current font's size in
					// Japanese and 10 otherwise.
					AppData.DrawStringBold( g, caption,
						result[0] + result[2] / 2, result[1] + result[3] / 2,
						col11, col10,
						34, Language.Japanese() ? g.GetFont( null ).GetSize() : 10, false );
				}

				//new
				java.util.Vector v2 = (java.util.Vector)ary2_.ElementAt( i );
				// A tab blinks the new mark when any group in its category has a stage flagged
				// new_; the inner loop stops at the first flag. The mark is drawn once per flagged
				// group at the same spot, so several flags look like one.
				for ( int j = 0; j < v2.Size(); j++ )
				{
					StageGroupData otherData = (StageGroupData)v2.ElementAt( j );
					bool isNew = false;
					java.util.Vector<StageData> otherList = otherData.GetStageDataList();
					for ( int n = 0; n < otherList.Size(); n++ )
					{
						StageData otherStage = otherList.ElementAt( n );
						if ( otherStage.new_ )
						{
							isNew = true;
							break;
						}
					}
					// loopCounter_ / 10 % 2 == 0 holds for 10 ticks and fails for the next 10. The
					// same test makes the other blinking marks in this method blink.
					if ( isNew && loopCounter_ / 10 % 2 == 0 )
					{
						apdat_.resCom_.seb[49].DrawFrame( g, result[0] + 2, result[1],
							apdat_.resCom_.img, 0, -1 );
					}
				}
			}

			// A one-pixel line runs across the list at tabY - 1: a dark outline 220 wide, a white
			// body 218 wide from winX + 1, and one pixel of the edge colour at winX + 218.
			g.SetColor( Graphics.GetColorOfRGB( 47, 47, 71 ) );
			g.FillRect( winX, tabY - 1, 220, 1 );
			g.SetColor( AppData.COLOR_WHITE );
			g.FillRect( winX + 1, tabY - 1, 218, 1 );
			g.SetColor( Graphics.GetColorOfRGB( 102, 102, 222 ) );
			g.FillRect( winX + 220 - 2, tabY - 1, 1, 1 );

			// stageList holds the selected category's groups. List cells beyond its size are drawn
			// as placeholders.
			java.util.Vector stageList = (java.util.Vector)ary2_.ElementAt( page_ );

			// ScrollList is called before touchScroll_, scrollValue_ and GetLinesNum are read for
			// this frame.
			ScrollList( 32, defTouch, false, false );
			int timeWindowX = 0;
			int timeWindowW = listViewH_;
			int lineNum = GetLinesNum();
			// Rows are 31 px apart while buttons are 32 high, so adjacent rows share one pixel and
			// the scroll content height is lines * 31 + 1; for 6 lines that is 187.
			int scrollBarH = lineNum * 31 + 1;

			// The scroll bar is drawn just right of the list only when there are more elements
			// than fit in the visible grid of numMaxViewW_ by numMaxViewH_ cells.
			if ( numElements_ > numMaxViewW_ * numMaxViewH_ )
			{
				apdat_.DrawVerticalScroll00( g, winX + 220 + 1, tabY, 8,
					timeWindowW + timeWindowX,
					-touchScroll_, scrollBarH, timeWindowW );
			}

			// Everything below tabY is clipped, so rows scrolled upwards are cut off at the tab
			// line.
			g.ClipRect( 0, tabY, VIEW_W, VIEW_H - tabY, true );
			// While view_.CheckFirstTouch(17) holds, touch 17 covers a 2000 x 2000 area starting
			// at -1000, far larger than the view, with flag 32. Otherwise it covers only the list
			// area, 440 wide and listViewH_ high, with flag 1.
			if ( view_.CheckFirstTouch( 17 ) )
			{
				surface.GameView.AddTouch( g, 17, -1000, -1000, 2000, 2000, 0,
					TouchOption.Drag( 1, 1 ).Flag( 32 ) );
			}
			else
			{
				surface.GameView.AddTouch( g, 17, winX, tabY, 220 * 2, timeWindowW, 0,
					TouchOption.Drag( 1, 1 ).Flag( 1 ) ); //まずはドラッグに反応させる。					
			}
			// The loop runs over at least one full screen of cells, so empty slots are filled with
			// placeholders. Rows more than one outside the visible range around scrollValue_ are
			// skipped; with scrollValue_ 3 and numMaxViewH_ 4, rows 2 through 8 are drawn.
			for ( int i = 0; i < numElements_ || i < numMaxViewW_ * numMaxViewH_; i++ )
			{
				if ( i / numMaxViewW_ < scrollValue_ - 1 || i / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1 ) continue;

				// Cells flow left to right, numMaxViewW_ per row, 220 px wide and 31 px apart
				// vertically, and are shifted by touchScroll_.
				int posx = winX + i % numMaxViewW_ * 220;
				int posy = tabY + i / numMaxViewW_ * 31 + touchScroll_;

				int[] result;
				if ( i < stageList.Size() )
				{
					StageGroupData sg = (StageGroupData)stageList.ElementAt( i );

					// When AppData.IsWeakDrawDevice() is true, the button's last colour repeats
					// the one before it; otherwise it is a lighter cyan. All other arguments
					// match.
					if ( !AppData.IsWeakDrawDevice() )
					{
						result = apdat_.DrawCommandButton01a( g, null, posx, posy,
							220, 32,
							Graphics.GetColorOfRGB( 47, 47, 71 ),
							Graphics.GetColorOfRGB( 102, 102, 222 ),
							Graphics.GetColorOfRGB( 255, 255, 255 ),
							Graphics.GetColorOfRGB( 0, 39, 250 ),
							Graphics.GetColorOfRGB( 0, 219, 236 ) );
					}
					else
					{
						result = apdat_.DrawCommandButton01a( g, null, posx, posy,
							220, 32,
							Graphics.GetColorOfRGB( 47, 47, 71 ),
							Graphics.GetColorOfRGB( 102, 102, 222 ),
							Graphics.GetColorOfRGB( 255, 255, 255 ),
							Graphics.GetColorOfRGB( 0, 39, 250 ),
							Graphics.GetColorOfRGB( 0, 39, 250 ) );
					}

					// One medal per stage of GetAllStageDataList, right-aligned in 14-px steps
					// that end 4 px from the button's right edge. The frame shows the hardest
					// level cleared: 2 for very hard, 1 for hard, 0 for normal. For example, 3
					// stages on a 220-px button put medals at x + 174, 188 and 202.
					java.util.Vector<StageData> done = sg.GetAllStageDataList();
					for ( int h = 0; h < done.Size(); h++ )
					{
						StageData state = done.ElementAt( h );
						if ( state.IsClearVeryHard() )
						{
							apdat_.resCom_.seb[135].DrawFrame( g,
								result[0] + result[2] - 4
								- done.Size() * 14 + 14 * h,
								result[1] + 7,
								apdat_.resCom_.img, 2, -1 );
						}
						else if ( state.IsClearHard() )
						{
							apdat_.resCom_.seb[135].DrawFrame( g,
								result[0] + result[2] - 4
								- done.Size() * 14 + 14 * h,
								result[1] + 7,
								apdat_.resCom_.img, 1, -1 );
						}
						else if ( state.IsClear() )
						{
							apdat_.resCom_.seb[135].DrawFrame( g,
								result[0] + result[2] - 4
								- done.Size() * 14 + 14 * h,
								result[1] + 7,
								apdat_.resCom_.img, 0, -1 );
						}
						else
						{
							// An uncleared stage draws frame 0 in render mode 0, 0, 255, and
							// normal mode is restored at once, so later sprites are not affected.
							g.SetRenderMode( 0, 0, 255 );
							apdat_.resCom_.seb[135].DrawFrame( g,
								result[0] + result[2] - 4
								- done.Size() * 14 + 14 * h,
								result[1] + 7,
								apdat_.resCom_.img, 0, -1 );
							g.SetRenderMode( 0, 255, 0 );
						}
					}

					// The group name gets a 134-px column starting 10 px inside the left edge,
					// leaving the right part of the button for the medals and the timer.
					TextLayout.Draw( g, sg.GetName(), result[0] + 10, result[1], 134, result[3],
						Graphics.GetColorOfRGB( 255, 255, 255 ), 0, 33 );

					// A positive remaining time is drawn near the right end. Outside Japanese it
					// is drawn only on odd blink phases, so it blinks.
					if ( sg.GetRestTime() > 0 )
					{
						if ( Language.Japanese() )
						{
							apdat_.DrawTimeImage( g, sg.GetRestTime(),
								result[0] + result[2] - 20, result[1] + result[3] / 2, 36, true );
						}
						else
						{
							if ( loopCounter_ / 10 % 2 == 1 )
							{
								apdat_.DrawTimeImage( g, sg.GetRestTime(),
									result[0] + result[2] - 20, result[1] + result[3] / 2, 36, true );
							}
						}
					}

					// isNew is taken from GetStageDataList, while the all-clear test below uses
					// GetAllStageDataList, so the two marks can be computed over different stage
					// sets.
					bool isNew = false;
					done = sg.GetStageDataList();
					for ( int h = 0; h < done.Size(); h++ )
					{
						StageData state = done.ElementAt( h );
						if ( state.new_ )
						{
							isNew = true;
							break;
						}
					}

					// A group is all clear when every stage has a positive clear count on at least
					// one difficulty. An empty list leaves isAllClear true.
					bool isAllClear = true;
					done = sg.GetAllStageDataList();
					for ( int h = 0; h < done.Size(); h++ )
					{
						StageData state = done.ElementAt( h );
						if ( state.clear_ <= 0 && state.clearHard_ <= 0 && state.clearVeryHard_ <= 0 )
						{
							isAllClear = false;
							break;
						}
					}

					if ( isAllClear && loopCounter_ / 10 % 2 == 0 )
					{
						apdat_.resCom_.seb[227].DrawFrame( g,
							result[0] + 108, result[1] + 9,
							apdat_.resCom_.img, 0, -1 );
					}
					if ( isNew && loopCounter_ / 10 % 2 == 0 )
					{
						apdat_.resCom_.seb[49].DrawFrame( g, result[0] + 2, result[1],
							apdat_.resCom_.img, 0, -1 );
					}

					// Only real groups register a list touch, with i as their index. Placeholder
					// cells get no touch.
					AddScrollListTouch( g,
						posx, posy, 220, 32, tabY, timeWindowW, i );
				}
				else
				{
					// Placeholder cell: a dark button, grey question marks and sprite 99 at a
					// fixed offset.
					result = apdat_.DrawCommandButton01a( g, null, posx, posy,
						220, 32,
						Graphics.GetColorOfRGB( 47, 47, 71 ),
						Graphics.GetColorOfRGB( 102, 102, 222 ),
						Graphics.GetColorOfRGB( 255, 255, 255 ),
						Graphics.GetColorOfRGB( 0, 11, 79 ),
						Graphics.GetColorOfRGB( 0, 67, 74 ) );

					TextLayout.Draw( g, LT( "？？？？" ), result[0], result[1], result[2], result[3],
						Graphics.GetColorOfRGB( 123, 123, 123 ), 0, 34 );
					apdat_.resCom_.seb[99].DrawFrame( g, result[0] + 65, result[1] + 4, apdat_.resCom_.img, 0, -1 );
				}
			}
			g.PopClip();

			// Bottom-left button: seb[14] at x 4, 12 px above the bottom, 64 x 38, registered as
			// touch 35 with value 787432 whatever the list shows.
			int backWidth = 64;
			int backHeight = 38;
			int backX = 4;
			int backY = VIEW_H - backHeight - 12;

			apdat_.resInterface_.seb[14].DrawFrame( g, backX, backY, apdat_.resInterface_.img, 0, -1 );
			surface.GameView.AddTouch( g, 35,
				backX, backY, backWidth, backHeight, 787432,
				TouchOption.Create().Margin( 0, 0, 0, 0 ) );

			// Up to four members of editResidents_[0] are drawn 12 px apart from the right inside
			// a clip 3 px within the frame. Their anchor is 6 px below the frame, so only the part
			// above the clip's lower edge shows.
			g.ClipRect( backX + 3, backY + 3, backWidth - 6, backHeight - 6, true );
			for ( int i = 0; i < apdat_.editResidents_[0].Size() && i < 4; i++ )
			{
				int posx = backX + backWidth - 14 - i * 12;
				int posy = backY + backHeight + 6;

				Human human = apdat_.editResidents_[0].ElementAt( i );
				human.DrawHuman( g, posx, posy, 150, 0 );
			}
			// When IsFriendCostOK(false) is false, sprite 84 blinks at the left inside the frame.
			if ( !apdat_.IsFriendCostOK( false ) && loopCounter_ / 10 % 2 == 0 )
			{
				apdat_.resCom_.seb[84].DrawFrame( g,
					backX + 3, backY + ( backHeight - 23 ) / 2, apdat_.resCom_.img, 0, -1 );
			}
			g.PopClip();
		}
		else if ( type_ == TYPE_STAGE_DETAIL )
		{
			g.SetColor( AppData.COLOR_BLACK );
			g.FillRect( 0, 0, VIEW_W, VIEW_H );

			int backId = eventIds_[0];
			resEvents_[backId].seb[0].DrawFrame( g,
				VIEW_W / 2, VIEW_H, resEvents_[backId].img, 0, -1 );

			StageData stageData = (StageData)ary1_.ElementAt( select_ );
			StageGroupData groupData = apdat_.stageGroupData_[value1_];

			int frameSt = GetAnimationFrame( frame_, 10, 0 );
			// frameC drives the whole entry timeline below. Each enemy slot adds 5 frames, and at
			// most 5 slots are counted.
			int frameC = GetAnimationFrame( frame_, 10, 1 );

			data.EquipData[][] enemyList = stageData.GetEnemyList();
			EquipData boss = stageData.GetBossEquipData();
			int star = stageData.star_;

			int chCt = AppData.ClampMax( enemyList.Length, 5 );
			// typeValue turns positive 20 frames after the last enemy slot, bonusValue turns
			// positive 10 + 2 * (star / 2 + 1) frames after that, and btnList turns true 20 frames
			// later still. For example, 3 enemies and star 4 give typeValue = frameC - 35,
			// bonusValue = frameC - 51, and btnList from frameC 72 on.
			int typeValue = frameC - chCt * 5 - 20;

			int bonusValue = frameC - chCt * 5 - 20 - 10 - 2 * ( star / 2 + 1 );
			int btnValue = bonusValue - 20;
			bool btnList = btnValue > 0;

			string title = LT( "ステージの詳細" );
			// With pages in ary2_, the title gets a page/total suffix. page_ + 1 and the size are
			// passed to StringUtil.Replace as one tab-joined string for <0> and <1>; page_ 0 of 3
			// reads 1/3.
			if ( ary2_.Size() > 0 )
			{
				title += StringUtil.Replace( "  <0>/<1>", ( page_ + 1 ) + "\t" + ary2_.Size() );
			}
			int[] pos1 = DrawFullTitle( g, title, 100 );

			int winW = 220;
			int itemH = 24;
			int row1y = pos1[1] + pos1[3] + 4;
			// The 220-px window is centred but kept at least 70 px from the left.
			int winX = ( VIEW_W - winW ) / 2;
			if ( winX < 70 ) winX = 70;

			int menuY = row1y;
			int menuX = 0;
			int menuW = 0;
			int dataY = row1y + itemH + 2;
			int dataX = winX + 2;

			int btnW = 108;
			int btnH = 30;
			// The action buttons sit at pT, 2 px above the bottom of the view.
			int btnX = ( VIEW_W - btnW ) / 2;
			int pT = VIEW_H - btnH - 2;
			// If the name bar plus the 125-px body would reach past pT, both row1y and dataY move
			// up by the overlap; otherwise overShift is reset to 0 so mY below is unaffected. For
			// example, row1y 100, itemH 24 and pT 208 move them up by 41.
			int overShift = row1y + itemH + 125 - pT;
			if ( row1y + itemH + 125 > pT )
			{
				row1y -= overShift;
				dataY -= overShift;
			}
			else
			{
				overShift = 0;
			}

			// Name bar, one itemH high plus 7. When the group IsClear, seb[97] blinks at its left
			// end.
			apdat_.DrawWindow01( g, winX, row1y, winW, itemH + 7,
				AppData.COLOR_BLACK, AppData.COLOR_WHITE,
				Graphics.GetColorOfRGB( 192, 255, 255 ), Graphics.GetColorOfRGB( 0, 145, 255 ) );
			TextLayout.Draw( g, groupData.GetName(), winX, row1y, winW, itemH,
				Graphics.GetColorOfRGB( 0, 0, 0 ), 0, 34 );
			if ( groupData.IsClear() && loopCounter_ / 10 % 2 == 0 )
			{
				apdat_.resCom_.seb[97].DrawFrame( g,
					winX + 2, row1y + 4,
					apdat_.resCom_.img, 0, -1 );
			}

			// The 125-px body window sits right under the name bar and holds the episode list, the
			// enemy window and the reward window.
			apdat_.DrawWindow01( g, winX, row1y + itemH, winW, 125,
				AppData.COLOR_BLACK, AppData.COLOR_WHITE,
				Graphics.GetColorOfRGB( 192, 255, 255 ), Graphics.GetColorOfRGB( 0, 145, 255 ) );

			// Only category 0 groups get the episode column: one button per stage, padded to at
			// least 5 rows. Each button is 68 wide and menuX (25) high, and rows advance by menuX
			// - 1, so adjacent buttons share a pixel.
			if ( groupData.category_ == 0 )
			{
				menuW = 68;
				menuX = 25;

				for ( int i = 0; i < ary1_.Size() || i < 5; i++ )
				{
					int rowX = dataX;
					int rowY = dataY + ( menuX - 1 ) * i;

					// Colours are decided in order and the last write wins: grey by default,
					// darker when the stage's state_ is not 1, yellow for select_, and near-black
					// for padding rows past ary1_. So a padding row stays dark even when it is
					// select_.
					int col0 = Graphics.GetColorOfRGB( 128, 128, 128 );
					int col1 = Graphics.GetColorOfRGB( 128, 128, 128 );
					int col2 = Graphics.GetColorOfRGB( 212, 208, 200 );

					StageData item = null;
					string num = string.Empty;
					if ( i < ary1_.Size() )
					{
						item = (StageData)ary1_.ElementAt( i );
						num = StringUtil.Replace( LT( "第<0>話" ), java.lang.JString.ValueOf( i + 1 ) );
					}
					if ( item != null && item.state_ != 1 )
					{
						col0 = Graphics.GetColorOfRGB( 116, 116, 116 );
						col1 = Graphics.GetColorOfRGB( 116, 116, 116 );
						col2 = Graphics.GetColorOfRGB( 136, 136, 136 );
					}
					if ( i == select_ )
					{
						col0 = Graphics.GetColorOfRGB( 255, 255, 0 );
						col1 = Graphics.GetColorOfRGB( 255, 255, 0 );
						col2 = Graphics.GetColorOfRGB( 255, 255, 128 );
					}
					if ( i >= ary1_.Size() )
					{
						col0 = Graphics.GetColorOfRGB( 37, 36, 25 );
						col1 = Graphics.GetColorOfRGB( 37, 36, 25 );
						col2 = Graphics.GetColorOfRGB( 37, 36, 25 );
					}

					int[] ed = apdat_.DrawCommandButton03( g, string.Empty,
						rowX, rowY, menuW, menuX, AppData.COLOR_WHITE,
						Graphics.GetColorOfRGB( 146, 146, 146 ), AppData.COLOR_BLACK,
						col0, col1, col2 );

					int size = 12;
					if ( Language.English() )
					{
						size = 10;
					}
					AppData.DrawString( g, num, ed[0] + ed[2] / 2, ed[1] + ed[3] / 2,
						AppData.COLOR_BLACK, 34, size );

					// An episode button is tappable only after the intro, only while
					// apdat_.currentStage_ is null, and only for a real stage whose state_ is 1,
					// with value 131072 | i. item is non-null by then because i < ary1_.Size() is
					// tested before item.state_.
					if ( btnList && apdat_.currentStage_ == null
						&& i < ary1_.Size()
						&& item.state_ == 1 )
					{
						surface.GameView.AddTouch( g, 35,
							ed[0], ed[1], ed[2], ed[3],
							131072 | i, TouchOption.Create().Margin( 0, 0, 0, 0 ) );
					}
					// The three medals share one spot and are drawn normal, hard, then very hard,
					// so the highest cleared level ends up on top.
					if ( item != null )
					{
						if ( item.IsClear() )
						{
							apdat_.resCom_.seb[135].DrawFrame( g,
								ed[0] + 4, ed[1] + 3,
								apdat_.resCom_.img, 0, -1 );
						}
						if ( item.IsClearHard() )
						{
							apdat_.resCom_.seb[135].DrawFrame( g,
								ed[0] + 4, ed[1] + 3,
								apdat_.resCom_.img, 1, -1 );
						}
						if ( item.IsClearVeryHard() )
						{
							apdat_.resCom_.seb[135].DrawFrame( g,
								ed[0] + 4, ed[1] + 3,
								apdat_.resCom_.img, 2, -1 );
						}

						// The new mark appears only on playable stages (state_ 1) and only after
						// the intro, blinking.
						if ( item.state_ == 1 && item.new_
							&& loopCounter_ / 10 % 2 == 0 && btnList )
						{
							apdat_.resCom_.seb[49].DrawFrame( g, ed[0] + 2, ed[1] + 3,
								apdat_.resCom_.img, 0, -1 );
						}

						// The clear mark uses the raw clear counts of all three difficulties and
						// blinks on the same phase as the new mark.
						bool isClear = item.clear_ > 0 || item.clearHard_ > 0 || item.clearVeryHard_ > 0;
						if ( isClear && loopCounter_ / 10 % 2 == 0 )
						{
							apdat_.resCom_.seb[227].DrawFrame( g,
								ed[0] + 21, ed[1] + 5,
								apdat_.resCom_.img, 0, -1 );
						}
					}
				}
			}

			// The enemy window fills the width right of the episode column; for other categories
			// menuW stays 0 and it starts at dataX. menuY keeps the unshifted row1y, so overShift
			// is subtracted again here.
			int szX = winW - menuW - 4;
			int szY = 56;
			int mY = menuY + itemH + 1 - overShift;
			int mX = dataX + menuW;

			int[] enw = apdat_.DrawWindow01( g, mX, mY, szX, szY,
				AppData.COLOR_WHITE, AppData.COLOR_WHITE,
				Graphics.GetColorOfRGB( 221, 223, 224 ), Graphics.GetColorOfRGB( 118, 126, 132 ) );
			AppData.DrawTextLayoutShadow( g, LT( "出現する敵" ), enw[0] + 3, enw[1] + 3 - ( Language.English() ? 2 : 0 ), enw[2] - 6, enw[3] - 6,
				Graphics.GetColorOfRGB( 0, 0, 0 ), AppData.COLOR_WHITE, 0, 1 );

			// clasSpace is 20 px per enemy shown (at most 5), plus 20 for the boss when type_ is
			// 0.
			int classW = 20;
			int clasSpace = 0;
			for ( int i = 0; i < enemyList.Length; i++ )
			{
				if ( i >= 5 ) break;
				clasSpace += classW;
			}
			if ( stageData.type_ == 0 ) clasSpace += classW;

			// The row is centred in the enemy window with the boss after the enemies. For example,
			// 3 enemies and a boss in a 150-px window give clasSpace 80, classX = x + 35 and bossX
			// = x + 115.
			int bossX = enw[0] + ( enw[2] - clasSpace ) / 2 + clasSpace;
			int classX = enw[0] + ( enw[2] - clasSpace ) / 2;

			// The boss starts once frameC passes all the enemy slots and is offset by what
			// Graph.Easing returns from VIEW_W and 0 with span 20. The seb[229] mark above it
			// blinks only with Check(2), btnList and a clear on any difficulty.
			if ( stageData.type_ == 0 )
			{
				int chc = AppData.ClampMax( enemyList.Length, 5 );
				int argflame = frameC - chc * 5;

				if ( argflame > 0 )
				{
					int flickFlame = Graph.Easing( VIEW_W, 0, 20, argflame, 80 );
					boss.DrawBattleBody( g, bossX + flickFlame, enw[1] + enw[3] - 2 - 6, 22, 0 );

					if ( stageData.Check( 2 )
						&& btnList )
					{
						if ( stageData.clear_ > 0 || stageData.clearHard_ > 0 || stageData.clearVeryHard_ > 0 )
						{
							if ( draw_ / 10 % 2 == 0 )
							{
								apdat_.resCom_.seb[229].DrawFrame( g, bossX + flickFlame, enw[1] + enw[3] - 2 - 6 - 12,
									apdat_.resCom_.img, 0, -1 );
							}
						}
					}
				}
			}

			// Enemy i starts at frameC i * 5 and is offset by Graph.Easing with span 10; only
			// enemyList[i][0] is drawn. A skipped enemy is always followed by skipped ones,
			// because later enemies start later, so the missing classX step never shifts a drawn
			// enemy.
			for ( int i = 0; i < enemyList.Length; i++ )
			{
				if ( i >= 5 ) break;

				int argflame = frameC - i * 5;
				if ( argflame < 0 ) continue;
				int flickFlame = Graph.Easing( VIEW_W, 0, 10, argflame, 80 );
				enemyList[i][0].DrawBattleBody( g, classX + flickFlame, enw[1] + enw[3] - 2 - 6, 22, 0 );
				classX += classW;
			}

			// Strength row: 20 outline slots are drawn in render mode 0, 0, 255, in pairs 9 px
			// apart with the odd slot 5 px over, using frame 1 for even slots and 2 for odd ones.
			if ( typeValue > 0 )
			{
				AppData.DrawStringBold( g, LT( "強さ" ),
					enw[0] + 40, enw[1] + enw[3] - 3,
					AppData.COLOR_BLACK, AppData.COLOR_WHITE,
					68, 10, false );

				for ( int i = 0; i < 20; i++ )
				{
					g.SetRenderMode( 0, 0, 255 );
					apdat_.resCom_.seb[69].DrawFrame( g,
						enw[0] + 42 + i / 2 * 9 + ( i % 2 == 1 ? 5 : 0 ), enw[1] + enw[3] - 12,
						apdat_.resCom_.img, ( i % 2 == 1 ? 2 : 1 ), -1 );
					g.SetRenderMode( 0, 255, 0 );
				}

				// Filled slots follow for each star, pair by pair, 2 frames apart after typeValue
				// passes 10. With star 3, slots 0 and 1 appear at typeValue 12 and slot 2 at 14.
				for ( int i = 0; i < star; i++ )
				{
					int bala = typeValue - 10 - ( i / 2 + 1 ) * 2;
					if ( bala < 0 ) continue;

					apdat_.resCom_.seb[69].DrawFrame( g,
						enw[0] + 42 + i / 2 * 9 + ( i % 2 == 1 ? 5 : 0 ), enw[1] + enw[3] - 12,
						apdat_.resCom_.img, ( i % 2 == 1 ? 2 : 1 ), -1 );
				}
			}

			// The reward window sits one pixel into the bottom of the enemy window, two pixels
			// narrower.
			int itemY = mY + szY - 1;
			int itemH2 = 54;
			int itemW = szX - 2;
			int itemX = mX + 1;
			int[] iw = apdat_.DrawWindow00( g, itemX, itemY, itemW, itemH2,
				Graphics.GetColorOfRGB( 191, 189, 186 ),
				Graphics.GetColorOfRGB( 13, 0, 0 ),
				Graphics.GetColorOfRGB( 49, 32, 16 ) );

			if ( bonusValue > 0 )
			{
				// The reward contents are offset by what Graph.Easing returns from the window
				// height and 0. A clip is pushed only while that offset is non-zero, and the
				// PopClip below tests the same value, so the pair always matches.
				int flickFlame = Graph.Easing( iw[3], 0, 20, bonusValue, 80 );
				if ( flickFlame != 0 )
				{
					g.ClipRect( iw[0] + 4, iw[1] + 4, iw[2] - 8, iw[3] - 8, true );
				}

				// isconditionOK matches StageShopData.GetNanido() 0, 1 or 2 against a normal, hard
				// or very hard clear. The sprite frame is 3 when it matches and 1 otherwise, and
				// the boss item's material icon is added only on a match with bossItem_ not -1.
				bool isconditionOK = false;
				if ( StageShopData.GetNanido() == 0 && stageData.IsClear() ) isconditionOK = true;
				if ( StageShopData.GetNanido() == 1 && stageData.IsClearHard() ) isconditionOK = true;
				if ( StageShopData.GetNanido() == 2 && stageData.IsClearVeryHard() ) isconditionOK = true;

				apdat_.resCom_.seb[103].DrawFrame( g, iw[0] + 56, iw[1] + iw[3] - 6 + flickFlame,
					apdat_.resCom_.img, 1 + ( isconditionOK ? 2 : 0 ), -1 );
				if ( isconditionOK && stageData.bossItem_ != -1 )
				{
					SozaiData sozai = apdat_.sozaiData_[
						apdat_.itemData_[stageData.bossItem_].sozai_ ];
					apdat_.resCom_.seb[170].DrawFrame( g,
						iw[0] + 56, iw[1] + iw[3] - 6 + flickFlame - 6,
						apdat_.resCom_.img, sozai.icon_, 1 );
				}

				apdat_.DrawNumImage( g, 4, string.Empty, stageData.clearMoney_, string.Empty,
					iw[0] + iw[2] / 2 + 18, iw[1] + 35 + flickFlame,
					0, 1 );
				apdat_.resCom_.seb[92].DrawFrame( g,
					iw[0] + iw[2] / 2, iw[1] + 35 - 2 + flickFlame,
					apdat_.resCom_.img, 0, -1 );

				// secondLimit_ / 60 is inserted as whole minutes; for example, 300 shows 5.
				string sec = StringUtil.Replace( LT( "<0>分以内にボスを倒せ!" ),
					java.lang.JString.ValueOf( stageData.secondLimit_ / 60L ) );
				TextLayout.Draw( g, sec,
					iw[0] + 3,
					iw[1] + 10 + flickFlame - ( Language.English() ? 8 : 0 ), iw[2] - 6, 12,
					AppData.COLOR_WHITE, 0, 2 );

				if ( flickFlame != 0 )
				{
					g.PopClip();
				}
			}

			AppData.DrawStringBold( g, LT( "ハイスコア" ), iw[0] + 2, iw[1] + iw[3] + 1,
				AppData.COLOR_WHITE, Graphics.GetColorOfRGB( 255, 128, 128 ),
				1, 10, false );

			// nanidoValue counts the qlist1_ entries whose row 1 is non-zero and whose
			// StageShopData type_ is 1. A count of 1 or 2 picks the hard or very hard high score;
			// any other count keeps the normal one.
			int nanidoValue = 0;
			for ( int i = 0; i < qlist1_[0].Length; i++ )
			{
				if ( qlist1_[1][i] == 0 ) continue;

				StageShopData stageShop = apdat_.stageShopData_[qlist1_[0][i]];
				if ( stageShop.type_ == 1 )
				{
					nanidoValue++;
				}
			}

			long hiScore = stageData.highScore_;
			if ( nanidoValue == 1 ) hiScore = stageData.highScoreHard_;
			if ( nanidoValue == 2 ) hiScore = stageData.highScoreVeryHard_;
			apdat_.DrawNumImage( g, 21, string.Empty, hiScore, string.Empty,
				iw[0] + iw[2], iw[1] + iw[3] + 1, 0, 4 );

			// While currentStage_ is set, the footer shows two buttons with values 786632 and
			// 786633. Otherwise it shows a 151-px button (786532) and a 65-px button (786533) at
			// the window's right edge. All of these are tappable only with btnList.
			if ( apdat_.currentStage_ != null )
			{
				mX = dataX;
				int[] ed = apdat_.DrawCommandButton01( g, null,
					mX, pT, btnW, btnH );
				TextLayout.Draw( g, LT( "閉じる" ),
					ed[0], ed[1], ed[2], ed[3],
					Graphics.GetColorOfRGB( 0, 0, 0 ), 4, 34 );
				if ( btnList )
				{
					surface.GameView.AddTouch( g, 36,
						ed[0], ed[1], ed[2], ed[3],
						786632, TouchOption.Create().Margin( 0, 0, 0, 0 ) );
				}

				mX += btnW + 2;
				ed = apdat_.DrawCommandButton03( g, null,
					mX, pT, btnW, btnH,
					AppData.COLOR_WHITE, Graphics.GetColorOfRGB( 146, 146, 146 ), AppData.COLOR_BLACK,
					Graphics.GetColorOfRGB( 64, 188, 88 ),
					Graphics.GetColorOfRGB( 34, 177, 76 ),
					Graphics.GetColorOfRGB( 232, 248, 184 ) );
				TextLayout.Draw( g, LT( "<co=255,0,0>あきらめる</co>" ),
					ed[0], ed[1], ed[2], ed[3],
					Graphics.GetColorOfRGB( 0, 0, 0 ), 4, 34 );
				if ( btnList )
				{
					surface.GameView.AddTouch( g, 36,
						ed[0], ed[1], ed[2], ed[3],
						786633, TouchOption.Create().Margin( 0, 0, 0, 0 ) );
				}
			}
			else
			{
				mX = winX;
				int mX2 = mX + winW;

				int[] ed = apdat_.FillCaption2( g, mX, pT, 151, btnH,
					Graphics.GetColorOfRGB( 233, 251, 217 ), Graphics.GetColorOfRGB( 201, 255, 89 ) );
				apdat_.DrawGradationBox( g,
					ed[0] + 2, ed[1] + 2, ed[2] - 4, ed[3] - 4,
					Graphics.GetColorOfRGB( 163, 255, 140 ), Graphics.GetColorOfRGB( 76, 216, 40 ) );
				apdat_.resCom_.seb[203].DrawFrame( g, ed[0] + 51, ed[1] + 5,
					apdat_.resCom_.img, 0, -1 );
				g.SetColor( AppData.COLOR_BLACK );
				g.DrawString( LT( "出撃!" ), ed[0] + 72, ed[1] + ed[3] / 2, 32 );
				if ( btnList )
				{
					surface.GameView.AddTouch( g, 36,
						ed[0], ed[1], ed[2], ed[3],
						786532, TouchOption.Create().Margin( 0, 0, 0, 0 ) );
				}

				ed = apdat_.FillCaption2( g, mX2 - 65, pT, 65, btnH,
					Graphics.GetColorOfRGB( 233, 251, 217 ), Graphics.GetColorOfRGB( 201, 255, 89 ) );
				apdat_.DrawGradationBox( g,
					ed[0] + 2, ed[1] + 2, ed[2] - 4, ed[3] - 4,
					Graphics.GetColorOfRGB( 163, 255, 140 ), Graphics.GetColorOfRGB( 76, 216, 40 ) );
				apdat_.resCom_.seb[203].DrawFrame( g, ed[0] + 4, ed[1] + 5,
					apdat_.resCom_.img, 1, -1 );
				g.SetColor( AppData.COLOR_BLACK );
				TextLayout.Draw( g, LT( "買い物" ),
					ed[0] + 24, ed[1], ed[2] - 24 - 4, ed[3],
					AppData.COLOR_BLACK, 0, 34 );
				// A hint sprite blinks above the right button every 20 draw_ ticks once the stage
				// has a normal clear.
				if ( stageData.clear_ > 0 && draw_ / 20 % 2 == 0 )
				{
					apdat_.resCom_.seb[225].DrawFrame( g,
						ed[0] + ed[2] / 2, ed[1] - 15,
						apdat_.resCom_.img, 0, -1 );
				}
				if ( btnList )
				{
					surface.GameView.AddTouch( g, 36,
						ed[0], ed[1], ed[2], ed[3],
						786533, TouchOption.Create().Margin( 0, 0, 0, 0 ) );
				}
			}

			// Category 0 also gets the bottom-left member button. It is drawn in render mode 0,
			// 128, 127 while a stage is in progress, and normal mode is restored only after
			// PopClip. Its touch is registered only when no stage is in progress and btnList
			// holds.
			if ( groupData.category_ == 0 )
			{
				int handW = 64;
				int handH = 38;
				int handX = 4;
				int handY = VIEW_H - handH - 12;

				if ( apdat_.currentStage_ != null )
				{
					g.SetRenderMode( 0, 128, 127 );
				}
				apdat_.resInterface_.seb[14].DrawFrame( g, handX, handY, apdat_.resInterface_.img, 0, -1 );
				g.ClipRect( handX + 3, handY + 3, handW - 6, handH - 6, true );
				for ( int i = 0; i < apdat_.editResidents_[0].Size() && i < 4; i++ )
				{
					int posx = handX + handW - 14 - i * 12;
					int posy = handY + handH + 6;

					Human human = apdat_.editResidents_[0].ElementAt( i );
					human.DrawHuman( g, posx, posy, 150, 0 );
				}
				if ( !apdat_.IsFriendCostOK( false ) && loopCounter_ / 10 % 2 == 0 )
				{
					apdat_.resCom_.seb[84].DrawFrame( g,
						handX + 3, handY + ( handH - 23 ) / 2, apdat_.resCom_.img, 0, -1 );
				}
				g.PopClip();

				if ( apdat_.currentStage_ != null )
				{
					g.SetRenderMode( 0, 255, 0 );
				}
				else if ( btnList )
				{
					surface.GameView.AddTouch( g, 35,
						handX, handY, handW, handH, 787432,
						TouchOption.Create().Margin( 0, 0, 0, 0 ) );
				}
			}

			// The difficulty and stage-shop icons are drawn at menuY on the left and right edges,
			// both from qlist1_.
			DrawNanido( g, 4, menuY, qlist1_ );
			DrawStageShopIcon( g, VIEW_W - 42, menuY, qlist1_ );

			int scW = 63;
			int scH = 38;
			// The ranking button is centred vertically in the space below menuY. Its second line
			// depends on hiScore > 0 for the difficulty chosen above, and it is registered as
			// touch 35 with value 788432.
			int[] sq = apdat_.FillCaption3( g, 4, menuY + ( VIEW_H - menuY - scH ) / 2,
				scW, scH,
				Graphics.GetColorOfRGB( 128, 17, 138 ), Graphics.GetColorOfRGB( 246, 147, 255 ),
				Graphics.GetColorOfRGB( 219, 84, 231 ) );
			g.SetColor( AppData.COLOR_BLACK );
			TextLayout.Draw( g, LT( "Netﾗﾝｷﾝｸﾞ" ), sq[0] + 2, sq[1] + 2, sq[2] - 4, 12,
				AppData.COLOR_BLACK, 0, 2 );
			string scorevalue = LT( "未登録" );
			if ( hiScore > 0 )
			{
				scorevalue = LT( "登録済" );
			}
			TextLayout.Draw( g, scorevalue, sq[0] + 2, sq[1] + sq[3] - 2 - 20, sq[2] - 4, 20, AppData.COLOR_BLACK, 1, 66 );
			if ( btnList )
			{
				surface.GameView.AddTouch( g, 35,
					sq[0], sq[1], sq[2], sq[3], 788432,
					TouchOption.Create().Margin( 0, 0, 0, 0 ) );
			}

			// Page arrows appear only with more than one page. seb[9] frames 0 and 1 sit either
			// side of the centre and drift outward by draw_ % 20 / 5 (0 to 3 px), with values 16
			// and 18 and different Margin arguments for each.
			if ( ary2_.Size() > 1 )
			{
				if ( btnList )
				{
					surface.GameView.AddTouch( g, 39,
						VIEW_W / 2 - 55 - draw_ % 20 / 5 - 20 - 8, row1y + 12,
						apdat_.resInterface_.seb[9], 0, 16, TouchOption.Create( 4 ).Margin( 40, 0, 20, 0 ) );
				}
				if ( btnList )
				{
					surface.GameView.AddTouch( g, 39,
						VIEW_W / 2 + 60 + draw_ % 20 / 5 + 20 + 2, row1y + 12,
						apdat_.resInterface_.seb[9], 1, 18, TouchOption.Create( 4 ).Margin( 0, 40, 20, 0 ) );
				}
			}
		} 
		else
		{
			// Any other type_ is drawn by _draw3.
			_draw3( g );
		}
	}

}

}
