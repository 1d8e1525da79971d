using UnityEngine;

using System.IO;
using System.Collections.Generic;

using java.util;
using kairo;
using kairo.unity.ui;
using kairo.unity.util;

using form;
using game;
using data;

#if UNITY_ANDROID
using TapjoyUnity;
#endif


namespace main
{
public partial class AppData : SaveRecorder {
	private static AppData instance_
		;
	private static kairo.unity.ui.Canvas canvas_;
	
	public const int APPLI_VERSION		= 214;
	public static readonly int[] APPLI_VERSION_RESOURCE = {32};
	public const int REGIST_WAIT		= 30;
	
	/* カラー */
	public static readonly int COLOR_SELECT			= Color(255, 210,   0);
	public static readonly int COLOR_BLACK			= Color(  0,   0,   0);	//黒
	public static readonly int COLOR_DARK_GRAY		= Color( 85,  85,  85);	//暗い灰色
	public static readonly int COLOR_GRAY			= Color(204, 204, 204);	//灰色
	public static readonly int COLOR_BLUE			= Color(  0,   0, 255);	//青
	public static readonly int COLOR_GREEN			= Color(  0, 102,   0);	//緑
	public static readonly int COLOR_DARK_BLUE		= Color(  0,   0, 153);	//暗い青
	public static readonly int COLOR_AQUA			= Color(  0, 204,   0);	//水色
	public static readonly int COLOR_DARK_GREEN		= Color(  0,  51,   0);	//暗い緑
	public static readonly int COLOR_RED			= Color(255,   0,   0);	//赤
	public static readonly int COLOR_WHITE			= Color(255, 255, 255);	//白
	public static readonly int COLOR_LIGHT_YELLOW	= Color(255, 255, 204);	//薄い黄色
	public static readonly int COLOR_BROWN			= Color(153, 102,   0);	//茶色
	public static readonly int COLOR_BTM_WHITE		= Color(248, 240, 224);	//下段白背景
	public static readonly int COLOR_EVENT_RECT		= Color(
			0, 0, 255, 164);					//イベント表示背景
	
	/* 暗闇（全面、フィールド、通路） */
	public const int NIGHT_ALPHA_OUTSIDE = 96;
	public const int NIGHT_ALPHA_ROOM = 160;
	public const int NIGHT_ALPHA_PASSAGE = 160;
	
	/* 定数 */

	public BootForm frmBoot_;
	public TitleForm frmTitle_;
	public GameForm frmGame_;
	public StageForm frmStage_;
	
	public const int FORMID_BOOT		= 0;
	public const int FORMID_TITLE		= 1;
	public const int FORMID_GAME		= 2;
	public const int FORMID_RANK		= 3;
	public const int FORMID_SUB			= 4;
	public const int FORMID_DEBUG		= 5;
	public const int FORMID_PRINT		= 6;
	public const int FORMID_STAGE		= 7;
	
	public const int RES_XLS		= 0;
	public const int RES_SOUND		= 1;
	public const int RES_TITLE		= 2;
	public const int RES_COM		= 3;
	public const int RES_EVENT		= 4;
	public const int RES_NUM		= 5;
	public const int RES_CHIP		= 6;
	public const int RES_GAME		= 7;
	public const int RES_MAP		= 8;
	public const int RES_FACE		= 9;
	public const int RES_BODY		= 10;
	public const int RES_FOOT		= 11;
	public const int RES_HAIR		= 12;
	public const int RES_HAND		= 13;
	public const int RES_ACCESSARY	= 14;
	public const int RES_EYE		= 15;
	public const int RES_MOUTH		= 16;
	public const int RES_INTERFACE	= 17;
	public const int RES_VEHICLE	= 18;
	public const int RES_STAGE_BG	= 19;
	public const int RES_BODY_BATTLE = 20;
	public const int RES_STAGE_OBJ	= 21;
	public const int RES_CHIP_BG    = 22;
	public const int RES_END		= 23;
	
	public int[] addrSC_ = new int[RES_END * 2];
	public static string[] strDatFileName_ = new string[RES_END] {
		"xls" + ".dat", "sound" + ".dat", "title" + ".dat", "com" + ".dat"
		, "event" + ".dat", "num" + ".dat", "chip" + ".dat", "game" + ".dat"
		, "map" + ".dat", "player" + ".dat"
		, string.Format("chara{0:D04}body{1}Geno.dat"		, Define.charaFormatVersion, APPLI_VERSION_RESOURCE[RES_BODY - RES_BODY])
		, string.Format("chara{0:D04}foot.dat"		, Define.charaFormatVersion)
		, string.Format("chara{0:D04}hair.dat"		, Define.charaFormatVersion)
		, string.Format("chara{0:D04}hand.dat"		, Define.charaFormatVersion)
		, string.Format("chara{0:D04}accessory.dat"	, Define.charaFormatVersion)
		, string.Format("chara{0:D04}eye.dat"		, Define.charaFormatVersion)
		, string.Format("chara{0:D04}mouth.dat"		, Define.charaFormatVersion)
		, "interface" + ResourceUtil.VERSION_RESOURCE[RES_INTERFACE - RES_INTERFACE] + ".dat"
		, "chara" + Define.charaFormatVersion + "vehicle" + ResourceUtil.VERSION_RESOURCE[RES_VEHICLE - RES_VEHICLE] + ".dat"
		, "stage" + ResourceUtil.VERSION_RESOURCE[RES_STAGE_BG - RES_STAGE_BG] + ".dat"
		, "chara" + Define.charaFormatVersion + "body_battle"
				+ ResourceUtil.VERSION_RESOURCE[RES_BODY_BATTLE - RES_BODY_BATTLE] + ".dat"
		, "stage_obj" + ResourceUtil.VERSION_RESOURCE[RES_STAGE_OBJ - RES_STAGE_OBJ] + ".dat"
		, "chip_bg" + ResourceUtil.VERSION_RESOURCE[RES_CHIP_BG - RES_CHIP_BG] + ".dat"
	};
	
	public static int[] dateFileHead_ = new int[] {
		9, 34, 52, 33, 22, 0, 0, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 4, 11, 1, 6, 1, 8, 1
	};
	
	public const int RS_SYSTEM				= 0;
	public const int RS_RESOURCE			= 1;
	
	public const int RSSYS_SYSSAVE			= 0;
	public const int RSSYS_SAVE1			= 1;
	public const int RSSYS_SYSSAVE_BACKUP	= 2;
	public const int RSSYS_SAVE_BACKUP		= 3;
	public const int RSSYS_SYSSAVE_MIRROR	= 4;
	public const int RSSYS_SAVE_MIRROR		= 5;
	
	public const int RSRES_XLS			= 0;
	public const int RSRES_SOUND		= 1;
	public const int RSRES_TITLE		= 2;
	public const int RSRES_COM			= 3;
	public const int RSRES_EVENT		= 4;
	public const int RSRES_NUM			= 5;
	public const int RSRES_CHIP			= 6;
	public const int RSRES_GAME			= 7;
	public const int RSRES_MAP			= 8;
	public const int RSRES_FACE			= 9;
	public const int RSRES_BODY			= 10;
	public const int RSRES_FOOT			= 11;
	public const int RSRES_HAIR			= 12;
	public const int RSRES_HAND			= 13;
	public const int RSRES_ACCESSARY	= 14;
	public const int RSRES_EYE			= 15;
	public const int RSRES_MOUTH		= 16;
	public const int RSRES_INTERFACE	= 17;
	public const int RSRES_VEHICLE		= 18;
	public const int RSRES_STAGE_BG		= 19;
	public const int RSRES_BODY_BATTLE	= 20;
	public const int RSRES_STAGE_OBJ	= 21;
	public const int RSRES_CHIP_BG		= 22;
	
	public static readonly string[][] RSFILENAMESS = { null, strDatFileName_ };
	
	public ResourceManager resStageBG_;
	public ResourceManager resVehicle_;
	public ResourceManager resBody_;
	public ResourceManager resFace_;
	public ResourceManager resFoot_;
	public ResourceManager resHair_;
	public ResourceManager resHand_;
	public ResourceManager resAccessary_;
	public ResourceManager resEye_;
	public ResourceManager resMouth_;
	public ResourceManager resBodyBattle_;
	public ResourceManager resChipBg_;
	
	
	public ResourceManager resInterface_;
	
	public const int RESINTERFACE_SEB_ICON_MENU00		=  0;
	public const int RESINTERFACE_SEB_BUTTON_BACK		=  1;
	public const int RESINTERFACE_SEB_BUTTONEFFECT		=  2;
	public const int RESINTERFACE_SEB_MARKER			=  3;
	public const int RESINTERFACE_SEB_WAKU_NUM			=  4;
	public const int RESINTERFACE_SEB_BUTTON00			=  6;
	public const int RESINTERFACE_SEB_SCROLL_ARROW		=  7;
	public const int RESINTERFACE_SEB_SCROLL_ARROW2		=  9;
	public const int RESINTERFACE_SEB_BUTTON03			= 10;
	public const int RESINTERFACE_SEB_SCROLL_ARROW3		= 11;
	public const int RESINTERFACE_SEB_BUTTON04			= 12;
	public const int RESINTERFACE_SEB_BUTTON05			= 13;
	public const int RESINTERFACE_SEB_BUTTON06			= 14;
	public const int RESINTERFACE_SEB_BUTTON07A			= 15;
	public const int RESINTERFACE_SEB_BUTTON07B			= 16;
	public const int RESINTERFACE_SEB_BUTTON08			= 17;
	public const int RESINTERFACE_SEB_BUTTON09			= 18;
	public const int RESINTERFACE_SEB_BUTTON10			= 19;
	public const int RESINTERFACE_SEB_BUTTON_KETTEI		= 20;
	public const int RESINTERFACE_SEB_BUTTON12			= 21;
	public const int RESINTERFACE_SEB_TITLE_BAR01		= 22;
	public const int RESINTERFACE_SEB_BUTTON13			= 23;
	public const int RESINTERFACE_SEB_BUTTON11			= 24;
	public const int RESINTERFACE_SEB_TITLE_BAR03		= 25;
	public const int RESINTERFACE_SEB_BUTTON14			= 27;
	public const int RESINTERFACE_SEB_BUTTON15			= 28;
	public const int RESINTERFACE_SEB_BUTTON16			= 29;
	public const int RESINTERFACE_SEB_STR_OK			= 30;
	public const int RESINTERFACE_SEB_ELEMENT_BACK		= 31;
	public const int RESINTERFACE_SEB_ICON_SHOP_MENU	= 32;
	public const int RESINTERFACE_SEB_KABEGAMI00		= 33;
	public const int RESINTERFACE_SEB_BUTTON02			= 34;
	public const int RESINTERFACE_SEB_BATTLE00			= 35;
	public const int RESINTERFACE_SEB_BATTLE01			= 36;
	public const int RESINTERFACE_SEB_BATTLE02			= 37;
	public const int RESINTERFACE_SEB_STR_HENKOU_DEKIMASEN=38;
	public const int RESINTERFACE_SEB_TALK				= 40;
	public const int RESINTERFACE_SEB_ICON_KICHI_MENU	= 42;
	public const int RESINTERFACE_SEB_WAKU_CHARA		= 44;
	public const int RESINTERFACE_SEB_ICON_MENU_GATYA	= 45;
	public const int RESINTERFACE_SEB_ICON_MENU_SOUBI	= 46;
	public const int RESINTERFACE_SEB_ICON_MENU_BATTLE	= 47;
	public const int RESINTERFACE_SEB_ICON_MENU_PATROL	= 48;
	public const int RESINTERFACE_SEB_WND_BACK00		= 50;
	public const int RESINTERFACE_SEB_WND_BACK01		= 51;
	public const int RESINTERFACE_SEB_STR_LEVEL_UP		= 52;
	public const int RESINTERFACE_SEB_SHOP0 			= 53;
	public const int RESINTERFACE_SEB_SHOP1 			= 54;
	public const int RESINTERFACE_SEB_SHOP2 			= 55;
	public const int RESINTERFACE_SEB_SHOP3 			= 56;
	public const int RESINTERFACE_SEB_BAR		 		= 61;
	public const int RESINTERFACE_SEB_BUTTON01			= 64;
	public const int RESINTERFACE_SEB_WND_BACK02		= 70;
	public const int RESINTERFACE_SEB_TITLE_BAR02		= 72;
	public const int RESINTERFACE_SEB_TOUCH_ARROW		= 78;
	public const int RESINTERFACE_SEB_FUKI_SHOP 		= 80;
	public const int RESINTERFACE_SEB_BUTTON_GATYA		= 81;
	public const int RESINTERFACE_SEB_BOX00 			= 95;
	public const int RESINTERFACE_SEB_STATUS_BAR		= 100;
	public const int RESINTERFACE_SEB_WINDOW00			= 101;
	public const int RESINTERFACE_SEB_WINDOW01			= 102;
	public const int RESINTERFACE_SEB_WAKU00			= 103;
	public const int RESINTERFACE_SEB_WAKU_RANKING		= 110;
	public const int RESINTERFACE_SEB_BLACK_ALPHA		= 116;
	public const int RESINTERFACE_SEB_WHITE_ALPHA		= 117;
	
	public const int RESINTERFACE_IMG_BACK00			= 10;
	public const int RESINTERFACE_IMG_BACK01			= 11;
	public const int RESINTERFACE_IMG_BACK02			= 12;
	public const int RESINTERFACE_IMG_BACK03			= 13;
	public const int RESINTERFACE_IMG_BACK04			= 14;
	public const int RESINTERFACE_IMG_BACK05			= 15;
	public const int RESINTERFACE_IMG_STATUS_BAR0		= 100;
	public const int RESINTERFACE_IMG_STATUS_BAR2		= 101;
	public const int RESINTERFACE_IMG_STATUS_BAR3		= 102;
	public const int RESINTERFACE_IMG_STATUS_BAR4		= 103;
	public const int RESINTERFACE_IMG_STATUS_BAR5		= 104;
	
	public ResourceManager resCom_;
	
	public const int RESCOM_SEB_FINGER_L				=  0;
	public const int RESCOM_SEB_FINGER_R				=  1;
	public const int RESCOM_SEB_FUKITAIL				=  7;
	public const int RESCOM_SEB_PUSH					=  8;
	public const int RESCOM_PUSH						=  8;
	public const int RESCOM_SEB_BARW					=  9;
	public const int RESCOM_SEB_STR_NYUUKYO_BOSYUU		= 10;
	public const int RESCOM_SEB_DESTRUCT				= 11;
	public const int RESCOM_SEB_AURA					= 12;
	public const int RESCOM_SEB_RANK_ARW				= 14;
	public const int RESCOM_SEB_SELECT					= 15;
	public const int RESCOM_SEB_BUILD_BASE				= 16;
	public const int RESCOM_SEB_GET						= 17;
	public const int RESCOM_SEB_GAUGE_WAZA				= 18;
	public const int RESCOM_SEB_GET2					= 19;
	public const int RESCOM_SEB_GRADE_KIGYOU			= 21;
	public const int RESCOM_SEB_MINI_ARW				= 22;
	public const int RESCOM_SEB_CHANGE					= 24;
	public const int RESCOM_SEB_ELEMENT					= 25;
	public const int RESCOM_SEB_STR_RARE				= 26;
	public const int RESCOM_SEB_GAUGE_EXP				= 27;
	public const int RESCOM_SEB_GAUGE_EXP_BACK			= 28;
	public const int RESCOM_SEB_EFFECT_STAR				= 29;
	public const int RESCOM_SEB_GRADE					= 30;
	public const int RESCOM_SEB_FOUNDATION				= 31;
	public const int RESCOM_SEB_STR_EXP					= 32;
	public const int RESCOM_SEB_ICON00					= 33;
	public const int RESCOM_SEB_GRADE_MINI				= 34;
	public const int RESCOM_SEB_CURSOR					= 35;
	public const int RESCOM_SEB_FINGER_D				= 36;
	public const int RESCOM_SEB_TAKARABAKO				= 37;
	public const int RESCOM_SEB_ICON_STAMINA			= 38;
	public const int RESCOM_SEB_BTMBAR					= 39;
	public const int RESCOM_SEB_STR_RANK_MADE			= 40;
	public const int RESCOM_SEB_ASSISTANT02A_HAPPY		= 41;
	public const int RESCOM_SEB_ASSISTANT02B_HAPPY		= 42;
	public const int RESCOM_SEB_ASSISTANT02A_SAD		= 43;
	public const int RESCOM_SEB_ASSISTANT02B_SAD		= 44;
	public const int RESCOM_SEB_NEW						= 45;
	public const int RESCOM_SEB_CURSOR_ITEM				= 46;
	public const int RESCOM_SEB_GAUGE01S				= 47;
	public const int RESCOM_SEB_GAUGE01S_BG				= 48;
	public const int RESCOM_SEB_NEW2					= 49;
	public const int RESCOM_SEB_ICON_RESEARCH			= 50;
	public const int RESCOM_SEB_IRAI_D					= 51;
	public const int RESCOM_SEB_COIN					= 52;
	public const int RESCOM_SEB_COIN_ANIM				= 53;
	public const int RESCOM_SEB_COINS					= 54;
	public const int RESCOM_SEB_GAUGE01					= 55;
	public const int RESCOM_SEB_GAUGE01_BG				= 56;
	public const int RESCOM_SEB_IRAI_R					= 57;
	public const int RESCOM_SEB_STR_FRIEND_COST			= 59;
	public const int RESCOM_SEB_EFFECT00				= 60;
	public const int RESCOM_SEB_FUKIDASHI_ICON			= 61;
	public const int RESCOM_SEB_STR_ATO					= 62;
	public const int RESCOM_SEB_MANNEQUIN				= 66;
	public const int RESCOM_SEB_STAR_MINI				= 69;
	public const int RESCOM_SEB_STR_LV_MINI				= 70;
	public const int RESCOM_SEB_STAR00					= 71;
	public const int RESCOM_SEB_EFFECT_BUILD			= 72;
	public const int RESCOM_SEB_ICON_KIGYOU2			= 73;
	public const int RESCOM_SEB_BAR00					= 76;
	public const int RESCOM_SEB_FUKIDASHI_BASE			= 77;
	public const int RESCOM_SEB_FUKIDASHI				= 79;
	public const int RESCOM_SEB_FUKI_SOZAI				= 80;
	public const int RESCOM_SEB_FINGER_BIG_D			= 82;
	public const int RESCOM_SEB_SCROLLARW				= 83;
	public const int RESCOM_SEB_EXCLAMATION_MARK00		= 84;
	public const int RESCOM_SEB_BUILD_EFFECT			= 85;
	public const int RESCOM_SEB_STAR01					= 86;
	public const int RESCOM_SEB_STR_LEADER				= 87;
	public const int RESCOM_SEB_GET3					= 88;
	public const int RESCOM_SEB_NEW3					= 89;
	public const int RESCOM_SEB_STR_RANK				= 90;
	public const int RESCOM_SEB_STR_STAMINA				= 91;
	public const int RESCOM_SEB_ICON_MONEY				= 92;
	public const int RESCOM_SEB_ICON_POINT				= 93;
	public const int RESCOM_SEB_ICON_SHADOW				= 94;
	public const int RESCOM_SEB_TALK_ASSIST00R			= 95;
	public const int RESCOM_SEB_TALK_ASSIST00D			= 96;
	public const int RESCOM_SEB_STR_CLEAR				= 97;
	public const int RESCOM_SEB_KEY						= 99;
	public const int RESCOM_SEB_TOUCH					= 100;
	public const int RESCOM_SEB_STR_SHINKIROKU			= 101;
	public const int RESCOM_SEB_STR_BONUS				= 102;
	public const int RESCOM_SEB_ICON_TAKARABAKO			= 103;
	public const int RESCOM_SEB_TALK_ASSIST01R			= 104;
	public const int RESCOM_SEB_TALK_ASSIST01D			= 105;
	public const int RESCOM_SEB_MEDAL					= 106;
	public const int RESCOM_SEB_AKI_CHAIR				= 107;
	public const int RESCOM_SEB_STR_PATROL				= 108;
	public const int RESCOM_SEB_FUKI_BOTTOM				= 109;
	public const int RESCOM_SEB_STR_LEVEL_UP00			= 110;
	public const int RESCOM_SEB_BOX_AKI					= 111;
	public const int RESCOM_SEB_STR_SCORE				= 112;
	public const int RESCOM_SEB_FUKIDASHI_EVENT			= 113;
	public const int RESCOM_SEB_GAUGE00_BG				= 114;
	public const int RESCOM_SEB_GAUGE00					= 115;
	public const int RESCOM_SEB_FUKIDASHI_PARAM			= 116;
	public const int RESCOM_SEB_SCORE_BACK				= 117;
	public const int RESCOM_SEB_TALK_ASSIST03R			= 118;
	public const int RESCOM_SEB_TALK_ASSIST03D			= 119;
	public const int RESCOM_SEB_ICON_TOUCH_CHIP			= 120;
	public const int RESCOM_SEB_MAX00					= 121;
	public const int RESCOM_SEB_MASU					= 122;
	public const int RESCOM_SEB_UP_DOWN					= 123;
	public const int RESCOM_SEB_STR_FRIEND_POINT		= 124;
	public const int RESCOM_SEB_GAUGE02S_BG				= 126;
	public const int RESCOM_SEB_GAUGE02S				= 127;
	public const int RESCOM_SEB_STR_LV00				= 131;
	public const int RESCOM_SEB_ICON_KENCHIKU_MENU		= 130;
	public const int RESCOM_SEB_STR_PARA_BATTLE			= 132;
	public const int RESCOM_SEB_STR_PARA_LIFE			= 133;
	public const int RESCOM_SEB_ICON_BIKKURI			= 134;
	public const int RESCOM_SEB_ICON_KUNSYOU			= 135;
	public const int RESCOM_SEB_ICON_STAGE_ITEM			= 136;
	public const int RESCOM_SEB_ICON_CHARA_MAKE			= 139;
	public const int RESCOM_SEB_FUKIDASHI_OK			= 143;
	public const int RESCOM_SEB_ASSISTANT02				= 145;
	public const int RESCOM_SEB_KABU					= 146;
	public const int RESCOM_SEB_MARU_BATSU				= 147;
	public const int RESCOM_SEB_STR_PARA_SPEED			= 149;
	public const int RESCOM_SEB_EFFECT_BOMB				= 154;
	public const int RESCOM_SEB_ICON_KICHI_MENU			= 155;
	public const int RESCOM_SEB_ICON_SYUMI				= 157;
	public const int RESCOM_SEB_ICON_KICHI_SOUBI		= 159;
	public const int RESCOM_SEB_STR_TUGINO_LEVEL_UP_MADE= 160;
	public const int RESCOM_SEB_ICON_ITEM				= 161;
	public const int RESCOM_SEB_STR_FRIEND				= 162;
	public const int RESCOM_SEB_STR_SKILL				= 163;
	public const int RESCOM_SEB_ICON_PARA_BATTLE		= 164;
	public const int RESCOM_SEB_ICON_PARA_KENCHIKU		= 165;
	public const int RESCOM_SEB_ICON_PARA_LIFE			= 166;
	public const int RESCOM_SEB_ICON_PARA_SPEED			= 167;
	public const int RESCOM_SEB_ICON_SOUBI_SYURUI		= 169;
	public const int RESCOM_SEB_ICON_SOZAI0				= 170;
	public const int RESCOM_SEB_ICON_SYOUHIN0			= 171;
	public const int RESCOM_SEB_STR_RAIVAL				= 180;
	public const int RESCOM_SEB_STR_YUUSEI				= 181;
	public const int RESCOM_SEB_BAISYUU_WAKU			= 182;
	public const int RESCOM_SEB_BAISYUU_ICON_SKILL		= 183;
	public const int RESCOM_SEB_BAISYUU_ICON_BILL		= 184;
	public const int RESCOM_SEB_BAISYUU_FUKIDASHI		= 185;
	public const int RESCOM_SEB_ICON_HATENA				= 186;
	public const int RESCOM_SEB_ICON_PARA_WALK			= 187;
	public const int RESCOM_SEB_ICON_AISYOU				= 188;
	public const int RESCOM_SEB_ICON_SHISETSU_BONUS		= 189;
	public const int RESCOM_SEB_STR_SHISAN				= 191;
	public const int RESCOM_SEB_ICON_PARA_KENCHIKU_BIG	= 192;
	public const int RESCOM_SEB_FUKIDASHI_BASE02		= 193;
	public const int RESCOM_SEB_GAUGE03					= 194;
	public const int RESCOM_SEB_ICON_HEART				= 195;
	public const int RESCOM_SEB_EFFECT_HAZURE			= 196;
	public const int RESCOM_SEB_ICON_FRIEND_POINT		= 197;
	public const int RESCOM_SEB_STR_OKUJYOU				= 198;
	public const int RESCOM_SEB_STR_PARA_HENSHIN		= 199;
	public const int RESCOM_SEB_STR_KOUNYUU				= 200;
	public const int RESCOM_SEB_STR_SEISAKUTYUU			= 201;
	public const int RESCOM_SEB_STR_SYOUTAIKYAKU_GET	= 202;
	public const int RESCOM_SEB_ICON_STAGE				= 203;
	public const int RESCOM_SEB_STR_HANBAITYUU			= 204;
	public const int RESCOM_SEB_ICON_KIGYOU				= 205;
	public const int RESCOM_SEB_EFFECT_UP_PARA1			= 207;
	public const int RESCOM_SEB_EFFECT_UP_PARA2			= 208;
	public const int RESCOM_SEB_EFFECT_UP_SPEED0		= 210;
	public const int RESCOM_SEB_EFFECT_UP_SPEED1		= 211;
	public const int RESCOM_SEB_EFFECT_UP_SPEED2		= 212;
	public const int RESCOM_SEB_STR_SYUMI				= 213;
	public const int RESCOM_SEB_STR_SUMI				= 214;
	public const int RESCOM_SEB_EFFECT_DOWN_PARA1		= 215;
	public const int RESCOM_SEB_EFFECT_DOWN_PARA2		= 216;
	public const int RESCOM_SEB_EFFECT_DOWN_SPEED0		= 217;
	public const int RESCOM_SEB_ELEMENT_MINI			= 218;
	public const int RESCOM_SEB_STR_BAISYUU				= 219;
	public const int RESCOM_SEB_FUKIDASHI_ICON_A		= 220;
	public const int RESCOM_SEB_FUKIDASHI_ICON_B		= 221;
	public const int RESCOM_SEB_STR_FRIEND2				= 222;
	public const int RESCOM_SEB_ICON_SOZAI0_MINI		= 223;
	public const int RESCOM_SEB_ICON_SYOUHIN0_MINI		= 224;
	public const int RESCOM_SEB_STR_NANIDO_UP			= 225;
	public const int RESCOM_SEB_STR_KENCHIKU_EFFECT		= 226;
	public const int RESCOM_SEB_STR_CLEAR2				= 227;
	public const int RESCOM_SEB_STR_HUSOKU				= 228;
	public const int RESCOM_SEB_STR_KYODAIKA			= 229;
	public const int RESCOM_SEB_SWEAT					= 230;
	public const int RESCOM_SEB_SWEAT_BIG				= 231;
	
	public const int CURSOR_NORMAL						= 0;
	public const int CURSOR_NO							= 1;
	public const int CURSOR_ITEM						= 2;

	public const int BARBG_SATISFACTION_SAD				= 0;
	public const int BARBG_SATISFACTION_NORMAL			= 1;
	public const int BARBG_SATISFACTION_HAPPY			= 2;
	public const int BARBG_SATISFACTION_LHAPPY			= 3;
	public const int BARBG_ESTIMATION					= 4;

	public const int BAR_SATISFACTION					= 0;
	public const int BAR_ESTIMATION						= 1;

	public const int CAPTION02_BRAIN					= 0;
	public const int CAPTION02_MOTION					= 1;
	public const int CAPTION02_TASTE					= 2;
	public const int CAPTION02_POPULAR					= 3;

	public const int CAPTION03_SATISFACTION				= 0;
	public const int CAPTION03_NG						= 1;

	public const int RESBODY_SEB_SHADOW					= 29;
	public const int RESBODY_WALK_U						= 0;
	public const int RESBODY_WALK_R						= 1;
	public const int RESBODY_WALK_D						= 2;
	public const int RESBODY_WALK_L						= 3;
	public const int RESBODY_ROTATION					= 4;
	public const int RESBODY_DESK_R						= 5;
	public const int RESBODY_NAGERU_R					= 6;
	public const int RESBODY_HAND_U						= 16;
	public const int RESBODY_HAND_R						= 17;
	public const int RESBODY_HAND_D						= 18;
	public const int RESBODY_HAND_L						= 19;
	public const int RESBODY_STAND_U					= 20;
	public const int RESBODY_STAND_R					= 21;
	public const int RESBODY_STAND_D					= 22;
	public const int RESBODY_STAND_L					= 23;
	public const int RESBODY_BUSTUP						= 28;
	public const int RESBODY_SHADOW						= 29;
	public const int RESBODY_POPUP						= 40;
	public const int RESBODY_CRY_R						= 44;
	public const int RESBODY_HEAD_R						= 62;
	public const int RESBODY_HEAD_D						= 64;
	public const int RESBODY_SIT_U						= 68;
	public const int RESBODY_SIT_R						= 69;
	public const int RESBODY_SIT_D						= 70;
	public const int RESBODY_SIT_L						= 71;
	public const int RESBODY_HATAKE_U					= 72;
	public const int RESBODY_HATAKE_R					= 73;
	public const int RESBODY_HATAKE_D					= 74;
	public const int RESBODY_HATAKE_L					= 75;
	public const int RESBODY_WALK_HAND_U				= 76;
	public const int RESBODY_WALK_HAND_R				= 77;
	public const int RESBODY_WALK_HAND_D				= 78;
	public const int RESBODY_WALK_HAND_L				= 79;
	public const int RESBODY_KYOROKYORO_U				= 88;
	public const int RESBODY_KYOROKYORO_R				= 89;
	public const int RESBODY_KYOROKYORO_D				= 90;
	public const int RESBODY_KYOROKYORO_L				= 91;
	public const int RESBODY_SLEEP_U					= 92;
	public const int RESBODY_SLEEP_R					= 93;
	public const int RESBODY_SLEEP_D					= 94;
	public const int RESBODY_SLEEP_L					= 95;
	public const int RESBODY_HAND_SHAKE_U				= 118;
	public const int RESBODY_HAND_SHAKE_R				= 119;
	public const int RESBODY_HAND_SHAKE_D				= 120;
	public const int RESBODY_HAND_SHAKE_L				= 121;
	public const int RESBODY_HENSHIN_U					= 122;
	public const int RESBODY_HENSHIN_R					= 123;
	public const int RESBODY_HENSHIN_D					= 124;
	public const int RESBODY_HENSHIN_L					= 125;
	public const int RESBODY_FIRE00_U					= 128;
	public const int RESBODY_FIRE00_R					= 129;
	public const int RESBODY_FIRE00_D					= 130;
	public const int RESBODY_FIRE00_L					= 131;
	public const int RESBODY_SWEAT						= 134;
	public const int RESBODY_ACCESSORY					= 135;
	public const int RESBODY_SAIKUTSU_U					= 136;
	public const int RESBODY_SAIKUTSU_R					= 137;
	public const int RESBODY_SAIKUTSU_D					= 138;
	public const int RESBODY_SAIKUTSU_L					= 139;
	public const int RESBODY_DAMAGE00_U					= 140;
	public const int RESBODY_DAMAGE00_R					= 141;
	public const int RESBODY_DAMAGE00_D					= 142;
	public const int RESBODY_DAMAGE00_L					= 143;
	public const int RESBODY_PUNCH_U					= 144;
	public const int RESBODY_PUNCH_R					= 145;
	public const int RESBODY_PUNCH_D					= 146;
	public const int RESBODY_PUNCH_L					= 147;
	public const int RESBODY_ATTACK_WAIT_U				= 148;
	public const int RESBODY_ATTACK_WAIT_R				= 149;
	public const int RESBODY_ATTACK_WAIT_D				= 150;
	public const int RESBODY_ATTACK_WAIT_L				= 151;
	public const int RESBODY_KANADUCHI_U				= 152;
	public const int RESBODY_KANADUCHI_R				= 153;
	public const int RESBODY_KANADUCHI_D				= 154;
	public const int RESBODY_KANADUCHI_L				= 155;
	public const int RESBODY_SIT_SYOUHIN_U				= 156;
	public const int RESBODY_SIT_SYOUHIN_R				= 157;
	public const int RESBODY_SIT_SYOUHIN_D				= 158;
	public const int RESBODY_SIT_SYOUHIN_L				= 159;
	public const int RESBODY_ESAYARI_U					= 164;
	public const int RESBODY_ESAYARI_R					= 165;
	public const int RESBODY_ESAYARI_D					= 166;
	public const int RESBODY_ESAYARI_L					= 167;
	public const int RESBODY_BANZAI_U					= 168;
	public const int RESBODY_BANZAI_R					= 169;
	public const int RESBODY_BANZAI_D					= 170;
	public const int RESBODY_BANZAI_L					= 171;
	public const int RESBODY_GUARD_U					= 172;
	public const int RESBODY_GUARD_R					= 173;
	public const int RESBODY_GUARD_D					= 174;
	public const int RESBODY_GUARD_L					= 175;
	public const int RESBODY_USE_KIGYOU_SKILL_U			= 176;
	public const int RESBODY_USE_KIGYOU_SKILL_R			= 177;
	public const int RESBODY_USE_KIGYOU_SKILL_D			= 178;
	public const int RESBODY_USE_KIGYOU_SKILL_L			= 179;
	public const int RESBODY_ICON_VISIT00				= 200;
	
	
	public ResourceManager resGame_;

	public const int RESGAME_SEB_SELECT					= 0;
	public const int RESGAME_SEB_RANGE					= 3;
	public const int RESGAME_SEB_CLOUD00				= 4;
	public const int RESGAME_SEB_DESTRUCT_RUN			= 5;
	public const int RESGAME_SEB_SELECT2				= 6;
	public const int RESGAME_SEB_ICON_CHANGE			= 10;
	public const int RESGAME_SEB_BACK01					= 11;
	public const int RESGAME_SEB_BACK01_ANIM00			= 12;
	public const int RESGAME_SEB_BACK01_ANIM01			= 13;
	public const int RESGAME_SEB_STR_KAIHUKUTYUU		= 19;
	public const int RESGAME_SEB_BALLOON_FRIEND			= 20;
	public const int RESGAME_SEB_EFFECT_BUILD00			= 24;
	public const int RESGAME_SEB_EFFECT_BUILD02			= 25;
	public const int RESGAME_SEB_EFFECT_BUILD03			= 26;
	public const int RESGAME_SEB_EFFECT_BUILD04			= 27;
	public const int RESGAME_SEB_TEC_BACK				= 30;
	public const int RESGAME_SEB_TOUCH_ARROW			= 40;
	public const int RESGAME_SEB_TOUCH_SCR_ARROW		= 41;
	public const int RESGAME_SEB_TOUCH_SCR_BAR			= 42;
	public const int RESGAME_SEB_FRAME					= 43;
	public const int RESGAME_SEB_TIME					= 44;
	public const int RESGAME_SEB_ANNOTATION				= 46;
	public const int RESGAME_SEB_EFFECT_TENANTUSE01		= 48;
	public const int RESGAME_SEB_ICON_ENEMY				= 50;
	public const int RESGAME_SEB_LEVEL_UP_WAKU			= 60;
	public const int RESGAME_SEB_EFFECT_BOMB			= 96;
	public const int RESGAME_SEB_TAIHOU002_EFFECT		= 97;
	public const int RESGAME_SEB_TAIHOU002_TAMA			= 98;
	public const int RESGAME_SEB_TAIHOU003_EFFECT		= 101;
	public const int RESGAME_SEB_GAUGE_SYOUTAI			= 102;
	public const int RESGAME_SEB_TAIHOU004_EFFECT		= 103;
	
	public ResourceManager resStageObj_;
	
	public const int RESSTAGEOBJ_SEB_SHADOW				= 0;
	public const int RESSTAGEOBJ_SEB_MARKER				= 1;
	public const int RESSTAGEOBJ_SEB_STR_EFFECT			= 2;
	public const int RESSTAGEOBJ_SEB_LOG_BACK			= 3;
	public const int RESSTAGEOBJ_SEB_LOG				= 4;
	public const int RESSTAGEOBJ_SEB_HENSHIN_BACK00		= 5;
	public const int RESSTAGEOBJ_SEB_HENSHIN_BACK01		= 6;
	public const int RESSTAGEOBJ_SEB_EFFECT_HENSHIN		= 7;
	public const int RESSTAGEOBJ_SEB_YAZIRUSHI			= 8;
	public const int RESSTAGEOBJ_SEB_STR_HUSOKU			= 9;
	public const int RESSTAGEOBJ_SEB_WAKU_NIKU			= 10;
	public const int RESSTAGEOBJ_SEB_EFFECT_PRE_AURA	= 19;
	public const int RESSTAGEOBJ_SEB_EFFECT_KAIHUKU		= 20;
	public const int RESSTAGEOBJ_SEB_STR_HENSHIN		= 21;
	public const int RESSTAGEOBJ_SEB_EFFECT_HENSHIN2	= 22;
	public const int RESSTAGEOBJ_SEB_GATTAI_WAZA0A		= 23;
	public const int RESSTAGEOBJ_SEB_STR_COMBO			= 27;
	public const int RESSTAGEOBJ_SEB_EFFECT_HIT			= 28;
	public const int RESSTAGEOBJ_SEB_STR_GUARD			= 30;
	public const int RESSTAGEOBJ_SEB_EFFECT_SLASH		= 31;
	public const int RESSTAGEOBJ_SEB_EFFECT_GUN_SMOKE	= 32;
	public const int RESSTAGEOBJ_SEB_PANEL				= 33;
	public const int RESSTAGEOBJ_SEB_ORI				= 36;
	public const int RESSTAGEOBJ_SEB_EFFECT_BANSOUKOU	= 45;
	public const int RESSTAGEOBJ_SEB_EFFECT_HIT2		= 47;
	public const int RESSTAGEOBJ_SEB_EFFECT_TENANTUSE01	= 48;
	public const int RESSTAGEOBJ_SEB_STR_BARIA			= 49;
	public const int RESSTAGEOBJ_SEB_STR_BOSS			= 50;
	public const int RESSTAGEOBJ_SEB_STR_READY			= 53;
	public const int RESSTAGEOBJ_SEB_BOSS_OBI			= 54;
	public const int RESSTAGEOBJ_SEB_STR_ZENTAIKA0		= 55;
	public const int RESSTAGEOBJ_SEB_STR_ZENTAIKA1		= 56;
	public const int RESSTAGEOBJ_SEB_STR_NAGAOSHI_KAIHUKU=57;
	public const int RESSTAGEOBJ_SEB_EFFECT_KAIHUKU000	= 67;
	public const int RESSTAGEOBJ_SEB_EFFECT_DOWN		= 90;
	public const int RESSTAGEOBJ_SEB_STR_NOUSATSU		= 91;
	public const int RESSTAGEOBJ_SEB_STR_NOUSATSU1		= 92;
	public const int RESSTAGEOBJ_SEB_EFFECT_POISON		= 95;
	public const int RESSTAGEOBJ_SEB_EFFECT_POISON2		= 96;
	public const int RESSTAGEOBJ_SEB_DAMAGEBALLOON		= 99;
	public const int RESSTAGEOBJ_SEB_EFFECT_HIT4		= 100;
	public const int RESSTAGEOBJ_SEB_EFFECT_UP			= 104;
	public const int RESSTAGEOBJ_SEB_EFFECT_SKILL_SMALL	= 110;
	public const int RESSTAGEOBJ_SEB_EFFECT_SKILL		= 111;
	public const int RESSTAGEOBJ_SEB_EFFECT_SKILL_LARGE	= 112;
	public const int RESSTAGEOBJ_SEB_EFFECT_SKILL_LARGE2= 113;
	public const int RESSTAGEOBJ_SEB_EFFECT_SKILL2_SMALL= 115;
	public const int RESSTAGEOBJ_SEB_EFFECT_SKILL2		= 116;
	public const int RESSTAGEOBJ_SEB_EFFECT_SKILL2_LARGE= 117;
	public const int RESSTAGEOBJ_SEB_EFFECT_SKILL2_LARGE2=118;
	public const int RESSTAGEOBJ_SEB_EFFECT_SKILL3_SMALL= 120;
	public const int RESSTAGEOBJ_SEB_EFFECT_SKILL3		= 121;
	public const int RESSTAGEOBJ_SEB_EFFECT_SKILL3_LARGE= 122;
	public const int RESSTAGEOBJ_SEB_EFFECT_SKILL3_LARGE2=123;
	public const int RESSTAGEOBJ_SEB_EFFECT_SKILL4_SMALL= 125;
	public const int RESSTAGEOBJ_SEB_EFFECT_SKILL4		= 126;
	public const int RESSTAGEOBJ_SEB_EFFECT_SKILL4_LARGE= 127;
	public const int RESSTAGEOBJ_SEB_EFFECT_SKILL4_LARGE2=128;
	public const int RESSTAGEOBJ_SEB_PIYOPIYO			= 130;
	public const int RESSTAGEOBJ_SEB_EFFECT_HIT5_NONE	= 150;
	public const int RESSTAGEOBJ_SEB_EFFECT_HIT5_YELLOW	= 151;
	public const int RESSTAGEOBJ_SEB_EFFECT_HIT5_BLUE	= 152;
	public const int RESSTAGEOBJ_SEB_EFFECT_HIT5_RED	= 153;
	public const int RESSTAGEOBJ_SEB_EFFECT_HIT5_GREEN	= 154;
	public const int RESSTAGEOBJ_SEB_EFFECT_HIT5_BLACK	= 155;
	public const int RESSTAGEOBJ_SEB_EFFECT_HIT6_NONE	= 156;
	public const int RESSTAGEOBJ_SEB_EFFECT_HIT6_YELLOW	= 157;
	public const int RESSTAGEOBJ_SEB_EFFECT_HIT6_BLUE	= 158;
	public const int RESSTAGEOBJ_SEB_EFFECT_HIT6_RED	= 159;
	public const int RESSTAGEOBJ_SEB_EFFECT_HIT6_GREEN	= 160;
	public const int RESSTAGEOBJ_SEB_EFFECT_HIT6_BLACK	= 161;
	public const int RESSTAGEOBJ_SEB_EFFECT_CHARGE		= 164;
	public const int RESSTAGEOBJ_SEB_STR_SENNOUTYUU		= 165;
	public const int RESSTAGEOBJ_SEB_EFFECT_KAIHUKU2	= 166;

	public ResourceManager resNum_;

	public const int RESNUM_SEB_NUM01					= 1;
	public const int RESNUM_SEB_NUM99					= 2;
	public const int RESNUM_SEB_PLUS_MATER				= 3;
	public const int RESNUM_SEB_NUM04					= 4;
	public const int RESNUM_SEB_NUM06A					= 6;
	public const int RESNUM_SEB_NUM06B					= 7;
	public const int RESNUM_SEB_NUM07A					= 8;
	public const int RESNUM_SEB_NUM04B					= 9;
	public const int RESNUM_SEB_NUM07B					= 10;
	public const int RESNUM_SEB_NUM08					= 12;
	public const int RESNUM_SEB_NUM_MINI_TIME			= 14;
	public const int RESNUM_SEB_NUM09					= 15;
	public const int RESNUM_SEB_NUM10					= 16;
	public const int RESNUM_SEB_STR_UNIT				= 17;
	public const int RESNUM_SEB_BLUE					= 20;
	public const int RESNUM_SEB_YELLOW					= 21;
	public const int RESNUM_SEB_RED						= 22;
	public const int RESNUM_SEB_GREEN_MINI				= 23;
	public const int RESNUM_SEB_NUM_TIME				= 24;
	public const int RESNUM_SEB_PINK					= 25;
	public const int RESNUM_SEB_NUM12_NONE				= 30;
	public const int RESNUM_SEB_NUM12_YELLOW			= 31;
	public const int RESNUM_SEB_NUM12_BLUE				= 32;
	public const int RESNUM_SEB_NUM12_RED				= 33;
	public const int RESNUM_SEB_NUM12_GREEN				= 34;
	public const int RESNUM_SEB_NUM12_BLACK				= 35;
	public const int RESNUM_SEB_NUM12_SMALL_NONE		= 36;
	public const int RESNUM_SEB_NUM12_SMALL_YELLOW		= 37;
	public const int RESNUM_SEB_NUM12_SMALL_BLUE		= 38;
	public const int RESNUM_SEB_NUM12_SMALL_RED			= 39;
	public const int RESNUM_SEB_NUM12_SMALL_GREEN		= 40;
	public const int RESNUM_SEB_NUM12_SMALL_BLACK		= 41;
	public const int RESNUM_SEB_NUM12_BIG_NONE			= 42;
	public const int RESNUM_SEB_NUM12_BIG_YELLOW		= 43;
	public const int RESNUM_SEB_NUM12_BIG_BLUE			= 44;
	public const int RESNUM_SEB_NUM12_BIG_RED			= 45;
	public const int RESNUM_SEB_NUM12_BIG_GREEN			= 46;
	public const int RESNUM_SEB_NUM12_BIG_BLACK			= 47;
	public const int RESNUM_SEB_NUM14A					= 48;
	public const int RESNUM_SEB_NUM14B					= 49;
	public const int RESNUM_SEB_NUM14C					= 50;
	public const int RESNUM_SEB_NUM15					= 51;
	public const int RESNUM_SEB_NUM16					= 52;
	public const int RESNUM_SEB_NUM17					= 53;

	public const int NUM_FRAME_PLUS						= 12;
	public const int NUM_FRAME_MINUS					= 13;
	public const int NUM_FRAME_YEN						= 14;
	public const int NUM_FRAME_NIN						= 15;
	public const int NUM_FRAME_PERCENT					= 16;
	public const int NUM_FRAME_KO						= 17;
	public const int NUM_FRAME_SLUSH					= 20;

	public static readonly string NUM_PLUS				= string.Empty + (char)5;
	public static readonly string NUM_MINUS				= string.Empty + (char)6;
	public static readonly string NUM_YEN				= string.Empty + (char)9;
	public static readonly string NUM_NIN				= string.Empty + (char)10;
	public static readonly string NUM_PERCENT			= string.Empty + (char)11;
	public static readonly string NUM_KO				= string.Empty + (char)12;
	public static readonly string NUM_DOT				= string.Empty + (char)13;
	public static readonly string NUM_HIKI				= string.Empty + (char)14;
	public static readonly string NUM_MUL				= string.Empty + (char)15;
	public static readonly string NUM_GOLD				= string.Empty + (char)17;
	public static readonly string NUM_KABU				= string.Empty + (char)18;
	public static readonly string NUM_MANGOLD			= string.Empty + (char)19;
	public static readonly string NUM_KAI				= string.Empty + (char)20;
	
	public const string NUM_NO_SYMBOL					= "";
	
	public ResourceManager resSound_;
	
	public const int RESSOUND_SND_FIGHT_BATTLE_START			=  0;
	public const int RESSOUND_SND_FIGHT_BATTLEA					=  1;
	public const int RESSOUND_SND_FIGHT_BATTLEB					=  2;
	public const int RESSOUND_SND_FIGHT_BATTLEBOSS				=  3;
	public const int RESSOUND_SND_FIGHT_GAME_START				=  4;
	public const int RESSOUND_SND_FIGHT_ITEM_GOUSEI				=  5;
	public const int RESSOUND_SND_FIGHT_KANASHIMI				=  6;
	public const int RESSOUND_SND_FIGHT_MAIN					=  7;
	public const int RESSOUND_SND_FIGHT_PRE_BATTLE				=  8;
	public const int RESSOUND_SND_FIGHT_YOROKOBI				=  9;
	public const int RESSOUND_SND_FIGHT_LOOP_ENEMY_ALL			= 10;
	public const int RESSOUND_SND_FIGHT_SE_BATTLE_WIN			= 11;
	public const int RESSOUND_SND_FIGHT_TITLE					= 12;
	public const int RESSOUND_SND_SE_ATTACK01					= 13;
	public const int RESSOUND_SND_SE_COIN						= 14;
	public const int RESSOUND_SND_SE_GAMEOVER01					= 15;
	public const int RESSOUND_SND_SE_INVADER01					= 16;
	public const int RESSOUND_SND_SE_INVADER02					= 17;
	public const int RESSOUND_SND_SE_ITO_GA_SURUSURU			= 18;
	public const int RESSOUND_SND_SE_LAMU_CHAN01				= 19;
	public const int RESSOUND_SND_SE_PYUIIIIIN01				= 20;
	public const int RESSOUND_SND_SE_PYUIIIIIN02				= 21;
	public const int RESSOUND_SND_SE_QUESTION01					= 22;
	public const int RESSOUND_SND_SE_QUESTION02					= 23;
	public const int RESSOUND_SND_SE_SHUWAWAWAAAAN01			= 24;
	public const int RESSOUND_SND_SE_TREASURE_CHEST				= 25;
	public const int RESSOUND_SND_NYUUKIN						= 26;
	public const int RESSOUND_SND_SHUKKIN						= 27;
	public const int RESSOUND_SND_SMILE							= 28;
	public const int RESSOUND_SND_SETUP							= 29;
	public const int RESSOUND_SND_REMOVE						= 30;
	public const int RESSOUND_SND_SE01							= 31;
	public const int RESSOUND_SND_SE02							= 32;
	public const int RESSOUND_SND_SE_FANFALE					= 33;
	public const int RESSOUND_SND_SE_06_DECIDE					= 34;
	public const int RESSOUND_SND_SE_HEAL						= 35;
	public const int RESSOUND_SND_SE_PINGPONG					= 36;
	public const int RESSOUND_SND_RUNAWAY						= 37;
	public const int RESSOUND_SND_SE_KAIROQUEST_SEMAGICHEAL		= 38;
	public const int RESSOUND_SND_SE_PYRAMID_SE_CAPSTONEA		= 39;
	public const int RESSOUND_SND_SE_PYRAMID_SE_CAPSTONEB		= 40;
	public const int RESSOUND_SND_SE_04_NYUKIN					= 41;
	public const int RESSOUND_SND_SE_05_SHUKKIN					= 42;
	public const int RESSOUND_SND_SE_KAIROQUEST_SEATTACKMNST1	= 43;
	public const int RESSOUND_SND_SE_KAIROQUEST_SEATTACKMNST2	= 44;
	public const int RESSOUND_SND_SE_KAIROQUEST_SEATTACKSWORD	= 45;
	public const int RESSOUND_SND_SE_DAMAGE						= 46;
	public const int RESSOUND_SND_SE_DEATH						= 47;
	public const int RESSOUND_SND_SE_SLASH						= 48;
	public const int RESSOUND_SND_SE_SLIDE						= 49;
	public const int RESSOUND_SND_SE_EVOLUTION_SK				= 50;
	public const int RESSOUND_SND_SE_HINAWA_KN					= 51;
	public const int RESSOUND_SND_SE_MAGICFIRE_BD				= 52;
	public const int RESSOUND_SND_SE_PIPOPAPO_AM				= 53;
	public const int RESSOUND_SND_SE_BOMB_B_SY					= 54;
	public const int RESSOUND_SND_RENAI_FANFARE					= 55;

	public const int RESSOUND_SE01								= 31;
	public const int RESSOUND_SND_END							= 56;
	
	public static readonly int[] BGM = {
		RESSOUND_SND_FIGHT_BATTLE_START, RESSOUND_SND_FIGHT_BATTLEA, RESSOUND_SND_FIGHT_BATTLEB
		, RESSOUND_SND_FIGHT_BATTLEBOSS, RESSOUND_SND_FIGHT_GAME_START
		, RESSOUND_SND_FIGHT_ITEM_GOUSEI, RESSOUND_SND_FIGHT_KANASHIMI
		, RESSOUND_SND_FIGHT_MAIN, RESSOUND_SND_FIGHT_PRE_BATTLE
		, RESSOUND_SND_FIGHT_YOROKOBI, RESSOUND_SND_FIGHT_LOOP_ENEMY_ALL
		, RESSOUND_SND_FIGHT_SE_BATTLE_WIN
		, RESSOUND_SND_FIGHT_TITLE
	};
	public static readonly int[] SE = {
		RESSOUND_SND_SE_ATTACK01, RESSOUND_SND_SE_COIN, RESSOUND_SND_SE_GAMEOVER01
		, RESSOUND_SND_SE_INVADER01, RESSOUND_SND_SE_INVADER02
		, RESSOUND_SND_SE_ITO_GA_SURUSURU, RESSOUND_SND_SE_LAMU_CHAN01
		, RESSOUND_SND_SE_PYUIIIIIN01, RESSOUND_SND_SE_PYUIIIIIN02
		, RESSOUND_SND_SE_QUESTION01, RESSOUND_SND_SE_QUESTION02
		, RESSOUND_SND_SE_SHUWAWAWAAAAN01, RESSOUND_SND_SE_TREASURE_CHEST
		, RESSOUND_SND_NYUUKIN, RESSOUND_SND_SHUKKIN, RESSOUND_SND_SMILE
		, RESSOUND_SND_SETUP, RESSOUND_SND_REMOVE, RESSOUND_SND_SE01, RESSOUND_SND_SE02
		, RESSOUND_SND_SE_FANFALE, RESSOUND_SND_SE_06_DECIDE, RESSOUND_SND_SE_HEAL
		, RESSOUND_SND_SE_PINGPONG, RESSOUND_SND_RUNAWAY
		, RESSOUND_SND_SE_KAIROQUEST_SEMAGICHEAL, RESSOUND_SND_SE_PYRAMID_SE_CAPSTONEA
		, RESSOUND_SND_SE_PYRAMID_SE_CAPSTONEB, RESSOUND_SND_SE_04_NYUKIN
		, RESSOUND_SND_SE_05_SHUKKIN, RESSOUND_SND_SE_KAIROQUEST_SEATTACKMNST1
		, RESSOUND_SND_SE_KAIROQUEST_SEATTACKMNST2
		, RESSOUND_SND_SE_KAIROQUEST_SEATTACKSWORD, RESSOUND_SND_SE_DAMAGE, RESSOUND_SND_SE_DEATH
		, RESSOUND_SND_SE_SLASH, RESSOUND_SND_SE_SLIDE, RESSOUND_SND_SE_EVOLUTION_SK
		, RESSOUND_SND_SE_HINAWA_KN, RESSOUND_SND_SE_MAGICFIRE_BD, RESSOUND_SND_SE_PIPOPAPO_AM
		, RESSOUND_SND_SE_BOMB_B_SY, RESSOUND_SND_RENAI_FANFARE
	};

	public int[] playSeTable_ = new int[RESSOUND_SND_SE01 + 1];
	public long[] playSeTime_ = new long[RESSOUND_SND_SE01 + 1];
	public int playSeCount_;
	
	public const int SOFT_NONE				= 0;
	public const int SOFT_KETTEI			= 1;
	public const int SOFT_SYURYOU			= 2;
	public const int SOFT_MODORU			= 3;
	public const int SOFT_HAI				= 4;
	public const int SOFT_IIE				= 5;
	public const int SOFT_KAKUNIN			= 6;
	public const int SOFT_SAVE				= 7;
	public const int SOFT_MENU				= 8;
	public const int SOFT_MY				= 9;
	public const int SOFT_HIGH_RANK			= 10;
	public const int SOFT_SITE				= 11;
	public const int SOFT_SYOUSAI			= 12;
	public const int SOFT_KAITEN			= 13;
	public const int SOFT_HINT				= 14;
	public const int SOFT_SORT				= 15;
	public const int SOFT_ROTATE			= 16;
	public const int SOFT_KAIMEI			= 17;
	public const int SOFT_ALL				= 18;
	public const int SOFT_RESET				= 19;
	public const int SOFT_NEXT				= 20;
	public const int SOFT_KAIJYO			= 21;
	public const int SOFT_RENAME			= 22;
	public const int SOFT_KIRIKAE			= 23;
	public const int SOFT_ICHIRAN			= 24;
	public const int SOFT_ITEM				= 25;
	public const int SOFT_TSUISEKI			= 26;
	public const int SOFT_NENDO				= 27;
	public const int SOFT_GETSUZI			= 28;
	public const int SOFT_CANCEL			= 29;
	public const int SOFT_PASSWORD			= 30;
	public const int SOFT_ZENTAI			= 31;
	public const int SOFT_BUILD				= 32;
	public const int SOFT_INFO				= 33;
	public const int SOFT_SONOTA			= 34;
	public const int SOFT_PURCHASE			= 35;
	public const int SOFT_STAGE				= 36;
	public const int SOFT_TAIIN				= 37;
	public const int SOFT_JUUMIN			= 38;
	public const int SOFT_NARABI			= 39;
	public const int SOFT_SYOUTAI			= 40;
	public const int SOFT_ONOFF				= 41;
	public const int SOFT_KICHI				= 42;
	public const int SOFT_JUUKYO			= 43;
	public const int SOFT_OWAKARE			= 44;
	public const int SOFT_HAZUSU			= 45;
	public const int SOFT_RIREKI			= 46;
	public const int SOFT_TEAM				= 47;
	public const int SOFT_MATOMEGAI			= 48;
	public const int SOFT_RESTORE			= 49;
	
	public const int SOFT_END				= 50;
	
	//ソフトキー用ラベル文字列
	public static readonly string[] softLabels_ = new string[(int)SOFT_END] {
			/*SOFT_NONE			*/	"",
			/*SOFT_KETTEI		*/	"kettei",
			/*SOFT_SYURYOU		*/	"syuryou",
			/*SOFT_MODORU		*/	"modoru",
			/*SOFT_HAI			*/	"hai",
			/*SOFT_IIE			*/	"iie",
			/*SOFT_KAKUNIN		*/	"kakunin",
			/*SOFT_SAVE			*/	"save",
			/*SOFT_MENU			*/	"menu",
			/*SOFT_MY			*/	"my",
			/*SOFT_HIGH_RANK	*/	"high_rank",
			/*SOFT_SITE			*/	"site",
			/*SOFT_SYOUSAI		*/	"syousai",
			/*SOFT_KAITEN		*/	"kaiten",
			/*SOFT_HINT			*/	"hint",
			/*SOFT_SORT			*/	"sort",
			/*SOFT_ROTATE		*/	"rotate",
			/*SOFT_KAIMEI		*/	"kaimei",
			/*SOFT_ALL			*/	"all",
			/*SOFT_RESET		*/	"reset",
			/*SOFT_NEXT			*/	"next",
			/*SOFT_KAIJYO		*/	"kaijyo",
			/*SOFT_RENAME		*/	"rename",
			/*SOFT_KIRIKAE		*/	"kirikae",
			/*SOFT_ICHIRAN		*/	"ichiran",
			/*SOFT_ITEM			*/	"item",
			/*SOFT_TSUISEKI		*/	"tsuiseki",
			/*SOFT_NENDO		*/	"nendo",
			/*SOFT_GETSUZI		*/	"getsuzi",
			/*SOFT_CANCEL		*/	"cancel",
			/*SOFT_PASSWORD		*/	"password",
			/*SOFT_ZENTAI		*/	"zentai",
			/*SOFT_BUILD		*/	"build",
			/*SOFT_INFO			*/	"info",
			/*SOFT_SONOTA		*/	"sonota",
			/*SOFT_PURCHASE		*/	"purchase",
			/*SOFT_STAGE		*/	"stage",
			/*SOFT_TAIIN		*/	"taiin",
			/*SOFT_JUUMIN		*/	"juumin",
			/*SOFT_NARABI		*/	"narabi",
			/*SOFT_SYOUTAI		*/	"syoutai",
			/*SOFT_ONOFF		*/	"onoff",
			/*SOFT_KICHI		*/	"kichi",
			/*SOFT_JUUKYO		*/	"juukyo",
			/*SOFT_OWAKARE		*/	"owakare",
			/*SOFT_HAZUSU		*/	"hazusu",
			/*SOFT_RIREKI		*/	"rireki",
			/*SOFT_TEAM			*/	"team",
			/*SOFT_MATOMEGAI	*/	"matomegai",
			/*SOFT_RESTORE		*/	"restore",
		};
	
	/**--------------------------- セーブデータ ----------------------------*/
	
	public const int SYSSAVEP_END			= 0;
	public static readonly Property[] defSysSaveP_ = {
		new Property(SYSSAVEP_END)
	};
	
	public const int SYSSAVEI_VER			= 0;//セーブver
	public const int SYSSAVEI_FLAG			= 1;//色のついた保存出来ない時に立つフラグ
	public const int SYSSAVEI_DLCNT			= 2;//本タイトルリソースのダウンロード数チェックに使うカウンタ
	public const int SYSSAVEI_BGM_LEVEL		= 3;//BGMの音量設定
	public const int SYSSAVEI_SE_LEVEL		= 4;//SEの音量設定
	public const int SYSSAVEI_REGIST_WAIT	= 5;
	public const int SYSSAVEI_SAVE1_DATE	= 6;
	public const int SYSSAVEI_CURRENT_SAVE	= 7;
	public const int SYSSAVEI_OPEN_HIGHSPEED= 8;
	public const int SYSSAVEI_SCREEN_ORIENTATION = 9;
	public const int SYSSAVEI_CURRENCY		= 10;
	public const int SYSSAVEI_PADMODE		= 11;

	public const int SYSSAVEI_FIRST_BOOT	= 12;
	public const int SYSSAVEI_BOOT_NUM	= 13;
	public const int SYSSAVEI_ADMOB_OFF	= 14;
	public const int SYSSAVEI_STAMINA_OFF	= 15;
	public const int SYSSAVEI_VALIDITY_PERIOD_OUT	= 16;

	/******************** ようせい済み ********************/

	
	public const int SYSSAVEI_INSTALL_VERSION	= 17;
	public const int SYSSAVEI_SAVEAPPLI_VERSION	= 18;
	public const int SYSSAVEI_IRREGULAR_PURCHASE= 19;
	public const int SYSSAVEI_JUMP_REVIEW		= 20;
	public const int SYSSAVEI_END			= 21;
	public static readonly int[] defSysSaveI_ = {
		 0,//SYSSAVEI_VER
		 0,//SYSSAVEI_FLAG
		 0,//SYSSAVEI_DLCNT
		90,//色なしの時勝手に
		95,//色なしの時勝手に
		 0,//SYSSAVEI_REGIST_WAIT
		 0,//SYSSAVEI_SAVE1_DATE
		 0,//SYSSAVEI_CURRENT_SAVE
		 0,//SYSSAVEI_OPEN_HIGHSPEED
		 0,//SYSSAVEI_SCREEN_ORIENTATION
		 0,//SYSSAVEI_CURRENCY
		 0, //SYSSAVEI_PADMODE
		0,//SYSSAVEI_FIRST_BOOT
		0,//SYSSAVEI_BOOT_NUM
		0,//SYSSAVEI_ADMOB_OFF
		0,//SYSSAVEI_STAMINA_OFF
		0,//SYSSAVEI_VALIDITY_PERIOD_OUT

		//以下、ようせい済み
		0, 0, -1, //色なしチカチカを自動で
		0, //ジャンプ先カウンタ
	};
	
	public const int SYSSAVEL_HIGHSCORE		= 0;
	public const int SYSSAVEL_NET_HIGHSCORE	= 1;
	public const int SYSSAVEL_MONEY_HIGHSCORE		= 2;
	public const int SYSSAVEL_MONEY_NET_HIGHSCORE	= 3;
	public const int SYSSAVEL_END							= 4;
	public static readonly long[] defSysSaveL_ = {
		0,//SYSSAVEL_HIGHSCORE
		0,//SYSSAVEL_NET_HIGHSCORE
		0,//SYSSAVEL_MONEY_HIGHSCORE
		0,//SYSSAVEL_MONEY_NET_HIGHSCORE
	};
	
	public const int SYSSAVE_FLAG_RES_DOWNLOADED	= 1;
	
	public const int SYSSAVES_HIGHSCORE_NAME		= 0;
		//最高評価を獲得した地図の名前
	public const int SYSSAVES_MONEY_HIGHSCORE_NAME	= 1;
		//最高建設大臣を獲得した地図の名前
	public const int SYSSAVES_SAVE1_NAME			= 2;
		//セーブデータの地図の名前
	public const int SYSSAVES_SAVE1_MONEY			= 3;
		//セーブデータの所持金
	public const int SYSSAVES_ERROR					= 4;
	public const int SYSSAVES_TIME_ZONE				= 5;
	public const int SYSSAVES_END					= 6;
	public static readonly string[] defSysSaveS_ = {
		"---",
		"---",
		"---",
		"0G",
		"",
		"902",		//東京、シドニー、日本、北京、台北
	};
	
	public const int SYSSAVEB_KAIRO_SERVICE			= 0;
	public const int SYSSAVEB_TICKET_HISTORY		= SYSSAVEB_KAIRO_SERVICE + 1;
	public const int SYSSAVEB_END				= SYSSAVEB_TICKET_HISTORY + 1;
	public static readonly byte[][] defSysSaveB_ = new byte[][] {
		null,
		null,
	};
	
	public Property sysSave_ = Property.Create(defSysSaveP_, defSysSaveI_, defSysSaveL_
												,defSysSaveS_, defSysSaveB_);
	
	/**--------------------------- データ ----------------------------*/

	public const int DATA_CHARA		= 1;
	public const int DATA_CHIP		= 2;
	public const int DATA_EVENT		= 3;
	public const int DATA_ITEM		= 4;
	public const int DATA_VEHICLE	= 5;
	public const int DATA_CLOTH		= 7;
	public const int DATA_MAP		= 8;
	public const int DATA_JOB		= 9;
	public const int DATA_SOZAI		= 10;
	public const int DATA_MISSION	= 11;
	public const int DATA_VISIT_ANIME	= 12;
	public const int DATA_SYUMI		= 13;
	public const int DATA_SKILL		= 14;
	public const int DATA_EQUIP		= 16;
	public const int DATA_STAGE		= 17;
	public const int DATA_KOSEI		= 18;
	public const int DATA_SYOUHIN	= 19;
	public const int DATA_STAGE_GROUP= 20;
	public const int DATA_KICHI_EQUIP= 22;
	public const int DATA_CHIP_EVOLUTION= 23;
	public const int DATA_EQUIP_KYOUKA_PATTERN	= 24;
	public const int DATA_EQUIP_SHINKA_PATTERN	= 25;
	public const int DATA_COMPANY				= 26;
	public const int DATA_COMPANY_SKILL			= 27;
	public const int DATA_EQUIP_CMB				= 28;
	public const int DATA_STAGE_SHOP			= 29;
	public const int DATA_TEAM_BATTLE			= 30;
	public const int DATA_TEAM_PATROL			= 31;
	public const int DATA_RANK					= 32;
	public const int DATA_COMBINATION			= 33;
	public const int DATA_ROULETTE				= 34;
	public const int DATA_TIME_CAPSUL			= 35;
	public const int DATA_FUKUBIKI				= 36;
	public const int DATA_ZISSEKI				= 37;
	public const int DATA_YUUDOU_TEXT			= 38;
	public const int DATA_NAME					= 39;
	public const int DATA_BATTLE_BONUS			= 40;

	/**--------------------------- セーブデータ ----------------------------*/
	
	public const int SAVEP_EVENT_NUM		= 0;
	public const int SAVEP_END			= 1;
	public static readonly Property[] defSaveP_ = {
		new Property(SAVEP_EVENT_NUM),
	};
	
	//ブームの状態
	public const int BOOM_MONTH			= 3;
		//当たり・ハズレが続く月数
	public const int BOOM_MONTH_HAZURE	= 2;
		//ブームの無い月が続く月数
	public const int BOOM_NEXT_MONTH	= 12;
		//次のブーム周期
	public const int BOOM_HAZURE_NEXT_MONTH = 6;
		//ハズレ年の次の周期
	public const int BOOM_ATARI			= 0;
		//当たり
	public const int BOOM_HAZURE		= 1;
		//ハズレ
	public const int BOOM_SUKA			= 2;
		//すかし

	//int型の変数
	public const int SAVEI_TIME					= 3;
	public const int SAVEI_CURSOR_X				= 4;
	public const int SAVEI_CURSOR_Y				= 5;
	public const int SAVEI_FLAG					= 6;
	public const int SAVEI_UPDATEITEM_WAIT		= 7;
	public const int SAVEI_RIDE_TALK_CHARA		= 8;
	public const int SAVEI_MAIN_BGM				= 9;
	public const int SAVEI_QUALITY				= 10;
	public const int SAVEI_GAME_SPEED			= 11;
	public const int SAVEI_BUILD_HINT			= 12;
	public const int SAVEI_ENDING				= 13;
	public const int SAVEI_HUMAN_COUNT			= 14;
	public const int SAVEI_LAMP_FRAME			= 15;
	public const int SAVEI_RACK_MONEY_COUNT		= 16;
	public const int SAVEI_RESEARCH_POINT		= 17;
	public const int SAVEI_TICKET				= 18;
	public const int SAVEI_ITEM_LEVEL			= 19;
	public const int SAVEI_SAVEDATA_VERSION		= 20;
	public const int SAVEI_RAIJOU_NUM			= 21;
	public const int SAVEI_HONBU_RANK			= 22;
	public const int SAVEI_EXP					= 23;
	public const int SAVEI_STAMINA				= 24;
	public const int SAVEI_STAMINA_SECOND		= 25;
	public const int SAVEI_INVITE_REST			= 26;
	public const int SAVEI_INVITE_INTERVAL		= 27;
	public const int SAVEI_EQUIP_COUNT			= 28;
	public const int SAVEI_STAGE_HISTORY		= 29;
	public const int SAVEI_ZIDOU_SETTEI_ONOFF	= 30;
	public const int SAVEI_ZIDOU_SETTEI_HOUHOU	= 31;
	public const int SAVEI_INVITE_NUM			= 32;
	public const int SAVEI_FUKUBIKI_NUM			= 33;
	public const int SAVEI_FRIEND_POINT			= 34;
	public const int SAVEI_STAGE_FRAME_COUNTER	= 35;
	public const int SAVEI_KILL_ENEMY_NUM		= 36;
	public const int SAVEI_SYOUTAI_FRIEND_TOTAL	= 37;
	public const int SAVEI_SYUUKAKU_NUM			= 38;
	public const int SAVEI_FRIEND_TEAM_NYUUTAI_NUM= 39;
	public const int SAVEI_FRIEND_TUKAWARETA_NUM= 40;
	public const int SAVEI_SOUBI_BOX			= 41;
	public const int SAVEI_ROBOT_EQUIP			= 42;
	public const int SAVEI_AUTO_ENABLE			= 43;
	public const int SAVEI_LAST_STAGEID			= 44;
	public const int SAVEI_LAST_STAGE_DIFFICULTY			= 45;
	public const int SAVEI_BATTLE_NUM_NORMAL	= 46;
	public const int SAVEI_BATTLE_NUM_HARD		= 47;
	public const int SAVEI_BATTLE_NUM_VERY_HARD	= 48;
	public const int SAVEI_AUTO_SAVE_DISABLE	= 49;
	public const int SAVEI_SOUBI_KAIHATSU_DUMMY_FRIEND	= 50;
	public const int SAVEI_APPEAR_BOSS					= 51;
	public const int SAVEI_INSTALL_BONUS_CHECK			= 53;
	public const int SAVEI_NUM_CONTINUE					= 54;
	public const int SAVEI_NUM_STAMINA					= 55;
	public const int SAVEI_NUM_PATROL					= 56;
	public const int SAVEI_NUM_SOUBI_BOX				= 57;
	public const int SAVEI_NUM_HENSHIN					= 58;
	public const int SAVEI_FIRSTNAME_SEED				= 59;
	public const int SAVEI_LASTNAME_SEED				= 60;
	public const int SAVEI_GETSUGAKU_BONUS				= 61;
	public const int SAVEI_INSTALL_BONUS_TOUCHED		= 62;
	public const int SAVEI_SHOP_ICON					= 63;
	public const int SAVEI_SHOP_OSUSUME					= 64;
	public const int SAVEI_STAGE_SPEED					= 65;

	/******************** ようせい済み ********************/

	public const int SAVEI_END							= 66;


	public static readonly int[] defSaveI_ = {
		720	,//ゲーム開始時の知名度
		0	,0	,0	,//SAVEI_1, SAVEI_2, SAVEI_TIME
		0	,//カーソルＸ
		0	,//カーソルＹ
		1	,//固定費の割当信頼+ズレ率（慣れるフレーム数　＝　）
		0	,//アイテム補充用ウェイト
		0	,	//リアライド_話し相手クラス
		0	,//メインのBGM
		0	,//立体レベル
		0	,//スクロールスピード
		1	,//METAN
		0	,//暗いフレームの最大
		2	,//
		0	,//SAVEI_LAMP_FRAME
		0	,//ラック_集まった金額
		0	,//研究ポイント
		1	,//チケット枚数
		0	,//アイテムのレベル変更のために
		0	,//セーブデータのバージョン
		0	,//来場数
		1,	//本部ランク
		0,	//経験値
		Define.MAX_STAMINA,	//スタミナ
		STAMINA_RECOVERY_SECOND-1,	//スタミナを1回復するのに必要な秒数
		0, 	//神社で誘える回数
		-1,	//前回のキャラ誘い用aiResidentずれ
		0,	//装備数
		0,	//大分類ステージの選択方向
		0,	//設定画面 状態表示系テクスチャの★●切り替え
		0,	//土地誘い方法
		4,	//神社で誘った数
		1,	//福引を引ける回数
		0,	//フレンドポイント
		0,	// 戦闘開始からのタイム
		0,	// 今戦闘してるやつの累計倒数
		0,	//戦闘開始時の平均レベル
		0,	//お助けと気合で捕獲した数
		1,	//フレンドチームの入隊数
		0,	//フレンドに使われたと思われる回数
		SOUBI_BOX_ADD,	//装備箱の数
		0,	//ロボット要素のキック数
		0,	//ロボット要素
		-1,	//最後に戦ったステージのID]
		0,	//最後に戦ったステージの難易度
		0,	//勝ち続けた数
		0,	//勝ち続けた数
		0,	//勝ち続けた数
		0,	//自動保存禁止フラグ
		0,	//装備ボックスから開発のダミーフレンド生成フラグ
		0,	//ボスキャラ出現フラグ
		0,	//キャラ作成で使う
		0,	//セーブデータ読込時にインストール特典所持コードをチェックしたかどうか
		0,	//プレイ回数
		0,	//スタミナ購入回数
		0,	//お助けコマンドで使える回数のカウンタ
		0,	//SAVEI_NUM_SOUBI_BOX 装備ボックスの回数
		0,	//SAVEI_NUM_HENSHIN 変身の回数
		0, //SAVEI_FIRSTNAME_SEED オカルト4周年追加用
		0, //SAVEI_LASTNAME_SEED オカルト4周年追加用
		0,	//SAVEI_GETSUGAKU_BONUS 月額課金用
		0,	//SAVEI_INSTALL_BONUS_TOUCHED キャンペーンボタンをもう触ったかどうか
		0,	//SAVEI_SHOP_ICON 商品の種類(マジョリティ53作戦)
		0,	//SAVEI_SHOP_OSUSUME
		1,	//自動ボタンを押す間隔（秒）リアルタイムに動かしている
		0, //ようせい済み
	};
	
	public const int ZIDOU_HOJUU_RANK_HIKUI		= 0;
	public const int ZIDOU_HOJUU_RANK_TAKAI		= 1;
	public const int ZIDOU_HOJUU_SYOZISUU		= 2;

	//フラグ
	public const int FLAG_MERCHANT					= 1 << 0;	//商人来店済み
	public const int FLAG_MENU_KICHI				= 1 << 1;	//本部メニューの規制解除
	public const int FLAG_MENU_KICHI_KENNKYUU		= 1 << 2;
	public const int FLAG_MENU_KICHI_PATROL			= 1 << 4;
	public const int FLAG_MENU_KICHI_HENSHIN		= 1 << 5;
	public const int FLAG_MENU_KICHI_KIGYOU			= 1 << 6;
	public const int FLAG_MENU_KICHI_SOUBI			= 1 << 7;
	public const int FLAG_MENU_RESIDENT				= 1 << 9;	//メニューのJュ民規制解除
	public const int FLAG_MENU_SHOP_ITEM			= 1 << 11;	//ショップメニュー規制解除
	public const int FLAG_MENU_SHOP_GATYA			= 1 << 12;
	public const int FLAG_MENU_KICHI_HENSHIN_NEW_OFF= 1 << 15;	//本部変身のNEW完了
	public const int FLAG_MENU_GATYA_NEW_OFF		= 1 << 16;	//ガチャのNEW完了
	public const int FLAG_MENU_ITEM_SHOP_NEW_OFF	= 1 << 17;	//ショップのアイテムNEW完了
	public const int FLAG_MENU_KICHI_SOUBI_NEW_OFF	= 1 << 18;	//装備開発のNEW完了
	public const int FLAG_MENU_KICHI_OTASUKE_NEW_OFF= 1 << 19;	//本部のお助けNEW完了
	public const int FLAG_MENU_KICHI_PATROL_NEW_OFF	= 1 << 20;	//お外チームのNEW完了
	public const int FLAG_EXPL_BUILD				= 1 << 28;
	public const int FLAG_EXPL_BUILD_ROAD			= 1 << 29;
	public const int FLAG_EXPL_CUSTOMER_FOLLOW		= 1 << 30;

	// マップの（属性/元素/大気）
	public const int ELEMENT_NONE		= 0;
	public const int ELEMENT_YELLOW		= 1;
	public const int ELEMENT_BLUE		= 2;
	public const int ELEMENT_RED		= 3;
	public const int ELEMENT_GREEN		= 4;
	public const int ELEMENT_BLACK		= 5;
	public const int ELEMENT_END		= 6;

	public static readonly string[] ELEMENT_TEXT = { "常闇", "艶月", "爆丘", "破雷", "流那","虚空" };
	public static readonly int[] ELEMENT_COLOR = { AppData.COLOR_BLACK, Color(255,255,  0), ColorRGB(0x0078FF), Color(255,  0,  0), Color(0,192,0), Color(0x800080) };

			public const sbyte YES		= 0;			//男
			public const sbyte NO		= 1;			//女
			
			public const int TICKET_CONTINUE		= 100;		//お手伝いコマンド：手伝いする
			public const int TICKET_STAMINA			= 100;		//スタミナを回復
			public const int TICKET_SOUBIBOX		= 100;		//装備ボックス拡張
			public const int TICKET_PATROL_PER_HOUR	= 100;		//パトロールスピード1時間30％
			public const int TICKET_CLOTH			= 5;        //着せかえ
			public const int TICKET_GETSUGAKU_BONUS	= 50;
			public const int FRIEND_BONUS_JOIN		=50;
			public const int FRIEND_BONUS_BATTLE	=20;
			public const int FRIEND_BONUS_STAGE_CLEAR	= 1;
			public const int FRIEND_POINT_INPUT_ID	= 25;
			public const int FRIEND_BONUS_KAIZOU_POINT_JOIN		= 10;
			public const int FRIEND_BONUS_KAIZOU_POINT_BATTLE	= 5;

	public const int STAMINA_RECOVERY_SECOND	= 3599;//59分59秒
	public const int SOUBI_BOX_ADD	= 10;
	
	//装備箱の拡張数
	
	//int64型の変数
	public const int SAVEL_MONEY				= 0;
	public const int SAVEL_LAST_BOOT_TIME		= 1;
		//前回起動した時刻
	public const int SAVEL_LAST_SAVE_TIME		= 2;
		//前回セーブした時刻
	public const int SAVEL_OFFSETTIME			= 3;
		//正しさ
	public const int SAVEL_LOGIN_DAY_COUNT_TOTAL=		4;
		//ログイン累計
	public const int SAVEL_CREATE_TIME		= 5;
	//SAVEL_CREATE_TIME:セーブ時刻（再生成された時更新される）
	
	public const int SAVEL_LAST_ROULETTE_TIME= 6;
	//SAVEL_LAST_ROULETTE_TIME:ガイアのクーポンを引いた時刻
	
	public const int SAVEL_LAST_GETSUGAKU_BONUS_TIME	= 7;
	public const int SAVEL_BATTLE_KEIKA_FRAME	= 8;
	public const int SAVEL_END					= 9;
	public static readonly long[] defSaveL_ = {
		200,	//スタート時の所持金
		0,	//SAVEL_LAST_BOOT_TIME
		0,	//SAVEL_LAST_SAVE_TIME
		0,	//SAVEL_OFFSETTIME
		0,	//SAVEL_LOGIN_DAY_COUNT_TOTAL
		0,	//SAVEL_CREATE_TIME
		0,	//SAVEL_LAST_ROULETTE_TIME
		0,	//SAVEL_LAST_GETSUGAKU_BONUS_TIME
		0,	//戦闘開始からのコマ数
	};
	
	//string型の変数
	public const int SAVES_NAME			= 0;
	public const int SAVES_END			= SAVES_NAME + 1;
	
	public static readonly string[] defSaveS_ = {		//ようせい中
		"ヤマダハナコ",
		"",
		"",
	};

	public const int SAVEB_KAIRO_SERVICE		= 0;
	public const int SAVEB_STRTBLE				= SAVEB_KAIRO_SERVICE + 1;
	public const int SAVEB_DELAY_EVENTS			= SAVEB_STRTBLE + 1;
	public const int SAVEB_HAVE_CHIPS			= SAVEB_DELAY_EVENTS + 1;
	public const int SAVEB_CHARAS				= SAVEB_HAVE_CHIPS + 1;
	public const int SAVEB_CHIP_MODELS			= SAVEB_CHARAS + 1;
	public const int SAVEB_CLOTH				= SAVEB_CHIP_MODELS + 1;
	public const int SAVEB_COMBINATIONS			= SAVEB_CLOTH + 1;
	public const int SAVEB_COMPANY				= SAVEB_COMBINATIONS + 1;
	public const int SAVEB_COMPANY_SKILL		= SAVEB_COMPANY + 1;
	public const int SAVEB_EQUIP_DATA			= SAVEB_COMPANY_SKILL + 1;
	public const int SAVEB_ITEMS				= SAVEB_EQUIP_DATA + 1;
	public const int SAVEB_KICHI_EQUIP			= SAVEB_ITEMS + 1;
	public const int SAVEB_SOZAI				= SAVEB_KICHI_EQUIP + 1;
	public const int SAVEB_STAGE				= SAVEB_SOZAI + 1;
	public const int SAVEB_STAGE_SHOP			= SAVEB_STAGE + 1;
	public const int SAVEB_SYOUHIN				= SAVEB_STAGE_SHOP + 1;
	public const int SAVEB_SYUMI				= SAVEB_SYOUHIN + 1;
	public const int SAVEB_TEAM_BATTLE			= SAVEB_SYUMI + 1;
	public const int SAVEB_TEAM_PATROL			= SAVEB_TEAM_BATTLE + 1;
	public const int SAVEB_ZISSEKI				= SAVEB_TEAM_PATROL + 1;
	public const int SAVEB_YUUDOU_TEXT			= SAVEB_ZISSEKI + 1;
	public const int SAVEB_FUKUBIKI				= SAVEB_YUUDOU_TEXT + 1;
	
	/*ここからは全て、初期化する時は消す*/
	public const int SAVEB_HUMANS				= SAVEB_FUKUBIKI + 1;
	public const int SAVEB_MAP					= SAVEB_HUMANS + 1;
	public const int SAVEB_EQUIP				= SAVEB_MAP + 1;
	public const int SAVEB_STAGE_MAP			= SAVEB_EQUIP + 1;
	public const int SAVEB_BATTLE_HUMANS		= SAVEB_STAGE_MAP + 1;
	public const int SAVEB_BATTLE_RESIDENTS		= SAVEB_BATTLE_HUMANS + 1;
	public const int SAVEB_EDIT_RESIDENTS		= SAVEB_BATTLE_RESIDENTS + 1;
	public const int SAVEB_KICHI_EQUIPS			= SAVEB_EDIT_RESIDENTS + 1;
	public const int SAVEB_CURRENT_STAGE		= SAVEB_KICHI_EQUIPS + 1;
	public const int SAVEB_STAGE_TREASURE		= SAVEB_CURRENT_STAGE + 1;
	public const int SAVEB_STAGE_EQUIP_REWARD	= SAVEB_STAGE_TREASURE + 1;
	public const int SAVEB_STAGE_SENNOU_REWARD	= SAVEB_STAGE_EQUIP_REWARD + 1;
	public const int SAVEB_STAGE_KAIZOU_REWARD	= SAVEB_STAGE_SENNOU_REWARD + 1;
	public const int SAVEB_BATTLE_BONUS_LOG		= SAVEB_STAGE_KAIZOU_REWARD + 1;
	public const int SAVEB_END					= SAVEB_BATTLE_BONUS_LOG + 1;
	public static readonly byte[][] defSaveB_ = new byte[][] {
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
	};
	
	public Property save_; // NewGame/LoadGame で作る
	
	//ここから下はフレーム単位
	public const int DAY_SECOND		= 18;
		//1日の秒。1秒が18フレーム･･･10日プレイする時は10*18フレーム経過する
	public const int FRAME_TIME		= 240;
		//フレーム1分(5分に)
	public const int ONE_DAY_WEEK	= 4;
		//1日の曜日変化
	public const int CHECK_IN_HOUR	= 11;
		//チェックインを行う時間帯
	public const int CHECK_OUT_HOUR	= 10;
		//チェックアウトを行う時間帯
	public const int WAKEUP_HOUR	= 11;
		//起床時間
	public const int NIGHT_HOUR		= 20;
		//消灯時間
	public const int SAMEDAY_HOUR_START	= 10;
		//同日の最低時間数
 	public const int SAMEDAY_HOUR_LAST	= 17;
		//同日の最高時間数
	
	/*--- ここから下は要再考 ---*/
	public Vector popupMessages_ = new Vector(8);
		//ポップアップメッセージ情報
	public const int POPUP_ASSIST	= 0;
		//お助け
	public const int POPUP_RESEARCH	= 1;
		//技術研究後
	public const int POPUP_MERCHANT	= 2;
		//商人関連
	public const int POPUP_HUMAN	= 4;
		//人間関連
	public const int POPUP_CHARA	= 5;
		//キャラ関連
	public const int POPUP_SHIPPING	= 6;
		//商品出荷
	public const int POPSPEED		= 8;
		//メッセージ表示速度
	public const int POPLENGTH		= 44;
		//メッセージ表示間隔
	public const int PMSG_LAYOUT = 	0;
		//メッセージ表示座標
	public const int PMSG_INTARY = 	1;
		//メッセージデータ
	public const int PMSG_ARG = 	2;
		//メッセージ
	public const int PMSG_END = 	3;
	public const int PMSGINT_START 		= 0;
		//メッセージの開始位置
	public const int PMSGINT_ID = 		1;
		//メッセージのID
	public const int PMSGINT_LENGTH = 	2;
		//メッセージの長さ
	public const int PMSGINT_KEY = 		3;
		//空け方
	public const int PMSGINT_WAIT = 	4;
		//メッセージが消えるまでの時間
	public const int PMSGINT_IS_ANIMATION = 5;
		//アニメーションするか
	public const int PMSGINT_CHARACTER = 6;
		//キャラクター
	public const int PMSGINT_END = 	7;
	
	//チャット吹き出し
	public static string[] talks_;
	
	//新聞・雑誌
	public int[] newsTypes_;
	public string[] newsTitles_;
	public string[] newsTexts_;
	
	public ChipModel[] chipModels_;
	
	public Scene scene_;
	
	public int[] haveChipModels_;
	
	public ResourceManager resChip_;
	
	public const int RESCHIP_SEB_DROP_POS				=  2;
	public const int RESCHIP_SEB_AHIRU					= 83;
	public const int RESCHIP_SEB_KOORI					= 84;
	public const int RESCHIP_SEB_YUKEMURI				= 86;

	//エフェクトクラスのタイプ
	public const int EFF_EXP				= 0;	//エキスペリエンス
	public const int EFF_MONEY				= 1;
	public const int EFF_EFFECT00			= 2;
	public const int EFF_MINUS_NUM			= 3;
	public const int EFF_FUKIDASHI			= 4;
	public const int EFF_COM_ANIM			= 5;
	public const int EFF_GAME_ANIM			= 6;
	public const int EFF_DAMAGE				= 7;	//ダメージ
	public const int EFF_TREASURE_GET		= 8;
	public const int EFF_SP_FUKI			= 9;
	public const int EFF_NUDE				= 10;
	public const int EFF_SYOUHIN_HANBAI		= 11;
	public const int EFF_KAIHUKU			= 12;	//回復
	public const int EFF_GUARD				= 13;	//魔法バリア
	public const int EFF_DAMAGE_CRITICAL	= 14;
	public const int EFF_STAGEOBJ_ANIM		= 15;	//STAGE_OBJ
	public const int EFF_STAR				= 16;
	public const int EFF_BUILD				= 17;
	public const int EFF_VISIT_TIME			= 18;
	public const int EFF_COMBINATION		= 19;	//合体技を使った時のメッセージ
	public const int EFF_FIND_COMBINATION	= 20;
	public const int EFF_FIND_CHIP_BONUS	= 21;
	public const int EFF_CHIP_BONUS			= 22;
	public const int EFF_SYUMI				= 23;
	public const int EFF_HENSHIN			= 24;
	public const int EFF_GET_OBJECT			= 25;
	public const int EFF_COMBO				= 26;
	public const int EFF_TAIHOU004			= 27;

	public Vector effect_;
	//フィールドのエフェクトクラス
	public Vector effectStageMap_;
	//戦場上のエフェクト処理
	public Vector destructSmokes_;
	//破壊してた時に発生する
	public Vector<int[]> buildEffects_;
	//お助けで作った建物にエフェクト付けるやつ
	public const int BUILDEFFECT_ID					= 0;
		//mbuilding.id_
	public const int BUILDEFFECT_FRAME				= 1;
	public const int BUILDEFFECT_TYPE				= 2;
		//厳密にはタイプじゃなくてゲット状態
		//10  ゲット！
		//20:ゲット！建設技術も研究性おめでとう
	public const int BUILDEFFECT_VALUE				= 3;
		//増やす懸賞金額とか諸々
	public const int BUILDEFFECT_END				= 4;
	public static int buildEffectId_;
		// common.command.CmdCloth 127 着せかえバグ対応

	public SecureLong money_ = new SecureLong(AppData.defSaveL_[SAVEL_MONEY]);
	//所持金
	public SecureInt researchPoint_ = new SecureInt(defSaveI_[SAVEI_RESEARCH_POINT]);
	//研究ポイント
	public SecureInt friendPoint_ = new SecureInt(0);
	//フレンドポイント

	private SecureInt stamina_ = new SecureInt(defSaveI_[SAVEI_STAMINA]);
	//スタミナ
	public SecureInt staminaSecond_ = new SecureInt(defSaveI_[SAVEI_STAMINA_SECOND]);
	//スタミナ時間秒

	public SecureInt rank_ = new SecureInt(defSaveI_[SAVEI_HONBU_RANK]);
	//ランク
	private SecureInt exp_ = new SecureInt(defSaveI_[SAVEI_EXP]);
	//経験値

	//地図の付属情報
	
	public bool visibleRange_;
		//見える範囲のフラグ

	//付属説明文字列
	public string[] manualTexts_;
	//装備データ
	public EquipData[] equipData_;
	public EquipKyoukaData[] equipKyoukaData_;
	public EquipShinkaData[] equipShinkaData_;
	public EquipCMBData[] equipCMBData_;
	//アイテムデータ
	public ItemData[] itemData_;
	public Vector<Equip> equips_;
	public Equip robotEquip_;
	private int[] tmpInt4_ = new int[4];
	
	public int buildPopupFrame_;
	public string buildPopupText_;
	public EventData[] eventData_;
	public int[] eventNum_;
	
	public Vector delayEvents_ = new Vector(4, 2);
		//遅延実行でのイベント情報
	public const int EVENT_TEAMMEI_WO_NYUURYOKU_SITEKUDASAI	= 0;
	public const int EVENT_HAZIMETE_HATAKE_TOUCH			= 1;
	public const int EVENT_HATAKE_SPEED_UP_SETSUMEI			= 2;
	public const int EVENT_HATAKE_WO_TOUCHI_SHITE_YASAI_WO_TOROU	= 3;
	public const int EVENT_HAZIMETE_JUUKYO_TOUCH			= 5;
	public const int EVENT_SYOUHIN_SPEED_UP_SETSUMEI		= 6;
	public const int EVENT_SYOUTAI_NO_DOUNYUU				= 7;
	public const int EVENT_HAZIMETE_SYOUTAI_BUTTON			= 8;
	public const int EVENT_OKANE_TOUCH_SASERU				= 9;
	public const int EVENT_HAZIMETE_OKANE_HIROTTA			= 10;
	public const int EVENT_HUTARIME_CHARA_MAKE				= 11;
	public const int EVENT_HUTARIME_CHARA_MAKE2				= 12;
	public const int EVENT_HAZIMETE_GATYA_MAE				= 13;
	public const int EVENT_HAZIMETE_GATYA_ATO				= 14;
	public const int EVENT_HAZIMETE_SUUTSU_KYOUKA			= 15;
	public const int EVENT_HAZIMETE_KIGYOU_BAISYUU			= 16;
	public const int EVENT_SENTOUGAME_SETSUMEI				= 17;
	public const int EVENT_HAZIMETE_HENSHIN_OK				= 18;
	public const int EVENT_HAZIMETE_WAZA_OK					= 19;
	public const int EVENT_HAZIMETE_TEKI_SYUTSUGEN			= 21;
	public const int EVENT_HAZIMETE_POWER_BUSOKU			= 22;
	public const int EVENT_HAZIMETE_FRIEND_SYOUTAI			= 23;
	public const int EVENT_HAZIMETE_KIGYOUBAISYUU_SEIKOU	= 24;
	public const int EVENT_HAZIMETE_SOUBI_HENKOU			= 25;
	public const int EVENT_HAZIMETE_SOUBI_HENKOU_ATO		= 26;
	public const int EVENT_SENTOU_HAZIMETE_HP_HETTEKITA		= 27;
	public const int EVENT_MAIN_HAZIMETE_HP_HETTEKITA		= 28;
	public const int EVENT_JYAKUTEN_SETSUMEI				= 29;
	public const int EVENT_HAZIMETE_TOBIDOUGU				= 30;
	public const int EVENT_HAZIMETE_SORATOBU_TEKI			= 31;
	public const int EVENT_HAZIMETE_GATTAI_GAUGE_TAMARU		= 32;
	public const int EVENT_HAZIMETE_GATTAIWAZA_TSUKAU		= 33;
	public const int EVENT_HAZIMETE_ONIKU_DETEKURU			= 34;
	public const int EVENT_HAZIMETE_OKANE_DETEKURU			= 35;
	public const int EVENT_HAZIMETE_TIME_CAPSUL_SETSUMEI	= 37;
	public const int EVENT_HAZIMETE_AISYOU_HASSEI			= 38;
	public const int EVENT_HAZIMETE_SHINKA					= 39;
	public const int EVENT_YASAI_TSUKUTTEMASUKA_			= 40;
	public const int EVENT_YOUSYOKUJYOU_SETSUMEI			= 41;
	public const int EVENT_SAIKUTSUJYOU_SETUMEI				= 42;
	public const int EVENT_HAZIMETE_PATROL					= 43;
	public const int EVENT_HAZIMETE_PATROL_IKISAKI			= 44;
	public const int EVENT_HAZIMETE_PATROL_TAIIN			= 45;
	public const int EVENT_HAZIMETE_TIME_CAPSUL_KANRYOU		= 46;
	public const int EVENT_HAZIMETE_OTASUKE_COMMAND_HENKOU	= 47;
	public const int EVENT_HAZIMETE_FRIEND_POINT_GET		= 48;
	public const int EVENT_HAZIMETE_FRIEND_POINT_TAMATTA	= 49;
	public const int EVENT_HAZIMETE_NORMAL_GATYA			= 50;
	public const int EVENT_HAZIMETE_ZISSEKI_HIRAITA			= 51;
	public const int EVENT_HAZIMETE_ZISSEKI_GAMEN_SETSUMEI	= 52;
	public const int EVENT_HAZIMETE_ZISSEKI_POINT_GET		= 53;
	public const int EVENT_HAZIMETE_SOUBIHIN_KAIHATSU_FRIEND_SENTAKU	= 54;
	public const int EVENT_HAZIMETE_SOUBIHIN_KAIHATSU_ATO	= 55;
	public const int EVENT_HAZIMETE_SOUBIHIN_KANSEI			= 56;
	public const int EVENT_HAZIMETE_ROULETTE				= 57;
	public const int EVENT_HAZIMETE_ROULETTE_ATO			= 58;
	public const int EVENT_HAZIMETE_BATTLE_MAKETA			= 59;
	public const int EVENT_HAZIMETE_KIGYOUBAISYU_MAKETA		= 60;
	public const int EVENT_HAZIMETE_FRIEND_KYOURYOKU_BATTLE	= 61;
	public const int EVENT_HAZIMETE_OTASUKE_COMMAND_TUKATTA	= 62;
	public const int EVENT_HAZIMETE_ONIKU_TARINAI			= 63;
	public const int EVENT_HAZIMETE_KYODAIKA_SHITA			= 64;
	public const int EVENT_KYODAI_ROBOT_SETSUMEI			= 65;
	public const int EVENT_HAZIMETE_SEMENIIKU_SENTOU_SETSUMEI	= 66;
	public const int EVENT_HAZIMETE_SHISETSU_KOWASARETA		= 67;
	public const int EVENT_HAZIMETE_TAIHOU_SETTI = 68;
	public const int EVENT_HAZIMETE_TAIHOU_DAMAGE_ATAETA = 69;
	public const int EVENT_HAZIMETE_ATARASHI_OTASUKE_COMMAND_HAKKEN = 70;
	public const int EVENT_HAZIMETE_RANK_UP = 71;
	public const int EVENT_HAZIMETE_YUUJYOU_POINT_GET = 72;
	public const int EVENT_SENTOU_TEAM_HUYASUTOIIYO = 73;
	public const int EVENT_PATROL_TEAM_HUYASUTOIIYO = 74;
	public const int EVENT_HAZIMETE_PATROL_KANRYOU = 75;
	public const int EVENT_HAZIMETE_SOUBIHIN_KAIHATSU_SOUBI_SENTAKU = 76;
	public const int EVENT_HAZIMETE_SOUBIHIN_KAIHATSU_MAE = 77;
	public const int EVENT_JYUUKYONO_KENCHIKU_DOUNYUU2 = 78;
	public const int EVENT_JYUUKYONO_KENCHIKU_DOUNYUU3 = 79;
	public const int EVENT_SUIT_KYOUKA_MENU2 = 80;
	public const int EVENT_SUIT_KYOUKA_MENU3 = 81;
	public const int EVENT_KIGYOU_BAISYUU_MENU2 = 82;
	public const int EVENT_KIGYOU_BAISYUU_MENU3 = 83;
	public const int EVENT_HAZIMETE_TATEMONONAI_KENCHIKU_YANE = 86;
	public const int EVENT_HAZIMETE_MICHINOUE_KENCHIKU = 87;
	public const int EVENT_HAZIMETE_TATEMONONAI_KENCHIKU_ZIMEN = 88;
	public const int EVENT_EXPL_BUILD					= 89;
	public const int EVENT_HAZIMETE_HAKAI1 = 90;
	public const int EVENT_HAZIMETE_HAITIGAE = 91;
	public const int EVENT_HAZIMETE_SETTI = 92;
	public const int EVENT_KENKYUU_POINT_TARIMASEN				= 94;
	public const int EVENT_ITEM_MOTTEMASEN				= 95;
	public const int EVENT_TICKET_TARIMASEN				= 96;
	public const int EVENT_ED_START							= 97;
	public const int EVENT_ED_HIGHSCORE						= 98;
	public const int EVENT_ED_LOWSCORE						= 99;
	public const int EVENT_STAMINA_HERANAI_ITEM_GET			= 101;
	public const int EVENT_ANATANO_KOSEIWO_ERANDEKUDASAI	= 102;
	public const int EVENT_ANATANO_SYUMIWO_ERANDEKUDASAI	= 103;
	public const int EVENT_SOUBIHIN_BOX_KAKUTYOU			= 104;
	public const int EVENT_SAISYO_TATEMONO_KENCHIKU			= 105;
	public const int EVENT_HAZIMETE_HATAKE_KENCHIKU			= 106;
	public const int EVENT_ZIDOUHOJUU_ON					= 107;
	public const int EVENT_ZIDOUHOJUU_SETSUMEI_KAU_MAE		= 108;
	public const int EVENT_HAZIMETE_YUUJYOU_POINT_MANTAN	= 109;
	public const int EVENT_ROBOT_KICHI_KANSEI = 110;
	public const int EVENT_HISYO_SOTSUGYOU = 113;
	public const int EVENT_HATAKE_KENCHIKU_SIYOU2 = 114;
	public const int EVENT_HAZIMETE_JAMAMONO_TOUCH = 115;
	public const int EVENT_OTASUKE_COMMAND_HENKOU2 = 117;
	public const int EVENT_HAZIMETE_RARE_TEKI = 118;
	public const int EVENT_HAZIMETE_SOUBI_GET = 119;
	public const int EVENT_HAZIMETE_MICHIGANAI = 120;
	public const int EVENT_HAZIMETE_FRIEND_POINT_GET2 = 121;
	public const int EVENT_MAIKAI_FRIEND_POINT_GET = 122;
	public const int EVENT_HAZIMETE_TATEMONONAI_NI_OKU_SHISETSU_GET =123;
	public const int EVENT_HATAKE_KENCHIKU_SIYOU1 = 124;
	public const int EVENT_FRIEND_NO_IE_WO_TATEMASYOU2 = 125;
	public const int EVENT_HAZIMETE_ONAZI_GATYA = 126;
	public const int EVENT_HAZIMETE_KAIZOU_POINT_GET = 127;
	public const int EVENT_TEKINO_SENTAKU_SETSUMEI = 128;
	public const int EVENT_HAZIMETE_DAMAGE_UKERU = 129;
	public const int EVENT_STAGE_1_1_START = 130;
	public const int EVENT_FRIEND_NO_TATEMONO_KENCHIKU_SITA = 131;
	public const int EVENT_MAIKAI_WAKARE_AISATSU = 132;
	public const int EVENT_MAIKAI_WAKARE_AISATSU_MAE = 133;
	public const int EVENT_MAIKAI_FRIEND_IPPAI = 134;
	public const int EVENT_HAZIMETE_RARE_DROP = 135;
	public const int EVENT_SENTOU_TEAM_HUEMASHITA = 136;
	public const int EVENT_PATROL_TEAM_HUEMASHITA = 137;
	public const int EVENT_IWA_TEKKYO_SHIMAHSITA = 138;
	public const int EVENT_HAZIMETE_COMBO = 139;
	public const int EVENT_JUUMINBOSYUU0 = 140;
	public const int EVENT_JUUMINBOSYUU1 = 141;
	public const int EVENT_JUUMINBOSYUU2 = 142;
	public const int EVENT_JUUMINBOSYUU3 = 143;
	public const int EVENT_HAZIMETE_HAZURE = 144;
	public const int EVENT_HAZIMETE_HAZURE_ROULETTE = 145;
	public const int EVENT_HAZIMETE_TIMECAPSUL_GET = 146;
	public const int EVENT_HAZIMETE_SENNOU_CHARA_SYUTSUGEN = 147;
	public const int EVENT_HAZIMETE_2TEAM_SYUTUGEKI = 148;
	public const int EVENT_HAZIMETE_TIMECAPSUL_NAKAMINAI = 149;
	public const int EVENT_HAZIMETE_BATTLETYUU_HP_ZIDOU_KAIHUKU = 150;
	public const int EVENT_HAZIMETE_TEKINO_HENSHIN_SUIT_SETUMEI = 151;
	public const int EVENT_JUUMINGA_6NIN = 152;
	public const int EVENT_FRIEND_SASOU_TAIIN_IPPAI_MAIKAI = 153;
	public const int EVENT_FRIEND_SASOU_TATEMONO_SENTAKU_MAIKAI = 154;
	public const int EVENT_HAZIMETE_ZIDOUHOJUU_GAMEN = 155;
	public const int EVENT_REVIEW_OREI = 156;
	public const int EVENT_REVIEW_MAE = 157;

	public const int EVENT_STAGE_1_2 = 201;
	public const int EVENT_STAGE_CLEAR_1_1 = 400;
	public const int EVENT_STAGE_CLEAR_1_2 = 401;
	public const int EVENT_STAGE_CLEAR_1_3 = 402;
	public const int EVENT_STAGE_CLEAR_1_4 = 403;
	public const int EVENT_STAGE_CLEAR_1_5 = 404;
	public const int EVENT_STAGE_CLEAR_2_1 = 405;

	public const int EVENT_PATROL_SETSUMEI = 407;

	//建物から起こすチュートリアル
	public const int EV_MES_GEIKASHOKEN		= EVENT_HAZIMETE_OKANE_DETEKURU;
	public const int EV_MES_NORMAL			= EVENT_HAZIMETE_ONIKU_DETEKURU;
	public const int EV_MES_GEKISOU			= EVENT_HAZIMETE_TAIHOU_DAMAGE_ATAETA;
	public const int EV_GATHER_UKERU		= EVENT_HATAKE_WO_TOUCHI_SHITE_YASAI_WO_TOROU;
	public const int EV_FUKIDASHI			= EVENT_HAZIMETE_AISYOU_HASSEI;

	//建物・住人・商品の種類と状態
	public const int CHIP_TYPE_HATAKE		= ChipModel.TYPE_HATAKE;
	public const int CHIP_TYPE_OPENEDBALLET	= ChipModel.TYPE_HOME;
	public const int MODEL_TAIHOU003		= ChipModel.CHIP_TAIHOU003;
	public const int MODEL_TAIHOU004		= ChipModel.CHIP_TAIHOU004;
	public const int SOZAI_TYPE_HATAKE		= SozaiData.TYPE_SOZAI;
	public const int SOZAI_TYPE_FUNEXIST	= SozaiData.TYPE_RESEARCH_POINT;
	public const int SYOUHIN_STATE_WAIT		= SyouhinObject.STATE_WAIT;
	public const int SYOUHIN_STATE_OK		= SyouhinObject.STATE_FINISH;
	public const int PRM_CIRCLE_CODE_M_ONE	= CombinationData.PARAMTYPE_MODEL;
	public const int PRM_CIRCLE_CODE_M_TYPE	= CombinationData.PARAMTYPE_GROUP;
	public const int PRM_CIRCLE_STATE_MEET	= CombinationData.STATE_FINDED;
	public const int HUMAN_STAND			= Human.STATE_NORMAL;
	public const int HUMAN_VANISH			= Human.STATE_HIDE;
	public const int HUMAN_RETURN			= Human.STATE_HOME;
	public const int HUMAN_FWEAK			= Human.STATE_KIZETSU;
	public const int HUMAN_XDIRECT			= Human.STATE_TAIHOU;
	public const int HUMAN_BORDER			= -1;	//キャラ番号なし
	public const int FLAG_KYODAIKA			= Human.FLAG_KYODAIKA;
	public const int FLAG_KYODAIKA_DONE		= 1 << 16;
	public const int STAGE_HUMAN_READY		= StageHuman.STATE_KYODAIKA;
	public const int DEFAULT_EQUIP_LEVEL_MAX	= 500;
	public const int BIKKURI_DURATION		= 200;
	public const int LAYER_SAIKUTSU_POS		= 1;
	public const int EFFECT_SANTEN			= RESGAME_SEB_DESTRUCT_RUN;
	public const int SE_DAMAGE				= RESSOUND_SND_SE_DAMAGE;

	public string[] eventMsgs_;
		//イベントメッセージ

	public VisitAnimeData[] visitAnimeData_;
		//来店アニメデータ

	//ステージのグルー狙った情報
	public StageGroupData[] stageGroupData_;
	//ステージ情報
	public StageData[] stageData_;
	//お外の商人の品情報
	public StageShopData[] stageShopData_;
	//素材情報
	public SozaiData[] sozaiData_;
	//商品（素材を合成して作手code
	public SyouhinData[] syouhinData_;
	//対応表
	public SkillData[] skillData_;
	//ジュ民情報
	public KoseiData[] koseiData_;
	public SyumiData[] syumiData_;
	public MapData[] mapData_;
	public CombinationData[] combinationData_;
	public ClothData[] clothData_;

	public VehicleData[] vehicleData_;
	public TeamBattleData[] teamBattleData_;
	public TeamPatrolData[] teamPatrolData_;

	public KichiEquipData[] kichiEquipData_;

	public CompanyData[] companyData_;

	public CompanySkillData[] companySkillData_;

	public RankData[] rankData_;

	public RouletteData[] rouletteData_;
	public TimeCapsulData[] timeCapsulData_;
	public FukubikiData[] fukubikiData_;
	public ZissekiData[] zissekiData_;
	public YuudouTextData[] yuudouTextData_;
	public NameData[] nameData_;
	public BattleBonusData[] battleBonusData_;

	public data.Character[] characters_;
	//人間リスト
	public Vector<Human> humans_ = new Vector<Human>();

	public static int tapjoyCounter_;

	public Vector<Treasure> treasures_;

	public Vector<int[]> reward_equip_list_;
	public const int REWARD_EQUIP_ID					=  0;
	public const int REWARD_EQUIP_POINT					=  1;
	public Vector<int[]> reward_sennou_list_;
	public const int REWARD_SENNOU_ID					=  0;
	public const int REWARD_SENNOU_POINT				=  1;
	public const int REWARD_SENNOU_ADD_KAIZOU_POINT		= 50;
	public Vector<int[]> reward_kaizou_list_;
	public const int REWARD_KAIZOU_ID					=  0;
	public const int REWARD_KAIZOU_POINT				=  1;
	public const int REWARD_KAIZOU_ADD_KAIZOU_POINT		=  1;

	public Vector[] battleBonusLog_;
	public const int BATTLE_BONUS_ID					= 0;
	public const int BATTLE_BONUS_HUMAN_ID				= 1;
	public const int BATTLE_BONUS_TIME					= 2;

	public Vector<system.billing.ui.BillingItem> salesItem_;
	
	/* 定数 */
	public static int currentSaveSlot_ = 0;

	/** 場所 */
	public string[] characterSource_ = {
							"社長房（ﾎﾟﾁｬﾝﾞﾘ）"
						};
	/* etc */
	public const int CHARA_HISYO	= 0;
	public const int CHARA_HAKASE	= 1;
	
	
	//ステージの選択画面用
	public StageMap stageMap_;
	public Vector<StageHuman> battleHumans_;
	public Vector<StageHuman> battleResidents_;
	public Vector<Human>[] editResidents_;
		//5匹までの敵データ
	public const int EDIT_RESIDENTS_LIMIT			= 5;
		//5匹までのフレンド入隊数
	public KichiEquipData[] kichiEquips_;
	public const int KICHIEQUIP_WAZA0				= 0;
	public const int KICHIEQUIP_WAZA1				= 1;
	public const int KICHIEQUIP_WAZA2				= 2;
	public const int KICHIEQUIP_GATTAI_WAZA			= 3;
	public const int KICHIEQUIP_ROBOT				= 4;

	public StageData currentStage_;
	
	//赤パパだとアッパレ以前途中でやめるとリセットされる
	public bool confirmLose_;

	public Vector<long[]> ticketHistory_;
	
	public System.Collections.Generic.Dictionary<FUKI,string> TextFukidashi_ = new System.Collections.Generic.Dictionary<FUKI,string>();
	public System.Collections.Generic.Dictionary<FUKI,bool> isFukidashiRed_ = new System.Collections.Generic.Dictionary<FUKI,bool>();
	public System.Collections.Generic.Dictionary<FUKI,bool> isFukidashiNotBalloon = new System.Collections.Generic.Dictionary<FUKI,bool>();

	public const int NODE_COST	= 0;
	public const int NODE_HCOST	= 1;
	public const int NODE_X		= 2;
	public const int NODE_Y		= 3;
	public const int NODE_FROM_X= 4;
	public const int NODE_FROM_Y= 5;
	public const int NODE_FIX	= 6;
	public const int NODE_QUEUE	= 7;
	public const int NODE_END	= 8;

	public const int WINDOW1_WIDTH				= 224;
	public const int WINDOW1_HEIGHT				= 200;
	public const int WINDOW2_WIDTH				= 224;
	public const int WINDOW2_HEIGHT				= 174;
	public const int WINDOW3_WIDTH				= 224;
	public const int WINDOW3_HEIGHT				= 205;
	public const int WINDOW4_WIDTH				= 218;
	public const int WINDOW4_HEIGHT				= 186;
	public const int WINDOW5_WIDTH				= 218;
	public const int WINDOW5_HEIGHT				= 154;
	public const int WINDOW6_WIDTH				= 224;
	public const int WINDOW6_HEIGHT				= 174;
	public const int WINDOW7_WIDTH				= 224;
	public const int WINDOW7_HEIGHT				= 174;
	public const int WINDOW8_WIDTH				= 224;
	public const int WINDOW8_HEIGHT				= 174;
	public const int WINDOW9_WIDTH				= 224;
	public const int WINDOW9_HEIGHT				= 174;
	public const int WINDOW10_WIDTH				= 214;
	public const int WINDOW10_HEIGHT			= 118;
	public const int WINDOW11_WIDTH				= 224;
	public const int WINDOW11_HEIGHT			= 174;
	public const int WINDOW13_WIDTH				= 224;
	public const int WINDOW13_HEIGHT			= 174;
	public const int WINDOW14_WIDTH				= 224;
	public const int WINDOW14_HEIGHT			= 174;
	public const int WINDOW15_WIDTH				= 224;
	public const int WINDOW15_HEIGHT			= 174;
	public const int WINDOW16_WIDTH				= 224;
	public const int WINDOW16_HEIGHT			= 174;
	public const int WINDOW17_WIDTH				= 224;
	public const int WINDOW17_HEIGHT			= 174;
	public const int WINDOW18_WIDTH				= 224;
	public const int WINDOW18_HEIGHT			= 174;
	public const int WINDOW19_WIDTH				= 224;
	public const int WINDOW19_HEIGHT			= 174;
	public const int WINDOW20_WIDTH				= 224;
	public const int WINDOW20_HEIGHT			= 174;
	public const int WINDOW21_WIDTH				= 224;
	public const int WINDOW21_HEIGHT			= 189;
	public const int WINDOW22_WIDTH				= 224;
	public const int WINDOW22_HEIGHT			= 174;
	public const int WINDOW23_WIDTH				= 224;
	public const int WINDOW23_HEIGHT			= 174;
	public const int WINDOW24_WIDTH				= 224;
	public const int WINDOW24_HEIGHT			= 174;
	public const int WINDOW25_WIDTH				= 224;
	public const int WINDOW25_HEIGHT			= 191;
	public const int WINDOW26_WIDTH				= 224;
	public const int WINDOW26_HEIGHT			= 174;
	public const int WINDOW27_WIDTH				= 224;
	public const int WINDOW27_HEIGHT			= 174;
	public const int WINDOW28_WIDTH				= 224;
	public const int WINDOW28_HEIGHT			= 174;
	public const int WINDOW29_WIDTH				= 224;
	public const int WINDOW29_HEIGHT			= 192;
	public const int WINDOW30_WIDTH				= 224;
	public const int WINDOW30_HEIGHT			= 174;
	public const int WINDOW31_WIDTH				= 224;
	public const int WINDOW31_HEIGHT			= 174;
	public const int WINDOW32_WIDTH				= 224;
	public const int WINDOW32_HEIGHT			= 174;
	public const int WINDOW33_WIDTH				= 224;
	public const int WINDOW33_HEIGHT			= 174;
	public const int WINDOW34_WIDTH				= 224;
	public const int WINDOW34_HEIGHT			= 174;
	public const int WINDOW35_WIDTH				= 224;
	public const int WINDOW35_HEIGHT			= 195;
	public const int WINDOW36_WIDTH				= 224;
	public const int WINDOW36_HEIGHT			= 191;
	public const int WINDOW37_WIDTH				= 224;
	public const int WINDOW37_HEIGHT			= 174;
	public const int WINDOW38_WIDTH				= 224;
	public const int WINDOW38_HEIGHT			= 174;
	public const int WINDOW39_WIDTH				= 224;
	public const int WINDOW39_HEIGHT			= 174;
	public const int WINDOW40_WIDTH				= 224;
	public const int WINDOW40_HEIGHT			= 174;
	public const int WINDOW41_WIDTH				= 224;
	public const int WINDOW41_HEIGHT			= 174;
	public const int WINDOW42_WIDTH				= 224;
	public const int WINDOW42_HEIGHT			= 174;
	public const int WINDOW43_WIDTH				= 224;
	public const int WINDOW43_HEIGHT			= 174;
	public const int WINDOW44_WIDTH				= 210;
	public const int WINDOW44_HEIGHT			= 143;
	public const int WINDOW45_WIDTH				= 224;
	public const int WINDOW45_HEIGHT			= 195;
	public const int WINDOW46_WIDTH				= 224;
	public const int WINDOW46_HEIGHT			= 174;
	public const int WINDOW47_WIDTH				= 224;
	public const int WINDOW47_HEIGHT			= 174;
	public const int WINDOW48_WIDTH				= 224;
	public const int WINDOW48_HEIGHT			= 174;
	public const int WINDOW49_WIDTH				= 224;
	public const int WINDOW49_HEIGHT			= 174;
	public const int WINDOW50_WIDTH				= 224;
	public const int WINDOW50_HEIGHT			= 174;
	public const int WINDOW51_WIDTH				= 224;
	public const int WINDOW51_HEIGHT			= 174;
	public const int WINDOW52_WIDTH				= 224;
	public const int WINDOW52_HEIGHT			= 174;
	public const int WINDOW53_WIDTH				= 224;
	public const int WINDOW53_HEIGHT			= 174;
	public const int WINDOW54_WIDTH				= 224;
	public const int WINDOW54_HEIGHT			= 174;
	public const int WINDOW55_WIDTH				= 224;
	public const int WINDOW55_HEIGHT			= 174;
	public const int WINDOW56_WIDTH				= 224;
	public const int WINDOW56_HEIGHT			= 174;
	public const int WINDOW57_WIDTH				= 224;
	public const int WINDOW57_HEIGHT			= 174;
	public const int WINDOW58_WIDTH				= 224;
	public const int WINDOW58_HEIGHT			= 174;
	public const int WINDOW59_WIDTH				= 174;
	public const int WINDOW59_HEIGHT			= 186;
	public const int WINDOW60_WIDTH				= 224;
	public const int WINDOW60_HEIGHT			= 192;
	public const int WINDOW61_WIDTH				= 224;
	public const int WINDOW61_HEIGHT			= 174;
	public const int WINDOW62_WIDTH				= 224;
	public const int WINDOW62_HEIGHT			= 174;
	public const int WINDOW63_WIDTH				= 224;
	public const int WINDOW63_HEIGHT			= 174;
	public const int WINDOW64_WIDTH				= 224;
	public const int WINDOW64_HEIGHT			= 197;
	public const int WINDOW65_WIDTH				= 224;
	public const int WINDOW65_HEIGHT			= 174;
	public const int WINDOW66_WIDTH				= 224;
	public const int WINDOW66_HEIGHT			= 174;
	public const int WINDOW67_WIDTH				= 224;
	public const int WINDOW67_HEIGHT			= 174;
	public const int WINDOW68_WIDTH				= 224;
	public const int WINDOW68_HEIGHT			= 195;
	public const int WINDOW69_WIDTH				= 224;
	public const int WINDOW69_HEIGHT			= 163;
	public const int WINDOW70_WIDTH				= 224;
	public const int WINDOW70_HEIGHT			= 174;
	public const int WINDOW71_WIDTH				= 224;
	public const int WINDOW71_HEIGHT			= 174;
	public const int WINDOW72_WIDTH				= 176;
	public const int WINDOW72_HEIGHT			= 90;
	public const int WINDOW73_WIDTH				= 224;
	public const int WINDOW73_HEIGHT			= 177;
	public const int WINDOW74_WIDTH				= 224;
	public const int WINDOW74_HEIGHT			= 174;
	public const int WINDOW75_WIDTH				= 224;
	public const int WINDOW75_HEIGHT			= 174;
	public const int WINDOW76_WIDTH				= 224;
	public const int WINDOW76_HEIGHT			= 140;
	public const int WINDOW77_WIDTH				= 224;
	public const int WINDOW77_HEIGHT			= 174;
	public const int WINDOW78_WIDTH				= 224;
	public const int WINDOW78_HEIGHT			= 192;
	public const int WINDOW79_WIDTH				= 224;
	public const int WINDOW79_HEIGHT			= 174;
	public const int WINDOW80_WIDTH				= 234;
	public const int WINDOW80_HEIGHT			= 136;
	public const int WINDOW81_WIDTH				= 222;
	public const int WINDOW81_HEIGHT			= 172;
	public const int WINDOW82_WIDTH				= 222;
	public const int WINDOW82_HEIGHT			= 172;
	public const int WINDOW83_WIDTH				= 232;
	public const int WINDOW83_HEIGHT			= 172;
	public const int WINDOW84_WIDTH				= 232;
	public const int WINDOW84_HEIGHT			= 172;
	public const int WINDOW85_WIDTH				= 232;
	public const int WINDOW85_HEIGHT			= 210;

	//季節
	public static readonly string[] SEASON_TEXT = { "haru", "natu", "aki", "huyu" };
	public const int SEASON_SPRING		= 0;
	public const int SEASON_SUMMER		= 1;
	public const int SEASON_AUTUMN		= 2;
	public const int SEASON_WINTER		= 3;
	public const int SEASON_END	= 4;

	//装備のパラメータ制限
	public const int MAX_CHIP_PARAM = 999;
	public const int MAX_CHIP_PRICE = 999999;
	public const int MAX_GROUND_POWER = 100;

	//キャラパラメータ
	public const int MAX_CHARA_PARAM = 99999;

	//フレンドポイント
	public const int MAX_FRIEND_POINT = 9999;

	//チケット所持枚数
	public const int MAX_TICKET = 99999;

	//iOS版
	public const int IOS_BATTLE_TEAM_ADD_RANK = 20;
	public const int IOS_PATROL_TEAM_ADD_RANK = 50;
	public string platform_;
	//：ビルドする時だけ変える
	public bool alphaRectPossible_;

	//エンディング
	public const int ENDING_YEAR		= 16;
		//エンディング始まる年

	//1マスの大きさ
	public static readonly int[][] DIRECT1 = {AppFinal.DIRECT1, AppFinal.DIRECT_REVERSE1, AppFinal.DIRECT3, AppFinal.DIRECT_REVERSE3};
	public static readonly int[][] DIRECT2 = {AppFinal.DIRECT2, AppFinal.DIRECT_REVERSE2, AppFinal.DIRECT4, AppFinal.DIRECT_REVERSE4};
	public static readonly int[][] DIRECT3 = {AppFinal.DIRECT3, AppFinal.DIRECT_REVERSE3, AppFinal.DIRECT2, AppFinal.DIRECT_REVERSE2};
	public static readonly int[][] DIRECT4 = {AppFinal.DIRECT4, AppFinal.DIRECT_REVERSE4, AppFinal.DIRECT1, AppFinal.DIRECT_REVERSE1};

	public static readonly int[] DIRECT1_DIR = {Main.KEY_RIGHT, Main.KEY_LEFT, Main.KEY_UP, Main.KEY_DOWN};
	public static readonly int[] DIRECT3_DIR = {Main.KEY_UP, Main.KEY_DOWN, Main.KEY_LEFT, Main.KEY_RIGHT};
	public static readonly int[] DIRECT4_DIR = {Main.KEY_DOWN, Main.KEY_UP, Main.KEY_RIGHT, Main.KEY_LEFT};

	public static readonly int[][] MOVE_POINT_DIR = {
		new[] { Main.KEY_RIGHT, Main.KEY_LEFT, Main.KEY_UP, Main.KEY_DOWN},
		new[] { Main.KEY_LEFT, Main.KEY_RIGHT, Main.KEY_DOWN, Main.KEY_UP},
		new[] { Main.KEY_DOWN, Main.KEY_UP, Main.KEY_RIGHT, Main.KEY_LEFT},
		new[] { Main.KEY_UP, Main.KEY_DOWN, Main.KEY_LEFT, Main.KEY_RIGHT},
	};

	public static readonly int[][][] QUEUE_OFFSET = {
		new[] {new[] {-2, -1},new[] { 2, -1},new[] {-2,  1},new[] { 2,  1},new[] { 0, -2},new[] { 0,  2},new[] {-4,  0},new[] { 4,  0},new[] {-2, -3}},
		new[] {new[] {-2, -1},new[] { 2, -1},new[] {-2,  1},new[] { 2,  1},new[] { 0, -2},new[] { 0,  2},new[] {-4,  0},new[] { 4,  0},new[] { 2, -3}},
		new[] {new[] {-2,  1},new[] { 2,  1},new[] {-2, -1},new[] { 2, -1},new[] { 0,  2},new[] { 0, -2},new[] { 4,  0},new[] {-4,  0},new[] { 2,  3}},
		new[] {new[] { 2,  1},new[] {-2,  1},new[] { 2, -1},new[] {-2, -1},new[] { 0,  2},new[] { 0, -2},new[] { 4,  0},new[] {-4,  0},new[] {-2,  3}}
	};
	public const int QUEUE_DISTANCE = 2;

	//この数値÷FPSが消えるまでの秒数 X+300フレーム
	public const int ERASE_NEW_WAIT = 40;

	public Vector strTable_ = new Vector();
	public int saveLine_ = 0;
	public int loadLine_ = 0;

	private static JRandom random = JRandom.Create();

	private Vector<Building> _tmp_build_list;
	private Vector<Human> _tmp_friend_list;
	private Vector<CompanyData> _tmp_kogaisya_list;
	private int _tmp_chip_find_num;
	private int _tmp_item_find_num;
	private int _tmp_suit_num;
	private int _tmp_soubi_kaihtasu_ok_num;
	private int _tmp_resident_friend_num;
	private int _tmp_resident_num;
	private int _tmp_youbi;

	private int[] playSeFinal_table = {
			RESSOUND_SND_SE_ATTACK01
			,RESSOUND_SND_SE_COIN
			,RESSOUND_SND_SE_GAMEOVER01
 			,RESSOUND_SND_SE_INVADER01			//ダメージは
			,RESSOUND_SND_SE_INVADER02			//ませんてき
			,RESSOUND_SND_SE_ITO_GA_SURUSURU 	//もしかして暗器
			,RESSOUND_SND_SE_LAMU_CHAN01		//相性
			,RESSOUND_SND_SE_PYUIIIIIN01
			,RESSOUND_SND_SE_PYUIIIIIN02
			,RESSOUND_SND_SE_QUESTION01
			,RESSOUND_SND_SE_QUESTION02
			,RESSOUND_SND_SE_SHUWAWAWAAAAN01
			,RESSOUND_SND_SE_TREASURE_CHEST
			,RESSOUND_SND_NYUUKIN
			,RESSOUND_SND_SHUKKIN
			,RESSOUND_SND_SMILE
			,RESSOUND_SND_SETUP
			,RESSOUND_SND_REMOVE
			,RESSOUND_SND_SE01
			,RESSOUND_SND_SE02
			,RESSOUND_SND_SE_FANFALE
			,RESSOUND_SND_SE_06_DECIDE
			,RESSOUND_SND_SE_HEAL
			,RESSOUND_SND_SE_PINGPONG
			,RESSOUND_SND_RUNAWAY
			,RESSOUND_SND_SE_KAIROQUEST_SEMAGICHEAL
			,RESSOUND_SND_SE_PYRAMID_SE_CAPSTONEA
			,RESSOUND_SND_SE_PYRAMID_SE_CAPSTONEB
			,RESSOUND_SND_SE_04_NYUKIN
			,RESSOUND_SND_SE_05_SHUKKIN
			,RESSOUND_SND_SE_KAIROQUEST_SEATTACKMNST1
			,RESSOUND_SND_SE_KAIROQUEST_SEATTACKMNST2
			,RESSOUND_SND_SE_KAIROQUEST_SEATTACKSWORD
			,RESSOUND_SND_SE_DAMAGE
			,RESSOUND_SND_SE_DEATH
			,RESSOUND_SND_SE_SLASH
			,RESSOUND_SND_SE_SLIDE
			,RESSOUND_SND_SE_EVOLUTION_SK
			,RESSOUND_SND_SE_HINAWA_KN
			,RESSOUND_SND_SE_MAGICFIRE_BD
			,RESSOUND_SND_SE_PIPOPAPO_AM
			,RESSOUND_SND_SE_BOMB_B_SY
			,RESSOUND_SND_RENAI_FANFARE
	};

	private int[] transormTopView_tmp = new int[2];
	private int[] transormIsometricView_tmp = new int[2];

	private const int SENDSTATE_WAIT	= 0;
	private const int SENDSTATE_CONNECTING	= 1;
	private int sendState_ = SENDSTATE_WAIT;

	private int[] crossPointTmp_;
	private int[][] crossPoint2Tmp_ = { new int[2], new int[2] };

	public const int GETSUGAKU_FRIEND_COST_BONUS	= 25;
	public const int GETSUGAKU_RESEARCH_POINT_BONUS = 25;
	public const int GETSUGAKU_MONEY_BONUS = 2500;
	
	/** お金と研究ポイントを実際に払う処理 */
	private int _research_point_sub_temp;
	private int _friend_point_sub_temp;
	
	private int[] getOrderPosition_tmp = new int[3];

	// 0:メニュー表示・メニュー操作・起動反映
	// 1:メニュー操作・起動反画反映（画面戻る用）
	// 2: ネットワーク対戦開始（WiFi用）

	private int[] _command_rect = new int[5];

	private const int FUKI_SKILL = 37;
		//スキルボタンの文字列がwidthが足りなくてprintできない

	private int[] getEvenlyDivisionArea_tmp_ = new int[4];

	public const int GOBJTYPE_FUKIDASHI			=  0;
	public const int GOBJTYPE_HUMAN				=  1;
	public const int GOBJTYPE_MAPCHIP			=  2;
	public const int GOBJTYPE_GAME				=  3;
	public const int GOBJTYPE_COM				=  4;
	public const int GOBJTYPE_LANTERN			=  5;
	public const int GOBJTYPE_PARAMETER_UP		=  6;
	public const int GOBJTYPE_RESEARCH			=  7;
	public const int GOBJTYPE_CONSTRUCT_MODEL	=  8;
	public const int GOBJTYPE_NO_CLIP_MAPCHIP	=  9;
	public const int GOBJTYPE_GAUGE				= 10;
	public const int GOBJTYPE_MAPCHIP_HIGHLIGHT	= 11;
	public const int GOBJTYPE_VEHICLE			= 12;
	public const int GOBJTYPE_TIME				= 13;
	public const int GOBJTYPE_USE_BUILDING		= 14;
	public const int GOBJTYPE_BG				= 15;
	public const int GOBJTYPE_STAGE_HUMAN		= 16;
	public const int GOBJTYPE_SOZAI				= 17;
	public const int GOBJTYPE_SHADOW			= 18;
	public const int GOBJTYPE_NUM				= 19;
	public const int GOBJTYPE_STAGE_OBJ			= 20;
	public const int GOBJTYPE_CHIPMODEL			= 21;
	public const int GOBJTYPE_GAUGE_KYODAIKA	= 22;
	public const int GOBJTYPE_TIME_ATO			= 23;
	public const int GOBJTYPE_VEHICLE_SHADOW	= 24;
	public const int GOBJTYPE_CHARACTER			= 25;
	public const int GOBJTYPE_STAGE_TAIHOU		= 26;
	public const int GOBJTYPE_MAPCHIP_SCALE		= 27;
	public const int GOBJTYPE_POWER_GAUGE		= 28;
	public const int GOBJTYPE_GAUGE_STAGE		= 29;
	public const int GOBJTYPE_CHIP_BG			= 30;

	public const int GOBJTYPEBITS_ALL			= int.MaxValue;

	public const int GOBJP_TYPE			= 0;
	public const int GOBJP_ID			= 1;
	public const int GOBJP_DEPTH		= 2;
	public const int GOBJP_SEB			= 3;
	public const int GOBJP_FRAME		= 4;
	public const int GOBJP_X			= 5;
	public const int GOBJP_Y			= 6;
	public const int GOBJP_SX			= 7;
	public const int GOBJP_SY			= 8;
	public const int GOBJP_TX			= 9;
	public const int GOBJP_TY			= 10;
	public const int GOBJP_FLAG			= 11;
	public const int GOBJP_LAYER		= 12;
	public const int GOBJP_ALPHA		= 13;
	public const int GOBJP_SCALE		= 14;
	public const int GOBJP_END			= 15;
	
	private int[] gameObjectSize_ = new int[GOBJTYPE_NUM];
	private int[][][] gameObjects_ = JTool.MakeArray<int[][][]>(GOBJTYPE_NUM, 0);
	
	public const int ZSCALE						= 100;
	public const int ZLIST_NORMAL				= 0;
	public const int ZLIST_OFFSCREEN			= 1;
	public const int ZLIST_TOP					= 2;
	public const int ZLIST_STAGE				= 3;
	public const int ZLIST_BUILDING				= 4;
	public const int ZLIST_END					= 5;
	
	public const int GOBJFLAG_CLIP_RIGHT		= 1;
	public const int GOBJFLAG_CLIP_LEFT			= 1 << 1;
	public const int GOBJFLAG_CLIP_RIGHT2		= 1 << 2;
	public const int GOBJFLAG_CLIP_LEFT2		= 1 << 3;
	public const int GOBJFLAG_DARK				= 1 << 4;
	public const int GOBJFLAG_CLIP_RIGHT3		= 1 << 5;

	public bool chip_only_;

	private int _zsort_tmp_buffer_size = 400; //適当です。
	private int[][] _zsort_tmp_buffer = JTool.MakeArray<int[][]>(400, 15);
	
	public static int _ZSORT_CNT = 0;
	public static int _SQRT_CNT_NOT_HIT;
	public static int _SQRT_CNT;
	
	public static float[] _sqrt = new float[8000];

	public int drawCounter_;

	private float[] _hsv = {0.0f, 0.0f, 0.0f};
	
	//canvasを描画する順番。同じ場合は配列の若い方から描画される。背景、キャラ、エフェクト、背景ギミックなど大まかに分けたい物に使う
	public const int LAY_SHADOW					=  0;
	public const int LAY_ICON_OKU				=  1;
	public const int LAY_ICON_KOTEI_OKU			=  2;
	public const int LAY_FOOT					=  3;
		
	public const int LAY_BODY					=  5;
	public const int LAY_HEAD					=  6;
	public const int LAY_EYE					=  7;
	public const int LAY_MOUTH					=  8;
	public const int LAY_HAIR					=  9;
	public const int LAY_ACCESSORY				= 10;
	public const int LAY_HAND					= 11;
	public const int LAY_ICON_TEMAE				= 12;
	public const int LAY_ICON_KOTEI_TEMAE		= 13;

	public const int GAUGE01_ORANGE		= 0;
	public const int GAUGE01_GREEN		= 1;
	public const int GAUGE01_BLUE		= 2;

	public const int GAUGE02_ORANGE		= 0;
	public const int GAUGE02_GREEN		= 1;
	public const int GAUGE02_BLUE		= 2;

	public const int ICON00_RESEARCH		= 0;

	//施設でかかる固定費
	public static readonly int[] GRADE = {
		0
		, 15,	30,		45,		120,	2250,	5000,		10000,		12500,		25000,		50000
		, 100000};

	public const int EFFECT00_MAX_FRAME		= 12;
	public const int EFFECTFLAG_ALL			= int.MaxValue;

	private kairo.unity.ui.Image imgTemporary_;
	private kairo.unity.ui.Graphics graTemporary_;
	private kairo.unity.ui.Graphics bakTemporary_;

	public const int FILL_MARGIN_W			= 4;
	public const int FILL_MARGIN_H			= 1;

	public bool loginAddBonus_;
	public const int LOGIN_BONUS_MAX		= 100;

	private long oldSecond_;
	private long currentSecond_;

	public Vector<SubForm> delayForms_ = new Vector<SubForm>();

	public const int COST_ONIKU				= 15;

	public const int MENU_W					= 35;
	public const int MENU_H					= 35;

	public int syoutaiEffect_;

	private static bool soft_menu_new_chip_;
	private static bool soft_menu_new_human_;
	private static bool soft_menu_new_stage_;
	private static bool soft_menu_new_item_;
	private static bool soft_menu_new_kenkyu_;
	private static bool soft_menu_new_sonota_;

	private static int _srectIndex;
	private static int[][] _srect = NewSRect(256);

	public static readonly int[] RANDOM_LIST = { 7, 3, 9, 0, 5, 1, 8, 4, 6, 2 };
	public static readonly int[] RANDOM_ADD = { 3, 7, 1, 9, 3, 1, 7, 9, 1, 3, 9, 7, 1 };
	public static int[] _random;
	private static readonly global::System.Random random_ = new global::System.Random();
	private static int _hugou;
	private static int _randoAddIndex;

	private int _draw_top_frame;

	public const int STATUS_W				= 92;

	private static int[] getTimeElements_result = new int[5];

	public static bool lineup_;
	public static bool showAd_;

	public const int TICKET_HISTORY_MAX_NUM						= 50;
	public const int TICKET_PURCHASE_HISTORY_MAX_DISPLAY_NUM	= 7;

	public const string PACKAGE_NAME_KAIROCLUB = "net.welmelia.android.kairoclub";

	public int _effAutoSave;

	private static int _effClockReceiver = -1;

	public static bool enableColckReceiver_ = true;

	private static int[] getCalendar_result;
	
	public java.lang.JThread resumeThread_;
}
}
