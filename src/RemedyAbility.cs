/*
 * Cleansing ability that removes harmful status effects from one creature; its level decides which
 * effects it can remove. GetTarget picks the friend who would gain most from it. Start retargets
 * when needed and animates only for a living target. The fire event strips the effects and shows
 * the remedy visual.
 */
using System.Collections.Generic;

public class RemedyAbility : SimpleBattleAbility
{
    /// <summary>
    /// Each value is the lowest ability level that removes the effect, and GetTarget also uses it
    /// as that effect's weight.
    /// </summary>
    static Dictionary<StatusEffectType, int> LevelAtWhichToRemove = new Dictionary<StatusEffectType, int>
    {
        { StatusEffectType.TARGET, 1 },
        { StatusEffectType.BURNING, 1 },
        { StatusEffectType.DEGENERATION, 2 },
        { StatusEffectType.CUT, 2 },
        { StatusEffectType.SLOW, 3 },
        { StatusEffectType.BLINDED, 4 },
        { StatusEffectType.CHARMED, 5 },
        { StatusEffectType.DISABLED, 6 },
        { StatusEffectType.BERSERK, 7 },
        { StatusEffectType.ENFEEBLED, 8 },
        { StatusEffectType.TIMED_LIFE, 10 },
    };

    public RemedyAbility(
        string name,
        int cooldownInMs,
        int charges) : base(name, cooldownInMs, charges)
    {
    }

    protected override Creature GetTarget(Creature originator, Battle battle)
    {
        Creature target = null;
        // For hero skills, an explicitly chosen hero target takes precedence over scoring.
        if (!this.IsEnemySkill)
        {
            target = battle.GetHeroTarget();
        }

        if (target == null)
        {
            List<Creature> friends;

            // NOTE: Cannot be originator in this case because originator not set at default target the first time.
            if (!this.IsEnemySkill)
            {
                friends = CreatureSearch.GetLivingHeroes(battle, null);
            }
            else
            {
                friends = CreatureSearch.GetFriends(battle, originator.GetFaction(), null);
            }

            // Scoring example at level 3: a friend with BURNING and SLOW scores 1 + 3 = 4, a
            // friend with only CUT scores 2, and the first one wins. BLINDED counts for nothing
            // until level 4.
            int max = 0;
            int count = 0;
            target = originator;
            for (int i = 0; i < friends.Count; i++)
            {
                count = 0;

                foreach (KeyValuePair<StatusEffectType, int> entry in LevelAtWhichToRemove)
                {
                    if (entry.Value <= this.GetLevel() && friends[i].HasStatusEffect(entry.Key))
                    {
                        count += entry.Value;
                    }
                }

                // The strict comparison keeps the earlier friend on ties. When no friend scores
                // above zero, the originator stays the target.
                if (count > max)
                {
                    max = count;
                    target = friends[i];
                }
            }
        }

        return target;
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        if (target == null || target.IsDead)
        {
            target = this.GetTarget(originator, battle);
        }

        this.SetContext(originator, battle, target);

        if (target != null && !target.IsDead)
        {
            this.SetState(STATE_ANIMATE);
        }

        return true;
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.ATTACK_ABILITY;
    }

    protected override void OnFireAnimationEvent()
    {
        this.CompletionDelayInMs = 1000;
        foreach (KeyValuePair<StatusEffectType, int> entry in LevelAtWhichToRemove)
        {
            // At level 2 this removes TARGET, BURNING, DEGENERATION and CUT.
            if (entry.Value <= this.GetLevel())
            {
                this.Target.RemoveStatusEffectByType(entry.Key);
            }
        }
        // A DummyStatusEffect of type NONE carries the REMEDY visual on the target.
        this.Battle.AddStatusEffect(this.Target, new DummyStatusEffect(2000), StatusEffectType.NONE, VisualStatusEffectType.REMEDY);
        this.SetState(STATE_COMPLETE);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
