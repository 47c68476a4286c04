/*
 * Builds and keeps up a virtually scrolled list of missions under an NGUI table. Initialize sorts
 * the mission-to-cleared dictionary with SortByMissionList, keeps the entries present in
 * ed.missionInfoList, and creates a row for each, numbered by kept position. Every frame, Update
 * calls UpdateList, which adds rows for visible positions that lack one. The stored mode goes to
 * every new row, and ModeChange updates both the existing rows and that stored value.
 */
using System.Collections.Generic;

using UnityEngine;

public class InfiniteScrollMissionList : InfiniteScrollBase
{
    /// <summary>
    /// Each element's index equals its listNo, because UpdateList reads missions[i] by visible
    /// position.
    /// </summary>
    public List<InfiniteScrollMissionListItem.Mission> missions;
    private MissionListItem.MissionListViewMode mode;

    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="_mpb">バックエンドとなるManagerPageBase</param>
    /// <param name="_category">ステージカテゴリ(生成するミッションのステージによるフィルタリングに使用する)</param>
    /// <param name="_missionList">ミッションリスト作成用の辞書->if "mission:完了済み(=クリアフラグとしてつかう)" </param> 
    public void Initialize(ManagerPageBase _mpb, int _category, Dictionary<int, bool> _missionList)
    {
        try
        {
            mode = MissionListItem.MissionListViewMode.Main;
            mpb = _mpb;
            // Leaves existing rows and max untouched, though mode and mpb have already been reset.
            if (!listItemPrefab) return;  // リストアイテムが未設定なら終わり

            ResetListItems();

            max = _missionList.Count;
            missions = new List<InfiniteScrollMissionListItem.Mission>();
            // Advances only for kept missions, so listNo values run from 0 to missions.Count-1
            // with no gaps.
            int count = 0;
            List<KeyValuePair<int, bool>> list = InfiniteScrollBase.SortByMissionList(_missionList);
            foreach (KeyValuePair<int, bool> iter in list)
            {
                if (ed.missionInfoList.ContainsKey((uint)iter.Key))
                {
                    InfiniteScrollMissionListItem.Mission mission = new InfiniteScrollMissionListItem.Mission(count, (uint)iter.Key, ed.GetMissionInfo((uint)iter.Key), iter.Value);
                    SetItem(mission, count);
                    missions.Add(mission);
                    ++count;
                }
            }
            // Replaces the provisional raw input count with the kept count, which bounds the
            // positions UpdateList may fill.
            max = missions.Count;
            SetItemSizeParameter(max);
        }
        catch (UnityException) { }
    }

    // item側のStart
    public void Start()
    {
        InfiniteScrollMissionListItem[] scripts = table.GetComponentsInChildren<InfiniteScrollMissionListItem>();
        foreach (var s in scripts)
        {
            s.Start();
        }
    }

    public override void Update()
    {
        base.Update();
        if (max < 1) return;  // ミッションが設定されていないため、略

        UpdateList();
    }

    public override void UpdateList()
    {
        // Nothing is rebuilt until the first visible position from GetIdPos changes. The window
        // size num is the smaller of table.viewCount and the rows present: with 12 rows and
        // viewCount 9, positions idsPos to idsPos+8 are checked, skipping any below 0 or past
        // max-1.
        int idsPos = GetIdPos();
        if (beforeIdPos == idsPos)
        {   // 前回と表示位置が変わってない時は表示更新リストを処理しない。
            return;
        }
        beforeIdPos = idsPos;

        InfiniteScrollMissionListItem[] scripts = table.GetComponentsInChildren<InfiniteScrollMissionListItem>();
        int num = table.viewCount < scripts.Length ? table.viewCount : scripts.Length;
        for (int i = idsPos; i < idsPos + num; ++i)
        {
            if (i < 0) continue;
            if (i > max - 1) continue;
            InfiniteScrollMissionListItem.Mission mission = missions[i];
            bool setFlag = false;
            // Matching on listNo keeps a position from getting a second row.
            foreach (var s in scripts)
            {
                if (s.listNo == mission.listNo)
                {
                    setFlag = true;
                }
            }
            if (setFlag) continue;
            SetItem(mission, i);
        }
        base.UpdateList();
    }

    private void SetItem(InfiniteScrollMissionListItem.Mission _mission, int _listNo)
    {
        GameObject obj = NGUITools.AddChild(table.gameObject, listItemPrefab);
        // The y offset is -30 - listNo * (cellHeight + cellPadiding); with cellHeight 140 and
        // cellPadiding 0, listNo 3 lands at -450.
        Vector3 localPos = new Vector3(0, (-1 * 30f) + _listNo * -(cellHeight + cellPadiding), 0);
        obj.transform.localPosition = localPos;
        obj.name = _listNo.ToString();
        var script = obj.GetComponent<InfiniteScrollMissionListItem>();
        // Destroys the already-added child so that a row without the item component or without a
        // mission does not remain.
        if (script == null || _mission == null)
        {
            GameObject.DestroyObject(obj);
            return;
        }
        script.listNo = _listNo;
        script.mission = _mission;
        script.mParentTrans = table.transform;
        script.manager = gameObject;
        script.scrollList = this;
        // New rows take the list's current mode, which covers rows created after a ModeChange.
        script.SetMainMode(mode);
        script.SetData(ed.userInfo.IsNewMission(_mission.missionId), _mission.clear, (uint)ed.userInfo.selectMissionData.stage_id, (uint)ed.userInfo.selectMissionData.stage_public_id, _mission.missionId, _mission.missionInfo);
    }

    public void ModeChange(MissionListItem.MissionListViewMode _mode)
    {
        InfiniteScrollMissionListItem[] scripts = table.GetComponentsInChildren<InfiniteScrollMissionListItem>();
        foreach (var s in scripts)
        {
            s.ModeChange(_mode);
        }
        mode = _mode;
    }
}
