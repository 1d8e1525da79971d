/*
 * Runs one frame of a SubForm's input handling and dispatches on type_ through a single if-else
 * chain. Each branch reads key presses from canvas_ and soft labels from apdat_, and updates the
 * form's counters (select_, page_, frame_). It then pushes a child form, pops itself, or hands
 * control to another form through the form manager. A branch that needs an answer keeps the pushed
 * child in dialog_ and reads that child's result_ on a later frame, after the child has been
 * popped. Types not handled here go to Update2. A branch that does not return early reaches a
 * shared tail that pops the form on soft label 3.
 */
using System;
using kairo.unity.ui;
using kairo.unity.form;
using kairo.unity.util;
using kairo.common.cfg;
using system;
using main;
using data;
using game;
using system.form;

namespace form
{
    public partial class SubForm : MyFormBase
    {
        /// <summary>
        /// Returns whatever the chosen Push, Pop or form-manager call returns, or true when the
        /// frame only changed state; for unhandled types it returns Update2's result directly.
        /// </summary>
        public bool Update1()
        {
            // Only the dialog branch uses this handle, to pop the dialog when a choice is
            // confirmed or cancelled.
            FormManager instance = FormManager.GetInstance();
            if (this.type_ == TYPE_DIALOG || this.type_ == TYPE_NO_MYMENU)
            {
                // This branch never reads dialog_, so a leftover reference is dropped on every
                // frame.
                if (this.dialog_ != null)
                {
                    this.dialog_ = null;
                }
                if (this.canvas_.CheckKeyRepeat(262144))
                {
                    // Key code 262144 moves the selection forward and wraps around; with 3
                    // buttons, select_ 2 becomes 0.
                    this.select_ = (this.select_ + 1) % this.selectButtons_.Length;
                }
                else if (this.canvas_.CheckKeyRepeat(65536))
                {
                    // Length is added before the modulo so the index stays non-negative; with 3
                    // buttons, select_ 0 becomes (0-1+3)%3 = 2.
                    this.select_ = (this.select_ - 1 + this.selectButtons_.Length) % this.selectButtons_.Length;
                }
                else if (this.canvas_.CheckKeyPulse(1048576) || (Config.DEBUG_CMD && this.canvas_.CheckKeyState(64)))
                {
                    // result_ is set before Pop so the form that holds this dialog in its dialog_
                    // can read the chosen index on its next update, as the main menu branch does.
                    this.result_ = this.select_;
                    instance.Pop();
                    // For TYPE_NO_MYMENU, choosing button 0 also opens Config.URL_SITE after the
                    // dialog is closed.
                    if (this.type_ == TYPE_NO_MYMENU && this.result_ == 0)
                    {
                        Canvas.OpenBrowser(Config.URL_SITE);
                    }
                }
                else if (this.apdat_.IsPushSoftLabel(3))
                {
                    // Soft label 3 closes the dialog without assigning result_.
                    instance.Pop();
                }
            }
            else if (this.type_ == TYPE_SHOP_MENU)
            {
                // The shop menu first runs event 78 once and spends that frame on it; after
                // CheckAlreadyEvent reports 78, this step is skipped.
                if (!this.apdat_.CheckAlreadyEvent(78))
                {
                    this.apdat_.ExecEvent(78, null, null);
                    return true;
                }
                // Event 124 runs once as well, but only after event 401 has already run.
                if (this.apdat_.CheckAlreadyEvent(401) && !this.apdat_.CheckAlreadyEvent(124))
                {
                    this.apdat_.ExecEvent(124, null, null);
                    return true;
                }
                if (this.canvas_.CheckKeyPulse(1048576))
                {
                    this.apdat_.RemoveAllSubForms();
                    if (this.select_ == 0)
                    {
                        // While a stage is current, building is refused with a dialog and the
                        // method returns before any menu removal.
                        if (this.apdat_.currentStage_ != null)
                        {
                            return this.Push(MakeDialog(MyFormBase.LT("ﾊﾞﾄﾙ中は建築できません。")));
                        }
                        this.Push(new SubForm(TYPE_BUILD));
                    }
                    else
                    {
                        if (this.select_ == 1)
                        {
                            BillingForm subForm = new BillingForm(2);
                            return this.Push(subForm);
                        }
                        if (this.select_ == 2)
                        {
                            this.Push(new SubForm(TYPE_ITEM_SHOP));
                        }
                        else if (this.select_ == 3)
                        {
                            this.Push(new SubForm(TYPE_GATYA_TOP));
                        }
                        else
                        {
                            if (this.select_ == 100)
                            {
                                // The subscription bonus path sets save_.ints[62] to 1 and shows
                                // InstallForm(0).
                                if (this.apdat_.IsSubscriptionBonus())
                                {
                                    this.apdat_.save_.ints[62] = 1;
                                    return this.Push(new InstallForm(0));
                                }
                                // If the named application is installed and save_.ints[62] is
                                // still 0, the flag is set and InstallForm(0) is shown, so this
                                // check applies only while the flag is 0.
                                if (AppData.CheckInstallAppli("net.welmelia.android.kairoclub") && this.apdat_.save_.ints[62] == 0)
                                {
                                    this.apdat_.save_.ints[62] = 1;
                                    return this.Push(new InstallForm(0));
                                }
                                // When neither condition holds, value1_ chooses the form: 0 gives
                                // InstallForm(0), any other value BillingForm(8).
                                if (this.value1_ == 0)
                                {
                                    return this.Push(new InstallForm(0));
                                }
                                return this.Push(new BillingForm(8));
                            }
                            else if (this.select_ == 200)
                            {
                                // The offerwall opens when tapjoyCounter_ is odd or bit 2048 of
                                // save_.ints[6] is clear. For example, counter 4 with the bit set
                                // opens the item shop on page 1 instead.
                                if (AppData.tapjoyCounter_ % 2 == 1 || !BitUtil.Check(this.apdat_.save_.ints[6], 2048))
                                {
                                    TapjoyForm.ShowOfferwall();
                                    return true;
                                }
                                SubForm subForm2 = new SubForm(TYPE_ITEM_SHOP);
                                subForm2.page_ = 1;
                                return this.Push(subForm2);
                            }
                        }
                    }
                    // Reached for select_ 0 outside battle, 2, 3 and any code not matched above;
                    // RemoveAllMenuForms' result becomes the return value.
                    return this.apdat_.RemoveAllMenuForms();
                }
            }
            else if (this.type_ == TYPE_MAIN_MENU)
            {
                // dialog_ holds a confirmation pushed by this menu on an earlier frame (codes 5
                // and 6 below); when it is popped, its answer is read here.
                if (this.dialog_ != null)
                {
                    if (this.dialog_.result_ == 0)
                    {
                        // Dialog id 99 opens Config.URL_SITE and keeps the menu open.
                        if (this.dialog_.dialogId_ == 99)
                        {
                            this.dialog_ = null;
                            Canvas.OpenBrowser(Config.URL_SITE);
                        }
                        else
                        {
                            if (this.dialog_.dialogId_ == 100)
                            {
                                this.apdat_.SaveGame(false, true);
                                this.dialog_ = null;
                                this.apdat_.frmStage_ = null;
                                this.apdat_.frmGame_ = new GameForm();
                                return formMan_.ChangeCurrentForm(this.apdat_.frmTitle_, false);
                            }
                            // Any other id answered 0, including the dialog from code 5 (which
                            // sets no id here), removes every form.
                            return formMan_.RemoveAllForms();
                        }
                    }
                    this.dialog_ = null;
                }
                if (this.apdat_.IsPushSoftLabel(11))
                {
                    Canvas.OpenBrowser(Config.URL_SITE);
                    return true;
                }
                // FrameMenu returns null while nothing is chosen; element 0 carries the chosen
                // entry code.
                int[] array = this.FrameMenu();
                if (array != null)
                {
                    int n = array[0];
                    if (n == 1)
                    {
                        this.Push(new SubForm(TYPE_SAVE));
                    }
                    else if (n == 2)
                    {
                        this.Push(new SubForm(TYPE_CONFIG));
                    }
                    else if (n == 3)
                    {
                        this.Push(new SubForm(TYPE_MANUAL));
                    }
                    else
                    {
                        if (n == 5)
                        {
                            this.dialog_ = MakeDialog(MyFormBase.LT("ゲームを終了します"), SubForm.BUTTONSTR_HAI_IIE, 1);
                            return this.Push(this.dialog_);
                        }
                        if (n == 6)
                        {
                            // The English text is used when En() is true; otherwise the localized
                            // text is used.
                            this.dialog_ = MakeDialog(MyFormBase.En() ? "Return to the title screen without saving?" : MyFormBase.LT("ゲームを保存せず\nタイトルへ戻りますか？"), SubForm.BUTTONSTR_HAI_IIE, 1);
                            this.dialog_.dialogId_ = 100;
                            return this.Push(this.dialog_);
                        }
                        if (n == 25)
                        {
                            this.Push(new SubForm(TYPE_KICHI));
                        }
                        else if (n == 23)
                        {
                            // The list opened from code 23 gets value3_ = 1.
                            SubForm subForm3 = new SubForm(TYPE_SYUMI_LIST);
                            subForm3.value3_ = 1;
                            this.Push(subForm3);
                        }
                        else if (n == 22)
                        {
                            this.Push(new SubForm(TYPE_KOSEI_LIST));
                        }
                        else if (n == 28)
                        {
                            this.Push(new SubForm(TYPE_AISYOU_LIST));
                        }
                        else if (n == 29)
                        {
                            this.Push(new SubForm(TYPE_LOGIN_BONUS));
                        }
                        else if (n == 12)
                        {
                            this.Push(new SubForm(TYPE_BUILD_GROUP_LIST));
                        }
                        else if (n == 30)
                        {
                            this.Push(new SubForm(TYPE_HENSHIN_LIST));
                        }
                        else if (n == 31)
                        {
                            this.Push(new SubForm(TYPE_ZISSEKI));
                        }
                        else if (n == 32)
                        {
                            this.Push(new SubForm(TYPE_FRIND_LIST));
                        }
                        else if (n == 33)
                        {
                            this.Push(new SubForm(TYPE_CUSTOMER_LIST));
                        }
                    }
                    // Menu forms are removed after any code, including codes that match no branch
                    // and push nothing.
                    return this.apdat_.RemoveAllMenuForms();
                }
            }
            else if (this.type_ == TYPE_TALK)
            {
                // The text layout and resCom_.seb[8] advance every frame, whether or not a key is
                // pressed.
                this.textLay_.Frame();
                this.apdat_.resCom_.seb[8].Frame();
                if (this.canvas_.CheckKeyPulse(1048576) || (Config.DEBUG_CMD && this.canvas_.CheckKeyState(64)))
                {
                    // A press on unfinished text calls Flush instead of advancing, so a later
                    // press is needed to move to the next page.
                    if (this.textLay_.IsEnd())
                    {
                        this.textIdx_++;
                        // textAry_ holds the pages of the current talk entry, and textIdx_ is the
                        // page shown.
                        if (this.textIdx_ < this.textAry_.Length)
                        {
                            this.textLay_.SetText(this.textAry_[this.textIdx_]);
                        }
                        else
                        {
                            // nextIndex_ -1 marks the last entry of the conversation, so the talk
                            // form closes.
                            if (this.nextIndex_ == -1)
                            {
                                return this.Pop();
                            }
                            // Talk entries are tab-separated: character index, next entry index,
                            // then text pages. For example, "3\t-1\tA\tB" gives humanCharaIndex_
                            // 3, nextIndex_ -1 and pages {"A","B"}.
                            string text = AppData.talks_[this.nextIndex_];
                            if (this.talkArg_ != null)
                            {
                                // talkArg_ substitutions are applied to the whole entry before
                                // splitting, so they can appear in any field.
                                text = StringUtil.Replace(text, this.talkArg_);
                            }
                            string[] array2 = StringUtil.Split(text, "\t");
                            int n3 = java.lang.JInteger.ParseInt(array2[0]);
                            // A character index of -1 means the value stored in save_.ints[8] is
                            // used; if that is also -1, index 0 is used.
                            if (n3 == -1)
                            {
                                n3 = this.apdat_.save_.ints[8];
                            }
                            if (n3 == -1)
                            {
                                n3 = 0;
                            }
                            this.humanCharaIndex_ = n3;
                            this.nextIndex_ = java.lang.JInteger.ParseInt(array2[1]);
                            this.textAry_ = new string[array2.Length - 2];
                            java.lang.JSystem.Arraycopy(array2, 2, this.textAry_, 0, array2.Length - 2);
                            this.textIdx_ = 0;
                            this.textLay_.SetText(this.textAry_[this.textIdx_]);
                        }
                    }
                    else
                    {
                        this.textLay_.Flush();
                    }
                }
            }
            else if (this.type_ == TYPE_EVENT)
            {
                // The event form counts frames; input is ignored until frame_ reaches 70.
                this.frame_ = (this.frame_ + 1) % int.MaxValue;
                if (Config.DEBUG_CMD && this.canvas_.CheckKeyState(64))
                {
                    // With DEBUG_CMD, holding key state 64 sets the counter to 700, past the
                    // 70-frame wait.
                    this.frame_ = 700;
                }
                if (this.frame_ >= 70)
                {
                    this.apdat_.resCom_.seb[8].Frame();
                    if (this.canvas_.CheckKeyPulse(1048576) || (Config.DEBUG_CMD && this.canvas_.CheckKeyState(64)))
                    {
                        // page_ indexes eventIds_; each confirm press loads the next event through
                        // SetEvent.
                        this.page_++;
                        if (this.page_ < this.eventIds_.Length)
                        {
                            try
                            {
                                this.SetEvent(this.page_);
                            }
                            catch (Exception ex)
                            {
                                // A failure in SetEvent is logged only when Config.PRINT is set,
                                // and the form closes either way.
                                if (Config.PRINT)
                                {
                                    Log.Info(ex);
                                }
                                return this.Pop();
                            }
                        }
                        else
                        {
                            // Advancing past the last event id closes the form.
                            return this.Pop();
                        }
                    }
                }
            }
            else if (this.type_ == TYPE_CONFIG)
            {
                // frame_ cycles through 0..19 in the config screen.
                this.frame_ = (this.frame_ + 1) % 20;
                // Key codes 131072 and 524288 move between config entries, wrapping at both ends
                // of CONFIG_NAMES.
                if (this.canvas_.CheckKeyRepeat(131072))
                {
                    this.select_ = (this.select_ - 1 + SubForm.CONFIG_NAMES.Length) % SubForm.CONFIG_NAMES.Length;
                }
                if (this.canvas_.CheckKeyRepeat(524288))
                {
                    this.select_ = (this.select_ + 1) % SubForm.CONFIG_NAMES.Length;
                }
                // The current value of the selected entry is read from its touch control in
                // CONFIG_VALUES, with 0 passed as the second argument.
                int n4 = this.GetTouchValue(SubForm.CONFIG_VALUES[this.select_], 0);
                // For reversed entries the stored value is flipped with (n+1)%2 (0↔1), so the
                // adjustment below works on the displayed value.
                if (SubForm.CONFIG_VALUE_REVERSE[this.select_])
                {
                    n4 = (n4 + 1) % 2;
                }
                // n5 keeps the value before input so that only a real change is written back.
                int n5 = n4;
                if (this.canvas_.CheckKeyRepeat(65536))
                {
                    // Values are clamped to 0..CONFIG_VALUE_MAX-1 rather than wrapped. With a
                    // maximum of 3, decreasing 0 stays 0 and increasing 2 stays 2.
                    n4 = AppData.Clamp(n4 - 1, 0, SubForm.CONFIG_VALUE_MAX[this.select_] - 1);
                }
                if (this.canvas_.CheckKeyRepeat(262144))
                {
                    n4 = AppData.Clamp(n4 + 1, 0, SubForm.CONFIG_VALUE_MAX[this.select_] - 1);
                }
                if (n5 != n4)
                {
                    // The flip is undone before storing, so reversed entries keep their own stored
                    // sense.
                    if (SubForm.CONFIG_VALUE_REVERSE[this.select_])
                    {
                        n4 = (n4 + 1) % 2;
                    }
                    this.SetTouchValue(SubForm.CONFIG_VALUES[this.select_], n4);
                }
                if (this.apdat_.IsPushSoftLabel(3))
                {
                    try
                    {
                        // Soft label 3 saves system settings. A save failure is only logged, and
                        // the form still closes.
                        this.apdat_.SaveSystem();
                    }
                    catch (Exception ex2)
                    {
                        if (Config.PRINT)
                        {
                            Log.Info(ex2);
                        }
                    }
                    return this.Pop();
                }
            }
            else if (this.type_ == TYPE_MANUAL)
            {
                this.frame_ = (this.frame_ + 1) % 20;
                // frame2_ keeps growing while frame_ cycles through 0..19.
                this.frame2_ = (this.frame2_ + 1) % int.MaxValue;
                // This local copy of the page shadows the field and holds the page before input,
                // to detect a change.
                int page_ = this.page_;
                if (this.canvas_.CheckKeyRepeat(262144))
                {
                    // Key codes 262144 and 65536 step through manualTexts_ with wraparound in both
                    // directions.
                    this.page_ = (this.page_ + 1) % this.apdat_.manualTexts_.Length;
                }
                if (this.canvas_.CheckKeyRepeat(65536))
                {
                    this.page_ = (this.page_ - 1 + this.apdat_.manualTexts_.Length) % this.apdat_.manualTexts_.Length;
                }
                // The text is reset and flushed only when the page actually changed, not on every
                // frame.
                if (page_ != this.page_)
                {
                    this.textLay_.SetText(this.apdat_.manualTexts_[this.page_]);
                    this.textLay_.Flush();
                }
                if (this.apdat_.IsPushSoftLabel(3))
                {
                    return this.Pop();
                }
            }
            else if (this.type_ == TYPE_SAVE)
            {
                // Saving is split across updates: state 0 only moves to 1, state 1 runs the save
                // once, and state 2 waits for the user.
                if (this.saveState_ == 0)
                {
                    this.saveState_ = 1;
                }
                else if (this.saveState_ == 1)
                {
                    try
                    {
                        // On success text_ shows the completion message; any exception is caught
                        // so the form still reaches state 2.
                        system.KairoService.GetInstance().SaveAll();
                        this.text_ = MyFormBase.LT("ゲームセーブ完了");
                    }
                    catch (Exception ex3)
                    {
                        if (Config.PRINT)
                        {
                            Log.Info(ex3);
                        }
                        // The failure text fills a localized template with three tab-separated
                        // arguments: the failure message, apdat_.saveLine_ and the exception text.
                        this.text_ = MyFormBase.LT("<0>【<1>】<2>", MyFormBase.LT("セーブに失敗しました") + "\t" + this.apdat_.saveLine_ + "\t" + ex3);
                    }
                    this.saveState_ = 2;
                }
                else if (this.saveState_ == 2 && this.apdat_.IsPushSoftLabel(3, 1048576))
                {
                    // In state 2, soft label 3 or key 1048576 closes the form.
                    return this.Pop();
                }
            }
            else if (this.type_ == TYPE_NEWS)
            {
                // Paging in the news form wraps at both ends; with pagesNum_ 3, page 0 moves back
                // to 2.
                this.frame_ = (this.frame_ + 1) % 20;
                if (this.canvas_.CheckKeyRepeat(65536))
                {
                    this.page_ = (this.page_ - 1 + this.pagesNum_) % this.pagesNum_;
                }
                if (this.canvas_.CheckKeyRepeat(262144))
                {
                    this.page_ = (this.page_ + 1 + this.pagesNum_) % this.pagesNum_;
                }
                // Confirming does not wrap: with pagesNum_ 3, page 2 becomes 3 and the form
                // closes.
                if (this.canvas_.CheckKeyPulse(1048576) || (Config.DEBUG_CMD && this.canvas_.CheckKeyState(64)))
                {
                    this.page_++;
                    if (this.page_ >= this.pagesNum_)
                    {
                        return this.Pop();
                    }
                }
            }
            else if (this.type_ == TYPE_WAIT)
            {
                // value1_ counts down one per update; a value of 3 closes the form on the third
                // update, and a value of 0 or less closes it on the first.
                this.value1_--;
                if (this.value1_ <= 0)
                {
                    return this.Pop();
                }
            }
            else if (this.type_ == TYPE_BUILD)
            {
                // The build screen runs event 79 once, then event 114 once after event 401,
                // spending a whole frame on each.
                if (!this.apdat_.CheckAlreadyEvent(79))
                {
                    this.apdat_.ExecEvent(79, null, null);
                    return true;
                }
                if (!this.apdat_.CheckAlreadyEvent(114) && this.apdat_.CheckAlreadyEvent(401))
                {
                    this.apdat_.ExecEvent(114, null, null);
                    return true;
                }
                if (this.dialog_ != null)
                {
                    this.InitBuild();
                    this.dialog_ = null;
                }
                if (this.canvas_.CheckKeyPulse(1048576))
                {
                    // A selection inside the current category's list picks an entry; a selection
                    // at or beyond its length opens the map-chip gacha.
                    if (this.select_ < this.buildList_[this.buildCategory_].Length)
                    {
                        // In an entry, element 0 is -1 for destruct mode or -2 for chip mode;
                        // otherwise element 1 indexes chipModels_.
                        int[] array3 = this.buildList_[this.buildCategory_][this.select_];
                        if (array3[0] == -1)
                        {
                            // The game form is made current before its mode is set, so the mode
                            // applies to the form now in front.
                            formMan_.ChangeCurrentForm(this.apdat_.frmGame_, false);
                            this.apdat_.frmGame_.DestructMode();
                            return true;
                        }
                        if (array3[0] == -2)
                        {
                            formMan_.ChangeCurrentForm(this.apdat_.frmGame_, false);
                            this.apdat_.frmGame_.ChangeChipMode();
                            return true;
                        }
                        ChipModel chipModel_ = this.apdat_.chipModels_[array3[1]];
                        SubForm subForm4 = new SubForm(TYPE_BUILD_CONFIRM);
                        subForm4.chipModel_ = chipModel_;
                        subForm4.buildCategory_ = this.buildCategory_;
                        // All real chip models of the category, skipping -1 and -2 entries, are
                        // collected so the confirm form can cycle through them.
                        java.util.Vector ary2_ = new java.util.Vector();
                        for (int i = 0; i < this.buildList_[this.buildCategory_].Length; i++)
                        {
                            int[] array4 = this.buildList_[this.buildCategory_][i];
                            if (array4[0] != -1)
                            {
                                if (array4[0] != -2)
                                {
                                    ((global::java.util.Vector)ary2_).AddElement(this.apdat_.chipModels_[array4[1]]);
                                }
                            }
                        }
                        subForm4.ary2_ = ary2_;
                        return this.Push(subForm4);
                    }
                    FukubikiData mapChipGatya = FukubikiData.GetMapChipGatya();
                    this.dialog_ = new SubForm(TYPE_GATYA);
                    this.dialog_.value5_ = mapChipGatya.id_;
                    return this.Push(this.dialog_);
                }
                else if (this.apdat_.IsPushSoftLabel(12))
                {
                    SubForm subForm5 = new SubForm(TYPE_BUILD_INFO);
                    // Soft label 12 opens info for the selected entry, using element 1 of that
                    // entry as the chip model index.
                    subForm5.chipModel_ = this.apdat_.chipModels_[this.buildList_[this.buildCategory_][this.select_][1]];
                    return this.Push(subForm5);
                }
                else if (this.apdat_.IsPushSoftLabel(3))
                {
                    return this.Pop();
                }
            }
            else if (this.type_ == TYPE_BUILD_GROUP_LIST)
            {
                if (this.canvas_.CheckKeyPulse(1048576))
                {
                    SubForm subForm6 = new SubForm(TYPE_BUILD_INFO2);
                    // Confirming in the group list opens the second info type for the selected
                    // entry of the current category.
                    subForm6.chipModel_ = this.apdat_.chipModels_[this.buildList_[this.buildCategory_][this.select_][1]];
                    return this.Push(subForm6);
                }
            }
            else if (this.type_ == TYPE_BUILD_LIST_FRIEND_JOIN)
            {
                this.frame_ = (this.frame_ + 1) % int.MaxValue;
                // Event 154 runs on the update where frame_ reaches 1, and that frame ends there.
                if (this.frame_ == 1)
                {
                    this.apdat_.ExecEvent(154, null, null);
                    return true;
                }
                if (this.canvas_.CheckKeyPulse(1048576))
                {
                    // ary1_ holds Building objects. The chosen one's map chip is left in mapchip_
                    // before the form closes, so the caller can read it.
                    Building building = (Building)((global::java.util.Vector)this.ary1_).ElementAt(this.select_);
                    this.mapchip_ = building.GetMapChip();
                    return this.Pop();
                }
            }
            else if (this.type_ == TYPE_BUILD_INFO)
            {
                Building building2 = null;
                // building2 stays null when no map chip was given, and several branches below test
                // for that.
                if (this.mapchip_ != null)
                {
                    building2 = this.mapchip_.GetBuilding();
                }
                // For a model of type 16, once event 125 has run and before event 131 has, event
                // 131 fires if any human with a friend has no home. The form it returns is kept in
                // dialog_.
                if (building2 != null && building2.GetModel().type_ == 16 && this.apdat_.CheckAlreadyEvent(125) && !this.apdat_.CheckAlreadyEvent(131))
                {
                    bool flag = false;
                    for (int j = 0; j < this.apdat_.humans_.Size(); j++)
                    {
                        Human human = this.apdat_.humans_.ElementAt(j);
                        if (human.friend_ != null)
                        {
                            if (human.home_ == null)
                            {
                                flag = true;
                            }
                        }
                    }
                    if (flag)
                    {
                        this.dialog_ = this.apdat_.ExecEvent(131, null, null);
                        return true;
                    }
                }
                // Any child kept in dialog_ (the event 131 form or the employ menu) is checked on
                // return: a result other than -1 closes this info form, and -1 only clears
                // dialog_.
                if (this.dialog_ != null)
                {
                    int result_2 = this.dialog_.result_;
                    this.dialog_ = null;
                    if (result_2 != -1)
                    {
                        return this.Pop();
                    }
                }
                this.frame_ = (this.frame_ + 1) % 20;
                // num is the page count: 2 for a finished building, 1 while constructing, 0 with
                // no building. With num 1, page_ stays 0, since (0-1+1)%1 = 0.
                int num = 2;
                if (building2 != null && building2.IsConstructing())
                {
                    num = 1;
                }
                if (building2 == null)
                {
                    num = 0;
                }
                if (num > 0 && this.canvas_.CheckKeyPulse(131072))
                {
                    this.page_ = (this.page_ - 1 + num) % num;
                }
                else if (num > 0 && this.canvas_.CheckKeyPulse(524288))
                {
                    this.page_ = (this.page_ + 1 + num) % num;
                }
                // For model type 8, select2_ 100 levels up, 0 opens equipment and 1 closes. Each
                // handled choice resets select2_ to -1 so the next press is not treated as the
                // same choice.
                if (building2 != null && building2.GetModel().type_ == 8)
                {
                    if (this.canvas_.CheckKeyPulse(1048576) && this.select2_ != -1)
                    {
                        if (this.select2_ == 100)
                        {
                            this.select2_ = -1;
                            if (this.apdat_.currentStage_ != null)
                            {
                                return this.Push(MakeDialog(MyFormBase.LT("ﾊﾞﾄﾙ中はﾚﾍﾞﾙｱｯﾌﾟ\nできません。")));
                            }
                            // The level-up confirm gets ary1_ with this chipModel_ first, followed
                            // by the models of all non-null child buildings.
                            SubForm subForm7 = new SubForm(TYPE_BUILD_LEVEL_UP_CONFIRM);
                            subForm7.chipModel_ = this.chipModel_;
                            subForm7.ary1_ = new java.util.Vector();
                            ((global::java.util.Vector)subForm7.ary1_).AddElement(this.chipModel_);
                            if (building2.children_ != null)
                            {
                                for (int k = 0; k < building2.children_.Length; k++)
                                {
                                    Building building3 = building2.children_[k];
                                    if (building3 != null)
                                    {
                                        ((global::java.util.Vector)subForm7.ary1_).AddElement(building3.GetModel());
                                    }
                                }
                            }
                            return this.Push(subForm7);
                        }
                        if (this.select2_ == 0)
                        {
                            this.select2_ = -1;
                            SubForm subForm8 = new SubForm(TYPE_KICHI_SOUBI);
                            return this.Push(subForm8);
                        }
                        if (this.select2_ == 1)
                        {
                            this.select2_ = -1;
                            return this.Pop();
                        }
                    }
                }
                else if (this.mapchip_ != null && building2 != null && building2.resident_ == null && this.chipModel_.type_ == 16)
                {
                    if (this.canvas_.CheckKeyPulse(1048576))
                    {
                        if (this.select2_ == 100)
                        {
                            this.select2_ = -1;
                            if (this.apdat_.currentStage_ != null)
                            {
                                return this.Push(MakeDialog(MyFormBase.LT("ﾊﾞﾄﾙ中はﾚﾍﾞﾙｱｯﾌﾟ\nできません。")));
                            }
                            SubForm subForm9 = new SubForm(TYPE_BUILD_LEVEL_UP_CONFIRM);
                            subForm9.chipModel_ = this.chipModel_;
                            subForm9.ary1_ = new java.util.Vector();
                            ((global::java.util.Vector)subForm9.ary1_).AddElement(this.chipModel_);
                            if (building2.children_ != null)
                            {
                                for (int l = 0; l < building2.children_.Length; l++)
                                {
                                    Building building4 = building2.children_[l];
                                    if (building4 != null)
                                    {
                                        ((global::java.util.Vector)subForm9.ary1_).AddElement(building4.GetModel());
                                    }
                                }
                            }
                            return this.Push(subForm9);
                        }
                        if (this.select2_ != -1)
                        {
                            this.select2_ = -1;
                            this.dialog_ = new SubForm(TYPE_EMPLOY_MENU);
                            this.dialog_.mapchip_ = this.mapchip_;
                            return this.Push(this.dialog_);
                        }
                    }
                }
                else if (this.mapchip_ != null && building2 != null && this.chipModel_.type_ == 16)
                {
                    if (this.canvas_.CheckKeyPulse(1048576) && this.select2_ != -1)
                    {
                        if (this.select2_ == 0)
                        {
                            this.select2_ = -1;
                            // Choice 0 closes the form while the building is constructing;
                            // otherwise it shows the resident's info.
                            if (building2.IsConstructing())
                            {
                                return this.Pop();
                            }
                            if (building2.resident_ != null)
                            {
                                // This form is popped first so the resident info form replaces it
                                // rather than stacking above it.
                                this.Pop();
                                SubForm subForm10 = new SubForm(TYPE_RESIDENT_INFO);
                                subForm10.human_ = building2.resident_;
                                subForm10.ary1_ = new java.util.Vector();
                                ((global::java.util.Vector)subForm10.ary1_).AddElement(subForm10.human_);
                                return this.Push(subForm10);
                            }
                        }
                        else
                        {
                            if (this.select2_ == 1)
                            {
                                this.select2_ = -1;
                                // The first time (save_.ints[43] is 0), choice 1 runs event 108
                                // instead of opening the auto settings.
                                if (this.apdat_.save_.ints[43] == 0)
                                {
                                    this.apdat_.ExecEvent(108, null, null);
                                    return true;
                                }
                                return this.Push(new SubForm(TYPE_ZIDOU_SETTEI));
                            }
                            if (this.select2_ == 100)
                            {
                                this.select2_ = -1;
                                if (this.apdat_.currentStage_ != null && this.apdat_.currentStage_ != null)
                                {
                                    return this.Push(MakeDialog(MyFormBase.LT("ﾊﾞﾄﾙ中はﾚﾍﾞﾙｱｯﾌﾟ\nできません。")));
                                }
                                SubForm subForm11 = new SubForm(TYPE_BUILD_LEVEL_UP_CONFIRM);
                                subForm11.chipModel_ = this.chipModel_;
                                subForm11.ary1_ = new java.util.Vector();
                                ((global::java.util.Vector)subForm11.ary1_).AddElement(this.chipModel_);
                                if (building2.children_ != null)
                                {
                                    for (int m = 0; m < building2.children_.Length; m++)
                                    {
                                        Building building5 = building2.children_[m];
                                        if (building5 != null)
                                        {
                                            ((global::java.util.Vector)subForm11.ary1_).AddElement(building5.GetModel());
                                        }
                                    }
                                }
                                return this.Push(subForm11);
                            }
                            // Choice 4000 opens the item shop on page 1.
                            if (this.select2_ == 4000)
                            {
                                SubForm subForm12 = new SubForm(TYPE_ITEM_SHOP);
                                subForm12.page_ = 1;
                                return this.Push(subForm12);
                            }
                        }
                    }
                }
                else if (building2 != null && building2.IsSaikutsu())
                {
                    // For these buildings, choice 0 closes the form, choice 1 follows the same
                    // event-108 rule as above, and choice 4000 opens the item shop on page 1.
                    if (this.canvas_.CheckKeyPulse(1048576))
                    {
                        if (this.select2_ != -1)
                        {
                            if (this.select2_ == 0)
                            {
                                if (building2.IsConstructing())
                                {
                                    return this.Pop();
                                }
                                if (building2.IsWaitSaikutsu())
                                {
                                    return this.Pop();
                                }
                                return this.Pop();
                            }
                            else
                            {
                                if (this.select2_ == 1)
                                {
                                    this.select2_ = -1;
                                    if (this.apdat_.save_.ints[43] == 0)
                                    {
                                        this.apdat_.ExecEvent(108, null, null);
                                        return true;
                                    }
                                    return this.Push(new SubForm(TYPE_ZIDOU_SETTEI));
                                }
                                if (this.select2_ == 4000)
                                {
                                    SubForm subForm13 = new SubForm(TYPE_ITEM_SHOP);
                                    subForm13.page_ = 1;
                                    return this.Push(subForm13);
                                }
                            }
                        }
                        else
                        {
                            this.select2_ = -1;
                        }
                    }
                }
                else if (this.canvas_.CheckKeyPulse(1048576))
                {
                    // For every other building, select2_ 100 opens the level-up confirm with the
                    // same model list as above, and any other set choice closes the form.
                    if (this.select2_ == 100)
                    {
                        this.select2_ = -1;
                        SubForm subForm14 = new SubForm(TYPE_BUILD_LEVEL_UP_CONFIRM);
                        subForm14.chipModel_ = this.chipModel_;
                        subForm14.ary1_ = new java.util.Vector();
                        ((global::java.util.Vector)subForm14.ary1_).AddElement(this.chipModel_);
                        if (building2.children_ != null)
                        {
                            for (int n3 = 0; n3 < building2.children_.Length; n3++)
                            {
                                Building building6 = building2.children_[n3];
                                if (building6 != null)
                                {
                                    ((global::java.util.Vector)subForm14.ary1_).AddElement(building6.GetModel());
                                }
                            }
                        }
                        return this.Push(subForm14);
                    }
                    if (this.select2_ != -1)
                    {
                        this.select2_ = -1;
                        if (building2 == null)
                        {
                            return this.Pop();
                        }
                        if (building2 != null && building2.IsConstructing())
                        {
                            return this.Pop();
                        }
                        return this.Pop();
                    }
                }
                // Soft label 3 closes the info form from any building branch that did not return.
                if (this.apdat_.IsPushSoftLabel(3))
                {
                    return this.Pop();
                }
            }
            else if (this.type_ == TYPE_BUILD_CONFIRM || this.type_ == TYPE_BUILD_INFO2)
            {
                if (this.type_ == TYPE_BUILD_CONFIRM)
                {
                    if (this.canvas_.CheckKeyRepeat(65536))
                    {
                        int num2 = this.ary2_.IndexOf(this.chipModel_);
                        num2 = (num2 - 1 + this.ary2_.Size()) % this.ary2_.Size();
                        this.chipModel_ = (ChipModel)((global::java.util.Vector)this.ary2_).ElementAt(num2);
                    }
                    else if (this.canvas_.CheckKeyRepeat(262144))
                    {
                        int num3 = this.ary2_.IndexOf(this.chipModel_);
                        num3 = (num3 + 1 + this.ary2_.Size()) % this.ary2_.Size();
                        this.chipModel_ = (ChipModel)((global::java.util.Vector)this.ary2_).ElementAt(num3);
                    }
                }
                if (this.canvas_.CheckKeyPulse(1048576))
                {
                    // select_ 1 starts building; any other selection opens the level-up confirm
                    // for the current model.
                    if (this.select_ == 1)
                    {
                        ChipModel chipModel_2 = this.chipModel_;
                        int price = chipModel_2.GetPrice();
                        // Models flagged with Check(64) are limited by count: with no stock left
                        // in haveChipModels_, this form is replaced by a message dialog.
                        if (chipModel_2.Check(64) && this.apdat_.haveChipModels_[chipModel_2.id_] <= 0)
                        {
                            this.Pop();
                            return this.Push(MakeDialog(MyFormBase.LT("数が足りません\n既存の設置物を撤去して下さい")));
                        }
                        // Only a positive price is checked against GetMoney, so free models always
                        // pass.
                        if (price > 0 && price > this.apdat_.GetMoney())
                        {
                            this.Pop();
                            return this.Push(MakeDialog(MyFormBase.LT("資金が足りません")));
                        }
                        // Sub forms are cleared and the game form becomes current with its effect
                        // wait and rotation reset. Category 3 enters attachment mode and every
                        // other category enters normal build mode.
                        this.apdat_.RemoveAllSubForms();
                        this.apdat_.frmGame_.buildEffectWait_ = 0;
                        this.formMan_.ChangeCurrentForm(this.apdat_.frmGame_, false);
                        this.apdat_.frmGame_.buildRotate_ = 0;
                        if (this.buildCategory_ == 3)
                        {
                            this.apdat_.frmGame_.BuildAttachmentMode(chipModel_2.id_);
                        }
                        else
                        {
                            this.apdat_.frmGame_.BuildMode(chipModel_2.id_);
                        }
                        // A one-time hint talk follows the mode change: game state 1 uses bit
                        // 268435456 and state 6 uses bit 536870912 of save_.ints[6]. The bit is
                        // set after pushing, so each hint shows once.
                        if (this.apdat_.frmGame_.state_ == 1 && !BitUtil.Check(this.apdat_.save_.ints[6], 268435456))
                        {
                            this.Push(MakeTalkForm(0, MyFormBase.LT("画面をスクロールしながら建てる場所を選びます。建物をタッチしながら動かせば細かい調整もできます。"), string.Empty));
                            this.apdat_.save_.ints[6] |= 268435456;

                        }
                        else if (this.apdat_.frmGame_.state_ == 6 && !BitUtil.Check(this.apdat_.save_.ints[6], 536870912))
                        {
                            this.Push(MakeTalkForm(0, MyFormBase.LT("これから道を敷きます!!<br>敷き始めたい場所をタッチで決めると、そのままドラッグで道を伸ばせます。"), string.Empty));
                            this.apdat_.save_.ints[6] |= 536870912;
                        }
                        
                        return true;
                    }
                    SubForm subForm15 = new SubForm(TYPE_BUILD_LEVEL_UP_CONFIRM);
                    subForm15.chipModel_ = this.chipModel_;
                    return this.Push(subForm15);
                }
            }
            else if (this.type_ == TYPE_ZIDOU_SETTEI)
            {
                this.frame_ = (this.frame_ + 1) % int.MaxValue;
                // The auto-settings screen runs event 155 once, on its first update, before taking
                // input.
                if (!this.apdat_.CheckAlreadyEvent(155))
                {
                    this.apdat_.ExecEvent(155, null, null);
                    return true;
                }
                // This screen always has two pages, and left/right paging wraps between them.
                int num4 = 2;
                if (this.canvas_.CheckKeyPulse(131072))
                {
                    this.page_ = (this.page_ - 1 + num4) % num4;
                }
                else if (this.canvas_.CheckKeyPulse(524288))
                {
                    this.page_ = (this.page_ + 1 + num4) % num4;
                }
                if (this.canvas_.CheckKeyPulse(1048576))
                {
                    // select_ codes map to settings: 100/101 set save_.ints[30] to 0/1, and
                    // 200–202 set save_.ints[31] to 0–2.
                    if (this.select_ == 100)
                    {
                        this.apdat_.save_.ints[30] = 0;
                    }
                    else if (this.select_ == 101)
                    {
                        this.apdat_.save_.ints[30] = 1;
                    }
                    else if (this.select_ == 200)
                    {
                        this.apdat_.save_.ints[31] = 0;
                    }
                    else if (this.select_ == 201)
                    {
                        this.apdat_.save_.ints[31] = 1;
                    }
                    else if (this.select_ == 202)
                    {
                        this.apdat_.save_.ints[31] = 2;
                    }
                    else if (this.select_ >= 1000)
                    {
                        int num5 = this.select_ - 1000;
                        this.apdat_.sozaiData_[num5].auto_ = !this.apdat_.sozaiData_[num5].auto_;
                    }
                }
            }
            else
            {
                // Types not handled above go to Update2, and its result is returned without the
                // shared soft-label check below.
                return this.Update2();
            }
            // Shared tail for branches that did not return: soft label 3 closes the form.
            if (this.apdat_.IsPushSoftLabel(3))
            {
                return this.Pop();
            }
            return true;
        }
    }
}
