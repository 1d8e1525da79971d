// The canvas: key state (state / pulse / repeat, advanced once a frame), soft key labels, the surfaces, and the host's
// entry points for keys, touches and frames. OpenBrowser is a stand-in: it records the address and opens nothing.
using System.Collections.Generic;
using kairo.unity.surface;

namespace kairo.unity.ui
{
	public class Canvas
	{
		// key bits: 1 << key code (0-9 digits, 10 *, 11 #, 16 left, 17 up, 18 right, 19 down, 20 select, 21/22 soft keys)

		static readonly Canvas instance_ = new Canvas();
		// the addresses the game asked to open, oldest first
		public static readonly List<string> OpenedAddresses = new List<string>();

		readonly object lock_ = new object();
		int hostKeys_, pressed_, prev_, state_, pulse_, repeat_;
		readonly int[] held_ = new int[32];
		int repeatInterval_ = 10, doubleInterval_ = 4;
		readonly string[] labels_ = { "", "", "", "" }, nextLabels_ = { "", "", "", "" };
		readonly SurfaceList surfaces_ = new SurfaceList();
		bool linearFilter_ = true;
		int frames_;

		public static Canvas GetInstance() { return instance_; }

		public static bool OpenBrowser(string url)
		{
			lock (OpenedAddresses) OpenedAddresses.Add(url);
			return true;
		}

		// host: a key (bits) goes down or up
		public void HostKey(int keyBits, bool down)
		{
			lock (lock_)
			{
				if (down)
				{
					hostKeys_ |= keyBits;
					pressed_ |= keyBits;
				}
				else hostKeys_ &= ~keyBits;
			}
		}

		// host: a finger goes down (0), moves (1) or up (2) at screen pixel x, y
		public void HostTouch(int action, int x, int y)
		{
			UnityEngine.Input.touchCount = action == 2 ? 0 : 1;
			surfaces_.QueueTouch(action, x, y);
		}

		// host, once a frame before the forms update: keys advance (a key pressed and let go since the last frame still
		// pulses once), the soft labels set are shown, the queued touches become TouchEvents, coroutines step
		public void HostFrame()
		{
			lock (lock_)
			{
				int now = hostKeys_ | pressed_;
				pressed_ = 0;
				pulse_ = now & ~prev_;
				repeat_ = 0;
				for (int b = 0; b < 32; b++)
				{
					if ((now & (1 << b)) == 0)
					{
						held_[b] = 0;
						continue;
					}
					int h = ++held_[b];
					if ((pulse_ & (1 << b)) != 0) held_[b] = h = 1;
					if (h == 1 || (h > repeatInterval_ && (h - repeatInterval_) % doubleInterval_ == 0)) repeat_ |= 1 << b;
				}
				state_ = now;
				prev_ = hostKeys_;
			}
			frames_++;
			UpdateSoftLabel();
			surfaces_.ProcessTouches();
			UnityEngine.MonoBehaviour.StepCoroutines();
		}

		public int GetTotalFrames() { return frames_; }

		public bool CheckKeyPulse(int keyBits) { return (pulse_ & keyBits) != 0; }
		public bool CheckKeyRepeat(int keyBits) { return (repeat_ & keyBits) != 0; }
		public bool CheckKeyState(int keyBits) { return (state_ & keyBits) != 0; }
		public int GetKeypadState() { return state_; }

		// presses keys for this frame (a tap on a key button)
		public void KeyClick(int keyBits)
		{
			lock (lock_)
			{
				pulse_ |= keyBits;
				repeat_ |= keyBits;
				state_ |= keyBits;
			}
		}

		// the keys of this frame are taken: nothing more pulses or repeats until the next press
		public void DecideKeyState()
		{
			lock (lock_) pulse_ = repeat_ = 0;
		}

		// forgets all key input, held keys too, until they are pressed again
		public void ClearKeyBuffer()
		{
			lock (lock_)
			{
				pulse_ = repeat_ = state_ = pressed_ = 0;
				prev_ = hostKeys_;
				System.Array.Clear(held_);
			}
		}

		public void SetKeyRepeatInterval(int frames) { repeatInterval_ = System.Math.Max(1, frames); }
		public void SetKeyDoubleInterval(int frames) { doubleInterval_ = System.Math.Max(1, frames); }

		// soft key labels: set now, shown from UpdateSoftLabel (each frame, or when the game asks)
		public void SetSoftLabel(string left, string right, string left2, string right2)
		{
			lock (nextLabels_)
			{
				nextLabels_[0] = left ?? "";
				nextLabels_[1] = right ?? "";
				nextLabels_[2] = left2 ?? "";
				nextLabels_[3] = right2 ?? "";
			}
		}

		public void UpdateSoftLabel()
		{
			lock (nextLabels_) System.Array.Copy(nextLabels_, labels_, 4);
		}

		public string GetSoftLabelL() { return labels_[0]; }
		public string GetSoftLabelR() { return labels_[1]; }

		public SurfaceList GetSurfaceManager() { return surfaces_; }

		public void SetLinearFilterEnable(bool on) { linearFilter_ = on; }
		public bool IsLinearFilterEnable() { return linearFilter_; }

		// stand-in: no ad banner exists, so there is no ad view to lay out
		public void UpdateAdMobView() { }
	}
}
