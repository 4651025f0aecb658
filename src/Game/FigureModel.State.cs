/*
 * Declares the figure's frame timers keyed by FrameRecordType and its hate records keyed by other
 * figures' ids.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
	public sealed partial class FigureModel
	{
		#region フレーム
		private Dictionary<FrameRecordType, FrameRecord> frameCounts_ = new Dictionary<FrameRecordType, FrameRecord>();
		#endregion

		#region ヘイト
		private readonly Dictionary<int, HateRecord> hateRecords_ = new Dictionary<int, HateRecord>();
		#endregion
	}
}
