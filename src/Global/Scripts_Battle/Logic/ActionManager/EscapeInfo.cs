/*
 * Escape action: Start calls EscapeSet on the acting unit, and the first Update ends the action at
 * once.
 */
namespace GameBattle
{
    /// <summary>
    /// 逃走の行動 (その場から消える)
    /// </summary>
    public class EscapeInfo : ActionManager.ActionInfo
    {
        protected override bool Start()
        {
            this.unit.EscapeSet();
            return true;
        }

        protected override void Update()
        {
            SetEnd();
        }
    }
}
