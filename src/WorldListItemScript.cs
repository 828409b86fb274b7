/*
 * Shows one world in a list with its name, icon and an optional countdown to expiry, and selects
 * that world when tapped. InitWorldObject stores the world, the expiry time and a highlight flag,
 * writes the name and icon, and draws the countdown once. After that, Update redraws the countdown
 * whenever GameLogic.Periodic(0.5f) returns true. Highlighted rows wrap both the name and the
 * countdown in yellow colour tags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class WorldListItemScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerExitHandler {
	private bool Highlight;
	[SerializeField]
	private Text NameText;
	[SerializeField]
	private Image Icon;
	[SerializeField]
	private Text ExpiryText;
	private bool Pressed;
	private bool LongPressed;
	private float TimePressStarted;
	public static float PRESS_DURATION_THRESHOLD = 0.5f;
	
	private World World;
	private bool expires;
	private DateTime? ExpiryDate;
	
	// Update is called once per frame
	void Update() {
		// The countdown is redrawn only when GameLogic.Periodic(0.5f) reports true, not on every
		// frame.
		if (GameLogic.Periodic(0.5f)) {
			UpdateExpiryText();
		}
		
		if (Pressed && Time.realtimeSinceStartup - TimePressStarted > PRESS_DURATION_THRESHOLD) {
			Pressed = false;
			LongPressed = true;
			OnLongPress();
		}
	}

	public void InitWorldObject(World world, DateTime? expiryDate, bool highlight = false) {
		World = world;
		Highlight = highlight;

		if (NameText) {
			NameText.text = World.GetName();
		}
		if (Icon) {
			Sprite icon = World.GetIconSprite();
			if (icon != null) {
				UIManager.Instance.SetSprite(Icon.gameObject, icon);
			}
		}

		ExpiryDate = expiryDate;
		UpdateExpiryText();

		// The name is written once above and then wrapped here, so the colour tags are never
		// nested.
		if (Highlight && NameText) {
			NameText.text = string.Format("<color=yellow>{0}</color>", NameText.text);
		}
	}

	private void UpdateExpiryText() {
		// A null expiry leaves the countdown text as it is.
		if (ExpiryText && ExpiryDate.HasValue) {
			if (Highlight) {
				// Remaining time is the expiry minus server time, cut down to whole seconds; e.g.
				// 90.7 s becomes 90. After the expiry has passed, the value is negative.
				ExpiryText.text = string.Format("<color=yellow>{0}</color>", UIManager.SecondsToTimer((int)(ExpiryDate.Value - GameLogic.Instance.GetTimeOnServer()).TotalSeconds));
			}
			else {
				ExpiryText.text = UIManager.SecondsToTimer((int)(ExpiryDate.Value - GameLogic.Instance.GetTimeOnServer()).TotalSeconds);
			}
		}
	}

	public void OnPointerClick(PointerEventData eventData) {
		// The selection goes through the MissionsGameState singleton, not a reference stored on
		// this row.
		MissionsGameState.Instance.SetSelectedWorld(World);
	}

	public void OnPointerDown(PointerEventData eventData) {
		TimePressStarted = Time.realtimeSinceStartup;
		// Each new press clears LongPressed, so only the current hold can set it.
		LongPressed = false;
		Pressed = true;
	}

	public void OnPointerUp(PointerEventData eventData) {
		Pressed = false;
	}
	public void OnPointerExit(PointerEventData eventData) {
		Pressed = false;
	}

	public void OnLongPress() {
	}
}
