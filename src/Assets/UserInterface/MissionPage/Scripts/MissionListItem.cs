/*
 * Fills one mission row from a MissionInfo and switches the row between its main, sub and reward
 * panels. SetState sets marks and labels and lights one lamp sprite per sub-mission by its clear
 * state. It shows the perfect effect from the cleared count, colours the row by stage category and
 * starts LoopFadeLabels for campaign labels that share a group. Started fade loops are kept in
 * coroutine1 and coroutine2 so End can stop them. ModeChange enables one panel and drives the
 * three alpha tweens.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MissionListItem : LanguageUtil
{
    public enum MissionListViewMode
    {
        Main,
        Sub,
        Reward,
    }

    public UILabel id;              // ID  
    public UILabel stageLabel;      // IDの後に付く「ー」
    public UILabel name;            // ミッションタイトル
    public UILabel stamina;         // スタミナ消費量

    public GameObject newMark;      // NEW
    public GameObject clearMark;    // クリア済み
    public GameObject TimeObject;   // キャンペーン用のゲージング
    public List<GameObject> bgs;

    public GameObject parfect;      // ３つ星の時のエフェクト

    public UIPanel MainPanel;
    public UIPanel SubPanel;
    public UIPanel RewardPanel;

    public TweenAlpha MainPanelAlpha;
    public TweenAlpha SubPanelAlpha;
    public TweenAlpha RewardPanelAlpha;

    //-- キャンペーン
    public UILabel timeLavel;       // キャンペーンタイトル

    public UISprite infoBg;
    public UISprite itemBg;
    public UISprite itemFude;
    public UISprite itemAlpha;
    public UISprite itemCloud;

    public List<UISprite> SubMissionSprites;
    public List<UISprite> SubMissionBgSprites;

    [Serializable]
    public class SubMissionData
    {
        public UILabel missionTitle;
        public UISprite missionSprite;
        public UISprite missionBgSprite;
    }

    public List<SubMissionData> SubMissionDataList;

    /// <summary>
    /// Handles to the running fade loops, one per campaign group, so End can stop each one
    /// individually.
    /// </summary>
    private Coroutine coroutine1 = null;
    private Coroutine coroutine2 = null;

    public GameObject staminaParent;
    public GameObject rankParent;

    public CommonMissionSpacialRewardItems missionSpacialRewardItems;

    public UILabel clearRewardLabel;         // ミッションクリア時報酬Object
    public UISprite clearRewardBg;

    public List<UITexture> rankTextures = new List<UITexture>();

    public List<UILabel> campaigns = new List<UILabel>();           // キャンペーンObject
    //---------

    private List<UILabel> campaignList1 = new List<UILabel>();      // 最大クリア時報酬数の表示　コルーチンを１に振り分ける
    /// <summary>
    /// Campaign labels with odd index; even indexes go to campaignList1. Each group fades its
    /// labels one after another.
    /// </summary>
    private List<UILabel> campaignList2 = new List<UILabel>();      // 最大クリア時報酬数の表示　コルーチンを２に振り分ける

    public virtual void Start()
    {
    }

    /// <summary>
    /// Stops whichever of the two fade loops was started; a null handle means that group never got
    /// a loop.
    /// </summary>
    private void End()
    {
        if (coroutine1 != null)
        {
            StopCoroutine(coroutine1);
        }

        if (coroutine2 != null)
        {
            StopCoroutine(coroutine2);
        }
    }

    /// <summary>
    /// _missionInfo must not be null, and SubMissionDataList must hold at least as many entries as
    /// _missionInfo.subMission.
    /// </summary>
    public virtual void SetState( bool _new, bool _clear, uint _stageId, uint _publicStageId, uint _missionId, MissionInfo _missionInfo, List<uint> _campaigns = null )
    {
        newMark.SetActive(_new);
        clearMark.SetActive(_clear);

        if (id != null)
        {
            // Both numbers are padded to two digits, e.g. public stage 3 and mission publicID 7
            // give " 03-07".
            id.text = string.Format(" {0:D2}-{1:D2}", _publicStageId, _missionInfo.publicID);
        }
        if (name != null)
        {
            name.text = ed.GetLanguageData(_missionInfo.langMissionTitleId);
        }

        if (stamina != null)
        {
            stamina.text = string.Format(" {0}", _missionInfo.stamina);
        }

        if ( _missionInfo.subMission.Count > 3)
        {
        }

        missionSpacialRewardItems.Initialize(_missionId, _missionInfo);

        List<bool> perfectClearFlags = new List<bool>();

        for (var i = 0; i < _missionInfo.subMission.Count; i++)
        {
            var subMission = _missionInfo.subMission[i];

            // Lamp names use the one-based position, e.g. the first sub-mission when cleared gives
            // "submission_lamp_number01_on" with background "submission_lamp_bg_on".
            var isSubMissionClear = ed.IsSubMissionClear(_missionId, subMission.id);

            string resName = string.Format("submission_lamp_number{0:D2}_{1}", i + 1, (isSubMissionClear) ? "on" : "off");
            string resBgName = string.Format("submission_lamp_bg_{0}", (isSubMissionClear) ? "on" : "off");

            // The legacy sprite lists are optional; when they are filled they must be at least as
            // long as the sub-mission list.
            if (SubMissionSprites.Count > 0)
            {
                SubMissionSprites[i].spriteName = resName;
                SubMissionBgSprites[i].spriteName = resBgName;
            }

            SubMissionDataList[i].missionSprite.spriteName = resName;
            SubMissionDataList[i].missionBgSprite.spriteName = resBgName;

            // Only true values are added, so the list's count is the number of cleared
            // sub-missions.
            if (isSubMissionClear == true)
            {
                perfectClearFlags.Add(isSubMissionClear);
            }
        }

        // The perfect effect shows once three or more sub-missions are cleared.
        parfect.SetActive(perfectClearFlags.Count >= 3);

        // Every campaign label is hidden first, so only the ones listed in _campaigns end up
        // visible.
        foreach (var campaign in campaigns)
        {
            campaign.gameObject.SetActive(false);
        }

        if (_campaigns != null)
        {
            foreach (var campaign in _campaigns)
            {
                // The campaign ID is used directly as an index into campaigns. For example, IDs
                // {0, 2, 3} show labels 0, 2 and 3, put 0 and 2 in group one and put 3 in group
                // two.
                var n = (int)campaign;
                campaigns[n].gameObject.SetActive(true);

                if (n % 2 == 0)
                {
                    campaignList1.Add(campaigns[n]);
                }
                else
                {
                    campaignList2.Add(campaigns[n]);
                }
            }
        }

        // A group gets a fade loop only with two or more labels; a single label stays visible at
        // its current alpha. In the example above, only group one loops.
        if (campaignList1.Count >= 2)
        {
            coroutine1 = StartCoroutine(LoopFadeLabels(campaignList1));
        }

        if (campaignList2.Count >= 2)
        {
            coroutine2 = StartCoroutine(LoopFadeLabels(campaignList2));
        }

        TimeObject.SetActive(false);

        id.enabled = true;
        stageLabel.enabled = true;

        // The clamp allows missionRankNameList.Count itself, and rank indexes rankTextures for
        // event stages, so rankTextures needs an entry for every value up to that count.
        var rank = Mathf.Clamp(_missionInfo.difficulty, 0, GameConfig.missionRankNameList.Count);

        // All rank textures are hidden first; only the Event case turns one back on.
        for (var i = 0; i < rankTextures.Count; i++)
        {
            rankTextures[i].enabled = false;
        }

        var categoryid = ed.GetMissionCategoryId((int)_stageId);

        // Story and Hard recolour all five sprites. Event also hides the ID and its dash, shows
        // the rank texture and leaves itemFude's colour unchanged. Other categories keep whatever
        // colours were set before.
        switch (categoryid)
        {
            case GameConfig.StageCategory.Story:
                infoBg.color =    new Color(204 / 255.0f, 238 / 255.0f, 153 / 255.0f);
                itemBg.color =    new Color(117 / 255.0f, 147 / 255.0f,  70 / 255.0f);
                itemFude.color =  new Color(204 / 255.0f, 238 / 255.0f, 153 / 255.0f);
                itemAlpha.color = new Color( 34 / 255.0f,  68 / 255.0f,  17 / 255.0f);
                itemCloud.color = new Color(155 / 255.0f, 176 / 255.0f, 105 / 255.0f);
                break;
            case GameConfig.StageCategory.Hard:
                infoBg.color =    new Color(247 / 255.0f, 157 / 255.0f, 152 / 255.0f);
                itemBg.color =    new Color(178 / 255.0f,  74 / 255.0f,  62 / 255.0f);
                itemFude.color =  new Color(247 / 255.0f, 157 / 255.0f, 152 / 255.0f);
                itemAlpha.color = new Color(117 / 255.0f,  53 / 255.0f,  38 / 255.0f);
                itemCloud.color = new Color(208 / 255.0f, 123 / 255.0f, 117 / 255.0f);
                break;
            case GameConfig.StageCategory.Event:
                id.enabled = false;
                stageLabel.enabled = false;
                rankTextures[rank].enabled = true;
                infoBg.color =    new Color(255 / 255.0f, 221 / 255.0f,  45 / 255.0f);
                itemBg.color =    new Color(207 / 255.0f, 174 / 255.0f,  37 / 255.0f);
                itemAlpha.color = new Color(168 / 255.0f, 124 / 255.0f,  22 / 255.0f);
                itemCloud.color = new Color(232 / 255.0f, 221 / 255.0f, 123 / 255.0f);
                break;
            default:
                break;
        }

        staminaParent.SetActive(_missionInfo.stamina > 0);
        // The rank group stays hidden for difficulty 0 (or below), even on event rows where a rank
        // texture was enabled.
        rankParent.SetActive(rank > 0);

        clearRewardLabel.enabled = false;
        clearRewardBg.enabled = false;
    }

    /// <summary>
    /// Exactly one panel is enabled for the chosen mode. Its TweenAlpha plays in reverse while the
    /// other two play forward. Any other value changes nothing.
    /// </summary>
    public void ModeChange(MissionListViewMode mode)
    {
        switch (mode)
        {
            case MissionListViewMode.Main:

                MainPanel.enabled = true;
                MainPanelAlpha.PlayReverse();

                SubPanel.enabled = false;
                SubPanelAlpha.PlayForward();

                RewardPanel.enabled = false;
                RewardPanelAlpha.PlayForward();

                break;
            case MissionListViewMode.Sub:

                MainPanel.enabled = false;
                MainPanelAlpha.PlayForward();

                SubPanel.enabled = true;
                SubPanelAlpha.PlayReverse();

                RewardPanel.enabled = false;
                RewardPanelAlpha.PlayForward();

                break;
            case MissionListViewMode.Reward:

                MainPanel.enabled = false;
                MainPanelAlpha.PlayForward();

                SubPanel.enabled = false;
                SubPanelAlpha.PlayForward();

                RewardPanel.enabled = true;
                RewardPanelAlpha.PlayReverse();

                break;
            default:
                break;
        }
    }

    //------------------------------
    IEnumerator LoopFadeLabels(List<UILabel> _list)
    {
        // The step is about 1/120, so a fade in or out takes about 121 frames, roughly two seconds
        // at 60 fps.
        float vary = 0.00833333333F;

        // Loops forever, cycling through the labels in order, until the coroutine is stopped or
        // its behaviour is disabled or destroyed.
        while (true)
        {
            for (var i = 0; i < _list.Count; i++)
            {
                var fade = 0f;

                bool check = true;
                while (check)
                {
                    fade += vary;
                    if (fade > 1.0f)
                    {
                        fade = 1.0f;
                        check = false;
                    }
                    // A destroyed label is skipped, but the frames for its fade still pass, so the
                    // timing of the rest of the cycle is kept.
                    if (_list[i] != null)
                    {
                        _list[i].alpha = fade;
                    }

                    yield return null;
                }

                // The fade-out starts from the clamped 1.0 and ends clamped at 0 before the next
                // label starts.
                check = true;
                while (check)
                {
                    fade -= vary;
                    if (fade < 0.0f)
                    {
                        fade = 0.0f;
                        check = false;
                    }
                    if (_list[i] != null)
                    {
                        _list[i].alpha = fade;
                    }

                    yield return null;
                }
            }
        }
    }
}
