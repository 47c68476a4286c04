/*
 * Shows the three PvP party slots and their buttons. SetState creates the slot icons on its first
 * call and reuses them after that, placing each at its fixed PvP position. It then fills each slot
 * from the selected character with the matching location, or shows an empty add icon. The commit
 * and clear handlers play a sound and pass on to UIManager; clear passes SetState back so the
 * slots refresh once the selection is gone.
 */
using UnityEngine;
using System.Collections.Generic;
using Net;

public class UnitPvPAddMulti : MonoBehaviour
{
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public Transform units;
	public const float UNIT_ICON_BASE_POSITION_MERGIN = 100.0f;
	public CommonButtonSetting clearButton;
	
	/// <summary>
	/// Slot icons in slot order; index i shows location i + 1.
	/// </summary>
	public List<UnitIconBase> iconBaseList = new List<UnitIconBase>();

	public ExternalData ed{
		get{ return ExternalData.instance;	}
	}
	public UIManager um{
		get{ return UIManager.instance;	}
	}
	
	/*===============================================
		PvPユニット選択決定
	=================================================*/
	public void OnClickPvPAddMultiCommit()
	{
		AudioManager.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume, false );
		um.OnClickPvPAddMultiCommit();
	}
	
	/*===============================================
		PvPユニット選択 ユニットの全解除
	=================================================*/	
	public void OnClickPvPAddMultiUnitsClear()
	{
		AudioManager.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, ExternalData.instance.getSEVolume, false );
		um.OnClickAddMultiUnitsClear( SetState );
	}

	public void SetState()
	{	//	iconを生成
		for( int i = 0; i < 3; ++ i )
		{
			// Only slots not yet in iconBaseList get new objects, so repeated calls reuse the same
			// icons.
			if( iconBaseList.Count <= i )
			{
				GameObject obj = GameObject.Instantiate( unitIconBasePrefab ) as GameObject;
				Transform t = obj.transform;
				t.parent = units;
				//	リーダー 					固定ポジション -  const フィールド
				t.localPosition = new Vector3( GameConfig.LocationPvPPosition[ i ], 0, 0 );
				t.localScale = new Vector3( 0.6f, 0.6f, 0.6f );
				UnitIconBase comp = obj.GetComponent<UnitIconBase>();

				//	固定テクスチャ
				GameObject texobj = GameObject.Instantiate( unitIconTexturePrefab ) as GameObject;
				Transform teximg = texobj.transform;
				teximg.parent = t;
				teximg.localScale = new Vector3 ( 50, 50, 1);
				teximg.localPosition = Vector3.zero;
				// Each icon gets its own texture child, centred on the icon.
				comp.iconTexture = texobj.GetComponent<UITexture>();
				
				obj.name = i.ToString();
				iconBaseList.Add( comp );
			}
		}

		{
			int index = 0;
			while( index < 3 )
			{
				// Slots map to a 1-based location_id: slot 0 shows the character with location_id
				// 1, and slot 2 the one with location_id 3.
				if( ed.selectCharaList.Exists( p => p.location_id == index + 1 ) )
				{
					iconBaseList[ index ].EditUnitData( false, false, false, ed.GetPlayerCharaData( ed.selectCharaList.Find( p => p.location_id == index + 1 ).chara_no ), false, true, InfiniteScrollItemBase.SortType.None, null );
				}else{
					iconBaseList[ index ].AddMultiIcon();
				}
				index ++;
			}
		}

		// Clear is grayed out while no character is selected.
		clearButton.ChangeGrayOutMode( ed.selectCharaList.Count < 1 );
	}
}
