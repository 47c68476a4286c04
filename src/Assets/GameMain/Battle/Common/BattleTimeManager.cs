/*
 * Keeps one bit per active speed case and sets Unity's global Time.timeScale from the
 * highest-priority active case. Initialize must run first: it records the current time scale as
 * the base and sets the Default bit. No public setter clears that bit, so the priority search
 * always finds a case. Each SetTime_ method sets or clears one bit. The scale is rewritten only
 * when the winning case changes. Destroy puts the base scale back on the global clock.
 */
using UnityEngine;

/// <summary>
/// バトルの時間を操作するクラス
/// 優先順位的にはStory.Failed.Clear.Finish.Pause > Double.Triple > HalfUp
/// リソースを参照した時は早めに解放すること、バトル終了時にデストロイ(Time.timeScaleの為)
/// また当クラスは操作のID なので操作者は上記のTimeCaseで扱うこと
/// </summary>
public class BattleTimeManager : RoutineManagerBase
{
    private enum TimeCase
    {
        Default     = 1 << 0,
        HalfUp      = 1 << 1,
        Double      = 1 << 2,
        Triple      = 1 << 3,
        Story       = 1 << 4,
        Failed      = 1 << 5,
        Clear       = 1 << 6,
        Finish      = 1 << 7,
        Pause       = 1 << 8,
    }

    int caseMask = 0;
    float defaultTimeScale = 1.0f;
    /// <summary>
    /// Case whose scale was last written, so repeated toggles that keep the same winner leave
    /// Time.timeScale alone.
    /// </summary>
    TimeCase lastCase = TimeCase.Default;

    public BattleTimeManager()
    {

    }

    // 初期化
    public void Initialize()
    {
        // Whatever scale is active at this call becomes the 1x base that every case multiplies.
        this.defaultTimeScale = Time.timeScale;
        this.lastCase = TimeCase.Default;
        this.caseMask = (int)TimeCase.Default;
    }

    // 時間をセットする(操作者)

    public void SetTime_Finish(bool enable)
    {
        this.SetTime(TimeCase.Finish, enable);
    }

    public void SetTime_HalfUp(bool enable)
    {
        this.SetTime(TimeCase.HalfUp, enable);
    }

    public void SetTime_Double(bool enable)
    {
        this.SetTime(TimeCase.Double, enable);
    }

    public void SetTime_Triple(bool enable)
    {
        this.SetTime(TimeCase.Triple, enable);
    }

    public void SetTime_Story(bool enable)
    {
        this.SetTime(TimeCase.Story, enable);
    }

    public void SetTime_Failed(bool enable)
    {
        this.SetTime(TimeCase.Failed, enable);
    }

    public void SetTime_Clear(bool enable)
    {
        this.SetTime(TimeCase.Clear, enable);
    }

    public void SetTime_Pause(bool enable)
    {
        this.SetTime(TimeCase.Pause, enable);
    }

    // 時間状態を返す(管理者)

    public bool IsTime_Finish()
    {
        return this.IsTime(TimeCase.Finish);
    }

    public bool IsTime_HalfUp()
    {
        return this.IsTime(TimeCase.HalfUp);
    }

    public bool IsTime_Double()
    {
        return this.IsTime(TimeCase.Double);
    }

    public bool IsTime_Triple()
    {
        return this.IsTime(TimeCase.Triple);
    }

    public bool IsTime_Story()
    {
        return this.IsTime(TimeCase.Story);
    }

    public bool IsTime_Failed()
    {
        return this.IsTime(TimeCase.Failed);
    }

    public bool IsTime_Clear()
    {
        return this.IsTime(TimeCase.Clear);
    }

    public bool IsTime_Pause()
    {
        return this.IsTime(TimeCase.Pause);
    }

    // 優先順位が高い時間ケースの時に Time.timeScale をいじる
    void SetTime(TimeCase timeCase, bool enable)
    {
        int lastMask = this.caseMask;
        // Setting a bit that is already set, or clearing one that is clear, leaves the mask the
        // same and skips the rest.
        this.caseMask = (enable) ? (this.caseMask | (int)timeCase) : (this.caseMask & ~(int)timeCase);

        if (lastMask != this.caseMask)
        {
            // The parameter is reused to hold the winning case. Example: with Double and Pause
            // both set, Pause wins and the scale is the base. Clearing Pause then makes Double
            // win, giving 2x.
            if ((this.caseMask & (int)TimeCase.Pause) != 0) timeCase = TimeCase.Pause;
            else if ((this.caseMask & (int)TimeCase.Finish) != 0) timeCase = TimeCase.Finish;
            else if ((this.caseMask & (int)TimeCase.Clear) != 0) timeCase = TimeCase.Clear;
            else if ((this.caseMask & (int)TimeCase.Failed) != 0) timeCase = TimeCase.Failed;
            else if ((this.caseMask & (int)TimeCase.Story) != 0) timeCase = TimeCase.Story;
            else if ((this.caseMask & (int)TimeCase.Triple) != 0) timeCase = TimeCase.Triple;
            else if ((this.caseMask & (int)TimeCase.Double) != 0) timeCase = TimeCase.Double;
            else if ((this.caseMask & (int)TimeCase.HalfUp) != 0) timeCase = TimeCase.HalfUp;
            else if ((this.caseMask & (int)TimeCase.Default) != 0) timeCase = TimeCase.Default;

            if (timeCase != this.lastCase)
            {
                switch (timeCase)
                {
                case TimeCase.Default:      Time.timeScale = this.defaultTimeScale;         break;
                // HalfUp, Double and Triple are the only cases that change speed; every other case
                // restores the base scale.
                case TimeCase.HalfUp:       Time.timeScale = this.defaultTimeScale * 1.5f;    break;
                case TimeCase.Double:       Time.timeScale = this.defaultTimeScale * 2.0f;    break;
                case TimeCase.Triple:       Time.timeScale = this.defaultTimeScale * 3.0f;    break;
                case TimeCase.Story:        Time.timeScale = this.defaultTimeScale;         break;
                case TimeCase.Failed:       Time.timeScale = this.defaultTimeScale;         break;
                case TimeCase.Clear:        Time.timeScale = this.defaultTimeScale;         break;
                case TimeCase.Finish:       Time.timeScale = this.defaultTimeScale;         break;
                case TimeCase.Pause:        Time.timeScale = this.defaultTimeScale;         break;
                }

                this.lastCase = timeCase;
            }
        }
    }

    bool IsTime(TimeCase timeCase)
    {
        // Tests the raw bit, not the winning case, so IsTime_Double can be true while a higher
        // case such as Pause holds the scale.
        return ((this.caseMask & (int)timeCase) != 0);
    }

    // 管理破壊

    public void Destroy()
    {
        this.lastCase = TimeCase.Default;
        this.caseMask = (int)TimeCase.Default;
        // Time.timeScale is global, so leaving a fast scale in place here would carry it beyond
        // the battle.
        Time.timeScale = this.defaultTimeScale;
    }
}
