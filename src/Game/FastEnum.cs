/*
 * Caches enum parsing and naming per type T in two static dictionaries, so each distinct
 * lowercased name goes through Enum.Parse once and each value's ToString runs once.
 */
using System;
using System.Collections.Generic;

namespace Game {
  public static class FastEnum<T> {
    private static Dictionary<string, T> parseCache_ = new Dictionary<string, T>();
    private static Dictionary<T, string> nameCache_ = new Dictionary<T, string>();



    public static T Parse(string name) {
      // Lowercasing gives one cache key per spelling. Enum.Parse ignores case anyway. A name that
      // fails to parse throws and is not cached.
      name = name.ToLowerInvariant();
      T value;
      if (parseCache_.TryGetValue(name, out value)) {
        return value;
      } else {
        value = (T)Enum.Parse(typeof(T), name, true);
        parseCache_[name] = value;
        return value;
      }
    }

    public static string ToString(T val) {
      string name;
      if (nameCache_.TryGetValue(val, out name)) {
        return name;
      } else {
        name = val.ToString();
        nameCache_[val] = name;
        return name;
      }
    }
  }
}
