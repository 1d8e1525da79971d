using form;
using java.util;
using kairo.unity.util;
using main;
using system.friend;
using system.friend.ui;

namespace system.form {
	// フレンド通信フォーム（16:ゲーム開始時のフレンドアカウント登録・ログイン、17:フレンドを招待する）
	public class FriendForm : HttpForm {
		public const int TYPE_LOGIN  = 16;
		public const int TYPE_INVITE = 17;

		public int type_;
		// 16: 0 ログイン済み, 1 通信失敗（オフラインで続ける）  17: 0 招待できるﾌﾚﾝﾄﾞが来た, -1 来なかった
		public int result_ = -1;

		public FriendForm(int type) : base(null, null) {
			this.type_ = type;
			this.ProcessError = false;
			SetConnectMethod(delegate(HttpForm form, ResultData data){
				MyFriend friend = MyFriend.GetInstance();
				if(type_ == TYPE_LOGIN){
					friend.CgiRegist();
					friend.CgiGetFriendList();
					Vector<string> ids = new Vector<string>();
					for(int i = 0; i < friend.friends_.Size(); i++){
						ids.AddElement(friend.friends_.ElementAt(i).friendId_.Get());
					}
					friend.CgiGetFriendDataList(ids, true);
					friend.CgiSetSurechigai(TakeFlagged(Friend.FLAG_SEND_JOIN), true);
					friend.CgiSetSurechigai(TakeFlagged(Friend.FLAG_SEND_BATTLE), false);
					AddFriends(friend.CgiGetSurechigai());
				}else{
					AddFriends(friend.CgiRandomFriendList(FriendData.FRIEND_MAX, false));
				}
			});
			SetResultMethod(delegate(HttpForm form, ResultData data){
				if(type_ == TYPE_LOGIN){
					result_ = data.Succeed ? 0 : 1;
					if(data.Succeed){
						KairoService.GetInstance().Save();
					}
				}else{
					result_ = data.Succeed && MyFriend.GetInstance().GetSyoutaiFriend(AppData.GetInstance().humans_) != null ? 0 : -1;
					if(!data.Succeed){
						form.Push(SubForm.MakeDialog(MyFormBase.LT("通信に失敗しました")));
					}
				}
			});
		}

		override public string ToString(){
			return "FriendForm:" + type_;
		}

		// 入隊・出撃を相手に知らせるﾌﾚﾝﾄﾞ（そのﾌﾗｸﾞは下ろす）
		private Vector<Friend> TakeFlagged(int flag){
			Vector<Friend> list = new Vector<Friend>();
			Vector<Friend> friends = MyFriend.GetInstance().friends_;
			for(int i = 0; i < friends.Size(); i++){
				Friend f = friends.ElementAt(i);
				if(BitUtil.Check(f.flag_.Get(), flag)){
					f.flag_ = new SecureInt(BitUtil.Off(f.flag_.Get(), flag));
					list.AddElement(f);
				}
			}
			return list;
		}

		// 新しいﾌﾚﾝﾄﾞを加える
		private void AddFriends(Vector<Friend> list){
			MyFriend friend = MyFriend.GetInstance();
			for(int i = 0; i < list.Size(); i++){
				if(!friend.friends_.Contains(list.ElementAt(i))){
					friend.friends_.AddElement(list.ElementAt(i));
				}
			}
		}
	}
}
