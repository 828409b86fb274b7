/*
 * A sparse map from Stat to float in which missing stats read as 0. Set and Replace change the
 * object in place and return it for chaining. JSON keys are enum names. Hash data lists each entry
 * as "name:value,".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public struct StatComparer : IEqualityComparer<Stat> {
	public bool Equals(Stat x, Stat y) {
		return x == y;
	}
	public int GetHashCode(Stat obj) {
		return (int)obj;
	}
}

public class Stats : ISignable {
	Dictionary<Stat, float> stats;

	public Stats() {
		stats = new Dictionary<Stat, float>(new StatComparer());
	}

	public Stats(Stats statsToCopy) {
		// Keeps the source's comparer. Later changes to either object don't affect the other.
		stats = new Dictionary<Stat, float>(statsToCopy.stats, statsToCopy.stats.Comparer);
	}

	public Stats Set(Stat stat, float value) {
		stats[stat] = value;
		return this;
	}

	public static Stats FromJSON(SimpleJSON.JSONNode json) {
		Stats stats = new Stats();
		foreach (string statName in json.AsObject.GetKeys()) {
			// Enum.Parse throws for a key that is not a Stat name.
			stats.Set((Stat)Enum.Parse(typeof(Stat), statName), json[statName].AsFloat);
		}
		return stats;
	}

	public SimpleJSON.JSONNode ToJSON() {
		SimpleJSON.JSONNode json = new SimpleJSON.JSONClass();
		foreach (KeyValuePair<Stat, float> kvp in stats) {
			json[kvp.Key.ToString()].AsFloat = kvp.Value;
		}
		return json;
	}

	public float Get(Stat stat) {
		float value;
		if (stats.TryGetValue(stat, out value)) {
			return value;
		}
		return 0f;
	}

	public bool Has(Stat stat) {
		return stats.ContainsKey(stat);
	}

	public static Stats LinearExtrapolate(Stats statsAtLevel1, Stats statsPerLevel, int level) {
		Stats newStats = new Stats();
		// Only stats present in the level-1 set appear. Example: HITPOINTS 366.6 with growth 61.1
		// at level 3 gives 488.8.
		foreach (KeyValuePair<Stat, float> kvp in statsAtLevel1.stats) {
			newStats.Set(kvp.Key, kvp.Value + statsPerLevel.Get(kvp.Key) * (level - 1));
		}
		return newStats;
	}

	public Stats Replace(Stats stats) {
		foreach (KeyValuePair<Stat, float> kvp in stats.stats) {
			this.Set(kvp.Key, kvp.Value);
		}
		return this;
	}

	public IEnumerator<KeyValuePair<Stat, float>> GetEnumerator() {
		return stats.GetEnumerator();
	}

	// ISignable
	public string CalculateHash() {
		return null;
	}

	public StringBuilder GetDataToHash(StringBuilder sb = null) {
		sb = sb ?? new StringBuilder();
		foreach (KeyValuePair<Stat, float> kvp in stats) {
			// Entries follow the dictionary's enumeration order.
			sb.AppendFormat("{0}:{1},", kvp.Key, kvp.Value);
		}
		return sb;
	}
}
