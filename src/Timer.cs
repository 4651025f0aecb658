/*
 * Named timers kept as Info values in a dictionary, each ending at a clock time or at a frame from
 * Timer.FrameCount. Info is a struct, so every change reads the entry, edits the copy and stores
 * it back. Asking about a missing tag reports it as ended.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Timer<T> {

    // publicはキー一覧のInspector表示用
    public struct Info
    {
        // 設定情報
        public float EndTime;      // 終了時刻
        /// <summary>
        /// Example: set for 4 seconds at time 10, EndTime is 14; at time 12, TimeProgress is 1 -
        /// 2/4 = 0.5.
        /// </summary>
        public float Seconds;      // 秒数指定のタイマー
        public bool IsUnscaled;    // 時間調整に影響を受けない

        // フレーム
        public int EndFrame;       // 終了フレーム
        /// <summary>
        /// Example: count 10 set at frame 100 gives EndFrame 110; at frame 104, FrameProgress is 1
        /// - 6/10 = 0.4.
        /// </summary>
        public int frameCount;

        // 時間で終了したかどうか
        public bool IsEndTime => EndTime <= (IsUnscaled ? Time.unscaledTime : Time.time);

        // 時間の進捗度合を返す
        public float TimeProgress => IsEndTime ? 1f : 1f - (EndTime - (IsUnscaled ? Time.unscaledTime : Time.time)) / Seconds;

        // フレームで終了したかどうか
        public bool IsEndFrame => EndFrame <= Timer.FrameCount();

        // フレームの進捗度合を返す
        public float FrameProgress => IsEndFrame ? 1f : 1f - (float)(EndFrame - Timer.FrameCount()) / frameCount;
    }

    // タイマーのキーを指定し、それの情報を取れる
    public Info this[T tag] => timers_[tag];

    // タイマーが登録されているか確認する.
    public bool Contains(T tag) => timers_.ContainsKey(tag);

    // 秒指定でタイマーを作成する.
    public void SetTimer(T tag, float seconds, bool isUnscaled = false)
    {
        // Setting an existing tag replaces it, restarting the timer.
        var info = new Info { Seconds = seconds, IsUnscaled = isUnscaled, EndTime = (isUnscaled ? Time.unscaledTime : Time.time) + seconds, };

        if (timers_.ContainsKey(tag))
        {
            // 上書き
            timers_[tag] = info;
            return;
        }
        timers_.Add(tag, info);
    }

    // 現在のタイマーの終了時刻と、時間指定でタイマーを作成する.
    public void SetTimer(T tag, float time, float seconds)
    {
        // The caller supplies the start time; IsUnscaled stays false, so the end is checked
        // against Time.time.
        var info = new Info { Seconds = seconds, EndTime = time + seconds, };

        if (timers_.ContainsKey(tag))
        {
            // 上書き
            timers_[tag] = info;
            return;
        }
        timers_.Add(tag, info);
    }

    // タイマーの終了時刻を変更する.
    public void ResetTimer(T tag)
    {
        // タイマー確認
        if (!timers_.ContainsKey(tag))
        {
            return;
        }

        var info = timers_[tag];
        // Ends the timer on its own clock; Seconds is left unchanged.
        info.EndTime = (info.IsUnscaled ? Time.unscaledTime : Time.time) - 1; // 1秒前に終了させる
        timers_[tag] = info;
    }

    // 時間を延長する
    public void ExtendTime(T tag, float seconds)
    {
        if (!timers_.ContainsKey(tag))
            return;

        var info = timers_[tag];
        // Both fields grow by the same amount, keeping progress measured over the whole extended
        // span.
        info.Seconds += seconds;
        info.EndTime += seconds;
        timers_[tag] = info;
    }

    // 時間によって終了しているかどうか
    public bool IsEndTime(T tag)
    {
        // タイマーが無いなら、即終了扱い
        if (timers_.ContainsKey(tag))
            return timers_[tag].IsEndTime;
        return true;
    }
}

// フレーム関係.
public partial class Timer<T>
{
    // フレームでのタイマー作成
    public void SetFrame(T tag, int count)
    {
        // EndTime stays 0 here, so this entry also reads as ended by time; a time timer likewise
        // has EndFrame 0.
        var info = new Info { frameCount = count, EndFrame = Timer.FrameCount() + count };

        if (timers_.ContainsKey(tag))
        {
            // 上書き
            timers_[tag] = info;
            return;
        }
        timers_.Add(tag, info);
    }

    // フレームで終了しているかどうか
    public bool IsEndFrame(T tag)
    {
        // タイマーが無いなら、常に終了していることにする。
        if (timers_.ContainsKey(tag))
            return timers_[tag].IsEndFrame;
        return true;
    }

    // フレーム動作中 = フレーム終了していない
    public bool IsProcessFrame(T tag) => !IsEndFrame(tag);

    /// <summary>
    /// Keyed with the default equality comparer for T.
    /// </summary>
    Dictionary<T, Info> timers_ = new();
}
