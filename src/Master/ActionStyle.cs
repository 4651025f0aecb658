/*
 * Holds one action-style record parsed from protobuf data: id, type, priority, condition and an
 * ordered list of skill ids under fields 1 to 5. Once records exist, AfterLoad runs LoadInit on
 * each entry to set ChainCount, which IsFinish and GetActionSkill need to step through the skill
 * ids by combo position.
 */
using Google.ProtocolBuffers;
using Google.ProtocolBuffers.Collections;
using Google.ProtocolBuffers.Descriptors;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game;
using Master;
using pb = global::Google.ProtocolBuffers;
namespace Master {
public sealed class ActionStyle : Message {
  public ActionStyle() { }
  private static readonly ActionStyle defaultInstance = new ActionStyle();
  public static ActionStyle CreateInstance() {
    ActionStyle result = new ActionStyle();
    result.Finish();
    return result;
  }
  public static ActionStyle CreateEmpty() {
    return new ActionStyle();
  }
  public static ActionStyle DefaultInstance { get { return defaultInstance; } }
  public override void Init() {
  }
  public override void Finish() {
  }

  #region Properties
  public string Id = "";
  public string ActionType = "";
  public int Priority = 0;
  public ActionCondition ActionCondition = global::Game.ActionCondition.CanAction;
  public List<string> ActionSkillIds = new List<string>();
  #endregion
  public static ActionStyle ParseFrom(byte[] data) {
      ActionStyle builder = CreateInstance();
      builder.MergeFrom(data);
      return builder;
    }

  public static ActionStyle ParseFrom(Stream input) {
      ActionStyle builder = CreateInstance();
      builder.MergeFrom(input);
      return builder;
    }

  public static ActionStyle ParseFrom(CodedInputStream input) {
      ActionStyle builder = CreateInstance();
      builder.MergeFrom(input);
      return builder;
    }

  #region General Methods
  public override void MergeFrom(CodedInputStream input) {
      uint tag;
      // Each tag packs field number and wire type: 42 = 5 << 3 | 2, the length-delimited skill-id
      // field. Fields missing from the input keep their current values.
      while (input.ReadTag(out tag)) {
        switch (tag) {
          // Tag 0 has no valid field number, so it is rejected instead of skipped.
          case 0: {
            throw InvalidProtocolBufferException.InvalidTag();
          }
          default: {
            // An end-group tag ends this message when it is nested as a group; other unknown tags
            // are skipped.
            if (WireFormat.IsEndGroupTag(tag)) {
              return;
            } else {
              input.SkipField();
              break;
            }
          }
          case 10: {
            input.ReadString(ref Id);
            break;
          }
          case 18: {
            input.ReadString(ref ActionType);
            break;
          }
          case 24: {
            input.ReadInt32(ref Priority);
            break;
          }
          case 32: {
              input.ReadEnum(ref ActionCondition);
            break;
          }
          case 42: {
            if (ActionSkillIds == null) ActionSkillIds = new List<string>();
            // Strings are added to the existing list without clearing it, so merging twice
            // appends.
            input.ReadStringArray(tag, ActionSkillIds);
            break;
          }
        }
      }
    }
   #endregion

  #region Serialize
  public override void WriteTo(pb::CodedOutputStream output) {
    if (Id != "") {
      output.WriteString(1, Id);
    }
    if (ActionType != "") {
      output.WriteString(2, ActionType);
    }
    if (Priority != 0) {
      output.WriteInt32(3, Priority);
    }
    // A zero enum value is left off the wire, so a parsed copy keeps the field initializer
    // instead.
    if ((int) ActionCondition != 0) {
      output.WriteEnum(4, (int) ActionCondition, ActionCondition);
    }
    if (ActionSkillIds != null) {
      output.WriteStringArray(5, ActionSkillIds);
    }
  }

  public override int SerializedSize { get { return CalcSerializedSize(); } }

  /// <summary>
  /// Must match WriteTo field for field; e.g. skill ids "a" and "bb" cost 3 + 4 = 7 bytes (tag,
  /// length byte, text).
  /// </summary>
  private int CalcSerializedSize() {
    int size = 0;
    if (Id != "") {
      size += pb::CodedOutputStream.ComputeStringSize(1, Id);
    }
    if (ActionType != "") {
      size += pb::CodedOutputStream.ComputeStringSize(2, ActionType);
    }
    if (Priority != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(3, Priority);
    }
    if ((int) ActionCondition != 0) {
      size += pb::CodedOutputStream.ComputeEnumSize(4, (int) ActionCondition);
    }
    if (ActionSkillIds != null) {
      foreach(string element in ActionSkillIds) {
        size += pb::CodedOutputStream.ComputeStringSize(5, element);
      }
    }
    return size;
  }
  #endregion

  /// <summary>
  /// 连击数
  /// </summary>
  public int ChainCount { get; private set; }

  public static void AfterLoad() {
    // LoadInit must run on each entry before IsFinish or GetActionSkill is used on it.
    foreach (var actionStyle in G.ActionStyles) {
      actionStyle.LoadInit();
    }
  }

  public void LoadInit() {
    // Counts non-empty ids anywhere in the list, so ["a","b","","c"] gives 3.
    ChainCount = ActionSkillIds.Where(id => !string.IsNullOrEmpty(id)).Count();
  }

  /// <summary>
  /// 获取连击Id
  /// </summary>
  public ActionSkillTemplate GetActionSkill(int count = 0) {
    // With ["a","b","","c"], count 1 passes "b"; counts 2 and 3 are finished, so the loop stops at
    // the gap and also passes "b". An empty list or an empty first id passes string.Empty.
    if (IsFinish(count)) {
      string id = string.Empty;
      // 连击数上限
      foreach (var actionId in ActionSkillIds) {
        if (string.IsNullOrEmpty(actionId)) {
          break;
        } else {
          id = actionId;
        }
      }
      return G.FindActionSkillById(id, true);
    } else {
      return G.FindActionSkillById(ActionSkillIds[count], true);
    }
  }

  /// <summary>
  /// The count check short-circuits before indexing; a negative count throws, and until LoadInit
  /// runs ChainCount is 0, so every count of 0 or more is finished.
  /// </summary>
  public bool IsFinish(int count = 0) => count >= ChainCount || string.IsNullOrEmpty(ActionSkillIds[count]);
}
}
