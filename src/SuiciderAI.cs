/// <summary>
/// Arms a self-detonation, then detonates. A creature already in the DETONATE animation uses
/// Detonate on itself, and one below half health arms at once. Otherwise a memory sequence attacks
/// random enemies one to three times, with turn waits in between, and then arms.
/// </summary>
public class SuiciderAI : TreeBasedAI
{
    public SuiciderAI()
    {
        AINode attack = AttackRandomTarget();
        // Each random-order selector either attacks and waits or just waits. The succeeder keeps
        // the wait branch from failing, so the outer sequence goes on.
        AddNode(new SelectorAINode(
            new SequenceAINode(
                new IsInAnimationStateAINode(CreatureAnimationState.DETONATE),
                new TurnBasedAbilityAINode("Detonate", global::Creature.SelfTarget)
            ),
            new SequenceAINode(
                new IsBelowHealthAINode(0.5f, global::Creature.SelfTarget),
                MarkSelfIfNotMarked()
            ),
            new SequenceAINode(
                new SelectorAINode(
                    new SequenceAINode(attack, new WaitTurnsAINode()).SetMemory(true)
                    ,
                    new SucceederAINode(new WaitTurnsAINode())
                ).SetRandom(true),
                new SelectorAINode(
                    new SequenceAINode(attack, new WaitTurnsAINode()).SetMemory(true)
                    ,
                    new SucceederAINode(new WaitTurnsAINode())
                ).SetRandom(true),
                attack,
                new WaitTurnsAINode(),
                MarkSelfIfNotMarked()
            ).SetMemory(true)
        ));
    }

    /// <summary>
    /// Arming shows the armed text for two seconds and sets the DETONATE animation, which the first
    /// branch checks on later ticks.
    /// </summary>
    public AINode MarkSelfIfNotMarked()
    {
        return new SequenceAINode(
            new TalkAINode("DetonateArmed", 2),
            new AnimationAINode(CreatureAnimationState.DETONATE)
        );
    }
    
    public AINode AttackRandomTarget()
    {
        return new SequenceAINode(new SelectRandomEnemyAINode(global::Creature.AutoAttackTarget), new AutoAttackAINode(global::Creature.AutoAttackTarget));
    }
}
