/*
 * A prerequisite that holds when at least numberToMeet of its inner prerequisites hold. Its JSON
 * parsing and writing have the same shape as AllPrerequisites, plus a numberToMeet field. isMet
 * counts met children and stops once the threshold is reached, and a threshold of zero or less is
 * met at once. Without a description key, the long description chooses a heading from the
 * threshold and child count, then lists each child's ToString on its own indented line.
 */
using UnityEngine;
using SimpleJSON;

public class SomePrerequisites : Prerequisite
{
    private int numberToMeet;
    private Prerequisite[] prerequisites;
    public SomePrerequisites(Prerequisite[] r_prerequisites, int r_numberToMeet)
    {
        prerequisites = r_prerequisites;
        numberToMeet = r_numberToMeet;
    }

    public static SomePrerequisites FromJSON(JSONClass json)
    {
        // A missing field reads as 0, which makes the group always met.
        int numberToMeet = json["numberToMeet"].AsInt;
        Prerequisite[] prerequisites = null;
        if (json["prerequisites"] != null)
        {
            JSONArray jsonArray = json["prerequisites"].AsArray;
            if (jsonArray != null)
            {
                prerequisites = new Prerequisite[jsonArray.Count];
                for (int i = 0; i < jsonArray.Count; i++)
                {
                    prerequisites[i] = (Prerequisite)JSONParser.parseObject(jsonArray[i].AsObject, null);
                }
            }
        }
        SomePrerequisites result = new SomePrerequisites(prerequisites, numberToMeet);
        result.FromJSONCore(json);
        return result;
    }

    public override JSONClass ToJSON()
    {
        JSONClass json = ToJSONCore();
        json["class"] = "SomePrerequisites";
        json["numberToMeet"].AsInt = numberToMeet;
        if (prerequisites != null)
        {
            JSONArray jsonArray = new JSONArray();
            for (int i = 0; i < prerequisites.Length; i++)
            {
                if (prerequisites[i] != null)
                {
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
        int numberMet = 0;
        // Checked before the children, so a threshold of 0 is met even when the array is null.
        if (numberToMeet <= 0)
        {
            return true;
        }

        // A null array is treated as empty, so any positive threshold then fails.
        foreach (Prerequisite prerequisite in prerequisites ?? new Prerequisite[0])
        {
            if (prerequisite.isMet(context))
            {
                ++numberMet;
                // Returns as soon as enough children are met, and later children are not
                // evaluated. With a threshold of 2 and children that are met, unmet and met, the
                // third child triggers true.
                if (numberMet >= numberToMeet)
                {
                    return true;
                }
            }
        }
        // Also reached when the threshold exceeds the child count, for example 4 of 3.
        return false;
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
            if (numberToMeet <= 0)
            {
                return TextManager.GetText("prerequisiteNone");
            }
            // A threshold below the count gives the "at least N" heading. A threshold equal to or
            // above the count, or a null array, gives the "all" heading. So 2 of 3 reads "at least
            // 2" and 3 of 3 reads "all".
            if (prerequisites != null && numberToMeet < prerequisites.Length)
            {
                descriptionOutput = string.Format(TextManager.GetText("prerequisiteSomeAtLeast"), numberToMeet.ToString());
            }
            else
            {
                descriptionOutput = TextManager.GetText("prerequisiteAll");
            }

            foreach (Prerequisite prerequisite in prerequisites ?? new Prerequisite[0])
            {
                // Concatenation calls each child's ToString, which the base Prerequisite maps to
                // the long description.
                descriptionOutput += "\n  " + prerequisite;
            }
        }
        return descriptionOutput;
    }

    public Prerequisite[] getPrerequisites()
    {
        return prerequisites;
    }
}
