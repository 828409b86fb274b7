/*
 * Controls a single speech-bubble dialog through static methods: icons on the left and right, text
 * lines or prefabs spawned into the bubble, and showing or hiding the panel. The static
 * constructor runs on first use of the class and leaves the dialog hidden with both icons off.
 * AddLine and AddPrefab replace the bubble contents unless isAdditive is true. Show must then be
 * called to make the result visible.
 */
using UnityEngine;

public enum ConversationSide
{
	SIZE = 00,
	LEFT = 11,
	RIGHT = 22,
};

public class ConversationDialog
{
	private static ConversationSide Side;

	static ConversationDialog()
	{
		Side = ConversationSide.LEFT;

		GameObject LeftConversationIcon = UIManager.Instance.Find("LeftConversationIcon");
		GameObject RightConversationIcon = UIManager.Instance.Find("RightConversationIcon");
		GameObject ConversationBubble = UIManager.Instance.Find("ConversationBubble");

		// The string overload is chosen here, and the two null names hide both icons.
		SetIcons(default(string), null);
		SetActive(false);
	}

	/// <summary>
	/// Mirrors the active flag last passed to SetActive.
	/// </summary>
	public static bool IsActive
	{
		get; private set;
	}

	private static void SetActive(bool isActive)
	{
		UIManager.Instance.Find("ConversationDialog").SetActive(isActive);
		IsActive = isActive;
	}

	public static void SetIcons(string leftIcon = null, string rightIcon = null)
	{
		SetIcons(leftIcon == null ? null : ResourceManager.Instance.LoadResource<Sprite>(leftIcon),
				rightIcon == null ? null : ResourceManager.Instance.LoadResource<Sprite>(rightIcon));
	}

	/// <summary>
	/// A null sprite hides that side's icon rather than clearing its image.
	/// </summary>
	public static void SetIcons(Sprite leftIcon = null, Sprite rightIcon = null)
	{
		//Left
		UIManager.Instance.EnableObject("LeftConversationIcon", leftIcon != null);
		if(leftIcon != null)
		{
			UIManager.Instance.SetSprite(UIManager.Instance.Find("LeftConversationIcon"), leftIcon);
		}

		//Right
		UIManager.Instance.EnableObject("RightConversationIcon", rightIcon != null);
		if(rightIcon != null)
		{
			UIManager.Instance.SetSprite(UIManager.Instance.Find("RightConversationIcon"), rightIcon);
		}
	}

	public static void SetSide(ConversationSide side)
	{
		Side = side;
	}

	public static void SimpleFill(string leftIconName, string text, bool canClickAway)
	{
		SetIcons(leftIconName, null);
		AddLine(text);
		Show(canClickAway);
	}

	public static void Show(bool canClickAway = true)
	{
		SetActive(true);
		UIManager.Instance.ToggleCanvasGroup("ConversationDialog", true);
		// The root Image component is enabled only when canClickAway is true.
		UIManager.Instance.Find("ConversationDialog").GetComponent<UnityEngine.UI.Image>().enabled = canClickAway;
	}

	public static void AddLine(string text, bool isAdditive = false)
	{
		if(!isAdditive)
		{
			ClearDialog();
		}

		GameObject newText = ResourceManager.Instance.SpawnResource("Prefabs/UI/Conversation/ConversationText");
		if(newText)
		{
			UnityEngine.UI.Text tempText = newText.GetComponent<UnityEngine.UI.Text>();
			if(tempText)
			{
				tempText.text = text;
			}
			newText.transform.SetParent(UIManager.Instance.Find("ConversationBubble").transform, false);
		}
	}

	public static void AddPrefab(string prefabName, bool isAdditive = false)
	{
		if(!isAdditive)
		{
			ClearDialog();
		}

		GameObject newPrefab = ResourceManager.Instance.SpawnResource(prefabName);
		if(newPrefab)
		{
			newPrefab.transform.SetParent(UIManager.Instance.Find("ConversationBubble").transform, false);
		}
	}

	public static void ClearDialog()
	{
		GameObject conversationBubble = UIManager.Instance.Find("ConversationBubble");
		Transform[] children = conversationBubble.GetComponentsInChildren<Transform>();
		// Iterating the transform visits only direct children, so each spawned line or prefab is
		// removed as a whole. Unity destroys them at the end of the frame, not immediately.
		foreach(Transform child in conversationBubble.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
	}

	public static void Hide()
	{
		// The canvas group is switched off before the object is deactivated.
		UIManager.Instance.ToggleCanvasGroup("ConversationDialog", false);
		SetActive(false);
	}
}
