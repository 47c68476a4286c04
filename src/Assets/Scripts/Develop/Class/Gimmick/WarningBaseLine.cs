/*
 * Destroys its own GameObject once three seconds have counted down after Start. The timer only
 * runs on frames where GameManager.instance exists and the turn phase is not Touch, so it pauses
 * during Touch.
 */
using UnityEngine;
using System;

/// <summary>
/// この警告ラインが残っていたら
/// キャラが隠れていて見えないので表示するラインも
/// 自分でタイマー管理して消します
/// 非アクティブにしていると非アクティブから
/// 復活するときにStart呼ばれるのでタイマーリセットして
/// しまう
/// </summary>
public class WarningBaseLine : MonoBehaviour
{
    //-------------------------------
    //  警告線の表示時間(秒)
    //-------------------------------
    private float time;

    public WarningBaseLine()
    {

    }

    public void Start()
    {
        time = 3.0f;
    }

    public void Update()
    {
        if (GameManager.instance != null
            && GameManager.instance.GetTurnPhase != GameManager.TurnPhase.Touch)
        {
            if ((time -= Time.deltaTime) < 0.0f)
            {
                UnityEngine.Object.Destroy(gameObject);
                return;
            }
        }
    }
}
