/*
 * Runs a paged debug screen as a form. Init snapshots filtered lists from the shared AppData
 * singleton. Each frame, Update reads repeating keys and applies the action of the selected row on
 * the current page, and Draw renders the same rows with per-page previews and on-screen touch
 * buttons. GetText builds every page's row labels and values and is the only source of row counts,
 * so the order of the index++ blocks in each Update branch must match the row order of the
 * matching GetText page. Actions write directly into AppData, its save arrays or static settings,
 * or push a SubForm. Page, selection and scroll state are shared by Update and Draw and reset by
 * ChangePage.
 */
using java.lang;
using java.util;
using game;
using kairo.unity.ui;
using kairo.unity.form;
using kairo.unity.util;

namespace form
{
	public class DebugForm : MyFormBase
	{
		/// <summary>
		/// Set from AppData.GetInstance() in Init; nearly every action and every displayed value
		/// reads or writes game state through this reference.
		/// </summary>
		main.AppData apdat_;
		
		/// <summary>
		/// Source of the key-repeat checks that drive every row in Update, and of the soft labels
		/// drawn at the end of Draw.
		/// </summary>
		Canvas canvas_;
		
		/// <summary>
		/// Used to close this form by popping it from the form stack, either from the soft-label
		/// check or from the map-enlarge action.
		/// </summary>
		FormManager formMan_;
		
		/// <summary>
		/// Row index on the current page. Update wraps it within that page's GetText row count,
		/// Draw marks it with a circle, and ChangePage resets it to 0.
		/// </summary>
		int select_;
		
		int resource_;
		
		/// <summary>
		/// Selects both the Update branch and the GetText page. It stays within 0..PAGE_MAX-1
		/// because ChangePage is only called with values wrapped by PAGE_MAX.
		/// </summary>
		int page_;
		/// <summary>
		/// When cfg.MyConfig.PTW is set, only page 0 is reachable: stepping from page 0 computes (0
		/// ± 1 + 1) % 1, which is 0.
		/// </summary>
		int PAGE_MAX = cfg.MyConfig.PTW ? 1 : 12;
		
		/// <summary>
		/// Frame counter advanced once per Update. Preview drawing takes it modulo each animation's
		/// max frame count to choose the frame to show.
		/// </summary>
		int frame_;
		
		/// <summary>
		/// Index into charas_ that DrawCharacter reads. ChangePage resets it to 0, and no row in
		/// Update changes it.
		/// </summary>
		int chara_;
		
		int job_;
		
		/// <summary>
		/// Status message printed at the bottom of the screen while wait_ counts down in Draw.
		/// </summary>
		public string text_ = "";
		
		/// <summary>
		/// Position in battleBodys_ chosen on page 3; the head, eye and offset rows on that page
		/// edit the EquipData at this position.
		/// </summary>
		int battleBody_;
		
		/// <summary>
		/// Position in accessory_ chosen on page 4; the offset rows on that page and DrawAccessory
		/// both use it.
		/// </summary>
		int acs_;
		
		int gender_;
		
		bool alphaEnable_;
		public int eye_ = -1, mouth_ = -1;
		/// <summary>
		/// hair_, body_, foot_ and the two accessory fields are clothData_ indices, where -1 means
		/// nothing is worn. body_ and foot_ start at 201 and 301, and dir_ starts at 2. dir_ is
		/// used both as an index into DIR_TEXT and as an offset added to animation indices.
		/// </summary>
		int hair_ = -1, body_ = 201, foot_ = 301, accessory1_ = -1, accessory2_ = -1, dir_ = 2;
		/// <summary>
		/// Index into apdat_.chipModels_. Page 1 steps it, and page 7's new-facility row shares it,
		/// so a choice made on one page carries over to the other.
		/// </summary>
		int chip_;
		/// <summary>
		/// Effect list that Update refills with one sample critical-damage effect whenever it
		/// empties, then advances every frame.
		/// </summary>
		internal java.util.Vector effects_ = new java.util.Vector();
		int[] charaList_;
		int[] charaList2_;
		int[] bodyList_;
		/// <summary>
		/// Frames left to show text_. Actions set it to 20, and Draw decrements it on every call,
		/// so the message stays up for 20 draws.
		/// </summary>
		public int wait_;
		
		/// <summary>
		/// First visible row. Draw shows 15 rows starting here, and Update moves it so that select_
		/// always stays inside that window.
		/// </summary>
		int scrollValue_;
		/// <summary>
		/// Holds four entries, so every dir_ wrap on pages 2 and 3 cycles through 0..3.
		/// </summary>
		internal string[] DIR_TEXT = new string[]{"上", "右", "下", "左"};
		
		int select2_;
		
		string keyValue_ = "";
		
		bool all_;
		
		int keyWait_;
		
		java.util.Vector ary1_;
		public int place_;
		
		/// <summary>
		/// Passed as the head argument to apdat_.DrawCharacter on page 2. Nothing in this form
		/// changes it from its default of 0.
		/// </summary>
		int head_;
		
		/// <summary>
		/// Characters whose Check(4) passes. Built once in Init and read by DrawCharacter through
		/// chara_.
		/// </summary>
		internal java.util.Vector<data.Character> charas_;
		/// <summary>
		/// Every non-null equipData_ entry with type_ 0. Pages 3 and 10 step through it, so those
		/// pages and GetText need it to be non-empty.
		/// </summary>
		internal java.util.Vector<data.EquipData> battleBodys_;
		/// <summary>
		/// Every non-null equipData_ entry whose type_ is neither 0 nor 1. Page 4 edits the offsets
		/// of these entries.
		/// </summary>
		internal java.util.Vector<data.EquipData> accessory_;
		/// <summary>
		/// Characters whose Check(8) passes. Page 6 cycles through them with footIndex_ and draws
		/// their stored clothing.
		/// </summary>
		internal java.util.Vector<data.Character> foots_;
		
		int footIndex_;
		/// <summary>
		/// Indices of the non-null stage backgrounds, excluding index 99. Page 8 cycles through
		/// them and writes the chosen index into the live stage map.
		/// </summary>
		internal java.util.Vector<JInteger> bgList_;
		/// <summary>
		/// Position in bgList_, not a background id. Init points it at the stage map's current
		/// background when one matches.
		/// </summary>
		int selectBG_;
		/// <summary>
		/// Indices of skills whose Check(8) passes. Page 8 picks one with selectSkill_ and casts it
		/// on the live stage.
		/// </summary>
		internal java.util.Vector<JInteger> skillList_;
		int selectSkill_;
		
		/// <summary>
		/// enemy_ and robo_ are two independent positions in battleBodys_, previewed on page 10 as
		/// the enemy and the ally respectively.
		/// </summary>
		int enemy_;
		
		int robo_;

		/// <summary>
		/// Balloon style shown on page 11. It is cycled as an int within 0..57 and cast back to the
		/// enum.
		/// </summary>
		main.AppData.FUKI fukidashi_;
		
		/// <summary>
		/// Index into AppData.BGM. Unlike the talk and news counters, it is clamped at both ends
		/// instead of wrapping.
		/// </summary>
		private int bgm_;
		
		private int se_;

		/// <summary>
		/// talk_, eventMsg_ and news_ are wrapping indices into the talk, event-message and news
		/// tables. Each one is opened with the action key only if its entry is non-null.
		/// </summary>
		private int talk_;
		
		private int eventMsg_;

		private int news_;
		
		public DebugForm()
			: base((int)(5))
		{
		}
		
		/// <summary>
		/// Fetches the singletons and builds the filtered lists that the pages index into. It runs
		/// before the first Update, and the lists are not rebuilt afterwards, so data that changes
		/// later is not reflected until the form is initialised again.
		/// </summary>
		public override bool Init()
		{
			base.Init();
			apdat_ = main.AppData.GetInstance();
			canvas_ = Canvas.GetInstance();
			formMan_ = FormManager.GetInstance();
			canvas_.DecideKeyState();
			// Applies soft labels from entries 0 and 3 of AppData.softLabels_. ChangePage applies
			// the same pair again on every page switch.
			SetSoftLabel(main.AppData.softLabels_[(int)(0)], main.AppData.softLabels_[(int)(3)], (string)(null), (string)(null));
			// Every Init starts on page 0. The other selection fields keep their values from any
			// earlier use of this instance.
			page_ = 0;
			charas_ = new global::java.util.Vector<data.Character>();
			// Null slots are skipped, so list positions are compact and do not match indices in
			// apdat_.characters_.
			for (int i = 0; i < apdat_.characters_.Length; ++i) {
				if (apdat_.characters_[i] == null) continue;
				if (!apdat_.characters_[i].Check(4)) continue;
				charas_.AddElement(apdat_.characters_[i]);
			}
			battleBodys_ = new global::java.util.Vector<data.EquipData>();
			for (int i = 0; i < apdat_.equipData_.Length; ++i) {
				if (apdat_.equipData_[i] == null) continue;
				// Only type_ 0 is kept here; the accessory list below takes the complementary set,
				// minus type_ 1.
				if (apdat_.equipData_[i].type_ != 0) continue;
				battleBodys_.AddElement(apdat_.equipData_[i]);
			}
			accessory_ = new global::java.util.Vector<data.EquipData>();
			for (int i = 0; i < apdat_.equipData_.Length; ++i) {
				if (apdat_.equipData_[i] == null) continue;
				// Entries of type_ 0 and type_ 1 are both excluded, so type_ 1 equipment appears
				// in neither list.
				if (apdat_.equipData_[i].type_ == 0) continue;
				if (apdat_.equipData_[i].type_ == 1) continue;
				accessory_.AddElement(apdat_.equipData_[i]);
			}
			foots_ = new global::java.util.Vector<data.Character>();
			for (int i = 0; i < apdat_.characters_.Length; ++i) {
				if (apdat_.characters_[i] == null) continue;
				if (!apdat_.characters_[i].Check(8)) continue;
				foots_.AddElement(apdat_.characters_[i]);
			}
			bgList_ = new global::java.util.Vector<JInteger>();
			// Example: non-null backgrounds at 0, 2 and 5, with the stage map's bgSebId_ equal to
			// 5, give bgList_ [0, 2, 5] and selectBG_ 2. If there is no stage map or no match,
			// selectBG_ keeps its earlier value.
			for (int i = 0; i < apdat_.resStageBG_.seb.Length; ++i) {
				if (apdat_.resStageBG_.seb[i] == null) continue;
				// Index 99 is left out of the cycle even when its background exists, so page 8 can
				// never select it.
				if (i == 99) continue;
				bgList_.AddElement(new JInteger(i));
				if (apdat_.stageMap_ != null)
				{
					if (apdat_.stageMap_.bgSebId_ == i)
					{
						// Size() - 1 is the position of the element just added, which is what
						// selectBG_ stores, rather than the background id i.
						selectBG_ = bgList_.Size() - 1;
					}
				}
			}
			skillList_ = new global::java.util.Vector<JInteger>();
			for (int i = 0; i < apdat_.skillData_.Length; ++i) {
				if (apdat_.skillData_[i] == null) continue;
				if (!apdat_.skillData_[i].Check(8)) continue;
				skillList_.AddElement(new JInteger(i));
			}
			return (bool)(true);
		}
		
		/// <summary>
		/// Each frame this advances the counter, handles paging and row selection for the current
		/// page, and runs the selected row's action for keys 65536 and 262144 (step down/up) or
		/// 1048576 (act). It then closes the form on soft label 3 and keeps the sample effect
		/// alive. Rows that return Push or Pop skip the rest of the frame.
		/// </summary>
		public override bool Update()
		{
			base.Update();
			// GetText builds the text of every page, not only the current one, so every page's
			// display expressions must be valid each frame. Here, only the current page's row
			// count is used.
			int length = GetText()[(int)(page_)].Length;
			int index = 0;
			// Wraps back to 0 rather than overflowing: from 2147483646, adding 1 gives
			// int.MaxValue, and int.MaxValue % int.MaxValue is 0.
			frame_ = (frame_ + 1) % int.MaxValue;
			if (page_ == 0) {
				// Adding length before the modulo keeps the left operand non-negative, because C#
				// % keeps the sign of the dividend. With 38 rows and select_ 0, stepping down
				// gives (0 - 1 + 38) % 38 = 37.
				if (canvas_.CheckKeyRepeat((int)(131072))) {
					select_ = (int)((select_ - 1 + length) % length);
				}
				if (canvas_.CheckKeyRepeat((int)(524288))) {
					select_ = (int)((select_ + 1 + length) % length);
				}
				// Keeps a 15-row window around the selection. With select_ 20 and scrollValue_ 0,
				// the window moves to 6..20. Wrapping from row 0 to row 37 gives scrollValue_ 23.
				if (select_ >= scrollValue_ + 15) {
					scrollValue_ = (int)(select_ - 14);
				}
				if (select_ < scrollValue_) {
					scrollValue_ = (int)(select_);
				}
				// index++ gives each following block the next row number, so row 0 is the page
				// switcher, row 1 is coins, and so on, matching the row order in GetText.
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						// Page changes also wrap: from page 0 with PAGE_MAX 12, stepping down goes
						// to page 11. ChangePage then resets the selection to row 0, which is this
						// page-switch row again.
						ChangePage((int)((page_ - 1 + PAGE_MAX) % PAGE_MAX));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						ChangePage((int)((page_ + 1 + PAGE_MAX) % PAGE_MAX));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						// Coins change in steps of 1000 through AppData's own medal methods rather
						// than by writing a field directly.
						apdat_.SubMedal((int)(1000));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						apdat_.AddMedal((int)(1000), (int)(0));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						// Money is replaced with a new SecureLong holding the clamped result. With
						// 400 money, stepping down gives -600, which is clamped to 0.
						apdat_.money_ = new SecureLong(main.AppData.Clamp(apdat_.money_.Get() - 1000L, 0L, long.MaxValue));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						apdat_.money_ = new SecureLong(main.AppData.Clamp(apdat_.money_.Get() + 1000L, 0L, long.MaxValue));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						// Research points move in steps of 10, friend points in steps of 1000, and
						// both are clamped to 0..int.MaxValue before a new SecureInt is stored.
						apdat_.researchPoint_ = new SecureInt(main.AppData.Clamp(apdat_.researchPoint_.Get() - 10, (int)(0), (int)(2147483647)));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						apdat_.researchPoint_ = new SecureInt(main.AppData.Clamp(apdat_.researchPoint_.Get() + 10, (int)(0), (int)(2147483647)));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						apdat_.friendPoint_ = new SecureInt(main.AppData.Clamp(apdat_.friendPoint_.Get() - 1000, (int)(0), (int)(2147483647)));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						apdat_.friendPoint_ = new SecureInt(main.AppData.Clamp(apdat_.friendPoint_.Get() + 1000, (int)(0), (int)(2147483647)));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Fills stamina to its maximum and zeroes staminaSecond_, then shows a
						// confirmation message for 20 draws.
						apdat_.SetStamina(apdat_.GetStaminaMax());
						apdat_.staminaSecond_ = new SecureInt(0);
						text_ = "スタミナの回復";
						wait_ = (int)(20);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// The result of Push is ignored here, so the rest of this Update still
						// runs this frame, unlike the rows that return Push(form).
						SubForm form = new SubForm((int)(110));
						Push(form);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Toggles save slot 49: 0 becomes 1, and any other value becomes 0.
						// GetText shows a circle while the slot holds 0.
						apdat_.save_.ints[(int)(49)] = apdat_.save_.ints[(int)(49)] == 0 ? 1 : 0;
						text_ = "ｵｰﾄｾｰﾌﾞON/OFF";
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Toggles save slot 50 the same way. GetText shows a circle while this
						// slot is non-zero, the reverse of the slot 49 row above.
						apdat_.save_.ints[(int)(50)] = apdat_.save_.ints[(int)(50)] == 0 ? 1 : 0;
						text_ = "装備開発ﾀﾞﾐｰﾌﾚﾝﾄﾞON/OFF";
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Only sets system save slot 14 to 1 and never resets it. The ad view and
						// surface layout are refreshed afterwards so the change takes effect right
						// away.
						apdat_.sysSave_.ints[(int)(14)] = 1;
						canvas_.UpdateAdMobView();
						canvas_.GetSurfaceManager().AdjustSurfaceLayout();
						text_ = "アドモブオフ";
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Moves every non-null stage and every non-null stage group to state 1.
						for (int i = 0; i < apdat_.stageData_.Length; ++i) {
							if (apdat_.stageData_[i] == null) continue;
							apdat_.stageData_[i].ChangeState((int)(1));
						}
						for (int i = 0; i < apdat_.stageGroupData_.Length; ++i) {
							if (apdat_.stageGroupData_[i] == null) continue;
							apdat_.stageGroupData_[i].ChangeState((int)(1));
						}
						text_ = "ｽﾃｰｼﾞALL";
						wait_ = (int)(20);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Sets every equipment definition to state 1 and adds an Equip for each
						// one that no owned Equip refers to. Ownership is checked by reference to
						// the EquipData, so pressing again adds no duplicates.
						for (int i = 0; i < apdat_.equipData_.Length; ++i) {
							if (apdat_.equipData_[i] == null) continue;
							apdat_.equipData_[i].ChangeState((int)(1));
							bool owned = false;
							for (int j = 0; j < apdat_.equips_.Size(); ++j) {
								Equip eq = (Equip)apdat_.equips_.ElementAt(j);
								if (eq.equipData_ == apdat_.equipData_[i]) {
									owned = true;
									break;
								}
							}
							if (owned) continue;
							Equip eq_1 = new Equip(apdat_.equipData_[i]);
							apdat_.equips_.AddElement(eq_1);
						}
						// Unlike the equipment loop, this adds one to every lottery entry's num_
						// on each press, so repeated presses keep increasing it.
						for (int i = 0; i < apdat_.fukubikiData_.Length; ++i) {
							if (apdat_.fukubikiData_[i] == null) continue;
							++apdat_.fukubikiData_[i].num_;
						}
						text_ = "装備ALL";
						wait_ = (int)(20);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Only owned type_ 0 equipment is raised to its levelLimit_; other types
						// keep their level.
						for (int i = 0; i < apdat_.equips_.Size(); ++i) {
							Equip eq = (Equip)apdat_.equips_.ElementAt(i);
							if (eq.equipData_.type_ != 0) continue;
							eq.level_ = eq.equipData_.levelLimit_;
						}
						text_ = "装備LVMAX";
						wait_ = (int)(20);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						for (int i = 0; i < apdat_.equipData_.Length; ++i) {
							if (apdat_.equipData_[i] == null) continue;
							// Only types 2 and 3 are unlocked here; equipment itself is not added
							// to the owned list.
							if (apdat_.equipData_[i].type_ != 2 && apdat_.equipData_[i].type_ != 3) continue;
							apdat_.equipData_[i].ChangeState((int)(1));
						}
						text_ = "装備開発ALL";
						wait_ = (int)(20);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						for (int i = 0; i < apdat_.chipModels_.Length; ++i) {
							// Only chip models with flag 131072 are processed. A model with a
							// rotateRefId_ whose referenced model is already in state 1 is left
							// unchanged; all others move to state 1. Models that also have flag 64
							// get an owned count of 99.
							if (apdat_.chipModels_[i] != null && apdat_.chipModels_[i].Check(131072)) {
								if (apdat_.chipModels_[i].rotateRefId_ != -1 && apdat_.chipModels_[apdat_.chipModels_[i].rotateRefId_].state_ == 1) {
								} else {
									apdat_.chipModels_[i].ChangeState((int)(1));
								}
								if (apdat_.chipModels_[i].Check(64)) {
									apdat_.haveChipModels_[i] = (int)(99);
								}
							}
						}
						text_ = "建物ALL";
						wait_ = (int)(20);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						for (int i = 0; i < apdat_.chipModels_.Length; ++i) {
							if (apdat_.chipModels_[i] != null && apdat_.chipModels_[i].Check(131072)) {
								// Raises every chip model flagged 131072 to its levelMax_.
								apdat_.chipModels_[i].level_ = apdat_.chipModels_[i].levelMax_;
							}
						}
						text_ = "建物LVMAX";
						wait_ = (int)(20);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Moves every non-null base-equipment entry to state 1.
						for (int i = 0; i < apdat_.kichiEquipData_.Length; ++i) {
							if (apdat_.kichiEquipData_[i] == null) continue;
							apdat_.kichiEquipData_[i].ChangeState((int)(1));
						}
						text_ = "基地装備ALL";
						wait_ = (int)(20);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Moves every non-null entry of zissekiData_ to state 1.
						for (int i = 0; i < apdat_.zissekiData_.Length; ++i) {
							if (apdat_.zissekiData_[i] == null) continue;
							apdat_.zissekiData_[i].ChangeState((int)(1));
						}
						text_ = "実績ALL";
						wait_ = (int)(20);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Moves every non-null entry of companyData_ to state 1.
						for (int i = 0; i < apdat_.companyData_.Length; ++i) {
							if (apdat_.companyData_[i] == null) continue;
							apdat_.companyData_[i].ChangeState((int)(1));
						}
						text_ = "会社ALL";
						wait_ = (int)(20);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Moves every non-null entry of combinationData_ to state 1.
						for (int i = 0; i < apdat_.combinationData_.Length; ++i) {
							if (apdat_.combinationData_[i] == null) continue;
							apdat_.combinationData_[i].ChangeState((int)(1));
						}
						text_ = "相性ALL";
						wait_ = (int)(20);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Items with flag 33554432 or flag 8 are skipped. Every other item is
						// unlocked and stocked by its haveMax_, and items with flag 2 are also
						// marked purchased. Materials of type_ 4 are unlocked and receive 90
						// stock. Save slot 19 is then set to 6.
						for (int i = 0; i < apdat_.itemData_.Length; ++i) {
							if (apdat_.itemData_[i] == null) continue;
							if (apdat_.itemData_[i].Check(33554432)) continue;
							if (apdat_.itemData_[i].Check(8)) continue;
							apdat_.itemData_[i].ChangeState((int)(1));
							apdat_.itemData_[i].AddStock(apdat_.itemData_[i].haveMax_);
							if (apdat_.itemData_[i].Check(2)) {
								apdat_.itemData_[i].purchase_ = true;
							}
						}
						for (int i = 0; i < apdat_.sozaiData_.Length; ++i) {
							if (apdat_.sozaiData_[i] == null) continue;
							if (apdat_.sozaiData_[i].type_ != 4) continue;
							apdat_.sozaiData_[i].ChangeState((int)(1));
							apdat_.sozaiData_[i].AddStock((int)(90));
						}
						apdat_.save_.ints[(int)(19)] = 6;
						text_ = "アイテムALL";
						wait_ = (int)(20);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Sets every event counter to 1. The event-reset row on page 7 sets them
						// back to 0.
						for (int i = 0; i < apdat_.eventNum_.Length; ++i) {
							apdat_.eventNum_[i] = 1;
						}
						text_ = "ｲﾍﾞﾝﾄOFF";
						wait_ = (int)(20);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						for (int i = 0; i < apdat_.syumiData_.Length; ++i) {
							if (apdat_.syumiData_[i] == null) continue;
							// Sets every non-null syumiData_ entry to level 6.
							apdat_.syumiData_[i].level_ = (int)(6);
						}
						text_ = "趣味LVMAX";
						wait_ = (int)(20);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						// Clamped at both ends: at index 0 stepping down stays at 0, and at the
						// last BGM index stepping up stays there.
						bgm_ = (int)(bgm_ - 1 < 0 ? 0 : bgm_ - 1);
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						bgm_ = (int)(bgm_ + 1 >= main.AppData.BGM.Length ? main.AppData.BGM.Length - 1 : bgm_ + 1);
					}
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Any BGM or SE whose sound reports state 2 is stopped first, so the
						// chosen track plays on its own.
						for (int i = 0; i < main.AppData.BGM.Length; ++i) {
							if (apdat_.resSound_.sound[main.AppData.BGM[i]].GetState() == 2) {
								apdat_.resSound_.sound[main.AppData.BGM[i]].Stop();
							}
						}
						for (int i = 0; i < main.AppData.SE.Length; ++i) {
							if (apdat_.resSound_.sound[main.AppData.SE[i]].GetState() == 2) {
								apdat_.resSound_.sound[main.AppData.SE[i]].Stop();
							}
						}
						apdat_.PlayBgm(main.AppData.BGM[bgm_]);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						// Same clamped stepping and stop-everything-first playback as the BGM row,
						// but over AppData.SE and PlaySe.
						se_ = (int)(se_ - 1 < 0 ? 0 : se_ - 1);
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						se_ = (int)(se_ + 1 >= main.AppData.SE.Length ? main.AppData.SE.Length - 1 : se_ + 1);
					}
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						for (int i = 0; i < main.AppData.BGM.Length; ++i) {
							if (apdat_.resSound_.sound[main.AppData.BGM[i]].GetState() == 2) {
								apdat_.resSound_.sound[main.AppData.BGM[i]].Stop();
							}
						}
						for (int i = 0; i < main.AppData.SE.Length; ++i) {
							if (apdat_.resSound_.sound[main.AppData.SE[i]].GetState() == 2) {
								apdat_.resSound_.sound[main.AppData.SE[i]].Stop();
							}
						}
						apdat_.PlaySe(main.AppData.SE[se_]);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						// Wraps over the talk table. The action key opens a talk form only for a
						// non-null entry and returns at once, skipping the soft-label check and
						// the effect update for this frame.
						talk_ = (int)((talk_ - 1 + main.AppData.talks_.Length) % main.AppData.talks_.Length);
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						talk_ = (int)((talk_ + 1 + main.AppData.talks_.Length) % main.AppData.talks_.Length);
					}
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						if (main.AppData.talks_[talk_] != null) {
							SubForm form = SubForm.MakeTalkForm((int)(talk_), (string)(null));
							return Push(form);
						}
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						// Wraps over apdat_.eventMsgs_ and passes the message entry itself, not
						// its index, to SubForm.MakeEvent.
						eventMsg_ = (int)((eventMsg_ - 1 + apdat_.eventMsgs_.Length) % apdat_.eventMsgs_.Length);
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						eventMsg_ = (int)((eventMsg_ + 1 + apdat_.eventMsgs_.Length) % apdat_.eventMsgs_.Length);
					}
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						if (apdat_.eventMsgs_[eventMsg_] != null) {
							SubForm form = SubForm.MakeEvent(apdat_.eventMsgs_[eventMsg_], null);
							return Push(form);
						}
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						// Wraps over apdat_.newsTexts_ and passes the index to SubForm.MakeNews.
						news_ = (int)((news_ - 1 + apdat_.newsTexts_.Length) % apdat_.newsTexts_.Length);
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						news_ = (int)((news_ + 1 + apdat_.newsTexts_.Length) % apdat_.newsTexts_.Length);
					}
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						if (apdat_.newsTexts_[news_] != null) {
							SubForm form = SubForm.MakeNews((int)(news_), null);
							return Push(form);
						}
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						// Both directions flip save slot 11 between 0 and 1. Any other value is
						// folded first: with 5, (5 - 1 + 2) % 2 and (5 + 1 + 2) % 2 both give 0.
						apdat_.save_.ints[(int)(11)] = (int)((apdat_.save_.ints[(int)(11)] - 1 + 2) % 2);
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						apdat_.save_.ints[(int)(11)] = (int)((apdat_.save_.ints[(int)(11)] + 1 + 2) % 2);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						for (int i = 0; i < apdat_.equips_.Size(); ++i) {
							Equip e = (Equip)apdat_.equips_.ElementAt(i);
							// Writes 9999 to the EquipData behind each owned Equip. Several owned
							// copies share one EquipData, so they all receive the same value.
							e.equipData_.kaizouPoint_ = (int)(9999);
						}
						text_ = "改造ポイントFULL";
						wait_ = (int)(20);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						for (int i = 0; i < apdat_.equips_.Size(); ++i) {
							Equip e = (Equip)apdat_.equips_.ElementAt(i);
							// AddStar(10) runs once per owned Equip, so an EquipData owned twice
							// receives two calls.
							e.equipData_.AddStar((int)(10));
						}
						text_ = "改造LVMAX";
						wait_ = (int)(20);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Raises the equipment box limit by 500 on each press.
						apdat_.AddEquipLimitNum((int)(500));
						text_ = "装備ﾎﾞｯｸｽ+500";
						wait_ = (int)(20);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Makes every non-null chip of the scene's centre map visible. The map is
						// a jagged array, so each row is walked by its own length.
						game.Map map = apdat_.scene_.GetCenterMap();
						for (int i = 0; i < map.mapchips_.Length; ++i) {
							for (int j = 0; j < map.mapchips_[i].Length; ++j) {
								if (map.mapchips_[i][j] == null) continue;
								map.mapchips_[i][j].visible_ = true;
							}
						}
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						// Rank moves by one and is clamped to 1..100.
						apdat_.rank_ = new SecureInt(main.AppData.Clamp(apdat_.rank_.Get() - 1, (int)(1), (int)(100)));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						apdat_.rank_ = new SecureInt(main.AppData.Clamp(apdat_.rank_.Get() + 1, (int)(1), (int)(100)));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Enlarges the game form's map, then returns the result of formMan_.Pop(),
						// which closes this form in the same frame.
						apdat_.frmGame_.Enlarge();
						text_ = "ﾏｯﾌﾟ拡張";
						wait_ = (int)(20);
						return formMan_.Pop();
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Looks up one item by the fixed key 134217728 and adds 10 stock to it.
						data.ItemData.GetItemData((int)(134217728)).AddStock((int)(10));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Unlocks only characters still in state 0 that pass Check(8) and have a
						// non-empty findTermScript_.
						for (int i = 0; i < apdat_.characters_.Length; ++i) {
							if (apdat_.characters_[i] == null) continue;
							if (apdat_.characters_[i].state_ != 0) continue;
							if (!apdat_.characters_[i].Check(8)) continue;
							if (apdat_.characters_[i].findTermScript_ == null || apdat_.characters_[i].findTermScript_.Length == 0) continue;
							apdat_.characters_[i].ChangeState((int)(1));
						}
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						return Push(new SubForm((int)(133)));
					}
				}
			} else if (page_ == 1) {
				// Every page repeats the same selection and scroll handling, because each branch
				// measures its own row count through GetText.
				if (canvas_.CheckKeyRepeat((int)(131072))) {
					select_ = (int)((select_ - 1 + length) % length);
				}
				if (canvas_.CheckKeyRepeat((int)(524288))) {
					select_ = (int)((select_ + 1 + length) % length);
				}
				if (select_ >= scrollValue_ + 15) {
					scrollValue_ = (int)(select_ - 14);
				}
				if (select_ < scrollValue_) {
					scrollValue_ = (int)(select_);
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						ChangePage((int)((page_ - 1 + PAGE_MAX) % PAGE_MAX));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						ChangePage((int)((page_ + 1 + PAGE_MAX) % PAGE_MAX));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						for (int i = 0; i < apdat_.chipModels_.Length; ++i) {
							// Steps chip_ down and skips null models. The outer loop is limited to
							// one full lap: with Length 5, chip_ 0 and null entries at 4 and 3, it
							// lands on 2.
							chip_ = (int)((chip_ - 1 + apdat_.chipModels_.Length) % apdat_.chipModels_.Length);
							if (apdat_.chipModels_[chip_] != null) break;
						}
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						for (int i = 0; i < apdat_.chipModels_.Length; ++i) {
							// Steps chip_ up the same way. If every entry were null, chip_ would
							// return to its start after Length steps.
							chip_ = (int)((chip_ + 1 + apdat_.chipModels_.Length) % apdat_.chipModels_.Length);
							if (apdat_.chipModels_[chip_] != null) break;
						}
					}
				}
			} else if (page_ == 2) {
				if (canvas_.CheckKeyRepeat((int)(131072))) {
					select_ = (int)((select_ - 1 + length) % length);
				}
				if (canvas_.CheckKeyRepeat((int)(524288))) {
					select_ = (int)((select_ + 1 + length) % length);
				}
				if (select_ >= scrollValue_ + 15) {
					scrollValue_ = (int)(select_ - 14);
				}
				if (select_ < scrollValue_) {
					scrollValue_ = (int)(select_);
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						ChangePage((int)((page_ - 1 + PAGE_MAX) % PAGE_MAX));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						ChangePage((int)((page_ + 1 + PAGE_MAX) % PAGE_MAX));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						// Page 2 passes clothing types 0, 3, 4, 1 and 2 for hair, body, feet and
						// the two accessories. GetPreIndex and GetNextIndex skip entries of other
						// types.
						hair_ = (int)(GetPreIndex((int)(0), (int)(hair_)));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						hair_ = (int)(GetNextIndex((int)(0), (int)(hair_)));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						body_ = (int)(GetPreIndex((int)(3), (int)(body_)));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						body_ = (int)(GetNextIndex((int)(3), (int)(body_)));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						foot_ = (int)(GetPreIndex((int)(4), (int)(foot_)));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						foot_ = (int)(GetNextIndex((int)(4), (int)(foot_)));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						accessory1_ = (int)(GetPreIndex((int)(1), (int)(accessory1_)));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						accessory1_ = (int)(GetNextIndex((int)(1), (int)(accessory1_)));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						accessory2_ = (int)(GetPreIndex((int)(2), (int)(accessory2_)));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						accessory2_ = (int)(GetNextIndex((int)(2), (int)(accessory2_)));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						// Wraps the direction over DIR_TEXT's four entries: from 0, stepping down
						// gives 3.
						dir_ = (int)((dir_ - 1 + DIR_TEXT.Length) % DIR_TEXT.Length);
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						dir_ = (int)((dir_ + 1 + DIR_TEXT.Length) % DIR_TEXT.Length);
					}
				}
			} else if (page_ == 3) {
				if (canvas_.CheckKeyRepeat((int)(131072))) {
					select_ = (int)((select_ - 1 + length) % length);
				}
				if (canvas_.CheckKeyRepeat((int)(524288))) {
					select_ = (int)((select_ + 1 + length) % length);
				}
				if (select_ >= scrollValue_ + 15) {
					scrollValue_ = (int)(select_ - 14);
				}
				if (select_ < scrollValue_) {
					scrollValue_ = (int)(select_);
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						ChangePage((int)((page_ - 1 + PAGE_MAX) % PAGE_MAX));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						ChangePage((int)((page_ + 1 + PAGE_MAX) % PAGE_MAX));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						// The loop runs its body at most once and not at all for an empty list, so
						// it prevents a modulo by zero when battleBodys_ has no entries.
						for (int i = 0; i < battleBodys_.Size(); ++i) {
							battleBody_ = (int)((battleBody_ - 1 + battleBodys_.Size()) % battleBodys_.Size());
							break;
						}
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						for (int i = 0; i < battleBodys_.Size(); ++i) {
							battleBody_ = (int)((battleBody_ + 1 + battleBodys_.Size()) % battleBodys_.Size());
							break;
						}
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						data.EquipData eq = (data.EquipData)battleBodys_.ElementAt(battleBody_);
						// Changes the stored head offset on the EquipData itself, so the edit
						// persists after this form closes. GetText reads it back through
						// GetBattleBodyHead().
						--eq.battleBodyHead_;
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						data.EquipData eq = (data.EquipData)battleBodys_.ElementAt(battleBody_);
						++eq.battleBodyHead_;
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						dir_ = (int)((dir_ - 1 + DIR_TEXT.Length) % DIR_TEXT.Length);
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						dir_ = (int)((dir_ + 1 + DIR_TEXT.Length) % DIR_TEXT.Length);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						data.EquipData eq = (data.EquipData)battleBodys_.ElementAt(battleBody_);
						// The eye X and Y rows shift where DrawCharaSeb places the eye-reference
						// body, one pixel per press.
						--eq.battleBodyEyeX_;
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						data.EquipData eq = (data.EquipData)battleBodys_.ElementAt(battleBody_);
						++eq.battleBodyEyeX_;
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						data.EquipData eq = (data.EquipData)battleBodys_.ElementAt(battleBody_);
						--eq.battleBodyEyeY_;
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						data.EquipData eq = (data.EquipData)battleBodys_.ElementAt(battleBody_);
						++eq.battleBodyEyeY_;
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						data.EquipData eq = (data.EquipData)battleBodys_.ElementAt(battleBody_);
						// These offsets move the body inside the equipment-card preview drawn by
						// DrawCharaSeb, and they are stored on the shared EquipData.
						--eq.offX_;
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						data.EquipData eq = (data.EquipData)battleBodys_.ElementAt(battleBody_);
						++eq.offX_;
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						data.EquipData eq = (data.EquipData)battleBodys_.ElementAt(battleBody_);
						--eq.offY_;
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						data.EquipData eq = (data.EquipData)battleBodys_.ElementAt(battleBody_);
						++eq.offY_;
					}
				}
			} else if (page_ == 4) {
				if (canvas_.CheckKeyRepeat((int)(131072))) {
					select_ = (int)((select_ - 1 + length) % length);
				}
				if (canvas_.CheckKeyRepeat((int)(524288))) {
					select_ = (int)((select_ + 1 + length) % length);
				}
				if (select_ >= scrollValue_ + 15) {
					scrollValue_ = (int)(select_ - 14);
				}
				if (select_ < scrollValue_) {
					scrollValue_ = (int)(select_);
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						ChangePage((int)((page_ - 1 + PAGE_MAX) % PAGE_MAX));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						ChangePage((int)((page_ + 1 + PAGE_MAX) % PAGE_MAX));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						for (int i = 0; i < battleBodys_.Size(); ++i) {
							acs_ = (int)((acs_ - 1 + accessory_.Size()) % accessory_.Size());
							break;
						}
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						for (int i = 0; i < battleBodys_.Size(); ++i) {
							acs_ = (int)((acs_ + 1 + accessory_.Size()) % accessory_.Size());
							break;
						}
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						// Edits the X offset of the accessory at position acs_; DrawAccessory
						// shows the result in its framed preview.
						data.EquipData eq = (data.EquipData)accessory_.ElementAt(acs_);
						--eq.offX_;
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						data.EquipData eq = (data.EquipData)accessory_.ElementAt(acs_);
						++eq.offX_;
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						data.EquipData eq = (data.EquipData)accessory_.ElementAt(acs_);
						--eq.offY_;
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						data.EquipData eq = (data.EquipData)accessory_.ElementAt(acs_);
						++eq.offY_;
					}
				}
			} else if (page_ == 5) {
				if (canvas_.CheckKeyRepeat((int)(131072))) {
					select_ = (int)((select_ - 1 + length) % length);
				}
				if (canvas_.CheckKeyRepeat((int)(524288))) {
					select_ = (int)((select_ + 1 + length) % length);
				}
				if (select_ >= scrollValue_ + 15) {
					scrollValue_ = (int)(select_ - 14);
				}
				if (select_ < scrollValue_) {
					scrollValue_ = (int)(select_);
				}
				// Page 5 has only the page switcher; its content is the set of sample windows and
				// buttons drawn in Draw.
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						ChangePage((int)((page_ - 1 + PAGE_MAX) % PAGE_MAX));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						ChangePage((int)((page_ + 1 + PAGE_MAX) % PAGE_MAX));
					}
				}
			} else if (page_ == 6) {
				if (canvas_.CheckKeyRepeat((int)(131072))) {
					select_ = (int)((select_ - 1 + length) % length);
				}
				if (canvas_.CheckKeyRepeat((int)(524288))) {
					select_ = (int)((select_ + 1 + length) % length);
				}
				if (select_ >= scrollValue_ + 15) {
					scrollValue_ = (int)(select_ - 14);
				}
				if (select_ < scrollValue_) {
					scrollValue_ = (int)(select_);
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						ChangePage((int)((page_ - 1 + PAGE_MAX) % PAGE_MAX));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						ChangePage((int)((page_ + 1 + PAGE_MAX) % PAGE_MAX));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						// Wraps over foots_, so foots_ must be non-empty for the modulo to be
						// defined.
						footIndex_ = (int)((footIndex_ - 1 + foots_.Size()) % foots_.Size());
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						footIndex_ = (int)((footIndex_ + 1 + foots_.Size()) % foots_.Size());
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						// Wraps over four directions, the same range as DIR_TEXT.
						dir_ = (int)((dir_ - 1 + 4) % 4);
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						dir_ = (int)((dir_ + 1 + 4) % 4);
					}
				}
			} else if (page_ == 7) {
				if (canvas_.CheckKeyRepeat((int)(131072))) {
					select_ = (int)((select_ - 1 + length) % length);
				}
				if (canvas_.CheckKeyRepeat((int)(524288))) {
					select_ = (int)((select_ + 1 + length) % length);
				}
				if (select_ >= scrollValue_ + 15) {
					scrollValue_ = (int)(select_ - 14);
				}
				if (select_ < scrollValue_) {
					scrollValue_ = (int)(select_);
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						ChangePage((int)((page_ - 1 + PAGE_MAX) % PAGE_MAX));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						ChangePage((int)((page_ + 1 + PAGE_MAX) % PAGE_MAX));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Pushes SubForm 120 without returning, so this Update still completes
						// this frame.
						SubForm form = new SubForm((int)(120));
						Push(form);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						SubForm form = new SubForm((int)(46));
						// Previews SubForm 46 with the player's first equipped item. When its
						// star_ is at least 1, value2_ becomes 1 and value3_ becomes star_ + 1,
						// for example 3 for a two-star item.
						form.equip_ = apdat_.GetOwn().equip_[0];
						form.value1_ = (int)(1);
						if (form.equip_.equipData_.star_ >= 1) {
							form.value2_ = (int)(1);
							form.value3_ = (int)(form.equip_.equipData_.star_ + 1);
						}
						Push(form);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						Push(new SubForm((int)(105)));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						SubForm form = new SubForm((int)(119));
						form.value1_ = (int)(10);
						Push(form);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						SubForm form = new SubForm((int)(92));
						Push(form);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						SubForm form = new SubForm((int)(134));
						Push(form);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						SubForm form = new SubForm((int)(67));
						Push(form);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						SubForm form = new SubForm((int)(66));
						Push(form);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Raises the rank by one before opening SubForm 21, so the screen reflects
						// the new rank.
						apdat_.AddRank((int)(1));
						SubForm form = new SubForm((int)(21));
						return Push(form);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						SubForm form = new SubForm((int)(38));
						form.value1_ = (int)(0);
						return Push(form);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						SubForm form = new SubForm((int)(37));
						form.value1_ = (int)(0);
						return Push(form);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						SubForm form = new SubForm((int)(22));
						return Push(form);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						SubForm form = new SubForm((int)(71));
						return Push(form);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						SubForm form = new SubForm((int)(85));
						form.human_ = apdat_.GetOwn();
						return Push(form);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						SubForm form = new SubForm((int)(86));
						form.human_ = apdat_.GetOwn();
						return Push(form);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						SubForm form = new SubForm((int)(11));
						// Shows the chip model at chip_, the same index page 1 uses. The step-down
						// check is in an else branch, so it is skipped on a frame where the action
						// key fired, while the step-up check below is not.
						form.chipModel_ = apdat_.chipModels_[chip_];
						return Push(form);
					} else
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						for (int i = 0; i < apdat_.chipModels_.Length; ++i) {
							chip_ = (int)((chip_ - 1 + apdat_.chipModels_.Length) % apdat_.chipModels_.Length);
							if (apdat_.chipModels_[chip_] != null) break;
						}
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						for (int i = 0; i < apdat_.chipModels_.Length; ++i) {
							chip_ = (int)((chip_ + 1 + apdat_.chipModels_.Length) % apdat_.chipModels_.Length);
							if (apdat_.chipModels_[chip_] != null) break;
						}
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						SubForm form = new SubForm((int)(97));
						form.value1_ = (int)(0);
						return Push(form);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						SubForm form = new SubForm((int)(112));
						form.value1_ = (int)(0);
						return Push(form);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						SubForm form = new SubForm((int)(123));
						// Passes the last index of apdat_.characters_.
						form.value1_ = (int)(apdat_.characters_.Length - 1);
						return Push(form);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						SubForm form = new SubForm((int)(124));
						// Passes the fixed entry 358 of apdat_.equipData_ to SubForm 124 with
						// value1_ 1.
						form.equipData_ = apdat_.equipData_[358];
						form.value1_ = (int)(1);
						return Push(form);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						SubForm form = new SubForm((int)(126));
						form.value1_ = (int)(0);
						return Push(form);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						SubForm form = new SubForm((int)(127));
						form.human_ = apdat_.GetOwn();
						return Push(form);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Sets every event counter back to 0 and clears save slot 6, undoing the
						// event-off row on page 0.
						for (int i = 0; i < apdat_.eventNum_.Length; ++i) {
							apdat_.eventNum_[i] = 0;
						}
						apdat_.save_.ints[(int)(6)] = (int)(0);
						text_ = "イベント初期化";
						wait_ = (int)(20);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Writes -1 to save slot 6, a value the event-reset row above replaces
						// with 0.
						apdat_.save_.ints[(int)(6)] = (int)(-1);
						text_ = "メニューフラグON";
						wait_ = (int)(20);
					}
				}
			} else if (page_ == 8) {
				if (canvas_.CheckKeyRepeat((int)(131072))) {
					select_ = (int)((select_ - 1 + length) % length);
				}
				if (canvas_.CheckKeyRepeat((int)(524288))) {
					select_ = (int)((select_ + 1 + length) % length);
				}
				if (select_ >= scrollValue_ + 15) {
					scrollValue_ = (int)(select_ - 14);
				}
				if (select_ < scrollValue_) {
					scrollValue_ = (int)(select_);
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						ChangePage((int)((page_ - 1 + PAGE_MAX) % PAGE_MAX));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						ChangePage((int)((page_ + 1 + PAGE_MAX) % PAGE_MAX));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						// Wraps over bgList_ and, when a stage map exists, writes the chosen
						// background id straight into it, so the stage shows it without a confirm
						// step.
						selectBG_ = (int)((selectBG_ - 1 + bgList_.Size()) % bgList_.Size());
						if (apdat_.stageMap_ != null) apdat_.stageMap_.bgSebId_ = ((JInteger)bgList_.ElementAt(selectBG_)).IntValue();
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						selectBG_ = (int)((selectBG_ + 1 + bgList_.Size()) % bgList_.Size());
						if (apdat_.stageMap_ != null) apdat_.stageMap_.bgSebId_ = ((JInteger)bgList_.ElementAt(selectBG_)).IntValue();
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						selectSkill_ = (int)((selectSkill_ - 1 + skillList_.Size()) % skillList_.Size());
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						selectSkill_ = (int)((selectSkill_ + 1 + skillList_.Size()) % skillList_.Size());
					}
					// Needs a live stage map. It casts the chosen skill from the first alive
					// resident onto the first alive enemy, then pops this form to return to the
					// stage.
					if (canvas_.CheckKeyRepeat((int)(1048576)) && apdat_.stageMap_ != null) {
						data.SkillData sk = apdat_.skillData_[((JInteger)skillList_.ElementAt(selectSkill_)).IntValue()];
						java.util.Vector<StageHuman> aryMine = apdat_.stageMap_.GetAliveResidentList();
						java.util.Vector<StageHuman> aryEnemy = apdat_.stageMap_.GetAliveEnemyList();
						apdat_.stageMap_.UseSkill((StageHuman)aryMine.FirstElement(), (StageHuman)aryEnemy.FirstElement(), sk);
						return Pop();
					}
				}
			} else if (page_ == 9) {
				if (canvas_.CheckKeyRepeat((int)(131072))) {
					select_ = (int)((select_ - 1 + length) % length);
				}
				if (canvas_.CheckKeyRepeat((int)(524288))) {
					select_ = (int)((select_ + 1 + length) % length);
				}
				if (select_ >= scrollValue_ + 15) {
					scrollValue_ = (int)(select_ - 14);
				}
				if (select_ < scrollValue_) {
					scrollValue_ = (int)(select_);
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						ChangePage((int)((page_ - 1 + PAGE_MAX) % PAGE_MAX));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						ChangePage((int)((page_ + 1 + PAGE_MAX) % PAGE_MAX));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						// Sets a static validity period in seconds, so it remains after the form
						// closes: 3600 * 24 * 180 = 15552000 here, 86400 for one day, and 60 and
						// 30 in the rows below.
						system.billing.ui.ConsumeInfo.validityPeriod_ = (int)((3600 * 24) * 180);
						text_ = "有効期間180日";
						wait_ = (int)(20);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						system.billing.ui.ConsumeInfo.validityPeriod_ = (int)((3600 * 24) * 1);
						text_ = "有効期間1日";
						wait_ = (int)(20);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						system.billing.ui.ConsumeInfo.validityPeriod_ = (int)(60 * 1);
						text_ = "有効期間1分";
						wait_ = (int)(20);
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(1048576))) {
						system.billing.ui.ConsumeInfo.validityPeriod_ = (int)(30 * 1);
						text_ = "有効期間30秒";
						wait_ = (int)(20);
					}
				}
			} else if (page_ == 10) {
				if (canvas_.CheckKeyRepeat((int)(131072))) {
					select_ = (int)((select_ - 1 + length) % length);
				}
				if (canvas_.CheckKeyRepeat((int)(524288))) {
					select_ = (int)((select_ + 1 + length) % length);
				}
				if (select_ >= scrollValue_ + 15) {
					scrollValue_ = (int)(select_ - 14);
				}
				if (select_ < scrollValue_) {
					scrollValue_ = (int)(select_);
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						ChangePage((int)((page_ - 1 + PAGE_MAX) % PAGE_MAX));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						ChangePage((int)((page_ + 1 + PAGE_MAX) % PAGE_MAX));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						// Uses the same run-once loop as page 3 to avoid a modulo by zero on an
						// empty list.
						for (int i = 0; i < battleBodys_.Size(); ++i) {
							enemy_ = (int)((enemy_ - 1 + battleBodys_.Size()) % battleBodys_.Size());
							break;
						}
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						for (int i = 0; i < battleBodys_.Size(); ++i) {
							enemy_ = (int)((enemy_ + 1 + battleBodys_.Size()) % battleBodys_.Size());
							break;
						}
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						data.EquipData e = (data.EquipData)battleBodys_.ElementAt(enemy_);
						// The kyodaika offsets are stored on the EquipData. If enemy_ and robo_
						// point at the same entry, an edit shows in both rows and in both figures
						// in DrawKyodaika.
						e.kyodaikaOffX_--;
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						data.EquipData e = (data.EquipData)battleBodys_.ElementAt(enemy_);
						e.kyodaikaOffX_++;
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						data.EquipData e = (data.EquipData)battleBodys_.ElementAt(enemy_);
						e.kyodaikaOffY_--;
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						data.EquipData e = (data.EquipData)battleBodys_.ElementAt(enemy_);
						e.kyodaikaOffY_++;
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						for (int i = 0; i < battleBodys_.Size(); ++i) {
							robo_ = (int)((robo_ - 1 + battleBodys_.Size()) % battleBodys_.Size());
							break;
						}
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						for (int i = 0; i < battleBodys_.Size(); ++i) {
							robo_ = (int)((robo_ + 1 + battleBodys_.Size()) % battleBodys_.Size());
							break;
						}
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						data.EquipData e = (data.EquipData)battleBodys_.ElementAt(robo_);
						e.kyodaikaOffX_--;
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						data.EquipData e = (data.EquipData)battleBodys_.ElementAt(robo_);
						e.kyodaikaOffX_++;
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						data.EquipData e = (data.EquipData)battleBodys_.ElementAt(robo_);
						e.kyodaikaOffY_--;
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						data.EquipData e = (data.EquipData)battleBodys_.ElementAt(robo_);
						e.kyodaikaOffY_++;
					}
				}
			} else if (page_ == 11) {
				if (canvas_.CheckKeyRepeat((int)(131072))) {
					select_ = (int)((select_ - 1 + length) % length);
				}
				if (canvas_.CheckKeyRepeat((int)(524288))) {
					select_ = (int)((select_ + 1 + length) % length);
				}
				if (select_ >= scrollValue_ + 15) {
					scrollValue_ = (int)(select_ - 14);
				}
				if (select_ < scrollValue_) {
					scrollValue_ = (int)(select_);
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						ChangePage((int)((page_ - 1 + PAGE_MAX) % PAGE_MAX));
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						ChangePage((int)((page_ + 1 + PAGE_MAX) % PAGE_MAX));
					}
				}
				if (select_ == index++) {
					if (canvas_.CheckKeyRepeat((int)(65536))) {
						// Key 65536 steps forward and 262144 steps back, both wrapping within
						// 0..57. From 57, stepping forward gives 0.
						fukidashi_ = (main.AppData.FUKI)(((int)fukidashi_ + 1 + 58) % 58);
					}
					if (canvas_.CheckKeyRepeat((int)(262144))) {
						fukidashi_ = (main.AppData.FUKI)(((int)fukidashi_ - 1 + 58) % 58);
					}
				}
			}
			// Reached only when no row returned earlier this frame; soft label 3 closes the form.
			if (apdat_.IsPushSoftLabel((int)(3))) {
				return formMan_.Pop();
			}
			// Keeps one sample critical-damage effect in the list by adding a new one whenever the
			// previous one has been removed.
			if (effects_.Size() == 0) {
				apdat_.AddEffectDamageCritical(effects_, (int)(120), (int)(120), (int)(999), (int)(42), (int)(0));
			}
			// Advances all effects in effects_, passing int.MaxValue as the first argument.
			apdat_.UpdateEffect((int)(2147483647), effects_);
			return (bool)(true);
		}
		
		/// <summary>
		/// Returns a new jagged array indexed by page, then row, then column, where column 0 is the
		/// label and column 1 is the value. Update uses it for row counts and Draw for the visible
		/// rows, so it runs at least twice per frame. Each page's first row is the page switcher,
		/// and row order must match the index++ order in Update.
		/// </summary>
		internal string[][][] GetText()
		{
			// All pages are evaluated on every call. This needs valid apdat_.chipModels_[chip_]
			// and skillList_ entries and non-empty battleBodys_ and accessory_ even while those
			// pages are not shown. Page 2 values show the raw clothData_ index over GetSize's
			// count, for example 201/12.
			return new string[][][]{new string[][]{new string[]{" page" + (page_ + 1) + "/" + PAGE_MAX, "左右ｷｰでページ送り"}, new string[]{"ｺｲﾝ", apdat_.GetMedal() + " 枚"}, new string[]{"資金", main.AppData.CommaSeparate(apdat_.GetMoney()) + " 円"}, new string[]{"お肉", apdat_.GetResearchPoint() + " P"}, new string[]{"ﾌﾚﾝﾄﾞﾎﾟｲﾝﾄ", apdat_.GetFriendPoint() + " pt"}, new string[]{"ｽﾀﾐﾅの回復", "決定キー"}, new string[]{"時間調整DLG", ""}, new string[]{"ｵｰﾄｾｰﾌﾞ", apdat_.save_.ints[(int)(49)] == 0 ? "○" : "×"}, new string[]{"装備開発ﾀﾞﾐｰﾌﾚﾝﾄﾞ", apdat_.save_.ints[(int)(50)] == 0 ? "×" : "○"}, new string[]{"ｱﾄﾞﾓﾌﾞOFF", ""}, new string[]{"ｽﾃｰｼﾞALL", ""}, new string[]{"装備ALL", ""}, new string[]{"装備LVMAX", ""}, new string[]{"装備開発ALL", ""}, new string[]{"建物ALL", ""}, new string[]{"建築LVMAX", ""}, new string[]{"基地装備ALL", ""}, new string[]{"実績ALL", ""}, new string[]{"会社ALL", ""}, new string[]{"相性ALL", ""}, new string[]{"ｱｲﾃﾑALL", ""}, new string[]{"ｲﾍﾞﾝﾄALLOFF", ""}, new string[]{"趣味LVMAX", ""}, new string[]{"BGM " + (bgm_ + 1) + "/" + main.AppData.BGM.Length, apdat_.resSound_.list_[(int)(2)][main.AppData.BGM[bgm_]]}, new string[]{"SE " + (se_ + 1) + "/" + main.AppData.SE.Length, apdat_.resSound_.list_[(int)(2)][main.AppData.SE[se_]]}, new string[]{"会話", (talk_ + 1) + "/" + main.AppData.talks_.Length}, new string[]{"ｲﾍﾞﾝﾄﾒｯｾｰｼﾞ", (eventMsg_ + 1) + "/" + apdat_.eventMsgs_.Length}, new string[]{"ﾆｭｰｽ", (news_ + 1) + "/" + apdat_.newsTexts_.Length}, new string[]{"ｹﾞｰﾑｽﾋﾟｰﾄﾞ", apdat_.save_.ints[(int)(11)] == 0 ? "普通" : "高速"}, new string[]{"改造ポイントFULL", ""}, new string[]{"改造LVMAX", ""}, new string[]{"装備ﾎﾞｯｸｽ+500", ""}, new string[]{"攻めるMAP全部表示", ""}, new string[]{"ﾗﾝｸ", "" + apdat_.GetRank()}, new string[]{"ﾏｯﾌﾟ拡張", ""}, new string[]{"ハズレ券", ""}, new string[]{"客ALL", ""}, new string[]{"ヒーローパス", ""}}, new string[][]{new string[]{" page" + (page_ + 1) + "/" + PAGE_MAX, "左右ｷｰでページ送り"}, new string[]{"ﾏｯﾌﾟﾁｯﾌﾟ", apdat_.chipModels_[chip_].name_ + "(" + chip_ + "/" + apdat_.chipModels_.Length + ")"}, }, new string[][]{new string[]{" page" + (page_ + 1) + "/" + PAGE_MAX, "左右ｷｰでページ送り"}, new string[]{"髪 ", "" + hair_ + "/" + GetSize((int)(0))}, new string[]{"体 ", "" + body_ + "/" + GetSize((int)(3))}, new string[]{"足 ", "" + foot_ + "/" + GetSize((int)(4))}, new string[]{"ｱｸｾｻﾘ1 ", "" + accessory1_ + "/" + GetSize((int)(1))}, new string[]{"ｱｸｾｻﾘ2 ", "" + accessory2_ + "/" + GetSize((int)(2))}, new string[]{"向き", DIR_TEXT[dir_]}}, new string[][]{new string[]{" page" + (page_ + 1) + "/" + PAGE_MAX, "左右ｷｰでページ送り"}, new string[]{"キャラ", "" + battleBody_ + "/" + battleBodys_.Size()}, new string[]{"頭の位置", "" + ((data.EquipData)battleBodys_.ElementAt(battleBody_)).GetBattleBodyHead()}, new string[]{"向き", DIR_TEXT[dir_]}, new string[]{"目の位置 X", "" + ((data.EquipData)battleBodys_.ElementAt(battleBody_)).GetBattleBodyEyeX()}, new string[]{"目の位置 Y", "" + ((data.EquipData)battleBodys_.ElementAt(battleBody_)).GetBattleBodyEyeY()}, new string[]{"X座標オフセット", "" + ((data.EquipData)battleBodys_.ElementAt(battleBody_)).GetOffX()}, new string[]{"Y座標オフセット", "" + ((data.EquipData)battleBodys_.ElementAt(battleBody_)).GetOffY()}, }, new string[][]{new string[]{" page" + (page_ + 1) + "/" + PAGE_MAX, "左右ｷｰでページ送り"}, new string[]{"装備", "" + acs_ + "/" + accessory_.Size()}, new string[]{"X座標オフセット", "" + ((data.EquipData)accessory_.ElementAt(acs_)).GetOffX()}, new string[]{"Y座標オフセット", "" + ((data.EquipData)accessory_.ElementAt(acs_)).GetOffY()}, }, new string[][]{new string[]{" page" + (page_ + 1) + "/" + PAGE_MAX, "左右ｷｰでページ送り"}, }, new string[][]{new string[]{" page" + (page_ + 1) + "/" + PAGE_MAX, "左右ｷｰでページ送り"}, new string[]{"キャラ", "" + footIndex_ + "/" + foots_.Size()}, new string[]{"向き", DIR_TEXT[dir_]}, }, new string[][]{new string[]{" page" + (page_ + 1) + "/" + PAGE_MAX, "左右ｷｰでページ送り"}, new string[]{"装備BOX一杯", ""}, new string[]{"同じガチャ引く", ""}, new string[]{"ﾌﾚﾝﾄﾞﾎﾞｰﾅｽ", ""}, new string[]{"ﾌﾚﾝﾄﾞﾎﾞｰﾅｽ2", ""}, new string[]{"ルーレット", ""}, new string[]{"スペシャルルーレット", ""}, new string[]{"趣味一覧", ""}, new string[]{"個性一覧", ""}, new string[]{"ランクアップ画面", ""}, new string[]{"ステージクリア", ""}, new string[]{"ステージ敗北", ""}, new string[]{"コンティニュー確認", ""}, new string[]{"趣味のレベルアップ", ""}, new string[]{"ニューヒーロー", ""}, new string[]{"ニューゲーム", ""}, new string[]{"新しい施設", "" + chip_}, new string[]{"新しいアイテム", ""}, new string[]{"新しい商品", ""}, new string[]{"新しい買い物客", ""}, new string[]{"新しい装備品", ""}, new string[]{"新しいお助けコマンド", ""}, new string[]{"初めてフレンド来訪", ""}, new string[]{"ｲﾍﾞﾝﾄ初期化", ""}, new string[]{"ﾒﾆｭｰﾌﾗｸﾞON", ""}, }, new string[][]{new string[]{" page" + (page_ + 1) + "/" + PAGE_MAX, "左右ｷｰでページ送り"}, new string[]{"背景", (selectBG_ + 1) + "/" + bgList_.Size()}, new string[]{"技" + (selectSkill_ + 1) + " " + apdat_.skillData_[((JInteger)skillList_.ElementAt(selectSkill_)).IntValue()].name_, "決定ｷｰで使う"}, }, new string[][]{new string[]{" page" + (page_ + 1) + "/" + PAGE_MAX, "左右ｷｰでページ送り"}, new string[]{"ｺｲﾝ有効期間180日", "決定ｷｰ"}, new string[]{"ｺｲﾝ有効期間1日", "決定ｷｰ"}, new string[]{"ｺｲﾝ有効期間1分", "決定ｷｰ"}, new string[]{"ｺｲﾝ有効期間30秒", "決定ｷｰ"}, }, new string[][]{new string[]{" page" + (page_ + 1) + "/" + PAGE_MAX, "左右ｷｰでページ送り"}, new string[]{"敵", "" + enemy_ + "/" + battleBodys_.Size()}, new string[]{"  X座標オフセット", "" + ((data.EquipData)battleBodys_.ElementAt(enemy_)).kyodaikaOffX_}, new string[]{"  Y座標オフセット", "" + ((data.EquipData)battleBodys_.ElementAt(enemy_)).kyodaikaOffY_}, new string[]{"味方", "" + robo_ + "/" + battleBodys_.Size()}, new string[]{"  X座標オフセット", "" + ((data.EquipData)battleBodys_.ElementAt(robo_)).kyodaikaOffX_}, new string[]{"  Y座標オフセット", "" + ((data.EquipData)battleBodys_.ElementAt(robo_)).kyodaikaOffY_}, }, new string[][]{new string[]{" page" + (page_ + 1) + "/" + PAGE_MAX, "左右ｷｰでページ送り"}, new string[]{"吹き出し", (main.AppData.FUKI)((int)fukidashi_ + 1) + "/" + 58}, } };
		}
		
		/// <summary>
		/// Fills the background, draws the scroll bar and the current page's preview, then the
		/// touch buttons, the 15 visible rows, the timed status text and the soft menu. Widgets
		/// drawn later cover earlier ones.
		/// </summary>
		public override void Draw(kairo.unity.ui.Graphics g)
		{
			base.Draw(g);
			g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB((int)(0), (int)(0), (int)(0)));
			g.FillRect((int)(0), (int)(0), (int)(view_.GetGameWidth()), (int)(view_.GetGameHeight()));
			// Pages 0 and 4 keep the plain black fill; every other page is repainted with a solid
			// teal fill over it.
			if (page_ != 0 && page_ != 4) {
				g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB((int)(12), (int)(106), (int)(122)));
				g.FillRect((int)(0), (int)(0), (int)(view_.GetGameWidth()), (int)(view_.GetGameHeight()));
			}
			string[][] text = GetText()[(int)(page_)];
			// The scroll bar receives scrollValue_, the row count minus one and the 15-row window,
			// matching the window Update maintains.
			apdat_.DrawVerticalScroll(g, (int)(232), (int)(1), (int)(3), (int)(238), (int)(scrollValue_), (int)(text.Length - 1), (int)(15));
			if (page_ == 1) {
				DrawChip(g);
			}
			if (page_ == 2) {
				DrawCharacter(g, (int)(24), (int)(115));
			}
			if (page_ == 3) {
				DrawCharaSeb(g);
			}
			if (page_ == 4) {
				DrawAccessory(g, (int)(90), (int)(90));
			}
			if (page_ == 5) {
				int[] wide;
				// DrawWindow00 returns the window rectangle as x, y, width and height; the text is
				// laid out 4 pixels inside each edge.
				wide = apdat_.DrawWindow00(g, (int)(5), (int)(20), (int)(110), (int)(view_.GetGameHeight() - 40), (int)(main.AppData.COLOR_BLACK), (int)(main.AppData.COLOR_WHITE), (int)(kairo.unity.ui.Graphics.GetColorOfRGB((int)(240), (int)(230), (int)(181))));
				TextLayout.Draw(g, "ｻﾝﾌﾟﾙｳｨﾝﾄﾞｳ1", (int)(wide[0] + 4), (int)(wide[1] + 4), (int)(wide[2] - 8), (int)(wide[3] - 8), (int)(main.AppData.COLOR_BLACK), (int)(0), (int)(18));
				apdat_.DrawVerticalScroll00(g, (int)(95), (int)(50), (int)(8), (int)(130), (int)(0), (int)(10), (int)(5));
				wide = apdat_.DrawWindow01(g, (int)(view_.GetGameWidth() - 115), (int)(20), (int)(110), (int)(view_.GetGameHeight() - 40), (int)(main.AppData.COLOR_BLACK), (int)(main.AppData.COLOR_WHITE), (int)(kairo.unity.ui.Graphics.GetColorOfRGB((int)(250), (int)(245), (int)(226))), (int)(kairo.unity.ui.Graphics.GetColorOfRGB((int)(255), (int)(249), (int)(134))));
				TextLayout.Draw(g, "ｻﾝﾌﾟﾙｳｨﾝﾄﾞｳ2", (int)(wide[0] + 4), (int)(wide[1] + 4), (int)(wide[2] - 8), (int)(wide[3] - 8), (int)(main.AppData.COLOR_BLACK), (int)(0), (int)(18));
				// The scroll bar is placed 10 pixels in from the right edge of the second window,
				// using the rectangle that DrawWindow01 returned.
				apdat_.DrawVerticalScroll01(g, (int)(wide[0] + wide[2] - 10), (int)(50), (int)(8), (int)(32), (int)(1), (int)(5));
				wide = apdat_.DrawWindow03(g, (int)(120), (int)(20), (int)(80), (int)(40), (int)(kairo.unity.ui.Graphics.GetColorOfRGB((int)(0), (int)(0), (int)(0))), (int)(kairo.unity.ui.Graphics.GetColorOfRGB((int)(64), (int)(64), (int)(64))), (int)(kairo.unity.ui.Graphics.GetColorOfRGB((int)(128), (int)(128), (int)(128))), (int)(kairo.unity.ui.Graphics.GetColorOfRGB((int)(255), (int)(255), (int)(255))));
				TextLayout.Draw(g, "ｻﾝﾌﾟﾙｳｨﾝﾄﾞｳ3", (int)(wide[0] + 4), (int)(wide[1] + 4), (int)(wide[2] - 8), (int)(wide[3] - 8), (int)(main.AppData.COLOR_BLACK), (int)(0), (int)(18));
				wide = apdat_.DrawWindow04(g, (int)(120), (int)(80), (int)(80), (int)(40), (int)(main.AppData.COLOR_BLACK), (int)(main.AppData.COLOR_WHITE), (int)(main.AppData.COLOR_BLACK), (int)(192));
				TextLayout.Draw(g, "ｻﾝﾌﾟﾙｳｨﾝﾄﾞｳ4", (int)(wide[0] + 4), (int)(wide[1] + 4), (int)(wide[2] - 8), (int)(wide[3] - 8), (int)(main.AppData.COLOR_WHITE), (int)(0), (int)(18));
				apdat_.DrawCommandButton01(g, "ｻﾝﾌﾟﾙﾎﾞﾀﾝ1", (int)(10), (int)(50), (int)(80), (int)(28));
				apdat_.DrawCommandButton02(g, "ｻﾝﾌﾟﾙﾎﾞﾀﾝ2", (int)(10), (int)(84), (int)(80), (int)(28), (int)(main.AppData.COLOR_BLACK), (int)(kairo.unity.ui.Graphics.GetColorOfRGB((int)(232), (int)(248), (int)(184))), (int)(kairo.unity.ui.Graphics.GetColorOfRGB((int)(34), (int)(177), (int)(76))));
				apdat_.DrawCommandButton03(g, "ｻﾝﾌﾟﾙﾎﾞﾀﾝ3", (int)(10), (int)(118), (int)(80), (int)(28), (int)(main.AppData.COLOR_WHITE), (int)(kairo.unity.ui.Graphics.GetColorOfRGB((int)(146), (int)(146), (int)(146))), (int)(main.AppData.COLOR_BLACK), (int)(kairo.unity.ui.Graphics.GetColorOfRGB((int)(64), (int)(188), (int)(88))), (int)(kairo.unity.ui.Graphics.GetColorOfRGB((int)(34), (int)(177), (int)(76))), (int)(kairo.unity.ui.Graphics.GetColorOfRGB((int)(232), (int)(248), (int)(184))));
				apdat_.DrawCommandButton04(g, "ｻﾝﾌﾟﾙﾎﾞﾀﾝ4", (int)(10), (int)(152), (int)(80), (int)(28), (int)(kairo.unity.ui.Graphics.GetColorOfRGB((int)(58), (int)(41), (int)(25))), (int)(kairo.unity.ui.Graphics.GetColorOfRGB((int)(255), (int)(255), (int)(255))), (int)(kairo.unity.ui.Graphics.GetColorOfRGB((int)(198), (int)(242), (int)(213))), (int)(kairo.unity.ui.Graphics.GetColorOfRGB((int)(41), (int)(194), (int)(90))));
			}
			if (page_ == 6) {
				DrawFootCharacter(g, (int)(24), (int)(115));
			}
			if (page_ == 10) {
				DrawKyodaika(g);
			}
			if (page_ == 11) {
				apdat_.DrawFukidashi(g, (int)(120), (int)(150), fukidashi_, (bool)(false));
				apdat_.DrawFukidashi(g, (int)(120), (int)(120), fukidashi_, (bool)(true));
			}
			// Button row position with a floor of 200: a game height of 240 gives 130, raised to
			// 200, so the arrow buttons sit at y 90 and the confirm button at y 140.
			int y = (int)(view_.GetGameHeight() - 110);
			if (y < 200) y = 200;
			g.SetColor(main.AppData.COLOR_RED);
			// Four 30x30 red buttons are placed 40 pixels apart from 150 pixels left of the right
			// edge. Each registers a touch area over the same rectangle, with codes 16, 17, 19 and
			// 18 in drawing order.
			g.FillRect((int)(view_.GetGameWidth() - 150), (int)(y - 20 - 90), (int)(30), (int)(30));
			g.SetColor(main.AppData.COLOR_WHITE);
			g.DrawString("←", (int)(view_.GetGameWidth() - 150 + 15), (int)(y - 16 - 90), (int)(2));
			global::surface.GameView.AddTouch(g, (int)(5), (int)(view_.GetGameWidth() - 150), (int)(y - 20 - 90), (int)(30), (int)(30), (int)(16));
			g.SetColor(main.AppData.COLOR_RED);
			g.FillRect((int)(view_.GetGameWidth() - 150 + 40), (int)(y - 20 - 90), (int)(30), (int)(30));
			g.SetColor(main.AppData.COLOR_WHITE);
			g.DrawString("↑", (int)(view_.GetGameWidth() - 150 + 40 + 15), (int)(y - 16 - 90), (int)(2));
			global::surface.GameView.AddTouch(g, (int)(5), (int)(view_.GetGameWidth() - 150 + 40), (int)(y - 20 - 90), (int)(30), (int)(30), (int)(17));
			g.SetColor(main.AppData.COLOR_RED);
			g.FillRect((int)(view_.GetGameWidth() - 150 + 80), (int)(y - 20 - 90), (int)(30), (int)(30));
			g.SetColor(main.AppData.COLOR_WHITE);
			g.DrawString("↓", (int)(view_.GetGameWidth() - 150 + 80 + 15), (int)(y - 16 - 90), (int)(2));
			global::surface.GameView.AddTouch(g, (int)(5), (int)(view_.GetGameWidth() - 150 + 80), (int)(y - 20 - 90), (int)(30), (int)(30), (int)(19));
			g.SetColor(main.AppData.COLOR_RED);
			g.FillRect((int)(view_.GetGameWidth() - 150 + 120), (int)(y - 20 - 90), (int)(30), (int)(30));
			g.SetColor(main.AppData.COLOR_WHITE);
			g.DrawString("→", (int)(view_.GetGameWidth() - 150 + 120 + 15), (int)(y - 16 - 90), (int)(2));
			global::surface.GameView.AddTouch(g, (int)(5), (int)(view_.GetGameWidth() - 150 + 120), (int)(y - 20 - 90), (int)(30), (int)(30), (int)(18));
			g.SetColor(main.AppData.COLOR_RED);
			// The wider 60x30 confirm button sits flush with the right edge, and its touch area is
			// registered without a trailing code.
			g.FillRect((int)(view_.GetGameWidth() - 60), (int)(y - 20 - 40), (int)(60), (int)(30));
			g.SetColor(main.AppData.COLOR_BLACK);
			g.DrawString("決定", (int)(view_.GetGameWidth() - 30), (int)(y + 9 - 20 - 40), (int)(2));
			global::surface.GameView.AddTouch(g, (int)(5), (int)(view_.GetGameWidth() - 60), (int)(y - 20 - 40), (int)(60), (int)(30));
			g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB((int)(255), (int)(255), (int)(255)));
			// Draws up to 15 rows from scrollValue_, each 10 pixels apart, with the label at x 20
			// and the value at x 120. Rows past the page's end are skipped, so short pages leave
			// blank space.
			for (int i = 0; i < 15; ++i) {
				int n = (int)(scrollValue_ + i);
				if (n < text.Length) {
					main.AppData.DrawString(g, text[n][0], (int)(20), (int)(10 + i * 10), (int)(main.AppData.COLOR_WHITE), (int)(1), (int)(10));
					main.AppData.DrawString(g, text[n][1], (int)(120), (int)(10 + i * 10), (int)(main.AppData.COLOR_WHITE), (int)(1), (int)(10));
					// The selection marker is drawn only when the selected row is inside the
					// visible window, which Update guarantees by moving scrollValue_.
					if (select_ == n) {
						main.AppData.DrawString(g, "○", (int)(5), (int)(10 + i * 10), (int)(main.AppData.COLOR_WHITE), (int)(1), (int)(10));
					}
				}
			}
			// The post-decrement means wait_ 20 shows the message on 20 draws. After that, wait_
			// keeps falling below zero until an action sets it again.
			if (wait_-- > 0) {
				g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB((int)(0), (int)(255), (int)(255)));
				g.DrawString(text_, (int)(2), (int)(view_.GetGameHeight() - 14));
			}
			apdat_.DrawSoftMenu(g, canvas_.GetSoftLabelL(), canvas_.GetSoftLabelR());
		}
		
		/// <summary>
		/// Draws the accessory at acs_ centred inside a 50x50 equipment card, clipped to the card's
		/// interior so that large offsets cannot spill outside it.
		/// </summary>
		public void DrawAccessory(kairo.unity.ui.Graphics g, int left, int top)
		{
			data.EquipData eq = (data.EquipData)accessory_.ElementAt(acs_);
			int fontColor = (int)(kairo.unity.ui.Graphics.GetColorOfRGB((int)(75), (int)(175), (int)(234)));
			int fontColor2 = (int)(kairo.unity.ui.Graphics.GetColorOfRGB((int)(147), (int)(235), (int)(252)));
			int[] wide = apdat_.DrawEquipBack(g, (int)(left), (int)(top), (float)(50), (float)(50), (int)(main.AppData.COLOR_BLACK), (int)(main.AppData.COLOR_WHITE), (int)(fontColor), (int)(fontColor2));
			// The clip runs from the card's left edge plus 3 down to its inner bottom edge,
			// starting at y 0, so only the sides and bottom are bounded. PopClip below restores
			// the previous clip.
			g.ClipRect((int)(wide[0] + 3), (int)(0), (int)(wide[2] - 3), (int)(wide[1] + 3 + wide[3] - 6), (bool)(true));
			int offX = (int)(eq.GetOffX());
			int offY = (int)(eq.GetOffY());
			// Negative Y offsets are raised to 0, so an accessory is never drawn above the card's
			// centre line.
			if (offY < 0) offY = (int)(0);
			eq.Draw(g, (int)(wide[0] + wide[2] / 2 + offX), (int)(wide[1] + wide[3] / 2 + offY));
			g.PopClip();
		}
		
		
		// page 3
		public void DrawCharaSeb(kairo.unity.ui.Graphics g)
		{
			// Page 3 preview with fixed placement: left 60, top 135 and an 80-pixel grid step.
			DrawCharaSeb(g, (int)(60), (int)(135), (int)(80), (int)(80));
		}
		
		public void DrawCharaSeb(kairo.unity.ui.Graphics g, int left, int top, int hspan, int vspan)
		{
			int x = (int)(left);
			int y = (int)(top + vspan * 0);
			int option = (int)(dir_);
			int[] eqs = new int[]{20, 148, 144};
			// The loop bounds allow a 4x4 grid of 80-pixel cells, but eqs has three entries. The
			// first row draws poses at x 60, 140 and 220, then num 3 breaks that row and num 4
			// breaks the next.
			for (int i = 0; i < 360 / vspan; ++i) {
				y = (int)(top + vspan * i);
				for (int j = 0; j < 360 / hspan; ++j) {
					int num = (int)(i * (360 / vspan) + j);
					if (num >= eqs.Length) {
						break;
					}
					x = (int)(left + hspan * j);
					data.EquipData eq = (data.EquipData)battleBodys_.ElementAt(battleBody_);
					// The pose index is eqs[num] plus dir_, so direction selects a neighbouring
					// animation, and frame_ modulo its max frame chooses the frame shown.
					int max = (int)(apdat_.resBodyBattle_.seb[eqs[num]+option].GetMaxFrame());
					apdat_.DrawBattleCharacter(g, (int)(x), (int)(y), (int)(eqs[num]+option), (int)(frame_ % max), (int)(0), (int)(eq.GetBattleBodyImgId()), (int)(eq.GetBattleBodyScale()), (int)(0), null, null);
					int[][] avsps = (int[][])apdat_.resBodyBattle_.seb[eqs[num] + option].GetSprites(frame_ % max);
					int[] sps = avsps[(int)(avsps.Length - 1)];
					// Head height is the last sprite's entry 7 plus the head offset, scaled as a
					// percentage: with 40, -4 and scale 150, (40 - 4) * 150 / 100 = 54. The marker
					// is drawn 16 pixels below that point.
					int height = (int)((sps[7] + eq.GetBattleBodyHead()) * eq.GetBattleBodyScale() / 100);
					apdat_.DrawSebScale2(g, (float)(x), (float)(0 + y + height + 16), apdat_.resCom_.seb[230], (int)(dir_), (int)(eq.GetBattleBodyScale()), (java.util.Vector<kairo.unity.ui.Matrix>)(null), (int[])null);
				}
			}
			x = (int)(left);
			y = (int)(180);
			data.EquipData eq_1 = (data.EquipData)battleBodys_.ElementAt(battleBody_);
			int max_1 = (int)(apdat_.resBodyBattle_.seb[eqs[0]+option].GetMaxFrame());
			// Draws the first pose again at (60, 180) shifted by the eye offsets. The red 32x12
			// rectangle at x - 17, y - 13 stays fixed as a reference for lining up the eyes.
			apdat_.DrawBattleCharacter(g, (int)(x + eq_1.GetBattleBodyEyeX()), (int)(y + eq_1.GetBattleBodyEyeY()), (int)(eqs[0]+option), (int)(frame_ % max_1), (int)(0), (int)(eq_1.GetBattleBodyImgId()), (int)(eq_1.GetBattleBodyScale()), (int)(0), null, null);
			g.SetColor(main.AppData.COLOR_RED);
			g.DrawRect((int)(x - 17), (int)(y - 13), (int)(32), (int)(12));
			y = (int)(140);
			x += hspan;
			int[] wide;
			int fontColor = (int)(kairo.unity.ui.Graphics.GetColorOfRGB((int)(75), (int)(175), (int)(234)));
			int fontColor2 = (int)(kairo.unity.ui.Graphics.GetColorOfRGB((int)(147), (int)(235), (int)(252)));
			// The equipment card sits one grid step to the right at y 140. Pose 21, frame 0 and
			// scale 100 are drawn at the card's bottom centre plus the offsets.
			wide = apdat_.DrawEquipBack(g, (int)(x), (int)(y), (float)(50), (float)(50), (int)(main.AppData.COLOR_BLACK), (int)(main.AppData.COLOR_WHITE), (int)(fontColor), (int)(fontColor2));
			g.ClipRect((int)(wide[0] + 3), (int)(0), (int)(wide[2] - 3), (int)(wide[1] + 3 + wide[3] - 6), (bool)(true));
			int SCALE = (int)(100);
			int offX = (int)(eq_1.GetOffX());
			int offY = (int)(eq_1.GetOffY());
			if (offY < 0) offY = (int)(0);
			apdat_.DrawBattleCharacter(g, (int)(wide[0] + wide[2] / 2 + offX), (int)(wide[1] + wide[3] - 4 + offY), (int)(21), (int)(0), (int)(0), (int)(eq_1.GetBattleBodyImgId()), (int)(SCALE), (int)(0), null, null);
			g.PopClip();
		}
		
		// page 2
		public void DrawCharacter(kairo.unity.ui.Graphics g, int left, int top)
		{
			// Page 2 preview on a 48-pixel grid.
			DrawCharacter(g, (int)(left), (int)(top), (int)(48), (int)(48));
		}
		
		public void DrawCharacter(kairo.unity.ui.Graphics g, int left, int top, int hspan, int vspan)
		{
			int x, y;
			x = (int)(left);
			y = (int)(top + vspan * 0);
			int option = (int)(dir_);
			ResourceManager rbody;
			int[] bodys = new int[]{20, 0, 16, 118, 88, 68, 152, 144, 148, 92};
			rbody = apdat_.resBody_;
			data.Character c = (data.Character)charas_.ElementAt(chara_);
			// With 48-pixel spans, 240 / 48 = 5 cells per row, so the ten poses fill two rows and
			// num = i * 5 + j.
			for (int i = 0; i < 240 / vspan; ++i) {
				y = (int)(top + vspan * i);
				for (int j = 0; j < 240 / hspan; ++j) {
					int num = (int)(i * (240 / hspan) + j);
					if (num >= bodys.Length) {
						break;
					}
					// Facing 0 or 3 stops each row at num 7, leaving out the last three poses,
					// 144, 148 and 92, so seven poses are drawn.
					if ((option == 0 || option == 3) && num >= bodys.Length - 3) {
						break;
					}
					x = (int)(left + hspan * j);
					int max = (int)(rbody.seb[bodys[num]+option].GetMaxFrame());
					// Each clothing index of -1 maps to -1, meaning nothing is drawn in that slot.
					// The body entry supplies two values, body from GetData(0) and dress from
					// GetData(1).
					int body = (int)(body_ != -1 ? apdat_.clothData_[body_].GetData((int)(0)) : -1);
					int dress = (int)(body_ != -1 ? apdat_.clothData_[body_].GetData((int)(1)) : -1);
					int hair = (int)(hair_ != -1 ? apdat_.clothData_[hair_].GetData((int)(0)) : -1);
					int foot = (int)(foot_ != -1 ? apdat_.clothData_[foot_].GetData((int)(0)) : -1);
					int acce1 = (int)(accessory1_ != -1 ? apdat_.clothData_[accessory1_].GetData((int)(0)) : -1);
					int acce2 = (int)(accessory2_ != -1 ? apdat_.clothData_[accessory2_].GetData((int)(0)) : -1);
					// The second-to-last argument is 0 when a body is worn and -1 otherwise. The
					// character argument is fixed at 10, and head_ supplies the head.
					apdat_.DrawCharacter(g, (int)(10), (int)(x), (int)(y), (int)(bodys[num]+option), (int)(frame_ % max), (int)(0), (int)(body), (int)(head_), (int)(hair), (int)(foot), (int)(dress), (int)(acce1), (int)(acce2), (int)(100), (int)(body != -1 ? 0 : -1), (java.util.Vector<kairo.unity.ui.Matrix>)(null));
				}
			}
		}
		
		public void DrawFootCharacter(kairo.unity.ui.Graphics g, int left, int top)
		{
			// Page 6 preview on a 48-pixel grid.
			DrawFootCharacter(g, (int)(left), (int)(top), (int)(48), (int)(48));
		}
		
		public void DrawFootCharacter(kairo.unity.ui.Graphics g, int left, int top, int hspan, int vspan)
		{
			int x, y;
			x = (int)(left);
			y = (int)(top + vspan * 0);
			int option = (int)(dir_);
			ResourceManager rbody;
			// Only two poses are drawn, both in the first row, with direction added to each pose
			// index.
			int[] bodys = new int[]{20, 0};
			rbody = apdat_.resBody_;
			data.Character c = (data.Character)foots_.ElementAt(footIndex_);
			for (int i = 0; i < 240 / vspan; ++i) {
				y = (int)(top + vspan * i);
				for (int j = 0; j < 240 / hspan; ++j) {
					int num = (int)(i * (240 / hspan) + j);
					if (num >= bodys.Length) {
						break;
					}
					x = (int)(left + hspan * j);
					int max = (int)(rbody.seb[bodys[num]+option].GetMaxFrame());
					// Clothing comes from the selected character's stored cloth fields rather than
					// from the page 2 selections, with -1 again meaning an empty slot.
					int body = (int)(c.clothBody_ != -1 ? apdat_.clothData_[c.clothBody_].GetData((int)(0)) : -1);
					int dress = (int)(c.clothBody_ != -1 ? apdat_.clothData_[c.clothBody_].GetData((int)(1)) : -1);
					int hair = (int)(c.clothHair_ != -1 ? apdat_.clothData_[c.clothHair_].GetData((int)(0)) : -1);
					int foot = (int)(c.clothFoot_ != -1 ? apdat_.clothData_[c.clothFoot_].GetData((int)(0)) : -1);
					int acce1 = (int)(c.clothAccessory1_ != -1 ? apdat_.clothData_[c.clothAccessory1_].GetData((int)(0)) : -1);
					int acce2 = (int)(c.clothAccessory2_ != -1 ? apdat_.clothData_[c.clothAccessory2_].GetData((int)(0)) : -1);
					// Passes the character's own id_ and -1 for the head, unlike page 2, which
					// passes a fixed 10 and head_.
					apdat_.DrawCharacter(g, (int)(c.id_), (int)(x), (int)(y), (int)(bodys[num]+option), (int)(frame_ % max), (int)(0), (int)(body), (int)(-1), (int)(hair), (int)(foot), (int)(dress), (int)(acce1), (int)(acce2), (int)(100), (int)(body != -1 ? 0 : -1), (java.util.Vector<kairo.unity.ui.Matrix>)(null));
				}
			}
		}
		
		
		// 表示
		public void DrawKyodaika(kairo.unity.ui.Graphics g)
		{
			// Tiles ground frame 0 every 120 pixels along the bottom before the bodies are drawn;
			// frame 1 is tiled after them, so it covers their lower part.
			for (int i = 0; i < view_.GetGameWidth(); i += (int)(120)) {
				apdat_.resStageBG_.seb[200].DrawFrame(g, (int)(i), (int)(view_.GetGameHeight() - 35), apdat_.resStageBG_.img, (int)(0), (int)(0));
			}
			data.EquipData eq = (data.EquipData)battleBodys_.ElementAt(enemy_);
			float[] xy = (float[])StageMap.GetEnemyPos((int)(0), (int)(1));			// グリッドの左上
			float x = (float)(xy[0] + 9);
			// Baseline is 180 + (height - 218), which is height - 38.
			float y = (float)(180 + (view_.GetGameHeight() - 218));
			int size = (int)(eq.GetBattleBodySize());
			int scale2 = (int)(5);
			// Bodies of size 2 or more are drawn at 300 percent scale and shifted left 37 and down
			// 22; smaller ones are drawn at 500 percent.
			if (size >= 2) scale2 = 3;
			if (size >= 2) {
				x -= (float)(37);
				y += (float)(22);
			}
			// The stored kyodaika offsets are applied last, on top of the size-based shift, which
			// is what the page 10 rows tune.
			x += eq.kyodaikaOffX_;
			y += eq.kyodaikaOffY_;
			eq.DrawBattleBody(g, (int)(x), (int)(y), (int)(149), (int)(0), (int)(100 * scale2));
			eq = (data.EquipData)battleBodys_.ElementAt(robo_);
			xy = (float[])StageMap.GetResidentPos((int)(3), (int)(5));			// グリッドの左上
			x = (float)(xy[0] + 19);
			y = (float)(180 + (view_.GetGameHeight() - 218));
			size = (int)(eq.GetBattleBodySize());
			scale2 = (int)(5);
			if (size >= 2) scale2 = 3;
			// The ally uses its own grid position and shift, 35 left and 45 down for large bodies,
			// but the same 300 and 500 percent scales.
			if (size >= 2) {
				x -= (float)(35);
				y += (float)(45);
			}
			x += eq.kyodaikaOffX_;
			y += eq.kyodaikaOffY_;
			eq.DrawBattleBody(g, (int)(x), (int)(y), (int)(150), (int)(0), (int)(100 * scale2));
			for (int i = 0; i < view_.GetGameWidth(); i += (int)(120)) {
				apdat_.resStageBG_.seb[200].DrawFrame(g, (int)(i), (int)(view_.GetGameHeight() - 35), apdat_.resStageBG_.img, (int)(0), (int)(1));
			}
			// Solid blue bars over the bottom 35 pixels and the right 70 pixels are drawn last,
			// over the ground and the bodies.
			g.SetColor(main.AppData.COLOR_BLUE);
			g.FillRect((int)(0), (int)(view_.GetGameHeight() - 35), (int)(view_.GetGameWidth()), (int)(35));
			g.FillRect((int)(view_.GetGameWidth() - 70), (int)(0), (int)(70), (int)(view_.GetGameHeight()));
		}
		
		public void DrawChip(kairo.unity.ui.Graphics g)
		{
			int left = (int)(60);
			int top = (int)(160);
			// Draws the chip model at chip_ at a fixed position (60, 160). The entry must be
			// non-null, which the null-skipping steps on pages 1 and 7 maintain once a non-null
			// model has been chosen.
			apdat_.DrawChipModel(g, apdat_.chipModels_[chip_], (int)(left), (int)(top), (bool)(false));
		}
		
		public void DrawResidents(kairo.unity.ui.Graphics g)
		{
			// Draws one line per element of ary1_ with the character's name and whether any entry
			// in apdat_.humans_ has a characterIndex_ equal to that character's id_.
			apdat_.DrawVerticalScroll(g, (int)(232), (int)(1), (int)(3), (int)(238), (int)(scrollValue_), (int)(ary1_.Size()), (int)(15));
			g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB((int)(255), (int)(255), (int)(255)));
			for (int i = 0; i < ary1_.Size(); ++i) {
				int n = (int)(scrollValue_ + i + 1);
				data.Character c = (data.Character)ary1_.ElementAt(i);
				g.DrawString(c.name_, (int)(20), (int)(10 + (i + 1) * 14));
				bool hired = false;
				for (int j = 0; j < apdat_.humans_.Size(); ++j) {
					Human h = (Human)apdat_.humans_.ElementAt(j);
					if (h.characterIndex_ == c.id_) {
						hired = true;
						break;
					}
				}
				g.DrawString((hired) ? "雇用済" : "未雇用", (int)(120), (int)(10 + (i + 1) * 14));
				if (select_ == n) {
					g.DrawString("○", (int)(5), (int)(10 + (i + 1) * 14));
				}
			}
		}
		
		public override bool Resume()
		{
			base.Resume();
			return (bool)(true);
		}
		
		public override bool Finish()
		{
			base.Finish();
			return (bool)(true);
		}
		
		/// <summary>
		/// Re-applies the soft labels, switches the page, and resets the row, scroll and per-page
		/// pickers. Choices such as chip_, battleBody_ and dir_ are kept, so returning to a page
		/// restores them.
		/// </summary>
		public void ChangePage(int page)
		{
			SetSoftLabel(main.AppData.softLabels_[(int)(0)], main.AppData.softLabels_[(int)(3)], (string)(null), (string)(null));
			page_ = (int)(page);
			select_ = (int)(0);
			scrollValue_ = (int)(0);
			select2_ = (int)(0);
			chara_ = (int)(0);
			eye_ = (int)(-1);
			mouth_ = (int)(-1);
		}
		
		/// <summary>
		/// Searches forward from index + 1 for the next non-null clothing entry of the given type.
		/// Types 3 and 4 wrap back to the start, so body and feet never become -1 unless no entry
		/// of that type exists. Other types fall back to -1, meaning nothing worn. Example with
		/// type 0 at 5 and 9: from 9 the result is -1, and from -1 it is 5.
		/// </summary>
		public int GetNextIndex(int type, int index)
		{
			int ret = (int)(-1);
			for (int i = (int)(index + 1); i < apdat_.clothData_.Length; ++i) {
				if (apdat_.clothData_[i] == null) continue;
				if (apdat_.clothData_[i].type_ != type) continue;
				return (int)(i);
			}
			// Resetting index to -1 makes the second scan start at 0, which gives the wrap-around.
			if (type == 3 || type == 4) {
				index = (int)(-1);
				for (int i = (int)(index + 1); i < apdat_.clothData_.Length; ++i) {
					if (apdat_.clothData_[i] == null) continue;
					if (apdat_.clothData_[i].type_ != type) continue;
					return (int)(i);
				}
			}
			return (int)(ret);
		}
		
		/// <summary>
		/// Counts the non-null clothing entries of the given type. Page 2 shows this count as the
		/// denominator next to the raw clothData_ index.
		/// </summary>
		public int GetSize(int type)
		{
			int count = (int)(0);
			for (int i = (int)(0); i < apdat_.clothData_.Length; ++i) {
				if (apdat_.clothData_[i] == null) continue;
				if (apdat_.clothData_[i].type_ != type) continue;
				++count;
			}
			if (type == 3 || type == 4) {
				count = (int)(0);
				for (int i = (int)(0); i < apdat_.clothData_.Length; ++i) {
					if (apdat_.clothData_[i] == null) continue;
					if (apdat_.clothData_[i].type_ != type) continue;
					++count;
				}
			}
			return (int)(count);
		}
		
		/// <summary>
		/// Searches backward from index - 1. From -1 the loop does not run, so types 0 to 2 stay at
		/// -1. Types 3 and 4 wrap to the last matching entry. Example with type 3 at 201 and 205:
		/// from 201 the result wraps to 205.
		/// </summary>
		public int GetPreIndex(int type, int index)
		{
			int ret = (int)(-1);
			for (int i = (int)(index - 1); i >= 0; --i) {
				if (apdat_.clothData_[i] == null) continue;
				if (apdat_.clothData_[i].type_ != type) continue;
				return (int)(i);
			}
			if (type == 3 || type == 4) {
				// Setting index to the array length makes the second scan start at the last
				// element.
				index = (int)(apdat_.clothData_.Length);
				for (int i = (int)(index - 1); i >= 0; --i) {
					if (apdat_.clothData_[i] == null) continue;
					if (apdat_.clothData_[i].type_ != type) continue;
					return (int)(i);
				}
			}
			return (int)(ret);
		}
	}
}
