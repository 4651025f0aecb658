/*
 * Base for enum-driven components: setMode stores the previous and new status, and each
 * FixedUpdate calls the derived process with the current one, so a change takes effect on the next
 * tick.
 */
using System;
using UnityEngine;

// 状態管理クラス
[ExecuteAlways]
public abstract class StateMachine<Status> : MonoBehaviourEx where Status : Enum {
    // プロセス
    Status status_;
    protected Status prevStatus_;

    // 実処理
    protected abstract void process(Status status);

    // HowToUseで設定していてもスクリーン上では、このクラスの派生クラスは動作させない。
    protected virtual bool executeAlways_ => false;
    protected bool logEnabled_ {
        get;
        set;
    } = false;

    // 状態切り替え
    protected void setMode(Status newStatus)
    {
        prevStatus_ = status_;
        status_ = newStatus;
    }

    void FixedUpdate() => process(status_);

    // ログ表示
    protected void log(string value)
    {
        if (!logEnabled_) return;
        MonoSingleton<Logger>.Instance?.Puts(value);
    }
}
