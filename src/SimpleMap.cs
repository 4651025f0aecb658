/// <summary>
/// A Map that adds nothing to the base navmesh baking.
/// </summary>
public class SimpleMap : Map
{
}
