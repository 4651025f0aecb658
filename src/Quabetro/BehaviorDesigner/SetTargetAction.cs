using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Quabetro.BehaviorDesigner
{
    /// <summary>
    /// Picks the target among the characters in sight by SeeMode and succeeds while something is
    /// targeted; with nothing in sight the target is dropped and the task fails.
    /// </summary>
    public class SetTargetAction: ActionBase
    {
        public SeeModes SeeMode;
        public enum SeeModes {
            SawClosest,
            AroundClosest,
        }

        public override TaskStatus OnUpdate()
        {
            var seen = SeenFigures(transform, characterAi_.Value.AiThinking, SeeMode);
            if (aiThinkingViewModel_.IsSawTarget(transform, seen))
            {
                if (SeeMode == SeeModes.SawClosest) aiThinkingViewModel_.UpdateSawClosestTarget(transform, seen.ToArray());
                else aiThinkingViewModel_.UpdateAroundClosestTarget(transform, seen.ToArray());
            }
            return aiThinkingViewModel_.IsTargeting ? TaskStatus.Success : TaskStatus.Failure;
        }

        /// <summary>
        /// The other characters within SearchDistance: SawClosest only those within SearchAngle ahead,
        /// AroundClosest those on every side.
        /// </summary>
        public static List<GameObject> SeenFigures(Transform self, Master.AiThinkingPatternTable thinking, SeeModes mode)
        {
            var angle = mode == SeeModes.SawClosest ? thinking.SearchAngle : 360f;
            var sector = new CircularSector(self.position, thinking.SearchDistance, self.forward, angle);
            var seen = new List<GameObject>();
            foreach (var figure in Object.FindObjectsOfType<Character>())
            {
                if (figure.transform == self || !figure.CompareTag(Character.CharacterTag)) continue;
                if (CircularSector.IsInArea(sector, figure.transform.position)) seen.Add(figure.gameObject);
            }
            return seen;
        }
    }
}
