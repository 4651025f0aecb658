/// <summary>
/// Declares one write-only int UpperLimit, which callers set but cannot read.
/// </summary>
interface ISilderAddButton
{
    public int UpperLimit { set; }
}
