/*
 * Shows the subject header for a selected mission. SetMissionData activates one of three header
 * variants by category: 0 is story, 2 is hard and 1 is event; any other value hides all three. It
 * fills each variant's stage label from the "common_name_374" language template with the public
 * stage ID. Story and hard use the mission's name directly. Event looks up the MissionInfo by
 * mission ID and uses its language title. The detail button is shown only when a callback is
 * given, and OnClickSubMissionDetail invokes that stored callback.
 */
using UnityEngine;
using System;

public class MissionSubject : LanguageUtil
{
    [Serializable]
    public class Param
    {
        public UILabel stage;   // ステージ名
        public UILabel mission; // ミッション名
    }

    public GameObject storyMissionObject;       // ストーリー版 Subject
    public GameObject hardMissionObject;
    public GameObject eventMissionObject;       // イベント版 Subject

    public GameObject subMissionDetailButton;

    public Param storyMissionParam;
    public Param hardMissionParam;
    public Param eventMissionParam;

    public Action callback;

    public void SetMissionData( SelectMissionData _selectMissionData, Action _callback = null )
    {
        storyMissionObject.SetActive(_selectMissionData.category == 0);
        hardMissionObject.SetActive(_selectMissionData.category == 2);
        eventMissionObject.SetActive(_selectMissionData.category == 1);
        subMissionDetailButton.SetActive(_callback != null);

        // Unity's object bool check, false for a missing or destroyed label, so each variant may
        // leave either label unassigned.
        if (storyMissionParam.stage)
        {
            storyMissionParam.stage.text = string.Format(ed.GetLanguageData("common_name_374"), _selectMissionData.stage_public_id);
        }
        if (storyMissionParam.mission)
        {
            storyMissionParam.mission.text = _selectMissionData.name;
        }
        if (hardMissionParam.stage)
        {
            hardMissionParam.stage.text = string.Format(ed.GetLanguageData("common_name_374"), _selectMissionData.stage_public_id);
        }
        if (hardMissionParam.mission)
        {
            hardMissionParam.mission.text = _selectMissionData.name;
        }
        if (eventMissionParam.stage)
        {
            eventMissionParam.stage.text = string.Format(ed.GetLanguageData("common_name_374"), _selectMissionData.stage_public_id);
        }
        if (eventMissionParam.mission)
        {
            MissionInfo missionInfo = ed.GetMissionInfo((uint)_selectMissionData.mission_id);
            eventMissionParam.mission.text = ed.GetLanguageData(missionInfo.langMissionTitleId);
        }

        // Stored last and replaced on every call; passing no callback clears it, so a later click
        // does nothing.
        this.callback = _callback;
    }

    #region システムで出すポップアップのボタンのイベント
    public void OnClickSubMissionDetail()
    {
        if (callback != null)
        {
            callback();
        }
    }
    #endregion システムで出すポップアップのボタンのイベント
}
