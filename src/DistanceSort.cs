/*
 * Orders creatures nearest first by the straight-line distance of their Position to a fixed
 * origin, and fits the sort argument of CreatureSearch.Search.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sorts by distance from the agent
/// </summary>
public class DistanceSort : IComparer<Creature>, ICreatureSort {
    
    private Vector3 Origin;
    
    public DistanceSort(Vector3 origin) {
        this.Origin = origin;
    }
    
    public int Compare(Creature a, Creature b) {
    	return Vector3.Distance(a.Position, Origin).CompareTo(Vector3.Distance(b.Position, Origin));
    }
}
