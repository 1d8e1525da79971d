/*
 * Sets up a SubForm for the screen kind stored in type_ and decides whether Init succeeded. Init
 * first prepares state every kind shares: cached singletons, the soft-key labels, the view size
 * and the sizes of the grid lists. When no other SubForm or form with id 7 is open, it also
 * rebuilds the game form's draw order. A switch on type_ then fills the per-screen fields (ary1_,
 * ary2_, list1_, qlist1_, buildList_ and the list scroll metrics) from AppData and the save ints.
 * Kinds without a case here go to Init2.
 */
using kairo;
using kairo.common;
using kairo.common.cfg;
using kairo.unity;
using kairo.unity.form;
using kairo.unity.ui;
using kairo.unity.util;
using java.lang;
using java.util;
using data;
using main;
using game;
using system;
using system.form;

namespace form
{
    public partial class SubForm : MyFormBase
    {
        /// <summary>
        /// Runs once when the form is set up, after type_ and any inputs such as page_, value1_,
        /// value5_, mapchip_ or equip_ have been set. Returns true once the screen is ready, or
        /// Init2's result for kinds not handled here. The gacha screen instead returns whatever
        /// Push gives for its replacement dialog.
        /// </summary>
        public override bool Init()
        {
            // The base setup runs first, and its result is not used. Every field set below
            // therefore overrides what the base class left behind.
            base.Init();

            if (Config.PRINT)
            {
                Log.Info("SubForm.init " + type_, null);
            }

            // Asks for a collection before this screen allocates its lists and text layouts.
            JSystem.Gc();

            // These singletons are cached in fields, because both the switch below and the z-sort
            // check use them.
            apdat_ = AppData.GetInstance();
            canvas_ = Canvas.GetInstance();
            formMan_ = FormManager.GetInstance();
            // Recomputes the key state on the canvas before the screen starts reading input.
            canvas_.DecideKeyState();

            // -1 is the default when no jingle is set. Cases such as 11, 20, 21 and 46 overwrite
            // it with a jingle number.
            jingle_ = -1;
            // frame_ is reset to 0 for each screen kind. Case 32 may skip ahead by setting it to
            // 1000.
            frame_ = 0;

            Vector ary1 = new Vector();

            // Each configData_ row is keyed by type_. Its first two entries are indexes into
            // AppData.softLabels_ for the left and right soft-key labels, so both must fall inside
            // that array.
            int[] configData = configData_[type_];
            int softLabelL = configData[0];
            int softLabelR = configData[1];
            SetSoftLabel(AppData.softLabels_[softLabelL], AppData.softLabels_[softLabelR], null, null);

            //全面共通
            WND_W = view_.GetGameWidth();
            // The view takes the full game width, so the centring formula two lines down always
            // gives VIEW_X = 0.
            VIEW_W = WND_W;
            VIEW_H = view_.GetGameHeight();
            VIEW_X = (view_.GetGameWidth() - VIEW_W) / 2;
            VIEW_Y = 0;

            // Cell layout for this grid list. On a normal device cells are 142 wide with a step of
            // 143, two per row. On a weak draw device cells are 213 wide, one per row. The row
            // step is the height plus 1, which is 93.
            SOUBI_KAIHATSU_LIST_TOP = 69;
            SOUBI_KAIHATSU_LIST_W = (!AppData.IsWeakDrawDevice() ? 142 : 213);
            SOUBI_KAIHATSU_LIST_H = 92;
            SOUBI_KAIHATSU_LIST_STEP_X = SOUBI_KAIHATSU_LIST_W + 1;
            SOUBI_KAIHATSU_LIST_STEP_Y = SOUBI_KAIHATSU_LIST_H + 1;
            SOUBI_KAIHATSU_LIST_NUM_X = (!AppData.IsWeakDrawDevice() ? 2 : 1);

            // Same scheme as above with 2-pixel gaps. Two columns of 150 (step 152) on normal
            // devices, or one column of 302 on weak devices. The row step is 52.
            SOUBI_LIST3_TOP = 60;
            SOUBI_LIST3_W = (!AppData.IsWeakDrawDevice() ? 150 : 302);
            SOUBI_LIST3_H = 50;
            SOUBI_LIST3_STEP_X = SOUBI_LIST3_W + 2;
            SOUBI_LIST3_STEP_Y = SOUBI_LIST3_H + 2;
            SOUBI_LIST3_NUM_X = (!AppData.IsWeakDrawDevice() ? 2 : 1);

            // Same geometry as the SOUBI_LIST3 grid, but the list begins at 34 instead of 60.
            EDIT_TEAM_LIST_TOP = 34;
            EDIT_TEAM_LIST_W = (!AppData.IsWeakDrawDevice() ? 150 : 302);
            EDIT_TEAM_LIST_H = 50;
            EDIT_TEAM_LIST_STEP_X = EDIT_TEAM_LIST_W + 2;
            EDIT_TEAM_LIST_STEP_Y = EDIT_TEAM_LIST_H + 2;
            EDIT_TEAM_LIST_NUM_X = (!AppData.IsWeakDrawDevice() ? 2 : 1);

            // The game form's draw order is rebuilt only when there is both a game form and a
            // loaded save.
            if (apdat_.frmGame_ != null && apdat_.save_ != null)
            {
                // num counts other open forms with id 4 (the cast shows these are SubForms). flag
                // records whether any open form has id 7.
                int num = 0;
                bool flag = false;
                if (formMan_ != null)
                {
                    for (int i = 0; i < formMan_.GetFormsNum(); i++)
                    {
                        kairo.unity.form.FormBase formBase = formMan_.GetForm(i);
                        // This form is skipped, so that it does not count itself as an open
                        // SubForm.
                        if (formBase == this)
                        {
                            continue;
                        }
                        if (formBase.GetId() == 4)
                        {
                            SubForm subForm = (SubForm)formBase;
                            num++;
                        }
                        else if (formBase.GetId() == 7)
                        {
                            flag = true;
                        }
                    }
                }
                // The z-sort lists and the offscreen buffer are rebuilt only when this is the only
                // SubForm and no id-7 form is open. With two SubForms stacked, the second Init
                // leaves the game view alone.
                if (num == 0 && !flag)
                {
                    apdat_.frmGame_.MakeZSortZimen();
                    apdat_.frmGame_.MakeZSortMain();
                    apdat_.frmGame_.ResetOffscreen();
                }
            }
            // Each case fills only the fields its screen uses. Apart from the early return in the
            // gacha case and the default, every case falls through to return true.
            switch (type_)
            {
                case 2:
                    // menus_ is set to null first, so the ten AddMenu calls begin from no list at
                    // all. The calls run in the order written.
                    menus_ = null;

                    AddMenu(31, 1);
                    AddMenu(2, 1);
                    AddMenu(30, 1);
                    AddMenu(32, 1);
                    AddMenu(12, 1);
                    AddMenu(28, 1);
                    AddMenu(23, 1);
                    AddMenu(33, 1);
                    AddMenu(3, 1);
                    AddMenu(5, 1);

                    break;
                case 18:

                    // Unlike case 2, menus_ is not cleared here, so these three entries are added
                    // to whatever menus_ already holds.
                    AddMenu(14, 1);
                    AddMenu(27, 1);
                    AddMenu(19, 1);

                    // value1_ gets the counter before it advances. The save counter cycles 0 → 1 →
                    // 2 → 0, so each time this screen opens it sees the next value.
                    value1_ = apdat_.save_.ints[63];
                    apdat_.save_.ints[63] = (apdat_.save_.ints[63] + 1) % 3;

                    Vector ary2 = new Vector();
                    // Collects candidate items for a recommendation. An item qualifies if it is
                    // present, has state_ 1, is purchasable, has a nonzero kounyuuType_, has
                    // non-empty explainOsusume_ text, and is not an item with flag bit 33554432
                    // that has already been bought.
                    for (int i = 0; i < apdat_.itemData_.Length; i++)
                    {
                        if (apdat_.itemData_[i] == null)
                        {
                            continue;
                        }
                        if (apdat_.itemData_[i].state_ != 1)
                        {
                            continue;
                        }
                        if (!apdat_.itemData_[i].purchase_)
                        {
                            continue;
                        }
                        if (apdat_.itemData_[i].kounyuuType_ == 0)
                        {
                            continue;
                        }
                        if (apdat_.itemData_[i].Check(33554432) && apdat_.itemData_[i].buyNum_ > 0)
                        {
                            continue;
                        }
                        if (StringEx.Length(apdat_.itemData_[i].explainOsusume_) == 0)
                        {
                            continue;
                        }
                        ary2.AddElement(apdat_.itemData_[i]);
                    }

                    // This counter goes up every time this screen opens, whether or not an item is
                    // picked below.
                    AppData.tapjoyCounter_++;
                    // A recommended item is chosen only when bit 2048 of save int 6 is set. Save
                    // int 64 serves as a rotating index into the candidates. For example, with
                    // ints[64] = 7 and 3 candidates, element 1 is picked and ints[64] becomes 8.
                    // Because the value stays below int.MaxValue, the +1 cannot overflow, and the
                    // value wraps to 0.
                    if (BitUtil.Check(apdat_.save_.ints[6], 2048))
                    {
                        ItemData itemData = (ItemData)ary2.ElementAt(apdat_.save_.ints[64] % ary2.Size());
                        value2_ = itemData.id_;
                        apdat_.save_.ints[64] = (apdat_.save_.ints[64] + 1) % int.MaxValue;
                    }
                    break;
                case 5:
                    // The manual page layout is sized by language. Non-Japanese text gets a wider
                    // 186×124 box with font size 10 and line spacing 8. Japanese text gets 146×124
                    // with line spacing 6 and the default font size.
                    textLay_ = new TextLayout();
                    if (!Jp())
                    {
                        textLay_.SetSize(186f, 124f);
                        textLay_.SetLineSpace(8);
                        textLay_.SetFontSize(10);
                    }
                    else
                    {
                        textLay_.SetSize(146f, 124f);
                        textLay_.SetLineSpace(6);
                    }
                    if (Config.DEBUG)
                    {
                        // Only debug builds pass -1 here.
                        textLay_.SetTextCheckSize(-1);
                    }
                    textLay_.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    // page_ has to be set before Init, because it selects which entry of
                    // manualTexts_ is laid out. Flush runs after SetText so the text is laid out
                    // now.
                    textLay_.SetText(apdat_.manualTexts_[page_]);
                    textLay_.Flush();
                    // Many cases allocate 20 resource slots and set eventIds_ before calling
                    // SetEvent(0). Index 0 of eventIds_ names the event resource the screen uses.
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 14 };
                    SetEvent(0);
                    break;
                case 6:
                    // A plain dialog whose second text is empty. Nothing else is prepared for this
                    // kind.
                    InitDialog(LT("ゲームセーブ中"), string.Empty);
                    break;
                case 7:
                    break;
                case 3:
                    // eventIds_ is not assigned in this case, so SetEvent(0) uses whatever
                    // eventIds_ already holds.
                    resEvents_ = new ResourceManager[20];
                    SetEvent(0);
                    ary1_ = new Vector();
                    // Builds seven Humans, each with a random gender from AppData.Random(2) and
                    // random clothes.
                    for (int i = 0; i < 7; i++)
                    {
                        Human human = new Human(1, 10);
                        human.gender_ = AppData.Random(2);
                        human.RandomCloth();
                        ary1_.AddElement(human);
                    }
                    break;
                case 10:
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 16 };
                    SetEvent(0);
                    // The rest of this screen's setup is done by InitBuild.
                    InitBuild();
                    break;
                case TYPE_BUILD_GROUP_LIST:
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 16 };
                    SetEvent(0);
                    {
                        // There are four buckets, one for each building category 0–3. Each entry
                        // is an int pair {modelId, count}, so repeated models are merged into a
                        // single row with a count.
                        Vector[] ary = new Vector[4];
                        for (int i = 0; i < ary.Length; i++)
                        {
                            ary[i] = new Vector();
                        }
                        game.Map townMap = apdat_.scene_.GetTownMap();
                        for (int i = 0; i < townMap.buildings_.Size(); i++)
                        {
                            Building building = townMap.buildings_.ElementAt(i);
                            // Buildings that fail CheckLot at their own tile, or whose model type_
                            // is 9, are not listed.
                            if (!townMap.CheckLot(building.xi_, building.yi_))
                            {
                                continue;
                            }
                            if (building.GetModel().type_ == 9)
                            {
                                continue;
                            }
                            // A negative category is clamped to bucket 0. A category of 4 or more
                            // is skipped without being counted.
                            int num = AppData.ClampMin(building.GetModel().category_, 0);
                            if (num >= ary.Length)
                            {
                                continue;
                            }
                            bool flag = false;
                            // A linear search for a pair that already has this model id. If one is
                            // found its count goes up; if not, a new pair with count 1 is
                            // appended.
                            for (int k = 0; k < ary[num].Size(); k++)
                            {
                                int[] array = (int[])ary[num].ElementAt(k);
                                if (array[0] == building.GetModelId())
                                {
                                    array[1]++;
                                    flag = true;
                                    break;
                                }
                            }
                            if (!flag)
                            {
                                ary[num].AddElement(new int[] { building.GetModelId(), 1 });
                            }
                            // Child buildings always go into bucket 3, whatever the parent's
                            // category, and are counted the same way. Null child slots are
                            // skipped.
                            if (building.children_ == null)
                            {
                                continue;
                            }
                            for (int l = 0; l < building.children_.Length; l++)
                            {
                                Building building2 = building.children_[l];
                                if (building2 == null)
                                {
                                    continue;
                                }
                                flag = false;
                                for (int m = 0; m < ary[3].Size(); m++)
                                {
                                    int[] array2 = (int[])ary[3].ElementAt(m);
                                    if (array2[0] == building2.GetModelId())
                                    {
                                        array2[1]++;
                                        flag = true;
                                        break;
                                    }
                                }
                                if (!flag)
                                {
                                    ary[3].AddElement(new int[] { building2.GetModelId(), 1 });
                                }
                            }
                        }
                        // A bubble sort of each bucket, ascending by the chip model's sort_ key.
                        // Because swaps happen only on a strict greater-than, pairs with equal
                        // keys keep their discovery order. For example, keys [5,2,5] end as
                        // [2,5,5].
                        for (int i = 0; i < ary.Length; i++)
                        {
                            ary1 = ary[i];
                            for (int j = 0; j < ary1.Size() - 1; j++)
                            {
                                for (int k = ary1.Size() - 1; k > j; k--)
                                {
                                    int[] array3 = (int[])ary1.ElementAt(k - 1);
                                    int[] array4 = (int[])ary1.ElementAt(k);
                                    if (apdat_.chipModels_[array3[0]].sort_ > apdat_.chipModels_[array4[0]].sort_)
                                    {
                                        object obj = ary1.ElementAt(k);
                                        ary1.SetElementAt(ary1.ElementAt(k - 1), k);
                                        ary1.SetElementAt(obj, k - 1);
                                    }
                                }
                            }
                        }
                        // buildList_ copies the buckets into arrays. Each row is stored as {count,
                        // modelId}, which is the reverse of the pair order used while counting.
                        buildList_ = new int[4][][];
                        for (int i = 0; i < ary.Length; i++)
                        {
                            buildList_[i] = new int[ary[i].Size()][];
                            for (int k = 0; k < ary[i].Size(); k++)
                            {
                                int[] array5 = (int[])ary[i].ElementAt(k);
                                buildList_[i][k] = new int[] { array5[1], array5[0] };
                            }
                        }
                        // The list opens on bucket 1. Rows are 70 tall with two columns. If VIEW_H
                        // were 320, listViewH_ would be 279 and 3 rows would be visible. select_
                        // and select2_ start at -1, which means nothing is chosen yet.
                        buildCategory_ = 1;
                        touchScroll_ = 0;
                        listViewH_ = VIEW_H - 41;
                        numElements_ = buildList_[buildCategory_].Length;
                        numMaxElements_ = numElements_;
                        numMaxViewW_ = 2;
                        numMaxViewH_ = listViewH_ / 70;
                        listBoxHeight_ = 66;
                        space_ = 4;
                        select_ = -1;
                        select2_ = -1;
                        break;
                    }
                case 143:
                    // Lists every building that passes CheckLot, has a model of type_ 16 and has
                    // no resident_. The list is kept in town order and uses the same scroll
                    // metrics as the group list above.
                    ary1_ = new Vector();
                    {
                        game.Map townMap2 = apdat_.scene_.GetTownMap();
                        for (int i = 0; i < townMap2.buildings_.Size(); i++)
                        {
                            Building building3 = townMap2.buildings_.ElementAt(i);
                            if (!townMap2.CheckLot(building3.xi_, building3.yi_))
                            {
                                continue;
                            }
                            if (building3.GetModel().type_ != 16)
                            {
                                continue;
                            }
                            if (building3.resident_ != null)
                            {
                                continue;
                            }
                            ary1_.AddElement(building3);
                        }
                        buildCategory_ = 0;
                        touchScroll_ = 0;
                        listViewH_ = VIEW_H - 41;
                        numElements_ = ary1_.Size();
                        numMaxElements_ = numElements_;
                        numMaxViewW_ = 2;
                        numMaxViewH_ = listViewH_ / 70;
                        listBoxHeight_ = 66;
                        space_ = 4;
                        select_ = -1;
                        select2_ = -1;
                        break;
                    }
                case 11:
                    jingle_ = 9;
                    break;
                case TYPE_NEW_ITEM:
                    jingle_ = 9;
                    break;
                case TYPE_NEW_SYOUHIN:
                    jingle_ = 9;
                    break;
                case 123:
                    jingle_ = 9;
                    break;
                case 13:
                case TYPE_BUILD_CONFIRM:
                case TYPE_BUILD_INFO2:
                    // Cases 13, TYPE_BUILD_CONFIRM and TYPE_BUILD_INFO2 share this setup. Only the
                    // confirm screen loads event resource 16.
                    if (type_ == TYPE_BUILD_CONFIRM)
                    {
                        resEvents_ = new ResourceManager[20];
                        eventIds_ = new int[] { 16 };
                        SetEvent(0);
                    }
                    // chipModel_ normally comes from the tile. When the tile belongs to a struct
                    // building, that building's model from GetModel(true) takes its place.
                    if (mapchip_ != null)
                    {
                        chipModel_ = mapchip_.GetModel();
                        if (mapchip_.GetStructBuilding() != null)
                        {
                            chipModel_ = mapchip_.GetStructBuilding().GetModel(true);
                        }
                    }
                    select2_ = -1;
                    ary1_ = new Vector();
                    // ary1_ collects bonus rows for the tile's building. A child is added once for
                    // each positive childBonus_ entry in its model, so a child with two positive
                    // bonuses appears twice. All of the building's combinations follow after the
                    // children.
                    if (mapchip_ != null)
                    {
                        Building building4 = mapchip_.GetBuilding();
                        if (building4.children_ != null)
                        {
                            for (int i = 0; i < building4.children_.Length; i++)
                            {
                                if (building4.children_[i] == null)
                                {
                                    continue;
                                }
                                Building building5 = building4.children_[i];
                                ChipModel model = building5.GetModel();
                                for (int n = 0; n < model.childBonus_.Length; n++)
                                {
                                    if (model.childBonus_[n] > 0)
                                    {
                                        ary1_.AddElement(building5);
                                    }
                                }
                            }
                        }
                        for (int i = 0; i < building4.combinations_.Size(); i++)
                        {
                            ary1_.AddElement(building4.combinations_.ElementAt(i));
                        }
                    }
                    // A single-column text list with 15-pixel rows and no spacing. With a height
                    // of 80, 80 / 15 gives 5 visible rows.
                    listViewH_ = 80;
                    numElements_ = ary1_.Size();
                    numMaxElements_ = numElements_;
                    numMaxViewW_ = 1;
                    numMaxViewH_ = listViewH_ / 15;
                    listBoxHeight_ = 15;
                    space_ = 0;
                    // Event 11 fires only for an empty building whose model type_ is 16, and only
                    // if that event has not already run. It runs after the list is built.
                    if (type_ == TYPE_BUILD_INFO && mapchip_ != null && mapchip_.GetModel().type_ == 16 && mapchip_.GetBuilding().resident_ == null && !apdat_.CheckAlreadyEvent(11))
                    {
                        apdat_.ExecEvent(11, null, null);
                    }
                    break;
                case TYPE_ZIDOU_SETTEI:
                case 14:
                case TYPE_HIKKOSHI_RESIDENT:
                case 142:
                case 16:
                    break;
                case 19:
                    // The yes/no button labels come from a single string split on tab characters.
                    selectButtons_ = StringUtil.Split(BUTTONSTR_HAI_IIE, "\t");
                    break;
                case 20:
                    ary1_ = new Vector();
                    // The result screen keeps the stage's experience and coin values in value3_
                    // and value5_. list2_ gets one slot for each entry in reward_equip_list_.
                    value3_ = apdat_.stageMap_.GetExp();
                    value5_ = apdat_.stageMap_.GetCoinValue();
                    {
                        Vector<int[]> vector = apdat_.reward_equip_list_;
                        list2_ = new int[vector.Size()];
                        resEvents_ = new ResourceManager[20];
                        eventIds_ = new int[] { 8 };
                        SetEvent(0);
                        int num2 = 24;
                        // The list starts at 3 + 24 + 3 = 30 pixels. The list height is VIEW_H
                        // minus 62, and each row step is 31 (a row of 30 plus 1 spacing).
                        STAGE_RESULT_LIST_TOP = 3 + num2 + 3;
                        listViewH_ = VIEW_H - STAGE_RESULT_LIST_TOP - 32;
                        numElements_ = vector.Size();
                        numMaxElements_ = numElements_;
                        numMaxViewW_ = 1;
                        numMaxViewH_ = listViewH_ / 31;
                        listBoxHeight_ = 30;
                        space_ = 1;
                        jingle_ = 11;
                        break;
                    }
                case 21:
                    jingle_ = 55;
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 5 };
                    SetEvent(0);
                    ary1_ = new Vector();
                    {
                        // Five residents are taken in turn, wrapping around the resident list.
                        // With 2 residents A and B, ary1_ holds A, B, A, B, A.
                        Vector<Human> residentList = apdat_.GetResidentList();
                        for (int i = 0; i < 5; i++)
                        {
                            Human human2 = residentList.ElementAt(i % residentList.Size());
                            ary1_.AddElement(human2);
                        }
                        break;
                    }
                case 22:
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 4 };
                    SetEvent(0);
                    break;
                case 24:
                    selectButtons_ = StringUtil.Split(BUTTONSTR_HAI_IIE, "\t");
                    break;
                case 25:
                    jingle_ = 9;
                    break;
                case 28:
                    break;
                case 29:
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 16 };
                    SetEvent(0);
                    break;
                case 30:
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 16 };
                    SetEvent(0);
                    break;
                case 31:
                    // There are two category lists, indexed by stageGroupData_.category_, so a
                    // category must be 0 or 1 to reach a list. Empty and null groups are left out.
                    ary2_ = new Vector();
                    for (int i = 0; i < 2; i++)
                    {
                        ary2_.AddElement(new Vector());
                    }
                    for (int i = 0; i < apdat_.stageGroupData_.Length; i++)
                    {
                        if (apdat_.stageGroupData_[i] == null)
                        {
                            continue;
                        }
                        if (apdat_.stageGroupData_[i].GetStageDataList().Size() == 0)
                        {
                            continue;
                        }
                        Vector vector2 = (Vector)ary2_.ElementAt(apdat_.stageGroupData_[i].category_);
                        // Each group is inserted at the front of its list, so every list ends up
                        // in reverse index order.
                        vector2.InsertElementAt(apdat_.stageGroupData_[i], 0);
                    }
                    {
                        // The list metrics are taken from category 0. Rows are 32 tall but the
                        // step is 31, because space_ is -1.
                        Vector vector3 = (Vector)ary2_.FirstElement();
                        listViewH_ = VIEW_H - 65;
                        numElements_ = vector3.Size();
                        numMaxElements_ = numElements_;
                        numMaxViewW_ = 1;
                        numMaxViewH_ = listViewH_ / 31;
                        listBoxHeight_ = 32;
                        space_ = -1;
                        // The background music is first written into save int 9 and then played
                        // from that same int, so the saved value matches what is playing.
                        apdat_.save_.ints[9] = 12;
                        apdat_.PlayBgm(apdat_.save_.ints[9]);
                        resEvents_ = new ResourceManager[20];
                        eventIds_ = new int[] { 16 };
                        SetEvent(0);
                        break;
                    }
                case 32:
                    {
                        // value1_ selects the stage group. Its last stage is kept in stageData,
                        // which decides below whether the intro skip applies.
                        StageGroupData stageGroupData = apdat_.stageGroupData_[value1_];
                        ary1_ = (Vector)stageGroupData.GetStageDataList();
                        StageData stageData = (StageData)ary1_.LastElement();
                        ary2_ = new Vector();
                        // While a stage is in progress, only the current group can be paged
                        // through. Otherwise every non-empty group in the same category is
                        // offered, in index order, and page_ becomes this group's position in that
                        // list.
                        if (apdat_.currentStage_ != null)
                        {
                            ary2_.AddElement(stageGroupData);
                        }
                        else
                        {
                            for (int i = 0; i < apdat_.stageGroupData_.Length; i++)
                            {
                                if (apdat_.stageGroupData_[i] == null)
                                {
                                    continue;
                                }
                                if (apdat_.stageGroupData_[i].GetStageDataList().Size() == 0)
                                {
                                    continue;
                                }
                                if (apdat_.stageGroupData_[i].category_ != stageGroupData.category_)
                                {
                                    continue;
                                }
                                ary2_.AddElement(apdat_.stageGroupData_[i]);
                            }
                        }
                        page_ = ary2_.IndexOf(stageGroupData);
                        // The active shops (state_ 1) are counted first so the 2×num3 array can be
                        // sized. Row 0 then gets each shop's index in stageShopData_.
                        int num3 = 0;
                        for (int i = 0; i < apdat_.stageShopData_.Length; i++)
                        {
                            if (apdat_.stageShopData_[i] == null)
                            {
                                continue;
                            }
                            if (apdat_.stageShopData_[i].state_ != 1)
                            {
                                continue;
                            }
                            num3++;
                        }
                        qlist1_ = JTool.MakeArray<int[][]>(new int[] { 2, num3 });
                        num3 = 0;
                        for (int i = 0; i < apdat_.stageShopData_.Length; i++)
                        {
                            if (apdat_.stageShopData_[i] == null)
                            {
                                continue;
                            }
                            if (apdat_.stageShopData_[i].state_ != 1)
                            {
                                continue;
                            }
                            qlist1_[0][num3++] = i;
                        }
                        // During a stage, row 1 receives each active shop's enable_ flag as 1 or
                        // 0, and select_ points at the current stage inside the group.
                        if (apdat_.currentStage_ != null)
                        {
                            num3 = 0;
                            for (int i = 0; i < apdat_.stageShopData_.Length; i++)
                            {
                                if (apdat_.stageShopData_[i] == null)
                                {
                                    continue;
                                }
                                if (apdat_.stageShopData_[i].state_ != 1)
                                {
                                    continue;
                                }
                                qlist1_[0][num3] = i;
                                qlist1_[1][num3++] = (apdat_.stageShopData_[i].enable_ ? 1 : 0);
                            }
                            select_ = ary1_.IndexOf(apdat_.currentStage_);
                        }
                        else
                        {
                            // With no stage in progress, select_ goes up by one for each stage
                            // cleared at any difficulty and is then capped at the last index. The
                            // code relies on select_'s starting value for the stage it finally
                            // lands on.
                            for (int i = 0; i < ary1_.Size(); i++)
                            {
                                StageData stageData2 = (StageData)ary1_.ElementAt(i);
                                if (stageData2.IsClear() || stageData2.IsClearHard() || stageData2.IsClearVeryHard())
                                {
                                    select_++;
                                }
                            }
                            if (select_ >= ary1_.Size())
                            {
                                select_ = ary1_.Size() - 1;
                            }
                        }
                        resEvents_ = new ResourceManager[20];
                        eventIds_ = new int[] { 16 };
                        SetEvent(0);
                        // frame_ jumps to 1000 when the group's last stage is not marked new_ or a
                        // stage is in progress, which starts the screen past its frame-0 point.
                        if (!stageData.new_ || apdat_.currentStage_ != null)
                        {
                            frame_ = 1000;
                        }
                        break;
                    }
                case 36:
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 4 };
                    SetEvent(0);
                    {
                        // The friend's name goes into the <0> slot. A stage with map_ other than
                        // -1 uses the second message in place of the first.
                        string text = StringUtil.Replace(LT("すこやか町に新しい敵が出現しました。\n<0>を中心に戦闘を開始した模様です。"), system.friend.MyFriend.GetInstance().GetFriendName());
                        StageData stageData3 = apdat_.stageData_[value1_];
                        if (stageData3.map_ != -1)
                        {
                            text = StringUtil.Replace(LT("救援要請に<0>を中心とした\nヒーローが救援に向かいました！"), system.friend.MyFriend.GetInstance().GetFriendName());
                        }
                        int fontSize = 12;
                        int lineSpace = 2;
                        // English text uses font size 9 with no extra line spacing so it fits the
                        // same area. Other languages use 12 and 2.
                        if (Language.English())
                        {
                            fontSize = 9;
                            lineSpace = 0;
                        }
                        // The first layout is only used to measure the rendered size of the text.
                        // The second layout, which is kept, is sized to that measurement and then
                        // given the typing speed and colour.
                        TextLayout textLayout = new TextLayout();
                        textLayout.SetFontSize(fontSize);
                        textLayout.SetLineSpace(lineSpace);
                        textLayout.SetAnchor(34);
                        textLayout.SetText(text);
                        TextLayout textLayout2 = new TextLayout();
                        textLayout2.SetSize(textLayout.GetRenderingWidth(), textLayout.GetRenderingHeight());
                        textLayout2.SetSpeed(500);
                        textLayout2.SetColor(Graphics.GetColorOfRGB(26, 0, 77));
                        textLayout2.SetFontSize(fontSize);
                        textLayout2.SetLineSpace(lineSpace);
                        textLayout2.SetAnchor(34);
                        textLayout2.SetText(text);
                        textLay_ = textLayout2;
                        // Event 130 runs after the layout is ready.
                        apdat_.ExecEvent(130, null, null);
                        break;
                    }
                case TYPE_STAGE_FAILE:
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 4 };
                    SetEvent(0);
                    jingle_ = 6;
                    break;
                case 38:
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 4 };
                    SetEvent(0);
                    jingle_ = 9;
                    {
                        string text = StringUtil.Replace(LT("<0>を中心としたヒーローの活躍により\n悪の組織をやっつけたようです！！"), system.friend.MyFriend.GetInstance().GetFriendName());
                        int fontSize = 12;
                        int lineSpace = 2;
                        if (Language.English())
                        {
                            fontSize = 9;
                            lineSpace = 1;
                        }
                        TextLayout textLayout = new TextLayout();
                        textLayout.SetFontSize(fontSize);
                        textLayout.SetLineSpace(lineSpace);
                        textLayout.SetAnchor(34);
                        textLayout.SetText(text);
                        TextLayout textLayout2 = new TextLayout();
                        textLayout2.SetSize(textLayout.GetRenderingWidth(), textLayout.GetRenderingHeight());
                        textLayout2.SetSpeed(500);
                        textLayout2.SetColor(Graphics.GetColorOfRGB(26, 0, 77));
                        textLayout2.SetFontSize(fontSize);
                        textLayout2.SetLineSpace(lineSpace);
                        textLayout2.SetAnchor(34);
                        textLayout2.SetText(text);
                        // Every friend-linked hero on every edit team gets bit 2 set in its flag.
                        // The flag is read, changed and then stored again as a fresh SecureInt.
                        for (int i = 0; i < apdat_.editResidents_.Length; i++)
                        {
                            Vector vector4 = (Vector)apdat_.editResidents_[i];
                            for (int j = 0; j < vector4.Size(); j++)
                            {
                                Human human3 = (Human)vector4.ElementAt(j);
                                if (human3.friend_ != null)
                                {
                                    int num4 = human3.friend_.flag_.Get();
                                    num4 = BitUtil.On(num4, 2);
                                    human3.friend_.flag_ = new SecureInt(num4);
                                }
                            }
                        }
                        // For stages of type_ 0, save int 44 holds the highest stage id reached,
                        // and save int 45 holds StageShopData.GetNanido() at the time that record
                        // was set.
                        if (apdat_.currentStage_.type_ == 0 && apdat_.currentStage_.id_ > apdat_.save_.ints[44])
                        {
                            apdat_.save_.ints[44] = apdat_.currentStage_.id_;
                            apdat_.save_.ints[45] = StageShopData.GetNanido();
                        }
                        textLay_ = textLayout2;
                        break;
                    }
                case TYPE_NEW_HERO:
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 4 };
                    SetEvent(0);
                    jingle_ = 4;
                    break;

                case TYPE_ITEM_SHOP:
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 9 };
                    SetEvent(0);
                    // Builds two shop pages. Page 0 holds items with kounyuuType_ 0, and page 1
                    // holds the others. Each page is kept in ascending sort_ order by inserting
                    // before the first entry with a larger key, so equal keys keep their array
                    // order.
                    ary1_ = new Vector();
                    for (int i = 0; i < 2; i++)
                    {
                        Vector vector5 = new Vector();
                        for (int k = 0; k < apdat_.itemData_.Length; k++)
                        {
                            if (apdat_.itemData_[k] == null)
                            {
                                continue;
                            }
                            if (apdat_.itemData_[k].state_ != 1)
                            {
                                continue;
                            }
                            if (!apdat_.itemData_[k].purchase_)
                            {
                                continue;
                            }
                            if (i == 0 && apdat_.itemData_[k].kounyuuType_ != 0)
                            {
                                continue;
                            }
                            if (i == 1 && apdat_.itemData_[k].kounyuuType_ == 0)
                            {
                                continue;
                            }
                            // Items carrying bit 33554432 disappear from the shop once bought.
                            if (apdat_.itemData_[k].Check(33554432) && apdat_.itemData_[k].buyNum_ > 0)
                            {
                                continue;
                            }
                            // Without bit 2048 in save int 6, only items carrying bit 33554432 are
                            // shown.
                            if (!BitUtil.Check(apdat_.save_.ints[6], 2048) && !apdat_.itemData_[k].Check(33554432))
                            {
                                continue;
                            }
                            bool flag2 = false;
                            for (int l = 0; l < vector5.Size(); l++)
                            {
                                ItemData itemData2 = (ItemData)vector5.ElementAt(l);
                                if (apdat_.itemData_[k].sort_ < itemData2.sort_)
                                {
                                    vector5.InsertElementAt(apdat_.itemData_[k], l);
                                    flag2 = true;
                                    break;
                                }
                            }
                            if (!flag2)
                            {
                                vector5.AddElement(apdat_.itemData_[k]);
                            }
                        }
                        ary1_.AddElement(vector5);
                    }
                    // Without that bit, the shop always opens on page 1, whatever page_ was
                    // before.
                    if (!BitUtil.Check(apdat_.save_.ints[6], 2048))
                    {
                        page_ = 1;
                    }
                    {
                        Vector vector6 = (Vector)ary1_.ElementAt(page_);
                        listViewH_ = VIEW_H - 64 - 36 - 2;
                        touchScroll_ = 0;
                        numElements_ = vector6.Size();
                        numMaxElements_ = numElements_;
                        // A 3-column grid with a row step of 58. The list height is VIEW_H minus
                        // 102.
                        numMaxViewW_ = 3;
                        numMaxViewH_ = listViewH_ / 58;
                        listBoxHeight_ = 57;
                        space_ = 1;
                        select_ = -1;
                        // When bit 2048 is set, opening the shop also sets bit 131072 in save int
                        // 6.
                        if (BitUtil.Check(apdat_.save_.ints[6], 2048))
                        {
                            apdat_.save_.ints[6] = BitUtil.On(apdat_.save_.ints[6], 131072);
                        }
                        // If there is no sales item data, a BillingForm(7) is pushed on top of
                        // this shop.
                        if (apdat_.salesItem_ == null)
                        {
                            Push(new BillingForm(7));
                        }
                        break;
                    }
                case 40:
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 16 };
                    SetEvent(0);
                    // Save int 9 is set to 12 here, but no music is started in this case.
                    apdat_.save_.ints[9] = 12;
                    break;
                case 41:
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 16 };
                    SetEvent(0);
                    break;

                case 42:
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 16 };
                    SetEvent(0);
                    ary1_ = new Vector();
                    // Lists kichi equipment that is present, has state_ 1 and is not already in
                    // kichiEquips_, compared by reference. value1_ chooses the filter: 0 drops any
                    // entry with bit 2 or bit 32768 set, 1 keeps only bit 2, and 2 keeps only bit
                    // 32768. Any other value applies no filter.
                    for (int i = 0; i < apdat_.kichiEquipData_.Length; i++)
                    {
                        if (apdat_.kichiEquipData_[i] == null)
                        {
                            continue;
                        }
                        if (apdat_.kichiEquipData_[i].state_ != 1)
                        {
                            continue;
                        }
                        if (value1_ == 0)
                        {
                            if (apdat_.kichiEquipData_[i].Check(32770))
                            {
                                continue;
                            }
                        }
                        else if (value1_ == 1)
                        {
                            if (!apdat_.kichiEquipData_[i].Check(2))
                            {
                                continue;
                            }
                        }
                        else if (value1_ == 2 && !apdat_.kichiEquipData_[i].Check(32768))
                        {
                            continue;
                        }
                        bool flag3 = false;
                        for (int j = 0; j < apdat_.kichiEquips_.Length; j++)
                        {
                            if (apdat_.kichiEquips_[j] == apdat_.kichiEquipData_[i])
                            {
                                flag3 = true;
                                break;
                            }
                        }
                        if (flag3)
                        {
                            continue;
                        }
                        ary1_.AddElement(apdat_.kichiEquipData_[i]);
                    }
                    listViewH_ = VIEW_H - 38;
                    touchScroll_ = 0;
                    numElements_ = ary1_.Size();
                    numMaxElements_ = numElements_;
                    // Two columns with a row step of 57 (56 plus 1 spacing), fitting into VIEW_H
                    // minus 38.
                    numMaxViewW_ = 2;
                    numMaxViewH_ = (VIEW_H - 38) / 57;
                    listBoxHeight_ = 56;
                    space_ = 1;
                    break;
                case 48:
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 16 };
                    SetEvent(0);
                    ary1_ = new Vector();
                    // Builds the list in two passes so that equipment still below levelLimit_
                    // comes first and equipment at or above its limit comes after. Each pass keeps
                    // array order and skips entries with bit 32768.
                    for (int i = 0; i < apdat_.kichiEquipData_.Length; i++)
                    {
                        if (apdat_.kichiEquipData_[i] == null)
                        {
                            continue;
                        }
                        if (apdat_.kichiEquipData_[i].state_ != 1)
                        {
                            continue;
                        }
                        if (apdat_.kichiEquipData_[i].Check(32768))
                        {
                            continue;
                        }
                        if (apdat_.kichiEquipData_[i].level_ == apdat_.kichiEquipData_[i].levelLimit_)
                        {
                            continue;
                        }
                        ary1_.AddElement(apdat_.kichiEquipData_[i]);
                    }
                    for (int i = 0; i < apdat_.kichiEquipData_.Length; i++)
                    {
                        if (apdat_.kichiEquipData_[i] == null)
                        {
                            continue;
                        }
                        if (apdat_.kichiEquipData_[i].state_ != 1)
                        {
                            continue;
                        }
                        if (apdat_.kichiEquipData_[i].Check(32768))
                        {
                            continue;
                        }
                        if (apdat_.kichiEquipData_[i].level_ < apdat_.kichiEquipData_[i].levelLimit_)
                        {
                            continue;
                        }
                        ary1_.AddElement(apdat_.kichiEquipData_[i]);
                    }
                    listViewH_ = VIEW_H - 38;
                    touchScroll_ = 0;
                    numElements_ = ary1_.Size();
                    numMaxElements_ = numElements_;
                    numMaxViewW_ = 2;
                    numMaxViewH_ = (VIEW_H - 38) / 57;
                    listBoxHeight_ = 56;
                    space_ = 1;
                    break;
                case 43:
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 16 };
                    SetEvent(0);
                    ary1_ = new Vector();
                    // Pages 0 and 1 hold in-stock items with type_ 0 and type_ 1 whose chip_ is
                    // -1, each sorted by sort_ with the same insertion used in the shop.
                    for (int i = 0; i < 2; i++)
                    {
                        Vector vector7 = new Vector();
                        for (int j = 0; j < apdat_.itemData_.Length; j++)
                        {
                            if (apdat_.itemData_[j] == null)
                            {
                                continue;
                            }
                            if (apdat_.itemData_[j].state_ != 1)
                            {
                                continue;
                            }
                            if (apdat_.itemData_[j].type_ != i)
                            {
                                continue;
                            }
                            if (apdat_.itemData_[j].GetStock() <= 0)
                            {
                                continue;
                            }
                            if (apdat_.itemData_[j].chip_ != -1)
                            {
                                continue;
                            }
                            bool flag4 = false;
                            for (int k = 0; k < vector7.Size(); k++)
                            {
                                ItemData itemData3 = (ItemData)vector7.ElementAt(k);
                                if (apdat_.itemData_[j].sort_ < itemData3.sort_)
                                {
                                    vector7.InsertElementAt(apdat_.itemData_[j], k);
                                    flag4 = true;
                                    break;
                                }
                            }
                            if (!flag4)
                            {
                                vector7.AddElement(apdat_.itemData_[j]);
                            }
                        }
                        ary1_.AddElement(vector7);
                    }
                    {
                        // Page 2 holds sozai entries of type_ 4 that have state_ 1 and stock left.
                        // page_ must be 0, 1 or 2 to select one of these three pages.
                        Vector vector8 = new Vector();
                        for (int i = 0; i < apdat_.sozaiData_.Length; i++)
                        {
                            if (apdat_.sozaiData_[i] == null)
                            {
                                continue;
                            }
                            if (apdat_.sozaiData_[i].type_ != 4)
                            {
                                continue;
                            }
                            if (apdat_.sozaiData_[i].state_ != 1)
                            {
                                continue;
                            }
                            if (apdat_.sozaiData_[i].GetStock() <= 0)
                            {
                                continue;
                            }
                            vector8.AddElement(apdat_.sozaiData_[i]);
                        }
                        ary1_.AddElement(vector8);
                        Vector vector9 = (Vector)ary1_.ElementAt(page_);
                        // The list height grows by half of any height beyond 218. For VIEW_H 240
                        // the extra is 11 pixels. The grid has 6 columns with a row step of 50.
                        listViewH_ = ITEM_LIST_NUM_Y * 50 + (VIEW_H + 22 - 240) / 2;
                        touchScroll_ = 0;
                        numElements_ = vector9.Size();
                        numMaxElements_ = numElements_;
                        numMaxViewW_ = 6;
                        numMaxViewH_ = listViewH_ / 50;
                        listBoxHeight_ = 42;
                        space_ = 8;
                        break;
                    }
                case 44:
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 16 };
                    SetEvent(0);
                    break;
                case 47:
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 16 };
                    SetEvent(0);
                    // All five list1_ slots start at -1. list2_ holds two counters.
                    list1_ = new int[5];
                    for (int i = 0; i < list1_.Length; i++)
                    {
                        list1_[i] = -1;
                    }
                    list2_ = new int[2];
                    break;
                case TYPE_GATYA:
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 12 };
                    SetEvent(0);
                    {
                        // value5_ selects the gacha entry. Type 2 draws chip models and uses a
                        // fixed weight of 10.
                        FukubikiData fukubikiData = apdat_.fukubikiData_[value5_];
                        if (fukubikiData.type_ == 2)
                        {
                            ary1_ = (Vector)apdat_.GetGatyaChipModelData(fukubikiData);
                            value6_ = 10;
                        }
                        else
                        {
                            ary1_ = (Vector)apdat_.GetGatyaEquipData(fukubikiData);
                            if (fukubikiData.type_ == 0)
                            {
                                // For a type 0 gacha there is a 1-in-20 draw (Random(20) returning
                                // 0). When it hits, the pool is swapped for the first type 1 gacha
                                // that has no findTermScript_, but only if that gacha yields
                                // equipment. The loop stops at the first such entry either way.
                                if (ary1_.Size() > 0 && AppData.Random(20) == 0)
                                {
                                    for (int i = 0; i < apdat_.fukubikiData_.Length; i++)
                                    {
                                        if (apdat_.fukubikiData_[i] == null)
                                        {
                                            continue;
                                        }
                                        if (apdat_.fukubikiData_[i].type_ != 1)
                                        {
                                            continue;
                                        }
                                        if (apdat_.fukubikiData_[i].findTermScript_.Length > 0)
                                        {
                                            continue;
                                        }
                                        Vector<EquipData> gatyaEquipData = apdat_.GetGatyaEquipData(apdat_.fukubikiData_[i]);
                                        if (gatyaEquipData.Size() > 0)
                                        {
                                            ary1_ = (Vector)gatyaEquipData;
                                        }
                                        break;
                                    }
                                }
                            }
                            else if (fukubikiData.id_ == 1 && fukubikiData.num_ == 0)
                            {
                                // For gacha id 1 with num_ 0, and when slot 0 holds equipment
                                // whose equipData_.type_ is 0, the draw drops that same equipment
                                // and every entry sharing its element_. The loop walks backwards
                                // so that removing an entry does not skip the one after it.
                                for (int i = ary1_.Size() - 1; i >= 0; i--)
                                {
                                    EquipData equipData = (EquipData)ary1_.ElementAt(i);
                                    Equip equip = apdat_.GetOwn().equip_[0];
                                    if (equip == null)
                                    {
                                        continue;
                                    }
                                    if (equip.equipData_.type_ != 0)
                                    {
                                        continue;
                                    }
                                    if (equip.equipData_ == equipData)
                                    {
                                        ary1_.RemoveElementAt(i);
                                    }
                                    else if (equip.equipData_.element_ == equipData.element_)
                                    {
                                        ary1_.RemoveElementAt(i);
                                    }
                                }
                            }
                            // The weight is the sum of 10 minus each entry's star_, capped at 10.
                            // For example, stars 8 and 9 give 2 + 1 = 3, and four 7-star entries
                            // give 12, which is capped to 10.
                            value6_ = 0;
                            for (int i = 0; i < ary1_.Size(); i++)
                            {
                                EquipData equipData2 = (EquipData)ary1_.ElementAt(i);
                                value6_ += 10 - equipData2.star_;
                            }
                            if (value6_ >= 10)
                            {
                                value6_ = 10;
                            }
                        }
                        // If the pool is empty, this form is popped and a dialog takes its place.
                        // The text depends on flag bit 2, and Init returns early without setting
                        // the positions below.
                        if (ary1_.Size() <= 0)
                        {
                            Pop();
                            if (fukubikiData.Check(2))
                            {
                                return Push(MakeDialog(LT("引ける巨大ロボがありませんでした。")));
                            }
                            return Push(MakeDialog(LT("引ける変身スーツがありませんでした。")));
                        }
                        // Each row is {x, y, lift}, starting from the horizontal centre. Every y
                        // is then shifted down by half of the height beyond 218, so 11 for a
                        // VIEW_H of 240.
                        qlist1_ = new int[][]
                        {
                            new int[] { VIEW_W / 2 + 128, 100, 0 },
                            new int[] { VIEW_W / 2 + 20, 150, 0 },
                            new int[] { VIEW_W / 2, 150, 0 }
                        };
                        for (int i = 0; i < qlist1_.Length; i++)
                        {
                            qlist1_[i][1] += (VIEW_H + 22 - 240) / 2;
                        }
                        // list1_ begins at the first position, with its y reduced by that row's
                        // lift.
                        list1_ = new int[2];
                        list1_[0] = qlist1_[0][0];
                        list1_[1] = qlist1_[0][1] - qlist1_[0][2];
                        // Resets frame 12 of the slot eventIds_[0] (12) in resEvents_. It expects
                        // SetEvent(0) above to have filled that slot.
                        resEvents_[eventIds_[0]].seb[12].SetCurFrame(0);
                        ary2_ = new Vector();
                        break;
                    }
                case TYPE_GATYA_TOP:
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 12 };
                    SetEvent(0);
                    ary1_ = new Vector();
                    // Collects at most four gacha entries, in array order, that are not of type 2
                    // and whose find term script passes CheckTermScript.
                    for (int i = 0; i < apdat_.fukubikiData_.Length; i++)
                    {
                        if (apdat_.fukubikiData_[i] == null)
                        {
                            continue;
                        }
                        if (apdat_.fukubikiData_[i].type_ == 2)
                        {
                            continue;
                        }
                        if (!apdat_.CheckTermScript(apdat_.fukubikiData_[i].findTermScript_, null))
                        {
                            continue;
                        }
                        ary1_.AddElement(apdat_.fukubikiData_[i]);
                        if (ary1_.Size() >= 4)
                        {
                            break;
                        }
                    }
                    // Opening this screen sets bit 65536 in save int 6.
                    apdat_.save_.ints[6] = BitUtil.On(apdat_.save_.ints[6], 65536);
                    break;
                case 46:
                    // The four parameters are recorded before ChangeState(1) is applied to the
                    // equipment data. value2_ 1 is changed to 0 for equipment with star_ 10 or
                    // more.
                    list1_ = new int[4];
                    for (int i = 0; i < 4; i++)
                    {
                        list1_[i] = equip_.GetParam(i);
                    }
                    if (value2_ == 1 && equip_.equipData_.star_ >= 10)
                    {
                        value2_ = 0;
                    }
                    equip_.equipData_.ChangeState(1);
                    jingle_ = 9;
                    resEvents_ = new ResourceManager[20];
                    eventIds_ = new int[] { 12 };
                    SetEvent(0);
                    break;
                case TYPE_SOUBI_LEVEL_UP:
                    // The four parameters are recorded so they can be compared with the
                    // levelled-up values.
                    list1_ = new int[4];
                    for (int i = 0; i < 4; i++)
                    {
                        list1_[i] = equip_.GetParam(i);
                    }
                    jingle_ = 33;
                    break;
                default:
                    // Any type_ not handled above is set up by Init2, and its result becomes
                    // Init's result.
                    return Init2();
            }
            return true;
        }
    }
}
