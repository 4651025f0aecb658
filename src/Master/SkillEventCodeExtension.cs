/*
 * Turns SkillEventCode BoolParam values into plain bools.
 */
namespace Master {
public static class SkillEventCodeExtension {
  /// <summary>
  /// NoneBoolParam yields defaultValue; otherwise only True gives true, so False or any other
  /// number gives false.
  /// </summary>
  public static bool TrueFalseOrDefault(this SkillEventCode.Types.BoolParam param, bool defaultValue = false) {
    if (param == SkillEventCode.Types.BoolParam.NoneBoolParam) {
      return defaultValue;
    } else {
      return param == SkillEventCode.Types.BoolParam.True;
    }
  }

  /// <summary>
  /// These are exact matches only: a value that is none of the three makes all three checks false.
  /// </summary>
  public static bool IsNone(this SkillEventCode.Types.BoolParam param) => param == SkillEventCode.Types.BoolParam.NoneBoolParam;
  public static bool IsTrue(this SkillEventCode.Types.BoolParam param) => param == SkillEventCode.Types.BoolParam.True;
  public static bool IsFalse(this SkillEventCode.Types.BoolParam param) => param == SkillEventCode.Types.BoolParam.False;

}
}
