using System;
using System.IO;

namespace Host
{
	// Runs the game with a script of taps and keys (a file, or standard input) and prints what the screen shows.
	// Usage: dotnet run --project examples/Host -- [--save DIR] [--data DIR] [SCRIPT]
	public static class Program
	{
		public static int Main(string[] args)
		{
			string script = null;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--save") kairo.HostSettings.SaveDir = args[++i];
				else if (args[i] == "--data") kairo.HostSettings.DataDir = args[++i];
				else script = args[i];
			}
			Server.GameServer.Start();
			try
			{
				Runner runner = new Runner();
				TextReader input = script == null ? Console.In : new StreamReader(script);
				string line;
				while ((line = input.ReadLine()) != null)
				{
					if (!runner.Run(line, Console.Out)) Console.Error.WriteLine("unknown command: " + line);
				}
				return 0;
			}
			finally
			{
				Server.GameServer.Stop();
			}
		}
	}
}
