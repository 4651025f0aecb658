/*
 * Serializable Unity asset for one connection between two graph pins. It holds an id, the two pins
 * and the owning graph, keeps its object name in step with the id, and limits a curve tangent
 * length by the distance between the pins.
 */
using UnityEngine;

namespace DungeonArchitect.Graphs
{
    [System.Serializable]
    public class GraphLink : ScriptableObject
    {
        // Data
        [SerializeField]
        private int id = 0;
        
        // input and output must be connected
        [SerializeField]
        private GraphPin input = null;
        [SerializeField]
        private GraphPin output = null;

        // The graph in which this link is embedded
        [SerializeField]
        private Graph graph = null;

        public int Id
        {
            get => id;
            // Renames the object on every assignment, so the name stays "Link_" plus the id.
            set { id = value; UpdateName(); }
        }

        public GraphPin Input
        {
            get { return input; }
            set { input = value; }
        }

        public GraphPin Output
        {
            get { return output; }
            set { output = value; }
        }

        public Graph Graph
        {
            get { return graph; }
            set { graph = value; }
        }

        public void OnEnable()
        {
            hideFlags = HideFlags.HideInHierarchy;
            // Reapplies the id-based name whenever the asset is enabled, such as after it is
            // loaded.
            UpdateName();
        }

        private void UpdateName()
        {
            name = "Link_" + id;
        }

        public float GetTangentStrength()
        {
            // Both pins must be set. For example, an output TangentStrength of 100 with pins 80
            // apart gives min(100, 40) = 40, so short links get shorter tangents.
            var delta = output.WorldPosition - input.WorldPosition;
            var length = delta.magnitude;
            return Mathf.Min(output.TangentStrength, length/2);
        }
    }

}
