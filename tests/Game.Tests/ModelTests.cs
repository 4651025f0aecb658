/*
 * Checks the model rules by calling the field, figure, knockback and timer classes directly with
 * explicit frame numbers, without running the engine loop. Before each test the master tables are
 * loaded and the Field singleton is recreated, so figure ids start at 1 in every test. Most tests
 * create figures, set statuses at chosen frames, then check which frames allow actions, hits and
 * moves. The Timer test replaces the static frame source and puts the engine's back at its end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using Master;
using Xunit;
using FigureStatus = Game.FigureStatus;
using KnockbackStatus = Game.KnockbackStatus;

/// <summary>
/// The model rules under G2 (field, maps, sections, markers), G6 (action chains and timing),
/// G8 (damage, guard, parry, knockback, statuses, health, chance, life) and G14 (Timer).
/// </summary>
public class ModelTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test.
    /// </summary>
    public ModelTests()
    {
        TestData.Load();
        Field.CreateInstance();
    }

    /// <summary>
    /// The defaults make a non-player figure in party 2; the player figures here pass party 1 and
    /// player 1.
    /// </summary>
    static FigureModel create(int templateId, int party = 2, int player = 0) => Field.Instance.CreateFigure(templateId, party, player);

    [Fact]
    public void FieldHoldsFiguresMapsSectionsAndMarkerLottery()
    {
        var player = create(MasterData.PlayerId, 1, 1);
        var enemy = create(MasterData.GoblinId);
        // Ids are handed out in creation order from 1, which holds because the constructor
        // recreates the Field.
        Assert.Equal((1, 2), (player.FigureId, enemy.FigureId));
        Assert.Same(player, Field.Instance.FindFigureByPlayerId(1));
        Assert.Same(enemy, Field.Instance.FindFigure(2));
        Assert.Throws<KeyNotFoundException>(() => Field.Instance.FindFigure(3));
        Assert.True(player.IsPlayer && !enemy.IsPlayer && !enemy.IsSamePartyId(player.PartyId));
        Assert.Equal(100, player.Health);

        var map = Field.Instance.CreateMap(1);
        var section = map.FindOrNewByMapFloorSection(1);
        Assert.Same(section, map.FindOrNewByMapFloorSection(1));
        Assert.True(section.AddFigureId(1) && section.AddFigureId(2));
        // Two figure ids fit in the section and the third is refused.
        Assert.False(section.AddFigureId(3));
        // A saved map keeps its sections' Ids, and a section added after loading takes a new one.
        var saved = new System.IO.MemoryStream();
        var output = Google.ProtocolBuffers.CodedOutputStream.CreateInstance(saved);
        map.WriteTo(output);
        // The coded output stream buffers its writes, so it must be flushed before the memory
        // stream's bytes are read.
        output.Flush();
        var loaded = MapModel.ParseFrom(saved.ToArray());
        Assert.Equal((1, 2), (loaded.FindOrNewByMapFloorSection(1).Id, loaded.FindOrNewByMapFloorSection(2).Id));

        // Over 400 draws from section 1, the goblin must come up 250 to 350 times and the orc
        // every other time. Section 2 always gives the barrel.
        var draws = Enumerable.Range(0, 400).Select(_ => map.LottyForFigureId(1)).ToList();
        Assert.InRange(draws.Count(d => d == MasterData.GoblinId), 250, 350);
        Assert.Equal(400, draws.Count(d => d == MasterData.GoblinId || d == MasterData.OrcId));
        Assert.Equal(MasterData.BarrelId, map.LottyForFigureId(2));
    }

    [Fact]
    public void LightAttackChainsWithinTheNextActionWindow()
    {
        var player = create(MasterData.PlayerId, 1, 1);
        Assert.True(player.GetStyleActionSkill("LightAttack", 0, out var first));
        Assert.Equal("SwordLight1", first.Id);
        // Action returns the frames the skill is owed before it starts; a first skill owes none.
        Assert.Equal(0, player.Action(first, 0));
        Assert.False(player.CanAction(9));
        Assert.True(player.CanAction(10));
        Assert.False(player.IsNextAction(14));
        Assert.True(player.IsNextAction(15));

        // Pressed before the next-action frame, the next skill waits for it: 3 frames owed.
        Assert.True(player.GetStyleActionSkill("LightAttack", 12, out var second));
        Assert.Equal("SwordLight2", second.Id);
        // The press at frame 12 is 3 frames before the window at 15, so 3 frames are owed. With
        // the skill starting at 15, actions are allowed again from 15 + 10 = 25.
        Assert.Equal(3, player.Action(second, 12));
        Assert.False(player.CanAction(24));
        Assert.True(player.CanAction(25));

        player.GetStyleActionSkill("LightAttack", 25, out var third);
        Assert.Equal("SwordLight3", third.Id);
        // SwordLight2 started at 15, so its next-action window opens at 30. A press at 25 owes 30
        // - 25 = 5 frames.
        Assert.Equal(5, player.Action(third, 25));
        // The chain ends at its empty entry and starts over.
        player.GetStyleActionSkill("LightAttack", 50, out var fourth);
        Assert.Equal("SwordLight1", fourth.Id);
        // After recovery a new chain starts; a reaction interrupts without the chain offset.
        player.Action(fourth, 50);
        player.GetStyleActionSkill("LightAttack", 200, out var fresh);
        Assert.Equal("SwordLight1", fresh.Id);
        player.Action(fresh, 200);
        // With the third argument true, the reaction starts at once and owes 0 frames, even inside
        // a chain window.
        Assert.Equal(0, player.Action(fresh, 201, true));

        // GuardEnd is not available while the figure is not guarding.
        Assert.False(player.GetStyleActionSkill("GuardEnd", 300, out _));
        Assert.True(player.CanAction(0, ActionCondition.Any));
    }

    [Fact]
    public void StatusesGateActionsAndChargeEndsOnReset()
    {
        var player = create(MasterData.PlayerId, 1, 1);
        // The arguments are status, frame set, start offset, active length and skill id, so Charge
        // counts as ready from frame 0 + 0 + 10 = 10.
        player.SetStatus(FigureStatus.Charge, 0, 0, 10, "");
        Assert.False(player.CanAction(5, ActionCondition.IfCharged));
        Assert.True(player.CanAction(10, ActionCondition.IfCharged));
        Assert.False(player.CanAction(10, ActionCondition.IfDoNothing));
        player.GetStyleActionSkill("LightAttack", 10, out var skill);
        player.Action(skill, 10);
        // Taking an action ends the charge, so IfCharged fails and IfDoNothing holds again
        // afterwards.
        Assert.False(player.CanAction(100, ActionCondition.IfCharged));
        Assert.True(player.CanAction(100, ActionCondition.IfDoNothing));

        // A stun set at 100 with offset 5 and length 20 blocks acting and moving through frame
        // 124, and both are allowed from 100 + 5 + 20 = 125.
        player.SetStatus(FigureStatus.Stun, 100, 5, 20, "");
        Assert.False(player.CanAction(124) || player.CanMove(124));
        Assert.True(player.CanAction(125) && player.CanMove(125));

        player.SetStatus(FigureStatus.Jumping, 200, 0, 30, "");
        Assert.True(player.CanAction(210, ActionCondition.IfJumping));
        player.SetStatusCount(FigureStatus.Angry, 2);
        player.AddSubStatusCount(FigureStatus.Angry, 1);
        Assert.Equal(3, player.GetStatusCount(FigureStatus.Angry));
        // NaturalHealing cannot be set through SetStatus, and trying throws a plain Exception.
        Assert.Throws<Exception>(() => player.SetStatus(FigureStatus.NaturalHealing, 0, 0, 1, ""));
    }

    [Fact]
    public void DamageFollowsAttackDefencePartsAndBlocking()
    {
        var player = create(MasterData.PlayerId, 1, 1);
        var goblin = create(MasterData.GoblinId);
        var rate = goblin.CalcDamageRate("Head");
        Assert.Equal(2f, rate);
        Assert.Equal(1f, goblin.CalcDamageRate("Body"));
        Assert.Equal(1f, goblin.CalcDamageRate("Tail"));
        // Attack 10 + sword 20 against defence 10 + armor 5.
        Assert.Equal(15, player.CalcDamage(SkillEventCode.Types.ParamType.Rate, BaseParamType.TotalAttack, 1f, goblin.TotalDefence, 1f));
        // The head rate of 2 doubles the 15 damage to 30.
        Assert.Equal(30, player.CalcDamage(SkillEventCode.Types.ParamType.Rate, BaseParamType.TotalAttack, 1f, goblin.TotalDefence, rate));
        // Fixed damage takes the given 7 and ignores the defence.
        Assert.Equal(7, player.CalcDamage(SkillEventCode.Types.ParamType.Fixed, BaseParamType.TotalAttack, 7f, 0, 1f));
        // A rate of 0.5 on the player's base health of 100 gives 50.
        Assert.Equal(50, player.CalcDamage(SkillEventCode.Types.ParamType.Rate, BaseParamType.BaseHealth, 0.5f, 0, 1f));
        Assert.True(goblin.HitBodyPartsReactionIfNeeded("Head", out var reaction));
        Assert.Equal("HeadReaction", reaction.Id);
        Assert.False(goblin.HitBodyPartsReactionIfNeeded("Body", out _));

        var scope = new List<HitScope> { new HitScope { Type = ScopeType.HitTarget } };
        Assert.True(goblin.CanSkillHitting(0, player.FigureId, goblin.FigureId, scope));
        // TakeDamage returns the damage dealt, so the goblin falls from 60 to 45.
        Assert.Equal(15, goblin.TakeDamage(0, 15));
        Assert.Equal(45, goblin.Health);
        Assert.Equal(HealthStatus.High, goblin.HealthStatus);
        // The damage window of BasicRule World keeps off the next hit for 10 frames.
        Assert.False(goblin.CanSkillHitting(5, player.FigureId, goblin.FigureId, scope));
        Assert.True(goblin.CanSkillHitting(10, player.FigureId, goblin.FigureId, scope));
        // A figure cannot be hit by its own skill.
        Assert.False(player.CanSkillHitting(10, player.FigureId, player.FigureId, scope));

        goblin.SetStatus(FigureStatus.Blocking, 20, 0, 10, "");
        // While Blocking is active, the hit deals 0 and the health stays at 45.
        Assert.Equal(0, goblin.TakeDamage(20, 15));
        Assert.Equal(45, goblin.Health);
    }

    [Fact]
    public void GuardAndPerfectParryReact()
    {
        var player = create(MasterData.PlayerId, 1, 1);
        player.GetStyleActionSkill("GuardStart", 0, out var guard);
        player.Action(guard, 0);
        // The test itself turns each play event of the guard skill into a status with its count on
        // the player.
        foreach (var e in guard.PlaySkillEvents)
        {
            player.SetStatus(e.Status, 0, e.StartF, e.ActiveF, e.SkillId);
            player.SetStatusCount(e.Status, e.Count);
        }
        Assert.True(player.IsGuard(5));
        // Guarding moves at speed 1; after GuardEnd and Run(true), the speed is 5.
        Assert.Equal(1f, player.MoveSpeed(5));
        Assert.True(player.StatusReactionIfNeeded(FigureStatus.Perfect, 5, out var parry));
        Assert.Equal("Parry", parry.Id);
        // The Perfect window has closed by frame 10, so no parry follows.
        Assert.False(player.StatusReactionIfNeeded(FigureStatus.Perfect, 10, out _));
        Assert.True(player.GetStyleActionSkill("GuardEnd", 20, out var end));
        player.Action(end, 20);
        Assert.False(player.IsGuard(21));
        player.Run(true);
        Assert.Equal(5f, player.MoveSpeed(21));
    }

    [Fact]
    public void KnockbackPowerInfoVectorAndFrames()
    {
        var goblin = create(MasterData.GoblinId);
        var orc = create(MasterData.OrcId);
        // Base 10 plus what passes the goblin's weight 10 + armor 10.
        Assert.Equal(20f, goblin.CalcKnockbackPower(0, 30));
        Assert.Equal(10f, goblin.CalcKnockbackPower(0, 5));
        // The thresholds show that 20 reaches Medium and 19 stays Light.
        Assert.Equal(KnockbackStatus.Medium, goblin.GetKnockbackInfo(0, 20f).KnockbackStatus);
        Assert.Equal(KnockbackStatus.Light, goblin.GetKnockbackInfo(0, 19f).KnockbackStatus);
        Assert.Equal(KnockbackStatus.BlowAway, goblin.GetKnockbackInfo(0, 100f).KnockbackStatus);
        Assert.Equal(KnockbackStatus.Light, orc.GetKnockbackInfo(0, 59f).KnockbackStatus);
        // A power below every table entry finds no info and throws.
        Assert.Throws<KeyNotFoundException>(() => orc.GetKnockbackInfo(0, -1f));
        goblin.SetStatus(FigureStatus.Blocking, 0, 0, 10, "");
        // Blocking drops the excess, leaving only the base power of 10.
        Assert.Equal(10f, goblin.CalcKnockbackPower(0, 30));

        var vector = Knockback.CalcKnockbackVector(new Knockback.KnockbackVectorParam
        {
            VectorMultiplier = 2f, AttackerPosition = new QuabetroVector3(0, 0, 0), OpponentPosition = new QuabetroVector3(3, 0, 4),
            AttackerForward = new QuabetroVector3(0, 0, 1), InputDirection = new QuabetroVector2(),
            KnockbackType = SkillEventCode.Types.KnockbackPattern.AttackerOpposite,
        });
        // The opponent lies at distance 5 along (0.6, 0, 0.8), and multiplying by 2 gives (1.2, 0,
        // 1.6).
        Assert.Equal((1.2f, 1.6f), (vector.X, vector.Z));
        // |v|^2 = 4 shrinks by 0.64 a frame until it reaches 0.01: 14 frames.
        Assert.Equal(14, Knockback.CalcFrame(vector));
        // An empty parameter set finds no pattern entry and throws.
        Assert.Throws<KeyNotFoundException>(() => Knockback.CalcKnockbackVector(new Knockback.KnockbackVectorParam()));

        var heavy = G.FindFigureKnockbackInfoByIdAndStatus("Default", KnockbackStatus.Heavy);
        // After a Heavy knockback at frame 100 lasting 14 frames, damage is still blocked at 113
        // and Knockdown is active at 150. Acting and taking damage both come back at 154.
        goblin.Knockback(100, 14, heavy);
        Assert.True(goblin.IsInvalidDamage(113));
        Assert.True(goblin.IsActiveStatus(150, FigureStatus.Knockdown));
        Assert.False(goblin.CanAction(153));
        Assert.True(goblin.CanAction(154) && !goblin.IsInvalidDamage(154));
    }

    [Fact]
    public void HealthRegeneratesChanceFreezesItAndLivesRunOut()
    {
        var player = create(MasterData.PlayerId, 1, 1);
        player.TakeDamage(0, 40);
        // Healing waits 120 frames, then 1 point every 30.
        Assert.Equal(60, player.CurrentHealth(149));
        // With the damage at frame 0, the first point returns at 150 and the second at 180, giving
        // 62.
        Assert.Equal(62, player.CurrentHealth(180));

        // This hit would empty the health, but it starts chance instead of taking a life, so Life
        // stays 3.
        player.TakeDamage(200, 100);
        Assert.True(player.IsChance && player.UseChance);
        Assert.Equal(3, player.Life);
        Assert.Equal(180, player.ChanceTime(200));
        Assert.True(player.IsActiveStatus(250, FigureStatus.Chance));
        // Chance runs from 200 for 180 frames, so through frame 379 the health does not
        // regenerate.
        Assert.Equal(player.Health, player.CurrentHealth(379));
        // Losing the life refills health to 100, leaves 2 lives and clears the Chance status.
        Assert.Equal(1, player.LoseLife());
        Assert.Equal((100, 2), (player.Health, player.Life));
        Assert.False(player.IsActiveStatus(250, FigureStatus.Chance));

        // A figure without chance time loses a life as its health runs out.
        var barrel = create(MasterData.BarrelId);
        barrel.TakeDamage(0, 20);
        Assert.Equal(0, barrel.Life);
        Assert.False(barrel.IsAlive);
        // A dead figure cannot be hit, even with an empty scope list.
        Assert.False(barrel.CanSkillHitting(50, player.FigureId, barrel.FigureId, new List<HitScope>()));

        player.ForceKill();
        Assert.False(player.IsAlive);
        // Dead sets the Dead count to 1, and only the boss has a death reaction (OgreDead).
        player.Dead(0);
        Assert.Equal(1, player.GetStatusCount(FigureStatus.Dead));
        Assert.False(player.OnDeadReactionIfNeeded(out _));
        Assert.True(create(MasterData.BossId).OnDeadReactionIfNeeded(out var dead));
        Assert.Equal("OgreDead", dead.Id);
    }

    [Fact]
    public void TimerEndsByTimeAndByFrame()
    {
        var frame = 0;
        Timer.FrameCount = () => frame;
        var timer = new Timer<string>();
        // Set at frame 0 with a length of 3, the timer is still processing and counts as ended at
        // frame 3.
        timer.SetFrame("f", 3);
        Assert.True(timer.IsProcessFrame("f"));
        frame = 3;
        Assert.True(timer.IsEndFrame("f"));
        // An unknown key counts as ended both by frame and by time.
        Assert.True(timer.IsEndFrame("none") && timer.IsEndTime("none"));

        timer.SetTimer("t", UnityEngine.Time.time, 1f);
        Assert.False(timer.IsEndTime("t"));
        timer.ExtendTime("t", 1f);
        // Extending by 1 second turns the 1-second timer into 2.
        Assert.Equal(2f, timer["t"].Seconds);
        timer.ResetTimer("t");
        // ResetTimer ends the timer at once, with its progress at 1.
        Assert.True(timer.IsEndTime("t"));
        Assert.Equal(1f, timer["t"].TimeProgress);
        Timer.FrameCount = () => UnityEngine.Time.frameCount;
    }
}
