/*
 * Drives the tutorial overlay from a singleton object. It reads the current TutorialData from
 * SceneManager, sets tutorialState by the data's category and hands the page to the
 * TutorialPageManager (tpm) for display. Callers build touch overlays through Set or the separate
 * Set* methods, which create collider, focus, mask and cursor GameObjects on layer 17 under a
 * given parent. Update fires the stored touch callback while InputManager reports a touch.
 * PlayNextPage, PlayTutorialEvent and isPlayNextPage share the nextPage flag and the recorded
 * nowScene, and Destroy removes every overlay object and clears the callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// チュートリアルマネージャー。
/// </summary>
public class TutorialManager : SingleObject<TutorialManager>
{
    // インスペクタで参照するパネル.
    //------------------------------------------------------------
    public TutorialPageManager tpm;
    public UIAtlas focusAtlas;

    /// <summary>
    /// Reference screen size in UI units; TutorialMask adds half of each to hole coordinates
    /// measured from the centre to get pixel positions in its 750x1334 texture.
    /// </summary>
    public const float TutorialWidth = 750;
    public const float TutorialHeight = 1334;

    /// <summary>
    /// Last alpha passed to SetMask, on the 0-255 scale that TutorialMask divides by 255.
    /// </summary>
    public float maskAlpha;
    /// <summary>
    /// Passed to every TutorialFocus created by SetFocus.
    /// </summary>
    public float offset; // オフセット.

    //属性.
    //移動範囲X.
    public float movingRangeX;
    //移動範囲Y.
    public float movingRangeY;


    /// <summary>
    /// リソースマネージャ.
    /// </summary>
    public ResourceManager rm
    {
        get { return SingleObject<ResourceManager>.instance; }
    }

    /// <summary>
    /// Collider, mask and each cursor slot hold at most one object, because their Set* methods
    /// destroy the previous one first; focus objects instead accumulate in tutorialFocus until
    /// DestroyFocus.
    /// </summary>
    protected GameObject tutorialCollider;
    protected GameObject tutorialMask;
    protected GameObject tutorialCursor;
    protected GameObject tutorialCursorHome;
    protected List<GameObject> tutorialFocus = new List<GameObject>();
    /// <summary>
    /// Set by PlayTutorialEventCoroutine from the data category; isTutorialPlay treats Play as
    /// active.
    /// </summary>
    public TutorialState tutorialState = TutorialState.None;

    // Use this for initialization
    IEnumerator Start()
    {
        // Looked up on this same GameObject; most members skip their work while it is null.
        tpm = GetComponent<TutorialPageManager>();
        //チュートリアルページが再生中か.
        nextPage = false;
        //入力用のマネージャ.
        input = InputManager.getInstance;

        // Creates the input manager when none exists yet, so Update has an input source to read.
        if (input == null)
        {
            InputManager.Create();
            input = InputManager.getInstance;
        }

        yield break;
    }

    private InputManager input;

    public enum TutorialState
    {
        None,
        Play,
        Wait,
        End,
        Connect
    }

    /// <summary>
    /// Invoked by Update on frames where the input reports Touch; replaced by Set and
    /// SetTouchCallBack, cleared by Destroy.
    /// </summary>
    protected TouchCallBack touchCallBack;

    /// <summary>
    /// Raised by PlayNextPage and lowered by PlayTutorialEvent; isPlayNextPage exposes it only
    /// after the scene target has moved on.
    /// </summary>
    private bool nextPage = false;

    /// <summary>
    /// Scene target recorded by PlayNextPage and compared with tpm.sm.nowScene.to in
    /// isPlayNextPage; starts at 0.
    /// </summary>
    private uint nowScene = 0;

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {
        // Fires on every frame that reads Touch, not once per press, so the callback runs again on
        // each such frame until it is replaced or cleared.
        if (touchCallBack != null && input.Action == InputManager.TouchAction.Touch)
        {
            touchCallBack();
        }
    }

    public delegate void TouchCallBack();

    /// <summary>
    /// True while a Play-category event runs, or, when ExternalData exists, while tutorial progress
    /// is below 7; progress 6 counts as playing even with state None.
    /// </summary>
    public bool isTutorialPlay
    {
        get
        {
            if (tutorialState == TutorialState.Play)
            {
                return true;
            }
            else
            {
                if (SingleObject<ExternalData>.isInstance == true)
                {
                    if (SingleObject<ExternalData>.instance.getPlayerTutorialProgress < 7)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Forwards a touch to the page manager as if its touch event fired; does nothing without tpm.
    /// </summary>
    public void PlayNextEvent()
    {
        if (tpm != null)
        {
            tpm.OnClickTouchEvent();
        }
        else
        {
        }
    }

    /// <summary>
    /// Returns nextPage only once tpm.sm.nowScene.to differs from the value PlayNextPage recorded:
    /// right after PlayNextPage the two match and it reads false, after the scene target changes it
    /// reads true, and PlayTutorialEvent drops it back to false.
    /// </summary>
    public bool isPlayNextPage
    {
        //リストの最後では無い...かつ、nowSceneから次のシーンに進んだ時に、TrueからFalseに切り替える.
        get
        {
            if (tpm != null && nowScene != tpm.sm.nowScene.to)
            {
                return nextPage;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// チュートリアルページを切り替える.
    /// これを読んだ瞬間に、isPlayNextPageはtrueになり、nowSceneに現在のページを格納し、.
    /// 次のチュートリアルデータを作成する.
    /// 次のチュートリアルデータを再生する.
    /// なので、isPlayNextPageで監視できる.
    /// </summary>
    public void PlayNextPage()
    {
        // The flag and scene target are recorded before the local tutorial data advances, so
        // isPlayNextPage compares against the page being left.
        if (tpm != null)
        {
            nextPage = true;
            nowScene = tpm.sm.nowScene.to;
            tpm.ed.NextLocalTutorial();
        }
        else
        {
        }
    }

    /// <summary>
    /// チュートリアルイベントの開始処理.
    /// </summary>
    public IEnumerator PlayTutorialEventCoroutine()
    {
        //tpmがNullならば、グループ作成時などに出る。次のシーンで呼ばれるので無視...
        if (tpm == null)
        {
            yield break;
        }

        // The category picks the state and which tpm window opens; every branch ends the coroutine
        // at once, so it never spans frames.
        TutorialData data = SingleObject<SceneManager>.instance.getNowPlayTutorialData;

        if (data == null)
        {
            yield break;
        }


        switch ((TutorialDataAsset.Categorys)data.category)
        {
            case TutorialDataAsset.Categorys.StartEvent:
                // StartEvent shows nothing itself: it advances to the next local tutorial entry
                // and restarts this coroutine through PlayTutorialEvent, which also resets
                // nextPage.
                tutorialState = TutorialState.Play;
                SingleObject<TutorialManager>.instance.tpm.ed.NextLocalTutorial();
                SingleObject<TutorialManager>.instance.PlayTutorialEvent();
                yield break;

            case TutorialDataAsset.Categorys.TouchEvent:
            case TutorialDataAsset.Categorys.FocusEvent:
                tutorialState = TutorialState.Play;
                // Touch and focus events open the navi message window, while Wait, EndEvent and
                // Connect use OpenNaviTutorialData.
                tpm.OpenNaviMessageWindow(tpm.ed.transitParam, data);
                yield break;

            case TutorialDataAsset.Categorys.Wait:
                tutorialState = TutorialState.Wait;
                tpm.OpenNaviTutorialData(tpm.ed.transitParam, data);
                yield break;

            case TutorialDataAsset.Categorys.EndEvent:
                // The next scene is requested before the end page opens: progress below 7 loads
                // home, 7 or more loads the connecting scene.
                tutorialState = TutorialState.End;
                //開始から、ここまで行ったら、2回目の押下できないことは分かる(リトライと押下が被る)
                //けど、ラストのイベントが1秒もないことも分かっている.

                if (SingleObject<ExternalData>.instance.getPlayerTutorialProgress < 7)
                {
                    SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneHome, TransitMode.Home_Home, false);
                }
                else
                {
                    SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneConnect, TransitMode.Connect_Connecting, false);
                }
                TutorialEventButton.Reset();
                tpm.OpenNaviTutorialData(tpm.ed.transitParam, data);
                // Writes into the TutorialData object returned by SceneManager, so later reads of
                // that same object see category 6.
                data.category = 6;
                yield break;


            case TutorialDataAsset.Categorys.Connect:
                tutorialState = TutorialState.Connect;
                tpm.OpenNaviTutorialData(tpm.ed.transitParam, data);
                yield break;

            // Unlisted categories leave tutorialState unchanged.
            default:
                yield break;
        }
    }

    public void PlayTutorialEvent()
    {
        //チュートリアルページが切り替わったという情報を取得したときに、わざとFalseに代入しておく.
        nextPage = false;
        // Started with StartCoroutine, so this component must be active; the coroutine finishes
        // within the call.
        StartCoroutine(PlayTutorialEventCoroutine());
    }

    public void CloseTutorialEvent()
    {
        // Closes the page window before removing overlays and the touch callback.
        tpm.CloseNaviWindow();
        Destroy();
    }

    /// <summary>
    /// Builds each requested piece from the same hole rect in the order collider, focus, mask,
    /// cursor, then stores callBack; passing null clears an earlier callback, so touches stop being
    /// forwarded.
    /// </summary>
    public void Set(Transform parent, Rect hole, bool isCollider, bool isFocus, bool isMask, bool isCursor, TouchCallBack callBack = null)
    {
        if (isCollider)
        {
            SetCollider(parent, hole);
        }

        if (isFocus)
        {
            SetFocus(parent, hole);
        }

        if (isMask)
        {
            SetMask(parent, hole);
        }

        if (isCursor)
        {
            SetCursor(parent, hole);
        }

        this.touchCallBack = callBack;
    }

    //----------------------------------------
    // コライダー。
    //----------------------------------------
    public void SetCollider(Transform parent, Rect hole)
    {
        // マスク既存チェック。
        if (this.tutorialCollider != null)
        {
            // DestroyImmediate removes the old collider now rather than at frame end, so only one
            // Collider object exists at a time.
            DestroyImmediate(this.tutorialCollider);
        }

        this.tutorialCollider = new GameObject("Collider");
        this.tutorialCollider.layer = 17;

        TutorialCollider coll = this.tutorialCollider.AddComponent<TutorialCollider>();

        // ペアレント.
        if (parent != null)
        {
            this.tutorialCollider.transform.parent = parent;
            // Placed at the parent's origin; the hole position goes to TutorialCollider instead.
            // Without a parent the object stays at scene root.
            this.tutorialCollider.transform.localPosition = new Vector3(0f, 0f);
            this.tutorialCollider.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }

        //ColliderはWidgetだから、縦は上でいいはず.
        coll.SetCollider(hole);
    }

    //----------------------------------------
    // フォーカス。
    //----------------------------------------

    public void SetFocus(Transform parent, Rect hole, int emphasis = (int)TutorialDataAsset.FocusEmphasis.None)
    {
        //暫定で。
        GameObject go = new GameObject("Focus");
        
        // No earlier focus is removed here, so several highlights can stack until DestroyFocus.
        go.layer = 17;

        TutorialFocus fo = go.AddComponent<TutorialFocus>();

        if (parent != null)
        {
            go.transform.parent = parent;
            // The focus object sits at the hole centre, while collider, mask and cursor sit at the
            // parent origin and take the hole in their own setup.
            go.transform.localPosition = new Vector3(hole.x, hole.y);
            go.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        fo.SetFocus(hole, focusAtlas, offset);
        
        // emphasis arrives as an int and is cast to the enum; values outside the listed cases add
        // no effect.
        switch ((TutorialDataAsset.FocusEmphasis)emphasis)
        {
            case TutorialDataAsset.FocusEmphasis.None:
                break;
            case TutorialDataAsset.FocusEmphasis.Flashing:
                fo.SetFocusAlpha(0.6f);
                break;
            case TutorialDataAsset.FocusEmphasis.Scaling:
                fo.SetFocusScaling(0.6f, 0.6f);
                break;

        }
        
        // Tracked so DestroyFocus can remove every stacked highlight.
        this.tutorialFocus.Add(go);
    }

    //----------------------------------------
    // マスク。
    //----------------------------------------
    public void SetMask(Transform parent, Rect hole, float _maskAlpha = 128f)
    {
        //-----データ設定.-----
        // マスク既存チェック.
        if (this.tutorialMask != null)
        {
            DestroyImmediate(this.tutorialMask);
        }

        this.tutorialMask = new GameObject("Mask");
        this.tutorialMask.layer = 17;

        TutorialMask mask = this.tutorialMask.AddComponent<TutorialMask>();

        // ペアレント.
        if (parent != null)
        {
            this.tutorialMask.transform.parent = parent;
            this.tutorialMask.transform.localPosition = new Vector3(0f, 0f);
            this.tutorialMask.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        // The default 128 becomes alpha 128/255, about 0.5, inside TutorialMask.
        maskAlpha = _maskAlpha;
        mask.SetMask(hole, _maskAlpha);
    }

    public void SetCursor(Transform parent, Rect hole, float rotation = 0)
    {
        Vector2 from = new Vector2(hole.x, hole.y);
        // The cursor moves from the hole position by the movingRange offsets: hole at (100,200)
        // with range (0,50) gives to = (100,250).
        Vector2 to = new Vector2(hole.x + movingRangeX, hole.y + movingRangeY);

        this.SetCursor(parent, from, to, rotation);
    }

    public void SetCursor(Transform parent, Vector2 from, Vector2 to, float rotation = 0)
    {
        // 既存チェック。
        if (this.tutorialCursor != null)
        {
            DestroyImmediate(this.tutorialCursor);
        }

        this.tutorialCursor = new GameObject("Cursor");
        this.tutorialCursor.layer = 17;

        TutorialCursor cursor = this.tutorialCursor.AddComponent<TutorialCursor>();

        // ペアレント.
        if (parent != null)
        {
            this.tutorialCursor.transform.parent = parent;
            this.tutorialCursor.transform.localPosition = new Vector3(0f, 0f);
            this.tutorialCursor.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        // Rotation is set after parenting, so it is relative to the parent.
        this.tutorialCursor.transform.localRotation = Quaternion.Euler(0f, 0f, rotation);

        cursor.SetCursor(from, to, focusAtlas);

        //キャンセルボタン用のカーソル.
        Vector2 centerPos = from + (to - from) / 2;
        // The home cursor stays still at the path's midpoint (from equals to); for (100,200) to
        // (100,250) that is (100,225).
        this.SetCursorHome(parent, centerPos, centerPos, rotation);
    }

    public void SetCursorHome(Transform parent, Vector2 from, Vector2 to, float rotation = 0)
    {
        // 既存チェック。
        if (this.tutorialCursorHome != null)
        {
            DestroyImmediate(this.tutorialCursorHome);
        }

        this.tutorialCursorHome = new GameObject("CursorHome");
        this.tutorialCursorHome.layer = 17;
        // Starts hidden; ChangeCursorHome swaps it with the moving cursor.
        tutorialCursorHome.SetActive(false);

        TutorialCursor cursorHome = this.tutorialCursorHome.AddComponent<TutorialCursor>();

        // ペアレント.
        if (parent != null)
        {
            this.tutorialCursorHome.transform.parent = parent;
            this.tutorialCursorHome.transform.localPosition = new Vector3(0f, 0f);
            this.tutorialCursorHome.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        this.tutorialCursorHome.transform.localRotation = Quaternion.Euler(0f, 0f, rotation);

        cursorHome.SetCursor(from, to, focusAtlas);
    }

    /// <summary>
    /// Shows one of the two cursors: true shows the home cursor and hides the moving one, false the
    /// reverse; a missing one is skipped.
    /// </summary>
    public void ChangeCursorHome(bool flag)
    {
        if (this.tutorialCursorHome!= null)
        {
            this.tutorialCursorHome.SetActive(flag);
        }

        if (this.tutorialCursor != null)
        {
            this.tutorialCursor.SetActive(!flag);
        }
    }

    public void SetTouchCallBack(TouchCallBack callBack)
    {
        this.touchCallBack = callBack;
    }

    /// <summary>
    /// チュートリアルでクリアしているかデータベースから参照する.
    /// </summary>
    /// <returns>The tutorial clear data.</returns>
    /// <param name="_tutorialData">_tutorial data.</param>
    public bool isTutorialClearData(TutorialData _tutorialData)
    {
        // Maps the data's completion kind to a player-record check: Mission passes
        // endTutorialValue to IsMissionClear, PvP counts as done once the PvP point is nonzero,
        // and every other kind, including values outside the enum, asks userInfo.IsPlayAction with
        // that kind.
        switch ((TutorialDataAsset.TutorialEndTutorial)_tutorialData.endTutorial)
        {
            case TutorialDataAsset.TutorialEndTutorial.Mission:
                return SingleObject<ExternalData>.instance.IsMissionClear(_tutorialData.endTutorialValue);
            case TutorialDataAsset.TutorialEndTutorial.Evolve:
                return SingleObject<ExternalData>.instance.userInfo.IsPlayAction(TutorialDataAsset.TutorialEndTutorial.Evolve);
            case TutorialDataAsset.TutorialEndTutorial.PvP:
                return SingleObject<ExternalData>.instance.getPlayerPvPPoint != 0;
            case TutorialDataAsset.TutorialEndTutorial.Sell:
            case TutorialDataAsset.TutorialEndTutorial.Gasha:
            case TutorialDataAsset.TutorialEndTutorial.PresentBox:
            default:
                return SingleObject<ExternalData>.instance.userInfo.IsPlayAction((TutorialDataAsset.TutorialEndTutorial)_tutorialData.endTutorial);
        }
    }

    //----------------------------------------
    // 機能。
    //----------------------------------------
    public void Destroy()
    {
        // コライダー。
        this.DestroyCollider();

        // フォーカス。
        this.DestroyFocus();

        // マスク。
        this.DestroyMask();

        // カーソル。
        this.DestroyCursor();

        // Clearing the callback stops Update from forwarding touches.
        this.touchCallBack = null;
    }

    //----------------------------------------

    public void DestroyCollider()
    {
        if (this.tutorialCollider != null)
        {
            DestroyImmediate(this.tutorialCollider);
            this.tutorialCollider = null;
        }
    }

    //----------------------------------------

    public void DestroyFocus()
    {
        foreach (GameObject go in this.tutorialFocus)
        {
            DestroyImmediate(go);
        }
        // Cleared after destroying, so a later DestroyFocus or Destroy does not revisit destroyed
        // objects.
        this.tutorialFocus.Clear();
    }

    //----------------------------------------

    public void DestroyMask()
    {
        if (this.tutorialMask != null)
        {
            DestroyImmediate(this.tutorialMask);
            this.tutorialMask = null;
        }
    }

    //----------------------------------------

    public void DestroyCursor()
    {
        if (this.tutorialCursor != null)
        {
            DestroyImmediate(this.tutorialCursor);
            this.tutorialCursor = null;
        }

        if (this.tutorialCursorHome != null)
        {
            DestroyImmediate(this.tutorialCursorHome);
            // Removed with the moving cursor because SetCursor creates both together.
            this.tutorialCursorHome = null;
        }
    }

    public static TutorialManager Create()
    {
        // Loads and instantiates the manager prefab from Resources; the rename drops the "(Clone)"
        // suffix that Instantiate adds.
        GameObject prefab = Instantiate(Resources.Load("Prefabs/Manager/TutorialManager")) as GameObject;
        TutorialManager tm = prefab.GetComponent<TutorialManager>();

        tm.gameObject.name = "TutorialManager";

        Transform trans = tm.gameObject.transform;
        // Reset so the new object sits at its origin with unit scale.
        trans.localScale = Vector3.one;
        trans.localPosition = Vector3.zero;

        return tm;
    }

    /// <summary>
    /// チュートリアルの進捗テキストを表示する.
    /// </summary>
    public void SetTutorialProgressText()
    {
        // Does nothing while tpm is null.
        if (tpm != null)
        {
            tpm.SetTutorialProgressText();
        }
    }
}
