/*
 * Drives one arena team panel with three unit slots and a total-HP label. SetDeckMembers fills
 * them from the player's own PvP teams, and SetOpponentDeckMembers fills them from an opponent's
 * members. Each fill method first writes ed.arenaDeckType, and the switch that follows reads it to
 * show or hide the team-number anchor. Each then applies the shared ed.tabItemTypePvPLocation to
 * TabItem. The tab buttons change that shared setting and call UpdateTabType. The arrow buttons
 * move the roll list reached through the current scene's page manager, wrapping over arenaListMax
 * positions.
 */
using System;
using System.Collections.Generic;

using Net;

public class ArenaListItem : LanguageUtil
{
    public UnityEngine.GameObject teamNoObject;

    public UILabel deckNo;
    public UILabel totalHp;

    public TabItemPvP TabItem;

    //各親オブジェクト
    public UnityEngine.GameObject TeamNumberAnchor;
    public UnityEngine.GameObject UnitListObjectAnchor;

    public UISprite LeftButton;
    public UISprite RightButton;

    /// <summary>
    /// Number of positions the arrow buttons cycle through; with 5, the right button goes from 4 to
    /// 0 and the left button goes from 0 to 4.
    /// </summary>
    public int arenaListMax = 5;
	
	/// <summary>
	/// Re-read through sm.GetNowSceneCache() on every access and never cached here.
	/// </summary>
	public ManagerPageBase _mpb { get { return sm.GetNowSceneCache(); } }

    public void SetDeckMembers(int _team_no)
    {
        ed.arenaDeckType = ExternalData.ArenaDeckType.Location;

        var team_count = ed.getPvPTeamCount;

        // Shows the team name, a slash, then the team count, as in "name/5" when there are 5
        // teams.
        deckNo.text = ed.GetPvPTeamName((uint)_team_no) + "/" + team_count.ToString();
        totalHp.text = ed.GetPvPTeamTotalHp((uint)_team_no).ToString();

        var teamCharas = ed.GetPvPTeamCharaNos((uint)_team_no);

        // Always fills exactly three slots, so TabItem.itemUnits must hold at least three entries.
        for (int i = 0; i < 3; i++)
        {
            Net.CharaData charaData = null;
            // Only UnityException is caught; charaData then stays null and that null is passed to
            // the slot, while any other exception type propagates.
            try
            {
                var chara_no = teamCharas[i];
                charaData = ed.GetPlayerCharaData(chara_no);
            }
            catch (UnityEngine.UnityException)
            { }
            TabItem.itemUnits[i].SetState(i, charaData, ed);
        }

        // Because arenaDeckType was set to Location at the top, this always takes the branch that
        // shows the team-number anchor.
        switch (ed.arenaDeckType)
        {
            case ExternalData.ArenaDeckType.Location:
                TeamNumberAnchor.SetActive(true);
                break;
            case ExternalData.ArenaDeckType.Ohter:
                TeamNumberAnchor.SetActive(false);
                break;
        }

        //TabItemの設定.
        TabItem.SetState(ed.tabItemTypePvPLocation);
    }

    public void SetOpponentDeckMembers(Dictionary<string, Net.PvPMemberCharaData> _teamCharas)
    {
        ed.arenaDeckType = ExternalData.ArenaDeckType.Ohter;

        var teamCharas = new List<Net.CharaData>();

        foreach (var memberCharaData in _teamCharas.Values)
        {
            teamCharas.Add(new Net.CharaData(memberCharaData));
        }

        // Pads with blank CharaData up to three entries: with 1 member, i=1 and i=2 each add one,
        // giving 3; with 3 or more, nothing is added and members past the third get no slot.
        for(int i = 0; i < 3; i++)
        {
            if(teamCharas.Count < i + 1)
            {
                teamCharas.Add(new Net.CharaData());
            }
        }

        // The total is computed over the padded list, including any members past the third.
        totalHp.text = ed.GetPvPOpponentTeamTotalHp(teamCharas).ToString();

        for (int i = 0; i < 3; i++)
        {
            TabItem.itemUnits[i].SetState(i, teamCharas[i], ed);
        }
        // arenaDeckType is Ohter here, so the team-number anchor is hidden.
        switch (ed.arenaDeckType)
        {
            case ExternalData.ArenaDeckType.Location:
                TeamNumberAnchor.SetActive(true);
                break;
            case ExternalData.ArenaDeckType.Ohter:
                TeamNumberAnchor.SetActive(false);
                break;
        }

        //TabItemの設定.
        TabItem.SetState(ed.tabItemTypePvPLocation);
    }

    /// <summary>
    /// Re-applies the tab to TabItem, then passes true to the position-change button's gray-out
    /// mode on the field-skill tab and false on the parameter tab.
    /// </summary>
    public void UpdateTabType()
    {
        TabItem.SetState(ed.tabItemTypePvPLocation);

        switch (ed.tabItemTypePvPLocation)
        {
            case ExternalData.TabItemTypePvPLocation.Parameter:
                _mpb.arenaPageManager.dataPageArenaLocation.CbsUnitPositionChangeButton.ChangeGrayOutMode(false);
                break;
            case ExternalData.TabItemTypePvPLocation.FieldSkill:
                _mpb.arenaPageManager.dataPageArenaLocation.CbsUnitPositionChangeButton.ChangeGrayOutMode(true);
                break;
        }
    }

    public void OnClickParameterTab()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        // The shared tab setting is changed before UpdateTabType reads it.
        ed.tabItemTypePvPLocation = ExternalData.TabItemTypePvPLocation.Parameter;
        UpdateTabType();
    }

    public void OnClickFieldSkillTab()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        ed.tabItemTypePvPLocation = ExternalData.TabItemTypePvPLocation.FieldSkill;
        UpdateTabType();
    }

    public void OnClickDeckLeftButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        var target = _mpb.arenaPageManager.dataPageArenaLocation.rollListAdviser.target;
        // Stepping left from 0 wraps to the last position.
        int newTarget = target - 1;
        if (newTarget < 0)
        {
            newTarget = arenaListMax - 1;
        }
        _mpb.arenaPageManager.dataPageArenaLocation.rollListAdviser.SetCenterChild(newTarget);
    }

    public void OnClickDeckRightButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        var target = _mpb.arenaPageManager.dataPageArenaLocation.rollListAdviser.target;
        int newTarget = target + 1;
        // Stepping right past arenaListMax - 1 wraps to 0.
        if (newTarget >= arenaListMax)
        {
            newTarget = 0;
        }
        _mpb.arenaPageManager.dataPageArenaLocation.rollListAdviser.SetCenterChild(newTarget);
    }

}
