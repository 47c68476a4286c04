/*
 * Changes the acting unit into another character at a given level. Start creates a change
 * animation on the unit with ChangeEnd as its callback. Update keeps returning while that
 * animation runs and ends the action once it has finished. ChangeEnd hands the unit, the target
 * character id and the level to GameManager.ChangeEmUnit.
 */
namespace GameBattle
{
    public class ChangeInfo : ActionManager.ActionInfo
    {
        public ChangeInfo(uint characterId, uint level)
        {
            this.characterId = characterId;
            this.level = level;
        }

        /// <summary>
        /// Returns true while the animation runs, including the frame it reports done, so SetEnd
        /// comes one frame later.
        /// </summary>
        private bool ChangeUpdate()
        {
            if (this.change == null)
            {
                return false;
            }

            if (this.change.Update())
            {
                this.change = null;
            }

            return true;
        }

        private void ChangeEnd()
        {
            GameManager.instance.ChangeEmUnit(this.unit, this.characterId, this.level);
        }

        protected override bool Start()
        {
            this.change = new CharacterUnit.ChangeUnitData(this.unit, ChangeEnd);
            return true;
        }

        protected override void Update()
        {
            if (ChangeUpdate())
            {
                return;
            }

            SetEnd();
        }

        private uint characterId;
        private CharacterUnit.ChangeUnitData change;
        /// <summary>
        /// The constructor always overwrites this initial value.
        /// </summary>
        private uint level = 1;
    }
}
