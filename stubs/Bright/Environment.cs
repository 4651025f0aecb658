// Stand-in for Bright.Serialization's Environment: the game only names it in a using alias.
namespace Bright.Serialization
{
    public static class Environment { }
}
