/*
 * Drives a host and a guest MultiplayManager against LocalPhotonServer inside one process,
 * stepping the engine with RunUntil until each awaited state shows up. The constructor resets the
 * engine loop and the local server and seeds the region data that connecting reads. Connect takes
 * a client through CreateClient and ConnectStart into the lobby, and MeetInRoom builds on it to
 * seat both players in one room. Managers are recorded as they connect so Dispose can stop them.
 * Later tests check room setting codes, the room ID and password windows, the friend list's filter
 * and sort, and the friend search field.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.MultiplayCode;
using ExitGames.Client.Photon.LoadBalancing;
using UnityEngine;
using Xunit;
using static LocalServer;

public class MultiplayTests : IDisposable
{
	/// <summary>
	/// Every manager passed through Connect, the host singleton included, so Dispose can stop each
	/// one; a manager created but never connected is not in it.
	/// </summary>
	readonly List<MultiplayManager> managers = new List<MultiplayManager>();
	/// <summary>
	/// Host always connects this singleton, while Guest makes a new component on each call.
	/// </summary>
	readonly MultiplayManager hostManager;

	public MultiplayTests()
	{
		EngineLoop.Reset();
		LocalPhotonServer.Reset();
		// The region's Photon app the client connects with (ExcuteConnect reads it through ExternalData).
		ExternalData ed = SingleObject<ExternalData>.instance;
		ed.userInfo = new UserInfo();
		// The region asset entry below carries this same code, and its last argument matches the
		// "app" id that Connect hands to CreateClient.
		ed.userInfo.region_code = (int)GameConfig.RegionList.Tokyo;
		ResourceManager rm = SingleObject<ResourceManager>.instance;
		rm.regionAssetBNE = new GameObject("regions").AddComponent<RegionAsset>();
		rm.regionAssetBNE.regionList.Add(new RegionAssetData((int)GameConfig.RegionList.Tokyo, "jp", "ja", string.Empty, "app"));
		// The game's own manager (the singleton) is the host; a guest gets a manager of its own.
		hostManager = SingleObject<MultiplayManager>.instance;
	}

	public void Dispose()
	{
		foreach (MultiplayManager manager in managers)
		{
			manager.ConnectStop();
		}
	}

	// A player as the game connects it: a client on the master server, then into the lobby. On the cloud (as
	// ConnectPageManager.PhotonStart starts it) the client first gets the regions from the name server and pings them.
	MultiplayManager Connect(MultiplayManager manager, string userId, string name, bool cloud)
	{
		managers.Add(manager);
		// A cloud client gets an empty server address and takes its master server from the region
		// lookup; a local one is pointed at master:5055 directly. The user id and name come from
		// Host or Guest.
		manager.CreateClient("app", "1.0", cloud ? string.Empty : "master:5055", userId, name, null, 500, cloud);
		// True at once for a local client; a cloud one waits here until the region lookup has
		// filled regionCode, before ConnectStart is called.
		RunUntil(() => !cloud || manager.regionCode != string.Empty);
		Assert.True(manager.ConnectStart("_0"));
		// Waiting for gotRoomList as well means the lobby's first room list has arrived before any
		// test reads GetRoomInfoList.
		RunUntil(() => manager.CurrentPlayerState == MultiplayPlayer.ActionStateCode.InLobby && manager.Client.gotRoomList);
		return manager;
	}

	MultiplayManager Host(bool cloud = false) { return Connect(hostManager, "1001", "Hostname", cloud); }

	MultiplayManager Guest(bool cloud = false) { return Connect(new GameObject("guest").AddComponent<MultiplayManager>(), "2002", "Guestname", cloud); }

	// The host opens a room; the guest finds it in the lobby and comes in. The guest is in the lobby first: the client keeps
	// the room it is in statically (to come back into it), which in one process would send a later guest into the host's place.
	void MeetInRoom(MultiplayManager host, MultiplayManager guest)
	{
		// The same empty string is used to create and to join, so the join cannot fail on the
		// password.
		const string password = "";
		Assert.True(host.CreateRoom(12, 345, 67, 3, password, "hello", 8, 2, 9001));
		// Both conditions matter: the host must be inside the room, and the guest's lobby list
		// must show exactly that one room before its first entry is taken.
		RunUntil(() => host.CurrentPlayerState == MultiplayPlayer.ActionStateCode.Entered && guest.GetRoomInfoList().Count == 1);
		RoomInfo room = new List<RoomInfo>(guest.GetRoomInfoList().Values)[0];
		Assert.True(guest.JoinRoom(room, password));
		// Index 1 is the second seat; requiring the host's copy of that player to carry a UserId
		// waits until the join has reached both sides.
		RunUntil(() => guest.GetPlayerByIndex(1) != null && host.GetPlayerByIndex(1) != null && host.GetPlayerByIndex(1).UserId != null);
	}

	[Fact]
	public void GuestListsTheHostsRoomAndJoinsOnlyWithItsPassword()
	{
		MultiplayManager guest = Guest();
		MultiplayManager host = Host();
		// GetRoomInfoData below reads back 12 as player_rank, 67 as chara_level, "hello" as
		// comment and 9001 as missionId; the other numbers go unchecked.
		Assert.True(host.CreateRoom(12, 345, 67, 3, "ab12c", "hello", 8, 2, 9001));
		RunUntil(() => guest.GetRoomInfoList().Count == 1);

		RoomInfo room = new List<RoomInfo>(guest.GetRoomInfoList().Values)[0];
		MultiplayManager.RoomInfoData data = MultiplayManager.GetRoomInfoData(room);
		Assert.Equal(1001ul, data.player_id);
		Assert.Equal(12u, data.player_rank);
		Assert.Equal(67u, data.chara_level);
		Assert.Equal(9001u, data.missionId);
		Assert.Equal("Hostname", data.player_name);
		Assert.Equal("hello", data.comment);
		Assert.Null(MultiplayManager.GetRoomInfoData(room, 1, 10));

		// The wrong password is refused without running the loop, and the cause WrongPass can be
		// read straight away.
		Assert.False(guest.JoinRoom(room, "wrong"));
		Assert.Equal(MultiplayClient.LeaveCause.WrongPass, guest.GetAndResetLeaveCause());
		Assert.True(guest.JoinRoom(room, "ab12c"));
		RunUntil(() => guest.CurrentPlayerState == MultiplayPlayer.ActionStateCode.Entered && host.PlayerCountInRoom == 2
			&& host.GetPlayerByIndex(1) != null && host.GetPlayerByIndex(1).UserId != null);

		Assert.True(host.IsHost);
		Assert.False(guest.IsHost);
		Assert.Equal("ab12c", guest.RoomPassword);
		Assert.True(guest.IsHostPlayerExist);
		Assert.Equal("1001", guest.RoomCreatePlayerID);
		// UpdatePlayerListInRoom returns true only when the list changed: the first call fills the
		// slots with both ids and a null for the empty third, and the second finds nothing new and
		// returns false.
		Assert.True(host.UpdatePlayerListInRoom());
		Assert.Equal(new[] { "1001", "2002", null }, host.playerIdList);
		Assert.False(host.UpdatePlayerListInRoom());

		// The host closes the room: the guest is sent back to the lobby, told why.
		host.DeleteRoom();
		RunUntil(() => guest.CurrentClientState == ClientState.JoinedLobby && host.CurrentClientState == ClientState.JoinedLobby
			&& guest.GetRoomInfoList().Count == 0);
		Assert.Equal(MultiplayClient.LeaveCause.Deleted, guest.GetAndResetLeaveCause());
		Assert.Equal(0, LocalPhotonServer.Instance.RoomCount);
	}

	[Fact]
	public void BattleSetupActionsTurnsAndGiveUpPassBetweenHostAndGuest()
	{
		MultiplayManager guest = Guest();
		MultiplayManager host = Host();
		MeetInRoom(host, guest);
		host.StandbyToBattle();
		guest.StandbyToBattle();

		// The host hands out the guests' data and the battle's random seed.
		host.SendGuestInfoList("{\"stage\":8}", 77);
		// The wait ends on the seed; the JSON from the same send is read afterwards.
		RunUntil(() => guest.randomSeed == 77);
		MultiplayManager.JsonDataKind kind;
		Assert.Equal("{\"stage\":8}", guest.GetDataJsonFromHost(out kind));
		Assert.Equal(MultiplayManager.JsonDataKind.GuestInfoList, kind);
		// A second read returns null, so each message from the host is read only once.
		Assert.Null(guest.GetDataJsonFromHost(out kind));
		// Empty slots show as "0" in MultiList, unlike the null that playerIdList uses.
		Assert.Equal(new[] { "1001", "2002", "0" }, guest.MultiList);

		SingleObject<ExternalData>.instance.battleMode = GameConfig.BattleMode.Multi;
		BattleInfoConnecter connecter = SingleObject<BattleInfoConnecter>.instance;
		List<BattleInfoConnecter.ConnectInfo> hostInfos = new List<BattleInfoConnecter.ConnectInfo>();
		int hostNexts = 0, hostGiveups = 0;
		// The three counters are the connecter's info, next and give-up callbacks; the last two
		// slots stay null.
		connecter.SetReceiveCallBack(hostInfos.Add, () => hostNexts++, () => hostGiveups++, null, null);
		// The players take the buddies in the room's order.
		Assert.True(connecter.SetSelectorIndex(0));
		Assert.False(connecter.SetSelectorIndex(1));
		Assert.True(connecter.SetSelectorIndex(2));
		RunUntil(() => connecter.isSync);
		BattleInfoConnecter.ConnectInfo? guestInfo = null;
		List<BattleInfoConnecter.NextInfo> guestNexts = new List<BattleInfoConnecter.NextInfo>();
		guest.SetReceiveInfoCallback(info => guestInfo = info, guestNexts.Add);

		// The host's action reaches itself at once and the guest through the room.
		connecter.SendInfo(new BattleInfoConnecter.ConnectInfo { px = 120, py = 340, action = 2, change = true });
		// No loop step runs between SendInfo and this check, so the host's own callback fires
		// synchronously, tagged with its user id.
		Assert.Single(hostInfos);
		Assert.Equal("1001", hostInfos[0].userId);
		RunUntil(() => guestInfo.HasValue);
		Assert.Equal("1001", guestInfo.Value.userId);
		Assert.Equal(120, guestInfo.Value.px);
		Assert.Equal(340, guestInfo.Value.py);
		Assert.Equal(2, guestInfo.Value.action);
		Assert.True(guestInfo.Value.change);
		// On the guest's side the host's player is now EndAction, while the guest itself is still
		// Playing.
		Assert.Equal(MultiplayPlayer.ActionStateCode.EndAction, guest.GetPlayerByUserId("1001").ActionState);
		Assert.Equal(MultiplayPlayer.ActionStateCode.Playing, guest.CurrentPlayerState);

		// The turn ends once every player has sent its next, however often the host asks.
		connecter.SendNext();
		connecter.SendNext();
		RunUntil(() => guestNexts.Count == 1);
		Assert.Equal("1001", guestNexts[0].userId);
		Assert.Equal(0, hostNexts);
		guest.SendNext(new BattleInfoConnecter.NextInfo { userId = "2002", turn = 0 });
		// SendNext is called again on each step until the host's next callback fires; the extra
		// call afterwards leaves the count at 1, so a closed turn is not counted twice.
		RunUntil(() => { connecter.SendNext(); return hostNexts == 1; });
		connecter.SendNext();
		Assert.Equal(1, hostNexts);

		// The guest gives up: held while the host's battle is paused, handed on when it goes on.
		connecter.SyncPause();
		Assert.True(guest.SendGiveup());
		RunUntil(() => host.CurrentPlayerState == MultiplayPlayer.ActionStateCode.GiveUp);
		guest.SetChatSymbol(MultiplayManager.ChatSymbol.Symbol02);
		// Waiting for the chat symbol, sent after the give-up, shows that the host has handled
		// later messages, so the zero below is not a delivery delay.
		RunUntil(() => host.Client.ChatLogs.Count == 1);
		Assert.Equal(0, hostGiveups);
		connecter.SyncRestart();
		// SyncRestart hands on the held give-up at once, with no loop step.
		Assert.Equal(1, hostGiveups);
	}

	[Fact]
	public void OnlyTheHostKicksAndTheKickedGuestsTurnGoesToTheHost()
	{
		MultiplayManager guest = Guest();
		MultiplayManager host = Host();
		MeetInRoom(host, guest);
		host.StandbyToBattle();

		// Neither a guest nor the host may kick seat 0, which is the host's own; only the host
		// kicking seat 1 succeeds.
		Assert.False(guest.KickPlayerByIndex(0));
		Assert.False(host.KickPlayerByIndex(0));
		Assert.True(host.KickPlayerByIndex(1));
		RunUntil(() => guest.CurrentClientState == ClientState.JoinedLobby && host.PlayerCountInRoom == 1);
		Assert.Equal(MultiplayClient.LeaveCause.Kicked, guest.GetAndResetLeaveCause());
		Assert.Null(guest.CurrentRoom);

		// The guest's departure is counted until PullLeftPlayerName hands out its name, and its
		// slot in MultiList now carries the host's id 1001.
		Assert.Equal(1, host.LeftPlayerCount);
		Assert.Equal(new[] { "1001", "1001", "0" }, host.MultiList);
		Assert.Equal("Guestname", host.PullLeftPlayerName());
		Assert.Equal(0, host.LeftPlayerCount);
		Assert.True(host.UpdatePlayerListInRoom());
		Assert.Equal(new[] { "1001", null, null }, host.playerIdList);
	}

	[Fact]
	public void GuestLeftAloneByTheHostHoldsTheRoomBrieflyThenClosesIt()
	{
		MultiplayManager guest = Guest();
		MultiplayManager host = Host();
		MeetInRoom(host, guest);

		host.ConnectStop();
		// The guest first turns TempMaster and master client with no host player present, then
		// later lands back in the lobby.
		RunUntil(() => guest.CurrentPlayerState == MultiplayPlayer.ActionStateCode.TempMaster);
		Assert.True(guest.LocalPlayer.IsMasterClient);
		Assert.False(guest.IsHostPlayerExist);
		RunUntil(() => guest.CurrentClientState == ClientState.JoinedLobby);
		Assert.Equal(MultiplayClient.LeaveCause.Deleted, guest.GetAndResetLeaveCause());
		// The two causes differ: the guest's room was Deleted, while the host left through its own
		// stop.
		Assert.Equal(MultiplayClient.LeaveCause.MySelf, host.GetAndResetLeaveCause());
	}

	[Fact]
	public void RoomSettingCodesMustBeFiveLettersOrDigits()
	{
		// The second and fourth arguments are the room ID and password, each checked when the flag
		// before it is true; five letters or digits pass.
		Assert.Equal(RoomSettingData.ValidateResult.Ok, new RoomSettingData(true, "a1B2c", true, "12345", "hi").validateRoomId);
		// With both flags off and empty or null strings the result is None.
		Assert.Equal(RoomSettingData.ValidateResult.None, new RoomSettingData(false, string.Empty, false, null, null).validateRoomId);
		RoomSettingData[] bad =
		{
			new RoomSettingData(true, null, true, string.Empty, null),
			new RoomSettingData(true, "a1B2", true, "1234", null),
			new RoomSettingData(true, "a1B2c3", true, "123456", null),
			new RoomSettingData(true, "a1-2c", true, "12 45", null),
		};
		RoomSettingData.ValidateResult[] expected =
		{
			RoomSettingData.ValidateResult.nothing, RoomSettingData.ValidateResult.shortLength,
			RoomSettingData.ValidateResult.longLength, RoomSettingData.ValidateResult.wrongCode,
		};
		// Each bad row trips ID and password alike: null or empty gives nothing, four characters
		// shortLength, six longLength, and a dash or space wrongCode.
		for (int i = 0; i < bad.Length; i++)
		{
			Assert.Equal(expected[i], bad[i].validateRoomId);
			Assert.Equal(expected[i], bad[i].validatePassword);
		}
		Assert.Equal(RoomSettingData.ValidateResult.None, bad[0].validateComment);
		// One character over CommentLengthMax gives longLength, while a null comment gives None.
		Assert.Equal(RoomSettingData.ValidateResult.longLength, new RoomSettingData(false, null, false, null, new string('x', RoomSettingData.CommentLengthMax + 1)).validateComment);
	}

	/// <summary>A common page's dialog settings with the window prefab (background, contents, title, body; no buttons) and its page's root.</summary>
	static T Dialog<T>(T dialog, out Transform root) where T : CommonDialogSetting
	{
		// The window is built by MissionTests.WithParts and given an empty button array, so the
		// dialog has no buttons to wire up.
		CommonDialogBase window = MissionTests.WithParts(new GameObject("CommonDialog").AddComponent<CommonDialogBase>());
		window.buttons = new CommonButton[0];
		dialog.windowPrefab = window.gameObject;
		dialog.windowBg = new GameObject("windowBg").AddComponent<UISprite>();
		// A fresh root is returned through out so the caller can store it straight into the page
		// manager's root field.
		root = new GameObject("root").transform;
		return dialog;
	}

	[Fact]
	public void RoomIdAndPasswordWindowsOpenedAgainConfirmWithTheLatestCallersCallback()
	{
		MissionTests.CommonPages();
		CommonPageManager cpm = SingleObject<CommonManager>.instance.pageManager;
		Func<UILabel> label = () => new GameObject("label").AddComponent<UILabel>();
		cpm.dataPageRoomIDInputWindow = Dialog(new CommonPageManager.DataPageRoomIDInputWindow {
			messageText = label(), disableLabel = label(), roomIdInput = new GameObject("id").AddComponent<UIInput>() }, out cpm.rootPageRoomIDInputWindow);
		cpm.pageRoomIDInputWindow = new CommonPageManager.PageRoomIDInputWindow(cpm, cpm.rootPageRoomIDInputWindow);
		cpm.dataPageRoomPasswordInputWindow = Dialog(new CommonPageManager.DataPageRoomPasswordInputWindow {
			messageText = label(), disableLabel = label(), roomPassInput = new GameObject("pass").AddComponent<UIInput>() }, out cpm.rootPageRoomPasswordInputWindow);
		cpm.pageRoomPasswordInputWindow = new CommonPageManager.PageRoomPasswordInputWindow(cpm, cpm.rootPageRoomPasswordInputWindow);
		List<string> confirmed = new List<string>();

		// the friend scene's room ID search, from one friend scene and then from the next
		cpm.OpenRoomIDSetting(() => confirmed.Add("first search"));
		// The second open comes before any confirm, so the first caller's callback is replaced and
		// never runs.
		cpm.OpenRoomIDSetting(() => confirmed.Add("second search"));
		cpm.dataPageRoomIDInputWindow.roomIdInput.value = "a1B2c";
		cpm.OnClickRoomIDInputOK();
		// a locked room's password, for one room and then for another
		cpm.pageRoomPasswordInputWindow.Open(close => confirmed.Add("first room"));
		cpm.pageRoomPasswordInputWindow.Open(close => confirmed.Add("second room"));
		cpm.dataPageRoomPasswordInputWindow.roomPassInput.value = "12345";
		cpm.OnClickRoomPassInputOK();
		Assert.Equal(new[] { "second search", "second room" }, confirmed);
	}

	static Net.FriendData Friend(uint charaId, uint level, byte favorite, int loginDay)
	{
		// loginDay is the day within one fixed month, so a higher number means a later login;
		// favorite 1 marks a favourite.
		return new Net.FriendData { chara_id = charaId, chara_level = level, favorite_flag = favorite, last_login_date = new DateTime(2026, 1, loginDay) };
	}

	[Fact]
	public void FriendListKeepsTheFilteredLeadersAndSortsThemTiesByLevel()
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		ed.units[10] = new Unit { attr = 1, rare = 3, albumId = 5 };
		ed.units[11] = new Unit { attr = 2, rare = 3, albumId = 6 };
		Net.FriendData[] data = { Friend(10, 20, 0, 3), Friend(10, 50, 1, 1), Friend(11, 30, 1, 2), Friend(10, 40, 1, 4) };
		// Built as InfiniteScrollFriendList.Initialize builds its items.
		List<InfiniteScrollFriendListItem.Friend> friends = new List<InfiniteScrollFriendListItem.Friend>();
		for (int i = 0; i < data.Length; i++)
		{
			// Both index arguments get i, so each item's listNo is its position in data.
			friends.Add(new InfiniteScrollFriendListItem.Friend(i, i, ed.GetUnit(data[i].chara_id), data[i]));
		}
		Func<List<InfiniteScrollFriendListItem.Friend>, int[]> order = list => list.ConvertAll(f => f.listNo).ToArray();

		UnitFilter fire = new UnitFilter();
		// Only the first attribute is ticked, along with every rare, so the attribute-1 entries
		// stay: the chara id 10 ones at positions 0, 1 and 3.
		fire.SetAttributes(new[] { true, false, false, false, false });
		fire.SetRares(new[] { true, true, true, true, true, true, true });
		Assert.Equal(new[] { 0, 1, 3 }, order(InfiniteScrollFriendListItem.Friend.FilterList(friends, fire)));
		Assert.Equal(4, friends.Count);

		Func<InfiniteScrollItemBase.SortType, InfiniteScrollItemBase.SortOrder, int[]> sorted = (type, direction) =>
			order(InfiniteScrollFriendListItem.Friend.SortList(new List<InfiniteScrollFriendListItem.Friend>(friends), type, direction));
		// Favorite up puts the non-favourite 0 first, then the favourites by level from 50 down:
		// 1, 3, 2. Down is the exact reverse. LastPlay up orders by login day 1, 2, 3, 4, giving
		// 1, 2, 0, 3.
		Assert.Equal(new[] { 0, 1, 3, 2 }, sorted(InfiniteScrollItemBase.SortType.Favorite, InfiniteScrollItemBase.SortOrder.up));
		Assert.Equal(new[] { 2, 3, 1, 0 }, sorted(InfiniteScrollItemBase.SortType.Favorite, InfiniteScrollItemBase.SortOrder.down));
		Assert.Equal(new[] { 1, 2, 0, 3 }, sorted(InfiniteScrollItemBase.SortType.LastPlay, InfiniteScrollItemBase.SortOrder.up));
	}

	[Fact]
	public void FriendSearchIdTakesOnlyDigitsInGroupsOfThree()
	{
		FriendPageManager page = new GameObject("friend").AddComponent<FriendPageManager>();
		UIInput input = new GameObject("id").AddComponent<UIInput>();
		input.characterLimit = 11;
		input.onChange.Add(new EventDelegate(page.OnChangeSerchIdText));
		page.dataSearchFriend = new FriendPageManager.DataSearchFriend { uiInputFriendId = input };

		foreach (char c in "1234x5678")
		{
			input.value += c;
		}
		// The x is dropped as typed, and the eight digits are grouped in threes from the left; the
		// limit of 11 fits nine digits and two commas.
		Assert.Equal("123,456,78", input.value);
		input.value = "a";
		Assert.Equal(string.Empty, input.value);
	}

	[Fact]
	public void CloudPlayersStartTheBattleInSyncAndTheHostsGiveUpReachesItsOwnBattle()
	{
		// The region's master server, which the players ping before they connect.
		LocalPhotonServer.Instance.Regions["jp"] = "127.0.0.1:5055";
		MultiplayManager guest = Guest(true);
		MultiplayManager host = Host(true);
		MeetInRoom(host, guest);
		host.StandbyToBattle();
		guest.StandbyToBattle();

		// The host's battle starts (as GameManager.Start sets it up): the ready sync goes round, both battles go on.
		SingleObject<ExternalData>.instance.battleMode = GameConfig.BattleMode.Multi;
		BattleInfoConnecter connecter = SingleObject<BattleInfoConnecter>.instance;
		int giveups = 0;
		connecter.SetReceiveCallBack(info => { }, () => { }, () => giveups++, null, null);
		// The wait covers both the host's connecter being in sync and the guest being ready for
		// the start.
		RunUntil(() => connecter.isSync && guest.IsBattleStartSyncReady);

		// The host gives up: its own battle hears it at once, the guest through the room.
		connecter.SendGiveUp();
		Assert.Equal(1, giveups);
		RunUntil(() => guest.CurrentPlayerState == MultiplayPlayer.ActionStateCode.GiveUp);
	}
}
