/*
 * Base for slider-driving buttons: Awake caches the first Slider on the parent or under it for
 * subclasses' OnClick.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class SliderController : MonoBehaviourEx, IButtonBehaviour {
  protected Slider slider_;
  
  private void Awake() {
    slider_ = transform.parent.GetComponentInChildren<Slider>();
  }
  public abstract void OnClick(GameObject g);
}
