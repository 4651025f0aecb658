// Stand-in for Cysharp UniTask's PlayerLoopTiming and player-loop helper, driven by EngineLoop.Phase (plain .NET, no engine).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public enum PlayerLoopTiming
    {
        Initialization = 0, LastInitialization = 1,
        EarlyUpdate = 2, LastEarlyUpdate = 3,
        FixedUpdate = 4, LastFixedUpdate = 5,
        PreUpdate = 6, LastPreUpdate = 7,
        Update = 8, LastUpdate = 9,
        PreLateUpdate = 10, LastPreLateUpdate = 11,
        PostLateUpdate = 12, LastPostLateUpdate = 13,
    }

    /// <summary>
    /// Per-timing queues of polled items. An item returns true to be polled again at the next run
    /// of its timing; items added while a queue runs wait for that queue's next run.
    /// </summary>
    internal static class PlayerLoopRunner
    {
        internal const int EndOfFrame = 14;
        private static List<Func<bool>>[] queues_;

        internal static void Add(int slot, Func<bool> item)
        {
            if (queues_ == null) {
                queues_ = new List<Func<bool>>[EndOfFrame + 1];
                for (int i = 0; i < queues_.Length; i++) queues_[i] = new List<Func<bool>>();
                EngineLoop.Phase += run;
            }
            queues_[slot].Add(item);
        }

        private static void run(EnginePhase phase)
        {
            switch (phase) {
                case EnginePhase.Initialization: runPair(PlayerLoopTiming.Initialization); break;
                case EnginePhase.EarlyUpdate: runPair(PlayerLoopTiming.EarlyUpdate); break;
                case EnginePhase.FixedUpdate: runPair(PlayerLoopTiming.FixedUpdate); break;
                case EnginePhase.PreUpdate: runPair(PlayerLoopTiming.PreUpdate); break;
                case EnginePhase.Update: runPair(PlayerLoopTiming.Update); break;
                case EnginePhase.PreLateUpdate: runPair(PlayerLoopTiming.PreLateUpdate); break;
                case EnginePhase.PostLateUpdate: runPair(PlayerLoopTiming.PostLateUpdate); break;
                case EnginePhase.EndOfFrame: runSlot(EndOfFrame); break;
            }
        }

        /// <summary>
        /// Both timings of a pair run back to back here when the one phase fires. UniTask instead
        /// runs the Last timing at the end of that player-loop phase, after the engine's own work
        /// for it.
        /// </summary>
        private static void runPair(PlayerLoopTiming timing)
        {
            runSlot((int)timing);
            runSlot((int)timing + 1);
        }

        private static void runSlot(int slot)
        {
            var running = queues_[slot];
            if (running.Count == 0) return;
            queues_[slot] = new List<Func<bool>>();
            var kept = new List<Func<bool>>();
            foreach (var item in running) {
                bool again;
                try {
                    again = item();
                }
                catch (Exception e) {
                    Debug.LogException(e);
                    again = false;
                }
                if (again) kept.Add(item);
            }
            kept.AddRange(queues_[slot]);
            queues_[slot] = kept;
        }
    }
}
