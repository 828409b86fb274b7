/*
 * Holds split-test settings parsed from server JSON. ABTest.LoadFromJSON replaces all experiments
 * and the test id, building one ABExperiment for each key under "experiments". Each experiment
 * keeps the string values from its "data" object. Callers fetch an experiment by name and read
 * typed values, which fall back to a default when the key is absent or cannot be parsed.
 */
using System.Collections.Generic;
using SimpleJSON;

using Random = System.Random;

public class ABExperiment {
    private Dictionary<string, string> VariationData = new Dictionary<string, string>();

    public bool HasKey(string name) {
        return VariationData.ContainsKey(name);
    }

    public string GetString(string name, string defaultValue = null) {
        string ret;
        if(VariationData.TryGetValue(name, out ret)) {
            return ret;
        }

        return defaultValue;
    }

    public int GetInt(string name, int defaultValue = 0) {
        string retString;
        int ret;
        if (VariationData.TryGetValue(name, out retString)) {
            // Values are kept as strings and parsed on each read, so "12" gives 12 and "abc" gives
            // defaultValue.
            if(int.TryParse(retString, out ret)) {
                return ret;
            }
        }

        return defaultValue;
    }

    public bool GetBool(string name, bool defaultValue = false) {
        string retString;
        if(VariationData.TryGetValue(name, out retString)) {
            // Only exact lowercase "true" or "false" match; "True" or "1" returns defaultValue.
            if(retString == "true") {
                return true;
            } else if(retString == "false") {
                return false;
            }
        }

        return defaultValue;
    }

    public void LoadFromJSON(JSONClass json) {
        // Cleared first so that a reload drops keys the new JSON no longer has.
        VariationData.Clear();

        if(json["data"] != null) {
            var dataJson = json["data"].AsObject;
            foreach(string key in dataJson.GetKeys()) {
                VariationData[key] = dataJson[key].Value;
            }
        }
    }

    /// <summary>
    /// Lets callers write if (experiment) to test the result of GetExperiment, which is null for
    /// unknown names.
    /// </summary>
    public static implicit operator bool(ABExperiment x) {
        return !ReferenceEquals(x, null);
    }
}

public class ABTest {
    private int ID = 0;
    private Dictionary<string, ABExperiment> Experiments = new Dictionary<string, ABExperiment>();

    public static ABTest Instance {
        // The shared instance lives on GameLogic rather than in a static field here.
        get { return GameLogic.Instance.ABTest; }
    }

    public int GetID() {
        return ID;
    }

    public ABExperiment GetExperiment(string name) {
        ABExperiment ret;
        if(Experiments.TryGetValue(name, out ret)) {
            return ret;
        }

        return null;
    }

    public void LoadFromJSON(JSONClass json) {
        Experiments.Clear();
        // ID resets to 0 so that JSON without an "id" does not keep an earlier value.
        ID = 0;

        if (json["experiments"] != null) {
            var jsonExperiment = json["experiments"].AsObject;
            foreach(string key in jsonExperiment.GetKeys()) {
                var experiment = new ABExperiment();
                experiment.LoadFromJSON(jsonExperiment[key].AsObject);

                Experiments.Add(key, experiment);
            }
        }

        if (json["id"] != null) {
            ID = json["id"].AsInt;
        }
    }
}
