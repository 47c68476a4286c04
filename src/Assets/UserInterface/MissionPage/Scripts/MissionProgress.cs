/*
 * Serializable progress data: the current story mission, the next (or, when cleared, last
 * attempted) story mission, and a list of event missions. Each Stage holds stage and mission IDs,
 * an int clear flag and open/close dates. The dates default to 0 unless the five-argument
 * constructor is used.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MissionProgress
{
    [Serializable]
    public class Stage
    {
        public int stageId;
        public uint missionId;
        public int clear;                   // Is Stage Cleared? （クリア判定 使用するのはコレ、、、敵全滅かスタンプ３つ）

        #region MISSION_CAMPAIGN
        public int openDate;
        public int closeDate;
        /// <summary>
        /// A parameterless constructor so serializers can create instances; it leaves every field
        /// at its default, zero.
        /// </summary>
        public Stage( )
        {

        }
        public Stage(int _stageId, uint _missionId, int _clear)
        {
            stageId = _stageId;
            missionId = _missionId;
            clear = _clear;
            openDate = 0;
            closeDate = 0;
        }
        #endregion MISSION_CAMPAIGN

        public Stage(int _stageId, uint _missionId, int _clear, int _openDate, int _closeDate)
        {
            stageId = _stageId;
            missionId = _missionId;
            clear = _clear;
            openDate = _openDate;
            closeDate = _closeDate;
        }

        /// <summary>
        /// Only exactly 1 counts as cleared; 0, negative or larger values all read as not cleared.
        /// </summary>
        public bool IsClear()
        {
            return clear == 1;
        }
    }

    public Stage storyMissionCurrent;           // 現在のミッション
    public Stage storyMissionNext;          // 次またはクリア済みの場合前回挑戦したミッション
    public List<Stage> eventMission = new List<Stage>();

}
