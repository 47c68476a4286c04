/*
 * Drives the "other menu" scene: one nested PageBase subclass per screen, each tied to a Transform
 * root, a TransitMode and, for most, a serializable data holder that it reads through ompm. Start
 * waits for common initialization, builds and registers every page, then fades the scene and
 * transits to the starting page. Pages mostly react on the update where they have just turned on
 * (isOnChanged && isOn), so shared fields must be set before the transit. In the rename flow, the
 * Rename page's confirm button cleans the name, RenameConfirm shows it, and the confirm handler
 * checks it and sends it to the server. In the inherit flow, a publish request stores publishCode
 * before moving to InheritData, which displays it. The help pages chain selections: the HelpMain
 * list feeds HelpSub, whose selection feeds HelpDescription.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Net;
using ExitGames.Client.MultiplayCode;
/// <summary>
/// Holds three parallel sets of members: scene roots, page objects and data holders. Only the page
/// fields are assigned in this code (in Start); the roots and data holders are public fields that
/// must be filled from the scene.
/// </summary>
public class OtherMenuPageManager : ManagerPageBase
{

    /// <summary>
    /// Each root is handed to its page's constructor in Start; the AgreementTop, Rename and
    /// RenameConfirm roots are also passed to CreateWindow when those pages build their dialogs.
    /// </summary>
    public Transform rootPageOtherMenuTop;
    public Transform rootPageOtherMenuJewelConfirm;
    public Transform rootPageOtherMenuLoginConfirm;
    public Transform rootPageOtherMenuRename;
    public Transform rootPageOtherMenuRenameConfirm;
    public Transform rootPageOtherMenuSetting;
    public Transform rootPageOtherMenuHelpMain;
    public Transform rootPageOtherMenuHelpSub;
    public Transform rootPageOtherMenuHelpDescription;
    public Transform rootPageOtherMenuInheritTop;
    public Transform rootPageOtherMenuInheritData;
    public Transform rootPageOtherMenuCopyRight;
    public Transform rootPageOtherMenuAgreementTop;
    public Transform rootPageOtherMenuBirthdayConfirm;
    public Transform rootPageOtherMenuPrivacyPolicy;
    public Transform rootPageOtherMenuRightsExpression;

    /// <summary>
    /// Assigned in Start as each page is registered, so they stay null until
    /// SceneManager.isInitializeCommon has become true.
    /// </summary>
    public PageOtherMenuTop pageOtherMenuTop;
    public PageOtherMenuJewelConfirm pageOtherMenuJewelConfirm;
    public PageOtherMenuLoginConfirm pageOtherMenuLoginConfirm;
    public PageOtherMenuRename pageOtherMenuRename;
    public PageOtherMenuRenameConfirm pageOtherMenuRenameConfirm;
    public PageOtherMenuSetting pageOtherMenuSetting;
    public PageOtherMenuHelpMain pageOtherMenuHelpMain;
    public PageOtherMenuHelpSub pageOtherMenuHelpSub;
    public PageOtherMenuHelpDescription pageOtherMenuHelpDescription;
    public PageOtherMenuInheritTop pageOtherMenuInheritTop;
    public PageOtherMenuInheritData pageOtherMenuInheritData;
    public PageOtherMenuCopyRight pageOtherMenuCopyRight;
    public PageOtherMenuAgreementTop pageOtherMenuAgreementTop;
    public PageOtherMenuBirthdayConfirm pageOtherMenuBithdayConfirm;
    public PageOtherMenuPrivacyPolicy pageOtherMenuPrivacyPolicy;
    public PageOtherMenuRightsExpression pageOtherMenuRightsExpression;

    /// <summary>
    /// Transfer code from the last OK Publish response. Until one arrives it is null, which the
    /// string concatenation in the copy handler and string.Format in the mail handler render as
    /// empty text.
    /// </summary>
    string publishCode;

    /// <summary>
    /// Pages never cache these holders; each page property reads the current field through ompm
    /// every time it is used.
    /// </summary>
    public DataPageOtherMenuAgreementTop dataPageOtherMenuAgreementTop;
    public DataPageOtherMenuBirthdayConfirm dataPageOtherMenuBirthdayConfirm;
    public DataDescription dataDescription;
    public DataPageOtherHelpMain dataPageOtherHelpMain;
    public DataPageOtherHelpSub dataPageOtherHelpSub;
    public DataPageOtherMenuInheritData dataPageOtherMenuInheritData;
    public DataPageOtherMenuJewellConfirm dataPageOtherMenuJewellConfirm;
    public DataPageOtherMenuLoginConfirm dataPageOtherMenuLoginConfirm;
    public DataPageOtherMenuPrivacyPolicy dataPageOtherMenuPrivacyPolicy;
    public DataPageOtherMenuRename dataPageOtherMenuRename;
    public DataPageOtherMenuRenameConfirm dataPageOtherMenuRenameConfirm;
    public DataPageOtherMenuRightsExpression dataPageOtherMenuRightsExpression;
    public DataPageOtherMenu dataPageOtherMenu;

    /// <summary>
    /// Dialog settings for the agreement page plus two objects that are shown alternately,
    /// depending on whether a birthday can be parsed.
    /// </summary>
    [Serializable]
    public class DataPageOtherMenuAgreementTop : CommonDialogSetting
    {
        //export
        public GameObject buttonObject;
        public GameObject labelObject;
    }
    [Serializable]
    public class PageOtherMenuAgreementTop : PageBase
    {
        DataPageOtherMenuAgreementTop _dataPageOtherMenuAgreementTop { get { return ompm.dataPageOtherMenuAgreementTop; } }
        public PageOtherMenuAgreementTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
        public override void Start()
        {
            base.Start();
            // The window is built on the first Start only; later visits reuse it and just
            // re-evaluate the button/label toggle below.
            if (_dataPageOtherMenuAgreementTop.window == null)
            {
                // The back callback is the manager's OnClickBackButton, so the dialog's first
                // button leaves this page.
                _dataPageOtherMenuAgreementTop.CreateWindow(ompm.rootPageOtherMenuAgreementTop,
                    new Action(ompm.OnClickBackButton), null, null);
                _dataPageOtherMenuAgreementTop.SetState(string.Empty, string
                    .Empty, ompm.ed.GetLanguageData("ui_title_0018"), null);
                // The width of the first button's background is set before UpdateUI is called on
                // the settings.
                _dataPageOtherMenuAgreementTop.window.buttons[0].baseBg.width =
                    240;
                _dataPageOtherMenuAgreementTop.UpdateUI();
            }


            DateTime playerBirthday;
            string bd = mpb.ed.getPlayerBirthday;
            // A birthday string that DateTime.TryParse accepts shows buttonObject and hides
            // labelObject. A null, empty or unparseable value shows the label instead. Parsing
            // follows the current culture's date format.
            if (DateTime.TryParse(bd, out playerBirthday))
            {
                _dataPageOtherMenuAgreementTop.buttonObject.SetActive(true);
                _dataPageOtherMenuAgreementTop.labelObject.SetActive(false);
            }
            else
            {
                _dataPageOtherMenuAgreementTop.buttonObject.SetActive(false);
                _dataPageOtherMenuAgreementTop.labelObject.SetActive(true);
            }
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
            return TransitMode.OtherMenu_Agreement_Top == transitMode;
        }
        public void Open()
        {
            mpb.sm.TransitTo(TransitMode.OtherMenu_Agreement_Top, false);
        }
        /// <summary>
        /// Stores the new on state, clears prevTween and pushes the state to every tween on the
        /// page; if tweens is null, only the flag changes. The other pages repeat this same
        /// override.
        /// </summary>
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }
    /// <summary>
    /// Label that shows the player's birthday as year and month.
    /// </summary>
    [Serializable]
    public class DataPageOtherMenuBirthdayConfirm
    {
        public UILabel birthdayLabel;
    }
    [Serializable]
    public class PageOtherMenuBirthdayConfirm : PageBase
    {
        /// <summary>
        /// Unit suffixes shown after the year and the month; filled from language data on the first
        /// Start and reused after that.
        /// </summary>
        string strYear = string.Empty;
        string strMonth = string.Empty;
        DataPageOtherMenuBirthdayConfirm _dataPageOtherMenuBirthdayConfirm { get { return ompm.dataPageOtherMenuBirthdayConfirm; } }
        public PageOtherMenuBirthdayConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
        public override void Start()
        {
            base.Start();

            // The lookup runs only while the cached string is empty, so each page instance fetches
            // it once.
            if (strYear.Equals(string.Empty))
            {
                strYear = mpb.ed.GetLanguageData("comnon_name_470");
            }
            if (strMonth.Equals(string.Empty))
            {
                strMonth = mpb.ed.GetLanguageData("comnon_name_471");
            }

            DateTime playerBirthday;
            string bd = mpb.ed.getPlayerBirthday;
            // Example: a stored birthday of 2001-04-15 gives "2001" + strYear + "4" + strMonth.
            // The month has no leading zero and the day is dropped. If parsing fails, the label
            // keeps whatever text it already had.
            if (DateTime.TryParse(bd, out playerBirthday))
            {
                _dataPageOtherMenuBirthdayConfirm.birthdayLabel.text = playerBirthday.Year + strYear + playerBirthday.Month + strMonth;
            }
            else
            {
            }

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
            return TransitMode.OtherMenu_BithDayConfirm == transitMode;
        }
        public void Open()
        {
            mpb.sm.TransitTo(TransitMode.OtherMenu_BithDayConfirm, false);
        }
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }
    /// <summary>
    /// Page with no data of its own; besides the shared on-state handling, it only answers to
    /// OtherMenu_ClipBoardCopy.
    /// </summary>
    [Serializable]
    public class PageOtherMenuClipBoardCopy : PageBase
    {
        public PageOtherMenuClipBoardCopy(ManagerPageBase mpb, Transform root) : base(mpb, root)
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
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_ClipBoardCopy == transitMode;
        }
        public void Open()
        {
            mpb.sm.TransitTo(TransitMode.OtherMenu_ClipBoardCopy, false);
        }
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }

    [Serializable]
    public class PageOtherMenuCopyRight : PageBase
    {
        public PageOtherMenuCopyRight(ManagerPageBase mpb, Transform root) : base(mpb, root)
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
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_CopyRight == transitMode;
        }
        public void Open()
        {
            mpb.sm.TransitTo(TransitMode.OtherMenu_CopyRight, false);
        }
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }
    /// <summary>
    /// rootParent carries the UIPanel that clips and hosts the generated help content; the two
    /// prefabs are instantiated under it once per text or image segment.
    /// </summary>
    [Serializable]
    public class DataDescription
    {
        public GameObject rootParent;
        public UILabel title;//ページのタイトル
        public GameObject descriptionLabelPrehab;
        public GameObject helpTexturePrehab;//絵のオブジェクト
    }
    /// <summary>
    /// Builds the help text for the selected sub entry as a vertical stack of labels and images,
    /// and tears it down on End.
    /// </summary>
    [Serializable]
    public class PageOtherMenuHelpDescription : PageBase
    {
        /// <summary>
        /// Set by Start and cleared by End, so the content is rebuilt each time the page is entered
        /// but not twice while it stays open.
        /// </summary>
        bool IsInit;
        /// <summary>
        /// One generated segment. textureName stays null for labels, and
        /// CreateHelpDescriptionObject relies on that to choose which object to create.
        /// </summary>
        public class HelpDescriptionObject
        {
            public PageOtherMenuHelpDescription.ObjectType objectType; //ラベルか画像テクスチャ
            public GameObject gameObject;
            public string labelString;
            public string textureName;
        }
        public enum ObjectType
        {
            Label,   //ラベル
            Sprite,  //画像テクスチャ
        }
        public PageOtherMenuHelpDescription(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
        private OtherMenuPageManager.DataDescription dataDescription { get { return ompm.dataDescription; } }
        public override void Start()
        {
            base.Start();
            if (IsInit)
            {
                return;
            }
            IsInit = true;


            //ヘルプの説明を設定
            dataDescription.rootParent.transform.localPosition = new Vector3(-1f, 80f);           //初期位置設定

            // The panel's clip offset is zeroed along with the fixed root position above, so a
            // reopened page starts from its unscrolled view before new children are added.
            dataDescription.rootParent.GetComponent<UIPanel>().clipOffset = new Vector2(0f, 0f);   //スクロールしないように設定

            // The selection is held by the HelpSub list, so a sub entry must have been chosen
            // before this page opens.
            HelpSubDirectory select = ompm.getSelectHelpSubDirectory();

            dataDescription.title.text = SingleObject<ExternalData>.instance.GetLanguageData(select.TitleLangId);            //ヘッダーに表示
            string text = SingleObject<ExternalData>.instance.GetLanguageData(select.LangId);
            // inputs is the whole text cut at the markers; inputsT is just the image names, in
            // order. Example: "Intro[(2D)tex1]Body" gives inputs [Intro, tex1, Body] and inputsT
            // [tex1].
            List<string> inputs = GetSplitText(text);
            List<string> inputsT = GetTextureNameList(text);

            List<HelpDescriptionObject> _helpDescriptionList = new List<HelpDescriptionObject>();

            // countT walks through inputsT in step with inputs, so images are matched in the order
            // they appear.
            int countT = 0;
            for (int i = 0; i < inputs.Count; i++)
            {
                HelpDescriptionObject desc = new HelpDescriptionObject();

                // A segment becomes a sprite when it equals the next pending texture name; every
                // other segment becomes a label carrying its own text.
                if (countT < inputsT.Count && inputs[i].Equals(inputsT[countT]))
                {
                    desc.objectType = ObjectType.Sprite;
                    desc.textureName = inputsT[countT];
                    countT++;
                }
                else
                {
                    desc.labelString = inputs[i];
                    desc.objectType = ObjectType.Label;
                }
                _helpDescriptionList.Add(desc);
            }

            // The list is built in text order, which is also the top-to-bottom order used when
            // positioning.
            CreateHelpDescriptionObject(_helpDescriptionList);
        }
        public override void End()
        {
            base.End();

            NGUITools.DestroyChildren(dataDescription.rootParent.transform);      //終了したら生成したやつを削除する！
            // Cleared after the children are destroyed, so the next Start rebuilds from whatever
            // sub entry is selected then.
            IsInit = false;
        }
        public override void Update()
        {
            base.Update();
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_HelpDescription == transitMode;
        }
        public void Open()
        {
            mpb.sm.TransitTo(TransitMode.OtherMenu_HelpDescription, false);
        }
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }

        /// <summary>
        /// 指定テキストを"[(2D)"と"]"で区切って分割する
        /// </summary>
        /// <param name="text">指定テキスト</param>
        /// <returns>分割した文字列のList</returns>
        private List<string> GetSplitText(string text)
        {
            List<string> ret = new List<string>();

            string[] seiketsu = new string[] { "[(2D)" };
            string[] seiketsuSakujo = new string[] { "]" };

            // RemoveEmptyEntries drops the empty piece before a leading marker and between
            // back-to-back markers. Together with the inner split, this means no segment is an
            // empty string.
            string[] process = text.Split(seiketsu, System.StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < process.Length; i++)
            {
                string[] result = process[i].Split(seiketsuSakujo, System.StringSplitOptions.RemoveEmptyEntries);
                for (int n = 0; n < result.Length; n++)
                {
                    ret.Add(result[n]);
                }
            }
            return ret;
        }

        /// <summary>
        /// 抽出した文字列からテクスチャの名前のみを抽出する
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private List<string> GetTextureNameList(string text)
        {
            List<string> ret = new List<string>();

            string[] seiketsu = new string[] { "[(2D)" };
            string[] seiketsuSakujo = new string[] { "]" };

            string[] process = text.Split(seiketsu, System.StringSplitOptions.RemoveEmptyEntries);

            // If the text does not start with a marker, process[0] is plain text before the first
            // image, so it is skipped. Each later piece begins with an image name that ends at its
            // first ']'. Example: "[(2D)a]x[(2D)b]" starts at index 0 and yields [a, b].
            for (int i = text.StartsWith(seiketsu[0], StringComparison.Ordinal) ? 0 : 1; i < process.Length; i++)
            {
                string[] result = process[i].Split(seiketsuSakujo, System.StringSplitOptions.RemoveEmptyEntries);
                ret.Add(result[0]);
            }
            return ret;
        }

        /// <summary>
        /// HelpDescriptionObjectリストからラベルと画像を生成して並べる
        /// </summary>
        /// <param name="_helpDescriptionList"></param>
        private void CreateHelpDescriptionObject(List<HelpDescriptionObject> _helpDescriptionList)
        {
            // Heights are summed from each object's BoxCollider y size, which the two Create
            // methods set to the content height.
            int totalHeight = 0;

            for (int i = 0; i < _helpDescriptionList.Count; i++)
            {
                if (_helpDescriptionList[i].textureName == null)
                {
                    _helpDescriptionList[i].gameObject = CreateHelpLabel(_helpDescriptionList[i].labelString);//ラベル
                }
                else
                {
                    _helpDescriptionList[i].gameObject = CreateHelpTexture(_helpDescriptionList[i].textureName);//画像
                }
                totalHeight += (int)_helpDescriptionList[i].gameObject.GetComponent<BoxCollider>().size.y; //生成したものの高さを計算する
            }

            // If everything fits inside the panel's clip height (baseClipRegion.w), the colliders
            // are removed. Example: items 100 and 150 tall in a 300-high region total 250, so all
            // colliders go.
            if (totalHeight < dataDescription.rootParent.GetComponent<UIPanel>().baseClipRegion.w)
            {
                for (int i = 0; i < _helpDescriptionList.Count; i++)
                {
                    UnityEngine.Object.Destroy(_helpDescriptionList[i].gameObject.GetComponent<BoxCollider>()); //スクロールしたくないのでここを消す
                }
            }

            // The first object stays at y 0, and each later one is placed below the summed
            // UIWidget heights of everything before it. Example: heights 40 and 120 put item 1 at
            // -40 and item 2 at -160. The x of each item follows the panel's clip centre.
            int currentY = 0;
            UIPanel panel = dataDescription.rootParent.GetComponent<UIPanel>();
            for (int i = 1; i < _helpDescriptionList.Count; i++)
            {
                currentY += _helpDescriptionList[i - 1].gameObject.GetComponent<UIWidget>().height;
                _helpDescriptionList[i].gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, -currentY);
            }
        }

        /// <summary>
        /// 文字を生成する処理
        /// </summary>
        /// <param name="description"></param>
        /// <returns></returns>
        private GameObject CreateHelpLabel(string description)
        {
            // The clone is parented under rootParent with unit scale, so its size is not changed
            // by the parent.
            GameObject descLabel = GameObject.Instantiate(dataDescription.descriptionLabelPrehab) as GameObject;
            descLabel.transform.parent = dataDescription.rootParent.transform;
            descLabel.transform.localScale = Vector3.one;

            UIPanel panel = dataDescription.rootParent.GetComponent<UIPanel>();
            UILabel label = descLabel.GetComponent<UILabel>();
            label.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
            label.text = description;
            Vector2 size = label.localSize;
            BoxCollider collider = descLabel.GetComponent<BoxCollider>();
            // Shifting the centre down by half the height makes the collider span from y 0 to
            // -height. For a 60-high label, that is 0 to -60.
            collider.center = new Vector3(0f, -size.y / 2);
            collider.size = new Vector3(size.x, size.y, 1f);

            return descLabel;
        }

        /// <summary>
        /// texture生成する処理
        /// </summary>
        /// <returns></returns>
        private GameObject CreateHelpTexture(string texName)
        {
            GameObject desc = GameObject.Instantiate(dataDescription.helpTexturePrehab) as GameObject;
            desc.transform.parent = dataDescription.rootParent.transform;
            desc.transform.localScale = Vector3.one;

            HelpTexture helpTexture = desc.GetComponent<HelpTexture>();
            UIPanel panel = dataDescription.rootParent.GetComponent<UIPanel>();
            // The texture comes from the HelpTexture component by name. Its height sets the
            // collider height, while the collider width is the full panel width rather than the
            // texture width.
            UITexture texture = helpTexture.GetTexture(texName);
            desc.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
            BoxCollider collider = desc.GetComponent<BoxCollider>();
            collider.center = new Vector3(0f, -texture.localSize.y / 2);
            collider.size = new Vector3(dataDescription.rootParent.GetComponent<UIPanel>().width, texture.localSize.y, 1f);

            return desc;
        }
    }

    /// <summary>
    /// Scroll list that shows the top level of the help directory.
    /// </summary>
    [Serializable]
    public class DataPageOtherHelpMain
    {
        public InfiniteScrollOtherHelpList list;
    }

    [Serializable]
    public class PageOtherMenuHelpMain : PageBase
    {
        DataPageOtherHelpMain pageOtherHelpMain { get { return ompm.dataPageOtherHelpMain; } }
        /// <summary>
        /// The main list is filled once, when the manager creates this page in Start; later visits
        /// only re-enable the scrollbar and reset the scroll position.
        /// </summary>
        public PageOtherMenuHelpMain(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
            pageOtherHelpMain.list.Initialize(mpb.ed.rm.hhdWrapper.GetHelpData2.m_wrapperData.m_mainDirectory);  //ヘルプ00画面
        }

        public override void Start()
        {
            base.Start();

            pageOtherHelpMain.list.SetActiveScrollBar(true);
            pageOtherHelpMain.list.ResetScrollPosition();
        }
        public override void End()
        {
            base.End();

            // Hides the scrollbar while the page is inactive; Start turns it back on.
            pageOtherHelpMain.list.SetActiveScrollBar(false);
        }
        public override void Update()
        {
            base.Update();
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_HelpMain == transitMode;
        }
        public void Open()
        {
            mpb.sm.TransitTo(TransitMode.OtherMenu_HelpMain, false);
        }
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }

    /// <summary>
    /// Scroll list for the sub entries of the chosen main help item; its selection feeds
    /// HelpDescription.
    /// </summary>
    [Serializable]
    public class DataPageOtherHelpSub
    {
        public InfiniteScrollOtherHelpList list;
    }

    [Serializable]
    public class PageOtherMenuHelpSub : PageBase
    {
        /// <summary>
        /// Reset by End, so every visit rebuilds the sub list from the main entry chosen at that
        /// time.
        /// </summary>
        bool IsInit;
        DataPageOtherHelpSub pageOtherHelpSub { get { return ompm.dataPageOtherHelpSub; } }
        public PageOtherMenuHelpSub(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
        public override void Start()
        {
            base.Start();

            if (!IsInit)
            {
                // Reads the HelpMain list's current selection, so that list must have one before
                // this page starts.
                pageOtherHelpSub.list.Initialize(ompm.getSelectHelpMainDirectory().m_subDirectory);
                IsInit = true;
            }

            pageOtherHelpSub.list.SetActiveScrollBar(true);
            pageOtherHelpSub.list.ResetScrollPosition();
        }
        public override void End()
        {
            base.End();

            IsInit = false;

            pageOtherHelpSub.list.SetActiveScrollBar(false);
        }
        public override void Update()
        {
            base.Update();
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_HelpSub == transitMode;
        }
        public void Open()
        {
            mpb.sm.TransitTo(TransitMode.OtherMenu_HelpSub, false);
        }
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }
    /// <summary>
    /// Labels for the account's public ID and the transfer code.
    /// </summary>
    [Serializable]
    public class DataPageOtherMenuInheritData
    {
        public UILabel UserIdValue;
        public UILabel SecretCodeValue;

    }
    [Serializable]
    public class PageOtherMenuInheritData : PageBase
    {
        DataPageOtherMenuInheritData pageOtherMenuInheritData { get { return ompm.dataPageOtherMenuInheritData; } }

        public PageOtherMenuInheritData(ManagerPageBase mpb, Transform root) : base(mpb, root)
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
            // Filled on the update where the page has just turned on, showing publishCode from the
            // latest OK Publish response, which is stored before the transit that opens this page.
            if (isOnChanged && isOn)
            {
                ompm.dataPageOtherMenuInheritData.SecretCodeValue.text = ompm.publishCode;
                ompm.dataPageOtherMenuInheritData.UserIdValue.text = ompm.ed.getPublicId.ToString();
            }
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_InheritData == transitMode;
        }
        public void Open()
        {
            mpb.sm.TransitTo(TransitMode.OtherMenu_InheritData, false);
        }
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }
    [Serializable]
    public class PageOtherMenuInheritTop : PageBase
    {
        public PageOtherMenuInheritTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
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
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_Inherit_Top == transitMode;
        }
        public void Open()
        {
            mpb.sm.TransitTo(TransitMode.OtherMenu_Inherit_Top, false);
        }
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }
    /// <summary>
    /// Labels for paid and free jewel counts, plus a button that opens the usage history.
    /// </summary>
    [Serializable]
    public class DataPageOtherMenuJewellConfirm
    {
        public UILabel JewellValue;
        public UILabel FreeJewellValue;
        public CommonButtonSetting useJewelHistoryButton;
    }
    [Serializable]
    public class PageOtherMenuJewelConfirm : PageBase
    {
        public PageOtherMenuJewelConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        private OtherMenuPageManager.DataPageOtherMenuJewellConfirm pageOtherMenuJewellConfirm { get { return ompm.dataPageOtherMenuJewellConfirm; } }
        public override void Start()
        {
            base.Start();

            // Outside the Japan ROM, the history button is destroyed and the field is nulled. The
            // null check makes this happen once, and OnClickOpenUseJewelHistory can no longer be
            // reached from that button.
            if (!SystemConfig.isJapanRom && pageOtherMenuJewellConfirm.useJewelHistoryButton != null)
            {
                UnityEngine.Object.DestroyObject(pageOtherMenuJewellConfirm.useJewelHistoryButton.gameObject);
                pageOtherMenuJewellConfirm.useJewelHistoryButton = null;
            }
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
                //99999999で上限
                if (mpb.ed.userInfo.playerData.u_status.stone_purchase > 99999999u)
                {
                    // Counts above 99999999 are clamped for display. Example: 123456789 shows as
                    // 99999999, while 99999999 itself is not greater and prints as is.
                    ompm.dataPageOtherMenuJewellConfirm.JewellValue.text = 99999999u.ToString();
                }
                else
                {
                    ompm.dataPageOtherMenuJewellConfirm.JewellValue.text = mpb.ed.userInfo.playerData.u_status.stone_purchase.ToString();
                }
                    
                // The free-jewel count gets the same clamp as the paid count.
                if (mpb.ed.userInfo.playerData.u_status.stone_free > 99999999u)
                {
                    ompm.dataPageOtherMenuJewellConfirm.FreeJewellValue.text = 99999999u.ToString();
                }
                else
                {
                    ompm.dataPageOtherMenuJewellConfirm.FreeJewellValue.text = mpb.ed.userInfo.playerData.u_status.stone_free.ToString();
                }
            }
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_JewelConfirm == transitMode;
        }
        public void Open()
        {
            mpb.sm.TransitTo(TransitMode.OtherMenu_JewelConfirm, false);
        }
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }

    /// <summary>
    /// Widget references for one login-bonus cell.
    /// </summary>
    [Serializable]
    public class LoginConfirmGridItem
    {
        public UISprite itemSprite;
        public UILabel itemNum;
        public UILabel loginDayLabel;
        public UISprite stampSprite;
    }
    /// <summary>
    /// loginTotalGridItems collects the created LoginBonusItem instances; End and Update iterate
    /// over it.
    /// </summary>
    [Serializable]
    public class DataPageOtherMenuLoginConfirm
    {
        public UILabel totalLoginValue;
        //export
        public UIGrid loginTotalGrid;
        public List<LoginBonusItem> loginTotalGridItems;
        public GameObject loginBonusItemPrefab;
    }
    [Serializable]
    public class PageOtherMenuLoginConfirm : PageBase
    {
        private bool IsInit;
        /// <summary>
        /// The grid is built once, here at construction, in the order that
        /// m_loginbonus_total.Values yields. Entries are gathered in blocks of four. When a block
        /// is full and the player's total login already exceeds the next entry's login_count, the
        /// block is discarded and that entry is skipped. After the fifth entry is kept, cnt passes
        /// 4, so every remaining entry is kept.
        /// </summary>
        public PageOtherMenuLoginConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
            int cnt = 0;
            List<LoginBonusTotalData> loginbonusList = new List<LoginBonusTotalData>();
            cnt = 0;
            // Example with login_count 1..20 and a total of 10: entries 1-4 are dropped and entry
            // 5 is skipped. Entries 6-10 and then 11-20 are kept, so the grid shows 6-15.
            foreach(LoginBonusTotalData data in mpb.nm.startUpData.m_loginbonus_total.Values)
            {
                if (cnt == 4 && mpb.ed.getPlayerTotalLogin > data.login_count)
                {
                    cnt = 0;
                    loginbonusList.Clear();
                }
                else
                {
                    loginbonusList.Add(data);
                    cnt++;
                }
            }
            cnt = 0;
            foreach(LoginBonusTotalData data in loginbonusList)
            {
                // Caps the grid at ten items, created while cnt runs from 0 to 9.
                if(cnt > 9)
                {
                    break;
                }

                // The item whose login_count equals the player's total is flagged as today; Update
                // starts its stamp animation.
                bool isToday = (mpb.ed.getPlayerTotalLogin == data.login_count);
                LoginBonusItem tempItem =
                        ResourceManager.CreateObject<LoginBonusItem>(
                              pageOtherMenuLoginConfirm.loginBonusItemPrefab,
                              pageOtherMenuLoginConfirm.loginTotalGrid.transform);
                tempItem.Initialize(isToday, false, data.login_count, data.item_package);
                pageOtherMenuLoginConfirm.loginTotalGridItems.Add(tempItem);
                cnt++;
            }
            // {0:D4} pads to four digits, so 37 shows as 0037. Totals of five or more digits print
            // in full.
            pageOtherMenuLoginConfirm.totalLoginValue.text =
            string.Format("{0:D4}", ompm.ed.getPlayerTotalLogin);
            pageOtherMenuLoginConfirm.loginTotalGrid.enabled = true;
        }
        public DataPageOtherMenuLoginConfirm pageOtherMenuLoginConfirm { get { return ompm.dataPageOtherMenuLoginConfirm; } }
        public override void Start()
        {
            base.Start();
            if (IsInit)
            {
                return;
            }
            IsInit = true;
        }
        public override void End()
        {
            base.End();

            // Destroys the objects listed in each item's animationObjects and empties those lists;
            // the items themselves stay for the next visit. The if(go) test skips entries that are
            // already destroyed.
            foreach(LoginBonusItem loginBonusItem in pageOtherMenuLoginConfirm.loginTotalGridItems)
            {
                foreach(GameObject go in loginBonusItem.animationObjects)
                {
                    if(go)
                    {
                        UnityEngine.Object.DestroyObject(go);
                    }
                }
                loginBonusItem.animationObjects.Clear();
            }
        }
        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                // Each time the page turns on, StampAnimation runs as a coroutine on mpb, and only
                // for today's item.
                foreach(LoginBonusItem loginBonusItem in pageOtherMenuLoginConfirm.loginTotalGridItems)
                {
                    if (!loginBonusItem.isToday)
                    {
                        continue;
                    }
                    mpb.StartCoroutine(loginBonusItem.StampAnimation());
                }
            }
            if (isTweensOnChanged && !isTweensOn())
            {
            }
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_LoginConfirm == transitMode;
        }
        public void Open()
        {
            mpb.sm.TransitTo(TransitMode.OtherMenu_LoginConfirm, false);
        }
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }
    /// <summary>
    /// Empty holder; the privacy page takes its content from the agreement view rather than its own
    /// widgets.
    /// </summary>
    [Serializable]
    public class DataPageOtherMenuPrivacyPolicy
    {
    }
    [Serializable]
    public class PageOtherMenuPrivacyPolicy : PageBase
    {
        DataPageOtherMenuPrivacyPolicy _dataPageOtherMenuPrivacyPolicy { get { return ompm.dataPageOtherMenuPrivacyPolicy; } }

        public PageOtherMenuPrivacyPolicy(ManagerPageBase mpb, Transform root) : base(mpb, root)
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

            // When the page turns on, the agreement view opens with privacy-policy data. Its close
            // callback closes the view and returns to OtherMenu_Top.
            if (isOnChanged && isOn)
            {
                cm.AgreementOpen(mpb.ed.GetPrivacyPolicyData(), () =>
                {
                    cm.AgreementClose();
                    mpb.sm.TransitTo(TransitMode.OtherMenu_Top, false);
                });
            }
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_PrivacyPolicy == transitMode;
        }
        public void Open()
        {
            mpb.sm.TransitTo(TransitMode.OtherMenu_PrivacyPolicy, false);
        }
    }
    /// <summary>
    /// Dialog settings plus the name input field and a caution label passed into the dialog.
    /// </summary>
    [Serializable]
    public class DataPageOtherMenuRename : CommonDialogSetting
    {
        //export
        public UIInput InputName;
        public UILabel CautionLabel;
    }
    [Serializable]
    public class PageOtherMenuRename : PageBase
    {
        DataPageOtherMenuRename pageOtherMenuRename { get { return ompm.dataPageOtherMenuRename; } }

        public PageOtherMenuRename(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
        public override void Start()
        {
            base.Start();


            // The dialog is created on the first Start. Its confirm action is
            // OnClickNameChangeButton, and its message is three language entries joined by
            // newlines.
            if (pageOtherMenuRename.window == null)
            {
                pageOtherMenuRename.CreateWindow(ompm.rootPageOtherMenuRename,
                    new Action(ompm.OnClickNameChangeButton), null, pageOtherMenuRename.CautionLabel);
                pageOtherMenuRename.SetState(string.Empty,
                    mpb.ed.GetLanguageData("ui_other_0045") + "\n" + mpb.ed.GetLanguageData("ui_other_0046") + "\n" + mpb.ed.GetLanguageData("ui_other_0047"),
                    mpb.ed.GetLanguageData("common_name_253"), null);
                pageOtherMenuRename.window.buttons[0].baseBg.width = 240;

                pageOtherMenuRename.UpdateUI();
            }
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
            return TransitMode.OtherMenu_Rename == transitMode;
        }
        public void Open()
        {
            mpb.sm.TransitTo(TransitMode.OtherMenu_Rename, false);
        }
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }
    /// <summary>
    /// Confirmation dialog settings with the label that shows the proposed name.
    /// </summary>
    [Serializable]
    public class DataPageOtherMenuRenameConfirm : CommonDialogSetting
    {
        //export
        public UILabel NameLabel;
    }
    [Serializable]
    public class PageOtherMenuRenameConfirm : PageBase
    {
        DataPageOtherMenuRenameConfirm pageOtherMenuRenameConfirm { get { return ompm.dataPageOtherMenuRenameConfirm; } }

        public PageOtherMenuRenameConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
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
                // The window is created on the first activation, but its text is rebuilt on every
                // activation. This lets it show the current InputName value, which
                // OnClickNameChangeButton has already stripped of whitespace and cut to eight
                // characters.
                if (pageOtherMenuRenameConfirm.window == null)
                {
                    // Accepting leads to OnClickRenameConfirmButton, which sends the request, and
                    // declining leads to OnClickRenameDenyButton, which returns to Rename.
                    pageOtherMenuRenameConfirm.CreateWindow(ompm.rootPageOtherMenuRenameConfirm,
                        new Action(ompm.OnClickRenameConfirmButton), new Action(ompm.OnClickRenameDenyButton), pageOtherMenuRenameConfirm.NameLabel);
                }

                pageOtherMenuRenameConfirm.SetState(string.Empty, mpb.ed.GetLanguageData("ui_other_0050") + "\n" + ompm.dataPageOtherMenuRename.InputName.value + "\n" + mpb.ed.GetLanguageData("ui_other_0051"), string.Empty, string.Empty, null, null);
                pageOtherMenuRenameConfirm.UpdateUI();
            }
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_RenameConfirm == transitMode;
        }
        public void Open()
        {
            mpb.sm.TransitTo(TransitMode.OtherMenu_RenameConfirm, false);
        }
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }
    /// <summary>
    /// Empty holder; like the privacy page, this page shows its content through the agreement view.
    /// </summary>
    [Serializable]
    public class DataPageOtherMenuRightsExpression
    {
    }
    [Serializable]
    public class PageOtherMenuRightsExpression : PageBase
    {
        public PageOtherMenuRightsExpression(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
        DataPageOtherMenuRightsExpression _dataPageOtherMenuRightsExpression { get { return ompm.dataPageOtherMenuRightsExpression; } }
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

            // Same flow as the privacy page, but with rights-expression data: open on activation,
            // then close and return to OtherMenu_Top.
            if (isOnChanged && isOn)
            {
                cm.AgreementOpen(mpb.ed.GetRightsExpressionData(), () =>
                {
                    cm.AgreementClose();
                    mpb.sm.TransitTo(TransitMode.OtherMenu_Top, false);
                });
            }
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_RightsExpression == transitMode;
        }
        public void Open()
        {
            mpb.sm.TransitTo(TransitMode.OtherMenu_RightsExpression, false);
        }
    }

    [Serializable]
    //設定
    public class PageOtherMenuSetting : PageBase
    {
        /// <summary>
        /// Set by Open before the transit and passed to the settings dialog in Start.
        /// </summary>
        private bool isLanguage;

        public PageOtherMenuSetting(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();

            // The dialog's callback reloads SceneOtherMenu at OtherMenu_Top; End closes the
            // dialog.
            cm.pageManager.OpenMenuSettingDialog(isLanguage, true, () => mpb.sm.LoadScene(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top, false, false));
        }

        public override void End()
        {
            base.End();

            cm.pageManager.CloseMenuSettingDialog();
        }

        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
            }

            if (isTweensOnChanged && !isTweensOn())
            {
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_Setting == transitMode;
        }

        public void Open(bool _isLanguage, Action _callback)
        {
            isLanguage = _isLanguage;

            mpb.sm.TransitTo(TransitMode.OtherMenu_Setting, false);
        }

        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }


    /// <summary>
    /// Scroll list of the top menu's icons.
    /// </summary>
    [Serializable]
    public class DataPageOtherMenu
    {
        public InfiniteScrollOtherMenuList list;
    }

    [Serializable]
    public class PageOtherMenuTop : PageBase
    {
        DataPageOtherMenu pageOtherMenu { get { return ompm.dataPageOtherMenu; } }
        public PageOtherMenuTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
        public override void Start()
        {
            base.Start();
        }
        public override void End()
        {
            base.End();
            pageOtherMenu.list.SetActiveScrollBar(false);
        }
        public override void Update()
        {
            base.Update();

            // On each activation the icon list is rebuilt from
            // GameConfig.releaseOtherMenuIconList. The rename input is prefilled with the current
            // player name, so the Rename page opens showing it.
            if (isOnChanged && isOn)
            {
                pageOtherMenu.list.Initialize(GameConfig.releaseOtherMenuIconList);
                pageOtherMenu.list.SetActiveScrollBar(true);
                pageOtherMenu.list.ResetScrollPosition();

                ompm.dataPageOtherMenuRename.InputName.text = mpb.ed.getPlayerName;
            }

            if (isTweensOnChanged && !isTweensOn())
            {
            }
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_Top == transitMode;
        }
        public void Open()
        {
            // Opening the top reloads the whole SceneOtherMenu scene at OtherMenu_Top, where the
            // other pages use a transit.
            mpb.sm.LoadScene(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top, false, false);
        }
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }

    /// <summary>
    /// Polls once per frame until common systems are initialized. Only then are pages created,
    /// which matters because the HelpMain and LoginConfirm constructors read shared data
    /// immediately.
    /// </summary>
    public IEnumerator Start()
    {
        // Wait systems.
        while (!SceneManager.isInitializeCommon)
        {
            yield return null;
        }

        // Each statement assigns the new page to its field and registers it with pages in the same
        // expression.
        pages.AddPage<PageOtherMenuTop>(
			pageOtherMenuTop = 
			new PageOtherMenuTop(this, rootPageOtherMenuTop));
				
			pages.AddPage<PageOtherMenuJewelConfirm>(
			pageOtherMenuJewelConfirm = 
			new PageOtherMenuJewelConfirm(this, rootPageOtherMenuJewelConfirm));
				
			pages.AddPage<PageOtherMenuLoginConfirm>(
			pageOtherMenuLoginConfirm = 
			new PageOtherMenuLoginConfirm(this, rootPageOtherMenuLoginConfirm));
		pages.AddPage<PageOtherMenuRename>(
				pageOtherMenuRename =
				new PageOtherMenuRename(this, rootPageOtherMenuRename));

		pages.AddPage<PageOtherMenuRenameConfirm>(
				pageOtherMenuRenameConfirm =
				new PageOtherMenuRenameConfirm(this, rootPageOtherMenuRenameConfirm));

		pages.AddPage<PageOtherMenuSetting>(
        	pageOtherMenuSetting = 
        	new PageOtherMenuSetting(this, rootPageOtherMenuSetting));
			
		pages.AddPage<PageOtherMenuHelpMain>(
        	pageOtherMenuHelpMain = 
        	new PageOtherMenuHelpMain(this, rootPageOtherMenuHelpMain));
			
		pages.AddPage<PageOtherMenuHelpSub>(
        	pageOtherMenuHelpSub = 
        	new PageOtherMenuHelpSub(this, rootPageOtherMenuHelpSub));	


        pages.AddPage<PageOtherMenuHelpDescription>(
			pageOtherMenuHelpDescription = 
            new PageOtherMenuHelpDescription(this, rootPageOtherMenuHelpDescription));

        
			
		pages.AddPage<PageOtherMenuInheritTop>(
			pageOtherMenuInheritTop = 
			new PageOtherMenuInheritTop(this, rootPageOtherMenuInheritTop));
				
			pages.AddPage<PageOtherMenuInheritData>(
			pageOtherMenuInheritData = 
			new PageOtherMenuInheritData(this, rootPageOtherMenuInheritData));
				
			pages.AddPage<PageOtherMenuCopyRight>(
			pageOtherMenuCopyRight = 
			new PageOtherMenuCopyRight(this, rootPageOtherMenuCopyRight));
				
			pages.AddPage<PageOtherMenuAgreementTop>(
			pageOtherMenuAgreementTop =
			new PageOtherMenuAgreementTop(this, rootPageOtherMenuAgreementTop));
                
		pages.AddPage<PageOtherMenuBirthdayConfirm>(
				pageOtherMenuBithdayConfirm =
				new PageOtherMenuBirthdayConfirm(this, rootPageOtherMenuBirthdayConfirm));
				
			pages.AddPage<PageOtherMenuPrivacyPolicy>(
			pageOtherMenuPrivacyPolicy = 
			new PageOtherMenuPrivacyPolicy(this, rootPageOtherMenuPrivacyPolicy));
				
			pages.AddPage<PageOtherMenuRightsExpression>(
			pageOtherMenuRightsExpression = 
			new PageOtherMenuRightsExpression(this, rootPageOtherMenuRightsExpression));
        
        // After the fade, the starting page is chosen by CheckStartTransitMode from OtherMenu_Top
        // and ed.transitParam, and then isReady is set.
        cm.SceneFadeOut(
			() => 
			{
				TransitPage(CheckStartTransitMode(TransitMode.OtherMenu_Top, ed.transitParam));
				isReady = true;
			});
        yield break;
    }

    /// <summary>
    /// Performs the same fade and start transit as Start, but only when common initialization has
    /// already finished; otherwise Start's wait loop covers it.
    /// </summary>
    private void OnEnable()
    {
        // NOTE:初期化に時間がかかる可能性があるため
        if (SceneManager.isInitializeCommon)
        {
            cm.SceneFadeOut(
                () =>
                {
                    TransitPage(CheckStartTransitMode(
                        TransitMode.OtherMenu_Top, ed.transitParam));
                    isReady = true;
                });
        }
    }

    public override void Awake()
    {
        base.Awake();
        // Registers this manager's scene as SceneOtherMenu before Start runs.
        SetParam(SceneList.SceneOtherMenu);
    }

    protected override void Update()
    {
        base.Update();
    }

    public void OnClickConfirmAgreementButton()
    {
		// These four handlers each open a common menu list through UIManager, one list type per
		// handler.
		SingleObject<UIManager>.instance.OnClickSelectOtherMenu(CommonMenuType.AcceptList);

    }
    public void OnClickConfirmBirthdayButton()
    {
        //誕生日確認
		SingleObject<UIManager>.instance.OnClickSelectOtherMenu(CommonMenuType.BirthDayList);
    }
    public void OnClickConfirmQuotientButton()
    {
        //交換所利用限度額の確認
		SingleObject<UIManager>.instance.OnClickSelectOtherMenu(CommonMenuType.CentreOfExchangeCreditLimitList);

    }
    public void OnClickConfirmSettlementButton()
    {
        //決済で利用するお客様の情報の取り扱いについて
		SingleObject<UIManager>.instance.OnClickSelectOtherMenu(CommonMenuType.InfomationHandilingList);

    }

    //ゲッター
    public HelpMainDirectory getSelectHelpMainDirectory()
    {
        // Both getters return the selection stored on the list components; HelpSub uses the first
        // and HelpDescription uses the second.
        return dataPageOtherHelpMain.list.selectHelpMainDirectory;
    }
    public HelpSubDirectory getSelectHelpSubDirectory()
    {
        return dataPageOtherHelpSub.list.selectHelpSubDirectory;
    }


    //--------------------------------名前変更stringCheck---------------------------------

    public void OnChangeInputName()
    {
    }

    /// <summary>
    /// An empty input is replaced with the language text for that key. An input longer than eight
    /// characters is cut to its first eight, so "ABCDEFGHIJ" becomes "ABCDEFGH". Lengths count
    /// UTF-16 code units.
    /// </summary>
    public void OnClickSubmitRename()
    {
        string inputName = dataPageOtherMenuRename.InputName.value;

        if (inputName.Length <= 0)
        {
            dataPageOtherMenuRename.InputName.value = ed.GetLanguageData("NARUTO");
        }
        else if (inputName.Length > 8)
        {
            string str = inputName;
            dataPageOtherMenuRename.InputName.value = str.Substring(0, 8);
        }
    }

    //--------------------------------名前変更stringCheck---------------------------------

    public void OnClickNameChangeButton()
    {
        AudioManager audio = SingleObject<AudioManager>.instance;
        audio.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        string[] pattern = { " ", "　", "\t", "\r", "\n" };  // 半角スペース, 全角スペース, タブ, 改行
        string name = dataPageOtherMenuRename.InputName.value;
        foreach (string p in pattern)
        {
            name = name.Replace(p, string.Empty);
        }

        // Whitespace is removed everywhere, not only at the ends, so "Ab c" becomes "Abc". An
        // all-whitespace input ends up empty and opens the error dialog instead of the confirm
        // page.
        if (name.Length <= 0)
        {
            OpenNameInputErrorDialog();
        }
        else if (name.Length > 8)
        {
            // Cut to eight code units and written back to the input, so RenameConfirm shows and
            // later sends the shortened name.
            string str = name;
            name = str.Substring(0, 8);
            dataPageOtherMenuRename.InputName.value = name;
            sm.TransitTo(TransitMode.OtherMenu_RenameConfirm, false);
        }
        else
        {
            // Writing the cleaned name back to the input matters because RenameConfirm and the
            // confirm handler both read InputName.value.
            dataPageOtherMenuRename.InputName.value = name;
            sm.TransitTo(TransitMode.OtherMenu_RenameConfirm, false);
        }
    }

    public void OnClickRenameDenyButton()
    {
        AudioManager audio = SingleObject<AudioManager>.instance;
        audio.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
        // Returns to the input page with the typed name still in the field.
        sm.TransitTo(TransitMode.OtherMenu_Rename, false);
    }

    public void OnClickRenameConfirmButton()
    {
        AudioManager audio = SingleObject<AudioManager>.instance;
        audio.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        string strNewName = dataPageOtherMenuRename.InputName.value;

        // A local NG-word check runs first, keyed by the current language; a hit shows the error
        // dialog and returns without any network request.
        if (SingleObject<ResourceManager>.instance.IsNgWord(ed.language.ToString(), strNewName))
        {
            OpenNameInputErrorDialog();
            return;
        }

        nm.Name(strNewName, (res) =>
        {
            switch ((StatusCode)res.status_code)
            {
                case StatusCode.OK:
                    // On OK the new name is stored in the player data, saved, and copied to the
                    // multiplayer local player before the completion dialog appears; closing that
                    // dialog returns to OtherMenu_Top.
                    ed.userInfo.playerData.player_name = strNewName;
                    ed.userInfo.Save();
                    SingleObject<MultiplayManager>.instance.LocalPlayer.Name = strNewName;

                    cm.pageManager.pageConfirmFrameWindow.Open(string.Empty
                        , ed.GetLanguageData("ui_other_0054")
                        , string.Empty, (closeDialog) =>
                    {
                        closeDialog();
                        sm.TransitTo(TransitMode.OtherMenu_Top, false);
                    }, true);
                    break;
                // An NG word that only the server detects leads to the same error dialog as the
                // local check.
                case StatusCode.ContainedNgwordPlayerName:
                    OpenNameInputErrorDialog();
                    break;

                // Any other status shows the network-conflict dialog, and confirming it loads the
                // boot scene.
                default:
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) =>
                    {
                        dialogYes(); SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                    });
                    break;
            }
        });
    }

    private void OpenNameInputErrorDialog()
    {
        // The first message is coloured with NGUI's [RRGGBBAA] markup, which [-] closes. Closing
        // the dialog returns to Rename.
        cm.pageManager.pageConfirmFrameWindow.Open(string.Empty
            , "[a00000ff]" + ed.GetLanguageData("ui_other_0055") + "[-]\n\n" + ed.GetLanguageData("ui_other_0056")
            , string.Empty, (closeDialog) =>
            {
                closeDialog();
                sm.TransitTo(TransitMode.OtherMenu_Rename, false);
            }, true);
    }

    public void OnClickRenameCompleteOkButton()
    {
        AudioManager audio = SingleObject<AudioManager>.instance;
        audio.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        sm.TransitTo(TransitMode.OtherMenu_Top, false);
    }

    public void OnClickRenameErrorOkButton()
    {
        AudioManager audio = SingleObject<AudioManager>.instance;
        audio.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        sm.TransitTo(TransitMode.OtherMenu_Rename, false);
    }


    /// <summary>
    /// データ引き継ぎで発行をボタンをおした時（クリップボードにコピーをしよう・OKを押したとき）
    /// </summary>
    public void OnClickInheritConfirmOK()
    {
        AudioManager audio = SingleObject<AudioManager>.instance;
        audio.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // The response is cast to ResPublish only on OK. The code is stored before the transit so
        // that InheritData's first active update can read it. A ServiceUnavailableTransfer status
        // shows the maintenance dialog, and any other status shows the network-conflict dialog;
        // both return to OtherMenu_Top.
        nm.Publish((res) =>
        {
            switch ((StatusCode)res.status_code)
            {
                case StatusCode.OK:
                    this.publishCode = ((NetworkManager.ResPublish)res).transfer_code;
                    sm.TransitTo(TransitMode.OtherMenu_InheritData, false);
                    break;
                case StatusCode.ServiceUnavailableTransfer:
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.Maintenance, (closeDialog) => { closeDialog(); sm.TransitTo(TransitMode.OtherMenu_Top, false); });
                    break;
                default:
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (closeDialog) => { closeDialog(); sm.TransitTo(TransitMode.OtherMenu_Top, false); });
                    break;
            }
        });
    }

    public void OnClickInheritDataOK()
    {
        AudioManager audio = SingleObject<AudioManager>.instance;
        audio.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        sm.TransitTo(TransitMode.OtherMenu_Top, false);
    }

    public void OnClickInheritDataCopyButton()
    {
        AudioManager audio = SingleObject<AudioManager>.instance;
        audio.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // ID and code are joined on two lines. Any exception from ClipboardHelper is caught and
        // reported with the IdCopyError dialog.
        string strCopy = ed.getPublicId + "\n" + publishCode;
        try
        {
            ClipboardHelper.SetClipBoard(strCopy);
            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.IdCopySuccess, (closeDialog) => { closeDialog(); });
        }
        catch
        {
            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.IdCopyError, (closeDialog) => { closeDialog(); });
        }
    }

    //・メールで送信
    //・メール送信画面に飛ぶ
    public void OnClickInheritDataSendMailButton()
    {
        AudioManager audio = SingleObject<AudioManager>.instance;
        audio.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        string subject = ed.GetLanguageData("system_480");
        // The format places publishCode at {0} and the public ID at {1}.
        string mainMessage = string.Format(ed.GetLanguageData("system_481"), publishCode, ed.getPublicId);

        // Both parts are percent-encoded so that spaces, newlines and '&' stay inside the mailto
        // URL. No recipient is given, so the To field is left empty.
        mainMessage = System.Uri.EscapeDataString(mainMessage);//Mail本文をEncodeする
        subject = System.Uri.EscapeDataString(subject);//Mail件名をEncodeする

        Application.OpenURL("mailto:?subject=" + subject + "&body=" + mainMessage);
    }

    public void OnClickOtherMenuBirthConfirm()
    {
        AudioManager audio = SingleObject<AudioManager>.instance;
        audio.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // Despite the birthday name, this handler goes to OtherMenu_Agreement_Top rather than
        // OtherMenu_BithDayConfirm.
        sm.TransitTo(TransitMode.OtherMenu_Agreement_Top, false);
    }

    public void OnClickOtherMenuCopyRight()
    {
        AudioManager audio = SingleObject<AudioManager>.instance;
        audio.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        sm.TransitTo(TransitMode.OtherMenu_Top, false);
    }

    public void OnClickOpenUseJewelHistory()
    {
        AudioManager audio = SingleObject<AudioManager>.instance;
        audio.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // Plays the select sound and then opens the jewel history web view through the common
        // manager.
        cm.OpenUseJewelHistoryWebview();
    }
}
