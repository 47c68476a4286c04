/*
 * Click handler for the PvP roll-list entry. During a tutorial it ignores clicks unless this item
 * is isOn. Otherwise it plays a sound, then either shows a dialog when no PvP id is open, or sends
 * RankingSelf for that id and loads the arena only on an OK status.
 */
using UnityEngine;
using Net;

public class HomeListItemPvP : HomeListItem {

	public void OnClickPvP(){

		// ボタン押下許可外ならの場合は終了
		if (
			SingleObject<ExternalData>.instance.isNowTutorialPlay
			&& !isOn
			) {
			return;
		}

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO,SingleObject<ExternalData>.instance.getSEVolume);

		uint openPvPId = SingleObject<ExternalData>.instance.getOpenPvPId;
		if (openPvPId < 1)
		{
			SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.NoOpenPvP, delegate (System.Action _closeDialog) {
				_closeDialog();
				return;
			});
		}
		else
		{
			SingleObject<NetworkManager>.instance.RankingSelf(openPvPId,delegate (Net.CommonData res)
			{
				if (NetworkManager.IsPvPResponseOk((StatusCode)res.status_code))
				{
					SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneArena, TransitMode.Arena_Top);
				}
			});
		}
	}
}
