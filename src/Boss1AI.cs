/*
 * Builds the first boss's tree from three top-level nodes. The first runs the spawn sequence
 * through LimiterAINode with 1. The second is gated on fewer than five creatures being alive and
 * then waits. After that it respawns directly if at least two creatures remain; otherwise it runs
 * targeting and auto-attack under TimeLimitAINode with 5000 before respawning. The third waits and
 * forgets the target.
 */
using UnityEngine;

public class Boss1AI : TreeBasedAI
{
    public Boss1AI(Boss1AIConfig config)
    {
        SequenceAINode spawnNode = new SequenceAINode(
            GetSpawnOrBuffNode("melee",new Vector3(-1.6f,0,-3.6f), config),
            GetSpawnOrBuffNode("melee", new Vector3(-1.6f, 0, 1.8f), config),
            GetSpawnOrBuffNode("captor", new Vector3(-4.8f, 0, 0), config))
            ;
        // spawnNode is one instance placed here and inside the second branch, so both places share
        // its child index and its entry in the open-node map.
        AddNode(new LimiterAINode(spawnNode,1));



        AddNode(new SequenceAINode(
            new InverterAINode(new CreatureCountAtLeastAINode(5)),
            new WaitTurnsAINode(3,0),
            new SelectorAINode(
                new SequenceAINode(
                    new CreatureCountAtLeastAINode(2),
                    spawnNode
                    ),
                    new SequenceAINode(
                        new TimeLimitAINode(new RootAINode(
                            new SimpleTargetingAINode(),
                            new AutoAttackAINode()
                        ),5000),
                        spawnNode
                        ).SetMemory(true)
                ).SetMemory(true)
            ).SetMemory(true));

        AddNode(new SequenceAINode(
            new WaitTurnsAINode(3,5),
            new ForgetTargetAINode())
            .SetMemory(true));
    }

    /// <summary>
    /// The selector holds a single sequence, so it fails whenever the spot is occupied, and
    /// spawnNode stops at that spot. A null config passes 0 as the level.
    /// </summary>
    private AINode GetSpawnOrBuffNode(string type,Vector3 position,Boss1AIConfig config)
    {
        return new SelectorAINode(
               new SequenceAINode(
                new IsEmptySpotAINode(position),
                new SpawnEnemyAINode(type, position, Creature.FriendTarget, config != null ? config.CreaturesLevel : 0)
                )
            );
    }
}
