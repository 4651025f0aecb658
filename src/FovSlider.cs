/*
 * Binds a slider to a camera's field of view, reading and writing it directly.
 */
using UnityEngine;

public class FovSlider : SliderValueNotifier<Camera> {
  protected override float getValue(Camera source) {
    return source.fieldOfView;
  }

  protected override void setTargetValue(Camera target, float value) {
    target.fieldOfView = value;
  }
}
