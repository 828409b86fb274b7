/*
 * A prerequisite that is met only while GameLogic reports the stored game state. The state is
 * saved to JSON as its integer value, and both descriptions are empty.
 */
using SimpleJSON;
using UnityEngine;

public class GameStatePrerequisite : Prerequisite
{
    private GameStateEnum gameState;

    public GameStatePrerequisite(GameStateEnum r_gameState)
    {
        gameState = r_gameState;
    }

    public static GameStatePrerequisite FromJSON(JSONClass json)
    {
        // The enum is stored by its integer value, so reordering GameStateEnum members changes
        // what saved data means.
        GameStateEnum gameState = (GameStateEnum)json["gameState"].AsInt;
        GameStatePrerequisite result = new GameStatePrerequisite(gameState);
        result.FromJSONCore(json);
        return result;
    }

    public override JSONClass ToJSON()
    {
        JSONClass json = ToJSONCore();
        json["class"] = "GameStatePrerequisite";
        json["gameState"].AsInt = (int)gameState;
        return json;
    }

    /// <summary>
    /// The context argument is ignored.
    /// </summary>
    public override bool isMet(PrerequisiteContext context = null)
    {
        return GameLogic.Instance.GameState == gameState;
    }

    public override string ToString()
    {
        return getLongDescription();
    }

    public override string getShortDescription()
    {
        return string.Empty;
    }

    public override string getLongDescription()
    {
        return string.Empty;
    }
}
