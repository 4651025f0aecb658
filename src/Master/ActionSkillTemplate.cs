/*
 * Holds one action definition (frame timings, a transition time in seconds, animation and prefab
 * strings, HitScope entries, collider names, two lists of SkillEventCode messages and a
 * weapon-effect flag) and converts it to and from the protobuf wire format. ParseFrom creates an
 * instance with CreateInstance and fills it through MergeFrom. WriteTo emits fields in
 * field-number order, and CalcSerializedSize must count exactly the bytes WriteTo produces. A
 * scalar at its default value and an empty list both add nothing to the output, so after a round
 * trip a default value cannot be told apart from an absent one.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using scg = global::System.Collections.Generic;
namespace Master {
  #region Messages

  #region ActionSkillTemplate
  public sealed class ActionSkillTemplate : pb::Message {
    public ActionSkillTemplate() { }
    /// <summary>
    /// One object shared by every caller of DefaultInstance; the fields are public and mutable, so
    /// any change made through it is seen everywhere.
    /// </summary>
    private static readonly ActionSkillTemplate defaultInstance = new ActionSkillTemplate();

    public override void Init() {
    }
    public override void Finish() {
    }
    /// <summary>
    /// Finish has an empty body here, so this returns the same field-initialized object as
    /// CreateEmpty.
    /// </summary>
    public static ActionSkillTemplate CreateInstance() {
      ActionSkillTemplate message = new ActionSkillTemplate();
      message.Finish();
      return message;
    }
    public static ActionSkillTemplate CreateEmpty() { return new ActionSkillTemplate(); }
    public static ActionSkillTemplate DefaultInstance { get { return defaultInstance; } }

    /// <summary>
    /// Parses into a fresh instance so the lists start empty; repeated fields are appended by
    /// MergeFrom and would otherwise add to existing entries.
    /// </summary>
    public static ActionSkillTemplate ParseFrom(byte[] data) {
      ActionSkillTemplate message = CreateInstance();
      message.MergeFrom(data);
      return message;
    }
    public static ActionSkillTemplate ParseFrom(pb::CodedInputStream input) {
      ActionSkillTemplate message = CreateInstance();
      message.MergeFrom(input);
      return message;
    }
    public static ActionSkillTemplate ParseFrom(global::System.IO.Stream input) {
      ActionSkillTemplate message = CreateInstance();
      message.MergeFrom(input);
      return message;
    }
    #region Nested types
    public static class Types {
      public enum KnockbackType {
        NoneKnockbackType = 0,
        AttackerOpposite = 1,
        AttackerForward = 2,
        InputDirection = 3,
        Specification = 4,
      }

    }
    #endregion

    /// <summary>
    /// Strings default to "" and are written only when they differ from "", so an empty Id is never
    /// put on the wire.
    /// </summary>
    public string Id = "";

    public string Name = "";

    /// <summary>
    /// Int32 values go out as varints: 30 takes one tag byte plus one value byte, while any
    /// negative value takes ten value bytes.
    /// </summary>
    public int ActionFrame = 0;

    public int RecoveryFrame = 0;

    public int NextActionStartFrame = 0;

    /// <summary>
    /// Written as a 4-byte fixed32 only when != 0F; -0F compares equal to 0F and is dropped, while
    /// NaN compares unequal and is written.
    /// </summary>
    public float AnimationTransitionSeconds = 0F;

    public string Animation = "";

    public string Prefab = "";

    public scg::List<HitScope> HitScope = new scg::List<HitScope>();

    /// <summary>
    /// Reads HitScope.Count directly, so it needs HitScope to be non-null, whereas the
    /// serialization methods test the list for null.
    /// </summary>
    public bool UseHitScope {
      get { return HitScope.Count > 0; }
    }

    public scg::List<string> Colliders = new scg::List<string>();

    /// <summary>
    /// PlaySkillEvents and HitSkillEvents share an element type but use field numbers 11 and 12,
    /// which keeps them apart on the wire.
    /// </summary>
    public scg::List<global::Master.SkillEventCode> PlaySkillEvents = new scg::List<global::Master.SkillEventCode>();

    public scg::List<global::Master.SkillEventCode> HitSkillEvents = new scg::List<global::Master.SkillEventCode>();

    public bool UseWeaponEffect = false;

    /// <summary>
    /// Recomputed on every read rather than cached, so it always reflects the current field values.
    /// </summary>
    public override int SerializedSize {
      get { return CalcSerializedSize(); }
    }
      /// <summary>
      /// Each term covers tag plus payload; for example, Id "abc" adds 1 tag byte, 1 length byte
      /// and 3 data bytes, which is 5, and ActionFrame 30 adds 2, giving 7 for only those two
      /// fields.
      /// </summary>
      private int CalcSerializedSize() {
        int size = 0;
        if (Id != "") {
          size += pb::CodedOutputStream.ComputeStringSize(1, Id);
        }
        if (Name != "") {
          size += pb::CodedOutputStream.ComputeStringSize(2, Name);
        }
        if (ActionFrame != 0) {
          size += pb::CodedOutputStream.ComputeInt32Size(3, ActionFrame);
        }
        if (RecoveryFrame != 0) {
          size += pb::CodedOutputStream.ComputeInt32Size(4, RecoveryFrame);
        }
        if (NextActionStartFrame != 0) {
          size += pb::CodedOutputStream.ComputeInt32Size(5, NextActionStartFrame);
        }
        if (AnimationTransitionSeconds != 0F) {
          size += pb::CodedOutputStream.ComputeFloatSize(6, AnimationTransitionSeconds);
        }
        if (Animation != "") {
          size += pb::CodedOutputStream.ComputeStringSize(7, Animation);
        }
        if (Prefab != "") {
          size += pb::CodedOutputStream.ComputeStringSize(8, Prefab);
        }
        // An empty list adds nothing because the loop body never runs; every element adds its own
        // tag and length prefix.
        if (HitScope != null) {
          foreach (global::Master.HitScope element in HitScope) {
            size += pb::CodedOutputStream.ComputeMessageSize(9, element);
          }
        }
        if (Colliders != null) {
          foreach (string element in Colliders) {
            size += pb::CodedOutputStream.ComputeStringSize(10, element);
          }
        }
        if (PlaySkillEvents != null) {
          foreach (global::Master.SkillEventCode element in PlaySkillEvents) {
            size += pb::CodedOutputStream.ComputeMessageSize(11, element);
          }
        }
        if (HitSkillEvents != null) {
          foreach (global::Master.SkillEventCode element in HitSkillEvents) {
            size += pb::CodedOutputStream.ComputeMessageSize(12, element);
          }
        }
        if (UseWeaponEffect != false) {
          size += pb::CodedOutputStream.ComputeBoolSize(13, UseWeaponEffect);
        }
        return size;
      }

    /// <summary>
    /// The conditions and field numbers here must match CalcSerializedSize, because when this
    /// message is nested, the length prefix written for it comes from that size.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (Id != "") {
        output.WriteString(1, Id);
      }
      if (Name != "") {
        output.WriteString(2, Name);
      }
      if (ActionFrame != 0) {
        output.WriteInt32(3, ActionFrame);
      }
      if (RecoveryFrame != 0) {
        output.WriteInt32(4, RecoveryFrame);
      }
      if (NextActionStartFrame != 0) {
        output.WriteInt32(5, NextActionStartFrame);
      }
      if (AnimationTransitionSeconds != 0F) {
        output.WriteFloat(6, AnimationTransitionSeconds);
      }
      if (Animation != "") {
        output.WriteString(7, Animation);
      }
      if (Prefab != "") {
        output.WriteString(8, Prefab);
      }
      if (HitScope != null) {
        output.WriteMessageArray<global::Master.HitScope>(9, HitScope);
      }
      if (Colliders != null) {
        output.WriteStringArray(10, Colliders);
      }
      if (PlaySkillEvents != null) {
        output.WriteMessageArray<global::Master.SkillEventCode>(11, PlaySkillEvents);
      }
      if (HitSkillEvents != null) {
        output.WriteMessageArray<global::Master.SkillEventCode>(12, HitSkillEvents);
      }
      if (UseWeaponEffect != false) {
        output.WriteBool(13, UseWeaponEffect);
      }
    }

      /// <summary>
      /// Each tag is (field number &lt;&lt; 3) | wire type. Scalars overwrite, so the last
      /// occurrence of a field wins. Lists append. Unknown fields are skipped, and an end-group tag
      /// ends the read early.
      /// </summary>
      public override void MergeFrom(pb::CodedInputStream input) {
      uint tag = 0;
      while (input.ReadTag(ref tag)) {
        switch(tag) {
          case 0: {
            // A tag of 0 can never be a valid field key, so reading one is reported as corrupt
            // input.
            throw pb::InvalidProtocolBufferException.InvalidTag();
          }
          default: {
            if (pb::WireFormat.IsEndGroupTag(tag)) {
              return;
            }
            input.SkipField();
            break;
          }
          // 10 = field 1 << 3 | 2, the length-delimited wire type used for strings; 18, 58 and 66
          // follow the same pattern for fields 2, 7 and 8.
          case 10: {
            input.ReadString(ref Id);
            break;
          }
          case 18: {
            input.ReadString(ref Name);
            break;
          }
          case 24: {
            input.ReadInt32(ref ActionFrame);
            break;
          }
          case 32: {
            input.ReadInt32(ref RecoveryFrame);
            break;
          }
          case 40: {
            input.ReadInt32(ref NextActionStartFrame);
            break;
          }
          // 53 = field 6 << 3 | 5, the fixed 32-bit wire type that floats use.
          case 53: {
            input.ReadFloat(ref AnimationTransitionSeconds);
            break;
          }
          case 58: {
            input.ReadString(ref Animation);
            break;
          }
          case 66: {
            input.ReadString(ref Prefab);
            break;
          }
          case 74: {
            // A list set to null by a caller is recreated before appending, so parsing never hits
            // a null list.
            if (HitScope == null) HitScope = new scg::List<global::Master.HitScope>();
            // The factory passed in creates each element before it is read, so every entry is a
            // separate object.
            input.ReadMessageArray<global::Master.HitScope>(tag, HitScope, global::Master.HitScope.CreateInstance);
            break;
          }
          case 82: {
            if (Colliders == null) Colliders = new scg::List<string>();
            input.ReadStringArray(tag, Colliders);
            break;
          }
          case 90: {
            if (PlaySkillEvents == null) PlaySkillEvents = new scg::List<global::Master.SkillEventCode>();
            input.ReadMessageArray<global::Master.SkillEventCode>(tag, PlaySkillEvents, global::Master.SkillEventCode.CreateInstance);
            break;
          }
          case 98: {
            if (HitSkillEvents == null) HitSkillEvents = new scg::List<global::Master.SkillEventCode>();
            input.ReadMessageArray<global::Master.SkillEventCode>(tag, HitSkillEvents, global::Master.SkillEventCode.CreateInstance);
            break;
          }
          // 104 = field 13 << 3 | 0, the varint wire type used for bools.
          case 104: {
            input.ReadBool(ref UseWeaponEffect);
            break;
          }
        }
      }
      }
  }
  #endregion

  #endregion

}

#endregion Designer generated code
