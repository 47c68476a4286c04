/*
 * A long press opens the unit detail scene on its status view.
 */
using UnityEngine;

public class HomeImageLongPress : LongPressBase {

	protected override void OnLongPress() {
		SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status);
	}
}
