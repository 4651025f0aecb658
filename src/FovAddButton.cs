/*
 * Raises the main camera's field of view by one, then syncs the slider.
 */
using UnityEngine;

public class FovAddButton : SliderController {
  public override void OnClick(GameObject g) {
    Camera.main.fieldOfView++;
    slider_.value = Camera.main.fieldOfView;
  }
}
