/*
 * Keeps the global fixed-step frame counter, hands it to Timer as a delegate, and applies
 * world-time commands: after a delay it sets the new time scale, holds it for the duration and
 * restores the earlier value.
 */
using System;
using Command;
using Command.Client;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UniRx;
using Zenject;
using Object = UnityEngine.Object;

public class WorldRule : MonoBehaviour
{
    [Inject] private IDungeonSystem dungeonSystem_;

    public static int Frame
    {
        get;
        private set;
    }

    private void FixedUpdate()
    {
        // Counts physics steps, so Frame stalls while Time.timeScale is 0.
        Frame++;
    }

    private void Awake()
    {
        dungeonSystem_.OnWorldTime.Subscribe(onWorldTime);
        Timer.FrameCount = () => Frame;
    }

    private void onWorldTime(WorldTimeCommand cmd)
    {
        // A scale of exactly 1 counts as no change and is ignored.
        if (cmd.TimeScale != 1f)
        {
            TimeScaleChange(cmd.TimeScale, cmd.DelayFrame, cmd.DurationFrame).Forget();
        }
    }

    private async UniTaskVoid TimeScaleChange(float timeScale, int delayFrame, int durationFrame)
    {
        await UniTask.DelayFrame(delayFrame, PlayerLoopTiming.FixedUpdate);
        // The prior scale is read after the delay, so overlapping changes each restore whatever
        // was current when they began.
        float beforeTimeScale = Time.timeScale;
        Time.timeScale = timeScale;
        // No fixed step runs at a scale of zero, so that duration is counted in frames.
        await UniTask.DelayFrame(durationFrame, timeScale > 0f ? PlayerLoopTiming.FixedUpdate : PlayerLoopTiming.Update);
        Time.timeScale = beforeTimeScale;
    }
}
