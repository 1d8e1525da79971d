// Sound stand-in: plays nothing, keeps what a player would show (playing, finished, loop, type, volume) as the game reads it back.
using System;

namespace kairo.unity.sound
{
	public class Sound
	{
		public const int STOPPED = 1;
		public const int PLAYING = 2;
		public const int FINISHED = 3;

		readonly string name_;
		readonly int length_;
		int loop_;
		int type_;
		int state_ = STOPPED;
		DateTime start_;
		int volume_;

		// length: milliseconds one pass would last.
		public Sound(string name, int length)
		{
			name_ = name;
			length_ = length;
		}

		public string GetName() { return name_; }
		public int GetLength() { return length_; }

		// -1 repeats for ever, 0 plays once, n plays n more times.
		public void SetLoop(int loop) { loop_ = loop; }
		public int GetLoop() { return loop_; }

		// 0 BGM, 1 SE: the player's volume and mute of that type apply.
		public void SetSoundType(int type) { type_ = type; }
		public int GetSoundType() { return type_; }

		public int GetState()
		{
			if (state_ == PLAYING && loop_ >= 0 && (DateTime.UtcNow - start_).TotalMilliseconds >= (double)length_ * (loop_ + 1)) state_ = FINISHED;
			return state_;
		}

		// The volume it sounds at now (0 when muted).
		public int GetVolume() { return volume_; }

		internal void Start(int volume)
		{
			start_ = DateTime.UtcNow;
			state_ = PLAYING;
			volume_ = volume;
		}

		internal void SetVolume(int volume) { volume_ = volume; }

		public void Stop()
		{
			if (state_ == PLAYING) state_ = STOPPED;
		}
	}
}
