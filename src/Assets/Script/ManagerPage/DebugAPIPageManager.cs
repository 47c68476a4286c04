/*
 * A Unity scene manager for a debug screen: a tester uses it to change player, character, mission,
 * PvP and system state through calls on nm, and each call's outcome is shown in a dialog. Start
 * waits for common initialization, then registers one nested PageBase per screen, then fades in to
 * the first page. The screens are the menus, numeric input windows, the add and modify character
 * editors, an album editor and a list-extension progress page. Button handlers move between pages,
 * read the input windows or the editors' cached strings, send one request and, in its status-code
 * callback, open a dialog whose OK returns to a chosen page. Shared state lives in the data
 * holders at the end of the class and in itemType and presentType, which select handlers set
 * before the OK handlers read them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Net;

public class DebugAPIPageManager : ManagerPageBase
{
	#region Constants
	/// <summary>
	/// Rows and columns of the album icon grid. OnClickIconPanel divides the panel collider's size
	/// by these counts to find which cell a click landed in.
	/// </summary>
	public const Int32 iconVerticalCount = 5;
	public const Int32 iconHorizontalCount = 5;
	/// <summary>
	/// Icon slots per album page, written as the literal 25 to match the 5 by 5 grid. It sizes the
	/// icon arrays and is the step for paging. The cell index computed as row * iconHorizontalCount
	/// + column must stay below this value, so changing one grid count also requires changing this
	/// one.
	/// </summary>
	public const Int32 iconPageCount = 25;
	#endregion

	#region SerializeField
										/// <summary>
										/// Scene roots for the menu pages. Start passes each root
										/// to the constructor of the matching nested page.
										/// </summary>
										public Transform rootAPITopPage;						// ルート->ページ:ＡＰＩメニュー
										public Transform rootFriendAPIPage;						// ルート->ページ:フレンドＡＰＩ
										public Transform rootPlayerAPIPage;						// ルート->ページ:プレイヤーＡＰＩ
										public Transform rootCharaAPIPage;						// ルート->ページ:キャラクターＡＰＩ
										public Transform rootMissionAPIPage;					// ルート->ページ:ミッションＡＰＩ

										public Transform rootPvPAPIPage;						// ルート->ページ:ＰｖＰＡＰＩ

										public Transform rootSystemAPIPage;						// ルート->ページ:システムＡＰＩ

										/// <summary>
										/// Roots for the input windows and editors. Most of them
										/// pair with a Data… holder declared at the end of the
										/// class, which holds that window's UIInput fields.
										/// </summary>
										public Transform rootPageStaminaInputWindow;			// ルート->ページ：スタミナ入力ウィンドウ
										public Transform rootPageModItemSelect;					// ルート->ページ：アイテム所持数変更 選択
										public Transform rootPageModItemInputWindow;			// ルート->ページ：アイテム所持数変更 入力ウィンドウ
										public Transform rootPagePlayerRankInputWindow;			// ルート->ページ：忍ランク変更 入力ウィンドウ
										public Transform rootPageAddExpInputWindow;				// ルート->ページ：経験値加算 入力ウィンドウ
										public Transform rootPageTutorialInputWindow;			// ルート->ページ：チュートリアル操作 入力ウィンドウ
										public Transform rootPageModLoginInputWindow;			// ルート->ページ：ログイン回数変更 入力ウィンドウ
										public Transform rootPageModMissionSelect;				// ルート->ページ：ミッション進捗変更 選択
										public Transform rootPageMissionSupport;				// ルート->ページ：助っ人情報付与

										public Transform rootPagePvPEnergyInputWindow;			// ルート->ページ：無限城行動力増減 入力ウィンドウ
										public Transform rootPageModPvPPointInputWindow;		// ルート->ページ：無限城ポイント増減 入力ウィンドウ
										public Transform rootPageModPvPWinLoseInputWindow;		// ルート->ページ：無限城勝敗数増減 入力ウィンドウ

										public Transform rootPageAddChara;						// ルート->ページ：キャラクター追加
										public Transform rootPageModChara;						// ルート->ページ：キャラクター補正
										public Transform rootPageModBook;						// ルート->ページ：キャラクター図鑑補正

										/// <summary>
										/// Besides being the page root, rootPageListExtending is
										/// the parent under which PageListExtending.Open builds the
										/// progress window the first time it runs.
										/// </summary>
										public Transform rootPageListExtending;					// ルート->ページ：リスト拡張中
										public Transform rootPageExtendListSelect;				// ルート->ページ：リスト拡張選択

	#endregion

	#region EnableFields

																																			// ＡＰＩメニュー
										APITopPage										apiTopPage;
										/// <summary>
										/// Top menu page. It only forwards Start, End and Update to
										/// PageBase and answers isOnTransitMode with true for
										/// Debug_APITop alone.
										/// </summary>
										class APITopPage : PageBase
										{
											public APITopPage(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
											public override void Start() { base.Start(); }
											public override void End() { base.End(); }
											public override void Update() { base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode)
											{
												return (TransitMode.Debug_APITop == transitMode);
											}
										}

																																			// ＦｒｉｅｎｄＡＰＩ
										FriendAPIPage									friendAPIPage;
										/// <summary>
										/// Menu page for the friend request button, active only
										/// under Debug_FriendAPI.
										/// </summary>
										class FriendAPIPage : PageBase
										{
											public FriendAPIPage(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
											public override void Start() { base.Start(); }
											public override void End() { base.End(); }
											public override void Update() { base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode)
											{
												return (TransitMode.Debug_FriendAPI == transitMode);
											}
										}

																																			// プレイヤーＡＰＩ
										PlayerAPIPage									playerAPIPage;
										/// <summary>
										/// Menu page for the player handlers (items, stamina, rank,
										/// experience, list extension, birth date), selected by
										/// Debug_PlayerAPI.
										/// </summary>
										class PlayerAPIPage : PageBase
										{
											public PlayerAPIPage(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
											public override void Start() { base.Start(); }
											public override void End() { }
											public override void Update() { base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode)
											{
												return (TransitMode.Debug_PlayerAPI == transitMode);
											}
										}

																																			// キャラクターＡＰＩ
										CharaAPIPage									charaAPIPage;
										/// <summary>
										/// Menu page for the character handlers, selected by
										/// Debug_CharaAPI.
										/// </summary>
										class CharaAPIPage : PageBase
										{
											public CharaAPIPage(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
											public override void Start() { base.Start(); }
											public override void End() { base.End(); }
											public override void Update() { base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode)
											{
												return (TransitMode.Debug_CharaAPI == transitMode);
											}
										}

																																			// ミッションＡＰＩ
										MissionAPIPage									missionAPIPage;
										/// <summary>
										/// Menu page for the mission handlers, selected by
										/// Debug_MissionAPI.
										/// </summary>
										class MissionAPIPage : PageBase
										{
											public MissionAPIPage(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
											public override void Start() { base.Start(); }
											public override void End() { base.End(); }
											public override void Update() { base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode)
											{
												return (TransitMode.Debug_MissionAPI == transitMode);
											}
										}
																																			// ＰｖＰＡＰＩ
										PvPAPIPage										pvpAPIPage;
										/// <summary>
										/// Menu page for the PvP handlers, selected by
										/// Debug_PvPAPI.
										/// </summary>
										class PvPAPIPage : PageBase
										{
											public PvPAPIPage(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
											public override void Start() { base.Start(); }
											public override void End() { base.End(); }
											public override void Update() { base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode)
											{
												return (TransitMode.Debug_PvPAPI == transitMode);
											}
										}

																																			// システムＡＰＩ
										SystemAPIPage									systemAPIPage;
										/// <summary>
										/// Menu page for the system handlers (present box,
										/// tutorial, login count, account deletion), selected by
										/// Debug_SystemAPI.
										/// </summary>
										class SystemAPIPage : PageBase
										{
											public SystemAPIPage(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
											public override void Start() { base.Start(); }
											public override void End() { }
											public override void Update() { base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode)
											{
												return (TransitMode.Debug_SystemAPI == transitMode);
											}
										}

																																			// 確認ダイアログウィンドウ
										[Serializable]
										public class PageConfirmDialogWindow : PageBase
										{
											public PageConfirmDialogWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
											/// <summary>
											/// Start turns the common system collider on after
											/// base.Start, and End turns it off after base.End. The
											/// collider therefore stays enabled exactly while this
											/// page runs between the two calls.
											/// </summary>
											public override void Start()
											{
												base.Start();
												SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
											}
											public override void End()
											{
												base.End();
												SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
											}
											public override void Update() { base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode) { return (TransitMode.Debug_ConfirmDialogWindow == transitMode); }
										}

																																			// スタミナ入力ウィンドウ
										PageStaminaInputWindow							pageStaminaInputWindow;
										/// <summary>
										/// Holds the stamina UIInput. getInputStamina returns that
										/// input's label text, or null when the input field is not
										/// assigned.
										/// </summary>
										[Serializable]
										public class DataPageStaminaInputWindow
										{
											public UIInput staminaInput;

											public String getInputStamina { get { if (staminaInput != null) return staminaInput.label.text; else return null; } }
										}
										[Serializable]
										public class PageStaminaInputWindow : PageBase
										{
											/// <summary>
											/// Casts mpb to DebugAPIPageManager, so the page only
											/// works when it was constructed with this manager, as
											/// Start does.
											/// </summary>
											public DataPageStaminaInputWindow	pageStaminaInputWindow { get { return ((DebugAPIPageManager)mpb).dataPageStaminaInputWindow; } }

											public PageStaminaInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root){}
											public override void Start() { base.Start(); }
											public override void End() { }
											public override void Update() { base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode) { return (TransitMode.Debug_StaminaInput == transitMode); }

											/// <summary>
											/// Parses the label text with UInt32.Parse. That call
											/// throws on null, on text that is not digits and on
											/// values above 4294967295. So "120" gives 120, while
											/// "" or "-5" raise an exception inside
											/// OnClickStaminaInputOK before any request is sent.
											/// </summary>
											public UInt32 InputedStamina { get { return UInt32.Parse(pageStaminaInputWindow.getInputStamina); } }

											/// <summary>
											/// Switches to the stamina window. OnClickModStamina
											/// fills the input with the current stamina before
											/// calling this, so the window opens showing that
											/// value.
											/// </summary>
											public void Open()
											{
												mpb.TransitPage(TransitMode.Debug_StaminaInput);
											}
										}
																																			// アイテム所持数変更選択
										PageModItemSelect								pageModItemSelect;
										/// <summary>
										/// Buttons on the item-select page. OnClickModItem shows
										/// max and hides character; OnClickAddBox does the reverse.
										/// This lets the same page serve both setting item counts
										/// and sending presents.
										/// </summary>
										[Serializable]
										public class DataPageModItemSelect
										{
											public GameObject jewel;										// 忍石用
											public GameObject gem;											// 玉鋼用
											public GameObject rareGem;										// レア玉鋼用
											public GameObject specialGem;									// 先祖玉鋼用
											public GameObject coin;											// 両用
											public GameObject friendPoint;									// フレンドポイント用
											public GameObject character;									// キャラクター用
											public GameObject max;											// 全アイテムの最大値用
										}
										class PageModItemSelect : PageBase
										{
											/// <summary>
											/// Exposed so the manager's handlers can toggle the
											/// character and max buttons through this page object.
											/// </summary>
											public DataPageModItemSelect	pageModItemSelect { get { return dapm.dataPageModItemSelect; } }

											public PageModItemSelect(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
											public override void Start() { base.Start(); }
											public override void End() { }
											public override void Update() { base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode){ return (TransitMode.Debug_ModItemSelect == transitMode); }
										}

																																			// アイテム所持数変更用入力ウィンドウ
										PageModItemInputWindow							pageModItemInputWindow;
										/// <summary>
										/// Inputs for a type and a number. OnClickModItemInputOK
										/// reads only the number; the item type comes from
										/// itemType, which the select handler set.
										/// </summary>
										[Serializable]
										public class DataPageModItemInputWindow
										{
											public UIInput itemTypeInput;
											public UIInput itemNumInput;
											public String getInputType { get { if (itemTypeInput != null) return itemTypeInput.label.text; else return null; } }
											public String getInputNumber { get { if (itemNumInput != null) return itemNumInput.label.text; else return null; } }

										}
										[Serializable]
										public class PageModItemInputWindow : PageBase
										{
											public DataPageModItemInputWindow	pageModItemInputWindow { get { return ((DebugAPIPageManager)mpb).dataPageModItemInputWindow; } }

											public PageModItemInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root){}
											public override void Start() { base.Start(); }
											public override void End() { }
											public override void Update() { base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode) { return (TransitMode.Debug_ModItemInput == transitMode); }

											/// <summary>
											/// Both properties parse with UInt32.Parse, with the
											/// same exceptions as the stamina window. InputedNumber
											/// is read once per OK press, both for ModItem and for
											/// the num field of the dummy present.
											/// </summary>
											public UInt32 InputedType { get { return UInt32.Parse(pageModItemInputWindow.getInputType); } }
											public UInt32 InputedNumber { get { return UInt32.Parse(pageModItemInputWindow.getInputNumber); } }

											/// <summary>
											/// Switches to the item number window. Each select
											/// handler calls this after filling itemNumInput with
											/// the current amount of the chosen item.
											/// </summary>
											public void Open()
											{
												mpb.TransitPage(TransitMode.Debug_ModItemInput);
											}
										}

																																			// 忍ランク変更用入力ウィンドウ
										PagePlayerRankInputWindow						pagePlayerRankInputWindow;
										/// <summary>
										/// Holds the rank input. OnClickModPlayerRank fills it with
										/// the current rank before the window opens.
										/// </summary>
										[Serializable]
										public class DataPagePlayerRankInputWindow
										{
											public UIInput playerRankInput;

											public String getInputPlayerRank { get { if (playerRankInput != null) return playerRankInput.label.text; else return null; } }
										}
										[Serializable]
										public class PagePlayerRankInputWindow : PageBase
										{
											public DataPagePlayerRankInputWindow	pagePlayerRankInputWindow { get { return ((DebugAPIPageManager)mpb).dataPagePlayerRankInputWindow; } }

											public PagePlayerRankInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root){}
											public override void Start() { base.Start(); }
											public override void End() { }
											public override void Update() { base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode) { return (TransitMode.Debug_PlayerRankInput == transitMode); }

											/// <summary>
											/// Parses the text and caps it at the rank of
											/// ExternalData's last rank entry. No lower bound is
											/// applied, and parse failures throw as in the other
											/// windows. Example: with a last rank of 200, input
											/// "250" sends 200, "150" sends 150 and "0" sends 0.
											/// </summary>
											public UInt32 InputedPlayerRank
											{
												get
												{
													UInt32 inputed = UInt32.Parse(pagePlayerRankInputWindow.getInputPlayerRank);
													// The cap is read from ExternalData on every access,
													// so it follows whatever rank table that object
													// holds when OK is pressed.
													UInt32 maxRank = (UInt32)SingleObject<ExternalData>.instance.GetLastRank().rank;
													inputed = inputed <= maxRank ? inputed : maxRank;

													return inputed;
												}
											}

											public void Open()
											{
												mpb.TransitPage(TransitMode.Debug_PlayerRankInput);
											}
										}
																																			// 経験値加算用入力ウィンドウ
										PageAddExpInputWindow							pageAddExpInputWindow;
										/// <summary>
										/// Holds the experience input. OnClickAddPlayerExp does not
										/// fill it in, so the window shows whatever the input holds
										/// when it opens.
										/// </summary>
										[Serializable]
										public class DataPageAddExpInputWindow
										{
											public UIInput addExpInput;

											public String getInputAddExp { get { if (addExpInput != null) return addExpInput.label.text; else return null; } }
										}
										[Serializable]
										public class PageAddExpInputWindow : PageBase
										{
											public DataPageAddExpInputWindow	pageAddExpInputWindow { get { return ((DebugAPIPageManager)mpb).dataPageAddExpInputWindow; } }

											public PageAddExpInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root){}
											public override void Start() { base.Start(); }
											public override void End() { }
											public override void Update() { base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode) { return (TransitMode.Debug_AddExpInput == transitMode); }

											/// <summary>
											/// Parsed with UInt32.Parse and passed to
											/// nm.AddPlayerExp as is, with no cap, unlike the rank
											/// window.
											/// </summary>
											public UInt32 InputedAddExp { get { return UInt32.Parse(pageAddExpInputWindow.getInputAddExp); } }

											public void Open()
											{
												mpb.TransitPage(TransitMode.Debug_AddExpInput);
											}
										}


																																			// チュートリアル用入力ウィンドウ
										PageTutorialInputWindow							pageTutorialInputWindow;
										/// <summary>
										/// Page for the tutorial buttons. It has no data holder
										/// because each of its buttons sends a fixed request.
										/// </summary>
										[Serializable]
										public class PageTutorialInputWindow : PageBase
										{
											public PageTutorialInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root){}
											public override void Start() { base.Start(); }
											public override void End() { }
											public override void Update() { base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode) { return (TransitMode.Debug_TutorialInput == transitMode); }
											public void Open()
											{
												mpb.TransitPage(TransitMode.Debug_TutorialInput);
											}
										}

																																			// ログイン回数変更用入力ウィンドウ
										PageModLoginInputWindow							pageModLoginInputWindow;
										/// <summary>
										/// Total and continuity inputs, read together by
										/// OnClickModLoginCountInputOk.
										/// </summary>
										[Serializable]
										public class DataPageModLoginInputWindow
										{
											public UIInput totalInput;
											public UIInput continuityInput;

											public String getInputTotal { get { if (totalInput != null) return totalInput.label.text; else return null; } }
											public String getInputContinuity { get { if (continuityInput != null) return continuityInput.label.text; else return null; } }
										}
										[Serializable]
										public class PageModLoginInputWindow : PageBase
										{
											public DataPageModLoginInputWindow	pageModLoginInputWindow { get { return ((DebugAPIPageManager)mpb).dataPageModLoginInputWindow; } }

											public PageModLoginInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root){}
											public override void Start() { base.Start(); }
											public override void End() { }
											public override void Update() { base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode) { return (TransitMode.Debug_ModLoginInput == transitMode); }

											/// <summary>
											/// Each property parses on its own.
											/// OnClickModLoginCountInputOk passes InputedTotal as
											/// the first argument, and C# evaluates arguments left
											/// to right, so an invalid total throws before the
											/// continuity text is read.
											/// </summary>
											public UInt32 InputedTotal { get { return UInt32.Parse(pageModLoginInputWindow.getInputTotal); } }
											public UInt32 InputedContinuity { get { return UInt32.Parse(pageModLoginInputWindow.getInputContinuity); } }

											public void Open()
											{
												mpb.TransitPage(TransitMode.Debug_ModLoginInput);
											}
										}

																																			// ミッション進捗変更 選択
										PageModMissionSelect							pageModMissionSelect;
										class PageModMissionSelect : PageBase
										{
											public PageModMissionSelect(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
											public override void Start() { base.Start(); }
											public override void End() { base.End(); }
											public override void Update() { base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode)
											{
												return (TransitMode.Debug_ModMissionSelect == transitMode);
											}
										}

																																			// 助っ人情報付与
										PageMissionSupport							pageMissionSupport;
										class PageMissionSupport : PageBase
										{
											public PageMissionSupport(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
											public override void Start() { base.Start(); }
											public override void End() { base.End(); }
											public override void Update() { base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode)
											{
												return (TransitMode.Debug_MissionSupport == transitMode);
											}
										}

																																			// 無限城行動力増減用入力ウィンドウ
										PagePvPEnergyInputWindow						pagePvPEnergyInputWindow;
										/// <summary>
										/// Holds the PvP energy input. OnClickModPvPEnergy fills it
										/// from ed.getPvPStamina before opening.
										/// </summary>
										[Serializable]
										public class DataPagePvPEnergyInputWindow
										{
											public UIInput pvpEnergyInput;

											public String getInputPvPEnergy { get { if (pvpEnergyInput != null) return pvpEnergyInput.label.text; else return null; } }
										}
										[Serializable]
										public class PagePvPEnergyInputWindow : PageBase
										{
											public DataPagePvPEnergyInputWindow	pagePvPEnergyInputWindow { get { return ((DebugAPIPageManager)mpb).dataPagePvPEnergyInputWindow; } }

											public PagePvPEnergyInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root){}
											public override void Start() { base.Start(); }
											public override void End() { }
											public override void Update() { base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode) { return (TransitMode.Debug_PvPEnergyInput == transitMode); }

											/// <summary>
											/// Parsed with UInt32.Parse and sent by
											/// OnClickPvPEnergyInputOk with no range check.
											/// </summary>
											public UInt32 InputedPvPEnergy { get { return UInt32.Parse(pagePvPEnergyInputWindow.getInputPvPEnergy); } }

											public void Open()
											{
												mpb.TransitPage(TransitMode.Debug_PvPEnergyInput);
											}
										}

																																			// 無限城ポイント増減用入力ウィンドウ
										PageModPvPPointInputWindow						pageModPvPPointInputWindow;
										/// <summary>
										/// Point input, plus an id input. OnClickPvPPointInputOk
										/// takes the id from ed.getOpenPvPId and reads only
										/// InputedPoint from this window.
										/// </summary>
										[Serializable]
										public class DataPageModPvPPointInputWindow
										{
											public UIInput IdInput;
											public UIInput pointInput;

											public String getInputId { get { if (IdInput != null) return IdInput.label.text; else return null; } }
											public String getInputPoint { get { if (pointInput != null) return pointInput.label.text; else return null; } }
										}
										[Serializable]
										public class PageModPvPPointInputWindow : PageBase
										{
											public DataPageModPvPPointInputWindow	pageModPvPPointInputWindow { get { return ((DebugAPIPageManager)mpb).dataPageModPvPPointInputWindow; } }

											public PageModPvPPointInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root){}
											public override void Start() { base.Start(); }
											public override void End() { }
											public override void Update() { base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode) { return (TransitMode.Debug_ModPvPPointInput == transitMode); }

											/// <summary>
											/// Both parse with UInt32.Parse. The handler reads
											/// InputedPoint only.
											/// </summary>
											public UInt32 InputedId { get { return UInt32.Parse(pageModPvPPointInputWindow.getInputId); } }
											public UInt32 InputedPoint { get { return UInt32.Parse(pageModPvPPointInputWindow.getInputPoint); } }

											public void Open()
											{
												mpb.TransitPage(TransitMode.Debug_ModPvPPointInput);
											}
										}

																																			// 無限城勝敗数増減用入力ウィンドウ
										PageModPvPWinLoseInputWindow						pageModPvPWinLoseInputWindow;
										/// <summary>
										/// Win and lose inputs, plus an id input.
										/// OnClickPvPWinLoseInputOk takes the id from
										/// ed.getOpenPvPId and reads InputedWin and InputedLose.
										/// </summary>
										[Serializable]
										public class DataPageModPvPWinLoseInputWindow
										{
											public UIInput IdInput;
											public UIInput winInput;
											public UIInput loseInput;

											public String getInputId { get { if (IdInput != null) return IdInput.label.text; else return null; } }
											public String getInputWin { get { if (winInput != null) return winInput.label.text; else return null; } }
											public String getInputLose { get { if (loseInput != null) return loseInput.label.text; else return null; } }
										}
										[Serializable]
										public class PageModPvPWinLoseInputWindow : PageBase
										{
											public DataPageModPvPWinLoseInputWindow	pageModPvPWinLoseInputWindow { get { return ((DebugAPIPageManager)mpb).dataPageModPvPWinLoseInputWindow; } }

											public PageModPvPWinLoseInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root){}
											public override void Start() { base.Start(); }
											public override void End() { }
											public override void Update() { base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode) { return (TransitMode.Debug_ModPvPWinLoseInput == transitMode); }

											/// <summary>
											/// Each parses its own input with UInt32.Parse. Win is
											/// read before lose when the request is built.
											/// </summary>
											public UInt32 InputedId { get { return UInt32.Parse(pageModPvPWinLoseInputWindow.getInputId); } }
											public UInt32 InputedWin { get { return UInt32.Parse(pageModPvPWinLoseInputWindow.getInputWin); } }
											public UInt32 InputedLose { get { return UInt32.Parse(pageModPvPWinLoseInputWindow.getInputLose); } }

											public void Open()
											{
												mpb.TransitPage(TransitMode.Debug_ModPvPWinLoseInput);
											}
										}

																																			// キャラクター追加
										PageAddChara									pageAddChara;
										/// <summary>
										/// State of the character-add editor. It holds the icon
										/// prefabs and the one icon built from them, the enabled
										/// album units and the index now into them, and the
										/// last-seen text of each input. It also holds the per-unit
										/// maxima shown beside the inputs and used by the Max
										/// buttons. OnClickAddCharaStart and
										/// OnClickAddEvolveMaterials read the cached strings, not
										/// the UIInputs.
										/// </summary>
										[Serializable]
										public class DataPageAddCharaParam
										{
											/// <summary>
											/// Highest copy count Update accepts in inputCount.
											/// Larger input is cut to this value, and the count max
											/// label shows it.
											/// </summary>
											public const UInt32						countMax = 10;

											public GameObject						unitIconBasePrefab;
											public GameObject						unitIconTextruePrefab;
											public Transform						unitIconParent;
											public UnitIconBase						unitIconBase;

											public UILabel no;
											public UILabel name;

											/// <summary>
											/// Index into units for the arrow buttons. The select
											/// handlers wrap it so it stays between 0 and
											/// units.Count - 1.
											/// </summary>
											public Int32 now;

											/// <summary>
											/// Last-seen text per input. Update reprocesses a field
											/// only when its input differs from the cached string.
											/// resetChara sets every one of these to
											/// UInt16.MaxValue as text, so on the next Update every
											/// field differs and is processed again.
											/// </summary>
											public String							chara;
											public String							level;
											public String							ability;
											public String							luck;
											public String							plus_s;
											public String							plus_a;
											public String							plus_d;
											public String							count;

											public UIInput							inputChara;
											public UIInput							inputLevel;
											public UIInput							inputAbility;
											public UIInput							inputLuck;
											public UIInput							inputPlus_s;
											public UIInput							inputPlus_a;
											public UIInput							inputPlus_d;
											public UIInput							inputCount;

											public UILabel							inputLevelMax;
											public UILabel							inputAbilityMax;
											public UILabel							inputLuckMax;
											public UILabel							inputPlus_sMax;
											public UILabel							inputPlus_aMax;
											public UILabel							inputPlus_dMax;
											public UILabel							inputCountMax;

											/// <summary>
											/// Maxima taken from the selected unit and the
											/// GameConfig rare tables. The OnClickAddChara…Max
											/// handlers copy them into the inputs.
											/// </summary>
											public UInt32							levelMaxValue;
											public UInt32							abilityMaxValue;
											public UInt32							luckMaxValue;
											public UInt32							plus_sMaxValue;
											public UInt32							plus_aMaxValue;
											public UInt32							plus_dMaxValue;

											public Unit								unit;
											/// <summary>
											/// Filled once by PageAddChara's constructor. The arrow
											/// handlers index it directly, so it must not be empty
											/// when they run.
											/// </summary>
											public List<Unit>						units = new List<Unit>();

											/// <summary>
											/// Resets the inputs to level 1, count 1 and 0 for the
											/// rest, and sets the max labels to "0". It leaves
											/// inputChara and unit unchanged. Because chara is also
											/// reset, the next Update reloads the unit named by
											/// inputChara and fills the max labels again.
											/// </summary>
											public void resetChara()
											{
												chara = UInt16.MaxValue.ToString();
												level = UInt16.MaxValue.ToString();
												ability = UInt16.MaxValue.ToString();
												luck = UInt16.MaxValue.ToString();
												plus_s = UInt16.MaxValue.ToString();
												plus_a = UInt16.MaxValue.ToString();
												plus_d = UInt16.MaxValue.ToString();
												count = UInt16.MaxValue.ToString();

												inputLevel.value = "1";
												inputAbility.value = "0";
												inputLuck.value = "0";
												inputPlus_s.value = "0";
												inputPlus_a.value = "0";
												inputPlus_d.value = "0";
												inputCount.value = "1";

												inputLevelMax.text = "0";
												inputAbilityMax.text = "0";
												inputLuckMax.text = "0";
												inputPlus_sMax.text = "0";
												inputPlus_aMax.text = "0";
												inputPlus_dMax.text = "0";
											}
										}
										/// <summary>
										/// Editor page for one character to add. The constructor
										/// builds the icon and the unit list, Start resets the
										/// inputs, and Update validates and clamps each input on
										/// every frame.
										/// </summary>
										class PageAddChara : PageBase
										{
											public PageAddChara(ManagerPageBase mpb, Transform root) : base(mpb, root)
											{
												// The icon base is created under unitIconParent and
												// its texture under the icon, once per page object,
												// so every later selection redraws this same icon.
												pageAddCharaParam.unitIconBase = ResourceManager.CreateObject<UnitIconBase>(pageAddCharaParam.unitIconBasePrefab, pageAddCharaParam.unitIconParent);
												pageAddCharaParam.unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(pageAddCharaParam.unitIconTextruePrefab, pageAddCharaParam.unitIconBase.transform);

												// Keeps only enabled album units, in the order
												// albumUnits.Values yields them; the arrow buttons
												// walk this list.
												foreach(Unit unit in mpb.ed.albumUnits.Values)
												{
													if(true == unit.enabled)
													{
														pageAddCharaParam.units.Add(unit);
													}
												}

												pageAddCharaParam.now = 0;
												// Seeds the chara input with the first unit's id.
												// This indexes units[0], so at least one enabled
												// album unit must exist when Start constructs the
												// page.
												pageAddCharaParam.inputChara.value = pageAddCharaParam.units[pageAddCharaParam.now].id.ToString();
											}

											DataPageAddCharaParam						pageAddCharaParam { get { return dapm.dataPageAddCharaParam; } }

											public override void Start()
											{ 
												base.Start();
												// Runs on every Start, so entering the page always
												// shows default values for the character currently
												// in inputChara.
												pageAddCharaParam.resetChara();
											}
											public override void End(){}
											public override void Update()
											{
												base.Update();

												// Locals start at level 1, count 1 and 0 for the
												// rest. The character block below draws the icon
												// with these defaults, because it runs before any
												// other field is parsed in the same frame.
												UInt32 level = 1, isEquip = 0, ability = 0, luck = 0, plus_s = 0, plus_a = 0, plus_d = 0, count = 1;
												// Every block follows one pattern: skip empty text,
												// act only if the text differs from the cached
												// string, cache it, parse, clamp, then write the
												// clamped value back to the input. The write-back
												// changes the text, so the next frame caches the
												// clamped text and it then stays as it is.
												if(pageAddCharaParam.inputChara.value != String.Empty && pageAddCharaParam.chara != pageAddCharaParam.inputChara.value)
												{
													pageAddCharaParam.chara = pageAddCharaParam.inputChara.value;
													UInt32 charaNo = 0;
													// If the text does not parse, or is not an album
													// key, unit and the max labels keep their previous
													// values. The cached string still takes the new
													// text, so the same bad text is not retried each
													// frame.
													if(UInt32.TryParse(pageAddCharaParam.chara, out charaNo))
													{
														if(mpb.ed.albumUnits.ContainsKey(charaNo))
														{
															pageAddCharaParam.unit = mpb.ed.GetUnit(charaNo);
															// A unit with id 0 is treated as no unit, and the
															// labels and icon are left unchanged.
															if(pageAddCharaParam.unit != null && 0 < pageAddCharaParam.unit.id)
															{
																pageAddCharaParam.levelMaxValue = pageAddCharaParam.unit.maxLevel;
																pageAddCharaParam.inputLevelMax.text = pageAddCharaParam.levelMaxValue.ToString();
																pageAddCharaParam.abilityMaxValue = pageAddCharaParam.unit.abilityCount;
																pageAddCharaParam.inputAbilityMax.text = pageAddCharaParam.abilityMaxValue.ToString();
																// The luck and plus maxima come from GameConfig
																// tables indexed by the unit's rare value. The level
																// and ability maxima come from fields on the unit
																// itself.
																pageAddCharaParam.luckMaxValue = GameConfig.rareLuckValues[pageAddCharaParam.unit.rare];
																pageAddCharaParam.inputLuckMax.text = pageAddCharaParam.luckMaxValue.ToString();
																pageAddCharaParam.plus_sMaxValue = GameConfig.rarePlusSValues[pageAddCharaParam.unit.rare];
																pageAddCharaParam.inputPlus_sMax.text = pageAddCharaParam.plus_sMaxValue.ToString();
																pageAddCharaParam.plus_aMaxValue = GameConfig.rarePlusAValues[pageAddCharaParam.unit.rare];
																pageAddCharaParam.inputPlus_aMax.text = pageAddCharaParam.plus_aMaxValue.ToString();
																pageAddCharaParam.plus_dMaxValue = GameConfig.rarePlusDValues[pageAddCharaParam.unit.rare];
																pageAddCharaParam.inputPlus_dMax.text = pageAddCharaParam.plus_dMaxValue.ToString();
																pageAddCharaParam.inputCountMax.text = DataPageAddCharaParam.countMax.ToString();

																pageAddCharaParam.unitIconBase.EditUnitData(	false, false, false,
																												0, pageAddCharaParam.unit.id, 0,
																												level, isEquip, ability, luck, plus_s, plus_a, plus_d,
																												0, 0, false, false, InfiniteScrollItemBase.SortType.None);
																// Shows "NO:" followed by the id, and the unit's
																// nameJP and name2 separated by a slash.
																pageAddCharaParam.no.text = "NO:" + pageAddCharaParam.unit.id;
																pageAddCharaParam.name.text = pageAddCharaParam.unit.nameJP + "/" + pageAddCharaParam.unit.name2;
															}
														}
													}
												}
												// Clamps level to the range 1 to unit.maxLevel,
												// using the unit chosen by the block above. Example
												// with maxLevel 80: typing "150" caches "150",
												// clamps to 80 and writes "80". On the next frame
												// "80" differs from "150", so it is cached, parses
												// to 80 and stays.
												if(pageAddCharaParam.inputLevel.value != String.Empty && pageAddCharaParam.level != pageAddCharaParam.inputLevel.value)
												{
													pageAddCharaParam.level = pageAddCharaParam.inputLevel.value;
													
													if(UInt32.TryParse(pageAddCharaParam.level, out level))
													{
														if(level < 1)
														{
															level = 1;
														}
														if(level > pageAddCharaParam.unit.maxLevel)
														{
															level = pageAddCharaParam.unit.maxLevel;
														}
														pageAddCharaParam.inputLevel.value = level.ToString();
													}
												}
												// Ability is capped at the unit's abilityCount. No
												// lower bound is needed, because UInt32.TryParse
												// rejects negative text and the field then keeps the
												// user's text uncorrected.
												if(pageAddCharaParam.inputAbility.value != String.Empty && pageAddCharaParam.ability != pageAddCharaParam.inputAbility.value)
												{
													pageAddCharaParam.ability = pageAddCharaParam.inputAbility.value;
													if(UInt32.TryParse(pageAddCharaParam.ability, out ability))
													{
														if(ability > pageAddCharaParam.unit.abilityCount)
														{
															ability = pageAddCharaParam.unit.abilityCount;
														}
														pageAddCharaParam.inputAbility.value = ability.ToString();
													}
												}
												// Luck is capped at the rare-table value for the
												// unit, e.g. a table value of 50 turns input "70"
												// into "50".
												if(pageAddCharaParam.inputLuck.value != String.Empty && pageAddCharaParam.luck != pageAddCharaParam.inputLuck.value)
												{
													pageAddCharaParam.luck = pageAddCharaParam.inputLuck.value;
													if(UInt32.TryParse(pageAddCharaParam.luck, out luck))
													{
														if(luck > GameConfig.rareLuckValues[pageAddCharaParam.unit.rare])
														{
															luck = GameConfig.rareLuckValues[pageAddCharaParam.unit.rare];
														}
														pageAddCharaParam.inputLuck.value = luck.ToString();
													}
												}
												// plus_s, plus_a and plus_d are each capped at their
												// own GameConfig table entry for the unit's rare
												// value, in the same way as luck.
												if(pageAddCharaParam.inputPlus_s.value != String.Empty && pageAddCharaParam.plus_s != pageAddCharaParam.inputPlus_s.value)
												{
													pageAddCharaParam.plus_s = pageAddCharaParam.inputPlus_s.value;
													if(UInt32.TryParse(pageAddCharaParam.plus_s, out plus_s))
													{
														if(plus_s > GameConfig.rarePlusSValues[pageAddCharaParam.unit.rare])
														{
															plus_s = GameConfig.rarePlusSValues[pageAddCharaParam.unit.rare];
														}
														pageAddCharaParam.inputPlus_s.value = plus_s.ToString();
													}
												}
												if(pageAddCharaParam.inputPlus_a.value != String.Empty && pageAddCharaParam.plus_a != pageAddCharaParam.inputPlus_a.value)
												{
													pageAddCharaParam.plus_a = pageAddCharaParam.inputPlus_a.value;
													if(UInt32.TryParse(pageAddCharaParam.plus_a, out plus_a))
													{
														if(plus_a > GameConfig.rarePlusAValues[pageAddCharaParam.unit.rare])
														{
															plus_a = GameConfig.rarePlusAValues[pageAddCharaParam.unit.rare];
														}
														pageAddCharaParam.inputPlus_a.value = plus_a.ToString();
													}
												}
												if(pageAddCharaParam.inputPlus_d.value != String.Empty && pageAddCharaParam.plus_d != pageAddCharaParam.inputPlus_d.value)
												{
													pageAddCharaParam.plus_d = pageAddCharaParam.inputPlus_d.value;
													if(UInt32.TryParse(pageAddCharaParam.plus_d, out plus_d))
													{
														if(plus_d > GameConfig.rarePlusDValues[pageAddCharaParam.unit.rare])
														{
															plus_d = GameConfig.rarePlusDValues[pageAddCharaParam.unit.rare];
														}
														pageAddCharaParam.inputPlus_d.value = plus_d.ToString();
													}
												}
												// Keeps the count between 1 and countMax: "25"
												// becomes "10" and "0" becomes "1". Since count is
												// unsigned, the check for zero or below matches only
												// 0.
												if(pageAddCharaParam.inputCount.value != String.Empty && pageAddCharaParam.count != pageAddCharaParam.inputCount.value)
												{
													pageAddCharaParam.count = pageAddCharaParam.inputCount.value;
													if(UInt32.TryParse(pageAddCharaParam.count, out count))
													{
														if(count > DataPageAddCharaParam.countMax)
														{
															count = DataPageAddCharaParam.countMax;
														}
														if(count <= 0)
														{
															count = 1;
														}
														pageAddCharaParam.inputCount.value = count.ToString();
													}
												}
											}
											public override Boolean isOnTransitMode(TransitMode transitMode) { return (TransitMode.Debug_AddChara == transitMode); }
										}

																																			// キャラクター補正
										PageModChara									pageModChara;
										/// <summary>
										/// State of the character-modify editor. userUnitList holds
										/// the player's characters and units holds the master Unit
										/// for each, at the same index. It also holds nowNo as the
										/// 0-based selection, the last-seen text per input, and the
										/// maxima for the Max buttons.
										/// </summary>
										[Serializable]
										public class DataPageModCharaParam
										{
											public GameObject						unitIconBasePrefab;
											public GameObject						unitIconTextruePrefab;
											public Transform						unitIconParent;
											public UnitIconBase						unitIconBase;

											public UILabel name;
											public UILabel charaId;

											/// <summary>
											/// 0-based index into both lists; the number input
											/// shows nowNo + 1.
											/// </summary>
											public Int32 nowNo;

											public String							level;
											public String							ability;
											public String							luck;
											public String							plus_s;
											public String							plus_a;
											public String							plus_d;

											public UIInput							inputNo;
											public UIInput							inputLevel;
											public UIInput							inputAbility;
											public UIInput							inputLuck;
											public UIInput							inputPlus_s;
											public UIInput							inputPlus_a;
											public UIInput							inputPlus_d;

											public UILabel							inputNoMax;
											public UILabel							inputLevelMax;
											public UILabel							inputAbilityMax;
											public UILabel							inputLuckMax;
											public UILabel							inputPlus_sMax;
											public UILabel							inputPlus_aMax;
											public UILabel							inputPlus_dMax;

											public UInt32							levelMaxValue;
											public UInt32							abilityMaxValue;
											public UInt32							luckMaxValue;
											public UInt32							plus_sMaxValue;
											public UInt32							plus_aMaxValue;
											public UInt32							plus_dMaxValue;

											public Unit								unit;
											public CharaData						userUnit;
											public List<Unit>						units = new List<Unit>();
											public List<CharaData>					userUnitList = new List<CharaData>();

											/// <summary>
											/// Selects index charaNo in both lists and copies that
											/// character's current values into the cached strings
											/// and the inputs. It also shows the character count as
											/// the number maximum, fills the maxima and redraws the
											/// icon. Since the cached strings then equal the
											/// inputs, the next Update leaves the loaded values
											/// unclamped.
											/// </summary>
											public void setChara(Int32 charaNo)
											{
												// Returns without any change when either list is
												// empty or the index is out of range. This lets the
												// wrap handlers pass -1 when the list is empty.
												if(0 == units.Count || 0 == userUnitList.Count){ return; }
												if(0 > charaNo || charaNo >= units.Count){ return; }

												unit		= units[charaNo];
												userUnit	= userUnitList[charaNo];

												level		= userUnit.chara_level.ToString();
												ability		= userUnit.ability_count.ToString();
												luck		= userUnit.luck.ToString();
												plus_s		= userUnit.plus_s.ToString();
												plus_a		= userUnit.plus_a.ToString();
												plus_d		= userUnit.plus_d.ToString();

												// Writing charaNo + 1 here keeps Update's comparison
												// of nowNo + 1 with inputNo equal, so the same
												// selection is not reloaded on every frame.
												inputNo.value = (charaNo + 1).ToString();
												inputLevel.value = level;
												inputAbility.value = ability;
												inputLuck.value = luck;
												inputPlus_s.value = plus_s;
												inputPlus_a.value = plus_a;
												inputPlus_d.value = plus_d;

												inputNoMax.text		= userUnitList.Count.ToString();

												levelMaxValue		= unit.maxLevel;
												inputLevelMax.text	= levelMaxValue.ToString();
												abilityMaxValue		= unit.abilityCount;
												inputAbilityMax.text = abilityMaxValue.ToString();
												luckMaxValue		= GameConfig.rareLuckValues[unit.rare];
												inputLuckMax.text	= luckMaxValue.ToString();
												plus_sMaxValue		= GameConfig.rarePlusSValues[unit.rare];
												inputPlus_sMax.text	= plus_sMaxValue.ToString();
												plus_aMaxValue		= GameConfig.rarePlusAValues[unit.rare];
												inputPlus_aMax.text	= plus_aMaxValue.ToString();
												plus_dMaxValue		= GameConfig.rarePlusDValues[unit.rare];
												inputPlus_dMax.text	= plus_dMaxValue.ToString();

												// The icon is drawn from the character's stored
												// values, not from the inputs, so later edits to the
												// inputs do not redraw it.
												UInt32 isEquip      = 0;

												unitIconBase.EditUnitData(	false, false, false,
																			0, unit.id, 0,
																			userUnit.chara_level, isEquip, userUnit.ability_count, userUnit.luck, userUnit.plus_s, userUnit.plus_a, userUnit.plus_d,
																			0, 0, false, false, InfiniteScrollItemBase.SortType.None);

												charaId.text	= "ID:" + unit.id;
												name.text		= unit.nameJP + "/" + unit.name2;
											}
										}
										/// <summary>
										/// Editor page for one of the player's characters. The
										/// constructor builds the icon and blanks the value inputs.
										/// Update rebuilds the lists each time the page turns on,
										/// follows the number input, and clamps the value inputs.
										/// </summary>
										class PageModChara : PageBase
										{
											public PageModChara(ManagerPageBase mpb, Transform root) : base(mpb, root)
											{
												pageModCharaParam.unitIconBase = ResourceManager.CreateObject<UnitIconBase>(pageModCharaParam.unitIconBasePrefab, pageModCharaParam.unitIconParent);
												pageModCharaParam.unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(pageModCharaParam.unitIconTextruePrefab, pageModCharaParam.unitIconBase.transform);
												pageModCharaParam.nowNo = 0;

												// Blank inputs are skipped by Update's empty-text
												// checks until setChara fills them.
												pageModCharaParam.inputLevel.value = String.Empty;
												pageModCharaParam.inputAbility.value = String.Empty;
												pageModCharaParam.inputLuck.value = String.Empty;
												pageModCharaParam.inputPlus_s.value = String.Empty;
												pageModCharaParam.inputPlus_a.value = String.Empty;
												pageModCharaParam.inputPlus_d.value = String.Empty;
											}

											DataPageModCharaParam						pageModCharaParam { get { return dapm.dataPageModCharaParam; } }

											public override void Start(){ base.Start(); }
											public override void End(){}
											public override void Update()
											{
												base.Update();

												// inputNo gets its value from TryParse's out
												// argument before it is used, so it needs no initial
												// value.
												UInt32 inputNo, level = 1, ability = 0, luck = 0, plus_s = 0, plus_a = 0, plus_d = 0;
												// On the frame the page turns on, both lists are
												// rebuilt from ed.userCharas in its Values order, so
												// units[i] is GetUnit of userUnitList[i].chara_id.
												// Reselecting nowNo keeps the selection by index
												// across visits, even if the order of the characters
												// changed.
												if(isOnChanged && isOn)
												{
													pageModCharaParam.units.Clear();
													pageModCharaParam.userUnitList.Clear();

													Dictionary<String, CharaData> charas = mpb.ed.userCharas;
													foreach(CharaData val in charas.Values)
													{
														pageModCharaParam.userUnitList.Add(val);
													}
													for(Int32 i = 0; i < pageModCharaParam.userUnitList.Count; ++i)
													{
														CharaData userUnit		= pageModCharaParam.userUnitList[i];
														// setChara and the clamp blocks below read maxLevel,
														// abilityCount and rare from the Unit stored here.
														Unit unit				= mpb.ed.GetUnit(userUnit.chara_id);
														pageModCharaParam.units.Add(unit);
													}

													pageModCharaParam.setChara(pageModCharaParam.nowNo);
												}
												// The number input is 1-based. With 12 characters,
												// "5" sets nowNo to 4 and loads that character,
												// while "13" and "0" are ignored and the text stays.
												// When units is empty, any positive number passes,
												// and setChara's guard then ignores it.
												if(pageModCharaParam.inputNo.value != String.Empty)
												{
													if((pageModCharaParam.nowNo + 1).ToString() != pageModCharaParam.inputNo.value)
													{
														if(UInt32.TryParse(pageModCharaParam.inputNo.value, out inputNo))
														{
															if(0 < inputNo && ((UInt32)pageModCharaParam.units.Count >= inputNo || 0 == pageModCharaParam.units.Count))
															{
																pageModCharaParam.nowNo = (Int32)inputNo - 1;
																pageModCharaParam.setChara(pageModCharaParam.nowNo);
															}
														}
													}
												}
												// Same clamp pattern as the add editor, bounded by
												// the selected unit. Example: maxLevel 60 and input
												// "0" gives "1"; input "99" gives "60".
												if(pageModCharaParam.inputLevel.value != String.Empty && pageModCharaParam.level != pageModCharaParam.inputLevel.value)
												{
													pageModCharaParam.level = pageModCharaParam.inputLevel.value;
													if(UInt32.TryParse(pageModCharaParam.level, out level))
													{
														if(level < 1)
														{
															level = 1;
														}
														if(level > pageModCharaParam.unit.maxLevel)
														{
															level = pageModCharaParam.unit.maxLevel;
														}
														pageModCharaParam.inputLevel.value = level.ToString();
													}
												}
												if(pageModCharaParam.inputAbility.value != String.Empty && pageModCharaParam.ability != pageModCharaParam.inputAbility.value)
												{
													pageModCharaParam.ability = pageModCharaParam.inputAbility.value;
													if(UInt32.TryParse(pageModCharaParam.ability, out ability))
													{
														if(ability > pageModCharaParam.unit.abilityCount)
														{
															ability = pageModCharaParam.unit.abilityCount;
														}
														pageModCharaParam.inputAbility.value = ability.ToString();
													}
												}
												if(pageModCharaParam.inputLuck.value != String.Empty && pageModCharaParam.luck != pageModCharaParam.inputLuck.value)
												{
													pageModCharaParam.luck = pageModCharaParam.inputLuck.value;
													if(UInt32.TryParse(pageModCharaParam.luck, out luck))
													{
														if(luck > GameConfig.rareLuckValues[pageModCharaParam.unit.rare])
														{
															luck = GameConfig.rareLuckValues[pageModCharaParam.unit.rare];
														}
														pageModCharaParam.inputLuck.value = luck.ToString();
													}
												}
												if(pageModCharaParam.inputPlus_s.value != String.Empty && pageModCharaParam.plus_s != pageModCharaParam.inputPlus_s.value)
												{
													pageModCharaParam.plus_s = pageModCharaParam.inputPlus_s.value;
													if(UInt32.TryParse(pageModCharaParam.plus_s, out plus_s))
													{
														if(plus_s > GameConfig.rarePlusSValues[pageModCharaParam.unit.rare])
														{
															plus_s = GameConfig.rarePlusSValues[pageModCharaParam.unit.rare];
														}
														pageModCharaParam.inputPlus_s.value = plus_s.ToString();
													}
												}
												if(pageModCharaParam.inputPlus_a.value != String.Empty && pageModCharaParam.plus_a != pageModCharaParam.inputPlus_a.value)
												{
													pageModCharaParam.plus_a = pageModCharaParam.inputPlus_a.value;
													if(UInt32.TryParse(pageModCharaParam.plus_a, out plus_a))
													{
														if(plus_a > GameConfig.rarePlusAValues[pageModCharaParam.unit.rare])
														{
															plus_a = GameConfig.rarePlusAValues[pageModCharaParam.unit.rare];
														}
														pageModCharaParam.inputPlus_a.value = plus_a.ToString();
													}
												}
												if(pageModCharaParam.inputPlus_d.value != String.Empty && pageModCharaParam.plus_d != pageModCharaParam.inputPlus_d.value)
												{
													pageModCharaParam.plus_d = pageModCharaParam.inputPlus_d.value;
													if(UInt32.TryParse(pageModCharaParam.plus_d, out plus_d))
													{
														if(plus_d > GameConfig.rarePlusDValues[pageModCharaParam.unit.rare])
														{
															plus_d = GameConfig.rarePlusDValues[pageModCharaParam.unit.rare];
														}
														pageModCharaParam.inputPlus_d.value = plus_d.ToString();
													}
												}
											}
											public override Boolean isOnTransitMode(TransitMode transitMode) { return (TransitMode.Debug_ModChara == transitMode); }
										}

																																			// キャラクター図鑑補正
										PageModBook										pageModBook;
										/// <summary>
										/// State of the album editor. It holds a panel and collider
										/// for click hit tests, page labels, iconNo as the index of
										/// the first unit on the current page, 25 icon slots with
										/// their parents, and all enabled album units. For each
										/// unit there is a two-flag array: [0] is whether it was
										/// registered when the page loaded, [1] its state after the
										/// tester's clicks.
										/// </summary>
										[Serializable]
										public class DataPageModBookParam
										{
											public GameObject						unitIconBasePrefab;
											public GameObject						unitIconTextruePrefab;
											public GameObject						unitIconPanel;
											public BoxCollider						unitIconPanelCollider;

											public UILabel page;
											public UILabel pageMax;

											/// <summary>
											/// Read-only copy of iconPageCount, used as the page
											/// size by setPage and by the paging handlers.
											/// </summary>
											public readonly Int32					iconMax = iconPageCount;
											public Int32							iconNo;

											public Transform[]						unitIconParent = new Transform[iconPageCount];
											public UnitIconBase[]					unitIconBase = new UnitIconBase[iconPageCount];

											public List<Unit>						units = new List<Unit>();
											public List<bool[]>						registList = new List<bool[]>();

											/// <summary>
											/// Shows the page number and page count, then rebuilds
											/// each of the 25 slots from units[startNo + i].
											/// Example with 60 units and startNo 50: page is 50/25
											/// + 1 = "3", and the count is 60/25 = 2 plus 1 for the
											/// remainder of 10, giving "3". Slots 0 to 9 show units
											/// 50 to 59, and slots 10 to 24 take the empty branch.
											/// </summary>
											public void setPage(Int32 startNo)
											{
												page.text = ((startNo / iconMax) + 1).ToString();
												pageMax.text = (units.Count / iconMax + (0 == (units.Count % iconMax) ? 0 : 1)).ToString();

												for(Int32 i = 0; i < iconMax; ++i)
												{
													if(null != unitIconBase[i])
													{
														// A slot's previous icon gets DisableIcon before a
														// freshly created icon takes its array entry, so
														// each call creates 25 new icons and textures.
														unitIconBase[i].DisableIcon();
													}

													unitIconBase[i] = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconParent[i]);
													unitIconBase[i].iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTextruePrefab, unitIconBase[i].transform);

													if((startNo + i) < units.Count)
													{
														unitIconBase[i].EditUnitData(units[startNo + i]);
														// Units whose current flag [1] is off are greyed
														// with SetDisableColor(true). This indexing requires
														// registList to stay aligned with units.
														if(!registList[startNo + i][1])
														{
															unitIconBase[i].SetDisableColor(true);
														}
													}
													else
													{
														// Slots past the last unit get SetEject(false, -1)
														// instead of unit data.
														unitIconBase[i].SetEject(false, -1);
													}
												}
											}
										}
										/// <summary>
										/// Album editor page. It reloads units and flags whenever
										/// it turns on, while clicks and paging are handled by the
										/// manager's OnClickIconPanel and OnClickModBookSelect…
										/// handlers.
										/// </summary>
										class PageModBook : PageBase
										{
											public PageModBook(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

											DataPageModBookParam						pageModBookParam { get { return dapm.dataPageModBookParam; } }

												public override void Start() { base.Start(); }
											public override void End(){ base.End(); }
											public override void Update()
											{
												base.Update();
												// Rebuilds units and registList together from the
												// enabled album units, so index i in both lists is
												// the same unit. The page is then redrawn at the
												// iconNo kept from the previous visit.
												if(isOnChanged && isOn)
												{
													pageModBookParam.units.Clear();
													pageModBookParam.registList.Clear();
													foreach(Unit unit in mpb.ed.albumUnits.Values)
													{
														if(!unit.enabled)
														{
															continue;
														}
														pageModBookParam.units.Add(unit);
														Boolean regist;
														regist = mpb.ed.IsAlbumChara(unit.id);
														// Both flags start as IsAlbumChara. The first stays
														// fixed so OnClickIconPanel can refuse units already
														// registered; the second is flipped by clicks.
														pageModBookParam.registList.Add(new Boolean[]{ regist, regist });
													}
													pageModBookParam.setPage(pageModBookParam.iconNo);
												}
											}
											public override Boolean isOnTransitMode(TransitMode transitMode) { return (TransitMode.Debug_ModBook == transitMode); }
										}
																																			// キャラクター図鑑補正ウィンドウ
										Dictionary<String, CharaBookData> bookList = new Dictionary<String, CharaBookData>();

																																			// リスト拡張
										PageExtendListSelect							pageExtendListSelect;
										/// <summary>
										/// Menu page for choosing which list to extend, selected by
										/// Debug_ListExtendSelect. Every dialog of the extension
										/// flow returns to this page.
										/// </summary>
										class PageExtendListSelect : PageBase
										{
											public PageExtendListSelect(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
											public override void Start() { base.Start(); }
											public override void End() { base.End(); }
											public override void Update() { base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode)
											{
												return (TransitMode.Debug_ListExtendSelect == transitMode);
											}
										}
										PageListExtending								pageListExtending;
										/// <summary>
										/// Dialog setting for the progress window, plus run state
										/// hidden from the inspector. extendCount is the number of
										/// requests still to send, apiMethod is called once per
										/// request with a completion callback, and listKindText is
										/// used in the messages. Open sets all three before the
										/// page starts.
										/// </summary>
										[Serializable]
										public class DataPageListExtending : CommonDialogSetting
										{
											[HideInInspector]
											public UInt32						extendCount;
											[HideInInspector]
											public System.Action<System.Action<Net.CommonData>> apiMethod = null;
											[HideInInspector]
											public String						listKindText = String.Empty;
										}
										/// <summary>
										/// Progress page for list extension. Open checks the limit
										/// and prepares the window. Starting the page runs
										/// ExecuteExtend, which first sets the jewel count and then
										/// calls apiMethod once per step.
										/// </summary>
										public class PageListExtending : PageBase
										{
											public PageListExtending(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

											public DataPageListExtending					dataListExtending { get { return dapm.dataPageListExtending; } }

											public override void Start()
											{
												base.Start();
												// The coroutine is started on mpb each time the page
												// starts, so Open must already have set extendCount
												// and apiMethod.
												mpb.StartCoroutine(ExecuteExtend());
											}
											public override void End(){}
											public override void Update(){ base.Update(); }
											public override Boolean isOnTransitMode(TransitMode transitMode) { return (TransitMode.Debug_ListExtending == transitMode); }

											/// <summary>
											/// Called by OnClickExtendCharaList and
											/// OnClickExtendFriendList with a display name, the
											/// remaining add limit and the request method to
											/// repeat.
											/// </summary>
											public void Open(String kindText, UInt32 extendLimit, System.Action<System.Action<Net.CommonData>> callApiMethod)
											{
												// 拡張できない場合は確認ウィンドウを表示して終了する

												if(0 >= extendLimit)
												{
													// extendLimit is unsigned, so this branch catches
													// only 0. It shows a message that returns to the
													// select page and leaves the run state untouched.
													dapm.OpenConfirmDialog(String.Empty, kindText + "は\nこれ以上拡張できません",
														delegate()
														{
															dapm.sm.TransitTo(TransitMode.Debug_ListExtendSelect);
														}, true);
													return;
												}


												// The progress window is created once, under
												// rootPageListExtending, with OnClickExtendList as
												// its callback, and reused by later calls.
												if(null == dataListExtending.window)
												{
													dataListExtending.CreateWindow(dapm.rootPageListExtending, dapm.OnClickExtendList);
												}

												// The body text is set and UpdateUI applied before
												// the page is shown, so the window opens with the
												// current list name.
												dataListExtending.SetState(String.Empty, kindText + "を拡張しています\nしばらくお待ちください");
												dataListExtending.UpdateUI();

												// 1アカウント作成時のリストの拡張値は1分
												dataListExtending.extendCount = extendLimit / 5;
												// The request count is extendLimit / 5 with integer
												// division: a limit of 23 gives 4 requests. A limit
												// from 1 to 4 gives 0, in which case ExecuteExtend
												// skips its loop and shows the success message.
												dataListExtending.listKindText = kindText;
												dataListExtending.apiMethod = callApiMethod;
												// The transition comes last, after the run state is
												// set, because the page's Start reads that state.
												mpb.TransitPage(TransitMode.Debug_ListExtending);
											}

											/// <summary>
											/// Runs the extension as one jewel update followed by
											/// extendCount requests, sent one at a time with at
											/// least one second between sends, and ends with a
											/// dialog that returns to the select page.
											/// </summary>
											private IEnumerator ExecuteExtend()
											{
												// canConnect means the last callback has returned,
												// and connectFailed records any non-OK status. Both
												// are captured by the callbacks below.
												Boolean canConnect = false;
												Boolean connectFailed = false;

												// 拡張に必要な忍石の数を取得。
												// 1分の拡張には忍石1個が必要なため、
												// 拡張したい分数＋現在の忍石数の値で忍石の所持数を一括で更新する

												UInt32 getJewelCount = dapm.ed.getPlayerJewel + dataListExtending.extendCount;
												// Sets item type 2, which OnClickModItemSelectJewel
												// also uses for the jewel count, to the current
												// count plus extendCount. Example: 30 held and 4
												// steps sends 34.
												dapm.nm.ModItem(2, getJewelCount, delegate(CommonData res)
													{
														StatusCode statusCode = (StatusCode)res.status_code;
														switch (statusCode)
														{ case StatusCode.OK: break; default: connectFailed = true; break; }

														canConnect = true;
													});
												// Yields one frame, then polls until the jewel
												// callback has set canConnect.
												yield return null;

												while(false == canConnect){ yield return null; }
												// A failed jewel update ends the run here, before
												// any list request, with a dialog that returns to
												// the select page.
												if(true == connectFailed)
												{
													dapm.OpenConfirmDialog(String.Empty, "忍石の所持数更新に失敗しました",
														delegate()
														{
															dapm.sm.TransitTo(TransitMode.Debug_ListExtendSelect);
														}, true);
													yield break;
												}

												// 忍石を所持状態にした状態から、リストの拡張量を加算する

												while(0 < dataListExtending.extendCount)
												{
													// Checked before each send, so a failure reported by
													// the previous callback stops the loop with
													// extendCount still above zero.
													if(true == connectFailed)
													{
														break;
													}
													// canConnect acts as a gate: it is cleared before a
													// request and set again by its callback, so only one
													// request is in flight at a time. After each send
													// the coroutine waits one second, then polls every
													// frame; four steps with fast replies take about
													// four seconds.
													if(true == canConnect)
													{
														canConnect = false;

														dataListExtending.apiMethod(delegate(CommonData res)
															{
								    	                        // Only an OK reply lowers extendCount, which is the
								    	                        // loop's end condition.
								    	                        StatusCode statusCode = (StatusCode)res.status_code;
						        	    	                    switch (statusCode)
						    	        	                    { case StatusCode.OK: dataListExtending.extendCount--; break; default: connectFailed = true; break; }

																canConnect = true;
															});
														yield return new WaitForSeconds(1);
													}
													else
													{
														yield return null;
													}
												}

												// リストの拡張は完了しているため、
												// 拡張成功と失敗の際に出す確認メッセージを切り替えて、リストの拡張選択メニューへ戻る

												String endMessage = dataListExtending.listKindText + (connectFailed ? "の拡張に失敗しました" : "を拡張しました");
												// The message depends on connectFailed; either way,
												// OK on the dialog returns to the select page.
												dapm.OpenConfirmDialog(String.Empty, endMessage,
													delegate()
													{
														dapm.sm.TransitTo(TransitMode.Debug_ListExtendSelect);
													}, true);
												yield break;
											}
										}
#endregion

#region Method Event
		/// <summary>
		/// Calls base.Awake first, then registers this manager for SceneList.SceneDebugAPI through
		/// SetParam.
		/// </summary>
		public override void Awake()
		{
			base.Awake();
			SetParam(SceneList.SceneDebugAPI);
		}
		/// <summary>
		/// Waits until SceneManager.isInitializeCommon is true, then builds and registers every
		/// page, then fades. The page fields stay null until this runs, so handlers that use them
		/// depend on it having finished.
		/// </summary>
		IEnumerator Start()
		{
			while(SceneManager.isInitializeCommon == false){ yield return null; }

			// Each page receives this manager and its own root; pages are registered in the order
			// of these AddPage calls.
			pages.AddPage(apiTopPage			= new APITopPage(this, rootAPITopPage));
			pages.AddPage(friendAPIPage			= new FriendAPIPage(this, rootFriendAPIPage));
			pages.AddPage(playerAPIPage			= new PlayerAPIPage(this, rootPlayerAPIPage));
			pages.AddPage(charaAPIPage			= new CharaAPIPage(this, rootCharaAPIPage));
			pages.AddPage(missionAPIPage		= new MissionAPIPage(this, rootMissionAPIPage));
			pages.AddPage(pvpAPIPage			= new PvPAPIPage(this, rootPvPAPIPage));
			pages.AddPage(systemAPIPage			= new SystemAPIPage(this, rootSystemAPIPage));
			pages.AddPage(pageStaminaInputWindow = new PageStaminaInputWindow(this, rootPageStaminaInputWindow));
			pages.AddPage(pageModItemSelect	= new PageModItemSelect(this, rootPageModItemSelect));
			pages.AddPage(pageModItemInputWindow	= new PageModItemInputWindow(this, rootPageModItemInputWindow));
			pages.AddPage(pagePlayerRankInputWindow	= new PagePlayerRankInputWindow(this, rootPagePlayerRankInputWindow));
			pages.AddPage(pageAddExpInputWindow	= new PageAddExpInputWindow(this, rootPageAddExpInputWindow));
			pages.AddPage(pageTutorialInputWindow = new PageTutorialInputWindow(this, rootPageTutorialInputWindow));
			pages.AddPage(pageModLoginInputWindow = new PageModLoginInputWindow(this, rootPageModLoginInputWindow));
			pages.AddPage(pageModMissionSelect = new PageModMissionSelect(this, rootPageModMissionSelect));
			pages.AddPage(pageMissionSupport = new PageMissionSupport(this, rootPageMissionSupport));
			pages.AddPage(pagePvPEnergyInputWindow = new PagePvPEnergyInputWindow(this, rootPagePvPEnergyInputWindow));
			pages.AddPage(pageModPvPPointInputWindow = new PageModPvPPointInputWindow(this, rootPageModPvPPointInputWindow));
			pages.AddPage(pageModPvPWinLoseInputWindow = new PageModPvPWinLoseInputWindow(this, rootPageModPvPWinLoseInputWindow));
			pages.AddPage(pageAddChara			= new PageAddChara(this, rootPageAddChara));
			pages.AddPage(pageModChara			= new PageModChara(this, rootPageModChara));
			pages.AddPage(pageModBook			= new PageModBook(this, rootPageModBook));
			pages.AddPage(pageListExtending		= new PageListExtending(this, rootPageListExtending));
			pages.AddPage(pageExtendListSelect	= new PageExtendListSelect(this, rootPageExtendListSelect));

			// Inside the fade callback, the start page is chosen by CheckStartTransitMode from
			// Debug_APITop and ed.transitParam, and isReady is set only after that transition.
			cm.SceneFadeOut(delegate{ TransitPage(CheckStartTransitMode(TransitMode.Debug_APITop, ed.transitParam)); isReady = true; });
		}
		/// <summary>
		/// When common initialization has already finished, re-enabling the object repeats the fade
		/// and the start-page transition. Before initialization it does nothing, and Start does
		/// that work instead.
		/// </summary>
		void OnEnable()
		{
			if(SceneManager.isInitializeCommon == true) 
			{
				cm.SceneFadeOut(delegate { TransitPage(CheckStartTransitMode(TransitMode.Debug_APITop, ed.transitParam)); isReady = true; });
			}
		}

		protected override void Update()
		{
			base.Update();
		}
#endregion

#region Menu strip events

		/// <summary>
		/// Returns to the top debug menu from any page.
		/// </summary>
		public void OnClickBack()
		{
			sm.TransitTo(TransitMode.Debug_APITop);
		}

		/// <summary>
		/// Leaves this scene and loads the home scene at its Home_Home page.
		/// </summary>
		public void OnClickBackHome()
		{
			sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
		}
		/// <summary>
		/// The menu handlers below each switch to one API menu page through sm.TransitTo.
		/// </summary>
		public void OnClickFriendAPI()
		{
			sm.TransitTo(TransitMode.Debug_FriendAPI);
		}

		public void OnClickPlayerAPI()
		{
			sm.TransitTo(TransitMode.Debug_PlayerAPI);
		}

		public void OnClickCharaAPI()
		{
			sm.TransitTo(TransitMode.Debug_CharaAPI);
		}

		public void OnClickMissionAPI()
		{
			sm.TransitTo(TransitMode.Debug_MissionAPI);
		}

		public void OnClickPvPAPI()
		{
			sm.TransitTo(TransitMode.Debug_PvPAPI);
		}

		public void OnClickSystemAPI()
		{
			sm.TransitTo(TransitMode.Debug_SystemAPI);
		}

		#endregion

#region FriendAPI events
		/// <summary>
		/// Sends the request with no arguments. Both outcomes open a dialog that returns to the
		/// friend menu; isCloseNowPage is left at its default of false here.
		/// </summary>
		public void OnClickAddFriendRequest()
		{
			nm.AddFriendRequest(
								(CommonData res) =>
									{
    	                                StatusCode statusCode = (StatusCode)res.status_code;
        		                        switch (statusCode)
            		                    {
                		                    case StatusCode.OK:
                    		                    OpenConfirmDialog(string.Empty, "承認待ちダミーフレンドを追加しました", delegate() { sm.TransitTo(TransitMode.Debug_FriendAPI); });
                        		            break;
													  							                    
										    default:
												    OpenConfirmDialog(string.Empty, "承認待ちダミーフレンド追加に失敗しました", delegate() { sm.TransitTo(TransitMode.Debug_FriendAPI); });
                                            break;
		                                }
									});
		}
#endregion

#region PlayerAPI events

		/// <summary>
		/// Enters item-count mode: presentType 0 makes OnClickModItemInputOK call ModItem, and only
		/// the max button is shown. OnClickAddBox sets the opposite state on the same page.
		/// </summary>
		public void OnClickModItem()
		{
			presentType = 0;													// アイテム所持数を変更する状態に設定
			pageModItemSelect.pageModItemSelect.character.SetActive(false);
			pageModItemSelect.pageModItemSelect.max.SetActive(true);		// 「最大値を設定」を表示状態に設定
			sm.TransitTo(TransitMode.Debug_ModItemSelect);
		}

		/// <summary>
		/// The select handlers share one pattern: set itemType, fill the number input with the
		/// current amount, open the window, transit. The types are 2 to 7 as the inline comments
		/// label them, plus 1 for characters.
		/// </summary>
		public void OnClickModItemSelectJewel()
		{
			itemType = 2;														// アイテムタイプを忍石に設定
			pageModItemInputWindow.pageModItemInputWindow.itemNumInput.value = ed.getPlayerJewel.ToString();
			pageModItemInputWindow.Open();
			// Open already switches the page with TransitPage, and sm.TransitTo is then called for
			// the same mode; the other select handlers keep the same order.
			sm.TransitTo(TransitMode.Debug_ModItemInput);
		}

		public void OnClickModItemSelectGem()
		{
			itemType = 3;														// アイテムタイプを玉鋼に設定
			pageModItemInputWindow.pageModItemInputWindow.itemNumInput.value = ed.userInfo.playerData.u_status.jewel_normal.ToString();
			pageModItemInputWindow.Open();
			sm.TransitTo(TransitMode.Debug_ModItemInput);
		}

		public void OnClickModItemSelectRareGem()
		{
			itemType = 4;														// アイテムタイプをレア玉鋼に設定
			pageModItemInputWindow.pageModItemInputWindow.itemNumInput.value = ed.userInfo.playerData.u_status.jewel_rare.ToString();
			pageModItemInputWindow.Open();
			sm.TransitTo(TransitMode.Debug_ModItemInput);
		}

		public void OnClickModItemSelectSpecialGem()
		{
			itemType = 5;														// アイテムタイプを先祖玉鋼に設定
			pageModItemInputWindow.pageModItemInputWindow.itemNumInput.value = ed.userInfo.playerData.u_status.jewel_special.ToString();
			pageModItemInputWindow.Open();
			sm.TransitTo(TransitMode.Debug_ModItemInput);
		}

		public void OnClickModItemSelectCoin()
		{
			itemType = 6;														// アイテムタイプを両に設定
			pageModItemInputWindow.pageModItemInputWindow.itemNumInput.value = ed.getPlayerCoin.ToString();
			pageModItemInputWindow.Open();
			sm.TransitTo(TransitMode.Debug_ModItemInput);
		}

		public void OnClickModItemSelectFriendPoint()
		{
			itemType = 7;														// フレンドポイント設定
			pageModItemInputWindow.pageModItemInputWindow.itemNumInput.value = ed.getFriendPoint.ToString();
			pageModItemInputWindow.Open();
			sm.TransitTo(TransitMode.Debug_ModItemInput);
		}

		/// <summary>
		/// Sets itemType 1 and goes to the add-character editor instead of the number window.
		/// OnClickAddCharaStart builds the entry itself and, with presentType 1, sends it through
		/// ExecAddBox.
		/// </summary>
		public void OnClickModItemSelectCharacter()
		{
			itemType = 1;														// キャラクター設定
			sm.TransitTo(TransitMode.Debug_AddChara);
		}

		/// <summary>
		/// Asks for confirmation: yes starts ModItemMax, no returns to the select page. The listed
		/// values repeat the table in ModItemMax, so a change to one needs the same change in the
		/// other.
		/// </summary>
		public void OnClickModItemSelectMax()
		{
			OpenCommonDialog(	string.Empty,
								"アイテム数を以下の数値に設定します\n\n" +
								"・忍石：9999\n" +
								"・両：99999999\n" +
								"・フレンドポイント：999\n\n" +
								"よろしいですか？",
								delegate { StartCoroutine(ModItemMax()); },
								delegate { sm.TransitTo(TransitMode.Debug_ModItemSelect); },
								true);
		}
		/// <summary>
		/// Sets several item counts one after another, one ModItem request per table row, then
		/// opens a dialog that returns to the select page.
		/// </summary>
		IEnumerator ModItemMax()
		{
			// Each row is an item type followed by the count to set; the types match the ones used
			// by the select handlers.
			UInt32[][]	modItemData = new UInt32[][]
										 {
											 new UInt32[]{ 2,		9999	},								//	忍石
											 new UInt32[]{ 6,		99999999},								//	両
											 new UInt32[]{ 7,		999		}								//	フレンドポイント
										 };

			Int32 count = 0;
			Boolean doConnect = true;
			// doConnect is the send gate: cleared before a request, set again in its callback
			// together with ++count. So only one request is in flight, and the loop ends once
			// every row's callback has run.
			while(count < modItemData.Length)
			{
				if(doConnect)
				{
					doConnect = false;

					nm.ModItem(	modItemData[count][0],
								modItemData[count][1],
								delegate(CommonData res)
									{
		                                StatusCode statusCode = (StatusCode)res.status_code;
				                        switch (statusCode)
				                        {
				                            case StatusCode.OK: break;
				                            default:
                                                // A non-OK row opens a failure dialog whose OK does
                                                // nothing further. doConnect and count still advance
                                                // below, so the remaining rows are still sent.
                                                OpenConfirmDialog(string.Empty, "アイテム数の更新に失敗しました", delegate () { return; }, true);
				                                break;
				                        }
										doConnect = true;
										++count;
									});

					// After each send the coroutine waits one second before polling again, so
					// three rows take at least about three seconds.
					yield return new WaitForSeconds(1);
				}
				else
				{
					yield return null;
				}
			}

			// Reached after the callback for the last row has run; OK returns to the item-select
			// page.
			OpenConfirmDialog(string.Empty, "アイテム数を更新しました", delegate() { sm.TransitTo(TransitMode.Debug_ModItemSelect); }, true);
			yield break;
		}

		/// <summary>
		/// Finishes the item number window according to presentType: 0 sets the amount of itemType
		/// directly, and 1 sends the same amount as a present.
		/// </summary>
		public void OnClickModItemInputOK()
		{
			switch(presentType)
			{
				// ModItem sets the amount of itemType to the typed number; both outcomes return to
				// the select page.
				case 0:					// アイテム所持数変更
		        nm.ModItem(	itemType,
				    		pageModItemInputWindow.InputedNumber,
			    			delegate(CommonData res)
							                 {
				                                StatusCode statusCode = (StatusCode)res.status_code;
				                                switch (statusCode)
				                                {
				                                    case StatusCode.OK:
				                                        OpenConfirmDialog(string.Empty, "アイテムの所持数を更新しました", delegate() { sm.TransitTo(TransitMode.Debug_ModItemSelect); }, true);
                                                    break;
				
												    default:
														OpenConfirmDialog(string.Empty, "アイテムの所持数更新に失敗しました", delegate() { sm.TransitTo(TransitMode.Debug_ModItemSelect); }, true);
                                                    break;
				                                }
										    });
				break;
			// Builds a one-entry present list from itemType and the typed number, with fixed
			// values for the character fields. seq 1 is also the dictionary key. ExecAddBox
			// returns to the system menu afterwards.
			case 1:					// プレゼント送信

				// ダミーの箱データを生成
				Dictionary<String, EventInfoData> list = new Dictionary<String, EventInfoData>();
				EventInfoData data = new EventInfoData(); 
				data.seq					= 1;
				data.type					= itemType;
				data.num					= pageModItemInputWindow.InputedNumber;
				data.chara_id				= 1;
				data.chara_level			= 1;
				data.skill_level			= 1;
				data.ability_count			= 0;
				data.luck					= 1;
				data.plus_s					= 0;
				data.plus_a					= 0;
				data.plus_d					= 0;
				list.Add(data.seq.ToString(), data);

				ExecAddBox(list, TransitMode.Debug_SystemAPI);
				break;
			}
		}

		/// <summary>
		/// Fills the stamina input with the current stamina, then opens the window.
		/// </summary>
		public void OnClickModStamina()
		{
			pageStaminaInputWindow.pageStaminaInputWindow.staminaInput.value = ed.getStamina.ToString();
			pageStaminaInputWindow.Open();
			sm.TransitTo(TransitMode.Debug_StaminaInput);
		}

		/// <summary>
		/// InputedStamina is evaluated while the arguments are built, so invalid text throws before
		/// any request goes out.
		/// </summary>
		public void OnClickStaminaInputOK()
		{
		    nm.ModStamina(pageStaminaInputWindow.InputedStamina,
				delegate(CommonData res)
									{
		                                StatusCode statusCode = (StatusCode)res.status_code;
				                        switch (statusCode)
				                        {
				                            case StatusCode.OK:
                                                OpenConfirmDialog(string.Empty, "スタミナを更新しました", delegate() { sm.TransitTo(TransitMode.Debug_PlayerAPI); }, true);
				                                break;
				
										    default:
                                                OpenConfirmDialog(string.Empty, "スタミナ更新に失敗しました", delegate() { sm.TransitTo(TransitMode.Debug_PlayerAPI); }, true);
                                                break;
				                        }
										});
		}
		/// <summary>
		/// Fills the rank input with the current rank, then opens the window.
		/// </summary>
		public void OnClickModPlayerRank()
		{
			pagePlayerRankInputWindow.pagePlayerRankInputWindow.playerRankInput.value = ed.getPlayerRank.ToString();
			pagePlayerRankInputWindow.Open();
			sm.TransitTo(TransitMode.Debug_PlayerRankInput);
		}
		/// <summary>
		/// The rank sent is already capped by InputedPlayerRank; both outcomes return to the player
		/// menu.
		/// </summary>
		public void OnClickModPlayerRankInputOk()
		{
		    nm.ModPlayerRank(pagePlayerRankInputWindow.InputedPlayerRank,
								delegate(CommonData res)
									{
		                                StatusCode statusCode = (StatusCode)res.status_code;
				                        switch (statusCode)
				                        {
				                            case StatusCode.OK:
                                                OpenConfirmDialog(string.Empty, "忍ランクを更新しました", delegate() { sm.TransitTo(TransitMode.Debug_PlayerAPI); }, true);
				                                break;
				
										    default:
                                                OpenConfirmDialog(string.Empty, "忍ランク更新に失敗しました", delegate() { sm.TransitTo(TransitMode.Debug_PlayerAPI); }, true);
				                                break;
				                        }
									});
  		}

		/// <summary>
		/// Opens the experience window without filling in a value.
		/// </summary>
		public void OnClickAddPlayerExp()
		{
			pageAddExpInputWindow.Open();
			sm.TransitTo(TransitMode.Debug_AddExpInput);
		}

		/// <summary>
		/// Adds the parsed amount; both outcomes return to the player menu.
		/// </summary>
		public void OnClickAddPlayerExpInputOk()
		{
		    nm.AddPlayerExp(pageAddExpInputWindow.InputedAddExp,
								delegate(CommonData res)
									{
		                                StatusCode statusCode = (StatusCode)res.status_code;
				                        switch (statusCode)
				                        {
				                            case StatusCode.OK:
                                                OpenConfirmDialog(string.Empty, "プレイヤー経験値を加算しました", delegate() { sm.TransitTo(TransitMode.Debug_PlayerAPI); }, true);
				                                break;
				
										    default:
                                                OpenConfirmDialog(string.Empty, "プレイヤー経験値加算に失敗しました", delegate() { sm.TransitTo(TransitMode.Debug_PlayerAPI); }, true);
				                                break;
				                        }
									});
  		}

		/// <summary>
		/// Opens the menu for choosing which list to extend.
		/// </summary>
		public void OnClickExtendList()
		{
			sm.TransitTo(TransitMode.Debug_ListExtendSelect);
		}
		/// <summary>
		/// Passes the character list's add limit and the ShopCharaList method as the repeated
		/// request; PageListExtending.Open does the rest.
		/// </summary>
		public void OnClickExtendCharaList()
		{
			pageListExtending.Open("キャラクターリスト", ed.getCharaListAddLimit, nm.ShopCharaList);
		}

		/// <summary>
		/// Same as the character list, with the friend list limit and ShopFriendList.
		/// </summary>
		public void OnClickExtendFriendList()
		{
			pageListExtending.Open("フレンドリスト", ed.getFriendListAddLimit, nm.ShopFriendList);
		}

		/// <summary>
		/// Two dialogs: after yes, a second dialog opens, and the birth date is reset on
		/// ed.userInfo only when its OK is pressed. No server request is made here.
		/// </summary>
		public void OnClickPlayerBitthDayReset()
		{
			OpenCommonDialog(	String.Empty,
								"生年月日をリセットします\nよろしいですか？",
								delegate()
								{
									OpenConfirmDialog(String.Empty, "生年月日をリセットしました",
													delegate()
													{
														ed.userInfo.ResetBirthDay();
														sm.TransitTo(TransitMode.Debug_PlayerAPI);
													});
								},
								delegate(){ sm.TransitTo(TransitMode.Debug_PlayerAPI); },
								true);
		}
#endregion

#region CharaAPI events
		/// <summary>
		/// Enters direct-add mode: presentType 0 makes OnClickAddCharaStart call AddChara instead
		/// of sending a present.
		/// </summary>
		public void OnClickAddChara()
		{
			presentType = 0;													// キャラクターを配布する状態に設定
			sm.TransitTo(TransitMode.Debug_AddChara);
		}

		/// <summary>
		/// Builds one entry from the editor's cached strings, which Update keeps equal to the last
		/// processed input text, then sends it according to presentType.
		/// </summary>
		public void OnClickAddCharaStart()
		{
			Dictionary<String, EventInfoData> itemData = new Dictionary<String, EventInfoData>();
			EventInfoData data = new EventInfoData();
			data.seq					= 1;
			data.type					= 1;
			// TryParse sets its out value to 0 when parsing fails, so any unparsable field is sent
			// as 0. The empty blocks leave that value unchanged.
			if(!UInt32.TryParse(dataPageAddCharaParam.chara, out data.chara_id))
			{ 
			}
			if(!UInt32.TryParse(dataPageAddCharaParam.level, out data.chara_level))
			{ 
				// 未入力なら最小値を設定
			}
			if(!UInt32.TryParse(dataPageAddCharaParam.ability, out data.ability_count))
			{ 
				// 未入力なら最小値を設定
			}
			if(!UInt32.TryParse(dataPageAddCharaParam.luck, out data.luck))
			{ 
				// 未入力なら最小値を設定
			}
			if(!UInt32.TryParse(dataPageAddCharaParam.plus_s, out data.plus_s))
			{ 
				// 未入力なら最小値を設定
			}
			if(!UInt32.TryParse(dataPageAddCharaParam.plus_a, out data.plus_a))
			{ 
				// 未入力なら最小値を設定
			}
			if(!UInt32.TryParse(dataPageAddCharaParam.plus_d, out data.plus_d))
			{ 
				// 未入力なら最小値を設定
			}
			if(!UInt32.TryParse(dataPageAddCharaParam.count, out data.num))
			{ 
			}
			// skill_level is never read from an input here; it is raised to 1 whenever it is below
			// 1.
			if(data.skill_level < 1)
			{ 
				// 0の場合は1にする
				data.skill_level = 1;
			}
			// Luck of 0 becomes 1, so the luck sent is at least 1 even though the editor accepts
			// 0.
			if(data.luck < 1)
			{ 
				// 0の場合は1にする
				data.luck = 1;
			}
			itemData.Add(data.seq.ToString(), data);

			// 0 adds the character directly and returns to the editor; 1 puts it in the present
			// box through ExecAddBox.
			switch(presentType)
			{
				case 0:					// キャラクター配布
            nm.AddChara(itemData,
			        	delegate(CommonData res)
							{
		                        StatusCode statusCode = (StatusCode)res.status_code;
				                switch (statusCode)
				                {
				                    case StatusCode.OK:
                                        OpenConfirmDialog(string.Empty, "キャラクターを追加しました", delegate() { sm.TransitTo(TransitMode.Debug_AddChara); });
				                        break;
				
								    default:
                                        OpenConfirmDialog(string.Empty, "キャラクター追加に失敗しました", delegate() { sm.TransitTo(TransitMode.Debug_AddChara); });
				                        break;
				                }
				
                            });
				break;
			case 1:					// プレゼント送信
				ExecAddBox(itemData, TransitMode.Debug_AddChara);
				break;
			}
		}
		/// <summary>
		/// Sends the list to AddBox. The dialog on either outcome returns to backTo, which the
		/// lambdas capture from the argument.
		/// </summary>
		void ExecAddBox(Dictionary<String, EventInfoData> list, TransitMode backTo)
		{
    		nm.AddBox(	list,
    			    	delegate(CommonData res)
							{
		                        StatusCode statusCode = (StatusCode)res.status_code;
				                switch (statusCode)
				                {
				                    case StatusCode.OK:
                                        OpenConfirmDialog(string.Empty, "プレゼントボックスに追加しました", delegate() { sm.TransitTo(backTo); }, true);
				                        break;
				
								    default:
                                        OpenConfirmDialog(string.Empty, "プレゼントボックス追加に失敗しました", delegate() { sm.TransitTo(backTo); }, true);
				                        break;
				                }
				
			                });
		}
		/// <summary>
		/// Confirms, then adds every enabled album unit at minimum values through
		/// ExecuteAddCharaAll(false).
		/// </summary>
		public void OnClickAddCharaAll()
		{
			OpenCommonDialog(	String.Empty,
								"全キャラ一括で追加します\nよろしいですか？",
								delegate() {ExecuteAddCharaAll(false);},
								delegate(){ sm.TransitTo(TransitMode.Debug_CharaAPI); },
								true);
		}
		/// <summary>
		/// Confirms, then adds every enabled album unit at its maximum values through
		/// ExecuteAddCharaAll(true).
		/// </summary>
		public void OnClickAddCharaAllOnMaxValue()
		{
			OpenCommonDialog(	String.Empty,
								"全キャラ最大値で一括追加します\nよろしいですか？",
								delegate() {ExecuteAddCharaAll(true);},
								delegate(){ sm.TransitTo(TransitMode.Debug_CharaAPI); },
								true);
		}

		/// <summary>
		/// Builds one entry per enabled album unit, numbered from 1 and keyed by that number, and
		/// sends them all in a single AddChara request. isMax chooses between minimum and maximum
		/// values.
		/// </summary>
		void ExecuteAddCharaAll(Boolean isMax = false)
		{
			// ダミーのアイテムデータを生成（0番目ににキー(STRING)、1番目にEventInfoData.dataを格納）
			Dictionary<String, EventInfoData> itemData = new Dictionary<String, EventInfoData>();
			EventInfoData data = new EventInfoData();

			UInt32 seqCount = 1;
			foreach(Unit val in ed.albumUnits.Values)
			{
				if(val.enabled)
				{
					// Units after the 255th enabled one are skipped, so at most 255 entries are
					// sent. With 300 enabled units, seq 1 to 255 are sent and the last 45 are left
					// out.
					if(255 < seqCount)
					{
						continue;
					}

					data = new EventInfoData();

					data.seq					= seqCount;
					data.num					= 1;
					data.type					= 1;
					data.chara_id				= val.id;
					data.skill_level			= 1;
					if(!isMax)
					{
						data.chara_level		= 1;
						data.ability_count		= 0;
						data.luck				= 1;
						data.plus_s				= 0;
						data.plus_a				= 0;
						data.plus_d				= 0;
					}
					else
					{
						// The maximum values come from the same sources the editors' Max buttons
						// use: maxLevel, abilityCount and the GameConfig rare tables.
						data.chara_level		= val.maxLevel;
						data.ability_count		= val.abilityCount;
						data.luck				= GameConfig.rareLuckValues[val.rare];
						data.plus_s				= GameConfig.rarePlusSValues[val.rare];
						data.plus_a				= GameConfig.rarePlusAValues[val.rare];
						data.plus_d				= GameConfig.rarePlusDValues[val.rare];
					}
					itemData.Add(seqCount.ToString(), data);

					++seqCount;
				}
			}

			nm.AddChara(itemData,
								delegate(CommonData res)
									{
		                                StatusCode statusCode = (StatusCode)res.status_code;
				                        switch (statusCode)
				                        {
				                            case StatusCode.OK:
                                                OpenConfirmDialog(string.Empty, "キャラクターを一括で追加しました", delegate() { sm.TransitTo(TransitMode.Debug_CharaAPI); });
				                                break;
				
										    default:
                                                OpenConfirmDialog(string.Empty, "キャラクター一括追加に失敗しました", delegate() { sm.TransitTo(TransitMode.Debug_CharaAPI); });
				                                break;
				                        }
				
                                    });
		}

		/// <summary>
		/// Opens the character-modify editor, whose Update reloads the character list on entry.
		/// </summary>
		public void OnClickModChara()
		{
			sm.TransitTo(TransitMode.Debug_ModChara);
		}

		/// <summary>
		/// Parses the cached strings straight into the selected userUnit's fields, then sends a
		/// one-entry list. A failed parse writes 0 into that field. userUnit must have been set by
		/// setChara, so the editor must have at least one character selected.
		/// </summary>
		public void OnClickModCharaStart()
		{
			if(!UInt32.TryParse(dataPageModCharaParam.level, out dataPageModCharaParam.userUnit.chara_level))
			{ 
				// 未入力なら最小値を設定
			}
			if(!UInt32.TryParse(dataPageModCharaParam.ability, out dataPageModCharaParam.userUnit.ability_count))
			{ 
				// 未入力なら最小値を設定
			}
			if(!UInt32.TryParse(dataPageModCharaParam.luck, out dataPageModCharaParam.userUnit.luck))
			{ 
				// 未入力なら最小値を設定
			}
			if(!UInt32.TryParse(dataPageModCharaParam.plus_s, out dataPageModCharaParam.userUnit.plus_s))
			{ 
				// 未入力なら最小値を設定
			}
			if(!UInt32.TryParse(dataPageModCharaParam.plus_a, out dataPageModCharaParam.userUnit.plus_a))
			{ 
				// 未入力なら最小値を設定
			}
			if(!UInt32.TryParse(dataPageModCharaParam.plus_d, out dataPageModCharaParam.userUnit.plus_d))
			{ 
				// 未入力なら最小値を設定
			}

			Dictionary<String, CharaData> list = new Dictionary<String, CharaData>();
			// The list is keyed by the character's chara_no and holds the edited CharaData.
			list.Add(dataPageModCharaParam.userUnit.chara_no.ToString(), dataPageModCharaParam.userUnit);

            nm.ModChara(list,
			        	delegate(CommonData res)
							{
		                        StatusCode statusCode = (StatusCode)res.status_code;
				                switch (statusCode)
				                {
				                    case StatusCode.OK:
				                       	OpenConfirmDialog(String.Empty, "キャラクターを更新しました", delegate() { sm.TransitTo(TransitMode.Debug_ModChara); });
				                        break;
				
								    default:
                                        OpenConfirmDialog(String.Empty, "キャラクター更新に失敗しました", delegate() { sm.TransitTo(TransitMode.Debug_ModChara); });
				                        break;
				                }
				
							});
		}

		/// <summary>
		/// Clears any pending album changes before entering, so bookList holds only toggles made
		/// during this visit.
		/// </summary>
		public void OnClickModCharaBook()
		{
			bookList.Clear();
			sm.TransitTo(TransitMode.Debug_ModBook);
		}

		/// <summary>
		/// Sends nothing when no unit was switched on. Otherwise bookList holds one entry per unit
		/// switched on, each with flag 1.
		/// </summary>
		public void OnClickModBookOk()
		{
			if(null == bookList)
			{
				return;
			}
			if(0 == bookList.Count)
			{
				return;
			}
			nm.ModCharaBook(bookList,
				delegate(CommonData res)
					{
						StatusCode statusCode = (StatusCode)res.status_code;
						switch (statusCode)
						{
							case StatusCode.OK:
                                OpenConfirmDialog(string.Empty, "キャラクター図鑑を更新しました", delegate() { sm.TransitTo(TransitMode.Debug_CharaAPI); });
                                break;

                            default:
                                OpenConfirmDialog(string.Empty, "キャラクター図鑑更新に失敗しました", delegate() { sm.TransitTo(TransitMode.Debug_CharaAPI); });
                                break;
						}
				
					});
				
		}

#endregion

#region MissionAPI events

		/// <summary>
		/// Opens the page whose buttons call SetModMission.
		/// </summary>
		public void OnClickModMission()
		{
			sm.TransitTo(TransitMode.Debug_ModMissionSelect);
		}

		/// <summary>
		/// Each of these four handlers calls SetModMission with a difficulty and a flag, as
		/// labelled in the call.
		/// </summary>
		public void OnClickOpenNormalMission()
		{
			SetModMission(/*difficulty*/0, /*setFlag*/1);
		}
		public void OnClickOpenHardMission()
		{
			SetModMission(/*difficulty*/1, /*setFlag*/1);
		}
		public void OnClickCloseNormalMission()
		{
			SetModMission(/*difficulty*/0, /*setFlag*/0);
		}
		public void OnClickCloseHardMission()
		{
			SetModMission(/*difficulty*/1, /*setFlag*/0);
		}

		/// <summary>
		/// Marks every mission of the given difficulty with setFlag in the local player data
		/// through ed.UpdatePlayerMissionData. It then sends the whole of
		/// ed.getPlayerMissionClearData in one request.
		/// </summary>
		public void SetModMission(Int32 difficulty, Byte setFlag)
		{
			String s = "ModMission : " + (0 == difficulty ? "Normal " : "Hard ") + (0 == setFlag ? "close " : "open");
			foreach(UInt32 missionId in ed.missionInfoList.Keys)
			{
				if(ed.missionInfoList[missionId].difficulty == difficulty)
				{
					s += "[" + missionId + "] ";
					// The local data is updated before the request is sent and is kept whatever
					// status the server returns.
					ed.UpdatePlayerMissionData(missionId, setFlag);
				}
			}

			nm.ModMission(ed.getPlayerMissionClearData,
				delegate(CommonData res)
					{
						StatusCode statusCode = (StatusCode)res.status_code;
						switch (statusCode)
						{
							case StatusCode.OK:
                                OpenConfirmDialog(string.Empty, "ミッションの進捗を更新しました", delegate() { sm.TransitTo(TransitMode.Debug_ModMissionSelect); });
								break;

							default:
                                OpenConfirmDialog(string.Empty, "ミッションの進捗更新に失敗しました", delegate() { sm.TransitTo(TransitMode.Debug_ModMissionSelect); });
								break;
						}

					});
		}
		/// <summary>
		/// Opens the page whose buttons call SetAddSupportPassive.
		/// </summary>
		public void OnClickAddSupportPassive()
		{
			sm.TransitTo(TransitMode.Debug_MissionSupport);
		}
		/// <summary>
		/// Each button sends a fixed point amount, 5 or 10.
		/// </summary>
		public void OnClickAddSupportPlus5()
		{
			SetAddSupportPassive(5);
		}
		public void OnClickAddSupportPlus10()
		{
			SetAddSupportPassive(10);
		}

		/// <summary>
		/// Wraps the point amount in a one-element array for AddSupportPassive; both outcomes
		/// return to the support page.
		/// </summary>
		public void SetAddSupportPassive(UInt32 point)
		{
			UInt32[] reward = new UInt32[]{point};

			nm.AddSupportPassive(reward,
				delegate(CommonData res)
					{
						StatusCode statusCode = (StatusCode)res.status_code;
						switch (statusCode)
						{
							case StatusCode.OK:
								OpenConfirmDialog(string.Empty, "助っ人情報を付与しました\n" + "再起動することで付与されたポイントが\n" + "確認できます", delegate() { sm.TransitTo(TransitMode.Debug_MissionSupport); });
								break;

							default:
								OpenConfirmDialog(string.Empty, "助っ人情報更新に失敗しました", delegate() { sm.TransitTo(TransitMode.Debug_MissionSupport); });
								break;
						}

					});
		}

#endregion

#region PvPAPI events

		/// <summary>
		/// Fills the energy input from ed.getPvPStamina, then opens the window.
		/// </summary>
		public void OnClickModPvPEnergy()
		{
			pagePvPEnergyInputWindow.pagePvPEnergyInputWindow.pvpEnergyInput.value = ed.getPvPStamina.ToString();
			pagePvPEnergyInputWindow.Open();
			sm.TransitTo(TransitMode.Debug_PvPEnergyInput);
		}

		/// <summary>
		/// Sends the request, then transits to the PvP menu at once without waiting for the reply.
		/// The callback's dialog later returns to the same menu.
		/// </summary>
		public void OnClickPvPEnergyInputOk()
		{
			nm.ModPvPEnergy(pagePvPEnergyInputWindow.InputedPvPEnergy,
				delegate(CommonData res)
				{
					StatusCode statusCode = (StatusCode)res.status_code;
					switch(statusCode)
					{
						case StatusCode.OK:
                            OpenConfirmDialog(string.Empty, "無限城行動力を更新しました", delegate() { sm.TransitTo(TransitMode.Debug_PvPAPI); }, true);
							break;

						default:
                            OpenConfirmDialog(string.Empty, "無限城行動力更新に失敗しました", delegate() { sm.TransitTo(TransitMode.Debug_PvPAPI); }, true);
							break;
					}
				});

			sm.TransitTo(TransitMode.Debug_PvPAPI);
		}

		/// <summary>
		/// Opens the point window only while ed.getOpenPvPId is not 0, and fills it with the
		/// player's current point.
		/// </summary>
		public void OnClickModPvPPoint()
		{
			if(isPvPOpen())
			{
				pageModPvPPointInputWindow.pageModPvPPointInputWindow.pointInput.value = ed.getPlayerPvPPoint.ToString();
				pageModPvPPointInputWindow.Open();
				sm.TransitTo(TransitMode.Debug_ModPvPPointInput);
			}
		}

		/// <summary>
		/// The PvP id is read from ed.getOpenPvPId when OK is pressed; the id input of the window
		/// is not used.
		/// </summary>
		public void OnClickPvPPointInputOk()
		{
			nm.ModPvPPoint(	ed.getOpenPvPId,
							pageModPvPPointInputWindow.InputedPoint,
							delegate(CommonData res)
							{
								StatusCode statusCode = (StatusCode)res.status_code;
								switch(statusCode)
								{
		                            case StatusCode.OK:      
                                        OpenConfirmDialog(string.Empty, "無限城ポイントを更新しました", delegate () { sm.TransitTo(TransitMode.Debug_PvPAPI); }, true);
                                        break;

		                            default:
                                        OpenConfirmDialog(string.Empty, "無限城ポイント更新に失敗しました", delegate () { sm.TransitTo(TransitMode.Debug_PvPAPI); }, true);
                                        break;
								}
							});
		}

		/// <summary>
		/// Opens the win/lose window only while a PvP id is open, and fills both inputs with the
		/// current counts.
		/// </summary>
		public void OnClickModPvPWinLose()
		{
			if(isPvPOpen())
			{
				pageModPvPWinLoseInputWindow.pageModPvPWinLoseInputWindow.winInput.value = ed.getPvPWinCount.ToString();
				pageModPvPWinLoseInputWindow.pageModPvPWinLoseInputWindow.loseInput.value = ed.getPvPLoseCount.ToString();
				pageModPvPWinLoseInputWindow.Open();
				sm.TransitTo(TransitMode.Debug_ModPvPWinLoseInput);
			}
		}

		/// <summary>
		/// As with energy, the manager transits to the PvP menu right after sending, and the
		/// callback's dialog returns there again.
		/// </summary>
		public void OnClickPvPWinLoseInputOk()
		{
			nm.ModPvPWinLose(ed.getOpenPvPId, pageModPvPWinLoseInputWindow.InputedWin, pageModPvPWinLoseInputWindow.InputedLose,
				delegate(CommonData res)
				{
					StatusCode statusCode = (StatusCode)res.status_code;
					switch(statusCode)
					{
						case StatusCode.OK:
                            OpenConfirmDialog(string.Empty, "無限城勝敗数を更新しました", delegate() { sm.TransitTo(TransitMode.Debug_PvPAPI); }, true);
							break;

						default:
                            OpenConfirmDialog(string.Empty, "無限城勝敗数の更新に失敗しました", delegate() { sm.TransitTo(TransitMode.Debug_PvPAPI); }, true);
							break;
					}
				});

			sm.TransitTo(TransitMode.Debug_PvPAPI);
		}

		/// <summary>
		/// Treats an open PvP id of 0 as none: it shows a dialog with "system_550" as the body text
		/// and returns false, so the caller does not open its window.
		/// </summary>
		Boolean isPvPOpen()
		{
			if(0 == ed.getOpenPvPId)
			{
                OpenConfirmDialog(string.Empty, "system_550", delegate() { sm.TransitTo(TransitMode.Debug_PvPAPI); });
				return false;
			}
			return true;
		}

		/// <summary>
		/// Confirms, then deletes the account. On OK it clears local data and restarts at the boot
		/// scene; on failure it returns to the system menu.
		/// </summary>
		public void OnClickDelplayer()
		{
			OpenCommonDialog(	String.Empty,
								"プレイヤーアカウントを削除します\n今までのプレイデータは失われます\nよろしいですか？",
								delegate()
								{
									nm.DelPlayer(
													delegate(CommonData res)
														{
															StatusCode statusCode = (StatusCode)res.status_code;
															switch(statusCode)
															{
																case StatusCode.OK:
						                                            // The local account data is cleared only after an OK
						                                            // reply, and before the dialog, so the boot scene is
						                                            // loaded with the data already reset.
						                                            ed.userInfo.ResetAccountData();
						                                            ed.userInfo.Reset();

																	OpenConfirmDialog(String.Empty, "アカウントを削除しました\n再起動します",
																		delegate () { 
									                                        sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top); 
									                                    });
																	break;

																default:
									                                OpenConfirmDialog(String.Empty, "アカウント削除に失敗しました", 
																		delegate() { 
									                                    sm.TransitTo(TransitMode.Debug_SystemAPI); 
									                                    });
																	break;
															}
														});
								},
								delegate(){ sm.TransitTo(TransitMode.Debug_SystemAPI); },
								true);
		}
#endregion

#region SystemAPI events

		/// <summary>
		/// Enters present mode: presentType 1 routes the item window and the character editor to
		/// the present box, and only the character button is shown.
		/// </summary>
		public void OnClickAddBox()
		{
			presentType = 1;													// プレゼントを配布する状態に設定
			pageModItemSelect.pageModItemSelect.character.SetActive(true);
			pageModItemSelect.pageModItemSelect.max.SetActive(false);		// 「最大値を設定」を非表示状態に設定
			sm.TransitTo(TransitMode.Debug_ModItemSelect);
		}

		/// <summary>
		/// Here TransitTo runs before Open, the reverse of the other input windows.
		/// </summary>
		public void OnClickModTutorial()
		{
			sm.TransitTo(TransitMode.Debug_TutorialInput);
			pageTutorialInputWindow.Open();
		}


		/// <summary>
		/// Deletes the player with no confirmation dialog. On OK it clears local account data and
		/// goes to ChangeTutorialSuccess, which loads the boot scene.
		/// </summary>
		public void OnClickTutoriaStart()
		{
		    nm.DelPlayer(
			                delegate(CommonData resDel)
								{
      			                    StatusCode statusCode = (StatusCode)resDel.status_code;
					                switch (statusCode)
					                {
					                    case StatusCode.OK:
			                                ed.userInfo.ResetAccountData();
                                            ed.userInfo.Reset();
                                            
					                        ChangeTutorialSuccess();
					                        break;
 					                    default:
					                        ChangeTutorialFailed();
					                        break;
					                }

								});
		}
		/// <summary>
		/// Sends Tutorial(6); only after an OK reply does it set item type 2 to 5. Success is
		/// reported only when both replies are OK, and either failure goes to ChangeTutorialFailed.
		/// </summary>
		public void OnClickTutoriaGasha()
		{
			nm.Tutorial(	6,
							delegate(CommonData resTutorial)
								{
									StatusCode statusCode = (StatusCode)resTutorial.status_code;
									switch(statusCode)
									{
										case StatusCode.OK:
											nm.ModItem(2, 5,delegate (CommonData resJewel)
											                                       {
											                                           StatusCode statusCode2 = (StatusCode)resJewel.status_code;
											                                           switch (statusCode2)
											                                           {
											                                               case StatusCode.OK:
											                                                   ChangeTutorialSuccess();
											                                                   break;
											                                               default:
											                                                   ChangeTutorialFailed();
											                                                   break;
											                                           }

											                                       });
											break;
										default:
											ChangeTutorialFailed();
											break;
									}
								});
		}
		/// <summary>
		/// Sends Tutorial(3) and reports the outcome through the shared success and failure
		/// handlers.
		/// </summary>
		public void OnClickTutoriaPresent()
		{
			nm.Tutorial(	3,
							delegate(CommonData resTutorial)
								{
									StatusCode statusCode = (StatusCode)resTutorial.status_code;
									switch(statusCode)
									{
										case StatusCode.OK:
											ChangeTutorialSuccess();
											break;
										default:
											ChangeTutorialFailed();
											break;
									}
								});
		}
		/// <summary>
		/// Sends ModTutorial(255) and reports the outcome through the shared success and failure
		/// handlers.
		/// </summary>
		public void OnClickTutoriaEnd()
		{
			nm.ModTutorial( 255,
							delegate(CommonData res)
								{
                                    StatusCode statusCode = (StatusCode)res.status_code;
		                            switch (statusCode)
		                            {
		                                case StatusCode.OK:
											ChangeTutorialSuccess();
		                                    break;

									    default:
											ChangeTutorialFailed();
		                                    break;
		                            }
		
                                });

		}
		/// <summary>
		/// Success message for the tutorial buttons; its OK loads the boot scene at Boot_Top.
		/// </summary>
		private void ChangeTutorialSuccess()
		{
	        OpenConfirmDialog(string.Empty, "チュートリアルの進行を更新しました\n" + "タイトルへ戻ります",
				delegate()
				{
					sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
				}, true
				   );
		}
		/// <summary>
		/// Failure message for the tutorial buttons; its OK transits to the Debug_PvPAPI page.
		/// </summary>
		private void ChangeTutorialFailed()
		{
            OpenConfirmDialog(string.Empty, "チュートリアルの進行更新に失敗しました", delegate() { sm.TransitTo(TransitMode.Debug_PvPAPI); }, true);
		}

		/// <summary>
		/// Like OnClickModTutorial, this transits first and then calls Open.
		/// </summary>
		public void OnClickModLoginCount()
		{
			sm.TransitTo(TransitMode.Debug_ModLoginInput);
			pageModLoginInputWindow.Open();
		}
		/// <summary>
		/// Both counts are parsed when the arguments are built; both outcomes return to the system
		/// menu.
		/// </summary>
		public void OnClickModLoginCountInputOk()
		{
			nm.ModLoginCount(pageModLoginInputWindow.InputedTotal, pageModLoginInputWindow.InputedContinuity,
				delegate(CommonData res)
					{
						StatusCode statusCode = (StatusCode)res.status_code;
						switch(statusCode)
						{
							case StatusCode.OK:
                                OpenConfirmDialog(string.Empty, "ログイン回数を変更しました", delegate() { sm.TransitTo(TransitMode.Debug_SystemAPI); }, true);
								break;

							default:
                                OpenConfirmDialog(string.Empty, "ログイン回数変更に失敗しました", delegate() { sm.TransitTo(TransitMode.Debug_SystemAPI); }, true);
								break;
						}

					});
		}
		/// <summary>
		/// Adds the materials in the recipe of the character cached in the add editor. A chara of
		/// 0, or text that does not parse, returns at once with no dialog. Each material is added
		/// at max level with its abilityStartLevel, so a recipe of { 12, 0, 34 } gives two entries,
		/// seq 1 and 2.
		/// </summary>
		public void OnClickAddEvolveMaterials()
		{
			Dictionary<String, EventInfoData> list = new Dictionary<String, EventInfoData>();
			UInt32 seqCount = 1;
			UInt32[] recipe = null;
			UInt32 charaId = 0; 
			if (UInt32.TryParse(dataPageAddCharaParam.chara, out charaId)){ }
			if (0 >= charaId) { return; }
			
			// The recipe comes from the unit's GetRecipe; every id in it of 1 or more becomes a
			// separate entry.
			Unit sample = ed.GetUnit(charaId);
			recipe = sample.GetRecipe();
			
			foreach (UInt32 id in recipe)
			{
			    if (id < 1) { continue; }
			    Unit tmp = ed.GetUnit(id);
			    
			    EventInfoData data = new EventInfoData(); 
			    data.chara_id				= id;
			    data.seq					= seqCount;
			    data.num					= 1;
			    data.type					= 1;
			    data.chara_level			= tmp.maxLevel;
			    data.ability_count			= tmp.abilityStartLevel;
			    data.luck					= 1;
			    data.plus_s					= 0;
			    data.plus_a					= 0;
			    data.plus_d					= 0;
			    if(data.skill_level < 1)
			    { 
				    // 0の場合は1にする
				    data.skill_level = 1;
			    }
			    if(data.luck < 1)
			    { 
				    // 0の場合は1にする
				    data.luck = 1;
			    }
			    list.Add(data.seq.ToString(), data);
			    seqCount++;
			}
			if (list.Count > 0)
			{
			    nm.AddChara(list,
			        	delegate(CommonData res)
							{
		                        StatusCode statusCode = (StatusCode)res.status_code;
				                switch (statusCode)
				                {
				                    case StatusCode.OK:
				                        OpenConfirmDialog(string.Empty, "覚醒素材を追加しました", delegate() { sm.TransitTo(TransitMode.Debug_AddChara); });
				                        break;
				
								    default:
                                        OpenConfirmDialog(string.Empty, "覚醒素材追加に失敗しました", delegate() { sm.TransitTo(TransitMode.Debug_AddChara); });
				                        break;
				                }
				
                            });
			}else{
			    // An empty list, such as a recipe with only zero ids, gives a message whose OK
			    // does nothing.
			    OpenConfirmDialog(string.Empty, "覚醒できません", delegate() { });
			}

		}
#endregion

		/// <summary>
		/// Opens the common confirm frame with an OK label from language data. Pressing OK closes
		/// the dialog first and then runs okCcallback, so a callback that transits or opens another
		/// dialog runs after this one has closed.
		/// </summary>
		public void OpenConfirmDialog(String titleText, String bodyText, System.Action okCcallback, Boolean isCloseNowPage = false)
		{
			cm.pageManager.pageConfirmFrameWindow.Open(titleText, bodyText, ed.GetLanguageData("common_name_372"), 
														delegate(System.Action closeDialog)
														{ 
															closeDialog();
															okCcallback();
														}, isCloseNowPage);
		}
		/// <summary>
		/// Opens the common two-button frame with both labels from language data. Each button
		/// closes the dialog first, then runs yesCallback or noCallback respectively.
		/// </summary>
		public void OpenCommonDialog(String titleText, String bodyText, System.Action yesCallback, System.Action noCallback, Boolean isCloseNowPage = false)
		{
			cm.pageManager.pageFrameWindow.Open(titleText, bodyText, ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"),
												delegate(System.Action closeDialog){ closeDialog(); yesCallback(); }, 
												delegate(System.Action closeDialog){ closeDialog(); noCallback(); }, isCloseNowPage);
		}
#region NGUI methods

																															// キャラクター追加
		public void OnClickCharaSelectLeft()
		{
			// Steps back through the enabled units and wraps: with 10 units, 0 becomes 9. It then
			// sets inputChara and calls resetChara, so the next Update loads the unit and the
			// default values.
			--dataPageAddCharaParam.now;
			if(0 > dataPageAddCharaParam.now)
			{
				dataPageAddCharaParam.now = dataPageAddCharaParam.units.Count - 1;
			}
			dataPageAddCharaParam.inputChara.value = dataPageAddCharaParam.units[dataPageAddCharaParam.now].id.ToString();
			dataPageAddCharaParam.resetChara();
		}
		public void OnClickCharaSelectRight()
		{
			// Steps forward and wraps: with 10 units, 9 becomes 0; the rest is the same as the
			// left button.
			++dataPageAddCharaParam.now;
			if(dataPageAddCharaParam.now > (dataPageAddCharaParam.units.Count - 1))
			{
				dataPageAddCharaParam.now = 0;
			}
			dataPageAddCharaParam.inputChara.value = dataPageAddCharaParam.units[dataPageAddCharaParam.now].id.ToString();
			dataPageAddCharaParam.resetChara();
		}
		/// <summary>
		/// The Max buttons write the stored maxima into the inputs; Update still clamps them on the
		/// next frame.
		/// </summary>
		public void OnClickAddCharaLevelMax()
		{
			dataPageAddCharaParam.inputLevel.value = dataPageAddCharaParam.levelMaxValue.ToString();
		}
		public void OnClickAddCharaAbilityMax()
		{
			dataPageAddCharaParam.inputAbility.value = dataPageAddCharaParam.abilityMaxValue.ToString();
		}
		public void OnClickAddCharaLuckMax()
		{
			dataPageAddCharaParam.inputLuck.value = dataPageAddCharaParam.luckMaxValue.ToString();
		}
		public void OnClickAddCharaPlusS_Max()
		{
			dataPageAddCharaParam.inputPlus_s.value = dataPageAddCharaParam.plus_sMaxValue.ToString();
		}
		public void OnClickAddCharaPlusA_Max()
		{
			dataPageAddCharaParam.inputPlus_a.value = dataPageAddCharaParam.plus_aMaxValue.ToString();
		}
		public void OnClickAddCharaPlusD_Max()
		{
			dataPageAddCharaParam.inputPlus_d.value = dataPageAddCharaParam.plus_dMaxValue.ToString();
		}
		/// <summary>
		/// Presses every Max button for the add editor in turn; count is not part of it.
		/// </summary>
		public void OnClickAddCharaAllMax()
		{
			OnClickAddCharaLevelMax();
			OnClickAddCharaAbilityMax();
			OnClickAddCharaLuckMax();
			OnClickAddCharaPlusS_Max();
			OnClickAddCharaPlusA_Max();
			OnClickAddCharaPlusD_Max();
		}

                                                                            // キャラクター図鑑補正
		public void OnClickIconPanel()
		{
			// The click position is converted to the panel's local space. z = 1 is the distance
			// from Camera.main passed to ScreenToWorldPoint.
			Vector3 clickedPosition = Input.mousePosition;
			clickedPosition.z = 1;
			Vector3 clickedWorldPosition = Camera.main.ScreenToWorldPoint(clickedPosition);
			Vector3 clickedOnPanel = dataPageModBookParam.unitIconPanel.transform.InverseTransformPoint(clickedWorldPosition);
			
			// Column and row come from the offset of the click from the panel's top-left, divided
			// by the cell size. Example with a 500 by 500 collider and a local click at (-150,
			// 120): (250 - 150) / 100 = 1 and (250 - 120) / 100 = 1, so index = 1 * 5 + 1 = 6.
			Int32 indexX = ((Int32)((dataPageModBookParam.unitIconPanelCollider.size.x / 2.0f) + clickedOnPanel.x)) / (Int32)(dataPageModBookParam.unitIconPanelCollider.size.x / iconHorizontalCount);
			Int32 indexY = ((Int32)((dataPageModBookParam.unitIconPanelCollider.size.y / 2.0f) - clickedOnPanel.y)) / (Int32)(dataPageModBookParam.unitIconPanelCollider.size.y / iconVerticalCount);
			
			Int32 index = (indexY * iconHorizontalCount) + indexX;
			// Adding iconNo turns the slot index into an index into units and registList.
			Int32 no = index + dataPageModBookParam.iconNo;

			// Clicks past the last unit are ignored, and so are units already registered at load
			// time, according to flag [0].
			if(no >= dataPageModBookParam.registList.Count){ return; }
			if(dataPageModBookParam.registList[no][0]){ return; }

			// Flips the current flag. A unit switched on is added to bookList with flag 1; a unit
			// switched off is removed, so only pending registrations are kept.
			Boolean p = !(dataPageModBookParam.registList[no][1]);
			dataPageModBookParam.registList[no][1] = p;
			UInt32 id = dataPageModBookParam.units[no].id;
			String key = id.ToString();

			if(p)
			{
				bookList.Add(key, new CharaBookData(id, (Byte)(p ? 1 : 0)));
			}
			else if(bookList.ContainsKey(key))
			{
				bookList.Remove(key);
			}

			// Greys the clicked icon when it is switched off and restores it when switched on.
			dataPageModBookParam.unitIconBase[index].SetDisableColor(!p);
		}

		/// <summary>
		/// Moves back one page and wraps to the last page: with 60 units, 0 goes to -25, which
		/// becomes 60 / 25 * 25 = 50.
		/// </summary>
		public void OnClickModBookSelectLeft()
		{
			dataPageModBookParam.iconNo -= dataPageModBookParam.iconMax;
			if(0 > dataPageModBookParam.iconNo)
			{
				dataPageModBookParam.iconNo = dataPageModBookParam.units.Count / dataPageModBookParam.iconMax * dataPageModBookParam.iconMax;
			}
			dataPageModBookParam.setPage(dataPageModBookParam.iconNo);
		}
		/// <summary>
		/// Moves forward one page and wraps to 0: with 60 units, 50 goes to 75, which exceeds 60
		/// and becomes 0.
		/// </summary>
		public void OnClickModBookSelectRight()
		{
			dataPageModBookParam.iconNo += dataPageModBookParam.iconMax;
			if(dataPageModBookParam.iconNo > dataPageModBookParam.units.Count)
			{
				dataPageModBookParam.iconNo = 0;
			}
			dataPageModBookParam.setPage(dataPageModBookParam.iconNo);
		}

                                                                            // キャラクター補正
		public void OnClickModCharaSelectLeft()
		{
			// Wraps like the add editor's arrows, then selects through setChara. With no
			// characters, nowNo becomes -1 and setChara returns without change.
			--dataPageModCharaParam.nowNo;
			if(0 > dataPageModCharaParam.nowNo)
			{
				dataPageModCharaParam.nowNo = dataPageModCharaParam.units.Count - 1;
			}
			dataPageModCharaParam.setChara(dataPageModCharaParam.nowNo);
		}
		public void OnClickModCharaSelectRight()
		{
			// Steps forward and wraps to 0 past the last character, then selects through setChara.
			++dataPageModCharaParam.nowNo;
			if(dataPageModCharaParam.nowNo > (dataPageModCharaParam.units.Count - 1))
			{
				dataPageModCharaParam.nowNo = 0;
			}
			dataPageModCharaParam.setChara(dataPageModCharaParam.nowNo);
		}
		/// <summary>
		/// The modify editor's Max buttons copy the maxima that setChara stored for the selected
		/// character.
		/// </summary>
		public void OnClickModCharaLevelMax()
		{
			dataPageModCharaParam.inputLevel.value = dataPageModCharaParam.levelMaxValue.ToString();
		}
		public void OnClickModCharaAbilityMax()
		{
			dataPageModCharaParam.inputAbility.value = dataPageModCharaParam.abilityMaxValue.ToString();
		}
		public void OnClickModCharaLuckMax()
		{
			dataPageModCharaParam.inputLuck.value = dataPageModCharaParam.luckMaxValue.ToString();
		}
		public void OnClickModCharaPlusS_Max()
		{
			dataPageModCharaParam.inputPlus_s.value = dataPageModCharaParam.plus_sMaxValue.ToString();
		}
		public void OnClickModCharaPlusA_Max()
		{
			dataPageModCharaParam.inputPlus_a.value = dataPageModCharaParam.plus_aMaxValue.ToString();
		}
		public void OnClickModCharaPlusD_Max()
		{
			dataPageModCharaParam.inputPlus_d.value = dataPageModCharaParam.plus_dMaxValue.ToString();
		}
		/// <summary>
		/// Presses every Max button of the modify editor in turn.
		/// </summary>
		public void OnClickModCharaAllMax()
		{
			OnClickModCharaLevelMax();
			OnClickModCharaAbilityMax();
			OnClickModCharaLuckMax();
			OnClickModCharaPlusS_Max();
			OnClickModCharaPlusA_Max();
			OnClickModCharaPlusD_Max();
		}
#endregion

		/// <summary>
		/// Item type chosen on the select page; OnClickModItemInputOK uses it both for ModItem and
		/// as the type of a dummy present.
		/// </summary>
		private UInt32 itemType;
		/// <summary>
		/// 0 means change directly and 1 means send as a present. OnClickModItem and
		/// OnClickAddChara set 0, OnClickAddBox sets 1, and OnClickModItemInputOK and
		/// OnClickAddCharaStart branch on it.
		/// </summary>
		private UInt32 presentType;

		/// <summary>
		/// Data holders that the nested pages read through their properties and the handlers use
		/// directly. Each one serves a single page.
		/// </summary>
		public DataPageAddCharaParam			dataPageAddCharaParam;
		public DataPageAddExpInputWindow		dataPageAddExpInputWindow;
		public DataPageListExtending			dataPageListExtending;
		public DataPageModBookParam				dataPageModBookParam;
		public DataPageModCharaParam			dataPageModCharaParam;
		public DataPageModItemInputWindow		dataPageModItemInputWindow;
		public DataPageModItemSelect			dataPageModItemSelect;
		public DataPageModLoginInputWindow		dataPageModLoginInputWindow;
		public DataPagePvPEnergyInputWindow		dataPagePvPEnergyInputWindow;
		public DataPageModPvPPointInputWindow	dataPageModPvPPointInputWindow;
		public DataPageModPvPWinLoseInputWindow	dataPageModPvPWinLoseInputWindow;
		public DataPagePlayerRankInputWindow	dataPagePlayerRankInputWindow;
		public DataPageStaminaInputWindow		dataPageStaminaInputWindow;
	}
