/*
 * Declares a graph node subtype that adds no members of its own to GraphNode.
 */
using DungeonArchitect.Graphs;

namespace DungeonArchitect
{
    public class SpecialRoomNode : GraphNode
    {
    }

}
