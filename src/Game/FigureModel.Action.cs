/*
 * Keeps per-figure frame timers in frameCounts_, keyed by FrameRecordType: it checks whether a
 * timer's period has elapsed, starts or overwrites a timer, and resets one. A type with no record
 * yet counts as elapsed by default. Resetting a missing record does nothing.
 */
using UnityEngine;

namespace Game
{
	public partial class FigureModel
	{
		#region フレーム
		/// <summary>
		/// フレーム計算系を保持
		/// </summary>
		private bool hasElapsedFrame(FrameRecordType recordType, int currentFrame, bool defaultResult = true)
		{
			if (frameCounts_.TryGetValue(recordType, out FrameRecord frameRecord))
			{
				return frameRecord.HasElapsedFrame(currentFrame);
			}
			return defaultResult;
		}

		/// <summary>
		/// フレーム計算系を更新
		/// </summary>
		private void updateFrame(FrameRecordType recordType, int currentFrame, int periodFrame)
		{
			if (frameCounts_.TryGetValue(recordType, out FrameRecord frameRecord))
			{
				frameRecord.Overwrite(currentFrame, periodFrame);
			}
			else
			{
				// The first update for a type creates the record, and later updates overwrite it
				// in place.
				frameCounts_[recordType] = new FrameRecord(currentFrame, periodFrame);
			}
		}

		/// <summary>
		/// フレーム計算系をリセット
		/// </summary>
		private void resetFrame(FrameRecordType recordType)
		{
			if (frameCounts_.TryGetValue(recordType, out FrameRecord frameRecord))
			{
				frameRecord.Reset();
			}
		}
		#endregion
	}

}
