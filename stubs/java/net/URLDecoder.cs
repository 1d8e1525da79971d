// java.net.URLDecoder: decodes application/x-www-form-urlencoded text (UTF-8).
using System;

namespace java.net
{
	public static class URLDecoder
	{
		public static string Decode(string s) { return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' ')); }
	}
}
