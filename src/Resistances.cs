/*
 * Maps secondary damage types to resistance levels, and resistance levels to damage multipliers. A
 * type with no entry falls back to the default resistance. Multipliers come from a static table,
 * and any resistance missing from it gives 1. The comparers hash enum values by their integer
 * value for dictionary keys.
 */
using System.Collections.Generic;

public struct SecondaryDamageTypeComparer : IEqualityComparer<SecondaryDamageType> {
	public bool Equals(SecondaryDamageType x, SecondaryDamageType y) {
		return x == y;
	}
	public int GetHashCode(SecondaryDamageType obj) {
		return (int)obj;
	}
}

public struct ResistanceComparer : IEqualityComparer<Resistance> {
	public bool Equals(Resistance x, Resistance y) {
		return x == y;
	}
	public int GetHashCode(Resistance obj) {
		return (int)obj;
	}
}

public class Resistances {
	/// <summary>
	/// ABSORB gives a negative multiplier, IMMUNE zero, and WEAKNESS doubles damage.
	/// </summary>
	static Dictionary<Resistance, float> ResistanceToDamageMultiplier = new Dictionary<Resistance, float>(new ResistanceComparer()) {
		{Resistance.ABSORB, -0.5f}, 
		{Resistance.IMMUNE, -0f},
		{Resistance.RESIST,  0.5f},
		{Resistance.NORMAL,  1.0f},
		{Resistance.VULNERABLE, 1.5f},
		{Resistance.WEAKNESS, 2.0f}
	};

	Resistance DefaultResistance;
	Dictionary<SecondaryDamageType, Resistance> SecondaryDamageResistance;

	public Resistances(Resistance defaultResistance = Resistance.NORMAL) {
		DefaultResistance = defaultResistance;
		SecondaryDamageResistance = new Dictionary<SecondaryDamageType, Resistance>(new SecondaryDamageTypeComparer());
		// Pins NONE to NORMAL, so damage with no secondary type keeps multiplier 1 whatever the
		// default is.
		Set(SecondaryDamageType.NONE, Resistance.NORMAL);
	}

	public Resistances(Resistances toClone) {
		DefaultResistance = toClone.DefaultResistance;
		// Copies the entries and the comparer into a new dictionary, so Set on the clone leaves
		// the source unchanged.
		SecondaryDamageResistance = new Dictionary<SecondaryDamageType, Resistance>(toClone.SecondaryDamageResistance, toClone.SecondaryDamageResistance.Comparer);
	}
	
	public Resistances SetDefault(Resistance defaultResistance) {
		DefaultResistance = defaultResistance;
		return this;
	}

	public Resistances Set(SecondaryDamageType secondaryDamageType, Resistance resistance) {
		SecondaryDamageResistance[secondaryDamageType] = resistance;
		return this;
	}

	public Resistance Get(SecondaryDamageType secondaryDamageType) {
		Resistance resistance;
		if (SecondaryDamageResistance.TryGetValue(secondaryDamageType, out resistance)) {
			return resistance;
		}
		// Example: default RESIST and no entry for the type gives RESIST, a multiplier of 0.5.
		return DefaultResistance;
	}

	public static float GetDamageMultiplier(Resistance resistance) {
		float DamageMultiplier = 0;
		if (ResistanceToDamageMultiplier.TryGetValue(resistance, out DamageMultiplier)) {
			return DamageMultiplier;
		}
		return 1;
	}

	public float GetDamageMultiplier(SecondaryDamageType secondaryDamageType) {
		Resistance resistance = Get(secondaryDamageType);
		return GetDamageMultiplier(resistance);
	}
}
