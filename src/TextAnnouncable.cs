/*
 * Text variant of Announcable whose methods hide the base ones rather than override them; its
 * ToJSON returns the base class's JSON object unchanged.
 */
using SimpleJSON;
using UnityEngine;

public class TextAnnouncable : Announcable
{
    public TextAnnouncable()
    {
    }

    public new static TextAnnouncable FromJSON(JSONNode json)
    {
        TextAnnouncable result = new TextAnnouncable();

        return result;
    }

    public new JSONNode ToJSON()
    {
        JSONNode result = base.ToJSON();

        return result;
    }

    public new void GetRequiredAssetBundles(RequiredAssetBundles result)
    {
    }
}
