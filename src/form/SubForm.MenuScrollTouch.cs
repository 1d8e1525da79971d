/*
 * Holds the menu, list-scroll and touch handling for the in-game SubForm, together with its static
 * layout tables and label strings. Each frame, a list draw calls ScrollList or ScrollListH, which
 * record the box size while this form is on top and hand off to ScrollAxis. ScrollAxis turns the
 * fling speed into touchScroll_, clamps it to the content size and fades the scroll bar.
 * OnTouchEvent passes component 17 events to OnTouchCamera, which writes the same touchScroll_,
 * touchScrollSpeed_, touchDragCamera_ and listTouchComponentEnable_ fields. A menu is built with
 * AddMenu calls, sized by UpdateMenuLayout, drawn by DrawMenu and polled by FrameMenu, while row
 * taps reach select_ through SetTouchValue.
 */
using data;
using java.lang;
using java.util;
using kairo.unity.form;
using kairo.unity.graph;
using kairo.unity.surface;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using system;

namespace form
{
	/// <summary>ゲーム内メニュー用フォーム</summary>
	public partial class SubForm : MyFormBase
	{
		public static int VIEW_X = 0;

		public static int VIEW_Y = 0;

		public static int VIEW_W = 240;

		/// <summary>
		/// Evaluated once at static initialization (240 - 0 = 240), so assigning VIEW_Y later does
		/// not change VIEW_H.
		/// </summary>
		public static int VIEW_H = 240 - VIEW_Y;

		/// <summary>
		/// One five-int row per form type, indexed by type_. UpdateMenuLayout reads column 2 as an
		/// extra vertical offset added to y_ before the menu rows.
		/// </summary>
		public static readonly int[][] configData_ = new int[][]
		{
			new int[]
			{
				0,
				0,
				13,
				-3,
				1
			},
			new int[]
			{
				0,
				3,
				0,
				-1,
				1
			},
			new int[]
			{
				11,
				3,
				0,
				-2,
				1
			},
			new int[]
			{
				0,
				0,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				3,
				13,
				-1,
				1
			},
			new int[]
			{
				0,
				3,
				13,
				-1,
				1
			},
			new int[]
			{
				0,
				3,
				13,
				-1,
				1
			},
			new int[]
			{
				0,
				3,
				13,
				-1,
				1
			},
			new int[]
			{
				0,
				0,
				13,
				-1,
				0
			},
			new int[]
			{
				0,
				0,
				13,
				-1,
				1
			},
			new int[]
			{
				0,
				3,
				0,
				1,
				0
			},
			new int[]
			{
				0,
				0,
				13,
				-1,
				1
			},
			new int[]
			{
				0,
				0,
				0,
				-3,
				0
			},
			new int[]
			{
				0,
				3,
				16,
				0,
				1
			},
			new int[]
			{
				1,
				3,
				13,
				-3,
				0
			},
			new int[]
			{
				23,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-3,
				0
			},
			new int[]
			{
				21,
				3,
				13,
				-1,
				1
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				0,
				13,
				-1,
				1
			},
			new int[]
			{
				0,
				0,
				0,
				-2,
				1
			},
			new int[]
			{
				0,
				0,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				0,
				13,
				-2,
				1
			},
			new int[]
			{
				0,
				0,
				13,
				-1,
				1
			},
			new int[]
			{
				0,
				0,
				13,
				-1,
				1
			},
			new int[]
			{
				0,
				0,
				13,
				-1,
				1
			},
			new int[]
			{
				0,
				3,
				13,
				-1,
				1
			},
			new int[]
			{
				0,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				21,
				3,
				0,
				-3,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				1,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				-3,
				1
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				1,
				1
			},
			new int[]
			{
				0,
				0,
				0,
				1,
				1
			},
			new int[]
			{
				0,
				0,
				0,
				1,
				1
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				47,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				23,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-3,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				3,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				1
			},
			new int[]
			{
				0,
				0,
				0,
				-3,
				1
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				1,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-3,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-3,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				-3,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				-3,
				0
			},
			new int[]
			{
				0,
				3,
				16,
				0,
				1
			},
			new int[]
			{
				0,
				0,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				3,
				16,
				-2,
				1
			},
			new int[]
			{
				0,
				0,
				0,
				-3,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				-3,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				1,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				1,
				0
			},
			new int[]
			{
				0,
				3,
				16,
				1,
				0
			},
			new int[]
			{
				0,
				3,
				16,
				0,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-3,
				0
			},
			new int[]
			{
				0,
				0,
				13,
				-1,
				1
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				1,
				1
			},
			new int[]
			{
				0,
				3,
				0,
				1,
				1
			},
			new int[]
			{
				23,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				3,
				13,
				-1,
				1
			},
			new int[]
			{
				0,
				0,
				16,
				0,
				1
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-1,
				1
			},
			new int[]
			{
				0,
				0,
				0,
				-2,
				0
			},
			new int[]
			{
				1,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				23,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				-1,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				0,
				13,
				-1,
				1
			},
			new int[]
			{
				0,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				-3,
				1
			},
			new int[]
			{
				0,
				0,
				0,
				-3,
				1
			},
			new int[]
			{
				23,
				3,
				0,
				-3,
				0
			},
			new int[]
			{
				1,
				3,
				13,
				-2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				-2,
				1
			},
			new int[]
			{
				1,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				23,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				0,
				13,
				-1,
				1
			},
			new int[]
			{
				0,
				0,
				0,
				-3,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				-3,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				-3,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				-3,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-3,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				-3,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				2,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				1,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				-3,
				0
			},
			new int[]
			{
				0,
				3,
				16,
				0,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				0,
				0,
				-2,
				0
			},
			new int[]
			{
				0,
				3,
				13,
				-1,
				1
			},
			new int[]
			{
				23,
				3,
				0,
				2,
				0
			},
			new int[]
			{
				1,
				3,
				13,
				-3,
				0
			},
			new int[]
			{
				0,
				3,
				16,
				0,
				1
			},
			new int[]
			{
				0,
				3,
				0,
				-3,
				0
			},
			new int[]
			{
				0,
				3,
				13,
				-1,
				1
			}
		};

		/// <summary>
		/// Labels indexed by the first element of each menus_ entry. DrawMenu passes them through
		/// LT before drawing.
		/// </summary>
		private static readonly string[] MENU_STR = new string[]
		{
			"ｼｽﾃﾑ",
			"セーブ",
			"設定変更",
			"遊び方",
			"ハイスコア",
			"ｹﾞｰﾑ終了",
			"ﾀｲﾄﾙへ",
			"建築",
			"情報",
			"全体情報",
			"住民一覧",
			"ｱｲﾃﾑ使う",
			"施設一覧",
			"ｱｲﾃﾑ",
			"購入",
			"ﾏｯﾌﾟ*開発用*",
			"素材一覧*仮*",
			"施設*仮*",
			"服装*仮*",
			"チケットショップ",
			"ﾐｯｼｮﾝ一覧*仮*",
			"ﾗﾝﾀﾞﾑなﾌﾚﾝﾄﾞ一覧*test*",
			"個性一覧*仮*",
			"趣味一覧",
			"装備品の強化",
			"基地の情報",
			"ステージの選択",
			"ガチャ*",
			"相性一覧",
			"ﾛｸﾞｲﾝﾎﾞｰﾅｽ*",
			"変身ｽｰﾂ図鑑",
			"実績",
			"滞在フレンド一覧",
			"お客さん一覧"
		};

		/// <summary>
		/// Two button labels separated by a tab, passed through LT once at static initialization.
		/// </summary>
		public static readonly string BUTTONSTR_HAI_IIE = MyFormBase.LT("はい\tいいえ");

		public static readonly string BUTTONSTR_TICKET = MyFormBase.LT("ショップ\tボーナス");

		/// <summary>
		/// Index constants into the parallel CONFIG_* arrays below, which all have four entries in
		/// the same order.
		/// </summary>
		internal static readonly int CONFIG_QUALITY = 0;

		internal static readonly int CONFIG_BGM = 1;

		internal static readonly int CONFIG_SE = 2;

		internal static readonly int CONFIG_STAGE_SPEED = 3;

		internal static readonly string[] CONFIG_NAMES = new string[]
		{
			"画面",
			"BGM",
			"効果音",
			"戦闘"
		};

		/// <summary>
		/// BGM and sound effects have empty name arrays; the two other settings have two names
		/// each, matching their CONFIG_VALUE_MAX of 2.
		/// </summary>
		internal static readonly string[][] CONFIG_VALUE_NAMES = new string[][]
		{
			new string[]
			{
				"描画優先",
				"速度優先"
			},
			new string[0],
			new string[0],
			new string[]
			{
				"高速",
				"通常"
			}
		};

		internal static readonly int[] CONFIG_VALUES = new int[]
		{
			393216,
			524288,
			589824,
			1179648
		};

		internal static readonly bool[] CONFIG_VALUE_REVERSE = new bool[]
		{
			true,
			false,
			false,
			true
		};

		/// <summary>
		/// Per-setting maxima in CONFIG_* index order; the two-valued settings match the length of
		/// their CONFIG_VALUE_NAMES row.
		/// </summary>
		internal static readonly int[] CONFIG_VALUE_MAX = new int[]
		{
			2,
			6,
			6,
			2
		};

		private static int WND_W = 360;

		private static int SOUBI_KAIHATSU_LIST_TOP = 69;

		/// <summary>
		/// A weak draw device gets one 213-wide column instead of two 142-wide ones (see
		/// SOUBI_KAIHATSU_LIST_NUM_X).
		/// </summary>
		private static int SOUBI_KAIHATSU_LIST_W = (!AppData.IsWeakDrawDevice()) ? 142 : 213;

		private static int SOUBI_KAIHATSU_LIST_H = 92;

		/// <summary>
		/// Adds a 1-pixel gap, giving 143 or 214. Textual order in this file guarantees
		/// SOUBI_KAIHATSU_LIST_W is initialized first; moving this line above it would read 0.
		/// </summary>
		private static int SOUBI_KAIHATSU_LIST_STEP_X = SubForm.SOUBI_KAIHATSU_LIST_W + 1;

		private static int SOUBI_KAIHATSU_LIST_STEP_Y = SubForm.SOUBI_KAIHATSU_LIST_H + 1;

		private static int SOUBI_KAIHATSU_LIST_NUM_X = (!AppData.IsWeakDrawDevice()) ? 2 : 1;

		private static int ITEM_LIST_NUM_Y = 2;

		private static int SOUBI_LIST3_TOP = 60;

		/// <summary>
		/// Two 150-wide columns plus a 2-pixel gap span 302, the same width as the single column
		/// used on weak devices.
		/// </summary>
		private static int SOUBI_LIST3_W = (!AppData.IsWeakDrawDevice()) ? 150 : 302;

		private static int SOUBI_LIST3_H = 50;

		private static int KIGYOU_SKILL_LIST_NUM_X = 2;

		private static int EDIT_TEAM_LIST_TOP = 34;

		private static int EDIT_TEAM_LIST_W = (!AppData.IsWeakDrawDevice()) ? 150 : 302;

		private static int EDIT_TEAM_LIST_H = 50;

		/// <summary>
		/// 150 + 2 = 152 normally, or 304 on weak devices. Like the other step fields, it depends
		/// on textual initialization order.
		/// </summary>
		private static int EDIT_TEAM_LIST_STEP_X = SubForm.EDIT_TEAM_LIST_W + 2;

		private static int EDIT_TEAM_LIST_STEP_Y = SubForm.EDIT_TEAM_LIST_H + 2;

		private static int EDIT_TEAM_LIST_NUM_X = (!AppData.IsWeakDrawDevice()) ? 2 : 1;

		private static int STAGE_SHOP_LIST_NUM_X = 1;

		private static int SYUMI_LIST_NUM_X = 1;

		private static int TICKET_SHOP_LIST_X_NUM = 1;

		private static int TICKET_SHOP_LIST_Y_NUM = 7;

		private static int STAGE_RESULT_LIST_TOP = 65;

		private static int STAGE_BONUS_LIST_TOP = 65;

		private static int STAGE_BONUS_LIST_NUM_X = 2;

		private static int STAGE_BONUS_LIST_NUM_Y = 5;

		/// <summary>
		/// Row width in DrawMenu; the optional background window extends 4 pixels past it on each
		/// side.
		/// </summary>
		private const int MENU_W = 120;

		private static object[] getNotes_result = new object[3];

		/// <summary>
		/// Horizontal-scroll entry point with key scrolling enabled by default.
		/// </summary>
		internal int ScrollListH(int w, int space)
		{
			return this.ScrollListH(w, space, false, true);
		}

		private int ScrollListH(int w, int space, bool forceScroll)
		{
			return this.ScrollListH(w, space, forceScroll, true);
		}

		/// <summary>
		/// Records listBoxWidth_ only for the top form. OnTouchCamera drags horizontally only when
		/// listBoxWidth_ is set and listBoxHeight_ is not. The scroll runs along the column count,
		/// the listViewW_ override and key codes 65536 and 262144.
		/// </summary>
		private int ScrollListH(int w, int space, bool forceScroll, bool keyEnable)
		{
			if (this.apdat_.IsTopForm(this))
			{
				this.listBoxWidth_ = w;
			}
			return this.ScrollAxis(w, space, this.numMaxViewW_, this.GetColumnNum(), this.listViewW_, 65536, 262144, keyEnable);
		}

		private int ScrollList(int h, int space, bool forceScroll)
		{
			return this.ScrollList(h, space, forceScroll, true);
		}

		/// <summary>
		/// Vertical counterpart. A recorded listBoxHeight_ takes precedence over listBoxWidth_ in
		/// OnTouchCamera.
		/// </summary>
		private int ScrollList(int h, int space, bool forceScroll, bool keyEnable)
		{
			if (this.apdat_.IsTopForm(this))
			{
				this.listBoxHeight_ = h;
			}
			return this.ScrollAxis(h, space, this.numMaxViewH_, this.GetLinesNum(), this.listViewH_, 524288, 131072, keyEnable);
		}

		// スクロールの共通処理: 箱の大きさ・表示数・列(行)数・表示幅・スクロールキーを軸ごとに受ける
		private int ScrollAxis(int w, int space, int numMaxView, int columnNum, int listView, int keyA, int keyB, bool keyEnable)
		{
			int result = 0;
			// A form that is not on top leaves every scroll field untouched, so its fling does not
			// advance behind another form.
			if (!this.apdat_.IsTopForm(this))
			{
				return result;
			}
			if (!this.view_.IsTouch())
			{
				// Decays by 70% per untouched frame, for example 100, 70, 49, 34, with integer
				// truncation.
				this.overTouchScroll_ = this.overTouchScroll_ * 70 / 100;
			}
			this.space_ = space;
			int step = w + space;
			// Viewport span of numMaxView boxes with gaps between them. For example, w=50,
			// space=2, numMaxView=4 gives 206.
			int viewWidth = w * numMaxView + space * (numMaxView - 1);
			// Span of all columns or rows; for 10 of them with the same sizes, 50*10 + 2*9 = 518.
			int contentWidth = w * columnNum + space * (columnNum - 1);
			// -1 means no override. An override only applies when it is smaller than the content,
			// narrowing the viewport.
			if (listView != -1 && listView < contentWidth)
			{
				viewWidth = listView;
			}
			// touchScroll_ is kept at 0 or below, so its magnitude divided by the step gives the
			// first box scrolled past. For example, -130 / 52 = 2. This uses the value from before
			// this frame's fling.
			int scrolledIndex = JMath.Abs(this.touchScroll_) / step;
			if (this.touchScrollSpeed_ != 0f)
			{
				// Speed feeds a fractional accumulator and shrinks by a factor of 1.2 each frame:
				// 12, 10, 8.33, and so on. It snaps to 0 once below 0.5.
				this.touchScrollDecimal_ += this.touchScrollSpeed_;
				this.touchScrollSpeed_ /= 1.2f;
				if (JMath.Abs(this.touchScrollSpeed_) < 0.5f)
				{
					this.touchScrollSpeed_ = 0f;
				}
				// Only the whole-pixel part moves touchScroll_. The fraction stays in
				// touchScrollDecimal_ so slow flings still move over several frames.
				int scrollDelta = (int)this.touchScrollDecimal_;
				this.touchScrollDecimal_ += (float)(-(float)scrollDelta);
				this.touchScroll_ -= scrollDelta;
			}
			this.scrollValue_ = AppData.Clamp(scrolledIndex, 0, this.numElements_ - numMaxView);
			// Continuing the example, 518 - 206 = 312 gives a range of -312..0. With fewer columns
			// than the viewport shows, the range collapses to 0 and the list is pinned.
			int maxScroll = contentWidth - viewWidth;
			if (columnNum < numMaxView)
			{
				maxScroll = 0;
			}
			this.touchScroll_ = AppData.Clamp(this.touchScroll_, -maxScroll, 0);
			// Any activity (positive fling speed, an active drag, or either scroll key held while
			// keys are enabled) restarts the bar counter at -10. Idle frames count it up by one to
			// a cap of 10. Graph.Easing then turns that counter into scrollBarAlpha_.
			if (this.touchScrollSpeed_ > 0f || this.touchDragCamera_ || (keyEnable && (this.canvas_.CheckKeyState(keyA) || this.canvas_.CheckKeyState(keyB))))
			{
				this.scrollBarFrame_ = -10;
			}
			else
			{
				this.scrollBarFrame_ += 1;
				if (this.scrollBarFrame_ > 10)
				{
					this.scrollBarFrame_ = 10;
				}
			}
			this.scrollBarAlpha_ = Graph.Easing(255, 128, 10, this.scrollBarFrame_, -80);
			return result;
		}

		/// <summary>
		/// Ceiling division of the element count by the boxes per row; 7 elements with 2 per row
		/// give 4 lines. A zero row width returns 0 instead of dividing by zero.
		/// </summary>
		internal int GetLinesNum()
		{
			if (this.numMaxViewW_ == 0)
			{
				return 0;
			}
			int num = this.numMaxElements_ / this.numMaxViewW_;
			if (this.numMaxElements_ % this.numMaxViewW_ > 0)
			{
				num++;
			}
			return num;
		}

		/// <summary>
		/// Same ceiling division by the boxes per column; 7 elements with 3 per column give 3
		/// columns.
		/// </summary>
		internal int GetColumnNum()
		{
			if (this.numMaxViewH_ == 0)
			{
				return 0;
			}
			int num = this.numMaxElements_ / this.numMaxViewH_;
			if (this.numMaxElements_ % this.numMaxViewH_ > 0)
			{
				num++;
			}
			return num;
		}

		/// <summary>
		/// Defaults: flag 5, then value 131072, then touch id 10.
		/// </summary>
		internal void AddScrollListTouch(Graphics g, int x, int y, int w, int h, int topY, int areaH, int index)
		{
			this.AddScrollListTouch(g, x, y, w, h, topY, areaH, index, 5);
		}

		internal void AddScrollListTouch(Graphics g, int x, int y, int w, int h, int topY, int areaH, int index, int flag)
		{
			this.AddScrollListTouch(g, x, y, w, h, topY, areaH, index, flag, 131072);
		}

		internal void AddScrollListTouch(Graphics g, int x, int y, int w, int h, int topY, int areaH, int index, int flag, int value)
		{
			this.AddScrollListTouch(g, x, y, w, h, topY, areaH, index, flag, value, 10);
		}

		/// <summary>
		/// Registers a touch area for one list row, clipped to the band from topY-2 to topY+areaH+2
		/// so rows scrolled out of the list area cannot be tapped.
		/// </summary>
		internal void AddScrollListTouch(Graphics g, int x, int y, int w, int h, int topY, int areaH, int index, int flag, int value, int id)
		{
			// OnTouchCamera clears this flag once a drag passes 3 pixels, so rows stop accepting
			// taps for the rest of that gesture. The next press sets it again.
			if (!this.listTouchComponentEnable_)
			{
				return;
			}
			int visibleH = h;
			int overTop = y - (topY - 2);
			int overBottom = y + h - (topY - 2 + areaH + 4);
			// 上下がカットされた時の対応
			if (overTop < 0)
			{
				// For example, topY=60, y=50, h=50 gives overTop = 50 - 58 = -8, so the area
				// starts at 58 with height 42.
				y = topY - 2;
				visibleH += overTop;
			}
			else if (overBottom > 0)
			{
				// For example, topY=60, areaH=100, y=150, h=50 gives overBottom = 200 - 162 = 38,
				// leaving height 12.
				visibleH -= overBottom;
			}
			// A row lying entirely outside the band ends up with zero or negative height and
			// registers no touch.
			if (visibleH > 0)
			{
				// The row index is ORed into value, so the index must fit in bits that value
				// leaves clear.
				surface.GameView.AddTouch(g, id, x, y, w, visibleH, value | index, TouchOption.Create().Flag(flag).Margin(0, 0, 0, 0));
			}
		}

		// メニュー項目（MENU_STRの番号）を追加する
		internal void AddMenu(int menu, int state)
		{
			// Grows the array by one and copies the old rows on each call, so call order is
			// display order. Duplicates are kept. A nonzero state draws the label black; zero
			// draws it gray.
			int num = this.menus_ == null ? 0 : this.menus_.Length;
			int[][] menus = new int[num + 1][];
			if (num > 0)
			{
				JSystem.Arraycopy(this.menus_, 0, menus, 0, num);
			}
			menus[num] = new int[] { menu, state };
			this.menus_ = menus;
		}

		internal bool IsMenu()
		{
			// True once any AddMenu call has run.
			return this.menus_ != null;
		}

		// 選択されたメニュー項目 {番号, 状態}、未決定ならnull
		internal int[] FrameMenu()
		{
			if (this.menus_ == null || this.menus_.Length == 0)
			{
				return null;
			}
			// Clamping first turns a stale or negative select_ (for example, one set by a touch)
			// into a valid row before it is used.
			this.select_ = AppData.Clamp(this.select_, 0, this.menus_.Length - 1);
			if (this.canvas_.CheckKeyRepeat(131072))
			{
				// Wraps around: from row 0, key 131072 moves to the last row, and key 524288 moves
				// from the last row to row 0. Only one key is handled per frame.
				this.select_ = (this.select_ - 1 + this.menus_.Length) % this.menus_.Length;
			}
			else if (this.canvas_.CheckKeyRepeat(524288))
			{
				this.select_ = (this.select_ + 1) % this.menus_.Length;
			}
			else if (this.canvas_.CheckKeyPulse(1048576))
			{
				// Returns the stored {menu, state} array itself, whatever its state. Ignoring gray
				// rows is up to the caller.
				return this.menus_[this.select_];
			}
			return null;
		}

		// 画面に収まる行の高さを選ぶ
		internal void UpdateMenuLayout()
		{
			if (this.menus_ == null)
			{
				return;
			}
			// Uses the large row height unless the menu, starting at y_ plus the type's
			// configData_ offset, would run past the game height. Call it after the last AddMenu
			// and before DrawMenu, which reads menuHeight_.
			this.menuHeight_ = MENUHEIGHT_L;
			if (this.y_ + configData_[this.type_][2] + this.menus_.Length * MENUHEIGHT_L > this.view_.GetGameHeight())
			{
				this.menuHeight_ = MENUHEIGHT_M;
			}
		}

		internal void DrawMenu(Graphics g, int flag)
		{
			if (this.menus_ == null)
			{
				return;
			}
			int w = MENU_W;
			if (flag != 0)
			{
				// Background window: 4 pixels beyond the rows on the left, right and top, and 2
				// below the last row.
				this.apdat_.DrawWindow(g, -4, -4, w + 8, this.menus_.Length * this.menuHeight_ + 6);
			}
			for (int i = 0; i < this.menus_.Length; i++)
			{
				int y = i * this.menuHeight_;
				// The first element of the returned array is the x position used for the label
				// text.
				int[] row = this.apdat_.DrawListRow(g, 0, y, w, i == this.select_);
				TextLayout.Draw(g, MyFormBase.LT(MENU_STR[this.menus_[i][0]]), row[0], y, w, this.menuHeight_ - 2, this.menus_[i][1] != 0 ? AppData.COLOR_BLACK : AppData.COLOR_GRAY, 0, 34);
				// Touch id 2 carries 0x20000 | row index; SetTouchValue maps the 0x20000 group
				// onto select_. Height matches the label box.
				surface.GameView.AddTouch(g, 2, 0, y, w, this.menuHeight_ - 2, 0x20000 | i, TouchOption.Create().Margin(0, 0, 0, 0));
			}
		}

		// 0x20000:選択 0xC0000:２択目 0xE0000:タブ（ページ）
		public override int GetTouchValue(int type, int index)
		{
			// Only the upper 16 bits choose the field, so the row index ORed into the low bits
			// does not affect the match. Unmatched groups go to the base class.
			switch ((int)(type & 0xffff0000))
			{
			case 0x00020000:
				return this.select_;
			case 0x000C0000:
				return this.select2_;
			case 0x000E0000:
				return this.page_;
			}
			return base.GetTouchValue(type, index);
		}

		public override void SetTouchValue(int type, int value)
		{
			// The 0x000D0000 and 0x00050000 groups are write-only here; GetTouchValue has no case
			// for them.
			switch ((int)(type & 0xffff0000))
			{
			case 0x00020000:
				this.select_ = value;
				break;
			case 0x000C0000:
				this.select2_ = value;
				break;
			case 0x000D0000:
				this.menuCommand_ = value;
				break;
			case 0x000E0000:
				// List state is reset only when the page actually changes, so tapping the current
				// tab again keeps the scroll position and selection.
				if ((this.type_ == TYPE_ITEM_SHOP || this.type_ == TYPE_ITEM_LIST) && this.page_ != value)
				{
					// For item types, ary1_ holds one Vector per page; the new page's size becomes
					// the element count.
					this.numElements_ = this.numMaxElements_ = ((Vector)this.ary1_.ElementAt(value)).Size();
					// the item list's info box shows the row select_ stands on; the shop shows none until one is picked
					this.select_ = this.type_ == TYPE_ITEM_LIST ? 0 : -1;
					this.touchScroll_ = 0;
				}
				else if ((this.type_ == TYPE_SOUBI_LIST || this.type_ == TYPE_SOUBI_KYOUKA_LIST || this.type_ == TYPE_SOUBI_LIST3 || this.type_ == TYPE_SOUBI_LIST_SUTERU || this.type_ == TYPE_HENSHIN_LIST) && this.page_ != value)
				{
					// Equipment-style types keep per-page Vectors in ary2_ and replace ary1_ with
					// the chosen page.
					this.ary1_ = (Vector)this.ary2_.ElementAt(value);
					this.numElements_ = this.numMaxElements_ = this.ary1_.Size();
					this.select_ = -1;
					this.touchScroll_ = 0;
				}
				else if (this.type_ == TYPE_CLOTH_LIST && this.page_ != value)
				{
					// Pages 0, 1 and 2 map to hair, body and foot; any other page value throws
					// IndexOutOfRangeException. value1_ chooses between the filtered and full
					// cloth lists for the human's gender.
					int clothType = new int[] { ClothData.TYPE_HAIR, ClothData.TYPE_BODY, ClothData.TYPE_FOOT }[value];
					this.ary1_ = this.value1_ != 0 ? this.apdat_.GetClothList(clothType, this.human_.gender_) : this.apdat_.GetClothListAll(clothType, this.human_.gender_);
					this.select_ = 0;
					this.select2_ = -1;
					// Unlike the other branches, this one resets scrollValue_ rather than
					// touchScroll_.
					this.scrollValue_ = 0;
				}
				// page_ is stored for every form type, including types that have no reset branch
				// above.
				this.page_ = value;
				break;
			case 0x00050000:
				this.buildCategory_ = value;
				// The chosen category's buildList_ row length becomes the element count, and
				// scrolling restarts at the top.
				this.numElements_ = this.numMaxElements_ = this.buildList_[value].Length;
				this.touchScroll_ = 0;
				break;
			default:
				base.SetTouchValue(type, value);
				break;
			}
		}

		// この画面のノーツ {タイトル, 本文, フォーム}（ノーツを持つ画面は無い）
		internal object[] GetNotes()
		{
			return null;
		}

		public override bool OnTouchEvent(TouchEvent e)
		{
			// Only component 17 is handled, returning false afterward; every other component
			// returns true.
			if (e.component.id == 17)
			{
				this.OnTouchCamera(e.type, e.component.value, e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Type 0 starts a gesture, type 8 applies a move delta, and type 1 ends it and converts
		/// the recent deltas into a fling speed that ScrollAxis then plays out.
		/// </summary>
		public void OnTouchCamera(int type, int v, TouchEvent e)
		{
			TouchComponent component = e.component;
			int[] point = null;
			float dx = e.dx;
			float dy = e.dy;
			this.dragY_ = 0f;
			switch (type)
			{
			case 0:
				this.touchCameraPoint_.RemoveAllElements();
				// While autoSliding_ is set, a new press does not cancel the running fling.
				if (!this.autoSliding_)
				{
					this.touchScrollSpeed_ = 0f;
				}
				this.touchDragCamera_ = true;
				this.listTouchComponentEnable_ = true;
				this.isSliding_ = false;
				break;
			case 8:
				if (this.touchDragCamera_)
				{
					// Uses the same range formula as ScrollAxis, so touchScroll_ stays between
					// -maxScroll and 0 during a drag as well as between frames.
					if (this.listBoxHeight_ > 0)
					{
						this.touchScroll_ += (int)dy;
						int viewHeight = this.listBoxHeight_ * this.numMaxViewH_ + this.space_ * (this.numMaxViewH_ - 1);
						int contentHeight = this.listBoxHeight_ * this.GetLinesNum() + this.space_ * (this.GetLinesNum() - 1);
						int maxScroll = contentHeight - viewHeight;
						if (this.GetLinesNum() < this.numMaxViewH_)
						{
							maxScroll = 0;
						}
						this.touchScroll_ = AppData.Clamp(this.touchScroll_, -maxScroll, 0);
						this.touchDragDistance_ += dy;
					}
					else if (this.listBoxWidth_ > 0)
					{
						this.touchScroll_ += (int)dx;
						int viewWidth = this.listBoxWidth_ * this.numMaxViewW_ + this.space_ * (this.numMaxViewW_ - 1);
						// The horizontal range here counts numElements_ boxes, not GetColumnNum().
						int contentWidth = this.listBoxWidth_ * this.numElements_ + this.space_ * (this.numElements_ - 1);
						int maxScroll = contentWidth - viewWidth;
						if (this.numElements_ < this.numMaxViewW_)
						{
							maxScroll = 0;
						}
						this.touchScroll_ = AppData.Clamp(this.touchScroll_, -maxScroll, 0);
						this.touchDragDistance_ += dx;
					}
					// The 3-pixel threshold applies to the distance summed over the gesture and is
					// reset on release.
					if (JMath.Abs(this.touchDragDistance_) > 3f)
					{
						this.listTouchComponentEnable_ = false;
					}
				}
				// Keeps the last five deltas, newest at index 0. Once five are held, the oldest
				// array is reused for the new delta instead of allocating one.
				if (this.touchCameraPoint_.Size() < 5)
				{
					point = new int[]
					{
						(int)dx,
						(int)dy
					};
				}
				else
				{
					point = (int[])this.touchCameraPoint_.LastElement();
					point[0] = (int)dx;
					point[1] = (int)dy;
					this.touchCameraPoint_.RemoveElementAt(this.touchCameraPoint_.Size() - 1);
				}
				this.touchCameraPoint_.InsertElementAt(point, 0);
				break;
			case 1:
				if (this.touchCameraPoint_.Size() > 0 && this.touchDragCamera_)
				{
					// The fling speed is the release event's delta minus the newest stored drag
					// delta. A form with neither box size recorded falls back to horizontal.
					int[] firstPoint = (int[])this.touchCameraPoint_.FirstElement();
					if (this.listBoxHeight_ > 0)
					{
						this.touchScrollSpeed_ = (int)dy - firstPoint[1];
					}
					else if (this.listBoxWidth_ > 0)
					{
						this.touchScrollSpeed_ = (int)dx - firstPoint[0];
					}
					else
					{
						this.touchScrollSpeed_ = (int)dx - firstPoint[0];
					}
					if (this.slideDirection_ != 0)
					{
						this.isSliding_ = true;
						this.autoSliding_ = true;
					}
					// Clears leftover sub-pixel motion so the new fling does not inherit the old
					// fraction.
					this.touchScrollDecimal_ = 0f;
				}
				this.touchDragDistance_ = 0f;
				this.touchDragCamera_ = false;
				this.lastTouchTime_ = -1L;
				break;
			}
		}

		public int GetAnimationFrame(int frame, int span, int index)
		{
			// Staggers start times by index: frame 10, span 3 gives index 2 the value 4, while
			// index 4 would give -2 and is held at 0.
			int result = frame - span * index;
			if (result < 0)
			{
				result = 0;
			}
			return result;
		}

		public int[] DrawTVWaku(Graphics g, int x, int y, int w, int h, Seb seb)
		{
			// Draws 4-pixel black strips along the right and bottom edges, starting 2 pixels
			// inside the box, before drawing the frame pieces.
			g.SetColor(AppData.COLOR_BLACK);
			g.FillRect((float)(x + w - 2), (float)y, 4f, (float)(h + 4));
			g.FillRect((float)x, (float)(y + h - 2), (float)(w + 4), 4f);
			// Elements 4 and 5 of each sprite are used as its width and height to size corners and
			// edges.
			int[] sprite = seb.GetSprite(0, 0);
			int topLeftW = sprite[4];
			int topLeftH = sprite[5];
			sprite = seb.GetSprite(2, 0);
			int topRightW = sprite[4];
			int topRightH = sprite[5];
			sprite = seb.GetSprite(5, 0);
			int bottomLeftH = sprite[5];
			sprite = seb.GetSprite(7, 0);
			int bottomRightW = sprite[4];
			int left = x;
			int right = left + w;
			int top = y;
			int bottom = top + h;
			w = right - left;
			h = bottom - top;
			// Sprites 0, 2, 5 and 7 are drawn once as corners. Sprites 1 and 6 repeat along the
			// top and bottom, and 3 and 4 repeat down the sides. Each run is 1 pixel longer so it
			// overlaps the corner. The interior is not filled.
			seb.DrawFrame(g, (float)left, (float)top, seb.GetManager().img, 0, -1);
			sprite = seb.GetSprite(1, 0);
			this.apdat_.DrawSebRepeat(g, left + topLeftW, top, seb, 1, w - topLeftW - topRightW + 1, sprite[5]);
			seb.DrawFrame(g, (float)(right - topRightW), (float)top, seb.GetManager().img, 2, -1);
			sprite = seb.GetSprite(3, 0);
			this.apdat_.DrawSebRepeat(g, left, top + topLeftH, seb, 3, sprite[4], h - topLeftH - topRightH + 1);
			sprite = seb.GetSprite(4, 0);
			this.apdat_.DrawSebRepeat(g, right - topRightW, top + topLeftH, seb, 4, sprite[4], h - topLeftH - topRightH + 1);
			seb.DrawFrame(g, (float)left, (float)(bottom - bottomLeftH), seb.GetManager().img, 5, -1);
			sprite = seb.GetSprite(6, 0);
			this.apdat_.DrawSebRepeat(g, left + topLeftW, bottom - bottomLeftH, seb, 6, w - topLeftW - bottomRightW + 1, sprite[5]);
			seb.DrawFrame(g, (float)(right - bottomRightW), (float)(bottom - bottomLeftH), seb.GetManager().img, 7, -1);
			// Returns {x, y, w, h}; the w and h recomputed above equal the inputs.
			return new int[]
			{
				left,
				top,
				w,
				h
			};
		}

		public static FormBase MakeErrorDialog(string msg, string args)
		{
			// A null or empty message is replaced with the localized communication-failure text.
			if (msg == null || msg.Length == 0)
			{
				msg = KairoText.LT("通信できませんでした。|設定を確認し時間を|おいて挑戦して下さい。");
			}
			if (args != null)
			{
				msg = StringUtil.Replace(msg, args);
			}
			// Removes every '|' separator before the version-up check, so the search compares
			// against text with no separators.
			msg = StringUtil.Replace(msg, "|", string.Empty);
			string versionUpMessage = MyFormBase.LT("アプリケーションのバージョンアップが必要です");
			// A message containing the version-up phrase yields a TYPE_VERSIONUP dialog instead of
			// a plain error dialog.
			if (msg.IndexOf(versionUpMessage) != -1)
			{
				SubForm subForm = new SubForm(TYPE_VERSIONUP);
				subForm.InitDialog(KairoText.LT("ｱﾌﾟﾘのﾊﾞｰｼﾞｮﾝｱｯﾌﾟを行います"), string.Empty);
				return subForm;
			}
			return MakeDialog(msg);
		}

		public Vector<CompanyData> GetBaisyuusakiList()
		{
			Vector<CompanyData> list = new Vector<CompanyData>();
			for (int i = 0; i < this.apdat_.companyData_.Length; i++)
			{
				if (this.apdat_.companyData_[i] == null)
				{
					continue;
				}
				// Only companies with state_ 1 are listed. Index 0 is skipped unless this form is
				// TYPE_ZIGYOU_KIGYOU_LIST.
				if (this.apdat_.companyData_[i].state_ != 1)
				{
					continue;
				}
				if (this.type_ != TYPE_ZIGYOU_KIGYOU_LIST && i == 0)
				{
					continue;
				}
				// Insertion sort by ascending sort_. A company goes before the first entry with a
				// strictly larger sort_, so equal keys keep array order. For example, sort_ values
				// 3, 1, 3 come out as 1, 3, 3.
				bool inserted = false;
				for (int j = 0; j < list.Size(); j++)
				{
					CompanyData other = list.ElementAt(j);
					if (this.apdat_.companyData_[i].sort_ < other.sort_)
					{
						list.InsertElementAt(this.apdat_.companyData_[i], j);
						inserted = true;
						break;
					}
				}
				if (!inserted)
				{
					list.AddElement(this.apdat_.companyData_[i]);
				}
			}
			return list;
		}

		public int GetDrawFrame()
		{
			return this.draw_;
		}

		public int GetFrame()
		{
			return this.frame_;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
