/*
 * Builds the game's master tables in code as lists of protobuf message rows, keyed by the .pb file
 * name that Program.WriteMaster writes each list to through PbFile.WritePbList. Program sorts the
 * tables into packs by key: names starting with "Master_" go to the common initial pack unless
 * they are listed in ServerOnly, and names starting with "BasicRule_" go to the platform pack.
 * Renaming a key therefore changes where the table is shipped, not just its file name. Rows point
 * at each other by plain ids and strings, such as figure avatar and weapon ids, style ids on
 * equipment and skill ids in styles, so a change to an id has to be made on both sides.
 */
using System.Collections.Generic;
using Game;
using Google.ProtocolBuffers;
using Master;
using Ev = Master.SkillEventCode;
using EvT = Master.SkillEventCode.Types;

/// <summary>
/// The readable source of the master tables: each table file name with its rows, written as the
/// game's own message classes. The content command writes each list as one .pb file.
/// </summary>
public static class MasterData
{
    /// <summary>
    /// Figure ids are used both by the FigureTemplate rows and by rows in other tables: the Summon
    /// skill creates GoblinId, and the lot table draws GoblinId, OrcId and BarrelId. Keeping them
    /// here as constants stops those references from drifting apart from the templates.
    /// </summary>
    public const int PlayerId = 100001, MageId = 100002, GoblinId = 200001, OrcId = 200002, BossId = 300001, BarrelId = 400001;

    /// <summary>
    /// Each call builds a new dictionary with new message objects, so two callers never share rows.
    /// Every table is a List of one message type upcast to IEnumerable&lt;Message&gt;, which lets
    /// WriteMaster write any table by calling ToList on it. The weights in MapMarkerLotTable are
    /// relative within an Id: for Id 1, Goblin has 3 of 4 and Orc has 1 of 4.
    /// </summary>
    public static Dictionary<string, IEnumerable<Message>> Tables() => new()
    {
        ["Master_DebugMenuInfo.pb"] = new List<DebugMenuInfo>
        {
            new() { Name = "Figure" },
            new() { Name = "*SpawnEnemy", Action = "OpenFigures", Shortcut = "F1" },
            new() { Name = "*SpawnPlayer", Action = "OpenPlayerFigures", Shortcut = "F2" },
            new() { Name = "*KillAllEnemies", Action = "KillAllEnemies" },
            new() { Name = "*SelectDebugControlFigure", Action = "SelectDebugControlFigure" },
            new() { Name = "Skill" },
            new() { Name = "*UseActionSkill", Action = "UseActionSkill" },
            new() { Name = "*UseDebugActionSkill", Action = "UseDebugActionSkill" },
            new() { Name = "*UseActionSkillBySelectFigure", Action = "UseActionSkillBySelectFigure" },
            new() { Name = "System" },
            new() { Name = "*ShowFps", Action = "ShowFps", Shortcut = "F3" },
            new() { Name = "*DebugLog", Action = "DebugLog", Shortcut = "F4" },
            new() { Name = "*AdjustCamera", Action = "AdjustCamera" },
            new() { Name = "*AiDebugMunu", Action = "AiDebugMunu" },
        },
        ["Master_I18nMessage.pb"] = new List<I18nMessage>
        {
            new() { Id = "Title", Tag = "Title", Lang = LangType.Ja, Text = "タイトル" },
            new() { Id = "Title", Tag = "Title", Lang = LangType.En, Text = "Title" },
        },
        ["Master_FigureTemplate.pb"] = new List<FigureTemplate>
        {
            figure(PlayerId, "Swordsman", FigureType.Character, 1, "Player", "Melee", 1, 3, 100, 30),
            figure(MageId, "Mage", FigureType.Character, 2, "Player", "Melee", 1, 3, 80, 20),
            figure(GoblinId, "Goblin", FigureType.Character, 3, "Goblin", "Melee", 2, 1, 60, 10),
            figure(OrcId, "Orc", FigureType.Character, 3, "Orc", "Melee", 2, 2, 120, 40),
            figure(BossId, "Ogre", FigureType.BossCharacter, 4, "", "Melee", 2, 3, 300, 60),
            figure(BarrelId, "Barrel", FigureType.MapObject, 5, "", "", 0, 1, 20, 0),
        },
        ["Master_FigureKnockbackInfo.pb"] = new List<FigureKnockbackInfo>
        {
            knockback("Default", KnockbackStatus.Light, 0, 0, 0, false, "LightKnockback"),
            knockback("Default", KnockbackStatus.Medium, 20, 10, 0, false, "MediumKnockback"),
            knockback("Default", KnockbackStatus.Heavy, 40, 20, 20, true, "HeavyKnockback"),
            knockback("Default", KnockbackStatus.BlowAway, 80, 30, 30, true, "BlowAway"),
            knockback("Orc", KnockbackStatus.Light, 0, 0, 0, false, "LightKnockback"),
            knockback("Orc", KnockbackStatus.Heavy, 60, 20, 20, true, "HeavyKnockback"),
        },
        ["Master_FigureBodyPartsInfo.pb"] = new List<FigureBodyPartsInfo>
        {
            new() { Id = "Goblin", BodyParts = "Head", DamageRate = 2f, ActionSkillId = "HeadReaction" },
            new() { Id = "Goblin", BodyParts = "Body", DamageRate = 1f },
        },
        ["Master_Avatar.pb"] = new List<Avatar>
        {
            new() { Id = 1, Prefab = "Swordsman", ChanceAnimation = "Chance" },
            new() { Id = 2, Prefab = "Mage", ChanceAnimation = "Chance" },
            new() { Id = 3, Prefab = "Goblin", ChanceAnimation = "Chance" },
            new() { Id = 4, Prefab = "Ogre", ChanceAnimation = "Chance" },
            new() { Id = 5, Prefab = "Barrel" },
        },
        ["Master_ActionSkillTemplate.pb"] = new List<ActionSkillTemplate>
        {
            attack("SwordLight1", "Attack1", 10, 24, 15, 1f, 10),
            attack("SwordLight2", "Attack2", 10, 24, 15, 1.2f, 20),
            attack("SwordLight3", "Attack3", 20, 36, 30, 2f, 60),
            attack("ClawAttack", "Attack1", 20, 40, 30, 1f, 20),
            new() { Id = "GuardStart", Animation = "Guard", ActionFrame = 4, RecoveryFrame = 4, PlaySkillEvents = {
                new Ev { Type = SkillEventType.SetStatus, Status = FigureStatus.Guard, ActiveF = 600, Count = 1, SkillId = "Blocking" },
                new Ev { Type = SkillEventType.SetStatus, Status = FigureStatus.Perfect, ActiveF = 10, SkillId = "Parry" } } },
            new() { Id = "GuardEnd", Animation = "Idle", ActionFrame = 1, RecoveryFrame = 1 },
            new() { Id = "Parry", Animation = "Parry", ActionFrame = 20, RecoveryFrame = 20, HitScope = { new HitScope { Type = ScopeType.HitTarget } } },
            new() { Id = "Blocking", Animation = "Block", ActionFrame = 10, RecoveryFrame = 10, PlaySkillEvents = {
                new Ev { Type = SkillEventType.SetStatus, Status = FigureStatus.Blocking, ActiveF = 10 } } },
            new() { Id = "HeadReaction", Animation = "HeadKnockback", ActionFrame = 20, RecoveryFrame = 20 },
            new() { Id = "Roll", Animation = "Roll", ActionFrame = 20, RecoveryFrame = 20, PlaySkillEvents = {
                new Ev { Type = SkillEventType.MoveSkill, ActiveF = 20, Dist = 4f, Dir = Directions.Front },
                new Ev { Type = SkillEventType.SetStatus, Status = FigureStatus.Invincible, ActiveF = 15 } } },
            new() { Id = "Jump", Animation = "Jump", ActionFrame = 30, RecoveryFrame = 30, PlaySkillEvents = {
                new Ev { Type = SkillEventType.SetStatus, Status = FigureStatus.Jumping, ActiveF = 30 },
                new Ev { Type = SkillEventType.MoveSkill, ActiveF = 30, Dist = 1f, Height = 2f, Dir = Directions.Front } } },
            new() { Id = "Tackle", Animation = "Tackle", ActionFrame = 30, RecoveryFrame = 30, PlaySkillEvents = {
                new Ev { Type = SkillEventType.MoveSkill, ActiveF = 20, Dist = 3f, Dir = Directions.Front },
                new Ev { Type = SkillEventType.SetStatus, Status = FigureStatus.Rushing, ActiveF = 20 } } },
            new() { Id = "Summon", Animation = "Summon", ActionFrame = 30, RecoveryFrame = 30, PlaySkillEvents = {
                new Ev { Type = SkillEventType.CreateFigure, Id = GoblinId, StartF = 10, IsParty = EvT.BoolParam.True } } },
            new() { Id = "MagicalChanting", Animation = "Chant", ActionFrame = 120, RecoveryFrame = 120, PlaySkillEvents = {
                new Ev { Type = SkillEventType.TimeSpeed, StartF = 0, ActiveF = 30, FVal = 0.5f },
                new Ev { Type = SkillEventType.CameraFocus, ActiveF = 60 } } },
            new() { Id = "DebugShockWave", Animation = "Attack3", Prefab = "ShockWave", ActionFrame = 40, RecoveryFrame = 40,
                HitScope = { new HitScope { Type = ScopeType.HitTarget } }, HitSkillEvents = { damage(1f), knockback(40f) },
                PlaySkillEvents = { new Ev { Type = SkillEventType.CameraShake, ActiveF = 20, Power = 0.3f }, new Ev { Type = SkillEventType.PlaySe, Name = "Damage" } } },
            shape("DebugStraight", "Straight"),
            shape("DebugRotate", "Rotate"),
            shape("DebugRotateAround", "RotateAround"),
            shape("DebugAround", "Around", new Ev { Type = SkillEventType.Effect, Name = "Aura", IsStick = EvT.BoolParam.True }),
            shape("DebugRandomInRange", "RandomInRange"),
            new() { Id = "Smite", Name = "Smite", Animation = "Attack2", ActionFrame = 20, RecoveryFrame = 20, HitScope = { new HitScope { Type = ScopeType.Target } },
                HitSkillEvents = { damage(2f), new Ev { Type = SkillEventType.Effect, Name = "Spark" } } },
            new() { Id = "OgreDead", Animation = "HeavyKnockbackEnd", ActionFrame = 60, RecoveryFrame = 60 },
        },
        ["Master_ActionStyle.pb"] = new List<ActionStyle>
        {
            style("Sword", "LightAttack", ActionCondition.CanAction, "SwordLight1", "SwordLight2", "SwordLight3", ""),
            style("Sword", "GuardStart", ActionCondition.CanAction, "GuardStart"),
            style("Sword", "GuardEnd", ActionCondition.IfGuarding, "GuardEnd"),
            style("Sword", "RollingMove", ActionCondition.CanAction, "Roll"),
            style("Sword", "StepMove", ActionCondition.CanAction, "Roll"),
            style("Sword", "Jump", ActionCondition.CanAction, "Jump"),
            style("Sword", "Tackle", ActionCondition.CanAction, "Tackle"),
            style("Sword", "Summon1", ActionCondition.CanAction, "Summon"),
            style("Claw", "LightAttack", ActionCondition.CanAction, "ClawAttack", ""),
        },
        ["Master_InputAction.pb"] = new List<InputAction>
        {
            input("Attack", "Button", "OnAttack", "<Keyboard>/j"),
            input("Guard", "Button", "OnGuard", "<Keyboard>/k"),
            input("Jump", "Button", "OnJump", "<Keyboard>/space"),
            input("Move", "Value", "OnMove", "<Gamepad>/leftStick"),
            input("Dash", "Button", "OnDash", "<Keyboard>/leftShift"),
            input("Tackle", "Button", "OnTackle", "<Keyboard>/l"),
            input("Summon", "Value", "OnSummon", "<Gamepad>/rightStick"),
            input("Restart", "Button", "OnRestart", "<Keyboard>/r"),
            input("AiActive", "Button", "OnAiActive", "<Keyboard>/i"),
        },
        ["Master_EquipmentTemplate.pb"] = new List<EquipmentTemplate>
        {
            new() { Id = 0, Name = "None" },
            new() { Id = 1, Name = "Sword", EquipmentType = EquipmentType.Sword, Attack = 20, Weight = 5, ActionStyleId = "Sword" },
            new() { Id = 2, Name = "Claw", EquipmentType = EquipmentType.Fist, Attack = 10, ActionStyleId = "Claw" },
            new() { Id = 3, Name = "Armor", Defence = 5, Weight = 10 },
        },
        ["Master_MapTemplate.pb"] = new List<MapTemplate>
        {
            new() { Id = 1, Name = "Plain", Prefab = "Plain" },
            new() { Id = 2, Name = "Cave", Prefab = "Cave" },
        },
        ["Master_MapFloorSection.pb"] = new List<MapFloorSection>
        {
            new() { Id = 1, FigureNum = 2 },
            new() { Id = 2, FigureNum = 1 },
        },
        ["Master_MapMarkerLotTable.pb"] = new List<MapMarkerLotTable>
        {
            new() { Id = 1, Weight = 3, FigureId = GoblinId },
            new() { Id = 1, Weight = 1, FigureId = OrcId },
            new() { Id = 2, Weight = 1, FigureId = BarrelId },
        },
        ["Master_AiThinkingPatternTable.pb"] = new List<AiThinkingPatternTable>
        {
            new() { Id = "Melee", Name = "Melee", SearchAngle = 120f, SearchDistance = 12f, ObserveDistance = 4f, ObserveSpace = 1f,
                LostTargetDistance = 20f, AttackableDistance = 2f, CloseDistance = 1f, WalkToTargetDistance = 6f },
        },
        ["BasicRule_Knockback.pb"] = new List<BasicRule.Knockback>
        {
            new() { Constant = 0.02f, BasePower = 10f, PowerReduceMultiplier = 0.8f, PowerReduceThreshold = 0.01f, GuardMultiplier = 0.5f },
        },
        ["BasicRule_Player.pb"] = new List<BasicRule.Player>
        {
            new() { VelocityMultiplier = 1f, ParryFrame = 10, StepMoveMultiplier = 1.5f, GuardMoveMultiplier = 0.5f, ShadowScaleMaximumHeight = 5f, DashAvoidanceThreshold = 0.2f },
        },
        ["BasicRule_World.pb"] = new List<BasicRule.World>
        {
            new() { MapYAngle = 0, InvincibleFrameOfDamage = 10 },
        },
    };

    /// <summary>
    /// Fills one FigureTemplate, with shared defaults for healing, hate, stats and speeds. The
    /// arguments are positional ints in the order avatarId, weaponId, life, health, weight, so
    /// swapping two of them still compiles. Three fields depend on type. A MapObject gets
    /// ChanceFrame 0 and UpperBodyId 0, and any other type gets 180 and 3. Only a BossCharacter
    /// gets the OnDead skill "OgreDead". For example, the Barrel row ends up with ChanceFrame 0,
    /// UpperBodyId 0 and RightHandId 0, and the Ogre row ends up with ChanceFrame 180, UpperBodyId
    /// 3 and OnDeadActionSkillId "OgreDead".
    /// </summary>
    static FigureTemplate figure(int id, string name, FigureType type, int avatarId, string customParamId, string ai, int weaponId, int life, int health, int weight) => new()
    {
        Id = id, Name = name, FigureType = type, AvatarId = avatarId, FigureCustomParamId = customParamId, DriverParam = ai,
        Life = life, Health = health, ChanceFrame = type == FigureType.MapObject ? 0 : 180, HealingPower = 1, HealingWaitFrame = 120, HealingFrame = 30,
        BaseHate = 10, HateWaitFrame = 60, HateDownFrame = 60, Strength = 10, Constitution = 10, Weight = weight,
        WalkSpeed = 2f, RunSpeed = 5f, TurnAroundDegree = 720f, RightHandId = weaponId, UpperBodyId = type == FigureType.MapObject ? 0 : 3,
        OnDeadActionSkillId = type == FigureType.BossCharacter ? "OgreDead" : "",
    };

    /// <summary>
    /// Builds one knockback row for a given Id and status. The method shares its name with
    /// knockback(float), and the two are told apart only by their parameters: this seven-argument
    /// form gives a table row, while the one-float form gives a skill hit event. In the Orc rows,
    /// Heavy has threshold 60, whereas Default Heavy has 40.
    /// </summary>
    static FigureKnockbackInfo knockback(string id, KnockbackStatus status, int threshold, int recovery, int standup, bool knockdown, string animation) => new()
    {
        Id = id, KnockbackStatus = status, Threshold = threshold, RecoveryFrame = recovery, StandupFrame = standup, IsKnockdown = knockdown, Animation = animation,
    };

    /// <summary>
    /// Builds a damage hit event whose base is the attacker's TotalAttack, with power as the
    /// multiplier. The attack helper passes 1, 1.2 or 2 for the three sword hits, shape and
    /// DebugShockWave pass 1, and Smite passes 2.
    /// </summary>
    static Ev damage(float power) => new() { Type = SkillEventType.Damage, BaseParam = BaseParamType.TotalAttack, Power = power };

    /// <summary>
    /// Builds a knockback hit event whose direction pattern is always AttackerOpposite, and only
    /// the power varies. The values used are 10, 20 or 60 from the attack rows, 30 from shape, 20
    /// for ClawAttack and 40 for DebugShockWave.
    /// </summary>
    static Ev knockback(float power) => new() { Type = SkillEventType.Knockback, Power = power, KnockbackP = EvT.KnockbackPattern.AttackerOpposite };

    /// <summary>
    /// Builds a weapon melee skill. Its Name repeats its id, it hits through the "Weapon" collider
    /// with a HitTarget scope, and on play it steps 0.3 forward over 5 frames. On hit it applies
    /// damage, knockback, 10 hate and the "Damage" sound effect, in that order. For example,
    /// SwordLight3 gives ActionFrame 20, RecoveryFrame 36, NextActionStartFrame 30, damage power 2
    /// and knockback 60.
    /// </summary>
    static ActionSkillTemplate attack(string id, string animation, int actionFrame, int recoveryFrame, int nextFrame, float power, float knockbackPower) => new()
    {
        Id = id, Name = id, Animation = animation, ActionFrame = actionFrame, RecoveryFrame = recoveryFrame, NextActionStartFrame = nextFrame,
        UseWeaponEffect = true, Colliders = { "Weapon" }, HitScope = { new HitScope { Type = ScopeType.HitTarget } },
        PlaySkillEvents = { new Ev { Type = SkillEventType.MoveSkill, ActiveF = 5, Dist = 0.3f, Dir = Directions.Front } },
        HitSkillEvents = { damage(power), knockback(knockbackPower), new Ev { Type = SkillEventType.Hate, Count = 10 }, new Ev { Type = SkillEventType.PlaySe, Name = "Damage" } },
    };

    /// <summary>
    /// A skill whose hit box is the "ActionSkill/&lt;prefab&gt;" shape, started by the Attack3 clip's activeSkill event.
    /// </summary>
    static ActionSkillTemplate shape(string id, string prefab, params Ev[] playEvents)
    {
        // Unlike attack, the Name here is the prefab and not the id, so DebugRotate gets Name
        // "Rotate". The animation is always "Attack3" with 40 action and 40 recovery frames, and
        // each hit always uses damage 1 and knockback 30.
        var skill = new ActionSkillTemplate
        {
            Id = id, Name = prefab, Animation = "Attack3", Prefab = prefab, ActionFrame = 40, RecoveryFrame = 40,
            HitScope = { new HitScope { Type = ScopeType.HitTarget } }, HitSkillEvents = { damage(1f), knockback(30f) },
        };
        // The extra play events are appended after the initializer, so a call with no params array
        // leaves PlaySkillEvents empty. Of the shape rows, only DebugAround passes one, its
        // sticking "Aura" effect.
        skill.PlaySkillEvents.AddRange(playEvents);
        return skill;
    }

    /// <summary>
    /// Builds one ActionStyle row for a given style Id and action type. The skill ids are kept
    /// exactly in argument order, and empty strings are stored as ordinary entries. For example,
    /// Sword LightAttack stores four ids: SwordLight1, SwordLight2, SwordLight3 and "".
    /// </summary>
    static ActionStyle style(string id, string actionType, ActionCondition condition, params string[] skills)
    {
        var style = new ActionStyle { Id = id, ActionType = actionType, ActionCondition = condition };
        // The ids are added with AddRange after construction because the params array can vary in
        // length, from one skill to four entries.
        style.ActionSkillIds.AddRange(skills);
        return style;
    }

    /// <summary>
    /// Every input row goes into the single action map "DefaultSwordActionMap" with exactly one
    /// binding string. For example, Attack is a "Button" action that calls "OnAttack" and is bound
    /// to "&lt;Keyboard&gt;/j". A second binding for the same action would need a second entry in
    /// Bindings.
    /// </summary>
    static InputAction input(string name, string type, string callback, string binding) => new()
    {
        Id = "DefaultSwordActionMap", ActionName = name, ActionType = type, Callback = callback, Bindings = { binding },
    };
}
