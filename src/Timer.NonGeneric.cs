/*
 * Timer helpers: seconds to whole milliseconds, truncated, and a replaceable frame counter that
 * frame timers read.
 */
using System;

public class Timer
{
    // ミリ秒を返します
    // 例）Timer.ToMilliseconds(60.0f) == 60000
    public static int ToMilliseconds(float seconds) => (int)(seconds * 1000.0f);

    // 参照フレーム数を返す
    // 何のフレーム数を参照するかは、ゲーム実装側が決めて良い.
    // UnityEngine.Time.frameCountを呼べないテストは、以下を呼んでください.
    // Timer.FrameCount = () => 0;
    public static Func<int> FrameCount = () => UnityEngine.Time.frameCount;
}
