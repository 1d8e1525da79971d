// A surface: an area of the screen the game draws in (position, size, scale) holding the touch components registered
// while the forms draw, and turning the finger's moves on it into TouchEvents for the top form.
using System;
using System.Collections.Generic;
using System.Linq;
using kairo.unity.form;
using kairo.unity.ui;

namespace kairo.unity.surface
{
	public class SurfaceBase
	{
		const int MOVE_SLOP = 8;
		const int KEY_SELECT = 1 << 20;
		// TouchOption flag: the finger's down / drag / up on the component also reach the component beneath it, and a tap counts
		// on it when the finger is let go on it unmoved, though it appeared under the finger after the down (scroll list items
		// over their drag area)
		public const int FLAG_THROUGH = 1;
		// TouchOption flag: a component behind the others (a whole-screen "touch to go on"), taking only the touches no other
		// component at that point takes, whatever the order they were drawn in
		public const int FLAG_BEHIND = 2;

		protected float x_, y_;
		protected int width_, height_, scale_ = 100;
		readonly List<TouchComponent> components_ = new List<TouchComponent>();
		bool down_, moved_;
		int downX_, downY_;
		protected int touchX_, touchY_;
		// the components the finger went down on (topmost first, then those beneath reached through), and the one it is over
		List<TouchComponent> held_ = new List<TouchComponent>();
		TouchComponent over_;

		public float GetX() { return x_; }
		public float GetY() { return y_; }
		public int GetWidth() { return width_; }
		public int GetHeight() { return height_; }
		// percent of screen pixels to one surface pixel
		public int GetScaleRatio() { return scale_; }

		// places the surface on a screen of that size: the whole screen at 100%
		public virtual void Layout(int screenWidth, int screenHeight)
		{
			x_ = y_ = 0;
			scale_ = 100;
			width_ = screenWidth;
			height_ = screenHeight;
		}

		public int ToSurfaceX(float screenX) { return (int)Math.Floor((screenX - x_) * 100 / scale_); }
		public int ToSurfaceY(float screenY) { return (int)Math.Floor((screenY - y_) * 100 / scale_); }

		public void AddTouchComponent(TouchComponent c)
		{
			lock (components_) components_.Add(c);
		}

		// drops the components and what the finger is holding
		public void ClearTouchComponent()
		{
			lock (components_) components_.Clear();
			held_ = new List<TouchComponent>();
			over_ = null;
		}

		// the components drawn this frame, bottom first (the host finds buttons that show no text)
		public List<TouchComponent> GetTouchComponents()
		{
			lock (components_) return new List<TouchComponent>(components_);
		}

		public bool IsTouch() { return down_; }
		public bool CheckTouch(int id) { return down_ && over_ != null && over_.id == id; }
		public bool CheckTouch(int id, int value) { return CheckTouch(id) && over_.value == value; }
		// the finger went down on a component with that id (or reached it through the one above)
		public bool CheckFirstTouch(int id) { return down_ && held_.Exists(c => c.id == id); }
		public bool CheckFirstTouch(int id, int value) { return down_ && held_.Exists(c => c.id == id && c.value == value); }

		public virtual void BeginDraw()
		{
			lock (components_) components_.Clear();
		}

		public virtual void EndDraw(Graphics g)
		{
		}

		// the topmost component at the point (a FLAG_BEHIND one after all others), then each one beneath reached through a
		// FLAG_THROUGH one (one per key)
		List<TouchComponent> HitTest(int x, int y)
		{
			List<TouchComponent> hit = new List<TouchComponent>();
			lock (components_)
			{
				List<TouchComponent> order = new List<TouchComponent>(components_);
				order.Reverse();
				foreach (TouchComponent c in order.OrderBy(t => (t.option.flag_ & FLAG_BEHIND) != 0))
				{
					if (!c.Contains(x, y) || hit.Exists(h => Same(h, c))) continue;
					hit.Add(c);
					if ((c.option.flag_ & FLAG_THROUGH) == 0) break;
				}
			}
			return hit;
		}

		static bool Same(TouchComponent a, TouchComponent b)
		{
			return a != null && b != null && a.GetKey() == b.GetKey();
		}

		// a finger action on the screen: 0 down, 1 move, 2 up
		internal void Touch(int action, int screenX, int screenY)
		{
			int x = ToSurfaceX(screenX), y = ToSurfaceY(screenY);
			int dx = x - touchX_, dy = y - touchY_;
			if (action == 0)
			{
				down_ = true;
				moved_ = false;
				downX_ = touchX_ = x;
				downY_ = touchY_ = y;
				held_ = HitTest(x, y);
				over_ = held_.Count > 0 ? held_[0] : null;
				foreach (TouchComponent c in held_) Send(TouchEvent.DOWN, c, 0, 0);
				return;
			}
			if (!down_) return;
			touchX_ = x;
			touchY_ = y;
			if (Math.Abs(x - downX_) > MOVE_SLOP || Math.Abs(y - downY_) > MOVE_SLOP) moved_ = true;
			List<TouchComponent> hit = HitTest(x, y);
			TouchComponent now = hit.Count > 0 ? hit[0] : null;
			if (action == 1)
			{
				foreach (TouchComponent c in held_)
				{
					if (c.option.drag_) Send(TouchEvent.DRAG, c, dx * c.option.dragX_, dy * c.option.dragY_);
				}
				if (!Same(now, over_))
				{
					if (over_ != null) Send(TouchEvent.LEAVE, over_, 0, 0);
					over_ = now;
					if (now != null) Send(TouchEvent.ENTER, now, 0, 0);
				}
				return;
			}
			down_ = false;
			TouchComponent first = held_.Count > 0 ? held_[0] : null;
			held_ = new List<TouchComponent>();
			over_ = null;
			foreach (TouchComponent c in hit) Send(TouchEvent.UP, c, 0, 0);
			bool tap = Same(first, now) ? !(moved_ && now.option.drag_ && now.option.dragArea_ == null)
				: now != null && (now.option.flag_ & FLAG_THROUGH) != 0 && !moved_ && !now.option.drag_;
			if (tap) Send(TouchEvent.CLICK, now, 0, 0);
			if (first != null) Send(TouchEvent.RELEASE, first, 0, 0);
		}

		// once a frame with the finger still down
		internal void Hold()
		{
			if (down_ && held_.Count > 0) Send(TouchEvent.HOLD, held_[0], 0, 0);
		}

		void Send(int type, TouchComponent c, float dx, float dy)
		{
			TouchEvent e = new TouchEvent(type, c, touchX_, touchY_, dx, dy);
			if (!OnTouchEvent(e)) return;
			FormBase form = global::form.FormManager.GetInstance().GetTopForm();
			if (form == null) return;
			TouchOption o = c.option;
			if (o.dragArea_ != null && o.dragSteps_ > 0 && (type == TouchEvent.DOWN || type == TouchEvent.DRAG))
			{
				float sx = x_ + touchX_ * scale_ / 100f;
				int step = (int)((sx - o.dragArea_[0]) * o.dragSteps_ / Math.Max(1, o.dragArea_[2]));
				form.SetTouchValue(c.value, Math.Clamp(step, 0, o.dragSteps_ - 1));
				foreach (int v in o.extendValues_) Apply(form, v);
				return;
			}
			if (type != TouchEvent.CLICK || o.drag_) return;
			bool key = Apply(form, c.value);
			foreach (int v in o.extendValues_) key |= Apply(form, v);
			if (!key && (c.value == 0 || Confirms(c.value))) Canvas.GetInstance().KeyClick(KEY_SELECT);
		}

		// value types whose tap also confirms (SELECT after SetTouchValue): a choice in a list or menu (0x20000) and a second
		// choice (0xC0000), both read by the forms on SELECT; other types (pages / tabs 0xE0000, commands 0xD0000, settings) only set
		static bool Confirms(int v)
		{
			int type = (int)(v & 0xFFFF0000);
			return type == 0x20000 || type == 0xC0000;
		}

		// a tapped value: a key code (type 0) or key input (type 0x10000) presses that key; another type is handed to the
		// form's SetTouchValue; 0 is no value
		static bool Apply(FormBase form, int v)
		{
			if (v == 0) return false;
			int type = (int)(v & 0xFFFF0000);
			if (type == 0)
			{
				Canvas.GetInstance().KeyClick(1 << (v & 31));
				return true;
			}
			form.SetTouchValue(v, (short)(v & 0xFFFF));
			return type == 0x10000;
		}

		// hands an event to the game; false when it took it (no default action)
		protected virtual bool OnTouchEvent(TouchEvent e)
		{
			return true;
		}
	}

	// The surfaces on the canvas (Canvas.GetSurfaceManager()): lays them out on the screen, passes them the host's touches.
	public class SurfaceList
	{
		readonly List<SurfaceBase> surfaces_ = new List<SurfaceBase>();
		readonly Queue<int[]> touches_ = new Queue<int[]>();
		int orientation_ = -1;

		public void Add(SurfaceBase s)
		{
			lock (surfaces_) surfaces_.Add(s);
			s.Layout(IApplication.GetCurrentApp().GetWidth(), IApplication.GetCurrentApp().GetHeight());
		}

		SurfaceBase[] All()
		{
			lock (surfaces_) return surfaces_.ToArray();
		}

		public void AdjustSurfaceLayout()
		{
			IApplication app = IApplication.GetCurrentApp();
			orientation_ = app.GetOrientation();
			foreach (SurfaceBase s in All()) s.Layout(app.GetWidth(), app.GetHeight());
		}

		public void CheckScreenRotation(bool force)
		{
			if (force || orientation_ != IApplication.GetCurrentApp().GetOrientation()) AdjustSurfaceLayout();
		}

		internal void QueueTouch(int action, int x, int y)
		{
			lock (touches_) touches_.Enqueue(new[] { action, x, y });
		}

		internal void ProcessTouches()
		{
			bool any = false;
			while (true)
			{
				int[] t;
				lock (touches_)
				{
					if (touches_.Count == 0) break;
					t = touches_.Dequeue();
				}
				any = true;
				foreach (SurfaceBase s in All()) s.Touch(t[0], t[1], t[2]);
			}
			if (!any) foreach (SurfaceBase s in All()) s.Hold();
		}

		internal void BeginDraw()
		{
			foreach (SurfaceBase s in All()) s.BeginDraw();
		}

		internal void EndDraw(Graphics g)
		{
			foreach (SurfaceBase s in All()) s.EndDraw(g);
		}
	}
}
