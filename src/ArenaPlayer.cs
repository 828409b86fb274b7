using UnityEngine;
using SimpleJSON;

/// <summary>
/// ArenaPlayer is a simple container for the data returned from the server.
/// </summary>
public class ArenaPlayer
{
    public ArenaPlayer(string guuid, string userName, int points, int additionalDifficulty, bool rewardsCollected, 
		float multiplier, bool multiplierMaxed)
    {
        this.Guuid = guuid;
        this.UserName = userName;
        this.Points = points;
        this.AdditionalDifficulty = additionalDifficulty;
        this.RewardsCollected = rewardsCollected;
		this.Multiplier = multiplier;
		this.MultiplierMaxed = multiplierMaxed;
    }

    public string Guuid { get; private set; }	// Cannot be changed after construction
    public string UserName { get; private set; }	// Cannot be changed after construction
    public int Points { get; private set; }		// Cannot be changed after construction
    public int AdditionalDifficulty { get; private set; } // Cannot be changed after construction
    public bool RewardsCollected { get; private set; }
	public float Multiplier { get; private set; } // Cannot be changed after construction
	public bool MultiplierMaxed { get; private set; } // Cannot be changed after construction

	public static ArenaPlayer FromJSON(JSONClass json)
    {
        string guuid = json["guuid"].Value;
        string userName = json["username"].Value;
        int points = json["points"].AsInt;
        int additionalDifficulty = json["additional_difficulty"].AsInt;
        bool rewardsCollected = (json["rewards_collected"].AsInt > 0);
		float multiplier = json["multiplier"].AsFloat;
		bool multiplierMaxed = false;
		if (json["maxedMult"] != null)
		{
			multiplierMaxed = true;
		}

		return new ArenaPlayer(guuid, userName, points, additionalDifficulty, rewardsCollected, multiplier, multiplierMaxed);
    }


	public void SetRewardsCollected(){
		RewardsCollected = true;
	}
}
