/*
 * Runs one input frame for the sub-form, branching on type_ so that one form object serves team
 * editing, team purchase, stage shop, pickers, hiring, character creation, clothing and hobby
 * level-up screens. Child forms are opened with Push and kept in dialog_ or friendForm_, and on a
 * later frame their result_ is read back once they are closed. Network lookups run on a JThread
 * that reports through threadState_ (1 busy, 2 done, 3 failed), which the next frames poll. Types
 * with no branch here go to Update6, and after any branch that does not return, soft label 3 pops
 * the form.
 */
using System;
using data;
using java.lang;
using java.util;
using kairo.common.cfg;
using kairo.unity.form;
using kairo.unity.io;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using system;
using system.form;
using system.friend;
using system.friend.ui;
using system.panel;
using game;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Returns true or the result of Push/Pop. It reads select_, select2_, value1_ and dialog_,
		/// which the drawing and cursor code also use, so a change to their meaning must be made in
		/// both places.
		/// </summary>
		private bool Update5()
		{
			// TYPE_EDIT_TEAM1 is an if, not part of the else-if chain below, so on frames where
			// neither of its inputs fires, control goes on to the chain and reaches Update6 in the
			// final else.
			if (this.type_ == TYPE_EDIT_TEAM1)
			{
				if (this.canvas_.CheckKeyPulse(1048576))
				{
					// When the visible dialog is the ticket prompt, the confirm press is spent on
					// opening billing and does not select a team row.
					if (this.dialog_ != null && this.dialog_.dialogId_ == DLGID_TICKET)
					{
						this.dialog_ = null;
						return base.Push(new BillingForm(2));
					}
					TeamBattleData teamBattleData = (TeamBattleData)this.ary1_.ElementAt(this.select_);
					// A team in state 1 is already active and is opened for member editing with
					// its id in value1_. Any other state leads to the screen that unlocks a team.
					if (teamBattleData.state_ == 1)
					{
						return base.Push(new SubForm(TYPE_EDIT_TEAM2)
						{
							value1_ = teamBattleData.id_
						});
					}
					return base.Push(new SubForm(TYPE_ADD_TEAM_BATTLE));
				}
				if (this.apdat_.IsPushSoftLabel(47))
				{
					// The current team name is loaded from save slot strs[1], so the input panel
					// starts with the stored text.
					this.text_ = MyFriend.GetInstance().friSave_.strs[1].Get();
					InputPanel inputPanel = new InputPanel(KairoText.LT("チーム名(全角6文字)"), this.text_, 12, 2, null);
					inputPanel.SetItemName(KairoText.LT("チーム名(全角6文字)").Trim());
					// The callback runs after the panel closes. Null or empty input keeps the
					// previous text_, so cancelling re-checks the old name.
					inputPanel.Show(this.canvas_, delegate(string ret)
					{
						if (ret != null && ret.Length > 0)
						{
							this.text_ = ret;
						}
						if (this.text_.Trim().Length == 0)
						{
							base.Push(MakeDialog(KairoText.LT("空白以外で入力してください")));
						}
						else if (FriendData.IsEffectiveRegistName(this.text_))
						{
							// The name is written to the save slot and persisted in one step. If
							// saving throws, the error dialog is shown and the new value stays in
							// memory without being saved.
							try
							{
								MyFriend.GetInstance().friSave_.strs[1] = new SecureString(this.text_);
								KairoService.GetInstance().Save();
							}
							catch (Exception e)
							{
								if (Config.PRINT)
								{
									Log.Info(e);
								}
								base.Push(MakeDialog(MyFormBase.LT("エラーが発生しました")));
							}
						}
						else
						{
							base.Push(MakeDialog(KairoText.LT("利用できない文字があります")));
						}
					});
					return true;
				}
			}
			// For the unlock screen, select_ 0 is the path that requires another application to be
			// installed and select_ 1 is the subscription path. Both unlock the first free team.
			if (this.type_ == TYPE_ADD_TEAM_BATTLE)
			{
				if (this.canvas_.CheckKeyPulse(1048576))
				{
					if (this.select_ == 0)
					{
						bool flag = AppData.CheckInstallAppli("net.welmelia.android.kairoclub");
						if (flag)
						{
							// The first team that exists, is not active and fails Check(2) is
							// activated. cource_ 1 marks which path unlocked it, and event 136
							// runs once before the loop breaks. If no team qualifies, nothing
							// changes and the form still pops.
							for (int i = 0; i < this.apdat_.teamBattleData_.Length; i++)
							{
								if (this.apdat_.teamBattleData_[i] != null && this.apdat_.teamBattleData_[i].state_ != 1 && !this.apdat_.teamBattleData_[i].Check(2))
								{
									this.apdat_.teamBattleData_[i].ChangeState(1);
									this.apdat_.teamBattleData_[i].cource_ = 1;
									this.apdat_.ExecEvent(136, null, null);
									break;
								}
							}
						}
						else
						{
							Canvas.OpenBrowser("market://details?id=net.welmelia.android.kairoclub");
						}
					}
					else if (this.select_ == 1)
					{
						if (this.apdat_.IsSubscriptionBonus())
						{
							// This repeats the loop above, but cource_ 2 records the subscription
							// path.
							for (int j = 0; j < this.apdat_.teamBattleData_.Length; j++)
							{
								if (this.apdat_.teamBattleData_[j] != null && this.apdat_.teamBattleData_[j].state_ != 1 && !this.apdat_.teamBattleData_[j].Check(2))
								{
									this.apdat_.teamBattleData_[j].ChangeState(1);
									this.apdat_.teamBattleData_[j].cource_ = 2;
									this.apdat_.ExecEvent(136, null, null);
									break;
								}
							}
						}
						else
						{
							// Without the bonus, billing is pushed and this form stays open
							// beneath it, so the user comes back to the same choice.
							BillingForm billingForm = new BillingForm(2);
							return base.Push(billingForm);
						}
					}
					return base.Pop();
				}
			}
			else if (this.type_ == TYPE_ADD_TEAM_PATROL)
			{
				if (this.canvas_.CheckKeyPulse(1048576))
				{
					if (this.select_ == 0)
					{
						bool flag2 = AppData.CheckInstallAppli("net.welmelia.android.kairoclub");
						if (flag2)
						{
							// Patrol teams follow the same rules as battle teams, except there is
							// no Check(2) filter and event 137 is used.
							for (int k = 0; k < this.apdat_.teamPatrolData_.Length; k++)
							{
								if (this.apdat_.teamPatrolData_[k] != null && this.apdat_.teamPatrolData_[k].state_ != 1)
								{
									this.apdat_.teamPatrolData_[k].ChangeState(1);
									this.apdat_.teamPatrolData_[k].cource_ = 1;
									this.apdat_.ExecEvent(137, null, null);
									break;
								}
							}
						}
						else
						{
							Canvas.OpenBrowser("market://details?id=net.welmelia.android.kairoclub");
						}
					}
					else if (this.select_ == 1)
					{
						if (this.apdat_.IsSubscriptionBonus())
						{
							for (int l = 0; l < this.apdat_.teamPatrolData_.Length; l++)
							{
								if (this.apdat_.teamPatrolData_[l] != null && this.apdat_.teamPatrolData_[l].state_ != 1)
								{
									this.apdat_.teamPatrolData_[l].ChangeState(1);
									this.apdat_.teamPatrolData_[l].cource_ = 2;
									this.apdat_.ExecEvent(137, null, null);
									break;
								}
							}
						}
						else
						{
							BillingForm billingForm2 = new BillingForm(2);
							return base.Push(billingForm2);
						}
					}
					return base.Pop();
				}
			}
			else if (this.type_ == TYPE_EDIT_TEAM2 || this.type_ == TYPE_EDIT_TEAM_FRIEND)
			{
				// value1_ is the team index passed in by TYPE_EDIT_TEAM1. editResidents_[value1_]
				// holds the working member list of that team, and index 0 is the leader.
				TeamBattleData teamBattleData2 = this.apdat_.teamBattleData_[this.value1_];
				if (this.dialog_ != null)
				{
					if (this.dialog_.result_ != -1)
					{
						// Result 1 from the cost-over dialog accepts paying the surcharge. value1_
						// was set to the overrun times 15 when the dialog was opened, so it is
						// checked and then deducted from research points before confirming.
						if (this.dialog_.type_ == TYPE_FRIEND_COST_OVER && this.dialog_.result_ == 1)
						{
							if (this.apdat_.GetResearchPoint() < this.dialog_.value1_)
							{
								this.dialog_ = null;
								return base.Push(MakeDialog(MyFormBase.LT("お肉が足りません。")));
							}
							this.apdat_.SubResearchPoint(this.dialog_.value1_);
							this.result_ = 1;
							return base.Pop();
						}
						else
						{
							// human is the member currently in the chosen slot, or null when
							// select_ points at the empty slot after the last member. human2 is
							// the resident picked in the list, found from the id the list
							// returned.
							Human human = null;
							if (this.select_ < this.apdat_.editResidents_[this.value1_].Size())
							{
								human = this.apdat_.editResidents_[this.value1_].ElementAt(this.select_);
							}
							Human human2 = this.apdat_.GetHuman(this.dialog_.result_);
							if (this.type_ == TYPE_EDIT_TEAM2)
							{
								this.dialog_ = null;
								// A friend cannot take slot 0 or be the first member of an empty
								// team, because that member becomes the leader.
								if (human2.friend_ != null && (this.select_ == 0 || this.apdat_.editResidents_[this.value1_].Size() == 0))
								{
									return base.Push(MakeDialog(MyFormBase.LT("フレンドはチームの\nリーダーに設定できません。")));
								}
								if (human2 == this.apdat_.GetOwn())
								{
									return base.Push(MakeDialog(MyFormBase.LT("最初の隊員は\n変更できません。")));
								}
								if (human2.IsPatrol())
								{
									return base.Push(MakeDialog(MyFormBase.LT("パトロール隊員は\n設定できません。")));
								}
								// num and num2 are the indexes of the first team that fails
								// Check(2) and holds human or human2, or -1 when none does. The
								// four cases below depend on them.
								int num = -1;
								if (human != null)
								{
									for (int i = 0; i < this.apdat_.editResidents_.Length; i++)
									{
										TeamBattleData teamBattleData3 = this.apdat_.teamBattleData_[i];
										if (!teamBattleData3.Check(2))
										{
											if (this.apdat_.editResidents_[i].Contains(human))
											{
												num = i;
												break;
											}
										}
									}
								}
								int num2 = -1;
								for (int j = 0; j < this.apdat_.editResidents_.Length; j++)
								{
									TeamBattleData teamBattleData4 = this.apdat_.teamBattleData_[j];
									if (!teamBattleData4.Check(2))
									{
										if (this.apdat_.editResidents_[j].Contains(human2))
										{
											num2 = j;
											break;
										}
									}
								}
								// Empty slot: human2 is first removed from every team that fails
								// Check(2) so that it sits in only one team, then it is appended
								// here.
								if (human == null)
								{
									for (int k = 0; k < this.apdat_.editResidents_.Length; k++)
									{
										TeamBattleData teamBattleData5 = this.apdat_.teamBattleData_[k];
										if (!teamBattleData5.Check(2))
										{
											this.apdat_.editResidents_[k].RemoveElement(human2);
										}
									}
									this.apdat_.editResidents_[this.value1_].AddElement(human2);
									// If human2 was taken from another team and that team has no
									// non-friend member left, the team is emptied. For example, a
									// source team of [human2, friendA] becomes [friendA] and is
									// then cleared.
									if (num2 != -1 && num2 != this.value1_)
									{
										bool flag3 = false;
										for (int l = 0; l < this.apdat_.editResidents_[num2].Size(); l++)
										{
											Human human3 = this.apdat_.editResidents_[num2].ElementAt(l);
											if (human3 != human2 && human3.friend_ == null)
											{
												flag3 = true;
												break;
											}
										}
										if (!flag3)
										{
											this.apdat_.editResidents_[num2].RemoveAllElements();
										}
									}
								}
								else if (num2 == -1)
								{
									this.apdat_.editResidents_[this.value1_].InsertElementAt(human2, this.select_);
									this.apdat_.editResidents_[this.value1_].RemoveElement(human);
								}
								else if (num == num2)
								{
									int num3 = this.apdat_.editResidents_[this.value1_].IndexOf(human);
									if (num3 == 0 && human2.friend_ != null)
									{
										return base.Push(MakeDialog(MyFormBase.LT("フレンドはチームの\nリーダーに設定できません。")));
									}
									// human2 is removed before being inserted so that it is never
									// in the list twice. human is then put back at num3, the index
									// human2 used to hold.
									this.apdat_.editResidents_[this.value1_].RemoveElement(human2);
									this.apdat_.editResidents_[this.value1_].InsertElementAt(human2, this.select_);
									this.apdat_.editResidents_[this.value1_].RemoveElement(human);
									this.apdat_.editResidents_[this.value1_].InsertElementAt(human, num3);
								}
								else
								{
									// The members are in different teams: human2 leaves its team
									// and overwrites slot select_ here, and human is dropped from
									// the team rather than moved to num2.
									this.apdat_.editResidents_[num2].RemoveElement(human2);
									this.apdat_.editResidents_[this.value1_].RemoveElementAt(this.select_);
									this.apdat_.editResidents_[this.value1_].InsertElementAt(human2, this.select_);
									bool flag4 = false;
									// The same rule as the empty-slot case applies: a source team
									// with no non-friend member left is cleared.
									for (int m = 0; m < this.apdat_.editResidents_[num2].Size(); m++)
									{
										Human human3 = this.apdat_.editResidents_[num2].ElementAt(m);
										if (human3 != human2 && human3.friend_ == null)
										{
											flag4 = true;
											break;
										}
									}
									if (!flag4)
									{
										this.apdat_.editResidents_[num2].RemoveAllElements();
									}
								}
							}
							else
							{
								this.dialog_ = null;
								// In friend-team editing, a resident already in this team is
								// ignored, and other teams are never changed.
								if (!this.apdat_.editResidents_[this.value1_].Contains(human2))
								{
									if (this.select_ == 0 && human2.friend_ != null)
									{
										return base.Push(MakeDialog(MyFormBase.LT("フレンドはチームの\nリーダーに設定できません。")));
									}
									if (human == null)
									{
										this.apdat_.editResidents_[this.value1_].AddElement(human2);
									}
									else
									{
										this.apdat_.editResidents_[this.value1_].RemoveElement(human);
										this.apdat_.editResidents_[this.value1_].InsertElementAt(human2, this.select_);
									}
								}
							}
						}
					}
					// The selection is reset whether or not a change was made, so the next confirm
					// press selects a row again instead of repeating an action.
					this.select_ = -1;
					this.dialog_ = null;
				}
				// select_ is the row and select2_ is the action chosen for it: 0 opens the
				// replacement list and 1 removes the member.
				if (this.canvas_.CheckKeyPulse(1048576) && this.select_ != -1)
				{
					if (this.select2_ == 0)
					{
						this.select2_ = -1;
						if (this.type_ == TYPE_EDIT_TEAM2)
						{
							// The leader of team id 0 is fixed, so neither replacing nor removing
							// it is allowed.
							if (this.select_ == 0 && teamBattleData2.id_ == 0)
							{
								return base.Push(MakeDialog(MyFormBase.LT("最初の隊員は\n変更できません。")));
							}
							this.dialog_ = new SubForm(TYPE_EDIT_TEAM_LIST);
						}
						else
						{
							this.dialog_ = new SubForm(TYPE_EDIT_TEAM_LIST_FRIEND);
							// value1_ 1 on the friend list marks a non-leader slot, so the list
							// can offer choices that are not allowed for the leader.
							if (this.select_ > 0)
							{
								this.dialog_.value1_ = 1;
							}
						}
						if (this.select_ < this.apdat_.editResidents_[this.value1_].Size())
						{
							// The list is given the current occupant, if there is one, so it can
							// show what is being replaced.
							this.dialog_.human_ = this.apdat_.editResidents_[this.value1_].ElementAt(this.select_);
						}
						return base.Push(this.dialog_);
					}
					if (this.select2_ == 1)
					{
						if (this.select_ < this.apdat_.editResidents_[this.value1_].Size())
						{
							if (this.select_ == 0 && teamBattleData2.id_ == 0)
							{
								return base.Push(MakeDialog(MyFormBase.LT("最初の隊員は\n変更できません。")));
							}
							// Team 0 must keep at least one member.
							if (this.value1_ == 0 && this.apdat_.editResidents_[this.value1_].Size() == 1)
							{
								return base.Push(MakeDialog(MyFormBase.LT("チームには\n1人必要です。")));
							}
							Human human4 = this.apdat_.editResidents_[this.value1_].ElementAt(this.select_);
							// num4 counts the members other than the one being removed that are
							// not friends. Removing it is refused when that count is 0 and others
							// remain, so a team is never left with only friends.
							int num4 = 0;
							for (int n = 0; n < this.apdat_.editResidents_[this.value1_].Size(); n++)
							{
								Human human3 = this.apdat_.editResidents_[this.value1_].ElementAt(n);
								if (human3 != human4 && human3.friend_ == null)
								{
									num4++;
								}
							}
							if (num4 == 0 && this.apdat_.editResidents_[this.value1_].Size() > 1)
							{
								return base.Push(MakeDialog(MyFormBase.LT("フレンド以外の住民が\nチームに1人必要です。")));
							}
							this.apdat_.editResidents_[this.value1_].RemoveElementAt(this.select_);
							// After removal, a friend must not lead. The first non-friend is moved
							// to index 0, so [friendA, residentB] becomes [residentB, friendA].
							if (this.apdat_.editResidents_[this.value1_].Size() > 0)
							{
								Human human2 = this.apdat_.editResidents_[this.value1_].FirstElement();
								if (human2.friend_ != null)
								{
									Human human5 = null;
									for (int num5 = 0; num5 < this.apdat_.editResidents_[this.value1_].Size(); num5++)
									{
										human2 = this.apdat_.editResidents_[this.value1_].ElementAt(num5);
										if (human2.friend_ == null)
										{
											human5 = human2;
											break;
										}
									}
									if (human5 != null)
									{
										this.apdat_.editResidents_[this.value1_].RemoveElement(human5);
										this.apdat_.editResidents_[this.value1_].InsertElementAt(human5, 0);
									}
								}
							}
						}
						this.select_ = -1;
						this.select2_ = -1;
					}
					else if (this.select_ >= this.apdat_.editResidents_[this.value1_].Size())
					{
						if (this.type_ == TYPE_EDIT_TEAM2)
						{
							this.dialog_ = new SubForm(TYPE_EDIT_TEAM_LIST);
						}
						else
						{
							this.dialog_ = new SubForm(TYPE_EDIT_TEAM_LIST_FRIEND);
							if (this.select_ > 0)
							{
								this.dialog_.value1_ = 1;
							}
						}
						if (this.select_ < this.apdat_.editResidents_[this.value1_].Size())
						{
							this.dialog_.human_ = this.apdat_.editResidents_[this.value1_].ElementAt(this.select_);
						}
						return base.Push(this.dialog_);
					}
				}
				// Soft label 3 first clears a pending row selection. Only when nothing is selected
				// does it cancel the form with result -1.
				if (this.apdat_.IsPushSoftLabel(3))
				{
					if (this.select_ != -1)
					{
						this.select_ = -1;
						this.select2_ = -1;
						return true;
					}
					else
					{
						if (this.type_ == TYPE_EDIT_TEAM_FRIEND)
						{
							this.result_ = -1;
							return base.Pop();
						}
						this.result_ = -1;
						return base.Pop();
					}
				}
				if (this.apdat_.IsPushSoftLabel(1))
				{
					if (this.select_ != -1)
					{
						this.select_ = -1;
						this.select2_ = -1;
					}
					else
					{
						if (this.type_ == TYPE_EDIT_TEAM_FRIEND && teamBattleData2.GetFriendCost() > this.apdat_.GetCostMax(true))
						{
							this.dialog_ = new SubForm(TYPE_FRIEND_COST_OVER);
							this.dialog_.value1_ = this.apdat_.GetFriendCostOver(true) * 15;
							return base.Push(this.dialog_);
						}
						// A friend team must have exactly 5 members, which is the leader plus four
						// picked friends.
						if (this.type_ == TYPE_EDIT_TEAM_FRIEND && this.apdat_.editResidents_[this.value1_].Size() != 5)
						{
							return base.Push(MakeDialog(MyFormBase.LT("フレンドを４人\n選択してください。")));
						}
						this.result_ = 1;
						return base.Pop();
					}
				}
			}
			else if (this.type_ == TYPE_EDIT_TEAM_LIST || this.type_ == TYPE_EDIT_TEAM_LIST_FRIEND)
			{
				if (this.canvas_.CheckKeyPulse(1048576))
				{
					// The picker returns the chosen resident's id_. The editing form looks it up
					// again with GetHuman.
					Human human6 = (Human)this.ary1_.ElementAt(this.select_);
					this.result_ = human6.id_;
					return base.Pop();
				}
				if (this.apdat_.IsPushSoftLabel(23))
				{
					// Soft label 23 cycles page_ through 0, 1, 2 and back to 0.
					this.page_ = (this.page_ + 1) % 3;
				}
			}
			else if (this.type_ == TYPE_STAGE_SHOP)
			{
				// num6 counts the selected shop entries (flag set in qlist1_[1], whose indexes
				// match ary1_) that have type_ 1. It becomes result_ when the shop is closed with
				// select_ 100.
				int num6 = 0;
				for (int num7 = 0; num7 < this.ary1_.Size(); num7++)
				{
					if (this.qlist1_[1][num7] != 0)
					{
						StageShopData stageShopData = (StageShopData)this.ary1_.ElementAt(num7);
						if (stageShopData.type_ == 1)
						{
							num6++;
						}
					}
				}
				if (this.canvas_.CheckKeyPulse(1048576))
				{
					if (this.select_ == 100)
					{
						this.result_ = num6;
						return base.Pop();
					}
					if (this.select_ == DLGID_TICKET)
					{
						SubForm subForm = new SubForm(TYPE_EDIT_TEAM1);
						return base.Push(subForm);
					}
					// An unselected entry is bought only if friend points cover its cost. The
					// deduction is made with the flag true, so it can be undone by
					// RollbackFriendPoint.
					if (this.qlist1_[1][this.select_] == 0)
					{
						StageShopData stageShopData2 = (StageShopData)this.ary1_.ElementAt(this.select_);
						if (this.apdat_.GetFriendPoint() < stageShopData2.cost_)
						{
							return base.Push(MakeDialog(MyFormBase.LT("ﾌﾚﾝﾄﾞﾎﾟｲﾝﾄが\n足りません")));
						}
						this.qlist1_[1][this.select_] = 1;
						this.apdat_.SubFriendPoint(stageShopData2.cost_, true);
					}
					else
					{
						// To deselect, all pending deductions are rolled back and the cost of each
						// entry still selected is charged again. For example, with A (10) and B
						// (20) selected, dropping A leaves a charge of 20.
						this.qlist1_[1][this.select_] = 0;
						this.apdat_.RollbackFriendPoint();
						for (int num9 = 0; num9 < this.ary1_.Size(); num9++)
						{
							if (this.qlist1_[1][num9] != 0)
							{
								StageShopData stageShopData3 = (StageShopData)this.ary1_.ElementAt(num9);
								this.apdat_.SubFriendPoint(stageShopData3.cost_, true);
							}
						}
					}
				}
				// Cancelling clears every flag, returns a count of 0 and rolls back all pending
				// point deductions.
				if (this.apdat_.IsPushSoftLabel(3))
				{
					for (int num10 = 0; num10 < this.qlist1_[1].Length; num10++)
					{
						this.qlist1_[1][num10] = 0;
					}
					num6 = 0;
					this.result_ = num6;
					this.apdat_.RollbackFriendPoint();
					return base.Pop();
				}
			}
			else if (this.type_ == TYPE_KOSEI_LIST)
			{
				// Event 102 runs the first time the list is opened, and that frame ignores input.
				if (!this.apdat_.CheckAlreadyEvent(102))
				{
					this.apdat_.ExecEvent(102, null, null);
					return true;
				}
				// The modulo keeps the counter in 0 to int.MaxValue-1, so it wraps to 0 instead of
				// overflowing.
				this.frame_ = (this.frame_ + 1) % int.MaxValue;
				if (this.canvas_.CheckKeyPulse(1048576))
				{
					this.result_ = ((KoseiData)this.ary1_.ElementAt(this.select_)).id_;
					return base.Pop();
				}
			}
			else if (this.type_ == TYPE_SYUMI_LIST)
			{
				if (!this.apdat_.CheckAlreadyEvent(103))
				{
					this.apdat_.ExecEvent(103, null, null);
					return true;
				}
				if (this.canvas_.CheckKeyPulse(1048576))
				{
					SyumiData syumiData = (SyumiData)this.ary1_.ElementAt(this.select_);
					this.result_ = syumiData.id_;
					return base.Pop();
				}
			}
			else if (this.type_ == TYPE_EMPLOY_MENU)
			{
				// While the friend lookup thread is running, the menu does nothing.
				if (this.threadState_ == 1)
				{
					return true;
				}
				if (this.threadState_ == 2)
				{
					// Lookup finished: the soft labels are restored, and the first friend returned
					// is added to the friend list if missing and shown in a single-entry hire
					// form.
					this.threadState_ = 0;
					base.SetSoftLabel(AppData.softLabels_[configData_[this.type_][0]], AppData.softLabels_[configData_[this.type_][1]], null, null);
					if (this.ary1_ == null || this.ary1_.Size() == 0)
					{
						return base.Push(MakeDialog(MyFormBase.LT("指定したIDのフレンドが\n見つかりませんでした。")));
					}
					Friend friend = (Friend)this.ary1_.FirstElement();
					if (!MyFriend.GetInstance().friends_.Contains(friend))
					{
						MyFriend.GetInstance().friends_.AddElement(friend);
					}
					Human human7 = friend.GetHuman();
					Vector vector = new Vector();
					vector.AddElement(human7);
					this.dialog_ = new SubForm(TYPE_EMPLOY);
					this.dialog_.ary1_ = vector;
					this.dialog_.page_ = 0;
					this.dialog_.human_ = human7;
					this.dialog_.mapchip_ = this.mapchip_;
					this.dialog_.value2_ = this.value2_;
					return base.Push(this.dialog_);
				}
				else if (this.threadState_ == 3)
				{
					// Lookup failed: the thread has already pushed an error dialog, so the state
					// is reset and the menu pops.
					this.threadState_ = 0;
					this.page_ = 0;
					return base.Pop();
				}
				else
				{
					if (this.dialog_ != null)
					{
						// A closed hire dialog of these types with a result ends the menu with
						// that result. Type 14 also charges 25 friend points at this point, after
						// the choice is made.
						if (this.dialog_.type_ == 35 || this.dialog_.type_ == 14 || this.dialog_.type_ == 116)
						{
							if (this.dialog_.result_ != -1)
							{
								if (this.dialog_.type_ == 14)
								{
									this.apdat_.SubFriendPoint(25);
								}
								this.result_ = this.dialog_.result_;
								return base.Pop();
							}
							this.dialog_ = null;
						}
						else if (this.dialog_.type_ == TYPE_CHARA_MAKE)
						{
							if (this.dialog_.result_ != -1)
							{
								this.result_ = this.dialog_.result_;
								return base.Pop();
							}
							this.dialog_ = null;
						}
						else if (this.dialog_.type_ == 0)
						{
							if (this.select_ == 2)
							{
								this.dialog_ = new SubForm(TYPE_HIKKOSHI_RESIDENT_LIST);
								this.dialog_.mapchip_ = this.mapchip_;
								return base.Push(this.dialog_);
							}
							if (this.select_ == 3)
							{
								this.dialog_ = null;
								// The 25-point cost is checked again here because points may have
								// changed while the event dialog was open.
								if (this.apdat_.GetFriendPoint() < 25)
								{
									return base.Push(MakeDialog(MyFormBase.LT("ﾌﾚﾝﾄﾞﾎﾟｲﾝﾄが足りません。")));
								}
								this.canvas_.UpdateSoftLabel();
								this.text_ = string.Empty;
								new InputPanel(KairoText.LT("フレンドのID"), this.text_, 9, 0, KairoText.LT("フレンドのID ").Trim()).Show(this.canvas_, delegate(string ret)
								{
									try
									{
										// The player's own ID is rejected. An ID whose friend is
										// already known and whose human has type_ 0 is reported as
										// already enlisted, and no request is made.
										if (ret != null && ret.Equals(MyFriend.GetInstance().GetFriendID()))
										{
											base.Push(MakeDialog(MyFormBase.LT("あなたのﾌﾚﾝﾄﾞIDです。")));
										}
										else
										{
											if (ret != null && ret.Length > 0)
											{
												this.text_ = ret;
											}
											if (this.text_ != null && this.text_.Trim().Length > 0)
											{
												Friend friend2 = MyFriend.GetInstance().GetFriend(this.text_);
												if (friend2 != null)
												{
													Human human8 = friend2.GetHuman();
													if (human8 != null && human8.type_ == 0)
													{
														base.Push(MakeDialog(MyFormBase.LT("既に入隊しています。")));
														return;
													}
												}
												// ary1_ is cleared before the thread starts. The
												// thread writes ary1_ before setting threadState_ to
												// 2, so the main loop only reads it once it is
												// filled in.
												this.ary1_ = null;
												this.th_ = new JThread(delegate
												{
													try
													{
														Vector<string> vector2 = new Vector<string>();
														vector2.AddElement(this.text_);
														this.ary1_ = (Vector)MyFriend.GetInstance().CgiGetFriendDataList(vector2, false);
														this.threadState_ = 2;
													}
													catch (Exception e2)
													{
														if (Config.PRINT)
														{
															Log.Info(e2);
														}
														this.threadState_ = 3;
														base.Pop();
														base.Push(MakeErrorDialog(Http.PopErrorText(), null));
													}
													finally
													{
														this.th_ = null;
													}
												});
												// threadState_ is set to 1 before Start so that the
												// next frame already waits. The finally block
												// restores the soft labels and redraws whatever the
												// callback did.
												this.threadState_ = 1;
												this.th_.Start();
											}
										}
									}
									catch (Exception ex)
									{
										throw ex;
									}
									finally
									{
										base.SetSoftLabel(AppData.softLabels_[configData_[this.type_][0]], AppData.softLabels_[configData_[this.type_][1]], null, null);
										this.formMan_.DrawAllForms();
									}
								});
								return true;
							}
						}
						this.dialog_ = null;
					}
					if (this.canvas_.CheckKeyPulse(1048576))
					{
						if (this.select_ == 0)
						{
							if (global::data.ItemData.GetItemData(16777216).GetStock() <= 0)
							{
								this.apdat_.ExecEvent(140, null, null);
								return true;
							}
							this.dialog_ = new SubForm(TYPE_CHARA_MAKE);
							this.dialog_.mapchip_ = this.mapchip_;
							return base.Push(this.dialog_);
						}
						else if (this.select_ == 1)
						{
							if (this.apdat_.GetVisitFriendCustomerList(-1).Size() <= 0)
							{
								this.apdat_.ExecEvent(141, null, null);
								return true;
							}
							this.dialog_ = new SubForm(TYPE_EMPLOY_FRIND_LIST);
							this.dialog_.mapchip_ = this.mapchip_;
							return base.Push(this.dialog_);
						}
						else if (this.select_ == 2)
						{
							// The event's dialog is kept in dialog_, so the type-0 branch above
							// can continue once it closes.
							this.dialog_ = this.apdat_.ExecEvent(142, null, null);
						}
						else if (this.select_ == 3)
						{
							if (this.apdat_.GetFriendPoint() < 25)
							{
								return base.Push(MakeDialog(MyFormBase.LT("ﾌﾚﾝﾄﾞﾎﾟｲﾝﾄが足りません。")));
							}
							this.dialog_ = this.apdat_.ExecEvent(143, null, null);
						}
						else if (this.select_ == 4000)
						{
							SubForm subForm2 = new SubForm(TYPE_ITEM_SHOP);
							subForm2.page_ = 1;
							return base.Push(subForm2);
						}
					}
				}
			}
			else if (this.type_ == TYPE_CHARA_MAKE || this.type_ == TYPE_NEW_GAME)
			{
				if (this.threadState_ == 1)
				{
					return true;
				}
				// After NewGameFinish the server refresh runs on a thread. On success a FriendForm
				// is opened on the next frame.
				if (this.threadState_ == 2)
				{
					this.threadState_ = 0;
					this.friendForm_ = new FriendForm(16);
					return base.Push(this.friendForm_);
				}
				else if (this.threadState_ == 3)
				{
					this.threadState_ = 0;
				}
				bool flag5 = false;
				if (this.friendForm_ != null)
				{
					// Once the friend form returns any result, this form closes. Otherwise the
					// friend form is opened again, so the player cannot get past this step.
					if (this.friendForm_.result_ != -1)
					{
						return base.Pop();
					}
					this.friendForm_ = new FriendForm(16);
					return base.Push(this.friendForm_);
				}
				else
				{
					if (this.dialog_ != null)
					{
						if (this.dialog_.type_ == 66 && this.dialog_.result_ != -1)
						{
							this.human_.kosei_ = this.dialog_.result_;
							this.human2_.kosei_ = this.dialog_.result_;
							this.value1_ = this.dialog_.result_;
						}
						if (this.dialog_.type_ == 67 && this.dialog_.result_ != -1)
						{
							this.human_.syumi_ = this.dialog_.result_;
							this.human2_.syumi_ = this.dialog_.result_;
							this.value2_ = this.dialog_.result_;
						}
						if (this.dialog_.type_ == 46)
						{
							// A closing type-46 dialog finishes the new-game setup and starts the
							// server refresh polled above.
							this.apdat_.NewGameFinish();
							this.th_ = new JThread(delegate
							{
								try
								{
									this.apdat_.RefreshServerInfo();
									this.threadState_ = 2;
								}
								catch (Exception e2)
								{
									if (Config.PRINT)
									{
										Log.Info(e2);
									}
									this.threadState_ = 3;
									base.Push(MakeErrorDialog(Http.PopErrorText(), null));
								}
								finally
								{
									this.th_ = null;
								}
							});
							this.threadState_ = 1;
							this.th_.Start();
						}
						this.dialog_ = null;
					}
					if (this.canvas_.CheckKeyPulse(1048576))
					{
						if (this.select_ == 100)
						{
							this.canvas_.UpdateSoftLabel();
							InputPanel inputPanel2 = new InputPanel(KairoText.LT("名前(全角6文字)"), this.text_, 12, 2, null);
							inputPanel2.SetItemName(KairoText.LT("名前(全角6文字)").Trim());
							// The name goes to both candidates only if it is non-blank and passes
							// IsEffectiveRegistName. Otherwise a message is shown and the name is
							// unchanged.
							inputPanel2.Show(this.canvas_, delegate(string ret)
							{
								try
								{
									if (ret != null && ret.Length > 0)
									{
										this.text_ = ret;
									}
									if (this.text_.Trim().Length == 0)
									{
										base.Push(MakeDialog(KairoText.LT("空白以外で入力してください")));
									}
									else if (FriendData.IsEffectiveRegistName(this.text_))
									{
										this.human_.name_ = this.text_;
										this.human2_.name_ = this.text_;
									}
									else
									{
										base.Push(MakeDialog(KairoText.LT("利用できない文字があります")));
									}
								}
								catch (Exception ex)
								{
									throw ex;
								}
								finally
								{
									int i = configData_[this.type_][0];
									int i2 = configData_[this.type_][1];
									base.SetSoftLabel(AppData.softLabels_[i], AppData.softLabels_[i2], null, null);
								}
							});
							return true;
						}
						// Rows 201 and 202 select human_ or human2_ through select2_. In resident
						// creation, a name still equal to the other candidate's default is
						// replaced with this candidate's default, so text_ follows the switch.
						if (this.select_ == 201)
						{
							this.select2_ = 0;
							if (this.type_ == TYPE_CHARA_MAKE && this.text_.CompareTo(this.text3_) == 0)
							{
								this.text_ = this.text2_;
							}
						}
						else if (this.select_ == 202)
						{
							this.select2_ = 1;
							if (this.type_ == TYPE_CHARA_MAKE && this.text_.CompareTo(this.text2_) == 0)
							{
								this.text_ = this.text3_;
							}
						}
						else
						{
							if (this.select_ == DLGID_TICKET_PATROL)
							{
								this.dialog_ = new SubForm(TYPE_KOSEI_LIST);
								return base.Push(this.dialog_);
							}
							if (this.select_ == 400)
							{
								this.dialog_ = new SubForm(TYPE_SYUMI_LIST);
								if (this.type_ == TYPE_NEW_GAME)
								{
									this.dialog_.value1_ = 1;
								}
								return base.Push(this.dialog_);
							}
							if (this.select_ == 500)
							{
								this.value3_ = (this.value3_ + 1) % 6;
								if (this.value3_ == 0)
								{
									this.value3_ = 1;
								}
								if (this.value3_ == 5)
								{
									this.value3_ = 1;
								}
							}
							else if (this.select_ == 600)
							{
								this.dialog_ = new SubForm(TYPE_CLOTH_LIST);
								this.dialog_.human_ = ((this.select2_ == 0) ? this.human_ : this.human2_);
								if (this.type_ == TYPE_NEW_GAME)
								{
									this.dialog_.value1_ = 1;
								}
								return base.Push(this.dialog_);
							}
							else if (this.select_ == 700)
							{
								// Creation needs a name and a chosen trait and hobby. -1 means
								// nothing has been chosen yet.
								if (StringEx.Length(this.text_) == 0)
								{
									return base.Push(MakeDialog(MyFormBase.LT("名前を入力してください")));
								}
								if (this.value1_ == -1)
								{
									return base.Push(MakeDialog(MyFormBase.LT("個性を選択してください")));
								}
								if (this.value2_ == -1)
								{
									return base.Push(MakeDialog(MyFormBase.LT("趣味を選択してください")));
								}
								flag5 = true;
							}
						}
					}
					if (flag5)
					{
						// The candidate chosen through select2_ is the one created.
						Human human9 = (this.select2_ == 0) ? this.human_ : this.human2_;
						if (this.type_ == TYPE_CHARA_MAKE)
						{
							// The new resident is linked to the building both ways (SetResident
							// and home_.resident_), placed on its map, given full battle HP and
							// shown at the building's tile.
							Building building = this.mapchip_.GetBuilding();
							building.SetResident(human9);
							human9.map_ = building.map_;
							this.apdat_.humans_.AddElement(human9);
							human9.home_ = building;
							human9.home_.resident_ = human9;
							human9.hp_ = human9.GetBattleHp(true);
							human9.Appear(human9.home_.xi_, human9.home_.yi_);
							this.apdat_.frmGame_.StartCatch(human9);
							int num11 = 0;
							// Only the first team is considered. The resident joins it if that
							// team is active and has fewer than 5 members, and every path ends the
							// loop after this single check.
							while (num11 < this.apdat_.editResidents_.Length)
							{
								if (this.apdat_.teamBattleData_[num11].state_ != 1)
								{
									break;
								}
								Vector<Human> vector2 = this.apdat_.editResidents_[num11];
								if (vector2.Size() >= 5)
								{
									break;
								}
								vector2.AddElement(human9);
								break;
							}
							human9.name_ = this.text_;
							string text = global::kairo.unity.util.StringUtil.Replace(MyFormBase.LT("<0>さんが入隊しました!"), human9.GetName());
							human9.map_.AddMapHistory(text, human9);
							this.result_ = 1;
							// This form is popped before the new-hero screen is pushed, so closing
							// that screen does not come back to the creation form.
							base.Pop();
							global::data.ItemData.GetItemData(16777216).SubStock(1);
							SubForm subForm3 = new SubForm(TYPE_NEW_HERO);
							subForm3.human_ = human9;
							base.Push(subForm3);
							if (!this.apdat_.CheckAlreadyEvent(12))
							{
								this.apdat_.ExecEvent(12, null, null);
								return true;
							}
						}
						else if (this.type_ == TYPE_NEW_GAME)
						{
							// All new-game choices (sex slot, trait, hobby, value3_ and the three
							// clothing ids) are stored in friSave_ ints 6 to 12 and saved
							// together. If any step throws, an error dialog is shown and the form
							// stays open so the player can try again.
							try
							{
								KairoService.GetInstance().NewGame(false);
								MyFriend.GetInstance().SetFriendName(this.text_);
								MyFriend.GetInstance().friSave_.ints[6] = new SecureInt(this.select2_);
								MyFriend.GetInstance().friSave_.ints[7] = new SecureInt(this.value1_);
								MyFriend.GetInstance().friSave_.ints[8] = new SecureInt(this.value2_);
								MyFriend.GetInstance().friSave_.ints[9] = new SecureInt(this.value3_);
								MyFriend.GetInstance().friSave_.ints[10] = new SecureInt(human9.clothHair_);
								MyFriend.GetInstance().friSave_.ints[11] = new SecureInt(human9.clothBody_);
								MyFriend.GetInstance().friSave_.ints[12] = new SecureInt(human9.clothFoot_);
								KairoService.GetInstance().Save();
							}
							catch (Exception ex2)
							{
								if (Config.PRINT)
								{
									Log.Info(ex2);
								}
								return base.Push(MakeDialog(MyFormBase.LT("エラーが発生しました")));
							}
							// The starting equipment comes from INIT_HENSHIN at the value3_ chosen
							// on row 500.
							global::data.EquipData equipData = this.apdat_.equipData_[global::data.EquipData.INIT_HENSHIN[this.value3_]];
							Equip equip = new Equip(equipData);
							this.dialog_ = new SubForm(TYPE_GET_SOUBI);
							this.dialog_.equip_ = equip;
							this.dialog_.value1_ = 2;
							return base.Push(this.dialog_);
						}
					}
				}
			}
			else if (this.type_ == TYPE_CLOTH_LIST)
			{
				if (this.dialog_ != null)
				{
					if (this.dialog_.dialogId_ == DLGID_TICKET)
					{
						this.dialog_ = null;
						return base.Push(new BillingForm(2));
					}
					this.dialog_ = null;
				}
				int num12 = 6;
				int num13 = 2;
				// There are 12 items per page (6 × 2), rounded up. For example, 25 items give
				// 25/12 = 2 with remainder 1, so 3 pages. Scrolling wraps, so page 0 minus one is
				// (0 - 1 + 3) % 3 = 2.
				int num14 = this.ary1_.Size() / (num12 * num13);
				if (this.ary1_.Size() % (num12 * num13) != 0)
				{
					num14++;
				}
				if (this.canvas_.CheckKeyRepeat(65536))
				{
					this.scrollValue_ = (this.scrollValue_ - 1 + num14) % num14;
					// Changing page cancels any pending purchase selection.
					this.select2_ = -1;
				}
				else if (this.canvas_.CheckKeyRepeat(262144))
				{
					this.scrollValue_ = (this.scrollValue_ + 1 + num14) % num14;
					this.select2_ = -1;
				}
				if (this.canvas_.CheckKeyPulse(1048576))
				{
					ClothData clothData = (ClothData)this.ary1_.ElementAt(this.select_);
					// An owned item (state_ 1) is worn at once in the slot for page_: 0 hair, 1
					// body, 2 feet.
					if (clothData.state_ == 1)
					{
						this.select2_ = -1;
						if (this.page_ == 0)
						{
							this.human_.clothHair_ = clothData.id_;
						}
						else if (this.page_ == 1)
						{
							this.human_.clothBody_ = clothData.id_;
						}
						else if (this.page_ == 2)
						{
							this.human_.clothFoot_ = clothData.id_;
						}
					}
					else if (this.select2_ != this.select_)
					{
						this.select2_ = this.select_;
					}
					else
					{
						if (this.apdat_.GetMedal() < 5)
						{
							// With fewer than 5 medals, the event dialog is tagged DLGID_TICKET,
							// so the next frame sends the player to billing.
							this.dialog_ = this.apdat_.ExecEvent(96, null, null);
							this.dialog_.dialogId_ = DLGID_TICKET;
							return base.Push(this.dialog_);
						}
						this.apdat_.SubMedal(5);
						this.select2_ = -1;
						clothData.ChangeState(1);
						clothData.buy_ = true;
						this.apdat_.PlaySe(42);
						if (this.page_ == 0)
						{
							this.human_.clothHair_ = clothData.id_;
						}
						else if (this.page_ == 1)
						{
							this.human_.clothBody_ = clothData.id_;
						}
						else if (this.page_ == 2)
						{
							this.human_.clothFoot_ = clothData.id_;
						}
					}
				}
			}
			else if (this.type_ == TYPE_SYUMI_LEVEL_UP)
			{
				this.frame_ = (this.frame_ + 1) % int.MaxValue;
				this.apdat_.resCom_.seb[8].Frame();
				// frame_ is 20 only once per wrap, so the hobby level goes up exactly once while
				// the animation plays.
				if (this.frame_ == 20)
				{
					this.apdat_.syumiData_[this.value1_].Levelup();
				}
				if (this.canvas_.CheckKeyPulse(1048576))
				{
					return base.Pop();
				}
			}
			else
			{
				this.Update6();
			}
			// This is the shared back action for branches that did not return earlier.
			if (this.apdat_.IsPushSoftLabel(3))
			{
				return base.Pop();
			}
			return true;
		}
	}
}
