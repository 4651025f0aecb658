/*
 * Runs one async handler per message type. A new message of the same type cancels the token of the
 * handler still running for it. Every token is also linked to the owner's destroy token, so
 * destroying the owner ends them all.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

/// <summary>
/// メッセージを非同期の処理に渡す。同じ型のメッセージが来たら前の処理をキャンセルする。
/// 持ち主が破棄されると全てキャンセルされる
/// </summary>
public class AsyncMessageReceiver
{
    private readonly MonoBehaviour owner_;
    private readonly Dictionary<Type, CancellationTokenSource> running_ = new Dictionary<Type, CancellationTokenSource>();

    public AsyncMessageReceiver(MonoBehaviour owner)
    {
        owner_ = owner;
    }

    public void ReceiveSingle<T>(T message, Func<T, CancellationToken, UniTask> handler)
    {
        if (running_.TryGetValue(typeof(T), out var previous))
        {
            previous.Cancel();
        }
        // The new source replaces the cancelled one under the same type key, so each type has at
        // most one live entry.
        var cts = CancellationTokenSource.CreateLinkedTokenSource(owner_.GetCancellationTokenOnDestroy());
        running_[typeof(T)] = cts;
        run(handler(message, cts.Token)).Forget();
    }

    /// <summary>
    /// Only cancellation is swallowed here; any other exception still escapes the fire-and-forget
    /// task.
    /// </summary>
    private static async UniTaskVoid run(UniTask task)
    {
        try
        {
            await task;
        }
        catch (OperationCanceledException)
        {
        }
    }
}
