using UnityEngine;

public class ConversationIcons : ConversationElement
{
	private string LeftIcon;
	private string RightIcon;

	/// <summary>
	/// Set the icons to display in the dialog box.
	/// </summary>
	/// <param name="leftIconName">Name of the icon on the left side</param>
	/// <param name="rightIconName">Name of the icon on the right side</param>
	public ConversationIcons(
		string leftIconName = null,
		string rightIconName = null)
	{
		this.LeftIcon = leftIconName;
		this.RightIcon = rightIconName;
	}

	public override bool ReadyToStart ()
	{
		return true;
	}

	public override void Start ()
	{
		ConversationDialog.SetIcons (LeftIcon, RightIcon);
	}

	public override bool IsDone ()
	{
		return true;
	}

	public override void GetRequiredAssetBundles (RequiredAssetBundles requiredAssetBundles)
	{
		requiredAssetBundles.AddAsset (LeftIcon);
		requiredAssetBundles.AddAsset (RightIcon);
	}
}
