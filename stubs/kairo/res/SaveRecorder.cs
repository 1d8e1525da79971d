// Base of the app data that saves: runs the game's save hooks one at a time; the records are written by the hooks (RecordStore).
using System.Threading;

namespace kairo.unity.ui
{
	public class SaveRecorder
	{
		readonly object saving_ = new object();
		readonly bool saveOnSuspend_;
		bool suspended_;

		public SaveRecorder() : this(false) { }

		// saveOnSuspend: the system save is written when the app is suspended.
		public SaveRecorder(bool saveOnSuspend)
		{
			saveOnSuspend_ = saveOnSuspend;
		}

		public virtual void OnSaveSystem() { }
		public virtual void OnSaveGame(bool auto) { }

		public void SaveSystem()
		{
			lock (saving_) OnSaveSystem();
		}

		// auto: an automatic save (the game may skip it); wait: save now, else on a worker thread.
		public void SaveGame(bool auto, bool wait)
		{
			if (!wait)
			{
				new Thread(() => SaveGame(auto, true)).Start();
				return;
			}
			lock (saving_) OnSaveGame(auto);
		}

		public bool IsSuspended() { return suspended_; }

		public void suspend()
		{
			suspended_ = true;
			if (saveOnSuspend_) SaveSystem();
		}

		public void resume()
		{
			suspended_ = false;
		}
	}
}
