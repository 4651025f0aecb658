using UnityEngine;

namespace DungeonArchitect.Graphs
{
    /// <summary>
    /// A node of a graph.
    /// </summary>
    public class GraphNode : ScriptableObject
    {
    }
}
