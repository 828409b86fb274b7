/*
 * Shows a labelled reward row and fills its loot holder with the given items through
 * LootUtility.Populate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArenaRewardListItemScript : MonoBehaviour
{
	[SerializeField]
	private Text LabelText;
	[SerializeField]
	private GameObject LootHolder;

	public void InitObject(string label, List<LootItem> loot)
	{
		if (LabelText)
		{
			LabelText.text = label;
		}
		LootUtility.Populate(LootHolder, loot, true);
	}
}
