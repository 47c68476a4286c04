/// <summary>
/// 攻撃対象変え(手動モード)スクロールビュー用
/// </summary>
public class ArenaPlayerDeckRollListAdviser : RollListAdviser
{
    /// <summary>
    /// アイテムサイズにかけられるレート
    /// </summary>
    public float rate = 0.0f;

    public UISprite RightArrowButton;
    public UISprite LeftArrowButton;

    public bool IsMove = false;

    /// <summary>
    /// ビューの横幅(初期値で補完しておく）
    /// </summary>
    public float defaultWidth
    {
        get;
        private set;
    }

    /// <summary>
    /// Iniは各スクリプトファイルに存在しているが、設定したい内容が異なる場合、それぞれ一行の記述でオーバーライドできるらしい。
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        // Records the scroll view's starting local x; this class does not change it afterwards.
        defaultWidth = scrollView.localPosition.x;

        //各アイテムの横幅
        rate = ed.getPvPTeamCount / itemSize;    //自体のサイズは移動させたい値と自体の横幅を割り出すことで値が算出できる
    }

    /// <summary>
    /// Each frame derives the centred team index from the scroll position, updates both arrow
    /// buttons, and writes the selection back while the spring panel is active.
    /// </summary>
    public void Update()
    {
        if (max < 1)
        {
            return;
        }
        //減りょく
        float rateVal = UnityEngine.Mathf.Round(scrollView.localPosition.x / itemSize);

        int rVal = (int)rateVal % this.max;

        // Example with itemSize 100, max 5 and team count 5: x = -200 gives rateVal -2, rVal -2
        // and target 2, and x = 0 gives target 0. A positive rVal such as 1 becomes |1 - 5| = 4.
        target = UnityEngine.Mathf.Abs(rVal > 0 ? (rVal - ed.getPvPTeamCount) : rVal);

        //左
        if (target <= 0)
        {
            // The left arrow is hidden at the first team.
            LeftArrowButton.enabled = false;
        }
        else if (target > 0)
        {
            LeftArrowButton.enabled = true;
        }

        //右
        if (target >= max - 1)
        {
            // The right arrow is hidden once target reaches max - 1.
            RightArrowButton.enabled = false;
        }
        else if (target < max - 1)
        {
            RightArrowButton.enabled = true;
        }

        // The selection is written back only while springPanel is active and enabled.
        if (springPanel.isActiveAndEnabled)
        {
            // The stored team number is 1-based and target is 0-based, hence the -1 here and the
            // +1 below; target 2 selects team 3.
            var currentTeamNo = ed.getCurrentPvPTeamNo - 1;

            if (currentTeamNo != target)
            {
                var nextTeamNo = target + 1;

                ed.SetCurrentPvPTeam(nextTeamNo);
            }
        }
    }
}
