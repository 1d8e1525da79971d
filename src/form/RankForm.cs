/*
 * Shows a two-page high-score screen: page 0 shows the best clear points and page 1 the best money
 * total. Update plays the main BGM, advances the frame counter, turns pages with left/right key
 * repeat and pops the form when the RETURN soft label is pushed. Draw centers a 240x240 area and
 * renders the window, page arrows and texts for the current page. Init sets the state, which also
 * sets the soft labels.
 */
using java.lang;
using kairo.unity.form;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using surface;


namespace form
{
	public class RankForm : MyFormBase
	{
		/// <summary>
		/// Frame counter that drives the arrow bobbing in _draw.
		/// </summary>
		int frame_ = 0;
		int frame2_ = 0;
		/// <summary>
		/// Current page, kept in 0..MAX-1 by Update.
		/// </summary>
		int page_ = 0;
		int chara_ = 0;
		
		public RankForm ()
			: base(3/*RANK_FORM*/)
		{
		}
		
		public override string ToString()
		{
			return "RankForm:" + state_;
		}
		
		public override bool Init ()
		{
			base.Init ();

			ChangeState (STATE_TOP);

			return true;
		}

		private static readonly int STATE_TOP = 0;
		int state_;
		
		public override bool Update ()
		{
			base.Update ();
			int MAX = 2;

			apdat_.PlayBgm (apdat_.GetMainBGM ());
			// The modulo wraps to 0 before overflowing: when frame_ is int.MaxValue - 1, the sum
			// is int.MaxValue and the result is 0.
			frame_ = (frame_ + 1) % int.MaxValue;
			if (state_ == STATE_TOP) {
				if (canvas_.CheckKeyRepeat (65536/*LEFT*/)) {
					// Adding MAX keeps the result non-negative, so page 0 with MAX 2 gives (0 - 1
					// + 2) % 2 = 1.
					page_ = (page_ - 1 + MAX) % MAX;
				} else if (canvas_.CheckKeyRepeat (262144/*RIGHT*/)) {
					page_ = (page_ + 1) % MAX;
				} else if (apdat_.IsPushSoftLabel (3/*RETURN*/)) {
					// Returns the result of popping this form instead of true.
					return formMan_.Pop ();
				}
			}
			return true;
		}
		
		public override void Draw (Graphics g)
		{
			base.Draw (g);
			
			int offX = 0, offY = 13;
			// Centers the 240x240 layout, so a 320-wide game gives offX = 40.
			offX += (view_.GetGameWidth () - 240 /*WIDTH*/) / 2;
			offY += (view_.GetGameHeight () - 240 /*HEIGHT*/) / 2;
			g.SetOrigin (offX, offY);
			try {
				_draw (g);
			} finally {
				g.SetOrigin (0, 0);
			}

		}
		
		private void _draw (Graphics g)
		{
			int MAX = 2;

			Font font = g.GetFont (null);

			long highscore = apdat_.GetNetHighScore ();
			long points = apdat_.GetHighScore ();
			if (page_ == 1) {
				highscore = apdat_.GettMoneyNetHighScore ();
				points = apdat_.GetMoneyHighScore ();
			}

			if (state_ == STATE_TOP) {
				DrawWindow (g, 200, 170, 0,
						MyFormBase.LT ("ハイスコア ") + (MyFormBase.Jp ()?string.Empty:" ") + (page_ + 1) + "/" + MAX);

				// frame_ % 20 / 5 cycles 0..3, so each arrow moves outward by up to 3 pixels, then
				// snaps back.
				GameView.AddTouch (g, 0x0001,
						44 - frame_ % 20 / 5, 42,
						apdat_.resCom_.seb[9], 3/*LEFT_ARW*/, 16);
				GameView.AddTouch (g, 0x0001,
						193 + frame_ % 20 / 5, 42,
						apdat_.resCom_.seb[9], 1/*RIGHT_ARW*/, 18);

				string str = MyFormBase.LT ("最高クリアポイント");
				if (page_ == 1) {
					str = StringUtil.Replace (MyFormBase.LT ("<0>年までの最高資金"), JString.ValueOf (16/*AppData.MAX_TIME*/));
				}


				int ORGY = -9;
				g.SetColor (Graphics.GetColorOfRGB (60, 100, 200));
				g.DrawString (str, 120 - font.StringWidthF (str) / 2, 68 + ORGY);
			
				// Indexes sysSave_.strs with the page number, so it needs at least MAX entries.
				string stage = apdat_.sysSave_.strs [page_];
				int POLICE_FUNC_Y = 72;
				g.SetColor (Graphics.GetColorOfRGB (0, 0, 60));
				g.DrawString (stage, 120 - font.StringWidthF (stage) / 2, 68 + 26 + POLICE_FUNC_Y);

				int POLICE_DIST_Y = 68;
				g.SetColor (Graphics.GetColorOfRGB (60, 100, 200));
				g.DrawString (MyFormBase.LT ("ﾊｲｽｺｱ"), 58 - (MyFormBase.Jp()? 0: 15), 68 + 50 + POLICE_DIST_Y);

				string grd = string.Empty;
				if (page_ == 0) {
					grd = MyFormBase.UNI ("P", points);
				} else if (page_ == 1) {
					grd = MyFormBase.YEN (MyFormBase.LT ("円"), points);
				}
				g.SetColor (Graphics.GetColorOfRGB (200, 100, 60));
				g.DrawString (grd, 186 - font.StringWidthF (grd) + (MyFormBase.Jp()? 0: 15), 68 + 50 + POLICE_DIST_Y);
			}
		}
		
		public override bool Resume ()
		{
			base.Resume ();

			return true;
		}
		
		public override bool Finish ()
		{
			base.Finish ();

			return true;
		}

		void ChangeState (int state)
		{
			state_ = state;
			SetSoftLabel ();
		}

		void SetSoftLabel ()
		{
			// Rows are indexed by state; only STATE_TOP has one. A null row leaves the labels
			// unchanged.
			int[] lb = softLabels_ [state_];
			if (lb == null) {
				return;
			}
			int labelL = lb [0];
			int labelR = lb [1];
			// Both values index AppData.softLabels_.
			base.SetSoftLabel (AppData.softLabels_ [labelL],AppData.softLabels_ [labelR], null, null);
		}

		const int RESEVENT_SEB_BG = 0;

		static readonly int[][] softLabels_ = new int[][] {
			/* FIRST */
			new int[] {/*STATE_TOP*/0, /*RETURN*/3},
		};
		
		public override int GetTouchValue (int type, int index)
		{
			return 0;
		}
		
		public override void SetTouchValue (int type, int value)
		{
		}
		
		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}
	}
}
