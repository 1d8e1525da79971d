/*
 * Draws one frame of this sub-form, choosing a screen by type_: the patrol team list, destination
 * list, confirmation and result, the KAIZOU list and progress, the AISYOU list and detail list,
 * the boss panel, both roulette login-bonus screens, the level-up confirmation and the item-get
 * popup, with every other type passed on to _draw9. Each branch reads form fields set elsewhere
 * (ary1_, value1_..value3_, frame_ counters, page_, step_, scroll state) and registers its touch
 * regions with GameView.AddTouch in the same pass, so hit areas follow the layout just drawn. The
 * roulette branches also write value1_ while drawing.
 */
using System;
using System.IO;
using kairo.unity.util;
using kairo.unity.ui;
using kairo.unity.graph;
using kairo.unity.surface;

using java.io;
using java.lang;
using java.nio;
using java.util;

using game;
using data;
using main;
using system;
using surface;

namespace form {
	public partial class SubForm:MyFormBase {
		private void _draw8(Graphics g) {
			// True only when save data exists and its ints[10] slot is nonzero; a null save_
			// counts as false. Several branches below switch render modes on this flag.
			bool debug_ =(apdat_.save_!=null && apdat_.save_.ints[10]!=0);
			// Team list: one caption row per TeamPatrolData in ary1_. A row with state_ other than
			// 1 shows an add-team button, a row whose patrol is not running shows members with
			// start and change buttons, and a running row shows the destination, remaining time,
			// ticket count and a stop button.
			if(type_==TYPE_PATROL1){
				g.SetColor(AppData.COLOR_BLACK);
				g.FillRect(0,0,VIEW_W,VIEW_H);
				int ei_=eventIds_[0];
				// Every patrol screen first clears to black and then draws frame 0 of the event
				// resource named by eventIds_[0], anchored at the bottom centre of the view.
				resEvents_[ei_].seb[0].DrawFrame(g,VIEW_W/2,VIEW_H,resEvents_[ei_].img,0,-1);

				int[] pt_=DrawFullTitle(g,LT("パトロール"),100);

				int cap_w_=220,cap_h_=48;
				for(int i=0;i<ary1_.Size();i++){
					TeamPatrolData od_=(TeamPatrolData)ary1_.ElementAt(i);

					int x_=(VIEW_W-cap_w_)/2;
					// Rows are 49 px apart (48 plus a 1 px gap). With VIEW_H at 240, the centring
					// term (VIEW_H+22-240)/2 is 11, so row 0 starts at y 49 and row 1 at y 98.
					int y_=38+(cap_h_+1)*i+(VIEW_H+22-240)/2;
					if(od_.state_!=1){
						// Rows with state_ other than 1 draw their caption in render mode 1 with
						// weights 200 and 55, which add up to 255. The mode goes back to 0,255,0
						// right after, so the later text and button draw normally.
						g.SetRenderMode(1,200,55);
					}
					int[] data_ =apdat_.FillCaption3(g,x_,y_,cap_w_,cap_h_,
						Graphics.GetColorOfRGB(80,105,83),Graphics.GetColorOfRGB(148,208,227),Graphics.GetColorOfRGB(66,188,227));
					if(od_.state_!=1){
						g.SetRenderMode(0,255,0);
					}

					if(od_.state_!=1){//新規追加（ボタン表示）
						g.SetColor(AppData.COLOR_WHITE);
						g.DrawString(LT("チームを増やす"),data_[0]+67+42,data_[1]+data_[3]/2,34);

						// The touch code is 131072|(i*100+3), because + binds tighter than |. Row
						// 2 therefore sends 131072|203. The other buttons in a row use offsets 0
						// to 4, so the handler can recover both the row and the action.
						GameView.AddTouch(g,35,data_[0],data_[1],data_[2],data_[3],
							131072|(i*100)+3,TouchOption.Create(4).Margin(0,0,0,0));
					}else if(!od_.IsRunPatrol()){//パトロール準備中（メンバー一覧表示）
						// Five member slots are drawn. human_idx_ = 4-j_, so slot j_=0 shows the
						// fifth member at the left and the first member (index 0) comes last, 48
						// px further right and on top. Indexes past humans_.Size() get the
						// empty-slot sprite seb[107].
						for(int j_=0;j_<5;j_++){
							int human_idx_=4-j_;
							int x2_=data_[0]+12+j_*12;
							int y2_=data_[1]+data_[3]-4;
							if(human_idx_<od_.humans_.Size()){
								Human human_=od_.humans_.ElementAt(human_idx_);
								human_.DrawHuman(g,x2_,y2_,1,0);
								if(human_idx_==0){
									// Only the first member gets the speech bubble.
									// loopCounter_/20%2 changes between 0 and 1 every 20 ticks,
									// which makes the bubble bob by 1 px.
									apdat_.DrawFukidashi2(g,LT("出動できます"),x2_,y2_-22+loopCounter_/20%2);
								}
							}else{
								apdat_.resCom_.seb[107].DrawFrame(g,x2_-2,y2_,apdat_.resCom_.img,0,-1);
							}
						}

						apdat_.resInterface_.seb[28].DrawFrame(g,data_[0]+122+16,data_[1]+6,apdat_.resInterface_.img,0,-1);
						AppData.DrawString(g,LT("出動"),data_[0]+122+36+16,data_[1]+6+4,Graphics.GetColorOfRGB(73,70,68),2,10);
						// The start button (offset 0) and the member-change button (offset 1,
						// drawn 20 px lower) share the same 71x17 sprite and rectangle shape. The
						// touch margin reaches 10 px sideways and 5 px vertically past each
						// rectangle.
						GameView.AddTouch(g,40,data_[0]+122+16,data_[1]+6,71,17,
							131072|(i*100),TouchOption.Create(4).Margin(10,10, 5, 5));
						apdat_.resInterface_.seb[28].DrawFrame(g,data_[0]+122+16,data_[1]+26,apdat_.resInterface_.img,0,-1);
						AppData.DrawString(g,LT("ﾒﾝﾊﾞｰ変更"),data_[0]+122+36+16,data_[1]+26+4,Graphics.GetColorOfRGB(73,70,68),2,10);
						GameView.AddTouch(g,40,data_[0]+122+16,data_[1]+26,71,17,
							131072|(i*100)+1,TouchOption.Create(4).Margin(10,10, 5, 5));

						//メンバーのコスト超過表示
						if(od_.GetFriendCost()>apdat_.GetCostMax()){
							apdat_.resCom_.seb[59].DrawFrame(g,data_[0]+2,data_[1]+4,apdat_.resCom_.img,0,-1);
							apdat_.DrawSlushNum(g,25,data_[0]+2+52,data_[1]+3,od_.GetFriendCost(),apdat_.GetCostMax(),1);
						}
					}else{//パトロール中（時間表示）
						// For a running patrol, stageGroupId_ indexes stageGroupData_ directly, so
						// it must be a valid index there.
						StageGroupData sgd_=apdat_.stageGroupData_[od_.stageGroupId_];
						// The clip holds the stage background inside the caption's 2 px border.
						// The background is drawn twice, 120 px apart, to cover the row, and
						// PopClip must follow before the members are drawn outside the clip.
						g.ClipRect(data_[0]+2,data_[1]+2,data_[2]-4,data_[3]-4,true);
						for(int k_=0;k_<2;k_++){
							apdat_.resStageBG_.seb[sgd_.stageBGSeb_].DrawFrame(g,data_[0]+k_*120,data_[1]+110,apdat_.resStageBG_.img,0,-1);
						}
						g.PopClip();
						for(int j_=0;j_<5;j_++){
							int human_idx_=4-j_;
							int x2_=data_[0]+12+j_*12;
							int y2_=data_[1]+data_[3]-4;
							if(human_idx_<od_.humans_.Size()){
								Human human_=od_.humans_.ElementAt(human_idx_);
								// Running teams animate. The frame is frame_ modulo
								// resBody_.seb[1]'s frame count, so it wraps around instead of
								// running past the last frame.
								int human_frame_=frame_%apdat_.resBody_.seb[1].GetMaxFrame();
								human_.DrawHuman(g,x2_,y2_,1,human_frame_);
							}
						}

						// od_.second_ is drawn as a time image anchored near the row's
						// bottom-right inner corner.
						apdat_.DrawTimeImage(g,od_.second_,data_[0]+data_[2]-2,data_[1]+data_[3]-2,68,false);

						// A half-weight (128/127) black strip fills the right half of the row's
						// top, and the destination name is laid out inside it. The render mode is
						// reset before the text so the name itself is drawn normally.
						g.SetRenderMode(1,128,127);
						g.SetColor(AppData.COLOR_BLACK);
						int name_w_=data_[2]/2-2;
						g.FillRect(data_[0]+data_[2]-name_w_-2,data_[1]+2,name_w_,15);
						g.SetRenderMode(0,255,0);
						// StringUtil.Replace fills the stage name's placeholders with the friend
						// save string strs[1] before the name is drawn.
						string name_=StringUtil.Replace(sgd_.GetName(),system.friend.MyFriend.GetInstance().friSave_.strs[1].Get());
						TextLayout.Draw(g,name_,data_[0]+data_[2]-name_w_-2,data_[1]+2,name_w_,15,AppData.COLOR_WHITE,0,36);

						int sx_=data_[0]+data_[2]-20;
						// The ticket panel is 84 px wide. When its normal x would push it past the
						// right edge of the view, it is pinned so it ends exactly at VIEW_W.
						if(sx_+(84)>VIEW_W)sx_=VIEW_W-(84);
						apdat_.resInterface_.seb[27].DrawFrame(g,sx_,data_[1]+18,apdat_.resInterface_.img,0,-1);
						// DrawNumImage returns an x position, and the ticket icon is placed 18 px
						// to the left of it, so the icon follows however many digits the count
						// needs.
						int tansyuku_x_=apdat_.DrawNumImage(g,4,string.Empty,(long)od_.GetTansyukuTicket(),string.Empty,sx_+(84)-6,data_[1]+21,0,4);
						apdat_.resCom_.seb[93].DrawFrame(g,tansyuku_x_-18,data_[1]+21-2,apdat_.resCom_.img,0,-1);


						// In English the ticket touch area starts 48 px further left and is 48 px
						// wider, reaching over the text there; in other languages it covers only
						// the 84x17 panel.
						GameView.AddTouch(g,40,sx_+(Language.English()?-48:0),data_[1]+18,
							(84)+(Language.English()?48:0),17,
							131072|(i*100)+2,TouchOption.Create(4).Margin(10,10, 10, 10));

						// data_ is reused for a 52x28 button placed just left of the row and
						// centred on it vertically: (48-28)/2 puts it 10 px below the row's top.
						// The stop touch (offset 4) below is placed from this new rectangle.
						data_ =apdat_.FillCaption3(g,data_[0]-52+2,data_[1]+(data_[3]-28)/2,52,28,
							AppData.COLOR_RED,AppData.COLOR_WHITE,Graphics.GetColorOfRGB(200,53,(84)));
						TextLayout.Draw(g,LT("中断"),data_[0],data_[1],data_[2],data_[3],AppData.COLOR_WHITE,0,34);
						GameView.AddTouch(g,35,data_[0],data_[1],(84),17,
							131072|(i*100)+4,TouchOption.Create(4).Margin(10,10,10,10));
					}
				}
				// After all rows, a hint bubble as wide as a caption is drawn near the bottom. The
				// extra sprite seb[41] is drawn only when the language is Japanese.
				apdat_.DrawFukidashiBottom(g,LT("パトロールでアイテムをGET!!"),(VIEW_W-cap_w_)/2,VIEW_H-26,cap_w_,Graphics.GetColorOfRGB(16,95,255));

				if(Language.Japanese()) {
					apdat_.resCom_.seb[41].DrawFrame(g,VIEW_W/2+85,VIEW_H+3,apdat_.resCom_.img,0,-1);
				}
			}else if(type_==TYPE_PATROL_STAGE_LIST){
				g.SetColor(AppData.COLOR_BLACK);
				g.FillRect(0,0,VIEW_W,VIEW_H);
				int ei_=eventIds_[0];
				resEvents_[ei_].seb[0].DrawFrame(g,VIEW_W/2,VIEW_H,resEvents_[ei_].img,0,-1);

				int[] pt_=DrawFullTitle(g,LT("パトロール先を\n選択してください"),100);

				int[] data_ =apdat_.DrawCommandButton01a(g,null,(VIEW_W-242)/2,34,242,24,
					Graphics.GetColorOfRGB(117,118,117),Graphics.GetColorOfRGB(136,136,136),Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(251,251,251),Graphics.GetColorOfRGB(158,255,158));
				g.SetColor(AppData.COLOR_BLACK);
				g.DrawString(LT("行き先"),data_[0]+26,data_[1]+data_[3]/2,32);
				g.DrawString(LT("報酬"),data_[0]+data_[2]-76,data_[1]+data_[3]/2,32);

				int wnd_oy_=58;

				int wnd_x_ =(VIEW_W-242)/2;
				int wnd_h_ =numMaxViewH_;
				int value_=-1;
				ScrollList(24,value_, false, false);
				int p2_y_=0;
				int ss_h_ =listViewH_;
				int lines_ =GetLinesNum();
				// Rows are spaced 23 px although each button is 24 high, so neighbours share a 1
				// px border; the total content height is lines*23+1. The scroll bar appears only
				// when there are more elements than one screen holds (numMaxViewW_*numMaxViewH_).
				int ss_all_h_ =lines_*23+1;
				if(numElements_>numMaxViewW_*numMaxViewH_){
					apdat_.DrawVerticalScroll00(g,wnd_x_+242+1,wnd_oy_,8,
						ss_h_+p2_y_,
						-touchScroll_,
						ss_all_h_,
						ss_h_);
				}
				// Everything below wnd_oy_ is clipped so rows scrolled upward do not cover the
				// header. The clip is popped once, after the loop.
				g.ClipRect(0,wnd_oy_,VIEW_W,VIEW_H-wnd_oy_,true);
				// When view_.CheckFirstTouch(17) is true, drag id 17 covers a 2000x2000 area
				// centred on the origin, so a drag that has started continues anywhere on screen.
				// Otherwise it covers only the list rectangle.
				if(view_.CheckFirstTouch(17)){
					GameView.AddTouch(g,17,-1000,-1000,2000,2000,0,TouchOption.Drag(1,1).Flag(32));
				}else{
					GameView.AddTouch(g,17,wnd_x_,wnd_oy_,242,ss_h_,0,TouchOption.Drag(1,1).Flag(1));
				}
				for(int i=0;i<numElements_;i++){
					// Rows outside scrollValue_-1 .. scrollValue_+numMaxViewH_+1 are skipped,
					// which keeps one row of margin above and below the visible part so partly
					// visible rows still draw.
					if(i/numMaxViewW_<scrollValue_-1 || i/numMaxViewW_>scrollValue_+numMaxViewH_+1)continue;

					int px_=wnd_x_+i%numMaxViewW_*242;
					int py_=wnd_oy_+i/numMaxViewW_*23+touchScroll_;

					// Elements beyond ary1_.Size() draw no content but still get
					// AddScrollListTouch.
					if(i<ary1_.Size()){
						StageGroupData sgd_=(StageGroupData)ary1_.ElementAt(i);

						int[] data2_=apdat_.DrawCommandButton01a(g,null,px_,py_,242,
							24,
							Graphics.GetColorOfRGB(117,118,117),Graphics.GetColorOfRGB(136,136,136),Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(251,251,251),Graphics.GetColorOfRGB(223,223,223));

						apdat_.resCom_.seb[34].DrawFrame(g,data2_[0]+2,data2_[1]+2,apdat_.resCom_.img,sgd_.rank_,-1);

						// The name is clipped at the header's reward column (76 px from the
						// header's right edge), so a long name stops before the reward icons.
						g.ClipRect(0,data2_[1],data_[0]+data_[2]-76,data2_[3],true);

						TextLayout.Draw(LF("10,,"),g,sgd_.GetName(),data2_[0]+20,data2_[1],data2_[2]-20,data2_[3],AppData.COLOR_BLACK,0,33);

						g.PopClip();

						//報酬アイテム
						for(int j=0;j<sgd_.items_.Length;j++){
							int item_x_=data2_[0]+data2_[2]-76+j*18;
							int item_y_=data2_[1]+2;

							ItemData itemData_=apdat_.itemData_[sgd_.items_[j][0]];
							int seb_ =itemData_.icon_;
							if(itemData_.sozai_!=-1){
								SozaiData presentItemData_=apdat_.sozaiData_[itemData_.sozai_];
								seb_ =presentItemData_.icon_;
							}

							apdat_.DrawSebScale2(g,item_x_,item_y_,apdat_.resCom_.seb[170],seb_,0,50,null);
							apdat_.DrawNumImage(g,10,string.Empty,
								sgd_.items_[j][1],string.Empty,item_x_+16,item_y_+16,0,68);
						}
					}
					AddScrollListTouch(g,px_,py_,242,24,wnd_oy_,ss_h_,i);
				}
				g.PopClip();

			}else if(type_==TYPE_PATROL_CONFIRM){
				g.SetColor(AppData.COLOR_BLACK);
				g.FillRect(0,0,VIEW_W,VIEW_H);
				int ei_=eventIds_[0];
				resEvents_[ei_].seb[0].DrawFrame(g,VIEW_W/2,VIEW_H,resEvents_[ei_].img,0,-1);

				int[] pt_=DrawFullTitle(g,LT("パトロール"),100);

				// caption_w_ takes the value of the constant DLGID_TICKET and is used as the width
				// of the whole block.
				int caption_w_=DLGID_TICKET;
				int wc_h_=33;
				int wh_w_=38;
				// The blue label column on the left of each row is 38 px, or 58 px in English.
				if(Language.English()) {
					wh_w_+=20;
				}
				// The backdrop height 103 equals three 33 px rows at a 34 px pitch (102) plus 1.
				// tail_h_ is 42.
				int wr_h_=103;
				int tail_h_=212-170;
				int ap_h_=32;

				TeamPatrolData teamData_=apdat_.teamPatrolData_[value1_];
				StageGroupData sgd_=apdat_.stageGroupData_[value2_];

				int cap_x_=(VIEW_W-caption_w_)/2;
				// The block below the title is centred vertically. Backdrop, tail, start button
				// and their two 1 px gaps are subtracted from the space left under the title, and
				// half of what remains goes above.
				int y_=pt_[1]+pt_[3]+(VIEW_H-(pt_[1]+pt_[3])-wr_h_-1-tail_h_-1-ap_h_)/2;

				g.SetColor(Graphics.GetColorOfRGB(71,71,71));
				g.FillRect(cap_x_,y_+(wc_h_+1)*0,caption_w_,wr_h_);
				int[] data_=apdat_.FillCaption(g,cap_x_+1,y_+1+(wc_h_+1)*0,caption_w_-2,wc_h_,Graphics.GetColorOfRGB(213,255,234));
				g.SetColor(60,165,255);
				g.FillRect(data_[0],data_[1],wh_w_,wc_h_);
				g.SetColor(174,217,196);
				g.FillRect(data_[0],data_[1]+data_[3],data_[2],1);
				// For non-Japanese-style text, font 9 is pushed here and popped after the reward
				// icons. Both calls test the same condition, so they stay paired.
				if(!AppData.IsJapaneseStyle()){
					g.PushFont(9);
				}
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(LT("行き先"),data_[0]+1+wh_w_/2-1,data_[1]+1+wc_h_/2,34);

				TextLayout.Draw(g,sgd_.GetName(),data_[0]+4+wh_w_+4,data_[1],data_[2]-12-wh_w_-4,data_[3],Graphics.GetColorOfRGB(50,53,54),1,36);

				data_=apdat_.FillCaption(g,cap_x_+1,y_+1+(wc_h_+1)*1,caption_w_-2,wc_h_,Graphics.GetColorOfRGB(213,255,234));
				g.SetColor(60,165,255);
				g.FillRect(data_[0],data_[1],wh_w_,wc_h_);
				g.SetColor(174,217,196);
				g.FillRect(data_[0],data_[1]+data_[3],data_[2],1);
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(LT("所要"),data_[0]+1+wh_w_/2,data_[1]+1+wc_h_/2,34);

				g.SetColor(50,53,54);
				// The shown duration is the stage's patrol seconds minus each member's bonus. For
				// example, 3600 with two members at 300 each gives 3000. No lower bound is applied
				// here.
				long pat_second_=sgd_.GetPatrolSecond();
				{
					for(int i=0;i<teamData_.humans_.Size();i++){
						Human human_=teamData_.humans_.ElementAt(i);
						pat_second_-=sgd_.GetBonusSecond(human_);
					}
				}
				string text_=apdat_.GetMinuteString(pat_second_);
				g.DrawString(text_,data_[0]+data_[2]-8,data_[1]+data_[3]/2,36);

				data_=apdat_.FillCaption(g,cap_x_+1,y_+1+(wc_h_+1)*2,caption_w_-2,wc_h_,Graphics.GetColorOfRGB(213,255,234));
				g.SetColor(60,165,255);
				g.FillRect(data_[0],data_[1],wh_w_,wc_h_);
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(LT("報酬"),data_[0]+1+wh_w_/2,data_[1]+1+wc_h_/2,34);

				// Reward icons are drawn at full scale, 32 px apart, starting 16 px after the
				// label column (12 px less in English). Each count is anchored at its icon's
				// bottom-right corner.
				for(int i=0;i<sgd_.items_.Length;i++){
					int ix_=data_[0]+wh_w_+16+i*32;
					if(Language.English()) {
						ix_-=12;
					}
					int iy_=data_[1];

					ItemData itemData_=apdat_.itemData_[sgd_.items_[i][0]];
					int seb_ =itemData_.icon_;
					if(itemData_.sozai_!=-1){
						SozaiData presentItemData_=apdat_.sozaiData_[itemData_.sozai_];
						seb_ =presentItemData_.icon_;
					}

					apdat_.DrawSebScale2(g,ix_,iy_,apdat_.resCom_.seb[170],seb_,0,100,null);
					apdat_.DrawNumImage(g,21,string.Empty,
						sgd_.items_[i][1],string.Empty,ix_+32,iy_+32,0,68);
				}
				if(!AppData.IsJapaneseStyle()){
					g.PopFont();
				}

				resEvents_[ei_].seb[1].DrawFrame(g,cap_x_,y_+wr_h_+1,resEvents_[ei_].img,0,-1);
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(LT("隊員"),cap_x_+4,y_+wr_h_+1+4);
				// Member slots use the same reversed order as the team list, 12 px apart starting
				// 82 px into the tail strip; empty slots get the seb[107] placeholder.
				for(int i=0;i<5;i++){
					int human_idx_=4-i;
					int x2_=cap_x_+82+i*12;
					int y2_=y_+wr_h_+1+tail_h_-4;
					if(human_idx_<teamData_.humans_.Size()){
						Human human_=teamData_.humans_.ElementAt(human_idx_);
						human_.DrawHuman(g,x2_,y2_,1,0);
					}else{
						apdat_.resCom_.seb[107].DrawFrame(g,x2_-2,y2_,apdat_.resCom_.img,0,-1);
					}
				}
				if(teamData_.GetFriendCost()>apdat_.GetCostMax()){
					apdat_.resCom_.seb[59].DrawFrame(g,cap_x_,y_+wr_h_+1+tail_h_-12,apdat_.resCom_.img,0,-1);
					apdat_.DrawSlushNum(g,25,cap_x_+2+52,y_+wr_h_+1+tail_h_-12,teamData_.GetFriendCost(),apdat_.GetCostMax(),1);
				}

				int[] data2_=apdat_.DrawGradationBox(g,cap_x_,y_+wr_h_+1+tail_h_+1,caption_w_,ap_h_,
					Graphics.GetColorOfRGB(87,111,6),Graphics.GetColorOfRGB(251,254,227),Graphics.GetColorOfRGB(251,254,227),Graphics.GetColorOfRGB(247,254,135),0f);

				TextLayout.Draw(g,LT("パトロール開始"),data2_[0],data2_[1],data2_[2],data2_[3],Graphics.GetColorOfRGB(50,53,54),0,34);

				// Three touch regions, coded 131072, 131072|1 and 131072|2, cover the caption
				// rows, the member strip and the start button.
				GameView.AddTouch(g,35,cap_x_,y_,caption_w_,data_[1]+data_[3],131072);
				GameView.AddTouch(g,35,cap_x_,y_+wr_h_+1,caption_w_,tail_h_,131072|1);
				GameView.AddTouch(g,35,data2_[0],data2_[1],data2_[2],data2_[3],131072|2);
			}else if(type_==TYPE_PATROL_FINISH){
				int anm_=GetAnimationFrame(frame_,10,1);
				int anm2_=GetAnimationFrame(frame_,10,3);
				int anm3_=GetAnimationFrame(frame_,10,5);
				int anm4_=GetAnimationFrame(frame_,10,7);

				int hw_h_=220;
				g.SetColor(243,244,226);
				g.FillRect(0,VIEW_H-19-hw_h_-2,VIEW_W,4);


				int ei_=eventIds_[0];
				resEvents_[ei_].seb[8].DrawFrame(g,VIEW_W/2,VIEW_H-19,resEvents_[ei_].img,0,-1);

				// The total is the sum of the counts in items_; entries {a,2} and {b,3} give 5. It
				// is shown in the bubble and in the page 1 message.
				int total_item_num_=0;
				StageGroupData stageGroupData_=apdat_.stageGroupData_[apdat_.teamPatrolData_[value1_].stageGroupId_];
				for(int i=0;i<stageGroupData_.items_.Length;i++){
					total_item_num_+=stageGroupData_.items_[i][1];
				}

				for(int i=0;i<ary1_.Size();i++){
					Human human_=(Human)ary1_.ElementAt(i);
					// Each human uses body model 1 by default. The first human in state_ 0 uses
					// model 77, and any human in state_ 21 uses model 6; that check comes second,
					// so it wins. The frame is wrapped by the chosen model's frame count.
					int model_id_=1;
					if(i==0 && human_.state_==0) {
						model_id_ = 77;
					}
					if(human_.state_==21) {
						model_id_ = 6;
					}
					int body_frame_=human_.frame_%apdat_.resBody_.seb[model_id_].GetMaxFrame();
					human_.DrawHuman(g,(int)human_.x_,(int)human_.y_,model_id_,body_frame_,2,-1);

					if(i==0){
						float x2_=human_.x_;
						float y2_=human_.y_-26;
						// frame2_ of -1 leaves the icon 26 px above the leader's head. Values 0..9
						// put it at the leader's feet, 30 px to the right. From 10 on, jump_frame_
						// = 30-(frame2_-10) counts down: 10 gives 30 and 40 gives 0.
						if(frame2_!=-1){
							if(frame2_>=10){
								int jump_frame_=(30-(frame2_-10));

								float x3_=x2_;
								float y3_=y2_;
								float x4_=human_.x_+30;
								float y4_=human_.y_;
								float fx_=Graph.Easing(0f,x4_-x3_,30f,jump_frame_,80f);
								float fy_=Graph.Easing(0f,y4_-y3_,30f,jump_frame_,80f);

								float x_=x3_+fx_;
								float y_=y3_+fy_;
								// jump_frame_ below 20 lifts the icon with
								// GetParabolaValue(40,20,jump_frame_), and 20 or more uses
								// GetParabolaValue(8,10,jump_frame_-20). So frame2_ 15 gives
								// jump_frame_ 25 and uses the small arc with 5, while frame2_ 30
								// gives 10 and uses the larger arc.
								if(jump_frame_<20){
									x2_=x_;
									y2_=y_-AppData.GetParabolaValue(40,(int)(20),(int)(jump_frame_));
								}else{
									x2_=x_;
									y2_=y_-AppData.GetParabolaValue(8,(int)(10),(int)(jump_frame_-20));
								}
							}else{
								x2_=human_.x_+30;
								y2_=human_.y_;
							}
						}

						apdat_.resCom_.seb[37].DrawFrame(g,x2_,y2_,apdat_.resCom_.img,frame3_,-1);

						// The count bubble is hidden only when frame3_ is exactly 10; frame3_ is
						// also the frame drawn for the icon sprite.
						if(frame3_!=10){
							apdat_.DrawFukidashiBox(g,(int)x2_,(int)y2_-12,36);
							apdat_.DrawNumImage(g,20,string.Empty,(long)total_item_num_,AppData.NUM_KO,(int)x2_,(int)y2_-19,0,66);
						}
					}
				}

				int[] data_ =apdat_.FillCaption3(g,(VIEW_W-KIGYOU_SKILL_LIST_W)/2,23,KIGYOU_SKILL_LIST_W,24,
					Graphics.GetColorOfRGB(155,150,101),Graphics.GetColorOfRGB(249,232,22),Graphics.GetColorOfRGB(255,255,212));
				TextLayout.Draw(g,LT("パトロール結果"),data_[0],data_[1],data_[2],data_[3],AppData.COLOR_BLACK,0,34);



				// The message names the first member of team value1_. FirstElement is used with no
				// empty check, so the team needs at least one human.
				Human humanData_=apdat_.teamPatrolData_[value1_].humans_.FirstElement();
				string message_=StringUtil.Replace(LT("<0>チームが帰還"),humanData_.GetName());

				// Page 1 lays a half-weight white wash over everything drawn so far, changes the
				// message to the item count, and shows the rewards in a centred row.
				if(page_==1){
					g.SetRenderMode(1,128,127);
					g.SetColor(AppData.COLOR_WHITE);
					g.FillRect(0,0,VIEW_W,VIEW_H);
					g.SetRenderMode(0,255,0);

					message_=StringUtil.Replace(LT("お宝を<0>個手に入れました"),JString.ValueOf(total_item_num_));

					for(int i=0;i<stageGroupData_.items_.Length;i++){
						// Boxes are 38 px apart and the row is centred. With 3 items the row is
						// 38*3+2 = 116 px wide, so box i starts at (VIEW_W-116)/2 + 38*i.
						int item_wnd_x_=(VIEW_W-38*stageGroupData_.items_.Length-2)/2+i*38;
						int item_wnd_y_=(VIEW_H-36)/2;

						// Each item starts 4 frames after the one before it. A negative
						// item_frame_ skips that item for this frame.
						int item_frame_=frame4_-i*4;
						if(item_frame_<0)continue;

						int alpha_=Graph.Easing(0,255,10,item_frame_,80);
						item_wnd_y_+=Graph.Easing(10,0,10,item_frame_,80);
						// Blending is switched on only while alpha_ is below 255 and is reset at
						// the end of the same item, so a fully shown item draws in the normal
						// mode.
						if(alpha_!=255){
							g.SetRenderMode(1,alpha_,255-alpha_);
						}


						ItemData itemData_=apdat_.itemData_[stageGroupData_.items_[i][0]];
						int seb_ =itemData_.icon_;
						if(itemData_.sozai_!=-1){
							SozaiData presentItemData_=apdat_.sozaiData_[itemData_.sozai_];
							seb_ =presentItemData_.icon_;
						}

						int[] data2_ =apdat_.DrawBackBox(g,item_wnd_x_,item_wnd_y_,36,36,
							Graphics.GetColorOfRGB(0,255,0),Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(115,239,115));

						apdat_.DrawSebScale2(g,item_wnd_x_+2,item_wnd_y_+2,apdat_.resCom_.seb[170],seb_,0,100,null);
						apdat_.DrawNumImage(g,21,string.Empty,
							stageGroupData_.items_[i][1],string.Empty,item_wnd_x_+36,item_wnd_y_+36,0,68);
						if(alpha_!=255){
							g.SetRenderMode(0,255,0);
						}
					}
				}

				apdat_.DrawFukidashiBottom(g,message_,(VIEW_W-230)/2,VIEW_H-46,230,
					Graphics.GetColorOfRGB(16,95,255));

				if(Language.Japanese()) {
					apdat_.resCom_.seb[41].DrawFrame(g,VIEW_W/2+85,VIEW_H-17,apdat_.resCom_.img,0,-1);
				}

				//テレビの描写
				DrawTVWaku(g,0,0,VIEW_W,VIEW_H,resEvents_[ei_].seb[1]);

				g.SetColor(AppData.COLOR_BLACK);
				g.DrawString("LIVE",VIEW_W-28,26,4);

				// Screen overlay by anm_: 0 draws the grey gradient; 1..6 draws the gradient plus
				// a 24 px light band moving down from y 20, clipped to the screen; 7..10 fills
				// white; 11..14 draws a half-weight black fill; larger values draw nothing.
				if(anm_==0)AppData.DrawGradation(g,20,20,VIEW_W-40,VIEW_H-39,Graphics.GetColorOfRGB(156,156,156),Graphics.GetColorOfRGB(79,79,79));
				else if(anm_<=6){
					AppData.DrawGradation(g,20,20,VIEW_W-40,VIEW_H-39,Graphics.GetColorOfRGB(156,156,156),Graphics.GetColorOfRGB(79,79,79));
					int y_=Graph.Easing(20,(VIEW_H),(6),anm_,0);
					g.ClipRect(20,20,(VIEW_W-40),(VIEW_H-39),true);
					AppData.DrawGradation(g,20,y_,VIEW_W-40,12,Graphics.GetColorOfRGB(176,174,158),Graphics.GetColorOfRGB(255,246,181));
					AppData.DrawGradation(g,20,y_+12,VIEW_W-40,12,Graphics.GetColorOfRGB(255,246,181),Graphics.GetColorOfRGB(176,174,158));
					g.PopClip();
				}
				else if(anm_<=10){
					g.SetColor(AppData.COLOR_WHITE);
					g.FillRect(20,20,VIEW_W-40,VIEW_H-39);
				}
				else if(anm_<=14){
					g.SetRenderMode(1,128,127);
					g.SetColor(AppData.COLOR_BLACK);
					g.FillRect(20,20,VIEW_W-40,VIEW_H-39);
					g.SetRenderMode(0,255,0);
				}

				resEvents_[ei_].seb[6].DrawFrame(g,VIEW_W/2,VIEW_H-4,resEvents_[ei_].img,0,-1);

				if(anm_>0){
					resEvents_[ei_].seb[7].DrawFrame(g,VIEW_W/2+142,VIEW_H-5,resEvents_[ei_].img,0,-1);
				}

				// The back touch (id 2) is registered only once anm2_ is above 0, so the screen
				// cannot be dismissed before then.
				if(anm2_>0){
					surface.GameView.AddTouch(2);	//戻る
				}
			}else if(type_==TYPE_KAIZOU_LIST){
				int ei_=eventIds_[0];
				if(debug_)g.SetRenderMode(0,128,127);
				resEvents_[ei_].seb[0].DrawFrame(g,VIEW_W/2,VIEW_H,resEvents_[ei_].img,0,-1);
				if(debug_)g.SetRenderMode(0,255,0);

				int[] pt_=DrawFullTitle(g,LT("変身スーツの改造一覧"),100);

				int wnd_oy_=36;

				int wnd_x_ =(VIEW_W-240)/2-20;
				int wnd_h_ =numMaxViewH_;
				int value_=2;
				ScrollList(27,value_, false, false);
				int p2_y_=0;
				int ss_h_ =listViewH_;
				int lines_ =GetLinesNum();
				// Rows are 29 px apart and the content height is lines*29-2. Unlike the other
				// lists, this scroll bar is drawn even when everything fits.
				int ss_all_h_ =lines_*29-2;
				apdat_.DrawVerticalScroll00(g,wnd_x_+240+4,wnd_oy_,8,
					ss_h_+p2_y_,
					-touchScroll_,
					ss_all_h_,
					ss_h_);
				g.ClipRect(0,wnd_oy_,VIEW_W,ss_h_,true);
				if(view_.CheckFirstTouch(17)){
					GameView.AddTouch(g,17,-1000,-1000,2000,2000,0,TouchOption.Drag(1,1).Flag(32));
				}else{
					GameView.AddTouch(g,17,wnd_x_,wnd_oy_,240,ss_h_,0,TouchOption.Drag(1,1).Flag(1));
				}

				for(int i=0;i<numElements_;i++){
					if(i/numMaxViewW_<scrollValue_-1 || i/numMaxViewW_>scrollValue_+numMaxViewH_+1)continue;

					int px_=wnd_x_+i%numMaxViewW_*240;
					int py_=wnd_oy_+i/numMaxViewW_*29+touchScroll_;
					int[] row_=(int[])ary1_.ElementAt(i);
					SkillData skillData_=apdat_.skillData_[row_[0]];


					if(equip_.equipData_.star_<row_[2]){
						g.SetRenderMode(0,128,127);
					}
					// select_ highlights the matching row. The render mode set for locked rows
					// stays on through name, icons and status, and is reset only after all of them
					// are drawn.
					int[] data2_=apdat_.DrawListRow(g,px_,py_,240,i==select_);

					g.SetColor(AppData.COLOR_BLACK);

					string name_=skillData_.name_;
					if(row_[3]!=1){//まだ取得していない場合
						name_=StringUtil.Replace(LT("<0>を習得する"),skillData_.name_);
					}
					if(skillData_.Check(8)){
						apdat_.resCom_.seb[163].DrawFrame(g,data2_[0]+8,data2_[1]+6,apdat_.resCom_.img,0,-1);
					}else{
						// Of the four type flags, the last one that matches decides the seb[164]
						// frame (0..3), because each later check overwrites seb_. The next three
						// flags choose a seb[167] frame the same way, and seb_ is reset to -1 in
						// between.
						int seb_=-1;
						if(skillData_.CheckTypeFlag(4294967296L)) {
							seb_ = 0;
						}
						if(skillData_.CheckTypeFlag(8589934592L)) {
							seb_ = 1;
						}
						if(skillData_.CheckTypeFlag(17179869184L)) {
							seb_ = 2;
						}
						if(skillData_.CheckTypeFlag(34359738368L)) {
							seb_ = 3;
						}
						if(seb_!=-1){
							apdat_.resCom_.seb[164].DrawFrame(g,data2_[0]+8+10,data2_[1]+7,apdat_.resCom_.img,seb_,-1);
						}
						seb_=-1;
						if(skillData_.CheckTypeFlag(2048L)){
							seb_=0;
						}
						if(skillData_.CheckTypeFlag(4096L)){
							seb_=1;
						}
						if(skillData_.CheckTypeFlag(8192L)){
							seb_=2;
						}
						if(seb_!=-1){
							apdat_.resCom_.seb[167].DrawFrame(g,data2_[0]+8+11,data2_[1]+8,apdat_.resCom_.img,seb_,-1);
						}
						if(skillData_.CheckTypeFlag(68726816768L)) {
							apdat_.resCom_.seb[197].DrawFrame(g, data2_[0] + 8 + 10, data2_[1] + 7, apdat_.resCom_.img, 2,-1);
						}


					}
					TextLayout.Draw(g,name_,data2_[0]+8+30,data2_[1],data2_[2]-8-30-52,(data2_[3]-6),AppData.COLOR_BLACK,0,33);

					// Right column: a locked row shows its star requirement, an unlearned row
					// shows its cost row_[1], the skill equip_ currently holds shows a red label,
					// and any other learned row shows a black or blue label depending on
					// skillData_.Check(8).
					if(equip_.equipData_.star_<row_[2]){
						int x_=apdat_.DrawNumImage(g,20,string.Empty,(long)row_[2],string.Empty,data2_[0]+data2_[2]-5,data2_[1]+data2_[3]/2,0,36);
						apdat_.resCom_.seb[71].DrawFrame(g,x_-12,data2_[1]+7,apdat_.resCom_.img,1,-1);
						apdat_.resCom_.seb[99].DrawFrame(g,x_-12-19,data2_[1],apdat_.resCom_.img,0,-1);
					}else if(row_[3]==0){
						int x_=apdat_.DrawNumImage(g,20,string.Empty,(long)row_[1],string.Empty,data2_[0]+data2_[2]-9,data2_[1]+data2_[3]/2,0,36);
						apdat_.resCom_.seb[106].DrawFrame(g,x_-17,data2_[1]+4,apdat_.resCom_.img,0,-1);

					}else if(equip_.GetSkill()==skillData_){//すでに装備中のスキル
						// draw_/10%2 shows the status label for 10 ticks and hides it for the next
						// 10.
						if(draw_/10%2==0)AppData.DrawStringBold(g,LT("装備中"),data2_[0]+data2_[2]-9,data2_[1]+data2_[3]/2-2,AppData.COLOR_RED,AppData.COLOR_WHITE,36,12,false);
					}else{
						if(draw_/10%2==0){
							if(skillData_.Check(8)){
								AppData.DrawStringBold(g,LT("変更可"),data2_[0]+data2_[2]-9,data2_[1]+data2_[3]/2-2,AppData.COLOR_BLACK,AppData.COLOR_WHITE,36,12,false);
							} else {
								AppData.DrawStringBold(g,LT("習得済"),data2_[0]+data2_[2]-9,data2_[1]+data2_[3]/2-2,AppData.COLOR_BLUE,AppData.COLOR_WHITE,36,12,false);
							}
						}
					}

					if(equip_.equipData_.star_<row_[2]){
						g.SetRenderMode(0,255,0);
					}
					AddScrollListTouch(g,px_,py_,240,27,
						wnd_oy_,ss_h_,i,21);
				}
				g.PopClip();

				// Top-right panel with the suit's KAIZOU points and star level. Both numbers are
				// drawn with DrawNumImage, and the star icon is placed 12 px left of the x it
				// returns.
				int[] data_ =apdat_.FillCaption3(g,VIEW_W-77,wnd_oy_,76,35,
					Graphics.GetColorOfRGB(255,0,0),Graphics.GetColorOfRGB(248,138,255),Graphics.GetColorOfRGB(252,204,255));
				apdat_.resCom_.seb[106].DrawFrame(g,data_[0]+data_[2]/2-16,data_[1]+20-4,apdat_.resCom_.img,0,-1);
				apdat_.DrawNumImage(g,20,string.Empty,(long)equip_.equipData_.kaizouPoint_,string.Empty,data_[0]+data_[2]/2,data_[1]+20,0,1);

				apdat_.resCom_.seb[199].DrawFrame(g,data_[0]+3,data_[1]+3,apdat_.resCom_.img,4,-1);
				int star_x_=apdat_.DrawNumImage(g,20,string.Empty,(long)equip_.equipData_.star_,string.Empty,data_[0]+data_[2]-3,data_[1]+5,0,4);
				apdat_.resCom_.seb[71].DrawFrame(g,star_x_-12,data_[1]+5-2,apdat_.resCom_.img,1,-1);

				apdat_.DrawFukidashiBottom(g,LT("改造して変身ｽｰﾂを強化しましょう"),(VIEW_W-264)/2,VIEW_H-22,264, 
					Graphics.GetColorOfRGB(16, 95, 255));
				apdat_.resCom_.seb[105].DrawFrame(g,VIEW_W/2+110,VIEW_H+3,apdat_.resCom_.img,0,-1);//はいボタン

			}else if(type_==TYPE_KAIZOU_MAIN){
				int anm_=GetAnimationFrame(frame_,10,1);
				int anm2_=GetAnimationFrame(frame_,10,9);
				int anm3_=GetAnimationFrame(frame_,10,11);
				int anm4_=GetAnimationFrame(frame_,10,13);
				int anm5_=GetAnimationFrame(frame_,10,15);

				//背景
				int ei_=eventIds_[0];
				if(debug_)g.SetRenderMode(0,128,127);
				resEvents_[ei_].seb[0].DrawFrame(g,VIEW_W/2,VIEW_H,resEvents_[ei_].img,0,-1);
				if(debug_)g.SetRenderMode(0,255,0);

				//台座
				resEvents_[ei_].seb[2].DrawFrame(g,VIEW_W/2,VIEW_H/2+56,resEvents_[ei_].img,0,-1);

				//キャラクター
				apdat_.DrawBattleCharacter(g,VIEW_W/2,VIEW_H/2+56-33,21,0,0,equip_.equipData_.GetBattleBodyImgId(),100,0,null, null);

				//グラス
				resEvents_[ei_].seb[1].DrawFrame(g,VIEW_W/2,VIEW_H/2+56,resEvents_[ei_].img,0,-1);

				//修復エフェクト
				if(anm_>0 && anm_<resEvents_[ei_].seb[3].GetMaxFrame()){
					resEvents_[ei_].seb[3].DrawFrame(g,VIEW_W/2,VIEW_H/2+56,resEvents_[ei_].img,anm_,-1);
				}

				//色
				if(anm3_>0){
					int alpha=Graph.Easing(255,0,20,anm3_,-80);
					if(alpha>0){
						g.SetRenderMode(1,alpha,255);
						apdat_.DrawSebScale2(g,VIEW_W/2,VIEW_H/2+56-53,resEvents_[ei_].seb[15],0,100,null,null);
						g.SetRenderMode(0,255,0);
					}
				}else if(anm2_>0){
					int alpha=Graph.Easing(0,255,20,anm2_,0);
					g.SetRenderMode(1,alpha,255);
					apdat_.DrawSebScale2(g,VIEW_W/2,VIEW_H/2+56-53,resEvents_[ei_].seb[15],0,100,null,null);
					g.SetRenderMode(0,255,0);
				}
				//プログレスバー
				int[] data2_ =apdat_.FillCaption2(g,(VIEW_W-80)/2,VIEW_H/2+56-104,80,16,
					Graphics.GetColorOfRGB(220,255,239),Graphics.GetColorOfRGB(55,55,55));

				// The bar's inner width is 78 px and fills at anm_ percent: anm_ 50 gives a 39 px
				// clip. The full gradient is drawn, and the clip decides how much shows.
				int w_=anm_*(80-2)/100;
				g.ClipRect(data2_[0]+1,data2_[1]+1,w_,(data2_[3]-2),true);
				AppData.DrawGradation(g,data2_[0]+1,data2_[1]+1,data2_[2]-2,data2_[3]-2,Graphics.GetColorOfRGB(30,236,153),Graphics.GetColorOfRGB(32,195,239),0f);
				g.PopClip();


				//改造完了
				if(anm4_>0){
					int y_=Graph.Easing(-60,VIEW_H/2+56-157,20,anm4_,80);
					resEvents_[ei_].seb[4].DrawFrame(g,VIEW_W/2,y_,resEvents_[ei_].img,0,-1);
				}

				//改造中…
				data2_ =apdat_.FillCaption2(g,(VIEW_W-207)/2,VIEW_H-38,207,31,
					Graphics.GetColorOfRGB(10,82,45),Graphics.GetColorOfRGB(141,213,178));

				AppData.DrawGradation(g,data2_[0]+2,data2_[1]+2,data2_[2]-4,data2_[3]-4,Graphics.GetColorOfRGB(100,76,253),Graphics.GetColorOfRGB(42,22,205),0f);

				string text_=StringUtil.Replace(LT("<0> 改造中…"),equip_.equipData_.name_);

				// When anm5_ starts, frame2_ from Graph.Easing moves both lines up inside the
				// clipped box: the old status text scrolls out through the top while the skill
				// message enters from below.
				if(anm5_>0){
					SkillData getSkillData_=equip_.equipData_.GetKaizouSkill(value1_);
					// The skill comes from GetKaizouSkill(value1_). Check(8) chooses between the
					// two message templates for its name.
					string text2_=StringUtil.Replace(LT("<0>を習得!!"),getSkillData_.name_);
					if(!getSkillData_.Check(8)) {
						text2_=StringUtil.Replace(LT("改造完了 <0>!"),getSkillData_.name_);
					}
					int frame2_=Graph.Easing(0,data2_[3],20,anm5_,80);

					g.ClipRect(data2_[0],data2_[1]+2,data2_[2],data2_[3]-4,true);
					TextLayout.Draw(g,text_,data2_[0],data2_[1]-frame2_,data2_[2],data2_[3],Graphics.GetColorOfRGB(115,110,56),0,34);
					TextLayout.Draw(g,text2_,data2_[0],data2_[1]+data2_[3]-frame2_,data2_[2],data2_[3],AppData.COLOR_WHITE,0,34);
					g.PopClip();
				}else{
					TextLayout.Draw(g,text_,data2_[0],data2_[1],data2_[2],data2_[3],Graphics.GetColorOfRGB(115,110,56),0,34);
				}

				int frame3_=frame_%apdat_.resCom_.seb[105].GetMaxFrame();
				apdat_.DrawSebScale2(g,data2_[0]+data2_[2]+5,VIEW_H,apdat_.resCom_.seb[105],frame3_,DLGID_TICKET,null,null);//はいボタン

				// The back touch is registered every frame in this branch.
				surface.GameView.AddTouch(2);
			}else if(type_==TYPE_AISYOU_LIST){
				int ei_=eventIds_[0];
				resEvents_[ei_].seb[0].DrawFrame(g,VIEW_W/2,VIEW_H,resEvents_[ei_].img,0,-1);

				string title_=StringUtil.Replace(LT("スポット辞典 <0>個"),JString.ValueOf(ary1_.Size()));
				int[] data_=DrawFullWindow(g,title_,101);

				int captionH_ =24;
				int[] data2_ =apdat_.DrawWindow05(g,(VIEW_W-223)/2,60-captionH_,223,
						captionH_,
						AppData.COLOR_BLACK,Graphics.GetColorOfRGB(64,64,64),Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(128,128,128),Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(129,236,150));

				g.SetColor(AppData.COLOR_BLACK);
				g.DrawString(LT("スポット名"),data2_[0]+6,data2_[1]+data2_[3]/2,32);
				g.DrawString(LT("ボーナス"),data2_[0]+data2_[2]-40,data2_[1]+data2_[3]/2,36);

				int wnd_oy_=60;

				int wnd_x_ =(VIEW_W-223*numMaxViewW_)/2;
				int wnd_h_ =numMaxViewH_;
				int value_=-1;
				ScrollList(26,value_, false, false);
				int p2_y_=0;
				int ss_h_ =listViewH_;
				int lines_ =GetLinesNum();
				// Rows are 25 px apart and each is drawn 27 high, so neighbours overlap by 2 px.
				int ss_all_h_ =lines_*25+1;
				if(numElements_>numMaxViewW_*numMaxViewH_){
					apdat_.DrawVerticalScroll00(g,wnd_x_+223+numMaxViewW_,wnd_oy_,8,
						ss_h_+p2_y_,
						-touchScroll_,
						ss_all_h_,
						ss_h_);
				}
				g.ClipRect(0,wnd_oy_,VIEW_W,VIEW_H-wnd_oy_,true);
				if(view_.CheckFirstTouch(17)){
					GameView.AddTouch(g,17,-1000,-1000,2000,2000,0,TouchOption.Drag(1,1).Flag(32));
				}else{
					GameView.AddTouch(g,17,wnd_x_,wnd_oy_,446,ss_h_,0,TouchOption.Drag(1,1).Flag(1));
				}
				for(int i=0;i<numElements_;i++){
					if(i/numMaxViewW_<scrollValue_-1 || i/numMaxViewW_>scrollValue_+numMaxViewH_+1)continue;

					int px_=wnd_x_+i%numMaxViewW_*223;
					int py_=wnd_oy_+i/numMaxViewW_*25+touchScroll_;

					CombinationData cd_=(CombinationData)ary1_.ElementAt(i);

					data2_ =apdat_.DrawWindow05(g,px_,py_,223,
						27,
						AppData.COLOR_BLACK,Graphics.GetColorOfRGB(64,64,64),Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(205,205,205));

					g.SetColor(AppData.COLOR_BLUE);
					g.DrawString(LF("9,,"),cd_.name_,
						data2_[0]+6,data2_[1]+data2_[3]/2,33);
					int value_x_ =apdat_.DrawNumImage(g,21,AppData.NUM_PLUS,(long)cd_.value_,AppData.NUM_PERCENT,
						data2_[0]+data2_[2]-11,data2_[1]+data2_[3]/2,0,36);
					g.SetColor(AppData.COLOR_BLACK);
					// The parameter label moves 8 px left in English and another 18 px when
					// paramType_ is 5 outside Japanese style. An English, non-Japanese-style row
					// with type 5 is shifted 26 px.
					int add_x_=Language.English()?-8:0;
					if(!AppData.IsJapaneseStyle() && cd_.paramType_==5) {
						add_x_-=18;
					}
					g.DrawString(LF("8,,"),ChipModel.PARAM_DETAIL_NAME[cd_.paramType_],value_x_-26-10+add_x_,data2_[1]+data2_[3]/2,33);
					apdat_.resCom_.seb[165].DrawFrame(g,value_x_-41-10+add_x_,data2_[1]+6,apdat_.resCom_.img,cd_.paramType_,-1);
					// Entries marked new_ blink their badge: loopCounter_/10%2 shows it for 10
					// ticks and hides it for 10.
					if(cd_.new_ && loopCounter_/10%2==0){//新規
						apdat_.resCom_.seb[45].DrawFrame(g,data2_[0]+1,data2_[1]+1,apdat_.resCom_.img,0,-1);
					}

					AddScrollListTouch(g,px_,py_,223,26,
						wnd_oy_,ss_h_,i);
				}
				g.PopClip();
			}else if(type_==TYPE_AISYOU_DETAIL_LIST){
				int ei_=eventIds_[0];
				resEvents_[ei_].seb[0].DrawFrame(g,VIEW_W/2,VIEW_H,resEvents_[ei_].img,0,-1);

				string title_=StringUtil.Replace(LT("スポット辞典 <0>個"),JString.ValueOf(ary1_.Size()));
				int[] data_=DrawFullWindow(g,title_,101);

				int captionH_ =36;
				int wnd_x_ =(VIEW_W-240*numMaxViewW_)/2;
				int wnd_h_ =numMaxViewH_;
				int value_=1;
				ScrollList(90,value_, false, false);
				int p2_y_=0;
				int ss_h_ =listViewH_;
				int lines_ =GetLinesNum();
				int ss_all_h_ =lines_*91-1;
				if(numElements_>numMaxViewW_*numMaxViewH_){
					apdat_.DrawVerticalScroll00(g,wnd_x_+240+numMaxViewW_,captionH_,8,
						ss_h_+p2_y_,
						-touchScroll_,
						ss_all_h_,
						ss_h_);
				}
				g.ClipRect(0,captionH_,VIEW_W,VIEW_H-captionH_,true);
				if(view_.CheckFirstTouch(17)){
					GameView.AddTouch(g,17,-1000,-1000,2000,2000,0,TouchOption.Drag(1,1).Flag(32));
				}else{
					GameView.AddTouch(g,17,wnd_x_,captionH_,480,ss_h_,0,TouchOption.Drag(1,1).Flag(1));
				}
				for(int i=0;i<numElements_;i++){
					if(i/numMaxViewW_<scrollValue_-1 || i/numMaxViewW_>scrollValue_+numMaxViewH_+1)continue;

					int px_=wnd_x_+i%numMaxViewW_*240;
					int py_=captionH_+i/numMaxViewW_*91+touchScroll_;

					CombinationData cd_=(CombinationData)ary1_.ElementAt(i);

					int[] data2_ =apdat_.DrawWindow05(g,px_,py_,240,
						24,
						AppData.COLOR_BLACK,Graphics.GetColorOfRGB(64,64,64),Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(128,128,128),Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(129,236,150));

					g.SetColor(AppData.COLOR_BLUE);
					g.DrawString(LF("10,,"),cd_.name_,
						data2_[0]+7,data2_[1]+data2_[3]/2,33);

					if(cd_.new_ && loopCounter_/10%2==0){//新規
						apdat_.resCom_.seb[45].DrawFrame(g,data2_[0]+1,data2_[1]+1,apdat_.resCom_.img,0,-1);
					}

					int value_x_ =apdat_.DrawNumImage(g,21,AppData.NUM_PLUS,(long)cd_.value_,string.Empty,
						data2_[0]+data2_[2]-11,data2_[1]+data2_[3]/2,0,36);
					int add_x_=Language.English()?-8:0;
					if(!AppData.IsJapaneseStyle() && cd_.paramType_==5) {
						add_x_-=18;
					}
					g.SetColor(AppData.COLOR_BLACK);
					g.DrawString(LF("8,,"),ChipModel.PARAM_DETAIL_NAME[cd_.paramType_],value_x_-26-10+add_x_,data2_[1]+data2_[3]/2,33);
					apdat_.resCom_.seb[165].DrawFrame(g,value_x_-41-10+add_x_,data2_[1]+6,apdat_.resCom_.img,cd_.paramType_,-1);


					int winY_ =data2_[1]+data2_[3]-1;
					// The body starts 1 px above the header's bottom and is 89 minus the header
					// height, so header and body together fill 88 px of the 91 px pitch.
					data2_ =apdat_.DrawWindow05(g,px_,winY_,240,
						89-data2_[3],
						AppData.COLOR_BLACK,Graphics.GetColorOfRGB(64,64,64),Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(205,205,205));

					int sw_=103;
					int sh_=55;
					for(int j=0;j<cd_.chips_.Length;j++){
						int x2_=data2_[0]+6+(sw_+22)*j;

						int y_=data2_[1]+5;
						int[] data3_=apdat_.DrawBuildBack(g,x2_,y_,sw_,sh_,false,true,Graphics.GetColorOfRGB(240,136,18),Graphics.GetColorOfRGB(240,136,18));

						Vector<ChipModel> ary2_=cd_.GetChipModels(j);
						// A slot with no alternatives keeps its empty back panel and skips the
						// rest of its drawing.
						if(ary2_.Size()==0)continue;
						// Alternatives change every 40 frames, and columns after the first run 20
						// frames later. With 2 alternatives at frame_ 130, column 0 shows index 1
						// and column 1 shows index 0. The clamp keeps a negative modulo result
						// from becoming an index.
						int animFrame_=frame_/40%ary2_.Size();
						if(j!=0){
							animFrame_=(frame_-20)/40%ary2_.Size();
							if(animFrame_<0)animFrame_=0;
						}
						ChipModel chipModel_=ary2_.ElementAt(animFrame_);


						int w_=30;
						int h_=15;
						int x3_=data3_[0]+data3_[2]/2-w_/2;
						int y3_=data3_[1]+data3_[3]-h_-3+12;
						int y4_=50;
						// Models with sizeWidth_ 1 sit higher and further left in the panel and
						// are drawn at scale 100 instead of 50.
						if(chipModel_.sizeWidth_==1){
							x3_=data3_[0]+data3_[2]/2-w_*1;
							y3_=data3_[1]+data3_[3]/2;
							y4_=100;
						}

						int frame3_=AppData.ClampMin(chipModel_.frame_,0);

						g.ClipRect(data3_[0]+3,data3_[1]+3,data3_[2]-6,data3_[3]-6,true);
						apdat_.DrawChipModel(g,chipModel_,x3_,y3_,frame3_,y4_);
						g.PopClip();

						//名前
						g.SetRenderMode(1,128,127);
						g.SetColor(AppData.COLOR_WHITE);
						g.FillRect(data3_[0]+3,data3_[1]+3,data3_[2]-6,11);
						g.SetRenderMode(0,255,0);
						AppData.DrawString(g,chipModel_.name_,data3_[0]+data3_[2]/2,data3_[1]+3+5,AppData.COLOR_BLUE,34,10);

						// An extra caption is shown at the panel's foot only when the slot has
						// more than one alternative.
						if(ary2_.Size()>1){
							g.SetRenderMode(1,128,127);
							g.SetColor(AppData.COLOR_WHITE);
							g.FillRect(data3_[0]+3,data3_[1]+data3_[3]-3-11,data3_[2]-6,11);
							g.SetRenderMode(0,255,0);
							AppData.DrawString(g,LT("または"),data3_[0]+data3_[2]/2,data3_[1]+data3_[3]-3-11+5,AppData.COLOR_BLUE,34,10);
						}
					}

					apdat_.resNum_.seb[20].DrawFrame(g,data2_[0]+114,data2_[1]+28,apdat_.resNum_.img,12,-1);


					AddScrollListTouch(g,px_,py_,240,90,
						captionH_,ss_h_,i);
				}
				g.PopClip();
			}else if(type_==TYPE_BOSS){
				int offset_y_=Graph.Easing(20,0,20,frame_,80);
				int alpha_=Graph.Easing(0,255,20,frame_,80);
				if(debug_)g.SetRenderMode(1,alpha_,255-alpha_);

				int[] data_ =apdat_.FillCaption3(g,(VIEW_W-KIGYOU_SKILL_LIST_W)/2,(VIEW_H-113)/2+offset_y_,KIGYOU_SKILL_LIST_W,113,
					AppData.COLOR_WHITE,Graphics.GetColorOfRGB(188,184,226),Graphics.GetColorOfRGB(22,5,0));
				g.ClipRect(data_[0]+2,data_[1]+2,data_[2]-4,data_[3]-4,true);

				int ei_=eventIds_[0];
				// The background layer uses half the panel's weight: alpha_ 255 gives 128.
				int alpha2_=alpha_*128/255;
				if(debug_)g.SetRenderMode(1,alpha2_,255-alpha2_);
				apdat_.DrawSebScale2(g,data_[0]+data_[2]/2,data_[1]+data_[3]/2,resEvents_[ei_].seb[15],0,100,null,null);
				if(debug_)g.SetRenderMode(1,alpha_,255-alpha_);

				for(int i=0;i<2;i++){
					int w_=data_[2]-4;
					// Each stripe is drawn at x and again at x±w_, and x is offset by loopCounter_
					// modulo the inner width, so the two copies join up and the rows scroll
					// without a gap.
					int x_=data_[0]+2-loopCounter_%w_;
					apdat_.resStageObj_.seb[54].DrawFrame(g,x_,data_[1]+5,apdat_.resStageObj_.img,0,-1);
					apdat_.resStageObj_.seb[54].DrawFrame(g,x_+w_,data_[1]+5,apdat_.resStageObj_.img,0,-1);
					apdat_.resStageObj_.seb[54].DrawFrame(g,x_,data_[1]+data_[3]-14,apdat_.resStageObj_.img,0,-1);
					apdat_.resStageObj_.seb[54].DrawFrame(g,x_+w_,data_[1]+data_[3]-14,apdat_.resStageObj_.img,0,-1);
					x_=data_[0]+2+loopCounter_%w_;
					apdat_.resStageObj_.seb[54].DrawFrame(g,x_,data_[1]+17,apdat_.resStageObj_.img,1,-1);
					apdat_.resStageObj_.seb[54].DrawFrame(g,x_-w_,data_[1]+17,apdat_.resStageObj_.img,1,-1);
					apdat_.resStageObj_.seb[54].DrawFrame(g,x_,data_[1]+data_[3]-25,apdat_.resStageObj_.img,1,-1);
					apdat_.resStageObj_.seb[54].DrawFrame(g,x_-w_,data_[1]+data_[3]-25,apdat_.resStageObj_.img,1,-1);

				}
				human_.DrawHensin(g,data_[0]+data_[2]/2,data_[1]+91,150,0);
				apdat_.resStageObj_.seb[50].DrawFrame(g,data_[0]+data_[2]/2,data_[1]+71,apdat_.resStageObj_.img,0,-1);
				g.PopClip();
				if(debug_)g.SetRenderMode(0,255,0);

				{//タッチで次へ
					// The panel becomes touchable once frame_ reaches 20.
					if(frame_>=20){
						surface.GameView.AddTouch(2);
					}
				}

			}else if(type_==TYPE_LOGIN_BONUS){//UIデータなし
				// On devices that report weak drawing, this screen skips drawing while another
				// form is on top of it.
				if(AppData.IsWeakDrawDevice()){
					if(!apdat_.IsTopForm(this))
						return;
				}

				int ei_=eventIds_[0];

				int[] pt_=DrawFullTitle2(g,string.Empty,100);

				// data_ is the content area below the top bar; it starts 1 px higher to cover the
				// bar's last line.
				int[] data_=new int[]{0,apdat_.GetTopBarHeight()-1,VIEW_W,VIEW_H-apdat_.GetTopBarHeight()+1};

				string text=LT("初めて");
				// A nonzero lngs[6] means there is a previous time, taken from lvalue_. Its year,
				// month, day, hour and minute are joined with tab characters to fill placeholders
				// <0> to <4>. Otherwise the first-time text is used.
				if(apdat_.save_.lngs[6]>0){
					text=StringUtil.Replace(LT("前回　<0>/<1>/<2> <3>:<4>"),
						AppData.GetYear(lvalue_)+"\t"+
						AppData.GetMonth(lvalue_)+"\t"+
						AppData.GetDate(lvalue_)+"\t"+
						AppData.GetHour(lvalue_)+"\t"+
						AppData.GetMinute(lvalue_)
					);
				}
				string msg_=StringUtil.Replace(LT("ﾛｸﾞｲﾝﾎﾞｰﾅｽ　<0>日目　　<1>"),
					(apdat_.save_.lngs[4])+"\t"+text);
				AppData.DrawStringShadow(g,msg_,pt_[0]+pt_[2]/2,3+(pt_[1]+pt_[3]-3)/2,AppData.COLOR_WHITE,AppData.COLOR_BLACK,34);

				RouletteData rouletteData_=apdat_.rouletteData_[value3_];


				int l_w_=147,l_h_=KICHI_SOUBI_LIST_W;
				int[] data2_;

				int w_=158,h_=132;
				int[] list_pos_ =apdat_.FillCaption4(g,VIEW_W/2-1,data_[1]+29,w_,h_,
					Graphics.GetColorOfRGB(211,203,203),Graphics.GetColorOfRGB(211,203,203),Graphics.GetColorOfRGB(195,182,161),Graphics.GetColorOfRGB(247,239,227));
				g.SetColor(150,134,113);
				g.FillRect(list_pos_[0]+3,list_pos_[1]+3,list_pos_[2]-6,10);
				g.FillRect(list_pos_[0]+3,list_pos_[1]+list_pos_[3]-3-10,list_pos_[2]-6,10);

				// The wheel is drawn under a translate and rotate by frame2_%360 degrees.
				// ClearLocalMatrix sits in finally so later drawing is not rotated, even if the
				// draw throws.
				try{
					g.PushMatrix(Matrix.Translate(g.GetOriginX()+list_pos_[0]+list_pos_[2]/2,list_pos_[1]+list_pos_[3]/2));
					g.PushMatrix(Matrix.Rotate(frame2_%360,0,0));
					resEvents_[ei_].seb[0].DrawFrame(g,0,0,resEvents_[ei_].img,0,-1);
				}finally{
					g.ClearLocalMatrix();
				}
				// The selected prize is found from the wheel angle. At frame2_ 0: ea = 234, 234/36
				// = 6, (6-1+10)%10 = 5, so value1_ = 5. At frame2_ 126: ea = 0, which gives 9 and
				// value1_ = 1. Values fall in 1..10.
				int ea=(frame2_+18+216)%360;
				value1_=10-((ea/36-1+10)%10);

				bool answer_=false;
				// Ten spokes, 36 degrees apart and 48 px long, run from the wheel centre. If any
				// of them crosses the pointer sprite's frame-0 bounds, the pointer switches to
				// frame 1. For spokes past 35 degrees, value1_ also moves on by one, so 9 becomes
				// 0 and 10 becomes 1.
				for(int i=0;i<360;i+=36){
					int ea2=(frame2_+i+18+216)%360;
					double rad_ =ea2/180d*System.Math.PI;
					float hx_=list_pos_[0]+list_pos_[2]/2+(float)(48*java.lang.JMath.Cos(rad_));
					float hy_=list_pos_[1]+list_pos_[3]/2+(float)(48*java.lang.JMath.Sin(rad_));
					var seb = resEvents_[ei_].seb[1].GetBoundingRect(0);
					if(AppData.CheckHitLineRect(list_pos_[0]+list_pos_[2]/2,list_pos_[1]+list_pos_[3]/2,hx_,hy_,
						list_pos_[0]+138+seb[0],list_pos_[1]+112+seb[1],seb[2],seb[3])){
						answer_=true;
						if(ea2>35){
							value1_=(value1_+1+10)%10;
						}
					}
				}
				resEvents_[ei_].seb[1].DrawFrame(g,list_pos_[0]+138,list_pos_[1]+112,resEvents_[ei_].img,answer_?1:0,-1);

				// The prize list's left edge is 170 px left of centre, but never less than 4.
				int lw_=VIEW_W/2-170;
				if(lw_<4)lw_=4;

				data2_ =apdat_.FillCaption2(g,lw_,data_[1]+8,l_w_,l_h_,
					Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(186,211,255));
				g.SetColor(56,146,207);
				g.FillRect(data2_[0]+2,data2_[1]+2,data2_[2]-4,data2_[3]-4);

				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(LT("景品一覧"),data2_[0]+data2_[2]/2,data2_[1]+7,2);
				for(int i=0;i<10;i++){
					// The highlighted row is (value1_-1+10)%10. value1_ 5 highlights row 4, and
					// both 10 and 0 highlight row 9.
					if((value1_-1+10)%10==i){
						g.SetColor(69,186,251);
						g.FillRect(data2_[0]+6,data2_[1]+25+i*12-1,data2_[2]-12,11);
					}

					apdat_.DrawNumImage(g,4,string.Empty,(long)(i+1),string.Empty,data2_[0]+18,data2_[1]+25+i*12,0,2);
					// A list1_ entry other than -1 shows the ticket icon with that number.
					// Otherwise the row shows the roulette item's name and "x" count, with even
					// rows in a darker colour.
					if(list1_[i]!=-1){
						apdat_.resCom_.seb[93].DrawFrame(g,data2_[0]+29,data2_[1]+25+i*12-2,apdat_.resCom_.img,0,-1);
						apdat_.DrawNumImage(g,15,string.Empty,(long)list1_[i],string.Empty,data2_[0]+data2_[2]-20+8,data2_[1]+25+i*12,0,4);
					}else{
						ItemData itemData_=apdat_.itemData_[rouletteData_.items_[i][0]];
						int number_=rouletteData_.items_[i][1];

						int color_=AppData.COLOR_WHITE;
						if(i%2==0) {
							color_=Graphics.GetColorOfRGB(17,79,136);
						}

						AppData.DrawString(g,itemData_.name_,data2_[0]+29,data2_[1]+25+i*12,color_,1,10);

						string numStr_=StringUtil.Replace("x<0>",JString.ValueOf(number_));
						AppData.DrawString(g,numStr_,data2_[0]+data2_[2]-20,data2_[1]+25+i*12,color_,1,10);
					}
				}

				//ルーレット
				apdat_.DrawFukidashiBottom(g,LT("8時間毎に1回ﾁｬﾚﾝｼﾞ! 景品をGETしよう!"),(VIEW_W-264)/2,VIEW_H-23,264,
					Graphics.GetColorOfRGB(16,95,255));
				apdat_.resCom_.seb[96].DrawFrame(g,VIEW_W/2+120,VIEW_H+3,apdat_.resCom_.img,0,-1);

				//ルーレット説明
				if(step_==0){
					apdat_.DrawFukidashiBottom(g,LT("ﾀｯﾁしてﾙｰﾚｯﾄを回そう!"),
						data_[0]+data_[2]/2-18,data_[1]+13-loopCounter_/10%2,192,
					Graphics.GetColorOfRGB(16,95,255));
				}else if(step_==1 && frame3_>20){
					apdat_.DrawFukidashiBottom(g,LT("ﾀｯﾁしてﾙｰﾚｯﾄを止めよう!"),
						data_[0]+data_[2]/2-18,data_[1]+13-loopCounter_/10%2,192, 
					Graphics.GetColorOfRGB(255,0,0));
				}

				surface.GameView.AddTouch(2);
			}else if(type_==TYPE_LOGIN_BONUS2){//UIデータなし
				if(AppData.IsWeakDrawDevice()){
					if(!apdat_.IsTopForm(this))
						return;
				}

				int ei_=eventIds_[0];

				int[] pt_=DrawFullTitle2(g,string.Empty,100);

				int[] data_=new int[]{0,apdat_.GetTopBarHeight()-1,VIEW_W,VIEW_H-apdat_.GetTopBarHeight()+1};

				string msg_ =LT("ハズレ10枚 スペシャルルーレット");
				AppData.DrawStringShadow(g,msg_,pt_[0]+pt_[2]/2,3+(pt_[1]+pt_[3]-3)/2,AppData.COLOR_WHITE,AppData.COLOR_BLACK,34);


				int l_w_=147,l_h_=KICHI_SOUBI_LIST_W;
				int[] data2_;


				int w_=158,h_=132;
				int[] list_pos_=apdat_.FillCaption4(g,VIEW_W/2-1,data_[1]+29,w_,h_,
					Graphics.GetColorOfRGB(211,203,203),Graphics.GetColorOfRGB(211,203,203),Graphics.GetColorOfRGB(195,182,161),Graphics.GetColorOfRGB(247,239,227));
				g.SetColor(150,134,113);
				g.FillRect(list_pos_[0]+3,list_pos_[1]+3,list_pos_[2]-6,10);
				g.FillRect(list_pos_[0]+3,list_pos_[1]+list_pos_[3]-3-10,list_pos_[2]-6,10);

				try{
					g.PushMatrix(Matrix.Translate(g.GetOriginX()+list_pos_[0]+list_pos_[2]/2,list_pos_[1]+list_pos_[3]/2));
					g.PushMatrix(Matrix.Rotate(frame2_%360,0,0));
					resEvents_[ei_].seb[0].DrawFrame(g,0,0,resEvents_[ei_].img,0,-1);
				}finally{
					g.ClearLocalMatrix();
				}
				int ea=(frame2_+18+216)%360;
				value1_=10-((ea/36-1+10)%10);

				bool answer_=false;
				for(int i=0;i<360;i+=36){
					int ea2=(frame2_+i+18+216)%360;
					double rad_ =ea2/180d*System.Math.PI;
					float hx_=list_pos_[0]+list_pos_[2]/2+(float)(48*java.lang.JMath.Cos(rad_));
					float hy_=list_pos_[1]+list_pos_[3]/2+(float)(48*java.lang.JMath.Sin(rad_));
					var seb = resEvents_[ei_].seb[1].GetBoundingRect(0);
					if(AppData.CheckHitLineRect(list_pos_[0]+list_pos_[2]/2,list_pos_[1]+list_pos_[3]/2,hx_,hy_,
						list_pos_[0]+138+seb[0],list_pos_[1]+112+seb[1],seb[2],seb[3])){
						answer_=true;
						if(ea2>35){
							value1_=(value1_+1+10)%10;
						}
					}
				}
				resEvents_[ei_].seb[1].DrawFrame(g,list_pos_[0]+138,list_pos_[1]+112,resEvents_[ei_].img,answer_?1:0,-1);

				int lw_=VIEW_W/2-170;
				if(lw_<4)lw_=4;

				data2_ =apdat_.FillCaption2(g,lw_,data_[1]+8,l_w_,l_h_,
					Graphics.GetColorOfRGB(255,255,255),Graphics.GetColorOfRGB(186,211,255));
				AppData.DrawGradation(g,data2_[0]+2,data2_[1]+2,data2_[2]-4,data2_[3]-4,Graphics.GetColorOfRGB(56,146,207),Graphics.GetColorOfRGB(65,113,203));

				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(LT("景品一覧"),data2_[0]+data2_[2]/2,data2_[1]+7,2);
				for(int i=0;i<10;i++){
					if((value1_-1+10)%10==i){
						g.SetColor(69,186,251);
						g.FillRect(data2_[0]+6,data2_[1]+25+i*12-1,data2_[2]-12,11);
					}
					{
						var foSearchKey = qlist1_[i];
						// qlist1_ rows hold a kind at [0], an id at [1] and a count at [2]. Kind 0
						// indexes equipData_ and shows only the name. Other kinds use the ticket
						// display when list1_[i] is not -1, or else the item name and count.
						if(foSearchKey[0]==0){	//装備品の場合
							EquipData equipData_=apdat_.equipData_[foSearchKey[1]];
							apdat_.DrawNumImage(g,4,string.Empty,(long)(i+1),string.Empty,data2_[0]+18,data2_[1]+25+i*12,0,2);

							int color_=AppData.COLOR_WHITE;
							if(i%2==0) {
								color_=Graphics.GetColorOfRGB(17,79,136);
							}
							AppData.DrawString(g,equipData_.name_,data2_[0]+29,data2_[1]+25+i*12,color_,1,10);
						}else{
							apdat_.DrawNumImage(g,4,string.Empty,(long)(i+1),string.Empty,data2_[0]+18,data2_[1]+25+i*12,0,2);
							if(list1_[i]!=-1){
								apdat_.resCom_.seb[93].DrawFrame(g,data2_[0]+29,data2_[1]+25+i*12-2,apdat_.resCom_.img,0,-1);
								apdat_.DrawNumImage(g,15,string.Empty,(long)list1_[i],string.Empty,data2_[0]+data2_[2]-20+8,data2_[1]+25+i*12,0,4);
							}else{
								ItemData itemData_=apdat_.itemData_[foSearchKey[1]];
								int number_=foSearchKey[2];

								apdat_.DrawNumImage(g,4,string.Empty,(long)(i+1),string.Empty,data2_[0]+18,data2_[1]+25+i*12,0,2);
								int color_=AppData.COLOR_WHITE;
								if(i%2==0) {
									color_=Graphics.GetColorOfRGB(17,79,136);
								}

								AppData.DrawString(g,itemData_.name_,data2_[0]+29,data2_[1]+25+i*12,color_,1,10);

								string numStr_=StringUtil.Replace("x<0>",JString.ValueOf(number_));
								AppData.DrawString(g,numStr_,data2_[0]+data2_[2]-20,data2_[1]+25+i*12,color_,1,10);
							}
						}
					}

				}



				//ルーレット 
				apdat_.DrawFukidashiBottom(g,LT(" 景品をGETしよう!"),(VIEW_W-264)/2,VIEW_H-23,264,
					Graphics.GetColorOfRGB(16, 95, 255));
				apdat_.resCom_.seb[96].DrawFrame(g,VIEW_W/2+120,VIEW_H+3,apdat_.resCom_.img,0,-1);

				//ルーレット説明
				if(step_==0){
					apdat_.DrawFukidashiBottom(g,LT("ﾀｯﾁしてﾙｰﾚｯﾄを回そう!"),
						data_[0]+data_[2]/2-18,data_[1]+13-loopCounter_/10%2,192, 
						Graphics.GetColorOfRGB(16, 95, 255));
				}else if(step_==1 && frame3_>20){
					apdat_.DrawFukidashiBottom(g,LT("ﾀｯﾁしてﾙｰﾚｯﾄを止めよう!"),
						data_[0]+data_[2]/2-18,data_[1]+13-loopCounter_/10%2,192,
						Graphics.GetColorOfRGB(255,0,0));
				}

				surface.GameView.AddTouch(2);
			}else if(type_==TYPE_BUILD_LEVEL_UP_CONFIRM){  //アップグレード確認フォーム
				int anim1Frame_=GetAnimationFrame(frame_,10,0);
				int anim2Frame_=GetAnimationFrame(frame_,10,2);
				int anim3Frame_=GetAnimationFrame(frame_,10,3);
				int anim4Frame_=GetAnimationFrame(frame_,10,4);
				int anim5Frame_=GetAnimationFrame(frame_,10,5);
				int anim6Frame_=GetAnimationFrame(frame_,10,6);


				DrawFullTitle(g,LT("レベルアップしますか？"),100);

				int frameFill1_ =Graphics.GetColorOfRGB(198,243,214);
				int frameFill2_ =Graphics.GetColorOfRGB(43,196,91);

				int[] data_=new int[]{(VIEW_W-256)/2,(VIEW_H-176)/2+12,256,176};
				apdat_.DrawWindow01(g,(VIEW_W-256)/2,(VIEW_H-176)/2+12,256f,26f,
					AppData.COLOR_BLACK,AppData.COLOR_WHITE,
					frameFill1_,frameFill2_);
				apdat_.DrawWindow01(g,(VIEW_W-256)/2,(VIEW_H-176)/2+18+12,256f,158f,
					AppData.COLOR_BLACK,AppData.COLOR_WHITE,
					frameFill1_,frameFill2_);
				//名前
				TextLayout.Draw(g,chipModel_.name_,data_[0],data_[1]+4,data_[2],12,AppData.COLOR_BLACK,0,2);

				int level_=chipModel_.level_;
				int add_y_=0;
				// On page 1, after anim2Frame_ starts, the shown level is one higher and bounces
				// by a QuadraticFunction offset of anim2Frame_ capped at 4.
				if(page_==1 && anim2Frame_>0){
					add_y_=(int)(AppData.QuadraticFunction(1,AppData.ClampMax(anim2Frame_,4),2,-4));
					level_++;
				}

				int wx=0;
				if(AppData.IsSC()) {
					wx=4;
				}
				apdat_.resCom_.seb[131].DrawFrame(g,data_[0]+45,data_[1]+6,apdat_.resCom_.img,0,-1);
				// A level below levelMax_ is drawn as a number; at the maximum the max sprite
				// seb[121] takes its place.
				if(level_<chipModel_.levelMax_){
					apdat_.DrawNumImage(g,6,string.Empty,(long)level_,string.Empty,data_[0]+45+13+wx,data_[1]+6-1+add_y_,0,1);
				}else{
					apdat_.resCom_.seb[121].DrawFrame(g,data_[0]+45+13+wx,data_[1]+6+3,apdat_.resCom_.img,0,-1);
				}


				int[] data2_ =apdat_.DrawBuildBack(g,
					data_[0]+(data_[2]-120)/2,data_[1]+20,120,64,false,true,
					Graphics.GetColorOfRGB(214,142,99),AppData.COLOR_WHITE);
				g.ClipRect(data2_[0]+3,data2_[1]+3,data2_[2]-6,data2_[3]-6,true);
				int x_=data2_[0]+(data2_[2]-30)/2;

				int y_=data2_[1]+data2_[3]-15-3+18;
				int y2_=50;
				// Models with width or height 1 or 2 sit lower in the preview and are drawn at
				// scale 100; larger models keep scale 50 and the deeper offset.
				if(chipModel_.sizeWidth_==1 || chipModel_.sizeHeight_==1){
					y_=data2_[1]+data2_[3]-15;
					y2_=100;
				}else if(chipModel_.sizeWidth_==2 || chipModel_.sizeHeight_==2){
					y_=data2_[1]+data2_[3]-15;
					y2_=100;
				}

				int frame2_=chipModel_.frame_;
				apdat_.DrawChipModel(g,chipModel_,x_,y_,frame2_,y2_);
				g.PopClip();

				if(page_==1 && anim1Frame_>0){
					int y3_=Graph.Easing(-50,data2_[1]-6,20,anim1Frame_,80);
					apdat_.resInterface_.seb[52].DrawFrame(g,(VIEW_W/2),y3_,apdat_.resInterface_.img,0,-1);

					int y4_=Graph.Easing(data_[1]+85+30,data_[1]+85-3,20,anim1Frame_,80);
					int frameA_=anim2Frame_%apdat_.resCom_.seb[41].GetMaxFrame();
					apdat_.DrawSebScale2(g,data_[0]+48,y4_,apdat_.resCom_.seb[41],frameA_,100,null,null);
					apdat_.DrawSebScale2(g,data_[0]+data_[2]-48,y4_,apdat_.resCom_.seb[42],frameA_,100,null,null);
				}

				int[] data3_ =apdat_.DrawBoxCaption2(g,data_[0]+18,data_[1]+85,data_[2]-36,61,
					Graphics.GetColorOfRGB(128,64,0),Graphics.GetColorOfRGB(255,216,176));

				int[][] parameters_=chipModel_.GetParametersLvUp();
				// parametersEX_ is read with the same index as parameters_, so the next level must
				// list at least as many parameters.
				int[][] parametersEX_=chipModel_.GetParametersLvUp(chipModel_.level_+1);
				int pNum_=0;
				for(int i=0;i<parameters_.Length;i++){
					int y_2=data3_[1]+3+14*i;
					int[] parameter_=parameters_[i];
					int[] parameterEx_=parametersEX_[i];
					int value_=parameter_[1];
					int value2_=parameterEx_[1];
					add_y_=0;

					// On page 1, rows 0, 1 and 2 animate in turn with anim3Frame_, anim4Frame_ and
					// anim5Frame_. The left number moves from the current value to the next one,
					// and the right side shows the rising difference with a bouncing arrow instead
					// of the next value.
					if(page_==1 && pNum_==0 && anim3Frame_>0){
						value_=Graph.Easing(parameter_[1],value2_,10,anim3Frame_,0);
						value2_=Graph.Easing(0,(parameterEx_[1]-parameter_[1]),10,anim3Frame_,0);
						add_y_=(int)(AppData.QuadraticFunction(1,AppData.ClampMax(anim3Frame_,4),2,-4));
					}
					if(page_==1 && pNum_==1 && anim4Frame_>0){
						value_=Graph.Easing(parameter_[1],value2_,10,anim4Frame_,0);
						value2_=Graph.Easing(0,(parameterEx_[1]-parameter_[1]),10,anim4Frame_,0);
						add_y_=(int)(AppData.QuadraticFunction(1,AppData.ClampMax(anim4Frame_,4),2,-4));
					}else if(page_==1 && pNum_==2 && anim5Frame_>0){
						value_=Graph.Easing(parameter_[1],value2_,10,anim5Frame_,0);
						value2_=Graph.Easing(0,(parameterEx_[1]-parameter_[1]),10,anim5Frame_,0);
						
						add_y_=(int)(AppData.QuadraticFunction(1,AppData.ClampMax(anim5Frame_,4),2,-4));
					}

					apdat_.resCom_.seb[165].DrawFrame(g,data3_[0]+14,y_2-2,apdat_.resCom_.img,parameter_[0],-1);
					g.SetColor(AppData.COLOR_BLACK);
					g.DrawString(LF("8,,+2"),ChipModel.PARAM_DETAIL_NAME[parameter_[0]],
						data3_[0]+14+14,y_2,1);
					// Parameter type 7 is drawn as a time through DrawTimeImage; all other types,
					// including 5, are drawn as plain numbers.
					if(parameter_[0]==5){
						apdat_.DrawNumImage(g,21,string.Empty,(long)value_,string.Empty,data3_[0]+120,y_2,0,4);
						if(page_==1 && (pNum_==0 && anim3Frame_>0 || pNum_==1 && anim4Frame_>0 || pNum_==2 && anim5Frame_>0)){
							apdat_.DrawNumImage(g,20,string.Empty,(long)value2_,string.Empty,data3_[0]+188,y_2,0,4);
							apdat_.resCom_.seb[123].DrawFrame(g,data3_[0]+188+9,y_2+3+add_y_,apdat_.resCom_.img,2,-1);
						}else{
							apdat_.DrawNumImage(g,21,string.Empty,(long)value2_,string.Empty,data3_[0]+data3_[2]-12,y_2,0,4);
						}
					}else if(parameter_[0]==7){
						apdat_.DrawTimeImage(g,(long)value_,data3_[0]+120,y_2,4,21,false);
						if(page_==1 && (pNum_==0 && anim3Frame_>0 || pNum_==1 && anim4Frame_>0 || pNum_==2 && anim5Frame_>0)){
							apdat_.DrawNumImage(g,20,string.Empty,(long)value2_,string.Empty,data3_[0]+188,y_2,0,4);
							apdat_.resCom_.seb[123].DrawFrame(g,data3_[0]+188+9,y_2+3+add_y_,apdat_.resCom_.img,2,-1);
						}else{
							apdat_.DrawTimeImage(g,(long)value2_,data3_[0]+data3_[2]-12,y_2,4,21,false);
						}
					}else{
						apdat_.DrawNumImage(g,21,string.Empty,(long)value_,string.Empty,data3_[0]+120,y_2,0,4);
						if(page_==1 && (pNum_==0 && anim3Frame_>0 || pNum_==1 && anim4Frame_>0 || pNum_==2 && anim5Frame_>0)){
							apdat_.DrawNumImage(g,20,string.Empty,(long)value2_,string.Empty,data3_[0]+188,y_2,0,4);
							apdat_.resCom_.seb[123].DrawFrame(g,data3_[0]+188+9,y_2+3+add_y_,apdat_.resCom_.img,2,-1);
						}else{
							apdat_.DrawNumImage(g,21,string.Empty,(long)value2_,string.Empty,data3_[0]+data3_[2]-12,y_2,0,4);
						}
					}
					apdat_.resCom_.seb[9].DrawFrame(g,data3_[0]+135,y_2+2,apdat_.resCom_.img,1,-1);
					pNum_++;
				}
				int y_3=data3_[1]+3+14*pNum_;
				add_y_=0;
				int price_=chipModel_.GetPrice();
				int price2_=chipModel_.GetPrice(chipModel_.level_+1);
				
				// The price row animates last. It starts when frame_ passes 30 + 10 per parameter
				// row, so with 3 rows it waits until frame_ 61.
				if(page_==1 && pNum_==parameters_.Length && frame_>30+parameters_.Length*10){
					price_=Graph.Easing(price_,price2_,10,anim6Frame_,0);
					price2_=Graph.Easing(0,chipModel_.GetPrice(chipModel_.level_+1)-chipModel_.GetPrice(),10,anim6Frame_,0);
					add_y_=(int)(AppData.QuadraticFunction(1,AppData.ClampMax(anim6Frame_,4),2,-4));
				}

				int num_w_=apdat_.DrawNumImage(g,21,string.Empty,(long)price_,string.Empty,data3_[0]+120,y_3,0,4);
				apdat_.resCom_.seb[92].DrawFrame(g,num_w_-18,y_3-1,apdat_.resCom_.img,0,-1);
				// The cost label stands at the row's left edge in Japanese, and elsewhere it is
				// right-aligned just left of the price's icon.
				if(Language.Japanese()) {
					g.SetColor(AppData.COLOR_BLACK);
					g.DrawString(LF("8,,+2"),LT("建築費"),data3_[0]+14,y_3);
				}
				else {
					g.SetColor(AppData.COLOR_BLACK);
					g.DrawString(LF("8,,+2"),LT("建築費"), num_w_-18-2, y_3,4);
				}
				apdat_.resCom_.seb[9].DrawFrame(g,data3_[0]+135,y_3+2,apdat_.resCom_.img,1,-1);
				if(page_==1 && pNum_==parameters_.Length && frame_>30+parameters_.Length*10){
					apdat_.DrawNumImage(g,20,string.Empty,(long)price2_,string.Empty,data3_[0]+188,y_3,0,4);
					apdat_.resCom_.seb[123].DrawFrame(g,data3_[0]+188+9,y_3+3+add_y_,apdat_.resCom_.img,2,-1);
				}else{
					num_w_=apdat_.DrawNumImage(g,21,string.Empty,(long)price2_,string.Empty,data3_[0]+data3_[2]-12,y_3,0,4);
					apdat_.resCom_.seb[92].DrawFrame(g,num_w_-18,y_3-1,apdat_.resCom_.img,0,-1);
				}


				//開発ボタン
				int[] data4_ =apdat_.DrawCommandButton01(g,null,data_[0]+(data_[2]-180)/2,data_[1]+data_[3]-25-3,180,25f);

				if(chipModel_.level_<chipModel_.levelMax_){
					TextLayout.Draw(g,LT("レベルアップする"),data4_[0]+16,data4_[1],data4_[2]-16,data4_[3],AppData.COLOR_BLUE,0,33);
					int seb_ =4;
					// The button's price uses number style 9 instead of 4 when the player's money
					// is below GetLevelUpPrice.
					if(apdat_.GetMoney()<chipModel_.GetLevelUpPrice()){
						seb_=9;
					}
					num_w_=apdat_.DrawNumImage(g,seb_,string.Empty,(long)chipModel_.GetLevelUpPrice(),string.Empty,data4_[0]+data4_[2]-12,data4_[1]+8,0,4);
					apdat_.resCom_.seb[92].DrawFrame(g,num_w_-18,data4_[1]+8-1,apdat_.resCom_.img,0,-1);
				}else{
					TextLayout.Draw(g,LT("最大レベルです"),data4_[0],data4_[1],data4_[2],data4_[3],AppData.COLOR_RED,0,34);
				}
				// Page 0 makes only the button touchable, and only below the max level. Page 1
				// registers the back touch instead.
				if(page_==0){
					if(chipModel_.level_<chipModel_.levelMax_){
						GameView.AddTouch(g,35,data4_[0],data4_[1],data4_[2],data4_[3],131072);
					}
				}else{
					GameView.AddTouch(2);
				}

				//左右移動
				if(ary1_!=null && ary1_.Size()>1 && page_==0){
					int tmpX1_=(VIEW_W-WND_W)/2+50;
					int tmpX2_=(VIEW_W-WND_W)/2+WND_W-50;
					GameView.AddTouch(g,34,
						tmpX1_-loopCounter_%20/5,VIEW_H/2,apdat_.resInterface_.seb[7],0,16,
						TouchOption.Create(4).Margin(20,20,20,20));
					GameView.AddTouch(g,34,
						tmpX2_+loopCounter_%20/5,VIEW_H/2,apdat_.resInterface_.seb[7],1,18,
						TouchOption.Create(4).Margin(20,20,20,20));
				}

			}else if(type_==TYPE_GET_ITEM){
				if(debug_){
					g.SetRenderMode(1,128,127);
					g.SetColor(AppData.COLOR_WHITE);
					g.FillRect(0,0,VIEW_W,VIEW_H);
					g.SetRenderMode(0,255,0);
				}

				int v_=GetAnimationFrame(frame_,10,0);
				int anim_ =GetAnimationFrame(frame_,10,0);
				// Item-get popup for itemData_[value1_], with the count taken from value2_. Fading
				// and caption reveal both follow GetAnimationFrame(frame_,10,0).
				var itemData_=apdat_.itemData_[value1_];

				int w_=178,h_=112;
				int x_=(VIEW_W-w_)/2;
				int y_=(VIEW_H-h_)/2+Graph.Easing(-10,0,10,v_,80);

				// The box is drawn under render mode 1 from a starting weight of 64 up to alpha_.
				// The mode stays on through the caption text and is reset only after the clip is
				// popped.
				int alpha_=Graph.Easing(64,255,10,v_,80);
				g.SetRenderMode(1,alpha_,255-alpha_);
				int[] data_=apdat_.DrawGradationBox(g,x_,y_,w_,h_,
					Graphics.GetColorOfRGB(0,166,66),
					AppData.COLOR_WHITE,
					Graphics.GetColorOfRGB(172,255,206),
					Graphics.GetColorOfRGB(55,255,135),0f);

				g.SetColor(139,235,99);
				g.FillRect(data_[0]+2,data_[1]+14,data_[2]-4,16);

				TextLayout.Draw(g,itemData_.name_,data_[0]+2,data_[1]+14,data_[2]-4,16,AppData.COLOR_BLACK,0,34);
				//枠
				apdat_.DrawTitleBar01(g,data_[0]+data_[2]/2,data_[1]-16,null);
				apdat_.resCom_.seb[88].DrawFrame(g,data_[0]+data_[2]/2,data_[1]-16-1,apdat_.resCom_.img,1,-1);
				//アイテムデータ
				itemData_.Draw(g,(int)(data_[0]+70),(int)(data_[1]+32));
				//横の矢印
				if(!itemData_.Check(134217728)){
					var arrow_frame_=anim_%apdat_.resCom_.seb[41].GetMaxFrame();
					apdat_.DrawSebScale2(g,data_[0]+18,data_[1]+66,apdat_.resCom_.seb[41],arrow_frame_,100,null,null);
					apdat_.DrawSebScale2(g,data_[0]+data_[2]-18,data_[1]+66,apdat_.resCom_.seb[42],arrow_frame_,100,null,null);
				}else{
					var arrow_frame_=anim_%apdat_.resCom_.seb[43].GetMaxFrame();
					apdat_.DrawSebScale2(g,data_[0]+18,data_[1]+66,apdat_.resCom_.seb[43],arrow_frame_,100,null,null);
					apdat_.DrawSebScale2(g,data_[0]+data_[2]-18,data_[1]+66,apdat_.resCom_.seb[44],arrow_frame_,100,null,null);
				}

				int[] data2_ =apdat_.DrawBoxCaption2(g,data_[0]+6,data_[1]+70,data_[2]-12,36,Graphics.GetColorOfRGB(0,88,35),AppData.COLOR_WHITE);
				// The clip height grows from 0 to the caption's height, uncovering the count text
				// from the top down.
				int captionY_=Graph.Easing(0,data2_[3],10,anim_,0);
				g.ClipRect(data2_[0],data2_[1],data2_[2],captionY_,true);

				string title_=StringUtil.Replace(LT("<0>個手に入れました!!"),JString.ValueOf(value2_));
				TextLayout.Draw(g,title_,data2_[0],data2_[1],data2_[2],data2_[3],AppData.COLOR_BLACK,0,34);

				g.PopClip();

				g.SetRenderMode(0,255,0);
				// From frame_ 20, the confirmation marker is drawn and the back touch is
				// registered.
				if(frame_>=20){
					apdat_.resCom_.seb[8].Draw(g,data2_[0]+data2_[2]-10,data2_[1]+data2_[3]-5,apdat_.resCom_.img,-1);
					surface.GameView.AddTouch(2);
				}
			}else{
				// Any type_ not handled above is drawn by _draw9.
				_draw9(g);
			}
		}
	}
}
