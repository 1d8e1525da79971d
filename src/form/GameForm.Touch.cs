/*
 * Turns touch input on the game form into camera panning, cursor moves, building placement drags,
 * pinch zoom and taps that select things on the center map. OnTouchEvent routes each event by
 * component id: camera-surface events go to OnTouchCamera, and list components show material or
 * goods effects or focus a human. OnTouchCamera keeps per-gesture state in fields across its event
 * types: touchCameraPoint_, touchDragCamera_, touchBuildDrag_, buildLock_ and touchChip_. The
 * press sets that state, moves fill the recent-delta list, and the release or tap reads it.
 * BuildRoad4x4 and DrawRangeFrame are placement and drawing helpers that take explicit map and
 * cell arguments.
 */
using System;
using kairo.unity.m3d4;
using java.lang;
using java.util;
using java.io;
using main;
using data;
using kairo.unity.ui;
using game;
using kairo.unity.m3d4.util3d;
using surface;
using kairo.unity.math;
using kairo.unity.surface;
using kairo.unity.util;

namespace form
{
	public partial class GameForm : MyFormBase
	{
		/// <summary>
		/// Returns whether a model may be placed with its bottom-right cell at (xi, yi). Models
		/// that are not Road4x4 are always allowed. Road4x4 models are refused when an existing
		/// building without flag 2097152 lies in the footprint. They are also refused when a full
		/// 2x2 square of same-model blocks would include this position.
		/// </summary>
		public bool BuildRoad4x4(int modelId, Map map, int xi, int yi)
		{
			ChipModel chipModel = apdat_.chipModels_[modelId];
			bool buildable = true;
			if (chipModel.IsRoad4x4())
			{
				// Walks the footprint back from (xi, yi), so xi and yi act as its bottom-right
				// corner. The cells are indexed without a CheckLot test, so the whole footprint
				// must lie inside mapchips_.
				for (int dy = 0; dy < chipModel.GetHeightNum(); dy++)
				{
					for (int dx = 0; dx < chipModel.GetWidthNum(); dx++)
					{
						int x = xi - dx;
						int y = yi - dy;
						MapChip chip = map.mapchips_[y][x];
						Building building = chip.GetBuilding();
						// An existing building blocks placement unless its chip model carries flag
						// 2097152. The first blocking cell ends both loops.
						if (building != null && !chip.GetModel().Check(2097152))
						{
							buildable = false;
							break;
						}
					}
					if (!buildable)
					{
						break;
					}
				}
				// Four groups of block offsets, in model-sized units. Each group is one 2x2 square
				// that contains offset (0,0): the upper-left, upper-right, lower-left and
				// lower-right squares around the target block.
				int[][][] blocks = new int[][][]
				{
					new int[][]
					{
						new int[]
						{
							-1,
							-1
						},
						new int[]
						{
							0,
							-1
						},
						new int[]
						{
							-1,
							0
						},
						new int[2]
					},
					new int[][]
					{
						new int[]
						{
							0,
							-1
						},
						new int[]
						{
							1,
							-1
						},
						new int[2],
						new int[]
						{
							1,
							0
						}
					},
					new int[][]
					{
						new int[]
						{
							-1,
							0
						},
						new int[2],
						new int[]
						{
							-1,
							1
						},
						new int[]
						{
							0,
							1
						}
					},
					new int[][]
					{
						new int[2],
						new int[]
						{
							1,
							0
						},
						new int[]
						{
							0,
							1
						},
						new int[]
						{
							1,
							1
						}
					}
				};
				// The groups are still checked when the footprint test has already failed. In that
				// case the result is false either way.
				int sameCount = 0;
				for (int i = 0; i < blocks.Length; i++)
				{
					// The count resets at the start of each group until some group reaches 4.
					// After that it is never reset, so one full group decides the result.
					if (sameCount < 4)
					{
						sameCount = 0;
					}
					for (int j = 0; j < blocks[i].Length; j++)
					{
						// Offsets are scaled by the model size. For a 2x2 model at (10,10), the
						// upper-left group checks cells (8,8), (10,8), (8,10) and (10,10). Cells
						// outside the map are skipped, so an edge group never reaches 4.
						int cx = xi + blocks[i][j][0] * chipModel.GetWidthNum();
						int cy = yi + blocks[i][j][1] * chipModel.GetHeightNum();
						if (map.CheckLot(cx, cy))
						{
							MapChip chip2 = map.mapchips_[cy][cx];
							if (chip2.GetUnderStackModel() == chipModel)
							{
								sameCount++;
							}
						}
					}
				}
				// The target block itself, offset (0,0), is counted only if its under-stack model
				// already equals this model.
				if (sameCount >= 4)
				{
					buildable = false;
				}
			}
			return buildable;
		}
		
		/// <summary>
		/// Outlines the isometric cell rectangle returned by GetAroundRect2 for the given range.
		/// The outline is blue when frame is 0 and red otherwise. Nothing is drawn when range
		/// display is turned off in apdat_.
		/// </summary>
		public void DrawRangeFrame(Graphics g, Map map, ChipModel model, int xi, int yi, int range, int frame, int offX, int offY, bool draw_center)
		{
			if (!this.apdat_.visibleRange_)
			{
				return;
			}
			// aroundRect holds [left, top, right, bottom] cell indices. The drawing origin is the
			// draw position of the top-left cell, shifted by offX and offY.
			int[] aroundRect = this.apdat_.GetAroundRect2(map, xi, yi, range, model);
			MapChip mapChip = map.mapchips_[aroundRect[1]][aroundRect[0]];
			int x = mapChip.drawX_ + offX;
			int y = mapChip.drawY_ + offY;
			// Inclusive cell counts: a rect from column 3 to column 5 gives a width of 3.
			int width = aroundRect[2] - aroundRect[0] + 1;
			int height = aroundRect[3] - aroundRect[1] + 1;
			if (frame == 0)
			{
				g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
			}
			else
			{
				g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
			}
			// Draws the four diamond edges using 30 px horizontal and 15 px vertical steps per
			// cell. For a 1x1 rect the corners are top (x+30, y), right (x+59, y+14), bottom
			// (x+30, y+28) and left (x, y+14).
			g.DrawLine((float)(x + 30 - 1), (float)y, (float)(x - 30 * (height - 1)), (float)(y + 15 * height - 1), 1f);
			g.DrawLine((float)(x + 30), (float)y, (float)(x + 30 * (width + 1) - 1), (float)(y + 15 * width - 1), 1f);
			g.DrawLine((float)(x + 30 * (width + 1) - 1), (float)(y + 15 * width - 1), (float)(x + 30 * (width + 1) - 30 * height), (float)(y + 15 * width - 1 + 15 * height - 1), 1f);
			g.DrawLine((float)(x + 30 * (width + 1) - 30 * height - 1), (float)(y + 15 * width - 1 + 15 * height - 1), (float)(x - 30 * (height - 1)), (float)(y + 15 * height - 1), 1f);
			if (frame == 0)
			{
				g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
			}
			else
			{
				g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
			}
			// The same four edges are drawn twice more, shifted outward by 1 and 2 pixels, so the
			// outline is three pixels thick.
			g.DrawLine((float)(x + 30 - 1), (float)(y - 1), (float)(x - 30 * (height - 1) - 2), (float)(y + 15 * height - 1), 1f);
			g.DrawLine((float)(x + 30), (float)(y - 1), (float)(x + 30 * (width + 1) - 1 + 2), (float)(y + 15 * width - 1), 1f);
			g.DrawLine((float)(x + 30 * (width + 1) - 1), (float)(y + 15 * width - 1 + 1), (float)(x + 30 * (width + 1) - 30 * height), (float)(y + 15 * width - 1 + 15 * height - 1 + 1), 1f);
			g.DrawLine((float)(x + 30 * (width + 1) - 30 * height - 1), (float)(y + 15 * width - 1 + 15 * height - 1 + 1), (float)(x - 30 * (height - 1)), (float)(y + 15 * height - 1 + 1), 1f);
			g.DrawLine((float)(x + 30 - 1), (float)(y - 2), (float)(x - 30 * (height - 1) - 3), (float)(y + 15 * height - 1), 1f);
			g.DrawLine((float)(x + 30), (float)(y - 2), (float)(x + 30 * (width + 1) - 1 + 3), (float)(y + 15 * width - 1), 1f);
			g.DrawLine((float)(x + 30 * (width + 1) - 1), (float)(y + 15 * width - 1 + 2), (float)(x + 30 * (width + 1) - 30 * height), (float)(y + 15 * width - 1 + 15 * height - 1 + 2), 1f);
			g.DrawLine((float)(x + 30 * (width + 1) - 30 * height - 1), (float)(y + 15 * width - 1 + 15 * height - 1 + 2), (float)(x - 30 * (height - 1)), (float)(y + 15 * height - 1 + 2), 1f);
		}
		
		/// <summary>
		/// Reads form values by touch type. Only the high 16 bits of the type are compared, so the
		/// low half is ignored. Type 0xD0000 returns menuCommand_, type 0x20000 returns select_,
		/// and every other type goes to the base class.
		/// </summary>
		public override int GetTouchValue(int type, int index)
		{
			// Masking through long keeps the top 16 bits, including the sign bit. For example,
			// 0x20005 becomes 0x20000. The base class receives the masked type, not the original
			// one.
			type = (int)((long)type & 0xFFFF0000L);
			int result;
			if (type != 851968)
			{
				if (type != 131072)
				{
					result = base.GetTouchValue(type, index);
				}
				else
				{
					result = this.select_;
				}
			}
			else
			{
				result = this.menuCommand_;
			}
			return result;
		}
		
		/// <summary>
		/// Write counterpart of GetTouchValue with the same masking. Type 0xD0000 stores
		/// menuCommand_, type 0x20000 stores select_, and other types go to the base class.
		/// </summary>
		public override void SetTouchValue(int type, int value)
		{
			type = (int)((long)type & 0xFFFF0000L);
			if (type != 851968)
			{
				if (type != 131072)
				{
					base.SetTouchValue(type, value);
				}
				else
				{
					this.select_ = value;
				}
			}
			else
			{
				this.menuCommand_ = value;
			}
		}

		/// <summary>
		/// Returns false for camera-surface events and for a selection in the human list. All other
		/// events reach the final return true, after the error markers are reset.
		/// </summary>
		public override bool OnTouchEvent(TouchEvent e)
		{
            // On devices AppData reports as weak for drawing, an event of type 6 also triggers a
            // garbage collection before normal handling.
            if (AppData.IsWeakDrawDevice()){
				int touchType = e.type;
				switch(touchType)
				{
				case 6:
					JSystem.Gc();
					break;
				}
			}
			// errFunc_ and errLine_ record which handler and which section are running. They are
			// set back to -1 on the normal way out.
			this.errFunc_ = 10;
			this.errLine_ = 0;
			bool result;
			// Component 17 is the camera surface. All of its events are handled by OnTouchCamera.
			if (e.component.id == 17)
			{
				this.OnTouchCamera(e.type, e.component.value, e);
				result = false;
			}
			else
			{
				// Components 43 and 44 read infoChip_ and its building without a null check. Their
				// type 5 events therefore require an open info chip that holds a building.
				if (e.component.id == 43)
				{
					this.errLine_ = 10;
					if (e.type == 5)
					{
						Building building = this.infoChip_.GetBuilding();
						ChipModel model = building.GetModel();
						// The low 16 bits of the component value encode an index. A value of 9999
						// means no entry. Any other value is offset by 1000, so 1003 selects
						// sozaiData_[3].
						int sozaiIndex = e.component.value & 65535;
						if (sozaiIndex != 9999)
						{
							sozaiIndex -= 1000;
							SozaiData sozaiData = this.apdat_.sozaiData_[sozaiIndex];
							// The effect is added only for entries in state 1. It is placed at the
							// component's paint position and receives a sound effect, the entry's
							// icon and 0 as arguments.
							if (sozaiData.state_ == 1)
							{
								TouchEffect touchEffect = this.view_.AddEffect(6, e.component.paintX, e.component.paintY, -1, e.component);
								touchEffect.arg_ = new object[]
								{
									AppData.GetInstance().resCom_.seb[170],
									new JInteger(sozaiData.icon_),
									new JInteger(0)
								};
							}
						}
					}
				}
				else if (e.component.id == 44)
				{
					this.errLine_ = 11;
					if (e.type == 5)
					{
						Building building2 = this.infoChip_.GetBuilding();
						ChipModel model2 = building2.GetModel();
						int syouhinIndex = e.component.value & 65535;
						if (syouhinIndex != 9999)
						{
							syouhinIndex -= 1000;
							SyouhinData syouhinData = this.apdat_.syouhinData_[syouhinIndex];
							if (syouhinData.state_ == 1)
							{
								TouchEffect touchEffect2 = this.view_.AddEffect(6, e.component.paintX, e.component.paintY, -1, e.component);
								touchEffect2.arg_ = new object[]
								{
									AppData.GetInstance().resCom_.seb[171],
									new JInteger(syouhinData.icon_),
									new JInteger(0)
								};
							}
						}
					}
				}
				else if (e.component.id == 42)
				{
					// Component 42 lists humans, and the low 16 bits of its value give an index
					// into apdat_.humans_. Indices past the end are ignored.
					this.errLine_ = 12;
					if (e.type == 5)
					{
						int humanIndex = e.component.value & 65535;
						if (humanIndex < this.apdat_.humans_.Size())
						{
							Human human = this.apdat_.humans_.ElementAt(humanIndex);
							// A tap on a human that is not yet focused moves the focus to it. The
							// saved cursor is set to the world point at the screen center, and a
							// catch toward the human starts.
							if (human != this.focus_)
							{
								this.focus_ = human;
								this.focusWait_ = 6;
								this.trackingFocus_ = false;
								TouchEffect touchEffect3 = this.view_.AddEffect(2, 0, 0, -1, null);
								touchEffect3.arg_ = this.focus_;
								this.apdat_.save_.ints[4] = this.camX_ + this.GetGameWidth() / 2;
								this.apdat_.save_.ints[5] = this.camY_ + this.GetGameHeight() / 2;
								this.StartCatch(this.focus_);
							}
							else
							{
								// A tap on the human that is already focused clears select_ and
								// sends key code 1048576 to the canvas.
								this.select_ = 0;
								this.canvas_.KeyClick(1048576);
							}
						}
						result = false;
						return result;
					}
				}
				// Reached by every non-camera event except a type 5 selection in the human list,
				// which has already returned false.
				this.errFunc_ = -1;
				this.errLine_ = -1;
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Handles camera-surface gestures by event type. Type 0 starts a gesture, type 8 is a
		/// move, type 1 ends a touch, type 5 is a tap, and type 12 is a pinch. The behavior also
		/// depends on state_, which selects the normal, build or attach mode.
		/// </summary>
		public void OnTouchCamera(int type, int v, TouchEvent e)
		{
			this.errFunc_ = 11;
			this.errLine_ = 0;
			TouchComponent component = e.component;
			int[] point = null;
			// Screen to world conversion. scale_ is a percentage, so at scale_ 200, e.x = 100 maps
			// to camX_ + 50.
			int touchX = this.camX_ + e.x * 100 / this.scale_;
			int touchY = this.camY_ + e.y * 100 / this.scale_;
			// Integer division happens before the cast to float, so moves smaller than one world
			// unit become 0.
			float moveX = (float)(e.dx * 100 / this.scale_);
			float moveY = (float)(e.dy * 100 / this.scale_);
			switch (type)
			{
			// Gesture start. This resets the inertia history and assumes a camera drag until a
			// build drag is detected below.
			case 0:
				this.errLine_ = 10;
				// Clearing the history matters for type 5: a tap only acts while touchCameraPoint_
				// is empty, meaning no move samples have been recorded since the press.
				this.touchCameraPoint_.RemoveAllElements();
				this.touchCameraSpeed_.Set(0f, 0f, 0f);
				this.touchDragCamera_ = true;
				this.touchBuildDrag_ = false;
				this.cursorHideWait_ = 0;
				this.buildDownX_ = e.x;
				this.buildDownY_ = e.y;
				this.isBuildTrack_ = false;
				// buildLock_ and buildDownX_/buildDownY_ create a 4-pixel dead zone for type 8
				// moves.
				this.buildLock_ = true;
				this.touchBuildDragFrame_ = 0;
				this.preTouchX_ = this.apdat_.save_.ints[4];
				this.preTouchY_ = this.apdat_.save_.ints[5];
				// The chip whose info panel was open is remembered. A type 5 tap on that same chip
				// then leaves the panel closed, so tapping it again toggles the panel off.
				this.oldInfoChip_ = this.infoChip_;
				this.infoChip_ = null;
				// In normal mode the saved cursor jumps to the touch point. touchCursorRevision_
				// makes the first camera drag move the cursor back to the screen center.
				if (this.state_ == 0)
				{
					this.apdat_.save_.ints[4] = touchX;
					this.apdat_.save_.ints[5] = touchY;
					this.touchCursorRevision_ = true;
					Human human = this.GetHuman();
					// Focus is cleared here only when GetHuman finds nothing.
					if (human == null)
					{
						this.focus_ = null;
						this.focusWait_ = 0;
					}
				}
				if (this.state_ == 0)
				{
					Map centerMap = this.apdat_.scene_.GetCenterMap();
					int[] cellLocation = centerMap.GetCellLocation(touchX, touchY);
					int cellX = cellLocation[0];
					int cellY = cellLocation[1];
					// Pressing on a building outside a stage sets cursorHideWait_ to 40. Otherwise
					// it is 0, as set above.
					if (centerMap.CheckLot(cellX, cellY) && this.apdat_.currentStage_ == null)
					{
						if (centerMap.mapchips_[cellY][cellX].GetBuilding() != null)
						{
							this.cursorHideWait_ = 40;
						}
					}
				}
				// In these build-related states, a press on the end of the road or build being
				// placed starts a build drag instead of a camera drag.
				if (this.state_ == 1 || this.state_ == 6 || this.state_ == 9 || this.state_ == 2 || this.state_ == 5)
				{
					this.touchBuildDrag_ = false;
					Map buildMap = this.apdat_.scene_.GetCenterMap();
					int[] buildCell = buildMap.GetCellLocation(touchX, touchY);
					int buildX = buildCell[0];
					int buildY = buildCell[1];
					if (this.apdat_.scene_.IsBuildOK(buildMap) && buildMap.CheckLot(buildX, buildY))
					{
						int modelId = this.buildNo_;
						// States 2 and 5 take their model from the touched chip instead of
						// buildNo_.
						if (this.state_ == 2 || this.state_ == 5)
						{
							ChipModel chipModel = buildMap.mapchips_[buildY][buildX].GetModel();
							if (chipModel != null)
							{
								modelId = chipModel.id_;
							}
							else
							{
								// With no direct model, the under-stack model is used and the cell
								// is moved to the last cell of its block. For width 2, both buildX
								// 4 and buildX 5 become 5.
								chipModel = buildMap.mapchips_[buildY][buildX].GetUnderStackModel();
								modelId = chipModel.id_;
								// For a chip with neither a model nor an under-stack model,
								// chipModel is null at this point.
								buildX = buildX + (chipModel.GetWidthNum() - 1) - buildX % chipModel.GetWidthNum();
								buildY = buildY + (chipModel.GetHeightNum() - 1) - buildY % chipModel.GetHeightNum();
							}
						}
						// State 6 snaps the cell in the same way, using the model selected by
						// buildNo_.
						if (this.state_ == 6)
						{
							ChipModel m = this.apdat_.chipModels_[modelId];
							if (m != null)
							{
								buildX = buildX + (m.GetWidthNum() - 1) - buildX % m.GetWidthNum();
								buildY = buildY + (m.GetHeightNum() - 1) - buildY % m.GetHeightNum();
							}
						}
						if (modelId != -1)
						{
							buildCell = this.GetBuildRoadLastLocation(modelId);
							// A build drag starts when the snapped cell equals the last road
							// location, or when CheckTouchCell reports that the touch hits that
							// location.
							if ((buildX == buildCell[0] && buildY == buildCell[1]) || this.CheckTouchCell(buildCell[0], buildCell[1], touchX, touchY))
							{
								this.touchBuildDrag_ = true;
								this.touchDragCamera_ = false;
								// Adding a zero sample leaves touchCameraPoint_ non-empty. The
								// type 5 tap handling is then skipped for this gesture.
								if (this.state_ == 6 && this.buildRoadStartX_ == -1)
								{
									this.touchCameraPoint_.AddElement(new int[2]);
								}
							}
						}
					}
				}
				break;
			// Touch end. If the gesture was a camera drag, this sets the inertia speed, then
			// decides which chip counts as touched under the cursor.
			case 1:
				this.errLine_ = 40;
				// touchCameraPoint_[0] is the newest recorded move delta. The inertia speed is
				// this event's delta minus that sample, stored in the x and z components.
				if (this.touchCameraPoint_.Size() > 0 && this.touchDragCamera_)
				{
					int[] firstPoint = (int[])this.touchCameraPoint_.FirstElement();
					// This converts a float delta to int, which truncates toward zero, before the
					// subtraction.
					this.touchCameraSpeed_.Set((float)((int)moveX - firstPoint[0]), 0f, (float)((int)moveY - firstPoint[1]));
					this.touchCameraDecimal_.Set(0f, 0f, 0f);
				}
				this.touchDragCamera_ = false;
				int[] curCellLocation = this.GetCurCellLocation();
				Map curMap = this.apdat_.scene_.GetCenterMap();
				if (curMap.CheckLot(curCellLocation[0], curCellLocation[1]))
				{
					MapChip curChip = curMap.mapchips_[curCellLocation[1]][curCellLocation[0]];
					// Cells of a multi-cell object point to their parent cell, so every cell of
					// the object resolves to the same chip.
					if (curChip.GetParentXi() != -1)
					{
						curChip = curMap.mapchips_[curChip.GetParentYi()][curChip.GetParentXi()];
					}
					ChipModel curModel = curChip.GetModel();
					if (curModel == null)
					{
						this.touchChip_ = null;
					}
					else if (this.apdat_.currentStage_ == null || (this.apdat_.currentStage_ != null && curModel.Check(16777216)))
					{
						if (this.state_ == 0)
						{
							if (curModel != null)
							{
								// In a stage, a chip with flag 16777216 becomes touchChip_ first.
								// The equality test below then holds, so the key click happens on
								// the first release.
								if (this.apdat_.currentStage_ != null && curModel.Check(16777216))
								{
									this.touchChip_ = curChip;
								}
								// Outside stages, the first release on a chip only records it, and
								// a second release on the same chip sends the key click. A type 8
								// move in between clears touchChip_ and breaks the pair.
								if (curChip == this.touchChip_)
								{
									this.canvas_.KeyClick(1048576);
								}
                                else
                                {
									this.touchChip_ = curChip;
								}
							}
                            else
                            {
								this.touchChip_ = null;
							}
						}
                        else if (this.catchMapChip_ == null && curChip != this.touchChip_)
                        {
							// In other states, touchChip_ follows the cursor chip unless a catch
							// on a map chip is in progress.
							this.touchChip_ = curChip;
						}
					}
                    else
                    {
						this.touchChip_ = null;
					}
				}
                else if (this.state_ != 0)
                {
					// In normal mode a cursor outside the lot leaves touchChip_ unchanged. Other
					// states clear it.
					this.touchChip_ = null;
				}
				break;
			// Move. This pans the camera or the cursor, or moves the build cursor under the
			// finger, and records the delta for inertia.
			case 8:
				// Multi-finger moves are ignored here because type 12 handles pinching.
				if (UnityEngine.Input.touchCount >= 2)
				{
					break;
				}
				this.errLine_ = 20;
				// Moves within 4 pixels of the press point are ignored. Once the finger leaves
				// that box, the lock stays off until the next press.
				if (this.buildLock_ && JMath.Abs(this.buildDownX_ - e.x) < 4 && JMath.Abs(this.buildDownY_ - e.y) < 4)
				{
					break;
				}
				this.buildLock_ = false;
				if (this.touchDragCamera_)
				{
					// The first drag after a normal-mode press moves the cursor back from the
					// touch point to the screen center.
					if (this.touchCursorRevision_)
					{
						this.SetCursor(this.camX_ + this.GetGameWidth() / 2, this.camY_ + this.GetGameHeight() / 2);
						this.touchCursorRevision_ = false;
					}
					// touchSkip_ is set when one move exceeds 25 world units. The squared length
					// is compared with 625.
					if (moveX * moveX + moveY * moveY > 25f*25f)
					{
						this.touchSkip_ = true;
					}
					this.cursorHideWait_ = 0;
					// In these states the cursor moves opposite the finger while the camera stays
					// put. State 9 is not listed here, so it pans the camera.
					if (this.state_ == 1 || this.state_ == 8 || this.state_ == 6 || this.state_ == 2 || this.state_ == 5)
					{
						this.SetCursor(this.apdat_.save_.ints[4] - (int)moveX, this.apdat_.save_.ints[5] - (int)moveY);
					}
                    else
                    {
						this.SetCameraPosition(this.camX_ - (int)moveX, this.camY_ - (int)moveY);
					}
				}
				// During a build drag, the saved cursor is set to the finger's world position.
				if (this.touchBuildDrag_)
				{
					this.apdat_.save_.ints[4] = touchX;
					this.apdat_.save_.ints[5] = touchY;
					this.touchCursorRevision_ = true;
				}
				if (this.state_ == 1 || this.state_ == 6 || this.state_ == 2 || this.state_ == 5)
				{
					this.cursorHideWait_ = 40;
				}
				point = null;
				// touchCameraPoint_ keeps at most five recent deltas, newest first. When it is
				// full, the oldest array is reused for the new delta and moved to the front.
				if (this.touchCameraPoint_.Size() < 5)
				{
					point = new int[]
					{
						(int)moveX,
						(int)moveY
					};
				}
                else
                {
					point = (int[])this.touchCameraPoint_.LastElement();
					point[0] = (int)moveX;
					point[1] = (int)moveY;
					this.touchCameraPoint_.RemoveElementAt(this.touchCameraPoint_.Size() - 1);
				}
				this.touchCameraPoint_.InsertElementAt(point, 0);
				// Any move cancels the pending second-release click tracked by touchChip_.
				this.touchChip_ = null;
				break;
			// Tap. Nothing happens if move samples were recorded since the press, or if a state 6
			// build drag added its marker sample.
			case 5:
				this.errLine_ = 30;
				if (this.touchCameraPoint_.Size() == 0)
				{
					// Attach mode. A tap on a finished parent building that offers a child slot at
					// the touch point for buildNo_ starts a catch to that slot with mode 8.
					if (this.state_ == 8)
					{
						Map centerMap = this.apdat_.scene_.GetCenterMap();
						if (this.apdat_.scene_.IsBuildOK(centerMap))
						{
							Building attachParentBuilding = this.GetAttachParentBuilding(centerMap, touchX, touchY, this.buildNo_);
							if (attachParentBuilding != null && !attachParentBuilding.IsConstructing())
							{
								int[] childrenPosInfo = attachParentBuilding.GetChildrenPosInfo(touchX, touchY, this.buildNo_);
								if (childrenPosInfo != null)
								{
									int parentXi = attachParentBuilding.xi_;
									int parentYi = attachParentBuilding.yi_;
									int catchX = this.apdat_.scene_.GetCenterMap().GetIsometricX(parentXi, parentYi);
									int catchY = this.apdat_.scene_.GetCenterMap().GetIsometricY(parentXi, parentYi) - attachParentBuilding.GetMapChip().GetHeight();
									ChipModel chipModel = this.apdat_.chipModels_[attachParentBuilding.GetModelId()];
									int[] sprite = this.apdat_.resChip_.seb[attachParentBuilding.GetModel().seb_].GetSprite(attachParentBuilding.GetFrame(), childrenPosInfo[2]);
									// The catch point is the parent's isometric position, raised
									// by its chip height, plus sprite values 6 and 7 and a fixed
									// offset of (20, 10).
									catchX += sprite[6] + 20;
									catchY += sprite[7] + 10;
									this.StartCatch(attachParentBuilding.GetMapChip(), catchX, catchY, 8);
								}
							}
						}
					}
                    else if (this.state_ == 2)
                    {
						// State 2 works like attach mode but passes -1 instead of buildNo_, skips
						// the construction check and uses catch mode 2. A successful catch ends
						// the tap.
						Map centerMap = this.apdat_.scene_.GetCenterMap();
						if (this.apdat_.scene_.IsBuildOK(centerMap))
						{
							Building attachParentBuilding = this.GetAttachParentBuilding(centerMap, touchX, touchY, -1);
							if (attachParentBuilding != null)
							{
								int[] childrenPosInfo = attachParentBuilding.GetChildrenPosInfo(touchX, touchY, -1);
								if (childrenPosInfo != null)
								{
									int parentXi = attachParentBuilding.xi_;
									int parentYi = attachParentBuilding.yi_;
									int catchX = this.apdat_.scene_.GetCenterMap().GetIsometricX(parentXi, parentYi);
									int catchY = this.apdat_.scene_.GetCenterMap().GetIsometricY(parentXi, parentYi) - attachParentBuilding.GetMapChip().GetHeight();
									ChipModel chipModel = this.apdat_.chipModels_[attachParentBuilding.GetModelId()];
									int[] sprite = this.apdat_.resChip_.seb[attachParentBuilding.GetModel().seb_].GetSprite(attachParentBuilding.GetFrame(), childrenPosInfo[2]);
									catchX += sprite[6] + 20;
									catchY += sprite[7] + 10;
									this.StartCatch(attachParentBuilding.GetMapChip(), catchX, catchY, 2);
									break;
								}
							}
						}
					}
                    else if (this.state_ == 0)
                    {
						// Normal mode. Visible drops are collected first; otherwise flagged stage
						// buildings are cleared, and then a human, enemy, building or info panel
						// is chosen at the tapped cell.
						Map centerMap = this.apdat_.scene_.GetCenterMap();
						int[] cellLocation = centerMap.GetCellLocation(touchX, touchY);
						int viewLeft = AppData.ClampMin(centerMap.GetCellLocation(this.camX_, this.camY_)[0], centerMap.lotLeft_);
						int viewRight = AppData.ClampMax(centerMap.GetCellLocation(this.GetGameWidth() + this.camX_, this.GetGameHeight() + this.camY_)[0], centerMap.lotRight_);
						int viewTop = AppData.ClampMin(centerMap.GetCellLocation(this.GetGameWidth() + this.camX_, this.camY_)[1], centerMap.lotTop_);
						int viewBottom = AppData.ClampMax(centerMap.GetCellLocation(this.camX_, this.GetGameHeight() + this.camY_)[1], centerMap.lotBottom_);
						Vector<DropObject> drops = new Vector<DropObject>();
						int offX = -this.camX_;
						int offY = -this.camY_;
						bool meatFull = false;
						for (int i = 0; i < centerMap.drops_.Size(); i++)
						{
							DropObject dropObject = centerMap.drops_.ElementAt(i);
							int[] dropCell = centerMap.GetCellLocation(dropObject.x_, dropObject.y_);
							MapChip mapChip = centerMap.mapchips_[dropCell[1]][dropCell[0]];
							ChipModel chipModel = mapChip.GetModel();
							Building building = mapChip.GetBuilding();
							// A drop on a cell with a building or model is hit-tested using that
							// object's sprite rectangle, extended 50 pixels downward. A drop on a
							// bare cell uses a 40x40 box centered on the drop.
							if (building != null || chipModel != null)
							{
								int chipFrame = chipModel.frame_;
								if (building != null)
								{
									mapChip = building.GetMapChip();
									chipFrame = building.GetFrame();
								}
								Seb seb = this.apdat_.resChip_.seb[chipModel.seb_];
								int drawX = mapChip.drawX_;
								int drawY = mapChip.drawY_;
								int[] dropMapRect = this.apdat_.GetBRectSeb(seb, drawX, drawY, chipFrame);
								// The test compares the rectangle with the camera's view (camX_,
								// camY_, game width and height), not with the touch point. One tap
								// therefore collects every state 0 drop on screen.
								if (BririlinMath.CheckHitRect(this.camX_, this.camY_, this.GetGameWidth(), this.GetGameHeight(), dropMapRect[0], dropMapRect[1], dropMapRect[2], dropMapRect[3] + 50) && dropObject.state_ == 0)
								{
									// A drop whose material has type_ 3 is left on the map while
									// the research point is at its maximum, and meatFull is set
									// for the message below.
									if (dropObject.sozaiId_ != -1 && this.apdat_.sozaiData_[dropObject.sozaiId_].type_ == 3 && this.apdat_.GetResearchPoint() >= this.apdat_.GetResearchPointMax())
									{
										meatFull = true;
									}
                                    else if (!drops.Contains(dropObject))
                                    {
										drops.AddElement(dropObject);
									}
								}
							}
                            else
                            {
								int dropX = dropObject.x_;
								int dropY = dropObject.y_;
								if (BririlinMath.CheckHitRect(this.camX_, this.camY_, this.GetGameWidth(), this.GetGameHeight(), dropX - 20, dropY - 20, 40, 40) && dropObject.state_ == 0)
								{
									if (dropObject.sozaiId_ != -1 && this.apdat_.sozaiData_[dropObject.sozaiId_].type_ == 3 && this.apdat_.GetResearchPoint() >= this.apdat_.GetResearchPointMax())
									{
										meatFull = true;
									}
                                    else if (!drops.Contains(dropObject))
                                    {
										drops.AddElement(dropObject);
									}
								}
							}
						}
						// Collecting drops consumes the tap and clears focus and touchChip_.
						if (drops.Size() > 0)
						{
							this.focus_ = null;
							this.focusWait_ = 0;
							this.touchChip_ = null;
							this.TouchDropObject(drops);
							break;
						}
                        else
                        {
							// When the map data has flag 4, every visible building on the map with
							// model flag 16777216 and no enemy is cleared, whatever cell was
							// tapped. The model ids 144 and 140 read apdat_.currentStage_, which
							// must be set.
							if (centerMap.data_.Check(4))
							{
								for (int i = 0; i < centerMap.buildings_.Size(); i++)
								{
									Building building = centerMap.buildings_.ElementAt(i);
									MapChip buildingChip = building.GetMapChip();
									if (buildingChip != null)
									{
										if (buildingChip.GetModel() != null)
										{
											if (buildingChip.GetModel().Check(16777216))
											{
												if (buildingChip.visible_)
												{
													if (!buildingChip.GetBuilding().ExistEnemy())
													{
														if (buildingChip.GetModelId() == 144)
														{
															int[] script = this.apdat_.currentStage_.execScript_[building.no_];
															this.apdat_.ExecuteScript(this.apdat_.currentStage_.execScript_[building.no_], false, null, null);
															// For model 144, element 1 of the building's stage
															// script is the drop id. The drop is created at the
															// chip center and collected at once.
															int dropId = script[1];
															int[] center = buildingChip.GetCenter();
															Vector<DropObject> stageDrops = new Vector<DropObject>();
															DropObject dropObject = centerMap.AddDropObject(0, building, dropId, center[0], center[1]);
															stageDrops.AddElement(dropObject);
															this.TouchDropObject(stageDrops);
														}
                                                        else if (buildingChip.GetModelId() == 140)
														{
															this.apdat_.ExecuteScript(this.apdat_.currentStage_.execScript_[building.no_], false, null, null);
														}
														// Destruct runs between BuildBefore and BuildAfter,
														// with map updates held off by update_ during the
														// call. Sound effect 31 follows.
														this.BuildBefore();
														centerMap.update_ = false;
														centerMap.Destruct(buildingChip);
														centerMap.update_ = true;
														this.BuildAfter();
														this.apdat_.PlaySe(31);
													}
												}
											}
										}
									}
								}
							}
							// The rest of the tap needs the tapped cell to be inside the lot.
							if (centerMap.CheckLot(cellLocation[0], cellLocation[1]))
							{
								Human curSceneHuman = this.GetHuman();
								// When the current scene human of type 2 is already focused in
								// normal mode, the tap sends the key click and stops.
								if (this.focus_ == curSceneHuman && this.focus_ != null && this.focus_.type_ == 2 && this.state_ == 0)
								{
									this.canvas_.KeyClick(1048576);
									break;
								}
                                else
                                {
									MapChip touchedChip = centerMap.mapchips_[cellLocation[1]][cellLocation[0]];
									if (touchedChip.GetParentXi() != -1)
									{
										touchedChip = centerMap.mapchips_[touchedChip.GetParentYi()][touchedChip.GetParentXi()];
									}
									Building touchedBuilding = touchedChip.GetBuilding();
									// A scene human that is not yet focused takes the focus, and a
									// catch toward it starts. This ends the tap.
									if (curSceneHuman == null)
									{
										this.focus_ = null;
										this.focusWait_ = 0;
									}
                                    else
                                    {
										if (this.focus_ != curSceneHuman)
										{
											this.focus_ = curSceneHuman;
											this.focusWait_ = 6;
											this.trackingFocus_ = false;
											TouchEffect touchEffect = this.view_.AddEffect(2, 0, 0, -1, null);
											touchEffect.arg_ = this.focus_;
											this.apdat_.save_.ints[4] = this.camX_ + this.GetGameWidth() / 2;
											this.apdat_.save_.ints[5] = this.camY_ + this.GetGameHeight() / 2;
											this.StartCatch(this.focus_);
											break;
										}
                                        else if (this.focus_.type_ == 2 && this.state_ == 0)
                                        {
											this.canvas_.KeyClick(1048576);
											break;
										}
									}
									// Buildings, enemies and humans on the tapped chip are
									// considered only when nothing is focused.
									if (this.focus_ == null)
									{
										if (touchedBuilding != null)
										{
											// Model types 4, and 16 with a resident, focus the
											// enemy if one exists. Otherwise, outside a stage and
											// with no material drop on the building, they open the
											// info panel.
											if (touchedBuilding.GetModel().type_ == 4 || (touchedBuilding.GetModel().type_ == 16 && touchedBuilding.resident_ != null))
											{
												if (touchedBuilding.ExistEnemy())
												{
													this.focus_ = touchedBuilding.GetEnemy();
													this.focusWait_ = 6;
													this.trackingFocus_ = false;
													TouchEffect touchEffect2 = this.view_.AddEffect(2, 0, 0, -1, null);
													touchEffect2.arg_ = this.focus_;
													this.apdat_.save_.ints[4] = this.camX_ + this.GetGameWidth() / 2;
													this.apdat_.save_.ints[5] = this.camY_ + this.GetGameHeight() / 2;
													// The enemy's screen point is 10 units above its
													// base, minus its height z_. If the saved screen
													// center is already within 5 units, the tap clicks
													// instead of starting a catch.
													int enemyX = (int)this.focus_.x_;
													int enemyY = (int)this.focus_.y_ - 10 - (int)this.focus_.z_;
													if (enemyX - 5 <= this.apdat_.save_.ints[4] && this.apdat_.save_.ints[4] <= enemyX + 5 && enemyY - 5 <= this.apdat_.save_.ints[5] && this.apdat_.save_.ints[5] <= enemyY + 5)
													{
														this.canvas_.KeyClick(1048576);
														break;
													}
													this.StartCatch(this.focus_);
													break;
												}
                                                else if (this.apdat_.currentStage_ == null && !touchedBuilding.ExistDropObjectSozai())
												{
													// The info panel is anchored 8700/scale_ units above
													// the chip's draw point, which is 87 at scale 100.
													// The camera target centers that anchor on screen.
													int targetCamX = touchedChip.drawX_ + 30 - this.GetGameWidth() / 2;
													int targetCamY = touchedChip.drawY_ - 8700 / this.scale_ - this.GetGameHeight() / 2;
													int infoX = touchedChip.drawX_ + 30;
													int infoY = touchedChip.drawY_ - 8700 / this.scale_;
													// The same chip that had the panel open at the press
													// closes the panel. A camera more than 10 units off
													// target starts StartCatch3 with the anchor shifted
													// by the remaining offset. Otherwise the panel opens
													// at once.
													if (this.oldInfoChip_ != null && this.oldInfoChip_ == touchedChip)
													{
														this.infoChip_ = null;
													}
                                                    else if (this.camX_ < targetCamX - 10 || targetCamX + 10 < this.camX_ || this.camY_ < targetCamY - 10 || targetCamY + 10 < this.camY_)
                                                    {
														this.StartCatch3(touchedChip, infoX - (targetCamX - this.camX_), infoY - (targetCamY - this.camY_));
													}
                                                    else
                                                    {
														this.infoChip_ = touchedChip;
													}
													this.oldInfoChip_ = null;
													this.oldInfoPage_ = -1;
													this.focus_ = null;
													this.focusWait_ = 0;
													this.touchChip_ = null;
													// The tutorial events 1 and 5 run only after event
													// 400, and only when the panel opened right away. On
													// the StartCatch3 path infoChip_ is still null, so
													// neither event fires.
													if (!this.apdat_.CheckAlreadyEvent(1) && this.apdat_.CheckAlreadyEvent(400))
													{
														if (this.infoChip_ != null && this.infoChip_.GetModel().type_ == 4)
														{
															this.apdat_.ExecEvent(1, null, null);
														}
													}
                                                    else if (!this.apdat_.CheckAlreadyEvent(5) && this.apdat_.CheckAlreadyEvent(400) && this.infoChip_ != null && this.infoChip_.GetModel().type_ == 16)
                                                    {
														this.apdat_.ExecEvent(5, null, null);
													}
													break;
												}
											}
										}
										// A tap on a type 9 building clicks if the cursor is
										// already on that cell. Otherwise it starts a catch to the
										// building's parent chip.
										if (touchedBuilding != null && touchedBuilding.GetModel().type_ == 9 && centerMap.CheckLot(cellLocation[0], cellLocation[1]))
										{
											int[] curCellLocation2 = this.GetCurCellLocation();
											if (curCellLocation2[0] == cellLocation[0] && curCellLocation2[1] == cellLocation[1])
											{
												this.canvas_.KeyClick(1048576);
											}
                                            else
                                            {
												this.apdat_.save_.ints[4] = this.camX_ + this.GetGameWidth() / 2;
												this.apdat_.save_.ints[5] = this.camY_ + this.GetGameHeight() / 2;
												if (touchedChip.GetParentXi() != -1)
												{
													touchedChip = centerMap.mapchips_[touchedChip.GetParentYi()][touchedChip.GetParentXi()];
												}
												this.StartCatch2(touchedChip);
											}
											break;
										}
										// Otherwise the focus goes to the first visible type 2
										// human standing on the tapped chip whose state is not 14
										// or 20. No catch is started for it.
										for (int i = 0; i < this.apdat_.humans_.Size(); i++)
										{
											Human human = this.apdat_.humans_.ElementAt(i);
											if (human.type_ == 2)
											{
												if (human.Visible() && human.state_ != 14 && human.state_ != 20)
												{
													if (human.GetMapChip() == touchedChip)
													{
														if (this.focus_ != human)
														{
															this.focus_ = human;
															break;
														}
													}
												}
											}
										}
									}
								}
								// The message is added only when the tap has not already ended
								// above. ExistSameTextHistory prevents duplicate history entries.
								if (meatFull)
								{
									string text = MyFormBase.LT("お肉が満タンで拾えなかった");
									if (!centerMap.ExistSameTextHistory(text))
									{
										centerMap.AddMapHistory(text, null);
									}
								}
							}
						}
					}
					// A tap that started a build drag does not move the cursor.
					if (this.touchBuildDrag_)
					{
						break;
					}
					// In build-related states the cursor is reset to the screen center, and a
					// catch to the tapped cell's parent chip starts.
					if (this.state_ == 1 || this.state_ == 6 || this.state_ == 9 || this.state_ == 2 || this.state_ == 5)
					{
						int cursorX = this.camX_ + e.x * 100 / this.scale_;
						int cursorY = this.camY_ + e.y * 100 / this.scale_;
						Map cursorMap = this.apdat_.scene_.GetCenterMap();
						int[] cursorCell = cursorMap.GetCellLocation(cursorX, cursorY);
						if (cursorMap.CheckLot(cursorCell[0], cursorCell[1]))
						{
							this.apdat_.save_.ints[4] = this.camX_ + this.GetGameWidth() / 2;
							this.apdat_.save_.ints[5] = this.camY_ + this.GetGameHeight() / 2;
							MapChip cursorChip = cursorMap.mapchips_[cursorCell[1]][cursorCell[0]];
							if (cursorChip.GetParentXi() != -1)
							{
								cursorChip = cursorMap.mapchips_[cursorChip.GetParentYi()][cursorChip.GetParentXi()];
							}
							this.StartCatch2(cursorChip);
						}
					}
				}
				break;
			// Type 6 is ignored here. OnTouchEvent handles it on weak devices.
			case 6:
				break;
			// Pinch. This closes the info panel, cancels drags, and adjusts zoom from the
			// accumulated pinch value.
			case 12:
				this.errLine_ = 50;
				this.infoChip_ = null;
				this.touchBuildDrag_ = false;
				// pinchScaleValue_ can exceed the scale maximum by 40. This gives a sticky band at
				// 100.
				this.pinchScaleValue_ = AppData.Clamp(this.pinchScaleValue_ + e.pinch, this.GetScaleMin(), this.GetScaleMax() + 40);
				int pinchScale = this.pinchScaleValue_;
				// Values above 100 lose 40 but never go below 100. So 120 and 140 both give 100,
				// 150 gives 110, and values up to 100 pass through unchanged.
				if (pinchScale > 100)
				{
					pinchScale = AppData.ClampMin(pinchScale - 40, 100);
				}
				this.SetScale(pinchScale);
				this.touchDragCamera_ = false;
				this.touchChip_ = null;
				break;
			}
			// Reached after every case, since the early exits above are breaks out of the switch.
			this.errFunc_ = -1;
			this.errLine_ = -1;
		}
		
	}
}
