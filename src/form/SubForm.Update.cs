/*
 * Runs one frame of SubForm. After the base update, it returns early while a balance fetch or a
 * resume thread is pending. Otherwise it sizes the view, picks the background music from the form
 * type and stores the chosen track index in save slot ints[9] before playing it. It then handles a
 * pending thread or wait countdown, input cleanup, the notes sub-form and queued jingles. Last, it
 * runs the app update and Update1 one or more times.
 */
using game;
using kairo.common.cfg;
using kairo.unity.form;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using system.form;
using UnityEngine;


namespace form
{
	public partial class SubForm : MyFormBase
	{
		public override bool Update()
		{
            base.Update();

			if (TapjoyForm.AcquireBalance())
			{
				return true;
			}

            if (apdat_.resumeThread_ != null)
            {
                return true;
            }

            if (kairo.common.cfg.Config.DEBUG_CMD_DEV && canvas_.CheckKeyPulse(1))
            {
                return formMan_.Push(new DebugForm());
            }
			
			VIEW_W = WND_W;
			VIEW_H = view_.GetGameHeight();
			VIEW_X = (view_.GetGameWidth() - VIEW_W) / 2;
			VIEW_Y = 0;
				
			// Every form is redrawn here only when column 3 of this type's config row is below 1.
			if(configData_[type_][3]<1)formMan_.DrawAllForms();
		   	
			// If any form in the manager reports id 0, all BGM selection and playback below is
			// skipped for this frame.
			bool jbgm = false;
			for(int i=0;i<formMan_.GetFormsNum();i++){
				FormBase form = formMan_.GetForm(i);
				if(form.GetId()==0){
					jbgm = true;	
					break;
				}
			}			
		   	// BGM
		   	if(apdat_.save_==null){	// タイトル
		   		apdat_.PlayBgm(12);
			}else{
		   	if(jbgm==false){
		   		if(type_==TYPE_ZIGYOU_BAISYUU || type_==TYPE_ZIGYOU_SKILL_LIST2 || type_==TYPE_ZIGYOU_SKILL_USE || type_==TYPE_ZIGYOU_BAISYUU_START || type_==TYPE_ZIGYOU_BAISYUU_WIN || type_==TYPE_ZIGYOU_BAISYUU_LOSE){
		   			// For this group, a stored 1 is kept. A stored 0 turns into 1 once sound[0]
		   			// reports state 3. Any other value turns off looping on sound[0] and resets to
		   			// 0. For example, 5 becomes 0, then 1 after the track ends.
		   			int now = apdat_.save_.ints[9];
		   			if(now==1){	// bgm0316ビル作戦からの切り替え
		   			}else if(now==0){
						bool flag = apdat_.resSound_.sound[0].GetState() ==3 ;
						if(flag){		// 終了している場合
							apdat_.save_.ints[9] = 1;	// ビル作戦
						}		   				
		   			}else{
		   				apdat_.resSound_.sound[0].SetLoop(0);
			   			apdat_.save_.ints[9] = 0;	// そのまま１度だけ再生
		   			}
		   		}else if(type_==TYPE_KICHI){
					apdat_.save_.ints[9] = 12;	// ゲームオーバー画面
		   		}else if(type_==TYPE_HAKASE_MENU){
					apdat_.save_.ints[9] = 8;	// 開発ＢＧＭ
		   		}else if(type_==TYPE_GATYA_TOP){
					apdat_.save_.ints[9] = 5;	// メダル交換
		   		}else{		   		
		   			// The 0 check comes before every type test, so a track waiting to end wins.
		   			// Empty branches keep the stored track.
		   			int now = apdat_.save_.ints[9];
		   			if(now==0){
						bool flag = apdat_.resSound_.sound[0].GetState() ==3 ;
						if(flag){		// 終了している場合
							apdat_.save_.ints[9] = 1;	// ビル作戦
						}
		   			}else if(type_==TYPE_TALK){		// SoundPlayerForm
			   		}else if(type_==TYPE_SOUBI_KYOUKA_LIST || type_==TYPE_SOUBI_KYOUKA || type_==TYPE_SOUBI_LEVEL_UP){	// メッセージ0、レア、装備レベルアップ
			   		}else if(type_==TYPE_SOUBI_KAIHATSU || type_==TYPE_SOUBI_KAIHATSU2 || type_==TYPE_SOUBI_KAIHATSU4 || type_==TYPE_SOUBI_KAIHATSU5 || type_==TYPE_GET_SOUBI){	// 開発入り口、詳しく、装備できない
						apdat_.save_.ints[9] = 8;	// 開発画面
			   		}else if(type_==TYPE_SOUBI_KAIHATSU3){	// 開発入り口　手順
						apdat_.save_.ints[9] = 16;	// サラリーマン
			   		}else if(type_==TYPE_KICHI_SOUBI || type_==TYPE_KICHI_SOUBI_LIST || type_==TYPE_KICHI_SOUBI_KYOUKA || type_==TYPE_KICHI_SOUBI_KYOUKA_LIST){
			   		}else if(type_==TYPE_PATROL1 || type_==TYPE_PATROL_STAGE_LIST || type_==TYPE_PATROL_CONFIRM || type_==TYPE_PATROL_RESIDENT_LIST || type_==TYPE_PATROL_FINISH){	// パトロール
			   		}else if(type_==TYPE_KAIZOU_LIST){	// 改造リスト
						apdat_.save_.ints[9] = 8;	// 開発BGM
			   		}else if(type_==TYPE_KAIZOU_MAIN){	// 改造本体
						apdat_.save_.ints[9] = 16;	// サラリーマンBGM
			   		}else if(type_==TYPE_SOUBI_LIST || type_==TYPE_SOUBI_LIST3 || type_==TYPE_ROBOT_LIST || type_==TYPE_SOUBI_LIST_SUTERU){	// 装備捨てる
			   		}else if(type_==TYPE_STAGE_CLEAR_BONUS){	// ボス後ボーナス
						apdat_.save_.ints[9] = 12;	// ゲームオーバー
			   		}else if(type_==TYPE_NET_RANKING){	// ナビ君
			   		}else if(apdat_.currentStage_!=null){		// 戦闘中
						// No boss gives 10. Otherwise bit 8192 in the boss's last stage entry
						// picks 3, else 2.
						Human enemyBoss = apdat_.scene_.GetCenterMap().ExistBoss();
						if(enemyBoss==null){	// （タイムアタック）ボスなしの場合
							apdat_.save_.ints[9] = 10;
						}else{
							StageHuman stageBoss = enemyBoss.stageEnemies_.LastElement();
							if(BitUtil.Check(stageBoss.flag_, 8192)){
								apdat_.save_.ints[9] = 3;	// 収集ボス戦BGM
							}else{
								apdat_.save_.ints[9] = 2;	// ボス戦BGM
							}
						}
					}
		   		}
			    // The stored index is replayed on every frame that reaches here.
			    apdat_.PlayBgm(apdat_.save_.ints[9]);
		   	}
		   }

			// While th_ is set, the form only sets soft labels and draws, with no game update.
			if(th_!=null){
				SetSoftLabel(AppData.softLabels_[ 0 ], AppData.softLabels_[ 0 ], null, null);
				formMan_.DrawAllForms();
				return true;
			}			
			// This runs before the wait countdown, so it also advances on frames that return
			// during the wait.
			apdat_.Update(0);
			FormManager fm = FormManager.GetInstance();
			untilActiveHide_ = false;

			// wait_ drops by one per frame. The frame on which it reaches 0 goes on to normal
			// processing.
			if(wait_>0){
				formMan_.DrawAllForms();
				wait_--;
				if(wait_>0)return true;
			}
			int count = 0;
			if(canvas_.CheckKeyState( 131072 )) count++;
			if(canvas_.CheckKeyState( 524288 )) count++;
			if(canvas_.CheckKeyState( 65536 )) count++;
			if(canvas_.CheckKeyState( 262144 )) count++;
			if(count > 1){
				// ２方向押しの対策
				canvas_.ClearKeyBuffer();
			}
			
			// The notes array gives two strings for MakeNotes and, at index 2, the value for
			// notes_. arg1_ records this form's type.
			if(GetNotes()!=null && canvas_.CheckKeyPulse(2048)){
				object[] notes = GetNotes();
				SubForm subForm = MakeNotes((string)notes[0], (string)notes[1]);
				subForm.notes_ = notes[2];	// 囮ノーツ用のフォーム配列
				subForm.arg1_ = type_;
				return base.Push(subForm);	
			}
			
			// The modulo wraps the counter to 0 instead of letting it reach int.MaxValue.
			loopCounter_ = (loopCounter_+1)%int.MaxValue;
			if(jingle_!=-1){
				apdat_.PlayJingle(jingle_);
			}
			// Clearing jingle_ makes a queued jingle play only once.
			jingle_ = -1;
			apdat_.resCom_.seb[0].Frame();
			apdat_.resCom_.seb[1].Frame();

			// nn is the number of update passes per frame: 2 when ints[11] is 1, otherwise 1. With
			// DEBUG_FAST, holding key 16 alone gives 20 passes, and holding key 32 gives 8.
			int nn=1;
			if(apdat_.save_!=null && apdat_.save_.ints[11]==1)nn=2;
			if(kairo.common.cfg.Config.DEBUG_FAST){
				if(canvas_.CheckKeyState(16)){
					nn=20;
					if(canvas_.CheckKeyState(32))nn*=20;
				}
				if(canvas_.CheckKeyState(32)){
					nn=4;
					if(canvas_.CheckKeyState(32))nn*=2;
				}
			}

			apdat_.ResetCheckTermScript();
			
			// Pass 0 always runs. Later passes run only while Active() stays true.
			for(int j=0;j<nn;j++){
				if(j==0 || Active()){
					apdat_.Update(j);
					Update1();
				}
			}
			return true;
		}
	}
}
