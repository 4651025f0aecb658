/*
 * Behavior Designer shared-variable wrappers that let trees hold an AiActionInput or a skill data
 * list; each implicit operator wraps a raw value in a new instance.
 */
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;

[Serializable]
public class SharedActionInput : SharedVariable<AiActionInput>
{
    public static implicit operator SharedActionInput(AiActionInput value) { return new SharedActionInput { mValue = value }; }
}

[Serializable]
public class SharedActionSkillSets : SharedVariable<List<Quabetro.BehaviorDesigner.ActionSkillData>>
{
    public static implicit operator SharedActionSkillSets(List<Quabetro.BehaviorDesigner.ActionSkillData> value) { return new SharedActionSkillSets { mValue = value }; }
}
