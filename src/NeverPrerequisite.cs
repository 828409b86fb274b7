/*
 * A prerequisite that is never met, whatever the context. Its descriptions show the text for its
 * description key or, when no key is set, the "prerequisiteNever" text.
 */
using SimpleJSON;
using UnityEngine;

public class NeverPrerequisite : Prerequisite
{
    public NeverPrerequisite()
    {

    }

    public static NeverPrerequisite FromJSON(JSONClass json)
    {
        NeverPrerequisite result = new NeverPrerequisite();
        result.FromJSONCore(json);
        return result;
    }

    public override JSONClass ToJSON()
    {
        JSONClass json = ToJSONCore();
        json["class"] = "NeverPrerequisite";
        return json;
    }

    public override bool isMet(PrerequisiteContext context = null)
    {
        return false;
    }

    /// <summary>
    /// The short and long descriptions are identical.
    /// </summary>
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
            descriptionOutput = TextManager.GetText("prerequisiteNever");
        }
        return descriptionOutput;
    }
}
