// A surface: an area of the screen the game draws in (position, size, scale) holding the touch components registered
// while the forms draw, and turning the finger's moves on it into TouchEvents for the top form.
using System;
using System.Collections.Generic;
using kairo.unity.form;
using kairo.unity.ui;

namespace kairo.unity.surface
{
	public class SurfaceBase
	{
		const int MOVE_SLOP = 8;
		const int KEY_SELECT = 1 << 20;

		protected float x_, y_;
		protected int width_, height_, scale_ = 100;
		readonly List<TouchComponent> components_ = new List<TouchComponent>();
		bool down_, moved_;
		int downX_, downY_;
		protected int touchX_, touchY_;
		TouchComponent first_, over_;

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
			first_ = over_ = null;
		}

		public bool IsTouch() { return down_; }
		public bool CheckTouch(int id) { return down_ && over_ != null && over_.id == id; }
		public bool CheckTouch(int id, int value) { return CheckTouch(id) && over_.value == value; }
		public bool CheckFirstTouch(int id) { return down_ && first_ != null && first_.id == id; }
		public bool CheckFirstTouch(int id, int value) { return CheckFirstTouch(id) && first_.value == value; }

		public virtual void BeginDraw()
		{
			lock (components_) components_.Clear();
		}

		public virtual void EndDraw(Graphics g)
		{
		}

		TouchComponent HitTest(int x, int y)
		{
			lock (components_)
			{
				for (int i = components_.Count - 1; i >= 0; i--)
				{
					if (components_[i].Contains(x, y)) return components_[i];
				}
			}
			return null;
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
				first_ = over_ = HitTest(x, y);
				if (first_ != null) Send(TouchEvent.DOWN, first_, 0, 0);
				return;
			}
			if (!down_) return;
			touchX_ = x;
			touchY_ = y;
			if (Math.Abs(x - downX_) > MOVE_SLOP || Math.Abs(y - downY_) > MOVE_SLOP) moved_ = true;
			TouchComponent now = HitTest(x, y);
			if (action == 1)
			{
				if (first_ != null && first_.option.drag_) Send(TouchEvent.DRAG, first_, dx * first_.option.dragX_, dy * first_.option.dragY_);
				if (!Same(now, over_))
				{
					if (over_ != null) Send(TouchEvent.LEAVE, over_, 0, 0);
					over_ = now;
					if (now != null) Send(TouchEvent.ENTER, now, 0, 0);
				}
				return;
			}
			down_ = false;
			TouchComponent first = first_;
			first_ = over_ = null;
			if (now != null) Send(TouchEvent.UP, now, 0, 0);
			if (Same(first, now) && !(moved_ && first.option.drag_ && first.option.dragArea_ == null)) Send(TouchEvent.CLICK, now, 0, 0);
			if (first != null) Send(TouchEvent.RELEASE, first, 0, 0);
		}

		// once a frame with the finger still down
		internal void Hold()
		{
			if (down_ && first_ != null) Send(TouchEvent.HOLD, first_, 0, 0);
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
			if (!key) Canvas.GetInstance().KeyClick(KEY_SELECT);
		}

		// a tapped value: a key code (type 0) or key input (type 0x10000) presses that key; another type is handed to the
		// form's SetTouchValue and the tap then decides (SELECT); 0 is no value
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
