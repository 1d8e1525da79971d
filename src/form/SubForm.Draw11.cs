/*
 * Draws one frame of a sub-dialog and chooses what to draw by type_. The kinds handled here are
 * the coin history list, the bonus-point award, the full-equipment warning, the stage-clear
 * reward, the first-friend card, the customer list, the bulk purchase, the login-bonus scene and
 * the continue scene. Any other type_ is passed on to _draw12. Each branch reads form state that
 * is set elsewhere, such as frame_, frame2_, page_, value1_, value2_, ary1_, ary2_, numElements_,
 * select_ and touchScroll_. It then paints and registers touch regions through GameView.AddTouch.
 * The list branches call ScrollList before they read listViewH_ and touchScroll_, and they wrap
 * their rows in a ClipRect/PopClip pair.
 */
using java.lang;
using kairo.unity.graph;
using kairo.unity.ui;
using kairo.unity.util;
using surface;
using system;
using main;
using TouchOption = kairo.unity.surface.TouchOption;
namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Called with the target Graphics for the current frame. Some branches return early, for
		/// example when another form is on top or when the customer list is empty, and in that case
		/// nothing after the return is drawn for that frame.
		/// </summary>
		private void _draw11(Graphics g)
		{
			// dimBack turns on when slot 10 of the save ints is nonzero. With no save loaded it
			// stays false. Several branches use it to decide whether to wash the whole view with a
			// half-transparent fill before drawing their panel.
			bool dimBack = false;
			if(apdat_.save_ != null)
			{
				if(apdat_.save_.ints[10] != 0)
				{
					dimBack = true;
				}
			}
			// Coin history dialog. Page 0 lists purchased coin sets from ary2_, and page 1 lists
			// coin change records from ary1_. Both pages sit in a 206x198 caption centred in the
			// view.
			if(type_ == TYPE_TICKET_RIREKI)
			{
				g.SetColor(AppData.COLOR_BLACK);
				g.SetRenderMode(Graphics.COM_ALPHA,128,Graphics.BLENDRATE_MAX - 128);
				g.FillRect(0,0,VIEW_W,VIEW_H);
				g.SetRenderMode(Graphics.COM_NORMAL,255,0);
				// The result is used below as the inner x, y, width and height of the list
				// caption. All the list positions are derived from it.
				int[] lpos_ = apdat_.FillCaption3(g,(VIEW_W - 206) / 2,(VIEW_H - 198) / 2,206,198,Graphics.GetColorOfRGB(214,219,230),
					Graphics.GetColorOfRGB(181,186,206),AppData.COLOR_WHITE);
				// The title bar is placed 26 px above the list caption. For example, if lpos_[1]
				// is 40, the bar's top is at 14.
				int[] tpos_ = apdat_.FillCaption3(g,(VIEW_W - 223) / 2,lpos_[1] - 26,223,18,Graphics.GetColorOfRGB(66,99,189),
					Graphics.GetColorOfRGB(123,156,181),Graphics.GetColorOfRGB(222,231,255));
				if(page_ == 0)
				{
					string tstr_ = LT("コインの購入状況");
					TextLayout.Draw(g,tstr_,tpos_[0],tpos_[1],tpos_[2],tpos_[3],AppData.COLOR_BLACK,0,34);
				}
				else
				{
					// The placeholder in the page-1 title is always filled with the fixed number
					// 50, not with a count taken from the data.
					string tstr_ = StringUtil.Replace(LT("コインの増減状況"),JString.ValueOf(50));
					TextLayout.Draw(g,tstr_,tpos_[0],tpos_[1],tpos_[2],tpos_[3],AppData.COLOR_BLACK,0,34);
				}
				int botFrame_ = 0;
				if(page_ == 1) botFrame_ = 18;
				int[] wpos_ = apdat_.FillCaption3(g,(VIEW_W - 223) / 2,lpos_[1] + lpos_[3] + 8,223,18 + botFrame_,Graphics.GetColorOfRGB(66,99,189),
					Graphics.GetColorOfRGB(123,156,181),Graphics.GetColorOfRGB(222,231,255));
				// These are the left and right arrow touch targets beside the title. The value
				// (draw_ % 20) / 5 runs from 0 to 3, so both arrows bob outward by up to 3 px over
				// a 20-frame cycle. For example, draw_ = 37 gives 17 / 5 = 3, which puts the left
				// arrow at x 32.
				GameView.AddTouch(g,35,35 - (draw_ % 20) / 5,tpos_[1] + tpos_[3] / 2,apdat_.resInterface_.seb[9],0,16
					,TouchOption.Create(4).Margin(10,10,10,10));
				GameView.AddTouch(g,35,VIEW_W - 35 + (draw_ % 20) / 5,tpos_[1] + tpos_[3] / 2,apdat_.resInterface_.seb[9],1,18
					,TouchOption.Create(4).Margin(10,10,10,10));
				// The list origin is 4 px inside the caption. Rows are 17 px high and 198 px wide.
				int oh_ = lpos_[1] + 4;
				int ox_ = lpos_[0] + 4;
				int option_ = 0;
				// ScrollList must run before listViewH_ and touchScroll_ are read below, because
				// the row positions all depend on them.
				ScrollList(17,option_,false,false);
				int ofsy_ = 0;
				int vrh_ = listViewH_;
				int lines_ = GetLinesNum();
				// This is the total content height. A scrollbar appears only when the content
				// height reaches the view height. For example, 12 lines give 204, which is at
				// least a vrh_ of 190.
				int l = lines_ * 17;
				if(l >= vrh_)
				{
					// The scrollbar is placed 6 px to the right of the 198-px rows.
					apdat_.DrawVerticalScroll(g,ox_ + 198 + 6,oh_,3,vrh_ + ofsy_,-touchScroll_,l,vrh_);
				}
				g.ClipRect(0,oh_,VIEW_W,vrh_,true);
				// When CheckFirstTouch(17) is true, the drag region spans 2000x2000 starting at
				// -1000,-1000, far wider than the view. Otherwise the drag region covers only the
				// list rectangle.
				if(view_.CheckFirstTouch(17))
				{
					GameView.AddTouch(g,17,-1000,-1000,2000,2000,0
						,TouchOption.Drag(1,1).Flag(32));
				}
				else
				{
					GameView.AddTouch(g,17,ox_,oh_,198 * numMaxViewW_,vrh_,0
						,TouchOption.Drag(1,1).Flag(1));
				}
				ScrollListH(198,option_,false,false);
				system.billing.ui.BillingManager bm_ = system.billing.ui.BillingManager.GetInstance();
				system.coin.MyCoin coin_ = system.coin.MyCoin.GetInstance();
				// Today's date is read once and compared against each row. Rows from today show a
				// time, and older rows show a date.
				int year_ = AppData.GetYear();
				int month_ = AppData.GetMonth();
				int date_ = AppData.GetDate();
				system.coin.ui.CoinSet sl_ = null;
				// The loop runs up to whichever is larger, numElements_ or TICKET_SHOP_LIST_Y_NUM.
				// This way the empty rows still get separator lines, and the data reads are
				// guarded separately for each page.
				for(int i = 0;i < numElements_ || i < TICKET_SHOP_LIST_Y_NUM;i++)
				{
					int spx = ox_;
					// Row y includes the scroll offset. For example, i = 3 with touchScroll_ = -20
					// puts the row at oh_ + 51 - 20.
					int spy = oh_ + i * 17 + touchScroll_;
					if(i == select_)
					{
						if((page_ == 0 && numElements_ > 0) || (page_ == 1 && numElements_ > 0))
						{
							g.SetColor(148,231,206);
							g.FillRect(spx,spy,198,17);
						}
					}
					g.SetColor(Graphics.GetColorOfRGB(191,216,234));
					g.DrawLine(spx,spy + 17,spx + 198 - 1,spy + 17);
					// Rows more than one row above the top, or more than TICKET_SHOP_LIST_Y_NUM +
					// 1 rows below it, skip their text and their touch region. Their highlight and
					// separator line have already been drawn and are cut off by the clip.
					if(spy < oh_ - 17)
					{
						continue;
					}
					if(spy > oh_ + 17 * (TICKET_SHOP_LIST_Y_NUM + 1))
					{
						continue;
					}
					if(page_ == 1)
					{
						// Page 1 reads ary1_ only below numElements_, so the padding rows stay
						// blank.
						if(i >= numElements_)
						{
							continue;
						}
						system.coin.ui.CoinLogRecord cl_ = (system.coin.ui.CoinLogRecord)ary1_.ElementAt(i);
						long log_time_ = cl_.Time.Get();
						int log_type_ = cl_.Type.Get();
						int log_before_ = cl_.Before.Get();
						int log_after_ = cl_.After.Get();
						int y_ = AppData.GetYear(log_time_);
						int m_ = AppData.GetMonth(log_time_);
						int d_ = AppData.GetDate(log_time_);
						int h_ = AppData.GetHour(log_time_);
						int min_ = AppData.GetMinute(log_time_);
						string disp_ = "";
						// A record from today shows the time as h:mm, for example 9:05. Any other
						// day shows m/dd, for example 3/07.
						if(year_ == y_ && month_ == m_ && date_ == d_)
						{
							disp_ = "" + h_ + ":" + StringUtil.FormatString("" + min_,2,'0');
						}
						else
						{
							disp_ = "" + m_ + "/" + StringUtil.FormatString("" + d_,2,'0');
						}
						g.SetColor(AppData.COLOR_BLACK);
						g.DrawString(disp_,spx + 34,spy + 4,4);
						// The type name is drawn in black when the balance rose and in red when it
						// fell or stayed the same.
						g.SetColor(log_after_ > log_before_ ? AppData.COLOR_BLACK : AppData.COLOR_RED);
						g.DrawString(system.coin.MyCoin.LOGTYPENAMES[log_type_],spx + 40,spy + 4);
						// Every 40 frames the amount column switches between before⇒after and a
						// signed difference. Frames 0 to 39 show 120⇒95, and frames 40 to 79 show
						// -25.
						if(frame_ / 40 % 2 == 0)
						{
							g.DrawString(LT("<0>⇒<1>",log_before_ + "\t" + log_after_),spx + 110,spy + 4);
						}
						else
						{
							int diff_ = log_after_ - log_before_;
							string mark_;
							if(diff_ >= 0)
							{
								mark_ = "+";
							}
							else
							{
								// The difference is made positive so that the sign is written as a
								// separate mark. A difference of 0 is shown as +0.
								diff_ = -diff_;
								mark_ = "-";
							}
							g.DrawString(mark_ + diff_,spx + 120,spy + 4);
						}
					}
					else if(page_ == 0)
					{
						// Page 0 is bounded by ary2_.Size() and not by numElements_.
						if(i >= ary2_.Size())
						{
							continue;
						}
						system.coin.ui.CoinSet cs_ = (system.coin.ui.CoinSet)ary2_.ElementAt(i);
						// The selected purchase is kept in sl_ so that the footer below can
						// describe it.
						if(i == select_)
						{
							sl_ = cs_;
						}
						system.billing.ui.BillingItem bItem_ = system.billing.MyBilling.GetInstance().GetItem((int)cs_.ItemId);
						string desc_ = bItem_.GetName();
						// For items whose provision type is "coin", the item name is replaced by a
						// set label built from the provision value.
						if(bItem_.GetProvisionType().Equals("coin"))
						{
							int value_ = bItem_.GetProvisionValue();
							desc_ = LT("ｺｲﾝ<0>枚ｾｯﾄ",JString.ValueOf(value_));
						}
						long t_ = (long)cs_.PurchaseTime;
						int y_ = AppData.GetYear(t_);
						int m_ = AppData.GetMonth(t_);
						int d_ = AppData.GetDate(t_);
						int h_ = AppData.GetHour(t_);
						int min_ = AppData.GetMinute(t_);
						int sec_ = AppData.GetSecond(t_);
						string disp_ = "";
						// A purchase made today shows h:mm:ss. Any other day shows y/mm/dd, for
						// example 2/03/09 after zero-padding.
						if(year_ == y_ && month_ == m_ && date_ == d_)
						{
							disp_ = "" + h_ + ":" + StringUtil.FormatString("" + min_,2,'0') + ":" + StringUtil.FormatString("" + sec_,2,'0');
						}
						else
						{
							disp_ = "" + y_ + "/" + StringUtil.FormatString("" + m_,2,'0') + "/" + StringUtil.FormatString("" + d_,2,'0');
						}
						// Only a RemainDays of exactly 0 turns the row grey. Negative values and
						// positive values both draw in black.
						if(cs_.RemainDays >= 0)
						{
							g.SetColor((cs_.RemainDays > 0) ? AppData.COLOR_BLACK : Graphics.GetColorOfRGB(128,128,128));
						}
						else
						{
							g.SetColor(AppData.COLOR_BLACK);
						}
						g.DrawString(desc_,spx + 13,spy + 4);
						g.DrawString(disp_,spx + 179,spy + 4,4);
					}
					// Each row that survives the culling above registers a scroll-list touch,
					// passing its index i so that a tap can select it.
					AddScrollListTouch(g,spx,spy,198,17,oh_,vrh_,i,5,131072,50);
				}
				// The empty message is centred in the whole caption, 4 px inside its edges.
				if(numElements_ == 0)
				{
					g.SetColor(AppData.COLOR_BLACK);
					string t_ = LT("コインの購入履歴はありません");
					if(page_ == 1)
					{
						t_ = LT("コインの増減状況はありません");
					}
					TextLayout.Draw(g,t_,lpos_[0] + 4,lpos_[1] + 4,lpos_[2] - 8,lpos_[3] - 8,AppData.COLOR_BLACK,0,34);
				}
				if(numElements_ > 0)
				{
					// The cursor sprite follows the selected row and moves with the scroll offset.
					// It is drawn only when the list has rows.
					apdat_.resCom_.seb[1].Draw(g,ox_ - 8,oh_ + 8 + select_ * 17 + touchScroll_,apdat_.resCom_.img,-1);
				}
				g.PopClip();
				string str_ = "";
				// On page 0 the footer shows a generic line, or details for the selected purchase
				// when there is one.
				if(page_ == 0)
				{
					str_ = LT("正常に受取れた全商品です。");
					system.billing.ui.BillingItem biInfo_ = null;
					if(sl_ != null)
					{
						biInfo_ = system.billing.MyBilling.GetInstance().GetItem((int)sl_.ItemId);
					}
					// The detail view needs three things: a selected set, an item found for it and
					// a RemainDays of 0 or more. If any is missing, the generic text is centred
					// instead.
					if(biInfo_ != null && sl_.RemainDays >= 0)
					{
						if(sl_.RemainDays >= 0)
						{
							string expireStr_ = LT("使用済み");
							// When Num is 0 the footer says used. When Num is positive it shows
							// the remaining count on the left and, on the right, either the days
							// left or an expired note when RemainDays is 0.
							if(0 < sl_.Num)
							{
								expireStr_ = LT("あと <0>枚",sl_.Num);
								string str2_ = "";
								if(sl_.RemainDays <= 0)
								{
									str2_ = LT("有効期間が過ぎました");
								}
								if(0 < sl_.RemainDays)
								{
									str2_ = LT("有効期間 <0>日",sl_.RemainDays);
								}
								TextLayout.Draw(g,str2_,wpos_[0],wpos_[1],wpos_[2] - 10,wpos_[3],AppData.COLOR_BLACK,0,36);
							}
							TextLayout.Draw(g,expireStr_,wpos_[0] + 10,wpos_[1],wpos_[2],wpos_[3],AppData.COLOR_BLACK,0,33);
						}
						else
						{
							TextLayout.Draw(g,str_,wpos_[0],wpos_[1],wpos_[2],wpos_[3],AppData.COLOR_BLACK,0,36);
						}
					}
					else
					{
						TextLayout.Draw(g,str_,wpos_[0],wpos_[1],wpos_[2],wpos_[3],AppData.COLOR_BLACK,0,34);
					}
				}
				else
				{
					str_ = LT("直近のコインの取得・使用履歴");
					// Only in Japanese, the footer shows the paid and free coin balances, filled
					// in through a tab-separated replacement. A second half-height line about paid
					// coins is added below it.
					if(Language.Japanese())
					{
						str_ = StringUtil.Replace("<co=0,0,255>有料</co>　　<0>枚　　<co=0,0,255>無料</co>　　<1>枚",
							system.coin.ui.CoinManager.GetInstance().GetPayCoin() + "\t" + system.coin.ui.CoinManager.GetInstance().GetFreeCoin());
					}
					TextLayout.Draw(g,str_,wpos_[0],wpos_[1],wpos_[2],wpos_[3] / 2,AppData.COLOR_BLACK,0,34);
					if(Language.Japanese())
					{
						str_ = LT("有料の<0>から先に使用されます","ｺｲﾝ");
						TextLayout.Draw(g,str_,wpos_[0],wpos_[1] + wpos_[3] / 2,wpos_[2],wpos_[3] / 2,AppData.COLOR_BLACK,0,34);
					}
				}
				// Normal render mode is restored before this branch ends.
				g.SetRenderMode(Graphics.COM_NORMAL,255,0);
			}
			else if(type_ == TYPE_KAIZOU_POINT_GET || type_ == TYPE_KAIZOU_POINT_GET2)
			{
				// Bonus-point award, shown as a panel that eases into place with a message window
				// below it. f_ drives the 10-step slide and fade.
				int f_ = GetAnimationFrame(frame_,10,0);
				if(dimBack)
				{
					g.SetRenderMode(Graphics.COM_ALPHA,128,Graphics.BLENDRATE_MAX - 128);
					g.SetColor(AppData.COLOR_WHITE);
					g.FillRect(0,0,VIEW_W,VIEW_H);
					g.SetRenderMode(Graphics.COM_NORMAL,255,0);
				}
				int evid_ = eventIds_[0];
				int w_ = 244;
				int h_ = 162;
				int baseY_ = (VIEW_H - 150) / 2;
				// The panel eases from 10 px lower up to its resting y. At the same time a2_ eases
				// from 0 to 255, which fades in both the panel and the message window.
				baseY_ += Graph.Easing(10,0,10,f_,80);
				// The message window sits 4 px below the panel.
				int mesy_ = baseY_ + h_ + 4;
				int mesh_ = 56;
				int a2_ = Graph.Easing(0,255,10,f_,80);
				g.SetRenderMode(Graphics.COM_ALPHA,a2_,255 - a2_);
				int[] p1_ = apdat_.FillCaption2(g,(VIEW_W - w_) / 2,baseY_,w_,h_,AppData.COLOR_BLACK,AppData.COLOR_WHITE);
				// The event background sprite is clipped to the panel interior, which is 2 px
				// inside its border.
				g.ClipRect(p1_[0] + 2,p1_[1] + 2,p1_[2] - 4,p1_[3] - 4,true);
				resEvents_[evid_].seb[8].DrawFrame(g,VIEW_W / 2,p1_[1] + p1_[3] + 50,resEvents_[evid_].img);
				g.PopClip();
				game.Human own_ = apdat_.GetOwn();
				// The GET type shows the body of the equipment the player has in slot 0. The GET2
				// type shows equipData_[value2_] instead.
				if(type_ == TYPE_KAIZOU_POINT_GET)
				{
					own_.equip_[0].equipData_.DrawBattleBody(g,p1_[0] + p1_[2] / 2,p1_[1] + p1_[3] - 18,149,0);
				}
				else
				{
					data.EquipData ed_ = apdat_.equipData_[value2_];
					ed_.DrawBattleBody(g,p1_[0] + p1_[2] / 2,p1_[1] + p1_[3] - 18,149,0);
				}
				int spMode_ = -1;
				int spPat_ = -1;
				int bodyPat_ = 21;
				int bodyBind_ = 0;
				// Once frame2_ is positive, the player switches to body pattern 169 and loops
				// through its frames. For example, with 8 frames and frame2_ = 11 the frame shown
				// is 3.
				if(frame2_ > 0)
				{
					spMode_ = 2;
					bodyPat_ = 169;
					bodyBind_ = frame2_ % apdat_.resBody_.seb[bodyPat_].GetMaxFrame();
				}
				own_.Draw(g,p1_[0] + 10,p1_[1] + p1_[3] - 15,bodyPat_,bodyBind_,spMode_,spPat_,null);
				// The awarded points are drawn with an icon placed from the x that DrawNumImage
				// returns. The burst sprite seb[60] plays once, until frame2_ reaches its frame
				// count.
				if(frame2_ > 0)
				{
					apdat_.resCom_.seb[17].DrawFrame(g,p1_[0] + 70,p1_[1] + 13,apdat_.resCom_.img,0);
					int nx_ = apdat_.DrawNumImage(g,20,"",value1_,"",p1_[0] + 70 - 2,p1_[1] + 13 + 1,0,4);
					apdat_.resCom_.seb[161].DrawFrame(g,nx_ - 18,p1_[1] + 13 - 2,apdat_.resCom_.img,0);
					if(frame2_ < apdat_.resCom_.seb[60].GetMaxFrame())
					{
						apdat_.resCom_.seb[60].DrawFrame(g,p1_[0] + p1_[2] / 2,p1_[1] + 18,apdat_.resCom_.img,frame2_);
					}
				}
				string tit_ = LT("追加ボーナス!!");
				if(type_ == TYPE_KAIZOU_POINT_GET2)
				{
					tit_ = LT("解放ボーナス!!");
				}
				apdat_.DrawTitleBar01(g,VIEW_W / 2,p1_[1] - 17,tit_);
				int[] p2_ = apdat_.DrawWindow04(g,(VIEW_W - w_) / 2,mesy_,w_,mesh_,Graphics.GetColorOfRGB(41,142,214),AppData.COLOR_WHITE,AppData.COLOR_WHITE,a2_);
				// The message text is drawn into the window. A marker appears in the bottom-right
				// corner once the text layout has finished.
				textLay_.Draw(g,p2_[0],p2_[1]);
				if(textLay_.IsEnd())
				{
					apdat_.resCom_.seb[8].Draw(g,p2_[0] + p2_[2] - 10,p2_[1] + p2_[3] - 10,apdat_.resCom_.img);
				}
				g.SetRenderMode(Graphics.COM_NORMAL,255,0);
				GameView.AddTouch(2);
				// The command button appears 12 frames after frame2_ starts and eases up from the
				// bottom edge to VIEW_H - 36. For example, frame2_ = 17 gives fnow_ = 5, which is
				// halfway.
				int fnow_ = frame2_ - 12;
				if(fnow_ > 0)
				{
					int btny_ = Graph.Easing(VIEW_H,VIEW_H - 36,10,fnow_,80);
					int[] rect_ = apdat_.DrawCommandButton01a(g,null,4,btny_,67,32,Graphics.GetColorOfRGB(0,123,0),
						Graphics.GetColorOfRGB(0,148,0),Graphics.GetColorOfRGB(227,223,227),Graphics.GetColorOfRGB(221,244,221),
						Graphics.GetColorOfRGB(221,244,221));
					g.SetColor(AppData.COLOR_BLACK);
					g.DrawString(LT("改造する"),rect_[0] + rect_[2] / 2,rect_[1] + 3,2);
					apdat_.resCom_.seb[161].DrawFrame(g,rect_[0] + rect_[2] / 2 - 16,rect_[1] + 15,apdat_.resCom_.img,0);
					int kp_ = own_.equip_[0].equipData_.kaizouPoint_;
					if(type_ == TYPE_KAIZOU_POINT_GET2)
					{
						data.EquipData ed_ = apdat_.equipData_[value2_];
						kp_ = apdat_.equipData_[value2_].kaizouPoint_;
					}
					apdat_.DrawNumImage(g,20,"",kp_,"",rect_[0] + rect_[2] / 2 + 1,rect_[1] + 18,0,1);
					// The button's touch region is registered only after the button has started to
					// appear.
					GameView.AddTouch(g,35,rect_[0],rect_[1],rect_[2],rect_[3],131172);
				}
			}
			else if(type_ == TYPE_SOUBI_IPPAI)
			{
				// Equipment-full warning, shown as a header with three choice buttons.
				if(dimBack)
				{
					g.SetRenderMode(Graphics.COM_ALPHA,128,Graphics.BLENDRATE_MAX - 128);
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(0,0,VIEW_W,VIEW_H);
					g.SetRenderMode(Graphics.COM_NORMAL,255,0);
				}
				// When another form is on top, only the dim layer is drawn.
				if(apdat_.IsTopForm(this) == false)
				{
					return;
				}
				int w_ = 232;
				int h_ = 174;
				int[] p1_ = apdat_.FillCaption2(g,(VIEW_W - w_) / 2,(VIEW_H - h_) / 2,w_,h_,Graphics.GetColorOfRGB(200,123,123),
					Graphics.GetColorOfRGB(230,247,255));
				// Devices flagged as weak get a flat fill in place of the gradient.
				if(AppData.IsWeakDrawDevice() == false)
				{
					AppData.DrawGradation(g,p1_[0] + 2,p1_[1] + 2,p1_[2] - 4,p1_[3] - 4,Graphics.GetColorOfRGB(194,221,255),Graphics.GetColorOfRGB(123,230,255));
				}
				else
				{
					g.SetColor(194,221,255);
					g.FillRect(p1_[0] + 2,p1_[1] + 2,p1_[2] - 4,p1_[3] - 4);
				}
				int num_ = apdat_.GetEquipNum();
				int w2_ = 212;
				int h2_ = 60;
				int[] p2_ = apdat_.FillCaption2(g,p1_[0] + (p1_[2] - w2_) / 2,p1_[1] + 6,w2_,h2_,Graphics.GetColorOfRGB(89,226,255),
					Graphics.GetColorOfRGB(28,99,156));
				g.SetColor(AppData.COLOR_WHITE);
				string str_ = LT("装備が一杯になりました。");
				AppData.DrawStringBold(g,str_,p2_[0] + p2_[2] / 2,p2_[1] + 6,
					Graphics.GetColorOfRGB(206,247,247),
					AppData.COLOR_WHITE,2,false);
				AppData.DrawStringBold(g,StringUtil.Replace(LT("/<0>　個"),JString.ValueOf(apdat_.GetEquipLimitNum())),p2_[0] + p2_[2] / 2,p2_[1] + 6 + 18,
					Graphics.GetColorOfRGB(206,247,247),
					AppData.COLOR_WHITE,1,false);
				AppData.DrawStringBold(g,LT("これ以上追加できません。"),p2_[0] + p2_[2] / 2,p2_[1] + 6 + 36,
					Graphics.GetColorOfRGB(206,247,247),
					AppData.COLOR_WHITE,2,false);
				str_ = JString.ValueOf(num_);
				int c_ = 0;
				if(num_ > apdat_.GetEquipLimitNum())
				{
					c_ = AppData.COLOR_RED;
				}
				else
				{
					c_ = AppData.COLOR_BLUE;
				}
				AppData.DrawStringBold(g,str_,p2_[0] + p2_[2] / 2,p2_[1] + 6 + 18,
					Graphics.GetColorOfRGB(206,247,247),
					c_,4,false);
				w2_ = 184;
				h2_ = 32;
				// Three buttons are stacked 33 px apart, starting 100 px below the top of the
				// panel.
				string[] sarr_ = new string[]{ StringUtil.Replace(LT("ﾎﾞｯｸｽ +<0>拡張"),JString.ValueOf(10)) , LT("捨てるものを選ぶ") , LT("お助けｺﾏﾝﾄﾞの強化で使用する") };
				for(int i = 0;i < sarr_.Length;i++)
				{
					bool enable_ = true;
					string str2_ = sarr_[i];
					if(i == 0)
					{
						str2_ = null;
					}
					if(enable_ == false)
					{
						g.SetRenderMode(Graphics.COM_NORMAL,128,Graphics.BLENDRATE_MAX - 128);
					}
					int[] bpos_ = apdat_.DrawGradationBox(g,p1_[0] + (p1_[2] - w2_) / 2,p1_[1] + 100 + (h2_ + 1) * i,w2_,h2_,AppData.COLOR_WHITE,Graphics.GetColorOfRGB(91,226,255));
					if(str2_ != null)
					{
						TextLayout.Draw(g,str2_,bpos_[0] + 2,bpos_[1] + 2,bpos_[2] - 4,bpos_[3] - 4,AppData.COLOR_BLACK,0,34);
					}
					if(enable_)
					{
						// OR-ing i into the touch value lets the handler tell the three buttons
						// apart.
						GameView.AddTouch(g,35,bpos_[0],bpos_[1],bpos_[2],bpos_[3],131072 | i,TouchOption.Create().Margin(0,0,0,0));
					}
					if(i == 0)
					{
						TextLayout.Draw(g,sarr_[i],bpos_[0] + 29,bpos_[1],w2_ - 29,h2_,AppData.COLOR_BLACK,0,32);
						apdat_.resCom_.seb[187].DrawFrame(g,bpos_[0] + 32,bpos_[1] + 9,apdat_.resCom_.img,0);
						apdat_.DrawNumImage(g,15,"",100,"",bpos_[0] + 32 + 18,bpos_[1] + 12,0,1);
					}
					if(enable_ == false)
					{
						g.SetRenderMode(Graphics.COM_NORMAL,255,0);
					}
				}
			}
			else if(type_ == TYPE_STAGE_CLEAR_BONUS)
			{
				// This check runs before the dim layer, unlike in the equipment-full branch, so
				// nothing at all is drawn while another form is on top.
				if(apdat_.IsTopForm(this) == false)
				{
					return;
				}
				if(dimBack)
				{
					g.SetRenderMode(Graphics.COM_ALPHA,128,Graphics.BLENDRATE_MAX - 128);
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(0,0,VIEW_W,VIEW_H);
					g.SetRenderMode(Graphics.COM_NORMAL,255,0);
				}
				// The stage whose rewards are shown is taken from value1_.
				data.StageData sd_ = apdat_.stageData_[value1_];
				int w_ = 212;
				int h_ = 26;
				int w2_ = 232;
				int h2_ = 60;
				int mh_ = h2_ - 1;
				// The panel height is the title plus the reward rows, with neighbouring rows
				// overlapping by 1 px. For example, 3 rows give 26 + 177 + 3 - 2 = 204.
				int h3_ = h_ + ary1_.Size() * mh_ + 3 - (ary1_.Size() - 1);
				int fy_ = (VIEW_H - h3_) / 2;
				int fx_ = (VIEW_W - w_) / 2;
				// The whole panel slides in from VIEW_W to the right of its resting x.
				fx_ += Graph.Easing(VIEW_W,0,10,frame_,80);
				if(page_ == 0)
				{
					int[] p1_ = apdat_.FillCaption3(g,fx_,fy_,w_,h_,Graphics.GetColorOfRGB(167,146,86),Graphics.GetColorOfRGB(199,73,30),Graphics.GetColorOfRGB(175,255,255));
					string str_ = LT("ステージクリアボーナス");
					AppData.DrawStringShadow(g,str_,p1_[0] + p1_[2] / 2,p1_[1] + p1_[3] / 2,AppData.COLOR_WHITE,AppData.COLOR_BLACK,34);
					// The stamp waits until every row has slid in. For example, 3 rows give 10 + 4
					// × 10 = 50.
					int clearWait_ = 10 + (ary1_.Size() + 1) * 10;
					for(int i = 0;i < ary1_.Size();i++)
					{
						int b_x = (VIEW_W - w2_) / 2;
						int b_y = fy_ + h_ + 3 + i * mh_;
						// Each row starts its slide one animation step after the row above it.
						int f2_ = GetAnimationFrame(frame_,10,i + 1);
						b_x += Graph.Easing(VIEW_W,0,10,f2_,80);
						int[] p2_ = apdat_.FillCaption3(g,b_x,b_y,h2_,h2_,Graphics.GetColorOfRGB(167,146,86),Graphics.GetColorOfRGB(199,73,30),Graphics.GetColorOfRGB(255,230,230));
						int[] p3_ = apdat_.FillCaption2(g,b_x + h2_,b_y,w2_ - h2_,h2_,Graphics.GetColorOfRGB(167,146,86),Graphics.GetColorOfRGB(199,73,30));
						AppData.DrawGradation(g,p3_[0] + 2,p3_[1] + 2,p3_[2] - 4,p3_[3] - 4,Graphics.GetColorOfRGB(227,216,216),Graphics.GetColorOfRGB(175,255,255));
						// Each ary1_ entry is an object array. Its first element selects the
						// reward kind (0 to 3), and kinds 2 and 3 carry a count as the second
						// element.
						object[] pt_ = (object[])ary1_.ElementAt(i);
						int t_ = ((JInteger)pt_[0]).IntValue();
						if(t_ == 0)
						{
							apdat_.resCom_.seb[177].DrawFrame(g,p2_[0] + p2_[2] / 2,p2_[1] + p2_[3] - 4,apdat_.resCom_.img,3);
							int[] effData_ = sd_.clearScript_[0];
							// The first clear-script entry chooses an item (code 9), a chip (code
							// 10) or an equipment (code 19). A third element, when present, is the
							// quantity, and the quantity defaults to 1.
							if(effData_[0] == 9)
							{
								string str2_ = "";
								apdat_.itemData_[effData_[1]].Draw(g,p2_[0] + (p2_[2] - 36) / 2,p2_[1] + 7);
								int vol_ = effData_.Length >= 3 ? effData_[2] : 1;
								if(vol_ > 1)
								{
									apdat_.DrawNumImage(g,21,AppData.NUM_MUL,vol_,"",p2_[0] + (p2_[2] - 36) / 2 + 36,p2_[1] + 7 + 36,0,68);
									str2_ = StringUtil.Replace(LT("<0>を<1>個GET!!"),apdat_.itemData_[effData_[1]].name_ + "\t" + vol_);
								}
								else
								{
									str2_ = StringUtil.Replace(LT("<0>GET!!"),apdat_.itemData_[effData_[1]].name_);
								}
								g.SetColor(23,23,205);
								g.DrawString(str2_,p3_[0] + p3_[2] / 2,p3_[1] + 34,2);
							}
							else if(effData_[0] == 10)
							{
								string str2_ = "";
								int vol_ = effData_.Length >= 3 ? effData_[2] : 1;
								data.ChipModel chip_ = apdat_.chipModels_[effData_[1]];
								// A chip shows its count only when it is more than 1 and Check(64)
								// passes.
								if(vol_ > 1 && chip_.Check(64))
								{
									str2_ = StringUtil.Replace(LT("<0>を<1>個GET!!"),chip_.name_ + "\t" + vol_);
								}
								else
								{
									str2_ = StringUtil.Replace(LT("<0>GET!!"),chip_.name_);
								}
								g.SetColor(23,23,205);
								g.DrawString(str2_,p3_[0] + p3_[2] / 2,p3_[1] + 34,2);
							}
							else if(effData_[0] == 19)
							{
								string str2_ = "";
								data.EquipData eq_ = apdat_.equipData_[effData_[1]];
								eq_.Draw(g,p2_[0] + p2_[2] / 2 + eq_.offX_,p2_[1] + p2_[3] / 2 + eq_.offY_);
								str2_ = StringUtil.Replace(LT("<0>GET!!"),eq_.name_);
								g.SetColor(23,23,205);
								g.DrawString(str2_,p3_[0] + p3_[2] / 2,p3_[1] + 34,2);
							}
							g.SetColor(AppData.COLOR_BLACK);
							g.DrawString(LT("初回ステージクリア特典"),p3_[0] + p3_[2] / 2,p3_[1] + 13,2);
						}
						if(t_ == 1)
						{
							apdat_.DrawNumImage(g,4,"",sd_.clearMoney_,"",p2_[0] + 28,p2_[1] + 25,0,1);
							apdat_.resCom_.seb[183].DrawFrame(g,p2_[0] + 28 - 18,p2_[1] + 25 - 2,apdat_.resCom_.img);
							TextLayout.Draw(g,LT("ステージクリア報酬GET!!"),p3_[0],p3_[1],p3_[2],p3_[3],AppData.COLOR_BLACK,0,34);
						}
						if(t_ == 2)
						{
							int fnum_ = ((JInteger)pt_[1]).IntValue();
							apdat_.DrawNumImage(g,4,"",fnum_,"",p2_[0] + 28,p2_[1] + 25,0,1);
							apdat_.resCom_.seb[197].DrawFrame(g,p2_[0] + 28 - 18,p2_[1] + 25 - 2,apdat_.resCom_.img);
							TextLayout.Draw(g,LT("フレンドボーナスGET!!"),p3_[0],p3_[1],p3_[2],p3_[3],AppData.COLOR_BLACK,0,34);
						}
						if(t_ == 3)
						{
							int num_ = ((JInteger)pt_[1]).IntValue();
							// The material is looked up through the stage boss item's sozai_
							// index.
							data.SozaiData szdat_ = apdat_.sozaiData_[apdat_.itemData_[sd_.bossItem_].sozai_];
							apdat_.resCom_.seb[170].DrawFrame(g,p2_[0] + p2_[2] / 2,p2_[1] + p2_[3] - 14,apdat_.resCom_.img,szdat_.icon_,1);
							TextLayout.Draw(g,StringUtil.Replace(LT("<0> <1>個GET!!"),szdat_.name_ + "\t" + num_),p3_[0],p3_[1],p3_[2],p3_[3],AppData.COLOR_BLACK,0,34);
						}
						// After clearWait_, the burst plays once in the reward icon and the stamp
						// eases up from the icon's centre to its top.
						if(frame_ >= clearWait_)
						{
							int a_ = frame_ - clearWait_;
							if(a_ < apdat_.resCom_.seb[60].GetMaxFrame())
							{
								apdat_.resCom_.seb[60].DrawFrame(g,p2_[0] + p2_[2] / 2,p2_[1] + p2_[3] / 2,apdat_.resCom_.img,a_);
							}
							int hy_ = p2_[1] + 2;
							hy_ = Graph.Easing(p2_[1] + p2_[3] / 2 - 8,p2_[1] + 2,10,a_,80);
							apdat_.resCom_.seb[17].DrawFrame(g,p2_[0] + p2_[2] / 2,hy_,apdat_.resCom_.img,1);
						}
					}
					GameView.AddTouch(2);
				}
				else
				{
					// On the other pages the title is pinned at y 25. Page 1 shows the bonus-point
					// heading.
					int[] p1_ = apdat_.FillCaption3(g,fx_,25,w_,h_,Graphics.GetColorOfRGB(167,146,86),Graphics.GetColorOfRGB(199,73,30),Graphics.GetColorOfRGB(175,255,255));
					string str_ = LT("ステージクリアボーナス");
					if(page_ == 1)
					{
						str_ = LT("改造ポイントGET");
					}
					AppData.DrawStringShadow(g,str_,p1_[0] + p1_[2] / 2,p1_[1] + p1_[3] / 2,AppData.COLOR_WHITE,AppData.COLOR_BLACK,34);
					int oh_ = 25 + h_ + 3;
					// The grid of 143-px cells is centred across the view.
					int ox_ = (VIEW_W - 143 * numMaxViewW_) / 2;
					int option_ = -1;
					ScrollList(25,option_,false,false);
					int ofsy_ = 0;
					int vrh_ = listViewH_;
					int lines_ = GetLinesNum();
					int l = lines_ * 24 + 1;
					// A scrollbar is drawn only when there are more elements than visible cells.
					if(numElements_ > numMaxViewW_ * numMaxViewH_)
					{
						apdat_.DrawVerticalScroll00(g,ox_ + 143 * 4 + 1,oh_,8,vrh_ + ofsy_,-touchScroll_,l,vrh_);
					}
					g.ClipRect(0,oh_,VIEW_W,VIEW_H - oh_,true);
					if(view_.CheckFirstTouch(17))
					{
						GameView.AddTouch(g,17,-1000,-1000,2000,2000,0
							,TouchOption.Drag(1,1).Flag(32));
					}
					else
					{
						GameView.AddTouch(g,17,ox_,oh_,143 * 4,vrh_,0
							,TouchOption.Drag(1,1).Flag(1));
					}
					// The loop covers whichever is larger, the number of elements or the number of
					// visible cells, so every visible cell gets at least an empty frame.
					for(int i = 0;i < numElements_ || i < numMaxViewW_ * numMaxViewH_;i++)
					{
						int spx = ox_ + (i % numMaxViewW_) * 143;
						int spy = oh_ + (i / numMaxViewW_) * 24 + touchScroll_;
						// Cells past the end of the reward list are framed at half opacity.
						if(i >= apdat_.reward_kaizou_list_.Size())
						{
							g.SetRenderMode(Graphics.COM_NORMAL,128,Graphics.BLENDRATE_MAX - 128);
						}
						int[] p2_ = apdat_.FillCaption2(g,spx,spy,143,25,Graphics.GetColorOfRGB(167,146,86),Graphics.GetColorOfRGB(199,73,30));
						int plus_w_ = 56;
						int plus_h_ = 21;
						int newitem_w_ = 123;
						int newitem_h_ = 21;
						int[] p3_ = apdat_.FillCaption(g,p2_[0] + 2,p2_[1] + 2,plus_w_,plus_h_,Graphics.GetColorOfRGB(255,230,230));
						int p3x_ = p3_[0] + p3_[2] + 1;
						int p3y_ = p2_[1] + 2;
						if(AppData.IsWeakDrawDevice() == false)
						{
							AppData.DrawGradation(g,p3x_,p3y_,newitem_w_,newitem_h_,Graphics.GetColorOfRGB(227,216,216),Graphics.GetColorOfRGB(207,190,190));
						}
						else
						{
							g.SetColor(Graphics.GetColorOfRGB(227,216,216));
							g.FillRect(p3x_,p3y_,newitem_w_,newitem_h_);
						}
						if(i >= ary2_.Size())
						{
							g.SetRenderMode(Graphics.COM_NORMAL,255,0);
						}
						// Cells with no data stop after drawing their frame.
						if(i >= numElements_ && i < numMaxViewW_ * numMaxViewH_) continue;
						// pair_[0] is the equipment index and pair_[1] is the number of points
						// added.
						int[] pair_ = apdat_.reward_kaizou_list_.ElementAt(i);
						data.EquipData eq_ = apdat_.equipData_[pair_[0]];
						int eyex_ = eq_.GetBattleBodyEyeX();
						int eyey_ = eq_.GetBattleBodyEyeY();
						g.ClipRect(p3_[0],p3_[1],p3_[2],p3_[3],true);
						// The body is shifted by its eye point so that the face sits centred in
						// the 56x21 box.
						eq_.DrawBattleBody(g,p3_[0] + p3_[2] / 2 - eyex_,p3_[1] + 12 + eyey_,149,0);
						g.PopClip();
						g.ClipRect(p3x_,p3y_,newitem_w_,newitem_h_,true);
						// The numbers slide up from below the box as frame2_ advances. The clip
						// hides whatever lies outside the box.
						int oy_ = Graph.Easing(newitem_h_,0,10,frame2_,80);
						apdat_.resCom_.seb[161].DrawFrame(g,p3x_ + 2,p3y_ + 2 + oy_,apdat_.resCom_.img,0);
						apdat_.DrawNumImage(g,20,"",eq_.kaizouPoint_,"",p3x_ + 2 + 16,p3y_ + newitem_h_ / 2 + oy_,0,33);
						apdat_.DrawNumImage(g,21,AppData.NUM_PLUS,pair_[1],"",p3x_ + 68,p3y_ + newitem_h_ / 2 + oy_,0,33);
						g.PopClip();
					}
					g.PopClip();
					string[] sarr_ = new string[]{LT("ランキングを見る"),LT("閉じる")};
					int w_2 = 150;
					int h_2 = 28;
					int deltaw_ = w_2 + 6;
					// This centres the buttons. Two 150-px buttons with a 6-px gap give posx_ =
					// (VIEW_W - 312 + 6) / 2 = (VIEW_W - 306) / 2.
					int posx_ = (VIEW_W - deltaw_ * sarr_.Length + (deltaw_ - w_2)) / 2;
					int posy_ = VIEW_H - h_2 - 2;
					for(int j = 0;j < sarr_.Length;j++)
					{
						apdat_.DrawCommandButton01(g,sarr_[j],posx_ + deltaw_ * j,posy_,w_2,h_2);
						TextLayout.Draw(g,sarr_[j],posx_ + deltaw_ * j,posy_,w_2,h_2,Graphics.GetColorOfRGB(0,0,0),4,34);
						// The buttons take touches only from frame 10 onward, after the slide-in.
						if(frame_ >= 10)
						{
							GameView.AddTouch(g,36,posx_ + deltaw_ * j,posy_,w_2,h_2
								,131072 | j,TouchOption.Create().Margin(0,0,0,0));
						}
					}
				}
			}
			else if(type_ == TYPE_HAZIMETE_FRIEND)
			{
				// First friend visit card. Elements 4 and 5 from GetSprite are used as the card's
				// width and height.
				int evid_ = eventIds_[0];
				int[] rect_ = resEvents_[evid_].seb[0].GetSprite(0,0);
				int fx_ = (VIEW_W - rect_[4]) / 2;
				int fy_ = (VIEW_H - rect_[5]) / 2;
				// The card drops 10 px into place while fading in.
				fy_ += Graph.Easing(-10,0,10,frame_,80);
				int a_ = Graph.Easing(0,255,10,frame_,80);
				g.SetRenderMode(Graphics.COM_ALPHA,a_,255 - a_);
				resEvents_[evid_].seb[0].DrawFrame(g,fx_,fy_,resEvents_[evid_].img);
				int fy2_ = fy_ + rect_[5];
				int RIGHT_ = fx_ + rect_[4];
				human_.DrawHuman(g,fx_ + 26,fy2_ - 9,21,0);
				apdat_.resCom_.seb[90].DrawFrame(g,fx_ + 12,fy2_ - 46,apdat_.resCom_.img);
				int[] dummyrect_ = apdat_.resCom_.seb[90].GetSprite(0,0);
				// The x of the rank number is derived from the rank badge's width minus 19.
				int dummyw_ = dummyrect_[4] - 19;
				apdat_.DrawNumImage(g,21,"",human_.GetRank(),"",fx_ + 34 + dummyw_,fy2_ - 45,0,65);
				// The equipment body is drawn only when equipment slot 0 is filled.
				if(human_.equip_[0] != null)
				{
					human_.equip_[0].equipData_.DrawBattleBody(g,RIGHT_ - 26,fy2_ - 9,150,0);
				}
				string dummymes_ = StringUtil.Replace(LT("<0>さん\n遊びに来ました！"),human_.GetName());
				TextLayout.Draw(g,dummymes_,fx_ + 68,fy2_ - 47,rect_[4] - 136,47,AppData.COLOR_BLACK,8,2);
				g.SetRenderMode(Graphics.COM_NORMAL,255,0);
				GameView.AddTouch(2);
			}
			else if(type_ == TYPE_CUSTOMER_LIST)
			{
				// Customer list, shown as 280x44 rows under a header window.
				int evid_ = eventIds_[0];
				resEvents_[evid_].seb[0].DrawFrame(g,VIEW_W / 2,VIEW_H,resEvents_[evid_].img);
				int[] p1_ = DrawFullTitle(g,LT("よく来るお客さん"),101);
				// When the list is empty, the branch returns before any clip is pushed, so no
				// PopClip is needed.
				if(ary1_.Size() <= 0)
				{
					string str_ = LT("お客さんがいません。\nバトルをこなすと見つかるかも");
					int[] cap_ = apdat_.FillCaption2(g,(VIEW_W - 208) / 2,(VIEW_H - 50) / 2,208,50,Graphics.GetColorOfRGB(228,241,255),Graphics.GetColorOfRGB(123,156,255));
					TextLayout.Draw(g,str_,cap_[0] + 12,cap_[1],cap_[2] - 24,cap_[3],Graphics.GetColorOfRGB(54,55,55),4,34);
					apdat_.resCom_.seb[41].DrawFrame(g,cap_[0] + cap_[2] - 10,cap_[1] + cap_[3] - 3,apdat_.resCom_.img);
					return;
				}
				int oh_ = 58;
				int ox_ = (VIEW_W - 280) / 2 - 10;
				int option_ = 1;
				// ScrollList runs only when there are more elements than fit on screen.
				if(numElements_ > numMaxViewW_ * numMaxViewH_)
				{
					ScrollList(43,option_,false,false);
				}
				int ofsy_ = 0;
				int vrh_ = listViewH_;
				int lines_ = GetLinesNum();
				int l = lines_ * 44 - 1;
				apdat_.DrawVerticalScroll00(g,ox_ + 280 * numMaxViewW_ + 2,oh_,8,vrh_ + ofsy_,-touchScroll_,l,vrh_);
				int[] p2_ = apdat_.DrawWindow05(g,ox_,40,280,19,AppData.COLOR_BLACK,Graphics.GetColorOfRGB(40,177,214),
					Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(205,255,220),Graphics.GetColorOfRGB(205,255,220));
				g.SetColor(AppData.COLOR_BLACK);
				g.DrawString(LT("名前"),p2_[0] + 30,p2_[1] + 4);
				g.DrawString(LT("お買い物"),p2_[0] + 178,p2_[1] + 4,2);
				g.DrawString(LT("ﾌﾟﾚｾﾞﾝﾄ"),p2_[0] + p2_[2] - 9,p2_[1] + 4,4);
				g.ClipRect(0,oh_,VIEW_W,vrh_,true);
				if(view_.CheckFirstTouch(17))
				{
					GameView.AddTouch(g,17,-1000,-1000,2000,2000,0
						,TouchOption.Drag(1,1).Flag(32));
				}
				else
				{
					GameView.AddTouch(g,17,ox_,oh_,280 * 2,vrh_,0
						,TouchOption.Drag(1,1).Flag(1));
				}
				for(int i = 0;i < numElements_;i++)
				{
					// Rows more than one row outside the range starting at scrollValue_ are
					// skipped entirely.
					if(i / numMaxViewW_ < scrollValue_ - 1 || i / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1)
					{
						continue;
					}
					int spx = ox_ + (i % numMaxViewW_) * 280;
					int spy = oh_ + (i / numMaxViewW_) * 44 + touchScroll_;
					if(i >= numElements_ && i < numMaxViewW_ * numMaxViewH_)
					{
						p2_ = apdat_.DrawWindow05(g,spx,spy,280,44,AppData.COLOR_BLACK,Graphics.GetColorOfRGB(40,177,214),
							Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(205,255,220),Graphics.GetColorOfRGB(205,255,220));
					}
					else
					{
						if(i / numMaxViewW_ < scrollValue_ - 1 || i / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1)
						{
							continue;
						}
						data.Character ch_ = (data.Character)ary1_.ElementAt(i);
						p2_ = apdat_.DrawWindow05(g,spx,spy,280,44,AppData.COLOR_BLACK,Graphics.GetColorOfRGB(40,177,214),
							Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(205,255,220),Graphics.GetColorOfRGB(205,255,220));
						ch_.Draw(g,p2_[0] + 14,p2_[1] + 35 - 2,21,0);
						g.SetColor(AppData.COLOR_BLACK);
						g.DrawString(ch_.name_,p2_[0] + 30,p2_[1] + 6);
						g.DrawString(LF(",,-2"),LT("招待回数"),p2_[0] + 30,p2_[1] + 6 + 18);
						apdat_.DrawNumImage(g,21,"",ch_.num_,AppData.NUM_KAI,p2_[0] + 170,p2_[1] + 6 + 18,0,4);
						apdat_.resCom_.seb[171].DrawFrame(g,p2_[0] + 178,p2_[1] + p2_[3] - 3,apdat_.resCom_.img,ch_.syouin_,1);
						// Once the invite count reaches the interval, the present is shown from
						// presentScript_[2] if it is item code 9. Otherwise a pair of placeholder
						// icons is shown.
						if(ch_.num_ >= ch_.presentInterval_)
						{
							int[] dispdata_ = ch_.presentScript_[2];
							if(dispdata_[0] == 9)
							{
								apdat_.itemData_[dispdata_[1]].Draw(g,p2_[0] + 231,p2_[1] + 3);
							}
						}
						else
						{
							apdat_.resCom_.seb[177].DrawFrame(g,p2_[0] + 250,p2_[1] + p2_[3] - 12,apdat_.resCom_.img,1);
							apdat_.resCom_.seb[186].DrawFrame(g,p2_[0] + 250,p2_[1] + p2_[3] - 12 - 16,apdat_.resCom_.img,3);
						}
						apdat_.resCom_.seb[62].DrawFrame(g,p2_[0] + 226,p2_[1] + 31,apdat_.resCom_.img);
						int[] ds_ = apdat_.resCom_.seb[62].GetSprite(0,0);
						int dw_ = ds_[4];
						// This is the number of invites left until the next present. For example,
						// an interval of 5 with num_ 12 gives 5 - 2 = 3. English text shifts the
						// number 5 px to the left.
						apdat_.DrawNumImage(g,20,"",ch_.presentInterval_ - ch_.num_ % ch_.presentInterval_,AppData.NUM_KAI,p2_[0] + dw_ + 1 + 226 + (Language.English()?-5:0),p2_[1] + 31,0,
							1);
					}
				}
				g.PopClip();
			}
			else if(type_ == TYPE_ITEM_MATOMEGAI)
			{
				// Bulk purchase dialog, with a quantity picker, a total price and a buy button.
				if(dimBack)
				{
					g.SetRenderMode(Graphics.COM_ALPHA,128,Graphics.BLENDRATE_MAX - 128);
					g.SetColor(AppData.COLOR_WHITE);
					g.FillRect(0,0,VIEW_W,VIEW_H);
					g.SetRenderMode(Graphics.COM_NORMAL,255,0);
				}
				int w_ = 165;
				int h_ = 129;
				int[] p1_ = apdat_.FillCaption2(g,(VIEW_W - w_) / 2,(VIEW_H - h_) / 2,w_,h_,Graphics.GetColorOfRGB(67,189,116),Graphics.GetColorOfRGB(206,231,231));
				AppData.DrawGradation(g,p1_[0] + 2,p1_[1] + 2,p1_[2] - 4,(p1_[3] - 4) / 2,Graphics.GetColorOfRGB(174,60,205),AppData.COLOR_WHITE);
				AppData.DrawGradation(g,p1_[0] + 2,p1_[1] + p1_[3] / 2,p1_[2] - 4,(p1_[3] - 4) / 2,AppData.COLOR_WHITE,Graphics.GetColorOfRGB(174,60,205));
				item_.Draw(g,p1_[0] + (p1_[2] - 36) / 2,p1_[1] + 6);
				// The arrow touches sit on either side of the quantity. Their margins are widened
				// toward the outside.
				GameView.AddTouch(g,23,p1_[0] + 40,p1_[1] + 57,apdat_.resInterface_.seb[9],0,16
					,TouchOption.Create(4).Margin(20,10,20,20));
				GameView.AddTouch(g,23,p1_[0] + p1_[2] - 40,p1_[1] + 57,apdat_.resInterface_.seb[9],1,18
					,TouchOption.Create(4).Margin(10,20,20,20));
				apdat_.DrawNumImage(g,21,"",value1_,AppData.NUM_KO,p1_[0] + p1_[2] / 2,p1_[1] + 61,0,2);
				// When kounyuuType_ is 0, the total uses number style 9 if money falls short. For
				// example, a price of 300 × 4 = 1200 against 1000 money turns it to style 9. Other
				// types always use style 4 and a different icon.
				if(item_.kounyuuType_ == 0)
				{
					int c_ = 4;
					if(apdat_.GetMoney() < item_.price_ * value1_)
					{
						c_ = 9;
					}
					int nx_ = apdat_.DrawNumImage(g,c_,"",item_.price_ * value1_,"",p1_[0] + (p1_[2] + 16) / 2,p1_[1] + 90,0,2);
					apdat_.resCom_.seb[47].DrawFrame(g,nx_ - 18,p1_[1] + 90 - 2,apdat_.resCom_.img);
				}
				else
				{
					int nx_ = apdat_.DrawNumImage(g,4,"",item_.price_ * value1_,"",p1_[0] + (p1_[2] + 16) / 2,p1_[1] + 90,0,2);
					apdat_.resCom_.seb[49].DrawFrame(g,nx_ - 18,p1_[1] + 90 - 2,apdat_.resCom_.img);
				}
				// The buy button's width and height come from the bounding rectangle of its
				// sprite.
				int butw = apdat_.resInterface_.seb[17].GetBoundingRect()[2];
				int buth = apdat_.resInterface_.seb[17].GetBoundingRect()[3];
				apdat_.resInterface_.seb[17].DrawFrame(g,p1_[0] + (p1_[2] - butw) / 2,p1_[1] + 90,apdat_.resInterface_.img);
				TextLayout.Draw(g,LT("購入する"),p1_[0] + (p1_[2] - butw) / 2,p1_[1] + 90,butw,buth,AppData.COLOR_BLACK,0,34);
				GameView.AddTouch(g,40,p1_[0] + (p1_[2] - butw) / 2,p1_[1] + 90,butw,buth,131072,TouchOption.Create(4).Margin(0,0,0,0));
			}
			else if(type_ == TYPE_GETSUGAKU_LOGIN_BONUS)
			{
				// Login bonus scene. Staggered animation frames f_, f2_ and f5_, offset by 1, 2
				// and 5 steps, drive the TV effect, the card drop and the poses.
				int evid_ = eventIds_[0];
				int f_;
				int f2_;
				int f3_;
				int f5_;
				int f7_;
				f_ = GetAnimationFrame(frame_,10,0 + 1);
				f2_ = GetAnimationFrame(frame_,10,0 + 2);
				f3_ = GetAnimationFrame(frame_,10,0 + 3);
				f5_ = GetAnimationFrame(frame_,10,0 + 5);
				f7_ = GetAnimationFrame(frame_,10,0 + 7);
				g.SetColor(Graphics.GetColorOfRGB(243,244,226));
				g.FillRect(0,VIEW_H - 19 - 220 - 2,VIEW_W,4);
				resEvents_[evid_].seb[8].DrawFrame(g,VIEW_W / 2,VIEW_H - 19,resEvents_[evid_].img);
				// Character slots are offsets from the bottom centre of the view. Slot 0 is the
				// centre, and the other slots spread out to the left and right.
				int[][] charPosList_ = new int[][]{ new int[2] , new int[]{ -60 , 0 } , new int[]{ 60 , 0 } , new int[]{ -32 , -9 } , new int[]{ 32 , -9 } ,
					new int[]{ -32 , 9 } , new int[]{ 32 , 9 } };
				for(int i = 0;i < ary1_.Size();i++)
				{
					game.Human ch_ = (game.Human)ary1_.ElementAt(i);
					int x_ = VIEW_W / 2 + charPosList_[i][0];
					int y_ = VIEW_H - 15 + charPosList_[i][1];
					int mode_ = 21;
					// Characters right of centre use the mirrored pose. For event 0, the pose pair
					// alternates every 10 frames of f5_.
					if(x_ > VIEW_W / 2) mode_ = 22;
					if(evid_ == 0)
					{
						if(((f5_ / 10) % 2) == 0)
						{
							mode_ = 20;
							if(x_ > VIEW_W / 2) mode_ = 19;
						}
						ch_.Draw(g,x_,y_,mode_,0,2,-1,null);
					}
					else
					{
						ch_.Draw(g,x_,y_,mode_,0,0,-1,null);
					}
				}
				// Both arrows share one frame taken from f5_.
				int arrowFrame_ = f5_ % apdat_.resCom_.seb[41].GetMaxFrame();
				apdat_.DrawSebScale2(g,VIEW_W / 2 - 12,VIEW_H - 12,apdat_.resCom_.seb[41],arrowFrame_,DLGID_TICKET,null,null);
				apdat_.DrawSebScale2(g,VIEW_W / 2 + 12,VIEW_H - 12,apdat_.resCom_.seb[42],arrowFrame_,DLGID_TICKET,null,null);
				int w_ = DLGID_TICKET;
				int h_ = 56;
				// The card drops from above the screen to y 32, and its width comes from
				// DLGID_TICKET.
				int cardY_ = Graph.Easing(-h_ - 10,32,10,f2_,80);
				int[] p1_ = apdat_.FillCaption2(g,(VIEW_W - w_) / 2,cardY_,w_,h_,Graphics.GetColorOfRGB(8,158,53),Graphics.GetColorOfRGB(46,176,200));
				AppData.DrawGradation(g,p1_[0] + 2,p1_[1] + 2,p1_[2] - 4,(p1_[3] - 4) / 2,Graphics.GetColorOfRGB(157,255,196),AppData.COLOR_WHITE);
				AppData.DrawGradation(g,p1_[0] + 2,p1_[1] + 2 + (p1_[3] - 4) / 2,p1_[2] - 4,(p1_[3] - 4) / 2,AppData.COLOR_WHITE,Graphics.GetColorOfRGB(157,255,196));
				g.SetColor(0,108,229);
				g.DrawString(LT("ログインボーナス"),p1_[0] + p1_[2] / 2,p1_[1] + 20,2);
				int nx_ = apdat_.DrawNumImage(g,4,"",50,"",p1_[0] + p1_[2] / 2,p1_[1] + 38,0,4);
				apdat_.resCom_.seb[162].DrawFrame(g,nx_ - 17,p1_[1] + 38 - 3,apdat_.resCom_.img);
				apdat_.resCom_.seb[17].DrawFrame(g,p1_[0] + p1_[2] / 2 + 2,p1_[1] + 38 - 1,apdat_.resCom_.img);
				apdat_.DrawTitleBar01(g,p1_[0] + p1_[2] / 2,p1_[1] - 11,LT("ヒーローパス"));
				DrawTVWaku(g,0,0,VIEW_W,VIEW_H,resEvents_[evid_].seb[1]);
				g.SetColor(AppData.COLOR_BLACK);
				g.DrawString("LIVE",VIEW_W - 28,26,4);
				// These fills are drawn after the card, so they cover it. At f_ 0 a grey screen is
				// shown, at 1 to 6 a bright band sweeps down, at 7 to 10 a white flash, and at 11
				// to 14 a half-black layer, after which the scene shows through.
				if(f_ == 0)
				{
					AppData.DrawGradation(g,20,20,VIEW_W - 40,VIEW_H - 38,Graphics.GetColorOfRGB(156,156,156),Graphics.GetColorOfRGB(99,99,99));
				}
				else if(f_ <= 0 + 7 - 1)
				{
					AppData.DrawGradation(g,20,20,VIEW_W - 40,VIEW_H - 38,Graphics.GetColorOfRGB(156,156,156),Graphics.GetColorOfRGB(99,99,99));
					// The band's y eases from 20 to VIEW_H over 6 steps.
					int silY_ = Graph.Easing(20,VIEW_H,7 - 1,f_,0);
					g.ClipRect(20,20,VIEW_W - 40,VIEW_H - 38,true);
					AppData.DrawGradation(g,20,silY_,VIEW_W - 40,12,Graphics.GetColorOfRGB(176,174,158),Graphics.GetColorOfRGB(255,246,181));
					AppData.DrawGradation(g,20,silY_ + 12,VIEW_W - 40,12,Graphics.GetColorOfRGB(255,246,181),Graphics.GetColorOfRGB(176,174,158));
					g.PopClip();
				}
				else if(f_ <= 0 + 11 - 1)
				{
					g.SetColor(AppData.COLOR_WHITE);
					g.FillRect(20,20,VIEW_W - 40,VIEW_H - 38);
				}
				else if(f_ <= 0 + 15 - 1)
				{
					g.SetRenderMode(Graphics.COM_ALPHA,128,Graphics.BLENDRATE_MAX - 128);
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(20,20,VIEW_W - 40,VIEW_H - 38);
					g.SetRenderMode(Graphics.COM_NORMAL,255,0);
				}
				resEvents_[evid_].seb[6].DrawFrame(g,VIEW_W / 2,VIEW_H - 4,resEvents_[evid_].img);
				// The extra sprite seb[7] appears once f_ leaves 0.
				if(f_ > 0)
				{
					resEvents_[evid_].seb[7].DrawFrame(g,VIEW_W / 2 + 142,VIEW_H - 5,resEvents_[evid_].img);
				}
				GameView.AddTouch(2);
			}
			else if(type_ == TYPE_CONTINUE2)
			{
				// Continue scene, in which team members appear in a horizontal bar.
				if(dimBack)
				{
					g.SetRenderMode(Graphics.COM_ALPHA,128,Graphics.BLENDRATE_MAX - 128);
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(0,0,VIEW_W,VIEW_H);
					g.SetRenderMode(Graphics.COM_NORMAL,255,0);
				}
				int f_ = GetAnimationFrame(frame_,10,0);
				int f2_ = GetAnimationFrame(frame_,10,1);
				int f3_ = GetAnimationFrame(frame_,10,2);
				// The bar grows from 9 px to 145 px tall around the vertical centre of the view.
				if(f2_ > 0)
				{
					int h_ = 36 * 4 + 1;
					int h2_ = Graph.Easing(9,h_,10,f2_,80);
					int lesbarY_ = (VIEW_H - h2_) / 2;
					AppData.DrawGradation(g,0,lesbarY_,VIEW_W,h2_ / 2 + 1,Graphics.GetColorOfRGB(56,123,156),Graphics.GetColorOfRGB(142,206,222));
					AppData.DrawGradation(g,0,lesbarY_ + h2_ / 2,VIEW_W,h2_ / 2,Graphics.GetColorOfRGB(142,206,222),Graphics.GetColorOfRGB(56,123,156));
					// This counts members of teams whose state_ is 1, up to 5, so that the row can
					// be centred. For example, 3 members give x = (VIEW_W - 92) / 2.
					int ingress_num_ = 0;
					for(int i = 0;i < apdat_.teamBattleData_.Length;i++)
					{
						data.TeamBattleData tb_ = apdat_.teamBattleData_[i];
						if(tb_.state_ != 1) continue;
						for(int j = 0;j < apdat_.editResidents_[i].Size();j++)
						{
							game.Human ch_ = apdat_.editResidents_[i].ElementAt(j);
							ingress_num_++;
							if(ingress_num_ >= 5) break;
						}
						if(ingress_num_ >= 5) break;
					}
					int x_ = (VIEW_W - (ingress_num_ - 1) * 46) / 2;
					int y_ = lesbarY_ + h_ - 11;
					// One more character appears every 4 frames of f3_, up to 5 in total. For
					// example, f3_ = 9 shows 3, and f3_ = 0 shows none.
					int framemax_ = f3_ / 4 + 1;
					if(framemax_ > 5) framemax_ = 5;
					if(f3_ == 0) framemax_ = 0;
					ingress_num_ = 0;
					if(framemax_ > 0)
					{
						for(int i = 0;i < apdat_.teamBattleData_.Length;i++)
						{
							data.TeamBattleData tb_ = apdat_.teamBattleData_[i];
							if(tb_.state_ != 1) continue;
							int bindNo_ = 0;
							int mode_ = 150;
							// The pose switch is tested once per team, using the count reached at
							// that team's start. Past that point + 18 frames, the team holds the
							// last frame of pose 146.
							if(f3_ >= (ingress_num_ + 1) * 4 + 8 + 10)
							{
								mode_ = 146;
								bindNo_ = apdat_.resBody_.seb[mode_].GetMaxFrame() - 1;
							}
							for(int j = 0;j < apdat_.editResidents_[i].Size();j++)
							{
								game.Human ch_ = apdat_.editResidents_[i].ElementAt(j);
								// A member without equipment is drawn with Draw. A member with
								// equipment is drawn with DrawHensin.
								if(ch_.equip_[0] == null)
								{
									// For the 8 frames after a member appears, they are drawn in
									// COM_ALPHA 255,255 mode, and normal mode is restored
									// afterwards.
									if(f3_ >= (ingress_num_ + 1) * 4 && f3_ < (ingress_num_ + 1) * 4 + 8)
									{
										g.SetRenderMode(Graphics.COM_ALPHA,255,255);
									}
									ch_.Draw(g,x_,y_,mode_,bindNo_,null);
									if(f3_ >= (ingress_num_ + 1) * 4 + 8 + 10)
									{
										apdat_.DrawFukidashi(g,VIEW_W / 2,lesbarY_ + 17,main.AppData.FUKI.GANBARUZO,true);
									}
									if(f3_ >= (ingress_num_ + 1) * 4 && f3_ < (ingress_num_ + 1) * 4 + 8)
									{
										g.SetRenderMode(Graphics.COM_NORMAL,255,0);
									}
									ingress_num_++;
									x_ += 46;
									if(ingress_num_ >= framemax_) break;
								}
								else
								{
									if(f3_ >= (ingress_num_ + 1) * 4 && f3_ < (ingress_num_ + 1) * 4 + 8)
									{
										g.SetRenderMode(Graphics.COM_ALPHA,255,255);
									}
									ch_.DrawHensin(g,x_,y_,mode_,bindNo_);
									if(f3_ >= (ingress_num_ + 1) * 4 + 8 + 10)
									{
										apdat_.DrawFukidashi(g,VIEW_W / 2,lesbarY_ + 17,main.AppData.FUKI.GANBARUZO,true);
									}
									if(f3_ >= (ingress_num_ + 1) * 4 && f3_ < (ingress_num_ + 1) * 4 + 8)
									{
										g.SetRenderMode(Graphics.COM_NORMAL,255,0);
									}
									ingress_num_++;
									x_ += 46;
									if(ingress_num_ >= framemax_) break;
								}
							}
							if(ingress_num_ >= framemax_) break;
						}
					}
					// The message starts after the last member's 8-frame flash and rises 20 px
					// into the bar, clipped at the bar's bottom edge. For example, with 3 members
					// it starts at f3_ 24.
					if(f3_ >= (ingress_num_ + 1) * 4 + 8)
					{
						int gof_ = f3_ - ((ingress_num_ + 1) * 4 + 8);
						int messy_ = lesbarY_ + h_ - 2 + 20 - Graph.Easing(0,20,10,gof_,80);
						g.ClipRect(0,0,VIEW_W,lesbarY_ + h_,true);
						AppData.DrawStringBold(g,LT("HPと残り時間が全回復した！"),VIEW_W / 2,messy_,AppData.COLOR_BLACK,AppData.COLOR_WHITE,
							66,10,false);
						g.PopClip();
					}
				}
				GameView.AddTouch(2);
			}
			else
			{
				// Every type not handled above is drawn by _draw12.
				_draw12(g);
			}
		}
	}
}
