// Settings of the machine the game runs on: where the data, the saves and the game's server are.
// Each comes from an environment variable, else its default; the host example and the tests may set them before the game starts.
using System;
using System.IO;

namespace kairo
{
	public static class HostSettings
	{
		// Folder of the resources (.dat files and the tables): HEROPOLIS_DATA, else the nearest res/ folder above the program or the working folder.
		public static string DataDir = Environment.GetEnvironmentVariable("HEROPOLIS_DATA") ?? FindDataDir();
		// Folder of the saves (RecordStore records, preferences, storage files): HEROPOLIS_SAVE, else save/ in the working folder.
		public static string SaveDir = Environment.GetEnvironmentVariable("HEROPOLIS_SAVE") ?? Path.Combine(Directory.GetCurrentDirectory(), "save");
		// Base address of the game's server stand-in on this machine: HEROPOLIS_SERVER.
		public static string ServerUrl = Environment.GetEnvironmentVariable("HEROPOLIS_SERVER") ?? "http://127.0.0.1:8642/";
		// Latest version of the game that the server stand-in reports (e.g. 215 asks this 2.14 to update): HEROPOLIS_LATEST_VERSION, else none.
		public static int LatestVersion = int.TryParse(Environment.GetEnvironmentVariable("HEROPOLIS_LATEST_VERSION"), out int v) ? v : 0;
		// Folder where the server stand-in keeps its players, scores and codes: HEROPOLIS_SERVER_DIR, else server/ in the working folder.
		public static string ServerDir = Environment.GetEnvironmentVariable("HEROPOLIS_SERVER_DIR") ?? Path.Combine(Directory.GetCurrentDirectory(), "server");

		static string FindDataDir()
		{
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string p = Path.Combine(d.FullName, "res");
					if (File.Exists(Path.Combine(p, "load.dat"))) return p;
				}
			}
			return Path.Combine(Directory.GetCurrentDirectory(), "res");
		}
	}
}
