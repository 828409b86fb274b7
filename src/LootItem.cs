/*
 * Base class for a single concrete reward. It is also a LootTable whose Draw and DrawAll yield
 * just itself, so an item can sit anywhere in a table tree. Subclasses supply dropping,
 * collecting, and display text and images.
 */
using SimpleJSON;
using UnityEngine;
using System.Collections.Generic;

public abstract class LootItem : LootTable
{
    public abstract void Drop(DropContext context);
    public abstract void Collect();
    public abstract string GetString();
    public abstract string GetName();
    public abstract string GetIconName();
    public abstract Sprite GetLootImage();

    protected LootItem()
    {
    }

    /// <summary>
    /// Subclasses with a random amount override this; by default an item always draws itself.
    /// </summary>
    public override List<LootItem> Draw()
    {
        return this.DrawAll();
    }

    public override List<LootItem> DrawAll()
    {
        return new List<LootItem> { this };
    }

    protected JSONNode ToJSONCore()
    {
        return base.ToJSONCore();
    }

    /// <summary>
    /// WeaponLootItem overrides this with a weapon-specific reward prefab; LootUtility.Populate
    /// spawns whatever path is returned.
    /// </summary>
    public virtual string GetPrefabName()
    {
        return "Prefabs/Battle/UI/LootRewardItem";
    }

    public virtual ActiveAbilityTemplate GetAbilityTemplate()
    {
        return null;
    }
}
