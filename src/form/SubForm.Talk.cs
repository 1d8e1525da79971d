/*
 * Builds SubForm instances for talk dialogue, event picture sequences, notes and news pages. The
 * talk factories take a tab-separated script, either from AppData.talks_ or passed in. They
 * substitute the optional arg and the <name> and <myname> placeholders, then split the script into
 * pages that a TextLayout shows one at a time, starting at textIdx_ 0. MakeEvent splits "id&text"
 * pairs into parallel arrays, and SetEvent loads the resource for a page's id on demand. MakeNews
 * lays out its whole text once to count its pages.
 */
using java.lang;
using kairo.common.cfg;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using system.friend;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// A table entry is "speaker\tnext\tpage\tpage…". For example, "3\t12\tHi
		/// &lt;name&gt;\tBye" gives humanCharaIndex_ 3, nextIndex_ 12 and textAry_ ["Hi …", "Bye"].
		/// The entry needs at least three fields so that textAry_[0] exists.
		/// </summary>
		public static SubForm MakeTalkForm(int msgId, string arg)
		{
			AppData appData = AppData.GetInstance();
			string text = AppData.talks_[msgId];
			if (arg != null)
			{
				text = StringUtil.Replace(text, arg);
			}
			string[] array = StringUtil.Split(text, "\t");
			int num = JInteger.ParseInt(array[0]);
			// A speaker of -1 means the player's own human. The call restarts from the raw table
			// entry in MakeTalkHuman, which applies arg itself.
			if (num == -1)
			{
				return MakeTalkHuman(msgId, AppData.GetInstance().GetOwn().id_, arg);
			}
			if (appData.save_ != null)
			{
				text = StringUtil.Replace(text, "<name>", appData.characters_[num].name_);
				text = StringUtil.Replace(text, "<myname>", global::system.friend.MyFriend.GetInstance().GetFriendName());
				// The array from the first split still holds the unreplaced text, so it is split
				// again after the substitutions.
				array = StringUtil.Split(text, "\t");
			}
			SubForm subForm = new SubForm();
			subForm.talkArg_ = arg;
			subForm.type_ = 0;
			subForm.x_ = 0;
			subForm.y_ = 0;
			subForm.select_ = 0;
			subForm.humanCharaIndex_ = num;
			subForm.nextIndex_ = JInteger.ParseInt(array[1]);
			subForm.textAry_ = new string[array.Length - 2];
			JSystem.Arraycopy(array, 2, subForm.textAry_, 0, array.Length - 2);
			subForm.textIdx_ = 0;
			subForm.textLay_ = new TextLayout();
			subForm.textLay_.SetSize(170f, 60f);
			subForm.textLay_.SetSpeed(3000);
			subForm.textLay_.SetColor(Graphics.GetColorOfRGB(37, 35, 54));
			subForm.textLay_.SetLineSpace(4);
			subForm.textLay_.SetText(subForm.textAry_[subForm.textIdx_]);
			if (global::kairo.common.cfg.Config.DEBUG)
			{
				subForm.textLay_.SetTextCheckSize(-1);
			}
			return subForm;
		}

		/// <summary>
		/// The text here has no header fields, so every tab-separated piece is a page and
		/// nextIndex_ is -1.
		/// </summary>
		public static SubForm MakeTalkForm(int characterIndex, string text, string arg)
		{
			AppData appData = AppData.GetInstance();
			if (arg != null)
			{
				text = StringUtil.Replace(text, arg);
			}
			if (appData.save_ != null)
			{
				text = StringUtil.Replace(text, "<name>", appData.characters_[characterIndex].name_);
				text = StringUtil.Replace(text, "<myname>", global::system.friend.MyFriend.GetInstance().GetFriendName());
			}
			SubForm subForm = new SubForm();
			subForm.talkArg_ = arg;
			subForm.type_ = 0;
			subForm.x_ = 0;
			subForm.y_ = 0;
			subForm.select_ = 0;
			subForm.humanCharaIndex_ = characterIndex;
			subForm.nextIndex_ = -1;
			subForm.textAry_ = StringUtil.Split(text, "\t");
			subForm.textIdx_ = 0;
			subForm.textLay_ = new TextLayout();
			subForm.textLay_.SetSize(170f, 60f);
			subForm.textLay_.SetSpeed(3000);
			subForm.textLay_.SetColor(Graphics.GetColorOfRGB(37, 35, 54));
			subForm.textLay_.SetLineSpace(4);
			subForm.textLay_.SetText(subForm.textAry_[subForm.textIdx_]);
			if (global::kairo.common.cfg.Config.DEBUG)
			{
				subForm.textLay_.SetTextCheckSize(-1);
			}
			return subForm;
		}

		/// <summary>
		/// Field 0 of the entry is skipped. The speaker is stored as the human_ object, not as
		/// humanCharaIndex_, and &lt;name&gt; comes from that human. Unlike MakeTalkForm, there is
		/// no debug text-size check.
		/// </summary>
		public static SubForm MakeTalkHuman(int msgId, int humanIndex, string arg)
		{
			AppData appData = AppData.GetInstance();
			string text = AppData.talks_[msgId];
			if (arg != null)
			{
				text = StringUtil.Replace(text, arg);
			}
			if (appData.save_ != null)
			{
				text = StringUtil.Replace(text, "<name>", appData.GetHuman(humanIndex).GetName());
				text = StringUtil.Replace(text, "<myname>", global::system.friend.MyFriend.GetInstance().GetFriendName());
			}
			string[] array = StringUtil.Split(text, "\t");
			SubForm subForm = new SubForm();
			subForm.talkArg_ = arg;
			subForm.type_ = 0;
			subForm.x_ = 0;
			subForm.y_ = 0;
			subForm.select_ = 0;
			subForm.human_ = appData.GetHuman(humanIndex);
			subForm.nextIndex_ = JInteger.ParseInt(array[1]);
			subForm.textAry_ = new string[array.Length - 2];
			JSystem.Arraycopy(array, 2, subForm.textAry_, 0, array.Length - 2);
			subForm.textIdx_ = 0;
			subForm.textLay_ = new TextLayout();
			subForm.textLay_.SetSize(170f, 60f);
			subForm.textLay_.SetSpeed(3000);
			subForm.textLay_.SetColor(Graphics.GetColorOfRGB(37, 35, 54));
			subForm.textLay_.SetLineSpace(4);
			subForm.textLay_.SetText(subForm.textAry_[subForm.textIdx_]);
			return subForm;
		}

		public static SubForm MakeTalkEquip(int msgId, int equipIndex, string arg)
		{
			AppData appData = AppData.GetInstance();
			string text = AppData.talks_[msgId];
			if (arg != null)
			{
				text = StringUtil.Replace(text, arg);
			}
			// The equipment name is substituted even when no save is loaded, unlike the talk
			// factories.
			text = StringUtil.Replace(text, "<name>", appData.equipData_[equipIndex].name_);
			text = StringUtil.Replace(text, "<myname>", global::system.friend.MyFriend.GetInstance().GetFriendName());
			string[] array = StringUtil.Split(text, "\t");
			SubForm subForm = new SubForm();
			subForm.talkArg_ = arg;
			subForm.type_ = 0;
			subForm.x_ = 0;
			subForm.y_ = 0;
			subForm.select_ = 0;
			subForm.equipData_ = appData.equipData_[equipIndex];
			subForm.nextIndex_ = JInteger.ParseInt(array[1]);
			subForm.textAry_ = new string[array.Length - 2];
			JSystem.Arraycopy(array, 2, subForm.textAry_, 0, array.Length - 2);
			subForm.textIdx_ = 0;
			subForm.textLay_ = new TextLayout();
			subForm.textLay_.SetSize(170f, 60f);
			subForm.textLay_.SetSpeed(3000);
			subForm.textLay_.SetColor(Graphics.GetColorOfRGB(37, 35, 54));
			subForm.textLay_.SetLineSpace(4);
			subForm.textLay_.SetText(subForm.textAry_[subForm.textIdx_]);
			return subForm;
		}

		public static SubForm MakeEvent(string var_event, string arg)
		{
			AppData appData = AppData.GetInstance();
			// For events, <name> is taken from the first saved string, not from a character or
			// human.
			var_event = StringUtil.Replace(var_event, arg);
			if (appData.save_ != null)
			{
				var_event = StringUtil.Replace(var_event, "<name>", appData.save_.strs[0]);
			}
			string[] array = StringUtil.Split(var_event, "\t");
			SubForm subForm = new SubForm();
			subForm.eventIds_ = new int[array.Length];
			subForm.eventTexts_ = new string[array.Length];
			for (int i = 0; i < array.Length; i++)
			{
				// Each page must look like "id&text". For example, "5&The door opens" gives
				// eventIds_[i] 5 and eventTexts_[i] "The door opens".
				string[] array2 = StringUtil.Split(array[i], "&", false, false, false);
				subForm.eventIds_[i] = JInteger.ParseInt(array2[0]);
				subForm.eventTexts_[i] = array2[1];
			}
			subForm.type_ = 3;
			subForm.x_ = 0;
			subForm.y_ = 0;
			subForm.select_ = 0;
			subForm.eventAnim_ = new int[4];
			return subForm;
		}

		public static SubForm MakeEvent(string var_event)
		{
			return MakeEvent(var_event, null);
		}

		// ページのイベント絵（event.dat の img<id>/seb<id>）を読み込む
		internal void SetEvent(int page)
		{
			int id = eventIds_[page];
			// Resources are cached per event id in resEvents_, so revisiting a page or repeating
			// an id loads only once. frame_ is reset on every call either way.
			if (resEvents_[id] == null)
			{
				resEvents_[id] = new ResourceManager("img" + id + ".inf", "seb" + id + ".inf", null, null, null, null, null);
				resEvents_[id].Load(kairo.unity.io.RecordStore.ReadRecord(1, 4), 3);
			}
			frame_ = 0;
		}

		public static SubForm MakeNotes(string title, string text)
		{
			// The layout comes from MakeDialog. Only the form type changes, and the title is kept
			// separately in text2_.
			SubForm subForm = MakeDialog(text);
			subForm.type_ = TYPE_NOTES;
			subForm.text2_ = title;
			return subForm;
		}

		public static SubForm MakeNews(int id, string arg)
		{
			AppData appData = AppData.GetInstance();
			string text = StringUtil.Replace(appData.newsTexts_[id], arg);
			if (appData.save_ != null)
			{
				text = StringUtil.Replace(text, "<name>", appData.save_.strs[0]);
			}
			SubForm subForm = new SubForm();
			subForm.type_ = 7;
			subForm.x_ = 0;
			subForm.y_ = 0;
			subForm.select_ = 0;
			subForm.text_ = text;
			subForm.textLay_ = new TextLayout(false, true);
			// The width is 158 for Japanese and 160 otherwise. Non-Japanese text also gets a
			// smaller font and wider line spacing.
			subForm.textLay_.SetSize((float)(146 + (MyFormBase.Jp() ? 12 : 14)), 106f);
			if (!MyFormBase.Jp())
			{
				subForm.textLay_.SetLineSpace(8);
				subForm.textLay_.SetFontSize(10);
			}
			else
			{
				subForm.textLay_.SetLineSpace(6);
			}
			subForm.textLay_.SetColor(Graphics.GetColorOfRGB(80, 79, 75));
			subForm.textLay_.SetText(text);
			// The layout is flushed so that GetHeight reflects the full text before the page count
			// is derived from it.
			subForm.textLay_.Flush();
			subForm.page_ = 0;
			// This counts 18-pixel rows and rounds up to pages of six rows. For example, a
			// Japanese height of 200 gives 206 / 18 = 11 rows, and (11 + 5) / 6 = 2 pages.
			subForm.pagesNum_ = ((subForm.textLay_.GetHeight() + (MyFormBase.Jp() ? 6 : 8)) / 18 + 5) / 6;
			// text_ held the body only until the layout took it. From here on it holds the news
			// title.
			subForm.text_ = appData.newsTitles_[id];
			return subForm;
		}
	}
}
