// Sound player stand-in: plays nothing; keeps per type (0 BGM, 1 SE) volume and mute, and the sounds it started.
using System.Collections.Generic;
using kairo.unity.sound;

namespace kairo.unity.ui
{
	public class SoundPlayer
	{
		static readonly SoundPlayer instance_ = new SoundPlayer();
		readonly int[] volume_ = { 255, 255 };
		readonly bool[] mute_ = new bool[2];
		readonly List<Sound> started_ = new List<Sound>();
		Sound jingle_;

		public static SoundPlayer GetInstance()
		{
			return instance_;
		}

		public void SetVolume(int type, int volume) { volume_[type] = volume; }
		public int GetVolume(int type) { return volume_[type]; }
		public void SetMute(int type, bool mute) { mute_[type] = mute; }
		public bool IsMute(int type) { return mute_[type]; }

		// A BGM is faded out while the jingle plays.
		int VolumeOf(Sound s)
		{
			int t = s.GetSoundType();
			if (t == 0 && jingle_ != null && jingle_ != s && jingle_.GetState() == Sound.PLAYING) return 0;
			return mute_[t] ? 0 : volume_[t];
		}

		// The jingle about to be played; the BGMs fade out (over fadeFrames in the original) until it ends.
		public void SetJingle(Sound jingle, int fadeFrames)
		{
			jingle_ = jingle;
			foreach (Sound s in GetPlaying()) if (s.GetSoundType() == 0 && s != jingle) s.SetVolume(0);
		}

		// Starts the sound from its beginning at its type's volume.
		public void Play(Sound s)
		{
			lock (started_)
			{
				s.Start(VolumeOf(s));
				started_.Remove(s);
				started_.Add(s);
			}
		}

		// Applies the volumes and mutes set since to the sounds playing.
		public void ReflectVolumeAndMute()
		{
			foreach (Sound s in GetPlaying()) s.SetVolume(VolumeOf(s));
		}

		public List<Sound> GetPlaying()
		{
			lock (started_)
			{
				started_.RemoveAll(s => s.GetState() != Sound.PLAYING);
				return new List<Sound>(started_);
			}
		}
	}
}
