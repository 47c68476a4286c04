/*
 * Fills one multi-room row from a friend's session data: unit icon, stage-type icon, mission
 * title, area number or event banner, occupied player slots, host name and comment. Awake has to
 * run before SetData, since it creates the unit icon under unitAnchor and the texture that SetData
 * edits.
 */
using UnityEngine;

public class MultiListItem : LanguageUtil {
	[HideInInspector]
	public int	menuId;
	public UILabel		stegeName;
	public UITexture[]	stageType;
	public UISprite		stageTypeBg;
	public UILabel		stageLabel;
	public UILabel		stateNum;
	public BannerEventStageBase eventBanner;
	public PlayerLump[] playerLump;
	public GameObject	unitAnchor;
	public UILabel		hostName;
	public UILabel		hostComment;

	public UnitIconBase unitIconBase;
	public GameObject	unitIconPrefab;
	public GameObject	unitIconTexturePrefab;

	public void Awake(){
		unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, unitAnchor.transform );
		unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform );
	}
	public void SetData( Net.FriendData _friendData  )
	{
		Net.CharaData c = new Net.CharaData( _friendData );
		unitIconBase.EditUnitData(true, true, false, c, false, false, InfiniteScrollItemBase.SortType.Level);
		// セッションのステージの種類を決定する
		stageType[0].enabled = false;
		stageType[1].enabled = false;
		stageType[2].enabled = false;
		switch( _friendData.stageType )
		{
		case 0: stageType[0].enabled = true; break;
		case 2: stageType[1].enabled = true; break;
		case 1: stageType[2].enabled = true; break;
		default: break;
		}

		// _friendDataに格納されているステージの種類とステージのIDからステージのデータ取得
		StageData stagedata = ed.GetStageData( (GameConfig.StageCategory)_friendData.stageType, _friendData.stageId );
		
		// _friendDataに格納されているミッションのIDからミッションデータを取得
		MissionInfo missiondata	= ed.GetMissionInfo( _friendData.missionId );
		// ミッション名を表示
		if( missiondata != null )
			stegeName.text			= ed.GetLanguageData( missiondata.langMissionTitleId );

		// 関連表示 0:ハルト通常、2:覚醒、1:イベント	
		if( missiondata != null && stagedata != null )
		{
			//	バナー or エリアNo
			if( stagedata.category != 1 )
			{
				stageLabel.enabled	= true;
				stateNum.enabled	= true;
				eventBanner.transform.gameObject.SetActive( false );
				// Non-event categories show the area number; e.g. stage publicID 3 and mission
				// publicID 7 read " 03-07".
				stateNum.text = string.Format( " {0:D2}-{1:D2}", stagedata.publicID, missiondata.publicID );
			}else
			{
				// Category 1 hides the label and number and shows the event banner for the stage's
				// image instead.
				stageLabel.enabled	= false;
				stateNum.enabled	= false;
				eventBanner.transform.gameObject.SetActive( true );
				if( eventBanner != null){
					// The texture's depth is kept across Initialize so the banner stays at its
					// layer.
					int _depth = eventBanner.texture.depth;
					eventBanner.Initialize( (uint)stagedata.imageId );
					eventBanner.texture.depth = _depth;
				}
			}
		}

		// プレイヤーがフレンド表示
		for( int i = 0; i < playerLump.Length; i++ )
		{
			// Slots below playerCount show the on texture and the rest the off texture; e.g.
			// playerCount 2 with four slots lights the first two.
			if( i < _friendData.playerCount ){
				playerLump[i].onTexture.enabled = true;
				playerLump[i].offTexture.enabled = false;
			}else
			{
				playerLump[i].onTexture.enabled = false;
				playerLump[i].offTexture.enabled = true;
			}
		}

		//	ユーザー名
		hostName.text	   = _friendData.player_name;
		//	コメント
		hostComment.text	= _friendData.comment;
	}

	[System.Serializable]
	public class PlayerLump{
		/// <summary>
		/// One player slot's pair of textures, toggled by SetData.
		/// </summary>
		public UITexture onTexture;
		public UITexture offTexture;
	}
}
