/*
 * Base UI component for one loot reward row: InitObject stores the item, then writes its display
 * text into NameText and its icon into Image, each only when that reference is assigned.
 */
using SimpleJSON;
using UnityEngine;

public class LootObjectScript : MonoBehaviour
{
    [SerializeField]
    private GameObject NameText = null;
    [SerializeField]
    private GameObject Image = null;

    protected LootItem LootItem;
    public virtual void InitObject(LootItem lootItem)
    {
        this.LootItem = lootItem;
        if (lootItem == null)
        {
            return;
        }

		if (NameText)
        {
            UIManager.Instance.SetCanvasText(NameText, lootItem.GetString());
        }

		if (Image)
		{
		    Sprite image = null;
			var iconResourcePath = lootItem.GetIconName();
			// A null icon name falls back to GetLootImage, and if neither gives a sprite the Image
			// object is hidden.
			if (iconResourcePath != null)
			{
				image = ResourceManager.Instance.LoadResource<Sprite>(iconResourcePath);
			}
            else
            {
                image = lootItem.GetLootImage();
            }

			if (image != null)
			{
				UIManager.Instance.SetSprite(Image, image);
			}
			else
            {
                Image.SetActive(false);
            }
		}
    }
}
