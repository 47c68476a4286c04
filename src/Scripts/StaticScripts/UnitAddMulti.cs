/*
 * Drives a five-slot multi-add view. SetState creates any missing slot icons. It then fills each
 * slot whose location_id (1 to 5) appears in ed.selectCharaList, marks the other slots as add
 * slots, and grays out the clear button when nothing is selected. The click handlers play a sound
 * effect and delegate to UIManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitAddMulti : MonoBehaviour
{
	public const float UNIT_ICON_BASE_POSITION_MERGIN = 100f;

	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;

	public Transform	units;

	public CommonButtonSetting clearButton;

	public List<UnitIconBase> iconBaseList = new List<UnitIconBase>();

	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	public UIManager um { get { return SingleObject<UIManager>.instance; } }
	
	public void SetState(){
		//Edit View
		for (int i = 0; i < 5; i++){
			// Creates only the slots that do not exist yet, so repeated calls reuse earlier icons.
			// The x position of each slot comes from GameConfig.LocationPosition[i].
			if (iconBaseList.Count <= i){
				GameObject	unitIconObjectBase = GameObject.Instantiate(unitIconBasePrefab);
				Transform unitIconTransform = unitIconObjectBase.transform;
				unitIconTransform.parent = this.units;
				unitIconTransform.localPosition = new Vector3(GameConfig.LocationPosition[i], 0.0f, 0.0f);
				unitIconTransform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
				UnitIconBase unitIconBase = unitIconObjectBase.GetComponent<UnitIconBase>();
				GameObject	unitIconTexture = GameObject.Instantiate(unitIconTexturePrefab);
				Transform unitIconTextureTransform = unitIconTexture.transform;
				unitIconTextureTransform.parent = unitIconTransform;
				// The texture child is scaled to 100 on x and y inside a base scaled to 0.6.
				unitIconTextureTransform.localScale = new Vector3(UNIT_ICON_BASE_POSITION_MERGIN, UNIT_ICON_BASE_POSITION_MERGIN, 1.0f);
				unitIconTextureTransform.localPosition = Vector3.zero;
				unitIconBase.iconTexture = unitIconTexture.GetComponent<UITexture>();
				unitIconBase.name = i.ToString();
				iconBaseList.Add(unitIconBase);
			}
		}
		for (int i = 0; i < 5; i++){
			//exDataに入っている場合はDataを入れる
			if (ed.selectCharaList.Exists(p => p.location_id == (i + 1))){
				iconBaseList[i].EditUnitData(
					false,
					false,
					false,
					ed.GetPlayerCharaData(ed.selectCharaList.Find(p => p.location_id == i+1).chara_no),
					false,
					true);
			}
			else{
				iconBaseList[i].AddMultiIcon();
			}
		}
		clearButton.ChangeGrayOutMode(ed.selectCharaList.Count < 1);
	}

	public void OnClickAddMultiCommit()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		um.OnClickAddMultiCommit();
	}
	public void OnClickAddMultiUnitsClear()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
		// SetState is passed to UIManager as a callback rather than called here.
		um.OnClickAddMultiUnitsClear(SetState);
	}
}
