// Stand-in for ootii's com.ootii.Cinematics namespace: the game imports it and uses none of its types.
namespace com.ootii.Cinematics
{
    static class NamespaceAnchor { }
}
