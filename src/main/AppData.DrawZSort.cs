/*
 * Draws one depth-sorted list of game objects, and the visit animation of a building. Each entry
 * in gameObjects_[zlist] is an int array: c[0] picks the kind of thing to draw (speech bubble,
 * human, vehicle, map chip, gauge, number, timer and so on), and the other slots hold the data the
 * drawing reads. The data slots are c[1] (an index or a packed chip coordinate), c[3] (a sprite
 * set), c[4] (a frame), c[5]/c[6] (the screen position), c[11] (flags), c[12] (a sprite index or
 * -1), c[13] (an alpha value) and c[14]. Most kinds are drawn only when bit 1 << c[0] is set in
 * typeBits. Any render mode or matrix change made for one entry is put back before the next entry.
 * DrawVisitAnim is reached from the type 14 entry and hands each figure to an overload that takes
 * the already-resolved animation data.
 */
using System;
using kairo.common.cfg;
using kairo.unity.graph;
using kairo.unity.ui;
using kairo.unity.util;
using game;
using data;
using java.util;
using form;
namespace main
{
	public partial class AppData : SaveRecorder
	{
		/// <summary>
		/// Walks the first gameObjectSize_[zlist] entries of the list in stored order, so entries
		/// earlier in the list are painted first and end up underneath. typeBits filters which
		/// kinds are drawn in this pass. Each entry runs inside its own try block, so an exception,
		/// such as an index out of range, logs the entry and moves on to the next one.
		/// </summary>
		public void DrawZSortObjects(Graphics g, int zlist, int typeBits)
		{
			Human human = null;
			Character chara = null;
			bool consoleRender = g.GetRenderModeOperator() != 0 || g.GetRenderModeSrcRatio() != 255;
			if (consoleRender)
			{
				consoleRender = save_.ints[10] != 0;
			}
			// spriteBattle is false for the whole method, so the isConsole override below never
			// fires and type 11 always changes the render mode.
			bool spriteBattle = false;
			// Only list 1 takes the clipped drawing path for chips that have a model in type 2.
			bool spriteTypeBands = zlist == 1;
			int size = gameObjectSize_[zlist];
			int[][] zobjs = gameObjects_[zlist];
			bool isChip = frmGame_.state_ == 1 || frmGame_.state_ == 6 || frmGame_.state_ == 9 || frmGame_.state_ == 5 || frmGame_.state_ == 2;
			for (int i = 0; i < size; i++)
			{
				int[] c = zobjs[i];
				// Flag 16 in c[11] makes the entry draw with SetRenderMode(0, c[13], 0), and mode
				// (0, 255, 0) is restored after the entry is drawn.
				bool isConsole = (c[11] & 16) != 0;
				if (spriteBattle)
				{
					isConsole = false;
				}
				int type = c[0];
				try
				{
					switch (type)
					{
						case 0:
						{
							// Each guard of this form tests the bit of the entry's own type. For
							// example, type 12 needs bit 4096 in typeBits.
							if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
							{
								break;
							}
							DrawFukidashi(g, c[5], c[6], (FUKI)c[4], true);
							break;
						}
						
						case 12:
						{
							if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
							{
								break;
							}
							human = null;
							// An out-of-range index leaves human null, and the vehicle is then
							// drawn alone.
							if (c[1] >= 0 && c[1] < humans_.Size())
							{
								human = humans_.ElementAt(c[1]);
							}
							VehicleData data = null;
							if ((human) != null)
							{
								data = human.GetVehicle();
							}
							// Vehicle flag 32 draws the rider before the vehicle, so it appears
							// behind it. Without the flag, the rider is drawn afterwards (see
							// below), on top of the vehicle. The rider's frame set is the
							// vehicle's sebHuman_ offset by the human's direction.
							if ((data) != null && data.Check(32) && data.sebHuman_ != -1 && (human) != null)
							{
								human.DrawHumanScale(g, c[5], c[6], data.sebHuman_ + human.dir_, c[4]);
							}
							DrawVehicle(g, c[5], c[6], c[3], c[4]);
							if ((data) != null && !data.Check(32) && data.sebHuman_ != -1 && (human) != null)
							{
								human.DrawHumanScale(g, c[5], c[6], data.sebHuman_ + human.dir_, c[4]);
							}
							break;
						}
						
						case 25:
						{
							if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
							{
								break;
							}
							// characters_ is indexed with no range check; a bad index lands in the
							// catch below.
							characters_[c[1]].Draw(g, c[5], c[6], c[3], c[4]);
							break;
						}
						
						case 16:
						{
							if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
							{
								break;
							}
							StageHuman stageHuman = battleHumans_.ElementAt(c[1]);
							if (isConsole)
							{
								g.SetRenderMode(0, c[13], 0);
							}
							int baseX = c[5];
							int baseY = c[6];
							// The figure is raised on screen by its height z_.
							stageHuman.DrawHumanScale(g, baseX, baseY - (int)stageHuman.z_, c[3], c[4], stageHuman.GetScale(true), false, true);
							if (isConsole)
							{
								g.SetRenderMode(0, 255, 0);
							}
							break;
						}
						
						case 18:
						{
							if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
							{
								break;
							}
							StageHuman human1 = battleHumans_.ElementAt(c[1]);
							if (isConsole)
							{
								g.SetRenderMode(0, c[13], 0);
							}
							int baseX = c[5];
							int baseY = c[6];
							DrawBattleCharacter(g, baseX, baseY, c[3], c[4], 0, -1, human1.GetCharacter().GetScale(), human1.GetCharacter().GetShadowFrame(), null, null);
							if (isConsole)
							{
								g.SetRenderMode(0, 255, 0);
							}
							break;
						}
						
						case 24:
						{
							if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
							{
								break;
							}
							resBody_.seb[29].DrawFrame(g, c[5], c[6], resBody_.img, 0, -1);
							break;
						}
						
						case 1:
						{
							if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
							{
								break;
							}
							human = humans_.ElementAt(c[1]);
							chara = human.GetCharacter();
							if (isConsole)
							{
								g.SetRenderMode(0, c[13], 0);
							}
							human.DrawHumanScale(g, c[5], c[6], c[3], c[4]);
							if (isConsole)
							{
								g.SetRenderMode(0, 255, 0);
							}
							break;
						}
						
						// Type 21 has no typeBits guard. It draws every sprite of frame c[4] whose
						// field [1] is not negative; negative entries are skipped.
						case 21:
						{
							if (isConsole)
							{
								g.SetRenderMode(0, c[13], 0);
							}
							int[][] sprites = resChip_.seb[c[3]].GetSprites(c[4]);
							for (int u = 0; u < sprites.Length; u++)
							{
								if (sprites[u][1] < 0)
								{
									continue;
								}
								resChip_.seb[c[3]].DrawFrame(g, c[5], c[6], resChip_.img, c[4], u);
							}
							if (isConsole)
							{
								g.SetRenderMode(0, 255, 0);
							}
							break;
						}
						
						case 2:
						{
							if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
							{
								break;
							}
							// c[1] packs a map chip as chipNo * 10000 + y * 100 + x. For example,
							// 561234 gives x 34, y 12 and chip 56.
							int x0 = c[1] % 100;
							int y0 = c[1] % 10000 / 100;
							int chipNo = c[1] / 10000;
							if (isConsole)
							{
								g.SetRenderMode(0, c[13], 0);
							}
							else if (c[13] > 0)
							{
								// Without the console flag, a positive c[13] sets mode 1 with
								// c[13] and its complement. For example, 64 gives (1, 64, 191).
								g.SetRenderMode(1, c[13], 255 - c[13]);
							}
							// c[1] == -1 marks a chip with no model, which is drawn straight from
							// resChip_. c[12] == -1 draws all valid sprites of the frame; any
							// other value draws that single sprite.
							if (c[1] == -1)
							{
								if (c[12] == -1)
								{
									int[][] sprites = resChip_.seb[c[3]].GetSprites(c[4]);
									for (int u = 0; u < sprites.Length; u++)
									{
										if (sprites[u][1] < 0)
										{
											continue;
										}
										resChip_.seb[c[3]].DrawFrame(g, c[5], c[6], resChip_.img, c[4], u);
									}
								}
								else
								{
									resChip_.seb[c[3]].DrawFrame(g, c[5], c[6], resChip_.img, c[4], c[12]);
								}
							}
							else
							{
								Seb seb = resChip_.seb[c[3]];
								ChipModel model = chipModels_[chipNo];
								// The model's height count sets how far the clip line below sits
								// from c[6], in steps of 15 pixels.
								int hn = model.GetHeightNum();
								if (spriteTypeBands)
								{
									// For example, with c[6] = 200 and a height of 3, top is 230.
									// Only the part of the chip from y 230 down to the bottom of
									// the game area is drawn. The push must be matched by the
									// PopImageClip below.
									int top = c[6] + 15 * (hn - 1);
									g.PushImageClip(0f, top, frmGame_.GetGameWidth(), frmGame_.GetGameHeight() - top);
									if (c[12] == -1)
									{
										int[][] sprites = resChip_.seb[c[3]].GetSprites(c[4]);
										for (int u = 0; u < sprites.Length; u++)
										{
											if (sprites[u][1] < 0)
											{
												continue;
											}
											resChip_.seb[c[3]].DrawFrame(g, c[5], c[6], resChip_.img, c[4], u);
										}
									}
									else
									{
										seb.DrawFrame(g, c[5], c[6], resChip_.img, c[4], c[12]);
									}
									g.PopImageClip();
								}
								else
								{
									int baseY = c[6] - 15 * (hn - 1);
									if (c[12] == -1)
									{
										int[][] sprites = resChip_.seb[c[3]].GetSprites(c[4]);
										for (int u = 0; u < sprites.Length; u++)
										{
											if (sprites[u][1] < 0)
											{
												continue;
											}
											resChip_.seb[c[3]].DrawFrame(g, c[5], c[6], resChip_.img, c[4], u);
										}
									}
									else
									{
										seb.DrawFrame(g, c[5], c[6], resChip_.img, c[4], c[12]);
									}
								}
							}
							// The reset covers both ways the mode was changed above.
							if (isConsole || c[13] > 0)
							{
								g.SetRenderMode(0, 255, 0);
							}
							break;
						}
						
						case 30:
						{
							if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
							{
								break;
							}
							int x1 = c[1] % 100;
							int y1 = c[1] % 10000 / 100;
							int chipNo1 = c[1] / 10000;
							if (isConsole)
							{
								g.SetRenderMode(0, c[13], 0);
							}
							else if (c[13] > 0)
							{
								g.SetRenderMode(1, c[13], 255 - c[13]);
							}
							if (c[12] == -1)
							{
								int[][] sprites = resChipBg_.seb[c[3]].GetSprites(c[4]);
								for (int u = 0; u < sprites.Length; u++)
								{
									if (sprites[u][1] < 0)
									{
										continue;
									}
									resChipBg_.seb[c[3]].DrawFrame(g, c[5], c[6], resChipBg_.img, c[4], u);
								}
							}
							else
							{
								
								bool skipt = true;
								if (skipt)
								{
									resChipBg_.seb[c[3]].DrawFrame(g, c[5], c[6], resChipBg_.img, c[4], c[12]);
								}
							}
							if (isConsole || c[13] > 0)
							{
								g.SetRenderMode(0, 255, 0);
							}
							break;
						}
						
						case 9:
						{
							if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
							{
								break;
							}
							int x1 = c[1] % 100;
							int y1 = c[1] % 10000 / 100;
							int chipNo1 = c[1] / 10000;
							Seb seb = resChip_.seb[c[3]];
							if (isConsole)
							{
								g.SetRenderMode(0, c[13], 0);
							}
							else if (c[13] > 0)
							{
								g.SetRenderMode(1, c[13], 255 - c[13]);
							}
							// Chip 56 with sprite 2 is drawn rotated by the building's rotate_
							// (mod 360). The pivot is c[5]/c[6] shifted by fields [6]/[7] of
							// sprite 3 in frame 0. The finally block puts back the saved matrix,
							// so an exception cannot leave later entries rotated.
							if (chipNo1 == 56 && c[12] == 2)
							{
								MapChip chip = scene_.GetCenterMap().mapchips_[y1][x1];
								Building building = chip.GetBuilding();
								int[] buildOrigin = seb.GetSprite(0, 3);
								kairo.unity.ui.Matrix tmp = g.GetMatrix(null);
								try
								{
									int rx = c[5] + buildOrigin[6];
									int ry = c[6] + buildOrigin[7];
									kairo.unity.ui.Matrix matrix = new kairo.unity.ui.Matrix();
									matrix.PostRotate(building.rotate_ % 360, rx, ry);
									g.SetMatrix(matrix);
									int[][] sprites = resChip_.seb[c[3]].GetSprites(c[4]);
									resChip_.seb[c[3]].DrawFrame(g, c[5], c[6], resChip_.img, c[4], c[12]);
								}
								finally
								{
									g.SetMatrix(tmp);
								}
							}
							else
							{
								if (c[12] == -1)
								{
									int[][] sprites = resChip_.seb[c[3]].GetSprites(c[4]);
									for (int u = 0; u < sprites.Length; u++)
									{
										if (sprites[u][1] < 0)
										{
											continue;
										}
										resChip_.seb[c[3]].DrawFrame(g, c[5], c[6], resChip_.img, c[4], u);
									}
								}
								else
								{
									bool skipt = true;
									// When save_.ints[10] is 0, sprites whose field [1] lies in
									// 99..103, WINDOW80_WIDTH..235 or 238..245 are not drawn; all
									// other sprites are drawn.
									if (save_.ints[10] == 0)
									{
										int[] sp = seb.GetSprite(c[4], c[12]);
										if (sp[1] >= 99 && sp[1] <= 103)
										{
											skipt = false;
										}
										else if (sp[1] >= WINDOW80_WIDTH && sp[1] <= 235)
										{
											skipt = false;
										}
										else if (sp[1] >= 238 && sp[1] <= 245)
										{
											skipt = false;
										}
									}
									if (skipt)
									{
										seb.DrawFrame(g, c[5], c[6], resChip_.img, c[4], c[12]);
									}
								}
								// A type 8 model at sprite 4 draws the robot body offset by (+30,
								// -29) at level 22 on frame 0, or 21 on any other frame.
								if (chipModels_[chipNo1].type_ == 8 && c[12] == 4)
								{
									if (robotEquip_ != null)
									{
										int addLv = 2;
										if (c[4] != 0)
										{
											addLv = 1;
										}
										robotEquip_.equipData_.DrawBattleBody(g, c[5] + 30, c[6] - 29, 20 + addLv, 0, 200);
									}
								}
								else if (chipModels_[chipNo1].type_ == 16 && c[12] == 4)
								{
									// A type 16 model at sprite 4 fills the building's child
									// slots. The position of slot j comes from sprite 8 + j of the
									// same frame.
									ChipModel bmodel = chipModels_[chipNo1];
									MapChip chip = scene_.GetCenterMap().mapchips_[y1][x1];
									Building bld = chip.GetBuilding();
									if (bld.children_ != null)
									{
										for (int j = 0; j < bld.children_.Length; j++)
										{
											Building b1 = bld.children_[j];
											int[] sp = resChip_.seb[bmodel.seb_].GetSprite(c[4], 8 + j);
											int frame = 0;
											int seb1 = -1;
											int idx = 0;
											if ((b1) != null)
											{
												ChipModel m = b1.GetModel();
												seb1 = m.seb_;
												idx = m.id_;
												frame = b1.GetFrame();
												// drawCounter_ / 10 % 2 is 0 for counts 0–9, 1 for
												// 10–19, and so on. Flagged models therefore switch
												// to the next frame during every other stretch of
												// ten counts.
												if (m.Check(FLAG_EXPL_BUILD) && drawCounter_ / 10 % 2 == 0)
												{
													frame += 1;
												}
											}
											else
											{
												// An empty slot whose field [1] is -1 is not drawn.
												// Any other empty slot uses frame field[1] - 1 from
												// sprite set 3.
												if (sp[1] == -1)
												{
													continue;
												}
												frame = sp[1] - 1;
												seb1 = 3;
												if (frmGame_.state_ == 8)
												{
													// While state_ is 8, the flag 67108864 on the chosen
													// build model picks which slots are moved 4 frames
													// on: slots 1 and 2 when it is set, 3 and 4 when it
													// is not. During the alternate ten-count stretches
													// they move 4 more. For example, a slot with field
													// [1] = 1 uses frame 4, then 8.
													if (chipModels_[frmGame_.buildNo_].Check(67108864))
													{
														if (sp[1] == 1 || sp[1] == 2)
														{
															frame += 4;
															if (drawCounter_ / 10 % 2 == 0)
															{
																frame += 4;
															}
														}
													}
													else
													{
														if (sp[1] == 3 || sp[1] == 4)
														{
															frame += 4;
															if (drawCounter_ / 10 % 2 == 0)
															{
																frame += 4;
															}
														}
													}
												}
											}
											int[] sp2 = resChip_.seb[seb1].GetSprite(frame, 1);
											int axx = c[5] + sp[6];
											int ayy = c[6] + sp[7];
											resChip_.seb[seb1].DrawFrame(g, axx, ayy, resChip_.img, frame, 0);
											// For set 3, sprite 2 is drawn over the slot only in
											// states 8 or 2, during alternate ten-count stretches.
											switch (seb1)
											{
												case 3:
												{
													bool flag = false;
													if (frmGame_.state_ == 8 && drawCounter_ / 10 % 2 == 0)
													{
														flag = true;
													}
													else if (frmGame_.state_ == 2 && drawCounter_ / 10 % 2 == 0)
													{
														flag = true;
													}
													if (flag)
													{
														resChip_.seb[seb1].DrawFrame(g, axx, ayy, resChip_.img, frame, 2);
													}
													break;
												}
												
											}
											// Children whose model id is 87 or 88 also get a
											// character drawn on top of them.
											switch (idx)
											{
												case 87:
												{
													characters_[56].Draw(g, axx + 20, ayy + 15, 2, 0);
													break;
												}
												case 88:
												{
													characters_[64].Draw(g, axx + 20, ayy + 10, 2, 0);
													break;
												}
											}
										}
									}
								}
							}
							if (isConsole || c[13] > 0)
							{
								g.SetRenderMode(0, 255, 0);
							}
							break;
						}

					// Type 27 has no typeBits guard and is shifted 20 pixels right. c[12] == -1
					// selects the DrawSebScale2 call that takes no sprite index.
					case 27:
					{
						if (c[12] == -1)
						{
							DrawSebScale2(g, c[5] + 20, c[6], resChip_.seb[c[3]], c[4], c[14], null, null);
						}
						else
						{
							DrawSebScale2(g, c[5] + 20, c[6], resChip_.seb[c[3]], c[4], c[12], c[14], null);
						}
						break;
					}
					
					case 11:
					{
						if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
						{
							break;
						}
						int x1 = c[1] % 100;
						int y1 = c[1] % 10000 / 100;
						int chipNo1 = c[1] / 10000;
						Seb seb = resChip_.seb[c[3]];
						if (!spriteBattle)
						{
							// Mode 1 here uses c[13] as the third argument, with 255 as the
							// second.
							g.SetRenderMode(1, 255, c[13]);
						}
						int[][] sprites = resChip_.seb[c[3]].GetSprites(c[4]);
						for (int u = 0; u < sprites.Length; u++)
						{
							if (sprites[u][1] < 0)
							{
								continue;
							}
							resChip_.seb[c[3]].DrawFrame(g, c[5], c[6], resChip_.img, c[4], u);
						}
						if (!spriteBattle)
						{
							g.SetRenderMode(0, 255, 0);
						}
						break;
					}
					
					case 5:
					{
						if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
						{
							break;
						}
						// An entry with c[1] == -1 draws no lantern.
						if (c[1] != -1)
						{
							DrawLantern(g, c[5], c[6], c[3], c[4]);
						}
						break;
					}
					
					case 20:
					{
						if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
						{
							break;
						}
						if (isConsole)
						{
							g.SetRenderMode(0, c[13], 0);
						}
						else if (c[13] > 0)
						{
							g.SetRenderMode(1, c[13], 255 - c[13]);
						}
						if (c[12] == -1)
						{
							resStageObj_.seb[c[3]].DrawFrame(g, c[5], c[6], resStageObj_.img, c[4], -1);
						}
						else
						{
							resStageObj_.seb[c[3]].DrawFrame(g, c[5], c[6], resStageObj_.img, c[4], c[12]);
						}
						if (isConsole)
						{
							g.SetRenderMode(0, 255, 0);
						}
						else if (c[13] > 0)
						{
							g.SetRenderMode(0, 255, 0);
						}
						break;
					}
					
					case 3:
					{
						if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
						{
							break;
						}
						if (isConsole)
						{
							g.SetRenderMode(0, c[13], 0);
						}
						if (c[12] == -1)
						{
							resGame_.seb[c[3]].DrawFrame(g, c[5], c[6], resGame_.img, c[4], -1);
						}
						else
						{
							resGame_.seb[c[3]].DrawFrame(g, c[5], c[6], resGame_.img, c[4], c[12]);
						}
						if (isConsole)
						{
							g.SetRenderMode(0, 255, 0);
						}
						break;
					}
					
					case 4:
					{
						if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
						{
							break;
						}
						if (isConsole)
						{
							g.SetRenderMode(0, c[13], 0);
						}
						// A c[14] of 100 draws the sprite with plain DrawFrame. Any other value
						// goes through DrawSebScale2 with c[14].
						if (c[14] == 100)
						{
							if (c[12] == -1)
							{
								resCom_.seb[c[3]].DrawFrame(g, c[5], c[6], resCom_.img, c[4], -1);
							}
							else
							{
								resCom_.seb[c[3]].DrawFrame(g, c[5], c[6], resCom_.img, c[4], c[12]);
							}
						}
						else if (c[12] != -1)
						{
							DrawSebScale2(g, c[5], c[6], resCom_.seb[c[3]], c[4], c[12], c[14], null);
						}
						else
						{
							DrawSebScale2(g, c[5], c[6], resCom_.seb[c[3]], c[4], c[14], null, null);
						}
						if (isConsole)
						{
							g.SetRenderMode(0, 255, 0);
						}
						break;
					}
					
					case 17:
					{
						if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
						{
							break;
						}
						if (isConsole)
						{
							g.SetRenderMode(0, c[13], 0);
						}
						if (c[12] != -1)
						{
							DrawSebScale2(g, c[5], c[6], resCom_.seb[c[3]], c[4], c[12], c[14], null);
						}
						else
						{
							DrawSebScale2(g, c[5], c[6], resCom_.seb[c[3]], c[4], c[14], null, null);
						}
						if (isConsole)
						{
							g.SetRenderMode(0, 255, 0);
						}
						break;
					}
					
					case 15:
					{
						if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
						{
							break;
						}
						if (isConsole)
						{
							g.SetRenderMode(0, c[13], 0);
						}
						// c[12] is passed on even when it is -1.
						resStageBG_.seb[c[3]].DrawFrame(g, c[5], c[6], resStageBG_.img, c[4], c[12]);
						if (isConsole)
						{
							g.SetRenderMode(0, 255, 0);
						}
						break;
					}
					
					case 14:
					{
						if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
						{
							break;
						}
						int x1 = c[1] % 100;
						int y1 = c[1] % 10000 / 100;
						int chipNo1 = c[1] / 10000;
						// The building is looked up on the center map from the packed coordinate
						// in c[1].
						Building building = scene_.GetCenterMap().mapchips_[y1][x1].GetBuilding();
						DrawVisitAnim(g, c[5], c[6], building, true);
						break;
					}
					
					case 6:
					{
						if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
						{
							break;
						}
						human = humans_.ElementAt(c[1]);
						chara = human.GetCharacter();
						// Shows the last frame of sprite set 116. The parameter value sits at y
						// c[6] - 43, and a positive bonus is shown 16 pixels to its right.
						resCom_.seb[116].DrawFrame(g, c[5], c[6] + 4, resCom_.img, resCom_.seb[116].GetMaxFrame() - 1, -1);
						DrawNumImage(g, 20, string.Empty, human.GetParamBattle(human.addParameterType_), string.Empty, c[5] + 8, c[6] - 57 + 15 - 1, 0, 2);
						if (human.addParameterValue_ > 0)
						{
							DrawNumImagePlusMinus(g, 21, human.addParameterValue_, string.Empty, c[5] + 24, c[6] - 57 + 15 - 1, 0, 1);
						}
						break;
					}
					
					case 7:
					{
						if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
						{
							break;
						}
						human = humans_.ElementAt(c[1]);
						int ay = 0;
						int a1 = c[4];
						// c[4] counts animation frames. Frames 0–4 and frames 5 and on call Easing
						// with the start and end values 0 and 6 swapped, and ay is the negated
						// result added to the number's y.
						if (a1 < 5)
						{
							ay -= Graph.Easing(0, 6, 5, a1, 2);
						}
						else
						{
							ay -= Graph.Easing(6, 0, 5, a1 - 5, 2);
						}
						DrawIcon00(g, c[5] - 18, c[6] - 42, 0);
						if (human.addParameterValue_ != 0)
						{
							DrawNumImagePlusMinus(g, 21, human.addParameterValue_, string.Empty, c[5], c[6] - 37 + ay, 0, 1);
						}
						break;
					}
					
					case 13:
					{
						if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
						{
							break;
						}
						DrawTimeImage(g, c[4], c[5], c[6], 2, c[3]);
						break;
					}
					
					case 23:
					{
						if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
						{
							break;
						}
						DrawTimeImage(g, c[4], c[5], c[6], 2, true);
						break;
					}
					
					case 19:
					{
						if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
						{
							break;
						}
						DrawNumImage(g, c[3], string.Empty, c[4], string.Empty, c[5], c[6], 0, c[1]);
						break;
					}
					
					case 8:
					{
						if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
						{
							break;
						}
						int chipNo1 = c[1] / 10000;
						resChip_.seb[c[3]].DrawFrame(g, c[5], c[6], resChip_.img, c[4], -1);
						break;
					}
					
					case 10:
					{
						if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
						{
							break;
						}
						// c[1] packs offset * 10000 + value. For example, 30250 gives offset 3 and
						// value 250. Only the four sprite sets tested below draw a gauge; any
						// other c[3] draws nothing.
						int offset = c[1] / 10000;
						int areaValue = c[1] % 10000;
						if (c[3] == 115)
						{
							DrawGauge00(g, c[5], c[6], areaValue, offset, c[4]);
						}
						else if (c[3] == 55)
						{
							DrawGauge01(g, c[5], c[6], areaValue, offset, c[4]);
						}
						else if (c[3] == 47)
						{
							DrawGauge01s(g, c[5], c[6], areaValue, offset, c[4]);
						}
						else if (c[3] == RESCOM_SEB_GAUGE03)
						{
							DrawGauge03(g, c[5], c[6], areaValue, offset, c[4]);
						}
						break;
					}
					
					case 29:
					{
						if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
						{
							break;
						}
						int areaValue = c[1];
						int offset = c[3];
						DrawGauge00(g, c[5], c[6], areaValue, offset, c[4]);
						break;
					}
					
					case 22:
					{
						if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
						{
							break;
						}
						int cl = 0;
						// c[4] values 1 to 5 pick the fill colour; any other value fills white.
						if (c[4] == 1)
						{
							cl = Graphics.GetColorOfRGB(254, 252, 23);
						}
						else if (c[4] == 2)
						{
							cl = Graphics.GetColorOfRGB(98, 229, 255);
						}
						else if (c[4] == 4)
						{
							cl = Graphics.GetColorOfRGB(128, 255, 98);
						}
						else if (c[4] == 3)
						{
							cl = Graphics.GetColorOfRGB(255, 128, 71);
						}
						else if (c[4] == 5)
						{
							cl = Graphics.GetColorOfRGB(70, 70, 70);
						}
						else
						{
							cl = Graphics.GetColorOfRGB(255, 255, 255);
						}
						int areaValue = c[1];
						int offset = c[3];
						// The 122-pixel bar starts 61 pixels left of c[5], so it is centred on
						// that x.
						DrawFillGaugeBar(g, c[5] - 61, c[6], 122, 12, areaValue, offset, Graphics.GetColorOfRGB(255, 255, 210), cl, Graphics.GetColorOfRGB(168, 
							168, 168));
						break;
					}
					
					case 26:
					{
						if (!kairo.unity.util.BitUtil.Check(typeBits, 1 << type))
						{
							break;
						}
						// Unlike the other chip kinds, c[1] here is the chip number itself, not a
						// packed coordinate.
						int chipNo1 = c[1];
						if (isConsole)
						{
							g.SetRenderMode(0, c[13], 0);
						}
						else if (c[13] > 0)
						{
							g.SetRenderMode(1, c[13], 255 - c[13]);
						}
						// Chip 56 with sprite 2 is drawn turned a fixed 180 degrees around the
						// same pivot as in type 9, and the matrix is restored in finally.
						if (chipNo1 == 56 && c[12] == 2)
						{
							int[] buildOrigin = resChip_.seb[c[3]].GetSprite(0, 3);
							kairo.unity.ui.Matrix tmp = g.GetMatrix(null);
							try
							{
								int rx = c[5] + buildOrigin[6];
								int ry = c[6] + buildOrigin[7];
								kairo.unity.ui.Matrix matrix = new kairo.unity.ui.Matrix();
								matrix.PostRotate(180f, rx, ry);
								g.SetMatrix(matrix);
								int[][] sprites = resChip_.seb[c[3]].GetSprites(c[4]);
								resChip_.seb[c[3]].DrawFrame(g, c[5], c[6], resChip_.img, c[4], c[12]);
							}
							finally
							{
								g.SetMatrix(tmp);
							}
						}
						else if (c[12] == -1)
						{
							int[][] sprites = resChip_.seb[c[3]].GetSprites(c[4]);
							for (int u = 0; u < sprites.Length; u++)
							{
								if (sprites[u][1] < 0)
								{
									continue;
								}
								resChip_.seb[c[3]].DrawFrame(g, c[5], c[6], resChip_.img, c[4], u);
							}
						}
						else
						{
							resChip_.seb[c[3]].DrawFrame(g, c[5], c[6], resChip_.img, c[4], c[12]);
						}
						if (isConsole || c[13] > 0)
						{
							g.SetRenderMode(0, 255, 0);
						}
						break;
					}
					
					case 28:
					{
						// Type 28 has no typeBits guard.
						StageHuman stageHuman = battleHumans_.ElementAt(c[1]);
						if (stageHuman.powerGauge_ >= stageHuman.GetSpeedPowerFrameLimit())
						{
							// At full gauge, ww cycles 1, 2, 3 every three counts, and the halo
							// circle grows by ww on every side. Its alpha comes from Easing(128,
							// 32, 3, ww, 0).
							int ww = drawCounter_ / 3 % 3 + 1;
							int alpha = Graph.Easing(128, 32, 3, ww, 0);
							g.SetRenderMode(1, alpha, 255 - alpha);
							g.SetColor(255, 255, 255);
							g.FillArc(c[5] - ww, c[6] - ww, 12 + ww * 2, 12 + ww * 2, 0.0f, 360.0f);
							g.SetRenderMode(0, 255, 0);
						}
						// ------------------------------------------
						// パワーゲージを描画。
						// ------------------------------------------
						g.SetColor(COLOR_WHITE);
						g.FillArc(c[5], c[6], 12, 12, 0.0f, 360.0f);
						g.SetColor(Graphics.GetColorOfRGB(99, 97, 66));
						g.FillArc(c[5] + 1, c[6] + 1, 10, 10, 0.0f, 360.0f);
						int angle = 0;
						// The arc angle is multiplied before the division to keep integer
						// precision. For example, a gauge of 45 with a limit of 90 gives 180
						// degrees. A limit of 0 throws a DivideByZeroException, which the catch
						// below logs.
						int angle2 = stageHuman.powerGauge_ * 360 / stageHuman.GetSpeedPowerFrameLimit();
						// A full gauge is blue, a gauge below GetPowerGaugeSubValue is red, and
						// any other value is green.
						if (stageHuman.powerGauge_ >= stageHuman.GetSpeedPowerFrameLimit())
						{
							g.SetColor(0, 126, 255);
						}
						else if (stageHuman.powerGauge_ < stageHuman.GetPowerGaugeSubValue())
						{
							g.SetColor(COLOR_RED);
						}
						else
						{
							g.SetColor(0, 247, 7);
						}
						g.FillArc(c[5] + 1, c[6] + 1, 10, 10, angle, angle2);
						// An icon is added when the human has any skill effect of kind 64, and
						// another for kind 32.
						if (stageHuman.GetSkillKouka(64L).Size() > 0)
						{
							resStageObj_.seb[56].DrawFrame(g, c[5] + 6, c[6] + 8, resStageObj_.img, 0, -1);
						}
						if (stageHuman.GetSkillKouka(32L).Size() > 0)
						{
							resStageObj_.seb[92].DrawFrame(g, c[5] + 6, c[6] + 8, resStageObj_.img, 0, -1);
						}
						break;
					}
					
					}
				}
				catch (Exception e)
				{
					// The entry's type, packed x/y, c[3], c[4] and c[12] are logged only when
					// Config.PRINT is set. The exception itself is always logged.
					int x = c[1] % 100;
					int y = c[1] % 10000 / 100;
					kairo.unity.util.Log.Info(e);
					if (Config.PRINT)
					{
						kairo.unity.util.Log.Info("@\t" + type + "\t\t" + x + "\t" + y + "\t" + c[3] + "\t" + c[4] + "\t" + c[12], null);
					}
				}
			}
		}
		/// <summary>
		/// Chooses the building model's visit animation data, except that animation entry 4 is used
		/// when the resident is in state 4 and the building has no syouhin. waku true draws every
		/// sprite of frame 0 of the back set; false draws only sprite 4.
		/// </summary>
		public void DrawVisitAnim(Graphics g, int x, int y, Building building, bool waku)
		{
			ChipModel model = building.GetModel();
			int anim = 4;
			VisitAnimeData data = visitAnimeData_[model.visitAnime_];
			if (building.resident_ != null && building.resident_.state_ == 4 && building.syouhin_.Size() <= 0)
			{
				data = visitAnimeData_[anim];
			}
			int sebBack = data.sebBack_;
			int sebObject = data.sebObject_;
			int sebHuman = data.sebHuman_;
			if (waku)
			{
				resGame_.seb[sebBack].DrawFrame(g, x, y, resGame_.img, 0, -1);
			}
			else
			{
				resGame_.seb[sebBack].DrawFrame(g, x, y, resGame_.img, 0, 4);
			}
			// Sprite 4 of the back frame gives the inner area: fields [6]/[7] are its offset from
			// (x, y), and [4]/[5] are its width and height. The area is passed to every figure
			// drawn below.
			int[] sp = resGame_.seb[sebBack].GetSprite(0, 4);
			int sx = x + sp[6];
			int sy = y + sp[7];
			int w = sp[4];
			int h = sp[5];
			// With no object set (-1), only the back is drawn.
			if (sebObject != -1)
			{
				int maxFrames = resGame_.seb[sebObject].GetMaxFrame();
				// In the state-4, no-syouhin case, only the resident is drawn. Otherwise the
				// building itself is drawn, then each of its humans whose type_ is not 0, the
				// resident when in state 4, and the icon of the first syouhin.
				if (building.resident_ != null && building.resident_.state_ == 4 && building.syouhin_.Size() == 0)
				{
					DrawVisitAnim(g, x, y, data, sebObject, sebHuman, maxFrames, building.resident_, building, sx, sy, w, h);
				}
				else
				{
					DrawVisitAnim(g, x, y, data, sebObject, sebHuman, maxFrames, null, building, sx, sy, w, h);
					if (building.humans_.Size() > 0)
					{
						for (int i = 0; i < building.humans_.Size(); i++)
						{
							Human human = building.humans_.ElementAt(i);
							if (human.type_ == 0)
							{
								continue;
							}
							DrawVisitAnim(g, x, y, data, sebObject, sebHuman, maxFrames, human, building, sx, sy, w, h);
						}
					}
					if (building.resident_ != null && building.resident_.state_ == 4)
					{
						DrawVisitAnim(g, x, y, data, sebObject, sebHuman, maxFrames, building.resident_, building, sx, sy, w, h);
					}
					if (building.syouhin_.Size() > 0)
					{
						SyouhinObject so = building.syouhin_.FirstElement();
						// The icon is drawn at (x - 9, y - 37) with scale argument 100, using the
						// icon_ of the first syouhin as its frame.
						DrawSebScale2(g, x - 1 - 8, y - 16 - 5 - 16, resCom_.seb[224], so.GetSyouhinData().icon_, 0, 100, null);
					}
				}
			}
		}
	}
}
