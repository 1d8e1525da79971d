// Stand-in for the Tapjoy plugin's scene component: only its settings (no push key: push stays off).
namespace TapjoyUnity.Internal
{
	public class TapjoyComponent
	{
		public class PlatformSettings
		{
			public string PushKey = "";
		}

		public class Settings
		{
			public PlatformSettings AndroidSettings = new PlatformSettings();
		}

		public Settings settings = new Settings();
	}
}
