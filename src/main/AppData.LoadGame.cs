/*
 * Restores a saved game from a slot's stored bytes, or from bytes the caller passes in, into this
 * object's tables, lists and counters. The bytes are parsed into save_, the working state is reset
 * by NewData and NewVariable, and each binary section of save_.bins is then read into its target
 * table. The sections are read in a fixed order because later ones look up ids in earlier ones:
 * battleResidents_ in battleHumans_, kichiEquips_ in kichiEquipData_, currentStage_ in stageData_
 * and robotEquip_ in equips_. A finally block closes the open stream and record store; the
 * remaining steps run only when the try completes. Those steps migrate legacy coin data, expire
 * guidance entries, align paired chip counts, restore the secure counters, reopen the stage form
 * and remove surplus visitors.
 */
using System.Linq;

namespace main
{
    public partial class AppData : kairo.unity.ui.SaveRecorder
    {
        /// <summary>
        /// セーブを読み込む
        /// </summary>
        public void LoadGame(int slot, bool auto, byte[] data = null)
        {
            // loadLine_ records how far the load has got, and the finally block logs its last
            // value when Config.PRINT is set, so a failure inside the try can be traced to the
            // step it stopped at.
            loadLine_ = 0;

            // Both handles are declared outside the try so that the finally block can close
            // whichever stream or store is open when an exception escapes.
            kairo.unity.io.RecordStore rs = null;
            java.io.ByteArrayInputStream bis = null;

            loadLine_ = 10;

            // The slot is written into both currentSaveSlot_ and the system save table, and
            // SaveSystem is called before any game data is read, so that call happens even if a
            // later step throws.
            currentSaveSlot_ = slot;
            sysSave_.ints[7] = slot;
            base.SaveSystem();

            loadLine_ = 20;
            // Popup messages pending from the previous state are discarded before the new state is
            // built.
            popupMessages_.RemoveAllElements();

            try
            {
                loadLine_ = 30;
                // With no bytes from the caller, record 1 + slot is read: slot 0 reads record 1
                // and slot 2 reads record 3. rs is kept only so that finally can close the store.
                if (data == null)
                {
                    rs = kairo.unity.io.RecordStore.OpenRecordStore(0);
                    data = kairo.unity.io.RecordStore.ReadRecord(0, 1 + currentSaveSlot_);
                }

                // save_ is replaced with a new Property built from the default tables rather than
                // reused, so nothing from a previously loaded save carries over into the fields
                // read below.
                save_ = new kairo.unity.util.Property(defSaveP_, defSaveI_, defSaveL_, defSaveS_, defSaveB_);
                save_.Load(data);

                kairo.unity.util.Log.Info("save_.ints[AppData.SAVEI_SAVEDATA_VERSION]:" + save_.ints[20]);

                loadLine_ = 40;

                // NewData and NewVariable run after save_ is parsed but before any section is
                // read, because the loops below index characters_, chipModels_ and the other
                // tables, which must exist by this point.
                NewData();

                NewVariable();

                loadLine_ = 50;

                system.KairoService service = system.KairoService.GetInstance();
                // Section 0 goes to the KairoService instance as a whole, ahead of every other
                // section.
                service.LoadGame(save_.bins[0]);

                //strTable_
                strTable_ = new java.util.Vector();
                // The string table section holds an int count followed by that many strings. An
                // empty section leaves strTable_ empty, and each section is nulled once it is read
                // to release its bytes.
                if (save_.bins[1].Length > 0)
                {
                    // 文字列をデシリアライズしていた
                    bis = new java.io.ByteArrayInputStream(save_.bins[1]);

                    int max = kairo.unity.util.StreamUtil.ReadInt(bis);
                    for (int i = 0; i < max; i++)
                    {
                        strTable_.AddElement(kairo.unity.util.StreamUtil.ReadString(bis));
                    }
                    bis.Close();
                    save_.bins[1] = null;
                }

                //characters_
                loadLine_ = 60;

                // Each fixed table section uses the same layout: an int count, then one
                // Deserialize entry per slot in index order. The loop stops at whichever runs out
                // first of the count, the table length or the stream, so a count of 5 with a
                // 3-slot table reads 3 entries and ignores the rest. A null slot consumes no
                // bytes, so the stream must hold entries only for slots that are non-null here.
                bis = new java.io.ByteArrayInputStream(save_.bins[4]);
                int num = kairo.unity.util.StreamUtil.ReadInt(bis);
                for (int i = 0; i < num && i < characters_.Length && bis.Available() > 0; i++)
                {
                    if (characters_[i] != null)
                    {
                        characters_[i].Deserialize(bis);
                    }
                }
                bis.Close();
                save_.bins[4] = null;

                //chipModels_
                loadLine_ = 70;

                // chipModels_ must be filled here, before haveChipModels_ is sized from
                // chipModels_.Length and the flag and rotateRefId_ checks at the end read these
                // entries.
                bis = new java.io.ByteArrayInputStream(save_.bins[5]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                for (int i = 0; i < num && i < chipModels_.Length && bis.Available() > 0; i++)
                {
                    if (chipModels_[i] != null)
                    {
                        chipModels_[i].Deserialize(bis);
                    }
                }
                bis.Close();
                save_.bins[5] = null;

                //clothData_
                loadLine_ = 80;

                bis = new java.io.ByteArrayInputStream(save_.bins[6]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                for (int i = 0; i < num && i < clothData_.Length && bis.Available() > 0; i++)
                {
                    if (clothData_[i] != null)
                    {
                        clothData_[i].Deserialize(bis);
                    }
                }
                bis.Close();
                save_.bins[6] = null;

                //combinationData_
                loadLine_ = 90;

                bis = new java.io.ByteArrayInputStream(save_.bins[7]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                for (int i = 0; i < num && i < combinationData_.Length && bis.Available() > 0; i++)
                {
                    if (combinationData_[i] != null)
                    {
                        combinationData_[i].Deserialize(bis);
                    }
                }
                bis.Close();
                save_.bins[7] = null;

                //companyData_
                loadLine_ = 100;

                bis = new java.io.ByteArrayInputStream(save_.bins[8]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                for (int i = 0; i < num && i < companyData_.Length && bis.Available() > 0; i++)
                {
                    if (companyData_[i] != null)
                    {
                        companyData_[i].Deserialize(bis);
                    }
                }
                bis.Close();
                save_.bins[8] = null;

                //companySkillData_
                loadLine_ = 110;

                bis = new java.io.ByteArrayInputStream(save_.bins[9]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                for (int i = 0; i < num && i < companySkillData_.Length && bis.Available() > 0; i++)
                {
                    if (companySkillData_[i] != null)
                    {
                        companySkillData_[i].Deserialize(bis);
                    }
                }
                bis.Close();
                save_.bins[9] = null;

                //equipData_
                loadLine_ = 120;

                bis = new java.io.ByteArrayInputStream(save_.bins[10]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                for (int i = 0; i < num && i < equipData_.Length && bis.Available() > 0; i++)
                {
                    if (equipData_[i] != null)
                    {
                        equipData_[i].Deserialize(bis);
                    }
                }
                bis.Close();
                save_.bins[10] = null;

                loadLine_ = 130;

                bis = new java.io.ByteArrayInputStream(save_.bins[11]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                // This itemData_ loop is bounded only by the count and the table length, not by
                // the bytes remaining in the stream.
                for (int i = 0; i < num && i < itemData_.Length; i++)
                {
                    if (itemData_[i] != null)
                    {
                        itemData_[i].Deserialize(bis);
                    }
                }
                bis.Close();

                //kichiEquipData_
                loadLine_ = 140;

                // kichiEquipData_ must be loaded before section 30, which stores references into
                // this table by index.
                bis = new java.io.ByteArrayInputStream(save_.bins[12]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                for (int i = 0; i < num && i < kichiEquipData_.Length && bis.Available() > 0; i++)
                {
                    if (kichiEquipData_[i] != null)
                    {
                        kichiEquipData_[i].Deserialize(bis);
                    }
                }
                bis.Close();
                save_.bins[12] = null;

                //sozaiData_
                loadLine_ = 150;

                bis = new java.io.ByteArrayInputStream(save_.bins[13]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                for (int i = 0; i < num && i < sozaiData_.Length && bis.Available() > 0; i++)
                {
                    if (sozaiData_[i] != null)
                    {
                        sozaiData_[i].Deserialize(bis);
                    }
                }
                bis.Close();
                save_.bins[13] = null;

                //stageData_
                loadLine_ = 160;

                // stageData_ is filled here because section 31 later picks currentStage_ out of
                // this table by index.
                bis = new java.io.ByteArrayInputStream(save_.bins[14]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                for (int i = 0; i < num && i < stageData_.Length && bis.Available() > 0; i++)
                {
                    if (stageData_[i] != null)
                    {
                        stageData_[i].Deserialize(bis);
                    }
                }
                bis.Close();
                save_.bins[14] = null;

                loadLine_ = 170;

                bis = new java.io.ByteArrayInputStream(save_.bins[15]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                for (int i = 0; i < num && i < stageShopData_.Length && bis.Available() > 0; i++)
                {
                    if (stageShopData_[i] != null)
                    {
                        stageShopData_[i].Deserialize(bis);
                    }
                }
                bis.Close();
                save_.bins[15] = null;
                loadLine_ = RESCOM_SEB_STR_RAIVAL;

                //syouhinData_
                bis = new java.io.ByteArrayInputStream(save_.bins[16]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                for (int i = 0; i < num && i < syouhinData_.Length && bis.Available() > 0; i++)
                {
                    if (syouhinData_[i] != null)
                    {
                        syouhinData_[i].Deserialize(bis);
                    }
                }
                bis.Close();
                save_.bins[16] = null;

                //syumiData_
                loadLine_ = 190;

                bis = new java.io.ByteArrayInputStream(save_.bins[17]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                for (int i = 0; i < num && i < syumiData_.Length && bis.Available() > 0; i++)
                {
                    if (syumiData_[i] != null)
                    {
                        syumiData_[i].Deserialize(bis);
                    }
                }
                bis.Close();
                save_.bins[17] = null;

                //teamBattleData_
                loadLine_ = 200;

                bis = new java.io.ByteArrayInputStream(save_.bins[18]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                for (int i = 0; i < num && i < teamBattleData_.Length && bis.Available() > 0; i++)
                {
                    if (teamBattleData_[i] != null)
                    {
                        teamBattleData_[i].Deserialize(bis);
                    }
                }
                bis.Close();
                save_.bins[18] = null;

                //zissekiData
                loadLine_ = 210;

                bis = new java.io.ByteArrayInputStream(save_.bins[20]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                for (int i = 0; i < num && i < zissekiData_.Length && bis.Available() > 0; i++)
                {
                    if (zissekiData_[i] != null)
                    {
                        zissekiData_[i].Deserialize(bis);
                    }
                }
                bis.Close();
                save_.bins[20] = null;

                //yuudouTextData_
                loadLine_ = RESCOM_SEB_FUKIDASHI_ICON_A;

                // yuudouTextData_ states read here are checked after the finally block to force
                // expired entries out of the town map history.
                bis = new java.io.ByteArrayInputStream(save_.bins[21]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                for (int i = 0; i < num && i < yuudouTextData_.Length && bis.Available() > 0; i++)
                {
                    if (yuudouTextData_[i] != null)
                    {
                        yuudouTextData_[i].Deserialize(bis);
                    }
                }
                bis.Close();
                save_.bins[21] = null;

                //fukubikiData_
                loadLine_ = RESCOM_SEB_SWEAT;

                bis = new java.io.ByteArrayInputStream(save_.bins[22]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                for (int i = 0; i < num && i < fukubikiData_.Length && bis.Available() > 0; i++)
                {
                    if (fukubikiData_[i] != null)
                    {
                        fukubikiData_[i].Deserialize(bis);
                    }
                }
                bis.Close();
                save_.bins[22] = null;
                loadLine_ = FRAME_TIME;

                // equips_ is rebuilt from scratch, with as many entries as the count allows before
                // the stream runs out. save_.ints[42] is later resolved as an index into this
                // list.
                bis = new java.io.ByteArrayInputStream(save_.bins[25]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                equips_ = new java.util.Vector<game.Equip>();
                for (int i = 0; i < num && bis.Available() > 0; i++)
                {
                    game.Equip o = new game.Equip();
                    o.Deserialize(bis);
                    equips_.AddElement(o);
                }
                bis.Close();
                save_.bins[25] = null;

                loadLine_ = 250;
                bis = new java.io.ByteArrayInputStream(save_.bins[23]);
                // humans_ is rebuilt before section 29 resolves ids through GetHuman, and before
                // Deserialize2 is called on each human further down.
                humans_ = DeserializeHumans(bis);
                bis.Close();
                save_.bins[23] = null;

                loadLine_ = 260;
                bis = new java.io.ByteArrayInputStream(save_.bins[24]);
                // The scene is only partly restored here, and DeserializeFinal runs later, once
                // every other section has been read.
                scene_ = new game.Scene();
                scene_.Deserialize(bis);
                bis.Close();
                save_.bins[24] = null;


                loadLine_ = 270;
                bis = new java.io.ByteArrayInputStream(save_.bins[27]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                // battleHumans_ must be fully built before section 28, whose entries are ids
                // matched against these objects.
                battleHumans_ = new java.util.Vector<game.StageHuman>();
                for (int i = 0; i < num && bis.Available() > 0; i++)
                {
                    game.StageHuman o = new game.StageHuman();
                    o.Deserialize(bis);
                    battleHumans_.AddElement(o);
                }
                bis.Close();
                save_.bins[27] = null;

                loadLine_ = 280;
                bis = new java.io.ByteArrayInputStream(save_.bins[28]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                // Each saved id is matched by a linear search over battleHumans_, and the matching
                // object itself is added, so both lists share instances. Ids with no match are
                // dropped: ids [3, 9] against battleHumans_ ids {3, 5} yield a single resident.
                battleResidents_ = new java.util.Vector<game.StageHuman>();
                for (int i = 0; i < num && bis.Available() > 0; i++)
                {
                    game.StageHuman t = null;
                    int id = kairo.unity.util.StreamUtil.ReadInt(bis);
                    for (int j = 0; j < battleHumans_.Size(); j++)
                    {
                        game.StageHuman o = battleHumans_.ElementAt(j);
                        if (id == o.id_)
                        {
                            t = o;
                            break;
                        }
                    }
                    if (t != null)
                    {
                        battleResidents_.AddElement(t);
                    }
                }
                bis.Close();
                save_.bins[28] = null;

                loadLine_ = 290;
                bis = new java.io.ByteArrayInputStream(save_.bins[29]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                // The array takes its length from the saved count. If the stream ends early, the
                // later elements stay null. Each group holds a count followed by human ids, and
                // any id for which GetHuman returns null is skipped.
                editResidents_ = new java.util.Vector<game.Human>[num];
                for (int i = 0; i < num && bis.Available() > 0; i++)
                {
                    int count = kairo.unity.util.StreamUtil.ReadInt(bis);
                    editResidents_[i] = new java.util.Vector<game.Human>();
                    for (int j = 0; j < count; j++)
                    {
                        int id = kairo.unity.util.StreamUtil.ReadInt(bis);
                        game.Human o = GetHuman(id);
                        if (o != null)
                        {
                            editResidents_[i].AddElement(o);
                        }
                    }
                }

                // Section 19 is read here, after section 29, rather than in index order. Its
                // layout is the same count-then-entries form as the other fixed tables.
                bis = new java.io.ByteArrayInputStream(save_.bins[19]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                for (int i = 0; i < num && i < teamPatrolData_.Length && bis.Available() > 0; i++)
                {
                    if (teamPatrolData_[i] != null)
                    {
                        teamPatrolData_[i].Deserialize(bis);
                    }
                }
                bis.Close();
                save_.bins[19] = null;

                loadLine_ = 300;
                // The slot index comes from the loop position and the stored value is an index
                // into kichiEquipData_. A value of -1 leaves that slot as NewVariable set it, so
                // kichiEquips_ must have at least num slots.
                bis = new java.io.ByteArrayInputStream(save_.bins[30]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                for (int i = 0; i < num && bis.Available() > 0; i++)
                {
                    int id = kairo.unity.util.StreamUtil.ReadInt(bis);
                    if (id != -1)
                    {
                        kichiEquips_[i] = kichiEquipData_[id];
                    }
                }
                bis.Close();
                save_.bins[30] = null;

                loadLine_ = 310;
                bis = new java.io.ByteArrayInputStream(save_.bins[32]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                treasures_ = new java.util.Vector<game.Treasure>();
                for (int i = 0; i < num && bis.Available() > 0; i++)
                {
                    game.Treasure o = new game.Treasure();
                    o.Deserialize(bis);
                    treasures_.AddElement(o);
                }
                bis.Close();
                save_.bins[32] = null;

                loadLine_ = 320;
                bis = new java.io.ByteArrayInputStream(save_.bins[33]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                // Each reward list is a count of arrays, each prefixed by its own length. For
                // example, the ints 2, 3, a, b, c, 1, d yield [[a, b, c], [d]]. The inner loop
                // reads without checking the bytes remaining.
                reward_equip_list_ = new java.util.Vector<int[]>();
                for (int i = 0; i < num && bis.Available() > 0; i++)
                {
                    int arraycount = kairo.unity.util.StreamUtil.ReadInt(bis);
                    int[] ids = new int[arraycount];
                    for (int j = 0; j < arraycount; j++)
                    {
                        ids[j] = kairo.unity.util.StreamUtil.ReadInt(bis);
                    }
                    reward_equip_list_.AddElement(ids);
                }
                bis.Close();
                save_.bins[33] = null;

                loadLine_ = 330;
                bis = new java.io.ByteArrayInputStream(save_.bins[34]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                reward_sennou_list_ = new java.util.Vector<int[]>();
                for (int i = 0; i < num && bis.Available() > 0; i++)
                {
                    int arraycount = kairo.unity.util.StreamUtil.ReadInt(bis);
                    int[] ids = new int[arraycount];
                    for (int j = 0; j < arraycount; j++)
                    {
                        ids[j] = kairo.unity.util.StreamUtil.ReadInt(bis);
                    }
                    reward_sennou_list_.AddElement(ids);
                }
                bis.Close();
                save_.bins[34] = null;

                loadLine_ = 340;
                bis = new java.io.ByteArrayInputStream(save_.bins[35]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                reward_kaizou_list_ = new java.util.Vector<int[]>();
                for (int i = 0; i < num && bis.Available() > 0; i++)
                {
                    int arraycount = kairo.unity.util.StreamUtil.ReadInt(bis);
                    int[] ids = new int[arraycount];
                    for (int j = 0; j < arraycount; j++)
                    {
                        ids[j] = kairo.unity.util.StreamUtil.ReadInt(bis);
                    }
                    reward_kaizou_list_.AddElement(ids);
                }
                bis.Close();
                save_.bins[35] = null;

                // 合戦ボーナスの累計ログ
                loadLine_ = 345;
                // The battle bonus log is nested three deep: groups, entries and ints. When the
                // section is empty, one empty vector is made for each editResidents_ group, so
                // battleBonusLog_ ends up the same length as editResidents_.
                if (save_.bins[36].Length > 0)
                {
                    bis = new java.io.ByteArrayInputStream(save_.bins[36]);
                    num = kairo.unity.util.StreamUtil.ReadInt(bis);
                    battleBonusLog_ = new java.util.Vector[num];
                    for (int i = 0; i < num && bis.Available() > 0; i++)
                    {
                        int max0 = kairo.unity.util.StreamUtil.ReadInt(bis);
                        battleBonusLog_[i] = new java.util.Vector();
                        for (int j = 0; j < max0; j++)
                        {
                            int max1 = kairo.unity.util.StreamUtil.ReadInt(bis);
                            int[] logData = new int[max1];
                            for (int k = 0; k < max1; k++)
                            {
                                logData[k] = kairo.unity.util.StreamUtil.ReadInt(bis);
                            }
                            battleBonusLog_[i].AddElement(logData);
                        }
                    }
                    bis.Close();
                    save_.bins[36] = null;
                }
                else
                {
                    battleBonusLog_ = new java.util.Vector[editResidents_.Length];
                    for (int i = 0; i < battleBonusLog_.Length; i++)
                    {
                        battleBonusLog_[i] = new java.util.Vector();
                    }
                }

                loadLine_ = 350;
                bis = new java.io.ByteArrayInputStream(save_.bins[31]);
                // The section is a single stage id; -1 leaves currentStage_ untouched, and any
                // other value must be a valid index into stageData_.
                int b_stageId = kairo.unity.util.StreamUtil.ReadInt(bis);
                if (b_stageId != -1)
                {
                    currentStage_ = stageData_[b_stageId];
                }
                bis.Close();
                save_.bins[31] = null;

                loadLine_ = 355;

                // eventNum_ is sized from the current event table, and the saved counts are copied
                // over its start. With 10 events and 8 saved counts, the last 2 stay zero. More
                // saved counts than events would make Arraycopy throw.
                eventNum_ = new int[eventData_.Length];
                java.lang.JSystem.Arraycopy(save_.pros[0].ints, 0,
                    eventNum_, 0, save_.pros[0].ints.Length);

                loadLine_ = 360;
                delayEvents_ = new java.util.Vector();
                // Delay events are read up to the saved count with no check on the bytes
                // remaining. Later, an empty delayEvents_ is one of the conditions for replaying
                // the patrol event.
                bis = new java.io.ByteArrayInputStream(save_.bins[2]);
                num = kairo.unity.util.StreamUtil.ReadInt(bis);
                for (int i = 0; i < num; i++)
                {
                    game.DelayEvent o = new game.DelayEvent();
                    o.Deserialize(bis);
                    delayEvents_.AddElement(o);
                }
                bis.Close();
                save_.bins[2] = null;

                loadLine_ = 370;
                // chipModels_.Length is passed as the size, because haveChipModels_ is indexed
                // below by the chip ids id_ and rotateRefId_.
                haveChipModels_ = SbyteArrayToInt(save_.bins[3], chipModels_.Length);
                save_.bins[3] = null;


                loadLine_ = 380;

                // This second phase runs only after every section is in place: first the scene,
                // then each human's Deserialize2, then each battle human's DeserializeHuman.
                // Moving it earlier would run these calls before later sections exist.
                scene_.DeserializeFinal();

                loadLine_ = 390;
                for (int i = 0; i < humans_.Size(); i++)
                {
                    game.Human o = humans_.ElementAt(i);
                    o.Deserialize2();
                }

                loadLine_ = EVENT_STAGE_CLEAR_1_1;
                for (int i = 0; i < battleHumans_.Size(); i++)
                {
                    game.StageHuman o = battleHumans_.ElementAt(i);
                    o.DeserializeHuman();
                }

                loadLine_ = 410;

                // save_.ints[42] is an index into the equips_ list rebuilt above, and -1 means
                // that no robot equipment is set.
                if (save_.ints[42] != -1)
                {
                    robotEquip_ = equips_.ElementAt(save_.ints[42]);
                }
                else
                {
                    robotEquip_ = null;
                }

                loadLine_ = 420;

                // A stage map is restored only when its section holds bytes, so stageMap_ keeps
                // its earlier value otherwise. A non-null stageMap_ later makes the stage form
                // open again.
                bis = new java.io.ByteArrayInputStream(save_.bins[26]);
                if (bis.Available() > 0)
                {
                    stageMap_ = new game.StageMap();
                    stageMap_.Deserialize(bis);
                }
                bis.Close();


                save_.bins[26] = null;

                loadLine_ = 430;

                system.coin.MyCoin mycoin = system.coin.MyCoin.GetInstance();
                // A missing or empty coin list starts a new coin state. The migration below runs
                // only while the coin log is empty.
                if (mycoin.GetCoinList() == null || mycoin.GetCoinList().Count() == 0)
                {
                    mycoin.NewGame(false);
                }
                if (mycoin.GetLog().Count() == 0)
                {
                    kairo.unity.util.Log.Print("### 旧課金情報の移行");

                    // The legacy balance from save_.ints[18] becomes a coin set with id -1, and
                    // that field is then zeroed so the same balance cannot be added twice.
                    system.coin.ui.CoinSet set = new system.coin.ui.CoinSet(-1, save_.ints[18]);
                    save_.ints[18] = new kairo.unity.util.SecureInt(0);
                    mycoin.AddCoin(set);

                    system.billing.MyBilling mybilling = system.billing.MyBilling.GetInstance();
                    for (int i = 0; i < mybilling.consumeInfoList_.Size(); i++)
                    {
                        system.billing.ui.ConsumeInfo info = mybilling.consumeInfoList_.ElementAt(i);

                        set = new system.coin.ui.CoinSet(info.parent_.id_, info.GetConsumeMax());
                        mycoin.AddCoin(set);

                        set.Num = new kairo.unity.util.SecureInt(info.GetConsumeLife());
                        set.PurchaseTime = new kairo.unity.util.SecureLong(info.GetPurchaseTime());
                        // The validity period is divided by 60 × 60 × 24 = 86400, so 200000
                        // becomes 2 days by integer division. A negative result is clamped to 0,
                        // and 0 days marks the set as expired.
                        long day = info.GetValidityPeriod() / 60/60/24;
                        if (day < 0)
                        {
                            day = 0;
                        }
                        set.RemainDays = new kairo.unity.util.SecureLong(day);
                        set.Expiration = (day <= 0);
                    }

                    // ticketHistory_ is walked from last to first, so log records are added in the
                    // reverse of its order. Each entry holds the time, type, before and after
                    // values at indices 0 to 3.
                    for (int i = ticketHistory_.Size() - 1; i >= 0; i--)
                    {
                        long[] history = ticketHistory_.ElementAt(i);

                        system.coin.ui.CoinLogRecord record = new system.coin.ui.CoinLogRecord();
                        record.Time = new kairo.unity.util.SecureLong(history[0]);
                        record.Type = new kairo.unity.util.SecureInt((int)history[1]);
                        record.Before = new kairo.unity.util.SecureInt((int)history[2]);
                        record.After = new kairo.unity.util.SecureInt((int)history[3]);
                        mycoin.AddLog(record);
                    }
                }
            }
            finally
            {
                // Each section stream was already closed after it was read, so this only matters
                // for the stream that was open when an exception left the try. The record store is
                // closed only when it was opened in this call.
                if (bis != null)
                {
                    bis.Close();
                }
                bis = null;

                if (rs != null)
                {
                    rs.CloseRecordStore();
                }
                rs = null;

                if (kairo.common.cfg.Config.PRINT)
                {
                    kairo.unity.util.Log.Info("loadLine_" + loadLine_);
                }
            }

            //※イベントタイムオーバー判定
            for (int i = 0; i < yuudouTextData_.Length; i++)
            {
                // Guidance entries in state 2 whose finish condition now holds are forced out of
                // the town map history by their index.
                if (yuudouTextData_[i] == null)
                {
                    continue;
                }
                if (yuudouTextData_[i].state_ == 2)
                {
                    if (CheckTermScript(yuudouTextData_[i].finishTermScript_))
                    {
                        scene_.GetTownMap().RemoveYuudouHistoryForce(i);
                    }
                }
            }

            // Entry 15 must exist and be non-null. While it is in state 1, one resident with a
            // non-null friend_ is enough to remove its history, and break stops the search at that
            // first match.
            if (yuudouTextData_[15].state_ == 1)
            {
                java.util.Vector resList = (java.util.Vector)GetResidentList(true);
                for (int i = 0; i < resList.Size(); i++)
                {
                    game.Human human = (game.Human)resList.ElementAt(i);
                    if (human.friend_ != null)
                    {
                        scene_.GetTownMap().RemoveYuudouHistoryForce(15);
                        break;
                    }
                }
            }

            // Chip models with flag 64 set that name a rotateRefId_ share their owned count with
            // that model, and both are raised to the larger value. If id 4 holds 2 and its partner
            // 7 holds 5, both end at 5. After the first if raises the partner, the second if no
            // longer applies.
            for (int i = 0; i < chipModels_.Length; i++)
            {
                if (chipModels_[i] == null)
                {
                    continue;
                }
                if (!chipModels_[i].Check(64))
                {
                    continue;
                }
                if (chipModels_[i].rotateRefId_ == -1)
                {
                    continue;
                }

                if (haveChipModels_[chipModels_[i].id_] > haveChipModels_[chipModels_[i].rotateRefId_])
                {
                    haveChipModels_[chipModels_[i].rotateRefId_] = haveChipModels_[chipModels_[i].id_];
                }
                if (haveChipModels_[chipModels_[i].id_] < haveChipModels_[chipModels_[i].rotateRefId_])
                {
                    haveChipModels_[chipModels_[i].id_] = haveChipModels_[chipModels_[i].rotateRefId_];
                }
            }

            destructSmokes_.RemoveAllElements();

            // These counters are read from the plain save_ tables, not from bins, and each is
            // wrapped in a new SecureLong or SecureInt.
            money_ = new kairo.unity.util.SecureLong(save_.lngs[0]);
            researchPoint_ = new kairo.unity.util.SecureInt(save_.ints[17]);
            friendPoint_ = new kairo.unity.util.SecureInt(save_.ints[34]);
            stamina_ = new kairo.unity.util.SecureInt(save_.ints[24]);
            staminaSecond_ = new kairo.unity.util.SecureInt(save_.ints[25]);
            rank_ = new kairo.unity.util.SecureInt(save_.ints[22]);
            exp_ = new kairo.unity.util.SecureInt(save_.ints[23]);


            // A restored stage map reopens the stage form aimed at the map's saved target.
            if (stageMap_ != null)
            {
                frmStage_ = new form.StageForm();
                frmStage_.target_ = stageMap_.target_;
                Push(frmStage_);
            }

            //開始演出継続中の場合は
            if (CheckAlreadyEvent(EVENT_PATROL_SETSUMEI) &&
                !kairo.unity.util.BitUtil.Check(save_.ints[6], 16) &&
                delayEvents_.Size() == 0)
            {
                // The flag bit is set before ExecEvent runs, so the patrol explanation event plays
                // once per save. It runs only when the event has already occurred, the flag is
                // still clear and no delayed events are pending.
                save_.ints[6] =
                    kairo.unity.util.BitUtil.On(save_.ints[6], 16);
                ExecEvent(EVENT_PATROL_SETSUMEI, null);
            }

            //矯正
            java.util.Vector v = new java.util.Vector();
            // The humans are copied into v in reverse order, so RemoveHuman can take humans out of
            // humans_ while this loop walks a separate list from the last human to the first.
            for (int i = humans_.Size() - 1; i >= 0; i--)
            {
                v.AddElement(humans_.ElementAt(i));
            }

            for (int i = 0; i < v.Size(); i++)
            {
                game.Human human = (game.Human)v.ElementAt(i);

                if (1 != human.type_)
                {
                    continue;
                }
                if (human.friend_ == null)
                {
                    continue;
                }
                if (0 != human.state_)
                {
                    continue;
                }
                // A type 1 human with a friend_, in state 0, searched at least once and holding no
                // syouhin_ leaves once the visit list for its syumi_ exceeds twice GetNinzuuMax.
                // With a maximum of 3 the limit is 6, so 7 visitors trigger ReturnExit,
                // ClearScript and RemoveHuman.
                if (human.searchCount_ >= 1 &&
                    human.syouhin_ == null)
                {
                    java.util.Vector<game.Human> vs = GetVisitFriendList(human.syumi_);
                    int ninzuuMax = human.GetSyumi().GetNinzuuMax() * 2;
                    if (vs.Size() > ninzuuMax)
                    {
                        human.ReturnExit();
                        human.ClearScript();
                        RemoveHuman(human);
                    }
                }
            }
        }
    }
}
