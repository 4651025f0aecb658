/*
 * Plays a timeline cutscene for a kill: each start command resolves the killer and target
 * characters, loads the timeline and its camera, and plays them. When the director starts, tracks
 * are bound by stream name to the two animators and the spawned camera, and both hurt colliders
 * are disabled. When it stops, the colliders come back, the camera is destroyed and an end command
 * carries the stored figure ids back to the dungeon system. Game time can optionally be frozen
 * meanwhile.
 */
using System;
using Command;
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;
using UnityEngine.Playables;
using Zenject;

public class KillingEvent : MonoBehaviour
{
    private readonly string assetName_ = "GiantKilling";
    [Inject] private IDungeonSystem dungeonSystem_;
    [Inject] private Dungeon dungeon_;
    [Inject] private Toybox toybox_;
    public PlayableDirector PlayableDirector;
    /// <summary>
    /// When set, Time.timeScale is forced to 0 after Play and the earlier value is put back on
    /// stop.
    /// </summary>
    public bool UsePlayAndStopTime = false;

    private UnityEngine.Playables.PlayableAsset playableAsset_;
    private ICharacter killer_;
    private ICharacter target_;
    private Camera camera_;

    private float timeScale_;
    private int ownerFigureId_;
    private int targetFigureId_;
    
    private void Start()
    {
        PlayableDirector.played += played;
        PlayableDirector.stopped += stopped;
        
        dungeonSystem_.OnKillingEventStart.Subscribe(doKillingEvent);
    }

    private void stopped(PlayableDirector pd)
    {
        killer_.EnableHurtCollider();
        target_.EnableHurtCollider();
        Destroy(camera_.gameObject);

        dungeonSystem_.Execute(new KillingEventEndCommand()
        {
            OwnerFigureId = ownerFigureId_,
            TargetFigureId = targetFigureId_
        });
        
        if (UsePlayAndStopTime)
        {
            Time.timeScale = timeScale_;   
        }
    }

    private void played(PlayableDirector pd)
    {
        // Binding goes by output stream name, so tracks must be named Killer, Target, Camera or
        // Transform; other outputs stay unbound.
        foreach (var b in playableAsset_.outputs)
        {
            if (b.streamName == "Killer")
            {
                pd.SetGenericBinding(b.sourceObject, killer_.Animator);
            }
            else if (b.streamName == "Target")
            {
                pd.SetGenericBinding(b.sourceObject, target_.Animator);
            }
            else if (b.streamName == "Camera")
            {
                pd.SetGenericBinding(b.sourceObject, camera_.GetComponent<Animator>());
            }
            else if (b.streamName == "Transform")
            {
                pd.SetGenericBinding(b.sourceObject, camera_.GetComponent<Animator>());
            }
        }
        killer_.DisableHurtCollider();
        target_.DisableHurtCollider();
    }

    private async UniTask doKillingEvent(KillingEventStartCommand cmd)
    {
        // If a figure is not found, the field keeps what the previous event left there; a figure
        // that is not an ICharacter yields null.
        if (dungeon_.TryGetFigure(cmd.OwnerFigureId, out IFigureBase killer))
        {
            killer_ = killer as ICharacter;
        }

        if (dungeon_.TryGetFigure(cmd.TargetFigureId, out IFigureBase target))
        {
            target_ = target as ICharacter;
        }

        ownerFigureId_ = cmd.OwnerFigureId;
        targetFigureId_ = cmd.TargetFigureId;

        // Both loads finish before Play, so playableAsset_ and camera_ are set by the time the
        // played handler reads them.
        playableAsset_ = await toybox_.LoadTimelineAsset(assetName_);
        camera_ = await toybox_.LoadTimelineCamera(assetName_);
        PlayableDirector.Play(playableAsset_);
        if (UsePlayAndStopTime)
        {
            timeScale_ = Time.timeScale;
            Time.timeScale = 0;   
        }
    }
}
