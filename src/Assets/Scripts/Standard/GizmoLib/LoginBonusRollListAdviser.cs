/*
 * Sets up the inherited roll list from ed.getPvPTeamCount. Awake records the scroll view's
 * starting x, sets max to that count and sets rate to the count divided by itemSize. OnEnable
 * clears isInit every time the component is enabled.
 */
using UnityEngine;


/// <summary>
/// ロール中のリストを 任意の方向に流したい場合に利用するクラス
/// 内部のムーブメントはSpringPanelを利用するので、ドラッグした場合の
/// 加速は実装されていない。ドラッグ終了後に速度0で即座に移動するので
/// あしからず
/// </summary>
public class LoginBonusRollListAdviser : RollListAdviser
{
    public float rate;//現在の節目からどの程度動くと切り替えか

    public bool isInit;

    public float defaultWidth
    {
        get;
        private set;
    }

    //-------------------------------------------
    //  初期化
    //-------------------------------------------
    public override void Awake()
    {
        base.Awake();

        defaultWidth = scrollView.localPosition.x;
        rate = ed.getPvPTeamCount / itemSize;
        max = ed.getPvPTeamCount;
    }
    private void OnEnable()
    {
        isInit = false;
    }

    public void Update()
    {
    }
}
