/*
 * Tests the mission-side game systems through the shared ExternalData singleton, a simulated
 * engine loop and a LocalServer that answers network calls. The systems covered are stage progress
 * and openings, campaigns, stamina, decks and party slots, story playback, the tutorial, home
 * banners, presents and mail. Helpers build the player data, master data and scene objects each
 * test needs. Tests that reach the network point ed.nm.syvalixURL at the local server and wait
 * with RunUntil for a callback or a state change. Scene objects are mostly created inactive and
 * activated only after their fields are wired, so their start-up code sees a complete setup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;
using static LocalServer;

public class MissionTests
{
	public MissionTests()
	{
		EngineLoop.Reset();
		// Removes the saved user file so one test's saved state is not read by the next.
		// File.Delete does not throw when the file is absent.
		File.Delete(Path.Combine(Application.persistentDataPath, "userinfo0.json"));
	}

	/// <summary>A signed-in player with no missions, characters or teams yet.</summary>
	static ExternalData NewPlayer()
	{
		// Reuses the singleton instance and replaces its player data with empty collections, so
		// the code under test adds to and reads from empty dictionaries. Group 1 is the group that
		// the stage-opening test checks.
		ExternalData ed = SingleObject<ExternalData>.instance;
		ed.userInfo.playerData = new NetworkManager.ResPlayer
		{
			group_id = 1,
			u_mission = new Dictionary<string, Net.MissionData>(),
			u_mission_sub = new Dictionary<string, Dictionary<string, Net.MissionSubData>>(),
			u_chara = new Dictionary<string, Net.CharaData>(),
			u_chara_team_mission = new Dictionary<string, Net.CharaTeamMissionData>(),
			u_chara_team_pvp = new Dictionary<string, Net.CharaTeamPvPData>(),
		};
		return ed;
	}

	/// <summary>The start-up master data, as the startup.json answer leaves it.</summary>
	static void SetStartUp(ExternalData ed, NetworkManager.ResStartUp startUp)
	{
		// Sets the start-up master data by reflection on the network manager held by ExternalData.
		typeof(NetworkManager).GetProperty("startUpData").SetValue(ed.nm, startUp);
	}

	/// <summary>The common pages that a network call opens (the connecting page) without their prefab.</summary>
	internal static void CommonPages()
	{
		CommonManager cm = SingleObject<CommonManager>.instance;
		// Each call creates a new page manager and assigns it to the singleton, replacing the one
		// an earlier test left. Network calls and dialogs in later tests go through these four
		// pages.
		cm.pageManager = new GameObject("CommonPageManager").AddComponent<CommonPageManager>();
		cm.pageManager.pageConnecting = new CommonPageManager.CommonPageConnecting(cm.pageManager, null);
		cm.pageManager.pageIn = new CommonPageManager.PageIn(cm.pageManager, null);
		cm.pageManager.pageCustumDialogWindow = new CommonPageManager.PageCustumDialogWindow(cm.pageManager, null);
		cm.pageManager.pageConfirmDialogWindow = new CommonPageManager.PageConfirmDialogWindow(cm.pageManager, null);
	}

	// Missions: stage progress, clears, campaigns, stage openings, stamina recovery

	static StageData Stage(int id, params uint[] missions) { return new StageData { id = id, missionList = new List<uint>(missions) }; }

	static StageList Stages(params StageData[] stages) { StageList list = new StageList(); list.stageList.AddRange(stages); return list; }

	/// <summary>Story stages 1 (101, 102), 2 (201, 202), 3 (301); event stage 50 (5001, 5002); hard stages 90 (9001), 91 (9101).</summary>
	static void SetStages(ExternalData ed, params uint[] cleared)
	{
		// A fresh StageInfo on each call, so calling SetStages a second time, as the progress test
		// does, starts from the three lists again rather than appending.
		ed.stageInfo = new StageInfo();
		ed.stageInfo.stages.Add(Stages(Stage(1, 101, 102), Stage(2, 201, 202), Stage(3, 301)));
		ed.stageInfo.stages.Add(Stages(Stage(50, 5001, 5002)));
		ed.stageInfo.stages.Add(Stages(Stage(90, 9001), Stage(91, 9101)));
		Dictionary<string, Net.MissionData> missions = new Dictionary<string, Net.MissionData>();
		// Each cleared id becomes mission data with clear_flag 1. Passing the same id twice would
		// throw from Dictionary.Add.
		foreach (uint id in cleared) missions.Add(id.ToString(), new Net.MissionData { mission_id = id, clear_flag = 1 });
		ed.SetMissionClearData(missions, new Dictionary<string, Dictionary<string, Net.MissionSubData>>());
	}

	[Fact]
	public void StageProgressOpensTheStoryUpToItsFirstUnclearedMission()
	{
		ExternalData ed = NewPlayer();
		// Worked case: 101 and 102 are cleared, so stage 1 is complete. 201 is cleared but 202 is
		// not, so stage 2 is open but incomplete and 202 is flagged new. Stage 3 does not appear.
		// Only the first hard stage (90) and the event stage (50) are listed, each with its
		// uncleared missions false.
		SetStages(ed, 101, 102, 201, 5001);
		ed.ApplyAllStageData();

		Assert.Equal(new[] { 1, 2 }, ed.progressStoryStages.Keys);
		Assert.True(ed.progressStoryStages[1]);
		Assert.False(ed.progressStoryStages[2]);
		Assert.Equal(new Dictionary<int, bool> { { 101, true }, { 102, true } }, ed.progressStoryMissions[1]);
		Assert.Equal(new Dictionary<int, bool> { { 201, true }, { 202, false } }, ed.progressStoryMissions[2]);
		Assert.False(ed.progressStoryMissions.ContainsKey(3));
		Assert.True(ed.userInfo.IsNewMission(202));

		Assert.Equal(new Dictionary<int, bool> { { 90, false } }, ed.progressHardStages);
		Assert.Equal(new Dictionary<int, bool> { { 9001, false } }, ed.progressHardMissions[90]);
		Assert.False(ed.progressEventStages[50]);
		Assert.Equal(new Dictionary<int, bool> { { 5001, true }, { 5002, false } }, ed.progressEventMissions[50]);
		Assert.True(ed.IsOpenMission(GameConfig.StageCategory.Story, 2));
		Assert.False(ed.IsOpenMission(GameConfig.StageCategory.Story, 3));
		// an enabled story stage without missions is passed over
		SetStages(ed, 101, 102, 9001);
		// Inserts a story stage with no missions between stages 1 and 2 before progress is
		// rebuilt. With 9001 cleared, hard stage 90 now reads complete and 91 still does not
		// appear.
		ed.stageInfo.stages[0].stageList.Insert(1, Stage(4));
		ed.ApplyAllStageData();
		Assert.Equal(new Dictionary<int, bool> { { 90, true } }, ed.progressHardStages);
	}

	[Fact]
	public void StoryListCopiesTakeCurvesAndEventsOfTheirOwn()
	{
		StoryList list = new GameObject("Storys").AddComponent<StoryList>();
		StoryDataList story = new GameObject("story").AddComponent<StoryDataList>();
		list.storyDataList.Add(story);
		// Clone returns copies whose curve and event lists are separate from the source's. Adding
		// to the copy must leave the original's lists empty.
		StoryDataList copy = list.Clone()[0];
		copy.StoryDataCurveAdd("chara", typeof(Transform), "m_LocalPosition.x", new AnimationCurve());
		copy.AnimationEventAdd("NextPage", 1f);
		Assert.Single(copy.GetStoryDataCurve());
		Assert.Empty(story.GetStoryDataCurve());
		Assert.Empty(story.GetAnimationEvent());
	}

	[Fact]
	public void ClearingAMissionKeepsItsSubMissionsAndOpensTheNextStage()
	{
		ExternalData ed = NewPlayer();
		SetStages(ed, 101, 102, 201);
		// The selected mission carries sub-mission 3 marked true and sub-mission 4 marked false.
		// After the update, 3 joins the cleared list, while 4 stays out.
		ed.userInfo.selectMissionData.subMisisons.Add(new SubMissionData(3, "three", true));
		ed.userInfo.selectMissionData.subMisisons.Add(new SubMissionData(4, "four", false));

		// Clears 202 with sub-mission 2 reported. The expected sub-mission clears are {2, 3}, with
		// 2 from the argument and 3 from the selected mission. The player data's u_mission and
		// u_mission_sub entries for 202 are updated to match.
		ed.UpdateMissionProgress(202, 1, new List<uint> { 2 });
		// Rebuilding progress after the clear marks story stage 2 complete and opens stage 3 with
		// 301 uncleared.
		ed.ApplyAllStageData();

		Assert.True(ed.IsMissionClear(202));
		Assert.False(ed.IsMissionClear(301));
		Assert.Equal(new List<uint> { 2, 3 }, ed.GetSubMissionClearData(202));
		Assert.Equal(1, ed.userInfo.playerData.u_mission["202"].clear_flag);
		Assert.Equal(new[] { "2", "3" }, ed.userInfo.playerData.u_mission_sub["202"].Keys);
		Assert.True(ed.IsSubMissionClear(202, 3));
		Assert.False(ed.IsSubMissionClear(202, 4));
		Assert.True(ed.progressStoryStages[2]);
		Assert.Equal(new Dictionary<int, bool> { { 301, false } }, ed.progressStoryMissions[3]);

		// With mission info listing sub-missions 3 and 4, the progress list has three entries: 3
		// cleared, 4 not, and a third entry with id 0 and the name "NO DATA".
		ed.missionInfoList[202] = new MissionInfo { subMission = { new SubMissionInfo { id = 3, langSubMissionNameId = "sub_3" }, new SubMissionInfo { id = 4, langSubMissionNameId = "sub_4" } } };
		List<SubMissionData> shown = ed.GetSubMissionProgress(202);
		Assert.Equal(new uint[] { 3, 4, 0 }, shown.ConvertAll(m => m.id));
		Assert.Equal(new[] { true, false, false }, shown.ConvertAll(m => m.clear));
		Assert.Equal("NO DATA", shown[2].name);
	}

	static Net.MissionCampData Campaign(uint id, GameConfig.MissionCampaignType type, ushort correction, string missions, DateTime from, DateTime to)
	{
		return new Net.MissionCampData { mission_camp_id = id, mission_camp_type = (ushort)type, correction = correction, mission_stage_id_list = missions, op_date = from, ed_date = to };
	}

	[Fact]
	public void MissionCampaignsApplyToTheirListedMissionsWhileOpen()
	{
		ExternalData ed = NewPlayer();
		DateTime now = DateTime.Now;
		// Worked case: campaign 1 (stamina half) lists "101,1020" and yields 0.5 for 101 even
		// though its correction is 999. Campaign 2 gives 102 its correction of 1500 as an exp
		// rate. Campaign 3 ended an hour ago, so it adds nothing to 101. Mission 102 gets no
		// stamina entry from "1020", and 10 gets nothing from "101", so ids in the list are
		// matched whole.
		ed.SetMissionCampaignListData(new Dictionary<string, Net.MissionCampData>
		{
			{ "1", Campaign(1, GameConfig.MissionCampaignType.StaminaHalfCampaign, 999, "101,1020", now.AddDays(-1), now.AddDays(1)) },
			{ "2", Campaign(2, GameConfig.MissionCampaignType.ExpCampaign, 1500, "102", now.AddDays(-1), now.AddDays(1)) },
			{ "3", Campaign(3, GameConfig.MissionCampaignType.DropCampaign, 2000, "101", now.AddDays(-2), now.AddHours(-1)) },
		});

		Assert.Equal(new Dictionary<GameConfig.MissionCampaignType, float> { { GameConfig.MissionCampaignType.StaminaHalfCampaign, 0.5f } }, ed.GetMissionCampaigns(101));
		Assert.Equal(new Dictionary<GameConfig.MissionCampaignType, float> { { GameConfig.MissionCampaignType.ExpCampaign, 1500f } }, ed.GetMissionCampaigns(102));
		Assert.Empty(ed.GetMissionCampaigns(10));
	}

	static Net.StageOpenData Opening(uint stage, string groups, string hours, DateTime to)
	{
		// Opening data that is open on all seven days and started a day ago. The test varies only
		// the groups, the hours and the end time.
		return new Net.StageOpenData { mission_stage_id = stage, group_ids = groups, weeks = "1111111", hours = hours, op_date = DateTime.Now.AddDays(-1), ed_date = to };
	}

	[Fact]
	public void StageOpensOnlyForItsGroupWithinItsHoursAndDates()
	{
		ExternalData ed = NewPlayer();
		// A 24-character hours string of '1's, which the tests treat as open in every hour. The
		// all-'0' string closes stage 4.
		string allDay = new string('1', 24);
		DateTime later = DateTime.Now.AddDays(1);
		NetworkManager.ResStartUp startUp = new NetworkManager.ResStartUp();
		SetStartUp(ed, startUp);
		startUp.m_mission_stage_open = new Dictionary<string, Net.StageOpenData>
		{
			{ "1", Opening(1, "10", allDay, later) },
			{ "2", Opening(2, "01", allDay, later) },
			{ "3", Opening(3, "11", allDay, DateTime.Now.AddMinutes(-1)) },
			{ "4", Opening(4, "11", new string('0', 24), later) },
		};

		// The player is in group 1. Stage 1's groups "10" open it and stage 2's "01" do not. Stage
		// 3 ended a minute ago and stage 4 has no open hour. Stage 5 has no opening entry at all.
		Assert.True(ed.IsOpenStage(1));
		Assert.False(ed.IsOpenStage(2));
		Assert.False(ed.IsOpenStage(3));
		Assert.False(ed.IsOpenStage(4));
		Assert.False(ed.IsOpenStage(5));

		// An opening with only some hours set counts as guerrilla, while an all-day one does not.
		// From 4:30 the remaining time runs to 7:00 on the same day, the end of the run of '1's at
		// hours 4 to 6.
		Net.StageOpenData guerrilla = Opening(6, "1", "000011100000000000000000", later);
		Assert.True(ed.IsGuerrilla(guerrilla));
		Assert.False(ed.IsGuerrilla(Opening(7, "1", allDay, later)));
		Assert.Equal(new DateTime(2026, 3, 2, 7, 0, 0), ed.GetRemainGuerrilla(guerrilla, new DateTime(2026, 3, 2, 4, 30, 0)));
	}

	/// <summary>The mission scene's stamina recovery page opens its dialog; the player, holding that many jewels, presses yes.</summary>
	static void RecoverStamina(MissionPageManager mission, uint jewels)
	{
		CommonPageManager cpm = SingleObject<CommonManager>.instance.pageManager;
		SingleObject<ExternalData>.instance.userInfo.playerData.u_status = new Net.PlayerStatusData { stamina = 5, stone_free = jewels };
		// Cleared here so callers can wait for it to be set again as the sign that the recovery
		// exchange has finished.
		cpm.dataPageConfirmDialogWindow.yesCallback = null;
		MissionPageManager.PageMissionStaminaRecovery page = new MissionPageManager.PageMissionStaminaRecovery(mission, null);
		mission.transitMode = TransitMode.Mission_StaminaRecovery;
		// A single Update of the recovery page, with the mission scene in the recovery mode, must
		// open the common custom dialog. The yes press follows at once.
		page.Update();
		Assert.Equal(TransitMode.Common_CustumDialogWindow, cpm.transitMode);
		cpm.OnClickCustumDialogYes();
	}

	[Fact]
	public void StaminaRecoveryAsksTheServerOnlyWhenAJewelIsLeft()
	{
		ExternalData ed = NewPlayer();
		CommonPages();
		CommonPageManager cpm = SingleObject<CommonManager>.instance.pageManager;
		MissionPageManager mission = new GameObject("mission").AddComponent<MissionPageManager>();
		// The server lambda captures this variable, so reassigning it below changes every later
		// reply.
		string answer = "{\"status_code\":200,\"u_status\":{\"stamina\":120,\"stone_free\":2}}";
		using (LocalServer server = new LocalServer(path => answer))
		{
			ed.nm.syvalixURL = server.url;
			// With no jewels, pressing yes must not reach the server: after five frames no path
			// has been requested.
			RecoverStamina(mission, 0);
			EngineLoop.Run(5);
			Assert.Empty(server.paths);

			// With three jewels, one request goes to the stamina endpoint. The reply's status then
			// replaces the local one: stamina 120 and 2 free stones.
			RecoverStamina(mission, 3);
			RunUntil(() => cpm.dataPageConfirmDialogWindow.yesCallback != null);
			Assert.Equal(new[] { "/api/shop/stamina.json" }, server.paths);
			Assert.Equal(120u, ed.userInfo.playerData.u_status.stamina);
			Assert.Equal(2u, ed.getPlayerJewel);

			// A full-stamina status code still counts as a request, but the local status keeps its
			// stamina of 5 and 3 jewels.
			answer = "{\"status_code\":" + (int)Net.StatusCode.FullStamina + "}";
			RecoverStamina(mission, 3);
			RunUntil(() => cpm.dataPageConfirmDialogWindow.yesCallback != null);
			Assert.Equal(2, server.paths.Count);
			Assert.Equal(5u, ed.userInfo.playerData.u_status.stamina);
			Assert.Equal(3u, ed.getPlayerJewel);
		}
	}

	[Fact]
	public void StaminaRecoversAPointEachIntervalUpToTheRankMaximum()
	{
		ExternalData ed = NewPlayer();
		// Rank 1 caps stamina at 10. The status starts at 5 with one point recovered every 300
		// seconds and no next-recovery time set.
		ed.rankTable = new List<RankTableData> { new RankTableData { rank = 1, stamina = 10 } };
		Net.PlayerStatusData status = new Net.PlayerStatusData { player_rank = 1, stamina = 5, stamina_recovery_time = 300, stamina_next_recovery_time = 0 };
		ed.userInfo.playerData.u_status = status;
		GameObject go = new GameObject("StaminaInfo");
		// The header is wired while inactive so its start-up code finds its bar, timer and labels.
		go.SetActive(false);
		CommonStaminaInfo header = go.AddComponent<CommonStaminaInfo>();
		header.stamina = new GameObject("bar").AddComponent<UISprite>();
		header.staminaParent = new GameObject("timer");
		header.staminaDate = new GameObject("time").AddComponent<UILabel>();
		header.staminaLabel = new GameObject("value").AddComponent<UILabel>();
		go.SetActive(true);
		// After 31 frames one point has come back: 6 of 10. The timer shows the full 300-second
		// interval, 05:00, or 04:59 if a second has passed.
		EngineLoop.Run(31);
		Assert.Equal(6u, ed.getStamina);
		Assert.Equal("6/10", header.staminaLabel.text);
		Assert.Contains(header.staminaDate.text, new[] { "05:00", "04:59" });
		Assert.True(header.staminaParent.activeSelf);

		status.stamina = 5;
		// Worked case: 1000 seconds since the last recovery buys three points at 300 each (900 s),
		// taking 5 to 8. The 100 seconds left over give 300 - 100 = 200 until the next point, with
		// 199 allowed for a tick.
		Assert.InRange(ed.userInfo.UpdateStamina(TimeUtil.GetNowTime() - 1000), 199, 200);
		Assert.Equal(8u, status.stamina);
		// So much time has passed that stamina stops at the rank maximum of 10, and 0 is returned.
		Assert.Equal(0, ed.userInfo.UpdateStamina(TimeUtil.GetNowTime() - 100000));
		Assert.Equal(10u, status.stamina);

		// Stamina over the maximum shows as 12 of 10 wrapped in color markup, with the timer
		// hidden and the base stamina still at 10.
		status.stamina_over = 2;
		EngineLoop.Run(31);
		Assert.Equal("[FF4500FF]12[-]/10", header.staminaLabel.text);
		Assert.False(header.staminaParent.activeSelf);
		Assert.Equal(10u, status.stamina);
	}

	// Location: decks and the party list

	/// <summary>Three mission teams (the second is the current one) of units 7 and 8 in places 1 and 5 and a character the player lacks in place 3; friend unit 9.</summary>
	static ExternalData PlayerWithTeams()
	{
		ExternalData ed = NewPlayer();
		// Teams 1 to 3 share members: chara 21 in place 1, 99 in place 3 and 22 in place 5. Only
		// team 2 is flagged main. Chara 99 has no entry in u_chara.
		for (uint no = 1; no <= 3; no++)
			ed.userInfo.playerData.u_chara_team_mission.Add(no.ToString(), new Net.CharaTeamMissionData
				{ team_no = no, main_team_flag = (byte)(no == 2 ? 1 : 0), member1_chara_no = 21, member3_chara_no = 99, member5_chara_no = 22 });
		ed.userInfo.playerData.u_chara.Add("21", new Net.CharaData { chara_no = 21, chara_id = 7, chara_level = 1 });
		ed.userInfo.playerData.u_chara.Add("22", new Net.CharaData { chara_no = 22, chara_id = 8, chara_level = 1 });
		ed.units[7] = new Unit { id = 7, cost = 12 };
		ed.units[8] = new Unit { id = 8, cost = 5 };
		ed.userInfo.friendData = new Net.FriendData { player_id = 3, chara_id = 9 };
		return ed;
	}

	/// <summary>The location page (its scene root) with its roll list of decks 600 wide, cloning the list item prefab.</summary>
	static LocationPageManager LocationPage(GameObject item)
	{
		GameObject root = new GameObject("location");
		// The root and the roll list adviser start inactive. Only the root is activated here; the
		// party-slot test activates the adviser itself.
		root.SetActive(false);
		LocationPageManager location = root.AddComponent<LocationPageManager>();
		GameObject adviser = new GameObject("adviser");
		adviser.SetActive(false);
		LocationRollListAdviser rollList = adviser.AddComponent<LocationRollListAdviser>();
		rollList.itemSize = 600f;
		rollList.panel = new GameObject("panel").AddComponent<UIPanel>();
		rollList.scrollView = rollList.panel.transform;
		rollList.contents = new GameObject("contents").transform;
		location.dataPageLocationTop.rollListAdviser = rollList;
		location.dataPageLocationTop.locationListItemPrefab = item;
		location.dataPageLocationTop.locationListContents = rollList.contents;
		root.SetActive(true);
		return location;
	}

	[Fact]
	public void LocationDecksTakeTheirKindFromTheTransitAndCentreTheCurrentTeam()
	{
		ExternalData ed = PlayerWithTeams();
		// Six entries for team 2. Place 1 holds unit 7, places 2 to 4 are empty (including the
		// missing chara 99), the friend's unit 9 sits at index 4 and place 5's unit 8 at index 5.
		// Without the friend, index 4 is empty.
		List<Net.CharaData> team = ed.GetTeamCharaDatas(2, true);
		Assert.Equal(new uint[] { 7, 0, 0, 0, 9, 8 }, team.ConvertAll(c => c.chara_id));
		Assert.Equal(0u, ed.GetTeamCharaDatas(2, false)[4].chara_id);
		// The cost sums units 7 and 8: 12 + 5 = 17. The friend and the missing chara add nothing.
		Assert.Equal(17, ed.GetMissionTeamCost(2));
		Assert.Equal(2, ed.getCurrentMissionTeamNo);
		Assert.Equal("3", ed.GetMissionTeamName(9));

		GameObject item = new GameObject("item");
		item.SetActive(false);
		item.AddComponent<LocationListItem>();
		LocationPageManager location = LocationPage(item);
		LocationRollListAdviser rollList = location.dataPageLocationTop.rollListAdviser;
		// Activating the page made one deck and one list item for each of the three mission teams.
		Assert.Equal(3, location.locationDecks.Count);
		Assert.Equal(3, location.locationListItems.Count);

		// The solo setting transit gives every deck the with-friend kind.
		ed.transitParam.to = (uint)TransitMode.Location_Top_mission_Solo_Setting;
		location.SetDeckMembers();
		Assert.All(location.locationDecks, d => Assert.Equal(LocationDeck.DeckType.DeckMembersWithFriend, d.deckType));
		// The current team, 2, is index 1. At 600 per item, centring it puts the clip offset at
		// 600 and the panel at -600, and lays the items at index × 600: 0, 600 and 1200.
		Assert.Equal(600f, rollList.panel.clipOffset.x);
		Assert.Equal(-600f, rollList.panel.transform.localPosition.x);
		Assert.Equal(new[] { 0f, 600f, 1200f }, location.locationListItems.ConvertAll(i => i.transform.localPosition.x));
		Assert.True(location.locationListItems.TrueForAll(i => i.gameObject.activeSelf));

		// The host position-change transit gives every deck the multi standby kind.
		// SetDeckMemberSingle then switches all three to the without-friend kind, with team
		// numbers 1 to 3 in order.
		ed.transitParam.to = (uint)TransitMode.Location_Top_ChangePosition_mission_Host_Setting;
		location.SetDeckMembers();
		Assert.All(location.locationDecks, d => Assert.Equal(LocationDeck.DeckType.MultiStandby, d.deckType));
		location.SetDeckMemberSingle();
		Assert.All(location.locationDecks, d => Assert.Equal(LocationDeck.DeckType.DeckMembersWithoutFriend, d.deckType));
		Assert.Equal(new[] { 1, 2, 3 }, location.locationDecks.ConvertAll(d => d.teamNo));
	}

	// Story

	static void StoryPrefabs()
	{
		Resources.RegisterPrefab("Prefabs/Story/StoryScreenTap", typeof(UISprite));
		// The letter box prefab holds Top, Bottom and Skip parts, each a story sprite. Only Skip
		// gets a button.
		Resources.RegisterPrefab("Prefabs/Story/StoryLetterBox", letterBox =>
		{
			StoryDataLibrary library = letterBox.AddComponent<StoryDataLibrary>();
			foreach (string part in new[] { "Top", "Bottom", "Skip" })
			{
				GameObject child = new GameObject(part);
				child.AddComponent<StoryDataSprite>();
				if (part == "Skip") child.AddComponent<UIButton>();
				library.AddCild(child);
			}
		});
	}

	/// <summary>A story script: a line of text typed over its first second, a face that changes at 0.6 s, a wait for a touch at 0.5 s.</summary>
	static StoryDataList StoryScript()
	{
		GameObject go = new GameObject("Story_1");
		go.SetActive(false);
		go.AddComponent<Animation>();
		StoryDataList story = go.AddComponent<StoryDataList>();
		story.id = 1;
		story.title = "Story_1";
		StoryDataLabel text = new GameObject("Text").AddComponent<StoryDataLabel>();
		// animeFlag is set on both parts so their values follow the curves added below.
		text.animeFlag = true;
		text.textData = "Hello world";
		story.AddCild(text.gameObject);
		StoryDataSprite face = new GameObject("Face").AddComponent<StoryDataSprite>();
		face.animeFlag = true;
		face.spriteList.AddRange(new[] { "smile", "cry" });
		story.AddCild(face.gameObject);
		// A linear textLen curve from 0 to 1 over the first second. With "Hello world" at 11
		// characters, about half of them (the 6 in "Hello ") show by the 0.5 s wait.
		story.StoryDataCurveAdd("Text", typeof(StoryDataLabel), "textLen", new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f)));
		// The infinite tangents make the atlas id jump from 0 to 1 at 0.6 s rather than blend, so
		// the face switches from "smile" to "cry" at that point.
		story.StoryDataCurveAdd("Face", typeof(StoryDataSprite), "atlasId",
			new AnimationCurve(new Keyframe(0f, 0f, 0f, float.PositiveInfinity), new Keyframe(0.6f, 1f, float.PositiveInfinity, 0f)));
		story.AnimationEventAdd("ProceedTouch", 0.5f);
		return story;
	}

	static void Touch()
	{
		// Holds button 0 down at one screen point for two frames, releases it and runs one more
		// frame so the release is seen.
		Input.SetMouse(new Vector3(10f, 10f), 0, true);
		EngineLoop.Run(2);
		Input.SetMouse(new Vector3(10f, 10f), 0, false);
		EngineLoop.Step();
	}

	[Fact]
	public void StoryTypesItsTextWaitsForATouchThenEnds()
	{
		StoryPrefabs();
		StoryDataList script = StoryScript();
		// The test plays an instantiated copy, leaving the script object itself untouched.
		StoryDataList story = UnityEngine.Object.Instantiate(script);
		story.gameObject.SetActive(true);
		int ended = 0;
		story.Play(() => ended++);
		Assert.True(story.IsPlaying());
		EngineLoop.Run(40);

		StoryDataLabel text = story.transform.Find("Text").GetComponent<StoryDataLabel>();
		StoryDataSprite face = story.transform.Find("Face").GetComponent<StoryDataSprite>();
		float waitedAt = story.currentTime;
		// After 40 frames playback has stopped at the 0.5 s touch wait, which shows as a current
		// time between 30 and 33. The face has not reached its 0.6 s change and the end callback
		// has not run.
		Assert.InRange(waitedAt, 30f, 33f);
		Assert.Equal("Hello ", text.text);
		Assert.Equal("smile", face.spriteName);
		Assert.True(story.transform.Find("LetterBoxFront/StoryScreenTap(Clone)").gameObject.activeSelf);
		Assert.Equal(0, ended);

		// The touch hides the tap prompt and lets time move past the wait. The face then switches,
		// and 20 frames later the end callback has run exactly once and playback has stopped.
		Touch();
		Assert.False(story.transform.Find("LetterBoxFront/StoryScreenTap(Clone)").gameObject.activeSelf);
		EngineLoop.Run(5);
		Assert.True(story.currentTime > waitedAt);
		Assert.Equal("cry", face.spriteName);
		EngineLoop.Run(20);
		Assert.Equal(1, ended);
		Assert.False(story.IsPlaying());
	}

	// Tutorial

	/// <summary>The tutorial data file of a progress step, obfuscated as the game's asset holds it.</summary>
	static TextAsset TutorialFile(int progress, string json)
	{
		string dir = Path.Combine(Environment.CurrentDirectory, "Resources", "MissionTests");
		// Writes the data file under a Resources folder in the current directory before loading
		// it, so Resources.Load finds it by its relative name.
		Directory.CreateDirectory(dir);
		// Obfuscated as the game's assets are: its XOR transform is its own inverse
		File.WriteAllBytes(Path.Combine(dir, "Tutorial_" + progress + ".bytes"), ObfuscatedText.DecodeToBin(Encoding.UTF8.GetBytes(json)));
		return Resources.Load<TextAsset>("MissionTests/Tutorial_" + progress);
	}

	[Fact]
	public void TutorialStepsAdvanceByEventAndTouchUntilTheProgressMovesOn()
	{
		ExternalData ed = NewPlayer();
		ed.userInfo.playerData.tutorial_id = 3;
		// The file for progress step 3 holds three tutorial entries with ids 1 to 3. The first
		// becomes the one now playing.
		ed.SetTutorialData(TutorialFile(3, "[{\"tutorialId\":1,\"category\":1},{\"tutorialId\":2,\"category\":2},{\"tutorialId\":3,\"category\":4}]"));
		SceneManager sm = SingleObject<SceneManager>.instance;
		Assert.Equal(1u, sm.getNowPlayTutorialData.tutorialId);
		// While the tutorial plays, stage 1000 counts as open and story stage 1 does not.
		Assert.True(ed.IsOpenStage(1000));
		Assert.False(ed.IsOpenStage(1));

		GameObject go = new GameObject("TutorialManager");
		go.SetActive(false);
		// The tutorial manager and its page manager share one inactive object, which is wired
		// before it is activated. The page manager gets a touch collider and two hidden message
		// roots.
		TutorialManager tutorial = go.AddComponent<TutorialManager>();
		TutorialPageManager pages = go.AddComponent<TutorialPageManager>();
		pages.touchEventCollider = go.AddComponent<BoxCollider>();
		pages.rootPageNaviCharaMessageLeft = new GameObject("left").transform;
		pages.rootPageNaviCharaMessageRight = new GameObject("right").transform;
		pages.rootPageNaviCharaMessageLeft.gameObject.SetActive(false);
		pages.rootPageNaviCharaMessageRight.gameObject.SetActive(false);
		go.SetActive(true);
		EngineLoop.Step();
		Assert.True(tutorial.isTutorialPlay);

		// Starting the event moves to the second entry in the play state with touch input enabled.
		// Asking for the next event moves to the third entry in the wait state with touch input
		// disabled.
		tutorial.PlayTutorialEvent();
		EngineLoop.Step();
		Assert.Equal(TutorialManager.TutorialState.Play, tutorial.tutorialState);
		Assert.Equal(2u, sm.getNowPlayTutorialData.tutorialId);
		Assert.True(pages.touchEventCollider.enabled);

		tutorial.PlayNextEvent();
		EngineLoop.Step();
		Assert.Equal(TutorialManager.TutorialState.Wait, tutorial.tutorialState);
		Assert.Equal(3u, sm.getNowPlayTutorialData.tutorialId);
		Assert.False(pages.touchEventCollider.enabled);

		// Advancing past the last entry leaves nothing playing.
		ed.NextLocalTutorial();
		Assert.Null(sm.getNowPlayTutorialData);
		Assert.False(ed.isNowTutorialPlay);

		// Moving the player's progress to 7 and reloading resets the index to 0 with no tutorial
		// loaded, and stage 1000 closes again.
		ed.SetPlayerTutorialProgress(7);
		ed.LoadCurrentTutorialList();
		Assert.Equal(0, ed.tutorialIndex);
		Assert.Null(sm.getNowPlayTutorialData);
		Assert.False(tutorial.isTutorialPlay);
		Assert.False(ed.IsOpenStage(1000));
	}

	// Home

	[Fact]
	public void HomeShowsTheOpenLargeBannersThatHaveAnImage()
	{
		ExternalData ed = NewPlayer();
		DateTime now = DateTime.Now;
		NetworkManager.ResStartUp startUp = new NetworkManager.ResStartUp();
		Net.BannerData[] banners =
		{
			new Net.BannerData { banner_id = 1, banner_division = 2, op_date = now.AddDays(-1), ed_date = now.AddDays(1) },
			new Net.BannerData { banner_id = 2, banner_division = 1, op_date = now.AddDays(-1), ed_date = now.AddDays(1) },
			new Net.BannerData { banner_id = 3, banner_division = 2, op_date = now.AddDays(1), ed_date = now.AddDays(2) },
			new Net.BannerData { banner_id = 4, banner_division = 2, op_date = now.AddDays(-1), ed_date = now.AddDays(1) },
			new Net.BannerData { banner_id = 5, banner_division = 2, op_date = now.AddDays(-1), ed_date = now.AddDays(1) },
		};
		// Worked case: banners 1, 3, 4 and 5 are large (division 2) and 2 is not. Banner 3 opens
		// tomorrow and banner 5 gets no texture below. So only 1 and 4 are shown, at indices 0 and
		// 1, and banner 4 shows its own texture.
		foreach (Net.BannerData banner in banners) startUp.m_banner.Add(banner.banner_id.ToString(), banner);
		SetStartUp(ed, startUp);
		foreach (uint id in new uint[] { 1, 2, 3, 4 }) ed.homeBanners[id] = new Texture2D(4, 4);

		GameObject root = new GameObject("home");
		root.SetActive(false);
		HomeManager home = root.AddComponent<HomeManager>();
		GameObject bannerPrefab = new GameObject("banner");
		bannerPrefab.SetActive(false);
		bannerPrefab.AddComponent<BannerEventHomeBase>().uiTexture = bannerPrefab.AddComponent<UITexture>();
		GameObject adviser = new GameObject("banners");
		adviser.SetActive(false);
		home.dataPageHome.bannerSwapListAdviser = adviser.AddComponent<HomeBannerSwapListAdviser>();
		home.dataPageHome.bannerListItemPrefab = bannerPrefab;
		home.dataPageHome.bannerListContents = adviser.transform;
		root.SetActive(true);
		EngineLoop.Step();

		List<BannerEventHomeBase> shown = home.dataPageHome.bannerSwapListAdviser.bannerHomes.FindAll(b => b != null);
		Assert.Equal(new ushort[] { 1, 4 }, shown.ConvertAll(b => b.data.banner_id));
		Assert.Equal(new[] { 0, 1 }, shown.ConvertAll(b => b.index));
		Assert.Same(ed.homeBanners[4], shown[1].uiTexture.mainTexture);
	}

	[Fact]
	public void HomeBannersThatShareAnImageAddressAreEachDownloadedBeforeTheDownloaderGoesOn()
	{
		ExternalData ed = NewPlayer();
		// The server answers every path with this same small byte array.
		byte[] png = new byte[24];
		new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }.CopyTo(png, 0);
		png[19] = png[23] = 4;
		using (LocalServer server = new LocalServer(path => png))
		{
			NetworkManager.ResStartUp startUp = new NetworkManager.ResStartUp();
			// A home banner and a friend gasha banner use the same image address. Both must be
			// requested, one after the other, before the completion callback runs.
			startUp.m_banner.Add("1", new Net.BannerData { banner_id = 1, banner_division = 2, banner_img_url = server.url + "event.png" });
			startUp.m_gasha_friend = new Dictionary<string, Net.GashaFriendData> {
				{ "2", new Net.GashaFriendData { gasha_friend_id = 2, banner_img_url = server.url + "event.png" } } };
			SetStartUp(ed, startUp);
			bool downloaded = false;
			SingleObject<BannerDownloader>.instance.LoadAllHomeBanners(() => downloaded = true, () => { });
			RunUntil(() => downloaded);
			Assert.Equal(new[] { "/event.png", "/event.png" }, server.paths);
		}
		// Both dictionaries end up with a loaded texture, whose width of 4 is asserted.
		Assert.Equal(4, ed.homeBanners[1].width);
		Assert.Equal(4, ed.friendGashaBanners[2].width);
	}

	// Present box

	static Net.BoxData Box(ulong no, GameConfig.PresentItemType type, uint num, uint chara = 0, int day = 1)
	{
		// Only the day of the month varies between boxes. The sort test uses it to order them.
		return new Net.BoxData { box_no = no, type = (uint)type, num = num, chara_id = chara, in_date = new DateTime(2026, 1, day) };
	}

	static ExternalData PlayerWithPresents(uint friendPoint, params Net.BoxData[] boxes)
	{
		ExternalData ed = NewPlayer();
		ed.userInfo.playerData.u_status = new Net.PlayerStatusData { friend_point = friendPoint };
		ed.playerParamInfo.maxFriendPoint = 100;
		ed.userInfo.boxListData = new NetworkManager.ResBoxList { u_box = new Dictionary<string, Net.BoxData>() };
		foreach (Net.BoxData box in boxes) ed.userInfo.boxListData.u_box.Add(box.box_no.ToString(), box);
		return ed;
	}

	[Fact]
	public void ReceiveAllTakesThePresentsThatFitTheLimits()
	{
		// Worked case: 90 of 100 friend points. Box 1 (+5) brings the total to 95. Box 2 (+10)
		// would pass 100 and is left out, and box 6 (+5) then reaches 100 exactly. The character
		// boxes 3 and 4 and the coin box 5 are taken. With box 2 left out, an error text is set.
		ExternalData ed = PlayerWithPresents(90,
			Box(1, GameConfig.PresentItemType.FriendPoint, 5), Box(2, GameConfig.PresentItemType.FriendPoint, 10),
			Box(3, GameConfig.PresentItemType.Charactor, 1, 7), Box(4, GameConfig.PresentItemType.Charactor, 1, 7),
			Box(5, GameConfig.PresentItemType.Coin, 100), Box(6, GameConfig.PresentItemType.FriendPoint, 5));
		ExternalData.GetAllPresentBoxData all = ed.getAllPresentBoxList;
		Assert.True(all.isReceive);
		Assert.Equal(new List<ulong> { 1, 3, 4, 5, 6 }, all.getList);
		Assert.NotEqual(string.Empty, all.error);

		List<Net.BoxData> many = new List<Net.BoxData>();
		// 85 jewel boxes fit every limit, so only the count cap applies: exactly
		// PRESENT_GET_MAX_COUNT are taken, with no error.
		for (ulong i = 1; i <= 85; i++) many.Add(Box(i, GameConfig.PresentItemType.Jewel, 1));
		ed = PlayerWithPresents(0, many.ToArray());
		Assert.Equal(GameConfig.PRESENT_GET_MAX_COUNT, ed.getAllPresentBoxList.getList.Count);
		Assert.Equal(string.Empty, ed.getAllPresentBoxList.error);

		// At the friend point maximum, a friend point box cannot be taken, so nothing can be
		// received.
		ed = PlayerWithPresents(100, Box(9, GameConfig.PresentItemType.FriendPoint, 1));
		Assert.False(ed.getAllPresentBoxList.isReceive);
		Assert.Empty(ed.getAllPresentBoxList.getList);
	}

	[Fact]
	public void ReceivedPresentsLeaveTheBoxWithTheServersNewStatus()
	{
		ExternalData ed = PlayerWithPresents(0, Box(1, GameConfig.PresentItemType.FriendPoint, 5, 0, 3),
			Box(2, GameConfig.PresentItemType.Coin, 10, 0, 1), Box(3, GameConfig.PresentItemType.Jewel, 1, 0, 2));
		PresentBoxPageManager page = new GameObject("presents").AddComponent<PresentBoxPageManager>();
		// Boxes dated on days 3, 1 and 2 sort as 2, 3, 1, oldest first.
		Assert.Equal(new ulong[] { 2, 3, 1 }, page.GetSortedPresentBoxData(ed.userInfo.boxListData.u_box).ConvertAll(b => b.box_no));

		CommonPages();
		using (LocalServer server = new LocalServer(path =>
			"{\"status_code\":200,\"item_save_info\":{\"u_status\":{\"friend_point\":5}},\"get_box_no_list\":[1,3],\"box_hash\":\"h\",\"box_count\":1}"))
		{
			ed.nm.syvalixURL = server.url;
			Net.CommonData res = null;
			// Asks the server to take boxes 1 and 3. The reply lists them as taken, sets friend
			// points to 5 and the box count to 1.
			ed.nm.BoxGet(new List<ulong> { 1, 3 }, r => res = r);
			RunUntil(() => res != null);

			Assert.Equal(new[] { "/api/box/get.json" }, server.paths);
			Assert.Contains("\"box_no_list\":[1,3]", server.bodies[0]);
		}
		// Only box 2 remains locally. The present box action is recorded as done.
		Assert.Equal(new[] { "2" }, ed.userInfo.boxListData.u_box.Keys);
		Assert.Equal(5u, ed.getFriendPoint);
		Assert.Equal(1u, ed.getPresentBoxCount);
		Assert.True(ed.userInfo.IsPlayAction(TutorialDataAsset.TutorialEndTutorial.PresentBox));
	}

	// Mail box

	[Fact]
	public void MailLockTogglesProtectionUpToTheLimit()
	{
		ExternalData ed = NewPlayer();
		CommonPages();
		CommonPageManager cpm = SingleObject<CommonManager>.instance.pageManager;
		MailBoxPageManager mailBox = new GameObject("mail").AddComponent<MailBoxPageManager>();
		StringBuilder mails = new StringBuilder();
		// Mails 1 to 21, each protected while its number is within MAIL_PROTECT_MAX. Dropping to
		// 19 after unlocking one mail below shows the limit is 20, so only mail 21 is unprotected.
		for (int no = 1; no <= 21; no++)
			mails.Append((no > 1 ? "," : "") + "\"" + no + "\":{\"mail_no\":" + no + ",\"message\":\"m\",\"protect_flag\":" + (no <= GameConfig.MAIL_PROTECT_MAX ? 1 : 0) + "}");
		// Mails 1 and 21 are marked read. Only mail 21 is both read and unprotected, so it alone
		// goes in the delete list.
		ed.userInfo.readedMails.AddRange(new ulong[] { 1, 21 });
		using (LocalServer server = new LocalServer(path => path == "/api/mail/list.json"
			? "{\"status_code\":200,\"u_mail\":{" + mails + "}}" : "{\"status_code\":200}"))
		{
			ed.nm.syvalixURL = server.url;
			Net.CommonData res = null;
			ed.nm.MailList(r => res = r);
			RunUntil(() => res != null);
			Assert.Equal(GameConfig.MAIL_PROTECT_MAX, ed.getProtectMailNum);
			Assert.Equal(new List<ulong> { 21 }, ed.getAllDeleteMailList());

			// Locking mail 21 while at the limit only opens a confirm dialog. No request is sent
			// and its flag stays 0.
			ed.SetSelectMailData(ed.nm.mailListData.u_mail["21"]);
			mailBox.OnMailDetailLockButton();
			Assert.NotNull(cpm.dataPageConfirmDialogWindow.yesCallback);
			EngineLoop.Run(5);
			Assert.Single(server.paths);
			Assert.Equal(0, ed.selectMailData.protect_flag);

			// Unlocking mail 1 sends protect type 2 for mail 1 and frees a slot, leaving 19
			// protected.
			ed.SetSelectMailData(ed.nm.mailListData.u_mail["1"]);
			mailBox.OnMailDetailLockButton();
			RunUntil(() => ed.selectMailData.protect_flag == 0);
			Assert.Equal("/api/mail/protect.json", server.paths[1]);
			Assert.Contains("\"protect_type\":2", server.bodies[1]);
			Assert.Contains("\"mail_no\":1", server.bodies[1]);
			Assert.Equal(19, ed.getProtectMailNum);

			// With a slot free, mail 21 can now be locked: protect type 1 goes out as the third
			// request.
			ed.SetSelectMailData(ed.nm.mailListData.u_mail["21"]);
			mailBox.OnMailDetailLockButton();
			RunUntil(() => ed.selectMailData.protect_flag == 1);
			Assert.Contains("\"protect_type\":1", server.bodies[2]);
			Assert.Equal(3, server.paths.Count);
		}
	}

	[Fact]
	public void StoryJumpEventLoopsBack()
	{
		StoryPrefabs();
		StoryDataList script = StoryScript();
		// Adds a Loop event at 0.41 s with parameter 12, before the 0.5 s touch wait.
		script.AnimationEventAdd(new AnimationEvent { functionName = "Loop", time = 0.41f, intParameter = 12 });
		StoryDataList story = UnityEngine.Object.Instantiate(script);
		story.gameObject.SetActive(true);
		story.Play();
		EngineLoop.Run(15);
		// After 45 frames the time is still below 25, short of where the touch wait stopped the
		// first story test (30 to 33). Playback jumped back before the wait, so the tap prompt is
		// still hidden and the story is still playing.
		Assert.InRange(story.currentTime, 15f, 17f);
		EngineLoop.Run(30);
		Assert.True(story.currentTime < 25f);
		Assert.False(story.transform.Find("LetterBoxFront/StoryScreenTap(Clone)").gameObject.activeSelf);
		Assert.True(story.IsPlaying());
	}

	// Location: the party slots' unit icons

	/// <summary>A prefab's part as the prefab file holds it: each empty object, transform, widget or part script that the script
	/// (or a [Serializable] group of its) serializes gets a child of its own (a part script filled the same way, depth levels down).</summary>
	internal static T WithParts<T>(T part, int depth = 3) where T : Component
	{
		// depth limits how many levels of script parts get filled in turn. At 0 a script part is
		// still added, but its own fields stay empty.
		Fill(part, part.GetType(), part.transform, depth);
		return part;
	}

	/// <summary>Fills the serialized parts of a script or of one of its [Serializable] groups of parts, as children of parent.</summary>
	static void Fill(object target, Type type, Transform parent, int depth)
	{
		// Walks the type and its base types while they stay in the game's assembly, reading only
		// the fields each one declares, so inherited serialized fields are filled too.
		for (Type t = type; t.Assembly == typeof(UnitIconBase).Assembly; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
				object value = f.GetValue(target);
				// A non-null, non-component field whose type is in the same assembly and marked
				// [Serializable] is a group of parts. Its fields are filled in turn, as children
				// of the same parent.
				if (value != null && !(value is Component) && f.FieldType.Assembly == t.Assembly && f.FieldType.IsDefined(typeof(SerializableAttribute), false)) Fill(value, f.FieldType, parent, depth);
				// Fields that already hold a value are kept, so anything set before WithParts
				// survives. So are fields whose type is neither GameObject nor a component.
				if (value != null || f.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(f.FieldType)) continue;
				// The child is named after the field and parented without keeping world position.
				GameObject child = new GameObject(f.Name);
				child.transform.SetParent(parent, false);
				if (f.FieldType == typeof(GameObject)) f.SetValue(target, child);
				else if (f.FieldType == typeof(Transform)) f.SetValue(target, child.transform);
				else if (f.FieldType.Assembly == t.Assembly && depth > 0) f.SetValue(target, WithParts(child.AddComponent(f.FieldType), depth - 1));
				else f.SetValue(target, child.AddComponent(f.FieldType));
			}
	}

	/// <summary>The unit icon and its texture prefabs (Tests/UnitIcon, Tests/UnitIconTexture).</summary>
	internal static void RegisterUnitIcon()
	{
		// The unit icon prefab is a UnitIconBase with its serialized parts filled. The texture
		// prefab is a bare UITexture.
		Resources.RegisterPrefab("Tests/UnitIcon", go => WithParts(go.AddComponent<UnitIconBase>()));
		Resources.RegisterPrefab("Tests/UnitIconTexture", typeof(UITexture));
	}

	/// <summary>A party slot with its parts, in place id under the prefab, making its icon from the unit icon prefabs.</summary>
	internal static T Slot<T>(GameObject prefab, int id) where T : ListItemUnitBase
	{
		GameObject go = new GameObject("slot" + id);
		go.transform.SetParent(prefab.transform, false);
		T slot = go.AddComponent<T>();
		// The place id and icon prefabs are set before WithParts, which leaves set fields alone,
		// so they are not replaced by new children.
		slot.locaionId = id;
		slot.unitIconPrefab = Resources.Load<GameObject>("Tests/UnitIcon");
		slot.unitIconTexturePrefab = Resources.Load<GameObject>("Tests/UnitIconTexture");
		return WithParts(slot);
	}

	[Fact]
	public void LocationPartySlotsShowTheTeamsUnitsWithTheirStats()
	{
		ExternalData ed = PlayerWithTeams();
		// Hp and attack use the same value at both ends, so a level-1 unit shows 300, 200 and 250.
		// All three use circle 4, whose language id is shown as the reach text.
		ed.units[7] = new Unit { id = 7, cost = 12, rare = 3, maxLevel = 50, circleNormalId = 4, hp = new ExponentParam(300, 300, 0), atk = new ExponentParam(80, 80, 0) };
		ed.units[8] = new Unit { id = 8, cost = 5, rare = 1, maxLevel = 50, circleNormalId = 4, hp = new ExponentParam(200, 200, 0), atk = new ExponentParam(60, 60, 0) };
		ed.units[9] = new Unit { id = 9, cost = 9, rare = 2, maxLevel = 50, circleNormalId = 4, hp = new ExponentParam(250, 250, 0), atk = new ExponentParam(70, 70, 0) };
		ed.rm.circleDatas[4] = new CircleData { id = 4, langId = "circle_4" };
		// Chara 22 (unit 8) has luck 6 and the friend has luck 3. Unit 7 has none, so it shows 0.
		ed.userInfo.playerData.u_chara["22"].luck = 6;
		ed.userInfo.friendData.luck = 3;
		RegisterUnitIcon();
		Resources.RegisterPrefab("Tests/LocationListItem", go =>
		{
			LocationListItem item = go.AddComponent<LocationListItem>();
			item.itemUnits = new LocationListItemUnit[GameConfig.TEAM_MEMBER_MAX];
			// The list item prefab gets one slot per team place, numbered from 1, before WithParts
			// fills the item's remaining parts.
			for (int i = 0; i < GameConfig.TEAM_MEMBER_MAX; i++) item.itemUnits[i] = Slot<LocationListItemUnit>(go, i + 1);
			WithParts(item);
		});

		// The transit is set before the page is built, so the decks are laid out for solo play
		// with a friend.
		ed.transitParam.to = (uint)TransitMode.Location_Top_mission_Solo_Setting;
		LocationPageManager location = LocationPage(Resources.Load<GameObject>("Tests/LocationListItem"));
		LocationRollListAdviser rollList = location.dataPageLocationTop.rollListAdviser;
		rollList.gameObject.SetActive(true);
		// The roll list is started on the current team's index, 2 - 1 = 1, and one frame is run so
		// the slots build their icons.
		rollList.Initialize(ed.getCurrentMissionTeamNo - 1);
		location.SetDeckMembers();
		EngineLoop.Step();

		// Item 1 shows team 2. Filled slots show their unit's hp, attack, cost and luck. Empty
		// places show empty texts.
		LocationListItemUnit[] slots = location.locationListItems[1].itemUnits;
		Assert.Equal(new uint[] { 7, 0, 0, 0, 9, 8 }, Array.ConvertAll(slots, s => s.unit == null ? 0 : s.unit.id));
		Assert.Equal(new[] { "300", "", "", "", "250", "200" }, Array.ConvertAll(slots, s => s.HpValue.text));
		Assert.Equal(new[] { "80", "", "", "", "70", "60" }, Array.ConvertAll(slots, s => s.AttackValue.text));
		Assert.Equal(new[] { "12", "", "", "", "9", "5" }, Array.ConvertAll(slots, s => s.CostValue.text));
		Assert.Equal(new[] { "0", "", "", "", "3", "6" }, Array.ConvertAll(slots, s => s.LuckValue.text));
		Assert.Equal("circle_4", slots[5].ReachValue.text);
		UnitIconBase icon = slots[0].GetComponentInChildren<UnitIconBase>();
		Assert.Equal(7u, icon.id);
		Assert.Equal("common_name_85 1", icon.sortlabel.text);
	}

	/// <summary>A prefab as its file holds it, registered under its script's name.</summary>
	static T Prefab<T>() where T : Component
	{
		// Registers the prefab under the script's own name and returns the script on the loaded
		// prefab.
		Resources.RegisterPrefab(typeof(T).Name, go => WithParts(go.AddComponent<T>()));
		return Resources.Load<GameObject>(typeof(T).Name).GetComponent<T>();
	}

	[Fact]
	public void TappingAMailRowInTheListOpensItInSceneMailBox()
	{
		ExternalData ed = NewPlayer();
		CommonPages();
		SceneManager sm = SingleObject<SceneManager>.instance;
		// The mail box scene is registered for loading, and the current scene is the friend
		// scene's mail box view, so tapping a row leads there.
		EngineLoop.RegisterScene("SceneMailBox", typeof(MailBoxPageManager));
		sm.nowScene = new TransitParam(SceneList.SceneFriend, TransitMode.Friend_Top_MailBox);
		ed.friendListType = ExternalData.FriendListType.MailBox;

		// The common manager's parts that a scene change uses: its fade and its layers.
		CommonManager cm = SingleObject<CommonManager>.instance;
		// The fade and the layers that the scene change needs. All four layers share one object.
		GameObject fade = new GameObject("SystemFade");
		fade.AddComponent<UIOperator>();
		cm.systemFade = fade.AddComponent<SystemFade>();
		cm.LastLayer = cm.CommonLayer = cm.StoryLayer = cm.SystemLayer = new GameObject("layer");

		// The friend scene's mail list: its row, the row's face and the face's unit icon (prefabs).
		FriendListItem face = Prefab<FriendListItem>();
		face.unitIconPrefab = Prefab<UnitIconBase>().gameObject;
		face.unitIconTexturePrefab = new GameObject("texture").AddComponent<UITexture>().gameObject;
		Resources.RegisterPrefab("MailRow", go => go.AddComponent<InfiniteScrollFriendListItem>().friendPrefab = face.gameObject);
		InfiniteScrollFriendList list = new GameObject("list").AddComponent<InfiniteScrollFriendList>();
		list.listItemPrefab = Resources.Load<GameObject>("MailRow");
		list.table = new GameObject("table").AddComponent<EndlessScroller>();
		// The table gets a collider alongside the endless scroller.
		list.table.gameObject.AddComponent<BoxCollider>();

		// The reply holds two mails from two players. Mail 2 also carries a room id.
		using (LocalServer server = new LocalServer(path => "{\"status_code\":200,\"u_mail\":{\"1\":{\"mail_no\":1,\"partner_player_id\":5,\"message\":\"hello\"},"
			+ "\"2\":{\"mail_no\":2,\"partner_player_id\":6,\"message\":\"come\",\"room_id\":\"r1\"}},"
			+ "\"player_list\":{\"5\":{\"player_id\":5,\"player_name\":\"Kakashi\"},\"6\":{\"player_id\":6,\"player_name\":\"Gai\"}}}"))
		{
			ed.nm.syvalixURL = server.url;
			Net.CommonData res = null;
			ed.nm.MailList(r => res = r);
			RunUntil(() => res != null);
		}
		// The list builds one row per mail from the downloaded mail list.
		list.Initialize(ed.nm.mailListData.u_mail);
		InfiniteScrollFriendListItem[] rows = list.table.GetComponentsInChildren<InfiniteScrollFriendListItem>();
		Assert.Equal(2, rows.Length);

		// Tapping the second row loads the mail box scene in its detail mode, with mail 2 as the
		// selected mail, the same object held in the mail list.
		rows[1].OnClickSelectFriend();
		RunUntil(() => sm.GetNowSceneCache() is MailBoxPageManager);
		Assert.Equal((uint)TransitMode.MailBox_MailDetail, sm.nowScene.to);
		Assert.Same(ed.nm.mailListData.u_mail["2"], ed.selectMailData);
	}
}
