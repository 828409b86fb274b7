/*
 * Helpers that work on lists of drawn LootItems. Populate fills a UI holder with one spawned
 * reward prefab per item, and ClearHolder empties it. Compress merges resource and party-XP items
 * into one entry per kind. GetRequiredAssetBundles gathers the items' icon names for loading.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class LootUtility
{
    public LootUtility()
    {
    }

    public static List<GameObject> Populate(GameObject holder, List<LootItem> loot, bool clearFirst = true)
    {
        if (holder == null)
        {
            return null;
        }

        List<GameObject> populatedGameObjects = new List<GameObject>();
        Transform holderTransform = holder.transform;

        if (clearFirst)
        {
            // Clearing runs before the null-loot check, so passing null loot still empties the
            // holder and then returns null.
            LootUtility.ClearHolder(holderTransform);
        }

        if (loot == null)
        {
            return null;
        }

        foreach (LootItem lootItem in loot)
        {
            
			// Each item picks its own prefab; for example, weapons use a different reward layout.
			GameObject lootObject = ResourceManager.Instance.SpawnResource(lootItem.GetPrefabName());
            lootObject.transform.SetParent(holder.transform);
            // Scale and position are reset after parenting, so the spawned object sits at the
            // holder's origin at the shared UI scale.
            lootObject.transform.localScale = GameLogic.AutoLocalScale;
            lootObject.transform.localPosition = Vector3.zero;
            LootObjectScript lootObjectScript = (LootObjectScript)lootObject.GetComponent<LootObjectScript>();
            // Prefabs without a LootObjectScript are still added to the result, just left
            // uninitialised.
            if (lootObjectScript)
            {
                lootObjectScript.InitObject(lootItem);
            }

            populatedGameObjects.Add(lootObject);
        }

        return populatedGameObjects;
    }

    public static void ClearHolder(Transform holderTransform)
    {
        List<GameObject> gameObjectsInUI = new List<GameObject>();
        // Children are copied to a list first, because destroying them while enumerating the
        // transform would change the collection being iterated.
        foreach (Transform child in holderTransform)
        {
            gameObjectsInUI.Add(child.gameObject);
        }
        for (int i = 0; i < gameObjectsInUI.Count; i++)
        {
            GameObject.DestroyImmediate(gameObjectsInUI[i]);
        }
        gameObjectsInUI = null;
    }

	public static List<LootItem> Compress(List<LootItem> loot) {
		List<LootItem> compressedLoot = new List<LootItem> ();
		Dictionary<ResourceType, int> resources = new Dictionary<ResourceType, int> ();
		int partyXP = 0;

		// Example: [resource A 10, XP 5, weapon, resource A 15, XP 7] becomes [weapon, resource A
		// 25, XP 12]. Other items keep their order, and the merged entries are appended after
		// them.
		foreach (LootItem lootItem in loot) {

			if (lootItem is ResourcesLootItem) {
				int currentAmount;
				// For a resource type seen for the first time, TryGetValue leaves currentAmount at
				// 0.
				resources.TryGetValue (((ResourcesLootItem)lootItem).GetResourceType (), out currentAmount);
				resources [((ResourcesLootItem)lootItem).GetResourceType ()] = currentAmount + ((ResourcesLootItem)lootItem).GetAmount ();
			} else if (lootItem is PartyXPLootItem) {
				partyXP += ((PartyXPLootItem)lootItem).GetAmount ();
			}
			else {
				compressedLoot.Add (lootItem);
			}
		}

		foreach (var entry in resources) {
			compressedLoot.Add(new ResourcesLootItem(entry.Key, entry.Value, 1, 1f));
		}
		// Merged XP is added only when positive, whereas every resource type seen gets an entry
		// even if its total is zero.
		if (partyXP > 0) {
			compressedLoot.Add (new PartyXPLootItem (partyXP, 1, 1f));
		}

		return compressedLoot;
	}

    public static void GetRequiredAssetBundles(RequiredAssetBundles requiredAssetBundles, List<LootItem> loot)
    {
        foreach (LootItem lootItem in loot)
        {
            string iconName = lootItem.GetIconName();

            requiredAssetBundles.AddAsset(iconName);
        }
    }
}
