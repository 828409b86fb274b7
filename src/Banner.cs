/*
 * Base banner identified by a text name key and an integer id, with a virtual click hook that
 * subclasses override.
 */
using UnityEngine;
using System;

public class Banner
{
    protected string NameKey;
    protected int ID;

    public Banner(string nameKey, int id = 0)
    {
        // Zero, including the default argument, throws, so every caller must supply a non-zero id.
        if (id == 0)
        {
            throw new ArgumentOutOfRangeException("id", "id must not be 0");
        }

        NameKey = nameKey;
        ID = id;
    }

    public string GetName()
    {
        return TextManager.GetText(NameKey, string.Empty);
    }

    public string GetNameKey()
    {
        return NameKey;
    }

    public int GetID()
    {
        return ID;
    }

    public virtual void BannerClick()
    {
    }
}
