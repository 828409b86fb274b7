/*
 * A spirit that visits enemies, then heroes, one at a time. Phase 0 gathers both lists and, for
 * more than two enemies, reorders the enemies to shorten the route. Phase 1 flies to each enemy,
 * hits it on arrival and sums the damage dealt. Phase 2 flies to each hero and heals it from that
 * total, then the spirit dies after the last hero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpiritAnimal : BattleObject 
{
    private const float SPEED = 16.6f;
    private const float DISTANCE_OF_TRIGGERING = 0.1f;

    private DamageType DamageType;
    private Creature Target;
    private float AttackDamage;
    private float DamageMultiplier;
    private float HealingMultiplier;

    private List<Creature> Enemies;
    private List<Creature> Allies;

    private int Phase;
    private int Index;

    private float TotalDamageDealt;

    public SpiritAnimal(Creature originator, Vector3 position, DamageType damageType, float attackDamage, float damageMultiplier, float healingMultiplier)
    {
        this.Originator = originator;
        this.Position = position;
        this.AttackDamage = attackDamage;
        this.DamageType = damageType;
        this.DamageMultiplier = damageMultiplier;
        this.HealingMultiplier = healingMultiplier;
    }

    public override void OnInstantiate(GameObject go)
    {
        this.Go = go;
        this.Go.transform.position = this.Position;
    }

    public override void Tick(Battle battle, int milliseconds)
    {
        if (IsDead)
            return;

        switch (Phase)
        {
            case 0:
                Enemies = CreatureSearch.GetEnemies(battle);
                Allies = CreatureSearch.GetFriends(battle, Faction.HEROES);

                if (Enemies.Count > 2)
                {
                    // Up to eleven rounds of ten random swap attempts are made. A round with no
                    // improving swap stops early, so the order is improved rather than made
                    // shortest.
                    for (int i = 0; i <= 10; ++i)
                    {
                        bool swapped = false;
                        for (int j = 0; j < 10; ++j)
                        {
                            int j0 = UnityEngine.Random.Range(0, Enemies.Count);
                            int j1 = UnityEngine.Random.Range(0, Enemies.Count);
                            if (j0 == j1)
                                continue;

                            // Compares the four edges touching j0 and j1 before and after
                            // exchanging them. Example with the spirit at x=-1, enemies at x=0,
                            // 10, 1, j0=1 and j1=2: the current sum is 10+9+9+2=30 and the new sum
                            // is 1+0+0+11=12, so the order becomes 0, 1, 10.
                            float d00 = GetDistanceBetweenEnemies(j0 - 1, j0);
                            float d01 = GetDistanceBetweenEnemies(j0 + 1, j0);
                            float d10 = GetDistanceBetweenEnemies(j1 - 1, j1);
                            float d11 = GetDistanceBetweenEnemies(j1 + 1, j1);
                            float dom0 = GetDistanceBetweenEnemies(j0 - 1, j1);
                            float dom1 = GetDistanceBetweenEnemies(j0 + 1, j1);
                            float dmo0 = GetDistanceBetweenEnemies(j1 - 1, j0);
                            float dmo1 = GetDistanceBetweenEnemies(j1 + 1, j0);

                            float sumCurrent = d00 + d01 + d10 + d11;
                            float sumNew = dom0 + dom1 + dmo0 + dmo1;

                            if (sumCurrent > sumNew)
                            {
                                Creature temp = Enemies[j0];
                                Enemies[j0] = Enemies[j1];
                                Enemies[j1] = temp;
                                swapped = true;
                            }
                        }

                        if (!swapped)
                            break;
                    }
                }

                Phase = 1;
                break;
            case 1:
            case 2:
                // Target is rebuilt every tick from Phase and Index. Running past the enemy list
                // resets Index and falls into phase 2 within the same tick.
                Target = null;
                if (Phase == 1)
                {
                    if (Index >= 0 && Index < Enemies.Count)
                    {
                        Target = Enemies[Index];
                    }
                    else
                    {
                        Index = 0;
                        Phase = 2;
                    }
                }
                if (Phase == 2)
                {
                    if (Index >= 0 && Index < Allies.Count)
                    {
                        Target = Allies[Index];
                    }
                    else
                    {
                        // Past the last hero the spirit dies, and Target stays null, so nothing
                        // moves.
                        Die();
                    }
                }
                if (Target == null || Target.IsDead)
                {
                    ++Index;
                }
                if (Target != null)
                {
                    // The step is at most SPEED * ms / 1000, for example 1.66 units for a 100 ms
                    // tick.
                    float distance = Vector3.Distance(this.Position, Target.PositionToAimAt);
                    this.Position = Vector3.MoveTowards(this.Position, Target.PositionToAimAt, Mathf.Min(SPEED * milliseconds / 1000f, distance));
                    if (this.Go)
                    {
                        Go.transform.LookAt(Target.PositionToAimAt);
                        Go.transform.position = this.Position;
                    }
                    // distance is measured before this tick's move, so arrival registers on the
                    // next tick, when the pre-move distance is at most 0.1.
                    if (distance <= DISTANCE_OF_TRIGGERING)
                    {
                        if (Phase == 1)
                        {
                            float damageDone = Target.OnHitByAttack(Originator, DamageType, SecondaryDamageType.NONE, AttackDamage, DamageMultiplier * Battle.DamageSpread());
                            TotalDamageDealt += damageDone;
                        }
                        else
                        {
                            // Every hero is healed by the whole total times HealingMultiplier; for
                            // example, 300 damage with a multiplier of 0.5 asks 150 for each hero.
                            float healingDone = Target.Heal(TotalDamageDealt * HealingMultiplier);
                            if (healingDone > 0)
                            {
                                battle.AddStatusEffect(Target, new DummyStatusEffect(1000),StatusEffectType.NONE,VisualStatusEffectType.REGENERATION);
                            }
                        }
                        ++Index;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Indices outside the list, such as -1 and Count at the ends, resolve to the spirit's
    /// position, which then serves as both start and end of the route.
    /// </summary>
    private float GetDistanceBetweenEnemies(int index0, int index1)
    {
        Vector3 position0 = index0 < 0 || index0 >= Enemies.Count ? this.Position : Enemies[index0].PositionToAimAt;
        Vector3 position1 = index1 < 0 || index1 >= Enemies.Count ? this.Position : Enemies[index1].PositionToAimAt;
        return Vector3.Distance(position0, position1);
    }

}
