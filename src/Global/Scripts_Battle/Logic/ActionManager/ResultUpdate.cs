/*
 * Polls in two phases. The first Update spawns status-up and status-down displays on each living
 * target and returns false. Later calls return true only once every non-null target reports both
 * displays finished.
 */
using System.Collections.Generic;

namespace GameBattle
{
    /// <summary>
    /// 行動の結果 (ステータスアップ・ダウン) の表示を出して、消えるまで待つ
    /// </summary>
    public class ResultUpdate
    {
        private readonly List<CharacterUnit> targets;
        private bool started;

        public ResultUpdate(List<CharacterUnit> targets)
        {
            // A null list is treated as empty, so Update returns false on its first call and true
            // on its second.
            this.targets = targets ?? new List<CharacterUnit>();
        }

        /// <summary>
        /// 表示が全部終わったら true
        /// </summary>
        public bool Update()
        {
            if (!this.started)
            {
                this.started = true;
                foreach (CharacterUnit target in this.targets)
                {
                    if (!target || !target.isAlive)
                    {
                        continue;
                    }
                    target.CreateStatusUp();
                    target.CreateStatusDown();
                }
                return false;
            }

            foreach (CharacterUnit target in this.targets)
            {
                if (target && (!target.IsFinishedStatusUp() || !target.IsFinishedStatusDown()))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
