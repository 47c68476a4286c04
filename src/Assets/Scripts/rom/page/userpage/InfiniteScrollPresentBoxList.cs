/*
 * Builds a scrolling present box list on the shared infinite scroll base. Initialize turns the box
 * data into Present entries in reverse order, creates rows only for the first visible slots and
 * sizes the content. UpdateList then creates any missing rows for the current scroll position
 * before the base class runs. Rows are placed by list number at a fixed vertical spacing.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>プレゼントボックスリスト｜InfiniteScrollPresentBoxListItemScript.csにスクリプトで関連付けしている</summary>
public class InfiniteScrollPresentBoxList : InfiniteScrollBase {

	//プレゼントリスト順
	public List<InfiniteScrollPresentBoxListItem.Present> presents;


	public void Initialize( ManagerPageBase _mpb,List<Net.BoxData> presentList=null)
	{
		mpb = _mpb;

		// Unity's object-to-bool check is false when no prefab is assigned, so the method returns
		// after storing mpb and leaves presents and max unchanged.
		if(listItemPrefab == false){ return; }//プレファブ未登録の場合はスキップ

		//リストクリア
		ResetListItems( true );

		max = presentList.Count;

		int index = 0;
		//プレゼントリスト順
		presents = new List<InfiniteScrollPresentBoxListItem.Present>();
		// Walks the input backwards so the last received entry gets list number 0; for example, A,
		// B, C become C=0, B=1, A=2.
		for( int i = max-1 ; 0 <= i ; i-- ){
			Net.BoxData _present = presentList[i] as Net.BoxData;
			InfiniteScrollPresentBoxListItem.Present item = new InfiniteScrollPresentBoxListItem.Present(index,index,_present);
			presents.Add(item);
			index++;
		}
		
		//アイテムセット
		for(int i = 0; i< max ; i++)
		{
			if(i >= presents.Count){break;}
			InfiniteScrollPresentBoxListItem.Present data = presents[i];
			
			// Only the first viewCount rows get objects here; UpdateList creates the rest as
			// scrolling reaches them.
			if (i < table.viewCount)
			{
				SetItem(data, i);
			}
		}
		
		//アイテムの配置調整のためにサイズを設定する
		SetItemSizeParameter(max);
		
	}

	public override void Update() {
		base.Update ();

		// With an empty list there is nothing to create, so the row check is skipped.
		if (max < 1) {
			return;
		}

		UpdateList ();
	}

	/// <summary>アイテム更新・動的生成・削除</summary>
	public override void UpdateList()
	{
		int idpos = GetIdPos();
		// Rows are only checked when the scroll position index has changed since the last pass.
		if (beforeIdPos == idpos) { return; }
		beforeIdPos = idpos;

		// 子要素を列挙
		InfiniteScrollPresentBoxListItem[] itemArray = table.GetComponentsInChildren<InfiniteScrollPresentBoxListItem>();
		
		// 消えてたら出す
		int loopNum = ((table.viewCount < itemArray.Length) ? table.viewCount : itemArray.Length);
		// Visits at most viewCount slots from idpos, fewer if fewer rows exist; indices outside 0
		// to max-1 are skipped.
		for(int i=idpos; i<idpos+loopNum; i++)
		{
			if(i < 0){ continue;}
			if(i > max-1){ continue;}
			
			InfiniteScrollPresentBoxListItem.Present data = presents[i];
			
			bool isNecessary = false;
			// A slot counts as filled if any existing row already carries this list number, which
			// keeps duplicate rows from being created.
			foreach (var presentBoxListItem in itemArray)
			{
				if (presentBoxListItem.listNo == i)
				{
					isNecessary = true;
				}
			}
			if (isNecessary) { continue; }
			
			SetItem (data, i);
		}
		
		base.UpdateList();
	}
	
	/// <summary>アイテムを作成</summary>
	private void SetItem(
		InfiniteScrollPresentBoxListItem.Present _present,
		int _listNo)
	{
		GameObject go = NGUITools.AddChild(table.gameObject, listItemPrefab);
		// For example, with cellHeight 100 and cellPadiding 10, list number 2 sits at y = -30 - 2
		// * 110 = -250.
		Vector3 pos = new Vector3(0, -30 + (_listNo * -(cellHeight + cellPadiding)), 0);
		go.transform.localPosition = pos;
		go.name = _listNo.ToString();
		
		InfiniteScrollPresentBoxListItem item = go.GetComponent<InfiniteScrollPresentBoxListItem>();
		// A prefab without the item component, or a null entry, leaves no row behind.
		if (item == null || _present == null)
		{
			GameObject.DestroyObject(go);
			return;
		}
		
		item.listNo = _listNo;
		item.present = _present;
		item.mParentTrans = table.transform;
		item.manager = this.gameObject;
		item.scrollList = this;
		item.SetData(_present.boxData);
	}

}
