/*
 * Joins page-view path parts into one slash-separated string, which is then dropped, and sends
 * nothing; DispatchPageView does nothing either.
 */
using kairo.unity.util;

namespace analytics {
	//
	// Analytics登録用Trackerのwrapper
	//
	public class AnalyticsTracker
	{
		private const string PROPERTY_ID = "UA-00000000-0";

		//
		// ページビューを登録する(URLのパスを省略したバージョン)
		// Trackerで指定したdomainNameに付加したいパスを各パラメータに指定する
		//
		public static void TrackPageView (bool packageName, params string[] p) {
			TrackPageViewId(packageName, PROPERTY_ID, p);
		}

		//
		// ページビューを登録する
		//
		public static void TrackPageViewId (bool packageName, string id, params string[] p) {
			// Puts '/' only between parts, e.g. ("menu", "shop") gives "menu/shop", and an empty
			// array leaves path empty.
			string path = string.Empty;
			for (int i=0; i<p.Length; i++) {
				if(i != 0) {
					path += "/";
				}
				path += p[i];
			}
			// 送信先の解析サービスはない（ページビューはどこにも送らない）
		}

		public static void DispatchPageView () {
		}
	}
}
