/*
 * Game state for the settings screen: on entry it hides the main menu top and bottom groups, sets
 * the music and sound slider positions from saved PlayerPrefs values and shows the settings group;
 * on exit it reverses those toggles.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsGameState : GameState
{
    // Constructor
    public SettingsGameState(GameStateManager manager) : base (manager)
    {
    }

    // Get the game state for this object
    public override GameStateEnum GetName()
    {
        return GameStateEnum.SETTINGS;
    }

    // Entry Action
    public override bool EntryAction()
    {
        UIManager.Instance.ToggleCanvasGroup("MainMenuTop", false);
        UIManager.Instance.ToggleCanvasGroup("MainMenuBottom", false);

		GameObject gameObject = UIManager.Instance.Find("MusicSlider");
		if(gameObject)
		{
			Slider slider = gameObject.GetComponent<Slider>();
			if(slider)
			{
				// The stored music volume is divided by 0.2 for the slider: the default 0.2 gives
				// 1 and a stored 0.1 gives 0.5, while sound effects use the stored value as is.
				float fValue = PlayerPrefs.GetFloat("MusicVolume", 0.2f) / 0.2f;
				slider.value = fValue;
			}
		}
		gameObject = UIManager.Instance.Find("SoundEffectsSlider");
		if(gameObject)
		{
			Slider slider = gameObject.GetComponent<Slider>();
			if(slider)
			{
				float fValue = PlayerPrefs.GetFloat("SoundEffectsVolume", 1f);
				slider.value = fValue;
			}
		}

		UpdateFramelimitButton();
        UIManager.Instance.ToggleCanvasGroup("SettingsScreen", true);

        return true;
    }

	public static void UpdateFramelimitButton()
	{
		// The framerate limit object is hidden every time.
		UIManager.Instance.EnableObject("FramerateLimit", false);
	}

	// Loop Action
	public override bool LoopAction()
	{
	    return true;
	}

    // Exit Action
    public override bool ExitAction()
    {
        UIManager.Instance.ToggleCanvasGroup("MainMenuTop", true);
        UIManager.Instance.ToggleCanvasGroup("MainMenuBottom", true);
        UIManager.Instance.ToggleCanvasGroup("SettingsScreen", false);

        return true;
    }
}
