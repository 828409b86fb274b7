using SimpleJSON;

/* Check to see if you can do the thing.
* Is Met does the actual check
* getLongDescription and getShortDescription describe the prerequisite
*/
public abstract class Prerequisite
{
    public string descriptionKey;

    public abstract bool isMet(PrerequisiteContext context = null);

    public abstract string getLongDescription();

    public abstract string getShortDescription();

    public override string ToString()
    {
        return getLongDescription();
    }

    public Prerequisite setDescriptionKey(string r_string)
    {
        descriptionKey = r_string;
        return this;
    }

    protected JSONClass ToJSONCore()
    {
        JSONClass json = new JSONClass();
        if (descriptionKey != null)
        {
            json["descriptionKey"] = descriptionKey;
        }
        return json;
    }

    protected void FromJSONCore(JSONClass json)
    {
        if(json["descriptionKey"] != null)
        {
            descriptionKey = json["descriptionKey"].Value;
        }
    }

    public abstract JSONClass ToJSON();
}
