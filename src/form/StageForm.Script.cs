using kairo.common.cfg;
using kairo.unity.ad;
using kairo.unity.form;
using kairo.unity.ui;
using UnityEngine;
using main;
using java.lang;
using Canvas = kairo.unity.ui.Canvas;

namespace form
{
public partial class StageForm
	: MyFormBase
{

//-----------------------------------------------------------------------------
//  コントローラ

	public void ResetOffscreen()
	{
		qCamX_ = qCamY_ = int.MaxValue;
		resetOffscreen_ = true;
	}

	public void InitOffscreen()
	{
		ResetOffscreen();
	}

	// FPS計測をやり直す（セーブなど重い処理の後）
	public void InitFpsBoost()
	{
		nextTime_ = 0;
		fpsCount_ = 0;
		fpsAveFocus_ = 0;
		for( int i = 0 ; i < fpsAve_.Length ; i++ )
			fpsAve_[i] = 0;
	}

	// 1秒ごとにFPSを測り、BOOST_FPS に足りない分だけ2回更新するフレームを作る
	public void CheckFpsBoost()
	{
		long t = JSystem.CurrentTimeMillis();
		if( nextTime_ == 0 )
		{
			nextTime_ = t + 1000;
			return;
		}
		fpsCount_++;
		if( t < nextTime_ )
			return;
		nextTime_ = t + 1000;
		fpsAve_[fpsAveFocus_] = fpsCount_;
		fpsAveFocus_ = (fpsAveFocus_ + 1) % fpsAve_.Length;
		fpsCount_ = 0;
		int sum = 0, num = 0;
		for( int i = 0 ; i < fpsAve_.Length ; i++ )
		{
			if( fpsAve_[i] > 0 )
			{
				sum += fpsAve_[i];
				num++;
			}
		}
		aveFps_ = sum / num;
		skipFps_ = AppData.Clamp( BOOST_FPS - aveFps_, 0, aveFps_ );
		frameSkip_ = (skipFps_ > 0);
		frameSkipList_ = new int[aveFps_];
		for( int i = 0 ; i < aveFps_ ; i++ )
			frameSkipList_[i] = ((i + 1) * skipFps_ / aveFps_ != i * skipFps_ / aveFps_) ? 2 : 1;
		frameSkipCount_ = 0;
	}

//-----------------------------------------------------------------------------
//  スクリプトコントロール

	public int[] GetFirstScript()
	{
		if( script_.Size() == 0 )
			return null;
		return (int[])script_.FirstElement();
	}

	public void ClearScript()
	{
		script_.RemoveAllElements();
	}

	public void AddCommandWait( int wait )
	{
		int[] script = new int[2];
		script[0] = 1;
		script[1] = wait;
		script_.AddElement( script );
	}

	public void AddCommandEvent( int evtId )
	{
		int[] script = new int[2];
		script[0] = 0;
		script[1] = evtId;
		script_.AddElement( script );
	}

	public void AddCommandScene( int on )
	{
		int[] script = new int[2];
		script[0] = 2;
		script[1] = on;
		script_.AddElement( script );
	}

	public void AddCommandSpecial( int[] arg )
	{
		if( arg == null )
			arg = new int[0];
		int[] script = new int[arg.Length + 1];
		script[0] = 3;
		if( arg.Length > 0 )
			JSystem.Arraycopy( arg, 0, script, 1, arg.Length );
		script_.AddElement( script );
	}

	public void Script()
	{
		while( script_.Size() > 0 )
		{
			int[] script = GetFirstScript();
			int cid = script[0];
			if( cid == 1 )
			{
				base.Push( SubForm.MakeWait( script[1] ) );
				script_.RemoveElementAt( 0 );
				break;
			}
			else if( cid == 0 )
			{
				apdat_.ExecEvent( script[1], apdat_.save_.strs[0], null );
				script_.RemoveElementAt( 0 );
				break;
			}
			else if( cid == 2 )
			{
				sceneMode_ = (script[1] == 1);
				script_.RemoveElementAt( 0 );
				continue;
			}
			else if( cid == 3 )
			{
			}
			break;
		}
	}

	public override bool Update()
	{
		base.Update();
		if( apdat_.resumeThread_ != null )
			return true;

		if( Config.DEBUG_CMD_DEV )
		{
			if( canvas_.CheckKeyPulse( 1 ) )
				return formMan_.Push( new DebugForm() );
		}

		if( dialog_ != null )
		{
			if( dialog_.dialogId_ == DLGID_TESTLIMIT )
			{
				Canvas.OpenBrowser( Config.URL_SITE );
				return formMan_.RemoveAllForms();
			}
		}

		loopCounter_ = (loopCounter_ + 1) % int.MaxValue;

		int updateNum = 1;

		// コンボ発動時中はスキップ率アップ ON/OFF
		if( apdat_.save_.ints[11] == 1 )
			updateNum = 2;
		if( updateNum == 1 )
		{
			CheckFpsBoost();
			frameSkipCount_ = (frameSkipCount_ + 1) % frameSkipList_.Length;
			updateNum = frameSkipList_[frameSkipCount_];

			// フレームスキップ ON/OFF
			if( apdat_.save_.ints[65] != 0 )
			{
				switch( state_ )
				{
				case 0:
					if( apdat_.stageMap_.IsSkill() )
						updateNum *= 2;
					break;
				case 1:
				case 2:
					updateNum *= 2;
					break;
				case 3:
					break;
				case 4:
					updateNum *= 2;
					break;
				case 5:
					updateNum *= 2;
					break;
				case 6:
					updateNum *= 2;
					break;
				case 7:
					break;
				case 8:
					updateNum *= 2;
					break;
				case 9:
					updateNum *= 2;
					break;
				case 10:
					break;
				case STATE_COMBO:
					break;
				case 12:
					updateNum *= 2;
					break;
				case 13:
					updateNum *= 2;
					break;
				case 14:
					updateNum *= 2;
					break;
				default:
					break;
				}
			}
		}

		if( Config.DEBUG_FAST && canvas_.CheckKeyState( 16 ) )
		{
			updateNum = 2 * 10;
			if( canvas_.CheckKeyState( 32 ) )
				updateNum *= 20;
		}
		if( Config.DEBUG_FAST && canvas_.CheckKeyState( 32 ) )
		{
			updateNum = 4;
			if( canvas_.CheckKeyState( 32 ) )
				updateNum *= 2;
		}
		if( Config.DEBUG_FAST && canvas_.CheckKeyState( 128 ) && (update_ % 20 != 0) )
			return true;

		bool touchSkip = touchSkip_;
		touchSkip_ = false;
		if( touchSkip )
			updateNum = 1;

		{
			for( int lp = 0 ; lp < updateNum ; lp ++ )
			{
				if( (lp == 0) || Active() )
					_update( lp, touchSkip );
			}
			// 累積計測時間更新
			system.friend.MyFriend mixi = system.friend.MyFriend.GetInstance();
			mixi.UpdatePlayTime();
		}

		apdat_.Update( 0 );
		return true;
	}
}

}
