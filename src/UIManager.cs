using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton class to control UI
/// </summary>
public sealed class UIManager
{
	#region Declarations
	private static UIManager instance;
	private Dictionary<string, GameObject> nameToUI;
	private Dictionary<string, bool> duplicateUIs;
	#endregion

	#region Constructor
	private UIManager()
	{
		Init();
	}

	/// <summary>
	/// Get the Singleton instance
	/// </summary>
	public static UIManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new UIManager();
			}
			return instance;
		}
	}

	/// <summary>
	/// Reset the wrapper class instance
	/// </summary>
	public static void Reset()
	{
		instance = null;
	}
	#endregion

	/// <summary>
	/// Initialize all the neccessary dictionaries
	/// </summary>
	public void Init()
	{
		nameToUI = new Dictionary<string, GameObject>();
		duplicateUIs = new Dictionary<string, bool>();

		// Populates dictionaries
		Preload();
	}

	/// <summary>
	/// Populate the static dictionaries for faster look-up
	/// </summary>
	void Preload()
	{
		// Get all transforms
		Transform[] transforms = GameObject.FindObjectsOfType<Transform>();

		string uiName;
		GameObject temp = null;

		// Add every gameobject into the dictionary 
		for (int i = 0; i < transforms.Length; i++)
		{
			// Objects that were grabbed
			Transform child = transforms[i];
			GameObject childObject = child.gameObject;

			// Gets the first parent
			Transform parent = child.parent;

			// Checks if the name has already been in the dictionary before
			uiName = child.name;
			if (nameToUI.TryGetValue(uiName, out temp))
			{
				// Assigns it as a duplicate notifying the game
				// that it needs stricter checks as to which gameobject is needed
				if (temp != childObject)
				{
					duplicateUIs[uiName] = true;
				}
			}
			else
			{
				// Puts the object name in the dictionary
				nameToUI[uiName] = childObject;
			}

			// Goes upwards in hierarchy to add the path into the
			// dictionary as well as avoiding stack overflow problems
			while (parent)
			{
				uiName = parent.name + "/" + uiName;
				// Checks if the name has already been in the dictionary before
				if (nameToUI.TryGetValue(uiName, out temp))
				{
					// Assigns it as a duplicate notifying the game
					// that it needs stricter checks as to which gameobject is needed
					if (temp != childObject)
					{
						duplicateUIs[uiName] = true;
					}
				}
				else
				{
					// Puts the object path in the dictionary
					nameToUI[uiName] = childObject;
				}

				// Goes to the next parent
				parent = parent.parent;

			}

		}
	}

	/// <summary>
	/// Update the UIManager
	/// </summary>
	public void Update()
	{
	}

	/// <summary>
	/// Sets the visibility of the UI 
	/// </summary>
	/// <remarks>
	/// (Strongly) recommended overload same as the GameController SetVisibility
	/// </remarks>
	/// <param name="r_name">Name of the UI, does not have to be path</param>
	/// <param name="r_visibility">Visibility of the UI element</param>
	public void SetVisibilityRecursively(string r_name, bool r_visibility, 
		int r_layer = 8)
	{
		SetVisibilityRecursively(Find(r_name), r_visibility, r_layer);
	}

	/// <summary>
	/// Sets the visibility of the UI
	/// </summary>
	/// <remarks>
	/// Recommended to use the overload that is not the Gameobject param
	/// </remarks>
	/// <param name="go">UI Element that wants its visibility set</param>
	/// <param name="r_visibility">Visibility of the UI element</param>
	public void SetVisibilityRecursively(GameObject go, bool r_visibility,
		int r_layer = 8)
	{
		int layer = r_visibility ? r_layer : 31;
		if (go != null)
		{
			// Gets all the children components
			Transform[] childrens = go.GetComponentsInChildren<Transform>(true);

			foreach (Transform child in childrens)
			{
				// Sets the layer for each children
				child.gameObject.layer = layer;
			}
		}
	}

	/// <summary>
	/// Gets the specific canvas component
	/// </summary>
	/// <param name="r_name">The UI name</param>
	public T GetComponent<T>(string r_name) where T : Component
	{
		// Gets the obejct
		GameObject uiObject = Find(r_name);

		if (uiObject)
		{
			// Gets the component
			T comp = uiObject.GetComponent<T>();

			return comp;
		}

		return null;
	}
	#region Find Functions
	/// <summary>
	/// Find the specific UI fast in the disabled UIs
	/// </summary>
	/// <param name="r_name">
	/// Name of the UI, does not have to be path though strongly recommended to be path
	/// </param>
	/// <returns></returns>
	public GameObject Find(string r_name)
	{
		if (r_name == null)
		{
			return null;
		}

		if (duplicateUIs.ContainsKey(r_name))
		{
			GameLogic.DebugLogError(string.Format("( {0} ) is ambiguous in GameObject.Find", r_name));
		}

		GameObject go;

		// Tries to get the value based on the string
		if (!nameToUI.TryGetValue(r_name, out go))
		{
			// If it is unable to find it, it may be inactive.
			// Get all potential candidates by its name
			go = GameObject.Find(r_name);
			nameToUI.Add(r_name, go);
		}
		// The following couple of lines is to avoid case where it is not 
		// longer a referenced, potentially should retrace. Could be better though
		else if (!go)
		{
			go = GameObject.Find(r_name);
			nameToUI[r_name] = go;
		}

		return go;
	}
	#endregion

	#region Set Canvas Functions
	/// <summary>
	/// Sets the canvas text
	/// </summary>
	/// <param name="go">Object that has the text</param>
	/// <param name="text">Text that you want the canvas to render</param>
	public void SetCanvasText(string r_uiName, string text)
	{
		Text go = GetComponent<Text>(r_uiName);
		if (go != null)
		{
			go.text = text;
		}
	}

	// Sets sprite
	public void SetSprite(GameObject gameObject, Sprite sprite)
	{
		if (gameObject != null)
		{
			Image image = gameObject.GetComponent<Image>();
			if (image != null)
			{
				image.sprite = sprite;
			}
		}
	}

	// Sets image cell size
	public void SetGridLayoutGroupCellSize(GameObject gridObject, float width, float height)
	{
		GridLayoutGroup grid = gridObject.GetComponent<GridLayoutGroup>();
		grid.cellSize = new Vector2(width, height);
	}

	/// <summary>
	/// Sets the canvas text
	/// </summary>
	/// <param name="go">Object that has the text</param>
	/// <param name="text">Text that you want the canvas to render</param>
	public void SetCanvasText(GameObject gameObject, string text)
	{
		Text go = gameObject.GetComponent<Text>();
		if (go != null)
		{
			go.text = text;
		}
	}

	/// <summary>
	/// Sets the canvas text color
	/// </summary>
	/// <remarks>
	/// Recommended overload is the next next function
	/// </remarks>
	/// <param name="go">Object that has the text</param>
	/// <param name="color">Red green blue alpha color enum</param>
	public void SetCanvasTextColor(string r_uiName, Color color)
	{
		Text go = GetComponent<Text>(r_uiName);
		if (go != null)
		{
			go.color = color;
		}
	}

	/// <summary>
	/// Sets the canvas text color
	/// </summary>
	/// <param name="go">Object that has the text</param>
	/// <param name="color">Red green blue alpha color enum</param>
	public void SetCanvasTextColor(GameObject gameObject, Color color)
	{
		Text go = gameObject.GetComponent<Text>();
		if (go != null)
		{
			go.color = color;
		}
	}

	/// <summary>
	/// Sets the Bar Fill
	/// </summary>
	/// <param name="r_uiName">Object that has the Image used as a bar</param>
	/// <param name="fraction">Fraction amount (0-1)</param>
	public void SetCanvasBarFill(string r_uiName, float fraction)
	{
		Image go = GetComponent<Image>(r_uiName);

		if (go != null)
		{
			go.fillAmount = fraction;
		}
	}

	/// <summary>
	/// Toggles a Canvas
	/// </summary>
	/// <param name="go">The Object that wants to be toggled</param>
	/// <param name="active">Toggle value</param> 
	public void ToggleCanvasGroup(string name, bool active)
	{
		CanvasGroup uiObject = GetComponent<CanvasGroup>(name);
		ToggleCanvasGroup(uiObject, active);
	}

	public void ToggleCanvasGroup(GameObject go, bool active)
	{
		CanvasGroup uiObject = go.GetComponent<CanvasGroup>();
		ToggleCanvasGroup(uiObject, active);
	}

	// Helper Method
	public void ToggleCanvasGroup(CanvasGroup canvasGroup, bool active)
	{
		if (canvasGroup != null)
		{
			if (active)
			{
				canvasGroup.interactable = true;
				canvasGroup.blocksRaycasts = true;
				canvasGroup.alpha = 1.0f;
			}
			else
			{
				canvasGroup.interactable = false;
				canvasGroup.blocksRaycasts = false;
				canvasGroup.alpha = 0.0f;
			}
		}
	}

	/// <summary>
	/// Brings a Canvas to the front
	/// </summary>
	/// <param name="name">Name of the UI</param>
	public void BringCanvasToFront(string name)
	{
		GameObject uiObject = Find(name);

		if (uiObject)
		{
			uiObject.transform.SetAsLastSibling();
		}
	}

	/// <summary>
	/// Sets the button's color multiplier, does not check if there is a component or not
	/// </summary>
	/// <param name="name">The Object name</param>
	public void SetButtonColorMultiplier(string name, float multiplier)
	{
		SetButtonColorMultiplier(Find(name), multiplier);
	}

	/// <summary>
	/// Sets the button's color multiplier, does not check if there is a component or not
	/// </summary>
	/// <param name="go">The object</param>
	public void SetButtonColorMultiplier(GameObject gameObject, float multiplier)
	{
		Button button = gameObject.GetComponent<Button>();
		if (button != null)
		{
			ColorBlock colorBlock = button.colors;
			colorBlock.colorMultiplier = multiplier;
			button.colors = colorBlock;
		}
	}

	/// <summary>
	/// Sets the color of the button
	/// </summary>
	/// <param name="gameObject">The object</param>
	/// <param name="normalColor">The normal color of the button</param>
	/// <param name="highlightedColor">The highlighted color of the button</param>
	/// <param name="pressedColor">The pressed color of the button</param>
	public void SetButtonColors(GameObject gameObject, Color normalColor,
		Color highlightedColor, Color pressedColor, Color disabledColor)
	{
		Button button = gameObject.GetComponent<Button>();
		if (button != null)
		{
			ColorBlock colorBlock = button.colors;
			colorBlock.highlightedColor = highlightedColor;
			colorBlock.normalColor = normalColor;
			colorBlock.pressedColor = pressedColor;
			colorBlock.disabledColor = disabledColor;
			button.colors = colorBlock;
		}
	}

	/// <summary>
	/// Sets the color of the image
	/// </summary>
	/// <param name="gameObject">The object</param>
	/// <param name="color">Color</param>
	public void SetImageColor(GameObject gameObject, Color color)
	{
		Image image = gameObject.GetComponent<Image>();
		if (image != null)
		{
			image.color = color;
		}
	}

	/// <summary>
	/// Sets the button's fade duration
	/// </summary>
	/// <param name="gameObject">The object</param>
	/// <param name="fadeDuration">The Duration</param>
	public void SetButtonFadeDuration(GameObject gameObject, float fadeDuration = 0.1f)
	{
		Button button = gameObject.GetComponent<Button>();
		if (button != null)
		{
			ColorBlock colorBlock = button.colors;
			colorBlock.fadeDuration = fadeDuration;
			button.colors = colorBlock;
		}
	}

	/// <summary>
	/// Enables/Disables a Button
	/// </summary>
	/// <param name="gameObject">The Object</param>
	/// <param name="interactable">If it should be interactable</param>
	public void EnableButton(GameObject gameObject, bool interactable)
	{
		Button button = gameObject.GetComponent<Button>();
		if (button != null)
		{
			button.interactable = interactable;
		}

		MakeGrayscale(gameObject, !interactable);
	}

	/// <summary>
	/// Enables/Disables an object given the name
	/// </summary>
	/// <param name="name">The name of the object</param>
	/// <param name="enable">Enable or not</param>
	public void EnableObject(string name, bool enable)
	{
		GameObject go = Find(name);
		if (!go)
		{
			GameLogic.DebugLogError("No Gameobject " + name + " in EnableObject");
			return;
		}
		EnableObject(Find(name), enable);
	}

	/// <summary>
	/// Enables/Disables an object given its gameobject
	/// </summary>
	/// <param name="gameObject">The object</param>
	/// <param name="enable">Enable or not</param>
	public void EnableObject(GameObject gameObject, bool enable)
	{
		if (!gameObject)
		{
			GameLogic.DebugLogError("No Gameobject in EnableObject");
			return;
		}
		gameObject.SetActive(enable);

	}

	// Toggles grayscale
	public void MakeGrayscale(GameObject gameObject, bool isGrayscale = true)
	{
		Image[] images = gameObject.GetComponentsInChildren<Image>();
		if (isGrayscale)
		{
			for (int i = 0; i < images.Length; i++)
			{
				images[i].material = ResourceManager.Instance.LoadResource<Material>("Materials/UIGrayscale");
			}
		}
		else
		{
			for (int i = 0; i < images.Length; i++)
			{
				images[i].material = null;
			}
		}
	}
	#endregion

	// Converts seconds to timer
	public static String SecondsToTimer(int time)
	{
		if (time < 60)
		{
			return time == 1 ?
				String.Format(TextManager.GetText("TimerSecond", String.Empty), time) :
				String.Format(TextManager.GetText("TimerSeconds", String.Empty), time);
		}
		else if (time < 60 * 60)
		{
			int minutes = Mathf.CeilToInt(time / 60f);
			return minutes == 1 ?
				String.Format(TextManager.GetText("TimerMinute", String.Empty), minutes) :
				String.Format(TextManager.GetText("TimerMinutes", String.Empty), minutes);
		}
		else if (time < 24 * 60 * 60)
		{
			int hours = Mathf.CeilToInt(time / 3600f);
			return hours == 1 ?
				String.Format(TextManager.GetText("TimerHour", String.Empty), hours) :
				String.Format(TextManager.GetText("TimerHours", String.Empty), hours);
		}
		else
		{
			int days = Mathf.CeilToInt(time / 86400f);
			return days == 1 ?
				String.Format(TextManager.GetText("TimerDay", String.Empty), days) :
				String.Format(TextManager.GetText("TimerDays", String.Empty), days);
		}
	}

	/// <summary>
	/// Converts seconds to a "xx:xx:xx" reading format.
	/// 
	/// If r_time is negative, this function will return "0:00:00"
	/// </summary>
	/// <param name="r_time">Seconds to be converted</param>
	/// <returns>xx:xx:xx Converted string</returns>
	public static string SecondsToString(int r_time)
	{
		if (r_time < 0)
		{
			return "0:00:00";
		}

		int seconds = r_time % 60;
		int minutes = (r_time / 60) % 60;
		int hours = r_time / 3600;

		StringBuilder sb = new StringBuilder();

		// Adds the hours
		sb.Append(hours);

		// Add in the ':' or ':0' depending on the value
		if (minutes < 10)
		{
			sb.Append(":0");
		}
		else
		{
			sb.Append(":");
		}

		sb.Append(minutes);

		// Add in the ':' or ':0' depending on the value
		if (seconds < 10)
		{
			sb.Append(":0");
		}
		else
		{
			sb.Append(":");
		}

		sb.Append(seconds);

		return sb.ToString();
	}
}
