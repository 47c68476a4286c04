/*
 * Builds a scrolling help menu from either top-level or sub-level help entries, turning each entry
 * into a Menu with a localized title and creating row objects only as they are needed. Initialize
 * clears the rows, stores every menu and creates only the first viewCount rows. Update then calls
 * UpdateList each frame, which adds any row still missing near the current scroll index. SetItem
 * places each row by its list index and links it back to this list.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfiniteScrollOtherHelpList : InfiniteScrollBase
{
    public List<InfiniteScrollOtherHelpListItem.Menu> menus;
    public GameObject helpListItemPrefabs;

    public HelpMainDirectory selectHelpMainDirectory{ get; set; }
    public HelpSubDirectory selectHelpSubDirectory { get; set; }

    // ヘルプ大カテゴリビューリスト
    public void Initialize(List<HelpMainDirectory> _mainHelpList)
    {
        // max is set before the empty check, so an empty list leaves max at 0 and Update stops
        // early; the previous rows and menus are not reset in that case.
        max = _mainHelpList.Count;
        if (max < 1) { return; }

        ResetListItems(true);

        menus = new List<InfiniteScrollOtherHelpListItem.Menu>();
        for (int i = 0; i < max; i++)
        {
            int no = i;
            string title = ed.GetLanguageData(_mainHelpList[i].LangId);
            InfiniteScrollOtherHelpListItem.Menu item = new InfiniteScrollOtherHelpListItem.Menu(no, title, _mainHelpList[i]);

            menus.Add(item);

            // Only the first viewCount entries get row objects here; the rest are created later by
            // UpdateList as the list scrolls.
            if (i < table.viewCount){ SetItem(item, i); }
        }

        SetItemSizeParameter(max);
    }

    // ヘルプ小カテゴリビューリスト
    public void Initialize(List<HelpSubDirectory> _subHelpList)
    {
        max = _subHelpList.Count;
        if (max < 1) { return; }

        ResetListItems(true);

        menus = new List<InfiniteScrollOtherHelpListItem.Menu>();
        for (int i = 0; i < max; i++)
        {
            int no = i;
            string title = ed.GetLanguageData(_subHelpList[i].m_titleLangId);
            InfiniteScrollOtherHelpListItem.Menu item = new InfiniteScrollOtherHelpListItem.Menu(no, title, _subHelpList[i]);

            menus.Add(item);

            if (i < table.viewCount) { SetItem(item, i); }
        }

        SetItemSizeParameter(max);
    }

    // 更新
    public override void Update()
    {
        base.Update();
        if (max < 1) { return; }

        UpdateList();
    }

    // リスト項目の更新
    public override void UpdateList()
    {
        int idPos = GetIdPos();
        // beforeIdPos holds the last index handled, so rows are only looked at when the scroll
        // index changes.
        if (beforeIdPos == idPos) { return; }
        beforeIdPos = idPos;

        InfiniteScrollOtherHelpListItem[] parts = table.GetComponentsInChildren<InfiniteScrollOtherHelpListItem>();

        int len = ((table.viewCount < parts.Length) ? table.viewCount : parts.Length);

        // The range starts one row above idPos: with idPos 5 and len 8 it checks indices 4 to 12,
        // and skips any index outside 0 to max-1.
        for (int i = idPos - 1; i < idPos + len; i++)
        {
            if (i < 0) { continue; }
            if (i >= max) { continue; }

            InfiniteScrollOtherHelpListItem.Menu item = menus[i];

            bool isAdd = false;
            // A row whose listNo already exists as a child is skipped, so scrolling back over
            // created rows never adds duplicates.
            foreach (InfiniteScrollOtherHelpListItem part3 in parts)
            {
                if (part3.listNo == i) { isAdd = true; }
            }
            if (isAdd) { continue; }

            SetItem(item, i);
        }
        base.UpdateList();
    }

    // アイテム取得
    void SetItem(InfiniteScrollOtherHelpListItem.Menu _menu, int _listNo)
    {
        GameObject go = NGUITools.AddChild(table.gameObject, helpListItemPrefabs);
        // Rows stack downward from y = -30. With cellHeight 100 and cellPadiding 10, row 3 sits at
        // -30 - 3 * 110 = -360.
        Vector3 loc = new Vector3(0.0f, -30.0f + (float)_listNo * -(cellHeight + cellPadiding), 0.0f);
        go.transform.localPosition = loc;
        go.name = _listNo.ToString();

        InfiniteScrollOtherHelpListItem item = go.GetComponent<InfiniteScrollOtherHelpListItem>();
        // The new child is destroyed again if the prefab has no row component or the menu is null,
        // so no half-set row stays in the table.
        if (item == null || _menu == null){
            DestroyObject(go);  // 削除
            return;
        }

        item.listNo       = _listNo;
        item.menu         = _menu;
        item.mParentTrans = table.transform;
        item.manager      = this.gameObject;
        item.scrollList   = this;
        item.SetData(_menu.listNo, _menu.listTitle);
    }
}
