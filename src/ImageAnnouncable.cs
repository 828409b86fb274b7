/*
 * Image variant of Announcable whose methods hide the base ones with new, so calls made through an
 * Announcable reference reach the base versions instead.
 */
using SimpleJSON;
using UnityEngine;

public class ImageAnnouncable : Announcable
{
    public ImageAnnouncable()
    {
    }

    public new static ImageAnnouncable FromJSON(JSONNode json)
    {
        ImageAnnouncable result = new ImageAnnouncable();

        return result;
    }

    public new JSONNode ToJSON()
    {
        JSONNode result = new JSONClass();

        return result;
    }

    public new void GetRequiredAssetBundles(RequiredAssetBundles result)
    {
    }
}
