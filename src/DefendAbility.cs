/// <summary>
/// Halves physical and technological damage taken for 1 round.
/// </summary>
public class DefendAbility : SimpleBattleAbility
{
    /// <summary>
    /// The value is written into both PHYSICAL_DAMAGE_REDUCTION and TECHNOLOGICAL_DAMAGE_REDUCTION
    /// in OnFireAnimationEvent, so changing it changes both reductions together.
    /// </summary>
    const float DAMAGE_REDUCTION = .5f;

    public static ProjectileTemplate Template = ProjectileDatabase.ReflectionBolt;

    private float DamageMultiplier;
    private int DurationInTurns;
    private bool All;

    /// <summary>
    /// Zero cooldown and zero charges go to the base constructor, so only the name can be
    /// configured.
    /// </summary>
    public DefendAbility(string name) : base(name, 0, 0)
    {
    }

    private System.Collections.Generic.List<Creature> Friends = new System.Collections.Generic.List<Creature>();
    
    /// <summary>
    /// The ability targets itself: the caster is returned no matter who else is on the field.
    /// </summary>
    protected override Creature GetTarget(Creature originator, Battle battle)
    {
        return originator;
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        // The target argument is ignored and the originator is bound as Target, so the effect
        // always lands on the caster.
        SetContext(originator, battle, originator);
         // The ability runs on DefendAnimationPhase states rather than AutoAttackAnimationPhase
         // ones, and EntryAction routes that enum's FIRE state.
         SetState((int)DefendAnimationPhase.ANIMATION);
        return true;
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.DEFEND;
    }

    public override bool IsReady(Battle battle)
    {
        // The ability stays unavailable during the tutorial even when the base readiness check
        // passes.
        return base.IsReady(battle) && !battle.IsInTutorial();
    }

    protected override void OnFireAnimationEvent()
    {
        // The expiry argument is Target.Turn with no duration added, whereas other turn-based
        // effects here pass Target.Turn plus a configured count.
        Battle.AddStatusEffect(Target, new TurnsStatsStatusEffect(new Stats()
            .Set(Stat.PHYSICAL_DAMAGE_REDUCTION, DAMAGE_REDUCTION)
            .Set(Stat.TECHNOLOGICAL_DAMAGE_REDUCTION, DAMAGE_REDUCTION)
            , Target.Turn), StatusEffectType.DEFEND);

        SetState((int)DefendAnimationPhase.READY);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }

    protected override void EntryAction(int state)
    {
        // When the FIRE state is entered, the effect is applied directly; every other state goes
        // to base.EntryAction.
        switch (state)
        {
            case (int)DefendAnimationPhase.FIRE:
                OnFireAnimationEvent();
                break;
            default:
                base.EntryAction(state);
                break;
        }
    }
}
