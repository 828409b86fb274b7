/*
 * Separates clicks on the chat window from drags: pointer down clears hasDragged, OnBeginDrag sets
 * it, and OnPointerClick forwards to MainMenuLogic only if no drag began.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ChatWindowScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBeginDragHandler
{
    private bool hasDragged;

    /// <summary>
    /// True from pointer down until pointer up, whether or not the pointer moved.
    /// </summary>
    public bool IsDragging { get; private set; }

    public void OnPointerClick(PointerEventData data)
    {
        if(!hasDragged)
        {
            MainMenuLogic.Instance.HandleClickOnChatWindow();
        }

        hasDragged = false;
    }

    public void OnBeginDrag(PointerEventData data)
    {
        hasDragged = true;
    }

    public void OnPointerDown(PointerEventData data)
    {
        hasDragged = false;
        IsDragging = true;
    }

    public void OnPointerUp(PointerEventData data)
    {
        IsDragging = false;
    }
}
