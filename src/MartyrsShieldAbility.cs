/// <summary>
/// Allows to split a certain percentage (configurable) of damage received by the target between the target itself and other creatures. 
/// </summary>
public class MartyrsShieldAbility : SimpleBattleAbility
{
    public static ProjectileTemplate Template = ProjectileDatabase.MartyrsBolt;

    int DurationInTurns;
    float StrengthOfShield;
    /// <summary>
    /// When true, the shield goes to every creature of the caster's faction instead of one target.
    /// </summary>
    bool All;
    VisualStatusEffectType VisualStatusEffectType;

    public MartyrsShieldAbility(string name, int cooldownInMs, int charges, float strengthOfShield, int durationInTurns, VisualStatusEffectType visualStatusEffectType, bool all = false) : base(name, cooldownInMs, charges)
    {
        StrengthOfShield = strengthOfShield;
        DurationInTurns = durationInTurns;
        All = all;
        this.VisualStatusEffectType = visualStatusEffectType;
    }

    /// <summary>
    /// The list is reused on each fire: it is cleared first, then filled by GetFriends or with the
    /// single target.
    /// </summary>
    private System.Collections.Generic.List<Creature> Friends = new System.Collections.Generic.List<Creature>();

    /// <summary>
    /// In single mode, a friend without a MARTYRS_SHIELD effect is chosen. In All mode, null is
    /// returned because the faction is gathered at fire time.
    /// </summary>
    protected override Creature GetTarget(Creature originator, Battle battle)
    {
        if (!All)
        {
            return GetFriendWithoutStatusEffect(originator, battle, StatusEffectType.MARTYRS_SHIELD);
        }
        return null;
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        // In All mode, the context target is null. The passed target is not validated here and is
        // only checked when the effect fires.
        SetContext(originator, battle, All ? null : target);
        SetState((int)AutoAttackAnimationPhase.ANIMATION);
        return true;
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.ATTACK_ABILITY;
    }

    protected override void OnFireAnimationEvent()
    {
        Friends.Clear();
        if (All)
        {
            CreatureSearch.GetFriends(Battle, Originator.GetFaction(), Friends);
        }
        else
        {
            // In single mode, the target is replaced at fire time if it died during the animation.
            if (Target == null || Target.IsDead)
            {
                Target = GetTarget(Originator, Battle);
            }
            Friends.Add(Target);
        }

        for (int i = 0; i < Friends.Count; i++)
        {
            // Null or dead entries are skipped, which also covers GetTarget finding no unshielded
            // friend.
            if (Friends[i] != null && !Friends[i].IsDead)
            {
                // REFLECT is removed before the shield is added, so a creature shielded here does
                // not keep REFLECT from before.
                Friends[i].RemoveStatusEffectByType(StatusEffectType.REFLECT);

                // Expiry uses each creature's own Turn plus DurationInTurns, so in All mode,
                // friends on different turns get different expiry turns.
                Battle.AddStatusEffect(Friends[i], new TurnsStatsStatusEffect(new Stats()
                    .Set(Stat.MARTYRS_SHIELD, StrengthOfShield), Friends[i].Turn + DurationInTurns), StatusEffectType.MARTYRS_SHIELD, VisualStatusEffectType);
            }
        }
		CompletionDelayInMs = SPEED_500;
        SetState((int)AutoAttackAnimationPhase.READY);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
        assetBundles.AddRequiredAssetBundles(Template);
    }
}
