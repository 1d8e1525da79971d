using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using kairo.unity.ui;

namespace Host
{
	// Does Unity's part for the game: creates main.Main, calls it each frame, passes taps and keys, reads the screen's text.
	public class Runner
	{
		public static readonly Dictionary<string, int> Keys = new Dictionary<string, int> {
			{ "left", 1 << 16 }, { "up", 1 << 17 }, { "right", 1 << 18 }, { "down", 1 << 19 },
			{ "select", 1 << 20 }, { "soft1", 1 << 21 }, { "soft2", 1 << 22 },
		};

		readonly main.Main main_ = new main.Main();
		public int Frame { get; private set; }

		public Runner()
		{
			main_.Start();
		}

		public void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
			{
				main_.Update();
				main_.OnPostRender();
				Frame++;
			}
		}

		public void Tap(int x, int y)
		{
			Canvas.GetInstance().HostTouch(0, x, y);
			Step();
			Canvas.GetInstance().HostTouch(2, x, y);
			Step();
		}

		// Touches the screen at X,Y and keeps the finger down while frames step (about 60 a second) for `ms` milliseconds of real time, then lets go.
		public void Hold(int x, int y, int ms)
		{
			Canvas.GetInstance().HostTouch(0, x, y);
			var clock = System.Diagnostics.Stopwatch.StartNew();
			do { Step(); System.Threading.Thread.Sleep(16); } while (clock.ElapsedMilliseconds < ms);
			Canvas.GetInstance().HostTouch(2, x, y);
			Step();
		}

		// Taps the middle of the button drawn with that touch value (a menu icon, a list row); false when none is on the screen.
		public bool TapValue(int value)
		{
			var c = surface.GameView.GetInstance().GetTouchComponents().FindLast(t => t.value == value);
			if (c == null) return false;
			Tap(c.x + c.width / 2, c.y + c.height / 2);
			return true;
		}

		public void Key(string name)
		{
			int bits = Keys[name];
			Canvas.GetInstance().HostKey(bits, true);
			Step();
			Canvas.GetInstance().HostKey(bits, false);
			Step();
		}

		// The text on the screen in the last frame, top to bottom.
		public List<Graphics.DrawnText> Screen()
		{
			return Graphics.FrameTexts.OrderBy(t => t.Y).ThenBy(t => t.X).ToList();
		}

		public string ScreenText()
		{
			return string.Join("\n", Screen().Select(t => t.X + "," + t.Y + "\t" + t.Text));
		}

		// Steps until a text containing `part` is on the screen; false after `maxFrames`.
		public bool WaitFor(string part, int maxFrames = 600)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (Screen().Any(t => t.Text.Contains(part))) return true;
				Step();
				System.Threading.Thread.Sleep(1);
			}
			return false;
		}

		// Finds the position of a text on the screen.
		public Graphics.DrawnText Find(string part)
		{
			return Screen().FirstOrDefault(t => t.Text.Contains(part));
		}

		// Runs one script line: wait N | waitfor TEXT | tap X Y | hold X Y MS | touch VALUE (hex with 0x) | key NAME | text STRING | screen | buttons. Returns false on an unknown command.
		public bool Run(string line, TextWriter output)
		{
			string[] w = line.Trim().Split(' ', 2);
			switch (w[0])
			{
				case "": return true;
				case "wait": Step(int.Parse(w[1])); return true;
				case "waitfor": if (!WaitFor(w[1].Trim(), 6000)) output.WriteLine("not on screen: " + w[1].Trim()); return true;
				case "tap": { string[] p = w[1].Split(' '); Tap(int.Parse(p[0]), int.Parse(p[1])); return true; }
				case "hold": { string[] p = w[1].Split(' '); Hold(int.Parse(p[0]), int.Parse(p[1]), int.Parse(p[2])); return true; }
				case "touch": { string v = w[1].Trim(); if (!TapValue(v.StartsWith("0x") ? Convert.ToInt32(v, 16) : int.Parse(v))) output.WriteLine("no button " + v); return true; }
				case "key": Key(w[1].Trim()); return true;
				case "text": system.panel.MainPanel.HostInput.Enqueue(w[1]); return true;
				case "screen": output.WriteLine("-- frame " + Frame + " --"); output.WriteLine(ScreenText()); return true;
				case "buttons": output.WriteLine(string.Join(" ", surface.GameView.GetInstance().GetTouchComponents().Select(t => "0x" + t.value.ToString("X") + "@" + t.x + "," + t.y))); return true;
				default: return line.TrimStart().StartsWith("#");
			}
		}
	}
}
