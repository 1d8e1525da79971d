/*
 * Builds buildList_, the per-category lists of chip models shown by this form, and resets the list
 * view's scroll and selection state. Usable models from apdat_.chipModels_ go into four category
 * vectors, each is sorted by sort_, then regrouped as new models first, then owned flagged ones,
 * then the rest. The vectors become jagged int arrays of {haveChipModels_ count, model index}.
 * Category 0 also gets three fixed leading entries, and category 1 is selected.
 */
using main;
using data;
using java.lang;
using java.util;

namespace form {
    public partial class SubForm : MyFormBase {
        public void InitBuild() {
            int i2;

            // Both arrays are indexed by category 0..3 and hold JInteger indices into chipModels_;
            // tavi receives the regrouped order.
            var tmpbuildList_ = new Vector[4];
            var tavi = new Vector[4];

            for (int i = 0; i < tmpbuildList_.Length; i++) {
                tmpbuildList_[i] = new Vector();
                tavi[i] = new Vector();
            }

            for (i2 = 0; i2 < apdat_.chipModels_.Length; i2++) {
                // Only non-null models with state_ 1 that pass Check(131072) are listed, and id_ 1
                // is skipped below.
                if (apdat_.chipModels_[i2] == null || apdat_.chipModels_[i2].state_ != 1)
                    continue;

                if (!apdat_.chipModels_[i2].Check(131072))
                    continue;

                ChipModel model;
                model = apdat_.chipModels_[i2];

                if (model.id_ == 1)
                    continue;

                // This writes new_ on the shared model, so the grouping passes below see the
                // cleared flag.
                if (model.Check(64) && apdat_.haveChipModels_[model.id_] == 0)
                    model.new_ = false;

                // A negative category_ maps to 0, and categories of 4 or more are dropped.
                int abc = AppData.ClampMin(model.category_, 0);
                if (abc >= tmpbuildList_.Length)
                    continue;
                tmpbuildList_[abc].AddElement(new JInteger(i2));
                // Such a model appears twice, in its own category and in category 3.
                if (model.category_ != 3 && model.Check(201326592)) {
                    tmpbuildList_[3].AddElement(new JInteger(i2));
                }
            }

            for (int i = 0; i < tmpbuildList_.Length; i++) {
                var tmp = tmpbuildList_[i];

                // Bubble sort, ascending by sort_. The strict > keeps equal sort_ values in their
                // original index order.
                for (int k = 0; k < tmp.Size() - 1; k++) {
                    for (int j = tmp.Size() - 1; j > k; j--) {
                        if (apdat_.chipModels_[((JInteger) tmp.ElementAt(j - 1)).IntValue()].sort_ >
                            apdat_.chipModels_[((JInteger) tmp.ElementAt(j)).IntValue()].sort_) {
                            object a = tmp.ElementAt(j);
                            tmp.SetElementAt(tmp.ElementAt(j - 1), j);
                            tmp.SetElementAt(a, (j - 1));
                        }
                    }
                }
            }

            //new
            for (int i = 0; i < tmpbuildList_.Length; i++) {
                var tmp = tmpbuildList_[i];

                for (int j = 0; j < tmp.Size(); j++) {
                    // First pass: models whose new_ is set, in sorted order.
                    if (apdat_.chipModels_[((JInteger) tmp.ElementAt(j)).IntValue()].new_) {
                        tavi[i].AddElement(tmp.ElementAt(j));
                    }
                }
            }

            for (int i = 0; i < tmpbuildList_.Length; i++) {
                var tmp = tmpbuildList_[i];

                for (int j = 0; j < tmp.Size(); j++) {
                    if (apdat_.chipModels_[((JInteger) tmp.ElementAt(j)).IntValue()].new_)
                        continue;
                    // Second pass: models that are not new, pass Check(524288) and have a
                    // haveChipModels_ count above 0. That count is looked up by list index, not
                    // id_.
                    if (apdat_.chipModels_[((JInteger) tmp.ElementAt(j)).IntValue()].Check(524288) &&
                        apdat_.haveChipModels_[((JInteger) tmp.ElementAt(j)).IntValue()] > 0) {
                        tavi[i].AddElement(tmp.ElementAt(j));
                    }
                }
            }

            for (int i = 0; i < tmpbuildList_.Length; i++) {
                var tmp = tmpbuildList_[i];

                for (int j = 0; j < tmp.Size(); j++) {
                    if (apdat_.chipModels_[((JInteger) tmp.ElementAt(j)).IntValue()].new_)
                        continue;
                    if (apdat_.chipModels_[((JInteger) tmp.ElementAt(j)).IntValue()].Check(524288) &&
                        apdat_.haveChipModels_[((JInteger) tmp.ElementAt(j)).IntValue()] > 0)
                        continue;

                    // Third pass: all remaining models. Category 0's first sorted model goes to
                    // the very front of tavi[0], ahead of the new ones.
                    if (i == 0 && j == 0)
                        tavi[i].InsertElementAt(tmp.ElementAt(j), 0);
                    else if (!apdat_.chipModels_[((JInteger) tmp.ElementAt(j)).IntValue()].new_)
                        tavi[i].AddElement(tmp.ElementAt(j));
                }
            }

            tmpbuildList_ = tavi;

            buildList_ = new int[tmpbuildList_.Length][][];
            for (int i = 0; i < tmpbuildList_.Length; i++) {

                // Category 0 reserves three leading slots that are filled after the loop, so its
                // model entries start at index 3.
                int plusidx = 0;
                if (i == 0)
                    plusidx = 3;

                buildList_[i] = new int[tmpbuildList_[i].Size() + plusidx][];
                for (int j = 0; j < tmpbuildList_[i].Size(); j++) {
                    int a = ((JInteger) tmpbuildList_[i].ElementAt(j)).IntValue();
                    buildList_[i][j + plusidx] = new int[] {apdat_.haveChipModels_[a], a};
                }
            }

            // These three rows replace the reserved slots: {0, 1}, then the markers -1 and -2,
            // which are one element long instead of a pair.
            buildList_[0][0] = new[] {0, 1}; //ハカマ
            buildList_[0][1] = new[] {-1}; //block
            buildList_[0][2] = new[] {-2}; //のぼりおり

            // numElements_ comes from the category selected here, so the two must stay in this
            // order.
            buildCategory_ = 1;

            touchScroll_ = 0;

            listViewH_ = VIEW_H - 41;
            numElements_ = buildList_[buildCategory_].Length;
            numMaxElements_ = numElements_;
            numMaxViewW_ = 2;
            // Integer division. 70 equals listBoxHeight_ 66 plus space_ 4; a listViewH_ of 459
            // gives 6 rows.
            numMaxViewH_ = listViewH_/70;
            listBoxHeight_ = 66;
            space_ = 4;

            // -1 means nothing is selected.
            select_ = -1;
            select2_ = -1;

            scrollValue_ = 0;
            touchScrollSpeed_ = 0;
            touchScrollDecimal_ = 0;
            touchDragDistance_ = 0;
        }
    }
}
