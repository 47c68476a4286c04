/*
 * Fills the character info panel from a Unit: album number, two names from the language table, and
 * rarity, which shows as a legend texture when rare is 90 or more and as stars otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeCharaInfo : LanguageUtil {

	public GameObject   rareGrid;
	public List<UISprite> rareStar = new List<UISprite>();
	public UITexture 	rareLegend;
	public UILabel 		charaNo;
	public UILabel		charaName;
	public UILabel		codeName;

	public void SetData(Unit _unit){

		charaNo.text = "No." + _unit.albumId;
		charaName.text = ed.GetLanguageData(_unit.langId);
		codeName.text = ed.GetLanguageData(_unit.langId2);

		if(_unit.rare >= 90 ){
			rareLegend.enabled = true;
			rareGrid.SetActive(false);
		}else{
			rareLegend.enabled = false;
			rareGrid.SetActive(true);
			for (int i = 0; i < rareStar.Count; i++){
				// Stars below the rarity are lit and the rest are hidden, so rare 3 with five
				// stars lights the first three.
				if(i < _unit.rare){
					rareStar[i].enabled = true;
				}else{
					rareStar[i].enabled = false;
				}
			}
		}
	}

}
