// The framework's form: one screen or dialog on the form stack (form.FormManager), with its id, soft labels and lifecycle state.
using kairo.unity.ui;

namespace kairo.unity.form
{
	public class FormBase
	{
		// process modes: before Init, running (top), paused (covered by another form), finished (popped)
		public const int PROCESS_NONE = 0, PROCESS_RUN = 1, PROCESS_PAUSE = 2, PROCESS_FINISH = 4;

		readonly int id_;
		internal int mode_ = PROCESS_NONE;
		internal readonly string[] labels_ = new string[4];

		public FormBase(int id)
		{
			id_ = id;
		}

		public int GetId() { return id_; }
		public int GetProcessMode() { return mode_; }
		public bool IsAlive() { return mode_ == PROCESS_RUN || mode_ == PROCESS_PAUSE; }
		// true until the form is taken off the stack
		public bool CheckUsable() { return global::form.FormManager.GetInstance().GetFormIndex(this) >= 0; }

		public virtual bool Init() { return true; }
		public virtual bool Update() { return true; }
		public virtual void Draw(Graphics g) { }
		public virtual bool Resume() { return true; }
		public virtual bool Finish() { return true; }
		public virtual bool CheckMainWindow() { return true; }
		public virtual int GetTouchValue(int type, int index) { return 0; }
		public virtual void SetTouchValue(int type, int value) { }

		// application events (suspend / continue)
		public virtual bool ProcessEvent(AppEvent evt) { return true; }

		// pushes a form right above this one (on top when this form is not on the stack)
		public bool Push(FormBase form)
		{
			return global::form.FormManager.GetInstance().Push(this, form);
		}

		// takes this form off the stack
		public bool Pop()
		{
			return global::form.FormManager.GetInstance().Pop(this);
		}

		public void SetSoftLabel(string left, string right)
		{
			SetSoftLabel(left, right, null, null);
		}

		// soft key labels of this form; shown while it is the top form
		public void SetSoftLabel(string left, string right, string left2, string right2)
		{
			labels_[0] = left;
			labels_[1] = right;
			labels_[2] = left2;
			labels_[3] = right2;
			if (global::form.FormManager.GetInstance().GetTopForm() == this) ShowSoftLabel();
		}

		internal void ShowSoftLabel()
		{
			Canvas.GetInstance().SetSoftLabel(labels_[0], labels_[1], labels_[2], labels_[3]);
			Canvas.GetInstance().UpdateSoftLabel();
		}
	}

	public static class AppEventType
	{
		public const int APP_START = 0, APP_SUSPEND = 1, APP_CONTINUE = 2, APP_HOLDING = 3;
	}

	public class AppEvent
	{
		public int Type;

		public AppEvent(int type)
		{
			Type = type;
		}
	}
}
