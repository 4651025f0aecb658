/*
 * Streams for a chance window opening and closing, and for each life lost.
 */
using System;
using Command;
using UniRx;

/// <summary>
/// 復活の狼煙とライフ消費の通知
/// </summary>
public interface IKillingEventViewModel
{
    IObservable<ChanceStartResponse> OnChanceStart { get; }
    IObservable<Unit> OnChanceEnd { get; }
    IObservable<LoseLifeResponse> OnLoseLife { get; }
}
