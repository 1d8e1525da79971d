/*
 * Holds one character definition parsed from a tab-separated row, plus its per-save progress, and
 * draws it. Load fills the definition fields, NewGame sets the starting found state and new_ flag,
 * and Serialize and Deserialize carry only state_, num_ and new_, in that order. Drawing takes one
 * of two routes chosen by talk_: any value other than -1 draws a fixed sprite from apdat_.resCom_
 * or goes through DrawCommonCharacter, while -1 builds the character from its clothing entries in
 * apdat_.clothData_ and calls DrawCharacter. apdat_ is a static AppData set on the first Load, so
 * drawing needs some Character to have been loaded first.
 */
using System;
using kairo.unity.ui;
using kairo.unity.util;
using main;

namespace data
{
	public class Character : BaseData
	{
		public static AppData apdat_;
		/// <summary>
		/// Built during static initialization through Language.TranslateText and indexed by
		/// gender_; GENDER_END, 2, equals its length.
		/// </summary>
		public static readonly string[] GENDER_TEXT = {
			Language.TranslateText("男", true),
			Language.TranslateText("女", true),
		};
		public static readonly string[] PARAM_TOKUI_TEXT = {
			"力仕事",
			"畑仕事",
			"さかな",
			"穴掘り",
		};
		/// <summary>
		/// One label per PARAM0 to PARAM3 index, the same indexes GetParam accepts; PARAM_END is
		/// the count.
		/// </summary>
		public static readonly string[] PARAM_BATTLE_TEXT = {
			"HP",
			"ちから",
			"まもり",
			"にんき",
		};

		public int sort_;
		public string name_;
		public int type_;
		public int[] group_;
		public int gender_;
		public int head_;
		public int clothHair_;
		public int clothBody_;
		public int clothFoot_;
		public int clothAccessory1_;
		public int clothAccessory2_;
		public int talk_;
		public int scale_;
		public int physique_;
		public int height_;
		public float moveSpeed_;
		public int initPara0_;
		public int initPara1_;
		public int initPara2_;
		public int initPara3_;
		public int[][] findTermScript_;
		public int[][] execScript_;
		public int syouin_;	

		public int presentInterval_;
		public int[][] presentScript_;

		public int num_;
		public bool new_;
		
		public const int GENDER_MALE = 0;
		public const int GENDER_FEMALE = 1;
		public const int GENDER_END	= 2;
		
		public const int TYPE_NORMAL	= 0;
		public const int TYPE_LARGE		= 1;
		public const int TYPE_SMALL		= 2;

	    public const int INIT_FACE			= 0;
	    public const int INIT_BODY			= 40;
	    public const int RESIDENT_BODY_MALE	 = 40;
	    public const int RESIDENT_BODY_FEMALE= 41;

		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED	= 1;

		public int state_ = STATE_UNFINDED;

		/// <summary>
		/// Bit values for flag_, the row's last column; NewGame tests FLAG_INIT_FIND.
		/// </summary>
		public const int FLAG_INIT_FIND		= 1 << 0;
		public const int FLAG_INIT_RESIDENT	= 1 << 1;
		public const int FLAG_RESIDENT		= 1 << 2;
		public const int FLAG_CUSTOMER		= 1 << 3;
		public const int ESTIMATION_MAX		= 5;
		public const int POPULARITY_MAX		= 100;
		/// <summary>
		/// Special talk_ values that Draw maps to fixed sprite pairs in resCom_: -2 to 95/96, -3 to
		/// 104/105, -4 to 118/119.
		/// </summary>
		public const int RESIDENT_HISYO	 	= -2;
		public const int RESIDENT_HAKASE	= -3;
		public const int RESIDENT_SHIREIKAN	= -4;

	    public const int PARAM0		 = 0;
	    public const int PARAM1		 = 1;
	    public const int PARAM2		 = 2;
	    public const int PARAM3		 = 3;
	    public const int PARAM_END   = 4;

	    public const int HOME_RANGE	 = 5;

		public const int CHARA_WAIRO_KUN	= 46;
		public const int CHARA_INIT			= 10;
		public const int CHARA_ENEMY		= 11;
		public const int CHARA_RESIDENT_HISYO	= 19;
		public const int CHARA_PET00		= 56;
		public const int CHARA_PET01		= 57;
		public const int CHARA_PET02		= 58;
		public const int CHARA_PET03		= 59;
		public const int CHARA_PET04		= 60;
		public const int CHARA_PET05		= 61;
		public const int CHARA_PET06		= 62;
		public const int CHARA_PET07		= 63;
		public const int CHARA_PET08		= 64;
		public const int CHARA_PET09		= 65;
		public const int CHARA_PET10		= 66;
		public const int CHARA_PET11		= 67;
		
		public const int EYE_BIKKURI		= 0;
		public const int EYE_TOZIRU			= 1;
		public const int EYE_NIKKORI		= 2;
		public const int EYE_HEART			= 3;

		public Character()
		{}

		public Character(int id, String src)
		{
			sort_ = id;
			Load(src);
		}
		
		/// <summary>
		/// After this, new_ is true only for characters whose row lacks FLAG_INIT_FIND, i.e. ones
		/// not found at the start.
		/// </summary>
		public void NewGame()
		{
			new_ = true;
			ChangeState(STATE_UNFINDED);
			if (Check(FLAG_INIT_FIND))
			{
				ChangeState(STATE_FINDED);
				new_ = false;
			}
		}
		
		public void Load(String src)
		{
			if(apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}

			// Consumes 26 columns in fixed order, from id_ to flag_; a shorter row throws on the
			// array index, and sort_ comes from the constructor, not from the row.
			int cnt = 0;
			String[] sp = kairo.unity.util.StringUtil.Split(src, "\t");
			id_					= java.lang.JInteger.ParseInt(sp[cnt++]);
			name_				= sp[cnt++];

			// Rewrites "Cafe" as "Café" unless the name contains "Cafeteria"; a name holding both,
			// e.g. "Cafe Cafeteria", is left unchanged.
			if (name_.Contains("Cafe") && !name_.Contains("Cafeteria"))
			{
				name_ = name_.Replace("Cafe", "Café");
			}
			type_ 				= java.lang.JInteger.ParseInt(sp[cnt++]);
			group_ 				= AppData.GetIntArray(sp[cnt++]);
			gender_				= java.lang.JInteger.ParseInt(sp[cnt++]);
			head_ 				= java.lang.JInteger.ParseInt(sp[cnt++]);
			clothHair_ 			= java.lang.JInteger.ParseInt(sp[cnt++]);
			clothBody_ 			= java.lang.JInteger.ParseInt(sp[cnt++]);
			clothFoot_ 			= java.lang.JInteger.ParseInt(sp[cnt++]);
			clothAccessory1_ 	= java.lang.JInteger.ParseInt(sp[cnt++]);
			clothAccessory2_ 	= java.lang.JInteger.ParseInt(sp[cnt++]);
			talk_ 				= java.lang.JInteger.ParseInt(sp[cnt++]);
			scale_ 				= java.lang.JInteger.ParseInt(sp[cnt++]);
			physique_ 			= java.lang.JInteger.ParseInt(sp[cnt++]);
			height_ 			= java.lang.JInteger.ParseInt(sp[cnt++]);
			moveSpeed_			= java.lang.JFloat.ParseFloat(sp[cnt++]);
			initPara0_ 			= java.lang.JInteger.ParseInt(sp[cnt++]);
			initPara1_ 			= java.lang.JInteger.ParseInt(sp[cnt++]);
			initPara2_ 			= java.lang.JInteger.ParseInt(sp[cnt++]);
			initPara3_ 			= java.lang.JInteger.ParseInt(sp[cnt++]);
			findTermScript_= EventData.ReadScript(sp[cnt++]);
			execScript_ = EventData.ReadScript(sp[cnt++]);
			syouin_				= java.lang.JInteger.ParseInt(sp[cnt++]);
			presentInterval_	= java.lang.JInteger.ParseInt(sp[cnt++]);
			presentScript_		= EventData.ReadScript(sp[cnt++]);
			flag_ 				= java.lang.JInteger.ParseInt(sp[cnt++]);
		}
		
		public void ChangeState(int state)
		{
			state_ = state;
		}
		
		/// <summary>
		/// Writes a short, an int and a bool; Deserialize reads the same three in the same order,
		/// so the two must change together.
		/// </summary>
		public void Serialize(java.io.OutputStream os)
		{
			kairo.unity.util.StreamUtil.WriteShort(os, (short)state_);
			kairo.unity.util.StreamUtil.WriteInt(os, num_);
			kairo.unity.util.StreamUtil.WriteBoolean(os, new_);
		}
		
		public void Deserialize(java.io.InputStream stream)
		{
			state_ = kairo.unity.util.StreamUtil.ReadShort(stream);
			num_ = kairo.unity.util.StreamUtil.ReadInt(stream);
			new_ = kairo.unity.util.StreamUtil.ReadBoolean(stream);
		}
		
		public void Draw(Graphics g, int x, int y, int seb, int frame)
		{
			Draw(g, x, y, seb, frame, -1, -1);
		}

		public void Draw(Graphics g, int x, int y, int seb, int frame, int eye, int mouth)
		{
			// A talk_ of -1 selects the dressed-body branch; any other value draws a fixed or
			// common sprite instead.
			if(talk_ != -1)
			{
				if(talk_ == RESIDENT_HISYO)
				{
					// seb % 4 == 2 picks the alternate sprite, e.g. seb 6 draws 96 and seb 5 draws
					// 95; frame is wrapped by that sprite's frame count, so any frame number stays
					// in range.
					if(seb % 4 == 2)
					{
						apdat_.resCom_.seb[96].DrawFrame(g, x, y, apdat_.resCom_.img,
														frame % apdat_.resCom_.seb[96].GetMaxFrame());
					}
					else
					{
						apdat_.resCom_.seb[95].DrawFrame(g, x, y, apdat_.resCom_.img,
														frame % apdat_.resCom_.seb[95].GetMaxFrame());
					}
				}
				else if(talk_ == RESIDENT_HAKASE)
				{
					if(seb % 4 == 2)
					{
						apdat_.resCom_.seb[105].DrawFrame(g, x, y, apdat_.resCom_.img,
														 frame % apdat_.resCom_.seb[105].GetMaxFrame());
					}
					else
					{
						apdat_.resCom_.seb[104].DrawFrame(g, x, y, apdat_.resCom_.img,
														 frame % apdat_.resCom_.seb[104].GetMaxFrame());
					}
				}
				else if(talk_ == RESIDENT_SHIREIKAN)
				{
					if(seb % 4 == 2)
					{
						apdat_.resCom_.seb[119].DrawFrame(g, x, y, apdat_.resCom_.img, frame % apdat_.resCom_.seb[119].GetMaxFrame());
					}
					else
					{
						apdat_.resCom_.seb[118].DrawFrame(g, x, y, apdat_.resCom_.img, frame % apdat_.resCom_.seb[118].GetMaxFrame());
					}
				}
				else
				{
		    		// Other talk_ values go through DrawCommonCharacter with 51 when seb % 4 == 2
		    		// and CHARA_PET01 (57) otherwise, passing talk_ along.
		    		if(seb % 4 == 2)
					{
						apdat_.DrawCommonCharacter(g, x, y, 51, talk_);
					}
					else
					{
						apdat_.DrawCommonCharacter(g, x, y, CHARA_PET01, talk_);
					}
				}
			}
			else
			{
				// A clothing slot of -1 stays -1; otherwise its clothData_ entry supplies
				// GetData(0), and the body entry also supplies GetData(1) as clBodyDiv.
				int clBody    = clothBody_ != -1 ? apdat_.clothData_[clothBody_].GetData(0) : -1;
				int clBodyDiv = clothBody_ != -1 ? apdat_.clothData_[clothBody_].GetData(1) : -1;
				int clHair    = clothHair_ != -1 ? apdat_.clothData_[clothHair_].GetData(0) : -1;
				int clFoot    = clothFoot_ != -1 ? apdat_.clothData_[clothFoot_].GetData(0) : -1;
				int clAcc1    = clothAccessory1_ != -1 ? apdat_.clothData_[clothAccessory1_].GetData(0) : -1;
				int clAcc2    = clothAccessory2_ != -1 ? apdat_.clothData_[clothAccessory2_].GetData(0) : -1;

				// frame is wrapped by the body sheet's frame count for this seb, POPULARITY_MAX
				// (100) fills the condition argument, and the last argument is 0 when a body cloth
				// exists and -1 otherwise.
				apdat_.DrawCharacter(g, id_, x, y, seb, frame % apdat_.resBody_.seb[seb].GetMaxFrame(), height_,
										   clBody, head_, clHair, clFoot, clBodyDiv,
										   clAcc1, clAcc2, eye, mouth,
										   /*condition*/POPULARITY_MAX,
                                           clBody != -1 ? 0 : -1);
			}
		}

		/// <summary>
		/// Maps TYPE_LARGE to 2 and TYPE_SMALL to 1; TYPE_NORMAL or any other value gives 0.
		/// </summary>
		public int GetShadowFrame()
		{
			int ko = 0;
			if(type_ == TYPE_LARGE)
			{
				ko = 2;
			}
			else if(type_ == TYPE_SMALL)
			{
				ko = 1;
			}
			return ko;
		}

		public void DrawBustup(Graphics g, int x, int y)
		{
			DrawBustup(g, x, y, -1, -1);
		}

		/// <summary>
		/// Clips drawing to a rectangle 240 wide from the origin down to y, so only what lies above
		/// y shows; PopClip at the end must stay paired with this ClipRect.
		/// </summary>
		public void DrawBustup(Graphics g, int x, int y, int eye, int mouth)
		{
			g.ClipRect(0, 0, 240, y, true);
			if(talk_ != -1)
			{
				// Unlike Draw, only RESIDENT_HISYO gets its own sprite here (frame 0 of 95); -3,
				// -4 and every other value except -1 use DrawCommonCharacter with CHARA_PET01, 12
				// pixels lower.
				if(talk_ == RESIDENT_HISYO)
				{
					int divY = 0;
					apdat_.resCom_.seb[95].DrawFrame(g, x, y + 12 + divY, apdat_.resCom_.img, 0);
				}
				else
				{
					apdat_.DrawCommonCharacter(g, x, y + 12, CHARA_PET01, talk_);
				}
			}
			else
			{
				// Dressed characters draw sheet 21 at frame 0, shifted down by 6 plus height_,
				// e.g. height_ 10 draws at y + 16.
				int seb		= 21;
				int divY    = 0;
	    		Draw(g, x, y + 6 + height_ + divY, seb, 0, eye, mouth);
			}
			g.PopClip();
		}

		/// <summary>
		/// Returns 99 for every character; no row field feeds it.
		/// </summary>
		public int GetAge()
		{
			return 99;
		}

		public String GetName()
		{
			return name_;
		}

		public int GetWalkRange()
		{
			int range = HOME_RANGE;
			return range;
		}

		public int GetScale()
		{
			return scale_;
		}

		/// <summary>
		/// Returns POPULARITY_MAX, 100, for every character; no row field feeds it.
		/// </summary>
		public int GetBodyWidth()
		{
			return POPULARITY_MAX;
		}

		/// <summary>
		/// Maps 0 to 3 onto initPara0_ to initPara3_; any other index, PARAM_END included, returns
		/// 0.
		/// </summary>
		public int GetParam(int p)
		{
			if(p == 0)
			{
				return initPara0_;
			}
			if(p == 1)
			{
				return initPara1_;
			}
			if(p == 2)
			{
				return initPara2_;
			}
			if(p == 3)
			{
				return initPara3_;
			}
			return 0;
		}
	}
}
