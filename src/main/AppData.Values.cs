/*
 * Collects AppData helpers for several jobs: encoding scripts as delay ids, stream formats for
 * humans, effect lists, scripts and stock, BGM and SE playback with SE throttling, conversion
 * between isometric and top-view coordinates, clamped counters (money, stamina, rank and exp,
 * research and friend points, coins), real-time catch-up, form-stack helpers and queue placement
 * of humans on map cells. Several methods return shared buffer fields such as transormTopView_tmp
 * or getOrderPosition_tmp, and the next call overwrites them. Research and friend point
 * subtractions can be staged, then committed or rolled back. Values kept in SecureInt or
 * SecureLong wrappers are replaced with new instances on each change.
 */
using java.util;
using java.lang;
using java.io;
using kairo.unity.util;
using kairo.unity.ui;
using kairo.unity.io;
using system.coin;
using kairo.common.cfg;
using System;
using kairo.unity.form;
using system.billing;
using form;
using system.billing.ui;
using data;
using system;
using game;

namespace main
{
	/**
	* アプリ管理データ.
	*/
	public partial class AppData : SaveRecorder
	{
		#region Delay

		/**
		* delayIdを取得します.
		*
		* @param	script		検索するスクリプト
		* @return	スクリプトに対応するdelayId
		*/
		public int GetDelayId( int[][] script )
		{
			// Finds the table that owns the script by reference identity (==), not by comparing
			// contents, and encodes the owner as a delay id: the plain index for eventData_,
			// 3000+i for kichiEquipData_, 4000+i for a character's presentScript_, 5000+i for its
			// execScript_, 6000+i for items, 7000+i for syouhinData_ and 8000+i for stage boss
			// scripts. Tables are searched in that order, the first match wins, and null slots are
			// skipped. Returns -1 when nothing matches.
			for( int i = 0 ; i < eventData_.Length ; i++ )
			{
				if( eventData_[i] == null )
				{
					continue;
				}

				if( script == eventData_[i].execsScript_ )
				{
					return i;
				}
			}
			for( int i = 0 ; i < kichiEquipData_.Length ; i++ )
			{
				if( kichiEquipData_[i] == null )
				{
					continue;
				}
				if( script == kichiEquipData_[i].execScript_ )
				{
					return 3000 + i;
				}
			}
			for( int i = 0 ; i < characters_.Length ; i++ )
			{
				if( characters_[i] == null )
				{
					continue;
				}
				if( script == characters_[i].presentScript_ )
				{
					return 4000 + i;
				}
			}
			for( int i = 0 ; i < characters_.Length ; i++ )
			{
				if( characters_[i] == null )
				{
					continue;
				}
				if( script == characters_[i].execScript_ )
				{
					return 5000 + i;
				}
			}
			for( int i = 0 ; i < itemData_.Length ; i++ )
			{
				if( itemData_[i] == null )
				{
					continue;
				}
				if( script == itemData_[i].itemScript_ )
				{
					return 6000 + i;
				}
			}
			for( int i = 0 ; i < syouhinData_.Length ; i++ )
			{
				if( syouhinData_[i] == null )
				{
					continue;
				}
				if( script == syouhinData_[i].execScript_ )
				{
					return 7000 + i;
				}
			}
			for( int i = 0 ; i < stageData_.Length ; i++ )
			{
				if( stageData_[i] == null )
				{
					continue;
				}
				if( script == stageData_[i].execBossScript_ )
				{
					return 8000 + i;
				}
			}
			if( Config.PRINT )
			{
				Log.Info( "getDelayId:-1" );
			}
			return -1;
		}

		/**
		* delayIdからスクリプトを取得します.
		*
		* @param	delayId
		* @return	スクリプト
		*/
		public int[][] GetDelayScript( int delayId )
		{
			// Reverses GetDelayId: the range picks the table and delayId % 1000 is the slot, so
			// 6012 yields itemData_[12].itemScript_ and 4003 yields characters_[3].presentScript_.
			// Ids of 9000 or more fall through to null. The encoding relies on every table index
			// staying below 1000.
			int id = delayId % 1000;
			if( delayId < 1000 )
			{
				return eventData_[id].execsScript_;
			}
			else if( delayId < 4000 )
			{
				return kichiEquipData_[id].execScript_;
			}
			else if( delayId < 5000 )
			{
				//スタッフ贈り物
				return characters_[id].presentScript_;
			}
			else if( delayId < 6000 )
			{
				//スタッフ起動
				return characters_[id].execScript_;
			}
			else if( delayId < 7000 )
			{
				//アイテム起動
				return itemData_[id].itemScript_;
			}
			else if( delayId < 8000 )
			{
				//商品購入
				return syouhinData_[id].execScript_;
			}
			else if( delayId < 9000 )
			{
				//ボス登場
				return stageData_[id].execBossScript_;
			}
			return null;
		}
		#endregion

		#region Form
		/// <summary>
		/// Pushes the form on top of whatever FormManager reports as current and returns the
		/// manager's result.
		/// </summary>
		public bool Push( FormBase form )
		{
			FormManager manager = FormManager.GetInstance();

			return manager.Push( manager.GetCurrentForm() , form );
		}
		#endregion

		#region Stream
		public void SerializeHumans( OutputStream os , Vector humans )
		{
			// A null list is written as the count -1, so DeserializeHumans can restore null
			// instead of an empty list; each Human then writes its own data.
			if( humans == null )
			{
				StreamUtil.WriteInt( os , -1 );
				return;
			}


			StreamUtil.WriteInt( os , humans.Size() );
			for( int i = 0 ; i < humans.Size() ; i++ )
			{
				Human human = (Human)humans.ElementAt( i );
				human.Serialize( os );
			}
		}

		public Vector<Human> DeserializeHumans( InputStream stream )
		{
			// Reads the layout written by SerializeHumans; a count of -1 restores null.
			int size = StreamUtil.ReadInt( stream );
			if( size == -1 )
			{
				return null;
			}

			// Every Human instance is created and added before any of them reads its data, so the
			// list is complete when the first Deserialize call runs.
			Vector<Human> humans = new Vector<Human>();

			for( int i = 0 ; i < size ; i++ )
			{
				Human human = new Human();
				humans.AddElement( human );
			}

			for( int i = 0 ; i < humans.Size() ; i++ )
			{
				Human human = humans.ElementAt( i );
				human.Deserialize( stream );
			}

			return humans;
		}

		public void SerializeEffectRoom( OutputStream os , Vector vec )
		{
			// Layout: an int entry count, then for each int[] entry a one-byte length followed by
			// its values as shorts. Both the length and each value pass through sbyte first, so
			// only -128..127 survive unchanged; 200, for example, is written as -56.
			StreamUtil.WriteInt( os , vec.Size() );
			for( int i = 0 ; i < vec.Size() ; i++ )
			{
				int[] effects = (int[])vec.ElementAt( i );

				int effNum = effects.Length;
				StreamUtil.WriteByte( os , (sbyte) effNum );

				for( int j = 0 ; j < effNum ; j++ )
				{
					StreamUtil.WriteShort( os , (short) (sbyte) effects[j] );
				}
			}
		}

		/// <summary>
		/// Reads the SerializeEffectRoom layout back into a Vector holding one int[] per entry.
		/// </summary>
		public Vector DeseralizeEffectRoom( InputStream stream )
		{
			Vector vec = new Vector();

			int size = StreamUtil.ReadInt( stream );
			for( int i = 0 ; i < size ; i++ )
			{
				int effNum = StreamUtil.ReadByte( stream );

				int[] effects = new int[effNum];
				for( int j = 0 ; j < effNum ; j++ )
				{
					effects[j] = StreamUtil.ReadShort( stream );
				}
				vec.AddElement( effects );
			}

			return vec;
		}

		/// <summary>
		/// Same layout as SerializeEffectRoom, taken from a jagged array instead of a Vector, with
		/// the same -128..127 range for each value and length.
		/// </summary>
		public void SerializeMapGroupRefs( OutputStream os , int[][] refs )
		{
			StreamUtil.WriteInt( os , refs.Length );
			for( int i = 0 ; i < refs.Length ; i++ )
			{
				int[] effects = refs[i];

				int effNum = effects.Length;
				StreamUtil.WriteByte( os , (sbyte) effNum );

				for( int j = 0 ; j < effNum ; j++ )
				{
					StreamUtil.WriteShort( os , (short) (sbyte) effects[j] );
				}
			}
		}

		public int[][] DeserailizeMapGroupoRefs( InputStream stream )
		{
			// Mirror of SerializeMapGroupRefs; a count of 0 yields an empty outer array, not null.
			int[][] map = null;

			int size = StreamUtil.ReadInt( stream );

			map = new int[size][];

			for( int i = 0 ; i < size ; i++ )
			{
				int effNum = StreamUtil.ReadByte( stream );

				map[i] = new int[effNum];
				for( int j = 0 ; j < effNum ; j++ )
				{
					map[i][j] = StreamUtil.ReadShort( stream );
				}
			}

			return map;
		}

		public void SerializeScripts( OutputStream os , Vector scripts )
		{
			// Unlike the effect formats, lengths and values are written as full ints, so no range
			// is lost: the script {5, 70000} becomes count, 2, 5, 70000.
			StreamUtil.WriteInt( os , scripts.Size() );
			for( int i = 0 ; i < scripts.Size() ; i++ )
			{
				int[] script = (int[])scripts.ElementAt( i );
				StreamUtil.WriteInt( os , script.Length );
				for( int j = 0 ; j < script.Length ; j++ )
				{
					StreamUtil.WriteInt( os , script[j] );
				}
			}
		}

		public Vector<int[]> DeserializeScripts( InputStream stream )
		{
			// Reads the SerializeScripts layout; each array is sized from its stored length before
			// its values are read.
			Vector<int[]> scripts = new Vector<int[]>();

			int size = StreamUtil.ReadInt( stream );
			for( int i = 0 ; i < size ; i++ )
			{
				int[] script = new int[StreamUtil.ReadInt( stream )];
				for( int j = 0 ; j < script.Length ; j++ )
				{
					script[j] = StreamUtil.ReadInt( stream );
				}
				scripts.AddElement( script );
			}

			return scripts;
		}

		public void SerializeStock( OutputStream os , int[] stock )
		{
			// Null is written as -1 so DeserializeStock can return null; otherwise only positive
			// entries are stored, preceded by their count.
			if( stock == null )
			{
				StreamUtil.WriteInt( os , -1 );
				return;
			}

			// The count must come before the pairs in the stream, so the array is scanned twice.
			// For stock {0,5,0,2} the output is count 2, then (1,5) and (3,2) as a byte index and
			// a short amount; indices above 127 and amounts above 32767 do not survive these
			// casts.
			int count = 0;
			for( int j = 0 ; j < stock.Length ; j++ )
			{
				if( stock[j] <= 0 )
				{
					continue;
				}
				count++;
			}
			StreamUtil.WriteInt( os , count );

			for( int j = 0 ; j < stock.Length ; j++ )
			{
				if( stock[j] <= 0 )
				{
					continue;
				}
				StreamUtil.WriteByte( os , (sbyte) j );
				StreamUtil.WriteShort( os , (short) stock[j] );
			}
		}

		public int[] DeserializeStock( InputStream stream )
		{
			// Rebuilds an array sized to itemData_.Length with zero at every index that is not
			// listed, so the result length follows the current item table, not the writer's array.
			int size = StreamUtil.ReadInt( stream );
			//モデル受け渡しなし
			if( size == -1 )
			{
				return null;
			}
			int[] model = new int[itemData_.Length];
			for( int i = 0 ; i < size ; i++ )
			{
				int id = StreamUtil.ReadByte( stream );
				model[id] = StreamUtil.ReadShort( stream );
			}
			return model;
		}

		public void SerializeLicneseStock( OutputStream os , int[] stock )
		{
			// Writes the same null marker and (byte index, short amount) pairs as SerializeStock,
			// so DeserializeStock can read this output as well.
			if( stock == null )
			{
				StreamUtil.WriteInt( os , -1 );
				return;
			}

			int count = 0;
			for( int j = 0 ; j < stock.Length ; j++ )
			{
				if( stock[j] <= 0 )
				{
					continue;
				}
				count++;
			}
			StreamUtil.WriteInt( os , count );

			for( int j = 0 ; j < stock.Length ; j++ )
			{
				if( stock[j] <= 0 )
				{
					continue;
				}
				StreamUtil.WriteByte( os , (sbyte) j );
				StreamUtil.WriteShort( os , (short) stock[j] );
			}
		}

		public int[] IntegerVectorToIntAry( java.util.Vector ary )
		{
			// Each Vector element must be a JInteger; any other element type makes the cast throw.
			int[] result = new int[ary.Size()];
			for( int i = 0 ; i < result.Length ; i++ )
			{
				result[i] = ((java.lang.JInteger)ary.ElementAt( i )).IntValue();
			}
			return result;
		}
		#endregion

		#region Sound
		public int GetMainBGM()
		{
			return save_.ints[SAVEI_MAIN_BGM];
		}

		public void PlayBgm( int bgm )
		{
			//既に流れている場合は鳴らさない
			if( resSound_.sound[bgm].GetState() == 2 )
			{
				return;
			}
			//再生中の物があるなら停止
			for( int i = 0 ; i < BGM.Length ; i++ )
			{
				if( resSound_.sound[BGM[i]].GetState() == 2 )
				{
					resSound_.sound[BGM[i]].Stop();
				}
			}
			// Tracks in BGM that report the same state as the check above are stopped first, so
			// the requested track does not overlap another listed BGM.
			SoundPlayer player = SoundPlayer.GetInstance();
			player.Play( resSound_.sound[bgm] );
		}

		public void StopBGM()
		{
			//再生中の物があるなら停止
			for( int i = 0 ; i < BGM.Length ; i++ )
			{
				if( resSound_.sound[BGM[i]].GetState() == 2 )
				{
					resSound_.sound[BGM[i]].Stop();
				}
			}
		}

		public void PlaySe( int se )
		{
			SoundPlayer player = SoundPlayer.GetInstance();
			player.Play( resSound_.sound[se] );
		}

		public void PlayJingle( int jingle )
		{
			//フェードアウトして流す
			Main.SetJingle( resSound_.sound[jingle] , 20 );
			// The jingle sound is handed to Main.SetJingle with the value 20 and then played like
			// any SE through PlaySe.
			PlaySe( jingle );
		}

		/**
		* テーブルに積まれたSEを再生します.
		*/
		public void PlaySeFinal()
		{
			//記録されているSEのうち、残っているものを抽出します。

			//ソートテーブルを新規作成するのはもったいないので、
			//テーブルを流用しています
			if( playSeFinal_table == null )
			{
				// playSeTable_ is indexed by sound id; a nonzero value marks a queued SE and also
				// serves as its sort key below. The index buffer is allocated once at the table's
				// length and reused on later calls.
				playSeFinal_table = new int[playSeTable_.Length];
			}
			int[] copyTable = playSeFinal_table;
			int LIMIT_TIME = 150; //同IDのSEを減らす時間

			long currentTimeMillisec = JSystem.CurrentTimeMillis();
			//残っているSE数のカウント
			int playSeNum = 0;
			for( int i = 0 ; i < playSeTable_.Length ; i++ )
			{
				//SEの値が0ならいらない
				if( playSeTable_[i] == 0 )
				{
					continue;
				}

				//さっき以内に再生されたSEの場合は再生しない
				if( currentTimeMillisec - playSeTime_[i] <= LIMIT_TIME )
				{
					// An SE played within LIMIT_TIME (150 ms) is dropped from the queue;
					// playSeTime_ holds the last play time for each sound id.
					playSeTable_[i] = 0;
				}
				else
				{
					// The remaining sound ids are packed at the front of copyTable, and playSeNum
					// counts them.
					copyTable[playSeNum] = i;
					playSeNum++;
				}

			}
			//鳴らすSEが無い場合は終了
			if( playSeNum == 0 )
			{
				return;
			}

			SoundPlayer player = SoundPlayer.GetInstance();
			// Bubble sort of the packed ids by ascending playSeTable_ value, so the largest values
			// end up last.
			for( int i = 0 ; i < playSeNum - 1 ; i++ )
			{
				for( int j = playSeNum - 1 ; j > i ; j-- )
				{
					if( playSeTable_[copyTable[j - 1]] > playSeTable_[copyTable[j]] )
					{
						ArrayChange( copyTable , j - 1 , j );
					}
				}
			}

			//制限個数より大きい場合は下位から制限個数の分鳴らす
			int MaxNum = 2;
			// Only the last MaxNum (2) ids, those with the largest values, are played. Example:
			// queued ids 3, 7 and 9 with values 5, 1 and 8 sort to 7, 3, 9; startIndex is 1, so
			// ids 3 and 9 play and 7 is dropped.
			int startIndex = ClampMin( playSeNum - MaxNum , 0 );
			for( int i = startIndex ; i < playSeNum ; i++ )
			{
				//終了時間を更新
				playSeTime_[copyTable[i]] = currentTimeMillisec;
				player.Play( resSound_.sound[copyTable[i]] );
			}
			//SE終了
			playSeCount_ = 0;
			// The whole queue is cleared after playback, including entries that were sorted out,
			// so nothing carries over to the next call.
			ArrayInit( playSeTable_ , 0 );
		}

		public string GetHttpErrorText()
		{
			// The translated default is used only when Http has no error text of its own.
			string text = Language.TranslateText("通信を許可し電波状況\nを確認して下さい",true);
			if( Http.GetErrorText() != null )
			{
				text = Http.GetErrorText();
			}
			return text;
		}
		#endregion

		#region Utility
		public int TransormTopViewX( int isoX , int isoY )
		{
			// Converts an isometric position to top view with integer division: topX = isoX +
			// 2·isoY and topY = isoY − isoX/2. Example: iso (4, 2) gives top (8, 0).
			return isoX + isoY * 2;
		}

		public int TransormTopViewY( int isoX , int isoY )
		{
			return isoY - isoX / 2;
		}

		public int[] TransormTopView( int isoX , int isoY )
		{
			// Returns the shared transormTopView_tmp buffer, which the next call overwrites;
			// callers that keep the values must copy them.
			transormTopView_tmp[0] = TransormTopViewX( isoX , isoY );
			transormTopView_tmp[1] = TransormTopViewY( isoX , isoY );
			return transormTopView_tmp;
		}

		public int TransormIsometricViewX( int topX , int topY )
		{
			// Inverse of the top-view transform: isoX = topX/2 − topY and isoY = (topY +
			// topX/2)/2. Top (8, 0) returns iso (4, 2), but odd values lose their truncated
			// halves: iso (3, 0) goes to top (3, −1) and comes back as (2, 0).
			return topX / 2 - topY;
		}

		public int TransormIsometricViewY( int topX , int topY )
		{
			return ( topY + topX / 2 ) / 2;
		}

		public int[] TransormIsometricView( int topX , int topY )
		{
			// Same shared-buffer rule as TransormTopView, here with transormIsometricView_tmp.
			transormIsometricView_tmp[0] = TransormIsometricViewX( topX , topY );
			transormIsometricView_tmp[1] = TransormIsometricViewY( topX , topY );
			return transormIsometricView_tmp;
		}

		public long IntsToLong( int hi , int lo )
		{
			// hi fills the upper 32 bits and lo is masked to its unsigned 32-bit value, so a
			// negative lo does not sign-extend over hi; hi 1 with lo −1 gives 0x1FFFFFFFF.
			return ( (long)hi << 32 ) | ( lo & 0xFFFFFFFFL );
		}

		/**
		* ハイスコアを取得します.
		*
		* @return	ハイスコア
		*/
		public long GetHighScore()
		{
			// The four score accessors read and write fixed slots 0 to 3 of sysSave_.lngs;
			// changing a slot number moves where that value is stored.
			return sysSave_.lngs[0];
		}

		/**
		* ハイスコアを設定します.
		*
		* @param	ハイスコア
		*/
		public void SetHighScore( long score )
		{
			sysSave_.lngs[0]						= score;
		}

		/**
		* ネットハイスコアを取得します.
		*
		* @return	ハイスコア
		*/
		public long GetNetHighScore()
		{
			return sysSave_.lngs[1];
		}

		/**
		* ネットハイスコアを設定します.
		*
		* @param	ネットハイスコア
		*/
		public void SetNetHighScore( long score )
		{
			sysSave_.lngs[1]						= score;
		}

		/**
		* 最高連結数を取得します.
		*
		* @return	ハイスコア
		*/
		public long GetMoneyHighScore()
		{
			return sysSave_.lngs[2];
		}

		/**
		* 最高連結数を設定します.
		*
		* @param	ネットハイスコア
		*/
		public void SetMoneyHighScore( long score )
		{
			sysSave_.lngs[2]						= score;
		}

		/**
		* 最高小銭数を取得します.
		*
		* @return	ハイスコア
		*/
		public long GettMoneyNetHighScore()
		{
			return sysSave_.lngs[3];
		}

		/**
		* 最高小銭数を設定します.
		*
		* @param	ネットハイスコア
		*/
		public void SettMoneyNetHighScore( long score )
		{
			sysSave_.lngs[3]						= score;
		}

		/**
		* ログ送信を行います.
		*
		* @param	url		URL
		* @param	file	ファイル名
		* @param	index	インデックス
		* @param	data	ログデータ
		*/
		private void Post( string url , string file , string index , string date , byte[] data )
		{
			// Parameters are appended with '&', so url must already carry a query string; file,
			// index and date are inserted as given, with date wrapped in parentheses.
			Http.Connect( url + "&file=" + file + "&index=" + index + "&date=(" + date + ")" , data , true );
		}

		public int[] GetCrossPoint( int x1 , int y1 , int x2 , int y2 , bool side )
		{
			// Both iso points are moved to top view, where the rectangle they span is
			// axis-aligned. The chosen corner, (x of point 2, y of point 1) when side is true and
			// the opposite corner otherwise, is converted back to isometric coordinates.
			int tx1 = TransormTopViewX( x1 , y1 );
			int ty1 = TransormTopViewY( x1 , y1 );
			int tx2 = TransormTopViewX( x2 , y2 );
			int ty2 = TransormTopViewY( x2 , y2 );
			// This overload allocates a new two-element array on each call and also stores it in
			// crossPointTmp_.
			crossPointTmp_ = new int[2];
			if( side )
			{
				crossPointTmp_[0] = TransormIsometricViewX( tx2 , ty1 );
				crossPointTmp_[1] = TransormIsometricViewY( tx2 , ty1 );
			}
			else
			{
				crossPointTmp_[0] = TransormIsometricViewX( tx1 , ty2 );
				crossPointTmp_[1] = TransormIsometricViewY( tx1 , ty2 );
			}
			return crossPointTmp_;
		}

		public int[][] GetCrossPoint( int x1 , int y1 , int x2 , int y2 )
		{
			int tx1 = TransormTopViewX( x1 , y1 );
			int ty1 = TransormTopViewY( x1 , y1 );
			int tx2 = TransormTopViewX( x2 , y2 );
			int ty2 = TransormTopViewY( x2 , y2 );

			// Row 0 gets the corner of the bool overload's true case and row 1 its false case,
			// both written into the shared crossPoint2Tmp_ buffer that the next call overwrites.
			crossPoint2Tmp_[0][0] = TransormIsometricViewX( tx2 , ty1 );
			crossPoint2Tmp_[0][1] = TransormIsometricViewY( tx2 , ty1 );

			crossPoint2Tmp_[1][0] = TransormIsometricViewX( tx1 , ty2 );
			crossPoint2Tmp_[1][1] = TransormIsometricViewY( tx1 , ty2 );

			return crossPoint2Tmp_;
		}
		#endregion

		#region Money
		/**
		* 現在の所持金を取得します.
		*
		* @return	現在の所持金
		*/
		public long GetMoney()
		{
			return money_.Get();

		}

		/**
		* 所持金を追加します.
		*
		* @param	add		追加分
		* @return	現在の所持金
		*/
		public long AddMoney( long add )
		{
			// At or above the cap, an addition returns the current value unchanged; below it, the
			// sum is clamped to GetMoneyMax().
			if( GetMoney() >= GetMoneyMax() )
			{
				return GetMoney();
			}

			// The SecureLong is replaced with a new instance instead of being modified in place.
			money_ = new kairo.unity.util.SecureLong( ClampMax( ( money_.Get() + add ) , GetMoneyMax() ) );

			return money_.Get();
		}

		/**
		* 所持金を減算します.
		*
		* @param	sub		減算分
		* @return	現在の所持金
		*/
		public long SubMoney( long sub )
		{
			// Subtraction clamps at zero, so spending more than the balance leaves 0 instead of a
			// negative value.
			money_ = new kairo.unity.util.SecureLong( ClampMin( ( money_.Get() - sub ) , 0 ) );

			return money_.Get();
		}

		/**
		* 小銭の上限数を取得します.
		*
		* @return	上限数
		*/
		public long GetMoneyMax()
		{
			return GetMoneyMax( GetRank() );
		}

		/**
		* 小銭の上限数を取得します.
		*
		* @param	rank	ランク判定を行うランク
		* @return	上限数
		*/
		public long GetMoneyMax( int rank )
		{
			long max = 0;

			//引数指定されたランクの配列外エラーを回避
			if( rank >= rankData_.Length )
			{
				// A rank past the end of rankData_ uses the last entry's cap. Example:
				// rankData_[rank].money_ of 1000, a build bonus of 200 and an active subscription
				// bonus give 1000 + 200 + 2500 = 3700.
				max = rankData_[rankData_.Length - 1].money_;
			}
			else
			{
				max = rankData_[rank].money_;
			}


			max += GetBuildBonusMoney();


			if( IsSubscriptionBonus() )
			{
				max += 2500;
			}

			return max;
		}

		#region Stamina
		public int GetStamina()
		{
			return stamina_.Get();
		}

		public int GetStaminaMax()
		{
			return Define.MAX_STAMINA;
		}

		public void SetStamina( int stamina )
		{
			// Every stamina change passes through here and is clamped to 0..GetStaminaMax(), so
			// AddStamina and SubStamina never leave that range.
			stamina_ = new kairo.unity.util.SecureInt( Clamp( stamina , 0 , GetStaminaMax() ) );
		}

		public void AddStamina( int add )
		{
			SetStamina( GetStamina() + add );
		}

		/**
		* スタミナを減らします（スタミナを消耗しない時は減らしません）.
		*/
		public void SubStamina( int sub )
		{
			if( IsStaminaOff() )
			{
				return;
			}
			SetStamina( GetStamina() - sub );
		}
		#endregion

		#region Rank
		public int GetRank()
		{
			return rank_.Get();
		}

		public int GetMaxRank()
		{
			// The maximum rank is the rank_ value of the last rankData_ entry, not the table
			// length.
			return rankData_[rankData_.Length - 1].rank_;
		}

		public void AddRank( int add )
		{
			// Ranks are clamped to 1..GetMaxRank().
			rank_ = new kairo.unity.util.SecureInt( Clamp( GetRank() + add , 1 , GetMaxRank() ) );
		}

		/**
		* 今のランクでの経験値.
		*/
		public int GetExp()
		{
			return exp_.Get();
		}

		/**
		* 次のランクまでに必要な経験値.
		*/
		public int GetNextExp()
		{
			return GetNextExp( GetRank() );
		}

		public int GetNextExp( int rank )
		{
			// The rank is clamped to a valid table index, so out-of-range ranks use the first or
			// the last entry.
			return rankData_[Clamp( rank , 0 , rankData_.Length - 1 )].exp_;
		}

		/**
		* 本部の経験値を加算し、たまったらランクを上げます.
		*/
		public void AddExpHonbu( int add )
		{
			// Experience carries over across rank-ups. Example: at rank 2 with 80 exp and a
			// requirement of 100, adding 50 gives 130, which becomes 30 at rank 3; if rank 3 needs
			// 150, the loop stops there.
			int exp = GetExp() + add;
			while( GetRank() < GetMaxRank() && exp >= GetNextExp() )
			{
				exp -= GetNextExp();
				AddRank( 1 );
			}
			// At the maximum rank, the surplus is capped at the requirement read for that rank, so
			// exp cannot keep growing.
			if( GetRank() >= GetMaxRank() )
			{
				exp = ClampMax( exp , GetNextExp() );
			}
			exp_ = new kairo.unity.util.SecureInt( exp );
		}

		/**
		* チームに入れられるフレンドのコストの上限.
		*/
		public int GetCostMax()
		{
			return GetCostMax( false );
		}

		public int GetCostMax( bool friendTeam )
		{
			// The friendTeam flag is not passed on; the cap depends only on the current rank.
			return GetCostMax( GetRank() );
		}

		public int GetCostMax( int rank )
		{
			return rankData_[Clamp( rank , 0 , rankData_.Length - 1 )].cost_;
		}

		public int GetFriendCostOver( bool friendTeam )
		{
			// The friend team is read at TeamBattleData.ID_TEAM_FRIEND and any other team at slot
			// 0. The result is how far the team's friend cost exceeds the cap, or 0 when it fits.
			TeamBattleData team = teamBattleData_[friendTeam ? TeamBattleData.ID_TEAM_FRIEND : 0];
			return ClampMin( team.GetFriendCost() - GetCostMax( friendTeam ) , 0 );
		}

		public bool IsFriendCostOK( bool friendTeam )
		{
			return GetFriendCostOver( friendTeam ) == 0;
		}
		#endregion

		#region Time
		/**
		* ゲーム内の時刻（0時からの秒数）.
		*/
		public int GetTime()
		{
			// The stored time is reduced modulo 86400 seconds, so 90000 reads as 3600, which is
			// one o'clock.
			return save_.ints[SAVEI_TIME] % ( 24 * 60 * 60 );
		}

		public bool CheckNightTime()
		{
			int hour = GetTime() / 3600;
			// Night covers hours 18 through 23 and 0 through 5.
			return hour >= 18 || hour < 6;
		}

		/**
		* 実時間の経過を反映します（スタミナ回復、建設、採取、商品、大砲、パトロール）.
		*
		* @param	second	経過秒数
		* @param	offline	起動していない間の経過
		*/
		public void AddSecond( long second , bool offline )
		{
			// Non-positive elapsed time and a missing save are ignored.
			if( second <= 0 || save_ == null )
			{
				return;
			}

			// staminaSecond_ counts down to the next stamina point, and each recovered point adds
			// back STAMINA_RECOVERY_SECOND + 1 seconds. Example with that sum at 300: 10 seconds
			// left and 700 elapsed give −690, then three points are recovered and 210 seconds
			// remain.
			long rest = staminaSecond_.Get() - second;
			while( rest < 0 && GetStamina() < GetStaminaMax() )
			{
				AddStamina( 1 );
				rest += STAMINA_RECOVERY_SECOND + 1;
			}
			// At full stamina the countdown resets to a full interval and any remainder is
			// discarded.
			if( GetStamina() >= GetStaminaMax() )
			{
				rest = STAMINA_RECOVERY_SECOND;
			}
			staminaSecond_ = new kairo.unity.util.SecureInt( (int)rest );

			if( scene_ != null )
			{
				for( int i = 0 ; i < scene_.maps_.Size() ; i++ )
				{
					Map map = scene_.maps_.ElementAt( i );
					// Buildings are walked from the last index down, and AddBuildingSecond handles
					// each one together with its children.
					for( int j = map.buildings_.Size() - 1 ; j >= 0 ; j-- )
					{
						AddBuildingSecond( map.buildings_.ElementAt( j ) , second );
					}
					for( int j = 0 ; j < map.drops_.Size() ; j++ )
					{
						// Drops whose itemId_ is -1 do not count down.
						if( map.drops_.ElementAt( j ).itemId_ != -1 )
						{
							map.drops_.ElementAt( j ).SubSecond( second );
						}
					}
				}
			}

			for( int i = 0 ; teamPatrolData_ != null && i < teamPatrolData_.Length ; i++ )
			{
				if( teamPatrolData_[i] != null && teamPatrolData_[i].IsRunPatrol() )
				{
					// run is read before subtracting, so a finish form is queued in delayForms_
					// only on the step where the remaining time reaches 0; a patrol already at 0
					// queues nothing more.
					bool run = teamPatrolData_[i].second_ > 0;
					teamPatrolData_[i].second_ = ClampMin( teamPatrolData_[i].second_ - second , 0 );
					if( run && teamPatrolData_[i].second_ == 0 )
					{
						SubForm finish = new SubForm( SubForm.TYPE_PATROL_FINISH );
						finish.value1_ = i;
						delayForms_.AddElement( finish );
					}
				}
			}
		}

		private void AddBuildingSecond( Building building , long second )
		{
			if( building == null )
			{
				return;
			}
			// Applies the same elapsed seconds to each of this building's timers and its syouhin_
			// entries, then recurses into children_, so nested buildings age along with their
			// parent.
			building.SubBuildSecond( second );
			building.AddEarningSecond( second );
			building.SubSaikutsuSecond( second );
			building.SubTaihouSecond( second );
			for( int k = 0 ; k < building.syouhin_.Size() ; k++ )
			{
				building.syouhin_.ElementAt( k ).SubSecond( second );
			}
			for( int k = 0 ; building.children_ != null && k < building.children_.Length ; k++ )
			{
				AddBuildingSecond( building.children_[k] , second );
			}
		}
		#endregion

		/**
		* 研究ポイントの上限数を取得します.
		*
		* @return	上限数
		*/
		public int GetResearchPointMax()
		{
			return GetResearchPointMax( GetRank() );
		}

		/**
		* 研究ポイントの上限数を取得します.
		*
		* @param	rank	ランク判定を行うランク
		* @return	上限数
		*/
		public int GetResearchPointMax( int rank )
		{
			int max = 0;
			//引数指定されたランクの配列外エラーを回避
			if( rank >= rankData_.Length )
			{
				// Same pattern as GetMoneyMax: ranks past the table use the last entry, then the
				// build bonus and a subscription bonus of 25 are added.
				max = rankData_[rankData_.Length - 1].niku_;
			}
			else
			{
				max = rankData_[rank].niku_;
			}

			max += (int)GetBuildBonusNiku();

			if( IsSubscriptionBonus() )
			{
				max += 25;
			}

			return max;
		}

		public void CommitResearchPoint()
		{
			// Applies the staged amount once through SubResearchPoint and clears it; with nothing
			// staged it returns without touching the value.
			if( _research_point_sub_temp == 0 )
			{
				return;
			}

			SubResearchPoint( _research_point_sub_temp );

			_research_point_sub_temp = 0;
		}

		public void RollbackResearchPoint()
		{
			// Discards the staged amount; the stored points were never changed by staging.
			_research_point_sub_temp = 0;
		}

		/**
		* 現在の研究ポイントを取得します.
		*
		* @return	現在の研究ポイント
		*/
		public int GetResearchPoint()
		{
			return researchPoint_.Get();
		}

		/**
		* 研究ポイントを追加します.
		*
		* このメソッドの変更はGainResearchPointに影響を与えます。
		*
		* @param	add		追加分
		* @return	現在の研究ポイント
		*/
		public int AddResearchPoint( int add )
		{
			// As with AddMoney, an addition at or above the cap leaves the value as it is, even
			// when it is above the cap; otherwise the sum is clamped to the cap.
			if( researchPoint_.Get() >= GetResearchPointMax() )
			{
				return researchPoint_.Get();
			}

			researchPoint_ = new kairo.unity.util.SecureInt( ClampMax( ( researchPoint_.Get() + add ) , GetResearchPointMax() ) );

			return researchPoint_.Get();
		}

		/**
		* 研究ポイントを減算します.
		*
		* @param	sub		減算分
		* @return	現在の研究ポイント
		*/
		public int SubResearchPoint( int sub )
		{
			return SubResearchPoint( sub , false );
		}

		/**
		* 研究ポイントを減算します.
		*
		* コミット指定をした場合、コミットされるまで減算されません（反映途中で値が参照されても減算されていない値が得られます）
		* コミットしない場合はロールバックします。
		* @param	sub		減算分
		* @return	現在の研究ポイント
		*/
		public int SubResearchPoint( int sub , bool temp )
		{
			if( temp )
			{
				// Staged mode only accumulates the amount in _research_point_sub_temp and returns
				// the unchanged value; CommitResearchPoint applies it and RollbackResearchPoint
				// drops it.
				_research_point_sub_temp += sub;
				return GetResearchPoint();
			}

			// Immediate subtraction clamps at zero.
			researchPoint_ = new kairo.unity.util.SecureInt( ClampMin( ( researchPoint_.Get() - sub ) , 0 ) );

			return researchPoint_.Get();
		}

		public void CommitFriendPoint()
		{
			if( _friend_point_sub_temp == 0 )
			{
				return;
			}

			// Same staging rules as CommitResearchPoint, applied to friend points.
			SubFriendPoint( _friend_point_sub_temp );

			_friend_point_sub_temp = 0;
		}

		public void RollbackFriendPoint()
		{
			_friend_point_sub_temp = 0;
		}

		/**
		* 現在の友達ポイントを取得します.
		*
		* @return	現在の友達ポイント
		*/
		public int GetFriendPoint()
		{
			return friendPoint_.Get();
		}

		/**
		* 友達ポイントを追加します.
		*
		* このメソッドの変更はGainFriendPointに影響を与えます。
		*
		* @param	add		追加分
		* @return	現在の友達ポイント
		*/
		public int AddFriendPoint( int add )
		{
			// Unlike research points, friend points are clamped to 0..MAX_FRIEND_POINT on both add
			// and subtract, and a negative add lowers the value.
			friendPoint_ = new kairo.unity.util.SecureInt( Clamp( ( friendPoint_.Get() + add ) , 0 , MAX_FRIEND_POINT ) );

			return friendPoint_.Get();
		}

		/**
		* 友達ポイントを減算します.
		*
		* @param	sub		減算分
		* @return	現在の友達ポイント
		*/
		public int SubFriendPoint( int sub )
		{
			return SubFriendPoint( sub , false );
		}

		public int SubFriendPoint( int sub , bool temp )
		{
			if( temp )
			{
				// Staged subtraction, later applied by CommitFriendPoint or dropped by
				// RollbackFriendPoint.
				_friend_point_sub_temp += sub;
				return GetFriendPoint();
			}

			friendPoint_ = new kairo.unity.util.SecureInt( Clamp( ( friendPoint_.Get() - sub ) , 0 , MAX_FRIEND_POINT ) );

			return friendPoint_.Get();
		}

		/**
		* コインを取得します.
		*
		* @return コイン
		*/
		public int GetMedal()
		{

			// The coin count lives in the MyCoin singleton, not in this object.
			MyCoin myCoin = MyCoin.GetInstance();

			return myCoin.GetCoin();

		}

		/**
		* 
		* コインを追加します.
		* 
		* @param add 追加分
		* @param logType ログに残す行動
		* @param type 0 = 購入 , 1 = 広告徘徊 , 2 = アプリ内課金

		*/
		public int AddMedal( int add , int logType = 0)
		{

			// Routes to the three-argument overload with no BillingItem.
			return AddMedal( add , null , logType );
		}
		public int AddMedal( int add , BillingItem item )
		{
			// A non-null billing item forces log type 2; without one, the log type is 0.
			int logType = item != null? 2 : 0;

			return AddMedal( add , item , logType );

		}
		public int AddMedal( int add , BillingItem item , int logType = 0 , params int[] logParams )
		{
			// A zero amount returns early, so nothing is logged, counted or redrawn.
			if( add == 0 )
			{
				return GetMedal();
			}

			// Before the coins reach MyCoin, save_.ints[18] also accumulates the amount, clamped
			// to 0..99999; SubMedal does not touch this slot.
			save_.ints[18] = Clamp( save_.ints[18] + add , 0 , 99999 );

			MyCoin myCoin = MyCoin.GetInstance();
			myCoin.AddCoin( add , item , logType , logParams );

			FormManager formManager = FormManager.GetInstance();
			// Forms are redrawn only when frmGame_ is not the top form, so other screens show the
			// new count at once.
			if( formManager.GetTopForm()!=frmGame_ )
			{
				formManager.DrawAllForms();
			}

			return GetMedal();
		}

		/**
		* 
		* コインを減算します.
		* 
		* @param sub 減算分
		* @param logType ログに残す行動
		* @param type 0 = 購入 , 1 = 広告徘徊 , 2 = アプリ内課金  
		*/
		public int SubMedal( int sub )
		{
			// Delegates with log type 0 and no log parameters.
			return SubMedal( sub , 0 , new int[]{} );
		}
		public int SubMedal( int sub , int logType , params int[] logParams)
		{
			if( sub == 0 )
			{
				return GetMedal();
			}

			MyCoin myCoin = MyCoin.GetInstance();
			myCoin.UseCoin( sub , logType , logParams );

			FormManager formManager = FormManager.GetInstance();
			if( formManager.GetTopForm()!=frmGame_ )
			{
				formManager.DrawAllForms();
			}

			return GetMedal();
		}
		#endregion

		#region Human
		public void RemoveHuman( Human human )
		{
			humans_.RemoveElement( human );
		}

		public ResourceManager GetBodyResource( int charaIndex )
		{
			// charaIndex is not read; every index gets resBody_.
			return resBody_;
		}

		/**
		* 着せかえの一覧（見つけたもの）.
		*/
		public Vector<ClothData> GetClothList( int type , int gender )
		{
			Vector<ClothData> list = GetClothListAll( type , gender );
			// Walks from the end so that RemoveElementAt does not shift entries still to be
			// checked; only STATE_FINDED entries remain.
			for( int i = list.Size() - 1 ; i >= 0 ; i-- )
			{
				if( list.ElementAt( i ).state_ != ClothData.STATE_FINDED )
				{
					list.RemoveElementAt( i );
				}
			}
			return list;
		}

		public Vector<ClothData> GetClothListAll( int type , int gender )
		{
			Vector<ClothData> list = new Vector<ClothData>();
			for( int i = 0 ; i < clothData_.Length ; i++ )
			{
				ClothData cloth = clothData_[i];
				// Skips null slots, other types and entries flagged FLAG_NOT_LIST; a cloth marked
				// GENDER_ALL matches either gender.
				if( cloth == null || cloth.type_ != type || cloth.Check( ClothData.FLAG_NOT_LIST ) )
				{
					continue;
				}
				if( cloth.gender_ != gender && cloth.gender_ != ClothData.GENDER_ALL )
				{
					continue;
				}
				list.AddElement( cloth );
			}
			return list;
		}

		/**
		* 吹き出しを差し替えてよいか（番号の小さい方が優先）.
		*/
		public bool CheckFukidashiPriority( FUKI id , FUKI now )
		{
			// Lower ids take priority: a bubble may replace the current one when none is shown
			// (FUKI.MAX) or when its id is equal or smaller.
			return now == FUKI.MAX || id <= now;
		}
		#endregion

		#region Building
		public Building[] BuildingVectorToArray( java.util.Vector buildings )
		{
			Building[] array = new Building[buildings.Size()];
			for( int i = 0 ; i < array.Length ; i++ )
			{
				// Each element must be a Building, or the cast throws.
				array[i] = (Building)buildings.ElementAt( i );
			}
			return array;
		}

		/**
		* 購入済みの非消費型アイテム（スタミナ・広告）を持ち物に戻します.
		*/
		public void RestoreHiSyouhigata()
		{
			for( int i = 0 ; i < itemData_.Length ; i++ )
			{
				ItemData item = itemData_[i];
				// Only items with no stock are considered, so one call adds at most one unit per
				// item.
				if( item == null || item.GetStock() > 0 )
				{
					continue;
				}
				// A stamina item is restored when the stamina-off flag is set in sysSave_, and an
				// ad-off item when IsAdmobOff() is true.
				if( ( item.Check( ItemData.FLAG_STAMINA_HERANAI ) && sysSave_.ints[SYSSAVEI_STAMINA_OFF] != 0 ) ||
					( item.Check( ItemData.FLAG_AD_OFF ) && IsAdmobOff() ) )
				{
					item.AddStock( 1 );
				}
			}
		}
		#endregion

		/**
		* left～right を num 等分した index 番目の範囲 {始まり, 終わり}（間は margin）.
		*/
		public int[] GetEvenlyDivisionArea( int left , int right , int margin , int index , int num )
		{
			// The width is what remains after num−1 margins, split evenly with truncation.
			// Example: left 0, right 100, margin 5 and num 3 give width 30, so index 1 spans 35 to
			// 65. A num of 0 divides by zero. The result is the shared getEvenlyDivisionArea_tmp_
			// buffer.
			int width = ( right - left - margin * ( num - 1 ) ) / num;
			getEvenlyDivisionArea_tmp_[0] = left + index * ( width + margin );
			getEvenlyDivisionArea_tmp_[1] = getEvenlyDivisionArea_tmp_[0] + width;
			return getEvenlyDivisionArea_tmp_;
		}

		#region Script
		public void UpdatePassiveScript()
		{
		}
		#endregion  

		#region Form
		public bool IsTopForm( FormBase form )
		{
			return FormManager.GetInstance().GetTopForm() == form;
		}

		/**
		* 画質を変えた時、描き置きの画面を作り直します.
		*/
		public void ChangeResolution()
		{
			if( frmGame_ != null )
			{
				frmGame_.ResetOffscreen();
			}
		}

		public bool RemoveAllMenuForms()
		{
			FormManager formManager = FormManager.GetInstance();

			int fromNum = formManager.GetFormsNum();
			// Walks from the top index down so Pop does not shift forms not yet visited. Only
			// forms whose GetId() is 4 are cast to SubForm, and of those only menus are popped.
			// The result is true in every case.
			for( int i = fromNum - 1 ; i >= 0 ; i-- )
			{
				FormBase formBase = formManager.GetForm( i );
				if( formBase.GetId() != 4 )
				{
					continue;
				}
				SubForm subForm = (SubForm) formBase;
				if( !subForm.IsMenu() )
				{
					continue;
				}
				formManager.Pop( subForm );
			}

			return true;
		}

		public bool RemoveAllSubForms()
		{
			FormManager formManager = FormManager.GetInstance();

			int fromNum = formManager.GetFormsNum();
			// Same backward walk, popping every form whose GetId() is 4 whether or not it is a
			// menu.
			for( int i = fromNum - 1 ; i >= 0 ; i-- )
			{
				FormBase formBase = formManager.GetForm( i );
				if( formBase.GetId() != 4 )
				{
					continue;
				}
				SubForm subForm = (SubForm) formBase;
				formManager.Pop( subForm );
			}

			return true;
		}
		#endregion

		#region Helper
		/**
		* 近い隣接ノードを返します.
		*
		* @param	nodeMap			ノードマップ
		* @param	x				現在のＸ座標
		* @param	y				現在のＹ座標
		* @return	隣接ノードの座標
		*/
		public int[] GetNearNeighborNode( int[][][] nodeMap , int x , int y )
		{
			return GetNearNeighborNode( nodeMap , x , y , null );
		}

		/**
		* 近い隣接ノードを返します.
		*
		* @param	nodeMap			ノードマップ
		* @param	x				現在のＸ座標
		* @param	y				現在のＹ座標
		* @return	隣接ノードの座標
		*/
		public int[] GetNearNeighborNode( int[][][] nodeMap , int x , int y , int[] priority )
		{
			//使前に既に繋がっている場合。
			if( nodeMap[y][x][5] != -1 && priority == null )
			{
				// Node arrays keep a cost in element 0 and a linked node's coordinates in elements
				// 4 (x) and 5 (y), with nodeMap indexed [y][x]. When a link exists and no priority
				// node is given, the linked node is returned without scanning.
				return nodeMap[nodeMap[y][x][5]][nodeMap[y][x][4]];
			}

			int minCost = int.MaxValue;
			int[] nears = null;

			// Otherwise each DIRECT3 neighbour inside the map is scanned; the width bound comes
			// from nodeMap[0].Length, so all rows must have the same length.
			for( int i = 0 ; i < DIRECT3.Length ; i++ )
			{
				int dx = x + DIRECT3[i][0];
				int dy = y + DIRECT3[i][1];
				if( dy < 0 )
				{
					continue;
				}
				else if( nodeMap.Length <= dy )
				{
					continue;
				}
				if( dx < 0 )
				{
					continue;
				}
				else if( nodeMap[0].Length <= dx )
				{
					continue;
				}

				int[] node = nodeMap[dy][dx];
				// A neighbour that is the priority array itself, by reference equality, is
				// returned at once.
				if( priority != null && node == priority )
				{
					return priority;
				}

				int cost = node[0];
				// The lowest cost wins and ties keep the earlier direction; null is returned when
				// no neighbour is in bounds.
				if( cost < minCost )
				{
					minCost = cost;
					nears = node;
				}
			}

			return nears;
		}

		/**
		* 近い隣接ノードを返します.
		* 
		* 目標からの距離が近い方向に移動します。
		* @param	nodeMap			ノードマップ
		* @param	x				現在のＸ座標
		* @param	y				現在のＹ座標
		* @return	隣接ノードの座標
		*/
		public int[] GetNearNeighborNode( int sx , int sy , int x , int y )
		{
			// This overload uses no map: it picks the DIRECT3 neighbour with the smallest squared
			// distance to (sx, sy), without bounds checks, and returns a new array on each call.
			int minDist = int.MaxValue;
			int[] nears = new int[] { -1 , -1 };
			bool get = false;
			for( int i = 0 ; i < DIRECT3.Length ; i++ )
			{
				int dx = x + DIRECT3[i][0];
				int dy = y + DIRECT3[i][1];

				int px = dx - sx;
				int py = dy - sy;
				int dist = ( px * px ) + ( py * py );
				if( dist < minDist )
				{
					minDist = dist;
					nears[0] = dx;
					nears[1] = dy;
					get = true;
				}
			}

			// get stays false only when no squared distance fell below int.MaxValue, as with an
			// empty DIRECT3.
			if( !get )
			{
				return null;
			}

			return nears;
		}


		/**
		* 隣接するノードをすべて返します（到達可能なノードのみ）
		*
		* @param	nodeMap			ノードマップ
		* @param	x				現在のＸ座標
		* @param	y				現在のＹ座標
		* @return	隣接ノードの座標
		*/
		public int[][] GetNeighborNodeList( int[][][] nodeMap , int x , int y )
		{
			java.util.Vector nears = new java.util.Vector();

			for( int i = 0 ; i < DIRECT1.Length ; i++ )
			{
				int dx = x + DIRECT1[i][0];
				int dy = y + DIRECT1[i][1];
				if( dy < 0 )
				{
					continue;
				}
				else if( nodeMap.Length <= dy )
				{
					continue;
				}
				if( dx < 0 )
				{
					continue;
				}
				else if( nodeMap[0].Length <= dx )
				{
					continue;
				}

				// A neighbour counts as reachable when its cost is below int.MaxValue.
				if( nodeMap[dy][dx][0] < int.MaxValue )
				{
					nears.AddElement( nodeMap[dy][dx] );
				}
			}

			// The reachable neighbours are copied into an array and bubble-sorted by ascending
			// cost; equal costs keep their DIRECT1 order.
			int[][] nodes = new int[nears.Size()][];

			for( int i = 0 ; i < nears.Size() ; i++ )
			{
				nodes[i] = (int[])nears.ElementAt( i );
			}

			//ソートするよ。
			for( int i = 0 ; i < nodes.Length - 1 ; i++ )
			{
				for( int j = nodes.Length - 1 ; j > i ; j-- )
				{
					if( nodes[j][0] < nodes[j - 1][0] )
					{
						int[] tmp = nodes[j];
						nodes[j] = nodes[j - 1];
						nodes[j - 1] = tmp;
					}
				}
			}

			return nodes;
		}

		/**
		* カンマ区切りの文字列をint配列に変換します.
		*
		* @param	src		元
		* @return	int配列
		*/
		public static int[] GetIntArray( string src )
		{
			// Parses comma-separated integers. GetInt2Array splits on '&' and GetInt3Array on '|'
			// before calling down, so "1,2&3|4" becomes {{{1,2},{3}},{{4}}}.
			string[] texts = StringUtil.Split( src , "," );

			int[] array = new int[texts.Length];
			for( int i = 0 ; i < array.Length ; i++ )
			{
				array[i] = JInteger.ParseInt( texts[i] );
			}

			return array;
		}

		public static int[][] GetInt2Array( string src )
		{
			string[] texts = StringUtil.Split( src , "&" );

			int[][] array = new int[texts.Length][];
			for( int i = 0 ; i < array.Length ; i++ )
			{
				array[i] = GetIntArray( texts[i] );
			}

			return array;
		}

		public static int[][][] GetInt3Array( string src )
		{
			string[] texts = StringUtil.Split( src , "|" );

			int[][][] array = new int[texts.Length][][];
			for( int i = 0 ; i < array.Length ; i++ )
			{
				array[i] = GetInt2Array( texts[i] );
			}

			return array;
		}

		/**
		* 読み込んだデータを、id_ の番号の位置に並べ直します（欠番は null）.
		*
		* @param	list	読み込んだ順のデータ
		* @param	kind	データの種類（DATA_～）
		*/
		public BaseData[] AdjustDataList( BaseData[] list , int kind )
		{
			// max starts at -1, so a list with no non-null entries yields an empty array.
			int max = -1;
			for( int i = 0 ; i < list.Length ; i++ )
			{
				if( list[i] != null && list[i].id_ > max )
				{
					max = list[i].id_;
				}
			}
			// The array is created with the input's runtime element type, so the caller can cast
			// the result back to the concrete derived array type. Example: ids 2, 0 and 5 give
			// length 6 with slots 1, 3 and 4 null. A duplicate id keeps the later entry. kind is
			// not read.
			BaseData[] array = (BaseData[])System.Array.CreateInstance( list.GetType().GetElementType() , max + 1 );
			for( int i = 0 ; i < list.Length ; i++ )
			{
				if( list[i] != null )
				{
					array[list[i].id_] = list[i];
				}
			}
			return array;
		}

		/**
		* 指定した席の座席数を返す。
		*
		* @param	map				マップ
		* @param	xi				座標
		* @param	yi				座標
		* @param	type			列のタイプ
		*/
		public int GetQueueNum( Map map , int xi , int yi , int type )
		{
			return GetQueueNum( map , xi , yi , type , null );
		}

		/**
		* 指定した席の座席数を返す。
		*
		* @param	map				マップ
		* @param	xi				座標
		* @param	yi				座標
		* @param	type			列のタイプ
		*/
		public int GetQueueNum( Map map , int xi , int yi , int type , Human exclude )
		{
			// Counts queued humans (queueXi_ not -1) of the given type, or of any type when type
			// is -1, leaving out exclude. A human counts when its queue cell holds the same
			// building as (xi, yi) or is that exact cell, so queues on different cells of one
			// building are pooled.
			Building target = map.mapchips_[yi][xi].GetBuilding();
			int queueNum = 0;
			for( int i = 0 ; i < humans_.Size() ; i++ )
			{
				Human human = humans_.ElementAt( i );
				if( human.queueXi_ == -1 )
				{
					continue;
				}
				if( type != -1 )
				{
					if( type != human.type_ )
					{
						continue;
					}
				}
				if( human == exclude )
				{
					continue;
				}

				MapChip queueChip = map.mapchips_[human.queueYi_][human.queueXi_];
				Building building = queueChip.GetBuilding();

				if( target != null && target == building || xi == human.queueXi_ && yi == human.queueYi_ )
				{
					queueNum++;
				}
			}
			return queueNum;
		}

		/**
		* 指定した席の最大並び番号を返す。
		*
		* @param	map		map
		* @param	target	対象
		* @return	floor	対象 
		*/
		public int GetLastQueueIndex( Map map , int xi , int yi , int type )
		{
			return GetLastQueueIndex( map , xi , yi , type , null );
		}

		/**
		* 指定した席の最大並び番号を返す。
		*
		* @param	map		map
		* @param	target	対象
		* @return	floor	対象 
		*/
		public int GetLastQueueIndex( Map map , int xi , int yi , int type , Human exclude )
		{
			Building target = null;
			target = map.mapchips_[yi][xi].GetBuilding();
			int queueMax = -1;
			for( int i = 0 ; i < humans_.Size() ; i++ )
			{
				Human human = humans_.ElementAt( i );
				if( human.queueXi_ == -1 )
				{
					continue;
				}
				//指定ガードマンを除く。
				if( human == exclude )
				{
					continue;
				}

				// Only humans queued on exactly (xi, yi) pass this check, and type is not filtered
				// here. The result is the highest queueIndex_ found, or -1 when there is none.
				if( human.queueXi_ != xi || human.queueYi_ != yi )
				{
					continue;
				}

				MapChip queueChip = map.mapchips_[human.queueYi_][human.queueXi_];
				Building building = queueChip.GetBuilding();

				if( target != null && target == building || xi == human.queueXi_ && yi == human.queueYi_ )
				{
					if( queueMax < human.queueIndex_ )
					{
						queueMax = human.queueIndex_;
					}
				}
			}
			return queueMax;

		}

		/**
		* 指定した席の指定したIndexに存在するお客様を取得する
		*
		* @param	map				マップ
		* @param	xi				座標
		* @param	yi				座標
		* @param	type			列のタイプ
		* @param	index			並び番号
		* @return	human			ヒューマン
		*/
		public Human GetQueueHuman( Map map , int xi , int yi , int type , int index )
		{
			// Uses the same matching as GetQueueNum but with no exclude, and returns the first
			// match whose queueIndex_ equals index, or null.
			Building target = map.mapchips_[yi][xi].GetBuilding();
			for( int i = 0 ; i < humans_.Size() ; i++ )
			{
				Human human = humans_.ElementAt( i );
				if( human.queueXi_ == -1 )
				{
					continue;
				}
				if( type != -1 )
				{
					if( type != human.type_ )
					{

						continue;
					}
				}

				MapChip queueChip = map.mapchips_[human.queueYi_][human.queueXi_];
				Building building = queueChip.GetBuilding();

				if( target != null && target == building || xi == human.queueXi_ && yi == human.queueYi_ )
				{
					if( human.queueIndex_ == index )
					{
						return human;
					}
				}
			}
			return null;
		}

		/**
		* 行列上の座標を取得します.
		*
		* @param	map			マップ
		* @param	xi			マップ上チップx座標
		* @param	yi			マップ上チップy座標
		* @param	dir			ディレクション
		* @param	index		番目
		* @param	human		ヒューマン
		* @param	modelId		指定本数
		* @return	座標情報
		*/
		public int[] GetOrderPosition( Map map , int xi , int yi , int dir , int index , Human human , int modelId )
		{
			MapChip chip = map.mapchips_[yi][xi];

			// For any slot after the head, index is recomputed from the other humans on this cell:
			// one for each with the same direction and a smaller index, plus each one at index 0;
			// a result of 0 becomes 1.
			if( index > 0 )
			{
				int minIndex = int.MaxValue;
				int minDir = 0;
				int lastIndex = 0;
				for( int i = 0 ; i < humans_.Size() ; i++ )
				{
					Human target = humans_.ElementAt( i );
					if( target == human )
					{
						continue;
					}
					if( ( target.queueXi_ == -1 ) || ( target.queueXi_ != xi ) || ( target.queueYi_ != yi ) || ( target.queueIndex_ == -1 ) )
					{
						continue;
					}

					if( target.queueIndex_ < minIndex )
					{
						minIndex = target.queueIndex_;
						minDir = target.queueDirection_;
					}
					if( target.queueDirection_ == dir && target.queueIndex_ < index || target.queueIndex_ == 0 )
					{
						lastIndex++;
					}
				}
				if( lastIndex == 0 && minIndex <= 1 && minDir != dir )
				{
					lastIndex = 1;
				}

				//小さいほうに詰まるように変更
				if( lastIndex == 0 && index != 0 )
				{
					lastIndex = 1;
				}
				index = lastIndex;
			}

			ChipModel model = null;
			if( modelId >= 0 )
			{
				model = chipModels_[modelId];
			}
			int queueType = 0;
			if( model != null )
			{
				// A model with several placements shortens the offset index by placements_.Length
				// − 1, clamped at 0, and selects its own QUEUE_OFFSET row; without a model, row 0
				// is used.
				index = ClampMin( index - ( model.placements_.Length - 1 ) , 0 );

				queueType = model.queueType_;
			}

			int[][] queueOffset = QUEUE_OFFSET[queueType];

			int[] usePos = null;
			//お客は建物とひとつ外の列に行列する。
			int ty = Clamp( yi + DIRECT1[dir][1] , 0 , map.GetHeightNum() - 1 );
			int tx = Clamp( xi + DIRECT1[dir][0] , 0 , map.GetWidthNum() - 1 );
			usePos = map.mapchips_[ty][tx].GetUsePos();

			if( queueType == 0 )
			{
				ty = Clamp( yi , 0 , map.GetHeightNum() - 1 );
				tx = Clamp( xi , 0 , map.GetWidthNum() - 1 );
				usePos = map.mapchips_[ty][tx].GetUsePos();
			}

			// Indices past the end of the offset row reuse its last offset.
			int[] offset = queueOffset[ClampMax( index , queueOffset.Length - 1 )];

			int offX, offY;
			// The offset is rotated in quarter turns by dir: (a, b) for 0, (−b, a) for 1, (−a, −b)
			// for 2 and (b, −a) otherwise.
			if( dir == 0 )
			{
				offX = offset[0];
				offY = offset[1];
			}
			else if( dir == 1 )
			{
				offX = -offset[1];
				offY = offset[0];
			}
			else if( dir == 2 )
			{
				offX = -offset[0];
				offY = -offset[1];
			}
			else
			{
				offX = offset[1];
				offY = -offset[0];
			}

			// The rotated grid offset is projected to screen steps: x moves by 4·(offX − offY) and
			// y by 2·(offX + offY). Example: offset (1, 0) with dir 1 becomes (0, 1), giving x − 4
			// and y + 2. The shared getOrderPosition_tmp buffer is returned with 0 as its third
			// value.
			int tmpX = usePos[0] + offX * 2 * 2 - offY * 2 * 2;
			int tmpY = usePos[1] + offX * 2 + offY * 2;

			getOrderPosition_tmp[0] = tmpX;
			getOrderPosition_tmp[1] = tmpY;
			getOrderPosition_tmp[2] = 0;
			return getOrderPosition_tmp;
		}

		public byte[] BooleanToByteArray( bool[] bools )
		{
			ByteArrayOutputStream output = new ByteArrayOutputStream();
			// Layout: an int count, then one byte per flag, 1 for true and 0 for false.
			StreamUtil.WriteInt( output , bools.Length );
			for( int i = 0 ; i < bools.Length ; i++ )
			{
				StreamUtil.WriteByte( output , (sbyte) ( bools[i] ? 1 : 0 ) );
			}
			byte[] sbytes = output.ToByteArray();
			output.Close();

			return sbytes;
		}

		public bool[] SbyteArrayToBoolean( byte[] src )
		{
			return SbyteArrayToBoolean( src , -1 );
		}

		public bool[] SbyteArrayToBoolean( byte[] src , int size )
		{
			ByteArrayInputStream input = new ByteArrayInputStream( src );
			int srcSize = StreamUtil.ReadInt( input );
			// A size of -1 takes the stored count. Any other size fixes the result length, copying
			// at most the stored count and leaving the rest false. Only a stored byte equal to 1
			// reads as true.
			if( size == -1 )
			{
				size = srcSize;
			}

			bool[] bools = new bool[size];
			for( int i = 0 ; i < srcSize && i < bools.Length ; i++ )
			{
				bools[i] = StreamUtil.ReadByte( input ) == 1 ? true : false;
			}
			input.Close();

			return bools;
		}

		public byte[] IntToByteArray( int[] ints )
		{
			ByteArrayOutputStream output = new ByteArrayOutputStream();
			// Layout: an int count, then each value as an int.
			StreamUtil.WriteInt( output , ints.Length );
			for( int i = 0 ; i < ints.Length ; i++ )
			{
				StreamUtil.WriteInt( output , ints[i] );
			}
			byte[] sbytes = output.ToByteArray();
			output.Close();

			return sbytes;
		}
		public int[] SbyteArrayToInt( byte[] src )
		{
			return SbyteArrayToInt( src , -1 );
		}

		public int[] SbyteArrayToInt( byte[] src , int size )
		{
			ByteArrayInputStream input = new ByteArrayInputStream( src );
			int srcSize = StreamUtil.ReadInt( input );
			// Same sizing rule as SbyteArrayToBoolean: extra slots stay 0 and surplus stored
			// values are not read.
			if( size == -1 )
			{
				size = srcSize;
			}

			int[] ints = new int[size];
			for( int i = 0 ; i < srcSize && i < ints.Length ; i++ )
			{
				ints[i] = StreamUtil.ReadInt( input );
			}
			input.Close();

			return ints;
		}
		#endregion

		public bool UpdateFindItems( int timing )
		{
			// Uses the defaults of flagging found items as new and respecting item levels.
			return UpdateFindItems( timing , true , false );
		}

		/**
		* アイテムのレベルに達したアイテムを発見済みにします.
		*
		* @param	timing	呼び出し時（-1：ニューゲーム）
		* @param	message	新着として知らせるか
		* @param	all		レベルに関係なく全て
		* @return	発見したアイテムがあったか
		*/
		public bool UpdateFindItems( int timing , bool message , bool all )
		{
			bool find = false;
			for( int i = 0 ; i < itemData_.Length ; i++ )
			{
				// Null slots and items already found are skipped. Others are marked found when
				// their level_ does not exceed save_.ints[SAVEI_ITEM_LEVEL], or in every case when
				// all is true. timing is not read here. Returns true if any item changed.
				if( itemData_[i] == null || itemData_[i].state_ == ItemData.STATE_FINDED )
				{
					continue;
				}
				if( !all && itemData_[i].level_ > save_.ints[SAVEI_ITEM_LEVEL] )
				{
					continue;
				}
				SetFindItem( i , message );
				find = true;
			}
			return find;
		}

		public void SetFindItem( int index , bool message )
		{
			// itemData_[index] must be non-null. new_ follows message, so false marks the item
			// found without flagging it as new.
			itemData_[index].ChangeState( ItemData.STATE_FINDED );
			itemData_[index].new_ = message;
		}
	}
}
