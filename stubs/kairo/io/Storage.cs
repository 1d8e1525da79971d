// Named files of the app. Kind 3 = the files shipped with the app (HostSettings.DataDir, read-only);
// any other kind = the app's storage folder HostSettings.SaveDir/<folder given to Setup>.
using System;
using System.IO;

namespace kairo.unity.io
{
	public static class Storage
	{
		public const int LOCAL = 3;
		static string folder_ = "storage";

		// type and size come from the original's storage choices (ovi/fast/local) and have no meaning here.
		public static void Setup(int type, int size, string folder)
		{
			if (folder != null) folder_ = folder;
		}

		static string PathOf(int kind, string name)
		{
			return kind == LOCAL ? Path.Combine(HostSettings.DataDir, name) : Path.Combine(HostSettings.SaveDir, folder_, name);
		}

		public static bool Exists(int kind, string name)
		{
			return File.Exists(PathOf(kind, name));
		}

		public static byte[] Read(int kind, bool encrypted, string name)
		{
			byte[] b = File.ReadAllBytes(PathOf(kind, name));
			return encrypted ? Encrypter.Crypt(b) : b;
		}

		public static void Write(int kind, bool encrypted, string name, byte[] data)
		{
			if (kind == LOCAL) throw new IOException("read-only storage: " + name);
			string p = PathOf(kind, name);
			Directory.CreateDirectory(Path.GetDirectoryName(p));
			File.WriteAllBytes(p, encrypted ? Encrypter.Crypt(data) : data);
		}
	}
}
