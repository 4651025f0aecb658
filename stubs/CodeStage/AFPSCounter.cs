// Stand-in for Code Stage's Advanced FPS Counter (CodeStage.AdvancedFPSCounter), plain .NET, no engine.
using UnityEngine;

namespace CodeStage.AdvancedFPSCounter
{
    public enum OperationMode { Disabled, Background, Normal }

    /// <summary>The counter component; Instance is the live one (null when none is awake).</summary>
    public class AFPSCounter : MonoBehaviour
    {
        public static AFPSCounter Instance { get; private set; }

        public OperationMode OperationMode { get; set; } = OperationMode.Normal;

        protected void Awake()
        {
            Instance = this;
        }

        protected void OnDestroy()
        {
            if (Instance == this) Instance = null;
        }
    }
}
