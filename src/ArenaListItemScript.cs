/*
 * Shows an arena's name in a list and enters that arena through ArenaGameState when clicked; the
 * name text is optional.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ArenaListItemScript : MonoBehaviour, IPointerClickHandler
{
	[SerializeField]
	private Text NameText;

	private Arena Arena;

	public void InitObject(Arena arena)
	{
		Arena = arena;

		if (NameText)
		{
			NameText.text = arena.Name;
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		ArenaGameState.Instance.EnterArena(Arena);
	}
}
