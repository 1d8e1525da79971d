/*
 * Holds app-wide settings as static fields and constants on a Config subclass. The debug-related
 * flags are derived from DEBUG and PTW once, during static initialization, so later assignments to
 * DEBUG or PTW do not update them.
 */
using java.lang;
using kairo.common.cfg;
using UnityEngine;

namespace cfg {
	public class MyConfig : Config
	{
		// VERSION
		public static int APPLI_TYPE				= 2;
		public const bool BRIRILIN_SERVICE		= true;

		public static bool DEBUG;
		public static bool PTW;
		
		/// <summary>
		/// Static initializers run in declaration order and DEBUG and PTW have no initializer, so
		/// both are still false here; COUNT_ENABLE, PRINT and USE_UNUSE_CHECK therefore start
		/// false, as do DEBUG_CMD, SHOW_DEBUG and SHOW_FPS below.
		/// </summary>
		public static bool COUNT_ENABLE		= DEBUG ? true : false;
		public static bool PRINT			= DEBUG ? true : false;
		public static bool USE_UNUSE_CHECK	= DEBUG && !PTW ? true : false;

		public static int LANGUAGE					= 1;

		public static bool LANDSCAPE_GAME			= true;
		
		public static bool HTTPS 					= false;
		public static bool LOWDEPTH_TEST			= false;

		public static bool FULLSCREEN				= true;

		public static int AD_SIZE					= 4;

		public static bool LOCALIZE_FONT_SCALE		= false;

		public static bool ICLOUD 					= false;
		
		public static string BASE64_PUBLIC_KEY  = "YOUR_BASE64_PUBLIC_KEY";

		public static string AD_UNIT_ID				= "ca-app-pub-0000000000000000/0000000000";
		
		public static bool TRACE_URL		= true;

		public static bool DEBUG_UID		= true;
		public static string UID			= "NULLGWDOCOMO";
		
		public static bool REGIST_ENABLE = true;
		
		public static bool TRIAL_VERSION	= false;

		public static bool ADMOB_ENABLE			= true;

		public static bool DEBUG_CMD		= DEBUG ? true : false;
		public static bool SHOW_DEBUG		= DEBUG && !PTW ? true : false;
		public static bool SHOW_FPS			= DEBUG && !PTW ? true : false;
		/// <summary>
		/// The &amp;&amp; false term makes SHOW_MEM false whatever DEBUG holds.
		/// </summary>
		public static bool SHOW_MEM			= DEBUG && false ? true : false;
		
		public static bool UNITY_EDITOR		= false;
		
		public const bool LINEUP_FORM		= true;
		
		public const bool ZENGAMEN_KOUKOKU	= true;
		
		public const bool VARIDITY_PERIOD_ENABLE		= true;
		public const bool SHOW_DEBUG_CMD		= true;
		
		public static int PID = 112;

		// 機種別リリースアプリケーション名
		public static string APPLI_NAME = "Fight_en";

		/// <summary>
		/// Screen and game area are both 240 by 240; Character.DrawBustup clips to the same 240
		/// width.
		/// </summary>
		public const int SCREEN_WIDTH      = 240;
		public const int SCREEN_HEIGHT     = 240;
		public const int GAMESCREEN_WIDTH  = 240;
		public const int GAMESCREEN_HEIGHT = 240;

		public static string OUTPUT_CSV_NAME = "Legends of Heropolis";

		public static bool IS_CAPTURE			= false;
	}
}
