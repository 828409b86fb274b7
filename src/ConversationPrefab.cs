/*
 * Conversation step that adds a named prefab to the dialog, finishes at once, and reports that
 * prefab as a required asset.
 */
using UnityEngine;

public class ConversationPrefab : ConversationElement
{
	private string PrefabName;
    private bool IsAdditive;

    /// <summary>
    /// Unlike ConversationLine, the additive flag defaults to true here.
    /// </summary>
    public ConversationPrefab(string prefabName, bool isAdditive = true)
	{
		this.PrefabName = prefabName;
        this.IsAdditive = isAdditive;
	}

	public override bool ReadyToStart ()
	{
		return true;
	}

	public override void Start ()
	{
        ConversationDialog.AddPrefab(PrefabName, IsAdditive);
	}

	public override bool IsDone ()
	{
		return true;
	}

	public override void GetRequiredAssetBundles (RequiredAssetBundles requiredAssetBundles)
	{
		base.GetRequiredAssetBundles (requiredAssetBundles);
		// The prefab name is added after whatever the base class contributes.
		requiredAssetBundles.AddAsset (PrefabName);
	}
}
