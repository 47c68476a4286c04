/*
 * Runs a scene with a single top page that moves to the title scene either on its own after a
 * timer or on a click once a lock time has passed. The manager and its page share the wait
 * counter: PageTop.Update adds frame time to it, End sets it back to zero, and MoveNextScene
 * compares it with moveLockTime. Start waits for common scene setup, registers the page and opens
 * it after the fade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NotesPageManager : ManagerPageBase
{
    // 表示ページTOP参照
    public Transform rootPageTop;
    PageTop pageTop;

    [System.Serializable]
    public class DataNotesPageTop
    {
        public float moveTime;
        public float moveLockTime;
    }

    public DataNotesPageTop dataNotesPageTop;

    /// <summary>
    /// Kept on the manager rather than the page, so PageTop reads and writes it through npm.
    /// </summary>
    [HideInInspector] public float wait;        // 移動カウント

    // 表示ページTOPクラス
    class PageTop : PageBase
    {
        public bool isMove;     // 移動フラグ

        public PageTop(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }

        public NotesPageManager.DataNotesPageTop notesPageTop
        {
            get
            {
                return npm.dataNotesPageTop;
            }
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            npm.wait = 0.0f;
        }

        /// <summary>
        /// Both the automatic timer and OnClickMoveNextScene use this. A click is ignored until
        /// wait reaches moveLockTime: with moveLockTime 1.0, a tap at 0.5 s does nothing and a tap
        /// at 1.2 s loads the title.
        /// </summary>
        public void MoveNextScene()
        {
            // ロック時間を超えたら遷移
            if (npm.wait >= notesPageTop.moveLockTime)
            {
                // タイトルシーンに遷移
                mpb.sm.LoadScene(SceneList.SceneTitle, TransitMode.Title_Title, false, false);
            }
        }

        public override void Update()
        {
            base.Update();

            // 自動or手動シーン遷移カウント
            if (isMove == false)
            {
                npm.wait += Time.deltaTime;
                // isMove is set before the call, so the timer makes only one automatic attempt.
                if (npm.wait > notesPageTop.moveTime)
                {
                    isMove = true;

                    MoveNextScene();
                }
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (TransitMode.Notes_Top == transitMode);
        }
    }

    IEnumerator Start()
    {
        // 共通シーン初期化待ち
        while (!SceneManager.isInitializeCommon)
        {
            yield return null;
        }

        pages.AddPage(
                pageTop = new NotesPageManager.PageTop(this, rootPageTop)
        );

        cm.SceneFadeOut(delegate
        {
            // 初回ページ遷移開始
            TransitPage(CheckStartTransitMode(
                TransitMode.Notes_Top
                , ed.transitParam)
            );

            isReady = true;
        });
    }

    public override void Awake()
    {
        base.Awake();

        SetParam(SceneList.SceneNotes);
    }

    public void OnDestroy()
    {
    }

    protected override void Update()
    {
        base.Update();
    }

    public void OnClickMoveNextScene()
    {
        pageTop.MoveNextScene();
    }
}
