/*
 * Revives one character by id as a timed action. Start attaches a resurrect animation to the
 * acting unit with RessurectEnd as its callback. Update waits until the animation reports done and
 * then ends the action. RessurectEnd passes the stored character id to
 * GameManager.ResurrectEmUnit.
 */
namespace GameBattle
{
    public class ResurrectInfo : ActionManager.ActionInfo
    {
        public ResurrectInfo(uint characterId)
        {
            this.characterId = characterId;
        }

        /// <summary>
        /// Returns true while the animation exists, including the frame it finishes, so SetEnd
        /// comes one frame later.
        /// </summary>
        private bool ResurrectUpdate()
        {
            if (this.resurrect == null)
            {
                return false;
            }

            if (this.resurrect.Update())
            {
                this.resurrect = null;
            }

            return true;
        }

        private void RessurectEnd()
        {
            GameManager.instance.ResurrectEmUnit(this.characterId);
        }

        protected override bool Start()
        {
            this.resurrect = new CharacterUnit.ResurrectUnitData(this.unit, RessurectEnd);
            return true;
        }

        protected override void Update()
        {
            if (ResurrectUpdate())
            {
                return;
            }

            SetEnd();
        }

        private uint characterId;
        private CharacterUnit.ResurrectUnitData resurrect;
    }
}
