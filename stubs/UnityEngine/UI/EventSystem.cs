// Stand-in for UnityEngine.EventSystems (UIBehaviour, EventSystem, input modules): selection only, no pointer events.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    /// <summary>Keeps the selected object. The first enabled EventSystem is current.</summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> systems_ = new List<EventSystem>();

        public static EventSystem current
        {
            get => systems_.Count > 0 ? systems_[0] : null;
            set
            {
                int i = systems_.IndexOf(value);
                if (i <= 0) return;
                systems_.RemoveAt(i);
                systems_.Insert(0, value);
            }
        }

        public GameObject firstSelectedGameObject;
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == currentSelectedGameObject) return;
            currentSelectedGameObject = selected;
        }

        private void OnEnable() => systems_.Add(this);
        private void OnDisable() => systems_.Remove(this);

        private void Start()
        {
            // The engine's input module selects firstSelectedGameObject when it activates.
            if (currentSelectedGameObject == null && firstSelectedGameObject != null)
                SetSelectedGameObject(firstSelectedGameObject);
        }
    }

    public abstract class BaseInputModule : UIBehaviour { }
}
