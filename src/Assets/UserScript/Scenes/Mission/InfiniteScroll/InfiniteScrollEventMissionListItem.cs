/*
 * Wraps one MissionListItem inside a row of the infinite scroll. Awake creates missionPrefab under
 * this transform and caches the MissionListItem found among its children. The later calls pass
 * data and view modes straight to that item. A tap plays the select sound and hands this row to
 * um.OnClickSelectEventMission, together with a callback that moves to Mission_PlayMode through
 * scrollList.mpb.sm.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class InfiniteScrollEventMissionListItem : InfiniteScrollItemBase
{
    public const float LIST_ITEM_MARGIN = 140.0f;
    private Transform m_transform;
    public InfiniteScrollEventMissionList scrollList;
    public GameObject missionPrefab;
    public Mission mission;
    private MissionListItem item;

    [Serializable]
    public class Mission
    {
        public int listNo;
        public uint missionId;
        public MissionInfo missionInfo;
        public bool clear;

        public Mission(int _listNo, uint _missionId, MissionInfo _missionInfo, bool _clear)
        {
            listNo = _listNo;
            missionId = _missionId;
            missionInfo = _missionInfo;
            clear = _clear;
        }
    }

    public override void Awake()
    {
        base.Awake();
        m_transform = transform;
        GameObject mIns = Instantiate(missionPrefab);
        Transform mTm = mIns.transform;
        mTm.parent = m_transform;
        mTm.localScale = Vector3.one;
        mTm.localPosition = Vector3.zero;
        // Parenting comes before the lookup, so GetComponentInChildren also searches the newly
        // created instance.
        item = GetComponentInChildren<MissionListItem>();
    }

    public void SetData(bool _new, bool _clear, uint _stageId, uint _publicStageId, uint _missionId, MissionInfo _missionInfo, List<uint> _campaigns = null)
    {
        item.SetState(_new, _clear, _stageId, _publicStageId, _missionId, _missionInfo, _campaigns);
    }

    /// <summary>
    /// SetMainMode and ModeChange both pass the mode unchanged to item.ModeChange.
    /// </summary>
    public void SetMainMode(MissionListItem.MissionListViewMode _mode)
    {
        item.ModeChange(_mode);
    }

    public void ModeChange(MissionListItem.MissionListViewMode _mode)
    {
        item.ModeChange(_mode);
    }

    public void Start()
    {
        // This row's Start calls item.Start directly.
        item.Start();
    }

    public override void Update()
    {
        base.Update();
    }

    public void OnClickSelectEventMission()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        um.OnClickSelectEventMission(this,
            () =>
            {
                scrollList.mpb.sm.TransitTo(TransitMode.Mission_PlayMode);
            });
    }
}
