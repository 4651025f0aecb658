using Cysharp.Threading.Tasks;
using UnityEngine.Networking;

namespace RSG
{
    /// <summary>
    /// プロミスの補助 (WWW 取得と画面ロック)
    /// </summary>
    public static class PromiseEx
    {
        /// <summary>
        /// StartWWW の結果。error が null なら成功
        /// </summary>
        public class WwwResult
        {
            public string error;
            public string text;
        }

        /// <summary>
        /// 画面ロック中のプロミス数。0 より大きい間は入力をロックする
        /// </summary>
        public static int ScreenLockCount { get; private set; }

        public static bool IsScreenLocked => ScreenLockCount > 0;

        /// <summary>
        /// url を GET し、完了したら (失敗も error 付きで) 解決する
        /// </summary>
        public static IPromise<WwwResult> StartWWW(string url)
        {
            var promise = new Promise<WwwResult>();
            fetch(url, promise).Forget();
            return promise;
        }

        /// <summary>
        /// プロミスが終わるまで画面をロックする
        /// </summary>
        public static IPromise<T> WithScreenLock<T>(this IPromise<T> promise)
        {
            ScreenLockCount++;
            return promise.Finally(() => ScreenLockCount--);
        }

        private static async UniTaskVoid fetch(string url, Promise<WwwResult> promise)
        {
            using (var request = UnityWebRequest.Get(url))
            {
                await request.SendWebRequest();
                promise.Resolve(new WwwResult { error = request.error, text = request.downloadHandler.text });
            }
        }
    }
}
