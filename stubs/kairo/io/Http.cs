// HTTP client (System.Net.Http) for the game's requests; the addresses come from Config (the server stand-in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace kairo.unity.io
{
	public static class Http
	{
		static readonly HttpClient client_ = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		static string errorText_;
		static int errorCode_;

		// GET, or POST when post is set or data is given. Answers the body; throws IOException on failure and keeps the error.
		public static byte[] Connect(string url, byte[] data, bool post)
		{
			lock (client_)
			{
				errorText_ = null;
				errorCode_ = 0;
			}
			try
			{
				HttpRequestMessage req = new HttpRequestMessage(post || data != null ? HttpMethod.Post : HttpMethod.Get, url);
				if (req.Method == HttpMethod.Post) req.Content = new ByteArrayContent(data ?? new byte[0]);
				using (HttpResponseMessage res = client_.Send(req))
				using (MemoryStream m = new MemoryStream())
				{
					res.Content.ReadAsStream().CopyTo(m);
					if (!res.IsSuccessStatusCode) throw Fail((int)res.StatusCode, "HTTP " + (int)res.StatusCode + " " + res.ReasonPhrase, null);
					return m.ToArray();
				}
			}
			catch (HttpError) { throw; }
			catch (Exception e) { throw Fail(-1, e.Message, e); }
		}

		// With parts set, the body holds several parts, each a 4-byte big-endian length and that many bytes.
		public static byte[][] Connect(string url, byte[] data, bool post, bool parts)
		{
			byte[] body = Connect(url, data, post);
			if (!parts) return new byte[][] { body };
			List<byte[]> list = new List<byte[]>();
			for (int p = 0; p + 4 <= body.Length;)
			{
				int n = (body[p] << 24) | (body[p + 1] << 16) | (body[p + 2] << 8) | body[p + 3];
				p += 4;
				if (n < 0 || p + n > body.Length) throw Fail(-2, "broken parts", null);
				byte[] b = new byte[n];
				Array.Copy(body, p, b, 0, n);
				list.Add(b);
				p += n;
			}
			return list.ToArray();
		}

		class HttpError : IOException
		{
			public HttpError(string text, Exception inner) : base(text, inner) { }
		}

		static IOException Fail(int code, string text, Exception inner)
		{
			lock (client_)
			{
				errorCode_ = code;
				errorText_ = text;
			}
			return new HttpError(text, inner);
		}

		public static string GetErrorText()
		{
			lock (client_) return errorText_;
		}

		public static string PopErrorText()
		{
			lock (client_)
			{
				string t = errorText_;
				errorText_ = null;
				return t;
			}
		}

		public static int PopErrorCode()
		{
			lock (client_)
			{
				int c = errorCode_;
				errorCode_ = 0;
				return c;
			}
		}
	}
}
