using UnityEngine;

namespace DungeonArchitect.Graphs
{
    /// <summary>
    /// A connection point of a node; links are drawn between two pins.
    /// </summary>
    public class GraphPin : ScriptableObject
    {
        /// <summary>
        /// Position of the pin in graph space.
        /// </summary>
        public Vector2 WorldPosition { get; set; }

        /// <summary>
        /// How far the link's curve leaves the pin along its tangent.
        /// </summary>
        public float TangentStrength { get; set; }
    }
}
