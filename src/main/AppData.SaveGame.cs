/*
 * プログラム名	：　アプリデータ
 *
 * プログラム説明：　ゲームのデータ(セーブデータとか)
 * 作成日		：　2011/9/12
 */

using System;
using java.util;
using java.io;
using kairo.common.cfg;
using kairo.unity.ui;
using kairo.unity.io;
using kairo.unity.util;
using system;
using game;
using data;

namespace main
{
    public partial class AppData : SaveRecorder
    {
        /**********************************************************
         *@機能：　ゲームデータのセーブ
         *　
         *@引数：　
         *　
         *@戻り値：　なし
         *　
         *@機能説明：
         *	主な処理
         *		セッター、ゲッターはここを見てあげる
         *
         **********************************************************/
        public override void OnSaveGame(bool auto)
        {
            // An automatic save (auto true) is dropped when save_.ints[49] is 1, before any state
            // or storage is touched, while a manual save always goes on. After this point the
            // method backs up record 1, serializes the game into save_ section by section, and
            // writes the result into two records. It then updates and saves the per-slot summary
            // in sysSave_. Errors in the backup step and in the main step are caught separately,
            // so a failed backup never stops the save.
            if (save_.ints[49] == 1 && auto == true) return;
            // This is set before any record access, so it keeps its new value even if every step
            // below fails.
            _effAutoSave = 20;

            // This store handle is reused for the second open at step 420, so the finally block
            // below must close it first.
            RecordStore store = null;
            try
            {
                // The existing contents of record 1 are parsed into a Property built from the def
                // tables. If that parse throws, the catch skips the WriteRecord, so record 3 is
                // only written when record 1 loads. Record 3 gets the raw bytes of record 1 as
                // they were before this save, because record 1 may be rewritten at step 420.
                store = RecordStore.OpenRecordStore(0);
                byte[] data = store.ReadRecord(1);
                Property prop = new Property(defSaveP_, defSaveI_, defSaveL_, defSaveS_, defSaveB_);
                prop.Load(data);
                store.WriteRecord(3, data);
            }
            catch (Exception ex)
            {

            }
            finally
            {
                // Closing here matters because the same record store is opened again near the end
                // of the method.
                if (store != null) store.CloseRecordStore();
                store = null;
            }

            // The stream is declared outside the try so that the finally block can close a stream
            // left open when a section throws partway through.
            ByteArrayOutputStream bytes = null;
            try
            {
                // saveLine_ marks progress. It is raised before each section, so the value logged
                // in the finally block names the last section started: if clothData_ throws while
                // serializing, the log shows 50.
                saveLine_ = 0;
                save_.ints[20] = 0xd6;
                sysSave_.ints[18] = 0xd6;

                // The live values are copied from their holder objects into fixed slots of save_
                // just before the save, so save_ reflects the state at the moment of saving.
                save_.lngs[0] = money_.Get();
                save_.ints[17] = researchPoint_.Get();
                save_.ints[34] = friendPoint_.Get();
                save_.ints[24] = stamina_.Get();
                save_.ints[25] = staminaSecond_.Get();
                save_.ints[22] = rank_.Get();
                save_.ints[23] = exp_.Get();
                saveLine_ = 10;
                // The array is assigned as a whole rather than written element by element through
                // a stream like the sections below.
                save_.pros[0].ints = eventNum_;
                saveLine_ = 20;
                {
                    // A fresh table is made on every save and is written only at step 380, after
                    // all the other sections. So it holds nothing from an earlier save, only what
                    // is added to it between here and there.
                    strTable_ = new Vector();
                    saveLine_ = 30;
                    bytes = new ByteArrayOutputStream();
                    // Layout of each array section: one int with the array length, null slots
                    // included, followed by the Serialize output of each non-null element in index
                    // order. The same pattern fills bins 4 to 22 in turn, one table per slot.
                    StreamUtil.WriteInt(bytes, characters_.Length);
                    for (int i = 0; i < characters_.Length; i++)
                    {
                        if (characters_[i] == null) continue;
                        characters_[i].Serialize(bytes);
                    }
                    // The finished bytes become this section's slot. The stream is closed, and the
                    // same variable then holds a new stream for the next section.
                    save_.bins[4] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 40;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, chipModels_.Length);
                    for (int i = 0; i < chipModels_.Length; i++)
                    {
                        if (chipModels_[i] == null) continue;
                        chipModels_[i].Serialize(bytes);
                    }
                    save_.bins[5] = bytes.ToByteArray();
                    bytes.Close();
                }

                saveLine_ = 50;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, clothData_.Length);
                    for (int i = 0; i < clothData_.Length; i++)
                    {
                        if (clothData_[i] == null) continue;
                        clothData_[i].Serialize(bytes);
                    }
                    save_.bins[6] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 60;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, combinationData_.Length);
                    for (int i = 0; i < combinationData_.Length; i++)
                    {
                        if (combinationData_[i] == null) continue;
                        combinationData_[i].Serialize(bytes);
                    }
                    save_.bins[7] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 70;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, companyData_.Length);
                    for (int i = 0; i < companyData_.Length; i++)
                    {
                        if (companyData_[i] == null) continue;
                        companyData_[i].Serialize(bytes);
                    }
                    save_.bins[8] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 80;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, companySkillData_.Length);
                    for (int i = 0; i < companySkillData_.Length; i++)
                    {
                        if (companySkillData_[i] == null) continue;
                        companySkillData_[i].Serialize(bytes);
                    }
                    save_.bins[9] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 90;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, equipData_.Length);
                    for (int i = 0; i < equipData_.Length; i++)
                    {
                        if (equipData_[i] == null) continue;
                        equipData_[i].Serialize(bytes);
                    }
                    save_.bins[10] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 100;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, itemData_.Length);
                    for (int i = 0; i < itemData_.Length; i++)
                    {
                        if (itemData_[i] == null) continue;
                        itemData_[i].Serialize(bytes);
                    }
                    save_.bins[11] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 110;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, kichiEquipData_.Length);
                    for (int i = 0; i < kichiEquipData_.Length; i++)
                    {
                        if (kichiEquipData_[i] == null) continue;
                        kichiEquipData_[i].Serialize(bytes);
                    }
                    save_.bins[12] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 120;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, sozaiData_.Length);
                    for (int i = 0; i < sozaiData_.Length; i++)
                    {
                        if (sozaiData_[i] == null) continue;
                        sozaiData_[i].Serialize(bytes);
                    }
                    save_.bins[13] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 130;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, stageData_.Length);
                    for (int i = 0; i < stageData_.Length; i++)
                    {
                        if (stageData_[i] == null) continue;
                        stageData_[i].Serialize(bytes);
                    }
                    save_.bins[14] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 140;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, stageShopData_.Length);
                    for (int i = 0; i < stageShopData_.Length; i++)
                    {
                        if (stageShopData_[i] == null) continue;
                        stageShopData_[i].Serialize(bytes);
                    }
                    save_.bins[15] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 150;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, syouhinData_.Length);
                    for (int i = 0; i < syouhinData_.Length; i++)
                    {
                        if (syouhinData_[i] == null) continue;
                        syouhinData_[i].Serialize(bytes);
                    }
                    save_.bins[16] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 160;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, syumiData_.Length);
                    for (int i = 0; i < syumiData_.Length; i++)
                    {
                        if (syumiData_[i] == null) continue;
                        syumiData_[i].Serialize(bytes);
                    }
                    save_.bins[17] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 170;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, teamBattleData_.Length);
                    for (int i = 0; i < teamBattleData_.Length; i++)
                    {
                        if (teamBattleData_[i] == null) continue;
                        teamBattleData_[i].Serialize(bytes);
                    }
                    save_.bins[18] = bytes.ToByteArray();
                    bytes.Close();
                }
                // Here the progress marker is a named constant instead of the next multiple of
                // ten, so the logged value for this step is that constant's value.
                saveLine_ = RESCOM_SEB_STR_RAIVAL;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, teamPatrolData_.Length);
                    for (int i = 0; i < teamPatrolData_.Length; i++)
                    {
                        if (teamPatrolData_[i] == null) continue;
                        teamPatrolData_[i].Serialize(bytes);
                    }
                    save_.bins[19] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 190;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, zissekiData_.Length);
                    for (int i = 0; i < zissekiData_.Length; i++)
                    {
                        if (zissekiData_[i] == null) continue;
                        zissekiData_[i].Serialize(bytes);
                    }
                    save_.bins[20] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 200;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, yuudouTextData_.Length);
                    for (int i = 0; i < yuudouTextData_.Length; i++)
                    {
                        if (yuudouTextData_[i] == null) continue;
                        yuudouTextData_[i].Serialize(bytes);
                    }
                    save_.bins[21] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 210;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, fukubikiData_.Length);
                    for (int i = 0; i < fukubikiData_.Length; i++)
                    {
                        if (fukubikiData_[i] == null) continue;
                        fukubikiData_[i].Serialize(bytes);
                    }
                    save_.bins[22] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = RESCOM_SEB_FUKIDASHI_ICON_A;
                {
                    bytes = new ByteArrayOutputStream();
                    // equips_ is a Vector, so the count comes from Size(). Every element is cast
                    // to Equip and serialized with no null check. This list order matters later,
                    // because step 390 stores robotEquip_ as an index into it.
                    StreamUtil.WriteInt(bytes, equips_.Size());
                    for (int i = 0; i < equips_.Size(); i++)
                    {
                        Equip equip = (Equip)equips_.ElementAt(i);
                        equip.Serialize(bytes);
                    }
                    save_.bins[25] = bytes.ToByteArray();
                    bytes.Close();
                }
                // Slots are not filled in numeric order. Slot 25 is written just before this and
                // slot 23 here, so a reader must go by slot number, not by the order of the steps.
                saveLine_ = RESCOM_SEB_SWEAT;
                {
                    bytes = new ByteArrayOutputStream();
                    // The layout of slot 23 is decided entirely inside SerializeHumans.
                    SerializeHumans(bytes, humans_);
                    save_.bins[23] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 240;
                {
                    bytes = new ByteArrayOutputStream();
                    scene_.Serialize(bytes);
                    save_.bins[24] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 250;
                {
                    bytes = new ByteArrayOutputStream();
                    // With no stage map, nothing is written, so slot 26 becomes a zero-length
                    // array rather than holding a count.
                    if (stageMap_ != null) stageMap_.Serialize(bytes);
                    save_.bins[26] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 260;
                {
                    bytes = new ByteArrayOutputStream();
                    // A null list is written as a count of 0, so a reader cannot tell it apart
                    // from an empty list.
                    if (battleHumans_ == null)
                    {
                        StreamUtil.WriteInt(bytes, 0);
                    }
                    else
                    {
                        StreamUtil.WriteInt(bytes, battleHumans_.Size());
                        for (int i = 0; i < battleHumans_.Size(); i++)
                        {
                            StageHuman sh = battleHumans_.ElementAt(i);
                            sh.Serialize(bytes);
                        }
                    }
                    save_.bins[27] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 270;
                {
                    bytes = new ByteArrayOutputStream();
                    if (battleResidents_ == null)
                    {
                        StreamUtil.WriteInt(bytes, 0);
                    }
                    else
                    {
                        StreamUtil.WriteInt(bytes, battleResidents_.Size());
                        for (int i = 0; i < battleResidents_.Size(); i++)
                        {
                            StageHuman sh = battleResidents_.ElementAt(i);
                            // Only each resident's id_ is written, not the full record, so slot 28
                            // is a count followed by that many ids.
                            StreamUtil.WriteInt(bytes, sh.id_);
                        }
                    }
                    save_.bins[28] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 280;
                {
                    bytes = new ByteArrayOutputStream();
                    // Nested layout: the number of groups, then for each group its size and its
                    // members' ids. For example, two groups with three and zero humans give 2, 3,
                    // id, id, id, 0.
                    StreamUtil.WriteInt(bytes, editResidents_.Length);
                    for (int i = 0; i < editResidents_.Length; i++)
                    {
                        Vector<Human> vec = editResidents_[i];
                        StreamUtil.WriteInt(bytes, vec.Size());
                        for (int j = 0; j < vec.Size(); j++)
                        {
                            Human human = vec.ElementAt(j);
                            StreamUtil.WriteInt(bytes, human.id_);
                        }
                    }
                    save_.bins[29] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 290;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, kichiEquips_.Length);
                    for (int i = 0; i < kichiEquips_.Length; i++)
                    {
                        // An empty slot is written as -1 instead of being skipped. This keeps one
                        // int per array position, so the position of each id still matches its
                        // slot index: slots [A, null, B] give 3, A.id_, -1, B.id_.
                        if (kichiEquips_[i] == null)
                        {
                            StreamUtil.WriteInt(bytes, -1);
                        }
                        else
                        {
                            StreamUtil.WriteInt(bytes, kichiEquips_[i].id_);
                        }
                    }
                    save_.bins[30] = bytes.ToByteArray();
                    bytes.Close();
                }
                saveLine_ = 300;
                {
                    bytes = new ByteArrayOutputStream();
                    // With no current stage, -1 is stored, so slot 31 always holds exactly one
                    // int.
                    int id = -1;
                    if (currentStage_ != null) id = currentStage_.id_;
                    StreamUtil.WriteInt(bytes, id);
                    save_.bins[31] = bytes.ToByteArray();
                    bytes.Close();
                }

                saveLine_ = 310;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, treasures_.Size());
                    for (int i = 0; i < treasures_.Size(); i++)
                    {
                        Treasure tr = ((Treasure)treasures_.ElementAt(i));
                        tr.Serialize(bytes);
                    }
                    save_.bins[32] = bytes.ToByteArray();
                    bytes.Close();
                }

                saveLine_ = 320;
                {
                    bytes = new ByteArrayOutputStream();
                    // Each entry is an int array written with its own length first. A list holding
                    // one array {5, 7} becomes 1, 2, 5, 7. The next two sections use the same
                    // layout.
                    StreamUtil.WriteInt(bytes, reward_equip_list_.Size());
                    for (int i = 0; i < reward_equip_list_.Size(); i++)
                    {
                        int[] n = ((int[])reward_equip_list_.ElementAt(i));
                        StreamUtil.WriteInt(bytes, n.Length);
                        for (int j = 0; j < n.Length; j++)
                        {
                            StreamUtil.WriteInt(bytes, n[j]);
                        }
                    }
                    save_.bins[33] = bytes.ToByteArray();
                    bytes.Close();
                }

                saveLine_ = 330;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, reward_sennou_list_.Size());
                    for (int i = 0; i < reward_sennou_list_.Size(); i++)
                    {
                        int[] n = ((int[])reward_sennou_list_.ElementAt(i));
                        StreamUtil.WriteInt(bytes, n.Length);
                        for (int j = 0; j < n.Length; j++)
                        {
                            StreamUtil.WriteInt(bytes, n[j]);
                        }
                    }
                    save_.bins[34] = bytes.ToByteArray();
                    bytes.Close();
                }

                saveLine_ = 340;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, reward_kaizou_list_.Size());
                    for (int i = 0; i < reward_kaizou_list_.Size(); i++)
                    {
                        int[] n = ((int[])reward_kaizou_list_.ElementAt(i));
                        StreamUtil.WriteInt(bytes, n.Length);
                        for (int j = 0; j < n.Length; j++)
                        {
                            StreamUtil.WriteInt(bytes, n[j]);
                        }
                    }
                    save_.bins[35] = bytes.ToByteArray();
                    bytes.Close();
                }

                saveLine_ = 350;
                {
                    bytes = new ByteArrayOutputStream();
                    // Three levels: the number of logs, then for each log its entry count, then
                    // for each entry its length and values. One log holding the single entry {9}
                    // becomes 1, 1, 1, 9.
                    StreamUtil.WriteInt(bytes, battleBonusLog_.Length);
                    for (int i = 0; i < battleBonusLog_.Length; i++)
                    {
                        Vector vec = battleBonusLog_[i];
                        StreamUtil.WriteInt(bytes, vec.Size());
                        for (int j = 0; j < vec.Size(); j++)
                        {
                            int[] drops = (int[])vec.ElementAt(j);
                            StreamUtil.WriteInt(bytes, drops.Length);
                            for (int k = 0; k < drops.Length; k++)
                            {
                                StreamUtil.WriteInt(bytes, drops[k]);
                            }
                        }
                    }
                    save_.bins[36] = bytes.ToByteArray();
                    bytes.Close();
                }

                saveLine_ = 360;
                {
                    // This slot is filled directly by IntToByteArray with no stream, and its byte
                    // layout is set there.
                    save_.bins[3] = IntToByteArray(haveChipModels_);
                }

                saveLine_ = 370;
                {
                    bytes = new ByteArrayOutputStream();
                    StreamUtil.WriteInt(bytes, delayEvents_.Size());
                    for (int i = 0; i < delayEvents_.Size(); i++)
                    {
                        DelayEvent de = (DelayEvent)delayEvents_.ElementAt(i);
                        de.Serialize(bytes);
                    }
                    save_.bins[2] = bytes.ToByteArray();
                    bytes.Close();
                }

                saveLine_ = 380;
                {
                    bytes = new ByteArrayOutputStream();
                    // Each string in the table is written after a count, using
                    // StreamUtil.WriteString. Because this comes after every section above, the
                    // table holds whatever was added to it during this save.
                    StreamUtil.WriteInt(bytes, strTable_.Size());
                    for (int i = 0; i < strTable_.Size(); i++)
                    {
                        StreamUtil.WriteString(bytes, (String)strTable_.ElementAt(i));
                    }
                    save_.bins[1] = bytes.ToByteArray();
                    bytes.Close();
                }


                saveLine_ = 390;

                // The equipment is saved as its position in equips_, which matches the order
                // written to slot 25. A loader has to rebuild equips_ in that same order for the
                // index to point at the same item. When there is no robot equipment, -1 is stored.
                if (robotEquip_ != null)
                {
                    save_.ints[42] = equips_.IndexOf(robotEquip_);
                }
                else
                {
                    save_.ints[42] = -1;
                }
                saveLine_ = 400;
                {
                    KairoService service = KairoService.GetInstance();

                    // The KairoService singleton supplies slot 0 with its own WriteGame output,
                    // whose layout is not built here.
                    save_.bins[0] = service.WriteGame();
                }

                saveLine_ = 410;
                // The time is stamped after every section has been built, just before save_ is
                // turned into bytes.
                save_.lngs[2] = GetTimeMillis();

                saveLine_ = 420;

                // The same bytes go to the slot's own record and to record 5. The slot record is 1
                // plus currentSaveSlot_, so slot 0 writes record 1 and slot 1 writes record 2. If
                // anything above threw, control never reaches here and neither record changes.
                store = RecordStore.OpenRecordStore(0);
                byte[] saveByteArray = save_.ToByteArray();
                store.WriteRecord(1 + currentSaveSlot_, saveByteArray);
                store.WriteRecord(5, saveByteArray);

                saveLine_ = 430;

                // The per-slot summary in sysSave_ is indexed by currentSaveSlot_. The money is
                // stored as its decimal string, and save_.strs[0] is copied across.
                sysSave_.ints[6 + currentSaveSlot_] = 0;
                sysSave_.strs[3 + currentSaveSlot_] = "" + GetMoney();
                sysSave_.strs[2 + currentSaveSlot_] = save_.strs[0];

                saveLine_ = 440;

                // This is called only after the summary fields above are filled, so SaveSystem
                // sees the values for this save.
                this.SaveSystem();

                saveLine_ = 450;

                if (Config.PRINT)
                {
                    // save_ is serialized a second time only to measure it, and only when printing
                    // is on. The bins are still filled at this point, so the size includes them.
                    int saveSize = save_.ToByteArray().Length;
                    // The kb figure is the whole kilobytes, a dot, then the remainder in
                    // hundredths without zero padding. 2560 bytes prints as 2.50kb, and 1100 bytes
                    // as 1.7kb.
                    if (Config.PRINT) Log.Info("save:" + saveSize + "byte (" + (saveSize / 1024) + "." + ((saveSize % 1024) * 100 / 1024) + "kb)");
                }

                saveLine_ = 460;
                // Once the bytes are stored, every bin is replaced with an empty array, so save_
                // does not hold the serialized data between saves; the next save rebuilds all of
                // them. If an exception is thrown earlier, this step is skipped and the bins keep
                // their contents.
                for (int i = 0; i < save_.bins.Length; i++)
                {
                    save_.bins[i] = new byte[0];
                }
            }
            catch (Exception ex)
            {
                // Any failure in the main step is only logged. The save stops where it failed, and
                // saveLine_ tells which section that was.
                Log.Info(ex);
            }
            finally
            {
                // This closes whatever stream was current when the try ended, which covers a
                // section that threw before its own Close call.
                if (bytes != null) bytes.Close();
                bytes = null;
                RecordStore.SetListener(null);
                if (store != null)
                {
                    store.CloseRecordStore();
                }
                store = null;

                // After a complete save the logged marker is 460; a smaller value gives the
                // section where the save stopped.
                if (Config.PRINT) Log.Info("saveLine_" + saveLine_);
            }
        }

        public void LoadGame(int slot)
        {
            // Forwards to the three-argument overload with false and null as the other two
            // arguments.
            LoadGame(slot, false, null);
        }
    }
}
