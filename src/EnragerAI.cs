/*
 * Drives a turn-based creature that first runs SimpleTargetingAINode. Then, if its most wounded
 * friend is below 20% health or it is below 66% itself, it targets the most wounded enemy, fires
 * TinyMissile three times with a one-turn wait after each, waits one more turn and casts Repair on
 * the friend target; otherwise it auto-attacks.
 */
using Random = UnityEngine.Random;

public class EnragerAI : TurnBasedAI
{
    public EnragerAI()
    {
        AddNode(new SimpleTargetingAINode());
        // The friend is selected before its health check, so FriendTarget holds the most wounded
        // friend even when only the self check passes, and Repair later uses it.
        AddNode(new SelectorAINode(new SequenceAINode(
                    new SelectorAINode(
                        new SequenceAINode(
                            new SelectLambdaAINode(context => CreatureSearch.GetMostWounded(CreatureSearch.GetFriends(context.Battle, context.Creature.GetFaction())), Creature.FriendTarget),
                            new IsBelowHealthAINode(0.2f, Creature.FriendTarget)),
                        new IsBelowHealthAINode(0.66f, Creature.SelfTarget)),
                    new SelectLambdaAINode(context => CreatureSearch.GetMostWounded(CreatureSearch.GetEnemies(context.Battle, context.Creature, context.Creature.GetFaction())), Creature.AutoAttackTarget),
                    new LoopAINode(new SequenceAINode(new TurnBasedAbilityAINode("TinyMissile", Creature.AutoAttackTarget), new WaitTurnsAINode(1)).SetMemory(true), 3),
                    new WaitTurnsAINode(1),
                    new TurnBasedAbilityAINode("Repair", Creature.FriendTarget)).SetMemory(true),
                    new AutoAttackAINode()));
    }
}
