/*
 * Fires one hit box each time this object is enabled, then runs its states through to End. The hit
 * box uses the empty skill info, and it counts frames in test mode whenever no ResourceCache
 * singleton exists.
 */
using UnityEngine;
using Master;

/// <summary>
/// エフェクトプレハブを作成する想定
/// 念のためStateMachine化しておく
/// </summary>
public class HitBoxGenerator : StateMachine<HitBoxGenerator.Status>, IHitBoxGenerator
{
    public enum Status
    {
        None,
        Start,
        WaitComplete,
        End,
    }
    public HitBoxInfo HitBoxInfo;

    protected override bool executeAlways_ { get; } = true;

    void OnEnable()
    {
        setMode(Status.Start);
    }

    protected override void process(Status status)
    {
        switch (status)
        {
            case Status.Start:
                Play();
                setMode(Status.WaitComplete);
                break;

            case Status.WaitComplete:
                // No condition is checked here; the state moves straight to End.
                setMode(Status.End);
                break;
        }
    }

    public void Play()
    {
        HitBox.Execute(transform, HitBoxInfo, SkillEntity.EmptyInfo, MonoSingleton<ResourceCache>.Instance == null);
    }
}
