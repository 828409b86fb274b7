/*
 * An announcement item that takes part in asset bundle requirements and JSON serialization; its
 * JSON form is an empty object and it requests no bundles.
 */
using SimpleJSON;
using UnityEngine;

public class Announcable : IRequiresAssetBundles, ISerializable
{
    public Announcable()
    {
    }

    public static Announcable FromJSON(JSONNode json)
    {
        Announcable result = new Announcable();

        return result;
    }

    public JSONNode ToJSON()
    {
        JSONNode result = new JSONClass();

        return result;
    }

    public void GetRequiredAssetBundles(RequiredAssetBundles result)
    {
    }
}
