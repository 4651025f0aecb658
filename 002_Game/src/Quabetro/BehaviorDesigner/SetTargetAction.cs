using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Quabetro.BehaviorDesigner
{
    public class SetTargetAction: ActionBase
    {
        public SeeModes SeeMode;
        public enum SeeModes {
            SawClosest,
            AroundClosest,
        }
    }
}
