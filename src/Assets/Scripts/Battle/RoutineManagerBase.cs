/// <summary>
/// バトルの処理を受け持つマネージャー (ActionManager, MarkerManager, BattleWaveManager など) の基底.
/// MonoBehaviour ではなく、GameManager が new して持ち、毎フレームの更新を呼ぶ.
/// </summary>
public abstract class RoutineManagerBase
{
}
