/*
 * Root of the loot hierarchy: Draw picks a random result, and DrawAll returns everything a table
 * can give. The two helpers draw once and then either drop or collect each resulting item.
 */
using SimpleJSON;
using System.Collections.Generic;

public abstract class LootTable
{
    public abstract List<LootItem> Draw();
    public abstract List<LootItem> DrawAll();

    public abstract JSONNode ToJSON();

    protected LootTable()
    {
    }

    /// <summary>
    /// A null draw result is treated as no loot.
    /// </summary>
    public void DrawAndDrop(DropContext dropContext)
    {
        List<LootItem> loot = this.Draw();
        if (loot != null) {
            for (int i = 0; i < loot.Count; i++)
            {
                loot[i].Drop(dropContext);
            }
        }
    }

    public List<LootItem> DrawAndCollect()
    {
        List<LootItem> loot = this.Draw();
        if (loot != null)
        {
            for (int i = 0; i < loot.Count; i++)
            {
                loot[i].Collect();
            }
        }
        // Returns the drawn list, which may be null, so callers can show what was collected.
        return loot;
    }

    protected void FromJSONCore() { }
    /// <summary>
    /// Gives subclasses a fresh JSON object, to which they add their own fields and 'class' tag.
    /// </summary>
    protected JSONNode ToJSONCore()
    {
        return new JSONClass();
    }
}
