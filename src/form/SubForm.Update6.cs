/*
 * Runs one frame of logic for a single SubForm screen and picks the behaviour by type_, for
 * screens such as patrols, suit upgrades, login roulettes, time capsules, friend joining,
 * achievements and stage-clear rewards. Each branch reads keys from canvas_ or soft labels from
 * apdat_, advances its frame counters, changes game data held in apdat_, and then returns the
 * result of Push or Pop or true. A child form kept in dialog_ is checked on a later frame, after
 * the form is active again, and that is how results such as result_ travel back to the parent.
 * Many branches run a one-time event first and return, so the rest of that branch starts on the
 * next frame. Any branch that falls through ends at a shared check that closes the form on soft
 * label 3.
 */
using System;
using System.Linq;
using java.lang;
using java.util;
using kairo.common.cfg;
using kairo.unity;
using kairo.unity.form;
using kairo.unity.graph;
using kairo.unity.io;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using system;
using system.coin;
using system.coin.ui;
using system.form;
using system.friend;
using game;
using data;

namespace form
{
    public partial class SubForm : MyFormBase
    {
        /// <summary>
        /// Returns the value of the Push or Pop that ends a branch, or true when the frame ends
        /// with no screen change. Fields such as value1_, value2_, value3_, page_, step_, select_
        /// and the frame counters mean something different in each type_ branch. The parent usually
        /// sets them before pushing, so a new caller must fill the same fields the branch reads.
        /// </summary>
        private bool Update6()
        {
            if (type_ == TYPE_PATROL1)
            {
                // Event 43 runs once. Returning right after starting it skips input on that frame,
                // so the menu only responds after the event has been recorded as seen.
                if (!apdat_.CheckAlreadyEvent(43))
                {
                    apdat_.ExecEvent(43, null, null);
                    return true;
                }
                // Adding one and taking the remainder by int.MaxValue keeps a non-negative frame_
                // in 0..int.MaxValue-1. At int.MaxValue-1 the next value is 0, so the counter
                // never overflows. The same pattern is used by every counter below that is written
                // this way.
                frame_ = ((frame_ + 1) % int.MaxValue);
                // select_ packs two numbers: the hundreds give the index of the patrol team in
                // ary1_, and the remainder gives the menu row. For example, select_ 203 means team
                // index 2 and menu row 3.
                int menu = select_ % 100;
                TeamPatrolData teamPatrolData = (TeamPatrolData)ary1_.ElementAt(select_ / 100);
                // dialog_ holds the child form this branch pushed earlier. Its result is read here
                // on the first frame after that child closes, and the field is then cleared so the
                // result is not handled twice.
                if (dialog_ != null)
                {
                    int dialogId = dialog_.dialogId_;
                    // DLGID_TICKET tags the event-96 dialog shown when the player lacks medals.
                    // Closing it sends the player straight to BillingForm(2).
                    if (dialogId == DLGID_TICKET)
                    {
                        dialog_ = null;
                        return Push(new BillingForm(2));
                    }
                    if (dialogId == DLGID_TICKET_PATROL)
                    {
                        // result_ 0 is the first button of the yes/no dialog. Medals are taken
                        // first, then the counter in save_.ints[56] grows by one (clamped at
                        // int.MaxValue), the access counter is reported, and the finish screen is
                        // pushed with the team id in value1_.
                        if (dialog_.result_ == 0)
                        {
                            dialog_ = null;
                            apdat_.SubMedal(teamPatrolData.GetTansyukuTicket());
                            apdat_.save_.ints[56] = AppData.ClampMax(apdat_.save_.ints[56] + 1, int.MaxValue);
                            KairoService.GetInstance().AccessCounter(0, "patrol", 1, true);
                            SubForm subForm = new SubForm(TYPE_PATROL_FINISH);
                            subForm.value1_ = teamPatrolData.id_;
                            return Push(subForm);
                        }
                    }
                    else if (dialog_.type_ == TYPE_PATROL_STAGE_LIST)
                    {
                        // The stage list sets result_ to a stage group id, and -1 means nothing
                        // was chosen. A chosen id opens the confirm screen with the team id, the
                        // stage group id and that group's patrol seconds in lvalue_.
                        if (dialog_.result_ != -1)
                        {
                            StageGroupData stageGroupData = apdat_.stageGroupData_[dialog_.result_];
                            // The confirm form is kept in dialog_, so when it closes the check
                            // below finds a form whose type_ is neither the stage list nor a
                            // tagged dialog.
                            dialog_ = new SubForm(TYPE_PATROL_CONFIRM);
                            dialog_.value1_ = teamPatrolData.id_;
                            dialog_.value2_ = stageGroupData.id_;
                            dialog_.lvalue_ = stageGroupData.GetPatrolSecond();
                            return Push(dialog_);
                        }
                    }
                    else if (dialog_.result_ == 0)
                    {
                        // Of the children this branch keeps in dialog_, the one left for this test
                        // is the interrupt dialog from menu row 4. Its first button (result_ 0)
                        // ends that team's patrol through Finish.
                        apdat_.teamPatrolData_[teamPatrolData.id_].Finish();
                    }
                    dialog_ = null;
                }
                // Menu actions fire on a pulse of key code 1048576. Rows 0 to 4 match the menu
                // value worked out from select_.
                if (canvas_.CheckKeyPulse(1048576))
                {
                    if (menu == 0)
                    {
                        // The stage list is kept in dialog_ so its result_ can be read back by the
                        // stage-list case above.
                        dialog_ = new SubForm(TYPE_PATROL_STAGE_LIST);
                        return Push(dialog_);
                    }
                    if (menu == 1)
                    {
                        SubForm subForm = new SubForm(TYPE_PATROL_RESIDENT_LIST);
                        subForm.value1_ = teamPatrolData.id_;
                        return Push(subForm);
                    }
                    if (menu == 2)
                    {
                        // Shortening costs GetTansyukuTicket medals. With too few medals, the
                        // event-96 dialog is tagged DLGID_TICKET and leads to billing. Otherwise a
                        // yes/no prompt is built whose <0> placeholder is filled with that cost.
                        if (apdat_.GetMedal() < teamPatrolData.GetTansyukuTicket())
                        {
                            dialog_ = apdat_.ExecEvent(96, null, null);
                            dialog_.dialogId_ = DLGID_TICKET;
                            return Push(dialog_);
                        }
                        string message = StringUtil.Replace(LT("ｺｲﾝを<0>枚使って\n短縮しますか？"), JString.ValueOf(teamPatrolData.GetTansyukuTicket()));
                        dialog_ = MakeDialog(message, BUTTONSTR_HAI_IIE);
                        dialog_.dialogId_ = DLGID_TICKET_PATROL;
                        return Push(dialog_);
                    }
                    if (menu == 3)
                    {
                        // The add-team form is pushed without being kept in dialog_, so nothing
                        // from it is read when it closes.
                        return Push(new SubForm(TYPE_ADD_TEAM_PATROL));
                    }
                    if (menu == 4)
                    {
                        // This dialog has no dialogId_ set here, and that is how the final result_
                        // 0 check above recognises it.
                        dialog_ = MakeDialog(LT("パトロールを中断しますか？"), BUTTONSTR_HAI_IIE);
                        return Push(dialog_);
                    }
                }
            }
            else if (type_ == TYPE_PATROL_STAGE_LIST)
            {
                // Event 44 runs once before the stage list takes any input, in the same way as the
                // patrol menu does.
                if (!apdat_.CheckAlreadyEvent(44))
                {
                    apdat_.ExecEvent(44, null, null);
                    return true;
                }
                if (canvas_.CheckKeyPulse(1048576))
                {
                    // result_ is set to the chosen group's id, not the list row. Both parents use
                    // it as an index into apdat_.stageGroupData_.
                    StageGroupData stageGroupData = (StageGroupData)ary1_.ElementAt(select_);
                    result_ = stageGroupData.id_;
                    return Pop();
                }
            }
            else if (type_ == TYPE_PATROL_CONFIRM)
            {
                // Returning from a second stage-list pick replaces the stage group in value2_.
                // Cancelling (-1) keeps the earlier choice. dialog_ is cleared in both cases.
                if (dialog_ != null)
                {
                    if (dialog_.type_ == TYPE_PATROL_STAGE_LIST && dialog_.result_ != -1)
                    {
                        StageGroupData stageGroupData = apdat_.stageGroupData_[dialog_.result_];
                        value2_ = stageGroupData.id_;
                    }
                    dialog_ = null;
                }
                if (canvas_.CheckKeyPulse(1048576))
                {
                    // Row 0 picks the stage group again, row 1 edits the members, and row 2 starts
                    // the patrol. The member list receives both the team id and the stage group
                    // id.
                    if (select_ == 0)
                    {
                        dialog_ = new SubForm(TYPE_PATROL_STAGE_LIST);
                        return Push(dialog_);
                    }
                    if (select_ == 1)
                    {
                        SubForm subForm = new SubForm(TYPE_PATROL_RESIDENT_LIST);
                        subForm.value1_ = value1_;
                        subForm.value2_ = value2_;
                        return Push(subForm);
                    }
                    if (select_ == 2)
                    {
                        TeamPatrolData teamPatrolData = apdat_.teamPatrolData_[value1_];
                        StageGroupData stageGroupData = apdat_.stageGroupData_[value2_];
                        // The friend-cost limit is checked before anything changes. A team over
                        // GetCostMax stays untouched and only a message is pushed.
                        if (teamPatrolData.GetFriendCost() > apdat_.GetCostMax())
                        {
                            return Push(MakeDialog(LT("フレンドコストが\nオーバーしています。")));
                        }
                        // Every member has its queue, script and visit cleared and is moved to
                        // state 1 before the empty-team check. With no members the loop does
                        // nothing, and the check below then asks the player to pick members.
                        for (int i = 0; i < teamPatrolData.humans_.Size(); i++)
                        {
                            Human human = teamPatrolData.humans_.ElementAt(i);
                            human.ClearQueue();
                            human.ClearScript();
                            human.ClearVisit();
                            human.ChangeState(1);
                        }
                        if (teamPatrolData.humans_.Size() == 0)
                        {
                            return Push(MakeDialog(LT("隊員を選択してください。")));
                        }
                        // The patrol starts with the chosen stage group and the confirm screen
                        // closes. The patrol menu then sees it in dialog_ on its next frame.
                        teamPatrolData.Start(stageGroupData);
                        return Pop();
                    }
                }
            }
            else if (type_ == TYPE_PATROL_RESIDENT_LIST)
            {
                // Event 45 runs once. frame_ counts frames for this list after that point.
                if (!apdat_.CheckAlreadyEvent(45))
                {
                    apdat_.ExecEvent(45, null, null);
                    return true;
                }
                frame_ = ((frame_ + 1) % int.MaxValue);
                if (canvas_.CheckKeyPulse(1048576))
                {
                    // Pressing on a resident switches their membership. A member is removed with
                    // no other checks, while adding is limited by team size and by the resident's
                    // other jobs.
                    TeamPatrolData teamPatrolData = apdat_.teamPatrolData_[value1_];
                    Human human = (Human)ary1_.ElementAt(select_);
                    if (teamPatrolData.humans_.Contains(human))
                    {
                        teamPatrolData.humans_.RemoveElement(human);
                    }
                    else
                    {
                        // A patrol team holds at most five residents. A sixth add is refused with
                        // a message and nothing changes.
                        if (teamPatrolData.humans_.Size() >= 5)
                        {
                            return Push(MakeDialog(LT("最大人数を超えています。")));
                        }
                        SubForm errorDialog = null;
                        // editResidents_[i] and teamBattleData_[i] are read as parallel arrays. A
                        // battle team whose data passes Check(2) is ignored. If any other team's
                        // resident list holds this human, the add is refused.
                        for (int i = 0; i < apdat_.editResidents_.Length; i++)
                        {
                            if (apdat_.teamBattleData_[i].Check(2))
                            {
                                continue;
                            }
                            Vector<Human> residents = apdat_.editResidents_[i];
                            if (residents.Contains(human))
                            {
                                errorDialog = MakeDialog(LT("戦闘チームの隊員は\n選択できません。"));
                                break;
                            }
                        }
                        // A resident already on any patrol team cannot be added. The current team
                        // cannot hold them at this point, because the add path only runs for
                        // non-members.
                        for (int i = 0; i < apdat_.teamPatrolData_.Length; i++)
                        {
                            if (apdat_.teamPatrolData_[i].humans_.Contains(human))
                            {
                                errorDialog = MakeDialog(LT("パトロール中の隊員は\n選択できません。"));
                                break;
                            }
                        }
                        // When both checks find a clash, the patrol message wins, because it was
                        // assigned last.
                        if (errorDialog != null)
                        {
                            return Push(errorDialog);
                        }
                        for (int i = 0; i < apdat_.teamPatrolData_.Length; i++)
                        {
                            if (apdat_.teamPatrolData_[i].humans_.Contains(human))
                            {
                                apdat_.teamPatrolData_[i].humans_.RemoveElement(human);
                                break;
                            }
                        }
                        teamPatrolData.humans_.AddElement(human);
                    }
                }
            }
            else if (type_ == TYPE_PATROL_FINISH)
            {
                // allDone stays true only when no member still has more than one scripted step and
                // no frame2_ countdown is running. It decides whether the first press skips the
                // animation or moves to the results page.
                bool allDone = true;
                frame_ = ((frame_ + 1) % int.MaxValue);
                // The first 20 frames are a fixed delay. Members are not moved, and the key check
                // below also needs frame_ of at least 20.
                if (frame_ >= 20)
                {
                    for (int i = 0; i < ary1_.Size(); i++)
                    {
                        Human human = (Human)ary1_.ElementAt(i);
                        human.Control();
                        human.Update();
                        if (human.script_.Size() > 1)
                        {
                            allDone = false;
                        }
                        // A member in state 21 that reaches its own frame 10 starts a 40-frame
                        // countdown in frame2_. When that countdown reaches 5, frame3_ is set to
                        // 11, and while it runs allDone is forced false.
                        if (human.state_ == 21 && human.frame_ == 10)
                        {
                            frame2_ = 40;
                        }
                    }
                    if (frame2_ > 0)
                    {
                        frame2_--;
                        if (frame2_ == 5)
                        {
                            frame3_ = 11;
                        }
                        allDone = false;
                    }
                    // frame4_ counts only on page 1. The reward can only be collected once it
                    // reaches 40.
                    if (page_ == 1)
                    {
                        frame4_ = ((frame4_ + 1) % int.MaxValue);
                    }
                }
                if (canvas_.CheckKeyPulse(1048576) && frame_ >= 20)
                {
                    if (page_ == 0)
                    {
                        // Skipping lines every member up in a row: y is VIEW_H-85 and x is
                        // 172-19*i, so members 0, 1 and 2 sit at 172, 153 and 134. Each is set to
                        // state 11 with a wait of int.MaxValue. frame2_ is cleared and frame3_ set
                        // to 11, the same values a finished countdown leaves.
                        if (!allDone)
                        {
                            for (int i = 0; i < ary1_.Size(); i++)
                            {
                                Human human = (Human)ary1_.ElementAt(i);
                                human.ClearScript();
                                human.y_ = VIEW_H - 85;
                                human.x_ = 172 - 19 * i;
                                human.ChangeState(11);
                                human.AddCommandWait(int.MaxValue);
                            }
                            frame2_ = 0;
                            frame3_ = 11;
                        }
                        else
                        {
                            // A press after the animation is done moves to page 1, where frame4_
                            // starts counting.
                            page_++;
                        }
                    }
                    else if (frame4_ >= 40)
                    {
                        // Each row of the stage group's items_ is read as [item id, count]. An
                        // item whose sozai_ is not -1 adds the count to that material's stock, and
                        // any other item adds it to the item's own stock. The patrol is then
                        // finished and the screen closes.
                        StageGroupData stageGroupData = apdat_.stageGroupData_[apdat_.teamPatrolData_[value1_].stageGroupId_];
                        for (int i = 0; i < stageGroupData.items_.Length; i++)
                        {
                            ItemData itemData = apdat_.itemData_[stageGroupData.items_[i][0]];
                            if (itemData.sozai_ != -1)
                            {
                                apdat_.sozaiData_[itemData.sozai_].AddStock(stageGroupData.items_[i][1]);
                            }
                            else
                            {
                                itemData.AddStock(stageGroupData.items_[i][1]);
                            }
                        }
                        apdat_.teamPatrolData_[value1_].Finish();
                        return Pop();
                    }
                    else
                    {
                        // A press on page 1 before frame4_ reaches 40 only jumps the counter to
                        // 40. The next press collects the reward.
                        frame4_ = 40;
                    }
                }
            }
            else if (type_ == TYPE_KAIZOU_LIST)
            {
                if (canvas_.CheckKeyPulse(1048576))
                {
                    // Each row of ary1_ is an int[]: [0] is a skill id, [1] a point cost and [2]
                    // the star level needed. [3] picks between spending points and setting the
                    // battle skill.
                    int[] kaizou = (int[])ary1_.ElementAt(select_);
                    SkillData skillData = apdat_.skillData_[kaizou[0]];
                    // A suit whose star_ is below kaizou[2] is refused before any points are
                    // checked or spent.
                    if (equip_.equipData_.star_ < kaizou[2])
                    {
                        return Push(MakeDialog(LT("改造レベルに達していません。\n福引で同じスーツを手に入れると、改造レベルが上がります。")));
                    }
                    if (kaizou[3] == 0)
                    {
                        if (equip_.equipData_.kaizouPoint_ < kaizou[1])
                        {
                            return Push(MakeDialog(LT("改造ﾎﾟｲﾝﾄが足りません。")));
                        }
                        // The points are taken here, before the upgrade screen opens. That screen
                        // receives the row index in value1_ and applies the skill itself when it
                        // closes.
                        equip_.equipData_.kaizouPoint_ -= kaizou[1];
                        SubForm subForm = new SubForm(TYPE_KAIZOU_MAIN);
                        subForm.equip_ = equip_;
                        subForm.value1_ = select_;
                        return Push(subForm);
                    }
                    // When kaizou[3] is not 0, no points are spent. The skill becomes the suit's
                    // battleSkill_ only if it passes Check(8), and otherwise the press does
                    // nothing.
                    if (skillData.Check(8))
                    {
                        equip_.equipData_.battleSkill_ = skillData.id_;
                    }
                }
            }
            else if (type_ == TYPE_KAIZOU_MAIN)
            {
                frame_ = ((frame_ + 1) % int.MaxValue);
                if (canvas_.CheckKeyPulse(1048576))
                {
                    // frame_ is measured against the constant DLGID_TICKET. A press at or before
                    // that count only jumps frame_ to it, and a later press applies the upgrade.
                    if (frame_ <= DLGID_TICKET)
                    {
                        frame_ = DLGID_TICKET;
                    }
                    else
                    {
                        // FindSkill is given the row index chosen on the list. The row's skill
                        // becomes battleSkill_ when it passes Check(8), in the same way as the
                        // list branch.
                        equip_.equipData_.FindSkill(value1_);
                        int[] kaizou = equip_.equipData_.kaizouSkill_[value1_];
                        if (apdat_.skillData_[kaizou[0]].Check(8))
                        {
                            equip_.equipData_.battleSkill_ = kaizou[0];
                        }
                        return Pop();
                    }
                }
            }
            else if (type_ == TYPE_AISYOU_LIST)
            {
                if (canvas_.CheckKeyPulse(1048576))
                {
                    // The chosen row index becomes value1_ of the detail list, which only advances
                    // frame_ in its own branch.
                    SubForm subForm = new SubForm(TYPE_AISYOU_DETAIL_LIST);
                    subForm.value1_ = select_;
                    return Push(subForm);
                }
            }
            else if (type_ == TYPE_AISYOU_DETAIL_LIST)
            {
                frame_ = ((frame_ + 1) % int.MaxValue);
            }
            else if (type_ == TYPE_BOSS)
            {
                frame_ = ((frame_ + 1) % int.MaxValue);
                // For its first 20 frames the boss screen asks formMan_ to redraw every form, and
                // after that it stops.
                if (frame_ <= 20)
                {
                    formMan_.DrawAllForms();
                }
                if (canvas_.CheckKeyPulse(1048576))
                {
                    // This form is popped first. The boss script runs only when the current stage
                    // is not cleared at any of the three difficulties and the script has at least
                    // one entry. The branch returns true instead of the Pop result.
                    Pop();
                    if (!apdat_.currentStage_.IsClear() && !apdat_.currentStage_.IsClearHard() && !apdat_.currentStage_.IsClearVeryHard() && apdat_.currentStage_.execBossScript_.Length > 0)
                    {
                        apdat_.ExecuteScript(apdat_.currentStage_.execBossScript_, false, null, null, 0);
                    }
                    return true;
                }
            }
            else if (type_ == TYPE_LOGIN_BONUS)
            {
                // Event 57 runs once before the roulette is used. While a reward dialog is in
                // dialog_, event 58 runs once and replaces dialog_, and on the next frame the form
                // closes.
                if (!apdat_.CheckAlreadyEvent(57))
                {
                    apdat_.ExecEvent(57, null, null);
                    return true;
                }
                if (dialog_ != null)
                {
                    if (!apdat_.CheckAlreadyEvent(58))
                    {
                        dialog_ = apdat_.ExecEvent(58, null, null);
                        return true;
                    }
                    return Pop();
                }
                frame_ = ((frame_ + 1) % int.MaxValue);
                // Step 1 spins the wheel. value2_ comes from Graph.Easing driven by frame3_ and is
                // added to frame2_ each frame, so frame2_ builds up as the wheel's position.
                if (step_ == 1)
                {
                    frame3_ = ((frame3_ + 1) % int.MaxValue);
                    value2_ = Graph.Easing(0, 28, 20, frame3_, 80);
                    frame2_ = ((frame2_ + value2_) % int.MaxValue);
                }
                else if (step_ == 2)
                {
                    // Step 2 slows the wheel. value2_ is eased again from its current value only
                    // on every third frame, using value4_. Once it reaches 0, step 3 shows the
                    // stopped wheel.
                    frame3_ = ((frame3_ + 1) % int.MaxValue);
                    if (frame3_ % 3 == 0)
                    {
                        value2_ = Graph.Easing(value2_, 0, value4_, frame3_ / 3, 20);
                    }
                    frame2_ = ((frame2_ + value2_) % int.MaxValue);
                    if (value2_ == 0)
                    {
                        step_ = 3;
                    }
                }
                // Presses are ignored during the first 20 frames of step 1 and for all of step 2.
                // A press works on step 0, late step 1 and step 3.
                if (canvas_.CheckKeyPulse(1048576) && !(step_ == 1 && frame3_ < 20) && step_ != 2)
                {
                    // The press that starts the wheel stores GetTimeMillis in save_.lngs[6] and
                    // saves everything before any spinning happens.
                    if (step_ == 0)
                    {
                        apdat_.PlaySe(29);
                        apdat_.save_.lngs[6] = AppData.GetTimeMillis();
                        KairoService.GetInstance().SaveAll();
                    }
                    if (step_ == 1)
                    {
                        apdat_.PlaySe(34);
                    }
                    // step_ moves forward on each accepted press. From step 3 it reaches 4, where
                    // the prize is granted.
                    frame3_ = 0;
                    step_++;
                    if (step_ == 4)
                    {
                        // value1_ is read as a slot number from 1 to 10 and turned into an array
                        // index. For example, 1 gives index 0 and 0 gives index 9.
                        int index = (value1_ - 1 + 10) % 10;
                        // A list1_ entry that is not -1 is a medal amount. Any other slot grants
                        // the rouletteData_[value3_] item row, read as [item id, count].
                        if (list1_[index] != -1)
                        {
                            apdat_.AddMedal(list1_[index], 0);
                            dialog_ = MakeEvent(apdat_.eventMsgs_[3], JString.ValueOf(list1_[index]));
                            return Push(dialog_);
                        }
                        RouletteData rouletteData = apdat_.rouletteData_[value3_];
                        ItemData itemData = apdat_.itemData_[rouletteData.items_[index][0]];
                        itemData.AddStock(rouletteData.items_[index][1]);
                        // The item screen is kept in dialog_, so when it closes the dialog_ check
                        // at the top of this branch runs event 58 or closes the form.
                        dialog_ = new SubForm(TYPE_GET_ITEM);
                        dialog_.value1_ = rouletteData.items_[index][0];
                        dialog_.value2_ = rouletteData.items_[index][1];
                        return Push(dialog_);
                    }
                }
            }
            else if (type_ == TYPE_LOGIN_BONUS2)
            {
                // Any child returning to this second roulette closes it at once. Unlike the first
                // roulette, event 145 does not return after it starts, so the rest of the frame
                // still runs.
                if (dialog_ != null)
                {
                    return Pop();
                }
                if (!apdat_.CheckAlreadyEvent(145))
                {
                    apdat_.ExecEvent(145, null, null);
                }
                frame_ = ((frame_ + 1) % int.MaxValue);
                if (step_ == 1)
                {
                    frame3_ = ((frame3_ + 1) % int.MaxValue);
                    value2_ = Graph.Easing(0, 28, 20, frame3_, 80);
                    frame2_ = ((frame2_ + value2_) % int.MaxValue);
                }
                else if (step_ == 2)
                {
                    frame3_ = ((frame3_ + 1) % int.MaxValue);
                    if (frame3_ % 3 == 0)
                    {
                        value2_ = Graph.Easing(value2_, 0, value4_, frame3_ / 3, 20);
                    }
                    frame2_ = ((frame2_ + value2_) % int.MaxValue);
                    if (value2_ == 0)
                    {
                        step_ = 3;
                        // The stopped position gives the slot. For example, frame2_ 100 gives
                        // angle 334, then 334/36 = 9, then (9-1+10)%10 = 8, so value1_ is 2 and
                        // index is 1. frame2_ 0 gives angle 234, value1_ 5 and index 4.
                        int angle = (frame2_ + 18 + 216) % 360;
                        value1_ = 10 - ((angle / 36 - 1 + 10) % 10);
                        int index = (value1_ - 1 + 10) % 10;
                        // Each qlist1_ entry is a prize. [0] 0 means equipment with id [1], and
                        // anything else means item [1] with count [2].
                        int[] prize = qlist1_[index];
                        Equip equip = null;
                        if (prize[0] == 0)
                        {
                            EquipData equipData = apdat_.equipData_[prize[1]];
                            // Equipment is matched against owned equips by data id. A new one is
                            // added to equips_ and marked remove_. For one already owned, the
                            // data's star goes up by one instead.
                            for (int i = 0; i < apdat_.equips_.Size(); i++)
                            {
                                Equip owned = apdat_.equips_.ElementAt(i);
                                if (equipData.id_ == owned.equipData_.id_)
                                {
                                    equip = owned;
                                    break;
                                }
                            }
                            if (equip == null)
                            {
                                equip = new Equip(equipData);
                                apdat_.equips_.AddElement(equip);
                                equip.remove_ = true;
                            }
                            else
                            {
                                equipData.AddStar(1);
                            }
                        }
                        else
                        {
                            ItemData itemData = apdat_.itemData_[prize[1]];
                            itemData.AddStock(prize[2]);
                        }
                        // The save captures the state with the prize applied.
                        KairoService.GetInstance().SaveAll();
                        // After the save, the in-memory grant is undone: a new equip is removed
                        // again, an owned one loses the star, and remove_ is cleared. For an item
                        // prize, stock is subtracted again, unless list1_ holds a medal amount, in
                        // which case that many medals are added and the item stock is kept.
                        if (prize[0] == 0)
                        {
                            if (equip != null)
                            {
                                if (equip.remove_)
                                {
                                    apdat_.equips_.RemoveElement(equip);
                                }
                                else
                                {
                                    equip.equipData_.SubStar(1);
                                }
                                equip.remove_ = false;
                            }
                        }
                        else if (list1_[index] != -1)
                        {
                            apdat_.AddMedal(list1_[index], 0);
                        }
                        else
                        {
                            ItemData itemData = apdat_.itemData_[prize[1]];
                            itemData.SubStock(prize[2]);
                        }
                    }
                }
                if (canvas_.CheckKeyPulse(1048576) && !(step_ == 1 && frame3_ < 20) && step_ != 2)
                {
                    // The press that starts the wheel saves everything and only then takes 10 from
                    // the stock of the item returned by GetItemData(134217728).
                    if (step_ == 0)
                    {
                        apdat_.PlaySe(29);
                        KairoService.GetInstance().SaveAll();
                        ItemData ticket = ItemData.GetItemData(134217728);
                        ticket.SubStock(10);
                    }
                    if (step_ == 1)
                    {
                        apdat_.PlaySe(34);
                    }
                    frame3_ = 0;
                    step_++;
                    if (step_ == 4)
                    {
                        // At step 4 the equipment prize is applied again in memory. A missing
                        // equip is added, and the acquisition screen gets value1_ 1. An equip that
                        // was already owned with star_ 1 or more also gets value2_ 1 and value3_
                        // set to star_+1, so star 2 shows 3.
                        int index = (value1_ - 1 + 10) % 10;
                        int[] prize = qlist1_[index];
                        if (prize[0] == 0)
                        {
                            EquipData equipData = apdat_.equipData_[prize[1]];
                            Equip equip = null;
                            for (int i = 0; i < apdat_.equips_.Size(); i++)
                            {
                                Equip owned = apdat_.equips_.ElementAt(i);
                                if (equipData.id_ == owned.equipData_.id_)
                                {
                                    equip = owned;
                                    break;
                                }
                            }
                            bool isNew = false;
                            if (equip == null)
                            {
                                equip = new Equip(equipData);
                                apdat_.equips_.AddElement(equip);
                                isNew = true;
                            }
                            dialog_ = new SubForm(TYPE_GET_SOUBI);
                            dialog_.equip_ = equip;
                            dialog_.value1_ = 1;
                            if (equipData.star_ >= 1 && !isNew)
                            {
                                dialog_.value2_ = 1;
                                dialog_.value3_ = equipData.star_ + 1;
                            }
                            return Push(dialog_);
                        }
                        // For a medal slot only the message is pushed here. The medals were added
                        // when the wheel stopped.
                        if (list1_[index] != -1)
                        {
                            dialog_ = MakeEvent(apdat_.eventMsgs_[3], JString.ValueOf(list1_[index]));
                            return Push(dialog_);
                        }
                        // Item prizes are added to stock again here, and then the item screen
                        // shows the id and count.
                        ItemData itemData = apdat_.itemData_[prize[1]];
                        itemData.AddStock(prize[2]);
                        dialog_ = new SubForm(TYPE_GET_ITEM);
                        dialog_.value1_ = prize[1];
                        dialog_.value2_ = prize[2];
                        return Push(dialog_);
                    }
                }
            }
            else if (type_ == TYPE_BUILD_LEVEL_UP_CONFIRM)
            {
                // Page 0 is the confirm view and page 1 the level-up animation, during which
                // frame_ counts.
                if (page_ == 1)
                {
                    frame_ = ((frame_ + 1) % int.MaxValue);
                }
                int oldSelect = select2_;
                if (canvas_.CheckKeyRepeat(65536))
                {
                    // The keys tested with 65536 and 262144 move select2_ back or forward and wrap
                    // around ary1_. With four models, moving back from 0 gives 3.
                    select2_ = (select2_ - 1 + ary1_.Size()) % ary1_.Size();
                }
                if (canvas_.CheckKeyRepeat(262144))
                {
                    select2_ = (select2_ + 1 + ary1_.Size()) % ary1_.Size();
                }
                if (oldSelect != select2_)
                {
                    // chipModel_ changes only when the selection actually moved, so it keeps
                    // whatever model the parent set until the player scrolls.
                    chipModel_ = (ChipModel)ary1_.ElementAt(select2_);
                }
                if (page_ == 0)
                {
                    // The soft labels come from configData_ rows for this type_. During the
                    // animation page the second label is replaced by softLabels_[0].
                    SetSoftLabel(AppData.softLabels_[configData_[type_][0]], AppData.softLabels_[configData_[type_][1]], null, null);
                }
                else
                {
                    SetSoftLabel(AppData.softLabels_[configData_[type_][0]], AppData.softLabels_[0], null, null);
                }
                if (canvas_.CheckKeyPulse(1048576))
                {
                    if (page_ == 0)
                    {
                        // Maximum level is checked before money. Only when both pass is the price
                        // taken and the animation started, so money is spent before the level
                        // itself changes.
                        if (chipModel_.level_ >= chipModel_.levelMax_)
                        {
                            return Push(MakeDialog(LT("最大レベルです。")));
                        }
                        if (apdat_.GetMoney() < chipModel_.GetLevelUpPrice())
                        {
                            return Push(MakeDialog(LT("お金が足りません。")));
                        }
                        apdat_.SubMoney(chipModel_.GetLevelUpPrice());
                        page_ = 1;
                        frame_ = 0;
                        apdat_.PlayJingle(33);
                    }
                    else if (frame_ >= 70)
                    {
                        // The level goes up only on a press after at least 70 animation frames.
                        // The view then returns to page 0, and the town map's buildings are
                        // refreshed through KaihukuBuilding.
                        chipModel_.Levelup();
                        frame_ = 0;
                        page_ = 0;
                        apdat_.scene_.GetTownMap().KaihukuBuilding();
                    }
                }
            }
            else if (type_ == TYPE_GET_ITEM)
            {
                // dialog_ is set only by the one-time events below. When one of them closes, this
                // screen closes too.
                if (dialog_ != null)
                {
                    dialog_ = null;
                    return Pop();
                }
                apdat_.resCom_.seb[8].Frame();
                frame_ = ((frame_ + 1) % int.MaxValue);
                if (canvas_.CheckKeyPulse(1048576))
                {
                    ItemData itemData = apdat_.itemData_[value1_];
                    // Items passing Check(134217728) or Check(8192) show events 144 or 146 once
                    // before the screen can close. Otherwise the press closes it at once.
                    if (itemData.Check(134217728) && !apdat_.CheckAlreadyEvent(144))
                    {
                        dialog_ = apdat_.ExecEvent(144, null, null);
                        return true;
                    }
                    if (itemData.Check(8192) && !apdat_.CheckAlreadyEvent(146))
                    {
                        dialog_ = apdat_.ExecEvent(146, null, null);
                        return true;
                    }
                    return Pop();
                }
            }
            else if (type_ == TYPE_NET_RANKING)
            {
                // threadState_ 1 means the fetch thread is running and input is blocked. 2 means
                // it finished, and 3 means it failed and the form closes. 0 means idle.
                if (threadState_ == 1)
                {
                    return true;
                }
                if (threadState_ == 2)
                {
                    threadState_ = 0;
                    // An empty page after page 0 puts back the previous list and page kept in
                    // ary2_ and value3_. Paging past the last entries therefore returns to the
                    // last page that had rows.
                    if (ary1_.Size() == 0 && page_ != 0)
                    {
                        ary1_ = ary2_;
                        page_ = value3_;
                    }
                }
                else if (threadState_ == 3)
                {
                    threadState_ = 0;
                    page_ = 0;
                    return Pop();
                }
                SetSoftLabel(AppData.softLabels_[configData_[type_][0]], AppData.softLabels_[configData_[type_][1]], null, null);
                int oldPage = page_;
                if (canvas_.CheckKeyRepeat(65536))
                {
                    // Page numbers stop at 0, so moving back on page 0 leaves oldPage equal to
                    // page_ and starts no new fetch.
                    page_ = AppData.ClampMin(page_ - 1, 0);
                }
                if (canvas_.CheckKeyRepeat(262144))
                {
                    page_++;
                }
                if (oldPage != page_)
                {
                    // Changing page keeps the current list and page as a fallback and clears
                    // ary1_. That null is what starts a new fetch below.
                    ary2_ = ary1_;
                    value3_ = oldPage;
                    ary1_ = null;
                }
                if (ary1_ == null)
                {
                    // The thread picks the local high score for the difficulty in value2_ and
                    // sends it when it is not 0. The board key is nanido*1000+stageId, so
                    // difficulty 2 on stage 15 uses 2015.
                    th_ = new JThread(delegate
                    {
                        try
                        {
                            int stageId = value1_;
                            int nanido = value2_;
                            StageData stageData = apdat_.stageData_[stageId];
                            long highScore = stageData.highScore_;
                            if (nanido == 1)
                            {
                                highScore = stageData.highScoreHard_;
                            }
                            if (nanido == 2)
                            {
                                highScore = stageData.highScoreVeryHard_;
                            }
                            if (highScore != 0L)
                            {
                                MyFriend.GetInstance().CgiSetHighScore(nanido * 1000 + stageId, highScore);
                            }
                            // Eight entries are requested starting at page_*8, so page 2 starts at
                            // entry 16. Setting threadState_ to 2 tells the next frame to accept
                            // the result.
                            ary1_ = (Vector)MyFriend.GetInstance().CgiGetHighScore(nanido * 1000 + stageId, page_ * 8, 8, 100);
                            threadState_ = 2;
                        }
                        catch (System.Exception ex)
                        {
                            if (Config.PRINT)
                            {
                                Log.Info(ex);
                            }
                            // On failure the thread itself marks the state, closes this form and
                            // pushes an error dialog with the HTTP error text.
                            threadState_ = 3;
                            Pop();
                            Push(MakeErrorDialog(Http.PopErrorText(), null));
                        }
                        finally
                        {
                            th_ = null;
                        }
                    });
                    // The state is set to 1 before the thread starts, so the next frame waits
                    // instead of starting a second fetch.
                    threadState_ = 1;
                    th_.Start();
                    return true;
                }
            }
            else if (type_ == TYPE_HENSHIN_LIST)
            {
                if (canvas_.CheckKeyPulse(1048576))
                {
                    EquipData equipData = (EquipData)ary1_.ElementAt(select_);
                    // The preview uses a new Equip at the data's levelHigh_. The detail screen
                    // receives the whole list and the chosen row as page_, so it can browse the
                    // neighbouring entries.
                    Equip equip = new Equip(equipData);
                    equip.level_ = equipData.levelHigh_;
                    SubForm subForm = new SubForm(TYPE_HENSHIN_DETAIL);
                    subForm.equip_ = equip;
                    subForm.ary1_ = ary1_;
                    subForm.page_ = select_;
                    return Push(subForm);
                }
            }
            else if (type_ == TYPE_HENSHIN_DETAIL)
            {
                // The detail screen only keeps the medal-shortage dialog in dialog_. When it
                // closes, the player is sent to billing.
                if (dialog_ != null && dialog_.dialogId_ == DLGID_TICKET)
                {
                    dialog_ = null;
                    return Push(new BillingForm(2));
                }
                frame_ = ((frame_ + 1) % int.MaxValue);
                int oldPage = page_;
                if (canvas_.CheckKeyRepeat(65536))
                {
                    // Paging wraps around ary1_ and moves the preview equip_ to the new data at
                    // its levelHigh_, so changes made on this screen act on the entry shown.
                    page_ = (page_ - 1 + ary1_.Size()) % ary1_.Size();
                }
                if (canvas_.CheckKeyRepeat(262144))
                {
                    page_ = (page_ + 1 + ary1_.Size()) % ary1_.Size();
                }
                if (page_ != oldPage)
                {
                    EquipData equipData = (EquipData)ary1_.ElementAt(page_);
                    equip_.equipData_ = equipData;
                    equip_.level_ = equipData.levelHigh_;
                }
                if (canvas_.CheckKeyPulse(1048576))
                {
                    // select_ 100 opens the upgrade list for the preview equip.
                    if (select_ == 100)
                    {
                        SubForm subForm = new SubForm(TYPE_KAIZOU_LIST);
                        subForm.equip_ = equip_;
                        return Push(subForm);
                    }
                    // select_ equal to DLGID_TICKET buys the suit for GetPurchaseTicket medals. It
                    // counts the purchase in save_.ints[58], adds a new Equip at levelHigh_ to
                    // equips_, and shows it with value2_ 9.
                    if (select_ == DLGID_TICKET)
                    {
                        EquipData equipData = (EquipData)ary1_.ElementAt(page_);
                        if (apdat_.GetMedal() < equipData.GetPurchaseTicket())
                        {
                            dialog_ = apdat_.ExecEvent(96, null, null);
                            dialog_.dialogId_ = DLGID_TICKET;
                            return Push(dialog_);
                        }
                        apdat_.SubMedal(equipData.GetPurchaseTicket());
                        apdat_.save_.ints[58] = AppData.ClampMax(apdat_.save_.ints[58] + 1, int.MaxValue);
                        KairoService.GetInstance().AccessCounter(0, "zukan", 1, true);
                        Equip equip = new Equip(equipData);
                        equip.level_ = equipData.levelHigh_;
                        apdat_.equips_.AddElement(equip);
                        SubForm subForm = new SubForm(TYPE_GET_SOUBI);
                        subForm.equip_ = equip;
                        subForm.value2_ = 9;
                        return Push(subForm);
                    }
                }
            }
            else if (type_ == TYPE_ITEM_USE_RESIDENT_LIST)
            {
                if (dialog_ != null)
                {
                    // A personality or hobby pick is applied only when it differs from the
                    // resident's current value, and only then does the use screen open. A cancel
                    // (-1) or the same value clears dialog_ and uses up nothing.
                    if (dialog_.type_ == TYPE_KOSEI_LIST)
                    {
                        if (dialog_.result_ != -1)
                        {
                            Human human = (Human)ary1_.ElementAt(select_);
                            if (dialog_.result_ != human.kosei_)
                            {
                                human.kosei_ = dialog_.result_;
                                dialog_ = new SubForm(TYPE_ITEM_USE);
                                dialog_.item_ = item_;
                                dialog_.ary1_ = new Vector();
                                dialog_.ary1_.AddElement(human);
                                dialog_.human_ = human;
                                return Push(dialog_);
                            }
                        }
                    }
                    else if (dialog_.type_ == TYPE_SYUMI_LIST)
                    {
                        if (dialog_.result_ != -1)
                        {
                            Human human = (Human)ary1_.ElementAt(select_);
                            if (dialog_.result_ != human.syumi_)
                            {
                                human.syumi_ = dialog_.result_;
                                dialog_ = new SubForm(TYPE_ITEM_USE);
                                dialog_.item_ = item_;
                                dialog_.ary1_ = new Vector();
                                dialog_.ary1_.AddElement(human);
                                dialog_.human_ = human;
                                return Push(dialog_);
                            }
                        }
                    }
                    else
                    {
                        // The remaining child is the item-use screen. Its return takes one from
                        // item_'s stock and closes this list, so the item is spent only after the
                        // use screen was shown.
                        item_.SubStock(1);
                        return Pop();
                    }
                    dialog_ = null;
                }
                if (canvas_.CheckKeyPulse(1048576))
                {
                    Human human = (Human)ary1_.ElementAt(select_);
                    // Residents who came as friends are refused before any item rule is checked.
                    if (human.friend_ != null)
                    {
                        return Push(MakeDialog(LT("このアイテムは\nﾌﾚﾝﾄﾞ隊員には\n使用できません。")));
                    }
                    // Items passing Check(128) first ask for a new personality and those passing
                    // Check(256) ask for a hobby. Other items go straight to the use screen for
                    // the chosen resident.
                    if (item_.Check(128))
                    {
                        dialog_ = new SubForm(TYPE_KOSEI_LIST);
                        return Push(dialog_);
                    }
                    if (item_.Check(256))
                    {
                        dialog_ = new SubForm(TYPE_SYUMI_LIST);
                        return Push(dialog_);
                    }
                    dialog_ = new SubForm(TYPE_ITEM_USE);
                    dialog_.item_ = item_;
                    dialog_.ary1_ = new Vector();
                    dialog_.ary1_.AddElement(human);
                    dialog_.human_ = human;
                    return Push(dialog_);
                }
                else if (apdat_.IsPushSoftLabel(23))
                {
                    // Soft label 23 cycles page_ through 0, 1 and 2.
                    page_ = (page_ + 1) % 3;
                }
            }
            else if (type_ == TYPE_TIME_CAPSUL2)
            {
                frame_ = ((frame_ + 1) % int.MaxValue);
                if (canvas_.CheckKeyPulse(1048576))
                {
                    // Presses in the first 10 frames are ignored, and after that a press closes
                    // the form.
                    if (frame_ >= 10)
                    {
                        return Pop();
                    }
                }
            }
            else if (type_ == TYPE_ITEM_USE)
            {
                frame_ = ((frame_ + 1) % int.MaxValue);
                if (canvas_.CheckKeyPulse(1048576))
                {
                    // The first press before frame 80 jumps to the end of the animation, and a
                    // later press closes the form.
                    if (frame_ < 80)
                    {
                        frame_ = 80;
                    }
                    else
                    {
                        return Pop();
                    }
                }
            }
            else if (type_ == TYPE_TIME_CAPSUL)
            {
                // dialog_ is only set when the reward screen opens, so its return ends the capsule
                // screen.
                if (dialog_ != null)
                {
                    return Pop();
                }
                int repeat = 1;
                // Holding touch area 54 runs the frame body four times per update, so the whole
                // animation plays four times faster.
                if (surface.GameView.GetInstance().CheckTouch(54))
                {
                    repeat = 4;
                }
                for (int i = 0; i < repeat; i++)
                {
                    frame4_ = ((frame4_ + 1) % int.MaxValue);
                    // On the very first iteration the second capsule form is pushed over this one,
                    // with the same item_.
                    if (frame4_ == 1)
                    {
                        SubForm subForm = new SubForm(TYPE_TIME_CAPSUL2);
                        subForm.item_ = item_;
                        Push(subForm);
                    }
                    frame_ = ((frame_ + 1) % int.MaxValue);
                    apdat_.resCom_.seb[8].Frame();
                    int animationFrame = GetAnimationFrame(frame_, 20, 1);
                    if (frame3_ > 0)
                    {
                        frame3_++;
                    }
                    if (animationFrame > 0)
                    {
                        // Each step lasts 60 animation frames. For example, animationFrame 145
                        // gives step 2 at frame2_ 25. ary1_'s size is the number of steps, and
                        // ary2_ holds one list of changes per step.
                        step_ = animationFrame / 60;
                        frame2_ = animationFrame - 60 * step_;
                        if (step_ < ary1_.Size())
                        {
                            Vector<int[]> changes = (Vector<int[]>)ary2_.ElementAt(step_);
                            if (frame2_ >= 25)
                            {
                                // At frame 25 of a step, list1_ is copied into list2_, so every
                                // change eases from the same starting values.
                                if (frame2_ == 25)
                                {
                                    for (int j = 0; j < list1_.Length; j++)
                                    {
                                        list2_[j] = list1_[j];
                                    }
                                }
                                int easeFrame = frame2_ - 25;
                                for (int j = 0; j < changes.Size(); j++)
                                {
                                    // Each change is [stat index, shown delta, delta]. Over 20
                                    // frames the stat moves from its copied value to value plus
                                    // delta, while the shown delta counts down to 0.
                                    int[] change = changes.ElementAt(j);
                                    list1_[change[0]] = Graph.Easing(list2_[change[0]], list2_[change[0]] + change[2], 20, easeFrame, 0);
                                    change[1] = Graph.Easing(change[2], 0, 20, easeFrame, 0);
                                }
                            }
                        }
                        else
                        {
                            frame2_ = 0;
                            // Once every step has played, frame3_ guards the search so it runs a
                            // single time, and frame3_ then counts up each iteration.
                            if (frame3_ <= 0)
                            {
                                frame3_ = 1;
                                value1_ = -1;
                                Vector<TimeCapsulData> candidates = new Vector<TimeCapsulData>();
                                // A capsule entry qualifies only when it is not null, its
                                // timeCapsul_ matches drop_.itemId_, and each of list1_[0..4] is
                                // at least the matching param. value1_ stays -1 when no entry
                                // qualifies.
                                for (int j = 0; j < apdat_.timeCapsulData_.Length; j++)
                                {
                                    if (apdat_.timeCapsulData_[j] == null)
                                    {
                                        continue;
                                    }
                                    if (apdat_.timeCapsulData_[j].timeCapsul_ != drop_.itemId_)
                                    {
                                        continue;
                                    }
                                    if (list1_[0] < apdat_.timeCapsulData_[j].param0_)
                                    {
                                        continue;
                                    }
                                    if (list1_[1] < apdat_.timeCapsulData_[j].param1_)
                                    {
                                        continue;
                                    }
                                    if (list1_[2] < apdat_.timeCapsulData_[j].param2_)
                                    {
                                        continue;
                                    }
                                    if (list1_[3] < apdat_.timeCapsulData_[j].param3_)
                                    {
                                        continue;
                                    }
                                    if (list1_[4] < apdat_.timeCapsulData_[j].param4_)
                                    {
                                        continue;
                                    }
                                    candidates.AddElement(apdat_.timeCapsulData_[j]);
                                    value1_ = 0;
                                }
                                if (candidates.Size() > 0)
                                {
                                    TimeCapsulData best = null;
                                    for (int j = 0; j < candidates.Size(); j++)
                                    {
                                        TimeCapsulData candidate = candidates.ElementAt(j);
                                        if (best == null)
                                        {
                                            best = candidate;
                                        }
                                        else
                                        {
                                            // Among the qualifying entries the one with the
                                            // largest sum of params wins, and on a tie the earlier
                                            // one is kept. With stats {5,3,0,2,1}, params
                                            // {2,0,0,0,0} (sum 2) lose to {4,3,0,1,0} (sum 8).
                                            int bestTotal = best.param0_ + best.param1_ + best.param2_ + best.param3_ + best.param4_;
                                            int candidateTotal = candidate.param0_ + candidate.param1_ + candidate.param2_ + candidate.param3_ + candidate.param4_;
                                            if (candidateTotal > bestTotal)
                                            {
                                                best = candidate;
                                            }
                                        }
                                    }
                                    if (best != null)
                                    {
                                        value1_ = best.id_;
                                    }
                                }
                            }
                        }
                    }
                }
                // Input waits until every step has played. With no match, event 149 runs once
                // after this form is popped. A match adds num_ of the capsule's item_ to stock and
                // shows it.
                if (canvas_.CheckKeyPulse(1048576) && step_ >= ary1_.Size())
                {
                    if (value1_ == -1)
                    {
                        if (!apdat_.CheckAlreadyEvent(149))
                        {
                            Pop();
                            apdat_.ExecEvent(149, null, null);
                            return true;
                        }
                        return Pop();
                    }
                    else
                    {
                        apdat_.itemData_[apdat_.timeCapsulData_[value1_].item_].AddStock(apdat_.timeCapsulData_[value1_].num_);
                        dialog_ = new SubForm(TYPE_GET_ITEM);
                        dialog_.value1_ = apdat_.timeCapsulData_[value1_].item_;
                        dialog_.value2_ = apdat_.timeCapsulData_[value1_].num_;
                        return Push(dialog_);
                    }
                }
            }
            else if (type_ == TYPE_FRIEND_BONUS)
            {
                // closeRequested starts the closing sequence below. It is set by a returning child
                // that gets no special handling or by soft label 3.
                bool closeRequested = false;
                if (dialog_ != null)
                {
                    // The point screen is the last step of closing, so its return ends the friend
                    // bonus screen.
                    if (dialog_.type_ == TYPE_KAIZOU_POINT_GET)
                    {
                        return Pop();
                    }
                    // A returning building pick with a chosen mapchip_ makes the selected friend a
                    // resident. Any other returning child, including the new-hero screen pushed at
                    // the end of this block, clears dialog_ and requests the close.
                    if (dialog_.type_ == TYPE_BUILD_LIST_FRIEND_JOIN && dialog_.mapchip_ != null)
                    {
                        MapChip mapchip = dialog_.mapchip_;
                        Human human = (Human)ary1_.ElementAt(select_);
                        human.type_ = 0;
                        bool added = false;
                        // A friend not yet in apdat_.humans_ is added, placed on the chip's map
                        // and has flag 32 cleared. added then controls whether they appear on the
                        // map.
                        if (!apdat_.humans_.Contains(human))
                        {
                            apdat_.humans_.Add(human);
                            human.map_ = mapchip.map_;
                            human.flag_ = BitUtil.Off(human.flag_, 32);
                            added = true;
                        }
                        // The friend is housed in the chip's building and given battle HP. The
                        // friend record gets flag 1 set through a new SecureInt.
                        Building building = mapchip.GetBuilding();
                        building.SetResident(human);
                        human.map_ = building.map_;
                        human.home_ = building;
                        Building home = human.home_;
                        home.resident_ = human;
                        human.hp_ = human.GetBattleHp(true);
                        if (human.friend_ != null)
                        {
                            int flagValue = human.friend_.flag_.Get();
                            flagValue = BitUtil.On(flagValue, 1);
                            human.friend_.flag_ = new SecureInt(flagValue);
                        }
                        // The friend joins the first battle team with room for five, looking at
                        // every team but the last. The scan stops at the first team whose state_
                        // is not 1, so that team and later ones are never filled.
                        for (int i = 0; i < apdat_.editResidents_.Length - 1; i++)
                        {
                            if (apdat_.teamBattleData_[i].state_ != 1)
                            {
                                break;
                            }
                            Vector<Human> residents = apdat_.editResidents_[i];
                            if (residents.Size() >= 5)
                            {
                                continue;
                            }
                            residents.AddElement(human);
                            break;
                        }
                        if (added)
                        {
                            human.Appear(human.home_.xi_, human.home_.yi_);
                        }
                        if (human.syouhin_ != null)
                        {
                            human.syouhin_.Cancel();
                            human.syouhin_ = null;
                        }
                        // Catching starts only when no stage is running. A map history line and
                        // the new-hero screen follow in either case.
                        if (apdat_.currentStage_ == null)
                        {
                            apdat_.frmGame_.StartCatch(human);
                        }
                        string title = StringUtil.Replace(LT("<0>さんが入隊しました!"), human.GetName());
                        human.map_.AddMapHistory(title, human);
                        dialog_ = new SubForm(TYPE_NEW_HERO);
                        dialog_.human_ = human;
                        return Push(dialog_);
                    }
                    else
                    {
                        dialog_ = null;
                        closeRequested = true;
                    }
                }
                frame_ = ((frame_ + 1) % int.MaxValue);
                // frame_ goes up before the event-48 check. Event 122 therefore runs on frame 1
                // only when event 48 was already seen; otherwise frame_ is already 2 when this
                // point is reached.
                if (!apdat_.CheckAlreadyEvent(48))
                {
                    apdat_.ExecEvent(48, null, null);
                    return true;
                }
                if (frame_ == 1)
                {
                    apdat_.ExecEvent(122, null, null);
                    return true;
                }
                if (canvas_.CheckKeyPulse(1048576))
                {
                    Human human = (Human)ary1_.ElementAt(select_);
                    // type_ 0 marks a friend who has already joined. A visitor is refused when the
                    // visiting friends sharing their hobby already reach GetNinzuuMax, and event
                    // 134 is shown with the hobby's name.
                    if (human.type_ != 0)
                    {
                        int ninzuuMax = human.GetSyumi().GetNinzuuMax();
                        Vector<Human> visitFriendResidentList = apdat_.GetVisitFriendResidentList(human.syumi_);
                        if (visitFriendResidentList.Size() >= ninzuuMax)
                        {
                            apdat_.ExecEvent(134, apdat_.syumiData_[human.syumi_].name_, null);
                            return true;
                        }
                        bool hasVacancy = false;
                        game.Map townMap = apdat_.scene_.GetTownMap();
                        // A vacancy is any building whose model type_ is 16 and that has no
                        // resident. With none, the farewell list opens instead, without being kept
                        // in dialog_.
                        for (int i = 0; i < townMap.buildings_.Size(); i++)
                        {
                            Building building = townMap.buildings_.ElementAt(i);
                            if (building.GetModel().type_ != 16)
                            {
                                continue;
                            }
                            if (building.resident_ == null)
                            {
                                hasVacancy = true;
                            }
                        }
                        if (!hasVacancy)
                        {
                            SubForm subForm = new SubForm(TYPE_RESIDENT_OWAKARE_LIST);
                            return Push(subForm);
                        }
                        // The building list is kept in dialog_ so the join block above can read
                        // the chosen mapchip_.
                        dialog_ = new SubForm(TYPE_BUILD_LIST_FRIEND_JOIN);
                        return Push(dialog_);
                    }
                    else if (human.home_ != null)
                    {
                        return Push(MakeDialog(LT("既に入隊しています。")));
                    }
                }
                if (apdat_.IsPushSoftLabel(3))
                {
                    closeRequested = true;
                }
                if (closeRequested)
                {
                    // Closing counts the friends with flag 4 and flag 8, adds each to
                    // save_.ints[39] or [40], and turns flag 12 off. Every entry in ary1_ is read
                    // through its friend_ record.
                    int largeBonusCount = 0;
                    int smallBonusCount = 0;
                    for (int i = 0; i < ary1_.Size(); i++)
                    {
                        Human human = (Human)ary1_.ElementAt(i);
                        if (BitUtil.Check(human.friend_.flag_.Get(), 4))
                        {
                            apdat_.save_.ints[39] = AppData.ClampMax(apdat_.save_.ints[39] + 1, int.MaxValue);
                            largeBonusCount++;
                        }
                        if (BitUtil.Check(human.friend_.flag_.Get(), 8))
                        {
                            apdat_.save_.ints[40] = AppData.ClampMax(apdat_.save_.ints[40] + 1, int.MaxValue);
                            smallBonusCount++;
                        }
                        if (BitUtil.Check(human.friend_.flag_.Get(), 12))
                        {
                            int flagValue = human.friend_.flag_.Get();
                            flagValue = BitUtil.Off(flagValue, 12);
                            human.friend_.flag_ = new SecureInt(flagValue);
                        }
                    }
                    // Event 49 runs once, when friend points reach the first draw's cost.
                    if (apdat_.GetFriendPoint() >= apdat_.fukubikiData_[0].cost_ && !apdat_.CheckAlreadyEvent(49))
                    {
                        apdat_.ExecEvent(49, null, null);
                    }
                    // A failed save shows an error message and leaves this screen open. The
                    // rewards counted above are not shown.
                    try
                    {
                        KairoService.GetInstance().SaveAll();
                    }
                    catch (System.Exception ex)
                    {
                        if (Config.PRINT)
                        {
                            Log.Info(ex);
                        }
                        return Push(MakeDialog(LT("エラーが発生しました")));
                    }
                    Human own = apdat_.GetOwn();
                    // When the player's own first equip slot is filled, the point screen is shown
                    // with 10 per flag-4 friend and 5 per flag-8 friend. For example, 2 and 1 give
                    // 25. Otherwise the form closes.
                    if (own.equip_[0] != null)
                    {
                        dialog_ = new SubForm(TYPE_KAIZOU_POINT_GET);
                        dialog_.value1_ = largeBonusCount * 10 + smallBonusCount * 5;
                        return Push(dialog_);
                    }
                    return Pop();
                }
            }
            else if (type_ == TYPE_VERSIONUP)
            {
                if (dialog_ != null)
                {
                    dialog_ = null;
                }
                // Keys 262144 and 65536 cycle select_ through selectButtons_, wrapping at both
                // ends.
                if (canvas_.CheckKeyRepeat(262144))
                {
                    select_ = (select_ + 1) % selectButtons_.Length;
                }
                else if (canvas_.CheckKeyRepeat(65536))
                {
                    select_ = (select_ - 1 + selectButtons_.Length) % selectButtons_.Length;
                }
                else if (canvas_.CheckKeyPulse(1048576) || (Config.DEBUG_CMD && canvas_.CheckKeyState(64)))
                {
                    // Every form is removed before the store page for the current package name is
                    // opened in the browser.
                    FormManager.GetInstance().RemoveAllForms();
                    string packageName = IApplication.GetCurrentApp().GetPackageName();
                    Canvas.OpenBrowser("market://details?id=" + packageName + "&referrer=utm_source%3Dappli%26utm_medium%3Dhouse_ad%26utm_content%3D" + packageName + "_lite%26utm_campaign%3Dbanner");
                    return true;
                }
            }
            else if (type_ == TYPE_STAGE_SUSPEND)
            {
                if (canvas_.CheckKeyPulse(1048576))
                {
                    // The chosen row is handed back through result_ for the parent to read after
                    // the pop.
                    result_ = select_;
                    return Pop();
                }
            }
            else if (type_ == TYPE_DEBUG_TIMEADVANCE)
            {
                // threadState_ works as in the ranking screen: 1 waits, 2 closes after success,
                // and 3 returns to idle so the value can be sent again.
                if (threadState_ == 1)
                {
                    return true;
                }
                if (threadState_ == 2)
                {
                    threadState_ = 0;
                    return Pop();
                }
                if (threadState_ == 3)
                {
                    threadState_ = 0;
                }
                frame_++;
                // Mode 0 redraws all forms for the first frames. Once frame_ passes 4, the
                // adjusting mode begins.
                if (mode_ == 0)
                {
                    if (frame_ > 4)
                    {
                        mode_ = 1;
                    }
                    formMan_.DrawAllForms();
                }
                else
                {
                    int amount = 1;
                    if (canvas_.CheckKeyRepeat(262144))
                    {
                        value1_ += amount;
                    }
                    else if (canvas_.CheckKeyRepeat(65536))
                    {
                        // value1_ can be raised without a limit and lowered down to 0.
                        value1_ = AppData.ClampMin(value1_ - amount, 0);
                    }
                    if (canvas_.CheckKeyPulse(1048576))
                    {
                        // The value is multiplied by 3600000 before being stored, so 5 is stored
                        // as 18000000. The server refresh then runs on a thread, and the state is
                        // set to 1 before Start so later frames wait.
                        apdat_.save_.lngs[3] = value1_ * 3600000L;
                        th_ = new JThread(delegate
                        {
                            try
                            {
                                apdat_.RefreshServerInfo();
                                threadState_ = 2;
                            }
                            catch (System.Exception ex)
                            {
                                if (Config.PRINT)
                                {
                                    Log.Info(ex);
                                }
                                threadState_ = 3;
                                Push(MakeErrorDialog(Http.PopErrorText(), null));
                            }
                            finally
                            {
                                th_ = null;
                            }
                        });
                        threadState_ = 1;
                        th_.Start();
                    }
                    else if (apdat_.IsPushSoftLabel(3))
                    {
                        return Pop();
                    }
                }
            }
            else if (type_ == TYPE_KIYAKU)
            {
                frame_ = ((frame_ + 1) % int.MaxValue);
                if (canvas_.CheckKeyPulse(1048576))
                {
                    if (select_ == 100)
                    {
                        string url;
                        // select_ 100 opens the terms page in the player's language. When the
                        // browser cannot be opened, a message is pushed and the screen stays.
                        if (Language.Japanese())
                        {
                            url = "http://terms.example/android/policy/app_gm" + Config.PID + "_kiyaku.html";
                        }
                        else
                        {
                            url = "http://terms.example/android/en/policy/app_gm" + Config.PID + "_kiyaku.html";
                        }
                        if (!Canvas.OpenBrowser(url))
                        {
                            Push(MakeDialog(BririlinText.LT("通信に失敗しました")));
                        }
                    }
                    else
                    {
                        if (select_ == 101)
                        {
                            try
                            {
                                // Two system flags are set and each is saved on its own before the
                                // analytics count is sent. Any exception shows a save-failure
                                // message that includes type_ and the exception, and the screen
                                // stays open.
                                apdat_.sysSave_.ints[12] = 1;
                                apdat_.SaveSystem();
                                apdat_.sysSave_.ints[13] = 1;
                                apdat_.SaveSystem();
                                AppData.SendAnalytics("count", "first_boot_" + 214);
                            }
                            catch (System.Exception ex)
                            {
                                if (Config.PRINT)
                                {
                                    Log.Info(ex);
                                }
                                return Push(MakeDialog(LT("<0>【<1>】<2>", string.Concat(new object[]
                                {
                                    LT("セーブに失敗しました"),
                                    "\t",
                                    type_,
                                    "\t",
                                    ex
                                }))));
                            }
                            return Pop();
                        }
                        if (select_ == 102)
                        {
                            // select_ 102 removes every form rather than just closing this one.
                            formMan_.RemoveAllForms();
                            return true;
                        }
                    }
                }
            }
            else if (type_ == TYPE_ZISSEKI)
            {
                // Once event 51 has been seen, event 52 runs once before the list responds.
                if (apdat_.CheckAlreadyEvent(51) && !apdat_.CheckAlreadyEvent(52))
                {
                    apdat_.ExecEvent(52, null, null);
                    return true;
                }
                // A returning child triggers a full re-check. State 0 moves to 1 when its find
                // script holds, and state 1 moves to 2 when its clear script holds. Both checks
                // run in order, so one entry can go from 0 to 2 in a single pass.
                if (dialog_ != null)
                {
                    dialog_ = null;
                    for (int i = 0; i < apdat_.zissekiData_.Length; i++)
                    {
                        if (apdat_.zissekiData_[i] == null)
                        {
                            continue;
                        }
                        if (apdat_.zissekiData_[i].state_ == 0 && apdat_.CheckTermScript(apdat_.zissekiData_[i].findTermScript_, null))
                        {
                            apdat_.zissekiData_[i].ChangeState(1);
                        }
                        if (apdat_.zissekiData_[i].state_ == 1 && apdat_.CheckTermScript(apdat_.zissekiData_[i].clearTermScript_, null))
                        {
                            apdat_.zissekiData_[i].ChangeState(2);
                        }
                    }
                    // The list is rebuilt without states 0 and 3. Each state-2 entry is inserted
                    // at the front, so claimable ones come first in reverse order of the data.
                    // State-1 entries follow in data order.
                    ary1_ = new Vector();
                    for (int i = 0; i < apdat_.zissekiData_.Length; i++)
                    {
                        if (apdat_.zissekiData_[i] == null)
                        {
                            continue;
                        }
                        if (apdat_.zissekiData_[i].state_ == 0)
                        {
                            continue;
                        }
                        if (apdat_.zissekiData_[i].state_ == 3)
                        {
                            continue;
                        }
                        if (apdat_.zissekiData_[i].state_ == 2)
                        {
                            ary1_.InsertElementAt(apdat_.zissekiData_[i], 0);
                        }
                        else
                        {
                            ary1_.AddElement(apdat_.zissekiData_[i]);
                        }
                    }
                    // Scroll and selection are reset because the rebuilt list may be shorter than
                    // before.
                    scrollValue_ = 0;
                    select_ = 0;
                    touchScrollSpeed_ = 0f;
                    touchScrollDecimal_ = 0f;
                    touchDragDistance_ = 0f;
                    touchScroll_ = 0;
                    numElements_ = ary1_.Size();
                    numMaxElements_ = numElements_;
                    if (!apdat_.CheckAlreadyEvent(53))
                    {
                        apdat_.ExecEvent(53, null, null);
                        return true;
                    }
                }
                // A press starts a countdown as long as effect 60's animation, and the claim
                // happens when it reaches 0.
                if (frame2_ > 0)
                {
                    frame2_--;
                    if (frame2_ == 0)
                    {
                        int reward = 0;
                        // select_ 1000 claims every state-2 entry. It walks from the end so each
                        // RemoveElementAt leaves the indices still to visit unchanged. Otherwise
                        // only the selected row is claimed, and only when it is in state 2.
                        if (select_ == 1000)
                        {
                            for (int i = ary1_.Size() - 1; i >= 0; i--)
                            {
                                ZissekiData zissekiData = (ZissekiData)ary1_.ElementAt(i);
                                if (zissekiData.state_ == 2)
                                {
                                    reward += zissekiData.ticket_;
                                    zissekiData.ChangeState(3);
                                    ary1_.RemoveElementAt(i);
                                }
                            }
                        }
                        else
                        {
                            ZissekiData zissekiData = (ZissekiData)ary1_.ElementAt(select_);
                            if (zissekiData.state_ == 2)
                            {
                                reward += zissekiData.ticket_;
                                zissekiData.ChangeState(3);
                                ary1_.RemoveElementAt(select_);
                            }
                        }
                        // Only a claim worth more than 0 resets the list view, adds the medals and
                        // shows their total. A claim of 0 leaves the screen as it was.
                        if (reward > 0)
                        {
                            scrollValue_ = 0;
                            select_ = 0;
                            touchScrollSpeed_ = 0f;
                            touchScrollDecimal_ = 0f;
                            touchDragDistance_ = 0f;
                            touchScroll_ = 0;
                            numElements_ = ary1_.Size();
                            numMaxElements_ = numElements_;
                            apdat_.AddMedal(reward, 0);
                            dialog_ = new SubForm(TYPE_ZISSEKI_GET);
                            dialog_.value1_ = reward;
                            return Push(dialog_);
                        }
                    }
                }
                if (canvas_.CheckKeyPulse(1048576) && frame2_ <= 0)
                {
                    frame2_ = apdat_.resCom_.seb[60].GetMaxFrame() - 1;
                    apdat_.PlaySe(31);
                }
            }
            else if (type_ == TYPE_ZISSEKI_GET)
            {
                frame_ = ((frame_ + 1) % int.MaxValue);
                apdat_.resCom_.seb[8].Frame();
                if (canvas_.CheckKeyPulse(1048576))
                {
                    // The first press before frame 40 jumps to the end of the effect, and a later
                    // press closes the form.
                    if (frame_ < 40)
                    {
                        frame_ = 40;
                    }
                    else
                    {
                        return Pop();
                    }
                }
            }
            else if (type_ == TYPE_TICKET_RIREKI)
            {
                int oldPage = page_;
                if (canvas_.CheckKeyPulse(262144))
                {
                    // Both keys flip page_ between 0 and 1. Forward from 1 gives (1+1+2)%2 = 0,
                    // and back from 0 gives (0-1+2)%2 = 1.
                    page_ = (page_ + 1 + 2) % 2;
                }
                else if (canvas_.CheckKeyPulse(65536))
                {
                    page_ = (page_ - 1 + 2) % 2;
                }
                else
                {
                    if (apdat_.IsPushSoftLabel(3))
                    {
                        return Pop();
                    }
                    if (apdat_.IsPushSoftLabel(49))
                    {
                        // Soft label 49 replaces this screen with the restore form.
                        Pop();
                        return Push(new RestoreForm(null));
                    }
                }
                apdat_.RestoreHiSyouhigata();
                int leftLabel = configData_[type_][0];
                int rightLabel = configData_[type_][1];
                if (page_ == 1)
                {
                    SetSoftLabel(AppData.softLabels_[leftLabel], AppData.softLabels_[rightLabel], null, null);
                }
                else
                {
                    SetSoftLabel(AppData.softLabels_[leftLabel], AppData.softLabels_[rightLabel], null, null);
                }
                // A page switch recalculates the list size: page 0 counts ary2_ and page 1 counts
                // the coin log. The view is 17 pixels per row and TICKET_SHOP_LIST_Y_NUM rows
                // tall, so numMaxViewH_ comes back to that row count.
                if (oldPage != page_)
                {
                    if (page_ == 0)
                    {
                        numElements_ = ary2_.Size();
                    }
                    else
                    {
                        numElements_ = MyCoin.GetInstance().GetLog().Count<CoinLogRecord>();
                    }
                    numMaxElements_ = numElements_;
                    listViewH_ = 17 * TICKET_SHOP_LIST_Y_NUM;
                    numMaxViewW_ = TICKET_SHOP_LIST_X_NUM;
                    numMaxViewH_ = listViewH_ / 17;
                    listBoxHeight_ = 17;
                    space_ = 0;
                    scrollValue_ = 0;
                    select_ = 0;
                    touchScroll_ = 0;
                }
            }
            else if (type_ == TYPE_KAIZOU_POINT_GET || type_ == TYPE_KAIZOU_POINT_GET2)
            {
                frame_ = ((frame_ + 1) % int.MaxValue);
                apdat_.resCom_.seb[8].Frame();
                // After 10 frames the text layout advances. Once it ends, frame2_ counts up, and
                // it counts an extra step per frame once value3_ is set.
                if (frame_ >= 10)
                {
                    textLay_.Frame();
                    if (textLay_.IsEnd())
                    {
                        frame2_++;
                    }
                }
                if (value3_ != 0)
                {
                    frame2_++;
                }
                // For the first point type, event 122 runs once after the text ends and 24 more
                // frames pass. value3_ records that it ran.
                if (textLay_.IsEnd() && frame2_ >= 24 && type_ == TYPE_KAIZOU_POINT_GET && value3_ == 0)
                {
                    value3_ = 1;
                    apdat_.ExecEvent(122, null, null);
                    return true;
                }
                if (canvas_.CheckKeyPulse(1048576))
                {
                    // select_ 100 opens the upgrade list for the player's first equip. For the
                    // second type it uses the owned Equip whose equipData_ is the same object as
                    // equipData_[value2_], and falls back to the first equip when none matches.
                    if (select_ == 100)
                    {
                        select_ = 0;
                        SubForm subForm = new SubForm(TYPE_KAIZOU_LIST);
                        subForm.equip_ = apdat_.GetOwn().equip_[0];
                        if (type_ == TYPE_KAIZOU_POINT_GET2)
                        {
                            EquipData equipData = apdat_.equipData_[value2_];
                            for (int i = 0; i < apdat_.equips_.Size(); i++)
                            {
                                Equip equip = apdat_.equips_.ElementAt(i);
                                if (equip.equipData_ == equipData)
                                {
                                    subForm.equip_ = equip;
                                    break;
                                }
                            }
                        }
                        return Push(subForm);
                    }
                    // A press while the text is still running shows it all at once. Closing needs
                    // the text ended and frame2_ of at least 24.
                    if (textLay_.IsEnd())
                    {
                        if (frame2_ >= 24)
                        {
                            return Pop();
                        }
                    }
                    else
                    {
                        textLay_.Flush();
                    }
                }
            }
            else if (type_ == TYPE_SOUBI_IPPAI)
            {
                if (dialog_ != null)
                {
                    // The medal-shortage dialog leads to billing. A chosen base-equip row opens
                    // its upgrade screen, with the returned id as value1_.
                    if (dialog_.dialogId_ == DLGID_TICKET)
                    {
                        dialog_ = null;
                        return Push(new BillingForm(2));
                    }
                    if (dialog_.type_ == TYPE_KICHI_SOUBI_KYOUKA_LIST && dialog_.result_ != -1)
                    {
                        SubForm subForm = new SubForm(TYPE_KICHI_SOUBI_KYOUKA);
                        subForm.value1_ = dialog_.result_;
                        dialog_ = null;
                        return Push(subForm);
                    }
                    dialog_ = null;
                }
                // The screen closes by itself once the equip count fits the limit. Buying more
                // space or discarding equips therefore closes it on a later frame.
                if (apdat_.GetEquipNum() <= apdat_.GetEquipLimitNum())
                {
                    return Pop();
                }
                if (canvas_.CheckKeyPulse(1048576))
                {
                    if (select_ == 0)
                    {
                        // Row 0 spends 100 medals to raise the limit by 10, counting the purchase
                        // in save_.ints[57], and then runs event 104. With fewer medals the
                        // shortage dialog is shown instead.
                        if (apdat_.GetMedal() >= 100)
                        {
                            apdat_.SubMedal(100);
                            apdat_.save_.ints[57] = AppData.ClampMax(apdat_.save_.ints[57] + 1, int.MaxValue);
                            KairoService.GetInstance().AccessCounter(0, "soubi_box", 1, true);
                            apdat_.AddEquipLimitNum(10);
                            apdat_.ExecEvent(104, null, null);
                        }
                        else
                        {
                            dialog_ = apdat_.ExecEvent(96, null, null);
                            dialog_.dialogId_ = DLGID_TICKET;
                            return Push(dialog_);
                        }
                    }
                    else
                    {
                        if (select_ == 1)
                        {
                            dialog_ = new SubForm(TYPE_SOUBI_LIST_SUTERU);
                            return Push(dialog_);
                        }
                        if (select_ == 2)
                        {
                            dialog_ = new SubForm(TYPE_KICHI_SOUBI_KYOUKA_LIST);
                            return Push(dialog_);
                        }
                    }
                }
            }
            else if (type_ == TYPE_STAGE_CLEAR_BONUS)
            {
                StageData stageData = apdat_.stageData_[value1_];
                bool finished = false;
                // Any returning child moves the view to page 1. This covers a dialog from the
                // clear script and a return from the ranking screen.
                if (dialog_ != null)
                {
                    dialog_ = null;
                    page_ = 1;
                }
                frame_ = ((frame_ + 1) % int.MaxValue);
                if (page_ == 1)
                {
                    frame2_ = ((frame2_ + 1) % int.MaxValue);
                    if (frame2_ >= 10 && !apdat_.CheckAlreadyEvent(127))
                    {
                        apdat_.ExecEvent(127, null, null);
                        return true;
                    }
                }
                // Page 0 reveals the bonuses one at a time. With three bonuses the count is
                // 10+40+20 = 70 frames, and a press before that only jumps to the end.
                int waitFrames = 10 + (ary1_.Size() + 1) * 10 + 20;
                if (canvas_.CheckKeyPulse(1048576))
                {
                    if (page_ == 0)
                    {
                        if (frame_ < waitFrames)
                        {
                            frame_ = waitFrames;
                        }
                        else
                        {
                            // Once the reveal is done, each type-0 bonus runs the clear script. A
                            // script that returns a dialog leaves it in dialog_ and waits. Its
                            // return then moves the view to page 1 through the check at the top of
                            // this branch.
                            for (int i = 0; i < ary1_.Size(); i++)
                            {
                                object[] bonus = (object[])ary1_.ElementAt(i);
                                int bonusType = ((JInteger)bonus[0]).IntValue();
                                if (bonusType == 0)
                                {
                                    dialog_ = apdat_.ExecuteScript(stageData.clearScript_, false, null, null, 0);
                                    if (dialog_ != null)
                                    {
                                        return true;
                                    }
                                }
                            }
                            page_ = 1;
                        }
                    }
                    else if (page_ == 1)
                    {
                        // On page 1 the first press before frame2_ reaches 10 only skips ahead.
                        // After that, select_ 1 continues to rewards, and any other row opens the
                        // ranking for this stage at the current difficulty.
                        if (frame2_ < 10)
                        {
                            frame2_ = 10;
                        }
                        else
                        {
                            if (select_ == 1)
                            {
                                page_ = 2;
                            }
                            else
                            {
                                SubForm subForm = new SubForm(TYPE_NET_RANKING);
                                subForm.value1_ = stageData.id_;
                                subForm.value2_ = StageShopData.GetNanido();
                                return Push(subForm);
                            }
                        }
                    }
                }
                if (page_ == 2)
                {
                    // Page 2 takes one entry from reward_sennou_list_ per frame. Each entry [equip
                    // id, points] becomes a point screen, and the rewards are applied only once
                    // the list is empty.
                    if (apdat_.reward_sennou_list_.Size() > 0)
                    {
                        int[] reward = apdat_.reward_sennou_list_.FirstElement();
                        SubForm subForm = new SubForm(TYPE_KAIZOU_POINT_GET2);
                        subForm.value1_ = reward[1];
                        subForm.value2_ = reward[0];
                        apdat_.reward_sennou_list_.RemoveElement(reward);
                        return Push(subForm);
                    }
                    finished = true;
                }
                if (finished)
                {
                    for (int i = 0; i < ary1_.Size(); i++)
                    {
                        object[] bonus = (object[])ary1_.ElementAt(i);
                        int bonusType = ((JInteger)bonus[0]).IntValue();
                        if (bonusType == 0)
                        {
                            // Only the first clear-script entry is read. Code 9 adds an item, and
                            // code 10 adds a chip model that passes Check(64), plus its
                            // rotateRefId_ partner when that is not -1. A missing third field
                            // counts as 1.
                            int[] script = stageData.clearScript_[0];
                            if (script[0] == 9)
                            {
                                int count = (script.Length >= 3) ? script[2] : 1;
                                apdat_.itemData_[script[1]].AddStock(count);
                            }
                            else if (script[0] == 10)
                            {
                                ChipModel chipModel = apdat_.chipModels_[script[1]];
                                if (chipModel.Check(64))
                                {
                                    int count = (script.Length >= 3) ? script[2] : 1;
                                    apdat_.haveChipModels_[script[1]] += count;
                                    if (chipModel.rotateRefId_ != -1)
                                    {
                                        apdat_.haveChipModels_[chipModel.rotateRefId_] += count;
                                    }
                                }
                            }
                        }
                        else if (bonusType == 1)
                        {
                            // Type 1 adds the stage's clearMoney_, type 2 adds the friend points
                            // stored in the bonus entry, and type 3 adds the stored count to the
                            // material of the stage's boss item.
                            int money = stageData.clearMoney_;
                            apdat_.AddMoney(money);
                        }
                        else if (bonusType == 2)
                        {
                            int friendPoint = ((JInteger)bonus[1]).IntValue();
                            apdat_.AddFriendPoint(friendPoint);
                        }
                        else if (bonusType == 3)
                        {
                            int sozaiCount = ((JInteger)bonus[1]).IntValue();
                            SozaiData sozaiData = apdat_.sozaiData_[apdat_.itemData_[stageData.bossItem_].sozai_];
                            sozaiData.AddStock(sozaiCount);
                        }
                    }
                    // The battle bonus log is replaced with an empty array so the same bonuses are
                    // not listed again.
                    apdat_.battleBonusLog_ = new Vector[0];
                    return Pop();
                }
            }
            else if (type_ == TYPE_NEW_KICHI_EQUIP)
            {
                frame_ = ((frame_ + 1) % int.MaxValue);
                apdat_.resCom_.seb[8].Frame();
                if (canvas_.CheckKeyPulse(1048576))
                {
                    // The first press before frame 30 skips the effect, and a later press closes
                    // the form.
                    if (frame_ < 30)
                    {
                        frame_ = 30;
                    }
                    else
                    {
                        return Pop();
                    }
                }
            }
            else if (type_ == TYPE_HAZIMETE_FRIEND)
            {
                frame_ = ((frame_ + 1) % int.MaxValue);
                if (canvas_.CheckKeyPulse(1048576))
                {
                    // A press in the first 10 frames only skips ahead, and a later press closes
                    // the form.
                    if (frame_ < 10)
                    {
                        frame_ = 10;
                    }
                    else
                    {
                        return Pop();
                    }
                }
            }
            else if (type_ == TYPE_GETSUGAKU_LOGIN_BONUS)
            {
                frame_ = ((frame_ + 1) % int.MaxValue);
                // With debug commands on, key state 64 jumps frame_ to 700 and also counts as the
                // press below.
                if (Config.DEBUG_CMD && canvas_.CheckKeyState(64))
                {
                    frame_ = 700;
                }
                if (frame_ >= 70)
                {
                    apdat_.resCom_.seb[8].Frame();
                    if (canvas_.CheckKeyPulse(1048576) || (Config.DEBUG_CMD && canvas_.CheckKeyState(64)))
                    {
                        // Collecting adds 50 medals with code 3, resets save_.ints[61], stores the
                        // time in save_.lngs[7] and saves before closing.
                        apdat_.AddMedal(50, 3);
                        apdat_.save_.ints[61] = 0;
                        apdat_.save_.lngs[7] = AppData.GetTimeMillis();
                        apdat_.SaveGame(false, true);
                        return Pop();
                    }
                }
            }
            else if (type_ == TYPE_CONTINUE2)
            {
                frame_ = ((frame_ + 1) % int.MaxValue);
                if (canvas_.CheckKeyPulse(1048576) || (Config.DEBUG_CMD && canvas_.CheckKeyState(64)))
                {
                    // The first press before frame 100 skips the animation, and a later press
                    // closes the form.
                    if (frame_ < 100)
                    {
                        frame_ = 100;
                    }
                    else
                    {
                        return Pop();
                    }
                }
            }
            else if (type_ == TYPE_REACH_STAGE)
            {
                frame_ = ((frame_ + 1) % int.MaxValue);
                if (canvas_.CheckKeyPulse(1048576) || (Config.DEBUG_CMD && canvas_.CheckKeyState(64)))
                {
                    // A press before frame 40 only skips ahead, and a later press closes the form.
                    if (frame_ < 40)
                    {
                        frame_ = 40;
                    }
                    else
                    {
                        return Pop();
                    }
                }
            }
            else if (type_ == TYPE_SOUBI_KAIHATSU_ENTYOU)
            {
                if (canvas_.CheckKeyPulse(1048576))
                {
                    if (select_ == 0)
                    {
                        // Row 0 sets result_ to 1 for the parent. Any other row closes without
                        // changing result_.
                        result_ = 1;
                    }
                    return Pop();
                }
            }
            else if (type_ == TYPE_FRIEND_COST_OVER)
            {
                if (canvas_.CheckKeyPulse(1048576))
                {
                    // Row 0 returns result_ 1, and row 100 opens the item list on top while this
                    // screen stays open.
                    if (select_ == 0)
                    {
                        result_ = 1;
                    }
                    else if (select_ == 100)
                    {
                        return Push(new SubForm(TYPE_ITEM_LIST));
                    }
                    return Pop();
                }
            }
            // Every branch that did not return earlier reaches this shared close on soft label 3.
            if (apdat_.IsPushSoftLabel(3))
            {
                return Pop();
            }
            return true;
        }
    }
}
