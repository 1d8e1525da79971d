/*
 * Draws title bars for full-screen SubForm views. Each method returns the int array from
 * DrawWindowBack01, whose entries 0 to 3 also serve as x, y, width and height for the shadowed
 * title text. The variants differ in whether top info is drawn first, where the bar sits, and
 * whether a lower background is filled.
 */
using kairo;
using kairo.unity.form;
using kairo.unity.ui;
using kairo.unity.util;
using UnityEngine;
using main;

namespace form
{
// メインアプリフォーム
	public partial class SubForm : MyFormBase
	{

		// 全画面ウィンドウ描画
		public int[] DrawFullWindow(Graphics g, string title, int imgId)
		{
			// 左右上非表示部分を背景で埋める
			apdat_.DrawTopInfo(g, 0, VIEW_W, this);
			// The bar spans the gap between the left and right top-bar widths, widened by one
			// pixel on each side so it overlaps its neighbours.
			var ret = apdat_.DrawWindowBack01(g, apdat_.GetTopBarWidthLeft() - 1, 0, VIEW_W - (apdat_.GetTopBarWidthLeft() + apdat_.GetTopBarWidthRight()) + 2, apdat_.GetTopBarHeight(), imgId);

			// タイトル表示
			if (title != null) AppData.DrawTextLayoutShadow(g, title, ret[0] + 4, ret[1], ret[2] - 8, ret[3] - 4, AppData.COLOR_WHITE, AppData.COLOR_BLACK, 1, (int)TextAlign.MIDDLE_CENTER);

			// 下背景
			// とりあえず、DEBUGモードの時だけGRAY、それ以外の時は表示しない。
			if (apdat_.save_.ints[10] != 0)
			{
				// Drawn only when save_.ints[10] is nonzero; it starts one pixel above the bar's
				// bottom edge so no seam shows.
				apdat_.DrawWindowBack00(g, 0, apdat_.GetTopBarHeight() - 1, VIEW_W, VIEW_H - apdat_.GetTopBarHeight() + 1, imgId);
			}

			return ret;
		}

		// 見出しのみのウィンドウ描画
		public int[] DrawFullTitle(Graphics g, string title, int imgId)
		{
			apdat_.DrawTopInfo(g, 0, VIEW_W, this);

			// バーだけ表示
			var ret = apdat_.DrawWindowBack01(g, apdat_.GetTopBarWidthLeft() - 1, 0, VIEW_W - (apdat_.GetTopBarWidthLeft() + apdat_.GetTopBarWidthRight()) + 2, apdat_.GetTopBarHeight(), imgId);

			// タイトル表示
			if (title != null) AppData.DrawTextLayoutShadow(g, title, ret[0] + 4, ret[1], ret[2] - 8, ret[3] - 4, AppData.COLOR_WHITE, AppData.COLOR_BLACK, 1, (int)TextAlign.MIDDLE_CENTER);

			return ret;
		}

		/// <summary>
		/// バナー広告を上に表示させない場所で画面を表示する場合
		/// </summary>
		public int[] DrawFullTitleShort(Graphics g, string title, int imgId)
		{
			// The bar is drawn 15 pixels above the screen top, so only its lower part is visible.
			var ret = apdat_.DrawWindowBack01(g, 0, -15, VIEW_W, apdat_.GetTopBarHeight(), imgId);
			// The returned rectangle is rewritten to the visible strip (y 0, height 17) so the
			// title centres within it.
			ret[1] = 0;
			ret[3] = 17;

			// タイトル表示
			if (title != null) AppData.DrawTextLayoutShadow(g, title, ret[0], ret[1] - 2, ret[2], ret[3], AppData.COLOR_WHITE, AppData.COLOR_BLACK, 1, (int)TextAlign.MIDDLE_CENTER);

			return ret;
		}

		// 見出しのみのウィンドウ描画
		public int[] DrawFullTitle2(Graphics g, string title, int imgId)
		{
			// バーだけ表示
			var ret = apdat_.DrawWindowBack01(g, 0, 0, VIEW_W, apdat_.GetTopBarHeight(), imgId);

			// タイトル表示
			if (title != null) AppData.DrawTextLayoutShadow(g, title, ret[0] + 4, ret[1], ret[2] - 4, ret[3] - 4, AppData.COLOR_WHITE, AppData.COLOR_BLACK, 1, (int)TextAlign.MIDDLE_CENTER);

			return ret;
		}
	}
}
