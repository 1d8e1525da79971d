/*
 * Keeps the loaded maps, which one is the world center, and the drawing bounds that cover them
 * all. The first map in maps_ counts as the town map for model counts and building permission.
 * mapWorldCenter_ starts as the first map added, and RemoveMap, SetVisibleMap and Deserialize
 * change it. Saving writes the maps and then the center's index. Loading reads them back and
 * recomputes the view range, and DeserializeFinal then runs a second pass over every map.
 */
using main;
using data;
using System;
using java.util;
using java.lang;
using java.io;
using kairo.unity.util;
using kairo.unity.io;

namespace game
{
	public class Scene
	{
		private AppData apdat_;
		public Vector<Map> maps_;
		public int viewX_, viewY_, viewW_, viewH_;
		public Map mapWorldCenter_;

		// Use this for initialization
		public Scene ()
		{
			Init();
		}
			
		private void Init ()
		{
			apdat_ = AppData.GetInstance();
			maps_ = new Vector<Map>();
		}

		/// <summary>
		/// Reads record 8 of record store 1, inflates it and takes the text stored under the map's
		/// filename, then parses it into the map. The finally block closes the inflater and the
		/// store whether or not loading throws.
		/// </summary>
		public Map AddMap (MapData data)
		{		
			Map map = new Map(data);

			maps_.AddElement(map);
			RecordStore recSTR = null;
			JarInflater jarIn = null;
			try {
				recSTR = RecordStore.OpenRecordStore(1);
				byte[] jardatas = recSTR.ReadRecord(8);
				jarIn = new JarInflater(jardatas);
				string amapData = jarIn.GetData(data.filename_);
				map.LoadMap(JString.New (amapData));
			} catch (System.Exception e) {
				throw e;
			} finally {
				if (jarIn != null) {
					jarIn.Close();
				}
				jarIn = null;
				if (recSTR != null) {
					recSTR.CloseRecordStore();
				}
				recSTR = null;
			}
			// Init and Setup run only after the map text has loaded, and each building's
			// combinations are refreshed after them.
			map.Init();
			map.Setup();

			for (int i = 0; i < map.buildings_.Size(); i++) {
				Building building = map.buildings_.ElementAt(i);
				building.UpdateCombinations(false);
			}
			// The first map added becomes the world center, and later maps leave it unchanged.
			if (mapWorldCenter_ == null) {
				mapWorldCenter_ = map;
			}
			return map;
		}

		/// <summary>
		/// Looks up the stored count in the town map's modelTable_, indexed directly by model id.
		/// </summary>
		public int GetModelCount (int modeldId)
		{
			int count = 0;
			Map map = GetTownMap();
			count = map.modelTable_[modeldId];				
			return count;
		}

		/// <summary>
		/// Counts by scanning the town map: each building and each non-null child with a matching
		/// model id adds one, so a matching building with two matching children counts 3. Models of
		/// type 6 return 1 without a scan.
		/// </summary>
		public int GetModelCount2 (int modeldId)
		{
			if (apdat_.chipModels_[modeldId].type_ == 6) {
				return 1;
			}
			int count = 0;
			Map map = GetTownMap();
			for (int i = 0; i < map.buildings_.Size(); i++) {
				Building building = map.buildings_.ElementAt(i);
				if(building.GetModelId() == modeldId){
					count++;
				}
				if (building.children_ != null) {
					for (int s = 0; s < building.children_.Length; s++) {
						if (building.children_[s] == null) {
							continue;
						}
						if (building.children_[s].GetModelId () == modeldId) {
							count++;
						}
					} 
				}
			}
			return count;
		}

		/// <summary>
		/// Finds the chips with the smallest and largest drawX_ and drawY_ across every map, then
		/// pads them into a view rectangle. At least one chip must exist, because the padding step
		/// reads the chosen chips.
		/// </summary>
		public void UpdateViewRange ()
		{
		int left = int.MaxValue;
		int top = int.MaxValue;
		int right = int.MinValue; 
		int bottom = int.MinValue;
		MapChip leftChip = null;
		MapChip rightChip = null;
		MapChip topChip = null;
		MapChip bottomChip = null;
		Vector<Map> maps = maps_;
		for (int i = 0; i < maps.Size(); i++) {
			Map eachMap = maps.ElementAt(i);
			for (int y = 0; y < eachMap.mapchips_.Length; y++) {
				for (int x = 0; x < eachMap.mapchips_[y].Length; x++) {
					MapChip eachChip = eachMap.mapchips_[y][x];
					if (leftChip == null) {
						leftChip = eachChip;
					} else if (leftChip.drawX_ > eachChip.drawX_) {
						leftChip = eachChip;
					}

					if (topChip == null) {
						topChip = eachChip;
					} else if (topChip.drawY_ > eachChip.drawY_) {
						topChip = eachChip;
					}

					if (rightChip == null) {
						rightChip = eachChip;
					} else if (rightChip.drawX_ < eachChip.drawX_) {
						rightChip = eachChip;
					}
					
					if (bottomChip == null) {
						bottomChip = eachChip;
					} else if (bottomChip.drawY_ < eachChip.drawY_) {
						bottomChip = eachChip;
					}
				}
			}
		}

		int mapOuter = 4;
		int mapBlock = 10;
		// For example, leftChip.drawX_ of 100 gives left = 100 - 240 = -140, and topChip.drawY_ of
		// 50 gives top = 50 - 290 = -240, so viewY_ becomes -269.
		left = leftChip.drawX_ - 60 * mapOuter;
		right = rightChip.drawX_ + 60 + 60 * mapOuter;
		top = topChip.drawY_ - 29 * mapBlock;
		bottom = bottomChip.drawY_ + 29 + 29 + 35 * mapBlock;

		viewX_ = left;
		viewY_ = top - 29;
		// Width and height are measured from the shifted viewX_ and viewY_, and the bottom edge is
		// pushed down by a further 58.
		viewW_ = right - viewX_;
		viewH_ = bottom + 58 - viewY_;

		}

		// For TitleScene
		public int[] GetLeftBottomDrawPos ()
		{
			// Takes the center map's chip at lotBottom_, lotLeft_, turns its draw position, moved
			// 30 to the right, into a grid cell, projects that cell back to isometric coordinates
			// and adds the map's view offset. mapWorldCenter_ must be set.
			Map eachMap = mapWorldCenter_;
			MapChip leftBottomChip = eachMap.mapchips_[eachMap.lotBottom_][eachMap.lotLeft_];
			MapChip rightBottomChip = eachMap.mapchips_[eachMap.lotBottom_][eachMap.lotLeft_];
			int[] leftBottomGridPos = eachMap.GetCellLocation (leftBottomChip.drawX_ + 30, leftBottomChip.drawY_);
			int[] rightBottomGridPos = eachMap.GetCellLocation (rightBottomChip.drawX_ + 30, rightBottomChip.drawY_);
			int[] leftBottomDrawPosBase = new int[]{eachMap.GetIsometricX (leftBottomGridPos [0], rightBottomGridPos [1]), eachMap.GetIsometricY (leftBottomGridPos [0], rightBottomGridPos [1])};
			int[] leftBottomDrawPos = new int[]{leftBottomDrawPosBase [0] + eachMap.viewOffsetX_,
				leftBottomDrawPosBase [1] + eachMap.viewOffsetY_};
			return leftBottomDrawPos;
		}

		// For TitleScene
		public int[] GetRightTopDrawPos ()
		{
			// Same steps as GetLeftBottomDrawPos, using the chip at lotTop_, lotRight_.
			Map eachMap = mapWorldCenter_;
			MapChip rightTopChip = eachMap.mapchips_[eachMap.lotTop_][eachMap.lotRight_];
			MapChip leftTopChip = eachMap.mapchips_[eachMap.lotTop_][eachMap.lotRight_];

			int[] rightTopGridPos = eachMap.GetCellLocation (rightTopChip.drawX_ + 30, rightTopChip.drawY_);
			int[] leftTopGridPos = eachMap.GetCellLocation (leftTopChip.drawX_ + 30, leftTopChip.drawY_);
			int[] rightTopDrawPosBase = new int[]{eachMap.GetIsometricX (rightTopGridPos [0], leftTopGridPos [1]), eachMap.GetIsometricY (rightTopGridPos [0], leftTopGridPos [1])};
			int[] rightTopDrawPos = new int[]{rightTopDrawPosBase [0] + eachMap.viewOffsetX_,
				rightTopDrawPosBase [1] + eachMap.viewOffsetY_};
			return rightTopDrawPos;
		}
		
		// For TitleScene
		public int[] GetLeftTopDrawPos ()
		{
			// Same steps again, using the chip at lotTop_, lotLeft_.
			Map eachMap = mapWorldCenter_;
			MapChip leftTopChip = eachMap.mapchips_[eachMap.lotTop_][eachMap.lotLeft_];
			MapChip rightTopChip = eachMap.mapchips_[eachMap.lotTop_][eachMap.lotLeft_];

			int[] leftTopGridPos = eachMap.GetCellLocation (leftTopChip.drawX_ + 30, leftTopChip.drawY_);
			int[] rightTopGridPos = eachMap.GetCellLocation (rightTopChip.drawX_ + 30, rightTopChip.drawY_);
			int[] leftTopDrawPosBase = new int[]{mapWorldCenter_.GetIsometricX (leftTopGridPos [0], rightTopGridPos [1]), mapWorldCenter_.GetIsometricY (leftTopGridPos [0], rightTopGridPos [1])};
			int[] leftTopDrawPos = new int[]{leftTopDrawPosBase [0] + eachMap.viewOffsetX_,
				leftTopDrawPosBase [1] + eachMap.viewOffsetY_};
			return leftTopDrawPos;
		}

		public void RemoveMap (Map map)
		{
			// If the removed map was the center, the first remaining map takes its place.
			maps_.RemoveElement(map);
			if (map == mapWorldCenter_) {
				mapWorldCenter_ = maps_.FirstElement();
			}
		}

		public Map GetCenterMap ()
		{
			return mapWorldCenter_;
		}

		public Map GetTownMap ()
		{
			return maps_.FirstElement();
		}
		
		public Vector<Map> GetMapList ()
		{
			return maps_;
		}

		public Vector<Map> GetMapListWorld ()
		{
			return maps_;
		}

		/// <summary>
		/// Building is allowed only on the town map, the first entry in maps_.
		/// </summary>
		public bool IsBuildOK (Map map)
		{
			if (map == GetTownMap()) {
				return true;
			} else {
				return false;
			}
		}

		public void Serialize (OutputStream os)
		{
			// The layout is the map count as an int, then each map's own data, then the center's
			// index as one byte. Deserialize reads these in the same order.
			StreamUtil.WriteInt(os, maps_.Size());
			for (int i = 0; i < maps_.Size(); i++) {
				Map map = maps_.ElementAt(i);
				map.Serialize(os);
			}
			StreamUtil.WriteByte(os, (sbyte)maps_.IndexOf(mapWorldCenter_));
		}

		public void Deserialize (InputStream stream)
		{
			// Replaces every map. Each map is added to maps_ before it reads its own data.
			mapWorldCenter_ = null;
			maps_ = new Vector<Map>();
			int mapLength = StreamUtil.ReadInt(stream);
			for (int i = 0; i < mapLength; i++) {
				Map rcvMap = new Map();
				maps_.AddElement(rcvMap);
				rcvMap.Deserialize(stream);
			}
			int mapWorldCenterIndex = (int) StreamUtil.ReadByte(stream);
			// The center is restored by its index in maps_, then the view range is recomputed from
			// the loaded chips.
			mapWorldCenter_ = maps_.ElementAt(mapWorldCenterIndex);
			UpdateViewRange ();
		}

		public void DeserializeFinal ()
		{
			// Runs each map's DeserializeFinal in list order, as a pass separate from Deserialize.
			for (int i = 0; i < maps_.Size(); i++) {
				Map map = maps_.ElementAt(i);
				map.DeserializeFinal();
			}
		}

		public void SetVisibleMap (Map map)
		{
			// Sets the center that the draw-position helpers read and that Serialize saves by
			// index.
			mapWorldCenter_ = map;
		}
	}
}
