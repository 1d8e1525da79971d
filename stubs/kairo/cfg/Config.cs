// The framework's app settings. The game's cfg.MyConfig derives from it; Init takes over MyConfig's values of the same names.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace kairo.common.cfg
{
	public class Config
	{
		public static bool DEBUG = false;
		public static bool DEBUG_CMD = false;
		public static bool DEBUG_CMD_DEV = false;
		public static bool DEBUG_FAST = false;
		public static bool PRINT = false;
		public static bool SHOW_DEBUG = false;
		public static bool SHOW_MEM = false;
		public static bool PTW = false;
		public static bool UNITY_EDITOR = false;
		public static bool MUTE_SE = false;
		public static bool TRIAL_VERSION = false;
		public static bool REGIST_ENABLE = false;
		public static bool ADMOB_ENABLE = false;
		public static int APPLI_TYPE = 0;
		public static int PID = 0;

		// Server addresses, all under the server stand-in's base address.
		public static string URL_SITE { get { return HostSettings.ServerUrl + "site/"; } }
		public static string URL_DATA { get { return HostSettings.ServerUrl + "data/"; } }
		public static string URL_REGIST { get { return HostSettings.ServerUrl + "regist?pid=" + PID; } }
		public static string URL_REGIST_SCORE { get { return HostSettings.ServerUrl + "regist_score?pid=" + PID; } }
		public static string URL_GET_SCORE { get { return HostSettings.ServerUrl + "get_score?pid=" + PID; } }
		public static string URL_RANKING { get { return HostSettings.ServerUrl + "ranking?pid=" + PID; } }
		public static string KAIRO_ACOUNT_SERVER { get { return HostSettings.ServerUrl + "account/"; } }
		public static string BRIRILIN_ACOUNT_SERVER { get { return KAIRO_ACOUNT_SERVER; } }

		// jarUrl (where the original app was installed from) has no use here. Copies the static fields of the
		// calling assembly's Config subclasses into the same-named fields here.
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Init(string jarUrl)
		{
			Type[] types;
			try { types = Assembly.GetCallingAssembly().GetTypes(); }
			catch (ReflectionTypeLoadException e) { types = e.Types; }
			foreach (Type t in types)
			{
				if (t == null || !t.IsSubclassOf(typeof(Config))) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
				{
					FieldInfo mine = typeof(Config).GetField(f.Name, BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
					if (mine != null && !mine.IsLiteral && mine.FieldType == f.FieldType) mine.SetValue(null, f.GetValue(null));
				}
			}
		}
	}
}
