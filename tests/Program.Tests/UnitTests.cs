/*
 * Checks the player's unit box held in the ExternalData singleton: the list's sort and filter, the
 * sort panel's saved state, stat growth, mix cost and experience, evolve materials, gasha
 * confirmation and results, store purchases through the billing test hooks, and the unit detail
 * scene. Box replaces the singleton's master units and owned charas and clears the new-item lists
 * and the material selection, so each test starts from its own box. Network calls go to a
 * LocalServer answering with fixed JSON, while RunUntil or EngineLoop.Run steps frames until
 * callbacks fire. Dispose resets SceneManager's static init flags.
 */
using System;
using System.Collections.Generic;
using Net;
using Prime31;
using UnityEngine;
using Xunit;
using static LocalServer;
using UnitListData = InfiniteScrollItemUnitList.UnitListData;

public class UnitTests : IDisposable
{
	public UnitTests()
	{
		EngineLoop.Reset();
		GoogleIAB.TestReset();
	}

	/// <summary>SceneManager keeps in statics that the managers are up; the next test starts without them.</summary>
	public void Dispose()
	{
		// The flags are private statics, so they are reached by reflection with NonPublic and
		// Static, and SetValue takes a null target for them.
		foreach (string flag in new[] { "_isInitialize", "_isInitializePreCommon", "_isInitializeCommon" })
			typeof(SceneManager).GetField(flag, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
	}

	// ---- the player's box as ExternalData holds it (master units, owned charas, selected materials)

	static Unit MakeUnit(uint id, int attr, int rare, uint albumId = 0, int type3 = 0, uint mixExp = 0)
	{
		Unit u = new Unit();
		// An albumId of 0 falls back to the unit's own id, and maxLevel is always 50, the level
		// that the stat and level-max tests count on.
		u.id = id; u.attr = attr; u.rare = rare; u.albumId = albumId == 0 ? id : albumId; u.type3 = type3; u.mixExp = mixExp;
		u.maxLevel = 50;
		return u;
	}

	static CharaData Chara(ulong no, uint id, uint level, byte favorite = 0, uint luck = 0)
	{
		// favorite and luck default to 0, so a chara is neither locked nor lucky unless asked.
		CharaData c = new CharaData();
		c.chara_no = no; c.chara_id = id; c.chara_level = level; c.favorite_flag = favorite; c.luck = luck;
		return c;
	}

	static ExternalData Box(IEnumerable<Unit> units, params CharaData[] charas)
	{
		// Box rewrites the shared singleton in place, so it must run before anything else in a
		// test reads the box.
		ExternalData ed = SingleObject<ExternalData>.instance;
		ed.units.Clear();
		foreach (Unit u in units) ed.units[u.id] = u;
		ed.userInfo.playerData = new NetworkManager.ResPlayer();
		ed.userInfo.playerData.u_chara = new Dictionary<string, CharaData>();
		// Owned charas are keyed by the decimal string of chara_no, the form the tests later read
		// back, as in u_chara["10"].
		foreach (CharaData c in charas) ed.userInfo.playerData.u_chara[c.chara_no.ToString()] = c;
		ed.userInfo.newCharas.Clear();
		ed.userInfo.newAlbums.Clear();
		// Material selections left over from an earlier test are dropped too.
		ed.ClearAllSelectCharaData();
		return ed;
	}

	// ---- units: the unit list's sort and filter (UnitPageManager.OnPressSortEnter -> ListSort / ListFilter)

	static UnitListData Listed(Unit unit, ulong no, uint level)
	{
		return new UnitListData(unit, Chara(no, unit.id, level), 0, new DateTime(2020, 1, 1));
	}

	[Fact]
	public void UnitListSortsByLevelWithTiesByAlbumNoAndDownReverses()
	{
		// a and b share attribute and rare; only their album numbers differ, 20 for a and 10 for
		// b.
		Unit a = MakeUnit(1, 1, 3, 20), b = MakeUnit(2, 1, 3, 10);
		List<UnitListData> units = new List<UnitListData> { Listed(a, 1, 30), Listed(b, 2, 5), Listed(a, 3, 5), Listed(b, 4, 30) };

		List<UnitListData> up = UnitListData.SortList(new List<UnitListData>(units), InfiniteScrollItemBase.SortType.Level, InfiniteScrollItemBase.SortOrder.up);
		// Level up puts the two level-5 entries first, no 2 (album 10) before no 3 (album 20),
		// then level 30 with no 4 (album 10) before no 1, giving 2, 3, 4, 1.
		Assert.Equal(new ulong[] { 2, 3, 4, 1 }, up.ConvertAll(u => u.chara_no).ToArray());

		List<UnitListData> down = UnitListData.SortList(new List<UnitListData>(units), InfiniteScrollItemBase.SortType.Level, InfiniteScrollItemBase.SortOrder.down);
		// Down is the exact reverse, ties included.
		Assert.Equal(new ulong[] { 1, 4, 3, 2 }, down.ConvertAll(u => u.chara_no).ToArray());

		// same album: the higher level first, then the more abilities
		List<UnitListData> byRare = UnitListData.SortList(new List<UnitListData> { Listed(a, 7, 5), Listed(a, 8, 40) }, InfiniteScrollItemBase.SortType.Rare, InfiniteScrollItemBase.SortOrder.up);
		// Chara 8 at level 40 comes before chara 7 at level 5.
		Assert.Equal(8ul, byRare[0].chara_no);
	}

	[Fact]
	public void UnitFilterKeepsOnlyTheTickedAttributesAndRares()
	{
		Unit fire3 = MakeUnit(1, 1, 3), ice3 = MakeUnit(2, 2, 3), fire5 = MakeUnit(3, 1, 5), fireLegend = MakeUnit(4, 1, 90), fire7 = MakeUnit(5, 1, 7);
		List<UnitListData> units = new List<UnitListData> { Listed(fire3, 1, 1), Listed(ice3, 2, 1), Listed(fire5, 3, 1), Listed(fireLegend, 4, 1), Listed(fire7, 5, 1) };

		InfiniteScrollItemBase.SFState state = new InfiniteScrollItemBase.SFState();
		for (int i = 0; i < state.data.filterAttrs.Length; i++) state.data.filterAttrs[i] = i == 0;   // attribute 1 only
		for (int i = 0; i < state.data.filterRares.Length; i++) state.data.filterRares[i] = i == 2 || i == 6; // rare 3 and legend (90+)
		UnitFilter filter = new UnitFilter();
		filter.SetAttributes(state.data.filterAttrs);
		filter.SetRares(state.data.filterRares);

		// fire3 and fireLegend pass; ice3 fails the attribute tick, and fire5 and fire7 fail the
		// rare ticks.
		List<UnitListData> kept = UnitListData.FilterList(units, filter);
		Assert.Equal(new ulong[] { 1, 4 }, kept.ConvertAll(u => u.chara_no).ToArray());

		UnitFilter same = new UnitFilter();
		same.SetAttributes(state.data.filterAttrs);
		same.SetRares(state.data.filterRares);
		// Two separately built filters with the same ticks compare equal.
		Assert.True(same == filter);   // ListFilter keeps the list when nothing changed
	}

	[Fact]
	public void SortPanelStateDropsEditsUnlessKept()
	{
		InfiniteScrollItemBase.SFState state = new InfiniteScrollItemBase.SFState();
		state.data.sortType = 3; state.data.sortOrder = 1; state.data.filterRares[0] = false;
		// Take with nothing kept brings back the defaults: sort type and order 0 and rare 0 ticked
		// again.
		state.Take();   // panel reopened without pressing "enter"
		Assert.Equal(0, state.data.sortType);
		Assert.Equal(0, state.data.sortOrder);
		Assert.True(state.data.filterRares[0]);

		state.data.sortType = 3; state.data.filterAttrs[4] = false;
		state.Keep();   // OnPressSortEnter
		state.data.sortType = 5; state.data.filterAttrs[4] = true;
		// Take now restores the kept sort type 3 and the cleared attribute tick, undoing the later
		// edits to 5 and true.
		state.Take();
		Assert.Equal(3, state.data.sortType);
		Assert.False(state.data.filterAttrs[4]);
	}

	[Fact]
	public void SortPanelOffersOnlyTheSortsOfItsScreen()
	{
		Assert.Equal(SortUnit.SortArg.SortType.Favorite, SortUnit.SortArg.CheckSortUnit(SortUnit.SortArg.SortType.Favorite));
		// HRank is not a unit-list sort and falls back to Type, whereas the friend list keeps
		// HRank and swaps MixCount for Type.
		Assert.Equal(SortUnit.SortArg.SortType.Type, SortUnit.SortArg.CheckSortUnit(SortUnit.SortArg.SortType.HRank));
		Assert.Equal(SortUnit.SortArg.SortType.HRank, SortUnit.SortArg.CheckSortFriend(SortUnit.SortArg.SortType.HRank));
		Assert.Equal(SortUnit.SortArg.SortType.Type, SortUnit.SortArg.CheckSortFriend(SortUnit.SortArg.SortType.MixCount));
	}

	[Fact]
	public void UnitStatsGrowFromStartAtLevelOneToEndAtMaxLevel()
	{
		Unit u = MakeUnit(1, 1, 3);
		// Level 1 gives the start value 100 and maxLevel 50 the end value 1000; levels beyond 50
		// stay at 1000, and the values in between climb strictly.
		u.hp = new ExponentParam(100, 1000, 0);
		Assert.Equal(100, u.GetHp(1));
		Assert.Equal(1000, u.GetHp(50));
		Assert.Equal(1000, u.GetHp(99));   // capped at maxLevel
		int mid = u.GetHp(25);
		Assert.True(mid > 100 && mid < 1000);
		Assert.True(u.GetHp(26) > mid);
	}

	// ---- mix (MixPageManager: cost, exp gained, the confirmations before CharaGrowth)

	[Fact]
	public void MixCostIsHundredPerBaseLevelPerMaterialCutByAnOpenCampaign()
	{
		ExternalData ed = Box(new[] { MakeUnit(1, 1, 3) }, Chara(10, 1, 12), Chara(11, 1, 1), Chara(12, 1, 1));
		ed.SetSelectCharaData(10ul);
		ed.AddSelectCharaData(11, 1);
		ed.AddSelectCharaData(12, 2);
		// The base chara is level 12 and two materials are selected: 100 × 12 × 2 = 2400.
		Assert.Equal(2400u, ed.getMixCost);

		// This campaign ended yesterday, so only the one still running affects the cost.
		GrowthCampData closed = new GrowthCampData { camp_growth_id = 1, camp_growth_type = 2, correction = 100, op_date = DateTime.Now.AddDays(-3), ed_date = DateTime.Now.AddDays(-1) };
		GrowthCampData open = new GrowthCampData { camp_growth_id = 2, camp_growth_type = 2, correction = 500, op_date = DateTime.Now.AddDays(-1), ed_date = DateTime.Now.AddDays(1) };
		ed.SetGrowthCampaignListData(new Dictionary<string, GrowthCampData> { { "1", closed }, { "2", open } });
		// With the running campaign the cost drops from 2400 to 1200.
		Assert.Equal(1200u, ed.getMixCost);
	}

	[Fact]
	public void MixExpWeighsSameAttributeAndMaterialUnits()
	{
		Unit baseUnit = MakeUnit(1, 1, 3);
		Unit material = MakeUnit(2, 1, 1, 0, 90, 100);    // same attribute, a material unit
		Unit other = MakeUnit(3, 2, 1, 0, 0, 100);        // other attribute, a battle unit
		// The base chara is level 5 and both materials are level 3.
		ExternalData ed = Box(new[] { baseUnit, material, other }, Chara(10, 1, 5), Chara(11, 2, 3), Chara(12, 3, 3));
		ed.SetSelectCharaData(10ul);
		ed.AddSelectCharaData(11, 1);
		Assert.Equal(450u, ed.getMixAddExp);               // (100 + 100*2) * 1.5
		ed.AddSelectCharaData(12, 2);
		Assert.Equal(450u + 150u, ed.getMixAddExp);        // (100 + 100*2*0.25) * 1.0
	}

	[Fact]
	public void MixConfirmationsFindFavoriteRareAndOverLuckMaterials()
	{
		Unit base3 = MakeUnit(1, 1, 3);
		// Chara 10, the base, sits at the rare-3 unit's level 50 with luck 39; 11 is the same unit
		// and a favourite; 12 and 13 are the rare-4 unit.
		ExternalData ed = Box(new[] { base3, MakeUnit(2, 1, 4) },
			Chara(10, 1, 50, 0, 39), Chara(11, 1, 1, 1), Chara(12, 2, 1), Chara(13, 2, 1));
		ed.SetSelectCharaData(10ul);
		Assert.True(ed.IsLevelMax(10));
		// 99 is not an owned chara.
		Assert.False(ed.IsLevelMax(99));

		ed.AddSelectCharaData(12, 1);
		Assert.False(ed.IsOverLuck(10));                    // other chara: no luck
		ed.AddSelectCharaData(11, 2);
		Assert.False(ed.IsOverLuck(10));                    // 39 + 1 = 40, the rare-3 limit
		Assert.Equal(new List<ulong> { 11 }, ed.GetSelectFavoriteCharas());
		// Rare 3 returns both selected materials in selection order and rare 4 returns only chara
		// 12, so the check is for rare at or above the given value.
		Assert.Equal(new List<ulong> { 12, 11 }, ed.GetSelectRareCharas(3));
		Assert.Equal(new List<ulong> { 12 }, ed.GetSelectRareCharas(4));
		Assert.False(ed.IsExsistSameNo());                  // the base is not among the materials
		ed.AddSelectCharaData(10, 3);
		Assert.True(ed.IsExsistSameNo());
		// The base is taken out of the materials again before the luck check.
		ed.RemoveSelectCharaData(10);

		ed.userInfo.playerData.u_chara["10"].luck = 40;
		// At luck 40, one more same-unit material passes the limit of 40.
		Assert.True(ed.IsOverLuck(10));
	}

	[Fact]
	public void MixResultAfterTheServersSaveShowsTheLevelsGainedAndTheMaterialsGone()
	{
		ExternalData ed = Box(new[] { MakeUnit(1, 1, 3) }, Chara(10, 1, 5), Chara(11, 1, 1), Chara(12, 1, 1));
		ed.userInfo.playerData.u_status = new PlayerStatusData();
		// Captured before the save; the result later compares against its level 5.
		CharaData before = ed.GetPlayerCharaData(10);

		// what CharaGrowth does with the server's answer
		ItemSaveInfoData save = new ItemSaveInfoData();
		save.u_status = new PlayerStatusData();
		save.u_chara = new Dictionary<string, CharaData> { { "10", Chara(10, 1, 8) } };
		save.delete_chara_no_list = new ulong[] { 11, 12 };
		// The save puts a level 8 chara 10 in the box and deletes materials 11 and 12, as listed
		// in the delete numbers.
		ed.SavePlayerData(save);
		ed.ResetMixResultData();
		ed.mixResultData.SetCharaData(before, ed.GetPlayerCharaData(10));

		// 8 − 5 = 3 levels gained.
		Assert.Equal(3u, ed.mixResultData.GetLevelDiff());
		Assert.Equal(5u, ed.mixResultData.oldCharaData.chara_level);
		Assert.False(ed.IsExsistCharaData(11));
		Assert.False(ed.IsExsistCharaData(12));
		// Only chara 10 remains out of the three.
		Assert.Equal(1u, ed.getPlayerCharaCount);
		Assert.Empty(ed.userInfo.newCharas);   // the grown chara is not a new one
	}

	// ---- evolve (EvolvePageManager.OnClickEvolveButton -> GetEvolveRareMaterialCharas, EvolveStart -> materials and cost)

	[Fact]
	public void EvolveTakesOneUnlockedCharaPerRecipeSlot()
	{
		Unit baseUnit = MakeUnit(1, 1, 3);
		// Three recipe slots: two need unit 2 and one needs unit 3.
		baseUnit.sozaiId0 = 2; baseUnit.sozaiId1 = 2; baseUnit.sozaiId2 = 3;
		// Chara 20 is a unit-2 chara with the favourite flag, 21 and 22 are plain unit-2 charas,
		// and 30 is the unit-3 chara.
		ExternalData ed = Box(new[] { baseUnit, MakeUnit(2, 1, 2), MakeUnit(3, 1, 4) },
			Chara(10, 1, 50), Chara(20, 2, 1, 1), Chara(21, 2, 1), Chara(22, 2, 1), Chara(30, 3, 1));
		ed.SetSelectCharaData(10ul);

		List<ulong> materials = ed.GetEvolveMaterialCharas(1);
		Assert.Equal(new List<ulong> { 21, 22, 30 }, materials);  // the locked 20 is never used up
		// Only 30 counts for rare 3, since its unit is rare 4 and unit 2 is only rare 2.
		Assert.Equal(new List<ulong> { 30 }, ed.GetEvolveRareMaterialCharas(1, 3));
		// 100 × base level 50 × three materials = 15000.
		Assert.Equal(100u * 50u * 3u, ed.getEvolveCost);

		ed.userInfo.playerData.u_chara.Remove("22");
		// With 22 gone, only 21 fills a unit-2 slot and the second stays empty; an unknown base
		// unit yields no materials.
		Assert.Equal(new List<ulong> { 21, 30 }, ed.GetEvolveMaterialCharas(1));
		Assert.Empty(ed.GetEvolveMaterialCharas(999));
	}

	// ---- gasha (GashaPageManager: the confirmation's cost check, first free play)

	static T Widget<T>() where T : Component { return new GameObject(typeof(T).Name).AddComponent<T>(); }

	static void StartUp(params GashaRareData[] gashas)
	{
		NetworkManager.ResStartUp data = new NetworkManager.ResStartUp();
		data.m_gasha_rare = new Dictionary<string, GashaRareData>();
		foreach (GashaRareData g in gashas) data.m_gasha_rare[g.gasha_rare_id.ToString()] = g;
		// startUpData is written through reflection, with each gasha keyed by the decimal string
		// of its id.
		typeof(NetworkManager).GetProperty("startUpData").SetValue(SingleObject<NetworkManager>.instance, data);
	}

	[Fact]
	public void RareGashaConfirmAllowsThePlayOnlyWhenJewelsCoverItOrItIsFree()
	{
		GashaRareData gasha = new GashaRareData { gasha_rare_id = 5 };
		StartUp(gasha);
		GashaPageManager.DataRareGashaConfirmData page = new GashaPageManager.DataRareGashaConfirmData
		{
			titleNum = Widget<UILabel>(), body = Widget<UILabel>(), useJewelNum = Widget<UILabel>(), totalJewelNum = Widget<UILabel>(),
			error = Widget<UILabel>(), NumberOfTimes = Widget<UILabel>(), gashaOK = new GameObject("ok"), gashaNG = new GameObject("ng"),
			jewelInfoParent = new GameObject("info").transform,
		};

		// Only the last constructor argument changes between these calls: 50 and 50 shows OK,
		// while 50 and 49 shows NG.
		page.SetData(new SelectGashaData(SelectGashaData.GashaType.Rare, 5, 10, "", 50, 50));
		Assert.True(page.gashaOK.activeSelf);
		page.SetData(new SelectGashaData(SelectGashaData.GashaType.Rare, 5, 10, "", 50, 49));
		Assert.False(page.gashaOK.activeSelf);
		Assert.True(page.gashaNG.activeSelf);

		// The flags are set on the same object handed to StartUp, and with them a play at 0 is
		// still allowed.
		gasha.first_free_flag = 1; gasha.first_free_count = 1;
		page.SetData(new SelectGashaData(SelectGashaData.GashaType.Rare, 5, 10, "", 50, 0));
		Assert.True(page.gashaOK.activeSelf);
		// The jewel line then begins with a dash.
		Assert.StartsWith("- ", page.useJewelNum.text);

		// StartRareGasha's success uses up the free play, once
		SingleObject<ExternalData>.instance.deletefirstFreeGashaCount(5);
		SingleObject<ExternalData>.instance.deletefirstFreeGashaCount(5);
		// Two deletions leave the count at 0, not below.
		Assert.Equal(0, gasha.first_free_count);
	}

	[Fact]
	public void GashaResultMarksTheFirstOfANewCharaAndPutsThePullsInTheBox()
	{
		ExternalData ed = Box(new[] { MakeUnit(1, 1, 3), MakeUnit(2, 1, 5) }, Chara(10, 1, 1));
		// Unit 1 is already in the book; unit 2 is not.
		ed.userInfo.playerData.u_chara_book = new Dictionary<string, CharaBookData> { { "1", new CharaBookData { chara_id = 1 } } };
		List<CharaData> pulled = new List<CharaData> { Chara(20, 2, 1), Chara(21, 2, 1), Chara(22, 1, 1) };

		// what RareGasha does with the server's answer
		ed.SetCharaDropResultDatas(pulled, true);
		ItemSaveInfoData save = new ItemSaveInfoData();
		save.u_chara = new Dictionary<string, CharaData>();
		foreach (CharaData c in pulled) save.u_chara[c.chara_no.ToString()] = c;
		save.u_chara_book = new Dictionary<string, CharaBookData> { { "2", new CharaBookData { chara_id = 2 } } };
		// The save also adds the three pulls to the box and unit 2 to the book.
		ed.userInfo.SetItemSaveInfoData(save);

		Assert.False(ed.isOneTimeGasha);
		// Both unit-2 pulls are new and the unit-1 pull is not; only the first unit-2 pull is
		// marked first.
		Assert.Equal(new[] { true, true, false }, ed.dropResultDataList.ConvertAll(d => d.isNew).ToArray());
		Assert.Equal(new[] { true, false, false }, ed.dropResultDataList.ConvertAll(d => d.isFirst).ToArray());
		Assert.Equal(5, ed.dropResultDataList[0].unit.rare);
		// 4 = the one chara the box held + three pulls.
		Assert.Equal(4u, ed.getPlayerCharaCount);
		Assert.Equal(new List<ulong> { 20, 21, 22 }, ed.userInfo.newCharas);
		Assert.Equal(new List<uint> { 2 }, ed.userInfo.newAlbums);

		ed.SetCharaDropResultDatas(new List<CharaData> { Chara(23, 1, 1) }, true);
		// A single pull turns isOneTimeGasha on where three did not, and that lone pull of unit 1,
		// already in the book, is still marked first.
		Assert.True(ed.isOneTimeGasha);
		Assert.True(ed.dropResultDataList[0].isFirst);
	}

	[Fact]
	public void FriendGashaCostsItsPointsTimesThePlays()
	{
		SelectGashaData data = new SelectGashaData(SelectGashaData.GashaType.Friend, 1, 200, 1000);
		// Five plays at 200 points each: used = 200 × 5 = 1000.
		data.SetFriendGashaData(5);
		Assert.Equal(5u, data.play_count);
		Assert.Equal(1000u, data.used);
	}

	// ---- shop (the purchase code: PurchaseManager's ProductManager on the store's billing)

	static Purchase.ProductManager Store()
	{
		GameObject go = new GameObject("PurchaseManager");
		// The page manager goes on before PurchaseManager, and one engine step passes before
		// productManager is read.
		go.AddComponent<PurchasePageManager>();
		PurchaseManager pm = go.AddComponent<PurchaseManager>();
		EngineLoop.Step();
		return pm.productManager;
	}

	[Fact]
	public void PurchaseNotApprovedByTheStoreIsCancelledAndLeavesNothingToRestore()
	{
		Purchase.ProductManager products = Store();
		List<IAP.PurchaseStatus> results = new List<IAP.PurchaseStatus>();
		// With no TestApprovePurchase call beforehand, the only status reported through either
		// callback is Cancel.
		products.PurchaseNonConsumable("jewel_100", "token", (s, p) => results.Add(s), (s, p) => results.Add(s));
		EngineLoop.Run(2);
		Assert.Equal(new List<IAP.PurchaseStatus> { IAP.PurchaseStatus.Cancel }, results);

		// the jewel page's restore check before listing: nothing paid, nothing to verify
		PurchasePageManager.PageJewellPurchase page = new PurchasePageManager.PageJewellPurchase(SingleObject<PurchaseManager>.instance.ppm, null);
		bool? restored = null;
		page.CheckRestore(ok => restored = ok);
		EngineLoop.Run(2);
		// With nothing paid, the restore check reports success.
		Assert.True(restored);
	}

	[Fact]
	public void ApprovedPurchaseStaysPendingUntilFinishedThenCanBeBoughtAgain()
	{
		GoogleIAB.TestSetStoreProduct(new GoogleSkuInfo { productId = "jewel_100", title = "100", price = "¥120" });
		Purchase.ProductManager products = Store();
		List<IAPProduct> listed = null;
		// Only jewel_100 is set up as a store product, so the list for two ids has one entry,
		// carrying its price.
		products.RequestProductDataAndroid(new[] { "jewel_100", "jewel_999" }, list => listed = list);
		EngineLoop.Run(2);
		Assert.Single(listed);
		Assert.Equal("¥120", listed[0].price);

		GoogleIAB.TestApprovePurchase("jewel_100");
		IAP.PurchaseStatus bought = IAP.PurchaseStatus.Failed, consumed = IAP.PurchaseStatus.Failed;
		GooglePurchase purchase = null;
		products.PurchaseNonConsumable("jewel_100", "token-1", (s, p) => { bought = s; purchase = p; }, (s, p) => consumed = s);
		EngineLoop.Run(2);
		Assert.Equal(IAP.PurchaseStatus.Success, bought);
		// The developer payload passed to the purchase comes back on it.
		Assert.Equal("token-1", purchase.developerPayload);

		List<GooglePurchase> pending = null;
		products.RestoreAndroidCompletedTransactions(list => pending = list);
		EngineLoop.Run(2);
		Assert.Equal("jewel_100", Assert.Single(pending).productId);   // paid but not yet verified

		products.FinishPendingTransaction(purchase.productId);
		EngineLoop.Run(2);
		// Finishing the transaction fires the consume callback with Success and empties the
		// pending list.
		Assert.Equal(IAP.PurchaseStatus.Success, consumed);
		products.RestoreAndroidCompletedTransactions(list => pending = list);
		EngineLoop.Run(2);
		Assert.Empty(pending);

		GoogleIAB.TestApprovePurchase("jewel_100");
		products.PurchaseNonConsumable("jewel_100", "token-2", (s, p) => bought = s, (s, p) => { });
		// Reset after the call but before the steps, so the Success checked below comes from those
		// steps and not from a synchronous callback or the earlier purchase.
		bought = IAP.PurchaseStatus.Failed;
		EngineLoop.Run(2);
		Assert.Equal(IAP.PurchaseStatus.Success, bought);
	}

	// ---- the tutorial gasha (NetworkManager.TutorialGasha: the answer has the event gasha's shape)

	[Fact]
	public void TutorialGashaPutsItsUnitInTheBox()
	{
		ExternalData ed = Box(new[] { MakeUnit(1, 1, 5) });
		MissionTests.CommonPages();
		// Every request path gets the same fixed answer, which holds chara 20 of unit 1.
		using (LocalServer server = new LocalServer(path =>
			"{\"status_code\":200,\"u_gasha_rare_counter_each\":{},\"item_save_info\":{\"u_chara\":{\"20\":{\"chara_no\":20,\"chara_id\":1,\"chara_level\":1}}}}"))
		{
			ed.nm.syvalixURL = server.url;
			CommonData res = null;
			ed.nm.TutorialGasha(1, 1, 0, r => res = r);
			RunUntil(() => res != null);
			// Exactly one request was made, to the tutorial gasha path.
			Assert.Equal(new[] { "/api/gasha/tutorial.json" }, server.paths);
		}
		Assert.True(ed.IsExsistCharaData(20));
		Assert.Equal(20ul, Assert.Single(ed.dropResultDataList).charaData.chara_no);
		// The answer also puts chara 20 in the box and the drop list, and marks the tutorial's
		// gasha step as played.
		Assert.True(ed.userInfo.IsPlayAction(TutorialDataAsset.TutorialEndTutorial.Gasha));
	}

	// ---- the unit detail scene (SceneUnitDetail: the favourite lock of the unit tapped in the list, the way back to a one-time gasha)

	/// <summary>The common scene's managers and pages as the unit detail uses them, then the detail scene that open loads, ready.</summary>
	static UnitDetailPageManager OpenUnitDetail(ExternalData ed, Action open)
	{
		MissionTests.CommonPages();
		SystemTextPageManager stpm = SingleObject<SystemTextManager>.instance.stpm = Widget<SystemTextPageManager>();
		stpm.labelContents = Widget<SceneLabelContents>();
		stpm.labelContents.label = Widget<UILabel>();
		SingleObject<PurchaseManager>.SetInstance();
		CommonManager cm = SingleObject<CommonManager>.instance;
		cm.systemFade = new GameObject("SystemFade", typeof(UIOperator)).AddComponent<SystemFade>();
		cm.LastLayer = cm.CommonLayer = cm.StoryLayer = cm.SystemLayer = new GameObject("layer");
		cm.commonTips = Widget<CommonTips>();
		cm.pageManager.dataPageCommon.footer = Widget<CommonFooter>();
		GameObject header = new GameObject("header");
		// The header's object is inactive while its components are added.
		header.SetActive(false);
		CommonHeader info = cm.pageManager.dataPageCommon.header = header.AddComponent<CommonHeader>();
		info.name = info.coin = info.jewel = Widget<UILabel>();
		info.staminaInfo = header.AddComponent<CommonStaminaInfo>();
		// RegisterPrefab and RegisterScene map these names to the types that the load below
		// creates.
		Resources.RegisterPrefab("Prefabs/Manager/ProjectManager", typeof(ProjectManager));
		SceneManager sm = SingleObject<SceneManager>.instance;
		sm.isCommonPage = true;
		// The detail opens from the unit list's top, and ExternalData gets the same transit
		// parameter.
		sm.nowScene = new TransitParam(SceneList.SceneUnit, TransitMode.Unit_Top);
		ed.transitParam = sm.nowScene;
		EngineLoop.RegisterScene("SceneUnitDetail", typeof(UnitDetailPageManager));

		open();
		RunUntil(() => UnityEngine.Object.FindObjectOfType<UnitDetailPageManager>() != null);
		UnitDetailPageManager detail = UnityEngine.Object.FindObjectOfType<UnitDetailPageManager>();
		// These widgets are assigned after the page object exists but before the wait on isReady.
		UnitDetail unit = detail.dataPageUnitDetail.unitDetail = Widget<UnitDetail>();
		unit.favorite = Widget<UISprite>();
		detail.dataPageUnitDetail.tabs = new GameObject("tabs");
		detail.dataPageUnitDetailOptionPanel.changeViewButton = new GameObject("changeView");
		RunUntil(() => detail.isReady);
		return detail;
	}

	[Fact]
	public void FavoriteLockOnTheUnitDetailSendsTheTappedUnitAndSetsItsFlag()
	{
		ExternalData ed = Box(new[] { MakeUnit(1, 1, 3) }, Chara(10, 1, 5), Chara(11, 1, 7));
		ed.userInfo.playerData.u_status = new PlayerStatusData();
		UnitIconBase icon = Widget<UnitIconBase>();
		icon.charaData = ed.GetPlayerCharaData(11);
		UnitDetailPageManager detail = OpenUnitDetail(ed, () => SingleObject<UIManager>.instance.OnClickSelectChara(icon, 0));
		UnitDetail unit = detail.dataPageUnitDetail.unitDetail;

		using (LocalServer server = new LocalServer(path => "{\"status_code\":200}"))
		{
			ed.nm.syvalixURL = server.url;
			detail.OnClickFavorite();
			// The wait ends when the favourite sprite shows index 1 of favoriteIconName.
			RunUntil(() => unit.favorite.spriteName == GameConfig.favoriteIconName[1]);
			Assert.Equal(new[] { "/api/chara/favorite.json" }, server.paths);
			// The request body lists the tapped chara 11 as the one turned on.
			Assert.Contains("\"on_chara_no_list\":[11]", server.bodies[0]);
		}
		Assert.Equal(1, ed.GetPlayerCharaData(11).favorite_flag);
		// The flag is set on chara 11 and left at 0 on chara 10.
		Assert.Equal(0, ed.GetPlayerCharaData(10).favorite_flag);
	}

	[Fact]
	public void NextOnTheUnitDetailOfAOneTimeEventGashasPullGoesBackToThatEventGasha()
	{
		ExternalData ed = Box(new[] { MakeUnit(1, 1, 3) }, Chara(11, 1, 7));
		ed.userInfo.playerData.u_status = new PlayerStatusData();
		StartUp(new GashaRareData { gasha_rare_id = 5 });
		ed.isOneTimeGasha = true;
		// The pulled selection is kept so the test can tell when the next button replaces it.
		SelectGashaData pulled = ed.selectGashaData = new SelectGashaData(SelectGashaData.GashaType.Event, 5, 1, "", 50, 50);
		OpenUnitDetail(ed, () => SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status_Gasha, false));

		// the next button, once the page has started
		RunUntil(() => { ed.charaDetailNextCallback(); return ed.selectGashaData != pulled; });
		Assert.Equal(SelectGashaData.GashaType.Event, ed.selectGashaData.gasha_type);
		// The new selection is again event gasha 5.
		Assert.Equal(5u, ed.selectGashaData.gasha_id);
	}
}
