/*
 * Draws the sub-form's information panels: a company summary with technology values, a difficulty
 * badge, a grid of stage shop icons, a resident card, an equipment development box and a base
 * equipment panel. It also handles teardown when the form finishes. Every draw method reads shared
 * state from apdat_, mainly its sprite banks in resCom_ and its data tables, and each places its
 * contents relative to the inner rectangle (x, y, w, h) returned by the frame helpers
 * FillCaption2/3, DrawWindow05 or DrawBoxCaption3/4. Finish frees event resources, runs a pending
 * delayed script, clears new-item flags, refreshes the menu and saves only when no other form of
 * id 4 or 7 is still open.
 */
using game;
using main;
using kairo.unity.form;
using kairo.unity.ui;
using data;

using java.lang;
using kairo.common.cfg;
using kairo.unity.util;
using java.util;
using system;

namespace form {

public partial class SubForm : MyFormBase {

	// ****************************************************
	// サブフォームタイプ
	//
	// ****************************************************

	//**************************************************************************
	// 本社情報一覧描画
	//
	void DrawHonsyaJyouhou(Graphics g, int left, int top) {
		// Only the first company entry is used; its assets, speed and subsidiary count supply the
		// three value rows below.
		data.CompanyData comData = apdat_.companyData_[0];

		int mainTop = top;
		int mainW = 150;
		int mainH = 87;
		// In English the upper panel grows to 90 px and the second panel is pulled up 3 px, so the
		// second panel still starts at top+90 in both cases: top+87+3 normally, or top+90+3-3 in
		// English.
		if( Language.English() ) {
			mainH += 3;
		}

		int mainTop2 = mainTop+mainH+3;
		if( Language.English() ) {
			mainTop2 -= 3;
		}
		int mainW2 = 150;
		int mainH2 = 72;
		
		int mainLeft = left;
		int mainLeft2 = left;

		int[] xywh;
		// The 18-px header strip is drawn first, and the body starts at mainTop+16, so the two
		// overlap by 2 px; each DrawWindow05 call returns the inner rectangle used to place the
		// text.
		xywh = apdat_.DrawWindow05(g, mainLeft, mainTop, mainW, 18, AppData.COLOR_BLACK,
								Graphics.GetColorOfRGB(0x40, 0x40, 0x40),
								Graphics.GetColorOfRGB(0xff, 0xff, 0xff),
								Graphics.GetColorOfRGB(0x6f, 0xd0, 0xe3),
								Graphics.GetColorOfRGB(0xb5, 0xf3, 0xff),
								Graphics.GetColorOfRGB(0xb5, 0xf3, 0xff));
		TextLayout.Draw(g, LT("すこやかﾎｰﾙﾃﾞｨﾝｸﾞｽ"), xywh[0], xywh[1], xywh[2], 16, AppData.COLOR_BLACK, 0, 34);
		xywh = apdat_.DrawWindow05(g, mainLeft, mainTop+16, mainW, mainH-16, AppData.COLOR_BLACK,
								Graphics.GetColorOfRGB(0x40, 0x40, 0x40),
								Graphics.GetColorOfRGB(0xff, 0xff, 0xff),
								Graphics.GetColorOfRGB(0x80, 0x80, 0x80),
								Graphics.GetColorOfRGB(0xff, 0xff, 0xff),
								Graphics.GetColorOfRGB(0xcd, 0xcd, 0xcd));
		// Two layouts exist; in both, the values are right-aligned 8 px inside the inner right
		// edge, and the rating sprite uses the frame from CompanyData.GetKakuduke().
		if( AppData.IsJapaneseStyle() ) {
			AppData.DrawStringBold(g, LT("格付け"),	xywh[0]+6, xywh[1]+5+1,  AppData.COLOR_BLACK, AppData.COLOR_WHITE, 1, 11);
			AppData.DrawStringBold(g, LT("予算"), xywh[0]+6,   xywh[1]+4+16+1, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 1, 11);
			AppData.DrawStringBold(g, LT("資金調達"), xywh[0]+6, xywh[1]+4+32+1, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 1, 11);
			AppData.DrawStringBold(g, LT("子会社"), xywh[0]+6,  xywh[1]+4+48+1, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 1, 11);
			g.SetColor(AppData.COLOR_BLACK);
			apdat_.resCom_.seb[21].DrawFrame(g,xywh[0]+xywh[2]-8,xywh[1]+5,
							apdat_.resCom_.img,CompanyData.GetKakuduke(),-1);	// 格付け
			// Assets and speed are stored in tenths, so a GetShisan() of 1234 is shown as 123.4 in
			// the <0> slot.
			g.DrawString(StringUtil.Replace(LT("<0>万G"), (comData.GetShisan()/10.0f).ToString("0.0")), xywh[0]+xywh[2]-8, xywh[1]+5+16, Graphics.RIGHT);	// 資金
			g.DrawString(StringUtil.Replace(LT("<0>万G/秒"), (comData.GetSpeed()/10.0f).ToString("0.0")),   xywh[0]+xywh[2]-8, xywh[1]+5+32, Graphics.RIGHT);	// 資金
			g.DrawString(StringUtil.Replace(LT("<0>社"), java.lang.JString.ValueOf(comData.GetCompanyNum())), xywh[0]+xywh[2]-8,  xywh[1]+5+48, Graphics.RIGHT);	// 子会社
		}
		else {
			// The other style uses size-9 bold labels on a roughly 18-px row pitch and draws an
			// orange 1-px underline under each row, instead of the 16-px pitch used above.
			AppData.DrawStringBold(g, LT("格付け"),	xywh[0]+6, xywh[1]+2,  AppData.COLOR_BLACK, AppData.COLOR_WHITE, 1, 9);
			AppData.DrawStringBold(g, LT("予算"), xywh[0]+6,   xywh[1]+15, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 1, 9);
			AppData.DrawStringBold(g, LT("資金調達"), xywh[0]+6, xywh[1]+15+18, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 1, 9);
			AppData.DrawStringBold(g, LT("子会社"), xywh[0]+6,  xywh[1]+15+36, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 1, 9);
			g.SetColor(Graphics.GetColorOfRGB(0xf4,0x9e,0x4e));		// オレンジ色
			g.FillRect(xywh[0]+4,xywh[1]+2+10,xywh[2]-8,1);				// 格付け下線
			g.FillRect(xywh[0]+4,xywh[1]+13+17,xywh[2]-8,1);			// 予算下線
			g.FillRect(xywh[0]+4,xywh[1]+13+19+17,xywh[2]-8,1);			// 資金調達下線
			g.FillRect(xywh[0]+4,xywh[1]+13+38+17,xywh[2]-8,1);			// 子会社下線
			g.SetColor(AppData.COLOR_BLACK);
			apdat_.resCom_.seb[21].DrawFrame(g,xywh[0]+xywh[2]-8,xywh[1]+2,
							apdat_.resCom_.img,CompanyData.GetKakuduke(),-1);	// 格付け

			g.DrawString(LF("9,,"), StringUtil.Replace(LT("<0>万G"), (comData.GetShisan()/10.0f).ToString("0.0")), xywh[0]+xywh[2]-8, xywh[1]+13+9, Graphics.RIGHT);	// 資金
			g.DrawString(LF("9,,"), StringUtil.Replace(LT("<0>万G/秒"), (comData.GetSpeed()/10.0f).ToString("0.0")),   xywh[0]+xywh[2]-8, xywh[1]+13+19+9, Graphics.RIGHT);	// 資金
			g.DrawString(LF("9,,"), StringUtil.Replace(LT("<0>社"), java.lang.JString.ValueOf(comData.GetCompanyNum())), xywh[0]+xywh[2]-8,  xywh[1]+13+38+9, Graphics.RIGHT);	// 子会社
		}

		xywh = apdat_.DrawWindow05(g, mainLeft2, mainTop2, mainW2, 18, AppData.COLOR_BLACK,
								Graphics.GetColorOfRGB(0x40, 0x40, 0x40),
								Graphics.GetColorOfRGB(0xff, 0xff, 0xff),
								Graphics.GetColorOfRGB(0xa6, 0xea, 0x67),
								Graphics.GetColorOfRGB(0xd9, 0xff, 0xb5),
								Graphics.GetColorOfRGB(0xd9, 0xff, 0xb5));
		TextLayout.Draw(g, LT("ﾃｸﾉﾛｼﾞｰ"), xywh[0], xywh[1], xywh[2], 16, AppData.COLOR_BLACK, 0, 34);
		xywh = apdat_.DrawWindow05(g, mainLeft2, mainTop2+16, mainW2, mainH2-16, AppData.COLOR_BLACK,
								Graphics.GetColorOfRGB(0x40, 0x40, 0x40),
								Graphics.GetColorOfRGB(0xff, 0xff, 0xff),
								Graphics.GetColorOfRGB(0x80, 0x80, 0x80),
								Graphics.GetColorOfRGB(0xff, 0xff, 0xff),
								Graphics.GetColorOfRGB(0xcd, 0xcd, 0xcd));
		// Five values, two per row: i = 0..4 gives (ix,iy) = (0,0),(1,0),(0,1),(1,1),(0,2), so the
		// third row holds a single cell.
		for(int i=0;i<5;i++) {
			int ix = i%2;
			int iy = i/2;
			// The Japanese style puts cells 76 px apart and adds the PARAM_NAME label; the other
			// style puts them 72 px apart, draws an aqua box around each cell and shows no name.
			if( AppData.IsJapaneseStyle() ) {
				int x = xywh[0]+2+ix*76;
				int y = xywh[1]+5+iy*17;
				apdat_.resCom_.seb[165].DrawFrame(g,x,	y, apdat_.resCom_.img, i, -1);
				AppData.DrawString(g, data.ChipModel.PARAM_NAME[i], x+14, y+1, AppData.COLOR_BLACK, 1, 10);
				apdat_.DrawNumImage(g, 21, "",
					apdat_.GetBuildParamAll(i), "",
					x+68, y+1,0,4);
			}
			else {
				int x = xywh[0]+4+ix*72;
				int y = xywh[1]+4+iy*17;
				AppData.DrawRect(g, x-1,y-2, 72, 17, AppData.COLOR_AQUA);
				apdat_.resCom_.seb[165].DrawFrame(g,x,	y, apdat_.resCom_.img, i, -1);
				apdat_.DrawNumImage(g, 21, "",
					apdat_.GetBuildParamAll(i), "",
					x+68, y+1,0,4);
			}
		}
	}

	//**************************************************************************
	// 難易度描画
	//
	void DrawNanido(Graphics g, int x, int y, int[][] list) {
		// The badge has a fixed size of 63x38; the magenta band fills the lower area behind the
		// difficulty text.
		int w = 63;
		int h = 38;

		int[] xywh;
		xywh = apdat_.FillCaption3(g,x,y,w,h,
			Graphics.GetColorOfRGB(0x80, 0x11, 0x8a),
			Graphics.GetColorOfRGB(0xDB, 0x54, 0xE7),
			Graphics.GetColorOfRGB(0xf6, 0x93, 0xff));

		g.SetColor(255,0,255);
		g.FillRect(x+3,y+17,w-6,18);
		g.SetColor(0x33,0xff,0x63);
		AppData.DrawStringBold(g, LT("難易度"), xywh[0]+xywh[2]/2, xywh[1]+4,
							Graphics.GetColorOfRGB(0x37,0x8c,0x33),
							Graphics.GetColorOfRGB(0x33,0xff,0x63),
							2, Language.English() ? 10 : 12);
		// list[0] holds indices into stageShopData_ and list[1] holds one flag per entry; cnt
		// counts entries whose flag is nonzero and whose shop type_ is 1.
		int cnt = 0;
		for(int i=0;i<list[0].Length;i++) {
			if( list[1][i] == 0 ) {
				continue;
			}
			data.StageShopData stageShop = apdat_.stageShopData_[list[0][i]];
			if( stageShop.type_ == 1 ) {
				cnt++;
			}
		}

		g.SetColor(AppData.COLOR_WHITE);
		// cnt indexes TEXT_NANIDO directly, so that table needs an entry for every count from 0 up
		// to list[0].Length.
		g.DrawString(data.StageShopData.TEXT_NANIDO[cnt], xywh[0]+xywh[2]/2, xywh[1]+21, Graphics.CENTER);
	}

	// **************************************************************
	// 登攀地付近に表示するステージアイコン描画
	//
	void DrawStageShopIcon(Graphics g, int x, int y, int[][] list) {
		// Icons sit in a two-column grid, 19 px across and 18 px down; for example, i=3 lands at
		// (x+19, y+18).
		for(int i=0;i<list[0].Length;i++) {
			int ix = i%2;
			int iy = i/2;
			int px = x+ix*19;
			int py = y+iy*18;
			data.StageShopData stageShop = apdat_.stageShopData_[list[0][i]];
			// Entries whose flag is 0 are drawn in render mode (0,128,0x7f), and the normal mode
			// (0,0xff,0) is set again straight after each icon so later drawing is unaffected.
			if( list[1][i] == 0 ) {
				g.SetRenderMode(0,128,0x7f);
			}
			apdat_.DrawSebScale2(g, px, py, apdat_.resCom_.seb[136],
						stageShop.icon_, 50, null, null);
			if( list[1][i] == 0 ) {
				g.SetRenderMode(0,0xff,0);
			}
		}
	}

	/// <summary>
	/// Draws a 140x54 card for one resident. Index 0 uses the red palette and the extra marker
	/// frame 87; every other index uses blue.
	/// </summary>
	public int[] DrawEditTeamResident(Graphics g, int x, int y, Human human, int index) {
		int actCol = Graphics.GetColorOfRGB(0xc6,0x46,0x3d);
		int inaCol = Graphics.GetColorOfRGB(0xff, 0xd5, 0xd2);
		if( index != 0 ) {
			actCol = Graphics.GetColorOfRGB(0x65, 0x6c, 0xf4);
			inaCol = Graphics.GetColorOfRGB(0xbe, 0xc1, 0xff);
		}
		int[] xywh = apdat_.FillCaption2(g,x,y,140,54, actCol, inaCol);
		if( index == 0 ) {
			apdat_.resCom_.seb[87].DrawFrame(g, xywh[0]+1, xywh[1]-6, apdat_.resCom_.img, 0);
		}

		// 装備画像
		int spaceX = 40;
		int spaceY = 40;
		int spaceLeft = x+2;
		int spaceTop = y+7;
		// A null human dims the whole equipment area and labels it with the empty text, and the
		// normal render mode is set again once the label is drawn.
		if( human==null ) {
			g.SetRenderMode(0,128,0x7f);
		}

		// Only equipment slot 0 is shown; DrawEquipPanel returns the rectangle co, which anchors
		// the human sprite and the friend cost.
		game.Equip equip = null == human ? null : human.equip_[0];
		int[] co = DrawEquipPanel(g, equip, spaceLeft, spaceTop,
					spaceX, spaceY, false, true,
					true, false, false, false);
		if( human==null ) {
			AppData.DrawString(g, LT("空"), co[0]+co[2]/2, co[1]+co[3]/2, 
				Graphics.GetColorOfRGB(0xfa,0xfa,0x54), 34,10);
			g.SetRenderMode(0,0xff,0);
		}
		else {
			// With equipment, the sprite is placed 10 px from the panel's left edge; without it,
			// the sprite is centred horizontally and raised 3 px more.
			if( human.equip_[0] != null ) {
				human.Draw(g, co[0]+10,co[1]+co[3]-3, 149, 0);
			}
			else {
				human.Draw(g, co[0]+co[2]/2,co[1]+co[3]-6, 149, 0);
			}
			// Four battle values are shown 10 px apart, with icons at +45 and numbers at +82 from
			// the caption's left edge.
			for(int i=0;i<4;i++) {
				apdat_.resCom_.seb[164].DrawFrame(g, xywh[0]+45,xywh[1]+2+10*i,
							apdat_.resCom_.img,
							i, -1);
				apdat_.DrawNumImage(g, 14, "",
								human.GetParamBattle(i), "",
								xywh[0]+82, xywh[1]+3+10*i, 0, 4);

			}

			// パーツ描画
			int speedLevel = 1;
			int speedLevel2 = 1;
			int speedLevel3 = 1;
			speedLevel = human.GetSpeedPower();
			speedLevel2 = human.GetSpeedHenshin();
			speedLevel3 = human.GetSpeedSkill();
			
			data.SkillData skillData = human.GetSkill();
	
			// Three rows follow, 10 px apart, one for each speed value; each row has an icon frame
			// (0, 1, 2), a gauge and the numeric level.
			apdat_.resCom_.seb[167].DrawFrame(g, xywh[0]+94,xywh[1]+4,
						apdat_.resCom_.img,
						0, -1);
			apdat_.DrawSpeedGauge(g, xywh[0]+94+10,xywh[1]+5,
						speedLevel);
			apdat_.DrawNumImage(g, 2, "",
									speedLevel, "",
							xywh[0]+94+35, xywh[1]+4, 0, 1);

			apdat_.resCom_.seb[167].DrawFrame(g, xywh[0]+94,xywh[1]+4+10,
						apdat_.resCom_.img,
						1, -1);
			apdat_.DrawSpeedGauge(g, xywh[0]+94+10,xywh[1]+5+10,
						 speedLevel2);
			apdat_.DrawNumImage(g, 2, "",
									speedLevel2, "",
							xywh[0]+94+35, xywh[1]+4+10, 0, 1);

			apdat_.resCom_.seb[167].DrawFrame(g, xywh[0]+94,xywh[1]+4+20,
						apdat_.resCom_.img,
						2, -1);
			apdat_.DrawSpeedGauge(g, xywh[0]+94+10,xywh[1]+5+20,
						speedLevel3);
			apdat_.DrawNumImage(g, 2, "",
									speedLevel3, "",
							xywh[0]+94+35, xywh[1]+4+20, 0, 1);

			apdat_.resCom_.seb[163].DrawFrame(g, xywh[0]+44,xywh[1]+41,
								apdat_.resCom_.img,
								0, -1);
			// The localized "none" text is used when GetSkill() returns null.
			string strSkill = LT("なし");
			if( null != skillData ) {
				strSkill = skillData.name_;
			}
			AppData.DrawString(g, strSkill,
				xywh[0]+66+18*2, xywh[1]+42, 
				AppData.COLOR_BLACK, 2, 10);

			// The friend cost appears only when friend_ is set; DrawNumImage returns an x
			// position, and the icon is placed 23 px to the left of it.
			if( human.friend_ != null ) {
				// 友情必要数
				int x2 = apdat_.DrawNumImage(g, 25, "",
									human.GetFriendCost(), "",
									co[0]+co[2],
									xywh[1]+xywh[3]-11, 0, 4);
				apdat_.resCom_.seb[59].DrawFrame(g, x2-23,	xywh[1]+xywh[3]-10,
							apdat_.resCom_.img,10, -1);
			}
		}
		// Returns the caption rectangle, not the equipment rectangle co.
		return xywh;
	}

	// ソウビヒン開発情報
	public void DrawSoubihinKaihatsuInfo(Graphics g,data.EquipData data,bool explain) {
		int[] xywh;

		int width = 240;
		int height = 64;
		// The 240x64 box is centred horizontally at y=48: its left edge is (VIEW_W-240)/2.
		xywh = apdat_.DrawBoxCaption3(g, ((VIEW_W-width)/2), 48, width, height,
			Graphics.GetColorOfRGB(0xc7, 0xdd, 0xee),
			Graphics.GetColorOfRGB(0xe9, 0xff, 0xfd));

		int width2 = 50;
		int height2 = 50;
		int[] xywh3 = apdat_.DrawBoxCaption4(g, xywh[0]+4, xywh[1]+7, width2, height2,
			Graphics.GetColorOfRGB(0xc4, 0xbf, 0x41),
			Graphics.GetColorOfRGB(0xfc, 0xf9, 0x94));
		// The item is drawn at the bottom centre of the 50x50 inner box, 4 px above its bottom
		// edge.
		data.Draw(g, xywh3[0]+xywh3[2]/2,xywh3[1]+xywh3[3]-4);
		g.SetColor(AppData.COLOR_BLACK);
		g.DrawString(data.name_,xywh[0]+60, xywh[1]+6);
		// rank_ indexes DIFFICULTY_TEXT, so it must be within that table's range.
		g.DrawString(LT("難易度 <0>", EquipData.DIFFICULTY_TEXT[data.rank_]), xywh[0]+xywh[2]-6, xywh[1]+5,Graphics.RIGHT);
		int offsetX = 60;
		int w = 100;

		// A 2x2 grid where index = i*2+j runs from 0 to 3; columns are 100 px apart and rows 14 px
		// apart, starting 19 px below the box top, and each value GetParam(index,1) sits 60 px
		// right of its cell.
		for(int i=0;i<2;i++) {
			for(int j=0;j<2;j++) {
				int x = xywh[0]+offsetX+w*j;
				int y = xywh[1]+5+14*(i+1);
				int index = i*2+j;
				apdat_.resCom_.seb[164].DrawFrame(g, x, y+1,
							apdat_.resCom_.img,
							index, -1);
				g.SetColor(AppData.COLOR_BLACK);
				apdat_.resCom_.seb[164].DrawFrame(g, x+12, y,
							apdat_.resCom_.img,
							index, -1);
				apdat_.DrawNumImage(g, 20, "",
							data.GetParam(index,1), "",
							x+offsetX, y, 0, 2);
			}
		}

		g.SetColor(AppData.COLOR_BLACK);
		g.DrawString(LT("開発度"), xywh[0]+60, xywh[1]+5+42);
		apdat_.DrawFillGaugeBar(g, xywh[0]+105, xywh[1]+5+42,
					80, 12, 
					data.exp_, data.kaihatsuExp_,
					AppData.COLOR_BLACK, AppData.COLOR_BLUE, AppData.COLOR_WHITE);
		// For example, exp_ 45 with kaihatsuExp_ 120 gives 37.5; the division is done in float, so
		// a zero denominator does not throw.
		float percent = data.exp_*100.0f/data.kaihatsuExp_;
		g.DrawString(StringUtil.Replace(LT("<0>％"),percent.ToString("0.0")),
			xywh[0]+105+80+4, xywh[1]+5+42,1);

		if( explain ) {
			// The optional description box has the same width and sits 2 px below the first box.
			xywh = apdat_.DrawBoxCaption3(g, ((VIEW_W-240)/2), xywh[1]+xywh[3]+2, 240, 55,
				Graphics.GetColorOfRGB(0xc7, 0xdd, 0xee),
				Graphics.GetColorOfRGB(0xe9, 0xff, 0xfd));
			TextLayout.Draw(g, LT("説明文"), xywh[0], xywh[1], xywh[2], xywh[3], AppData.COLOR_BLACK, 4, 34);
		}
	}

	/// <summary>
	/// Draws a 16-px name strip, then a body 40 px tall starting at y+15; it always returns the
	/// rectangle passed in, whatever data holds.
	/// </summary>
	public int[] DrawKichiEquipDataPanel(Graphics g, int x, int y, int w, int h,data.KichiEquipData data) {
		int iconw = 39;
		int nameHeight = 40;
		int explainW = w-iconw;
		int explainY = nameHeight;
		int[] nameRect = apdat_.FillCaption3(g,x,y,w,16,AppData.COLOR_BLACK,AppData.COLOR_WHITE,
				Graphics.GetColorOfRGB(0xa8,0xff,0xe3));
		g.SetColor(AppData.COLOR_BLACK);
		// With null data only empty frames are drawn.
		if( data != null ) {
			if( Language.Japanese() ) {
				g.DrawString(LF("10,,"), data.GetName(), nameRect[0]+34, nameRect[1]+2, 1);
			}
			else {
				g.PushFont(10);
				TextLayout.Draw(g, data.GetName(), nameRect[0]+37, nameRect[1]+2,
					75, 12,
					AppData.COLOR_BLACK, 0, 32);
				g.PopFont();
			}
			apdat_.resCom_.seb[131].DrawFrame(g, nameRect[0]+4, nameRect[1]+3,
							apdat_.resCom_.img,0, -1);
			// Below levelLimit_ the numeric level is shown; at the limit frame 121 replaces it.
			if( data.level_ < data.levelLimit_ ) {
				apdat_.DrawNumImage(g, 21, "",
					data.level_, "",
					nameRect[0]+4+15, nameRect[1]+3, 0, 1);
			}
			else {
				// レベルがマックス
				apdat_.resCom_.seb[121].DrawFrame(g, nameRect[0]+4+12, nameRect[1]+3+3,
								apdat_.resCom_.img, 0, -1);
			}
			// The cost appears only when it is positive, with its icon 20 px left of the x
			// position that DrawNumImage returns.
			if( data.cost_ > 0 ) {
				int cx = apdat_.DrawNumImage(g, 20, "",
					data.cost_, "",nameRect[0]+nameRect[2]-4, nameRect[1]+3, 0, 4);
				apdat_.resCom_.seb[50].DrawFrame(g, cx-20, nameRect[1], apdat_.resCom_.img,0, -1);
			}
			// The new marker blinks on loopCounter_/10: counts 0–9 show it, 10–19 hide it, and so
			// on.
			if( data.new_ && ((loopCounter_/10)%2) == 0 ) {
				apdat_.resCom_.seb[45].DrawFrame(g, nameRect[0]+34, nameRect[1]+2,
						apdat_.resCom_.img, 0, -1);
			}
		}
		int[] co = null;
		int[] co2 = null;
		// When Check(2) is true, the body spans the full width with no icon, and header_ replaces
		// explain_ as the text. Otherwise a 39-px icon column precedes a text section of width
		// w-39.
		if( data != null && data.Check(2) ) {
			co = apdat_.FillCaption2(g,x,y+15,w,explainY, AppData.COLOR_BLACK, AppData.COLOR_WHITE);
			co2 = co;
		}
		else {
			apdat_.FillCaption2(g,x,y+15,explainW,explainY, AppData.COLOR_BLACK, AppData.COLOR_WHITE);
			if( data != null ) {
				apdat_.resCom_.seb[159].DrawFrame(g, x+2, y+2+15,
							apdat_.resCom_.img,						
							data.icon_, -1);
			}
			co2 = apdat_.FillCaption2(g,x+iconw,y+15,explainW,explainY, AppData.COLOR_BLACK, AppData.COLOR_WHITE);
		}
		if( data != null ) {
			string valueStr = "";
			string explain = data.explain_;

			// unitType_ selects the suffix format; type 0, unknown types and values of 0 or less
			// all leave valueStr empty.
			int type = data.unitType_;
			if( type == 0 ) {
				// paramup
			}
			else if( type == 1 ) {
				// percentup
				if( data.GetKoukaValue() > 0 ) {
					valueStr = java.lang.JString.ValueOf(data.GetKoukaValue())+"%UP";
				}
			}
			else if( type == 2 ) {
				// sec
				if( data.GetKoukaValue() > 0 ) {
					// The value is divided by 20 and shown with one decimal: 50 becomes 2.5.
					valueStr = StringUtil.Replace(LT("約<0>秒"), (data.GetKoukaValue()/20.0f).ToString("0.0"));
				}
			}
			else if( type == 3 ) {
				// plus
				if( data.GetKoukaValue() > 0 ) {
					valueStr = "+"+java.lang.JString.ValueOf(data.GetKoukaValue());
				}
			}

			if( data.Check(2) ) {
				explain = data.header_;
			}
			g.SetColor(AppData.COLOR_BLACK);
			TextLayout.Draw(LF("9,,-4"), g, explain, co2[0]+8, co2[1]+6,
					co2[2]-10, 12, AppData.COLOR_BLACK, 0, 1);
			g.DrawString(LF("9,,+7"),valueStr, co2[0]+co2[2]-4, co2[1]+6, Graphics.RIGHT);
			// The remaining experience, GetNextExp()-exp_, is shown only below the level limit.
			// Japanese puts label frame 160 on the left; other languages put frame 62 30 px left
			// of the returned number position.
			if( data.level_ < data.levelLimit_ ) {
				if( Language.Japanese() ) {
					apdat_.resCom_.seb[160].DrawFrame(g, co2[0]+8, co2[1]+6+20-4,
									apdat_.resCom_.img, 0, -1);
					apdat_.DrawNumImage(g, 10, "",
						data.GetNextExp()-data.exp_, "",
						co2[0]+co2[2]-4, co2[1]+6+20, 0, 4);
				}
				else {
					int valueX = apdat_.DrawNumImage(g, 10, "",
						data.GetNextExp()-data.exp_, "",
						co2[0]+co2[2]-4, co2[1]+6+20, 0, 4);
					apdat_.resCom_.seb[62].DrawFrame(g, valueX-30, co2[1]+6+20,
									apdat_.resCom_.img, 0, -1);
				}
			}
		}
		return new int[]{x,y,w,h};		
	}

	/// <summary>
	/// Runs base.Finish() first and always returns true.
	/// </summary>
	public override bool Finish() {
		base.Finish();
		if(resEvents_ != null) {
			// Releases resEvents_ in reverse order and nulls each slot and then the array, so a
			// repeated call skips this block.
			for(int i=resEvents_.Length-1;i>=0;i--) {
				if(resEvents_[i] != null) {
					resEvents_[i].Dispose();
				}
				resEvents_[i] = null;
			}
			resEvents_ = null;
		}

		// The pending delayed event runs only when save data exists; rideChara_ is stored in
		// save_.ints[8] before the script executes.
		if( delayEvent_ != null ) {
			if( apdat_!=null && apdat_.save_!=null ) {
				// ここでイベントを実行する
				apdat_.save_.ints[8] = delayEvent_.rideChara_;
				apdat_.ExecuteScript(apdat_.GetDelayScript(delayEvent_.delayId_), true, delayEvent_.args_, delayEvent_.argi_,
						 delayEvent_.line_);
			}
		}

		// The build type clears new_ only on chip models whose state_ is 1; the resident list
		// clears it on every element of ary1_, each of which is cast to Human.
		if( type_ == TYPE_BUILD ) {
			int num = apdat_.chipModels_.Length;
			for(int i=0;i<num;i++) {
				if( apdat_.chipModels_[i] == null ) {
					continue;
				}
				if( apdat_.chipModels_[i].state_ != 1 ) {
					continue;
				}
				apdat_.chipModels_[i].new_ = false;
			}
		}
		else if( type_ == TYPE_RESIDENT_LIST ) {
			for(int i=0;i<ary1_.Size(); i++) {
				Human human = (Human)ary1_.ElementAt(i);
				human.new_ = false;
			}
		}

		// Scans the other managed forms: those with id 4 are counted, and any form with id 7 sets
		// resultMenu.
		bool resultMenu = false;
		int subformCount = 0;
		if( formMan_ != null ) {
			for(int i=0;i<formMan_.GetFormsNum();i++) {
				FormBase f = formMan_.GetForm(i);
				if( f == this ) {
					continue;
				}
				if( f.GetId() == 4 ) {
					subformCount++;
				}
				else if( f.GetId() == 7 ) {
					resultMenu = true;
				}
			}
		}
		FormManager managerForm = FormManager.GetInstance();
		// The soft menu is refreshed only when no other form with id 4 remains.
		if(subformCount==0 && apdat_!=null && apdat_.save_!=null ) {
			apdat_.UpdateSoftMenuNew();
		}
		// The save needs all of these: this is the last form with id 4, no form with id 7 is open,
		// and the type is not one of the excluded ones.
		if(apdat_!=null && apdat_.save_!=null &&
			managerForm!=null &&
			subformCount==0 && !resultMenu &&
			type_!=TYPE_SAVE && type_!=TYPE_DIALOG && type_!=TYPE_NEW_GAME &&
			type_!=TYPE_KIYAKU && type_!=TYPE_VERSIONUP &&
			type_!=TYPE_GETSUGAKU_LOGIN_BONUS) {
			try {
				bool mainChange = false;
				// SaveAll runs only if some form in the manager has a process mode other than 4;
				// when every form is in mode 4, nothing is saved.
				for(int i=0;i<managerForm.GetFormsNum();i++) {
					FormBase form = managerForm.GetForm(i);
					int np_mask = 4;
					if( form.GetProcessMode() != np_mask ) {
						mainChange = true;
						break;
					}
				}
				if( mainChange == true ) {
					system.KairoService.GetInstance().SaveAll();
				}	
			}
			catch(System.Exception ex) {
				// A failed save is logged when Config.PRINT is set and is reported in a dialog
				// that includes apdat_.saveLine_.
				if(Config.PRINT) {
					Log.Info(ex);
				}
				Push(MakeDialog(LT("<0>【<1>】", LT("セーブに失敗しました")+"\t"+apdat_.saveLine_)));
			}
		}
		// The FPS boost is reset on the game form and the stage form when each one exists.
		if( apdat_!=null && apdat_.frmGame_!=null ) {
			apdat_.frmGame_.InitFpsBoost();
		}
		if( apdat_!=null && apdat_.frmStage_!=null ) {
			apdat_.frmStage_.InitFpsBoost();
		}
		return true;
	}
	
	/// <summary>
	/// Only delegates to the base class and always reports success.
	/// </summary>
	public override bool Resume() {
		base.Resume();
		return true;
	}

}

}
