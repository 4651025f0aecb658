/*
 * Defines an enumeration whose three members take the values 0, 1 and 2 in declaration order.
 */
namespace DungeonArchitect.Themeing
{
    public enum DungeonThemeItemRandomSeed
    {
        Layout,
        Decoration,
        Mechanic
    }
}
