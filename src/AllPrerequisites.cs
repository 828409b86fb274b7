/*
 * Combines several prerequisites into one that holds only when every inner prerequisite holds, and
 * converts it to and from JSON. FromJSON rebuilds each element of the "prerequisites" array
 * through JSONParser.parseObject, then lets the base class read the optional description key.
 * ToJSON mirrors this and writes a "class" tag naming this type. The long description either shows
 * the description key's text, coloured red while the group is unmet, or joins every child's short
 * description, colouring each unmet child red.
 */
using UnityEngine;
using SimpleJSON;

//Returns true if all given prerequisites are met
public class AllPrerequisites : Prerequisite
{
    /// <summary>
    /// Inner checks. This may be null, which isMet treats as an empty group.
    /// </summary>
    private Prerequisite[] prerequisites;
    public AllPrerequisites(params Prerequisite[] r_prerequisites)
    {
        prerequisites = r_prerequisites;
    }

    public static AllPrerequisites FromJSON(JSONClass json)
    {
        // Stays null when the key is absent or not an array, which gives a group that isMet treats
        // as met.
        Prerequisite[] prerequisites = null;
        if(json["prerequisites"] != null)
        {
            JSONArray jsonArray = json["prerequisites"].AsArray;
            if(jsonArray != null)
            {
                prerequisites = new Prerequisite[jsonArray.Count];
                for (int i = 0; i < jsonArray.Count; i++)
                {
                    // Each element is parsed as an object. JSONParser.parseObject picks the
                    // concrete type, and the result is cast to Prerequisite.
                    prerequisites[i] = (Prerequisite)JSONParser.parseObject(jsonArray[i].AsObject, null);
                }
            }
        }
        AllPrerequisites result = new AllPrerequisites(prerequisites);
        // The description key is read after construction because FromJSONCore sets the base field
        // on an existing instance.
        result.FromJSONCore(json);
        return result;
    }

    public override JSONClass ToJSON()
    {
        JSONClass json = ToJSONCore();
        json["class"] = "AllPrerequisites";
        if(prerequisites != null)
        {
            JSONArray jsonArray = new JSONArray();
            for (int i = 0; i < prerequisites.Length; i++)
            {
                if(prerequisites[i] != null)
                {
                    // Indexes match the source array, so a null child keeps its slot in the
                    // output.
                    jsonArray[i] = prerequisites[i].ToJSON();
                }
                else
                {
                    jsonArray[i] = null;
                }
            }
            json["prerequisites"] = jsonArray;
        }
        else
        {
            json["prerequisites"] = null;
        }
        return json;
    }

    public override bool isMet(PrerequisiteContext context = null)
    {
        if (prerequisites == null)
        {
            return true;
        }
        // Stops at the first unmet child. An empty array yields true.
        foreach(Prerequisite prerequisite in prerequisites)
        {
            if (!prerequisite.isMet(context))
            {
                return false;
            }
        }
        return true;
    }

    public override string getLongDescription()
    {
        string descriptionOutput = string.Empty;

        if (descriptionKey != null)
        {
            // isMet is called here with no context, so any child that reads the context sees null.
            if (isMet())
            {
                descriptionOutput = TextManager.GetText(descriptionKey);
            }
            else
            {
                descriptionOutput = "<color=red>" + TextManager.GetText(descriptionKey) + "</color>";
            }
        }
        else if (prerequisites != null)
        {
            // Short descriptions are joined with no separator, so any spacing must come from the
            // texts themselves.
            foreach (Prerequisite prerequisite in prerequisites)
            {
                if (prerequisite.isMet())
                {
                    descriptionOutput += prerequisite.getShortDescription();
                }
                else
                {
                    descriptionOutput += "<color=red>" + prerequisite.getShortDescription() + "</color>"; 
                }
            }
        }

        return descriptionOutput;
    }

    public override string getShortDescription()
    {
        return getLongDescription();
    }

    public Prerequisite[] getPrerequisites()
    {
        return prerequisites;
    }
}
