/*
 * Builds and runs a hero-side battle creature from a Hero. FromHero gathers the hero's stats, its
 * weapon, five active abilities (auto-attack, the hero's three abilities, defend) and the weapon's
 * passive, then picks a simulated or animated representation and attaches a BattleHeroAI. Creature
 * and representation need each other, so the representation is made first and linked back to the
 * creature only after construction. Revive resets death state and refills hitpoints, TakeDamage is
 * skipped while god mode is on, and most other overrides just defer to Creature.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class BattleHero : Creature
{
    public Sprite Icon;

    public BattleHero(string name, string icon, Stats baseStats, float initialHitpoints, BattleEquipment[] equipment,
                      BattleAbility[] abilities, PassiveBattleAbility[] passiveAbilities,
                      AbilityResource generatedResource,
                      RepresentationInterface representation)
            : base(baseStats, new Resistances(Resistance.NORMAL), equipment, abilities.ToList(), passiveAbilities,
                   representation, name)
    {
        // Hitpoints come from the caller's value, which FromHero reads from the hero's HITPOINTS
        // stat, not from the maximum.
        Hitpoints = initialHitpoints;
        GeneratedResource = generatedResource;
        Name = name;

        // The icon argument is a resource path, and the sprite is loaded through ResourceManager.
        Icon = ResourceManager.Instance.LoadResource<Sprite>(icon);
    }

    public static BattleHero FromHero(Hero hero, Vector3 position, bool isSimulation)
    {
        // A missing hero, or one whose unlock status is EMPTY, yields null instead of a creature,
        // so callers must handle a null result.
        if ( hero == null || hero.GetUnlockStatus() == UnlockStatus.EMPTY )
        {
            return null;
        }
        // Auto-attack and defend are built through ActiveAbility.ForMonster and fill the first and
        // last of the five ability slots, around the hero's three own abilities.
        var autoAttack = BattleAbility.FromActiveAbility(ActiveAbility.ForMonster("AutoAttack", 1));
        var defend = BattleAbility.FromActiveAbility(ActiveAbility.ForMonster("Defend", 1));

        var representation = GetRepresentation(hero.GetPrefabName(), position, isSimulation);

        // With no weapon, the passive slot gets FromPassiveAbility(null) and the generated
        // resource falls back to AbilityResource.NONE.
        var battleHero = new BattleHero(
                                        hero.GetName(),
                                        hero.GetIconName(),
                                        hero.GetStatsOnHeroOnly(),
                                        hero.GetStat(Stat.HITPOINTS),
                                        new BattleEquipment[] { BattleWeapon.FromWeapon(hero.GetWeapon()) },
                                        new BattleAbility[]
                                        {
                                                autoAttack,
                                                BattleAbility.FromActiveAbility(hero.GetAbility(0)),
                                                BattleAbility.FromActiveAbility(hero.GetAbility(1)),
                                                BattleAbility.FromActiveAbility(hero.GetAbility(2)),
                                                defend
                                        },
                                        new PassiveBattleAbility[]
                                        {
                                                PassiveBattleAbility.FromPassiveAbility(hero.GetWeapon() != null? hero.GetWeapon().GetPassiveAbility() : null )
                                        },
                                        hero.GetWeapon() != null ? hero.GetWeapon().GetGeneratedResource() : AbilityResource.NONE,
                                        representation);
        var ai = new BattleHeroAI();
        battleHero.SetAI(ai);

        // These links come after the constructor because the representation had to exist before
        // the creature could be built.
        representation.SetCreature(battleHero);
        representation.SetWeapon(battleHero.GetWeapon());

        return battleHero;
    }
    
    private static RepresentationInterface GetRepresentation(string prefabName, Vector3 position,
                                                           bool isSimulation)
    {
        // A simulation gets a SimulatedRepresentation at the position with no prefab, and a live
        // battle gets an animated one from the hero's prefab.
        if ( isSimulation )
        {
            return new SimulatedRepresentation(position);
        }
        else
        {
            return new AnimatedHeroRepresentation(prefabName, position);
        }
    }

    public override void Think(Battle battle)
    {
        base.Think(battle);
    }

    public void TrySetAutoAttackTarget(Creature creature)
    {
        // A target at or beyond attack range is refused: an AimFail marker appears on it for half
        // a second and the current auto-attack target is left as it was. A null creature skips the
        // range check and passes straight to the base setter.
        if ( creature != null && Vector3.Distance(Position, creature.Position) >= GetAttackRange() )
        {
            var marker = ResourceManager.Instance.SpawnResource("Prefabs/Battle/UI/AimFail");
            // Unity's object truthiness lets a failed spawn skip the placement and timed destroy.
            if ( marker )
            {
                marker.transform.position = creature.Position;
                Object.Destroy(marker, 0.5f);
            }
            return;
        }
        base.SetAutoAttackTarget(creature);
    }

    public override void Tick(Battle battle, int milliseconds)
    {
        base.Tick(battle, milliseconds);
    }

    public override float TakeDamage(float damage)
    {
        // Under god mode no damage is taken and 0 is reported, so hitpoints stay unchanged.
        if ( GameLogic.Instance.GodMode )
        {
            return 0;
        }
        return base.TakeDamage(damage);
    }

    public override void Die()
    {
        base.Die();
    }

    public override void Remove()
    {
        base.Remove();
    }

    public bool Revive()
    {
        // The return value tells whether the hero was dead before the call; the reset runs either
        // way, even on a living hero.
        var result = IsDead;

        IsDead = false;
        ShouldRemove = false;
        LastHitpoints = -1;
        Hitpoints = GetMaxHitpoints();
        // Each non-null ability slot gets OnRevive, so a slot filled with null is skipped.
        foreach ( var ability in Abilities )
        {
            if ( ability != null )
            {
                ability.OnRevive(this);
            }
        }
        SetAutoAttackTarget(null);
        NextHitpointUpdateTime = 0;
        Representation.Revive();
        // Turns the model toward a point ten units to its left, its current position plus
        // Vector3.left * 10.
        Representation.TurnTo(Representation.GetPosition() + Vector3.left * 10);
        // Refreshes the health display with the fraction after the full heal above.
        Representation.SetHealth(GetHitpointFraction());

        return result;
    }

    public bool IsUsingAbility
    {
        // Always false, whatever ability is in progress.
        get { return false; }
    }

    public override Faction GetFaction()
    {
        return Faction.HEROES;
    }

    public override bool IsHero()
    {
        return true;
    }
}
