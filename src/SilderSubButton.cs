/*
 * Base for slider decrement buttons bound to a target object. A click calls updateValue on the
 * target unless the current value equals the lower limit or the button is suspended. SetSource
 * binds the target and enables the button.
 */
using UnityEngine;

public abstract class SilderSubButton<T> : MonoBehaviourEx, IButtonBehaviour, ISilderSubButton, IValueNotifier<T> where T : UnityEngine.Object {
  private T target_;
  public float LowerLimit { protected get; set; }
  public float CurrentValue { protected get; set; }

  private bool enabled_ { get; set; }

  public void OnClick(GameObject g) {
    if (CurrentValue == LowerLimit || !enabled_) {
      return;
    }
    updateValue(target_);
  }

  public void SetSource(T source, bool sync = true) {
    target_ = source;

    enabled_ = true;
  }

  public void Resume() {
    enabled_ = true;
  }

  public void Suspend() {
    enabled_ = false;
  }
  
  protected abstract void updateValue(T target);
}
