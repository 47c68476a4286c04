/*
 * Builds one multi-room row per friend from a dictionary and keeps only nearby rows instantiated
 * as the table scrolls. Initialize gives each friend its enumeration index as both listNo and
 * menuId. CreateMultiRoomList then creates objects for the first viewCount rows. On each Update,
 * once max is non-zero, UpdateList fills in rows around the current scroll index that have no
 * object yet. Rows sit at y = -listNo * (cellHeight + cellPadiding).
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollMultiRoomList : InfiniteScrollBase
{
	public List<InfiniteScrollMultiRoomListItem.MultiRoomList>	multiRooms;

	// 初期化
	public void Initialize(Dictionary<string, Net.FriendData> friendList = null)
	{
		// Without a row prefab nothing is reset or built.
		if (!listItemPrefab)
		{
			return;
		}

		// 表示を初期化
		ResetListItems(true);

		int index = 0;
		multiRooms = new List<InfiniteScrollMultiRoomListItem.MultiRoomList>();
		// A null dictionary leaves multiRooms empty, so max becomes 0 and Update skips UpdateList.
		if (friendList != null)
		{
			foreach (Net.FriendData f in friendList.Values) // フレンドを回す
			{
				var multi = new InfiniteScrollMultiRoomListItem.MultiRoomList(index, index, f);
				multiRooms.Add(multi);
				++index;
			}
		}

		CreateMultiRoomList();
	}

	#region UnityFunction

	// 更新
	public override void Update()
	{
		base.Update();

		if (max < 1)
		{
			return;
		}

		UpdateList();
	}

	#endregion

	#region Function

	/// <summary>
	/// 現在位置~一個先までの表示を確かめて，最新の状態にする
	/// </summary>
	public override void UpdateList()
	{
		int currentIdPos = GetIdPos();

		// Work only happens when the scroll index changes, not on every frame.
		if (beforeIdPos == currentIdPos)
		{
			return;
		}
		beforeIdPos = currentIdPos;

		// 現在設定されているMultiRoomListItemを取得
		InfiniteScrollMultiRoomListItem[] currentSetFriends = table.GetComponentsInChildren<InfiniteScrollMultiRoomListItem>();

		// Checks from one row above the current index up to min(viewCount, existing rows) rows
		// ahead; e.g. index 5 with 4 rows checks 4 through 8, skipping indexes outside 0..max-1
		// and rows that already have an object.
		int counter = table.viewCount < currentSetFriends.Length ? table.viewCount : currentSetFriends.Length;
		// 一個前の位置を見る
		for (int i = currentIdPos - 1; i < (currentIdPos + counter); ++i)
		{
			// listの範囲内から外れたら返す
			if (i < 0)			continue;
			if (i > max - 1)	continue;

			var current = multiRooms[i];

			bool isItemSet = false;
			foreach (InfiniteScrollMultiRoomListItem item in currentSetFriends)
			{
				if (item.listNo == i)
				{
					isItemSet = true;
				}
			}

			// 何もセットされてなかったら新しくセットする
			if (isItemSet)
			{
				continue;
			}

			SetItem(current, i);
		}

		// 追加を反映する
		base.UpdateList();
	}

	/// <summary>
	/// マルチルームリストを作成
	/// </summary>
	private void CreateMultiRoomList()
	{
		// 表示を初期化
		ResetListItems(true);

		max = multiRooms.Count;
		for (int i = 0; i < max; ++i)
		{
			var current = multiRooms[i];

			// 表示数内かどうか
			if (i < table.viewCount)
			{
				SetItem(current, i);
			}
		}
		// 初期位置格納
		SetItemSizeParameter(max);
	}

	/// <summary>
	/// 項目をセット
	/// </summary>
	/// <param name="_menu"></param>
	/// <param name="_listNo"></param>
	private void SetItem(InfiniteScrollMultiRoomListItem.MultiRoomList _menu, int _listNo)
	{
		GameObject currentObj = NGUITools.AddChild(table.gameObject, listItemPrefab);
		// e.g. listNo 3 with cellHeight 120 and padding 20 gives y = -420.
		Vector3 tmpPos = new Vector3(0, _listNo * -(cellHeight + cellPadiding), 0);
		currentObj.transform.localPosition = tmpPos;

		currentObj.name = _listNo.ToString();
		InfiniteScrollMultiRoomListItem item = currentObj.GetComponent<InfiniteScrollMultiRoomListItem>();

		// 失敗
		if (item == null || _menu == null)
		{
			// A prefab without the row component, or a null entry, leaves no object behind.
			DestroyObject(currentObj);
			return;
		}

		item.listNo		= _listNo;
		item.multiRoomList = _menu;
		item.mParentTrans = table.transform;
		item.manager	= gameObject;
		item.scrollList = this;

		item.SetData();
	}
	#endregion
}
