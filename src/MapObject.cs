/*
 * Turns a spawned figure into a static map object: the model's avatar moves onto this object's
 * animator, the rigidbody becomes kinematic, subscriber components are set up and the object
 * registers with its view model. Death leads to removal after a short delay, and every frame
 * pushes position and facing to the view model.
 */
using System;
using Command;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Game;
using UniRx;
using UnityEngine;
using UnityEngine.AI;
using Zenject;

public class MapObject : FigureBase, IMapObject
{
    public const string MapObjectTag = "MapObject";

    public Animator Animator
    {
        get;
        private set;
    }

    public void InitByMapObject()
    {
        var modelAnimator = Figure.GetComponent<Animator>();

        Animator = GetComponent<Animator>();
        Animator.avatar = modelAnimator.avatar;
        Animator.applyRootMotion = true;
        Destroy(modelAnimator);
        tag = MapObjectTag;
        Rigidbody.isKinematic = true;

        foreach (var subscriberComponent in GetComponents<ISubscribeComponent>())
        {
            // Response handlers get Init before SetupSubscribe; other subscribers only subscribe.
            if (subscriberComponent is FigureCommandResponseHandler response)
            {
                response.Init();
            }
            subscriberComponent.SetupSubscribe();
        }

        figureViewModel_.Born(this);
        figureViewModel_.OnLeaveFromWorld.Subscribe(_ => leaveFromWorld()).AddTo(gameObject);
        figureViewModel_.OnDead.Subscribe(_ => onDead()).AddTo(gameObject);
    }

    private void leaveFromWorld()
    {
        Destroy(this.gameObject);
    }

    private void onDead()
    {
        doDead().Forget();
    }

    private async UniTaskVoid doDead()
    {
        // Death waits 100 ms before leaving the world, which destroys this game object through the
        // OnLeaveFromWorld subscription.
        await UniTask.Delay(100);
        figureViewModel_.LeaveFromWorld();
    }

    private void Update()
    {
        figureViewModel_.UpdatePosition(transform.position);
        figureViewModel_.UpdateForward(transform.forward);
    }
}
