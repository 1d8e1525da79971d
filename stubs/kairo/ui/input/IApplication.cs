// The running application: its screen (the size of Graphics.Screen), orientation, form stack, properties and own resources.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace kairo.unity.ui
{
	public class IApplication
	{
		public delegate object UIMethod();

		// orientations: 0 portrait, 1 landscape, 2 portrait upside down, 3 landscape the other way; -1 follows the device
		public const int ORIENTATION_PORTRAIT = 0, ORIENTATION_FREE = -1;

		static readonly IApplication current_ = new IApplication();
		static readonly Dictionary<string, string> properties_ = new Dictionary<string, string>
		{
			{ "microedition.platform", RuntimeInformation.OSDescription },
			{ "MIDlet-Jar-URL", kairo.HostSettings.ServerUrl },
		};

		int orientation_ = ORIENTATION_PORTRAIT;
		bool focus_ = true;
		ResourceManager resource_;

		public static IApplication GetCurrentApp() { return current_; }

		public static string GetProperty(string key)
		{
			string v;
			return properties_.TryGetValue(key, out v) ? v : null;
		}

		public object GetFormManager() { return global::form.FormManager.GetInstance(); }

		// the application has the input focus (the host may take it away)
		public bool Focus() { return focus_; }
		public void SetFocus(bool focus) { focus_ = focus; }

		public int GetWidth() { return Graphics.Screen.Width; }
		public int GetHeight() { return Graphics.Screen.Height; }
		public int GetOrientation() { return orientation_; }
		public void SetOrientation(int orientation) { orientation_ = orientation; }
		public void ResetOrientation() { orientation_ = ORIENTATION_PORTRAIT; }
		public int GetTotalFrames() { return Canvas.GetInstance().GetTotalFrames(); }

		// the package name the application is installed under: the assembly name of the game
		public string GetPackageName()
		{
			System.Reflection.Assembly a = System.Reflection.Assembly.GetEntryAssembly();
			return a == null ? "" : a.GetName().Name;
		}

		// the framework's own art (loading mark, language button): app.dat in the data folder
		public ResourceManager GetResource()
		{
			if (resource_ == null)
			{
				ResourceManager r = new ResourceManager(null, null, null, null, null, null, null);
				r.Load("app.dat", 3);
				resource_ = r;
			}
			return resource_;
		}

		// runs the method on the UI thread (the host's thread); here the caller's
		public object RunOnUiThread(UIMethod method) { return method(); }
		public object RunOnUiThread(UIMethod method, bool wait) { return method(); }
	}
}
