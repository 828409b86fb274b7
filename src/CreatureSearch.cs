using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Search mechanism for every creature in the game.
/// </summary>
public static class CreatureSearch {

	public static IsAliveFilter AliveFilter = new IsAliveFilter();

	public static ICreatureFilter[] AliveFilters = new ICreatureFilter[] { AliveFilter };
	
	public static ICreatureFilter[] HeroEnemyFilters = new ICreatureFilter[] { AliveFilter, new EnemyFilter(Faction.HEROES) };
	public static ICreatureFilter[] EnemyEnemyFilters = new ICreatureFilter[] { AliveFilter, new EnemyFilter(Faction.ENEMIES) };
	public static ICreatureFilter[] AlliesEnemyFilters = new ICreatureFilter[] { AliveFilter, new EnemyFilter(Faction.ALLIES) };
	
	public static ICreatureFilter[] HeroFriendFilters = new ICreatureFilter[] { AliveFilter, new FriendFilter(Faction.HEROES) };
	public static ICreatureFilter[] EnemyFriendFilters = new ICreatureFilter[] { AliveFilter, new FriendFilter(Faction.ENEMIES) };
	public static ICreatureFilter[] AlliesFriendFilters = new ICreatureFilter[] { AliveFilter, new FriendFilter(Faction.ALLIES) };

	/// <summary>
	/// Gets the closest enemy to the given position
	/// </summary>
	public static Creature GetClosestEnemy(Battle battle, Vector3 position, List<Creature> resultList = null) {
		Creature closest = GetClosest(GetEnemies(battle, null, Faction.HEROES, resultList), position);
        return closest;
    }

	/// <summary>
	/// Gets the closest enemy to the given position, from the point of view of the given creature.
	/// </summary>
	public static Creature GetClosestEnemy(Battle battle, Creature originator, Vector3 position, List<Creature> resultList = null) {
		Creature closest = GetClosest(GetEnemies(battle, originator, originator.GetFaction(), resultList), position);
        return closest;
    }

	public static Creature GetRandomEnemy(Battle battle, Creature originator = null, List<Creature> resultList = null) {
		Creature randomEnemy = GetEnemies(battle, originator, originator == null ? Faction.HEROES : originator.GetFaction(), resultList).GetRandom();
        return randomEnemy;
    }

	public static Creature GetLeastWoundedEnemy(Battle battle, Creature originator, List<Creature> resultList = null) {
		Creature leastWounded = GetLeastWounded(GetEnemies(battle, originator, originator.GetFaction(), resultList));
        return leastWounded;
    }

	public static List<Creature> GetLivingHeroes(Battle battle, List<Creature> resultList = null) {
		var searchResults = resultList;
		return Search(battle.HeroesAsCreatures, AliveFilters, null, searchResults);
	}

	/// <summary>
	/// Gets a list of all living enemies from the point of view of the heroes.
	/// </summary>
	public static List<Creature> GetEnemies(Battle battle, List<Creature> resultList = null) {
		return GetEnemies(battle, null, Faction.HEROES, resultList);
    }

	/// <summary>
	/// Gets a list of all living enemies from the point of view of the given creature.
	/// </summary>
	public static List<Creature> GetEnemies(Battle battle, Creature me, Faction faction, List<Creature> resultList = null) {
		// If the amount of copies becomes a problem consider 'returning' a read only list:
		// Then copy the list and rely on the current programmer discipline
        ICreatureFilter[] filters;
        switch (faction){
        case Faction.HEROES:
		    filters = HeroEnemyFilters;
            break;
        case Faction.ENEMIES:
		    filters = EnemyEnemyFilters;
            break;
        case Faction.ALLIES:
		    filters = AlliesEnemyFilters;
            break;
		default:
			if (me == null) {
				filters = new ICreatureFilter[] { AliveFilter, new EnemyFilter(faction) };
			} else {
				filters = new ICreatureFilter[] { AliveFilter, new EnemyFilter(faction), new ExcludeFilter(me) };
			}
			break;
        }

		var searchResults = resultList;
		return Search(battle.AllCreatures, filters, null, searchResults);
	}

	/// <summary>
	/// Gets the closest friend to the given position.
	/// </summary>
	public static Creature GetClosestFriend(Battle battle, Vector3 position, List<Creature> resultList = null) {
		Creature closest = GetClosest(GetFriends(battle, Faction.HEROES, resultList), position);
        return closest;
    }

	/// <summary>
	/// Gets a friendly creature closest to the given position from the actor's point of view.
	/// </summary>
	public static Creature GetClosestFriend(Battle battle, Creature originator, Vector3 position, List<Creature> resultList = null) {
		Creature closest = GetClosest(GetFriends(battle, originator == null ? Faction.HEROES : originator.GetFaction(), resultList), position);
        return closest;
    }

	/// <summary>
	/// Gets a list of all living friends from the point of view of the given faction.
	/// </summary>
	public static List<Creature> GetFriends(Battle battle, Faction faction, List<Creature> resultList = null) {
        ICreatureFilter[] filters;
        switch (faction) {
		case Faction.HEROES:
		    filters = HeroFriendFilters;
		    break;
		case Faction.ENEMIES:
		    filters = EnemyFriendFilters;
		    break;
		case Faction.ALLIES:
		    filters = AlliesFriendFilters;
		    break;
		default:
			filters = new ICreatureFilter[] { AliveFilter, new FriendFilter(faction) };
			break;
		}
		
		var searchResults = resultList;
		return Search(battle.AllCreatures, filters, null, searchResults);
	}
	
	/// <summary>
	/// Gets a list of all living enemies of the given faction within the given sphere.
	/// </summary>
	public static List<Creature> GetEnemiesInSphere(Battle battle, Faction myFaction, Vector3 position, float radius, List<Creature> resultList = null) {
        ICreatureFilter[] filters = new ICreatureFilter[] { AliveFilter, new EnemyFilter(myFaction), new InSphereFilter(position, radius) };

		var searchResults = resultList;
        List<Creature> result = Search(battle.AllCreatures, filters, null, searchResults);
        return result;
	}
	
	//==========================================================================
	
	/// <summary>
	/// Gets the creature closest to the given position.
	/// </summary>
	public static Creature GetClosest(this List<Creature> creatures, Vector3 center) {
		Creature closest = null;
		float closestDistance = 0;

		for (int i = 0; i < creatures.Count; i++) {
			Creature creature = creatures[i];
			
			float distance = Mathf.Min(Vector3.Distance(creature.Position, center),
			              Vector3.Distance(creature.PositionToAimAt, center)); 
			
			if (closest == null || distance < closestDistance) {
				closest = creature;
				closestDistance = distance;
			}
		}

		return closest;
	}
	
	/// <summary>
	/// Gets the creature with the highest hitpoint fraction.
	/// </summary>
	public static Creature GetLeastWounded(this List<Creature> creatures) {
		Creature leastWounded = null;
		float lowestHpFraction = 0;

		int count = creatures.Count;
		for (int i = 0; i < count; i++) {
			Creature creature = creatures[i];

			float hpFraction = creature.GetHitpointFraction();

			if (leastWounded == null || hpFraction > lowestHpFraction) {
				leastWounded = creature;
				lowestHpFraction = hpFraction;
			}
		}

		return leastWounded;
	}
	
	/// <summary>
	/// Gets the creature with the highest score according to the given function.
	/// </summary>
	public static Creature GetBest(this List<Creature> creatures, CreatureScoreFunction scoreFunction, float minScore = 0) {
		Creature best = null;
		float bestScore = 0;

		int count = creatures.Count;
		for (int i = 0; i < count; i++) {
			Creature creature = creatures[i];

			float score = scoreFunction.Invoke(creature);

			if (best == null || score > bestScore && score > minScore) {
				best = creature;
				bestScore = score;
			}
		}

		return best;
	}
	
	/// <summary>
	/// Gets the creature with the lowest hitpoint fraction.
	/// </summary>
	public static Creature GetMostWounded(this List<Creature> creatures) {
		Creature mostWounded = null;
		float mostWoundedFraction = 0;

		int count = creatures.Count;
		for (int i = 0; i < count; i++) {
			Creature creature = creatures[i];

			float fractionWound = creature.GetHitpointFraction();

			if (mostWounded == null || fractionWound < mostWoundedFraction) {
				mostWounded = creature;
				mostWoundedFraction = fractionWound;
			}
		}

		return mostWounded;
	}

	/// <summary>
	/// Gets a random creature from the list.
	/// 
	/// This may return null if the list of creatures is empty.
	/// </summary>
	public static Creature GetRandom(this List<Creature> creatures) {
		if (creatures.Count == 0) {
			return null;
		}
		return creatures[Random.Range(0, creatures.Count)];
	}
	
	/// <summary>
	/// Searches the list of creatures for creatures that match the given list
	/// of filters and sorts them in a copy of the list,
	/// which is returned in sorted order.
	/// 
	/// The original list is left unchanged.
	/// </summary>
	public static List<Creature> Search(List<Creature> creatures, ICreatureFilter[] filters = null, ICreatureSort sort = null, List<Creature> resultList = null) {

        List<Creature> result = resultList != null ? resultList : new List<Creature>();
        
        int count = creatures.Count;
        int filterCount = filters != null ? filters.Length : 0;

        if (filterCount > 0){
            for (int i = 0; i < count; i++) {
                for (int j = 0; j < filterCount; j++){
					if (!filters[j].Matches(creatures[i])) {
						break;
					}
					if (j == filterCount - 1) {
						result.Add(creatures[i]);
					}
				}
			}
        } else {
			// We copy in this case too as calling this is taken as a sign
			// that you want a temporary that you don't have to worry about.
            result.AddRange(creatures);
        }
        
        if (sort != null) {
            result.Sort(sort);
        }
        
        return result;
    }
}
