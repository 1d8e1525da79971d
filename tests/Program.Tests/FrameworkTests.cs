using System;
using System.IO;
using System.Linq;
using System.Text;
using form;
using java.util;
using kairo;
using kairo.unity.form;
using kairo.unity.io;
using kairo.unity.ui;
using kairo.unity.util;
using Xunit;

namespace Program.Tests
{
	// java.util / kairo.unity.util: the byte layout of the saves and the shared vectors (no singletons)
	public class UtilTests
	{
		[Fact]
		public void StreamUtil_RoundTripsValues_AndThrowsPastTheEnd()
		{
			var os = new java.io.ByteArrayOutputStream();
			StreamUtil.WriteInt(os, -5); StreamUtil.WriteLong(os, 1L << 40 | 7); StreamUtil.WriteShort(os, -2);
			StreamUtil.WriteByte(os, 0x80); StreamUtil.WriteString(os, "Héros 勇者"); StreamUtil.WriteString(os, "abc");
			byte[] b = os.ToByteArray();
			void ReadFirst(java.io.InputStream s)
			{
				Assert.Equal(-5, StreamUtil.ReadInt(s));
				Assert.Equal(1L << 40 | 7, StreamUtil.ReadLong(s));
				Assert.Equal(-2, StreamUtil.ReadShort(s));
				Assert.Equal(-128, StreamUtil.ReadByte(s));
				Assert.Equal("Héros 勇者", StreamUtil.ReadString(s));
			}
			var whole = new java.io.ByteArrayInputStream(b);
			ReadFirst(whole);
			Assert.Equal("abc", StreamUtil.ReadString(whole));
			Assert.Throws<EndOfStreamException>(() => StreamUtil.ReadInt(whole));
			var cut = new java.io.ByteArrayInputStream(b.Take(b.Length - 1).ToArray());
			ReadFirst(cut);
			Assert.Throws<EndOfStreamException>(() => StreamUtil.ReadString(cut));
		}

		[Fact]
		public void Property_RoundTripsEveryPart_PlainAndSecure()
		{
			Property p = Property.Create(new[] { new Property(2) }, new int[3], new long[2], new string[3], new byte[2][]);
			p.pros[0].ints[1] = 9; p.ints[2] = -4; p.lngs[1] = long.MinValue; p.strs[0] = "名前"; p.bins[1] = new byte[] { 1, 2 };
			Property q = Property.Create(new[] { new Property(2) }, new int[3], new long[2], new string[] { "x", "y", "z" }, new byte[2][]);
			q.Load(p.ToByteArray());
			Assert.Equal(9, q.pros[0].ints[1]);
			Assert.Equal(new[] { 0, 0, -4 }, q.ints);
			Assert.Equal(long.MinValue, q.lngs[1]);
			Assert.Equal(new[] { "名前", null, null }, q.strs);
			Assert.Equal(new byte[] { 1, 2 }, q.bins[1]);
			Assert.Empty(q.bins[0]);
			var sp = new SecureProperty(null, new int[2], null, new string[1], null);
			sp.Load(p.ToByteArray());
			Assert.Equal(-4, sp.ints[2].Get());
			Assert.Equal(p.ToByteArray(), sp.ToByteArray());
		}

		[Fact]
		public void Property_LoadOfShorterData_KeepsTheNewDefaults()
		{
			Property old = Property.Create(null, new[] { 1, 2 }, null, new[] { "a" }, null);
			Property now = Property.Create(null, new[] { 0, 0, 7, 8 }, new long[] { 5 }, new[] { "", "def" }, null);
			now.Load(old.ToByteArray());
			Assert.Equal(new[] { 1, 2, 7, 8 }, now.ints);
			Assert.Equal(new long[] { 5 }, now.lngs);
			Assert.Equal(new[] { "a", "def" }, now.strs);
		}

		[Fact]
		public void Vector_GenericAndRawViewsShareOneList()
		{
			var v = new Vector<string>();
			Vector raw = v;
			raw.AddElement("a");
			v.AddElement("b");
			Assert.Equal(2, raw.Size());
			Assert.Equal("a", v.ElementAt(0));
			Assert.Same(v, (Vector<string>)raw);
			Assert.True(v == raw);
			var other = new Vector();
			other.AddElement(3);
			Vector<int> typed = (Vector<int>)other;
			typed.RemoveElementAt(0);
			Assert.Equal(0, other.Size());
			Assert.False(v == other);
		}
	}

	// io: record stores in SaveDir, the resource store over DataDir (jars), manifests
	[Collection("Game")]
	public class IoTests
	{
		static string TempDir() { string d = Path.Combine(Path.GetTempPath(), "heropolis-" + Guid.NewGuid().ToString("N")); Directory.CreateDirectory(d); return d; }

		[Fact]
		public void RecordStore_WrittenRecordSurvivesAFreshOpen_AndBadAccessThrows()
		{
			string saved = HostSettings.SaveDir;
			string dir = TempDir();
			HostSettings.SaveDir = Path.Combine(dir, "save");
			try
			{
				Assert.False(RecordStore.Setup());
				RecordStore.CreateRecordStore();
				Assert.True(RecordStore.Setup());
				RecordStore rs = RecordStore.OpenRecordStore(0);
				Assert.Equal(0, rs.AddRecord(16));
				Assert.Equal(1, rs.AddRecord(16));
				rs.WriteRecord(1, new byte[] { 4, 5, 6 });
				RecordStore again = RecordStore.OpenRecordStore(0);
				Assert.Equal(2, again.GetNumRecords());
				Assert.Equal(new byte[] { 4, 5, 6 }, again.ReadRecord(1));
				Assert.Empty(again.ReadRecord(0));
				Assert.Throws<IOException>(() => again.ReadRecord(2));
				Assert.Throws<IOException>(() => again.WriteRecord(2, new byte[1]));
				Assert.Throws<IOException>(() => RecordStore.OpenRecordStore(5));
				Assert.Throws<IOException>(() => RecordStore.WriteRecord(RecordStore.RESOURCE, 0, new byte[1]));
			}
			finally { HostSettings.SaveDir = saved; Directory.Delete(dir, true); }
		}

		[Fact]
		public void ResourceStore_MapsRecordsToResFiles_AndAFolderBecomesAJar()
		{
			string saved = HostSettings.DataDir;
			HostSettings.DataDir = TempDir();
			try
			{
				File.WriteAllBytes(Path.Combine(HostSettings.DataDir, "a.bin"), new byte[] { 9, 8 });
				Directory.CreateDirectory(Path.Combine(HostSettings.DataDir, "t.dat", "sub"));
				File.WriteAllText(Path.Combine(HostSettings.DataDir, "t.dat", "x.txt"), "\uFEFFone\tA\r\n\r\ntwo\n");
				File.WriteAllText(Path.Combine(HostSettings.DataDir, "t.dat", "sub", "y.txt"), "z");
				RecordStore.SetResourceFiles(new[] { "a.bin", "t.dat" });
				RecordStore res = RecordStore.OpenRecordStore(RecordStore.RESOURCE);
				Assert.Equal(2, res.GetNumRecords());
				Assert.Equal(new byte[] { 9, 8 }, res.ReadRecord(0));
				var jar = new JarInflater(res.ReadRecord(1));
				Assert.Equal(new[] { "one\tA", "two" }, StringUtil.LoadStringArray(jar, "x.txt"));
				Assert.Equal("z", jar.GetData("sub/y.txt"));
				Assert.Throws<FileNotFoundException>(() => jar.GetBytes("nothing.txt"));
				Assert.Throws<IOException>(() => res.ReadRecord(2));
			}
			finally
			{
				Directory.Delete(HostSettings.DataDir, true);
				HostSettings.DataDir = saved;
				RecordStore.SetResourceFiles(main.AppData.RSFILENAMESS[1]);
			}
		}

		[Fact]
		public void ResourceManager_LoadsTheCountsAManifestDeclares()
		{
			var rm = new ResourceManager(null, null, null, null, null, null, null);
			rm.Load(Encoding.UTF8.GetBytes("# art\nimg 1-2 32x16\nseb 3 frames=4 layers=2 size=8x8\n\nsnd 0-1 ms=500 name=bgm # music\n"), 3);
			Assert.Equal(3, rm.img.Length);
			Assert.Equal(1, rm.img[0].GetWidth());
			Assert.Equal(16, rm.img[2].GetHeight());
			Assert.Equal(4, rm.seb.Length);
			Assert.Equal(4, rm.seb[3].GetMaxFrame());
			Assert.Equal(2, rm.seb[3].GetLayersNum());
			Assert.Equal(2, rm.sound.Length);
			Assert.Throws<FormatException>(() => rm.Load(Encoding.UTF8.GetBytes("pic 0 1x1\n"), 3));
		}
	}

	// text: layout, typing reveal and the screen's text record
	[Collection("Game")]
	public class TextTests
	{
		static string[] Drawn() { return Graphics.FrameTexts.Select(t => t.Text).ToArray(); }

		[Fact]
		public void TextLayout_WrapsWordsAndFullWidthTextToItsWidth()
		{
			var tl = new TextLayout();
			tl.SetSize(60, 0);
			tl.SetFontSize(12);
			tl.SetText("aaaa bbbb cccc<br>勇者勇者勇者");
			Graphics.BeginFrame();
			tl.Draw(Graphics.Screen, 0, 0);
			Assert.Equal(new[] { "aaaa bbbb", "cccc", "勇者勇者勇", "者" }, Drawn());
			Assert.Equal(new[] { 0, 12, 24, 36 }, Graphics.FrameTexts.Select(t => t.Y).ToArray());
			Assert.Equal(60, tl.GetRenderingWidth());
		}

		[Fact]
		public void TextLayout_RevealsCharactersOverFrames()
		{
			var tl = new TextLayout();
			tl.SetSize(200, 0);
			tl.SetSpeed(150);
			tl.SetText("abcd");
			tl.Frame();
			tl.Frame();
			Graphics.BeginFrame();
			tl.Draw(Graphics.Screen, 0, 0);
			Assert.Equal(new[] { "abc" }, Drawn());
			Assert.False(tl.IsEnd());
			tl.Frame();
			Assert.True(tl.IsEnd());
			tl.SetSpeed(0);
			tl.SetText("xyz");
			Assert.True(tl.IsEnd());
		}

		[Fact]
		public void Graphics_RecordsTheScreensTextOnly()
		{
			Graphics.BeginFrame();
			Graphics.Screen.PushFont(12);
			Graphics.Screen.DrawString("hi", 10, 20);
			Graphics.Screen.DrawString("ab", 50, 30, Graphics.HCENTER | Graphics.BOTTOM);
			Graphics.Screen.PopFont();
			new Image(64, 64).GetGraphics().DrawString("offscreen", 0, 0);
			Assert.Equal(new[] { new Graphics.DrawnText(10, 20, "hi"), new Graphics.DrawnText(44, 18, "ab") }, Graphics.FrameTexts);
			Graphics.BeginFrame();
			Assert.Empty(Graphics.FrameTexts);
		}
	}

	// forms: the form stack's lifecycle and taps handed to the top form
	[Collection("Game")]
	public class FormTests
	{
		class Probe : FormBase
		{
			public readonly System.Collections.Generic.List<string> Log = new();
			public Action<Graphics> OnDraw;
			readonly string name_;
			public Probe(string name) : base(0) { name_ = name; }
			public override bool Init() { Log.Add(name_ + ".Init"); return true; }
			public override bool Resume() { Log.Add(name_ + ".Resume"); return true; }
			public override bool Finish() { Log.Add(name_ + ".Finish"); return true; }
			public override void Draw(Graphics g) { OnDraw?.Invoke(g); }
			public override void SetTouchValue(int type, int value) { Log.Add("value " + type.ToString("x") + " " + value); }
		}

		static FormManager Fm { get { return FormManager.GetInstance(); } }

		[Fact]
		public void FormManager_InitsOnFirstTop_ResumesAfterTheFormAboveIsPopped()
		{
			var a = new Probe("a");
			var b = new Probe("b");
			try
			{
				Fm.Push(a);
				Fm.Update();
				a.Push(b);
				Fm.Update();
				Assert.Equal(FormBase.PROCESS_PAUSE, a.GetProcessMode());
				b.Pop();
				Assert.False(b.CheckUsable());
				Fm.Update();
				Fm.Update();
				Assert.Equal(new[] { "a.Init", "a.Resume" }, a.Log);
				Assert.Equal(new[] { "b.Init", "b.Finish" }, b.Log);
				Assert.False(Fm.Pop(b));
			}
			finally { Fm.RemoveAllForms(); }
		}

		[Fact]
		public void FormManager_ChangeCurrentForm_PopsAbove_RestartsOrReplacesAll()
		{
			var a = new Probe("a");
			var b = new Probe("b");
			var c = new Probe("c");
			try
			{
				Fm.Push(a); Fm.Update(); Fm.Push(b); Fm.Update(); Fm.Push(c); Fm.Update();
				Fm.ChangeCurrentForm(a, false);
				Fm.Update();
				Assert.Equal(1, Fm.GetFormsNum());
				Assert.Equal(new[] { "c.Init", "c.Finish" }, c.Log);
				Assert.Equal(new[] { "a.Init", "a.Resume" }, a.Log);
				Fm.ChangeCurrentForm(a, true);
				Fm.Update();
				Assert.Equal(new[] { "a.Init", "a.Resume", "a.Finish", "a.Init" }, a.Log);
				Fm.ChangeCurrentForm(b, false);
				Assert.Same(b, Fm.GetTopForm());
				Assert.Equal(1, Fm.GetFormsNum());
				Assert.Equal("a.Finish", a.Log.Last());
			}
			finally { Fm.RemoveAllForms(); }
		}

		[Fact]
		public void Tap_ReachesTheTopFormWithTheRegisteredValue()
		{
			if (surface.GameView.GetInstance() == null) surface.SurfaceManager.Setup();
			var f = new Probe("f");
			f.OnDraw = g => { g.PushOrigin(100, 50); surface.GameView.AddTouch(g, 7, 10, 10, 40, 20, 0x00020005); g.PopOrigin(); };
			Canvas canvas = Canvas.GetInstance();
			try
			{
				Fm.Push(f);
				Fm.Update();
				Fm.DrawAllForms();
				canvas.HostTouch(0, 20, 20);
				canvas.HostTouch(2, 20, 20);
				canvas.HostFrame();
				Assert.Equal(new[] { "f.Init" }, f.Log);
				canvas.HostTouch(0, 120, 70);
				canvas.HostTouch(2, 121, 71);
				canvas.HostFrame();
				Assert.Equal(new[] { "f.Init", "value 20005 5" }, f.Log);
				Assert.True(canvas.CheckKeyPulse(1 << 20));
			}
			finally
			{
				Fm.RemoveAllForms();
				canvas.ClearKeyBuffer();
			}
		}
	}
}
