// Stand-in for the Input System's PlayerInput component and InputSystemUIInputModule (plain .NET, no devices).
using UnityEngine.EventSystems;

namespace UnityEngine.InputSystem
{
    /// <summary>Holds an action asset and keeps its current action map enabled while the component is.</summary>
    public class PlayerInput : MonoBehaviour
    {
        private InputActionAsset actions_;
        private InputActionMap currentActionMap_;

        public string defaultActionMap;

        /// <summary>Setting new actions drops the current map and, when enabled, switches to defaultActionMap.</summary>
        public InputActionAsset actions
        {
            get => actions_;
            set
            {
                if (ReferenceEquals(actions_, value)) return;
                if (isActiveAndEnabled) currentActionMap_?.Disable();
                currentActionMap_ = null;
                actions_ = value;
                if (isActiveAndEnabled && actions_ != null && !string.IsNullOrEmpty(defaultActionMap))
                    SwitchCurrentActionMap(defaultActionMap);
            }
        }

        /// <summary>Setting disables the old map and enables the new one.</summary>
        public InputActionMap currentActionMap
        {
            get => currentActionMap_;
            set
            {
                currentActionMap_?.Disable();
                currentActionMap_ = value;
                currentActionMap_?.Enable();
            }
        }

        public void SwitchCurrentActionMap(string mapNameOrId)
        {
            var map = actions_ != null ? actions_.FindActionMap(mapNameOrId) : null;
            if (map == null)
            {
                Debug.LogError($"Cannot find action map '{mapNameOrId}' in actions '{(actions_ != null ? actions_.name : "null")}'");
                return;
            }
            currentActionMap = map;
        }

        private void OnEnable()
        {
            if (currentActionMap_ != null) currentActionMap_.Enable();
            else if (actions_ != null && !string.IsNullOrEmpty(defaultActionMap)) SwitchCurrentActionMap(defaultActionMap);
        }

        private void OnDisable() => currentActionMap_?.Disable();
    }
}

namespace UnityEngine.InputSystem.UI
{
    /// <summary>The UI input module for the Input System; a plain component here.</summary>
    public class InputSystemUIInputModule : BaseInputModule { }
}
