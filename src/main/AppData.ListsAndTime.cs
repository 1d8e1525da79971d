/*
 * Part of AppData that groups drawing helpers, filtered list queries, and time and score utilities
 * over the game's loaded data and save state. The window-drawing methods paint framed boxes, write
 * each box's x, y, w and h into the next slot of the shared _srect rotating buffer, and return
 * that slot. The list getters scan arrays such as sozaiData_, syouhinData_, equipData_,
 * companyData_, humans_ and the town map's buildings, and return new Vector instances. Some
 * getters also reorder their results. The calendar getters all convert GetTimeMillis(), which is
 * the device clock shifted by a saved offset, through a fresh calendar set to GetTimeZone(). The
 * remaining methods read or update flags and counters in save_ and sysSave_.
 */
using UnityEngine;

using analytics;
using data;
using game;
using java.io;
using java.lang;
using java.util;
using kairo.common;
using kairo.common.cfg;
using kairo.unity.ui;
using kairo.unity.util;
using system.billing;
using main;
using surface;
using system;

using Graphics = kairo.unity.ui.Graphics;

namespace main
{
	public partial class AppData : SaveRecorder
	{
		/**
		 * 二重枠を描画します。
		 */
		public int[] DrawWindow03( Graphics g, float x, float y, float w, float h, int edge_color1, int edge_color2, int edge_color3, int color_back )
		{
			// On capable devices the outer box is blended at roughly half strength, and the render
			// mode is reset before three opaque boxes are drawn, each one pixel narrower than the
			// last; weak devices get a single FillRect2 call instead.
			if( ! IsWeakDrawDevice() ){
				g.SetRenderMode( Graphics.RM_BLEND, 128, 127 );
				DrawBox( g, x, y, w, h, edge_color1 );
				g.SetRenderMode( Graphics.RM_NORMAL, 255, 0 );
				DrawBox( g, x+1, y+1, w-2, h-2, edge_color2 );
				DrawBox( g, x+1, y+1, w-3, h-3, edge_color3 );
				DrawBox( g, x+1, y+1, w-4, h-4, color_back );
			}else{
				FillRect2( g, x, y, w, h, edge_color1, color_back );

			}

			// The returned array is the _srect slot just written, and _srectIndex then advances
			// modulo _srect.Length, so a caller holding the result sees it overwritten after
			// _srect.Length more window draws.
			_srect[_srectIndex][0] = (int)x;
			_srect[_srectIndex][1] = (int)y;
			_srect[_srectIndex][2] = (int)w;
			_srect[_srectIndex][3] = (int)h;
			int[] list = _srect[_srectIndex];
			_srectIndex = (_srectIndex+1) % _srect.Length;
			return	list;
		}

		/**
		 * 二重枠を描画します。
		 */
		public int[] DrawWindow04( Graphics g, float x, float y, float w, float h, int edge_color1, int edge_color2, int color_back, int alpha )
		{
			// Only the background fill is blended, using weights alpha and 255-alpha; at alpha 255
			// the render mode is left as the caller set it.
			if( alpha != 255 ){
				g.SetRenderMode( Graphics.RM_BLEND, alpha, 255 - alpha );
			}

			g.SetColor( color_back );
			g.FillRect( x+1, y+1, w-2, h-2 );

			// Normal mode is restored before the edges, so both edge rings are drawn opaque.
			if( alpha != 255 ){
				g.SetRenderMode( Graphics.RM_NORMAL, 255, 0 );
			}
			// The outer ring skips the four corner pixels and adds a pixel one step inward at each
			// corner to round them; for example, with x=0 and w=10 the top line covers x 1..8, and
			// the corner dots sit at (1,1) and (8,1).
			g.SetColor( edge_color1 );
			g.FillRect( x+1, y, w-2, 1 );
			g.FillRect( x+1, y+h-1, w-2, 1 );
			g.FillRect( x, y+1, 1, h-2 );
			g.FillRect( x+w-1, y+1, 1, h-2 );
			g.FillRect( x+1,     y+1, 1, 1 );
			g.FillRect( x+1,     y+h-2, 1, 1 );
			g.FillRect( x+w-2, y+1, 1, 1 );
			g.FillRect( x+w-2, y+h-2, 1, 1 );

			// The second ring sits one pixel inside the first with the same rounding; with x=0 and
			// w=10 its top line covers x 2..7, and its corner dots sit at (2,2) and (7,2).
			g.SetColor( edge_color2 );
			g.FillRect( x+2,   y+1,     w-3-1, 1 );
			g.FillRect( x+2,   y+h-2,   w-3-1, 1 );
			g.FillRect( x+1,   y+2,     1,     h-3-1 );
			g.FillRect( x+w-2, y+2,     1,     h-3-1 );
			g.FillRect( x+2,   y+2,     1,     1 );
			g.FillRect( x+2,   y+h-3,   1,     1 );
			g.FillRect( x+w-3, y+2,     1,     1 );
			g.FillRect( x+w-3, y+h-3,   1,     1 );

			_srect[_srectIndex][0] = (int)x;
			_srect[_srectIndex][1] = (int)y;
			_srect[_srectIndex][2] = (int)w;
			_srect[_srectIndex][3] = (int)h;
			int[] list = _srect[_srectIndex];
			_srectIndex = (_srectIndex+1) % _srect.Length;
			return	list;
		}

		/**
		 * 二重枠を描画します。
		 */
		public int[] DrawWindow04a( Graphics g, float x, float y, float w, float h, int edge_color1, int edge_color2, int color_back_top, int color_back_bottom, int alpha )
		{
			if( alpha != 255 ){
				g.SetRenderMode( Graphics.RM_BLEND, alpha, 255 - alpha );
			}

			// Same frame as DrawWindow04, but the inside is a vertical gradient from
			// color_back_top to color_back_bottom under the same alpha rule.
			DrawGradation( g, x+1, y+1, w-2, h-2, color_back_top, color_back_bottom );

			if( alpha != 255 ){
				g.SetRenderMode( Graphics.RM_NORMAL, 255, 0 );
			}
			g.SetColor( edge_color1 );
			g.FillRect( x+1, y, w-2, 1 );
			g.FillRect( x+1, y+h-1, w-2, 1 );
			g.FillRect( x, y+1, 1, h-2 );
			g.FillRect( x+w-1, y+1, 1, h-2 );
			g.FillRect( x+1,     y+1, 1, 1 );
			g.FillRect( x+1,     y+h-2, 1, 1 );
			g.FillRect( x+w-2, y+1, 1, 1 );
			g.FillRect( x+w-2, y+h-2, 1, 1 );

			g.SetColor( edge_color2 );
			g.FillRect( x+2,   y+1, w-3, 1 );
			g.FillRect( x+2,   y+h-2, w-3, 1 );
			g.FillRect( x+1,   y+2, 1, h-3 );
			g.FillRect( x+w-2, y+2, 1, h-3 );
			g.FillRect( x+2,   y+2, 1, 1 );
			g.FillRect( x+2,   y+h-3, 1, 1 );
			g.FillRect( x+w-3, y+2, 1, 1 );
			g.FillRect( x+w-3, y+h-3, 1, 1 );

			_srect[_srectIndex][0] = (int)x;
			_srect[_srectIndex][1] = (int)y;
			_srect[_srectIndex][2] = (int)w;
			_srect[_srectIndex][3] = (int)h;
			int[] list = _srect[_srectIndex];
			_srectIndex = (_srectIndex+1) % _srect.Length;
			return	list;
		}

		/**
		 * 二重枠を描画します。
		 */
		public int[] DrawWindow04b( Graphics g, float x, float y, float w, float h, int edge_color1, int color_back_top, int color_back_bottom, int alpha )
		{
			if( alpha != 255 ){
				g.SetRenderMode( Graphics.RM_BLEND, alpha, 255 - alpha );
			}
			// Weak devices replace the gradient with a flat fill in color_back_bottom; only one
			// edge ring is drawn here.
			if(!IsWeakDrawDevice())
			{
				DrawGradation( g, x+1, y+1, w-2, h-2, color_back_top, color_back_bottom );
			}
			else
			{
				g.SetColor(color_back_bottom);
				g.FillRect(x+1, y+1, w-2, h-2);
			}
			if( alpha != 255 ){
				g.SetRenderMode( Graphics.RM_NORMAL, 255, 0 );
			}

			g.SetColor( edge_color1 );
			g.FillRect( x+1, y, w-2, 1 );
			g.FillRect( x+1, y+h-1, w-2, 1 );
			g.FillRect( x, y+1, 1, h-2 );
			g.FillRect( x+w-1, y+1, 1, h-2 );
			g.FillRect( x+1,     y+1, 1, 1 );
			g.FillRect( x+1,     y+h-2, 1, 1 );
			g.FillRect( x+w-2, y+1, 1, 1 );
			g.FillRect( x+w-2, y+h-2, 1, 1 );

			_srect[_srectIndex][0] = (int)x;
			_srect[_srectIndex][1] = (int)y;
			_srect[_srectIndex][2] = (int)w;
			_srect[_srectIndex][3] = (int)h;
			int[] list = _srect[_srectIndex];
			_srectIndex = (_srectIndex+1) % _srect.Length;
			return	list;
		}

		/**
		 * ウィンドウを描画します。
		 */
		public int[] DrawWindow05( Graphics g, float x, float y, float w, float h, int edge_color1, int edge_color2, int edge_color3, int edge_color4, int top_color, int bottom_color )
		{
			// Four nested outlines are drawn before the fill, each offset inward; on weak devices
			// the gradient becomes a flat bottom_color fill.
			DrawRect( g, x, y, w-1, h-1, edge_color1 );
			DrawRect( g, x+1, y+1, w-3, h-3, edge_color2 );
			DrawRect( g, x+1, y+1, w-4, h-4, edge_color3 );
			DrawRect( g, x+2, y+2, w-5, h-5, edge_color4 );
			if(!IsWeakDrawDevice()){
				DrawGradation( g, x+2, y+2, w-5, h-5, top_color, bottom_color, 0 );
			}else{
				g.SetColor(bottom_color);
				g.FillRect(x+2, y+2, w-5, h-5);
			}

			_srect[_srectIndex][0] = (int)x;
			_srect[_srectIndex][1] = (int)y;
			_srect[_srectIndex][2] = (int)w;
			_srect[_srectIndex][3] = (int)h;
			int[] list = _srect[_srectIndex];
			_srectIndex = (_srectIndex+1) % _srect.Length;
			return	list;
		}

		/**
		 * 素材リストを取得します。
		 */
		public Vector<SozaiData> GetSozaiList()
		{
			// Keeps only non-null entries whose type_ is 4, in array order.
			Vector<SozaiData> sozaiList = new Vector<SozaiData>();
			for(int i=0;i<sozaiData_.Length;i++){
				if(sozaiData_[i] == null){
					continue;
				}
				if(sozaiData_[i].type_ != 4){
					continue;
				}
				sozaiList.AddElement( sozaiData_[i] );
			}
			return	sozaiList;
		}

		/**
		 * 素材リストを取得します。
		 */
		public Vector<SozaiData> GetSozaiList( int hatake_type )
		{
			Vector<SozaiData> sozaiList = new Vector<SozaiData>();
			for(int i=0;i<sozaiData_.Length;i++){
				if(sozaiData_[i] == null){
					continue;
				}
				if(sozaiData_[i].type_ != 4){
					continue;
				}
				// Narrows the list further to entries whose hatakeType_ equals the argument.
				if(sozaiData_[i].hatakeType_ != hatake_type){
					continue;
				}
				sozaiList.AddElement( sozaiData_[i] );
			}
			return	sozaiList;
		}

		/**
		 * 素材リストを取得します。
		 */
		public Vector<SozaiData> GetSozaiList( ChipModel model )
		{
			Vector<SozaiData> sozaiList = new Vector<SozaiData>();
			for(int i=0;i<sozaiData_.Length;i++){
				if(sozaiData_[i] == null){
					continue;
				}
				if(sozaiData_[i].type_ != 4){
					continue;
				}
				// Uses the model's hatakeType_ and also requires state_ 1, so this list is a
				// subset of GetSozaiList(model.hatakeType_).
				if(sozaiData_[i].hatakeType_ != model.hatakeType_){
					continue;
				}
				if(sozaiData_[i].state_ != 1){
					continue;
				}
				sozaiList.AddElement( sozaiData_[i] );
			}
			return	sozaiList;
		}

		/**
		 * 素材リストを取得します。
		 */
		public Vector<SyouhinData> GetSyouhinList()
		{
			// Only products with state_ 1 are listed; every index in a product's sozai_ must point
			// to a non-null sozaiData_ entry, because GetStock is called on it.
			Vector<SyouhinData> syouhinList = new Vector<SyouhinData>();
			for(int i=0;i<syouhinData_.Length;i++){
				if(syouhinData_[i] == null){
					continue;
				}
				if(syouhinData_[i].state_ != 1){
					continue;
				}
				bool sozaiActive = true;
				for(int j=0;j<syouhinData_[i].sozai_.Length;j++){
					SozaiData sozaiData = sozaiData_[syouhinData_[i].sozai_[j]];
					if(sozaiData.GetStock() <= 0){
						sozaiActive = false;
						break;
					}
				}
				// A product whose materials all have stock is inserted before the first listed
				// product that has an out-of-stock material, so stocked products come first in
				// array order. Example: A(out), B(in), C(out), D(in) builds [A], then [B,A], then
				// [B,A,C], then [B,D,A,C].
				if(sozaiActive){
					bool add = false;
					for(int j=0;j<syouhinList.Size();j++){
						SyouhinData syouhinD = (SyouhinData)syouhinList.ElementAt(j);
						for(int k=0;k<syouhinD.sozai_.Length;k++){
							SozaiData sozaiData = sozaiData_[syouhinD.sozai_[k]];
							if(sozaiData.GetStock() <= 0){
								syouhinList.InsertElementAt( syouhinData_[i], j );
								add = true;
								break;
							}
						}
						if(add){
							break;
						}
					}
					if(!add){
						syouhinList.AddElement( syouhinData_[i] );
					}
				}else{
					syouhinList.AddElement( syouhinData_[i] );
				}
			}
			return	syouhinList;
		}

	    /**
		 * 建物を解体するのに必要なお金を計算する
		 * @return
		 */
		public int GetTotalBuildingCost()
		{
			int result = 0;

			// Adds up GetPrice of each building that sits on a lot and passes the 0x400 model
			// check, plus each non-null child; children are counted only when their parent was
			// counted.
			Map town = scene_.GetTownMap();
			for( int j=0; j<town.buildings_.Size(); ++j )
			{
				Building building = town.buildings_.ElementAt(j);

				// 浮いてる奴は除外
				if ( !town.CheckLot( building.xi_, building.yi_ ) )
				{
				    continue;
				}

				ChipModel model = building.GetModel();

				// 神殿(建物)は除外
				if ( !model.Check( 0x400 ) )
				{
				    continue;
				}

				result += model.GetPrice();

				if( building.children_ == null )
				{
					continue;
				}

				for( int k=0; k<building.children_.Length; ++k )
			    {
				    if ( building.children_[k] == null )
				    {
						continue;
				    }

				    result += building.children_[k].GetModel().GetPrice();
			    }
			}

			return result;
		}

		/**
		 * 発見した商品数を取得します。
		 */
		public int GetSyouhinFindNum()
		{
			// Counts non-null products with state_ 1, the same condition GetSyouhinList uses for
			// inclusion.
			int num = 0;
			for(int i=0;i<syouhinData_.Length;i++){
				if(syouhinData_[i] == null){
					continue;
				}
				if(syouhinData_[i].state_ != 1){
					continue;
				}
				num++;
			}
			return	num;
		}

		/**
		 * お客様リストを取得します。
		 */
		public Vector<Human> GetCustomerList()
		{
			// Returns humans with type_ 1 for whom BitUtil.Check(flag_, 8) is false, in humans_
			// order.
			Vector<Human> list = new Vector<Human>();
			for( int i=0; i<humans_.Size(); ++i )
			{
				Human human = humans_.ElementAt(i);
				if(human.type_ != 1){
					continue;
				}
				if(BitUtil.Check(human.flag_, 8) ){
					continue;
				}
				list.AddElement(human);
			}
			return	list;
		}

		/**
		 * 幼馴染リストを取得します。
		 */
		public Vector<Human> GetVisitFriendList()
		{
			// Passing -1 turns off the syumi filter.
			return	GetVisitFriendList( -1 );
		}

		/**
		 * 幼馴染リストを取得します。
		 */
		public Vector<Human> GetVisitFriendList( int syumi )
		{
			// Requires a non-null friend_ and a false BitUtil.Check(flag_, 8); when syumi is not
			// -1 it also requires an exact syumi_ match.
			Vector<Human> list = new Vector<Human>();
			for( int i=0; i<humans_.Size(); ++i )
			{
				Human human = humans_.ElementAt(i);
				if(human.friend_ == null){
					continue;
				}
				if(BitUtil.Check(human.flag_, 8) ){
					continue;
				}
				if(syumi != -1 && human.syumi_ != syumi){
					continue;
				}
				list.AddElement(human);
			}
			return	list;
		}

		/**
		 * 幼馴染リストを取得します。
		 */
		public Vector<Human> GetVisitFriendCustomerList( int syumi )
		{
			// Same filter as GetVisitFriendList(syumi), further limited to type_ 1.
			Vector<Human> list = new Vector<Human>();
			for( int i=0; i<humans_.Size(); ++i )
			{
				Human human = humans_.ElementAt(i);
				if(human.friend_ == null){
					continue;
				}
				if(human.type_ != 1){
					continue;
				}
				if(BitUtil.Check(human.flag_, 8) ){
					continue;
				}
				if(syumi != -1 && human.syumi_ != syumi){
					continue;
				}
				list.AddElement(human);
			}
			return	list;
		}

		/**
		 * 幼馴染リストを取得します。
		 */
		public Vector<Human> GetVisitFriendResidentList( int syumi )
		{
			// Same filter as GetVisitFriendList(syumi), further limited to type_ 0.
			Vector<Human> list = new Vector<Human>();
			for( int i=0; i<humans_.Size(); ++i )
			{
				Human human = humans_.ElementAt(i);
				if(human.friend_ == null){
					continue;
				}
				if(human.type_ != 0){
					continue;
				}
				if(BitUtil.Check(human.flag_, 8) ){
					continue;
				}
				if(syumi != -1 && human.syumi_ != syumi){
					continue;
				}
				list.AddElement(human);
			}
			return	list;
		}

		public KichiEquipData GetGattaiWazaData()
		{
			return	kichiEquips_[3];
		}

		public void DrawSpeedGauge( Graphics g, int x, int y, int val )
		{
			// val is a 1-based count of lit segments: val=3 lights segments 0..2 green and leaves
			// 3..4 dark. A val of 0 or less lights none, and 5 or more lights all five 4x5 blocks,
			// which are spaced 5 pixels apart.
			val--;
            const int GAUGE_W	= 4;
            const int GAUGE_H	= 5;
			for(int i=0;i<5;i++){
				int color = Graphics.GetColorOfRGB( 0x35, 0x34, 0x32 );
				if( i <= val ){
					color = Graphics.GetColorOfRGB( 0x13, 0xd3, 0x4b );
				}
				g.SetColor( color );
				g.FillRect( x + (GAUGE_W + 1) * i, y, GAUGE_W, GAUGE_H );
			}
		}

		/**
		 * 変身装備リストを取得します。
		 */
		public Vector<EquipData> GetEquipDataListHenshin()
		{
			// Lists type_ 0 equipment that fails Check(0x02), which is the opposite of the 0x02
			// requirement in GetGatyaEquipData.
			Vector<EquipData> list = new Vector<EquipData>();
			for(int i=0;i<equipData_.Length;i++){
				if(equipData_[i] == null){
					continue;
				}
				if(equipData_[i].type_ != 0){
					continue;
				}
				if(equipData_[i].Check( 0x02 )){
					continue;
				}
				list.AddElement( equipData_[i] );
			}
			return	list;
		}

		/**
		 * ガチャ装備リスト
		 */
		public Vector<EquipData> GetGatyaEquipData( FukubikiData data )
		{
			// An item must pass every filter below to be a candidate, so an empty list means the
			// FukubikiData settings match nothing.
			Vector<EquipData> list = new Vector<EquipData>();
			for(int i=0;i<equipData_.Length;i++){
				// 排他処理
				if(equipData_[i] == null){
					continue;
				}
				// 武器のみチェック
				if(equipData_[i].type_ != 0){
					continue;
				}
				// 生成対象かどうか？
				if(!equipData_[i].Check( 0x02 )){
					continue;
				}
				// レジェンド装備は除外
				if(equipData_[i].Check( 0x100 )){
					continue;
				}
				// コモンか、レアしか選択できない
				if( data.type_ == 0 ){
					if (equipData_[i].rare_ != 0) {
						continue;
					}
				}else if( data.type_ != 0 ){
					if (equipData_[i].rare_ == 0) {
						continue;
					}
				}
				// ♪9以下のアイテムしか生成しない
				if (10 <= equipData_[i].star_) {
					continue;
				}
				// 属性一致
				if( data.element_ != -1 && data.element_ != equipData_[i].element_ ){
					continue;
				}
				// ランク一致
				if( data.rank_ != -1 && data.rank_ > equipData_[i].rank_ ){
					continue;
				}
				// 号外一致
				if (data.Check (0x02) && !equipData_[i].Check(0x04))
				{
					continue;
				}
				// 通常一致
				if (!data.Check (0x02) && equipData_[i].Check(0x04))
				{
					continue;
				}
				// コモン・チェック
				if (data.Check(0x04) && equipData_[i].rare_ != 0) {
					continue;
				}
				list.AddElement( equipData_[i] );
			}
			return	list;
		}
		/**
		 * ガチャチップモデルデータ
		 */
		public Vector<ChipModel> GetGatyaChipModelData( FukubikiData data )
		{
			// Collects every non-null chip model that passes Check(FLAG_EXPL_BUILD_ROAD), in array
			// order.
			Vector<ChipModel> list = new Vector<ChipModel>();
			for(int i=0;i<chipModels_.Length;i++){
				// 排他処理
				if(chipModels_[i] == null){
					continue;
				}
				// ガチャ当選可能チェック
				if(!chipModels_[i].Check(AppData.FLAG_EXPL_BUILD_ROAD)){
					continue;
				}
				list.AddElement( chipModels_[i] );
			}
			return	list;
		}

		/// <summary>
		/// Evaluates a parabola with vertex (p, q); for a=2, x=3, p=1, q=5 the result is 2*4+5 =
		/// 13.
		/// </summary>
		public static float QuadraticFunction( float a, float x, float p, float q ) {
			return	a * ((x - p) * (x - p)) + q;
		}

		/**
		 * 時間を表す文字列を取得
		 * @param second
		 * @return
		 */
		public string GetTimeString( long second )
		{
			// Splits seconds into days, hours of the day, minutes of the hour and seconds; 90061
			// gives day 1, hour 1, minute 1 and sec 1.
			long	day    =   second /  ( 60*60* 24 );
			long	hour   =  (second /  ( 60*60     )) % 24;
			long	minute =  (second %  ( 60*60     )  ) / 60;
			long	sec    =   second %    60          ;

			// The largest nonzero unit picks the template, and smaller units are still shown even
			// when zero. Values are tab-separated to fill the <n> placeholders, with minutes and
			// seconds zero-padded to two digits.
			if( day > 0 ){
				return	Language.LT( "<0>日<1>時間<2>分<3>秒", day + "\t" + hour + "\t" + StringUtil.FormatString(JString.ValueOf(minute), 2, '0') + "\t" + StringUtil.FormatString(JString.ValueOf(sec), 2, '0') );
			}else if( hour > 0 ){
				return	Language.LT( "<0>時間<1>分<2>秒", hour + "\t" + StringUtil.FormatString(JString.ValueOf(minute), 2, '0') + "\t" + StringUtil.FormatString(JString.ValueOf(sec), 2, '0') );
			}else if( minute > 0 ){
				return	Language.LT( "<0>分<1>秒", minute + "\t" + StringUtil.FormatString(JString.ValueOf(sec), 2, '0') );
			}
			return	Language.LT( "", sec );
		}

		/**
		 * 時間を表す文字列を取得
		 * @param second
		 * @return
		 */
		public string GetMinuteString( long second )
		{
			// Same split as GetTimeString, but leftover seconds are dropped rather than rounded.
			long	day    =   second /  ( 60*60* 24 );
			long	hour   =  (second /  ( 60*60     )) % 24;
			long	minute =  (second %  ( 60*60     )  ) / 60;

			if( day > 0 ){
				return	Language.LT( "<0>日<1>時間<2>分", day + "\t" + hour + "\t" + StringUtil.FormatString(JString.ValueOf(minute), 2, '0') );
			}else if( hour > 0 ){
				return	Language.LT( "<0>時間<1>分", hour + "\t" + StringUtil.FormatString(JString.ValueOf(minute), 2, '0') );
			}
			return	Language.LT( "", minute );
		}

		/**
		 * 歩行速度のゲージAを表示します
		 */
		public void DrawWalkSpeedGauge( Graphics g, int x, int y, int value )
		{
			// value is 0-based here, unlike DrawSpeedGauge: value=0 shows one icon as frame 0 and
			// four as frame 2, and a negative value shows none lit.
			for(int j=0;j<5;j++){
				int frame = 2;
				if(j <= value){
					frame = 0;
				}
				resCom_.seb[RESCOM_SEB_ICON_PARA_WALK].DrawFrame( g, x+5*j, y, resCom_.img, frame, -1 );
			}
		}

		/**
		 * 歩行範囲のゲージAを表示します
		 */
		public void DrawWalkRangeGauge( Graphics g, int x, int y, int value )
		{
			for(int j=0;j<5;j++){
				int frame = 2;
				// Identical layout to the speed gauge, but lit icons use frame 1.
				if(j <= value){
					frame = 1;
				}
				resCom_.seb[RESCOM_SEB_ICON_PARA_WALK].DrawFrame( g, x+5*j, y, resCom_.img, frame, -1 );
			}
		}

		/**
		 * 装備IDから装備データを参照する
		 * @param id
		 * @return
		 */
		public Equip GetEquip( int id )
		{
			// Linear search returning the first equip whose id_ matches, or null when none does.
			for( int i=0; i<equips_.Size(); ++i ){
				Equip equip = equips_.ElementAt(i);
				if( equip.id_ == id ){
					return	equip;
				}
			}
			return	null;
		}

		public static int GetYear()
		{
			// Each parameterless calendar getter reads the offset game clock from GetTimeMillis().
			return	GetYear( GetTimeMillis() );
		}
		
		public static int GetYear( long time )
		{
			// A fresh calendar is built on every call, so these getters share no calendar state.
			JCalendar	now = JCalendar.GetInstance();
			now.SetTimeZone( GetTimeZone() );
			JDate d = new JDate();
			d.SetTime( time );
			now.SetTime( d );
			return	now.Get( JCalendar.YEAR );
		}

		public static int GetMonth()
		{
			return	GetMonth( GetTimeMillis() );
		}
		
		public static int GetMonth( long time )
		{
			JCalendar	now = JCalendar.GetInstance();
			now.SetTimeZone( GetTimeZone() );
			JDate d = new JDate();
			d.SetTime( time );
			now.SetTime( d );
			// The calendar's MONTH field is 0-based, so 1 is added to return 1..12.
			return	now.Get( JCalendar.MONTH ) + 1;
		}
		
		public static int GetDate()
		{
			return	GetDate( GetTimeMillis() );
		}
		
		public static int GetDate( long time )
		{
			JCalendar	now = JCalendar.GetInstance();
			now.SetTimeZone( GetTimeZone() );
			JDate d = new JDate();
			d.SetTime( time );
			now.SetTime( d );
			return	now.Get( JCalendar.DAY_OF_MONTH );
		}
		
		public static int GetHour()
		{
			return	GetHour( GetTimeMillis() );
		}
		
		public static int GetHour( long time )
		{
			JCalendar	now = JCalendar.GetInstance();
			now.SetTimeZone( GetTimeZone() );
			JDate d = new JDate();
			d.SetTime( time );
			now.SetTime( d );
			return	now.Get( JCalendar.HOUR_OF_DAY );
		}
		
		public static int GetMinute()
		{
			return	GetMinute( GetTimeMillis() );
		}
		
		public static int GetMinute( long time )
		{
			JCalendar	now = JCalendar.GetInstance();
			now.SetTimeZone( GetTimeZone() );
			JDate d = new JDate();
			d.SetTime( time );
			now.SetTime( d );
			return	now.Get( JCalendar.MINUTE );
		}
		
		public static int GetSecond()
		{
			return	GetSecond( GetTimeMillis() );
		}
		
		public static int GetSecond( long time )
		{
			JCalendar	now = JCalendar.GetInstance();
			now.SetTimeZone( GetTimeZone() );
			JDate d = new JDate();
			d.SetTime( time );
			now.SetTime( d );
			return	now.Get( JCalendar.SECOND );
		}
		
		public static int GetDayOfWeek()
		{
			return	GetDayOfWeek( GetTimeMillis() );
		}
		
		public static int GetDayOfWeek( long time )
		{
			JCalendar	now = JCalendar.GetInstance();
			now.SetTimeZone( GetTimeZone() );
			JDate d = new JDate();
			d.SetTime( time );
			now.SetTime( d );
			return	now.Get( JCalendar.DAY_OF_WEEK );
		}
		
		public static int GetDayOfMonth()
		{
			return	GetDayOfMonth( GetTimeMillis() );
		}
		
		public static int GetDayOfMonth( long time )
		{
			// Reads DAY_OF_MONTH exactly as GetDate(time) does, so the two give the same result.
			JCalendar	now = JCalendar.GetInstance();
			now.SetTimeZone( GetTimeZone() );
			JDate d = new JDate();
			d.SetTime( time );
			now.SetTime( d );
			return	now.Get( JCalendar.DAY_OF_MONTH );
		}
		
		public static long GetTimeMillis()
		{
			return	GetTimeMillis( true );
		}
		
		public static long GetTimeMillis( bool offset )
		{
			// When a save is loaded and offset is true, save_.lngs[3] is added to the clock's
			// millisecond value, shifting every time-based getter that uses the default.
			AppData data = AppData.GetInstance();
			long time = ClockTime.GetTime();
			if( data.save_ != null && offset ){
				time += data.save_.lngs[3];
			}
			return	time;
		}

		public static JTimeZone GetTimeZone()
		{
			AppData data = AppData.GetInstance();
			// The first call that finds sysSave_.strs[5] empty records the default zone's ID
			// there; the zone returned is JTimeZone.GetDefault() in both branches.
			if( data.sysSave_.strs[5] == null || data.sysSave_.strs[5].Length <= 0 ){
				JTimeZone zone = JTimeZone.GetDefault();
				data.sysSave_.strs[5] = zone.GetID();
				if( Config.DEBUG ){
					Log.Info( "---- time zone=" + data.sysSave_.strs[5] + " -----", null );
				}
				return	zone;
			}
			JTimeZone zone2 = JTimeZone.GetDefault();
			return	zone2;
		}

		public static int[] GetTimeElements(long time)
		{
			// Negative input is clamped to 0. The result is ordered as milliseconds, seconds,
			// minutes, hours and whole days; for example, 90061000 gives [0,1,1,1,1].
			if(time < 0){
				time = 0;
			}
			// The result is the shared getTimeElements_result array, so the next call overwrites
			// values a caller still holds.
			int[] result = getTimeElements_result;
			result[0] = (int)(time % 1000);
			time /= 1000;
			result[1] = (int)(time % 60);
			time /= 60;
			result[2] = (int)(time % 60);
			time /= 60;
			result[3] = (int)(time % 24);
			time /= 24;
			result[4] = (int)(time);
			return result;
		}

		public static void SendAnalytics(string directory, string name)
		{
			try {
				// Builds a path such as "en/shop/buy" from the language, directory and name, with
				// "debug/" in front in debug builds; any exception is swallowed so tracking never
				// interrupts the caller.
				string path = (Language.English()?"en":"ja") + "/" + directory + "/" + name;
				if(Config.DEBUG){
					path = "debug/" + path;
				}
				AnalyticsTracker.TrackPageView(true, path);
			} catch (System.Exception ex) {
			}
		}

		public Vector<Building> GetBuildingList()
		{
			// Uses the same lot check as GetTotalBuildingCost, skips buildings with a null model,
			// and lists each kept building immediately followed by its non-null children.
			Vector<Building> list = new Vector<Building>();

			Map town = scene_.GetTownMap();
			for( int j=0; j<town.buildings_.Size(); ++j )
			{
				Building building = town.buildings_.ElementAt(j);
				if(building.GetModel() == null){
					continue;
				}

				// 神殿(建物)は除外
				if ( !building.GetModel().Check( AppData.FLAG_MENU_KICHI_OTASUKE_NEW_OFF ) )
				{
				    continue;
				}
				// 浮いてる奴は除外
				if ( !town.CheckLot( building.xi_, building.yi_ ) )
				{
				    continue;
				}

				list.AddElement(building);

				for( int k=0; building.children_ != null && k<building.children_.Length; ++k )
			    {
				    Building child = building.children_[k];
				    if ( child == null )
				    {
						continue;
				    }

				    list.AddElement(child);
			    }
			}

			return	list;
		}

		/**
		 * 各種広告を表示しないかどうか
		 */
		public bool IsAdmobOff(){
			// An active subscription turns ads off before sysSave_ is consulted; without system
			// save data the answer is false, and otherwise it is true whenever sysSave_.ints[14]
			// is nonzero.
			if( IsSubscriptionBonus() ){
				return	true;
			}
			if( sysSave_ == null ){
				return	false;
			}
			return	sysSave_.ints[14] != 0;
		}

		/**
		 * Staminaを消耗しないかどうか
		 */
		public bool IsStaminaOff(){
			// Returns false until sysSave_ exists, then true whenever sysSave_.ints[15] is
			// nonzero.
			if( sysSave_ == null ){
				return	false;
			}
			return	sysSave_.ints[15] != 0;
		}

		/**
		 * リストを取得します。
		 */
		public Vector<CompanyData> GetKigyouList() 
		{
			// Index 0 is always listed when non-null, whatever its state_; other entries need
			// state_ 2.
			Vector<CompanyData> syouhinList = new Vector<CompanyData>();
			for(int i=0;i<companyData_.Length;i++){
				if(companyData_[i] == null){
					continue;
				}
				if( i != 0 && companyData_[i].state_ != 2){
					continue;
				}
				// Insertion sort by ascending sort_. The strict < keeps array order for equal
				// keys, so sort_ values 5, 3, 5 come out as 3, 5 (first), 5 (second).
				bool add = false;
				for(int j=0;j<syouhinList.Size();j++){
					CompanyData syouhinD = (CompanyData)syouhinList.ElementAt(j);
					if(companyData_[i].sort_ < syouhinD.sort_){
						syouhinList.InsertElementAt( companyData_[i], j );
						add = true;
						break;
					}
				}
				if(!add){
					syouhinList.AddElement( companyData_[i] );
				}
			}
			return	syouhinList;
		}
		/**
		 * リストを取得します。
		 */
		public Vector<CompanyData> GetKogaisyaList() 
		{
			Vector<CompanyData> syouhinList = new Vector<CompanyData>();
			for(int i=0;i<companyData_.Length;i++){
				if(companyData_[i] == null){
					continue;
				}
				// Same as GetKigyouList except that index 0 is always left out.
				if(i == 0){
					continue;
				}
				if(companyData_[i].state_ != 2){
					continue;
				}
				bool add = false;
				for(int j=0;j<syouhinList.Size();j++){
					CompanyData syouhinD = (CompanyData)syouhinList.ElementAt(j);
					if(companyData_[i].sort_ < syouhinD.sort_){
						syouhinList.InsertElementAt( companyData_[i], j );
						add = true;
						break;
					}
				}
				if(!add){
					syouhinList.AddElement( companyData_[i] );
				}
			}
			return	syouhinList;
		}

		/**
		 * 装備数の上限値を取得します。
		 */
		public int GetEquipLimitNum()
		{
			return	save_.ints[41];
		}

		/**
		 * 装備数の上限値を追加します。
		 */
		public void AddEquipLimitNum( int add )
		{
			// The sum is passed through ClampMax with int.MaxValue as the bound before being
			// stored back into save_.ints[41].
			save_.ints[41] = ClampMax( save_.ints[41] + add, int.MaxValue );
		}

		/**
		 * サブスクリプションの支援を受け取っているかどうか
		 * @return	true 購入済みのサブスクリプションが有効。
		 */
		public bool IsSubscriptionBonus(){
			bool result = false;
			KairoService service = KairoService.GetInstance();
			MyBilling myBilling = MyBilling.GetInstance();
			// Billing item 1 is queried only after KairoService has initialised; before that the
			// method returns false.
			if(service.IsInit()){
				result = myBilling.GetItem(1).CheckProvision(false);
			}
			return	result;
		}

		/**
		 * 装備数を取得します。
		 */
		public int GetEquipNum()
		{
			int num = 0;
			// Equips whose equipData_ passes Check(0x04) are not counted, so this can be less than
			// equips_.Size().
			for (int i=0; i<equips_.Size(); ++i )
			{
				Equip equip = equips_.ElementAt(i);
				if( equip.equipData_.Check( 0x04 ) ){
					continue;
				}
				num++;
			}
			return	num;
		}

		/**
		 * 指定されたパッケージ名に該当するアプリがインストールされているかどうか
		 * @param	package_name	パッケージ名。
		 */
		public static bool CheckInstallAppli( string package_name)
		{
			// The lookup runs through RunOnUiThread and its result is cast to bool. On Android,
			// getApplicationInfo throws when the package is not installed, so reaching the return
			// means the package was found, and the catch turns the exception into false.
			return	(bool)IApplication.GetCurrentApp().RunOnUiThread( new IApplication.UIMethod( delegate(){
				try{
					AndroidJavaClass unityPlayer =
						new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject currentActivity =
						unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
					
					AndroidJavaObject packageManager =
						currentActivity.Call<AndroidJavaObject>("getPackageManager");
					
					AndroidJavaObject applicationInfo =
						packageManager
							.Call<AndroidJavaObject>(
							"getApplicationInfo", package_name, 0);
					return true;
				}catch(System.Exception e){
					Log.Info( e );
					return false;
				}
			} ), true );
		}

		/**
		 * オートセーブの情報を画面に描画します。
		 */
		public void DrawAutoSaveInfo( Graphics g )
		{
			// The counter drops on every call, so the method must run once per frame; the label
			// shows only while the counter is still positive.
			_effAutoSave--;
			if(_effAutoSave > 0)
			{
				g.SetColor( COLOR_WHITE );
				int y = 2;
				// When the origin is at the top of the screen, the label is pushed below the top
				// bar.
				if( g.GetOriginY() == 0 ){
					y += GetTopBarHeight();
				}
				// -(_effAutoSave / 4) % 2 switches between 0 and -1 every four calls, making the
				// text bob by one pixel.
				y += -(_effAutoSave / 4) % 2;
				DrawStringBold( g, Language.LT("ｵｰﾄｾｰﾌﾞ"), GameView.GetInstance().GetGameWidth()/2, y, COLOR_RED, COLOR_WHITE, 2, false );
			}
        }

		/**
		 * バトルでゲットしたスコアボーナス数を取得します。
		 * @return
		 */
		public int GetScoreBonusCount()
		{
			int num = 0;
			for( int i=0;i<battleBonusLog_.Length;i++){
				Vector		bonues = battleBonusLog_[i];
				num += bonues.Size();
			}
			num++;		// データがシステム的に１がデフォルトだから。
			return	num;
		}

		/**
		 * バトルでゲットしたスコア倍率％ボーナスを取得します。
		 * @return
		 */
		public int GetScoreBonusPercent()
		{
			int num = 0;
			// Each logged entry's values[0] indexes battleBonusData_, and that entry's bonusScore_
			// is added, so every logged index must be valid.
			for( int i=0;i<battleBonusLog_.Length;i++){
				Vector bonus = battleBonusLog_[i];
				for( int j=0;j<bonus.Size();j++){
					int[] values = (int[])bonus.ElementAt(j);
					BattleBonusData data = battleBonusData_[ values[0] ];
					num += data.bonusScore_;
				}
			}
			num += GetClearTimeBonusPercent();
			// The clear-time bonus is added, and the total is clamped at 0 in case negative
			// bonusScore_ values outweigh it.
			if( num < 0 ){ num = 0; }
			return	num;
		}

		/**
		 * クリアタイムによるスコアボーナスを取得します。
		 */
		public int GetClearTimeBonusPercent()
		{
			if( currentStage_ == null ){
				return	0;
			}
			// secondLimit_ * 20 is the budget that save_.lngs[8] is compared against, and the
			// result is the percentage of that budget left over. Example: secondLimit_=60 gives
			// 1200, and lngs[8]=300 gives 900*100/1200 = 75. secondLimit_ must be nonzero, and
			// overruns are clamped to 0.
			int num = (int)((currentStage_.secondLimit_ * 20 - save_.lngs[8]) * 100 / (currentStage_.secondLimit_ * 20));
			if( num < 0 ){ num = 0; }
			return	num;
		}

		/**
		 * ステージ終了時の後始末をします。
		 */
		public void FinishStage()
		{
			// Every non-null shop entry is disabled and every non-null item's enableNum_ is reset
			// to 0.
			for(int i=0;i<stageShopData_.Length;i++){
				if(stageShopData_[i] == null){
					continue;
				}
				stageShopData_[i].enable_ = false;
			}
			for(int i=0;i<itemData_.Length;i++){
				if(itemData_[i] == null){
					continue;
				}
				itemData_[i].enableNum_ = 0;
			}
		}
	}
}
