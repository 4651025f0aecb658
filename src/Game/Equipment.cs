/*
 * Holds six equipment slot ids as a protocol buffer message and turns them into item templates and
 * summed stats. MergeFrom reads the ids by wire tag. WriteTo and CalcSerializedSize both emit or
 * measure only the non-zero ids, so they must keep identical conditions for the measured size to
 * match the written bytes. The template properties resolve ids on every access, and the three
 * totals add up one stat across all six slots.
 */
using Google.ProtocolBuffers;
using System.IO;
using pb = global::Google.ProtocolBuffers;


namespace Game {
    public sealed class Equipment : Google.ProtocolBuffers.Message {
        /// <summary>
        /// Shared instance built by the parameterless constructor without calling Finish; its slot
        /// ids stay 0 unless its public fields are written to.
        /// </summary>
        private static readonly Equipment defaultInstance = new Equipment();
        public Equipment() {
        }
        /// <summary>
        /// Finish is empty here, so this and CreateEmpty yield equally blank messages; every
        /// ParseFrom overload starts from this one.
        /// </summary>
        public static Equipment CreateInstance() {
            Equipment m = new Equipment();
            m.Finish();
            return m;
        }
        public static Equipment CreateEmpty() {
            return new Equipment();
        }
        public static Equipment DefaultInstance {
            get { return defaultInstance; }
        }
        public override void Init() {
        }
        public override void Finish() {
        }
        /// <summary>
        /// Slot ids default to 0, and WriteTo never writes a 0 id, so an empty slot and a missing
        /// field read back the same.
        /// </summary>
        public int RightHandId = 0;
        public int LeftHandId = 0;
        public int HeadId = 0;
        public int ArmId = 0;
        public int UpperBodyId = 0;
        public int LowerBodyId = 0;
        /// <summary>
        /// The byte-array and stream forms go through the inherited MergeFrom overloads. All three
        /// start from a fresh instance, so no earlier values carry over.
        /// </summary>
        public static Equipment ParseFrom(byte[] data) {
            Equipment message = CreateInstance();
            message.MergeFrom(data);
            return message;
        }
        public static Equipment ParseFrom(System.IO.Stream input) {
            Equipment message = CreateInstance();
            message.MergeFrom(input);
            return message;
        }
        public static Equipment ParseFrom(Google.ProtocolBuffers.CodedInputStream input) {
            Equipment message = CreateInstance();
            message.MergeFrom(input);
            return message;
        }

        /// <summary>
        /// A tag is the field number shifted left by 3 plus the wire type, which is 0 for varints,
        /// so 8 is field 1 and 48 is field 6. The loop ends at end of input or at an end-group tag,
        /// a tag of 0 throws, and any other unknown tag is skipped. A field seen twice keeps its
        /// last value.
        /// </summary>
        public override void MergeFrom(pb::CodedInputStream input) {
            uint tag = 0;
            while (input.ReadTag(ref tag)) {
                switch (tag) {
                    case 0: {
                        throw Google.ProtocolBuffers.InvalidProtocolBufferException.InvalidTag();
                    }
                    default: {
                        if (pb::WireFormat.IsEndGroupTag(tag)) {
                            return;
                        }

                        input.SkipField();
                        break;
                    }
                    case 8: {
                        input.ReadInt32(ref RightHandId);
                        break;
                    }
                    case 16: {
                        input.ReadInt32(ref LeftHandId);
                        break;
                    }
                    case 24: {
                        input.ReadInt32(ref HeadId);
                        break;
                    }
                    case 32: {
                        input.ReadInt32(ref ArmId);
                        break;
                    }
                    case 40: {
                        input.ReadInt32(ref UpperBodyId);
                        break;
                    }
                    case 48: {
                        input.ReadInt32(ref LowerBodyId);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Field numbers 1 to 6 match the tags read in MergeFrom.
        /// </summary>
        public override void WriteTo(pb::CodedOutputStream output) {
            if (RightHandId != 0) {
                output.WriteInt32(1, RightHandId);
            }
            if (LeftHandId != 0) {
                output.WriteInt32(2, LeftHandId);
            }
            if (HeadId != 0) {
                output.WriteInt32(3, HeadId);
            }
            if (ArmId != 0) {
                output.WriteInt32(4, ArmId);
            }
            if (UpperBodyId != 0) {
                output.WriteInt32(5, UpperBodyId);
            }
            if (LowerBodyId != 0) {
                output.WriteInt32(6, LowerBodyId);
            }
        }

        public override int SerializedSize {
            get { return CalcSerializedSize(); }
        }

        /// <summary>
        /// Each non-zero id costs one tag byte plus its varint: an id of 5 adds 2 bytes, an id of
        /// 300 adds 3, and a negative id takes 10 varint bytes, 11 in all.
        /// </summary>
        private int CalcSerializedSize() {
            int size = 0;
            if (RightHandId != 0) {
                size += pb::CodedOutputStream.ComputeInt32Size(1, RightHandId);
            }
            if (LeftHandId != 0) {
                size += pb::CodedOutputStream.ComputeInt32Size(2, LeftHandId);
            }
            if (HeadId != 0) {
                size += pb::CodedOutputStream.ComputeInt32Size(3, HeadId);
            }
            if (ArmId != 0) {
                size += pb::CodedOutputStream.ComputeInt32Size(4, ArmId);
            }
            if (UpperBodyId != 0) {
                size += pb::CodedOutputStream.ComputeInt32Size(5, UpperBodyId);
            }
            if (LowerBodyId != 0) {
                size += pb::CodedOutputStream.ComputeInt32Size(6, LowerBodyId);
            }
            return size;
        }
        /// <summary>
        /// Each access calls G.FindEquipmentById again with the stored id and true; nothing is
        /// cached, so changing an id field changes the result at once.
        /// </summary>
        public Master.EquipmentTemplate LeftHand => G.FindEquipmentById(LeftHandId, true);
        public Master.EquipmentTemplate RightHand => G.FindEquipmentById(RightHandId, true);
        public Master.EquipmentTemplate Head => G.FindEquipmentById(HeadId, true);
        public Master.EquipmentTemplate Arm => G.FindEquipmentById(ArmId, true);
        public Master.EquipmentTemplate UpperBody => G.FindEquipmentById(UpperBodyId, true);
        public Master.EquipmentTemplate LowerBody => G.FindEquipmentById(LowerBodyId, true);

        /// <summary>
        /// Each total sums one stat over the six templates and performs six lookups per call. For
        /// example, Attack values of 10 and 4 with the rest 0 give 14.
        /// </summary>
        public int AttackAll => LeftHand.Attack + RightHand.Attack + Head.Attack + Arm.Attack + UpperBody.Attack + LowerBody.Attack;
        public int DefenceAll => LeftHand.Defence + RightHand.Defence + Head.Defence + Arm.Defence + UpperBody.Defence + LowerBody.Defence;
        public int WeightAll => LeftHand.Weight + RightHand.Weight + Head.Weight + Arm.Weight + UpperBody.Weight + LowerBody.Weight;
    }
}
