/*
 * Commands enter through Execute; damage results come out as TakeDamageResponse streams.
 */
using System;
using Command;

/// <summary>
/// 被ダメージのコマンドを受け、結果を通知する
/// </summary>
public interface IDamageHandleViewModel : ICommandExecuter
{
    IObservable<TakeDamageResponse> OnTakeDamage { get; }
}
