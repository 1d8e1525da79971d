// Record stores. Store 1 is the resource store: record N is the file HostSettings.DataDir/<names[N]> named by SetResourceFiles
// (a folder there is handed out as a zip made in memory, for JarInflater). Every other store keeps record N as the file
// HostSettings.SaveDir/rs<store>/<N>.rec (store 0: system save 0, game save 1, backups 2/3, mirrors 4/5).
using System;
using System.IO;
using System.Text.RegularExpressions;
using kairo.unity.native;

namespace kairo.unity.io
{
	public class RecordStore
	{
		public const int RESOURCE = 1;
		public delegate void Listener(int store, int record);

		static readonly object lock_ = new object();
		static string[] resourceFiles_ = new string[0];
		static Listener listener_;
		readonly int id_;

		RecordStore(int id)
		{
			id_ = id;
		}

		static string Dir(int id) { return Path.Combine(HostSettings.SaveDir, "rs" + id); }
		static string RecPath(int id, int rec) { return Path.Combine(Dir(id), rec + ".rec"); }

		// Answers whether the system store exists already.
		public static bool Setup()
		{
			Directory.CreateDirectory(HostSettings.SaveDir);
			return Directory.Exists(Dir(0));
		}

		public static void CreateRecordStore()
		{
			Directory.CreateDirectory(Dir(0));
		}

		public static void SetResourceFiles(string[] names)
		{
			resourceFiles_ = names ?? new string[0];
		}

		// Called after each record written (store, record).
		public static void SetListener(Listener listener)
		{
			listener_ = listener;
		}

		public static RecordStore OpenRecordStore(int id)
		{
			if (id != RESOURCE && !Directory.Exists(Dir(id))) throw new IOException("no record store " + id);
			return new RecordStore(id);
		}

		// Records the original kept as preferences ("rs<store>_<record>") move into the record files.
		public static void PreferencesToFile()
		{
			foreach (string key in KairoPlugin.GetPreferenceKeys())
			{
				Match m = Regex.Match(key, "^rs([0-9]+)_([0-9]+)$");
				int id = m.Success ? int.Parse(m.Groups[1].Value) : RESOURCE;
				if (id == RESOURCE) continue;
				int rec = int.Parse(m.Groups[2].Value);
				lock (lock_)
				{
					Directory.CreateDirectory(Dir(id));
					for (int n = Count(id); n <= rec; n++) File.WriteAllBytes(RecPath(id, n), new byte[0]);
					File.WriteAllBytes(RecPath(id, rec), KairoPlugin.GetPreference(key));
				}
				KairoPlugin.SetPreference(key, null);
			}
		}

		static int Count(int id)
		{
			if (id == RESOURCE) return resourceFiles_.Length;
			int n = 0;
			while (File.Exists(RecPath(id, n))) n++;
			return n;
		}

		static void Check(int id, int rec)
		{
			if (rec < 0 || rec >= Count(id)) throw new IOException("no record " + rec + " in store " + id);
		}

		public static byte[] ReadRecord(int id, int rec)
		{
			lock (lock_)
			{
				Check(id, rec);
				if (id != RESOURCE) return File.ReadAllBytes(RecPath(id, rec));
				string p = Path.Combine(HostSettings.DataDir, resourceFiles_[rec]);
				return Directory.Exists(p) ? JarInflater.ZipFolder(p) : File.ReadAllBytes(p);
			}
		}

		public static void WriteRecord(int id, int rec, byte[] data)
		{
			lock (lock_)
			{
				if (id == RESOURCE) throw new IOException("the resource store is read-only");
				Check(id, rec);
				string p = RecPath(id, rec);
				File.WriteAllBytes(p + ".tmp", data ?? new byte[0]);
				File.Move(p + ".tmp", p, true);
			}
			Listener l = listener_;
			if (l != null) l(id, rec);
		}

		public int GetNumRecords()
		{
			lock (lock_) return Count(id_);
		}

		public byte[] ReadRecord(int rec)
		{
			return ReadRecord(id_, rec);
		}

		public void WriteRecord(int rec, byte[] data)
		{
			WriteRecord(id_, rec, data);
		}

		// Appends an empty record (size is the room the original reserved) and answers its number.
		public int AddRecord(int size)
		{
			lock (lock_)
			{
				if (id_ == RESOURCE) throw new IOException("the resource store is read-only");
				int n = Count(id_);
				File.WriteAllBytes(RecPath(id_, n), new byte[0]);
				return n;
			}
		}

		public void RemoveAllRecord()
		{
			lock (lock_)
			{
				if (id_ == RESOURCE) throw new IOException("the resource store is read-only");
				for (int n = Count(id_) - 1; n >= 0; n--) File.Delete(RecPath(id_, n));
			}
		}

		public void CloseRecordStore()
		{
		}
	}
}
