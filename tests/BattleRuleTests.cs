/*
 * Checks battle rules through the game's own classes with xUnit: damage from defense, resistances,
 * status effects and the per-hit cap; ability costs taken from a resource bar; the targeting tree
 * that chooses the auto-attack target; and bullets that die without dealing damage. Creatures come
 * from Robot, which gives 2000 hitpoints, 500 defense, the given resistances and an empty ability
 * list. Each test builds its own objects, so no state passes between tests.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BattleRuleTests
{
    static Creature Robot(Resistances r) => new Creature(new Stats().Set(Stat.HITPOINTS, 2000).Set(Stat.DEFENSE, 500), r, null,
        new List<BattleAbility>(), null, new SimulatedRepresentation(Vector3.zero), "robot");

    [Fact]
    public void DamageFollowsDefenseResistancesAndStatusEffectsUpToTheCap()
    {
        var robot = Robot(new Resistances().Set(SecondaryDamageType.LASER, Resistance.WEAKNESS).Set(SecondaryDamageType.EXPLOSIVE, Resistance.ABSORB));
        // The third argument is xUnit's decimal precision, so these results are compared to three
        // places.
        Assert.Equal(40, robot.TakeDamage(DamageType.PHYSICAL, SecondaryDamageType.BULLET, 100), 3);  // DEF 500: x0.4
        Assert.Equal(80, robot.TakeDamage(DamageType.PHYSICAL, SecondaryDamageType.LASER, 100), 3);   // weakness x2
        // Weakness alone turns 50 into 100, so the other doubling comes from the fourth argument:
        // 50 × 2 × 2 gives the expected 200.
        Assert.Equal(200, robot.TakeDamage(DamageType.RAW, SecondaryDamageType.LASER, 50, 2), 3);    // RAW skips defense, not weakness
        Assert.Equal(-20, robot.TakeDamage(DamageType.PHYSICAL, SecondaryDamageType.EXPLOSIVE, 100), 3); // absorbed: heals
        // Weakness would make this 2000, so 999 is the cap and not the computed damage; with no
        // precision argument the comparison is exact.
        Assert.Equal(999, robot.TakeDamage(DamageType.RAW, SecondaryDamageType.LASER, 1000));        // one hit's cap

        var guard = new StatsStatusEffect(new Stats().Set(Stat.DEFENSE, 500), 1000);
        robot.AddStatusEffect(guard);
        Assert.Equal(16, robot.TakeDamage(DamageType.PHYSICAL, SecondaryDamageType.BULLET, 100), 3);  // DEF 1000: x0.16
        // Ticking 990 of the effect's 1000 leaves it alive, and the next 10 reach the length
        // exactly, which already makes it dead.
        guard.Tick(robot, null, 990);
        Assert.False(guard.IsDead);
        guard.Tick(robot, null, 10);
        Assert.True(guard.IsDead);
    }

    [Fact]
    public void AbilityCostsArePaidFromTheResourceBarAsFarAsItHolds()
    {
        var bar = new AbilityResourceBar(new AbilityResources(2, 0, 0, 1, 0, 0), 5);
        var cost = new AbilityResources(2, 0, 0, 0, 0, 0);
        Assert.True(bar.HasResources(cost));
        // The bar holds nothing of the second kind, so a cost needing one of it fails even though
        // red is there.
        Assert.False(bar.HasResources(new AbilityResources(1, 1, 0, 0, 0, 0)));

        // Asking for 3 red and 1 blue from a bar holding 2 and 1 does not fail: it hands over what
        // it has and is left empty.
        var taken = bar.TryTakeResources(new AbilityResources(3, 0, 0, 1, 0, 0));
        Assert.Equal((2, 1), (taken.GetResource(AbilityResource.RED), taken.GetResource(AbilityResource.BLUE)));
        Assert.Equal(0, bar.GetCount());
        Assert.False(bar.HasResources(cost));

        // Adding 7 to the empty bar still returns true, but only 5 fit.
        Assert.True(bar.AddResource(AbilityResource.RED, 7));
        Assert.Equal(5, bar.GetCount());                 // capacity
        // With the bar full, a further resource is refused and false is returned.
        Assert.False(bar.AddResource(AbilityResource.GREEN, 1));
        // The range [..2] keeps the first two entries of the returned array, which hold the red
        // added above.
        Assert.Equal(new[] { AbilityResource.RED, AbilityResource.RED }, bar.GetResourceBar(false, cost)[..2]);
    }

    [Fact]
    public void TargetingTreeKeepsItsTargetUntilItDiesOrThreeTurnsPass()
    {
        var me = Robot(new Resistances());
        var foes = new[] { Robot(new Resistances()), Robot(new Resistances()), Robot(new Resistances()) };
        int next = 0;
        var tree = new Tree(); // SimpleTurnBasedAI's targeting, picking foes in order instead of at random
        tree.Add(new SelectorAINode(
            new SequenceAINode(new InverterAINode(new HasTargetAINode()), new SelectLambdaAINode(c => foes[next++], null)),
            new SequenceAINode(new WaitTurnsAINode(3), new SelectLambdaAINode(c => foes[next++], null)).SetMemory(true)));
        var context = new AIContext(null, me, null);
        var picked = new List<Creature>();
        // Turn 0 has no target and picks foes[0]; it is kept through turns 1 to 3 and replaced by
        // foes[1] at turn 4, so foes[0] appears four times.
        for (me.Turn = 0; me.Turn < 6; me.Turn++) { tree.Tick(context); picked.Add(me.GetAutoAttackTarget()); }
        Assert.Equal(new[] { foes[0], foes[0], foes[0], foes[0], foes[1], foes[1] }, picked);

        // After foes[1] dies, the next tick picks foes[2] at once, even though Turn has not moved
        // past 6.
        foes[1].Die();
        tree.Tick(context);
        Assert.Same(foes[2], me.GetAutoAttackTarget());
    }

    [Fact]
    public void BulletsWithoutATargetOrFromTheDeadDieWithoutHitting()
    {
        // Built with null targeting arguments, a single tick of 10 is enough to mark the bullet
        // dead.
        var homing = new HomingBullet(null, Vector3.zero, null, DamageType.PHYSICAL, 100, 1);
        homing.Tick(null, 10);
        Assert.True(homing.IsDead);

        var shooter = Robot(new Resistances());
        var foe = Robot(new Resistances());
        shooter.Die();
        // The shooter is dead before the bullet is made, so the RAW 100 never lands and the foe
        // keeps a hitpoint fraction of 1.
        var instant = new InstantBullet(shooter, foe, DamageType.RAW, SecondaryDamageType.BULLET, 100, 0, 1);
        instant.Tick(null, 10);
        Assert.True(instant.IsDead);
        Assert.Equal(1, foe.GetHitpointFraction());
    }
}
