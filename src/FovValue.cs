/*
 * Displays a camera's field of view, rounded to a whole number.
 */
using System;
using UnityEngine;

public class FovValue : ValueIndicater<Camera> {
  protected override string getValue(Camera source) {
    return Math.Round(source.fieldOfView).ToString();
  }
}
