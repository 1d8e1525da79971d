/*
 * Draws a vertical column of icon buttons from a list of label ids. For each button it picks a
 * sprite frame, an enabled or grayscale look, guide markers, badges and a touch region, based on
 * save flags and current game state. Several NEW badges read cached flags that UpdateSoftMenuNew
 * recomputes, so those badges only change after that method runs again. DrawMenuButton and
 * DrawListRow draw single widgets and return rectangles taken from a shared rotating buffer. The
 * Random4battle family is a repeatable pseudo-random generator: its static digit state advances on
 * every call and Random4battle_init resets it.
 */
using System.IO;
using kairo.unity;
using kairo.unity.native;
using kairo.unity.ui;
using kairo.unity.util;
using data;
using game;
using surface;
using java.util;
using java.lang;

namespace main
{
	public partial class AppData : SaveRecorder
	{
		// 左側の列
		public void DrawMainMenu(Graphics g, int[] softlabels)
		{
			// Left column: starts at the top-left corner, and an x of 0 makes the full overload
			// apply the left safe-area inset.
			DrawMainMenu(g, softlabels, 0, 0);
		}
		// 右側の列
		public void DrawMainMenu(Graphics g, int[] softlabels, int y)
		{
			// The column's left edge is the game width minus MENU_W; the safe-area inset below
			// applies only when x ends up exactly 0.
			DrawMainMenu(g, softlabels, surface.GameView.GetInstance().GetGameWidth() - MENU_W, y);
		}
		public void DrawMainMenu(Graphics g, int[] softlabels, int x, int y)
		{
			
			int safe = 0;
			// Only a column drawn at x 0 is pushed right by the left safe-area inset, scaled by
			// 100/150: an inset of 45 gives safe 30 and x 30. Otherwise safe stays 0, which also
			// turns off the filler strip drawn later.
			if (x == 0)
			{
				int[] safeArea = KairoPlugin.GetSafeArea(true);
				if (safeArea != null)
				{
					safe = safeArea[0] * 100 / 150;
					x += safe;
				}
			}

			int gameWidth = surface.GameView.GetInstance().GetGameWidth();
			int gameHeight = surface.GameView.GetInstance().GetGameHeight();

			// Buttons stack with a 36-pixel vertical step and no horizontal step, so button i sits
			// at (ox, oy + 36*i). A skipped -1 entry leaves an empty slot because posY uses i
			// rather than a count of drawn buttons.
			int px = 0;
			int py = 36;
			int num = softlabels.Length;
			int ox = x;
			int oy = y;

			for (int i = 0; i < num; i++)
			{
				if (softlabels[i] == -1) continue;

				int posX = ox + i * px;
				int posY = oy + i * py;
				int color = COLOR_WHITE;

				int[] srect = null;
				// Maps a label id to a frame of resInterface_.seb[0]. Ids not listed keep 8, which
				// later also selects touch type 46 instead of 27 or 49.
				int idx = 8;
				if (softlabels[i] == 32)
				{
					idx = 0;
				}
				else if (softlabels[i] == 35)
				{
					idx = 1;
				}
				else if (softlabels[i] == 37)
				{
					idx = 2;
				}
				else if (softlabels[i] == 36)
				{
					idx = 3;
				}
				else if (softlabels[i] == 34)
				{
					idx = 4;
				}
				else if (softlabels[i] == 25)
				{
					idx = 5;
				}
				else if (softlabels[i] == 40)
				{
					idx = 6;
				}
				else if (softlabels[i] == 42)
				{
					idx = 10;
				}
				else if (softlabels[i] == 7)
				{
					idx = 12;
				}
				// Defaults per button: enabled, touch-masked, not grayscale, no NEW badge. The
				// branches below override these for specific label ids.
				bool new_ = false;
				bool enabled = true;
				bool mask = true;
				bool grayscale = false;
				// Button rectangle {x, y, w, h}, 35x35, used to place markers and counters
				// relative to the button.
				srect = new int[]{posX, posY, 35, 35};
				if (softlabels[i] == -1) continue;
				if (softlabels[i] == 3) { }
				else if (softlabels[i] == 1) { }
				else if (softlabels[i] == 40)
				{
					// Label 40 starts grayed and unmasked and returns to normal only once event 7
					// has been recorded.
					grayscale = true;
					mask = false;
					if (CheckAlreadyEvent(7))
					{
						grayscale = false;
						mask = true;
					}
				}
				else if (softlabels[i] == 35)
				{
					grayscale = false;
					enabled = true;
					// NEW shows when the gacha flag or the item shop flag in save_.ints[6] is set
					// and its matching NEW_OFF flag is not. If neither applies, the badge falls
					// back to the cached chip flag from UpdateSoftMenuNew.
					if (BitUtil.Check(save_.ints[6], FLAG_MENU_SHOP_GATYA))
					{
						if (!BitUtil.Check(save_.ints[6], FLAG_MENU_GATYA_NEW_OFF)) new_ = true;
					}
					if (BitUtil.Check(save_.ints[6], FLAG_MENU_SHOP_ITEM))
					{
						if (!BitUtil.Check(save_.ints[6], FLAG_MENU_ITEM_SHOP_NEW_OFF)) new_ = true;
					}
					if (!new_) new_ = soft_menu_new_chip_;
				}
				else if (softlabels[i] == 37)
				{
					grayscale = true;
					enabled = false;
					// Stays disabled and grayed until the player's own human (the first element of
					// humans_) has a home_.
					if (GetOwn().home_ != null)
					{
						grayscale = false;
						enabled = true;
						new_ = soft_menu_new_human_;
					}
				}
				else if (softlabels[i] == 36)
				{
					// Enabled only when the first stage's state_ is 1, and the cached stage badge
					// is used only while no stage is current.
					enabled = stageData_[0].state_ == 1;
					grayscale = !enabled;
					if (enabled)
					{
						if (currentStage_ == null)
						{
							new_ = soft_menu_new_stage_;
						}
					}
				}
				else if (softlabels[i] == 25)
				{
                    new_ = soft_menu_new_item_;
				}
				else if (softlabels[i] == 42)
				{
					// Available only when bit 2 of save_.ints[6] is set. The badge checks run in
					// order: if bit 4 is set, new_ is replaced by soft_menu_new_kenkyu_, which can
					// clear a true value set just above. Only the two checks after it can turn the
					// badge back on.
					enabled = false;
					grayscale = true;
					if (BitUtil.Check(save_.ints[6], 2))
					{
						grayscale = false;
						enabled = true;
						if (!BitUtil.Check(save_.ints[6], FLAG_MENU_KICHI_HENSHIN_NEW_OFF))
						{
							new_ = true;
						}
						if (BitUtil.Check(save_.ints[6], 4))
						{
							new_ = soft_menu_new_kenkyu_;
						}
						if (BitUtil.Check(save_.ints[6], 128) && (!BitUtil.Check(save_.ints[6], FLAG_MENU_KICHI_SOUBI_NEW_OFF)))
						{
							new_ = true;
						}
						if ((GetRank() >= 3) && (!BitUtil.Check(save_.ints[6], FLAG_MENU_KICHI_OTASUKE_NEW_OFF)))
						{
							new_ = true;
						}
					}
				}
				// Any mask value set above is overwritten here: mask equals enabled. It is then
				// cleared for every label except 3 while frmGame_ is the top form with a non-zero
				// state_.
				mask = enabled;
				if (IsTopForm(frmGame_) && frmGame_.state_ != 0 && softlabels[i] != 3) mask = false;

				// A button that is disabled but not grayscale is drawn half transparent. The
				// opaque render mode is restored after the button is drawn.
				if (!enabled && !grayscale)
				{
					g.SetRenderMode(0, 128, 255 - 128);
				}
				if (!grayscale)
				{
					// When a safe-area inset was applied, a 1-pixel-wide slice of the interface
					// image is stretched across the gap between the screen edge and the button.
					if (safe > 0)
						g.DrawScaledImage(resInterface_.img[0], 0, posY + 1, safe, 33, 0, 36, 1, 33);
				}
				// Labels 3 and 1 have their own sprites. Every other grayscale button uses frame
				// 11, whatever its idx.
				if (softlabels[i] == 3)
				{
					resInterface_.seb[1].DrawFrame(g, posX, posY, resInterface_.img, 0);
				}
				else if (softlabels[i] == 1)
				{
					resInterface_.seb[20].DrawFrame(g, posX, posY, resInterface_.img, 0);
				}
				else if (grayscale)
				{
					resInterface_.seb[0].DrawFrame(g, posX, posY, resInterface_.img, 11);
				}
				else if (softlabels[i] == 40)
				{
					resInterface_.seb[0].DrawFrame(g, posX, posY, resInterface_.img, idx);
					// Label 40 shows the town map's finished count under the icon. A side marker
					// is added when that count is positive and no stage is current.
					int finishSyouhinNum = scene_.GetTownMap().GetFinishSyouhinNum();
					int syouhinTextColor = COLOR_GRAY;
					if (finishSyouhinNum > 0)
					{
						syouhinTextColor = COLOR_LIGHT_YELLOW;
					}
					if ((finishSyouhinNum > 0) && (currentStage_ == null))
					{
						resCom_.seb[0].Draw(g, srect[0] + srect[2], (int)(srect[1] + srect[3] / 2), resCom_.img);
					}
					int syouhinOffsetY = 0;
					// While syoutaiEffect_ is positive, 20 - syoutaiEffect_ gives the effect
					// animation frame and lifts the number by one pixel for the first four frames.
					// For example, syoutaiEffect_ 18 gives counter 2 and offset -1.
					if (syoutaiEffect_ > 0)
					{
						int syouhinEffectCounter = 20 - syoutaiEffect_;
						if (syouhinEffectCounter < 4)
						{
							syouhinOffsetY = -1;
						}
						if (syouhinEffectCounter < resGame_.seb[48].GetMaxFrame())
						{
							resGame_.seb[48].DrawFrame(g, srect[0] + srect[2] / 2, srect[1] + srect[3], resGame_.img, syouhinEffectCounter);
						}
					}
					DrawNumImage(g, 20, string.Empty, finishSyouhinNum, NUM_NIN, srect[0] + srect[2] / 2, (srect[1] + srect[3] - 24) + syouhinOffsetY, 0, 2);
				}
				else
				{
					if (softlabels[i] != 3)
					{
						resInterface_.seb[0].DrawFrame(g, posX, posY, resInterface_.img, idx);
					}
					if (softlabels[i] == 35)
					{
						// Each guide marker appears while its yuudouTextData_ entry has state_ 1.
						// The bobbing sprites shift by one pixel every 10 draw counts via
						// (drawCounter_ / 10) % 2.
						if (yuudouTextData_[0].state_ == 1)
						{
							resCom_.seb[1].Draw(g, srect[0], (int)(srect[1] + srect[3] / 2), resCom_.img);
						}
						if (yuudouTextData_[3].state_ == 1)
						{
							resCom_.seb[1].Draw(g, srect[0], (int)(srect[1] + srect[3] / 2), resCom_.img);
						}
						if (yuudouTextData_[5].state_ == 1)
						{
							resInterface_.seb[45].DrawFrame(g, srect[0] - 20, srect[1] + -3 + (drawCounter_ / 10) % 2, resInterface_.img, 0);
						}
						if (yuudouTextData_[8].state_ == 1)
						{
							resCom_.seb[1].Draw(g, srect[0], (int)(srect[1] + srect[3] / 2), resCom_.img);
						}
						if (yuudouTextData_[15].state_ == 1)
						{
							resCom_.seb[1].Draw(g, srect[0], (int)(srect[1] + srect[3] / 2), resCom_.img);
						}
					}
					else if (softlabels[i] == 37)
					{
						// The marker shows when guide 6 has state_ 1. It also shows when guide 6
						// has state_ 1 or 2 and some active team (state_ 1, check 2 not set) has a
						// non-friend member whose first equip slot is empty; the search stops at
						// the first such member.
						bool hukusouStop = false;
						if (yuudouTextData_[6].state_ == 1)
						{
							hukusouStop = true;
						}
						if (yuudouTextData_[6].state_ == 1 || yuudouTextData_[6].state_ == 2)
						{
							for (int j = 0; j < teamBattleData_.Length; j++)
							{
								TeamBattleData teamBattle = teamBattleData_[j];
								if (teamBattle.state_ != 1)
								{
									continue;
								}
								if (teamBattle.Check(2))
								{
									continue;
								}
								// editResidents_ is indexed in parallel with teamBattleData_, so
								// entry j holds the members of team j.
								Vector<Human> teamHumans = editResidents_[j];
								for (int x2 = 0; x2 < teamHumans.Size(); x2++)
								{
									Human human = (teamHumans.ElementAt(x2) as Human);
									if (human.friend_ != null)
									{
										continue;
									}
									if (human.equip_[0] == null)
									{
										hukusouStop = true;
										break;
									}
								}
								if (hukusouStop)
								{
									break;
								}
							}
						}
						if (hukusouStop)
						{
							resInterface_.seb[46].DrawFrame(g, srect[0] - 20, srect[1] + -3 + (drawCounter_ / 10) % 2, resInterface_.img, 0);
						}
					}
					else if (softlabels[i] == 36)
					{
						if (yuudouTextData_[1].state_ == 1)
						{
							resInterface_.seb[47].DrawFrame(g, srect[0] - 20, srect[1] + -3 + (drawCounter_ / 10) % 2, resInterface_.img, 0);
						}
					}
					else if (softlabels[i] == 42)
					{
						if (yuudouTextData_[16].state_ == 1)
						{
							resCom_.seb[1].Draw(g, srect[0], (int)(srect[1] + srect[3] / 2), resCom_.img);
						}
						if (yuudouTextData_[17].state_ == 1)
						{
							resCom_.seb[1].Draw(g, srect[0], (int)(srect[1] + srect[3] / 2), resCom_.img);
						}
						if (yuudouTextData_[18].state_ == 1)
						{
							resCom_.seb[1].Draw(g, srect[0], (int)(srect[1] + srect[3] / 2), resCom_.img);
						}
						bool hukusouStop = false;
						// With bit 16 of save_.ints[6] set, the marker shows if any patrol team
						// with a non-zero state_ is not running a patrol.
						if (BitUtil.Check(save_.ints[6], 16))
						{
							for (int j = 0; j < teamPatrolData_.Length; j++)
							{
								TeamPatrolData teamPatrol = teamPatrolData_[j];
								if (teamPatrol.state_ == 0)
								{
									continue;
								}
								if (teamPatrol.IsRunPatrol())
								{
									continue;
								}
								hukusouStop = true;
								break;
							}
						}
						if (hukusouStop)
						{
							resInterface_.seb[48].DrawFrame(g, srect[0] - 20, srect[1] + -3 + (drawCounter_ / 10) % 2, resInterface_.img, 0);
						}
					}
					else if (softlabels[i] == 32)
					{
					}
					else if (softlabels[i] == 34)
					{
						if (yuudouTextData_[7].state_ == 1)
						{
							resCom_.seb[0].Draw(g, srect[0] + srect[2], (int)(srect[1] + srect[3] / 2), resCom_.img);
						}
					}
					else if (softlabels[i] == 25)
					{
					}
					else if (softlabels[i] == 7)
					{
					}
					else
					{
						// Labels with no icon branch draw their softLabels_ text over the frame.
						// Non-Japanese text is inset by 3 pixels on each side.
						if (Language.Japanese())
						{
							TextLayout.Draw(g, softLabels_[softlabels[i]], posX, posY, 35, 35, COLOR_BLACK, 0, 34);
						}
						else
						{
							TextLayout.Draw(g, softLabels_[softlabels[i]], posX + 3, posY + 3, 35 - 6, 35 - 6, COLOR_BLACK, 0, 34);
						}
					}
				}
				if (!enabled && !grayscale)
				{
					g.SetRenderMode(0, 255, 0);
				}

				// idx 8, which covers every unmapped label, or any idx of 11 and up gets touch
				// type 46. Mapped icons get 27 when masked and 49 otherwise. The touch value ORs
				// the label id into 851968 so the handler receives the id.
				if (idx == 8 || idx == 9 || idx >= 11)
				{
					surface.GameView.AddTouch(g, 46, posX, posY, 35, 35, 851968 | softlabels[i], kairo.unity.surface.TouchOption.Create(8));
				}
				else
				{
					if (mask)
					{
						surface.GameView.AddTouch(g, 27, posX, posY, 35, 35, 851968 | softlabels[i], kairo.unity.surface.TouchOption.Create(8));
					}
					else
					{
						surface.GameView.AddTouch(g, 49, posX, posY, 35, 35, 851968 | softlabels[i], kairo.unity.surface.TouchOption.Create(8));
					}
				}

				if (softlabels[i] == 34)
				{
					// Counts zissekiData_ entries with state_ 2 and draws that number in a corner
					// badge only when at least one exists.
					int num2 = 0;
					for (int j = 0; j < zissekiData_.Length; j++)
					{
						if (zissekiData_[j] == null) continue;
						if (zissekiData_[j].state_ != 2) continue;
						num2++;
					}
					if (num2 > 0)
					{
						resInterface_.seb[4].DrawFrame(g, posX + 17, posY + 12, resInterface_.img, 0);
						DrawNumImage(g, 21, string.Empty, num2, string.Empty, posX + 17, posY + 12, 0, 34);
					}
				}

				if (new_)
				{
					// The NEW badge alternates between two frames every 10 draw counts.
					resCom_.seb[45].DrawFrame(g, posX, posY, resCom_.img, (drawCounter_ / 10) % 2);
				}
			}
		}
		
		/// <summary>
		/// Recomputes the cached NEW flags that DrawMainMenu reads. Every flag is cleared first, so
		/// if any data table is still null the method returns with all badges off. Each scan stops
		/// at the first qualifying entry.
		/// </summary>
		public void UpdateSoftMenuNew()
		{
			soft_menu_new_chip_ = false;
			soft_menu_new_human_ = false;
			soft_menu_new_stage_ = false;
			soft_menu_new_item_ = false;
			soft_menu_new_kenkyu_ = false;
			soft_menu_new_sonota_ = false;
			if (chipModels_ == null) return;
			if (humans_ == null) return;
			if (stageData_ == null) return;
			if (itemData_ == null) return;
			if (companyData_ == null) return;
			if (kichiEquipData_ == null) return;
			if (equipData_ == null) return;

			// チップ入手 NEW
			for (int i = 0; i < chipModels_.Length; i++)
			{
				if (chipModels_[i] == null) continue;
				if (chipModels_[i].state_ != 1) continue;
				if (chipModels_[i].new_)
				{
					soft_menu_new_chip_ = true;
					break;
				}
			}

			// 配属中 NEW
			for (int i = 0; i < humans_.Size(); i++)
			{
				Human human = humans_.ElementAt(i);
				// Only humans with type_ 0 and without flag bit 32 count toward the badge.
				if (human.type_ != 0) continue;
				if (BitUtil.Check(human.flag_, 32)) continue;
				if (human.new_)
				{
					soft_menu_new_human_ = true;
					break;
				}
			}

			// ステージ解放 NEW
			for (int i = 0; i < stageData_.Length; i++)
			{
				if (stageData_[i] == null) continue;
				if (stageData_[i].state_ != 1) continue;
				// Stages in a group of category 1 count only when their findTermScript_ passes
				// CheckTermScript.
				if (stageData_[i].GetStageGroupData().category_ == 1)
				{
					if (!CheckTermScript(stageData_[i].findTermScript_)) continue;
				}
				if (stageData_[i].new_)
				{
					soft_menu_new_stage_ = true;
					break;
				}
			}

			// アイテム獲得 NEW
			for (int i = 0; i < itemData_.Length; i++)
			{
				if (itemData_[i] == null) continue;
				if (itemData_[i].state_ != 1) continue;
				// Items need a non-zero stock as well as state_ 1.
				if (itemData_[i].GetStock() == 0) continue;
				if (itemData_[i].new_)
				{
					soft_menu_new_item_ = true;
					break;
				}
			}

			// The kenkyu flag is evaluated only when bit 4 of save_.ints[6] is set. Company
			// entries also need bit 64, and equipment of type 2 or 3 needs bit 128.
			if (BitUtil.Check(save_.ints[6], 4))
			{
				if (BitUtil.Check(save_.ints[6], 64))
				{
					for (int i = 0; i < companyData_.Length; i++)
					{
						if (companyData_[i] == null) continue;
						if (companyData_[i].state_ != 1) continue;
						if (companyData_[i].new_)
						{
							soft_menu_new_kenkyu_ = true;
							break;
						}
					}
				}
				for (int i = 0; i < kichiEquipData_.Length; i++)
				{
					if (kichiEquipData_[i] == null) continue;
					if (kichiEquipData_[i].state_ != 1) continue;
					if (kichiEquipData_[i].new_)
					{
						soft_menu_new_kenkyu_ = true;
						break;
					}
				}
				if (BitUtil.Check(save_.ints[6], 128))
				{
					for (int i = 0; i < equipData_.Length; i++)
					{
						if (equipData_[i] == null) continue;
						if (equipData_[i].state_ != 1) continue;
						if (equipData_[i].type_ != 2
							&& equipData_[i].type_ != 3)
						{
							continue;
						}
						if (equipData_[i].new_)
						{
							soft_menu_new_kenkyu_ = true;
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Draws frame 8 translucent, then restores opaque drawing. The returned array comes from
		/// the rotating _srect pool and is overwritten after _srect.Length more calls, so callers
		/// must copy it to keep it.
		/// </summary>
		public int[] DrawMenuButton(Graphics g, int x, int y, int color)
		{
			g.SetRenderMode(1, 192, 255 - 192);
			resInterface_.seb[0].DrawFrame(g, x, y, resInterface_.img, 8);
			g.SetRenderMode(0, 0xff, 0);

			_srect[_srectIndex][0] = x;
			_srect[_srectIndex][1] = y;
			_srect[_srectIndex][2] = 35;
			_srect[_srectIndex][3] = 35;

			int[] srect = _srect[_srectIndex];
			// Advances the ring index that DrawListRow also uses.
			_srectIndex = (_srectIndex + 1) % _srect.Length;

			return srect;
		}
		/// <summary>
		/// Draws a three-part row from seb[61]: a left cap, a middle piece stretched to fill width
		/// w, and a right cap ending at x + w. Frames 3 to 5 replace 0 to 2 when select is true.
		/// With caps of 10 and w 200, the middle starts at x+10 and is 181 wide, and the right cap
		/// starts at x+190. The returned height is the middle sprite's field 5.
		/// </summary>
		public int[] DrawListRow(Graphics g, int x, int y, int w, bool select)
		{
			int[] sprite = resInterface_.seb[61].GetSprite(select ? 3 : 0, 0);
			int sw1 = sprite[4] + sprite[6];
			sprite = resInterface_.seb[61].GetSprite(select ? 3 : 0, 0);
			int sw2 = sprite[4] + sprite[6];
			resInterface_.seb[61].DrawFrame(g, x, y, resInterface_.img, select ? 3 : 0);
			sprite = resInterface_.seb[61].GetSprite(1 + (select ? 3 : 0), 0);
			g.DrawScaledImage(resInterface_.img[sprite[1]], x + sw1, y + sprite[7], (w - sw1 - sw2 + 1), sprite[5], sprite[2], sprite[3], sprite[4], sprite[5]);

			resInterface_.seb[61].DrawFrame(g, x + w - sw2, y, resInterface_.img, 2 + (select ? 3 : 0));

			_srect[_srectIndex][0] = x;
			_srect[_srectIndex][1] = y;
			_srect[_srectIndex][2] = w;
			_srect[_srectIndex][3] = sprite[5];

			int[] srect = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;

			return srect;
		}
		/// <summary>
		/// Returns a new vector of the non-null mapData_ entries with state_ 1, in array order.
		/// </summary>
		public Vector<MapData> GetMapList()
		{
			Vector<MapData> vec = new Vector<MapData>();
			for (int i = 0; i < mapData_.Length; i++)
			{
				if (mapData_[i] == null) continue;
				if (mapData_[i].state_ != 1) continue;
				vec.AddElement(mapData_[i]);
			}
			return vec;
		}
		/// <summary>
		/// Resets the generator to digit indices 0 to 9, sign state 0 and step index 0, so the
		/// sequence that follows is repeatable.
		/// </summary>
		public static void Random4battle_init()
		{
			_random = new[] { 0,1,2,3,4,5,6,7,8,9 };
			_hugou = 0;
			_randoAddIndex = 0;
		}
		/// <summary>
		/// n must be non-zero. The raw value is non-negative, so the result is the remainder modulo
		/// n.
		/// </summary>
		public static int Random4battle(int n)
		{
			int a = _random4battle(n, 0);
			return a % n;
		}
		/// <summary>
		/// Signed variant: negated when the sign state just updated by _random4battle is even,
		/// giving a result between -(n-1) and n-1.
		/// </summary>
		public static int Random4battle2(int n)
		{
			int a = _random4battle(n, 0);
			if (_hugou % 2 == 0)
			{
				a *= -1;
			}
			return a % n;
		}
		/// <summary>
		/// Adds the human's characterIndex_ to the sum, so different characters get different
		/// values from the same state.
		/// </summary>
		public static int Random4battle(int n, Human h)
		{
			int a = _random4battle(n, h.characterIndex_);
			return a % n;
		}
		public static int Random4battle2(int n, Human h)
		{
			int a = _random4battle(n, h.characterIndex_);
			if (_hugou % 2 == 0)
			{
				a *= -1;
			}
			return a % n;
		}
		/// <summary>
		/// Computes base_ + L[d0] + 10*L[d1] + 100*L[d2] + …, where L is RANDOM_LIST and d are the
		/// digit indices. After each position, its digit advances by the next RANDOM_ADD step
		/// modulo 10; the sign state then advances once. Because digits 0 to 9 index RANDOM_LIST,
		/// it needs at least ten entries, and _random needs at least RANDOM_LIST.Length entries.
		/// </summary>
		private static int _random4battle(int n, int base_)
		{
			int a = base_;
			int b = 0;
			for (int i = 0; i < RANDOM_LIST.Length; i++)
			{
				if (i == 0)
				{
					a += RANDOM_LIST[_random[i]];
					b = 10;
				}
				else
				{
					a += RANDOM_LIST[_random[i]] * b;
					b *= 10;
				}
				_random[i] = (_random[i] + RANDOM_ADD[_randoAddIndex]) % 10;
				_randoAddIndex = (_randoAddIndex + 1) % RANDOM_ADD.Length;
			}
			_hugou = (_hugou + RANDOM_ADD[_randoAddIndex]) % 2;
			_randoAddIndex = (_randoAddIndex + 1) % RANDOM_ADD.Length;
			return JMath.Abs(a);
		}
	}
}
