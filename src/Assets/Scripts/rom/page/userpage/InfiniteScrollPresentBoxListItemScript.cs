/*
 * Represents one present box row. On Awake it creates presentPrefab under itself and finds its
 * PresentItem, and SetData passes box data on to that item. On a tap it plays a select sound,
 * then, in the callback given to um.OnClickSelectPresent, checks the friend point, coin and jewel
 * limits in turn. It either moves to the error page or sends a BoxGet request for this one box,
 * moving to the confirm page when the response status passes IsConflictResponseOk.
 */
using UnityEngine;

using System.Collections.Generic;
using Net;

/// <summary>プレゼントボックスアイテム</summary>
public class InfiniteScrollPresentBoxListItem : InfiniteScrollItemBase {

	public const float LIST_ITEM_MARGIN = 140.0f;
	
	private Transform m_transform;
	
	public InfiniteScrollPresentBoxList scrollList;
	public GameObject presentPrefab;
	public Present present;
	
	private PresentItem item;


	//プレゼントのステータス
	[System.Serializable]
	public class Present{
		public int listNo;			//リスト位置(0からの連番位置をもつ)
		public int index;			//連番（ソートされたリスト配列をインデックスする順）

		public Net.BoxData boxData;

		public Present(int _listNo,int _index,Net.BoxData _boxData){
			listNo = _listNo;
			index = _index;
			boxData = _boxData;
		}
	}


	public override void Awake(){
		base.Awake();

		m_transform = this.transform;

		//●UIアイテム生成
		GameObject prefab = GameObject.Instantiate (presentPrefab) as GameObject;
		
		Transform tf = prefab.transform;
		tf.parent = m_transform;
		tf.localScale = Vector3.one;
		tf.localPosition = Vector3.zero;

		// GetComponentInChildren also searches this object and its children, so it finds the
		// PresentItem on the instance just parented.
		item = GetComponentInChildren<PresentItem>();
	}

	public void SetData(Net.BoxData _boxData)
	{
		item.SetState( _boxData );
	}

	public override void Update(){
		base.Update();

	}

	//choice button

	/// <summary>プレゼントボタン押下</summary>
	public void OnClickSelectPresent()
	{
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		
		um.OnClickSelectPresent (this, () => {

			//	ポップアップウィンドウを表示
			ed.getPresentBoxData = present.boxData;
			
			// BoxGet takes a list of box numbers; here it holds only this row's box_no.
			List<ulong> gets = new List<ulong>();
			gets.Add( present.boxData.box_no );
			
			//	所持フレンドポイントを受け取り、最大値を越えないか
			if( !ed.isGetPresentFriendPoint( ed.getPresentBoxData ,ed.getFriendPoint ) ){
				// Any failed limit check returns before the network request, so nothing is
				// claimed.
				scrollList.mpb.sm.TransitTo(TransitMode.PresentBox_Error);
				return;
			}
			//	所持コインを受け取り、最大値を越えないか
			if( !ed.isGetPresentCoin( ed.getPresentBoxData ,ed.getPlayerCoin ) ){
				scrollList.mpb.sm.TransitTo(TransitMode.PresentBox_Error);
				return;
			}
			//	所持ジュエルを受け取り、最大値を越えないか
			if( !ed.isGetPresentJewel( ed.getPresentBoxData ,ed.getPlayerJewel ) ){
				scrollList.mpb.sm.TransitTo(TransitMode.PresentBox_Error);
				return;
			}

			//プレゼント受取り
			ed.nm.BoxGet(gets,(Net.CommonData res) => {
				// When the status fails this check, no page change happens here.
				if ( NetworkManager.IsConflictResponseOk( (StatusCode)res.status_code ) ) {
					//確認画面モードへ切り替え
					scrollList.mpb.sm.TransitTo(TransitMode.PresentBox_Confirm);
				}	
			});
		});
	}

}
