/*
 * Links each FigureStatus value to the Game.Statuses class of the same name, found by reflection
 * once in the static constructor. Create builds a fresh instance per call.
 */
using Master;
using System;

namespace Game {
  public static class FigureStatusGenerator {
    private static System.Collections.Generic.Dictionary<FigureStatus, Type> TypeByFigureStatus;

    static FigureStatusGenerator() {
      TypeByFigureStatus = new System.Collections.Generic.Dictionary<FigureStatus, Type>();

      foreach (FigureStatus statusType in Enum.GetValues(typeof(FigureStatus))) {
        var statusTypeName = Enum.GetName(typeof(FigureStatus), statusType);
        // The case-insensitive lookup returns null rather than throwing. Values without a class
        // are left out, and Create throws for them.
        var type = Type.GetType("Game.Statuses." + statusTypeName, false, true);
        if (type != null) {
          TypeByFigureStatus[statusType] = type;
        }
      }
    }

    public static FigureStatusBase Create(FigureStatus statusType) {
      Type type;
      if (TypeByFigureStatus.TryGetValue(statusType, out type)) {
        return Activator.CreateInstance(type) as FigureStatusBase;
      } else {
        var marker = Marker.D("FigureStatus '{0}' が存在しません。");
        marker = marker.Format(statusType);
        throw new Exception(marker.Text);
      }
    }
  }
}
