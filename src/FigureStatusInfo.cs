/// <summary>
/// 表示用の体力とライフ
/// </summary>
public class FigureStatusInfo
{
    /// <summary>
    /// Setters take any int, so nothing keeps Health within MaxHealth or Life within MaxLife.
    /// </summary>
    public int Health { get; set; }
    public int MaxHealth { get; set; }
    public int Life { get; set; }
    public int MaxLife { get; set; }
}
