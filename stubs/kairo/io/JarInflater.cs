// Opens a jar (zip archive) held in memory and hands out its entries (System.IO.Compression).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace kairo.unity.io
{
	public class JarInflater
	{
		ZipArchive zip_;

		public JarInflater(byte[] jar)
		{
			zip_ = new ZipArchive(new MemoryStream(jar, false), ZipArchiveMode.Read);
		}

		public byte[] GetBytes(string name)
		{
			ZipArchiveEntry e = zip_.GetEntry(name);
			if (e == null) throw new FileNotFoundException("not in jar: " + name);
			using (Stream s = e.Open())
			using (MemoryStream m = new MemoryStream())
			{
				s.CopyTo(m);
				return m.ToArray();
			}
		}

		public java.io.InputStream GetInputStream(string name)
		{
			return new java.io.ByteArrayInputStream(GetBytes(name));
		}

		// The entry as UTF-8 text.
		public string GetData(string name)
		{
			return Encoding.UTF8.GetString(GetBytes(name));
		}

		public void Close()
		{
			if (zip_ != null) zip_.Dispose();
			zip_ = null;
		}

		// Makes a jar of a folder's files (names relative to the folder, '/' separated).
		public static byte[] ZipFolder(string dir)
		{
			using (MemoryStream m = new MemoryStream())
			{
				using (ZipArchive z = new ZipArchive(m, ZipArchiveMode.Create, true))
				{
					string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
					Array.Sort(files, StringComparer.Ordinal);
					foreach (string f in files)
					{
						string name = Path.GetRelativePath(dir, f).Replace(Path.DirectorySeparatorChar, '/');
						using (Stream s = z.CreateEntry(name, CompressionLevel.Fastest).Open())
						{
							byte[] b = File.ReadAllBytes(f);
							s.Write(b, 0, b.Length);
						}
					}
				}
				return m.ToArray();
			}
		}
	}
}
