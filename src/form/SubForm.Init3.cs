/*
 * Performs the setup for each kind of SubForm dialog. Init3 branches on type_ and, for the
 * matching kind, fills the shared list fields (ary1_, ary2_, list1_, qlist1_) and the list layout
 * fields (listViewH_, numElements_, numMaxViewH_, listBoxHeight_, space_, touchScroll_). Many
 * branches also load events through resEvents_, eventIds_ and SetEvent(0). Several branches change
 * game state during setup: patrol teams are reset, kaizou, stamina, research and friend points are
 * added, and item effects are applied to residents. Inputs come from fields set before the call,
 * such as apdat_, value1_, value2_, item_, human_, drop_ and page_. Unmatched types fall through,
 * and the method returns true in every case.
 */
namespace form
{
	using Image = kairo.unity.ui.Image;
	using ResourceManager = kairo.unity.ui.ResourceManager;
	using BitUtil = kairo.unity.util.BitUtil;
	using StringUtil = kairo.unity.util.StringUtil;

	public partial class SubForm : form.MyFormBase
	{
//-------------------------------------------------------------------

        public bool Init3()
        {
			// Patrol setup first frees teams that are assigned but idle on courses that may not
			// stay selected. It then builds ary1_ with the assigned teams ahead of the rest.
			if(type_==TYPE_PATROL1){
				// Without the subscription bonus, course 2 is undone. Each team with state_ 1 that
				// is not running a patrol and holds course 2 goes back to state 0, course 0 and no
				// members.
				if(apdat_.IsSubscriptionBonus()==false){
					for(int i=0;i<apdat_.teamPatrolData_.Length;i++){
						if(apdat_.teamPatrolData_[i]==null){
							continue;
						}
						if(apdat_.teamPatrolData_[i].state_!=1){
							continue;
						}
						// Teams already out on a patrol are skipped, so only idle selections are
						// undone.
						if(apdat_.teamPatrolData_[i].IsRunPatrol()==true){
							continue;
						}
						if(apdat_.teamPatrolData_[i].cource_==2){
							apdat_.teamPatrolData_[i].ChangeState(0);
							apdat_.teamPatrolData_[i].cource_=0;
							apdat_.teamPatrolData_[i].humans_.RemoveAllElements();
						}
					}
				}
				// When the app with this package id is not installed, idle teams holding course 1
				// get the same reset as above.
				bool clubKairoAvailable=main.AppData.CheckInstallAppli("net.welmelia.android.kairoclub");
				if(clubKairoAvailable==false){
					for(int i=0;i<apdat_.teamPatrolData_.Length;i++){
						if(apdat_.teamPatrolData_[i]==null){
							continue;
						}
						if(apdat_.teamPatrolData_[i].state_!=1){
							continue;
						}
						if(apdat_.teamPatrolData_[i].IsRunPatrol()==true){
							continue;
						}
						if(apdat_.teamPatrolData_[i].cource_==1){
							apdat_.teamPatrolData_[i].ChangeState(0);
							apdat_.teamPatrolData_[i].cource_=0;
							apdat_.teamPatrolData_[i].humans_.RemoveAllElements();
						}
					}
				}

				// ステータスが動いているもの（つまり出発している場所）を先頭にして表示する
				ary1_=new java.util.Vector();
				// Two passes keep array order within each group. For example, teams A (state 0), B
				// (state 1) and C (state 1) give ary1_ = B, C, A.
				for(int i=0;i<apdat_.teamPatrolData_.Length;i++){
					if(apdat_.teamPatrolData_[i]==null){
						continue;
					}
					if(apdat_.teamPatrolData_[i].state_==1){
						ary1_.AddElement(apdat_.teamPatrolData_[i]);
					}
				}
				// The second pass takes every team whose state_ is not 1, so each non-null team
				// appears exactly once.
				for(int i=0;i<apdat_.teamPatrolData_.Length;i++){
					if(apdat_.teamPatrolData_[i]==null){
						continue;
					}
					if(apdat_.teamPatrolData_[i].state_!=1){
						ary1_.AddElement(apdat_.teamPatrolData_[i]);
					}
				}

                // resEvents_ gets 20 slots and eventIds_ the single id 16 before SetEvent(0) is
                // called. Most branches below repeat this pattern with a different id.
                resEvents_=new ResourceManager[20];
                eventIds_=new int[]{16};
                SetEvent(0);
			} else
			if(type_==TYPE_PATROL_STAGE_LIST){
                resEvents_=new ResourceManager[20];
                eventIds_=new int[]{16};
                SetEvent(0);

				// The list holds only stage groups of category 0 in which every stage has been
				// cleared on at least one difficulty.
				ary1_=new java.util.Vector();
				for(int i=0;i<apdat_.stageGroupData_.Length;i++){
					if(apdat_.stageGroupData_[i]==null){
						continue;
					}

					java.util.Vector<data.StageData> stageAry=apdat_.stageGroupData_[i].GetAllStageDataList();
					bool hit=true;
					// One stage with all three clear flags at 0 excludes its whole group. A group
					// whose list has no stages keeps hit true and is listed.
					for(int j=0;j<stageAry.Size();j++){
						data.StageData stage1=stageAry.ElementAt(j);
						if(stage1.clear_==0 && stage1.clearHard_==0 && stage1.clearVeryHard_==0){
							hit=false;
							break;
						}
					}
					if(hit==false){
						continue;
					}

					if(apdat_.stageGroupData_[i].category_!=0){
						continue;
					}

					// Inserting at index 0 reverses the array order, so the last qualifying group
					// is shown first.
					ary1_.InsertElementAt(apdat_.stageGroupData_[i],0);
				}

                // The view height is VIEW_H minus 58, and each row steps 15+8 = 23, so
                // numMaxViewH_ is the number of whole rows that fit. If VIEW_H were 300,
                // listViewH_ would be 242 and 242/23 gives 10 rows. The other list branches use
                // the same scheme with their own sizes.
                listViewH_=VIEW_H-58;
                numElements_=ary1_.Size();
                numMaxElements_=numElements_;
                numMaxViewW_=1;
                numMaxViewH_=listViewH_/( 15+8 );
				listBoxHeight_=15+9;
				space_=-1;
			} else
			if(type_==TYPE_PATROL_CONFIRM){
                resEvents_=new ResourceManager[20];
                eventIds_=new int[]{16};
                SetEvent(0);
			} else
			if(type_==TYPE_PATROL_FINISH){
                resEvents_=new ResourceManager[20];
                eventIds_=new int[]{4};
                SetEvent(0);
                ary1_=new java.util.Vector();
				// For each member of team value1_, the team's own human is placed back at its home
				// cell with Appear. A clone is then made for the dialog's animation.
				for(int i=0;i<apdat_.teamPatrolData_[value1_].humans_.Size();i++){
					game.Human human=apdat_.teamPatrolData_[value1_].humans_.ElementAt(i);
					human.Appear(human.home_.xi_,human.home_.yi_);

					// The commands below are queued on the clone, which is the object stored in
					// ary1_.
					game.Human newHuman=human.Clone();

					newHuman.ChangeState(0);
                    newHuman.equip_[1]=null;
					newHuman.flag_=BitUtil.On(newHuman.flag_,8192);
                    // Clones line up at negative x at height VIEW_H-85. The first is at -7*(1+3) =
                    // -28, the second at -47 and the third at -66, each 19 further left.
                    newHuman.y_=VIEW_H-85;
                    newHuman.x_=-7*(1+3)-i*19;

                    newHuman.AddCommandMove((int)newHuman.x_+DLGID_TICKET,(int)newHuman.y_,0);
					// Only the first clone gets state 21 and a wait of 14 before state 11. Every
					// clone ends with a wait of int.MaxValue as its last command.
					if(i==0){
						newHuman.AddCommandState(21);
						newHuman.AddCommandWait(14,false);
					}
					newHuman.AddCommandState(11);

					newHuman.AddCommandWait(int.MaxValue);

		            ary1_.AddElement(newHuman);
				}
		        frame2_=-1;
		        frame3_=10;
				jingle_=36;
			} else
			if(type_==TYPE_KAIZOU_LIST){
				ary1_=new java.util.Vector();
				// The list shows every entry of the equipment's kaizouSkill_ array in order, with
				// no filtering.
				for(int i=0;i<equip_.equipData_.kaizouSkill_.Length;i++){
					ary1_.AddElement(equip_.equipData_.kaizouSkill_[i]);
				}

                // listViewH_ is VIEW_H - 36 - 25. Rows step 22+7 = 29, while each box is 22+5 = 27
                // high, leaving a spacing of 2.
                listViewH_=VIEW_H-(40-4)-25;
                numElements_=ary1_.Size();
                numMaxElements_=numElements_;
                numMaxViewW_=1;
                numMaxViewH_=listViewH_/( 22+7 );
				listBoxHeight_=22+5;
				space_=2;

                resEvents_=new ResourceManager[20];
                eventIds_=new int[]{16};
                SetEvent(0);
			} else
			if(type_==TYPE_KAIZOU_MAIN){
                resEvents_=new ResourceManager[20];
                eventIds_=new int[]{6};
                SetEvent(0);
			} else
			if(type_==TYPE_AISYOU_LIST){
                resEvents_=new ResourceManager[20];
                eventIds_=new int[]{16};
                SetEvent(0);

				ary1_=new java.util.Vector();
				for(int i=0;i<apdat_.combinationData_.Length;i++){
					if(apdat_.combinationData_[i]==null){
						continue;
					}
					// Only combinations with state_ 1 are listed.
					if(apdat_.combinationData_[i].state_!=1){
						continue;
					}
					ary1_.AddElement(apdat_.combinationData_[i]);
				}
                
                listViewH_=VIEW_H-60;

                numElements_=ary1_.Size();
                numMaxElements_=numElements_;
                numMaxViewW_=1;
                numMaxViewH_=listViewH_/( 24+1 );
                listBoxHeight_=24+2;
                space_=-1;

				// The scroll is restored so row value1_ sits at the top, at 25 per row, so value1_
				// 4 gives -100. The clamp uses 26 per row: with 20 rows and listViewH_ 300, the
				// limit is 300-520 = -220. The clamp applies only when the content is taller than
				// the view.
				touchScroll_=value1_*-(24+1);
				if(numElements_*26>listViewH_ && touchScroll_<listViewH_-numElements_*26){
					touchScroll_=listViewH_-numElements_*26;
				}
			} else
			if(type_==TYPE_AISYOU_DETAIL_LIST){
                resEvents_=new ResourceManager[20];
                eventIds_=new int[]{16};
                SetEvent(0);

				ary1_=new java.util.Vector();
				// This is the same filter as the combination list above, but with rows 90 high.
				for(int i=0;i<apdat_.combinationData_.Length;i++){
					if(apdat_.combinationData_[i]==null){
						continue;
					}
					if(apdat_.combinationData_[i].state_!=1){
						continue;
					}
					ary1_.AddElement(apdat_.combinationData_[i]);
				}
                
                listViewH_=VIEW_H-36;

                numElements_=ary1_.Size();
                numMaxElements_=numElements_;
                numMaxViewW_=1;
                numMaxViewH_=listViewH_/( 90+1 );
                listBoxHeight_=90;
                space_=1;
			} else
			if(type_==TYPE_BOSS){
                resEvents_=new ResourceManager[20];
                eventIds_=new int[]{4};
                SetEvent(0);
			} else
			if(type_==TYPE_LOGIN_BONUS){
	            // 利用できるボーナス抽選場を決める
				data.RouletteData roulette=null;
				// Takes the first roulette in array order that has state_ 1 and whose
				// findTermScript_ passes CheckTermScript. Its id is stored in value3_.
				for(int i=0;i<apdat_.rouletteData_.Length;i++){
					if(apdat_.rouletteData_[i]==null){
						continue;
					}
					if(apdat_.rouletteData_[i].state_!=1){
						continue;
					}
					// ★条件式を見る
					if(apdat_.CheckTermScript(apdat_.rouletteData_[i].findTermScript_,null)==false){
						continue;
					}
					roulette=apdat_.rouletteData_[i];
					break;
				}
                value3_=roulette.id_;

                resEvents_=new ResourceManager[20];
                eventIds_=new int[]{7};
                SetEvent(0);
                
				value4_=DLGID_TICKET+main.AppData.Random2(60);
				frame2_=main.AppData.Random(360);
		        jingle_=36;

				// lvalue_ copies slot 6 of the saved long values.
				lvalue_=apdat_.save_.lngs[6];

				// list1_ has 10 slots, where -1 means empty. Three values are placed: 100, then
				// 250, then 100.
				list1_=new int[10];
				for(int i=0;i<list1_.Length;i++){
					list1_[i]=-1;
				}
				// The third value in each pass is 250 only when j is 1. Example: with slot 7 taken
				// and r = 7, the probe checks 7, then 8, and fills 8. With r = 9 and slot 9 taken,
				// the modulo wraps the probe to 0.
				for(int j=0;j<3;j++){
					int r=main.AppData.Random(10);
					for(int i=0;i<list1_.Length;i++){
						// ランダムに配置したインデックスから順に空いている場所を探して配置していく
						int ii=(r+i+list1_.Length)%list1_.Length;
						if(list1_[ii]!=-1){
							continue;
						}
						if(j==1){
							list1_[ii]=250;
						} else{
							list1_[ii]=100;
						}
						break;
					}
				}
			} else
			if(type_==TYPE_LOGIN_BONUS2){
				// Candidates are equipment that passes Check(256) and has star_ below 10.
				// temp_star_ starts as a copy of star_ so that planned raises can be counted.
				ary1_=new java.util.Vector();
				java.util.Vector<data.EquipData> equipAry=new java.util.Vector<data.EquipData>();
				for(int i=0;i<apdat_.equipData_.Length;i++){
					if(apdat_.equipData_[i]==null){
						continue;
					}
					if(apdat_.equipData_[i].Check(256)==false){
						continue;
					}
					// 上がらないやつは候補に入れない
					if(apdat_.equipData_[i].star_>=10){
						continue;
					}
					equipAry.AddElement(apdat_.equipData_[i]);
					apdat_.equipData_[i].temp_star_=apdat_.equipData_[i].star_;
				}

				qlist1_=new int[10][];
				for(int i=0;i<qlist1_.Length;i++){
					qlist1_[i]=new int[3];
				}
				if(equipAry.Size()>0){
					// 奇数位置
					int o=main.AppData.Random(equipAry.Size());
					// Odd slots 1, 3, 5, 7 and 9 take candidates in turn from a random start o,
					// wrapping around. Each pick raises temp_star_, so a candidate is not offered
					// past 10; a slot skipped this way keeps id 0. Example with 2 candidates and o
					// = 1: the slots get candidates 1, 0, 1, 0, 1.
					for(int i=1;i<qlist1_.Length;i+=2){
						qlist1_[i][0]=0;
						data.EquipData equipData=equipAry.ElementAt(o);
						o=(o+1+equipAry.Size())%equipAry.Size();
						if(equipData.temp_star_>=10){
							continue;
						}
						equipData.temp_star_++;

						qlist1_[i][1]=equipData.id_;
					}
					// After planning, temp_star_ of every candidate is set to 0.
					for(int i=0;i<equipAry.Size();i++){
						data.EquipData equipData=equipAry.ElementAt(i);
						equipData.temp_star_=0;
					}
				}

				// 偶数位置
				for(int i=0;i<qlist1_.Length;i++){
					// Slots that already hold equipment (kind 0 with an id above 0) are kept.
					// Every other slot becomes an item: even slots, skipped odd slots, and every
					// slot when there are no candidates. The item is one of four consecutive ids
					// starting at GetItemData(16384).id_, with count i/2+1, so slot 4 gets 3 and
					// slot 9 gets 5.
					if(qlist1_[i][0]==0 && qlist1_[i][1]>0){
						continue;
					}
					int r=main.AppData.Random(4);
					qlist1_[i][0]=1;	// アイテムを示す
					qlist1_[i][1]=data.ItemData.GetItemData(16384).id_+r;
					qlist1_[i][2]=i/2+1;	// 使用回数
				}

				// Even slots 0, 2, 4, 6 and 8 get 100, 250, 500, 250 and 100. Odd slots stay -1.
				list1_=new int[10];
				for(int i=0;i<list1_.Length;i++){
					list1_[i]=-1;
					if(i%2==0){
						if(i/2==0){
							list1_[i]=100;
						}
						if(i/2==1){
							list1_[i]=250;
						}
						if(i/2==2){
							list1_[i]=500;
						}
						if(i/2==3){
							list1_[i]=250;
						}
						if(i/2==4){
							list1_[i]=100;
						}
					}
				}

                resEvents_=new ResourceManager[20];
                eventIds_=new int[]{7};
                SetEvent(0);
	            
				value4_=DLGID_TICKET+main.AppData.Random2(60);
				frame2_=main.AppData.Random(360);
        		jingle_=36;
			} else
			if(type_==TYPE_BUILD_LEVEL_UP_CONFIRM){
			} else
			if(type_==TYPE_GET_ITEM){
				data.ItemData item1=apdat_.itemData_[value1_];
	            // Items passing Check(134217728) play jingle 6, and all others play jingle 9.
	            if(item1.Check(134217728)==true){
	                jingle_=6;
	            } else{
	                jingle_=9;
	            }
			} else
			if(type_==TYPE_NET_RANKING){
                resEvents_=new ResourceManager[20];
                eventIds_=new int[]{16};
                SetEvent(0);
			} else
			if(type_==TYPE_HENSHIN_LIST){
                resEvents_=new ResourceManager[20];
                eventIds_=new int[]{16};
                SetEvent(0);

                // ary2_ gets three lists. The first two hold equipment with type_ 0 and state_ 1
                // but without flag 4: first rare_ 1, then rare_ 0. The third holds the flag-4
                // equipment of any rarity.
                ary2_=new java.util.Vector();
                for(int i=1;i>=0;i--){
					java.util.Vector ary=new java.util.Vector();
					ary2_.AddElement(ary);

                    for(int j=0;j<apdat_.equipData_.Length;j++){
                        if(apdat_.equipData_[j]==null){
                            continue;
                        }
		                if(apdat_.equipData_[j].type_!=0){
		                    continue;
		                }
		                if(apdat_.equipData_[j].rare_!=i){
		                    continue;
		                }
		                if(apdat_.equipData_[j].state_!=1){
		                    continue;
		                }
						if(apdat_.equipData_[j].Check(4)==true){
							continue;
						}

						bool hit=false;
						// Insertion keeps each list in descending rank_. An item goes before the
						// first entry with a lower rank, so equal ranks keep array order. Example:
						// ranks 3, 5, 3 end up as 5, 3, 3.
						for(int k=0;k<ary.Size();k++){
							data.EquipData equipData=(data.EquipData)ary.ElementAt(k);
							if(apdat_.equipData_[j].rank_>equipData.rank_){
								ary.InsertElementAt(apdat_.equipData_[j],k);
								hit=true;
								break;
							}
						}
						if(hit==false){
	                    	ary.AddElement(apdat_.equipData_[j]);
						}
                    }
                }

				java.util.Vector ary2=new java.util.Vector();
                ary2_.AddElement(ary2);
                for(int i=0;i<apdat_.equipData_.Length;i++){
                    if(apdat_.equipData_[i]==null){
                        continue;
                    }
	                if(apdat_.equipData_[i].type_!=0){
	                    continue;
	                }
	                if(apdat_.equipData_[i].state_!=1){
	                    continue;
	                }
					if(apdat_.equipData_[i].Check(4)==false){
						continue;
					}

					bool hit=false;
					for(int k=0;k<ary2.Size();k++){
						data.EquipData equipData=(data.EquipData)ary2.ElementAt(k);
						if(apdat_.equipData_[i].rank_>equipData.rank_){
							ary2.InsertElementAt(apdat_.equipData_[i],k);
							hit=true;
							break;
						}
					}
					if(hit==false){
                    	ary2.AddElement(apdat_.equipData_[i]);
					}
                }

				// The dialog opens on the first list (rare_ 1), and the layout counts are taken
				// from it.
				ary1_=(java.util.Vector)ary2_.ElementAt(0);
                
                listViewH_=VIEW_H-SOUBI_LIST3_TOP;

                numElements_=ary1_.Size();
                numMaxElements_=numElements_;
                numMaxViewW_=SOUBI_LIST3_NUM_X;
                numMaxViewH_=listViewH_/SOUBI_LIST3_STEP_Y;
                listBoxHeight_=SOUBI_LIST3_H;
                space_=SOUBI_LIST3_STEP_Y-SOUBI_LIST3_H;
                touchScroll_=0;
			} else
			if(type_==TYPE_HENSHIN_DETAIL){
                resEvents_=new ResourceManager[20];
                eventIds_=new int[]{16};
                SetEvent(0);
			} else
			if(type_==TYPE_ITEM_USE_RESIDENT_LIST){
                resEvents_=new ResourceManager[20];
                eventIds_=new int[]{16};
                SetEvent(0);

				ary1_=apdat_.GetResidentList();

				// If human_ is in the resident list, it is preselected and scrolling starts 5 rows
				// above it, clamped at 0. Index 3 gives scroll 0, and index 12 gives scroll 7.
				if(human_!=null){
					int idx=ary1_.IndexOf(human_);
					if(idx!=-1){
						select_=idx;
                		scrollValue_=select_-5;
						if(scrollValue_<0){
							scrollValue_=0;
						}
					}
				}

                listViewH_=VIEW_H-EDIT_TEAM_LIST_TOP;

                numElements_=ary1_.Size();
                numMaxElements_=numElements_;
                numMaxViewW_=EDIT_TEAM_LIST_NUM_X;
                numMaxViewH_=listViewH_/EDIT_TEAM_LIST_STEP_Y;
                listBoxHeight_=EDIT_TEAM_LIST_H;
                space_=EDIT_TEAM_LIST_STEP_Y-EDIT_TEAM_LIST_H;
                touchScroll_=0;
			} else
			if(type_==TYPE_ITEM_USE){
				// The effect comes from the first flag that Check accepts, in this order. The
				// empty branches apply nothing here. Every path ends with sound effect 31.
				if(item_.Check(128)==true){
				} else
				if(item_.Check(256)==true){
				} else
				if(item_.Check(1024)==true){
				} else
				if(item_.Check(2048)==true){
		            apdat_.AddStamina(item_.value_);
				} else
				if(item_.Check(4096)==true){
		            apdat_.AddResearchPoint(item_.value_);
				} else
				if(item_.Check(8192)==true){
				} else
				if(item_.Check(16384)==true){
					// Parameter items add 2 + Random2(2) to one of the human_'s parameters 0 to 3,
					// chosen by the flag. The amount is kept in value1_.
					value1_=2+main.AppData.Random2(2);
					human_.AddParam(0,value1_);
				} else
				if(item_.Check(32768)==true){
					value1_=2+main.AppData.Random2(2);
					human_.AddParam(1,value1_);
				} else
				if(item_.Check(65536)==true){
					value1_=2+main.AppData.Random2(2);
					human_.AddParam(2,value1_);
				} else
				if(item_.Check(131072)==true){
					value1_=2+main.AppData.Random2(2);
					human_.AddParam(3,value1_);
				} else
				if(item_.Check(262144)==true){
					// For heal items, every resident in each editResidents_ group gains value_ hp,
					// capped at GetBattleHp(true). Residents in state 13 or with hp_ at 0 or below
					// are skipped.
					for(int t=0;t<apdat_.editResidents_.Length;t++){
						java.util.Vector ary=(java.util.Vector)apdat_.editResidents_[t];
						for(int i=0;i<ary.Size();i++) {
							game.Human human=(game.Human)ary.ElementAt(i);
							if(human.state_==13){
								continue;
							}
							if(human.hp_<=0){
								continue;
							}
							human.hp_=main.AppData.ClampMax(human.hp_+item_.value_,human.GetBattleHp(true));
						}
					}
				} else
				if(item_.Check(524288)==true){
					// For revive items, only residents in state 13 leave that state, and their hp_
					// becomes value_, capped at GetBattleHp(true).
					for(int t=0;t<apdat_.editResidents_.Length;t++){
						java.util.Vector ary=(java.util.Vector)apdat_.editResidents_[t];
						for(int i=0;i<ary.Size();i++) {
							game.Human human=(game.Human)ary.ElementAt(i);
							if(human.state_!=13){
								continue;
							}
							human.ChangeState(0);
							human.hp_=main.AppData.ClampMax(item_.value_,human.GetBattleHp(true));
						}
					}
				} else
				if(item_.Check(1073741824)==true){
					// For each team whose battle data has state_ 1 and lacks flag 2, bit 32768 is
					// set on every member.
					for(int t=0;t<apdat_.editResidents_.Length;t++){
						if(apdat_.teamBattleData_[t].state_!=1){
							continue;
						}
						if(apdat_.teamBattleData_[t].Check(2)==true){
							continue;
						}
						java.util.Vector ary=(java.util.Vector)apdat_.editResidents_[t];
						for(int i=0;i<ary.Size();i++) {
							game.Human human=(game.Human)ary.ElementAt(i);
							human.flag_=BitUtil.On(human.flag_,32768);
						}
					}
				} else
				if(item_.Check(536870912)==true){
					item_.enableNum_+=1;
				} else
				if(item_.skill_!=-1){
					item_.enableNum_+=1;
				} else
				if(item_.downLevel_>0){
					item_.enableNum_+=1;

					// Level-down items also affect every type_ 2 human with hp_ above 0 whose
					// element matches item_.element_. Its first equipment's level drops by value_
					// but not below 1, so level 3 minus 5 gives 1. Its hp_ is then cut to the new
					// GetBattleHp(true,true) if it exceeds that value.
					for(int i=0;i<apdat_.humans_.Size();i++) {
						game.Human human=apdat_.humans_.ElementAt(i);
						if(human.type_!=2) {
							continue;
						}
						if(human.hp_<=0){
							continue;
						}
						if(human.GetElement()!=item_.element_) {
							continue;
						}
						human.equip_[0].level_=main.AppData.ClampMin(human.equip_[0].level_-item_.value_,1);
						if(human.hp_>human.GetBattleHp(true,true)){
							human.hp_=human.GetBattleHp(true,true);
						}
					}
				} else
				if(item_.downNum_>0){
					item_.enableNum_+=1;
				}
				apdat_.PlaySe(31);	// SE

			} else
			if(type_==TYPE_TIME_CAPSUL){
		        ary1_=new java.util.Vector();

				// Collects each building on the cells of the rectangle that GetAroundRect returns
				// with argument 2 around the drop's cell. rect holds column and row bounds, both
				// inclusive, and mapchips_ is indexed by row first.
				item_=apdat_.itemData_[drop_.itemId_];

				int[] pos=drop_.map_.GetCellLocation(drop_.x_,drop_.y_);
				game.MapChip mc=drop_.map_.mapchips_[pos[1]][pos[0]];
				int[] rect=apdat_.GetAroundRect(drop_.map_,pos[0],pos[1],2);
				for(int i=rect[1];i<=rect[3];i++){
					for(int j=rect[0];j<=rect[2];j++){
						game.MapChip mapChip=drop_.map_.mapchips_[i][j];
						game.Building building=mapChip.GetBuilding();
						if(building==null){
							continue;
						}
						// Contains stops a building that covers several cells from being listed
						// more than once.
						if(ary1_.Contains(building)==true){
							continue;
						}
						ary1_.AddElement(building);
					}
				}

		        ary2_=new java.util.Vector();
		        // For each building, ary2_ gets the params 0 to 4 that are above 0, each stored as
		        // {index, value, value, 0}.
		        for(int i=0;i<ary1_.Size();i++) {
		            game.Building building=(game.Building)ary1_.ElementAt(i);
		            
		            java.util.Vector<int[]> ary10=new java.util.Vector<int[]>();
		            for(int j=0;j<5;j++){
		                if(building.GetParam(j)<=0){
		                    continue;
		                }
		                ary10.AddElement(new int[]{j,building.GetParam(j),building.GetParam(j),0});
		            }
		            ary2_.AddElement(ary10);
		        }

			    list1_=new int[5];
			    list2_=new int[5];
			    step_=-1;
			} else
			if(type_==TYPE_TIME_CAPSUL2){
		        jingle_=36;
			} else
			if(type_==TYPE_FRIEND_BONUS){
                resEvents_=new ResourceManager[20];
                eventIds_=new int[]{12};
                SetEvent(0);

                ary1_=new java.util.Vector();

                system.friend.MyFriend myFriend=system.friend.MyFriend.GetInstance();
                // Friends for which BitUtil.Check(flag_,12) holds are listed by their human. Each
                // also adds friend points during setup: 50 when Check(flag_,4) holds, else 20.
                // Three such friends with one of each kind plus another 20 give 90.
                for(int i=0;i<myFriend.friends_.Size();i++){
                    system.friend.ui.Friend friend=myFriend.friends_.ElementAt(i);
                    if(BitUtil.Check(friend.flag_.Get(),12)==true){
                        ary1_.AddElement(friend.GetHuman());

                        if(BitUtil.Check(friend.flag_.Get(),4)==true){
                            apdat_.AddFriendPoint(50);
                        } else{
                            apdat_.AddFriendPoint(20);
                        }
                    }
                }

                listViewH_=VIEW_H-35-32;

                numElements_=ary1_.Size();
                numMaxElements_=numElements_;
                numMaxViewW_=1;
                numMaxViewH_=listViewH_/( 34+13 );
                listBoxHeight_=34+14;
                space_=-1;
                select2_=-1;
			} else
			if(type_==TYPE_VERSIONUP){
			} else
			if(type_==TYPE_STAGE_SUSPEND){
			} else
			if(type_==TYPE_DEBUG_TIMEADVANCE){
                // list1_ gets the time elements of the span since the timestamp in lngs[5].
                // value1_ is lngs[3] in whole hours at 3600000 per hour, so 7200000 gives 2.
                long time=main.AppData.GetTimeMillis(false)-apdat_.save_.lngs[5];
                list1_=main.AppData.GetTimeElements(time);
                value1_=(int)(apdat_.save_.lngs[3]/3600000L);
			} else
			if(type_==TYPE_KIYAKU){
			} else
			if(type_==TYPE_ZISSEKI){
				resEvents_=new ResourceManager[20];
				eventIds_=new int[]{16};
				SetEvent(0);

                ary1_=new java.util.Vector();
                // Achievements in state 0 or 3 are hidden. State 2 ones go to the front, so the
                // last one found is shown first, and the others are appended in order. For A
                // (state 1), B (state 2) and C (state 2), the list becomes C, B, A.
                for(int i=0;i<apdat_.zissekiData_.Length;i++){
                    if(apdat_.zissekiData_[i]==null){
                        continue;
                    }
					if(apdat_.zissekiData_[i].state_==0){
						continue;
					}
					if(apdat_.zissekiData_[i].state_==3){
						continue;
					}
					if(apdat_.zissekiData_[i].state_==2){
	                    ary1_.InsertElementAt(apdat_.zissekiData_[i],0);
					} else{
	                    ary1_.AddElement(apdat_.zissekiData_[i]);
	                }
                }

                listViewH_=VIEW_H-46-(40-2);

                numElements_=ary1_.Size();
                numMaxElements_=numElements_;
                numMaxViewW_=1;
                numMaxViewH_=listViewH_/( 30+1 );
                listBoxHeight_=30+2;
                space_=-1;
			} else
			if(type_==TYPE_ZISSEKI_GET){
				resEvents_=new ResourceManager[20];
				eventIds_=new int[]{10};
				SetEvent(0);
				
				jingle_=33;
			} else
			if(type_==TYPE_TICKET_RIREKI){

				system.coin.MyCoin myCoin=system.coin.MyCoin.GetInstance();
				system.billing.MyBilling myBilling=system.billing.MyBilling.GetInstance();
				System.Collections.Generic.List<system.coin.ui.CoinSet> coinSetAry=myCoin.GetCoinList();

                ary2_=new java.util.Vector();
				// Coin sets are walked from the end of the list. Entries with ItemId -1 are
				// skipped. The others add their Num to value1_ and their billing item's provision
				// value to value2_, and are stored in ary2_.
				for(int i=coinSetAry.Count-1;i>=0;i--){
					system.coin.ui.CoinSet coinSet=coinSetAry[i];
					if((int)coinSet.ItemId==-1){
						continue;
					}

					system.billing.ui.BillingItem billingItem=myBilling.GetItem((int)coinSet.ItemId);
					value1_+=(int)coinSet.Num;
					value2_+=billingItem.GetProvisionValue();

					ary2_.Add(coinSetAry[i]);
				}

                ary1_=new java.util.Vector();
                System.Collections.Generic.List<system.coin.ui.CoinLogRecord> log=myCoin.GetLog();
				// The coin log is also stored in reverse list order.
				for(int i=log.Count-1;i>=0;i--){
                    ary1_.AddElement(log[i]);
                }

				// Page 0 shows the coin sets and any other page shows the log, so numElements_
				// follows page_.
				if(page_==0) {
	                numElements_=ary2_.Size();
	            } else {
	                numElements_=ary1_.Size();
	            }

                numMaxElements_=numElements_;
				// Rows are 23-6 = 17 high, and listViewH_ is exactly TICKET_SHOP_LIST_Y_NUM rows,
				// so numMaxViewH_ equals that count.
				int y=TICKET_SHOP_LIST_Y_NUM;
                listViewH_=(23-6)*y;

                numMaxViewW_=TICKET_SHOP_LIST_X_NUM;
                numMaxViewH_=listViewH_/( 23-6 );
                listBoxHeight_=23-6;

                space_=0;
			} else
			if(type_==TYPE_KAIZOU_POINT_GET || type_==TYPE_KAIZOU_POINT_GET2){
				resEvents_=new ResourceManager[20];
				eventIds_=new int[]{4};
				SetEvent(0);
				
				game.Human own=apdat_.GetOwn();
				// The template's placeholders <0> and <1> are filled from one string holding the
				// equipment name and value1_, joined by a tab in placeholder order.
				string mes=StringUtil.Replace(LT("フレンドに協力したボーナスで\n装備している『<co=0,0,255><0></co>』の\n改造ポイントを<co=0,0,255><1></co>GET!!"),own.equip_[0].GetName()+"\t"+value1_);
				if(type_==TYPE_KAIZOU_POINT_GET2){
					// The GET2 variant names equipData_[value2_] instead of the player's first
					// equipment.
					mes=StringUtil.Replace(LT("『<co=0,0,255><0></co>』の\n洗脳を解き放ち\n改造ポイントを<co=0,0,255><1></co>GET!!"),apdat_.equipData_[value2_].name_+"\t"+value1_);
				}

				int captionFontSize0=12;
				int captionLineSpace0=4;
				textLay_=new kairo.unity.ui.TextLayout();
				// The message box is 244 by 56, with font size 12, line spacing 4 and anchor 34.
				textLay_.SetSize(220+24,56);
				textLay_.SetSpeed(500);
				textLay_.SetColor(main.AppData.COLOR_BLACK);	// 文字色
				textLay_.SetFontSize(captionFontSize0);	// フォントサイズ
				textLay_.SetLineSpace(captionLineSpace0);	// 行間
				textLay_.SetAnchor(34);	// 表示位置
				textLay_.SetText(mes);
		        jingle_=9;

				// Points are granted during setup: to the player's first equipment for GET, or to
				// equipData_[value2_] for GET2. Running Init3 again would add them again.
				if(type_==TYPE_KAIZOU_POINT_GET){
		        	apdat_.GetOwn().equip_[0].equipData_.AddKaizouPoint(value1_);
				} else{
					data.EquipData equipData=apdat_.equipData_[value2_];
		        	equipData.AddKaizouPoint(value1_);
				}
			} else
			if(type_==TYPE_SOUBI_IPPAI){
			} else
			if(type_==TYPE_NEW_SOUBI){
	        	jingle_=9;
			} else
			if(type_==TYPE_NEW_KICHI_EQUIP){
	        	jingle_=9;
			} else
			if(type_==TYPE_STAGE_CLEAR_BONUS){
				// 全体クリアボーナスリストの作成
				data.StageData stageData=apdat_.stageData_[value1_];
				ary1_=new java.util.Vector();
				
				bool clear=false;
				// clear is true when the stage's clear flag for the difficulty from
				// StageShopData.GetNanido() (0, 1 or 2) equals 1. The full-clear entry (kind 0)
				// then takes the place of the boss entry.
				if(data.StageShopData.GetNanido()==0 && stageData.clear_==1){
					clear=true;
				}
				if(data.StageShopData.GetNanido()==1 && stageData.clearHard_==1){
					clear=true;
				}
				if(data.StageShopData.GetNanido()==2 && stageData.clearVeryHard_==1){
					clear=true;
				}
				object[] objAry;
				if(clear==true){
					// 全体クリアボーナス
					objAry=new object[]{new java.lang.JInteger(0)};
                	ary1_.AddElement(objAry);
				} else
				if(apdat_.CheckAlreadyEvent(403)==true && stageData.bossItem_!=-1){
					// ボス変身ボーナス
					objAry=new object[]{new java.lang.JInteger(3),new java.lang.JInteger(1+main.AppData.Random(3))};
                	ary1_.AddElement(objAry);
				}
				// 信頼度ボーナス
				objAry=new object[]{new java.lang.JInteger(1)};
                // The trust entry (kind 1) is always added.
                ary1_.AddElement(objAry);
				// resiNum counts humans with a friend_ in the first three editResidents_ groups.
				// resiNum2 counts them only in teams with state_ 1 and no flag 2, and the kind 2
				// entry is added with resiNum2 only when resiNum is above 0.
				int resiNum=0;
				for(int i=0;i<3;i++){
					java.util.Vector ary2=(java.util.Vector)apdat_.editResidents_[i];
					for(int j=0;j<ary2.Size();j++){
						game.Human human=(game.Human)ary2.ElementAt(j);
						if(human.friend_==null){
							continue;
						}
						resiNum++;
					}
				}
				if(resiNum>0){
					// 強化ボーナス
					int resiNum2=0;
					for(int i=0;i<apdat_.teamBattleData_.Length;i++){
						if(apdat_.teamBattleData_[i]==null){
							continue;
						}
						if(apdat_.teamBattleData_[i].state_!=1){
							continue;
						}
						if(apdat_.teamBattleData_[i].Check(2)==true){
							continue;
						}
						java.util.Vector ary2=(java.util.Vector)apdat_.editResidents_[i];
						for(int j=0;j<ary2.Size();j++){
							game.Human human=(game.Human)ary2.ElementAt(j);
							if(human.friend_==null){
								continue;
							}
							resiNum2++;
						}
					}
					objAry=new object[]{new java.lang.JInteger(2),new java.lang.JInteger(resiNum2)};
	                ary1_.AddElement(objAry);
				}

				ary2_=new java.util.Vector();
		        // Each reward_kaizou_list_ entry is {equipment index, points}, and the points are
		        // applied now. numElements_ below is taken from this list, not from ary1_.
		        for(int i=0;i<apdat_.reward_kaizou_list_.Size();i++){
					int[] info=(int[])apdat_.reward_kaizou_list_.ElementAt(i);
		            data.EquipData equipData=apdat_.equipData_[info[0]];
		            equipData.AddKaizouPoint(info[1]);
				}

				listViewH_=24*STAGE_BONUS_LIST_NUM_Y;
                numElements_=apdat_.reward_kaizou_list_.Size();
                numMaxElements_=numElements_;
                numMaxViewW_=STAGE_BONUS_LIST_NUM_X;
                numMaxViewH_=STAGE_BONUS_LIST_NUM_Y;
                listBoxHeight_=24+1;
                space_=-1;
                touchScroll_=0;
			} else
			if(type_==TYPE_HAZIMETE_FRIEND){
				resEvents_=new ResourceManager[20];
				eventIds_=new int[]{13};
				SetEvent(0);
				
				jingle_=36;
			} else
			if(type_==TYPE_CUSTOMER_LIST){
				resEvents_=new ResourceManager[20];
				eventIds_=new int[]{16};
				SetEvent(0);

                java.util.Vector<data.Character> humans=apdat_.GetAllCustomerList();
				ary1_=new java.util.Vector();
		        // Customers are sorted by descending sort_. Ties keep the order from
		        // GetAllCustomerList.
		        for(int i=0;i<humans.Size();i++){
		            data.Character charaData=humans.ElementAt(i);
		            bool hit=false;
		            for(int j=0;j<ary1_.Size();j++){
		                data.Character comChara=(data.Character)ary1_.ElementAt(j);
		                if(charaData.sort_>comChara.sort_){
		                    ary1_.InsertElementAt(charaData,j);
		                    hit=true;
		                    break;
		                }
		            }
		            if(hit==false){
		                ary1_.AddElement(charaData);
		            }
		        }

                numElements_=ary1_.Size();
                numMaxElements_=numElements_;

	            listViewH_=VIEW_H-58-2;
				numMaxViewW_=1;
				numMaxViewH_=listViewH_/( 43+1 );
                listBoxHeight_=43;
                space_=1;

                touchScroll_=0;
			} else
			if(type_==TYPE_ITEM_MATOMEGAI){
				value1_=1;
			} else
			if(type_==TYPE_ADD_TEAM_BATTLE){
				resEvents_=new ResourceManager[20];
				eventIds_=new int[]{16};
				SetEvent(0);
			} else
			if(type_==TYPE_ADD_TEAM_PATROL){
				resEvents_=new ResourceManager[20];
				eventIds_=new int[]{16};
				SetEvent(0);
			} else
			if(type_==TYPE_GETSUGAKU_LOGIN_BONUS){
				resEvents_=new ResourceManager[20];
				eventIds_=new int[]{0};
				SetEvent(0);

				ary1_=new java.util.Vector();
				// Seven generated humans with a random gender and random clothes fill ary1_.
				for(int i=0;i<7;i++){
					game.Human human=new game.Human(1,10);
					human.gender_=main.AppData.Random(2);
					human.RandomCloth();
					ary1_.AddElement(human);
				}
			} else
			if(type_==TYPE_CONTINUE2){
		        jingle_=9;
			} else
			if(type_==TYPE_REACH_STAGE){
				// 自分を探す
				for(int i=0;i<apdat_.teamBattleData_.Length;i++){
					if(apdat_.teamBattleData_[i]==null){
						continue;
					}
					if(apdat_.teamBattleData_[i].state_!=1){
						continue;
					}
					// ary1_ becomes the resident group of the first team with state_ 1. If there
					// is none, ary1_ keeps its previous value.
					ary1_=(java.util.Vector)apdat_.editResidents_[i];
					break;
				}
			} else
			if(type_==TYPE_SOUBI_KAIHATSU_ENTYOU){
                // The yes/no labels are split on the tab character into the two buttons.
                selectButtons_=StringUtil.Split(BUTTONSTR_HAI_IIE,"\t");
			} else
			if(type_==TYPE_FRIEND_COST_OVER){
                selectButtons_=StringUtil.Split(BUTTONSTR_HAI_IIE,"\t");
			} else
			if(type_==TYPE_SCORE_BONUS){
		        ary1_=new java.util.Vector();
				// Entries from every log group are merged into ary1_ in ascending order of
				// info[2]. An entry goes before the first one with a larger value, so ties keep
				// log order.
				for(int i=0;i<apdat_.battleBonusLog_.Length;i++){
					java.util.Vector ary=apdat_.battleBonusLog_[i];
		            for(int j=0;j<ary.Size();j++){
						int[] info1=(int[])ary.ElementAt(j);
						bool hit=false;

		                for(int k=0;k<ary1_.Size();k++){
							int[] info2=(int[])ary1_.ElementAt(k);
		                    if(info1[2]<info2[2]){
		                        ary1_.InsertElementAt(info1,k);
		                        hit=true;
		                        break;
		                    }
		                }
		                if(hit==false){
		                    ary1_.AddElement(info1);
		                }
					}
				}

				// lvalue_ is the stage score scaled by GetScoreBonusPercent. Score 1234 at 15
				// percent gives 18510/100 = 185, with the remainder dropped.
				lvalue_=apdat_.currentStage_.score_*apdat_.GetScoreBonusPercent()/100L;

                listViewH_=VIEW_H-42-28;
                numElements_=ary1_.Size();
                numMaxElements_=numElements_;
                numMaxViewW_=1;
                // Rows step 13+2 = 15 while each box is 13+1 = 14 high, matching space_ 1.
                numMaxViewH_=listViewH_/( 13+2 );
                listBoxHeight_=13+1;
                space_=1;
			}
            
            // Every branch reaches this line, so the result does not tell which type was set up.
            return true;
        }
    }
}
