/*
 * Fills one mission row with its name and its total energy cost at a given difficulty, and wires
 * up its buttons. InitMissionObject stores the world, zone, mission index, mission and difficulty,
 * and adds listeners that send "Battle n" or "Info n" to MainMenuLogic, where n is the mission
 * index. StartMission opens the preparation dialog with the stored values unless the last press on
 * this row became a long press. OnPointerDown clears that long-press flag, and Update sets it once
 * a hold passes the threshold.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MissionListItemScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerExitHandler {
    public MissionsGameState GameState;
	public bool Pressed;
    /// <summary>
    /// Unlike Pressed, this flag stays set after release, so StartMission can still tell that the
    /// last press was a hold.
    /// </summary>
    private bool LongPressed;
	public float TimePressStarted;
	public static float PRESS_DURATION_THRESHOLD = 0.5f;

    public World World;
	public Mission Mission;
    public int ZoneIndex;
    public int MissionIndex;
    public DifficultyTier Difficulty;
	
	// Update is called once per frame
	void Update () {
		if (Pressed && Time.realtimeSinceStartup - TimePressStarted > PRESS_DURATION_THRESHOLD) {
			Pressed = false;
            LongPressed = true;
			OnLongPress();
		}
	}

	public bool InitMissionObject(World world, int zoneIndex, int missionIndex, Mission mission, DifficultyTier difficulty, MissionsGameState gameState) {
		World = world;
		ZoneIndex = zoneIndex;
		MissionIndex = missionIndex;
        Mission = mission;
		// A null mission shows an empty name.
		string name = mission != null ? mission.GetName() : string.Empty;
		GameState = gameState;
        Difficulty = difficulty;

		Transform nameTransform = gameObject.transform.Find(@"Button/MissionName");
		if (nameTransform) {
			UIManager.Instance.SetCanvasText(nameTransform.gameObject, name);
		}

        Transform energyTransform = gameObject.transform.Find(@"Button/MissionEnergy");
        if (energyTransform) {
            UIManager.Instance.SetCanvasText(energyTransform.gameObject, MissionManager.Instance.GetTotalEnergyCost(mission, difficulty).ToString());
        }

        Transform button = gameObject.transform.Find(@"Button");
        if (button) {
            Button buttonObject = button.GetComponent<Button>();
            if (buttonObject) {
                // The lambdas capture the missionIndex parameter. AddListener adds a new listener
                // each time, so initialising the same row twice sends each click twice.
                buttonObject.onClick.AddListener(() => {
                    MainMenuLogic.Instance.OnMissionsScreenObjectClick("Battle " + missionIndex);
                });
            }
            UIManager.Instance.SetButtonFadeDuration(button.gameObject, 0.1f);
        }

        Transform inb = gameObject.transform.Find(@"InfoButton");
        if (inb) {
            Button infoButton = inb.GetComponent<Button>();
            infoButton.onClick.AddListener(() => {
                MainMenuLogic.Instance.OnMissionsScreenObjectClick("Info " + missionIndex);
            });
        }

        UIManager.Instance.SetButtonFadeDuration(gameObject, 0.1f);
		// Returns false on every path.
		return false;
	}

    public void StartMission(Mission mission) {
        // A press that became a long press does not open the preparation dialog.
        if (!LongPressed) {
            PreparationDialogs.InitPreparationDialog(World, ZoneIndex, MissionIndex, mission, Difficulty);
            PreparationDialogs.ShowPreparationDialog();
        }
    }

	/// <summary>
	/// Taps are handled by the Button listeners added in InitMissionObject, not here.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData) {
	}

	public void OnPointerDown(PointerEventData eventData) {
		TimePressStarted = Time.realtimeSinceStartup;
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
