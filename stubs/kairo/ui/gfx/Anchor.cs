// Stand-in for the renderer: anchor and alignment constants (same bits as Graphics: LEFT 1, HCENTER 2, RIGHT 4, TOP 16, VCENTER 32, BOTTOM 64).
namespace kairo.unity.ui
{
	public static class Anchor
	{
		public const int LEFT = Graphics.LEFT, HCENTER = Graphics.HCENTER, RIGHT = Graphics.RIGHT;
		public const int TOP = Graphics.TOP, VCENTER = Graphics.VCENTER, BOTTOM = Graphics.BOTTOM;
		public const int Left_Bottom_Layout = LEFT | BOTTOM;
	}

	public enum TextAlign
	{
		MIDDLE_CENTER = Graphics.HCENTER | Graphics.VCENTER,
	}
}
