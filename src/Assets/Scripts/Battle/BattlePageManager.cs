/*
 * Drives the battle scene's overlay pages and every exit from a battle. The MonoBehaviour first
 * waits for common initialization. It then registers thirteen PageBase subclasses on its root
 * transforms, runs cm.SceneFadeOut and transits to the starting mode. Each page is on for the
 * TransitMode values its isOnTransitMode returns, and fills its labels from the serializable data
 * holders on the manager, which it reaches through bpm. Button handlers move between modes with
 * sm.TransitTo, pausing the game on the way into the menu and continue dialogs and unpausing on
 * the way back. ClearBattleExit, GiveUpBattleExit and FailedBattleExit report the outcome to the
 * server per battle mode and load the next scene, and a non-OK reply opens a conflict dialog whose
 * yes reloads the boot scene.
 */
using UnityEngine;
using System.Collections;
using GameBattle;
using ExitGames.Client.MultiplayCode;
using System;
using System.Collections.Generic;
using System.Linq;
using Net;

public class BattlePageManager : ManagerPageBase
{
    /// <summary>
    /// Label outline color that MenuButton.SetUseActive applies when a button is usable.
    /// </summary>
    private static readonly Color cShadowColor_Enable = new Color32(70, 58, 41, 255);
    /// <summary>
    /// Gray outline for a disabled MenuButton; both colors are static, so every MenuButton shares
    /// them.
    /// </summary>
    private static readonly Color cShadowColor_Disable = new Color32(70, 70, 70, 255);

    /// <summary>
    /// Root transforms of the page hierarchies. Start passes each one to the constructor of its
    /// matching page, so an unassigned root reaches that page as null.
    /// </summary>
    public Transform rootPageBattleMain;
    public Transform rootPageBattleMenu;
    public Transform rootPageBattleContinue;
    public Transform rootPageBattleContinueConfirm;
    public Transform rootPageBattleGiveUp;
    public Transform rootPageBattleCharaDetail;
    public Transform rootPageParentAgreePaymentConfirm;
    public Transform rootPageJewellPurchase;

    /// <summary>
    /// Roots for the age check pages, which OnClickContineYes reaches when a player without jewels
    /// chooses to buy more.
    /// </summary>
    public Transform rootPageAgeConfirm;
    public Transform rootPageAgeReconfirm;
    public Transform rootPageAgeError;
    public Transform rootPageAgeRegistryComplete;

    public Transform rootPageOtherMenuSetting;
    /// <summary>
    /// Kept from Start so that OnClickOptionButton can call Open on the settings page.
    /// </summary>
    private PageOtherMenuSetting pageOtherMenuSetting;
    /// <summary>
    /// Set by OpenContinueDialog. OnClickContineYes invokes it after a successful continue and
    /// OnClickContineNo invokes the other, neither with a null check, so OpenContinueDialog must
    /// run before either button is pressed.
    /// </summary>
    private Action yesCallback;
    private Action noCallback;

    /// <summary>
    /// Start hides these two objects in PvP and moves optionAutoRoot to optionMenuRoot's local
    /// position.
    /// </summary>
    public GameObject stageInfoObject;
    public GameObject optionMenuObject;
    public Transform optionMenuRoot;
    public Transform optionAutoRoot;

    [Serializable]
    public class PageBattleMain : PageBase
    {
        public PageBattleMain(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// True for the main mode and five overlay modes, so the main page counts as on while the
        /// menu, continue, continue confirm, chara detail or give up page is shown.
        /// Battle_GiveUpConfirm is not among them.
        /// </summary>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return
                transitMode == TransitMode.Battle_Main ||
                transitMode == TransitMode.Battle_Menu ||
                transitMode == TransitMode.Battle_Continue ||
                transitMode == TransitMode.Battle_ContinueConfirm ||
                transitMode == TransitMode.Battle_CharaDetail ||
                TransitMode.Battle_GiveUp == transitMode;
        }
    }

    /// <summary>
    /// Labels the battle menu page fills in its Start. They are serialized on the manager and read
    /// through bpm.dataPageBattleMenu.
    /// </summary>
    [Serializable]
    public class DataPageBattleMenu
    {
        public UILabel MissionNameLabel;
        public UILabel MissionPurposeLabel;
        public CommonMissionSpacialRewardItems missionSpacialRewardItems;
    }

    [Serializable]
    public class PageBattleMenu : PageBase
    {
        public PageBattleMenu(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        private DataPageBattleMenu dataBattleMenu
        {
            get { return this.bpm.dataPageBattleMenu; }
        }

        public override void Start()
        {
            base.Start();

            // The mission comes from the user's current selection. GetMissionInfo is looked up by
            // the same mission_id that later initializes the reward items.
            SelectMissionData selectMissionData = mpb.ed.userInfo.selectMissionData;
            MissionInfo missionInfo = mpb.ed.GetMissionInfo((uint)selectMissionData.mission_id);

            // Pads both public ids to two digits, with a leading space. Stage 3, mission 7 gives "
            // 03-07", so the label reads "STAGE  03-07" with a double space, and the mission name
            // goes on the next line.
            var missionCodeStr = String.Format(" {0:D2}-{1:D2}", selectMissionData.stage_public_id, selectMissionData.mission_public_id);
            this.dataBattleMenu.MissionNameLabel.text = "STAGE " + missionCodeStr + "\n" + selectMissionData.name;

            // A null or empty clearConditionsId leaves the purpose label blank instead of looking
            // up a language key.
            var clearConditionsId = String.IsNullOrEmpty(missionInfo.clearConditionsId) ? String.Empty : mpb.ed.GetLanguageData(missionInfo.clearConditionsId);
            this.dataBattleMenu.MissionPurposeLabel.text = clearConditionsId;

            this.dataBattleMenu.missionSpacialRewardItems.Initialize((uint)selectMissionData.mission_id, missionInfo);
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return
                TransitMode.Battle_Menu == transitMode;
        }
    }

    [Serializable]
    public class DataPageBattleContinue
    {
        public UILabel continueBodyLabel;
    }

    [Serializable]
    public class PageBattleContinue : PageBase
    {
        public PageBattleContinue(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        private DataPageBattleContinue battleContinue
        {
            get { return this.bpm.dataPageBattleContinue; }
        }

        public override void Start()
        {
            base.Start();
            // Formats the language text with 1 as the first argument and the player's current
            // jewel count as the second. The 1 is the same single jewel that OnClickContineYes
            // subtracts when checking whether a continue is affordable.
            this.battleContinue.continueBodyLabel.text = String.Format(mpb.ed.GetLanguageData("system_408"), 1, mpb.ed.getPlayerJewel);
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return
                TransitMode.Battle_Continue == transitMode;
        }
    }

    [Serializable]
    public class DataPageBattleContinueConfirm
    {
        public UILabel continueBodyLabel;
        public UILabel jewelnumLabel;
    }

    [Serializable]
    public class PageBattleContinueConfirm : PageBase
    {
        public PageBattleContinueConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        private DataPageBattleContinueConfirm battleContinueConfirm
        {
            get { return this.bpm.dataPageBattleContinueConfirm; }
        }

        public override void Start()
        {
            base.Start();
            // Passes only the same 1 as the format argument.
            this.battleContinueConfirm.continueBodyLabel.text = String.Format(mpb.ed.GetLanguageData("system_580"), 1);
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return
                TransitMode.Battle_ContinueConfirm == transitMode;
        }
    }

    /// <summary>
    /// PageBattleGiveUp resizes bgSprite and refills dropIconList each time it turns on; the
    /// manager exposes this holder as GUP_Labels.
    /// </summary>
    [Serializable]
    public class GiveUpWindow
    {
        public UISprite bgSprite;
        public UnitDropIconList dropIconList;
    }

    [Serializable]
    public class PageBattleGiveUp : PageBase
    {
        public PageBattleGiveUp(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        private GiveUpWindow dataGiveUpWindow
        {
            get { return this.bpm.GUP_Labels; }
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            // Rebuilds the drop summary only on an update where isOnChanged and isOn both hold, so
            // the list reflects battleDropCounts as it is at that moment.
            if (isOnChanged && isOn)
            {
                // ドロップレアリティとドロップ数のリストを作る
                List<int> dropRareList = new List<int>();
                List<int> dropCountList = new List<int>();
                // Walks every slot of battleDropCounts, 99 entries. A slot whose icon rarity from
                // GetUnitDropIconRare is below 1 is skipped. A slot with a positive count adds its
                // rarity and count at the same position of the two lists, keeping them
                // index-aligned for dropIconList.Init.
                for (int i = 0; i < this.bpm.battleDropCounts.Length; i++)
                {
                    int rare = mpb.ed.GetUnitDropIconRare(i);
                    if (rare < 1)
                    {
                        continue;
                    }

                    int dropCount = 0;
                    if (i < this.bpm.battleDropCounts.Length)
                    {
                        dropCount = this.bpm.battleDropCounts[i];
                    }

                    // A count of zero or less leaves the slot out, so a battle with no drops gives
                    // two empty lists.
                    if (dropCount > 0)
                    {
                        dropRareList.Add(rare);
                        dropCountList.Add(dropCount);
                    }
                }

                // ウインドウの高さを調整する
                int addHeight = dropRareList.Count > 0 ? dropRareList.Count / 5 : 0;
                // The window grows 100 units for every full five entries, by integer division. For
                // example, 4 entries keep 530, 5 to 9 entries give 630 and 10 entries give 730.
                this.dataGiveUpWindow.bgSprite.height = 530 + (addHeight * 100);

                // アイテム更新
                this.dataGiveUpWindow.dropIconList.Init(dropRareList, dropCountList);
            }
        }

        /// <summary>
        /// On for both the give up mode and its confirm mode, so the Battle_GiveUpConfirm set by
        /// OnClickGiveUpButton shows this same page.
        /// </summary>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return
                transitMode == TransitMode.Battle_GiveUp ||
                TransitMode.Battle_GiveUpConfirm == transitMode;
        }
    }

    [Serializable]
    public class DataPageBattleCharaDetail
    {
        public BattleCharaDetail battleCharaDetail;
    }

    [Serializable]
    public class PageBattleCharaDetail : PageBase
    {
        /// <summary>
        /// ed.isBattleCharaDetail follows this page: it is cleared on construction and in End, and
        /// set in Start.
        /// </summary>
        public PageBattleCharaDetail(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
            mpb.ed.isBattleCharaDetail = false;
        }

        public override void Start()
        {
            mpb.ed.isBattleCharaDetail = true;
        }

        public override void End()
        {
            base.End();

            mpb.ed.isBattleCharaDetail = false;
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return
                TransitMode.Battle_CharaDetail == transitMode;
        }
    }

    [Serializable]
    public class PageParentAgreePaymentConfirm : PageBase
    {
        public
            PageParentAgreePaymentConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
            // On the update where both isOnChanged and isOn hold, calls
            // OpenParentAgreePaymentConfirm through pm.ppm.
            if (isOnChanged && isOn)
            {
                pm.ppm.OpenParentAgreePaymentConfirm();
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Battle_Shop_ParentAgreePaymentConfirm == transitMode;
        }

        /// <summary>
        /// Reloads the battle scene with this page's mode instead of transiting within the current
        /// scene, unlike PageJewellPurchase.Open.
        /// </summary>
        public void Open()
        {
            mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Shop_ParentAgreePaymentConfirm);
        }

        /// <summary>
        /// Replaces the base change handling. It stores the new isOn, resets prevTween to false
        /// and, when the tween list exists, copies the same value to each tween.
        /// </summary>
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            this.prevTween = false;
            if (tweens != null)
            {
                foreach (Tween tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }

    [Serializable]
    public class PageJewellPurchase : PageBase
    {
        public PageJewellPurchase(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                // Opens the purchase dialog through the PurchaseManager singleton's ppm, where the
                // age and agreement pages go through pm.ppm.
                SingleObject<PurchaseManager>.instance.ppm.OpenJewelPurchaseBattle();
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Battle_Shop_JewellPurchase;
        }

        /// <summary>
        /// Transits within the scene that is already loaded, so no scene reload happens.
        /// </summary>
        public void Open()
        {
            mpb.sm.TransitTo(TransitMode.Battle_Shop_JewellPurchase);
        }

        /// <summary>
        /// Same change handling as in PageParentAgreePaymentConfirm.
        /// </summary>
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            this.prevTween = false;
            if (tweens != null)
            {
                foreach (Tween tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }

    public class PageAgeConfirm : PageBase
    {
        public PageAgeConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
            if (isOnChanged && isOn)
            {
                // Reached from OnClickContineYes when the user has no registered birthday; it
                // calls OpenAgeConfirm on the update where the page turns on.
                pm.ppm.OpenAgeConfirm();
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Battle_Shop_AgeConfirm == transitMode;
        }

        public void Open()
        {
            // Reloads the battle scene with the age confirm mode as its start mode.
            mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Shop_AgeConfirm);
        }

        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            this.prevTween = false;
            if (tweens != null)
            {
                foreach (Tween tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }

    [Serializable]
    public class PageAgeError : PageBase
    {
        public PageAgeError(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
            if (isOnChanged && isOn)
            {
                pm.ppm.OpenAgeError();
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Battle_Shop_AgeError == transitMode;
        }

        /// <summary>
        /// Goes through spm.sm instead of mpb.sm, and transits in place instead of reloading the
        /// scene as the other age pages do.
        /// </summary>
        public void Open()
        {
            this.spm.sm.TransitTo(TransitMode.Battle_Shop_AgeError);
        }

        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            this.prevTween = false;
            if (tweens != null)
            {
                foreach (Tween tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }

    public class PageAgeReconfirm : PageBase
    {
        public PageAgeReconfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
            if (isOnChanged && isOn)
            {
                // Calls OpenAgeReconfirm through pm.ppm on the update where the page turns on.
                pm.ppm.OpenAgeReconfirm();
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Battle_Shop_AgeReconfirm == transitMode;
        }

        public void Open()
        {
            // Reloads the battle scene with the reconfirm mode as its start mode.
            mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Shop_AgeReconfirm);
        }

        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            this.prevTween = false;
            if (tweens != null)
            {
                foreach (Tween tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }

    public class PageAgeRegistryComplete : PageBase
    {
        public PageAgeRegistryComplete(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
            if (isOnChanged && isOn)
                {
                    // Calls OpenAgeRegistryComplete through pm.ppm on the update where the page
                    // turns on.
                    pm.ppm.OpenAgeRegistryComplete();
                }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Battle_Shop_AgeRegistryComplete == transitMode;
        }

        public void Open()
        {
            // Reloads the battle scene with the registry complete mode as its start mode.
            mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Shop_AgeRegistryComplete);
        }

        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            this.prevTween = false;
            if (tweens != null)
            {
                foreach (Tween tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }

    [Serializable]
    public class PageOtherMenuSetting : PageBase
    {
        /// <summary>
        /// Open stores these arguments. When the page turns on, Update forwards them to the
        /// settings dialog.
        /// </summary>
        private bool isLanguage;
        private Action callback;

        public PageOtherMenuSetting(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                // The second argument is always false here, and the callback is whichever one the
                // latest Open stored.
                cm.pageManager.OpenMenuSettingDialog(isLanguage, false, callback);
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Battle_OtherMenu_Setting == transitMode;
        }

        public void Open(bool _isLanguage, Action _callback)
        {
            // Both fields must be stored before TransitTo, because Update opens the dialog from
            // them once the mode change turns the page on.
            isLanguage = _isLanguage;
            callback = _callback;

            mpb.sm.TransitTo(TransitMode.Battle_OtherMenu_Setting);
        }

        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            this.prevTween = false;
            if (tweens != null)
            {
                foreach (Tween tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }

    [Serializable]
    public class MenuButton
    {
        public BoxCollider collider;
        public UISprite sprite;
        public UILabel label;

        /// <summary>
        /// Switches the whole button. The collider decides whether the button can be hit, and the
        /// sprite, text color and outline color switch together between the on and off looks.
        /// </summary>
        public void SetUseActive(bool enable)
        {
            this.collider.enabled = enable;
            this.sprite.spriteName = enable ? "00_button_c" : "00_button_c_off";
            this.label.color = enable ? Color.white : GameUtility.cLightGray;
            this.label.effectColor = enable ? cShadowColor_Enable : cShadowColor_Disable;
        }
    }

    /// <summary>
    /// Data holders for the pages, serialized on the manager and read by the nested pages through
    /// bpm.
    /// </summary>
    public DataPageBattleContinue dataPageBattleContinue;
    public DataPageBattleContinueConfirm dataPageBattleContinueConfirm;
    public GiveUpWindow GUP_Labels;
    public DataPageBattleMenu dataPageBattleMenu;
    public DataPageBattleCharaDetail dataPageBattleCharaDetail;

    /// <summary>
    /// Drop count per slot index, read by PageBattleGiveUp. The size of 99 sets which slots
    /// GetUnitDropIconRare is asked about.
    /// </summary>
    public int[] battleDropCounts = new int[99];

    /// <summary>
    /// Yields one frame at a time until SceneManager.isInitializeCommon is set, so the pages are
    /// built only after common setup.
    /// </summary>
    IEnumerator Start()
    {
        while (!SceneManager.isInitializeCommon)
        {
            yield return null;
        }

        // In PvP the stage info and option menu are hidden, and the auto button root takes the
        // option menu root's local position.
        if (ed.battleMode == GameConfig.BattleMode.PvP)
        {
            stageInfoObject.SetActive(false);
            optionMenuObject.SetActive(false);
            optionAutoRoot.localPosition = optionMenuRoot.localPosition;
        }

        // Registers all thirteen pages in this order. The settings page is also kept in
        // pageOtherMenuSetting.
        pages.AddPage(new PageBattleMain(this, rootPageBattleMain));
        pages.AddPage(new PageBattleMenu(this, rootPageBattleMenu));
        pages.AddPage(new PageBattleContinue(this, rootPageBattleContinue));
        pages.AddPage(new PageBattleContinueConfirm(this, rootPageBattleContinueConfirm));
        pages.AddPage(new PageBattleGiveUp(this, rootPageBattleGiveUp));
        pages.AddPage(new PageBattleCharaDetail(this, rootPageBattleCharaDetail));
        pages.AddPage(new PageParentAgreePaymentConfirm(this, rootPageParentAgreePaymentConfirm));
        pages.AddPage(new PageJewellPurchase(this, rootPageJewellPurchase));
        pages.AddPage(new PageAgeConfirm(this, rootPageAgeConfirm));
        pages.AddPage(new PageAgeReconfirm(this, rootPageAgeReconfirm));
        pages.AddPage(new PageAgeError(this, rootPageAgeError));
        pages.AddPage(new PageAgeRegistryComplete(this, rootPageAgeRegistryComplete));
        pages.AddPage(this.pageOtherMenuSetting = new PageOtherMenuSetting(this, rootPageOtherMenuSetting));

        // After the fade, CheckStartTransitMode picks the starting mode from Battle_Main and
        // ed.transitParam. isReady is set only after that transit has been requested.
        cm.SceneFadeOut(() =>
        {
            this.TransitPage(this.CheckStartTransitMode(TransitMode.Battle_Main, this.ed.transitParam));
            isReady = true;
        });
    }

    void OnEnable()
    {
        // Runs the same fade and start transit when the object is enabled after common
        // initialization. On an enable before that point, only the Start coroutine does it.
        if (SceneManager.isInitializeCommon)
        {
            cm.SceneFadeOut(() =>
            {
                this.TransitPage(this.CheckStartTransitMode(TransitMode.Battle_Main, this.ed.transitParam));
                isReady = true;
            });
        }
    }

    public override void Awake()
    {
        base.Awake();

        // Runs after base.Awake and ties this manager to the battle scene.
        this.SetParam(SceneList.SceneBattle);
    }

    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Opens the settings page in language mode. Its callback returns to the battle menu.
    /// </summary>
    public void OnClickOptionButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        this.pageOtherMenuSetting.Open(true, delegate
        {
            sm.TransitTo(TransitMode.Battle_Menu);
        });
    }

    public void OnClickGiveUpButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.TransitTo(TransitMode.Battle_GiveUpConfirm);
    }

    /// <summary>
    /// Confirming the give up hands the exit to GameManager.GameGiveUpExit.
    /// </summary>
    public void OnClickGiveUpYesButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        GameManager.instance.GameGiveUpExit();
    }

    /// <summary>
    /// Backing out of the give up goes to Battle_GiveUp_ContinueConfirm if the game is already
    /// over, and to the plain Battle_GiveUp mode otherwise.
    /// </summary>
    public void OnClickGiveUpNoButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
        if (GameManager.instance.IsGameOver())
        {
            sm.TransitTo(TransitMode.Battle_GiveUp_ContinueConfirm);
        }
        else
        {
            sm.TransitTo(TransitMode.Battle_GiveUp);
        }
    }

    /// <summary>
    /// Unpauses first, then transits back to Battle_Main.
    /// </summary>
    public override void OnClickBackButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
        GameManager.instance.SetGamePause(false);
        sm.TransitTo(TransitMode.Battle_Main);
    }

    /// <summary>
    /// Moves from the continue confirm page to the continue page, where the jewel count is shown.
    /// </summary>
    public void OnClickContineConfirmYes()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        this.sm.TransitTo(TransitMode.Battle_Continue);
    }


    /// <summary>
    /// OnClickContineNo plays the cancel sound, transits to Battle_GiveUp and runs noCallback. The
    /// transit to Battle_GiveUpConfirm then follows, so the cancel sound is requested twice and the
    /// confirm mode is the last one requested.
    /// </summary>
    public void OnClickContineConfirmNo()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
        OnClickContineNo();
        this.sm.TransitTo(TransitMode.Battle_GiveUpConfirm);
    }


    public void OnClickContineYes()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // Checks for one jewel. With 0 jewels jewelNum is -1 and the purchase dialog opens; with 1
        // or more the continue request goes to the server.
        int jewelNum = (int)ed.getPlayerJewel - 1;
        if (jewelNum < 0)
        {
            // ジェム購入
            cm.OpenCommonDialog(CommonManager.CommonDialogType.JewelPurchase, (closeDialogYes) =>
            {
                closeDialogYes();
                // After a yes in the purchase dialog, a user with no registered birthday goes to
                // age confirm, one under 20 to the parental agreement page, and anyone else
                // straight to jewel purchase.
                if (!ed.userInfo.isBirthDay)
                {
                    this.sm.TransitTo(TransitMode.Battle_Shop_AgeConfirm);
                }
                else
                {
                    if (ed.getPlayerAge < 20)
                    {
                        this.sm.TransitTo(TransitMode.Battle_Shop_ParentAgreePaymentConfirm);
                    }
                    else
                    {
                        this.sm.TransitTo(TransitMode.Battle_Shop_JewellPurchase);
                    }
                }
            }, (closeDialogNo) =>
            {
                closeDialogNo();
                // Declining the purchase returns to the continue page.
                this.sm.TransitTo(TransitMode.Battle_Continue);
            });
        }
        else
        {
            // The server flag is 1 for a normal battle and 2 for any other mode.
            uint pvp_flg = ed.battleMode == GameConfig.BattleMode.Normal ? 1U : 2;
            this.nm.Continue(ed.userInfo.hash, pvp_flg, (res) =>
            {
                // Only an OK status runs yesCallback, unpauses and returns to Battle_Main. Any
                // other status falls through to the conflict dialog, whose yes reloads the boot
                // scene.
                StatusCode status = (StatusCode)res.status_code;

                if (status != StatusCode.OK)
                {
                }
                else
                {
                    this.yesCallback();

                    // 正しいコンティニューだった
                    GameManager.instance.SetGamePause(false);
                    this.sm.TransitTo(TransitMode.Battle_Main);
                    return;
                }

                // 特殊コンティニュー
                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict,
                (System.Action dialogYes) =>
                {
                    dialogYes();
                    SceneManager.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                });
            });
        }
    }

    /// <summary>
    /// Starts the continue flow. It stores both callbacks for the yes and no handlers, pauses the
    /// game and shows the continue confirm page; a later call replaces the stored callbacks.
    /// </summary>
    public void OpenContinueDialog(System.Action _yesCallback, System.Action _noCallback)
    {
        this.yesCallback = _yesCallback;
        this.noCallback = _noCallback;
        GameManager.instance.SetGamePause(true);
        this.sm.TransitTo(TransitMode.Battle_ContinueConfirm);
    }

    /// <summary>
    /// Transits to Battle_GiveUp before running noCallback.
    /// </summary>
    public void OnClickContineNo()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);

        this.sm.TransitTo(TransitMode.Battle_GiveUp);

        this.noCallback();
    }

    public void OnClickMenuOpen()
    {
        // If SetGamePause refuses, the menu stays closed and no sound plays.
        if (!GameManager.instance.SetGamePause(true))
        {
            return;
        }

        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        this.sm.TransitTo(TransitMode.Battle_Menu);
    }

    public void OnClickAuto()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        GameManager.instance.ChangeAuto();
    }

    public void OnClickCloseCharaDetail()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        this.sm.TransitTo(TransitMode.Battle_Main);
    }

    /// <summary>
    /// Pauses again and returns to the continue confirm page. The callbacks from the earlier
    /// OpenContinueDialog are still stored.
    /// </summary>
    public void OnClickCloseJewelPurchaseWindow()
    {
        // コンティニューを続行
        GameManager.instance.SetGamePause(true);
        this.sm.TransitTo(TransitMode.Battle_ContinueConfirm);
    }

    /// <summary>
    /// Reports a cleared battle for the current battle mode and loads the next scene on success. A
    /// mode outside the three cases does nothing.
    /// </summary>
    public void ClearBattleExit()
    {
        // クリアステージ読み込み
        switch (ed.battleMode)
        {
            case GameConfig.BattleMode.Normal:
                // Sends the user hash, the sub-mission achievements and the selected mission's
                // coin value.
                ed.nm.ResultSolo(ed.userInfo.hash, ed.getSubMissionAchievements.ToArray(), ed.userInfo.selectMissionData.getCoin,
                (res) =>
                {
                    StatusCode status = (StatusCode)res.status_code;

                    if (status != StatusCode.OK)
                    {
                        // 特殊リザルト
                        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict,
                        (System.Action dialogYes) =>
                        {
                            dialogYes();
                            SceneManager.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                        });
                        return;
                    }

                    // リザルト実行成功
                    Net.BattleInterruptedData.Destroy(); // 中断データの破棄

                    // ed.SetMissionStoryMode decides which loader runs: the first opens the story
                    // player, the second the battle result reward screen.
                    ed.SetMissionStoryMode((uint)ed.userInfo.selectMissionData.mission_id, GameConfig.StoryMode.Epilogue,
                        () =>
                        {
                            SceneManager.instance.LoadScene(SceneList.SceneStoryPlayer, TransitMode.StoryPlayer_Top);
                        },
                        () =>
                        {
                            SceneManager.instance.LoadScene(SceneList.SceneBattleResult, TransitMode.BattleResult_MainRewardPrepare);
                        });
                });
                break;

            case GameConfig.BattleMode.Multi:
                // The host sends the host start hash, the achievements, the coin value and an
                // empty id array. The guest sends only its own hash and an empty id array, and
                // lands on the guest reward mode instead.
                if (ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.MultiHost)
                {
                    ed.nm.ResultMultiHost(ed.nm.startMultiHostData.hash, ed.getSubMissionAchievements.ToArray(), ed.userInfo.selectMissionData.getCoin, new List<ulong>().ToArray(),
                    (res) =>
                    {
                        StatusCode status = (StatusCode)res.status_code;

                        if (status != StatusCode.OK)
                        {
                            // 特殊リザルト
                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict,
                            (System.Action dialogYes) =>
                            {
                                dialogYes();
                                SceneManager.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                            });
                            return;
                        }

                        // リザルト実行成功
                        SceneManager.instance.LoadScene(SceneList.SceneBattleResult, TransitMode.BattleResult_MainRewardPrepare);
                    });
                }
                else
                {
                    ed.nm.ResultMultiGuest(ed.userInfo.hash, new List<ulong>().ToArray(),
                    (res) =>
                    {
                        StatusCode status = (StatusCode)res.status_code;

                        if (status != StatusCode.OK)
                        {
                            // 特殊リザルト
                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict,
                                          (System.Action dialogYes) =>
                                          {
                                              dialogYes();
                                              SceneManager.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                                          });
                            return;
                        }

                        // リザルト実行成功
                        SceneManager.instance.LoadScene(SceneList.SceneBattleResult, TransitMode.BattleResult_GuestReward);
                    });
                }
                break;

            case GameConfig.BattleMode.PvP:

                // PvP sends 1u here for a clear; FailedBattleExit sends 2u in the same call.
                ed.nm.Result(ed.nm.pvpStartData.hash, 1u, (resultRes) =>
                {
                    StatusCode status = (StatusCode)resultRes.status_code;

                    if (status != StatusCode.OK)
                    {
                        // 特殊リザルト
                        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict,
                        (System.Action dialogYes) =>
                        {
                            dialogYes();
                            SceneManager.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                        });
                        return;
                    }

                    // リザルト実行成功
                    SceneManager.instance.LoadScene(SceneList.SceneArena, TransitMode.Arena_ResultPrepare);
                });
                break;
        }
    }

    /// <summary>
    /// Reports a give up and leaves the battle. Only the normal and multi-host paths contact the
    /// server.
    /// </summary>
    public void GiveUpBattleExit()
    {
        switch (ed.battleMode)
        {
            case GameConfig.BattleMode.Normal:
                // The normal path passes 2, the user hash and 1. The multi-host path passes 1, the
                // host start hash and 2. On success, only the normal path also destroys the
                // interrupted battle data.
                SingleObject<NetworkManager>.instance.GiveUp(2, ed.userInfo.hash, 1, (res) =>
                  {
                      StatusCode status = (StatusCode)res.status_code;

                      if (status != StatusCode.OK)
                      {
                          // 特殊リザルト
                          cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict,
                          (System.Action dialogYes) =>
                          {
                              dialogYes();
                              SceneManager.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                          });
                          return;
                      }

                      // リザルト実行成功
                      Net.BattleInterruptedData.Destroy(); // 中断データの破棄

                      TransitToGiveUp();
                  });
                break;

            case GameConfig.BattleMode.Multi:
                if (ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.MultiHost)
                {
                    SingleObject<NetworkManager>.instance.GiveUp(1, ed.nm.startMultiHostData.hash, 2, (res) =>
                         {
                             StatusCode status = (StatusCode)res.status_code;

                             if (status != StatusCode.OK)
                             {
                                 // 特殊リザルト
                                 cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict,
                                 (System.Action dialogYes) =>
                                 {
                                     dialogYes();
                                     SceneManager.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                                 });
                                 return;
                             }

                             // リザルト実行成功
                             TransitToGiveUp();
                         });
                }
                else
                {
                    // A multi guest leaves without a server call. Its multiplayer list is reset
                    // and the user info is saved with 0 before the home scene loads.
                    ed.ResetMultiPlayerListData();
                    ed.userInfo.Save(0);
                    SceneManager.instance.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
                }
                break;

            case GameConfig.BattleMode.PvP:
                // A PvP give up loads the arena top without reporting a result.
                SceneManager.instance.LoadScene(SceneList.SceneArena, TransitMode.Arena_Top);
                break;
        }
    }

    /// <summary>
    /// Normal and multi-host battles open the continue dialog, whose yes callback sends the
    /// continue and whose no callback does nothing. A multi guest does nothing here, and PvP sends
    /// game over instead.
    /// </summary>
    public void ContinueBattle()
    {
        // コンティニュー画面に移動
        switch (ed.battleMode)
        {
            case GameConfig.BattleMode.Normal:
                OpenContinueDialog(
                () =>
                {
                    SingleObject<BattleInfoConnecter>.instance.SendContinue();
                }, () =>
                {
                });
                break;

            case GameConfig.BattleMode.Multi:
                if (ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.MultiHost)
                {
                    OpenContinueDialog(
                    () =>
                    {
                        SingleObject<BattleInfoConnecter>.instance.SendContinue();
                    }, () =>
                    {
                    });
                }
                break;

            case GameConfig.BattleMode.PvP:
                SingleObject<BattleInfoConnecter>.instance.SendGameOver();
                break;
        }
    }

    /// <summary>
    /// The normal path matches GiveUpBattleExit's exactly.
    /// </summary>
    public void FailedBattleExit()
    {
        // ゲームオーバーステージ読み込み
        switch (ed.battleMode)
        {
            case GameConfig.BattleMode.Normal:
                SingleObject<NetworkManager>.instance.GiveUp(2, ed.userInfo.hash, 1, (res) =>
                  {
                      StatusCode status = (StatusCode)res.status_code;

                      if (status != StatusCode.OK)
                      {
                          // 特殊リザルト
                          cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict,
                          (System.Action dialogYes) =>
                          {
                              dialogYes();
                              SceneManager.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                          });
                          return;
                      }

                      // リザルト実行成功
                      Net.BattleInterruptedData.Destroy(); // 中断データの破棄

                      TransitToGiveUp();
                  });
                break;

            case GameConfig.BattleMode.Multi:
                // The multi-host call passes 2 as its first argument, where GiveUpBattleExit
                // passes 1. A guest goes home without the list reset and save that
                // GiveUpBattleExit performs.
                if (ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.MultiHost)
                {
                    SingleObject<NetworkManager>.instance.GiveUp(2, ed.nm.startMultiHostData.hash, 2, (res) =>
                     {
                         StatusCode status = (StatusCode)res.status_code;

                         if (status != StatusCode.OK)
                         {
                             // 特殊リザルト
                             cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict,
                             (System.Action dialogYes) =>
                             {
                                 dialogYes();
                                 SceneManager.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                             });
                             return;
                         }

                         // リザルト実行成功
                         TransitToGiveUp();
                     });
                }
                else
                {
                    // ログアウトせずに抜ける
                    SceneManager.instance.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
                }
                break;

            case GameConfig.BattleMode.PvP:

                // Reports the loss with 2u. On success the interrupted data is destroyed before
                // the arena result scene loads.
                ed.nm.Result(ed.nm.pvpStartData.hash, 2u, (resultRes) =>
                {
                    StatusCode status = (StatusCode)resultRes.status_code;

                    if (status != StatusCode.OK)
                    {
                        // 特殊リザルト
                        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict,
                        (System.Action dialogYes) =>
                        {
                            dialogYes();
                            SceneManager.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                        });
                        return;
                    }

                    // リザルト実行成功
                    Net.BattleInterruptedData.Destroy(); // 中断データの破棄
                    SceneManager.instance.LoadScene(SceneList.SceneArena, TransitMode.Arena_ResultPrepare);
                });
                break;
        }
    }

    /// <summary>
    /// Picks the mission list to return to from the stored stage category. default shares the Story
    /// branch, so any unrecognized stageTypeIndex lands on the normal story stage list.
    /// </summary>
    private void TransitToGiveUp()
    {
        // ゲームオーバーステージ読み込み
        switch ((GameConfig.StageCategory)ed.stageTypeIndex)
        {
            default:
            case GameConfig.StageCategory.Story:
                SceneManager.instance.LoadScene(SceneList.SceneMission, TransitMode.Mission_Story_Stage_Normal);
                break;
            case GameConfig.StageCategory.Hard:
                SceneManager.instance.LoadScene(SceneList.SceneMission, TransitMode.Mission_Story_Stage_Hard);
                break;
            case GameConfig.StageCategory.Event:
                SceneManager.instance.LoadScene(SceneList.SceneMission, TransitMode.Mission_Event_Stage);
                break;
        }
    }

    /// <summary>
    /// Fills the detail view before the transit, so the page already holds the given character when
    /// it turns on. It calls TransitPage directly instead of sm.TransitTo.
    /// </summary>
    public void OpenCharaDetail(CharaData _charaData, BattleCompute.BuffStatus _buffStatus, Skill skill, Skill sskill)
    {
        dataPageBattleCharaDetail.battleCharaDetail.SetCharaData(_charaData, _buffStatus, skill, sskill);

        TransitPage(TransitMode.Battle_CharaDetail);
    }

    /// <summary>
    /// Returns to Battle_Main through TransitPage. The detail page's End then clears
    /// ed.isBattleCharaDetail.
    /// </summary>
    public void CloseCharaDetail()
    {
        TransitPage(TransitMode.Battle_Main);
    }
}
