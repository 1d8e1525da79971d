/*
 * Draws one of six sub-form screens, picked by type_: a stamina-refill balloon, a stage-arrival
 * banner, two confirmation windows with buttons, a scrolling building picker and a scrolling
 * score-bonus list. frame_ drives the timed animations. apdat_ supplies sprite sheets, save data
 * and drawing helpers. ary1_ holds each mode's entries: Humans, Buildings or int arrays. Touch
 * regions are registered with GameView.AddTouch while drawing, so what can be tapped follows what
 * was drawn. Each ClipRect here is closed by a matching PopClip, and the list modes must call
 * ScrollList before reading listViewH_, numElements_, scrollValue_ or touchScroll_.
 */
using System;

using kairo;
using kairo.unity;
using kairo.unity.graph;
using kairo.unity.ui;
using kairo.unity.surface;
using kairo.unity.util;

//==========================================================
//
//サブフォーム
//
//==========================================================

//==========================================================
namespace form
{
//==========================================================
//サブフォーム
//==========================================================
public partial class SubForm : MyFormBase
{
	//==========================================================
	private void _draw12(Graphics g)
	{
		// True only when save data exists and its ints[10] is nonzero; the null check keeps the
		// index from being read on a missing save_.
		bool isMoviePlaying_ = apdat_.save_ != null && apdat_.save_.ints[10] != 0;

		if(type_ == TYPE_STAMINA_KAIHUKU)
		{
			//スタミナ全快バルーン
			int originX = g.GetOriginX();
			int originY = g.GetOriginY();
			try
			{
				g.SetOrigin(0f, 0f);
				if(isMoviePlaying_)
				{
					// The full-screen fill is drawn in render mode 1, then the mode goes back to 0
					// so the window itself is not blended.
					g.SetRenderMode(1, 128, 127);
					g.SetColor(main.AppData.COLOR_WHITE);
					g.FillRect(0f, 0f, view_.GetGameWidth(), view_.GetGameHeight());
					g.SetRenderMode(0, 255, 0);
				}
			}
			finally
			{
				g.SetOrigin(originX, originY);
			}

			string title =	LT("スタミナ全快！");
			int flag_ =		WNDFLAG_BOX;
			// DrawWindow returns an int array read through the WNDRET_ indices for the window and
			// its inner box.
			int[] wnd = DrawWindow(g, 224, 174, title, 7, 105, 6, flag_);

			g.SetColor(97, 116, 255);
			g.FillRect(wnd[WNDRET_LEFT] + 7, wnd[WNDRET_TOP] + 26, wnd[WNDRET_WIDTH] - 14, 77);
			// The clip is inset one pixel on every side of the 77-pixel blue panel, so the tiled
			// background cannot cover the panel's edge.
			g.ClipRect(wnd[WNDRET_LEFT] + 7+1, wnd[WNDRET_TOP] + 26+1, wnd[WNDRET_WIDTH] - 14-2, 77-2, true);

			//背景
			for(int i=0; i<2; i++)
			{
				// Two background frames are tiled 120 pixels apart at window top plus 160
				// (6+77+58+19); the clip trims whatever spills out.
				apdat_.resStageBG_.seb[0].DrawFrame(g, wnd[WNDRET_LEFT] + 7+1 + i*120, wnd[WNDRET_TOP] + 6 + 77 + 58 +19, apdat_.resStageBG_.img, 0, -1);
			}
			g.PopClip();

			//夕やけの家広場
			int w_=65;
			int h_=64;
			// Despite its name, x_ is a vertical position (window top + 30) and is passed as the y
			// argument.
			int x_=wnd[WNDRET_TOP] + 30;
			// This centers the 65-pixel scene: for a window width of 224 the offset is (224-65)/2
			// = 79.
			int x=wnd[WNDRET_LEFT]  + (wnd[WNDRET_WIDTH] -w_)/2;
			int[] pos = apdat_.DrawBuildBack(g, x, x_, w_, h_, false, true, Graphics.GetColorOfRGB(214,142,99), main.AppData.COLOR_WHITE);
			// Five strips of seb[38] start 3 pixels in and are 12 apart, so their x offsets run
			// from 3 to 51 inside the box that DrawBuildBack returned.
			for(int i=0; i<5; i++)
			{
				//緑ライン
				apdat_.resCom_.seb[38].DrawFrame(g, pos[0]+3+i*12, pos[1]+25, apdat_.resCom_.img, 0, -1);
			}

			int ani_start=30;

			// The 12-frame seb[60] effect plays only while frame_ is in 30..41, with zai_frame
			// running 0..11 at the centre of the scene.
			if(frame_ >= ani_start && frame_ < ani_start + 12)
			{
				int zai_frame=frame_ - ani_start;
				apdat_.resCom_.seb[60].DrawFrame(g, pos[0] + pos[2] /2 +0, pos[1] + pos[3] /2 +0, apdat_.resCom_.img, zai_frame, -1);
			}

			int ticket_y=wnd[WNDRET_TOP] + 92;

			// Before frame 30 the subtraction is negative and C#'s % keeps the sign, so the next
			// line clamps it to 0; after that both arrows loop through seb[41]'s frames together.
			int arrow_frame = (frame_-ani_start) % apdat_.resCom_.seb[41].GetMaxFrame();
			if(arrow_frame<0)arrow_frame=0;

			apdat_.DrawSebScale2(g, wnd[WNDRET_LEFT] + 20+16, ticket_y, apdat_.resCom_.seb[41], arrow_frame, 100, null, null);
			apdat_.DrawSebScale2(g, wnd[WNDRET_LEFT] + wnd[WNDRET_WIDTH] -20-16, ticket_y, apdat_.resCom_.seb[42], arrow_frame, 100, null, null);

			int revival_frame= frame_-ani_start;
			if(revival_frame<0) revival_frame=0;

			// revival_height grows from 0 to the box height as revival_frame advances (40 is
			// passed as the length). The clip therefore reveals the caption from the top down,
			// starting at frame 30.
			int revival_height=Graph.Easing(0, wnd[WNDRET_BOX_HEIGHT], 40, revival_frame, 0);
			g.SetClip(wnd[WNDRET_BOX_LEFT], wnd[WNDRET_BOX_TOP], wnd[WNDRET_BOX_WIDTH], revival_height);
			string caption = LT("スタミナが回復しました！");
			TextLayout.Draw(g, caption, wnd[WNDRET_BOX_LEFT], wnd[WNDRET_BOX_TOP], wnd[WNDRET_BOX_WIDTH], wnd[WNDRET_BOX_HEIGHT], main.AppData.COLOR_BLACK, 4, 34);
			g.ClearClip();

			// From frame 80 on, the seb[8] marker sits at the box's bottom-right corner.
			if(frame_ >= 80)
				apdat_.resCom_.seb[8].Draw(g, wnd[WNDRET_BOX_RIGHT] - 4, wnd[WNDRET_BOX_BOTTOM] - 5+0, apdat_.resCom_.img, -1);


			//タッチ判定
			//タッチイベントオン
			surface.GameView.AddTouch(2, TouchOption.Create(2));
		}else if(type_ == TYPE_REACH_STAGE)
		{
			if(isMoviePlaying_)
			{
				g.SetRenderMode(1, 128, 127);
				g.SetColor(main.AppData.COLOR_BLACK);
				g.FillRect(0f, 0f, VIEW_W, VIEW_H);
				g.SetRenderMode(0, 255, 0);
			}
			// Four staged counters come from the same frame_ with step 10 and indices 0 to 3; each
			// later element waits until its counter is above zero.
			int drawCount = GetAnimationFrame(frame_, 10, 0);
			int bottomFrame = GetAnimationFrame(frame_, 10, 1);
			int touchFrame = GetAnimationFrame(frame_, 10, 2);
			int escapeFrame = GetAnimationFrame(frame_, 10, 3);
			if(bottomFrame > 0)
			{
				int bottomHeight = 73;
				// The band's height eases from 9 to 73 and topY keeps it vertically centered, so
				// it opens outward from the middle of the screen.
				int calcBottomHeight = Graph.Easing(9, bottomHeight, 10, bottomFrame, 80);
				int topY = (VIEW_H -calcBottomHeight) /2;
				// The map entry for the current stage selects which background sprite is tiled
				// across the band.
				data.MapData mapData = apdat_.mapData_[apdat_.currentStage_.map_];
				g.ClipRect(0, topY, VIEW_W, calcBottomHeight, true);
				for(int i=0; i<VIEW_W; i+=120)
				{
					apdat_.resStageBG_.seb[mapData.eventSeb_].DrawFrame(g, i, VIEW_H/2 +50 +20, apdat_.resStageBG_.img, 0, -1);
				}
				//仲間たち
				int fx = (VIEW_W - (ary1_.Size() - 1) * 26) / 2;
				// fy uses the final 73-pixel height rather than the eased one, so characters stand
				// where they end up while the growing clip reveals them; fx centers them at a
				// 26-pixel pitch, e.g. three members start at (VIEW_W-52)/2.
				int fy = topY + bottomHeight -14;
				for(int i=0; i<ary1_.Size(); i++)
				{
					//出撃する仲間
					game.Human human = (game.Human)ary1_.ElementAt(i);
					human.Draw(g, fx, fy, 150, 0, null);
					fx += 26;
				}

				//仲間たちセリフ
				if(escapeFrame > 0)
				{
					apdat_.DrawFukidashi(g, VIEW_W/2, (VIEW_H-bottomHeight)/2+bottomHeight-37, main.AppData.FUKI.MAKENAIZO, true);
				}
				// The band clip is popped before the arrival caption, so the caption is drawn
				// unclipped just above the band.
				g.PopClip();

				//目的地についた
				if(touchFrame > 0)
				{
					// FillCaption2 returns the inner x, y, width and height used to lay out the
					// text; the 158-pixel strip is centered horizontally.
					int[] pp = apdat_.FillCaption2(g, (VIEW_W-158)/2, (VIEW_H-bottomHeight)/2-10, 158, 20, Graphics.GetColorOfRGB(160,174,105), Graphics.GetColorOfRGB(41,23,3));
					TextLayout.Draw(g, LT("敵の拠点についた"), pp[0], pp[1], pp[2], pp[3], main.AppData.COLOR_WHITE, 0, 34);
				}
			}
			// Touch id 2 is registered with no rectangle, unlike the confirm screens, which
			// register per-button ids.
			surface.GameView.AddTouch(2);
		}
		else if(type_ == TYPE_FRIEND_COST_OVER)
		{
			//フレンドコストオーバー
			int select = WNDFLAG_BOX;
			int[] pos = DrawWindow(g, 250, 110+22, LT("確認"), 8, 28, 28+14, 0, select);
			main.AppData.DrawStringShadow(g, LT("フレンドコストがオーバーしています。"), 120, pos[WNDRET_BOX_TOP]+18 -8, main.AppData.COLOR_BLACK, main.AppData.COLOR_GRAY, 2);
			main.AppData.DrawStringShadow(g, LT("お肉を使って出撃しますか？"), 120, pos[WNDRET_BOX_TOP]+18 +8, main.AppData.COLOR_BLACK, main.AppData.COLOR_GRAY, 2);
			// DrawNumImage returns an x position, and the seb[50] icon is placed 32 pixels to its
			// left.
			int pp = apdat_.DrawNumImage(g, 21, "", value1_, main.AppData.NUM_KO, 120, pos[WNDRET_BOX_TOP] + 45, 0, 2);
			apdat_.resCom_.seb[50].DrawFrame(g, pp-32, pos[WNDRET_BOX_TOP]+45-2, apdat_.resCom_.img, 0, -1);

			int bw = 100;
			int by = pos[WNDRET_BOTTOM] - 35;
			for(int i = 0; i < selectButtons_.Length; i ++)
			{
				// Buttons are spaced bw apart and centered on the window's middle: two buttons
				// land at -50 and +50, three at -100, 0 and +100.
				int bx = pos[WNDRET_LEFT] + pos[WNDRET_WIDTH] / 2 - (selectButtons_.Length - 1) * bw / 2 + i * bw;
				// Each button's touch id is 131072 combined with its index, so the handler gets
				// 131072, 131073 and so on.
				int[] pos_ = AddCommandButtonSmallCenter(g, bx, by, selectButtons_[i], 131072 | i);
			}

			//帯
			int[] pos2 = apdat_.FillCaption3(g, 14, pos[WNDRET_BOTTOM] + 4, 212, 20, Graphics.GetColorOfRGB(70,73,119), Graphics.GetColorOfRGB(131,211,219), Graphics.GetColorOfRGB(235,253,254));
			TextLayout.Draw(g, LT("アイテムでお肉を回復"), pos2[0], pos2[1], pos2[2], pos2[3], main.AppData.COLOR_BLACK, 0, 34);
			// The item strip gets its own touch id, 131172 (131072+100), which stays clear of the
			// button ids for up to 100 buttons.
			surface.GameView.AddTouch(g, 2, pos2[0], pos2[1], pos2[2], pos2[3], 131172, TouchOption.Create(256).Margin(10, 10, 10, 10));
		}
		else if(type_ == TYPE_SOUBI_KAIHATSU_ENTYOU)
		{
			//装備開発えんちょうする？
			int select = WNDFLAG_BOX;
			// Same layout as the friend-cost window, but with one line of text and no item strip.
			int[] pos = DrawWindow(g, 250, 110+22, LT("確認"), 8, 28, 28+14, 0, select);
			main.AppData.DrawStringShadow(g, LT("もうひと働きしてもらいますか？"), 120, pos[WNDRET_BOX_TOP]+18, main.AppData.COLOR_BLACK, main.AppData.COLOR_GRAY, 2);
			int pp = apdat_.DrawNumImage(g, 21, "", value1_, main.AppData.NUM_KO, 120, pos[WNDRET_BOX_TOP] + 45, 0, 2);
			apdat_.resCom_.seb[50].DrawFrame(g, pp-32, pos[WNDRET_BOX_TOP]+45-2, apdat_.resCom_.img, 0, -1);

			int bw = 100;
			int by = pos[WNDRET_BOTTOM] - 35;
			for(int i = 0; i < selectButtons_.Length; i ++)
			{
				int bx = pos[WNDRET_LEFT] + pos[WNDRET_WIDTH] / 2 - (selectButtons_.Length - 1) * bw / 2 + i * bw;
				int[] pos_ = AddCommandButtonSmallCenter(g, bx, by, selectButtons_[i], 131072 | i);
			}
		}
		else if(type_ == TYPE_BUILD_LIST_FRIEND_JOIN)
		{
			int originX = g.GetOriginX();
			int originY = g.GetOriginY();

			try
			{
				g.SetOrigin(0f, 0f);
				if(isMoviePlaying_)
				{
					g.SetRenderMode(1, 128, 127);
					g.SetColor(main.AppData.COLOR_WHITE);
					g.FillRect(0f, 0f, view_.GetGameWidth(), view_.GetGameHeight());
					g.SetRenderMode(0, 255, 0);
				}
			}
			finally
			{
				g.SetOrigin(originX, originY);
			}

			//画面サイズ
			int sheet_y = 41;

			int wnd_x = (VIEW_W-250)/2;
			int wnd_y = numMaxViewH_;

			int MARU_MAX=4;

			//-----------------
			//説明文
			//-----------------
			int[] pos_HT=DrawFullTitle(g, LT("どの建物に住んでもらいますか？"), 100);

			//-----------------
			//ウィンドウ
			//-----------------
			int title_h= 55;
			// Clamps wnd_x so the tab that sits title_h pixels to its left never starts at a
			// negative x.
			if(wnd_x - title_h<0)wnd_x=title_h;


			int window_left= wnd_x - title_h;
			int window_top= sheet_y - 5;
			int window_wide= title_h + 6;
			int window_height= 30;

			int tyokkin = Graphics.GetColorOfRGB(198,242,213);
			// pos_ holds the tab box's inner rectangle; the category label is drawn into it at the
			// end, after the list.
			int[] pos_ = apdat_.DrawArcBox(g, window_left, window_top, window_wide, window_height, Graphics.GetColorOfRGB(58,41,25), Graphics.GetColorOfRGB(255,255,255), tyokkin, tyokkin);

			//-----------------
			//スクロールリスト
			//-----------------
			int cell_height=66;
			// ScrollList must run first: it sets listViewH_ and the scroll fields that the frame,
			// scrollbar, touch and loop below read.
			ScrollList(cell_height, MARU_MAX, false, false);


			// ウィンドウ No.1
			//大枠
			int window_height_move = listViewH_;
			int window_height_totamu=0;

			int num=GetLinesNum();
			// Rows are 70 apart and the last gap is dropped, so 3 rows give 206 pixels of content.
			int scrollMax=num*70 -4;

			apdat_.DrawArcBox(g, wnd_x, sheet_y - 5, 250, window_height_move + 10, Graphics.GetColorOfRGB(58,41,25), Graphics.GetColorOfRGB(255,255,255), Graphics.GetColorOfRGB(198,242,213), Graphics.GetColorOfRGB(41,194,90));
			//スクロールバー
			apdat_.DrawVerticalScroll00(g, wnd_x + 250 +1, sheet_y, 8, window_height_move + window_height_totamu,
					-touchScroll_, scrollMax, window_height_move);

			//タッチクリップ
			g.ClipRect(0, sheet_y, VIEW_W, listViewH_, true);
			// On the first touch of id 0x11, a huge rectangle keeps the drag captured anywhere on
			// screen; otherwise the drag area is limited to the list.
			if(view_.CheckFirstTouch(0x11))
			{
				surface.GameView.AddTouch(g, 0x11, -1000, -1000, 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(32));
			}else {
				//---------------------------------------------------------
				//タッチの一番下・・・出来るだけ先に書け☆
				//---------------------------------------------------------
				surface.GameView.AddTouch(g, 0x11, wnd_x, sheet_y, 250+16, window_height_move, 0, TouchOption.Drag(1, 1).Flag(1));
			}
			//描画--
			for(int i=0; i < numElements_; i++)
			{
				// Rows more than one beyond the visible range are skipped, which avoids drawing
				// off-screen cells.
				if(i/numMaxViewW_<scrollValue_-1 || i/numMaxViewW_>(scrollValue_+numMaxViewH_+1)){
					continue;
				}
				// Columns sit 123 pixels apart and rows 70 apart, and touchScroll_ shifts every
				// row together.
				int box_x=wnd_x + (i%numMaxViewW_)*123;
				int box_y=sheet_y + (i/numMaxViewW_)*70 +touchScroll_;

				int huci_x=0+box_x +6;
				int huci_y=0+box_y +5;

				//バックカラー
				int back_color=Graphics.GetColorOfRGB(222,243, 239);
				if(select_ == i)
				{
					back_color=main.AppData.COLOR_LIGHT_YELLOW;
				}

				int xx_w = 105;
				int xx_h = 58;

				game.Building building_ = (game.Building)ary1_.ElementAt(i);
				int qibi=60;

				int face_w=30;
				int face_h=15;
				int face_y=50;

				// Half-sizes come from integer division: 30, 15 and 7 (15/2). Together with the
				// lines below, the default anchor is box_x+43 and box_y+44.
				int face_wH=qibi/2;
				int face_hH=face_w/2;
				int face_yH=face_h/2;

				int line_x0=box_x +6+ (105-face_wH)/2;
				int line_y0=box_y +5 +face_yH+30+2;

				int zai=-1;
				string title=string.Empty;
				string cap=string.Empty;
				int point=-1;

				data.ChipModel building_model = building_.GetModel();
				title=building_model.name_;
				cap=building_model.explain_;
				point=building_model.GetPrice();

				int width_num=building_model.GetWidthNum() -1;
				int height_num=building_model.GetHeightNum() -1;

				//左下への移動量
				line_x0-=(-width_num+height_num)*face_hH/2;
				line_y0-=(-width_num-height_num)*face_yH/4;
				if(height_num==0)
					line_y0-=face_yH;
				if(width_num==1 || width_num==2 )
					line_y0-=face_yH;
				// Model id 1 gets a face_y of 100 and an extra shift of 15 left and 1 up.
				if(building_model.id_==1)
				{
					face_y=100;
					line_x0-=face_hH;
					line_y0-=face_yH/4;

				}

				int[] build_pos2;

				bool enable = true;

				if(enable)
				{
					//背景
					build_pos2 = apdat_.DrawBuildBack(g, huci_x, huci_y, xx_w, xx_h ,select_==i);
					//背景画像合成
					g.ClipRect(build_pos2[0] +3, build_pos2[1] +3, build_pos2[2] -6, build_pos2[3]-6, true);
					// seb[16] is drawn inside the cell's background, clipped 3 pixels in from its
					// edges.
					apdat_.resCom_.seb[16].Draw(g, huci_x +52, huci_y+xx_h-10, apdat_.resCom_.img, -1);
					g.PopClip();
				}
				else
				{
					//背景
					build_pos2 = apdat_.DrawBuildBackDisable(g, huci_x, huci_y, xx_w, xx_h ,false);
				}

				g.ClipRect(build_pos2[0] +3, build_pos2[1] +3, build_pos2[2] -6, build_pos2[3]-6, true);
				apdat_.DrawChipModel(g, building_model, line_x0, line_y0, building_model.frame_, face_y);
				g.PopClip();

				// The level badge appears only for models with a nonzero levelMax_: below the
				// maximum it shows the number, and at the maximum it shows the seb[121] icon
				// instead.
				if(building_model.levelMax_ > 0)
				{
					apdat_.resCom_.seb[131].DrawFrame(g, huci_x-2, huci_y-2, apdat_.resCom_.img, 0, -1);

					if(building_model.level_ < building_model.levelMax_)
					{
						apdat_.DrawNumImage(g, 6, "", building_model.level_, "", huci_x-2+13, huci_y-2-1, 0, 1);
					}else {
						apdat_.resCom_.seb[121].DrawFrame(g, huci_x-2+13, huci_y-2+3, apdat_.resCom_.img, 0, -1);
					}

				}


				if(select_ == i)
				{
					apdat_.resCom_.seb[0].Draw(g, box_x+xx_w, box_y+29 +6, apdat_.resCom_.img, -1);
				}
				// Each drawn cell registers its own touch, with the list's top and height passed
				// so that taps outside the visible list can be excluded.
				AddScrollListTouch(g, huci_x, huci_y, 105, cell_height, sheet_y, window_height_move, i);
			}
			g.PopClip();


			//----------------------------------------------
			//建物のフレームと現在所属チームのズレ
			//----------------------------------------------
			int clip_x=window_left;
			int clip_y=window_top;
			// The tab box is redrawn 10 pixels wider than title_h but clipped to title_h+3 wide
			// and one pixel short, so its right end is cut off where the tab meets the list frame.
			int clip_w=title_h+3;
			int clip_h=window_height-1;

			g.ClipRect(clip_x, clip_y, clip_w, clip_h, true);

			apdat_.DrawArcBox(g, window_left, window_top, title_h+10, window_height, Graphics.GetColorOfRGB(58,41,25), Graphics.GetColorOfRGB(255,255,255), tyokkin, tyokkin);

			g.PopClip();

			//お品書き
			int text_color=main.AppData.COLOR_BLACK;
			// The category label is the last thing drawn, on top of the tab box that was redrawn.
			apdat_.resCom_.seb[130].DrawFrame(g, pos_[0] +4, pos_[1] +7, apdat_.resCom_.img, 1, -1);
			TextLayout.Draw(g, data.ChipModel.CATEGORY_NAME[1]
				, pos_[0] +4 +8, pos_[1] +4, pos_[2]-8-3-4 , (pos_[3]-8), text_color, 0, 34);
		}
		else if(type_ == TYPE_SCORE_BONUS)
		{
			//スコアボーナス
			g.SetRenderMode(1, 128, 127);
			g.SetColor(main.AppData.COLOR_BLACK);
			g.FillRect(0f, 0f, VIEW_W, VIEW_H);
			g.SetRenderMode(0, 255, 0);
			int[] pos = apdat_.FillCaption2(g, (VIEW_W - GUIDE_BOOK_LIST_H) / 2, 6, GUIDE_BOOK_LIST_H, 32, Graphics.GetColorOfRGB(0,0,255), Graphics.GetColorOfRGB(201,253,255));
			g.SetColor(main.AppData.COLOR_BLACK);
			g.DrawString(LT("スコアボーナス"), pos[0] + pos[2] / 2, pos[1] + 3, 2);
			g.DrawString(LT("合計"), pos[0] + 4, pos[1] + 16);
			// The total is centered in the width left after the 52-pixel "合計" label; its return x
			// places the seb[112] icon 26 pixels to its left.
			int total_x = apdat_.DrawNumImagePlusMinus(g, 20, lvalue_, "", pos[0] + 32 + 20 + (pos[2] - 32 - 20) / 2, pos[1] + 17, 0, 2);
			apdat_.resCom_.seb[112].DrawFrame(g, total_x - 26, pos[1] + 20 - 1, apdat_.resCom_.img, 0, -1);

			int[] pos2 = apdat_.FillCaption2(g, (VIEW_W - GUIDE_BOOK_LIST_H) / 2, VIEW_H - 22, GUIDE_BOOK_LIST_H, 20, Graphics.GetColorOfRGB(0,0,255), Graphics.GetColorOfRGB(201,253,255));
			g.SetColor(main.AppData.COLOR_BLACK);
			g.DrawString(LT("クリアタイム"), pos2[0] + 8, pos2[1] + pos2[3] / 2, 32);
			// The clear time passed is save_.lngs[8] divided by 20, and the bonus percentage is
			// right-aligned 3 pixels inside the strip.
			apdat_.DrawTimeImage(g, apdat_.save_.lngs[8] / 20, pos2[0] + 120, pos2[1] + pos2[3] / 2, 36, 24);
			apdat_.DrawNumImagePlusMinus(g, 21, apdat_.GetClearTimeBonusPercent(), main.AppData.NUM_PERCENT, pos2[0] + pos2[2] - 3, pos2[1] + pos2[3] / 2, 0, 36);

			int cell_height = 15;
			int wnd_x = (VIEW_W - 286) / 2;
			int wnd_y = numMaxViewH_;
			int MARU_MAX = 1;

			ScrollList(14, MARU_MAX, false, false);

			int sheet_y = 42;
			int window_height_kerikeri = 0;
			int window_height = listViewH_;
			int num = GetLinesNum();
			// Rows are 15 pixels apart, so scrollMax is the row count times 15, less 1.
			int scrollMax = num * cell_height - 1;

			//スクロールバー
			apdat_.DrawVerticalScroll00(g, wnd_x + 286 + 4, sheet_y, 8, window_height + window_height_kerikeri, -touchScroll_, scrollMax, window_height);

			//タッチクリップ
			g.ClipRect(0, sheet_y, VIEW_W, listViewH_, true);

			if(view_.CheckFirstTouch(17))
			{
				surface.GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(32));
			}else {
				//---------------------------------------------------------
				//タッチの一番下・・・出来るだけ先に書け☆
				//---------------------------------------------------------
				surface.GameView.AddTouch(g, 17, wnd_x, sheet_y, 286, window_height, 0, TouchOption.Drag(1, 1).Flag(1));
			}

			for(int i = 0; i < numElements_; i ++)
			{
				if(i / numMaxViewW_ < scrollValue_ - 1 || i / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1)
				{
					continue;
				}
				int x0 = wnd_x + (i % numMaxViewW_) * 286;
				int y0 =  sheet_y + (i / numMaxViewW_) * cell_height + touchScroll_;
				// Each entry is an int array: [0] indexes battleBonusData_, [1] is passed to
				// GetHuman, and [2] is the clear time.
				int[] offset = (int[])ary1_.ElementAt(i);
				data.BattleBonusData net = apdat_.battleBonusData_[offset[0]];
				//自分とチィム名
				game.Human human = apdat_.GetHuman(offset[1]);
				int clearTime = offset[2];
				//誰だれ・・・誰がいるか
				int pp = -1;
				string ppstr = string.Empty;
				// Team lookup runs only when the current stage's type_ is 0. Otherwise ppstr stays
				// empty and only the name is shown.
				if(apdat_.currentStage_.type_ == 0)
				{
					for(int j = 0; j < apdat_.teamBattleData_.Length; j ++)
					{
						// Teams are skipped when they are null, have a state_ other than 1, or
						// pass Check(2). The first team containing this Human wins, labelled with
						// its 1-based number; pp only marks that a match was found.
						if(apdat_.teamBattleData_[j] == null)
						{
							continue;
						}
						if(apdat_.teamBattleData_[j].state_ != 1)
						{
							continue;
						}
						if(apdat_.teamBattleData_[j].Check(2))
						{
							continue;
						}
						java.util.Vector temp_ = (java.util.Vector)apdat_.editResidents_[j];
						for(int k = 0; k < temp_.Size(); k ++)
						{
							game.Human human_ = (game.Human)temp_.ElementAt(k);
							if(human == human_)
							{
								pp = i;
								ppstr = LT("チーム<0>", j + 1);
								break;
							}
						}
						if(pp != -1)
						{
							break;
						}
					}
				}

				g.SetColor(main.AppData.COLOR_WHITE);
				g.FillRect(x0, y0, 286, 14);
				// The Human's name and the team label are joined with a tab and passed to
				// StringUtil.Replace along with the bonus entry's text.
				string caption=StringUtil.Replace(net.text_, human.GetName() + "\t" + ppstr);
				main.AppData.DrawString(g, caption, x0+50, y0+7, main.AppData.COLOR_BLUE, 33, 10);
				apdat_.DrawTimeImage(g, clearTime, x0+40, y0+7, 36, 24);
				// The right column alternates every 20 ticks of draw_. For example, 0 to 19 shows
				// the score percent, and 20 to 39 shows whichever gauge or HP bonuses are above
				// zero.
				if(draw_ / 20 % 2 == 0)
				{
					apdat_.DrawNumImagePlusMinus(g, 21, net.bonusScore_, main.AppData.NUM_PERCENT, x0+286-5, y0+7, 0, 36);
				}else {
					if(net.bonusGattaiGauge_ > 0)
					{
						main.AppData.DrawStringBold(g, StringUtil.Replace(LT("合体ｹﾞｰｼﾞ +<0>%"), java.lang.JString.ValueOf(net.bonusGattaiGauge_)), x0+286-5, y0+7, main.AppData.COLOR_BLUE, main.AppData.COLOR_WHITE, 36, 10, false);
					}
					if(net.bonusHenshinGauge_ > 0)
					{
						main.AppData.DrawStringBold(g, StringUtil.Replace(LT("変身ｹﾞｰｼﾞ +<0>%"), java.lang.JString.ValueOf(net.bonusHenshinGauge_)), x0+286-5, y0+7, main.AppData.COLOR_BLUE, main.AppData.COLOR_WHITE, 36, 10, false);
					}
					if(net.bonusSkillGauge_ > 0)
					{
						main.AppData.DrawStringBold(g, StringUtil.Replace(LT("ｽｷﾙｹﾞｰｼﾞ +<0>%"), java.lang.JString.ValueOf(net.bonusSkillGauge_)), x0+286-5, y0+7, main.AppData.COLOR_BLUE, main.AppData.COLOR_WHITE, 36, 10, false);
					}
					if(net.bonusHp_ > 0)
					{
						main.AppData.DrawStringBold(g, LT("HP回復"), x0+286-5, y0+7, main.AppData.COLOR_BLUE, main.AppData.COLOR_WHITE, 36, 10, false);
					}
				}
			}
			g.PopClip();
		}
	}
}

}
