/*
 * Builds a scrolling list of stage entries for one category, keeping only entries whose stage data
 * exists and whose stage and mission are both open, sorted by descending stage id. Initialize
 * fills the stages list and creates items for the first visible rows. Update then calls UpdateList
 * every frame while max is at least one. UpdateList creates items only for rows in the visible
 * window that have no item yet, each placed by its list number.
 */
using UnityEngine;
using System.Collections.Generic;
using P31RestKit;
using ExitGames.Client.Photon;

public class InfiniteScrollStageList : InfiniteScrollBase
{
    public List<InfiniteScrollStageListItem.Stage> stages;
    
    public InfiniteScrollStageList()
    {
    }

    public void Initialize( ManagerPageBase _mpb, int _category, Dictionary<int, bool> stageList = null )
    {
        mpb = _mpb;

        // Without a prefab this returns before stages is created.
        if ( !listItemPrefab ) { return; }

        ResetListItems(true);

        if ( stageList == null ) { stageList = new Dictionary<int, bool>(); }

        // max counts every entry passed in, including ones dropped below, so UpdateList also
        // checks stages.Count before indexing.
        max = stageList.Count;

        stages = new List<InfiniteScrollStageListItem.Stage>();

        var idx = 0;

        foreach ( KeyValuePair<int, bool> _item in stageList )
        {
            var stage = ed.GetStageData( (GameConfig.StageCategory)_category, _item.Key );

            if ( stage != null )
            {
                if ( ed.IsOpenStage((uint)stage.id) && ed.IsOpenMission((GameConfig.StageCategory)_category, (uint)stage.id ) )
                {
                    // idx counts only accepted stages, in dictionary order, before sorting.
                    var item = new InfiniteScrollStageListItem.Stage( idx, idx, stage, _item.Value, ed.IsNewStage( (GameConfig.StageCategory)_category, (uint)stage.id ) );
                    stages.Add(item);
                    idx++;
                }
            }
            else
            {
            }
        }

        // ソートする
        stages.Sort( (x, y) =>
                {
                    // Higher ids come first: with x id 3 and y id 7 the result is 4, so 7 sorts
                    // ahead of 3.
                    return y.stageData.id - x.stageData.id;
                }
            );

        // Only as many items as the table can show are created here; UpdateList creates the rest
        // as scrolling reaches them.
        var n = Mathf.Min( stages.Count, table.viewCount );

        for (var i = 0; i < n; ++i)
        {
            SetItem( stages[i], i );
        }

        SetItemSizeParameter(stages.Count);
    }

    public override void Update()
    {
        base.Update();

        if ( max < 1 )
        {
            return;
        }

        UpdateList();
    }


    public override void UpdateList()
    {
        var idPos = GetIdPos();
        if (beforeIdPos == idPos) { return; }

        beforeIdPos = idPos;


        var items = table.GetComponentsInChildren<InfiniteScrollStageListItem>();
        // The window starts at idPos, so idPos 5 with count 4 checks rows 5 to 8.
        var count = (table.viewCount < items.Length) ? table.viewCount : items.Length;

        for (var i = idPos; i < idPos + count; ++i)
        {
            if (i < 0) { continue; }
            if (i > max - 1) { continue; }

            if (stages.Count < i + 1)
            {
                continue;
            }
            var stage = stages[i];

            if (stage == null)
            {
                continue;
            }

            var isFind = false;
            foreach (var item2 in items)
            {
                if (item2.listNo == i)
                {
                    isFind = true;
                }
            }

            // A row that already has an item is skipped, so no duplicate is created.
            if (isFind) { continue; }

            SetItem(stage, i);
        }

        base.UpdateList();
    }

    private void SetItem(InfiniteScrollStageListItem.Stage _stage, int _listNo)
    {
        var item = NGUITools.AddChild(table.gameObject, listItemPrefab);
        // With cellHeight 100 and padding 10, row 2 sits at y = -30 - 220 = -250.
        var loc = new Vector3(0f, -30f + (_listNo * -(cellHeight + cellPadiding)), 0f);
        item.transform.localPosition = loc;
        item.name = _listNo.ToString();

        var inItem = item.GetComponent<InfiniteScrollStageListItem>();

        if (inItem == null || _stage == null || _stage.stageData == null )
        {
            DestroyObject(item);
            return;
        }

        inItem.listNo = _listNo;
        inItem.stage = _stage;
        inItem.mParentTrans = table.transform;
        inItem.manager = this.gameObject;
        inItem.scrollList = this;

        var stageOpenData = ed.GetOpenStage( (uint)_stage.stageData.id );

        inItem.SetData( _stage.isNew, _stage.clear, (uint)_stage.stageData.imageId, (uint)_stage.stageData.publicID, ed.GetLanguageData(_stage.stageData.langStageNameId), stageOpenData );
    }
}
