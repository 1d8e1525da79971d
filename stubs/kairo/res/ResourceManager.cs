// Art and sound banks of one resource (.dat). The original packed images, sprite banks (seb) and sounds; here a .dat is a
// plain-text manifest that declares blank ones, so that every index the game uses exists and has a size.
//
// Manifest format (UTF-8, one entry a line, '#' starts a comment, blank lines ignored; indexes "A" or a range "A-B"):
//   img A-B WxH                                               blank images img[A..B], W x H pixels
//   seb A-B [frames=N] [layers=N] [size=WxH] [img=K] [types=T0,T1..]  sprite banks seb[A..B]: N frames (default 1), each
//                                                             of N layers (default 1); every sprite is W x H (default 16x16)
//                                                             at offset 0,0 from image K (default 0); layer i has sprite
//                                                             type Ti (default 0; chip.dat: 1/2 ground, 3/4 roof attachment slots)
//   snd A-B [ms=N] [name=S]                                   sounds sound[A..B], one pass lasting N ms (default 1000),
//                                                             named S (default snd<i>)
// Each array is as long as its highest declared index + 1; indexes left out below it get the defaults (images 1x1).
// A sprite is int[10] {type, image (-1 = empty layer), srcX, srcY, width, height, offsetX, offsetY, flipX, flipY}.
// list_ holds the names: [0] images, [1] sebs, [2] sounds.
using System;
using System.Collections.Generic;
using System.Text;
using kairo.unity.io;
using kairo.unity.sound;

namespace kairo.unity.ui
{
	public class ResourceManager
	{
		public Image[] img = new Image[0];
		public Seb[] seb = new Seb[0];
		public Sound[] sound = new Sound[0];
		public string[][] list_ = { new string[0], new string[0], new string[0] };

		// The names of the original's index entries (e.g. "img4.inf", "seb4.inf"); a manifest needs none.
		public ResourceManager(string imgInfo, string sebInfo, string info3, string info4, string info5, string info6, string info7)
		{
		}

		// How the original encoded record names; manifests are found by file name.
		public ResourceManager SetRecordNameBits(int bits)
		{
			return this;
		}

		// Loads the resource file of that name from the app's files.
		public void Load(string name, int mode)
		{
			Load(Storage.Read(Storage.LOCAL, false, name), mode);
		}

		// mode: which parts the original unpacked (3 = all); a manifest is always read whole.
		public void Load(byte[] data, int mode)
		{
			var imgs = new SortedDictionary<int, Image>();
			var sebs = new SortedDictionary<int, Seb>();
			var snds = new SortedDictionary<int, Sound>();
			int no = 0;
			foreach (string raw in Encoding.UTF8.GetString(data).Split('\n'))
			{
				no++;
				int c = raw.IndexOf('#');
				string[] w = (c >= 0 ? raw.Substring(0, c) : raw).Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0) continue;
				if (w.Length < 2) throw new FormatException("line " + no + ": " + raw);
				string[] ab = w[1].Split('-');
				int from = int.Parse(ab[0]), to = int.Parse(ab[ab.Length - 1]);
				var opt = new Dictionary<string, string>();
				for (int i = 2; i < w.Length; i++)
				{
					int e = w[i].IndexOf('=');
					if (e > 0) opt[w[i].Substring(0, e)] = w[i].Substring(e + 1);
					else opt["size"] = w[i];
				}
				int[] size = Size(opt, w[0] == "img" ? null : "16x16");
				for (int i = from; i <= to; i++)
				{
					if (w[0] == "img") imgs[i] = new Image(size[0], size[1]);
					else if (w[0] == "seb") sebs[i] = new Seb(this, Int(opt, "frames", 1), Int(opt, "layers", 1), size[0], size[1], Int(opt, "img", 0), opt.ContainsKey("types") ? Array.ConvertAll(opt["types"].Split(','), int.Parse) : new int[0]);
					else if (w[0] == "snd") snds[i] = new Sound(opt.ContainsKey("name") ? opt["name"] : "snd" + i, Int(opt, "ms", 1000));
					else throw new FormatException("line " + no + ": unknown kind " + w[0]);
				}
			}
			img = Fill(imgs, i => new Image(1, 1));
			seb = Fill(sebs, i => new Seb(this, 1, 1, 16, 16, 0, new int[0]));
			sound = Fill(snds, i => new Sound("snd" + i, 1000));
			list_ = new string[][] { Names(img.Length, "img"), Names(seb.Length, "seb"), Array.ConvertAll(sound, s => s.GetName()) };
		}

		static int Int(Dictionary<string, string> opt, string key, int def)
		{
			return opt.ContainsKey(key) ? int.Parse(opt[key]) : def;
		}

		static int[] Size(Dictionary<string, string> opt, string def)
		{
			string s = opt.ContainsKey("size") ? opt["size"] : def;
			if (s == null) throw new FormatException("img needs a size WxH");
			string[] wh = s.Split('x');
			return new int[] { int.Parse(wh[0]), int.Parse(wh[1]) };
		}

		static T[] Fill<T>(SortedDictionary<int, T> map, Func<int, T> def)
		{
			int n = 0;
			foreach (int k in map.Keys) n = k + 1;
			T[] a = new T[n];
			for (int i = 0; i < n; i++) a[i] = map.ContainsKey(i) ? map[i] : def(i);
			return a;
		}

		static string[] Names(int n, string prefix)
		{
			string[] a = new string[n];
			for (int i = 0; i < n; i++) a[i] = prefix + i;
			return a;
		}

		public void DrawSeb(Graphics g, float x, float y, int index, int frame = 0, int layer = -1)
		{
			seb[index].DrawFrame(g, x, y, img, frame, layer);
		}

		public void Dispose()
		{
			foreach (Image i in img) i.Dispose();
			foreach (Sound s in sound) s.Stop();
			img = new Image[0];
			seb = new Seb[0];
			sound = new Sound[0];
		}
	}
}
