// Stand-in for the OS text input panel: the player's typing comes from the host's script, queued in MainPanel.HostInput
// (e.g. MainPanel.HostInput.Enqueue("name")); an empty queue is the player cancelling the panel.
using System.Collections.Concurrent;
using kairo.unity.ui;

namespace system.panel
{
	public class MainPanel
	{
		public delegate void OnFinishMethod(string text);

		public static readonly ConcurrentQueue<string> HostInput = new ConcurrentQueue<string>();

		protected string label_;
		protected string text_;
		protected int maxLength_;
		protected int inputMode_;
		protected string itemName_;

		public MainPanel() : this("", "", 14) { }

		public MainPanel(string label, string defaultText, int maxLength = 14, int inputMode = 2, string itemName = null)
		{
			label_ = label;
			text_ = defaultText;
			maxLength_ = maxLength;
			inputMode_ = inputMode;
			itemName_ = itemName;
		}

		public void SetItemName(string name) { itemName_ = name; }

		// the text typed (cut to the panel's length), or null when cancelled
		public virtual string Show(Canvas canvas)
		{
			string s;
			if (!HostInput.TryDequeue(out s) || s == null) return null;
			return s.Length > maxLength_ ? s.Substring(0, maxLength_) : s;
		}

		public virtual void Show(Canvas canvas, OnFinishMethod onFinishMethod)
		{
			string s = Show(canvas);
			if (onFinishMethod != null) onFinishMethod(s);
		}
	}
}
