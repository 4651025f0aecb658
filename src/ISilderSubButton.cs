/// <summary>
/// Declares one write-only float LowerLimit, a float unlike the add button's int.
/// </summary>
interface ISilderSubButton
{
    public float LowerLimit { set; }
}
