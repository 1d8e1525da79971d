// The form stack. Each frame (Update) the top form is brought to life — Init the first time it is on top, Resume when it
// comes back on top after the forms above it were popped — and then updated; popped forms get Finish. All live forms are
// drawn bottom to top on the screen (DrawAllForms), after the touch components of the last frame are cleared.
using System.Collections.Generic;
using kairo.unity.form;
using kairo.unity.ui;

namespace form
{
	public class FormManager
	{
		static readonly FormManager instance_ = new FormManager();
		readonly List<FormBase> forms_ = new List<FormBase>();
		FormBase current_, shown_, drawing_;
		bool updating_, capturing_;

		public static FormManager GetInstance() { return instance_; }

		public int GetFormsNum() { lock (forms_) return forms_.Count; }
		public FormBase GetForm(int i) { lock (forms_) return i >= 0 && i < forms_.Count ? forms_[i] : null; }
		public int GetFormIndex(FormBase form) { lock (forms_) return forms_.IndexOf(form); }
		public FormBase GetTopForm() { lock (forms_) return forms_.Count > 0 ? forms_[forms_.Count - 1] : null; }
		// the form being updated (or handed a touch) now; else the top form
		public FormBase GetCurrentForm() { return current_ ?? GetTopForm(); }
		// true while the game redraws all forms in the middle of a frame
		public bool IsCapturing() { return capturing_; }

		public bool Push(FormBase form)
		{
			return Push(null, form);
		}

		// puts a form right above parent (on top when parent is not on the stack)
		public bool Push(FormBase parent, FormBase form)
		{
			if (form == null) return false;
			lock (forms_)
			{
				forms_.Remove(form);
				int i = parent == null ? -1 : forms_.IndexOf(parent);
				forms_.Insert(i < 0 ? forms_.Count : i + 1, form);
				if (form.mode_ == FormBase.PROCESS_FINISH) form.mode_ = FormBase.PROCESS_NONE;
			}
			return true;
		}

		public bool Pop()
		{
			return Pop(GetTopForm());
		}

		public bool Pop(FormBase form)
		{
			lock (forms_)
			{
				if (form == null || !forms_.Remove(form)) return false;
			}
			End(form);
			return true;
		}

		// goes back to form: the forms above it are popped; a form not on the stack replaces them all (init: start it again)
		public bool ChangeCurrentForm(FormBase form, bool init)
		{
			if (GetFormIndex(form) < 0)
			{
				RemoveAllForms();
				Push(form);
			}
			else
			{
				while (GetTopForm() != form) Pop();
			}
			if (init && form.mode_ != FormBase.PROCESS_NONE)
			{
				End(form);
				form.mode_ = FormBase.PROCESS_NONE;
			}
			return true;
		}

		// pops every form; with no form left the application ends
		public bool RemoveAllForms()
		{
			while (GetTopForm() != null) Pop();
			return true;
		}

		void End(FormBase form)
		{
			bool alive = form.IsAlive();
			form.mode_ = FormBase.PROCESS_FINISH;
			if (shown_ == form) shown_ = null;
			if (alive) form.Finish();
		}

		// brings the top form to life (Init / Resume) and shows its soft labels; the others wait paused
		void Activate()
		{
			for (int n = 0; n < 64; n++)
			{
				FormBase top = GetTopForm();
				if (top == null) return;
				lock (forms_)
				{
					foreach (FormBase f in forms_)
					{
						if (f != top && f.mode_ == FormBase.PROCESS_RUN) f.mode_ = FormBase.PROCESS_PAUSE;
					}
				}
				int mode = top.mode_;
				if (mode == FormBase.PROCESS_RUN && shown_ == top) return;
				shown_ = top;
				top.ShowSoftLabel();
				current_ = top;
				// a form is drawn once its Init has run
				if (mode == FormBase.PROCESS_NONE) top.Init();
				top.mode_ = FormBase.PROCESS_RUN;
				if (mode == FormBase.PROCESS_PAUSE) top.Resume();
			}
		}

		// one frame: the top form is brought to life and updated
		public void Update()
		{
			updating_ = true;
			try
			{
				Activate();
				FormBase top = GetTopForm();
				if (top != null)
				{
					current_ = top;
					top.Update();
				}
				Activate();
			}
			finally
			{
				updating_ = false;
				current_ = null;
			}
		}

		// draws the live forms bottom to top on the screen; the touch components are those these draws register.
		// Called from a form's own draw, it draws the forms beneath that form.
		public void DrawAllForms()
		{
			Graphics g = Graphics.Screen;
			if (g == null) return;
			FormBase[] forms;
			lock (forms_) forms = forms_.ToArray();
			if (drawing_ != null)
			{
				DrawForms(g, forms, drawing_);
				return;
			}
			kairo.unity.surface.SurfaceList surfaces = Canvas.GetInstance().GetSurfaceManager();
			capturing_ = updating_;
			try
			{
				surfaces.BeginDraw();
				DrawForms(g, forms, null);
				g.SetOrigin(0, 0);
				g.ClearClip();
				surfaces.EndDraw(g);
			}
			finally
			{
				capturing_ = false;
				drawing_ = null;
			}
		}

		// draws the live forms up to the one named (all when null)
		void DrawForms(Graphics g, FormBase[] forms, FormBase above)
		{
			FormBase outer = drawing_;
			foreach (FormBase f in forms)
			{
				if (f == above) break;
				if (!f.IsAlive()) continue;
				g.SetOrigin(0, 0);
				g.ClearClip();
				drawing_ = f;
				f.Draw(g);
			}
			drawing_ = outer;
		}

		// dims the screen with a colour and shows a loading text in its middle
		public void DrawLoading(Graphics g, int alpha, int color, string text)
		{
			g.SetRenderMode(1, alpha, 255 - alpha);
			g.SetColor(color);
			g.FillRect(0, 0, g.Width, g.Height);
			g.SetRenderMode(0, 255, 0);
			g.SetColor(0xFFFFFF);
			g.DrawString(text, g.Width / 2, g.Height / 2, 2 | 32);
		}
	}
}
