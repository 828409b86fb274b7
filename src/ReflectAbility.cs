/*
 * Shield ability that gives one friend, or every friend when All is set, a REFLECT stat for a
 * number of turns. The single target comes from GetTarget, which favours friends without a reflect
 * effect, and is checked again on the fire event.
 */
using System.Collections.Generic;

public class ReflectAbility : SimpleBattleAbility
{
    private float DamageMultiplier;
    private int DurationInTurns;
    private bool All;

    public ReflectAbility(
        string name,
        int cooldownInMs,
        int charges,
        float damageMultiplier,
        int durationInTurns,
        bool all = false) : base(name, cooldownInMs, charges)
    {
        this.DamageMultiplier = damageMultiplier;
        this.DurationInTurns = durationInTurns;
        this.All = all;
    }

    private List<Creature> Friends = new List<Creature>();
    public static ProjectileTemplate Template = ProjectileDatabase.ReflectionBolt;

    protected override Creature GetTarget(Creature originator, Battle battle)
    {
        return this.GetFriendWithoutStatusEffect(originator, battle, StatusEffectType.REFLECT);
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        // In All mode no single target is stored, so the originator does not turn toward anyone
        // when the animation starts.
        this.SetContext(originator, battle, this.All ? null : target);
        this.SetState(STATE_ANIMATE);
        return true;
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.ATTACK_ABILITY;
    }

    protected override void OnFireAnimationEvent()
    {
        // The list field is reused between uses, so it is emptied first.
        this.Friends.Clear();

        if (this.All)
        {
            CreatureSearch.GetFriends(this.Battle, this.Originator.GetFaction(), this.Friends);
        }
        else
        {
            if (this.Target == null || this.Target.IsDead)
            {
                // A target that died during the animation is replaced at fire time. A null result
                // is filtered out by the loop below.
                this.Target = this.GetTarget(this.Originator, this.Battle);
            }

            this.Friends.Add(Target);
        }

        for (int i = 0; i < this.Friends.Count; i++)
        {
            if (this.Friends[i] != null && !this.Friends[i].IsDead)
            {
                // Each living friend loses MARTYRS_SHIELD and gets REFLECT equal to
                // DamageMultiplier until its own Turn + DurationInTurns.
                this.Friends[i].RemoveStatusEffectByType(StatusEffectType.MARTYRS_SHIELD);
                this.Battle.AddStatusEffect(this.Friends[i],
                    new TurnsStatsStatusEffect(new Stats().
                    Set(Stat.REFLECT, DamageMultiplier), this.Friends[i].Turn + this.DurationInTurns),
                    StatusEffectType.REFLECT, VisualStatusEffectType.ABILITY_SHIELD);
            }
        }

        this.SetState(STATE_COMPLETE);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
