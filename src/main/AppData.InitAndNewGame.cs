/*
 * Builds and boots the application-wide data singleton. The constructor allocates empty
 * containers; GetInstance creates the single instance on first call and runs Init, which sets up
 * config, the record store, encryption and asset security, the surfaces, the three forms and a
 * square-root table. A new game runs NewGame, which stores the slot in the system save, rebuilds
 * the per-game save through NewData and NewVariable, builds the town scene and places the cursor.
 * NewGameFinish must come after it, because it reads that scene, humans_ and the reset tables.
 * LoadSystem and OnSaveSystem share one length-prefixed encoding of the ticket history inside a
 * binary slot of the system property set, and the file also holds server URL builders and small
 * static helpers.
 */
using System;
using game;
using surface;
using java.io;
using java.util;


using kairo.unity.ui;
using kairo.unity.io;
using kairo.unity.util;
using kairo.common;
using kairo.common.cfg;
using data;
using form;
namespace main{
	//============================================================
	/** 
	 * <p> アプリのデータ </p>
	 **/
	//============================================================
	public partial class AppData:SaveRecorder{
		/// <summary>
		/// Containers start empty rather than null, so effect, popup and battle code can iterate
		/// them before any game is started or loaded; the array sizes are fixed here, and indexing
		/// past them throws.
		/// </summary>
		public AppData():base(true){			
			addrSC_        = new int[ 23                  ];
			playSeTable_   = new int[ 56                  ];
			playSeTime_    = new long[ 56                 ];
			popupMessages_ = new Vector();
			chipModels_    = new ChipModel[0];
			effect_        = new Vector();
			effectStageMap_ = new Vector();
			destructSmokes_ = new Vector();
			buildEffects_   = new Vector<int[]>();
			visibleRange_   = true;
			tmpInt4_ = new int[4];
			battleHumans_    = new Vector<StageHuman>();
			battleResidents_ = new Vector<StageHuman>();
			editResidents_ = new Vector<Human>[0];
			
			
		}
		//------------------------------------------------------------
		/**
		 * <p>シングルトンのインスタンスを取得</p> 
		 */
		//------------------------------------------------------------
		public static AppData GetInstance(){
			// Lazy creation without locking: the first call constructs the object and runs Init,
			// and later calls return the same object without running Init again.
			if(instance_ == null){
				instance_ = new AppData();
				instance_.Init();
			}
			return instance_;
		}
		//------------------------------------------------------------
		/**
		 * <p>初期化</p> 
		 */
		//------------------------------------------------------------
		private void Init(){
			canvas_ = Canvas.GetInstance();
			platform_ = IApplication.GetProperty("microedition.platform");
			// Config.Init runs before any Config flag, such as DEBUG further down, is read.
			Config.Init(IApplication.GetProperty("MIDlet-Jar-URL"));
			try{
				// A store is created only when Setup reports false; any exception is only logged,
				// so startup continues even if the store could not be prepared.
				if(RecordStore.Setup() == false){
					RecordStore.CreateRecordStore();// * レコードストアの作成
				}
			}catch(Exception e){Log.Info(e);}
			RecordStore.SetResourceFiles (RSFILENAMESS[1]);
			Storage.Setup                (2,8,"welmelia/fight"); //1: ovi 2:高速 3:ローカル
 
			
			#region 暗号化キー
			// Words are unpacked little-endian: byte ki takes bits (ki%4)*8 upward of word ki/4,
			// so a word 0x11223344 would yield bytes 0x44, 0x33, 0x22, 0x11, and the byte key is
			// four times the word count.
			int[] key_int = {
				0x00000000
			};
			byte[] encrypton_key = new byte[key_int.Length*4];
			for(int ki=0; ki<encrypton_key.Length; ki++){
				encrypton_key[ki] = (byte)((key_int[ki/4]>>((ki%4)*8))&0xFF);
			}
			Encrypter.SetEncryptionKey(encrypton_key);
			#endregion
			RecordStore.PreferencesToFile();
			// Debug builds pass no asset key, release builds pass a key array; the second argument
			// is true in both.
			if(Config.DEBUG){
				AssetReader.SetSecurity(null,true);
			}else{
				long[] assetSecurityKey = { 0L };
				AssetReader.SetSecurity(assetSecurityKey,true);
			}
			surface.SurfaceManager.Setup();

			//アルファ矩形描画のテスト
			Image image     = null;
			Graphics graphics    = null;
			// Fills a 4x4 RGBA image, then repaints it with render mode 1 at 128; the finally
			// block disposes the graphics before the image whether or not a call throws.
			try{
				image = (Image.CreateImage(4, 4, Image.FORMAT_RGBA));
				graphics = (image.GetGraphics());
				graphics.SetColor((Graphics.GetColorOfRGB(0,0,0)));
				graphics.FillRect(0, 0, 4, 4);
				graphics.SetRenderMode(1,128,128);
				graphics.SetColor((Graphics.GetColorOfRGB(255,255,255)));
				graphics.FillRect(0, 0, 4, 4);
				graphics.SetRenderMode(0,255,0);
				alphaRectPossible_ = false;
			}finally{
				if(graphics != null)graphics.Dispose(false);
				if(image    != null)image   .Dispose();
			}
			frmBoot_  = new BootForm();
			frmTitle_ = new TitleForm();
			frmGame_  = new GameForm();
			InitSQRT();
		}
		//------------------------------------------------------------
		/**
		 * <p>事前計算しておく平方根関連 </p> 
		 */
		//------------------------------------------------------------
		public static void InitSQRT(){
			// Lookup of square roots for integers 0..122879; entry 0 keeps the array default 0.0f,
			// so the loop starts at 1, and _sqrt[16] is 4.0f. The table is static and is rebuilt
			// on each call.
			_sqrt = new float[122880];
			for(int _i=1; _i<_sqrt.Length; _i++){
				_sqrt[_i] = (float)Math.Sqrt(_i);
			}
		}
		//------------------------------------------------------------
		/** デバッグ：ダウンロード */
		//------------------------------------------------------------
		public byte[][] PhpDlFile(string dir, string file) {
			// A null dir gives URL_DATA + file + ".dat"; otherwise dir and a slash are inserted,
			// so dir "a" with file "b" gives URL_DATA + "a/b.dat".
			string url = Config.URL_DATA+(dir==null?"":(dir+"/"))+file+".dat";
			if(Config.DEBUG)Log.Info(url);
			return (Http.Connect(url, null, false, true));
		}
		//------------------------------------------------------------
		/** サーバーから通信 */
		//------------------------------------------------------------
		public byte[] CgiRegist(string cm, string r) {
			// Connects with the third flag true, unlike the score and ranking requests below,
			// which pass false.
			string actionURL = CgiRegistURL(cm, r);
			return (Http.Connect(actionURL, null, true));
		}
		//------------------------------------------------------------
		/** サーバーから通信 */
		//------------------------------------------------------------
		public string CgiRegistURL(string cm, string r) {
			// Null parameters vanish through MakeQuery, so cm=null with r="5" gives URL_REGIST +
			// "&ver=214&r=5"; values are appended as given.
			cm = MakeQuery("&cm=", cm);
			r  = MakeQuery("&r=", r);
			return (""+Config.URL_REGIST+"&ver="+214+cm+r);
		}
		//------------------------------------------------------------
		/** サーバーから通信 */
		//------------------------------------------------------------
		public byte[] CgiRegistScore(string m, string s, string r) {
			string actionURL = CgiRegistScoreURL(m, s, r);
			return (Http.Connect(actionURL, null, false));
		}
		//------------------------------------------------------------
		/** サーバーから通信 */
		//------------------------------------------------------------
		public string CgiRegistScoreURL(string m, string s, string r) {
			// Parameters follow the fixed version 214 in the order m, s, r, each left out when
			// null.
			m = MakeQuery("&m=", m);
			s = MakeQuery("&s=", s);
			r = MakeQuery("&r=", r);
			return (""+Config.URL_REGIST_SCORE+"&ver="+214+m+s+r);
		}
		//------------------------------------------------------------
		/** サーバーから通信 */
		//------------------------------------------------------------
		public byte[] CgiGetScore(string m) {
			string actionURL = CgiGetScoreURL(m);
			return (Http.Connect(actionURL, null, false));
		}
		//------------------------------------------------------------
		/** サーバーから通信 */
		//------------------------------------------------------------
		public string CgiGetScoreURL(string m) {
			m = MakeQuery("&m=", m);
			return (""+Config.URL_GET_SCORE+"&ver="+214+m);
		}
		//------------------------------------------------------------
		/** サーバーから通信 */
		//------------------------------------------------------------
		public byte[] CgiRanking(string m, string r, string p) {
			string actionURL = CgiRankingURL(m, r, p);
			return (Http.Connect(actionURL, null, false));
		}
		//------------------------------------------------------------
		/** サーバーから通信 */
		//------------------------------------------------------------
		public string CgiRankingURL(string m, string r, string p) {
			// Same pattern as the other builders: URL_RANKING, version 214, then m, r and p, each
			// only when non-null.
			m = MakeQuery("&m=", m);
			r = MakeQuery("&r=", r);
			p = MakeQuery("&p=", p);
			return (""+Config.URL_RANKING+"&ver="+214+m+r+p);
		}
		//------------------------------------------------------------
		/** サーバーから通信 */
		//------------------------------------------------------------
		public static string MakeQuery(string query, string param) {
			// Returning empty for null lets callers concatenate without checks; an empty but
			// non-null param still yields the bare key, e.g. "&m=".
			if(param == null)return ("");
			return (query+param);
		}
		//------------------------------------------------------------
		/** ソフトキー判定 */
		//------------------------------------------------------------
		public bool IsPushSoftLabel(int softlabel) {
			return (IsPushSoftLabel(softlabel, 0));
		}
		/// <summary>
		/// Counts as pushed when the left label text matches softLabels_[softlabel] and the mask
		/// paired with that side pulses, when key pulses whatever the labels say, or when the right
		/// label matches and either its own mask or key pulses.
		/// </summary>
		public bool IsPushSoftLabel(int softlabel, int key) {
			string left  = canvas_.GetSoftLabelL();
			string right = canvas_.GetSoftLabelR();
			if(left.Equals(softLabels_[softlabel]) && canvas_.CheckKeyPulse(2097152))return (true);
			if(canvas_.CheckKeyPulse(key))return (true);
			if(right.Equals(softLabels_[softlabel]) && canvas_.CheckKeyPulse(4194304))return (true);
			if(right.Equals(softLabels_[softlabel]) && canvas_.CheckKeyPulse(key))return (true);
			return (false);
		}
		//======================================================================
		// static メソッド
		//======================================================================
		/**
		 * <p>クランプ処理</p>
		 *  @param val   
		 *  @param min 最小値
		 *  @param max 最大値
		 *  @return val が min <= val <= maxにクランプさせた値
		 **/
		public static int Clamp(int val, int min, int max){
			// max is applied before min, so when min > max the result is min: Clamp(5, 10, 3)
			// gives 10.
			if(val > max)val = max;
			if(val < min)val = min;
			return val;
		}
		public static float Clamp(float val, float min, float max){
			if(val > max)val = max;
			if(val < min)val = min;
			return val;
		}
		public static long Clamp(long val, long min, long max){
			if(val > max)val = max;
			if(val < min)val = min;
			return val;
		}
		public static int ClampMin(int val, int min){
			if(val < min)return min;
			return val;
		}
		public static int ClampMax(int val, int max){
			if(val > max)return max;
			return val;
		}
		public static long ClampMin(long val, long min){
			if(val < min)return min;
			return val;
		}
		public static long ClampMax(long val, long max){
			if(val > max)return max;
			return val;
		}
		public static int Max(int v1, int v2) {
	        if(v1 < v2)return v2;
	        else		    return v1;
	    }
		public static int Min(int v1, int v2) {
	        if(v1 < v2)return v1;
	        else		    return v2;
	    }
		// 乱数 0 ～ n-1
		public static int Random(int n){
			// Non-positive n returns 0 without touching the generator; the lock serializes use of
			// the shared random_ instance.
			if(n <= 0)return 0;
			lock(random_)return random_.Next(n);
		}
		// 乱数 -(n-1) ～ n-1
		public static int Random2(int n){
			// The size comes from Random(n) and the sign from a separate coin flip, so n=3 gives
			// -2..2, and 0 (1/3) is twice as likely as any other single value (1/6 each).
			int a = Random(n);
			if(Random(2) == 0)a = -a;
			return a;
		}
		public static string CommaSeparate(long value){
			// Invariant culture keeps comma grouping on any device locale: 1234567 gives
			// "1,234,567" and -1000 gives "-1,000".
			return value.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// Masks off the top byte, keeping only the 24-bit RGB part.
		/// </summary>
		public static int Color(int rgb){ return rgb & 0xFFFFFF; }
		public static int ColorRGB(int rgb){ return Color(rgb); }
		public static int Color(int r, int g, int b){ return Graphics.GetColorOfRGB(r, g, b); }
		/// <summary>
		/// Alpha is cut to 8 bits, shifted into the top byte and ORed with the RGB value from
		/// Graphics.GetColorOfRGB.
		/// </summary>
		public static int Color(int r, int g, int b, int a){ return (a & 0xFF) << 24 | Graphics.GetColorOfRGB(r, g, b); }
		public static void Gc(){ java.lang.JSystem.Gc(); }
		// 姓→名の順で漢字を使う言語
		public static bool IsJapaneseStyle(){ return Language.Japanese() || IsChineseStyle(); }
		/// <summary>
		/// Any language code starting with "zh" counts as Chinese, which IsJapaneseStyle also
		/// treats as family-name-first.
		/// </summary>
		public static bool IsChineseStyle(){ return Language.GetLanguageCode().StartsWith("zh"); }
		/// <summary>
		/// Simplified Chinese is a zh code containing CN, Hans or SG anywhere; any other zh code,
		/// such as zh-TW, falls to IsTC.
		/// </summary>
		public static bool IsSC(){
			string code = Language.GetLanguageCode();
			return IsChineseStyle() && (code.Contains("CN") || code.Contains("Hans") || code.Contains("SG"));
		}
		public static bool IsTC(){ return IsChineseStyle() && !IsSC(); }
		// 線分(x1,y1)-(x2,y2)が矩形に掛かるか
		public static bool CheckHitLineRect(float x1, float y1, float x2, float y2, float rx, float ry, float rw, float rh){
			float t0 = 0, t1 = 1;
			float[] p = { x1 - x2, x2 - x1, y1 - y2, y2 - y1 };
			float[] q = { x1 - rx, rx + rw - x1, y1 - ry, ry + rh - y1 };
			for(int i = 0; i < 4; i++){
				// p of zero means the segment runs parallel to this edge; it is rejected only when
				// it lies wholly outside it (q<0), and touching the boundary still counts as a
				// hit.
				if(p[i] == 0){
					if(q[i] < 0)return false;
					continue;
				}
				float t = q[i] / p[i];
				if(p[i] < 0){
					if(t > t1)return false;
					if(t > t0)t0 = t;
				}else{
					if(t < t0)return false;
					if(t < t1)t1 = t;
				}
			}
			return true;
		}
		/// <summary>
		/// Projects onto the ground plane with X and Z, so Z plays the part of y for the rectangle.
		/// </summary>
		public static bool CheckHitLineRect(kairo.unity.m3d4.util3d.Vector3D p1, kairo.unity.m3d4.util3d.Vector3D p2, float rx, float ry, float rw, float rh){
			return CheckHitLineRect(p1.GetX(), p1.GetZ(), p2.GetX(), p2.GetZ(), rx, ry, rw, rh);
		}
		public void InitSystemSaveData(){
			// Each call replaces sysSave_ wholesale from the default tables, so unsaved system
			// values are lost.
			sysSave_ = new Property(defSysSaveP_,defSysSaveI_,defSysSaveL_,defSysSaveS_,defSysSaveB_);

			if(Config.MUTE_SE && platform_.StartsWith("ap"))sysSave_.ints[4] = 0;
		}
		/// <summary>
		/// With no data it reads record 0 of store 0 and returns false if the store holds no
		/// records; with data the store is not opened. Exceptions from reading or parsing reach the
		/// caller, and the finally only closes resources.
		/// </summary>
		public bool LoadSystem(byte[] data=null){			
			RecordStore rs   = null;
			ByteArrayInputStream bis = null;
			try{
				if(data == null){
					rs = RecordStore.OpenRecordStore(0);
					if(rs.GetNumRecords() == 0){return false;}
					data = RecordStore.ReadRecord(0,0);
				}
				InitSystemSaveData();
				sysSave_.Load(data);
				// bins[1] holds an int count, then for each entry an int length and that many
				// longs: one entry [7,8] is 1, 2, 7, 8. OnSaveSystem writes the same layout, and
				// an empty slot leaves ticketHistory_ untouched.
				if(sysSave_.bins[1].Length > 0){
					bis = new ByteArrayInputStream( sysSave_.bins[1] );
					ticketHistory_ = new Vector< long[] >();
					int size1 = StreamUtil.ReadInt(bis);
					for(int i=0;i<size1;i++){
						int size2 = StreamUtil.ReadInt(bis);
						long[] history = new long[size2];
						for(int ii=0;ii<size2;ii++){
							history[ii] = StreamUtil.ReadLong(bis);
						}
						ticketHistory_.AddElement( history );
					}
					bis.Close();
				}
				// The raw bytes are dropped once decoded; ticketHistory_ is the live copy, and
				// OnSaveSystem re-encodes it into bins[1].
				sysSave_.bins[1] = null;
			}finally{
				if(rs != null)rs.CloseRecordStore();
				rs = null;
				if(bis != null)bis.Close();
				bis = null;
			}
			return (true);
		}
		public override void OnSaveSystem(){
			RecordStore        rs = null;
			ByteArrayOutputStream bos = null;
			try{
				rs = RecordStore.OpenRecordStore(0);
				// Copies the current record 0 to record 2 after checking that it loads; if reading
				// or loading throws, the copy is skipped and the save goes on.
				try{
					byte[] help=rs.ReadRecord(0);
					Property h=new Property(defSysSaveP_,defSysSaveI_,defSysSaveL_,defSysSaveS_,defSysSaveB_);
					h.Load(help);
					rs.WriteRecord(2,help);
				}catch(Exception){}
				system.KairoService service = system.KairoService.GetInstance();
				// bins[0] is refreshed from the service only when it is initialized; otherwise it
				// keeps its earlier contents.
				if(service.IsInit()){
					sysSave_.bins[0] = service.Write();
				}
				// A null history is written as count 0.
				if(ticketHistory_ == null)ticketHistory_ = new Vector< long[]>();
				bos = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bos, ticketHistory_.Size() );
				for(int i=0;i<ticketHistory_.Size();i++){
					long[] history = (long[])ticketHistory_.ElementAt(i);
					StreamUtil.WriteInt(bos,history.Length);
					for(int ii=0;ii<history.Length;ii++){
						StreamUtil.WriteLong(bos,history[ii]);
					}
				}
				sysSave_.bins[1] = bos.ToByteArray();
				bos.Close();bos = null;
				// The same bytes are written to records 0 and 4.
				byte[] data = sysSave_.ToByteArray();
				rs.WriteRecord(0, data);
				rs.WriteRecord(4, data);
				if(Config.PRINT){
					int size1 = sysSave_.ToByteArray().Length;
					// Size printout: 1536 bytes prints "sysSave:1536byte (1.50kb)".
					if(Config.PRINT)Log.Info("sysSave:"+size1+"byte ("+(size1/1024)+"."+((size1%1024)*100/1024)+"kb)");
				}
			}finally{
				// Runs even when a write throws: clears the store listener, then closes the store
				// and the stream.
				RecordStore.SetListener(null);
				if(rs != null)rs.CloseRecordStore();
				rs = null;
				if(bos != null)bos.Close();
				bos = null;				
			}
		}
		public void NewGame(int slot, string name){
			// The slot goes into the system save and is saved before the new per-game save is
			// built.
			currentSaveSlot_ = slot;
			sysSave_.ints[7] = slot;
			SaveSystem();
			save_ = new Property(defSaveP_,defSaveI_,defSaveL_,defSaveS_,defSaveB_);
			save_.strs[0] = name;
			save_.ints[3] = 41400;
			// NewData reads save_.ints[19], so the new save_ must exist first; NewVariable then
			// seeds the secure counters from it and empties the runtime lists.
			NewData();
			NewVariable();
			eventNum_ = new int[eventData_.Length];
			popupMessages_.RemoveAllElements();
			delayEvents_ = new Vector();
			// Owned counts start at each model's haveNum_ when positive; null models and counts of
			// zero or less leave 0.
			haveChipModels_ = new int[chipModels_.Length];
			for(int i=0;i<chipModels_.Length;i++){
				if(chipModels_[i] == null)continue;
				if(chipModels_[i].haveNum_ > 0){
					haveChipModels_[i] = chipModels_[i].haveNum_;
				}
			}
			//+++ マップを作成
			scene_ = new Scene();
			scene_.AddMap(mapData_[0]); 
			scene_.UpdateViewRange();
			UpdateFindItems(-1, false, false);
			popupMessages_.RemoveAllElements();
			destructSmokes_.RemoveAllElements(); 
			if(save_.lngs[0] > GetMoneyHighScore()){
				sysSave_.strs[1] = save_.strs[0];
				SetMoneyHighScore(save_.lngs[0]);
			}
					
			// Clears every model's new_ flag again, after the map and find-item updates.
			for(int i=0;i<chipModels_.Length;i++){
				if(chipModels_[i] != null)chipModels_[i].new_ = false;
			}
			InitCursor();
			
			// Both time slots start at the current time, and ints[10] ends at 1, or 0 on devices
			// reported as weak at drawing.
			save_.ints[10]  = 0;
			save_.lngs[5] = GetTimeMillis();
			save_.lngs[6] = GetTimeMillis();
			save_.ints[10] = 1;
			if(kairo.unity.native.KairoPlugin.IsWeakDrawDevice()){
				save_.ints[10] = 0;
			}
			system.KairoService service = system.KairoService.GetInstance();
			service.NewGame(false);
		}
		public void InitCursor(){
			// Takes the first town building whose model id is 0x100 and stores its GetCellPos(8)
			// result in save_.ints[4] and [5]; if none exists those slots keep their values.
			Map map = scene_.GetTownMap();
			for(int i=0;i<map.buildings_.Size();i++){
				Building bu = map.buildings_.ElementAt(i);
				data.ChipModel model = bu.GetModel();
				if(model.id_ == 0x100){
					int[] cellPos = bu.map_.mapchips_[bu.yi_][bu.xi_].GetCellPos(8);
					save_.ints[4] = cellPos[0];
					save_.ints[5] = cellPos[1];
					break;
				}
			}
			
		}
		/// <summary>
		/// Needs the town map built by NewGame, a humans_ list reset by NewVariable, and the friend
		/// save.
		/// </summary>
		public void NewGameFinish(){
			Human hero = new Human( 0,10 );
			hero.map_ = scene_.GetTownMap();			
			humans_.AddElement(hero);
			int[]  _loc = hero.map_.GetCellLocation(hero.x_,hero.y_);
			hero.ChangeState(1);
			hero.RecoveryStamina();
			// The friend-save appearance and starting equip are applied only when the hero is the
			// sole human. The chosen index picks an equip through EquipData.INIT_HENSHIN; it is
			// worn in slot 0, added to equips_, and sets HP.
			if(humans_.Size() <= 1){
				hero.gender_ = system.friend.MyFriend.GetInstance().friSave_.ints[6].Get();
				hero.kosei_  = system.friend.MyFriend.GetInstance().friSave_.ints[7].Get();
				hero.syumi_  = system.friend.MyFriend.GetInstance().friSave_.ints[8].Get();
				hero.clothHair_ = system.friend.MyFriend.GetInstance().friSave_.ints[10].Get();
				hero.clothBody_ = system.friend.MyFriend.GetInstance().friSave_.ints[11].Get();
				hero.clothFoot_ = system.friend.MyFriend.GetInstance().friSave_.ints[12].Get();
				int hensin = system.friend.MyFriend.GetInstance().friSave_.ints[9].Get();
				EquipData equdt = equipData_[EquipData.INIT_HENSHIN[hensin]];
				Equip equ = new Equip(equdt);
				hero.equip_[0] = equ;
				hero.hp_ = hero.GetBattleHp();
				equdt.new_ = false;
				equips_.AddElement( equ );
			}
			Map townmap = scene_.GetTownMap();
			// A state-1 model is marked new only if it passes Check(64) and the town holds none of
			// it (modelTable_[i] not above 0); other state-1 models are cleared and other states
			// are left alone.
			for(int i=0;i<chipModels_.Length;i++){
				if(chipModels_[i] == null)continue;
				if(chipModels_[i].state_ != 1)continue;
				if(!chipModels_[i].Check(64)){					
					chipModels_[i].new_ = false;
					continue;
				}
				if(townmap.modelTable_[i] > 0){
					chipModels_[i].new_ = false;
					continue;
				}
				chipModels_[i].new_ = true;
			}
			//... パトロール編成
			editResidents_ = new Vector<Human>[teamBattleData_.Length];
			for(int i=0;i<editResidents_.Length;i++){
				editResidents_[i] = new Vector<Human>();
			}
			// List 0 takes at most the first five humans, and list 3 holds the first human, the
			// hero.
			for(int i=0;i<humans_.Size();i++){
				editResidents_[0].AddElement( humans_.ElementAt(i) );
				if(editResidents_[0].Size() >= 5)break;
			}
			editResidents_[3].AddElement( (Human)humans_.FirstElement() );
			//今日の彼女
			Human dr = new Human( 4,19 );
			dr.gender_ = 1;
			dr.syumi_  = 1;
			dr.map_ = GetOwn().map_;	
			dr.x_	  = 5000;
			dr.y_	  = 5000;
			dr.ChangeState(1);
			humans_.AddElement(dr);
		}
		/// <summary>
		/// Calls NewGame on each non-null entry of every data table; null slots are skipped, so
		/// sparse tables are fine.
		/// </summary>
		public void NewData(){
			for(int i=0;i<chipModels_.Length;i++){
				if(chipModels_[i] == null)continue;
				chipModels_[i].NewGame();
			}
			for(int i=0;i<itemData_.Length;i++){
				if(itemData_[i] == null)continue;		
				itemData_[i].NewGame();				
				// Items with level_ at most save_.ints[19] are registered as found, with false as
				// the second argument.
				if(itemData_[i].level_ <= save_.ints[19]){
					SetFindItem(i,false);
				}
			}
			for(int i=0;i<syumiData_.Length;i++){
				if(syumiData_[i] == null)continue;		
				syumiData_[i].NewGame();
			}
			for(int i=0;i<koseiData_.Length;i++){
				if(koseiData_[i] == null)continue;		
				koseiData_[i].NewGame();
			}
			for(int i=0;i<syumiData_.Length;i++){
				if(syumiData_[i] == null)continue;		
				syumiData_[i].NewGame();
			}
			for(int i=0;i<characters_.Length;i++){
				if(characters_[i] == null)continue;		
				characters_[i].NewGame();
			}
			for(int i=0;i<mapData_.Length;i++){
				if(mapData_[i] == null)continue;		
				mapData_[i].NewGame();
			}
			for(int i=0;i<sozaiData_.Length;i++){
				if(sozaiData_[i] == null)continue;		
				sozaiData_[i].NewGame();
			}
			for(int i=0;i<syouhinData_.Length;i++){
				if(syouhinData_[i] == null)continue;		
				syouhinData_[i].NewGame();
			}
			
			for(int i=0;i<equipData_.Length;i++){
				if(equipData_[i] == null)continue;		
				equipData_[i].NewGame();
			}
			equips_ = new Vector<Equip>();
			// One Equip per table entry passing Check(1), in table order.
			for(int i=0;i<equipData_.Length;i++){
				if(equipData_[i] == null)continue;
				if(equipData_[i].Check(1) == false){continue;}
				Equip equip = new Equip(equipData_[i]);
				equips_.AddElement(equip);
			}
			
			for(int i=0;i<stageData_.Length;i++){
				if(stageData_[i] == null)continue;		
				stageData_[i].NewGame();
			}
			for(int i=0;i<stageGroupData_.Length;i++){
				if(stageGroupData_[i] == null)continue;		
				stageGroupData_[i].NewGame();
			}
			for(int i=0;i<stageShopData_.Length;i++){
				if(stageShopData_[i] == null)continue;		
				stageShopData_[i].NewGame();
			}
			for(int i=0;i<kichiEquipData_.Length;i++){
				if(kichiEquipData_[i] == null)continue;		
				kichiEquipData_[i].NewGame();
			}
			for(int i=0;i<companyData_.Length;i++){
				if(companyData_[i] == null)continue;		
				companyData_[i].NewGame();
			}
			for(int i=0;i<companySkillData_.Length;i++){
				if(companySkillData_[i] == null)continue;		
				companySkillData_[i].NewGame();
			}
			for(int i=0;i<teamBattleData_.Length;i++){
				if(teamBattleData_[i] == null)continue;		
				teamBattleData_[i].NewGame();
			}
			for(int i=0;i<teamPatrolData_.Length;i++){
				if(teamPatrolData_[i] == null)continue;		
				teamPatrolData_[i].NewGame();
			}
			for(int i=0;i<combinationData_.Length;i++){
				if(combinationData_[i] == null)continue;		
				combinationData_[i].NewGame();
			}
			for(int i=0;i<rouletteData_.Length;i++){
				if(rouletteData_[i] == null)continue;		
				rouletteData_[i].NewGame();
			}
			for(int i=0;i<zissekiData_.Length;i++){
				if(zissekiData_[i] == null)continue;		
				zissekiData_[i].NewGame();
			}
			for(int i=0;i<yuudouTextData_.Length;i++){
				if(yuudouTextData_[i] == null)continue;		
				yuudouTextData_[i].NewGame();
			}
			// Ends with every model's new_ flag cleared after the ChipModel.NewGame calls above.
			for(int i=0;i<chipModels_.Length;i++){
				if(chipModels_[i] == null)continue;
				chipModels_[i].new_ = false;
			}
		}
		public void NewVariable(){
			// The secure wrappers are seeded from save_, so this must run after save_ is replaced.
			money_			= new SecureLong(save_.lngs[0]);
			researchPoint_	= new SecureInt(save_.ints[17]);			
			friendPoint_	= new SecureInt(save_.ints[34]);
			stamina_		= new SecureInt(save_.ints[24]);
			staminaSecond_	= new SecureInt(save_.ints[25]);
			rank_			= new SecureInt(save_.ints[22]);
			exp_			= new SecureInt(save_.ints[23]);
			humans_				= new Vector<Human>();
			buildPopupFrame_ = 0;
			buildPopupText_  = null;
			effect_          = new Vector();
			effectStageMap_  = new Vector();
			destructSmokes_  = new Vector();
			buildEffects_    = new Vector<int[]>();
			// Five base equip slots: 0, 3 and 4 take table entries 3, 0 and 2, while slots 1 and 2
			// stay null.
			kichiEquips_ = new KichiEquipData[5];
			kichiEquips_[0] = kichiEquipData_[3];
			kichiEquips_[3] = kichiEquipData_[0];
			kichiEquips_[4] = kichiEquipData_[2];
			equips_				= new Vector<Equip>();
			robotEquip_			= null;
			treasures_          = new Vector<Treasure>();
			reward_equip_list_  = new Vector<int[]>();
			reward_sennou_list_ = new Vector<int[]>();
			reward_kaizou_list_ = new Vector<int[]>();
			battleBonusLog_     = new Vector[0];
			
			stageMap_			= null;
			battleHumans_		= new Vector<StageHuman>();
			battleResidents_	= new Vector<StageHuman>();
			editResidents_		= new Vector<Human>[0];
			currentStage_		= null;
			
			_effAutoSave        = 0;
		}
		//------------------------------------------------------------
		/**
		 * <p>ゲーム進行停止時にセーブし直す</p> 
		 */
		//------------------------------------------------------------
		public void OnSaveGame(){ OnSaveGame(false); }
		/// <summary>
		/// AutoSave is the true variant of OnSaveGame(bool); the no-argument OnSaveGame passes
		/// false.
		/// </summary>
		public void AutoSave(){ OnSaveGame(true); }
	}	
} 
