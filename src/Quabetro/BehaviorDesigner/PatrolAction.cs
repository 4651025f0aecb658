/*
 * Patrols the shared waypoints, starting from the nearest one. On arrival it waits
 * WayPointPasueDurtion seconds, then moves either to the next index in order or to a random
 * different one. The arrival time is held in wayPointReachedTime_, with -1 meaning the waiting has
 * not started.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Quabetro.BehaviorDesigner
{
    public class PatrolAction: NavmeshMovement
    {
        public SharedTransformList WayPoints;
        public SharedBool RandomPatrol = false;
        public SharedFloat WayPointPasueDurtion = 0;
        int wayPointIndex_;
        
        float wayPointReachedTime_;

        public override void OnStart()
        {
            base.OnStart();
            // Linear scan for the closest waypoint. Because the comparison is <=, a tie goes to
            // the later index.
            var distance = Mathf.Infinity;
            for (int i = 0; i < WayPoints.Value.Count; i++)
            {
                var pos = WayPoints.Value[i].transform.position;
                var movingCost = Vector3.Magnitude(transform.position - pos);
                if (movingCost <= distance){
                    distance = movingCost;
                    wayPointIndex_ = i;
                }
            }
            // -1 marks that no arrival has been stamped yet.
            wayPointReachedTime_ = -1f;
            
            SetDestination(Target());
        }

        public Vector3 Target()
        {
            // Covers an empty list: any index is at least Count 0, so the agent targets its own
            // position. OnUpdate then fails.
            if (wayPointIndex_ >= WayPoints.Value.Count) {
                return transform.position;
            }

            return WayPoints.Value[wayPointIndex_].transform.position;
        }

        public override TaskStatus OnUpdate()
        {
            if (WayPoints.Value.Count == 0)
            {
                return TaskStatus.Failure;
            }

            if (HasArrived())
            {
                // The first update after arrival stamps the time; later updates keep that stamp
                // until the pause ends.
                if (wayPointReachedTime_ == -1)
                {
                    wayPointReachedTime_ = Time.time;
                }

                // Example: reached at 12.0 s with a 2 s pause, the agent moves on at the first
                // update where Time.time is 14.0 or later.
                if (wayPointReachedTime_ + WayPointPasueDurtion.Value <= Time.time)
                {
                    if (RandomPatrol.Value)
                    {
                        // A single waypoint cannot have a different pick, so the loop below is
                        // bypassed.
                        if (WayPoints.Value.Count == 1)
                        {
                            wayPointIndex_ = 0;
                        }
                        else
                        {
                            int newWayPointIndex = wayPointIndex_;
                            // Redraws until the index differs from the current one. With two or
                            // more waypoints it stops with probability 1.
                            while (newWayPointIndex == wayPointIndex_) {
                                newWayPointIndex = Random.Range(0, WayPoints.Value.Count);
                            }
                            wayPointIndex_ = newWayPointIndex;
                        }
                    }
                    else
                    {
                        // Wraps around: with 3 waypoints, index 2 goes to 0.
                        wayPointIndex_ = (wayPointIndex_ + 1) % WayPoints.Value.Count;
                    }
                
                    SetDestination(Target());
                    // Clears the stamp so that the next arrival starts a new pause.
                    wayPointReachedTime_ = -1;
                }
            }
            
            return TaskStatus.Running;
        }

        public override void OnDrawGizmos()
        {
        }
    }
}
