/*
 * Each pass stores a random enemy in AutoAttackTarget and then branches on whether that enemy has
 * the TARGET status effect. If it does, TinyMissile is used three times in a row. If not, the boss
 * auto-attacks it and then uses Mark. The inverted check keeps the two branches exclusive for one
 * target.
 */
using UnityEngine;

public class Boss2AI : TreeBasedAI
{
    public Boss2AI()
    {
        this.AddNode(new SequenceAINode(
            new SelectRandomEnemyAINode(Creature.AutoAttackTarget),
            new SelectorAINode(
                new SequenceAINode(
                    new HasStatusEffectAINode(StatusEffectType.TARGET, Creature.AutoAttackTarget),
                    new TurnBasedAbilityAINode("TinyMissile", Creature.AutoAttackTarget),
                    new TurnBasedAbilityAINode("TinyMissile", Creature.AutoAttackTarget),
                    new TurnBasedAbilityAINode("TinyMissile", Creature.AutoAttackTarget)
                    ),
                new SequenceAINode(
                    new InverterAINode(new HasStatusEffectAINode(StatusEffectType.TARGET, Creature.AutoAttackTarget)),
                    new AutoAttackAINode(Creature.AutoAttackTarget),
                    new TurnBasedAbilityAINode("Mark", Creature.AutoAttackTarget)
                    )
                )
            ));
    }
}
