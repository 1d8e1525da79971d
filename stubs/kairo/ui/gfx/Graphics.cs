// Stand-in for the renderer: draws nothing, keeps the state as called (color, clip, origin, matrix, render mode, font)
// and keeps the text drawn on the screen since BeginFrame, with its position (top-left, screen pixels), for the host.
using System;
using System.Collections.Generic;

namespace kairo.unity.ui
{
	public class Graphics
	{
		public readonly record struct DrawnText(int X, int Y, string Text);

		// Anchors: horizontal LEFT / CENTER (HCENTER) / RIGHT, vertical TOP / VCENTER / BOTTOM; 0 = LEFT | TOP.
		public const int LEFT = 1, CENTER = 2, HCENTER = 2, RIGHT = 4, TOP = 16, VCENTER = 32, BOTTOM = 64;
		public const int COM_NORMAL = 0, COM_ALPHA = 1, RM_NORMAL = 0, RM_BLEND = 1, BLENDRATE_MAX = 255;

		static readonly List<DrawnText> frameTexts_ = new List<DrawnText>();
		static bool autoTextLayout_;
		static float outlineWidth_ = 1f;
		static int frameNo_;

		// The screen: the only Graphics whose text is recorded. The host may replace it with one of its own size.
		public static Graphics Screen { get; set; } = new Graphics(480, 320, true);
		public static IReadOnlyList<DrawnText> FrameTexts { get { return frameTexts_; } }
		public static int FrameNo { get { return frameNo_; } }

		public static void BeginFrame()
		{
			frameTexts_.Clear();
			frameNo_++;
			if (Screen != null) Screen.ResetFrameState();
		}

		public static int GetColorOfRGB(int r, int g, int b) { return (r & 255) << 16 | (g & 255) << 8 | (b & 255); }
		public static void SetAutoTextLayout(bool on) { autoTextLayout_ = on; }
		public static bool IsAutoTextLayout() { return autoTextLayout_; }
		public static void SetOutlineWidth(float w) { outlineWidth_ = w; }

		readonly bool recording_;
		public int Width, Height;
		int color_, alpha_ = 255, flipMode_;
		int[] renderMode_ = { COM_NORMAL, 255, 0 };
		readonly Stack<int[]> blendModes_ = new Stack<int[]>();
		float[] clip_, imageClip_;
		readonly Stack<float[]> clips_ = new Stack<float[]>(), imageClips_ = new Stack<float[]>();
		float originX_, originY_;
		readonly Stack<float[]> origins_ = new Stack<float[]>(), localCoords_ = new Stack<float[]>();
		Matrix matrix_ = new Matrix();
		readonly List<Matrix> localMatrices_ = new List<Matrix>();
		Font font_ = new Font();
		readonly Stack<Font> fonts_ = new Stack<Font>();
		bool linearFilter_, sharpness_, disposed_;
		readonly kairo.unity.graphics.MeshManager mesh_ = new kairo.unity.graphics.MeshManager();

		public Graphics(int width, int height, bool screen = false)
		{
			Width = width;
			Height = height;
			recording_ = screen;
		}

		void ResetFrameState()
		{
			clip_ = null; clips_.Clear(); imageClip_ = null; imageClips_.Clear();
			originX_ = originY_ = 0; origins_.Clear(); localCoords_.Clear();
			matrix_ = new Matrix(); localMatrices_.Clear(); blendModes_.Clear();
		}

		public bool IsDisposed() { return disposed_; }
		public void Dispose(bool all) { disposed_ = true; }

		// color and render mode
		public void SetColor(int rgb) { color_ = rgb & 0xFFFFFF; alpha_ = 255; }
		public void SetColor(int r, int g, int b) { SetColor(GetColorOfRGB(r, g, b)); }
		public void SetColor(int r, int g, int b, int a) { SetColor(GetColorOfRGB(r, g, b)); alpha_ = a & 255; }
		public int GetColor() { return color_; }
		public int GetAlpha() { return alpha_; }
		public void SetRenderMode(int op, int src, int dst) { renderMode_ = new[] { op, src, dst }; }
		public int GetRenderModeOperator() { return renderMode_[0]; }
		public int GetRenderModeSrcRatio() { return renderMode_[1]; }
		public int GetRenderModeDstRatio() { return renderMode_[2]; }
		public void PushBlendMode(int op, int r, int g, int b, int a) { blendModes_.Push(renderMode_); renderMode_ = new[] { op, a, 255 - a, r, g, b }; }
		public void PopBlendMode() { if (blendModes_.Count > 0) renderMode_ = blendModes_.Pop(); }
		public void SetFlipMode(int mode) { flipMode_ = mode; }
		public int GetFlipMode() { return flipMode_; }
		public void LinearFilter(bool on) { linearFilter_ = on; }
		public bool IsLinearFilter() { return linearFilter_; }
		public void SetSharpnessEnable(bool on, float a = 0, float b = 0, float c = 0) { sharpness_ = on; }
		public kairo.unity.graphics.MeshManager GetMeshManager() { return mesh_; }

		// clip (kept in screen pixels)
		float[] ToScreenRect(float x, float y, float w, float h) { return new[] { x + originX_, y + originY_, w, h }; }

		static float[] Intersect(float[] a, float[] b)
		{
			if (a == null) return b;
			float l = Math.Max(a[0], b[0]), t = Math.Max(a[1], b[1]);
			float r = Math.Min(a[0] + a[2], b[0] + b[2]), btm = Math.Min(a[1] + a[3], b[1] + b[3]);
			return new[] { l, t, Math.Max(0, r - l), Math.Max(0, btm - t) };
		}

		public void SetClip(float x, float y, float w, float h) { clip_ = ToScreenRect(x, y, w, h); }
		public void ClearClip() { clip_ = null; }
		public void ClipRect(float x, float y, float w, float h, bool push)
		{
			if (push) clips_.Push(clip_);
			clip_ = Intersect(clip_, ToScreenRect(x, y, w, h));
		}
		public void PopClip() { clip_ = clips_.Count > 0 ? clips_.Pop() : null; }
		public int[] GetClip()
		{
			if (clip_ == null) return new[] { -(int)originX_, -(int)originY_, Width, Height };
			return new[] { (int)(clip_[0] - originX_), (int)(clip_[1] - originY_), (int)clip_[2], (int)clip_[3] };
		}
		public void SetImageClip(float x, float y, float w, float h) { imageClip_ = new[] { x, y, w, h }; }
		public void PushImageClip(float x, float y, float w, float h) { imageClips_.Push(imageClip_); imageClip_ = new[] { x, y, w, h }; }
		public void PopImageClip() { imageClip_ = imageClips_.Count > 0 ? imageClips_.Pop() : null; }
		public void ClearImageClip() { imageClip_ = null; }

		// origin
		public void SetOrigin(float x, float y) { originX_ = x; originY_ = y; }
		public int GetOriginX() { return (int)originX_; }
		public int GetOriginY() { return (int)originY_; }
		public void PushOrigin(float x, float y, bool relative = true)
		{
			origins_.Push(new[] { originX_, originY_ });
			if (relative) { originX_ += x; originY_ += y; } else { originX_ = x; originY_ = y; }
		}
		public void PopOrigin() { if (origins_.Count > 0) { float[] o = origins_.Pop(); originX_ = o[0]; originY_ = o[1]; } }
		public void BeginLocalCoordination(ref int clipX, ref int clipY) { localCoords_.Push(new float[] { clipX, clipY }); }
		public void EndLocalCoordination() { if (localCoords_.Count > 0) localCoords_.Pop(); }

		// matrix: the set matrix, then the pushed local ones (the last pushed applies first)
		public Matrix GetMatrix(Matrix dst) { return (dst ?? new Matrix()).Set(matrix_); }
		public void SetMatrix(Matrix m) { matrix_ = new Matrix(m); }
		public void PushMatrix(Matrix m) { localMatrices_.Add(new Matrix(m)); }
		public void PopMatrix() { if (localMatrices_.Count > 0) localMatrices_.RemoveAt(localMatrices_.Count - 1); }
		public void ClearLocalMatrix() { localMatrices_.Clear(); }

		public float[] ToScreen(float x, float y)
		{
			Matrix m = new Matrix(matrix_);
			foreach (Matrix l in localMatrices_) m.PreConcat(l);
			return new[] { m.MapX(x, y) + originX_, m.MapY(x, y) + originY_ };
		}

		// font
		public Font GetFont(Font dst = null) { return font_; }
		public void SetFont(Font f) { font_ = f ?? new Font(); }
		public void PushFont(int size) { fonts_.Push(font_); font_ = new Font(size); }
		public void PopFont() { if (fonts_.Count > 0) font_ = fonts_.Pop(); }
		public int StringWidth(string s) { return font_.StringWidth(s); }

		// shapes and images: nothing is drawn
		public void FillRect(float x, float y, float w, float h) { }
		public void DrawRect(float x, float y, float w, float h) { }
		public void DrawRect2(float x, float y, float w, float h) { }
		public void DrawLine(float x1, float y1, float x2, float y2, float width = 1f) { }
		public void FillArc(float x, float y, float w, float h, float start, float angle) { }
		public void DrawArc2(float x, float y, float w, float h, float start, float angle) { }
		public void DrawImage(Image image, float x, float y, float sx, float sy, float sw, float sh) { }
		public void DrawScaledImage(Image image, float x, float y, float w, float h, float sx, float sy, float sw, float sh) { }

		// text
		public void DrawString(string s, float x, float y, int anchor = 0) { DrawText(s, x, y, anchor, font_.GetSize()); }
		public void DrawString(TextFormat tf, string s, float x, float y, int anchor = 0)
		{
			int size = tf != null && tf.GetFont() != -1 ? tf.GetFont() : font_.GetSize();
			DrawText(s, x, y + (tf != null ? tf.GetOffset() : 0), anchor, size);
		}
		// With a color for this string only.
		public void DrawString(string s, float x, float y, int anchor, int color) { DrawString(s, x, y, anchor); }
		public void DrawString(TextFormat tf, string s, float x, float y, int anchor, int color) { DrawString(tf, s, x, y, anchor); }
		public void DrawString2(string s, float x, float y, int anchor) { DrawText(TextLayout.StripTags(s), x, y, anchor, font_.GetSize()); }
		public void DrawStringBold(string s, float x, float y, int outlineColor, int anchor) { DrawString(s, x, y, anchor); }
		public void DrawStringBold(TextFormat tf, string s, float x, float y, int outlineColor, int anchor) { DrawString(tf, s, x, y, anchor); }

		// Records one line of text whose box (size model of Font) is placed by the anchor at (x, y).
		internal void DrawText(string s, float x, float y, int anchor, int size)
		{
			if (!recording_ || string.IsNullOrEmpty(s)) return;
			float w = Font.Width(s, size), h = size;
			if ((anchor & CENTER) != 0) x -= w / 2; else if ((anchor & RIGHT) != 0) x -= w;
			if ((anchor & VCENTER) != 0) y -= h / 2; else if ((anchor & BOTTOM) != 0) y -= h;
			float[] p = ToScreen(x, y), q = ToScreen(x + w, y + h);
			if (clip_ != null)
			{
				float l = Math.Min(p[0], q[0]), r = Math.Max(p[0], q[0]), t = Math.Min(p[1], q[1]), b = Math.Max(p[1], q[1]);
				if (r <= clip_[0] || l >= clip_[0] + clip_[2] || b <= clip_[1] || t >= clip_[1] + clip_[3]) return;
			}
			frameTexts_.Add(new DrawnText((int)Math.Round(p[0]), (int)Math.Round(p[1]), s));
		}
	}
}
