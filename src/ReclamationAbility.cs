/*
 * Team buff that gives each friend of the originator's faction life steal for a number of turns.
 * Start animates, and the fire event applies the status effects, plays the sound at the originator
 * and sets a 1000 ms completion delay.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReclamationAbility : SimpleBattleAbility
{
    /// <summary>
    /// The sound is also registered in GetRequiredAssetBundles, so it is listed as an asset the
    /// ability needs.
    /// </summary>
    private const string SOUND_EFFECT = "assets://sounds-abilities/Magic Game Power Up or Buff 2";

    private int DurationInTurns;
    private float LifeStealFraction;

    public ReclamationAbility(
        string name,
        int cooldownInMs,
        int charges,
        float lifeStealFraction,
        int durationInTurns) : base(name, cooldownInMs, charges)
    {
        this.LifeStealFraction = lifeStealFraction;
        this.DurationInTurns = durationInTurns;
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        this.SetContext(originator, battle, target);
        this.SetState(STATE_ANIMATE);
        return false;
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.ATTACK_ABILITY;
    }

    protected override void OnFireAnimationEvent()
    {
        this.CompletionDelayInMs = 1000;
        List<Creature> friends = CreatureSearch.GetFriends(this.Battle, this.Originator.GetFaction(), null);
        for (int i = 0; i < friends.Count; i++)
        {
            // Expiry is counted per friend: with DurationInTurns 3, a friend on turn 5 keeps
            // LIFE_STEAL at LifeStealFraction until turn 8.
            this.Battle.AddStatusEffect(friends[i], 
                new TurnsStatsStatusEffect(new Stats().
                    Set(Stat.LIFE_STEAL, this.LifeStealFraction), friends[i].Turn + this.DurationInTurns),
                    StatusEffectType.LIFE_STEAL, VisualStatusEffectType.RECLAMATION);
        }
        SoundManager.Instance.PlaySound(SOUND_EFFECT, this.Originator.Position);
        this.SetState(STATE_COMPLETE);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
        assetBundles.AddAsset(SOUND_EFFECT);
    }
}
