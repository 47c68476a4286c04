/*
 * Runs an enemy buff as a step-by-step action. Each Update first waits for any running buff
 * animation, then for any running result display, and only advances the phase when both are idle.
 * The Start phase creates a buff animation on the acting unit with BuffEnd as its callback.
 * BuffEnd applies the attack-up, protect and barrier values to up to three characters by id and
 * collects the affected units. The Buff phase then shows results for those units, and the End
 * phase finishes the action.
 */
using System.Collections.Generic;

namespace GameBattle
{
    public class BuffInfo : ActionManager.ActionInfo
    {
        public enum BuffPhase : int
        {
            Start,
            Buff,
            End
        }

        public BuffInfo(uint characterId0, uint characterId1, uint characterId2, int atkUpValue, int atkUpTurn, int protectValue, int protectTurn, int barrierValue, int barrierTurn)
        {
            this.phase = BuffPhase.Start;
            this.characterId0 = characterId0;
            this.characterId1 = characterId1;
            this.characterId2 = characterId2;
            this.atkUpValue = atkUpValue;
            this.atkUpTurn = atkUpTurn;
            this.protectValue = protectValue;
            this.protectTurn = protectTurn;
            this.barrierValue = barrierValue;
            this.barrierTurn = barrierTurn;
        }

        /// <summary>
        /// Returns true while a buff animation exists, which makes Update wait. The frame in which
        /// the animation reports done clears the reference but still returns true, so the phase
        /// only moves on in the next frame.
        /// </summary>
        private bool BuffUpdate()
        {
            if (this.buff == null)
            {
                return false;
            }

            if (this.buff.Update())
            {
                this.buff = null;
            }

            return true;
        }

        private void BuffEnd()
        {
            // A new list is built on every call. An id of 0 is skipped, so the list can be empty,
            // or it can hold units from any mix of the three ids.
            this.targets = new List<CharacterUnit>();

            if (characterId0 != 0)
            {
                targets.AddRange(GameManager.instance.BuffEmUnit(characterId0, atkUpValue, atkUpTurn, protectValue, protectTurn, barrierValue, barrierTurn));
            }

            if (characterId1 != 0)
            {
                targets.AddRange(GameManager.instance.BuffEmUnit(characterId1, atkUpValue, atkUpTurn, protectValue, protectTurn, barrierValue, barrierTurn));
            }

            if (characterId2 != 0)
            {
                targets.AddRange(GameManager.instance.BuffEmUnit(characterId2, atkUpValue, atkUpTurn, protectValue, protectTurn, barrierValue, barrierTurn));
            }
        }

        /// <summary>
        /// Follows the same pattern as BuffUpdate, but for the result display created in the Buff
        /// phase.
        /// </summary>
        private bool ResultUpdate()
        {
            if (this.resultUpdater == null)
            {
                return false;
            }

            if (this.resultUpdater.Update())
            {
                resultUpdater = null;
            }

            return true;
        }

        /// <summary>
        /// Nothing is prepared here; the buff object is created by Update's Start phase.
        /// </summary>
        protected override bool Start()
        {
            return true;
        }

        protected override void Update()
        {
            if (BuffUpdate())
            {
                return;
            }

            if (ResultUpdate())
            {
                return;
            }

            // Across frames the order is Start (create the animation), then wait for it, then Buff
            // (show results for targets), then wait for that display, then End.
            switch (this.phase)
            {
                case BuffPhase.Start:
                    this.buff = new CharacterUnit.BuffUnitData(this.unit, BuffEnd);
                    this.phase = BuffPhase.Buff;
                    break;

                case BuffPhase.Buff:
                    this.resultUpdater = new ResultUpdate(this.targets);
                    this.phase = BuffPhase.End;
                    break;

                case BuffPhase.End:
                    SetEnd();
                    break;
            }
        }

        private BuffPhase phase;
        private uint characterId0;
        private uint characterId1;
        private uint characterId2;
        private int atkUpValue;
        private int protectValue;
        private int barrierValue;
        private CharacterUnit.BuffUnitData buff;
        private ResultUpdate resultUpdater;
        private List<CharacterUnit> targets;
        /// <summary>
        /// The constructor always overwrites these initial values.
        /// </summary>
        private int atkUpTurn = 1;
        private int protectTurn = 1;
        private int barrierTurn = 1;
    }
}
