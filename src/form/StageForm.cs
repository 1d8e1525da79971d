/*
 * Sets up and runs a stage battle screen. Init sizes the view, copies the battle residents into a
 * new battle list, builds the stage map for target_, places and primes each living resident, then
 * sets the camera, touch values and an offscreen for the game screen. state_ holds one of the
 * STATE_ values. scale_ is a percentage that shrinks or widens the visible game area.
 * SetTouchValue routes touch values by the high 16 bits of their type.
 */
using game;
using kairo.unity.graphics;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using java.util;

namespace form
{
public partial class StageForm : MyFormBase
{
	private AppData apdat_;
	private Canvas canvas_;
	private FormManager formMan_;
	public int menuCommand_ = -1;
	public const int STATE_MAIN = 0;
	public const int STATE_FEED_IN = 1;
	public const int STATE_FEED_OUT = 2;
	public const int STATE_CONTINUE = 3;
	public const int STATE_FEED_IN_WAIT = 4;
	public const int STATE_STAGE_CHANGE_WAIT = 5;
	public const int STATE_HENSHIN = 6;
	public const int STATE_GATTAI_WAZA = 7;
	public const int STATE_GATTAI_FINISH = 8;
	public const int STATE_KYODAIKA_EFFECT = 9;
	public const int STATE_COMBO_ROULETTE = 10;
	public const int STATE_COMBO = 11;
	public const int STATE_BOSS_DEATH = 12;
	public const int STATE_HAZIMETE_HENSHIN = 13;
	public const int STATE_KYODAI_BOSS_DEATH = 14;
	public int state_;
	public int oldState_;
	private SubForm dialog_;
	private int frame_;
	public const int FEED_IN_OUT_FRAME = 30;
	public int camX_;
	public int camY_;
	private int qCamX_;
	private int qCamY_;
	public const int SCR_EVENT = 0;
	public const int SCR_WAIT = 1;
	public const int SCR_SCENE = 2;
	public const int SCR_SPECIAL = 3;
	public Vector script_;
	public bool sceneMode_;
	public int select_;
	public int select2_;
	public int select3_;
	private int errFunc_;
	private int errLine_;
	public int result_;
	public int pinchScaleValue_;
	public const int PINCH_SACLE_PADDING = 40;

	public Vector effects_ = new Vector();

	private int dragSideIndex_ = -1;
	private int dragSideStartX_;
	private int dragSideX_;
	internal int touchDragRewardCount_;
	public int dragX_;
	public int dragY_;
	public int scale_ = 100;
	public int oldViewW_ = -1;
	private static Image imgGameOffScreen_;
	private static Graphics graGameOffScreen_;
	public bool touchSkip_;
	public bool touchCursorRevision_;
	/// <summary>
	/// Rows 0 to 5 follow the labels inside; each row holds two RGB colors.
	/// </summary>
	internal int[][] COLOR = new int[][]{new int[]{
		// 0(白色)
		Graphics.GetColorOfRGB(249,249,249), Graphics.GetColorOfRGB(206,206,206)
	}, new int[]{
		// 1(黄色)
		Graphics.GetColorOfRGB(255,246,84), Graphics.GetColorOfRGB(231,217,162)
	}, new int[]{
		// 2(水色)
		Graphics.GetColorOfRGB(92,206,255), Graphics.GetColorOfRGB(90,175,206)
	}, new int[]{
		// 3(紅色)
		Graphics.GetColorOfRGB(252,141,112), Graphics.GetColorOfRGB(224,176,165)
	}, new int[]{
		// 4(緑)
		Graphics.GetColorOfRGB(27,255,122), Graphics.GetColorOfRGB(39,199,101)
	}, new int[]{
		// 5(DIE文字)
		Graphics.GetColorOfRGB(120,120,120), Graphics.GetColorOfRGB(162,162,162)
    }};
	public const int DLGID_TESTLIMIT = 100;
	public const int DLGID_STAGE_CLEAR = 101;
	public int loopCounter_;
	public int finishStageWait_;
	public const int STAGE_WAIT_FRAME = 10;
	public game.Human target_;
	public bool escape_;
	public int touchCnt_;
	public int touchWait_;
	public const int TOUCH_WEAIT_NORMAL = 4;
	public const int TOUCH_WEAIT_AUTO = 5;
	public bool clearMap_;
	public Vector<ComboRoulette> comboRoulette_;
	public Vector<ComboRoulette> comboSelect_;
	public int comboFrame_;
	public int comboWaitFrame_;
	public StageHuman sh_henshin_;
	private Offscreen offGameScreen_;
	private bool resetOffscreen_;
	internal long lastKeyTime_;
	internal long diffKeyTime_;
	public static int not_capture_width_;
	/// <summary>ゲーム画面の描画範囲</summary>
	public static int VIEW_X, VIEW_Y, VIEW_W, VIEW_H;
	/// <summary>ステージの幅</summary>
	public static int STAGE_W;
	/// <summary>コンボルーレットのパネル</summary>
	public const int PANEL_W = 32;
	public const int PANEL_H = 36;
	public const int PANEL_TOP = 90;
	/// <summary>この FPS に足りない時は更新回数を増やす</summary>
	private const int BOOST_FPS = 30;
	/// <summary>状態ごとのソフトキー（AppData.softLabels_ の番号 左, 右）</summary>
	private static readonly int[][] softLabels_ = new int[][] {
		new int[2], new int[2], new int[2], new int[2], new int[2],
		new int[2], new int[2], new int[2], new int[2], new int[2],
		new int[2], new int[2], new int[2], new int[2], new int[2]
	};
	
	//ゲージの位置を右寄せにした時に表示場所
	public int gattaiwazaGaugeRight_ = 0;
	//拡大状態解除の表示
	public int gattaiwazaGaugeMiddle_ = 0;
	//サイドバーの幅
	private const int SIDEBAR_W = 70;
	
	//スキルゲージ参照フレーム
	private const int FRAME_AKI		= 0; 
	private const int FRAME_DEATH		= 1; 
	private const int FRAME_NORMAL 	= 2; 
	private const int FRAME_GAUGE_FULL= 3; 
	private const int FRAME_SKILL_GAUGE= 4; 
	private const int FRAME_DEATH2	= 5;
	private const int FRAME_GAUGE_FULL2= 6;
	/// <summary>
	/// Set to 1 while button 52 is held and back to 0 on release, in OnTouchEvent.
	/// </summary>
	private int _keyPressCount = 0;

	private long nextTime_;
	private int fpsCount_;
	private int skipFps_;
	private int fpsAveFocus_;
	private bool frameSkip_;
	private int aveFps_;
	private int skipCount_;
	private int frameSkipCount_;
	private int[] getScaleRange_tmp = new int[2];
	private int[] fpsAve_ = new int[5];
	private int[] frameSkipList_ = new int[]{1};

	public StageForm() : base(7)
	{
		apdat_ = AppData.GetInstance();
		canvas_ = Canvas.GetInstance();
		formMan_ = FormManager.GetInstance();
	}

	/// <summary>
	/// Right after construction, state_ and both error markers are 0, giving "StageForm:0,0,0".
	/// </summary>
	public override string ToString()
	{
		return "StageForm:" + state_ + "," + errFunc_ + "," + errLine_;
	}

	public override bool Init()
	{
		base.Init();
		STAGE_W = view_.GetGameWidth();
		VIEW_W = view_.GetGameWidth();
		VIEW_H = view_.GetGameHeight();
		// Only the height is capped at 240, so STAGE_W and VIEW_W keep the full game width.
		if (VIEW_H > 240) VIEW_H = 240;

		oldViewW_ = VIEW_W;

		canvas_.DecideKeyState();

		// Sets scale_ to 100, the value of DLGID_TESTLIMIT, so GetGameWidth and GetGameHeight
		// start unscaled.
		scale_ = DLGID_TESTLIMIT;
		pinchScaleValue_ = 120;
		ChangeState(STATE_FEED_IN);

		AppData.Random4battle_init();
		apdat_.battleHumans_ = new Vector<StageHuman>();
		// battleHumans_ starts with the same residents in the same order as battleResidents_.
		for (int i = 0; i < apdat_.battleResidents_.Size(); i++){
			StageHuman sh = apdat_.battleResidents_.ElementAt(i);
			apdat_.battleHumans_.AddElement(sh);
		}

		// If the stage type is not 1 and there is no target, 30*99*2 = 5940 is passed to
		// AddSecond. Init then returns the result of Pop without building a map.
		if (apdat_.currentStage_.type_ != 1 && target_ == null){
			apdat_.currentStage_.AddSecond(30 * 99 * 2);
			return base.Pop();
		}
		
		// The map is built for target_, then loaded, then set up, before any resident is placed on
		// it.
		apdat_.stageMap_ = new StageMap(target_);
		apdat_.stageMap_.LoadMap();
		apdat_.stageMap_.Setup();
		
		for (int i = 0; i < apdat_.battleResidents_.Size(); ++i){
			StageHuman resident = apdat_.battleResidents_.ElementAt(i);
			// Residents with no HP switch to state 6 and skip placement and battle setup.
			if (resident.GetHp() <= 0){
				resident.ChangeState(6);
				continue;
			}
			float[] pos = StageMap.GetResidentPos(i, apdat_.battleResidents_.Size());
			if (apdat_.stageMap_.kyodaika_){
				int sideBarLeft = GetSideBarLeft();
				int sideBarTop = GetBottomBarTop();
				// On a kyodaika map the position comes from the side bar and bottom bar edges. The
				// scale is halved, so a scale of 100 becomes 50.
				pos = apdat_.stageMap_.GetResidentPosKyodaika(sideBarLeft, sideBarTop, i, apdat_.battleResidents_.Size());
				resident.overwriteScale_ = resident.GetScale()*50/DLGID_TESTLIMIT;
			}
			resident.x_= pos[0];
			resident.y_= pos[1];
			resident.InitBattle();
			resident.InitSkill();
			// Queues state 2, a wait of 20 frames, then state 2 again, and sets flag bit 1024.
			resident.AddCommandState(resident.script_, 2);
			resident.AddCommandWait(resident.script_, STAGE_WAIT_FRAME * 2, false);
			resident.AddCommandState(resident.script_, 2);
			resident.flag_ = BitUtil.On(resident.flag_, 1024);
		}
		
		InitRobot();
		InitOffscreen();
		script_ = new Vector();
		
		// STAGE_W equals VIEW_W here, so GetCameraLeft gives 0 and the upper bound STAGE_W -
		// VIEW_W is also 0.
		camX_ = AppData.Clamp(-(VIEW_W / 2), GetCameraLeft(), STAGE_W - VIEW_W);
		camY_ = 0;

		// 393216 is 0x60000, which this class does not handle, so the stored value goes on to the
		// base SetTouchValue.
		SetTouchValue(393216, GetTouchValue(393216, 0));

		finishStageWait_ = STAGE_WAIT_FRAME;

		// StaticRender clears resetOffscreen_, which is set to true just below.
		offGameScreen_ = Offscreen.CreateOffscreen(RenderGameScreen, StaticRender, GameScreenLayout,0,1);
		resetOffscreen_ = true;

		// Taken while scale_ is 100, so it equals the unscaled game width.
		not_capture_width_ = GetGameWidth();
		return true;
	}
	
	public void GameScreenLayout(out int width, out int height, out Image.Format format, out Image.Filter filterMode)
	{
		// This equals GetGameWidth at scale_ 60, plus one pixel. For example, a width of 480 gives
		// 800 + 1 = 801, so the image covers the widest view down to 60 percent.
		width = view_.GetGameWidth() * 100 / 60 + 1;
		height = view_.GetGameHeight() * 100 / 60 + 1;
		format = Image.Format.NORMAL_PRIORITY;
		filterMode = Image.Filter.FILTER_NEAREST;
	}

	/// <returns>拡大率を反映したゲーム画面の幅</returns>
	public int GetGameWidth()
	{
		// Uses integer division, so a larger scale gives a narrower area. For example, 480 at
		// scale_ 120 gives 400.
		return view_.GetGameWidth() * 100 / scale_;
	}

	/// <returns>拡大率を反映したゲーム画面の高さ</returns>
	public int GetGameHeight()
	{
		return view_.GetGameHeight() * 100 / scale_;
	}

	/// <returns>ステージを描く上端</returns>
	public static int GetDrawTop()
	{
		return VIEW_Y;
	}

	/// <returns>カメラの左端（ステージが画面の中央に来る位置）</returns>
	public int GetCameraLeft()
	{
		// -(a - b) / 2 becomes (b - a) / 2 after truncation. For example, a game width of 480 and
		// STAGE_W 600 give 60.
		return -(view_.GetGameWidth() - STAGE_W) / 2;
	}

	public int GetCameraTop()
	{
		return 0;
	}

	public void SetCameraPosition(int x, int y)
	{
		// The X value is kept between the centering position and the right edge of the stage. The
		// offscreen is then marked for redraw because the view moved.
		camX_ = AppData.Clamp(x, GetCameraLeft(), STAGE_W - VIEW_W);
		camY_ = y;
		ResetOffscreen();
	}

	/// <returns>バトルが始まっている（一度タッチした）なら true</returns>
	public bool IsStart()
	{
		return touchCnt_ > 0;
	}

	public void IncrementTouchCount()
	{
		IncrementTouchCount(true);
	}

	/// <param name="wait">次の攻撃まで待たせる</param>
	public void IncrementTouchCount(bool wait)
	{
		// Stops counting at int.MaxValue so the count cannot wrap to a negative number and make
		// IsStart false.
		if (touchCnt_ < int.MaxValue) {
			touchCnt_++;
		}
		if (wait) {
			// When wait is true, the next attack is held for 4 frames.
			touchWait_ = TOUCH_WEAIT_NORMAL;
		}
	}

	public override void SetTouchValue(int type, int value)
	{
		// Keeps only the high 16 bits, so 0x20005 becomes 0x20000 = 131072 and goes to select_.
		// The base method also receives this masked type.
		type = (int)((long)type & 0xFFFF0000L);
		if (type == 131072) {
			select_ = value;
		} else if (type == 851968) {
			menuCommand_ = value;
		} else if (type == 0x110000) {
			apdat_.save_.ints[29] = value;
		} else {
			base.SetTouchValue(type, value);
		}
	}

	/// <summary>
	/// 攻撃ボタン(52)を押している間は押下フレームを数える（長押しで隊員が休んで回復する）
	/// </summary>
	public override bool OnTouchEvent(kairo.unity.surface.TouchEvent e)
	{
		// Only button 52 changes the press count, and every event returns true.
		if (e.component.id == 52) {
			if (e.type == kairo.unity.surface.TouchEvent.DOWN) {
				_keyPressCount = 1;
			} else if (e.type == kairo.unity.surface.TouchEvent.RELEASE) {
				_keyPressCount = 0;
			}
		}
		return true;
	}

	/// <returns>攻撃ボタンを受け付けるなら true</returns>
	public bool IsAttackOK()
	{
		// Attacks are allowed only in STATE_MAIN, with an enemy arrived, at least one living
		// resident and no skill in progress.
		return state_ == STATE_MAIN && apdat_.stageMap_.IsArriveEnemy()
			&& apdat_.stageMap_.GetAliveResidentList().Size() > 0 && !apdat_.stageMap_.IsSkill();
	}

	/// <returns>戦える隊員がいなくなったら true</returns>
	public bool IsLose()
	{
		return apdat_.stageMap_.GetAliveResidentList().Size() == 0;
	}

	/// <returns>キャラのタッチ判定の幅（GetBoundingRect と同じ大きさ）</returns>
	public int GetHitHumanW(StageHuman human)
	{
		// The hit box is 60 pixels scaled by GetScale(true), so a scale of 150 gives 90.
		return 60 * human.GetScale(true) / 100;
	}

	public int GetHitHumanH(StageHuman human)
	{
		return 60 * human.GetScale(true) / 100;
	}

	public bool StaticRender(Graphics g, Offscreen offscreen)
	{
		// Marks the offscreen as drawn. ResetOffscreen requests a redraw again later.
		resetOffscreen_ = false;
		return true;
	}
}
}
