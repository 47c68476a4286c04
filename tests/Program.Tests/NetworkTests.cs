/*
 * Drives NetworkManager and the pages that call it against a LocalServer on loopback, checking
 * what the server recorded (paths, decrypted bodies, headers) and the common page manager's
 * transit mode and dialog text. The constructor gives the player a session "session-1" and id 77,
 * and wires a CommonPageManager whose connecting, error and dialog pages are made without prefabs.
 * StartServer points the manager's URL at a new server; Dispose closes it and deletes the saved
 * player. Tests wait for answers with RunUntil or run a fixed number of frames with
 * EngineLoop.Run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.MultiplayCode;
using Net;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using static LocalServer;

public class NetworkTests : IDisposable
{
	readonly NetworkManager nm;
	readonly CommonPageManager cpm;
	readonly FrameDialog frameDialog = new FrameDialog();
	readonly ConfirmDialog confirmDialog = new ConfirmDialog();
	LocalServer server;

	public NetworkTests()
	{
		// Reset comes first, so the singletons fetched below belong to this test.
		EngineLoop.Reset();
		// No saved player is left from an earlier test, so Load(0) reads back only what this test
		// saved.
		File.Delete(SavedUserInfo);
		ExternalData ed = SingleObject<ExternalData>.instance;
		// The session and player id that requests carry: the tests find "session-1" in the body
		// and 77 in the X-Player-Id header.
		ed.userInfo.authData = new NetworkManager.ResAuth { ssid = "session-1", player_id = 77 };
		// The common layer's pages the network calls open (connecting, network error, dialogs), without their prefabs.
		cpm = new GameObject("CommonPageManager").AddComponent<CommonPageManager>();
		// The common manager's page manager is replaced so that network calls open these pages.
		SingleObject<CommonManager>.instance.pageManager = cpm;
		cpm.pageConnecting = new CommonPageManager.CommonPageConnecting(cpm, null);
		cpm.pageNetworkError = new CommonPageManager.PageNetworkError(cpm, null);
		cpm.pageConfirmDialogWindow = new CommonPageManager.PageConfirmDialogWindow(cpm, null);
		cpm.pageConfirmFrameWindow = new CommonPageManager.PageConfirmFrameWindow(cpm, null);
		// The dialog data are the subclasses below, so the tests can read the text the dialogs
		// were given.
		cpm.dataPageConfirmFrameWindow = frameDialog;
		cpm.dataPageConfirmDialogWindow = confirmDialog;
		nm = SingleObject<NetworkManager>.instance;
	}

	/// <summary>The dialogs' data with the text they were last given.</summary>
	class FrameDialog : CommonPageManager.DataPageConfirmFrameWindow
	{
		/// <summary>
		/// bodyText holds the text last set on the dialog.
		/// </summary>
		public string Body { get { return bodyText; } }
	}

	class ConfirmDialog : CommonPageManager.DataPageConfirmDialogWindow
	{
		public string Header { get { return headerText; } }
		public string Body { get { return bodyText; } }
	}

	// Where UserInfo.Save keeps the player's data (slot 0).
	static string SavedUserInfo { get { return Path.Combine(Application.persistentDataPath, "userinfo0.json"); } }

	public void Dispose()
	{
		// The server is null in tests that never start one.
		if (server != null) server.Dispose();
		File.Delete(SavedUserInfo);
	}

	/// <summary>
	/// Port 0 picks a free port; passing a port reuses one a refused request already went to. A
	/// reply of null is never answered.
	/// </summary>
	void StartServer(Func<string, string> reply, int port = 0)
	{
		server = new LocalServer(reply, port);
		// The manager's URL is set, so the next request goes to this server.
		nm.syvalixURL = server.url;
	}

	/// <summary>The decrypted JSON body of the i-th request.</summary>
	JObject Body(int i) { return JObject.Parse(server.bodies[i]); }

	[Fact]
	public void FriendListPostsTheEncryptedRequestAndHandsTheDecryptedAnswerToTheCallback()
	{
		StartServer(path => "{\"status_code\":200,\"friend_list\":{\"1\":{\"player_id\":5,\"player_name\":\"Kakashi\",\"favorite_flag\":1}}}");
		CommonData got = null;
		nm.FriendList(res => got = res);
		// The connecting page opens at once, before any frame runs.
		Assert.Equal(TransitMode.Common_Connecting, cpm.transitMode);
		RunUntil(() => got != null);

		Assert.Equal("/api/friend/friendlist.json", server.paths[0]);
		Assert.Equal("session-1", (string)Body(0)["ssid"]);
		Assert.Equal("77", server.headers[0]["X-Player-Id"]);
		NetworkManager.ResFriendList list = Assert.IsType<NetworkManager.ResFriendList>(got);
		Assert.Equal("Kakashi", list.friend_list["1"].player_name);
		Assert.Equal(1, list.friend_list["1"].favorite_flag);
		// The manager keeps the same object it handed to the callback.
		Assert.Same(list, nm.friendListData);
		Assert.False(nm.IsFailed);
		Assert.Equal(TransitMode.Common_In, cpm.transitMode);
	}

	[Fact]
	public void StatusCodesOfTheAnswerDecideTheResponseTypeAndTheDialog()
	{
		bool retried = false;
		// The retry counter starts at 3 so the test can see a success put it back to 0.
		nm.resuestRetryId = 3;
		Assert.Equal(ResponseType.Success, nm.IsRequestOK(new CommonData { status_code = 200 }, () => { }));
		Assert.Equal(0, nm.resuestRetryId);

		// The game's own refusals go back to the caller, who reads the status.
		Assert.Equal(ResponseType.ResourceError, nm.IsRequestOK(new CommonData { status_code = (int)StatusCode.AlreadyFriendRequest }, () => { }));
		Assert.Equal(TransitMode.Common_In, cpm.transitMode);

		// A bad request opens the error dialog whose button sends again.
		Assert.Equal(ResponseType.NetworkError, nm.IsRequestOK(new CommonData { status_code = 400 }, () => retried = true));
		Assert.Equal(TransitMode.Common_ConfirmDialogWindow, cpm.transitMode);
		// Calling the dialog's yes callback, as a press of its button would, runs the retry action
		// given to IsRequestOK.
		cpm.dataPageConfirmDialogWindow.yesCallback(() => { });
		Assert.True(retried);
		Assert.True(nm.IsFailed);

		// A 503 shows the header and body from dialog_message in the confirm dialog.
		CommonData maintenance = new CommonData { status_code = 503, dialog_message = new DialogData { header = "Maintenance", body = "Until 15:00" } };
		Assert.Equal(ResponseType.Maintenance, nm.IsRequestOK(maintenance, () => { }));
		Assert.True(nm.isMaintenance);
		Assert.Equal("Maintenance", confirmDialog.Header);
		Assert.Equal("Until 15:00", confirmDialog.Body);

		Assert.Equal(ResponseType.NetworkError, nm.IsRequestOK(null, () => { }));

		// A new revision of the game data, where the caller checks it, sends the player to update.
		Assert.Equal(ResponseType.Success, nm.IsRequestOK(new CommonData { status_code = 200, main_revision = 5 }, () => { }));
		Assert.Equal(ResponseType.GameDataUpdate, nm.IsRequestOK(new CommonData { status_code = 200, main_revision = 6 }, () => { }, true));
		// The newer revision is kept on the manager.
		Assert.Equal(6, nm.main_revision);
	}

	[Fact]
	public void RefusedConnectionOpensTheNetworkErrorPageWhoseRetrySendsAgain()
	{
		// Nothing listens on this port yet, so the connection is refused.
		int port = FreePort();
		nm.syvalixURL = "http://127.0.0.1:" + port + "/";
		CommonData got = null;
		nm.FriendList(res => got = res);
		RunUntil(() => cpm.transitMode == TransitMode.Common_NetworkError);
		Assert.Equal(TransitMode.Common_NetworkError, cpm.transitMode);
		Assert.Null(got);
		Assert.True(nm.hc.IsFailed);

		// The server starts on the same port the refused request used, so a retry reaches it
		// without a URL change.
		StartServer(path => "{\"status_code\":200,\"friend_list\":{}}", port);
		cpm.OnClickErrorWindow();
		RunUntil(() => got != null);
		// The refused attempt never reached a server, so only the retry is recorded.
		Assert.Single(server.paths);
		Assert.Equal(200, got.status_code);
		Assert.False(nm.IsFailed);
	}

	[Fact]
	public void UnansweredRequestFailsAfterThirtySecondsOfGameTime()
	{
		// A null reply leaves every request unanswered.
		StartServer(path => null);
		CommonData got = null;
		nm.FriendList(res => got = res);
		// Frames are counted only from when the request has arrived.
		RunUntil(() => server.paths.Count == 1);
		// After 800 frames the request is still waiting and after 120 more it has failed, so the
		// timeout falls between 800 and 920 frames of game time.
		EngineLoop.Run(800);
		Assert.Equal(TransitMode.Common_Connecting, cpm.transitMode);

		EngineLoop.Run(120);
		Assert.Equal(TransitMode.Common_NetworkError, cpm.transitMode);
		// The error page is given a retry action.
		Assert.NotNull(cpm.dataPageNetworkError.retryCallback);
		Assert.Null(got);
		Assert.True(nm.IsFailed);
		Assert.True(nm.hc.IsFailed);
	}

	[Fact]
	public void RejoinThatTheServerRefusesAsABadRequestFailsBackWithTheMissionsHashCleared()
	{
		StartServer(path => "{\"status_code\":400}");
		ExternalData ed = SingleObject<ExternalData>.instance;
		ed.userInfo.hash = "mission-1";
		CommonData failed = null;
		nm.Rejoin(ed.userInfo.hash, res => { }, res => failed = res);
		RunUntil(() => failed != null);
		// A single request: the 400 leads to the failure callback without a resend.
		Assert.Equal(new[] { "/api/mission/rejoin.json" }, server.paths);
		Assert.Equal(400, failed.status_code);
		// The failed rejoin clears the mission hash the player kept.
		Assert.Equal(string.Empty, ed.userInfo.hash);
	}

	[Fact]
	public void ExpiredSessionReauthenticatesAndSendsTheRequestAgainWithTheNewSession()
	{
		int friendListCalls = 0;
		StartServer(path =>
		{
			if (path == "/api/base/auth.json") return "{\"status_code\":200,\"player_id\":77,\"ssid\":\"session-2\"}";
			// Only the first friend list request is refused with 401; every later one succeeds.
			return ++friendListCalls == 1 ? "{\"status_code\":401}" : "{\"status_code\":200,\"friend_list\":{}}";
		});
		CommonData got = null;
		nm.FriendList(res => got = res);
		RunUntil(() => got != null);

		// The refused request, then the authentication, then the same request again.
		Assert.Equal(new[] { "/api/friend/friendlist.json", "/api/base/auth.json", "/api/friend/friendlist.json" }, server.paths);
		Assert.Equal("session-1", (string)Body(0)["ssid"]);
		Assert.Equal("session-2", (string)Body(2)["ssid"]);
		// The new session from the authentication answer is kept in ExternalData.
		Assert.Equal("session-2", SingleObject<ExternalData>.instance.getSSId);
		Assert.Equal(200, got.status_code);
	}

	[Fact]
	public void DebugAddCharaSendsTheEnteredCharaWithItsMinimumsAndReportsTheAnswer()
	{
		DebugAPIPageManager dapm = new GameObject("SceneDebugAPI").AddComponent<DebugAPIPageManager>();
		DebugAPIPageManager.DataPageAddCharaParam entered = dapm.dataPageAddCharaParam;
		// Entered text is parsed: a blank ability count is sent as 0, a luck of 0 as 1, and the
		// unreadable "x" for plus_a as 0.
		entered.chara = "12"; entered.level = "30"; entered.ability = ""; entered.luck = "0";
		entered.plus_s = "5"; entered.plus_a = "x"; entered.plus_d = "0"; entered.count = "3";
		// The reply reads status each time, so changing it below changes the next answer.
		int status = 200;
		StartServer(path => "{\"status_code\":" + status + ",\"player_name\":\"Naruto\"}");

		dapm.OnClickAddCharaStart();
		RunUntil(() => cpm.transitMode == TransitMode.Common_ConfirmFrameWindow);
		Assert.Equal("/apidebug/addchara.json", server.paths[0]);
		// The chara is sent under key "1" of add_chara_list.
		JObject chara = (JObject)Body(0)["add_chara_list"]["1"];
		Assert.Equal(12, (int)chara["chara_id"]);
		Assert.Equal(30, (int)chara["chara_level"]);
		Assert.Equal(0, (int)chara["ability_count"]);
		Assert.Equal(1, (int)chara["luck"]);
		Assert.Equal(1, (int)chara["skill_level"]);
		Assert.Equal(5, (int)chara["plus_s"]);
		Assert.Equal(0, (int)chara["plus_a"]);
		Assert.Equal(3, (int)chara["num"]);
		Assert.Equal(1, (int)chara["type"]);
		Assert.Equal("キャラクターを追加しました", frameDialog.Body);
		// The player name in the answer is stored in the player's data.
		Assert.Equal("Naruto", SingleObject<ExternalData>.instance.userInfo.playerData.player_name);

		// A refusal status gives the failure text instead.
		status = (int)StatusCode.FullMyFriendList;
		dapm.OnClickAddCharaStart();
		RunUntil(() => cpm.transitMode == TransitMode.Common_ConfirmFrameWindow);
		Assert.Equal("キャラクター追加に失敗しました", frameDialog.Body);
	}

	[Fact]
	public void DebugItemMaximumsAreSentOneAfterAnotherOnceConfirmed()
	{
		DebugAPIPageManager dapm = new GameObject("SceneDebugAPI").AddComponent<DebugAPIPageManager>();
		// The current scene is the debug page in its item select mode, the state the button is
		// pressed in.
		SingleObject<SceneManager>.instance.nowScene = new TransitParam(SceneList.SceneDebugAPI, TransitMode.Debug_ModItemSelect);
		// The frame window page, which the confirmation opens.
		cpm.pageFrameWindow = new CommonPageManager.PageFrameWindow(cpm, null);
		StartServer(path => "{\"status_code\":200}");

		dapm.OnClickModItemSelectMax();
		Assert.Equal(TransitMode.Common_FrameWindow, cpm.transitMode);
		// Five frames without confirmation send nothing.
		EngineLoop.Run(5);
		Assert.Empty(server.paths);

		// Confirming sends the three requests one after another, and the update text shows after
		// the last one.
		cpm.dataPageFrameWindow.yesCallback(() => { });
		RunUntil(() => frameDialog.Body == "アイテム数を更新しました");
		Assert.Equal(new[] { "/apidebug/moditem.json", "/apidebug/moditem.json", "/apidebug/moditem.json" }, server.paths);
		// The type and num of each request body, in the order sent.
		uint[][] sent = server.bodies.ConvertAll(JObject.Parse).ConvertAll(b => new[] { (uint)b["type"], (uint)b["num"] }).ToArray();
		Assert.Equal(new[] { new uint[] { 2, 9999 }, new uint[] { 6, 99999999 }, new uint[] { 7, 999 } }, sent);
		Assert.Equal("アイテム数を更新しました", frameDialog.Body);
	}

	static UISlider Slider() { return new GameObject("slider").AddComponent<UISlider>(); }

	[Fact]
	public void SettingsDialogSavesTheVolumesOnOkAndPutsThemBackOtherwise()
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		ed.userInfo.bgm = 0.8f; ed.userInfo.se = 0.6f; ed.userInfo.voice = 0.4f;
		CommonPageManager.DataPageOtherMenuSetting data = cpm.dataPageOtherMenuSetting;
		data.BgmSlider = Slider(); data.SeSlider = Slider(); data.VoiceSlider = Slider();
		data.languageList = new GameObject("languages").AddComponent<InfiniteScrollSelectLanguageList>();
		data.languageList.selectLanguage = ed.userInfo.language;
		CommonPageManager.PageOtherMenuSetting page = cpm.pages.AddPage(cpm.pageOtherMenuSetting = new CommonPageManager.PageOtherMenuSetting(cpm, null));
		// Adding the page already shows the saved volume on its slider.
		Assert.Equal(0.6f, data.SeSlider.value);

		// Opened, a slider moved (heard at once), then closed without OK: the volume goes back.
		page.SetStartValue();
		cpm.transitMode = TransitMode.Common_OtherMenu_Setting;   // what Open does once its window (a prefab) is made
		data.BgmSlider.value = 0.2f;
		// The change handler copies the slider into the player's data at once.
		cpm.OnValueChangeBgmSlider();
		Assert.Equal(0.2f, ed.userInfo.bgm);
		// Closing without OK puts back the values taken by SetStartValue, both in the data and on
		// the slider.
		SingleObject<CommonManager>.instance.CloseDialog();
		Assert.Equal(0.8f, ed.userInfo.bgm);
		Assert.Equal(0.8f, data.BgmSlider.value);

		// Opened again, changed and closed with OK: kept and saved on the device.
		page.SetStartValue();
		cpm.transitMode = TransitMode.Common_OtherMenu_Setting;
		data.SeSlider.value = 0.1f;
		data.VoiceSlider.value = 0.9f;
		// OK keeps the new volumes and saves them; the saved bgm is still 0.8 because the first
		// change was put back.
		cpm.OnClickSettingOkButton();
		Assert.Equal(0.1f, ed.userInfo.se);
		UserInfo saved = new UserInfo().Load(0);
		Assert.Equal(0.1f, saved.se);
		Assert.Equal(0.9f, saved.voice);
		Assert.Equal(0.8f, saved.bgm);
	}

	/// <summary>
	/// An other-menu page manager in the rename mode, with a name input holding the given text.
	/// </summary>
	OtherMenuPageManager OtherMenu(string name)
	{
		OtherMenuPageManager ompm = new GameObject("SceneOtherMenu").AddComponent<OtherMenuPageManager>();
		SingleObject<SceneManager>.instance.nowScene = new TransitParam(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Rename);
		ompm.dataPageOtherMenuRename.InputName = new GameObject("name").AddComponent<UIInput>();
		ompm.dataPageOtherMenuRename.InputName.value = name;
		return ompm;
	}

	[Fact]
	public void RenameEntryDropsSpacesKeepsEightLettersAndRefusesEmptyOrNgWords()
	{
		// Whitespace is removed even inside the name, so "Uzumaki\tNaruto" becomes "UzumakiNaruto"
		// and is cut to its first eight letters, "UzumakiN".
		OtherMenuPageManager ompm = OtherMenu(" Uzumaki\tNaruto ");
		ompm.OnClickNameChangeButton();
		Assert.Equal("UzumakiN", ompm.dataPageOtherMenuRename.InputName.value);

		// Only an ideographic space and a newline: nothing is left, so the error frame opens, its
		// body starting with a colour tag.
		ompm.dataPageOtherMenuRename.InputName.value = " \u3000\n";
		ompm.OnClickNameChangeButton();
		Assert.Equal(TransitMode.Common_ConfirmFrameWindow, cpm.transitMode);
		Assert.StartsWith("[a00000ff]", frameDialog.Body);

		StartServer(path => "{\"status_code\":200}");
		ExternalData ed = SingleObject<ExternalData>.instance;
		// "kill" becomes an NG word for the current language; "Killer" is refused though it starts
		// with a capital.
		SingleObject<ResourceManager>.instance.ngWords[ed.language.ToString()] = new[] { "kill" };
		// The dialog text is cleared first, so the check below sees only the new error.
		frameDialog.SetState("", "");
		ompm.dataPageOtherMenuRename.InputName.value = "Killer";
		ompm.OnClickRenameConfirmButton();
		EngineLoop.Run(5);
		Assert.StartsWith("[a00000ff]", frameDialog.Body);
		// The NG word is caught before anything is sent.
		Assert.Empty(server.paths);
	}

	[Fact]
	public void RenameSendsTheNameAndKeepsItWhenTheServerAgrees()
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		ed.userInfo.playerData = new NetworkManager.ResPlayer { player_name = "Naruto" };
		// A multiplay client with the old name, so the test can see the rename reach the local
		// player too.
		SingleObject<MultiplayManager>.instance.CreateClient("app", "1.0", string.Empty, "77", "Naruto", null, 500, false);
		OtherMenuPageManager ompm = OtherMenu("Sasuke");
		int status = 200;
		StartServer(path => "{\"status_code\":" + status + "}");

		ompm.OnClickRenameConfirmButton();
		RunUntil(() => cpm.transitMode == TransitMode.Common_ConfirmFrameWindow);
		Assert.Equal("/api/player/name.json", server.paths[0]);
		Assert.Equal("Sasuke", (string)Body(0)["player_name"]);
		Assert.Equal("Sasuke", ed.getPlayerName);
		Assert.Equal("Sasuke", SingleObject<MultiplayManager>.instance.LocalPlayer.Name);
		// The success text is the language string ui_other_0054.
		Assert.Equal(ed.GetLanguageData("ui_other_0054"), frameDialog.Body);

		// The server finds an NG word: the name stays and the entry error shows.
		status = (int)StatusCode.ContainedNgwordPlayerName;
		ompm.dataPageOtherMenuRename.InputName.value = "Orochimaru";
		ompm.OnClickRenameConfirmButton();
		// The frame window is already open from the first rename, so the wait also needs the
		// second request.
		RunUntil(() => server.paths.Count == 2 && cpm.transitMode == TransitMode.Common_ConfirmFrameWindow);
		Assert.StartsWith("[a00000ff]", frameDialog.Body);
		Assert.Equal("Sasuke", ed.getPlayerName);
	}

	[Fact]
	public void InheritPublishesATransferCodeAndShowsItWithThePublicId()
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		ed.userInfo.playerData = new NetworkManager.ResPlayer { public_id = 123456789 };
		OtherMenuPageManager ompm = OtherMenu("");
		ompm.dataPageOtherMenuInheritData.UserIdValue = new GameObject("id").AddComponent<UILabel>();
		ompm.dataPageOtherMenuInheritData.SecretCodeValue = new GameObject("code").AddComponent<UILabel>();
		OtherMenuPageManager.PageOtherMenuInheritData page = new OtherMenuPageManager.PageOtherMenuInheritData(ompm, null);
		StartServer(path => "{\"status_code\":200,\"transfer_code\":\"AB12CD34\"}");

		ompm.OnClickInheritConfirmOK();
		// The secret code is set once the answer is stored.
		RunUntil(() => ed.getSecretCode != string.Empty);
		Assert.Equal("/api/transfer/publish.json", server.paths[0]);
		// The transfer code is saved on the device as well.
		Assert.Equal("AB12CD34", new UserInfo().Load(0).publishData.transfer_code);

		ompm.transitMode = TransitMode.OtherMenu_InheritData;   // the page the game goes to
		// The page's update fills the labels with the code and the public id.
		page.Update();
		Assert.Equal("AB12CD34", ompm.dataPageOtherMenuInheritData.SecretCodeValue.text);
		Assert.Equal("123456789", ompm.dataPageOtherMenuInheritData.UserIdValue.text);
	}

	[Fact]
	public void MailListAndFriendSearchSendTheSessionAndTheNewOneAfterReauthentication()
	{
		int mailListCalls = 0;
		StartServer(path =>
		{
			if (path == "/api/base/auth.json") return "{\"status_code\":200,\"player_id\":77,\"ssid\":\"session-2\"}";
			if (path == "/api/friend/search.json") return "{\"status_code\":" + (int)StatusCode.NoDataPlayerId + "}";
			return ++mailListCalls == 1 ? "{\"status_code\":401}" : "{\"status_code\":200,\"u_mail\":{}}";
		});
		CommonData got = null;
		nm.MailList(res => got = res);
		RunUntil(() => got != null && got.status_code == 200);

		// The player's own public id, different from the one searched.
		SingleObject<ExternalData>.instance.userInfo.playerData = new NetworkManager.ResPlayer { public_id = 987 };
		FriendPageManager friend = new GameObject("SceneFriend").AddComponent<FriendPageManager>();
		friend.dataSearchFriend.uiInputFriendId = new GameObject("id").AddComponent<UIInput>();
		// The comma is dropped: the request carries 123456.
		friend.dataSearchFriend.uiInputFriendId.value = "123,456";
		friend.OnClickSerchStartButton();
		// The search answer has no player, which opens the confirm dialog.
		RunUntil(() => cpm.transitMode == TransitMode.Common_ConfirmDialogWindow);

		Assert.Equal(new[] { "/api/mail/list.json", "/api/base/auth.json", "/api/mail/list.json", "/api/friend/search.json" }, server.paths);
		Assert.Equal("session-1", (string)Body(0)["ssid"]);
		Assert.Equal("session-2", (string)Body(2)["ssid"]);
		// The search, sent after the reauthentication, already carries the new session.
		Assert.Equal("session-2", (string)Body(3)["ssid"]);
		Assert.Equal(123456, (int)Body(3)["public_id"]);
	}
}
