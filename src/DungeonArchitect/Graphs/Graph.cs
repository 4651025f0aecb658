using UnityEngine;

namespace DungeonArchitect.Graphs
{
    /// <summary>
    /// A graph that holds nodes and the links between their pins.
    /// </summary>
    public class Graph : ScriptableObject
    {
    }
}
