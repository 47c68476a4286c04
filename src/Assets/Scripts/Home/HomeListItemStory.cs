/*
 * Plays the mode-change sound and loads the mission scene in normal story-stage transit mode when
 * the story home item is clicked.
 */
using UnityEngine;

public class HomeListItemStory : HomeListItem{

	public void OnClickStoryMission(){
		
		// ボタン押下許可外ならの場合は終了
		if (
			SingleObject<ExternalData>.instance.isNowTutorialPlay
			&& !isOn
			) {
			// Outside a tutorial the click always proceeds; during one, isOn alone decides whether
			// it does.
			return;
		}

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO,SingleObject<ExternalData>.instance.getSEVolume);

		SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneMission, TransitMode.Mission_Story_Stage_Normal);
	}
}
