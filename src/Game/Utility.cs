/*
 * Seeds from the clock's ticks, truncated by the int cast to 32 bits.
 */
using System;

namespace Game {
  public static class Utility {
    public static int NewSeed => (int)DateTime.Now.Ticks;
  }
}
