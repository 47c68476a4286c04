/*
 * Builds rows of drop icons from paired rarity and count lists. Init first destroys earlier rows
 * through ClearGridData, then adds one icon for each entry whose count is at least 1. Every fifth
 * shown icon opens a new child row object with its own horizontal UIGrid. Rows are kept in
 * listParents for later clearing.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitDropIconList : MonoBehaviour {

	public GameObject dropIconPrefab;

	public UIGrid uiGrid;

	List < Transform > listParents = new List<Transform >();
	
	public void ClearGridData()
	{
		for (int num = 0; num < listParents.Count; num++)
		{
			DestroyObject(listParents[num].gameObject);
		}
		listParents.Clear();
	}

	public void Init(List<int> _rares , List<int> _count)
	{
		//ドロップアイテム表示クリア
		ClearGridData();

		//1列のドロップアイテムがいっぱいになったときに新たに追加する親
		Transform headTransform = null;

		int unitParentNum  = 0;			//追加した親の数
		int addedIconNum = 0;

		UIGrid tmpUIGrid = null;

		// _count is read with the same index, so it must be at least as long as _rares.
		for(int i = 0 ; i < _rares.Count ; i++ ){

			if (_count[i] < 1) { continue; }

			// Only shown icons advance addedIconNum, so a zero-count entry never takes a row slot;
			// icons 1, 6 and 11 each start a row.
			int mod = addedIconNum++ % 5;
			if (mod == 0) {

				if (tmpUIGrid) {
					tmpUIGrid.enabled = true;
				}

				//摩訶不思議なオブジェクトを作って
				GameObject parentObject = new GameObject ("ParentList" + unitParentNum);
				
				//その親を置いといて
				headTransform = parentObject.transform;
				//その親を設定して
				headTransform.parent = transform;
				//その親のローカル座標をセンター
				headTransform.localPosition = Vector3.zero;
				//その親のローカルスケールを1
				headTransform.localScale = Vector3.one;
				//管理リストに乗っける
				listParents.Add (headTransform);
				
				tmpUIGrid = parentObject.AddComponent<UIGrid>();
				tmpUIGrid.arrangement = UIGrid.Arrangement.Horizontal;
				tmpUIGrid.cellWidth = 100.0f;
				tmpUIGrid.cellHeight = 100.0f;
				tmpUIGrid.pivot = UIWidget.Pivot.Center;
				
				//親が追加されるごとに足してく
				unitParentNum++;
			}
			
			UnitDropIconBase unitIconBase = 
				ResourceManager.CreateObject<UnitDropIconBase>(dropIconPrefab, headTransform);
			
			unitIconBase.Init(_rares[i],_count[i]);

		}

		if (uiGrid) {
			uiGrid.enabled = true;
		}


	}
}
