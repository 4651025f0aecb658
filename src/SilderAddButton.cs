/*
 * Base for slider increment buttons; it stores a write-only upper limit and leaves the click to
 * subclasses.
 */
using UnityEngine;

public abstract class SilderAddButton : MonoBehaviourEx, IButtonBehaviour, ISilderAddButton {
  int upperLimit_;
  public int UpperLimit { set => upperLimit_ = value; }
  public abstract void OnClick(GameObject g);
}
