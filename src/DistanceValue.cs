/*
 * Displays the active camera motor's maximum distance, rounded to a whole number.
 */
using System;

public class DistanceValue : ValueIndicater<com.ootii.Cameras.CameraController> {
  protected override string getValue(com.ootii.Cameras.CameraController source) {
    return Math.Round(source.ActiveMotor.MaxDistance).ToString();
  }
}
