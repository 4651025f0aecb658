/*
 * Extension methods that return a sequence in shuffled order, driven either by a seed or by a
 * random generator the caller supplies.
 */
using System.Linq;
using System.Collections.Generic;

public static class EnumerableExtension
{
    public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source, int seed)
    {
        return source.Shuffle(new Game.RandomXS(seed));
    }

    /// <summary>
    /// Runs a Fisher–Yates shuffle on an array copy: walking from the last position down, each
    /// position swaps with an index drawn by rand.RangeInt(0, i + 1). Because this is an iterator,
    /// the copy and shuffle happen only when enumeration starts, and they run again on every
    /// enumeration.
    /// </summary>
    public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source, Game.RandomBase rand)
    {
        var elements = source.ToArray();
        for (var i = elements.Length - 1; i > 0; i--)
        {
            var swapIndex = rand.RangeInt(0, i + 1);

            var tmp = elements[i];
            elements[i] = elements[swapIndex];
            elements[swapIndex] = tmp;
        }
        // なんでもいいからEnumerableにして返す
        foreach (var element in elements)
        {
            yield return element;
        }
    }
}
