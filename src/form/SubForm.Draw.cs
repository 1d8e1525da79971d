/*
 * Builds the equipment lists for SubForm list screens and draws the form each frame. InitSoubiList
 * makes one vector per category, filtered by the form type, sorted, and with pinned items moved to
 * the front. It stores these in ary2_ and selects the page_ entry as ary1_ with fresh scroll and
 * layout state. Draw shows a connecting screen while resuming or before common resources load, and
 * skips drawing when certain SubForms sit above this one. Otherwise it picks an origin from screen
 * size and form type, calls _draw, then overlays top info, the soft menu and auto-save info.
 */
using kairo.unity.form;
using kairo.unity.ui;
using cfg;
using main;
using kairo.unity.util;
using surface;
using game;
namespace form
{public partial class SubForm:MyFormBase{
public void InitSoubiList()
{
if (type_ == TYPE_SOUBI_LIST_SUTERU)
{
ary2_ = new java.util.Vector();
}
resEvents_ = new ResourceManager[20];
eventIds_ = new int[] {16};
SetEvent(0);
if (type_ == TYPE_SOUBI_KYOUKA_LIST)
{
apdat_.save_.ints[6] = BitUtil.On(apdat_.save_.ints[6], 32768);
}
ary2_ = new java.util.Vector();
ary3_ = new java.util.Vector();
// Only the length of the chosen table is used; the loop index i is the category, matched against
// equipData_.type_ except on the enhancement list.
int[] listTypes = data.EquipData.TYPE_LIST_INDEX;
if (type_ == TYPE_ROBOT_LIST)
{
listTypes = data.EquipData.TYPE_LIST_HENSHIN;
}
if (type_ == TYPE_SOUBI_KYOUKA_LIST)
{
listTypes = data.EquipData.TYPE_LIST_KYOUKA;
}
if (type_ == TYPE_SOUBI_LIST3)
{
listTypes = data.EquipData.TYPE_LIST_KICHI;
}
for (int i = 0; i < listTypes.Length; i++)
{
java.util.Vector ary = new java.util.Vector();
for (int j = 0; j < apdat_.equips_.Size(); j++)
{
Equip equip = (Equip) apdat_.equips_.ElementAt(j);
// The enhancement list takes only type 0 items and pages them by flag 4 and rare_. Page 0 drops
// flag-4 items and rare 0, page 1 drops flag-4 items and rare 1, and page 2 keeps only flag-4
// items, so items of rare 2 and up appear on both pages 0 and 1.
if (type_ == TYPE_SOUBI_KYOUKA_LIST)
{
if (equip.equipData_.type_ != 0)
{
continue;
}
if (i == 0 && (equip.equipData_.Check(4) || equip.equipData_.rare_ == 0))
{
continue;
}
if (i == 1 && (equip.equipData_.Check(4) || equip.equipData_.rare_ == 1))
{
continue;
}
if (i == 2 && !equip.equipData_.Check(4))
{
continue;
}
}
else if (equip.equipData_.type_ != i)
{
continue;
}
if (type_ == TYPE_ROBOT_LIST && !equip.equipData_.Check(4))
{
continue;
}
if (type_ == TYPE_SOUBI_LIST && equip.equipData_.Check(4))
{
continue;
}
if (type_ == TYPE_SOUBI_LIST3 && equip.equipData_.Check(4))
{
continue;
}
// Items matching an id in list1_ are left out; items in list2_ are left out here and reinserted at
// the top further down.
if (list1_ != null)
{
bool result = false;
for (int k = 0; k < list1_.Length; k++)
{
Equip e = apdat_.GetEquip(list1_[k]);
if (e == null)
{
continue;
}
if (equip.id_ == e.id_)
{
result = true;
break;
}
}
if (result)
{
continue;
}
}
if (list2_ != null)
{
bool result = false;
for (int k = 0; k < list2_.Length; k++)
{
Equip e = apdat_.GetEquip(list2_[k]);
if (e == null)
{
continue;
}
if (equip.id_ == e.id_)
{
result = true;
break;
}
}
if (result)
{
continue;
}
}
ary.AddElement(equip);
}
// Insertion sort with higher rare_ first, then higher rank_, then higher level_. A tie on rank and
// level inserts ahead of the existing item, so later ties end up first.
if (type_ != TYPE_SOUBI_LIST3)
{
java.util.Vector temp = new java.util.Vector();
for (int j = 0; j < ary.Size(); j++)
{
Equip equip = (Equip) ary.ElementAt(j);
bool inserted = false;
for (int k = 0; k < temp.Size(); k++)
{
Equip other = (Equip) temp.ElementAt(k);
if (equip.equipData_.rare_ > other.equipData_.rare_)
{
temp.InsertElementAt(equip, k);
inserted = true;
break;
}
if (equip.equipData_.rare_ == other.equipData_.rare_)
{
if (equip.equipData_.rank_ == other.equipData_.rank_ && equip.level_ >= other.level_)
{
temp.InsertElementAt(equip, k);
inserted = true;
break;
}
if (equip.equipData_.rank_ > other.equipData_.rank_)
{
temp.InsertElementAt(equip, k);
inserted = true;
break;
}
}
}
if (!inserted)
{
temp.AddElement(equip);
}
}
ary = temp;
}
else
{
// Ascending sort by rare_, then rank_, then sort_. A full tie is placed right after the first
// equal item, so with equal items A and B already present a new C lands between them.
java.util.Vector temp = new java.util.Vector();
for (int j = 0; j < ary.Size(); j++)
{
Equip equip = (Equip) ary.ElementAt(j);
bool inserted = false;
for (int k = 0; k < temp.Size(); k++)
{
Equip other = (Equip) temp.ElementAt(k);
if (equip.equipData_.rare_ < other.equipData_.rare_)
{
temp.InsertElementAt(equip, k);
inserted = true;
break;
}
if (equip.equipData_.rare_ == other.equipData_.rare_)
{
if (equip.equipData_.rank_ == other.equipData_.rank_)
{
if (equip.equipData_.sort_ < other.equipData_.sort_)
{
temp.InsertElementAt(equip, k);
inserted = true;
break;
}
else if (equip.equipData_.sort_ == other.equipData_.sort_)
{
if (k + 1 < temp.Size())
{
temp.InsertElementAt(equip, k + 1);
}
else
{
temp.AddElement(equip);
}
inserted = true;
break;
}
}
else if (equip.equipData_.rank_ < other.equipData_.rank_)
{
temp.InsertElementAt(equip, k);
inserted = true;
break;
}
}
}
if (!inserted)
{
temp.AddElement(equip);
}
}
ary = temp;
}
// Scanning list2_ backwards while inserting at rising positions reverses it. For example, [a, b]
// of this category becomes [b, a, ...].
if (list2_ != null)
{
int count = 0;
for (int k = list2_.Length - 1; k >= 0; k--)
{
Equip e = apdat_.GetEquip(list2_[k]);
if (e == null)
{
continue;
}
if (e.equipData_.type_ != i)
{
continue;
}
ary.InsertElementAt(e, count++);
}
}
// The item equipped in slot i is moved to index 0, ahead of the list2_ items; RemoveElement avoids
// a duplicate if it was already listed.
if (type_ == TYPE_SOUBI_LIST || type_ == TYPE_SOUBI_LIST3 || type_ == TYPE_SOUBI_LIST_SUTERU)
{
if (human_ != null && human_.equip_[i] != null)
{
ary.RemoveElement(human_.equip_[i]);
ary.InsertElementAt(human_.equip_[i], 0);
}
}
ary2_.AddElement(ary);
}
// page_ must index a built category, that is, be below the table length.
ary1_ = (java.util.Vector) ary2_.ElementAt(page_);
listViewH_ = VIEW_H - SOUBI_LIST3_TOP;
numElements_ = ary1_.Size();
numMaxElements_ = numElements_;
numMaxViewW_ = SOUBI_LIST3_NUM_X;
// Integer division gives the number of whole rows that fit in the visible height.
numMaxViewH_ = listViewH_ / SOUBI_LIST3_STEP_Y;
listBoxHeight_ = SOUBI_LIST3_H;
space_ = SOUBI_LIST3_STEP_Y - SOUBI_LIST3_H;
touchScroll_ =  0;
scrollValue_ = 0;
touchScrollSpeed_ = 0;
touchScrollDecimal_ = 0;
touchDragDistance_ = 0;
	}
public override void Draw(Graphics g)
{
base.Draw(g);
if (apdat_.resumeThread_ != null)
{
g.SetColor(AppData.COLOR_BLACK);
g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
system.form.ConnectForm.DrawConnect(g);
return;
}
if (apdat_.resCom_ == null)
{
g.SetColor(AppData.COLOR_BLACK);
g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
system.form.ConnectForm.DrawConnect(g);
return;
}
// In capture mode the view fills the whole game area, so VIEW_X works out to 0.
if (MyConfig.IS_CAPTURE)
{
WND_W = view_.GetGameWidth();
VIEW_W = WND_W;
VIEW_H = view_.GetGameHeight();
VIEW_X = (view_.GetGameWidth() - VIEW_W) / 2;
VIEW_Y = 0;
}
bool visible = true;
// Walks the forms above this one from the top down, stopping at the first form whose id is not 4.
// Any SubForm in that run whose configData_ column 3 is neither -1 nor -3 hides this form.
for (int self = FormManager.GetInstance().GetFormIndex(this), i = FormManager.GetInstance().GetFormsNum() - 1; i > self; i--)
{
FormBase upper = FormManager.GetInstance().GetForm(i);
if (upper.GetId() != 4)
{
break;
}
SubForm sub = (SubForm) upper;
if (configData_[sub.type_][3] != -1 && configData_[sub.type_][3] != -3)
{
visible = false;
break;
}
}
if (!visible)
{
return;
}
if (type_ == TYPE_MAIN_MENU || submenuParent_ != null)
{
UpdateMenuLayout();
}
int drawX = x_;
int drawY = y_;
if (formMan_.GetForm(0) == apdat_.frmGame_)
{
drawY += configData_[type_][2];
}
// Offsets apply only on screens larger than 240 in either direction; at 240x240 the form draws at
// x_, y_.
if (view_.GetGameWidth() > 240 || view_.GetGameHeight() > 240)
{
FormBase top = formMan_.GetForm(0);
int topId = top.GetId();
if (!(topId == 2 && IsMenu()))
{
if (topId == 1 && view_.GetGameHeight() > 240)
{
drawY += 40;
}
else if (type_ == TYPE_CONFIG)
{
int height = 210;
// Centres a 240-wide panel; at game width 480, drawX grows by 120.
drawX += (view_.GetGameWidth() - 240) / 2;
drawY += (VIEW_H - view_.GetGameHeight()) / 2;
// If the 210-high panel would reach VIEW_H, it is recentred instead. With VIEW_H 320, drawY
// becomes (320-216)/2 = 52.
if (drawY + (height + 3) >= VIEW_H)
{
drawY = (VIEW_H - (height + 6)) / 2;
}
}
else if (configData_[type_][3] != -1)
{
if (configData_[type_][3] == 1)
{
g.SetColor(AppData.COLOR_AQUA);
g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
}
drawX = VIEW_X;
drawY = VIEW_Y;
}
else
{
drawX += (view_.GetGameWidth() - 240) / 2;
}
}
}
g.SetSharpnessEnable(true, 1, 48, 48);
g.SetOrigin(drawX, drawY);
// The finally block resets the origin and sharpness even if _draw throws. It also clears touch
// components for 500 ms after touchInvalidTime_ is set.
try
{
_draw(g);
}
finally
{
g.SetOrigin(0, 0);
g.SetSharpnessEnable(false);
if (touchInvalidTime_ != 0 && java.lang.JSystem.CurrentTimeMillis() - touchInvalidTime_ < 500)
{
GameView.GetInstance().ClearTouchComponent();
}
}
// A nonzero configData_ column 4 enables the header; a talk form stacked on a form with id 4... on
// a form with id 7 shows stage time instead.
if (configData_[type_][4] != 0)
{
bool showTopInfo = true;
if (type_ == TYPE_TALK)
{
FormBase below = formMan_.GetForm(formMan_.GetFormIndex(this) - 1);
if (below.GetId() == 7)
{
showTopInfo = false;
}
}
if (showTopInfo)
{
apdat_.DrawTopInfo(g, (view_.GetGameWidth() - WND_W) / 2, WND_W, this);
}
else
{
apdat_.DrawStageTime(g, 0);
}
}
if (th_ != null || friendForm_ != null)
{
view_.ClearTouchComponent();
system.form.ConnectForm.DrawConnect(g);
}
// The soft menu and auto-save info are drawn only by the topmost form.
if (apdat_.IsTopForm(this))
{
apdat_.DrawSoftMenu(g, canvas_.GetSoftLabelL(), canvas_.GetSoftLabelR());
if (type_ == TYPE_EMPLOY)
{
int width = GameView.GetInstance().GetGameWidth();
int height = GameView.GetInstance().GetGameHeight();
int iconSize = 36;
// Since width equals the game width, left is always 2.
int left = (GameView.GetInstance().GetGameWidth() - width) / 2 + 2;
apdat_.resCom_.seb[0].Draw(g, left + 35, height - 6 - iconSize / 2, apdat_.resCom_.img, -1);
}
apdat_.DrawAutoSaveInfo(g);
}
}

}}
