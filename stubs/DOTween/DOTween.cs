// Stand-in for the DG.Tweening namespace (DOTween): the game imports it and calls nothing in it.
namespace DG.Tweening
{
    static class NamespaceAnchor { }
}
