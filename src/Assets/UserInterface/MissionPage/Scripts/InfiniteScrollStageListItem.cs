/*
 * Builds one row of an infinite-scroll stage list. On Awake it instantiates stagePrefab under
 * itself and picks the row's display component: a StageListItem if the prefab has one, otherwise a
 * StageEventListItem. SetData forwards the stage values to whichever component was found. The
 * click handlers play the select sound, then pass this row and a screen-transition callback to um.
 * For story and hard clicks the transition is chosen from the mission page's current level rather
 * than from which handler fired; event clicks always use the event transition.
 */
using UnityEngine;

public class InfiniteScrollStageListItem : InfiniteScrollItemBase
{
    public const float LIST_ITEM_MARGIN = 140.0f;
    private Transform m_transform;

    public InfiniteScrollStageList scrollList;
    public GameObject stagePrefab;

    public Stage stage;

    private StageListItem storyItem;
    private StageEventListItem eventItem;

    public InfiniteScrollStageListItem()
    {
    }

    public override void Awake()
    {
        base.Awake();

        m_transform = transform;

        // prefabを生成.
        GameObject prefabObj = Instantiate(stagePrefab) as GameObject;
        Transform prefabTransform = prefabObj.transform;

        // Reparenting keeps the prefab's world transform, so scale and local position are reset
        // right after to sit it exactly on this row.
        prefabTransform.parent = m_transform;
        prefabTransform.localScale = Vector3.one;

        prefabTransform.localPosition = Vector3.zero;

        // GetComponentInChildren also checks this object itself. The story component wins when
        // both exist, and eventItem is looked up only when it is missing. stagePrefab must carry
        // one of the two, because SetData uses eventItem whenever storyItem is null.
        storyItem = GetComponentInChildren<StageListItem>();

        if ( storyItem == null )
        {
            eventItem = GetComponentInChildren<StageEventListItem>();
        }
    }

    public void SetData( bool _new, bool _clear, uint _imageId, uint _stageId, string _stageName, Net.StageOpenData stageOpenData )
    {
        // Only event rows receive stageOpenData; story rows are given the other five values.
        if ( storyItem == null )
        {
            eventItem.SetState( _new, _clear, _imageId, _stageId, _stageName, stageOpenData );
        }
        else
        {
            storyItem.SetTypeStageList( _new, _clear, _imageId, _stageId, _stageName );
        }
    }

    public override void Update()
    {
        base.Update();
    }

    public void OnClickSelectStoryStage()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        // Both story and hard click handlers branch on the page's mission level, so either one
        // reaches the Normal or Hard transition depending on that level.
        if (scrollList.mpb.missionPageManager.missionLevel == MissionPageManager.MissionLevel.Normal)
        {
            um.OnClickSelectStoryStage(this, () => { scrollList.mpb.sm.TransitTo(TransitMode.Mission_Story_Mission_Normal, false); });
        }
        else
        {
            um.OnClickSelectHardStage(this, () => { scrollList.mpb.sm.TransitTo(TransitMode.Mission_Story_Mission_Hard, false); });
        }
    }

    public void OnClickSelectHardStage()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        if (scrollList.mpb.missionPageManager.missionLevel == MissionPageManager.MissionLevel.Normal)
        {
            um.OnClickSelectStoryStage(this, () => { scrollList.mpb.sm.TransitTo(TransitMode.Mission_Story_Mission_Normal, false); });
        }
        else
        {
            um.OnClickSelectHardStage(this, () => { scrollList.mpb.sm.TransitTo(TransitMode.Mission_Story_Mission_Hard, false); });
        }
    }

    public void OnClickSelectEventStage()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        um.OnClickSelectEventStage(this, () => { scrollList.mpb.sm.TransitTo(TransitMode.Mission_Event_Mission, false); });
    }
    #region InfiniteScrollStageListItem
    [System.Serializable]
    public class Stage
    {
        public int listNo;
        public int index;
        public StageData stageData;
        public bool clear;
        public bool isNew;


        public Stage(int _listNo, int _index, StageData _stageData, bool _clear, bool _isNew)
        {
            listNo = _listNo;
            index = _index;
            stageData = _stageData;
            clear = _clear;
            isNew = _isNew;
        }
    }
    #endregion
}
