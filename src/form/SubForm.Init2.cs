/*
 * Runs the type-specific setup for a sub-form by branching on type_. Most branches register one
 * resource event, build ary1_ as the list the form shows, and then set the list geometry fields
 * from that list's size. Other branches only pick a jingle, seed static development values on
 * data.EquipData, or roll random character data. Data is read from the shared apdat_ object, and
 * several branches also change it, such as clearing team assignments, resetting skill use counts
 * or clearing a company's new_ flag. Types not handled here go to Init3 and its result is
 * returned, while every handled type returns true.
 */
namespace form {
using kairo.unity.form;
public partial class SubForm: MyFormBase {
	//*****************************************************************************
	public bool Init2() {
		// Every equipment-list variant uses the same InitSoubiList setup; the two branches differ
		// only in which type_ values reach them.
		if (type_ == TYPE_SOUBI_LIST)
		{
			InitSoubiList();			
		}
		else if (type_ == TYPE_SOUBI_LIST3
			  || type_ == TYPE_ROBOT_LIST
			  || type_ == TYPE_SOUBI_LIST_SUTERU
			  || type_ == TYPE_SOUBI_KYOUKA_LIST)
		{
			InitSoubiList();
		}
		else if (type_ == TYPE_SOUBI_KAIHATSU)
		{
			// eventIds_ is filled before SetEvent(0) is called. The same allocate, assign and
			// SetEvent(0) sequence recurs in most branches below, nearly always with event id 16.
			resEvents_ = new kairo.unity.ui.ResourceManager[MyManager.MFB_MAX_RESEVENT];
			eventIds_ = new int[]{16};
			SetEvent(0);

			// Two buckets are created: index 0 collects type 2 equipment and index 1 collects type
			// 3, and page_ later picks which bucket is shown.
			ary1_ = new java.util.Vector();
			for (var i = 0; i < 2; i++)
			{
				ary1_.AddElement(
					new java.util.Vector()
				);
			}
			for (var i = 0; i < apdat_.equipData_.Length; i++)
			{
				// Only non-null entries whose state_ is 1 and whose type_ is 2 or 3 reach the
				// sorted insert below.
				if (apdat_.equipData_[i] == null) continue;
				if (apdat_.equipData_[i].state_ != 1) continue;
				if (apdat_.equipData_[i].type_ != 2
				&&  apdat_.equipData_[i].type_ != 3)
				{
					continue;
				}

				var vec = (java.util.Vector)ary1_.ElementAt(0);
				if (apdat_.equipData_[i].type_ == 3)
				{
					vec = (java.util.Vector)ary1_.ElementAt(1);
				}

				// Insertion sort that puts items with exp_ > 0 before items with exp_ == 0, each
				// group by descending rank_, with equal ranks kept in arrival order. Example: from
				// [A exp 5 rank 3, B exp 0 rank 4], C (exp 2, rank 1) lands before B giving [A, C,
				// B]; then D (exp 0, rank 5) skips A and C because they have exp, and lands before
				// B giving [A, C, D, B].
				bool added = false;
				for (var j = 0; j < vec.Size(); j++)
				{
					var eData = (data.EquipData)vec.ElementAt(j);
					if (apdat_.equipData_[i].exp_ > 0)
					{
						if (eData.exp_ == 0)
						{
							vec.InsertElementAt(apdat_.equipData_[i], j);
							added = true;
							break;
						}
						else
						{
							if (apdat_.equipData_[i].rank_ > eData.rank_)
							{
								vec.InsertElementAt(apdat_.equipData_[i], j);
								added = true;
								break;
							}
						}
					}
					else
					{
						if (apdat_.equipData_[i].rank_ > eData.rank_
						&& eData.exp_ == 0)
						{
							vec.InsertElementAt(apdat_.equipData_[i], j);
							added = true;
							break;
						}
					}
				}
				// No insertion point was found, so the item goes last; this is also how the first
				// item enters an empty bucket.
				if (!added)
				{
					vec.AddElement(apdat_.equipData_[i]);
				}
			}

			listViewH_ = VIEW_H - SOUBI_KAIHATSU_LIST_TOP;
			touchScroll_ = 0;
			// page_ must be 0 or 1 here because only two buckets exist, and the element counts
			// cover only the selected bucket.
			var vec2 = (java.util.Vector)ary1_.ElementAt(page_);
			numElements_ = vec2.Size();
			numMaxElements_ = numElements_;
			numMaxViewW_ = SOUBI_KAIHATSU_LIST_NUM_X;
			// Visible rows are the view height divided by the row step using integer division, and
			// space_ is the gap left between box height and step.
			numMaxViewH_ = ((VIEW_H-SOUBI_KAIHATSU_LIST_TOP) / SOUBI_KAIHATSU_LIST_STEP_Y);
			listBoxHeight_ = SOUBI_KAIHATSU_LIST_H;
			space_ = (SOUBI_KAIHATSU_LIST_STEP_Y - SOUBI_KAIHATSU_LIST_H);
		}
		else if (type_ == TYPE_SOUBI_KAIHATSU2)
		{
			resEvents_ = new kairo.unity.ui.ResourceManager[MyManager.MFB_MAX_RESEVENT];
			eventIds_ = new int[]{16};
			SetEvent(0);

			// Both the committed and the Temp development values are zeroed every time this form
			// initializes; the TYPE_SOUBI_KAIHATSU3 setup later copies committed into Temp.
			data.EquipData.sKaihatsuPara0_ = 0;
			data.EquipData.sKaihatsuPara1_ = 0;
			data.EquipData.sKaihatsuPara0Temp_ = 0;
			data.EquipData.sKaihatsuPara1Temp_ = 0;
			// Allocates a nested int array from the dimension list {2, 4}.
			qlist2_ = java.util.JTool.MakeArray<int[][]>(
				new int[]{2, 4}
			);
			list1_ = new int[10];
			list3_ = new int[10];

			ary1_ = new java.util.Vector();
			ary2_ = new java.util.Vector();
			ary3_ = new java.util.Vector();

			ary1_ = apdat_.GetVisitFriendList();
			ary1_ = apdat_.GetVisitFriendCustomerList(-1);
			// When the SYSTEM_GO_HOME save value is nonzero, one synthetic customer per kosei
			// entry and one per syumi entry are appended, each with only kosei_ or syumi_ set to
			// its index. For example, 3 kosei entries and 4 syumi entries add 7 humans.
			if (apdat_.save_.ints[SYSTEM_GO_HOME] != 0)
			{
				for (var i = 0; i < apdat_.koseiData_.Length; i++)
				{
					var human = new game.Human(
						game.Human.TYPE_CUSTOMER, 
						10
					);
					human.kosei_ = i;
					ary1_.AddElement(human);
				}
				for (var i = 0; i < apdat_.syumiData_.Length; i++)
				{
					var human = new game.Human(
						game.Human.TYPE_CUSTOMER, 
						10
					);
					human.syumi_ = i;
					ary1_.AddElement(human);
				}
			}

			// One column is shown. A box height of 48 with space_ -1 gives an effective step of
			// 47, which matches the divisor used for the row count.
			listViewH_ = VIEW_H - 35;
			numElements_ = ary1_.Size();
			numMaxElements_ = numElements_;
			numMaxViewW_ = 1;
			numMaxViewH_ = (listViewH_ / 47);
			listBoxHeight_ = 48;
			space_ = -1;
		}
		else if (type_ == TYPE_SOUBI_KAIHATSU3)
		{
			resEvents_ = new kairo.unity.ui.ResourceManager[MyManager.MFB_MAX_RESEVENT];
			eventIds_ = new int[]{3};
			SetEvent(0);

			// The Temp values start as a snapshot of the committed development values, so this
			// form works on copies.
			data.EquipData.sKaihatsuPara0Temp_ = data.EquipData.sKaihatsuPara0_;
			data.EquipData.sKaihatsuPara1Temp_ = data.EquipData.sKaihatsuPara1_;

			// value1_ must index a non-null equipData_ entry, because its exp_ is read right away.
			var eData = apdat_.equipData_[value1_];
			data.EquipData.sKaihtasuKodawariBonusValue_ = new int[4];
			data.EquipData.sKaihtasuKodawariBonusFrame_ = new int[4];
			data.EquipData.sKaihatsuKodawariEffect_ 
				= new java.util.Vector<int[]>();
			data.EquipData.sKaihatsuTokuiEffect_ 
				= new java.util.Vector<int[]>();

			data.EquipData.sKaihatsuFrame_ = 0;
			data.EquipData.sKaihatsuPreviousExp_ = eData.exp_;
			// Projected experience is the current value plus sKaihatsuPara0_; for example, exp 120
			// and para0 30 give 150.
			data.EquipData.sKaihatsuAfterExp_ = (eData.exp_ + data.EquipData.sKaihatsuPara0_); 

			// ary1_ must already be set when this type initializes, because its size fixes both
			// array lengths. list1_ starts filled with -1 while list2_ keeps zeros.
			list1_ = new int[ary1_.Size()];
			list2_ = new int[ary1_.Size()];
			for (var i = 0; i < list1_.Length; i++)
			{
				list1_[i] = -1;
			}
		}
		else if (type_ == TYPE_SOUBI_KAIHATSU_SUCCESS_JINGLE)
		{
			// The success variants only choose which jingle plays.
			jingle_ = SND_JINGLE10_SOUBI;
		}
		else if (type_ == TYPE_SOUBI_KAIHATSU_SUCCESS_JINGLE2)
		{
			jingle_ = SND_JINGLE5_DEI_SAINO;
		}
		else if (type_ == TYPE_ZIGYOU_TOP)
		{
			resEvents_ = new kairo.unity.ui.ResourceManager[MyManager.MFB_MAX_RESEVENT];
			eventIds_ = new int[]{16};
			SetEvent(0);
		}
		else if (type_ == TYPE_ZIGYOU_BAISYUU)
		{
			resEvents_ = new kairo.unity.ui.ResourceManager[MyManager.MFB_MAX_RESEVENT];
			eventIds_ = new int[]{16};
			SetEvent(0);

			// The acquisition controller is built for company value1_, and that company's new_
			// flag is then cleared.
			baisyuuCtrl_ = new game.BaisyuuCtrl(apdat_.companyData_[value1_]);
			apdat_.companyData_[value1_].new_ = false;

			ary1_ = new java.util.Vector();
			// Active skills (state_ 1) are listed, and each one's useNum_ is reset to 0 so use
			// counts start over for this acquisition.
			for (var i = 0; i < apdat_.companySkillData_.Length; i++)
			{
				if (apdat_.companySkillData_[i] == null) continue;
				if (apdat_.companySkillData_[i].state_ != 1) continue;
				ary1_.AddElement(apdat_.companySkillData_[i]);
				apdat_.companySkillData_[i].useNum_ = 0;
			}
			touchScroll_ = 0;
			listViewW_ = BAISYU_LIST_VIEW_W;
			numElements_ = ary1_.Size();
			numMaxElements_ = numElements_;
			// This list scrolls horizontally in one row, with the column count equal to view width
			// divided by the X step. For example, a 300-wide view with a 60 step shows 5.
			numMaxViewW_ = (listViewW_/BAISYU_LIST_STEP_X);
			numMaxViewH_ = 1;
			listBoxWidth_ = BAISYU_LIST_STEP_X;
			space_ = 2;

			// A start sub-form carrying the same company index is pushed after this form's own
			// state is ready.
			var baisyuuStart = new form.SubForm(TYPE_ZIGYOU_BAISYUU_START);
			baisyuuStart.value1_ = value1_;
			base.Push(baisyuuStart);
		}
		else if (type_ == TYPE_ZIGYOU_KIGYOU_LIST
			  || type_ == TYPE_ZIGYOU_BAISYUU_LIST)
		{
			resEvents_ = new kairo.unity.ui.ResourceManager[MyManager.MFB_MAX_RESEVENT];
			eventIds_ = new int[]{16};
			SetEvent(0);

			if (type_ == TYPE_ZIGYOU_BAISYUU_LIST)
			{
				// Insertion sort by ascending GetShisan(): each company goes before the first one
				// with strictly larger assets. Assets 50, 20, 50 end as 20, then the first 50,
				// then the second 50.
				var list = GetBaisyuusakiList();
				ary1_ = new java.util.Vector();
				for (var i = 0; i < list.Size(); i++)
				{
					var company = (data.CompanyData)list.ElementAt(i);
					var added = false;
					for (var j = 0; j < ary1_.Size(); j++)
					{
						var company2 = (data.CompanyData)ary1_.ElementAt(j);
						if (company.GetShisan() < company2.GetShisan())
						{
							ary1_.InsertElementAt(company, j);
							added = true;
							break;
						}
					}
					if (!added)
					{
						ary1_.AddElement(company);
					}
				}
			}
			else
			{
				ary1_ = apdat_.GetKigyouList();
			}

			// The acquisition list reserves an extra 30 units of height below the shared 60.
			listViewH_ = VIEW_H - 60;
			if (type_ == TYPE_ZIGYOU_BAISYUU_LIST)
			{
				listViewH_ = VIEW_H - 60 - 30;
			}
			numElements_ = ary1_.Size();
			numMaxElements_ = numElements_;
			numMaxViewW_ = 1;
			numMaxViewH_ = (listViewH_ / 25);
			listBoxHeight_ = 26;
			space_ = -1;
			if (type_ == TYPE_ZIGYOU_BAISYUU_LIST)
			{
				// The acquisition list always opens on page 1.
				page_ = 1;
			}
		}
		else if (type_ == TYPE_ZIGYOU_SKILL_LIST
			  || type_ == TYPE_ZIGYOU_SKILL_LIST2)
		{
			resEvents_ = new kairo.unity.ui.ResourceManager[MyManager.MFB_MAX_RESEVENT];
			eventIds_ = new int[]{16};
			SetEvent(0);

			ary1_ = new java.util.Vector();
			// Same active-skill filter as the acquisition branch, but useNum_ is left unchanged.
			for (var i = 0; i < apdat_.companySkillData_.Length; i++)
			{
				if (apdat_.companySkillData_[i] == null) continue;
				if (apdat_.companySkillData_[i].state_ != 1) continue;
				ary1_.AddElement(apdat_.companySkillData_[i]);
			}

			listViewH_ = VIEW_H - 35 - 28;
			touchScroll_ = 0;
			numElements_ = ary1_.Size();
			numMaxElements_ = numElements_;
			numMaxViewW_ = KIGYOU_SKILL_LIST_NUM_X;
			// Rows are counted on a 50 step, which equals the box height of 48 plus space_ 2.
			numMaxViewH_ = (listViewH_ / 50);
			listBoxHeight_ = 48;
			space_ = 2;
		}
		else if (type_ == TYPE_ZIGYOU_SKILL_USE)
		{
			// value3_ acts as a percentage that starts at 100.
			llist1_ = new long[4];
			var skill = apdat_.companySkillData_[value1_];
			value3_ = 100;
			// Only for value2_ 0 and a zero skillKouka_[4]: if the total build parameter for the
			// target's category reaches categoryValue_, value3_ rises by 5 plus Random(5);
			// otherwise it falls by the same kind of amount.
			if (value2_ == 0 && skill.skillKouka_[4] == 0)
			{
				if (apdat_.GetBuildParamAll(baisyuuCtrl_.target_.category_) >= baisyuuCtrl_.target_.categoryValue_)
				{
					value3_ += 5 + main.AppData.Random(5);
				}
				else
				{
					value3_ -= 5 + main.AppData.Random(5);
				}
			}
			// In this branch value2_ is 1, so value3_ is still 100 and rate is unchanged by the
			// scaling. The projected value is enemy assets times rate / 100. If that falls below
			// 2.1 times the purchase cost of the last kounyuuSuu entry, value3_ becomes that cost
			// times 210 divided by the projected value. Example: assets 1000 and rate 50 give 500;
			// a cost of 400 gives a threshold of 840, so value3_ becomes 84000 / 500 = 168.
			if (value2_ == 1 && skill.skillKouka_[5] > 0)
			{
				var rate = skill.skillKouka_[5];
				rate = rate * value3_ / 100;
				long shisan = baisyuuCtrl_.target_.GetEnemyShisan() * rate / 100;
				var kounyuuSuu = baisyuuCtrl_.GetKounyuuSuu();
				if (shisan < baisyuuCtrl_.GetKounyuuKinngaku(kounyuuSuu[kounyuuSuu.Length-1]) * 210 / 100)
				{
					value3_ = (int)(baisyuuCtrl_.GetKounyuuKinngaku(kounyuuSuu[kounyuuSuu.Length-1]) * 210 / shisan);
				}
			}
			// The jingle depends only on value2_.
			if (value2_ == 0)
			{
				jingle_ = 36;
			}
			else
			{
				jingle_ = 37;
			}
		}
		else if (type_ == TYPE_ZIGYOU_BAISYUU_START)
		{
			resEvents_ = new kairo.unity.ui.ResourceManager[MyManager.MFB_MAX_RESEVENT];
			eventIds_ = new int[]{16};
			SetEvent(0);
		}
		else if (type_ == TYPE_ZIGYOU_BAISYUU_WIN)
		{
			jingle_ = SND_JINGLE8_SEIKOU;
		}
		else if (type_ == TYPE_ZIGYOU_BAISYUU_LOSE)
		{
			jingle_ = SND_JINGLE4_FAILED;
		}
		else if (type_ == TYPE_EDIT_TEAM1)
		{
			resEvents_ = new kairo.unity.ui.ResourceManager[MyManager.MFB_MAX_RESEVENT];
			eventIds_ = new int[]{16};
			SetEvent(0);

			// Team pruning runs only when no stage is current.
			if (apdat_.currentStage_ == null)
			{
				// Without the subscription bonus, active non-friend teams with cource_ 2 are
				// reset: state 0, cource_ 0, and their member list cleared. editResidents_ is
				// indexed in parallel with teamBattleData_.
				if (!apdat_.IsSubscriptionBonus())
				{
					for (var i = 0; i < apdat_.teamBattleData_.Length; i++)
					{
						if (apdat_.teamBattleData_[i] == null) continue;
						if (apdat_.teamBattleData_[i].Check(data.TeamBattleData.FLAG_FRIEND)) continue;
						if (apdat_.teamBattleData_[i].state_ != 1) continue;

						if (apdat_.teamBattleData_[i].cource_ ==2)
						{
							apdat_.teamBattleData_[i].ChangeState(0);
							apdat_.teamBattleData_[i].cource_ = 0;
							apdat_.editResidents_[i].RemoveAllElements();
						}
					}
				}
				// If the app with this package id is not installed, active non-friend teams with
				// cource_ 1 get the same reset.
				var installed 
					= main.AppData.CheckInstallAppli("net.welmelia.android.kairoclub");
				if (!installed)
				{
					for (var i = 0; i < apdat_.teamBattleData_.Length; i++)
					{
						if (apdat_.teamBattleData_[i] == null) continue;
						if (apdat_.teamBattleData_[i].Check(data.TeamBattleData.FLAG_FRIEND)) continue;
						if (apdat_.teamBattleData_[i].state_ != 1) continue;

						if (apdat_.teamBattleData_[i].cource_ ==1)
						{
							apdat_.teamBattleData_[i].ChangeState(0);
							apdat_.teamBattleData_[i].cource_ = 0;
							apdat_.editResidents_[i].RemoveAllElements();
						}
					}
				}

			}

			// Active non-friend teams are listed first and the remaining non-friend teams after
			// them, each group in array order. Null and friend-flagged teams are left out.
			ary1_ = new java.util.Vector();
			for (var i = 0; i < apdat_.teamBattleData_.Length; i++)
			{
				if (apdat_.teamBattleData_[i] == null) continue;
				if (apdat_.teamBattleData_[i].Check(data.TeamBattleData.FLAG_FRIEND)) continue;
				
				if (apdat_.teamBattleData_[i].state_==1)
				{
					ary1_.AddElement(apdat_.teamBattleData_[i]);								
				}
			}
			for (var i = 0; i < apdat_.teamBattleData_.Length; i++)
			{
				if (apdat_.teamBattleData_[i] == null) continue;
				if (apdat_.teamBattleData_[i].Check(data.TeamBattleData.FLAG_FRIEND)) continue;
				
				if (apdat_.teamBattleData_[i].state_!=1)
				{
					ary1_.AddElement(apdat_.teamBattleData_[i]);								
				}
			}

		}
		else if (type_ == TYPE_ZIGYOU_SETSUMEI)
		{
			resEvents_ = new kairo.unity.ui.ResourceManager[MyManager.MFB_MAX_RESEVENT];
			eventIds_ = new int[]{16};
			SetEvent(0);
			// Both selection indices start at -1.
			select_ = -1;
			select2_ = -1;
		}
		else if (type_ == TYPE_EDIT_TEAM_SETSUMEI || type_ == TYPE_EDIT_TEAM_FRIEND)
		{
			resEvents_ = new kairo.unity.ui.ResourceManager[MyManager.MFB_MAX_RESEVENT];
			eventIds_ = new int[]{16};
			SetEvent(0);
			select_ = -1;
			select2_ = -1;
		}
		else if (type_ == TYPE_EDIT_TEAM_RESIDENT_LIST
			  || type_ == TYPE_EDIT_TEAM_LIST_FRIEND)
		{
			resEvents_ = new kairo.unity.ui.ResourceManager[MyManager.MFB_MAX_RESEVENT];
			eventIds_ = new int[]{16};
			SetEvent(0);
			if (type_ == TYPE_EDIT_TEAM_RESIDENT_LIST)
			{
				// The resident list is used for normal team editing. The friend list uses
				// GetResidentList(false) when value1_ is 0, and otherwise non-wandering residents
				// that have a friend_.
				ary1_ = apdat_.GetResidentList();
			}
			else if (type_ == TYPE_EDIT_TEAM_LIST_FRIEND)
			{
				if (value1_ == 0)
				{
					ary1_ = apdat_.GetResidentList(false);
				}
				else
				{
					ary1_ = new java.util.Vector();
					for (var i = 0; i < apdat_.humans_.Size(); i++)
					{
						var human = apdat_.humans_.ElementAt(i);
						if (human.type_ != game.Human.TYPE_RESIDENT) continue;
						if (kairo.unity.util.BitUtil.Check(human.flag_,game.Human.RESIDENT_WANDERING)) continue;
						if (human.friend_ == null) continue;
						ary1_.AddElement(human);
					}
				}
			}
			// Members of matching teams are moved to the end in team order, meaning friend teams
			// for the friend list and other teams for the resident list. Because RemoveElement is
			// followed by AddElement, a member missing from ary1_ is appended as well.
			for (var i = 0; i < apdat_.editResidents_.Length; i++)
			{
				var team = apdat_.teamBattleData_[i];
				if (type_ == TYPE_EDIT_TEAM_RESIDENT_LIST 
				&&  team.Check(data.TeamBattleData.FLAG_FRIEND)) continue;
				if (type_ == TYPE_EDIT_TEAM_LIST_FRIEND 
				&&  !team.Check(data.TeamBattleData.FLAG_FRIEND)) continue;

				for (var j = 0; j < apdat_.editResidents_[i].Size(); j++)
				{
					var human = apdat_.editResidents_[i].ElementAt(j);
					ary1_.RemoveElement(human);
					ary1_.AddElement(human);
				}
			}
			// human_ is moved, or inserted if absent, to the front so it appears first.
			if (human_ != null)
			{
				ary1_.RemoveElement(human_);
				ary1_.InsertElementAt(human_, 0);
			}

			listViewH_ = VIEW_H - EDIT_TEAM_LIST_TOP;
			numElements_ = ary1_.Size();
			numMaxElements_ = numElements_;
			numMaxViewW_ = EDIT_TEAM_LIST_NUM_X;
			numMaxViewH_ = (listViewH_ / EDIT_TEAM_LIST_STEP_Y);
			listBoxHeight_ = EDIT_TEAM_LIST_H;
			space_ = (EDIT_TEAM_LIST_STEP_Y - EDIT_TEAM_LIST_H);
			touchScroll_ = 0;
		}
		else if (type_ == TYPE_EDIT_CHARA_VISIT_LIST)
		{
			resEvents_ = new kairo.unity.ui.ResourceManager[MyManager.MFB_MAX_RESEVENT];
			eventIds_ = new int[]{16};
			SetEvent(0);
			
			// Insertion sort that puts non-residents before residents, each group by descending
			// GetRank(), with equal ranks in arrival order. A non-resident goes before the first
			// resident it meets, and a resident skips past all non-residents. GetResidentList() is
			// called again for each comparison.
			var visitList = apdat_.GetVisitFriendList();
			ary1_ = new java.util.Vector();
			for (var i = 0; i < visitList.Size(); i++)
			{
				var human1 = (game.Human)visitList.ElementAt(i);
				var added = false;
				for (var j = 0; j < ary1_.Size(); j++)
				{
					var human2 = (game.Human)ary1_.ElementAt(j);
					if (apdat_.GetResidentList().Contains(human2)
					&& !apdat_.GetResidentList().Contains(human1))
					{
						ary1_.InsertElementAt(human1, j);
						added = true;
						break;
					}
					if (!apdat_.GetResidentList().Contains(human2)
					&&  apdat_.GetResidentList().Contains(human1))
					{
						continue;
					}
					if (human1.GetRank() > human2.GetRank())
					{
						ary1_.InsertElementAt(human1, j);
						added = true;
						break;
					}
				}
				if (!added)
				{
					ary1_.AddElement(human1);
				}
			}
			// ary2_ is set to the same list as ary1_.
			ary2_ = ary1_;

			listViewH_ = VIEW_H - EDIT_TEAM_LIST_TOP;
			numElements_ = ary1_.Size();
			numMaxElements_ = numElements_;
			numMaxViewW_ = EDIT_TEAM_LIST_NUM_X;
			numMaxViewH_ = (listViewH_ / EDIT_TEAM_LIST_STEP_Y);
			listBoxHeight_ = EDIT_TEAM_LIST_H;
			space_ = (EDIT_TEAM_LIST_STEP_Y - EDIT_TEAM_LIST_H);
			touchScroll_ = 0;
		}
		else if (type_ == TYPE_FRIND_LIST)
		{
			resEvents_ = new kairo.unity.ui.ResourceManager[MyManager.MFB_MAX_RESEVENT];
			eventIds_ = new int[]{16};
			SetEvent(0);
			
			// Customers are sorted by descending rank with ties in arrival order, and residents
			// that have a friend_ are then appended in resident-list order.
			var customerList = apdat_.GetVisitFriendCustomerList(-1);
			ary1_ = new java.util.Vector();
			for (var i = 0; i < customerList.Size(); i++)
			{
				var human1 = (game.Human)customerList.ElementAt(i);
				var added = false;
				for (var j = 0; j < ary1_.Size(); j++)
				{
					var human2 = (game.Human)ary1_.ElementAt(j);
					if (human1.GetRank() > human2.GetRank())
					{
						ary1_.InsertElementAt(human1, j);
						added = true;
						break;
					}
				}
				if (!added)
				{
					ary1_.AddElement(human1);
				}
			}
			var residentList = apdat_.GetResidentList();
			for (var i = 0; i < residentList.Size(); i++)
			{
				var human = (game.Human)residentList.ElementAt(i);
				if (human.friend_ == null) continue;
				ary1_.AddElement(human);
			}
			
			ary2_ = ary1_;

			listViewH_ = VIEW_H - EDIT_TEAM_LIST_TOP;
			numElements_ = ary1_.Size();
			numMaxElements_ = numElements_;
			numMaxViewW_ = EDIT_TEAM_LIST_NUM_X;
			numMaxViewH_ = (listViewH_ / EDIT_TEAM_LIST_STEP_Y);
			listBoxHeight_ = EDIT_TEAM_LIST_H;
			space_ = (EDIT_TEAM_LIST_STEP_Y - EDIT_TEAM_LIST_H);
			touchScroll_ = 0;
		}
		else if (type_ == TYPE_VISIT_LIST_RESIZE
			  || type_ == TYPE_RESIDENT_LIST_RESIZE
			  || type_ == TYPE_RESIDENT_OWAKARE_LIST)
		{
			resEvents_ = new kairo.unity.ui.ResourceManager[MyManager.MFB_MAX_RESEVENT];
			eventIds_ = new int[]{16};
			SetEvent(0);
			
			ary1_ = apdat_.GetResidentList();
			if (human_ != null)
			{
				// A preselected human_ found in the list becomes select_, and scrolling starts 5
				// rows above it, clamped at 0: index 3 gives 0 and index 12 gives 7.
				var arrayIndex = ary1_.IndexOf(human_);
				if (arrayIndex != -1)
				{
					select_ = arrayIndex; 
					scrollValue_ = select_ - 5;
					if (scrollValue_ < 0)
					{
						scrollValue_ = 0;
					}
				}
			}

			listViewH_ = VIEW_H - EDIT_TEAM_LIST_TOP;
			numElements_ = ary1_.Size();
			numMaxElements_ = numElements_;
			numMaxViewW_ = EDIT_TEAM_LIST_NUM_X;
			numMaxViewH_ = (listViewH_ / EDIT_TEAM_LIST_STEP_Y);
			listBoxHeight_ = EDIT_TEAM_LIST_H;
			space_ = (EDIT_TEAM_LIST_STEP_Y - EDIT_TEAM_LIST_H);
			touchScroll_ = 0;
			// Event 25 runs only for the visit-list variant, only after event 14 has happened, and
			// only if event 25 has not already run.
			if (type_ == TYPE_VISIT_LIST_RESIZE
			&&  apdat_.CheckAlreadyEvent(14) 
			&& !apdat_.CheckAlreadyEvent(25))
			{
				apdat_.ExecEvent(25,null,null);
			}
		}
		else if (type_ == TYPE_PATROL_RESIDENT_LIST)
		{
			resEvents_ = new kairo.unity.ui.ResourceManager[MyManager.MFB_MAX_RESEVENT];
			eventIds_ = new int[]{16};
			SetEvent(0);
			// vec1 collects free residents, vec2 residents in a non-friend battle team, and vec3
			// residents in a patrol team. Battle teams are checked first, so a resident in both
			// kinds of team goes to vec2. The final order is free, then patrol, then battle.
			var vec1 = new java.util.Vector(); 
			var vec2 = new java.util.Vector(); 
			var vec3 = new java.util.Vector(); 

			for (var i = 0; i < apdat_.humans_.Size(); i++)
			{
				var human = apdat_.humans_.ElementAt(i);
				if (human.type_ != game.Human.TYPE_RESIDENT) continue;
				if (kairo.unity.util.BitUtil.Check(human.flag_,game.Human.RESIDENT_WANDERING)) continue;

				var added = false;
				for (var j = 0; j < apdat_.editResidents_.Length; j++)
				{
					if (apdat_.teamBattleData_[j].Check(data.TeamBattleData.FLAG_FRIEND)) continue;
					var ary = apdat_.editResidents_[j];
					if (ary.Contains(human))
					{
						vec2.AddElement(human);
						added = true;
						break;
					}
				}
				if (added) continue;

				for (var j = 0; j < apdat_.teamPatrolData_.Length; j++)
				{
					var ary = apdat_.teamPatrolData_[j].humans_;
					if (ary.Contains(human))
					{
						vec3.AddElement(human);
						added = true;
						break;
					}
				}
				if (added) continue;

				vec1.AddElement(human);
			}
			ary1_ = new java.util.Vector();
			for (var i = 0; i < vec1.Size(); i++)
			{
				ary1_.AddElement(vec1.ElementAt(i));
			}
			for (var i = 0; i < vec3.Size(); i++)
			{
				ary1_.AddElement(vec3.ElementAt(i));
			}

			for (var i = 0; i < vec2.Size(); i++)
			{
				ary1_.AddElement(vec2.ElementAt(i));
			}
			listViewH_ = VIEW_H - EDIT_TEAM_LIST_TOP;
			numElements_ = ary1_.Size();
			numMaxElements_ = numElements_;
			numMaxViewW_ = EDIT_TEAM_LIST_NUM_X;
			numMaxViewH_ = (listViewH_ / EDIT_TEAM_LIST_STEP_Y);
			listBoxHeight_ = EDIT_TEAM_LIST_H;
			space_ = (EDIT_TEAM_LIST_STEP_Y - EDIT_TEAM_LIST_H);
			touchScroll_ = 0;
		}
		else if (type_ == TYPE_STAGE_QUEST_LIST)
		{
			resEvents_ = new kairo.unity.ui.ResourceManager[MyManager.MFB_MAX_RESEVENT];
			eventIds_ = new int[]{16};
			SetEvent(0);
			
			ary1_ = new java.util.Vector();
			for (var i = 0; i < apdat_.stageShopData_.Length; i++)
			{
				if (apdat_.stageShopData_[i] == null) continue;
				if (apdat_.stageShopData_[i].state_ != 1) continue;

				ary1_.AddElement(apdat_.stageShopData_[i]);
			}

			// The list height leaves out two header bands, each including FORM_BASE.
			listViewH_ = VIEW_H - (SH_USER_GOLD_H+FORM_BASE) - (SH_USER_STEP_H_1ST+FORM_BASE);
			numElements_ = ary1_.Size();
			numMaxElements_ = numElements_;
			numMaxViewW_ = STAGE_SHOP_LIST_NUM_X;
			numMaxViewH_ = (listViewH_ / STAGE_SHOP_LIST_STEP_Y);
			listBoxHeight_ = STAGE_SHOP_LIST_H;
			space_ = (STAGE_SHOP_LIST_STEP_Y - STAGE_SHOP_LIST_H);
			touchScroll_ = 0;
		}
		else if (type_ == TYPE_PREVIEW1_KOSEI)
		{
			ary1_ = new java.util.Vector();
			for (var i = 0; i < apdat_.koseiData_.Length; i++)
			{
				if (apdat_.koseiData_[i] == null) continue;
				if (apdat_.koseiData_[i].state_ != 1) continue;

				ary1_.AddElement(apdat_.koseiData_[i]);
			}
			resEvents_ = new kairo.unity.ui.ResourceManager[MyManager.MFB_MAX_RESEVENT];
			eventIds_ = new int[]{16};
			SetEvent(0);
		}
		else if (type_ == TYPE_PREVIEW1_SYUMI)
		{
			ary1_ = new java.util.Vector();
			for (var i = 0; i < apdat_.syumiData_.Length; i++)
			{
				if (apdat_.syumiData_[i] == null) continue;
				if (apdat_.syumiData_[i].state_ != 1) continue;

				ary1_.AddElement(apdat_.syumiData_[i]);
			}

			// When value1_ is 1 the list is shuffled: the first item seeds a new list, and each
			// later item is inserted at position Random(vec.Size()) of that growing list.
			if (value1_ == 1)
			{
				var vec = new java.util.Vector();
				for (var i = 0; i < ary1_.Size(); i++)
				{
					if (vec.Size() == 0)
					{
						vec.AddElement(ary1_.ElementAt(i));								
					}
					else
					{
						var index = main.AppData.Random(vec.Size());
						vec.InsertElementAt(ary1_.ElementAt(i), index);
					}
				}
				ary1_ = vec;
			}

			listViewH_ = VIEW_H - (SH_USER_GOLD_H+FORM_BASE) - SYUMI_LIST_MERGIN_Y*2;
			numElements_ = ary1_.Size();
			numMaxElements_ = numElements_;
			numMaxViewW_ = SYUMI_LIST_NUM_X;
			// Rows use a step one less than SYUMI_LIST_STEP_Y, with boxes two less and space_ 1.
			numMaxViewH_ = (listViewH_ / (SYUMI_LIST_STEP_Y-1));
			listBoxHeight_ = SYUMI_LIST_STEP_Y-2;
			space_ = (1);
			touchScroll_ = 0;
			resEvents_ = new kairo.unity.ui.ResourceManager[MyManager.MFB_MAX_RESEVENT];
			eventIds_ = new int[]{16};
			SetEvent(0);
		}
		else if (type_ == TYPE_EMPLOY_MENU)
		{
		}
		else if (type_ == TYPE_CHARA_MAKE
			  || type_ == TYPE_CHARA_LOGO)
		{
			resEvents_ = new kairo.unity.ui.ResourceManager[MyManager.MFB_MAX_RESEVENT];
			eventIds_ = new int[]{16};
			SetEvent(0);
		// Only the first open character is used: it yields a male human_ and a female human2_,
		// each with random clothes, and the loop then stops.
		for (var i = 0; i < apdat_.characters_.Length; i++)
		{
			if (apdat_.characters_[i] == null) continue;
			if (!apdat_.characters_[i].Check(kairo.data.Data.FLAG_OPEN)) continue;
			human_ = new game.Human(game.Human.TYPE_RESIDENT, i);
			human_.gender_ = game.Human.SEX_MAIL;
			human_.RandomCloth();
			human2_ = new game.Human(game.Human.TYPE_RESIDENT, i);
			human2_.gender_ = game.Human.SEX_FEMAIL;
			human2_.RandomCloth();
			break;
		}

			value1_ = -1;
			value2_ = -1;
			// A roll of 0 or 5 is replaced by 3.
			value3_ = main.AppData.Random(6);
			if (value3_ == 0) value3_ = 3;
			if (value3_ == 5) value3_ = 3;
			// human_ must be non-null here, which holds if some character is open or human_ was
			// set earlier.
			select2_ = human_.gender_;
			text_ = string.Empty;
			if (type_ == TYPE_CHARA_MAKE)
			{
				// The family name is kept in both text_ and text2_, and the random kosei and syumi
				// indices are applied to both humans.
				text_ = data.NameData.MakeName(data.NameData.FAMILY_NAME);
				text2_ = text_;
				text3_ = data.NameData.MakeName(data.NameData.GIVEN_NAME);

				value1_ = main.AppData.Random(apdat_.koseiData_.Length);
				value2_ = main.AppData.Random(apdat_.syumiData_.Length);
				human_.kosei_ = value1_;
				human2_.kosei_ = value1_;
				human_.syumi_ = value2_;
				human2_.syumi_ = value2_;
			}
		}
		else if (type_ == TYPE_CHARA_CLOTH_LIST)
		{
			resEvents_ = new kairo.unity.ui.ResourceManager[MyManager.MFB_MAX_RESEVENT];
			eventIds_ = new int[]{16};
			SetEvent(0);

			// All hair styles for the gender are listed by default, and a narrower list is used
			// when value1_ is nonzero. A clothHair_ of -1 skips the reordering, and otherwise the
			// current style is moved to the front if it is present.
			ary1_ = apdat_.GetClothListAll(data.ClothData.CLASS_HAIR,human_.gender_);
			if (value1_ != 0)
			{
				ary1_ = apdat_.GetClothList(data.ClothData.CLASS_HAIR,human_.gender_);
			}
			
			if (human_.clothHair_ != -1)
			{
				var n = ary1_.IndexOf(apdat_.clothData_[human_.clothHair_]);
				if (n != -1)
				{
					ary1_.RemoveElementAt(n);
					ary1_.InsertElementAt(apdat_.clothData_[human_.clothHair_],0);
				}
			}
			
			select2_ = -1;
		}
		else if (type_ == TYPE_RANKING_WIN)
		{
			// The ranking-win form only sets its jingle.
			jingle_ = SND_JINGLE9_RANK_UP;
		}

		else
		{
			// Any type not matched above is set up by Init3, and its result becomes this method's
			// result.
			return Init3();
		}

		return true;
	}

}
}
