/// <summary>
/// Generates four random resources. Colorless probability is configurable. Remaining draws come from a fixed resource distribution.
/// </summary>
public class GambleAbility : SimpleBattleAbility
{
    /// <summary>
    /// This is the per-draw chance compared against UnityEngine.Random.value. At 0 no draw is
    /// colourless; at 0.25, about one of the four draws is colourless on average.
    /// </summary>
    float ColourlessProbability;

    /// <summary>
    /// The distribution is shared by all instances and supplies every draw that is not colourless;
    /// Draw receives the current Battle.
    /// </summary>
    static AbilityResourceDistribution Distribution = new AbilityResourceDistribution(
                                                                                1,1,1,0,0,0,0
                                                        );

    public GambleAbility(string name, int cooldownInMs, int charges, float colourlessProbability) : base(name, cooldownInMs, charges)
    {
        ColourlessProbability = colourlessProbability;
    }

    protected override Creature GetTarget(Creature originator, Battle battle)
    {
        // The ability targets itself and returns the caster.
        return originator;
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        // The passed target is bound without being resolved or checked, and the animation always
        // starts.
        SetContext(originator, battle, target);
        SetState((int)AutoAttackAnimationPhase.ANIMATION);
        return true;
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.ATTACK_ABILITY;
    }

    protected override void OnFireAnimationEvent()
    {
        // The four draws are independent, and each adds exactly one resource.
        for (int i = 0; i < 4; i++)
        {
            if (UnityEngine.Random.value < ColourlessProbability)
            {
                Battle.AddResource(AbilityResource.COLOURLESS, 1);
            }
            else
            {
                Battle.AddResource(Distribution.Draw(Battle), 1);
            }
        }

        SetState((int)AutoAttackAnimationPhase.READY);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
