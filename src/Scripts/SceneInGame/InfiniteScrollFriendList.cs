/*
 * Virtualized NGUI list of friend or mail rows. Each Initialize overload wraps its data with
 * sequential indexes and creates game objects only for the first table.viewCount rows, while max
 * and SetItemSizeParameter describe the full length. As the view scrolls, Update calls UpdateList,
 * which creates rows for newly visible indexes from friends or mails, chosen by ed.friendListType.
 * Friend rows are filtered and sorted in CreateFriendList and rebuilt from friendsOrign by
 * ListSort and ListFilter; mail rows keep their dictionary order.
 */
using Net;

using System;
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollFriendList : InfiniteScrollBase
{
	#region Member Variable
    /// <summary>
    /// Set to the freshly wrapped list in Initialize; ListSort and ListFilter reassign friends to
    /// it before rebuilding.
    /// </summary>
    List<InfiniteScrollFriendListItem.Friend> friendsOrign;
    public List<InfiniteScrollFriendListItem.Friend> friends;
    public List<InfiniteScrollFriendListItem.Mail> mails;
    private UnitFilter filter;
    private InfiniteScrollItemBase.SortType sortType;
    private InfiniteScrollItemBase.SortOrder sortOrder;
	#endregion

    /// <summary>
    /// キャラ一覧リストを初期化する
    /// </summary>
    public void Initialize(List<Net.FriendData> friendList = null, int _type = 0, int _order = 1, UnitFilter _filter = null)
    {
        // The int arguments are cast directly to the enums and stored even when the prefab check
        // below returns early.
        sortType = (InfiniteScrollItemBase.SortType)_type;
        sortOrder = (InfiniteScrollItemBase.SortOrder)_order;
        filter = _filter;

        if (!listItemPrefab)
            return;

        // リスト類を初期化（存在する全てのタイルを削除
        ResetListItems();

        // リストを生成
        int countNumber = 0;
        friends = new List<InfiniteScrollFriendListItem.Friend>();
        foreach (Net.FriendData data in friendList)
        {
            Unit unit = ed.GetUnit(data.chara_id);
            // Both index arguments start as the position in the input order.
            InfiniteScrollFriendListItem.Friend friend = new InfiniteScrollFriendListItem.Friend(countNumber, countNumber, unit, data);
            friends.Add(friend);
            countNumber++;
        }
        friendsOrign = friends;
        CreateFriendList();
    }

    /// <summary>
    /// Same as the list overload, but enumerates the dictionary's values, so the order before
    /// sorting follows the dictionary.
    /// </summary>
    public void Initialize(Dictionary<string, Net.FriendData> friendList = null, int _type = 0, int _order = 1, UnitFilter _filter = null)
    {
        sortType = (InfiniteScrollItemBase.SortType)_type;
        sortOrder = (InfiniteScrollItemBase.SortOrder)_order;
        filter = _filter;

        if (!listItemPrefab)
            return;

        // リスト類を初期化（存在する全てのタイルを削除
        ResetListItems();

        // リストを生成
        int countNumber = 0;
        friends = new List<InfiniteScrollFriendListItem.Friend>();
        foreach (Net.FriendData data in friendList.Values)
        {
            Unit unit = ed.GetUnit(data.chara_id);
            InfiniteScrollFriendListItem.Friend friend = new InfiniteScrollFriendListItem.Friend(countNumber, countNumber, unit, data);
            friends.Add(friend);
            countNumber++;
        }
        friendsOrign = friends;
        CreateFriendList();
    }

    public void Initialize(Dictionary<string, Net.MailData> mailList = null)
    {
        if (!listItemPrefab)
            return;

        // リスト類を初期化（存在する全てのタイルを削除
        ResetListItems();
        // Mail rows are never filtered or sorted, so max is the dictionary's count and the order
        // is its enumeration order.
        max = mailList.Count;

        // リストを生成
        int countNumber = 0;
        mails = new List<InfiniteScrollFriendListItem.Mail>();
        foreach (Net.MailData data in mailList.Values)
        {
            InfiniteScrollFriendListItem.Mail mail = new InfiniteScrollFriendListItem.Mail(countNumber, countNumber, data);
            mails.Add(mail);
            countNumber++;
        }

        // リストの内容
        for (int itemIndex = 0; itemIndex < max; ++itemIndex)
        {
            if (itemIndex >= mails.Count)
                break;

            InfiniteScrollFriendListItem.Mail mail = mails[itemIndex];
            // Only the first viewCount mails get objects now; UpdateList creates the rest while
            // scrolling.
            if (itemIndex < table.viewCount)
                SetItem(mail, itemIndex);
        }

        // ゲームオブジェクトのパラメータを設定
        SetItemSizeParameter(max);
    }

    public override void Update()
    {
        base.Update();

        // アイテムが1以下の場合は表示エリアが決定しない
        if (max < 1)
            return;

        // リストの更新
        UpdateList();
    }

    /// <summary>
    /// リストの更新
    /// </summary>
    public override void UpdateList()
    {
        int idPos = GetIdPos();

        // Does nothing unless the top index has changed since the last call.
        if (beforeIdPos == idPos)
            return;
        beforeIdPos = idPos;

        InfiniteScrollFriendListItem[] items = table.GetComponentsInChildren<InfiniteScrollFriendListItem>();
        // The window is limited to rows that exist: the smaller of table.viewCount and the current
        // child item count.
        int viewCount = table.viewCount < items.Length ? table.viewCount : items.Length;

        ExternalData.FriendListType friendlisttype = ed.friendListType;

        // 出てきそうなリストアイテムの内容を入れ替える
        for (int itemInde = idPos - 1; itemInde < idPos + viewCount; ++itemInde)
        {
            // Indexes idPos-1 through idPos+viewCount-1 are checked, one row of margin above. With
            // idPos 5 and viewCount 4 that is 4 to 8, minus indexes out of range or already
            // present.
            if (itemInde < 0)
                continue;
            if (itemInde > max - 1)
                continue;

            bool exsist = false;
            foreach (InfiniteScrollFriendListItem listItem in items)
            {
                if (listItem.listNo == itemInde)
                    exsist = true;
            }
            if (exsist)
                continue;

            // The backing list follows ed.friendListType, so it must match the Initialize overload
            // that was used.
            if (friendlisttype != ExternalData.FriendListType.MailBox)
            {

                InfiniteScrollFriendListItem.Friend friend = friends[itemInde];
                SetItem(friend, itemInde);
            }
            else
            {
                InfiniteScrollFriendListItem.Mail mail = mails[itemInde];
                SetItem(mail, itemInde);
            }
        }
        base.UpdateList();
    }

    /// <summary>
    /// キャラ一覧リストを作る
    /// </summary>
    private void CreateFriendList()
    {
		// リスト類を初期化（存在する全てのタイルを削除
        ResetListItems();
        // Filtering runs before sorting and max is taken from the result, so the scroll length
        // counts only rows that pass the filter.
        if (filter != null)
            friends = InfiniteScrollFriendListItem.Friend.FilterList(friends, filter);
        friends = InfiniteScrollFriendListItem.Friend.SortList(friends, sortType, sortOrder);

		max = friends.Count;

		// リストの内容
		for (int itemIndex = 0; itemIndex < max; ++itemIndex)
		{
			InfiniteScrollFriendListItem.Friend friend = friends[itemIndex];
			if (itemIndex < table.viewCount)
				SetItem(friend, itemIndex);
		}

        // ゲームオブジェクトのパラメータを設定
        SetItemSizeParameter(max);
    }

    /// <summary>
    /// リストアイテムに各種情報を入れる
    /// </summary>
    /// <param name="_friend"></param>
    /// <param name="_listNo"></param>
    private void SetItem(InfiniteScrollFriendListItem.Friend _friend, int _listNo)
    {
        GameObject addGameObject = NGUITools.AddChild(table.gameObject, listItemPrefab);
        // Rows are placed at y = -30 - listNo*(cellHeight+cellPadiding); with a height of 100 and
        // padding of 10, row 2 lands at -250.
        Vector3 addPosition = new Vector3(0, -30 + _listNo * -(cellHeight + cellPadiding), 0);
        addGameObject.transform.localPosition = addPosition;

        // Named by its index so the object name matches listNo.
        addGameObject.name = _listNo.ToString();

        InfiniteScrollFriendListItem item = addGameObject.GetComponent<InfiniteScrollFriendListItem>();
        // A prefab without the item component, or null row data, leaves no object behind.
        if (item == null || _friend == null)
        {
			UnityEngine.Object.DestroyObject(addGameObject);
            return;
        }
        item.listNo = _listNo; 
        item.friend = _friend;
        item.mParentTrans = table.transform;
        item.manager = this.gameObject;
        item.scrollList = this;
        item.SetFriendData();
    }

    private void SetItem(InfiniteScrollFriendListItem.Mail _mail, int _listNo)
    {
        GameObject addGameObject = NGUITools.AddChild(table.gameObject, listItemPrefab);
        Vector3 addPosition = new Vector3(0, -30 + _listNo * -(cellHeight + cellPadiding), 0);
        addGameObject.transform.localPosition = addPosition;

        addGameObject.name = _listNo.ToString();

        InfiniteScrollFriendListItem item = addGameObject.GetComponent<InfiniteScrollFriendListItem>();
        if (item == null || _mail == null)
        {
            UnityEngine.Object.DestroyObject(addGameObject);
            return;
        }
        item.listNo = _listNo;
        item.mail = _mail;
        item.mParentTrans = table.transform;
        item.manager = this.gameObject;
        item.scrollList = this;
        item.SetMailData();
    }

    public void ListSort(InfiniteScrollItemBase.SortType _type, InfiniteScrollItemBase.SortOrder _order)
    {
        // No rebuild happens when type and order are unchanged; otherwise friends is reset from
        // friendsOrign, then filtered and sorted again.
        if (sortType == _type && sortOrder == _order)
            return;

        sortType = _type;
        sortOrder = _order;

        friends.Clear();
        friends = friendsOrign;
        CreateFriendList();
    }

    public void ListFilter(UnitFilter _filter)
    {
        // A filter equal by == to the current one skips the rebuild.
        if( filter == _filter )
            return;

        filter  = _filter;

        friends.Clear();
        friends = friendsOrign;
        CreateFriendList();
    }
}
