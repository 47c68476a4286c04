//インポートするライブラリ
using UnityEngine;
using System.Collections.Generic;

using System;
using Net;
using System.Linq;

using P31RestKit;
using System.Security.Cryptography;

//シングルトンクラスを継承
//	継承される側：NetworkManager
//	継承する側：SingleObject<NetworkManager>
public partial class NetworkManager : SingleObject<NetworkManager>
{
	#region 送信側Bodyデータ構造体

	/// <summary>
	/// プレイヤー検索
	/// </summary>
	private class SearchRequestBodyData : Net.CommonData
	{
		/// <summary>
		///	検索するプレイヤーの公開ID
		/// </summary>
		public ulong		public_id;

		/// <summary>
		/// Each body class here passes the given MonoBehaviour to Net.CommonData and copies its
		/// arguments into public fields unchanged. Every call in this class passes the manager
		/// itself as that MonoBehaviour.
		/// </summary>
		public SearchRequestBodyData(MonoBehaviour monoBehaviour,ulong _public_id)
			: base(monoBehaviour)
		{
			this.public_id =	_public_id;
		}

	}

	/// <summary>
	/// イベントガシャ
	/// </summary>
	private class EventRequestBodyData : Net.CommonData
	{
		/// <summary>
		///	ガシャID
		/// </summary>
		public uint		gasha_rare_id;

		/// <summary>
		/// ガシャ回数
		/// </summary>
		public uint		gasha_count;

		/// <summary>
		///	消費報酬
		/// </summary>
		public uint		consume_stone;

		/// <summary>
		/// EventGasha builds this only after applying its first-free rule, so consume_stone may be
		/// 0 here even when the caller asked for a stone cost.
		/// </summary>
		public EventRequestBodyData(MonoBehaviour monoBehaviour, uint _gasha_rare_id, uint _gasha_count, uint _consume_stone)
			: base(monoBehaviour)
		{
			this.gasha_rare_id = _gasha_rare_id;
			this.gasha_count = _gasha_count;
			this.consume_stone = _consume_stone;
		}
	}

	/// <summary>
	/// フレンドガシャ
	/// </summary>
	private class FriendRequestBodyData : Net.CommonData
	{
		/// <summary>
		///	ガシャID
		/// </summary>
		public uint		gasha_friend_id;

		/// <summary>
		/// ガシャ回数
		/// </summary>
		public uint		gasha_count;

		/// <summary>
		///	消費報酬
		/// </summary>
		public uint		consume_friend_point;

		/// <summary>
		/// Friend gasha has no first-free adjustment, so consume_friend_point reaches the body
		/// exactly as FriendGasha received it.
		/// </summary>
		public FriendRequestBodyData(MonoBehaviour monoBehaviour, uint _gasha_friend_id, uint _gasha_count, uint _consume_friend_point)
			: base(monoBehaviour)
		{
			this.gasha_friend_id = _gasha_friend_id;
			this.gasha_count = _gasha_count;
			this.consume_friend_point = _consume_friend_point;
		}
	}

	/// <summary>
	/// レアガシャ
	/// </summary>
	private class RareRequestBodyData : Net.CommonData
	{
		/// <summary>
		///	ガシャID
		/// </summary>
		public uint		gasha_rare_id;

		/// <summary>
		/// ガシャ回数
		/// </summary>
		public uint		gasha_count;

		/// <summary>
		///	消費報酬
		/// </summary>
		public uint		consume_stone;

		/// <summary>
		/// Same field layout as EventRequestBodyData. RareGasha also sets the stone cost to 0
		/// before building this when the first-free rule applies.
		/// </summary>
		public RareRequestBodyData(MonoBehaviour monoBehaviour, uint _gasha_rare_id, uint _gasha_count, uint _consume_stone)
			: base(monoBehaviour)
		{
			this.gasha_rare_id = _gasha_rare_id;
			this.gasha_count = _gasha_count;
			this.consume_stone = _consume_stone;
		}
	}

	/// <summary>
	/// チュートリアルガシャ
	/// </summary>
	private class TutorialGashaRequestBodyData : Net.CommonData
	{
		/// <summary>
		/// チュートリアルガシャID
		/// </summary>
		public uint		gasha_tutorial_id;
		
		/// <summary>
		/// ガシャ回数
		/// </summary>
		public uint		gasha_count;
		
		/// <summary>
		/// 消費報酬
		/// </summary>
		public uint		consume_stone;

		/// <summary>
		/// TutorialGasha passes _consume_stone straight through, without the rare data lookup and
		/// first-free check that the event and rare paths perform.
		/// </summary>
		public TutorialGashaRequestBodyData(MonoBehaviour monoBehaviour, uint _gasha_tutorial_id, uint _gasha_count, uint _consume_stone)
			: base(monoBehaviour)
		{
			this.gasha_tutorial_id = _gasha_tutorial_id;
			this.gasha_count = _gasha_count;
			this.consume_stone = _consume_stone;
		}
	}

	/// <summary>
	///	メール削除
	/// </summary>
	private class MailDeleteRequestBodyData : Net.CommonData
	{
		/// <summary>
		///	削除するメールのNo一覧
		/// </summary>
		public ulong		[]	delete_mail_no_list;

		/// <summary>
		/// The array reference is stored as it is, not copied, so changes the caller makes to it
		/// before the body is used show up in the request. Null and empty arrays are not rejected
		/// here.
		/// </summary>
		public MailDeleteRequestBodyData(MonoBehaviour monoBehaviour, ulong[] _delete_mail_no_list)
			: base(monoBehaviour)
		{
			this.delete_mail_no_list = _delete_mail_no_list;
		}
	}

	/// <summary>
	///	メール一覧の取得
	/// </summary>
	private class MailListRequestBodyData : Net.CommonData
	{
		/// <summary>
		/// Holds no fields of its own. The request carries only what Net.CommonData holds and what
		/// GetCommonRequestHeader derives from it.
		/// </summary>
		public MailListRequestBodyData(MonoBehaviour monoBehaviour)
			: base(monoBehaviour)
		{
		}
	}
	
	/// <summary>
	///	プロテクト登録・削除
	/// </summary>
	private class ProtectRequestBodyData : Net.CommonData
	{
		/// <summary>
		/// 0:登録   1:削除
		/// </summary>
		public uint			protect_type;

		/// <summary>
		///	対象メールNo
		/// </summary>
		public ulong			mail_no;
		
		/// <summary>
		/// protect_type is not checked against the two documented values, so whatever the caller
		/// passes is sent.
		/// </summary>
		public ProtectRequestBodyData(MonoBehaviour monoBehaviour, uint _protect_type, ulong _mail_no)
			: base(monoBehaviour)
		{
			this.protect_type = _protect_type;
			this.mail_no = _mail_no;
		}
	}
	
	/// <summary>
	///	メール送信
	/// </summary>
	private class SendRequestBodyData : Net.CommonData
	{
		/// <summary>
		/// 受け取るプレイヤーの世界ID
		/// </summary>
		public ulong		partner_player_id;

		/// <summary>
		/// メッセージ内容
		/// </summary>
		public string		message;
		
		/// <summary>
		/// ミッションID
		/// 0以外ならミッション招待メール
		/// </summary>
		public uint		mission_id;
		
		/// <summary>
		/// roomID
		/// mission_idが0以外ならば必須になる
		/// </summary>
		public string		room_id;

		/// <summary>
		/// roomPass
		/// 未設定のときは空文字
		/// </summary>
		public string		room_pass;
		
		/// <summary>
		/// Nothing here ties room_id to mission_id. Keeping room_id set when mission_id is non-zero
		/// is left to whoever calls Send.
		/// </summary>
		public SendRequestBodyData(MonoBehaviour monoBehaviour, ulong _partner_player_id, string _message, uint _mission_id, string _room_id, string _room_pass)
			: base(monoBehaviour)
		{
			this.partner_player_id = _partner_player_id;
			this.message = _message;
			this.mission_id = _mission_id;
			this.room_id = _room_id;
			this.room_pass = _room_pass;
		}
	}
	
	/// <summary>
	///	ミッション続行
	/// </summary>
	private class ContinueRequestBodyData : Net.CommonData
	{
		/// <summary>
		///	ミッションハッシュ
		/// </summary>
		public string		hash;

		/// <summary>
		///	ミッションモード
		/// </summary>
		public uint		mission_mode;
		
		/// <summary>
		/// mission_mode is a uint here, while GiveUpRequestBodyData carries the same idea as a
		/// ushort, so values are not interchangeable between the two without a cast.
		/// </summary>
		public ContinueRequestBodyData(MonoBehaviour monoBehaviour, string _hash, uint _mission_mode)
			: base(monoBehaviour)
		{
			this.hash = _hash;
			this.mission_mode = _mission_mode;
		}
	}
	
	/// <summary>
	///	ミッション断念
	/// </summary>
	private class GiveUpRequestBodyData : Net.CommonData
	{
		/// <summary>
		/// 1：自分の離脱 2：同ミッション参加者解散
		/// </summary>
		public ushort		giveup_type;

		/// <summary>
		///	ミッションハッシュ
		/// </summary>
		public string		hash;

		/// <summary>
		///	ミッションモード
		/// </summary>
		public ushort		mission_mode;
		
		/// <summary>
		/// giveup_type and mission_mode are ushort, so callers that hold uint values must narrow
		/// them before calling GiveUp.
		/// </summary>
		public GiveUpRequestBodyData(MonoBehaviour monoBehaviour, ushort _giveup_type, string _hash, ushort _mission_mode)
			: base(monoBehaviour)
		{
			this.giveup_type = _giveup_type;
			this.hash = _hash;
			this.mission_mode = _mission_mode;
		}
	}
	
	/// <summary>
	///	ミッション再開
	/// </summary>
	private class RejoinRequestBodyData : Net.CommonData
	{
		/// <summary>
		///	ミッションハッシュ
		/// </summary>
		public string		hash;

		
		/// <summary>
		/// Only the mission hash is sent. Rejoin clears the locally stored hash on every
		/// non-success outcome it handles, so this value is not reused after such a reply.
		/// </summary>
		public RejoinRequestBodyData(MonoBehaviour monoBehaviour, string _hash)
			: base(monoBehaviour)
		{
			this.hash = _hash;
		}
	}
	
	/// <summary>
	///	ミッション処理（ゲスト側）
	/// </summary>
	private class ResultMultiGuestRequestBodyData : Net.CommonData
	{
		/// <summary>
		///	ミッションハッシュ
		/// </summary>
		public string		hash;

		/// <summary>
		///	メンバー除外ID
		/// </summary>
		public ulong			[]	leave_player_ids;


		/// <summary>
		/// Guest results send only the hash and the excluded members. Unlike the host body, there
		/// is no sub-mission list and no coin count.
		/// </summary>
		public ResultMultiGuestRequestBodyData(MonoBehaviour monoBehaviour, string _hash, ulong[] _leave_player_ids)
			: base(monoBehaviour)
		{
			this.hash = _hash;
			this.leave_player_ids = _leave_player_ids;
		}
	}

	/// <summary>
	///	ミッション処理（ホスト側）
	/// </summary>
	private class ResultMultiHostRequestBodyData : Net.CommonData
	{
		/// <summary>
		///	ミッションハッシュ
		/// </summary>
		public string		hash;

		/// <summary>
		///	クリアしたサブミッションID一覧
		/// </summary>
		public uint			[]	mission_sub_id_list;

		/// <summary>
		///	取得コイン
		/// </summary>
		public uint		get_coin;

		/// <summary>
		///	メンバー除外ID
		/// </summary>
		public ulong			[]	leave_player_ids;


		/// <summary>
		/// The host body reports the cleared sub-mission ids and the coins together with the
		/// excluded members. ResultMultiHost later uses _get_coin again locally for the result
		/// record.
		/// </summary>
		public ResultMultiHostRequestBodyData(MonoBehaviour monoBehaviour, string _hash, uint[] _mission_sub_id_list, uint _get_coin, ulong[] _leave_player_ids)
			: base(monoBehaviour)
		{
			this.hash = _hash;
			this.mission_sub_id_list = _mission_sub_id_list;
			this.get_coin = _get_coin;
			this.leave_player_ids = _leave_player_ids;
		}
	}
	
	/// <summary>
	///	ミッション処理（ソロ）
	/// </summary>
	private class ResultSoloRequestBodyData : Net.CommonData
	{
		/// <summary>
		///	ミッションハッシュ
		/// </summary>
		public string		hash;

		/// <summary>
		///	クリアしたサブミッションID一覧
		/// </summary>
		public uint			[]	mission_sub_id_list;
		
		/// <summary>
		///	取得コイン
		/// </summary>
		public uint		get_coin;
		
		/// <summary>
		/// Identical to the host body minus leave_player_ids.
		/// </summary>
		public ResultSoloRequestBodyData(MonoBehaviour monoBehaviour, string _hash, uint[] _mission_sub_id_list, uint _get_coin)
			: base(monoBehaviour)
		{
			this.hash = _hash;
			this.mission_sub_id_list = _mission_sub_id_list;
			this.get_coin = _get_coin;
		}
	}
	#endregion

	#region APIGateway

	/// <summary>
	/// プレイヤー検索
	/// </summary>
	public void Search(ulong _public_id, Action<CommonData> _success)
	{
		// Every API method below follows one sequence: call cm.ConnectOpen, build the body, derive
		// headers from it with GetCommonRequestHeader, then pass URL, headers and body to hc.POST
		// with a success delegate and a failure delegate. A UnityException thrown inside the try
		// is caught with an empty handler, and no callback is called from that handler.
		try
		{
			cm.ConnectOpen();

			SearchRequestBodyData bodyData = new SearchRequestBodyData(this, _public_id);
			
			// GetCommonRequestHeader is given the finished body object, so any field meant to
			// affect the headers must be set before this call.
			System.Collections.Generic.Dictionary<string, string> headerData = GetCommonRequestHeader<SearchRequestBodyData>(bodyData);

			// The URL is the shared syvalixURL prefix plus an endpoint path, and each method here
			// uses its own path.
			hc.POST(syvalixURL+"api/friend/search.json", headerData, bodyData, delegate(string successText)
	        {
				// this.resData is a single field shared by every handler in this class. Each
				// response overwrites it, and the handler reads it back within the same callback.
				this.resData = HttpConnect.JsonToObject<ResSearch>(successText);
				// IsRequestOK classifies the parsed response as a ResponseType. The delegate given
				// to it calls Search again with the same arguments. When that delegate runs, the
				// whole sequence restarts, including cm.ConnectOpen and a fresh body.
				switch(IsRequestOK(this.resData, delegate()
	            {
					Search(_public_id, _success);
				}))
				{
					case ResponseType.Success:
						// The result is stored in ed.searchFriend before _success runs, so the
						// callback can already read it from there.
						ed.searchFriend = ((ResSearch)this.resData).search_result;
						_success(this.resData);
						break;
					// Only Success and ResourceError are handled. For any other ResponseType the
					// switch does nothing and _success is not called from this handler. The other
					// methods follow the same pattern except MailList and Rejoin.
					case ResponseType.ResourceError:
						//サーバー側リソース不正(実際は共通化しているので問答無用で失敗返却)
						_success(this.resData);
						break;
				}
	        }, delegate(string failedText)
	        {
				// A failed request is not reported to the caller. Instead, a delegate that calls
				// Search again with the same arguments is handed to cm.OpenNetwokError.
				cm.OpenNetwokError(delegate(){
					Search(_public_id,_success);
				});
	        });
		}
		catch (UnityException e)
		{
		}
	}

	/// <summary>
	/// ガシャ（イベント産）
	/// </summary>
	public void EventGasha(uint _gasha_rare_id, uint _gasha_count, uint _consume_stone, Action<CommonData> _success)
	{
		try
		{
			cm.ConnectOpen();

			// The first-free rule needs this gasha's rare data, so the lookup comes before the
			// body is built.
			GashaRareData gashaRareData = ed.GetRareGashaData(_gasha_rare_id);

			//初回無料判定
			bool freeFlag = (gashaRareData.first_free_flag != 0) && (gashaRareData.first_free_count > 0);

			//初回無料はGasha回数が消費することになるが、スキップする
			_consume_stone = freeFlag ? 0 : _consume_stone;

			// Example: first_free_flag 1 with first_free_count 2 makes freeFlag true and the stone
			// cost 0; with first_free_count 0 the caller's cost is kept. The retry delegates below
			// capture _consume_stone after this reassignment, so a retry sends the adjusted value,
			// not the original.
			EventRequestBodyData bodyData = new EventRequestBodyData(this, _gasha_rare_id, _gasha_count, _consume_stone);

			System.Collections.Generic.Dictionary<string, string> headerData = GetCommonRequestHeader<EventRequestBodyData>(bodyData);

			hc.POST(syvalixURL+"api/gasha/event.json", headerData, bodyData, delegate(string successText)
	        {
				this.resData = HttpConnect.JsonToObject<ResEvent>(successText);
				switch(IsRequestOK(this.resData, delegate()
	            {
					EventGasha(_gasha_rare_id,_gasha_count,_consume_stone,_success);
				}))
				{
	                case ResponseType.Success :
						// Stored in eventData so it stays readable after this callback.
						// TutorialGasha writes the same field.
						this.eventData = (ResEvent) this.resData;

						// The per-gasha counters from the response are added through
						// ed.AddRareGashaCounterEach. The rare path does this too; the friend path
						// does not.
						ed.AddRareGashaCounterEach(eventData.u_gasha_rare_counter_each);
						// A new List is built from the values of item_save_info.u_chara and passed
						// with true. The mission result handlers pass false here instead.
						ed.SetCharaDropResultDatas(new List<Net.CharaData>(eventData.item_save_info.u_chara.Values), true);

						ed.userInfo.SetItemSaveInfoData(eventData.item_save_info);

						//チュートリアル進捗：ガシャを回した
						ed.userInfo.SetPlayAction(TutorialDataAsset.TutorialEndTutorial.Gasha);

						//成功(実際は共通化しているので問答無用で成功返却)
						_success(this.resData);
						break;

					case ResponseType.ResourceError:
						//サーバー側リソース不正(実際は共通化しているので問答無用で失敗返却)
						_success(this.resData);
						break;
				}
	        }, delegate(string failedText)
	        {
				// A retry after a failed request reuses the stone cost as already adjusted by the
				// first-free rule.
				cm.OpenNetwokError(delegate() {
					EventGasha(_gasha_rare_id, _gasha_count, _consume_stone, _success);
				});
	        });
		}
		catch (UnityException e)
		{
		}
	}

	/// <summary>
	/// ガシャ（フレンド産）
	/// </summary>
	public void FriendGasha(uint _gasha_friend_id, uint _gasha_count, uint _consume_friend_point, Action<CommonData> _success)
	{
		try
		{
			// Same flow as EventGasha, but without the first-free check, the rare counter update
			// and the tutorial progress step.
			cm.ConnectOpen();

			FriendRequestBodyData bodyData = new FriendRequestBodyData(this, _gasha_friend_id, _gasha_count, _consume_friend_point);

			System.Collections.Generic.Dictionary<string, string> headerData = GetCommonRequestHeader<FriendRequestBodyData>(bodyData);

			hc.POST(syvalixURL+"api/gasha/friend.json", headerData, bodyData, delegate(string successText)
	        {
				this.resData = HttpConnect.JsonToObject<ResFriend>(successText);
				switch(IsRequestOK(this.resData, delegate()
	            {
					FriendGasha(_gasha_friend_id,_gasha_count,_consume_friend_point,_success);
				}))
				{
	                case ResponseType.Success :
						// friendData keeps this result after the callback returns. Later responses
						// to this endpoint replace it.
						this.friendData = (ResFriend) this.resData;

						ed.SetCharaDropResultDatas(new List<Net.CharaData>(friendData.item_save_info.u_chara.Values), true);
						ed.userInfo.SetItemSaveInfoData(friendData.item_save_info);

						//成功(実際は共通化しているので問答無用で成功返却)
						_success(this.resData);
						break;

					case ResponseType.ResourceError:
						//サーバー側リソース不正(実際は共通化しているので問答無用で失敗返却)
						_success(this.resData);
						break;
				}
	        }, delegate(string failedText)
	        {
				cm.OpenNetwokError(delegate() {
					FriendGasha(_gasha_friend_id,_gasha_count,_consume_friend_point,_success);
				});
	        });
		}
		catch (UnityException e)
		{
		}
	}

	/// <summary>
	/// ガシャ（レア産）
	/// </summary>
	public void RareGasha(uint _gasha_rare_id, uint _gasha_count, uint _consume_stone, Action<CommonData> _success)
	{
		try
		{
			cm.ConnectOpen();

			// Same first-free rule as EventGasha: the cost becomes 0 only when first_free_flag is
			// non-zero and first_free_count is above 0.
			GashaRareData gashaRareData = ed.GetRareGashaData(_gasha_rare_id);

			//初回無料判定
			bool freeFlag = (gashaRareData.first_free_flag != 0) && (gashaRareData.first_free_count > 0);

			//初回無料はGasha回数が消費することになるが、スキップする
			_consume_stone = freeFlag ? 0 : _consume_stone;

			RareRequestBodyData bodyData = new RareRequestBodyData(this, _gasha_rare_id, _gasha_count, _consume_stone);

			System.Collections.Generic.Dictionary<string, string> headerData = GetCommonRequestHeader<RareRequestBodyData>(bodyData);

			// Posts to its own endpoint but handles Success the same way EventGasha does, keeping
			// the result in rareData instead of eventData.
			hc.POST(syvalixURL+"api/gasha/rare.json", headerData, bodyData, delegate(string successText)
	        {
				this.resData = HttpConnect.JsonToObject<ResRare>(successText);
				switch(IsRequestOK(this.resData, delegate()
	            {
					RareGasha(_gasha_rare_id,_gasha_count,_consume_stone,_success);
				}))
				{
	                case ResponseType.Success :
						this.rareData = (ResRare) this.resData;

						ed.AddRareGashaCounterEach(rareData.u_gasha_rare_counter_each);
						ed.SetCharaDropResultDatas(new List<Net.CharaData>(rareData.item_save_info.u_chara.Values), true);
						ed.userInfo.SetItemSaveInfoData(rareData.item_save_info);

						//チュートリアル進捗：ガシャを回した
						ed.userInfo.SetPlayAction(TutorialDataAsset.TutorialEndTutorial.Gasha);

						//成功(実際は共通化しているので問答無用で成功返却)
						_success(this.resData);
						break;

					case ResponseType.ResourceError:
						//サーバー側リソース不正(実際は共通化しているので問答無用で失敗返却)
						_success(this.resData);
						break;
				}
	        }, delegate(string failedText)
	        {
				cm.OpenNetwokError(delegate() {
					RareGasha(_gasha_rare_id,_gasha_count,_consume_stone,_success);
				});
	        });
		}
		catch (UnityException e)
		{
		}
	}

	/// <summary>
	/// ガシャ（チュートリアル産）
	/// </summary>
	public void TutorialGasha(uint _gasha_tutorial_id, uint _gasha_count, uint _consume_stone, Action<CommonData> _success)
	{
		try
		{
			cm.ConnectOpen();

			// The stone cost is sent as given, with no rare data lookup beforehand.
			TutorialGashaRequestBodyData bodyData = new TutorialGashaRequestBodyData(this, _gasha_tutorial_id, _gasha_count, _consume_stone);

			System.Collections.Generic.Dictionary<string, string> headerData = GetCommonRequestHeader<TutorialGashaRequestBodyData>(bodyData);

			hc.POST(syvalixURL+"api/gasha/tutorial.json", headerData, bodyData, delegate(string successText)
	        {
				// Parsed as ResTutorialGasha, but the Success branch casts it to ResEvent. That
				// cast only succeeds when ResTutorialGasha is ResEvent or derives from it.
				this.resData = HttpConnect.JsonToObject<ResTutorialGasha>(successText);
				switch(IsRequestOK(this.resData, delegate()
	            {
					TutorialGasha(_gasha_tutorial_id,_gasha_count,_consume_stone,_success);
				}))
				{
	                case ResponseType.Success :
						//チュートリアルはイベントガシャと食い合わせ
						eventData = (ResEvent)this.resData;

						// From here the steps match EventGasha, including the counter update and
						// marking the gasha tutorial step as done.
						ed.AddRareGashaCounterEach(eventData.u_gasha_rare_counter_each);
						ed.SetCharaDropResultDatas(new List<Net.CharaData>(eventData.item_save_info.u_chara.Values), true);
						ed.userInfo.SetItemSaveInfoData(eventData.item_save_info);

						//チュートリアル進捗：ガシャを回した
						ed.userInfo.SetPlayAction(TutorialDataAsset.TutorialEndTutorial.Gasha);

						//成功(実際は共通化しているので問答無用で成功返却)
						_success(this.resData);
						break;

					case ResponseType.ResourceError:
						//サーバー側リソース不正(実際は共通化しているので問答無用で失敗返却)
						_success(this.resData);
						break;
				}
	        }, delegate(string failedText)
	        {
				cm.OpenNetwokError(delegate() {
					TutorialGasha(_gasha_tutorial_id,_gasha_count,_consume_stone,_success);
				});
	        });
		}
		catch (UnityException e)
		{
		}
	}

	/// <summary>
	///	メール削除
	/// </summary>
	public void MailDelete(ulong[] _delete_mail_no_list, Action<CommonData> _success)
	{
		try
		{
			cm.ConnectOpen();

			MailDeleteRequestBodyData bodyData = new MailDeleteRequestBodyData(this, _delete_mail_no_list);

			System.Collections.Generic.Dictionary<string, string> headerData = GetCommonRequestHeader<MailDeleteRequestBodyData>(bodyData);

			hc.POST(syvalixURL+"api/mail/delete.json", headerData, bodyData, delegate(string successText)
	        {
				this.resData = HttpConnect.JsonToObject<ResMailDelete>(successText);
				switch(IsRequestOK(this.resData, delegate()
	            {
					MailDelete(_delete_mail_no_list,_success);
				}))
				{
	                case ResponseType.Success :
						// mailDeleteData keeps the parsed result for later reads. No other shared
						// data is changed by a delete.
						this.mailDeleteData = (ResMailDelete) this.resData;
						_success(this.resData);
						break;

					case ResponseType.ResourceError:
						//サーバー側リソース不正(実際は共通化しているので問答無用で失敗返却)
						_success(this.resData);
						break;
				}
	        }, delegate(string failedText)
	        {
				cm.OpenNetwokError(delegate() {
					MailDelete(_delete_mail_no_list,_success);
				});
	        });				
		}
		catch (UnityException e)
		{
		}
	}

	/// <summary>
	///	メール一覧の取得
	/// </summary>
	public void MailList(Action<CommonData> _success)
	{
		try
		{
			cm.ConnectOpen();

			MailListRequestBodyData bodyData = new MailListRequestBodyData(this);

			System.Collections.Generic.Dictionary<string, string> headerData = GetCommonRequestHeader<MailListRequestBodyData>(bodyData);

			hc.POST(syvalixURL+"api/mail/list.json", headerData, bodyData, delegate(string successText)
	        {
				this.resData = HttpConnect.JsonToObject<ResMailList>(successText);
				switch(IsRequestOK(this.resData, delegate()
	            {
					MailList(_success);
				}))
				{
	                case ResponseType.Success :
						// mailListData is replaced only on Success, so after a ResourceError it
						// still holds the previous list.
						this.mailListData = (ResMailList) this.resData;
						break;

					case ResponseType.ResourceError:
						//サーバー側リソース不正(実際は共通化しているので問答無用で失敗返却)
						break;
				}
				// Unlike the other methods, _success runs after the switch for every ResponseType,
				// including values the switch does not list.
				_success(this.resData);
	        }, delegate(string failedText)
	        {
				cm.OpenNetwokError(delegate() {
					MailList(_success);
				});
	        });
		}
		catch (UnityException e)
		{
		}
	}
	
	/// <summary>
	///	プロテクト登録・削除
	/// </summary>
	public void Protect(uint _protect_type, ulong _mail_no, Action<CommonData> _success)
	{
		try
		{
			cm.ConnectOpen();

			ProtectRequestBodyData bodyData = new ProtectRequestBodyData(this, _protect_type, _mail_no);

			System.Collections.Generic.Dictionary<string, string> headerData = GetCommonRequestHeader<ProtectRequestBodyData>(bodyData);

			hc.POST(syvalixURL+"api/mail/protect.json", headerData, bodyData, delegate(string successText)
	        {
				this.resData = HttpConnect.JsonToObject<ResProtect>(successText);
				switch(IsRequestOK(this.resData, delegate()
	            {
					Protect(_protect_type, _mail_no,_success);
				}))
				{
	                case ResponseType.Success :
						// protectData keeps the reply. Whether the mail was registered or removed
						// is decided by protect_type alone.
						this.protectData = (ResProtect) this.resData;
						_success(this.resData);
						break;

					case ResponseType.ResourceError:
						//サーバー側リソース不正(実際は共通化しているので問答無用で失敗返却)
						_success(this.resData);
						break;
				}
	        }, delegate(string failedText)
	        {
				cm.OpenNetwokError(delegate() {
					Protect(_protect_type, _mail_no,_success);
				});
	        });
		}
		catch (UnityException e)
		{
		}
	}
	
	/// <summary>
	///	メール送信
	/// </summary>
	public void Send(ulong _partner_player_id,string _message, uint _mission_id, string _room_id, string _room_pass, Action<CommonData> _success)
	{
		try
		{
			cm.ConnectOpen();

			SendRequestBodyData bodyData = new SendRequestBodyData(this, _partner_player_id, _message,_mission_id,_room_id,_room_pass);

			System.Collections.Generic.Dictionary<string, string> headerData = GetCommonRequestHeader<SendRequestBodyData>(bodyData);

			hc.POST(syvalixURL+"api/mail/send.json", headerData, bodyData, delegate(string successText)
	        {
				// Parsed as plain CommonData because nothing from this reply is stored. Success
				// and ResourceError both just pass it to the caller.
				this.resData = HttpConnect.JsonToObject<CommonData>(successText);
				switch(IsRequestOK(this.resData, delegate()
	            {
					Send(_partner_player_id, _message,_mission_id,_room_id,_room_pass,_success);
				}))
				{
	                case ResponseType.Success :
						_success(this.resData);
						break;

					case ResponseType.ResourceError:
						//サーバー側リソース不正(実際は共通化しているので問答無用で失敗返却)
						_success(this.resData);
						break;
				}
	        }, delegate(string failedText)
	        {
				cm.OpenNetwokError(delegate() {
					Send(_partner_player_id, _message,_mission_id,_room_id,_room_pass,_success);
				});
	        });
		}
		catch (UnityException e)
		{
		}
	}
	
	/// <summary>
	///	ミッション続行
	/// </summary>
	public void Continue(string _hash, uint _mission_mode, Action<CommonData> _success)
	{
		try
		{
			cm.ConnectOpen();

			ContinueRequestBodyData bodyData = new ContinueRequestBodyData(this, _hash, _mission_mode);

			System.Collections.Generic.Dictionary<string, string> headerData = GetCommonRequestHeader<ContinueRequestBodyData>(bodyData);

			hc.POST(syvalixURL+"api/mission/continue.json", headerData, bodyData, delegate(string successText)
	        {
				this.resData = HttpConnect.JsonToObject<ResContinue>(successText);
				switch(IsRequestOK(this.resData, delegate()
	            {
					Continue(_hash, _mission_mode,_success);
				}))
				{
	                case ResponseType.Success :
						continueData = (ResContinue)this.resData;

						// Only the status block from the response is copied into the player data
						// held by ed.userInfo. The caller then receives the full response.
						ed.userInfo.playerData.u_status = continueData.u_status;

						_success(this.resData);
						break;

					case ResponseType.ResourceError:
						//サーバー側リソース不正(実際は共通化しているので問答無用で失敗返却)
						_success(this.resData);
						break;
				}
	        }, delegate(string failedText)
	        {
				cm.OpenNetwokError(delegate() {
					Continue(_hash, _mission_mode, _success);
				});
	        });
		}
		catch (UnityException e)
		{
		}
	}
	
	/// <summary>
	///	ミッション断念
	/// </summary>
	public void GiveUp(ushort _giveup_type, string _hash, ushort _mission_mode, Action<CommonData> _success)
	{
		try
		{
			cm.ConnectOpen();

			GiveUpRequestBodyData bodyData = new GiveUpRequestBodyData(this, _giveup_type, _hash, _mission_mode);

			System.Collections.Generic.Dictionary<string, string> headerData = GetCommonRequestHeader<GiveUpRequestBodyData>(bodyData);

			hc.POST(syvalixURL+"api/mission/giveup.json", headerData, bodyData, delegate(string successText)
	        {
				this.resData = HttpConnect.JsonToObject<ResGiveUp>(successText);
				switch(IsRequestOK(this.resData, delegate()
	            {
					GiveUp(_giveup_type, _hash, _mission_mode,_success);
				}))
				{
	                case ResponseType.Success :
						// On Success the mission save data is deleted first, then ed.userInfo.Save
						// is called. ResourceError skips both steps and still calls _success.
						ed.DeleteMissionSaveData();
						ed.userInfo.Save();

						//成功(実際は共通化しているので問答無用で成功返却)
						_success(this.resData);
						break;

					case ResponseType.ResourceError:
						//サーバー側リソース不正(実際は共通化しているので問答無用で失敗返却)
						_success(this.resData);
						break;
				}
	        }, delegate(string failedText)
	        {
				cm.OpenNetwokError(delegate() {
					GiveUp(_giveup_type, _hash, _mission_mode,_success);
				});
	        });				
		}
		catch (UnityException e)
		{
		}
	}
	
	/// <summary>
	///	ミッション再開
	/// </summary>
	public void Rejoin(string _hash, Action<CommonData> _success, Action<CommonData> _failed)
	{
		try
		{
			cm.ConnectOpen();

			RejoinRequestBodyData bodyData = new RejoinRequestBodyData(this, _hash);

			System.Collections.Generic.Dictionary<string, string> headerData = GetCommonRequestHeader<RejoinRequestBodyData>(bodyData);

			hc.POST(syvalixURL+"api/mission/rejoin.json", headerData, bodyData, delegate(string successText)
	        {
				this.resData = HttpConnect.JsonToObject<CommonData>(successText);
				// Uses IsRequestAction with false and ResponseWindowAction.Through instead of
				// IsRequestOK. Four outcomes are handled, split between _success and _failed.
				switch(IsRequestAction(this.resData, delegate()
	            {
					Rejoin(_hash,_success,_failed);
				}, false, ResponseWindowAction.Through))
				{
	                case ResponseType.Success :
						_success(this.resData);
						break;

					// Success calls _success and keeps the hash. ResourceError clears the hash,
					// saves, and still calls _success. NetworkError and GameDataUpdate clear the
					// hash, save, and call _failed. A failed request goes to the retry path below
					// and reaches neither callback.
					case ResponseType.ResourceError:
						//サーバー側リソース不正(実際は共通化しているので問答無用で失敗返却)
						//Hash状態が不正ならHashを消して失敗返却
						ed.userInfo.ResetMissionHash();
						// Save follows each ResetMissionHash, so the cleared hash is stored before
						// the caller is told about the outcome.
						ed.userInfo.Save();
						_success(this.resData);
						break;
					case ResponseType.NetworkError:
						//ネットワーク上の問題なので失敗返却
						ed.userInfo.ResetMissionHash();
						ed.userInfo.Save();
						_failed(this.resData);
						break;
					case ResponseType.GameDataUpdate:
						//ゲームデータアップデートなので失敗返却
						ed.userInfo.ResetMissionHash();
						ed.userInfo.Save();
						_failed(this.resData);
						break;
				}
	        }, delegate(string failedText)
	        {
				// The retry passes both callbacks along, so a later attempt still reports through
				// the same _success and _failed.
				cm.OpenNetwokError(delegate() {
					Rejoin(_hash,_success,_failed);
				});
	        });
		}
		catch (UnityException e)
		{
		}
	}
	
	/// <summary>
	///	ミッション処理（ゲスト側）
	/// </summary>
	public void ResultMultiGuest(string _hash, ulong[] _leave_player_ids,Action<CommonData> _success)
	{
		try
		{
			cm.ConnectOpen();

			ResultMultiGuestRequestBodyData bodyData = new ResultMultiGuestRequestBodyData(this, _hash, _leave_player_ids);

			System.Collections.Generic.Dictionary<string, string> headerData = GetCommonRequestHeader<ResultMultiGuestRequestBodyData>(bodyData);

			hc.POST(syvalixURL+"api/mission/resultmultiguest.json", headerData, bodyData, delegate(string successText)
	        {
				this.resData = HttpConnect.JsonToObject<ResResultMultiGuest>(successText);
				switch(IsRequestOK(this.resData, delegate()
	            {
					ResultMultiGuest(_hash,_leave_player_ids,_success);
				}))
				{
	                case ResponseType.Success :
						resultMultiGuestData = (ResResultMultiGuest)this.resData;
						// box_count and box_hash are copied into manager fields first, so they are
						// set even if a later step in this branch throws.
						SetResResultMultiGuest(resultMultiGuestData);
						int evtCount = resultMultiGuestData.mission_meeting_event_info.Count;
						// clears stays empty because the guest path has no per-sub-mission flags.
						// The same empty list is passed as both clear arguments below.
						List<bool> clears = new List<bool>();
						// A count of 0 or less is passed on as 0.
						if(evtCount <= 0 ){
							evtCount = 0;
						}
						
						//取得したサポートキャラクターをアルバムに登録
						PlayerStatusData update_status = resultMultiGuestData.item_save_info.u_status;
						// Support characters are added to the album and the drops recorded before
						// any player data is saved from this response.
						ed.userInfo.AddSupportCharasToAlbum();
						ed.SetCharaDropResultDatas(new List<Net.CharaData>(resultMultiGuestData.item_save_info.u_chara.Values),false);
						
						// addJewel is the rise in free stones, floored at 0. With stone_free 120
						// and the current value 100 it is 20; with stone_free 90 it is 0. It is
						// computed before SavePlayerData is called with this same item_save_info.
						int addJewel = Mathf.Clamp((int)(update_status.stone_free - ed.getPlayerFreeJewel),0,int.MaxValue);
						// For guests, coins and EXP are 0 and both level arguments come from
						// ed.getPlayerRank. No stage or sub-mission event info is passed. Only
						// addJewel and evtCount depend on this response.
						ed.missionResultData = new ExternalData.MissionResultData(
							clears,clears,										//クリア情報	各サブミッションのクリアフラグ
							0,													//コイン		取得コイン量
							0,													//EXP（経験値が変化しないのでサーバから渡さない）
							(float)ed.getPlayerExp,						//新ｴｸｻﾌﾟﾚｯｼｮﾝ	現ｴｸｻﾌﾟﾚｯｼｮﾝ（ホストと計算方法がちがうので注意）
							1f,													//旧ｷｬﾗﾗﾝｸ		前のキャラランク
							1f,													//新ｷｬﾗﾗﾝｸ	現キャラランク
							addJewel,												//追加無償石数Z（ステータスで管理しないため、サーバから渡さない）
							(int)ed.getPlayerRank,							//レベルアップ前のレベル
							(int)ed.getPlayerRank,							//レベルアップ後のレベル（ステータスで管理しないため、サーバから渡さない）
							null,												//新ミッション獲得
							null,													//新サブミッション獲得
							evtCount											//新イベント獲得（トロフィーなど）
							);

						//ミッションハッシュの削除とsave
						ed.userInfo.ResetMissionHash();
						// The order after the result record is: hash reset, player data saved from
						// the response, mission save data deleted, and a final ed.userInfo.Save.
						// The guest path does not call UpdateMissionProgress or ApplyAllStageData.
						ed.SavePlayerData(resultMultiGuestData.item_save_info);
						ed.DeleteMissionSaveData();
						ed.userInfo.Save();

						//成功(実際は共通化しているので問答無用で成功返却)
						_success(this.resData);
						break;

					case ResponseType.ResourceError:
						//サーバー側リソース不正(実際は共通化しているので問答無用で失敗返却)
						_success(this.resData);
						break;
				}
	        }, delegate(string failedText)
	        {
				cm.OpenNetwokError(delegate() {
					ResultMultiGuest(_hash, _leave_player_ids, _success);
				});
	        });
		}
		catch (UnityException e)
		{
		}
	}

	private void SetResResultMultiGuest(ResResultMultiGuest resData)
	{
		// Overwrites any box values left by an earlier result call. The host and solo setters
		// write the same two fields.
		this.box_count = resData.box_count;
		this.box_hash = resData.box_hash;
	}

	/// <summary>
	///	ミッション処理（ホスト側）
	/// </summary>
	public void ResultMultiHost(string _hash, uint[] _mission_sub_id_list, uint _get_coin, ulong[] _leave_player_ids,Action<CommonData> _success)
	{
		try
		{
			cm.ConnectOpen();

			ResultMultiHostRequestBodyData bodyData = new ResultMultiHostRequestBodyData(this, _hash, _mission_sub_id_list, _get_coin, _leave_player_ids);

			System.Collections.Generic.Dictionary<string, string> headerData = GetCommonRequestHeader<ResultMultiHostRequestBodyData>(bodyData);

			hc.POST(syvalixURL+"api/mission/resultmultihost.json", headerData, bodyData, delegate(string successText)
	        {
				this.resData = HttpConnect.JsonToObject<ResResultMultiHost>(successText);
				switch(IsRequestOK(this.resData, delegate()
	            {
					ResultMultiHost(_hash, _mission_sub_id_list, _get_coin, _leave_player_ids, _success);
				}))
				{
	                case ResponseType.Success :
						this.resultMultiHostData = (ResResultMultiHost)this.resData;
						// d is the mission info for ed.missionId. Its sub-mission ids and exp are
						// used below.
						var d = ed.GetMissionInfo(ed.missionId);
						SetResResultMultiHost(resultMultiHostData);
						int evtCount = resultMultiHostData.mission_meeting_event_info.Count;
						List<bool> clears = new List<bool>();
						List<bool> completeds = new List<bool>();

						//クリアしたミッションID一覧に該当　⇒　新規なので、trueを格納
						var nesSubMissionIds = resultMultiHostData.mission_sub_event_info.Select((sub)=>{return sub.Value.mission_sub_id;}).ToList();
						
						// A count of 0 or less is passed on as 0, just as in the guest handler.
						if(evtCount <= 0 ){
							evtCount = 0;
						}
						
						// Exactly three sub-missions are read, so both
						// selectMissionData.subMisisons and d.subMission need at least three
						// entries. clears keeps each stored clear flag. completeds is true where
						// the response lists that sub-mission id. Example: response ids {12} with
						// mission ids 11, 12 and 13 give completeds false, true, false.
						for(int i=0;i<3;i++)
						{
							clears	  .Add(ed.userInfo.selectMissionData.subMisisons[i].clear);
							completeds.Add(nesSubMissionIds.Contains((uint)d.subMission[i].id));
						}
						
						//取得したサポートキャラクターをアルバムに登録
						PlayerStatusData update_status = resultMultiHostData.item_save_info.u_status;
						// As in the guest path, the album and drop updates happen before
						// SavePlayerData, and addJewel is floored at 0 the same way.
						ed.userInfo.AddSupportCharasToAlbum();
						ed.SetCharaDropResultDatas(new List<Net.CharaData>(resultMultiHostData.item_save_info.u_chara.Values),false);
						
						int addJewel = Mathf.Clamp((int)(update_status.stone_free - ed.getPlayerFreeJewel),0,int.MaxValue);

						// Unlike the guest record, coins are the caller's _get_coin, EXP comes
						// from the mission info, the new level is the rank in the returned status,
						// and the stage and sub-mission event info from the response are passed
						// through.
						ed.missionResultData = new ExternalData.MissionResultData(
							clears,completeds,									//クリア情報	各サブミッションのクリアフラグ
							_get_coin,											//コイン		取得コイン量
							(float)d.exp,										//EXP			ミッションリストから獲得EXPを取得
							(float)ed.getPlayerExp,							//新ｴｸｻﾌﾟﾚｯｼｮﾝ	現ｴｸｻﾌﾟﾚｯｼｮﾝ（ホストと計算方法がちがうので注意）
							1f,													//旧ｷｬﾗﾗﾝｸ		前のキャラランク
							1f,													//新ｷｬﾗﾗﾝｸ	現キャラランク
							addJewel,											//追加無償石数Z（ステータスで管理しないため、サーバから渡さない）
							(int)ed.getPlayerRank,							//レベルアップ前のレベル
							(int)update_status.player_rank,							//レベルアップ後のレベル
							resultMultiHostData.stage_event_info,				//新ミッション獲得
							resultMultiHostData.mission_sub_event_info,			//新サブミッション獲得
							evtCount											//新イベント獲得（トロフィーなど）
							);

						//ミッションハッシュの削除とsave
						ed.userInfo.ResetMissionHash();
						// Player data is saved from the response after the hash reset and before
						// mission progress is updated.
						ed.SavePlayerData(resultMultiHostData.item_save_info);


						//ミッションクリア情報の保存
						ed.UpdateMissionProgress(ed.missionId,1,nesSubMissionIds);
						// ApplyAllStageData runs after UpdateMissionProgress has been given the
						// mission id, 1 and the newly cleared sub-mission ids. The mission save
						// data is deleted, and ed.userInfo.Save runs, only after that.
						ed.ApplyAllStageData();
						ed.DeleteMissionSaveData();
						
						ed.userInfo.Save();

						//成功(実際は共通化しているので問答無用で成功返却)
						_success(this.resData);
						break;

					case ResponseType.ResourceError:
						//サーバー側リソース不正(実際は共通化しているので問答無用で失敗返却)
						_success(this.resData);
						break;
				}
	        }, delegate(string failedText)
	        {
				cm.OpenNetwokError(delegate() {
					ResultMultiHost(_hash, _mission_sub_id_list, _get_coin, _leave_player_ids, _success);
				});
	        });
		}
		catch (UnityException e)
		{
		}
	}

	private void SetResResultMultiHost(ResResultMultiHost resData)
	{
		// Same two fields as the guest setter, so the last result call decides their values.
		this.box_hash = resData.box_hash;
		this.box_count = resData.box_count;
	}

	/// <summary>
	///	ミッション処理（ソロ）
	/// </summary>
	public void ResultSolo(string _hash, uint[] _mission_sub_id_list, uint _get_coin, Action<CommonData> _success)
	{
		try
		{
			cm.ConnectOpen();

			ResultSoloRequestBodyData bodyData = new ResultSoloRequestBodyData(this, _hash, _mission_sub_id_list, _get_coin);

			System.Collections.Generic.Dictionary<string, string> headerData = GetCommonRequestHeader<ResultSoloRequestBodyData>(bodyData);

			hc.POST(syvalixURL+"api/mission/resultsolo.json", headerData, bodyData, delegate(string successText)
	        {
				this.resData = HttpConnect.JsonToObject<ResResultSolo>(successText);
				switch(IsRequestOK(this.resData, delegate()
	            {
					ResultSolo(_hash, _mission_sub_id_list, _get_coin, _success);
				}))
				{
	                case ResponseType.Success :
						this.resultSoloData = (ResResultSolo)this.resData;
						var d = ed.GetMissionInfo(ed.missionId);
						
						
						// Solo follows the host flow, except there is no excluded member list and
						// the event count passed to MissionResultData is fixed at 0.
						SetResResultSolo(resultSoloData);
						List<bool> clears = new List<bool>();
						List<bool> completeds = new List<bool>();
		
						//クリアしたミッションID一覧に該当　⇒　新規なので、trueを格納
						var nesSubMissionIds = resultSoloData.mission_sub_event_info.Select((sub)=>{return sub.Value.mission_sub_id;}).ToList();
						
						// Same three-entry requirement and same comparison against the response's
						// sub-mission ids as in the host loop.
						for(int i=0;i<3;i++)
						{
							clears	  .Add(ed.userInfo.selectMissionData.subMisisons[i].clear);
							completeds.Add(nesSubMissionIds.Contains((uint)d.subMission[i].id));
						}
						
						//取得したサポートキャラクターをアルバムに登録
						PlayerStatusData update_status = resultSoloData.item_save_info.u_status;
						ed.userInfo.AddSupportCharasToAlbum();
						ed.SetCharaDropResultDatas(new List<Net.CharaData>(resultSoloData.item_save_info.u_chara.Values),false);

						int addJewel = Mathf.Clamp((int)(update_status.stone_free - ed.getPlayerFreeJewel),0,int.MaxValue);
						
						ed.missionResultData = new ExternalData.MissionResultData(
							clears,completeds,									//クリア情報	各サブミッションのクリアフラグ
							_get_coin,											//コイン		取得コイン量
							(float)d.exp,										//EXP			ミッションリストから獲得EXPを取得
							(float)ed.getPlayerExp,							//新ｴｸｻﾌﾟﾚｯｼｮﾝ	現ｴｸｻﾌﾟﾚｯｼｮﾝ（ホストと計算方法がちがうので注意）
							1f,													//旧ｷｬﾗﾗﾝｸ		前のキャラランク
							1f,													//新ｷｬﾗﾗﾝｸ	現キャラランク
							addJewel,											//追加無償石数Z（ステータスで管理しないため、サーバから渡さない）
							(int)ed.getPlayerRank,							//レベルアップ前のレベル
							(int)update_status.player_rank,							//レベルアップ後のレベル
							resultSoloData.stage_event_info,					//新ミッション獲得
							resultSoloData.mission_sub_event_info,				//新サブミッション獲得
							0													//新イベント獲得（トロフィーなど）
							);

						//ミッションハッシュの削除とsave
						ed.userInfo.ResetMissionHash();
						// The save order matches the host path: player data, then mission
						// progress, stage data, deletion of the mission save, and
						// ed.userInfo.Save.
						ed.SavePlayerData(resultSoloData.item_save_info);

						//ミッションクリア情報の保存
						ed.UpdateMissionProgress(ed.missionId,1,nesSubMissionIds);
						ed.ApplyAllStageData();
						ed.DeleteMissionSaveData();
						
						ed.userInfo.Save();

						//成功(実際は共通化しているので問答無用で成功返却)
						_success(this.resData);
						break;

					case ResponseType.ResourceError:
						//サーバー側リソース不正(実際は共通化しているので問答無用で失敗返却)
						_success(this.resData);
						break;
				}
	        }, delegate(string failedText)
	        {
				cm.OpenNetwokError(delegate() {
					ResultSolo(_hash, _mission_sub_id_list, _get_coin, _success);
				});
	        });
		}
		catch (UnityException e)
		{
		}
	}

	private void SetResResultSolo(ResResultSolo resData)
	{
		// Replaces whatever box values the previous result call left.
		this.box_hash = resData.box_hash;
		this.box_count = resData.box_count;
	}

	#endregion
}
