/*
 * Shared base for the game's forms. Init caches the app, AppData, canvas, form manager, view and
 * gamepad singletons, which the drawing and touch code later reads. Update and Draw only advance
 * frame counters. Touch values pack a type in the high 16 bits and a value in the low 16 bits: Tv
 * builds them, and GetTouchValue/SetTouchValue route each type to a save slot, volume, resolution
 * or orientation. DrawWindow centres a window, fills a reused geometry array and adds page arrows.
 * The remaining static helpers format numbers, money strings, translations and dialogs.
 */
using System;
using java.lang;
using kairo.unity.form;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using surface;
using system;

namespace form
{
	/// <summary>
	/// The fields cached by Init stay null until it runs, so DrawWindow, the touch-value methods
	/// and the button helpers need Init to have been called first.
	/// </summary>
	public class MyFormBase : FormBase
	{
		internal static readonly int TITLE_HEIGHT = 16;
		/// <summary>
		/// Bit flags for DrawWindow's flag argument, combined with | and tested with BitUtil.Check.
		/// </summary>
		internal static readonly int WNDFLAG_LEFT_ARW = 1;//ウインドウ左矢印
		internal static readonly int WNDFLAG_RIGHT_ARW = 2;//ウインドウ右矢印
		internal static readonly int WNDFLAG_BOX = 4;//内側に枠を表示
		internal static readonly int WNDFLAG_USE_OFFSCREEN = 8;
		/// <summary>
		/// Indices into the int[] that DrawWindow returns; WNDRET_BOX_END (12) is that array's
		/// length.
		/// </summary>
		internal static readonly int WNDRET_TOP = 0;
		internal static readonly int WNDRET_RIGHT = 1;
		internal static readonly int WNDRET_BOTTOM = 2;
		internal static readonly int WNDRET_LEFT = 3;
		internal static readonly int WNDRET_WIDTH = 4;
		internal static readonly int WNDRET_HEIGHT = 5;
		internal static readonly int WNDRET_BOX_TOP = 6;
		internal static readonly int WNDRET_BOX_RIGHT = 7;
		internal static readonly int WNDRET_BOX_BOTTOM = 8;
		internal static readonly int WNDRET_BOX_LEFT = 9;
		internal static readonly int WNDRET_BOX_WIDTH = 10;
		internal static readonly int WNDRET_BOX_HEIGHT = 11;
		internal static readonly int WNDRET_BOX_END = 12;
	
		internal IApplication app_;
		internal AppData apdat_;
		internal kairo.unity.ui.Canvas canvas_;
		internal FormManager formMan_;
		internal GameView view_;
		internal GamePad pad_;
		
		/// <summary>
		/// Frame counters bumped once per Update and Draw call; draw_ also animates the page arrows
		/// when DrawWindow gets barArwSpace == -1.
		/// </summary>
		internal int update_;
		internal int draw_;
		/// <summary>
		/// Set only by the Push overloads that take a command string; Push(text) leaves it
		/// unchanged.
		/// </summary>
		internal SubForm dialog_;
		/// <summary>
		/// Starts at -1 in Init and is overwritten by Pop(int).
		/// </summary>
		internal int result_;
		/// <summary>
		/// Advanced only by DrawWindow, and only while this form is the top form, so the arrow
		/// bobbing pauses otherwise.
		/// </summary>
		internal int arwFrame_;
	
		internal MyFormBase (int id) : base (id)
		{
		}
	
		public override bool Init()
		{
			app_ = IApplication.GetCurrentApp();
			apdat_ = AppData.GetInstance();
			canvas_ = kairo.unity.ui.Canvas.GetInstance();
			formMan_ = FormManager.GetInstance();
			view_ = SurfaceManager.view_;
			pad_ = SurfaceManager.gpad_;
			// -1 marks "no result yet" until Pop(int) records one.
			result_ = -1;
			// Calls DecideKeyState on the shared canvas during initialisation, before the form
			// starts updating.
			canvas_.DecideKeyState();
			return true;
		}
	
		public override bool Update()
		{
			// The modulo wraps the counter to 0 once it reaches Int32.MaxValue, so it never
			// overflows; Draw's counter works the same way.
			update_ = (update_ + 1) % System.Int32.MaxValue;
			return true;
		}
	
		public override void Draw(Graphics g)
		{
			draw_ = (draw_ + 1) % System.Int32.MaxValue;
		}
	
		public override bool Resume()
		{
			return true;
		}
	
		public override bool Finish()
		{
			return true;
		}
	
		/// <summary>
		/// Formats the absolute value and prepends "-" afterwards. With cs, digits are copied right
		/// to left and a comma goes in before every fourth, seventh, and so on. Example: -1234567
		/// gives "1,234,567", then "-1,234,567"; 999 gives "999" with no comma.
		/// </summary>
		public static string Unit(long value, bool cs)
		{
			bool isM = value < 0;
			string ret = JString.ValueOf(JMath.Abs(value));
			if (cs) {
				string tmp = ret;
				ret = string.Empty;
				int c = 0;
				for (int i = tmp.Length - 1; i >= 0; i--) {
					if (c > 0 && c % 3 == 0) {
						ret = ',' + ret;
					}
					ret = tmp.CharAt(i) + ret;
					c++;
				}
			}
			if (isM) {
				ret = "-" + ret;
			}
			return ret;
		}
	
		internal static string Comma (long value)
		{
			return Unit (value, true);
		}
		
		/// <summary>
		/// The Format overloads convert numbers with JString.ValueOf and leave padding to
		/// StringUtil.FormatString.
		/// </summary>
		internal string Format(string str, int len)
		{
			return StringUtil.FormatString(str, len);
		}

		internal string Format (string str, int len, char padding)
		{
			return StringUtil.FormatString(str, len, padding);
		}

		internal string Format (int v, int len)
		{
			return StringUtil.FormatString (JString.ValueOf (v), len);
		}

		internal string Format (int v, int len, char padding)
		{
			return StringUtil.FormatString(JString.ValueOf(v), len, padding);
		}

		internal string Format (long v, int len)
		{
			return StringUtil.FormatString (JString.ValueOf (v), len);
		}

		internal string Format (long v, int len, char padding)
		{
			return StringUtil.FormatString(JString.ValueOf(v), len, padding);
		}
	
		public static string Replace(string text, string arg)
		{
			return StringUtil.Replace(text, arg);
		}
	
		public string Replace(string text, string oldStr, string newStr)
		{
			return StringUtil.Replace(text, oldStr, newStr);
		}
	
		internal bool Active()
		{
			FormManager formManager = FormManager.GetInstance();
			// True only when this form is the form manager's top form and the application reports
			// focus.
			return this == formManager.GetTopForm() && app_.Focus();
		}
	
		internal bool Push(string text)
		{
			// This overload does not store the dialog in dialog_, unlike the two below.
			return Push(SubForm.MakeDialog(text));
		}
	
		internal bool Push(string text, string cmds)
		{
			dialog_ = SubForm.MakeDialog(text, cmds);
			return Push(dialog_);
		}
	
		internal bool Push(string text, string cmds, int defaultSelect)
		{
			dialog_ = SubForm.MakeDialog(text, cmds, defaultSelect);
			return Push(dialog_);
		}
	
		internal bool Pop (int result)
		{
			result_ = result;
			return Pop ();
		}
	
		internal bool Check(int flag, int bit)
		{
			// True if any bit of bit is set in flag, so a multi-bit mask passes when only one of
			// its bits matches.
			return (flag & bit) != 0;
		}
	
		internal static bool Jp()
		{
			return Language.Japanese();
		}
	
		internal static bool En()
		{
			return Language.English();
		}
	
		public override int GetTouchValue(int type, int index)
		{
			// Keeps only the high 16 bits, where Tv puts the type; the packed low half is dropped
			// so that only the type picks the branch.
			type = (int)(type & 0xffff0000);
			
			switch (type) {
			// Key-input types are write-only here and always read as 0.
			case 0x00010000://キー入力
				return 0;
			case 0x00060000:
				return apdat_.save_.ints[10];
			case 0x00070000:
				return apdat_.save_.ints[11];
			case 0x00120000:
				return apdat_.save_.ints[65];
			case 0x00080000:
				return apdat_.sysSave_.ints[3];
			case 0x00090000:
				return apdat_.sysSave_.ints[4];
			case 0x000a0000:
				return apdat_.sysSave_.ints[10];
			case 0x000b0000:
				return apdat_.sysSave_.ints[9];
			default:
				// An unknown type throws only when Config.PRINT is on; otherwise it falls through
				// and returns 0.
				if (kairo.common.cfg.Config.PRINT) { throw new System.ArgumentException("getTouchValue() : not found value type (" + type + ")"); }
				break;
			}
			return 0;
		}
	
		public override void SetTouchValue(int type, int value)
		{
			SoundPlayer sound = SoundPlayer.GetInstance();
			
			type = (int)(type & 0xffff0000);
			
			switch (type) {
			case 0x00010000:
				// value is a bit position. For example, 3 sends key mask 1 << 3 = 8 to the canvas.
				canvas_.KeyClick(1 << value);
				break;
			case 0x00060000:
				apdat_.save_.ints[10] = value;
				// After a resolution change, the game form (if any) rebuilds its z-sort lists and
				// offscreen before every form is redrawn.
				apdat_.ChangeResolution();
	
				if (apdat_.frmGame_ != null) {
					apdat_.frmGame_.MakeZSortZimen();
					apdat_.frmGame_.MakeZSortMain();
					apdat_.frmGame_.ResetOffscreen();
				}
				formMan_.DrawAllForms();
				break;
			case 0x00070000:
				apdat_.save_.ints[11] = value;
				break;
			case 0x00120000:
				apdat_.save_.ints[65] = value;
				break;
			case 0x00080000:
				// Only a changed value is applied, so repeating the same setting does not touch
				// the sound player.
				if (apdat_.sysSave_.ints[3] != value) {
					apdat_.sysSave_.ints[3] = value;
					// Volume is value * 51, so 5 gives 255; 0 also mutes channel 0.
					sound.SetVolume(0, apdat_.sysSave_.ints[3] * 51);
					sound.SetMute(0, apdat_.sysSave_.ints[3] == 0);
					sound.ReflectVolumeAndMute();
				}
				break;
			case 0x00090000:
				if (apdat_.sysSave_.ints[4] != value) {
					apdat_.sysSave_.ints[4] = value;
					// Same as the channel-0 case but for channel 1, and it then plays sound 26
					// after the change.
					sound.SetVolume(1, apdat_.sysSave_.ints[4] * 51);
					sound.SetMute(1, apdat_.sysSave_.ints[4] == 0);
					sound.ReflectVolumeAndMute();
					sound.Play(apdat_.resSound_.sound[26]);
				}
				break;
			case 0x000a0000:
				// This slot is also read by YEN, where 1 switches money display to dollars.
				apdat_.sysSave_.ints[10] = value;
				formMan_.DrawAllForms();
				break;
			case 0x000b0000:
				// When AdMob is enabled outside debug builds, the orientation setting is ignored
				// entirely.
				if (kairo.common.cfg.Config.ADMOB_ENABLE && !kairo.common.cfg.Config.DEBUG) break;
				apdat_.sysSave_.ints[9] = value;
				// -1 is passed to SetOrientation as is; any other value reapplies the app's
				// current orientation.
				if (value == -1) {
					app_.SetOrientation(-1);
				} else {
					app_.SetOrientation(app_.GetOrientation());
				}
				apdat_.frmGame_.ResetOffscreen();
	
				formMan_.DrawAllForms();
				// Screen rotation is rechecked only when the canvas has a surface manager.
				if (canvas_.GetSurfaceManager() != null) {
					canvas_.GetSurfaceManager().CheckScreenRotation(true);
				}
				break;
			default:
				if (kairo.common.cfg.Config.PRINT) { throw new System.ArgumentException("setTouchValue() : not found value type (" + type + ")"); }
				break;
			}
		}
		
		public virtual bool OnTouchEvent(kairo.unity.surface.TouchEvent e)
		{
			return true;
		}
	
		public int Tv(int type, int value)
		{
			// Puts the type in the high bits and the value, truncated to a short, in the low 16
			// bits. Example: Tv(0x00080000, 3) = 0x00080003, and value -1 becomes 0xffff.
			return type | (((int)((short)value)) & 0xffff);
		}
		
		/// <summary>
		/// One array reused by every DrawWindow call, so a result kept from an earlier call is
		/// overwritten by the next.
		/// </summary>
		private int[] drawWindow_tmp;
	
		internal int[] DrawWindow(Graphics g, int width, int height,
				string title, int sideSpace, int topSpace, int bottomSpace, int flag)
		{
			// Defaults are barArwSpace -1 (arrows placed inside the window edges), page 0 and
			// pageMax -1 (no page suffix).
			return DrawWindow(g, width, height, title, sideSpace, topSpace, bottomSpace, -1, flag, 0, -1);
		}
	
		internal int[] DrawWindow(Graphics g, int width, int height, string title,
			int sideSpace, int topSpace, int bottomSpace, int flag,
			int page, int pageMax)
		{
			return DrawWindow(g, width, height, title, sideSpace, topSpace, bottomSpace, -1, flag, page, pageMax);
		}
	
		internal int[] DrawWindow(Graphics g, int width, int height, string title,
				int sideSpace, int topSpace, int bottomSpace,
				int barArwSpace, int flag)
		{
			return DrawWindow(g, width, height, title, sideSpace, topSpace, bottomSpace, barArwSpace, flag, 0, -1);
		}
	
		public int[] DrawWindow(Graphics g, int width, int height, int offY, string title)
		{
			// Draws with zero spaces, flag 0 and no paging.
			return DrawWindow(g, width, height, title, 0, 0, 0, 0, 0, 0, -1);
		}
	
		internal int[] DrawWindow(Graphics g, int width, int height, string title,
				int sideSpace, int topSpace, int bottomSpace,
				int barArwSpace, int flag, int page, int pageMax)
		{
			if (drawWindow_tmp == null) {
				drawWindow_tmp = new int[WNDRET_BOX_END];
			}
			
			if (pageMax >= 1) {
				// Example: page 0 with pageMax 3 appends " 1/3". In non-Japanese text the arrow
				// gap grows by 10 to clear the longer title, unless it is -1.
				title += " " + (page + 1) + "/" + pageMax;
				
				if (!Jp () && barArwSpace != -1) {
					barArwSpace += 10;
				}
			}
			// Arrows are forced only for several pages; pageMax 1 still shows "1/1" but no arrows.
			if (pageMax > 1) {
				flag |= WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
			}
			
			// The window is centred vertically in the game view. Horizontally it is centred on x =
			// 120, unless the graphics origin X is 0, when it is centred on the game width.
			// Example: width 200 gives left = 20 with the first rule.
			drawWindow_tmp[WNDRET_TOP] = (view_.GetGameHeight () - height) / 2;
			drawWindow_tmp[WNDRET_LEFT] = 120 - width / 2;
			if (g.GetOriginX () == 0) {
				drawWindow_tmp[WNDRET_LEFT] = (view_.GetGameWidth () - width) / 2;
			}
			drawWindow_tmp[WNDRET_RIGHT] = drawWindow_tmp[WNDRET_LEFT] + width;
			drawWindow_tmp[WNDRET_BOTTOM] = drawWindow_tmp[WNDRET_TOP] + height;
			// WIDTH and HEIGHT count both edges: width 200 gives RIGHT = LEFT + 200 and WIDTH =
			// 201. The box values below are the same rectangle inset by the given spaces.
			drawWindow_tmp[WNDRET_WIDTH] = 	drawWindow_tmp[WNDRET_RIGHT] - 	drawWindow_tmp[WNDRET_LEFT] + 1;
			drawWindow_tmp[WNDRET_HEIGHT] = drawWindow_tmp[WNDRET_BOTTOM] - 	drawWindow_tmp[WNDRET_TOP] + 1;
			drawWindow_tmp[WNDRET_BOX_LEFT] = 	drawWindow_tmp[WNDRET_LEFT] + 	sideSpace;
			drawWindow_tmp[WNDRET_BOX_RIGHT] = 	drawWindow_tmp[WNDRET_RIGHT] - 	sideSpace;
			drawWindow_tmp[WNDRET_BOX_TOP] = 	drawWindow_tmp[WNDRET_TOP] + 	topSpace;
			drawWindow_tmp[WNDRET_BOX_BOTTOM] = drawWindow_tmp[WNDRET_BOTTOM] - bottomSpace;
			drawWindow_tmp[WNDRET_BOX_WIDTH] = 	drawWindow_tmp[WNDRET_BOX_RIGHT] - 	drawWindow_tmp[WNDRET_BOX_LEFT] + 1;
			drawWindow_tmp[WNDRET_BOX_HEIGHT] = 	drawWindow_tmp[WNDRET_BOX_BOTTOM] - 	drawWindow_tmp[WNDRET_BOX_TOP] + 1;
	
			//窓の描画
			apdat_.DrawWindow(g, drawWindow_tmp[WNDRET_LEFT], drawWindow_tmp[WNDRET_TOP], width, height);
	
			//内側に枠を表示
			if (BitUtil.Check (flag, WNDFLAG_BOX)) {
				apdat_.DrawBox (g, drawWindow_tmp[WNDRET_BOX_LEFT], drawWindow_tmp[WNDRET_BOX_TOP], drawWindow_tmp[WNDRET_BOX_RIGHT], drawWindow_tmp[WNDRET_BOX_BOTTOM]);
			}
	
			//タイトル文字の描画
			if (title != null && title.Length > 0) {
				// The title plate sits 6 pixels above the window top, clamped to y = 2 so it stays
				// on screen for tall windows.
				int tHeight = drawWindow_tmp[WNDRET_TOP] - 6;
				if (tHeight < 2) {
					tHeight = 2;
				}
				apdat_.resInterface_.seb[72].DrawFrame(g,  
							(drawWindow_tmp[WNDRET_LEFT] + width / 2), 
							tHeight, 
							apdat_.resInterface_.img, 
							1/*TITLE*/, -1);
				TextLayout.Draw(g, title, (drawWindow_tmp[WNDRET_LEFT] + width / 2), (tHeight + 10 - 2), 
					 AppData.COLOR_BLACK, 2);
			}
	
			//左右矢印
			if (apdat_.IsTopForm (this)) {
				arwFrame_ = (arwFrame_ + 1) % System.Int32.MaxValue;
				// (frame % 20) / 5 steps through 0..3 every five frames, so the arrows bob up to 3
				// pixels outward. With barArwSpace -1 they are placed 15 pixels inside the window
				// edges and follow draw_ instead.
				int x1 = 120 - barArwSpace - 6 - (arwFrame_ % 20) / 5;
				int x2 = 120 + barArwSpace + 3 + (arwFrame_ % 20) / 5;
				if(barArwSpace == -1){
					x1 = 120 - width / 2 + 15 - (draw_ % 20) / 5;
					x2 = 120 + width / 2 - 15 + (draw_ % 20) / 5 - 5;
				}
				if (BitUtil.Check(flag, WNDFLAG_LEFT_ARW)) {
					// The left arrow is registered as touch type 0x0001 with value 16, and the
					// right arrow with 18; y is the window top plus 9.
					GameView.AddTouch(g, 0x0001,
								x1,
								9 + (view_.GetGameHeight () - height) / 2,
								apdat_.resCom_.seb[9],
								3 /*LEFT_ARW*/, 16);
				}
				
				if (BitUtil.Check(flag, WNDFLAG_RIGHT_ARW)) {
					GameView.AddTouch(g, 0x0001,
								x2,
								9 + (view_.GetGameHeight () - height) / 2,
								apdat_.resCom_.seb[9],
								1 /*RIGHT_ARW*/, 18);
				}
			}
			return drawWindow_tmp;
		}
		
		public static int GetBoxHeaderY (int boxTop)
		{
			// Header text sits 16 pixels above the inner box, and the footer (below) 4 pixels
			// under it.
			return boxTop - 16;
		}
	
		public static int GetBoxFooterY (int boxBottom)
		{
			return boxBottom + 4;
		}
	
		public static string LT(string text)
		{
			return Language.TranslateText(text, true);
		}
	
		/// <summary>
		/// Translates first, then puts arg into the placeholder with StringUtil.Replace.
		/// </summary>
		public static string LT(string text, string arg)
		{
			return StringUtil.Replace(Language.TranslateText(text, true), arg);
		}
	
		public static string LT(string text, long arg)
		{
			return StringUtil.Replace(Language.TranslateText(text, true), JString.ValueOf(arg));
		}
	
		public static TextFormat LF(string format)
		{
			return TextFormat.Create(format);
		}
	
		//入力された文字列の幅が指定幅より大きい場合にフォントサイズを縮小する
		public TextFormat LF(string format, Graphics g, string text, int width)
		{
			if (Language.Japanese()) {
				return null;
			}
			Font font = g.GetFont(null);
			int size = font.GetHeight();
	
			string choice = string.Empty;
			if (format != null) {
				TextFormat ret = LF(format);
				if (font.StringWidth(ret, text) <= width) {
					return ret;
				}
				if (ret.GetFont() != -1) {
					size = ret.GetFont() - 1;
				}
				// choice is the second comma-separated field of format, e.g. "12,b,+0" gives "b";
				// it stays empty if there is no second comma or the field is empty.
				int s = format.IndexOf(',');
				if (s != -1) {
					s++;
					int e = format.IndexOf(',', s);
					if (e == -1)
						e = format.Length;
					if (s < e) {
						choice = StringEx.SubstringJ(format, s, e);
					}
				}
			}
	
			TextFormat tf = null;
			for (; size > 1; size--) {
				tf = LF(size + "," + choice + ",+" + ((12 - size + 1) / 2));
				if (font.StringWidth(tf, text) <= width) {
					break;
				}
			}
			
			return tf;
		}
		
		public static string YEN (string text, long value)
		{
			return MyFormBase.YEN(text, value, true);
		}
	
		public static string YEN (long value, string text)
		{
			return MyFormBase.YEN (text, value, true);
		}
		
		public static string YEN (long value)
		{
			return MyFormBase.YEN (MyFormBase.LT ("円"), value, true);
		}
	
		public static string YEN (long value, bool comma)
		{
			return MyFormBase.YEN (MyFormBase.LT ("円"), value, comma);
		}
	
		public static string YEN (long value, string text, bool comma)
		{
			return MyFormBase.YEN (text, value, comma);
		}
	
		public static string YEN (string text, long value, bool comma)
		{
			// Dollar mode is sysSave_ slot 10 equal to 1, set through touch type 0x000a0000.
			bool dollars = AppData.GetInstance ().sysSave_.ints [10] == 1;
			if (text.Equals (MyFormBase.LT ("万円")) || text.Equals (MyFormBase.LT ("万"))) {
				if (dollars) {
					// Ten-thousand units become thousands. In dollars the value is divided by 10
					// with one decimal: 1234 gives "$123.4k". Non-Japanese yen multiplies by 10:
					// 1234 gives "¥12,340k". Japanese yen falls through to number + text.
					return '$' + (comma ? MyFormBase.Comma (value / 10L) : string.Empty + (value / 10L)) + '.' + (value % 10L) + 'k';
				} else if (!MyFormBase.Jp ()) {
					return "¥" + (comma ? MyFormBase.Comma (value * 10L) : string.Empty + (value * 10L)) + 'k';
				}
			} else if (text.Equals (MyFormBase.LT ("円"))) {
				// The plain yen unit is rendered through the translated "<0>Ｇ" template, and a
				// backslash unit as number + "G".
				return MyFormBase.LT ("<0>Ｇ", comma ? MyFormBase.Comma (value) : string.Empty + value);
			} else if (text.Equals ("\\")) {
				return (comma ? MyFormBase.Comma (value) : string.Empty + value) + 'G';
			}
			if (dollars) {
				return (comma ? MyFormBase.Comma (value) : string.Empty + value) + text;
			} else {
				return (comma ? MyFormBase.Comma (value) : string.Empty + value) + text;
			}
		}
	
		public static string UNI (string text, long value)
		{
			return MyFormBase.UNI (text, value, true);
		}
	
		public static string UNI (string text, long value, bool comma)
		{
			// Japanese keeps the unit text. Otherwise a ten-thousand unit becomes value * 10 + "k"
			// (5 gives "50k"), and any other unit is dropped, leaving just the number.
			if (MyFormBase.Jp ()) {
				return JString.ValueOf ((comma ? MyFormBase.Comma (value) : string.Empty + value)) + text;
			}
			if (text.Contains (MyFormBase.LT ("万"))) {
				return (comma ? MyFormBase.Comma (value * 10L) : string.Empty + (value * 10L)) + "k";
			}
			return JString.ValueOf ((comma ? MyFormBase.Comma (value) : string.Empty + value));
		}
		
		public int[] AddCommandButtonOKCenter(Graphics g, int x, int y, bool enable, int touchValue)
		{
			int index = 1;
			// spr holds the sprite's draw offset at [6],[7] and its size at [4],[5]; the returned
			// rect is built from these.
			int[] spr = apdat_.resInterface_.seb[34].GetSprite(index, 1);
			// Only an enabled button registers a touch (type 32); a disabled one is just drawn.
			// The label below uses frame 0 when enabled and 1 when disabled.
			if(enable){
				surface.GameView.AddTouch(g,32,
						x, y, apdat_.resInterface_.seb[34], 1, touchValue);
			}else{
				apdat_.resInterface_.seb[34].DrawFrame(g,
						x, y, apdat_.resInterface_.img, 1, -1);
			}
			
			apdat_.resInterface_.seb[30].DrawFrame(g,
					x + spr[4] / 2 + spr[6], y + 4,
					apdat_.resInterface_.img, enable ? 0 : 1, -1);
			int[] rect = new int[4];
			rect [0] = x + spr [6]; //left
			rect [1] = y + spr [7]; //top
			rect [2] = spr [4];//width
			rect [3] = spr [5];//height
			return rect;
		}
		
		public int[] AddCommandButtonSmallCenter(Graphics g, int x, int y, string cmd, int touchValue)
		{
			int index = 64;
			int[] spr = apdat_.resInterface_.seb[index].GetSprite(1, 1);
			int[] rect = new int[4];
			rect [0] = x + spr [6]; //left
			rect [1] = y + spr [7]; //top
			rect [2] = spr [4];//width
			rect [3] = spr [5];//height
			surface.GameView.AddTouch(g, 0x001F,
					x, y, apdat_.resInterface_.seb[index], 1, touchValue);
			// While a first touch is detected on this button, the frame is drawn twice in render
			// mode 1; render mode 0 is restored afterwards.
			if (view_.CheckFirstTouch(0x001F, touchValue)) {
				g.SetRenderMode(1, 192, 192);
				apdat_.resInterface_.seb[index].DrawFrame(g, x, y, apdat_.resInterface_.img, 1, -1);
				apdat_.resInterface_.seb[index].DrawFrame(g, x, y, apdat_.resInterface_.img, 1, -1);
				g.SetRenderMode(0, 255, 0);
			}
			// The command text is drawn at half the sprite height below y.
			AppData.DrawString(g, cmd, x,  y + spr[5] /2,  Graphics.GetColorOfRGB(37, 35, 54), 34, 9);
			return rect;
		}
		
		public FormBase MakeErrorDialog()
		{
			// Passing nulls selects the default message.
			return MakeErrorDialog(null, null);
		}
	
		public static FormBase MakeErrorDialog(string msg, string args)
		{
			// An empty or null msg is replaced by a default message. args then fills its
			// placeholder, and "|" markers are removed.
			if (msg == null || msg.Length == 0) {
				msg = KairoText.LT("通信できませんでした。|設定を確認し時間を|おいて挑戦して下さい。");
			}
			if (args != null) {
				msg = StringUtil.Replace(msg, args);
			}
			msg = StringUtil.Replace (msg, "|", string.Empty);
			
			//バージョンアップ促し
			string strVerUp = LT ("アプリケーションのバージョンアップが必要です");
			// A message containing the translated version-up text is turned into a TYPE_VERSIONUP
			// SubForm instead of a plain dialog.
			if (msg.IndexOf (strVerUp) != -1) {
				SubForm dialog = new SubForm (SubForm.TYPE_VERSIONUP); //VERSION_UP
				dialog.InitDialog (KairoText.LT ("ｱﾌﾟﾘのﾊﾞｰｼﾞｮﾝｱｯﾌﾟを行います"), string.Empty);
				return dialog;
			}
			
			return SubForm.MakeDialog (msg);
		}
		
		public override bool ProcessEvent (AppEvent evt)
		{
			// The base handler runs first. AppData is then resumed on APP_CONTINUE and suspended
			// on suspend or holding; the event is always reported as handled.
			base.ProcessEvent (evt);
			if (evt.Type == AppEventType.APP_CONTINUE) {
				AppData apdat = AppData.GetInstance ();
				apdat.resume ();
			} else if (evt.Type == AppEventType.APP_SUSPEND
					|| evt.Type == AppEventType.APP_HOLDING) {
				AppData apdat = AppData.GetInstance ();
				apdat.suspend ();
			}
			return true;
		}
	}
}
