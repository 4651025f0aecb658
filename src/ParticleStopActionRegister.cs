/*
 * Makes the particle system call OnParticleSystemStopped when it stops, which runs the action a
 * caller registered through SetOnCompleteAction.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleStopActionRegister : MonoBehaviour, IOnCompleteActionRegister
{
    System.Action stopAction_;

    void Start()
    {
        var p = GetComponent<ParticleSystem>().main;
        p.stopAction = ParticleSystemStopAction.Callback;
    }

    void OnParticleSystemStopped()
    {
        // An action must be registered before the system stops.
        stopAction_();
    }

    public void SetOnCompleteAction(System.Action onCompleteAction)
    {
        stopAction_ = onCompleteAction;
    }
}
