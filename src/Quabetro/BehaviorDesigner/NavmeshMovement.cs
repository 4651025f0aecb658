using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.AI;
using BehaviorDesigner.Runtime.Tasks;

#if UNITY_2018_3_OR_NEWER
using System.Threading;
using Cysharp.Threading.Tasks;
#endif

namespace Quabetro.BehaviorDesigner
{
    [RequireComponent(typeof(NavMeshAgent))]
    public class NavmeshMovement: ActionBase
    {
        public static int  StopThinkingFrame = 6; //AI move input value with same directions in  6 frames.

        public SharedFloat ArriveDistance = 0.2f;
        public SharedBool IsStopOntaskEnd = true;

        int currentStopThinkingFrame_ = 0;
        bool isWalk_ = false;
        


        public override void OnAwake()
        {
            base.OnAwake();
        }

        public override void OnStart()
        {
            navMeshAgent_.isStopped = false;
            isWalk_ = false;
            aiActionInput_.UpdateMove = DoMove;
        }


        public void DoMove()
        {
            var destination = Vector3.zero;
            if (navMeshAgent_ != null && navMeshAgent_.enabled)
            {
                for (int i = 0; i < navMeshAgent_.path.corners.Length; i++)
                {
                    var corner = navMeshAgent_.path.corners[i];

                    if (i is 0)
                    {
                        continue;
                    }

                    var distance2d = new Vector2(Mathf.Abs(corner.x - transform.position.x),
                        Mathf.Abs(corner.z - transform.position.z));
                    
                    //Destinationから0.5以上あれば、目的地として設定
                    if(distance2d.magnitude >= 0.5f){
                        destination = corner;
                        break;
                    }
                }
            }
            
            if (destination != Vector3.zero)
            {
                var walkSpeed = isWalk_ ? 0.75f: 1f;
                var dir = ((destination - this.transform.position).normalized) * walkSpeed;
                aiActionInput_.Move(dir.x, dir.z);
                currentStopThinkingFrame_ = 0;
            }
            else
            {
                currentStopThinkingFrame_ += 1;
            }

            if (currentStopThinkingFrame_ >= StopThinkingFrame)
            {
                aiActionInput_.Move(0f, 0f);
            }
        }

        public void SetWalk()
        {
            isWalk_ =  true;
        }

        public void SetDestination(Vector3 target)
        {
            if (navMeshAgent_ != null && navMeshAgent_.enabled)
            {
                navMeshAgent_.SetDestination(target);
            }
        }

        public void SetRun(bool isRun)
        {
            aiActionInput_.Run(isRun);
        }

        public Vector3 Velocity()
        {
            return navMeshAgent_.velocity;
        }

        public bool HasPath()
        {
            return navMeshAgent_.hasPath;
        }

        public bool SamplePosition(Vector3 position)
        {
            NavMeshHit hit;
            return NavMesh.SamplePosition(position, out hit, navMeshAgent_.height * 2, NavMesh.AllAreas);
        }

        public bool HasArrived()
        {
           float remainingDistance;
           if (navMeshAgent_.pathPending) {
               remainingDistance = float.PositiveInfinity;
           } else {
               remainingDistance = navMeshAgent_.remainingDistance;
           }

           return remainingDistance <= ArriveDistance.Value;
        }

        public void Stop()
        {
            if (navMeshAgent_.hasPath || navMeshAgent_.pathPending) {
                navMeshAgent_.isStopped = true;
            }
        }

        public void ResetPath()
        {
            navMeshAgent_.ResetPath();
        }

        public override void OnEnd()
        {
            if (IsStopOntaskEnd.Value)
            {
                ResetPath();
            }
        }

        public override void OnBehaviorComplete()
        {
            ResetPath();
        }

        public override void OnReset()
        {
            IsStopOntaskEnd = true;
        }

        protected CancellationToken getCancellationTokenOnDestroy()
        {
            return gameObject.GetCancellationTokenOnDestroy();
        }
    }
}
