// Stand-in for Cysharp UniTask's Unity bridges: destroy tokens, AsyncOperation awaiting, completion sources (plain .NET, no engine).
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public static class UniTaskCancellationExtensions
    {
        private static readonly ConditionalWeakTable<GameObject, CancellationTokenSource> sources_ =
            new ConditionalWeakTable<GameObject, CancellationTokenSource>();

        /// <summary>A token cancelled when the object is really destroyed (already cancelled if it is).</summary>
        public static CancellationToken GetCancellationTokenOnDestroy(this GameObject gameObject)
        {
            if (gameObject.IsDestroyed) return new CancellationToken(true);
            if (!sources_.TryGetValue(gameObject, out var source)) {
                source = new CancellationTokenSource();
                sources_.Add(gameObject, source);
                gameObject.Destroyed += () => source.Cancel();
            }
            return source.Token;
        }

        public static CancellationToken GetCancellationTokenOnDestroy(this Component component) =>
            component.IsDestroyed ? new CancellationToken(true) : component.gameObject.GetCancellationTokenOnDestroy();
    }

    public static class UnityAsyncExtensions
    {
        /// <summary>Completes at the first Update run that sees the operation done (scene loads, web requests).</summary>
        public static UniTask ToUniTask(this AsyncOperation asyncOperation, CancellationToken cancellationToken = default) =>
            asyncOperation.isDone ? UniTask.CompletedTask
                : UniTask.poll((int)PlayerLoopTiming.Update, cancellationToken, () => asyncOperation.isDone);

        public static UniTask.Awaiter GetAwaiter(this AsyncOperation asyncOperation) => asyncOperation.ToUniTask().GetAwaiter();
    }
}
