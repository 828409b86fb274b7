/*
 * Runs three branches side by side in a ParallelAINode with no limits set, so the parallel node
 * succeeds once every branch has finished, whether each succeeded or failed. The first branch
 * respawns minions at two spots and waits. The second cycles through shield, reflect and haste
 * routines. The third runs when fewer than two creatures are alive or the 0.5 health check on self
 * passes; it forgets the target and then tries Ignite, or Haste when self is not hasted.
 */
using UnityEngine;

public class Boss3AI : TreeBasedAI
{
    public Boss3AI()
    {
        // The middle branch reshuffles its three routines each time it opens and remembers its
        // place, as does each routine, so a routine left ONGOING resumes at the same step. The
        // third branch's selector puts Ignite and the Haste fallback in a random order on each
        // opening.
        this.AddNode(new SequenceAINode(
            new ParallelAINode(
                new SequenceAINode(
                    RespawnEnemy("boss3Minion", new Vector3(-4.8f, 0f, -1.8f)),
                    RespawnEnemy("boss3Minion", new Vector3(-4.8f, 0f, 1.8f)),
                    new WaitTurnsAINode(4,0)).SetMemory(true),

                new SequenceAINode(
                    new SequenceAINode(
                        new TurnBasedAbilityAINode("MartyrsShieldAll", null),
                        new WaitTurnsAINode(1,2)
                        ).SetMemory(true),

                    new SequenceAINode(
                        new TurnBasedAbilityAINode("ReflectAll", null),
                        new WaitTurnsAINode(1,2)
                        ).SetMemory(true),

                    new SequenceAINode(
                        new TurnBasedAbilityAINode("Haste", null),
                        new WaitTurnsAINode(1, 2),
                        new SelectRandomEnemyAINode(),
                        new AutoAttackAINode(),
                        new SelectRandomEnemyAINode(),
                        new AutoAttackAINode(),
                        new SelectRandomEnemyAINode(),
                        new AutoAttackAINode()
                        ).SetMemory(true)
                    ).SetMemory(true).SetRandom(true),

                new SequenceAINode(
                    new SelectorAINode(
                        new InverterAINode(new CreatureCountAtLeastAINode(2)),
                        new IsBelowHealthAINode(0.5f,Creature.SelfTarget)
                        ),
                    new ForgetTargetAINode(),
                    new SelectorAINode(
                        new TurnBasedAbilityAINode("Ignite", null),
                        new SequenceAINode(
                            new InverterAINode(new HasStatusEffectAINode(StatusEffectType.HASTE)),
                            new TurnBasedAbilityAINode("Haste",Creature.SelfTarget)
                        )
                        ).SetRandom(true)
                    )
                )));
    }

    /// <summary>
    /// SpawnEnemyAINode runs only after IsEmptySpotAINode succeeds for the same position. The spawn
    /// passes null and 1 as its last two arguments.
    /// </summary>
    private AINode RespawnEnemy(string type, Vector3 position)
    {
        return new SucceederAINode(
            new SequenceAINode(
            new IsEmptySpotAINode(position),
            new SpawnEnemyAINode(type, position, null, 1)
            ));
    }
}
