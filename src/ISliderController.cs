/// <summary>
/// Declares one write-only float CurrentValue, which callers set but cannot read.
/// </summary>
interface ISliderController
{
    public float CurrentValue { set; }
}
