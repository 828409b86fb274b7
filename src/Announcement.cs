/*
 * An announcement with a text key for its title and a list of Announcable items. The title is
 * looked up through TextManager, it always reports itself as displayable, and its date is
 * DateTime's default value.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Announcement : IRequiresAssetBundles, ISerializable
{
    private string NameKey;
    private List<Announcable> Announcables;

    public Announcement(string nameKey, List<Announcable> announcables)
    {
        // The list is stored by reference, so later changes made by the caller show up here.
        Announcables = announcables;
        NameKey = nameKey;
    }

    public static Announcement FromJSON(JSONNode json)
    {
        Announcement result = new Announcement(string.Empty, null);

        return result;
    }

    public JSONNode ToJSON()
    {
        JSONNode result = new JSONClass();

        return result;
    }

    public string GetTitle()
    {
        return TextManager.GetText(NameKey, string.Empty);
    }

    public string GetNameKey()
    {
        return NameKey;
    }

    public bool Display()
    {
        return true;
    }

    public DateTime GetDate()
    {
        return default(DateTime);
    }

    public void GetRequiredAssetBundles(RequiredAssetBundles result)
    {
    }
}
