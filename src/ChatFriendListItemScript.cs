using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChatFriendListItemScript : MonoBehaviour, IPointerClickHandler
{
	[SerializeField]
	private Text NameText;

	private Friend Friend;
	private Color UnselectedColor;

	public void InitObject(Friend friend, bool selected)
	{
		Friend = friend;

		if (NameText)
		{
			NameText.text = friend.Name;
		}

		if (selected)
		{
			SetSelected(true);
		}
	}

	// Tints the row as ChatGameState tints the selected friend's row, and gives back its own colour when deselected.
	public void SetSelected(bool selected)
	{
		Image image = GetComponent<Image>();
		if (image == null)
		{
			return;
		}

		Color color = UnselectedColor;
		if (selected)
		{
			UnselectedColor = image.color;
			ColorUtility.TryParseHtmlString("#40B3AF", out color);
		}
		image.color = color;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		ChatGameState.Instance.OnClickedFriend(Friend);
	}
}
