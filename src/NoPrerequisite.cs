/*
 * Always reports met and round-trips through JSON with only its class tag and optional description
 * key. Both descriptions resolve the description key's text and fall back to the
 * "prerequisiteNone" text.
 */
using SimpleJSON;
using UnityEngine;


/*Prerequisite to say you don't have one. I.E. goal can be done at any time, no special prerequisite needed.
*/
public class NoPrerequisite : Prerequisite
{
    public NoPrerequisite()
    {

    }

    public static NoPrerequisite FromJSON(JSONClass json)
    {
        NoPrerequisite result = new NoPrerequisite();
        result.FromJSONCore(json);
        return result;
    }

    public override JSONClass ToJSON()
    {
        JSONClass json = ToJSONCore();
        json["class"] = "NoPrerequisite";
        return json;
    }

    /// <summary>
    /// Ignores the context, so placing it inside AllPrerequisites never blocks the group.
    /// </summary>
    public override bool isMet(PrerequisiteContext context = null)
    {
        return true;
    }

    public override string getShortDescription()
    {
        return getLongDescription();
    }

    public override string getLongDescription()
    {
        string descriptionOutput;
        if (descriptionKey != null)
        {
            descriptionOutput = TextManager.GetText(descriptionKey);
        }
        else
        {
            descriptionOutput = TextManager.GetText("prerequisiteNone");
        }
        return descriptionOutput;
    }
}
