/*
 * Makes FigureModel a protocol-buffers message whose public fields are the serialized state.
 * MergeFrom reads those fields by wire tag, and WriteTo and CalcSerializedSize emit them as field
 * numbers 1 to 22. Zero integers and null sub-messages are skipped on output, so a zero reads back
 * as the field default. The frame, hate and status-object collections held in the other parts of
 * the class are not written.
 */
using System.Collections.Generic;
using Google.ProtocolBuffers;

namespace Game
{
	public sealed partial class FigureModel : Message
	{
		/// <summary>
		/// Field numbers 1 to 22 follow the declaration order, as WriteTo shows.
		/// </summary>
		public int FigureId = 0;
		public int TemplateId = 0;
		public int Level = 0;
		public int BaseMaxItem = 0;
		public int Health = 0;
		public int Stamina = 0;
		public int Life = 0;
		public int MaxHealth = 0;
		public int MaxStamina = 0;
		public int MaxLife = 0;
		public int Strength = 0;
		public int Dexterity = 0;
		public int Constitution = 0;
		public int Intelligence = 0;
		public int Wisdom = 0;
		public int Charisma = 0;
		public int Exp = 0;
		public int Gold = 0;
		public Equipment Equipment = new Equipment();
		public List<StatusInfo> Statuses = new List<StatusInfo>();
		public int PlayerId = 0;
		public int PartyId = 0;

		/// <summary>
		/// DefaultInstance returns this shared instance, whose public fields stay writable like
		/// those of any other instance.
		/// </summary>
		private static readonly FigureModel defaultInstance = new FigureModel();

		public FigureModel()
		{
		}

		/// <summary>
		/// Finish is empty here, so this differs from CreateEmpty only by that call.
		/// </summary>
		public static FigureModel CreateInstance()
		{
			var result = new FigureModel();
			result.Finish();
			return result;
		}

		public static FigureModel CreateEmpty()
		{
			return new FigureModel();
		}

		public static FigureModel DefaultInstance => defaultInstance;

		public override void Init()
		{
		}

		public override void Finish()
		{
		}

		/// <summary>
		/// Each overload starts from a fresh instance and merges the whole input into it.
		/// </summary>
		public static FigureModel ParseFrom(byte[] data)
		{
			var result = CreateInstance();
			result.MergeFrom(data);
			return result;
		}

		public static FigureModel ParseFrom(System.IO.Stream input)
		{
			var result = CreateInstance();
			result.MergeFrom(input);
			return result;
		}

		public static FigureModel ParseFrom(CodedInputStream input)
		{
			var result = CreateInstance();
			result.MergeFrom(input);
			return result;
		}

		/// <summary>
		/// Tags are (field number &lt;&lt; 3) | wire type, so 8 is field 1 as a varint and 154 is
		/// field 19 length-delimited. Unknown fields are skipped, and an end-group tag stops
		/// reading.
		/// </summary>
		public override void MergeFrom(CodedInputStream input)
		{
			uint tag = 0;
			while (input.ReadTag(ref tag))
			{
				switch (tag)
				{
					// Tag 0 is never valid in the wire format.
					case 0:
						throw InvalidProtocolBufferException.InvalidTag();
					case 8:
						input.ReadInt32(ref FigureId);
						break;
					case 16:
						input.ReadInt32(ref TemplateId);
						break;
					case 24:
						input.ReadInt32(ref Level);
						break;
					case 32:
						input.ReadInt32(ref BaseMaxItem);
						break;
					case 40:
						input.ReadInt32(ref Health);
						break;
					case 48:
						input.ReadInt32(ref Stamina);
						break;
					case 56:
						input.ReadInt32(ref Life);
						break;
					case 64:
						input.ReadInt32(ref MaxHealth);
						break;
					case 72:
						input.ReadInt32(ref MaxStamina);
						break;
					case 80:
						input.ReadInt32(ref MaxLife);
						break;
					case 88:
						input.ReadInt32(ref Strength);
						break;
					case 96:
						input.ReadInt32(ref Dexterity);
						break;
					case 104:
						input.ReadInt32(ref Constitution);
						break;
					case 112:
						input.ReadInt32(ref Intelligence);
						break;
					case 120:
						input.ReadInt32(ref Wisdom);
						break;
					case 128:
						input.ReadInt32(ref Charisma);
						break;
					case 136:
						input.ReadInt32(ref Exp);
						break;
					case 144:
						input.ReadInt32(ref Gold);
						break;
					case 154:
						// This reads into the existing Equipment instance rather than assigning a
						// new one.
						input.ReadMessage(Equipment);
						break;
					case 162:
						// Repeated StatusInfo messages are read into Statuses, which is recreated
						// first if it is null.
						if (Statuses == null)
						{
							Statuses = new List<StatusInfo>();
						}
						input.ReadMessageArray<StatusInfo>(tag, Statuses, StatusInfo.CreateInstance);
						break;
					case 168:
						input.ReadInt32(ref PlayerId);
						break;
					case 176:
						input.ReadInt32(ref PartyId);
						break;
					default:
						if (WireFormat.IsEndGroupTag(tag))
						{
							return;
						}
						input.SkipField();
						break;
				}
			}
		}

		public override void WriteTo(CodedOutputStream output)
		{
			// Zero values are omitted, matching CalcSerializedSize field for field.
			if (FigureId != 0) { output.WriteInt32(1, FigureId); }
			if (TemplateId != 0) { output.WriteInt32(2, TemplateId); }
			if (Level != 0) { output.WriteInt32(3, Level); }
			if (BaseMaxItem != 0) { output.WriteInt32(4, BaseMaxItem); }
			if (Health != 0) { output.WriteInt32(5, Health); }
			if (Stamina != 0) { output.WriteInt32(6, Stamina); }
			if (Life != 0) { output.WriteInt32(7, Life); }
			if (MaxHealth != 0) { output.WriteInt32(8, MaxHealth); }
			if (MaxStamina != 0) { output.WriteInt32(9, MaxStamina); }
			if (MaxLife != 0) { output.WriteInt32(10, MaxLife); }
			if (Strength != 0) { output.WriteInt32(11, Strength); }
			if (Dexterity != 0) { output.WriteInt32(12, Dexterity); }
			if (Constitution != 0) { output.WriteInt32(13, Constitution); }
			if (Intelligence != 0) { output.WriteInt32(14, Intelligence); }
			if (Wisdom != 0) { output.WriteInt32(15, Wisdom); }
			if (Charisma != 0) { output.WriteInt32(16, Charisma); }
			if (Exp != 0) { output.WriteInt32(17, Exp); }
			if (Gold != 0) { output.WriteInt32(18, Gold); }
			// Equipment is written whenever it is non-null, even if all its fields are zero.
			if (Equipment != null) { output.WriteMessage(19, Equipment); }
			if (Statuses != null) { output.WriteMessageArray<StatusInfo>(20, Statuses); }
			if (PlayerId != 0) { output.WriteInt32(21, PlayerId); }
			if (PartyId != 0) { output.WriteInt32(22, PartyId); }
		}

		/// <summary>
		/// The size is recomputed on every access.
		/// </summary>
		public override int SerializedSize => CalcSerializedSize();

		private int CalcSerializedSize()
		{
			var size = 0;
			if (FigureId != 0) { size += CodedOutputStream.ComputeInt32Size(1, FigureId); }
			if (TemplateId != 0) { size += CodedOutputStream.ComputeInt32Size(2, TemplateId); }
			if (Level != 0) { size += CodedOutputStream.ComputeInt32Size(3, Level); }
			if (BaseMaxItem != 0) { size += CodedOutputStream.ComputeInt32Size(4, BaseMaxItem); }
			if (Health != 0) { size += CodedOutputStream.ComputeInt32Size(5, Health); }
			if (Stamina != 0) { size += CodedOutputStream.ComputeInt32Size(6, Stamina); }
			if (Life != 0) { size += CodedOutputStream.ComputeInt32Size(7, Life); }
			if (MaxHealth != 0) { size += CodedOutputStream.ComputeInt32Size(8, MaxHealth); }
			if (MaxStamina != 0) { size += CodedOutputStream.ComputeInt32Size(9, MaxStamina); }
			if (MaxLife != 0) { size += CodedOutputStream.ComputeInt32Size(10, MaxLife); }
			if (Strength != 0) { size += CodedOutputStream.ComputeInt32Size(11, Strength); }
			if (Dexterity != 0) { size += CodedOutputStream.ComputeInt32Size(12, Dexterity); }
			if (Constitution != 0) { size += CodedOutputStream.ComputeInt32Size(13, Constitution); }
			if (Intelligence != 0) { size += CodedOutputStream.ComputeInt32Size(14, Intelligence); }
			if (Wisdom != 0) { size += CodedOutputStream.ComputeInt32Size(15, Wisdom); }
			if (Charisma != 0) { size += CodedOutputStream.ComputeInt32Size(16, Charisma); }
			if (Exp != 0) { size += CodedOutputStream.ComputeInt32Size(17, Exp); }
			if (Gold != 0) { size += CodedOutputStream.ComputeInt32Size(18, Gold); }
			if (Equipment != null) { size += CodedOutputStream.ComputeMessageSize(19, Equipment); }
			// Each element is counted as a separate field-20 message.
			if (Statuses != null)
			{
				foreach (var status in Statuses)
				{
					size += CodedOutputStream.ComputeMessageSize(20, status);
				}
			}
			if (PlayerId != 0) { size += CodedOutputStream.ComputeInt32Size(21, PlayerId); }
			if (PartyId != 0) { size += CodedOutputStream.ComputeInt32Size(22, PartyId); }
			return size;
		}
	}
}
