/*
 * Splits the acting unit as a timed action. Start attaches a split animation with SplitEnd as its
 * callback, and Update ends the action once the animation is done. SplitEnd may turn the acting
 * unit itself into another character, and may also create up to two further characters from it,
 * each with its own level and max value. An id of 0 in any slot disables that part of the split.
 */
namespace GameBattle
{
    public class SplitInfo : ActionManager.ActionInfo
    {
        public SplitInfo(uint characterId0, uint level0, uint characterId1, uint level1, uint max1, uint characterId2, uint level2, uint max2)
        {
            this.characterId0 = characterId0;
            this.characterId1 = characterId1;
            this.characterId2 = characterId2;
            this.level0 = level0;
            this.level1 = level1;
            this.level2 = level2;
            this.max1 = max1;
            this.max2 = max2;
        }

        /// <summary>
        /// Returns true while the animation runs, including the frame it finishes, so SetEnd waits
        /// one more frame.
        /// </summary>
        private bool SplitUpdate()
        {
            if (this.split == null)
            {
                return false;
            }

            if (this.split.Update())
            {
                this.split = null;
            }

            return true;
        }

        /// <summary>
        /// The first slot replaces the acting unit through ChangeEmUnit. The second and third slots
        /// add new units through CreateEmUnit, with the acting unit passed as the source. For
        /// example, ids (0, 5, 5) leave the unit unchanged and create two units of character 5.
        /// </summary>
        private void SplitEnd()
        {
            if (this.characterId0 != 0)
            {
                GameManager.instance.ChangeEmUnit(this.unit, this.characterId0, this.level0);
            }

            if (this.characterId1 != 0)
            {
                GameManager.instance.CreateEmUnit(this.unit, this.characterId1, this.level1, this.max1);
            }

            if (this.characterId2 != 0)
            {
                GameManager.instance.CreateEmUnit(this.unit, this.characterId2, this.level2, this.max2);
            }
        }

        protected override bool Start()
        {
            this.split = new CharacterUnit.SplitUnitData(this.unit, SplitEnd);
            return true;
        }

        protected override void Update()
        {
            if (SplitUpdate())
            {
                return;
            }

            SetEnd();
        }

        private uint characterId0;
        private uint characterId1;
        private uint characterId2;
        private CharacterUnit.SplitUnitData split;
        /// <summary>
        /// The constructor always overwrites these initial values.
        /// </summary>
        private uint level0 = 1;
        private uint level1 = 1;
        private uint level2 = 1;
        private uint max1 = 1;
        private uint max2 = 1;
    }
}
