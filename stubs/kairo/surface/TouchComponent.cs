// Touch parts of a surface: the rectangles registered while drawing (TouchComponent, with the id/value the form reads),
// their options (TouchOption), and the events a finger makes on them (TouchEvent).
namespace kairo.unity.surface
{
	public class TouchComponent
	{
		public int id, value;
		// the rectangle on the surface and the point it was drawn at
		public int x, y, width, height;
		public float paintX, paintY;
		public TouchOption option;
		// what the surface keeps with it (e.g. the button image for the tap effect)
		public object tag_;

		public TouchComponent(int id, int value, int x, int y, int width, int height, float paintX, float paintY, TouchOption option)
		{
			this.id = id;
			this.value = value;
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
			this.paintX = paintX;
			this.paintY = paintY;
			this.option = option ?? TouchOption.Create();
		}

		public long GetKey() { return ((long)id << 32) | (uint)value; }
		public static int GetId(long key) { return (int)(key >> 32); }

		public bool Contains(int px, int py)
		{
			int[] m = option.margin_;
			return px >= x - m[0] && py >= y - m[1] && px < x + width + m[2] && py < y + height + m[3];
		}
	}

	public class TouchOption
	{
		public int flag_;
		public int[] margin_ = new int[4];
		public bool drag_;
		// Drag(dx, dy): axes that move; Drag(x, y, w, h, steps, mode): a slider over that screen area giving 0..steps-1
		public int dragX_ = 1, dragY_ = 1;
		public int[] dragArea_;
		public int dragSteps_, dragMode_;
		public int[] extendValues_ = new int[0];

		public static TouchOption Create() { return new TouchOption(); }
		public static TouchOption Create(int flag) { return new TouchOption { flag_ = flag }; }
		public static TouchOption Drag() { return new TouchOption { drag_ = true }; }
		public static TouchOption Drag(int dx, int dy) { return new TouchOption { drag_ = true, dragX_ = dx, dragY_ = dy }; }
		public static TouchOption Drag(int x, int y, int w, int h, int steps, int mode)
		{
			return new TouchOption { drag_ = true, dragArea_ = new[] { x, y, w, h }, dragSteps_ = steps, dragMode_ = mode };
		}

		public TouchOption Margin(int left, int top, int right, int bottom)
		{
			margin_ = new[] { left, top, right, bottom };
			return this;
		}

		public TouchOption Flag(int flag)
		{
			flag_ |= flag;
			return this;
		}

		// values also handed to the form when the component is tapped
		public TouchOption ExtendValues(params int[] values)
		{
			extendValues_ = values;
			return this;
		}
	}

	public class TouchEvent
	{
		// finger down on the component, up on it, moved onto it, tapped (down and up on it), released after touching it,
		// dragged, moved off it, pinched, held (each frame)
		public const int DOWN = 0, UP = 1, ENTER = 2, CLICK = 5, RELEASE = 6, DRAG = 8, LEAVE = 10, PINCH = 12, HOLD = 13;

		public int type;
		public TouchComponent component;
		public int x, y;
		public float dx, dy;
		public int pinch;

		public TouchEvent(int type, TouchComponent component, int x, int y, float dx, float dy)
		{
			this.type = type;
			this.component = component;
			this.x = x;
			this.y = y;
			this.dx = dx;
			this.dy = dy;
		}
	}
}
