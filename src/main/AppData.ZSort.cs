/*
 * Collects drawable objects as 15-int records in per-list arrays and reorders them by comparing
 * each record's bounding line segment, so list order can later drive drawing. InsertGameObject
 * appends a record to gameObjects_[zlist] and increments gameObjectSize_[zlist]. In chip-only
 * mode, nearly flat records bound for list 0 are held in _zsort_tmp_buffer instead. Zsort flushes
 * that buffer into list 0 with chip-only mode off, then reorders the list by adjacent swaps,
 * getting square roots from the _sqrt table or an integer Newton fallback. Clearing only resets
 * counts, so row arrays are reused by later inserts.
 */
using kairo;
using kairo.unity.ui;
using main;

namespace main
{
	public partial class AppData : kairo.unity.ui.SaveRecorder
	{
		// プッシュ
		public void InsertGameObject( int zlist, int type, int id, int depth, int seb, int frame, int x, int y )
		{
			// Every shorter overload fills the missing trailing values with flag 0, layer -1,
			// alpha 255 and scale 100.
			InsertGameObject( zlist, type, id, depth, seb, frame, x, y, 0, -1, 255, 100 );
		}
		public void InsertGameObject( int zlist, int type, int id, int depth, int seb, int frame, int x, int y, int flag )
		{
			InsertGameObject( zlist, type, id, depth, seb, frame, x, y, flag, -1, 255, 100 );
		}
		public void InsertGameObject( int zlist, int type, int id, int depth, int seb, int frame, int x, int y, int flag, int layer )
		{
			InsertGameObject( zlist, type, id, depth, seb, frame, x, y, flag, layer, 255, 100 );
		}
		public void InsertGameObject( int zlist, int type, int id, int depth, int seb, int frame, int x, int y, int flag, int layer, int alpha )
		{
			InsertGameObject( zlist, type, id, depth, seb, frame, x, y, flag, layer, alpha, 100 );
		}
		public void InsertGameObject( int zlist, int type, int id, int depth, int seb, int frame, int x, int y, int flag, int layer, int alpha, int scale )
		{
			// With no explicit segment, both endpoints become (x, depth), so by - ay is 0 and the
			// record counts as flat for the chip-only check.
			InsertGameObject( zlist, type, id, depth, seb, frame, x, y, x, depth, x, depth, flag, layer, alpha, scale );
		}
		public void InsertGameObject( int zlist, int type, int id, int depth, int seb, int frame, int x, int y, int ax, int ay, int bx, int by, int flag )
		{
			InsertGameObject( zlist, type, id, depth, seb, frame, x, y, ax, ay, bx, by, flag, -1, 255, 100 );
		}
		public void InsertGameObject( int zlist, int type, int id, int depth, int seb, int frame, int x, int y, int ax, int ay, int bx, int by, int flag,int layer )
		{
			InsertGameObject( zlist, type, id, depth, seb, frame, x, y, ax, ay, bx, by, flag, layer, 255, 100 );
		}
		public void InsertGameObject( int zlist, int type, int id, int depth, int seb, int frame, int x, int y, int ax, int ay, int bx, int by, int flag,int layer,int alpha )
		{
			InsertGameObject( zlist, type, id, depth, seb, frame, x, y, ax, ay, bx, by, flag, layer, alpha, 100 );
		}
		/// <summary>
		/// Record slots are 0 type, 1 id, 2 depth, 3 seb, 4 frame, 5 x, 6 y, 7 ax, 8 ay, 9 bx, 10
		/// by, 11 flag, 12 layer, 13 alpha and 14 scale; Zsort reads only slots 7 to 10.
		/// </summary>
		public void InsertGameObject( int zlist, int type, int id, int depth, int seb, int frame, int x, int y, int ax, int ay, int bx, int by, int flag,int layer,int alpha,int scale )
		{
			if( type == 0 && frame == 56 )
			{
				type = 0;
			}
			if( chip_only_ && zlist == 0 )
			{
				bool chipOnlyTarget = true;
				switch( type )
				{
				case 21://GameObject.TYPE_RW_DUMMY:
				case 2://GameObject.TYPE_ITEM:
				case 11://GameObject.TYPE_RIDE:
				case 9://GameObject.TYPE_DRAGON:
				case 8://GameObject.TYPE_GUARD_STONE:
					chipOnlyTarget = false;
					break;
				}
				// Only segments whose end y is within 1 of the start y are held back; ay 50 with
				// by 49, 50 or 51 qualifies, by 52 does not.
				if( chipOnlyTarget && by - ay >= -1 && by - ay <= 1 )
				{
					// Grows by 100 rows, keeping existing row arrays and allocating the new ones,
					// so the slot at _zsort_tmp_buffer_size always exists.
					if( _zsort_tmp_buffer_size >= _zsort_tmp_buffer.Length )
					{
						int[][] newr = new int[ _zsort_tmp_buffer.Length + 100 ][];
						for( int i = 0; i < _zsort_tmp_buffer.Length; i++ )
						{
							newr[i] = _zsort_tmp_buffer[i];
						}
						for( int i = _zsort_tmp_buffer.Length; i < newr.Length; i++ )
						{
							newr[i] = new int[15];
						}
						_zsort_tmp_buffer = newr;
					}
					int[] tmp = _zsort_tmp_buffer[ _zsort_tmp_buffer_size ];
					tmp[ 0 ]  = type;
					tmp[ 1 ]  = id;
					tmp[ 2 ]  = depth;
					tmp[ 3 ]  = seb;
					tmp[ 4 ]  = frame;
					tmp[ 5 ]  = x;
					tmp[ 6 ]  = y;
					// The held record is widened 2 left and 4 right and given height 1; ax 10, bx
					// 20, ay 50 is stored as 8..24, 50..51.
					tmp[ 7 ]  = ax - 2;
					tmp[ 8 ]  = ay;
					tmp[ 9 ]  = bx + 4;
					tmp[ 10 ]  = ay + 1;
					tmp[ 11 ] = flag;
					tmp[ 12 ] = layer;
					tmp[ 13 ] = alpha;
					tmp[ 14 ] = scale;
					_zsort_tmp_buffer_size++;
					// Returning here leaves gameObjects_ and gameObjectSize_ unchanged until
					// PushZsortTMPBuffer runs.
					return;
				}
			}
			int[][] r1 = gameObjects_[ zlist ];
			int s1 = gameObjectSize_[ zlist ];
			
			//open up arrays for the number of gameObjects
			if(r1.Length <= s1)
			{
				// Same growth by 100 as the held buffer; rows are reused rather than reallocated,
				// so every slot of a reused row is overwritten below.
				int[][] newr =  new int[r1.Length + 100][];
				for(int i=0;i < r1.Length;i++)
				{
					newr[i] = r1[i];
				}
				for(int i=r1.Length;i < newr.Length;i++)
				{
					newr[i] = new int[15];
				}
				gameObjects_[zlist] = r1 = newr;
			}
			
			int[] tmp1 = r1[ s1 ];
			tmp1[ 0 ]  = type;
			tmp1[ 1 ]  = id;
			tmp1[ 2 ]  = depth;
			tmp1[ 3 ]  = seb;
			tmp1[ 4 ]  = frame;
			tmp1[ 5 ]  = x;
			tmp1[ 6 ]  = y;
			tmp1[ 7 ]  = ax;
			tmp1[ 8 ]  = ay;
			tmp1[ 9 ]  = bx;
			tmp1[ 10 ]  = by;
			tmp1[ 11 ] = flag;
			tmp1[ 12 ] = layer;
			tmp1[ 13 ] = alpha;
			tmp1[ 14 ] = scale;
			gameObjectSize_[ zlist ]++;
		}
		/// <summary>
		/// Re-inserts each held record into list 0 through the full overload and then empties the
		/// buffer.
		/// </summary>
		public void PushZsortTMPBuffer()
		{
			for( int j = 0; j < _zsort_tmp_buffer_size; j++ )
			{
				int[] tmp = _zsort_tmp_buffer[ j ];
				// If chip_only_ were true here, each record (by - ay is 1) would be appended back
				// into the buffer being read, and the loop bound would keep growing.
				InsertGameObject( 0,tmp[ 0 ] ,tmp[ 1 ] ,tmp[ 2 ] ,tmp[ 3 ] ,tmp[ 4 ] ,tmp[ 5 ] ,tmp[ 6 ] ,tmp[ 7 ] ,tmp[ 8 ] ,tmp[ 9 ] ,tmp[ 10 ] ,tmp[ 11 ],tmp[12],tmp[13],tmp[14] );
			}
			_zsort_tmp_buffer_size = 0;
		}
		
		// 積んだオブジェクトを捨てる
		public void ClearZSortObjects()
		{
			// Only the counts are reset; the row arrays stay allocated and are overwritten by
			// later inserts.
			for( int i = 0; i < gameObjectSize_.Length; i++ )
			{
				ClearZSortObjects( i );
			}
			_zsort_tmp_buffer_size = 0;
		}
		public void ClearZSortObjects( int zlist )
		{
			gameObjectSize_[ zlist ] = 0;
		}
		
		public int GetGameObjectSize( int zlist )
		{
			return gameObjectSize_[ zlist ];
		}
		
		// set
		public void Zsort( int zlist )
		{
			// Chip-only mode must be off while flushing so held records reach list 0; it is then
			// turned on, so inserts after a Zsort are diverted again.
			chip_only_ = false;
			PushZsortTMPBuffer();
			chip_only_ = true;
			// The held records always go to list 0, whatever zlist is; the whole list is then
			// sorted.
			Zsort( zlist, gameObjectSize_[ zlist ] );
		}
		/// <summary>
		/// Bubble-style ordering: each outer pass walks j from the end toward i and swaps j with j
		/// - 1 when j should be drawn earlier; after a swap the moved record is compared again one
		/// step up, so it can rise several places in one pass. count caps the number of outer
		/// passes.
		/// </summary>
		public void Zsort( int zlist, int count )
		{
			//check empty
			if( gameObjectSize_[ zlist ] <= 0 )
			{
				return;
			}
			
			//read list
			int[][] list = gameObjects_[ zlist ];
			int size = gameObjectSize_[ zlist ];
			
			for( int i = 0; i < size; i++ )
			{
				if( i >= count ) break;
				
				//sort
				for( int j = size - 1; j > i; j-- )
				{
					// lineタイプ確認
					int prev = j - 1;
					{
						_ZSORT_CNT++;
						// j moves ahead when both of its y values lie above prev's start y.
						if( list[ j ][ 8 ] < list[ prev ][ 8 ] && list[ j ][ 10 ] < list[ prev ][ 8 ] )
						{
							int[] work = list[ j ];
							list[ j ] = list[ prev ];
							list[ prev ] = work;
							continue;
						}
						// j moves ahead when its end y is above prev's start y and both of its x
						// values are left of both of prev's x values.
						if( list[ j ][ 10 ] < list[ prev ][ 8 ] &&
						   list[ j ][ 7 ] < list[ prev ][ 7 ] &&
						   list[ j ][ 9 ] < list[ prev ][ 7 ] &&
						   list[ j ][ 7 ] < list[ prev ][ 9 ] &&
						   list[ j ][ 9 ] < list[ prev ][ 9 ] )
						{
							int[] work = list[ j ];
							list[ j ] = list[ prev ];
							list[ prev ] = work;
							continue;
						}
						//前方ラインをくぐり抜けることはないのでチェックの必要なしだが、
						//必ずしもオブジェクトの斜辺が前の行に入っているとは限らないので
						//引き下がる
						if( list[ j ][ 8 ] <= list[ prev ][ 10 ] )
						{
							//前方が傾斜線スタイル
							
							if( list[ prev ][ 7 ] < list[ prev ][ 9 ] )
							{
								//上がりスタイルで上がってきた
								if( list[ j ][ 7 ] <= list[ j ][ 9 ] )
								{
									//j線が右肩下り
									if( list[ prev ][ 9 ] <= list[ j ][ 7 ] )
									{
										//交差しているので引き上げる
										int[] t = list[ j ];
										// These four branches apply one rule: when j starts no
										// lower than prev ends (j.ay <= prev.by) and j's smallest
										// x is at or right of prev's largest x, j moves ahead;
										// prev 0→10 with j 12→30 swaps.
										list[ j ] = list[ prev ];
										list[ prev ] = t;
										continue;
									}
								}
								else if( list[ j ][ 7 ] > list[ j ][ 9 ] )
								{
									//j線が右肩上がり
									if( list[ prev ][ 9 ] <= list[ j ][ 9 ] )
									{
										//交差しているので引き上げる
										int[] t = list[ j ];
										list[ j ] = list[ prev ];
										list[ prev ] = t;
										continue;
									}
								}
							}
							else if( list[ prev ][ 7 ] >= list[ prev ][ 9 ] )
							{
								//下がりスタイルで上がってきた
								if( list[ j ][ 7 ] <= list[ j ][ 9 ] )
								{
									//j線が右肩下り
									if( list[ prev ][ 7 ] <= list[ j ][ 7 ] )
									{
										//交差しているので引き上げる
										int[] t = list[ j ];
										list[ j ] = list[ prev ];
										list[ prev ] = t;
										continue;
									}
								}
								else if( list[ j ][ 7 ] > list[ j ][ 9 ] )
								{
									//j線が右肩上がり
									if( list[ prev ][ 7 ] <= list[ j ][ 9 ] )
									{
										//交差しているので引き上げる
										int[] t = list[ j ];
										list[ j ] = list[ prev ];
										list[ prev ] = t;
										continue;
									}
								}
							}
						}
						
						// prev starts higher: A is prev's own direction and C runs from prev's
						// start to j's end; their unit y parts are compared below.
						if( list[ prev ][ 8 ] < list[ j ][ 8 ] )
						{
							//スタイルに相違があったときに引き下がる
							int typeA = list[ prev ][ 9 ] - list[ prev ][ 7 ];
							int typeB = list[ prev ][ 10 ] - list[ prev ][ 8 ];
							int typeC = list[ j ][ 9 ] - list[ prev ][ 7 ];
							int typeD = list[ j ][ 10 ] - list[ prev ][ 8 ];
							
							// A zero vector is replaced by (1,0) so the normalization below never
							// divides 0 by 0.
							if( typeA == 0 && typeB == 0 ) typeA = 1;
							if( typeC == 0 && typeD == 0 ) typeC = 1;

							//高速化 sqrt結果を事前に保存しておくテーブル 計算コストを抑えつつ、ぶれのない値が得られる
							_SQRT_CNT++;
							float sqrt1, sqrt2;
							// A nonzero table entry is used directly; a zero entry or an
							// out-of-range value falls through to the integer root.
							long sb = typeA*typeA + typeB*typeB;
							int index = (int)sb;
							if (sb >= 0L && sb < _sqrt.Length && _sqrt[index] != 0)
							{
								sqrt1 = _sqrt[index];
							}
							else
							{
								_SQRT_CNT_NOT_HIT++;
								// Scaling by 10000 gives two decimals: the integer root of 250000
								// is 500, so 25 yields 5.0.
								sb *= 10000;
								if (sb <= 0)
									sqrt1 = 0;
								else
								{
									long v = 1, pre = sb;
									// Doubling v while halving pre gives a starting guess at or
									// above the root; for 250000 it stops at v 512.
									while (v < pre) { v <<= 1; pre >>= 1; }
									do{
										pre = v;
										// Newton steps run while the guess drops, leaving the
										// floor root in pre: 512 gives 500, then 500 again.
										v = (sb / v + v) >> 1;
									}while(v < pre);
									sqrt1 = pre/100.0f;
								}
							}
							_SQRT_CNT++;
							sb = typeC*typeC + typeD*typeD;
							index = (int)sb;
							if (sb >= 0L && sb < _sqrt.Length && _sqrt[index] != 0)
							{
								sqrt2 = _sqrt[index];
							}
							else
							{
								_SQRT_CNT_NOT_HIT++;
								sb *= 10000;
								if (sb <= 0) 
									sqrt2 = 0;
								else
								{
									long v = 1, pre = sb;
									while (v < pre) { v <<= 1; pre >>= 1; }
									do{
										pre = v;
										v = (sb / v + v) >> 1;
									}while(v < pre);
									sqrt2 = pre/100.0f;
								}
							}

							// Example: A (3,4) gives ay 0.8 and C (4,3) gives by 0.6.
							float ax = typeA / sqrt1;
							float ay = typeB / sqrt1;
							float bx = typeC / sqrt2;
							float by = typeD / sqrt2;
							
							// When prev is flat the order is kept.
							if( typeB == 0 )
							{
								//前方が水平ならなにもしない
							}
							else if( by <= ay )
							{
								//比較線の始点から本線まで線引いた時に前方オブジェクトの外になる場合は引き上げる
								int[] t = list[ j ];
								// With the example values, 0.6 <= 0.8, so j moves ahead.
								list[ j ] = list[ prev ];
								list[ prev ] = t;
							}
						}
						else
						{
							//スタイルに相違があったときに引き下がる
							int typeA = list[ prev ][ 9 ] - list[ j ][ 7 ];
							// j starts at or above prev: A runs from j's start to prev's end and C
							// is j's own direction.
							int typeB = list[ prev ][ 10 ] - list[ j ][ 8 ];
							int typeC = list[ j ][ 9 ] - list[ j ][ 7 ];
							int typeD = list[ j ][ 10 ] - list[ j ][ 8 ];
							
							if( typeA == 0 && typeB == 0 ) typeA = 1;
							if( typeC == 0 && typeD == 0 ) typeC = 1;
							
							//高速化 sqrt結果を事前に保存しておくテーブル 計算コストを抑えつつ、ぶれのない値が得られる
							_SQRT_CNT++;
							float sqrt1, sqrt2;
							// Same table lookup and integer root as above.
							long sb = typeA*typeA + typeB*typeB;
							int index = (int)sb;
							if (sb >= 0L && sb < _sqrt.Length && _sqrt[index] != 0)
							{
								sqrt1 = _sqrt[index];
							}
							else
							{
								_SQRT_CNT_NOT_HIT++;
								sb *= 10000;
								if (sb <= 0)
									sqrt1 = 0;
								else
								{
									long v = 1, pre = sb;
									while (v < pre) { v <<= 1; pre >>= 1; }
									do{
										pre = v;
										v = (sb / v + v) >> 1;
									}while(v < pre);
									sqrt1 = pre/100.0f;
								}
							}
							_SQRT_CNT++;
							sb = typeC*typeC + typeD*typeD;
							index = (int)sb;
							if (sb >= 0L && sb < _sqrt.Length && _sqrt[index] != 0)
							{
								sqrt2 = _sqrt[index];
							}
							else
							{
								_SQRT_CNT_NOT_HIT++;
								sb *= 10000;
								if (sb <= 0) 
									sqrt2 = 0;
								else
								{
									long v = 1, pre = sb;
									while (v < pre) { v <<= 1; pre >>= 1; }
									do{
										pre = v;
										v = (sb / v + v) >> 1;
									}while(v < pre);
									sqrt2 = pre/100.0f;
								}
							}

							float ax = typeA / sqrt1;
							float ay = typeB / sqrt1;
							float bx = typeC / sqrt2;
							float by = typeD / sqrt2;
							
							// A zero vertical extent in j's own segment moves j ahead without
							// comparing directions.
							if( typeD == 0 )
							{
								//前方が水平ならすぐに引き上げる
								int[] t = list[ j ];
								list[ j ] = list[ prev ];
								list[ prev ] = t;
							}
							else if( by <= ay )
							{
								//後方オブジェクト下端の進行方向に対して前が空いていたら引き上げる
								int[] t = list[ j ];
								// Otherwise j moves ahead when its unit y part is no greater than
								// that of the line to prev's end.
								list[ j ] = list[ prev ];
								list[ prev ] = t;
							}
							else
							{
								//後方オブジェクトの右斜めの頂点が内側に辿り着くまで線引いた時、すでに前方オブジェクトに被ってしまう場合はアクションしない
							}
						}
					}
				}
			}
			
		}
		// 高速sqrt計算　計算コストを抑えつつ、ぶれのない値が得られる
		internal float Sqrt(long val)
		{
			// Same lookup and integer root as the inline copies in Zsort; _SQRT_CNT counts calls
			// and _SQRT_CNT_NOT_HIT counts fallbacks.
			_SQRT_CNT++;
			int index = (int)val;
			if (val >= 0L && val < _sqrt.Length && _sqrt[index] != 0)
			{
				return _sqrt[index];
			}
			else
			{
				_SQRT_CNT_NOT_HIT++;
				val *= 10000;
				// Values that are zero or negative after scaling return 0.
				if (val <= 0) return 0;
				long v = 1, pre = val;
				while (v < pre) { v <<= 1; pre >>= 1; }
				do{
					pre = v;
					v = (val / v + v) >> 1;
				}while(v < pre);
				return pre/100.0f;
			}
		}
		
		public void DrawZSortObjects( Graphics g,int zlist )
		{
			// Forwards to the three-argument overload with int.MaxValue as the last argument.
			DrawZSortObjects( g,zlist,int.MaxValue );
		}
	}
}
