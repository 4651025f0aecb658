namespace Quabetro.BehaviorDesigner
{
    /// <summary>
    /// 行き先の方向
    /// </summary>
    public enum DestinationDirections
    {
        /// <summary>
        /// 前
        /// </summary>
        Front,
        /// <summary>
        /// 左
        /// </summary>
        Left,
        /// <summary>
        /// 右
        /// </summary>
        Right,
        /// <summary>
        /// 後ろ
        /// </summary>
        Back,
    }
}
